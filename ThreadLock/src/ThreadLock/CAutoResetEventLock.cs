/*
 * Implements a counting lock: the first Lock goes through, and later callers block on an
 * AutoResetEvent until an Unlock releases one of them. Lock and Unlock share _lockCount, changed
 * with Interlocked, which counts the holder plus any waiters. Dispose closes the event.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace ThreadLock
{
    public sealed class CAutoResetEventLock : IDisposable, ITheadLock
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _useLimitedRightIsDue;

        public bool UseLimitedRightIsDue
        {
            get { return _useLimitedRightIsDue; }
            internal set
            {
                _useLimitedRightIsDue = value;
            }
        }

        private Stopwatch _stopwatch;
        private bool _addSleepTime;
        public bool AddSleepTime { get { return _addSleepTime; } }
        private int _lockCount;
        public int LockCount { get { return _lockCount; } }

        private AutoResetEvent _resetEvent;
        private int _currentThreadId;

        public int CurrentThreadID { get { return _currentThreadId; } }

        private bool _disposed;

        internal static CAutoResetEventLock instance;

        private void Dispose(bool disposing)
        {
            bool flag = !_disposed;
            if (flag)
            {
                _disposed = true;
                { _resetEvent.Close(); }
            }
        }

        public CAutoResetEventLock()
        {
            _stopwatch = new Stopwatch();
            _addSleepTime = true;
            _lockCount = 0;
            // Starts unsignalled, so a second Lock blocks until an Unlock calls Set.
            _resetEvent = new AutoResetEvent(initialState: false);
            _currentThreadId = Thread.CurrentThread.ManagedThreadId;
            _disposed = false;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        public void Lock()
        {
            // When this returns true, Lock returns without counting or waiting.
            bool flag = Constants.xLFPTvZqy();
            if (flag)
            {
                return;
            }
            // At int.MaxValue the increment would overflow, so Lock returns without counting.
            bool flag2 = _lockCount >= int.MaxValue;
            if (flag2)
            {
                return;
            }
            // Both Lock and Unlock overwrite this, so it holds the last thread to call either.
            _currentThreadId = Thread.CurrentThread.ManagedThreadId;
            flag = Interlocked.Increment(ref _lockCount) == 1;
            if (!flag)
            {
                _resetEvent.WaitOne();
            }
        }

        public void Unlock()
        {
            _currentThreadId = Thread.CurrentThread.ManagedThreadId;
            // With three callers counted (3), Unlock leaves 2 and Sets, releasing one waiter; the
            // last Unlock reaches 0 and sets nothing.
            bool flag = Interlocked.Decrement(ref _lockCount) == 0;
            if (!flag)
            {
                _resetEvent.Set();
                Thread.Sleep(1);
            }
        }

        public bool IsLocked { get { return _lockCount != 0; } }

        internal static bool IsInstanceNull() { return instance == null; }

        internal static CAutoResetEventLock GetInstance() { return instance; }
    }
}
