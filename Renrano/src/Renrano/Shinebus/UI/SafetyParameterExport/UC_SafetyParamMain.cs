/*
 * A WinForms control that reads safety-related parameters from a connected device through the
 * downloader's register calls, shows them in grouped panels, writes edited values back, restores a
 * safety model's defaults by rewriting the model number, and exports values to a PDF or an xlsx
 * template. On Load it takes the safety-name tree from the shared
 * UC_ParameterMainFormVersionSecond instance, builds the system-information panel, loads saved
 * selections into the combo box and subscribes to the downloader's receive events. A read starts
 * with the DTC register and continues only once a DTC arrives; replies reach
 * ResolveReceiveArrayData, which dispatches on the first register address. Writes, password setup
 * and model changes queue requests, then poll shared fields or property changes under timeouts,
 * and the loops check the read and write cancellation sources. ListParam is static, so every
 * instance shares it and the Set_/Resolve_ converters bound to its items.
 */
using static Renrano.Shinebus.UI.SafetyParameterExport.UC_ParameterMainFormVersionThird;
namespace Renrano.Shinebus.UI.SafetyParameterExport
{
    using Renrano.Component;
    using Renrano.Component.Cls;
    using Renrano.Core;
    using Renrano.Core.DataModel;
    using Renrano.DuiHelpers;
    using Renrano.DuiHelpers.MVVM;
    using Renrano.Shinebus.Common;
    using Renrano.Shinebus.Common.Shinebus_interface;
    using Renrano.Shinebus.Frm;
    using Renrano.Shinebus.Helper;
    using Renrano.Shinebus.Model.ChartExample;
    using Renrano.Shinebus.UI.ModbusModual;
    using Newtonsoft.Json;
    using ShineBus;
    using ShineBus.Common;
    using ShineBus.Model;
    using Sunny.UI;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Reactive.Linq;
    using System.Reactive.Threading.Tasks;
    using System.Runtime.CompilerServices;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using static Renrano.Shinebus.Common.UserControlCreate;

    //主机参数界面
    public partial class UC_SafetyParamMain : BaseUI
    {
        // List to store currentSafetyParameterNameModels
        private List<UC_SafetyParamOneClickExport.CurrentSafetyParameterNameModel> currentSafetyParameterNameModels = new List<UC_SafetyParamOneClickExport.CurrentSafetyParameterNameModel>();
        //安规model保存文件位置
        public string SettingFilePath = Renrano.Core.Service.ProgramDir + @"\Config\UC_SafetyParamOneClickExport.dat";
        //应用
        public string SystemSettingName = "UC_SafetyParamOneClickExport";
        //系统状态参数
        private List<DefaultFileModelMVVM> ListParamSystem = null;
        // Create a binding list to hold the parameter
        private BindingList<UC_SafetyParamOneClickExport.CurrentSafetyParameterNameModel> BindingModels;
        /// <summary>
        /// Reference parameter list from ToInitial, looked up by the Name plus Funtion pair to
        /// supply Unit, Type, Ratio and EnTitle for the edited copies. CreateUI returns at once
        /// while this is null, so it must be filled before any panel is built.
        /// </summary>
        private List<DefaultFileModelMVVM> listParameterDefaultObject;
        // Private member to hold the current safety parameter name model
        private UC_SafetyParamOneClickExport.CurrentSafetyParameterNameModel currentSafetyParameterNameModel;
        /// <summary>
        /// Static, so one list is shared by every instance of this control. ReadTaskAsync derives
        /// its register ranges from it, SetMethod binds converters onto its items, and
        /// SetModelValue can append entries to it.
        /// </summary>
        public static List<DefaultFileModelMVVM> ListParam;
        /// <summary>
        /// The system item named DTC值. Its Value turns non-empty when register 43 is decoded, and
        /// LongRunningIsGetDTCAsync polls exactly that to decide when the rest of the read may
        /// proceed.
        /// </summary>
        private DefaultFileModelMVVM DTCitem;
        /// <summary>
        /// Option texts of the 无功功率模式 data source. Any group whose Funtion key appears here is held
        /// back from the flow panel and shown only when it matches the selected mode.
        /// </summary>
        private List<string> NameReactivePowerMode = new List<string>();
        /// <summary>
        /// Group panels held back from the flow panel because they belong to a reactive power mode.
        /// ChangeReactivePower adds back only the one whose Name equals the selected option text.
        /// </summary>
        private List<Control> controlsReactivePowerMode = new List<Control>();
        private SParameterModelVMModel PMModels;
        /// <summary>
        /// Recomputed on every DTC reply. It picks register 118 or 28 for model reads and writes,
        /// the DTC name list used for the 机型 value, and the unit shown for active power.
        /// </summary>
        private bool IsCompatibleModel;
        private string DTC;
        private IUserControlCreate IUserControlCreateObj = null;
        private string CurrentModel = null;
        private string CurrentSN = null;
        private DefaultFileModelMVVM ReactivePowerModeItem = null;
        /// <summary>
        /// Keyed by group Funtion and cleared and refilled on every CreateUI call, so its entries
        /// always follow the groups currently built.
        /// </summary>
        private Dictionary<string, Sunny.UI.UICheckBoxWithTextboxGroup> uICheckBoxGroups = new Dictionary<string, Sunny.UI.UICheckBoxWithTextboxGroup>();
        /// <summary>
        /// Same keys as uICheckBoxGroups. The write loop looks groups up here and skips every
        /// parameter whose group checkbox is unchecked.
        /// </summary>
        private Dictionary<string, SafetyParamHasSelectedItem> uISafetyParamHasSelectedItemGroups = new Dictionary<string, SafetyParamHasSelectedItem>();
        //设置寄存器
        private Dictionary<string, List<ushort>> AddrsssList = null;
        //曲线图片路径
        private Dictionary<string, string> dicCurvePath = new Dictionary<string, string>();
        private List<string> DataParameterNUM;
        /// <summary>
        /// Pairs of safety name (ky) and model number text (val). Load fills it from the tree
        /// nodes' Text and Tag, and LoadSetting adds saved names that are missing. A register 118
        /// reply is matched against val to find the safety name.
        /// </summary>
        private List<SafetyParamMain_Parameter> UC_SafetyParamMain_ParameterChinesname_new;
        #region 获取设置参数及读取中文
        /// <summary>
        /// Raised when the downloader echoes the write to register 540. LongRunningSetPasswordAsync
        /// polls it after SetPassWord resets it.
        /// </summary>
        private bool IsPasswordSuccessful = false;//检查密码下发回复
        /// <summary>
        /// Name and number pair. ky holds a safety name and val its "0x"-prefixed model number
        /// text.
        /// </summary>
        public class SafetyParamMain_Parameter
        {
            public string ky;
            public string val;
        }
        #endregion
        /// <summary>
        /// Panels whose group key marks them as curve groups. The export asks each of them for a
        /// curve image when curve export is checked.
        /// </summary>
        private List<SafetyParamHasSelectedItem> controlsReactivePowerModeCurve = new List<SafetyParamHasSelectedItem>();
        //第二版本参数界面
        private UC_ParameterMainFormVersionSecond uC_ParameterMainFormVersionSecond = null;
        //设置与解析方法集合
        private IEnumerable<System.Reflection.MethodInfo> CurrentSafetyParameterNameModel_MethodInfo = null;
        /// <summary>
        /// Rows of the first sheet of SafetyParameterCurveModels.xlsx, handed to every group panel
        /// built.
        /// </summary>
        private List<DataPointModel> d_UpdateItemtask = null;

        /// <summary>
        /// Tree nodes from the second-version parameter form. GetAllPassWord sets their Checked
        /// state while deciding which safety names need a password.
        /// </summary>
        private List<TreeNode> listTreeNode = null;

        /// <summary>
        /// Safety names that need the register 540 password before the model number may be
        /// rewritten. GetAllPassWord fills it; RecoverParameterAsync searches it for the current
        /// name.
        /// </summary>
        private List<string> DataParameterneedSendPassword;

        /// <summary>
        /// Old-model-number to safety-name pairs from the second-version form. Used to name the
        /// safety standard after a register 28 reply.
        /// </summary>
        public List<SafetyModelOldAndNewname> SafetyModelOldAndNewnameList = null;

        private HelperUCBinding hub_state = new HelperUCBinding();
        /// <summary>
        /// Checked items of the current safety model. Reads decode only into these, and writes send
        /// only these.
        /// </summary>
        private List<DefaultFileModelMVVM> SelectedItemcurrentSafetyParameterNameModel = new List<DefaultFileModelMVVM>();
        /// <summary>
        /// Holds an empty list for each start address that InitialRegisterAddressCode has ever
        /// produced. Keys persist across reads, so the dictionary only grows.
        /// </summary>
        private Dictionary<ushort, List<ushort>> dicAddressListData = new Dictionary<ushort, List<ushort>>();
        /// <summary>
        /// Limit for the DTC wait, the password steps, the model rewrite and the queue drain after
        /// a read.
        /// </summary>
        private TimeSpan timeout = TimeSpan.FromSeconds(60);
        /// <summary>
        /// Longer limit for the queue drain after a write, since every write step adds at least 500
        /// ms.
        /// </summary>
        private TimeSpan timeoutWrite = TimeSpan.FromSeconds(240);
        /// <summary>
        /// Delay in milliseconds after the echo of a write to register 118 or 28 before that
        /// register is read again.
        /// </summary>
        private int interval30000 = 30000;

        /// <summary>
        /// Created fresh by each read click. Its registered callback resets the UI on cancel, and
        /// button_Click treats null as "no read yet".
        /// </summary>
        private CancellationTokenSource cancellationTokenSourceMainRead = null;
        /// <summary>
        /// Created fresh by each write click. SetParameterFunc cancels it when a write gets no
        /// confirmation, which ends the write loop.
        /// </summary>
        private CancellationTokenSource cancellationTokenSourceMainWrite = null;

        private bool isStart = false;

        /// <summary>
        /// Two bytes computed from the register 12 reply. Null means not yet received, which is the
        /// condition LongRunningGetPasswordAsync waits on.
        /// </summary>
        private byte[] Password = null;
        #region  获取当前DTC设置的密码
        private string _Password = string.Empty;
        /// <summary>
        /// Model numbers separated by '、'. The xlsx export copies the over-voltage values only when
        /// the current model number, or its new counterpart, is in this list.
        /// </summary>
        private string ReplaceString = @"0x01、0x04、0x06、0x07、0x0D、0x17、0x1A、0x1B、0x23、0x27、0x38、0x3D、0x3E、0x3F";
        #endregion
        private List<QUModeModel> QUModeModellist = null;

        /// <summary>
        /// Builds the controls, loads the curve sheet and initialises both parameter lists. The
        /// rest of the setup needs the control's handle and the shared second-version form, so it
        /// runs later in UC_SafetyParamMain_Load.
        /// </summary>
        public UC_SafetyParamMain(ShineBus.SerialPortHelper.Device shineBusDownload) : base(shineBusDownload)
        {
            InitializeComponent();
            #region 曲线模型
            var getExePath = Renrano.Core.Service.ProgramDir;
            var fileName = "SafetyParameterCurveModels.xlsx";
            string parentPath = Path.Combine(getExePath, "Config", "SafetyParam", fileName);
            // Reads every sheet of the workbook; only the first sheet's table is used here.
            // getCurrentQUModeResolve reads the same file again for a later sheet.
            var getTableNames = ExcelHelper.ReadFromExcelMultipleSheetWithName(parentPath);
            d_UpdateItemtask = getTableNames[0].Item2.DataTableToList<DataPointModel>();
            #endregion
            // ToInitial is called twice: once for the reference list and once for ListParam. Both
            // calls write the out parameter AddrsssList, and ReadTaskAsync replaces it anyway.
            IUserControlCreateObj = IOC.Default.GetInstance<IUserControlCreate>();
            listParameterDefaultObject = IUserControlCreateObj.ToInitial(typeof(UC_SafetyParamOneClickExport), out AddrsssList, 100, null, null);
            if (IUserControlCreateObj != null)
            {
                List<DefaultFileModelMVVM> list = this.IUserControlCreateObj.ToInitial(typeof(UC_SafetyParamOneClickExport), out AddrsssList, 100, null, null);

                ListParam = list;
            }
            // Load is hooked instead of working in the constructor, because the Load handler
            // awaits file reading and needs the form registry of the main UI.
            this.Load += this.UC_SafetyParamMain_Load;
        }

