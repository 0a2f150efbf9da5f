/*
 * Builds drawable traces for a channel that carries 16 digital bit lanes, with one Curve per bit.
 * PrepareCurve makes one pass over the buffer for each bit through a shared iterator. It maps each
 * sample into that bit's horizontal band of the canvas and cuts the points into segments wherever
 * the trace leaves the canvas, adding the points where it crosses the edge. GetCurves and
 * GetCurveVerPosIndicators then expose only the bits set in the channel's bit mask. The point and
 * segment arrays live across calls, growing in fixed steps on demand and shrinking by one step
 * after repeated underuse.
 */
using System;



using Oscilloscope.Channel;

using Oscilloscope.ChannelBuffer;

using System.Drawing;

using Oscilloscope.Util;

using Oscilloscope.Adjust;



namespace Oscilloscope.Curve
{
    class MultipleDigitalCurveGenerator : ICurveGenerator
    {

        /// <summary>
        /// Growth and shrink steps for each bit's segment and point arrays. Growth happens at once
        /// when an index does not fit; a shrink happens only after BUFFER_SIZE_ADJUST_THRESHOLD
        /// passes found the array larger than needed by more than one shrink step.
        /// </summary>
        private static readonly int CURVE_BUFFER_INC_STEP = 500;

        private static readonly int CURVE_BUFFER_DEC_STEP = 100;

        private static readonly int POINT_BUFFER_INC_STEP = 5000;

        private static readonly int POINT_BUFFER_DEC_STEP = 1000;

        private static readonly int BUFFER_SIZE_ADJUST_THRESHOLD = 32;

        /// <summary>
        /// Per-bit tallies of underused passes. They reset only when the array grows or shrinks,
        /// never on a well-used pass, so the 32 passes that trigger a shrink need not be
        /// consecutive.
        /// </summary>
        private int[] pointCountLessThanBufferCapcityCounts;

        private int[] curveCountLessThanBufferCapcityCounts;

        /// <summary>
        /// One Curve per bit, indexed 0 to 15; each starts with null arrays that the Ensure methods
        /// allocate on first use.
        /// </summary>
        private Curve[] curves;

        private IChannel channel;

        /// <summary>
        /// Created once from the channel's signal type and shared by all 16 bits; each pass
        /// re-initializes it, so the passes must run one after another.
        /// </summary>
        private IChannelBufferDataIterator dataBufferIterator;



        public MultipleDigitalCurveGenerator(IChannel channel)
        {

            if (channel == null)
            {

                throw new ArgumentNullException();

            }



            curves = new Curve[16];

            pointCountLessThanBufferCapcityCounts = new int[16];

            curveCountLessThanBufferCapcityCounts = new int[16];

            for (int i = 0; i < 16; i++)
            {

                curves[i] = new Curve(null, 0, null);

                pointCountLessThanBufferCapcityCounts[i] = 0;

                curveCountLessThanBufferCapcityCounts[i] = 0;

            }

            this.channel = channel;

            dataBufferIterator = ChannelBufferDataIteratorFactory.ChannelDataBufferIterator(this.channel.GetChannelBuffer().GetSignalType());

        }



        public Curve[] GetCurves()
        {

            // Slots for bits cleared in the mask stay null, so callers must skip nulls; the curves
            // themselves are prepared for all 16 bits whatever the mask.
            Curve[] retCurves = new Curve[16];

            for (int i = 0; i < 16; i++)
            {

                // Example: mask 0x0005 passes bits 0 and 2 and leaves every other slot null.
                if ((channel.GetBitMask() >> i & 0x1) == 1)
                {

                    retCurves[i] = curves[i];

                }

            }

            return retCurves;

        }



        /// <summary>
        /// Rebuilds all 16 curves from the same buffer, with one full and independent pass per bit.
        /// </summary>
        public void PrepareCurve(ChannelBufferData[] dataBuffer, int dataBufferValidCount, double dataBufferStartTime)
        {

            for (int i = 0; i < 16; i++)
            {

                PrepareCurve(dataBuffer, dataBufferValidCount, dataBufferStartTime, i);

            }

        }



