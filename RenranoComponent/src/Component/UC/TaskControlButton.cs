// TaskControlButton: a button that starts a cancellable task on a click and stops it on the next.
// Missing from the first commit; written from its callers (UC_ElectricInfoMainForm, UC_ParameterSetting):
// they hang their work on TaskStarted, read _cancellationTokenSource, and call StopTask.
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Renrano.Core;

namespace Renrano.Component.UC
{
    public class TaskControlButton : Button
    {
        /// <summary>The work a click starts; it gets the token that the next click (or StopTask) cancels.</summary>
        public event Func<CancellationToken, Task> TaskStarted;

        /// <summary>The running task's source; null before the first start.</summary>
        public CancellationTokenSource _cancellationTokenSource;

        public bool IsRunning { get; private set; }

        private string startText;

        protected override async void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (IsRunning)
            {
                StopTask();
                return;
            }
            if (TaskStarted == null)
                return;
            _cancellationTokenSource = new CancellationTokenSource();
            IsRunning = true;
            startText = Text;
            Text = PubLangSer.Lang(Langs.Stop) ?? "Stop";
            try
            {
                await TaskStarted(_cancellationTokenSource.Token);
            }
            catch (OperationCanceledException)
            {
            }
            finally
            {
                IsRunning = false;
                if (!IsDisposed)
                    Text = startText;
            }
        }

        /// <summary>Cancels the running task (nothing when none runs).</summary>
        public void StopTask()
        {
            _cancellationTokenSource?.Cancel();
        }
    }
}
