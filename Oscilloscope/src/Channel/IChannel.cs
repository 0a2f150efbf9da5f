using System;
using System.Drawing;
using Oscilloscope.ChannelBuffer;
using Oscilloscope.Exception;
using Oscilloscope.Screen;

namespace Oscilloscope.Channel
{
    /// <summary>
    /// 画线封装类接口
    /// </summary>
    internal interface IChannel
    {
        #region Get属性
        /// <summary>
        /// 获取被包装的示波器屏幕引用
        /// </summary>
        IOscilloscopeScreen GetOscilloscopeScreen();
       
        /// <summary>
        /// 获取通道号
        /// </summary>
        int GetChannelSN();
        #endregion

        #region Draw方法

       
        /// <summary>
        ///  画曲线信息接口
        /// </summary>
        void DrawCurve(Graphics g);

        /// <summary>
        /// 画三角形
        /// </summary>
        /// <param name="g"></param>
        /// <param name="canvasWidth"></param>
        /// <param name="canvasHeight"></param>
        /// <param name="font">画通道号的字体</param>
        void DrawVPosArrow(Graphics g, int canvasWidth, int canvasHeight, Font font);
        
        #endregion

        #region Set方法
        /// <summary>
        /// 设置时间区间
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        void SetTimeSpan(double startTime, double endTime);

        /// <summary>
        /// 获得时间区间
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        void GetTimeSpan(out double startTime, out double endTime);

        /// <summary>
        /// 设置精细度
        /// </summary>
        /// <param name="timePerCellGrade">精细度</param>
        /// <exception cref="NotSupportGradeException">timePerCellGrade不是所支持的刻度（即 timePerCellGrade &lt; 0 || timePerCellGrade &gt;= timePerCellGradeCount）</exception>
        void SetTimePerCellGrade(int timePerCellGrade);

        /// <summary>
        /// 获得精细度
        /// </summary>
        /// <returns>精细度</returns>
        int GetTimePerCellGrade();

        /// <summary>
        /// 设置画布大小
        /// </summary>
        /// <param name="width">宽度</param>
        /// <param name="height">高度</param>
        void SetCanvasSize(int width, int height);

        /// <summary>
        /// 获得画布大小
        /// </summary>
        /// <returns>画布的矩形</returns>
        Rectangle GetCanvasSize();

        /// <summary>
        /// 设置到刻度
        /// </summary>
        /// <param name="valuePerCellGrade">刻度</param>
        /// <exception cref="NotSupportGradeException">valuePerCellGrade不是所支持的刻度（即 valuePerCellGrade &lt; 0 || valuePerCellGrade &gt;= valuePerCellGradeCount）</exception>
        void SetValuePerCellGrade(int valuePerCellGrade);
        
        /// <summary>
        /// 获得刻度
        /// </summary>
        /// <returns>刻度</returns>
        int GetValuePerCellGrade();

        /// <summary>
        /// 设置基线对应的值
        /// </summary>
        /// <param name="value">基线对应的值</param>
        /// <exception cref="ArgumentException">value不是合法的数(NaN, Infinity, NegativeInfinity)</exception>
        /// <exception cref="NullChannelBufferException">对应信源缓冲区为null</exception>
        void SetBaseLineValue(double value);
       
        /// <summary>
        /// 获得基线对应的值
        /// </summary>
        /// <returns>基线对应的值</returns>
        double GetBaseLineValue();
       
        /// <summary>
        /// 获得基线对应的垂直位置
        /// </summary>
        /// <returns>基线对应的垂直位置</returns>
        float GetBaseLinePos();

        /// <summary>
        /// 向上移动曲线
        /// </summary>
        /// <exception cref="ArgumentException">movingTimes &lt; 0 </exception>
        void MoveWaveUp(int movingTimes);
       
        /// <summary>
        /// 向下移动曲线
        /// </summary>
        /// <exception cref="ArgumentException">movingTimes &lt; 0 </exception>
        void MoveWaveDown(int movingTimes);

        /// <summary>
        /// 返回信源缓冲区
        /// </summary>
        /// <returns>信源缓冲区接口</returns>
        IChannelBuffer GetChannelBuffer();

        /// <summary>
        /// 设置线的颜色
        /// </summary>
        void SetColor(Color color);
        
        /// <summary>
        /// 获得线的颜色
        /// </summary>
        Color GetColor();
       
        /// <summary>
        /// 设置线的粗细
        /// </summary>
        void SetLineWidth(float lineWidth);

        /// <summary>
        /// 准备曲线的数据
        /// </summary>
        /// <remarks>段数为 缓存的历史数据采样帧数 - 1 </remarks>
        void PrepareDataOfCurve();

        /// <summary>
        /// 准备曲线的点数据
        /// </summary>
        /// <remarks>段数为 一屏显示的采样帧数 - 1 </remarks>
        void PreparePointOfCurve();


        /// <summary>
        /// 设置位掩码
        /// </summary>
        void SetBitMask(ushort bitMask);

        /// <summary>
        /// 读位掩码
        /// </summary>
        ushort GetBitMask();

        /// <summary>
        /// 通过鼠标的x坐标读取信源缓冲区的相应的值
        /// </summary>
        /// <param name="mouseMoment">鼠标的x坐标所对应的时刻</param>
        /// <param name="mousePoint">鼠标的坐标值</param>
        /// <param name="data">信源缓冲区取得的数据</param>
        /// <param name="isInterpolation">data是否通过插值求得</param>
        /// <returns>读取是否成功，如果超出读取范围读取失败</returns>
        bool GetDataFromChannelBuffer(double mouseMoment, Point mousePoint, ref double data,ref bool isInterpolation);

        /// <summary>
        /// Reloads the channel's buffer reference.
        /// </summary>
        void RefreshChannelBuffer();
            #endregion 
    }
}
