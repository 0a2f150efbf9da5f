/*
 * A settings panel for one oscilloscope channel, with controls for wave colour, line width,
 * value-per-cell grade, vertical position and a 16-bit mask. The constructor only stores the
 * initial values. The Load handler then pushes each value into its control through the Set*
 * methods with fromUI false. Later user actions call the same setters with fromUI true, and these
 * raise ChannelPropertyChanged tagged with the channel number. Consts supplies the defaults used
 * by the parameterless constructor, plus a read-only colour list.
 */
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;

// log4net related namespaces
using log4net;
using log4net.Config;
using Oscilloscope.Channel;
using Oscilloscope.Util;
using Oscilloscope.Adjust;

namespace Selvatec.VirtualOscilloscope
{
	/// <summary>
	/// 通道设置面板
	/// </summary>
	public partial class ChannelControl : UserControl
	{
		//======================= 线宽
		static Dictionary<float, int> lineWidthComboIndexMap = new Dictionary<float, int>();
		/// <summary>
		/// Maps each offered line width to its combo index: width 2 is index 0, 3 is 1 and 4 is 2.
		/// The constructor fills the combo from these keys, and SetLineWidth looks up the index
		/// here.
		/// </summary>
		static ChannelControl() {
			lineWidthComboIndexMap.Add(2, 0);
			lineWidthComboIndexMap.Add(3, 1);
			lineWidthComboIndexMap.Add(4, 2);
		}

		int channelSN;
		Color lineColor;
		float lineWidth;
		string signalName;

		int valuePerCellGrade;

		ushort bitMask;
		double verPos;

		public event ChannelPropertyChangedEventHandler ChannelPropertyChanged;

		/// <summary>
		/// Get“顺序号”
		/// 
		/// 注意：这里只提供GET访问方法。不提供SET访问方法。
		/// </summary>
		public int ChannelSN {
			get { return channelSN; }
		}

		/// <summary>
		/// Get“线的颜色”
		/// </summary>
		public Color LineColor {
			get { return lineColor; }
		}

		/// <summary>
		/// Get“线的宽度”
		/// </summary>
		public float LineWidth {
			get { return lineWidth; }
		}

		/// <summary>
		/// Set“信号名字”
		/// </summary>
		public string SignalName {
			// Only stores the name; LblSignalName picks it up in the Load handler.
			set { signalName = value; }
		}

		/// <summary>
		/// Get“值/格等级”
		/// </summary>
		public int ValuePerCellGrade {
			get { return valuePerCellGrade; }
		}

		/// <summary>
		/// Get“16bit按位显示”
		/// </summary>
		public ushort BitMask {
			get { return bitMask; }
		}

		/// <summary>
		/// 垂直位置
		/// Model -> View
		/// </summary>
		public double VerPos {
			get { return verPos; }
			// Updates the field and LblVerPos but raises no ChannelPropertyChanged, because this
			// value flows from the model to the view only.
			set { SetVerPos(value); }
		}

		public ChannelControl()
			: this(Consts.DEFAULT_CHANNEL_SN, Consts.DEFAULT_WAVE_LINE_COLOR, Consts.DEFAULT_WAVE_LINE_WIDTH, Consts.DEFAULT_SIAGNAL_NAME, Consts.DEFAULT_VALUE_PER_CELL_GRADE, Consts.DEFAULT_VERTICAL_POSITION, Consts.DEFAULT_BIT_MASK)
		{
		}

