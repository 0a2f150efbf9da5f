/*
 * Runs the disk-based auto-update page. The constructor builds four PCAN panels and three 485
 * serial panels and gives each one a flash logger fetched from the IOC container. It also hooks
 * the downloader's receive and error events and subscribes to several static events shared with
 * the rest of the program. InitialDataGridView binds the update table to the shared model list
 * before InitialFileObject loads three lists from the UCAutoUpdate register table.
 * InitialPMProperty rebuilds CommonHelper.DicPMlst by turning each mapped PM model property into a
 * suffixed address key per PM index, so it needs CommonHelper.dicBdc to hold entries "1" through
 * the PM count it is given.
 */
using Renrano.CANBasic.UC;
using Renrano.Component;
using Renrano.Component.Cls;
using Renrano.Component.Oscilloscope.Model;
using Renrano.Core;
using Renrano.Core.Base;
using Renrano.DuiHelpers;
using Renrano.FlashLoggerHelper;
using Renrano.Shinebus.Helper;
using Renrano.ThirdPartAssistantProcess;
using Newtonsoft.Json;
using ScottPlot;
using ScottPlot.Plottables;
using Color = System.Drawing.Color;
using ShineBus.Frm;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using static ShineBus.SerialPortHelper.ServerSerialPort;
using ShineBus.UI;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;

namespace Renrano.Shinebus.UI.AutoCal
{
    public partial class UCDiskAutoUpdate : BaseUI
    {
        #region 变量

        /// <summary>
        /// This page's own logger, fetched and registered in the constructor; InitialToLogStrings
        /// uses it, so it must not be called before construction finishes.
        /// </summary>
        public Renrano.Component.Oscilloscope.Model.IFlashLogger flashLoggerExtension = null;
        private readonly int TimeInterval1 = 1000;
        private int interval = 120;
        private string dspVer = string.Empty;
        private string M3Ver = string.Empty;
        private string INV_AFCIVer = string.Empty;
        private string INV_M0 = string.Empty;
        private bool initialBMCount;
        /// <summary>
        /// Maps indexes 0, 1 and 2 to the three register lists filled by InitialFileObject. Adding
        /// the same keys a second time throws, so that method is meant to run once per instance.
        /// </summary>
        private Dictionary<int, List<CSVFileFormatModel>> keyValuePairs = new Dictionary<int, List<CSVFileFormatModel>>();
        public List<CSVFileFormatModel> lstRTUModel_ToRead1 = new List<CSVFileFormatModel>();
        public List<CSVFileFormatModel> lstRTUModel_ToRead2 = new List<CSVFileFormatModel>();
        public List<CSVFileFormatModel> lstRTUModel_ToRead3 = new List<CSVFileFormatModel>();
        private UC_PCan uC_PCan_PM1 = null;
        private UC_PCan uC_PCan_PM2 = null;
        private UC_PCan uC_PCan2_PM1 = null;
        private UC_PCan uC_PCan2_PM2 = null;
        private UC_SerialportControl uC_485 = null;
        private UC_SerialportControl uC_485_PM2 = null;
        private UC_SerialportControl uC_485_Workplace = null;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel1;
        private TableLayoutPanel tableLayoutPanel_top;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripButton1;
        private Panel panel2;
        private SplitContainer splitContainer1;
        private RichTextBox richTextBox1;
        private DataGridView dataGridView1;
        private Button button1;
        private Button button_export;
        private string pathSourceString = Service.ProgramDir + "\\Config\\AutoUpdateD";
        private string pathSourceLog = Service.ProgramDir + "\\Bin\\Logs\\AUTOLog";
        private GroupBox groupBox1;
        private string sendProgressStatus = string.Empty;
        private string sendProgressStatus11 = string.Empty;
        private string sendProgressStatus22 = string.Empty;
        private string send3118Status = string.Empty;
        private string sendPcanStatus = string.Empty;
        private string GENPower = string.Empty;
        private string OutPutDataHeader = string.Empty;
        public static Action StopSerialPort;
        /// <summary>
        /// This instance is replaced in InitialDataGridView; only the replacement gets the
        /// ListChanged handler and is bound to the grid.
        /// </summary>
        private BindingList<DiskAutoUpdateModel> SelDatatable = new BindingList<DiskAutoUpdateModel>(modelSettingSource);
        private TableLayoutPanel tableLayoutPanel2;
        private Panel panel_;
        private ToolStripButton toolStripButton2;
        private CancellationTokenSource cancellationTokenSourceMain=null;
        #region 屏蔽CAN口
        private bool UseNewScale;

