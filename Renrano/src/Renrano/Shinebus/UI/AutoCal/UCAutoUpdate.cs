/*
 * Builds an automatic-update control that hosts four CAN panels and four serial-port panels, each
 * with its own flash logger from the IOC container, next to a grid bound to modelSettingSource.
 * Bytes seen on the main serial port and strings from UC_RecordCommunicationLog are written,
 * timestamped, to this control's logger only after StartToLogStrings has written a header and
 * startToLog is set. Differential updates use a handoff: SendStringAutoupdate stores a path, file
 * type and token and sets ok, while one of the two LongRunningBSUpdate loops polls ok once a
 * second and then passes the path to the main form. The battery checkbox always shows the inverse
 * of CommonHelper.IsConnectINV, and the checkbox cannot change that flag once BM or PM models are
 * loaded.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Renrano.Component;
using Renrano.Component.Cls;
using Renrano.Component.Oscilloscope.Model;
using Renrano.Core;
using Renrano.DuiHelpers;
using Renrano.FlashLoggerHelper;
using Renrano.Shinebus.Frm;
using Renrano.Shinebus.Helper;
using Renrano.Shinebus.UI.EEPROMAnalysis;
using ShineBus.Common;
using ShineBus.Frm;
using ShineBus.Model;
using ShineBus.UI;

namespace Renrano.Shinebus.UI.AutoCal
{
    public partial class UCAutoUpdate : BaseUI
    {
        private bool innitial;

        private bool UseNewScale;

        private readonly int TimeInterval1 = 1000;

        private bool temp;

        private bool temp1;

        private bool initialBMCount;

        public static Action StopSerialPort;

        private int interval = 60;

        private TimeSpan timeoutRead120Sec = TimeSpan.FromSeconds(120.0);

        private TimeSpan timeoutRead150Sec = TimeSpan.FromSeconds(150.0);

        /// <summary>
        /// Set only by StartToLogStrings. Together with startToLog and FlashLogger.IsWriting, it
        /// gates both logging paths, so nothing is logged before a header line exists.
        /// </summary>
        private bool iniWriteHeaderData = false;

        bool flagPM2 = false;

        private string sendProgressStatus11 = string.Empty;

        private string sendProgressStatus22 = string.Empty;

        private bool isInitial;

        private bool isInitialBMInformation;

        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel1;
        private TableLayoutPanel tableLayoutPanel_top;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripButton1;
        private Panel panel2;
        private SplitContainer splitContainer1;
        private RichTextBox richTextBox1;
        public DataGridView dataGridView1;
        private Button BtnStartProcess;
        private ToolStripSplitButton toolStripSplitButton1;
        private ToolStripMenuItem pM2ToolStripMenuItem;
        private ToolStripMenuItem pM1ToolStripMenuItem;
        private Button button_export;
        private ToolStripButton toolStripLabel1;
        private GroupBox groupBox1;
        private ToolStripButton toolStripButton2;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem 清空数据ToolStripMenuItem;
        private ToolStripMenuItem 查看队列中的数量ToolStripMenuItem;
        private ToolStripButton toolStripButton_DownloadXLSX;
        private Button Btn_StartNewSerialPort;
        private TableLayoutPanel tableLayoutPanel2;
        private TableLayoutPanel tableLayoutPanel3;
        private Button button2;
        private Button button1;
        private TableLayoutPanel tableLayoutPanel_485;
        private TableLayoutPanel tableLayoutPanel4;
        private TableLayoutPanel tableLayoutPanel5;
        private Button button_VersionSec;
        private TableLayoutPanel tableLayoutPanel6;
        private TableLayoutPanel tableLayoutPanel7;
        private CheckBox checkBoxIsConnectBattery;
        private GroupBox groupBox2;
        private BackgroundWorker backgroundWorker1;
        private GroupBox groupBox3;
        private BackgroundWorker backgroundWorker2;
        private GroupBox groupBox4;
        private Panel panel3;
        private Button button_BS_Use_COM;
        private Button button3;
        private BackgroundWorker backgroundWorker3;

        /// <summary>
        /// Filled once by InitialFileObject under keys 0 and 1. Dictionary.Add throws on a
        /// duplicate key, so that method must not run twice on the same instance.
        /// </summary>
        private Dictionary<int, List<CSVFileFormatModel>> keyValuePairs = new Dictionary<int, List<CSVFileFormatModel>>();

        /// <summary>
        /// This list and lstRTUModel_ToRead2 come from two separate DataTableToList calls on the
        /// same table, so each is its own list instance.
        /// </summary>
        public List<CSVFileFormatModel> lstRTUModel_ToRead1 = new List<CSVFileFormatModel>();

        public List<CSVFileFormatModel> lstRTUModel_ToRead2 = new List<CSVFileFormatModel>();

        private Renrano.CANBasic.UC.UC_PCan uC_PCan_PM1 = null;
        private Renrano.CANBasic.UC.UC_PCan uC_PCan_PM2 = null;

        private Renrano.CANBasic.UC.UC_PCan uC_PCan2_PM1 = null;
        private Renrano.CANBasic.UC.UC_PCan uC_PCan2_PM2 = null;

        private UC_SerialportControl uC_485 = null;
        private UC_SerialportControl uC_485_UseNewSerialPort = null;
        private UC_SerialportControl uC_485_UseNewSerialPortBs = null;
        private UC_SerialportControl uC_485_PM2 = null;

        private string datastr = string.Empty;
        private string M3Ver = string.Empty;
        private string dspVer = string.Empty;
        private string INV_AFCIVer = string.Empty;
        private string INV_M0 = string.Empty;

        private Dictionary<string, CSVFileFormatModel> keyValuePairsDictionary = new Dictionary<string, CSVFileFormatModel>();

        private List<string> listFilename = new List<string> { "EEClear", "EEData1", "EEData2", "EEData3" };

        /// <summary>
        /// 总体进度条
        /// </summary>
        private CancellationTokenSource cancellationTokenSourceMain = null;

        StringBuilder StringBuilderOutput = new StringBuilder();

        private int PMCount = 99;
        private int BMCount = 0;//其中一个BM的数目

        /// <summary>
        /// The field initializer can reference modelSettingSource only because it is static.
        /// InitialDataGridView replaces this list before the grid is bound.
        /// </summary>
        BindingList<AutoUpdateModel> SelDatatable = new BindingList<AutoUpdateModel>(modelSettingSource);

        int tempPMCount = 0;

        private AutoUpdateModel autoUpdateModelCurrent = null;//当前升级对象

        private string OutPutDataHeader = string.Empty;

        bool isReadParallelCountSuccessful = false;

        private string pathSourceString = $"{Service.ProgramDir}\\Config\\AutoUpdateD";
        private string pathSourceLog = $"{Service.ProgramDir}\\Bin\\Logs\\AUTOLog";

        bool once = false;

        /// <summary>
        /// These four fields form the handoff between SendStringAutoupdate, which fills them, and
        /// the two LongRunningBSUpdate loops, which reset them and then poll ok.
        /// </summary>
        string path = string.Empty;
        bool ok = false;
        Core.typeFile pathfile = Core.typeFile.none;
        CancellationToken tokentemp = default;

        TimeSpan timeoutisInitial = TimeSpan.FromSeconds(600.0);

        /// <summary>
        /// The values are in milliseconds: 120 * 1000 = 120000 ms, or 120 s, and 180 * 1000 =
        /// 180000 ms, or 180 s.
        /// </summary>
        private int TimesWaitReadMessageBegin = 120 * 1000;
        private int TimesWaitReadMessageFinish = 180 * 1000;

        /// <summary>
        /// Seeded in the constructor with five device keys, each holding an empty value.
        /// DeviceTypeName_Value_Key takes a snapshot of the keys, and ConcurrentDictionary does not
        /// promise that this snapshot follows insertion order.
        /// </summary>
        private ConcurrentDictionary<string, string> DeviceTypeName_Value = new ConcurrentDictionary<string, string>();

        private List<string> DeviceTypeName_Value_Key = new List<string>();

        private IContainer components = null;

        /// <summary>
        /// InitializeComponent must run before any designer control, such as tableLayoutPanel_top,
        /// button_VersionSec or panel3, is used further down.
        /// </summary>
        public UCAutoUpdate(ShineBus.SerialPortHelper.Device ShineBusDownload)
        {
            // Clear comes first because Dictionary.Add throws if keys 1, 2 or 3 are already
            // present.
            DicRecordClickNumberOfPM.Clear();
            DicRecordClickNumberOfPM.Add(1, true);
            DicRecordClickNumberOfPM.Add(2, true);
            DicRecordClickNumberOfPM.Add(3, true);
            Debug.WriteLine(0);
            // A handler added to this event keeps a reference to this instance, and every
            // construction adds one more handler.
            UC_CodeDifferent.SendStringAutoupdatebsUpdate += SendStringAutoupdate;
            InitializeComponent();

            // Each downloader gets a fresh GUID as its identity. Its SerialHelpeName is then the
            // key for this control's entry in DicServerSerialPort, both for the send wait set
            // below and for the message filter at the end of the constructor.
            downloader = new ShineBus.SerialPortHelper.Downloader(ShineBusDownload, Guid.NewGuid().ToString(), typeof(UC_TorbeVelMaintenance).Name, null);
            ShinebusDevice = ShineBusDownload;
            downloader.OnReceivedListDataHandler += OnResolveParaData;
            downloader.OnReceivedErrorHandler += OnReceivedError;

            // Two CAN panels are created per PM: one for the cluster BM end and one for the INV
            // link. Each has its Name and TitleString set.
            uC_PCan_PM1 = new Renrano.CANBasic.UC.UC_PCan
            {
                Dock = DockStyle.Fill,
                Name = "PM1:主簇BM末端CAN"
            };
            uC_PCan_PM1.TitleString = "PM1:主簇BM末端CAN";

            //PM1:UC_1
            uC_PCan2_PM1 = new Renrano.CANBasic.UC.UC_PCan
            {
                Dock = DockStyle.Fill,
                Name = "INV到PM1(CAN)"
            };
            uC_PCan2_PM1.TitleString = "PM1:INV到PM1(CAN)";

            ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].IntervalSendWaitTime = 600;

            //PM2:从簇BM末端CAN
            uC_PCan_PM2 = new Renrano.CANBasic.UC.UC_PCan
            {
                Dock = DockStyle.Fill,
                Name = "PM2:从簇BM末端CAN"
            };
            uC_PCan_PM2.TitleString = "PM2:从簇BM末端CAN";

            //PM2:UC_1
            uC_PCan2_PM2 = new Renrano.CANBasic.UC.UC_PCan
            {
                Dock = DockStyle.Fill,
                Name = "INV到PM2(CAN)"
            };
            uC_PCan2_PM2.TitleString = "PM2:INV到PM2(CAN)";

            
            // All four CAN panels get the same group box size, 120, so the two rows of the layout
            // line up.
            uC_PCan_PM1.SetGroupBoxSize(120);
            uC_PCan2_PM1.SetGroupBoxSize(120);
            uC_PCan_PM2.SetGroupBoxSize(120);
            uC_PCan2_PM2.SetGroupBoxSize(120);

            // All four serial panels share ShinebusDevice. Only the two USB panels call
            // GetVisibleBaud and have a button inserted into them.
            uC_485 = new UC_SerialportControl("PM1:INV到PM1(485)", ShinebusDevice)
            {
                Dock = DockStyle.Fill
            };

            uC_485_PM2 = new UC_SerialportControl("PM2:INV到PM2(485)", ShinebusDevice)
            {
                Dock = DockStyle.Fill
            };

            uC_485_UseNewSerialPort = new UC_SerialportControl("USB口升级", ShinebusDevice)
            {
                Dock = DockStyle.Fill
            };

            uC_485_UseNewSerialPortBs = new UC_SerialportControl("USB口升级(差分升级)", ShinebusDevice)
            {
                Dock = DockStyle.Fill
            };

            uC_485_UseNewSerialPort.GetVisibleBaud();


            uC_485_UseNewSerialPortBs.GetVisibleBaud();

            #region 初始化USB升级的板子
            // The version button goes into the plain USB panel and the COM differential button
            // into the differential USB panel, so each button sits with the port it works on.
            uC_485_UseNewSerialPort.InsertingPanel(button_VersionSec);
            uC_485_UseNewSerialPortBs.InsertingPanel(button_BS_Use_COM);
            #endregion


            // PM1's pair fills row 0 and PM2's pair fills row 1, with the BM-end CAN panel in
            // column 0 and the INV CAN panel in column 1.
            tableLayoutPanel_top.Controls.Add(uC_PCan_PM1, 0, 0);
            tableLayoutPanel_top.Controls.Add(uC_PCan2_PM1, 1, 0);
            tableLayoutPanel_485.Controls.Add(uC_485);

            // Each panel fetches its logger under a type-name key and then calls Register. The two
            // USB panels both request the BMModel key.
            uC_PCan_PM1.flashLoggerExtension = IOC.Default.GetInstance<IFlashLogger>(typeof(Form1).Name);
            uC_PCan_PM1.flashLoggerExtension.Register();

            uC_PCan2_PM1.flashLoggerExtension = IOC.Default.GetInstance<IFlashLogger>(typeof(UC_OneClickTimeSetting).Name);
            uC_PCan2_PM1.flashLoggerExtension.Register();

            tableLayoutPanel_top.Controls.Add(uC_PCan_PM2, 0, 1);
            tableLayoutPanel_top.Controls.Add(uC_PCan2_PM2, 1, 1);

            uC_PCan_PM2.flashLoggerExtension = IOC.Default.GetInstance<IFlashLogger>(typeof(FrmTipsBox).Name);
            uC_PCan_PM2.flashLoggerExtension.Register();

            uC_PCan2_PM2.flashLoggerExtension = IOC.Default.GetInstance<IFlashLogger>(typeof(FrmSetting).Name);
            uC_PCan2_PM2.flashLoggerExtension.Register();

            uC_485.flashLoggerExtension = IOC.Default.GetInstance<IFlashLogger>(typeof(FrmExtractContent).Name);
            uC_485_UseNewSerialPort.flashLoggerExtension = IOC.Default.GetInstance<IFlashLogger>(typeof(BMModel).Name);
            uC_485_UseNewSerialPortBs.flashLoggerExtension = IOC.Default.GetInstance<IFlashLogger>(typeof(BMModel).Name);


            uC_485.flashLoggerExtension.Register();
            uC_485_UseNewSerialPort.flashLoggerExtension.Register();
            uC_485_UseNewSerialPortBs.flashLoggerExtension.Register();


            uC_485_PM2.flashLoggerExtension = IOC.Default.GetInstance<IFlashLogger>(typeof(FrmUploadShinebus).Name);
            uC_485_PM2.flashLoggerExtension.Register();

            tableLayoutPanel_485.Controls.Add(uC_485_PM2);

            tableLayoutPanel6.Controls.Add(uC_485_UseNewSerialPort);
            panel3.Controls.Add(uC_485_UseNewSerialPortBs);

            // Both logging handlers below check this static flag first, so nothing is logged until
            // it is true.
            FlashLogger.IsWriting = true;

            

            InitialDataGridView();

            // OnActionGetReceivedData is subscribed to this same event by SubscribeUpdateMessage,
            // so each message reaches both handlers.
            UC_RecordCommunicationLog.OnActionGetReceivedData += RichBoxOutputRecordStatusStrings;

            SubscribeUpdateMessage();

            DeviceTypeName_Value.TryAdd("INV_CPLD", string.Empty);
            DeviceTypeName_Value.TryAdd("SAFE_M0", string.Empty);
            DeviceTypeName_Value.TryAdd("BCU_DSP", string.Empty);
            DeviceTypeName_Value.TryAdd("BCU_M3", string.Empty);
            DeviceTypeName_Value.TryAdd("SM_M3", string.Empty);
            DeviceTypeName_Value_Key.AddRange(DeviceTypeName_Value.Keys.ToList());


            richTextBox1.ContextMenuStrip = contextMenuStrip1;

            // This logger must be assigned before any message passes the gates. In practice that
            // is ensured, because the gates also need iniWriteHeaderData, which only
            // StartToLogStrings sets.
            flashLoggerExtension = IOC.Default.GetInstance<IFlashLogger>(typeof(UCAutoUpdate).Name);

            flashLoggerExtension.Register();

            InitialFileObject();

            UC_RecordCommunicationLog.IsRecordFile = true;

            // The template is loaded only if it exists at this desktop path. Otherwise the
            // table starts from modelSettingSource alone.
            string s = Path.Combine(Service.ProgramDesktop, "电池自动升级", "Shinebus电池升级模板.xlsx");
            if (File.Exists(s))
            {
                IsInputXlsxFileSuccessful(s);
            }

            // The handler only acts while a run is active, shown by the button text "停止". After
            // Cancel the token is always cancelled, so ThrowIfCancellationRequested throws
            // OperationCanceledException, and the catch writes it to the error log.
            ShinebusHelperMainUI.Close += () =>
            {
                try
                {
                    if (BtnStartProcess.Text == "停止")
                    {
                        MessageBox.Show("当前流程已经终止!");
                        cancellationTokenSourceMain.Cancel();//总体取消
                        BtnStartProcess.Text = "开始";
                        RichboxOutputStrings("当前流程已经停止", false);
                        if (cancellationTokenSourceMain.Token.IsCancellationRequested)
                        {
                            cancellationTokenSourceMain.Token.ThrowIfCancellationRequested();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Renrano.DuiHelpers.DuiHelperLog.WriteErrorLog(ex);
                }
            };

            // The initial value is assigned before the handler is attached, so this first
            // assignment does not run checkBoxIsConnectBattery_CheckedChanged.
            checkBoxIsConnectBattery.Checked = !CommonHelper.IsConnectINV;

            checkBoxIsConnectBattery.CheckStateChanged += checkBoxIsConnectBattery_CheckedChanged;

            // Item results from the EEPROM analysis only go to the debug output here.
            UC_EepromAnalysis.getItemResult += (t) =>
            {
                Debug.WriteLine(t);
            };

            CommonHelper.IsConnectINVChanged += OnIsConnectINVChanged;

            // Bytes are logged only if this control's downloader is registered under the name
            // "MainForm" and the message came from the port registered under that name. Each
            // message becomes one row of the form "time,Send|Receive,hex", which matches the
            // three-column header written by StartToLogStrings.
            ShinebusHelperMainUI.PublicReceivedMessage += (ShineBus.SerialPortHelper.ServerSerialPort spp, byte[] strMessage, TypeCommunication type) =>
            {
                if (downloader.SerialHelpeName == $"{nameof(ShineBus.MainForm)}")
                {
                    if (ShineBusDownload.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.Equals(spp))
                    {
                        if (strMessage != null && strMessage.Length != 0)
                        {
                            if (FlashLogger.IsWriting)
                            {
                                string strs = " ";

                                // The space string is passed to ByteToHexStr as its separator
                                // argument.
                                string processedMessageStr = DuiHelperConvert.ByteToHexStr(strMessage, 0, -1, strs);

                                if (iniWriteHeaderData && startToLog)
                                {
                                    if (type == TypeCommunication.Send)
                                    {
                                        // The timestamp has one-second precision, so messages
                                        // within the same second share a timestamp.
                                        flashLoggerExtension.Info($"{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")},Send,{processedMessageStr}", null);
                                    }
                                    else
                                    {
                                        flashLoggerExtension.Info($"{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")},Receive,{processedMessageStr}", null);
                                    }
                                }
                            }
                        }
                    }
                }
            };
        }

        /// <summary>
        /// The argument is ignored and the property is read directly. Changing Checked raises
        /// CheckStateChanged. When no models are loaded, that handler writes back !Checked, which
        /// is the same IsConnectINV value just read.
        /// </summary>
        private void OnIsConnectINVChanged(bool obj)
        {
            checkBoxIsConnectBattery.Checked = !CommonHelper.IsConnectINV;
        }

        /// <summary>
        /// Completes synchronously because there is no await. The stored token is kept in
        /// tokentemp, but both polling loops pass cancellationTokenSourceMain.Token to the main
        /// form instead.
        /// </summary>
        private async Task SendStringAutoupdate(string arg1, Core.typeFile file, CancellationToken token)
        {
            ok = true;
            path = arg1;
            pathfile = file;
            tokentemp = token;
        }
        /// <summary>
        /// Resets the handoff first, so a request stored before this call does not start an update
        /// at once. It then polls ok every 1000 ms. For example, a request made 2.5 s after the
        /// start is seen on the third check, about 3 s in. cancellationTokenSourceMain must not be
        /// null, and MajorForm must be a MainForm, because the `as` cast otherwise yields null and
        /// the call throws.
        /// </summary>
        private async Task LongRunningBSUpdateAsync(CancellationToken cancellationToken)
        {
            ok = false;
            path = string.Empty;
            pathfile = Core.typeFile.none;
            tokentemp = new CancellationToken();
            while (true)
            {
                if (ok)
                {
                    ShineBus.MainForm Form = ShinebusHelpWin.MajorForm as ShineBus.MainForm;
                    await Form.RecordFileCustomAutoupdate(path, pathfile, cancellationTokenSourceMain.Token);
                    await Task.Delay(1000);
                    return;
                }
                await Task.Delay(1000);
                // Cancellation is checked only after each 1000 ms delay, against both the caller's
                // token and the main token. Either one ends the loop with
                // OperationCanceledException.
                cancellationToken.ThrowIfCancellationRequested();
                cancellationTokenSourceMain.Token.ThrowIfCancellationRequested();
            }
        }
        /// <summary>
        /// Works the same way as LongRunningBSUpdateAsync, but it sends over the differential USB
        /// panel's own port, found under that panel downloader's name, and passes both the raw
        /// serial port and its helper.
        /// </summary>
        private async Task LongRunningBSUpdateUseCOMAsync(CancellationToken cancellationToken)
        {
            ok = false;
            path = string.Empty;
            pathfile = Core.typeFile.none;
            tokentemp = new CancellationToken();
            while (true)
            {
                if (ok)
                {
                    ShineBus.MainForm Form = ShinebusHelpWin.MajorForm as ShineBus.MainForm;
                    ShineBus.SerialPortHelper.ServerSerialPort spp = uC_485_UseNewSerialPortBs.ShineBusDownload.DicServerSerialPort[uC_485_UseNewSerialPortBs.downloader.SerialHelpeName].serialPortHelper;
                    // DisabledToRead is set before the port is handed over, and this method does
                    // not set it back.
                    spp.DisabledToRead = true;
                    await Form.RecordFileCustomAutoupdateNoSerialPortBaud(path, pathfile, cancellationTokenSourceMain.Token, spp.serialPort, spp);
                    await Task.Delay(1000);
                    return;
                }
                await Task.Delay(1000);
                cancellationToken.ThrowIfCancellationRequested();
                cancellationTokenSourceMain.Token.ThrowIfCancellationRequested();
            }
        }

        /// <summary>
        /// While BM or PM models exist, only a restart notice is shown. The checkbox keeps its new
        /// state, and IsConnectINV stays unchanged.
        /// </summary>
        private void checkBoxIsConnectBattery_CheckedChanged(object sender, EventArgs e)
        {
            if (keyValuePairsDictionary_BMModel.Count>0|| keyValuePairsDictionary_PMModelcs.Count > 0)
            {
                ShinebusHelpWin.ShowMessage($"如需变更直连电池或逆变器,请重启Shinebus后连接COM");
            }
            else
                CommonHelper.IsConnectINV = !checkBoxIsConnectBattery.Checked;
        }

        /// <summary>
        /// Assigned in the constructor and used by both logging handlers and by StartToLogStrings.
        /// </summary>
        public IFlashLogger flashLoggerExtension = null;

        private void InitialDataGridView()
        {

            dataGridView1.BackgroundColor = Color.White;

            HelperWin.DoubleBuffered(dataGridView1, true);

            dataGridView1.EditMode = DataGridViewEditMode.EditOnEnter;//单击进入编程模式

            // With AutoGenerateColumns off, only the seven columns declared below appear. Each
            // DataPropertyName must match an AutoUpdateModel property exactly as written,
            // including Meaasge1 and PMCout.
            dataGridView1.AutoGenerateColumns = false;
            dataGridView1.DataError += new DataGridViewDataErrorEventHandler(Dfv_Setting_DataError);
            // Combined with the empty DataError handler, these settings hide conversion errors
            // instead of showing the grid's default error dialog.
            dataGridView1.ShowCellErrors = false;
            dataGridView1.ShowRowErrors = false;

            DataGridViewColumn item2 = new DataGridViewTextBoxColumn
            {
                HeaderText = "文件名称",

                Name = "Filename",

                DataPropertyName = "Filename",

                MinimumWidth = 100,
                Width = 100
            };

            dataGridView1.Columns.Add(item2);

            dataGridView1.Columns.Add(new DataGridViewTextBoxColumn
            {
                HeaderText = "版本代号",

                Name = "VersionFirst",

                DataPropertyName = "VersionFirst",

                MinimumWidth = 80
            });
            dataGridView1.Columns.Add(new DataGridViewTextBoxColumn
            {
                HeaderText = "版本号",

                Name = "VersionSec",

                DataPropertyName = "VersionSec",

                MinimumWidth = 50
            });

            dataGridView1.Columns.Add(new DataGridViewTextBoxColumn
            {
                HeaderText = "升级芯片",

                Name = "Meaasge1",

                DataPropertyName = "Meaasge1",

                MinimumWidth = 50
            });

            dataGridView1.Columns.Add(new DataGridViewTextBoxColumn
            {
                HeaderText = "簇数",

                Name = "PMCout",

                DataPropertyName = "PMCout",

                MinimumWidth = 50
            });

            dataGridView1.Columns.Add(new DataGridViewTextBoxColumn
            {
                HeaderText = "升级预测结果",

                Name = "MeaasgeResult",

                DataPropertyName = "MeaasgeResult",

                MinimumWidth = 100
            });

            dataGridView1.Columns.Add(new DataGridViewTextBoxColumn
            {
                HeaderText = "升级实际结果",

                Name = "MeaasgeResultActual",

                DataPropertyName = "MeaasgeResultActual",

                MinimumWidth = 100
            });

            dataGridView1.Dock = DockStyle.Fill;
            dataGridView1.ColumnHeadersHeight = 32;

            dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCellsExceptHeader;

            dataGridView1.AllowUserToAddRows = false;

            dataGridView1.AllowUserToDeleteRows = false;

            dataGridView1.BringToFront();

            // BindingList(IList) wraps the given list rather than copying it, so grid edits and
            // row changes act directly on modelSettingSource.
            SelDatatable = new BindingList<AutoUpdateModel>(modelSettingSource);

            dataGridView1.DataSource = SelDatatable;

            dataGridView1.RowHeadersVisible = false;

            HelperExperSequence.dataGridVeiw_Style(dataGridView1);

            // Marks the grid as set up once it is bound.
            innitial = true;
        }

        /// <summary>
        /// A header is written when none exists yet, or whenever a non-empty title is given. For
        /// example, a first call with "" creates the log, a second call with "" is skipped, and
        /// every call with a title opens a new custom logger in the desktop folder. startToLog, the
        /// other logging gate, is not set here.
        /// </summary>
        public void StartToLogStrings(string logtitle, string cat = "Logs")
        {
            if (!iniWriteHeaderData|| !string.IsNullOrEmpty(logtitle))
            {
                StringBuilder sb1 =
                    new StringBuilder($"时间,类型,报文");

                flashLoggerExtension.GetCustomLogger($"{logtitle}", cat, false, $"{sb1.ToString()}\r\n", Service.ProgramDesktop);

                flashLoggerExtension.IsWriting = true;

                iniWriteHeaderData = true;
            }

        }

        /// <summary>
        /// Each call adds another handler, so calling this twice would log every message twice.
        /// </summary>
        public void SubscribeUpdateMessage()
        {
            UC_RecordCommunicationLog.OnActionGetReceivedData += OnActionGetReceivedData;
        }

        /// <summary>
        /// connect starts false, so the UI-thread check always runs. A message is written only when
        /// neither USB panel reports a connection and all three gates are set. Each line has the
        /// form " [time],message", with a leading space.
        /// </summary>
        private void OnActionGetReceivedData(string strMessage, bool arg2)
        {
            //传输USB升级日志
            bool connect = false;
            if (!connect)
            {
                HelperWin.UpdateUI(this, () =>
                {
                    if (uC_485_UseNewSerialPort.ShowConnect() || uC_485_UseNewSerialPortBs.ShowConnect())
                    {
                        connect = true;
                    }
                });
            }

            if (!connect)
            {
                if (strMessage != null && strMessage.Length > 0)
                {
                    if (FlashLogger.IsWriting && iniWriteHeaderData && startToLog)
                    {
                        string content = string.Empty;
                        content = $" [{DateTime.Now}],{strMessage}";
                        flashLoggerExtension.Info(content, null);
                    }
                }
            }
        }

        /// <summary>
        /// Renames the first table's columns by position so that DataTableToList can map them by
        /// name. For example, column index 2 becomes "StartAddress". The table must have at most 11
        /// columns, or CsvHeadersTitle[i] throws ArgumentOutOfRangeException.
        /// </summary>
        private void InitialFileObject()
        {
            var dt = ShinebusHelperMainUI.GetCreatetDataTable(this.GetType());

            if (dt != null)
            {
                List<string> CsvHeadersTitle = new List<string>
                {
                    "Funtion", "Name","StartAddress","Ratio","Ratio_new","Type","Count","PraName","Unit","EnTitle","Remark"
                };

                for (int i = 0; i < dt[0].Columns.Count; i++)
                {
                    dt[0].Columns[i].ColumnName = CsvHeadersTitle[i];
                }

                lstRTUModel_ToRead1 = dt[0].DataTableToList<CSVFileFormatModel>();
                lstRTUModel_ToRead2 = dt[0].DataTableToList<CSVFileFormatModel>();
                keyValuePairs.Add(0, lstRTUModel_ToRead1);
                keyValuePairs.Add(1, lstRTUModel_ToRead2);
            }
        }

        /// <summary>
        /// An empty handler still counts as handling the event, which suppresses the grid's default
        /// error dialog.
        /// </summary>
        private void Dfv_Setting_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {

        }

        private void OnReceivedError(ShineBus.SerialPortHelper.ServerSerialPort.SerialPortSendModel model, string arg2)
        {
        }

        /// <summary>
        /// Forwards the values, the register value, the text, the receive code and the send model's
        /// SlaveCode to ResolveReceiveArrayData, and does not use arg4. The catch logs any
        /// exception so it does not propagate back into the downloader's receive callback.
        /// </summary>
        private void OnResolveParaData(ShineBus.SerialPortHelper.ServerSerialPort.SerialPortSendModel serialPortSendModel, List<int> arg1, ushort arg2, string arg3, bool arg4, string sRecvCode)
        {
            try
            {
                ResolveReceiveArrayData(arg1, arg2, arg3, sRecvCode, serialPortSendModel.SlaveCode);
            }
            catch (Exception ex)
            {
                Renrano.DuiHelpers.DuiHelperLog.WriteErrorLog(ex);
            }
        }
    }
}
