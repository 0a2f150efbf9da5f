using System.Drawing;

namespace Oscilloscope.ChannelBuffer
{
    /// <summary>
    /// Walks the samples that GetData filled in, yielding value and time pairs for one analog trace
    /// or one digital bit.
    /// </summary>
    interface IChannelBufferDataIterator
    {
        /// <param name="bitIndex">(-1) representing analog data and (0: MaxBitIndex)
        /// for digital data</param>
        void Initialize(ChannelBufferData[] dataBuffer, int dataBufferValidCount, double dataBufferStartTime, 
            double timeInterval, int bitIndex);

        /// <returns>true if reach the end</returns>
        bool Next(ref double value, ref double time);

        /// <summary>
        /// Uses the same ref parameters as Next.
        /// </summary>
        bool PeekNext(ref double value, ref double time);

        /// <param name="y">发射段曲线将使用的y值</param>
        PointF[] SetNewPoint(float x, float y);

        /// <summary>
        /// Returns the points collected so far for drawing.
        /// </summary>
        PointF[] GetPoint();
    }
}
