using System;
using Communication.Channel;
using System.Threading;

namespace Communication.Bootstrap
{
    public class ClientBootstrap : Bootstrap
    {

        public ClientBootstrap()
            : base()
        {
        }

        public ClientBootstrap(ChannelFactory channelFactory)
            :base(channelFactory)
        { 
        }

        /// <summary>
        /// Makes a channel, applies a copy of the options, connects, then polls every second until
        /// the worker marks it connected; a channel that closes instead throws ChannelClosedException.
        /// This has no timeout, so a channel that stays unconnected and open blocks here forever.
        /// </summary>
        public Channel.Channel connect(Address remoteAddress)
        {
            if (null == remoteAddress)
            {
                throw new ArgumentNullException("remotedAddress");
            }

            try
            {
                Channel.Channel ch = GetFactory().NewChannel();
                ch.GetConfig().SetOptions(this.GetOptions());
                ch.Connect(remoteAddress);
                while (!ch.IsConnected())
                {
                    if (ch.IsClosed())
                    {
                        throw new ChannelClosedException("channel closed before it connected.");
                    }
                    Thread.Sleep(1000);
                }
                return ch;
            }
            catch
            {
                throw;
            }
        }
    }
}
