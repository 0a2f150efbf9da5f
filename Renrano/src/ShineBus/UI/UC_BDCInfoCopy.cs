/*
 * Polls a BDC device over a serial link and shows its PM (and BM) register values in up to three
 * side-by-side panels. The Load handler builds three UC_BDCParaView panels into
 * CommonHelper.dicBdc and a top bar with PM1–PM3 check boxes and a Read button. The check boxes
 * feed the static DicRecordClickNumberOfPM map, which drives both the table layout and which PM
 * blocks the background read loop requests. Replies come back through OnResolveParaData into
 * ResolveReceiveArrayData. That method matches each register index against keys built by
 * InitialPMProperty in CommonHelper.DicPMlst (or CommonHelper.DicBMlst), decodes the value and
 * writes it into the matching labels. Read/Stop share one CancellationTokenSource and the
 * inherited manual gate, and the loop blocks on that gate until the Read click opens it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Renrano.Component;
using Renrano.Component.Cls;
using Renrano.Core;
using Renrano.Core.Base;
using Renrano.DuiHelpers;
using Renrano.Shinebus.Frm;
using Renrano.Shinebus.Helper;
using ShineBus.Common;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using UIHelperModbusCommon = ShineBus.Common.DuiHelperModbusProtocol;

namespace ShineBus.UI
{
    public partial class UC_BDCInfoCopy : Renrano.Shinebus.UI.BaseUI, IView
    {
        #region property
        /// <summary>
        /// The top bar, Read button and status label are created in code by the Load handler and
        /// CreateToolStrip, not by the designer, so they stay null until Load has run.
        /// </summary>
        private Panel plTop;
        private Label lb_Read;
        private Button BtnRead;
        private TextBox tbInterval;

        /// <summary>
        /// Recomputed from DicRecordClickNumberOfPM on every layout rebuild; its value (1, 2 or 3)
        /// picks the panel and table widths in SwitchPM_Click.
        /// </summary>
        private int CheckedPMCount; // 选中的pm个数
        private string currentDevice;
        private UC_WIT30KDeviceInfor uC_WIT30KDeviceInform;
        #endregion property
        #region filed
        /// <summary>
        /// Static, so the checked state of PM1–PM3 is shared by every instance of this control and
        /// outlives any one of them; keys are the check box tags 1–3, and an unchecked box keeps
        /// its key with a false value.
        /// </summary>
        private static Dictionary<int, bool> DicRecordClickNumberOfPM = new Dictionary<int, bool>();


        public string CurrentDevice { get => currentDevice; set => currentDevice = value; }
        public string thisKeyName { get => KeyName; set => KeyName = value; }
        string KeyName = "UC_BDCInfo";
        /// <summary>
        /// Holds the checked PM panels, one percent-width column each; it is filled only by
        /// SwitchPM_Click, not at load.
        /// </summary>
        TableLayoutPanel tablePanel = new TableLayoutPanel() { Padding = new Padding(5, 5, 15, 10), };
        /// <summary>
        /// PMCount starts at 99 so the first 0xB8 reply reporting 0–3 always differs and triggers
        /// InitialPMProperty; BMCount is overwritten both by that reply and by the sum of
        /// parallel-count values.
        /// </summary>
        int PMCount = 99; int BMCount = 0; int tempPMCount = 0;
        /// <summary>
        /// Set from the 0xC1A reply and read in the PM decode path, where it switches the ratio of
        /// the balance-current and BUS/CV voltage entries between 10 and 100.
        /// </summary>
        bool UseNewScale = false;
        /// <summary>
        /// Shared by StartRead_Click, SetStop and the read task; it is replaced with a new source
        /// only when a Read click finds the current one already cancelled.
        /// </summary>
        CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();//取消任务读取任务

        /// <summary>
        /// 读取并联数量的数量是否完成
        /// </summary>
        bool isReadParallelCountSuccessful = false;
        bool stopReadPM = false; // 停止采集PM点值的标记位
        public string recordDeviceanme = string.Empty;
        /// <summary>
        ///是否成功读取电池簇数量
        /// </summary>
        bool initialBMCount = false;

        /// <summary>
        /// 用于切换WitA WitB面板发送对应的BM数量
        /// </summary>
        public bool IstoReadBM = true;


        /// <summary>
        /// Base register addresses for PM1's interior and system blocks when more than one PM is
        /// present; InitialPMProperty and the read loop switch them to 3165 and 3085 when PMCount
        /// is 1.
        /// </summary>
        int pminterioradd = 4008;
        int pmsystem = 5000;

        CancellationTokenSource CancellationTokenSource = new CancellationTokenSource();
        #endregion filed

        /// <summary>
        /// Defers all UI construction to the Load handler; the constructor only wires that handler
        /// and a cancellation callback.
        /// </summary>
        public UC_BDCInfoCopy(Device Mdownloader) : base(Mdownloader)
        {
            // Initialize your window components here

            InitializeComponent();

            this.Load += UC_BDCInfo_Load;
            // When the read token is cancelled, the button caption goes back to "Read", so a stop
            // from SetStop also restores the caption.
            this.cancellationTokenSource.Token.Register(() =>
            {
                Renrano.Component.HelperWin.UpdateUI(this, () =>
                {
                    BtnRead.Text = "Read";
                });
            });
        }

        /// <summary>
        /// Returns true when a label name contains one of six fixed substrings. The set depends on
        /// whether the current device is WITXHU. For example, "lab_BatteryVolt" matches for any
        /// other device but not for WITXHU.
        /// </summary>
        private bool ActionGetControls(string arg)
        {
            var name = arg;
            var deviceName = ShinebusHelperMainUI.GetCurrentDevicename?.Invoke();
            var isMatch = false;
            // Only WITXHU uses the bus and electric-current names; every other device name falls
            // to the battery voltage, current and temperature set.
            if (deviceName == CommonHelper.CurrentDeviceName.WITXHU)
            {
                if (arg.Contains("NegativeBus") || name.Contains("PositiveBus") || name.Contains("UpElectric") || name.Contains("DownElectric") || name.Contains("BUS1Voltage") || name.Contains("BalanceElectric"))
                {
                    isMatch = true;
                }
            }
            else
            {
                if (arg.Contains("BatteryVolt") || name.Contains("BatteryCurr") || name.Contains("highTemp") || name.Contains("LowTemp") || name.Contains("SingleHighVolt") || name.Contains("SingleLowVolt"))
                {
                    isMatch = true;
                }
            }
            return isMatch;
        }

        /// <summary>
        /// Swallows mouse-wheel messages (0x20A, WM_MOUSEWHEEL) by returning true and lets every
        /// other message through.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg == 0x20A)          //如果是鼠标滚动消息   
            {
                return true;                //返回true 终止消息  
            }
            else
            {
                return false;           //返回false 转发消息  
            }
        }


        /// <summary>
        /// Any receive error from the downloader is shown to the user as the localized timeout
        /// text.
        /// </summary>
        private void OnReceivedError(ServerSerialPort.SerialPortSendModel serialPortSendModel, string obj)
        {
            HelpAction.OnReceiveDataAfterShowString?.Invoke(PubLangSer.Lang(Langs.Timeout) + "!");
        }

        /// <summary>
        /// 界面加载时初始化各PM面板
        /// </summary>
        private void UC_BDCInfo_Load(object sender, EventArgs e)
        {
            // These subscriptions are made on every Load and are not removed in the code shown;
            // incoming register data is routed to OnResolveParaData and errors to OnReceivedError.
            HelperUCBinding.GetUICustomUILabelName += ActionGetControls;
            downloader.OnReceivedListDataHandler += OnResolveParaData;
            downloader.OnReceivedErrorHandler += OnReceivedError;
            // User painting plus optimized double buffering reduces flicker while many labels are
            // updated from the read loop.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();

            // A stop raised through the base class resets the caption the same way as token
            // cancellation.
            this.ActionStop += () =>
            {
                Renrano.Component.HelperWin.UpdateUI(this, () =>
                {
                    BtnRead.Text = "Read";
                });
            };

            // This registers a second callback besides the constructor's; both only set the
            // caption to "Read", so firing twice has no further effect.
            if (!this.cancellationTokenSource.IsCancellationRequested)
            {
                this.cancellationTokenSource.Token.Register(() =>
                {
                    Renrano.Component.HelperWin.UpdateUI(this, () =>
                    {
                        BtnRead.Text = "Read";
                    });
                });
            }
            // Closes the manual gate so a read task cannot pass WaitOne until a Read click calls
            // Set.
            manual.Reset();

            // A fixed two-pixel first column added before any PM columns; SwitchPM_Click later
            // clears all column styles.
            var columnStyle = new ColumnStyle(SizeType.Absolute, 2);

            // An 80-pixel bar docked to the top of pl_BDCinfo; CreateToolStrip fills it and adds
            // it to the panel.
            plTop = new Panel();
            plTop.Height = 80;
            plTop.Dock = DockStyle.Top;
            // The table sits 30 pixels down inside a scrolling panel so its fixed size (later up
            // to 1800 by 2300) can be scrolled.
            pl_BDCinfo.Controls.Add(tablePanel);
            tablePanel.Location = new Point(0, 30);
            pl_BDCinfo.VerticalScroll.Visible = true;
            pl_BDCinfo.HorizontalScroll.Visible = true;
            pl_BDCinfo.AutoScroll = true;
            tablePanel.ColumnStyles.Add(columnStyle); // 加到表格布局
            tablePanel.Size = new Size(950, 2100);
            // The shared panel map is cleared so the three panels built below belong to this
            // instance; other code reaches the PM views through this map.
            CommonHelper.dicBdc.Clear();

            // Builds panels for PM1–PM3 up front, whatever the device reports. Each is keyed "1",
            // "2" or "3" and is shown only when its check box is ticked.
            for (int i = 1; i <= 3; i++)
            {
                var panel = new UC_BDCParaView(i, IstoReadBM)
                {
                    Dock = DockStyle.Fill,
                    Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
                };
                panel.Name = $"PM{i}";
                // When a panel changes BM page, the Read button is enabled again.
                panel.OnChangePageBM += () =>
                {
                    BtnRead.Enabled = true;
                };
                // The map was just cleared, so each key is added once; the check only guards
                // against a repeated key.
                if (!CommonHelper.dicBdc.ContainsKey(i.ToString()))
                {
                    CommonHelper.dicBdc.Add(i.ToString(), panel);
                }
            }

            // Must run after dicBdc is filled, because ticking the default check boxes in
            // CreateToolStrip fires SwitchPM_Click, which indexes dicBdc by the PM key.
            CreateToolStrip();
        }

        /// <summary>
        /// 创建菜单工具条三个菜单pm1 ...到 工具条
        /// </summary>
        private void CreateToolStrip()
        {
            // Builds the PM1–PM3 check boxes, the Read button and the status label in the top bar.
            // Each check box carries its PM number as a string Tag, which SwitchPM_Click converts
            // to the dictionary key.
            var menus = new List<string> { "1", "2", "3" };

            plTop.Dock = DockStyle.Top;
            // Check boxes are placed left to right from x=220 in 100-pixel steps: PM1 at 220, PM2
            // at 320, PM3 at 420.
            var start = 220;
            var deviceName = ShinebusHelperMainUI.GetCurrentDevicename?.Invoke();
            List<CheckBox> checkBoxes = new List<CheckBox>();
            foreach (var menu in menus)
            {
                var cb = new CheckBox
                {
                    Name = "Cb_" + menu,
                    Tag = menu,
                    Width = 56,
                    Height = 30,
                    Text = "PM" + menu,
                    Checked = false,
                };
                if (menu == "SafetyRegulationPara")
                {
                    cb.Checked = true;
                }

                cb.Location = new Point(start, 5);
                cb.Width = 100;
                // Wired before the default ticks below, so setting Checked runs SwitchPM_Click and
                // records the PM in DicRecordClickNumberOfPM.
                cb.CheckedChanged += SwitchPM_Click; ;
                plTop.Controls.Add(cb);
                start += 100;
                checkBoxes.Add(cb);
            }
            // For WITXHU all three PMs start ticked. For any other device only PM1 starts ticked.
            // Each tick rebuilds the layout once.
            if (deviceName == CommonHelper.CurrentDeviceName.WITXHU)
            {
                for (int i = 0; i < checkBoxes.Count; i++)
                {
                    CheckBox cb = checkBoxes[i];
                    cb.Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < checkBoxes.Count; i++)
                {
                    CheckBox cb = checkBoxes[i];
                    if (cb.Text == "PM1")
                        cb.Checked = true;
                }
            }
            // The button text doubles as the read state: StartRead_Click treats "Stop" as running
            // and any other text as idle.
            BtnRead = new Button()
            {
                Name = "TSB_Read",
                Width = 60,
                Height = 25,
                FlatStyle = FlatStyle.Flat,
                Text = "Read",
                BackColor = Color.FromArgb(20, 136, 255),
                ForeColor = Color.White,
            };
            lb_Read = new Label()
            {
                Name = "lb_Read",
                Width = 500,
                Text = "",
            };
            BtnRead.FlatAppearance.BorderSize = 0;
            BtnRead.Click += StartRead_Click;

            plTop.Controls.Add(BtnRead);
            plTop.Controls.Add(lb_Read);
            plTop.Name = "pl_top";
            // Placed to the right of PM3's box at x=420; the label after it later shows "PM: n"
            // once a 0xB8 reply arrives.
            BtnRead.Location = new Point(550, 5);
            lb_Read.Location = new Point(650, 10);

            // A null translation is shown as an empty label rather than throwing.
            lb_Read.Text = PubLangSer.Lang(Langs.NumberOfParallelCon) ?? "";
            pl_BDCinfo.Controls.Add(plTop);
        }

        /// <summary>
        /// 当收到数据后触发该函数进行处理
        /// </summary>
        /// <param name="arg1">数据列表</param>
        /// <param name="arg2">起始地址</param>
        /// <param name="arg3">指令信息</param>
        /// <param name="arg4">是否继续读取</param>
        private void OnResolveParaData(ServerSerialPort.SerialPortSendModel serialPortSendModel, List<int> arg1, ushort arg2, string arg3, bool arg4, string sRecvCode)
        {
            // Forwards only non-empty register lists to ResolveReceiveArrayData; any exception,
            // including a null list, is logged to the protocol log instead of reaching the
            // downloader.
            try
            {
                if (arg1.Count > 0)
                {
                    ResolveReceiveArrayData(arg1, arg2, arg3, sRecvCode);
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.ProtocolLog, 1);
            }
        }
        /// <summary>
        /// Requests BM data in blocks of three BMs. For each group it sends one 0x03 read starting
        /// at 0x1518 and one 0x04 read starting at 0x13D8, with the start stepped by 120 registers
        /// per group and a length argument of 125.
        /// </summary>
        private void SenderBMFunction(string addr)
        {
            try
            {
                // Parsing and reformatting drops leading zeros ("007" becomes "7"); a non-numeric
                // address throws and is logged by the catch below.
                addr = (int.Parse(addr)).ToString();
                for (int i = 0; i < BMCount; i++)
                {
                    // Only indices 0, 3, 6… send requests. With BMCount 5, i=0 reads from 0x1518
                    // and 0x13D8 and i=3 reads from 0x1590 and 0x1450.
                    int yu = i % 3;

                    if (yu == 0)
                    {
                        downloader.ReadArrayRegisterData(0x03, addr, (ushort)(0x1518 + (i / 3) * 120), "BM", 125);
                        downloader.ReadArrayRegisterData(0x04, addr, (ushort)(0x13D8 + (i / 3) * 120), "BM", 125);
                    }
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.ProtocolLog, 1);
            }

        }

        /// <summary>
        /// Sets isReadParallelCountSuccessful when PM Num has been recorded by a check box and the
        /// count stored for address dicNum is exactly "0". It never clears the flag;
        /// ResolveReceiveArrayData does that after a count reply is applied.
        /// </summary>
        void isReadBMCountSuccess(int Num, int dicNum)
        {
            // Both inner branches test the same thing, so the 3198/PMCount==1 case gives the same
            // result as any other address.
            if (DicRecordClickNumberOfPM.ContainsKey(Num) && CommonHelper.PMcountdic.ContainsKey(dicNum))
            {
                if (dicNum == 3198 && PMCount == 1)
                {
                    if (CommonHelper.PMcountdic[dicNum] == "0")
                        isReadParallelCountSuccessful = true;
                }
                else
                {
                    if (CommonHelper.PMcountdic[dicNum] == "0")
                        isReadParallelCountSuccessful = true;
                }
            }

        }

        /// <summary>
        /// PM通用信息加上其起始地址
        /// </summary>
        public int PMInterior { get => pminterioradd; set => pminterioradd = value; }
        /// <summary>
        /// PM系统信息加上起始地址
        /// </summary>
        public int PMSystem { get => pmsystem; set => pmsystem = value; }

        /// <summary>
        /// Rebuilds CommonHelper.DicPMlst, which maps register keys to the model, view model and
        /// view of each PM panel. It reflects over each panel's PMModels properties that carry
        /// UIHelpAttribute and looks up their CSV definition in lstRTUModel. It then shifts the CSV
        /// address into PM i's register window. PMCount must not exceed 3, because dicBdc only has
        /// keys "1"–"3".
        /// </summary>
        private void InitialPMProperty(int PMCount)
        {
            //动态加载多路PM，为了能实现多路PM界面多显示，基本地址加上一个偏移
            int PMSystemRange = 0;//PM系统信息的偏移地址
            int PMInteriorRange = 0;//PM通用信息的偏移量地址
            // Every key is rebuilt from scratch, so entries of PMs beyond the new count disappear.
            CommonHelper.DicPMlst.Clear();
            for (int i = 1; i <= PMCount; i++)
            {

                // With several PMs, PM i's system block is offset by (i-1)*40 and its interior
                // block by (i-1)*108 from whatever bases PMSystem and PMInterior currently hold.
                if (PMCount != 1)
                {
                    //PM系统信息从5000开始，每一组数据整体偏移量为（I-1）*40
                    PMSystemRange = (i - 1) * 40;//PM通用信息从4008开始，每一组数据整体偏移量为(I -1)*108
                    PMInteriorRange = (i - 1) * 108;
                }
                else
                {
                    // With a single PM the bases equal the CSV reference addresses (3165 and
                    // 3085), so the offset sum below leaves the CSV address unchanged.
                    PMInterior = 3165;
                    PMSystem = 3085;
                }
                // The same PMModels instance is stored in each tuple below, so decoded values and
                // views stay tied to that panel.
                var pps = CommonHelper.dicBdc[i.ToString()].uC_PMPara.PMModels.GetType().GetProperties();//获取所有属性
                Array.ForEach(pps, p =>
                {
                    var attribute = p.GetCustomAttribute<UIHelpAttribute>();
                    if (attribute != null)
                    {
                        // A property is mapped only when the CSV row's Name, Funtion and PraName
                        // match the attribute title, group and property name after trimming;
                        // properties without a match get no key.
                        var model = CommonHelper.lstRTUModel.Find(o => o.Name.Trim() == attribute.Title.Trim() && o.Funtion.Trim() == attribute.group.Trim() && o.PraName.Trim() == p.Name);
                        //将地址作加上偏移后形成新的地址
                        if (model != null)
                        {
                            // Works on a copy so the address rewriting below does not change the
                            // shared lstRTUModel row's StartAddress.
                            CSVFileFormatModel m1 = new CSVFileFormatModel()
                            {
                                Funtion = model.Funtion,
                                Name = model.Name,
                                StartAddress = model.StartAddress,
                                Ratio = model.Ratio,
                                Type = model.Type,
                                Count = model.Count,
                                PraName = model.PraName,
                                Unit = model.Unit,
                                EnTitle = model.EnTitle,
                            };
                            // The attribute takes the CSV unit, so the unit follows the CSV
                            // definition.
                            attribute.Unit = m1.Unit;
                            if (m1 is CSVFileFormatModel)
                            {
                                //加上PM偏移量之后形成新的地址
                                if (model.StartAddress == null)
                                {
                                    // A missing CSV address becomes 999999999 so the int.Parse
                                    // calls succeed; the resulting key lies far above any register
                                    // index the receive path compares against.
                                    model.StartAddress = 999999999.ToString();
                                }
                                if (m1.Funtion.Contains("PM系统信息"))
                                {
                                    // Example: PMSystem 5000, PM 2 of 3 (offset 40), CSV address
                                    // 3090 gives 5000+40+3090-3085 = 5045, stored as "5045_03".
                                    m1.StartAddress = (PMSystem + PMSystemRange + int.Parse(model.StartAddress.Trim()) - 3085).ToString() + "_03";
                                }
                                else
                                {
                                    // Addresses 3125 and 3129 keep their CSV value for every PM,
                                    // so all PMs map them to the same register; the read loop
                                    // requests 3125 directly.
                                    if (int.Parse(model.StartAddress.Trim()) == 3125 || int.Parse(model.StartAddress.Trim()) == 3129)
                                    {
                                        m1.StartAddress = $"{int.Parse(model.StartAddress.Trim())}_04";
                                    }
                                    else
                                        m1.StartAddress = (PMInterior + PMInteriorRange + int.Parse(model.StartAddress.Trim()) - 3165).ToString() + "_04";
                                }
                                // A second suffix is appended, so keys look like "5045_03_03" or
                                // "4229_04_04"; the receive path compares only the first two '_'
                                // segments.
                                if (m1.Funtion.Contains("PM系统信息"))
                                {
                                    m1.StartAddress = m1.StartAddress + "_03";
                                    // 3163 is tested on the unshifted CSV address and replaced
                                    // outright, so PM system entries at 3163 key as "3163_04_04"
                                    // regardless of PM number.
                                    if (int.Parse(model.StartAddress.Trim()) == 3163)
                                    {
                                        m1.StartAddress = $"{int.Parse(model.StartAddress.Trim())}_04_04";
                                    }
                                }
                                else
                                {
                                    m1.StartAddress = m1.StartAddress + "_04";
                                }

                                // The key ends with Count, PraName and the PM number, so one
                                // register can map to several properties and to several PMs
                                // without collisions.
                                var keyMatch = $"{m1.StartAddress}_{m1.Count}_{m1.PraName}_{i}";
                                if (!CommonHelper.DicPMlst.ContainsKey(keyMatch))
                                {
                                    CommonHelper.DicPMlst.Add(keyMatch, new Tuple<CSVFileFormatModel, VM_PMModelcs, UC_PMParaView>(m1, CommonHelper.dicBdc[i.ToString()].uC_PMPara.PMModels, CommonHelper.dicBdc[i.ToString()].uC_PMPara));
                                }
                            }
                        }
                    }
                });
            }
        }

        /// <summary>
        /// 确保串口已打开
        /// </summary>
        private void SendAllDataFunction(string addr)
        {

            // Opens the serial port held under this downloader's name if it is not connected; the
            // address argument is not used, and open failures are only logged.
            try
            {
                if (!ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)
                    ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.openSerial();
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.ProtocolLog, 1);
            }
        }


        /// <summary>
        /// 解析BM，和PM通讯协议数据
        /// </summary>
        /// <param name="redata"></param>
        /// <param name="firstadd"></param>
        /// <param name="str"></param>
        private bool ResolveReceiveArrayData(List<int> redata, ushort firstadd, string str, string sRecvCode)
        {
            // Decodes one reply frame. redata holds register values followed by five trailing
            // entries that are dropped. firstadd is the first register address, str is the request
            // tag, and sRecvCode must equal the second segment of a map key. Each index i stands
            // for register firstadd+i. Parallel-count, 0xB8 and 0xC1A frames also update state,
            // and any mapped BM or PM entries at that register are decoded and pushed to the
            // views. Returns false when an exception escapes.
            try
            {

                if (str != "" && redata.Count > 0)
                {
                    // Removes the last five entries before the loop; a list shorter than five
                    // throws here and is logged by the outer catch, which returns false.
                    redata.RemoveRange(redata.Count - 5, 5);
                    for (int i = 0; i < redata.Count; i++) //连续的地址，所以一次解析多个数据，数据长度dt内的字节个数
                    {
                        // Frames that start at one of the four parallel-count addresses report how
                        // many BMs hang under a PM, in redata[0].
                        if (firstadd == CommonHelper.ParallelCount.First || firstadd == CommonHelper.ParallelCount.Sec || firstadd == CommonHelper.ParallelCount.Third || firstadd == CommonHelper.ParallelCount.Fourth)
                        {
                            // The first reply for an address inserts its count; later replies for
                            // the same address update it below only when a matching "_04" key
                            // exists.
                            if (!ShineBus.Model.CommonHelper.PMcountdic.ContainsKey(firstadd))
                            {
                                ShineBus.Model.CommonHelper.PMcountdic.Add(firstadd, redata[0].ToString());
                            }
                            var tempfirstadd = firstadd;
                            var sendername = string.Format("{0}", tempfirstadd) + "_04";
                            // The match is a substring search, so "4149_04" also matches longer
                            // addresses that contain it, such as "14149_04_04".
                            var dic = ShineBus.Model.CommonHelper.DicPMlst.Keys.ToList().FindAll(o => o.Contains(sendername));
                            if (dic.Count > 0)
                            {
                                var item = redata[0];
                                var temp = item.ToString();
                                if (temp != "")
                                {
                                    if (ShineBus.Model.CommonHelper.PMcountdic.ContainsKey(tempfirstadd))
                                    {
                                        ShineBus.Model.CommonHelper.PMcountdic[tempfirstadd] = temp;
                                        // BMCount is the sum of all stored counts. For example,
                                        // PMcountdic {First:"2", 4149:"3"} gives BMCount 5. A
                                        // non-numeric value throws and is logged by the outer
                                        // catch.
                                        BMCount = 0;
                                        if (ShineBus.Model.CommonHelper.PMcountdic.Count > 0)
                                        {
                                            foreach (var citem in ShineBus.Model.CommonHelper.PMcountdic)
                                            {
                                                BMCount += int.Parse(citem.Value);
                                            }
                                        }

                                        // The first time any BMs are found, the port's pending
                                        // queue is cleared once; initialBMCount keeps this from
                                        // repeating.
                                        if (BMCount > 0 && !initialBMCount)
                                        {
                                            ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].Clear();
                                            initialBMCount = true;
                                        }
                                        // Clears the flag so the loop re-sends count requests only
                                        // after isReadBMCountSuccess sees a "0" again; returning
                                        // here skips the rest of this frame.
                                        isReadParallelCountSuccessful = false;
                                        return true;

                                    }
                                }
                            }

                        }
                        // A 0xB8 frame carries the PM count in redata[0] and the BM count in
                        // redata[1]; the checks run on every index but only read those two
                        // entries.
                        if (firstadd == 0xB8)
                        {
                            tempPMCount = redata[0];
                            BMCount = redata[1];
                            // A reported 0 is treated as one PM, so the single-PM address bases
                            // apply.
                            if (redata[0] == 1 || redata[0] == 0) tempPMCount = 1;
                            // Counts above 3 are ignored and PMCount keeps its value, since only
                            // three panels exist. Example: a frame reporting 2 with PMCount 99
                            // rebuilds the map for two PMs and shows "PM: 2".
                            if (tempPMCount <= 3)
                            {
                                if (PMCount != tempPMCount)
                                {
                                    InitialPMProperty(tempPMCount);
                                    PMCount = tempPMCount;
                                    ShinebusHelpWin.UpdateUI(this, () =>
                                    {
                                        lb_Read.Text = $"PM: {PMCount}";
                                    });
                                }
                            }
                        }
                        // The value at 0xC1A picks the scale: any value in the fixed list selects
                        // ratio 100 for the voltage entries below, and any other value selects
                        // ratio 10.
                        if (firstadd == 0xC1A)
                        {
                            var sumPower = redata[0];

                            var re = new List<int>() { 0, 40000, 12001, 12011, 12041, 12061, 12061 };
                            if (re.Contains(sumPower))
                                UseNewScale = false;
                            else
                            {
                                UseNewScale = true;
                            }
                        }
                        // A key matches index i when its first '_' segment equals firstadd+i and
                        // its second equals sRecvCode (null treated as ""); keys of five
                        // characters or fewer are skipped.
                        var listbm = CommonHelper.DicBMlst.Keys.ToList().FindAll(o => { if (o.Length > 5) return (o.Split('_')[0].ToString() == (i + firstadd).ToString().Trim()) && (o.Split('_')[1].ToString() == (sRecvCode ?? "")); else return false; });
                        var listpm = CommonHelper.DicPMlst.Keys.ToList().FindAll(o => { if (o.Length > 5) return (o.Split('_')[0].ToString() == (i + firstadd).ToString().Trim()) && (o.Split('_')[1].ToString() == (sRecvCode ?? "")); else return false; });
                        // BM entries take precedence: PM entries at the same register are decoded
                        // only when no BM key matched.
                        if (listbm.Count > 0 && listbm != null)
                        {
                            try
                            {
                                for (int j = 0; j < listbm.Count; j++)
                                {
                                    // Each tuple holds the CSV row, the BM view model whose
                                    // property is set by reflection, and the view whose labels are
                                    // updated.
                                    var p = CommonHelper.DicBMlst[listbm[j]];
                                    CSVFileFormatModel BDCModelBM = p.Item1;
                                    VM_BMModel VmModelBM = p.Item2;
                                    UC_BMParaView UC_BM = p.Item3;
                                    string content = ""; // string 要初始化，否则下面循环不能赋值为空
                                    ReadType type = ReadType.NotResolve;
                                    // Types whose text does not parse as ReadType are skipped, and
                                    // no view update is made for them.
                                    if (Enum.TryParse(BDCModelBM.Type, out type))
                                    {
                                        switch (type)
                                        {
                                            case ReadType.Molo32:
                                                // Uses registers i and i+1; at the last index the
                                                // read past the end throws, and the catch logs it
                                                // and returns false for the frame.
                                                content = ShinebusResolveHelper.read32((int)BDCModelBM.Ratio, (ushort)redata[i], (ushort)redata[i + 1]);
                                                break;
                                            case ReadType.ConntrolCode:
                                                content = ShinebusResolveHelper.readResolveBite((int)BDCModelBM.Ratio, redata[i]);
                                                break;
                                            case ReadType.Hex8:
                                                content = ShinebusResolveHelper.readHigh8((int)BDCModelBM.Ratio, redata[i]);
                                                break;
                                            case ReadType.Low8:
                                                content = ShinebusResolveHelper.ReadLow8(BDCModelBM.Ratio, redata[i]);
                                                break;
                                            case ReadType.ResolveMultiplying://乘0.1的值
                                                // Current and charge/discharge power names go
                                                // through GetUshortRegister with the raw value cast
                                                // to short; other names use readResolveA02.
                                                if (BDCModelBM.Name.Contains("电流") || BDCModelBM.Name.Contains("充放电功率"))
                                                {
                                                    content = UIHelperModbusCommon.GetUshortRegister(BDCModelBM.Ratio, (short)redata[i]);
                                                }
                                                else
                                                {
                                                    content = ShinebusResolveHelper.readResolveA02(BDCModelBM.Ratio, redata[i]);
                                                }
                                                // The work-mode number is swapped for its text from
                                                // the "BM工作模式" data source when a text exists;
                                                // otherwise the numeric text stays.
                                                if (BDCModelBM.Name == "工作模式")
                                                {
                                                    var mode = Renrano.Core.DataModel.ControlCmdData.GetDataSource(content, "BM工作模式");
                                                    if (!string.IsNullOrEmpty(mode))
                                                    {
                                                        content = mode;
                                                    }
                                                }
                                                break;
                                            case ReadType.ResolveSertRatio:
                                                content = ShinebusResolveHelper.readResolveA(Convert.ToInt16(BDCModelBM.StartAddress), BDCModelBM.Ratio, redata[i]);
                                                break;
                                            case ReadType.GetHigh4:
                                                {
                                                    var restrl4 = ShinebusResolveHelper.gethigh4(redata[i], BDCModelBM.Count);
                                                    content = restrl4.ToString();
                                                }
                                                break;
                                            case ReadType.Get16Low5:
                                                {
                                                    content = ShinebusResolveHelper.getLow5(redata[i], BDCModelBM.Count).ToString();
                                                }
                                                break;
                                            case ReadType.GetLow4:
                                                {
                                                    var restrl5 = ShinebusResolveHelper.getLow4(redata[i], BDCModelBM.Count);
                                                    content = restrl5.ToString();
                                                }
                                                break;
                                            case ReadType.ResolveSert:
                                                content = ShinebusResolveHelper.readResolve1000(Convert.ToInt16(BDCModelBM.StartAddress), redata[i]);
                                                break;
                                            case ReadType.ReadReadMoloWith10://乘0.1的值普通数据转16进制转10进制
                                                content = ShinebusResolveHelper.readElectricalEnergy(BDCModelBM.Ratio, redata[i]);
                                                break;
                                            case ReadType.Low16BitToString:    // 序列号+version，比如00005、LC02
                                                // Copies Count consecutive registers starting at i;
                                                // a Count reaching past the frame throws and the
                                                // frame is abandoned by the catch.
                                                int[] redata1 = new int[BDCModelBM.Count];
                                                int indx = i;
                                                for (int a = 0; a < BDCModelBM.Count; a++)
                                                {
                                                    redata1[a] = redata[indx];
                                                    indx++;
                                                }
                                                content = ShinebusResolveHelper.readStr(redata1, BDCModelBM.Count);  //16位到8位字符串解析
                                                break;
                                        }
                                        // The label prefix is the English title when the
                                        // configured language is "EN", otherwise the CSV name; a
                                        // non-empty unit is appended to the value after two
                                        // spaces.
                                        string add = "";
                                        //设置转换+单位
                                        if (BDCModelBM.Unit != null && !string.IsNullOrEmpty(BDCModelBM.Unit))
                                            content = content + "  " + BDCModelBM.Unit;
                                        else
                                            content = content ?? "";
                                        if (ConfigFileModify.GetConfigFileModel().Language == "EN")
                                        {
                                            add += BDCModelBM.EnTitle.Trim() + ":";
                                        }
                                        else
                                        {
                                            add += BDCModelBM.Name.Trim() + ":";
                                        }
                                        //修改值
                                        if (this.IsHandleCreated)
                                        {
                                            // Runs on the UI thread and only after the window
                                            // handle exists, so frames received before the control
                                            // is shown are decoded but not displayed.
                                            this.BeginInvoke(new Action(() =>
                                            {
                                                var ctrlName = BDCModelBM.PraName;
                                                // The property named by PraName on VM_BMModel
                                                // receives the decoded text; a PraName with no such
                                                // property makes GetProperty return null and the
                                                // update fails inside the invoked action.
                                                var v = typeof(VM_BMModel).GetProperty(ctrlName);
                                                var gData = (string)v.GetValue(VmModelBM);
                                                v.SetValue(VmModelBM, content);
                                                EnumControls(UC_BM, BDCModelBM.PraName, content, add);

                                            }));
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                DuiHelperLog.WriteErrorLog(ex, LogType.ProtocolLog, 1);
                                return false;
                            }

                        }
                        else if (listpm.Count > 0 && listpm != null)
                        {
                            // The PM path decodes like the BM path but writes straight into the
                            // view labels, and exceptions here are logged without ending the
                            // method.
                            try
                            {

                                for (int j = 0; j < listpm.Count; j++)
                                {
                                    var p = CommonHelper.DicPMlst[listpm[j]];
                                    CSVFileFormatModel BDCPMModel = p.Item1;
                                    VM_PMModelcs VMModel = p.Item2;
                                    UC_PMParaView UCPM = p.Item3;
                                    string content = ""; // string 要初始化，否则下面循环不能赋值为空

                                    ReadType type = ReadType.NotResolve;
                                    // These four quantities get their ratio from the scale chosen
                                    // by the 0xC1A reply, and the ratio is written back into the
                                    // shared CSV row in DicPMlst.
                                    if (BDCPMModel.Name.Contains("平衡电感电流") || BDCPMModel.Name.Contains("BUS1电压") || BDCPMModel.Name.Contains("BUS2电压") || BDCPMModel.Name.Contains("CV电压"))
                                    {
                                        if (UseNewScale)
                                        {
                                            BDCPMModel.Ratio = 10.0;
                                        }
                                        else
                                            BDCPMModel.Ratio = 100.0;
                                    }

                                    if (Enum.TryParse(BDCPMModel.Type, out type))
                                    {
                                        switch (type)
                                        {
                                            case ReadType.Molo32:
                                                content = ShinebusResolveHelper.read32((int)BDCPMModel.Ratio, (ushort)redata[i], (ushort)redata[i + 1]);
                                                break;
                                            case ReadType.ConntrolCode:
                                                content = ShinebusResolveHelper.readResolveBite((int)BDCPMModel.Ratio, redata[i]);
                                                break;
                                            case ReadType.Hex8:
                                                content = ShinebusResolveHelper.readHigh8((int)BDCPMModel.Ratio, redata[i]);
                                                // For the work-mode entry, 1 and 2 become charge and
                                                // discharge text; other values keep the number.
                                                if (BDCPMModel.Name == "工作模式")
                                                {
                                                    int temp = int.Parse(content);
                                                    switch (temp)
                                                    {
                                                        case 1:
                                                            content = "充电";

                                                            break;
                                                        case 2:
                                                            content = "放电";

                                                            break;
                                                    }
                                                }
                                                break;
                                            case ReadType.Low8:
                                                content = ShinebusResolveHelper.ReadLow8(BDCPMModel.Ratio, redata[i]);
                                                // For the state-machine entry, values 0–3 become
                                                // standby, running, fault and upgrade text; other
                                                // values stay numeric.
                                                if (BDCPMModel.Name == "状态机")
                                                {
                                                    int temp = int.Parse(content);
                                                    switch (temp)
                                                    {
                                                        case 0:
                                                            content = "待机";

                                                            break;
                                                        case 1:
                                                            content = "正常运行";

                                                            break;
                                                        case 2:
                                                            content = "故障";

                                                            break;
                                                        case 3:
                                                            content = "升级";

                                                            break;
                                                    }
                                                }

                                                break;
                                            case ReadType.ResolveMultiplying://乘0.1的值
                                                content = ShinebusResolveHelper.readResolveA02(BDCPMModel.Ratio, redata[i]);
                                                // BUS1 voltage is recomputed as the unsigned
                                                // register over the ratio. For example, raw 2345
                                                // gives 23.45 at ratio 100 and 234.5 at ratio 10.
                                                if (BDCPMModel.Name == "BUS1电压")
                                                {
                                                    content = ((ushort)redata[i] / BDCPMModel.Ratio).ToString();
                                                }
                                                break;
                                            case ReadType.ResolveSertRatio:
                                                content = ShinebusResolveHelper.readResolveA(Convert.ToInt16(BDCPMModel.StartAddress), BDCPMModel.Ratio, redata[i]);
                                                break;
                                            case ReadType.GetHigh4:
                                                {
                                                    var restrl4 = ShinebusResolveHelper.gethigh4(redata[i], BDCPMModel.Count);
                                                    content = restrl4.ToString();
                                                }
                                                break;
                                            case ReadType.Get16Low5:
                                                {
                                                    content = ShinebusResolveHelper.getLow5(redata[i], BDCPMModel.Count).ToString();

                                                }
                                                break;
                                            case ReadType.GetLow4:
                                                {
                                                    var restrl5 = ShinebusResolveHelper.getLow4(redata[i], BDCPMModel.Count);
                                                    content = restrl5.ToString();
                                                }
                                                break;
                                            case ReadType.ResolveSert:
                                                content = ShinebusResolveHelper.readResolve1000(Convert.ToInt16(BDCPMModel.StartAddress), redata[i]);
                                                break;
                                            case ReadType.ReadReadMoloWith10:
                                                content = ShinebusResolveHelper.readElectricalEnergy(BDCPMModel.Ratio, redata[i]);
                                                break;
                                            case ReadType.Low16BitToString:    // 序列号+version，比如00005、LC02
                                                int[] redata1 = new int[BDCPMModel.Count];
                                                int indx = i;
                                                for (int a = 0; a < BDCPMModel.Count; a++)
                                                {
                                                    redata1[a] = redata[indx];
                                                    indx++;
                                                }
                                                content = ShinebusResolveHelper.readStr(redata1, BDCPMModel.Count);  //16位到8位字符串解析
                                                break;
                                            case ReadType.ReadLow16bitPackMax16bit:
                                                // Copies Count registers from index i and lets
                                                // read16HL join them into a '-' separated string of
                                                // numbers.
                                                int[] redata2 = new int[BDCPMModel.Count];
                                                int index = i;
                                                for (int c = 0; c < BDCPMModel.Count; c++)
                                                {
                                                    redata2[c] = redata[index];
                                                    index++;
                                                }
                                                content = ShinebusResolveHelper.read16HL(redata2, BDCPMModel.Count);
                                                var ss = content.Split('-');
                                                // Each number is written as eight hex digits and its
                                                // last three are kept, losing a leading '0'. The
                                                // result is prefixed with the character at the same
                                                // index of the eight-character head string. A ninth
                                                // segment would throw on head and end the frame in
                                                // the catch.
                                                if (BDCPMModel.Name == "Model号")
                                                {
                                                    var head = $"SBDTPUM ";
                                                    string des = "";
                                                    for (int j1 = 0; j1 < ss.Length; j1++)
                                                    {
                                                        var item = ss[j1];
                                                        int restrl = int.Parse(item.ToString());
                                                        // Example: segment "26" gives "0000001A", then
                                                        // "01A", then "1A", prefixed with head[0] to give
                                                        // "S1A".
                                                        var temp1 = restrl.ToString("X8").Substring(5, 3);
                                                        if (temp1.Length > 0 && temp1[0] == '0') temp1 = temp1.Substring(1, 2);
                                                        des += string.Format("{0}{1}", head[j1], temp1);
                                                    }

                                                    // Spaces are removed, which also drops the blank
                                                    // eighth head character from the result.
                                                    content = des.Replace(" ", "");


                                                }
                                                break;
                                        }

                                        string ds = "地址:" + string.Format("{0}", firstadd + i);
                                        string add = "";
                                        string trueadd = " " + BDCPMModel.Name + ds;
                                        // In both language settings the label prefix is the mapped
                                        // address key, such as "4229_04_04:".
                                        if (ConfigFileModify.GetConfigFileModel().Language == "EN")
                                        {
                                            add += BDCPMModel.StartAddress.Trim() + ":";
                                        }
                                        else
                                        {
                                            add += BDCPMModel.StartAddress.Trim() + ":";
                                        }
                                        //设置转换+单位
                                        if (BDCPMModel.Unit != null && !string.IsNullOrEmpty(BDCPMModel.Unit))
                                            content = content + "  " + BDCPMModel.Unit;
                                        else
                                            content = content ?? "";
                                        // Labels are found by name inside the PM view that owns
                                        // this key.
                                        HelperWin.UpdateUI(this, () =>
                                        {
                                            EnumControls(UCPM, BDCPMModel.PraName, content, add);
                                        });

                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                DuiHelperLog.WriteErrorLog(ex, LogType.ProtocolLog, 1);
                            }
                        }
                    }
                }
                // Reached for frames that were fully processed or had no tag or values; a true
                // result does not mean any key matched.
                return true;
            }

            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.ProtocolLog, 1);
                return false;
            }
        }

        /// <summary>
        /// Adds the 0x02000000 extended style (WS_EX_COMPOSITED), so the control and its children
        /// are painted together with double buffering.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x02000000;
                return cp;
            }
        }
        /// <summary>
        /// Walks the control tree under container depth-first. A label named "tlab_" + ctrlName
        /// gets the value text, and a label named "lab_" + ctrlName gets the prefix text. Every
        /// child is visited, so several labels with the same name all change.
        /// </summary>
        private void EnumControls(Control container, string ctrlName, string content, string add)
        {
            foreach (Control c in container.Controls)
            {
                if (c is Label)
                {
                    var l = c as Label;
                    // The label "tlab_LLCElectric" is always set to "A" on every pass, whatever
                    // key is being updated.
                    if (l.Name == "tlab_LLCElectric")
                    {
                        l.Text = "A";
                    }
                    else
                    {
                        if (l.Name == "tlab_" + ctrlName)
                        {
                            l.Text = content;
                        }
                        if (l.Name == "lab_" + ctrlName)
                        {
                            l.Text = add;
                        }
                    }
                }
                // UIComp children are only written to debug output by name.
                if (c is UIComp)
                {
                    Debug.WriteLine(c.Name);
                }
                // This test is inside the loop over container.Controls, so it is always true there
                // and every child is recursed into.
                if (container.Controls.Count > 0)
                {
                    EnumControls(c, ctrlName, content, add);
                }
            }
        }
        /// <summary>
        /// Runs on each PM check box change. It records the box's state, resets the parallel-count
        /// table to zeroes for PM1 and each checked PM, and rebuilds the table with one column per
        /// checked PM.
        /// </summary>
        private void SwitchPM_Click(object sender, EventArgs e)
        {
            var pmCb = sender as CheckBox;
            if (pmCb != null) // PM1，PM2，PM3
            {
                // Forces the next loop pass to send the parallel-count requests after the
                // selection changes.
                isReadParallelCountSuccessful = true;
                int key = Convert.ToInt32(pmCb.Tag);

                // A new key is added when ticked; an existing key is overwritten, and an unticked
                // new key is added with false by the indexer.
                if (!DicRecordClickNumberOfPM.ContainsKey(key) && pmCb.Checked)
                {
                    DicRecordClickNumberOfPM.Add(key, pmCb.Checked);
                }
                else
                    DicRecordClickNumberOfPM[key] = pmCb.Checked;
                if (DicRecordClickNumberOfPM.Count > 0)
                {
                    // The count table is rebuilt with "0" values, so BMCount is only right again
                    // once fresh count replies arrive.
                    CommonHelper.PMcountdic.Clear();
                    CommonHelper.PMcountdic.Add(CommonHelper.ParallelCount.First, "0");
                    foreach (var item in DicRecordClickNumberOfPM)
                    {
                        if (item.Value)
                        {
                            if (item.Key != 1)
                            {
                                // A checked PM k other than 1 gets a count entry at 4008 +
                                // 108*(k-1) + 33: 4149 for PM2 and 4257 for PM3.
                                short SetAddress = (short)(4008 + (108 * (item.Key - 1)));
                                int temOne = SetAddress + 33;
                                CommonHelper.PMcountdic.Add(temOne, "0");
                            }
                        }
                    }

                }
            }

            // Removing the panels from the table does not dispose them; they stay in dicBdc and
            // are added again below.
            tablePanel.Controls.Clear();
            tablePanel.ColumnStyles.Clear();
            int tempCount = 0;
            var deviceName = ShinebusHelperMainUI.GetCurrentDevicename?.Invoke();
            foreach (var item in DicRecordClickNumberOfPM.Keys)
            {
                // The count is recomputed on every key but gives the same result each time, since
                // the values do not change within this loop.
                CheckedPMCount = 0;
                foreach (var item1 in DicRecordClickNumberOfPM.Values)
                {
                    if (item1)//true
                    {
                        CheckedPMCount++;
                    }
                }
                // Checked PMs take consecutive columns in key order, so with PM1 unticked and PM2,
                // PM3 ticked, PM2 goes to column 0 and PM3 to column 1.
                if (DicRecordClickNumberOfPM[item])
                {
                    int len = 0;
                    if (deviceName == CommonHelper.CurrentDeviceName.WITXHU)
                        len = 1200;
                    else
                        len = 2300;
                    tablePanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100)); // 加到表格布局
                    tablePanel.Controls.Add(CommonHelper.dicBdc[item.ToString()], tempCount, 0);
                    CommonHelper.dicBdc[item.ToString()].Dock = DockStyle.Fill;
                    CommonHelper.dicBdc[item.ToString()].BDCParaGroupName = $"PM{item}";
                    // One PM uses a 900-wide table with a 400 panel setting, two use 1800 with
                    // 400, and three use 1800 with 600; height is 1200 for WITXHU and 2300
                    // otherwise.
                    if (CheckedPMCount == 1)// 选中的PM个数 1
                    {
                        CommonHelper.dicBdc[item.ToString()].ChangeTablePanelSize(400);
                        tablePanel.Size = new Size(900, len);
                    }
                    else if (CheckedPMCount == 2)// 选中的PM个数 2
                    {
                        CommonHelper.dicBdc[item.ToString()].ChangeTablePanelSize(400);
                        tablePanel.Size = new Size(1800, len);
                    }
                    else if (CheckedPMCount == 3)// 选中的PM个数 3
                    {
                        CommonHelper.dicBdc[item.ToString()].ChangeTablePanelSize(600);
                        tablePanel.Size = new Size(1800, len);
                    }
                    tempCount++;
                }
            }
            // For WITXHU an empty panel spanning three columns fills a second row.
            if (deviceName == CommonHelper.CurrentDeviceName.WITXHU)
            {
                tablePanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100)); // 加到表格布局
                var FillPanel = new Panel();
                tablePanel.Controls.Add(FillPanel, 0, 1);
                tablePanel.SetColumnSpan(FillPanel, 3);
            }

        }

        /// <summary>
        /// Toggles the read loop by the button caption. "Stop" closes the gate, closes the port and
        /// cancels the token. Otherwise it starts a long-running task that polls the device every
        /// 100 ms plus request time, then opens the gate and the port. Exceptions here are
        /// swallowed.
        /// </summary>
        private void StartRead_Click(object sender, EventArgs e)
        {
            try
            {
                var btn = sender as Button;
                // The caption is the only running flag; a second Read click while running would
                // show "Stop" and stop instead of starting another task.
                if (btn.Text == "Stop")
                {

                    btn.Text = "Read";
                    // Closing the gate makes a running loop block at WaitOne; the cancellation
                    // below then ends it when it wakes.
                    manual.Reset();
                    if (ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)
                    {
                        ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.closeSerial();
                    }
                    // Cancelling runs the registered callbacks, which set the caption back to
                    // "Read" through the UI helper.
                    if (!cancellationTokenSource.IsCancellationRequested)
                    {
                        cancellationTokenSource.Cancel();
                        cancellationTokenSource.Dispose();
                        if (cancellationTokenSource.Token.IsCancellationRequested)
                            cancellationTokenSource.Token.ThrowIfCancellationRequested();
                    }
                }
                else
                {
                    btn.Text = "Stop";
                    // After a stop or SetStop the old source is cancelled, so a new one is made
                    // with a fresh caption callback; otherwise the current source is reused.
                    if (this.cancellationTokenSource.IsCancellationRequested)
                    {
                        this.cancellationTokenSource = new CancellationTokenSource();
                        cancellationTokenSource.Token.Register(() =>
                        {
                            Renrano.Component.HelperWin.UpdateUI(this, () =>
                            {
                                btn.Text = "Read";
                            });
                        });
                    }
                    var loopToken = cancellationTokenSource.Token;
                    // The token is captured once, so a later Stop cancels exactly this task's
                    // source.
                    var task1 = Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            while (true)
                            {
                                // More than 2000 queued items on this port are dropped before each
                                // pass so stale requests do not build up.
                                while (ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].getCount() > 2000)
                                {
                                    ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].Clear();
                                }
                                // Throws OperationCanceledException, which the empty outer catch
                                // turns into a normal end of the task.
                                if (loopToken.IsCancellationRequested)
                                    loopToken.ThrowIfCancellationRequested();
                                DateTime nowTime = DateTime.Now;
                                string commicationaddress = CommonHelper.DeviceAdd;
                                // Blocks here while the gate is reset, for example during the gap
                                // before manual.Set below runs.
                                manual.WaitOne();
                                try
                                {
                                    // Every pass first asks for the 0xB8 block, whose reply sets
                                    // PMCount and BMCount in ResolveReceiveArrayData.
                                    downloader.ReadArrayRegisterData(0x03, commicationaddress, 0xB8, "PM", 125);
                                    if (tempPMCount != 99)
                                    {
                                        // Indexed by PM key minus one, so keys must stay within
                                        // 1–3.
                                        ushort[] PMSystemAddress = new ushort[3];
                                        ushort[] PMInteriorAddress = new ushort[3];
                                        //发送并行台数
                                        isReadBMCountSuccess(1, CommonHelper.ParallelCount.First);
                                        // Each call may set isReadParallelCountSuccessful when the
                                        // stored count for that PM is "0", which marks the counts
                                        // as still to be read.
                                        isReadBMCountSuccess(2, CommonHelper.ParallelCount.Sec);
                                        isReadBMCountSuccess(3, CommonHelper.ParallelCount.Third);
                                        isReadBMCountSuccess(1, 3198);

                                        // One PM reads its count at Fourth; several PMs read
                                        // First, wait two seconds, then read Sec and Third only
                                        // for PM2 and PM3 when ticked.
                                        if (isReadParallelCountSuccessful)
                                        {
                                            if (PMCount == 1)
                                            {
                                                downloader.ReadArrayRegisterData(0x04, commicationaddress, CommonHelper.ParallelCount.Fourth, "PM", 125);
                                            }
                                            else
                                            {
                                                downloader.ReadArrayRegisterData(0x04, commicationaddress, CommonHelper.ParallelCount.First, "PM", 125);
                                                Thread.Sleep(2000);
                                                if (DicRecordClickNumberOfPM.ContainsKey(2))
                                                {
                                                    if (DicRecordClickNumberOfPM[2])
                                                    {
                                                        downloader.ReadArrayRegisterData(0x04, commicationaddress, CommonHelper.ParallelCount.Sec, "PM", 125);
                                                    }
                                                }
                                                if (DicRecordClickNumberOfPM.ContainsKey(3))
                                                {
                                                    if (DicRecordClickNumberOfPM[3])
                                                    {
                                                        downloader.ReadArrayRegisterData(0x04, commicationaddress, CommonHelper.ParallelCount.Third, "PM", 125);
                                                    }
                                                }
                                            }
                                        }
                                        // Runs for every recorded PM key, including ones now
                                        // unticked, since DicRecordClickNumberOfPM keeps false
                                        // entries.
                                        foreach (var itemkey in DicRecordClickNumberOfPM)
                                        {
                                            if (PMCount == 1)
                                            {
                                                PMInterior = 3165;
                                                PMSystem = 3085;
                                            }
                                            else
                                            {
                                                PMSystem = 5000;
                                                PMInterior = 4008;
                                            }
                                            // Example with three PMs and key 2: system block
                                            // 5000+40 = 5040 via 0x03, interior block 4008+108 =
                                            // 4116 via 0x04.
                                            ushort PMSystempsytem = (ushort)(PMSystem + 40 * (itemkey.Key - 1));

                                            ushort InteriorSystem = (ushort)(PMInterior + 108 * (itemkey.Key - 1));
                                            PMSystemAddress[itemkey.Key - 1] = PMSystempsytem;
                                            PMInteriorAddress[itemkey.Key - 1] = InteriorSystem;
                                            downloader.ReadArrayRegisterData(0x03, commicationaddress, PMSystemAddress[itemkey.Key - 1], "PM", 125);

                                            // 3125, 3163 and 3098 are requested on every key pass,
                                            // so with three PMs each is read three times per
                                            // cycle.
                                            downloader.ReadArrayRegisterData(0x04, commicationaddress, 3125, "PM", 125);
                                            downloader.ReadArrayRegisterData(0x03, commicationaddress, 3163, "PM", 125);
                                            downloader.ReadArrayRegisterData(0x03, commicationaddress, 3098, "PM", 125);


                                            downloader.ReadArrayRegisterData(0x04, commicationaddress, PMInteriorAddress[itemkey.Key - 1], "PM", 125);

                                        }
                                    }

                                    // The WIT30K info view is polled on the same cycle when it has
                                    // been set.
                                    if (uC_WIT30KDeviceInform != null)
                                    {
                                        uC_WIT30KDeviceInform.ReadAddressRegister();
                                    }
                                }
                                catch (Exception ex)
                                {
                                    DuiHelperLog.WriteErrorLog(ex, LogType.ProtocolLog, 1);
                                }
                                // A short pause between cycles, in addition to the two-second wait
                                // when several PMs are present.
                                Thread.Sleep(100);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }, TaskCreationOptions.LongRunning);
                    // Opens the gate only after the task is created, so the first pass waits at
                    // WaitOne until here.
                    manual.Set();
                    // Records this view's key in the shared CommonHelper.
                    ShineBus.Model.CommonHelper.KeyUI = thisKey;
                    // Ensures the serial port is open; failures are only logged, and the loop
                    // keeps sending.
                    SendAllDataFunction(ShineBus.Model.CommonHelper.Address);
                }
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Stops reading from outside: cancelling the shared token ends the task at its next check
        /// and fires the caption callbacks. The next Read click then creates a new source because
        /// this one reports cancellation.
        /// </summary>
        public override void SetStop(bool stopflag)
        {
            base.SetStop(stopflag);
            if (!cancellationTokenSource.IsCancellationRequested)
            {
                cancellationTokenSource.Cancel();
                cancellationTokenSource.Dispose();
            }
        }
    }
}
