/*
 * Turns a channel's buffered samples into one polyline made of segments. Time maps to x across a
 * ten-cell view, and value maps to y across an eight-cell range. PrepareCurve walks the samples
 * through an iterator chosen by signal type and passes on-canvas points to it. Whenever the trace
 * leaves the canvas it closes the open segment, adding points where the line crosses the border.
 * Segments and points sit in two growable arrays, which GetCurves wraps without copying. Each pass
 * reports its used sizes to counters that shrink the arrays after 32 under-used passes, while any
 * growth clears the matching counter.
 */
using System;



using Oscilloscope.Channel;

using Oscilloscope.ChannelBuffer;

using System.Drawing;

using Oscilloscope.Util;

using Oscilloscope.Adjust;



namespace Oscilloscope.Curve
{
    /// <summary>
    /// Shared curve builder for channels drawn as one curve: analog and single-bit digital.
    /// </summary>
    abstract class SingleCurveGenerator : ICurveGenerator
    {

        private static readonly int CURVE_BUFFER_INC_STEP = 500;

        private static readonly int CURVE_BUFFER_DEC_STEP = 100;

        private static readonly int POINT_BUFFER_INC_STEP = 5000;

        private static readonly int POINT_BUFFER_DEC_STEP = 1000;

        private static readonly int BUFFER_SIZE_ADJUST_THRESHOLD = 32;

        /// <summary>
        /// Counts passes whose point total stayed more than 1000 below capacity. A well-used pass
        /// does not clear it; only growth or a shrink does.
        /// </summary>
        private int pointCountLessThanBufferCapcityCount;

        /// <summary>
        /// The same tally for segments, with a margin of 100 entries.
        /// </summary>
        private int curveCountLessThanBufferCapcityCount;

        /// <summary>
        /// Only the first curveSegmentCount entries are valid. Slots past that keep values from
        /// earlier passes.
        /// </summary>
        private CurveSegment[] curveSegments;

        /// <summary>
        /// The number of segments closed by the last PrepareCurve. It is zero after a pass on an
        /// empty canvas.
        /// </summary>
        private int curveSegmentCount;

        /// <summary>
        /// One shared point array for all segments. Each segment's StartIndex and PointCount select
        /// a contiguous run, and runs follow each other in order with no gaps.
        /// </summary>
        private PointF[] curvePoints;

        private IChannel channel;

        /// <summary>
        /// Chosen once in the constructor from the buffer's signal type. It is re-initialized at
        /// the start of every pass.
        /// </summary>
        private IChannelBufferDataIterator dataBufferIterator;



        public SingleCurveGenerator(IChannel channel)
        {

            // The check runs before any field is set, so a null channel throws before an iterator
            // is created.
            if (channel == null)
            {

                throw new ArgumentNullException();

            }

            this.channel = channel;

            dataBufferIterator = ChannelBufferDataIteratorFactory.ChannelDataBufferIterator(this.channel.GetChannelBuffer().GetSignalType());

        }



        /// <summary>
        /// The baseline mark sits at mid-height, moved by baseline/(8 cells * value per cell) of
        /// the height. At height 400, a baseline of 1 and 0.5 per cell gives y = 200 - 100 = 100.
        /// </summary>
        public CurveVerPosIndicator[] GetCurveVerPosIndicators()
        {

            int canvasHeight = channel.GetCanvasSize().Height;

            float canvasYOfZero = canvasHeight / 2.0f;

            float canvasYOfBaseLine = (float)(canvasYOfZero - canvasHeight * (channel.GetBaseLineValue() / (ValuePerCellAdjustGrade.Instance.GetValueOfGrade(channel.GetValuePerCellGrade()) * 8)));

            return new CurveVerPosIndicator[] { new CurveVerPosIndicator(canvasYOfBaseLine, channel.GetChannelSN().ToString()) };

        }



        /// <summary>
        /// Hands out the live buffers, not copies. A later PrepareCurve overwrites them and may
        /// replace the arrays.
        /// </summary>
        public Curve[] GetCurves()
        {

            // Before the first pass that writes, either array can still be null; the curve then
            // carries a count of 0.
            return new Curve[] { new Curve(curveSegments, curveSegmentCount, curvePoints) };

        }



