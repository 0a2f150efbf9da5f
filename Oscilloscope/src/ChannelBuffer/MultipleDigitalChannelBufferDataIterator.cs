/*
 * Turns a span of read samples into the corner points of a step-shaped trace for one bit of a
 * multi-bit digital channel. Initialize keeps a reference to the caller's array, the count of
 * filled entries, the time of entry 0, the interval and the bit to show. Each Next call returns
 * one corner: the first valid bit; two points at each change of the bit, the old level and then
 * the new level at the same time; and the last entry. Unchanged runs and invalid entries produce
 * no points. PeekNext reports what Next would return without moving.
 */
namespace Oscilloscope.ChannelBuffer
{
    using System;
    using System.Drawing;

    internal class MultipleDigitalChannelBufferDataIterator : IChannelBufferDataIterator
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
        /// 是否已经有有效数据，为了让逻辑上处理和SingleDigital处理一致
        /// </summary>
        private bool hasPreValidData = false;

        /// <summary>
        /// 数据补全标记
        /// </summary>
        private bool hasDataPadding = false;

        /// <summary>
        /// 位编号
        /// </summary>
        private int bitIndex;

        #endregion

        /// <summary>
        /// 将自己变回还没操作过状态
        /// </summary>
        public void Initialize(ChannelBufferData[] dataBuffer, int dataBufferValidCount,
            double dataBufferStartTime, double timeInterval, int bitIndex)
        {
            // Only bits 0 to 15 exist in the ushort that GetBitData reads.
            if ((bitIndex < 0) || (bitIndex > 15))
            {
                throw new ArgumentOutOfRangeException("bitIndex");
            }

            this.iteratorCurrentIndex = 0;
            this.iteratorCurrentTime = dataBufferStartTime;
            this.iteratorTimeInterval = timeInterval;
            this.dataBufferValidCount = dataBufferValidCount;
            this.dataBuffer = dataBuffer;

            // hasPreValidData set to false, not the -1, is what marks that no level has been seen
            // yet in this span.
            this.preValidData = -1;
            this.hasPreValidData = false;
            this.hasDataPadding = false;
            this.bitIndex = bitIndex;
        }

        private double GetBitData(int bufferIndex)
        {
            // The sample is truncated to a ushort and one bit is extracted: Data 6 (binary 110)
            // gives 1 for bit 1 and 0 for bit 0.
            ushort t1 = (ushort)dataBuffer[bufferIndex].Data;
            return (t1 >> bitIndex) & 1;
        }

        #region IChannelBufferDataIterator: Members

        /// <summary>
        /// it will produce a cell or terrminate?
        /// </summary>
        /// <returns>the produced node</returns>
        public bool Next(ref double value, ref double time)
        {
            while (iteratorCurrentIndex < dataBufferValidCount)
            {
                // Invalid entries advance the index and the time but leave preValidData unchanged,
                // so the levels on either side of a gap are compared directly.
                if (dataBuffer[iteratorCurrentIndex].IsValid == false)
                {
                    // neither to return preValidData nor to record it.
                    iteratorCurrentIndex++;
                    iteratorCurrentTime += iteratorTimeInterval;
                    continue;
                }

                if (hasPreValidData == false)
                {
                    // The first valid entry is always emitted, whatever its bit.
                    value = GetBitData(iteratorCurrentIndex);
                    time = iteratorCurrentTime;
                    preValidData = GetBitData(iteratorCurrentIndex);
                    hasPreValidData = true;
                    hasDataPadding = false;

                    iteratorCurrentIndex++;
                    iteratorCurrentTime += iteratorTimeInterval;
                    return true;
                }

                // Only the selected bit is compared, so changes in the sample's other bits produce
                // no points.
                if (GetBitData(iteratorCurrentIndex) != preValidData)
                {
                    if (hasDataPadding == true)
                    {
                        // This is the second call at the same edge: it emits the new level and
                        // advances. For bits 0, 0, 1, 1 at t0..t3 the points are (0,t0), (0,t2),
                        // (1,t2), (1,t3).
                        value = GetBitData(iteratorCurrentIndex);
                        time = iteratorCurrentTime;
                        preValidData = GetBitData(iteratorCurrentIndex);
                        hasDataPadding = false;

                        iteratorCurrentIndex++;
                        iteratorCurrentTime += iteratorTimeInterval;
                        return true;
                    }

                    // 将两个不同的数据拉平
                    value = preValidData;
                    // This is the first call at an edge: it emits the old level at the edge time
                    // without advancing, so the next call revisits this entry.
                    time = iteratorCurrentTime;
                    // don't to record the prevalid data
                    hasDataPadding = true;
                    return true;
                }

                if (iteratorCurrentIndex == dataBufferValidCount - 1)
                {
                    // The last entry is emitted even when its level is unchanged, so the trace
                    // reaches the end of the span.
                    value = preValidData;
                    time = iteratorCurrentTime;
                    iteratorCurrentIndex++;
                    iteratorCurrentTime += iteratorTimeInterval;
                    return true;
                }

                // 向前步进
                iteratorCurrentIndex++;
                // Entries equal to the current level are passed over without output.
                iteratorCurrentTime += iteratorTimeInterval;
            } // end while

            // 该迭代器已经越界了
            return false;
        }

        /// <summary>
        /// it will produce a cell? or terminate?
        /// <para>它是Next方法的副本,与Next方法的差异只是没有修改成员变量</para>
        /// this code is nearly same with Next()
        /// </summary>
        /// <param name="value">The outputted value</param>
        /// <param name="time">The outputted time</param>
        /// <returns></returns>
        public bool PeekNext(ref double value, ref double time)
        {
            // Works on copies of the position and never sets the flags, so any number of calls
            // leaves the result of the next Next unchanged.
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
                    value = GetBitData(iteratorCurrentTempIndex);
                    time = iteratorCurrentTempTime;
                    return true;
                }

                // handle the edge
                if (GetBitData(iteratorCurrentTempIndex) != preValidData)
                {
                    if (hasDataPadding == true)
                    {
                        value = GetBitData(iteratorCurrentTempIndex);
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
