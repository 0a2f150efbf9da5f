/*
 * Keeps named profiles, each a full list of parameter items with a per-item check flag, and lets
 * the user create, delete, select, import, export and save them. Profiles live in
 * currentSafetyParameterNameModels, which the combo box shows through BindingModels and which
 * SaveSetting writes to SettingFilePath as JSON. Picking a profile sets
 * currentSafetyParameterNameModel and calls CreateUI, which rebuilds the panel from that profile's
 * items. Export writes the checked items to a CSV file on the desktop. Import reads such a CSV and
 * checks the items whose StartAddress matches a row's RegisterAddress.
 */
using Renrano.Component;
using Renrano.Component.Cls;
using Renrano.Component.Frm;
using Renrano.Core;
using Renrano.Core.DataModel;
using Renrano.DuiHelpers;
using Renrano.Shinebus.Common;
using Renrano.Shinebus.Common.Shinebus_interface;
using Renrano.Shinebus.Model.ChartExample;
using Newtonsoft.Json;
using ShineBus.Common;
using ShineBus.Frm;
using ShineBus.Model;
using Sunny.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using static Renrano.Shinebus.UI.SafetyParameterExport.UC_SafetyParamMain;

namespace Renrano.Shinebus.UI.SafetyParameterExport
{
    public partial class UC_SafetyParamOneClickExport : UserControl
    {
       

        /// <summary>
        /// One profile: a display name, an index string used as the combo box value, and the
        /// parameter items whose IsCheck flags record the selection; the JSON settings file holds a
        /// list of these.
        /// </summary>
        public class CurrentSafetyParameterNameModel
        {
            public string SafetyParameterName { get
                {
                    return _SafetyParameterName;
                }
                set { _SafetyParameterName = value; } }
            public string SafetyParameterindex
            {
                get
                {
                    return _SafetyParameterindex;
                }
                set { _SafetyParameterindex = value; }
            }
            /// <summary>
            /// The setter replaces the whole list, which the create and import paths use to attach
            /// a fresh template list.
            /// </summary>
            public List<DefaultFileModelMVVM> ListParamCurrent{ get {
                    return _ListParamCurrent;
                } set { _ListParamCurrent = value; } }
            /// <summary>
            /// Starts as an empty list, so the default profile built in LoadSetting can append to
            /// it right away.
            /// </summary>
            List<DefaultFileModelMVVM> _ListParamCurrent = new List<DefaultFileModelMVVM>();
            private string _SafetyParameterName;
            private string _SafetyParameterindex;
        }


        /// <summary>
        /// JSON file holding every profile; LoadSetting reads it and SaveSetting overwrites it.
        /// </summary>
        public string SettingFilePath = Service.ProgramDir + @"\Config\UC_SafetyParamOneClickExport.dat";
        public string SystemSettingName = "UC_SafetyParamOneClickExport";

        /// <summary>
        /// Reference items that CreateUI searches by Name and Funtion to copy EnTitle onto the
        /// items it displays.
        /// </summary>
        public readonly List<DefaultFileModelMVVM> DefaultFileModelMVVMs;
        /// <summary>
        /// Receives the address map from each ToInitial call.
        /// </summary>
        Dictionary<string, List<ushort>> AddrsssList = null;