        public void PrepareCurve(ChannelBufferData[] dataBuffer, int dataBufferValidCount, double dataBufferStartTime)
        {

            int canvasWidth = channel.GetCanvasSize().Width;

            int canvasHeight = channel.GetCanvasSize().Height;

            // An empty canvas skips the iterator and the shrink checks, so the arrays and counters
            // stay as they were.
            if (canvasWidth <= 0 || canvasHeight <= 0)
            {

                curveSegmentCount = 0;

                return;

            }

            double viewBeginTime, viewEndTime;

            // Only the begin time enters the x mapping. The view width comes from time per cell
            // times ten cells.
            channel.GetTimeSpan(out viewBeginTime, out viewEndTime);

            // The full vertical range: eight cells. At 0.5 per cell it is 4.
            double valueRange = ValuePerCellAdjustGrade.Instance.GetValueOfGrade(channel.GetValuePerCellGrade()) * 8;

            // The reference value and the baseline are both folded into the y offset. The vertical
            // mapping is y = ref offset + zero offset - height * value / range.
            float canvasYOfRefCell = (float)(canvasHeight * (channel.GetChannelBuffer().GetReferenceValue() / valueRange));

            float canvasYOfZero = (float)(canvasHeight / 2.0f - canvasHeight * (channel.GetBaseLineValue() / valueRange));

            double widthOfView = TimePerCellAdjustGrade.Instance.GetValueOfGrade(channel.GetTimePerCellGrade()) * 10;

            double curValue = 0, curTime = 0;

            double nextValue = 0, nextTime = 0;

            // Index of the next free segment slot.
            int curveSegmentIndex = 0;

            // On the first pass this also allocates the segment array, so slot 0 exists before any
            // write.
            EnsureCurveBufferCapcity(curveSegmentIndex);



            // pointIndex is where the open run starts; pointDataPointer is how many points it
            // holds so far.
            int pointIndex = 0;

            int pointDataPointer = 0;

            // Scratch space filled by InterpolationWithCanvas. Its return value says how many
            // entries are valid.
            PointF[] points = new PointF[2];



            // Bit index 0 is passed because there is only one curve.
            dataBufferIterator.Initialize(dataBuffer, dataBufferValidCount, dataBufferStartTime, channel.GetChannelBuffer().GetTimeInterval(), 0);

            // Next yields each sample's value and time in turn and returns false once the data is
            // used up.
            while (dataBufferIterator.Next(ref curValue, ref curTime))
            {

                // Example: at 1 time unit per cell the view is 10 wide; at canvas width 500, a
                // sample 2 after the begin time lands at x = 100.
                float xOfCurPoint = (float)(canvasWidth * ((curTime - viewBeginTime) / widthOfView));

                // Example at height 400, range 4, reference 0 and baseline 0, where the zero
                // offset is 200. A value of 1 gives y = 100. A value of -2 gives 400, on the
                // bottom edge and still inside. A value of 2.5 gives -50, which is outside.
                float yOfCurPoint = (float)(canvasYOfRefCell - canvasHeight * (curValue / valueRange) + canvasYOfZero);



                // Only on-canvas points go to the iterator; leaving the canvas ends the current
                // segment.
                if (xOfCurPoint >= 0 && xOfCurPoint <= canvasWidth && yOfCurPoint >= 0 && yOfCurPoint <= canvasHeight)
                {

                    // A null result means the iterator is holding the point. Otherwise every
                    // returned point is appended to the open run.
                    PointF[] ps = dataBufferIterator.SetNewPoint(xOfCurPoint, yOfCurPoint);

                    if (ps != null)
                    {

                        foreach (PointF point in ps)
                        {

                            // The iterator may return any number of points, so capacity is checked
                            // before each single write.
                            EnsurePointBufferCapcity(pointIndex + pointDataPointer);

                            curvePoints[pointIndex + pointDataPointer].X = point.X;
                            curvePoints[pointIndex + pointDataPointer].Y = point.Y;

                            pointDataPointer++;

                        }

                    }

                }

                else
                {

                    // Points the iterator held must be stored before the run closes, or they would
                    // end up in the next segment.
                    PointF[] ps = dataBufferIterator.GetPoint();

                    if (ps != null)
                    {

                        foreach (PointF point in ps)
                        {

                            EnsurePointBufferCapcity(pointIndex + pointDataPointer);

                            curvePoints[pointIndex + pointDataPointer].X = point.X;
                            curvePoints[pointIndex + pointDataPointer].Y = point.Y;

                            pointDataPointer++;

                        }

                    }

                    // Extends the open run to where the line to the outside point meets the canvas
                    // border.
                    if (pointDataPointer > 0)
                    {

                        // The interpolation starts from the last stored point of the run and heads
                        // toward the outside point.
                        int interpolPointCount = InternalUtils.InterpolationWithCanvas(new PointF(curvePoints[pointIndex + pointDataPointer - 1].X, curvePoints[pointIndex + pointDataPointer - 1].Y),
                                new PointF(xOfCurPoint, yOfCurPoint), canvasWidth, canvasHeight, points);

                        for (int i = 0; i < interpolPointCount; i++)
                        {

                            EnsurePointBufferCapcity(pointIndex + pointDataPointer);

                            curvePoints[pointIndex + pointDataPointer].X = points[i].X;
                            curvePoints[pointIndex + pointDataPointer].Y = points[i].Y;

                            pointDataPointer++;

                        }

                        // The run becomes one segment. The next slot is ensured right after the
                        // increment, so any later write at curveSegmentIndex has room.
                        curveSegments[curveSegmentIndex].StartIndex = pointIndex;
                        curveSegments[curveSegmentIndex].PointCount = pointDataPointer;

                        curveSegmentIndex++;

                        EnsureCurveBufferCapcity(curveSegmentIndex);

                        // Moves the run start past the stored points and begins a new, empty run.
                        pointIndex += pointDataPointer;

                        pointDataPointer = 0;

                    }

                    else
                    {

                        // An outside point with nothing open may still pass through the canvas on
                        // its way to the next sample, so the crossing is interpolated from a peek.
                        if (dataBufferIterator.PeekNext(ref nextValue, ref nextTime))
                        {

                            // The peeked sample goes through the same mapping as the current one
                            // but is not consumed.
                            float xOfNextPoint = (float)(canvasWidth * ((nextTime - viewBeginTime) / widthOfView));

                            float yOfNextPoint = (float)(canvasYOfRefCell - canvasHeight * (nextValue / valueRange) + canvasYOfZero);



                            int interpolPointCount = InternalUtils.InterpolationWithCanvas(new PointF(xOfCurPoint, yOfCurPoint),
                                    new PointF(xOfNextPoint, yOfNextPoint), canvasWidth, canvasHeight, points);

                            if (pointDataPointer > 0)
                            {

                                for (int i = 0; i < interpolPointCount; i++)
                                {

                                    EnsurePointBufferCapcity(pointIndex + pointDataPointer);

                                    curvePoints[pointIndex + pointDataPointer].X = points[i].X;
                                    curvePoints[pointIndex + pointDataPointer].Y = points[i].Y;

                                    pointDataPointer++;

                                }



                                if (interpolPointCount > 0)
                                {

                                    curveSegments[curveSegmentIndex].StartIndex = pointIndex;
                                    curveSegments[curveSegmentIndex].PointCount = pointDataPointer;

                                    curveSegmentIndex++;

                                    EnsureCurveBufferCapcity(curveSegmentIndex);

                                    pointIndex += pointDataPointer;

                                    pointDataPointer = 0;

                                }

                            }

                            else
                            {

                                // One crossing here is an entry point and starts the run that the
                                // next on-canvas samples continue.
                                for (int i = 0; i < interpolPointCount; i++)
                                {

                                    EnsurePointBufferCapcity(pointIndex + pointDataPointer);

                                    curvePoints[pointIndex + pointDataPointer].X = points[i].X;
                                    curvePoints[pointIndex + pointDataPointer].Y = points[i].Y;

                                    pointDataPointer++;

                                }

                                // Two crossings make a visible piece; one crossing stays open and
                                // is continued by the next on-canvas points.
                                if (interpolPointCount >= 2)
                                {

                                    curveSegments[curveSegmentIndex].StartIndex = pointIndex;
                                    curveSegments[curveSegmentIndex].PointCount = pointDataPointer;

                                    curveSegmentIndex++;

                                    EnsureCurveBufferCapcity(curveSegmentIndex);

                                    pointIndex += pointDataPointer;

                                    pointDataPointer = 0;

                                }

                            }

                        }

                    }

                }

            }



            // Points the iterator still holds after the last sample are drained here, or the tail
            // of the curve would be lost.
            PointF[] pe = dataBufferIterator.GetPoint();

            if (pe != null)
            {

                foreach (PointF point in pe)
                {

                    EnsurePointBufferCapcity(pointIndex + pointDataPointer);

                    curvePoints[pointIndex + pointDataPointer].X = point.X;
                    curvePoints[pointIndex + pointDataPointer].Y = point.Y;

                    pointDataPointer++;

                }

            }



            // Closes the final run. No segment slot is ensured after the increment, because
            // nothing more is written in this pass.
            if (pointDataPointer > 0)
            {

                curveSegments[curveSegmentIndex].StartIndex = pointIndex;
                curveSegments[curveSegmentIndex].PointCount = pointDataPointer;

                curveSegmentIndex++;

                pointIndex += pointDataPointer;

                pointDataPointer = 0;

            }

            // GetCurves uses this count to know how many segment slots are valid.
            curveSegmentCount = curveSegmentIndex;

            // Feeds the sizes used in this pass to the shrink logic. 32 under-used passes in a row
            // are needed before a shrink.
            PreviousCurveCount(curveSegmentIndex);

            // pointDataPointer is zero here, so the value passed is the total number of points
            // written this pass.
            PreviousPointCount(pointIndex + pointDataPointer);

        }



