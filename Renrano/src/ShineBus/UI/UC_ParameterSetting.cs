/*
 * Loads the safety, system, control and other parameter definitions, organizes them by country and
 * then by group, and shows the active group in the embedded parameter grid. All of this goes
 * through the shared paraDetails list. A read sorts the group's register addresses into blocks of
 * 125 and sends one Modbus function-3 request per block through the downloader, then waits for the
 * reply bytes. The downloader's callbacks decode each register into the matching ParaDetailInfo
 * and refresh the binding. Switching country copies that country's group lists into
 * dicParaDetailInfo and dicPraAll, and saving a country stores its checked rows as JSON in the
 * "Langs" settings. The constructor must wire the grid (datagridview_InitialLoad) before
 * CreateControls and LoadFile fill it, and status text reaches the UI thread through
 * WriteReadResultString.
 */
using Renrano.Component;
using Renrano.Component.Cls;
using Renrano.Component.UC;
using Renrano.Core;
using Renrano.Core.DataModel;
using Renrano.DuiHelpers;
using Renrano.Shinebus.Helper;
using Renrano.Shinebus.UI;
using ShineBus;
using ShineBus.Common;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ShineBus.UI
{
    public partial class UC_ParameterSetting : BaseUI
    {
        /// <summary>
        /// Backing text for WriteReadResultString. The background task in that setter reads this
        /// field when it runs, not the value captured when it was started.
        /// </summary>
        string result;
        /// <summary>
        /// Host control handed to the constructor; datagridview_InitialLoad stores the same value
        /// again.
        /// </summary>
        private Control control;
        /// <summary>
        /// The setter stores the text and, once the handle exists, posts work to the UI thread.
        /// That work refreshes the binding, shows the text in Satus and makes grid columns 3 and 4
        /// read-only. A background task then re-enables those columns after 500 ms, but only when
        /// the text contains "成功" or "Success". Any other text, such as a read or write error,
        /// leaves both columns read-only until a later success message arrives. Before the handle
        /// exists only the field changes.
        /// </summary>
        public string WriteReadResultString
        {
            get
            {
                return result;
            }
            set
            {
                result = value;
                if (this.IsHandleCreated)
                    this.BeginInvoke(new Action(() =>
                    {
                        uC_ParameterDgv.Bl_SequenceRunStates.ResetBindings();
                        Satus.Text = result;
                        // The lock goes through row 0's cells to their OwningColumn, so it applies
                        // to the whole column for every row, and it needs at least one row in the
                        // grid.
                        if (uC_ParameterDgv.dgv_SequenceRunState.Rows.Count > 0 && !string.IsNullOrWhiteSpace(result))
                        {
                            uC_ParameterDgv.dgv_SequenceRunState.Rows[0].Cells[3].OwningColumn.ReadOnly = true;
                            uC_ParameterDgv.dgv_SequenceRunState.Rows[0].Cells[4].OwningColumn.ReadOnly = true;
                        }
                        // The task reads the field rather than a captured copy, so if a newer
                        // message has been assigned meanwhile, that newer text decides whether the
                        // columns reopen.
                        Task.Factory.StartNew(() =>
                        {
                            try
                            {
                                if (result.Contains("成功") || result.Contains("Success"))
                                {
                                    // Holds the columns locked for half a second after a success
                                    // message before the continuation unlocks them.
                                    Thread.Sleep(500);
                                }
                                else
                                    return false;
                                return true;
                            }
                            catch (Exception)
                            {
                                return false;
                            }
                        }).ContinueWith(t =>
                        {
                            if (this.IsHandleCreated)
                                this.BeginInvoke(new Action(() =>
                                {
                                    // The result is false for non-success text and for any
                                    // exception in the task; in both cases the columns stay
                                    // read-only.
                                    if (t.Result)
                                    {
                                        if (uC_ParameterDgv.dgv_SequenceRunState.Rows.Count > 0 && !string.IsNullOrWhiteSpace(result))
                                        {
                                            uC_ParameterDgv.dgv_SequenceRunState.Rows[0].Cells[3].OwningColumn.ReadOnly = false;
                                            uC_ParameterDgv.dgv_SequenceRunState.Rows[0].Cells[4].OwningColumn.ReadOnly = false;
                                        }
                                    }
                                }));
                        });
                    }));
            }
        }
        #region Property
        /// <summary>
        /// 视图名
        /// </summary>
        public string ViewName => GetType().FullName;

        /// <summary>
        /// 视图内容
        /// </summary>
        public object ViewContent => this;

        /// <summary>
        /// 是否用户界面
        /// </summary>
        public bool IsUserView => false;
        /// <summary>
        /// Gets or sets the view title.
        /// </summary>
        /// <value>
        /// The view title.
        /// </value>
        public string ViewTitle { get; set; } = $" {PubLangSer.Lang(Langs.安规管理)} ";
        #endregion

        /// <summary>
        /// Empty body; calling it changes nothing.
        /// </summary>
        public void SetUserPower()
        {
        }

        /// <summary>
        /// Empty body; calling it changes nothing.
        /// </summary>
        public void CloseView()
        {
        }

        #region ValueParam
        /// <summary>
        /// Static, so every instance shares it and the last constructor to run replaces it for all
        /// of them.
        /// </summary>
        static public Func<Dictionary<string, string>> GetSystemInfoFunc;
        /// <summary>
        /// Chooses how OnResolveArrayParamData finds the rows for a register. When true (bulk
        /// reads), it matches by address within the whole group. When false (column-6 cell clicks),
        /// it also requires the row's first-level menu to match that of the block's start address.
        /// </summary>
        bool isReadAllData = false;
        /// <summary>
        /// Compared with CommonHelper.KeyUI; list-data callbacks are decoded only while this key is
        /// the active UI key.
        /// </summary>
        private readonly string thisKeyName = "UC_ParameterSetting";
        /// <summary>
        /// Group name to detail rows for the selected country. On a country switch the lists
        /// themselves are inserted from dicCountryParaInfo, so a Value written through either
        /// dictionary is visible through the other.
        /// </summary>
        ConcurrentDictionary<string, List<ParaDetailInfo>> dicParaDetailInfo = new ConcurrentDictionary<string, List<ParaDetailInfo>>();
        /// <summary>
        /// Models kept at the same positions as the rows in dicParaDetailInfo.
        /// button_CreateCountry_Click pairs the two by index p, so both lists for a group must keep
        /// the same order and length.
        /// </summary>
        ConcurrentDictionary<string, List<ParameterInfoModel>> dicPraAll = new ConcurrentDictionary<string, List<ParameterInfoModel>>();
        /// <summary>
        /// One entry per row of every template table, with Country set to that table's name.
        /// NewMethod uses it to assign parameters to countries, and ExportExcelFile uses it to fill
        /// in the standard values.
        /// </summary>
        List<TempPara> TempStandardParamLst = null;
        /// <summary>
        /// The four group radio buttons, in the order CreateControls creates them. Translate
        /// relabels them by index, and cb_country_SelectedValueChanged clicks index 0 (the "安规参数"
        /// group).
        /// </summary>
        List<RadioButton> listRadiobtn = new List<RadioButton>();

        /// <summary>
        /// Country name, then second-level menu (group), then that group's parameter models.
        /// </summary>
        Dictionary<string, Dictionary<string, List<ParameterInfoModel>>> dicCountryPara = new Dictionary<string, Dictionary<string, List<ParameterInfoModel>>>();
        /// <summary>
        /// Same shape as dicCountryPara, but holding the detail rows that the grid displays.
        /// </summary>
        Dictionary<string, Dictionary<string, List<ParaDetailInfo>>> dicCountryParaInfo = new Dictionary<string, Dictionary<string, List<ParaDetailInfo>>>();
        DataGridViewComboBoxEditingControl dataGridViewComboBox = null;
        /// <summary>
        /// Row that was last put into edit, set in Dgv_SequenceRunState_CellBeginEdit.
        /// EditingControlShowing relies on it to supply the combo's items.
        /// </summary>
        ParaDetailInfo CurrentParaInfo = null;
        /// <summary>
        /// Active group name and the key into dicParaDetailInfo. LoadFile sets it to "安规参数" and
        /// StripButton_Click sets it from the chosen radio. The bulk loops overwrite it per group
        /// and put the previous value back afterwards.
        /// </summary>
        string strDicname = "";
        /// <summary>
        /// Init receives this instance, so every method clears and refills it in place; assigning a
        /// new list to the field would not reach the grid that already holds the old one.
        /// </summary>
        List<ParaDetailInfo> paraDetails = new List<ParaDetailInfo>();
        /// <summary>
        /// Start address of each 125-register block in the current read. OnResolveArrayParamData
        /// compares an incoming block's first address with the last entry to decide when to report
        /// completion.
        /// </summary>
        List<ushort> lstAddressCode = null;
        /// <summary>
        /// Becomes true on the first Load; the Refresh menu does nothing until then.
        /// </summary>
        bool innitial = false;
        /// <summary>
        /// Its StartAddress is "184"; OnResolveArrayParamData sets Value to "1" whenever a received
        /// block begins at that address.
        /// </summary>
        VM_UniformModelMVVMModel vM_UniformModelMVVMModel = new VM_UniformModelMVVMModel() { StartAddress = 184.ToString() };
        /// <summary>
        /// Read-only row of a standard template table: parameter name, owning country (table name),
        /// and the expected, unit, default, max and min texts.
        /// </summary>
        public class TempPara
        {
            public string Name { get; }
            /// <summary>
            /// Arguments follow the template table's columns 0 to 6, with the table name passed as
            /// country (see LoadFile).
            /// </summary>
            public TempPara(string name, string country, string expDefault, string unite = null, string default3 = null, string @default = null, string max = null, string min = null)
            {
                Name = name;
                Country = country;
                ExpDefault = expDefault;
                Unite = unite;
                Default3 = default3;
                Default = @default;
                Max = max;
                Min = min;
            }

            public string Country { get; }
            public string ExpDefault { get; }
            public string Unite { get; }
            public string Default3 { get; }
            public string Default { get; }
            public string Max { get; }
            public string Min { get; }
        }
        #endregion
        #region Click Limiter
        /// <summary>
        /// Interval in milliseconds given to click1LimiterTimer in the Load handler;
        /// click2LimiterTimer uses 10000.
        /// </summary>
        const int ClickInterval = 5000;
        /// <summary>
        /// When either timer elapses, its handler stops it and sets the matching canNClick flag
        /// back to true.
        /// </summary>
        System.Timers.Timer click1LimiterTimer = new System.Timers.Timer();
        System.Timers.Timer click2LimiterTimer = new System.Timers.Timer();
        bool can1Click = true;
        bool can2Click = true;
        #endregion
        #region Initial
        /// <summary>
        /// InitializeComponent has to run first because the next two calls use the designer's
        /// controls, and innitialUI has to follow datagridview_InitialLoad because the grid must
        /// already be initialised before it is filled. An exception is only logged, which leaves
        /// the control partly built.
        /// </summary>
        public UC_ParameterSetting(ShineBus.SerialPortHelper.Device Mydevice, Control control, Func<Dictionary<string, string>> SystemInfoFunc) : base(Mydevice)
        {
            try
            {
                InitializeComponent();
                this.control = control;
                GetSystemInfoFunc = SystemInfoFunc;
                datagridview_InitialLoad(control);
                innitialUI();
                Load += UC_ExperSequence_Load;
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.Error, 1);
            }
        }
        /// <summary>
        /// Lets a caller change settings on the device held by the base class, such as its send
        /// interval.
        /// </summary>
        public void ChangeSendIntervalTime(Action<ShineBus.SerialPortHelper.Device> action)
        {
            action(ShinebusDevice);
        }
        /// <summary>
        /// Runs once, because it unsubscribes itself. It sets a 50 ms send wait on this
        /// downloader's port, marks the control as initialised and configures both click-limit
        /// timers.
        /// </summary>
        private void UC_ExperSequence_Load(object sender, EventArgs e)
        {
            ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].IntervalSendWaitTime = 50;
            Load -= new EventHandler(UC_ExperSequence_Load);
            if (!innitial)
            {
                innitial = true;
            }
            click1LimiterTimer.Interval = ClickInterval;
            click1LimiterTimer.Elapsed += Click1LimiterTimer_Tick;
            click2LimiterTimer.Interval = 10000;
            click2LimiterTimer.Elapsed += Click2LimiterTimer_Tick;
        }
        private void Click1LimiterTimer_Tick(object sender, EventArgs e)
        {
            click1LimiterTimer.Stop();
            can1Click = true;
        }
        private void Click2LimiterTimer_Tick(object sender, EventArgs e)
        {
            click2LimiterTimer.Stop();
            can2Click = true;
        }
        #endregion

        /// <summary>
        /// Reapplies translated texts. typeList must stay in the same order as the radio buttons
        /// made in CreateControls, and each entry must be a Langs member name or Enum.Parse throws.
        /// </summary>
        public override void Translate()
        {
            gb_ConfigList.Text = PubLangSer.Lang(Langs.安规参数);
            Tree_Menu_Ref.Text = PubLangSer.Lang(Langs.刷新);
            Menu_Refreah.Text = PubLangSer.Lang(Langs.刷新);
            Menu_Select.Text = PubLangSer.Lang(Langs.勾选);
            Menu_UnSelect.Text = PubLangSer.Lang(Langs.取消) + PubLangSer.Lang(Langs.勾选);
            Menu_Refreah.Text = PubLangSer.Lang(Langs.刷新);
            Menu_Del.Text = PubLangSer.Lang(Langs.删除) + PubLangSer.Lang(Langs.选中记录);
            Menu_Clone.Text = PubLangSer.Lang(Langs.复制数据);
            Menu_Export.Text = PubLangSer.Lang(Langs.导出);
            Menu_MoreCols.Text = PubLangSer.Lang(Langs.选择列);
            tSMI_State.Text = PubLangSer.Lang(Langs.状态);
            tSMI_ST.Text = PubLangSer.Lang(Langs.开始) + PubLangSer.Lang(Langs.时间);
            tSMI_ET.Text = PubLangSer.Lang(Langs.结束) + PubLangSer.Lang(Langs.时间);
            Menu_DataAnalysis.Text = PubLangSer.Lang(Langs.数据) + PubLangSer.Lang(Langs.解析);
            toolStripLabel1.Text = "   " + PubLangSer.Lang(Langs.查找记录) + ":";
            checkBox_allSelect.Text = PubLangSer.Lang(Langs.全选记录);
            string[] typeList = new string[] { "安规参数", "系统参数", "控制参数", "其他参数" };
            for (int i = 0; i < listRadiobtn.Count(); i++)
                listRadiobtn[i].Text = PubLangSer.Lang((Langs)Enum.Parse(typeof(Langs), typeList[i]));
            if (BtnRead != null)
            {
                BtnRead.Text = PubLangSer.Lang(Langs.读取数据) ?? "";
            }
            button_ReadSafetyParameter.Text = PubLangSer.Lang(Langs.读取安规);
 
        }
        /// <summary>
        /// CreateControls must come first, because LoadFile ends by loading rows into the grid that
        /// those controls belong to.
        /// </summary>
        void innitialUI()
        {
            CreateControls();
            LoadFile();
        }
        #region Load View

        /// <summary>
        /// Adds three ellipse images after the resource image and tells the grid to combine columns
        /// 0 and 6. It then calls Init with four things: the shared list, the result display, the
        /// column builder, the country-refresh callback and a search action. Finally it subscribes
        /// to the downloader's list, single-value and error events and to the grid's edit, click
        /// and combo events.
        /// </summary>
        public void datagridview_InitialLoad(Control control)
        {
            this.control = control;
            ControlCmdData.LoadSetting();

            button_CreateCountry.Text = PubLangSer.Lang(Langs.总览);
            button_del.Text = PubLangSer.Lang(Langs.删除);
            imgLs_SequenceListTree.Images.Add(HelperWin.GetBitmapEllipse(Color.LightGray));
            imgLs_SequenceListTree.Images.Add(HelperWin.GetBitmapEllipse(Color.FromArgb(20, 136, 255)));
            imgLs_SequenceListTree.Images.Add(HelperWin.GetBitmapEllipse(Color.DarkGreen));
            // The grid asks this callback which columns to combine; here they are 0 and 6.
            uC_ParameterDgv.GetCombineColumnFunc += new Func<List<int>>(() => new List<int>() { 0, 6 });
            uC_ParameterDgv.Init(ShinebusDevice, paraDetails, ShowResultStringFunc,
                () => HelperExperSequence.CreateParaCol(uC_ParameterDgv.dgv_SequenceRunState),
               SwitchCountryParameterStandard
               , new Action<List<string>, int>((List<string> s, int index) =>
                {
                    paraDetails.Clear();
                    for (int i = 0; i < s.Count; i++)
                    {
                        string strSearch = s[i].ToString();
                        if (!string.IsNullOrEmpty(strSearch))
                        {
                            List<ParaDetailInfo> paraSearchs = new List<ParaDetailInfo>();
                            // strDicname must be a key of dicParaDetailInfo here, or the indexer
                            // throws.
                            foreach (ParaDetailInfo item in dicParaDetailInfo[strDicname])
                                if (item.ParaName.IndexOf(strSearch) > -1 || item.ParaPropertyName.IndexOf(strSearch) > -1 || item.Addr.IndexOf(strSearch) > -1)
                                        paraSearchs.Add(item);
                                else if (item.ParaName.ToLower().IndexOf(strSearch) > -1)
                                    paraSearchs.Add(item);
                            paraDetails.AddRange(paraSearchs);
                            uC_ParameterDgv.Bl_SequenceRunStates.ResetBindings();
                        }
                    }
                    uC_ParameterDgv.Bl_SequenceRunStates.ResetBindings();
                }));
            uC_ParameterDgv.Downloader.OnReceivedListDataHandler += ResolveReceivedListDataCallback;
            uC_ParameterDgv.Downloader.OnReseiveSingleDataHandler += ResolveReceivedSingleParamDataCallback;
            downloader.OnReceivedErrorHandler += OnSerialErrorCallback;
            uC_ParameterDgv.dgv_SequenceRunState.CellBeginEdit += Dgv_SequenceRunState_CellBeginEdit;
            uC_ParameterDgv.dgv_SequenceRunState.CellClick += Dgv_SequenceRunState_CellClick1;
            uC_ParameterDgv.dgv_SequenceRunState.EditingControlShowing += dgvTableFields_EditingControlShowing;
        }
        /// <summary>
        /// Acts only for the column-4 "dataSource" combo cell, and only when that cell already has
        /// a data source. It swaps in the items of CurrentParaInfo, then removes the handler before
        /// adding it. That way a reused editing control carries the commit handler exactly once.
        /// </summary>
        private void dgvTableFields_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (e.Control is DataGridViewComboBoxEditingControl && uC_ParameterDgv.dgv_SequenceRunState.CurrentCell.ColumnIndex == 4 && uC_ParameterDgv.dgv_SequenceRunState.CurrentCell.RowIndex != -1 && uC_ParameterDgv.dgv_SequenceRunState.CurrentCell.OwningColumn.Name == "dataSource")
            {
                DataGridViewComboBoxCell cell = uC_ParameterDgv.dgv_SequenceRunState.CurrentCell as DataGridViewComboBoxCell;
                if (cell.DataSource != null)
                {
                    cell.DataSource = CurrentParaInfo.DataSources;
                    dataGridViewComboBox = (DataGridViewComboBoxEditingControl)e.Control;
                    dataGridViewComboBox.SelectionChangeCommitted -= new EventHandler(dataGridViewComboBox_SelectionChangeCommitted);
                    dataGridViewComboBox.SelectionChangeCommitted += new EventHandler(dataGridViewComboBox_SelectionChangeCommitted);
                }
            }
        }
        /// <summary>
        /// On a committed choice, the selected item's Content is written into column 4 of the
        /// current row. The matching row in paraDetails gets the item's Index as RTUrange, an empty
        /// Input and the Content as RTUOriginalValue, and then the grid's single write is awaited.
        /// Errors are only logged.
        /// </summary>
        private async void dataGridViewComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            try
            {
                var combo = sender as ComboBox;
                // 获取选中行的索引
                DataGridViewRow row = uC_ParameterDgv.dgv_SequenceRunState.SelectedCells[0].OwningRow;
                ParaDetailInfo selectParaInfo = row.DataBoundItem as ParaDetailInfo;
                // 处理选中项
                uC_ParameterDgv.dgv_SequenceRunState.CurrentRow.Cells[4].Value = ((DataSourceItem)(sender as ComboBox).SelectedItem).Content;
                // The row is found by address, name and ratio together, because the single-value
                // callback also tells rows apart by ratio at some addresses.
                ParaDetailInfo para = paraDetails.Find(o => o.Addr == selectParaInfo.Addr && o.ParaName == selectParaInfo.ParaName && o.Ratio == selectParaInfo.Ratio);
                if (para != null)
                {
                    para.RTUrange = ((sender as ComboBox).SelectedItem as DataSourceItem).Index.ToString();
                    para.Input = "";
                    para.RTUOriginalValue = ((sender as ComboBox).SelectedItem as DataSourceItem).Content;
                }
                await uC_ParameterDgv.setSingleData();
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.Error, 1);
            }
        }

        /// <summary>
        /// Dispatches on the menu item's Tag. "Send" reads one value, "Refresh" refills the list
        /// with the whole active group (undoing a search) and "Set" does nothing. Items without a
        /// string Tag are ignored.
        /// </summary>
        private void RightClick(object sender, EventArgs e)
        {
            var menu = sender as ToolStripMenuItem;
            object item = menu.Tag;
            string tag = item as string;
            if (tag != null)
            {
                switch (tag)
                {
                    case "Send":
                        uC_ParameterDgv.ReadSingleData();
                        break;
                    case "Refresh"://刷新
                        if (innitial && strDicname != "")
                        {
                            paraDetails.Clear();
                            paraDetails.AddRange(dicParaDetailInfo[strDicname ?? ""]);
                            uC_ParameterDgv.Bl_SequenceRunStates.ResetBindings();
                        }
                        break;
                    case "Set"://设置
                        break;


                    default:
                        break;
                }
            }
        }
        #endregion

        /// <summary>
        /// Moves the grid's multi-combo into the selection panel and styles the read button. It
        /// then places one radio per group in pl_totalname, named "TSB_" plus the group name so the
        /// group can be recovered by splitting on '_'. The read button goes after the radios.
        /// </summary>
        private void CreateControls()
        {
            try
            {
                button_ReadSafetyParameter.Text = PubLangSer.Lang(Langs.读取安规);
                uC_ParameterDgv.uC_MultiCombobox1.Dock = DockStyle.Right;
                pl_SelectContent.Controls.Add(uC_ParameterDgv.uC_MultiCombobox1);
                int TBtnLeft = 20;
                BtnRead.Name = "TSB_Read";
                BtnRead.Width = 80;
                BtnRead.Height = 30;
                BtnRead.FlatStyle = FlatStyle.Flat;
                BtnRead.Text = PubLangSer.Lang(Langs.读取数据) ?? "";
                BtnRead.BackColor = Color.FromArgb(20, 136, 255);
                BtnRead.ForeColor = Color.White;
                BtnRead.Font = new Font("微软雅黑", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
                // Each radio is 100 wide and starts 100 to the right of the previous one, so the
                // four land at x = 20, 120, 220 and 320, and BtnRead then lands at x = 420.
                foreach (var item in new string[] { "安规参数", "系统参数", "控制参数", "其他参数" })
                {
                    RadioButton TScb = new RadioButton();
                    TScb.Name = "TSB_" + item;
                    TScb.Width = 56;
                    TScb.Text = PubLangSer.Lang((Langs)Enum.Parse(typeof(Langs), item));
                    listRadiobtn.Add(TScb);
                    if (item == "安规参数")
                    {
                        TScb.Checked = true;
                    }

                    TScb.Location = new System.Drawing.Point(TBtnLeft, 5);
                    TScb.Width = 100;
                    TScb.Click += new EventHandler(StripButton_Click);
                    pl_totalname.Controls.Add(TScb);
                    TBtnLeft += 100;
                }

                // Whenever the shared cancellation stream emits, the running read task is stopped
                // and the status label is cleared on the UI thread.
                Renrano.Shinebus.Helper.ShinebusHelperMainUI.CancellationTriggerAfterSelect.Subscribe(_ =>
                {
                    BtnRead.StopTask();
                    HelperWin.UpdateUI(this, () =>
                    {
                        Satus.Text = "";
                    });
                });
                // Starting the task button runs a full read of the active group; the token passed
                // in is not used, and OneClickReadAllFunction checks the button's own token source
                // instead.
                BtnRead.TaskStarted += async (CancellationToken cancellationToken) =>
                {
                    await StartReadButton();
                };
                // The safety-read button reads every group of the current country in turn.
                button_ReadSafetyParameter.Click += (object s, EventArgs e) =>
                {
                    button_ReadSafetyParameter_Click(button_ReadSafetyParameter, new EventArgs());
                };
                BtnRead.Location = new System.Drawing.Point(TBtnLeft, 0);
                pl_totalname.Controls.Add(BtnRead);
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.Error, 1);
            }
        }

        /// <summary>
        /// Reads the active group. It drains the port's send queue, sorts the group by numeric
        /// address and blanks each Value and RegisterValue. It then builds the block start list,
        /// opens the port if needed, posts a status and reads each block in bulk mode.
        /// </summary>
        private async Task StartReadButton()
        {
            try
            {
                // Clear is called repeatedly until getCount reports zero, so no older queued
                // requests remain ahead of this read.
                while (ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].getCount() > 0)
                    ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].Clear();
                // int.Parse throws on a non-numeric address; the catch below turns that into the
                // read-error status.
                List<ParaDetailInfo> paraAlls = dicParaDetailInfo[strDicname].OrderBy(o=>int.Parse(o.Addr)).ToList();
                if (lstAddressCode != null)
                    lstAddressCode.Clear();
                else
                    lstAddressCode = new List<ushort>();
                if (paraAlls != null && paraAlls.Count > 0)
                {
                    // The first address starts a block, and a later address starts a new one once
                    // it is 125 or more past the current block's start. Sorted addresses 0, 50,
                    // 124, 125, 300 and 310 give starts 0, 125 and 300. Each request reads 125
                    // registers, so these cover 0–124, 125–249 and 300–424.
                    int preitem = 0;
                    for (int i = 0; i < paraAlls.Count; i++)
                    {
                        ushort item = ushort.Parse(paraAlls[i].Addr);
                        paraAlls[i].Value = "";
                        paraAlls[i].RegisterValue = "";
                        if (i == 0)
                        {
                            lstAddressCode.Add(item);
                        }
                        else
                        {
                            if (item - preitem >= 125)
                                lstAddressCode.Add(item);
                        }
                        // preitem holds the start of the latest block, not the previous address,
                        // so the gap is always measured from the block start.
                        if (lstAddressCode.Count > 0)
                            preitem = lstAddressCode[lstAddressCode.Count - 1];
                    }
                }
                if (!uC_ParameterDgv.Devicer.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)
                    uC_ParameterDgv.Devicer.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.openSerial();
                if(!uC_ParameterDgv.Devicer.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)
                    WriteReadResultString = "         " + PubLangSer.Lang((Langs)Enum.Parse(typeof(Langs), strDicname)) + " 读取错误!";
                else
                    WriteReadResultString = "         " + PubLangSer.Lang((Langs)Enum.Parse(typeof(Langs), strDicname)) + " " + PubLangSer.Lang(Langs.读取中) + "...";
                isReadAllData = true;
                if (lstAddressCode != null && lstAddressCode.Count > 0)
                {
                    await OneClickReadAllFunction(lstAddressCode);
                    // Only reached when at least one block was requested.
                    BtnRead.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                WriteReadResultString = "         " + PubLangSer.Lang((Langs)Enum.Parse(typeof(Langs), strDicname)) + " 读取错误!";
                DuiHelperLog.WriteErrorLog(ex, LogType.Error, 1);
            }
        }

        #region Read Write
        /// <summary>
        /// Resolves the received list data callback.
        /// </summary>
        /// <param name="serialPortSendModel">The object.</param>
        /// <param name="listData">The list data.</param>
        /// <param name="FirstAddress">The addr.</param>
        /// <param name="arg3">The dic.</param>
        /// <param name="arg4">if set to <c>true</c> [arg4].</param>
        /// <param name="FuncCode">The function code.</param>
        private void ResolveReceivedListDataCallback(ShineBus.SerialPortHelper.ServerSerialPort.SerialPortSendModel serialPortSendModel, List<int> listData, ushort FirstAddress, string arg3, bool arg4, string FuncCode)
        {
            try
            {
                if (CommonHelper.KeyUI == thisKeyName)
                {
                    if (listData.Count > 0)
                    {
                        OnResolveArrayParamData(listData, FirstAddress, arg3);
                        if (this.IsHandleCreated)
                            this.BeginInvoke(new Action(() =>
                            {
                                uC_ParameterDgv.Bl_SequenceRunStates.ResetBindings();
                            }));
                    }
                    else
                    {
                        System.Diagnostics.Debug.WriteLine($"没有解析数据");
                    }
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.Error, 1);
            }
        }

        /// <summary>
        /// Resolves the received single param data callback.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ShineBus.Common.AllEvent.SendEventArgs" /> instance containing the event data.</param>
        private void ResolveReceivedSingleParamDataCallback(object sender, ShineBus.Common.AllEvent.SendEventArgs e)
        {
            try
            {
                List<ParaDetailInfo> paraDetailInfos = null;
                if (e.Sender.Name == "1" || e.Sender.Name == "89")
                    paraDetailInfos = paraDetails.FindAll(o => o.Addr == e.Sender.Name && o.Ratio == e.Sender.Ratio);
                else
                    paraDetailInfos = paraDetails.FindAll(o => o.Addr == e.Sender.Name);
                for (int i = 0; i < paraDetailInfos.Count; i++)
                {
                    ParaDetailInfo para = paraDetailInfos[i];
                    // Function code 6 is the Modbus single-register write. The result text is
                    // shown once per matched parameter.
                    if (e.Sender.Function == 6)//write
                    {
                        if (e.Sender.Flag?.Contains("Unsucceed") == true)
                            WriteReadResultString = "         写入错误!";
                        else
                            WriteReadResultString =  "         " + PubLangSer.Lang(Langs.写入成功) + "!";
                    }
                    if (para != null)
                    {
                        // A read reply for address 1 or 89 carrying either of these two flags is
                        // skipped completely, so neither the value nor the result text changes.
                        if ((e.Sender.Name == "1" || e.Sender.Name == "89") && (e.Sender.Flag == "Read succeed" || e.Sender.Flag == "Read Unsucceed")) continue;
                        para.Value = e.Sender.Content;
                        if (e.Sender.Flag.Contains("Unsucceed"))
                        {
                            para.Value = para.Value;
                        }
                        else
                        {
                            para.Value = e.Sender.Content;
                            if (para.DataSources != null)
                            {
                                para.Input = e.Sender.Content;
                                if (this.IsHandleCreated)
                                    this.BeginInvoke(new Action(() =>
                                    {
                                        ShowResultStringFunc(e.Sender.Flag);
                                        // Resets the row at CurrentRowIndex, which
                                        // Dgv_SequenceRunState_CellBeginEdit sets to the row last
                                        // put into edit.
                                        uC_ParameterDgv.Bl_SequenceRunStates.ResetItem(uC_ParameterDgv.CurrentRowIndex);
                                    }));
                            }
                            else
                                ShowResultStringFunc(e.Sender.Flag);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.Error, 1);
            }
        }

        /// <summary>
        /// Shows the port's error text (empty for null) and raises the shared after-receive
        /// message.
        /// </summary>
        private void OnSerialErrorCallback(ShineBus.SerialPortHelper.ServerSerialPort.SerialPortSendModel serialPortSendModel, string obj)
        {
            WriteReadResultString = obj ?? "";
            Renrano.Component.Cls.HelpAction.OnReceiveDataAfterShowString?.Invoke(PubLangSer.Lang(Langs.扫码失败) + "!");
            System.Diagnostics.Debug.WriteLine($"{PubLangSer.Lang(Langs.扫码失败)}!");
        }

        /// <summary>
        /// Divides the register by ratio, and if that leaves more than two decimals it reformats to
        /// one, except when ratio prints as "0.05". So 1234 with ratio 10 gives "123.4", and 1234
        /// with ratio 1000 gives "1.234", which becomes "1.2". Ratios 20 and 50 multiply instead.
        /// At addresses 178, 144 and 335, 150 × 20 / 1000 gives "3.000"; elsewhere 150 × 20 gives
        /// "3000". The same text is returned and written to the out parameter.
        /// </summary>
        private string readResolveA(out string texbox, ushort addr, double ratio, ushort data)
        {
            texbox = (Convert.ToDouble(data) / ratio).ToString();
            int indexTexBox = texbox.IndexOf(".");
            if (indexTexBox < 0)
            {
                indexTexBox = texbox.Length;
            }
            // Counts the digits after the point; with no point, indexTexBox is the length and the
            // count is -1, so no reformatting happens.
            int widchng = texbox.Length - indexTexBox - 1;
            if (widchng > 2 && ratio.ToString() != "0.05")
            {
                texbox = (Convert.ToDouble(data) / ratio).ToString("#0.0");
            }
            if (ratio == 20 || ratio == 50)
            {
                if (addr == 178 || addr == 144 || addr == 335)
                {
                    double div = 1 * 1000;
                    texbox = ((Convert.ToDouble(data) * ratio) / div).ToString("#0.000");
                }
                else
                    texbox = ((Convert.ToDouble(data) * ratio)).ToString("#0");
            }
            return texbox;
        }
        /// <summary>
        /// Decodes one received block. Register i belongs to address firstadd + i. Every row at
        /// that address gets the raw value and a decoded Value chosen by its ParaDataType. The
        /// method returns true once a non-empty block for a named group has been processed, and
        /// false for empty input or any exception.
        /// </summary>
        private bool OnResolveArrayParamData(List<int> redata, ushort firstadd, string str)
        {
            bool res = false;
            try
            {
                // Marks vM_UniformModelMVVMModel whenever a block starting at address 184 arrives.
                if (vM_UniformModelMVVMModel.StartAddress == firstadd.ToString())
                    vM_UniformModelMVVMModel.Value = "1";
                if (!string.IsNullOrEmpty(str) && redata.Count > 0)
                {
                    string secname = "";
                    for (int i = 0; i < redata.Count; i++)
                    {
                        List<ParaDetailInfo> lst = null;

                        if (!isReadAllData)
                        {
                            // In single-menu mode the block's start address must exist in
                            // dicPraAll[str], since First throws otherwise. Its first-level menu
                            // then restricts which rows at each address are filled.
                            ParameterInfoModel firstAddItem = dicPraAll[str].First(o => o.Addr == firstadd.ToString());
                            // str is the group name sent with the request, so a reply is decoded
                            // against the group that asked for it even if strDicname has changed
                            // since.
                            lst = dicParaDetailInfo[str].FindAll(o => o.Addr.Trim() == (i + firstadd).ToString().Trim() && o.FirstMenuCn == firstAddItem.FirstLevelMenu);
                            secname = firstAddItem.FirstLevelMenu;
                        }
                        else
                        {
                            lst = dicParaDetailInfo[str].FindAll(o => o.Addr.Trim() == (i + firstadd).ToString().Trim());
                            secname = strDicname;
                        }
                        if (lst == null)
                            continue;
                        for (int s = 0; s < lst.Count; s++)
                        {
                            // Stores the raw unsigned register as text first; only the bit type
                            // replaces it afterwards.
                            lst[s].RegisterValue = ((ushort)redata[i]).ToString();
                            {
                                // Casting to ushort keeps the low 16 bits of the received int, so
                                // the decoders below always see a value from 0 to 65535.
                                ushort data = (ushort)redata[i];
                                string readAnalysis = "";
                                switch (lst[s].ParaDataType)
                                {
                                    // The row's Ratio, cast to int, is passed to the bit helper,
                                    // and the helper's text replaces RegisterValue and becomes
                                    // Value.
                                    case ReadType.位数据:
                                        DuiHelperModbusProtocol.IntToSingleBit(out readAnalysis, (int)lst[s].Ratio, data);
                                        lst[s].RegisterValue = readAnalysis;
                                        break;
                                    case ReadType.低八位:
                                        readAnalysis = DuiHelperModbusProtocol.IntToLowBit8(lst[s].Ratio, data);
                                        break;
                                    case ReadType.高八位:
                                        readAnalysis = DuiHelperModbusProtocol.IntToHighBit8(lst[s].Ratio, data);
                                        break;
                                    case ReadType.十六位无符号数据:
                                        DuiHelperModbusProtocol.IntTo16Int(out readAnalysis, lst[s].Ratio, data, false);
                                        break;
                                        // When Signed is "1", the register is reinterpreted as a
                                        // short before formatting with the same rules as
                                        // readResolveA; 65526 with ratio 10 becomes -10 / 10 =
                                        // "-1". Otherwise it is formatted unsigned.
                                        case ReadType.十六位有符号数据:
                                        if (lst[s].Signed != null && lst[s].Signed.Trim() == "1")
                                        {
                                            Func<ushort, double, short, string> readResolveASigned = (addr, ratio, data) =>
                                            {
                                                string texbox;
                                                texbox = (Convert.ToDouble(data) / ratio).ToString();
                                                int indexTexBox = texbox.IndexOf(".");
                                                if (indexTexBox < 0)
                                                {
                                                    indexTexBox = texbox.Length;
                                                }
                                                int widchng = texbox.Length - indexTexBox - 1;
                                                if (widchng > 2 && ratio.ToString() != "0.05")
                                                {
                                                    texbox = (Convert.ToDouble(data) / ratio).ToString("#0.0");
                                                }
                                                if (ratio == 20 || ratio == 50)
                                                {
                                                    if (addr == 178 || addr == 144 || addr == 335)
                                                    {
                                                        double div = 1 * 1000;
                                                        texbox = ((Convert.ToDouble(data)*ratio)/ div).ToString("#0.000");
                                                    }
                                                    else
                                                        texbox = ((Convert.ToDouble(data)*ratio)).ToString("#0");
                                                }
                                                return texbox;
                                            };
                                            readAnalysis = readResolveASigned(Convert.ToUInt16(lst[s].Addr), lst[s].Ratio, (short)data);
                                        }
                                        else
                                        {
                                            readResolveA(out readAnalysis, Convert.ToUInt16(lst[s].Addr), lst[s].Ratio, data);
                                        }
                                        // PadLeft only widens and never truncates, so 300 gives
                                        // "100101100" with nine digits.
                                        if (lst[s].Addr == "1")
                                        {
                                            // Formats the raw register as binary, padded to 8
                                            // digits; 5 gives 00000101.
                                            readAnalysis = Convert.ToString((int)data, 2).PadLeft(8, '0');
                                        }
                                        // Ratio 2000 shows the reciprocal form Ratio / data; a
                                        // register of 40 gives "50".
                                        if (lst[s].Ratio == 2000)
                                        {
                                            readAnalysis = Convert.ToString(lst[s].Ratio / data);
                                        }
                                        // Ratio 20 rows are decoded again as unsigned, which
                                        // replaces the signed result from above.
                                        if (lst[s].Ratio == 20)
                                        {
                                            readResolveA(out readAnalysis, Convert.ToUInt16(lst[s].Addr), lst[s].Ratio, data);
                                        }
                                        // Addresses 544 to 546 are likewise re-decoded as
                                        // unsigned, whatever their Signed flag.
                                        if (lst[s].Addr == "544"|| lst[s].Addr == "545" || lst[s].Addr == "546")
                                        {
                                            readResolveA(out readAnalysis, Convert.ToUInt16(lst[s].Addr), lst[s].Ratio, data);
                                        }
                                        // Address 137 combines this register (low) with the next
                                        // one (high) through TwoUShortToInt and divides by 10.
                                        // Address 138 therefore has to be inside the same block.
                                        if (lst[s].Addr == "137")
                                        {
                                            ushort dataLow = (ushort)redata[i];
                                            ushort dataHigh = (ushort)redata[i + 1];
                                            readAnalysis =(DuiHelperModbusProtocol.TwoUShortToInt(dataHigh, dataLow)/10.0).ToString();
                                        }
                                        break;
                                    // Address 5, and any row whose name contains "PF", is offset
                                    // by 10000 and scaled by 10000. So 19000 gives "0.9" and 1000
                                    // gives "-0.9". Other rows show the raw number.
                                    case ReadType.功率因数:
                                        string result = "";
                                        if (Convert.ToInt16(lst[s].Addr) == 5)
                                            result = ((Convert.ToDouble(data) - 10000) / 10000).ToString();
                                        else if (lst[s].ParaName.Contains("PF"))
                                        {
                                            result = ((Convert.ToDouble(data) - 10000) / 10000).ToString();
                                        }
                                        else
                                            result = Convert.ToDouble(data).ToString();
                                        readAnalysis = result;
                                        break;
                                    // Scales data / ratio by 65536 (1 << 16); data 3 with ratio 2
                                    // gives 98304.
                                    case ReadType.CEI021:
                                        Func<double, int, string> computeCEI021ParaInAymmetric = (ratio, data) =>
                                        {
                                            return (Convert.ToDouble(data) / ratio * (1 << 16)).ToString();
                                        };

                                        readAnalysis = computeCEI021ParaInAymmetric(lst[s].Ratio, data);
                                        break;
                                    // Only the register at address 45 is decoded, as "Y-M-D h:m:s"
                                    // from it and the next five registers. Any other RTC row keeps
                                    // an empty readAnalysis, so its Value becomes empty.
                                    case ReadType.RTC时间:
                                        if (i + firstadd == 45)//RTC时间
                                        {
                                            readAnalysis = $"{data}-{redata[i + 1]}-{redata[i + 2]} {redata[i + 3]}:{redata[i + 4]}:{redata[i + 5]}";
                                        }
                                        break;
                                    default:
                                        break;
                                }
                                // Every matched row is overwritten, including rows whose type
                                // produced no text; they end up with an empty Value.
                                lst[s].RTUOriginalValue = "";
                                lst[s].Value = readAnalysis;
                                // Rows whose CN contains "TranslateS" are divided by 1000, so
                                // "2500" becomes "2.5". int.Parse throws on text with a decimal
                                // point, and the catch then returns false.
                                if (lst[s].CN!=null && lst[s].CN.Trim().Contains("TranslateS"))
                                {
                                    int TranslateShutdown = int.Parse(lst[s].Value);
                                    double res2 = TranslateShutdown / 1000.0;
                                    lst[s].Value = res2.ToString();
                                }
                            }
                        }

                    }
                    res = true;
                    if (lstAddressCode != null)
                    {
                        // Completion is reported when the block's first address equals the last
                        // start in lstAddressCode, which is the list of whichever read built it
                        // most recently.
                        if (firstadd == lstAddressCode[lstAddressCode.Count - 1])
                        {
                            WriteReadResultString = "         " + PubLangSer.Lang(Langs.读取完成) + "!";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.Error, 1);
                return false;
            }
            return res;
        }
        #endregion

        /// <summary>
        /// 一键读取功能
        /// </summary>
        /// <param name="firstCode"></param>
        private async Task OneClickReadAllFunction(List<ushort> firstCode)
        {
            // Sends one request per block start, in order. Each request is function 3 to
            // CommonHelper.Address for 125 registers, tagged with strDicname. It then waits up to
            // 2000 ms for 255 bytes. That is the Modbus RTU reply length for 125 registers:
            // address, function and byte count, then 250 data bytes, then a 2-byte CRC. A missing
            // reply only posts an error, and the next block is still read.
            for (int i = 0; i < firstCode.Count; i++)
            {
                try
                {
                    // A cancelled button token throws here, and the bare catch ends the whole loop
                    // without any status message.
                    BtnRead._cancellationTokenSource?.Token.ThrowIfCancellationRequested();
                    if (!uC_ParameterDgv.Downloader.deviceShinebus.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)
                    {
                        uC_ParameterDgv.Downloader.deviceShinebus.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.openSerial();
                    }
                    uC_ParameterDgv.Downloader.ReadArrayRegisterData(3, CommonHelper.Address, firstCode[i], strDicname, 125);
                    var response = await WaitForResponseAsync(255, 2000);
                    if (!response.Item1)
                    {
                        WriteReadResultString = "         " + PubLangSer.Lang((Langs)Enum.Parse(typeof(Langs), strDicname)) + " 读取错误!";
                    }
                }
                catch
                {
                    break;
                }
            }
        }

        #region DGV相关事件操作
        /// <summary>
        /// Sets IsRead on every parameter of every group. It restores strDicname afterwards and
        /// clears lstAddressCode. ushort.Parse throws on a bad address.
        /// </summary>
        private void checkBox_allSelectPrint_CheckedChanged(object sender, EventArgs e)
        {
            // Remembers the active group, since the loop points strDicname at each group in turn.
            string curDicname = strDicname;
            foreach (KeyValuePair<string, List<ParaDetailInfo>> item in dicParaDetailInfo)
            {
                string key = item.Key;
                strDicname = key;
                List<ParaDetailInfo> paraAlls = item.Value.OrderBy(o => int.Parse(o.Addr)).ToList();
                if (lstAddressCode != null)
                    lstAddressCode.Clear();
                else
                    lstAddressCode = new List<ushort>();
                if (paraAlls != null && paraAlls.Count > 0)
                {
                    for (int i = 0; i < paraAlls.Count; i++)
                    {
                        ushort item1 = ushort.Parse(paraAlls[i].Addr);
                        paraAlls[i].IsRead = checkBox_allSelect.Checked;
                    }
                }
                // Refreshes the binding once per group, because the visible list may hold rows
                // from any of them.
                uC_ParameterDgv.Bl_SequenceRunStates.ResetBindings();
            }
            strDicname = curDicname;
        }
        /// <summary>
        /// 导出安规文件
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void 导出文档PDFToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Closes the port if it is open, then collects the checked (IsRead) rows from every
            // group. With none checked it only shows a message. Otherwise it groups the rows by
            // ParaPropertyName and writes one four-column table per group to a timestamped PDF on
            // the desktop.
            try
            {
                if (uC_ParameterDgv.Downloader.deviceShinebus.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)
                    uC_ParameterDgv.Downloader.deviceShinebus.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.closeSerial();
                List<ParaDetailInfo> list = new List<ParaDetailInfo>();
                foreach (var item in dicParaDetailInfo)
                {
                    List<ParaDetailInfo> lst = item.Value.FindAll(o => o.IsRead);
                    list.AddRange(lst);
                }
                if (list.Count == 0)
                    ShinebusHelpWin.ShowMessage("请先选择需要导出的安规");
                if (list.Count > 0)
                {
                    List<IGrouping<FuncActionEqualityComparer<string>, ParaDetailInfo>> dataGroups = list.GroupBy(x => new FuncActionEqualityComparer<string>(x.ParaPropertyName)).ToList();
                    // Each table title is taken from the key comparer's ToString, after the last
                    // '=' and without '}'.
                    List<string> lstName = dataGroups.Select(o => o.Key.ToString().Split('=').Last().Replace("}", "")).ToList();
                    List<Dictionary<int, List<string>>> datas = new List<Dictionary<int, List<string>>>();

                    string folderPath = System.Environment.GetFolderPath(Environment.SpecialFolder.Desktop); // 获取桌面文件夹路径
                    string fileName = Path.Combine(folderPath, $"参数信息一键导出" + "_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".pdf"); // 添加PDF扩展名
                    for (int i = 0; i < dataGroups.Count; i++)
                    {
                        var dataGroup = dataGroups[i];
                        datas.Add(new Dictionary<int, List<string>>());
                        // Joining with commas and splitting again flattens each row into name and
                        // value+unit cells. Rows ("A","1","V") and ("B","2","") give A, 1V, B, 2.
                        // A comma inside a name or value adds extra cells and shifts the ones
                        // after it.
                        List<string> lstValueAndUnit = string.Join(",", dataGroup.Select(x => x.ParaName + "," + x.Value + x.Unite)).Split(',').ToList();
                        datas[datas.Count - 1].Add(1, PDFControler.PadListToMultipleOfFour(lstValueAndUnit));
                    }
                    PDFControler.GeneratePDFWithTables("参数信息", fileName, datas, lstName, 4, null);
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.Error, 1);
            }
        }

        /// <summary>
        /// Reads every group of the selected country, one after another on a pool thread.
        /// strDicname is switched to each group so the requests carry its name, and the finally
        /// block puts the original group back.
        /// </summary>
        private async void button_ReadSafetyParameter_Click(object sender, EventArgs e)
        {
            string curDicname = strDicname;
            try
            {
                while (ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].getCount() > 0)
                    ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].Clear();
                // Task.Run keeps the UI thread free. Status updates still reach the UI through the
                // WriteReadResultString setter, which marshals with BeginInvoke.
                await Task.Run(async () =>
                {
                    foreach (KeyValuePair<string, List<ParaDetailInfo>> itemDic in dicParaDetailInfo)
                    {
                        string DicName = itemDic.Key;
                        strDicname = DicName;
                        List<ParaDetailInfo> paraAlls = itemDic.Value.OrderBy(o => int.Parse(o.Addr)).ToList();
                        if (lstAddressCode != null)
                            lstAddressCode.Clear();
                        else
                            lstAddressCode = new List<ushort>();
                        if (paraAlls != null && paraAlls.Count > 0)
                        {
                            int preitem = 0;
                            for (int i = 0; i < paraAlls.Count; i++)
                            {
                                ushort item = ushort.Parse(paraAlls[i].Addr);
                                paraAlls[i].Value = "";
                                paraAlls[i].RegisterValue = "";
                                if (i == 0)
                                {
                                    lstAddressCode.Add(item);
                                }
                                else
                                {
                                    if (item - preitem >= 125)
                                        lstAddressCode.Add(item);
                                }
                                if (lstAddressCode.Count > 0)
                                    preitem = lstAddressCode[lstAddressCode.Count - 1];
                            }
                        }
                        if (!uC_ParameterDgv.Devicer.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)
                            uC_ParameterDgv.Devicer.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.openSerial();
                        if (!uC_ParameterDgv.Devicer.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)
                            WriteReadResultString = "         " + PubLangSer.Lang((Langs)Enum.Parse(typeof(Langs), strDicname)) + " 读取错误!";
                        else
                            WriteReadResultString = "         " + PubLangSer.Lang((Langs)Enum.Parse(typeof(Langs), strDicname)) + " " + PubLangSer.Lang(Langs.读取中) + "...";
                        // Bulk mode makes OnResolveArrayParamData match rows by address across the
                        // whole group.
                        isReadAllData = true;
                        if (lstAddressCode != null && lstAddressCode.Count > 0)
                        {
                            await OneClickReadAllFunction(lstAddressCode);
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                WriteReadResultString = "         " + PubLangSer.Lang((Langs)Enum.Parse(typeof(Langs), strDicname)) + " 读取错误!";
                DuiHelperLog.WriteErrorLog(ex, LogType.Error, 1);
            }
            finally
            {
                strDicname = curDicname;
            }
        }

        /// <summary>
        /// A click in column 6 reads only the parameters that share the clicked row's first-level
        /// menu, in the group of the checked radio. Block starts come only from addresses that also
        /// have a row in paraDetails, so a search that filters the list also narrows the read.
        /// </summary>
        private async void Dgv_SequenceRunState_CellClick1(object sender, DataGridViewCellEventArgs e)
        {

            try
            {

                if (e.RowIndex >= 0)
                {
                    //MODE命令读取
                    if (e.ColumnIndex == 6)
                    {
                        isReadAllData = false;
                        ParaDetailInfo paraInfo = uC_ParameterDgv.dgv_SequenceRunState.Rows[e.RowIndex].DataBoundItem as ParaDetailInfo;
                        var listControl = listRadiobtn.FirstOrDefault(o => o.Checked);
                        if (listControl == null) return;
                        // Recovers the group from the radio name, so "TSB_安规参数" gives "安规参数",
                        // which must be a key of dicPraAll.
                        string str = listControl.Name.Split('_')[1];
                        if (listControl != null && (!string.IsNullOrEmpty(str)))
                        {
                            List<ParameterInfoModel> paraAlls;
                            string secname = paraInfo.FirstMenuCn;
                            paraAlls = dicPraAll[str].FindAll(o => o.FirstLevelMenu == secname).OrderBy(o => int.Parse(o.Addr)).ToList();
                            if (!uC_ParameterDgv.Devicer.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)
                                WriteReadResultString = "         读取错误!";
                            else
                                WriteReadResultString = "         " + PubLangSer.Lang(Langs.读取中) + "...";
                            lstAddressCode = new List<ushort>();
                            if (paraAlls != null && paraAlls.Count > 0)
                            {
                                int preitem = 0;
                                for (int i = 0; i < paraAlls.Count; i++)
                                {
                                    ushort item = ushort.Parse(paraAlls[i].Addr);
                                    // A model counts only if paraDetails holds a row with the same
                                    // address and name. Those rows are blanked before the read.
                                    ParaDetailInfo lst = paraDetails.Find(o => o.Addr == paraAlls[i].Addr && o.ParaName == paraAlls[i].Paraname);
                                    if (lst != null)
                                    {
                                        lst.Value = "";
                                        lst.RegisterValue = "";
                                        // Testing Count == 0 lets the first address that has a
                                        // visible row open the first block even when earlier
                                        // models had none.
                                        if (i == 0 || lstAddressCode.Count == 0)
                                        {
                                            lstAddressCode.Add(item);
                                        }
                                        else
                                        {
                                            if (item - preitem >= 125)
                                                lstAddressCode.Add(item);
                                        }
                                    }
                                    if (lstAddressCode.Count > 0)
                                        preitem = lstAddressCode[lstAddressCode.Count - 1];
                                }
                            }

                            if (lstAddressCode != null && lstAddressCode.Count > 0)
                            {
                                await OneClickReadAllFunction(lstAddressCode);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WriteReadResultString = "         " + PubLangSer.Lang((Langs)Enum.Parse(typeof(Langs), strDicname)) + " 读取错误!";
                DuiHelperLog.WriteErrorLog(ex, LogType.Error, 1);
            }
        }
        #endregion

        #region 搜索功能
        /// <summary>
        /// 关键词搜索
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SearchBtnClick(object sender, EventArgs e)
        {
            // Rebuilds the list from the active group using the same matching rules as the grid's
            // search action. Empty search text leaves the list empty; the Refresh menu or a group
            // button fills it again.
            paraDetails.Clear();
            string strSearch = tstxt_searchContent.Text.Trim();
            if (!string.IsNullOrEmpty(strSearch))
            {
                List<ParaDetailInfo> paraSearchs = new List<ParaDetailInfo>();
                foreach (ParaDetailInfo item in dicParaDetailInfo[strDicname])
                    if (item.ParaName.IndexOf(strSearch) > -1 || item.ParaPropertyName.IndexOf(strSearch) > -1 || item.Addr.IndexOf(strSearch) > -1)
                        paraSearchs.Add(item);
                    else if (item.ParaName.ToLower().IndexOf(strSearch) > -1)
                        paraSearchs.Add(item);
                paraDetails.Clear();
                paraDetails.AddRange(paraSearchs);
                uC_ParameterDgv.Bl_SequenceRunStates.ResetBindings();
            }
            uC_ParameterDgv.Bl_SequenceRunStates.ResetBindings();
        }
        /// <summary>
        /// Runs the same filter on every change of the search box, so the grid follows the typing.
        /// </summary>
        private void SearchTextChange(object sender, EventArgs e)
        {
            paraDetails.Clear();
            string strSearch = tstxt_searchContent.Text.Trim();
            if (!string.IsNullOrEmpty(strSearch))
            {
                List<ParaDetailInfo> paraSearchs = new List<ParaDetailInfo>();
                foreach (ParaDetailInfo item in dicParaDetailInfo[strDicname])
                    if (item.ParaName.IndexOf(strSearch) > -1 || item.ParaPropertyName.IndexOf(strSearch) > -1 || item.Addr.IndexOf(strSearch) > -1)
                        paraSearchs.Add(item);
                    else if (item.ParaName.ToLower().IndexOf(strSearch) > -1)
                        paraSearchs.Add(item);
                paraDetails.Clear();
                paraDetails.AddRange(paraSearchs);
                uC_ParameterDgv.Bl_SequenceRunStates.ResetBindings();
            }
            uC_ParameterDgv.Bl_SequenceRunStates.ResetBindings();
        }


        #endregion
        /// <summary>
        /// Runs on the UI thread. The text turns red when it contains "Unsucceed" and blue
        /// otherwise, and obj must not be null.
        /// </summary>
        private void ShowResultStringFunc(String obj)
        {
            if (this.IsHandleCreated)
                this.BeginInvoke(new Action(() =>
                {
                    if (obj.Contains("Unsucceed"))
                    {
                        toolStripTextBoxCMD.ForeColor = Color.Red;
                    }
                    else
                        toolStripTextBoxCMD.ForeColor = Color.Blue;
                    toolStripTextBoxCMD.Text = "结果 :  "+obj;
                }));
        }
        #region 右键菜单

        /// <summary>
        /// Exports every group of the selected country. For "无" it writes a plain name, value and
        /// unit CSV to the desktop. For other countries, the rows matching that country's template
        /// entries are written to a temporary CSV, copied into the Config example.xlsx, saved as a
        /// workbook on the desktop, given formulas, and the CSV is then deleted.
        /// </summary>
        private void ExportExcelFile(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(cb_country.Text))
            {
                string countryName = cb_country.Text;
                List<ParaDetailInfo> lst = new List<ParaDetailInfo>();
                DataTable dtResult = new DataTable();
                foreach (var item in dicCountryParaInfo[cb_country.Text])
                {
                    if (item.Value.Count > 0)
                        lst.AddRange(item.Value.ToList());
                }
                if(countryName == "无")
                {
                    StringBuilder csv = new StringBuilder();
                    csv.AppendLine("参数名称,实际值,单位");
                    lst.ForEach(o =>
                    {
                        csv.AppendLine($"{o.ParaName},{o.Value},{o.Unite}");
                    });
                    // The file name uses the year followed by five digits of fractional seconds.
                    string fileName = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + $"\\参数信息一键导出" + DateTime.Now.ToString("yyyyfffff") + ".csv";
                    DuiHelperFile.WriteBatFile(fileName, csv.ToString());
                    ShinebusHelpWin.ShowMessage("参数信息一键导出成功!");
                }
                else
                {
                    if (lst.Count > 0)
                    {
                        dtResult = DuiHelperConvert.ListObjectToDataTable(lst);
                        string title = "参数名称,实际值,单位,标准值(三相),标准值(单相),Max,Min,结果";
                        dtResult.Columns.Add(new DataColumn());
                        var TempStandardParams = TempStandardParamLst.FindAll(o => o.Country == countryName);

                        var dtTemp = dtResult.Clone();
                        var joinedItems = lst;
                        List<ParaDetailInfo> ss = new List<ParaDetailInfo>();

                        
                        if (joinedItems != null)
                        {
                            int m;
                            // Rows follow the template's order, and each template entry adds the
                            // first row whose trimmed name equals it. A name listed twice in the
                            // template therefore adds the same row twice.
                            for (m = 0; m < TempStandardParams.Count; m++)
                            {
                                TempPara templateParam = TempStandardParams[m];
                                var item = joinedItems.FirstOrDefault(o => o.ParaName.Trim() == templateParam.Name);
                                if (item != null)
                                    ss.Add(item);
                            }
                        }
                        dtTemp = DuiHelperConvert.ListObjectToDataTable(ss);
                        for (int i = 0; i < dtTemp.Rows.Count; i++)
                        {
                            Param2 rowItemPara = dtTemp.Rows[i][0] as Param2;

                            TempPara TempStandardParamList = TempStandardParams.Find(o => o.Name.Trim() == rowItemPara.paraName);
                            if (TempStandardParamList != null)
                            {
                                List<string> para = new List<string> { TempStandardParamList.Unite, TempStandardParamList.Default3, TempStandardParamList.Default, TempStandardParamList.Max, TempStandardParamList.Min };
                                string result = string.Join(",", para.ToArray());
                                // The template texts are joined into the second-to-last column,
                                // for example unit "V", defaults "230" and "230", max "253" and
                                // min "195" become "V,230,230,253,195".
                                dtTemp.Rows[i][dtTemp.Columns.Count - 2] = result;
                            }
                        }
                        if (dtTemp != null)
                        {
                            string fileName = countryName + "_" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
                            string fileNamePath = Path.Combine(Renrano.Core.Service.ProgramDesktop ?? "", fileName + ".xlsx");
                            string csvFile = Renrano.Core.Service.ProgramDir + "\\Config\\" + fileName + ".csv";
                            
                            // There has to be at least one matched row, because the last row is
                            // read only for the debug line.
                            DataRow na = dtTemp.Rows[dtTemp.Rows.Count - 1]; // 获取最后一行数据
                            foreach (DataColumn column in dtTemp.Columns)
                            {
                                if (column.ColumnName == "ParaName")
                                    System.Diagnostics.Debug.WriteLine("生成行数:" + dtTemp.Rows.Count.ToString() + "______" + fileName + column.ColumnName + ": " + na[column]?.ToString() + " ");
                            }
                            // Only the columns at indexes 1, 5 and Count-2 are written, under the
                            // fixed header in title.
                            FileExport.DatatableToString(dtTemp, title, new List<int> { 1, 5, dtTemp.Columns.Count - 2 }, csvFile);
                            ExcelInsertValueUtilities.InsertDataIntoExcelValueByNumber(csvFile, Renrano.Core.Service.ProgramDir + "\\Config\\example.xlsx", fileNamePath);
                            ExcelInsertValueUtilities.InsertSetCellFormula(fileNamePath);
                            File.Delete(csvFile);
                            ShinebusHelpWin.ShowMessage("Export Desktop Successful!");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Writes a verdict into column 7 of each row. A row whose columns 4, 5 and 6 are all empty
        /// passes. When both column 1 and column 4 parse as numbers, the row passes if the two cell
        /// objects are equal and fails otherwise. Equals compares the cells, not the parsed
        /// numbers, so text cells "1.0" and "1" count as different. Any other row is left as it
        /// was.
        /// </summary>
        public static void ProcessDataTableTl(DataTable dt)
        {
            foreach (DataRow row in dt.Rows)
            {
                object nameColumnValue = row[1]; // 获取第二个列的值
                object item = row[4]; // 依次获取item列的值
                if (string.IsNullOrEmpty(item.ToString()) && string.IsNullOrEmpty(row[5].ToString()) && string.IsNullOrEmpty(row[6].ToString()))
                {
                    row[7] = "通过";
                    continue;
                }
                // 判断两个列的值是否相等
                if (nameColumnValue != null && item != null && !string.IsNullOrEmpty(nameColumnValue.ToString()) && !string.IsNullOrEmpty(item.ToString()))
                {
                    double num1, num2;
                    if (double.TryParse(nameColumnValue.ToString(), out num1) && double.TryParse(item.ToString(), out num2))
                    {
                        if (!nameColumnValue.Equals(item))
                        {
                            row[7] = "不通过";
                        }
                        else if (nameColumnValue.Equals(item))
                        {
                            row[7] = "通过";
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same verdict as ProcessDataTableTl, but compares column 1 with column 3 instead of
        /// column 4.
        /// </summary>
        public static void ProcessDataTableTl_3(DataTable dt)
        {
            foreach (DataRow row in dt.Rows)
            {
                object nameColumnValue = row[1]; // 获取第二个列的值
                object item = row[3]; // 依次获取item列的值
                if (string.IsNullOrEmpty(item.ToString()) && string.IsNullOrEmpty(row[5].ToString()) && string.IsNullOrEmpty(row[6].ToString()))
                {
                    row[7] = "通过";
                    continue;
                }
                if (nameColumnValue != null && item != null && !string.IsNullOrEmpty(nameColumnValue.ToString()) && !string.IsNullOrEmpty(item.ToString()))
                {
                    double num1, num2;
                    if (double.TryParse(nameColumnValue.ToString(), out num1) && double.TryParse(item.ToString(), out num2))
                    {
                        if (!nameColumnValue.Equals(item))
                        {
                            row[7] = "不通过";
                        }
                        else if (nameColumnValue.Equals(item))
                        {
                            row[7] = "通过";
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Records the row being edited for the later combo and single-value handlers. Column 3
        /// gets RTURemark as its tooltip, and an empty column 3 at address 45 is pre-filled with
        /// the current time. Column 4 cannot be edited without a data source, and column 3 cannot
        /// be edited (and is greyed) when one exists.
        /// </summary>
        private void Dgv_SequenceRunState_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            DataGridViewRow row = uC_ParameterDgv.dgv_SequenceRunState.Rows[e.RowIndex].Cells[e.ColumnIndex].OwningRow;
            uC_ParameterDgv.CurrentRowIndex = row.Index;
            CurrentParaInfo = row.DataBoundItem as ParaDetailInfo;
            if(e.ColumnIndex == 3)
            {
                uC_ParameterDgv.dgv_SequenceRunState.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = CurrentParaInfo.RTURemark;
                if (CurrentParaInfo.Addr == "45" && (string)uC_ParameterDgv.dgv_SequenceRunState.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == "")
                {
                    uC_ParameterDgv.dgv_SequenceRunState.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                }
            }
            if (CurrentParaInfo.DataSources == null && e.ColumnIndex == 4)//值
            {
                e.Cancel = true;
            }
            if (CurrentParaInfo.DataSources != null && e.ColumnIndex == 3)//值
            {
                e.Cancel = true;
                uC_ParameterDgv.dgv_SequenceRunState.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = Color.FromArgb(190, 190, 190);
            }
            DataGridView dataGridView = sender as DataGridView;
            // A combo cell is given the row's items, showing Content and using Index as the value.
            // When it has items, the cell to its left is made read-only and greyed, which is the
            // column-3 text cell for the column-4 combo.
            if (dataGridView.CurrentCell.GetType().Name == "DataGridViewComboBoxCell" && dataGridView.CurrentCell.RowIndex != -1)
            {
                DataGridViewComboBoxCell cell = dataGridView.CurrentCell as DataGridViewComboBoxCell;
                cell.DataSource = CurrentParaInfo.DataSources;
                string displayMember = "Content";
                string valueMember = "Index";
                cell.FlatStyle = FlatStyle.Flat;
                cell.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
                cell.DisplayMember = displayMember;
                cell.ValueMember = valueMember;
                if (cell.DataSource != null)
                {
                    uC_ParameterDgv.dgv_SequenceRunState.Rows[e.RowIndex].Cells[e.ColumnIndex-1].ReadOnly = true;
                    uC_ParameterDgv.dgv_SequenceRunState.Rows[e.RowIndex].Cells[e.ColumnIndex-1].Style.BackColor = Color.FromArgb(190, 190, 190);
                }
            }
        }
        #endregion
        #region 左侧菜单选择参数类型

        /// <summary>
        /// Opens the port if it is not already open and clears both status labels. It unchecks
        /// every other radio in pl_totalname. The group comes from the text after '_' in the radio
        /// name; the first "Langs" setting whose Key contains it supplies its CN as strDicname. If
        /// that group has rows, the list is refilled with all of them, each Input is cleared, and
        /// the current row goes back to 0.
        /// </summary>
        private void StripButton_Click(object sender, EventArgs e)
        {
            if (!uC_ParameterDgv.Devicer.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsOpened)
                uC_ParameterDgv.Devicer.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.openSerial();
            Satus.Text = "";
            toolStripTextBoxCMD.Text = "";
            if (sender is RadioButton p)
            {
                foreach (var item in pl_totalname.Controls)
                {
                    if (item.GetType() == typeof(RadioButton))
                    {
                        RadioButton Tab = item as RadioButton;
                        if (Tab.Name != p.Name)
                        {
                            Tab.Checked = false;
                        }
                    }
                }

                string str = p.Name.Split('_')[1];
                List<ModelSetting> modelSettings = DuiHelperSetting.GetDataType("Langs");
                ModelSetting temlpate = modelSettings.Find(o => o.Key.Contains(str));
                strDicname = temlpate.CN;
                try
                {
                    if (dicParaDetailInfo.ContainsKey(strDicname ?? "") && dicParaDetailInfo[strDicname ?? ""].Count > 0)
                    {
                        paraDetails.Clear();
                        for (int i = 0; i < dicParaDetailInfo[strDicname ?? ""].Count; i++)
                        {
                            ParaDetailInfo item = dicParaDetailInfo[strDicname ?? ""][i];
                            item.Input = "";
                        }
                        paraDetails.AddRange(dicParaDetailInfo[strDicname ?? ""]);
                        uC_ParameterDgv.Bl_SequenceRunStates.ResetBindings();
                        uC_ParameterDgv.CurrentRowIndex = 0;
                    }
                }
                catch (Exception ex)
                {
                    DuiHelperLog.WriteErrorLog(ex, LogType.Error, 1);
                }
            }
        }
        /// <summary>
        /// Passed to the grid's Init; refills the list with the active group and clears each Input,
        /// without changing which group is active.
        /// </summary>
        private void SwitchCountryParameterStandard()
        {
            try
            {
                //更改本机数据
                if (dicParaDetailInfo.ContainsKey(strDicname ?? "") && dicParaDetailInfo[strDicname ?? ""].Count > 0)
                {
                    paraDetails.Clear();
                    for (int i = 0; i < dicParaDetailInfo[strDicname ?? ""].Count; i++)
                    {
                        ParaDetailInfo item = dicParaDetailInfo[strDicname ?? ""][i];
                        item.Input = "";
                    }
                    paraDetails.AddRange(dicParaDetailInfo[strDicname ?? ""]);
                    uC_ParameterDgv.Bl_SequenceRunStates.ResetBindings();
                    uC_ParameterDgv.CurrentRowIndex = 0;
                }

            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.Error, 1);
            }
        }
        #endregion
        /// <summary>
        /// Turns every row of the template tables into a TempPara and binds the built-in country
        /// names to the combo. Each parameter definition is then created once per country listed in
        /// its countryString, filed under its SecMenu. Finally the standard country named by
        /// Langs.标准 becomes the active set, and NewMethod assigns parameters to the other
        /// countries.
        /// </summary>
        private void LoadFile()
        {
            var methodTimerStopwatch = Stopwatch.StartNew();
            try
            {
                List<DataTable> dts = ShinebusHelperMainUI.GetCreatetDataTable(this.GetType());
                if (dts != null)
                {
                    DefaultCountry = new List<string>()
                    {
                        "无",
                         "奥地利",
                         "EN50549-1",
                         "N4105",
                         "CEI-0-21（≤11.08KW）",
                         "CEI-0-21(＞11.08KW)",
                         "波兰",
                         "CEI-0-16",
                         "G99",
                         "G98"
                          ,"NI G99"
                        ,"NI G98"
                        ,"瑞典"
                    };
                    strCountryNameLst = new List<string>();
                    strCountryNameLst.AddRange(DefaultCountry.ToList());
                    BindingCountryNameLst = new BindingList<string>(strCountryNameLst);
                    for (int i = 0; i < BindingCountryNameLst.Count; i++)
                    {
                        string item = BindingCountryNameLst[i];
                        // Built-in countries start with empty group maps. The country names from
                        // Langs.国家 are then added with Add, so apart from "无" they must not repeat
                        // a built-in name.
                        if (!dicCountryPara.ContainsKey(item))
                            dicCountryPara.Add(item, new Dictionary<string, List<ParameterInfoModel>>());
                        if(!dicCountryParaInfo.ContainsKey(item))
                            dicCountryParaInfo.Add(item, new Dictionary<string, List<ParaDetailInfo>>());
                    }
                    cb_country.DataSource = BindingCountryNameLst;
                    TempStandardParamLst = new List<TempPara>();
                    for (int i = 0; i < dts.Count; i++)
                    {
                        DataTable dtSql = dts[i];
                        for (int r = 0; r < dtSql.Rows.Count; r++)
                        {
                            DataRow row = dtSql.Rows[r];
                            // Template columns 0 to 6 are name, expected default, unit,
                            // three-phase default, default, max and min, and the table name is
                            // used as the country.
                            TempPara TempStandardParam = new TempPara(row[0].ToString(), dtSql.TableName, row[1].ToString(), row[2].ToString(), row[3].ToString(), row[4].ToString(), row[5].ToString(), row[6].ToString());
                            TempStandardParamLst.Add(TempStandardParam);
                        }
                    }
                    strDicname = "安规参数";
                    List<ParaFileFormatModel> lstArr = new List<ParaFileFormatModel>();
                    List<DataTable> dtsXML = ShinebusHelperMainUI.GetCreatetDataTable(typeof(UC_ParameterDgv));
                    DataTable dt = dtsXML.ElementAtOrDefault(0);
                    if (dt != null)
                    {
                        lstArr = DuiHelperConvert.DataTableToList<ParaFileFormatModel>(dt);
                    }
                    if (lstArr != null && lstArr.Count > 0)
                    {
                        // The definition named here exists at both address 304 and address 3000.
                        // TL-X devices keep the one at 3000, and all other devices keep the one at
                        // 304.
                        List<ParaFileFormatModel> ddd = lstArr.FindAll(o => o.NewParaName == "防逆流失效功率百分比");
                        if (ShineBus.Model.CommonHelper.DeviceName == "TL-X")
                        {
                            ParaFileFormatModel ddd2 = ddd.Find(o => o.StartAdd == "304");
                            if (ddd2 != null)
                            {
                                lstArr.Remove(ddd2);
                            }
                        }
                        else
                        {
                            ParaFileFormatModel ddd2 = ddd.Find(o => o.StartAdd == "3000");
                            if (ddd2 != null)
                            {
                                lstArr.Remove(ddd2);
                            }
                        }
                        // The definition named here exists at addresses 1 and 145. Device names
                        // containing "SPH4~10K" keep address 1, and all others keep 145.
                        List<ParaFileFormatModel> eee = lstArr.FindAll(o => o.NewParaName == "零电流模式使能位");
                        if (!ShineBus.Model.CommonHelper.DeviceName.Contains("SPH4~10K"))
                        {
                            ParaFileFormatModel eee2 = eee.Find(o => o.StartAdd == "1");
                            if (eee2 != null)
                            {
                                lstArr.Remove(eee2);
                            }
                        }
                        else
                        {
                            ParaFileFormatModel eee2 = eee.Find(o => o.StartAdd == "145");
                            if (eee2 != null)
                            {
                                lstArr.Remove(eee2);
                            }
                        }
                    }

                    string[] CountryList = PubLangSer.Lang(Langs.国家).Split(',');
                    for (int i = 0; i < CountryList.Length; i++)
                    {
                        if (!string.IsNullOrEmpty(CountryList[i]))
                        {
                            if (CountryList[i] == "无") continue;
                            dicCountryPara.Add(CountryList[i], new Dictionary<string, List<ParameterInfoModel>>());
                            dicCountryParaInfo.Add(CountryList[i], new Dictionary<string, List<ParaDetailInfo>>());
                        }
                                
                    }
                    List<string> strCountryLst = new List<string>();
                    if (lstArr != null)
                    {
                        for (int i = 0; i < lstArr.Count; i++)
                        {
                            ParaFileFormatModel pffm = lstArr[i];
                            // countryString is a comma list and empty entries are skipped. Each
                            // listed country gets its own new model and row objects, so their
                            // values do not affect one another here.
                            string[] countryListModel = pffm.countryString.Split(',');
                            for (int c = 0; c < countryListModel.Length; c++)
                            {
                                string item = countryListModel[c];
                                if (item == "")
                                    continue;
                                ParameterInfoModel paraAllPara = new ParameterInfoModel()
                                {
                                    Paraname = pffm.NewParaName,
                                    Addr = pffm.StartAdd,
                                    Remark = $"地址:{ pffm.StartAdd},倍率:{ pffm.Ratio}",
                                    FirstLevelMenu = pffm.FirstMenu,
                                    SecondLevelMenu = pffm.SecMenu
                                };
                                if (!strCountryLst.Contains(pffm.FirstMenu))
                                {
                                    strCountryLst.Add(pffm.FirstMenu);
                                }
                                ParaDetailInfo paraDetailInfo = new ParaDetailInfo();
                                paraDetailInfo.ParaName = pffm.NewParaName;
                                paraDetailInfo.ParaPropertyName = pffm.FirstMenu;
                                paraDetailInfo.IsAutoBegin = false;
                                paraDetailInfo.Remark = $"{PubLangSer.Lang(Langs.地址)}:{pffm.StartAdd}";
                                ControlCmdData.LoadSetting();
                                List<DataSourceItem> ss = ControlCmdData.GetDataSourceItem(pffm.ParaDataSource.Trim());
                                paraDetailInfo.DataSources = ss;
                                paraDetailInfo.Value = "";
                                paraDetailInfo.Addr = pffm.StartAdd;
                                paraDetailInfo.ParaDataSource = pffm.ParaDataSource;
                                paraDetailInfo.CN = pffm.NewParaName;
                                paraDetailInfo.EN = pffm.En;
                                paraDetailInfo.TW = pffm.TW;
                                paraDetailInfo.Country = pffm.countryString;
                                paraDetailInfo.Unite = pffm.Unit;
                                paraDetailInfo.Signed = pffm.Signed;
                                paraDetailInfo.RTURemark = paraDetailInfo.Remark;
                                paraDetailInfo.Ratio = Convert.ToDouble(pffm.Ratio);
                                paraDetailInfo.ParamChineseName = pffm.NewParaName;
                                paraAllPara.ParamChineseName = pffm.NewParaName;
                                paraAllPara.ParamEnlishName = pffm.En;
                                paraDetailInfo.ParamEnlishName = pffm.En;

                                paraDetailInfo.FirstMenuEn = pffm.FirstMenuEn;
                                paraDetailInfo.FirstMenuCn = pffm.FirstMenu;
                                // DataType must be a ReadType member name; otherwise Parse throws
                                // and the catch ends the rest of the load.
                                paraDetailInfo.ParaDataType = (ReadType)Enum.Parse(typeof(ReadType), pffm.DataType.Trim());
                                
                                // Address 3 is the only one that starts with IsAutoBegin set.
                                if (paraDetailInfo.Addr == "3")//警示信息
                                {
                                    paraDetailInfo.IsAutoBegin = true;
                                }
                                // With the configured language "EN", the English name and menu
                                // replace the Chinese ones for display.
                                if (ConfigFileModify.GetConfigFileModel().Language == "EN")
                                {
                                    paraAllPara.Paraname = paraDetailInfo.EN;
                                    paraDetailInfo.ParaName = paraDetailInfo.EN;
                                    paraDetailInfo.ParaPropertyName = pffm.FirstMenuEn;
                                }
                                // Each country listed in a definition must already exist in
                                // dicCountryPara, either as a built-in name or from Langs.国家, or
                                // the indexer throws.
                                if (!dicCountryPara[item].ContainsKey(pffm.SecMenu.Trim()))
                                {
                                    dicCountryPara[item].Add(pffm.SecMenu.Trim(), new List<ParameterInfoModel>() { paraAllPara });
                                    dicCountryParaInfo[item].Add(pffm.SecMenu.Trim(), new List<ParaDetailInfo>() { paraDetailInfo });
                                }
                                else
                                {
                                    dicCountryPara[item][pffm.SecMenu.Trim()].Add(paraAllPara);
                                    dicCountryParaInfo[item][pffm.SecMenu.Trim()].Add(paraDetailInfo);
                                }
                            }
                        }
                    }
                    // The text of Langs.標准 names the standard country. If it is among the
                    // language's countries, its group lists become the active dictionaries.
                    if (!string.IsNullOrEmpty(PubLangSer.Lang(Langs.标准)))
                    {
                        string curName = PubLangSer.Lang(Langs.标准);
                        if (CountryList.Contains(curName))
                        {
                            dicParaDetailInfo.Clear();
                            dicPraAll.Clear();
                            foreach (var item in dicCountryPara[curName])
                                dicPraAll.GetOrAdd(item.Key, item.Value);
                            foreach (var item in dicCountryParaInfo[curName])
                                dicParaDetailInfo.GetOrAdd(item.Key, item.Value);
                        }
                        // NewMethod is async void, so LoadFile returns before the country lists
                        // and the grid have been filled.
                        NewMethod(strCountryNameLst, curName);
                    }
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.Error, 1);
            }
            finally
            {
                methodTimerStopwatch.Stop();
                Trace.WriteLine($"UC_ParameterSetting.LoadFile {methodTimerStopwatch.ElapsedMilliseconds}ms");
            }
        }
        /// <summary>
        /// 搜索增加的国家安规
        /// </summary>
        /// <param name="flag">true i Add Country False is Delete</param>
        private void SearchCountrySafety(bool flag = true, string val = "countrysDatas_")
        {
            // With flag true, every "Langs" setting whose key contains val is read back. The
            // country is the second '_' segment of the key. Its stored pair of dictionaries is
            // deserialised and added if the name is not yet listed. With flag false, only the
            // setting whose key equals val is removed from the dictionaries and the settings,
            // which are then saved.
            var res = DuiHelperSetting.GetModelSettingsByLittleKey("Langs", val);
            if (res.Item2 != null && res.Item1)
            {
                for (int i = 0; i < res.Item2.Count; i++)
                {
                    string countryName = res.Item2[i].Key.Split('_')[1];
                    ModelSetting modelStting = res.Item2[i];
                    if (countryName == null) continue;
                    if (flag)
                    {
                        // The JSON is deserialised even for countries that are already listed; the
                        // result is simply not used for them.
                        var countryPara = DuiHelperJson.JsonToObject<(Dictionary<string, List<ParameterInfoModel>> dicCountryPara, Dictionary<string, List<ParaDetailInfo>> dicCountryParaInfo)>(modelStting.Value);
                        if (!strCountryNameLst.Contains(countryName))
                        {
                            strCountryNameLst.Add(countryName);
                            if (!dicCountryParaInfo.ContainsKey(countryName))
                            {
                                dicCountryParaInfo.Add(countryName, countryPara.dicCountryParaInfo);
                                dicCountryPara.Add(countryName, countryPara.dicCountryPara);
                            }
                        }
                    }
                    else
                    {
                        if (modelStting.Key == val && dicCountryParaInfo.ContainsKey(countryName))
                        {
                            dicCountryParaInfo.Remove(countryName);
                            dicCountryPara.Remove(countryName);
                            DuiHelperSetting.RemoveDataTypeItem("Langs", modelStting);
                            DuiHelperSetting.SaveSetting();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Built-in country names; button_del_Click refuses to delete these.
        /// </summary>
        List<string> DefaultCountry = null;
        /// <summary>
        /// Backing list of BindingCountryNameLst. Changes to it reach the combo only after
        /// ResetBindings.
        /// </summary>
        List<string> strCountryNameLst = null;
        BindingList<string> BindingCountryNameLst = null;
        /// <summary>
        /// 根据国家名称查找安规数据
        /// </summary>
        /// <param name="strCountryNameLst"></param>
        /// <param name="countryStr"></param>
        async private void NewMethod(List<string> strCountryNameLst, string countryStr)
        {
            // For each group, joins the standard country's models and rows with the template
            // entries by Chinese name. Every listed country after index 0 ("无") then gets the
            // entries whose template table carries its name. These are the standard country's own
            // objects, so countries sharing a parameter share one object. After that, the saved
            // countries are loaded, the combo is refreshed, and the safety group is shown.
            var methodTimerStopwatch = Stopwatch.StartNew();
            try
            {
                try
                {
                    await Task.Factory.StartNew(() =>
                    {
                        string[] typeList = new string[] { "安规参数", "系统参数", "控制参数", "其他参数" };
                        for (int s = 0; s < typeList.Length; s++)
                        {
                            string type = typeList[s];
                            // The standard country needs all four groups as SecMenu keys; a
                            // missing one throws, is logged, and leaves the remaining groups and
                            // the saved countries unassigned.
                            var paraAlls = dicCountryPara[countryStr][type].Join(TempStandardParamLst, m => m.ParamChineseName, t => t.Name, (m, t) => new { ParaAll = m, country = t.Country });
                            var CountryParaInfos = dicCountryParaInfo[countryStr][type].Join(TempStandardParamLst, m => m.ParamChineseName, t => t.Name, (m, t) => new { ParaAll = m, country = t.Country });
                            // Starting at 1 skips "无", which is first in DefaultCountry and so
                            // first in the list.
                            for (int r = 1; r < strCountryNameLst.Count; r++)
                            {
                                string CountryName = strCountryNameLst[r];
                                List<ParameterInfoModel> joinedItemParams = paraAlls.Where(o => o.country == CountryName).Select(o => o.ParaAll).ToList();
                                // Each assignment replaces the list LoadFile built for that
                                // country, so only parameters named in its template table stay.
                                dicCountryPara[CountryName][type] = joinedItemParams;
                                List<ParaDetailInfo> joinedItems = CountryParaInfos.Where(o => o.country == CountryName).Select(o => o.ParaAll).ToList();
                                dicCountryParaInfo[CountryName][type] = joinedItems;
                            }
                        }
                        // Saved countries are loaded after the template assignment and appended to
                        // the name list. Their stored lists are used as saved.
                        SearchCountrySafety();
                    });
                    // After the await, execution is back on the UI thread, so the combo's binding
                    // can be reset here.
                    BindingCountryNameLst.ResetBindings();
                }
                catch (Exception ex)
                {
                    DuiHelperLog.WriteErrorLog(ex, LogType.Error, 1);
                }
                // The grid is filled with the safety group even when the assignment above failed.
                paraDetails.AddRange(dicParaDetailInfo["安规参数"]);
                uC_ParameterDgv.Bl_SequenceRunStates.ResetBindings();
            }
            finally
            {
                methodTimerStopwatch.Stop();
                Trace.WriteLine($"UC_ParameterSetting.NewMethod {methodTimerStopwatch.ElapsedMilliseconds}ms");
            }
        }
        /// <summary>
        /// Created by the field initializer, so it already exists when the constructor reaches
        /// CreateControls.
        /// </summary>
        Renrano.Component.UC.TaskControlButton BtnRead = new Renrano.Component.UC.TaskControlButton();
        /// <summary>
        /// 国家安规切换
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cb_country_SelectedValueChanged(object sender, EventArgs e)
        {
            // Clears the grid and, for a known country, puts that country's group lists (the same
            // list objects) into the active dictionaries. It then clicks the first radio, which
            // sets strDicname to the safety group and refills the list.
            if (sender is ComboBox c)
            {
                if (c.SelectedItem == null)
                    return;
                if (!string.IsNullOrEmpty(c.Text))
                {
                    ClearData();
                    string countryStr = c.Text;
                    if (dicCountryPara.ContainsKey(countryStr))
                    {
                        dicParaDetailInfo.Clear();
                        dicPraAll.Clear();
                        foreach (var item in dicCountryPara[countryStr])
                            dicPraAll.GetOrAdd(item.Key, item.Value);
                        foreach (var item in dicCountryParaInfo[countryStr])
                            dicParaDetailInfo.GetOrAdd(item.Key, item.Value);
                        StripButton_Click(listRadiobtn[0], new EventArgs());
                    }
                }
            }
        }
        /// <summary>
        /// 创建安规表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_CreateCountry_Click(object sender, EventArgs e)
        {
            // A new name gets empty lists for every active group, filled with the checked rows and
            // the models at the same positions. An existing name gets checked rows it does not
            // already hold added to its lists. Either way the pair of dictionaries is stored as
            // JSON and saved, and the selection is applied again.
            string name = cb_country.Text;
            ClearData();
            // The name must be non-empty and new to both the dictionaries and the name list to
            // take the create path. Any other name, including an empty one, takes the update path
            // below and must already have every active group.
            if (!string.IsNullOrEmpty(name) && !dicCountryPara.ContainsKey(name) && !strCountryNameLst.Contains(name))
            {
                strCountryNameLst.Add(name);
                BindingCountryNameLst.ResetBindings();
                foreach (var item in dicParaDetailInfo)
                {
                    if (!dicCountryPara.ContainsKey(name))
                    {
                        dicCountryPara.Add(name, new Dictionary<string, List<ParameterInfoModel>>());
                    }
                    dicCountryPara[name].Add(item.Key, new List<ParameterInfoModel>());
                    if (!dicCountryParaInfo.ContainsKey(name))
                        dicCountryParaInfo.Add(name, new Dictionary<string, List<ParaDetailInfo>>());
                    dicCountryParaInfo[name].Add(item.Key, new List<ParaDetailInfo>());
                    for (int p = 0; p < item.Value.Count; p++)
                    {
                        ParaDetailInfo para = item.Value[p];
                        // The model is taken by the row's index, so dicPraAll and
                        // dicParaDetailInfo must hold the same number of entries, in the same
                        // order, for each group.
                        ParameterInfoModel paraAllPara = dicPraAll[item.Key][p];
                        if (para.IsRead && !dicCountryParaInfo[name][item.Key].Contains(para))
                        {
                            dicCountryParaInfo[name][item.Key].Add(para);
                            dicCountryPara[name][item.Key].Add(paraAllPara);
                        }
                    }
                }
            }
            else//修改数据源
            {
                foreach (var item in dicParaDetailInfo)
                {
                    for (int p = 0; p < item.Value.Count; p++)
                    {
                        ParaDetailInfo para = item.Value[p];
                        ParameterInfoModel paraAllPara = dicPraAll[item.Key][p];
                        if (para.IsRead && !dicCountryParaInfo[name][item.Key].Contains(para))
                        {
                            dicCountryParaInfo[name][item.Key].Add(para);
                            dicCountryPara[name][item.Key].Add(paraAllPara);
                        }
                    }
                }
            }
            //把数据保存到Setting里
            ModelSetting modelSetting = new ModelSetting();
            // The "countrysDatas_" prefix is what SearchCountrySafety searches for, so the country
            // reloads on the next start.
            modelSetting.Key = "countrysDatas_" + name;
            (Dictionary<string, List<ParameterInfoModel>> dicCountryPara, Dictionary<string, List<ParaDetailInfo>> dicCountryParaInfo ) countryPara = (dicCountryPara[name], dicCountryParaInfo[name]);
            modelSetting.Value = DuiHelperJson.ObjectToJson(countryPara);
            DuiHelperSetting.UpdateDataTypeItem("Langs",modelSetting);
            DuiHelperSetting.SaveSetting();
            cb_country_SelectedValueChanged(cb_country, new EventArgs());
        }
        /// <summary>
        /// Empties the shared list, refreshes the grid and moves the current row back to 0.
        /// </summary>
        private void ClearData()
        {
            paraDetails.Clear();
            uC_ParameterDgv.Bl_SequenceRunStates.ResetBindings();
            uC_ParameterDgv.CurrentRowIndex = 0;
        }
        /// <summary>
        /// Deletes a user-saved country from the settings, the dictionaries and the name list.
        /// Built-in names and empty text only clear the grid.
        /// </summary>
        private void button_del_Click(object sender, EventArgs e)
        {
            string name = cb_country.Text;
            ClearData();
            cb_country.DataSource =  BindingCountryNameLst;
            if (!string.IsNullOrEmpty(name) && !DefaultCountry.Contains(name??""))
            {
                SearchCountrySafety(false, "countrysDatas_" + name);
                strCountryNameLst.Remove(name);
                BindingCountryNameLst.ResetBindings();
            }
        }

        /// <summary>
        /// 等待串口返回指定长度的数据
        /// </summary>
        /// <param name="expectedResponseLength">期望的响应长度</param>
        /// <param name="timeout">超时时间(毫秒)</param>
        /// <returns></returns>
        public async Task<(bool, byte[])> WaitForResponseAsync(int expectedResponseLength, int timeout)
        {

            // Flattens every received byte array into single bytes and collects them in 10 ms
            // windows, adding them to one running list. It yields when the list's length equals
            // the expected count exactly. A total that jumps past that count, for example from 250
            // to 260 in one window, never matches, so the wait ends with the timeout. A timeout or
            // any other error returns false with no bytes.
            try
            {
                var allBytes = ShineBus.SerialPortHelper.ServerSerialPort._dataReceivedSubject
                .SelectMany(o => o) // 将整个字节数组展开为单个字节
                .Buffer(TimeSpan.FromMilliseconds(10))
                .Scan(new List<byte>(), (acc, b) =>
                {
                    acc.AddRange(b);
                    return acc;
                })
                .Where(combinedBuffer => combinedBuffer.Count == expectedResponseLength)
                .Timeout(TimeSpan.FromMilliseconds(timeout)); // 设置超时
                // Waits for the first matching list; the Timeout operator raises TimeoutException
                // once the time passes with no match.
                var res = await allBytes.FirstOrDefaultAsync();
                if (res != null && res.Count == expectedResponseLength)
                {
                    return (true, res.ToArray());
                }
                // 没有收到正确长度的响应
                return (false, Array.Empty<byte>());
            }
            catch (TimeoutException)
            {
                // 超时处理
                return (false, Array.Empty<byte>());
            }
            catch (Exception)
            {
                return (false, Array.Empty<byte>());
            }
        }
    }
}