        #endregion
        #region 读取映射文件获取对应地址
        private string datastr = string.Empty;
        private int PMCount =99, BMCount = 0;
        private bool isInitialBMInformation = false;
        int tempPMCount = 0, tempBMCount = 0;
        int TimesWaitReadMessageBegin = 180000;
        int TimesWaitReadMessageFinish = 300000;
        int WaitForUpUateTimesCount= 120;
        int WaitForUpUateTimesCountStore = 300;
        bool isReadParallelCountSuccessful = false;
        #endregion
        DiskAutoUpdateModel autoUpdateModelCurrent = null;
        public static Action<string> ongetTimeSet;//统一时间同步
        Dictionary<string, CSVFileFormatModel> keyValuePairsDictionary = new Dictionary<string, CSVFileFormatModel>();
        private bool needSelectPCAN = false;
        private bool iniWriteHeaderData = false;
        #endregion
        #region 记录下PM次数
        private int? queueCount=null;
        #endregion


        /// <summary>
        /// The thirty-minute span and its display text are separate values, so changing one means
        /// changing the other.
        /// </summary>
        TimeSpan timeSpan = TimeSpan.FromMinutes(30);
        string timeSpan_string = "30分钟处于升级中";
        DateTime dateTimeSystem = new DateTime(2024, 3, 6, 12, 0, 0);
        DateTime dateTimenow = DateTime.Now;
        int count_ReceivedError = 0;

        private ToolStripButton toolStripButton3;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem 清空数据ToolStripMenuItem;
        private ToolStripMenuItem 查看队列中的数量ToolStripMenuItem;
        private ToolStripButton toolStripButton_DownloadXLSX;
        private ToolStripMenuItem 查看超时错误次数ToolStripMenuItem;
        private CheckBox checkBoxIsConnectBattery;
        private bool IsOpenStartReadMessage = false;
        private TableLayoutPanel tableLayoutPanel3;
        private Panel panel3;
        private Button button_Custom;
        private CheckBox checkBox_Custom;
        private Button button2;
        private ToolStripButton toolStripButton4;
        bool ReceivedOKOrder = false;

        /// <summary>
        /// Seeded in the constructor with five device-type keys mapped to empty strings. The key
        /// list below is copied from it at that moment, so keys added here later do not appear
        /// there.
        /// </summary>
        private ConcurrentDictionary<string, string> DeviceTypeName_Value = new ConcurrentDictionary<string, string>();

        bool isInitial = false;
        private Dictionary<string, string> listDic = null;
        TimeSpan timeoutisInitial = TimeSpan.FromSeconds(600);

        bool IsCustom = false;
        /// <summary>
        /// Filled only in the constructor from DeviceTypeName_Value's keys. ConcurrentDictionary
        /// does not promise insertion order, so this order may differ from the order of the TryAdd
        /// calls.
        /// </summary>
        public List<string> DeviceTypeName_Value_Key = new List<string>()
        {

        };

        private IContainer components = null;

