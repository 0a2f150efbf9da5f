using Communication.Message;

namespace Communication.Channel
{
    public interface Channel
    {

        ///<summary>
        ///  close channel
        ///  when close Called , reading and writing message may fail.
        ///</summary>
        void Close();

        ///<summary>
        ///  connect to given address.
        ///</summary>
        ///<exception cref="ChannelException">
        /// 	channel connect failed. 
        ///</exception>
        void Connect(Address remoteAddress);

        /// <summary>
        /// Stops the channel without giving up its settings.
        /// </summary>
        void Disconnect();

        ///<summary>
        ///  get specified channel config.
        ///</summary>
        ///<return>  
        ///ChannelConfig model of channel.
        ///</return>
        ChannelConfig GetConfig();

        bool IsConnected();

        bool IsOpen();

        bool IsClosed();

        ///<summary>
        ///  send a message to other end.
        ///</summary>
        ///<param name="message">
        ///MessageCompleteEventHandler will be called after message completed.
        ///</param>
        ///<exception cref="ChannelClosedException">
        ///  when Channel is not open.
        ///</exception>
        ///<exception cref="ChannelUnconnectedException">
        ///  when Channel is not connected.
        ///</exception>
        ///<exception cref="ChannelBusyException">
        ///  when Channel send queue is full.
        ///</exception>
        void WriteAsync(ChannelMessage message);

        /// <summary>
        /// Sends the message and waits for its reply on the calling thread.
        /// </summary>
        void WriteSync(ChannelMessage message);

        void AddChannelConnectedEventHandler(ChannelConnectedEventHandler handler);

        void RemoveChannelConnectedEventHandler(ChannelConnectedEventHandler handler);

        void AddChannelClosedEventHandler(ChannelClosedEventHandler handler);

        void RemoveChannelClosedEventHandler(ChannelClosedEventHandler handler);

        void AddChannelErrorEventHandler(ChannelErrorEventHandler handler);

        void RemoveChannelErrorEventHandler(ChannelErrorEventHandler handler);
    }
}
