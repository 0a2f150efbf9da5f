/*
 * Hosts an OscilloscopeScreen next to a side panel of WinForms controls and keeps the screen's
 * settings in step with those controls for six channels. The constructor only sets field defaults,
 * and the Load handler builds one ChannelControl per channel and copies the fields into the
 * widgets before any change handler is attached. It then pushes the whole state to the screen in
 * one pass. After that, each handler updates its field and forwards only the changed setting.
 * Settings edited on a ChannelControl go to the screen, and vertical position changes raised by
 * the screen go back to the matching ChannelControl. Public methods let a host replace or clear
 * per-channel buffers, move the time window, start or stop refreshing and feed sample frames.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Oscilloscope.Adjust;
using Oscilloscope.Channel;
using Oscilloscope.ChannelBuffer;
using Oscilloscope.Screen;

namespace Selvatec.VirtualOscilloscope
{
    public class OscilloscopeControl : UserControl
    {
        /// <summary>
        /// The member names also serve as the items of cbxTimeType, so renaming a member changes
        /// both the displayed unit and what btnTimeLocSet_Click can parse.
        /// </summary>
        enum TimeUnit
        {us, ms, s }
        /// <summary>
        /// This count must match the six designer-made CbxChSelectorNN and RbnVerPosAdjSelectorNN
        /// controls, because the Load handler looks them up by name and takes element [0].
        /// </summary>
        private readonly static int CHANNEL_COUNT = 6; //通道数

        /// <summary>
        /// Index i holds the visibility of channel i + 1; the checkbox handler and
        /// InitializeOscilloscopeScreen both rely on that offset.
        /// </summary>
        private bool[] channelSelectedMap = new bool[CHANNEL_COUNT];
        /// <summary>
        /// A grade index into TimePerCellAdjustGrade, not a time value; the track bar's Value range
        /// 0..GradeCount-1 is the valid range.
        /// </summary>
        private int timeLengthPerCellGrade;
        /// <summary>
        /// Read-only for callers; it reflects the last grade taken from the track bar or set during
        /// Load.
        /// </summary>
        public int TimeLengthPerCellGrade
        {
            get
            {
                return timeLengthPerCellGrade;
            }
        }
        /// <summary>
        /// A 1-based channel number, kept so InitializeOscilloscopeScreen and the Load handler can
        /// restore the radio selection.
        /// </summary>
        private int verPosAdjustChannelSN;

        /// <summary>
        /// Holds the current buffer for each channel so SetChannelBuffer can re-send the full set
        /// to the screen after a partial update.
        /// </summary>
        private Dictionary<int, IChannelBuffer> managedChannelbuffer = new Dictionary<int, IChannelBuffer>();

        /// <summary>
        /// By default every channel is visible, each channel number 1..6 holds an empty buffer, and
        /// channel 1 receives vertical position adjustments.
        /// </summary>
        public OscilloscopeControl()
        {
            InitializeComponent();

            // Grade 0 is the starting position that Load copies to the label, the track bar and
            // the screen.
            this.timeLengthPerCellGrade = 0; 

            for (int i = 0; i < channelSelectedMap.Length; ++i)
            {
                channelSelectedMap[i] = true; //默认显示所有通道
            }

            for (int channelSN = 1; channelSN <= CHANNEL_COUNT; ++channelSN)
            {
                // Keys are 1-based channel numbers, matching ChannelControl.ChannelSN and the
                // checkbox Tags.
                managedChannelbuffer.Add(channelSN, ChannelBufferFactory.EmptyChannelBuffer());
            }

            verPosAdjustChannelSN = 1; //默认调整第一个通道纵轴位置
        }

        private void OscilloscopeControl_Load(object sender, EventArgs e)
        {
            // The combo items are the enum names, so the Enum.Parse of SelectedItem in
            // btnTimeLocSet_Click always round-trips. Index 0 selects us.
            cbxTimeType.Items.AddRange(Enum.GetNames(typeof(TimeUnit)));
            cbxTimeType.SelectedIndex = 0;
            // With "0" preset and the unit at index 0, pressing the button at once moves the
            // window to time 0.
            tbxWindowCenterTime.Text = "0";
            btnTimeLocSet.Click += btnTimeLocSet_Click;

            //初始化六个通道控制组件
            for (int i = 0; i < CHANNEL_COUNT; ++i)
            {
                // Channel numbers are 1-based. Consts.COLOR_SEQUENCE is indexed 0..5 here, so it
                // needs at least six entries.
                ChannelControl channelControl = new ChannelControl(i+1, Consts.COLOR_SEQUENCE[i], 2.0F,
                    "通道" + (i + 1), Consts.DEFAULT_VALUE_PER_CELL_GRADE, Consts.DEFAULT_VERTICAL_POSITION, Consts.DEFAULT_BIT_MASK);
                // Adding in loop order makes flowLayoutPanel list channels 1..6 in sequence, which
                // later loops over its Controls follow.
                flowLayoutPanel.Controls.Add(channelControl);
            }

            // Set Maximum before the first Value assignment in SetTimeLengPerCell, because
            // TrackBar throws ArgumentOutOfRangeException for a Value above Maximum. The designer
            // default of 20 may not match the grade count.
            TbrTimeLengthPerCell.Maximum = TimePerCellAdjustGrade.Instance.
                GradeCount - 1;
            // isFromUI is false, so only the label and track bar are updated. The screen receives
            // the grade later in InitializeOscilloscopeScreen. The Scroll handler is not attached
            // yet either.
            SetTimeLengPerCell(timeLengthPerCellGrade, false);

            for (int i = 0; i < channelSelectedMap.Length; ++i)
            {
                // The "00" format builds names like "CbxChSelector01". Checked is set here, before
                // CheckedChanged is wired up, so this first sync does not call the screen.
                CheckBox cbx = (CheckBox)this.Controls.Find("CbxChSelector" + (i + 1).ToString("00"), true)[0];
                cbx.Checked = channelSelectedMap[i];
            }

            // A channel number outside 1..6 would find no control, and indexing [0] would throw.
            RadioButton rbn = (RadioButton)this.Controls.Find("RbnVerPosAdjSelector" +
                verPosAdjustChannelSN.ToString("00"), true)[0];
            rbn.Checked = true;

            // TrackBar raises Scroll only for user moves, not for the Value set above, so
            // attaching it here adds nothing to that first sync.
            TbrTimeLengthPerCell.Scroll += new EventHandler(TbrTimeLengthPerCell_Scroll);

            CbxChSelector01.CheckedChanged += new EventHandler(CbxChSelector_CheckedChanged);
            CbxChSelector02.CheckedChanged += new EventHandler(CbxChSelector_CheckedChanged);
            CbxChSelector03.CheckedChanged += new EventHandler(CbxChSelector_CheckedChanged);
            CbxChSelector04.CheckedChanged += new EventHandler(CbxChSelector_CheckedChanged);
            CbxChSelector05.CheckedChanged += new EventHandler(CbxChSelector_CheckedChanged);
            CbxChSelector06.CheckedChanged += new EventHandler(CbxChSelector_CheckedChanged);

            RbnVerPosAdjSelector01.Click += new EventHandler(RbnVerPosAdjSelector_Click);
            RbnVerPosAdjSelector02.Click += new EventHandler(RbnVerPosAdjSelector_Click);
            RbnVerPosAdjSelector03.Click += new EventHandler(RbnVerPosAdjSelector_Click);
            RbnVerPosAdjSelector04.Click += new EventHandler(RbnVerPosAdjSelector_Click);
            RbnVerPosAdjSelector05.Click += new EventHandler(RbnVerPosAdjSelector_Click);
            RbnVerPosAdjSelector06.Click += new EventHandler(RbnVerPosAdjSelector_Click);

            CbxHorizontalMoveFreeze.CheckedChanged += new EventHandler(CbxHorizontalMoveFreeze_CheckedChanged);
            CbxVerticalMoveFreeze.CheckedChanged += new EventHandler(CbxVerticalMoveFreeze_CheckedChanged);
            cbxCursors.CheckedChanged += new EventHandler(cbxCursors_CheckedChanged);
            cbxCursorX.SelectedIndexChanged += new EventHandler(cbxCursorX_SelectedIndexChanged);
            cbxCursorY.SelectedIndexChanged += new EventHandler(cbxCursorY_SelectedIndexChanged);

            // Every control in flowLayoutPanel is cast to ChannelControl, so only ChannelControls
            // may be added to it.
            foreach (Control ctrl in flowLayoutPanel.Controls)  //当每个channelcontrol有property改变时，通知此事件中的函数
            {
                ChannelControl ctrlTemp = (ChannelControl)ctrl;
                ctrlTemp.ChannelPropertyChanged += this.ChannelControl_ChannelPropertyChanged;
            }

            // The SelectedIndexChanged handlers are already attached, so changing from -1 to 0
            // calls the screen with None.
            cbxCursorX.SelectedIndex = 0;
            cbxCursorY.SelectedIndex = 0;

            // This runs last so the screen takes the final state of every checkbox, combo box and
            // ChannelControl built above.
            InitializeOscilloscopeScreen();
        }

        private void cbxCursorY_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Runs only after Load has filled the combo boxes and attached this handler, so the
            // index always maps through getCursorMoveModeOfY.
            oscilloscopeScreen.SetCursorYMoveMode(getCursorMoveModeOfY());
        }

        private void cbxCursorX_SelectedIndexChanged(object sender, EventArgs e)
        {
            oscilloscopeScreen.SetCursorXMoveMode(getCursorMoveModeOfX());
        }

        private void cbxCursors_CheckedChanged(object sender, EventArgs e)
        {
            oscilloscopeScreen.SetCursorsFunction(cbxCursors.Checked);
        }

        private void CbxVerticalMoveFreeze_CheckedChanged(object sender, EventArgs e)
        {
            oscilloscopeScreen.SetVerticalMoveFreeze(CbxVerticalMoveFreeze.Checked);
        }

        private void CbxHorizontalMoveFreeze_CheckedChanged(object sender, EventArgs e)
        {
            oscilloscopeScreen.SetHorizontalMoveFreeze(CbxHorizontalMoveFreeze.Checked);
        }


        /// <summary>
        /// Pushes the control's whole state to the screen in one pass; it must run after Load has
        /// built the ChannelControls and synced the widgets, since it reads from both.
        /// </summary>
        private void InitializeOscilloscopeScreen()
        {
            oscilloscopeScreen.SetTimePerCellGrade(timeLengthPerCellGrade);  
            for (int i = 0; i < channelSelectedMap.Length; ++i) //界面某个channel不显示
            {
                oscilloscopeScreen.EnableChannel(i + 1, channelSelectedMap[i]);
            }

            oscilloscopeScreen.SetVerPosAdjustChannelSN(verPosAdjustChannelSN); //以第1通道为基准调整纵轴

            // Each ChannelControl still holds the defaults it was built with, so the screen starts
            // with the same color, width, scale, base line and bit mask that the panel shows.
            foreach (Control contrl in flowLayoutPanel.Controls)
            {
                ChannelControl chCtrl = (ChannelControl)contrl;
                oscilloscopeScreen.SetChannelColor(chCtrl.ChannelSN, chCtrl.LineColor);
                oscilloscopeScreen.SetChannelLineWidth(chCtrl.ChannelSN, chCtrl.LineWidth);
                oscilloscopeScreen.SetChannelValuePerCellGrade(chCtrl.ChannelSN, chCtrl.ValuePerCellGrade);
                oscilloscopeScreen.SetChannelBaseLineValue(chCtrl.ChannelSN, chCtrl.VerPos);
                oscilloscopeScreen.SetChannelBitMask(chCtrl.ChannelSN, chCtrl.BitMask);
            }

            oscilloscopeScreen.SetHorizontalMoveFreeze(CbxHorizontalMoveFreeze.Checked);
            oscilloscopeScreen.SetVerticalMoveFreeze(CbxVerticalMoveFreeze.Checked);
            oscilloscopeScreen.SetCursorsFunction(cbxCursors.Checked);
            oscilloscopeScreen.SetCursorXMoveMode(getCursorMoveModeOfX());
            oscilloscopeScreen.SetCursorYMoveMode(getCursorMoveModeOfY());

            // Subscribing after the pushes above means any event the screen raises while receiving
            // them reaches no handler here.
            oscilloscopeScreen.ChannelPropertyChanged +=
                new ChannelPropertyChangedEventHandler(oscilloscopeScreen_ChannelPropertyChanged);
        }

        /// <summary>
        /// The index order follows the item list "None", "X1", "X2", "X1/X2" in
        /// InitializeComponent. Any other index, including -1, maps to X1X2.
        /// </summary>
        private CursorMoveMode getCursorMoveModeOfX()
        {
            // For example, picking "X1/X2" gives index 3, which falls to the last branch and
            // returns Both.
            if (cbxCursorX.SelectedIndex == 0)
            {
                return CursorMoveMode.None;
            }
            else if (cbxCursorX.SelectedIndex == 1)
            {
                return CursorMoveMode._1;
            }
            else if (cbxCursorX.SelectedIndex == 2)
            {
                return CursorMoveMode._2;
            }
            else
            {
                return CursorMoveMode.Both;
            }
        }

        /// <summary>
        /// This is the same mapping as for X, against the items "None", "Y1", "Y2", "Y1/Y2".
        /// </summary>
        private CursorMoveMode getCursorMoveModeOfY()
        {
            if (cbxCursorY.SelectedIndex == 0)
            {
                return CursorMoveMode.None;
            }
            else if (cbxCursorY.SelectedIndex == 1)
            {
                return CursorMoveMode._1;
            }
            else if (cbxCursorY.SelectedIndex == 2)
            {
                return CursorMoveMode._2;
            }
            else
            {
                return CursorMoveMode.Both;
            }
        }


        private void btnTimeLocSet_Click(object sender, EventArgs e)
        {
            double centerTime;
            // Negative times and unparsable text are rejected. Parsing uses the current culture's
            // number format.
            if (double.TryParse(tbxWindowCenterTime.Text, out centerTime) && centerTime >= 0)
            {
                // The value is converted to seconds before it is passed on. For example, 250 us
                // gives 250 / 1,000,000 = 0.00025, and 3 ms gives 0.003. The value for s is passed
                // unchanged.
                TimeUnit type = (TimeUnit)Enum.Parse(typeof(TimeUnit), cbxTimeType.SelectedItem.ToString());
                if (type == TimeUnit.us)
                    centerTime /= 1000 * 1000.0;
                else if (type == TimeUnit.ms)
                    centerTime /= 1000.0;

                oscilloscopeScreen.SetWindowCenterTime(centerTime);
            }
            else
            {
                MessageBox.Show("请输入一个有效的时间位置！", "错误", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        private void TbrTimeLengthPerCell_Scroll(object sender, EventArgs e)
        {
            // The sender is the track bar itself, whose Value is already bounded by the Maximum
            // set in Load.
            SetTimeLengPerCell(((TrackBar)sender).Value, true);
        }

        /// <summary>
        /// Keeps the stored grade, the label and either the track bar or the screen in step. When
        /// the call comes from the UI, the track bar already holds the value, so only the screen is
        /// told.
        /// </summary>
        private void SetTimeLengPerCell(int timeLengthPerCellGrade, bool isFromUI)
        {
            // The field is stored first, so TimeLengthPerCellGrade reads the new grade while the
            // label and the screen are being updated.
            this.timeLengthPerCellGrade = timeLengthPerCellGrade;
            // The grade string gets an "s" suffix, so the label always reads in seconds.
            LblTimeLengthPerCell.Text = TimePerCellAdjustGrade.Instance.
                    GetDisplayStrOfGrade(timeLengthPerCellGrade) + "s";
            // Setting TrackBar.Value from code does not raise Scroll, so this branch cannot call
            // back into SetTimeLengPerCell.
            if (!isFromUI)
            {
                TbrTimeLengthPerCell.Value = timeLengthPerCellGrade;
            }
            else
            {
                oscilloscopeScreen.SetTimePerCellGrade(timeLengthPerCellGrade);
            }
        }


        private void CbxChSelector_CheckedChanged(object sender, EventArgs e)
        {
            // Tags are 1-based channel numbers ("1".."6"), while channelSelectedMap is 0-based,
            // hence the minus one.
            channelSelectedMap[Int32.Parse(((CheckBox)sender).Tag.ToString()) - 1] = ((CheckBox)sender).Checked;
            // The map is updated before the screen call, so the field and the screen agree even if
            // the screen call throws.
            oscilloscopeScreen.EnableChannel(Int32.Parse(((CheckBox)sender).Tag.ToString()), ((CheckBox)sender).Checked);
        }
        
        private void RbnVerPosAdjSelector_Click(object sender, EventArgs e)
        {
            // The radio button Tag carries the 1-based channel number.
            verPosAdjustChannelSN = Int32.Parse(((RadioButton)sender).Tag.ToString());
            oscilloscopeScreen.SetVerPosAdjustChannelSN(verPosAdjustChannelSN);
        }

        private void ChannelControl_ChannelPropertyChanged(int channelSN, ChannelPropertyChangedEventArgs e)
        {
            // Each cast unboxes NewValue, so the boxed type must match exactly; for example, a
            // line width boxed as double rather than float would throw InvalidCastException.
            switch (e.ChangedProperty)
            {
                case ChannelProperty.ChannelLineColor:   //更换颜色
                    oscilloscopeScreen.SetChannelColor(channelSN, (Color)e.NewValue);
                    break;
                case ChannelProperty.ChannelLineWidth:     //改线条宽度
                    oscilloscopeScreen.SetChannelLineWidth(channelSN, (float)e.NewValue);
                    break;
                case ChannelProperty.ChannelValuePerCell:   //改纵轴调整因子
                    oscilloscopeScreen.SetChannelValuePerCellGrade(channelSN, (int)e.NewValue); 
                    break;
                case ChannelProperty.ChannelVerPos:
                    //设置每个通道纵轴的偏移值，实际并未在该类中实现
                    break;
                case ChannelProperty.ChannelBitMask:  //位显示掩码
                    oscilloscopeScreen.SetChannelBitMask(channelSN, (UInt16)e.NewValue);  
                    break;
            }
        }

        //oscilloscopeScreen中某通道属性改变后，同步到对应的ChannelControl
        private void oscilloscopeScreen_ChannelPropertyChanged(int channelSN, ChannelPropertyChangedEventArgs e)
        {
            // Only a vertical position change from the screen is copied back to a ChannelControl;
            // the other properties fall through with no effect.
            switch (e.ChangedProperty)
            {
                case ChannelProperty.ChannelLineColor:
                   break;
                case ChannelProperty.ChannelLineWidth:
                    break;
                case ChannelProperty.ChannelValuePerCell:
                    break;
                case ChannelProperty.ChannelVerPos:    
                    // A linear search over the six ChannelControls; if no ChannelSN matches,
                    // nothing is changed.
                    foreach (Control contrl in flowLayoutPanel.Controls)  //找到channelcontrol通道位置
                    {
                        ChannelControl chCtrl = (ChannelControl)contrl;
                        if (chCtrl.ChannelSN == channelSN)   //设置其通道位置
                        {
                            // This break leaves the foreach once the channel is found. The break
                            // below leaves the switch.
                            chCtrl.VerPos = (double)e.NewValue;
                            break;
                        }
                    }
                    break;
            }
        }

        /*
         * 设置显示的通道数据源
         */
        public void SetChannelBuffer(Dictionary<int, IChannelBuffer> channellist)
        {
            // Thrown with no parameter name; no buffer is replaced or sent when the argument is
            // null.
            if (channellist == null)
            {
                throw new ArgumentNullException();
            }

            // Only keys already present (1..6) are taken. For example, {2: b, 9: c} replaces
            // channel 2 with b, ignores 9, and then all six buffers are sent.
            foreach (int channelSN in channellist.Keys)
            {
                // The replaced buffer is not disposed here: the screen's buffer manager disposes
                // it under its lock when the new one takes its slot below, so the acquisition
                // thread never adds into a disposed buffer.
                if (managedChannelbuffer.ContainsKey(channelSN))
                {
                    managedChannelbuffer[channelSN] = channellist[channelSN];
                }
            }

            // Every managed channel is pushed to the screen, not only the replaced ones. An empty
            // dictionary therefore just re-sends the current buffers.
            foreach (int channelSN in managedChannelbuffer.Keys)
            {
                oscilloscopeScreen.SetChannelBuffer(channelSN, managedChannelbuffer[channelSN]);
            }
        }

        //清除界面数据
        public void ClearChannelBuffer()
        {
            // A fresh empty buffer per channel replaces each one in use. Through SetChannelBuffer,
            // the old buffers are disposed.
            Dictionary<int, IChannelBuffer> emptyChannelBuffer = new Dictionary<int, IChannelBuffer>();

            // Keys 1..6 match every managed key, so every channel's buffer is replaced and then
            // sent to the screen.
            for (int i = 1; i <= CHANNEL_COUNT; ++i)
            {
                emptyChannelBuffer.Add(i, ChannelBufferFactory.EmptyChannelBuffer());
            }

            SetChannelBuffer(emptyChannelBuffer);
        }

        //设置时间
        public void SetWindowCenterTime(double centerTime)
        {
            // Takes the value as is, with no range check or unit conversion; btnTimeLocSet_Click
            // passes seconds to the same screen method.
            oscilloscopeScreen.SetWindowCenterTime(centerTime);
        }

        public void StartRefresh()
        {
            // Only forwards to the screen; this control keeps no flag of its own for whether
            // refreshing is running.
            oscilloscopeScreen.StartRefreshData();
        }

        public void StopRefresh()
        {
            oscilloscopeScreen.StopRefreshData();
        }

        /// <summary>
        /// The frame goes straight to the screen's buffer manager.
        /// </summary>
        public void AddSampleData(Int16?[] frameData)
        {
            // The manager is fetched from the screen on every call, and this method adds no check
            // of its own on the frame array.
            oscilloscopeScreen.GetChannelBufferManager().AddChannelData(frameData);
        }

        /// <summary>
        /// The components container is only disposed when disposing is true. Child controls are
        /// disposed by the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the screen fills the left 430 pixels, while panel1 (time, channel,
        /// freeze and cursor controls) and flowLayoutPanel (the ChannelControls) sit on the right.
        /// The checkbox and radio Tags "1".."6" and the cursor combo item order set here are what
        /// the handlers parse and map, so editing them changes behavior, not only appearance.
        /// LblTimeLengthPerCell's "1000" is only a placeholder that Load overwrites.
        /// </summary>
        private void InitializeComponent()
        {
            this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.LblTimeLengthPerCell = new System.Windows.Forms.Label();
            this.TbrTimeLengthPerCell = new System.Windows.Forms.TrackBar();
            this.CbxChSelector01 = new System.Windows.Forms.CheckBox();
            this.CbxChSelector02 = new System.Windows.Forms.CheckBox();
            this.CbxChSelector03 = new System.Windows.Forms.CheckBox();
            this.CbxChSelector04 = new System.Windows.Forms.CheckBox();
            this.RbnVerPosAdjSelector01 = new System.Windows.Forms.RadioButton();
            this.RbnVerPosAdjSelector02 = new System.Windows.Forms.RadioButton();
            this.RbnVerPosAdjSelector03 = new System.Windows.Forms.RadioButton();
            this.RbnVerPosAdjSelector04 = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.cbxCursorY = new System.Windows.Forms.ComboBox();
            this.cbxCursorX = new System.Windows.Forms.ComboBox();
            this.cbxCursors = new System.Windows.Forms.CheckBox();
            this.CbxVerticalMoveFreeze = new System.Windows.Forms.CheckBox();
            this.CbxHorizontalMoveFreeze = new System.Windows.Forms.CheckBox();
            this.RbnVerPosAdjSelector05 = new System.Windows.Forms.RadioButton();
            this.RbnVerPosAdjSelector06 = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbxTimeType = new System.Windows.Forms.ComboBox();
            this.btnTimeLocSet = new System.Windows.Forms.Button();
            this.tbxWindowCenterTime = new System.Windows.Forms.TextBox();
            this.CbxChSelector05 = new System.Windows.Forms.CheckBox();
            this.CbxChSelector06 = new System.Windows.Forms.CheckBox();
            this.oscilloscopeScreen = new Oscilloscope.Screen.OscilloscopeScreen();
            ((System.ComponentModel.ISupportInitialize)(this.TbrTimeLengthPerCell)).BeginInit();
            this.panel1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel
            // 
            this.flowLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanel.AutoScroll = true;
            this.flowLayoutPanel.Location = new System.Drawing.Point(433, 291);
            this.flowLayoutPanel.Name = "flowLayoutPanel";
            this.flowLayoutPanel.Size = new System.Drawing.Size(234, 148);
            this.flowLayoutPanel.TabIndex = 0;
            // 
            // LblTimeLengthPerCell
            // 
            this.LblTimeLengthPerCell.BackColor = System.Drawing.SystemColors.Control;
            this.LblTimeLengthPerCell.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.LblTimeLengthPerCell.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.LblTimeLengthPerCell.Location = new System.Drawing.Point(163, 20);
            this.LblTimeLengthPerCell.Name = "LblTimeLengthPerCell";
            this.LblTimeLengthPerCell.Size = new System.Drawing.Size(60, 45);
            this.LblTimeLengthPerCell.TabIndex = 11;
            this.LblTimeLengthPerCell.Text = "1000";
            this.LblTimeLengthPerCell.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TbrTimeLengthPerCell
            // 
            this.TbrTimeLengthPerCell.Location = new System.Drawing.Point(3, 20);
            this.TbrTimeLengthPerCell.Maximum = 20;
            this.TbrTimeLengthPerCell.Name = "TbrTimeLengthPerCell";
            this.TbrTimeLengthPerCell.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.TbrTimeLengthPerCell.Size = new System.Drawing.Size(154, 45);
            this.TbrTimeLengthPerCell.TabIndex = 9;
            this.TbrTimeLengthPerCell.TickStyle = System.Windows.Forms.TickStyle.Both;
            // 
            // CbxChSelector01
            // 
            this.CbxChSelector01.AutoSize = true;
            this.CbxChSelector01.Location = new System.Drawing.Point(12, 71);
            this.CbxChSelector01.Name = "CbxChSelector01";
            this.CbxChSelector01.Size = new System.Drawing.Size(42, 16);
            this.CbxChSelector01.TabIndex = 12;
            this.CbxChSelector01.Tag = "1";
            this.CbxChSelector01.Text = "CH1";
            this.CbxChSelector01.UseVisualStyleBackColor = true;
            // 
            // CbxChSelector02
            // 
            this.CbxChSelector02.AutoSize = true;
            this.CbxChSelector02.Location = new System.Drawing.Point(68, 71);
            this.CbxChSelector02.Name = "CbxChSelector02";
            this.CbxChSelector02.Size = new System.Drawing.Size(42, 16);
            this.CbxChSelector02.TabIndex = 12;
            this.CbxChSelector02.Tag = "2";
            this.CbxChSelector02.Text = "CH2";
            this.CbxChSelector02.UseVisualStyleBackColor = true;
            // 
            // CbxChSelector03
            // 
            this.CbxChSelector03.AutoSize = true;
            this.CbxChSelector03.Location = new System.Drawing.Point(124, 71);
            this.CbxChSelector03.Name = "CbxChSelector03";
            this.CbxChSelector03.Size = new System.Drawing.Size(42, 16);
            this.CbxChSelector03.TabIndex = 12;
            this.CbxChSelector03.Tag = "3";
            this.CbxChSelector03.Text = "CH3";
            this.CbxChSelector03.UseVisualStyleBackColor = true;
            // 
            // CbxChSelector04
            // 
            this.CbxChSelector04.AutoSize = true;
            this.CbxChSelector04.Location = new System.Drawing.Point(180, 71);
            this.CbxChSelector04.Name = "CbxChSelector04";
            this.CbxChSelector04.Size = new System.Drawing.Size(42, 16);
            this.CbxChSelector04.TabIndex = 12;
            this.CbxChSelector04.Tag = "4";
            this.CbxChSelector04.Text = "CH4";
            this.CbxChSelector04.UseVisualStyleBackColor = true;
            // 
            // RbnVerPosAdjSelector01
            // 
            this.RbnVerPosAdjSelector01.AutoSize = true;
            this.RbnVerPosAdjSelector01.Location = new System.Drawing.Point(12, 20);
            this.RbnVerPosAdjSelector01.Name = "RbnVerPosAdjSelector01";
            this.RbnVerPosAdjSelector01.Size = new System.Drawing.Size(41, 16);
            this.RbnVerPosAdjSelector01.TabIndex = 13;
            this.RbnVerPosAdjSelector01.TabStop = true;
            this.RbnVerPosAdjSelector01.Tag = "1";
            this.RbnVerPosAdjSelector01.Text = "CH1";
            this.RbnVerPosAdjSelector01.UseVisualStyleBackColor = true;
            // 
            // RbnVerPosAdjSelector02
            // 
            this.RbnVerPosAdjSelector02.AutoSize = true;
            this.RbnVerPosAdjSelector02.Location = new System.Drawing.Point(68, 20);
            this.RbnVerPosAdjSelector02.Name = "RbnVerPosAdjSelector02";
            this.RbnVerPosAdjSelector02.Size = new System.Drawing.Size(41, 16);
            this.RbnVerPosAdjSelector02.TabIndex = 13;
            this.RbnVerPosAdjSelector02.TabStop = true;
            this.RbnVerPosAdjSelector02.Tag = "2";
            this.RbnVerPosAdjSelector02.Text = "CH2";
            this.RbnVerPosAdjSelector02.UseVisualStyleBackColor = true;
            // 
            // RbnVerPosAdjSelector03
            // 
            this.RbnVerPosAdjSelector03.AutoSize = true;
            this.RbnVerPosAdjSelector03.Location = new System.Drawing.Point(124, 20);
            this.RbnVerPosAdjSelector03.Name = "RbnVerPosAdjSelector03";
            this.RbnVerPosAdjSelector03.Size = new System.Drawing.Size(41, 16);
            this.RbnVerPosAdjSelector03.TabIndex = 13;
            this.RbnVerPosAdjSelector03.TabStop = true;
            this.RbnVerPosAdjSelector03.Tag = "3";
            this.RbnVerPosAdjSelector03.Text = "CH3";
            this.RbnVerPosAdjSelector03.UseVisualStyleBackColor = true;
            // 
            // RbnVerPosAdjSelector04
            // 
            this.RbnVerPosAdjSelector04.AutoSize = true;
            this.RbnVerPosAdjSelector04.Location = new System.Drawing.Point(180, 20);
            this.RbnVerPosAdjSelector04.Name = "RbnVerPosAdjSelector04";
            this.RbnVerPosAdjSelector04.Size = new System.Drawing.Size(41, 16);
            this.RbnVerPosAdjSelector04.TabIndex = 13;
            this.RbnVerPosAdjSelector04.TabStop = true;
            this.RbnVerPosAdjSelector04.Tag = "4";
            this.RbnVerPosAdjSelector04.Text = "CH4";
            this.RbnVerPosAdjSelector04.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.groupBox2);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Location = new System.Drawing.Point(433, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(234, 287);
            this.panel1.TabIndex = 15;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.cbxCursorY);
            this.groupBox2.Controls.Add(this.cbxCursorX);
            this.groupBox2.Controls.Add(this.cbxCursors);
            this.groupBox2.Controls.Add(this.CbxVerticalMoveFreeze);
            this.groupBox2.Controls.Add(this.CbxHorizontalMoveFreeze);
            this.groupBox2.Controls.Add(this.RbnVerPosAdjSelector05);
            this.groupBox2.Controls.Add(this.RbnVerPosAdjSelector01);
            this.groupBox2.Controls.Add(this.RbnVerPosAdjSelector06);
            this.groupBox2.Controls.Add(this.RbnVerPosAdjSelector02);
            this.groupBox2.Controls.Add(this.RbnVerPosAdjSelector04);
            this.groupBox2.Controls.Add(this.RbnVerPosAdjSelector03);
            this.groupBox2.Location = new System.Drawing.Point(3, 150);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(228, 132);
            this.groupBox2.TabIndex = 17;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "控制和测量选取";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(122, 108);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(35, 12);
            this.label2.TabIndex = 18;
            this.label2.Text = "Y移动";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 108);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 12);
            this.label1.TabIndex = 18;
            this.label1.Text = "X移动";
            // 
            // cbxCursorY
            // 
            this.cbxCursorY.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxCursorY.FormattingEnabled = true;
            this.cbxCursorY.Items.AddRange(new object[] {
            "None",
            "Y1",
            "Y2",
            "Y1/Y2"});
            this.cbxCursorY.Location = new System.Drawing.Point(163, 105);
            this.cbxCursorY.Name = "cbxCursorY";
            this.cbxCursorY.Size = new System.Drawing.Size(58, 20);
            this.cbxCursorY.TabIndex = 17;
            // 
            // cbxCursorX
            // 
            this.cbxCursorX.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxCursorX.FormattingEnabled = true;
            this.cbxCursorX.Items.AddRange(new object[] {
            "None",
            "X1",
            "X2",
            "X1/X2"});
            this.cbxCursorX.Location = new System.Drawing.Point(53, 105);
            this.cbxCursorX.Name = "cbxCursorX";
            this.cbxCursorX.Size = new System.Drawing.Size(58, 20);
            this.cbxCursorX.TabIndex = 17;
            // 
            // cbxCursors
            // 
            this.cbxCursors.AutoSize = true;
            this.cbxCursors.Location = new System.Drawing.Point(12, 85);
            this.cbxCursors.Name = "cbxCursors";
            this.cbxCursors.Size = new System.Drawing.Size(90, 16);
            this.cbxCursors.TabIndex = 16;
            this.cbxCursors.Text = "Cursors使能";
            this.cbxCursors.UseVisualStyleBackColor = true;
            // 
            // CbxVerticalMoveFreeze
            // 
            this.CbxVerticalMoveFreeze.AutoSize = true;
            this.CbxVerticalMoveFreeze.Location = new System.Drawing.Point(124, 63);
            this.CbxVerticalMoveFreeze.Name = "CbxVerticalMoveFreeze";
            this.CbxVerticalMoveFreeze.Size = new System.Drawing.Size(96, 16);
            this.CbxVerticalMoveFreeze.TabIndex = 15;
            this.CbxVerticalMoveFreeze.Text = "纵向移动锁定";
            this.CbxVerticalMoveFreeze.UseVisualStyleBackColor = true;
            // 
            // CbxHorizontalMoveFreeze
            // 
            this.CbxHorizontalMoveFreeze.AutoSize = true;
            this.CbxHorizontalMoveFreeze.Location = new System.Drawing.Point(12, 63);
            this.CbxHorizontalMoveFreeze.Name = "CbxHorizontalMoveFreeze";
            this.CbxHorizontalMoveFreeze.Size = new System.Drawing.Size(96, 16);
            this.CbxHorizontalMoveFreeze.TabIndex = 14;
            this.CbxHorizontalMoveFreeze.Text = "横向移动锁定";
            this.CbxHorizontalMoveFreeze.UseVisualStyleBackColor = true;
            // 
            // RbnVerPosAdjSelector05
            // 
            this.RbnVerPosAdjSelector05.AutoSize = true;
            this.RbnVerPosAdjSelector05.Location = new System.Drawing.Point(12, 41);
            this.RbnVerPosAdjSelector05.Name = "RbnVerPosAdjSelector05";
            this.RbnVerPosAdjSelector05.Size = new System.Drawing.Size(41, 16);
            this.RbnVerPosAdjSelector05.TabIndex = 13;
            this.RbnVerPosAdjSelector05.TabStop = true;
            this.RbnVerPosAdjSelector05.Tag = "5";
            this.RbnVerPosAdjSelector05.Text = "CH5";
            this.RbnVerPosAdjSelector05.UseVisualStyleBackColor = true;
            // 
            // RbnVerPosAdjSelector06
            // 
            this.RbnVerPosAdjSelector06.AutoSize = true;
            this.RbnVerPosAdjSelector06.Location = new System.Drawing.Point(68, 41);
            this.RbnVerPosAdjSelector06.Name = "RbnVerPosAdjSelector06";
            this.RbnVerPosAdjSelector06.Size = new System.Drawing.Size(41, 16);
            this.RbnVerPosAdjSelector06.TabIndex = 13;
            this.RbnVerPosAdjSelector06.TabStop = true;
            this.RbnVerPosAdjSelector06.Tag = "6";
            this.RbnVerPosAdjSelector06.Text = "CH6";
            this.RbnVerPosAdjSelector06.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbxTimeType);
            this.groupBox1.Controls.Add(this.btnTimeLocSet);
            this.groupBox1.Controls.Add(this.tbxWindowCenterTime);
            this.groupBox1.Controls.Add(this.TbrTimeLengthPerCell);
            this.groupBox1.Controls.Add(this.CbxChSelector04);
            this.groupBox1.Controls.Add(this.LblTimeLengthPerCell);
            this.groupBox1.Controls.Add(this.CbxChSelector03);
            this.groupBox1.Controls.Add(this.CbxChSelector05);
            this.groupBox1.Controls.Add(this.CbxChSelector06);
            this.groupBox1.Controls.Add(this.CbxChSelector01);
            this.groupBox1.Controls.Add(this.CbxChSelector02);
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(228, 141);
            this.groupBox1.TabIndex = 16;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "时间控制和通道选取";
            // 
            // cbxTimeType
            // 
            this.cbxTimeType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxTimeType.FormattingEnabled = true;
            this.cbxTimeType.Location = new System.Drawing.Point(163, 111);
            this.cbxTimeType.Name = "cbxTimeType";
            this.cbxTimeType.Size = new System.Drawing.Size(58, 20);
            this.cbxTimeType.TabIndex = 15;
            // 
            // btnTimeLocSet
            // 
            this.btnTimeLocSet.Location = new System.Drawing.Point(12, 111);
            this.btnTimeLocSet.Name = "btnTimeLocSet";
            this.btnTimeLocSet.Size = new System.Drawing.Size(52, 21);
            this.btnTimeLocSet.TabIndex = 14;
            this.btnTimeLocSet.Text = "移动至";
            this.btnTimeLocSet.UseVisualStyleBackColor = true;
            // 
            // tbxWindowCenterTime
            // 
            this.tbxWindowCenterTime.Location = new System.Drawing.Point(70, 111);
            this.tbxWindowCenterTime.Name = "tbxWindowCenterTime";
            this.tbxWindowCenterTime.Size = new System.Drawing.Size(87, 21);
            this.tbxWindowCenterTime.TabIndex = 13;
            // 
            // CbxChSelector05
            // 
            this.CbxChSelector05.AutoSize = true;
            this.CbxChSelector05.Location = new System.Drawing.Point(12, 89);
            this.CbxChSelector05.Name = "CbxChSelector05";
            this.CbxChSelector05.Size = new System.Drawing.Size(42, 16);
            this.CbxChSelector05.TabIndex = 12;
            this.CbxChSelector05.Tag = "5";
            this.CbxChSelector05.Text = "CH5";
            this.CbxChSelector05.UseVisualStyleBackColor = true;
            // 
            // CbxChSelector06
            // 
            this.CbxChSelector06.AutoSize = true;
            this.CbxChSelector06.Location = new System.Drawing.Point(68, 89);
            this.CbxChSelector06.Name = "CbxChSelector06";
            this.CbxChSelector06.Size = new System.Drawing.Size(42, 16);
            this.CbxChSelector06.TabIndex = 12;
            this.CbxChSelector06.Tag = "6";
            this.CbxChSelector06.Text = "CH6";
            this.CbxChSelector06.UseVisualStyleBackColor = true;
            // 
            // oscilloscopeScreen
            // 
            this.oscilloscopeScreen.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.oscilloscopeScreen.BackColor = System.Drawing.Color.Black;
            this.oscilloscopeScreen.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.oscilloscopeScreen.Location = new System.Drawing.Point(0, 0);
            this.oscilloscopeScreen.Margin = new System.Windows.Forms.Padding(0);
            this.oscilloscopeScreen.Name = "oscilloscopeScreen";
            this.oscilloscopeScreen.Size = new System.Drawing.Size(430, 442);
            this.oscilloscopeScreen.TabIndex = 14;
            // 
            // OscilloscopeControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.oscilloscopeScreen);
            this.Controls.Add(this.flowLayoutPanel);
            this.Name = "OscilloscopeControl";
            this.Size = new System.Drawing.Size(667, 442);
            this.Load += new System.EventHandler(this.OscilloscopeControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.TbrTimeLengthPerCell)).EndInit();
            this.panel1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Stays null unless something assigns it, which is why Dispose checks it before disposing.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel;
        private System.Windows.Forms.Label LblTimeLengthPerCell;
        private System.Windows.Forms.TrackBar TbrTimeLengthPerCell;
        private System.Windows.Forms.CheckBox CbxChSelector01;
        private System.Windows.Forms.CheckBox CbxChSelector02;
        private System.Windows.Forms.CheckBox CbxChSelector03;
        private System.Windows.Forms.CheckBox CbxChSelector04;
        private System.Windows.Forms.RadioButton RbnVerPosAdjSelector01;
        private System.Windows.Forms.RadioButton RbnVerPosAdjSelector02;
        private System.Windows.Forms.RadioButton RbnVerPosAdjSelector03;
        private System.Windows.Forms.RadioButton RbnVerPosAdjSelector04;
        /// <summary>
        /// Created in InitializeComponent, so every handler and public method can call it once the
        /// constructor has returned.
        /// </summary>
        private Oscilloscope.Screen.OscilloscopeScreen oscilloscopeScreen;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button btnTimeLocSet;
        private System.Windows.Forms.TextBox tbxWindowCenterTime;
        private System.Windows.Forms.ComboBox cbxTimeType;
        private System.Windows.Forms.CheckBox CbxVerticalMoveFreeze;
        private System.Windows.Forms.CheckBox CbxHorizontalMoveFreeze;
        private System.Windows.Forms.CheckBox CbxChSelector05;
        private System.Windows.Forms.CheckBox CbxChSelector06;
        private System.Windows.Forms.RadioButton RbnVerPosAdjSelector05;
        private System.Windows.Forms.RadioButton RbnVerPosAdjSelector06;
        private System.Windows.Forms.CheckBox cbxCursors;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbxCursorX;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbxCursorY;
    }
}
