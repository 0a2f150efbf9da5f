/*
 * Checks several locking types and helpers: CountdownLock and RecursiveEventLock stay held until
 * every Lock is matched by an Unlock, CAutoResetEventLock keeps two threads out of each other's
 * section, LazyInstance hands every thread one object, ReaderWriterGate and DeferredCallback
 * refuse construction, and UpdateAtomic loses no increments. The cross-thread tests join with a
 * short 50 ms bound to show a thread is still blocked, then with a 2 s bound to show it gets in
 * once the lock is released.
 */
using System;
using System.ComponentModel;
using System.Threading;
using App.CountdownLocking;
using App.Locking;
using LockPrimitives;
using Scheduling;
using Singletons;
using ThreadLock;
using Xunit;

namespace Tests.ThreadLock
{
    public class LockTests
    {
        [Fact]
        public void CountdownLockIsReleasedByItsLastHolder()
        {
            using (var gate = new CountdownLock())
            {
                // Two locks need two unlocks; after the first the gate is still held.
                gate.Lock();
                gate.Lock();
                gate.Unlock();
                Assert.True(gate.IsLocked);
                gate.Unlock();
                Assert.False(gate.IsLocked);
            }
        }

        [Fact]
        public void CountdownLockMakesAnotherThreadWait()
        {
            using (var gate = new CountdownLock())
            {
                // A full lock and unlock cycle comes first, so the test shows the gate blocks
                // again after a release.
                gate.Lock();
                gate.Unlock();
                gate.Lock();
                var other = new Thread(() => { gate.Lock(); gate.Unlock(); });
                other.Start();
                // The join timing out after 50 ms means the other thread is still waiting.
                Assert.False(other.Join(50), "another thread got in while the lock was held");
                gate.Unlock();
                Assert.True(other.Join(2000));
            }
        }

        [Fact]
        public void RecursiveEventLockLetsItsOwnerLockAgain()
        {
            var gate = new RecursiveEventLock();
            // The same thread locks twice and exits without unlocking, so the gate is still held
            // when it is checked below.
            var thread = new Thread(() => { gate.Lock(); gate.Lock(); });
            thread.Start();
            Assert.True(thread.Join(2000), "the owner blocked on its own lock");
            Assert.True(gate.IsLocked);
        }

        [Fact]
        public void RecursiveEventLockForgetsItsOwnerOnUnlock()
        {
            var gate = new RecursiveEventLock();
            // After a full cycle the owner is cleared, and a second lock must make other threads
            // wait again.
            gate.Lock();
            gate.Unlock();
            gate.Lock();
            var other = new Thread(() => { gate.Lock(); gate.Unlock(); });
            other.Start();
            Assert.False(other.Join(50), "another thread got in while the lock was held");
            gate.Unlock();
            Assert.True(other.Join(2000));
        }

        [Fact]
        public void RecursiveEventLockIsHeldUntilItsOwnerUnlocksEachLevel()
        {
            var gate = new RecursiveEventLock();
            // Two levels are taken and only one is released, so the gate must still keep others
            // out.
            gate.Lock();
            gate.Lock();
            gate.Unlock();
            var other = new Thread(() => { gate.Lock(); gate.Unlock(); });
            other.Start();
            Assert.False(other.Join(50), "another thread got in while the owner still held one level");
            gate.Unlock();
            Assert.True(other.Join(2000));
            Assert.False(gate.IsLocked);
        }

        [Fact]
        public void AutoResetEventLockSerialisesTwoThreads()
        {
            var gate = new CAutoResetEventLock();
            int inside = 0, overlaps = 0, total = 0;
            // The read, yield and write on total lose increments if two threads overlap; inside
            // counts the threads in the section and records any overlap.
            ThreadStart work = () =>
            {
                for (int i = 0; i < 50; i++)
                {
                    gate.Lock();
                    if (Interlocked.Increment(ref inside) > 1)
                        Interlocked.Increment(ref overlaps);
                    int seen = total;
                    Thread.Yield();
                    total = seen + 1;
                    Interlocked.Decrement(ref inside);
                    gate.Unlock();
                }
            };
            var first = new Thread(work);
            var second = new Thread(work);
            first.Start();
            second.Start();
            Assert.True(first.Join(5000) && second.Join(5000));
            Assert.Equal(0, overlaps);
            // Two threads with 50 rounds each give 100 only if no increment was lost.
            Assert.Equal(100, total);
            Assert.False(gate.IsLocked);
        }

        [Fact]
        public void LazyInstanceIsMadeOnceForAllThreads()
        {
            var seen = new LazyInstance[8];
            var threads = new Thread[seen.Length];
            for (int i = 0; i < threads.Length; i++)
            {
                int slot = i;
                // slot copies i, because every lambda would otherwise share the single loop
                // variable.
                threads[i] = new Thread(() => seen[slot] = LazyInstance.GetInstance());
            }
            foreach (var t in threads) t.Start();
            foreach (var t in threads) t.Join();
            Assert.NotNull(seen[0]);
            Assert.All(seen, s => Assert.Same(seen[0], s));
        }

        [Fact]
        public void TrialCheckRefusesTheGateAndTheDeferredCallback()
        {
            // Both constructors must throw LicenseException.
            Assert.Throws<LicenseException>(() => new ReaderWriterGate());
            Assert.Throws<LicenseException>(() => new DeferredCallback());
        }

        [Fact]
        public void UpdateAtomicLosesNoUpdateUnderContention()
        {
            int value = 0;
            var threads = new Thread[4];
            for (int i = 0; i < threads.Length; i++)
            {
                threads[i] = new Thread(() =>
                {
                    // Four threads with 1000 updates each reach 4000 only if no update was lost.
                    for (int n = 0; n < 1000; n++)
                        DeferredCallback.UpdateAtomic(ref value, v => v + 1);
                });
            }
            foreach (var t in threads) t.Start();
            foreach (var t in threads) t.Join();
            Assert.Equal(4000, value);
        }
    }
}
