/*
 * Builds the auto-update control: it clears the temporary xlsx folder, creates four UC_PCan panels
 * and six UC_SerialportControl panels, and places them in the layout panels made by
 * InitializeComponent. Each panel gets its own IFlashLogger, looked up in the IOC container under
 * a different key. The constructor also wires handlers into static events on CommandProcesser,
 * UC_RecordCommunicationLog, ShinebusHelperMainUI and HelperAction, so progress text, screenshot
 * requests and stop requests from that shared code reach this instance. The static ReplaceStrings
 * delegate swaps named placeholders in each task row for values from definitelTuples. The
 * screenshot handlers run on the thread pool and write their result into the step's output_value.
 */
#define Debug
using Renrano.CANBasic.Helper;
using Renrano.CANBasic.UC;
using Renrano.Component;
using Renrano.Component.Cls;
using Renrano.Component.Frm;
using Renrano.Component.Oscilloscope.Model;
using Renrano.Component.UC;
using Renrano.Core;
using Renrano.DuiHelpers;
using Renrano.FlashLoggerHelper;
using Renrano.Shinebus.UI.AutoUpdateProcess;
using Renrano.SQLite;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OpenCvSharp.Flann;
using ScottPlot;
using ScottPlot.Plottables;
using ShineBus;
using ShineBus.SerialPortHelper;
using Renrano.Shinebus.Frm;
using Renrano.Shinebus.Helper;
using ShineBus.Common;
using ShineBus.Model;
using ShineBus.UI;
using Sunny.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using System.Windows.Forms;
using TestTaskAPI;
using System.Windows.Forms.DataVisualization.Charting;
using System.Collections.Concurrent;
using System.Reactive.Subjects;
using System.Data.SqlTypes;
using ZedGraph;
using System.Windows.Media;
using Color = System.Drawing.Color;
using FontStyle = System.Drawing.FontStyle;
using Rectangle = System.Drawing.Rectangle;
using Image = System.Drawing.Image;
using System.Windows.Media.Media3D;
using System.Windows.Forms;
using System.Timers;
using Renrano.ThirdPartAssistantProcess;
using System.Media;
#pragma warning disable CS8603
namespace Renrano.Shinebus.UI.AutoCal;

public partial class UCAutoUpdateVerSec : BaseUI
{
     #region Properties

    /// <summary>
    ///     temp.xlsx文件临时生成的路径
    /// </summary>
    public static string MessageTempxlsxFileDirection => Path.Combine(Service.ProgramDesktop, "AutoUpdate(2.0)_Log", "AutoUpdate(2.0)_Message_Directory", "TempxlsxFile");

    #endregion

    #region Fields and Readonly Properties

    /// <summary>
    /// Static, so it is shared by every instance of this control and by any code that holds the
    /// type.
    /// </summary>
    public static System.Action? StopSerialPort;
    // 关于读取参数的一些替换操作
    /// <summary>
    ///     替换设定的大字符串
    /// </summary>
    public static System.Action? ReplaceStrings;

    /// <summary>
    ///     主任务取消执行的弹出方式
    /// </summary>
    public static CancellationTokenSource cancellationTokenSourceMainRead;


    /// <summary>
    /// Keyed by an int, with each entry holding a list of string pairs.
    /// </summary>
    private Dictionary<int, List<(string, string)>> DicDifferentTimesLogFileName =
        new Dictionary<int, List<(string, string)>>();


    /// <summary>
    ///     表格的数据
    /// </summary>
    public List<UITaskProcesser> uITaskProcessers_Current = new List<UITaskProcesser>();

    private readonly List<UITaskProcesser> uITaskProcessersCurrent_Total = new List<UITaskProcesser>();

    /// <summary>
    /// Starts checked, so this option is the selection when the control first appears.
    /// </summary>
    private readonly RadioButton RadioBtn = new RadioButton
    {
        Text = "Communication Line Detection", Checked = true, AutoSize = true
    };

    private readonly RadioButton RadioBtn2 = new RadioButton
    {
        Text = "BM Detection", AutoSize = true
    };

    /// <summary>
    /// Its caption also serves as the run-state flag. The Close handler treats the text "停止" as "a
    /// run is in progress" and, after stopping, puts this language string back.
    /// </summary>
    private readonly UIButton BtnStartProcess = new UIButton
    {
        Text = PubLangSer.Lang(Langs.Langs_UIs_AutoCalibrationIV046), Dock = DockStyle.Fill
    };

    private readonly UIButton BtnExport = new UIButton
    {
        Text = "导出", Dock = DockStyle.Fill
    };

