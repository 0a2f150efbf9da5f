/*
 * Base for channels: holds a state byte guarded by a lock, plus three lists of event handlers.
 * Subclasses change channelState under StateLock and fire events through the Notify methods. The
 * Is methods read the state under the same lock, so each call sees a single consistent value. Each
 * handler list is created on the first Add, and handlers run in the order they were added. A
 * handler that throws stops the rest of that Notify call, and the exception passes to the caller.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Communication.Message;

namespace Communication.Channel
{
    abstract class AbstractChannel : Channel
    {
        /// <summary>
        /// The values are ordered INIT(1) &lt; OPEN(2) &lt; CONNECTED(3) &lt; CLOSED(4), and
        /// subclasses compare them. For example, state &gt; OPEN means connected or closed.
        /// </summary>
        public static readonly byte CHANNEL_STATE_INIT = 1;

        public static readonly byte CHANNEL_STATE_OPEN = 2;

        public static readonly byte CHANNEL_STATE_CONNECTED = 3;

        public static readonly byte CHANNEL_STATE_CLOSED = 4;

        ///<summary>
        ///  object for channel state change synchronized.
        ///</summary>
        private readonly Object stateLock = new object();

        /// <summary>
        /// Each list stays null until its first Add; Remove and Notify treat null as "no handlers".
        /// </summary>
        private ArrayList channelConnectedEventHandlers;
        private ArrayList channelClosedEventHandlers;
        private ArrayList channelErrorEventHandlers;

     
        protected Object StateLock
        {
            get
            {
                return stateLock;
            }
        }

        ///<summary>
        ///  protected channel state for subclass access.
        ///  For thread safe , use "lock (StateLock) {}" to access it.
        ///</summary>
        protected byte channelState = CHANNEL_STATE_INIT; 

        /// <summary>
        /// The property itself takes no lock, so callers hold StateLock around reads and writes
        /// that must agree.
        /// </summary>
        protected byte ChannelState
        {
            get
            {
                return channelState;
            }
            set
            {
                channelState = value;
            }
        }

        public abstract void Connect(Address address);

        public abstract void Disconnect();

        /// <summary>
        /// The base Close only marks the state CLOSED; it fires no closed event and releases
        /// nothing.
        /// </summary>
        public virtual void Close()
        {
            lock (stateLock)
            {
                channelState = CHANNEL_STATE_CLOSED;
            }
        }

        public virtual bool IsConnected()
        {
            lock (stateLock)
            {
                return (channelState == CHANNEL_STATE_CONNECTED);
            }
        }

        public virtual bool IsOpen()
        {
            lock (stateLock)
            {
                return (channelState == CHANNEL_STATE_OPEN);
            }
        }

        public virtual bool IsClosed()
        {
            lock (stateLock)
            {
                return (channelState == CHANNEL_STATE_CLOSED);
            }
        }


        public abstract ChannelConfig GetConfig();


        public abstract void WriteAsync(ChannelMessage message);

        public abstract void WriteSync(ChannelMessage message);

        /// <summary>
        /// Duplicates are kept, so a handler added twice runs twice per event; Remove takes out
        /// only the first matching occurrence.
        /// </summary>
        public  virtual void AddChannelConnectedEventHandler(ChannelConnectedEventHandler handler) {
            ArrayList handlers = channelConnectedEventHandlers;
            if (null == handlers)
            {
                handlers = new ArrayList();
                channelConnectedEventHandlers = handlers;
            }
            handlers.Add(handler);
	}
	
	public virtual void RemoveChannelConnectedEventHandler(ChannelConnectedEventHandler handler) {
            if (null != channelConnectedEventHandlers)
            {
                channelConnectedEventHandlers.Remove(handler);
            }
	}

        /// <summary>
        /// Copies the field to a local, then calls each handler in the order added. An exception
        /// from one handler skips the rest and goes to the caller; DefaultSerialChannel reports
        /// such exceptions through NotifyChannelErrorEvent.
        /// </summary>
        protected void NotifyChannelConnectedEvent(Channel channel)
        {
            ArrayList handlers = channelConnectedEventHandlers;
            if (null != handlers)
            {
                foreach (ChannelConnectedEventHandler h in handlers)
                {
                    h(channel);
                }
            }
        }

	public virtual void AddChannelClosedEventHandler(ChannelClosedEventHandler handler) {
            ArrayList handlers = channelClosedEventHandlers;
            if (null == handlers)
            {
                handlers = new ArrayList();
                channelClosedEventHandlers = handlers;
            }
            handlers.Add(handler);   
	}
	
	public virtual void RemoveChannelClosedEventHandler(ChannelClosedEventHandler handler) {
            if (null != channelClosedEventHandlers)
            {
                channelClosedEventHandlers.Remove(handler);
            }
	}
	
	/// <summary>
	/// Runs the same way as the connected notification, but for closed handlers.
	/// </summary>
	protected void  NotifyChannelClosedEvent(Channel channel) {
            ArrayList handlers = channelClosedEventHandlers;
            if (null != handlers)
            {
                foreach (ChannelClosedEventHandler h in handlers)
                {
                    h(channel);
                }
            }
		}
	
	public virtual  void AddChannelErrorEventHandler(ChannelErrorEventHandler handler) {
            ArrayList handlers = channelErrorEventHandlers;
            if(null == handlers) {
                handlers = new ArrayList();
                channelErrorEventHandlers = handlers;
            }
            handlers.Add(handler);
	}
	
	public  virtual void RemoveChannelErrorEventHandler(ChannelErrorEventHandler handler) {
            if(null != channelErrorEventHandlers) {
                channelErrorEventHandlers.Remove(handler);
            }
	}

        /// <summary>
        /// Every caller in DefaultSerialChannel wraps this in an empty catch, so an exception from
        /// an error handler is dropped instead of feeding back into error reporting.
        /// </summary>
        protected void NotifyChannelErrorEvent(Channel channel, Exception cause)
        {
            ArrayList handlers = channelErrorEventHandlers;
            if (null != handlers)
            {
                foreach (ChannelErrorEventHandler h in handlers)
                {
                    h(channel, cause);
                }
            }

        }

        
    }
}