        public UCDiskAutoUpdate(Device ShineBusDownload) : base(ShineBusDownload)
        {
            // Both timestamps are reset to construction time, so the values from the field
            // initializers never outlive the constructor.
            dateTimeSystem = DateTime.Now;
            dateTimenow = DateTime.Now;
            // Cleared and refilled so that PM indexes 1 to 3 start out marked true for every new
            // page.
            DicRecordClickNumberOfPM.Clear();
            DicRecordClickNumberOfPM.Add(1, true);
            DicRecordClickNumberOfPM.Add(2, true);
            DicRecordClickNumberOfPM.Add(3, true);
            DeviceTypeName_Value.TryAdd("INV_CPLD", string.Empty);
            DeviceTypeName_Value.TryAdd("SAFE_M0", string.Empty);
            DeviceTypeName_Value.TryAdd("BCU_DSP", string.Empty);
            DeviceTypeName_Value.TryAdd("BCU_M3", string.Empty);
            DeviceTypeName_Value.TryAdd("SM_M3", string.Empty);
            DeviceTypeName_Value_Key.AddRange(DeviceTypeName_Value.Keys.ToList());
            // InitializeComponent must run before any designer control used below, such as panel_,
            // tableLayoutPanel_top, dataGridView1 or checkBoxIsConnectBattery, is touched.
            InitializeComponent();

            // Each page gets a downloader with a fresh GUID. Its list and single-data events feed
            // OnResolveParaData and Downloader_OnReseiveSingleDataHandler.
            downloader = new Downloader(ShineBusDownload, Guid.NewGuid().ToString(), typeof(UCDiskAutoUpdate).Name, null);
            ShinebusDevice = ShineBusDownload;
            downloader.OnReceivedListDataHandler += OnResolveParaData;
            downloader.OnReseiveSingleDataHandler += Downloader_OnReseiveSingleDataHandler;

            // Four PCAN panels cover the bus-end CAN and the INV-side CAN for PM1 and PM2. Only
            // the PM1 bus-end panel reports its status back, through OnPCanPM1Status.
            uC_PCan_PM1 = new UC_PCan() { Dock = DockStyle.Fill, Name = "PM1:主簇BM末端CAN" };
            uC_PCan_PM1.TitleString = "PM1:主簇BM末端CAN";
            uC_PCan2_PM1 = new UC_PCan() { Dock = DockStyle.Fill, Name = "INV到PM1(CAN)" };
            uC_PCan2_PM1.TitleString = "PM1:INV到PM1(CAN)";
            uC_PCan_PM1.ActionGetStatus += OnPCanPM1Status;
            uC_PCan_PM2 = new UC_PCan() { Dock = DockStyle.Fill, Name = "PM2:从簇BM末端CAN" };
            uC_PCan_PM2.TitleString = "PM2:从簇BM末端CAN";
            uC_PCan2_PM2 = new UC_PCan() { Dock = DockStyle.Fill, Name = "INV到PM2(CAN)" };
            uC_PCan2_PM2.TitleString = "PM2:INV到PM2(CAN)";

            // The three 485 panels share the same device. Only the workplace-board panel has its
            // data action wired here.
            uC_485 = new UC_SerialportControl("PM1:INV到PM1(485)", ShinebusDevice) { Dock = DockStyle.Fill };
            uC_485_PM2 = new UC_SerialportControl("PM2:INV到PM2(485)", ShinebusDevice) { Dock = DockStyle.Fill };
            uC_485_Workplace = new UC_SerialportControl("连接工装板(485)", ShinebusDevice) { Dock = DockStyle.Fill };
            uC_485_Workplace.Action += uC_485_Workplace_OnReseiveSingleDataHandler;

            // The workplace panel sits in its own panel. The other six controls go into
            // tableLayoutPanel_top, where the order of the Add calls decides which cell each one
            // fills.
            panel_.Controls.Add(uC_485_Workplace);
            tableLayoutPanel_top.Controls.Add(uC_PCan_PM1);
            tableLayoutPanel_top.Controls.Add(uC_PCan2_PM1);
            tableLayoutPanel_top.Controls.Add(uC_485);

            // Each control gets a logger from the IOC container under a different type name, so
            // the seven controls and this page write to separate loggers. Each logger is
            // registered straight after it is fetched.
            uC_PCan_PM1.flashLoggerExtension = IOC.Default.GetInstance<Renrano.Component.Oscilloscope.Model.IFlashLogger>(typeof(FrmUploadShinebus).Name);
            uC_PCan_PM1.flashLoggerExtension.Register();
            uC_PCan2_PM1.flashLoggerExtension = IOC.Default.GetInstance<Renrano.Component.Oscilloscope.Model.IFlashLogger>(typeof(UserControl_eep).Name);
            uC_PCan2_PM1.flashLoggerExtension.Register();
            uC_PCan_PM1.SetGroupBoxSize(88);
            uC_PCan2_PM1.SetGroupBoxSize(88);
            uC_PCan_PM2.SetGroupBoxSize(88);
            uC_PCan2_PM2.SetGroupBoxSize(88);
            tableLayoutPanel_top.Controls.Add(uC_PCan_PM2);
            tableLayoutPanel_top.Controls.Add(uC_PCan2_PM2);
            uC_PCan_PM2.flashLoggerExtension = IOC.Default.GetInstance<Renrano.Component.Oscilloscope.Model.IFlashLogger>(typeof(UC_UpdateProcess).Name);
            uC_PCan_PM2.flashLoggerExtension.Register();
            uC_PCan2_PM2.flashLoggerExtension = IOC.Default.GetInstance<Renrano.Component.Oscilloscope.Model.IFlashLogger>(typeof(UC_DryContactFunction).Name);
            uC_PCan2_PM2.flashLoggerExtension.Register();
            uC_485.flashLoggerExtension = IOC.Default.GetInstance<Renrano.Component.Oscilloscope.Model.IFlashLogger>(typeof(Renrano.CANBasic.Models.DisPlayModel).Name);
            uC_485.flashLoggerExtension.Register();
            uC_485_PM2.flashLoggerExtension = IOC.Default.GetInstance<Renrano.Component.Oscilloscope.Model.IFlashLogger>(typeof(UC_SYNGridInfo).Name);
            uC_485_PM2.flashLoggerExtension.Register();
            // Sets the send wait interval to 600 on the serial port that the downloader uses,
            // looked up by its helper name.
            ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].IntervalSendWaitTime = 600;
            uC_485_Workplace.flashLoggerExtension = IOC.Default.GetInstance<Renrano.Component.Oscilloscope.Model.IFlashLogger>(typeof(UC_SYNGridBoxInfo).Name);
            uC_485_Workplace.flashLoggerExtension.Register();
            downloader.OnReceivedErrorHandler += OnReceivedErrorHandler;
            tableLayoutPanel_top.Controls.Add(uC_485_PM2);