        List<DefaultFileModelMVVM> ListParam  = null;
        IUserControlCreate IUserControlCreateObj = null;
        /// <summary>
        /// The profile the panel is showing; select-all and the combo handler work on this one.
        /// </summary>
        CurrentSafetyParameterNameModel currentSafetyParameterNameModel = null;
        //binding Names List.
        Dictionary<string, UICheckBoxCustomGroup> uICheckBoxGroups = new Dictionary<string, UICheckBoxCustomGroup>();
        /// <summary>
        /// Master profile list; BindingModels wraps this same list, so additions and removals here
        /// show in the combo box after ResetBindings.
        /// </summary>
        List<CurrentSafetyParameterNameModel> currentSafetyParameterNameModels = null;
        /// <summary>
        /// Wraps currentSafetyParameterNameModels rather than copying it, so ResetBindings is
        /// needed after each change to the list.
        /// </summary>
        BindingList<CurrentSafetyParameterNameModel> BindingModels = null;
        /// <summary>
        /// LoadSetting must run before CreateUI, because it sets currentSafetyParameterNameModel.
        /// Binding the data source afterwards selects the first profile, which can raise
        /// SelectedIndexChanged and rebuild the panel again.
        /// </summary>
        public UC_SafetyParamOneClickExport(List<DefaultFileModelMVVM> defaultFileModelMVVMs, List<SafetyParamMain_Parameter> listBindingTreeNode = null)
        {
            InitializeComponent();
            this.Dock = DockStyle.Fill;
            DefaultFileModelMVVMs = defaultFileModelMVVMs;
            SettingFilePath = Service.ProgramDir + @"\Config\UC_SafetyParamOneClickExport.dat";
            SystemSettingName = "UC_SafetyParamOneClickExport";
            LoadSetting();


            CreateUI(currentSafetyParameterNameModel.ListParamCurrent);
            BindingModels = new BindingList<CurrentSafetyParameterNameModel>(currentSafetyParameterNameModels);
            comboBox_ModualNum.DataSource = BindingModels;
            comboBox_ModualNum.DisplayMember = "SafetyParameterName";
            comboBox_ModualNum.ValueMember = "SafetyParameterindex";
            //Translate
            translate();
        }
        /// <summary>
        /// Returns false, with the error logged, if reading, parsing or building the default
        /// profile throws. On success a current profile is always set.
        /// </summary>
        public bool LoadSetting()
        {
            bool flag = false;
            try
            {
                // When the file exists, the stored profiles are loaded and the first one becomes
                // current, whatever the combo text matched.
                if (File.Exists(SettingFilePath))
                {
                    var content = File.ReadAllText(SettingFilePath);
                    currentSafetyParameterNameModels = DuiHelperJson.JsonToObject<List<CurrentSafetyParameterNameModel>>(content);
                    if (currentSafetyParameterNameModels.Any(o => o.SafetyParameterName.Equals(comboBox_ModualNum.Text)))
                    {
                        var FirstOrDefault = currentSafetyParameterNameModels.FirstOrDefault(o => o.SafetyParameterName.Equals(comboBox_ModualNum.Text));
                        if (null != FirstOrDefault)
                        {
                            CreateUI(FirstOrDefault.ListParamCurrent);
                        }
                        currentSafetyParameterNameModel = FirstOrDefault;
                    }
                    currentSafetyParameterNameModel = currentSafetyParameterNameModels[0];
                }
                // With no settings file, a single default profile named "无" is built from the
                // IUserControlCreate template. The delete and create handlers single that name
                // out.
                if (currentSafetyParameterNameModels == null)
                {
                    IUserControlCreateObj = IOC.Default.GetInstance<IUserControlCreate>();
                    if (IUserControlCreateObj != null)
                    {
                        // ToInitial produces the template parameter list for this control type;
                        // the out argument fills AddrsssList.
                        ListParam = IUserControlCreateObj.ToInitial(typeof(UC_SafetyParamOneClickExport), out AddrsssList, 100);
                    }
                    currentSafetyParameterNameModels = new List<CurrentSafetyParameterNameModel>();
                    var item = new CurrentSafetyParameterNameModel() { SafetyParameterName = "无" };
                    for (int i = 0; i < ListParam.Count; i++)
                    {
                        item.ListParamCurrent.Add(ListParam[i]);
                    }
                    currentSafetyParameterNameModels.Add(item);
                    currentSafetyParameterNameModel = currentSafetyParameterNameModels[0];
                }
                flag = true;
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.Run);
            }
            return flag;
        }
        private void translate()
        {
            // Despite the names, button6 is the save button, button_Save is the create button and
            // button_cancel is the delete button.
            button6.Text = PubLangSer.Lang(Langs.Save);
            button_Save.Text = PubLangSer.Lang(Langs.Create);
            button_cancel.Text = PubLangSer.Lang(Langs.Delete);
            button_Import.Text = PubLangSer.Lang(Langs.Import);
            button_output.Text = PubLangSer.Lang(Langs.Export);
            label1.Text = PubLangSer.Lang(Langs.OneClick_SafetyName);
            button_AllSelect.Text = PubLangSer.Lang(Langs.All_Select);

        }
        /// <summary>
        /// Clears and refills flowLayoutPanel1 with one checkbox group per function, then adds a
        /// panel for the list's last item. listpara must be non-empty, since Last() throws on an
        /// empty sequence.
        /// </summary>
        private void CreateUI(List<DefaultFileModelMVVM> listpara)
        {
            // Groups by Funtion, keeping the first-seen order of the functions; each key becomes
            // one on-screen group and one uICheckBoxGroups entry.
            var list = listpara.GroupBy(o => o.Funtion).ToDictionary(g => g.Key, g => g.ToList());
            flowLayoutPanel1.Controls.Clear();
            uICheckBoxGroups.Clear();
            foreach (var item in list)
            {
                var index = 0;
                // IndexControl restarts at 0 in every group, so it is a position within the
                // function, not within the whole list.
                item.Value.ForEach(o => {
                    o.IndexControl = index++;
                    // Copies the English title from the matching reference item; items with no
                    // match keep their current EnTitle.
                    var FirstOrDefault = DefaultFileModelMVVMs.FirstOrDefault(Model => o.Name.Equals(Model.Name) && o.Funtion.Equals(Model.Funtion));
                    if (null != o && null != FirstOrDefault) o.EnTitle = FirstOrDefault.EnTitle;

                });
                // Three items per row at 50 px each plus 100 px for the header; e.g. 7 items gives
                // ceil(7/3)=3 rows, 3*50+100 = 250 px.
                var DataHeight = (Math.Ceiling((double)item.Value.Count / 3) * 50) + 100;
                var test = string.Empty;
                var _DefaultFileModelMVVM = item.Value.ToList();
                // If the translated AlertModePara text has no Chinese characters, the UI is taken
                // as English and the group title uses En_Function. Otherwise it uses Funtion. Both
                // take the first item whose En_Function is non-empty.
                if (!DuiHelperCheck.hasChinese(PubLangSer.Lang(Langs.AlertModePara)))
                {
                    test = _DefaultFileModelMVVM.FirstOrDefault(o => !string.IsNullOrEmpty(o.En_Function)).En_Function;
                }
                else
                {
                    test = _DefaultFileModelMVVM.FirstOrDefault(o => !string.IsNullOrEmpty(o.En_Function)).Funtion;
                }
                var uICheckBoxGroup = new SafetyParamToSelectedItem(test, _DefaultFileModelMVVM) { Width = 1200, Height = (int)DataHeight };
                flowLayoutPanel1.Controls.Add(uICheckBoxGroup);
                uICheckBoxGroups.Add(item.Key, uICheckBoxGroup.getUICheckBoxGroup());
            }
            // get the datasource.
            var defaultFileModelMVVM = listpara.Last();
            // Installs a lookup on the last item that turns a source key into combo items. In
            // English mode the key gets "En" appended, e.g. "Mode" becomes "ModeEn". Each item's
            // Index is turned into a string.
            defaultFileModelMVVM.FuncGetDatasource = o =>
            {
                if (!DuiHelperCheck.hasChinese(PubLangSer.Lang(Langs.AlertModePara))) o += "En";
                List<DataSourceItemByStringIndex> items = new List<DataSourceItemByStringIndex>();
                foreach (var item in ControlCmdData.GetDataSourceItem(o))
                {
                    items.Add(new DataSourceItemByStringIndex() { Title = item.Title, Index = item.Index.ToString(), Content = item.Content });
                }
                return new BindingList<DataSourceItemByStringIndex>(items);
            };


            // Curve points come from the first sheet of this workbook under Config\SafetyParam;
            // the extra panel below shows them with the last item.
            var _FilePath = Path.Combine(Service.ProgramDir, "Config", "SafetyParam", "SafetyParameterCurveModels.xlsx");
            var GetDatasourceData = ExcelHelper.ReadFromExcelMultipleSheetWithName(_FilePath);
            var _VminCurvelistPointDataList = GetDatasourceData[0].Item2.DataTableToList<DataPointModel>();
            // The last item is also shown in its own function group above, so it appears twice on
            // screen.
            var _ExportLableModel3 = new SafetyParamHasSelectedItem("ReactivePowerMode", "ReactivePowerMode", new List<DefaultFileModelMVVM>() { defaultFileModelMVVM }, _VminCurvelistPointDataList) { Width = 750, Height = 100 };
            _ExportLableModel3.getUICheckBoxGroup().ItemSize = new Size(600, 35);
            _ExportLableModel3.getUICheckBoxGroup().ColumnCount = 1;
            flowLayoutPanel1.Controls.Add(_ExportLableModel3);


        }
        /// <summary>
        /// Adds an empty profile named by inputval.ky with index inputval.val. A duplicate name
        /// shows a message and adds nothing. The panel is not rebuilt here.
        /// </summary>
        private void createNullModel(SafetyParamMain_Parameter inputval)
        {
            var FirstOrDefault = currentSafetyParameterNameModels.FirstOrDefault(o => o.SafetyParameterName==inputval.ky);
            if (null != FirstOrDefault) { ShinebusHelpWin.ShowMessage(PubLangSer.Lang(Langs.invalid_parameter_name), null); return; }
            // Uses the IUserControlCreateObj field as it stands; only the LoadSetting default path
            // and the handlers set it.
            var ListParam = IUserControlCreateObj.ToInitial(typeof(UC_SafetyParamOneClickExport), out AddrsssList, 100);
            var item = new CurrentSafetyParameterNameModel() { SafetyParameterName = inputval.ky, ListParamCurrent = ListParam , SafetyParameterindex= inputval.val };
            currentSafetyParameterNameModels.Add(item);
            BindingModels.ResetBindings();
        }
        private void createNullModel(ImportSafetyParamterModel inputval)
        {
        }
        /// <summary>
        /// Asks for a name and adds a new profile built from a fresh template, then shows it and
        /// makes it current. Cancelling the prompt skips straight to the final check.
        /// </summary>
        private void button_Create_Click(object sender, EventArgs e)
        {
            var titel = string.Empty;
         

            {
                string inputval = null;
                var sys_password = "0xxx";
                if (FrmInputBox.ShowInputTipBox(PubLangSer.Lang(Langs.Create_inputval), ref inputval, O => null))
                {
                    //check 
                    var FirstOrDefault = currentSafetyParameterNameModels.FirstOrDefault(o => o.SafetyParameterName == inputval);
                    // Names must be unique; the lookups by combo text return only the first match.
                    if (null != FirstOrDefault) { ShinebusHelpWin.ShowMessage("已存在", null); return; }

                    IUserControlCreateObj = IOC.Default.GetInstance<IUserControlCreate>();
                    var ListParam = IUserControlCreateObj.ToInitial(typeof(UC_SafetyParamOneClickExport), out AddrsssList, 100);
                    // Every profile made here gets the same index string, "0xxx"; only
                    // createNullModel sets a caller-supplied value.
                    var item = new CurrentSafetyParameterNameModel() { SafetyParameterName = inputval, ListParamCurrent = ListParam, SafetyParameterindex= sys_password };

                    currentSafetyParameterNameModels.Add(item);
                    BindingModels.ResetBindings();
                    // Setting Text on the list-style combo can select the new entry and raise
                    // SelectedIndexChanged. The explicit CreateUI and assignment below make the
                    // new profile current either way.
                    comboBox_ModualNum.Text = inputval;
                    CreateUI(item.ListParamCurrent);
                    currentSafetyParameterNameModel = item;
                }
            }

            // This only shows a message; nothing is saved in this handler.
            if(comboBox_ModualNum.Text== "无")
            {
                ShinebusHelpWin.ShowMessage("无:不可保存", null); 
            }
            else
            BindingModels.ResetBindings();
        }
        /// <summary>
        /// Serializes every profile, including each item's IsCheck flag. Returns false, writing
        /// nothing, when serialization yields an empty string or when an exception is logged.
        /// </summary>
        public bool SaveSetting()
        {
            bool flag = false;
            try
            {
                var content = DuiHelperJson.ObjectToJson(currentSafetyParameterNameModels);
                if (!string.IsNullOrEmpty(content))
                {
                    flag = DuiHelperFile.SaveFile(content, this.SettingFilePath);
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.Run);
            }
            return flag;
        }
        /// <summary>
        /// Predicate that matches a profile whose name equals the combo box text.
        /// </summary>
        bool inr(CurrentSafetyParameterNameModel o) => o.SafetyParameterName == comboBox_ModualNum.Text;

