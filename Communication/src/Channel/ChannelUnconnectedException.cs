/*
 * Exception type for an unconnected channel; it derives from ChannelException and has the same
 * three constructor forms.
 */
namespace Communication.Channel {
	public class ChannelUnconnectedException : ChannelException {
		public ChannelUnconnectedException(string message) : base(message) {
		}

		public ChannelUnconnectedException(string message, System.Exception innerException) : base(message, innerException) {
		}

		public ChannelUnconnectedException() {
		}
	}
}
