/*
 * Hosts a history view (uC_History1) over run records kept in a SQLite file with one table per
 * day, named "NL" plus yyyyMMdd, and gives it callbacks that count rows, fetch pages, tick rows
 * and redraw the chart. InitialDatabase must run before any query, because helperSQLite and
 * communicationLog are only set there; the constructor only wires callbacks. A single-day search
 * builds a where clause and switches the view to Chart_By_Date, while range modes take StartTime
 * and EndTime from the view and walk the daily tables one by one. Results are held in dt, which
 * the row-ticking and chart methods read, and single-day results also in dataTable for Excel
 * export. The panel also mirrors the record flag and record interval into CommonHelper and asks
 * the communication log to delete old data.
 */
using Renrano.Component;
using Renrano.Component.Cls;
using Renrano.Component.Oscilloscope.Model;
using Renrano.Component.UC;
using Renrano.Core;
using Renrano.Core.DataModel;
using Renrano.Core.Interface;
using Renrano.DuiHelpers;
using Renrano.FlashLoggerHelper;
using Renrano.Shinebus.UI;
using Renrano.SQLite;
using ShineBus.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using UC_History = Renrano.Component.UC.UC_History;

namespace ShineBus.UI
{
    public partial class UC_ExportRunData : UserControl
    {

        /// <summary>
        /// SN typed into the filter; set from comboBox_SNList only after a real selection change,
        /// and used only while whereSNFlag is true and it passes DuiHelperCheck.IsLetterAndNum.
        /// </summary>
        string whereSN = null;
        /// <summary>
        /// Mirrors checkBox_SN.Checked; when true, every count and data query adds an SN condition
        /// or stops with "SN输入不合法".
        /// </summary>
        bool whereSNFlag = false;
        /// <summary>
        /// Backing field of IntervalCount; reset to 0 whenever the record interval changes.
        /// </summary>
        private int count;

        /// <summary>
        /// Start and end of the range picked in uC_History1, filled by its GetSelectedDate event;
        /// both must be non-empty for range queries to run.
        /// </summary>
        public string StartTime { get; set; }

        public string EndTime { get; set; }
        public Func<List<string>, bool> FuncOnSenddata;

        /// <summary>
        /// Resolved from IOC in InitialDatabase; supplies the table list, log events and
        /// month-based deletion.
        /// </summary>
        public ICommunicationLog communicationLog = null;

        /// <summary>
        /// Guards InitialDatabase so its setup and event subscriptions happen only once.
        /// </summary>
        private bool isinited = false;
        /// <summary>
        /// Table that btn_export writes to Excel; only the Chart_By_Date branch of OnActonGetData
        /// assigns it, and it is the same object as dt at that moment.
        /// </summary>
        private System.Data.DataTable dataTable = null;

        /// <summary>
        /// Created and connected once in InitialDatabase; every count and data query goes through
        /// it, so they need InitialDatabase to have run.
        /// </summary>
        private HelperSQLite helperSQLite = null;

        /// <summary>
        /// Current page of data shown by the view; it carries an extra bool "IsShow" column that
        /// Action_OnCheckAllRows sets and RefreshChart filters on.
        /// </summary>
        System.Data.DataTable dt = null;
        
        private string WhereSql = string.Empty;

        /// <summary>
        /// Full select for the single-day search, built in btnSearch_Click and paged in
        /// OnActonGetData.
        /// </summary>
        private string SingleDaySql = string.Empty;

        /// <summary>
        /// Where clause of the last single-day search, reused by OnFunGetDataRowCount so the count
        /// matches the rows fetched.
        /// </summary>
        private string SingleDaywhereSql = string.Empty;

        /// <summary>
        /// Cached comma-separated field list built by reflection; null means not yet built.
        /// </summary>
        private string AvgFieldsString = null;
        private string FieldsString = null;
        /// <summary>
        /// Property names left out of the field lists and the chart lines: keys, the IsShow flag,
        /// names and time columns.
        /// </summary>
        private List<string> lspost = new List<string>() { "ID", "IsShow", "SampleName", "InTime","InjectionTime" };
        /// <summary>
        /// False until the first SelectedIndexChanged of the SN combo box, which is ignored.
        /// </summary>
        private bool IsInitial = false;
        /// <summary>
        /// Backing field of IntervalTimes; starts at 30, the same as the default text of
        /// textBox_intervalTime.
        /// </summary>
        private int counter = 30;