        /// <summary>
        /// Points of a pass go into CurvePoints back to back, and each CurveSegment records the
        /// StartIndex and PointCount of one connected run. pointIndex is where the open run begins
        /// and pointDataPointer is how many points it holds, so the next free slot is their sum.
        /// </summary>
        private void PrepareCurve(ChannelBufferData[] dataBuffer, int dataBufferValidCount, double dataBufferStartTime, int bitIndex)
        {
            int canvasWidth = channel.GetCanvasSize().Width;

            int canvasHeight = channel.GetCanvasSize().Height;

            // A zero or negative canvas reports no segments and returns early, leaving the arrays
            // and the underuse tallies untouched.
            if (canvasWidth <= 0 || canvasHeight <= 0)
            {

                curves[bitIndex].CurveSegmentCount = 0;

                return;

            }



            // The height is split into 16 bands; a bit's baseline is the bottom of its band, and a
            // value of 1 raises it by a twentieth of the height. Example: height 320 gives bands
            // of 20 and a lift of 16, so bit 0 sits at y 20 for 0 and at y 4 for 1.
            float canvasYUnitDistOfBit = channel.GetCanvasSize().Height / 16.0f;

            float canvasYPaddingOfBit = channel.GetCanvasSize().Height / 20.0f;

            float bitBaseLineInCanvas = (bitIndex + 1) * canvasYUnitDistOfBit;

            double viewBeginTime, viewEndTime;

            channel.GetTimeSpan(out viewBeginTime, out viewEndTime);



            // The visible span is ten cells of the current time-per-cell value. Example: width 800
            // and a value of 0.001 give a span of 0.01, so a sample 0.005 after viewBeginTime
            // lands at x 400.
            double widthOfView = TimePerCellAdjustGrade.Instance.GetValueOfGrade(channel.GetTimePerCellGrade()) * 10;
            double curValue = 0;
            double curTime = 0;
            double nextValue = 0, nextTime = 0;

            int curveSegmentIndex = 0;

            EnsureCurveBufferCapcity(curveSegmentIndex, bitIndex);

            int pointIndex = 0;

            int pointDataPointer = 0;

            // Scratch array that InterpolationWithCanvas fills with the canvas-edge crossings of
            // one line; its return value tells how many entries are valid.
            PointF[] points = new PointF[2];



            // The shared iterator is re-initialized for this bit on every pass.
            dataBufferIterator.Initialize(dataBuffer, dataBufferValidCount, dataBufferStartTime, channel.GetChannelBuffer().GetTimeInterval(), bitIndex);

            while (dataBufferIterator.Next(ref curValue, ref curTime))
            {
                float xOfCurPoint = (float)(canvasWidth * ((curTime - viewBeginTime) / widthOfView));
                float yOfCurPoint = (float)(bitBaseLineInCanvas - canvasYPaddingOfBit * curValue);

                // Inside the canvas, the iterator decides which points to emit for this sample and
                // may return none; any points it returns extend the open run without closing it.
                if (xOfCurPoint >= 0 && xOfCurPoint <= canvasWidth && yOfCurPoint >= 0 && yOfCurPoint <= canvasHeight)
                {

                    PointF[] ps = dataBufferIterator.SetNewPoint(xOfCurPoint, yOfCurPoint);

                    if (ps != null)
                    {

                        foreach (PointF point in ps)
                        {

                            EnsurePointBufferCapcity(pointIndex + pointDataPointer, bitIndex);

                            curves[bitIndex].CurvePoints[pointIndex + pointDataPointer].X = point.X;
                            curves[bitIndex].CurvePoints[pointIndex + pointDataPointer].Y = point.Y;

                            pointDataPointer++;

                        }

                    }

                }

                else
                {

                    // Outside the canvas, first flush what the iterator still holds so the open
                    // run ends with its last in-view points.
                    PointF[] ps = dataBufferIterator.GetPoint();

                    if (ps != null)
                    {

                        foreach (PointF point in ps)
                        {

                            EnsurePointBufferCapcity(pointIndex + pointDataPointer, bitIndex);

                            curves[bitIndex].CurvePoints[pointIndex + pointDataPointer].X = point.X;
                            curves[bitIndex].CurvePoints[pointIndex + pointDataPointer].Y = point.Y;

                            pointDataPointer++;

                        }

                    }



                    // When a run is open, append where the line from its last stored point to this
                    // offscreen point crosses the canvas edge. Then close the run as a segment and
                    // start a new one at the next free slot.
                    if (pointDataPointer > 0)
                    {

                        int interpolPointCount = InternalUtils.InterpolationWithCanvas(new PointF(curves[bitIndex].CurvePoints[pointIndex + pointDataPointer - 1].X, curves[bitIndex].CurvePoints[pointIndex + pointDataPointer - 1].Y),
                                new PointF(xOfCurPoint, yOfCurPoint), canvasWidth, canvasHeight, points);
                        for (int i = 0; i < interpolPointCount; i++)
                        {

                            EnsurePointBufferCapcity(pointIndex + pointDataPointer, bitIndex);

                            curves[bitIndex].CurvePoints[pointIndex + pointDataPointer].X = points[i].X;
                            curves[bitIndex].CurvePoints[pointIndex + pointDataPointer].Y = points[i].Y;

                            pointDataPointer++;

                        }



                        curves[bitIndex].CurveSegments[curveSegmentIndex].StartIndex = pointIndex;
                        curves[bitIndex].CurveSegments[curveSegmentIndex].PointCount = pointDataPointer;

                        curveSegmentIndex++;

                        // Reserve the next segment slot right away so the following segment write
                        // stays inside the array.
                        EnsureCurveBufferCapcity(curveSegmentIndex, bitIndex);

                        pointIndex += pointDataPointer;

                        pointDataPointer = 0;

                    }

                    else
                    {

                        // With no run open and this point offscreen, look one sample ahead without
                        // consuming it, to catch a line that crosses the canvas between the two.
                        if (dataBufferIterator.PeekNext(ref nextValue, ref nextTime))
                        {

                            float xOfNextPoint = (float)(canvasWidth * ((nextTime - viewBeginTime) / widthOfView));

                            float yOfNextPoint = (float)(bitBaseLineInCanvas - canvasYPaddingOfBit * nextValue);

                            int interpolPointCount = InternalUtils.InterpolationWithCanvas(new PointF(xOfCurPoint, yOfCurPoint),
                                    new PointF(xOfNextPoint, yOfNextPoint), canvasWidth, canvasHeight, points);

                            if (pointDataPointer > 0)
                            {

                                for (int i = 0; i < interpolPointCount; i++)
                                {

                                    EnsurePointBufferCapcity(pointIndex + pointDataPointer, bitIndex);

                                    curves[bitIndex].CurvePoints[pointIndex + pointDataPointer].X = points[i].X;
                                    curves[bitIndex].CurvePoints[pointIndex + pointDataPointer].Y = points[i].Y;

                                    pointDataPointer++;

                                }



                                if (interpolPointCount > 0)
                                {

                                    curves[bitIndex].CurveSegments[curveSegmentIndex].StartIndex = pointIndex;
                                    curves[bitIndex].CurveSegments[curveSegmentIndex].PointCount = pointDataPointer;

                                    curveSegmentIndex++;

                                    EnsureCurveBufferCapcity(curveSegmentIndex, bitIndex);

                                    pointIndex += pointDataPointer;

                                    pointDataPointer = 0;

                                }

                            }

                            else
                            {

                                // With both ends offscreen, two crossings mean the line passes
                                // through the canvas and becomes a segment of its own; a single
                                // crossing stays in the buffer and opens the next run.
                                for (int i = 0; i < interpolPointCount; i++)
                                {

                                    EnsurePointBufferCapcity(pointIndex + pointDataPointer, bitIndex);

                                    curves[bitIndex].CurvePoints[pointIndex + pointDataPointer].X = points[i].X;
                                    curves[bitIndex].CurvePoints[pointIndex + pointDataPointer].Y = points[i].Y;

                                    pointDataPointer++;

                                }

                                if (interpolPointCount >= 2)
                                {

                                    curves[bitIndex].CurveSegments[curveSegmentIndex].StartIndex = pointIndex;
                                    curves[bitIndex].CurveSegments[curveSegmentIndex].PointCount = pointDataPointer;

                                    curveSegmentIndex++;

                                    EnsureCurveBufferCapcity(curveSegmentIndex, bitIndex);

                                    pointIndex += pointDataPointer;

                                    pointDataPointer = 0;

                                }

                            }

                        }

                    }

                }

            }



            // After the last sample, flush the iterator's pending points and close any open run as
            // the final segment.
            PointF[] pe = dataBufferIterator.GetPoint();

            if (pe != null)
            {

                foreach (PointF point in pe)
                {

                    EnsurePointBufferCapcity(pointIndex + pointDataPointer, bitIndex);

                    curves[bitIndex].CurvePoints[pointIndex + pointDataPointer].X = point.X;
                    curves[bitIndex].CurvePoints[pointIndex + pointDataPointer].Y = point.Y;

                    pointDataPointer++;

                }

            }



            if (pointDataPointer > 0)
            {

                curves[bitIndex].CurveSegments[curveSegmentIndex].StartIndex = pointIndex;
                curves[bitIndex].CurveSegments[curveSegmentIndex].PointCount = pointDataPointer;

                curveSegmentIndex++;

                pointIndex += pointDataPointer;

                pointDataPointer = 0;

            }

            // Entries beyond this count are left over from earlier passes; readers must stop here.
            curves[bitIndex].CurveSegmentCount = curveSegmentIndex;

            PreviousCurveCount(curveSegmentIndex, bitIndex);

            // pointDataPointer is zero here, so the point total passed on equals pointIndex.
            PreviousPointCount(pointIndex + pointDataPointer, bitIndex);

        }



