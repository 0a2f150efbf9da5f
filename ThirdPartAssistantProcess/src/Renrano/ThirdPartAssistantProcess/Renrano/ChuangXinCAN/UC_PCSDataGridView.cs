// The CAN pages of the assistant: UC_PCSDataGridView (the BMS CAN data panel: the signals of the
// selected device's protocol file, decoded from the frames every CAN network receives), UC_CANMainForm
// (the CAN protocol page: the frames received, each with its decoded signals) and
// UC_CustomVisualParameterDatagridview (which signals a data panel shows, saved as a style file under
// CANHelper.CANConfigStyleDirectory). Missing from the first commit; written from their callers
// (Frm_MainForm, FrmConfig) and CANHelper/MessageAnalyse, which do the parsing and bit work.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Renrano.CANBasic.Models;
using Renrano.CANBasic.UC;
using Renrano.DuiHelpers;
using Renrano.ChuangXinCAN;
using Renrano.Shinebus.UI;
using Renrano.ThirdPartAssistantProcess.Renrano.ChuangXinCAN;
using Renrano.ThirdPartAssistantProcess.UI;

// In the namespace their callers (the main program's views too) name.
namespace Renrano.ThirdPartAssistantProcess.Renrano.ChuangXinCAN
{
    /// <summary>
    /// Loads the signal definitions once at construction. It then decodes every frame raised on
    /// UC_CANBase.OnFrameReceived whose ID has signals, and repaints the grid.
    /// </summary>
    public class UC_PCSDataGridView : UserControl
    {
        private readonly BindingList<VM_CANFrameDefaultModels> signals;
        private readonly DataGridViewAutoFitColumnHeader grid = new DataGridViewAutoFitColumnHeader { ReadOnly = true };
        /// <summary>
        /// Signals grouped by their 29-bit numeric ID, so one received frame updates every signal
        /// it carries with a single lookup.
        /// </summary>
        private readonly Dictionary<uint, List<VM_CANFrameDefaultModels>> byId;

