/*
 * Turns mouse gestures on the drawing area into oscilloscope actions through a three-state mode
 * field. A left-button drag pans the view and shifts the selected channel's wave. A right-button
 * drag draws a dashed frame from the press point and reports its size. Plain movement asks for the
 * curve value under the pointer. A press starts a gesture only from ShowData, moves are dispatched
 * on the current mode, and release ends the gesture and returns to ShowData.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Oscilloscope.Util;

namespace Oscilloscope.Screen {
    class CurveMoveMouseTool : MouseTool {
        private enum FunctionMode { Move, Ranging, ShowData };

        /// <summary>
        /// Idle state: a press switches it to Move or Ranging, and the release brings it back here.
        /// </summary>
        private FunctionMode functionMode = FunctionMode.ShowData;
        private Point lastPoint = new Point(0, 0);
        private Point startPoint = new Point(0, 0);
        /// <summary>
        /// Pixels of drag per step of movement. Offsets are divided by these, so they must stay
        /// above zero.
        /// </summary>
        private int landscapeMoveSensitivity = 2;
        private int portraitMoveSensitivity = 2;

        public override void OnMouseDown(DrawArea drawArea, MouseEventArgs e, OscilloscopeScreen oscilloscope) {
            base.OnMouseDown(drawArea, e, oscilloscope);
            if (functionMode != FunctionMode.ShowData)
            {
                return; // another operation in progress
            }
            if (e.Button == MouseButtons.Left) {
                functionMode = FunctionMode.Move;
                lastPoint.X = e.X;
                lastPoint.Y = e.Y;
                oscilloscope.Cursor = Cursors.SizeAll;
            } else if (e.Button == MouseButtons.Right) {
                functionMode = FunctionMode.Ranging;
                lastPoint.X = e.X;
                lastPoint.Y = e.Y;
                startPoint.X = e.X;
                startPoint.Y = e.Y;
            }

            //画个方框
            if (functionMode == FunctionMode.Ranging)
            {
                // DrawReversibleFrame takes screen coordinates, hence RectangleToScreen. This
                // first frame has zero size, and each later draw of the same rectangle erases it
                // again.
                ControlPaint.DrawReversibleFrame(drawArea.RectangleToScreen(InternalUtils.GetNormalizedRectangle(startPoint, lastPoint)), Color.White, FrameStyle.Dashed);
                
                oscilloscope.RangingStart();
            }
        }

        public override void OnMouseMove(DrawArea drawArea, MouseEventArgs e, OscilloscopeScreen oscilloscope) {
            base.OnMouseMove(drawArea, e, oscilloscope);
            Point temp = lastPoint;
            if (functionMode == FunctionMode.Move) {
                int xOffset = e.X - lastPoint.X;
                int yOffset = e.Y - lastPoint.Y;

                // 拖动波形
                if (Math.Abs(xOffset) >= this.landscapeMoveSensitivity && xOffset != 0) {
                    if (xOffset > 0) {
                        oscilloscope.MoveWindowLeft(Math.Abs(xOffset) / this.landscapeMoveSensitivity);
                    } else if (xOffset < 0) {
                        oscilloscope.MoveWindowRight(Math.Abs(xOffset) / this.landscapeMoveSensitivity);
                    }
                    lastPoint.X = e.X;
                }
                if (Math.Abs(yOffset) >= this.portraitMoveSensitivity && yOffset != 0) {
                    if (yOffset > 0) {
                        oscilloscope.MoveSelectedChannelWaveDown(Math.Abs(yOffset) / this.portraitMoveSensitivity);
                    } else if (yOffset < 0) {
                        oscilloscope.MoveSelectedChannelWaveUp(Math.Abs(yOffset) / this.portraitMoveSensitivity);
                    }
                    lastPoint.Y = e.Y;
                }
            }else if (functionMode == FunctionMode.Ranging)
            {
                int width = Math.Abs(e.X - startPoint.X);
                int height = Math.Abs(e.Y - startPoint.Y);

                lastPoint.X = e.X;
                lastPoint.Y = e.Y;

                // temp still holds the corner from before this event, so the old frame is erased
                // before the new one is drawn.
                ControlPaint.DrawReversibleFrame(drawArea.RectangleToScreen(InternalUtils.GetNormalizedRectangle(startPoint, temp)), Color.White, FrameStyle.Dashed);
                ControlPaint.DrawReversibleFrame(drawArea.RectangleToScreen(InternalUtils.GetNormalizedRectangle(startPoint, lastPoint)), Color.White, FrameStyle.Dashed);

                oscilloscope.Ranging(width, height);
            }
            else if (functionMode  == FunctionMode.ShowData) {
                oscilloscope.ShowCurvePointValue(new Point(e.X, e.Y));
            }
        }

        public override void OnMouseUp(DrawArea drawArea, MouseEventArgs e, OscilloscopeScreen oscilloscope) {
            base.OnMouseUp(drawArea, e, oscilloscope);
            if (functionMode == FunctionMode.Move) {
                oscilloscope.Cursor = Cursors.Default;
            } else if (functionMode == FunctionMode.Ranging)
            {
                // Redraws the last frame to erase it before ranging stops.
                ControlPaint.DrawReversibleFrame(drawArea.RectangleToScreen(InternalUtils.GetNormalizedRectangle(startPoint, lastPoint)), Color.White, FrameStyle.Dashed);
                oscilloscope.RangingStop();
            }
            functionMode = FunctionMode.ShowData;
        }

    }
}
