
namespace Oscilloscope.ChannelBuffer
{
    /// <summary>
    /// 欲取消关注的通道的信源缓冲区也是个EmptyChannelBuffer.
    /// <para>1.允许添加数据但是不做任何保存操作</para>
    /// <para>2.所有读取动作返回值为0</para>
    /// <para>3.该缓冲区用不上Copy和CopyTo方法</para>
    /// </summary>
    internal class EmptyChannelBuffer : IChannelBuffer
    {
        #region 私有字段 private field

        /// <summary>
        /// 默认的采样时间间隔
        /// </summary>
        private readonly double DEFAULT_TIME_INTERVAL = 0.001;

        /// <summary>
        /// 默认的数据总时间长度
        /// </summary>
        private readonly double DEFAULT_TOTAL_TIME = 0;

        #endregion

        #region IChannelBuffer Members

        /// <summary>
        /// 获得采样的两个采样帧数据的时间间隔
        /// </summary>
        /// <returns>采样的两个采样帧数据的时间间隔</returns>
        public double GetTimeInterval()
        {
            // A nonzero interval is returned so callers that divide by the interval do not divide
            // by zero.
            return DEFAULT_TIME_INTERVAL;
        }

        /// <summary>
        /// 获取数据的总时间长度
        /// </summary>
        /// <returns>数据的总时间长度</returns>
        public double GetTotalTime()
        {
            return DEFAULT_TOTAL_TIME;
        }

        /// <summary>
        /// 读取特定时刻段的采样数据
        /// </summary>
        /// <param name="startTime">起始时刻，数据的最初时刻为0，后续依次递增</param>
        /// <param name="endTime">终止时刻，数据的最初时刻为0，后续依次递增</param>
        /// <param name="buffer">数据字节缓冲区</param>
        /// <param name="offset">用于读取数据的偏移量</param>
        /// <param name="timeOfFirstData">返回的第一个数据的时刻</param>
        /// <returns>返回读取到buffer中的数据的个数</returns>
        public int GetData(double startTime, double endTime, ChannelBufferData[] buffer, int offset, ref double timeOfFirstData)
        {
            // Nothing is written to buffer, and timeOfFirstData is left unchanged.
            return 0;
        }

        /// <summary>
        /// 读取特定时刻段的采样数据的个数
        /// </summary>
        /// <param name="startTime">起始时刻，数据的最初时刻为0，后续依次递增</param>
        /// <param name="endTime">终止时刻，数据的最初时刻为0，后续依次递增</param>
        /// <returns>返回该时刻段的采样数据的个数</returns>
        public int GetDataCount(double startTime, double endTime)
        {
            return 0;
        }

        /// <summary>
        ///  释放进程所持资源
        /// </summary>
        public void Dispose()
        {
            //do nothing
        }

        /// <summary>
        /// 获得参考值
        /// </summary>
        /// <returns>返回参考值</returns>
        public double GetReferenceValue()
        {
            return 0;
        }

        /// <summary>
        /// 获取信源的采用类型
        /// </summary>
        /// <returns>返回信源的采用类型</returns>
        public SignalType GetSignalType()
        {
            // Reports a fixed type, so callers pick the signed analog path for empty channels.
            return SignalType.AnalogSigned;
        }

        /// <summary>
        /// 这里不记录数据
        /// </summary>
        /// <param name="data"></param>
        public void AddSampleData(short? data)
        {
            //do nothing
        }

        /// <summary>
        /// There is no state to copy, so the same instance is shared.
        /// </summary>
        public IChannelBuffer Copy()
        {
            return this;
        }

        public void CopyTo(IChannelBuffer desChannelBuffer)
        {
            //do nothing
        }
        #endregion
    }
}
