/*
 * Keeps the most recent samples of one channel in a fixed-size ring of nullable shorts, where null
 * marks a missing sample. Reads use a logical axis pinned to the newest sample: logical index
 * buffer.Length - 1, at time totalTime, is always the last write, and older indices reach back
 * until they hit unwritten slots. GetData and GetDataCount both call GetDataByteRange to turn a
 * time span into a first logical index and a count. GetActualIndexAccordingLogicIndex maps those
 * indices to ring slots. AddSampleData advances writeIndex and sets hasOverwrite on the first
 * wrap, after which the whole logical axis is filled.
 */
using System;
using Oscilloscope.Util;

namespace Oscilloscope.ChannelBuffer
{
    /// <summary>
    /// 内存中的采样数据缓冲区(一个信源对应一个该实体)
    /// <para>
    /// 它是一个循环缓冲区：添加采样数据时依次写入，写满一圈后覆盖最旧的数据。
    /// 读取时按逻辑索引(从最旧的数据到最新的数据)定位到实际的数组索引。
    /// </para>
    /// </summary>
    internal class MemoryChannelBuffer : IChannelBuffer
    {
        #region 私有字段 Private Field

        /// <summary>
        /// 采样间隔的时间
        /// </summary>
        private double timeInterval;

        /// <summary>
        /// 该缓冲区能保存的时刻段的总长度
        /// </summary>
        private double totalTime;

        /// <summary>
        /// 信号类型
        /// </summary>
        private SignalType signalType;

        /// <summary>
        /// 采样数据缓冲区
        /// </summary>
        private short?[] buffer;

        /// <summary>
        /// 最近一次写入的位置
        /// </summary>
        private int writeIndex;

        /// <summary>
        /// 模拟覆盖类似滚轮式的，当写满一圈后下笔点重新在最前面
        /// </summary>
        private bool hasOverwrite;

        #endregion

        #region 构造方法 Constructor

        /// <summary>
        /// 分配内存,初始化变量
        /// </summary>
        /// <param name="sampleFrequency">采样频率,采样间隔为该实参的倒数</param>
        /// <param name="timeLength">采样时刻段的总长度</param>
        /// <param name="signalType">存储信号类型</param>
        /// <exception cref="ArgumentOutOfRangeException">sampleFrequency &lt;= 0 || timeLength &lt;= 0</exception>
        public MemoryChannelBuffer(int sampleFrequency, double timeLength, SignalType signalType)
        {
            int totalCount;
            if ((sampleFrequency <= 0) || (timeLength <= 0))
            {
                throw new ArgumentOutOfRangeException("sampleFrequency <= 0 || timeLength <= 0");
            }
            timeInterval = 1 / (double)sampleFrequency;
            this.signalType = signalType;
            //总采样点为时间除以间隔+1
            totalCount = (int)Math.Ceiling(timeLength * sampleFrequency) + 1;
            // One slot per sample, counting both ends: 1000 Hz over 2 s gives ceil(2000) + 1 =
            // 2001 slots, and 1000 Hz over 0.0015 s gives ceil(1.5) + 1 = 3.
            buffer = new short?[totalCount];

            // totalTime is rounded up to whole intervals, so the 3-slot case covers 0.002 s rather
            // than 0.0015 s.
            totalTime = (totalCount - 1) * timeInterval;

            // -1 means nothing has been written yet; the first AddSampleData then writes slot 0.
            writeIndex = -1;
            hasOverwrite = false;
        }

        #endregion

        #region IChannelBuffer: Members

        public double GetTimeInterval()
        {
            return timeInterval;
        }

        public double GetTotalTime()
        {
            // After Dispose the array is null, so the channel reports no time and range lookups
            // return 0.
            if (buffer == null)
            {
                return 0;
            }

            return totalTime;
        }

        public double GetReferenceValue()
        {
            return 0;
        }

