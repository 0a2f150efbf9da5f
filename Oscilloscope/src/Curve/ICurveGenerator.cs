/*
 * PrepareCurve takes a span of channel buffer samples with its valid count and start time;
 * GetCurves and GetCurveVerPosIndicators then return curves and vertical position indicators.
 */
using System;

namespace Oscilloscope.Curve
{
    interface ICurveGenerator : IDisposable
    {
        /// <summary>
        /// 注意：返回的曲线在不被覆盖的情况下使用，千万不能再调用GetCurve
        /// </summary>
        Curve[] GetCurves();

        /// <summary>
        /// 生成示波器曲线，示波器曲线原始数据存储各种中间数据
        /// </summary>
        void PrepareCurve(ChannelBuffer.ChannelBufferData[] dataBuffer, int dataBufferValidCount, 
            double dataBufferStartTime);

        CurveVerPosIndicator[] GetCurveVerPosIndicators();
    }
}
