/*
 * Holds one buffer per channel and pushes each incoming sample frame into them, one value per
 * channel in channel order. Channels are numbered from 1, so channel n lives in slot n - 1. Every
 * slot starts as an empty buffer that accepts and discards samples, until SetChannelBuffer swaps
 * in another. Frame writes and buffer swaps both take the object returned by GetReadWriteLocker,
 * which readers can lock as well. A volatile flag lets StopAddChannelData drop frames until a swap
 * or RecoverAddChannelData turns writing back on.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Oscilloscope.ChannelBuffer
{
    public class ChannelBufferManager : IChannelBufferManager
    {
        #region 私有字段 private fields

        /// <summary>
        /// 通道数
        /// </summary>
        private int channelCount;

        /// <summary>
        /// 信源缓冲区数组, 使用特定通道的序号可以访问特定的信源缓冲区
        /// </summary>
        private IChannelBuffer[] buffers;
        
        /// <summary>
        /// 读写锁, 用于控制 GetChannelBuffer(即读取信源的信源缓冲区) 与 AddChannelData (即添加采样帧数据) 两者的并发访问
        /// </summary>
        private object readwritelock;

        /// <summary>
        /// 是否能添加采样帧数据
        /// </summary>
        private volatile bool isAddChannelData;

        #endregion

        #region 构造方法 Constructor

        /// <summary>
        /// 构造信源缓冲区管理者
        /// </summary>
        /// <param name="channelCount">与它收集同一批次采样帧数据的信源的数量</param>
        public ChannelBufferManager(int channelCount)
        {
            // Zero is allowed; the manager then has no slots and accepts only empty frames.
            if (channelCount < 0)
            {
                throw new ArgumentOutOfRangeException("channelCount");
            }

            this.channelCount = channelCount;
            buffers = new IChannelBuffer[channelCount];
            for (int i = 0; i < channelCount; i++)
            {
                // Placeholder so that AddChannelData and SetChannelBuffer can call every slot
                // without null checks.
                buffers[i] = ChannelBufferFactory.EmptyChannelBuffer();
            }

            readwritelock = new object();
            isAddChannelData = true;
        }

        #endregion

        #region IChannelBufferManager: Members

        /// <summary>
        /// 获取特定信源的信源缓冲区
        /// </summary>
        /// <param name="channelSN">信源的序号,从1到n(n为信源总数)</param>
        /// <returns>返回该信源的信源缓冲区</returns>
        /// <exception cref="ArgumentOutOfRangeException">channelSN超过范围</exception>
        public IChannelBuffer GetChannelBuffer(int channelSN)
        {
            // Not locked here; a caller reading from the returned buffer while frames arrive can
            // lock GetReadWriteLocker itself.
            if (channelSN < 1 || channelSN > channelCount)
            {
                throw new ArgumentOutOfRangeException();
            }

            return buffers[channelSN - 1];
        }

        /// <summary>
        /// 给特定信源设定信源缓冲区
        /// </summary>
        /// <param name="channelSN">信源的序号,从1到n(n为信源总数)</param>
        /// <param name="channelBuffer">想要给特定信源设定的信源缓冲区</param>
        /// <exception cref="ArgumentOutOfRangeException">channelSN超过范围</exception>
        public void SetChannelBuffer(int channelSN, IChannelBuffer channelBuffer)
        {
            if (channelSN < 1 || channelSN > channelCount)
            {
                throw new ArgumentOutOfRangeException("channelSN");
            }
            if (channelBuffer == null)
            {
                throw new ArgumentNullException("channelBuffer");
            }

            // The old buffer is disposed and replaced under the lock that AddChannelData holds
            // while writing, so a frame is never written into the disposed buffer.
            lock (readwritelock)
            {
                buffers[channelSN - 1].Dispose();
                buffers[channelSN - 1] = channelBuffer;
            }

            // Swapping a buffer always re-enables frame writes, even after StopAddChannelData.
            RecoverAddChannelData();
        }

        /// <summary>
        /// 设定多个目标通道的信源缓冲区
        /// </summary>
        /// <param name="channelBuffers">通道序号与对应的信源缓冲区的字典</param>
        /// <exception cref="ArgumentNullException">channelBuffers为null</exception>
        public void SetChannelBuffer(IDictionary<int, IChannelBuffer> channelBuffers)
        {
            lock (readwritelock)
            {
                foreach (int key in channelBuffers.Keys)
                {
                    // Keys outside 1..channelCount are skipped without an error; with 4 channels,
                    // key 0 or key 5 is ignored.
                    if (key >= 1 && key <= channelCount)
                    {
                        buffers[key - 1].Dispose();
                        buffers[key - 1] = channelBuffers[key];
                    }
                }
            }

            RecoverAddChannelData();
        }

        /// <summary>
        /// GetChannelBuffer(即读取信源的信源缓冲区) 和 AddChannelData (即添加采样帧数据) 可能共享的锁
        /// </summary>
        /// <returns>读写锁对象</returns>
        public object GetReadWriteLocker()
        {
            return readwritelock;
        }

        /// <summary>
        /// 向所有的信源缓冲区中加入当前时刻的信源采样帧数据
        /// </summary>
        /// <param name="sampleFrameData">包含所有信源的当前时刻的采样帧数据</param>
        /// <exception cref="ArgumentException">sampleFrameData.length != channelCount</exception>
        /// <remarks>将会阻塞直到调用者获得写锁</remarks>
        public void AddChannelData(short?[] sampleFrameData)
        {
            // Checked before taking the lock. While stopped, the frame is dropped and nothing is
            // thrown, not even for a wrong length.
            if (!isAddChannelData)
            {
                return;
            }

            if (sampleFrameData.Length != channelCount)
            {
                throw new ArgumentException("sampleFrameData.length != channelCount");
            }
            object Writerlock = readwritelock;

            // Held for the whole frame, so every channel receives the sample of the same moment
            // before a swap or a locked reader can step in.
            Monitor.Enter(Writerlock);
            try
            {
                for (int i = 0; i < channelCount; i++)
                {
                    buffers[i].AddSampleData(sampleFrameData[i]);
                }
            }
            finally
            {
                Monitor.Exit(Writerlock);
            }
        }

        /// <summary>
        /// Only sets a flag; a frame that is already past the check at the top of AddChannelData is
        /// still written.
        /// </summary>
        public void StopAddChannelData()
        {
            isAddChannelData = false;
        }

        public void RecoverAddChannelData()
        {
            isAddChannelData = true;
        }

        #endregion
    }
}