        public CurveVerPosIndicator[] GetCurveVerPosIndicators()
        {

            CurveVerPosIndicator[] retCurveVerPosIndicators = new CurveVerPosIndicator[16];

            // Each label sits on its bit's baseline, the y the curve uses for value 0, and reads
            // serial number, dot, bit index. Example: channel 2, bit 5 and height 320 give "2.5"
            // at y 120.
            float canvasYUnitDistOfBit = channel.GetCanvasSize().Height / 16.0f;

            float canvasYPaddingOfBit = channel.GetCanvasSize().Height / 20.0f;



            for (int i = 0; i < retCurveVerPosIndicators.Length; i++)
            {

                if ((channel.GetBitMask() >> i & 0x1) != 0)
                {

                    retCurveVerPosIndicators[i] = new CurveVerPosIndicator((i + 1) * canvasYUnitDistOfBit, String.Format("{0}.{1}", channel.GetChannelSN().ToString(), i.ToString()));

                }

            }



            return retCurveVerPosIndicators;

        }



        /// <summary>
        /// Drops the curve and channel references and forces a garbage collection; the other
        /// methods dereference both, so the instance cannot be used after this.
        /// </summary>
        public void Dispose()
        {

            curves = null;

            channel = null;

            GC.Collect();

        }



        /// <summary>
        /// Grows the bit's segment array in CURVE_BUFFER_INC_STEP steps until curveIndex fits,
        /// copying the existing entries into one new array. Example: length 500 and index 1200 grow
        /// to 1500 in a single reallocation. Growth resets the underuse tally so a freshly grown
        /// array is not shrunk straight away.
        /// </summary>
        protected void EnsureCurveBufferCapcity(int curveIndex, int bitIndex)
        {

            if (curves[bitIndex].CurveSegments == null)
            {

                curves[bitIndex].CurveSegments = new CurveSegment[CURVE_BUFFER_INC_STEP];

            }

            int newSize = curves[bitIndex].CurveSegments.Length;

            while (curveIndex >= newSize)
            {

                newSize += CURVE_BUFFER_INC_STEP;

            }

            if (newSize != curves[bitIndex].CurveSegments.Length)
            {

                CurveSegment[] curveSegments = curves[bitIndex].CurveSegments;

                curves[bitIndex].CurveSegments = new CurveSegment[newSize];

                Array.Copy(curveSegments, curves[bitIndex].CurveSegments, curveSegments.Length);

                curveCountLessThanBufferCapcityCounts[bitIndex] = 0;

            }

        }