		public ChannelControl(int channelSN, Color lineColor, float lineWidth, string signalName, int valuePerCellGrade, double verPos, ushort bitMask)
		{
			InitializeComponent();
            // Replaces the designer's maximum of 20, so valid grades run from 0 to GradeCount - 1;
            // SetValuePerCellGrade assigns TrackBar.Value, which throws outside this range.
            TbrValuePerCell.Maximum = ValuePerCellAdjustGrade.Instance.GradeCount - 1;
			foreach (float key in lineWidthComboIndexMap.Keys) {
				float linewidthOption = key;
				CbxLineWidth.Items.Add(linewidthOption.ToString());
			}

			// These values are only stored here; the controls show them once ChannelControl_Load
			// runs.
			this.channelSN = channelSN;
			this.lineColor = lineColor;
			this.lineWidth = lineWidth;
			this.signalName = signalName;
			this.valuePerCellGrade = valuePerCellGrade;
			this.verPos = verPos;
			this.bitMask = bitMask;

			toolTip.SetToolTip(this.BtnColor, "颜色选择");
			toolTip.SetToolTip(this.CbxLineWidth, "波形线宽选择");
			toolTip.SetToolTip(this.TbrValuePerCell, "值/格 调整");
			toolTip.SetToolTip(this.LblValuePerCell, "当前 值/格");
			toolTip.SetToolTip(this.LblVerPos, "当前垂直位置");
			toolTip.SetToolTip(this.labelBitMask, "复合数字信号位选择");
		}

		/// <summary>
		/// 设置通道序列号
		/// </summary>
		void SetChannelSN(int channelSN)
		{
			this.channelSN = channelSN;
			// The colour button doubles as the channel-number badge.
			BtnColor.Text = channelSN.ToString();
		}

		/// <summary>
		/// 设置线条颜色
		/// 
		/// 当fromUI参数为true时，触发属性修改事件。
		/// </summary>
		void SetLineColor(Color color, bool fromUI)
		{
			lineColor = color;
			this.BtnColor.BackColor = color;

			if (fromUI) {
				NotifyPropertyChanged(ChannelProperty.ChannelLineColor, color);
			}
		}

		/// <summary>
		/// 设置线条宽度
		/// 
		/// 当fromUI参数为true时，触发属性修改事件。
		/// </summary>
		void SetLineWidth(float lineWidth, bool fromUI)
		{
			// With fromUI false, a width missing from lineWidthComboIndexMap, such as the default
			// 1, leaves the combo with no selection.
			this.lineWidth = lineWidth;

			if (fromUI) {
				NotifyPropertyChanged(ChannelProperty.ChannelLineWidth, lineWidth);
			} else {
				int index;
				if (lineWidthComboIndexMap.TryGetValue(lineWidth, out index)) {
					// This selection fires no notification during Load, because the
					// SelectedIndexChanged handler is attached only after SetLineWidth runs there.
					CbxLineWidth.SelectedIndex = index;
				}
			}
		}

		/// <summary>
		/// 设置信号名称
		/// </summary>
		/// <param name="signalName"></param>
		void SetSignalName(string signalName)
		{
			this.signalName = signalName;
			LblSignalName.Text = signalName;
		}

		/// <summary>
		/// 设置值/格等级
		/// 
		/// 当fromUI参数为true时，触发属性修改事件。
		/// </summary>
		void SetValuePerCellGrade(int valuePerCellGrade, bool fromUI)
		{
			this.valuePerCellGrade = valuePerCellGrade;
			LblValuePerCell.Text = ValuePerCellAdjustGrade.Instance.GetDisplayStrOfGrade(valuePerCellGrade);

			if (fromUI) {
				NotifyPropertyChanged(ChannelProperty.ChannelValuePerCell, valuePerCellGrade);
			} else {
				// Setting TrackBar.Value in code does not raise Scroll, so this sync cannot loop
				// back into a fromUI call.
				TbrValuePerCell.Value = valuePerCellGrade;
			}
		}

		/// <summary>
		/// 设置当前复合数字信号显示
		/// </summary>
		void SetBitMask(ushort bitMask, bool fromUI)
		{
			this.bitMask = bitMask;
			// Four hex digits, zero-padded: 0xFFFF shows as "FFFF" and 10 shows as "000A".
			labelBitMask.Text = bitMask.ToString("X4");

			if (fromUI) {
				NotifyPropertyChanged(ChannelProperty.ChannelBitMask, bitMask);
			}
		}

		/// <summary>
		/// 设置垂直位置
		/// </summary>
		void SetVerPos(double verPos)
		{
			this.verPos = verPos;
			this.LblVerPos.Text = InternalUtils.GetDisplayStrOfValue(verPos);
		}

