/*
 * Holds one bit's drawable trace: a flat point array plus segments that each mark one connected
 * run within it. The arrays can be larger than what is used, so CurveSegmentCount tells how many
 * leading segments are valid.
 */
using System.Drawing;



namespace Oscilloscope.Curve
{
    class Curve
    {

        private CurveSegment[] curveSegments;

        private int curveSegmentCount;

        private PointF[] curvePoints;



        public CurveSegment[] CurveSegments
        {

            get { return curveSegments; }

            set { curveSegments = value; }

        }



        public int CurveSegmentCount
        {

            get { return curveSegmentCount; }

            set { curveSegmentCount = value; }

        }



        public PointF[] CurvePoints
        {

            get { return curvePoints; }

            set { curvePoints = value; }

        }



        public Curve(CurveSegment[] segments, int segmentCount, PointF[] points)
        {

            curveSegments = segments;

            curveSegmentCount = segmentCount;

            curvePoints = points;

        }

    }

}
