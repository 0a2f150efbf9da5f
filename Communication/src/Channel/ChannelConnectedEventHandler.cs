/*
 * Callback type fired with the channel once it reaches connected.
 */
namespace Communication.Channel
{
    public delegate void ChannelConnectedEventHandler(Channel channel);
}