        private ContextMenuStrip lv_DialogueContextMenu; //添加系统菜单
        private ToolStripMenuItem 滚动到最新ToolStripMenuItem;
        private ToolStripMenuItem 复制ToolStripMenuItem;
        private TextBox tb_deletemonth;
        private CheckBox cb_delete;
        private Label label2;
        private Button btn_delete;
        private GroupBox groupBox1;
        private Button btnSearch;
        private Button btn_export;
        private GroupBox gb_IsRecord;
        private CheckBox CbisRecord;
        private Label label6;
        private TextBox textBox_intervalTime;
        private TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// Logger resolved in InitialDatabase that receives communication log output once a header
        /// line has been seen.
        /// </summary>
        public IFlashLogger flashLoggerExtension = null;
        /// <summary>
        /// Device header text taken from the first log line containing "头部"; until it is set,
        /// non-header log lines are not written.
        /// </summary>
        private string HeadStrings = string.Empty;
        private SplitContainer splitContainer1;
        private UC_History uC_History1;
        private GroupBox groupBox2;
        private CheckBox checkBox_SN;
        private ComboBox comboBox_SNList;
        private NumericUpDown nud_hour;
        private Label label7;
        private CheckBox ck_time;
        private DateTimePicker dtp_dateTime;
        private Label label5;
        private Label label4;
        private Label label1;
        private NumericUpDown nud_minutes;
        private Label label3;
        private Label label_OutPut;
        private Label lb_result;
        private GroupBox groupBox3;
        private Label label_outSNResult;
        private Panel panel1;
        private Label label8;

        public UC_ExportRunData()
        {
            // Must run first, as every following line uses uC_History1 and other designer
            // controls.
            InitializeComponent();
            this.uC_History1.ModuleType = ModulesType.ExportRun;
            // The view reports its selected range here; the range modes in OnFunGetDataRowCount
            // and OnActonGetData read these values.
            this.uC_History1.GetSelectedDate += (s, e) =>
            {
                this.StartTime = s;
                this.EndTime = e;
            };

            // Gives the view the names of every public property of HistoryModel, without the
            // filtering done by lspost.
            this.uC_History1.strings = GetFieldsAllString<HistoryModel>(new HistoryModel());

            this.uC_History1.Init();

            // From here the view calls back into this control for paged data, row counts, row
            // ticking, chart refresh and the full data set.
            this.uC_History1.FunGetData = OnActonGetData;

            this.uC_History1.FunGetDataRowCount = this.OnFunGetDataRowCount;

            this.uC_History1.Action_DataSourceUpdate = this.Action_OnDataSourceUpdate;

            this.uC_History1.Action_RefreshChart = this.RefreshChart;

            this.uC_History1.Action_CheckAllRows = this.Action_OnCheckAllRows;

            this.uC_History1.FunGetALLData = this.OnFunGetAllData;

            // Export progress text from the paging control is shown in label8 through
            // HelperWin.UpdateUI, as the other label updates here are.
            this.uC_History1.GetUC_Page.OncallExporting += delegate (string x)
            {
                HelperWin.UpdateUI(this, () =>
                {
                    label8.Text = x;
                });
            };

            // A non-zero saved interval replaces the default 30; setting the text also raises
            // textBox1_TextChanged when the text actually changes.
            if (ShineBus.Model.CommonHelper.IntervalTimes != 0)
            {
                textBox_intervalTime.Text = ShineBus.Model.CommonHelper.IntervalTimes.ToString();
                this.IntervalCount = 0;
                this.IntervalTimes = ShineBus.Model.CommonHelper.IntervalTimes;
            }
        }

        /// <summary>
        /// 初始化覆盖
        /// </summary>
        public void SetCheck(bool flag)
        {
            // Changing Checked raises checkBox1_CheckedChanged, so this also writes the value to
            // CommonHelper.IsRecord; setting the value it already has raises nothing.
            this.CbisRecord.Checked = flag;
        }


        /// <summary>
        /// IntervalTimes reads and writes counter, and IntervalCount reads and writes count; only
        /// textBox1_TextChanged and the constructor change them here.
        /// </summary>
        public int IntervalCount { get { return count; } set { count = value; } }
        public int IntervalTimes { get { return counter; } set { counter = value; } }

        private void UC_CommunicationDialogue_Load(object sender, EventArgs e)
        {


        }

