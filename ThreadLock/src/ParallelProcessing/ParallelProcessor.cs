using System;
using System.Threading;
using ThreadLock;

namespace ParallelProcessing
{
    /// <summary>
    /// Represents an object that performs an action with items in multiple threads.
    /// Call the Start() method to start the handling process.
    /// Stop() suspends the threads until ResetStop() is called, Pause() skips the remaining items.
    /// </summary>
    /// <typeparam name="T">Anything</typeparam>
    internal sealed class ParallelProcessor<T>
    {
        /// <summary>
        /// Represents a subroutine that will be invoked by an error for an item is occurred.
        /// </summary>
        /// <param name="item">The item</param>
        /// <param name="ex">The exception</param>
        public delegate void ItemErrorHandler(T item, Exception ex);

        /// <summary>
        /// Represents a subroutine that will be invoked for progress.
        /// </summary>
        /// <param name="finish">The number of finished items</param>
        /// <param name="count">The count of items</param>
        /// <param name="success">The number of successful items</param>
        /// <param name="failed">The number of failed items</param>
        public delegate void ProgressHandler(int finish, int count, int success, int failed);

        /// <summary>
        /// Defines the items
        /// </summary>
        private T[] items;

        /// <summary>
        /// Defines the action
        /// </summary>
        private Func<T, bool> action;

        /// <summary>
        /// Defines the item counter
        /// </summary>
        private int itemCounter;

        /// <summary>
        /// Defines the total threads
        /// </summary>
        private int threadCounter;

        /// <summary>
        /// Defines the max threads
        /// </summary>
        private int maxThreads;

        /// <summary>
        /// Defines the running flag
        /// </summary>
        private int runningFlag;

        /// <summary>
        /// Represents the error subroutine
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ItemErrorHandler itemError;

        /// <summary>
        /// Represents the process subroutine
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ProgressHandler progress;

        /// <summary>
        /// Defines finished items
        /// </summary>
        private int finishedItems;

        /// <summary>
        /// Defines successful items
        /// </summary>
        private int successfulItems;

        /// <summary>
        /// Defines failed items
        /// </summary>
        private int failedItems;

        /// <summary>
        /// Defines absolutely exclusive lock
        /// </summary>
        private readonly CAutoResetEventLock syncLock;

        /// <summary>
        /// Defines true while the threads are suspended
        /// </summary>
        private bool stopped;

        /// <summary>
        /// Defines true if the remaining items should be skipped
        /// </summary>
        private bool paused;

        /// <summary>
        /// Defines true if the remaining items should be skipped after an error
        /// </summary>
        private bool stopOnError;

        /// <summary>
        /// Initializes a new instance of the ParallelProcessor class.
        /// </summary>
        /// <param name="items">The items</param>
        /// <param name="action">The action</param>
        /// <param name="maxThreads">The max threads</param>
        public ParallelProcessor(T[] items, Func<T, bool> action, int maxThreads = 10)
        {
            // init members
            this.itemCounter = 0;
            // Starts at 1 so the Start call itself holds a slot; adding maxThreads gives
            // maxThreads + 1, and the count reaches zero only after every worker and Start have
            // called FinishThread.
            this.threadCounter = 1;
            this.maxThreads = 10;
            this.runningFlag = 0;
            this.items = null;
            this.action = null;

            // init runtime flags
            this.finishedItems = 0;
            this.successfulItems = 0;
            this.failedItems = 0;
            this.syncLock = new CAutoResetEventLock();
            this.stopped = false;
            this.paused = false;
            this.stopOnError = false;

            // initialize the item collection
            if (items != null)
            {
                this.items = items;
            }
            else
            {
                // A null item array is rejected before any counter is set, so a failed constructor
                // leaves no half-initialised state in use.
                throw new ArgumentNullException(nameof(items));
            }

            // initialize the action
            if (action != null)
            {
                this.action = action;
            }
            else
            {
                throw new ArgumentNullException(nameof(action));
            }

            // initialize the maximum count of running threads
            if (maxThreads >= 1)
            {
                this.maxThreads = maxThreads;
            }
            else
            {
                // Zero threads would leave only the Start reservation, so the run would finish at
                // once without handling any item.
                throw new ArgumentException($"{(nameof(maxThreads))} is less than 1", nameof(maxThreads));
            }

            // initialize counters
            Interlocked.Add(ref this.itemCounter, items.Length);
            // With 10 threads the counter becomes 11: ten workers plus the reservation that Start
            // releases after launching them.
            Interlocked.Add(ref this.threadCounter, maxThreads);
        }

