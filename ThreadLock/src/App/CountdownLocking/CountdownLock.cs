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
        /// Returns the lock count (the holders).
        /// </summary>
        public int LockCount => _lockCount;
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
            // Starts at 0 (set), so the first Lock sees the event set and goes through without
            // waiting.
            _countdownEvent = new CountdownEvent(0);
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
                int managedThreadId = Thread.CurrentThread.ManagedThreadId;
                Interlocked.Increment(ref _lockCount);

                // The event is set while the lock is free; a caller takes it by resetting the count
                // to 1 under a monitor, the holding thread adds one, and others wait for Unlock.
                while (true)
                {
                    lock (_countdownEvent)
                    {
                        bool isSet = _countdownEvent.IsSet;
                        if (isSet)
                        {
                            _countdownEvent.Reset(1);
                            _ownerThreadId = managedThreadId;
                            break;
                        }
                        if (_ownerThreadId == managedThreadId)
                        {
                            _countdownEvent.AddCount(1);
                            break;
                        }
                    }
                    _countdownEvent.Wait();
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
                lock (_countdownEvent)
                {
                    bool atZero = _countdownEvent.CurrentCount <= 0;
                    if (atZero) { }
                    else
                    {
                        _countdownEvent.Signal();
                    }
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