        //初始化
        public void InitialDatabase()
        {
            // Later calls do nothing, so the log handler below is never attached twice.
            if (!isinited)
            {
                // Removes the empty Load handler.
                this.Load -= this.UC_CommunicationDialogue_Load;
                this.communicationLog = IOC.Default.GetInstance<ICommunicationLog>();

                // Raises checkBox1_CheckedChanged when the value differs, which writes the same
                // value back to CommonHelper.IsRecord.
                this.CbisRecord.Checked = CommonHelper.IsRecord;

                #region 通讯记录日志初始化
                // The communication log and helperSQLite open the same database file, so tables
                // the log creates are the ones the queries read.
                string path = Service.ProgramDir + "\\datalog\\GHistoryLog.db";
                // The table name uses the same "NL" + yyyyMMdd form that the search and range
                // queries build, for today.
                this.communicationLog.Init(path, "NL" + System.DateTime.Now.ToString("yyyyMMdd"));
                // Only created once; a second connection is not opened even if this block were
                // reached again.
                if (helperSQLite == null)
                {
                    this.helperSQLite = new HelperSQLite();
                    this.helperSQLite.Connection(path ?? "");
                }
                #endregion
                //插入日志
                this.flashLoggerExtension = IOC.Default.GetInstance<IFlashLogger>(typeof(SwitchLabel).Name);
                this.flashLoggerExtension.Register();
                // The handler below only writes while FlashLogger.IsWriting is true.
                FlashLogger.IsWriting = true;
               

                //HeadStrings
                this.communicationLog.ActionShowLog += delegate (string outputval) {
                    // The first line containing "头部" becomes HeadStrings with that marker removed
                    // and starts a custom device-info log on the desktop folder; later header
                    // lines are ignored. Non-header lines are written only after that, so any that
                    // arrive before the header are dropped.
                    if (FlashLogger.IsWriting)
                    {
                        if (!string.IsNullOrEmpty(HeadStrings) && !outputval.Contains("头部"))
                        {
                            this.flashLoggerExtension.Info(outputval, null);
                        }
                        if (outputval.Contains("头部") && string.IsNullOrEmpty(HeadStrings))
                        {
                            HeadStrings = outputval.Replace("头部", "");
                            this.flashLoggerExtension.GetCustomLogger("设备信息_"+DateTime.Now.ToString("yyyyMMddHHmmssfff"), "Logs", false, HeadStrings + "\r\n",
                          Service.ProgramDesktop);
                            this.flashLoggerExtension.IsWriting = true;
                        }

                    }
                };

                //加载需要保存的本地数据
                ControlCmdData.LoadSetting();
                DuiHelperSetting.LoadSetting();
                // Fills comboBox_SNList from the "HistorySN" setting; this can raise the SN
                // selection handler, whose first call is ignored.
                HelperWin.BindingSettingSource(comboBox_SNList, "HistorySN", null, "Value");
               
                // Set last, so a failure above leaves the control able to retry initialisation.
                this.isinited = true;
            }
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            this.label_outSNResult.Text = "";
            this.label_OutPut.Text = "";
            this.lb_result.Text = "";

            string queryday = this.dtp_dateTime.Value.ToString("yyyyMMdd");

            string hour = this.nud_hour.Text;
            string minute = this.nud_minutes.Text;

            // Starts with " 1=1 " so each optional condition can be appended with " and "
            // regardless of which ones apply.
            string strWhere = " 1=1 ";
            if (ck_time.Checked)
            {
                // Pads hour and minute to two digits so the text matches SQLite datetime format;
                // hour 9 and minute 5 give "yyyy-MM-dd 09:05" with the picked date.
                if (int.Parse(this.nud_hour.Text) < 10)
                    hour = "0" + this.nud_hour.Text;

                if (int.Parse(this.nud_minutes.Text) < 10)
                    minute = "0" + this.nud_minutes.Text;

                string strStartTime = this.dtp_dateTime.Value.ToString("yyyy-MM-dd") + " " + hour + ":" + minute;
                // Only a lower bound is added; rows from that time to the end of the chosen day
                // match.
                strWhere = strWhere + " and datetime(InTime)>= datetime('" + strStartTime + "')";
            }

            if (whereSNFlag)
            {
                // The SN is inserted as a quoted literal here, and only after IsLetterAndNum
                // accepts it; an empty or rejected SN stops the search with an error label.
                if (!string.IsNullOrEmpty(whereSN) && DuiHelperCheck.IsLetterAndNum(whereSN))
                strWhere = strWhere + " and Sn='" + whereSN + "'";
                else
                {
                    HelperWin.UpdateUI(this, () =>
                    {
                        this.label_outSNResult.Text = "SN输入不合法";
                    });
                    return;
                }
            }

            queryday = this.dtp_dateTime.Value.ToString("yyyyMMdd"); //查询日期


            this.lb_result.Text = "结果:查询中.....";
            // Reads the table for the picked day only, named "NL" plus its yyyyMMdd date.
            string sql = "Select * from " + "NL" + queryday + " where " + strWhere;
            this.SingleDaySql = sql;
            // Switching to Chart_By_Date makes OnFunGetDataRowCount and OnActonGetData use
            // SingleDaySql and SingleDaywhereSql instead of the date range.
            this.uC_History1.SelecteDateMode = SelecteDateMode.Chart_By_Date;
            SingleDaywhereSql = strWhere;
            this.uC_History1.ActionOtherSQlData(this.SingleDaywhereSql);
        }