        /// <summary>
        /// 获取特定时刻段的采样数据到buffer中
        /// </summary>
        /// <remarks>
        /// 该方法主要使用逻辑的索引,
        /// 操作时将逻辑索引转化为用于数组访问的“实际-索引”
        /// </remarks>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="buffer"></param>
        /// <param name="offset"></param>
        /// <param name="timeOfFirstData"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentOutOfRangeException">startTime为负数、endTime为负数、endTime小于startTime三种情况至少一个</exception>
        /// <exception cref="IndexOutOfRangeException">返回的数据长度大于 buffer.Length - offset 时</exception>
        public int GetData(double startTime, double endTime, ChannelBufferData[] buffer, int offset, ref double timeOfFirstData)
        {
            int startIndex = 0;   //初始逻辑的索引值，该方法用逻辑索引计算
            int count = GetDataByteRange(startTime, endTime, ref startIndex);   //范围要取得的数据数
            int i;                  //读到哪个位置了
            //没有数据可读返回count = 0
            if (count == 0)
            {
                return 0;
            }
            //如果数据不够则抛异常
            if (offset + count > buffer.Length)
            {
                // Thrown before any element is copied, so a too-small destination is left
                // unchanged.
                throw new IndexOutOfRangeException();
            }
            //找到实际的存放开始索引
            i = GetActualIndexAccordingLogicIndex(startIndex);

            //将数据依次存到需要的数据缓冲区中去
            for (int j = 0; j < count; j++, i++)
            {
                // 如果到了数据缓冲区的最后需要把指针转到第0个位置
                if (i >= this.buffer.Length)
                {
                    // The span may cross the end of the ring: with 5 slots and a start at slot 3,
                    // the copy reads slots 3, 4, 0, 1.
                    i = 0;
                }
                // For a null slot only IsValid is cleared; the destination's Data keeps whatever
                // value it held.
                if (signalType == SignalType.AnalogSigned)
                {
                    if (this.buffer[i].HasValue)
                    {
                        buffer[j + offset].Data = this.buffer[i].Value;
                        // 标记该采样数据的有效性
                        buffer[j + offset].IsValid = true;
                    }
                    else
                    {
                        // 标记该采样数据的有效性
                        buffer[j + offset].IsValid = false;
                    }
                }
                else
                {
                    if (this.buffer[i].HasValue)
                    {
                        // Non-signed types reinterpret the short's bits, so -1 is returned as
                        // 65535.
                        buffer[j + offset].Data = (ushort)this.buffer[i].Value;
                        // 标记该采样数据的有效性
                        buffer[j + offset].IsValid = true;
                    }
                    else
                    {
                        // 标记该采样数据的有效性
                        buffer[j + offset].IsValid = false;
                    }
                }
            }
            //计算、设置出实际开始的时刻
            timeOfFirstData = startIndex * GetTimeInterval();

            // timeOfFirstData above is the widened start index times the interval, which can be
            // earlier than startTime.
            return count;
        }

        public int GetDataCount(double startTime, double endTime)
        {
            int startIndex = 0;   //开始的逻辑索引值
            int count = GetDataByteRange(startTime, endTime, ref startIndex);   //范围要取得的数据数
            return count;
        }

        private int GetDataByteRange(double startTime, double endTime, ref int firstDataStartIndex)
        {
            double logicStartTime, logicEndTime;
            int logicStartDataIndex;
            int logicEndDataIndex;
            int actualEndDataIndex;         //实际的索引值
            int i1, i2, i3;
            int count;

            //判断实参是否正确
            if (startTime < 0 || endTime < 0 || endTime < startTime)
            {
                throw new ArgumentOutOfRangeException();
            }
            // An empty span, or a buffer after Dispose, gives zero samples.
            if (startTime == endTime || GetTotalTime() <= 0)
            {
                return 0;
            }

            //开始时刻和终止时刻是对应的时间点都有一个采样数据与之对应
            logicStartTime = InternalUtils.GetIntegralMultipleOfStepBaseValueOf(startTime, GetTimeInterval(), false);
            logicEndTime = InternalUtils.GetIntegralMultipleOfStepBaseValueOf(endTime, GetTimeInterval(), true);

            // GetMinValidTime is the logical time of the oldest written slot, so a span that ends
            // before it, or starts after totalTime, holds nothing.
            if (logicStartTime > GetTotalTime() || logicEndTime < GetMinValidTime())
            {
                return 0;
            }

            // Convert.ToInt32 rounds to the nearest integer, absorbing floating-point error in the
            // division.
            logicStartDataIndex = Convert.ToInt32(logicStartTime / GetTimeInterval());
            logicEndDataIndex = Convert.ToInt32(logicEndTime / GetTimeInterval());

            //计算起始索引，非法数据跳过
            actualEndDataIndex = GetActualIndexAccordingLogicIndex(logicEndDataIndex);
            // An end index without a slot, such as one past buffer.Length - 1, is pulled back to
            // the newest sample.
            if (actualEndDataIndex < 0)
            {
                logicEndDataIndex = buffer.Length - 1;
            }
            // i1 -> logicStartAvailableIndex
            for (i1 = logicStartDataIndex; i1 < logicEndDataIndex; i1++)
            {
                // Moves the start forward over logical indices that were never written, stopping
                // at the first one backed by a slot.
                actualEndDataIndex = GetActualIndexAccordingLogicIndex(i1);
                if (actualEndDataIndex >= 0)
                {
                    break;
                }
            }// end for

            // If nothing before the end is written, the span collapses onto the end index.
            if (i1 >= logicEndDataIndex)
            {
                // if the area not has enough data, 
                // return available data which have least time distance with the requested start time
                logicStartDataIndex = logicEndDataIndex;
            }
            else
            {
                logicStartDataIndex = i1;
            }

            // i2 --> logicStartAvailableIndex
            for (i2 = logicStartDataIndex; i2 >= 0; i2--)
            {
                // Widens the start backward to the nearest non-null sample. Reaching unwritten
                // slots steps forward onto the oldest written one, and running past index 0 keeps
                // the current start.
                actualEndDataIndex = GetActualIndexAccordingLogicIndex(i2);
                if (actualEndDataIndex < 0)
                {
                    i2++;
                    break;
                }
                else if (buffer[actualEndDataIndex].HasValue)
                {
                    break;
                }
            }// end for

            if (i2 >= 0)
            {
                logicStartDataIndex = i2;
            }

            // i3 --> logicEndAvailableIndex
            for (i3 = logicEndDataIndex; i3 <= buffer.Length - 1; i3++)
            {
                // Widens the end forward to the nearest non-null sample; running past the newest
                // slot keeps the current end.
                actualEndDataIndex = GetActualIndexAccordingLogicIndex(i3);
                if (actualEndDataIndex < 0)
                {
                    i3--;
                    break;
                }
                else if (buffer[actualEndDataIndex].HasValue)
                {
                    break;
                }
            }// end for

            if (i3 <= buffer.Length - 1)
            {
                logicEndDataIndex = i3;
            }
            //计算截到的数据的长度
            count = (logicEndDataIndex - logicStartDataIndex) + 1;
            //向调用者报告开始的逻辑索引
            firstDataStartIndex = logicStartDataIndex;

            // The count is inclusive, so start 2 and end 4 give 3 samples.
            return count;
        }