        /// <summary>
        /// Called after each segment is closed, so the next index always has a slot. Growth is in
        /// steps of 500 and keeps the old entries.
        /// </summary>
        protected void EnsureCurveBufferCapcity(int curveIndex)
        {

            if (curveSegments == null)
            {

                curveSegments = new CurveSegment[CURVE_BUFFER_INC_STEP];

            }

            int newSize = curveSegments.Length;

            // Example: index 500 with length 500 grows to 1000, while index 499 leaves the array
            // unchanged.
            while (curveIndex >= newSize)
            {

                newSize += CURVE_BUFFER_INC_STEP;

            }

            if (newSize != curveSegments.Length)
            {

                // The local copy shadows the field so the old array can be copied into the new
                // one.
                CurveSegment[] curveSegments = this.curveSegments;

                this.curveSegments = new CurveSegment[newSize];

                Array.Copy(curveSegments, this.curveSegments, curveSegments.Length);

                curveCountLessThanBufferCapcityCount = 0;

            }

        }



        /// <summary>
        /// Grows in steps of 5000 before each write and keeps existing points.
        /// </summary>
        protected void EnsurePointBufferCapcity(int pointIndex)
        {

            if (curvePoints == null)
            {

                curvePoints = new PointF[POINT_BUFFER_INC_STEP];

            }

            int newSize = curvePoints.Length;

            // Example: index 12000 with length 5000 steps to 10000, then to 15000.
            while (pointIndex >= newSize)
            {

                newSize += POINT_BUFFER_INC_STEP;

            }

            if (newSize != curvePoints.Length)
            {

                PointF[] curvePoints = this.curvePoints;

                this.curvePoints = new PointF[newSize];

                Array.Copy(curvePoints, this.curvePoints, curvePoints.Length);

                pointCountLessThanBufferCapcityCount = 0;

            }

        }