        /// <summary>
        /// styleName: CANHelper.BMSUserControlName or PCSUserControlName, the folder of the style
        /// (the signals shown) chosen in FrmConfig.
        /// </summary>
        public UC_PCSDataGridView(string styleName)
        {
            List<VM_CANFrameDefaultModels> all = File.Exists(CANHelper.CANConfigName) ? CANHelper.ParseInput(CANHelper.CANConfigName) : new List<VM_CANFrameDefaultModels>();
            // A null style means no style is chosen or its file is gone, and then every signal is
            // shown.
            List<string> shown = UC_CustomVisualParameterDatagridview.LoadStyle(styleName, StyleOf(styleName));
            if (shown != null)
                all = all.Where(o => shown.Contains(o.VariableName)).ToList();
            signals = new BindingList<VM_CANFrameDefaultModels>(all);
            // IDs that fail to parse all become 0 and share one group.
            byId = all.GroupBy(o => ParseId(o.ID)).ToDictionary(g => g.Key, g => g.ToList());
            grid.AutoGenerateColumns = false;
            foreach (string name in new[] { "ID", "VariableName", "LongName", "Value", "Unit" })
                grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = name, HeaderText = name, Name = name });
            grid.DataSource = signals;
            Controls.Add(grid);
            // The event is static, so it holds this control until Dispose removes the handler.
            UC_CANBase.OnFrameReceived += OnFrame;
        }

        private static string StyleOf(string styleName)
        {
            // Without loaded configuration there is no style name, which makes LoadStyle return
            // null and shows all signals.
            if (FrmConfig.SysteminfoModels == null)
                return null;
            return styleName == CANHelper.PCSUserControlName ? FrmConfig.SysteminfoModels.CANVisualParameterStylePCS : FrmConfig.SysteminfoModels.CANVisualParameterStyleBMS;
        }

        /// <summary>
        /// Trailing h or H is trimmed, then the text is read as hex and masked to 29 bits. For
        /// example, "18FF50E5h" gives 0x18FF50E5. Text that does not parse, including a 0x prefix,
        /// gives 0.
        /// </summary>
        internal static uint ParseId(string id)
        {
            uint.TryParse((id ?? "").TrimEnd('h', 'H'), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint value);
            return value & 0x1FFFFFFF;
        }

        /// <summary>
        /// Runs on whatever thread raises the event. Signal values are written there, and only the
        /// repaint is marshalled to the UI thread.
        /// </summary>
        private void OnFrame(UC_CANBase network, MessageStatus message)
        {
            if (!byId.TryGetValue(message.ID, out var list))
                return;
            foreach (var signal in list)
                signal.Value = Decode(signal, message.Data);
            if (IsHandleCreated)
                BeginInvoke((Action)(() => { grid.Refresh(); grid.AutoResizeColumns(); }));
        }

        /// <summary>
        /// The value of a signal in a frame's data: its raw bits (MessageAnalyse, Intel or
        /// Motorola), sign-extended for signed types, times its factor plus its offset; text for
        /// string signals.
        /// </summary>
        public static string Decode(VM_CANFrameDefaultModels signal, byte[] data)
        {
            // The frame bytes are spread into bits, and the signal's start bit, length and byte
            // order select the raw unsigned value.
            ulong raw = MessageAnalyse.getRawValue(MessageAnalyse.dataSpread(data), signal.Startbit, signal.Length, (byte)signal.DataFormat);
            string type = (signal.DataType ?? "").ToLowerInvariant();
            if (type == "string")
            {
                // String signals are filled in by CANHelper.getStrings on the signal's data model,
                // and the resulting Value is returned without factor or offset.
                CANHelper.getStrings(signal._DataModel, raw);
                return signal.Value;
            }
            double value;
            // Float and double apply only at exactly 32 and 64 bits, reinterpreting the raw bits.
            // Other lengths with those types fall through to the unsigned value.
            if (type == "float" && signal.Length == 32)
                value = BitConverter.ToSingle(BitConverter.GetBytes((uint)raw), 0);
            else if (type == "double" && signal.Length == 64)
                value = BitConverter.Int64BitsToDouble((long)raw);
            else if ((type == "signed" || type == "sigend") && signal.Length < 64 && (raw >> (signal.Length - 1) & 1) == 1)
                value = (long)raw - (1L << signal.Length);
            else
                value = raw;
            // Scaled as value × MultiplyingPower + Offset with invariant formatting. For example,
            // −16 with factor 0.5 and offset 0 gives "-8".
            return (value * signal.MultiplyingPower + signal.Offset).ToString(CultureInfo.InvariantCulture);
        }

        protected override void Dispose(bool disposing)
        {
            // Removes the static event handler so a disposed panel stops decoding frames and can
            // be collected.
            if (disposing)
                UC_CANBase.OnFrameReceived -= OnFrame;
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Shows one grid row per received ID, with the network, last data, a frame count and the
    /// decoded signal text. Both constructors share the same setup.
    /// </summary>
    public class UC_CANMainForm : BaseUI
    {
        private readonly DataGridViewAutoFitColumnHeader grid = new DataGridViewAutoFitColumnHeader { ReadOnly = true };
        private readonly Dictionary<uint, List<VM_CANFrameDefaultModels>> byId;
        /// <summary>
        /// Grid rows by frame ID. Read and written only inside BeginInvoke, so only on the UI
        /// thread.
        /// </summary>
        private readonly Dictionary<uint, DataGridViewRow> rows = new Dictionary<uint, DataGridViewRow>();

        public UC_CANMainForm()
        {
            byId = Build();
        }

        /// <summary>The main program's views are built with its Device (ShinebusHelperMainUI), as every BaseUI screen.</summary>
        public UC_CANMainForm(ShineBus.SerialPortHelper.Device device) : base(device)
        {
            byId = Build();
        }

        /// <summary>
        /// Returns the lookup rather than assigning it, because the readonly field can only be set
        /// in a constructor. It also adds the columns and subscribes to the frame event.
        /// </summary>
        private Dictionary<uint, List<VM_CANFrameDefaultModels>> Build()
        {
            var all = File.Exists(CANHelper.CANConfigName) ? CANHelper.ParseInput(CANHelper.CANConfigName) : new List<VM_CANFrameDefaultModels>();
            grid.Columns.Add("Network", "网络");
            grid.Columns.Add("ID", "ID");
            grid.Columns.Add("Data", "数据");
            grid.Columns.Add("Count", "次数");
            grid.Columns.Add("Signals", "信号");
            Controls.Add(grid);
            UC_CANBase.OnFrameReceived += OnFrame;
            return all.GroupBy(o => UC_PCSDataGridView.ParseId(o.ID)).ToDictionary(g => g.Key, g => g.ToList());
        }

        private void OnFrame(UC_CANBase network, MessageStatus message)
        {
            // Decoding happens on the receiving thread. A frame whose ID has no signals still gets
            // a row, with empty signal text.
            string decoded = byId.TryGetValue(message.ID, out var list)
                ? string.Join("; ", list.Select(o => o.VariableName + "=" + UC_PCSDataGridView.Decode(o, message.Data) + o.Unit)) : "";
            // Frames that arrive before the control has a window handle are dropped, not queued.
            if (!IsHandleCreated)
                return;
            BeginInvoke((Action)(() =>
            {
                if (!rows.TryGetValue(message.ID, out var row))
                {
                    // The first frame of an ID creates its row with count 0. The network name and
                    // ID text come from that first frame and are not updated later.
                    row = grid.Rows[grid.Rows.Add(network.CANNetName, message.IdString, "", 0, "")];
                    rows[message.ID] = row;
                }
                row.Cells["Data"].Value = message.CanFrameData;
                // The cell holds a boxed int from row creation, so the cast and increment count
                // every frame of this ID.
                row.Cells["Count"].Value = (int)row.Cells["Count"].Value + 1;
                row.Cells["Signals"].Value = decoded;
                grid.AutoResizeColumns();
            }));
        }

        protected override void Dispose(bool disposing)
        {
            // Removes the static event handler added in Build.
            if (disposing)
                UC_CANBase.OnFrameReceived -= OnFrame;
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Lists every signal of the protocol file with a Show check box. Saving writes the checked
    /// VariableNames as a JSON list under the chosen PCS or BMS folder, which UC_PCSDataGridView
    /// later reads through LoadStyle.
    /// </summary>
    public class UC_CustomVisualParameterDatagridview : UserControl
    {
        private readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, RowHeadersVisible = false };
        private readonly ComboBox comboBoxDirection = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 120 };
        private readonly TextBox textBoxName = new TextBox { Width = 160 };

        public UC_CustomVisualParameterDatagridview()
        {
            comboBoxDirection.Items.AddRange(new object[] { CANHelper.PCSUserControlName, CANHelper.BMSUserControlName });
            // Index 1 is the BMS folder, so BMS is the default target.
            comboBoxDirection.SelectedIndex = 1;
            grid.Columns.Add(new DataGridViewCheckBoxColumn { Name = "Show", HeaderText = "显示", Width = 50 });
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "VariableName", HeaderText = "VariableName", ReadOnly = true, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "ID", HeaderText = "ID", ReadOnly = true });
            if (File.Exists(CANHelper.CANConfigName))
                foreach (var signal in CANHelper.ParseInput(CANHelper.CANConfigName))
                    grid.Rows.Add(true, signal.VariableName, signal.ID);
            var save = new Button { Text = "保存" };
            save.Click += (s, e) =>
            {
                if (string.IsNullOrWhiteSpace(textBoxName.Text))
                {
                    MessageBox.Show("请输入名称");
                    return;
                }
                // Equals on the boxed cell value treats both null and false as unchecked.
                var names = grid.Rows.Cast<DataGridViewRow>().Where(r => Equals(r.Cells["Show"].Value, true)).Select(r => (string)r.Cells["VariableName"].Value).ToList();
                // The trimmed name becomes the file name, so saving the same name again overwrites
                // that style.
                SaveStyle((string)comboBoxDirection.SelectedItem, textBoxName.Text.Trim(), names);
                MessageBox.Show("保存成功");
            };
            var top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };
            top.Controls.AddRange(new Control[] { comboBoxDirection, new Label { Text = "名称", AutoSize = true }, textBoxName, save });
            Controls.Add(grid);
            Controls.Add(top);
        }

        /// <summary>
        /// Path is CANConfigStyleDirectory/direction/name.json.
        /// </summary>
        private static string StylePath(string direction, string name) => Path.Combine(CANHelper.CANConfigStyleDirectory, direction, name + ".json");

        public static void SaveStyle(string direction, string name, List<string> variableNames)
        {
            // Creates the direction folder first so the first save into it does not fail.
            Directory.CreateDirectory(Path.Combine(CANHelper.CANConfigStyleDirectory, direction));
            DuiHelperFile.SaveFile(DuiHelperJson.ObjectToJson(variableNames), StylePath(direction, name));
        }

        /// <summary>The signals a style shows; null (all) when no style is chosen or it is gone.</summary>
        public static List<string> LoadStyle(string direction, string name)
        {
            // An empty name or a missing file gives null, which callers treat as showing all
            // signals.
            if (string.IsNullOrEmpty(name) || !File.Exists(StylePath(direction, name)))
                return null;
            return DuiHelperJson.JsonToObject<List<string>>(DuiHelperFile.LoadFile(StylePath(direction, name)));
        }
    }
}
