/*
 * Exception type for a closed channel; callers can catch it by itself or through its
 * ChannelException base.
 */
namespace Communication.Channel {
	public class ChannelClosedException : ChannelException {
		public ChannelClosedException(string message) : base(message) {
		}

		public ChannelClosedException(string message, System.Exception innerException) : base(message, innerException) {
		}

		public ChannelClosedException() {
		}
	}
}
