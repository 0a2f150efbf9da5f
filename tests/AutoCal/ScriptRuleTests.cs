/*
 * Runs IndexTask.RunTasks on five steps that record their index and return a fixed result. It
 * checks that a passing step goes to its success index and a failing one to its failed index, and
 * that a target of 0 ends the run.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Renrano.Shinebus.UI.AutoCal;
using TestTaskAPI;
using Xunit;

namespace Tests.AutoCal
{
    /// <summary>How a run follows its steps' results (the success and failed-jump step indexes of the script).</summary>
    public class ScriptRuleTests
    {
        /// <summary>
        /// Each step adds its index to ran when run and returns passes; success and failure are the
        /// step indexes to go to next.
        /// </summary>
        private static IndexTask.IndexedTask<bool> Step(List<int> ran, int index, bool passes, int success, int failure)
            => new IndexTask.IndexedTask<bool>("s" + index, index, () => { ran.Add(index); return Task.FromResult(passes); }, success, failure, null, "s" + index, index.ToString());

        [Fact]
        public async Task AFailedStepJumpsToItsFailedIndexAndATargetOfZeroEndsTheRun()
        {
            // A fresh token source, so a cancellation left by another test does not stop this run.
            UCAutoUpdateVerSec.cancellationTokenSourceMainRead = new CancellationTokenSource();
            var ran = new List<int>();
            var steps = new List<IndexTask.IndexedTask<bool>>
            {
                Step(ran, 1, false, 2, 3),
                Step(ran, 2, true, -1, -1),
                Step(ran, 3, true, 4, 4),
                Step(ran, 4, false, 5, 0),
                Step(ran, 5, true, -1, -1),
            };
            // The run starts at step 1.
            await new IndexTask().RunTasks(steps, 1);
            // Step 1 fails and jumps to 3, 3 passes and goes to 4, and 4 fails with failed index
            // 0, which ends the run. Steps 2 and 5 never run.
            Assert.Equal(new[] { 1, 3, 4 }, ran);
        }
    }
}
