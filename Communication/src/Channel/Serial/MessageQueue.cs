/*
 * Bounded FIFO of channel messages, shared by writers and the serial worker. Its members lock the
 * queue object itself. Dequeue returns null instead of throwing when empty, and Enqueue throws
 * MessageQueueFullException at the limit. The members are declared with new, so this behaviour
 * applies only through a MessageQueue reference.
 */
using System.Collections.Generic;
using Communication.Message;

namespace Communication.Channel.Serial
{
    class MessageQueue : Queue<ChannelMessage>
    {

        /// <summary>
        /// maxCount is also the initial capacity. With 100, for example, 100 messages can wait and
        /// the 101st Enqueue throws.
        /// </summary>
        public MessageQueue(int maxCount) : base(maxCount)
        {
            this.maxCount = maxCount;
        }

        new public  ChannelMessage Dequeue()
        {
            lock (this)
            {
                if (this.Count > 0)
                {
                    return base.Dequeue();
                }
                else
                {
                    return null;
                }
                
            }
        }

        new public void  Enqueue(ChannelMessage item)
        {
            lock (this)
            {
                if (this.Count >= maxCount)
                {
                    throw new MessageQueueFullException();
                }
                base.Enqueue(item);
            }
        }

        new public int Count
        {
            get
            {
                int l;
                lock (this)
                {
                    l = base.Count;
                }
                return l;
            }
        }

      

        new public void Clear()
        {
            lock (this)
            {
                base.Clear();
            }
        }

        private int maxCount;
    }
}