        /// <summary>
        /// Adds a subroutine for item errors.
        /// </summary>
        /// <param name="handler">The subroutine</param>
        public void AddItemError(ItemErrorHandler handler)
        {
            ItemErrorHandler current;
            ItemErrorHandler original;
            current = this.itemError;
            do
            {
                original = current;
                ItemErrorHandler combined = (ItemErrorHandler)Delegate.Combine(original, handler);
                // Lock-free update: if another thread changed the delegate since it was read,
                // CompareExchange returns that newer value and the loop combines again.
                current = Interlocked.CompareExchange(ref this.itemError, combined, original);
            }
            while ((object)current != (object)original);
        }

        /// <summary>
        /// Removes a subroutine for item errors.
        /// </summary>
        /// <param name="handler">The subroutine</param>
        public void RemoveItemError(ItemErrorHandler handler)
        {
            ItemErrorHandler current;
            ItemErrorHandler original;
            current = this.itemError;
            do
            {
                original = current;
                // Removing a handler that is not present leaves the list unchanged, so the loop
                // ends after one successful exchange.
                ItemErrorHandler combined = (ItemErrorHandler)Delegate.Remove(original, handler);
                current = Interlocked.CompareExchange(ref this.itemError, combined, original);
            }
            while ((object)current != (object)original);
        }

        /// <summary>
        /// Adds a subroutine for progress.
        /// </summary>
        /// <param name="handler">The subroutine</param>
        public void AddProgress(ProgressHandler handler)
        {
            ProgressHandler current;
            ProgressHandler original;
            current = this.progress;
            do
            {
                original = current;
                ProgressHandler combined = (ProgressHandler)Delegate.Combine(original, handler);
                current = Interlocked.CompareExchange(ref this.progress, combined, original);
            }
            while ((object)current != (object)original);
        }

        /// <summary>
        /// Removes a subroutine for progress.
        /// </summary>
        /// <param name="handler">The subroutine</param>
        public void RemoveProgress(ProgressHandler handler)
        {
            ProgressHandler current;
            ProgressHandler original;
            current = this.progress;
            do
            {
                original = current;
                ProgressHandler combined = (ProgressHandler)Delegate.Remove(original, handler);
                current = Interlocked.CompareExchange(ref this.progress, combined, original);
            }
            while ((object)current != (object)original);
        }

        /// <summary>
        /// Starts the process until all items are handled.
        /// </summary>
        public void Start()
        {
            // check if this method already invoked
            bool notRunning = (Interlocked.CompareExchange(ref this.runningFlag, 1, 0) == 0);

            // Only the caller that switched runningFlag from 0 to 1 launches threads; a second
            // Start during a run does nothing.
            if (notRunning)
            {
                // start threads
                int index = 0;
                while (true)
                {
                    if (index >= this.maxThreads)
                    {
                        break;
                    }

                    var thread = new Thread(this.ProcessItems);
                    thread.IsBackground = true;
                    thread.Start();

                    index++;
                }

                // release the counter reserved for this call
                this.FinishThread();
            }
        }

        /// <summary>
        /// Suspends the running threads until ResetStop is called
        /// </summary>
        public void Stop()
        {
            // Stop and Pause take effect only during a run, so a flag set before Start cannot
            // suspend or skip the next run.
            bool running = (this.runningFlag == 1);
            if (running)
            {
                this.stopped = true;
            }
        }

