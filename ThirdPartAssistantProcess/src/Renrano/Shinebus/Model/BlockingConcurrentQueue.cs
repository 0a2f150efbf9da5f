/*
 * Acts as a queue that holds at most 20 items. Enqueue takes a semaphore slot before adding an
 * item, and a successful TryDequeue returns one slot. A producer therefore blocks once 20 items
 * wait, until a consumer removes one.
 */
using Renrano.Core;
using System.Collections.Concurrent;

namespace Renrano.Shinebus.Model
{
    public class BlockingConcurrentQueue<T>
    {
        private readonly ConcurrentQueue<T> queue = new ConcurrentQueue<T>();
        private readonly System.Threading.SemaphoreSlim semaphore = new System.Threading.SemaphoreSlim(20);


        public void Enqueue(T item)
        {
            semaphore.Wait();  // 等待信号量
            queue.Enqueue(item);
        }

        public  bool TryDequeue(out T result)
        {
          

            if (queue.TryDequeue(out result))
            {
                semaphore.Release();  //  释放信号量
                return true;
            }

            return false;
        }

        public int  Count()
        {
            return queue.Count;
        }


    }


}
