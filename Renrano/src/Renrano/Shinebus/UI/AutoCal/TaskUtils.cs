// Missing class written from its callers (the AutoCal steps, the safety-parameter and time-setting
// screens): run a step with a time limit and a number of attempts, and wait for a model's change.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Renrano.Component.Cls
{
    public static class TaskUtils
    {
        /// <summary>
        /// The end state a step reports. The steps use two pairs as "still waiting / passed"
        /// (Waiting/Pass, Completed/No); True and Success also mean passed, the rest mean failed.
        /// CommandProcesser's frame read also returns its request bytes and results in it.
        /// </summary>
        public sealed class StatusTask
        {
            public static readonly StatusTask Waiting = new StatusTask("Waiting", false);
            public static readonly StatusTask Completed = new StatusTask("Completed", false);
            public static readonly StatusTask Pass = new StatusTask("Pass", true);
            public static readonly StatusTask No = new StatusTask("No", true);
            public static readonly StatusTask True = new StatusTask("True", true);
            public static readonly StatusTask Success = new StatusTask("Success", true);
            public static readonly StatusTask False = new StatusTask("False", false);
            public static readonly StatusTask Failure = new StatusTask("Failure", false);
            public static readonly StatusTask Cancel = new StatusTask("Cancel", false);
            public static readonly StatusTask Canceled = new StatusTask("Canceled", false);

            private readonly string name;

            private StatusTask(string name, bool isSuccess)
            {
                this.name = name;
                IsSuccess = isSuccess;
            }

            public StatusTask(bool isSuccess, byte[] sendData, List<ShineBus.Model.VM_UniformModelMVVMModel> results)
            {
                name = isSuccess ? "Success" : "Failure";
                IsSuccess = isSuccess;
                SendData = sendData;
                Results = results;
            }

            public bool IsSuccess { get; }

            public byte[] SendData { get; }

            public List<ShineBus.Model.VM_UniformModelMVVMModel> Results { get; }

            public override string ToString() => name;

            /// <summary> Every passed state is one outcome: the steps test a read's Success against Pass or No. </summary>
            public static bool operator ==(StatusTask a, StatusTask b) => ReferenceEquals(a, b) || (a is not null && b is not null && a.IsSuccess && b.IsSuccess);

            public static bool operator !=(StatusTask a, StatusTask b) => !(a == b);

            public override bool Equals(object obj) => this == obj as StatusTask;

            public override int GetHashCode() => IsSuccess ? 1 : name.GetHashCode();
        }

        /// <summary>
        /// True when op finishes within timeout; on timeout its token is cancelled and false returned.
        /// An exception of op reaches the caller.
        /// </summary>
        public static async Task<bool> ExecuteWithTimeout(Func<CancellationToken, Task> op, TimeSpan timeout)
        {
            using (var cts = new CancellationTokenSource())
            {
                Task task = op(cts.Token);
                if (await Task.WhenAny(task, Task.Delay(timeout)) != task)
                {
                    cts.Cancel();
                    return false;
                }
                await task;
                return true;
            }
        }

        /// <summary>
        /// Runs a step up to retryCount times, each attempt limited to timeout. A step that ends
        /// counts as passed; one that throws or runs out of time is tried again. manualCancel stops
        /// the attempts.
        /// </summary>
        public static Task<bool> ExecuteWithTimeoutAndRetryManualCancel<T>(Func<CancellationToken, T, Task> op, TimeSpan timeout, T item, int retryCount, CancellationToken manualCancel = default)
        {
            return Attempts(async token => { await op(token, item); return true; }, timeout, retryCount, manualCancel);
        }

        /// <summary>
        /// As above, for a step that reports its StatusTask: it passes only with a passing status.
        /// </summary>
        public static Task<bool> ExecuteWithTimeoutAndRetryManualCancel<T>(Func<CancellationToken, T, Task<StatusTask>> op, TimeSpan timeout, T item, int retryCount, CancellationToken manualCancel = default)
        {
            return Attempts(async token => (await op(token, item))?.IsSuccess == true, timeout, retryCount, manualCancel);
        }

        private static async Task<bool> Attempts(Func<CancellationToken, Task<bool>> attempt, TimeSpan timeout, int retryCount, CancellationToken manualCancel)
        {
            for (int i = 0; i < Math.Max(1, retryCount); i++)
            {
                if (manualCancel.IsCancellationRequested)
                    return false;
                using (var cts = CancellationTokenSource.CreateLinkedTokenSource(manualCancel))
                {
                    Task<bool> task = attempt(cts.Token);
                    if (await Task.WhenAny(task, Task.Delay(timeout, manualCancel).ContinueWith(_ => { })) != task)
                    {
                        cts.Cancel();
                        _ = task.ContinueWith(t => t.Exception, TaskContinuationOptions.OnlyOnFaulted);
                        continue;
                    }
                    try
                    {
                        if (await task)
                            return true;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// True when the model raises PropertyChanged for propertyName within delayTime.
        /// </summary>
        public static Task<bool> HasPropertyChangedWithinTwoSecondsAsync(INotifyPropertyChanged model, string propertyName, TimeSpan delayTime)
        {
            return HasPropertyChangedAsync(new[] { model }, propertyName, delayTime);
        }

        /// <summary>
        /// True when the model raises PropertyChanged for propertyName within delayTime.
        /// </summary>
        public static Task<bool> HasPropertyChangeAsync<T>(T model, string propertyName, TimeSpan delayTime) where T : INotifyPropertyChanged
        {
            return HasPropertyChangedAsync(new INotifyPropertyChanged[] { model }, propertyName, delayTime);
        }

        /// <summary>
        /// True when the model (or any of the models) raises PropertyChanged for propertyName
        /// within delayTime.
        /// </summary>
        public static Task<bool> HasPropertyChangedAsync(INotifyPropertyChanged model, string propertyName, TimeSpan delayTime)
        {
            return HasPropertyChangedAsync(new[] { model }, propertyName, delayTime);
        }

        public static async Task<bool> HasPropertyChangedAsync(IEnumerable<INotifyPropertyChanged> models, string propertyName, TimeSpan delayTime)
        {
            // The waiter goes on after the notifier's setter returns (the decoder sets the other
            // registers of the same reply first), not inside it.
            var changed = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            PropertyChangedEventHandler handler = (s, e) =>
            {
                if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == propertyName)
                    changed.TrySetResult(true);
            };
            var list = models.Where(m => m != null).ToList();
            list.ForEach(m => m.PropertyChanged += handler);
            try
            {
                return await Task.WhenAny(changed.Task, Task.Delay(delayTime)) == changed.Task;
            }
            finally
            {
                list.ForEach(m => m.PropertyChanged -= handler);
            }
        }
    }
}