        //删除
        private void btn_delete_Click(object sender, EventArgs e)
        {
            try
            {
                // The button is disabled unless cb_delete is checked, and this check repeats that
                // rule; text that is not an integer does nothing and shows no message.
                if (cb_delete.Checked)
                {
                    tb_deletemonth.Enabled = true;
                    btn_delete.Enabled = true;
                    int deletemonth;

                    if (int.TryParse(tb_deletemonth.Text, out deletemonth))
                    {
                        // Asks the communication log to remove data older than the given number of
                        // months and reports the result in lb_result.
                        if (communicationLog.DeleteExpire(deletemonth, true))
                            lb_result.Text = string.Format("已删除{0}个月之前的数据", deletemonth);
                        else
                            lb_result.Text = "删除数据不成功";
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are written to the buffer log and not shown to the user.
                DuiHelperLog.WriteErrorLog(ex, LogType.BufferLog, 1);
            }
        }

        private void cb_delete_CheckedChanged(object sender, EventArgs e)
        {
            // The month box and delete button are only usable while cb_delete is checked; both
            // start disabled.
            if (cb_delete.Checked)
            {
                tb_deletemonth.Enabled = true;
                btn_delete.Enabled = true;
            }
            else
            {
                tb_deletemonth.Enabled = false;
                btn_delete.Enabled = false;
            }

        }

        private void nud_hour_ValueChanged(object sender, EventArgs e)
        {
            // Shared by nud_hour and nud_minutes, told apart by their Tags "time1" and "time2";
            // editing either ticks ck_time so the time filter applies on the next search.
            NumericUpDown control = sender as NumericUpDown;
            string tstring = control.Text;

            if (control.Tag.ToString() == "time1" || control.Tag.ToString() == "time2")
            {
                if (tstring.Trim() != "" && tstring.Length > 0)
                {
                    this.ck_time.Checked = true;
                }
                else
                    this.ck_time.Checked = false;
            }

        }

        private void button1_Click(object sender, EventArgs e)
        {
            try
            {
                // Exports dataTable, which only the single-day search fills; after range queries
                // it still holds the last single-day result or null.
                if (this.dataTable != null && this.dataTable.Rows.Count > 0)
                {
                    // A false return from ExportToExcel leaves lb_result unchanged.
                    if (ExcelHelper.ExportToExcel(this.dataTable))
                        this.lb_result.Text = "导出成功!";
                }
                else
                    this.lb_result.Text = "导出失败,当前查询数据为空";



            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.BufferLog, 1);
            }

        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            // CommonHelper.IsRecord always follows the check box state.
            if (this.CbisRecord.Checked)
            {
                ShineBus.Model.CommonHelper.IsRecord = true;
            }
            else
            {
                ShineBus.Model.CommonHelper.IsRecord = false;
            }
        }

        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            var thisbox = (sender as TextBox);
            int interval;
            if (!String.IsNullOrEmpty(thisbox.Text) && int.TryParse(thisbox.Text, out interval))
            {
                // Empty text is skipped and keeps the old interval, and so is text that is not an
                // integer. A new value resets IntervalCount to 0 and is stored in
                // CommonHelper.
                this.counter = interval;
                this.IntervalCount = 0;
                ShineBus.Model.CommonHelper.IntervalTimes = this.counter;
            }
        }

