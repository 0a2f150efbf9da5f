/*
 * Loads the shared SystemSetting values into a modal dialog and, on OK, checks each group of
 * inputs and writes it back. The groups are the serial port, the baud rate, the sample frequency,
 * six channel address and signal type pairs, and an optional CSV save target. The constructor
 * builds the controls and then calls InitForm, which calls RefreshPort first so that the saved
 * port can be matched against the current port list. buttonStart_Click runs SetCommParam,
 * SetSampleRate, SetChannelInfo and SetDataSaveToFile in that order, then requires at least one
 * nonzero address before it sets DialogResult to OK. Channel controls are found by composed names
 * through Controls.Find, so the designer names and the keys 1 to 6 must stay in step.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO.Ports;
using Selvatec.Logging;

namespace Selvatec
{
    /// <summary>
    /// Modal settings dialog. OK is set only after every input has been checked and stored in
    /// SystemSetting; Cancel does not undo values already written.
    /// </summary>
    public class DspDataLoadForm : Form
    {

        /// <summary>
        /// Holds the chosen CSV path. It stays null until InitForm loads a saved name or the user
        /// picks a file.
        /// </summary>
        private string dspDataSaveFileName;

        /// <summary>
        /// Callers can read the path picked in this dialog whether the dialog ended with OK or
        /// Cancel.
        /// </summary>
        public string DspDataSaveFileName
        {
            get { return dspDataSaveFileName; }
        }

        /// <summary>
        /// Number of channel rows and the highest channel key. The loops in SetChannelInfo and
        /// buttonStart_Click rely on the designer defining one address box and one type combo for
        /// each key.
        /// </summary>
        private readonly int CHANNEL_COUNT = 6;

        /// <summary>
        /// InitializeComponent must run first because InitForm reads and fills the controls it
        /// creates.
        /// </summary>
        public DspDataLoadForm()
        {
            InitializeComponent();
            InitForm();
        }

        /// <summary>
        /// Copies SystemSetting into the controls. If the saved port is empty or not currently
        /// present, the first listed port is selected; for example, a saved COM7 with only COM3
        /// present selects COM3.
        /// </summary>
        private void InitForm()
        {
            this.RefreshPort();

            if (string.IsNullOrEmpty(SystemSetting.PortName) || !this.comboBoxPort.Items.Contains(SystemSetting.PortName))
            {
                if (this.comboBoxPort.Items.Count > 0)
                {
                    this.comboBoxPort.SelectedIndex = 0;
                }
            }
            else
            {
                this.comboBoxPort.SelectedItem = SystemSetting.PortName;
            }

            // The baud combo is editable, so a saved rate that is not in the list is still shown
            // as typed text instead of being replaced.
            if (SystemSetting.BaudRate != null && this.comboBoxBaudRate.Items.Contains(SystemSetting.BaudRate.Value.ToString()))
            {
                this.comboBoxBaudRate.SelectedItem = SystemSetting.BaudRate.Value.ToString();
            }
            else
            {
                if (SystemSetting.BaudRate != null)
                {
                    this.comboBoxBaudRate.Text = SystemSetting.BaudRate.Value.ToString();
                }
                else
                {
                    if (this.comboBoxBaudRate.Items.Count > 0)
                    {
                        this.comboBoxBaudRate.SelectedIndex = 0;
                    }
                }
            }

            if (SystemSetting.SampleFrenquency != null)
            {
                textBoxSampleFrequency.Text = SystemSetting.SampleFrenquency.Value.ToString();
            }
            else
            {
                // With no saved frequency the box shows "0", which SetSampleRate rejects, so the
                // user has to enter a value of 1 or more.
                textBoxSampleFrequency.Text = "0";
            }

            // The type combos hold enum name strings, so SelectedItem is a name that Enum.Parse in
            // SetChannelInfo turns back into a CurveDataType.
            var signalTypeArray = Enum.GetNames(typeof(CurveDataType));
            this.comboBoxCH1Type.Items.AddRange(signalTypeArray);
            this.comboBoxCH2Type.Items.AddRange(signalTypeArray);
            this.comboBoxCH3Type.Items.AddRange(signalTypeArray);
            this.comboBoxCH4Type.Items.AddRange(signalTypeArray);
            this.comboBoxCH5Type.Items.AddRange(signalTypeArray);
            this.comboBoxCH6Type.Items.AddRange(signalTypeArray);

            // Only keys present in SystemSetting.Channels are loaded. A row with no entry keeps an
            // empty address box and no type selection until the user fills it in.
            foreach (int chKey in SystemSetting.Channels.Keys)
            {
                var ch = SystemSetting.Channels[chKey];
                // Controls.Find searches child controls recursively, so a settings key with no
                // matching control name (anything outside 1 to 6) throws IndexOutOfRangeException
                // at [0].
                var comboTypbox = (ComboBox)this.Controls.Find(string.Format("comboBoxCH{0}Type", chKey.ToString()), true)[0];
                var txbox = (TextBox)this.Controls.Find(string.Format("textBoxCH{0}Addr", chKey.ToString()), true)[0];
                if (ch.Address != null)
                {
                    // "X4" writes at least four upper-case hex digits, e.g. 255 gives "00FF",
                    // which SetChannelInfo parses back with AllowHexSpecifier.
                    txbox.Text = ch.Address.Value.ToString("X4");
                }
                else
                {
                    // A missing address shows "0000", which parses back to 0 and is not counted as
                    // a channel in buttonStart_Click.
                    txbox.Text = 0.ToString("X4");
                }
                // If the enum has no name for ch.SignalType, GetName returns null and the combo
                // keeps no selection, which makes SetChannelInfo fail later.
                comboTypbox.SelectedItem = Enum.GetName(typeof(CurveDataType), ch.SignalType);
            }
            // The saved count is shown even when saving is off, so ticking the box again validates
            // that earlier value.
            cbxDataSave.Checked = SystemSetting.isSaveDataToFile;
            tbxMaxPointCount.Text = SystemSetting.maxPointCountOfFile.ToString();
            if (SystemSetting.DataSavedFileName != null)
            {
                this.textBoxFileToSave.Text = SystemSetting.DataSavedFileName;
                // Filling the field as well as the text box lets OK pass with saving enabled
                // without the user picking the file again.
                this.dspDataSaveFileName = SystemSetting.DataSavedFileName;
            }
        }



        /// <summary>
        /// The count and file name are checked only when saving is enabled. When it is off, only
        /// the flag is cleared and the earlier count and file name stay in SystemSetting.
        /// </summary>
        private bool SetDataSaveToFile()
        {
            // The value stays 0 when saving is off and is stored only when the box is ticked, so
            // the 0 never reaches SystemSetting. For example, "500" passes, while "-3" or "abc"
            // shows the error.
            int maxCount = 0;
            if (cbxDataSave.Checked)
            {
                if (!int.TryParse(tbxMaxPointCount.Text, out maxCount) || maxCount <= 0)
                {
                    MessageBox.Show("请输入一个大于0的数字作为最大保存点数！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                // The file name is set only by InitForm or by picking a file through
                // buttonSave_Click; the read-only text box cannot set it.
                if (dspDataSaveFileName == null)
                {
                    MessageBox.Show("请选择一个保存数据的文件！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            SystemSetting.isSaveDataToFile = cbxDataSave.Checked;
            if (cbxDataSave.Checked)
            {
                SystemSetting.maxPointCountOfFile = maxCount;
                SystemSetting.DataSavedFileName = dspDataSaveFileName;
            }
            return true;
        }

        /// <summary>
        /// Returns false after showing a message. Any exception in the loop, such as a missing
        /// control, a failed cast or a null type, goes to the catch, where it is logged and false
        /// is returned.
        /// </summary>
        private bool SetChannelInfo()
        {
            try
            {
                // All six channels are parsed into this local dictionary first, so
                // SystemSetting.Channels is written only when every channel parses and a bad entry
                // leaves the shared settings unchanged.
                var channels = new Dictionary<int, ChannelSeting>();
                // Keys run from 1 to CHANNEL_COUNT inclusive, so they line up with the control
                // names comboBoxCH1Type to comboBoxCH6Type and textBoxCH1Addr to textBoxCH6Addr.
                for (int i = 1; i < CHANNEL_COUNT + 1; i++)
                {
                    var ch = new ChannelSeting();
                    var comboTypbox = (ComboBox)this.Controls.Find(string.Format("comboBoxCH{0}Type", i.ToString()), true)[0];
                    var txbox = (TextBox)this.Controls.Find(string.Format("textBoxCH{0}Addr", i.ToString()), true)[0];

                    // If a type combo has no selection, SelectedItem is null and Enum.Parse
                    // throws; the catch below reports that as an address error.
                    ch.SignalType = (CurveDataType)Enum.Parse(typeof(CurveDataType), (string)(comboTypbox.SelectedItem));
                    int address;
                    // AllowHexSpecifier reads the text as hex with no "0x" prefix, so "00FF" gives
                    // 255 and "0x00FF" fails. Text that is empty or not hex shows the per-channel
                    // message.
                    if (!int.TryParse(txbox.Text, System.Globalization.NumberStyles.AllowHexSpecifier, null, out address))
                    {
                        MessageBox.Show(string.Format("地址{0}必须输入一个有效地址！", i.ToString()), "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    ch.Address = address;
                    // Add cannot meet a duplicate key here because each pass uses a different i.
                    channels.Add(i, ch);
                }

                // Only keys 1 to 6 are written. Other entries in SystemSetting.Channels are not
                // touched here.
                foreach (int chKey in channels.Keys)
                {
                    SystemSetting.Channels[chKey] = channels[chKey];
                }
            }
            catch (Exception e)
            {
                // The exception is logged because the message box shows only one generic text for
                // every cause.
                InternalLoggerFactory.Logger.Error("取得地址出现错误", e);
                MessageBox.Show("取得地址出现错误！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The steps run in order and each returns at its first failure. Because each step writes
        /// SystemSetting as soon as it passes, a later failure leaves the earlier settings already
        /// saved even though the dialog stays open.
        /// </summary>
        private void buttonStart_Click(object sender, EventArgs e)
        {
            //Comm param
            if (!SetCommParam())
            {
                return;
            }
            if(!SetSampleRate())
            {
                return;
            }
            if (!SetChannelInfo())
            {
                return;
            }

            if (!SetDataSaveToFile())
            {
                return;
            }

            // Counts channels whose stored address is nonzero. For example, addresses 0000, 0010,
            // 0000, 0000, 0000, 0000 give a count of 1, which is enough to continue.
            int channelCount = 0;

            for (int i = 1; i < CHANNEL_COUNT + 1; i++)
            {
                // Address is read with .Value and no null check; this holds because SetChannelInfo
                // has just stored a parsed address for every key from 1 to 6.
                if (SystemSetting.Channels[i].Address.Value != 0)
                {
                    channelCount++;
                }
            }

            if (channelCount == 0)
            {
                MessageBox.Show("必须至少有一个非0的地址！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // This check comes after the writes above, so it tests the values just stored rather
            // than the ones loaded in InitForm.
            if (SystemSetting.BaudRate == null || SystemSetting.SampleFrenquency == null || string.IsNullOrEmpty(SystemSetting.PortName))
            {
                MessageBox.Show("当前端口号、波特率或采用频率无效！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Setting DialogResult on a modal form closes it and returns OK to the caller of
            // ShowDialog.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void buttonStop_Click(object sender, EventArgs e)
        {
            // This handler only closes the dialog and writes no setting itself.
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            // The picker proposes "dspdata.csv". Because of AddExtension and DefaultExt, a name
            // typed without an extension gets ".csv" added, and OverwritePrompt asks before an
            // existing file is accepted.
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.FileName = string.Format("{0}.csv", "dspdata");
            dlg.DefaultExt = "csv";
            dlg.AddExtension = true;
            dlg.CheckPathExists = true;
            dlg.Filter = "CSV Files(*.csv)|*.csv";
            dlg.OverwritePrompt = true;
            dlg.SupportMultiDottedExtensions = false;
            dlg.ValidateNames = true;

            // Closing the picker without OK leaves the earlier path in place.
            if (dlg.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            this.textBoxFileToSave.Text = dlg.FileName;
            this.dspDataSaveFileName = dlg.FileName;
            // The shared setting is written right away, so a chosen file stays stored even if the
            // dialog is later cancelled.
            SystemSetting.DataSavedFileName = dlg.FileName;
        }

        /// <summary>
        /// With no ports found, the combo ends up empty with no selection, and SetCommParam then
        /// rejects it.
        /// </summary>
        private void RefreshPort()
        {
            // The selection is reset to the first port on every refresh, so a refresh discards the
            // port the user had picked.
            string[] ports = SerialPort.GetPortNames();
            this.comboBoxPort.Items.Clear();
            foreach (var port in ports)
            {
                this.comboBoxPort.Items.Add(port);
            }
            if (this.comboBoxPort.Items.Count > 0)
            {
                this.comboBoxPort.SelectedIndex = 0;
            }
        }





        /// <summary>
        /// Lists the ports again; RefreshPort also moves the selection back to the first port.
        /// </summary>
        private void buttonPortRefresh_Click(object sender, EventArgs e)
        {
            this.RefreshPort();
        }

        /// <summary>
        /// The port and baud rate are written only when both pass, so a bad baud rate also leaves
        /// the old port in SystemSetting. For example, "115200" parses, while "115,200" fails
        /// TryParse and shows the baud rate message.
        /// </summary>
        private bool SetCommParam()
        {
            // The port combo is a drop-down list, so only a listed port can be selected. A null
            // item means no port was found or none was chosen.
            if (this.comboBoxPort.SelectedItem == null)
            {
                MessageBox.Show("必须选择一个端口号！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            int baudrate = 0;
            // Only negative values are rejected here, so a baud rate of 0 passes.
            if (string.IsNullOrEmpty(this.comboBoxBaudRate.Text) || !int.TryParse(this.comboBoxBaudRate.Text, out baudrate) || baudrate < 0)
            {
                MessageBox.Show("必须选择或输入一个有效的波特率！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            SystemSetting.PortName = (string)comboBoxPort.SelectedItem;
            SystemSetting.BaudRate = baudrate;
            return true;
        }

        /// <summary>
        /// Writes SystemSetting.SampleFrenquency only on success. For example, "1000" stores 1000,
        /// while "0", "-5" and "2.5" show the error and leave the old value.
        /// </summary>
        private bool SetSampleRate()
        {
            int fre = 0;
            // The frequency must be a whole number of at least 1.
            if (string.IsNullOrEmpty(textBoxSampleFrequency.Text) || !int.TryParse(textBoxSampleFrequency.Text, out fre) || fre < 1)
            {
                MessageBox.Show("必须输入一个有效的采样频率！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            SystemSetting.SampleFrenquency = fre;
            return true;
        }

        /// <summary>
        /// Designer component container, released in Dispose along with the form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer components only on explicit disposal, then lets the base form
        /// release its controls.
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
        /// Builds the layout. The Name strings set here are what Controls.Find matches in InitForm
        /// and SetChannelInfo, so renaming a channel control breaks those lookups at run time
        /// rather than at compile time.
        /// </summary>
        private void InitializeComponent()
        {
            this.comboBoxCH4Type = new System.Windows.Forms.ComboBox();
            this.comboBoxCH3Type = new System.Windows.Forms.ComboBox();
            this.comboBoxCH2Type = new System.Windows.Forms.ComboBox();
            this.comboBoxCH1Type = new System.Windows.Forms.ComboBox();
            this.textBoxCH4Addr = new System.Windows.Forms.TextBox();
            this.textBoxCH3Addr = new System.Windows.Forms.TextBox();
            this.textBoxCH2Addr = new System.Windows.Forms.TextBox();
            this.textBoxCH1Addr = new System.Windows.Forms.TextBox();
            this.labelCHType = new System.Windows.Forms.Label();
            this.labelCHAddr = new System.Windows.Forms.Label();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.buttonStart = new System.Windows.Forms.Button();
            this.buttonStop = new System.Windows.Forms.Button();
            this.groupBoxCh = new System.Windows.Forms.GroupBox();
            this.textBoxCH5Addr = new System.Windows.Forms.TextBox();
            this.textBoxCH6Addr = new System.Windows.Forms.TextBox();
            this.labelCH4 = new System.Windows.Forms.Label();
            this.comboBoxCH5Type = new System.Windows.Forms.ComboBox();
            this.comboBoxCH6Type = new System.Windows.Forms.ComboBox();
            this.labelCH3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.labelCH2 = new System.Windows.Forms.Label();
            this.labelCH1 = new System.Windows.Forms.Label();
            this.groupBoxSave = new System.Windows.Forms.GroupBox();
            this.tbxMaxPointCount = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cbxDataSave = new System.Windows.Forms.CheckBox();
            this.textBoxFileToSave = new System.Windows.Forms.TextBox();
            this.buttonSave = new System.Windows.Forms.Button();
            this.groupBoxCommSet = new System.Windows.Forms.GroupBox();
            this.buttonPortRefresh = new System.Windows.Forms.Button();
            this.comboBoxBaudRate = new System.Windows.Forms.ComboBox();
            this.comboBoxPort = new System.Windows.Forms.ComboBox();
            this.labelBaudRate = new System.Windows.Forms.Label();
            this.labelPort = new System.Windows.Forms.Label();
            this.groupBoxSampleRate = new System.Windows.Forms.GroupBox();
            this.textBoxSampleFrequency = new System.Windows.Forms.TextBox();
            this.labelSampleFrequency = new System.Windows.Forms.Label();
            this.statusStrip.SuspendLayout();
            this.groupBoxCh.SuspendLayout();
            this.groupBoxSave.SuspendLayout();
            this.groupBoxCommSet.SuspendLayout();
            this.groupBoxSampleRate.SuspendLayout();
            this.SuspendLayout();
            // 
            // comboBoxCH4Type
            // 
            this.comboBoxCH4Type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCH4Type.FormattingEnabled = true;
            this.comboBoxCH4Type.Location = new System.Drawing.Point(156, 120);
            this.comboBoxCH4Type.Name = "comboBoxCH4Type";
            this.comboBoxCH4Type.Size = new System.Drawing.Size(127, 20);
            this.comboBoxCH4Type.TabIndex = 15;
            // 
            // comboBoxCH3Type
            // 
            this.comboBoxCH3Type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCH3Type.FormattingEnabled = true;
            this.comboBoxCH3Type.Location = new System.Drawing.Point(156, 93);
            this.comboBoxCH3Type.Name = "comboBoxCH3Type";
            this.comboBoxCH3Type.Size = new System.Drawing.Size(127, 20);
            this.comboBoxCH3Type.TabIndex = 14;
            // 
            // comboBoxCH2Type
            // 
            this.comboBoxCH2Type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCH2Type.FormattingEnabled = true;
            this.comboBoxCH2Type.Location = new System.Drawing.Point(156, 66);
            this.comboBoxCH2Type.Name = "comboBoxCH2Type";
            this.comboBoxCH2Type.Size = new System.Drawing.Size(127, 20);
            this.comboBoxCH2Type.TabIndex = 13;
            // 
            // comboBoxCH1Type
            // 
            this.comboBoxCH1Type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCH1Type.FormattingEnabled = true;
            this.comboBoxCH1Type.Location = new System.Drawing.Point(156, 39);
            this.comboBoxCH1Type.Name = "comboBoxCH1Type";
            this.comboBoxCH1Type.Size = new System.Drawing.Size(127, 20);
            this.comboBoxCH1Type.TabIndex = 12;
            // 
            // textBoxCH4Addr
            // 
            this.textBoxCH4Addr.Location = new System.Drawing.Point(50, 120);
            this.textBoxCH4Addr.Name = "textBoxCH4Addr";
            this.textBoxCH4Addr.Size = new System.Drawing.Size(100, 21);
            this.textBoxCH4Addr.TabIndex = 11;
            // 
            // textBoxCH3Addr
            // 
            this.textBoxCH3Addr.Location = new System.Drawing.Point(50, 93);
            this.textBoxCH3Addr.Name = "textBoxCH3Addr";
            this.textBoxCH3Addr.Size = new System.Drawing.Size(100, 21);
            this.textBoxCH3Addr.TabIndex = 10;
            // 
            // textBoxCH2Addr
            // 
            this.textBoxCH2Addr.Location = new System.Drawing.Point(50, 66);
            this.textBoxCH2Addr.Name = "textBoxCH2Addr";
            this.textBoxCH2Addr.Size = new System.Drawing.Size(100, 21);
            this.textBoxCH2Addr.TabIndex = 9;
            // 
            // textBoxCH1Addr
            // 
            this.textBoxCH1Addr.Location = new System.Drawing.Point(50, 39);
            this.textBoxCH1Addr.Name = "textBoxCH1Addr";
            this.textBoxCH1Addr.Size = new System.Drawing.Size(100, 21);
            this.textBoxCH1Addr.TabIndex = 8;
            // 
            // labelCHType
            // 
            this.labelCHType.AutoSize = true;
            this.labelCHType.Location = new System.Drawing.Point(154, 17);
            this.labelCHType.Name = "labelCHType";
            this.labelCHType.Size = new System.Drawing.Size(53, 12);
            this.labelCHType.TabIndex = 2;
            this.labelCHType.Text = "信号类型";
            // 
            // labelCHAddr
            // 
            this.labelCHAddr.AutoSize = true;
            this.labelCHAddr.Location = new System.Drawing.Point(48, 17);
            this.labelCHAddr.Name = "labelCHAddr";
            this.labelCHAddr.Size = new System.Drawing.Size(29, 12);
            this.labelCHAddr.TabIndex = 1;
            this.labelCHAddr.Text = "地址";
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel});
            this.statusStrip.Location = new System.Drawing.Point(0, 496);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(321, 22);
            this.statusStrip.TabIndex = 3;
            this.statusStrip.Text = "statusStrip1";
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.AutoSize = false;
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            this.toolStripStatusLabel.Size = new System.Drawing.Size(300, 17);
            this.toolStripStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // buttonStart
            // 
            this.buttonStart.Location = new System.Drawing.Point(82, 466);
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.Size = new System.Drawing.Size(75, 23);
            this.buttonStart.TabIndex = 4;
            this.buttonStart.Text = "确定";
            this.buttonStart.UseVisualStyleBackColor = true;
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // buttonStop
            // 
            this.buttonStop.Location = new System.Drawing.Point(163, 466);
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.Size = new System.Drawing.Size(75, 23);
            this.buttonStop.TabIndex = 5;
            this.buttonStop.Text = "取消";
            this.buttonStop.UseVisualStyleBackColor = true;
            this.buttonStop.Click += new System.EventHandler(this.buttonStop_Click);
            // 
            // groupBoxCh
            // 
            this.groupBoxCh.Controls.Add(this.textBoxCH5Addr);
            this.groupBoxCh.Controls.Add(this.textBoxCH1Addr);
            this.groupBoxCh.Controls.Add(this.textBoxCH6Addr);
            this.groupBoxCh.Controls.Add(this.textBoxCH2Addr);
            this.groupBoxCh.Controls.Add(this.textBoxCH3Addr);
            this.groupBoxCh.Controls.Add(this.labelCHAddr);
            this.groupBoxCh.Controls.Add(this.textBoxCH4Addr);
            this.groupBoxCh.Controls.Add(this.labelCH4);
            this.groupBoxCh.Controls.Add(this.comboBoxCH5Type);
            this.groupBoxCh.Controls.Add(this.labelCHType);
            this.groupBoxCh.Controls.Add(this.comboBoxCH1Type);
            this.groupBoxCh.Controls.Add(this.comboBoxCH6Type);
            this.groupBoxCh.Controls.Add(this.labelCH3);
            this.groupBoxCh.Controls.Add(this.comboBoxCH2Type);
            this.groupBoxCh.Controls.Add(this.label2);
            this.groupBoxCh.Controls.Add(this.comboBoxCH4Type);
            this.groupBoxCh.Controls.Add(this.label1);
            this.groupBoxCh.Controls.Add(this.labelCH2);
            this.groupBoxCh.Controls.Add(this.labelCH1);
            this.groupBoxCh.Controls.Add(this.comboBoxCH3Type);
            this.groupBoxCh.Location = new System.Drawing.Point(12, 156);
            this.groupBoxCh.Name = "groupBoxCh";
            this.groupBoxCh.Size = new System.Drawing.Size(296, 202);
            this.groupBoxCh.TabIndex = 7;
            this.groupBoxCh.TabStop = false;
            this.groupBoxCh.Text = "请先选择地址（必填）";
            // 
            // textBoxCH5Addr
            // 
            this.textBoxCH5Addr.Location = new System.Drawing.Point(50, 147);
            this.textBoxCH5Addr.Name = "textBoxCH5Addr";
            this.textBoxCH5Addr.Size = new System.Drawing.Size(100, 21);
            this.textBoxCH5Addr.TabIndex = 8;
            // 
            // textBoxCH6Addr
            // 
            this.textBoxCH6Addr.Location = new System.Drawing.Point(50, 174);
            this.textBoxCH6Addr.Name = "textBoxCH6Addr";
            this.textBoxCH6Addr.Size = new System.Drawing.Size(100, 21);
            this.textBoxCH6Addr.TabIndex = 9;
            // 
            // labelCH4
            // 
            this.labelCH4.AutoSize = true;
            this.labelCH4.Location = new System.Drawing.Point(9, 123);
            this.labelCH4.Name = "labelCH4";
            this.labelCH4.Size = new System.Drawing.Size(35, 12);
            this.labelCH4.TabIndex = 7;
            this.labelCH4.Text = "地址4";
            // 
            // comboBoxCH5Type
            // 
            this.comboBoxCH5Type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCH5Type.FormattingEnabled = true;
            this.comboBoxCH5Type.Location = new System.Drawing.Point(156, 147);
            this.comboBoxCH5Type.Name = "comboBoxCH5Type";
            this.comboBoxCH5Type.Size = new System.Drawing.Size(127, 20);
            this.comboBoxCH5Type.TabIndex = 12;
            // 
            // comboBoxCH6Type
            // 
            this.comboBoxCH6Type.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCH6Type.FormattingEnabled = true;
            this.comboBoxCH6Type.Location = new System.Drawing.Point(156, 174);
            this.comboBoxCH6Type.Name = "comboBoxCH6Type";
            this.comboBoxCH6Type.Size = new System.Drawing.Size(127, 20);
            this.comboBoxCH6Type.TabIndex = 13;
            // 
            // labelCH3
            // 
            this.labelCH3.AutoSize = true;
            this.labelCH3.Location = new System.Drawing.Point(9, 96);
            this.labelCH3.Name = "labelCH3";
            this.labelCH3.Size = new System.Drawing.Size(35, 12);
            this.labelCH3.TabIndex = 6;
            this.labelCH3.Text = "地址3";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 177);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(35, 12);
            this.label2.TabIndex = 5;
            this.label2.Text = "地址6";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 150);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 12);
            this.label1.TabIndex = 4;
            this.label1.Text = "地址5";
            // 
            // labelCH2
            // 
            this.labelCH2.AutoSize = true;
            this.labelCH2.Location = new System.Drawing.Point(9, 69);
            this.labelCH2.Name = "labelCH2";
            this.labelCH2.Size = new System.Drawing.Size(35, 12);
            this.labelCH2.TabIndex = 5;
            this.labelCH2.Text = "地址2";
            // 
            // labelCH1
            // 
            this.labelCH1.AutoSize = true;
            this.labelCH1.Location = new System.Drawing.Point(9, 42);
            this.labelCH1.Name = "labelCH1";
            this.labelCH1.Size = new System.Drawing.Size(35, 12);
            this.labelCH1.TabIndex = 4;
            this.labelCH1.Text = "地址1";
            // 
            // groupBoxSave
            // 
            this.groupBoxSave.Controls.Add(this.tbxMaxPointCount);
            this.groupBoxSave.Controls.Add(this.label5);
            this.groupBoxSave.Controls.Add(this.cbxDataSave);
            this.groupBoxSave.Controls.Add(this.textBoxFileToSave);
            this.groupBoxSave.Controls.Add(this.buttonSave);
            this.groupBoxSave.Location = new System.Drawing.Point(12, 365);
            this.groupBoxSave.Name = "groupBoxSave";
            this.groupBoxSave.Size = new System.Drawing.Size(296, 95);
            this.groupBoxSave.TabIndex = 8;
            this.groupBoxSave.TabStop = false;
            this.groupBoxSave.Text = "保存数据至文件（可选）";
            // 
            // tbxMaxPointCount
            // 
            this.tbxMaxPointCount.Location = new System.Drawing.Point(118, 40);
            this.tbxMaxPointCount.Name = "tbxMaxPointCount";
            this.tbxMaxPointCount.Size = new System.Drawing.Size(85, 21);
            this.tbxMaxPointCount.TabIndex = 4;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(11, 43);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(101, 12);
            this.label5.TabIndex = 3;
            this.label5.Text = "每个文件最大点数";
            // 
            // cbxDataSave
            // 
            this.cbxDataSave.AutoSize = true;
            this.cbxDataSave.Location = new System.Drawing.Point(11, 20);
            this.cbxDataSave.Name = "cbxDataSave";
            this.cbxDataSave.Size = new System.Drawing.Size(192, 16);
            this.cbxDataSave.TabIndex = 2;
            this.cbxDataSave.Text = "是否将采集的数据保存至文件中";
            this.cbxDataSave.UseVisualStyleBackColor = true;
            // 
            // textBoxFileToSave
            // 
            this.textBoxFileToSave.Location = new System.Drawing.Point(79, 67);
            this.textBoxFileToSave.Name = "textBoxFileToSave";
            this.textBoxFileToSave.ReadOnly = true;
            this.textBoxFileToSave.Size = new System.Drawing.Size(204, 21);
            this.textBoxFileToSave.TabIndex = 1;
            // 
            // buttonSave
            // 
            this.buttonSave.Location = new System.Drawing.Point(11, 65);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(62, 23);
            this.buttonSave.TabIndex = 0;
            this.buttonSave.Text = "选择文件";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // groupBoxCommSet
            // 
            this.groupBoxCommSet.Controls.Add(this.buttonPortRefresh);
            this.groupBoxCommSet.Controls.Add(this.comboBoxBaudRate);
            this.groupBoxCommSet.Controls.Add(this.comboBoxPort);
            this.groupBoxCommSet.Controls.Add(this.labelBaudRate);
            this.groupBoxCommSet.Controls.Add(this.labelPort);
            this.groupBoxCommSet.Location = new System.Drawing.Point(12, 12);
            this.groupBoxCommSet.Name = "groupBoxCommSet";
            this.groupBoxCommSet.Size = new System.Drawing.Size(296, 77);
            this.groupBoxCommSet.TabIndex = 9;
            this.groupBoxCommSet.TabStop = false;
            this.groupBoxCommSet.Text = "通信设置";
            // 
            // buttonPortRefresh
            // 
            this.buttonPortRefresh.Location = new System.Drawing.Point(188, 18);
            this.buttonPortRefresh.Name = "buttonPortRefresh";
            this.buttonPortRefresh.Size = new System.Drawing.Size(46, 23);
            this.buttonPortRefresh.TabIndex = 9;
            this.buttonPortRefresh.Text = "刷新";
            this.buttonPortRefresh.UseVisualStyleBackColor = true;
            this.buttonPortRefresh.Click += new System.EventHandler(this.buttonPortRefresh_Click);
            // 
            // comboBoxBaudRate
            // 
            this.comboBoxBaudRate.FormattingEnabled = true;
            this.comboBoxBaudRate.Items.AddRange(new object[] {
            "961538",
            "9600",
            "19200",
            "38400",
            "76800",
            "115200"});
            this.comboBoxBaudRate.Location = new System.Drawing.Point(60, 44);
            this.comboBoxBaudRate.Name = "comboBoxBaudRate";
            this.comboBoxBaudRate.Size = new System.Drawing.Size(121, 20);
            this.comboBoxBaudRate.TabIndex = 8;
            // 
            // comboBoxPort
            // 
            this.comboBoxPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPort.FormattingEnabled = true;
            this.comboBoxPort.Location = new System.Drawing.Point(60, 20);
            this.comboBoxPort.Name = "comboBoxPort";
            this.comboBoxPort.Size = new System.Drawing.Size(121, 20);
            this.comboBoxPort.TabIndex = 6;
            // 
            // labelBaudRate
            // 
            this.labelBaudRate.AutoSize = true;
            this.labelBaudRate.Location = new System.Drawing.Point(13, 47);
            this.labelBaudRate.Name = "labelBaudRate";
            this.labelBaudRate.Size = new System.Drawing.Size(41, 12);
            this.labelBaudRate.TabIndex = 7;
            this.labelBaudRate.Text = "波特率";
            // 
            // labelPort
            // 
            this.labelPort.AutoSize = true;
            this.labelPort.Location = new System.Drawing.Point(13, 23);
            this.labelPort.Name = "labelPort";
            this.labelPort.Size = new System.Drawing.Size(41, 12);
            this.labelPort.TabIndex = 5;
            this.labelPort.Text = "端口号";
            // 
            // groupBoxSampleRate
            // 
            this.groupBoxSampleRate.Controls.Add(this.textBoxSampleFrequency);
            this.groupBoxSampleRate.Controls.Add(this.labelSampleFrequency);
            this.groupBoxSampleRate.Location = new System.Drawing.Point(12, 95);
            this.groupBoxSampleRate.Name = "groupBoxSampleRate";
            this.groupBoxSampleRate.Size = new System.Drawing.Size(296, 55);
            this.groupBoxSampleRate.TabIndex = 10;
            this.groupBoxSampleRate.TabStop = false;
            this.groupBoxSampleRate.Text = "采样频率设置";
            // 
            // textBoxSampleFrequency
            // 
            this.textBoxSampleFrequency.Location = new System.Drawing.Point(70, 20);
            this.textBoxSampleFrequency.Name = "textBoxSampleFrequency";
            this.textBoxSampleFrequency.Size = new System.Drawing.Size(100, 21);
            this.textBoxSampleFrequency.TabIndex = 3;
            // 
            // labelSampleFrequency
            // 
            this.labelSampleFrequency.AutoSize = true;
            this.labelSampleFrequency.Location = new System.Drawing.Point(11, 23);
            this.labelSampleFrequency.Name = "labelSampleFrequency";
            this.labelSampleFrequency.Size = new System.Drawing.Size(53, 12);
            this.labelSampleFrequency.TabIndex = 2;
            this.labelSampleFrequency.Text = "采样频率";
            // 
            // DspDataLoadForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(321, 518);
            this.Controls.Add(this.groupBoxSampleRate);
            this.Controls.Add(this.groupBoxCommSet);
            this.Controls.Add(this.groupBoxSave);
            this.Controls.Add(this.groupBoxCh);
            this.Controls.Add(this.buttonStop);
            this.Controls.Add(this.buttonStart);
            this.Controls.Add(this.statusStrip);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "DspDataLoadForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "设置";
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.groupBoxCh.ResumeLayout(false);
            this.groupBoxCh.PerformLayout();
            this.groupBoxSave.ResumeLayout(false);
            this.groupBoxSave.PerformLayout();
            this.groupBoxCommSet.ResumeLayout(false);
            this.groupBoxCommSet.PerformLayout();
            this.groupBoxSampleRate.ResumeLayout(false);
            this.groupBoxSampleRate.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelCHType;
        private System.Windows.Forms.Label labelCHAddr;
        private System.Windows.Forms.TextBox textBoxCH4Addr;
        private System.Windows.Forms.TextBox textBoxCH3Addr;
        private System.Windows.Forms.TextBox textBoxCH2Addr;
        private System.Windows.Forms.TextBox textBoxCH1Addr;
        private System.Windows.Forms.ComboBox comboBoxCH4Type;
        private System.Windows.Forms.ComboBox comboBoxCH3Type;
        private System.Windows.Forms.ComboBox comboBoxCH2Type;
        private System.Windows.Forms.ComboBox comboBoxCH1Type;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.Button buttonStart;
        private System.Windows.Forms.Button buttonStop;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
        private System.Windows.Forms.GroupBox groupBoxCh;
        private System.Windows.Forms.GroupBox groupBoxSave;
        private System.Windows.Forms.TextBox textBoxFileToSave;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Label labelCH4;
        private System.Windows.Forms.Label labelCH3;
        private System.Windows.Forms.Label labelCH2;
        private System.Windows.Forms.Label labelCH1;
        private System.Windows.Forms.GroupBox groupBoxCommSet;
        private System.Windows.Forms.Button buttonPortRefresh;
        private System.Windows.Forms.ComboBox comboBoxBaudRate;
        private System.Windows.Forms.ComboBox comboBoxPort;
        private System.Windows.Forms.Label labelBaudRate;
        private System.Windows.Forms.Label labelPort;
        private System.Windows.Forms.GroupBox groupBoxSampleRate;
        private System.Windows.Forms.TextBox textBoxSampleFrequency;
        private System.Windows.Forms.Label labelSampleFrequency;
        /// <summary>
        /// The fifth and sixth channel rows are reached in code only by name through Controls.Find,
        /// the same way as rows one to four.
        /// </summary>
        private System.Windows.Forms.TextBox textBoxCH5Addr;
        private System.Windows.Forms.TextBox textBoxCH6Addr;
        private System.Windows.Forms.ComboBox comboBoxCH5Type;
        private System.Windows.Forms.ComboBox comboBoxCH6Type;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label5;
        /// <summary>
        /// SetDataSaveToFile reads this box twice: once to decide whether to validate the count and
        /// file, and once to set the stored flag.
        /// </summary>
        private System.Windows.Forms.CheckBox cbxDataSave;
        private System.Windows.Forms.TextBox tbxMaxPointCount;
    }
}
