/*
 * Builds the energy history charts and handles several other panels on the same form. The
 * Day/Month/Year/Total buttons set stimeType, and a series checkbox or a serial-number change then
 * starts a redraw through setChart. setChart queries DBHelper once per metric through getchartY
 * and once more for the time column. It turns the times into x values and hands everything to one
 * of the two refreshChart overloads. The DateTime overload fills chart1 for Day and the int
 * overload fills chart2 for every other period. Separate handlers run a time-range table query
 * with CSV export, and start a background thread that reads the "UL" registers over the serial
 * port.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;
using System.Threading;
using System.Data;
using System.Drawing;
using System.Globalization;
using Renrano.DuiHelpers;
using Renrano.SQLite;
using ShineBus.Common;

namespace ShineBus
{
    public partial class MainForm : Form, Renrano.Core.Interface.IApplication
    {
        /// <summary>
        /// Draws Day data on chart1. All six series are built and only those whose checkbox is
        /// ticked are added, so unticking a box removes its line on the next redraw. The series are
        /// added in pv, fromgrid, togrid, load, discharge, charge order, which pairs each checkbox
        /// with the series drawn in that checkbox's colour.
        /// </summary>
        private void refreshChart(List<DateTime> X, List<double> Y0, List<double> Y1, List<double> Y2, List<double> Y3, List<double> Y4, List<double> Y5)
        {
            System.Windows.Forms.DataVisualization.Charting.Series SeriesPv = newSeries(X, Y0, Color.Cyan, "pv");
            System.Windows.Forms.DataVisualization.Charting.Series SeriesFromGrid = newSeries(X, Y1, Color.Aquamarine, "fromgrid");
            System.Windows.Forms.DataVisualization.Charting.Series SeriesToGrid = newSeries(X, Y2, Color.Yellow, "togrid");
            System.Windows.Forms.DataVisualization.Charting.Series SeriesLoad = newSeries(X, Y3, Color.Pink, "load");
            System.Windows.Forms.DataVisualization.Charting.Series SeriesDischrgae = newSeries(X, Y4, Color.Orange, "discharge");
            System.Windows.Forms.DataVisualization.Charting.Series SeriesCharge = newSeries(X, Y5, Color.PaleVioletRed, "charge");

            // Old series are removed first, because otherwise each redraw would stack new series
            // on top of earlier ones with the same names.
            chart1.Series.Clear();

            if (checkBox63.Checked)
            {
                chart1.Series.Add(SeriesPv);
            }
            if (checkBox67.Checked)
            {
                chart1.Series.Add(SeriesFromGrid);
            }
            if (checkBox64.Checked)
            {
                chart1.Series.Add(SeriesToGrid);
            }
            if (checkBox65.Checked)
            {
                chart1.Series.Add(SeriesLoad);
            }
            if (checkBox66.Checked)
            {
                chart1.Series.Add(SeriesDischrgae);
            }
            if (checkBox68.Checked)
            {
                chart1.Series.Add(SeriesCharge);
            }

            // Labels show time of day only, which is enough because a Day query covers a single
            // date.
            chart1.ChartAreas[0].AxisX.LabelStyle.Format = "HH:mm:ss";
            chart1.ChartAreas[0].BackColor = System.Drawing.Color.Transparent;
            chart1.ChartAreas[0].AxisX.LabelStyle.ForeColor = System.Drawing.Color.SlateGray;
            chart1.ChartAreas[0].AxisY.LabelStyle.ForeColor = System.Drawing.Color.SlateGray;
            // Cursor selection together with the zoomable ScaleView lets the user drag over a
            // range to zoom in. The scrollbar outside the plot area then pans the zoomed view.
            chart1.ChartAreas[0].CursorX.IsUserEnabled = true;
            chart1.ChartAreas[0].CursorX.AutoScroll = true;
            chart1.ChartAreas[0].CursorX.IsUserSelectionEnabled = true;
            chart1.ChartAreas[0].AxisX.ScaleView.Zoomable = true;
            chart1.ChartAreas[0].AxisX.ScrollBar.IsPositionedInside = false;
            chart1.ChartAreas[0].AxisX.ScrollBar.Size = 15;
            chart1.ChartAreas[0].AxisX.ScrollBar.ButtonStyle = System.Windows.Forms.DataVisualization.Charting.ScrollBarButtonStyles.All;
            chart1.ChartAreas[0].AxisX.ScrollBar.ButtonColor = System.Drawing.Color.SlateGray;
            chart1.ChartAreas[0].AxisX.ScaleView.SmallScrollSize = Double.NaN;
            chart1.ChartAreas[0].AxisX.ScaleView.SmallScrollMinSize = 1;
            chart1.ChartAreas[0].AxisX.MajorGrid.Enabled = false;
            chart1.ChartAreas[0].AxisY.MajorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dash;
            chart1.ChartAreas[0].AxisY.MajorGrid.LineColor = System.Drawing.Color.SlateGray;

            // Max() needs each list to be non-empty, and getchartY always returns at least one
            // element, even for an empty table.
            double[] values = { Y0.Max(), Y1.Max(), Y2.Max(), Y3.Max(), Y4.Max(), Y5.Max() };
            int maxvalues = Convert.ToInt32(values.Max());

            chart2.ChartAreas[0].AxisY.Minimum = 0;
            chart2.ChartAreas[0].AxisY.Maximum = maxvalues > -1 ? maxvalues + 1 : 0;

            // An empty table still gives setChart one time string (""), which stays unparsed and
            // leaves X holding a single default DateTime. Comparing it with the formatted default
            // value is how "no data" is detected here.
            if (X.Count < 1 || (X.Count == 1 &&

            X[0].ToString("yyyy-MM-dd HH:mm:ss") == "0001-01-01 00:00:00"))
            {
                label667.Text = "no data";
            }
            else
            {
                label667.Text = "";
            }

            chart1.MouseMove += new MouseEventHandler(chart1_MouseMove);
        }

        /// <summary>
        /// Draws Month, Year and Total data on chart2. X holds day-of-month, month or year numbers,
        /// so the axis is numeric rather than time based.
        /// </summary>
        private void refreshChart(List<int> X, List<double> Y0, List<double> Y1, List<double> Y2, List<double> Y3, List<double> Y4, List<double> Y5)
        {
            System.Windows.Forms.DataVisualization.Charting.Series SeriesPv = newSeries(X, Y0, Color.Cyan, "pv");
            System.Windows.Forms.DataVisualization.Charting.Series SeriesFromGrid = newSeries(X, Y1, Color.Aquamarine, "fromgrid");
            System.Windows.Forms.DataVisualization.Charting.Series SeriesToGrid = newSeries(X, Y2, Color.Yellow, "togrid");
            System.Windows.Forms.DataVisualization.Charting.Series SeriesLoad = newSeries(X, Y3, Color.Pink, "load");
            System.Windows.Forms.DataVisualization.Charting.Series SeriesDischrgae = newSeries(X, Y4, Color.Orange, "discharge");
            System.Windows.Forms.DataVisualization.Charting.Series SeriesCharge = newSeries(X, Y5, Color.PaleVioletRed, "charge");

            chart2.Series.Clear();
            // Clears any format string so integer x values such as 17 or 2024 print as plain
            // numbers.
            chart2.ChartAreas[0].AxisX.LabelStyle.Format = "";

            if (checkBox63.Checked)
            {
                chart2.Series.Add(SeriesPv);
            }
            if (checkBox67.Checked)
            {
                chart2.Series.Add(SeriesFromGrid);
            }
            if (checkBox64.Checked)
            {
                chart2.Series.Add(SeriesToGrid);
            }
            if (checkBox65.Checked)
            {
                chart2.Series.Add(SeriesLoad);
            }
            if (checkBox66.Checked)
            {
                chart2.Series.Add(SeriesDischrgae);
            }
            if (checkBox68.Checked)
            {
                chart2.Series.Add(SeriesCharge);
            }
            chart2.ChartAreas[0].BackColor = System.Drawing.Color.Transparent;
            chart2.ChartAreas[0].AxisX.LabelStyle.ForeColor = System.Drawing.Color.SlateGray;
            chart2.ChartAreas[0].AxisY.LabelStyle.ForeColor = System.Drawing.Color.SlateGray;
            chart2.ChartAreas[0].CursorX.IsUserEnabled = true;
            chart2.ChartAreas[0].CursorX.AutoScroll = true;
            chart2.ChartAreas[0].CursorX.IsUserSelectionEnabled = true;
            chart2.ChartAreas[0].AxisX.ScaleView.Zoomable = true;
            chart2.ChartAreas[0].AxisX.ScrollBar.IsPositionedInside = false;
            chart2.ChartAreas[0].AxisX.ScrollBar.Size = 15;
            chart2.ChartAreas[0].AxisX.ScrollBar.ButtonStyle = System.Windows.Forms.DataVisualization.Charting.ScrollBarButtonStyles.All;
            chart2.ChartAreas[0].AxisX.ScrollBar.ButtonColor = System.Drawing.Color.SlateGray;
            chart2.ChartAreas[0].AxisX.ScaleView.SmallScrollSize = Double.NaN;
            chart2.ChartAreas[0].AxisX.ScaleView.SmallScrollMinSize = 1;
            chart2.ChartAreas[0].AxisX.MajorGrid.Enabled = false;
            chart2.ChartAreas[0].AxisY.MajorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dash;
            chart2.ChartAreas[0].AxisY.MajorGrid.LineColor = System.Drawing.Color.SlateGray;

            // Convert.ToInt32 rounds to the nearest even number on ties. For example, a largest
            // value of 12.6 gives 13 and an axis maximum of 14, while 12.5 gives 12 and a maximum
            // of 13. If every maximum is -1 or below, the axis maximum is set to 0.
            double[] values = { Y0.Max(), Y1.Max(), Y2.Max(), Y3.Max(), Y4.Max(), Y5.Max() };
            int maxvalues = Convert.ToInt32(values.Max());

            chart2.ChartAreas[0].AxisY.Minimum = 0;
            chart2.ChartAreas[0].AxisY.Maximum = maxvalues > -1 ? maxvalues + 1 : 0;
            // Pads the axis by one unit on each side so edge columns are not cut off. For example,
            // days 1 to 31 give an axis running from 0 to 32.
            chart2.ChartAreas[0].AxisX.Minimum = X.Min() - 1;
            chart2.ChartAreas[0].AxisX.Maximum = X.Max() + 1;

            if (X.Count < 1)
            {
                label667.Text = "no data";
            }
            else
            {
                label667.Text = "";
            }

            chart2.MouseMove += new MouseEventHandler(chart2_MouseMove);
        }

        ///line chart
        private void chart1_MouseMove(object sender, MouseEventArgs e)
        {
            for (byte i = 0; i < this.chart1.Series.Count; i++)
            {
                this.chart1.Series[i].ToolTip = this.chart1.Series[i].Name + "-#VALX{HH:mm} : #VAL";
            }
        }

        private void chart2_MouseMove(object sender, MouseEventArgs e)
        {
            // Same tooltip setup for chart2, but the x value is left unformatted because it is a
            // plain integer.
            for (byte i = 0; i < this.chart2.Series.Count; i++)
            {
                this.chart2.Series[i].ToolTip = this.chart2.Series[i].Name + "-#VALX : #VAL";
            }
        }

        /// <summary>
        /// Picks the x format of chart3's tooltip from timeselected: 0 shows a full date, 1 shows
        /// year and month, and any other value shows only the year.
        /// </summary>
        private void chart3_MouseMove(object sender, MouseEventArgs e)
        {
            if (timeselected == 0)
            {
                for (byte i = 0; i < this.chart3.Series.Count; i++)
                {
                    this.chart3.Series[i].ToolTip = this.chart3.Series[i].Name + "-#VALX{yyyy-MM-dd} : #VAL";
                }
            }
            else if (timeselected == 1)
            {
                for (byte i = 0; i < this.chart3.Series.Count; i++)
                {
                    this.chart3.Series[i].ToolTip = this.chart3.Series[i].Name + "-#VALX{yyyy-MM} : #VAL";
                }
            }
            else
            {
                for (byte i = 0; i < this.chart3.Series.Count; i++)
                {
                    this.chart3.Series[i].ToolTip = this.chart3.Series[i].Name + "-#VALX{yyyy} : #VAL";
                }
            }
        }

        //写入数据方法
        private System.Windows.Forms.DataVisualization.Charting.Series newSeries(List<DateTime> X, List<double> Y, Color color, string name)
        {
            System.Windows.Forms.DataVisualization.Charting.Series tempSeries;
            tempSeries = new System.Windows.Forms.DataVisualization.Charting.Series(name);
            tempSeries.Points.DataBindXY(X, Y);
            tempSeries.Color = color;
            tempSeries.BorderWidth = 2;
            // Day data is drawn as smooth spline lines, and every other period is drawn as
            // columns.
            tempSeries.ChartType = stimeType == "Day" ? System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Spline : System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Column;
            return tempSeries;
        }
        /// <summary>
        /// Int-keyed twin of the overload above, used for chart2.
        /// </summary>
        private System.Windows.Forms.DataVisualization.Charting.Series newSeries(List<int> X, List<double> Y, Color color, string name)
        {
            System.Windows.Forms.DataVisualization.Charting.Series tempSeries;
            tempSeries = new System.Windows.Forms.DataVisualization.Charting.Series(name);
            tempSeries.Points.DataBindXY(X, Y);
            tempSeries.Color = color;
            tempSeries.BorderWidth = 2;
            tempSeries.ChartType = stimeType == "Day" ? System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Spline : System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Column;
            return tempSeries;
        }
        /// <summary>
        /// Rebuilds whichever chart matches stimeType, using the serial number in comboBox17 and
        /// the date in dateTimePicker3. Six value queries run first, then a query for the time
        /// column, and the time strings are converted into the x list for that period.
        /// </summary>
        private void setChart()
        {
            DataTable dt = new DataTable();
            string SNdata = comboBox17.Text;
            String dateTimestart = dateTimePicker3.Value.ToString("yyyy-MM-dd HH:mm:ss");
            string dataType = "";
            List<double> Y0 = new List<double>();
            List<double> Y1 = new List<double>();
            List<double> Y2 = new List<double>();
            List<double> Y3 = new List<double>();
            List<double> Y4 = new List<double>();
            List<double> Y5 = new List<double>();

            // Each metric's column name is prefixed with "p" for Day and "e" for the other
            // periods. Y0 to Y5 must stay in the same order as the series that refreshChart builds
            // from them.
            if (stimeType == "Day")
            {
                dataType = "ppv";
            }
            else
            {
                dataType = "epv";
            }
            Y0 = getchartY(dataType);

            if (stimeType == "Day")
            {
                dataType = "pfromgrid";
            }
            else
            {
                dataType = "efromgrid";
            }

            Y1 = getchartY(dataType);

            if (stimeType == "Day")
            {
                dataType = "ptogrid";
            }
            else
            {
                dataType = "etogrid";
            }

            Y2 = getchartY(dataType);



            if (stimeType == "Day")
            {
                dataType = "pload";
            }
            else
            {
                dataType = "eload";
            }

            Y3 = getchartY(dataType);

            if (stimeType == "Day")
            {
                dataType = "pdischarge";
            }
            else
            {
                dataType = "edischarge";
            }

            Y4 = getchartY(dataType);

            if (stimeType == "Day")
            {
                dataType = "pcharge";
            }
            else
            {
                dataType = "echarge";
            }

            Y5 = getchartY(dataType);

            DBHelper dBHelper = new DBHelper();
            dt = dBHelper.SelectTDataTimeDay(SNdata, stimeType, dateTimestart);
            // Rows are joined with "x" and split back apart. An empty table therefore still yields
            // one empty string, which becomes one default entry in xt or x.
            string strData = string.Join("x", dt.Rows.OfType<DataRow>().Select(row => string.Join(" ; ", row.ItemArray)));
            string[] strdata = strData.Split('x');
            int iString = strdata.Length;
            DateTime[] xt = new DateTime[iString];
            int[] x = new int[iString];

            DateTimeFormatInfo dIF = new DateTimeFormatInfo();
            // Day keeps full timestamps for chart1. Chart2 is hidden and chart1 is placed in the
            // shared slot, so only one chart occupies the area at a time.
            if (stimeType == "Day")
            {
                for (int i = 0; i < iString; i++)
                {
                    dIF.LongDatePattern = "yyyy-MM-dd HH:mm:ss";
                    // Empty or null pieces are skipped, so they stay at their defaults:
                    // DateTime.MinValue in xt and 0 in x.
                    if (strdata[i] != null && strdata[i] != "")
                    {
                        xt[i] = Convert.ToDateTime(strdata[i], dIF);
                    }
                }
                List<DateTime> X = new List<DateTime>(xt);
                refreshChart(X, Y0, Y1, Y2, Y3, Y4, Y5);
                chart2.Visible = false;
                chart1.Size = new System.Drawing.Size(790, 280);
                chart1.Location = new System.Drawing.Point(14, 66);
                chart1.Visible = true;
            }
            else
            {
                chart1.Visible = false;
                chart2.Size = new System.Drawing.Size(790, 280);
                chart2.Location = new System.Drawing.Point(14, 66);
                chart2.Visible = true;

                // Month plots by day of month, so a row dated on the 17th becomes x = 17.
                if (stimeType == "Month")
                {
                    for (int i = 0; i < iString; i++)
                    {
                        dIF.ShortDatePattern = "yyyy-MM-dd";
                        if (strdata[i] != null && strdata[i] != "")
                        {
                            xt[i] = Convert.ToDateTime((strdata[i]), dIF);
                            x[i] = xt[i].Date.Day;
                        }
                    }
                    List<int> X = new List<int>(x);
                    refreshChart(X, Y0, Y1, Y2, Y3, Y4, Y5);
                }
                else if (stimeType == "Year")
                {
                    // Year plots by month number, so a row in the fifth month becomes x = 5.
                    for (int i = 0; i < iString; i++)
                    {
                        dIF.YearMonthPattern = "yyyy-MM";
                        if (strdata[i] != null && strdata[i] != "")
                        {
                            xt[i] = Convert.ToDateTime(strdata[i], dIF);
                            xt[i] = DateTime.SpecifyKind(xt[i], DateTimeKind.Local).ToLocalTime();
                            x[i] = xt[i].Date.Month;
                        }
                    }
                    List<int> X = new List<int>(x);
                    refreshChart(X, Y0, Y1, Y2, Y3, Y4, Y5);
                }
                else
                {
                    for (int i = 0; i < iString; i++)
                    {
                        dIF.YearMonthPattern = "yyyy-MM";
                        if (strdata[i] != null && strdata[i] != "")
                        {
                            xt[i] = Convert.ToDateTime(strdata[i], dIF);
                            xt[i] = DateTime.SpecifyKind(xt[i], DateTimeKind.Local).ToLocalTime();
                            x[i] = xt[i].Date.Year;
                        }
                    }
                    List<int> X = new List<int>(x);
                    refreshChart(X, Y0, Y1, Y2, Y3, Y4, Y5);
                }

            }
        }

        /// <summary>
        /// Returns one metric's values for the selected serial number, period and date. It joins
        /// the table's rows with "-", splits them back, and converts each piece with
        /// HelperConvert.StrToDouble. An empty table produces one element, converted from "".
        /// </summary>
        private List<double> getchartY(string dataType)
        {
            DataTable dt = new DataTable();
            String dateTimestart = dateTimePicker3.Value.ToString("yyyy-MM-dd HH:mm:ss");
            DBHelper dBHelper = new DBHelper();
            dt = dBHelper.SelectDataTimeDay(comboBox17.Text, stimeType, dataType, dateTimestart);
            string strData = string.Join("-", dt.Rows.OfType<DataRow>().Select(x => string.Join(" ; ", x.ItemArray)));
            string[] strdata = strData.Split('-');
            double[] strdata_d = Array.ConvertAll(strdata, HelperConvert.StrToDouble);
            int iString = strdata.Length;
            double[] data = new double[iString];
            for (int i = 0; i < iString; i++)
            {
                data[i] = strdata_d[i];
            }
            List<double> Y = new List<double>(data);
            return Y;
        }

        /// <summary>
        /// Every series checkbox redraws first and then runs checkboxCh. If that forces checkBox63
        /// back on, its own CheckedChanged fires and redraws again with pv shown. The back colour
        /// matches the series colour while ticked and turns gray when unticked.
        /// </summary>
        private void checkBox63_CheckedChanged(object sender, EventArgs e)
        {
            setChart();
            checkboxCh();
            if (checkBox63.Checked)
            {
                checkBox63.BackColor = Color.Cyan;
            }
            else
            {
                checkBox63.BackColor = Color.Gray;
            }
        }

        /// <summary>
        /// Toggles the togrid series, shown in yellow.
        /// </summary>
        private void checkBox64_CheckedChanged(object sender, EventArgs e)
        {
            setChart();
            checkboxCh();
            if (checkBox64.Checked)
            {
                checkBox64.BackColor = Color.Yellow;
            }
            else
            {
                checkBox64.BackColor = Color.Gray;
            }
        }
  
        /// <summary>
        /// Toggles the load series, shown in pink.
        /// </summary>
        private void checkBox65_CheckedChanged(object sender, EventArgs e)
        {
            setChart();
            checkboxCh();
            if (checkBox65.Checked)
            {
                checkBox65.BackColor = Color.Pink;
            }
            else
            {
                checkBox65.BackColor = Color.Gray;
            }
        }

        /// <summary>
        /// Toggles the discharge series, shown in orange.
        /// </summary>
        private void checkBox66_CheckedChanged(object sender, EventArgs e)
        {
            setChart();
            checkboxCh();
            if (checkBox66.Checked)
            {
                checkBox66.BackColor = Color.Orange;
            }
            else
            {
                checkBox66.BackColor = Color.Gray;
            }
        }

        /// <summary>
        /// Toggles the fromgrid series, shown in aquamarine.
        /// </summary>
        private void checkBox67_CheckedChanged(object sender, EventArgs e)
        {
            setChart();
            checkboxCh();
            if (checkBox67.Checked)
            {
                checkBox67.BackColor = Color.Aquamarine;
            }
            else
            {
                checkBox67.BackColor = Color.Gray;
            }
        }

        /// <summary>
        /// Toggles the charge series, shown in pale violet red.
        /// </summary>
        private void checkBox68_CheckedChanged(object sender, EventArgs e)
        {
            setChart();
            checkboxCh();
            if (checkBox68.Checked)
            {
                checkBox68.BackColor = Color.PaleVioletRed;
            }
            else
            {
                checkBox68.BackColor = Color.Gray;
            }
        }

        /// <summary>
        /// Keeps at least one series visible. When all six boxes are clear, pv (checkBox63) is
        /// ticked again, which triggers that box's handler.
        /// </summary>
        private void checkboxCh()
        {
            Boolean isChecked = false;
            CheckBox[] chk = { checkBox63, checkBox64, checkBox65, checkBox66, checkBox67, checkBox68 };
            for (int i = 0; i < chk.Length; i++)
            {
                if (chk[i].Checked == true)
                    isChecked = true;
            }
            if (isChecked == false)
                checkBox63.Checked = true;
        }

        /// <summary>
        /// A different serial number reloads the chart for the current period.
        /// </summary>
        private void comboBox17_SelectedIndexChanged(object sender, EventArgs e)
        {
            setChart();
        }

        /// <summary>
        /// stimeType must be set before setChart, because setChart reads it to choose queries,
        /// chart and axis. Day shows the unit label "W", while the other periods show "Wh".
        /// </summary>
        private void button47_Click(object sender, EventArgs e)
        {
            setTimeType(button47);
            dateTimePicker3.CustomFormat = "yyyy-MM-dd";
            stimeType = "Day";
            setChart();
            label668.Text = "W";
        }

        /// <summary>
        /// Month view: the picker shows year and month, and the unit label is "Wh".
        /// </summary>
        private void button48_Click(object sender, EventArgs e)
        {
            setTimeType(button48);
            dateTimePicker3.CustomFormat = "yyyy-MM";
            stimeType = "Month";
            setChart();
            label668.Text = "Wh";
        }

        /// <summary>
        /// Year view: the picker shows only the year.
        /// </summary>
        private void button49_Click(object sender, EventArgs e)
        {
            setTimeType(button49);
            dateTimePicker3.CustomFormat = "yyyy";
            stimeType = "Year";
            setChart();
            label668.Text = "Wh";
        }

        /// <summary>
        /// Total uses the same year-only picker format as Year, and setChart handles it in its
        /// final branch with year numbers on the x axis.
        /// </summary>
        private void button50_Click(object sender, EventArgs e)
        {
            setTimeType(button50);
            dateTimePicker3.CustomFormat = "yyyy";
            stimeType = "Total";
            setChart();
            label668.Text = "Wh";
        }

        /// <summary>
        /// Clears the highlight from all seven period buttons and then highlights bt. The button
        /// colours are chosen from the two colour sets according to BSkin.
        /// </summary>
        private void setTimeType(Button bt)
        {
            Button[] cbx = { button47, button48, button49, button50, button61, button60, button59 };
            for (int i = 0; i < cbx.Length; i++)
            {
                cbx[i].BackColor = Color.Transparent;
                cbx[i].ForeColor = BSkin ? ctext : ctext1;
                cbx[i].FlatAppearance.MouseDownBackColor = BSkin ? cbutton : cbutton1;
                cbx[i].FlatAppearance.MouseOverBackColor = BSkin ? cbutton : cbutton1;
            }
            bt.BackColor = BSkin ? cbutton : cbutton1;
            bt.ForeColor = ctext;
        }

        /// <summary>
        /// Loads every row for the serial number in comboBox18 between the two pickers into
        /// dataGridView1. datata is replaced with an empty table before the check, while the grid
        /// keeps its previous source if the range is rejected.
        /// </summary>
        private void button52_Click(object sender, EventArgs e)
        {
            datata = new DataTable();
            string dateTimestart = dateTimePicker1.Value.ToString("yyyy-MM-dd HH:mm:ss");
            string dateTimestop = dateTimePicker2.Value.ToString("yyyy-MM-dd HH:mm:ss");
            DBHelper dBHelper = new DBHelper();
            // Both times are compared as strings formatted to the second, so pickers that differ
            // by less than one second count as equal and are rejected.
            if (dateTimestart != dateTimestop)
            { 
                datata = dBHelper.SelectDataSnTime(comboBox18.Text, dateTimestart, dateTimestop);
                dataGridView1.DataSource = datata;
                dataGridView1.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;              
            }
            else
            {
                // The message language follows the form's current language, detected from the
                // Chinese text of label1.
                if (label1.Text == "端口：")
                {
                    MessageBox.Show("请选择合适的时间区间！");
                }
                else
                {
                    MessageBox.Show("please select the correct time interval!");
                }
            }
        }

        /// <summary>
        /// Writes dataGridView1 to the path returned by DgvToString. Status 0 shows a failure
        /// message and 1 shows a success message, while 2 and any other code show nothing.
        /// </summary>
        private void ExportDatagridview1_Click(object sender, EventArgs e)
        {
            string FilePath = Renrano.Component.Cls.FileExport.DgvToString(dataGridView1);
            int ExportStatus = Renrano.Component.Cls.FileExport.DataGridViewToCSV_Int(dataGridView1, FilePath);
            switch (ExportStatus)
            {
                case 0:
                    {
                        MessageBox.Show("导出失败");
                        break;
                    }
                case 1:
                    {
                        MessageBox.Show("导出成功");
                        break;
                    }
                case 2:
                    {
                        break;
                    }
            }
        }

        private void button51_Click(object sender, EventArgs e)
        {
            print();
        }

        /// <summary>
        /// Copies the combo box, text box and checkbox values into fields before starting the
        /// thread, so the worker reads those fields rather than the controls. funcUL selects the
        /// routine: 0 and 1 map to their own routines and any other value falls back to
        /// setConfigUL2. As a background thread, it does not keep the process running after the
        /// form closes. Exceptions raised while starting are logged and not shown.
        /// </summary>
        private void button57_Click(object sender, EventArgs e)
        {
            try
            {
                ResetToDefaultSettings();
                OpenSelectedPort();

                iSetCfgIndex = comboBox19.SelectedIndex;
                sSetData = textBox53.Text;
                bRead = checkBox83.Checked;

                ThreadStart t = null;
                if (funcUL == 0) t = setConfigUL0;
                else if (funcUL == 1) t = setConfigUL1;
                else t = setConfigUL2;
                workThread = new Thread(t);
                workThread.IsBackground = true;
                workThread.Start();
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }

        private void getULData()  //只有Start read时  才每次读取UL
        {
            if (serialPort1.IsOpen)
            {
                // Function code 0x03 is the Modbus read-holding-registers request. The 200 ms
                // sleep gives the device time to answer before the receive buffer is read.
                modbusSend("01", 0x03, 52, 45);
                Thread.Sleep(200);
                string comBufUL = sRecvDataText();
                // Only a reply of exactly 190 characters is decoded. Otherwise getdt keeps its
                // previous values, but ULShow still runs.
                if (comBufUL != null && comBufUL != "" &&
                    comBufUL.Length == 190)
                {
                    // The first 6 characters are dropped, so getInt16A(i) reads the i-th value
                    // from the remaining text.
                    a = comBufUL.Remove(0, 6);
                    for (int i = 0; i < 45; i++)
                    {
                        int iSum = getInt16A(i);
                        // Indices 0, 1, 4, 5 and 8 are divided by 22 and by √3 and shown with two
                        // decimals, so a raw 4000 gives 104.97. Indices 16 to 24 are multiplied by
                        // 20, so a raw 5 gives "100". Every other index is divided by 100, so a
                        // raw 2305 gives "23.05".
                        if (i == 0 || i == 1 || i == 4 || i == 5 || i == 8)  // V
                        {
                            getdt[i] = (Convert.ToDouble(iSum)/ 22 / Math.Sqrt(3)).ToString("#0.00");
                        }
                        else if (i >= 16 && i <= 24)
                        {
                            getdt[i] = (Convert.ToDouble(iSum) * 20).ToString();
                        }
                        else
                        {
                            getdt[i] = (Convert.ToDouble(iSum) / 100).ToString();
                        }
                    }
                }
                ULShow();
            }
            // The port is closed after every read, whether or not the reply passed the length
            // check.
            if (serialPort1.IsOpen)
            {
                serialPort1.Close();
            }
            workThread.Abort();
        }

    }
}