        /// <summary>
        /// After 32 passes using fewer than length-100 segments, the buffer drops by 100 entries.
        /// </summary>
        protected void PreviousCurveCount(int previousCurveCount)
        {

            if (curveSegments == null)
            {

                return;

            }

            // Example: at length 500, a pass using 350 segments counts (400 > 350), but a pass
            // using 450 does not.
            if (curveSegments.Length - CURVE_BUFFER_DEC_STEP > previousCurveCount)
            {

                curveCountLessThanBufferCapcityCount++;

            }

            if (curveCountLessThanBufferCapcityCount >= BUFFER_SIZE_ADJUST_THRESHOLD)
            {

                CurveSegment[] curveSegments = this.curveSegments;

                // When the length is below 100 the array is not shrunk, yet the counter is still
                // cleared below.
                if (curveSegments.Length - CURVE_BUFFER_DEC_STEP >= 0)
                {

                    this.curveSegments = new CurveSegment[curveSegments.Length - CURVE_BUFFER_DEC_STEP];

                    Array.Copy(curveSegments, this.curveSegments, curveSegments.Length - CURVE_BUFFER_DEC_STEP);

                }

                curveCountLessThanBufferCapcityCount = 0;

                // Forces a full garbage collection right after the larger array is released.
                GC.Collect();

            }

        }



        /// <summary>
        /// After 32 passes using fewer than length-1000 points, the buffer drops by 1000 entries.
        /// </summary>
        protected void PreviousPointCount(int previousPointCount)
        {

            if (curvePoints == null)
            {

                return;

            }

            // Example: at length 5000, a pass using 3000 points counts (4000 > 3000), but one
            // using 4500 does not.
            if (curvePoints.Length - POINT_BUFFER_DEC_STEP > previousPointCount)
            {

                pointCountLessThanBufferCapcityCount++;

            }

            if (pointCountLessThanBufferCapcityCount >= BUFFER_SIZE_ADJUST_THRESHOLD)
            {

                PointF[] curvePoints = this.curvePoints;

                this.curvePoints = new PointF[curvePoints.Length - POINT_BUFFER_DEC_STEP];

                Array.Copy(curvePoints, this.curvePoints, curvePoints.Length - POINT_BUFFER_DEC_STEP);

                pointCountLessThanBufferCapcityCount = 0;

                GC.Collect();

            }

        }



        /// <summary>
        /// Releases the buffers and the channel and forces a collection. Methods that read the
        /// channel then throw NullReferenceException, and GetCurves returns a curve with null
        /// arrays.
        /// </summary>
        public void Dispose()
        {

            curveSegments = null;

            curvePoints = null;

            channel = null;

            GC.Collect();

        }

    }

}
