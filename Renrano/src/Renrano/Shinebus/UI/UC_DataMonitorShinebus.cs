/*
 * Polls a ShineBus serial device for the monitoring items that apply to one device name and plots
 * their decoded values over time. On load, iniUI reads the first data table for this control type
 * and keeps the rows whose DeviceType list contains the device name. It also creates one point
 * series per title under the "Sample" key of DicProPoints. A background loop started in the
 * constructor groups the checked items' start addresses into blocks and asks the downloader to
 * read each block, then waits 200 ms while the ManualResetEvent stays signaled. Replies reach
 * ResolveParaData, and OnResolveArraydata decodes each register into text, derives a few combined
 * power values, stores the text in the item's Value and appends a plot point; Action_StartMonitor
 * pauses or resumes the loop and Dispose ends it.
 */
using Renrano.Component.UC;
using Renrano.Component.UploadData;
using Renrano.Core;
using Renrano.Core.DataModel;
using Renrano.DuiHelpers;
using Renrano.FlashLoggerHelper;
using Renrano.Shinebus.Helper;
using Renrano.Shinebus.Model;
using ScottPlot;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Renrano.Shinebus.UI
{
    /// <summary>
    /// Monitoring control for one ShineBus device. It reads register blocks in the background and
    /// feeds the shared "Sample" point dictionary of the base control.
    /// </summary>
    public class UC_DataMonitorShinebus : UC_DataMonitoring
    {

        /// <summary>
        /// Name matched against each row's comma-separated DeviceType in iniUI. Also chooses
        /// between the "TL-X" and other branches of the derived power values.
        /// </summary>
        private readonly string deviceName;

        /// <summary>如果是扫描到不在协议列表内的设备，需要知道它的UI</summary>
        public string thisKeyName
            = "UC_DataMonitorShinebus";
        /// <summary>
        /// Device whose DicServerSerialPort entry, keyed by the downloader's SerialHelpeName,
        /// supplies the serial port that is opened and closed here.
        /// </summary>
        public ShineBus.SerialPortHelper.Device ShinebusDevice
            = null;
        /// <summary>
        /// Sends the block reads and raises the data and error events that this control subscribes
        /// to in the constructor.
        /// </summary>
        private ShineBus.SerialPortHelper.Downloader downloader { get; set; } = null;
        /// <summary>
        /// Gate for the polling loop. It starts signaled, so polling begins right away; Reset
        /// pauses the loop at WaitOne and Set resumes it.
        /// </summary>
        private ManualResetEvent manual { get; set; } = new ManualResetEvent(true);



        /// <summary>
        /// Items kept by iniUI for this device, one per distinct title. Their Value fields hold the
        /// latest decoded text, and other items read these values to build derived ones.
        /// </summary>
        private List<MonitorDataModel> monitorDataModels { get; set; } = new List<MonitorDataModel>();


        /// <summary>
        /// Start addresses of the register blocks to read, rebuilt by iniRegisterCode before every
        /// poll.
        /// </summary>
        private List<ushort> lstAddressCode { get; set; } = null;
        /// <summary>
        /// True while the control is alive; despite its name, the loop runs only while it is true.
        /// Dispose sets it to false to end the loop.
        /// </summary>
        public bool Stop = true;

        private IContainer components = null;

        /// <summary>
        /// Starts the polling task before the downloader exists, then wires the downloader events,
        /// the plot source, the start/stop handler and Load.
        /// </summary>
        public UC_DataMonitorShinebus(string DeviceName, ShineBus.SerialPortHelper.Device ShineBusDownload)
        {
            InitializeComponent();
            // Runs until Stop turns false, so one pass at most every 200 ms plus read time, and a
            // failed pass is logged without ending the loop.
            Task.Factory.StartNew(new Func<Task>(async () =>
            {
                while (Stop)
                {
                    try
                    {
                        // Blocks here while monitoring is stopped; the check after it lets Dispose
                        // end the loop right after waking it.
                        manual.WaitOne();
                        if (!Stop) break;

                        List<MonitorDataModel> monitorData = new List<MonitorDataModel>();

                        // Only items ticked in the base list ls_MonitorP are read. Each ticked key
                        // pulls every kept item with that title.
                        List<CheckKeyVal> listCheck = ls_MonitorP.FindAll(o => o.IsCheck);
                        for (int i = 0; i < listCheck.Count; i++)
                        {
                            CheckKeyVal itemisCheck = listCheck[i];
                            var res = monitorDataModels.FindAll(o => o.Title.Equals(itemisCheck.Key));
                            if (res != null && res.Count > 0) monitorData.AddRange(res);
                        }
                        // Recomputes the blocks from the ticked items only, so unticking items
                        // shrinks the reads on the next pass. It also clears those items' Value
                        // fields.
                        iniRegisterCode(monitorData);
                        // With nothing ticked the list is empty and no read is sent.
                        if (lstAddressCode != null && lstAddressCode.Count > 0)
                        {
                            readParaFunction(lstAddressCode);
                        }

                    }
                    catch (Exception ex)
                    {
                        DuiHelperLog.WriteErrorLog(ex, LogType.Monitor);
                    }

                    // Pause between passes, also taken after an error.
                    await Task.Delay(200);
                }

            }));

            // The downloader gets a fresh GUID string and this type's name; its SerialHelpeName
            // later picks the port in DicServerSerialPort.
            downloader = new ShineBus.SerialPortHelper.Downloader(ShineBusDownload, Guid.NewGuid().ToString(), typeof(UC_DataMonitorShinebus).Name, null);
            //将协议用的设备保存下来
            ShinebusDevice = ShineBusDownload;
            // Replies from any read come back through ResolveParaData, which filters them by the
            // shared KeyUI.
            downloader.OnReceivedListDataHandler += ResolveParaData;
            downloader.OnReceivedErrorHandler += Downloader_OnReceivedError;

            #region 绘画监视图
            // Gives the base control the same dictionary that iniUI creates and OnResolveArraydata
            // fills.
            Action_GetMonitorData += () =>
            {
                try
                {
                }
                catch (Exception ex)
                {
                    DuiHelperLog.WriteErrorLog(ex, LogType.Monitor);
                }
                // Indexing "Sample" throws if iniUI has not created the entry yet.
                return DicProPoints["Sample"];
            };
            #endregion


            // o is the requested state: false pauses the loop and closes the port if connected,
            // and true opens the port if needed and then resumes.
            Action_StartMonitor += (o, k) =>
            {
                if (!o)
                {
                    Debug.WriteLine($"已经停止");
                    // Resetting before closing means the loop stops at its next WaitOne instead of
                    // sending reads to a closed port.
                    manual.Reset();
                    if (ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)
                        ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.closeSerial();
                }
                else
                {
                    // The port is opened before the gate is set so the first resumed pass has a
                    // connection.
                    if (!ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)
                        ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.openSerial();
                    Debug.WriteLine($"已经开始");
                    manual.Set();
                }
            };

            // The item list and plot series are built on Load, not here, so the loop finds no
            // ticked items until then.
            this.Load += UC_DataMonitorShinebus_Load;
            deviceName = DeviceName;
        }

        /// <summary>
        /// Sends one read per block start. Each read asks for 0x7D (125) registers, the same span
        /// that iniRegisterCode uses to split blocks.
        /// </summary>
        private void readParaFunction(List<ushort> firstCode)
        {
            try
            {
                for (int i = 0; i < firstCode.Count; i++)
                {
                    // KeyUI is a static shared value; setting it before each read marks the
                    // replies as belonging to this control for ResolveParaData.
                    ShineBus.Model.CommonHelper.KeyUI = thisKeyName;

                    // An exception in one read stops the remaining reads of this pass, because the
                    // catch is outside the loop.
                    downloader.ReadArrayRegisterData(4, ShineBus.Model.CommonHelper.Address, firstCode[i], "", 0x7D, null);

                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.Monitor);
            }
        }
        /// <summary>
        /// Builds the items and series first, then clears the drawing board so no old points stay
        /// on screen.
        /// </summary>
        private void UC_DataMonitorShinebus_Load(object? sender, EventArgs e)
        {
            iniUI();
            GetDrawBoard.ClearPoints();
        }

        /// <summary>
        /// Fills monitorDataModels, the "Sample" series and the base monitor list from the protocol
        /// table, then sets the initial blocks.
        /// </summary>
        public void iniUI()
        {
            try
            {
                List<MonitorDataModel> lst_DataModel = new List<MonitorDataModel> { };

                // Only the first table returned for this type is used; with no table the list
                // stays empty and nothing is added.
                List<DataTable> dataTables = ShinebusHelperMainUI.GetCreatetDataTable(GetType());
                var Datatable = dataTables.ElementAtOrDefault(0);
                if (Datatable != null)
                {
                    lst_DataModel = DuiHelperConvert.DataTableToList<MonitorDataModel>(Datatable);
                }

                List<string> monitorNames = new List<string>();
                List<string> monitorAdds = new List<string>();

                if (lst_DataModel != null && lst_DataModel.Count > 0)
                {
                    // One timestamp is shared by every series' starting point.
                    float timesan = GetTimeSpan(DateTime.Now);

                    Dictionary<string, List<PointF>> pts = new Dictionary<string, List<PointF>> { };
                    // Add throws if "Sample" already exists, and the catch below then logs it and
                    // skips the rest.
                    DicProPoints.Add("Sample", pts);

                    for (int i = 0; i < lst_DataModel.Count; i++)
                    {
                        MonitorDataModel item = lst_DataModel[i];
                        // Rows without a DeviceType are skipped. A row matches only when one
                        // comma-separated entry equals deviceName exactly.
                        if (item.DeviceType != null)
                        {
                            List<string> str_ss = item.DeviceType.Split(',')
                                .ToList();

                            if (
                                str_ss.Contains(deviceName)
                                )
                            {
                                // The title is the series key, so a second row with the same title
                                // is ignored and only the first one is monitored.
                                if (!pts.ContainsKey(item.Title))
                                {
                                    monitorDataModels.Add(item);

                                    //监测标签
                                    monitorNames.Add(item.Title);

                                    //添加点
                                    pts.Add(item.Title, new List<PointF>());
                                    // Each series starts with a zero point at load time so it is
                                    // never empty.
                                    pts[item.Title].Add(new PointF(timesan, 0));

                                    monitorAdds.Add(item.StartAdd);
                                }
                            }
                        }
                    }
                    // Names and start addresses are passed in the same order, one pair per kept
                    // item.
                    AddMonitorList(monitorNames, monitorAdds);
                    // Initial blocks cover every kept item; the polling loop replaces them with
                    // the ticked subset.
                    iniRegisterCode(monitorDataModels);
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.Monitor);
            }
        }

        /// <summary>
        /// 初始化寄存器起始地址
        /// </summary>
        public void iniRegisterCode(List<MonitorDataModel> monitorDataModels)
        {
            // With a null or empty list the block list becomes a new empty list, so the loop sends
            // no reads.
            if (monitorDataModels != null && monitorDataModels.Count > 0)
            {
                // Start addresses must be decimal integers, or int.Parse throws and the caller's
                // catch takes over.
                List<MonitorDataModel> monitorDataModelsOrderList = monitorDataModels.OrderBy(o => int.Parse(o.StartAdd))
                .ToList();

                // The existing list is cleared in place when present.
                if (lstAddressCode != null) lstAddressCode.Clear();
                else lstAddressCode = new List<ushort>();


                if (monitorDataModelsOrderList != null && monitorDataModelsOrderList.Count > 0)
                {
                    int LastCode = 0;

                    for (int i = 0; i < monitorDataModelsOrderList.Count; i++)
                    {
                        ushort firstCode = ushort.Parse(monitorDataModelsOrderList[i].StartAdd);
                        // Clearing Value here touches the same objects held in monitorDataModels,
                        // so each poll starts without stale readings.
                        monitorDataModelsOrderList[i].Value = "";
                        if (i == 0)
                        {
                            lstAddressCode.Add(firstCode);
                        }
                        else
                        {
                            // A new block starts when an address is 125 or more past the last
                            // block start. For example, starts 0, 10, 130, 200 and 260 give blocks
                            // at 0, 130 and 260.
                            if (firstCode - LastCode >= 125)
                                lstAddressCode.Add(firstCode);
                        }

                        // LastCode always tracks the most recent block start, not the previous
                        // address, which keeps each block within 125 registers.
                        if (lstAddressCode.Count > 0)
                            LastCode = lstAddressCode[lstAddressCode.Count - 1];
                    }
                }
            }
            else lstAddressCode = new List<ushort>();
        }

        //
        // 概要:
        //     输入变量：SerialPortSendModel serialPortSendModel,Device.ServerSerialPort的实体；List<int>
        //     arg1，回应的值；ushort arg2，读取的起始地址；string arg3，错误内容
        private void ResolveParaData(ShineBus.SerialPortHelper.ServerSerialPort.SerialPortSendModel serialPortSendModel, List<int> arg1, ushort arg2, string arg3, bool bCheck, string sRecvCode)
        {
            try
            {
                // Replies are handled only while the shared KeyUI holds this control's key, so
                // reads started by another user of the key are ignored.
                if (ShineBus.Model.CommonHelper.KeyUI == thisKeyName)
                {
                    // An empty reply is only traced; no success message is sent.
                    if (arg1.Count > 0)
                    {
                        OnResolveArraydata(arg1, arg2, sRecvCode);
                        // The success message is sent after parsing, even if some items failed to
                        // decode inside OnResolveArraydata.
                        UC_UpLoadData.GetCommunicateString?.Invoke(true, PubLangSer.Lang(Langs.CommunicateSuccess)+"!");
                    }
                    else Debug.WriteLine($"没有解析数据");
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.Monitor);
            }

        }

        /// <summary>
        /// 解析数据
        /// </summary>
        /// <param name="redata">如果有128个数会存在list里面</param>
        /// <param name="firstadd">数据开始的位置，如 = 7120</param>
        /// <param name="str"></param>
        /// <returns></returns>
        private bool OnResolveArraydata(List<int> redata, ushort firstadd, string str)
        {
            // Returns true when the receive code is non-empty, even if no register matched an
            // item, and false when it is empty or an exception occurs.
            bool res = false;
            try
            {
                //如果回包成功
                if (!string.IsNullOrEmpty(str))
                {
                    if (redata.Count > 0)
                    {
                        // Register i of the block holds address firstadd + i. For example, with
                        // firstadd 7120 the third value belongs to address 7122.
                        for (int i = 0; i < redata.Count; i++)
                        {
                            //地址
                            int addd = (firstadd + i);
                            //数据
                            int readata = redata[i];
                            //最后解析的数据
                            ushort sendData = 0;

                            //地址对应的协议
                            var resPara = monitorDataModels.FindAll(o => o.StartAdd.Trim() == addd.ToString()).ToList();

                            //根据监测的参数排序
                            List<MonitorDataModel> resL = new List<MonitorDataModel>();
                            // Matches are collected in the order of ls_MonitorP, ticked or not, so
                            // derived items see values in that list's order.
                            for (int m = 0; m < ls_MonitorP.Count; m++)
                            {
                                var res11 = resPara.FindAll(o => o.Title.Equals(ls_MonitorP[m].Key));
                                // FindAll returns an empty list rather than null, so items not in
                                // ls_MonitorP are never decoded.
                                if (res11 != null) resL.AddRange(res11);
                            }

                            //将Address => MonitorDataModel
                            for (int j = 0; j < resL.Count; j++)
                            {
                                #region 变量

                                // sresdata stays empty unless a branch below sets it, and an empty
                                // value adds no point.
                                MonitorDataModel itemPara = resL[j];
                                string sresdata = "";
                                if (itemPara != null)
                                {
                                    string type = itemPara.DataType;
                                    // Count must be an integer string; it gives the number of
                                    // registers for Normal items and is passed to the byte
                                    // helpers.
                                    int count = int.Parse(itemPara.Count);

                                    if (type is not null)


                                        #endregion
                                        {
                                            // A non-empty TagString takes the raw value through
                                            // short before ushort.
                                            if (itemPara.TagString != null && !string.IsNullOrEmpty(itemPara.TagString)) sendData = (ushort)(short)readata;
                                            else sendData = (ushort)readata;
                                            // Any DataType other than Normal, High4 or Low4 leaves
                                            // sresdata empty unless a title rule below sets it.
                                            if (type == "Normal")
                                            {
                                                // A two-register value needs the next register in
                                                // the same reply; at the block's last index the item
                                                // is left empty.
                                                if (count == 2 && i + 1 < redata.Count)
                                                {
                                                    ushort twodata = 0;
                                                    if (itemPara.TagString != null && !string.IsNullOrEmpty(itemPara.TagString)) twodata = (ushort)(short)redata[i + 1];
                                                    else twodata = (ushort)redata[i + 1];
                                                    sresdata = ShineBus.Common.DuiHelperModbusProtocol.GetTwoRegisterValue(double.Parse(itemPara.Ratio), sendData, twodata);

                                                }
                                                else if (count == 1) sresdata = ShineBus.Common.DuiHelperModbusProtocol.GetUshortRegister(double.Parse(itemPara.Ratio), sendData);
                                            }
                                            else if (type == "High4")
                                            {
                                                // Count is passed through to the helper for High4
                                                // items.
                                                sresdata = ShineBus.Common.DuiHelperModbusProtocol.GetHighByte(sendData, count);
                                            }
                                            else if (type == "Low4")
                                            {
                                                // Count is passed through to the helper for Low4
                                                // items.
                                                sresdata = ShineBus.Common.DuiHelperModbusProtocol.GetLowByte(sendData, count);
                                            }
                                            // The decoded register value is replaced by a value
                                            // derived from other items' current Values.
                                            if (itemPara.Title.Trim() == "Spreverse")
                                            {

                                                // For TL-X the result is the first named total minus
                                                // the second, for example 1200 and 300 give 900, and
                                                // only when both parse.
                                                if (deviceName == "TL-X")
                                                {
                                                    var SPL = monitorDataModels.Find(o => o.Title.Trim() == "顺流总功率");
                                                    var SPLD = monitorDataModels.Find(o => o.Title.Trim() == "逆流总功率");
                                                    if (SPL != null && SPLD != null)
                                                    {
                                                        if (double.TryParse(DuiHelperCheck.hasEnglish(SPL.Value), out double a) && double.TryParse(DuiHelperCheck.hasEnglish(SPLD.Value), out double b))
                                                        {
                                                            sresdata = (double.Parse(SPL.Value) - double.Parse(SPLD.Value)).ToString();


                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // For other devices a nonzero first value is used as
                                                    // is; otherwise the second value is shown negated.
                                                    // For example, 0 and 350 give "-350".
                                                    var targidOP = monitorDataModels.Find(o => o.Title.Trim() == "到用户总共交流功率");
                                                    var targidOP1 = monitorDataModels.Find(o => o.Title.Trim() == "AC侧到电网总功率");
                                                    if (targidOP != null && targidOP1 != null)
                                                    {
                                                        if (double.TryParse(DuiHelperCheck.hasEnglish(targidOP.Value), out double Sr1) && double.TryParse(DuiHelperCheck.hasEnglish(targidOP1.Value), out double Sr2))
                                                            if (Sr1.ToString() != null && Sr1.ToString() != "" && Sr1.ToString() != "0" && Sr1.ToString() != "0.0") sresdata = (Sr1).ToString();
                                                            else sresdata = "-" + (Sr2).ToString();
                                                    }
                                                }
                                            }
                                            if (itemPara.Title.Trim() == "Spreverse")
                                            {

                                                if (deviceName == "TL-X")
                                                {
                                                    var SPL = monitorDataModels.Find(o => o.Title.Trim() == "顺流总功率");
                                                    var SPLD = monitorDataModels.Find(o => o.Title.Trim() == "逆流总功率");
                                                    if (SPL != null && SPLD != null)
                                                    {
                                                        if (double.TryParse(DuiHelperCheck.hasEnglish(SPL.Value), out double a) && double.TryParse(DuiHelperCheck.hasEnglish(SPLD.Value), out double b))
                                                        {
                                                            sresdata = (double.Parse(SPL.Value) - double.Parse(SPLD.Value)).ToString();
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    var targidOP = monitorDataModels.Find(o => o.Title.Trim() == "到用户总共交流功率");
                                                    var targidOP1 = monitorDataModels.Find(o => o.Title.Trim() == "AC侧到电网总功率");
                                                    if (targidOP != null && targidOP1 != null)
                                                    {
                                                        if (double.TryParse(DuiHelperCheck.hasEnglish(targidOP.Value), out double Sr1) && double.TryParse(DuiHelperCheck.hasEnglish(targidOP1.Value), out double Sr2))
                                                            if (Sr1.ToString() != null && Sr1.ToString() != "" && Sr1.ToString() != "0" && Sr1.ToString() != "0.0") sresdata = (Sr1).ToString();
                                                            else sresdata = "-" + (Sr2).ToString();
                                                    }
                                                }
                                            }
                                            // Uses the discharge value when it is nonzero and the
                                            // charge value otherwise, without a sign, for example
                                            // 0 and 500 give "500".
                                            if (itemPara.Title.Trim() == "放电功率")
                                            {
                                                var targidOP = monitorDataModels.Find(o => o.Title.Trim() == "放电功率值");
                                                var targidOP1 = monitorDataModels.Find(o => o.Title.Trim() == "充电功率值");
                                                if (targidOP != null && targidOP1 != null)
                                                {
                                                    // These values are parsed without hasEnglish, so any
                                                    // text they carry makes TryParse fail and keeps the
                                                    // decoded value.
                                                    if (double.TryParse(targidOP.Value, out double Sr1) && double.TryParse(targidOP1.Value, out double Sr2))
                                                    {
                                                        if (Sr1.ToString() != null && Sr1.ToString() != "" && Sr1.ToString() != "0" && Sr1.ToString() != "0.0")
                                                            sresdata = (Sr1).ToString();
                                                        else
                                                            sresdata = (Sr2).ToString();
                                                    }
                                                }
                                            }

                                            // The load-power rule applies only to devices other
                                            // than TL-X and only to the item at start address
                                            // 1099.
                                            if (deviceName != "TL-X")
                                            {
                                                if (itemPara.Title.Trim() == "功率到本地负载" && itemPara.StartAdd == "1099")
                                                {
                                                    var targidOP = monitorDataModels.Find(o => o.Title.Trim() == "逆变器功率到本地负载总的");
                                                    var targidOP1 = monitorDataModels.Find(o => o.Title.Trim() == "功率到本地");
                                                    if (targidOP != null && targidOP1 != null)
                                                    {
                                                        if (targidOP is not null && targidOP1 is not null)
                                                        {
                                                            if (double.TryParse(DuiHelperCheck.hasEnglish(targidOP.Value), out double Sr1) && double.TryParse(DuiHelperCheck.hasEnglish(targidOP1.Value), out double Sr2))
                                                            {
                                                                if (Sr1.ToString() != null && Sr1.ToString() != "" && Sr1.ToString() != "0" && Sr1.ToString() != "0.0") sresdata = (Sr1).ToString();
                                                                else sresdata = "-" + (Sr2).ToString();
                                                                // When both sources are zero the value becomes
                                                                // empty, so no point is plotted instead of a
                                                                // misleading "-0".
                                                                if (Sr2 == 0 && Sr2 == Sr1)
                                                                {
                                                                    sresdata = "";
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            // Finds this title's series. A title with no series
                                            // yields a default pair, whose Add throws and is
                                            // caught below.
                                            var resf = DicProPoints["Sample"].FirstOrDefault(o => o.Key == itemPara.Title);
                                            var timesan = GetTimeSpan(DateTime.Now);
                                            // Value is stored even when empty, so the derived
                                            // items above read this text on later registers.
                                            itemPara.Value = sresdata;

                                            // Only numeric text is plotted, rounded to two
                                            // decimals at the current time.
                                            if (!string.IsNullOrWhiteSpace(sresdata) && double.TryParse(sresdata, out double result))
                                            {
                                                // The chart is redrawn after every point added, not
                                                // once per reply.
                                                result = Math.Round(result, 2);
                                                resf.Value.Add(new PointF(timesan, (float)result));
                                                ShowLine(DicProPoints["Sample"]);
                                            }
                                        }
                                }
                            }
                        }
                    }

                    // Reached only when the receive code is non-empty.
                    res = true;
                }

                return res;
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.Monitor);
            }
            // Reached only after an exception has been logged.
            return false;
        }

        /// <summary>
        /// Read errors only reset FlashLogger.IsWriting and trace a message; the polling loop keeps
        /// running.
        /// </summary>
        private void Downloader_OnReceivedError(ShineBus.SerialPortHelper.ServerSerialPort.SerialPortSendModel serialPortSendModel, string obj)
        {
            if (this.IsHandleCreated)
            {
                // BeginInvoke queues the work on the control's thread and needs a handle, so
                // errors before the handle exists are dropped.
                this.BeginInvoke(new Action(() =>
                {
                    FlashLogger.IsWriting = false;
                    Debug.WriteLine($"读取错误!");

                }));
            }
        }

        /// <summary>
        /// Stop doubles as a guard, so the shutdown steps run only on the first disposing call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && Stop)
            {
                // Cleared before waking the loop so that its check after WaitOne breaks out.
                Stop = false;
                // Wakes a loop paused by Action_StartMonitor so it can end instead of waiting
                // forever.
                manual.Set();
                downloader.OnReceivedListDataHandler -= ResolveParaData;
                downloader.OnReceivedErrorHandler -= Downloader_OnReceivedError;
                // The port is closed only if it is connected, as in the stop handler.
                if (ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)
                    ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.closeSerial();
                // Disposed last, after the loop has been released from WaitOne.
                manual.Dispose();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base control is disposed after this control's own resources.
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // UC_DataMonitorShinebus
            // 
            AutoScaleDimensions = new SizeF(7F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            Margin = new Padding(4, 6, 4, 6);
            Name = "UC_DataMonitorShinebus";
            Size = new Size(764, 527);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
