namespace Communication.Channel.Serial
{
    /// <summary>
    /// Exception that is raised when there are too many outboud messages and the message queue is full.
    /// </summary>
    public class MessageQueueFullException : ChannelException
    {
        /// <summary>
        /// Derives from ChannelException, so a catch for that base type also receives this
        /// exception.
        /// </summary>
        public MessageQueueFullException(string message) : base(message)
        {

        }

        /// <summary>
        /// Keeps the underlying failure reachable through InnerException.
        /// </summary>
        public MessageQueueFullException(string message, System.Exception innerException)
            : base(message, innerException)
        {

        }

        public MessageQueueFullException()
            : base()
        {

        }
    }
}