            FlashLogger.IsWriting = true;
            InitialDataGridView();
            // This static event, like ongetTimeSet and ShinebusHelperMainUI.Close below, holds a
            // reference to this page for as long as the subscription stays in place.
            HelpAction.OnAfterAddData += OnAfterReceivedDataResolve;
            UC_RecordCommunicationLog.OnActionGetReceivedData += ShowRecordStatus;
            flashLoggerExtension = IOC.Default.GetInstance<Renrano.Component.Oscilloscope.Model.IFlashLogger>(typeof(UCDiskAutoUpdate).Name);
            flashLoggerExtension.Register();
            InitialFileObject();
            ongetTimeSet += OnTimeSetReply;
            UC_RecordCommunicationLog.IsRecordFile = true;

            // If this fixed spreadsheet path exists on the machine, its update list is loaded at
            // start-up through IsInputXlsxFileSuccessful; otherwise nothing is loaded here.
            var testFile = "C:\\Users\\Administrator\\Desktop\\电池自动升级\\自动升级测试U盘2.xlsx";
            if (File.Exists(testFile))
            {
                IsInputXlsxFileSuccessful(testFile);
            }
            ShinebusHelperMainUI.Close += OnMainUIClose;
            // The checkbox shows the inverse of IsConnectINV. It is set before CheckedChanged is
            // subscribed, so this first assignment does not run the handler, while later changes
            // made by OnIsConnectINVChanged do.
            checkBoxIsConnectBattery.Checked = !CommonHelper.IsConnectINV;
            checkBoxIsConnectBattery.CheckedChanged += checkBoxIsConnectBattery_CheckedChanged;
            CommonHelper.IsConnectINVChanged += OnIsConnectINVChanged;
        }

