/*
 * Callback type fired with a channel message once it has completed.
 */
namespace Communication.Message
{
    public delegate void MessageCompletedEventHandler(ChannelMessage channelMessage);
}
