/*
 * Makes serial channels whose send queues each hold at most the given count; the parameterless
 * constructor uses 100.
 */
using Communication.Channel;

namespace Communication.Channel.Serial
{
    public class SerialChannelFactory : ChannelFactory
    {

        private readonly int MAX_MESSAGE_COUNT_IN_QUEUE;

        public SerialChannelFactory(int maxMessageCount)
        {

            MAX_MESSAGE_COUNT_IN_QUEUE = maxMessageCount;

        }

        /// <summary>
        /// Each call returns a new, unconnected channel with its own queue.
        /// </summary>
        public Channel NewChannel()
        {
            return new DefaultSerialChannel(MAX_MESSAGE_COUNT_IN_QUEUE);
        }

        public SerialChannelFactory()
            :this(100)
        {
           
        }
    }
}