    /// <summary>
    ///     当前执行的任务
    /// </summary>
    private readonly List<VM_AutoUConfigueModel> Current_UpdateItemtask = new List<VM_AutoUConfigueModel>();

    /// <summary>
    /// Holds controls gathered at run time.
    /// </summary>
    private readonly List<Control> listcontrol = new List<Control>();

    /// <summary>
    /// Run-state flags used by other parts of the class.
    /// </summary>
    private bool processing;

    /// <summary>
    /// Logger for the control itself, resolved under the UC_CANView key in the constructor. The CAN
    /// and serial panels each get their own logger.
    /// </summary>
    public IFlashLogger flashLoggerExtension = null;

    private bool iniWriteHeaderData;

    #region  动态创建can组件  Dynamic generation UC_Pcan component

    /// <summary>
    ///     CAN1相关的组件
    /// </summary>
    private UC_PCan uC_PCan1 = null;

    /// <summary>
    ///  CAN3
    /// </summary>
    private UC_PCan uC_PCan3 = null;

    /// <summary>
    ///     CAN2相关的组件
    /// </summary>
    private UC_PCan uC_PCan2 = null;

    /// <summary>
    /// CAN4
    /// </summary>
    private UC_PCan uC_PCan4 = null;
    #endregion


    #region  动态创建RS485组件

    /// <summary>
    /// Six serial-port panels. The constructor creates each one with a caption and the shared
    /// device. Each gets a logger except uC_485_1..6 where shown below.
    /// </summary>
    private UC_SerialportControl uC_485_1 = null;


    private UC_SerialportControl uC_485_2 = null;

    private UC_SerialportControl uC_485_4 = null;

    private UC_SerialportControl uC_485_3 = null;

    private UC_SerialportControl uC_485_5 = null;

   private UC_SerialportControl uC_485_6 = null;
    #endregion
    /// <summary>
    /// Collections of the CAN and serial panels.
    /// </summary>
    private readonly List<UC_PCan> uC_PCanslist = new List<UC_PCan>();

    public List<UC_SerialportControl> uC_485list = new List<UC_SerialportControl>();

    /// <summary>
    ///     显示流程步骤的流程日志
    /// </summary>
    private string flashLoggerExtensionRecordLogName_totalPath = string.Empty;

    /// <summary>
    /// BindingList(IList) wraps the given list rather than copying it, so edits made through
    /// SelDatatable change modelSettingSource too. modelSettingSource must be static here, because
    /// a field initializer cannot read instance members.
    /// </summary>
    private readonly BindingList<AutoUpdateModel> SelDatatable = new BindingList<AutoUpdateModel>(modelSettingSource);

    /// <summary>
    /// Built from the program directory, giving ...\Config\AutoUpdateD under it.
    /// </summary>
    private readonly string pathSourceString = Service.ProgramDir + "\\Config\\AutoUpdateD";

    /// <summary>
    /// Names of devices chosen for update.
    /// </summary>
    private List<string> dataDeviceToUpdate = new List<string>();

    /// <summary>
    /// Holds the step currently being processed.
    /// </summary>
    private VM_AutoUConfigueModel vM_AutoUConfigueModel = null;

    /// <summary>
    ///   日志输出信息记录
    /// </summary>
    private readonly UIRichTextBox UIRichTextBox = new UIRichTextBox
    {
        Dock = DockStyle.Fill, Font = new Font("微软雅黑", 9F)
    };

    /// <summary>
    /// Panel counterpart to the rich text log box, filled and docked the same way.
    /// </summary>
    private readonly CustomPanel UIRichTextBox_CustomPanel = new CustomPanel
    {
        Dock = DockStyle.Fill, Font = new Font("微软雅黑", 9F)
    };

    /// <summary>
    /// Configured and returned by createuiSheetName. Because this is a single field, every call to
    /// that method changes the same control.
    /// </summary>
    private UIComboTreeView uiComboTreeView2 = new UIComboTreeView();

    public List<string> listSheetname = null;

    public List<string> listSheetnameContainsSheetNames = new List<string>();


    /// <summary>
    /// Path of the xlsx template used for the NorthAmerica layout, under
    /// Config\AutoUpdateVerSecDirectory in the program directory.
    /// </summary>
    private string tempPathxlsxNorth = Path.Combine(Service.ProgramDir, "Config", "AutoUpdateVerSecDirectory",
        "NorthAmerica", "模板2.xlsx");

    /// <summary>
    ///     finish all task task
    /// </summary>
    private bool processedTask;

    /// <summary>
    ///     开启读取文件上传的流程数据使能的判断
    /// </summary>
    private bool isUploadFile;

