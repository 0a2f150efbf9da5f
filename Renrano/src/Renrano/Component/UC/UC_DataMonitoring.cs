// UC_DataMonitoring, the base of the polled-register chart (UC_DataMonitorShinebus): a check list of
// the monitored values (ls_MonitorP, filled by AddMonitorList), start/stop buttons that call
// Action_StartMonitor, and a line chart (GetDrawBoard) of the series in DicProPoints, redrawn by ShowLine
// with x in seconds since the screen started (GetTimeSpan). Written from its derived screen.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Renrano.Core;
using Renrano.Core.DataModel;

namespace Renrano.Component.UC
{
    public class UC_DataMonitoring : UserControl
    {
        /// <summary>The chart the series are drawn on.</summary>
        public class DrawBoard : Chart
        {
            public DrawBoard()
            {
                ChartAreas.Add(new ChartArea("Main"));
                Legends.Add(new Legend("Legend"));
            }

            /// <summary>Removes every series' points (and the series).</summary>
            public void ClearPoints() => Series.Clear();
        }

        /// <summary>The monitored values: Key (and Name) is the value's title, IsCheck whether it is polled.</summary>
        protected List<CheckKeyVal> ls_MonitorP = new List<CheckKeyVal>();

        /// <summary>Point series by group ("Sample") and title.</summary>
        protected Dictionary<string, Dictionary<string, List<PointF>>> DicProPoints = new Dictionary<string, Dictionary<string, List<PointF>>>();

        /// <summary>Gives the current series (set by the derived screen).</summary>
        public Func<Dictionary<string, List<PointF>>> Action_GetMonitorData;

        /// <summary>Start (true) or stop (false) polling; the second argument is the sender.</summary>
        public Action<bool, object> Action_StartMonitor;

        protected DrawBoard GetDrawBoard { get; } = new DrawBoard { Dock = DockStyle.Fill };

        private readonly DateTime startTime = DateTime.Now;
        private readonly CheckedListBox checkedList = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
        private readonly Button buttonStart = new Button { Text = PubLangSer.Lang(Langs.Start) ?? "Start", Dock = DockStyle.Top };
        private readonly Button buttonStop = new Button { Text = PubLangSer.Lang(Langs.Stop) ?? "Stop", Dock = DockStyle.Top };

        public UC_DataMonitoring()
        {
            var left = new Panel { Dock = DockStyle.Left, Width = 220 };
            left.Controls.Add(checkedList);
            left.Controls.Add(buttonStop);
            left.Controls.Add(buttonStart);
            Controls.Add(GetDrawBoard);
            Controls.Add(left);
            buttonStart.Click += (s, e) => Action_StartMonitor?.Invoke(true, this);
            buttonStop.Click += (s, e) => Action_StartMonitor?.Invoke(false, this);
            checkedList.ItemCheck += (s, e) =>
            {
                if (e.Index >= 0 && e.Index < ls_MonitorP.Count)
                    ls_MonitorP[e.Index].IsCheck = e.NewValue == CheckState.Checked;
            };
        }

        /// <summary>Seconds from the screen's start to time.</summary>
        protected float GetTimeSpan(DateTime time) => (float)(time - startTime).TotalSeconds;

        /// <summary>Lists the values to monitor (title and start address), all checked.</summary>
        protected void AddMonitorList(List<string> names, List<string> addresses)
        {
            ls_MonitorP.Clear();
            checkedList.Items.Clear();
            for (int i = 0; i < names.Count; i++)
            {
                ls_MonitorP.Add(new CheckKeyVal(true, names[i], names[i], i < addresses.Count ? addresses[i] : ""));
                checkedList.Items.Add(names[i], true);
            }
        }

        /// <summary>Redraws the chart from the series (the checked ones), on the UI thread.</summary>
        protected void ShowLine(Dictionary<string, List<PointF>> series)
        {
            if (IsDisposed || !IsHandleCreated) return;
            var copy = series.ToDictionary(o => o.Key, o => o.Value.ToList());
            BeginInvoke(new Action(() =>
            {
                foreach (var item in copy)
                {
                    bool shown = ls_MonitorP.Any(o => o.Key == item.Key && o.IsCheck);
                    var s = GetDrawBoard.Series.FindByName(item.Key);
                    if (!shown)
                    {
                        if (s != null) GetDrawBoard.Series.Remove(s);
                        continue;
                    }
                    if (s == null)
                    {
                        s = new Series(item.Key) { ChartType = SeriesChartType.Line, ChartArea = "Main" };
                        GetDrawBoard.Series.Add(s);
                    }
                    s.Points.Clear();
                    foreach (var p in item.Value) s.Points.AddXY(p.X, p.Y);
                }
            }));
        }
    }
}
