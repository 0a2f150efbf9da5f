using System;
using System.Threading;

namespace Communication.Message
{
    /// <summary>
    /// One exchange on a channel. The channel pulls the bytes to send with GetSendData, pushes the
    /// bytes it reads into FillReceivedData until the message is done, and sends GetCancelSendData
    /// when a cancel was requested. A message completes once: success, failure with a cause, or
    /// cancel; OnCompleted is raised then and waiters are released.
    /// </summary>
    public abstract class ChannelMessage
    {
        private readonly object completeLock = new object();
        private volatile bool done;
        private volatile bool success;
        private volatile bool cancelled;
        private volatile bool requestCancel;
        private Exception cause;

        private int sendTimeoutMillis = 1000;
        private int totalReceiveTimeoutMillis = 1000;
        private int spaceReceiveTimeoutMillis = 1000;

        public event MessageCompletedEventHandler OnCompleted;

        public virtual ChannelMessageType GetMessageType()
        {
            return ChannelMessageType.Client;
        }

        /// <summary>
        /// Writes the next part of the request at offset and returns its length; 0 when all is sent.
        /// </summary>
        public abstract int GetSendData(byte[] buffer, int offset);

        /// <summary>
        /// Writes the next part of the cancel request; 0 when there is none or all is sent.
        /// </summary>
        public virtual int GetCancelSendData(byte[] buffer, int offset)
        {
            return 0;
        }

        /// <summary>
        /// Takes received bytes and returns how many of them it used.
        /// </summary>
        public abstract int FillReceivedData(byte[] buffer, int offset, int length);

        public void Cancel()
        {
            requestCancel = true;
        }

        public bool IsRequestCancel()
        {
            return requestCancel;
        }

        public bool IsCancelled()
        {
            return cancelled;
        }

        public bool IsDone()
        {
            return done;
        }

        public bool IsSuccess()
        {
            return success;
        }

        public Exception GetCause()
        {
            return cause;
        }

        public void SetSuccess()
        {
            Complete(true, false, null);
        }

        public void SetFailure(Exception cause)
        {
            Complete(false, false, cause);
        }

        public void SetCancel()
        {
            Complete(false, true, null);
        }

        /// <summary>
        /// Only the first completion counts; later ones are ignored.
        /// </summary>
        private void Complete(bool success, bool cancelled, Exception cause)
        {
            lock (completeLock)
            {
                if (done)
                {
                    return;
                }
                this.success = success;
                this.cancelled = cancelled;
                this.cause = cause;
                this.done = true;
                Monitor.PulseAll(completeLock);
            }
            MessageCompletedEventHandler handler = OnCompleted;
            if (handler != null)
            {
                handler(this);
            }
        }

        /// <summary>
        /// Waits until the message is done.
        /// </summary>
        public void AwaitUninterruptibly()
        {
            lock (completeLock)
            {
                while (!done)
                {
                    Monitor.Wait(completeLock);
                }
            }
        }

        public int GetSendTimeoutMillis()
        {
            return sendTimeoutMillis;
        }

        public void SetSendTimeoutMillis(int sendTimeoutMillis)
        {
            this.sendTimeoutMillis = sendTimeoutMillis;
        }

        public int GetTotalReceiveTimeoutMillis()
        {
            return totalReceiveTimeoutMillis;
        }

        public void SetTotalReceiveTimeoutMillis(int totalReceiveTimeoutMillis)
        {
            this.totalReceiveTimeoutMillis = totalReceiveTimeoutMillis;
        }

        public int GetSpaceReceiveTimeoutMillis()
        {
            return spaceReceiveTimeoutMillis;
        }

        public void SetSpaceReceiveTimeoutMillis(int spaceReceiveTimeoutMillis)
        {
            this.spaceReceiveTimeoutMillis = spaceReceiveTimeoutMillis;
        }
    }
}
