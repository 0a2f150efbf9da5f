namespace Oscilloscope.Channel
{
    /// <summary>
    /// Identifies which channel setting changed in a property-changed event.
    /// </summary>
    public enum ChannelProperty
    {
        /// <summary>
        /// 线的颜色
        /// </summary>
        ChannelLineColor,
        /// <summary>
        /// 线的宽度
        /// </summary>
        ChannelLineWidth,
        /// <summary>
        /// ValuePerCell设置
        /// </summary>
        ChannelValuePerCell,
        /// <summary>
        /// 垂直位置设置
        /// </summary>
        ChannelVerPos,
        /// <summary>
        /// 位掩码
        /// </summary>
        ChannelBitMask
    }
}