        /// <summary>
        /// 将逻辑索引转化为实际的缓冲区中的索引
        /// </summary>
        /// <param name="logicIndex"></param>
        /// <returns>实际索引,没有对应的数据时返回-1</returns>
        private int GetActualIndexAccordingLogicIndex(int logicIndex)
        {
            int actualIndex;

            if (logicIndex < 0 || logicIndex >= buffer.Length)
            {
                return -1;
            }

            // the buffer is empty
            if (writeIndex < 0)
            {
                return -1;
            }

            // Aligns the newest write with logical index buffer.Length - 1. With 5 slots and
            // writeIndex 2, logical 4 maps to slot 2 and logical 2 maps to slot 0.
            actualIndex = writeIndex + logicIndex - (buffer.Length - 1);
            if (actualIndex >= 0)
            {
                return actualIndex;
            }
            else
            {
                // A negative result wraps only after the ring has filled once: logical 1 then maps
                // to -1 + 5 = slot 4. Before the first wrap it means the slot is unwritten, and -1
                // is returned.
                if (hasOverwrite && actualIndex + buffer.Length > writeIndex)
                {
                    return actualIndex + buffer.Length;
                }
                else
                {
                    return -1;
                }
            }
        }

        private double GetMinValidTime()
        {
            // Once the ring has wrapped, every logical index holds data, so the axis starts at 0.
            if (hasOverwrite)
            {
                return 0;
            }

            if (writeIndex >= 0)
            {
                // Before wrapping, the oldest sample sits at logical Length - 1 - writeIndex. With
                // 5 slots, 0.001 s and writeIndex 2, that is 0.004 - 0.002 = 0.002.
                return GetTotalTime() - writeIndex * GetTimeInterval();
            }

            // For an empty buffer, MaxValue makes every span end before it, so lookups return 0.
            return double.MaxValue;
        }

        public SignalType GetSignalType()
        {
            return signalType;
        }

        /// <summary>
        /// 在对应的循环列表末尾添加上一个采样数据(或将最旧的数据覆盖)
        /// </summary>
        /// <param name="data"></param>
        public void AddSampleData(short? data)
        {
            // The first write gives -1 + 1 = 0; after the last slot, the modulo wraps back to 0.
            int actualIndex = (writeIndex + 1) % buffer.Length;
            if (data.HasValue)
            {
                buffer[actualIndex] = data.Value;
            }
            else
            {
                buffer[actualIndex] = null;
            }

            // The modulo changes the index only on a wrap, so this marks the first overwrite of
            // the oldest sample and stays true from then on.
            if (actualIndex != writeIndex + 1)
            {
                hasOverwrite = true;
            }

            writeIndex = actualIndex;
        }

        public IChannelBuffer Copy()
        {
            // Memory buffers cannot be copied; both copy methods throw.
            throw new NotSupportedException();
        }

        public void CopyTo(IChannelBuffer desChannelBuffer)
        {
            throw new NotSupportedException();
        }

        public void Dispose()
        {
            // Nulling the array makes GetTotalTime return 0, so later reads return no data.
            buffer = null;
            GC.Collect();
        }
        #endregion
    }
}
