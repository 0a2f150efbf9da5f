/*
 * Describes a run of PointCount items beginning at StartIndex.
 */
namespace Oscilloscope.Curve
{
    struct CurveSegment
    {
        public int PointCount;
        public int StartIndex;
    }
}
