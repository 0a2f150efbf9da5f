// The curve views of a safety parameter (SafetyParamHasSelectedItem): a line chart of the curve's points
// with its axis names and title, also saved as an image whose path (CurvePathString) the reports use.
// UC_SafetyParameterCurveInitializeChart labels each point with its tag (inductive/capacitive power factor).
// Written from their caller.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace Renrano.Shinebus.UI.SafetyParameterExport
{
    public class UC_SafetyParameterCurveItem : UserControl
    {
        protected readonly Chart chart = new Chart { Dock = DockStyle.Fill, Width = 800, Height = 500 };
        protected readonly Series series;

        /// <summary>Path of the curve's image (PNG in the temporary folder).</summary>
        public string CurvePathString { get; }

        public UC_SafetyParameterCurveItem(List<double> listX, List<double> listY, string xName, string yName, string title, Func<string, string> unitReplace)
        {
            var area = new ChartArea("Main");
            area.AxisX.Title = xName;
            area.AxisY.Title = unitReplace == null ? yName : yName + " (" + unitReplace(yName) + ")";
            area.AxisX.IsStartedFromZero = false;
            chart.ChartAreas.Add(area);
            chart.Titles.Add(title);
            series = new Series(title) { ChartType = SeriesChartType.Line, ChartArea = "Main", MarkerStyle = MarkerStyle.Circle };
            for (int i = 0; i < Math.Min(listX.Count, listY.Count); i++)
                series.Points.AddXY(listX[i], listY[i]);
            chart.Series.Add(series);
            Controls.Add(chart);
            CurvePathString = Path.Combine(Path.GetTempPath(), "Curve_" + Guid.NewGuid().ToString("N") + ".png");
            if (GetType() == typeof(UC_SafetyParameterCurveItem))
                SaveImage();
        }

        /// <summary>Writes the image to CurvePathString (after the labels are set).</summary>
        protected void SaveImage()
        {
            try { chart.SaveImage(CurvePathString, ChartImageFormat.Png); } catch (Exception) { }
        }
    }

    public class UC_SafetyParameterCurveInitializeChart : UC_SafetyParameterCurveItem
    {
        public UC_SafetyParameterCurveInitializeChart(List<double> listX, List<double> listY, string xName, string yName, string title, List<string> tags)
            : base(listX, listY, xName, yName, title, null)
        {
            for (int i = 0; i < series.Points.Count && i < tags.Count; i++)
                series.Points[i].Label = tags[i];
            SaveImage();
        }
    }
}