        /// <summary>
        /// Rebuilds the panel for the profile named by the combo text and makes it current.
        /// </summary>
        private void comboBox_ModualNum_SelectedIndexChanged(object sender, EventArgs e)
        {
            // -1 occurs while the bound list is reset or has no selection; nothing changes then.
            if (comboBox_ModualNum.SelectedIndex == -1) return;
            if (currentSafetyParameterNameModels.Any(o => o.SafetyParameterName.Equals(comboBox_ModualNum.Text)))
            {
                var FirstOrDefault = currentSafetyParameterNameModels.FirstOrDefault(o => o.SafetyParameterName.Equals(comboBox_ModualNum.Text));
                if (null != FirstOrDefault)
                {
                  CreateUI(FirstOrDefault.ListParamCurrent);
                }
                currentSafetyParameterNameModel = FirstOrDefault;

            }
        }

        /// <summary>
        /// 全选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_AllSelect_Click(object sender, EventArgs e)
        {
            // The button text acts as the toggle state: it reads "select all" until pressed, then
            // "cancel all". The flags on the current profile's items are set to match.
            if (button_AllSelect.Text == PubLangSer.Lang(Langs.All_Select))
            {
                for (int i = 0; i < currentSafetyParameterNameModel.ListParamCurrent.Count; i++)
                {
                    currentSafetyParameterNameModel.ListParamCurrent[i].IsCheck = true;
                }
                button_AllSelect.Text = PubLangSer.Lang(Langs.Cancel_All);
            }
            else
            {
                button_AllSelect.Text = PubLangSer.Lang(Langs.All_Select);
                for (int i = 0; i < currentSafetyParameterNameModel.ListParamCurrent.Count; i++)
                {
                    currentSafetyParameterNameModel.ListParamCurrent[i].IsCheck = false;
                }

            }
        }
        //删除.
        private void button_cancel_Click(object sender, EventArgs e)
        {
            // Asks for confirmation first; the "无" profile can never be deleted.
            var messageBox = FrmMessageBox.GetMessageBoxSure(" Delete ?" , PubLangSer.Lang(Langs.OK), PubLangSer.Lang(Langs.DELETE));
            var messageBoxLanguage = messageBox.ShowDialog();
            if (messageBoxLanguage == DialogResult.OK)
            {
                var FirstOrDefault = currentSafetyParameterNameModels.FirstOrDefault(o => o.SafetyParameterName == comboBox_ModualNum.Text);
                if (comboBox_ModualNum.Text == "无")
                {
                    ShinebusHelpWin.ShowMessage("CAN NOT DELETE", null);

                }
                else
                if (null != FirstOrDefault)
                {
                  
                    // Removing from the list also removes it from BindingModels, because that list
                    // wraps it. The panel and currentSafetyParameterNameModel are not changed
                    // here.
                    currentSafetyParameterNameModels.Remove(FirstOrDefault);
                    BindingModels.ResetBindings();
                    ShinebusHelpWin.ShowMessage("Successful!", null);
                }
            }
        }

        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_output_Click(object sender, EventArgs e)
        {
             
            // Writes one CSV row per checked item of the profile named in the combo box. Nothing
            // is written when no profile matches.
            var FirstOrDefault = currentSafetyParameterNameModels.FirstOrDefault(o => o.SafetyParameterName.Equals(comboBox_ModualNum.Text));
            if (null != FirstOrDefault)
            {
                var csv = new StringBuilder();
                // The five header names match the properties of ImportSafetyParamterModel, so an
                // exported file has the column count that import requires.
                csv.AppendLine("Function,EnFunction,ParamterName,ParamterNameEn,RegisterAddress");
                       
                FirstOrDefault.ListParamCurrent.ForEach(o => 
                    {
                        // Fields are joined with plain commas and no quoting. The last column is
                        // StartAddress, which import matches against.
                        if (o.IsCheck)
                         csv.AppendLine(o.Funtion+","+o.En_Function + ","+o.Name+ ","+o.EnTitle+ ","+o.StartAddress);
                    });
                   
              // File name: the profile name, a fixed suffix, then the four-digit year and five
              // fractional-second digits, saved on the desktop.
              var FileName = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + "\\" + comboBox_ModualNum.Text + "参数一键导出" + DateTime.Now.ToString("yyyyfffff") + ".csv";
                DuiHelperFile.WriteBatFile(FileName, csv.ToString());
                ShinebusHelpWin.ShowMessage("Exp Successful!", null);
            }
        }

