/*
 * Invokes a callback once, passing whether it ended by completion, timeout or abort. Callers
 * Retain references, then Schedule stores the callback, optionally starts a one-shot timer and
 * drops the initial reference. The final Release, the timer and Abort all race through Fire, where
 * an atomic flag admits only the first.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
namespace Scheduling
{
    internal sealed class DeferredCallback
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Retain(int amount = 1)
        {
            Interlocked.Add(ref refCount, amount);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Release()
        {
            // For example, Retain(2) then Schedule leaves the count at 2, so Completed fires on
            // the second later Release.
            bool flag = Interlocked.Decrement(ref refCount) == 0;
            if (flag)
            {
                Fire(Callbacks.Phase.Completed);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Schedule(Action<Callbacks.Phase> callback, int timeoutMs = -1)
        {
            this.callback = callback;
            if (timeoutMs != -1)
            {
                // A period of -1 makes the timer fire only once, after timeoutMs.
                timer = new Timer(new TimerCallback(OnTimeout), null, timeoutMs, -1);
            }
            Release();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnTimeout(object state)
        {
            Fire(Callbacks.Phase.TimedOut);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Abort()
        {
            Fire(Callbacks.Phase.Aborted);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Fire(Callbacks.Phase phase)
        {
            // Whichever of Completed, TimedOut or Aborted arrives first sets the flag; later ones
            // return here.
            bool flag = Interlocked.Exchange(ref fired, 1) == 0;
            if (!flag)
            {
                return;
            }
            callback(phase);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int UpdateAtomic(ref int location, Func<int, int> update)
        {
            int observed = location;
            int expected;
            int updated;
            do
            {
                expected = observed;
                updated = update(expected);
                // The swap succeeds only if no other thread changed location since it was read;
                // otherwise update reruns on the fresh value.
                observed = Interlocked.CompareExchange(ref location, updated, expected);
            }
            while (expected != observed);
            return updated;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DeferredCallback()
        {
            TrialCheck.TrialChecker.CheckTrialPeriod();
            // This initial reference is the one Schedule releases.
            refCount = 1;
            fired = 0;
        }
        private int refCount;
        private int fired;
        private Action<Callbacks.Phase> callback;
        private Timer timer;
    }
}