        /// <summary>
        /// Counts the rows for the current mode and shows the total in label_OutPut. In
        /// Chart_By_Date the wheresql argument is ignored and SingleDaywhereSql is used; range
        /// modes sum per-day counts; other modes return 0.
        /// </summary>
        private int OnFunGetDataRowCount(string wheresql)
        {
            int count = 0;
            HelperWin.UpdateUI(this, () =>
             {
                 this.label_outSNResult.Text = "";
                 this.label_OutPut.Text = "";
                 this.lb_result.Text = "";
             });
            switch (uC_History1.SelecteDateMode)
            {
                case SelecteDateMode.Chart_By_Date:
                    var queryday = this.dtp_dateTime.Value.ToString("yyyyMMdd"); //查询日期
                    // Counts in the table for the day now shown in dtp_dateTime, so changing the
                    // picker after a search changes which table is counted.
                    string sql = "select  Count(1) from " + "NL" + queryday + " where " + SingleDaywhereSql;
                    object obj = this.helperSQLite.ExecuteScalar(sql);
                    if (obj != null)
                        count = DuiHelperConvert.ConvertToInt(obj);
                    break;
                case SelecteDateMode.Six_Months:
                case SelecteDateMode.Three_Months:
                case SelecteDateMode.One_Moth:
                case SelecteDateMode.One_Year:
                case SelecteDateMode.Chart_By_DateRanagage:
                    // Stays 0 when either bound is empty, when no tables exist, or when the end is
                    // before the start.
                    int totalCount = 0;
                    if (!string.IsNullOrEmpty(this.StartTime) && !string.IsNullOrEmpty(this.EndTime))
                    {
                        DateTime dateend = DuiHelperConvert.ConvertToDateTime(this.EndTime);
                        // Whole days between the two dates; the loop visits end-1, end-2 and so on
                        // down to the start day, so the end day itself is left out. For a range
                        // from the 1st to the 4th, v is 3 and the tables for the 3rd, 2nd and 1st
                        // are counted.
                        int v = DateDiff(DuiHelperConvert.ConvertToDateTime(this.StartTime), dateend);
                        //尝试从数据库中获取有哪些表
                        List<string> TabNameList = this.communicationLog.GetlistTableName();

                        if (TabNameList != null && TabNameList.Count > 0)
                        {
                            if (v >= 0)
                            {
                                for (int i = 0; i < v; i++)
                                {
                                    //从搜索的最后一天逐日查询
                                    string date = dateend.AddDays(-(i + 1)).ToString("yyyyMMdd");
                                    // Days with no table are skipped.
                                    if (TabNameList.Contains("NL" + date))
                                    {
                                        string daywhere = wheresql;
                                        if (whereSNFlag)
                                        {
                                            if (!string.IsNullOrEmpty(whereSN) && DuiHelperCheck.IsLetterAndNum(whereSN))
                                            daywhere = (string.IsNullOrEmpty(wheresql) ? "" : "(" + wheresql + ") and ") + "Sn=@sn";
                                            else
                                            {
                                                // A bad SN gives a total of 0 and break leaves the
                                                // day loop.
                                                totalCount = 0;
                                                HelperWin.UpdateUI(this, () =>
                                                {
                                                    this.label_outSNResult.Text = "SN输入不合法";
                                                });
                                                break;
                                            }
                                        }
                                        // With an empty where clause the count covers the whole
                                        // day table.
                                        string sql1 = "select Count(1) from " + "NL" + date;
                                        if (!string.IsNullOrEmpty(daywhere))
                                        {
                                            sql1 = sql1 + " where " + daywhere;
                                        }
                                        object obj1 = this.helperSQLite.ExecuteScalar(sql1, new[] { new SQLiteParameter("@sn", whereSN) });
                                        if (obj1 != null)
                                            totalCount += DuiHelperConvert.ConvertToInt(obj1);
                                    }
                                    else
                                        continue;
                                }
                            }

                        }

                    }
                    count = totalCount;
                    HelperWin.UpdateUI(this, () => { this.label_OutPut.Text = "当前获取总行数为:" + count.ToString(); });
                    break;
            }
            HelperWin.UpdateUI(this, () => { this.label_OutPut.Text = "当前获取总行数为:" + count.ToString(); });
            return count;
        }


