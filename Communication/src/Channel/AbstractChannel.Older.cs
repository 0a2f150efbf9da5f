/*
 * Defines the shared base for channels. It keeps a connection state (open, connected or closed)
 * behind a lock object and holds three multicast delegates for the connected, closed and error
 * callbacks. Outside code registers and removes handlers through the Add and Remove methods.
 * Subclasses implement Connect, Disconnect, Close, the two write methods and GetConfig, change
 * ChannelState as the channel moves between states, and call the protected Notify methods to raise
 * the callbacks.
 */
using System;
using Communication.Message;

namespace Communication.Channel
{
    public abstract class AbstractChannel : Channel
    {
        protected static readonly int CHANNEL_STATE_OPEN = 0;

        protected static readonly int CHANNEL_STATE_CONNECTED = 1;

        protected static readonly int CHANNEL_STATE_CLOSED = 2;

        private ChannelConnectedEventHandler OnChannelConnected;

        private ChannelClosedEventHandler OnChannelClosed;

        private ChannelErrorEventHandler OnChannelError;

        /// <summary>
        /// Holds one of the three CHANNEL_STATE constants; the constructor starts it at
        /// CHANNEL_STATE_OPEN, so a new channel reports IsOpen and not IsConnected.
        /// </summary>
        private int channelState;

        private Object stateLock = new Object();

        public AbstractChannel()
            : base()
        {
            this.channelState = CHANNEL_STATE_OPEN;
        }

        /// <summary>
        /// The setter takes no lock itself. IsConnected, IsOpen and IsClosed read the field while
        /// holding StateLock, so a subclass that checks and then changes the state can hold
        /// StateLock around both steps to keep them together.
        /// </summary>
        protected int ChannelState
        {
            get { return channelState; }
            set { this.channelState = value; }
        }

        protected Object StateLock
        {
            get { return this.stateLock; }
        }

        public bool IsConnected()
        {
            bool ret;
            lock (StateLock)
            {
                ret = channelState == CHANNEL_STATE_CONNECTED;
            }
            return ret;
        }

        public bool IsOpen()
        {
            bool ret;
            lock (StateLock)
            {
                ret = channelState == CHANNEL_STATE_OPEN;
            }
            return ret;
        }

        public bool IsClosed()
        {
            bool ret;
            lock (StateLock)
            {
                ret = channelState == CHANNEL_STATE_CLOSED;
            }
            return ret;
        }

        /// <summary>
        /// 添加一個事件 该链結的狀態已經成立.
        /// </summary>
        /// <param name="handler">            回呼函數</param>
        public void AddChannelConnectedEventHandler(ChannelConnectedEventHandler handler)
        {
            // Handlers are combined into one multicast delegate, so adding the same handler twice
            // makes it run twice, and each removal takes out one occurrence.
            OnChannelConnected += handler;
        }

        /// <summary>
        /// 移除一個事件 该链結的狀態已經成立.
        /// </summary>
        /// <param name="handler">            回呼函數</param>
        public void RemoveChannelConnectedEventHandler(ChannelConnectedEventHandler handler)
        {
            OnChannelConnected -= handler;
        }

        /// <summary>
        /// 添加一個事件 该链結的狀態已經關閉.
        /// </summary>
        /// <param name="handler">            回呼函數</param>
        public void AddChannelClosedEventHandler(ChannelClosedEventHandler handler)
        {
            OnChannelClosed += handler;
        }

        /// <summary>
        /// 移除一個事件 该链結的狀態已經關閉.
        /// </summary>
        /// <param name="handler">            回呼函數</param>
        public void RemoveChannelClosedEventHandler(ChannelClosedEventHandler handler)
        {
            OnChannelClosed -= handler;
        }

        /// <summary>
        /// 添加一個事件 該链結的狀態發生异常.
        /// </summary>
        /// <param name="handler">            回呼函數</param>
        public void AddChannelErrorEventHandler(ChannelErrorEventHandler handler)
        {
            OnChannelError += handler;
        }

        /// <summary>
        /// 移除一個事件 該链結的狀態發生异常.
        /// </summary>
        /// <param name="handler">            回呼函數</param>
        public void RemoveChannelErrorEventHandler(ChannelErrorEventHandler handler)
        {
            OnChannelError -= handler;
        }

        /// <summary>
        /// Runs every registered handler synchronously on the calling thread, in the order they
        /// were added. With no handler nothing happens; an exception from a handler propagates to
        /// the subclass that called this method and stops the later handlers.
        /// </summary>
        protected void NotifyChannelConnectedEvent(Channel channel)
        {
            if (OnChannelConnected != null)
            {
                OnChannelConnected(channel);
            }
        }

        protected void NotifyChannelClosedEvent(Channel channel)
        {
            if (OnChannelClosed != null)
            {
                OnChannelClosed(channel);
            }
        }

        protected void NotifyChannelErrorEvent(Channel channel, Exception error)
        {
            if (OnChannelError != null)
            {
                OnChannelError(channel, error);
            }
        }

        public abstract void Connect(Address remoteAddress);

        public abstract void Disconnect();

        public abstract void Close();

        public abstract void WriteAsync(ChannelMessage message);

        public abstract void WriteSync(ChannelMessage message);

        public abstract ChannelConfig GetConfig();
    }
}
