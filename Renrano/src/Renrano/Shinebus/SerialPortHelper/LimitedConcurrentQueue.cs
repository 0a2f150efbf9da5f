/*
 * Wraps a ConcurrentQueue so that after every enqueue the oldest items are dropped until at most
 * limit remain, while dequeues pass straight through.
 */
using System.Collections.Concurrent;

namespace Renrano.Shinebus.SerialPortHelper
{
    public class LimitedConcurrentQueue<T>
    {
        private ConcurrentQueue<T> queue = new ConcurrentQueue<T>();
        /// <summary>
        /// The single constructor always overwrites this 2000.
        /// </summary>
        private int limit = 2000;
        private object lockObject = new object();
        public LimitedConcurrentQueue(int limit)
        {
            this.limit = limit;
        }
        public void Enqueue(T item)
        {
            queue.Enqueue(item);

            // The item is added outside the lock, so the count can briefly exceed the limit.
            // Trimming is serialized, so with a limit of 3, a fourth enqueue drops only the first
            // item.
            lock (lockObject)
            {
                while (queue.Count > limit)
                {
                    queue.TryDequeue(out _);
                }
            }
        }
        public bool TryDequeue(out T result)
        {
            return queue.TryDequeue(out result);
        }
    }
}
