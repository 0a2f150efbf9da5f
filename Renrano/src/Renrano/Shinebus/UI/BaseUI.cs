/*
 * A WinForms base control that binds a Device to its own Downloader and turns the Downloader's
 * resolve callbacks into SendArgs notifications raised through three public Action fields. Two
 * handlers feed them: read replies go to the array-data action and write confirmations to the
 * set-data action. The static helpers subscribe to one of those actions through Rx and await
 * whichever comes first, a matching notification or a timer. A caller must start such a wait
 * before the reply can arrive, because a notification raised before subscription is not seen.
 */
using Renrano.Core;
using Renrano.Shinebus.Helper;
using Newtonsoft.Json;
using ShineBus.Common;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using static ShineBus.SerialPortHelper.ServerSerialPort;
using System;
using System.Data;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Forms;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Renrano.Shinebus.UI
{
    /// <summary>
    /// Subclasses add the actual view; SetStop, Translate, CancelTask and EnableTask are the
    /// virtual hooks they can override.
    /// </summary>
    public class BaseUI : UserControl, IView
    {
        /// <summary>
        /// GetArrayData（用于返被读取的数据操作，可直接获取返回的值）
        /// </summary>
        public Action<SendArgs> PropertityChangedGetArrayDataAction;

        /// <summary>
        /// GetArrayData（用于返回设置值的操作，可直接获取返回的值）
        /// </summary>
        public Action<SendArgs> PropertityChangedGetSetDataAction;

        /// <summary>
        /// 属性更改（可直接发送请求）
        /// </summary>
        public Action<SendArgs> PropertityChangedPropertyAction;

        /// <summary>
        /// 发送信息体
        /// </summary>
        public class SendArgs
        {
            /// <summary>
            /// Every property has a default, so fields not set by the raiser stay at zero, false or
            /// null.
            /// </summary>
            public SendArgs()
            {

            }

            /// <summary>
            /// 获取的起始位数
            /// </summary>
            public ushort startAddress { get; set; }
            /// <summary>
            /// 功能码
            /// </summary>
            public Byte Funcode { get; set; }
            /// <summary>
            /// 是否为最后的信息体
            /// </summary>
            public bool FinalFlag { get; set; }

            /// <summary>
            /// 模型
            /// </summary>
            public VM_UniformModelMVVMModel ModelSample { get; set; } = null;

            /// <summary>
            /// 接收数据
            /// </summary>
            public List<ushort> ushortsReceiveData { get; set; } = null;
        }

        /// <summary>
        /// Only created by InitializeComponent; Dispose checks for null because the Device
        /// constructor never creates it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public BaseUI()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Unlike the parameterless constructor, this one skips InitializeComponent, so no
        /// component container or AutoScaleMode setting is applied.
        /// </summary>
        public BaseUI(Device device)
        {
            ShinebusDevice = device;
            // Each control gets its own Downloader, given a fresh GUID string as its second
            // argument so no two instances share it.
            downloader = new Downloader(ShinebusDevice, Guid.NewGuid().ToString(), null, null);
            downloader.OnResolveArrayDataAction += Downloader_OnResolveArrayData;
            downloader.OnReseiveSingleDataHandler += Downloader_OnResolveSingle;
        }

        /// <summary>
        /// Reacts only to replies whose sender Flag contains either set marker and whose obj is a
        /// VM_UniformModelMVVMModel; anything else is dropped silently.
        /// </summary>
        public void Downloader_OnResolveSingle(object sender, AllEvent.SendEventArgs e)
        {
            if (e.Sender.Flag.Contains("Set") || e.Sender.Flag.Contains("设置"))
            {
                if (e.Sender.obj is VM_UniformModelMVVMModel model)
                {
                    // Modbus write-single-register (0x06) and write-multiple-registers (0x10) are
                    // the only function codes forwarded; for example, a 0x05 reply raises nothing.
                    if (e.Sender.Function == 0x06)
                    {
                        PropertityChangedGetSetDataAction?.Invoke(new SendArgs { Funcode = 06, ModelSample = model });
                    }
                    else if (e.Sender.Function == 0x10)
                    {
                        PropertityChangedGetSetDataAction?.Invoke(new SendArgs { Funcode = 0x10, ModelSample = model });
                    }
                }

            }
        }

        /// <summary>
        /// Handles read replies: arg3 is the start address, arg5 the function code as text and list
        /// the register values.
        /// </summary>
        private void Downloader_OnResolveArrayData(SerialPortSendModel model, List<int> list, int arg3, bool arg4, string arg5)
        {
            if (model.NewCurrentModbusModel.obj is VM_UniformModelMVVMModel ShineBusprotocolModel)
            {
                // Writes into the same model object the request carried, so a waiter receives the
                // data through SendArgs.ModelSample; the unchecked cast wraps values outside
                // 0..65535, e.g. 65536 becomes 0.
                ShineBusprotocolModel.ushortsReceiveData = list.ConvertAll(x => (ushort)x);
                // byte.Parse expects a decimal string such as "3"; a value like "0x03" or "300"
                // throws instead of raising the action.
                PropertityChangedGetArrayDataAction?.Invoke
                    (new SendArgs { Funcode = byte.Parse(arg5), ModelSample = ShineBusprotocolModel, startAddress = (ushort)arg3 });
            }
        }

        public Langs langs { get; set; }
        /// <summary>
        /// Fixed values for the IView contract: no view name and never a user view.
        /// </summary>
        public string ViewName => string.Empty;

        public string ViewTitle { get; set; } = string.Empty; // 实现该接口
        public object ViewContent => this;

        public bool IsUserView => false;

        public void SetUserPower()
        {
        }

        public void CloseView()
        {
        }

        public List<DataTable> dataTables { get; set; }

        /// <summary>
        /// Starts signalled, so anything waiting on it passes until SetStop resets it.
        /// </summary>
        public ManualResetEvent manual = new ManualResetEvent(true);
        public string thisKey { get; set; } = string.Empty;
        public Downloader downloader { get; set; } = null;
        public Device ShinebusDevice { get; set; } = null;
        /// <summary>
        /// Static, so the Type-keyed entries are shared by every BaseUI instance.
        /// </summary>
        public static Dictionary<Type, Func<Task>> StartActionAsync { get; set; } = new Dictionary<Type, Func<Task>>();

        public Button BlongButton { get; set; }

        /// <summary>
        /// Stops only when stopflag is false: it runs the ActionStop callback, resets manual so
        /// waiters block, closes the main serial port if connected, then clears this downloader's
        /// entry in the device's port dictionary.
        /// </summary>
        public virtual void SetStop(bool stopflag)
        {
            if (!stopflag)
            {
                ActionStop?.Invoke();
                manual?.Reset();
                if (ShinebusHelperMainUI.ServerSerialPortMainForm != null)
                {
                    if (ShinebusHelperMainUI.ServerSerialPortMainForm.IsConnected)
                    {
                        ShinebusHelperMainUI.ServerSerialPortMainForm.closeSerial();
                    }
                    //当前设备
                    ShinebusDevice?.DicServerSerialPort[downloader.SerialHelpeName].Clear();
                }
            }
        }

        public virtual void Translate()
        {

        }


        public Action ActionStop;

        public virtual void CancelTask()
        {

        }

        public virtual void EnableTask(bool enable)
        {

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }


        /// <summary>
        /// Resolves true on the first array-data notification of any address, or false once
        /// DelayTime elapses; e.g. with 2 s and a reply at 0.5 s the result is true, with no reply
        /// it is false at 2 s.
        /// </summary>
        public static async Task<bool> HasPropertyChangeAsync<T>(
            T viewModel,
            TimeSpan DelayTime)
            where T : BaseUI
        {
            // FirstAsync ends the merged sequence after one value, which also removes the handler
            // from the action.
            var result = await Observable.Merge(
                                    Observable.FromEvent<Action<SendArgs>, SendArgs>(
                                        h => viewModel.PropertityChangedGetArrayDataAction += h,
                                        h => viewModel.PropertityChangedGetArrayDataAction -= h)
                                        .Select(o =>
                                        {
                                            return true;
                                        })
                                        .Take(1),

                                    Observable.Timer(DelayTime)
                                    .Select(_ => false)

                                ).FirstAsync()
                        ;

            return result;
        }

        /// <summary>
        /// Like HasPropertyChangeAsync but on the set-data action; no filter is applied, so any set
        /// confirmation yields true.
        /// </summary>
        public static async Task<bool> HasPropertySetChangeAsync<T>(
            T viewModel, string PropertyName,
            TimeSpan DelayTime)
            where T : BaseUI
        {
            var result = await Observable.Merge(
                                    Observable.FromEvent<Action<SendArgs>, SendArgs>(
                                        h => viewModel.PropertityChangedGetSetDataAction += h,
                                        h => viewModel.PropertityChangedGetSetDataAction -= h)
                                        .Select(_ => true)
                                        .Take(1),
                                    Observable.Timer(DelayTime)
                                        .Select(_ => false)
                                ).FirstAsync();
            return result;
        }

        public static async Task<bool> HasPropertySetChangeAsync<T>(
            T viewModel,
            string PropertyName,
            TimeSpan DelayTime,
            CancellationToken cancellationToken
        )
            where T : BaseUI
        {
            // Linked source is disposed on return, after the first value has already detached both
            // branches.
            using var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);

            var filteredSend = Observable.FromEvent<Action<SendArgs>, SendArgs>(
                h => viewModel.PropertityChangedGetSetDataAction += h,
                h => viewModel.PropertityChangedGetSetDataAction -= h)
                .Select(o => true)
                .TakeUntil(Observable.FromAsync(() => Task.Delay(-1, linkedCts.Token)))
                ;

            var timerTrigger = Observable.Timer(DelayTime)
                                        .Select(_ => false)
                                        .TakeUntil(Observable.FromAsync(() => Task.Delay(-1, linkedCts.Token)));
            // If the token is cancelled before either branch emits, both are stopped and the await
            // ends without returning true or false.
            var merged = Observable.Merge(filteredSend, timerTrigger);

            return await merged.FirstAsync();
        }

        /// <summary>
        /// 检查信息是否接收成功
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="startAddress"></param>
        /// <param name="viewModel"></param>
        /// <param name="DelayTime"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public static async Task<SendArgs> HasPropertyGetInformationChangeAsync<T>(

            ushort startAddress,
            T viewModel,
            TimeSpan DelayTime,
            CancellationToken cancellationToken
            )
            where T : BaseUI
        {
            using var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);

            var filteredSend = Observable.FromEvent<Action<SendArgs>, SendArgs>(
                h => viewModel.PropertityChangedGetArrayDataAction += h,
                h => viewModel.PropertityChangedGetArrayDataAction -= h)
                .Where(o =>
                {
                    return o.startAddress == startAddress;
                })
                .Select(o =>
                {
                    // Marks the raised SendArgs itself, so the caller can tell a real reply from
                    // the timeout result.
                    o.FinalFlag = true;   // 终止序列时仍有值
                    return o;           // 把带值的一次性返回
                })
                .TakeUntil(Observable.FromAsync(() => Task.Delay(-1, linkedCts.Token)))
                ;

            // The timeout result is a new SendArgs with FinalFlag false and an empty model rather
            // than null, so callers test FinalFlag before reading data.
            var timerTrigger = Observable.Timer(DelayTime)
                                        .Select(_ => new SendArgs { FinalFlag = false, ModelSample=new VM_UniformModelMVVMModel() })
                                        .TakeUntil(Observable.FromAsync(() => Task.Delay(-1, linkedCts.Token)));
            var merged = Observable.Merge(filteredSend, timerTrigger);

            return await merged.FirstAsync();
        }


        /// <summary>
        /// Same address-filtered wait as the read helper, but on PropertityChangedPropertyAction,
        /// which BaseUI itself never invokes.
        /// </summary>
        public static async Task<SendArgs> HasPropertityChangedPropertyActionAsync<T>(
            ushort startAddress,
            T viewModel,
            TimeSpan DelayTime,
            CancellationToken cancellationToken
        )
            where T : BaseUI
        {
            using var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);

            var filteredSend = Observable.FromEvent<Action<SendArgs>, SendArgs>(
                h => viewModel.PropertityChangedPropertyAction += h,
                h => viewModel.PropertityChangedPropertyAction -= h)
                .Where(o =>
                {
                    return o.startAddress == startAddress;
                })
                .Select(o =>
                {
                    o.FinalFlag = true;   // 终止序列时仍有值
                    return o;           // 把带值的一次性返回
                })
                .TakeUntil(Observable.FromAsync(() => Task.Delay(-1, linkedCts.Token)));

            var timerTrigger = Observable.Timer(DelayTime)
                                        .Select(_ => new SendArgs { FinalFlag = false, ModelSample = new VM_UniformModelMVVMModel() })
                                        .TakeUntil(Observable.FromAsync(() => Task.Delay(-1, linkedCts.Token)));
            // As in the other helpers, the first emitted value wins and cancellation ends the wait
            // without a SendArgs.
            var merged = Observable.Merge(filteredSend, timerTrigger);

            return await merged.FirstAsync();
        }
    }
}