        /// <summary>
        /// Ignores its argument and rereads CommonHelper.IsConnectINV. Assigning Checked raises
        /// CheckedChanged only when the value actually changes.
        /// </summary>
        void OnIsConnectINVChanged(bool obj)
        {
            checkBoxIsConnectBattery.Checked = !CommonHelper.IsConnectINV;

        }
        #region 内部方法
        /// <summary>
        /// Creates a CSV-style custom logger on the desktop with a time, type, message header. With
        /// a null or empty title it runs only the first time; any non-empty title recreates the
        /// logger on every call. For example, calling it with "" twice creates one logger, while
        /// calling it with "A" twice creates it twice.
        /// </summary>
        public void InitialToLogStrings(string logtitle,string cat = "Logs")
        {
            if (iniWriteHeaderData == false|| !string.IsNullOrEmpty(logtitle))
            {
                var HeaderMesvaage = "时间,类型,报文";
                flashLoggerExtension.GetCustomLogger(logtitle, cat, false, HeaderMesvaage + "\r\n", Service.ProgramDesktop);
                flashLoggerExtension.IsWriting = true;
                iniWriteHeaderData = true;
            }
        }
        /// <summary>
        /// 设置配置的数据列表
        /// </summary>
        private void InitialFileObject()
        {
            // Takes the first table built for UCAutoUpdate and renames its columns by position to
            // the CSVFileFormatModel property names. The table must have no more than eleven
            // columns or thisTitle[i] throws; with fewer columns the later names are simply
            // unused. If no table set is returned, the lists stay empty and keyValuePairs is not
            // filled.
            var Datatable = ShinebusHelperMainUI.GetCreatetDataTable(typeof(UCAutoUpdate));
            if (Datatable != null)
            {
                List<string> thisTitle = new List<string>()
                {
                    "Funtion","Name","StartAddress","Ratio","Ratio_new","Type","Count","PraName","Unit","EnTitle","Remark"
                };
                for (var i = 0; i < Datatable[0].Columns.Count; i++)
                {
                    Datatable[0].Columns[i].ColumnName = thisTitle[i];
                }

                // Three separate conversions of the same table give the three register lists,
                // which are stored under keys 0, 1 and 2. Remark is then blanked on every entry of
                // each list.
                lstRTUModel_ToRead1 = DuiHelperConvert.DataTableToList<CSVFileFormatModel>(Datatable[0]);
                lstRTUModel_ToRead2 = DuiHelperConvert.DataTableToList<CSVFileFormatModel>(Datatable[0]);
                lstRTUModel_ToRead3 = DuiHelperConvert.DataTableToList<CSVFileFormatModel>(Datatable[0]);
                keyValuePairs.Add(0, lstRTUModel_ToRead1);
                keyValuePairs.Add(1, lstRTUModel_ToRead2);
                keyValuePairs.Add(2, lstRTUModel_ToRead3);
                lstRTUModel_ToRead1.ForEach(o => o.Remark = "");
                lstRTUModel_ToRead2.ForEach(o => o.Remark = "");
                lstRTUModel_ToRead3.ForEach(o => o.Remark = "");
            }


        }
        /// <summary>
        /// 初始化升级配置表格
        /// </summary>
        private void InitialDataGridView()
        {
            // Columns are declared by hand because AutoGenerateColumns is off, and each binds
            // through DataPropertyName to a DiskAutoUpdateModel property. The DataError handler,
            // with cell and row errors hidden, keeps bad cell values from raising the grid's
            // default error dialog.
            dataGridView1.BackgroundColor = Color.White;
            HelperWin.DoubleBuffered(dataGridView1, true);
            dataGridView1.EditMode = DataGridViewEditMode.EditOnEnter;
            dataGridView1.AutoGenerateColumns = false;
            dataGridView1.DataError += Dfv_Setting_DataError;
            dataGridView1.ShowCellErrors = false;
            dataGridView1.ShowRowErrors = false;
            var fileNameColumn = new DataGridViewTextBoxColumn() { HeaderText = "文件名称", Name = "RegisterAddress", DataPropertyName = "RegisterAddress", MinimumWidth = 100, Width = 100 };
            dataGridView1.Columns.Add(fileNameColumn);
            dataGridView1.Columns.Add(new DataGridViewTextBoxColumn() { HeaderText = "版本代号", Name = "VersionFirst", DataPropertyName = "VersionFirst", MinimumWidth = 80 });
            dataGridView1.Columns.Add(new DataGridViewTextBoxColumn() { HeaderText = "版本号", Name = "VersionSec", DataPropertyName = "VersionSec", MinimumWidth = 50 });
            dataGridView1.Columns.Add(new DataGridViewTextBoxColumn() { HeaderText = "升级芯片", Name = "Meaasge1", DataPropertyName = "Meaasge1", MinimumWidth = 50 });
            dataGridView1.Columns.Add(new DataGridViewTextBoxColumn() { HeaderText = "簇数", Name = "PMCout", DataPropertyName = "PMCout", MinimumWidth = 50 });
            dataGridView1.Columns.Add(new DataGridViewTextBoxColumn() { HeaderText = "U盘所连接设备", Name = "Device", DataPropertyName = "Device", MinimumWidth = 100 });
            dataGridView1.Columns.Add(new DataGridViewTextBoxColumn() { HeaderText = "U盘中的升级字符", Name = "FlagUpdate", DataPropertyName = "FlagUpdate", MinimumWidth = 100 });
            dataGridView1.Columns.Add(new DataGridViewTextBoxColumn() { HeaderText = "升级预测结果", Name = "MeaasgeResult", DataPropertyName = "MeaasgeResult", MinimumWidth = 100 });
            dataGridView1.Columns.Add(new DataGridViewTextBoxColumn() { HeaderText = "升级实际结果", Name = "MeaasgeResultActual", DataPropertyName = "MeaasgeResultActual", MinimumWidth = 100 });
            dataGridView1.Dock = DockStyle.Fill;
            dataGridView1.ColumnHeadersHeight = 32;
            dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCellsExceptHeader;
            dataGridView1.AllowUserToAddRows = false;
            dataGridView1.AllowUserToDeleteRows = false;
            dataGridView1.BringToFront();
            // BindingList wraps modelSettingSource rather than copying it, so edits made in the
            // grid change that shared list. The handler is attached to this new instance, not to
            // the one made by the field initializer.
            SelDatatable = new BindingList<DiskAutoUpdateModel>(modelSettingSource);
            SelDatatable.ListChanged += SelDatatable_ListChanged;
            dataGridView1.DataSource = SelDatatable;
            dataGridView1.RowHeadersVisible = false;
            HelperExperSequence.dataGridVeiw_Style(dataGridView1);
        }
        /// <summary>
        /// Only traces item-level changes to the debug output. BindingList raises ItemChanged for
        /// property changes when the item type implements INotifyPropertyChanged; adds, removes and
        /// resets are ignored here.
        /// </summary>
        private void SelDatatable_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemChanged)
            {
                var changedItem = SelDatatable[e.NewIndex];
                Debug.WriteLine($"对象 {changedItem} 的属性发生了变化");
            }
        }
        /// <summary>
        /// 事实数据源列
        /// </summary>
        /// <param name="PMCount">自动升级该PM的数量 4008   5165   3085   3165</param>
        private void InitialPMProperty(int PMCount)
        {
            // For each PM index from 1 to PMCount, derives the register address of every PM model
            // property that matches an entry in CommonHelper.lstRTUModel. It stores that address
            // in CommonHelper.DicPMlst together with the PM's model and view. DicPMlst is cleared
            // first, so each call replaces the previous map, and a PMCount of 0 leaves it empty.
            int PMSystemRange = 0;
            int PMInteriorRange = 0;
            CommonHelper.DicPMlst.Clear();



            // These are the base addresses for the interior and system blocks. With an INV
            // connected and more than one PM, each later PM is shifted by 40 system and 108
            // interior registers. In every other case the bases equal the offsets subtracted
            // below, so table addresses pass through unchanged.
            var PMInterior = 4008;
            var PMSystem = 5000;

            for (int i = 1; i <= PMCount; i++)
            {
                if (CommonHelper.IsConnectINV)
                {
                    if(!(PMCount == 1))
                    {
                        // Example with an INV connected and PMCount 2: at i = 2 the system range
                        // is 40 and the interior range is 108; at i = 1 both are 0.
                        PMSystemRange = (i - 1) * 40;
                        PMInteriorRange = (i - 1) * 108;
                    }
                    else
                    {
                        PMInterior = 0x0C5D;
                        PMSystem = 0x0C0D;
                    }
                }
                else
                {
                    PMInterior = 0x0C5D;
                    PMSystem = 0x0C0D;
                }
                // Reflects over this PM's model properties; only properties that carry
                // UIHelpAttribute are mapped.
                var properties = CommonHelper.dicBdc[i.ToString()].uC_PMPara.PMModels.GetType().GetProperties();
                Array.ForEach(properties, p => {
                    var attr = p.GetCustomAttribute<UIHelpAttribute>();
                    if (attr != null)
                    {
                        // An entry matches when its trimmed Name and Funtion equal the attribute's
                        // trimmed Title and group and its trimmed PraName equals the property
                        // name. Properties with no matching entry are skipped.
                        var model = CommonHelper.lstRTUModel.Find(o => o.Name.Trim() == attr.Title.Trim() && o.Funtion.Trim() == attr.group.Trim() && o.PraName.Trim() == p.Name);
                        if (model != null)
                        {
                            CSVFileFormatModel csVFileFormatModel = new CSVFileFormatModel()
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
                                Remark = model.Remark
                            };
                            attr.Unit = csVFileFormatModel.Unit;
                            if (csVFileFormatModel != null)
                            {
                                // A missing start address is replaced on the shared lstRTUModel
                                // entry itself with 999999999, so the int.Parse calls below
                                // succeed. That value fits in an int, and the change stays in
                                // place for later calls.
                                if (model.StartAddress == null)
                                {
                                    model.StartAddress = "999999999";
                                }
                                // A system entry's new address is PMSystem + PMSystemRange + table
                                // address - 0x0C0D, tagged _03. Example, INV connected, PMCount 2,
                                // i = 2, table address 3085: 5000 + 40 + 3085 - 3085 = 5040,
                                // giving 5040_03.
                                if(csVFileFormatModel.Funtion.Contains("PM系统信息"))
                                {
                                    csVFileFormatModel.StartAddress = (PMSystem + PMSystemRange + int.Parse(model.StartAddress.Trim()) - 0x0C0D).ToString() + "_03";
                                }
                                else
                                {
                                    // Interior entries at 0x0C35 and 0x0C39 keep their table
                                    // address for every PM, while the others shift like system
                                    // entries. Example, same case, table address 3165: 4008 + 108
                                    // + 3165 - 3165 = 4116, giving 4116_04.
                                    if (int.Parse(model.StartAddress.Trim()) == 0x0C35 || int.Parse(model.StartAddress.Trim()) == 0x0C39)
                                        csVFileFormatModel.StartAddress = $"{int.Parse(model.StartAddress.Trim())}_04";
                                    else
                                    csVFileFormatModel.StartAddress = (PMInterior + PMInteriorRange + int.Parse(model.StartAddress.Trim()) - 0x0C5D).ToString() + "_04";

                                }
                                string key;
                                // This second pass appends another suffix on top of the first, so
                                // a normal interior entry ends as 4116_04_04 and a system entry as
                                // 5040_03_03. The keys built below depend on these exact strings.
                                if (csVFileFormatModel.Funtion.Contains("PM系统信息"))
                                {
                                    //第二个Pm组从40组开始
                                    ushort SecondPM = 0;
                                    // SecondPM adds 40 for each PM after the first. With an INV
                                    // connected, the two registers tested below move to a fixed
                                    // base plus this shift; otherwise they move to fixed addresses
                                    // that are the same for every i. Example at i = 2: 0x3AA8 + 40
                                    // = 15056, which after both suffixes reads 15056_03_03.
                                    if (i >= 2) SecondPM = (ushort)((i - 1) * 40);
                                    if (CommonHelper.IsConnectINV) ///查看是否连接电池箱
                                    {
                                        if (int.Parse(model.StartAddress.Trim()) == 0x394) //如果是916 意味是PM系统的第一个寄存器
                                        {
                                            csVFileFormatModel.StartAddress = (0x3AA8 + SecondPM).ToString();
                                            csVFileFormatModel.StartAddress = csVFileFormatModel.StartAddress + "_03";
                                        }
                                        if (int.Parse(model.StartAddress.Trim()) == 0x396) //918
                                        {
                                            csVFileFormatModel.StartAddress = (0x3AAA + SecondPM).ToString();
                                            csVFileFormatModel.StartAddress = csVFileFormatModel.StartAddress + "_03";
                                        }
                                    }
                                    else
                                    {
                                        if (int.Parse(model.StartAddress.Trim()) == 0x394) //如果是916 意味是PM系统的第一个寄存器
                                        {
                                            csVFileFormatModel.StartAddress = 0x4DCC.ToString();
                                            csVFileFormatModel.StartAddress = csVFileFormatModel.StartAddress + "_03";
                                        }
                                        if (int.Parse(model.StartAddress.Trim()) == 0x396) //918
                                        {
                                            csVFileFormatModel.StartAddress = 0x4DCE.ToString();
                                            csVFileFormatModel.StartAddress = csVFileFormatModel.StartAddress + "_03";
                                        }
                                        
                                    }
                                    csVFileFormatModel.StartAddress = csVFileFormatModel.StartAddress + "_03";
                                    // The 0x0C5B entry overrides everything above with its
                                    // untranslated address and a _04_04 suffix, so it is the same
                                    // for every PM; only the trailing index in the key tells the
                                    // PMs apart.
                                    if (int.Parse(model.StartAddress.Trim()) == 0x0C5B ) //3163 eeprom配置数量
                                    {
                                        csVFileFormatModel.StartAddress = $"{int.Parse(model.StartAddress.Trim())}_04_04";
                                    }
                                }
                                else
                                {
                                    csVFileFormatModel.StartAddress = csVFileFormatModel.StartAddress + "_04";
                                }
                                // The key joins address, count, property name and PM index; for
                                // example, Count 1, PraName P and i = 2 give 4116_04_04_1_P_2.
                                key = $"{csVFileFormatModel.StartAddress}_{csVFileFormatModel.Count}_{csVFileFormatModel.PraName}_{i}";

                                // A repeated key keeps the first entry and drops the later one
                                // without notice.
                                if (CommonHelper.DicPMlst.ContainsKey(key) == false)
                                {
                                    CommonHelper.DicPMlst.Add(key, new Tuple<CSVFileFormatModel, VM_PMModelcs, UC_PMParaView>(csVFileFormatModel, CommonHelper.dicBdc[i.ToString()].uC_PMPara.PMModels, CommonHelper.dicBdc[i.ToString()].uC_PMPara));
                                    // For the MNum property, the PM model is also added to
                                    // UCAutoUpdate.keyValuePairsDictionary_PMModelcs. If that
                                    // collection then reports it holds the model, the model's
                                    // Address is set to this key.
                                    if (csVFileFormatModel.PraName == "MNum")
                                    {
                                        UCAutoUpdate.keyValuePairsDictionary_PMModelcs.Add(CommonHelper.dicBdc[i.ToString()].uC_PMPara.PMModels);
                                        var Ispmmodel = UCAutoUpdate.keyValuePairsDictionary_PMModelcs.Contains(CommonHelper.dicBdc[i.ToString()].uC_PMPara.PMModels);
                                        if (Ispmmodel) CommonHelper.dicBdc[i.ToString()].uC_PMPara.PMModels.Address = key;

                                    }
                                }
                            }
                        }
                    }
                });
            }
        }
        #endregion
    }



}
