/*
 * Runs a list of bool-returning steps as a jump graph. Starting at startIndex, each step's result
 * picks its SuccessIndex or FailureIndex as the next step, until the index is -1, a target is zero
 * or no node has that index. Before each step, JudgeUpdate marks an update as running on the
 * step's port. A step whose NameTable contains "实时" on that port waits for
 * CommandProcesser._taskCompletedSubject. Every pass checks the static cancellation token on
 * UCAutoUpdateVerSec, and back-flagged steps are retargeted to follow the last ordinary step run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Renrano.Shinebus.UI.AutoCal;
using Renrano.Core;
using System.Windows.Forms;

namespace TestTaskAPI
{
    public class IndexTask
    {

        /// <summary>
        /// Static, so one subject is shared by every IndexTask instance.
        /// </summary>
        public static ISubject<VM_AutoUConfigueModel> _IndexTaskSubject = new Subject<VM_AutoUConfigueModel>();
        /// <summary>
        /// One node of the graph: Index is its key and Task yields true or false. SuccessIndex and
        /// FailureIndex are settable because RunTasks rewrites them for back-flagged nodes.
        /// </summary>
        public class IndexedTask<T>
        {
            public int Index { get; }
            public string name { get;  }
            public Func<Task<T>> Task { get; }
            /// <summary>
            /// Receives the step result, its elapsed milliseconds and the node itself.
            /// </summary>
            public Action<bool, long,IndexedTask<T>> OnCompleted { get; }
            public int SuccessIndex { get; set; }
            public int FailureIndex { get; set; }
            public string Name { get; }
            public string RowIndex { get; }
            public VM_AutoUConfigueModel VM_AutoUConfigueModelCurrent { get; }
            /// <summary>
            /// When set, RunTasks overwrites SuccessIndex (or FailureIndex for the next flag) to
            /// point just past the last ordinary step it executed.
            /// </summary>
            public bool BackFlagSuccessfulIndex = false;
            public bool BackFlagSfaliureIndex = false;
            /// <summary>
            /// The first parameter fills name and the later name parameter fills Name; RunTasks
            /// reports only Name.
            /// </summary>
            public IndexedTask(string _name,int index, Func<Task<T>> task, int successIndex, int failureIndex, Action<bool, long,IndexedTask<T>> onCompleted, string name, string rowIndex, bool backFlagSuccessfulIndex = false, bool backFlagSfaliureIndex = false, VM_AutoUConfigueModel vM_AutoUConfigueModelCurrent=null)
            {
                this.Index = index;
                this.name = _name;
                this.Task = task;
                this.SuccessIndex = successIndex;
                this.FailureIndex = failureIndex;
                this.OnCompleted = onCompleted;
                this.Name = name;
                this.RowIndex = rowIndex;
                this.BackFlagSuccessfulIndex = backFlagSuccessfulIndex;
                this.BackFlagSfaliureIndex = backFlagSfaliureIndex;
                this.VM_AutoUConfigueModelCurrent= vM_AutoUConfigueModelCurrent;
            }
        }
        /// <summary>
        /// Last non-zero index reached and, below, its Name, both used in the completion messages.
        /// </summary>
        private int IndexedTask_CurrentIndex = 0;
        /// <summary>
        /// Index of the latest ordinary step below 6000, the anchor for back-flagged retargeting.
        /// </summary>
        private int IndexedTask_BackIndex = 0;
        private string Name = string.Empty;
        /// <summary>
        /// Only a -1 exit sends the final messages and cancels the shared token source; once that
        /// token is cancelled this throws OperationCanceledException.
        /// </summary>
        public async Task RunTasks(List<IndexedTask<bool>> indexedTasks, int startIndex)
        {
            var currentIndex = startIndex;
            var flagBack = false;
            while (currentIndex != -1)
            {
                UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();

                // Null when no node has this index, which ends the run with no messages; with
                // repeated indexes the first node wins.
                var currentTask = indexedTasks.FirstOrDefault(it => it.Index == currentIndex);
                JudgeUpdate(currentTask);
                // A real-time step on the port being updated waits for the next completion signal
                // before running.
                if (UCAutoUpdateVerSec.processingUpdater != null && UCAutoUpdateVerSec.processingUpdater.ProcessingUpdate && currentTask?.VM_AutoUConfigueModelCurrent != null && currentTask.VM_AutoUConfigueModelCurrent.NameTable.Contains("实时") && currentTask.VM_AutoUConfigueModelCurrent.com_port.Equals(UCAutoUpdateVerSec.processingUpdater.PortNameUpdate))
                {
                    UCAutoUpdateVerSec.RichboxOutputStringsShowMessage?.Invoke($" 主表正在执行升级，实时表等待中...");
                    await CommandProcesser._taskCompletedSubject.FirstAsync();
                    UCAutoUpdateVerSec.RichboxOutputStringsShowMessage?.Invoke($"");
                }
                if (currentTask != null)
                {
                    if (currentIndex != -1 && currentIndex != 0)
                    {
                        IndexedTask_CurrentIndex = currentIndex;
                        Name = currentTask.Name;
                    }
                    await Task.Delay(10, UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token);
                    var sw = new Stopwatch();
                    sw.Start();
                    bool isOK = false;
                    if (!flagBack)
                    {
                        isOK = await currentTask.Task();
                    }
                    else
                    {
                        isOK = true;
                    }
                    sw.Stop();
                    // Example: ordinary step 12 runs and index 13 exists, so every back-flagged
                    // node now jumps to 13; if 13 is absent their targets stay as they were.
                    if (!currentTask.BackFlagSuccessfulIndex && !currentTask.BackFlagSfaliureIndex && currentIndex < 6000)
                    {
                        IndexedTask_BackIndex = currentIndex;//不是回退，持续记录程序执行位置，以便于回退时候获取他
                        var indxAll = indexedTasks.Select(o => o.Index).ToList();
                        indexedTasks.Where(o => o.BackFlagSuccessfulIndex || o.BackFlagSfaliureIndex).ToList().ForEach(it => {
                            if (it.BackFlagSuccessfulIndex && indxAll.Contains(IndexedTask_BackIndex + 1)) it.SuccessIndex = IndexedTask_BackIndex + 1;
                            if (it.BackFlagSfaliureIndex && indxAll.Contains(IndexedTask_BackIndex + 1)) it.FailureIndex = IndexedTask_BackIndex + 1;
                        });
                    }
                    // A target of 0 means no next step, so a failure with FailureIndex 0 or a
                    // success with SuccessIndex 0 falls through to the stopping branch.
                    if (!isOK && currentTask.FailureIndex != 0)
                    {
                        currentTask.OnCompleted?.Invoke(isOK, sw.ElapsedMilliseconds,currentTask);
                        currentIndex = currentTask.FailureIndex;
                    }
                    else if (isOK && currentTask.SuccessIndex != 0)
                    {
                        currentTask.OnCompleted?.Invoke(isOK, sw.ElapsedMilliseconds,currentTask);
                        currentIndex = currentTask.SuccessIndex;
                    }
                    else if(currentTask.SuccessIndex == 0 || currentTask.FailureIndex == 0)//指定指令执行失败跳到结束执行位置
                    {
                        if (currentIndex == -1)
                        {
                            currentTask.OnCompleted?.Invoke(isOK, sw.ElapsedMilliseconds, currentTask);
                            CommandProcesser.NotifiedMessage?.Invoke($"{(currentTask.Name == null?"":currentTask.Name) },{PubLangSer.Lang(Langs.Lang0915)}:{IndexedTask_CurrentIndex}", null, null);
                            CommandProcesser.NotifiedMessage?.Invoke(PubLangSer.Lang(Langs.Lang0913) ?? "", null, null);
                        }
                        else
                        {
                            currentTask.OnCompleted?.Invoke(isOK, sw.ElapsedMilliseconds, currentTask);
                            CommandProcesser.NotifiedMessage?.Invoke($"{(currentTask.Name == null ? "" : currentTask.Name)},{PubLangSer.Lang(Langs.Lang0916)}:{currentIndex}", null, null);
                            CommandProcesser.NotifiedMessage?.Invoke(PubLangSer.Lang(Langs.Lang0914) ?? "", null, null);
                        }
                        break;
                    }
                }
                else
                {
                    return;
                }
            }
            // Reports the last recorded name and index, then cancels the shared token source so
            // later checks on it throw.
            if(currentIndex == -1)
            {
                CommandProcesser.NotifiedMessage?.Invoke($"{(Name==null? "": Name)},{PubLangSer.Lang(Langs.Lang0915)}:{IndexedTask_CurrentIndex}", null, null);
                UCAutoUpdateVerSec.cancellationTokenSourceMainRead?.Cancel();
                CommandProcesser.NotifiedMessage?.Invoke(PubLangSer.Lang(Langs.Lang0913) ?? "", null, null);
            }
        }
        /// <summary>
        /// Flags the updater as busy on the step's com_port for a non-real-time step carrying one
        /// of six start-up instructions; this method sets the flag but never clears it.
        /// </summary>
        private static void JudgeUpdate(IndexedTask<bool> currentTask)
        {
            if (currentTask?.VM_AutoUConfigueModelCurrent != null && !currentTask.VM_AutoUConfigueModelCurrent.NameTable.Contains("实时"))
            {
                if (currentTask.VM_AutoUConfigueModelCurrent.instruction.Equals("start_dif_up") || currentTask.VM_AutoUConfigueModelCurrent.instruction.Equals("start_up") || currentTask.VM_AutoUConfigueModelCurrent.instruction.Equals("start_up_no_search")|| currentTask.VM_AutoUConfigueModelCurrent.instruction.Equals("start_up_Immediately") || currentTask.VM_AutoUConfigueModelCurrent.instruction.Equals("start_up_ThirdPart") || currentTask.VM_AutoUConfigueModelCurrent.instruction.Equals("start_dif_up_Immediately"))
                {
                    UCAutoUpdateVerSec.processingUpdater.PortNameUpdate = currentTask.VM_AutoUConfigueModelCurrent.com_port;
                    UCAutoUpdateVerSec.processingUpdater.ProcessingUpdate = true;
                }
            }
        }
    }
}
