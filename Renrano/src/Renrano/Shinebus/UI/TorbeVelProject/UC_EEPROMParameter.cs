/*
 * Shows the EEPROM parameters of a serial-connected device in uC_ParameterDgv and reads their
 * values from the device. LoadFileData sorts parameter definitions from a table into per-country,
 * per-group lists. cb_country_SelectedValueChanged then copies one country's groups into the live
 * dicPraAll and dicParaDetailInfo, and every later step looks them up by strDicname. The visible
 * rows are kept in paraDetails: group switches, searches and refreshes refill it and then call
 * ResetBindings. Reads go out through uC_ParameterDgv.Downloader, for a whole group or for one
 * first-level menu, and replies return through ResolveParaData and OnResolveSingleData, where
 * isReadAllData decides how reply registers are matched to entries. The Result property reports
 * status and briefly locks the editable columns, and the CSV and PDF exports write either the
 * bound rows or the checked safety-group entries.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Renrano.Shinebus.UI.TorbeVelProject
{
    public partial class UC_EEPROMParameter : BaseUI
    {
        #region 属性
        //界面标题
        public new string ViewName { get { return this.GetType().FullName; } }
        //界面内容
        public new object ViewContent { get { return this; } }
        //是否为系统默认界面
        public new bool IsUserView { get { return false; } }
        /// <summary>
        /// Only datagridview_InitialLoad assigns this field, and it is given the field's own
        /// current value.
        /// </summary>
        Control control;
        /// <summary>
        /// Static hook that supplies key/value pairs for the PDF export. When it is unset or
        /// returns null, the PDF has no system-information table.
        /// </summary>
        public static Func<Dictionary<string, string>>  GetSystemInfoFunc;

        //设置是否此界面拥有当前登录用户的权限
        public void SetUserPower()
        {

        }

        //关闭界面之前执行的方
        public void CloseView()
        {

        }
        /// <summary>
        /// Backing field for Result. The callbacks that Result schedules read this field when they
        /// run, not the value passed to the setter, so a later assignment changes what they see.
        /// </summary>
        private string result;

        /// <summary>
        /// Status text for the latest read or error. Setting it also locks the value and
        /// data-source columns until a success message has been shown for half a second.
        /// </summary>
        public string Result
        {
            get { return result; }
            set
            {
                // The value is stored even before the window handle exists; only the UI work below
                // is skipped in that case.
                result = value;

                // BeginInvoke needs a window handle, and setters run on serial-reply threads as
                // well as the UI thread.
                if (this.IsHandleCreated)
                {
                    this.BeginInvoke(new Action(() =>
                    {
                        // Redraws rows whose values were changed by reply handlers before the
                        // status text is shown.
                        uC_ParameterDgv.Bl_SequenceRunStates.ResetBindings();
                        toolStripTextBox.Text = result;


                        #region 执行完成，保证不会误操作，重新设置安规参数的值
                        // A blank result locks nothing. Any other text makes both columns
                        // read-only, so no edit can start while a read or write is still
                        // reporting.
                        if (uC_ParameterDgv.dgv_SequenceRunState.Rows.Count > 0 && !string.IsNullOrWhiteSpace(result))
                        {
                            // ReadOnly is set on the owning column, so row 0 is only the way to
                            // reach the column and every row is affected.
                            uC_ParameterDgv.dgv_SequenceRunState.Rows[0].Cells[Index_value].OwningColumn.ReadOnly = true;
                            uC_ParameterDgv.dgv_SequenceRunState.Rows[0].Cells[Index_dataSource].OwningColumn.ReadOnly = true;
                        }
                        // Runs the wait off the UI thread so the control stays responsive during
                        // the 500 ms delay.
                        Task.Factory.StartNew(() =>
                        {

                            try
                            {
                                // Only text containing "成功" or "Success" unlocks the columns. For
                                // example, "Read..." or an error text leaves them read-only until
                                // a later assignment carries one of those words.
                                if (result.Contains("成功") || result.Contains("Success"))
                                {
                                    // Keeps the columns locked for a short moment after success
                                    // before they are released.
                                    System.Threading.Thread.Sleep(500);
                                }
                                else
                                {
                                    // A false result makes the continuation skip the unlock.
                                    return false;
                                }
                                return true;

                            }
                            catch (Exception)
                            {
                                return false;
                            }
                        }).ContinueWith(t =>
                        {
                            // The continuation runs on a pool thread, so the unlock is marshalled
                            // back to the UI thread and skipped if the handle is gone.
                            if (this.IsHandleCreated)
                            {
                                this.BeginInvoke(new Action(() =>
                                {
                                    if (t.Result)
                                    {
                                        // Checks again because rows or the result may have changed
                                        // during the delay; a blank result now leaves the columns
                                        // as they are.
                                        if (uC_ParameterDgv.dgv_SequenceRunState.Rows.Count > 0 && !string.IsNullOrWhiteSpace(result))
                                        {
                                            uC_ParameterDgv.dgv_SequenceRunState.Rows[0].Cells[Index_value].OwningColumn.ReadOnly = false;
                                            uC_ParameterDgv.dgv_SequenceRunState.Rows[0].Cells[Index_dataSource].OwningColumn.ReadOnly = false;
                                        }
                                    }
                                }));
                            }
                        });

                        #endregion
                    }));
                }

            }
        }

        /// <summary>
        /// Captured once when the control is built, so a later language switch does not change it;
        /// the spaces pad the title on both sides.
        /// </summary>
        public string ViewTitle { get; set; } = " " + Renrano.Core.PubLangSer.Lang(Renrano.Core.Langs.EEPROMParameter) + " ";

        /// <summary>
        /// Rows currently shown in the grid. It is handed to uC_ParameterDgv.Init and refilled from
        /// dicParaDetailInfo by group switches, searches and the filter callback. Those paths
        /// replace its contents rather than the list object.
        /// </summary>
        List<ShineBus.Model.ParaDetailInfo> paraDetails = new List<ShineBus.Model.ParaDetailInfo>();
        /// <summary>
        /// True after the one-click read and false after a column-6 click. OnResolveArraydata uses
        /// it to choose between matching a reply against the whole group or only against the
        /// first-level menu of the block's first address.
        /// </summary>
        bool isReadAllData = false;

        /// <summary>
        /// 参数字典，key为类别（对应UI的Tab页），value为参数集合
        /// </summary>
        Dictionary<string, List<ShineBus.Model.ParaDetailInfo>> dicParaDetailInfo = new Dictionary<string, List<ShineBus.Model.ParaDetailInfo>>();

        /// <summary>
        /// Group name to ParameterInfoModel list for the selected country. It is filled together
        /// with dicParaDetailInfo and supplies the sorted addresses for per-menu reads and the
        /// first-address lookup when a reply is resolved.
        /// </summary>
        Dictionary<string, List<ShineBus.Model.ParameterInfoModel>> dicPraAll = new Dictionary<string, List<ShineBus.Model.ParameterInfoModel>>();

        /// <summary>
        /// Set to a new empty list in LoadFileData; the background join there matches entries
        /// against it by Name.
        /// </summary>
        List<ShineBus.UI.UC_ParameterSetting.TempPara> TempStandardParamLst = null;

        /// <summary>
        /// The four group radio buttons made in CreateControls, in group order. Index 0 is the
        /// safety group that a country change switches to.
        /// </summary>
        List<RadioButton> listRadiobtn = new List<RadioButton>();
        #region 选择国家的参数

        /// <summary>
        /// key 为国家名称，value为字典1，字典1 key为页面名称，value为参数
        /// </summary>
        Dictionary<string, Dictionary<string, List<ShineBus.Model.ParameterInfoModel>>> dicCountryPara
            = new Dictionary<string, Dictionary<string, List<ShineBus.Model.ParameterInfoModel>>>();

        /// <summary>
        /// Same layout as dicCountryPara but holding ParaDetailInfo rows. LoadFileData adds an
        /// entry to both dictionaries together, so the two stay parallel by country and group.
        /// </summary>
        Dictionary<string, Dictionary<string, List<ShineBus.Model.ParaDetailInfo>>> dicCountryParaInfo
            = new Dictionary<string, Dictionary<string, List<ShineBus.Model.ParaDetailInfo>>>();

        #endregion

        /// <summary>
        /// Combo editing control of the data-source column; its SelectionChangeCommitted handler is
        /// re-attached on each edit.
        /// </summary>
        DataGridViewComboBoxEditingControl dataGridViewComboBox = null;
        /// <summary>
        /// Row entry captured in CellBeginEdit, which runs before EditingControlShowing and the
        /// combo handler that read it.
        /// </summary>
        ShineBus.Model.ParaDetailInfo CurrentParaInfo = null;
        /// <summary>
        /// Key of the group shown now, such as "安规参数". It indexes dicParaDetailInfo and dicPraAll
        /// and is passed with every read so replies are resolved against the same group.
        /// </summary>
        string strDicname = "";
        /// <summary>
        /// Start addresses of the register blocks built by the column-6 click; the background read
        /// loop walks this field.
        /// </summary>
        List<UInt16> lstAddressCode = null;
        /// <summary>
        /// Set once the load handler has run, so initialisation happens only once even if Load
        /// fires again.
        /// </summary>
        bool innitial = false;

        #endregion
        #region 构造函数
        /// <summary>
        /// The device is passed to BaseUI. All grid wiring and data loading wait until the Load
        /// event.
        /// </summary>
        public UC_EEPROMParameter(ShineBus.SerialPortHelper.Device Mydevice) : base(Mydevice)
        {
            InitializeComponent();
            // Deferred to Load so the control is fully constructed and sited, which lets
            // DesignMode be tested there.
            this.Load += UC_ExperSequence_Load;
        }
        #endregion
        /// <summary>
        /// Gives the caller the device of this page so it can change settings on it, such as the
        /// send interval.
        /// </summary>
        public void ChangeSendIntervalTime(Action<ShineBus.SerialPortHelper.Device> action)
        {
            action(ShinebusDevice);
        }
        /// <summary>
        /// Runs once: it unhooks itself, and the innitial flag covers any second call.
        /// </summary>
        private void UC_ExperSequence_Load(object sender, EventArgs e)
        {
            this.Load -= UC_ExperSequence_Load;
            if (!innitial)
            {
                // In the designer there is no device or data file, so nothing is wired or loaded
                // there.
                if (!DesignMode)
                {
                    // Must come before innitialUI: the grid is given paraDetails and its reply
                    // handlers here, and LoadFileData later fills that list and binds it.
                    datagridview_InitialLoad(control);
                    innitialUI();
                }
                // Set even in design mode, so a later call does not try to initialise again.
                innitial = true;
            }
        }

        /// <summary>
        /// Re-reads every caption through PubLangSer.Lang. Some captions, such as Menu_UnSelect,
        /// Menu_Del and the start/end-time items, join two looked-up words.
        /// </summary>
        public override void Translate()
        {
            this.gb_ConfigList.Text = Renrano.Core.PubLangSer.Lang(Renrano.Core.Langs.para);
            this.Tree_Menu_Ref.Text = Renrano.Core.PubLangSer.Lang(Renrano.Core.Langs.FleshPort);
            this.Menu_Refreah.Text = Renrano.Core.PubLangSer.Lang(Renrano.Core.Langs.FleshPort);
            Menu_Select.Text = Renrano.Core.PubLangSer.Lang(Renrano.Core.Langs.勾选);
            Menu_UnSelect.Text = Renrano.Core.PubLangSer.Lang(Renrano.Core.Langs.取消) + Renrano.Core.PubLangSer.Lang(Renrano.Core.Langs.勾选);
            this.Menu_Refreah.Text = Renrano.Core.PubLangSer.Lang(Renrano.Core.Langs.FleshPort);
            Menu_Del.Text = Renrano.Core.PubLangSer.Lang(Renrano.Core.Langs.删除) + Renrano.Core.PubLangSer.Lang(Renrano.Core.Langs.选中记录);
            Menu_Clone.Text = Renrano.Core.PubLangSer.Lang(Renrano.Core.Langs.复制并粘帖);
            Menu_Export.Text = Renrano.Core.PubLangSer.Lang(Renrano.Core.Langs.Output_data);
            this.Menu_MoreCols.Text = Renrano.Core.PubLangSer.Lang(Renrano.Core.Langs.SelectDataColumns);
            this.tSMI_State.Text = Renrano.Core.PubLangSer.Lang(Renrano.Core.Langs.state);
            this.tSMI_ST.Text = Renrano.Core.PubLangSer.Lang(Renrano.Core.Langs.start2) + Renrano.Core.PubLangSer.Lang(Renrano.Core.Langs.time4);
            this.tSMI_ET.Text = Renrano.Core.PubLangSer.Lang(Renrano.Core.Langs.end2) + Renrano.Core.PubLangSer.Lang(Renrano.Core.Langs.time4);
            this.Menu_DataAnalysis.Text = Renrano.Core.PubLangSer.Lang(Renrano.Core.Langs.数据) + Renrano.Core.PubLangSer.Lang(Renrano.Core.Langs.分析);
            toolStripLabel1.Text = "   " + Renrano.Core.PubLangSer.Lang(Renrano.Core.Langs.Looking) + ":";
            // The select-all checkbox takes the Locked text; its click handler sets IsRead on
            // every entry.
            checkBox_allSelect.Text = Renrano.Core.PubLangSer.Lang(Renrano.Core.Langs.Locked);
        }
        #region 根据csv生成表格
        /// <summary>
        /// Order matters: the group buttons must exist before LoadFileData, because its country
        /// selection calls StripButton_Click with listRadiobtn[0].
        /// </summary>
        private void innitialUI()
        {
            CreateControls();

            LoadFileData();
        }

        /// <summary>
        /// GridView初始化
        /// </summary>
        /// <param name="dgv"></param>
        public void datagridview_InitialLoad(Control control)
        {
            this.control = control;

            // Loads the data-source settings that GetDataSourceItem reads later.
            Renrano.Core.DataModel.ControlCmdData.LoadSetting();
            // Adds three coloured ellipse images, light grey, blue and dark green, after the image
            // that the designer already put in the list.
            this.imgLs_SequenceListTree.Images.Add(Renrano.Component.HelperWin.GetBitmapEllipse(Color.LightGray));//0
            this.imgLs_SequenceListTree.Images.Add(Renrano.Component.HelperWin.GetBitmapEllipse(Color.FromArgb(20, 136, 255)));
            this.imgLs_SequenceListTree.Images.Add(Renrano.Component.HelperWin.GetBitmapEllipse(Color.DarkGreen));

            #region 界面
            // Tells the grid to treat columns 0 and 6 as combined; column 6 is also the one that
            // starts a per-menu read when clicked.
            uC_ParameterDgv.GetCombineColumnFunc += () => new List<int> { 0, 6 };
            // Hands the shared row list, the status callback, the column builder, the group-reset
            // function and a multi-key filter to the grid.
            uC_ParameterDgv.Init(ShinebusDevice, paraDetails, ShowResultString
                                  , () => Renrano.Component.Cls.HelperExperSequence.CreateEEPROMParaCol(uC_ParameterDgv.dgv_SequenceRunState),
                                  SwitchDifferentTypesParamFunc,
                                  (s, index) => {
                                      // Filter callback: the rows become the union of the matches
                                      // for each non-empty key in s, taken from the current group.
                                      // An entry that matches two keys appears twice.
                                      paraDetails.Clear();
                                      for (int i = 0; i < s.Count; i++)
                                      {
                                          string Key = s[i].ToString();
                                          if (!string.IsNullOrEmpty(Key))
                                          {
                                              List<ShineBus.Model.ParaDetailInfo> detailInfos = new List<ShineBus.Model.ParaDetailInfo>();
                                              // Throws if strDicname is not a live group key, for
                                              // example before a country has been selected.
                                              foreach (ShineBus.Model.ParaDetailInfo item in dicParaDetailInfo[strDicname])
                                              {
                                                  // The match is a case-sensitive substring test on
                                                  // name, menu and address, plus the lower-cased name.
                                                  // So the key "volt" matches "Voltage", while "VOLT"
                                                  // matches only names that contain "VOLT".
                                                  if (item.ParaName.IndexOf(Key) > -1 || item.ParaPropertyName.IndexOf(Key) > -1 || item.Addr.IndexOf(Key) > -1
                                                          || item.ParaName.ToLower().IndexOf(Key) > -1)
                                                  {
                                                      detailInfos.Add(item);
                                                  }
                                              }
                                              paraDetails.AddRange(detailInfos);
                                              uC_ParameterDgv.Bl_SequenceRunStates.ResetBindings();
                                          }
                                      }
                                      // Rebinds even when every key is empty, which leaves the
                                      // grid empty because the list was cleared first.
                                      uC_ParameterDgv.Bl_SequenceRunStates.ResetBindings();
                                  });
            // List replies are resolved into register values and single replies into per-entry
            // values. ResolveParaData checks KeyUI so that only the page whose key matches handles
            // a reply.
            uC_ParameterDgv.Downloader.OnReceivedListDataHandler += ResolveParaData;
            uC_ParameterDgv.Downloader.OnReseiveSingleDataHandler += OnResolveSingleData;
            // Uses the base-class downloader, while the two handlers above use the grid's
            // Downloader.
            downloader.OnReceivedErrorHandler += OnSerialError;

            // CellBeginEdit records the current entry before EditingControlShowing runs, which
            // needs CurrentParaInfo to fill the combo.
            uC_ParameterDgv.dgv_SequenceRunState.CellBeginEdit += Dgv_SequenceRunState_CellBeginEdit;
            uC_ParameterDgv.dgv_SequenceRunState.CellClick += Dgv_SequenceRunState_CellClick1;
            uC_ParameterDgv.dgv_SequenceRunState.EditingControlShowing += dgvTableFields_EditingControlShowing;
            #endregion
        }

        /// <summary>
        /// Switches the view to the safety group and clears each entry's Input. It does the same
        /// work as a click on the first radio button, but does not touch the port or the buttons.
        /// </summary>
        private void SwitchDifferentTypesParamFunc()
        {
            try
            {
                strDicname = "安规参数";
                if (dicParaDetailInfo.ContainsKey(strDicname ?? "") && dicParaDetailInfo[strDicname ?? ""].Count > 0)
                {
                    paraDetails.Clear();
                    for (int i = 0; i < dicParaDetailInfo[strDicname ?? ""].Count; i++)
                    {
                        ShineBus.Model.ParaDetailInfo mRow = dicParaDetailInfo[strDicname ?? ""][i];
                        // Input is cleared on the stored entries, so an earlier unsent input is
                        // dropped across every view that shares them.
                        mRow.Input = "";
                    }
                    // Adds the same entry objects, not copies, so values written by reply handlers
                    // show in both the row list and the dictionary.
                    paraDetails.AddRange(dicParaDetailInfo[strDicname ?? ""]);
                    uC_ParameterDgv.Bl_SequenceRunStates.ResetBindings();
                    uC_ParameterDgv.CurrentRowIndex = 0;
                }
            }
            catch (Exception ex)
            {
                DuiHelpers.DuiHelperLog.WriteErrorLog(ex);
            }
        }



        /// <summary>
        /// 加载csv文件
        /// </summary>
        void LoadFileData()
        {
            // Builds every country's parameter groups from the first table returned for this type,
            // selects the current country, and shows the safety group. Any exception aborts the
            // rest of the load and is logged.
            try
            {
                List<DataTable> listAll = new List<DataTable>();
                //根据csv前面文件生成表格
                List<string> strCountryNameLst = new List<string> { "无", "奥地利", "EN50549-1", "N4105", "CEI-0-21(≤11.08KW)", "CEI-0-21(＞11.08KW)", "波兰", "CEI-0-16", "G99", "G98", "NI G99", "NI G98", "瑞典" };

                // Makes sure each built-in country has empty dictionaries, so later Add calls and
                // key lookups on these names do not fail.
                foreach (string CountryName in strCountryNameLst)
                {
                    if (!dicCountryPara.ContainsKey(CountryName)) dicCountryPara.Add(CountryName, new Dictionary<string, List<ShineBus.Model.ParameterInfoModel>>());
                    if (!dicCountryParaInfo.ContainsKey(CountryName)) dicCountryParaInfo.Add(CountryName, new Dictionary<string, List<ShineBus.Model.ParaDetailInfo>>());
                }
                // The combo is hidden, but its text still picks the country in
                // cb_country_SelectedValueChanged and titles the PDF.
                cb_country.DataSource = strCountryNameLst;
                // Starts empty each load; the background join further down matches against it.
                TempStandardParamLst = new List<ShineBus.UI.UC_ParameterSetting.TempPara>();
                strDicname = "安规参数";
                List<ShineBus.Model.ParaFileFormatModel> parmLst = new List<ShineBus.Model.ParaFileFormatModel>();
                // Only the first table is used; with no tables, parmLst stays empty and no country
                // gets any groups.
                List<DataTable> lstCreateTable = Renrano.Shinebus.Helper.ShinebusHelperMainUI.GetCreatetDataTable(typeof(UC_EEPROMParameter));

                DataTable dt = lstCreateTable.ElementAtOrDefault(0);
                if (dt != null)
                {
                    parmLst = DuiHelpers.DuiHelperConvert.DataTableToList<ShineBus.Model.ParaFileFormatModel>(dt);
                }
                // Countries named in the language resource are added on top of the built-in list;
                // empty names and "无" are skipped.
                string[] nameStr = Renrano.Core.PubLangSer.Lang(Renrano.Core.Langs.CountryNameList).Split(',');

                for (int k = 0; k < nameStr.Length; k++)
                {
                    if (string.IsNullOrEmpty(nameStr[k])) continue;
                    if (nameStr[k] == "无") continue;
                    // Add throws on a name already in the dictionary, including any built-in name.
                    // The outer catch then logs it and skips the rest of the load.
                    dicCountryPara.Add(nameStr[k], new Dictionary<string, List<ShineBus.Model.ParameterInfoModel>>());
                    dicCountryParaInfo.Add(nameStr[k], new Dictionary<string, List<ShineBus.Model.ParaDetailInfo>>());
                }
                List<string> otherpage = new List<string>();
                // Each definition row can belong to several countries. One pair of entries is
                // built per country, so each country gets its own objects and its own values.
                if (parmLst != null)
                {
                    for (int i = 0; i < parmLst.Count; i++)
                    {
                        ShineBus.Model.ParaFileFormatModel m = parmLst[i];
                        // countryString is a comma-separated list of country keys. Each non-empty
                        // name must already be a key above, or the dictionary lookup throws and
                        // the whole load stops.
                        string[] country = m.countryString.Split(',');
                        for (int cty = 0; cty < country.Length; cty++)
                        {
                            string str = country[cty];
                            // Skips the empty piece left by a trailing or doubled comma, for
                            // example "G99,,G98,".
                            if (str == "") continue;
                            // Builds the lookup record used for address blocks; FirstLevelMenu is
                            // what the column-6 click filters on.
                            ShineBus.Model.ParameterInfoModel parameterInfoModel = new ShineBus.Model.ParameterInfoModel { Paraname = m.NewParaName, Addr = m.StartAdd, Remark = "地址:" + m.StartAdd + ",倍率:" + m.Ratio, FirstLevelMenu = m.FirstMenu, SecondLevelMenu = m.SecMenu };
                            if (!otherpage.Contains(m.FirstMenu))
                            {
                                otherpage.Add(m.FirstMenu);
                            }
                            // Builds the row record the grid shows. ParaPropertyName holds the
                            // first-level menu, and Remark and RTURemark hold the address text
                            // shown as a tooltip.
                            ShineBus.Model.ParaDetailInfo parameterDetailInfo = new ShineBus.Model.ParaDetailInfo();
                            parameterDetailInfo.ParaName = m.NewParaName;
                            parameterDetailInfo.ParaPropertyName = m.FirstMenu;
                            parameterDetailInfo.IsAutoBegin = false;
                            parameterDetailInfo.Remark = Core.PubLangSer.Lang(Core.Langs.Addr) + ":" + m.StartAdd;
                            // Reloads the settings for every row and country before looking up the
                            // data-source list.
                            Core.DataModel.ControlCmdData.LoadSetting();
                            // A row whose data-source key finds no items keeps DataSources as
                            // returned; the edit handlers use null DataSources to mean free-text
                            // input.
                            List<Core.DataModel.DataSourceItem> dataSource = Core.DataModel.ControlCmdData.GetDataSourceItem(m.ParaDataSource.Trim());
                            parameterDetailInfo.DataSources = dataSource;
                            parameterDetailInfo.Value = "";
                            parameterDetailInfo.Addr = m.StartAdd;
                            parameterDetailInfo.CN = m.ParaDataSource;
                            parameterDetailInfo.EN = m.En;
                            parameterDetailInfo.TW = m.TW;
                            parameterDetailInfo.Country = m.countryString;
                            parameterDetailInfo.Unite = m.Unit;
                            parameterDetailInfo.Signed = m.Signed;
                            parameterDetailInfo.RTURemark = parameterDetailInfo.Remark;
                            parameterDetailInfo.Ratio = Convert.ToDouble(m.Ratio);
                            parameterDetailInfo.ParaDataType = (Renrano.Core.ReadType)Enum.Parse(typeof(Core.ReadType), m.DataType.Trim());

                            // Max holds the read code. Reads group entries by it, and replies
                            // compare it with the reply's function code.
                            parameterDetailInfo.Max = m.Range;//取得取消，范围实际是数据读取方式，设为max


                            // In English mode the display name and the menu come from the English
                            // columns. FirstLevelMenu in the lookup record keeps the Chinese menu.
                            if (Renrano.Component.Cls.ConfigFileModify.GetConfigFileModel().Language == "EN")
                            {
                                parameterInfoModel.Paraname = parameterDetailInfo.EN;
                                parameterDetailInfo.ParaName = parameterDetailInfo.EN;
                                parameterDetailInfo.ParaPropertyName = m.FirstMenuEn;
                            }

                            #region 将新数据添加进字典
                            // Groups are keyed by the trimmed second-level menu; the first row of
                            // a group creates both lists, and later rows append to them.
                            if (!dicCountryPara[str].ContainsKey(m.SecMenu.Trim()))
                            {
                                dicCountryPara[str].Add(m.SecMenu.Trim(), new List<ShineBus.Model.ParameterInfoModel> { parameterInfoModel });
                                dicCountryParaInfo[str].Add(m.SecMenu.Trim(), new List<ShineBus.Model.ParaDetailInfo> { parameterDetailInfo });
                            }
                            else
                            {
                                dicCountryPara[str][m.SecMenu.Trim()].Add(parameterInfoModel);
                                dicCountryParaInfo[str][m.SecMenu.Trim()].Add(parameterDetailInfo);
                            }
                            #endregion
                        }


                    }
                }


                // Called directly so the live dictionaries are filled from the selected country
                // without waiting for a combo event.
                cb_country_SelectedValueChanged(cb_country, EventArgs.Empty);
                #region 显示德国小储能页面
                // Only runs when the language resource names this country and that name is in the
                // country list.
                if (!string.IsNullOrEmpty(Core.PubLangSer.Lang(Core.Langs.德国小储能用户自定义名称)))
                {
                    string countryStr = Core.PubLangSer.Lang(Core.Langs.德国小储能用户自定义名称);
                    // When present, the live dictionaries are replaced with this country's groups.
                    if (nameStr.Contains(countryStr))
                    {
                        dicParaDetailInfo.Clear();
                        dicPraAll.Clear();
                        // Copies references to the lists, so later changes to the entries show in
                        // both the live and the per-country dictionaries.
                        foreach (KeyValuePair<string, List<ShineBus.Model.ParameterInfoModel>> Item in dicCountryPara[countryStr]) dicPraAll.Add(Item.Key, Item.Value);
                        foreach (KeyValuePair<string, List<ShineBus.Model.ParaDetailInfo>> Item in dicCountryParaInfo[countryStr]) dicParaDetailInfo.Add(Item.Key, Item.Value);

                    }
                    try
                    {
                        // The remap runs on a pool thread while the UI continues; the try around
                        // it covers only starting the task.
                        Task.Factory.StartNew(() =>
                        {
                            // The four group keys; each must exist for this country or the lookup
                            // inside the task throws.
                            string[] mtype1 = { "安规参数", "系统参数", "控制参数", "其他参数" };

                            for (int j = 0; j < mtype1.Length; j++)
                            {
                                string name = mtype1[j];
                                // Pairs each entry with the items in TempStandardParamLst that
                                // have the same name, keeping that item's Country.
                                var temp = from m in dicCountryPara[countryStr][name] from t in TempStandardParamLst where m.Paraname == t.Name select new { ParaAll = m, country = t.Country };
                                var tempp = from m in dicCountryParaInfo[countryStr][name] from t in TempStandardParamLst where m.ParaName == t.Name select new { ParaAll = m, country = t.Country };
                                // Starts at 1 to skip "无". For every other built-in country, each
                                // group is replaced by the entries paired with that country.
                                for (int i = 1; i < strCountryNameLst.Count; i++)
                                {
                                    string CountryName = strCountryNameLst[i];
                                    List<ShineBus.Model.ParameterInfoModel> lstp = temp.Where(o => o.country == CountryName).Select(o => o.ParaAll).ToList();
                                    dicCountryPara[CountryName][name] = lstp;
                                    List<ShineBus.Model.ParaDetailInfo> lstd = tempp.Where(o => o.country == CountryName).Select(o => o.ParaAll).ToList();
                                    dicCountryParaInfo[CountryName][name] = lstd;
                                }
                            }
                        });

                    }
                    catch (Exception ex)
                    {
                        DuiHelpers.DuiHelperLog.WriteErrorLog(ex);
                    }

                    // If the safety group is missing from the live dictionaries, this throws and
                    // the grid stays empty.
                    paraDetails.Clear();
                    // Shows the safety group of the live dictionaries after the remap has been
                    // started.
                    paraDetails.AddRange(dicParaDetailInfo["安规参数"]);
                    uC_ParameterDgv.Bl_SequenceRunStates.ResetBindings();
                }
                #endregion
            }
            catch (Exception ex)
            {
                DuiHelpers.DuiHelperLog.WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// 构造项目
        /// </summary>
        private void CreateControls()
        {
            // Builds the group radio buttons and the read button in pl_totalname, wires search,
            // and moves the grid's multi-select combo into the toolbar row.
            try
            {
                // Row 0 holds pl_totalname. With an absolute height of 0 it collapses, so the
                // buttons added below sit in a row of zero height.
                tableLayoutPanel3.RowStyles[0].SizeType = SizeType.Absolute;
                tsbtn_search.Click += SearchBtnClick;
                tsbtn_search.Text = Core.PubLangSer.Lang(Core.Langs.Looking);
                tstxt_searchContent.TextChanged += SearchTextChange;
                tableLayoutPanel3.RowStyles[0].Height = 0;
                button_ReadSafetyParameter.Text = Core.PubLangSer.Lang(Core.Langs.ReadPara);

                #region 添加的控件增加到dock
                // Docked right inside the flow panel so it lines up with the other toolbar
                // controls.
                uC_ParameterDgv.uC_MultiCombobox1.Dock = DockStyle.Right;

                pl_SelectContent.Controls.Add(uC_ParameterDgv.uC_MultiCombobox1);

                #endregion

                #region 生成国家菜单
                ToolStrip toolstrip = new ToolStrip();
                int leftpoint = 20;
                Button tsBtn_Read = new Button
                {
                    Name = "TSB_Read",
                    Width = 80,
                    Height = 30,
                    FlatStyle = FlatStyle.Flat,
                    Text = Core.PubLangSer.Lang(Core.Langs.OneClickRead) ?? "",
                    BackColor = Color.FromArgb(20, 136, 255),
                    ForeColor = Color.White,
                    Font = new System.Drawing.Font("微软雅黑", 9f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)))
                };
                // One radio button per group. The enum name becomes part of the button Name, which
                // StripButton_Click uses to find the group key again.
                var arr = new[] { Core.Langs.安规参数, Core.Langs.系统参数, Core.Langs.控制参数, Core.Langs.其他参数 };
                foreach (var item in arr)
                {
                    // For example, the name "TSB_系统参数" yields "系统参数" when StripButton_Click splits
                    // it on '_'.
                    RadioButton country = new RadioButton
                    {
                        Name = "TSB_" + item,
                        Width = 56,
                        Text = Core.PubLangSer.Lang(item),
                    };

                    listRadiobtn.Add(country);
                    // The safety group starts checked to match the group that LoadFileData shows.
                    if (item.ToString() == "安规参数")
                    {

                        country.Checked = true;
                    }
                    // Buttons are placed 100 pixels apart from x = 20: 20, 120, 220, 320, and the
                    // read button lands at 420.
                    country.Location = new Point(leftpoint, 5);
                    country.Width = 100;
                    country.Click += StripButton_Click;
                    pl_totalname.Controls.Add(country);
                    leftpoint += 100;
                }
                // Uses the same handler as the designer's read button.
                tsBtn_Read.Click += btn_OneReadClick;
                tsBtn_Read.Location = new Point(leftpoint, 0);
                pl_totalname.Controls.Add(tsBtn_Read);


                #endregion
            }
            catch (Exception ex)
            {
                DuiHelpers.DuiHelperLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Reads the whole current group: one read per distinct read code (Max) among its entries,
        /// started on a pool thread.
        /// </summary>
        private void btn_OneReadClick(object sender, EventArgs e)
        {
            try
            {

                List<ushort> listCode = new List<ushort>();
                // Entries are grouped by read code, so Max values "3", "3", "4" give the codes 3
                // and 4. A Max that is null or not numeric is skipped by TryParse.
                IEnumerable<IGrouping<string, ShineBus.Model.ParaDetailInfo>> group = dicParaDetailInfo[strDicname].GroupBy(o => o.Max);
                foreach (IGrouping<string, ShineBus.Model.ParaDetailInfo> item in group)
                {
                    Debug.WriteLine(item.Key);
                    ushort addr;
                    if (ushort.TryParse(item.Key, out addr))
                    {
                        listCode.Add(addr);
                    }
                }
                // Tries once to open the port; the status below reports the state after that
                // attempt.
                if (!uC_ParameterDgv.Devicer.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)
                    uC_ParameterDgv.Devicer.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.openSerial();
                if (!uC_ParameterDgv.Devicer.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)
                {
                    // Enum.Parse needs strDicname to be a Langs member name; if it is not, it
                    // throws and the error is logged instead of shown.
                    Result = "         " + Core.PubLangSer.Lang((Renrano.Core.Langs)Enum.Parse(typeof(Renrano.Core.Langs), strDicname)) + " 读取错误!";

                }
                else Result = Core.PubLangSer.Lang(Core.Langs.Read) + "...";

                // Switches reply matching to the whole group, so entries from every first-level
                // menu can be filled.
                isReadAllData = true;
                // The read starts even when the port did not open; the error status set above
                // stays until a reply or an error changes it.
                if (listCode != null && listCode.Count > 0)
                {
                    Task.Factory.StartNew(() =>
                    {
                        readParaFunction(listCode);
                    });
                }

            }
            catch (Exception ex)
            {
                DuiHelpers.DuiHelperLog.WriteErrorLog(ex);
            }
        }

        #region 下位机解析数据
        /// <summary>
        /// Entry point for list replies from the downloader. It resolves them only when the shared
        /// KeyUI equals this page's key, then refreshes the grid on the UI thread.
        /// </summary>
        private void ResolveParaData(ShineBus.SerialPortHelper.ServerSerialPort.SerialPortSendModel serialPortSendModel, List<int> listData, UInt16 FirstAddress, string arg3, bool arg4, string FuncCode)
        {
            try
            {

                // The downloader is shared, so a reply is resolved only when the shared KeyUI
                // equals this page's thisKey.
                if (ShineBus.Model.CommonHelper.KeyUI == thisKey)
                {
                    if (listData.Count > 0)
                    {
                        OnResolveArraydata(listData, FirstAddress, arg3, FuncCode);

                        if (IsHandleCreated)
                        {
                            // Handlers run on the serial thread; rebinding must happen on the UI
                            // thread.
                            BeginInvoke(new Action(() =>
                            {
                                uC_ParameterDgv.Bl_SequenceRunStates.ResetBindings();
                            }));
                        }
                    }
                    else
                    {
                        Debug.WriteLine("没有解析数据");
                    }

                }

            }
            catch (Exception ex)
            {
                DuiHelpers.DuiHelperLog.WriteErrorLog(ex);
            }

        }
        /// <summary>
        /// Applies a single-register reply to every row in paraDetails with the same address, and
        /// shows the flag when a free-text entry is filled.
        /// </summary>
        private void OnResolveSingleData(object sender, ShineBus.Common.AllEvent.SendEventArgs e)
        {
            try
            {
                List<ShineBus.Model.ParaDetailInfo> finds = null;
                // Addresses "1" and "89" are also matched on ratio, so the reply reaches only the
                // entry whose ratio equals the sender's.
                if (e.Sender.Name == "1" || e.Sender.Name == "89")
                    finds = paraDetails.FindAll(o => o.Addr == e.Sender.Name && o.Ratio == e.Sender.Ratio);
                else
                    finds = paraDetails.FindAll(o => o.Addr == e.Sender.Name);

                for (int i = 0; i < finds.Count; i++)
                {
                    var find = finds[i];
                    if (find != null)
                    {
                        // For those two addresses, the bare "Read succeed" and "Read Unsucceed"
                        // flags leave the value alone.
                        if ((e.Sender.Name == "1" || e.Sender.Name == "89") && (e.Sender.Flag == "Read succeed" || e.Sender.Flag == "Read Unsucceed")) continue;
                        find.Value = e.Sender.Content;
                        // On a failed flag the content already written is kept, and neither Input
                        // nor the status text is touched.
                        if (e.Sender.Flag.Contains("Unsucceed"))
                        {
                            find.Value = find.Value;
                        }
                        else
                        {
                            find.Value = e.Sender.Content;
                            // Only free-text entries, those without DataSources, copy the content
                            // into Input and update the status.
                            if (find.DataSources == null)
                            {
                                find.Input = e.Sender.Content;

                                if (this.IsHandleCreated)
                                {
                                    this.BeginInvoke(new Action(() =>
                                    {

                                        ShowResultString(e.Sender.Flag);
                                        // Resets the item at CurrentRowIndex, the row last edited,
                                        // not the index of the matched entry.
                                        uC_ParameterDgv.Bl_SequenceRunStates.ResetItem(uC_ParameterDgv.CurrentRowIndex);
                                    }));

                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                DuiHelpers.DuiHelperLog.WriteErrorLog(ex);
            }
        }


        /// <summary>
        /// Shows the serial error as the status and passes a read-failure text to the shared
        /// after-receive callback, if one is set.
        /// </summary>
        void OnSerialError(ShineBus.SerialPortHelper.ServerSerialPort.SerialPortSendModel serialPortSendModel, string obj)
        {
            // A null message becomes empty, which locks no columns. Any other text without a
            // success word keeps them locked until a later success.
            Result = obj ?? "";
            Renrano.Component.Cls.HelpAction.OnReceiveDataAfterShowString?.Invoke(Core.PubLangSer.Lang(Core.Langs.READFAILURE) + "!");
        }
        string readResolveA(out string texbox, UInt16 addr, double ratio, UInt16 data)
        {
            texbox = (Convert.ToDouble(data) / ratio).ToString();
            int index = texbox.IndexOf(".");
            if (index < 0)
            {
                index = texbox.Length;
                index = texbox.Length;
            }
            int rightlen = texbox.Length - index - 1;
            if (rightlen > 2 && ratio.ToString() != "0.05")
            {
                texbox = (Convert.ToDouble(data) / ratio).ToString("#0.0");
            }
            if (ratio == 20 || ratio == 50)
            {
                if (addr == 178 || addr == 144 || addr == 335)
                {
                    int type1 = 1000;
                    texbox = (Convert.ToDouble(data) * ratio / type1).ToString("#0.000");
                }
                else
                    texbox = (Convert.ToDouble(data) * ratio).ToString("#0");
            }
            return texbox;
        }
        /// <summary>
        /// Writes the decoded values of a register block into matching entries of group str.
        /// Register i maps to address firstadd + i. It returns true once a non-empty block is
        /// processed, and false on empty input or any exception.
        /// </summary>
        bool OnResolveArraydata(List<int> redata, ushort firstadd, string str, string FuncCode)
        {

            bool ret = false;
            try
            {
                // str is the group name passed with the read; an empty name leaves every entry
                // untouched.
                if (!string.IsNullOrEmpty(str))
                {

                    if (redata.Count > 0)
                    {
                        string Allfirstlevelname = "";
                        for (int i = 0; i < redata.Count; i++)
                        {
                            List<ShineBus.Model.ParaDetailInfo> find7 = null;
                            // Per-menu mode: only entries in the first-level menu of the block's
                            // first address are matched.
                            if (!isReadAllData)
                            {
                                // First throws when no lookup record has exactly this first
                                // address; the catch then logs it and returns false. Block starts
                                // built by the column-6 click come from these records.
                                ShineBus.Model.ParameterInfoModel firstAddItem = dicPraAll[str].First(o => o.Addr == firstadd.ToString());
                                // FuncCode is parsed as hex and Max as decimal, so a FuncCode of
                                // "44" matches entries whose Max is "68". For example, with
                                // firstadd 100 and i = 3 the address must be "103".
                                find7 = dicParaDetailInfo[str].FindAll(o => o.Addr.Trim() == (i + firstadd).ToString().Trim() && o.ParaPropertyName == firstAddItem.FirstLevelMenu && o.Max != null && Convert.ToInt16(FuncCode, 16) == int.Parse(o.Max));
                                Allfirstlevelname = firstAddItem.FirstLevelMenu;
                            }
                            else
                            {
                                // Whole-group mode matches only on address and read code, across
                                // all menus of the group.
                                find7 = dicParaDetailInfo[str].FindAll(o => o.Addr.Trim() == (i + firstadd).ToString().Trim() && o.Max != null
                                           && Convert.ToInt16(FuncCode, 16) == int.Parse(o.Max)
                                    );
                                Allfirstlevelname = strDicname;
                            }
                            if (find7 == null) continue;
                            for (int j = 0; j < find7.Count; j++)
                            {
                                // The raw register is always stored. The cast wraps a negative
                                // value, so -1 becomes "65535".
                                find7[j].RegisterValue = ((UInt16)redata[i]).ToString();

                                UInt16 regvalue = (UInt16)redata[i];
                                string temp = "";
                                ShineBus.Model.ParaDetailInfo item = find7[j];
                                string symble = item.Signed;
                                double rat = item.Ratio;
                                int redataitem = redata[i];
                                switch (symble)
                                {
                                    case "Uint16":
                                        // For a Uint16 entry whose name contains "Serial number",
                                        // the two bytes are reordered high byte first and each is
                                        // turned into a character. So the register holds two
                                        // characters of the serial number.
                                        temp = ShineBus.Common.DuiHelperModbusProtocol.GetUshortRegister(1, (UInt16)redataitem);
                                        if (item.ParaName.Contains("Serial number"))
                                        {
                                            UInt16 temps = UInt16.Parse(temp);
                                            temp = "";
                                            List<byte> bytels = BitConverter.GetBytes(temps).Reverse().ToList();
                                            for (int z = 0; z < bytels.Count; z++)
                                            {
                                                temp += ShineBus.Common.HelperConvert.Chr(bytels[z]);
                                            }
                                        }
                                        break;
                                    // Uint8 keeps only the first byte from ToBytes. For a name
                                    // containing "机器序列号" that byte becomes a character and is
                                    // appended to temp, which starts empty for each entry.
                                    case "Uint8":
                                        if (item.ParaName.Contains("机器序列号")) temp += ShineBus.Common.HelperConvert.Chr(ShineBus.Common.HelperConvert.ToBytes(redataitem)[0]);
                                        else temp = ShineBus.Common.HelperConvert.ToBytes(redataitem)[0].ToString();
                                        break;
                                    case "Uint32":
                                        // Uses the next register as well. When this entry's
                                        // register is the last in the block, redata[i + 1] is out
                                        // of range, and the catch returns false with the earlier
                                        // entries already updated.
                                        temp = ShineBus.Common.DuiHelperModbusProtocol.GetTwoRegisterValue(1, (UInt16)redataitem, (UInt16)redata[i + 1]);
                                        break;
                                    // Casting to Int16 reads the register as signed, so 65535
                                    // shows as -1.
                                    case "int16":
                                        temp = ShineBus.Common.DuiHelperModbusProtocol.GetUshortRegister(1, (Int16)redataitem);
                                        break;
                                    // Any other Signed value leaves temp empty, and the entry's
                                    // Value is cleared.
                                    default:
                                        break;
                                }

                                find7[j].RTUOriginalValue = "";
                                // Clears RTUOriginalValue, so a data-source choice made earlier no
                                // longer shows once a fresh value arrives.
                                find7[j].Value = temp;
                            }

                        }
                        // True even when no entry matched any register in the block.
                        ret = true;
                        Debug.WriteLine(FuncCode);
                        // Only a reply with function code "46" posts the success status, which
                        // also unlocks the columns through Result.
                        if (FuncCode == "46")
                        {
                            Result = "         " + Core.PubLangSer.Lang(Core.Langs.ReadParaSucceed) + "!";
                        }

                    }

                }
                return ret;
            }
            catch (Exception ex)
            {
                DuiHelpers.DuiHelperLog.WriteErrorLog(ex);
                return false;
            }
        }



        #endregion

        #region 命令客户端发送数据
        /// <summary>
        /// Sends one array read per read code for the current group. Each read's first argument is
        /// the code narrowed to a byte, and 125 is passed as the last argument. The port is
        /// reopened before each code if it has dropped.
        /// </summary>
        private void readParaFunction(List<UInt16> firstCode)
        {
            try
            {
                for (int i = 0; i < firstCode.Count; i++)
                {
                    if (!uC_ParameterDgv.Downloader.deviceShinebus.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)
                    {
                        uC_ParameterDgv.Downloader.deviceShinebus.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.openSerial();
                    }

                    UInt16 address = firstCode[i];
                    // Code 68 gets reads starting at offsets 0 and 50 here.
                    if (address == 68)
                    {
                        uC_ParameterDgv.Downloader.ReadArrayRegisterData((Byte)firstCode[i], ShineBus.Model.CommonHelper.Address, 0, strDicname, 125);
                        uC_ParameterDgv.Downloader.ReadArrayRegisterData((Byte)firstCode[i], ShineBus.Model.CommonHelper.Address, 0 + 50, strDicname, 125);
                    }
                    // Code 67 reads from offsets 0 and 100. Every other code, 68 included, takes
                    // the else branch and reads from offset 0.
                    if (address == 67)
                    {
                        uC_ParameterDgv.Downloader.ReadArrayRegisterData((Byte)firstCode[i], ShineBus.Model.CommonHelper.Address, 0, strDicname, 125);

                        uC_ParameterDgv.Downloader.ReadArrayRegisterData((Byte)firstCode[i], ShineBus.Model.CommonHelper.Address, 0 + 100, strDicname, 125);
                    }
                    else
                        uC_ParameterDgv.Downloader.ReadArrayRegisterData((Byte)firstCode[i], ShineBus.Model.CommonHelper.Address, 0, strDicname, 125);
                }

            }
            catch (Exception ex)
            {
                DuiHelpers.DuiHelperLog.WriteErrorLog(ex);
            }
        }


        #endregion


        /// <summary>
        /// Exports whatever rows the grid binding holds now, so after a search only the matches are
        /// written.
        /// </summary>
        private void toolStripMenuItem_partData_Click(object sender, EventArgs e)
        {
            if (uC_ParameterDgv.Bl_SequenceRunStates.Count > 0)
            {
                List<ShineBus.Model.ParaDetailInfo> lst = new List<ShineBus.Model.ParaDetailInfo>();
                // Copies the bound entries into a plain list, which ListObjectToDataTable turns
                // into a table.
                lst.AddRange(uC_ParameterDgv.Bl_SequenceRunStates);
                DataTable dtResult = DuiHelpers.DuiHelperConvert.ListObjectToDataTable(lst);
                string des = "参数名称,实际值";
                if (dtResult != null)
                {
                    // Passes the header "参数名称,实际值", column indexes 1 and 5 and the "EEPROM_"
                    // prefix; a success message is shown only when the export reports success.
                    bool isSuccess = Renrano.Component.Cls.FileExport.DataToString(dtResult, des, new List<int> { 1, 5 }, "EEPROM_");
                    if (isSuccess)
                    {
                        ShineBus.Common.ShinebusHelpWin.ShowMessage($"{Core.PubLangSer.Lang(Core.Langs.Output_data)}{Core.PubLangSer.Lang(Core.Langs.成功)}", ShineBus.Common.ShinebusHelpWin.MajorForm);
                    }
                }
            }
        }

        /// <summary>
        /// Runs on click and sets IsRead on every entry in every live group to the checkbox state.
        /// IsRead is the flag the PDF export filters on.
        /// </summary>
        private void checkBox_allSelectPrint_CheckedChanged(object sender, EventArgs e)
        {
            string currentDicname = strDicname;
            foreach (var item in dicParaDetailInfo)
            {
                string str = item.Key;
                // strDicname is restored after the loop, so search, reads and refresh keep
                // working on the current group.
                strDicname = str;
                // Every Addr must parse as an integer; otherwise int.Parse throws out of this
                // click handler.
                List<ShineBus.Model.ParaDetailInfo> ListRecord = item.Value.OrderBy(o => int.Parse(o.Addr)).ToList();
                if (lstAddressCode != null) lstAddressCode.Clear();
                else lstAddressCode = new List<ushort>();

                if (ListRecord != null && ListRecord.Count > 0)
                {
                    for (int j = 0; j < ListRecord.Count; j++)
                    {
                        UInt16 code = UInt16.Parse(ListRecord[j].Addr);
                        // Changes the shared entry objects, so the flag also applies to the
                        // per-country lists that hold them.
                        ListRecord[j].IsRead = checkBox_allSelect.Checked;
                    }
                }
                uC_ParameterDgv.Bl_SequenceRunStates.ResetBindings();
            }
            strDicname = currentDicname;
        }

        /// <summary>
        /// Closes the port if it is connected, then writes the checked safety-group entries to a
        /// PDF: an optional system table, then one two-column table per first-level menu.
        /// </summary>
        private void 导出文档PDFToolStripMenuItem_Click(object sender, EventArgs e)
        {

            label_output.Text = "";
            label_output.Text = "Exporting  ...";
            {
                // The port stays closed after export; a later read or group switch reopens it.
                if (uC_ParameterDgv.Downloader.deviceShinebus.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)
                    uC_ParameterDgv.Downloader.deviceShinebus.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.closeSerial();
                #region 文字处理部分
                List<ShineBus.Model.ParaDetailInfo> ListRecord = new List<ShineBus.Model.ParaDetailInfo>();
                foreach (KeyValuePair<string, List<ShineBus.Model.ParaDetailInfo>> item in dicParaDetailInfo)
                {
                    if (item.Key == "安规参数")
                    {
                        // Only checked entries of the safety group are exported, taken from the
                        // live dictionary rather than the filtered rows.
                        List<ShineBus.Model.ParaDetailInfo> ListRecords = item.Value.FindAll(o => o.IsRead == true);
                        ListRecord.AddRange(ListRecords);
                    }
                }

                // One table per first-level menu, in the order the menus first appear.
                var groupbyValue = ListRecord.GroupBy(x => new { x.ParaPropertyName }).ToList();
                Renrano.Component.Cls.PDFControler controler = new Renrano.Component.Cls.PDFControler();
                // The country text is passed to the PDF controller, and the callback fills the
                // document it supplies.
                controler.GetInstance(cb_country.Text, (document) =>
                {
                    // Without a system-info provider, or when it returns null, the PDF starts
                    // directly with the parameter tables.
                    var dic = GetSystemInfoFunc?.Invoke();
                    if (dic != null)
                    {
                        PdfPTable tableSystem = new PdfPTable(2);
                        PdfPCell titleSystem = new PdfPCell(new Phrase("系统信息", Renrano.Component.Cls.HeaderAndFooterEvent.SetFont(BaseColor.BLACK, "华文中宋", 12, iTextSharp.text.Font.BOLD)));
                        titleSystem.Colspan = 2; titleSystem.Border = 0;
                        titleSystem.BackgroundColor = new BaseColor(240, 248, 255);
                        titleSystem.HorizontalAlignment = Element.ALIGN_LEFT;
                        tableSystem.AddCell(titleSystem);

                        foreach (var item in dic)
                        {
                            string name = item.Key + "=" + item.Value;
                            // An entry with an empty key produces a blank cell, which can be used
                            // to pad the two-column table.
                            if (item.Key == "")
                                name = "";
                            PdfPCell cellSystem = new PdfPCell(new Phrase(name, Renrano.Component.Cls.HeaderAndFooterEvent.SetFont(BaseColor.BLACK, "华文中宋", 12)));
                            cellSystem.Border = 0; cellSystem.BackgroundColor = new BaseColor(240, 248, 255);
                            tableSystem.AddCell(cellSystem);

                        }
                        document.Add(tableSystem);
                        document.Add(Renrano.Component.Cls.HeaderAndFooterEvent.AddParagraph());

                    }
                    for (int i = 0; i < groupbyValue.Count; i++)
                    {
                        var paraObj = groupbyValue[i];
                        PdfPTable tableEeprom = new PdfPTable(2);
                        PdfPCell title = new PdfPCell(new Phrase("EEPROM数据", Renrano.Component.Cls.HeaderAndFooterEvent.SetFont(BaseColor.BLACK, "华文中宋", 14, iTextSharp.text.Font.BOLD)));
                        title.Colspan = 2; title.Border = 0;
                        title.BackgroundColor = new BaseColor(240, 248, 255);
                        title.HorizontalAlignment = Element.ALIGN_LEFT;
                        int count = paraObj.Count();
                        tableEeprom.AddCell(title);
                        for (int j = 0; j < count; j++)
                        {
                            var row = groupbyValue[i].ToList()[j];

                            string name = row.ParaName + "= " + row.Value;

                            PdfPCell cell = new PdfPCell(new Phrase(name ?? "", Renrano.Component.Cls.HeaderAndFooterEvent.SetFont(BaseColor.BLACK, "华文中宋", 12)));
                            cell.Border = 0; cell.BackgroundColor = new BaseColor(240, 248, 255);
                            tableEeprom.AddCell(cell);
                        }
                        // PdfPTable only renders complete rows, so an odd count gets one blank
                        // cell. Five entries give three full rows instead of two rows and a lost
                        // cell.
                        if (count % 2 != 0)
                        {
                            PdfPCell cell = new PdfPCell(new Phrase("", Renrano.Component.Cls.HeaderAndFooterEvent.SetFont(BaseColor.BLACK, "华文中宋", 12)));
                            cell.Border = 0; cell.BackgroundColor = new BaseColor(240, 248, 255);
                            tableEeprom.AddCell(cell);
                        }
                        // Two blank cells form one spacer row at the end of each table.
                        for (int j = 0; j < 2; j++)
                        {
                            PdfPCell cell = new PdfPCell(new Phrase("          ", Renrano.Component.Cls.HeaderAndFooterEvent.SetFont(BaseColor.BLACK, "华文中宋", 12)));
                            cell.Border = 0; cell.BackgroundColor = new BaseColor(240, 248, 255);
                            tableEeprom.AddCell(cell);
                        }

                        document.Add(tableEeprom);
                        document.Add(Renrano.Component.Cls.HeaderAndFooterEvent.AddParagraph());
                    }


                });
                #endregion
                // Set once GetInstance returns without throwing; an exception escapes the handler
                // and this line is not reached.
                label_output.Text = "Export PDF Successfully!";
            }

        }

        /// <summary>
        /// A click in column 6 reads every entry in the clicked row's first-level menu from the
        /// device, in address blocks started on a pool thread.
        /// </summary>
        private void Dgv_SequenceRunState_CellClick1(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Header clicks (RowIndex -1) and other columns do nothing.
                if (e.RowIndex < 0 || e.ColumnIndex != 6) return;
                // Per-menu mode: replies are matched only within the first-level menu of each
                // block's first address.
                isReadAllData = false;
                ShineBus.Model.ParaDetailInfo paraInfo = uC_ParameterDgv.dgv_SequenceRunState.Rows[e.RowIndex].DataBoundItem as ShineBus.Model.ParaDetailInfo;
                // Needs a checked group button; with none checked, nothing is read.
                RadioButton radioButton = listRadiobtn.FirstOrDefault(o => o.Checked);
                if (radioButton != null)
                {
                    string countryName = strDicname;
                    // The current group name is the key into dicPraAll, so it has to equal one of
                    // the group keys. Otherwise the lookup throws and is logged.
                    // Addr must parse as an integer for every entry.
                    List<ShineBus.Model.ParameterInfoModel> paraAlls = dicPraAll[countryName].FindAll(o => o.FirstLevelMenu == paraInfo.ParaPropertyName).OrderBy(o => int.Parse(o.Addr)).ToList();


                    // This only checks the port state; the read below tries to open it.
                    if (!uC_ParameterDgv.Devicer.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)
                        Result = "         读取错误!";

                    else Result = "         " + Core.PubLangSer.Lang(Core.Langs.Read) + "...";

                    // A new list each click, so the background loop of an earlier click keeps
                    // reading from its own list.
                    lstAddressCode = new List<ushort>();
                    if (paraAlls != null && paraAlls.Count > 0)
                    {
                        int firstCode = 0;

                        for (int i = 0; i < paraAlls.Count; i++)
                        {
                            ushort addr = ushort.Parse(paraAlls[i].Addr);
                            // Only entries present in the current rows count. Under a search
                            // filter, hidden entries are neither cleared nor used to start blocks.
                            ShineBus.Model.ParaDetailInfo find = paraDetails.Find(o => o.Addr == paraAlls[i].Addr && o.ParaName == paraAlls[i].Paraname);
                            if (find != null)
                            {
                                find.Value = "";
                                find.RegisterValue = "";
                                // The first entry that is found always starts the first block.
                                if (i == 0 || lstAddressCode.Count == 0)
                                {
                                    lstAddressCode.Add(addr);
                                }
                                else
                                {
                                    // A new block starts when an address is 125 or more past the
                                    // last start. Addresses 0, 10, 130, 200 and 260 give the
                                    // starts 0, 130 and 260, since 200 - 130 = 70 and 260 - 130 =
                                    // 130.
                                    if (addr - firstCode >= 125) lstAddressCode.Add(addr);
                                }
                            }

                            // Tracks the start of the latest block, not the previous address, so
                            // the 125 limit is measured from the block start.
                            if (lstAddressCode.Count > 0) firstCode = lstAddressCode[lstAddressCode.Count - 1];
                        }
                    }
                    ushort readCode;
                    // The clicked row's Max gives the read code for every block; a Max that is not
                    // numeric sends nothing.
                    if (lstAddressCode != null && lstAddressCode.Count > 0 && ushort.TryParse(paraInfo.Max, out readCode))
                    {
                        Task.Factory.StartNew(() =>
                        {
                            try
                            {
                                if (!uC_ParameterDgv.Downloader.deviceShinebus.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)
                                    uC_ParameterDgv.Downloader.deviceShinebus.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.openSerial();
                                // Each block is read from its start address under the current
                                // group name, which OnResolveArraydata then uses as its key.
                                for (int k = 0; k < lstAddressCode.Count; k++)
                                    uC_ParameterDgv.Downloader.ReadArrayRegisterData((Byte)readCode, ShineBus.Model.CommonHelper.Address, lstAddressCode[k], strDicname, 125);
                            }
                            catch (Exception ex)
                            {
                                DuiHelpers.DuiHelperLog.WriteErrorLog(ex);
                            }
                        });
                    }

                }
            }
            catch (Exception ex)
            {
                DuiHelpers.DuiHelperLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// When the data-source combo of a row is shown, replaces its items with the current
        /// entry's DataSources and attaches the commit handler.
        /// </summary>
        private void dgvTableFields_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (e.Control is DataGridViewComboBoxEditingControl
                && uC_ParameterDgv.dgv_SequenceRunState.CurrentCell.ColumnIndex == Index_dataSource
                && uC_ParameterDgv.dgv_SequenceRunState.CurrentCell.RowIndex != -1
                && uC_ParameterDgv.dgv_SequenceRunState.CurrentCell.OwningColumn.Name == "dataSource")
            {
                DataGridViewComboBoxCell comboBox = uC_ParameterDgv.dgv_SequenceRunState.CurrentCell as DataGridViewComboBoxCell;
                // Only combos that already have a data source get the entry's list and the
                // handler.
                if (comboBox.DataSource != null)
                {
                    // CurrentParaInfo was set by CellBeginEdit for this same edit.
                    comboBox.DataSource = CurrentParaInfo.DataSources;
                    dataGridViewComboBox = e.Control as DataGridViewComboBoxEditingControl;
                    //事先移除此方法保证不会被重复绑定
                    dataGridViewComboBox.SelectionChangeCommitted -= dataGridViewComboBox_SelectionChangeCommitted;
                    dataGridViewComboBox.SelectionChangeCommitted += dataGridViewComboBox_SelectionChangeCommitted;
                }
            }
        }
        /// <summary>
        /// Applies a chosen data-source item to the selected row's entry and then writes it to the
        /// device with setSingleData.
        /// </summary>
        private async void dataGridViewComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            try
            {
                ComboBox combo = sender as System.Windows.Forms.ComboBox;
                // Reads the row from the first selected cell, which during the edit is the cell
                // being edited.
                DataGridViewRow row = uC_ParameterDgv.dgv_SequenceRunState.SelectedCells[0].OwningRow;
                ShineBus.Model.ParaDetailInfo selectParaInfo = row.DataBoundItem as ShineBus.Model.ParaDetailInfo;
                uC_ParameterDgv.dgv_SequenceRunState.CurrentRow.Cells[Index_dataSource].Value = (((ComboBox)sender).SelectedItem as Core.DataModel.DataSourceItem).Content;
                // The entry is matched on address, name and ratio, because several entries can
                // share an address.
                ShineBus.Model.ParaDetailInfo find = paraDetails.Find(o => o.Addr == selectParaInfo.Addr && o.ParaName == selectParaInfo.ParaName && o.Ratio == selectParaInfo.Ratio);
                if (find != null)
                {
                    // The item's Index is stored as RTUrange, and its Content as RTUOriginalValue.
                    // Input is cleared, so the choice is the value that setSingleData writes.
                    find.RTUrange = (((ComboBox)sender).SelectedItem as Core.DataModel.DataSourceItem).Index.ToString();
                    find.Input = "";
                    find.RTUOriginalValue = (((ComboBox)sender).SelectedItem as Core.DataModel.DataSourceItem).Content;
                }

                // Exceptions from the awaited write are caught below, because an async void
                // handler would otherwise raise them on the UI thread.
                await uC_ParameterDgv.setSingleData();
            }
            catch (Exception ex)
            {
                DuiHelpers.DuiHelperLog.WriteErrorLog(ex);
            }
        }



        #endregion
        /// <summary>
        /// Resets the rows to the full current group, then narrows them to the matches for the
        /// search text. With no match, a message is shown and the full group stays.
        /// </summary>
        private void SearchBtnClick(object sender, EventArgs e)
        {
            // Filling first means an empty search box shows the whole group.
            paraDetails.Clear();
            paraDetails.AddRange(dicParaDetailInfo[strDicname]);
            uC_ParameterDgv.Bl_SequenceRunStates.ResetBindings();
            string Key = tstxt_searchContent.Text.Trim();
            if (!string.IsNullOrEmpty(Key))
            {
                List<ShineBus.Model.ParaDetailInfo> detailInfos = new List<ShineBus.Model.ParaDetailInfo>();
                foreach (ShineBus.Model.ParaDetailInfo item in dicParaDetailInfo[strDicname])
                {
                    // Same match rules as the filter callback: case-sensitive substrings, plus the
                    // lower-cased name.
                    if (item.ParaName.IndexOf(Key) > -1 || item.ParaPropertyName.IndexOf(Key) > -1 || item.Addr.IndexOf(Key) > -1
                            || item.ParaName.ToLower().IndexOf(Key) > -1)
                    {
                        detailInfos.Add(item);
                    }
                }
                // On a button press an empty result keeps the full group visible, unlike typing,
                // which empties the grid.
                if (detailInfos.Count == 0)
                {
                    MessageBox.Show("当前查找结果为空!");
                }
                else
                {
                    paraDetails.Clear();
                    paraDetails.AddRange(detailInfos);
                    uC_ParameterDgv.Bl_SequenceRunStates.ResetBindings();
                }
            }

            uC_ParameterDgv.Bl_SequenceRunStates.ResetBindings();

        }
        /// <summary>
        /// Refilters on every keystroke with the same rules as the button; clearing the box
        /// restores the full group.
        /// </summary>
        private void SearchTextChange(object sender, EventArgs e)
        {
            paraDetails.Clear();
            paraDetails.AddRange(dicParaDetailInfo[strDicname]);
            uC_ParameterDgv.Bl_SequenceRunStates.ResetBindings();
            string Key = tstxt_searchContent.Text.Trim();
            if (!string.IsNullOrEmpty(Key))
            {
                List<ShineBus.Model.ParaDetailInfo> detailInfos = new List<ShineBus.Model.ParaDetailInfo>();
                foreach (ShineBus.Model.ParaDetailInfo item in dicParaDetailInfo[strDicname])
                {
                    if (item.ParaName.IndexOf(Key) > -1 || item.ParaPropertyName.IndexOf(Key) > -1 || item.Addr.IndexOf(Key) > -1
                            || item.ParaName.ToLower().IndexOf(Key) > -1)
                    {
                        detailInfos.Add(item);
                    }
                }

                // No message here; no match leaves the grid empty until the text changes.
                paraDetails.Clear();
                paraDetails.AddRange(detailInfos);
                uC_ParameterDgv.Bl_SequenceRunStates.ResetBindings();
            }



        }
        #region 右键菜单

        private void RightClick(object sender, EventArgs e)
        {
            ToolStripMenuItem mTemp = sender as ToolStripMenuItem;
            if (mTemp.Tag is string type)
            {
                switch (type)
                {
                    case "Send":

                        #region 单个Get
                        uC_ParameterDgv.ReadSingleData();
                        #endregion
                        break;
                    case "Refresh":                    {

                            #region 刷新当前界面
                            if (innitial && strDicname != "")
                            {
                                paraDetails.Clear();
                                paraDetails.AddRange(dicParaDetailInfo[strDicname ?? ""]);
                                uC_ParameterDgv.Bl_SequenceRunStates.ResetBindings();
                            }
                            #endregion
                        }
                        break;
                    case "Set":
                        #region 单个测试set
                        uC_ParameterDgv.setSingleData();
                        #endregion
                        break;
                    default:
                        break;
                }
            }
        }

        #endregion
        /// <summary>
        /// Shows a status line with the prefix "结果 :  ", posted to the UI thread because callers
        /// come from serial threads.
        /// </summary>
        void ShowResultString(string obj)
        {
            if (this.IsHandleCreated)
            {
                this.BeginInvoke(new Action(() =>
                {

                    // Any text containing "Unsucceed" turns red; everything else, including other
                    // errors, turns blue.
                    if (obj.Contains("Unsucceed")) toolStripTextBoxCMD.ForeColor = Color.Red;
                    else toolStripTextBoxCMD.ForeColor = Color.Blue;
                    toolStripTextBoxCMD.Text = "结果 :  " + obj;
                }));
            }
        }


        /// <summary>
        /// Exports the safety group of the "无" country store whenever the country text is
        /// non-empty, whatever country is selected.
        /// </summary>
        private void ExportExcelFile(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(cb_country.Text))
            {
                // The lookup throws if "无" has no "安规参数" group, that is, when no definition row
                // lists "无".
                DataTable dtResult1 = DuiHelpers.DuiHelperConvert.ListObjectToDataTable(dicCountryParaInfo["无"]["安规参数"]);
                string des = "参数名称,实际值";
                if (dtResult1 != null)
                {
                    // Uses the same header, columns 1 and 5, and prefix as the filtered export.
                    bool isSuccess = Renrano.Component.Cls.FileExport.DataToString(dtResult1, des, new List<int> { 1, 5 }, "EEPROM_");
                    if (isSuccess)
                    {
                        ShineBus.Common.ShinebusHelpWin.ShowMessage($"{Core.PubLangSer.Lang(Core.Langs.Output_data)}{Core.PubLangSer.Lang(Core.Langs.成功)}", ShineBus.Common.ShinebusHelpWin.MajorForm);
                    }
                }
            }
        }

        /// <summary>
        /// Prepares each cell edit: it records the entry, fills a date for address "45", cancels
        /// edits that don't fit the entry type, and fills data-source combos with the entry's
        /// items.
        /// </summary>
        private void Dgv_SequenceRunState_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            DataGridViewRow row = uC_ParameterDgv.dgv_SequenceRunState.Rows[e.RowIndex].Cells[e.ColumnIndex].OwningRow;
            uC_ParameterDgv.CurrentRowIndex = row.Index;
            // Stored for EditingControlShowing and the combo handler, which run after this event
            // for the same cell.
            CurrentParaInfo = row.DataBoundItem as ShineBus.Model.ParaDetailInfo;
            if (e.ColumnIndex == Index_value)
            {
                uC_ParameterDgv.dgv_SequenceRunState.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = CurrentParaInfo.RTURemark;
                // An empty value cell at address "45" is prefilled with the current local time as
                // "yyyy-MM-dd HH:mm:ss".
                if (CurrentParaInfo.Addr == "45" && (string)uC_ParameterDgv.dgv_SequenceRunState.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == "")
                {
                    uC_ParameterDgv.dgv_SequenceRunState.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                }
            }
            // Entries without DataSources are typed into the value column, so their data-source
            // cell cannot be edited.
            if (CurrentParaInfo.DataSources == null && e.ColumnIndex == Index_dataSource)
            {
                e.Cancel = true;
            }
            // Entries with DataSources are set only through the combo, so their value cell is
            // greyed and cannot be edited.
            if (CurrentParaInfo.DataSources != null && e.ColumnIndex == Index_value)
            {
                e.Cancel = true;
                uC_ParameterDgv.dgv_SequenceRunState.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = Color.FromArgb(190, 190, 190);
            }
            DataGridView dgv = sender as DataGridView;
            // Matches by type name, so only plain combo cells are prepared; the row check keeps
            // header cells out.
            if (dgv.CurrentCell.GetType().Name == "DataGridViewComboBoxCell" && dgv.CurrentCell.RowIndex != -1)
            {
                DataGridViewComboBoxCell comboBox = dgv.CurrentCell as DataGridViewComboBoxCell;
                comboBox.DataSource = CurrentParaInfo.DataSources;
                string str1 = "Content";
                string str2 = "Index";
                comboBox.FlatStyle = FlatStyle.Flat;
                comboBox.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
                comboBox.DisplayMember = str1;
                comboBox.ValueMember = str2;
                // Greys and locks the cell one column to the left, the value column, once a combo
                // list is attached.
                if (comboBox.DataSource != null)
                {
                    uC_ParameterDgv.dgv_SequenceRunState.Rows[e.RowIndex].Cells[e.ColumnIndex - 1].ReadOnly = true;
                    uC_ParameterDgv.dgv_SequenceRunState.Rows[e.RowIndex].Cells[e.ColumnIndex - 1].Style.BackColor = Color.FromArgb(190, 190, 190);
                }
            }
        }

        /// <summary>
        /// Switches the grid to the group of the clicked radio button. It opens the port if needed,
        /// clears the status, unchecks the other buttons and shows the group with Input cleared.
        /// </summary>
        private void StripButton_Click(object sender, EventArgs e)
        {
            // Uses IsOpened here, whereas the read paths test IsConnected.
            if (!uC_ParameterDgv.Devicer.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsOpened)
                uC_ParameterDgv.Devicer.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.openSerial();

            toolStripTextBox.Text = "";
            toolStripTextBoxCMD.Text = "";
            if (sender is RadioButton btn)
            {
                // Unchecks every other radio button in the panel, including those not reached
                // through listRadiobtn.
                foreach (object item in pl_totalname.Controls)
                {
                    if (item.GetType() == typeof(RadioButton))
                    {
                        RadioButton temp = item as RadioButton;
                        if (temp.Name != btn.Name)
                        {
                            temp.Checked = false;
                        }
                    }
                }
                // The button name has the form "TSB_" plus the group enum name, so "TSB_控制参数"
                // gives "控制参数".
                string hisKey = btn.Name.Split('_')[1];
                List<DuiHelpers.ModelSetting> lang = DuiHelpers.DuiHelperSetting.GetDataType(nameof(Core.Langs));
                // The first language setting whose key contains that name is used, and its CN text
                // becomes the group key. With no match, setmodel is null and the next line throws
                // outside the try.
                DuiHelpers.ModelSetting setmodel = lang.Find(o => o.Key.Contains(hisKey));
                strDicname = setmodel.CN;
                try
                {
                    // A group that is absent or empty leaves the rows as they were, although
                    // strDicname has already changed.
                    if (dicParaDetailInfo.ContainsKey(strDicname ?? "") && dicParaDetailInfo[strDicname ?? ""].Count > 0)
                    {
                        paraDetails.Clear();
                        for (int i = 0; i < dicParaDetailInfo[strDicname ?? ""].Count; i++)
                        {
                            ShineBus.Model.ParaDetailInfo mRow = dicParaDetailInfo[strDicname ?? ""][i];
                            mRow.Input = "";
                        }
                        paraDetails.AddRange(dicParaDetailInfo[strDicname ?? ""]);
                        uC_ParameterDgv.Bl_SequenceRunStates.ResetBindings();
                        uC_ParameterDgv.CurrentRowIndex = 0;
                    }
                }
                catch (Exception ex)
                {
                    DuiHelpers.DuiHelperLog.WriteErrorLog(ex);
                }
            }





        }

        /// <summary>
        /// Makes the selected country's groups live and then shows its safety group. Text that is
        /// not a known country changes nothing.
        /// </summary>
        private void cb_country_SelectedValueChanged(object sender, EventArgs e)
        {
            ComboBox cBox = sender as ComboBox;
            if (cBox.SelectedItem != null)
            {
                if (!string.IsNullOrEmpty(cBox.Text))
                {
                    string country = cBox.Text;
                    // Known countries are the built-in list plus the names added from the language
                    // resource in LoadFileData.
                    if (dicCountryPara.ContainsKey(country))
                    {

                        // Both live dictionaries are cleared and refilled together, so their group
                        // keys stay the same.
                        dicParaDetailInfo.Clear();
                        dicPraAll.Clear();
                        // The country's own list objects are shared, so reads and edits made while
                        // it is selected are kept under that country.
                        foreach (KeyValuePair<string, List<ShineBus.Model.ParameterInfoModel>> Item in dicCountryPara[country]) dicPraAll.Add(Item.Key, Item.Value);
                        foreach (KeyValuePair<string, List<ShineBus.Model.ParaDetailInfo>> Item in dicCountryParaInfo[country]) dicParaDetailInfo.Add(Item.Key, Item.Value);
                        //切换SelectButton按钮
                        StripButton_Click(listRadiobtn[0], new EventArgs());
                    }
                }
            }
        }
    }
}
