/*
 * Turns a span of read samples from a single digital channel into the corner points of a
 * step-shaped trace, comparing whole sample values. Next walks the array set up by Initialize and
 * skips invalid entries. It emits the first valid value, then two points at each change of value
 * (old level, then new level, at the same time), and finally the last entry. Runs of equal values
 * in between produce nothing. PeekNext applies the same rules to local copies of the position, so
 * the caller can look ahead without consuming a point.
 */
using System.Drawing;

namespace Oscilloscope.ChannelBuffer
{
    internal class SingleDigitalChannelBufferDataIterator : IChannelBufferDataIterator
    {
        #region 各种成员变量

        /// <summary>
        /// 当前迭代器位置（数据缓冲区的下标）
        /// </summary>
        private int iteratorCurrentIndex;

        /// <summary>
        /// 当前迭代器位置（时刻表征）
        /// </summary>
        private double iteratorCurrentTime;

        /// <summary>
        /// 时间间隔
        /// </summary>
        private double iteratorTimeInterval;

        /// <summary>
        /// 数据缓冲区的有效长度
        /// </summary>
        private int dataBufferValidCount;

        /// <summary>
        /// 待转换的数据缓存区指针
        /// </summary>
        private ChannelBufferData[] dataBuffer;

        /// <summary>
        /// 上一个有效采样数据
        /// </summary>
        private double preValidData;

        /// <summary>
        /// 是否已经有有效数据
        /// </summary>
        private bool hasPreValidData = false;

        /// <summary>
        /// 数据补全标记
        /// </summary>
        private bool hasDataPadding = false;

        #endregion

        /// <summary>
        /// 将自己变回还没操作过状态
        /// </summary>
        public void Initialize(ChannelBufferData[] dataBuffer, int dataBufferValidCount, double dataBufferStartTime,
            double timeInterval, int bitIndex)
        {
            // The caller's array is kept by reference, not copied; bitIndex is not used for single
            // digital data.
            this.iteratorCurrentIndex = 0;
            this.iteratorCurrentTime = dataBufferStartTime;
            this.iteratorTimeInterval = timeInterval;
            this.dataBufferValidCount = dataBufferValidCount;
            this.dataBuffer = dataBuffer;

            // Reset so that the first valid entry of a new span is emitted without being compared
            // with the previous span.
            this.preValidData = -1;
            this.hasPreValidData = false;
            this.hasDataPadding = false;
        }

        #region IChannelBufferDataIterator: Members

        /// <summary>
        /// it will produce a cell or terrminate?
        /// </summary>
        /// <returns>the produced cell</returns>
        public bool Next(ref double value, ref double time)
        {
            while (iteratorCurrentIndex < dataBufferValidCount)
            {
                // Invalid entries advance the index and time but keep preValidData, so the values
                // on either side of a gap are compared directly.
                if (dataBuffer[iteratorCurrentIndex].IsValid == false)
                {
                    // neither to return preValidData nor to record it.
                    iteratorCurrentIndex++;
                    iteratorCurrentTime += iteratorTimeInterval;
                    continue;
                }

                if (hasPreValidData == false)
                {
                    // The first valid entry is always emitted as is.
                    value = dataBuffer[iteratorCurrentIndex].Data;
                    time = iteratorCurrentTime;
                    preValidData = dataBuffer[iteratorCurrentIndex].Data;
                    hasPreValidData = true;
                    hasDataPadding = false;

                    iteratorCurrentIndex++;
                    iteratorCurrentTime += iteratorTimeInterval;
                    return true;
                }

                if (dataBuffer[iteratorCurrentIndex].Data != preValidData)
                {
                    if (hasDataPadding == true)
                    {
                        // This is the second call at the same edge: it emits the new value and
                        // advances. Values 1, 1, 0 at t0..t2 give (1,t0), (1,t2), (0,t2).
                        value = dataBuffer[iteratorCurrentIndex].Data;
                        time = iteratorCurrentTime;
                        preValidData = dataBuffer[iteratorCurrentIndex].Data;
                        hasDataPadding = false;

                        iteratorCurrentIndex++;
                        iteratorCurrentTime += iteratorTimeInterval;
                        return true;
                    }

                    // 将两个不同的数据拉平
                    value = preValidData;
                    // This is the first call at an edge: it emits the old value at the edge time
                    // and stays on this entry for the next call.
                    time = iteratorCurrentTime;
                    // don't to record the prevalid data
                    hasDataPadding = true;
                    return true;
                }

                if (iteratorCurrentIndex == dataBufferValidCount - 1)
                {
                    // The last entry is emitted even when unchanged. Values 1, invalid, 1 at
                    // t0..t2 give (1,t0), (1,t2).
                    value = preValidData;
                    time = iteratorCurrentTime;
                    iteratorCurrentIndex++;
                    iteratorCurrentTime += iteratorTimeInterval;
                    return true;
                }

                // 向前步进
                iteratorCurrentIndex++;
                // Entries equal to the current value are passed over without output.
                iteratorCurrentTime += iteratorTimeInterval;
            } // end while

            // 该迭代器已经越界了
            return false;
        }

        /// <summary>
        /// it will produce a cell?
        /// <para>它是Next方法的副本,与Next方法的差异只是没有修改成员变量</para>
        /// this code is nearly same with Next()
        /// </summary>
        /// <param name="value">The outputted value</param>
        /// <param name="time">The outputted time</param>
        /// <returns></returns>
        public bool PeekNext(ref double value, ref double time)
        {
            // Only local copies move and the flags are never set, so repeated calls do not change
            // what Next returns.
            double iteratorCurrentTempTime = iteratorCurrentTime;
            int iteratorCurrentTempIndex = iteratorCurrentIndex;
            while (iteratorCurrentTempIndex < dataBufferValidCount)
            {
                if (dataBuffer[iteratorCurrentTempIndex].IsValid == false)
                {
                    // neither to return preValidData nor to record it.
                    iteratorCurrentTempIndex++;
                    iteratorCurrentTempTime += iteratorTimeInterval;
                    continue;
                }

                if (hasPreValidData == false)
                {
                    value = dataBuffer[iteratorCurrentTempIndex].Data;
                    time = iteratorCurrentTempTime;
                    return true;
                }

                // handle the edge
                if (dataBuffer[iteratorCurrentTempIndex].Data != preValidData)
                {
                    if (hasDataPadding == true)
                    {
                        value = dataBuffer[iteratorCurrentTempIndex].Data;
                        time = iteratorCurrentTempTime;
                        return true;
                    }

                    value = preValidData;
                    time = iteratorCurrentTempTime;
                    return true;
                }

                if (iteratorCurrentTempIndex == dataBufferValidCount - 1)
                {
                    value = preValidData;
                    time = iteratorCurrentTempTime;
                    return true;
                }

                // 向前步进
                iteratorCurrentTempTime += iteratorTimeInterval;
                iteratorCurrentTempIndex++;
            } // end while

            // 该迭代器已经越界了
            return false;
        }

        public PointF[] SetNewPoint(float x, float y)
        {
            // Wraps the point in a one-element array and keeps nothing; GetPoint below returns
            // null.
            return new PointF[1] { new PointF(x, y) };
        }

        public PointF[] GetPoint()
        {
            return null;
        }

        #endregion
    }
}