        /// <summary>
        /// Rebuilds the list of saved safety models from the JSON file and picks the current one.
        /// It tries the combo text first, then the name kept in the main form's config, then the
        /// first entry. With no file or an empty file it makes one model named "无" that holds every
        /// ListParam item. It then binds the combo to the list. Any exception, for example when the
        /// name lookup list is still null, is logged and false is returned.
        /// </summary>
        public bool LoadSetting()
        {
            bool isLoaded = false;
            try
            {
                currentSafetyParameterNameModels.Clear();
                // A missing file is not an error. The code falls through to the default "无" model
                // below.
                if (File.Exists(SettingFilePath))
                {
                    string json = File.ReadAllText(SettingFilePath);
                    currentSafetyParameterNameModels.AddRange(DuiHelperJson.JsonToObject<List<UC_SafetyParamOneClickExport.CurrentSafetyParameterNameModel>>(json));
                    foreach (var item in currentSafetyParameterNameModels)
                    {
                        // Adds saved safety names to the lookup list so that register 118 replies
                        // can also resolve names defined only in the JSON file.
                        var parameter = UC_SafetyParamMain_ParameterChinesname_new.FirstOrDefault(o => o.ky.Equals(item.SafetyParameterName));
                        if (parameter == null)
                            UC_SafetyParamMain_ParameterChinesname_new.Add(new SafetyParamMain_Parameter { ky = item.SafetyParameterName, val = item.SafetyParameterindex });
                    }
                    // Builds the panels at once when the combo already shows one of the loaded
                    // names, such as on a reload after the settings dialog closes.
                    if (currentSafetyParameterNameModels.Any(o => o.SafetyParameterName.Equals(comboBox_ModualNum.Text)))
                    {
                        var model = currentSafetyParameterNameModels.FirstOrDefault(o => o.SafetyParameterName.Equals(comboBox_ModualNum.Text));
                        if (model != null)
                        {
                            CreateUI(model.ListParamCurrent);
                        }
                        currentSafetyParameterNameModel = model;
                    }
                    // The name stored in the main form's config wins over the combo text. Without
                    // a match the first model is used, which throws on an empty JSON list; the
                    // catch below logs that case.
                    MainForm form = ShinebusHelpWin.MajorForm as MainForm;
                    if (form.currentClass != null && currentSafetyParameterNameModels.Any(o => o.SafetyParameterName.Equals(form.currentClass.currentSafetyParameterNameModel)))
                    {
                        currentSafetyParameterNameModel = currentSafetyParameterNameModels.First(o => o.SafetyParameterName.Equals(form.currentClass.currentSafetyParameterNameModel));
                    }
                    else
                        currentSafetyParameterNameModel = currentSafetyParameterNameModels[0];
                    SelectedItemcurrentSafetyParameterNameModel = currentSafetyParameterNameModel.ListParamCurrent.Where(o => o.IsCheck).ToList();
                }
                // Covers both a missing file and a file that holds an empty list, because both
                // leave the collection empty.
                if (currentSafetyParameterNameModels == null || currentSafetyParameterNameModels.Count == 0)
                {
                    currentSafetyParameterNameModels = new List<UC_SafetyParamOneClickExport.CurrentSafetyParameterNameModel>();
                    var defaultModel = new UC_SafetyParamOneClickExport.CurrentSafetyParameterNameModel { SafetyParameterName = "无" };
                    // Returns true while leaving the combo unbound. This happens when ToInitial
                    // gave no list, so there is nothing to show.
                    if (ListParam == null)
                    {
                        return true;
                    }
                    for (int i = 0; i < ListParam.Count; i++)
                    {
                        defaultModel.ListParamCurrent.Add(ListParam[i]);
                    }
                    currentSafetyParameterNameModels.Add(defaultModel);
                    currentSafetyParameterNameModel = currentSafetyParameterNameModels[0];
                    SelectedItemcurrentSafetyParameterNameModel = currentSafetyParameterNameModel.ListParamCurrent.Where(o => o.IsCheck).ToList();
                }
                isLoaded = true;
                // A new BindingList over the same list replaces the one bound in Load. Setting
                // SelectedItem last raises SelectedIndexChanged, which rebuilds the panels for
                // that model.
                BindingModels = new BindingList<UC_SafetyParamOneClickExport.CurrentSafetyParameterNameModel>(currentSafetyParameterNameModels);
                comboBox_ModualNum.DataSource = BindingModels;
                comboBox_ModualNum.DisplayMember = "SafetyParameterName";
                comboBox_ModualNum.ValueMember = "SafetyParameterindex";
                comboBox_ModualNum.SelectedItem = currentSafetyParameterNameModel;
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
            return isLoaded;
        }

        /// <summary>
        /// Rebuilds the flow panel from one safety model's items. Items are grouped by Funtion, and
        /// only checked items are kept; empty groups are skipped. Each group becomes a
        /// SafetyParamHasSelectedItem sized by its item count. Reactive power mode groups are kept
        /// aside, and only the one matching the current mode value is shown.
        /// </summary>
        private void CreateUI(List<DefaultFileModelMVVM> listpara)
        {
            if (listParameterDefaultObject == null)
            {
                return;
            }
            controlsReactivePowerMode.Clear();
            controlsReactivePowerModeCurve.Clear();
            // The 无功功率模式 item, when present, drives which mode group is visible. Its property
            // changes are routed to ChangeReactivePower.
            ReactivePowerModeItem = listpara.FirstOrDefault(o => o.Funtion.Equals("无功功率模式"));
            if (ReactivePowerModeItem != null && !string.IsNullOrEmpty(ReactivePowerModeItem.DataSource))
            {
                NameReactivePowerMode.AddRange(ControlCmdData.GetDataSourceItem(ReactivePowerModeItem.DataSource).Select(o => o.Content));
                ((ObservableObject)ReactivePowerModeItem).PropertyChanged += ReactivePowerModeItem_PropertyChanged;
            }
            toolStripMenuItem1.Text = "全设置";
            // The dictionary keeps every Funtion key, even when no item under it is checked. Those
            // keys give empty lists, which the loop skips.
            Dictionary<string, List<DefaultFileModelMVVM>> groups = listpara.GroupBy(o => o.Funtion).ToDictionary(g => g.Key, g => g.Where(o => o.IsCheck).ToList());
            flowLayoutPanel1.Controls.Clear();
            uICheckBoxGroups.Clear();
            uISafetyParamHasSelectedItemGroups.Clear();
            foreach (var item in groups)
            {
                if (item.Value.Count == 0)
                {
                    continue;
                }
                // Three items per row, 50 px per row, plus 100 px for the header. For 7 items:
                // ceil(7 / 3.0) = 3 rows, 3 * 50 + 100 = 250 px.
                double hight_Size = Math.Ceiling(item.Value.Count / 3.0) * 50 + 100;
                List<DefaultFileModelMVVM> listItems = item.Value.ToList();
                listItems.ForEach(o =>
                {
                    // Unit is copied from the reference list by Name and Funtion. The lookup
                    // expects every selected item to exist there.
                    var sourceItem = listParameterDefaultObject.FirstOrDefault(kk => kk.Name.Equals(o.Name) && kk.Funtion.Equals(o.Funtion));
                    o.Unit = sourceItem.Unit;
                    // Gives each item a data-source resolver that turns combo values into display
                    // items. The key gets "En" appended when the output language text has no
                    // Chinese characters, so the English option table is used.
                    o._DataModel._FuncGetDatasource = key =>
                    {
                        if (!DuiHelperCheck.hasChinese(PubLangSer.Lang(Langs.输出文件语言))) key += "En";
                        List<DataSourceItemByStringIndex> dataSourceItems = new List<DataSourceItemByStringIndex>();
                        foreach (DataSourceItem dataSourceItem in ControlCmdData.GetDataSourceItem(key))
                        {
                            dataSourceItems.Add(new DataSourceItemByStringIndex { Title = dataSourceItem.Title, Index = dataSourceItem.Index.ToString(), Content = dataSourceItem.Content });
                        }
                        return new BindingList<DataSourceItemByStringIndex>(dataSourceItems);
                    };
                    item.Value.ForEach(SetEnTitle);
                });
                string title = string.Empty;
                string function = string.Empty;
                List<DefaultFileModelMVVM> listValue = item.Value.ToList();
                // The group title comes from the first item that has an English function name. It
                // shows that English name when the output language has no Chinese, and the Chinese
                // Funtion otherwise.
                if (!DuiHelperCheck.hasChinese(PubLangSer.Lang(Langs.输出文件语言)))
                {
                    title = listValue.FirstOrDefault(o => !string.IsNullOrEmpty(o.En_Function)).En_Function;
                }
                else
                {
                    title = listValue.FirstOrDefault(o => !string.IsNullOrEmpty(o.En_Function)).Funtion;
                }
                function = listValue.FirstOrDefault(o => !string.IsNullOrEmpty(o.En_Function)).Funtion;
                // Width is fixed at 850 and the height is the computed size, so the flow panel
                // scrolls when the groups outgrow it.
                var itemChildrenControl = new SafetyParamHasSelectedItem(function, title, listItems, d_UpdateItemtask) { Width = 850, Height = (int)hight_Size };
                itemChildrenControl.Name = item.Key;
                // Groups whose key contains one of these markers get a curve button and take part
                // in curve export.
                if (item.Key.Contains("DefaultQP") || item.Key.Contains("QU模式") || item.Key.Contains("曲线") || item.Key.Contains("PU功能"))
                {
                    itemChildrenControl.SetButtonCurveVisible(title, item.Value, d_UpdateItemtask, true);
                    controlsReactivePowerModeCurve.Add(itemChildrenControl);
                }
                // Mode groups are not added here. They go into the held-back list so that
                // ChangeReactivePower or the block below can show only the selected one.
                if (NameReactivePowerMode.Contains(item.Key))
                {
                    controlsReactivePowerMode.Add(itemChildrenControl);
                }
                else
                {
                    flowLayoutPanel1.Controls.Add(itemChildrenControl);
                }
                HelperWin.DoubleBufferedControl(flowLayoutPanel1, true);
                HelperWin.DoubleBufferedControl(itemChildrenControl, true);
                uICheckBoxGroups.Add(item.Key, itemChildrenControl.getUICheckBoxGroup());
                uISafetyParamHasSelectedItemGroups.Add(item.Key, itemChildrenControl);
                itemChildrenControl.BackColor = Color.Transparent;
            }
            // Shows the mode group that matches the current mode value once all groups exist. The
            // value is turned into option text through the data source, with ':' removed from the
            // key.
            if (ReactivePowerModeItem != null && !string.IsNullOrEmpty(ReactivePowerModeItem.Value))
            {
                if (ReactivePowerModeItem.PraName != null && !string.IsNullOrEmpty(ReactivePowerModeItem.DataSource))
                {
                    string dataSourceKey = ReactivePowerModeItem.DataSource.Replace(':', ' ').Trim();
                    string selectedContent = ControlCmdData.GetDataSource(ReactivePowerModeItem.Value, dataSourceKey);
                    if (!string.IsNullOrEmpty(selectedContent))
                    {
                        foreach (Control selectedIndexControls in controlsReactivePowerMode)
                        {
                            System.Diagnostics.Debug.WriteLine(selectedIndexControls.Name);
                            if (selectedIndexControls.Name.Equals(selectedContent))
                            {
                                flowLayoutPanel1.Controls.Add(selectedIndexControls);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only a change of Value matters. Changes of other properties of the mode item are
        /// ignored.
        /// </summary>
        private void ReactivePowerModeItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Value")
            {
                if (sender is DefaultFileModelMVVM)
                    ChangeReactivePower();
            }
        }

        /// <summary>
        /// Bound by SetMethod as the resolver of the item whose Name contains the text after
        /// "Resolve_", and run after each read. For model numbers in the list, the value read is
        /// multiplied by 0.9: "50" becomes "45.00". For other model numbers the value stays as
        /// read. It depends on ListParamSystem, so it may only run after CreateSystemInformationUI.
        /// </summary>
        private DefaultFileModelMVVM Resolve_QU模式无功百分比设置点(DefaultFileModelMVVM defaultFileModelMVVM)
        {
            string safetyNumbers = "0x07/0x1A/0x1E/0x3F/0x43/0x5A";
            string[] safetyNumberList = safetyNumbers.Split('/');
            var item_SafetyParameterNumber = ListParamSystem.FirstOrDefault(o => o.Name.Replace(":", "") == PubLangSer.Lang(Langs.Model号数));
            if (item_SafetyParameterNumber != null && safetyNumberList.Any(item => item.Equals(item_SafetyParameterNumber.Value, StringComparison.OrdinalIgnoreCase)))
            {
                defaultFileModelMVVM.Value = (double.Parse(defaultFileModelMVVM.Value.ToString()) * double.Parse("0.9")).ToString("F2");
            }
            return defaultFileModelMVVM;
        }

        /// <summary>
        /// Inverse of the resolver above: 45 is sent as "50.00". For any other model number it
        /// returns the value as entered, as the resolver leaves it as read.
        /// </summary>
        private List<string> Set_QU模式无功百分比设置点(DefaultFileModelMVVM defaultFileModelMVVM)
        {
            string safetyNumbers = "0x07/0x1A/0x1E/0x3F/0x43/0x5A";
            string[] safetyNumberList = safetyNumbers.Split('/');
            var item_SafetyParameterNumber = ListParamSystem.FirstOrDefault(o => o.Name.Replace(":", "") == PubLangSer.Lang(Langs.Model号数));
            if (item_SafetyParameterNumber != null && safetyNumberList.Any(item => item.Equals(item_SafetyParameterNumber.Value, StringComparison.OrdinalIgnoreCase)))
                return new List<string> { (double.Parse(defaultFileModelMVVM.Value.ToString()) / double.Parse("0.9")).ToString("F2") };
            else
                return new List<string> { defaultFileModelMVVM.Value.ToString() };
        }

        /// <summary>
        /// Sets control texts from the language service. It runs once in Load; changing the
        /// language later does not relabel this control.
        /// </summary>
        private void translate()
        {
            label_name_Safety.Text = PubLangSer.Lang(Langs.安规名称);
            button_read.Text = PubLangSer.Lang(Langs.读取);
            button_write.Text = PubLangSer.Lang(Langs.写入);
            button_Exp.Text = PubLangSer.Lang(Langs.导出);
            button_recoverParam.Text = PubLangSer.Lang(Langs.恢复参数默认值);
            打开参数自定义界面ToolStripMenuItem.Text = PubLangSer.Lang(Langs.自定义安规参数界面);
            groupBox1.Text = PubLangSer.Lang(Langs.读写操作);
            checkBox1.Text = PubLangSer.Lang(Langs.隐藏系统信息);
            checkBox_isExportCurve.Text = PubLangSer.Lang(Langs.是否导出曲线);
            toolStripMenuItem1.Text = PubLangSer.Lang(Langs.全设置);
            导出exlceToolStripMenuItem.Text = PubLangSer.Lang(Langs.导出xlsx文件于桌面);
        }

        /// <summary>
        /// Builds the control in a fixed order. First the second-version form is read, giving the
        /// safety-name tree and the old/new model list. Next come the system panel, the combo
        /// binding and LoadSetting. Finally the receive handlers, the curve sheet and the converter
        /// binding. LoadSetting depends on the name list built here.
        /// </summary>
        private async void UC_SafetyParamMain_Load(object sender, EventArgs e)
        {
            label3.Text = "文件加载中...";
            // Creates the second-version parameter form through the main UI registry when it does
            // not exist yet, so its file data can be reused.
            if (!ShinebusHelperMainUI.dicSubInstance.ContainsKey(typeof(UC_ParameterMainFormVersionSecond)))
            {
                ShinebusHelperMainUI.ShowGetPaneltypeByDeviceInstance<UC_ParameterMainFormVersionSecond>();
            }
            BaseUI itemParameterSet = ShinebusHelperMainUI.dicSubInstance[typeof(UC_ParameterMainFormVersionSecond)];
            if (itemParameterSet is UC_ParameterMainFormVersionSecond itemCheck)
            {
                uC_ParameterMainFormVersionSecond = itemCheck;

                //小机读取文件需要异步生成TreeView
                await uC_ParameterMainFormVersionSecond.ReadFile();

                listTreeNode = uC_ParameterMainFormVersionSecond.GetTreeNode();
                DataParameterNUM = new List<string>();
                UC_SafetyParamMain_ParameterChinesname_new = new List<SafetyParamMain_Parameter>();
                if (itemCheck.calculateExportBeforeSerialsList != null)
                    SafetyModelOldAndNewnameList = itemCheck.calculateExportBeforeSerialsList;
                foreach (var item in listTreeNode)
                {
                    // Each tree node's text is a safety name and its Tag the model number text,
                    // giving the ky/val pairs used by register 118 replies.
                    UC_SafetyParamMain_ParameterChinesname_new.Add(new UC_SafetyParamMain.SafetyParamMain_Parameter { ky = item.Text.ToString(), val = item.Tag.ToString() });
                }
            }
            // Must run before LoadSetting, because the combo handler that LoadSetting triggers
            // writes into ListParamSystem.
            this.CreateSystemInformationUI();
            this.currentSafetyParameterNameModels = new List<UC_SafetyParamOneClickExport.CurrentSafetyParameterNameModel>();
            this.Dock = DockStyle.Fill;
            this.SettingFilePath = Renrano.Core.Service.ProgramDir + @"\Config\UC_SafetyParamOneClickExport.dat";
            this.SystemSettingName = "UC_SafetyParamOneClickExport";

            // Binds an empty list first; LoadSetting then rebinds the combo to the loaded models.
            this.BindingModels = new BindingList<UC_SafetyParamOneClickExport.CurrentSafetyParameterNameModel>(this.currentSafetyParameterNameModels);
            comboBox_ModualNum.DataSource = BindingModels;
            comboBox_ModualNum.DisplayMember = "SafetyParameterName";
            comboBox_ModualNum.ValueMember = "SafetyParameterindex"; ;
            this.LoadSetting();
            // Builds the panels once more from the chosen model, in case the combo selection did
            // not trigger a rebuild.
            if (this.currentSafetyParameterNameModel != null && this.currentSafetyParameterNameModel.ListParamCurrent != null)
            {
                this.CreateUI(this.currentSafetyParameterNameModel.ListParamCurrent);
            }
            this.translate();
            // Array replies go to the read decoder. Single-write echoes go to two handlers: one
            // handles follow-up reads and the password flag, the other marks writes as confirmed.
            downloader.OnReceivedListDataHandler += OnResolveParaData;
            downloader.OnReseiveSingleDataHandler += ResolveReceivedSingleParamDataCallback;
            downloader.OnReseiveSingleDataHandler += OnResolveSingleData;
            this._Password = "12345678";
            this.getCurrentQUModeResolve();
            // Runs last, because it walks ListParam, which the constructor filled.
            SetMethod();
            this.label3.Text = "文件加载完成";
        }
        /// <summary>
        /// 为设置方法赋值
        /// </summary>
        private void SetMethod()
        {
            // Collects every private instance method whose name contains "Set_" or "Resolve_" and
            // binds it to ListParam items in one of two ways. A name with digits is matched
            // against the item's StartAddress, so Resolve_1234 binds to address "1234". Any name
            // is also matched by its text after '_', so Set_QU模式无功百分比设置点 binds to items whose Name
            // contains that text. CreateDelegate throws when a method's signature does not fit the
            // delegate type.
            CurrentSafetyParameterNameModel_MethodInfo = this.GetType().GetMethods(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Where(m => m.Name.Contains("Set_") || m.Name.Contains("Resolve_"));
            foreach (var item in ListParam)
            {
                foreach (var itemMethodInfo in CurrentSafetyParameterNameModel_MethodInfo)
                {
                    var itemMethodStr = itemMethodInfo.Name;
                    //方法名带地址数字时按地址绑定
                    Match mts = Regex.Match(itemMethodStr, @"\d+");
                    if (mts.Success)
                    {
                        if (itemMethodStr.Equals("Resolve_" + item.StartAddress))
                        {
                            DefaultFileModelMVVM.MyAsyncMethodDelegate ffmv = (DefaultFileModelMVVM.MyAsyncMethodDelegate)Delegate.CreateDelegate(typeof(DefaultFileModelMVVM.MyAsyncMethodDelegate), this, itemMethodInfo);
                            item.Resolvection = ffmv;
                        }
                        if (itemMethodStr.Equals("Set_" + item.StartAddress))
                        {
                            DefaultFileModelMVVM.MyAsyncMethodDelegateSet ffmss = (DefaultFileModelMVVM.MyAsyncMethodDelegateSet)Delegate.CreateDelegate(typeof(DefaultFileModelMVVM.MyAsyncMethodDelegateSet), this, itemMethodInfo);
                            item.SetAction = ffmss;
                        }
                    }
                    // Split('_')[1] takes only the part between the first and second underscore,
                    // so a suffix that itself contains '_' is matched only by its first segment.
                    if (itemMethodStr.Contains("_") && item.Name.Contains(itemMethodStr.Split('_')[1]))
                    {
                        var method_matherName_Set = "Set_" + itemMethodStr.Split('_')[1];
                        var method_matherName_Resolve = "Resolve_" + itemMethodStr.Split('_')[1];
                        if (method_matherName_Resolve.Equals(itemMethodStr ?? ""))
                        {
                            DefaultFileModelMVVM.MyAsyncMethodDelegate ffmv = (DefaultFileModelMVVM.MyAsyncMethodDelegate)Delegate.CreateDelegate(typeof(DefaultFileModelMVVM.MyAsyncMethodDelegate), this, itemMethodInfo);
                            item.Resolvection = ffmv;
                        }
                        if (method_matherName_Set.Equals(itemMethodStr ?? ""))
                        {
                            DefaultFileModelMVVM.MyAsyncMethodDelegateSet ffmss = (DefaultFileModelMVVM.MyAsyncMethodDelegateSet)Delegate.CreateDelegate(typeof(DefaultFileModelMVVM.MyAsyncMethodDelegateSet), this, itemMethodInfo);
                            item.SetAction = ffmss;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 回复收到设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void ResolveReceivedSingleParamDataCallback(object sender, ShineBus.Common.AllEvent.SendEventArgs e)
        {
            try
            {
                // Sender names are register addresses as text. After a write to 118 or 28 the
                // register is read again after 30 s, and that reply refreshes the Model item that
                // RecoverParameterAsync waits on. The echo of 540 confirms the password write.
                // Exceptions are swallowed because this async void handler runs on the event
                // thread.
                if (e.Sender.Name == "118")
                {
                    await Task.Delay(interval30000);
                    downloader.ReadArrayRegisterData(3, ShineBus.Model.CommonHelper.Address, (ushort)118, "PM", 125);
                }
                else if (e.Sender.Name == "28")
                {
                    await Task.Delay(interval30000);
                    downloader.ReadArrayRegisterData(3, ShineBus.Model.CommonHelper.Address, (ushort)28, "PM", 125);
                }
                else if (e.Sender.Name == "540")
                {
                    IsPasswordSuccessful = true;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Marks a single-register write (function 6) or multi-register write (function 10) as
        /// confirmed. It sets IsSetReceiveOK to "OK" on the object sent with the request, and that
        /// property change is what SetParameterFunc waits for.
        /// </summary>
        private void OnResolveSingleData(object sender, ShineBus.Common.AllEvent.SendEventArgs e)
        {
            if (e.Sender.Flag.Contains("Set") || e.Sender.Flag.Contains("设置"))
            {
                if (e.Sender.obj != null)
                    if (e.Sender.obj is ShineBus.Model.VM_UniformModelMVVMModel vmmvm)
                    {
                        if (e.Sender.Function == 6)
                        {
                            ShineBus.Model.VM_UniformModelMVVMModel vmuvmm = (ShineBus.Model.VM_UniformModelMVVMModel)e.Sender.obj;
                            vmuvmm.IsSetReceiveOK = "OK";
                            System.Diagnostics.Debug.WriteLine(vmuvmm.StartAddress + "设置成功!");
                        }
                        else if (e.Sender.Function == 10)
                        {
                            var vmmvm2 = (VM_UniformModelMVVMModel)e.Sender.obj;
                            vmmvm2.IsSetReceiveOK = "OK";
                            System.Diagnostics.Debug.WriteLine(vmmvm2.StartAddress + "设置成功!");
                        }

                    }
            }
        }

        /// <summary>
        /// Creates the 13 system-information items in list order, with function code 3 and address
        /// "0" as placeholders. Only the first 5 are shown in the panel and exported; the others
        /// only hold values that decoding and lookups use. Names carry a trailing ':', which is why
        /// every lookup strips ':' before comparing.
        /// </summary>
        private void CreateSystemInformationUI()
        {
            this.ListParamSystem = new List<DefaultFileModelMVVM>();
            List<string> listSystem = new List<string>()
            {
                PubLangSer.Lang(Langs.Model),
                PubLangSer.Lang(Langs.固件版本),
                PubLangSer.Lang(Langs.CPU1流水号),
                PubLangSer.Lang(Langs.有功功率),
                PubLangSer.Lang(Langs.机型),
                PubLangSer.Lang(Langs.Model号数),
                PubLangSer.Lang(Langs.安规),
                PubLangSer.Lang(Langs.DTC值),
                PubLangSer.Lang(Langs.额定频率),
                PubLangSer.Lang(Langs.CPU1版本),
                PubLangSer.Lang(Langs.CPU2流水号),
                PubLangSer.Lang(Langs.Safety_Fw_Version),
                PubLangSer.Lang(Langs.内部温度)
            };
            this.ListParamSystem = Enumerable.Range(0, listSystem.Count).Select(o => new DefaultFileModelMVVM
            {
                Funtion = PubLangSer.Lang(Langs.系统信息),
                Name = listSystem[o] + ":",
                FuncCode = ((int)(byte)3).ToString(),
                StartAddress = ((int)(ushort)0).ToString(),
                IsCheck = true
            }).ToList();
            // Kept in a field because the DTC wait loop and the model rewrite check this item over
            // and over.
            this.DTCitem = ListParamSystem.FirstOrDefault(o => o.Name.Replace(":", "") == PubLangSer.Lang(Langs.DTC值));
            var itemChildrenControl = new SafetyParamHasSelectedItem(PubLangSer.Lang(Langs.系统信息), PubLangSer.Lang(Langs.系统信息), ListParamSystem.Take(5).ToList(), d_UpdateItemtask);

            itemChildrenControl.Dock = DockStyle.Fill;
            this.pl_System.Controls.Add(itemChildrenControl);
            itemChildrenControl.getUICheckBoxGroup().ColumnCount = 3;
            itemChildrenControl.getUICheckBoxGroup().ItemSize = new Size(300, 30);
            itemChildrenControl.SetVisible(false);
        }

        /// <summary>
        /// Groups an ascending address list into runs of consecutive addresses keyed by their first
        /// address. For [10, 11, 12, 20, 21] the result is {10: [10, 11, 12], 20: [20, 21]}. A list
        /// with one address gives a single run; an empty list throws on the first index.
        /// </summary>
        private Dictionary<ushort, List<ushort>> GetSetItem(List<ushort> sortedRandomNumbers)
        {
            Dictionary<ushort, List<ushort>> setAcdress = new Dictionary<ushort, List<ushort>>();
            ushort key = sortedRandomNumbers[0];
            int val = key;
            for (int i = 1; i < sortedRandomNumbers.Count; i++)
            {
                if (sortedRandomNumbers[i] == val + 1)
                {
                    val = sortedRandomNumbers[i];
                }
                else
                {
                    setAcdress[key] = Enumerable.Range((int)key, val - key + 1).Select(o => (ushort)o).ToList();
                    key = sortedRandomNumbers[i];
                    val = key;
                }
            }
            setAcdress[key] = Enumerable.Range((int)key, val - key + 1).Select(o => (ushort)o).ToList();
            return setAcdress;
        }

        /// <summary>
        /// Switches the current safety model, rebuilds its panels, stores the name in the main form
        /// config, and updates the 安规 and Model号数 system items. The model number comes from the
        /// name lookup list; a name without an entry gives "NULL".
        /// </summary>
        private void comboBox_ModualNum_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignores changes while an operation marker is shown, so panels are not rebuilt
            // mid-operation.
            if (this.label_outPut.Text.Contains("进行中"))
            {
                return;
            }
            if (this.comboBox_ModualNum.SelectedIndex == -1)
            {
                return;
            }
            if (this.currentSafetyParameterNameModels.Any((UC_SafetyParamOneClickExport.CurrentSafetyParameterNameModel o) => o.SafetyParameterName.Equals(this.comboBox_ModualNum.Text)))
            {
                UC_SafetyParamOneClickExport.CurrentSafetyParameterNameModel model = this.currentSafetyParameterNameModels.FirstOrDefault((UC_SafetyParamOneClickExport.CurrentSafetyParameterNameModel o) => o.SafetyParameterName.Equals(this.comboBox_ModualNum.Text));
                if (model != null)
                {
                    CreateUI(model.ListParamCurrent);
                }
                this.currentSafetyParameterNameModel = model;
                //当前配置界面为赋当前数据
                MainForm form = ((MainForm)ShinebusHelpWin.MajorForm);
                // Saves the chosen name so LoadSetting can select it again the next time the
                // control loads.
                var currentClass = Renrano.Component.Cls.ConfigFileModify.UpdateAConfigSystem("currentSafetyParameterNameModel", currentSafetyParameterNameModel.SafetyParameterName);
                form.currentClass = currentClass;
                SelectedItemcurrentSafetyParameterNameModel = this.currentSafetyParameterNameModel.ListParamCurrent.Where(o => o.IsCheck == true).ToList();
                var itemSource = ListParamSystem.FirstOrDefault(o => o.Name.Replace(":", "") == PubLangSer.Lang(Langs.安规));
                if (itemSource != null)
                {
                    itemSource.Value = currentSafetyParameterNameModel.SafetyParameterName;
                    var itemtarget = ListParamSystem.FirstOrDefault(o => o.Name.Replace(":", "") == PubLangSer.Lang(Langs.Model号数));
                    var itemValuemodel = UC_SafetyParamMain_ParameterChinesname_new.FirstOrDefault(o => o.ky.Equals(itemSource.Value));
                    if (itemValuemodel != null) itemtarget.Value = itemValuemodel.val;
                    else itemtarget.Value = "NULL";
                }
            }
        }


        /// <summary>
        /// Opens the parameter customisation dialog over the reference list. The context-menu entry
        /// and another button are routed here as well. Closing the dialog reloads the saved models,
        /// so edits made there show up in the combo.
        /// </summary>
        private void button_recoverParam_Click(object sender, EventArgs e)
        {
            if (label_outPut.Text.Contains("进行中"))
            {
                return;
            }
            var SecondForm = new Renrano.Shinebus.Frm.Form4();//第二个窗口
            SecondForm.Text = PubLangSer.Lang(Langs.自定义安规参数界面);
            var itempa = new UC_SafetyParamOneClickExport(listParameterDefaultObject, null);
            itempa.Dock = DockStyle.Fill;
            SecondForm.AddPanel(itempa);
            SecondForm.FormClosing += this.SecondForm_FormClosing;
            SecondForm.ShowDialog();
        }

        private void SecondForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            LoadSetting();
        }

        #region 设置参数

        /// <summary>
        /// Writes one parameter. A bound Set_ converter may first rewrite the value: with two
        /// results, the first goes to register 30726 and the second becomes the value; with one
        /// result, that result is the value. A bool is written as a single bit at the offset
        /// position. A uint32 is split into two registers. Other types are sent with the ratio. It
        /// then waits up to 5 s for the write confirmation.
        /// </summary>
        private async Task SetParameterFunc(CustomParaSetting selectParaInfo)
        {
            short Data = 0;
            if (downloader != null)
            {
                string paratype = selectParaInfo.DataType;
                string ratio = selectParaInfo.Scale.ToString();
                double dataSet = 0;
                System.Diagnostics.Debug.WriteLine("设置地址:   " + selectParaInfo.Address + "设置值:   " + selectParaInfo.SetValue + "偏移:   " + selectParaInfo.Offset + "数据类型:   " + paratype + "比例:   " + ratio);

                // Any value that is not numeric skips the write entirely, with no message.
                if (DuiHelperCheck.IsNumber(selectParaInfo.Address) && double.TryParse(ratio, out double resultRatio) && double.TryParse(selectParaInfo.SetValue, out double setData) && double.TryParse(selectParaInfo.Offset, out double iOffset))
                {
                    VM_UniformModelMVVMModel vmum = new VM_UniformModelMVVMModel();
                    vmum.StartAddress = selectParaInfo.Address;
                    // The value is stored on the shared ListParam item first, because the Set_
                    // converter reads it from there.
                    var modelItem = ListParam.FirstOrDefault(o => o.StartAddress == selectParaInfo.Address);
                    if (modelItem != null)
                    {
                        modelItem.Value = selectParaInfo.SetValue;
                        var datalist = modelItem.SetAction?.Invoke(modelItem);
                        if (datalist?.Count > 0)
                        {
                            if (datalist.Count == 2)
                            {
                                downloader.SetSingleData(ShineBus.Model.CommonHelper.Address, (ushort)(30726), 1, datalist[0], false, 1, "ReadFloat", vmum);
                                setData = double.Parse(datalist[1]);
                                System.Diagnostics.Debug.WriteLine("设置值:   " + datalist[0] + "设置值2:   " + datalist[1]);
                            }
                            else if (datalist.Count == 1)
                            {
                                setData = double.Parse(datalist[0]);
                                System.Diagnostics.Debug.WriteLine("设置值:   " + setData.ToString());
                            }
                        }
                    }
                    ushort ushortadd = ushort.Parse(selectParaInfo.Address);

                    // setData minus offset is the raw value; the offset is always "0" from the
                    // write loop.
                    if (paratype != "bool")
                    {
                        dataSet = Convert.ToDouble(setData - iOffset);
                    }
                    else
                    {
                        // A bool is written through SetiBit with the offset as bit index, followed
                        // by a fixed 5 s pause before the confirmation wait.
                        downloader.SetiBit(ShineBus.Model.CommonHelper.Address, Convert.ToInt32(iOffset), false, setData.ToString(), ushortadd.ToString());
                        await Task.Delay(5000);
                    }
                    if (paratype == "uint32")
                    {

                        // The value is multiplied by the ratio, except ratios 20 and 50, which
                        // divide. With 70000 and ratio 1, data = 70000, high = 70000 >> 16 = 1 and
                        // low = 70000 & 0xFFFF = 4464, sent to address and address + 1.
                        int data = Convert.ToInt32((setData - iOffset) * resultRatio);
                        if (resultRatio == 20 || resultRatio == 50)
                        {
                            data = Convert.ToInt32((setData - iOffset) / resultRatio);
                        }
                        ushort high = (ushort)(data >> 16);
                        ushort low = (ushort)(data & 0xFFFF);
                        if (!ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)
                            ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.openSerial();//设置前检查端口是否断开，若断开则重新连接
                        downloader.SetSingleData(CommonHelper.Address, ushortadd, 1, high.ToString(), false, 1, "ReadFloat", vmum);
                        downloader.SetSingleData(CommonHelper.Address, (ushort)(ushortadd + 1), 1, low.ToString(), false, 1, "ReadFloat", vmum);
                    }
                    else if (paratype != "bool")
                    {
                        // Non-uint32 numeric types pass the ratio to SetSingleData, which receives
                        // the unscaled value.
                        downloader.SetSingleData(CommonHelper.Address, ushortadd, resultRatio, dataSet.ToString(), false, Data, "ReadFloat", vmum);
                    }
                    // Cleared after queuing, so the confirmation wait only sees the "OK" set by
                    // OnResolveSingleData.
                    vmum.IsSetReceiveOK = string.Empty;
                    var propertyChanged_IsSetReceiveOK = await UC_ModbusModualGeneral.HasPropertyChangeWithNameAsync(vmum, "IsSetReceiveOK", TimeSpan.FromMilliseconds(double.Parse("5000")), cancellationTokenSourceMainWrite.Token);
                    // On timeout the label shows Error! and the write token is cancelled, which
                    // ends the write loop in button_write_Click at its next check.
                    if (!propertyChanged_IsSetReceiveOK)
                    {
                        HelperWin.UpdateUI(this, () =>
                        {
                            label_outPut.Text = "Error!";
                            DefaultFileModelMVVM listItemX = SelectedItemcurrentSafetyParameterNameModel.FirstOrDefault(o => o.Name.Equals(selectParaInfo.Name) && o.Funtion.Equals(selectParaInfo));
                            if (listItemX != null)
                            {
                                listItemX.Value = string.Empty;
                                System.Diagnostics.Debug.WriteLine("地址" + listItemX.StartAddress + ",设置失败,清空文本进行中...");
                            }
                            cancellationTokenSourceMainWrite.Cancel();
                        });
                    }
                }
            }
            else
            {
                HelperWin.UpdateUI(this, () =>
                {
                    label_outPut.Text = "设置失败!";
                });
            }
        }
        #endregion
        //读取参数
        private void OnResolveParaData(ShineBus.SerialPortHelper.ServerSerialPort.SerialPortSendModel serialPortSendModel, List<int> arg1, ushort arg2, string arg3, bool arg4, string sRecvCode)
        {
            try
            {
                // A reply with data first raises PropertityChangedAction on the request's VM
                // object to signal that a response came, then decodes the registers.
                if (arg1.Count > 0)
                {
                    if (serialPortSendModel.NewCurrentModbusModel.obj is ShineBus.Model.VM_UniformModelMVVMModel vmum)
                        vmum.PropertityChangedAction?.Invoke("");
                    ResolveReceiveArrayData(arg1, arg2, arg3, sRecvCode);
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }
        //接收信息与数据
        private void ResolveReceiveArrayData(List<int> redata, ushort firstadd, string str, string sRecvCode)
        {
            try
            {
                // Ends decoding once the read is cancelled; the exception is logged by the catch
                // below.
                cancellationTokenSourceMainRead?.Token.ThrowIfCancellationRequested();
                if (redata.Count > 0)
                {
                    ushort result = (ushort)redata[0];
                    // Register 43 holds the DTC. The DTC decides compatibility by membership in
                    // the 新Model兼容机型DTC list, then the DTC item is set, and 机型 is filled from the
                    // name list. The early return keeps this reply away from the generic decoding
                    // below.
                    if (firstadd == 43)
                    {
                        var DTC = result.ToString();
                        IsCompatibleModel = false;
                        if (uC_ParameterMainFormVersionSecond != null)
                        {
                            if (uC_ParameterMainFormVersionSecond.DTC.FirstOrDefault(o => o.Item1 == typeData.新Model兼容机型DTC).Item2.Contains(result))
                                IsCompatibleModel = true;
                            else
                                IsCompatibleModel = false;
                            System.Diagnostics.Debug.WriteLine(IsCompatibleModel ? "兼容" : "不兼容");
                        }
                        Renrano.Component.HelperWin.UpdateUI(this, () =>
                        {
                            this.DTCitem.Value = DTC;

                            List<string> DTCNameList = new List<string>();
                            if (IsCompatibleModel)
                            {
                                DTCNameList = uC_ParameterMainFormVersionSecond.DTCName.FirstOrDefault(o => o.Item1 == typeData.新Model兼容机型DTC).Item2;
                            }
                            else
                            {
                                DTCNameList = uC_ParameterMainFormVersionSecond.DTCName.FirstOrDefault(o => o.Item1 == typeData.旧Model兼容机型DTC).Item2;
                            }

                            // Entries in the DTC name list are matched by the text before '(' and
                            // carry the model text inside the parentheses. For an entry "X (Y)"
                            // with DTC "X", 机型 becomes "Y".
                            var itemDTC = DTCNameList.Where(o => o.Contains('(') && o.Contains(')')).FirstOrDefault(o => o.Split('(')[0].Trim() == DTC);

                            if (itemDTC != null)
                            {
                                var itemValue = ListParamSystem.FirstOrDefault(o => o.Name.Replace(":", "") == PubLangSer.Lang(Langs.机型));
                                if (itemValue != null)
                                {
                                    int startIndex = itemDTC.IndexOf('(') + 1;
                                    int endIndex = itemDTC.IndexOf(')');
                                    // 获取括号内的字符串
                                    string temp_value = itemDTC.Substring(startIndex, endIndex - startIndex);
                                    itemValue.Value = temp_value;
                                }
                            }
                        });
                        return;
                    }
                    System.Diagnostics.Debug.WriteLine(firstadd);
                    // Each fixed address below is a system-information block with its own
                    // decoding. Any other address is decoded per register into the selected
                    // parameters.
                    if (firstadd == 30756)
                    {

                        // Two registers form a 32-bit value, first register high, scaled by 0.001:
                        // registers 0 and 25000 give "25" for 内部温度.
                        uint resultABD = (uint)(redata[0] << 16 | redata[1]);
                        var item = ListParamSystem.FirstOrDefault(o => o.Name.Replace(":", "") == PubLangSer.Lang(Langs.内部温度));
                        Renrano.Component.HelperWin.UpdateUI(this, () =>
                        {
                            if (item != null)
                            {
                                item.Value = (double.Parse(resultABD.ToString()) * 0.001).ToString();
                                SetModelValue(firstadd, item.Value);
                            }
                        });
                    }
                    else if (firstadd == 28)
                    {

                        // Register 28 and the next one are turned into the model string by a
                        // helper. Its second and last characters, prefixed with "0x", give the
                        // Model号数. That number is then looked up as OldName to name the safety
                        // standard, or "NULL" when absent.
                        string stringsABDTPUMS = ModelSettingHelper.GetModelABDTPUMS(new ushort[] { (ushort)redata[0], (ushort)redata[1] });
                        var item = ListParamSystem.FirstOrDefault(o => o.Name.Replace(":", "") == PubLangSer.Lang(Langs.Model));
                        Renrano.Component.HelperWin.UpdateUI(this, () =>
                        {
                            if (item != null) item.Value = stringsABDTPUMS;
                            string modifiedString = stringsABDTPUMS.Substring(1, 1) + stringsABDTPUMS.Substring(stringsABDTPUMS.Length - 1, 1);
                            string resultString = string.Join("", new string[] { modifiedString }).Replace("\0", "");
                            SafetyModelOldAndNewname model = SafetyModelOldAndNewnameList.FirstOrDefault(o => o.OldName == "0x" + resultString);
                            var item_SafetyParameterNumber = ListParamSystem.FirstOrDefault(o => o.Name.Replace(":", "") == PubLangSer.Lang(Langs.Model号数));
                            item_SafetyParameterNumber.Value = "0x" + resultString;
                            var item_SafetyParameterName = ListParamSystem.FirstOrDefault(o => o.Name.Replace(":", "") == PubLangSer.Lang(Langs.安规));
                            if (item_SafetyParameterName != null && model != null)
                            {
                                item_SafetyParameterName.Value = model.SafetyName;
                            }
                            else
                            {
                                item_SafetyParameterName.Value = "NULL";
                            }
                        });
                    }
                    else if (firstadd == 118)
                    {

                        // The register 118 form uses four registers. Characters at indexes 1 and 2
                        // of the resulting string, prefixed with "0x", give the Model号数. The
                        // safety name is then found by val in the name lookup list.
                        string stringsSBDTPUM = ModelSettingHelper.GetModelSBDTPUM(new ushort[] { (ushort)redata[0], (ushort)redata[1], (ushort)redata[2] }, (ushort)redata[3]);
                        var item = ListParamSystem.FirstOrDefault(o => o.Name.Replace(":", "") == PubLangSer.Lang(Langs.Model));
                        Renrano.Component.HelperWin.UpdateUI(this, () =>
                        {
                            if (item != null) item.Value = stringsSBDTPUM;
                            string modifiedString = stringsSBDTPUM.Substring(1, 2);
                            string resultString = string.Join("", new string[] { modifiedString }).Replace("\0", "");
                            SafetyParamMain_Parameter itemsafety_SafetyParameterName = UC_SafetyParamMain_ParameterChinesname_new.FindAll(o => o.val != null).FirstOrDefault(o => o.val.Equals("0x" + resultString));
                            var item_SafetyParameterNumber = ListParamSystem.FirstOrDefault(o => o.Name.Replace(":", "") == PubLangSer.Lang(Langs.Model号数));
                            item_SafetyParameterNumber.Value = "0x" + resultString;
                            var item_SafetyParameterName = ListParamSystem.FirstOrDefault(o => o.Name.Replace(":", "") == PubLangSer.Lang(Langs.安规));
                            if (item_SafetyParameterName != null && itemsafety_SafetyParameterName != null)
                            {
                                item_SafetyParameterName.Value = itemsafety_SafetyParameterName.ky;
                            }
                            else
                            {
                                item_SafetyParameterName.Value = "NULL";
                            }
                        });
                    }
                    else if (firstadd == 6)
                    {
                        // Active power from two registers, first high. It is shown in W without
                        // scaling when the model is not compatible and the DTC is "3610";
                        // otherwise it is multiplied by 0.1 and shown in VA.
                        uint result_1 = (uint)(redata[0] << 16 | redata[1]);
                        var item = ListParamSystem.FirstOrDefault(o => o.Name.Replace(":", "") == PubLangSer.Lang(Langs.有功功率));
                        var itemDTC = ListParamSystem.FirstOrDefault(o => o.Name.Replace(":", "") == PubLangSer.Lang(Langs.DTC值));
                        Renrano.Component.HelperWin.UpdateUI(this, () =>
                        {
                            if (item != null)
                                if (!IsCompatibleModel && itemDTC.Value == "3610")
                                {
                                    item.Value = result_1.ToString() + "W";
                                }
                                else
                                {
                                    item.Value = (result_1 * 0.1).ToString() + "VA";
                                }
                        });
                    }
                    else if (firstadd == 30500)
                    {
                        // Register 30500 value 1 is shown as 60Hz and 0 as 50Hz; other values stay
                        // as the number.
                        var temp_60hz = result.ToString();
                        var item = ListParamSystem.FirstOrDefault(o => o.Name.Replace(":", "") == PubLangSer.Lang(Langs.额定频率));
                        Renrano.Component.HelperWin.UpdateUI(this, () =>
                        {
                            if (item != null)
                                item.Value = temp_60hz;
                            if (item.Value == "1") item.Value = "60Hz";
                            else if (item.Value == "0") item.Value = "50Hz";
                        });
                    }
                    else if (firstadd == 30752)
                    {

                        var item = ListParamSystem.FirstOrDefault(o => o.Name.Replace(":", "") == PubLangSer.Lang(Langs.Safety_Fw_Version));
                        List<ushort> items = new List<ushort>();
                        // The four registers are reordered to 3, 2, 1, 0 and copied as ushorts
                        // into 8 bytes. On a little-endian host this puts the first register in
                        // the most significant 16 bits before the bytes are read as a double.
                        items.AddRange(Enumerable.Reverse(Enumerable.Skip(Enumerable.Range(0, 4), 2)).Select(o => (ushort)redata[o]));
                        items.AddRange(Enumerable.Reverse(Enumerable.Range(0, 2)).Select(o => (ushort)redata[o]));
                        var arr = items.ToArray();
                        var newArray = new byte[8];
                        Buffer.BlockCopy(arr, 0, newArray, 0, newArray.Length);
                        string result_SafetyVersion = BitConverter.ToDouble(newArray, 0).ToString();
                        // This value is set on the calling thread, not through UpdateUI like the
                        // other branches.
                        item.Value = result_SafetyVersion;
                        SetModelValue(firstadd, result_SafetyVersion);

                    }
                    else if (firstadd == 9)
                    {
                        // A reply that starts at register 9 carries register 82 at index 73.
                        // Registers 82 and 83 give four characters, registers 84 to 87 give eight,
                        // each register giving its high byte then its low byte, joined as FW1-FW2.
                        IEnumerable<string> FW1 = Enumerable.ToList(Enumerable.Range(0, 2)).Select(kkk =>
                        {
                            string hex = Convert.ToString((UInt16)redata[kkk + 82 - 9], 16).PadLeft(4, '0');
                            string hex1 = hex.Substring(0, 2);
                            string hex2 = hex.Substring(2, 2);
                            return HelperConvert.Chr(Convert.ToInt32(hex1, 16)) + HelperConvert.Chr(Convert.ToInt32(hex2, 16));
                        });
                        IEnumerable<string> FW2 = Enumerable.ToList(Enumerable.Range(0, 4)).Select(kkk =>
                        {
                            string hex = Convert.ToString((UInt16)redata[kkk + 82 + 2 - 9], 16).PadLeft(4, '0');
                            string hex1 = hex.Substring(0, 2);
                            string hex2 = hex.Substring(2, 2);
                            return HelperConvert.Chr(Convert.ToInt32(hex1, 16)) + HelperConvert.Chr(Convert.ToInt32(hex2, 16));
                        });
                        var item = ListParamSystem.FirstOrDefault(o => o.Name.Replace(":", "") == PubLangSer.Lang(Langs.固件版本));
                        Renrano.Component.HelperWin.UpdateUI(this, () =>
                        {
                            if (item != null)
                            {
                                item.Value = string.Join("", FW1) + "-" + string.Join("", FW2);
                                SetModelValue(firstadd, item.Value);
                            }
                        });
                    }
                    else if (firstadd == 121)
                    {
                        // CPU1 version is the register divided by 100 and rounded to 2 places:
                        // 1234 becomes V12.34.
                        var SafetyVersion = Math.Round((double.Parse(result.ToString()) / 100), 2).ToString();
                        var item = ListParamSystem.FirstOrDefault(o => o.Name.Replace(":", "") == PubLangSer.Lang(Langs.CPU1版本));
                        Renrano.Component.HelperWin.UpdateUI(this, () =>
                        {
                            if (item != null)
                            {
                                item.Value = "V" + SafetyVersion.ToString();
                                SetModelValue(firstadd, item.Value);
                            }
                        });
                    }
                    else if (firstadd == 209 || firstadd == 3001)
                    {
                        // Serial number from 15 registers. On a little-endian host, reversing
                        // GetBytes puts each register's high byte first, giving 30 characters.
                        List<string> sn = Enumerable.Range(0, 15)
                            .Select(ss => redata[ss])
                        .SelectMany(xxx => Enumerable.Reverse(BitConverter.GetBytes((ushort)xxx))).Select(o => o).Select(o1 => HelperConvert.Chr(o1)).ToList();
                        var item = ListParamSystem.FirstOrDefault(o => o.Name.Replace(":", "") == PubLangSer.Lang(Langs.CPU1流水号));
                        Renrano.Component.HelperWin.UpdateUI(this, () =>
                        {
                            if (item != null)
                            {
                                item.Value = String.Join("", sn);
                                SetModelValue(firstadd, item.Value);
                            }
                        });
                    }
                    else
                    {
                        // Generic path: register i of the reply has address firstadd + i and is
                        // decoded into every selected item at that address.
                        for (int i = 0; i < redata.Count; i++)
                        {
                            cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                            var dataAddress = firstadd + i;
                            // A reply from register 12 is a password seed. The two first registers
                            // as four high-first bytes, plus the low byte of the third register,
                            // go through CRCHL. The two CRC hex strings become the Password bytes,
                            // and decoding stops there.
                            if (firstadd == 12)
                            {
                                #region 请求回复
                                byte[] ssx = new byte[2];
                                List<byte> sny = Enumerable.Range(0, 2)
                                    .Select(o => redata[o])
                                .SelectMany(xxx => Enumerable.Reverse(BitConverter.GetBytes((ushort)xxx))).Select(o => o).ToList();
                                sny.Add(BitConverter.GetBytes((ushort)redata[i + 2])[0]);
                                string[] arrCRC_ = ShineBus.SerialPortHelper.CRCHelper.CRCHL(sny.ToArray());
                                ssx[0] = (Byte)(Convert.ToInt32(arrCRC_[0], 16));
                                ssx[1] = (Byte)(Convert.ToInt32(arrCRC_[1], 16));
                                Password = ssx;
                                #endregion
                                return;
                            }
                            result = (ushort)redata[i];
                            // Several selected items can share one address, for example bits of
                            // one bool register, so all of them are decoded.
                            List<DefaultFileModelMVVM> models = SelectedItemcurrentSafetyParameterNameModel.FindAll(o => int.Parse(o.StartAddress) == dataAddress);
                            ResolveDatas(redata, result, i, dataAddress, models);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Decodes one register, or a register pair for 32-bit types, into each model at that
        /// address, using Type and Ratio from the reference list. Ratios 10, 100 and 1000 become
        /// the factors 0.1, 0.01 and 0.001; 20 and 50 multiply; the offset is always 0. The result
        /// is written to the selected model and to the shared ListParam item, and that item's
        /// resolver runs on the model.
        /// </summary>
        private void ResolveDatas(List<int> redata, ushort ReadData, int i, int dataAddress, List<DefaultFileModelMVVM> modellist)
        {
            double resultRatio = 0, resultOffset = 0;
            for (int index = 0; index < modellist.Count; index++)
            {
                DefaultFileModelMVVM model = modellist[index];
                // The shared ListParam item at this address receives the raw decoded text as
                // TempValue and Value; its bound Resolve_ converter is then run on the selected
                // model.
                var modelItem = ListParam.FirstOrDefault(o => int.Parse(o.StartAddress) == dataAddress);
                var selectedObjectSourceFile = listParameterDefaultObject.FirstOrDefault(o => o.Name.Equals(model.Name) && o.Funtion.Equals(model.Funtion));
                if (model != null && selectedObjectSourceFile != null && !string.IsNullOrEmpty(selectedObjectSourceFile.Type) && double.TryParse(selectedObjectSourceFile.Ratio.ToString(), out resultRatio) && double.TryParse("0", out resultOffset))
                {
                    string decimalPoint = string.Empty;
                    // The format string comes from the ratio only when the ratio is 1 or a
                    // multiple of 10. Any other ratio leaves it empty, which gives the default
                    // number format.
                    if (resultRatio % 10 == 0 || resultRatio == 1) decimalPoint = UserControlCreate.GetRatioString(double.Parse(resultRatio.ToString()));
                    //比例确定小数位数 0.001=>三位小数
                    if (resultRatio == 10) resultRatio = 0.1;
                    else if (resultRatio == 100) resultRatio = 0.01;
                    else if (resultRatio == 1000) resultRatio = 0.001;
                    else if (resultRatio == 20) resultRatio = 20.0;
                    else if (resultRatio == 50) resultRatio = 50.0;
                    string type = selectedObjectSourceFile.Type;
                    string finalData = "";
                    if (type == "int16")
                    {
                        int revalue = ReadData;
                        // Two's complement for 16 bits: raw 65535 becomes -1, and with ratio 10
                        // the shown value is -0.1.
                        if (revalue >= 32768)
                        {
                            revalue -= 65536;
                        }
                        finalData = (Convert.ToDouble(revalue) * resultRatio + resultOffset).ToString(decimalPoint);
                    }
                    else if (type == "uint16")
                    {
                        int revalue = ReadData;
                        finalData = (Convert.ToDouble(revalue) * resultRatio + resultOffset).ToString(decimalPoint);
                    }
                    else if (type == "int32")
                    {
                        int revalue_high = ReadData;
                        int revalue_low = redata[i + 1];
                        // High register first: high 1 and low 2 give 65538 before scaling.
                        int revalue = revalue_high * 65536 + revalue_low;
                        finalData = (Convert.ToDouble(revalue) * resultRatio + resultOffset).ToString(decimalPoint);
                    }
                    else if (type == "uint32")
                    {
                        int revalue_high = ReadData;
                        int revalue_low = redata[i + 1];
                        UInt32 result1 = DuiHelperModbusProtocol.TwoShortToUInt((UInt16)revalue_low, (UInt16)revalue_high);
                        uint revalue = (uint)(revalue_high * 65536 + revalue_low);
                        finalData = (Convert.ToDouble(revalue) * resultRatio + resultOffset).ToString(decimalPoint);
                    }
                    // The int8 and uint8 checks use separate if statements, so a type already
                    // handled above also passes through them; they only match their own type
                    // names.
                    if (type == "int8")
                    {
                        int revalue = ReadData;
                        if (revalue >= 128)
                        {
                            revalue -= 256;
                        }
                        finalData = (Convert.ToDouble(revalue) * resultRatio + resultOffset).ToString(decimalPoint);
                    }
                    if (type == "uint8")
                    {
                        int revalue = ReadData;
                        finalData = (Convert.ToDouble(revalue) * resultRatio + resultOffset).ToString(decimalPoint);
                    }
                    else if (type == "bool")
                    {
                        int revalue = ReadData;
                        // The register is spread into 16 bits, index 0 being the least
                        // significant. With offset 0, raw 5 ("...0101") gives bit 0 = "1".
                        string hx = Convert.ToString(revalue, 2).PadLeft(16, '0');
                        string[] hd = new string[16];
                        int[] hxd = new int[16];
                        for (int nn = 0; nn < 16; nn++)
                        {
                            hd[nn] = hx.Substring(15 - nn, 1);
                            hxd[nn] = Convert.ToInt32(hd[nn]);
                        }
                        if (int.TryParse(resultOffset.ToString(), out int iResult))
                        {
                            int ix = iResult;
                            finalData = hxd[ix].ToString();
                        }
                    }
                    HelperWin.UpdateUI(this, () =>
                    {
                        // Power factor values are stored offset by 10000 at a 0.0001 step. Raw
                        // 9500 shows as (9500 - 10000) * 0.0001 = "-0.0500". The write loop
                        // applies the reverse.
                        if (selectedObjectSourceFile.Name.Contains("DefaultQP模式PF下限值") || selectedObjectSourceFile.Name.Contains("功率因数"))
                        {
                            model.Value = Convert.ToDouble((Convert.ToDouble(finalData) - 10000) * 0.0001).ToString("#0.0000");
                        }
                        else
                        {
                            model.Value = finalData.ToString();
                        }
                        if (modelItem != null)
                        {
                            modelItem.TempValue = finalData.ToString();
                            modelItem.Value = finalData.ToString();
                            modelItem.Resolvection?.Invoke(model);
                        }
                    });
                }
            }
        }
        /// <summary>
        /// Stores a decoded system value as TempValue on the ListParam item at that address.
        /// Without such an item a new one is appended, and appended addresses then also count in
        /// the ranges that later reads build from ListParam.
        /// </summary>
        private void SetModelValue(ushort firstadd, string result)
        {
            var item = ListParam.FirstOrDefault(o => int.Parse(o.StartAddress) == firstadd);
            if (item != null)
                item.TempValue = result;
            else
                ListParam.Add(new DefaultFileModelMVVM { StartAddress = firstadd.ToString(), TempValue = result });
        }
        /// <summary>
        /// Rewrites every label in the control tree whose text contains the given text, anywhere in
        /// the hierarchy.
        /// </summary>
        public void FindLabelWithText(Control control, string text, string unit)
        {
            // Search recursively for labels in the control hierarchy
            RecursiveFindLabel(control, text, unit);
        }

        private void RecursiveFindLabel(Control container, string text, string unit)
        {
            foreach (Control control in container.Controls)
            {
                // Check if the control is a Label and has the specified text
                if (control is Label label && label.Text.Contains(text))
                {
                    System.Diagnostics.Debug.WriteLine("control name: " + label.Text);
                    // The whole label text is replaced. Given "Voltage" and "V", both "Voltage"
                    // and "Voltage max" become "Voltage(V)".
                    label.Text = text + "(" + unit + ")";
                }

                // Recursively search child controls
                if (control.HasChildren)
                {
                    RecursiveFindLabel(control, text, unit);
                }
            }
        }

        /// <summary>
        /// Copies the English title from the reference item with the same Name and Funtion; without
        /// a match EnTitle is left as it was.
        /// </summary>
        private void SetEnTitle(DefaultFileModelMVVM o)
        {
            var sourceModel = listParameterDefaultObject.FirstOrDefault(Model => o.Name.Equals(Model.Name) && o.Funtion.Equals(Model.Funtion));
            if (o != null && sourceModel != null)
                o.EnTitle = sourceModel.EnTitle;
        }

        /// <summary>
        /// The button toggles: with its text 写入 it starts a write, with any other text it cancels.
        /// The write sends the selected items in address order, skipping unchecked groups, with a
        /// 500 ms pause before each. It then waits up to 240 s for the port queue to drain before
        /// reporting success or a timeout.
        /// </summary>
        private async void button_write_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.button_write.Text == (PubLangSer.Lang(Langs.写入) ?? ""))
                {
                    if (!ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)
                        ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.openSerial();//设置前检查端口是否断开，若断开则重新连接
                    this.button_write.Text = PubLangSer.Lang(Langs.进行中);

                    label_outPut.Text = PubLangSer.Lang(Langs.写入) + "...";
                    cancellationTokenSourceMainWrite = new CancellationTokenSource();
                    await Task.Run(async () =>
                    {
                        List<DefaultFileModelMVVM> listItem;
                        // Any selected item without an address ends the write before sorting,
                        // since sorting parses every address.
                        if (SelectedItemcurrentSafetyParameterNameModel.Any(o => string.IsNullOrEmpty(o.StartAddress)))
                        {
                            label_outPut.Text = PubLangSer.Lang(Langs.写入) + PubLangSer.Lang(Langs.寄存器) + ":0";
                            return;
                        }
                        listItem = SelectedItemcurrentSafetyParameterNameModel.OrderBy(o => ushort.Parse(o.StartAddress)).ToList();
                        if (listItem.Count > 0)
                        {
                            foreach (var item in listItem)
                            {
                                item.IsLasted = false;
                            }
                            // Only the highest-address item is flagged IsLasted.
                            listItem[listItem.Count - 1].IsLasted = true;
                        }
                        else
                        {
                            HelperWin.UpdateUI(this, () =>
                            {
                                label_outPut.Text = PubLangSer.Lang(Langs.写入) + PubLangSer.Lang(Langs.寄存器) + ":0";
                            });
                        }
                        // An empty list or any empty value stops the whole write. The thrown
                        // cancellation lands in the catch, which shows the cancelled text and
                        // resets the button.
                        if (listItem.Any(o => string.IsNullOrEmpty(o.Value)) || listItem.Count == 0)
                        {
                            HelperWin.UpdateUI(this, () =>
                            {
                                ShinebusHelpWin.ShowMessage(PubLangSer.Lang(Langs.写入) + PubLangSer.Lang(Langs.寄存器) + ":0");
                            });
                            throw new TaskCanceledException();
                        }
                        foreach (var item in listItem)
                        {
                            cancellationTokenSourceMainWrite.Token.ThrowIfCancellationRequested();
                            var selectedObjectSourceFile = listParameterDefaultObject.FirstOrDefault(o => o.Name.Equals(item.Name) && o.Funtion.Equals(item.Funtion));
                            var itemDataModel = item.DataModel as ShineBus.Model.DefaultFileModel;
                            // Groups are keyed by Funtion; a group whose checkbox is unchecked is
                            // skipped. ChangeReactivePower unchecks every mode group, so a newly
                            // shown mode group sends nothing until it is checked.
                            if (uISafetyParamHasSelectedItemGroups.ContainsKey(itemDataModel.Funtion))
                            {
                                if (!uISafetyParamHasSelectedItemGroups[itemDataModel.Funtion].checkBox1.Checked)
                                {
                                    continue;
                                }
                            }
                            // Address, type and ratio come from the reference item, and the value
                            // from the edited item, with offset "0".
                            CustomParaSetting selectParaInfo = new CustomParaSetting { Name = selectedObjectSourceFile.Name, Address = selectedObjectSourceFile.StartAddress, DataType = selectedObjectSourceFile.Type, Scale = selectedObjectSourceFile.Ratio.ToString(), SetValue = item.Value, Offset = 0.ToString() };
                            await Task.Delay(500, cancellationTokenSourceMainWrite.Token);
                            // Reverse of the read transform: -0.05 / 0.0001 + 10000 = 9500.
                            if (selectParaInfo.Name.Contains("DefaultQP模式PF下限值") || selectParaInfo.Name.Contains("功率因数"))
                            {
                                selectParaInfo.SetValue = (Convert.ToDouble(selectParaInfo.SetValue) / 0.0001 + 10000).ToString();
                                System.Diagnostics.Debug.WriteLine(selectParaInfo.Name + " " + selectParaInfo.SetValue);
                            }
                            //无功功率模式为4或5时不下发
                            if (selectParaInfo.Name == "无功功率模式" && (selectParaInfo.SetValue == "4" || selectParaInfo.SetValue == "5"))
                            {
                                continue;
                            }
                            // Sends one parameter and waits for its confirmation before the next
                            // is started.
                            await SetParameterFunc(selectParaInfo);
                        }
                    });
                    // The queue drain check also stops when the read token is cancelled, because
                    // LongRunningIsSendReadMessageAsync checks both.
                    bool setPasswordSuccessful = await TaskUtils.ExecuteWithTimeout(LongRunningIsSendReadMessageAsync, timeoutWrite);
                    if (!setPasswordSuccessful)
                    {
                        HelperWin.UpdateUI(this, () =>
                        {
                            label_outPut.Text = "写入超时!";
                        });
                    }
                    else
                    {
                        HelperWin.UpdateUI(this, () =>
                        {
                            label_outPut.Text = PubLangSer.Lang(Langs.写入) + PubLangSer.Lang(Langs.成功) + "!";
                            this.button_write.Text = PubLangSer.Lang(Langs.写入);
                        });
                    }
                }
                else
                {
                    // Any text other than 写入 means a write is running, so this click cancels the
                    // write token.
                    this.button_write.Text = PubLangSer.Lang(Langs.写入);
                    HelperWin.UpdateUI(this, () =>
                    {
                        label_outPut.Text = "";
                    });
                    cancellationTokenSourceMainWrite.Cancel();
                }

            }
            catch (Exception ex)
            {
                label_outPut.Text = PubLangSer.Lang(Langs.写入) + PubLangSer.Lang(Langs.取消);
                button_write.Text = PubLangSer.Lang(Langs.写入);
                DuiHelperLog.WriteErrorLog(ex);
            }
        }
        //根据集合添加添加寄存器地址
        public List<ushort> InitialRegisterAddressCode(List<DefaultFileModelMVVM> lstElectricInformationModel)
        {
            var result = new List<ushort>(0);

            //相邻起始地址间隔不小于45时另起一段读取
            if (lstElectricInformationModel != null)
            {
                // Removes a placeholder row whose StartAddress is the literal text "StartAddress",
                // which would otherwise break the parse below. The passed list is modified.
                DefaultFileModelMVVM model = lstElectricInformationModel.Find(o => o.StartAddress == "StartAddress");
                if (model != null)
                    lstElectricInformationModel.Remove(model);

                if (result != null)
                    result.Clear();
                else
                    result = new List<ushort>();

                if (lstElectricInformationModel != null && lstElectricInformationModel.Count > 0)
                {
                    int Temp_RegisterAddress_lastIndexAddress = 0;
                    // Starts a new range when an address is at least 45 above the start of the
                    // current range. Addresses 0, 10, 44, 45, 100, 120, 146 give range starts 0,
                    // 45, 100, 146.
                    var itemModelOrderBy = lstElectricInformationModel.OrderBy(o => ushort.Parse(o.StartAddress)).ToList();
                    for (var i = 0; i < itemModelOrderBy.Count; i++)
                    {
                        if (UInt16.TryParse(itemModelOrderBy[i].StartAddress?.Trim(), out ushort registerAddress))
                        {
                            if (i == 0)
                            {
                                result.Add(registerAddress);
                            }
                            else
                            {
                                if (registerAddress - Temp_RegisterAddress_lastIndexAddress >= 45)
                                    result.Add(registerAddress);
                            }
                            if (result.Count > 0)
                                Temp_RegisterAddress_lastIndexAddress = result[result.Count - 1];
                        }
                    }

                    // Registers an empty list for each new range start; existing keys are kept.
                    if (result.Count > 0)
                    {
                        for (var i = 0; i < result.Count; i++)
                        {
                            var startAddres = result[i];
                            if (!dicAddressListData.ContainsKey(startAddres))
                            {
                                dicAddressListData.Add(startAddres, new List<ushort>());
                            }
                        }
                    }
                }

            }

            return result;
        }
        //读取任务
        private async Task<bool> ReadTaskAsync()
        {
            // The DTC must be read first, because it sets IsCompatibleModel and the system reads
            // that decoding relies on. Without it the read stops and the button is reset.
            bool getDTCSuccessful = await IsReadDTCSuccessful();
            if (!getDTCSuccessful)
            {
                HelperWin.UpdateUI(this, () =>
                {
                    label_outPut.Text = PubLangSer.Lang(Langs.读取) + "DTC" + PubLangSer.Lang(Langs.取消); ;
                    this.button_read.Text = PubLangSer.Lang(Langs.读取);
                });
                return false;
            }
            // Every ListParam item is included, not only the selected ones, so the ranges cover
            // all known parameters; replies are decoded only for selected items.
            var listItem = ListParam.OrderBy(o => ushort.Parse(o.StartAddress)).ToList();

            // Ranges are stored under key "3", which becomes the function code of each read.
            AddrsssList = new Dictionary<string, List<ushort>>();
            var list = this.InitialRegisterAddressCode(listItem);
            AddrsssList.Add(3.ToString(), list);
            if (AddrsssList != null && AddrsssList.Count > 0)
            {
                foreach (var item in AddrsssList)
                {
                    for (int i = 0; i < item.Value.Count; i++)
                    {
                        cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                        ushort ad = item.Value[i];
                        //保证不会没发读取，需要先定义
                        VM_UniformModelMVVMModel vmum = new VM_UniformModelMVVMModel();
                        // A fresh VM object per request gives each read its own object to wait on.
                        downloader.ReadArrayRegisterData(byte.Parse(item.Key), ShineBus.Model.CommonHelper.Address, ad, "PM", 100, null, vmum);
                        // Waits with a 1000 ms limit, so ranges are requested one after another
                        // instead of all being queued at once.
                        await TaskUtils.HasPropertyChangeAsync(vmum, "Value", TimeSpan.FromMilliseconds(1000));
                    }
                }
            }

            return true;
        }
        //检查是否读到DTC值
        private async Task<bool> IsReadDTCSuccessful()
        {
            if (!ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)
                ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.openSerial();//设置前检查端口是否断开，若断开则重新连接
            // The DTC value is cleared first, so the wait below only ends when a fresh reply sets
            // it.
            var itemDTCValue = DTCitem.DataModel as DefaultFileModel;
            itemDTCValue.Value = string.Empty;
            downloader.ReadArrayRegisterData(3, ShineBus.Model.CommonHelper.Address, (ushort)43, "PM", 125);
            // Reports success when the DTC loop finishes within 60 s; the loop also sends the
            // system-information reads.
            return await TaskUtils.ExecuteWithTimeout(LongRunningIsGetDTCAsync, timeout);
        }

        /// <summary>
        /// Returns once the port's pending command count is zero, checking every second. It stops
        /// early when either the caller's token or the read token is cancelled.
        /// </summary>
        private async Task LongRunningIsSendReadMessageAsync(CancellationToken cancellationToken)
        {
            while (true)
            {
                if (ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].getCount() == 0)
                {
                    //上次指令队列为0可以进行下一次队列处理
                    return;
                }
                await Task.Delay(1000);
                cancellationToken.ThrowIfCancellationRequested();
                cancellationTokenSourceMainRead?.Token.ThrowIfCancellationRequested();
            }
        }


        /// <summary>
        /// Returns at once when no read has been started. Otherwise it clears the Model item and
        /// polls every second for the DTC. Once the DTC is present it queues all system reads,
        /// choosing register 118 or 28 by compatibility, and waits up to 5 s for the Model item to
        /// change. If it does not change, the batch is queued again at once.
        /// </summary>
        private async Task LongRunningIsGetDTCAsync(CancellationToken cancellationToken)
        {
            if (cancellationTokenSourceMainRead == null)
            {
                return;
            }
            var item = ListParamSystem.FirstOrDefault(o => o.Name.Replace(":", "") == PubLangSer.Lang(Langs.Model));
            var itemDataModel = item.DataModel as DefaultFileModel;
            itemDataModel.Value = string.Empty;
            while (true)
            {
                if (!string.IsNullOrEmpty(DTCitem.Value))
                {
                    if (!ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)
                        ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.openSerial();
                    // CPU1 version is read with function code 4; the other system blocks use 3.
                    downloader.ReadArrayRegisterData(4, ShineBus.Model.CommonHelper.Address, (ushort)121, "PM", 10);
                    downloader.ReadArrayRegisterData(3, ShineBus.Model.CommonHelper.Address, (ushort)11, "PM", 10);
                    downloader.ReadArrayRegisterData(3, ShineBus.Model.CommonHelper.Address, (ushort)30756, "PM", 10);
                    downloader.ReadArrayRegisterData(3, ShineBus.Model.CommonHelper.Address, (ushort)9, "PM", 100);
                    downloader.ReadArrayRegisterData(3, ShineBus.Model.CommonHelper.Address, (ushort)30500, "PM", 125);//额定频率
                    downloader.ReadArrayRegisterData(3, ShineBus.Model.CommonHelper.Address, (ushort)30752, "PM", 125);//Safety_Fw_Version
                    downloader.ReadArrayRegisterData(3, ShineBus.Model.CommonHelper.Address, (ushort)6, "PM", 125);//有功功率
                    // The serial number is at register 3001 for device name TL-X and at 209 for
                    // other devices.
                    if (ShineBus.Model.CommonHelper.DeviceName == "TL-X")
                        downloader.ReadArrayRegisterData(3, ShineBus.Model.CommonHelper.Address, (ushort)3001, "PM", 125);
                    else
                        downloader.ReadArrayRegisterData(3, ShineBus.Model.CommonHelper.Address, (ushort)209, "PM", 125);
                    if (IsCompatibleModel)
                        downloader.ReadArrayRegisterData(3, ShineBus.Model.CommonHelper.Address, 118, "PM", 125);//Model号码
                    else
                        downloader.ReadArrayRegisterData(3, ShineBus.Model.CommonHelper.Address, 28, "PM", 125);//Model号码

                    //等待Model值发生改变
                    bool _Signal = await HasPropertyChangeAsync(item, "Value", TimeSpan.FromMilliseconds(5000));
                    // A change of the Model item ends the loop; a timeout sends the whole batch
                    // again.
                    if (_Signal) return;
                }
                else
                {
                    await Task.Delay(1000);
                    cancellationToken.ThrowIfCancellationRequested();
                    cancellationTokenSourceMainRead?.Token.ThrowIfCancellationRequested();
                }
            }
        }

        #region 监听Property发生改变
        /// <summary>
        /// Returns true on the first call of PropertityChangedAction and false when the delay
        /// passes first. The event is not filtered by PropertyName, so any invocation counts.
        /// </summary>
        public async Task<bool> HasPropertyChangeAsync(DefaultFileModelMVVM viewModel, string PropertyName, TimeSpan DelayTime)
        {
            IObservable<bool> o = Observable.FromEvent<Action<string>, string>(
                h => viewModel.PropertityChangedAction += h,
                h => viewModel.PropertityChangedAction -= h)
            .Select(_ => true)
            .Take(1);

            IObservable<bool> o1 = Observable.Timer(DelayTime)
                .Select(_ => false);
            // Merge plus FirstAsync yields whichever source fires first; Take(1) makes the event
            // source detach after its first value.
            return await Observable.Merge(o, o1).FirstAsync();
        }
        #endregion

        /// <summary>
        /// The button toggles: with its text 读取 it starts a read, otherwise it cancels. On start it
        /// creates the read token and registers the reset on cancel. It runs ReadTaskAsync off the
        /// UI thread, then maps mode values 4 and 5 to 4, refreshes the mode panels and waits up to
        /// 60 s for the port queue to drain.
        /// </summary>
        private async void button_read_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.button_read.Text == PubLangSer.Lang(Langs.读取))
                {
                    if (!ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)
                        ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.openSerial();//设置前检查端口是否断开，若断开则重新连接
                    this.button_read.Text = PubLangSer.Lang(Langs.进行中);
                    // A new source per read is created, so the cancel callback registered below
                    // belongs to this read only.
                    this.cancellationTokenSourceMainRead = new CancellationTokenSource();
                    //上一次任务完成后离开读取界面进入主页面再次又进入读取界面取消动作不能重新注册
                    cancellationTokenSourceMainRead.Token.Register(() =>
                    {
                        // On cancel the port's command queue is cleared and the button and label
                        // are reset.
                        if (!ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)
                            ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.closeSerial();
                        ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].Clear();
                        this.button_read.Text = PubLangSer.Lang(Langs.读取);
                        this.label_outPut.Text = PubLangSer.Lang(Langs.读取) + PubLangSer.Lang(Langs.取消);
                    });
                    label_outPut.Text = PubLangSer.Lang(Langs.正在读取) + "...";

                    await Task.Run(async () =>
                    {
                        bool ResultReadTask = await ReadTaskAsync();
                        Renrano.Component.HelperWin.UpdateUI(this, () =>
                        {
                            //完成读取后根据系统无功功率模式页面下拉框无功功率目标值为调整的不做改变，
                            //当无功功率目标值为4或5时更改为4
                            if (ReactivePowerModeItem != null && (ReactivePowerModeItem.Value == "4" || ReactivePowerModeItem.Value == "5"))
                                ReactivePowerModeItem.Value = "4";
                            // Runs even when the read failed, so the visible mode group always
                            // follows the mode item's current value.
                            ChangeReactivePower();
                        });
                        if (ResultReadTask)
                        {
                            bool setPasswordSuccessful = await TaskUtils.ExecuteWithTimeout(LongRunningIsSendReadMessageAsync, timeout);
                            if (!setPasswordSuccessful)
                            {
                                HelperWin.UpdateUI(this, () =>
                                {
                                    label_outPut.Text = "读取超时";
                                });
                            }
                            else
                            {
                                HelperWin.UpdateUI(this, () =>
                                {
                                    label_outPut.Text = PubLangSer.Lang(Langs.读取) + PubLangSer.Lang(Langs.成功) + "!";
                                    this.button_read.Text = PubLangSer.Lang(Langs.读取);
                                });
                            }
                        }
                    });
                }
                else
                {
                    // Cancelling fires the callback registered at start, which clears the queue
                    // and resets the texts.
                    this.label_outPut.Text = "";
                    this.cancellationTokenSourceMainRead?.Cancel();
                    this.button_read.Text = PubLangSer.Lang(Langs.读取);
                    System.Diagnostics.Debug.WriteLine("取消读取");
                }
            }
            catch (Exception ex)
            {
                ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].Clear();
                this.button_read.Text = PubLangSer.Lang(Langs.读取);
                this.label_outPut.Text = PubLangSer.Lang(Langs.读取) + PubLangSer.Lang(Langs.取消);
                DuiHelperLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 修改系统无功功率为QU,PU,CosphiP(U),CosphiP,CosphiQ,QP
        /// </summary>
        private void ChangeReactivePower()
        {
            // Removes every mode group from the flow panel, then adds back the one whose Name
            // equals the selected option text. Values 4 and 5 both select the group named 无功功率控制.
            // Every mode group's checkbox is unchecked on the way, and the added group is scrolled
            // into view.
            if (controlsReactivePowerMode.Count > 0)
                if (this.ReactivePowerModeItem != null && !string.IsNullOrEmpty(this.ReactivePowerModeItem.Value))
                {
                    if (this.ReactivePowerModeItem.PraName != null && !string.IsNullOrEmpty(this.ReactivePowerModeItem.DataSource))
                    {
                        //下拉框的值
                        foreach (string ReactivePowerItem in NameReactivePowerMode)
                        {
                            string controlName = ReactivePowerItem;
                            Control controlToRemove = null;
                            foreach (Control control in this.flowLayoutPanel1.Controls)
                            {
                                // 判断Control的名称是否匹配
                                if (control.Name == controlName)
                                {
                                    controlToRemove = control;
                                    break;
                                }
                            }
                            if (controlToRemove != null)
                            {
                                flowLayoutPanel1.Controls.Remove(controlToRemove);
                            }
                        }
                        // The key has ':' replaced by a space and is trimmed, the same form
                        // CreateUI uses, so the lookup gives the same option text.
                        string dataSourceKey = ReactivePowerModeItem.DataSource.Replace(':', ' ').Trim();
                        //通过下拉框选项文字判断选中情况
                        string selectedContent = string.Empty;
                        if (ReactivePowerModeItem.Value == "4" || ReactivePowerModeItem.Value == "5")
                        {
                            selectedContent = "无功功率控制";
                        }
                        else
                            selectedContent = ControlCmdData.GetDataSource(ReactivePowerModeItem.Value, dataSourceKey);
                        if (!string.IsNullOrEmpty(selectedContent))
                        {
                            foreach (Control selectedIndexControls in controlsReactivePowerMode)
                            {
                                // Unchecks every held-back mode group, the visible one included,
                                // so a mode switch never leaves an old group marked for writing.
                                if (selectedIndexControls is Renrano.Shinebus.UI.SafetyParameterExport.SafetyParamHasSelectedItem itemMethod)
                                    itemMethod.checkBox1.Checked = false;
                                if (selectedIndexControls.Name.Equals(selectedContent))
                                {
                                    flowLayoutPanel1.Controls.Add(selectedIndexControls);
                                    flowLayoutPanel1.ScrollControlIntoView(flowLayoutPanel1.Controls[flowLayoutPanel1.Controls.Count - 1]);
                                }
                            }
                        }
                    }
                }
        }


        //按钮上载参数
        private async void button_Click(object sender, EventArgs e)
        {
            // Disabled for the whole run and re-enabled in finally, so the restore cannot be
            // started twice at once.
            this.button_recoverParam.Enabled = false;
            try
            {
                // A null read token means no read has run since load, so the Model号数 needed for
                // the restore is not known yet.
                if (cancellationTokenSourceMainRead == null)
                {
                    label_outPut.Text = "请先读取!";
                    return;
                }
                label_outPut.Text = PubLangSer.Lang(Langs.恢复默认值) + "...";
                // After a successful restore the parameters are read again to show the new
                // defaults; the result of that read is not checked.
                await Task.Run(async () =>
                {
                    var resu = await RecoverParameterAsync();
                    if (!resu)
                        HelperWin.UpdateUI(this, () =>
                        {
                            label_outPut.Text = "error!";
                        });
                    else
                    {
                        await ReadTaskAsync();
                    }
                });
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
                label_outPut.Text = "error!";
            }
            finally
            {
                this.button_recoverParam.Enabled = true;
            }
        }
        /// <summary>
        /// Polls every second until the password bytes from a register 12 reply are present.
        /// </summary>
        private async Task LongRunningGetPasswordAsync(CancellationToken cancellationToken)
        {
            while (true)
            {
                if (Password != null)
                {
                    //获得密码
                    return;
                }
                await Task.Delay(1000);
                cancellationToken.ThrowIfCancellationRequested();
            }
        }
        /// <summary>
        /// Requests the seed from register 12 and waits up to 60 s for the password bytes. It
        /// writes them as one Int16 to register 540 and waits up to 60 s for that echo. Both fields
        /// are reset first, so values from an earlier run do not count.
        /// </summary>
        private async Task<bool> SetPassWord()
        {
            Password = null;
            IsPasswordSuccessful = false;
            downloader.ReadArrayRegisterData(3, ShineBus.Model.CommonHelper.Address, (ushort)12, "PM", 10);
            bool getPasswordSuccessful = await TaskUtils.ExecuteWithTimeout(LongRunningGetPasswordAsync, timeout);
            if (!getPasswordSuccessful)
            {
                HelperWin.UpdateUI(this, () =>
                {
                    label_outPut.Text = "获取密码失败";
                });
                return false;
            }
            // The two Password bytes are read as a little-endian Int16.
            downloader.SettingArrayRegister(int.Parse(ShineBus.Model.CommonHelper.Address), 540, new List<short> { BitConverter.ToInt16(Password, 0) });
            bool setPasswordSuccessful = await TaskUtils.ExecuteWithTimeout(LongRunningSetPasswordAsync, timeout);
            if (!setPasswordSuccessful)
            {
                return false;
            }
            HelperWin.UpdateUI(this, () =>
            {
                label_outPut.Text = "设置密码成功";
            });
            return true;
        }
        /// <summary>
        /// Runs only when the second-version form knows default data for the current DTC. A tree
        /// node whose text matches a calculateExportBeforeSerials entry is checked when that
        /// entry's DTCDefault contains the DTC with suffix "_1" or "_2". Once any entry has "_2",
        /// the second loop adds every matched entry's name to the password list.
        /// </summary>
        private void GetAllPassWord()
        {
            if (uC_ParameterMainFormVersionSecond.CurrentDTCDefaultData.ContainsKey(this.DTCitem.Value))
            {
                int Count = 0;
                this.DataParameterneedSendPassword.Clear();
                bool item_state = false;
                // Count runs in step with the loop, so listTreeNode[Count] is the current node.
                foreach (var item in listTreeNode)
                {
                    if (uC_ParameterMainFormVersionSecond.calculateExportBeforeSerials.FirstOrDefault(o => o.Name == listTreeNode[Count].Text) != null)
                    {
                        var item_case = uC_ParameterMainFormVersionSecond.calculateExportBeforeSerials.FirstOrDefault(o => o.Name == listTreeNode[Count].Text);


                        if (item_case.DTCDefault.Contains(this.DTCitem.Value + "_1") ||
                            item_case.DTCDefault.Contains(this.DTCitem.Value + "_2"))
                        {

                            listTreeNode[Count].Checked = true;
                            if (item_case.DTCDefault.Contains(this.DTCitem.Value + "_2"))
                            {
                                item_state = true;
                            }
                        }
                        else
                            listTreeNode[Count].Checked = false;
                    }
                    Count++;
                }
                Count = 0;
                foreach (var item in listTreeNode)
                {
                    if (uC_ParameterMainFormVersionSecond.calculateExportBeforeSerials.FirstOrDefault(o => o.Name == listTreeNode[Count].Text) != null)
                    {
                        var item_case = uC_ParameterMainFormVersionSecond.calculateExportBeforeSerials.FirstOrDefault(o => o.Name == listTreeNode[Count].Text);
                        if (item_state)
                            this.DataParameterneedSendPassword.Add(item_case.Name);
                    }
                    Count++;
                }
            }
        }
        /// <summary>
        /// Polls every second until the register 540 write has been echoed.
        /// </summary>
        private async Task LongRunningSetPasswordAsync(CancellationToken cancellationToken)
        {
            while (true)
            {
                if (IsPasswordSuccessful)
                {
                    return;
                }
                await Task.Delay(1000);
                cancellationToken.ThrowIfCancellationRequested();
            }
        }
        /// <summary>
        /// 恢复参数
        /// </summary>
        public async Task<bool> RecoverParameterAsync()
        {
            // Restores defaults for the read Model号数. It needs a readable model number and a fresh
            // DTC, sets the password when the safety name needs one, and writes a rewritten model
            // string to register 118 or 28. It then waits for the Model item to be read again and
            // compares it with the string sent. It returns false on any failed step.
            var itemName = ListParamSystem.FirstOrDefault(o => o.Name.Replace(":", "") == PubLangSer.Lang(Langs.Model号数));
            if (string.IsNullOrEmpty(itemName.Value) || itemName.Value == "0xxx")
            {
                HelperWin.UpdateUI(this, () =>
                {
                    label_outPut.Text = "Please Read";
                });
                return false;
            }
            if (itemName != null && !string.IsNullOrEmpty(itemName.Value))
            {
                // The model number of the device becomes the current safety model's index.
                this.currentSafetyParameterNameModel.SafetyParameterindex = itemName.Value;
                //检查是否获取到DTC值
                bool getDTCSuccessful = await IsReadDTCSuccessful();
                if (!getDTCSuccessful)
                {
                    HelperWin.UpdateUI(this, () =>
                    {
                        label_outPut.Text = "DTC Error";
                        this.button_read.Text = PubLangSer.Lang(Langs.读取);
                        this.label_outPut.Text = PubLangSer.Lang(Langs.读取) + PubLangSer.Lang(Langs.取消);
                    });
                    return false;
                }
                //密码读取恢复
                this.DataParameterneedSendPassword = new List<string>();
                // Fills DataParameterneedSendPassword from the tree and the current DTC before it
                // is searched below.
                this.GetAllPassWord();
                string item = this.currentSafetyParameterNameModel.SafetyParameterindex.Replace("0x", "");
                //修改MODEL传输MODEL
                DefaultFileModelMVVM CurrentdefaultModel = ListParamSystem.FirstOrDefault(o => o.Name.Replace(":", "") == PubLangSer.Lang(Langs.Model));
                string originalString = CurrentdefaultModel.Value;

                string modifiedString = string.Empty;
                string TempModelNeedSettingModel = string.Empty;
                // The password is sent only when the current safety name is in the list built by
                // GetAllPassWord.
                var PasswordItem = DataParameterneedSendPassword.FirstOrDefault(o => o.Equals(this.currentSafetyParameterNameModel.SafetyParameterName));
                if (PasswordItem != null)
                {
                    bool isSetPassWord = await SetPassWord();
                    if (!isSetPassWord)
                    {
                        HelperWin.UpdateUI(this, () =>
                        {
                            label_outPut.Text = "设置密码失败!";
                        });
                        return false;
                    }
                }
                // Compatible models send "S" plus the number without "0x" into the model string at
                // register 118. Others place "A" plus the first digit and "S" plus the second
                // digit into the string, which goes to register 28.
                if (IsCompatibleModel)
                {
                    modifiedString = ReplaceFirstThreeChars(originalString, "S" + item);
                    if (!string.IsNullOrEmpty(modifiedString))
                    {
                        var listModelNum = ModelSettingHelper.ResolveSBDTPUModelNumber(modifiedString).Select(o => (Int16)o);
                        TempModelNeedSettingModel = modifiedString;
                        downloader.SettingArrayRegister(int.Parse(ShineBus.Model.CommonHelper.Address), 118, listModelNum.ToList());
                        System.Diagnostics.Debug.WriteLine("已下发model");
                    }
                }
                else
                {
                    var model_OldModel = item.Replace("0x", "");
                    string modifiedString1 = ReplaceFirstTWOeChars(originalString, string.Format("A{0}", model_OldModel[0]));
                    string modifiedString2 = ReplaceLastTwoChars(modifiedString1, string.Format("S{0}", model_OldModel[1]));
                    var listModelNum = ModelSettingHelper.ResolveABDTPUMSModelNumber(modifiedString2).Select(o => (Int16)o);
                    downloader.SettingArrayRegister(int.Parse(ShineBus.Model.CommonHelper.Address), 28, listModelNum.ToList());
                    TempModelNeedSettingModel = modifiedString2;
                }
                string temp_CurrentModelNumber = CurrentdefaultModel.Value;
                DefaultFileModel temp_DefaultFileModel = CurrentdefaultModel.DataModel as DefaultFileModel;
                // The Model value is cleared so the wait below only ends on a fresh read. The echo
                // handler queues that read 30 s after the write is confirmed.
                temp_DefaultFileModel.Value = string.Empty;
                // The wait polls every 10 s. On timeout the previous model text is put back.
                bool SetModelSuccessful = await TaskUtils.ExecuteWithTimeout(LongRunningReadModelOperationAsync, timeout);
                if (!SetModelSuccessful)
                {
                    HelperWin.UpdateUI(this, () =>
                    {
                        label_outPut.Text = "Set model error";
                    });
                    temp_DefaultFileModel.Value = temp_CurrentModelNumber;
                    return false;
                }
                else
                {
                    // A read-back that differs from the string sent counts as failure; a match
                    // shows the restore-finished text.
                    if (!string.IsNullOrEmpty(TempModelNeedSettingModel) && !string.IsNullOrEmpty(CurrentdefaultModel.Value) && TempModelNeedSettingModel != CurrentdefaultModel.Value)
                    {
                        HelperWin.UpdateUI(this, () =>
                        {
                            label_outPut.Text = "error!";
                        });
                        return false;
                    }
                    else if (!string.IsNullOrEmpty(TempModelNeedSettingModel) && !string.IsNullOrEmpty(CurrentdefaultModel.Value) && TempModelNeedSettingModel == CurrentdefaultModel.Value)
                    {
                        HelperWin.UpdateUI(this, () =>
                        {
                            label_outPut.Text = PubLangSer.Lang(Langs.恢复默认值结束) ?? "";
                        });
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Checks the Model item every 10 s until it holds a value again.
        /// </summary>
        private async Task LongRunningReadModelOperationAsync(CancellationToken cancellationToken)
        {
            DefaultFileModelMVVM CurrentdefaultModel = ListParamSystem.FirstOrDefault(o => o.Name.Replace(":", "") == PubLangSer.Lang(Langs.Model));
            while (true)
            {
                if (!string.IsNullOrEmpty(CurrentdefaultModel.Value))
                {
                    //已经获取到了
                    System.Diagnostics.Debug.WriteLine("已经获取到了Model");
                    return;
                }
                await Task.Delay(10000);
                cancellationToken.ThrowIfCancellationRequested();
            }
        }
        //导出文档按钮
        private void button_Exp_Click(object sender, EventArgs e)
        {
            try
            {
                // Collects the items of every group panel currently in the flow panel, so hidden
                // mode groups are left out.
                List<DefaultFileModelMVVM> t = new List<DefaultFileModelMVVM>();
                foreach (var itemPanel in this.flowLayoutPanel1.Controls)
                {
                    if (itemPanel is SafetyParamHasSelectedItem itempanel)
                        t.AddRange(itempanel.liststringsName);
                }
                if (t.Count > 0)
                {
                    // Any checked item without a value stops the export, since the values come
                    // from a read.
                    if (t.Where(o => o.IsCheck).Any(o => string.IsNullOrEmpty(o.Value)))
                    {
                        ShinebusHelpWin.ShowMessage("请先读取!");
                        return;
                    }
                    dicCurvePath.Clear();
                    // With curves requested, each curve panel renders its curve from ListParam.
                    // Its image path is stored under the group's function name in the output
                    // language, looked up through the first checked item of that group.
                    if (checkBox_isExportCurve.Checked)
                    {
                        if (controlsReactivePowerModeCurve.Count > 0)
                        {
                            foreach (var item in controlsReactivePowerModeCurve)
                            {
                                //获得曲线集合
                                item.GetCurve(ListParam);
                                if (!DuiHelperCheck.hasChinese(PubLangSer.Lang(Langs.输出文件语言)))
                                {
                                    var itemM1 = t.Where(o => o.IsCheck).FirstOrDefault(o => o.Funtion == item.Name);
                                    if (itemM1 != null)
                                    {
                                        dicCurvePath.Add(itemM1.En_Function, item.CurvePath);
                                    }
                                }
                                else
                                {
                                    var itemM = t.Where(o => o.IsCheck).FirstOrDefault(o => o.Funtion == item.Name);
                                    if (itemM != null)
                                    {
                                        dicCurvePath.Add(itemM.Funtion, item.CurvePath);
                                    }
                                }
                            }
                        }
                    }
                    List<DefaultFileModelMVVM> listParameter = new List<DefaultFileModelMVVM>();
                    // The first five system items are exported under the English group name System
                    // Information.
                    var new_data = ListParamSystem.Take(5).ToList();
                    new_data.ForEach(o => { o.En_Function = "System Information"; });
                    listParameter.AddRange(ListParamSystem.Take(5));
                    listParameter.AddRange(t.Where(o => o.IsCheck).ToList());

                    var itemQU = listParameter.Where(o => o.IsCheck).ToList();
                    //按照中文进行分类
                    var group = itemQU.GroupBy(x => new { Funtion = DuiHelperCheck.hasChinese(PubLangSer.Lang(Langs.输出文件语言)) ? x.Funtion : x.En_Function }).ToList();


                    //根据需求内容属性修改主题名字
                    List<string> group_functionname = group.Select(o => o.Key.ToString().Split('=').Last().Replace("}", "")).ToList();


                    List<Dictionary<int, List<string>>> functionWithTable = new List<Dictionary<int, List<string>>>();
                    string desktopPath;


                    // The PDF goes to the desktop, named with a millisecond timestamp, so repeated
                    // exports do not overwrite each other.
                    desktopPath = System.Environment.GetFolderPath(Environment.SpecialFolder.Desktop);



                    var DesktopPath = desktopPath + @"\" + $"SafatyParameterExportInfo_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".pdf";
                    for (int i = 0; i < group.Count; i++)
                    {
                        var item = group[i];
                        functionWithTable.Add(new Dictionary<int, List<string>>());


                        // Each item gives "name,value" plus the unit when the reference list has
                        // it. All pairs are joined with commas and split again into one flat name,
                        // value, name, value list, so a comma inside a value adds an extra cell.
                        List<string> listValues = string.Join(",", item.Select(model =>
                        {
                            Debug.WriteLine(model.Name);
                            //寄存器参数为(64.000Hz => 60,65Hz => 60,3680.0W => 3600)等转换为字符值
                            if (model.Name.Contains("防逆流功率百分比"))
                            {
                                Debug.WriteLine(model.Name);
                            }
                            string valuesItem = model.Value;
                            // Combo values are replaced by their option text, taken from the
                            // English table when the output language has no Chinese. Values
                            // without a matching option stay as they are.
                            if (!string.IsNullOrEmpty(model.DataSource) && !string.IsNullOrEmpty(valuesItem))
                            {
                                string dataSource = model.DataSource.Replace(':', ' ').Trim();
                                if (!DuiHelperCheck.hasChinese(PubLangSer.Lang(Langs.输出文件语言))) dataSource = dataSource + "En";
                                // 获取GetDataSource方法的返回值并赋值到变量中
                                string selectedContent = ControlCmdData.GetDataSource(valuesItem, dataSource);
                                if (!string.IsNullOrEmpty(selectedContent))
                                {
                                    valuesItem = selectedContent;
                                }

                            }

                            string modelName = string.Empty;
                            //判断语言环境
                            Applang currentLanguage = ShinebusHelperMainUI.GetCurrentLanguage();
                            // With the English UI the English title is used when present.
                            // Otherwise the name without ':' is used.
                            if (currentLanguage == Applang.英文)
                            {
                                if (!string.IsNullOrEmpty(model.EnTitle))
                                    modelName = model.EnTitle;
                                else
                                    modelName = model.Name.Replace(":", "").Trim();
                            }
                            else
                            {
                                modelName = model.Name.Replace(":", "").Trim();
                            }

                            var itemTarget= listParameterDefaultObject.FirstOrDefault(o => o.Name.Equals(model.Name) && o.Funtion.Equals(model.Funtion));
                            if (itemTarget != null)
                                return modelName + "," + valuesItem + model.Unit;
                            else
                                return modelName + "," + valuesItem;
                        })).Split(',').ToList();
                        // Each group holds one table under key 1. The flat list is padded through
                        // PadListToMultipleOfFour to match the 4 columns passed below.
                        functionWithTable[functionWithTable.Count - 1].Add(1, PDFControler.PadListToMultipleOfFour(listValues));
                    }
                    PDFControler.GeneratePDFWithTables(PubLangSer.Lang(Langs.导出箭台数据) ?? "", DesktopPath, functionWithTable, group_functionname, 4, dicCurvePath);
                    ShinebusHelpWin.ShowMessage(PubLangSer.Lang(Langs.导出文件到桌面成功) ?? "");
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);

            }
        }

        /// <summary>
        /// Toggles the checkbox of every group panel in the flow panel between all set and all
        /// cleared. The menu text tracks the state, and CreateUI resets it to the unchecked text.
        /// </summary>
        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            bool num1 = false;
            if (toolStripMenuItem1.Text == PubLangSer.Lang(Langs.全设置))
            {
                num1 = true;
                toolStripMenuItem1.Text = PubLangSer.Lang(Langs.取消全设置);
            }
            else
            {
                num1 = false;
                toolStripMenuItem1.Text = PubLangSer.Lang(Langs.全设置);
            }
            foreach (var control in flowLayoutPanel1.Controls)
            {
                SafetyParamHasSelectedItem safetyParamHasSelectedItem;
                if (control != null && (safetyParamHasSelectedItem = control as SafetyParamHasSelectedItem) != null)
                {
                    safetyParamHasSelectedItem.checkBox1.Checked = num1;
                }
            }
        }

        /// <summary>
        /// Collapses the panel above the splitter that holds the system information.
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            this.splitContainer1.Panel1Collapsed = checkBox1.Checked;
        }

        /// <summary>
        /// Loads the QU mode rows from the second sheet of the curve workbook, and only when the
        /// workbook has more than two sheets.
        /// </summary>
        public void getCurrentQUModeResolve()
        {
            var getExePath = Renrano.Core.Service.ProgramDir;
            var fileName = "SafetyParameterCurveModels.xlsx";
            string parentPath = Path.Combine(getExePath, "Config", "SafetyParam", fileName);

            var getTableNames = ExcelHelper.ReadFromExcelMultipleSheetWithName(parentPath);
            if (getTableNames != null && getTableNames.Count > 2)
            {
                QUModeModellist = getTableNames[1].Item2.DataTableToList<QUModeModel>();
            }
        }

        /// <summary>
        /// Exports the current model's values to a copy of the xlsx template on the desktop, named
        /// after the 安规 value with a timestamp. The items are cloned so the copying below does not
        /// change the values shown. Errors are swallowed, and nothing is written when the 安规 value
        /// is empty or the template is missing.
        /// </summary>
        private void 导出exlceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var _ListParamCurrent = new List<DefaultFileModelMVVM>();
                // The model is picked by the combo text; with no match an empty list is exported.
                var item = currentSafetyParameterNameModels.FirstOrDefault(o => o.SafetyParameterName.Equals(this.comboBox_ModualNum.Text));
                if (item != null)
                {
                    foreach (var itme_DefaultFileModel in item.ListParamCurrent)
                    {
                        DefaultFileModelMVVM lns = DuiHelperObj.JClone<DefaultFileModelMVVM>(itme_DefaultFileModel);
                        _ListParamCurrent.Add(lns);
                    }
                }

                var itemList = ReplaceString.Split('、').ToList();
                var itemName = ListParamSystem.FirstOrDefault(o => o.Name.Replace(":", "") == PubLangSer.Lang(Langs.Model号数));
                if (itemName != null && !string.IsNullOrEmpty(itemName.Value))
                {
                    bool flags = false;
                    //获得对应安规名称
                    if (!IsCompatibleModel)
                    {
                        // Non-compatible models map the old model number to its new one before
                        // checking the list; compatible ones check the read number directly.
                        var itemTemp = uC_ParameterMainFormVersionSecond.calculateExportBeforeSerials.FirstOrDefault(o => o.OldModel == itemName.Value);
                        if (itemTemp != null && !string.IsNullOrEmpty(itemTemp.NewModel) && itemList.Contains(itemTemp.NewModel))
                        {
                            flags = true;
                        }
                    }
                    else
                    {
                        if (itemList.Contains(itemName.Value))
                        {
                            flags = true;
                        }
                    }
                    if (flags)
                    {
                        //EU一阶过压设定值_PCC_10min 过压时间 总是按照EU过压值设置对应的过压时间进行导出
                        copyItemToValue("一阶过压", "10分钟保护平均电压");
                        copyItemToValue("一阶过压时间", "10分钟平均值过压保护时间");
                    }

                    // Copies the value of the item named sourceParamName onto the item named
                    // paramName. Nothing happens when either item is missing or the source value
                    // is null.
                    void copyItemToValue(string paramName, string sourceParamName)
                    {
                        var item1TargetModel = _ListParamCurrent.FirstOrDefault(o => o.Name.Equals(paramName));
                        var item2SourceModel = _ListParamCurrent.FirstOrDefault(o => o.Name.Equals(sourceParamName));
                        if (item1TargetModel != null && item2SourceModel?.Value is not null)
                        {
                            item1TargetModel.Value = item2SourceModel.Value;
                        }
                    }

                }
                var itemN = ListParamSystem.FirstOrDefault(o => o.Name.Replace(":", "") == PubLangSer.Lang(Langs.安规));
                if (itemN != null && !string.IsNullOrEmpty(itemN.Value))
                {
                    string execFilePath = Path.Combine(Core.Service.ProgramDir, "Config", "SafetyParam", @"Exp_SafetyParamOneClickExport.xlsx");
                    if (System.IO.File.Exists(execFilePath))
                    {
                        //选择一个本地的文件明此时已存在该文件,然后插入数据
                        var deskPath = System.Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + @"\" + itemN.Value + "_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".xlsx";
                        File.Copy(execFilePath, deskPath, true);
                        // Three lists in item order, namely values, units and the 安规 name repeated
                        // for every item, are inserted at positions 3, 4 and 6.
                        ExcelHelper.InsertDataToXLSX(deskPath, new List<List<string>> { _ListParamCurrent.Select(o => o.Value).ToList(), _ListParamCurrent.Select(o => o.Unit).ToList(), _ListParamCurrent.Select(o => itemN.Value).ToList() }, new List<int> { 3, 4, 6 });
                    }
                }
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Left empty; the curve checkbox is read directly when the PDF export runs.
        /// </summary>
        private void checkBox2_CheckedChanged(object sender, EventArgs e)
        {
        }
    }
}
