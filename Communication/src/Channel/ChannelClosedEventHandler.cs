/*
 * Callback type fired with the channel once it has closed.
 */
namespace Communication.Channel
{
    public delegate void ChannelClosedEventHandler(Channel channel);
}
