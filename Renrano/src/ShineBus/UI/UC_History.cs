// UC_History: the history page the run-data export (UC_ExportRunData) and the smart data view (UC_SmartData)
// are built on (missing from the first commit; written from those two callers). A date query bar (the
// chosen range goes to GetSelectedDate, the rows come from FunGetData a page at a time and
// FunGetDataRowCount), the page's rows in a grid (GetUC_Page, with an export of every row through
// FunGetALLData), a list of the value columns (strings) that picks the lines shown, and a chart
// (GetDrawBoard) the owner fills in Action_RefreshChart through LinePointsDic and GetOrCreateLine.
// SwitchLabel is the label control of CtrlType.SwitchLabel.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Renrano.Core;
using Renrano.Core.DataModel;
using Renrano.DuiHelpers;

namespace Renrano.Component.UC
{
    /// <summary>
    /// One line of the history chart: its points, color and whether the line and its points show.
    /// </summary>
    public class LineModel
    {
        public string Name { get; set; }
        public Color LineColor { get; set; }
        public bool IsShowLine { get; set; }
        public bool IsShowPoint { get; set; }
        public List<PointF> Points { get; } = new List<PointF>();

        public void AddAllData(List<PointF> points)
        {
            Points.Clear();
            if (points != null) Points.AddRange(points);
        }
    }

    /// <summary>
    /// The chart of the history page: lines by name, drawn by DrawPoints.
    /// </summary>
    public class HistoryDrawBoard : Chart
    {
        private readonly Dictionary<string, LineModel> lines = new Dictionary<string, LineModel>();

        /// <summary>Rescale the axes to the points on the next DrawPoints.</summary>
        public bool IsScaleChange { get; set; }

        public HistoryDrawBoard()
        {
            ChartAreas.Add(new ChartArea("Main"));
            Legends.Add(new Legend("Legend"));
        }

        public LineModel GetOrCreateLine(string name, Color color)
        {
            LineModel line;
            if (!lines.TryGetValue(name, out line))
            {
                line = new LineModel { Name = name };
                lines.Add(name, line);
            }
            line.LineColor = color;
            return line;
        }

        /// <summary>Removes every line and its points.</summary>
        public void ClearPoints()
        {
            lines.Clear();
            Series.Clear();
        }

        public void DrawPoints()
        {
            Series.Clear();
            foreach (var line in lines.Values.Where(l => l.IsShowLine))
            {
                var series = new Series(line.Name)
                {
                    ChartType = SeriesChartType.Line,
                    Color = line.LineColor,
                    MarkerStyle = line.IsShowPoint ? MarkerStyle.Circle : MarkerStyle.None,
                };
                foreach (var p in line.Points)
                    series.Points.AddXY(p.X, p.Y);
                Series.Add(series);
            }
            if (IsScaleChange && ChartAreas.Count > 0)
            {
                ChartAreas[0].RecalculateAxesScale();
                IsScaleChange = false;
            }
        }
    }

    /// <summary>
    /// The rows of the history page and its export.
    /// </summary>
    public class HistoryPage : UserControl
    {
        public DataGridView GetDataGridView { get; } = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false };

        /// <summary>Reports the export's outcome.</summary>
        public event Action<string> OncallExporting;

        /// <summary>Gives every row to export.</summary>
        public Func<DataTable> GetAllRows;

        private readonly Button buttonExport = new Button { Text = PubLangSer.Lang(Langs.Export), Dock = DockStyle.Right };

