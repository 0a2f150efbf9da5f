/*
 * Runs automated test steps against devices over a serial downloader, a PCAN channel or Modbus
 * TCP, and decides whether each step passes. Each constructor binds one transport: the serial ones
 * filter the electric-information list by environment or group, and the CAN one records incoming
 * frames in a concurrent dictionary keyed by normalised ID. The comparison methods pass a
 * predicate to equal, equalNet or equalTCPNet. equalTCPNet connects to "ip:port:slave", reads or
 * writes registers, sends decoded values to matching real-time items, then applies the predicate
 * and retries until a pass or cancellation. The static Task_result_start_up setter watches one
 * running task at a time, toggling the shared ProcessingUpdate flag and signalling
 * _taskCompletedSubject when that task ends.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Sockets;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Renrano.CANBasic.Models;
using Renrano.CANBasic.UC;
using Renrano.Component.Cls;
using NModbus;

namespace Renrano.Shinebus.UI.AutoCal
{
    public partial class CommandProcesser
    {
        #region 属性


        /// <summary>
        /// Backing field for Task_result_start_up. It is static, so every instance shares the one
        /// watched task.
        /// </summary>
        private static Task myVar;
        /// <summary>
        /// Holds only one subscription at a time. Setting a new task disposes this one first, which
        /// detaches the pipeline from the previous task.
        /// </summary>
        private static IDisposable subscription; // 用于存储订阅对象
        /// <summary>
        /// Set only by the PCAN constructor, and only when all of its arguments are non-null.
        /// </summary>
        private readonly UC_PCan uC_PCan;

        /// <summary>
        /// RegistDownloader uses this to look up the serial port that belongs to a downloader's
        /// SerialHelpeName.
        /// </summary>
        private readonly ShineBus.SerialPortHelper.Device shinebusDevice;
        public readonly Control control;


        /// <summary>
        /// A static callback, so every CommandProcesser instance shares the same subscribers.
        /// </summary>
        public static Action<string, VM_AutoUConfigueModel, CommandProcesser> NotifiedMessage;

        public static Action<VM_AutoUConfigueModel> SnipatePicWinform;

        public static Action<VM_AutoUConfigueModel> SnipatePicSCO;

        /// <summary>
        /// Assigning a task does not just store it: the setter starts watching the task and reports
        /// how it ends.
        /// </summary>
        public static Task Task_result_start_up
        {
            get => myVar;
            set
            {
                // The lock serialises concurrent setters, so two pipelines cannot be built while
                // the subscription field is half replaced.
                lock (lockObj)
                {
                    // 如果之前有订阅，释放它
                    if (subscription != null)
                    {
                        // The old pipeline is detached before myVar changes, so the previous task
                        // can no longer drive the flag or the subject.
                        subscription.Dispose();
                        subscription = null;
                    }

                    // 更新任务
                    myVar = value;

                    // 创建一个可观察的任务对象
                    {
                        // The flag is set before subscribing. Both the failure handler and the
                        // Finally action clear it again.
                        UCAutoUpdateVerSec.processingUpdater.ProcessingUpdate = true;

                        // The pipeline is Finally(Catch(FromAsync)). The FromAsync factory reads
                        // myVar when the subscription is made, which happens just below while the
                        // lock is still held, so it picks up the value assigned above.
                        var taskObservable = Observable.Finally(
                            // 处理可能的异常
                            Observable.Catch(
                                Observable.FromAsync(() => myVar),
                                (Exception ex) =>
                                {
                                    // 处理异常（如输出日志）
                                    Debug.WriteLine("Task failed with exception: " + ex.Message);
                                    // The flag is cleared on failure as well. The Finally action
                                    // clears it a second time afterwards.
                                    UCAutoUpdateVerSec.processingUpdater.ProcessingUpdate = false;


                                    // On failure, observers of the subject get OnError here, and
                                    // the Finally action below still runs.
                                    _taskCompletedSubject.OnError(ex); // 通知任务失败
                                    // Replacing the error with an empty sequence lets the pipeline
                                    // end normally. Without it, the handler-less Subscribe below
                                    // would rethrow the exception, and the Finally action still
                                    // runs either way.
                                    return Observable.Empty<Unit>(); // 返回空的 Observable，以继续 Finally
                                }),
                            // 无论任务成功或失败都会执行的操作
                            () =>
                            {
                                Debug.WriteLine("Task has completed or was canceled.");

                                UCAutoUpdateVerSec.processingUpdater.ProcessingUpdate = false;


                                // Runs however the task ends, so OnNext is called after a success
                                // and also after the failure path above.
                                _taskCompletedSubject.OnNext(Unit.Default); // 通知任务完成
                            });

                        // 订阅新任务
                        subscription = taskObservable.Subscribe();
                    }
                }
            }
        }

        /// <summary>
        /// Replaced by RegistDownloader, which also re-resolves serialPortHelper from it.
        /// </summary>
        public ShineBus.SerialPortHelper.Downloader Downloader { get; set; }

        public ShineBus.SerialPortHelper.ServerSerialPort serialPortHelper { get; set; }
        /// <summary>
        /// Holds only the entries kept by the constructor's environment or group filter.
        /// </summary>
        public List<ShineBus.Model.VM_UniformModelMVVMModel> lstElectricInformationModel { get; set; }


        public string baud = string.Empty;

        /// <summary>
        /// Keyed by CAN ID in lower case with 'h' trimmed. ProcessMessageStatus sets getDatas to
        /// "1" each time a frame with that ID arrives.
        /// </summary>
        private ConcurrentDictionary<string, MessageStatusuCusVModel> concurrentDictionary_MessageStatusuCus = new ConcurrentDictionary<string, MessageStatusuCusVModel>();

        /// <summary>
        /// Created with an initial and maximum count of 1, so at most one holder can be inside at a
        /// time.
        /// </summary>
        public SemaphoreSlim semaphore = new SemaphoreSlim(1, 1); // 最大计数为1


        private ShineBus.Model.VM_UniformModelMVVMModel vM_UniformModelMVVMModel1Model = new ShineBus.Model.VM_UniformModelMVVMModel();

        /// <summary>
        /// Starts unsignalled, so waiters block until someone calls Set.
        /// </summary>
        public ManualResetEvent manual = new ManualResetEvent(false);


        public string DdeviceTypeTL = "TL";
        /// <summary>
        /// The constructor stores one of these two tags and then compares against DdeviceTypeTL to
        /// choose its filter.
        /// </summary>
        public string DdeviceTypeTL3 = "TL3-X,TL";
        /// <summary>
        /// Set to true by the IsRecordSuccessfulAction handler attached in the constructors.
        /// Nothing in this class sets it back to false.
        /// </summary>
        bool IsRecordSuccessful = false;
        #endregion

        private ISubject<VM_AutoUConfigueModel> _dataReceivedSubject = new Subject<VM_AutoUConfigueModel>();

        /// <summary>
        /// Constructor for the serial path. It stores the device and port, and keeps only the list
        /// entries for the TL or TL3 environment.
        /// </summary>
        public CommandProcesser(ShineBus.SerialPortHelper.Device shinebusDevice, ShineBus.SerialPortHelper.Downloader downloader, ShineBus.SerialPortHelper.ServerSerialPort serialPortHelper, List<ShineBus.Model.VM_UniformModelMVVMModel> lstElectricInformationModel, Control control, string EnvironmentStrings)
        {
            // Subscribes to a static event, so the event keeps this instance reachable for as long
            // as the handler stays attached.
            UC_CodeDifferent.SendStringAutoupdatebsUpdate += SendStringAutoupdate;
            // The input "TL" maps to DdeviceTypeTL. Any other string, for example "TL3", maps to
            // DdeviceTypeTL3, so the filter below only ever has two cases.
            if (EnvironmentStrings.Equals("TL") || EnvironmentStrings.Equals("TL"))
            {
                EnvironmentStrings = DdeviceTypeTL;
            }
            else
            {
                EnvironmentStrings = DdeviceTypeTL3;
            }
            this.shinebusDevice = shinebusDevice;
            this.Downloader = downloader;
            this.serialPortHelper = serialPortHelper;

            // For TL, entries are kept when Environment2 equals "TL" or contains ",TL", so
            // "TL3-X,TL" is kept. For the other case, entries are kept when Environment2 contains
            // "TL3".
            if (EnvironmentStrings == DdeviceTypeTL)
            this.lstElectricInformationModel = lstElectricInformationModel.Where(o => o.Environment2.Contains(",TL") || o.Environment2.Equals("TL")).ToList();
            else
            this.lstElectricInformationModel = lstElectricInformationModel.Where(o => o.Environment2.Contains("TL3")).ToList();
            this.control = control;

            // The handler ignores its argument and can only set the flag to true.
            UCAutoUpdateVerSec.IsRecordSuccessfulAction += o => { IsRecordSuccessful = true; };

        }

        string pathSourceString = Renrano.Core.Service.ProgramDir + @"\Config\AutoUpdateD";
        private Dictionary<string, List<StringBuilder>> DICData = new Dictionary<string, List<StringBuilder>>();
        /// <summary>
        /// Written into dataModelVM.result when a TCP step passes.
        /// </summary>
        private string StepResult = "True";
        string path = string.Empty;
        string ok = string.Empty;
        string pathfile = string.Empty;
        private CancellationToken tokentemp;
        private VM_AutoUConfigueModel Current_Updatding_Item_vM_AutoUConfigueModel = null;

        private HashSet<string> id_string = new();
        private bool IsCancelSendFeishu = false;

        /// <summary>
        /// Rebinds this processor to another downloader and to that downloader's serial port. Each
        /// call adds the three handlers again, and handlers already on an earlier downloader stay
        /// attached.
        /// </summary>
        public void RegistDownloader(ShineBus.SerialPortHelper.Downloader downloader)
        {
            this.Downloader = downloader;
            // The port is found through the device's DicServerSerialPort, keyed by the
            // downloader's SerialHelpeName.
            this.serialPortHelper = this.shinebusDevice.DicServerSerialPort[Downloader.SerialHelpeName].serialPortHelper;

           
            downloader.OnReceivedListDataHandler += this.OnResolveParaData;
            downloader.OnReseiveSingleDataHandler += this.OnResolveSingleData;
            downloader.OnReceivedErrorHandler += this.onError;
        }
        /// <summary>
        /// Constructor for a serial control. It takes the device and downloader from the control
        /// and keeps only list entries whose SecGroupName exactly equals EnvironmentStrings.
        /// </summary>
        public CommandProcesser(UC_SerialportControl uC_SerialportControl, ShineBus.SerialPortHelper.ServerSerialPort serialPortHelper, List<ShineBus.Model.VM_UniformModelMVVMModel> lstElectricInformationModel, Control control, string EnvironmentStrings)
        {
            this.shinebusDevice = uC_SerialportControl.ShinebusDevice;
            this.Downloader = uC_SerialportControl.downloader;
            this.serialPortHelper = serialPortHelper;

            this.lstElectricInformationModel = lstElectricInformationModel.Where(o => o.SecGroupName.Equals(EnvironmentStrings)).ToList();

            this.control = control;
            // Received list data, single data and errors from the downloader are routed into this
            // instance.
            Downloader.OnReceivedListDataHandler += this.OnResolveParaData;
            Downloader.OnReseiveSingleDataHandler += this.OnResolveSingleData;
            Downloader.OnReceivedErrorHandler += this.onError;
            UCAutoUpdateVerSec.IsRecordSuccessfulAction += o => { IsRecordSuccessful = true; };





        }

        /// <summary>
        /// Constructor for PCAN. If any argument is null it returns at once, leaving uC_PCan and
        /// control null and attaching no handler.
        /// </summary>
        public CommandProcesser(UC_PCan uC_PCan, Control control, string EnvironmentStrings)
        {
            if (uC_PCan == null || control == null || EnvironmentStrings == null)
                return;
            this.uC_PCan = uC_PCan;
            this.control = control;
            this.uC_PCan.GetCANMessage += OnGetReceivedMessage;
        }

        /// <summary>
        /// Processing is moved to the thread pool so the CAN receive callback is not blocked.
        /// Because of this, frames may be recorded in a different order than they arrived.
        /// </summary>
        private void OnGetReceivedMessage(MessageStatus messageStatus)
        {
            Task.Run(() => { ProcessMessageStatus(messageStatus); });
        }
        public void ProcessMessageStatus(MessageStatus messageStatus)
        {
            // Trim removes 'h' from both ends before lowercasing, so "1A2h" becomes the key "1a2".
            string key = messageStatus.IdString.Trim('h').ToLower();
            // The first frame with a given ID stores its data together with getDatas "1".
            if (!concurrentDictionary_MessageStatusuCus.TryGetValue(key, out var existingMsg))
            {           
                    existingMsg = new MessageStatusuCusVModel
                    {
                        Idstring = key,
                        Datas = messageStatus.m_Msg.DATA,
                        getDatas = "1"
                    };

                    // If another thread adds the same key between the lookup and this call, TryAdd
                    // returns false and the entry already stored is kept.
                    concurrentDictionary_MessageStatusuCus.TryAdd(key, existingMsg);

            }
            else
            {

                    // For an ID already seen, only getDatas is set. Datas keeps the bytes from the
                    // first frame recorded.
                    existingMsg.getDatas = "1";
                    // The object was already changed in place. TryUpdate compares against that
                    // same object, so the call just swaps the entry for itself.
                    concurrentDictionary_MessageStatusuCus.TryUpdate(key, existingMsg, existingMsg);
            }
        }

   
        /// <summary>
        /// 读取并比较相应的数据 特定报文 
        /// </summary>
        public async Task<Component.Cls.TaskUtils.StatusTask> LongRunningIsSendReadMessage03_EqualAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            // Passes when the value read matches any item in compare_value. An item "(a,b)" is an
            // inclusive range, a plain number must match exactly, and anything else is matched as
            // a string. For example, "12.5" against ["(10,20)","30"] passes through the range.
            Component.Cls.TaskUtils.StatusTask tcs = await equal(VM_AutoUConfigueModelParas, cancellationToken, 0x03, (string[] list_compare_value, bool result, string itemValue) =>
            {
                bool isTemp = false;
                if (double.TryParse(itemValue, out double cpuVal))
                {
                    foreach (string compItem in list_compare_value)
                    {
                        // An item counts as a range only if it contains '(', ')' and ',' together.
                        isTemp = compItem.Contains("(") && compItem.Contains(")") && compItem.Contains(",");

                        if (isTemp)
                        {
                            var tempArray = compItem.Trim(new[] { '(', ')' }).Split(new[] { ',' });

                            double a = Convert.ToDouble(tempArray[0]);
                            double b = Convert.ToDouble(tempArray[1]);

                            if (cpuVal >= a && cpuVal <= b)
                            {
                                return true;
                            }
                        }
                        else
                        {
                            // Items that don't parse as numbers are skipped here and are only
                            // checked by the string match below.
                            if (double.TryParse(compItem, out var comvalue))
                                if (cpuVal == comvalue)
                                    return true;
                        }

                    }
                }
                // Reached when the value is not numeric or no numeric item matched. It passes only
                // on an exact string match, for example "ON" against ["ON","OFF"].
                return list_compare_value.Contains(itemValue);
            });
            return tcs;

        }
        /// <summary>
        /// Uses the same range, number and string predicate as the 0x03 version, but runs it
        /// through equalNet.
        /// </summary>
        public async Task<Component.Cls.TaskUtils.StatusTask> LongRunningIsSendReadMessageNet_EqualAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            
            Component.Cls.TaskUtils.StatusTask tcs = await equalNet(VM_AutoUConfigueModelParas, cancellationToken, 0x03, (string[] list_compare_value, bool result, string itemValue) =>
            {
                bool isTemp = false;
                
                if (double.TryParse(itemValue, out double cpuVal))
                {
                    foreach (string compItem in list_compare_value)
                    {
                        isTemp = compItem.Contains("(") && compItem.Contains(")") && compItem.Contains(",");

                        if (isTemp)
                        {
                            var tempArray = compItem.Trim(new[] { '(', ')' }).Split(new[] { ',' });

                            double a = Convert.ToDouble(tempArray[0]);
                            double b = Convert.ToDouble(tempArray[1]);

                            if (cpuVal >= a && cpuVal <= b)
                            {
                                return true;
                            }
                        }
                        else
                        {
                            if (double.TryParse(compItem, out var comvalue))
                                if (cpuVal == comvalue)
                                    return true;
                        }

                    }
                }
                return list_compare_value.Contains(itemValue);
            });
            return tcs;

        }

        /// <summary>
        /// The inverse check: the step passes only when the value is outside every range and
        /// different from every number. With "(10,20)", a value of "15" fails and "25" passes.
        /// </summary>
        public async Task<Component.Cls.TaskUtils.StatusTask> LongRunningIsTCPNet_disEqualAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            Component.Cls.TaskUtils.StatusTask tcs = await equalTCPNet(VM_AutoUConfigueModelParas, cancellationToken, 0x03, (string[] list_compare_value, bool result, string itemValue) =>
            {

                bool resultflage = true;
                if (double.TryParse(itemValue, out double cpuVal))
                {
                    foreach (string compItem in list_compare_value)
                    {
                        if (compItem.Contains("(") && compItem.Contains(")") && compItem.Contains(","))
                        {
                            var tempArray = compItem.Trim(new[] { '(', ')' }).Split(new[] { ',' });

                            double a = Convert.ToDouble(tempArray[0]);
                            double b = Convert.ToDouble(tempArray[1]);

                            if (cpuVal >= a && cpuVal <= b)
                            {
                                resultflage = false;

                                break;
                            }
                        }
                        else
                        {

                            double comb = Convert.ToDouble(compItem);
                            if (cpuVal == comb)
                            {

                                resultflage = false;

                                break;
                            }
                        }
                    }

                }
                else
                {
                  
                        // A non-numeric value fails if it is listed or empty. An empty string
                        // always reaches this branch because it does not parse as a double.
                        if (list_compare_value.Contains(itemValue) || string.IsNullOrEmpty(itemValue))
                        {
                            resultflage = false;
                        }
                 
                
                }
                return resultflage;
                
            });
            return tcs;

        }
        /// <summary>
        /// Uses the same inclusive-match predicate as the 0x03 version, but over Modbus TCP through
        /// equalTCPNet.
        /// </summary>
        public async Task<Component.Cls.TaskUtils.StatusTask> LongRunningIsTCPNet_EqualAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            Component.Cls.TaskUtils.StatusTask tcs = await equalTCPNet(VM_AutoUConfigueModelParas, cancellationToken, 0x03, (string[] list_compare_value, bool result, string itemValue) =>
            {
                if (double.TryParse(itemValue, out double cpuVal))
                {
                    foreach (string compItem in list_compare_value)
                    {
                        bool isTemp = compItem.Contains("(") && compItem.Contains(")") && compItem.Contains(",");

                        if (isTemp)
                        {
                            var tempArray = compItem.Trim(new[] { '(', ')' }).Split(new[] { ',' });

                            double a = Convert.ToDouble(tempArray[0]);
                            double b = Convert.ToDouble(tempArray[1]);

                            if (cpuVal >= a && cpuVal <= b)
                            {
                                return true;
                            }
                        }
                        else
                        {
                            if (double.TryParse(compItem, out var comvalue))
                                if (cpuVal == comvalue)
                                    return true;
                        }
                    }
                }
                return list_compare_value.Contains(itemValue);
                
            });
            return tcs;

        }

        /// <summary>
        /// Retries one Modbus TCP step until it passes, returning True, or is cancelled, which
        /// throws OperationCanceledException. When maximum_number_of_retries is set, it makes one
        /// attempt and returns Cancel if that attempt fails. funcgetcompareItem takes priority over
        /// funcgetItem; with neither, any successful read passes.
        /// </summary>
        public async Task<Component.Cls.TaskUtils.StatusTask> equalTCPNet(VM_AutoUConfigueModel VM_AutoUConfigueModelParas, CancellationToken cancellationToken, byte Funcode, Func<string[], bool, string, bool> funcgetcompareItem, Func<bool, string, bool> funcgetItem = null)
        {
            try
            {
                bool isLongTerm = true;
                bool isOK = false;
                NotifiedMessageShowStep(VM_AutoUConfigueModelParas);

                while (isLongTerm)
                {
                    try
                    {

                        // Both the caller's token and the shared main-read token are checked at
                        // the start of every attempt.
                        cancellationToken.ThrowIfCancellationRequested();
                        UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();

                        string sendString = string.Empty;

                        // Any non-empty value limits the step to one attempt; "3" behaves the same
                        // as "1".
                        if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.maximum_number_of_retries))
                            isLongTerm = false;

                        if (string.IsNullOrEmpty(VM_AutoUConfigueModelParas.update_Type) ||
                            string.IsNullOrEmpty(VM_AutoUConfigueModelParas.write_value))
                        {
                            UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                        }


                        // When the address or instruction is missing, nothing is sent and the
                        // attempt goes straight to the interval delay.
                        if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.slave_address) &&
                            !string.IsNullOrEmpty(VM_AutoUConfigueModelParas.instruction))
                        {
                            var dataModelVM = VM_AutoUConfigueModelParas.DataModel as AutoUConfigueModel;


                            // The address is checked for emptiness on the view model, but it is
                            // parsed from DataModel.
                            string ipPortStr = dataModelVM.slave_address;

                            // Splitting IP, Port, and SlaveID
                            string[] splitResult = ipPortStr.Split(':');
                            if (splitResult.Length == 3 && int.TryParse(splitResult[1], out int port) && Enum.TryParse(VM_AutoUConfigueModelParas.data_type, out Renrano.Core.ReadRegisterType type))
                            {
                                string ipAddress = splitResult[0];
                             
                                // A slave ID above 255 or a non-numeric ID throws here. The outer
                                // general catch swallows it, and the attempt fails.
                                byte slaveId = byte.Parse(splitResult[2]);
                                List<ushort> registers = new List<ushort>();
                                // A new TCP connection is opened for each attempt and closed when
                                // the using block ends, including on the early returns below.
                                using (TcpClient client = new TcpClient(ipAddress, port))
                                {
                                ModbusFactory factory = new ModbusFactory();
                                IModbusMaster master = factory.CreateMaster(client);

                                try
                                {
                                    // Both values are parsed as decimal numbers, so "100" means
                                    // register 100.
                                    ushort startAddress = ushort.Parse(VM_AutoUConfigueModelParas.start_register);
                                    ushort numberOfPoints = ushort.Parse(VM_AutoUConfigueModelParas.number_of_registers);
                                    // Removing the prefix lets TCP instructions share the plain
                                    // cases, so "TCP_0x03&&equal" becomes "0x03&&equal".
                                    var instrument = VM_AutoUConfigueModelParas.instruction.Replace("TCP_", "");
                                    switch (instrument)

                                    {
                                        
                                        case "0x03&&equal":
                                        case "0x03&&!equal":
                                        case "0x03":
                                            ushort readNum = ushort.Parse(VM_AutoUConfigueModelParas.number_of_registers);
                                            // A count of zero passes the step at once, without
                                            // reading or comparing.
                                            if (readNum == 0)
                                                return Component.Cls.TaskUtils.StatusTask.True;
                                            var registersHolding = await master.ReadHoldingRegistersAsync(slaveId, startAddress, numberOfPoints);
                                                registers = registersHolding.ToList();
                                                break;

                                        case "0x04&&equal":
                                        case "0x04&&!equal":
                                        case "0x04":
                                            ushort readNum2 = ushort.Parse(VM_AutoUConfigueModelParas.number_of_registers);
                                            if (readNum2 == 0)
                                                return Component.Cls.TaskUtils.StatusTask.True;
                                            var registersInput = await master.ReadInputRegistersAsync(slaveId, startAddress, numberOfPoints);
                                                registers = registersInput.ToList();
                                                break;
                                        // The value is split on ',' or '&'. It is written only
                                        // when exactly one value results, so "100" writes 100,
                                        // while "1,2" writes nothing, leaves isOK false, and the
                                        // attempt fails.
                                        case "0x06":
                                            var datasUshort = VM_AutoUConfigueModelParas.write_value.Split(new[] { ',', '&' }).ToList().Select(o => ushort.Parse(o)).ToList();
                                            if (datasUshort.Count == 1)
                                            {
                                                ushort singleRegisterValue = datasUshort[0];
                                             

                                                
                                                    await master.WriteSingleRegisterAsync(slaveId, startAddress, singleRegisterValue);
                                                    isOK = true;
                                                
                                            }

                                            break;
                                        // Every value is written starting at startAddress, so
                                        // "1&2,3" writes 1, 2 and 3 to three consecutive
                                        // registers.
                                        case "0x10":
                                            var datas = VM_AutoUConfigueModelParas.write_value.Split(new[] { ',', '&' }).ToList().Select(o => ushort.Parse(o));
                                            ushort[] multipleRegisterValues = datas.ToArray();
                                          

                                            
                                                await master.WriteMultipleRegistersAsync(slaveId, startAddress, multipleRegisterValues);
                                                isOK = true;
                                            
                                            break;
                                        // This case, like any instruction not listed, leaves
                                        // registers empty. Decoding below then throws on
                                        // registers[0], and the general catch logs that attempt as
                                        // a failure.
                                        case "0x20&&equal":
                                            break;
                                    }
                                // Write instructions skip decoding and comparison. Whether they
                                // pass depends only on the isOK set after the write.
                                if (instrument == "0x06"|| instrument=="0x10")
                                    {

                                    }
                                    else { 
                                    // Decodes the step's own register count and data type into the
                                    // string that the predicate compares.
                                    string ReturnReadValue = ResolveTCP(ushort.Parse(VM_AutoUConfigueModelParas.number_of_registers), type, registers, registers[0], VM_AutoUConfigueModelParas);
                                    List<VM_AutoUConfigueModel> listItemToNotified = new();
                                    // Sends the block read to real-time items by offset. For start
                                    // 100 with three points, items registered at "100", "101" and
                                    // "102" with the same instruction are decoded from offsets 0,
                                    // 1 and 2.
                                    for (int i = 0; i < numberOfPoints; i++)
                                    {
                                        var @add = startAddress + i;
                                        var listItem = UCAutoUpdateVerSec.VM_AutoUConfigueModelRealTimes.Where(o => o.start_register.Equals(@add.ToString()) && o.instruction.Equals(VM_AutoUConfigueModelParas.instruction));
                                        foreach (var item in listItem)
                                        {
                                            // An item whose data_type does not parse is still
                                            // added to the notify list, with its previous value
                                            // unchanged.
                                            if (Enum.TryParse(item.data_type, out Renrano.Core.ReadRegisterType itemtype))
                                            {

                                                var ReadValue = ResolveTCP(ushort.Parse(item.number_of_registers), itemtype, registers.Skip(i).ToList(), registers[i], item);
                                                var dataModel = item.DataModel as AutoUConfigueModel;
                                                dataModel.output_value = ReadValue;
                                                item.RawVal = dataModel.output_value;
                                            }
                                            listItemToNotified.Add(item);

                                        }
                                    }

                                    // This call is not awaited, so the comparison continues while
                                    // the channel receives the list.
                                    UCAutoUpdateVerSec.messageChannel.AddMessageToChannelAsync(listItemToNotified);

                                    try
                                    {
                                        // Cancellation detected here is caught just below. isOK
                                        // stays false, and the cancelled interval delay later
                                        // turns it into OperationCanceledException.
                                        UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                                        var result = true;

                                        dataModelVM.output_value = ReturnReadValue;
                                        if (funcgetcompareItem != null)
                                        {
                                            // compare_value items are separated by '|', so
                                            // "(10,20)|30" gives a range and a number.
                                            var list_compare_value = VM_AutoUConfigueModelParas.compare_value.Split(new[]
                                            {
                                            '|'
                                        });

                                            result = funcgetcompareItem?.Invoke(list_compare_value, result, ReturnReadValue)??false;
                                        }
                                        else if (funcgetItem != null)
                                        {
                                            result = funcgetItem?.Invoke(result, ReturnReadValue)??false;
                                        }

                                        // On a pass, the result, output value and RawVal are
                                        // stored, and both tokens are checked once more before
                                        // isOK is set.
                                        if (result)
                                        {
                                            dataModelVM.result = StepResult;
                                            dataModelVM.output_value = ReturnReadValue;
                                            VM_AutoUConfigueModelParas.RawVal = dataModelVM.output_value;

                                            cancellationToken.ThrowIfCancellationRequested();

                                            UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();

                                            isOK = true;
                                        }
                                    }
                                    catch (OperationCanceledException ex)
                                    {

                                    }
                                    }
                                }

                                catch (Exception ex)
                                {
                                    // Connection and Modbus errors are only logged. isOK stays
                                    // false, so the attempt counts as failed and the loop retries.
                                    Console.WriteLine($"Modbus 通讯出错: {ex.Message}");
                                }
                                }

                                // isOK is checked after the connection is closed. A successful
                                // read or write waits interval_time milliseconds and then passes.
                                if (isOK)
                                {
                                    if (int.TryParse(VM_AutoUConfigueModelParas.interval_time, out int interval_timeok))
                                        await Task.Delay(interval_timeok, UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token);
                                    return Component.Cls.TaskUtils.StatusTask.True;
                                }
                            }
                            else
                            {

                                // The error text is stored as the output value. The loop then
                                // waits and tries again.
                                dataModelVM.output_value = "IP端口格式错误，无法正确解析";
                            }
                        }


                        // Sets the wait between attempts. If interval_time is not a number, the
                        // loop retries without waiting.
                        if (int.TryParse(VM_AutoUConfigueModelParas.interval_time, out int interval_time))
                            await Task.Delay(interval_time, UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token);

                    }
                    catch (TimeoutException)
                    {
                        throw new OperationCanceledException();
                    }
                    catch (TaskCanceledException)
                    {
                        throw new OperationCanceledException();
                    }
                    catch (OperationCanceledException)
                    {
                        throw new OperationCanceledException();
                    }
                    catch (Exception ex)
                    {

                   

                    }
                    // In single-attempt mode, a failed attempt returns Cancel rather than False.
                    if (!isLongTerm)
                    {
                        return Component.Cls.TaskUtils.StatusTask.Cancel;
                    }
                }



            }
            finally
            {

            }

            return Component.Cls.TaskUtils.StatusTask.False;

        }


    }
}