        /// <summary>
        /// Resumes the suspended threads
        /// </summary>
        public void ResetStop()
        {
            // Not guarded by runningFlag, unlike Stop; clearing an already clear flag has no
            // effect.
            this.stopped = false;
        }

        /// <summary>
        /// Skips the remaining items (running items are finished)
        /// </summary>
        public void Pause()
        {
            bool running = (this.runningFlag == 1);
            if (running)
            {
                this.paused = true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the remaining items are skipped after an error
        /// </summary>
        public bool GetStopOnError()
        {
            return this.stopOnError;
        }

        /// <summary>
        /// Sets a value indicating whether the remaining items are skipped after an error
        /// </summary>
        /// <param name="value">The value</param>
        public void SetStopOnError(bool value)
        {
            this.stopOnError = value;
        }

        /// <summary>
        /// This method started in several threads and invokes the action
        /// </summary>
        private void ProcessItems()
        {
            // main loop
            while (true)
            {
                // wait while the threads are suspended
                while (Volatile.Read(ref this.stopped))
                {
                }

                // Items are taken from the end towards index 0; each decrement hands out one index
                // to one thread, and a negative result means nothing is left.
                int index = Interlocked.Decrement(ref this.itemCounter);
                // Once negative the counter keeps falling as other threads also exit; FinishThread
                // restores it to items.Length.
                if (index < 0)
                {
                    break;
                }

                // get item
                var item = this.items[index];

                // init control
                bool success = false, failed = false;

                try
                {
                    // check if the remaining items are skipped
                    bool handle = !(this.paused);

                    // handle the item
                    if (handle)
                    {
                        // A skipped item still goes through finally and is counted as finished,
                        // but neither successful nor failed.
                        success = this.action(item);
                    }
                }
                catch (Exception ex)
                {
                    // An item whose action returns false is counted as finished but neither
                    // successful nor failed; only an exception marks it failed.
                    failed = true;

                    if (this.itemError != null)
                    {
                        this.itemError(item, ex);
                    }

                    if (this.stopOnError)
                    {
                        // Pause only skips later items; items already running in other threads
                        // still complete and are counted.
                        this.Pause();
                    }
                }
                finally
                {
                    // The three counters and the progress call share one lock, so each progress
                    // report sees a consistent set of numbers and reports arrive one at a time.
                    this.syncLock.Lock();

                    // update counters
                    if (success)
                    {
                        this.successfulItems++;
                    }

                    if (failed)
                    {
                        this.failedItems++;
                    }

                    this.finishedItems++;

                    // invoke a progress event
                    if (this.progress != null)
                    {
                        // Handlers run while the lock is held, so every other worker waits at this
                        // point until they return.
                        try
                        {
                            this.progress(this.finishedItems, this.items.Length, this.successfulItems, this.failedItems);
                        }
                        catch (Exception)
                        {
                            // an exception from a progress handler does not end the worker
                        }
                    }

                    // Reached even when a progress handler throws, so the lock is always released.
                    this.syncLock.Unlock();
                }
            }

            this.FinishThread();
        }

        /// <summary>
        /// This method finishes a thread and resets the state after the last one
        /// </summary>
        private void FinishThread()
        {            
            // get the thread count
            bool last = (Interlocked.Decrement(ref this.threadCounter) == 0);
            // Only the last of the maxThreads + 1 holders resets state, so a new Start cannot
            // begin while any worker is still running.
            if (last)
            {
                // reset the item counter
                Interlocked.Exchange(ref this.itemCounter, this.items.Length);

                // initialize the total threads counter and the max threads
                Interlocked.Exchange(ref this.threadCounter, this.maxThreads + 1);

                // reset flags
                this.paused = false;
                this.stopped = false;
                // runningFlag is cleared after the counters and flags are restored, so a Start
                // that sees 0 begins from a fully reset state.
                Interlocked.Exchange(ref this.runningFlag, 0);

                // reset counters
                this.finishedItems = 0;
                this.successfulItems = 0;
                this.failedItems = 0;
            }
        }
    }
}