		void BtnColor_Click(object sender, System.EventArgs e)
		{
			ColorDialog dialog = new ColorDialog();
			if (dialog.ShowDialog(this) == DialogResult.OK) {
				SetLineColor(dialog.Color, true);
			}
		}

		void NotifyPropertyChanged(ChannelProperty changedProperty, object newValue)
		{
			if (this.ChannelPropertyChanged != null) {
				// The channel number goes as the first argument, so one handler can serve several
				// panels.
				this.ChannelPropertyChanged(this.ChannelSN, new ChannelPropertyChangedEventArgs(changedProperty, newValue));
			}
		}

		void TbrValuePerCell_Scroll(object sender, System.EventArgs e)
		{
			// Scroll fires only for user moves of the slider, so this always counts as a UI
			// change.
			SetValuePerCellGrade(((TrackBar)sender).Value, true);
		}

		void ChannelControl_Load(object sender, System.EventArgs e)
		{
			// Runs every setter with fromUI false, so the initial state reaches the controls
			// without raising ChannelPropertyChanged.
			SetChannelSN(channelSN);
			SetLineColor(lineColor, false);
			SetLineWidth(lineWidth, false);
			SetSignalName(signalName);
			SetValuePerCellGrade(valuePerCellGrade, false);
			SetVerPos(verPos);
			SetBitMask(bitMask,false);

			// Attached after the initial selection so that the SetLineWidth call above does not
			// report a change.
			CbxLineWidth.SelectedIndexChanged += new System.EventHandler(this.CbxLineWidth_SelectedIndexChanged);
		}

		void CbxLineWidth_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Items were added with float.ToString(), so parsing restores the width; for example
			// "3" becomes 3f.
			SetLineWidth(float.Parse(((ComboBox)sender).SelectedItem.ToString()), true);
		}

		void labelBitMask_Click(object sender, System.EventArgs e)
		{
			// Opens the dialog on the current mask, and the mask changes only if the dialog
			// returns OK.
			BitMaskForm bitMaskForm = new BitMaskForm(bitMask);
			if (bitMaskForm.ShowDialog() == DialogResult.OK) {
				SetBitMask(bitMaskForm.BitMask, true);
			}
		}
	}

	/// <summary>
	/// 本模块常量值定义
	/// </summary>
	class Consts
	{
		public static readonly Color DEFAULT_WAVE_LINE_COLOR;
		public static readonly float DEFAULT_WAVE_LINE_WIDTH;
		public static readonly string DEFAULT_SIAGNAL_NAME;
		public static readonly double DEFAULT_VERTICAL_POSITION;
		public static readonly int DEFAULT_VALUE_PER_CELL_GRADE;
		public static readonly int DEFAULT_CHANNEL_SN;
		public static readonly ushort DEFAULT_BIT_MASK;

		/// <summary>
		/// Holds 11 colours; the capacity of 10 is only an initial size and the list grows past it.
		/// </summary>
		static readonly List<Color> colors;

		static Consts()
		{
			DEFAULT_WAVE_LINE_COLOR = Color.Red;
			DEFAULT_WAVE_LINE_WIDTH = 1;
			DEFAULT_SIAGNAL_NAME = "signal name";
			DEFAULT_VERTICAL_POSITION = 0;
			DEFAULT_VALUE_PER_CELL_GRADE = 0;
			DEFAULT_CHANNEL_SN = 0;
			DEFAULT_BIT_MASK = 0xFFFF;

			colors = new List<Color>(10);
			colors.Add(Color.Yellow);
			colors.Add(Color.SkyBlue);
			colors.Add(Color.Pink);
			colors.Add(Color.LightGreen);
			colors.Add(Color.Cyan);
			colors.Add(Color.Blue);
			colors.Add(Color.Purple);
			colors.Add(Color.LightCoral);
			colors.Add(Color.LightGreen);
			colors.Add(Color.LightPink);
			colors.Add(Color.White);
		}
		/// <summary>
		/// The private constructor means no instances; all members are static.
		/// </summary>
		Consts()
		{
		}

		public static IList<Color> COLOR_SEQUENCE
		{
			get {
				// Returns a read-only wrapper, so callers cannot change the shared list through
				// it.
				return colors.AsReadOnly();
			}
		}
	}
}
