/*
 * Runs an action on a new dedicated thread, at most one at a time per instance, and lets a
 * cancellation token interrupt it.
 */
using System;
using System.Threading;

namespace Renrano.Component.Cls
{
    public class InterruptibleSyncMethod
    {
        private CancellationTokenSource cancellationTokenSource;
        private Thread thread;
        private int isRunning = 0;

        public void RunActionInThread(Action action, CancellationTokenSource token)
        {
            // While a run is active, later calls return at once and their action and token are
            // ignored.
            if (Interlocked.CompareExchange(ref isRunning, 1, 0) == 1)
            {
                // 如果同步方法已经在运行中，直接返回
                return;
            }

            cancellationTokenSource = token;
            thread = new Thread(() =>
            {
                try
                {
                    // Evaluated on the worker, so cancelling interrupts it; the interrupt takes
                    // effect only at a blocking wait, sleep or join, and is swallowed below.
                    cancellationTokenSource.Token.Register(Thread.CurrentThread.Interrupt);
                    action();
                }
                catch (ThreadInterruptedException)
                {
                }
                finally
                {
                    Interlocked.Exchange(ref isRunning, 0);
                }
            });
            thread.Start();
        }
    }
}
