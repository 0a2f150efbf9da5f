using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using ThreadLock;

namespace App.Locking
{
    internal sealed class RecursiveEventLock : IDisposable, ITheadLock
    {
        private bool _addSleepTime;

        public bool AddSleepTime { get { return _addSleepTime; } }

        private Stopwatch _stopwatch;

        private int _lockCount;

        private AutoResetEvent _resetEvent;

        /// <summary>
        /// Returns the lock count.
        /// </summary>
        public int LockCount => _lockCount;
        public string[,] BuildKeyValueTable()
        {
            string[,] table = null;
            try
            {
                // Returns null when the static table is empty, before taking the monitor.
                bool hasEntries = _DicThreadLockCount.Count >= 1;
                if (hasEntries)
                {
                    int[] _DicThreadLockCount_keys = null;
                    int[] _DicThreadLockCount_Values = null;
                    // Keys and values are copied under one monitor so both arrays come from the
                    // same snapshot; the index pairing below depends on that.
                    object syncRoot = _current_synclockkey;
                    bool lockTaken = false;
                    try
                    {
                        // The lockTaken flag is set only if the monitor was really entered, so the
                        // finally block exits only a monitor this call holds.
                        Monitor.Enter(syncRoot, ref lockTaken);
                        _DicThreadLockCount_keys = _DicThreadLockCount.Keys.ToArray();
                        _DicThreadLockCount_Values = _DicThreadLockCount.Values.ToArray();
                    }
                    finally
                    {
                        if (lockTaken)
                        {
                            Monitor.Exit(syncRoot);
                        }
                    }

                    if (_DicThreadLockCount_keys != null)
                    {
                        if (_DicThreadLockCount_keys.Length != 0)
                        {
                            bool hasValues = _DicThreadLockCount_Values != null && _DicThreadLockCount_Values.Length != 0;

                            if (hasValues)
                            {
                                // The array is square, rows by rows; only columns 0 and 1 are
                                // filled, so with three threads each row is ["id", "count", null].
                                table = new string[_DicThreadLockCount_keys.Length, _DicThreadLockCount_keys.Length];
                                for (int i = 0; i < _DicThreadLockCount_keys.Length; i++)
                                {
                                    table[i, 0] = _DicThreadLockCount_keys[i].ToString();
                                    table[i, 1] = _DicThreadLockCount_Values[i].ToString();
                                }
                            }
                            else
                            {
                                table = null;
                            }
                        }
                    }
                    else
                    {
                        table = null;
                    }

                }
                else
                {
                    table = null;
                }
            }
            catch (Exception exp)
            {
                table = null;
            }

            return table;
        }
        private int _timeoutMilliseconds;

        private int _ownerThreadId;

        /// <summary>
        /// Levels the owner has locked again on top of its first Lock; each Unlock takes one off
        /// before the lock is released.
        /// </summary>
        private int _recursionCount;

        private long _elapsedTicks;

        /// <summary>
        /// Static, so the table is shared by every instance while each instance has its own sync
        /// object.
        /// </summary>
        private static Dictionary<int, int> _DicThreadLockCount;

        private object _current_synclockkey;

        private bool _disposed;

        private static RecursiveEventLock instance;

        public bool IsLocked { get { return _lockCount != 0; } }

        private void Dispose(bool disposing)
        {
            // A second Dispose call does nothing, so the event is closed only once.
            bool flag = !_disposed;
            if (flag)
            {
                _disposed = true;
                _resetEvent.Close();
            }
        }

        public RecursiveEventLock()
        {
            _stopwatch = new Stopwatch();
            _addSleepTime = true;
            _lockCount = 0;
            _resetEvent = new AutoResetEvent(initialState: false);
            // Set to 4000 ms, but Lock waits without a timeout.
            _timeoutMilliseconds = 4000;
            _ownerThreadId = 0;
            _elapsedTicks = 0L;
            _current_synclockkey = new object();
            _disposed = false;
        }

        static RecursiveEventLock()
        {
            _DicThreadLockCount = new Dictionary<int, int>();
        }

        public void Dispose()
        {
            Dispose(true);
        }

        public void Lock()
        {
            int managedThreadId = Thread.CurrentThread.ManagedThreadId;
            // The thread recorded as owner returns at once, counting one more level to unlock.
            bool recursiveLock = managedThreadId == _ownerThreadId;
            if (recursiveLock)
            {
                _recursionCount++;
                return;
            }
            // The first caller (count 0 to 1) proceeds without waiting.
            bool flag = Interlocked.Increment(ref _lockCount) == 1;
            if (!flag)
            {
                // The event starts unsignalled, so a later caller blocks until an Unlock sets it.
                _resetEvent.WaitOne();
            }
            _ownerThreadId = managedThreadId;
        }

        public void Unlock()
        {
            // An Unlock that matches a recursive Lock only takes that level off; the lock stays held.
            if (_recursionCount > 0)
            {
                _recursionCount--;
                return;
            }
            // Set is called only while the count stays above zero after decrementing, so a waiter
            // is released only when one may be queued. The owner is forgotten first, so the
            // releasing thread must wait like any other on its next Lock.
            _ownerThreadId = 0;
            bool flag = Interlocked.Decrement(ref _lockCount) == 0;
            if (!flag)
            {
                _resetEvent.Set();
            }
        }

        internal static bool IsInstanceNull() { return instance == null; }

        internal static RecursiveEventLock GetInstance() { return instance; }
    }
}
