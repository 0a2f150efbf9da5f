namespace Oscilloscope.ChannelBuffer
{
    /// <summary>
    /// The numeric values are fixed explicitly. Analog types use bitIndex -1 in the iterator, and
    /// digital types use 0 up to the maximum bit index.
    /// </summary>
    public enum SignalType
    {
        /// <summary>
        /// 模拟信号，有符号
        /// </summary>
        AnalogSigned = 0,

        /// <summary>
        /// 模拟信号，无符号
        /// </summary>
        AnalogUnsigned = 1,

        /// <summary>
        /// 数字信号，单比特
        /// </summary>
        DigitalSingle = 2,

        /// <summary>
        /// 数字信号，多比特
        /// </summary>
        DigitalMultiple = 3
    }
}