        /// <summary>
        /// 选择所有行
        /// </summary>
        /// <param name="ischeck"></param>
        private void Action_OnCheckAllRows(bool ischeck)
        {
            // Ticks or unticks every row of dt on a worker task and shows the wait cursor until
            // the task finishes; RefreshChart then uses the IsShow values.
            try
            {
                this.Cursor = Cursors.WaitCursor;
                Task.Factory.StartNew(() =>
                {
                    if (this.dt != null)
                    {
                        int rows = this.dt.Rows.Count;
                        for (int i = 0; i < rows; i++)
                        {
                            if (this.dt.Rows[i] != null)
                                this.dt.Rows[i]["IsShow"] = ischeck;
                        }
                    }
                }).ContinueWith((t) =>
                {
                    HelperWin.UpdateUI(this, () =>
                    {
                        this.Cursor = Cursors.Arrow;
                    });
                });
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.BufferLog, 1);
            }

        }



        /// <summary>
        /// Returns the page of data for the current mode and stores it in dt. Range modes merge day
        /// tables on a worker task, newest day first, then page the merged table; Chart_By_Date
        /// pages SingleDaySql directly. Both add a bool IsShow column defaulting to false.
        /// </summary>
        private async Task<System.Data.DataTable> OnActonGetData(string wheresql, int CurrentPageCount, int offsetcount)
        {
            // Clears the previous page first, so the view and the chart see no old rows while the
            // new page loads.
            HelperWin.UpdateUI(this, () =>
            {
                if (this.dt != null)
                    this.dt.Clear();
            });

            string sql = null;
            switch (uC_History1.SelecteDateMode)
            {
                case SelecteDateMode.Six_Months:
                case SelecteDateMode.Three_Months:
                case SelecteDateMode.One_Moth:
                case SelecteDateMode.One_Year:
                case SelecteDateMode.Chart_By_DateRanagage:
                    this.uC_History1.SetPageBar(true);
                    if (!string.IsNullOrEmpty(this.StartTime) && !string.IsNullOrEmpty(this.EndTime))
                    {
                        Task task = Task.Factory.StartNew(() =>
                        {
                            System.Data.DataTable dt = null;

                            DateTime dateend = DuiHelperConvert.ConvertToDateTime(this.EndTime);
                            // Uses the same day walk as OnFunGetDataRowCount, so pages line up
                            // with the counted total: from the day before the end date back to the
                            // start date.
                            int v = DateDiff(DuiHelperConvert.ConvertToDateTime(this.StartTime), dateend);
                            //尝试从数据库中获取有哪些表
                            List<string> TabNameList = this.communicationLog.GetlistTableName();

                            if (TabNameList != null && TabNameList.Count > 0)
                            {
                                var totalDt = new List<System.Data.DataTable>();
                                if (v >= 0)
                                {
                                    for (int i = 0; i < v; i++)
                                    {
                                        //从搜索的最后一天逐日查询
                                        string date = dateend.AddDays(-(i + 1)).ToString("yyyyMMdd");
                                        if (TabNameList.Contains("NL" + date))
                                        {
                                            string daywhere = wheresql;
                                            if (whereSNFlag)
                                            {
                                                if (!string.IsNullOrEmpty(whereSN) && DuiHelperCheck.IsLetterAndNum(whereSN))
                                                daywhere = (string.IsNullOrEmpty(wheresql) ? "" : "(" + wheresql + ") and ") + "Sn=@sn";
                                                else
                                                {
                                                    // A bad SN leaves no data at all, even for days
                                                    // already merged.
                                                    dt = null;
                                                    break;
                                                }
                                            }

                                            //每日增加点，从中可以回去到选中的字段
                                            sql = "select  InTime, " + GetFieldsAllString() + "  from NL" + date + " where " + daywhere;

                                            var dt_day = this.helperSQLite.ExecuteTable(sql, new[] { new SQLiteParameter("@sn", whereSN) });

                                            // The first non-empty day is copied to give the
                                            // schema; later days have their rows imported into it.
                                            if (dt == null && dt_day != null && dt_day.Rows.Count > 0)
                                            {
                                                dt = dt_day.Copy();
                                            }
                                            else if (dt_day != null)
                                            {
                                                foreach (DataRow row in dt_day.Rows)
                                                {
                                                    dt.ImportRow(row);
                                                }
                                            }
                                        }
                                        else
                                            continue;
                                    }
                                    if (dt != null)
                                    {
                                        // Every matching row of the range is loaded before paging,
                                        // and only the requested page is kept.
                                        dt = DuiHelperTable.GetPagedTable(dt, offsetcount, CurrentPageCount);
                                        DataColumn dc = new DataColumn("IsShow", typeof(bool));
                                        dc.DefaultValue = false;
                                        dt.Columns.Add(dc);
                                    }
                                }
                                else
                                    dt = null;
                            }
                            else
                            {
                                dt = null;
                                return null;
                            }
                            return dt;
                        }).ContinueWith(t => { this.dt = t.Result; }); //原始数据存储到temp总表
                        await task;
                    }
                    break;
                case SelecteDateMode.Chart_By_Date:

                    if (!string.IsNullOrEmpty(this.SingleDaySql))
                    {
                        // In this branch dt is the field itself, and dataTable is set to the same
                        // table, so the IsShow column added below also appears in the export.
                        dt = this.helperSQLite.GetPageTable(this.SingleDaySql, CurrentPageCount, offsetcount, null, "");
                        this.dataTable = dt;

                        if (dt != null)
                        {
                            DataColumn dc = new DataColumn("IsShow", typeof(bool));
                            dc.DefaultValue = false;
                            dt.Columns.Add(dc);
                        }

                    }
                    break;
            }
            return this.dt;
        }

