// Stand-in for the MS Chart control (System.Windows.Forms.DataVisualization.Charting): Mono's copy is a
// skeleton that throws and no registry serves it for net48. A plain Control that draws its series' points
// as lines, columns or points with GDI+, with axes (min/max/interval/title) where the code sets them.
// Only the members the tool set calls.
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>
    /// Implements a small chart control. Series, areas, legends and titles live in collections that
    /// can be searched by name, and any change to them repaints the chart. Adding or clearing
    /// points also repaints the chart that owns the series. Each paint or SaveImage clears the
    /// surface, stacks the titles at the top, keeps a legend column on the right when there are
    /// legends and series, and splits the remaining height evenly among the areas. Each area takes
    /// its axis ranges from its series' X values and first Y values, picks round grid steps and
    /// draws the grid, labels and axes. It then draws columns, lines or markers clipped to the
    /// plot.
    /// </summary>
    public enum SeriesChartType { Point, Line, Spline, Column }
    public enum MarkerStyle { None, Square, Circle }
    public enum ChartDashStyle { NotSet, Dash, DashDot, DashDotDot, Dot, Solid }
    public enum ScrollBarButtonStyles { None = 0, SmallScroll = 1, ResetZoom = 2, All = 3 }
    public enum DateTimeIntervalType { Auto, Number, Years, Months, Weeks, Days, Hours, Minutes, Seconds, Milliseconds }
    public enum ChartImageFormat { Png, Jpeg, Bmp, Gif }

    /// <summary>A collection whose items are also found by name.</summary>
    public class NamedCollection<T> : Collection<T> where T : class
    {
        private readonly Func<T, string> nameOf;
        internal Action Changed;
        internal NamedCollection(Func<T, string> nameOf) { this.nameOf = nameOf; }

        public T this[string name]
        {
            get { return FindByName(name) ?? throw new ArgumentException("No element named '" + name + "'."); }
        }

        public T FindByName(string name) => this.FirstOrDefault(o => nameOf(o) == name);

        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); Changed?.Invoke(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Changed?.Invoke(); }
        protected override void ClearItems() { base.ClearItems(); Changed?.Invoke(); }
    }

    public class Chart : Control, ISupportInitialize
    {
        public Chart()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            BackColor = Color.White;
            Series = new NamedCollection<Series>(s => s.Name);
            ChartAreas = new NamedCollection<ChartArea>(a => a.Name);
            Legends = new NamedCollection<Legend>(l => l.Name);
            Titles = new TitleCollection();
            Series.Changed = OnSeriesChanged;
            ChartAreas.Changed = Legends.Changed = Titles.Changed = Invalidate;
        }

        public NamedCollection<Series> Series { get; }
        public NamedCollection<ChartArea> ChartAreas { get; }
        public NamedCollection<Legend> Legends { get; }
        public TitleCollection Titles { get; }

        public void BeginInit() { }
        public void EndInit() { Invalidate(); }

        /// <summary>Redraws from the series' points.</summary>
        public void DataBind() { Invalidate(); }

        public void SaveImage(string imageFileName, ChartImageFormat format)
        {
            using (var bmp = new Bitmap(Math.Max(1, Width), Math.Max(1, Height)))
            {
                using (var g = Graphics.FromImage(bmp)) Draw(g, new Rectangle(0, 0, bmp.Width, bmp.Height));
                var f = format == ChartImageFormat.Jpeg ? ImageFormat.Jpeg : format == ChartImageFormat.Bmp ? ImageFormat.Bmp
                    : format == ChartImageFormat.Gif ? ImageFormat.Gif : ImageFormat.Png;
                bmp.Save(imageFileName, f);
            }
        }

        // A series added without an area goes to the first one, as the designer's charts expect.
        private void OnSeriesChanged()
        {
            foreach (var s in Series)
            {
                s.Owner = this;
                if (string.IsNullOrEmpty(s.ChartArea) && ChartAreas.Count > 0) s.ChartArea = ChartAreas[0].Name;
            }
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Draw(e.Graphics, ClientRectangle);
        }

        private static readonly Color[] Palette = { Color.SteelBlue, Color.DarkOrange, Color.ForestGreen, Color.Crimson, Color.MediumPurple, Color.Sienna, Color.HotPink, Color.Gray };

        private Color ColorOf(Series s) => s.Color.IsEmpty ? Palette[Series.IndexOf(s) % Palette.Length] : s.Color;

        private void Draw(Graphics g, Rectangle bounds)
        {
            g.Clear(BackColor);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            var font = Font;
            var top = bounds.Top + 4;
            foreach (var t in Titles)
            {
                var size = g.MeasureString(t.Text ?? "", font);
                if (!t.BackColor.IsEmpty && t.BackColor.A > 0)
                    using (var b = new SolidBrush(t.BackColor)) g.FillRectangle(b, bounds.Left, top, bounds.Width, size.Height);
                using (var b = new SolidBrush(t.ForeColor.IsEmpty ? ForeColor : t.ForeColor))
                    g.DrawString(t.Text ?? "", font, b, bounds.Left + (bounds.Width - size.Width) / 2, top);
                top += (int)size.Height + 2;
            }
            var legendWidth = 0;
            if (Legends.Count > 0 && Series.Count > 0)
                legendWidth = (int)Series.Max(s => g.MeasureString(s.Name ?? "", font).Width) + 24;
            var areas = ChartAreas.Count > 0 ? ChartAreas.ToList() : new System.Collections.Generic.List<ChartArea> { new ChartArea() };
            var areaHeight = (bounds.Bottom - top) / areas.Count;
            for (int i = 0; i < areas.Count; i++)
            {
                var rect = new Rectangle(bounds.Left, top + i * areaHeight, bounds.Width - legendWidth, areaHeight);
                var series = Series.Where(s => ChartAreas.Count == 0 || s.ChartArea == areas[i].Name || (i == 0 && string.IsNullOrEmpty(s.ChartArea))).ToList();
                DrawArea(g, rect, areas[i], series, font);
            }
            if (legendWidth > 0)
            {
                var y = top + 4;
                foreach (var s in Series)
                {
                    using (var b = new SolidBrush(ColorOf(s))) g.FillRectangle(b, bounds.Right - legendWidth + 4, y + 3, 12, 8);
                    using (var b = new SolidBrush(ForeColor)) g.DrawString(s.Name ?? "", font, b, bounds.Right - legendWidth + 18, y);
                    y += font.Height + 2;
                }
            }
        }

        private void DrawArea(Graphics g, Rectangle rect, ChartArea area, System.Collections.Generic.List<Series> series, Font font)
        {
            if (!area.BackColor.IsEmpty && area.BackColor.A > 0)
                using (var b = new SolidBrush(area.BackColor)) g.FillRectangle(b, rect);
            var points = series.SelectMany(s => s.Points).ToList();
            var hasColumns = series.Any(s => s.ChartType == SeriesChartType.Column);
            double xMin, xMax, yMin, yMax;
            area.AxisX.Range(points.Select(p => p.XValue), false, out xMin, out xMax);
            area.AxisY.Range(points.SelectMany(p => p.YValues.Take(1)), true, out yMin, out yMax);
            if (hasColumns && double.IsNaN(area.AxisX.Minimum) && double.IsNaN(area.AxisX.Maximum)) { xMin -= 0.5; xMax += 0.5; }

            var xIsDate = series.Any(s => s.XIsDate);
            var yLabel = (int)g.MeasureString(area.AxisY.Label(yMax, false), font).Width + 8;
            var plot = new Rectangle(rect.Left + yLabel + (string.IsNullOrEmpty(area.AxisY.Title) ? 0 : font.Height + 2), rect.Top + 8,
                0, 0);
            plot.Width = Math.Max(1, rect.Right - 10 - plot.Left);
            plot.Height = Math.Max(1, rect.Bottom - plot.Top - font.Height - 6 - (string.IsNullOrEmpty(area.AxisX.Title) ? 0 : font.Height + 2));
            Func<double, float> px = x => plot.Left + (float)((x - xMin) / (xMax - xMin) * plot.Width);
            Func<double, float> py = y => plot.Bottom - (float)((y - yMin) / (yMax - yMin) * plot.Height);

            // grid and labels
            var xStep = area.AxisX.Step(xMin, xMax);
            var yStep = area.AxisY.Step(yMin, yMax);
            using (var labelX = new SolidBrush(area.AxisX.LabelStyle.ForeColor.IsEmpty ? ForeColor : area.AxisX.LabelStyle.ForeColor))
            using (var labelY = new SolidBrush(area.AxisY.LabelStyle.ForeColor.IsEmpty ? ForeColor : area.AxisY.LabelStyle.ForeColor))
            {
                for (double y = Math.Ceiling(yMin / yStep) * yStep; y <= yMax + yStep * 1e-9; y += yStep)
                {
                    area.AxisY.MajorGrid.DrawLine(g, plot.Left, py(y), plot.Right, py(y));
                    var text = area.AxisY.Label(y, false);
                    var sz = g.MeasureString(text, font);
                    g.DrawString(text, font, labelY, plot.Left - sz.Width - 2, py(y) - sz.Height / 2);
                }
                for (double x = Math.Ceiling(xMin / xStep) * xStep; x <= xMax + xStep * 1e-9; x += xStep)
                {
                    area.AxisX.MajorGrid.DrawLine(g, px(x), plot.Top, px(x), plot.Bottom);
                    var text = area.AxisX.Label(x, xIsDate);
                    var sz = g.MeasureString(text, font);
                    g.DrawString(text, font, labelX, px(x) - sz.Width / 2, plot.Bottom + 2);
                }
                if (!string.IsNullOrEmpty(area.AxisX.Title))
                {
                    var sz = g.MeasureString(area.AxisX.Title, font);
                    g.DrawString(area.AxisX.Title, font, labelX, plot.Left + (plot.Width - sz.Width) / 2, plot.Bottom + font.Height + 4);
                }
                if (!string.IsNullOrEmpty(area.AxisY.Title))
                {
                    var state = g.Save();
                    g.TranslateTransform(rect.Left, plot.Top + plot.Height / 2f);
                    g.RotateTransform(-90);
                    var sz = g.MeasureString(area.AxisY.Title, font);
                    g.DrawString(area.AxisY.Title, font, labelY, -sz.Width / 2, 0);
                    g.Restore(state);
                }
            }
            using (var px1 = new Pen(area.AxisX.LineColor.IsEmpty ? ForeColor : area.AxisX.LineColor))
                g.DrawLine(px1, plot.Left, plot.Bottom, plot.Right, plot.Bottom);
            using (var py1 = new Pen(area.AxisY.LineColor.IsEmpty ? ForeColor : area.AxisY.LineColor))
                g.DrawLine(py1, plot.Left, plot.Top, plot.Left, plot.Bottom);

            // series
            var state2 = g.Save();
            g.SetClip(new Rectangle(plot.Left, plot.Top - 4, plot.Width + 1, plot.Height + 5));
            var columns = series.Where(s => s.ChartType == SeriesChartType.Column).ToList();
            foreach (var s in series)
            {
                var color = ColorOf(s);
                var pts = s.Points.Select(p => new PointF(px(p.XValue), py(p.YValues[0]))).ToArray();
                if (s.ChartType == SeriesChartType.Column)
                {
                    var slot = (float)(plot.Width / Math.Max(1.0, (xMax - xMin) / Math.Max(xStep / Math.Max(1, Math.Round(xStep)), MinGap(s))));
                    var w = Math.Max(1f, slot * 0.8f / columns.Count);
                    var offset = -slot * 0.4f + columns.IndexOf(s) * w;
                    var zero = py(Math.Max(yMin, Math.Min(yMax, 0)));
                    using (var b = new SolidBrush(color))
                        foreach (var p in pts) g.FillRectangle(b, p.X + offset, Math.Min(p.Y, zero), w, Math.Abs(zero - p.Y));
                }
                else if (s.ChartType != SeriesChartType.Point && pts.Length > 1)
                {
                    using (var pen = new Pen(color, Math.Max(1, s.BorderWidth)))
                    {
                        if (s.ChartType == SeriesChartType.Spline) g.DrawCurve(pen, pts, 0.5f);
                        else g.DrawLines(pen, pts);
                    }
                }
                if (s.ChartType == SeriesChartType.Point || s.MarkerStyle != MarkerStyle.None)
                    using (var b = new SolidBrush(color))
                        foreach (var p in pts)
                        {
                            if (s.MarkerStyle == MarkerStyle.Square) g.FillRectangle(b, p.X - 3, p.Y - 3, 6, 6);
                            else g.FillEllipse(b, p.X - 3, p.Y - 3, 6, 6);
                        }
                using (var b = new SolidBrush(ForeColor))
                    for (int i = 0; i < pts.Length; i++)
                        if (!string.IsNullOrEmpty(s.Points[i].Label)) g.DrawString(s.Points[i].Label, font, b, pts[i].X + 3, pts[i].Y - font.Height);
            }
            g.Restore(state2);
        }

        private static double MinGap(Series s)
        {
            var xs = s.Points.Select(p => p.XValue).Distinct().OrderBy(x => x).ToList();
            var gap = double.MaxValue;
            for (int i = 1; i < xs.Count; i++) gap = Math.Min(gap, xs[i] - xs[i - 1]);
            return gap == double.MaxValue ? 1 : gap;
        }
    }

    public class TitleCollection : NamedCollection<Title>
    {
        internal TitleCollection() : base(t => t.Name) { }

        /// <summary>Adds a title named and showing <paramref name="name"/>.</summary>
        public Title Add(string name)
        {
            var t = new Title { Name = name, Text = name };
            Add(t);
            return t;
        }
    }

    public class Title
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
    }

    public class Legend
    {
        public Legend() { }
        public Legend(string name) { Name = name; }
        public string Name { get; set; }
    }

    public class ChartArea
    {
        public ChartArea() : this("ChartArea1") { }
        public ChartArea(string name) { Name = name; }
        public string Name { get; set; }
        public Color BackColor { get; set; }
        public Axis AxisX { get; } = new Axis();
        public Axis AxisY { get; } = new Axis();
        /// <summary>
        /// Cursor settings are only stored. This control handles no mouse input, unlike MS Chart,
        /// where IsUserEnabled and IsUserSelectionEnabled let the user place a cursor or select a
        /// range.
        /// </summary>
        public Cursor CursorX { get; } = new Cursor();

        /// <summary>Axes without a set minimum/maximum follow the points on every redraw.</summary>
        public void RecalculateAxesScale() { }
    }

    public class Cursor
    {
        public bool IsUserEnabled { get; set; }
        public bool AutoScroll { get; set; }
        public bool IsUserSelectionEnabled { get; set; }
    }

    public class Axis
    {
        public string Title { get; set; }
        public bool IsStartedFromZero { get; set; } = true;
        public double Minimum { get; set; } = double.NaN;
        public double Maximum { get; set; } = double.NaN;
        public double Interval { get; set; }
        public Color LineColor { get; set; }
        public LabelStyle LabelStyle { get; } = new LabelStyle();
        public AxisScaleView ScaleView { get; } = new AxisScaleView();
        /// <summary>
        /// Scroll bar settings are never drawn. The scroll bar that MS Chart shows on a zoomed axis
        /// does not exist here, because this control never zooms.
        /// </summary>
        public AxisScrollBar ScrollBar { get; } = new AxisScrollBar();
        public Grid MajorGrid { get; } = new Grid();

        internal void Range(Collections.Generic.IEnumerable<double> values, bool fromZero, out double min, out double max)
        {
            var list = values.Where(v => !double.IsNaN(v) && !double.IsInfinity(v)).ToList();
            min = list.Count > 0 ? list.Min() : 0;
            max = list.Count > 0 ? list.Max() : 1;
            if (fromZero && IsStartedFromZero) { min = Math.Min(0, min); max = Math.Max(0, max); }
            if (!double.IsNaN(Minimum)) min = Minimum;
            if (!double.IsNaN(Maximum)) max = Maximum;
            if (max <= min) max = min + 1;
        }

        internal double Step(double min, double max)
        {
            if (Interval > 0) return Interval;
            var raw = (max - min) / 5;
            var mag = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            var n = raw / mag;
            return (n <= 1 ? 1 : n <= 2 ? 2 : n <= 5 ? 5 : 10) * mag;
        }

        internal string Label(double value, bool isDate)
        {
            if (isDate && value > -657435 && value < 2958466) return DateTime.FromOADate(value).ToString(string.IsNullOrEmpty(LabelStyle.Format) ? "g" : LabelStyle.Format);
            return string.IsNullOrEmpty(LabelStyle.Format) ? Math.Round(value, 6).ToString() : value.ToString(LabelStyle.Format);
        }
    }

    public class LabelStyle
    {
        public string Format { get; set; }
        public Color ForeColor { get; set; }
        /// <summary>
        /// Ignored. Label steps come only from Interval or Step, never from a date unit as in MS
        /// Chart.
        /// </summary>
        public DateTimeIntervalType IntervalType { get; set; }
    }

    public class AxisScaleView
    {
        /// <summary>
        /// Only stored. MS Chart lets the user zoom a zoomable axis by selecting a range, but this
        /// control never zooms.
        /// </summary>
        public bool Zoomable { get; set; }
        public double SmallScrollSize { get; set; } = double.NaN;
        public double SmallScrollMinSize { get; set; } = 1;
        /// <summary>The view shows the whole axis (this control does not zoom).</summary>
        public void ZoomReset() { }
    }

    public class AxisScrollBar
    {
        public bool IsPositionedInside { get; set; } = true;
        public double Size { get; set; } = 14;
        public ScrollBarButtonStyles ButtonStyle { get; set; } = ScrollBarButtonStyles.All;
        public Color ButtonColor { get; set; }
    }

    public class Grid
    {
        public bool Enabled { get; set; } = true;
        public ChartDashStyle LineDashStyle { get; set; } = ChartDashStyle.Solid;
        /// <summary>
        /// Grid lines default to light gray here, while MS Chart's default grid line color is
        /// black.
        /// </summary>
        public Color LineColor { get; set; } = Color.LightGray;

        internal void DrawLine(Graphics g, float x1, float y1, float x2, float y2)
        {
            if (!Enabled || LineDashStyle == ChartDashStyle.NotSet) return;
            using (var pen = new Pen(LineColor))
            {
                pen.DashStyle = LineDashStyle == ChartDashStyle.Dash ? DashStyle.Dash : LineDashStyle == ChartDashStyle.Dot ? DashStyle.Dot
                    : LineDashStyle == ChartDashStyle.DashDot ? DashStyle.DashDot : LineDashStyle == ChartDashStyle.DashDotDot ? DashStyle.DashDotDot : DashStyle.Solid;
                g.DrawLine(pen, x1, y1, x2, y2);
            }
        }
    }

    public class Series
    {
        public Series() { Points = new DataPointCollection(this); }
        public Series(string name) : this() { Name = name; }

        internal Chart Owner;
        internal bool XIsDate;

        public string Name { get; set; }
        public string ChartArea { get; set; }
        public SeriesChartType ChartType { get; set; } = SeriesChartType.Column;
        public MarkerStyle MarkerStyle { get; set; }
        public Color Color { get; set; }
        public int BorderWidth { get; set; } = 1;
        /// <summary>
        /// Only stored. No tooltip is ever shown, unlike MS Chart, which shows it while the mouse
        /// is over a point.
        /// </summary>
        public string ToolTip { get; set; }
        public DataPointCollection Points { get; }
    }

    public class DataPoint
    {
        public DataPoint(double xValue, double yValue) { XValue = xValue; YValues = new[] { yValue }; }
        public double XValue { get; set; }
        public double[] YValues { get; set; }
        public string Label { get; set; }
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        private readonly Series series;
        internal DataPointCollection(Series series) { this.series = series; }

        public int AddXY(object xValue, params object[] yValue)
        {
            // Only the first Y value is kept, or 0 when none is given. MS Chart stores every Y
            // value passed, for chart types that use several.
            Add(new DataPoint(ToDouble(xValue), yValue.Length > 0 ? ToDouble(yValue[0]) : 0));
            return Count - 1;
        }

        /// <summary>Y values from the source; X is the point's index (1, 2, 3 ...).</summary>
        public void DataBindY(params IEnumerable[] yValue)
        {
            Clear();
            var i = 0;
            foreach (var y in yValue[0]) Add(new DataPoint(++i, ToDouble(y)));
        }

        /// <summary>
        /// Only the first Y source is used, so each point gets one Y value. MS Chart takes one Y
        /// value per point from each source.
        /// </summary>
        public void DataBindXY(IEnumerable xValue, params IEnumerable[] yValues)
        {
            Clear();
            var ys = yValues[0].Cast<object>().GetEnumerator();
            foreach (var x in xValue)
            {
                if (!ys.MoveNext()) break;
                Add(new DataPoint(ToDouble(x), ToDouble(ys.Current)));
            }
        }

        protected override void InsertItem(int index, DataPoint item) { base.InsertItem(index, item); series.Owner?.Invalidate(); }
        protected override void ClearItems() { base.ClearItems(); series.Owner?.Invalidate(); }

        private double ToDouble(object value)
        {
            if (value is DateTime d) { series.XIsDate = true; return d.ToOADate(); }
            return value == null ? 0 : Convert.ToDouble(value);
        }
    }
}
