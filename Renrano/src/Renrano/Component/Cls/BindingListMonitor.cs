// BindingListMonitor, which tells whether a binding list changes within two seconds (the time-setting
// screen waits so for a read's values). Written from its caller (UC_TL_X_J_TimeSetting).
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Renrano.Component.Cls
{
    public class BindingListMonitor<T> : IDisposable
    {
        private readonly BindingList<T> list;
        private readonly TaskCompletionSource<bool> changed = new TaskCompletionSource<bool>();

        public BindingListMonitor(BindingList<T> list)
        {
            this.list = list;
            list.ListChanged += OnListChanged;
        }

        private void OnListChanged(object sender, ListChangedEventArgs e) => changed.TrySetResult(true);

        /// <summary>True when the list changes (items added, removed or edited) within two seconds from now.</summary>
        public async Task<bool> AnyChangesInTwoSecondsAsync()
        {
            var first = await Task.WhenAny(changed.Task, Task.Delay(TimeSpan.FromSeconds(2)));
            return first == changed.Task;
        }

        public void Dispose() => list.ListChanged -= OnListChanged;
    }
}