        /// <summary>
        /// Drops the time of day from both values through their short date strings, so 23:50 on one
        /// day to 00:10 on the next counts as 1 day; a negative result means the end is before the
        /// start.
        /// </summary>
        private int DateDiff(DateTime dateStart, DateTime dateEnd)
        {
            DateTime d1 = Convert.ToDateTime(dateStart.ToShortDateString());
            DateTime d2 = Convert.ToDateTime(dateEnd.ToShortDateString());
            return d2.Subtract(d1).Days;
        }



        /// <summary>
        /// Full data for the where clause comes from HelperDB.HelperSQL by HistoryModel rather than
        /// from the daily tables.
        /// </summary>
        private System.Data.DataTable OnFunGetAllData(string wheresql)
        {
            System.Data.DataTable dt = HelperDB.HelperSQL.GetAllData<HistoryModel>(wheresql, null);

            return dt;

        }

        /// <summary>
        /// 拿平均数
        /// </summary>
        /// <returns></returns>
        private string GetFieldsAVGString()
        {
            // Builds " AVG(X) as X" for each HistoryModel property not in lspost and not named
            // "Id". The result is cached in AvgFieldsString, the same field GetFieldsAllString
            // fills and checks, so once either has run both return that first string.
            if (AvgFieldsString == null)
            {
                Type t = typeof(HistoryModel);
                PropertyInfo[] pi = t.GetProperties();
                StringBuilder stb = new StringBuilder(500);
                foreach (PropertyInfo item in pi)
                {
                    if (!this.lspost.Contains(item.Name))
                    {
                        if (item.Name == "Id")
                            continue;
                        // FieldsString collects the bare names alongside.
                        this.FieldsString = this.FieldsString + item.Name + ",";
                        stb.Append(" AVG(");
                        stb.Append(item.Name);
                        stb.Append(") as ");
                        stb.Append(item.Name);
                        stb.Append(",");
                    }
                }
                AvgFieldsString = stb.ToString();
                AvgFieldsString = AvgFieldsString.TrimEnd(',');
                FieldsString = FieldsString.TrimEnd(',');
            }


            return AvgFieldsString;
        }

        private string GetFieldsAllString()
        {
            // Returns the comma-separated HistoryModel property names not in lspost, built once by
            // reflection and cached in AvgFieldsString; it is used as the select list for range
            // queries.
            if (AvgFieldsString == null)
            {
                Type t = typeof(HistoryModel);
                PropertyInfo[] pi = t.GetProperties();
                StringBuilder stb = new StringBuilder(500);
                foreach (PropertyInfo item in pi)
                {
                    if (!this.lspost.Contains(item.Name))
                    {
                        this.FieldsString = this.FieldsString + item.Name + ",";
                        stb.Append(item.Name);
                        stb.Append(",");
                    }
                }
                AvgFieldsString = stb.ToString();
                AvgFieldsString = AvgFieldsString.TrimEnd(',');
                FieldsString = FieldsString.TrimEnd(',');
            }


            return AvgFieldsString;
        }

