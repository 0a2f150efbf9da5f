using System;

namespace Oscilloscope.ChannelBuffer
{
    /// <summary>
    /// 提供对数据集的访问，用于绘制示波器的曲线
    /// </summary>
    public interface IChannelBuffer : IDisposable
    {
        /// <summary>
        /// 获取缓冲区中数据的采样时间间隔
        /// </summary>
        double GetTimeInterval();

        /// <summary>
        /// 获取缓冲区中的数据总时间长度
        /// </summary>
        double GetTotalTime();

        /// <summary>
        /// 获取时域参考值
        /// </summary>
        double GetReferenceValue();

        /// <summary>
        /// 获取指定时域内的数据
        /// </summary>
        /// <param name="startTime">起始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="buffer">存储数据的缓冲区</param>
        /// <param name="offset">偏移量</param>
        /// <param name="timeOfFirstData">缓冲区中第一个数据点的时间</param>
        /// <returns>缓冲区中数据的个数</returns>
        int GetData(double startTime, double endTime, ChannelBufferData[] buffer, int offset, ref double timeOfFirstData);

        /// <summary>
        /// 获取指定时域内数据的个数
        /// </summary>
        /// <param name="startTime">起始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <returns>数据个数</returns>
        int GetDataCount(double startTime, double endTime);

        /// <summary>
        /// 获取此缓冲区存储数据的信号类型
        /// </summary>
        /// <returns>信号类型</returns>
        SignalType GetSignalType();

        /// <summary>
        /// 添加一个通道的数据到缓冲区末端
        /// </summary>
        void AddSampleData(short? data);

        //获取完整的当前缓冲区信息
        IChannelBuffer Copy();

        /// <summary>
        /// Fills a buffer the caller supplies, whereas Copy returns a new one. Both serve to take a
        /// snapshot of the current buffer, and the destination must also be an IChannelBuffer. Each
        /// buffer implements IDisposable, so whoever owns a copy should dispose of it.
        /// </summary>
        void CopyTo(IChannelBuffer desChannelBuffer);
    }
}
