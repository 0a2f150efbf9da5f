/*
 * Static helpers for the oscilloscope display. They format numbers with metric prefixes, snap
 * values to multiples of a step, draw the grid and direction arrows with GDI+, find where a
 * segment crosses the canvas border, and build rectangles from two corners. The private
 * constructor keeps the class from being instantiated. Two static point arrays are shared by every
 * call of DrawArrow and InterpolationWithCanvas and are overwritten each time.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Oscilloscope.Util {
    public class InternalUtils {
        private InternalUtils() { }

        /// <summary>
        /// Seven corners of the arrow polygon, refilled in place by DrawArrow.
        /// </summary>
        private static readonly PointF[] arrowPointsBuffer = new PointF[7];
        /// <summary>
        /// Scales the magnitude by powers of 1000 into [1, 1000), rounds it to three decimals and
        /// appends the matching prefix, then adds the sign back. For example, 1234567 is divided
        /// twice to 1.234567 and printed as 1.235M, and -0.0025 is multiplied once to 2.5 and
        /// printed as -2.5m. Magnitudes from 1e15 up, or ones that need four or more
        /// multiplications, return just NaN. The number text comes from double's default ToString,
        /// so the decimal separator follows the current culture.
        /// </summary>
        public static string GetDisplayStrOfValue(double value)
        {
            double absVal = Math.Abs(value);
            bool error = false;
            string unit;


            //value>1
            if (absVal >= 1)
            {
                int times = 0;
                while (absVal >= 1000)
                {
                    absVal /= 1000;
                    times++;
                }
                // Rounding comes after scaling, so 999.9996 becomes 1000 with no prefix rather
                // than 1K.
                absVal = Math.Round(absVal, 3);

                switch (times)
                {
                    case 0://no uint
                        unit = "";
                        break;
                    case 1:
                        unit = "K";
                        break;
                    case 2:
                        unit = "M";
                        break;
                    case 3:
                        unit = "G";
                        break;
                    case 4:
                        unit = "T";
                        break;
                    default:
                        error = true;
                        unit = "NaN";
                        break;
                }
            }
            else
            {
                int times = 0;
                // Zero, and any magnitude within IsEqual's tolerance of it, skips the loop. For an
                // exact zero the loop would never end.
                if (!IsEqual(absVal, 0))
                {
                    while (absVal < 1)
                    {
                        absVal *= 1000;
                        times++;
                    }
                }
                absVal = Math.Round(absVal, 3);

                switch (times)
                {
                    case 0://no uint
                        unit = "";
                        break;
                    case 1:
                        unit = "m";
                        break;
                    case 2:
                        unit = "u";
                        break;
                    case 3:
                        unit = "n";
                        break;
                    default:
                        error = true;
                        unit = "NaN";
                        break;
                }
            }

            if (!error)
            {
                // The absVal == 0 test drops the sign when a tiny negative rounds to zero, so
                // -1e-14 prints as 0 rather than -0.
                if (value >= 0 || absVal == 0)
                {
                    return absVal + unit;
                }
                else
                {
                    return "-" + absVal + unit;
                }
            }
            else
            {
                // When the prefix table runs out, only the NaN marker is returned, with no number
                // or sign.
                return unit;
            }
        }

        /// <summary>
        /// value=N*step, 找到 value>0反比较时N的上或下的极限
        /// </summary>
        /// <param name="isGreaterThanValue">返回结果是否大于value</param>
        internal static double GetIntegralMultipleOfStepBaseValueOf(double value, double step, bool isGreaterThanValue)
        {
            // Returns the nearest multiple of step at or above value when isGreaterThanValue is
            // true, otherwise at or below it. An exact multiple comes back as itself. For value
            // 0.25 and step 0.1, times is 2.5, giving 3 × 0.1 (0.30000000000000004 as a double)
            // upward or 0.2 downward. A negative value or non-positive step throws
            // ArgumentException.
            if (value < 0 || step<=0)
            {
                throw new ArgumentException();
            }
            double result;
            double times = value / step;
            // An exact multiple can give a quotient a hair off the whole number (0.3 / 0.1 gives
            // 2.9999999999999996), which is then taken as that number. The tolerance is relative,
            // because a time over a sample interval gives quotients of many thousands.
            double nearest = Math.Round(times);
            // For value 0, times and nearest are both 0, so the ratio is NaN, the test fails and
            // the result stays 0.
            if (IsEqual(times / nearest, 1))
            {
                times = nearest;
            }
            if (isGreaterThanValue)
            {
                result = Math.Ceiling(times) * step;
            }
            else
            {
                result = Math.Floor(times) * step;
            }
            return result;
        }
            
        /// <summary>
        /// Fills a seven-point arrow inside rec that points the way the pan cursor names. The shaft
        /// is 20% of the cross dimension wide and runs half the length, and the head spans the full
        /// width from there to a tip at the middle of the far edge. For PanSouth in a 10 by 10
        /// rectangle at the origin, the points are (4,0), (6,0), (6,5), (10,5), (5,10), (0,5),
        /// (4,5). Any other cursor leaves the buffer as the previous call left it, and that polygon
        /// is filled.
        /// </summary>
        internal static void DrawArrow(Graphics g, RectangleF rec, Cursor cursor, Brush arrowColor) {
            float arrowWidth = 0.2f;
            float arrowHeight = 0.5f;
            if (cursor == Cursors.PanSouth) {
                arrowPointsBuffer[0].X = rec.Left+(1f -arrowWidth)*rec.Width/2;
                arrowPointsBuffer[0].Y = rec.Top;
                arrowPointsBuffer[1].X = rec.Left + (1f - arrowWidth) * rec.Width / 2+arrowWidth*rec.Width;
                arrowPointsBuffer[1].Y = rec.Top;
                arrowPointsBuffer[2].X = rec.Left + (1f - arrowWidth) * rec.Width / 2 + arrowWidth * rec.Width;
                arrowPointsBuffer[2].Y = rec.Top+arrowHeight*rec.Height;
                arrowPointsBuffer[3].X = rec.Left + rec.Width;
                arrowPointsBuffer[3].Y = rec.Top + arrowHeight * rec.Height;
                arrowPointsBuffer[4].X = rec.Left + rec.Width / 2;
                arrowPointsBuffer[4].Y = rec.Top + rec.Height;
                arrowPointsBuffer[5].X = rec.Left;
                arrowPointsBuffer[5].Y = rec.Top + arrowHeight * rec.Height;
                arrowPointsBuffer[6].X = rec.Left + (1f - arrowWidth) * rec.Width / 2;
                arrowPointsBuffer[6].Y = rec.Top + arrowHeight * rec.Height;
            } else if (cursor == Cursors.PanEast) {
                arrowPointsBuffer[0].X = rec.Left;
                arrowPointsBuffer[0].Y = rec.Top+rec.Height*(1f-arrowWidth)/2 ;
                arrowPointsBuffer[1].X = rec.Left + rec.Width * arrowHeight;
                arrowPointsBuffer[1].Y = rec.Top + rec.Height * (1f - arrowWidth) / 2;
                arrowPointsBuffer[2].X = rec.Left + rec.Width * arrowHeight;
                arrowPointsBuffer[2].Y = rec.Top ;
                arrowPointsBuffer[3].X = rec.Left + rec.Width ;
                arrowPointsBuffer[3].Y = rec.Top + rec.Height/2 ;
                arrowPointsBuffer[4].X = rec.Left + rec.Width * arrowHeight;
                arrowPointsBuffer[4].Y = rec.Top + rec.Height ;
                arrowPointsBuffer[5].X = rec.Left + rec.Width * arrowHeight;
                arrowPointsBuffer[5].Y = rec.Top + rec.Height - rec.Height * (1f - arrowWidth) / 2;
                arrowPointsBuffer[6].X = rec.Left;
                arrowPointsBuffer[6].Y = rec.Top + rec.Height - rec.Height * (1f - arrowWidth) / 2;
            } else if (cursor == Cursors.PanWest) {
                arrowPointsBuffer[0].X = rec.Left+rec.Width  ;
                arrowPointsBuffer[0].Y = rec.Top + rec.Height * (1f - arrowWidth) / 2 ;
                arrowPointsBuffer[1].X = rec.Left + rec.Width;
                arrowPointsBuffer[1].Y = rec.Top + rec.Height - rec.Height * (1f - arrowWidth) / 2;
                arrowPointsBuffer[2].X = rec.Left + rec.Width * (1f-arrowHeight);
                arrowPointsBuffer[2].Y = rec.Top + rec.Height - rec.Height * (1f - arrowWidth) / 2;
                arrowPointsBuffer[3].X = rec.Left + rec.Width *(1f-arrowHeight);
                arrowPointsBuffer[3].Y = rec.Top + rec.Height ;
                arrowPointsBuffer[4].X = rec.Left;
                arrowPointsBuffer[4].Y = rec.Top + rec.Height / 2;
                arrowPointsBuffer[5].X = rec.Left + rec.Width * (1f - arrowHeight);
                arrowPointsBuffer[5].Y = rec.Top ;
                arrowPointsBuffer[6].X = rec.Left + rec.Width * (1f - arrowHeight);
                arrowPointsBuffer[6].Y = rec.Top + rec.Height * (1f - arrowWidth) / 2;
            } else if (cursor == Cursors.PanNorth) {
                arrowPointsBuffer[0].X = rec.Left +rec.Width- (1f - arrowWidth) * rec.Width / 2;
                arrowPointsBuffer[0].Y = rec.Top +rec.Height;
                arrowPointsBuffer[1].X = rec.Left + rec.Width - (1f - arrowWidth) * rec.Width / 2;
                arrowPointsBuffer[1].Y = rec.Top + (1f-arrowHeight) * rec.Height;
                arrowPointsBuffer[2].X = rec.Left+rec.Width ;
                arrowPointsBuffer[2].Y = rec.Top + (1f - arrowHeight) * rec.Height;
                arrowPointsBuffer[3].X = rec.Left + rec.Width / 2;
                arrowPointsBuffer[3].Y = rec.Top ;
                arrowPointsBuffer[4].X = rec.Left;
                arrowPointsBuffer[4].Y = rec.Top + (1 - arrowHeight) * rec.Height;
                arrowPointsBuffer[5].X = rec.Left + (1f - arrowWidth) * rec.Width / 2;
                arrowPointsBuffer[5].Y = rec.Top + (1 - arrowHeight) * rec.Height;
                arrowPointsBuffer[6].X = rec.Left + (1f - arrowWidth) * rec.Width / 2;
                arrowPointsBuffer[6].Y = rec.Top + rec.Height;
            }

            g.FillPolygon(arrowColor, arrowPointsBuffer);
        }

        /// <summary>
        /// Draws a 10 by 8 division graticule: 9 horizontal and 11 vertical lines, with solid
        /// 2-pixel borders, thicker dashed centre lines and thin dashed lines elsewhere. Five ticks
        /// per division follow on all four edges. For a 500 by 400 area, divisions are 50 pixels
        /// apart and ticks 10 pixels apart.
        /// </summary>
        internal static void DrawGrid(Graphics g, Size size) {
            float intervalForWidth = size.Width / 10f;
            float intervalForHeight = size.Height / 8f;
            Pen pen = new Pen(Color.Gray, 1);

            // draw horizontal line
            for (int i = 0; i < 9; i++) {
                // Border lines are moved 1 pixel inward so their 2-pixel width is not half cut off
                // at the edge.
                if (i == 0) { // bounding line
                    pen.Width = 2;
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                    g.DrawLine(pen, 0, i * intervalForHeight + 1, size.Width, i * intervalForHeight + 1);
                } else if (i == 8) { // bounding line
                    pen.Width = 2;
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                    g.DrawLine(pen, 0, i * intervalForHeight - 1, size.Width, i * intervalForHeight - 1);
                } else if (i == 4) { // vertical 0 line, thicker
                    pen.Width = 2;
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                    g.DrawLine(pen, 0, i * intervalForHeight, size.Width, i * intervalForHeight);
                } else {
                    pen.Width = 1;
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                    g.DrawLine(pen, 0, i * intervalForHeight, size.Width, i * intervalForHeight);
                }
            }

            // draw vertical line
            for (int i = 0; i < 11; i++) {
                if (i == 0) { // bounding line
                    pen.Width = 2;
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                    g.DrawLine(pen, i * intervalForWidth + 1, 0, i * intervalForWidth + 1, size.Height);
                } else if (i == 10) { // bounding line
                    pen.Width = 2;
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
                    g.DrawLine(pen, i * intervalForWidth - 1, 0, i * intervalForWidth - 1, size.Height);
                } else if (i == 5) { // horizontal 0 line, thicker
                    pen.Width = 2;
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                    g.DrawLine(pen, i * intervalForWidth, 0, i * intervalForWidth, size.Height);
                } else {
                    pen.Width = 1;
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                    g.DrawLine(pen, i * intervalForWidth, 0, i * intervalForWidth, size.Height);
                }
            }

            // One pen serves every line, so its width and style are reset before the ticks. Ticks
            // are 4 pixels long at the top and left edges and 5 at the bottom and right.
            pen.Width = 1;
            pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            float scaleWidth = size.Width / 50f;
            // 51 and 41 iterations put a tick at both ends of each edge, at 0 and at the full
            // size.
            for (int i = 0; i < 51; i++) {
                g.DrawLine(pen, i * scaleWidth, 0, i * scaleWidth, 4);
                g.DrawLine(pen, i * scaleWidth, size.Height - 5, i * scaleWidth, size.Height);
            }

            float scaleHeight = size.Height / 40f;
            for (int i = 0; i < 41; i++) {
                g.DrawLine(pen, 0, i * scaleHeight, 4, i * scaleHeight);
                g.DrawLine(pen, size.Width - 5, i * scaleHeight, size.Width, i * scaleHeight);
            }

            pen.Dispose();
        }

        /// <summary>
        /// Uses an absolute tolerance of 1e-13 whatever the size of the operands, and NaN never
        /// compares equal.
        /// </summary>
        internal static bool IsEqual(double d1,double d2) {
            return Math.Abs(d1 - d2) < 0.0000000000001;
        }

        /// <summary>
        /// IEEERemainder gives x - y*round(x/y), which is near zero whether x lies just under or
        /// just over a multiple. For 0.3 and 0.1 it is about -2.8e-17 and the test passes, while
        /// 0.3 % 0.1 is about 0.1. A zero divisor returns false.
        /// </summary>
        internal static bool IsXbeDivByYwithNoRemainder(double x,double y) {
            return y != 0 && Math.Abs(Math.IEEERemainder(x, y)) < 0.0000000000001;
        }    

        /// <summary>
        /// Candidate border crossings, refilled by InterpolationWithCanvas.
        /// </summary>
        private static readonly PointF[] InterpolationBuffer = new PointF[4];
        /// <summary>
        /// Finds where segment p1–p2 crosses the border of the canvas from (0,0) to (canvasWidth,
        /// canvasHeight). It writes those points into newPoints from index 0 and returns how many
        /// it wrote. Each border line is tested, and a candidate is kept only if it lies both on
        /// the segment and on the canvas.
        /// </summary>
        internal static int InterpolationWithCanvas(PointF p1, PointF p2, int canvasWidth, int canvasHeight, PointF[] newPoints) {
            if (canvasWidth <= 0 || canvasHeight <= 0) return 0;
            // Segments with both ends past the same side return 0 before newPoints is checked, so
            // a null array throws only when a crossing could exist.
            if (p1.Y < 0 && p2.Y < 0 || p1.X < 0 && p2.X < 0 || p1.Y > canvasHeight && p2.Y > canvasHeight || p1.X > canvasWidth && p2.X > canvasWidth) return 0;
            if (newPoints == null) throw new ArgumentNullException();

            int newPointsCount = 0;

            // A vertical segment can only cross y = 0 and y = canvasHeight. The strict comparisons
            // drop an endpoint lying exactly on the border, and newPoints needs room for two
            // points here.
            if (p1.X == p2.X) {
                InterpolationBuffer[0].X = p1.X;
                InterpolationBuffer[0].Y = 0;
                InterpolationBuffer[1].X = p1.X;
                InterpolationBuffer[1].Y = canvasHeight;

                for (int i = 0; i < 2; i++) {
                    if (((InterpolationBuffer[i].Y > p1.Y && InterpolationBuffer[i].Y < p2.Y) || (InterpolationBuffer[i].Y > p2.Y && InterpolationBuffer[i].Y < p1.Y))
                        && ( InterpolationBuffer[i].X >= 0 && InterpolationBuffer[i].X <= canvasWidth && InterpolationBuffer[i].Y >= 0 && InterpolationBuffer[i].Y <= canvasHeight ) ){
                        newPoints[newPointsCount].X = InterpolationBuffer[i].X;
                        newPoints[newPointsCount].Y = InterpolationBuffer[i].Y;
                        newPointsCount++;
                    }
                }
                return newPointsCount;
            }

            // A horizontal segment can only cross x = 0 and x = canvasWidth. For example, (-5,20)
            // to (50,20) on a 100-wide canvas gives one point, (0,20).
            if (p1.Y == p2.Y) {
                InterpolationBuffer[0].X = 0;
                InterpolationBuffer[0].Y = p1.Y;
                InterpolationBuffer[1].X = canvasWidth;
                InterpolationBuffer[1].Y = p1.Y;

                for (int i = 0; i < 2; i++) {
                    if (((InterpolationBuffer[i].X > p1.X && InterpolationBuffer[i].X < p2.X) || (InterpolationBuffer[i].X > p2.X && InterpolationBuffer[i].X < p1.X)) && (InterpolationBuffer[i].X >= 0 && InterpolationBuffer[i].X <= canvasWidth && InterpolationBuffer[i].Y >= 0 && InterpolationBuffer[i].Y <= canvasHeight)) {
                        newPoints[newPointsCount].X = InterpolationBuffer[i].X;
                        newPoints[newPointsCount].Y = InterpolationBuffer[i].Y;
                        newPointsCount++;
                    }
                }
                return newPointsCount;
            }

            // Both axis-aligned cases have returned, so neither denominator is zero. Each
            // candidate is the line's crossing with one border line.
            InterpolationBuffer[0].X = 0;
            InterpolationBuffer[0].Y = (0 - p1.X) / (p2.X - p1.X) * (p2.Y - p1.Y) + p1.Y;
            InterpolationBuffer[1].X = canvasWidth;
            InterpolationBuffer[1].Y = (canvasWidth - p1.X) / (p2.X - p1.X) * (p2.Y - p1.Y) + p1.Y;
            InterpolationBuffer[2].X = (0 - p1.Y) / (p2.Y - p1.Y) * (p2.X - p1.X) + p1.X;
            InterpolationBuffer[2].Y = 0;
            InterpolationBuffer[3].X = (canvasHeight - p1.Y) / (p2.Y - p1.Y) * (p2.X - p1.X) + p1.X;
            InterpolationBuffer[3].Y = canvasHeight;

            // Bounds are inclusive and the count is capped at newPoints.Length, so a line through
            // a corner can yield that corner twice. For a 100 by 50 canvas and (-10,10) to
            // (110,40), the hits are (0,12.5) and (100,37.5). The crossings with y = 0 and y = 50
            // fall at x = -50 and 150 and are dropped.
            for (int i = 0; i < 4; i++) {
                if (((InterpolationBuffer[i].X >= p1.X && InterpolationBuffer[i].X <= p2.X) || (InterpolationBuffer[i].X >= p2.X && InterpolationBuffer[i].X <= p1.X)) && ((InterpolationBuffer[i].Y >= p1.Y && InterpolationBuffer[i].Y <= p2.Y) || (InterpolationBuffer[i].Y >= p2.Y && InterpolationBuffer[i].Y <= p1.Y)) && ( InterpolationBuffer[i].X >= 0 && InterpolationBuffer[i].X <= canvasWidth && InterpolationBuffer[i].Y >= 0 && InterpolationBuffer[i].Y <= canvasHeight ) && newPointsCount < newPoints.Length) {
                    newPoints[newPointsCount].X = InterpolationBuffer[i].X;
                    newPoints[newPointsCount].Y = InterpolationBuffer[i].Y;
                    newPointsCount++;
                }
            }

            return newPointsCount;
        }

        /// <summary>
        /// Builds a rectangle from two opposite corners in any order, so dragging up or left still
        /// gives a non-negative size. (30,40) and (10,50) give X 10, Y 40, width 20 and height 10.
        /// </summary>
        internal static Rectangle GetNormalizedRectangle(Point p1,Point p2) {
            return GetNormalizedRectangle(p1.X, p1.Y, p2.X, p2.Y);
        }

        internal static Rectangle GetNormalizedRectangle(int x1,int y1,int x2,int y2) {
            if (x2 < x1) {
                int temp = x2;
                x2 = x1;
                x1 = temp;
            }

            if (y2 < y1) {
                int temp = y2;
                y2 = y1;
                y1 = temp;
            }
            return new Rectangle(x1, y1, x2 - x1, y2 - y1);
        }

        /// <summary>
        /// Float counterpart of the integer overloads, returning a RectangleF.
        /// </summary>
        internal static RectangleF GetNormalizedRectangle(PointF p1,PointF p2) {
            return GetNormalizedRectangle(p1.X, p1.Y, p2.X, p2.Y);
        }       

        internal static RectangleF GetNormalizedRectangle(float x1,float y1,float x2,float y2) {
            if (x2 < x1) {
                float temp = x2;
                x2 = x1;
                x1 = temp;
            }

            if (y2<y1) {
                float temp = y2;
                y2 = y1;
                y1 = temp;
            }
            return new RectangleF(x1, y1, x2 - x1, y2 - y1);
        }
    }
}
