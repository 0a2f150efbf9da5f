/*
 * A six-channel oscilloscope display control. A centre plotting area maps 10 time cells across its
 * width and 8 value cells down its height and draws each enabled channel's curve, while four
 * strips around it show time-scale text, window position, readouts for the selected channel and
 * baseline arrows. Horizontal state is the time-per-cell grade, the window centre time and the
 * reference time, and most changes to it run in one order: store the value, clamp the centre so
 * the left edge is not below zero, push span and grade to every channel, have the channels rebuild
 * curve data and then points, and repaint the affected strips. Channels are addressed by serial
 * numbers 1 to 6 and stored at index number minus one. RefreshData marshals to the UI thread and
 * rebuilds curve data while holding the buffer manager's lock. When the cursor function is on, the
 * vertical and horizontal move methods shift the dashed cursor lines instead of the waves or the
 * window.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;
using Oscilloscope.Adjust;
using Oscilloscope.Channel;
using Oscilloscope.ChannelBuffer;
using Oscilloscope.Util;

#endregion

namespace Oscilloscope.Screen
{
    /// <summary>
    /// Oscilloscope屏幕的实现
    /// </summary>
    public class OscilloscopeScreen : UserControl, IOscilloscopeScreen
    {
        #region Variables

        // 紧凑显示区的留白区大小
        private static readonly Padding CENTER_DRAW_AREA_MARGIN = new Padding(32, 20, 5, 60);
        // 紧凑显示区的背景颜色
        private static readonly Color CENTER_DRAW_AREA_BACKGROUND = Color.Black;
        // 屏幕的背景颜色
        private static readonly Color OSCILLOSCOPE_SCREEN_BACKGROUND = Color.Black;

        // 通道的数量
        private static readonly Int32 CHANNEL_COUNT = 6;

        // M的文本描述所采用的字体
        private static readonly Font DEFAULT_M_FONT = new Font("Arial", 10f);
        // V/G的文本描述所采用的字体
        private static readonly Font DEFAULT_V_G_FONT = new Font("Arial", 8f);
        // CH V Pos的文本描述所采用的字体
        private static readonly Font DEFAULT_V_P_FONT = new Font("Arial", 10f);
        // CH V Pos箭头描述所采用的文本字体
        private static readonly Font DEFAULT_V_A_FONT = new Font("Arial", 8f);

        // 设计器所需的组件容器
        private IContainer components = null;

        // 保存Oscilloscope屏幕的内部变化的各变量。

        private volatile Int32 timeLengthPerCellGrade;
        /// <summary>
        /// Strategy object that receives every mouse event of the centre area; the three handlers
        /// below forward each event to it with the area and this screen, so the tool can act back
        /// on the screen.
        /// </summary>
        private MouseTool mouseTool;
        /// <summary>
        /// Centre plotting area; its client size is the canvas given to every channel and sets the
        /// pixel-to-time and pixel-to-value scales used by the cursor, ranging and mouse readouts.
        /// </summary>
        private DrawArea centerDrawArea;
        /// <summary>
        /// Strip above the centre area, as tall as the top margin, holding the time-per-cell text,
        /// the M Pos text and the TMB/BM totals, all drawn at y 2.
        /// </summary>
        private DrawArea topDrawArea;
        /// <summary>
        /// Strip below the centre area, as tall as the bottom margin, holding three text rows: V
        /// Pos, mouse data and ranging at y 0, cursor readouts at y 20, and the per-channel scale
        /// labels at y 40.
        /// </summary>
        private DrawArea bottomDrawArea;
        /// <summary>
        /// Strip left of the centre area, as wide as the left margin, in which enabled channels
        /// draw their baseline arrows.
        /// </summary>
        private DrawArea leftDrawArea;
        /// <summary>
        /// Strip right of the centre area; it is given no Paint handler, so it shows only its
        /// background colour.
        /// </summary>
        private DrawArea rightDrawArea;
        /// <summary>
        /// Serial number, 1 to 6, of the channel used by the selected-channel moves, the mouse
        /// readout, the ranging text, V Pos text and cursor Y values; every use subtracts 1 to
        /// index the channels array, so it must stay in range, which SetVerPosAdjustChannelSN
        /// enforces.
        /// </summary>
        private Int32 verPosAdjustChannelSN = 1;
        /// <summary>
        /// Reference time in seconds that readouts are shown against: M Pos is windowCenterTime
        /// minus this value, and cursor X times are offset the same way.
        /// AdjustTimeRefValueAccordChannelBuffers sets it to half the longest enabled buffer.
        /// </summary>
        private Double timeReferenceValue;
        /// <summary>
        /// Time at the horizontal centre of the centre area. The visible window is this value plus
        /// or minus 5 cells, and SetWindowCenterTimeInternal keeps it at least 5 cells so the left
        /// edge never drops below time zero.
        /// </summary>
        private Double windowCenterTime;
        /// <summary>
        /// Longest total time among enabled channel buffers, used only for the TMB text; it changes
        /// only when that maximum is positive.
        /// </summary>
        private Double allChannelBufferMaxTotalTime;

        /// <summary>
        /// True between RangingStart and RangingStop; while false DrawRanging returns without
        /// drawing.
        /// </summary>
        private Boolean rangingEnabled;
        /// <summary>
        /// Horizontal pixel offset last passed to Ranging; DrawRanging converts it to seconds.
        /// </summary>
        private Int32 rangingMoffset;
        /// <summary>
        /// Vertical pixel offset last passed to Ranging; DrawRanging converts it to the selected
        /// channel's value units.
        /// </summary>
        private Int32 rangingVoffset;
        /// <summary>
        /// Result of the last ShowCurvePointValue call; false when the selected channel is disabled
        /// or the channel reported no value at the mouse time.
        /// </summary>
        private Boolean isNeedShowDataOfMousePoint;
        /// <summary>
        /// Value at the mouse time, written by the selected channel through a ref argument in
        /// ShowCurvePointValue.
        /// </summary>
        private Double dataOfMousePoint;
        /// <summary>
        /// Flag written by the channel alongside dataOfMousePoint; when true the mouse readout gets
        /// an (I) suffix.
        /// </summary>
        private Boolean isDataFromInterpolation;

        // 保存各个通道容器的变量
        private ChannelContainer[] channels = new ChannelContainer[CHANNEL_COUNT];

        // 保存各个通道缓冲区管理器的变量
        private IChannelBufferManager channelBufferMgr;

        // 代表刷新定时器的变量
        private SelvatecRefreshTimer timer;

        // 代表是否使水平方向冻结移动的标识
        private Boolean isFreezeHorizontalMove;
        // 代表是否使垂直方向冻结移动的标识
        private Boolean isFreezeVerticalMove;

        // 代表是否启动光标功能的标识
        private Boolean isCursorsFunctionEnable;
        // 代表光标X1在显示区中水平方向的位置
        private float cursorX1Pos;
        // 代表光标X2在显示区中水平方向的位置
        private float cursorX2Pos;
        // 上一次紧凑区的宽度
        private Int32 lastCenterDrawAreaWidth;
        // 代表光标Y1在显示区中垂直方向的位置
        private float cursorY1Pos;
        // 代表光标Y2在显示区中垂直方向的位置
        private float cursorY2Pos;
        // 上一次紧凑区的高度
        private Int32 lastCenterDrawAreaHeight;
        // 调节光标X时的模式
        private CursorMoveMode cursorXMoveMode = CursorMoveMode._1;
        // 调节光标Y时的模式
        private CursorMoveMode cursorYMoveMode = CursorMoveMode._1;
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// 释放所使用的资源
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Standard dispose pattern: the designer container is released only on an explicit
            // Dispose, not during finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // OscilloscopeScreen
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.Margin = new Padding(0);
            this.Name = "OscilloscopeScreen";
            this.Size = new Size(200, 200);
            this.Load += new EventHandler(this.OscilloscopeScreen_Load);
            this.ResumeLayout(false);
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Oscilloscope屏幕的构造器
        /// </summary>
        public OscilloscopeScreen()
        {
            // 初始化图形界面
            InitializeComponent();

            // 创建刷新定时器对象
            this.timer = new SelvatecRefreshTimer(this);
            // 创建保存各个通道缓冲区管理器的对象
            this.channelBufferMgr = new ChannelBufferManager(CHANNEL_COUNT);

            // 创建鼠标工具
            this.mouseTool = new CurveMoveMouseTool();

            // 创建紧凑显示区对象
            this.centerDrawArea = new DrawArea();
            // 创建四周的显示区
            this.topDrawArea = new DrawArea();
            this.bottomDrawArea = new DrawArea();
            this.leftDrawArea = new DrawArea();
            this.rightDrawArea = new DrawArea();

            // 初始化通道容器对象
            for (Int32 i = 0; i < CHANNEL_COUNT; i++)
            {
                // Each slot gets a container whose channel comes from ChannelFactory with a
                // 1-based number, so index i holds channel i + 1 and every serial-number lookup
                // elsewhere subtracts 1.
                this.channels[i] = new ChannelContainer();
                this.channels[i].channel = ChannelFactory.GetChannel(i + 1, this);
                // All channels start hidden; until EnableChannel turns one on, it is skipped by
                // curve and arrow drawing and by the reference-time calculation, though it still
                // receives span, grade and canvas updates.
                this.channels[i].isEnable = false;
            }

            this.isFreezeHorizontalMove = false;
            this.isFreezeVerticalMove = false;
            this.isCursorsFunctionEnable = false;
            this.cursorXMoveMode = CursorMoveMode._1;
            // The vertical cursor mode starts at _2, overriding the field initializer, so Y moves
            // act on the Y2 cursor until SetCursorYMoveMode changes it, while X moves act on X1.
            this.cursorYMoveMode = CursorMoveMode._2;

            // 初始化
            this.Initialize();
        }

        #endregion

        #region Methods

        // 初始化
        private void Initialize()
        {
            // 设置显示的模式
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            // 初始化一些成员
            this.centerDrawArea.Initialize();
            // The four strips are initialized alongside the centre area here, before Load
            // positions them and adds them to Controls.
            this.topDrawArea.Initialize();
            this.bottomDrawArea.Initialize();
            this.leftDrawArea.Initialize();
            this.rightDrawArea.Initialize();
        }
        #endregion

        #region Events

        // 代表属性改变的事件
        public event ChannelPropertyChangedEventHandler ChannelPropertyChanged;

        /// <summary>
        /// 响应屏幕加载的事件
        /// </summary>
        private void OscilloscopeScreen_Load(object sender, EventArgs e)
        {
            // 设置屏幕的背景颜色，并响应改变大小的事件
            this.BackColor = OscilloscopeScreen.OSCILLOSCOPE_SCREEN_BACKGROUND;
            // The Resize handler is attached only at Load, so resizes before Load do not rescale
            // the cursors; the last-size fields it divides by are recorded at the end of this
            // method.
            this.Resize += new EventHandler(this.OscilloscopeScreen_Resize);

            // 布置紧凑显示区
            this.centerDrawArea.Location = new Point(OscilloscopeScreen.CENTER_DRAW_AREA_MARGIN.Left, OscilloscopeScreen.CENTER_DRAW_AREA_MARGIN.Top);
            // The centre area fills the client area minus the margins. Example with the designer
            // size 200 x 200 and margins left 32, top 20, right 5, bottom 60: location (32, 20),
            // size 163 x 120.
            this.centerDrawArea.Size = new Size(this.ClientSize.Width - OscilloscopeScreen.CENTER_DRAW_AREA_MARGIN.Left - OscilloscopeScreen.CENTER_DRAW_AREA_MARGIN.Right, this.ClientSize.Height - OscilloscopeScreen.CENTER_DRAW_AREA_MARGIN.Top - OscilloscopeScreen.CENTER_DRAW_AREA_MARGIN.Bottom);
            this.centerDrawArea.BackColor = OscilloscopeScreen.CENTER_DRAW_AREA_BACKGROUND;
            // Anchored on all four sides so it grows with the control, while each strip is
            // anchored so it keeps its margin thickness and only stretches along its edge.
            this.centerDrawArea.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // Only the centre area gets mouse handlers, which is why the handlers can cast their
            // sender to DrawArea.
            this.centerDrawArea.MouseDown += new MouseEventHandler(this.centerDrawArea_MouseDown);
            this.centerDrawArea.MouseMove += new MouseEventHandler(this.centerDrawArea_MouseMove);
            this.centerDrawArea.MouseUp += new MouseEventHandler(this.centerDrawArea_MouseUp);
            this.centerDrawArea.Paint += new PaintEventHandler(this.centerDrawArea_Paint);
            this.Controls.Add(this.centerDrawArea);

            // 布置上边的显示区
            this.topDrawArea.Location = new Point(0, 0);
            // The top strip spans the full width at the top margin height: 200 x 20 at (0, 0) in
            // the example.
            this.topDrawArea.Size = new Size(this.ClientSize.Width, OscilloscopeScreen.CENTER_DRAW_AREA_MARGIN.Top);
            this.topDrawArea.BackColor = OscilloscopeScreen.CENTER_DRAW_AREA_BACKGROUND;
            this.topDrawArea.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.topDrawArea.Paint += new PaintEventHandler(this.topDrawArea_Paint);
            this.Controls.Add(this.topDrawArea);

            // 布置下边的显示区
            this.bottomDrawArea.Location = new Point(0, this.ClientSize.Height - OscilloscopeScreen.CENTER_DRAW_AREA_MARGIN.Bottom);
            // The bottom strip sits at client height minus the bottom margin: 200 x 60 at (0, 140)
            // in the example.
            this.bottomDrawArea.Size = new Size(this.ClientSize.Width, OscilloscopeScreen.CENTER_DRAW_AREA_MARGIN.Bottom);
            this.bottomDrawArea.BackColor = OscilloscopeScreen.CENTER_DRAW_AREA_BACKGROUND;
            this.bottomDrawArea.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.bottomDrawArea.Paint += new PaintEventHandler(this.bottomDrawArea_Paint);
            this.Controls.Add(this.bottomDrawArea);

            // 布置左边的显示区
            this.leftDrawArea.Location = new Point(0, OscilloscopeScreen.CENTER_DRAW_AREA_MARGIN.Top);
            // The left strip fills the left margin between the top and bottom strips: 32 x 120 at
            // (0, 20) in the example.
            this.leftDrawArea.Size = new Size(OscilloscopeScreen.CENTER_DRAW_AREA_MARGIN.Left, this.ClientSize.Height - OscilloscopeScreen.CENTER_DRAW_AREA_MARGIN.Top - OscilloscopeScreen.CENTER_DRAW_AREA_MARGIN.Bottom);
            this.leftDrawArea.BackColor = OscilloscopeScreen.CENTER_DRAW_AREA_BACKGROUND;
            this.leftDrawArea.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.leftDrawArea.Paint += new PaintEventHandler(this.leftDrawArea_Paint);
            this.Controls.Add(this.leftDrawArea);

            // 布置右边的显示区
            this.rightDrawArea.Location = new Point(this.ClientSize.Width - OscilloscopeScreen.CENTER_DRAW_AREA_MARGIN.Right, OscilloscopeScreen.CENTER_DRAW_AREA_MARGIN.Top);
            // The right strip fills the right margin: 5 x 120 at (195, 20) in the example.
            this.rightDrawArea.Size = new Size(OscilloscopeScreen.CENTER_DRAW_AREA_MARGIN.Right, this.ClientSize.Height - OscilloscopeScreen.CENTER_DRAW_AREA_MARGIN.Top - OscilloscopeScreen.CENTER_DRAW_AREA_MARGIN.Bottom);
            this.rightDrawArea.BackColor = OscilloscopeScreen.CENTER_DRAW_AREA_BACKGROUND;
            this.rightDrawArea.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            // Added without a Paint handler, unlike the other three strips.
            this.Controls.Add(this.rightDrawArea);

            // 根据通道缓冲区设置时间，并通知通道准备曲线数据
            this.AdjustTimeRefValueAccordChannelBuffers();
            // The window is centred on the reference computed on the line above and then clamped
            // so its left edge is not below zero; with all channels still disabled the reference
            // keeps its default of 0, so the centre ends up at exactly 5 cells.
            this.SetWindowCenterTimeInternal(this.timeReferenceValue);
            // Span, grade and canvas size reach every channel before the channels are asked to
            // prepare curve data and points, which use them.
            this.SetTimeSpanToAllChannel();
            this.SetTimePerCellGradeToAllChannel();
            this.SetCanvasSizeToAllChannel();
            this.NotifyChannelToPrepareDataOfCurve();

            // 初始化光标的位置
            this.lastCenterDrawAreaWidth = this.centerDrawArea.ClientSize.Width;
            // Cursors start at a quarter and three quarters of the centre area, recorded after the
            // size used for later Resize scaling; with the example 163 x 120 that gives X at 40.75
            // and 122.25 and Y at 30 and 90.
            this.cursorX1Pos = this.centerDrawArea.ClientSize.Width / 4f;
            this.cursorX2Pos = 3f * (this.centerDrawArea.ClientSize.Width / 4f);
            this.lastCenterDrawAreaHeight = this.centerDrawArea.ClientSize.Height;
            this.cursorY1Pos = this.centerDrawArea.ClientSize.Height / 4f;
            this.cursorY2Pos = 3f * (this.centerDrawArea.ClientSize.Height / 4f);
        }

        /// <summary>
        /// 响应紧凑区的鼠标抬起事件
        /// </summary>
        private void centerDrawArea_MouseUp(object sender, MouseEventArgs e)
        {
            // 调用鼠标动作发生的响应函数
            this.mouseTool.OnMouseUp((DrawArea)sender, e, this);
        }

        /// <summary>
        /// 响应紧凑区的鼠标移动事件
        /// </summary>
        private void centerDrawArea_MouseMove(object sender, MouseEventArgs e)
        {
            // 调用鼠标动作发生的响应函数
            this.mouseTool.OnMouseMove((DrawArea)sender, e, this);
        }

        /// <summary>
        /// 响应紧凑区的鼠标按下事件
        /// </summary>
        private void centerDrawArea_MouseDown(object sender, MouseEventArgs e)
        {
            // 调用鼠标动作发生的响应函数
            this.mouseTool.OnMouseDown((DrawArea)sender, e, this);
        }

        /// <summary>
        /// 向上移动选择的通道的波形
        /// </summary>
        /// <param name="movingTimes"></param>
        internal void MoveSelectedChannelWaveUp(Int32 movingTimes)
        {
            // Acts on the channel chosen by SetVerPosAdjustChannelSN; with the cursor function on,
            // MoveChannelWaveUp moves the Y cursors instead of this channel.
            this.MoveChannelWaveUp(this.verPosAdjustChannelSN, movingTimes);
        }

        /// <summary>
        /// 向下移动选择的通道的波形
        /// </summary>
        /// <param name="movingTimes"></param>
        internal void MoveSelectedChannelWaveDown(Int32 movingTimes)
        {
            // Same as the upward move, but downward; the cursor branch applies here too.
            this.MoveChannelWaveDown(this.verPosAdjustChannelSN, movingTimes);
        }

        /// <summary>
        /// 显示指定位置的曲线上的值
        /// </summary>
        internal void ShowCurvePointValue(Point mousePosition)
        {
            // A disabled selected channel hides the readout without querying its buffer. Otherwise
            // the mouse X is mapped to time across the 10-cell window: with 0.1 s per cell, centre
            // 2 s, width 500 and X 125, time is 2 - 0.5 + 0.25 = 1.75 s, and the channel returns
            // whether it could supply a value there.
            if (!this.channels[this.verPosAdjustChannelSN - 1].isEnable)
            {
                this.isNeedShowDataOfMousePoint = false;
            }
            else
            {
                // 根据时间占格等级计算时间占格值，从而获得鼠标处所代表的时间
                Double completeTimeLength = 10 * TimePerCellAdjustGrade.Instance.GetValueOfGrade(this.timeLengthPerCellGrade);

                // X处(即自变量)所代表的时间位置
                Double time = this.windowCenterTime - completeTimeLength / 2 + mousePosition.X / (Double)(this.centerDrawArea.ClientSize.Width) * completeTimeLength;

                // 获得该时间位置处的实际值（存入dataOfMousePoint中），并返回成功标识
                this.isNeedShowDataOfMousePoint = this.channels[this.verPosAdjustChannelSN - 1].channel.GetDataFromChannelBuffer(
                    time, mousePosition, ref this.dataOfMousePoint, ref this.isDataFromInterpolation);
            }

            // The readout is drawn only in the bottom strip, so only that strip is repainted.
            this.bottomDrawArea.Refresh();
        }

        /// <summary>
        /// 开始ranging
        /// </summary>
        internal void RangingStart()
        {
            // Offsets restart at zero so the first readout after starting shows no displacement.
            this.rangingEnabled = true;
            this.rangingMoffset = 0;
            this.rangingVoffset = 0;

            this.bottomDrawArea.Refresh();
        }

        /// <summary>
        /// 调整ranging
        /// </summary>
        /// <param name="mOffset">水平方向增量，为0表示不调</param>
        /// <param name="vOffset">垂直方向增量，为0表示不调</param>
        internal void Ranging(Int32 mOffset, Int32 vOffset)
        {
            // Each call replaces the stored offsets rather than adding to them, so the caller
            // passes the total displacement since RangingStart.
            this.rangingMoffset = mOffset;
            this.rangingVoffset = vOffset;

            this.bottomDrawArea.Refresh();
        }

        /// <summary>
        /// 停止ranging
        /// </summary>
        internal void RangingStop()
        {
            // The offsets are left as they are; the next RangingStart resets them.
            this.rangingEnabled = false;

            this.bottomDrawArea.Refresh();
        }

        /// <summary>
        /// 响应紧凑区改变大小的事件
        /// </summary>
        private void OscilloscopeScreen_Resize(object sender, EventArgs e)
        {
            // 设置与所有通道相关的画布
            this.SetCanvasSizeToAllChannel();

            // 通知通道准备曲线上的点
            this.NotifyChannelToPreparePointOfCurve();

            // cursor位置随之变化
            this.cursorX1Pos = this.cursorX1Pos / this.lastCenterDrawAreaWidth * this.centerDrawArea.ClientSize.Width;

            // Only points are rebuilt above, not curve data, since a resize changes the canvas but
            // not the time span. X1 was then scaled by new width over old width so it keeps its
            // relative place, for example 100 at width 400 becomes 150 at width 600, and is
            // clamped into 0 to width minus 1.
            if (this.cursorX1Pos < 0)
            {
                this.cursorX1Pos = 0;
            }
            else if (this.cursorX1Pos >= this.centerDrawArea.ClientSize.Width)
            {
                this.cursorX1Pos = this.centerDrawArea.ClientSize.Width - 1;
            }

            // X2 gets the same proportional scale and clamp as X1.
            this.cursorX2Pos = this.cursorX2Pos / this.lastCenterDrawAreaWidth * this.centerDrawArea.ClientSize.Width;

            if (this.cursorX2Pos < 0)
            {
                this.cursorX2Pos = 0;
            }
            else if (this.cursorX2Pos >= this.centerDrawArea.ClientSize.Width)
            {
                this.cursorX2Pos = this.centerDrawArea.ClientSize.Width - 1;
            }

            // The stored width is updated only after both X cursors have been scaled by the old
            // value.
            this.lastCenterDrawAreaWidth = this.centerDrawArea.ClientSize.Width;

            // Y cursors are scaled by new height over old height in the same way and clamped near
            // the top and bottom edges.
            this.cursorY1Pos = this.cursorY1Pos / this.lastCenterDrawAreaHeight * this.centerDrawArea.ClientSize.Height;

            if (this.cursorY1Pos < 0)
            {
                this.cursorY1Pos = 0;
            }
            else if (this.cursorY1Pos >= this.centerDrawArea.Height)
            {
                this.cursorY1Pos = this.centerDrawArea.ClientSize.Height - 1;
            }

            this.cursorY2Pos = this.cursorY2Pos / this.lastCenterDrawAreaHeight * this.centerDrawArea.ClientSize.Height;

            if (this.cursorY2Pos < 0)
            {
                this.cursorY2Pos = 0;
            }
            else if (this.cursorY2Pos >= this.centerDrawArea.Height)
            {
                this.cursorY2Pos = this.centerDrawArea.ClientSize.Height - 1;
            }

            // Stored height is updated after both Y cursors have used the old value.
            this.lastCenterDrawAreaHeight = this.centerDrawArea.ClientSize.Height;

            // Refresh repaints this control and its child areas, so curves, arrows and all
            // readouts follow the new size.
            this.Refresh();
        }

        /// <summary>
        /// 响应紧凑区进行绘制的事件
        /// </summary>
        private void centerDrawArea_Paint(object sender, PaintEventArgs e)
        {
            // 设置绘制的模式
            e.Graphics.SmoothingMode = SmoothingMode.HighSpeed;

            // 为画布绘制背景网格
            InternalUtils.DrawGrid(e.Graphics, this.centerDrawArea.ClientSize);

            // 从最后一个通道开始绘制，以便第一个通道的曲线叠于其上
            for (Int32 i = OscilloscopeScreen.CHANNEL_COUNT - 1; i >= 0; i--)
            {
                // 只有正在进行显示的才需要绘制
                if (this.channels[i].isEnable)
                {
                    // 每个通道的画布及来源都由通道来进行绘制
                    this.channels[i].channel.DrawCurve(e.Graphics);
                }
            }

            // 绘制M Pos箭头
            this.DrawMPosArrow(e.Graphics, this.centerDrawArea.ClientSize);

            // 绘制光标
            this.DrawCursor(e.Graphics);
        }

        /// <summary>
        /// 响应位于上边的M的文本描述的绘制
        /// </summary>
        private void topDrawArea_Paint(object sender, PaintEventArgs e)
        {
            // 设置绘制的模式
            e.Graphics.SmoothingMode = SmoothingMode.HighSpeed;

            // 绘制M文本
            this.DrawMText(e.Graphics);

            // 绘制M Pos文本
            this.DrawMPosText(e.Graphics);
        }

        /// <summary>
        /// 响应位于下边的V的文本描述的绘制
        /// </summary>
        private void bottomDrawArea_Paint(object sender, PaintEventArgs e)
        {
            // 设置绘制的模式
            e.Graphics.SmoothingMode = SmoothingMode.HighSpeed;

            // 绘制鼠标所在点的数据值
            this.DrawDataOfMousePoint(e.Graphics);

            // 绘制ranging
            this.DrawRanging(e.Graphics);

            // 绘制CH V Pos的文本
            this.DrawVPosText(e.Graphics);

            // 绘制各个通道的V/G的描述文本
            this.DrawVGText(e.Graphics);

            // 绘制光标的文本
            this.DrawCursorText(e.Graphics);
        }

        /// <summary>
        /// 响应位于左边的V的基线位置箭头描述的绘制
        /// </summary>
        private void leftDrawArea_Paint(object sender, PaintEventArgs e)
        {
            // 设置绘制的模式
            e.Graphics.SmoothingMode = SmoothingMode.HighSpeed;

            // 绘制CH V Pos箭头
            this.DrawVPosArrow(e.Graphics);
        }
        #endregion

        #region Draw Components

        /// <summary>
        /// 绘制M Pos的文本描述
        /// </summary>
        private void DrawMPosText(Graphics g)
        {
            // M Pos is the window centre relative to the reference time, placed at 70% across the
            // centre column and 18 pixels above the centre area's top.
            g.DrawString("M Pos:" + InternalUtils.GetDisplayStrOfValue(this.windowCenterTime - this.timeReferenceValue) + "s", DEFAULT_M_FONT, Brushes.White, OscilloscopeScreen.CENTER_DRAW_AREA_MARGIN.Left + this.centerDrawArea.ClientSize.Width * 0.7f, OscilloscopeScreen.CENTER_DRAW_AREA_MARGIN.Top - 18);
            // TMB shows the longest enabled buffer time and BM the reference time, starting at the
            // left edge of the centre column.
            g.DrawString("TMB:" + InternalUtils.GetDisplayStrOfValue(this.allChannelBufferMaxTotalTime) + "s  BM:" + InternalUtils.GetDisplayStrOfValue(this.timeReferenceValue) + "s", DEFAULT_M_FONT, Brushes.White, OscilloscopeScreen.CENTER_DRAW_AREA_MARGIN.Left, OscilloscopeScreen.CENTER_DRAW_AREA_MARGIN.Top - 18);
        }

        /// <summary>
        /// 绘制M的文本描述
        /// </summary>
        private void DrawMText(Graphics g)
        {
            // The display text of the time-per-cell grade sits at the middle of the centre column,
            // between TMB/BM and M Pos.
            g.DrawString("M " + TimePerCellAdjustGrade.Instance.GetDisplayStrOfGrade(this.timeLengthPerCellGrade) + "s", DEFAULT_M_FONT, Brushes.White, OscilloscopeScreen.CENTER_DRAW_AREA_MARGIN.Left + this.centerDrawArea.ClientSize.Width * 0.5f, OscilloscopeScreen.CENTER_DRAW_AREA_MARGIN.Top - 18);
        }

        /// <summary>
        /// 绘制M Pos箭头
        /// </summary>
        private void DrawMPosArrow(Graphics g, Size size)
        {
            // Marker position is the reference time's distance from the window's left edge, as a
            // fraction of the 10-cell span, times the width. Example: 0.1 s per cell, centre 2 s,
            // reference 1 s gives a left edge of 1.5 s and x = -0.5 / 1 times the width, which
            // takes the left-edge branch below.
            Single x = (Single)((timeReferenceValue - (windowCenterTime - TimePerCellAdjustGrade.Instance.GetValueOfGrade(this.timeLengthPerCellGrade) * 5)) / (TimePerCellAdjustGrade.Instance.GetValueOfGrade(this.timeLengthPerCellGrade) * 10) * size.Width);
            Single y = 0;

            // A reference past the right edge draws the PanEast arrow pinned at the right edge,
            // one before the left edge draws PanWest at the left edge, and one inside draws
            // PanSouth centred on x, all 10 pixels square at the top.
            if (x > size.Width)
            {
                InternalUtils.DrawArrow(
                    g, new RectangleF(size.Width - 10, y, 10, 10), Cursors.PanEast, Brushes.White);
            }
            else if (x < 0)
            {
                InternalUtils.DrawArrow(
                    g, new RectangleF(0, y, 10, 10), Cursors.PanWest, Brushes.White);
            }
            else
            {
                InternalUtils.DrawArrow(g, new RectangleF(x - 5, y, 10, 10), Cursors.PanSouth, Brushes.White);
            }
        }

        /// <summary>
        /// 绘制Cursor
        /// </summary>
        private void DrawCursor(Graphics g)
        {
            // Cursor lines are drawn only while the cursor function is on; this runs after the
            // curves and marker so the lines sit on top.
            if (this.isCursorsFunctionEnable)
            {
                Pen drawPen = new Pen(Color.White, 1);

                // Each of the four lines has its own dash style so X1, X2, Y1 and Y2 can be told
                // apart; positions are truncated to whole pixels.
                drawPen.DashStyle = DashStyle.Dash;
                g.DrawLine(drawPen, new Point((Int32)this.cursorX1Pos, 0), new Point((Int32)this.cursorX1Pos, this.centerDrawArea.ClientSize.Height));
                drawPen.DashStyle = DashStyle.DashDot;
                g.DrawLine(drawPen, new Point((Int32)this.cursorX2Pos, 0), new Point((Int32)this.cursorX2Pos, this.centerDrawArea.ClientSize.Height));

                drawPen.DashStyle = DashStyle.DashDotDot;
                g.DrawLine(drawPen, new Point(0, (Int32)this.cursorY1Pos), new Point(this.centerDrawArea.ClientSize.Width, (Int32)this.cursorY1Pos));
                drawPen.DashStyle = DashStyle.Dot;
                g.DrawLine(drawPen, new Point(0, (Int32)this.cursorY2Pos), new Point(this.centerDrawArea.ClientSize.Width, (Int32)this.cursorY2Pos));

                // The pen is created on each paint and disposed here.
                drawPen.Dispose();
            }
        }

        /// <summary>
        /// 绘制CH V Pos的文本
        /// </summary>
        private void DrawVPosText(Graphics g)
        {
            // Text uses the selected channel's colour, and the V Pos value is that channel's base
            // line value; the brush is disposed after drawing.
            SolidBrush brush = new SolidBrush(this.channels[this.verPosAdjustChannelSN - 1].channel.GetColor());

            g.DrawString("CH" + this.verPosAdjustChannelSN.ToString() + " V Pos:" + InternalUtils.GetDisplayStrOfValue(this.channels[this.verPosAdjustChannelSN - 1].channel.GetBaseLineValue()), OscilloscopeScreen.DEFAULT_V_P_FONT, brush, 0f, 0f);
            brush.Dispose();
        }

        /// <summary>
        /// 绘制Ranging
        /// </summary>
        private void DrawRanging(Graphics g)
        {
            if (!this.rangingEnabled)
            {
                return;
            }

            // M offset in seconds is the pixel offset's share of the centre width times the
            // 10-cell span; V offset is its share of the centre height times 8 value cells of the
            // selected channel. Example: 0.1 s per cell, width 500 and offset 50 give 0.1 s.
            Double mValue = TimePerCellAdjustGrade.Instance.GetValueOfGrade(this.timeLengthPerCellGrade) * 10 * (this.rangingMoffset / (Double)(this.ClientSize.Width - OscilloscopeScreen.CENTER_DRAW_AREA_MARGIN.Left - OscilloscopeScreen.CENTER_DRAW_AREA_MARGIN.Right));
            Double vValue = ValuePerCellAdjustGrade.Instance.GetValueOfGrade(this.channels[this.verPosAdjustChannelSN - 1].channel.GetValuePerCellGrade()) * 8 * (this.rangingVoffset / (Double)(this.ClientSize.Height - OscilloscopeScreen.CENTER_DRAW_AREA_MARGIN.Top - OscilloscopeScreen.CENTER_DRAW_AREA_MARGIN.Bottom));

            // Drawn halfway across the centre column in the bottom strip's first row.
            Single x = OscilloscopeScreen.CENTER_DRAW_AREA_MARGIN.Left + (this.ClientSize.Width - OscilloscopeScreen.CENTER_DRAW_AREA_MARGIN.Left - OscilloscopeScreen.CENTER_DRAW_AREA_MARGIN.Right) * (1 / 2F);
            Single y = 0f;
            SolidBrush brush = new SolidBrush(this.channels[this.verPosAdjustChannelSN - 1].channel.GetColor());

            g.DrawString("CH" + this.verPosAdjustChannelSN.ToString() + " V Offset:" + InternalUtils.GetDisplayStrOfValue(vValue) + " M Offset:" + InternalUtils.GetDisplayStrOfValue(mValue) + "s", OscilloscopeScreen.DEFAULT_V_P_FONT, brush, x, y);
            brush.Dispose();
        }

        /// <summary>
        /// 绘制位于实际鼠标位置处的值
        /// </summary>
        private void DrawDataOfMousePoint(Graphics g)
        {
            if (!this.isNeedShowDataOfMousePoint)
            {
                return;
            }

            // Drawn 20% across the centre column, between the V Pos text at x 0 and the ranging
            // text at 50%.
            Single x = OscilloscopeScreen.CENTER_DRAW_AREA_MARGIN.Left + (this.ClientSize.Width - OscilloscopeScreen.CENTER_DRAW_AREA_MARGIN.Left - OscilloscopeScreen.CENTER_DRAW_AREA_MARGIN.Right) * (0.2F);
            Single y = 0f;
            SolidBrush brush = new SolidBrush(this.channels[this.verPosAdjustChannelSN - 1].channel.GetColor());

            // The (I) suffix is added when the channel set isDataFromInterpolation for this value.
            g.DrawString("CH" + this.verPosAdjustChannelSN.ToString() + " Data:" + InternalUtils.GetDisplayStrOfValue(this.dataOfMousePoint) + (this.isDataFromInterpolation ? " (I)" : ""), OscilloscopeScreen.DEFAULT_V_P_FONT, brush, x, y);
            brush.Dispose();
        }

        /// <summary>
        /// 绘制光标文本
        /// </summary>
        private void DrawCursorText(Graphics g)
        {
            // Readouts appear only while the cursor function is on, matching the lines drawn in
            // the centre area.
            if (!this.isCursorsFunctionEnable)
            {
                return;
            }

            // Seconds per pixel: the 10-cell span divided by the centre width; 0.1 s per cell over
            // 500 pixels gives 0.002.
            Double pixelOfTimeLength = TimePerCellAdjustGrade.Instance.GetValueOfGrade(this.timeLengthPerCellGrade) * 10 / (this.ClientSize.Width - OscilloscopeScreen.CENTER_DRAW_AREA_MARGIN.Left - OscilloscopeScreen.CENTER_DRAW_AREA_MARGIN.Right);

            // Cursor time is the pixel offset from the centre times seconds per pixel, plus the M
            // Pos offset, so it is relative to the reference time. Example: X1 125, width 500,
            // centre 2 s, reference 1 s gives (125 - 250) x 0.002 + 1 = 0.75 s.
            Double timeX1 = (this.cursorX1Pos - this.centerDrawArea.ClientSize.Width / 2f) * pixelOfTimeLength + this.windowCenterTime - this.timeReferenceValue;
            Double timeX2 = (this.cursorX2Pos - this.centerDrawArea.ClientSize.Width / 2f) * pixelOfTimeLength + this.windowCenterTime - this.timeReferenceValue;
            // ΔX is X2 minus X1, so it is negative when X2 lies left of X1.
            Double timeDelta = timeX2 - timeX1;
            SolidBrush brush = new SolidBrush(this.channels[this.verPosAdjustChannelSN - 1].channel.GetColor());

            g.DrawString(string.Format("X1 = {0}  X2 = {1}  ΔX = {2}", InternalUtils.GetDisplayStrOfValue(timeX1) + "s", InternalUtils.GetDisplayStrOfValue(timeX2) + "s", InternalUtils.GetDisplayStrOfValue(timeDelta) + "s"), OscilloscopeScreen.DEFAULT_V_P_FONT, brush, 0, 20);


            // Value per pixel: 8 value cells of the selected channel over the centre height.
            Double pixelOfYValue = ValuePerCellAdjustGrade.Instance.GetValueOfGrade(this.channels[this.verPosAdjustChannelSN - 1].channel.GetValuePerCellGrade()) * 8 / this.centerDrawArea.ClientSize.Height;

            // Pixel y grows downward, so baseline position minus cursor y is positive above the
            // baseline; both are truncated to int first. Example: baseline 60, cursor 30 and 0.05
            // per pixel give 1.5.
            Double valueY1 = (((Int32)this.channels[this.verPosAdjustChannelSN - 1].channel.GetBaseLinePos()) - (Int32)cursorY1Pos) * pixelOfYValue;
            Double valueY2 = (((Int32)this.channels[this.verPosAdjustChannelSN - 1].channel.GetBaseLinePos()) - (Int32)cursorY2Pos) * pixelOfYValue;
            Double valueDelta = valueY2 - valueY1;
            // The Y readout starts at the middle of the centre column on the same row as the X
            // readout and is labelled with the selected channel number.
            g.DrawString(string.Format("Y1({3}) = {0}  Y2({3}) = {1}  ΔY({3}) = {2}", InternalUtils.GetDisplayStrOfValue(valueY1), InternalUtils.GetDisplayStrOfValue(valueY2), InternalUtils.GetDisplayStrOfValue(valueDelta), this.verPosAdjustChannelSN.ToString()), OscilloscopeScreen.DEFAULT_V_P_FONT, brush, OscilloscopeScreen.CENTER_DRAW_AREA_MARGIN.Left + this.centerDrawArea.ClientSize.Width / 2, 20);

            brush.Dispose();
        }

        /// <summary>
        /// 绘制各个通道的V/G的描述文本
        /// </summary>
        private void DrawVGText(Graphics g)
        {
            // Labels are drawn for all six channels, enabled or not, 55 pixels apart in the third
            // row, so channel 6 starts at x 275.
            for (Int32 i = 0; i < OscilloscopeScreen.CHANNEL_COUNT; i++)
            {
                SolidBrush brush = new SolidBrush(this.channels[i].channel.GetColor());

                g.DrawString("CH" + (i + 1).ToString() + " " + ValuePerCellAdjustGrade.Instance.GetDisplayStrOfGrade(this.channels[i].channel.GetValuePerCellGrade()), OscilloscopeScreen.DEFAULT_V_G_FONT, brush, i * 55, 40);
                brush.Dispose();
            }
        }

        /// <summary>
        /// 绘制各个通道的V Pos箭头
        /// </summary>
        private void DrawVPosArrow(Graphics g)
        {
            // Reverse order as in the curve drawing, so channel 1's arrow is drawn last and ends
            // up on top; each enabled channel draws within the left margin width and the centre
            // height.
            for (Int32 i = OscilloscopeScreen.CHANNEL_COUNT - 1; i >= 0; i--)
            {
                if (this.channels[i].isEnable)
                {
                    this.channels[i].channel.DrawVPosArrow(g, OscilloscopeScreen.CENTER_DRAW_AREA_MARGIN.Left, this.ClientSize.Height - OscilloscopeScreen.CENTER_DRAW_AREA_MARGIN.Top - OscilloscopeScreen.CENTER_DRAW_AREA_MARGIN.Bottom, OscilloscopeScreen.DEFAULT_V_A_FONT);
                }
            }
        }
        #endregion

        #region Adjust
        /// <summary>
        /// 根据通道缓冲区的数据（即实际采集的最长时间长度）调整基准时间
        /// </summary>
        private void AdjustTimeRefValueAccordChannelBuffers()
        {
            // Starting at -1 lets any non-negative total win the first comparison; disabled
            // channels are ignored.
            Double bufferMaxTotalTime = -1;
            for (Int32 i = 0; i < OscilloscopeScreen.CHANNEL_COUNT; i++)
            {
                if (this.channels[i].isEnable && this.channels[i].channel.GetChannelBuffer().GetTotalTime() > bufferMaxTotalTime)
                {
                    bufferMaxTotalTime = this.channels[i].channel.GetChannelBuffer().GetTotalTime();
                }
            }

            // If no enabled channel has a positive total, both the maximum and the reference keep
            // their previous values. Example: totals of 4 s and 6 s give a maximum of 6 s and a
            // reference of 3 s.
            if (bufferMaxTotalTime > 0)
            {
                this.allChannelBufferMaxTotalTime = bufferMaxTotalTime;

                this.timeReferenceValue = bufferMaxTotalTime / 2;
            }
        }

        /// <summary>
        /// 调整并设置窗口中心时间
        /// </summary>
        private Boolean AdjustWindowCenterTime()
        {
            // If the left edge, centre minus 5 cells, is below zero, the centre is raised to
            // exactly 5 cells so the left edge sits at time 0. Example: 0.1 s per cell and centre
            // 0.2 s becomes 0.5 s.
            if (this.windowCenterTime - TimePerCellAdjustGrade.Instance.GetValueOfGrade(this.timeLengthPerCellGrade) * 5 < 0)
            {
                this.windowCenterTime = TimePerCellAdjustGrade.Instance.GetValueOfGrade(this.timeLengthPerCellGrade) * 5;
                return true; // 表示已经到最左边
            }

            return false; // 表示不必调整
        }

        /// <summary>
        /// 向所有通道设置水平轴上的时间范围
        /// </summary>
        private void SetTimeSpanToAllChannel()
        {
            // 设置左右边界时间
            Double timeSpanMin = this.windowCenterTime - TimePerCellAdjustGrade.Instance.GetValueOfGrade(this.timeLengthPerCellGrade) * 5;
            // Span is the centre plus or minus 5 cells; every channel receives it, enabled or not,
            // so enabling a channel later needs no span update.
            Double timeSpanMax = this.windowCenterTime + TimePerCellAdjustGrade.Instance.GetValueOfGrade(this.timeLengthPerCellGrade) * 5;

            for (Int32 i = 0; i < OscilloscopeScreen.CHANNEL_COUNT; i++)
            {
                // 向所有通道设置水平轴上的时间范围
                this.channels[i].channel.SetTimeSpan(timeSpanMin, timeSpanMax);
            }
        }

        /// <summary>
        /// 向所有通道设置每个单元格所表示的时间长度等级
        /// </summary>
        private void SetTimePerCellGradeToAllChannel()
        {
            // The grade goes to all six channels regardless of their enabled flag.
            for (Int32 i = 0; i < OscilloscopeScreen.CHANNEL_COUNT; i++)
            {
                // 向所有通道设置每个单元格所表示的时间长度等级
                this.channels[i].channel.SetTimePerCellGrade(this.timeLengthPerCellGrade);
            }
        }

        /// <summary>
        /// 向所有通道设置与其相关的画布及来源大小
        /// </summary>
        private void SetCanvasSizeToAllChannel()
        {
            // The canvas is the centre area's client size, the same area in which curves are
            // drawn.
            for (Int32 i = 0; i < OscilloscopeScreen.CHANNEL_COUNT; i++)
            {
                // 向所有通道设置与其相关的画布及来源大小
                this.channels[i].channel.SetCanvasSize(this.centerDrawArea.ClientSize.Width, this.centerDrawArea.ClientSize.Height);
            }
        }

        /// <summary>
        /// 通知通道为某通道准备曲线数据
        /// </summary>
        /// <param name="channelSN">要通知通道的序号</param>
        private void NotifyChannelToPrepareDataOfCurve(Int32 channelSN)
        {
            // 通知此序号的通道准备曲线数据
            this.channels[channelSN - 1].channel.PrepareDataOfCurve();

            // The single-channel path rebuilds that channel's data and then its points, without
            // taking the buffer manager's lock.
            this.NotifyChannelToPreparePointOfCurve(channelSN);
        }

        /// <summary>
        /// 通知所有通道为它们准备曲线数据
        /// </summary>
        private void NotifyChannelToPrepareDataOfCurve()
        {
            // 因实际采集线程将更改数据而锁其
            Object lockChannelBufferMgr = this.channelBufferMgr.GetReadWriteLocker();
            // The manager's locker object is held while every channel rebuilds curve data, because
            // sample data is written by another thread; try/finally releases it even if a channel
            // throws.
            Monitor.Enter(lockChannelBufferMgr);
            try
            {
                for (Int32 i = 0; i < OscilloscopeScreen.CHANNEL_COUNT; i++)
                {
                    // 通知此序号的通道准备曲线数据
                    this.channels[i].channel.PrepareDataOfCurve();
                }
            }
            finally
            {
                Monitor.Exit(lockChannelBufferMgr);
            }

            // Point rebuilding runs after the lock is released.
            this.NotifyChannelToPreparePointOfCurve();
        }

        /// <summary>
        /// 通知某通道为它准备曲线上的点
        /// </summary>
        /// <param name="channelSN">要通知通道的序号</param>
        private void NotifyChannelToPreparePointOfCurve(Int32 channelSN)
        {
            // 通知此序号的通道准备曲线上的点
            this.channels[channelSN - 1].channel.PreparePointOfCurve();
        }

        /// <summary>
        /// 通知所有通道为它们准备曲线上的点
        /// </summary>
        private void NotifyChannelToPreparePointOfCurve()
        {
            // All six channels rebuild points, enabled or not.
            for (Int32 i = 0; i < OscilloscopeScreen.CHANNEL_COUNT; i++)
            {
                // 通知此序号的通道准备曲线上的点
                this.channels[i].channel.PreparePointOfCurve();
            }
        }
        #endregion

        #region IVosc接口实现

        // 保存一阶段中的更新UI的委托
        private delegate void RefreshUiTimeoutHandler();

        /// <summary>
        /// 刷新曲线波动的类型-推
        /// </summary>
        public void RefreshData()
        {
            // Invoke runs RefreshUI on the thread that owns this control and blocks the caller
            // until it finishes, so RefreshData can be called from a non-UI thread.
            this.Invoke(new RefreshUiTimeoutHandler(this.RefreshUI));
        }

        /// <summary>
        /// 刷新整个Oscilloscope屏幕
        /// </summary>
        private void RefreshUI()
        {
            // 因实际采集线程将更改数据而锁其
            this.NotifyChannelToPrepareDataOfCurve();
            // Only the centre area is repainted; the time and scale texts are not recomputed by
            // this path.
            this.centerDrawArea.Refresh(); // 紧凑显示区的曲线
        }

        /// <summary>
        /// 获取通道缓冲区管理器
        /// </summary>
        public IChannelBufferManager GetChannelBufferManager()
        {
            return this.channelBufferMgr;
        }

        /// <summary>
        /// 设置指定通道的通道缓冲区
        /// </summary>
        public void SetChannelBuffer(Int32 channelSN, IChannelBuffer channelBuffer)
        {
            // Numbers outside 1 to 6 are rejected before any state changes.
            if (channelSN < 1 || channelSN > OscilloscopeScreen.CHANNEL_COUNT)
            {
                throw new Exception.NoSuchChannelException();
            }

            // The buffer is stored in the manager first, then the channel is told to refresh its
            // buffer from it.
            this.channelBufferMgr.SetChannelBuffer(channelSN, channelBuffer);

            // 调用通道的内部函数，刷新通道缓冲区
            this.channels[channelSN - 1].channel.RefreshChannelBuffer();

            // 使窗口中心的值在正确的区间上（上限是由于采样缓冲区而定，左限设定为零时间），并通知通道为它们准备曲线数据
            this.AdjustTimeRefValueAccordChannelBuffers();
            // The window is re-centred on the recomputed reference, discarding earlier panning,
            // and the new span is pushed before data is rebuilt.
            this.SetWindowCenterTimeInternal(this.timeReferenceValue);
            this.SetTimeSpanToAllChannel();
            this.NotifyChannelToPrepareDataOfCurve();

            // 已有采样值，则如果需要时，刷新各个区域的画布
            this.centerDrawArea.Refresh(); // 紧凑显示区的曲线
            this.topDrawArea.Refresh(); // 紧凑显示区的M Pos箭头
            this.leftDrawArea.Refresh(); // 紧凑显示区的V Pos箭头
        }

        /// <summary>
        /// 启用或禁用指定通道
        /// </summary>
        public void EnableChannel(Int32 channelSN, Boolean enable)
        {
            if (channelSN < 1 || channelSN > OscilloscopeScreen.CHANNEL_COUNT)
            {
                throw new Exception.NoSuchChannelException();
            }

            // Only the flag changes; span and curve data are not recomputed, and since disabled
            // channels are prepared like the others, the curve can appear on the next paint.
            this.channels[channelSN - 1].isEnable = enable;

            // 刷新各个区域的画布
            this.centerDrawArea.Refresh(); // 紧凑显示区的曲线
            this.topDrawArea.Refresh(); // 紧凑显示区的M Pos箭头
            this.leftDrawArea.Refresh(); // 紧凑显示区的V Pos箭头
        }

        /// <summary>
        /// 改变纵坐标值的比例等级并更新显示
        /// </summary>
        public void SetChannelValuePerCellGrade(Int32 channelSN, Int32 valuePerCellGrade)
        {
            if (channelSN < 1 || channelSN > OscilloscopeScreen.CHANNEL_COUNT)
            {
                throw new Exception.NoSuchChannelException();
            }

            // 更新纵坐标值的比例等级
            this.channels[channelSN - 1].channel.SetValuePerCellGrade(valuePerCellGrade);

            // 通知基线位置属性已改变
            if (this.ChannelPropertyChanged != null)
            {
                // The event reports the base line value after the scale change, tagged as
                // ChannelVerPos.
                this.ChannelPropertyChanged(channelSN,
                    new ChannelPropertyChangedEventArgs(ChannelProperty.ChannelVerPos, this.channels[channelSN - 1].channel.GetBaseLineValue()));
            }

            // 通知通道为它们准备曲线上的点
            this.NotifyChannelToPreparePointOfCurve(channelSN);

            // 已有采样值，则刷新各个区域的画布
            if (this.channels[channelSN - 1].isEnable) // 只有正在进行显示的才需要更新曲线
            {
                // The curve is repainted only for a visible channel; the bottom strip repaints
                // always, since its scale labels list every channel.
                this.centerDrawArea.Refresh(); // 紧凑显示区的曲线
            }

            this.bottomDrawArea.Refresh(); // 紧凑显示区的V的文本描述
        }

        /// <summary>
        /// 设置通道的基线值并更新显示
        /// </summary>
        public void SetChannelBaseLineValue(Int32 channelSN, Double value)
        {
            if (channelSN < 1 || channelSN > OscilloscopeScreen.CHANNEL_COUNT)
            {
                throw new Exception.NoSuchChannelException();
            }

            // 直接设置基线值
            this.channels[channelSN - 1].channel.SetBaseLineValue(value);

            // 通知通道为它们准备曲线上的点
            this.NotifyChannelToPreparePointOfCurve(channelSN);

            // 已有采样值，则刷新各个区域的画布
            if (this.channels[channelSN - 1].isEnable) // 只有正在进行显示的才需要更新曲线
            {
                // Curve and baseline arrow matter only for a visible channel.
                this.centerDrawArea.Refresh(); // 紧凑显示区的曲线
                this.leftDrawArea.Refresh(); // 左侧的紧凑区及辅助工具杆
            }

            // The bottom strip always repaints, since its V Pos text may show this channel.
            this.bottomDrawArea.Refresh(); // 紧凑显示区的V的文本描述
        }

        /// <summary>
        /// 直接设置通道的显示颜色
        /// </summary>
        public void SetChannelColor(Int32 channelSN, Color color)
        {
            if (channelSN < 1 || channelSN > OscilloscopeScreen.CHANNEL_COUNT)
            {
                throw new Exception.NoSuchChannelException();
            }

            // 直接改变通道
            this.channels[channelSN - 1].channel.SetColor(color);

            // 已有采样值，则刷新各个区域的画布
            if (this.channels[channelSN - 1].isEnable) // 只有正在进行显示的才需要更新曲线
            {
                // Colour affects the curve and the arrow, which only visible channels draw.
                this.centerDrawArea.Refresh(); // 紧凑显示区的曲线
                this.leftDrawArea.Refresh(); // 紧凑显示区的V Pos箭头
            }

            // Always repainted because the scale labels use every channel's colour.
            this.bottomDrawArea.Refresh(); // 紧凑显示区的V的文本描述
        }

        /// <summary>
        /// 直接设置通道的显示线宽
        /// </summary>
        public void SetChannelLineWidth(Int32 channelSN, float lineWidth)
        {
            if (channelSN < 1 || channelSN > OscilloscopeScreen.CHANNEL_COUNT)
            {
                throw new Exception.NoSuchChannelException();
            }

            // 直接改变通道
            this.channels[channelSN - 1].channel.SetLineWidth(lineWidth);

            // 已有采样值，则刷新各个区域的画布
            if (this.channels[channelSN - 1].isEnable) // 只有正在进行显示的才需要更新曲线
            {
                // Line width affects only the curve, so the strips are not repainted.
                this.centerDrawArea.Refresh(); // 紧凑显示区的曲线
            }
        }

        /// <summary>
        /// 直接设置通道的位掩码
        /// </summary>
        public void SetChannelBitMask(Int32 channelSN, UInt16 bitMask)
        {
            if (channelSN < 1 || channelSN > OscilloscopeScreen.CHANNEL_COUNT)
            {
                throw new Exception.NoSuchChannelException();
            }

            // 直接改变通道
            this.channels[channelSN - 1].channel.SetBitMask(bitMask);

            // 已有采样值，则刷新各个区域的画布
            if (this.channels[channelSN - 1].isEnable) // 只有正在进行显示的才需要更新曲线
            {
                // Repaints the curve and the left strip only when the channel is visible.
                this.centerDrawArea.Refresh();
                this.leftDrawArea.Refresh();
            }
        }

        /// <summary>
        /// 向上移动某通道的波形，以调整纵坐标位置
        /// </summary>
        public void MoveChannelWaveUp(Int32 channelSN, Int32 movingTimes)
        {
            // 如果启用了Cursor功能，则移动Cursors
            if (this.isCursorsFunctionEnable)
            {
                // With cursors on, the Y cursor chosen by the Y move mode moves up by movingTimes
                // pixels and is clamped at 0; in this branch the channel number is neither checked
                // nor used and the vertical freeze flag does not apply.
                if (this.cursorYMoveMode == CursorMoveMode._1)
                {
                    this.cursorY1Pos -= movingTimes;

                    if (this.cursorY1Pos < 0)
                    {
                        this.cursorY1Pos = 0;
                    }
                }
                else if (this.cursorYMoveMode == CursorMoveMode._2)
                {
                    this.cursorY2Pos -= movingTimes;

                    if (this.cursorY2Pos < 0)
                    {
                        this.cursorY2Pos = 0;
                    }
                }
                else if (this.cursorYMoveMode == CursorMoveMode.Both && (this.cursorY1Pos - movingTimes) >= 0 && (this.cursorY2Pos - movingTimes) >= 0)
                {
                    // Both mode moves the pair only when both stay at or above 0, otherwise
                    // neither moves, which keeps their spacing. Example: Y1 3, Y2 50, movingTimes
                    // 5 leaves both unchanged.
                    this.cursorY1Pos -= movingTimes;
                    this.cursorY2Pos -= movingTimes;
                }

                // Lines live in the centre area and their readouts in the bottom strip, so both
                // repaint.
                this.centerDrawArea.Refresh(); // 紧凑显示区的曲线及基线
                this.bottomDrawArea.Refresh(); // 紧凑显示区的文本描述
            }
            else
            {
                // 如果冻结垂直方向，则不作处理
                if (this.isFreezeVerticalMove)
                {
                    // The freeze flag blocks wave moves only, not cursor moves.
                    return;
                }

                // 检查通道的序号
                if (channelSN < 1 || channelSN > OscilloscopeScreen.CHANNEL_COUNT)
                {
                    throw new Exception.NoSuchChannelException();
                }

                // 直接操作通道
                this.channels[channelSN - 1].channel.MoveWaveUp(movingTimes);

                // 通知基线位置属性已改变
                if (this.ChannelPropertyChanged != null)
                {
                    // Listeners get the base line value after the move, tagged as ChannelVerPos.
                    this.ChannelPropertyChanged(channelSN,
                        new ChannelPropertyChangedEventArgs(ChannelProperty.ChannelVerPos, this.channels[channelSN - 1].channel.GetBaseLineValue()));
                }

                // 通知通道为它们准备曲线上的点
                this.NotifyChannelToPreparePointOfCurve(channelSN);

                // 已有采样值，则刷新各个区域的画布
                if (this.channels[channelSN - 1].isEnable) // 只有正在进行显示的才需要更新曲线
                {
                    // Curve and arrow repaint only for a visible channel; the V Pos text below
                    // repaints always.
                    this.centerDrawArea.Refresh(); // 紧凑显示区的曲线
                    this.leftDrawArea.Refresh(); // 左侧的紧凑区及辅助工具杆
                }

                this.bottomDrawArea.Refresh(); // 紧凑显示区的V的文本描述
            }
        }

        /// <summary>
        /// 向下移动某通道的波形，以调整纵坐标位置
        /// </summary>
        public void MoveChannelWaveDown(Int32 channelSN, Int32 movingTimes)
        {
            // 如果启用了Cursor功能，则移动Cursors
            if (this.isCursorsFunctionEnable)
            {
                // Moving down increases y; the chosen cursor is clamped at the centre height minus
                // 1.
                if (this.cursorYMoveMode == CursorMoveMode._1)
                {
                    this.cursorY1Pos += movingTimes;

                    if (this.cursorY1Pos >= this.centerDrawArea.ClientSize.Height)
                    {
                        this.cursorY1Pos = this.centerDrawArea.ClientSize.Height - 1;
                    }
                }
                else if (this.cursorYMoveMode == CursorMoveMode._2)
                {
                    this.cursorY2Pos += movingTimes;

                    if (this.cursorY2Pos >= this.centerDrawArea.ClientSize.Height)
                    {
                        this.cursorY2Pos = this.centerDrawArea.ClientSize.Height - 1;
                    }
                }
                else if (this.cursorYMoveMode == CursorMoveMode.Both && (this.cursorY1Pos + movingTimes < this.centerDrawArea.ClientSize.Height) && ((this.cursorY2Pos + movingTimes) < this.centerDrawArea.ClientSize.Height))
                {
                    // Both mode moves the pair only when both stay below the centre height,
                    // otherwise neither moves.
                    this.cursorY1Pos += movingTimes;
                    this.cursorY2Pos += movingTimes;
                }

                this.centerDrawArea.Refresh(); // 紧凑显示区的曲线及基线
                this.bottomDrawArea.Refresh(); // 紧凑显示区的文本描述
            }
            else
            {
                // 如果冻结垂直方向，则不作处理
                if (this.isFreezeVerticalMove)
                {
                    return;
                }

                // 检查通道的序号
                if (channelSN < 1 || channelSN > OscilloscopeScreen.CHANNEL_COUNT)
                {
                    // As in the upward move, the range check happens only outside the cursor
                    // branch.
                    throw new Exception.NoSuchChannelException();
                }

                // 直接操作通道
                this.channels[channelSN - 1].channel.MoveWaveDown(movingTimes);

                // 通知基线位置属性已改变
                if (this.ChannelPropertyChanged != null)
                {
                    // Same notification as the upward move, with the new base line value.
                    this.ChannelPropertyChanged(channelSN,
                        new ChannelPropertyChangedEventArgs(ChannelProperty.ChannelVerPos, this.channels[channelSN - 1].channel.GetBaseLineValue()));
                }

                // 通知通道为它们准备曲线上的点
                this.NotifyChannelToPreparePointOfCurve(channelSN);

                // 已有采样值，则刷新各个区域的画布
                if (this.channels[channelSN - 1].isEnable) // 只有正在进行显示的才需要更新曲线
                {
                    this.centerDrawArea.Refresh(); // 紧凑显示区的曲线
                    this.leftDrawArea.Refresh();// 左侧的紧凑区及辅助工具杆
                }

                this.bottomDrawArea.Refresh(); // 紧凑显示区的V的文本描述
            }
        }

        /// <summary>
        /// 设置过渡点处（t = 0）所表示的值
        /// </summary>
        /// <param name="value">过渡点处的值</param>
        public void SetTimeReferenceValue(Double value)
        {
            // Zero is accepted, negative values throw. Only the marker and top texts repaint,
            // since span and curve data depend on the centre time, not the reference.
            if (value < 0) // value 等于零可调到最左侧
            {
                throw new ArgumentOutOfRangeException();
            }

            this.timeReferenceValue = value;

            // 刷新各个区域的画布
            this.centerDrawArea.Refresh(); // 紧凑显示区的曲线
            this.topDrawArea.Refresh(); // 紧凑显示区的M Pos箭头
        }

        /// <summary>
        /// 设置水平方向窗口中心时间
        /// </summary>
        /// <param name="value">中心点处所表示的值</param>
        public void SetWindowCenterTime(Double value)
        {
            // 调整M Pos位置
            this.SetWindowCenterTimeInternal(value);

            // 通知各个通道，其水平坐标轴已发生移动
            this.SetTimeSpanToAllChannel();

            // 需要重新计算曲线数据
            this.NotifyChannelToPrepareDataOfCurve();

            // 刷新各个区域的画布
            this.centerDrawArea.Refresh(); // 紧凑显示区的曲线
            // The top strip repaints because M Pos depends on the centre time; a negative value
            // throws in SetWindowCenterTimeInternal before anything changes.
            this.topDrawArea.Refresh(); // 紧凑显示区的M Pos箭头
        }

        /// <summary>
        /// 设置水平方向窗口中心时间-内部用
        /// </summary>
        private void SetWindowCenterTimeInternal(Double value)
        {
            // 检查参数，在中心点左右至少要有各5个格子（不能为负）
            if (value < 0)
            {
                // Negative centres throw; values from 0 up to 5 cells are accepted and then raised
                // by AdjustWindowCenterTime.
                throw new ArgumentOutOfRangeException();
            }
            this.windowCenterTime = value;

            // 调整M Pos位置
            this.AdjustWindowCenterTime();
        }

        /// <summary>
        /// 设置每个单元同所表示的时间长度等级
        /// </summary>
        public void SetTimePerCellGrade(Int32 timePerCellGrade)
        {
            // The grade must index TimePerCellAdjustGrade, from 0 to GradeCount minus 1.
            if (timePerCellGrade < 0 || timePerCellGrade >= TimePerCellAdjustGrade.Instance.GradeCount)
            {
                throw new Exception.NotSupportGradeException();
            }

            // Stored before the clamp and span push, which both read it. A larger cell can push
            // the left edge below zero, so the centre is raised. Example: centre 0.5 s, cells from
            // 0.1 s to 0.2 s: left edge -0.5, centre becomes 1 s.
            this.timeLengthPerCellGrade = timePerCellGrade;

            // 调整水平坐标轴上的中心时间
            this.AdjustWindowCenterTime();

            // 通知各个通道，水平轴上时间跨度的等级已变化
            this.SetTimePerCellGradeToAllChannel();

            // 通知各个通道，其水平坐标轴已发生缩放，即坐标轴范围发生变化
            this.SetTimeSpanToAllChannel();

            // 需要重新计算曲线数据
            this.NotifyChannelToPrepareDataOfCurve();

            // 刷新各个区域的画布
            this.centerDrawArea.Refresh(); // 紧凑显示区的曲线
            this.topDrawArea.Refresh(); // 紧凑显示区的M的文本描述
            // Repainted too, because the ranging and cursor readouts scale with the time per cell.
            this.bottomDrawArea.Refresh(); // 紧凑显示区的M的文本描述
        }

        /// <summary>
        /// 获取一个单元格表示的时间长度等级
        /// </summary>
        public Int32 GetTimePerCellGrade()
        {
            // Reads the volatile field, so a caller on another thread sees the latest stored
            // grade.
            return this.timeLengthPerCellGrade;
        }

        /// <summary>
        /// 指定屏幕向左移动指定格数，以观察后一段时间的曲线
        /// </summary>
        public void MoveWindowLeft(Int32 movingTimes)
        {
            // 如果启用了Cursor功能，则移动Cursors
            if (this.isCursorsFunctionEnable)
            {
                // With cursors on, the X cursor chosen by the X move mode moves right by
                // movingTimes pixels and is clamped at width minus 1; Both mode moves the pair
                // only if both stay inside.
                if (this.cursorXMoveMode == CursorMoveMode._1)
                {
                    this.cursorX1Pos += movingTimes;

                    if (this.cursorX1Pos >= this.centerDrawArea.ClientSize.Width)
                    {
                        this.cursorX1Pos = this.centerDrawArea.ClientSize.Width - 1;
                    }
                }
                else if (this.cursorXMoveMode == CursorMoveMode._2)
                {
                    this.cursorX2Pos += movingTimes;

                    if (this.cursorX2Pos >= this.centerDrawArea.ClientSize.Width)
                    {
                        this.cursorX2Pos = this.centerDrawArea.ClientSize.Width - 1;
                    }
                }
                else if (this.cursorXMoveMode == CursorMoveMode.Both && (this.cursorX1Pos + movingTimes < this.centerDrawArea.ClientSize.Width) && ((this.cursorX2Pos + movingTimes) < this.centerDrawArea.ClientSize.Width))
                {
                    this.cursorX1Pos += movingTimes;
                    this.cursorX2Pos += movingTimes;
                }

                this.centerDrawArea.Refresh(); // 紧凑显示区的曲线及基线
                this.bottomDrawArea.Refresh(); // 紧凑显示区的文本描述
            }
            else
            {
                // 如果冻结水平方向，则不作处理
                if (this.isFreezeHorizontalMove)
                {
                    // The freeze flag blocks window moves only, not cursor moves.
                    return;
                }

                // 移动指定格数
                if (movingTimes < 0)
                {
                    // Negative counts throw; zero skips the loop but still pushes the span,
                    // rebuilds data and repaints.
                    throw new ArgumentOutOfRangeException();
                }

                // Each iteration lowers the centre time: by one step when its distance from the
                // reference is a whole number of steps, otherwise to a step multiple counted from
                // the reference on the side it is on. Example: step 0.2, reference 1, centre 1.4
                // gives distance 0.4, so the centre becomes 1.2. Every result passes the clamp in
                // SetWindowCenterTimeInternal, and a negative target throws before the span push
                // below.
                for (Int32 i = 0; i < movingTimes; i++)
                {
                    // 中心时间与基准时间的距离，以及当前等级下的移动步长
                    Double distance = Math.Abs(this.windowCenterTime - this.timeReferenceValue);
                    Double step = TimePerCellAdjustGrade.Instance.GetStepOfGrade(this.timeLengthPerCellGrade);
                    Double newCenterTime;

                    // 距离恰为步长的整数倍时移动一个步长，否则对齐到步长的整数倍处
                    if (InternalUtils.IsXbeDivByYwithNoRemainder(distance, step))
                    {
                        newCenterTime = this.windowCenterTime - step;
                    }
                    else if (this.windowCenterTime < this.timeReferenceValue)
                    {
                        // Below the reference the flag true is passed, above it false;
                        // MoveWindowRight passes the opposite values.
                        newCenterTime = this.timeReferenceValue - InternalUtils.GetIntegralMultipleOfStepBaseValueOf(distance, step, true);
                    }
                    else
                    {
                        newCenterTime = this.timeReferenceValue + InternalUtils.GetIntegralMultipleOfStepBaseValueOf(distance, step, false);
                    }

                    this.SetWindowCenterTimeInternal(newCenterTime);
                }

                // 通知各个通道，水平轴上时间跨度的等级已变化
                this.SetTimeSpanToAllChannel();

                // 需要重新计算曲线数据
                this.NotifyChannelToPrepareDataOfCurve();

                // 刷新各个区域的画布
                this.centerDrawArea.Refresh(); // 紧凑显示区的曲线
                // M Pos and its marker depend on the centre time, so the top strip and centre area
                // repaint.
                this.topDrawArea.Refresh(); // 紧凑显示区的M Pos箭头
            }
        }

        /// <summary>
        /// 指定屏幕向右移动指定格数，以观察前一段时间的曲线
        /// </summary>
        public void MoveWindowRight(Int32 movingTimes)
        {
            // 如果启用了Cursor功能，则移动Cursors
            if (this.isCursorsFunctionEnable)
            {
                // With cursors on, the chosen X cursor moves left by movingTimes pixels and is
                // clamped at 0; Both mode moves the pair only if both stay at or above 0.
                if (this.cursorXMoveMode == CursorMoveMode._1)
                {
                    this.cursorX1Pos -= movingTimes;

                    if (this.cursorX1Pos < 0)
                    {
                        this.cursorX1Pos = 0;
                    }
                }
                else if (this.cursorXMoveMode == CursorMoveMode._2)
                {
                    this.cursorX2Pos -= movingTimes;

                    if (this.cursorX2Pos < 0)
                    {
                        this.cursorX2Pos = 0;
                    }
                }
                else if (this.cursorXMoveMode == CursorMoveMode.Both && (this.cursorX1Pos - movingTimes >= 0) && ((this.cursorX2Pos - movingTimes) >= 0))
                {
                    this.cursorX1Pos -= movingTimes;
                    this.cursorX2Pos -= movingTimes;
                }

                this.centerDrawArea.Refresh(); // 紧凑显示区的曲线及基线
                this.bottomDrawArea.Refresh(); // 紧凑显示区的文本描述
            }
            else
            {
                // 如果冻结水平方向，则不作处理
                if (this.isFreezeHorizontalMove)
                {
                    return;
                }

                // 移动指定格数
                if (movingTimes < 0)
                {
                    throw new ArgumentOutOfRangeException();
                }

                // Each iteration raises the centre time by the same rule as MoveWindowLeft: one
                // step when the distance is a whole number of steps, otherwise a step multiple
                // from the reference. Example: step 0.2, reference 1, centre 1.2 becomes 1.4.
                for (Int32 i = 0; i < movingTimes; i++)
                {
                    // 中心时间与基准时间的距离，以及当前等级下的移动步长
                    Double difference = Math.Abs(this.windowCenterTime - this.timeReferenceValue);
                    Double step = TimePerCellAdjustGrade.Instance.GetStepOfGrade(this.timeLengthPerCellGrade);
                    Double newCenterTime;

                    // 距离恰为步长的整数倍时移动一个步长，否则对齐到步长的整数倍处
                    if (InternalUtils.IsXbeDivByYwithNoRemainder(difference, step))
                    {
                        newCenterTime = this.windowCenterTime + step;
                    }
                    else if (this.windowCenterTime < this.timeReferenceValue)
                    {
                        // Flags are the reverse of MoveWindowLeft for each side of the reference.
                        newCenterTime = this.timeReferenceValue - InternalUtils.GetIntegralMultipleOfStepBaseValueOf(difference, step, false);
                    }
                    else
                    {
                        newCenterTime = this.timeReferenceValue + InternalUtils.GetIntegralMultipleOfStepBaseValueOf(difference, step, true);
                    }

                    this.SetWindowCenterTimeInternal(newCenterTime);
                }

                // 通知各个通道，水平轴上时间跨度的等级已变化
                this.SetTimeSpanToAllChannel();

                // 需要重新计算曲线数据
                this.NotifyChannelToPrepareDataOfCurve();

                // 刷新各个区域的画布
                this.centerDrawArea.Refresh(); // 紧凑显示区的曲线
                // Repaint matches MoveWindowLeft: centre area and top strip.
                this.topDrawArea.Refresh(); // 紧凑显示区的M Pos箭头
            }
        }

        /// <summary>
        /// 开始实际采集与显示
        /// </summary>
        public void StartRefreshData()
        {
            // The manager resumes accepting channel data before the refresh timer starts.
            this.channelBufferMgr.RecoverAddChannelData();
            this.timer.Start();
        }

        /// <summary>
        /// 停止实际采集与显示
        /// </summary>
        public void StopRefreshData()
        {
            // The manager stops accepting channel data before the refresh timer stops.
            this.channelBufferMgr.StopAddChannelData();
            this.timer.Stop();
        }

        /// <summary>
        /// 冻结水平方向的移动功能
        /// </summary>
        public void SetHorizontalMoveFreeze(Boolean isFreeze)
        {
            // Only the non-cursor branches of MoveWindowLeft and MoveWindowRight check this flag.
            this.isFreezeHorizontalMove = isFreeze;
        }

        /// <summary>
        /// 冻结垂直方向的移动功能
        /// </summary>
        public void SetVerticalMoveFreeze(Boolean isFreeze)
        {
            // Only the non-cursor branches of MoveChannelWaveUp and MoveChannelWaveDown check this
            // flag.
            this.isFreezeVerticalMove = isFreeze;
        }

        /// <summary>
        /// 启用/关闭Cursor功能
        /// </summary>
        /// <param name="isEnable">是否开启Cursors功能</param>
        public void SetCursorsFunction(Boolean isEnable)
        {
            // Toggling repaints both the lines in the centre area and their readouts in the bottom
            // strip; cursor positions are kept while off.
            this.isCursorsFunctionEnable = isEnable;
            this.centerDrawArea.Refresh();
            this.bottomDrawArea.Refresh();
        }

        /// <summary>
        /// 设置水平方向Cursors的调整模式
        /// </summary>
        public void SetCursorXMoveMode(CursorMoveMode moveMode)
        {
            // Affects only the cursor branch of MoveWindowLeft and MoveWindowRight; a mode other
            // than _1, _2 or Both matches no branch, so nothing moves.
            this.cursorXMoveMode = moveMode;
        }

        /// <summary>
        /// 设置垂直方向Cursors的调整模式
        /// </summary>
        public void SetCursorYMoveMode(CursorMoveMode moveMode)
        {
            // Affects only the cursor branch of MoveChannelWaveUp and MoveChannelWaveDown, with
            // the same three modes.
            this.cursorYMoveMode = moveMode;
        }

        /// <summary>
        /// 设置垂直方向读数的调整通道序号
        /// </summary>
        public void SetVerPosAdjustChannelSN(Int32 channelSN)
        {
            // Numbers outside 1 to 6 are rejected, since every use of the selected number indexes
            // the channels array.
            if (channelSN < 1 || channelSN > OscilloscopeScreen.CHANNEL_COUNT)
            {
                throw new Exception.NoSuchChannelException();
            }

            this.verPosAdjustChannelSN = channelSN;

            // Only the bottom strip repaints; a shown mouse readout keeps the previous channel's
            // value until ShowCurvePointValue runs again.
            this.bottomDrawArea.Refresh();
        }
        #endregion

        #region [Internal Class] ChannelContainer
        /// <summary>
        /// 此类负责闭合通道对象
        /// </summary>
        private class ChannelContainer
        {
            /// <summary>
            /// 通道成员
            /// </summary>
            public IChannel channel;

            /// <summary>
            /// 指定是或否显示通道
            /// </summary>
            public Boolean isEnable;
        }
        #endregion
    }
}
