namespace Oscilloscope.Channel
{
    /// <summary>
    /// 处理通道参数变化时的事件
    /// </summary>
    /// <param name="channelSN">通道号</param>
    /// <param name="e">事件参数</param>
    public delegate void ChannelPropertyChangedEventHandler(int channelSN, ChannelPropertyChangedEventArgs e);
}
