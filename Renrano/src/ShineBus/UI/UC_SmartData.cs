/*
 * Shows an in-memory DataTable, handed in at construction, in the history component and draws its
 * numeric columns as chart lines instead of querying a database per page. The constructor
 * configures the component, calls Init, passes it the table, then assigns callbacks: page fetch
 * returns the whole table, the row count is fixed, check-all writes the IsShow column on a worker
 * task, and RefreshChart turns rows whose IsShow is true into point lists. dataTable and dt refer
 * to the same table, and lspost lists the columns that are never charted or put into field lists.
 */
using Renrano.Component;
using Renrano.Component.Cls;
using Renrano.Component.UC;
using static Renrano.SQLite.HelperDB;
using Renrano.Core.DataModel;
using Renrano.DuiHelpers;
using Renrano.Shinebus.UI;
using Brilerel.Base;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Contexts;
using System.Runtime.Remoting.Messaging;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ShineBus.UI
{
    public partial class UC_SmartData : UserControl
    {
        /// <summary>
        /// 关闭界面
        /// </summary>
        public Action OnClose { get; set; }

        /// <summary>
        /// dataTable keeps the table given to the constructor; dt is the reference read by
        /// check-all and RefreshChart, and OnActonGetData points it back at dataTable.
        /// </summary>
        DataTable dataTable = null;
        DataTable dt = null;
        string WhereSql = string.Empty;

        /// <summary>
        /// Null means not yet built; both field-list builders test and fill this one cache, so
        /// whichever runs first fixes what both return later.
        /// </summary>
        string AvgFieldsString = null;
        string FieldsString = null;
        BindingCollection<object> Bindlistor = new BindingCollection<object>();
        /// <summary>
        /// Contains is case-sensitive, so "ID" here does not match a property named "Id";
        /// GetFieldsAVGString skips "Id" with its own check.
        /// </summary>
        List<string> lspost = new List<string> { "ID", "IsShow", "SampleName", "InTime", "InjectionTime" };

        public UC_SmartData(DataTable dataTable, List<string> ColumnStrings)
        {

            InitializeComponent();

            uC_History1.ModuleType = ModulesType.Peak;
            uC_History1.strings = ColumnStrings;
            // Each column object the component passes to this callback is hidden.
            uC_History1.actionChangeColumn += ((o) =>
            {
                o.Visible = false;
            });

            uC_History1.Init();
            this.dataTable = dataTable;
            dt = dataTable;
            uC_History1.GetParentData(dataTable);

            //方法手动赋值
            uC_History1.FunGetData = OnActonGetData;
            uC_History1.FunGetDataRowCount = OnFunGetDataRowCount;

            //更新数据源
            uC_History1.Action_DataSourceUpdate = Action_OnDataSourceUpdate;
            uC_History1.Action_RefreshChart = RefreshChart;
            uC_History1.Action_CheckAllRows = Action_OnCheckAllRows;
            uC_History1.FunGetALLData = OnFunGetAllData;
            uC_History1.SetPageBar(false);

            uC_History1.ShowControl(false);
        }




        /// <summary>
        /// 统计总数
        /// </summary>
        /// <param name="wheresql"></param>
        /// <returns></returns>
        private int OnFunGetDataRowCount(string wheresql)
        {
            // Returns 51 whatever filter is passed.
            return 51;
        }

        private void Action_OnCheckAllRows(bool ischeck)
        {
            try
            {
                // The cursor is set on the UI thread, the loop runs on a worker, and the
                // continuation restores the cursor through HelperWin.UpdateUI.
                this.Cursor = Cursors.WaitCursor;
                Task.Factory.StartNew(() =>
                {
                    if (dt != null)
                    {
                        int count = dt.Rows.Count;
                        for (int i = 0; i < count; i++)
                        {
                            // Writing ischeck into IsShow decides which rows RefreshChart plots
                            // next time.
                            if (dt.Rows[i] != null)
                                dt.Rows[i]["IsShow"] = ischeck;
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
                DuiHelperLog.WriteErrorLog(ex);
            }

        }




        /// <summary>
        /// 用来查询DataGridView里的数据，动态获取数据
        ///用于页控件分页显示
        /// </summary>
        /// <param name="CurrentPageCount">从第几条开始读</param>
        /// <param name="offsetcount">每页显示数量</param>
        private async Task<DataTable> OnActonGetData(string wheresql, int CurrentPageCount, int offsetcount)
        {

            // The filter and paging arguments are ignored and the full table comes back; with no
            // await the task is already complete when returned.
            dt = dataTable;
            return dt;
        }


        /// <summary>
        /// 分页取数据
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="from"></param>
        /// <param name="pagesize"></param>
        /// <returns></returns>
        public static DataTable TablePage(DataTable dt, int from, int pagesize)
        {
            // Clone copies columns but no rows; rows are then picked by position, so from=20 and
            // pagesize=10 on a 25-row table adds rows 20 to 24, and a from past the end leaves an
            // empty table with the same schema.
            DataTable pageTable = dt.Clone();
            var rows = dt.AsEnumerable().ToList().Skip(from).Take(pagesize);
            foreach (DataRow row in rows)
            {
                pageTable.Rows.Add(row.ItemArray);
            }
            return pageTable;
        }

        /// <summary>
        /// 将DataSet合并为一个DataTable,DataSet中所有table结构应该相同
        /// </summary>
        /// <param name="ds"></param>
        /// <returns></returns>
        public DataTable GetAllDataTable(DataSet ds)
        {
            // Needs at least one table, since the schema comes from the first.
            DataTable resultdt = ds.Tables[0].Clone();

            // One buffer is reused for every row because Rows.Add copies the values into a new
            // row; tables of 3 and 2 rows give 5 rows.
            object[] arrobj = new object[resultdt.Columns.Count];
            for (int j = 0; j < ds.Tables.Count; j++)
            {
                for (int i = 0; i < ds.Tables[j].Rows.Count; i++)
                {
                    ds.Tables[j].Rows[i].ItemArray.CopyTo(arrobj, 0);
                    resultdt.Rows.Add(arrobj);
                }
            }
            return resultdt;
        }



        private int DateDiff(DateTime dateStart, DateTime dateEnd)
        {
            // Round-tripping through the short date string drops the time, so 23:00 on one day to
            // 01:00 the next gives 1, where a plain subtraction gives 0 days.
            DateTime start = Convert.ToDateTime(dateStart.ToShortDateString());
            DateTime end = Convert.ToDateTime(dateEnd.ToShortDateString());
            TimeSpan sp = end.Subtract(start);
            return sp.Days;
        }

        /// <summary>
        /// 分页取数据
        /// </summary>
        /// <param name="CurrentPageCount"></param>
        /// <param name="offsetcount"></param>
        /// <returns></returns>
        private DataTable OnActonGetTable(string wheresql, int CurrentPageCount, int offsetcount)
        {
            DataTable dt = null;
            dt = HelperSQL.GetPageTable<HistoryModel>(CurrentPageCount, offsetcount, wheresql);
            return dt;
        }

        /// <summary>
        /// 获取当前查询所有数据量
        /// </summary>
        private DataTable OnFunGetAllData(string wheresql)
        {
            return HelperSQL.GetAllData<HistoryModel>(wheresql, null);
        }

        private string GetFieldsAVGString()
        {
            if (AvgFieldsString == null)
            {

                // Each public property of HistoryModel not in lspost and not "Id" gives both an
                // entry in FieldsString and an AVG expression.
                Type type = typeof(HistoryModel);
                PropertyInfo[] properties = type.GetProperties();
                StringBuilder sb = new StringBuilder(500);
                foreach (PropertyInfo p in properties)
                {
                    if (lspost.Contains(p.Name))
                    {
                        continue;
                    }

                    if (p.Name == "Id")
                    {
                        continue;
                    }
                    // FieldsString starts null; null plus a string yields the string, so the first
                    // append works.
                    FieldsString += p.Name + ",";
                    sb.Append(" AVG(");
                    sb.Append(p.Name);
                    sb.Append(") as ");
                    sb.Append(p.Name);
                    sb.Append(",");

                }
                // Properties A and B produce " AVG(A) as A, AVG(B) as B" once the trailing comma
                // is trimmed.
                AvgFieldsString = sb.ToString();
                AvgFieldsString = AvgFieldsString.TrimEnd(',');
                FieldsString = FieldsString.TrimEnd(',');
            }


            return AvgFieldsString;
        }


        private string GetFieldsAllString()
        {
            // If GetFieldsAVGString ran first, this returns the AVG list rather than plain names.
            if (AvgFieldsString == null)
            {

                Type type = typeof(HistoryModel);
                PropertyInfo[] properties = type.GetProperties();
                StringBuilder sb = new StringBuilder(500);
                foreach (PropertyInfo p in properties)
                {
                    if (lspost.Contains(p.Name))
                    {
                        continue;
                    }
                    // Unlike the AVG builder, "Id" is not skipped here.
                    FieldsString += p.Name + ",";
                    sb.Append(p.Name);
                    sb.Append(",");


                }
                AvgFieldsString = sb.ToString();
                AvgFieldsString = AvgFieldsString.TrimEnd(',');
                FieldsString = FieldsString.TrimEnd(',');
            }
            return AvgFieldsString;
        }

        /// <summary>
        /// 数据源更新
        /// </summary>
        private void Action_OnDataSourceUpdate()
        {
            HelperWin.UpdateUI(this, () =>
            {

            });
            //绘制完曲线之后
            if (uC_History1.isShowChart)
            {
                // Only when the chart is shown and the grid is bound to a BindingList<object>;
                // each grid row's IsShow cell is then set true by row index.
                BindingList<object> source = this.uC_History1.GetUC_Page.GetDataGridView.DataSource as BindingList<object>;
                if (source != null)
                {
                    int count = source.Count;
                    for (int i = 0; i < count; i++)
                    {
                        uC_History1.GetUC_Page.GetDataGridView.Rows[i].Cells["IsShow"].Value = true;
                    }
                }
            }
        }

        private void RefreshChart()
        {

            if (dt != null)
            {
                // Old points are cleared first so each refresh rebuilds every line from the
                // current table.
                uC_History1.LinePointsDic.Clear();
                uC_History1.GetDrawBoard.ClearPoints();
                // Lines follow the column names given to the constructor, not the table's own
                // columns.
                var cols = uC_History1.strings;
                int colcount = cols.Count;

                int count = dt.Rows.Count;
                for (int j = 0; j < colcount; j++)
                {
                    string name = cols[j];
                    if (lspost.Contains(name))
                    {
                        continue;
                    }
                    if (!uC_History1.LinePointsDic.ContainsKey(name))
                    {
                        uC_History1.LinePointsDic.Add(name, new List<PointF>());
                    }

                    // X is the position among plotted values, not the row number: IsShow true,
                    // false, true with values 5, 7, 9 gives (0,5) and (1,9).
                    int index = 0;
                    for (int i = 0; i < count; i++)
                    {
                        // Equals(true) on the boxed cell is false for false and for DBNull, so
                        // such rows are left out.
                        if (dt.Rows[i]["IsShow"].Equals(true))
                        {
                            float result;
                            // Values that do not parse as float are skipped without moving index,
                            // so the line stays contiguous.
                            if (float.TryParse(dt.Rows[i][name].ToString(), out result))
                            {
                                uC_History1.LinePointsDic[name].Add(new PointF(index, result));
                                index++;
                            }
                        }
                    }
                    // A line is fetched or created for every column, but only receives points when
                    // CheckLineIsShow allows it.
                    LineModel line = uC_History1.GetDrawBoard.GetOrCreateLine(name, uC_History1.GetCompColorByName(name));

                    if (uC_History1.CheckLineIsShow(name))
                    {
                        line.IsShowLine = true;
                        line.IsShowPoint = true;
                        line.AddAllData(uC_History1.LinePointsDic[name]);
                    }
                }
                // The scale-change flag is set before drawing so the new point ranges are applied.
                uC_History1.GetDrawBoard.IsScaleChange = true;
                uC_History1.GetDrawBoard.DrawPoints();
            }

        }
    }
}
