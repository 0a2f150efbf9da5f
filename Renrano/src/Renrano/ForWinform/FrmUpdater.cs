/*
 * Provides a window that takes a serial port, a baud rate and a HEX or BIN file, hands them to an
 * Updater, and runs one asynchronous update at a time with cancel support. The constructor builds
 * the controls and restores the saved port and baud rate from SettingsManager. Only after that
 * does it attach the change handlers that write each new choice back. The Start/Cancel button
 * checks upgradeTask: when it is null or finished, the inputs are validated and an update is
 * started and awaited; otherwise the current CancellationTokenSource is cancelled. Progress
 * reaches the grid through AddLog, which moves work onto the UI thread and appends to the bound
 * logEntries list.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using CustomPeak.Can.Basic;

namespace Renrano.ForWinform
{
    /// <summary>
    /// Form for choosing a port, baud rate and HEX/BIN file and running one update at a time with a
    /// timestamped log.
    /// </summary>
    public partial class FrmUpdater : Form, IAddLogHelper
    {
        /// <summary>
        /// Created once in the constructor and reused for every run; each start overwrites its
        /// fileName, portName, baudRate and isBinFile.
        /// </summary>
        private Updater updater;
        /// <summary>
        /// Replaced with a new source at each start; the cancel branch and the Updater.Action
        /// handlers cancel whichever one this field holds at that moment.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;
        /// <summary>
        /// Non-null only while an update is in flight. The Start/Cancel handler uses it to choose
        /// between starting and cancelling, and clears it in its finally block.
        /// </summary>
        private Task upgradeTask;
        private ComboBox _comPortComboBox;
        private Label labelPort;
        private Label labelFile;
        private Button buttonBrowse;
        private TextBox textBoxFilePath;
        private ComboBox comboBoxBaudRate;
        private Label labelBaudRate;
        private Button buttonStartCancel;
        private DataGridView dataGridViewLogs;
        private SplitContainer splitContainer1;
        private TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// Changes raise ListChanged and update the bound grid, so AddLog changes it only on the UI
        /// thread.
        /// </summary>
        private BindingList<LogEntry> logEntries = new BindingList<LogEntry>();
        private IContainer components = null;

        public FrmUpdater()
        {
            // InitializeComponent must run first, as every following line uses controls it
            // creates.
            InitializeComponent();
            this.StartPosition = FormStartPosition.CenterScreen;
            // The port list is a snapshot taken when the form is constructed; ports that appear
            // later are not listed.
            _comPortComboBox.Items.AddRange(SerialPort.GetPortNames());
            Settings settings = SettingsManager.Instance.GetSettings(); // 从settings中获取值
            // The saved port is restored only if it is still among the ports found now. Otherwise
            // the first port is taken, and nothing is selected when no ports exist.
            if (!string.IsNullOrEmpty(settings.COMPort) && _comPortComboBox.Items.Contains(settings.COMPort))
            {
                _comPortComboBox.SelectedItem = settings.COMPort;
            }
            else if (_comPortComboBox.Items.Count > 0)
            {
                _comPortComboBox.SelectedIndex = 0; // 默认选择第一个串口
            }
            // The handler is attached after the saved port is restored, so the startup selection
            // does not write the setting back.
            _comPortComboBox.SelectedIndexChanged += ComPortComboBox_SelectedIndexChanged;
            // 添加事件处理程序
            this.comboBoxBaudRate.SelectedIndexChanged += this.comboBoxBaudRate_SelectedIndexChanged;
            // 不允许自动生成列
            dataGridViewLogs.AutoGenerateColumns = false;
            // dataGridViewLogs的GenerateColumnsForLogEntry()构建
            dataGridViewLogs.GenerateColumnsForLogEntry();
            dataGridViewLogs.ColumnHeadersHeight = 32;  // set the height of the column headers
            dataGridViewLogs.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCellsExceptHeader;
            dataGridViewLogs.AllowUserToAddRows = false;  // 禁止新增行
            dataGridViewLogs.AllowUserToDeleteRows = false;  // 禁止删除行
            dataGridViewLogs.BringToFront();
            // The grid is bound to the BindingList, so rows added to logEntries appear without
            // refreshing.
            dataGridViewLogs.DataSource = logEntries;
            // Items are strings, so the saved BaudRate is matched by string equality, for example
            // "115200".
            this.comboBoxBaudRate.Items.AddRange(new string[] { "9600", "19200", "38400", "57600", "115200" });
            // The saved baud rate is restored when it is one of these; else the default 38400 is
            // chosen, and saved, as the handler is already attached.
            if (settings.BaudRate != null && this.comboBoxBaudRate.Items.Contains(settings.BaudRate)) this.comboBoxBaudRate.SelectedItem = settings.BaudRate; else
            this.comboBoxBaudRate.SelectedIndex = 2; // 默认选择38400
                                              // 创建一个和本窗体的updater  
            this.updater = new Updater(this);
            InitialMessageDisplay();
        }

        /// <summary>
        /// Settings are read fresh before one field is changed, so the other saved fields are kept.
        /// </summary>
        private void SaveSetting(string settingValue, Action<Settings, string> setter)
        {
            var settings = SettingsManager.Instance.GetSettings();
            setter(settings, settingValue);
            SettingsManager.Instance.SaveSettings(settings);
        }

        /// <summary>
        /// Fires for user changes and also for the default selection made in the constructor; each
        /// change does a full read and save of the settings.
        /// </summary>
        private void comboBoxBaudRate_SelectedIndexChanged(object sender, EventArgs e)
        {
            SaveSetting((string)comboBoxBaudRate.SelectedItem, (settings, baudRate) => settings.BaudRate = baudRate);
        }

        private void ComPortComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            SaveSetting((string)_comPortComboBox.SelectedItem, (settings, comPort) => settings.COMPort = comPort);
        }

        /// <summary>
        /// Can be called from any thread. Off the UI thread, the append and scroll run through
        /// Invoke; on it, they run directly. The two paths stamp differently: the Invoke path adds
        /// six fractional-second digits after the seconds, and the direct path stops at seconds.
        /// </summary>
        public void AddLog(string message)
        {
            try
            {
                // 如果dataGridViewLogs在非UI线程中更新，那么需要使用Invoke
                if (this.dataGridViewLogs.InvokeRequired)
                {
                    // Invoke blocks the calling thread until the row is added on the UI thread.
                    this.dataGridViewLogs.Invoke(new MethodInvoker(() =>
                    {
                        logEntries.Add(new LogEntry
                        {
                            Timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:ffffff"),
                            Message = message
                        });
                        // 添加后立即滚动到底部
                        if (dataGridViewLogs.RowCount > 0)
                        {
                            // Scrolling to RowCount - 1 brings the newest row into view; with 5
                            // rows it sets index 4. The RowCount check avoids setting index -1 on
                            // an empty grid.
                            dataGridViewLogs.FirstDisplayedScrollingRowIndex = dataGridViewLogs.RowCount - 1;
                        }
                    }));
                }
                else
                {
                    this.logEntries.Add(new LogEntry
                    {
                        Timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                        Message = message
                    });
                    // 添加后立即滚动到底部
                    if (dataGridViewLogs.RowCount > 0)
                    {
                        dataGridViewLogs.FirstDisplayedScrollingRowIndex = dataGridViewLogs.RowCount - 1;
                    }

                }
            }
            catch (Exception ex)
            {
                // Logging failures are swallowed so they never reach the update code that reported
                // progress.
                Console.WriteLine("Error updating dataGridViewLogs: " + ex.Message);
            }
        }

        /// <summary>
        /// 开始/取消按钮点击事件
        /// </summary>
        private async void buttonStartCancel_Click(object sender, EventArgs e)
        {
            // 操作在窗体内部执行  
            if (this.upgradeTask == null || this.upgradeTask.IsCompleted)
            {
                // 检查文件路径
                if (string.IsNullOrEmpty(this.textBoxFilePath.Text) || !File.Exists(this.textBoxFilePath.Text))
                {
                    // Checks run in the order file, baud rate, port. The first failure shows a
                    // message and returns before anything on the updater is changed.
                    MessageBox.Show("请选择有效的文件路径。", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // 检查波特率
                if (!int.TryParse(this.comboBoxBaudRate.Text, out int baudRate))
                {
                    // The combo box text is parsed rather than the selected item, so a typed value
                    // such as 250000 passes while "abc" is rejected.
                    MessageBox.Show("请选择有效的波特率。", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // 检查串口
                if (this._comPortComboBox.SelectedItem == null)
                {
                    MessageBox.Show("请选择有效的串口。", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // 设置属性
                updater.fileName = this.textBoxFilePath.Text;
                updater.portName = this._comPortComboBox.SelectedItem.ToString();
                updater.baudRate = baudRate;
                // The extension is compared case-insensitively. Any file not ending in .bin, such
                // as .hex, is treated as HEX.
                updater.isBinFile = Path.GetExtension(this.textBoxFilePath.Text).ToLower() == ".bin";

                cancellationTokenSource = new CancellationTokenSource();
                var cancellationToken = cancellationTokenSource.Token;
                this.buttonStartCancel.Text = "取消";
                // The list is emptied before each run, so it shows only this update's messages.
                this.logEntries.Clear(); // 清空DataGridView中的所有行
                // Each start adds another handler. Each handler reads the field when it runs, so
                // it cancels whichever token source is current.
                updater.Action += () => // 添加点击其他按键，中断升级程序
                {
                    cancellationTokenSource.Cancel();
                };
                // The task is stored before awaiting so that a second click while it runs takes
                // the cancel branch below.
                this.upgradeTask = updater.ShinebusUpdaterUsageAsync(cancellationToken); // ShinebusUpdater
                // The await resumes on the UI thread, so the catch and finally blocks can update
                // controls directly.
                try
                {
                    await this.upgradeTask;
                }
                catch (OperationCanceledException)
                {
                    // Reached when the task ends by throwing OperationCanceledException, which
                    // also covers TaskCanceledException, after either the button or an
                    // Updater.Action handler cancelled the token.
                    AddLog("操作已取消。");
                }
                catch (Exception ex)
                {
                    // Other failures are logged here rather than rethrown, as an exception leaving
                    // an async void handler could not be caught by its caller.
                    AddLog($"发生错误: {ex.Message}");
                }
                finally
                {
                    this.buttonStartCancel.Text = "开始";
                    // Clearing the task lets the next click start a new update.
                    this.upgradeTask = null;
                }
            }
            else  // 在升级过程中
            {
                // This runs only while an update task is still in progress.
                cancellationTokenSource.Cancel();
                // The running click handler is still awaiting the task, and its finally block
                // resets the button text once the task ends.
                updater.isSendInitial = false; // 停止发送，置为false
            }
        }
        // 文件选择
        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                // HEX文件bin文件
                openFileDialog.Filter = "HEX and BIN files (*.hex;*.bin)|*.hex;*.bin";
                openFileDialog.FilterIndex = 1;
                // The dialog restores the process current directory after closing, so relative
                // paths elsewhere are unaffected.
                openFileDialog.RestoreDirectory = true;

                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // Only a confirmed choice replaces the path, and Cancel keeps the previous
                    // text. Whether the file exists is checked later, when an update starts.
                    textBoxFilePath.Text = openFileDialog.FileName;
                }
            }
        }

        #region IAddLogHelper
        /// <summary>
        /// Calls made through IAddLogHelper reach these explicit members, not the public AddLog
        /// above.
        /// </summary>
        void IAddLogHelper.AddLog(string message)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Like the explicit AddLog above, the frame write, frame read, Initial and Release members
        /// do no work in this form, and any call through the interface throws
        /// NotSupportedException.
        /// </summary>
        Task<bool> IAddLogHelper.WriteFrameAsync(byte[] bytesToWrite, string CANID)
        {
            throw new NotSupportedException();
        }

        Task<(TPCANStatus, TPCANMsgFD)> IAddLogHelper.ReadMessageWithTPCANStatusAsync(CancellationToken cancellationToken)
        {
            throw new NotSupportedException();
        }

        void IAddLogHelper.Initial()
        {
            throw new NotSupportedException();
        }

        void IAddLogHelper.Release()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Messages passed here are discarded.
        /// </summary>
        public void WriteMessage(string message)
        {
        }

        /// <summary>
        /// Unlike the string overload, which silently drops its message, this byte-list overload
        /// throws.
        /// </summary>
        public void WriteMessage(System.Collections.Generic.List<byte> message)
        {
            throw new NotSupportedException();
        }
        #endregion
        // 窗口关闭时释放资源
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on the disposing path; base.Dispose then disposes the
            // child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree: a one-column table with two rows. Its first row, at 100
        /// percent, holds a horizontal split container with the port, baud and file inputs in the
        /// top panel (112 px splitter distance) and the log grid filling the bottom panel. Its
        /// second row is a fixed 78 px row for the Start/Cancel button. The SuspendLayout and
        /// BeginInit calls are paired with the ResumeLayout and EndInit calls at the end, so layout
        /// runs once after all properties are set.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmUpdater));
            this._comPortComboBox = new ComboBox();
            this.labelPort = new Label();
            this.labelFile = new Label();
            this.buttonBrowse = new Button();
            this.textBoxFilePath = new TextBox();
            this.comboBoxBaudRate = new ComboBox();
            this.labelBaudRate = new Label();
            this.buttonStartCancel = new Button();
            this.dataGridViewLogs = new DataGridView();
            this.splitContainer1 = new SplitContainer();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            ((ISupportInitialize)(this.dataGridViewLogs)).BeginInit();
            ((ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _comPortComboBox
            // 
            this._comPortComboBox.FormattingEnabled = true;
            this._comPortComboBox.Location = new Point(114, 26);
            this._comPortComboBox.Margin = new Padding(4);
            this._comPortComboBox.Name = "_comPortComboBox";
            this._comPortComboBox.Size = new Size(162, 25);
            this._comPortComboBox.TabIndex = 0;
            // 
            // labelPort
            // 
            this.labelPort.AutoSize = true;
            this.labelPort.Location = new Point(52, 29);
            this.labelPort.Margin = new Padding(4, 0, 4, 0);
            this.labelPort.Name = "labelPort";
            this.labelPort.Size = new Size(35, 17);
            this.labelPort.TabIndex = 1;
            this.labelPort.Text = "串口:";
            // 
            // labelFile
            // 
            this.labelFile.AutoSize = true;
            this.labelFile.Location = new Point(52, 73);
            this.labelFile.Margin = new Padding(4, 0, 4, 0);
            this.labelFile.Name = "labelFile";
            this.labelFile.Size = new Size(35, 17);
            this.labelFile.TabIndex = 2;
            this.labelFile.Text = "文件:";
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Location = new Point(549, 68);
            this.buttonBrowse.Margin = new Padding(4);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new Size(119, 27);
            this.buttonBrowse.TabIndex = 3;
            this.buttonBrowse.Text = "浏览";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new EventHandler(this.buttonBrowse_Click);
            // 
            // textBoxFilePath
            // 
            this.textBoxFilePath.Location = new Point(110, 70);
            this.textBoxFilePath.Margin = new Padding(4);
            this.textBoxFilePath.Name = "textBoxFilePath";
            this.textBoxFilePath.Size = new Size(431, 23);
            this.textBoxFilePath.TabIndex = 4;
            // 
            // comboBoxBaudRate
            // 
            this.comboBoxBaudRate.FormattingEnabled = true;
            this.comboBoxBaudRate.Location = new Point(379, 26);
            this.comboBoxBaudRate.Margin = new Padding(4);
            this.comboBoxBaudRate.Name = "comboBoxBaudRate";
            this.comboBoxBaudRate.Size = new Size(162, 25);
            this.comboBoxBaudRate.TabIndex = 7;
            // 
            // labelBaudRate
            // 
            this.labelBaudRate.AutoSize = true;
            this.labelBaudRate.Location = new Point(301, 29);
            this.labelBaudRate.Margin = new Padding(4, 0, 4, 0);
            this.labelBaudRate.Name = "labelBaudRate";
            this.labelBaudRate.Size = new Size(47, 17);
            this.labelBaudRate.TabIndex = 8;
            this.labelBaudRate.Text = "波特率:";
            // 
            // buttonStartCancel
            // 
            this.buttonStartCancel.Anchor = AnchorStyles.Top;
            this.buttonStartCancel.Location = new Point(161, 437);
            this.buttonStartCancel.Margin = new Padding(4);
            this.buttonStartCancel.Name = "buttonStartCancel";
            this.buttonStartCancel.Size = new Size(431, 37);
            this.buttonStartCancel.TabIndex = 9;
            this.buttonStartCancel.Text = "开始";
            this.buttonStartCancel.UseVisualStyleBackColor = true;
            this.buttonStartCancel.Click += new EventHandler(this.buttonStartCancel_Click);
            // 
            // dataGridViewLogs
            // 
            this.dataGridViewLogs.BackgroundColor = SystemColors.ButtonFace;
            this.dataGridViewLogs.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewLogs.Dock = DockStyle.Fill;
            this.dataGridViewLogs.Location = new Point(0, 0);
            this.dataGridViewLogs.Name = "dataGridViewLogs";
            this.dataGridViewLogs.RowTemplate.Height = 23;
            this.dataGridViewLogs.Size = new Size(748, 311);
            this.dataGridViewLogs.TabIndex = 10;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Location = new Point(3, 3);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this._comPortComboBox);
            this.splitContainer1.Panel1.Controls.Add(this.labelPort);
            this.splitContainer1.Panel1.Controls.Add(this.buttonBrowse);
            this.splitContainer1.Panel1.Controls.Add(this.labelFile);
            this.splitContainer1.Panel1.Controls.Add(this.labelBaudRate);
            this.splitContainer1.Panel1.Controls.Add(this.textBoxFilePath);
            this.splitContainer1.Panel1.Controls.Add(this.comboBoxBaudRate);
            this.splitContainer1.Panel2.Controls.Add(this.dataGridViewLogs);
            this.splitContainer1.Size = new Size(748, 427);
            this.splitContainer1.SplitterDistance = 112;
            this.splitContainer1.TabIndex = 11;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.splitContainer1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.buttonStartCancel, 0, 1);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 78F));
            this.tableLayoutPanel1.Size = new Size(754, 511);
            this.tableLayoutPanel1.TabIndex = 12;
            // 
            // FrmUpdater
            // 
            this.AutoScaleDimensions = new SizeF(7F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(754, 511);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(4);
            this.Name = "FrmUpdater";
            this.Text = "升级工具";
            ((ISupportInitialize)(this.dataGridViewLogs)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
