// The general Modbus page the main menu registers, and the wait its callers use: a write is
// confirmed when the view model raises PropertyChanged for the named property in time.
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

namespace Renrano.Shinebus.UI.ModbusModual
{
    public class UC_ModbusModualGeneral : BaseUI
    {
        public UC_ModbusModualGeneral(ShineBus.SerialPortHelper.Device device) : base(device)
        {
            PlainView.Fill(this, nameof(UC_ModbusModualGeneral));
        }

        /// <summary>
        /// True when source raises PropertyChanged for propertyName before timeout; false on
        /// timeout or cancellation.
        /// </summary>
        public static async Task<bool> HasPropertyChangeWithNameAsync(INotifyPropertyChanged source, string propertyName, TimeSpan timeout, CancellationToken token)
        {
            var changed = new TaskCompletionSource<bool>();
            PropertyChangedEventHandler handler = (s, e) =>
            {
                if (e.PropertyName == propertyName)
                    changed.TrySetResult(true);
            };
            source.PropertyChanged += handler;
            try
            {
                using (token.Register(() => changed.TrySetResult(false)))
                {
                    var finished = await Task.WhenAny(changed.Task, Task.Delay(timeout)).ConfigureAwait(false);
                    return finished == changed.Task && changed.Task.Result;
                }
            }
            finally
            {
                source.PropertyChanged -= handler;
            }
        }
    }
}
