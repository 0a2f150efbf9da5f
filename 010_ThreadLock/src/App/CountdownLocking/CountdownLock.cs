using System;
using System.Diagnostics;
using System.Threading;
using ThreadLock;

namespace App.CountdownLocking
{
    internal sealed class CountdownLock : IDisposable, ITheadLock
    {
        private Stopwatch _stopwatch;
        private bool _addSleepTime;
        public bool AddSleepTime
        {
            get { return _addSleepTime; }
        }
        /// <summary>
        /// Returns the lock count (the holders), not a thread id, despite the name.
        /// </summary>
        public int _currentThread => _lockCount;
        public int GetOwnerThreadId() { return _ownerThreadId; }

        private int _lockCount;
        private CountdownEvent _countdownEvent;
        private int _ownerThreadId;
        private bool _disposed;

        public bool IsLocked { get { return _lockCount != 0; } }

        private void Dispose(bool disposing)
        {
            bool flag = !_disposed;
            if (flag)
            {
                _disposed = true;
                _countdownEvent.Dispose();
            }
        }

        internal static CountdownLock instance;
        public CountdownLock()
        {
            _stopwatch = new Stopwatch();
            _addSleepTime = true;
            _lockCount = 0;
            // Starts at 1, so the first Lock sees a nonzero count and goes through without
            // waiting.
            _countdownEvent = new CountdownEvent(1);
            _ownerThreadId = Thread.CurrentThread.ManagedThreadId;
            _disposed = false;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        public void Lock()
        {
            try
            {
                _ownerThreadId = Thread.CurrentThread.ManagedThreadId;
                Interlocked.Increment(ref _lockCount);

                // A waiter is added only once the count has fallen to 0; AddCount then throws on a
                // set event, and the catch below swallows it.
                bool thisIsFirstLock = _countdownEvent.CurrentCount >= 1;
                if (!thisIsFirstLock)
                {
                    bool isNotSet = !_countdownEvent.IsSet;
                    if (isNotSet)
                    {
                        _countdownEvent.AddCount(1);
                        _countdownEvent.Wait();
                    }
                }
            }
            catch (Exception exp)
            {
            }
        }

        public void Unlock()
        {
            try
            {
                _ownerThreadId = Thread.CurrentThread.ManagedThreadId;
                // The last holder's Unlock brings the count to 0 and clears IsLocked.
                Interlocked.Decrement(ref _lockCount);
                // Signal is skipped at zero, because signalling past zero throws.
                bool isDisposed = _countdownEvent.CurrentCount <= 0;
                if (isDisposed) { }
                else
                {
                    _countdownEvent.Signal();
                }
            }
            catch (Exception exp)
            {
            }
        }

        internal static bool IsInstanceNull() { return instance == null; }

        internal static CountdownLock GetInstance() { return instance; }
    }
}