        /// <summary>
        /// Lists every public property name of the runtime type of Target with no filtering; the
        /// constructor gives this list to the view.
        /// </summary>
        private List<string> GetFieldsAllString<T>(T Target)
        {
            var result = new List<string>();
            Type t = Target.GetType();
            PropertyInfo[] pi = t.GetProperties();
            System.Text.StringBuilder stb = new StringBuilder(500);
            foreach (PropertyInfo item in pi)
            {
                result.Add(item.Name);
            }


            return result;
        }




        /// <summary>
        /// 数据源更新之前
        /// </summary>
        private void Action_OnDataSourceUpdate()
        {
            HelperWin.UpdateUI(this, () =>
            {
            });
            // When the chart is shown, every row in the grid is ticked so all rows are drawn; this
            // only runs when the grid's DataSource is a BindingList<object>.
            if (this.uC_History1.isShowChart)
            {
                var bindingSource1 = this.uC_History1.GetUC_Page.GetDataGridView.DataSource as BindingList<object>;
                if (bindingSource1 != null)
                {
                    var count = bindingSource1.Count;
                    for (int i = 0; i < count; i++)
                    {
                        this.uC_History1.GetUC_Page.GetDataGridView.Rows[i].Cells["IsShow"].Value = true;
                    }
                }
            }
        }

        //刷新图表
        private void RefreshChart()
        {
            // Rebuilds one line per HistoryModel property not in lspost from the rows of dt whose
            // IsShow is true. The x value is a running index over the rows used, not the row
            // number: ticked rows holding 1.5, 3 with an unticked 2 between give points (0,1.5)
            // and (1,3).
            if (this.dt != null)
            {
                this.uC_History1.LinePointsDic.Clear();
                this.uC_History1.GetDrawBoard.ClearPoints();
                PropertyInfo[] pi = typeof(Renrano.Shinebus.UI.HistoryModel).GetProperties();
                int pcount = pi.Length;
                int rcount = this.dt.Rows.Count;
                for (int i = 0; i < pcount; i++)
                {
                    string key = pi[i].Name;
                    if (!this.lspost.Contains(key))
                    {
                        if (!this.uC_History1.LinePointsDic.ContainsKey(key))
                        {
                            this.uC_History1.LinePointsDic.Add(key, new List<PointF>());
                        }
                        int count = 0;
                        for (int j = 0; j < rcount; j++)
                        {
                            //轨迹
                            float vals;
                            // Cells that do not parse as float are skipped and do not advance the
                            // x index.
                            if (this.dt.Rows[j]["IsShow"].Equals(true) && float.TryParse(this.dt.Rows[j][key].ToString(),out vals))
                            {
                                this.uC_History1.LinePointsDic[key].Add(new PointF(
                                     count, vals
                                    ));
                                count++;
                            }
                        }
                        LineModel line = this.uC_History1.GetDrawBoard.GetOrCreateLine(key, this.uC_History1.GetCompColorByName(key));
                        // Lines the view marks as hidden are still created but get no data.
                        if (this.uC_History1.CheckLineIsShow(key))
                        {
                            line.IsShowLine = true;
                            line.IsShowPoint = true;
                            line.AddAllData(this.uC_History1.LinePointsDic[key]);
                        }
                    }
                }
                // Marks the scale as changed before drawing so the board fits the new points.
                this.uC_History1.GetDrawBoard.IsScaleChange = true;
                this.uC_History1.GetDrawBoard.DrawPoints();
            }
        }

        private void comboBox_SNList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The first call only sets IsInitial, so a selection change raised before the user
            // picks anything does not turn on the SN filter.
            if (this.IsInitial)
            {
                if (this.comboBox_SNList.SelectedIndex != -1)
                {
                    // Ticking checkBox_SN raises its handler, which sets whereSNFlag; text typed
                    // into the box without a selection change does not update whereSN.
                    this.checkBox_SN.Checked = true;
                    if (!string.IsNullOrEmpty(this.comboBox_SNList.Text))
                        whereSN = this.comboBox_SNList.Text ?? "";

                }
                else
                {
                    this.checkBox_SN.Checked = false;
                }
            }
            if (!this.IsInitial)
            {
                this.IsInitial = true;

            }
        }

        private void checkBox_SN_CheckedChanged(object sender, EventArgs e)
        {
            // The flag is read by the next search, count or data fetch; nothing is requeried here.
            whereSNFlag = this.checkBox_SN.Checked;
        }
    }
}