        public HistoryPage()
        {
            var bar = new Panel { Dock = DockStyle.Bottom, Height = 28 };
            bar.Controls.Add(buttonExport);
            Controls.Add(GetDataGridView);
            Controls.Add(bar);
            buttonExport.Click += (s, e) => Export(Path.Combine(Service.ProgramDesktop ?? "", "History_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".csv"));
        }

        /// <summary>Writes every row as CSV to the path.</summary>
        public void Export(string path)
        {
            try
            {
                var table = GetAllRows?.Invoke() ?? GetDataGridView.DataSource as DataTable;
                if (table == null || table.Rows.Count == 0)
                {
                    OncallExporting?.Invoke("No data");
                    return;
                }
                var csv = new StringBuilder();
                csv.AppendLine(string.Join(",", table.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
                foreach (DataRow row in table.Rows)
                    csv.AppendLine(string.Join(",", row.ItemArray.Select(v => Convert.ToString(v))));
                File.WriteAllText(path, csv.ToString(), Encoding.UTF8);
                OncallExporting?.Invoke(path);
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
                OncallExporting?.Invoke(ex.Message);
            }
        }
    }

    public class UC_History : UserControl
    {
        private static readonly Color[] Palette =
        {
            Color.Blue, Color.Red, Color.Green, Color.Orange, Color.Purple, Color.Brown, Color.DeepPink,
            Color.Teal, Color.Olive, Color.Navy, Color.Maroon, Color.DarkCyan,
        };

        public ModulesType ModuleType { get; set; }
        public SelecteDateMode SelecteDateMode { get; set; }
        /// <summary>The condition of the current query.</summary>
        public string WhereSQL { get; set; }
        /// <summary>The value columns, one line each.</summary>
        public List<string> strings { get; set; } = new List<string>();
        public bool isShowChart { get; set; } = true;
        /// <summary>Rows a page.</summary>
        public int PageSize { get; set; } = 20;
        public Dictionary<string, List<PointF>> LinePointsDic { get; } = new Dictionary<string, List<PointF>>();

        /// <summary>The chosen start and end (yyyy-MM-dd HH:mm:ss).</summary>
        public event Action<string, string> GetSelectedDate;
        /// <summary>Called for each grid column that is not a value column.</summary>
        public Action<DataGridViewColumn> actionChangeColumn;
        /// <summary>(condition, first row, rows a page) → the page's rows.</summary>
        public Func<string, int, int, Task<DataTable>> FunGetData { get; set; }
        public Func<string, int> FunGetDataRowCount { get; set; }
        public Func<string, DataTable> FunGetALLData { get; set; }
        public Func<string, int, int, DataTable> FunGetTable { get; set; }
        public Action Action_DataSourceUpdate { get; set; }
        public Action Action_RefreshChart { get; set; }
        public Action<bool> Action_CheckAllRows { get; set; }

        public HistoryPage GetUC_Page { get; } = new HistoryPage { Dock = DockStyle.Fill };
        public HistoryDrawBoard GetDrawBoard { get; } = new HistoryDrawBoard { Dock = DockStyle.Fill };

        private readonly Panel queryBar = new Panel { Dock = DockStyle.Top, Height = 30 };
        private readonly Panel pageBar = new Panel { Dock = DockStyle.Bottom, Height = 28 };
        private readonly DateTimePicker start = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm:ss", Width = 160, Left = 4, Top = 4 };
        private readonly DateTimePicker end = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm:ss", Width = 160, Left = 170, Top = 4 };
        private readonly Button buttonQuery = new Button { Text = PubLangSer.Lang(Langs.Search), Left = 336, Top = 3 };
        private readonly CheckBox checkAll = new CheckBox { Text = "All", Left = 420, Top = 6, Width = 60 };
        private readonly Button buttonPrev = new Button { Text = "<", Dock = DockStyle.Left, Width = 40 };
        private readonly Button buttonNext = new Button { Text = ">", Dock = DockStyle.Left, Width = 40 };
        private readonly Label labelPage = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft };
        private readonly CheckedListBox lineList = new CheckedListBox { Dock = DockStyle.Left, Width = 180, CheckOnClick = true };
        private readonly SplitContainer split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
        private int pageIndex;
        private int rowCount;

        public UC_History()
        {
            start.Value = DateTime.Today;
            end.Value = DateTime.Today.AddDays(1).AddSeconds(-1);
            queryBar.Controls.AddRange(new Control[] { start, end, buttonQuery, checkAll });
            pageBar.Controls.Add(labelPage);
            pageBar.Controls.Add(buttonNext);
            pageBar.Controls.Add(buttonPrev);
            split.Panel1.Controls.Add(GetDrawBoard);
            split.Panel1.Controls.Add(lineList);
            split.Panel2.Controls.Add(GetUC_Page);
            Controls.Add(split);
            Controls.Add(pageBar);
            Controls.Add(queryBar);
            GetUC_Page.GetAllRows = () => FunGetALLData?.Invoke(WhereSQL);
            buttonQuery.Click += (s, e) =>
            {
                GetSelectedDate?.Invoke(start.Value.ToString("yyyy-MM-dd HH:mm:ss"), end.Value.ToString("yyyy-MM-dd HH:mm:ss"));
                pageIndex = 0;
                Query();
            };
            buttonPrev.Click += (s, e) => { if (pageIndex > 0) { pageIndex--; Query(); } };
            buttonNext.Click += (s, e) => { if ((pageIndex + 1) * PageSize < rowCount) { pageIndex++; Query(); } };
            checkAll.CheckedChanged += (s, e) => Action_CheckAllRows?.Invoke(checkAll.Checked);
            lineList.ItemCheck += (s, e) => { if (IsHandleCreated) BeginInvoke(new Action(() => Action_RefreshChart?.Invoke())); };   // Init lists the columns before there is a handle
        }

        /// <summary>Lists the value columns, all shown.</summary>
        public void Init()
        {
            lineList.Items.Clear();
            foreach (var name in strings ?? new List<string>())
                lineList.Items.Add(name, true);
        }

        /// <summary>Shows a table the owner already holds.</summary>
        public void GetParentData(DataTable table)
        {
            Bind(table);
        }

        /// <summary>Runs a query with this condition.</summary>
        public void ActionOtherSQlData(string whereSql)
        {
            WhereSQL = whereSql;
            pageIndex = 0;
            Query();
        }

        public void SetPageBar(bool visible)
        {
            pageBar.Visible = visible;
        }

        /// <summary>Shows or hides the date query bar.</summary>
        public void ShowControl(bool visible)
        {
            queryBar.Visible = visible;
        }

        public Color GetCompColorByName(string name)
        {
            int index = strings?.IndexOf(name) ?? -1;
            return Palette[(index < 0 ? 0 : index) % Palette.Length];
        }

        public bool CheckLineIsShow(string name)
        {
            int index = lineList.Items.IndexOf(name);
            return index < 0 || lineList.GetItemChecked(index);
        }

        private async void Query()
        {
            try
            {
                rowCount = FunGetDataRowCount?.Invoke(WhereSQL) ?? 0;
                DataTable table = null;
                if (FunGetData != null)
                    table = await FunGetData(WhereSQL, pageIndex * PageSize, PageSize);
                else if (FunGetTable != null)
                    table = FunGetTable(WhereSQL, pageIndex * PageSize, PageSize);
                Bind(table);
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }

        private void Bind(DataTable table)
        {
            HelperWin.UpdateUI(this, () =>
            {
                GetUC_Page.GetDataGridView.DataSource = table;
                foreach (DataGridViewColumn column in GetUC_Page.GetDataGridView.Columns)
                    if (strings != null && !strings.Contains(column.Name) && column.Name != "IsShow")
                        actionChangeColumn?.Invoke(column);
                int pages = Math.Max(1, (rowCount + PageSize - 1) / PageSize);
                labelPage.Text = $" {pageIndex + 1}/{pages}  ({rowCount})";
                Action_DataSourceUpdate?.Invoke();
                if (isShowChart)
                    Action_RefreshChart?.Invoke();
            });
        }
    }

    /// <summary>
    /// The label of CtrlType.SwitchLabel (its name also names the export's logger).
    /// </summary>
    public class SwitchLabel : Label
    {
    }
}