        /// <summary>
        /// Same growth rule for points, in steps of POINT_BUFFER_INC_STEP. Example: length 5000 and
        /// index 5000 grow to 10000, while index 4999 changes nothing.
        /// </summary>
        protected void EnsurePointBufferCapcity(int pointIndex, int bitIndex)
        {

            if (curves[bitIndex].CurvePoints == null)
            {

                curves[bitIndex].CurvePoints = new PointF[POINT_BUFFER_INC_STEP];

            }

            int newSize = curves[bitIndex].CurvePoints.Length;

            while (pointIndex >= newSize)
            {

                newSize += POINT_BUFFER_INC_STEP;

            }

            if (newSize != curves[bitIndex].CurvePoints.Length)
            {

                PointF[] curvePoints = curves[bitIndex].CurvePoints;

                curves[bitIndex].CurvePoints = new PointF[newSize];

                Array.Copy(curvePoints, curves[bitIndex].CurvePoints, curvePoints.Length);

                pointCountLessThanBufferCapcityCounts[bitIndex] = 0;

            }

        }



        /// <summary>
        /// A pass counts as underused when the capacity minus CURVE_BUFFER_DEC_STEP still exceeds
        /// the segments used: capacity 500 with 350 used counts, but with 450 used it does not. At
        /// 32 counted passes the array loses one step, keeping its leading entries, and the tally
        /// restarts.
        /// </summary>
        protected void PreviousCurveCount(int previousCurveCount, int bitIndex)
        {

            if (curves[bitIndex].CurveSegments == null)
            {

                return;

            }



            if (curves[bitIndex].CurveSegments.Length - CURVE_BUFFER_DEC_STEP > previousCurveCount)
            {

                curveCountLessThanBufferCapcityCounts[bitIndex]++;

            }

            if (curveCountLessThanBufferCapcityCounts[bitIndex] >= BUFFER_SIZE_ADJUST_THRESHOLD)
            {

                CurveSegment[] curveSegments = curves[bitIndex].CurveSegments;

                if (curveSegments.Length - CURVE_BUFFER_DEC_STEP >= 0)
                {

                    curves[bitIndex].CurveSegments = new CurveSegment[curveSegments.Length - CURVE_BUFFER_DEC_STEP];

                    Array.Copy(curveSegments, curves[bitIndex].CurveSegments, curveSegments.Length - CURVE_BUFFER_DEC_STEP);

                }

                curveCountLessThanBufferCapcityCounts[bitIndex] = 0;

                GC.Collect();

            }

        }



        /// <summary>
        /// Point counterpart with POINT_BUFFER_DEC_STEP: capacity 10000 with 3000 points used
        /// counts, since 9000 exceeds 3000. After 32 such passes the array is cut to 9000 entries.
        /// </summary>
        protected void PreviousPointCount(int previousPointCount, int bitIndex)
        {

            if (curves[bitIndex].CurvePoints == null)
            {

                return;

            }



            if (curves[bitIndex].CurvePoints.Length - POINT_BUFFER_DEC_STEP > previousPointCount)
            {

                pointCountLessThanBufferCapcityCounts[bitIndex]++;

            }

            if (pointCountLessThanBufferCapcityCounts[bitIndex] >= BUFFER_SIZE_ADJUST_THRESHOLD)
            {

                PointF[] curvePoints = curves[bitIndex].CurvePoints;

                curves[bitIndex].CurvePoints = new PointF[curvePoints.Length - POINT_BUFFER_DEC_STEP];

                Array.Copy(curvePoints, curves[bitIndex].CurvePoints, curvePoints.Length - POINT_BUFFER_DEC_STEP);

                pointCountLessThanBufferCapcityCounts[bitIndex] = 0;

                GC.Collect();

            }

        }

    }

}