        /// <summary>
        /// 保存.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            if (SaveSetting())
                ShinebusHelpWin.ShowMessage("保存成功!", null);
            else
                ShinebusHelpWin.ShowMessage("保存失败!", null);
        }

        /// <summary>
        /// 导入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Import_Click(object sender, EventArgs e)
        {
            // Makes a new profile from a CSV file. The name is the file name without ".csv", and
            // checks are set wherever a row's RegisterAddress equals an item's StartAddress. Any
            // exception is logged and shown in a message box.
            try
            {
                var openFileDialog = new OpenFileDialog();
                openFileDialog.DefaultExt = "xlsx";
                openFileDialog.Filter = "csv文件|*.csv";

                // The dialog result is not checked; a cancelled dialog leaves FileName empty and
                // the steps below run with it.
                openFileDialog.ShowDialog();
                var TranslatePath = openFileDialog.FileName;


                // Replace strips every ".csv" in the name, e.g. "GridA.csv" gives "GridA". An
                // existing profile with that name stops the import.
                var FirstOrDefault = currentSafetyParameterNameModels.FirstOrDefault(o => o.SafetyParameterName == Path.GetFileName(TranslatePath).Replace(".csv", ""));
                if (null != FirstOrDefault)
                {
                    ShinebusHelpWin.ShowMessage("exising", null);
                    return;
                }

                var isOK = ExcelHelper.ReadCsvFile(TranslatePath);
                // Exactly five columns are required, as in the header the export writes. Any other
                // shape is ignored silently.
                if (null != isOK && isOK.Columns.Count == 5)
                {
                    IUserControlCreateObj = IOC.Default.GetInstance<IUserControlCreate>();
                    var ExportSetting = new Dictionary<string, List<ushort>>();
                    // Each import starts from a fresh template, so only addresses listed in the
                    // file end up checked.
                    var ListParam = IUserControlCreateObj.ToInitial(typeof(UC_SafetyParamOneClickExport), out ExportSetting, 100);

                    var item = new CurrentSafetyParameterNameModel();
                    item.SafetyParameterindex = "0xxx";
                    item.SafetyParameterName = Path.GetFileName(TranslatePath).Replace(".csv", "");
                   
                    var signModel = isOK.DataTableToList<ImportSafetyParamterModel>();
                    item.ListParamCurrent = ListParam;
                    if (null != signModel && signModel.Count > 0 && ListParam.Count > 0)
                    {
                        foreach (var item1 in signModel)
                        {
                            // Both sides are trimmed before comparing. Rows with no matching
                            // address are skipped, and several items sharing an address get only
                            // the first one checked.
                            var FirstOrDefault1 = item.ListParamCurrent.FirstOrDefault(o => o.StartAddress.Trim() == item1.RegisterAddress.Trim());
                            if (null != FirstOrDefault1)
                            {
                                FirstOrDefault1.IsCheck = true;
                            }
                        }

                        // The profile is added and shown only when the file has rows and the
                        // template is non-empty; otherwise nothing changes.
                        CreateUI(item.ListParamCurrent);
                        currentSafetyParameterNameModel = item;
                        currentSafetyParameterNameModels.Add(item);
                        BindingModels.ResetBindings();
                        ShinebusHelpWin.ShowMessage("success!", null);
                        comboBox_ModualNum.Text = item.SafetyParameterName;
                    }
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.Run);
                MessageBox.Show(ex.Message);
            }


        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Releases designer components only during explicit disposal, then lets the base
            // control dispose its children.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private FlowLayoutPanel flowLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel1;
        private ComboBox comboBox_ModualNum;
        /// <summary>
        /// Wired to button_Create_Click and relabelled Create by translate.
        /// </summary>
        private Button button_Save;
        private Button button_AllSelect;
        private Button button_Import;
        private Button button4;
        private Button button3;
        private Button button2;
        private Button button1;
        private ComboBox comboBox1;
        private Label label1;
        private Button button_output;
        private Button button5;
        /// <summary>
        /// Sunny.UI button that runs buttonSave_Click, writing every profile to the settings file.
        /// </summary>
        private UIButton button6;
        /// <summary>
        /// Wired to button_cancel_Click, which deletes the selected profile; translate relabels it
        /// Delete.
        /// </summary>
        private Button button_cancel;

        #region Desingern

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.button6 = new UIButton();
            this.button_output = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBox_ModualNum = new System.Windows.Forms.ComboBox();
            this.button_Save = new System.Windows.Forms.Button();
            this.button_AllSelect = new System.Windows.Forms.Button();
            this.button_Import = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.button5 = new System.Windows.Forms.Button();
            this.button_cancel = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(4, 71);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(4);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(919, 353);
            this.flowLayoutPanel1.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 67F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(927, 428);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.button_cancel);
            this.panel1.Controls.Add(this.button6);
            this.panel1.Controls.Add(this.button_output);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.comboBox_ModualNum);
            this.panel1.Controls.Add(this.button_Save);
            this.panel1.Controls.Add(this.button_AllSelect);
            this.panel1.Controls.Add(this.button_Import);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(4, 4);
            this.panel1.Margin = new System.Windows.Forms.Padding(4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(919, 59);
            this.panel1.TabIndex = 1;
            // 
            // button6
            // 
            this.button6.Cursor = System.Windows.Forms.Cursors.Hand;
            this.button6.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button6.Location = new System.Drawing.Point(817, 13);
            this.button6.Margin = new System.Windows.Forms.Padding(4);
            this.button6.MinimumSize = new System.Drawing.Size(1, 1);
            this.button6.Name = "button6";
            this.button6.Size = new System.Drawing.Size(90, 33);
            this.button6.TabIndex = 7;
            this.button6.Text = "保存配置";
            this.button6.TipsFont = new System.Drawing.Font("微软雅黑", 5.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button6.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.button6.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // button_output
            // 
            this.button_output.Location = new System.Drawing.Point(621, 13);
            this.button_output.Margin = new System.Windows.Forms.Padding(4);
            this.button_output.Name = "button_output";
            this.button_output.Size = new System.Drawing.Size(90, 33);
            this.button_output.TabIndex = 6;
            this.button_output.Text = "导出";
            this.button_output.UseVisualStyleBackColor = true;
            this.button_output.Click += new System.EventHandler(this.button_output_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(23, 20);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 17);
            this.label1.TabIndex = 5;
            this.label1.Text = "安规名称:";
            // 
            // comboBox_ModualNum
            // 
            this.comboBox_ModualNum.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_ModualNum.FormattingEnabled = true;
            this.comboBox_ModualNum.Location = new System.Drawing.Point(131, 17);
            this.comboBox_ModualNum.Margin = new System.Windows.Forms.Padding(4);
            this.comboBox_ModualNum.Name = "comboBox_ModualNum";
            this.comboBox_ModualNum.Size = new System.Drawing.Size(188, 25);
            this.comboBox_ModualNum.TabIndex = 4;
            this.comboBox_ModualNum.SelectedIndexChanged += new System.EventHandler(this.comboBox_ModualNum_SelectedIndexChanged);
            // 
            // button_Save
            // 
            this.button_Save.Location = new System.Drawing.Point(327, 13);
            this.button_Save.Margin = new System.Windows.Forms.Padding(4);
            this.button_Save.Name = "button_Save";
            this.button_Save.Size = new System.Drawing.Size(90, 33);
            this.button_Save.TabIndex = 3;
            this.button_Save.Text = "新建";
            this.button_Save.UseVisualStyleBackColor = true;
            this.button_Save.Click += new System.EventHandler(this.button_Create_Click);
            // 
            // button_AllSelect
            // 
            this.button_AllSelect.Location = new System.Drawing.Point(719, 13);
            this.button_AllSelect.Margin = new System.Windows.Forms.Padding(4);
            this.button_AllSelect.Name = "button_AllSelect";
            this.button_AllSelect.Size = new System.Drawing.Size(90, 33);
            this.button_AllSelect.TabIndex = 1;
            this.button_AllSelect.Text = "全选";
            this.button_AllSelect.UseVisualStyleBackColor = true;
            this.button_AllSelect.Click += new System.EventHandler(this.button_AllSelect_Click);
            // 
            // button_Import
            // 
            this.button_Import.Location = new System.Drawing.Point(523, 13);
            this.button_Import.Margin = new System.Windows.Forms.Padding(4);
            this.button_Import.Name = "button_Import";
            this.button_Import.Size = new System.Drawing.Size(90, 33);
            this.button_Import.TabIndex = 0;
            this.button_Import.Text = "导入";
            this.button_Import.UseVisualStyleBackColor = true;
            this.button_Import.Click += new System.EventHandler(this.button_Import_Click);
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(77, 18);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(75, 23);
            this.button4.TabIndex = 3;
            this.button4.Text = "button4";
            this.button4.UseVisualStyleBackColor = true;
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(158, 18);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(75, 23);
            this.button3.TabIndex = 2;
            this.button3.Text = "button3";
            this.button3.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(239, 18);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 0;
            this.button2.Text = "button2";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(320, 18);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 1;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // comboBox1
            // 
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new System.Drawing.Point(6, 18);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(54, 20);
            this.comboBox1.TabIndex = 4;
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(547, 12);
            this.button5.Margin = new System.Windows.Forms.Padding(4);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(88, 33);
            this.button5.TabIndex = 6;
            this.button5.Text = "导出";
            this.button5.UseVisualStyleBackColor = true;
            // 
            // button_cancel
            // 
            this.button_cancel.Location = new System.Drawing.Point(425, 13);
            this.button_cancel.Margin = new System.Windows.Forms.Padding(4);
            this.button_cancel.Name = "button_cancel";
            this.button_cancel.Size = new System.Drawing.Size(90, 33);
            this.button_cancel.TabIndex = 8;
            this.button_cancel.Text = "新建";
            this.button_cancel.UseVisualStyleBackColor = true;
            this.button_cancel.Click += new System.EventHandler(this.button_cancel_Click);
            // 
            // UC_SafetyParamOneClickExport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "UC_SafetyParamOneClickExport";
            this.Size = new System.Drawing.Size(927, 428);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Row shape for imported CSV files; the property names equal the five header names that
        /// the export writes. Only RegisterAddress is used when matching.
        /// </summary>
        class ImportSafetyParamterModel
        {
            public string Function { get; set; }
            public string EnFunction { get; set; }
            public string ParamterName { get; set; }
            public string ParamterNameEn { get; set; }
            public string RegisterAddress { get; set; }
        }
    }
}
