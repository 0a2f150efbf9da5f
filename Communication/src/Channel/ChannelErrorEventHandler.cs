/*
 * Callback type fired with a channel and the exception it reported.
 */
using System;
using Communication.Channel;

namespace Communication.Channel
{
    public delegate void ChannelErrorEventHandler(Channel channel, Exception error);
}
