/*
 * Tests the status values and the retry loop of TaskUtils.ExecuteWithTimeoutAndRetryManualCancel.
 * Each test passes the loop a delegate that takes a token and an item, counts how often the
 * delegate is called, and checks the boolean the loop returns. The arguments after the delegate
 * are a per-attempt timeout, 0, an attempt count and, in the last test, a cancellation token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Renrano.Component.Cls;
using Xunit;
using StatusTask = Renrano.Component.Cls.TaskUtils.StatusTask;

namespace Tests.AutoCal
{
    /// <summary>The pass/fail and attempt rules every AutoCal step runs under.</summary>
    public class TaskUtilsRuleTests
    {
        [Fact]
        public void OnlyThePassingStatusesCountAsPassed()
        {
            // Passing each status's ToString as the message makes a failing entry name itself; a
            // status built with true passes and one built with false fails, whatever the other two
            // arguments are.
            Assert.All(new[] { StatusTask.Pass, StatusTask.No, StatusTask.True, StatusTask.Success, new StatusTask(true, null, null) }, s => Assert.True(s.IsSuccess, s.ToString()));
            Assert.All(new[] { StatusTask.Waiting, StatusTask.Completed, StatusTask.False, StatusTask.Failure, StatusTask.Cancel, StatusTask.Canceled, new StatusTask(false, null, null) }, s => Assert.False(s.IsSuccess, s.ToString()));
            // a read's Success is the Pass (start-up server) or No (progress query) the steps test it against
            Assert.True(StatusTask.Success == StatusTask.Pass && StatusTask.Success == StatusTask.No);
            // Failure is distinct from Pass, Waiting and Completed, so a step comparing a result
            // against any of these can't take a failed read for them.
            Assert.True(StatusTask.Failure != StatusTask.Pass && StatusTask.Failure != StatusTask.Waiting && StatusTask.Failure != StatusTask.Completed);
        }

        [Fact]
        public async Task AFailedOrThrowingAttemptIsTriedAgainUntilOnePasses()
        {
            int calls = 0;
            // Traced: call 1 returns Failure, call 2 throws, and call 3 returns Success, so with 3
            // attempts the result is true and calls ends at 3. A throwing attempt is therefore
            // retried like a failed one instead of ending the loop.
            bool passed = await TaskUtils.ExecuteWithTimeoutAndRetryManualCancel<int>(async (token, item) =>
            {
                // Yielding makes every attempt finish asynchronously, so the loop really awaits
                // the delegate.
                await Task.Yield();
                if (++calls == 1)
                    return StatusTask.Failure;
                if (calls == 2)
                    throw new InvalidOperationException();
                return StatusTask.Success;
            }, TimeSpan.FromSeconds(5), 0, 3);
            Assert.True(passed);
            Assert.Equal(3, calls);

            calls = 0;
            // An attempt that always fails is called exactly as often as the attempt count allows
            // (2), and then the loop returns false.
            Assert.False(await TaskUtils.ExecuteWithTimeoutAndRetryManualCancel<int>((token, item) => { calls++; return Task.FromResult(StatusTask.Failure); }, TimeSpan.FromSeconds(5), 0, 2));
            Assert.Equal(2, calls);
        }

        [Fact]
        public async Task AnAttemptThatOverrunsIsCancelledAndTheStepFails()
        {
            int calls = 0, cancelled = 0;
            // Each attempt waits forever on the token, so it can end only when the loop cancels
            // that token after 50 ms; the delegate counts the cancellation and rethrows it.
            bool passed = await TaskUtils.ExecuteWithTimeoutAndRetryManualCancel<int>(async (token, item) =>
            {
                calls++;
                try { await Task.Delay(Timeout.Infinite, token); }
                catch (OperationCanceledException) { Interlocked.Increment(ref cancelled); throw; }
            }, TimeSpan.FromMilliseconds(50), 0, 2);
            // The pause gives a late cancellation continuation time to run before the counters are
            // read.
            await Task.Delay(50);
            Assert.False(passed);
            // Two calls and two cancellations show that a timed-out attempt is cancelled, counted
            // as failed and retried until the attempts run out.
            Assert.Equal(2, calls);
            Assert.Equal(2, cancelled);
        }

        [Fact]
        public async Task AManualCancelStopsTheAttempts()
        {
            int calls = 0;
            var stop = new CancellationTokenSource();
            // The token is cancelled before the call, so the loop returns false without calling
            // the delegate once, even though it would have returned Success.
            stop.Cancel();
            Assert.False(await TaskUtils.ExecuteWithTimeoutAndRetryManualCancel<int>((token, item) => { calls++; return Task.FromResult(StatusTask.Success); }, TimeSpan.FromSeconds(5), 0, 3, stop.Token));
            Assert.Equal(0, calls);
        }
    }
}
