namespace Oscilloscope.ChannelBuffer
{
    /// <summary>
    /// Walks a block of samples already read from a buffer and yields (value, time) points for
    /// drawing. Invalid samples are skipped.
    /// </summary>
    internal interface IChannelBufferDataIterator
    {

        /// <summary>
        /// dataBufferValidCount limits how much of dataBuffer is walked. The time of element k is
        /// startTime + k × timeInterval.
        /// </summary>
        void Initialize(ChannelBufferData[] dataBuffer, int dataBufferValidCount, double dataBufferStartTime, double timeInterval,int bitIndex);

        /// <summary>
        /// It will move the iterator forward by one cell
        /// </summary>
        /// <param name="value">The outputted value</param>
        /// <param name="time">The outputted time</param>
        /// <returns></returns>
        bool Next(ref double value, ref double time);

        /// <summary>
        /// It will take a look a curr cell
        /// </summary>
        /// <param name="value">The outputted value</param>
        /// <param name="time">The outputted time</param>
        /// <returns></returns>
        bool PeekNext(ref double value, ref double time);

        /// <summary>
        /// set new point
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        System.Drawing.PointF[] SetNewPoint(float x, float y);

        /// <summary>
        /// Get current point array
        /// </summary>
        /// <returns></returns>
        System.Drawing.PointF[] GetPoint();

    }
}
