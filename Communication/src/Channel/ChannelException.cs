/*
 * Base exception for channel errors, derived from ApplicationException, so one catch covers the
 * busy, closed and unconnected subtypes.
 */
namespace Communication.Channel {
	public class ChannelException : System.ApplicationException {
		public ChannelException(string message) : base(message) {
		}

		public ChannelException(string message, System.Exception innerException) : base(message, innerException) {
		}

		public ChannelException() {
		}
	}
}
