/*
 * Tests ParallelProcessor<int> by running it over small integer arrays and checking the last
 * progress report it sends. The Run helper adds a progress handler, calls Start and blocks until a
 * report shows finish equal to count. The report is four numbers: finish, count, success and
 * failed. The tests cover the count of items, constructor checks, items that throw or return
 * false, stop-on-error, progress handlers that throw, and a second run on the same processor.
 */
using System;
using System.Threading;
using ParallelProcessing;
using Xunit;

namespace Tests.ThreadLock
{
    public class ParallelProcessorTests
    {
        // Runs the processor once and returns the last progress report (finish, count, success, failed).
        private static int[] Run(ParallelProcessor<int> processor)
        {
            // Only the report that ends the run matters, so each report overwrites the array, and
            // the event lets the test thread wait for that report.
            int[] last = null;
            var done = new ManualResetEventSlim();
            ParallelProcessor<int>.ProgressHandler report = (finish, count, success, failed) =>
            {
                last = new[] { finish, count, success, failed };
                // The event is set only when every item is counted as finished. A run whose finish
                // count never reaches count makes the wait below time out and fail the test.
                if (finish == count) done.Set();
            };
            processor.AddProgress(report);
            processor.Start();
            Assert.True(done.Wait(5000), "the run did not finish");
            // The handler is removed so that a later Start on the same processor does not also
            // report into this run's array and event.
            processor.RemoveProgress(report);
            return last;
        }

        [Fact]
        public void ProcessorRunsEveryItem()
        {
            int sum = 0;
            var items = new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
            // The action may run on any of the three threads, so the sum uses Interlocked.Add and
            // no addition is lost.
            var processor = new ParallelProcessor<int>(items, i => { Interlocked.Add(ref sum, i); return true; }, 3);
            // Ten items all return true, so the last report is finish 10 of 10, with 10 successes
            // and 0 failures. The sum 1 + 2 + … + 10 = 55 shows that each item ran exactly once.
            Assert.Equal(new[] { 10, 10, 10, 0 }, Run(processor));
            Assert.Equal(55, sum);
        }

        [Fact]
        public void ConstructorRejectsMissingItemsOrActionAndTooFewThreads()
        {
            Func<int, bool> action = i => true;
            // Assert.Throws matches the exact exception type, so a thread count of 0 must throw
            // ArgumentException itself and not a subclass of it.
            Assert.Throws<ArgumentNullException>(() => new ParallelProcessor<int>(null, action));
            Assert.Throws<ArgumentNullException>(() => new ParallelProcessor<int>(new[] { 1 }, null));
            Assert.Throws<ArgumentException>(() => new ParallelProcessor<int>(new[] { 1 }, action, 0));
        }

        [Fact]
        public void ThrowingItemIsFailedAndReportedFalseItemIsNeither()
        {
            object reported = null;
            var processor = new ParallelProcessor<int>(new[] { 0, 1, 2 }, i =>
            {
                // Item 0 throws and counts as failed. Item 1 returns false. Item 2 returns true
                // and counts as a success.
                if (i == 0) throw new InvalidOperationException();
                return i == 2;
            }, 2);
            processor.AddItemError((item, ex) => reported = item);
            // All three items finish, but only one is a success and only one has failed, so a
            // false result counts toward finish alone.
            Assert.Equal(new[] { 3, 3, 1, 1 }, Run(processor));
            // The item error handler receives the item that threw, here the boxed 0.
            Assert.Equal(0, reported);
        }

        [Fact]
        public void StopOnErrorSkipsTheRemainingItems()
        {
            int calls = 0;
            // One thread takes the items from the last one down, so the failing item comes first.
            var processor = new ParallelProcessor<int>(new[] { 1, 1, 0 }, i =>
            {
                Interlocked.Increment(ref calls);
                if (i == 0) throw new InvalidOperationException();
                return true;
            }, 1);
            processor.SetStopOnError(true);
            // With stop on error set, the two items after the failure still raise finish to 3 but
            // count as neither success nor failure. Without that, Run would never see finish equal
            // to count.
            Assert.Equal(new[] { 3, 3, 0, 1 }, Run(processor));
            // Only the failing item reached the action, so the other two were skipped without
            // being run.
            Assert.Equal(1, calls);
        }

        [Fact]
        public void ThrowingProgressHandlerDoesNotStopTheRun()
        {
            var processor = new ParallelProcessor<int>(new[] { 1, 2, 3 }, i => true, 2);
            // The handler throws on the first report, and Run's own handler, added after it, must
            // still get every later report.
            processor.AddProgress((finish, count, success, failed) => { if (finish == 1) throw new InvalidOperationException(); });
            // This throwing handler stays registered, yet the run still ends at 3 of 3 with 3
            // successes.
            Assert.Equal(new[] { 3, 3, 3, 0 }, Run(processor));
        }

        [Fact]
        public void ASecondRunStartsFromResetCounters()
        {
            int calls = 0;
            var processor = new ParallelProcessor<int>(new[] { 1, 2, 3 }, i => { Interlocked.Increment(ref calls); return true; }, 2);
            // The first run leaves calls at 3 and removes its own progress handler.
            Run(processor);
            int[] last = null;
            var done = new ManualResetEventSlim();
            processor.AddProgress((finish, count, success, failed) =>
            {
                last = new[] { finish, count, success, failed };
                if (finish == count) done.Set();
            });
            // Start does nothing until the first run has wound down, so it is called until a run begins.
            while (Volatile.Read(ref calls) == 3) { processor.Start(); Thread.Sleep(1); }
            Assert.True(done.Wait(5000), "the second run did not finish");
            // The reports of the second run start again from zero rather than adding to the first
            // run's 3, and the repeated Start calls do not run the items a third time, so calls
            // ends at 6.
            Assert.Equal(new[] { 3, 3, 3, 0 }, last);
            Assert.Equal(6, calls);
        }
    }
}
