/*
 * Exception type for a busy channel, a subtype of ChannelException, with message,
 * message-plus-cause and empty constructors.
 */
namespace Communication.Channel {
	public class ChannelBusyException : ChannelException {
		public ChannelBusyException(string message) : base(message) {
		}

		public ChannelBusyException(string message, System.Exception innerException) : base(message, innerException) {
		}

		public ChannelBusyException() {
		}
	}
}