    /// <summary>
    /// Tree nodes built for the sheet selector.
    /// </summary>
    private readonly List<TreeNode> treeNodes = new List<TreeNode>();

    private string TranslatePath = string.Empty;

    /// <summary>
    /// Bounded to 20 items. With the default full mode, writers wait once 20 strings are queued
    /// until a reader takes one.
    /// </summary>
    private Channel<string> channel = System.Threading.Channels.Channel.CreateBounded<string>(20);

    /// <summary>
    /// Option flags read by other parts of the class.
    /// </summary>
    private bool isUniform;

    private bool isOCr;

    /// <summary>
    ///     显示中文 文件夹目录
    /// </summary>
    private string selectedDirectoryMain = Path.Combine(Service.ProgramDesktop, "AutoUpdate(2.0)_Log"); // 主文件夹目录

    /// <summary>
    /// Stays empty until the constructor sets it to the AutoUpdate(2.0)_Message_Directory subfolder
    /// of selectedDirectoryMain.
    /// </summary>
    private string selectedDirectory = string.Empty;

    /// <summary>
    /// Static and reassigned in every constructor, so after several instances are created it refers
    /// to the channel of the last one built.
    /// </summary>
    public static MessageChannel<List<VM_AutoUConfigueModel>> messageChannel;
    #endregion
    /// <summary>
    ///     构造函数
    /// </summary>
    /// <param name="RalsaLioDownload"></param>
    public UCAutoUpdateVerSec(Device RalsaLioDownload)
    {
        // Created first, before any control exists, and bound to
        // subjecRealTimeUpdateMessageMessageStatus.
        messageChannel = new MessageChannel<List<VM_AutoUConfigueModel>>(subjecRealTimeUpdateMessageMessageStatus);
        #region temp.xlsx文件每次一开启就需要清空整个TempxlsxFile文件夹

        // Makes sure the temp folder exists so that the DirectoryInfo enumeration below has a
        // folder to read.
        if (!Directory.Exists(MessageTempxlsxFileDirection))
        {
            System.IO.Directory.CreateDirectory(MessageTempxlsxFileDirection);
        }

        var folderPath = MessageTempxlsxFileDirection;
        DirectoryInfo root = new DirectoryInfo(folderPath);
        // GetFiles lists only the top level, so files directly in TempxlsxFile are deleted on
        // every construction, but subfolders and their contents stay.
        foreach (var VARIABLE in root.GetFiles())
        {
            VARIABLE.Delete();
        }

        #endregion

        // Must run before the layout code below, because splitContainer1, splitContainer2 and the
        // table layout panels are created inside it.
        InitializeComponent();
        splitContainer1.Panel1Collapsed = false;
        splitContainer2.Panel2Collapsed = true;
        // Each construction gives the downloader a fresh GUID string as its identifier, together
        // with the UC_TorbeVelMaintenance type name.
        downloader = new Downloader(RalsaLioDownload, Guid.NewGuid().ToString(), typeof(UC_TorbeVelMaintenance).Name);
        // ShinebusDevice must be set here, before the serial panels below are built, because each
        // of their constructors is given it.
        ShinebusDevice = RalsaLioDownload;
        // 赋值
        GetVariableRegisterConfig();
        // 动态创建相关的控件，设置UC_PCan 的高，为120，拖动到tableLayoutPanel_top 里面

        #region 动态创建CAN&RS485的组件 Dynamic creation of CAN and RS485 components

        uC_PCan1 = new UC_PCan
        {
            Dock = DockStyle.Fill,
            Name = "PM1:主簇BM末端CAN"
        };
        // The displayed title is set separately from Name. For uC_PCan4 the two differ: its Name
        // is the INV-to-PM2 text, but its title is the plain CAN bus caption.
        uC_PCan1.TitleString = "PM1:主簇BM末端CAN";
        uC_PCan2 = new UC_PCan
        {
            Dock = DockStyle.Fill,
            Name = "INV到PM1(CAN)"
        };
        uC_PCan2.TitleString = "PM1:INV到PM1(CAN)";
        uC_PCan3 = new UC_PCan
        {
            Dock = DockStyle.Fill,
            Name = "PM2:从簇BM末端CAN"
        };
        uC_PCan3.TitleString = "PM2:从簇BM末端CAN";
        uC_PCan4 = new UC_PCan
        {
            Dock = DockStyle.Fill,
            Name = "INV到PM2(CAN)"
        };

        uC_PCan4.TitleString ="CAN总线";
        // All four CAN panels are given the same group box height of 120.
        uC_PCan1.SetGroupBoxSize(120);
        uC_PCan2.SetGroupBoxSize(120);
        uC_PCan3.SetGroupBoxSize(120);
        uC_PCan4.SetGroupBoxSize(120);

        // Each serial panel gets its caption, the shared device and vM_UniformModelMVVMModels.
        uC_485_1 = new UC_SerialportControl("PM1:INV到PM1(485)", ShinebusDevice, vM_UniformModelMVVMModels)
        {
            Dock = DockStyle.Fill
        };
        uC_485_4 = new UC_SerialportControl("PM2:INV到PM2(485)", ShinebusDevice, vM_UniformModelMVVMModels)
        {
            Dock = DockStyle.Fill
        };
        uC_485_2 = new UC_SerialportControl("PM2:INV到PM3(485)", ShinebusDevice, vM_UniformModelMVVMModels)
        {
            Dock = DockStyle.Fill
        };
        uC_485_3 = new UC_SerialportControl("USB口升级", ShinebusDevice, vM_UniformModelMVVMModels)
        {
            Dock = DockStyle.Fill
        };

        uC_485_5 = new UC_SerialportControl("工装板", ShinebusDevice, vM_UniformModelMVVMModels)
        {
            Dock = DockStyle.Fill
        };

        uC_485_6 = new UC_SerialportControl("工装板2",ShinebusDevice,vM_UniformModelMVVMModels){
            Dock = DockStyle.Fill
        };

        // Called on all six serial panels.
        uC_485_1.VisibleBaud();
        uC_485_2.VisibleBaud();
        uC_485_3.VisibleBaud();
        uC_485_4.VisibleBaud();
        uC_485_5.VisibleBaud();
        uC_485_6.VisibleBaud();


        // Fills tableLayoutPanel_top as a 2x2 grid: CAN1 and CAN2 in row 0, and CAN3 and CAN4 in
        // row 1 below.
        tableLayoutPanel_top.Controls.Add(uC_PCan1, 0, 0);
        tableLayoutPanel_top.Controls.Add(uC_PCan2, 1, 0);

        // Each CAN panel gets a logger from the IOC container under a different type-name key, and
        // Register is called on it right away. The result is used without a null check.
        uC_PCan1.flashLoggerExtension =
            IOC.Default.GetInstance<Component.Oscilloscope.Model.IFlashLogger>(typeof(Form1).Name);
        uC_PCan1.flashLoggerExtension.Register();

        uC_PCan2.flashLoggerExtension =
            IOC.Default.GetInstance<Component.Oscilloscope.Model.IFlashLogger>(typeof(UC_OneClickTimeSetting).Name);
        uC_PCan2.flashLoggerExtension.Register();


        tableLayoutPanel_top.Controls.Add(uC_PCan3, 0, 1);
        tableLayoutPanel_top.Controls.Add(uC_PCan4, 1, 1);
        
        uC_PCan3.flashLoggerExtension = IOC.Default.GetInstance<Component.Oscilloscope.Model.IFlashLogger>(typeof(FrmTipsBox).Name);
        uC_PCan3.flashLoggerExtension.Register();

        uC_PCan4.flashLoggerExtension = IOC.Default.GetInstance<Component.Oscilloscope.Model.IFlashLogger>(typeof(ShineBus.Frm.FrmSetting).Name);
        uC_PCan4.flashLoggerExtension.Register();



        // Loggers for serial panels 1, 3 and 5 are assigned first and then registered together.
        // Panels 4, 2 and 6 follow the same assign-then-register order.
        uC_485_1.flashLoggerExtension = IOC.Default.GetInstance<IFlashLogger>(typeof(FrmExtractContent).Name);
        uC_485_3.flashLoggerExtension = IOC.Default.GetInstance<IFlashLogger>(typeof(IndexTask).Name);
        uC_485_5.flashLoggerExtension = IOC.Default.GetInstance<IFlashLogger>(typeof(BMModel).Name);
        uC_485_1.flashLoggerExtension.Register();
        uC_485_3.flashLoggerExtension.Register();
        uC_485_5.flashLoggerExtension.Register();

        uC_485_4.flashLoggerExtension = IOC.Default.GetInstance<IFlashLogger>(typeof(FrmUploadShinebus).Name);
        uC_485_4.flashLoggerExtension.Register();

        uC_485_2.flashLoggerExtension = IOC.Default.GetInstance<IFlashLogger>(typeof(CommandProcesser).Name);
        uC_485_6.flashLoggerExtension = IOC.Default.GetInstance<IFlashLogger>(typeof(FeishuAPIHelperUsage).Name);


        uC_485_2.flashLoggerExtension.Register();
        uC_485_6.flashLoggerExtension.Register();
       

        // Controls.Add without a position puts each panel in the next free cell. Panels 1 and 2 go
        // in one table, panels 3, 4 and 6 in the second, and panel 5 alone in panel3.
        tableLayoutPanel_485.Controls.Add(uC_485_1);
        tableLayoutPanel_485.Controls.Add(uC_485_2);

       
        tableLayoutPanel_485_2.Controls.Add(uC_485_3);
        tableLayoutPanel_485_2.Controls.Add(uC_485_4);
        tableLayoutPanel_485_2.Controls.Add(uC_485_6);
        panel3.Controls.Add(uC_485_5);

        #endregion

        #region  注意这里面合并地址的组件是跟着主界面的

        // Static switches shared with the logging code. Turning them on here lets received
        // communication data and file recording flow while this control exists.
        FlashLogger.IsWriting = true;
        UC_RecordCommunicationLog.OnActionGetReceivedData += RichBoxOutputRecordStatusStrings;
        UIRichTextBox.ContextMenuStrip = contextMenuStrip1;

        // Resolved under the UC_CANView key and registered like the panel loggers.
        flashLoggerExtension = IOC.Default.GetInstance<IFlashLogger>(typeof(UC_CANView).Name);
        flashLoggerExtension.Register();

        // 显示的用法
        ActionShowMessage += RichboxOutputStringNew;

        // 新版本的保存图片方式处理
        CommandProcesser.NotifiedMessage += RichboxOutputNotifiedMessage;
        // Connects CommandProcesser's screenshot requests to the two handlers below. The "Winform"
        // one sets output_value in every branch, while the "SCO" one does so only in its EEPROM
        // branch.
        CommandProcesser.SnipatePicWinform += SnipatePicWinformFun;
        CommandProcesser.SnipatePicSCO += SnipatePicSCOFun;
        // Passes the same string as both the directory and the ref file name argument of
        // CommandProcesser.Snipate.
        SnipateUCAutoUpdateVerSec += path => CommandProcesser.Snipate(this, path, ref path);


        // These are static events, so each constructed instance adds its own handler and each
        // raise reaches every instance that subscribed.
        CommandProcesser.LastAction += LastAction;
        CommandProcesser.printExport += printExport;
        CommandProcesser.ENDAction += ENDActionFunc;
        CommandProcesser.actionCancellItem += GetActionCancellItem;

        UC_RecordCommunicationLog.IsRecordFile = true;

        ClearStrings += ClearStringsFunc;

        // Control.DoubleBuffered is protected, so it is set through reflection. This turns on
        // double buffering for the frequently updated group box and log box.
        groupBox1.GetType().GetProperty("DoubleBuffered",
                BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(groupBox1, true, null);
        UIRichTextBox.GetType().GetProperty("DoubleBuffered",
                BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(UIRichTextBox, true, null);
        groupBox1.Controls.Add(UIRichTextBox);
        groupBox2.Controls.Add(BtnStartProcess);
        groupBox4.Controls.Add(BtnExport);

        groupBox4.Text = PubLangSer.Lang(Langs.Langs_UIs_LogData);
        BtnExport.Text = PubLangSer.Lang(Langs.Langs_UIs_LogData);

        // Acts only when the start button shows "停止". It then closes the ports, cancels the main
        // token, restores the caption and closes the main form's port. Since Cancel has just run,
        // ThrowIfCancellationRequested always throws here, and the catch below writes that
        // exception to the error log.
        ShinebusHelperMainUI.Close += () =>
        {
            try
            {
                if (BtnStartProcess.Text == "停止")
                {
                    CloseAllSerialport();
                    MessageBox.Show("当前流程已经终止!");
                    cancellationTokenSourceMainRead.Cancel();
                    BtnStartProcess.Text = PubLangSer.Lang(Langs.Langs_UIs_AutoCalibrationIV046);
                    RichboxOutputStrings("当前流程已经停止", false);
                    var mainForm = ShinebusHelpWin.MajorForm as MainForm;
                    mainForm.serialPort1Close();
                    if (cancellationTokenSourceMainRead.Token.IsCancellationRequested)
                        cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        };
        ReplaceStrings += () =>
        {
            // 小的数据字典转换

            var convertbadgevalue = definitelTuples.Select(t => t.Name).ToList();
            var listtemptuples = uITaskProcessers_Current;
            foreach (var VARIABLE in listtemptuples)
            {
                var modelList = VARIABLE.modelSettingSource;
                foreach (var dd in modelList)
                {
                    // start_register is matched on its trimmed text. For example, if
                    // definitelTuples holds Name "A" with Value "0x10", a row whose start_register
                    // is " A " becomes "0x10". Names with no entry are left unchanged.
                    if (!string.IsNullOrEmpty(dd.start_register))
                        if (convertbadgevalue.Contains(dd.start_register.Trim()))
                        {
                            var curbdagevalue = definitelTuples.FirstOrDefault(t => t.Name == dd.start_register.Trim());
                            if (curbdagevalue != null)
                            {
                                dd.start_register = curbdagevalue.Value;
                            }
                        }


                    // write_value and compare_value are checked against the trimmed name list but
                    // looked up by their untrimmed text.
                    if (convertbadgevalue.Contains(dd.write_value.Trim()))
                    {
                        var curbdagevalue = definitelTuples.FirstOrDefault(t => t.Name == dd.write_value);
                        if (curbdagevalue != null) dd.write_value = curbdagevalue.Value;
                    }

                    if (convertbadgevalue.Contains(dd.compare_value.Trim()))
                    {
                        var curbdagevalue = definitelTuples.FirstOrDefault(t => t.Name == dd.compare_value);
                        if (curbdagevalue != null) dd.compare_value = curbdagevalue.Value;
                    }
                }
            }
        };

        // Starts empty, so ReplaceStrings changes nothing until entries are added to this list.
        definitelTuples = new List<DefinitelTuple>();

        // 设置事件
        BtnStartProcess.Click += AABtnStartProcessNewVersion_Click;
        BtnExport.Click += BtnExportLogFile_Click;

        // 设置字体
        BtnStartProcess.Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
        BtnExport.Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
        RenameAllDevice();

        // Static flag on UCAutoUpdate, set on for any instance once this control is built.
        UCAutoUpdate.startToLog = true;
        checkBox_enable.Text = "升级总次数:";

        #endregion

        // Writes the localized communication-failure text to the log only when the status is
        // false. A true status produces no output.
        HelperAction.OnCommunicationStatus += o =>
        {
            if (!o)
                RichboxOutputStrings(PubLangSer.Lang(Langs.Langs_UIs_CommunicationFailure) ?? "", false);
        };
        // Must follow the field initializer of selectedDirectoryMain. It gives the message folder
        // whose TempxlsxFile subfolder was cleared above.
        selectedDirectory = Path.Combine(selectedDirectoryMain, "AutoUpdate(2.0)_Message_Directory");
        RichboxOutputStringsShowMessage += RichboxOutputStringsShowMessageFunc;
        // Colors only the groupBox5 caption blue. The helper resets every child back to the
        // default text color.
        SetGroupBoxTextColor(groupBox5, System.Drawing.Color.Blue);
    }

    // 方法：在GroupBox标题上显示当前工步信息
    private void RichboxOutputStringsShowMessageFunc(string obj)
    {
        // Wrapped in UpdateUI so the step text can be set on the group box caption.
        this.UpdateUI((System.Action)(() => {
            groupBox5.Text = "工步视图:  " + obj;
        }));
    }

    /// <summary>
    /// Static hook, so any code can push the current step text into the caption of the most
    /// recently subscribed instance.
    /// </summary>
    public static Action<string> RichboxOutputStringsShowMessage { get; set; }

    // 方法：设置GroupBox文本颜色
    private void SetGroupBoxTextColor(GroupBox groupBox, Color textColor)
    {
        // Child controls inherit ForeColor from their parent unless they set their own, so the
        // loop below restores each child so that only the caption takes the new color.
        groupBox.ForeColor = textColor;

        // 遍历GroupBox内的所有控件
        foreach (Control control in groupBox.Controls)
        {
            ResetControlForeColor(control);
        }
    }

    // 方法：重置控件的前景色，确保子控件不受影响
    private void ResetControlForeColor(Control control)
    {
        // Recurses through every level of nested controls, so deeply nested children are reset as
        // well.
        control.ForeColor = SystemColors.ControlText; // 重置为默认前景色  

        if (control.HasChildren)
        {
            foreach (Control child in control.Controls)
            {
                ResetControlForeColor(child);
            }
        }
    }


    /// <summary>
    ///     截图图片的SC模式
    /// </summary>
    private void SnipatePicSCOFun(VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
    {
        // Runs on a thread-pool task. Any exception inside it is caught and dropped, and the
        // step's output_value then stays as it was.
        Task.Run(() =>
        {
            try
            {
                var Current_DataModels = VM_AutoUConfigueModelParas.DataModel as AutoUConfigueModel;
                if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.write_value))
                {
                    // Case-insensitive, so "eeprom" also selects this branch. The image goes under
                    // Desktop\EEPROM\<yyyyMMdd> as form_screenshot<yyyyMMddHHmmss>.png, and the
                    // returned path is written to output_value.
                    if (string.Equals(VM_AutoUConfigueModelParas.write_value, "EEPROM", StringComparison.OrdinalIgnoreCase))
                    {
                        // 存储到EEPROM
                        var parentDirectory0 =
                            Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + "\\EEPROM\\" +
                            DateTime.Now.ToString("yyyyMMdd");
                        var fileName0 = System.IO.Path.Combine(parentDirectory0,"form_screenshot" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".png");
                        var snipatePicPath = CommandProcesser.Snipate(this,  parentDirectory0, ref fileName0);
                        Current_DataModels.output_value = "截图成功!位置:" + snipatePicPath;
                    }

                    // Reached only when write_value names an existing directory. The screenshot
                    // then goes through the SnipateUCAutoUpdateVerSec delegate, and output_value
                    // is not updated on this path.
                    if (Directory.Exists(VM_AutoUConfigueModelParas.write_value))
                    {
                        if (!Directory.Exists(VM_AutoUConfigueModelParas.write_value))
                        {
                            System.IO.Directory.CreateDirectory(VM_AutoUConfigueModelParas.write_value);
                        }
                        SnipateUCAutoUpdateVerSec?.Invoke(VM_AutoUConfigueModelParas.write_value);
                    }
                }
                else
                {
                    // With no write_value, the screenshot goes to the program desktop folder,
                    // again without setting output_value.
                    var path = Path.Combine(Service.ProgramDesktop);
                    SnipateUCAutoUpdateVerSec?.Invoke(path);
                }
            }
            catch (Exception ex)
            {
            }
        });
    }

    /// <summary>
    ///     截图图片的SC模式
    /// </summary>
    private void SnipatePicWinformFun(VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
    {
        // Same branches as the SCO handler, but every path calls CommandProcesser.Snipate directly
        // and writes "截图成功!位置:" plus the returned path into output_value.
        Task.Run(() =>
        {
            try
            {
                var Current_DataModels = VM_AutoUConfigueModelParas.DataModel as AutoUConfigueModel;
                if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.write_value))
                {
                    if (string.Equals(VM_AutoUConfigueModelParas.write_value, "EEPROM", StringComparison.OrdinalIgnoreCase))
                    {
                        // 存储到EEPROM
                        var parentDirectory0 =
                            Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + "\\EEPROM\\" +
                            DateTime.Now.ToString("yyyyMMdd");
                        var fileName0 = System.IO.Path.Combine(parentDirectory0,
                            "form_screenshot" +
                            DateTime.Now.ToString("yyyyMMddHHmmss") + ".png");
                        var snipatePicPath = CommandProcesser.Snipate(this, parentDirectory0, ref fileName0);
                        Current_DataModels.output_value = "截图成功!位置:" + snipatePicPath;
                    }

                    if (Directory.Exists(VM_AutoUConfigueModelParas.write_value))
                    {
                        if (!Directory.Exists(VM_AutoUConfigueModelParas.write_value))
                        {
                            System.IO.Directory.CreateDirectory(VM_AutoUConfigueModelParas.write_value);
                        }

                        // The file name is built from write_value and a seconds-resolution
                        // timestamp. Two shots in the same second share the same name.
                        var fileName0 = System.IO.Path.Combine(VM_AutoUConfigueModelParas.write_value,
                            "form_screenshot" +
                            DateTime.Now.ToString("yyyyMMddHHmmss") + ".png");
                        var snipatePicPath =
                            CommandProcesser.Snipate(this, VM_AutoUConfigueModelParas.write_value, ref fileName0);
                        Current_DataModels.output_value = "截图成功!位置:" + snipatePicPath;
                    }
                }
                else
                {
                    var path = Path.Combine(Service.ProgramDesktop);
                    // The desktop path is passed both as the directory and as the ref file name.
                    var snipatePicPath = CommandProcesser.Snipate(this, path, ref path);
                    Current_DataModels.output_value = "截图成功!位置:" + snipatePicPath;
                }
            }
            catch (Exception ex)
            {
            }
        });
    }

    /// <summary>
    /// Get-or-add: the first tool stored under a device name wins. Later calls with the same name
    /// return that stored tool and ignore the passed one, and the TryGetValue check keeps Add from
    /// seeing a duplicate key.
    /// </summary>
    private PRDMeasurementTool CreateNetDeviceConfigs(string deviceName, PRDMeasurementTool pRDMeasurementTool)
    {
        if (deviceConfigs.TryGetValue(deviceName, out var pRDMeasurementToolReal))
        {
            return pRDMeasurementToolReal;
        }

        deviceConfigs.Add(deviceName, pRDMeasurementTool);
        return pRDMeasurementTool;
    }

    /// <summary>
    ///     创建one任务的下拉框
    /// </summary>
    /// <returns></returns>
    private UIComboTreeView createuiSheetName()
    {
        // Configures the shared uiComboTreeView2 as a checkbox drop-down list docked to the top.
        // Each call adds one more NodesSelected handler, so calling it twice would fire
        // uiComboTreeView2_NodesSelected twice per selection.
        uiComboTreeView2.CheckBoxes = true;
        uiComboTreeView2.DropDownStyle = UIDropDownStyle.DropDownList;
        uiComboTreeView2.FillColor = Color.White;
        uiComboTreeView2.Font = new Font("微软雅黑", 8F);
        uiComboTreeView2.MinimumSize = new Size(100, 0);
        uiComboTreeView2.Name = "uiComboTreeView2";
        uiComboTreeView2.Size = new Size(100, 25);
        uiComboTreeView2.TabIndex = 65;
        uiComboTreeView2.TextAlignment = ContentAlignment.MiddleLeft;
        uiComboTreeView2.Watermark = "";
        uiComboTreeView2.RectColor = Color.Black;
        uiComboTreeView2.Dock = DockStyle.Top;
        uiComboTreeView2.ZoomScaleRect = new Rectangle(0, 0, 0, 0);

        uiComboTreeView2.NodesSelected += uiComboTreeView2_NodesSelected;
        return uiComboTreeView2;
    }

    #region 界面控件

    /// <summary>
    /// Designer-declared controls. They stay null until InitializeComponent creates them, so the
    /// constructor reaches them only after that call.
    /// </summary>
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_top;
    private System.Windows.Forms.ToolStrip toolStrip1;
    private System.Windows.Forms.ToolStripButton toolStripButton1;
    private System.Windows.Forms.Panel panel2;
    private System.Windows.Forms.SplitContainer splitContainer1;
    private System.Windows.Forms.ToolStripButton toolStripLabel1;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.ToolStripButton toolStripButton2;
    private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
    private System.Windows.Forms.ToolStripMenuItem 清空数据ToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem 查看队列中的数量ToolStripMenuItem;
    private System.Windows.Forms.ToolStripButton toolStripButton_DownloadXLSX;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
    private System.Windows.Forms.Button button2;
    private System.Windows.Forms.Button button1;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_485;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_485_2;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel7;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.ComponentModel.BackgroundWorker backgroundWorker1;
    private System.Windows.Forms.GroupBox groupBox3;
    private System.Windows.Forms.Button button3;
    private System.ComponentModel.BackgroundWorker backgroundWorker2;
    private System.Windows.Forms.GroupBox groupBox4;
    private System.Windows.Forms.Panel panel3;
    private System.Windows.Forms.Button button_BS_Use_COM;
    private System.Windows.Forms.CheckBox checkBox_hideLog;
    private System.Windows.Forms.SplitContainer splitContainer2;
    private System.Windows.Forms.CheckBox checkBox_hideRealTime;
    private System.Windows.Forms.Label label_countIndex;
    private System.Windows.Forms.GroupBox groupBox5;
    private System.ComponentModel.BackgroundWorker backgroundWorker3;
    private System.Windows.Forms.CheckBox checkBox_HiddenStep;
    private System.Windows.Forms.CheckBox checkBox1;
    private System.Windows.Forms.Panel panel4;
    private System.Windows.Forms.ToolStripButton OpenLogDirectory;
    private System.Windows.Forms.TextBox textBox_input;
    private System.Windows.Forms.CheckBox checkBox_enable;
    private System.ComponentModel.BackgroundWorker backgroundWorker4;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel6;
    private System.Windows.Forms.ContextMenuStrip contextMenuStrip2;
    private System.Windows.Forms.TextBox textBox_logInterval;
    private System.Windows.Forms.CheckBox checkBox2;
    private System.Windows.Forms.TextBox textBox1;
    private System.Windows.Forms.ToolStripLabel toolStripLabel_currentSheet;
    private System.Windows.Forms.ToolStripMenuItem 截图ToolStripMenuItem;
    private System.Windows.Forms.ToolStripLabel toolStripButton3;
    private System.Windows.Forms.ToolStripMenuItem 变更日志目录ToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem 增加超链接ToolStripMenuItem;
    private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.ToolStripMenuItem 查看当前选中工作表ToolStripMenuItem;
    private System.Windows.Forms.ToolStripButton toolStripButton_ShowLogger;
    private System.Windows.Forms.Panel panel5;
    private System.Windows.Forms.CheckBox checkBox3;
    private System.Windows.Forms.SplitContainer splitContainer3;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

    /// <summary>
    /// Container for designer components.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    #endregion
}
