/*
 * Declares the control surface of a scope screen: per-channel setup keyed by channelSN, the time
 * window's position and scale, data refresh control, freezing of horizontal and vertical moves,
 * and two cursors.
 */
using Oscilloscope.ChannelBuffer;
using System.Drawing;

namespace Oscilloscope.Screen
{
    public interface IOscilloscopeScreen
    {
        IChannelBufferManager GetChannelBufferManager();

        void SetChannelBuffer(int channelSN, IChannelBuffer channelBuffer);

        /// <summary>
        /// 开关通道
        /// </summary>
        /// <param name="enable">是否开启通道</param>
        void EnableChannel(int channelSN, bool enable);

        /// <summary>
        /// Takes a grade index rather than a raw value per cell; the mapping from grade to scale is
        /// not defined here.
        /// </summary>
        void SetChannelValuePerCellGrade(int channelSN, int valuePerCellGrade);

        /// <param name="value">通道信号基线在CondensationPoint中的值</param>
        void SetChannelBaseLineValue(int channelSN, double value);

        void SetChannelColor(int channelSN, Color color);

        void SetChannelLineWidth(int channelSN, float lineWidth);

        /// <summary>
        /// The mask is a ushort, so at most 16 bit positions can be selected.
        /// </summary>
        void SetChannelBitMask(int channelSN, ushort bitMask);

        /// <summary>
        /// Moves are given as a count of steps through movingTimes rather than as a distance, with
        /// Up and Down as separate calls.
        /// </summary>
        void MoveChannelWaveUp(int channelSN, int movingTimes);

        void MoveChannelWaveDown(int channelSN, int movingTimes);

        /// <param name="value">时域参考值在CondensationPoint中的值</param>
        void SetTimeReferenceValue(double value);


        /// <summary>
        /// window time center value
        /// </summary>
        void SetWindowCenterTime(double value);

        void SetTimePerCellGrade(int timePerCellGrade);

        /// <summary>
        /// Pairs with SetTimePerCellGrade so callers can read back the current time grade.
        /// </summary>
        int GetTimePerCellGrade();

        void MoveWindowLeft(int movingTimes);

        void MoveWindowRight(int movingTimes);

        void RefreshData();

        void StartRefreshData();

        void StopRefreshData();

        /// <param name="isFreeze">true: free; false: no moving</param>
        void SetHorizontalMoveFreeze(bool isFreeze);

        /// <param name="isFreeze">true: free; false: no moving</param>
        void SetVerticalMoveFreeze(bool isFreeze);

        void SetCursorsFunction(bool isEnable);

        void SetCursorXMoveMode(CursorMoveMode moveMode);
        void SetCursorYMoveMode(CursorMoveMode moveMode);
    }
}
