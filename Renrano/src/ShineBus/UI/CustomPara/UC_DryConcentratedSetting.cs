/*
 * Lets the user view and change register values on a device over a serial link, using a grid of
 * rows (VM_CustomParaSettingExtension) loaded by type name from a settings file. Load builds the
 * grid, fills the type list and puts the default or last chosen type's rows into the static
 * modelSettingSource, which the grid reaches through SelDatatable. A read groups the row addresses
 * into 100-register blocks per function code and asks the downloader for each block. Replies come
 * back through OnResolveParaData into ResolveReceiveArrayData, which splits each register word
 * into two byte-derived values and also moves register 978 into the mode combo box. Writes go
 * through SetParameterFunc, and their outcome comes back through OnResolveSingleData or onError
 * into the row's SetResult and the Result label. Pressing 'r' in an edited cell builds a new
 * register word from the edited value and the other byte just read back, then writes it.
 */
using ShineBus.Common;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using static ShineBus.UI.CustomPara.UC_CustomParameter;
using Renrano.Component;
using Renrano.Component.Cls;
using Renrano.Component.Frm;
using Renrano.Core;
using Renrano.DuiHelpers;
using Renrano.Shinebus.Model;
using Renrano.Shinebus.SerialPortHelper;
using Renrano.Shinebus.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ShineBus.UI.CustomPara
{
    public partial class UC_DryConcentratedSetting : BaseUI
    {
        /// <summary>
        /// Backing store for Result; only the property setter assigns it.
        /// </summary>
        private string result;
        /// <summary>
        /// Setter stores the text at once but shows it later: the label update is posted to the UI
        /// thread, and the lambda reads Result when it runs, so two quick sets show only the later
        /// text. The grid's bindings are reset only when the text is exactly "读取成功!".
        /// </summary>
        private string Result
        {
            get
            {
                return result;
            }

            set
            {
                result = value;
                // BeginInvoke throws if the control has no window handle yet, so before the handle
                // exists the text is stored but the label is not updated.
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke(new Action(() =>
                    {
                        label_output.Text = Result;
                        if (Result == "读取成功!")
                        {
                            SelDatatable.ResetBindings();
                        }
                    }));
                }
            }
        }

        /// <summary>
        /// Maps each function code string, exactly as written in the rows' Code column, to the
        /// sorted start addresses of its read blocks. Load, type selection, read and set rebuild it
        /// through InitialRegisterAddressCode, replacing the instance.
        /// </summary>
        public Dictionary<string, List<ushort>> AddrsssList { get; private set; } = new Dictionary<string, List<ushort>>();
        /// <summary>
        /// Holds one entry per issued read block, keyed by start address and function code byte,
        /// with value true once the block is settled. It stays null until button_read_Click creates
        /// it, and each read starts a fresh dictionary.
        /// </summary>
        Dictionary<(ushort registerAddress, byte funcCode), bool> CurrentToReadList = null;

        ushort CurrentLastAddress = 0;
        // 当前行索引
        private int _currentRowIndex = 0;
        private bool _isOneClickSetAll = true;

        /// <summary>
        /// Set to true once Load has built the grid; setSingleData, the 'r' key handler and the
        /// selection handler do nothing until then.
        /// </summary>
        bool innitial = false;
        /// <summary>
        /// Private and never reassigned in this class, so tlBtn_Save always passes an empty string
        /// to SaveSetting.
        /// </summary>
        private string _filePath = "";
        private string KeyName = "UC_CustomParameter";
        /// <summary>
        /// Name of the type whose rows are in modelSettingSource. Load sets it from the default or
        /// saved choice, a double-click on the list sets it, and deleting a type sets it back to
        /// null. Refresh and search do nothing while it is null.
        /// </summary>
        private string? SelTypeName = null;
        /// <summary>
        /// Whatever this holds is what the callback registered on downloader.Action in Load returns
        /// on each call.
        /// </summary>
        private VM_CustomParaSettingExtension CustomParaSettingExtensionselectParaInfo;
        /// <summary>
        /// ResolveReceiveArrayData copies decoded values into this field when its Address matches a
        /// received row. setSingleData, SetParameterFunc and the key handler use a parameter or
        /// local with the same name, which hides this field inside them.
        /// </summary>
        private VM_CustomParaSettingExtension selectParaInfo;

        /// <summary>
        /// Bound row under the first selected cell, updated by Dfv_Setting_SelectionChanged.
        /// </summary>
        private VM_CustomParaSettingExtension ModelSettingcomb = null;
        private List<ushort> lstCode = null;
        /// <summary>
        /// Holds the named row lists ("types") read from and saved to the .dat path set in the
        /// constructor. GetDataType returns null for an unknown name, and AddDataType returns false
        /// for a name already present.
        /// </summary>
        private DuiHelperParaSettingExtension duiHelperParaSettingExtension = new DuiHelperParaSettingExtension();
        /// <summary>
        /// A BindingList built over a list wraps that list rather than copying it, so changes to
        /// modelSettingSource show in the grid after ResetBindings. Load replaces this wrapper with
        /// a new one over the same static list.
        /// </summary>
        private BindingList<VM_CustomParaSettingExtension> SelDatatable = new BindingList<VM_CustomParaSettingExtension>(modelSettingSource);
        /// <summary>
        /// Created in code during Load rather than by the designer, and docked into panel_dgv.
        /// </summary>
        private DataGridView dfv_Setting = null;
        /// <summary>
        /// Type names shown in lib_TypeName through blistCatalogStr; any direct change to this list
        /// needs blistCatalogStr.ResetBindings before the list box shows it.
        /// </summary>
        private List<string> LisCatalogStr = new List<string>();
        private BindingList<string> blistCatalogStr = null;

        /// <summary>
        /// Static, so every instance of this control shares one row list. It is always changed in
        /// place with Clear and AddRange, never reassigned, because SelDatatable wraps this exact
        /// list instance.
        /// </summary>
        private static List<VM_CustomParaSettingExtension> modelSettingSource = new List<VM_CustomParaSettingExtension>();
        /// <summary>
        /// Rows queued by the last one-click set; button_Set_Click clears and refills it.
        /// </summary>
        private static List<VM_CustomParaSettingExtension> CurrentSettingData = new List<VM_CustomParaSettingExtension>();

        /// <summary>
        /// Sets the settings file path and subscribes the three downloader events before
        /// InitializeComponent, and leaves the grid and data setup to Load. downloader and
        /// ShinebusDevice are inherited from BaseUI, which receives ShineBusDownload.
        /// </summary>
        public UC_DryConcentratedSetting(Device ShineBusDownload) : base(ShineBusDownload)
        {
            duiHelperParaSettingExtension.SettingFilePath = Service.ProgramDir + "\\Config\\UC_DryConcentratedSetting.dat";

            // The port entry is looked up by the downloader's SerialHelpeName; a missing key makes
            // the dictionary indexer throw KeyNotFoundException and the control cannot be built.
            ServerSerialPort serialPortHelper = ShineBusDownload.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper;
            serialPortHelper.OverTimeRepeatTimes = 0;
            // Block reads arrive through OnResolveParaData, single write replies through
            // OnResolveSingleData, and failed frames of either kind through onError.
            downloader.OnReceivedListDataHandler += OnResolveParaData;
            downloader.OnReseiveSingleDataHandler += OnResolveSingleData;
            downloader.OnReceivedErrorHandler += onError;

            InitializeComponent();
            Load += UC_Settings_Load;
        }
        /// <summary>
        /// Handles a failed frame in one of two ways. Frames carrying a tag object are writes made
        /// by SetParameterFunc: the row gets one failure mark for that value index, and the run is
        /// reported finished when that row is the last one queued. Frames without a tag that used
        /// function 3 or 4 are reads: every row in the failed block is marked "读取失败!" and the block
        /// is marked settled. Any exception, such as a bad cast or a non-hex Code, is logged and
        /// dropped.
        /// </summary>
        private void onError(ServerSerialPort.SerialPortSendModel model, string arg2)
        {
            try
            {
                if (model.NewCurrentModbusModel.obj != null)
                {
                    // The tag is the same 4-tuple that sendDataAction passes in SetParameterFunc:
                    // the row, which half was written, the data length and the value index.
                    if (model.NewCurrentModbusModel.FuncCode != 3)
                    {
                        var dat = ((VM_CustomParaSettingExtension, SendByteType, SendBytelength, int))model.NewCurrentModbusModel.obj;
                        var selModel = modelSettingSource.Find(o => o == dat.Item1);
                        if (selModel != null)
                        {
                            var subdata = dat.Item1.subParaSettingModels[dat.Item4];
                            // The Contains check keeps a single mark per index, so repeated
                            // failures for value 1 still leave one "值1:设置失败&".
                            if (!selModel.SetResult.Contains($"值{dat.Item4 + 1}:设置失败&"))
                            {
                                selModel.SetResult += $"值{dat.Item4 + 1}:设置失败&";
                            }
                            subdata.TotalArrayIsSuccessfulFlag = true;
                            // IsLasted is set by button_Set_Click on the last row it queued, so
                            // "设置完成!" appears only when that row's frame ends, even in failure.
                            if (dat.Item1.IsLasted)
                            {
                                Result = "设置完成!";
                                HelperWin.UpdateUI(this, () =>
                                {
                                    SelDatatable.ResetBindings();
                                });
                            }
                        }
                    }
                }
                else
                {
                    if (model.CurrentModbusModel.FuncCode == 3 || model.CurrentModbusModel.FuncCode == 4)
                    {
                        // Code is parsed as hexadecimal, so Code "03" or "3" both match function
                        // 3. A Code that is not hex throws FormatException, which the catch below
                        // logs.
                        var selModels = modelSettingSource.FindAll(o => !string.IsNullOrEmpty(o.Code) && !string.IsNullOrEmpty(o.Address) && o.Address == model.CurrentModbusModel.Address.ToString() && (model.CurrentModbusModel.FuncCode == Convert.ToUInt16(o.Code, 16)))
                                           .ToList();
                        for (int j = 0; j < selModels.Count; j++)
                        {
                            var item = selModels[j];
                            item.ReadResult = "读取失败!";
                        }

                        if (model != null)
                        {
                            // FuncCode goes through its decimal text and is then parsed as hex,
                            // which gives the same number for the codes 3 and 4 used here: 4
                            // becomes "4" and then 4.
                            var keyValuePair = CurrentToReadList.Keys.FirstOrDefault(o => o.Item1 == model.CurrentModbusModel.Address && o.Item2 == Convert.ToByte(model.CurrentModbusModel.FuncCode.ToString(), 16));
                            (ushort Item1, byte Item2) ffff = keyValuePair;
                            // FirstOrDefault on a value-tuple key yields (0, 0) when nothing
                            // matches, so that pair is treated as not found and the dictionary is
                            // left untouched.
                            if (ffff.Item1 != 0 || ffff.Item2 != 0)
                                CurrentToReadList[keyValuePair] = true;
                            // 100 matches the block length button_read_Click asks for, so every
                            // row the failed block would have covered, from start to start+99, is
                            // marked failed.
                            for (int addr = 0; addr < 100; addr++)
                            {
                                int dataAddress = model.CurrentModbusModel.Address + addr;
                                var selModel = modelSettingSource.FindAll(o => !string.IsNullOrEmpty(o.Code) && !string.IsNullOrEmpty(o.Address) && o.Address == dataAddress.ToString() && (model.CurrentModbusModel.FuncCode == Convert.ToUInt16(o.Code, 16))).ToList();
                                for (int j = 0; j < selModel.Count; j++)
                                {
                                    var item = selModel[j];
                                    item.ReadResult = "读取失败!";
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }

        /// <summary> 用户界面加载事件 </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">加载事件参数</param>
        private void UC_Settings_Load(object sender, EventArgs e)
        {
            // 干节点默认最后一项
            this.comboBox_dryMode.SelectedIndex = comboBox_dryMode.Items.Count - 1;
            // Hides the toolbar and the type list pane, and leaves only the read button visible in
            // the bottom panel, so types cannot be chosen from this screen; only the saved or
            // default type is loaded.
            tlS_Tools.Visible = false;
            spc_Container.Panel1Collapsed = true;
            button_Run.Visible = false;
            button_export.Visible = false;
            button_read.Visible = true;
            button_Set.Visible = false;
            // The handler removes itself so this setup runs only once per instance.
            Load -= UC_Settings_Load;
            // The settings file must be loaded before UpdateSelectName and InsertData below read
            // type names and rows from it.
            duiHelperParaSettingExtension.LoadSetting();
            if (dfv_Setting == null)
            {
                dfv_Setting = new DataGridViewEx();
                dfv_Setting.BackgroundColor = Color.White;

                // Double buffering cuts flicker when ResetBindings repaints the whole grid.
                HelperWin.DoubleBuffered(dfv_Setting, true);

                // EditOnEnter puts the current cell straight into edit mode, which the 'r' key
                // handler needs because it only acts when IsInEditMode is true.
                dfv_Setting.EditMode = DataGridViewEditMode.EditOnEnter;
                // With auto columns off, only the five columns added here appear, each bound by
                // its DataPropertyName.
                dfv_Setting.AutoGenerateColumns = false;

                // Handling DataError, here with an empty handler, stops the grid from showing its
                // default error dialog for values that fail to convert.
                dfv_Setting.DataError += Dfv_Setting_DataError;

                dfv_Setting.ShowCellErrors = false;
                dfv_Setting.ShowRowErrors = false;
                // Column order matters: the key handler treats column index 1 as SetValue1 and
                // index 2 as SetValue2, so inserting a column before them changes what 'r' writes.
                dfv_Setting.Columns.Add(new DataGridViewTextBoxColumn()
                {
                    HeaderText = "等级",
                    Name = "FinalResult",
                    DataPropertyName = "FinalResult",
                    MinimumWidth = 90,
                });
                //建立绑定
                blistCatalogStr = new BindingList<string>(LisCatalogStr);

                // Registers a callback on the downloader that returns
                // CustomParaSettingExtensionselectParaInfo whenever the downloader calls it.
                downloader.Action += () =>
                {

                    return CustomParaSettingExtensionselectParaInfo;

                };
                // In ResolveReceiveArrayData, SetValue1 receives the value derived from
                // GetHighByte and SetValue2 the one from GetLowByte, while SetValue3 holds the
                // whole register value as text.
                dfv_Setting.Columns.Add(new DataGridViewTextBoxColumn()
                {
                    HeaderText = "功率因数",
                    Name = "Col_SetValue1",
                    DataPropertyName = "SetValue1",
                    MinimumWidth = 200,
                });
                dfv_Setting.Columns.Add(new DataGridViewTextBoxColumn()
                {
                    HeaderText = "有功功率百分比",
                    Name = "SetValue2",
                    DataPropertyName = "SetValue2",
                    MinimumWidth = 200,
                });

                dfv_Setting.Columns.Add(new DataGridViewTextBoxColumn()
                {
                    HeaderText = "寄存器数值",
                    Name = "SetValue3",
                    DataPropertyName = "SetValue3",
                    MinimumWidth = 80
                });
                dfv_Setting.Columns.Add(new DataGridViewTextBoxColumn()
                {
                    HeaderText = "地址",
                    Name = "Address",
                    DataPropertyName = "Address",
                    MinimumWidth = 80
                });
                dfv_Setting.Dock = DockStyle.Fill;
                dfv_Setting.ColumnHeadersHeight = 32;
                dfv_Setting.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCellsExceptHeader;
                dfv_Setting.AllowUserToAddRows = false;
                dfv_Setting.AllowUserToDeleteRows = false;

                // The grid is added to panel_dgv and brought to the front so it covers that
                // panel's area.
                panel_dgv.Controls.Add(dfv_Setting);
                dfv_Setting.BringToFront();
                // A new wrapper over the same static list; the one made by the field initializer
                // is dropped.
                SelDatatable = new BindingList<VM_CustomParaSettingExtension>(modelSettingSource);
                dfv_Setting.DataSource = SelDatatable;
                // The list box is bound before UpdateSelectName fills LisCatalogStr, which is why
                // UpdateSelectName only needs a binding reset.
                lib_TypeName.DataSource = blistCatalogStr;

                dfv_Setting.RowHeadersVisible = false;

                HelperExperSequence.dataGridVeiw_Style(dfv_Setting);
                // From here on, setSingleData, the key handler and the selection handler react.
                innitial = true;
            }

            // These handlers are attached outside the guard above; because Load detaches itself,
            // they are attached once.
            dfv_Setting.CellBeginEdit += dfv_Setting_CellBeginEdit;
            dfv_Setting.SelectionChanged += Dfv_Setting_SelectionChanged;
            dfv_Setting.CellEnter += dfv_Setting_CellEnter;
            dfv_Setting.KeyPress += dfv_Setting_KeyPress;
            // Fills LisCatalogStr from the loaded settings; it needs blistCatalogStr, created
            // above.
            UpdateSelectName();

            // InsertData replaces the rows. If both the default type and the saved type load,
            // the grid holds the rows of the saved type.
            var InsertData = new Action<string>((SelTypeName) =>
            {
                // An unknown name gives null, and the grid keeps its current rows.
                var data = this.duiHelperParaSettingExtension.GetDataType(SelTypeName);
                if (data != null)
                {
                    // Clear plus AddRange keeps the list instance that SelDatatable wraps, so the
                    // grid follows.
                    modelSettingSource.Clear();
                    modelSettingSource.AddRange(data);
                    AddrsssList.Clear();
                    // Read blocks are rebuilt for the new rows so a later read covers their
                    // addresses.
                    AddrsssList = InitialRegisterAddressCode(modelSettingSource, 100);
                    SelDatatable.ResetBindings();
                }
            });

            // When the type list holds the entry "CustomParaSettingExtension", the type named
            // "DefaultCustom" is loaded first.
            if (LisCatalogStr.Contains("CustomParaSettingExtension"))
            {
                this.SelTypeName  = "DefaultCustom";
                InsertData.Invoke(SelTypeName);
            }

            // The saved choice lives under the "Langs" group with this key;
            // lib_TypeName_DoubleClick writes it, and the saved type's rows replace any loaded
            // above.
            var result = DuiHelperSetting.GetModelSettingByKey("Langs", "defaultSelectModel_UC_CustomParameterExtension_Dry");

            if (result.isFound)
            {

                this.SelTypeName = result.setting.Value;
                InsertData.Invoke(SelTypeName);
                // Items are compared by their text, and each match is selected in turn, so with
                // duplicate names the last one stays selected.
                for (int i = 0; i < this.lib_TypeName.Items.Count; i++)
                {
                    var item = lib_TypeName.Items[i];
                    if (item.ToString() == this.SelTypeName)
                    {
                        lib_TypeName.SelectedItem = item;
                    }
                }
            }
        }

        /// <summary> 初始化寄存器地址代码 </summary>
        /// <param name="lstDefaultFileModelMVVM">参数</param>
        /// <param name="Count">数量</param>
        /// <returns>返回值</returns>
        public static Dictionary<string, List<ushort>> InitialRegisterAddressCode(List<VM_CustomParaSettingExtension> lstDefaultFileModelMVVM, ushort Count)
        {
            // Builds, for each Code, the start addresses of the blocks a read must cover. Each
            // block starts at an address and reaches Count registers. Addresses are sorted, and an
            // address starts a new block only when it is the first of its Code or lies at least
            // Count past the last block start. Example with Count 100 and addresses 130, 10, 50,
            // 120: sorted to 10, 50, 120, 130; 10 starts a block, 50 is within 100 of 10, 120 is
            // 110 past 10 and starts a block, 130 is within 120's block, giving [10, 120].
            Dictionary<string, List<ushort>> AddrsssList = new Dictionary<string, List<ushort>>();
            if (lstDefaultFileModelMVVM != null)
            {
                // This changes the caller's list: a row whose Address is the literal text
                // "Address", such as a header row from an imported sheet, is removed before
                // grouping.
                var modelSetting = lstDefaultFileModelMVVM.Find(o => o.Address == "Address");
                if (modelSetting != null)
                    lstDefaultFileModelMVVM.Remove(modelSetting);
                if (lstDefaultFileModelMVVM != null && lstDefaultFileModelMVVM.Count > 0)
                {
                    int lastAddress = 0;
                    // Rows with a null Code or Address are left out. Grouping is on the raw Code
                    // text, so "3" and "03" form separate groups and separate keys.
                    List<IGrouping<string, VM_CustomParaSettingExtension>> lstgroup = lstDefaultFileModelMVVM
                                 .Where(o => o.Code != null && o.Address != null)
                                 .GroupBy(o => o.Code)
                                 .ToList();
                    for (int i = 0; i < lstgroup.Count; i++)
                    {
                        string funcstr = lstgroup[i].Key;
                        List<ushort> list = new List<ushort>();
                        // GroupBy keys are unique, so Add cannot meet a duplicate key here.
                        AddrsssList.Add(funcstr, list);
                        List<VM_CustomParaSettingExtension> models = lstgroup[i].ToList<VM_CustomParaSettingExtension>();

                        // TryParse drops addresses that are not numbers or lie outside 0 to 65535,
                        // so such rows are never read.
                        List<ushort> addList = models.Where(o => o.Address != null && ushort.TryParse(o.Address, out ushort idx)).Select(o => ushort.Parse(o.Address)).ToList();
                        addList?.Sort();
                        for (int j = 0; j < addList.Count; j++)
                        {
                            ushort addr = addList[j];
                            // An address within Count of the current block start is already
                            // covered by that block's read, so nothing is added. The j != 0 test
                            // makes the first address of each Code start a block even though
                            // lastAddress still holds a value from the previous Code.
                            if (j != 0 && addr - lastAddress < Count)
                            {
                            }
                            else
                                list.Add(addr);
                            if (list.Count > 0)
                            {
                                // lastAddress follows the latest block start, not the latest
                                // address, so each block spans exactly Count registers from its
                                // start.
                                lastAddress = list[list.Count - 1];
                            }
                        }
                    }
                }
            }
            return AddrsssList;
        }
        /// <summary> 翻译方法 </summary>
        public override void Translate()
        {
            // Each text comes from SLang on a numeric id, and the add and delete type buttons join
            // two such texts. These replace the Chinese texts set by the designer.
            this.tlBtn_Open.Text = 652.SLang();
            this.tlBtn_AddType.Text = 290.SLang() + 211.SLang();
            this.tlBtn_DelType.Text = 294.SLang() + 211.SLang();
            this.tlBtn_Rename.Text = 653.SLang();
            this.tlBtn_Refresh.Text = 20.SLang();
            this.tlBtn_Del.Text = 654.SLang();
            this.tlBtn_Save.Text = 4.SLang();
            this.tlBtn_Up.Text = 490.SLang();
            this.tlBtn_Down.Text = 491.SLang();
            this.btn_NewAdd.Text = 290.SLang();
            this.button_read.Text = 557.SLang();
            this.button_Set.Text = 103.SLang();
            this.button_export.Text = 77.SLang();
            this.grb_TypeName.Text = 655.SLang();
            this.toolStripLabel1.Text = 542.SLang();
            this.toolStripButton_showExportModual.Text = 715.SLang();
        }
        /// <summary> 解析接收到的单个数据 </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">发送事件参数</param>
        private void OnResolveSingleData(object sender, ShineBus.Common.AllEvent.SendEventArgs e)
        {
            // Only replies whose Flag contains "Set" or "设置" are treated as write results; all
            // others are ignored here.
            if (e.Sender.Flag.Contains("Set") || e.Sender.Flag.Contains("设置"))
            {
                if (e.Sender.obj != null)
                {
                    // The tuple type must match the tag built in SetParameterFunc; a different tag
                    // would make this cast throw.
                    var dat = ((VM_CustomParaSettingExtension, SendByteType, SendBytelength, int))e.Sender.obj;
                    var selModel = modelSettingSource.Find(o => o == dat.Item1);
                    if (selModel != null)
                    {
                        // Item4 is the value index, so the row's subParaSettingModels must have an
                        // entry at that index.
                        var subdata = dat.Item1.subParaSettingModels[dat.Item4];

                        // For a function 6 echo, the returned text is compared with the stored
                        // value as decimal text, for example HighbyteValue 50040 against "50040".
                        // In 32-bit mode each half gets its own flag; in 16-bit mode one match
                        // sets both flags, because action2 stores the same value in both halves.
                        if (e.Sender.Function == 6)
                        {
                            switch (dat.Item3)
                            {
                                case SendBytelength.length32:
                                    switch (dat.Item2)
                                    {
                                        case SendByteType.Highbyte:
                                            if (subdata.HighbyteValue.ToString().Equals(e.Sender.OriginalContent))
                                                subdata.HighbyteIsSuccessfulFlag = true;
                                            break;

                                        case SendByteType.Lowbyte:
                                            if (subdata.LowbyteValue.ToString().Equals(e.Sender.OriginalContent))
                                                subdata.LowbyteIsSuccessfulFlag = true;
                                            break;
                                    }
                                    break;

                                case SendBytelength.length16:
                                    if (subdata.HighbyteValue.ToString().Equals(e.Sender.OriginalContent))
                                    {
                                        subdata.HighbyteIsSuccessfulFlag = true;
                                        subdata.LowbyteIsSuccessfulFlag = true;
                                    }
                                    break;
                            }
                            if (subdata.LowbyteIsSuccessfulFlag && subdata.HighbyteIsSuccessfulFlag)
                            {

                            }
                        }
                        else if (e.Sender.Function == 10)
                        {
                            // A function 10 reply sets the flag for the multi-register write that
                            // SetParameterFunc sends after the single writes.
                            subdata.TotalArrayIsSuccessfulFlag = true;
                        }
                        // A row counts as set only when both halves and the array write have all
                        // been confirmed, which can take several replies for the same index.
                        if (subdata.LowbyteIsSuccessfulFlag && subdata.HighbyteIsSuccessfulFlag && subdata.TotalArrayIsSuccessfulFlag)
                        {
                            selModel.SetResult += $"值{dat.Item4 + 1}:设置成功&";
                        }
                        // The run is reported finished only when the row that button_Set_Click
                        // marked as last has been confirmed.
                        if (subdata.LowbyteIsSuccessfulFlag && subdata.HighbyteIsSuccessfulFlag && subdata.TotalArrayIsSuccessfulFlag && dat.Item1.IsLasted)
                        {
                            Result = "设置完成!";
                        }
                        HelperWin.UpdateUI(this, () =>
                        {
                            SelDatatable.ResetBindings();
                        });
                    }
                }
            }

        }


        /// <summary> 设置单个数据 </summary>
        /// <param name="selectParaInfo">参数信息</param>
        public void setSingleData(VM_CustomParaSettingExtension? selectParaInfo)
        {
            try
            {
                // Resets the stored row index, then writes the given row only after Load has built
                // the grid; a null row is ignored, and any exception is logged instead of thrown.
                _currentRowIndex = 0;
                if (innitial)
                {
                    if (selectParaInfo != null)
                    {
                        SetParameterFunc(selectParaInfo);
                    }
                }

            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);

            }
        }

        /// <summary>
        /// Writes a row's SetValue3 to the device, and only SetValue3; SetValue1 and SetValue2
        /// count only after the key handler has folded them into SetValue3. For 8 and 16-bit types
        /// the value is written once. For int32 and uint32 it is split into two 16-bit values, the
        /// first sent on its own and the second sent together with the array write. Only the exact
        /// DataType strings in the switch below lead to a write; any other value, or a null
        /// downloader, sends nothing.
        /// </summary>
        private void SetParameterFunc(VM_CustomParaSettingExtension selectParaInfo)
        {
            if (downloader != null)
            {
                Action? action2 = null;
                Action<int, (ushort również, ushort wysokość)>? action3 = null;//返回并集扩展的数据类型
                // data is the 16-bit value, o selects the main address and also triggers the array
                // write, and index picks the subParaSettingModels entry. Every call sends a
                // single-register write, and calls with o true also send a multi-register write
                // message.
                var sendDataAction = new Action<ushort, bool, int>((data, o, index) =>
                {
                    // Address must parse as a ushort, or ushort.Parse throws FormatException.
                    ushort addr = ushort.Parse(selectParaInfo.Address);
                    byte[] CurrentData = null;
                    SendByteType sendByteType = SendByteType.Highbyte;
                    SendBytelength currentLength = SendBytelength.length16;
                    if (selectParaInfo.DataType.Contains("32"))
                        currentLength = SendBytelength.length32;
                    // The first half of a 32-bit value (o false) goes to AddressSec when that is
                    // set and is tagged Lowbyte; otherwise it goes to Address.
                    if (selectParaInfo.DataType.Contains("32") && selectParaInfo.AddressSec != null && !o)
                    {
                        addr = ushort.Parse(selectParaInfo.AddressSec);
                        sendByteType = SendByteType.Lowbyte;

                    }



                    // The 4-tuple passed here is the tag that OnResolveSingleData and onError
                    // later cast back to learn the row, half, length and index.
                    downloader.SetSingleData(CommonHelper.Address, addr, 1, data.ToString(), false, 1, "ReadFloat",
                         (selectParaInfo, sendByteType, currentLength, index), false, 6);

                    if (o)
                    {
                        if (selectParaInfo.DataType.Contains("32"))
                        {

                            // The array holds HighbyteValue then LowbyteValue. The cast to short
                            // keeps the 16 bits in an unchecked context, so 65535 is sent as -1.
                            CurrentData = MessageGenerationModule.GetArrayDataWriteMessage(int.Parse(CommonHelper.Address), addr,
                            new List<short>() {
                                    (short)selectParaInfo.subParaSettingModels[index].HighbyteValue,
                                    (short)selectParaInfo.subParaSettingModels[index].LowbyteValue });
                        }
                        else
                        {
                            CurrentData = MessageGenerationModule.GetArrayDataWriteMessage(int.Parse(CommonHelper.Address), addr,
                              new List<short>() {
                                    (short)selectParaInfo.subParaSettingModels[index].HighbyteValue,
                              });
                        }
                        downloader.SendCustomDataMethod(downloader.SerialHelpeName, CurrentData, true, true, (selectParaInfo, sendByteType, currentLength, index));
                    }
                });
                var type = selectParaInfo.DataType;
                if (type != null && !string.IsNullOrEmpty(type))
                {
                    // strings has a single entry, so every loop below runs once with index 0.
                    var strings = new List<string>() { selectParaInfo.SetValue3};
                    int count = 0;

                    // "16" or "8" is checked before "32", so a DataType that contains both is
                    // handled as a one-register value.
                    if (type.Contains("16") || type.Contains("8"))
                    {
                        count = 1;
                        action2 = (() =>
                        {
                            if (count == 1)
                            {
                                for (int i = 0; i < strings.Count; i++)
                                {
                                    string data = strings[i];
                                    // A negative int16 becomes its 16-bit two's-complement form:
                                    // "-2" parses to -2 and becomes "65534".
                                    if (type.Equals("int16") && !string.IsNullOrEmpty(data))
                                    {
                                        if (short.TryParse(data, out short aa))
                                        {
                                            aa = short.Parse(data);
                                            data = ((ushort)aa).ToString();
                                        }
                                        else
                                        {
                                            ShinebusHelpWin.ShowMessage("int16值设置有误,值地址为:" + selectParaInfo.Address);
                                        }
                                    }
                                    if (!string.IsNullOrEmpty(data))
                                    {
                                        // Text that is not a number from 0 to 65535 is skipped
                                        // without a message.
                                        if (ushort.TryParse(data, out ushort cc))
                                        {
                                            var subdata = selectParaInfo.subParaSettingModels[i];
                                            // Both halves get the same value because the 16-bit
                                            // echo check in OnResolveSingleData compares
                                            // HighbyteValue and then sets both flags.
                                            subdata.LowbyteValue = cc;
                                            subdata.HighbyteValue = cc;
                                            sendDataAction(cc, true, i);
                                        }
                                    }
                                }
                            }
                        });
                    }
                    else
                    if (type.Contains("32"))
                    {
                        count = 2;
                        // The first part of the split, te.Item1, is sent with o false (to
                        // AddressSec when set), and te.Item2 is sent with o true (to Address plus
                        // the array write).
                        action3 = ((i, te) =>
                        {
                            var subdata = selectParaInfo.subParaSettingModels[i];
                            subdata.LowbyteValue = te.Item1;
                            subdata.HighbyteValue = te.Item2;
                            sendDataAction(subdata.LowbyteValue, false, i);
                            sendDataAction(subdata.HighbyteValue, true, i);
                        });
                    }
                    // The match is exact and case-sensitive, so a DataType such as "Int32" passes
                    // the checks above but writes nothing.
                    switch (type)
                    {
                        case "int32":
                            if (count == 2)
                            {
                                for (int i = 0; i < strings.Count; i++)
                                {
                                    string data = strings[i];
                                    if (string.IsNullOrEmpty(data)) continue;
                                    if (int.TryParse(data, out var tepv))
                                    {
                                        (ushort Item1, ushort Item2) ushortvs = DuiHelperModbusProtocol.intToUShort(tepv);
                                        action3?.Invoke(i, ushortvs);
                                    }
                                }
                            }
                            break;
                        case "uint32":
                            if (count == 2)
                            {
                                for (int i = 0; i < strings.Count; i++)
                                {
                                    string data = strings[i];
                                    if (string.IsNullOrEmpty(data)) continue;
                                    if (uint.TryParse(data, out uint data2))
                                    {
                                        var ushortvs = DuiHelperModbusProtocol.UintToUShort(data2);
                                        action3?.Invoke(i, ushortvs);
                                    }
                                }


                            }
                            break;
                        case "uint16":
                        case "uint8":
                        case "int16":
                            action2?.Invoke();
                            break;

                    }
                }
            }
        }

        /// <summary> 解析接收到的参数数据 </summary>
        /// <param name="serialPortSendModel">参数</param>
        /// <param name="arg1">参数</param>
        /// <param name="arg2">参数</param>
        /// <param name="arg3">参数</param>
        /// <param name="arg4">参数</param>
        /// <param name="sRecvCode">参数</param>
        private void OnResolveParaData(ServerSerialPort.SerialPortSendModel serialPortSendModel, List<int> arg1, ushort arg2, string arg3, bool arg4, string sRecvCode)
        {
            try
            {
                // An empty data list is ignored; arg2 is the start address of the block and
                // sRecvCode is the function code text.
                if (arg1.Count > 0)
                {
                    ResolveReceiveArrayData(arg1, arg2, arg3, sRecvCode);
                }
                else
                {
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);

            }
        }

        /// <summary> 设置停止 </summary>
        /// <param name="stopflag">标志</param>
        public override void SetStop(bool stopflag)
        {
            base.SetStop(stopflag);
            // Clears the status label after the base class handles the stop.
            Result = "";
        }



        /// <summary> 解析接收到的参数数据 </summary>
        /// <param name="ReceivedListData">数据</param>
        /// <param name="firstadd">起始地址</param>
        /// <param name="str">参数</param>
        /// <param name="sRecvCode">功能码</param>
        private void ResolveReceiveArrayData(List<int> ReceivedListData, ushort firstadd, string str, string sRecvCode)
        {
            try
            {
                if (ReceivedListData.Count > 0)
                {
                    int index = ReceivedListData.Count;


                    // Word i of the reply belongs to register firstadd + i, so with firstadd 120,
                    // word 5 is register 125.
                    for (int i = 0; i < index; i++)
                    {
                        int add = firstadd + i;
                        // The code text is parsed as hex, as in onError, so "03" gives 3.
                        var dataCode = Convert.ToUInt16(sRecvCode, 16);
                        var dataword = (ushort)ReceivedListData[i];
                        var selModels = modelSettingSource.FindAll(o => !string.IsNullOrEmpty(o.Code) && !string.IsNullOrEmpty(o.Address)
                                       && dataCode == Convert.ToUInt16(o.Code, 16) && o.Address.ToString() == add.ToString()).ToList();

                        // Register 978 is copied into the mode combo box: 0, 1 and 2 map to the
                        // same index, and any other word leaves valtoSet at 0. Setting
                        // SelectedIndex raises SelectedIndexChanged when the index changes, and
                        // that handler writes the index back to register 978.
                        if (add == 978)
                        {
                            var word = ReceivedListData[i];
                            int valtoSet = 0;
                            switch (word)
                            {
                                case 0:
                                    valtoSet = 0;
                                    break;
                                case 1:
                                    valtoSet = 1;
                                    break;
                                case 2:
                                    valtoSet = 2;
                                    break;
                            }

                            HelperWin.UpdateUI(this, () =>
                            {
                                this.comboBox_dryMode.SelectedIndex = valtoSet;
                            });

                        }
                        for (int j = 0; j < selModels.Count; j++)
                        {
                            var item = selModels[j];
                            string ArrayData = "";
                            if (item != null)
                            {
                                var bytestringType = item.DataType;
                                int length = 0;
                                // length is 1 for types containing "16" or "8" and 2 for those
                                // containing "32".
                                if (bytestringType.Contains("16") || bytestringType.Contains("8"))
                                    length = 1;
                                else if (bytestringType.Contains("32"))
                                    length = 2;
                                if (bytestringType != null && !string.IsNullOrEmpty(bytestringType))
                                {
                                    switch (bytestringType)
                                    {
                                        case "int32":
                                            if (length == 2)
                                            {
                                                // A 32-bit value needs the next word as well; when
                                                // this row's register is the last word of the reply,
                                                // continue skips the row and leaves it unchanged.
                                                if (i + 1 == ReceivedListData.Count)
                                                    continue;
                                                ArrayData = DuiHelperModbusProtocol.GetTwoRegisterValueSigned(1, (ushort)dataword, (ushort)ReceivedListData[i + 1]);
                                            }
                                            break;
                                        case "uint32":
                                            {

                                                if (length == 2)
                                                {
                                                    if (i + 1 == ReceivedListData.Count)
                                                        continue;
                                                    //有些数据是32位但是只有少部分数据参与运算，范围在0~255
                                                    ArrayData = DuiHelperModbusProtocol.GetTwoRegisterValue(1, (ushort)dataword, (ushort)ReceivedListData[i + 1]);
                                                }
                                            }
                                            break;
                                        case "uint16":
                                            {

                                                if (length == 2)
                                                {
                                                    if (i + 1 == ReceivedListData.Count)
                                                        continue;
                                                    //有些数据是32位但是只有少部分数据参与运算，范围在0~255
                                                    ArrayData = DuiHelperModbusProtocol.GetTwoRegisterU16Value(1, (ushort)dataword, (ushort)ReceivedListData[i + 1]);
                                                }
                                                else
                                                {
                                                    ArrayData = DuiHelperModbusProtocol.GetUshortRegister(1, (ushort)dataword);
                                                }
                                            }
                                            break;
                                        case "int16":
                                            {

                                                if (length == 2)
                                                {
                                                    ArrayData = DuiHelperModbusProtocol.GetTwoRegister16Value(1, (ushort)dataword, (ushort)ReceivedListData[i + 1]);
                                                }
                                                else
                                                {
                                                    ArrayData = DuiHelperModbusProtocol.GetUshortRegister(1, (short)dataword);
                                                }

                                            }
                                            break;
                                        case "uint8":
                                            {

                                                ArrayData = DuiHelperModbusProtocol.GetUshortRegister(1, (short)dataword);
                                            }
                                            break;
                                    }
                                }
                                // Each byte-derived value is (byte - 100) × 0.01, so a byte of 150
                                // gives 0.5 and a byte of 100 gives 0; this undoes the × 100 + 100
                                // encoding the key handler applies before Set.
                                var setResult1 = (double.Parse(DuiHelperModbusProtocol.GetHighByte(unchecked((ushort)long.Parse(ArrayData)), 1)) - 100) * 0.01;

                                // ArrayData must parse as a whole number here; only its low 16
                                // bits are used. If it is empty, for example an unhandled
                                // DataType, the exception goes to the catch below and the rest of
                                // this response is not processed.
                                var setResult2 = (double.Parse(DuiHelperModbusProtocol.GetLowByte(unchecked((ushort)long.Parse(ArrayData)), 1)) - 100) * 0.01;

                                if (selectParaInfo != null && item.Address == selectParaInfo.Address)
                                {
                                    selectParaInfo.SetValue2 = setResult1.ToString();
                                    selectParaInfo.SetValue1 = setResult2.ToString();
                                    selectParaInfo.SetValue3 = ArrayData.ToString();
                                    HelperWin.UpdateUI(this, () =>
                                    {
                                        SelDatatable.ResetBindings();
                                    });
                                }
                                // Every matching row gets the whole value in SetValue3 and the two
                                // byte-derived values in SetValue1 and SetValue2, and is marked
                                // "读取成功!".
                                item.SetValue3 = ArrayData.ToString();
                                item.SetValue1= setResult1.ToString();
                                item.SetValue2=setResult2.ToString();
                                item.ReadResult = "读取成功!";

                            }
                        }


                    }
                    var result = Convert.ToUInt16(sRecvCode, 16).ToString();
                    // Each reply overwrites the label with the code text and "读取完成!", for example
                    // "03读取完成!", so with several blocks the label changes after each. This text is
                    // not "读取成功!", so the Result setter does not reset the grid bindings here.
                    this.Result = sRecvCode + "读取完成!";
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);

            }
        }
        /// <summary>
        /// Reports "读取中..." while any block in CurrentToReadList is still false, and "读取完成!" plus a
        /// grid refresh once every block is true; CurrentToReadList must have been created by a
        /// read first.
        /// </summary>
        private void IsReadAll(string sRecvCode)
        {
            bool isReadAll = true;


            // 遍历采集列表检查是否所有数据都已采集
            foreach (var item in CurrentToReadList)
            {
                if (!item.Value)
                {
                    isReadAll = false;
                    break;
                }
            }

            if (!isReadAll)
            {
                this.Result = sRecvCode + "读取中...";
            }
            else
            {

                this.Result = sRecvCode + "读取完成!";
                HelperWin.UpdateUI(this, () =>
                {
                    SelDatatable.ResetBindings();
                });

            }
        }

        /// <summary>
        /// Puts high8bits in the upper byte and low8bits in the lower byte: Set(200, 100) = 51200 |
        /// 100 = 51300. Both inputs must stay within 0 to 255, because a larger low8bits overlaps
        /// the upper byte, for example Set(1, 300) gives 300, not 556.
        /// </summary>
        public int Set(int high8bits, int low8bits)
        {
            //高8位左移8位
            int hightModbus = (high8bits) << 8;
            //与低8位进行按位或运算实现透传
            int ModbusPermeate = hightModbus | low8bits;

            return ModbusPermeate;
        }

        /// <summary>
        /// 'r' pressed while editing SetValue1 or SetValue2 writes the edited value to the device.
        /// The text must have exactly two decimals ("0.95" is accepted; "1.5" and "1" are
        /// rejected). The handler first reads the register again so the other value is current,
        /// then builds the word with Set and writes it through SetParameterFunc. Being async void,
        /// it returns to the UI loop at each await, and exceptions after an await are still caught
        /// and logged here.
        /// </summary>
        private async void dfv_Setting_KeyPress(object? sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 'r')
            {
                e.Handled = true;

                try
                {
                    _currentRowIndex = 0;
                    if (innitial)
                    {
                        if (dfv_Setting.SelectedCells != null && dfv_Setting.SelectedCells.Count > 0)
                        {
                            if (!this.ShinebusDevice.DicServerSerialPort[this.downloader.SerialHelpeName].serialPortHelper.IsConnected)
                                this.ShinebusDevice.DicServerSerialPort[this.downloader.SerialHelpeName].serialPortHelper.openSerial();
                            var row = dfv_Setting.SelectedCells[0].OwningRow;
                            var indexrowCount = row.Index;
                            // The grid shows modelSettingSource in order, so the row index of the
                            // selected cell is also the list index of its row.
                            var selectParaInfo = modelSettingSource.ElementAtOrDefault(indexrowCount);
                            // The write uses a clone of the row with its new SetValue3, and the
                            // original row also gets the new SetValue3 once the word is built.
                            var select = selectParaInfo.JClone();
                            var addr = select.Address;
                            var item = dfv_Setting.CurrentCell;
                            if (item.IsInEditMode && item.EditedFormattedValue != null && selectParaInfo != null && !string.IsNullOrEmpty(addr))
                            {
                                int finalSet = 0;
                                var res = false;
                                var set = item.EditedFormattedValue.ToString();
                                if (set.Contains(".") && set.Split('.').Length == 2 && set.Split('.')[1].Length == 2)
                                {
                                    if (dfv_Setting.SelectedCells[0].ColumnIndex == 1)
                                    {
                                        selectParaInfo.SetValue2 = "";
                                        // SetValue2 is cleared first, so it counts as fresh only
                                        // if the read reply fills it during the 500 ms wait.
                                        downloader.ReadArrayRegisterData(byte.Parse("3"), CommonHelper.Address, ushort.Parse(selectParaInfo.Address), "PM", 1);
                                        // While this wait runs, the UI thread is free, so the
                                        // reply handler can refill the row. A reply that arrives
                                        // later than 500 ms leads to "设置失败".
                                        await Task.Delay(500);
                                        if (!string.IsNullOrEmpty(selectParaInfo.SetValue2))
                                        {
                                            // The edited value is encoded as value × 100 + 100:
                                            // "0.95" gives 195. With SetValue2 "0.20" giving 120,
                                            // Set(195, 120) = 49920 + 120 = 50040.
                                            var data = double.Parse(set) * 100 + 100;
                                            var data_SetValue2 = double.Parse(selectParaInfo.SetValue2) * 100 + 100;
                                            finalSet = Set((int)Math.Round(data), (int)Math.Round(data_SetValue2));
                                            res = true;
                                        }
                                        else ShinebusHelpWin.ShowMessage("设置失败");
                                    }
                                    if (dfv_Setting.SelectedCells[0].ColumnIndex == 2)
                                    {
                                        selectParaInfo.SetValue1 = "";
                                        downloader.ReadArrayRegisterData(byte.Parse("3"), CommonHelper.Address, ushort.Parse(selectParaInfo.Address), "PM", 1);
                                        await Task.Delay(500);
                                        if (!string.IsNullOrEmpty(selectParaInfo.SetValue1))
                                        {
                                            var data = double.Parse(set) * 100 + 100;
                                            var data_SetValue2 = double.Parse(selectParaInfo.SetValue1) * 100 + 100;
                                            // Here the edited SetValue2 goes in the low byte and
                                            // the current SetValue1 in the high byte, the reverse
                                            // of the branch above.
                                            finalSet = Set((int)Math.Round(data_SetValue2), (int)Math.Round(data));
                                            res = true;
                                        }
                                        else ShinebusHelpWin.ShowMessage("设置失败");
                                    }
                                    if (res)
                                    {
                                        selectParaInfo.SetValue3 = finalSet.ToString();
                                        select.Address = addr;
                                        select.SetValue3 = finalSet.ToString();
                                        SetParameterFunc(select);
                                        // A final read of the register refreshes the row with what
                                        // the device now holds.
                                        downloader.ReadArrayRegisterData(byte.Parse("3"), CommonHelper.Address, ushort.Parse(selectParaInfo.Address), "PM", 1);
                                    }
                                }
                                else ShinebusHelpWin.ShowMessage("请输入两位小数");
                            }

                        }
                    }
                }
                catch (Exception ex)
                {
                    DuiHelperLog.WriteErrorLog(ex);
                }
            }
        }
        /// <summary>
        /// F4 opens the drop-down of a combo box cell, so entering such a cell shows its choices at
        /// once.
        /// </summary>
        private void dfv_Setting_CellEnter(object? sender, DataGridViewCellEventArgs e)
        {
            var item = sender as DataGridView;
            if (item != null)
            {
                if (item.Columns[e.ColumnIndex] is DataGridViewComboBoxColumn)
                {
                    System.Windows.Forms.SendKeys.Send("{F4}");

                }
            }
        }
        /// <summary>
        /// Starts a full read. Every row's read state is cleared, the blocks are rebuilt, and the
        /// port is opened if needed. Each block is then marked pending in a fresh CurrentToReadList
        /// and read as 100 registers from its start. With blocks [10, 120] for Code "3", it reads
        /// 10 to 109 and then 120 to 219, all with function 3.
        /// </summary>
        private void button_read_Click(object sender, EventArgs e)
        {
            try
            {
                CurrentToReadList = new Dictionary<(ushort registerAddress, byte funcCode), bool>();
                Result = "读取中...";
                for (int i = 0; i < modelSettingSource.Count; i++)
                {
                    var item = modelSettingSource[i];

                    item.ReadResult = "";
                    item.RealValue = "";
                }
                SelDatatable.ResetBindings();
                AddrsssList.Clear();
                AddrsssList = InitialRegisterAddressCode(modelSettingSource, 100);
                if (!this.ShinebusDevice.DicServerSerialPort[this.downloader.SerialHelpeName].serialPortHelper.IsConnected)
                    this.ShinebusDevice.DicServerSerialPort[this.downloader.SerialHelpeName].serialPortHelper.openSerial();
                if (AddrsssList != null && AddrsssList.Count > 0)
                {
                    foreach (var keyValuePairItem in AddrsssList)
                    {

                        for (int i = 0; i < keyValuePairItem.Value.Count; i++)
                        {
                            ushort key = keyValuePairItem.Value[i];
                            (ushort, byte) tup = new(key, byte.Parse(keyValuePairItem.Key));
                            if (!CurrentToReadList.ContainsKey(tup))
                                CurrentToReadList[tup] = false;
                            downloader.ReadArrayRegisterData(byte.Parse(keyValuePairItem.Key), CommonHelper.Address, key, "PM", 100);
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
        /// One-click set. It clears every row's set results, then queues each row whose trimmed
        /// Code is "3", whose Address is set and which has any of SetValue1, SetValue2 or SetValue3
        /// filled. Each queued row is written through SetParameterFunc in list order. The last one
        /// is marked IsLasted so the reply handlers can report "设置完成!". When nothing is queued, the
        /// label is cleared.
        /// </summary>
        private void button_Set_Click(object sender, EventArgs e)
        {
            if (!this.ShinebusDevice.DicServerSerialPort[this.downloader.SerialHelpeName].serialPortHelper.IsConnected)
                this.ShinebusDevice.DicServerSerialPort[this.downloader.SerialHelpeName].serialPortHelper.openSerial();
            for (int i = 0; i < modelSettingSource.Count; i++)
            {
                var item = modelSettingSource[i];
                item.SetResult = "";
                item.ClearSettingData();
            }
            Result = "设置中...";
            SelDatatable.ResetBindings();
            AddrsssList.Clear();
            AddrsssList = InitialRegisterAddressCode(modelSettingSource, 100);
            int lastindex = -1;
            CurrentSettingData.Clear();
            for (int i = 0; i < modelSettingSource.Count; i++)
            {
                var item = modelSettingSource[i];
                List<string> twovalue = new List<string>() { item.SetValue1, item.SetValue2, item.SetValue3 };
                if (!string.IsNullOrEmpty(item.Code) && !string.IsNullOrEmpty(item.Address) && item.Code.Trim() == "3")
                {
                    string s = twovalue.FirstOrDefault(o => !string.IsNullOrEmpty(o));
                    if (!string.IsNullOrEmpty(s))
                    {
                        SetParameterFunc(item);
                        CurrentSettingData.Add(item);
                        lastindex = i;

                    }
                }
            }
            if (lastindex != -1)
                modelSettingSource[lastindex].IsLasted = true;
            else
            {
                Result = "";
            }

        }

        /// <summary>
        /// Exports every row to an .xlsx file named "DataResult" plus a yyyyMMddHHmmssfff
        /// timestamp. The file goes to Service.ProgramDesktop, or to a bare file name when that is
        /// null, and is then styled. Any exception gives one "请检查表格!" message.
        /// </summary>
        private void button_export_Click(object sender, EventArgs e)
        {
            try
            {
                var dt = DuiHelperConvert.ListObjectToDataTable(modelSettingSource);
                string RealName = DateTime.Now.ToString("yyyyMMddHHmmssfff");
                ExcelStyleHelper.ExportToExcel(dt, Path.Combine(Service.ProgramDesktop ?? "", "DataResult" + RealName + ".xlsx"));
                ExcelStyleHelper.ShowRowRedCompareDataMaxMin(Path.Combine(Service.ProgramDesktop ?? "", "DataResult" + RealName + ".xlsx"));
            }
            catch (Exception)
            {

                ShinebusHelpWin.ShowMessage("请检查表格!");

            }


        }

        private void dfv_Setting_CellBeginEdit(object? sender, DataGridViewCellCancelEventArgs e)
        {
            // Stores the row being edited and selects the whole row so it stays marked during
            // editing.
            _currentRowIndex = e.RowIndex;
            dfv_Setting.Rows[_currentRowIndex].Selected = true;
        }
        private void ExportDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Exports the grid as text; the helper returns 0 for failure, 1 for success, and 2 or
            // any other code shows nothing.
            string outStr = ExcelHelper.DgvToString(dfv_Setting);
            int AA = ExcelHelper.DataGridViewToCSV_Int(this.dfv_Setting, outStr);
            switch (AA)
            {
                case 0:
                    HelperWin.ShowMessage("导出失败");
                    break;
                case 1:
                    HelperWin.ShowMessage("导出成功");
                    break;
                case 2:
                    break;
                default:
                    break;
            }
        }

        private void btn_NewAdd_Click_1(object sender, EventArgs e)
        {
        }

        private void Dfv_Setting_DataError(object? sender, DataGridViewDataErrorEventArgs e)
        {

        }


        /// <summary>
        /// Reloads type names from duiHelperParaSettingExtension, clears the list selection, and
        /// enables the type toolbar buttons only when at least one type exists.
        /// </summary>
        private void UpdateSelectName()
        {
            LisCatalogStr.Clear();
            LisCatalogStr.AddRange(this.duiHelperParaSettingExtension.GetTypeList());
            blistCatalogStr.ResetBindings();
            lib_TypeName.SelectedItem = null;

            var Enable = new Action<bool>((enable) =>
            {
                tlBtn_AddType.Enabled = enable;
                tlBtn_DelType.Enabled = enable;
                tlBtn_Rename.Enabled = enable;
                tlBtn_Refresh.Enabled = enable;
                tlBtn_Del.Enabled = enable;
                tlBtn_Save.Enabled = enable;
            });

            if (lib_TypeName.Items.Count > 0)
                Enable(true);
            else Enable(false);
        }

        private void Dfv_Setting_SelectionChanged(object? sender, EventArgs e)
        {
            if (innitial)
            {
                if (dfv_Setting.SelectedCells != null && dfv_Setting.SelectedCells.Count > 0)
                {
                    // Keeps the current row index and the bound row under the first selected cell;
                    // both update on every selection change once the grid is ready.
                    _currentRowIndex = dfv_Setting.CurrentRow.Index;
                    var currentRow = dfv_Setting.SelectedCells[0].OwningRow;
                    ModelSettingcomb = currentRow.DataBoundItem as VM_CustomParaSettingExtension;
                }
            }
        }


        /// <summary>
        /// Loads the double-clicked type's rows, clears their read and set results, rebuilds the
        /// read blocks, and saves the name under the "Langs" key so the next Load restores it.
        /// Without a selection, SelDatatable.Clear empties the shared static list it wraps.
        /// </summary>
        private void lib_TypeName_DoubleClick(object sender, EventArgs e)
        {
            if (lib_TypeName.SelectedItem != null)
            {
                SelTypeName = lib_TypeName.SelectedItem.ToString();
                modelSettingSource.Clear();
                var data = this.duiHelperParaSettingExtension.GetDataType(SelTypeName);
                if (data != null)
                {
                    modelSettingSource.AddRange(data);
                    AddrsssList.Clear();
                    AddrsssList = InitialRegisterAddressCode(modelSettingSource, 100);

                    for (int i = 0; i < modelSettingSource.Count; i++)
                    {
                        var item = modelSettingSource[i];
                        item.SetResult = "";
                        item.ReadResult = "";
                    }
                    var DefaultSelect = new ModelSetting();
                    DefaultSelect.Key = "defaultSelectModel_UC_CustomParameterExtension_Dry";
                    DefaultSelect.Value = SelTypeName;
                    DefaultSelect.EN = SelTypeName;
                    DefaultSelect.CN = SelTypeName;
                    DuiHelperSetting.UpdateDataTypeItem("Langs", DefaultSelect);
                    DuiHelperSetting.SaveSetting();
                    SelDatatable.ResetBindings();
                }
            }
            else
            {
                SelDatatable.Clear();
            }
        }
        /// <summary>
        /// Toolbar buttons share this handler, which switches on the button's Name, so renaming a
        /// button in the designer disconnects its case. Any exception, including a sender that is
        /// not a ToolStripButton, is logged.
        /// </summary>
        private void tlS_Tools_Button_Click(object sender, EventArgs e)
        {
            try
            {
                var tlB = sender as ToolStripButton;

                switch (tlB.Name)
                {
                    case "tlBtn_Open":

                        string inputval = null;
                        // The validator returns error text to keep the box open, or null to
                        // accept; names containing Chinese characters are refused.
                        if (FrmInputBox.ShowInputTipBox("类型英文名称", ref inputval, O =>
                        {
                            if (DuiHelperCheck.hasChinese(O))
                            {
                                return "请输入英文名称";
                            }
                            return null;
                        }))
                        {
                            Result = "";

                            OpenFileDialog openFileDialog1 = new OpenFileDialog();//创建对象
                            openFileDialog1.ShowDialog();
                            GetLocalFile(inputval, openFileDialog1);
                        }
                        break;
                    case "tlBtn_Load":

                        UpdateSelectName();
                        duiHelperParaSettingExtension.LoadSetting();

                        break;
                    case "tlBtn_Refresh":
                        // Reads the settings file again and reloads the current type, which drops
                        // any unsaved edits to its rows.
                        if (SelTypeName != null)
                        {
                            duiHelperParaSettingExtension.LoadSetting();//从设置文件加载
                            modelSettingSource.Clear();
                            modelSettingSource.AddRange(duiHelperParaSettingExtension.GetDataType(SelTypeName));
                            SelDatatable.ResetBindings();
                            dfv_Setting.Refresh();
                        }
                        break;

                    case "tlBtn_Update":
                        break;

                    case "tlBtn_AddType":

                        string name = null;
                        if (FrmInputBox.ShowInputTipBox("类型英文名称", ref name, O =>
                        {
                            if (DuiHelperCheck.hasChinese(O))
                            {
                                return "请输入英文名称";
                            }
                            return null;
                        }))
                        {
                            var model = new List<VM_CustomParaSettingExtension>();
                            // AddDataType returns false for an existing name, and the type is then
                            // not added to the list.
                            if (duiHelperParaSettingExtension.AddDataType(name, model))
                            {
                                LisCatalogStr.Add(name);
                                blistCatalogStr.ResetBindings();
                            }
                            else
                            {
                                HelperWin.ShowMessage("已存在");
                            }
                        }
                        break;
                    case "tlBtn_DelType":
                        // The type name is cleared whether or not the deletion was confirmed, so
                        // refresh and search do nothing until another type is chosen.
                        var data = SelTypeName;
                        if (FrmMesssageBox.ShowMsgBox("确定要删除类型" + data + ",删除的同时会清空该类型下的所有配置项?", true))
                        {
                            this.duiHelperParaSettingExtension.RemoveDataType(data);
                            modelSettingSource.Clear();
                            SelDatatable.ResetBindings();
                            LisCatalogStr.Remove(data);
                            blistCatalogStr.ResetBindings();
                        }
                        SelTypeName = null;

                        break;
                    case "tlBtn_Rename":

                        var oldValue = SelTypeName;

                        string result = SelTypeName;

                        if (FrmInputBox.ShowInputTipBox("请输入新的类型(英文)名称", ref result, o =>
                        {
                            if (DuiHelperCheck.hasChinese(o))
                            {
                                return "请输入英文名称";
                            }
                            return null;
                        }))
                        {
                            // The rows of the old name are kept so they can be stored again under
                            // the new name.
                            var newModel = duiHelperParaSettingExtension.GetDataType(oldValue);
                            // A name already in use is refused, as AddDataType would overwrite it.
                            if (result != oldValue && duiHelperParaSettingExtension.GetDataType(result) != null)
                                HelperWin.ShowMessage("已存在");
                            else
                            {
                                duiHelperParaSettingExtension.RemoveDataType(oldValue);
                                LisCatalogStr.Remove(oldValue);
                                duiHelperParaSettingExtension.AddDataType(result, newModel);
                                LisCatalogStr.Add(oldValue);
                                blistCatalogStr.ResetBindings();
                            }
                        }
                        // Reloads the names from the store, so the list box ends up showing the
                        // stored types.
                        UpdateSelectName();
                        break;
                    case "tlBtn_Add":
                        if (SelDatatable != null)
                        {
                            VM_CustomParaSettingExtension newItem = new VM_CustomParaSettingExtension();
                            modelSettingSource.Add(newItem);
                            SelDatatable.ResetBindings();
                        }


                        break;
                    case "tlBtn_Save":
                        // Writes all types through SaveSetting, with _filePath always empty here,
                        // and reports the returned success.
                        if (duiHelperParaSettingExtension.SaveSetting(_filePath))
                        {
                            HelperWin.ShowMessage("保存成功!");
                        }
                        else
                        {
                            HelperWin.ShowMessage("保存失败!");
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Reads the first sheet of the chosen file, converts its rows into setting rows and stores
        /// them as a new type named inputval. A missing or empty result gives "打开文件失败!". A sheet
        /// with no rows or a name already in use shows no success.
        /// </summary>
        private void GetLocalFile(string inputval, OpenFileDialog openFileDialog1)
        {
            string strExcelDir = openFileDialog1.FileName;
            var strDir = ExcelHelper.ReadFromExcel(strExcelDir, new List<int>() { 0 });
            if (strDir != null && strDir.Count > 0)
            {
                var strModel = DuiHelperConvert.DataTableToList<VM_CustomParaSettingExtension>(strDir[0]);
                if (strModel != null && strModel.Count > 0)
                {
                    if (duiHelperParaSettingExtension.AddDataType(inputval, strModel))
                    {
                        LisCatalogStr.Add(inputval);
                        blistCatalogStr.ResetBindings();
                        Result = "打开文件成功!";
                    }
                    else HelperWin.ShowMessage("已存在");
                }
            }
            else
            {
                Result = "打开文件失败!";
            }
        }

        /// <summary> 下载模板 </summary>
        /// <param name="sender">参数</param>
        /// <param name="e">事件参数</param>
        private void toolStripButton_showExportModual_Click(object sender, EventArgs e)
        {
            // Copies the template Parameter2.xlsx from the Config\ExportModual folder to the
            // desktop as "paras_" plus a timestamp. flag turns true only after File.Copy returns,
            // so the finally block reports success only for a finished copy.
            bool flag = false;
            try
            {
                string url = Service.ProgramDir + @"\Config\ExportModual\Parameter2.xlsx";
                string targetPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory) + "\\paras_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".xlsx";
                File.Copy(url, targetPath);
                flag = true;
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
            finally
            {
                if (flag)
                {
                    this.toolStripLabel_out.Text = "下载模板于桌面成功!";
                    FrmMesssageBox.ShowMsgBox("下载模板文件于桌面成功!\r\n请使用下载的模板文件配置自定义参数后,进行导入模板文件!", true);
                }
                else this.toolStripLabel_out.Text = "下载模板于桌面失败!";
            }

        }

        /// <summary>
        /// Search: reloads the current type's rows, then keeps those whose Address or Code contains
        /// the text, or whose lowercased DataType contains it. The text itself is not lowercased,
        /// so "int" matches "Int16" but "INT" matches nothing by DataType. An empty search box
        /// shows every row of the type.
        /// </summary>
        private void toolStripLabel1_Click_1(object sender, EventArgs e)
        {
            if (lib_TypeName.SelectedItem != null)
            {
                if (SelTypeName != null)
                {
                    modelSettingSource.Clear();
                    var data = this.duiHelperParaSettingExtension.GetDataType(SelTypeName);
                    modelSettingSource.AddRange(data);

                    string context = txt_SelContent.Text.Trim();

                    if (!string.IsNullOrEmpty(context) && lib_TypeName.SelectedItem != null)
                    {
                        List<VM_CustomParaSettingExtension> models = new List<VM_CustomParaSettingExtension>();
                        foreach (var item in data)
                        {
                            if (item.Address?.IndexOf(context) > -1 || item.Code?.IndexOf(context) > -1
                                || item.DataType?.ToLower().IndexOf(context) > -1)
                            {
                                models.Add(item);
                            }
                        }
                        modelSettingSource.Clear();
                        modelSettingSource.AddRange(models);
                        SelDatatable.ResetBindings();
                    }
                    SelDatatable.ResetBindings();
                }
            }
        }

        //测试按钮
        private void button2_Click(object sender, EventArgs e)
        {
            // Runs a read, a one-click set and another read in that order; the set uses whatever
            // values the rows hold when it starts.
            button_read_Click(button_read, new EventArgs());
            button_Set_Click(button_Set, new EventArgs());
            button_read_Click(button_read, new EventArgs());
        }


        /// <summary>
        /// Only opens the port when it is closed; no register is written here.
        /// </summary>
        private void btn_dryMode_Click(object sender, EventArgs e)
        {
            if (!this.ShinebusDevice.DicServerSerialPort[this.downloader.SerialHelpeName].serialPortHelper.IsConnected)
                this.ShinebusDevice.DicServerSerialPort[this.downloader.SerialHelpeName].serialPortHelper.openSerial();
        }

        /// <summary>
        /// Shows the grid area only for index 2 and writes the index to register 978. It also runs
        /// when Load selects the last item and when a read of register 978 sets the index.
        /// </summary>
        private void comboBox_dryMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBox_dryMode.SelectedIndex != -1)
            {
                if (comboBox_dryMode.SelectedIndex != -1 && (comboBox_dryMode.SelectedIndex == 2))
                {
                    tableLayoutPanel1.Visible = true;
                }
                else tableLayoutPanel1.Visible = false;

                var item = comboBox_dryMode.SelectedIndex;
                var itemvalue = 0;
                switch (item)
                {
                    case 0:
                        itemvalue = 0;
                        break;
                    case 1:
                        itemvalue = 1;
                        break;
                    case 2:
                        itemvalue = 2;
                        break;
                }
                // The tag is null, so OnResolveSingleData skips the reply, and onError only acts
                // on such untagged frames for functions 3 and 4.
                downloader.SetSingleData(CommonHelper.Address, 978, 1, itemvalue.ToString(), false, (short)itemvalue, "ReadFloat", null,
                        true, 6);

            }

        }

        private void button3_Click(object sender, EventArgs e)
        {
            if (!this.ShinebusDevice.DicServerSerialPort[this.downloader.SerialHelpeName].serialPortHelper.IsConnected)
                this.ShinebusDevice.DicServerSerialPort[this.downloader.SerialHelpeName].serialPortHelper.openSerial();
            // Reads 100 registers from 978 with function 3; ResolveReceiveArrayData then sets the
            // combo box from the first word.
            downloader.ReadArrayRegisterData(3, CommonHelper.Address, 978, "PM", 100);
        }

        private class TypeList
        {
            public string Content { get; set; }
            public string Index { get; set; }
        }
    }
}
