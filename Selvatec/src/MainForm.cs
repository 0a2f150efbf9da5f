/*
 * Implements the main window of a six-channel virtual oscilloscope, which fills an
 * OscilloscopeControl with channel data from generated test files, from a saved CSV file, or from
 * live samples read over a serial channel. A live session starts in toolStripButtonChSel_Click,
 * which builds one memory buffer per configured channel and calls StartSample. StartSample opens
 * the channel, sends the channel addresses, then writes a long-running control message. That
 * message's events are marshalled with BeginInvoke to DataReceived and OnCompleted on the UI
 * thread. DataReceived pads lost frames, optionally writes CSV rows and feeds the display, and
 * OnCompleted tears the session down. runState is Started from StartSample until OnCompleted, and
 * the other handlers return early while it is Started.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Windows.Forms;

using Communication.Channel;
using Communication.Bootstrap;
using Communication.Channel.Serial;
using Communication.Message;
using Communication.Message.Osc;
using Selvatec.Logging;
using Selvatec.Coff;
using Oscilloscope.ChannelBuffer;
using Oscilloscope.Adjust;
using Selvatec.VirtualOscilloscope;

namespace Selvatec
{
	/// <summary>
	/// Summary description for MainForm
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		#region define attribute
        /// <summary>
        /// Set to Started in StartSample only after the control message is written, and back to
        /// Stoped only in OnCompleted; the start, file-load, update and settings handlers and
        /// OnClosing all check it.
        /// </summary>
        private enum RunState { Stoped = 0, Started = 1 }
        /// <summary>
        /// Channel numbers run from 1 to CHANNEL_COUNT in SystemSetting.Channels and in the buffer
        /// dictionaries, and from 0 to CHANNEL_COUNT - 1 in tempFrameData; StartSample builds its
        /// address array with exactly six entries, so it must change along with this value.
        /// </summary>
        private static readonly int CHANNEL_COUNT = 6;

        private RunState runState;
        /// <summary>
        /// The serial channel of the current live session or firmware update; it is null when no
        /// live session is open.
        /// </summary>
        private Communication.Channel.Channel channel = null;
        /// <summary>
        /// The streaming control message of the live session, whose DataReceived and OnCompleted
        /// events drive sampling; StopSample cancels it.
        /// </summary>
        private ControlChannelMessage ctlMsg = null;

        /// <summary>
        /// Writer for the optional CSV save file; it is opened lazily by DataReceived and closed by
        /// StartSample, OnCompleted or a write failure.
        /// </summary>
        private StreamWriter swOfSaveFile = null;
        /// <summary>
        /// Counts the data rows written since the header; -1 means the next received batch must
        /// open a fresh file.
        /// </summary>
        private int hasWrittenPointCountToFile = 0;

        /// <summary>
        /// The last frame number (frame[0]) seen in this session; it is null until the first frame,
        /// so the first frame is never padded.
        /// </summary>
        private int? preFrameNo = null;
        /// <summary>
        /// One entry per used channel in ascending channel order; DataReceived and GetSaveStr map
        /// frame column i to entry i - 1.
        /// </summary>
        private List<ChannelBufferMemory> chMemoryBufs = null;
        private ulong receivedFrameCount = 0;
        private ulong paddingFrameCount = 0;
        /// <summary>
        /// A reusable sample row indexed by channel number minus 1; it is cleared to all null
        /// before every frame, so unused channels always pass null to the display.
        /// </summary>
        private short?[] tempFrameData = new short?[CHANNEL_COUNT];
        /// <summary>
        /// Pairs a 1-based channel number with the memory buffer that the display reads for that
        /// channel.
        /// </summary>
        class ChannelBufferMemory
        {
            public int ChSN;
            public IChannelBuffer buf;
            public ChannelBufferMemory(int channelSn, IChannelBuffer buffer)
            {
                this.ChSN = channelSn;
                this.buf = buffer;
            }
        }
        #endregion

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

		/// <summary>
		/// Receives the channel buffers and live samples; every load path ends in SetChannelBuffer
		/// here.
		/// </summary>
		private Selvatec.VirtualOscilloscope.OscilloscopeControl oscilloscopeControl1;
		private System.Windows.Forms.MenuStrip menuStrip;
		/// <summary>
		/// Hidden in InitializeComponent, so its LoadTestDataMenuItem child cannot be reached from
		/// the menu.
		/// </summary>
		private System.Windows.Forms.ToolStripMenuItem TestMenuItem;
		private System.Windows.Forms.ToolStripMenuItem LoadTestDataMenuItem;
		private System.Windows.Forms.ToolStrip toolStrip;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemSet;
		/// <summary>
		/// Labelled "启动" and wired to toolStripButtonChSel_Click, which starts a live session.
		/// </summary>
		private System.Windows.Forms.ToolStripButton toolStripButtonLoadDataFromDSP;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton toolStripButtonLoadDataFromFile;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemHelp;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemAbout;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton toolStripButtonStopRefresh;
		private System.Windows.Forms.StatusStrip statusStrip;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusRecStatus;
		private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemUpdate;
		/// <summary>
		/// Hidden test button wired to LoadTestDataMenuItem_Click.
		/// </summary>
		private System.Windows.Forms.ToolStripButton toolStripButton1;

		/// <summary>
		/// Constructor
		/// </summary>
		public MainForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// UI init
			this.runState = RunState.Stoped;
		}

        /// <summary>
        /// startup action call
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainForm_Load(object sender, EventArgs e)
        {
            // Recursively deletes the internal data directory at startup, and any error is
            // swallowed so the form still opens.
            try
            {
                // clear internal data dir first
                if (Directory.Exists(SystemSetting.INTERNAL_DATA_DIR))
                {
                    Directory.Delete(SystemSetting.INTERNAL_DATA_DIR, true);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// LoadTestDataMenuItem click event action callback
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LoadTestDataMenuItem_Click(object sender, EventArgs e)
        {
            // Reached from the test menu item and the hidden test button; it regenerates six data
            // files under the startup folder and shows them as channels 1 to 6.
            this.oscilloscopeControl1.ClearChannelBuffer();

            Dictionary<int, IChannelBuffer> filesOfChannel = new Dictionary<int, IChannelBuffer>();
            string testdataDir = Application.StartupPath + "\\" + "testdata";
            if (!Directory.Exists(testdataDir))
            {
                Directory.CreateDirectory(testdataDir);
            }
            for (int i = 0; i < CHANNEL_COUNT; i++)
            {
                // Any existing file is deleted first, so each run regenerates all six files.
                string temp = testdataDir + "\\" + "data" + (i + 1).ToString();
                if ( File.Exists(temp) )
                {
                    File.Delete(temp);
                }
                // i % 4 picks the curve kind: i = 0 and 4 (channels 1 and 5) get a single digital
                // curve, i = 1 and 5 (channels 2 and 6) a multiple digital curve, and i = 2 and 3
                // a sine curve.
                if (i % 4 == 0)
                {
                    TestDataGenerator.GenerateSingleDigitalCurve(temp, 50, 4000, 30);

                    IChannelBuffer f = ChannelBufferFactory.FileChannelBuffer(temp);
                    filesOfChannel.Add(i + 1, f);
                }
                else if (i % 4 == 1)
                {
                    TestDataGenerator.GenerateMultipleDigitalCurve(temp, 50, 4000, 30);

                    IChannelBuffer f = ChannelBufferFactory.FileChannelBuffer(temp);
                    filesOfChannel.Add(i + 1, f);
                }
                else
                {
                    // The fourth argument differs per sine channel: 2π for channel 3 (i = 2) and
                    // 3π for channel 4 (i = 3).
                    TestDataGenerator.GenerateSineCurve(temp, 50, 4000, i * Math.PI, 220, 30);

                    IChannelBuffer f = ChannelBufferFactory.FileChannelBuffer(temp);
                    filesOfChannel.Add(i + 1, f);
                }
            }

            this.oscilloscopeControl1.SetChannelBuffer(filesOfChannel);
            this.oscilloscopeControl1.SetWindowCenterTime(0);
        }

        /// <summary>
        /// toolStripButtonChSel click event action callback
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripButtonChSel_Click(object sender, EventArgs e)
        {
            // Start handler; it does nothing while a session runs and refuses to start until
            // SystemSetting reports valid settings.
            if (this.runState == RunState.Started)
            {
                return;
            }
            if (!SystemSetting.IsSettingValid())
            { // setting not valid
                MessageBox.Show("设置不正确，请先进行设置！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // clear old memory channel buffer
            chMemoryBufs = new List<ChannelBufferMemory>();

            // Every slot from 1 to 6 starts with an empty buffer so the display always gets six
            // keys; the loop below replaces only the used channels.
            Dictionary<int, IChannelBuffer> settingChannels = new Dictionary<int, IChannelBuffer>();
            for (int i = 1; i <= CHANNEL_COUNT; i++)
            {
                settingChannels.Add(i, ChannelBufferFactory.EmptyChannelBuffer());
            }
            for (int i = 1; i <= CHANNEL_COUNT; i++)
            {
                ChannelSeting setting = SystemSetting.Channels[i];
                // An address of 0 marks an unused channel, the same test StartSample and the
                // save-file header use.
                if (setting.Address.Value == 0)
                { // channel not use
                    continue;
                }

                SignalType sigType;
                // Only the three listed signal types are accepted; any other type throws here,
                // before SetChannelBuffer and StartSample run.
                if (SystemSetting.Channels[i].SignalType == CurveDataType.SignedAnalog)
                {
                    sigType = SignalType.AnalogSigned;
                }
                else if (SystemSetting.Channels[i].SignalType == CurveDataType.UnsignedAnalog)
                {
                    sigType = SignalType.AnalogUnsigned;
                }
                else if (SystemSetting.Channels[i].SignalType == CurveDataType.MultipleDigital)
                {
                    sigType = SignalType.DigitalMultiple;
                }
                else
                {
                    throw new Exception("not suppport SignalType:" + SystemSetting.Channels[i].SignalType);
                }
                // The same 30 appears in the window-centre calculation below.
                IChannelBuffer buffer = ChannelBufferFactory.MemoryChannelBuffer(SystemSetting.SampleFrenquency.Value, 30, sigType);
                settingChannels[i] = buffer;

                // Added in ascending channel order, which fixes which channel each incoming frame
                // column is stored to.
                this.chMemoryBufs.Add(new ChannelBufferMemory(i, buffer));
            }
            this.oscilloscopeControl1.SetChannelBuffer(settingChannels);
            // For example, if the current grade's value is 2, the centre time is 30 - 2 * 5 = 20.
            oscilloscopeControl1.SetWindowCenterTime(30 - TimePerCellAdjustGrade.Instance.GetValueOfGrade(oscilloscopeControl1.TimeLengthPerCellGrade) * 5);

            this.StartSample();
        }

        /// <summary>
        /// toolStripButtonLoadDataFromFile click event action callback
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripButtonLoadDataFromFile_Click(object sender, EventArgs e)
        {
            // Loads a saved CSV file into the display; it is ignored while a live session runs.
            if (this.runState == RunState.Started)
            {
                return;
            }

            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.DefaultExt = "csv";
            openFileDialog.CheckPathExists = true;
            openFileDialog.Filter = "CSV Files(*.csv)|*.csv";
            openFileDialog.SupportMultiDottedExtensions = false;
            openFileDialog.ValidateNames = true;
            openFileDialog.Multiselect = false;
            if (openFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            var dspSaveFileDataLoader = new DspDataSaveFileDataLoader(openFileDialog.FileName);
            // A null structure means the file could not be parsed; otherwise its description is
            // shown before loading.
            var fileStruct = dspSaveFileDataLoader.GetFileStruct();
            if (fileStruct == null) {
                MessageBox.Show("文件加载错误！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            MessageBox.Show(fileStruct.ToString(), "文件信息", MessageBoxButtons.OK, MessageBoxIcon.Information);

            Dictionary<int, IChannelBuffer> filesOfChannel = null;
            try
            {
                this.Cursor = Cursors.WaitCursor;
                List<int> loadChannels = new List<int>();
                // Requests every signal in the file by 0-based index, from 0 to Signals.Count - 1.
                for (int i = 0; i < fileStruct.Signals.Count; i++)
                {
                    loadChannels.Add(i);
                }
                var fileChannelBufferList = dspSaveFileDataLoader.Load(loadChannels.ToArray());
                // Returning here still runs the finally block, so the cursor is restored.
                if (fileChannelBufferList == null || fileChannelBufferList.Count == 0) {
                    MessageBox.Show("文件加载错误！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Six empty slots are filled first, and loaded items whose ChSN is outside 1 to 6
                // are dropped.
                filesOfChannel = new Dictionary<int, IChannelBuffer>();
                for (int i = 1; i <= CHANNEL_COUNT; i++)
                {
                    filesOfChannel.Add(i, ChannelBufferFactory.EmptyChannelBuffer());
                }
                foreach (var item in fileChannelBufferList) {
                    if (filesOfChannel.ContainsKey(item.ChSN)) { 
                        filesOfChannel[item.ChSN] = ChannelBufferFactory.FileChannelBuffer(item.Filepath);
                    }
                }
            }
            finally
            {
                this.Cursor = Cursors.Arrow;
            }

            this.oscilloscopeControl1.SetChannelBuffer(filesOfChannel);
            this.oscilloscopeControl1.SetWindowCenterTime(0);
        }

        /// <summary>
        /// OnClosing event action callback
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosing(CancelEventArgs e)
        {
            // Closing is refused while sampling; the user must stop and wait for OnCompleted to
            // set runState back to Stoped.
            if (this.runState == RunState.Started)
            {
                e.Cancel = true; // stop close form
                return;
            }
            base.OnClosing(e);

            this.oscilloscopeControl1.ClearChannelBuffer();
        }

        /// <summary>
        /// about menu item action callback
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolStripMenuItemAbout_Click(object sender, EventArgs e)
        {
            // Shows the about box modally over this form.
            AboutBox box = new AboutBox();
            box.StartPosition = FormStartPosition.CenterParent;
            box.ShowDialog();
        }

        /// <summary>
        /// toolStripButtonStopRefresh click event action callback
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripButtonStopRefresh_Click(object sender, EventArgs e)
        {
            StopSample();
        }

        /// <summary>
        /// Counts the used channels, opens the serial channel, sends the channel addresses and
        /// waits for the reply, then writes the control message without waiting. Each failure
        /// closes the channel and shows an error.
        /// </summary>
        private void StartSample()
        {
            int validChannelCount = 0;
            for (int i = 1; i <= CHANNEL_COUNT; i++)
            {
                if (SystemSetting.Channels[i].Address.Value != 0)
                {
                    validChannelCount++;
                }
            }

            // 8 data bits, one stop bit, no parity and 100 ms read and write timeouts; the read
            // buffer is 16 KiB here against 1 KiB in the firmware update.
            IDictionary<string, object> options = new Dictionary<string, object>();
            options.Add("baudRate", SystemSetting.BaudRate.Value);
            options.Add("dataBits", 8);
            options.Add("stopBits", StopBits.One);
            options.Add("parity", Parity.None);
            options.Add("readTimeoutMillis", 100);
            options.Add("writeTimeoutMillis", 100);
            options.Add("readBufferSize", 16 * 1024);
            options.Add("writeBufferSize", 1 * 1024);

            Address address1 = new SerialAddress(SystemSetting.PortName);
            ChannelFactory factory = new SerialChannelFactory();
            ClientBootstrap bootStrap1 = new ClientBootstrap(factory);
            bootStrap1.SetOptions(options);

            // Cleared first so a failed connect leaves channel null.
            this.channel = null;
            try
            {
                this.channel = bootStrap1.connect(address1);
            }
            catch (Exception ex)
            {
                InternalLoggerFactory.Logger.Error("未能取得一个有效通信通道", ex);
                MessageBox.Show("未能取得一个有效通信通道，通信故障！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // set channel
            short[] channelIds = new short[] { (short)SystemSetting.Channels[1].Address.Value, (short)SystemSetting.Channels[2].Address.Value, (short)SystemSetting.Channels[3].Address.Value, (short)SystemSetting.Channels[4].Address.Value, (short)SystemSetting.Channels[5].Address.Value, (short)SystemSetting.Channels[6].Address.Value };
            // Carries all six addresses in channel order, including 0 for unused slots.
            AddrSetChannelMessage addrMsg = new AddrSetChannelMessage(channelIds);
            addrMsg.SetSendTimeoutMillis(1000);
            addrMsg.SetSpaceReceiveTimeoutMillis(1000);
            addrMsg.SetTotalReceiveTimeoutMillis(1000);
            try
            {
                // The wait blocks the UI thread until the reply arrives or the 1000 ms limits
                // expire.
                this.channel.WriteAsync(addrMsg);
                addrMsg.AwaitUninterruptibly();
                // Two failure cases: the message itself failed, with its cause wrapped, or the
                // device replied with an error code other than SUCCESS.
                if (!addrMsg.IsSuccess())
                {
                    throw new Exception("地址设置消息处理失败", addrMsg.GetCause());
                }
                Int32 resultCode = (Int32)addrMsg.ErrorCode;
                if(resultCode != (Int32)OscErrorCode.SUCCESS){
                    throw new Exception("地址设置消息处理失败", new Exception("消息错误码不是 SUCCESS"));
                }
            }
            catch (Exception ex)
            {
                // Close is followed by polling IsClosed every 500 ms on the UI thread until the
                // channel reports closed.
                this.channel.Close();
                while (!this.channel.IsClosed())
                {
                    System.Threading.Thread.Sleep(500); // sleep 0.5 second ;
                }
                this.channel = null;
                // Logs the function code, error code and hex dumps of both directions for
                // diagnosis.
                InternalLoggerFactory.Logger.Error(string.Format("write data [fun={0} errorcode={1}] error, sendmsg:{2}, receivemsg:{3}", addrMsg.Fun, addrMsg.ErrorCode.ToString(), addrMsg.HexDumpSendMessage(), addrMsg.HexDumpReceiveMessage()), ex);
                MessageBox.Show("设置通道地址错误！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            this.ctlMsg = null;
            try
            {
                this.ctlMsg = new ControlChannelMessage(validChannelCount);
                this.ctlMsg.SetSendTimeoutMillis(1000);
                this.ctlMsg.SetSpaceReceiveTimeoutMillis(1000);
                // The total receive limit is int.MaxValue, unlike the address message's 1000 ms,
                // so that limit does not end the streaming message; the send and space timeouts
                // stay at 1000 ms.
                this.ctlMsg.SetTotalReceiveTimeoutMillis(int.MaxValue);

                // Both handlers are attached before the message is written.
                this.ctlMsg.OnCompleted += new MessageCompletedEventHandler(Msg_OnCompleted);
                this.ctlMsg.DataReceived += new DataReceivedEventHandler(Msg_DataReceived);

                // Any writer left over is closed, and setting the counter to -1 makes the first
                // DataReceived batch open a new file with a header.
                if (this.swOfSaveFile != null)
                {
                    this.swOfSaveFile.Close();
                    this.swOfSaveFile.Dispose();
                    this.swOfSaveFile = null;
                }
                this.hasWrittenPointCountToFile = -1;

                // Not awaited; the end of the stream arrives through Msg_OnCompleted.
                this.channel.WriteAsync(this.ctlMsg);

                // Started is set only after WriteAsync returns without throwing.
                this.runState = RunState.Started;
                this.oscilloscopeControl1.StartRefresh();

                this.toolStripStatusLabel.Text = string.Empty;
            }
            catch (Exception ex)
            {
                // Undoes the partial start in the same order as OnCompleted: channel, event
                // handlers, save file, buffer list and counters.
                this.channel.Close();
                while (!this.channel.IsClosed())
                {
                    System.Threading.Thread.Sleep(500); // sleep 0.5 second ;
                }
                this.channel = null;

                // Removing with new delegate instances works because delegates with the same
                // target and method compare equal.
                this.ctlMsg.OnCompleted -= new MessageCompletedEventHandler(Msg_OnCompleted);
                this.ctlMsg.DataReceived -= new DataReceivedEventHandler(Msg_DataReceived);

                if (this.swOfSaveFile != null)
                {
                    this.swOfSaveFile.Close();
                    this.swOfSaveFile.Dispose();
                    this.swOfSaveFile = null;
                }
                if (this.chMemoryBufs != null)
                {
                    this.chMemoryBufs.Clear();
                    this.chMemoryBufs = null;
                }
                this.preFrameNo = null;
                this.receivedFrameCount = 0;
                this.paddingFrameCount = 0;

                InternalLoggerFactory.Logger.Error(string.Format("write data [fun={0} errorcode={1}] error, sendmsg:{2}, receivemsg:{3}", ctlMsg.Fun, ctlMsg.ErrorCode.ToString(), ctlMsg.HexDumpSendMessage(), ctlMsg.HexDumpReceiveMessage()), ex);
                this.ctlMsg = null;
                MessageBox.Show("启动失败！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// serial communication data received event acction callback
        /// </summary>
        /// <param name="frames"></param>
        private void Msg_DataReceived(List<Int16[]> frames)
        {
            // BeginInvoke queues DataReceived on the form's thread and returns without waiting, so
            // display and file state are only touched on that thread.
            this.BeginInvoke(new DataReceivedEventHandler(this.DataReceived), new object[] { frames });
        }
        /// <summary>
        /// serial communication message completed event acction callback
        /// </summary>
        /// <param name="channelMessage"></param>
        private void Msg_OnCompleted(ChannelMessage channelMessage)
        {
            // The completion is queued the same way, so OnCompleted runs on the form's thread
            // after any DataReceived calls queued before it.
            this.BeginInvoke(new MessageCompletedEventHandler((cmsg) => OnCompleted(cmsg)), new object[] { channelMessage });
        }

        /// <summary>
        /// Handles one batch of frames. frame[0] is an 8-bit frame number and frame[1..] hold
        /// samples in chMemoryBufs order. Gaps in the numbering are filled with empty rows in the
        /// file and null samples in the display.
        /// </summary>
        private void DataReceived(List<Int16[]> frames)
        {
            try
            {
                if (SystemSetting.isSaveDataToFile)
                {
                    // The file is rotated when the count exceeds the limit or is -1 after a start;
                    // the check runs once per batch, so a file can exceed the limit by up to one
                    // batch of rows.
                    if (hasWrittenPointCountToFile > SystemSetting.maxPointCountOfFile || hasWrittenPointCountToFile < 0)
                    {
                        try
                        {
                            this.hasWrittenPointCountToFile = 0;
                            if (swOfSaveFile != null)
                            {
                                swOfSaveFile.Close();
                                swOfSaveFile.Dispose();
                                swOfSaveFile = null;
                            }
                            // Only one backup is kept: an older backup is deleted and the current
                            // file is renamed to take its place.
                            if (File.Exists(SystemSetting.DataSavedFileName))
                            {
                                File.Delete(getBackupFileNameOfSavedFile(SystemSetting.DataSavedFileName));
                                File.Move(SystemSetting.DataSavedFileName, getBackupFileNameOfSavedFile(SystemSetting.DataSavedFileName));
                            }
                            // Overwrites the file in ASCII.
                            swOfSaveFile = new StreamWriter(SystemSetting.DataSavedFileName, false, Encoding.ASCII);

                            // The header is the sample frequency followed by ",ADDR#Type" for each
                            // used channel, with a 4-digit hex address; for example, 1000 Hz with
                            // channel 1 at address 0x12, signed, gives "1000,0012#SignedAnalog".
                            StringBuilder record = new StringBuilder(128);
                            record.Append(SystemSetting.SampleFrenquency.Value.ToString());
                            for (int i = 1; i <= CHANNEL_COUNT; i++)
                            {
                                ChannelSeting setting = SystemSetting.Channels[i];
                                if (setting.Address.Value == 0)
                                { // channel not use
                                    continue;
                                }
                                record.Append(string.Format(",{0}#{1}", setting.Address.Value.ToString("X4"), setting.SignalType.ToString()));
                            }
                            swOfSaveFile.WriteLine(record.ToString());
                        }
                        catch (Exception ex)
                        {
                            // A failure switches saving off globally and drops the writer, while
                            // the display keeps receiving samples.
                            SystemSetting.isSaveDataToFile = false;
                            if (swOfSaveFile != null)
                            {
                                swOfSaveFile.Close();
                                swOfSaveFile.Dispose();
                                swOfSaveFile = null;
                            }
                            InternalLoggerFactory.Logger.Error(string.Format("open or create file: {0} failed", SystemSetting.DataSavedFileName), ex);
                        }
                    }
                }

                foreach (Int16[] frame in frames)
                {
                    this.receivedFrameCount++;
                    int currentPaddingFrameCount = 0;
                    if (this.preFrameNo != null)
                    {
                        // Frame numbers wrap at 256. If prev = 10 and frame = 13, 11 is expected
                        // and 2 frames are padded. If prev = 254 and frame = 1, 255 is expected
                        // and 1 + 256 - 255 = 2 frames are padded. A repeated number (prev = 10,
                        // frame = 10) gives 10 + 256 - 11 = 255 padded frames.
                        int currentNo = (this.preFrameNo.Value + 1) % 256;
                        if (currentNo != frame[0])
                        { // 帧丢失，待填充部分
                            if (currentNo < frame[0])
                            {
                                currentPaddingFrameCount = frame[0] - currentNo;
                            }
                            else
                            {
                                currentPaddingFrameCount = frame[0] + 256 - currentNo;
                            }
                        }
                        this.preFrameNo = frame[0];
                    }
                    else
                    {
                        this.preFrameNo = frame[0];
                    }

                    // Accumulated for the status line shown by OnCompleted.
                    this.paddingFrameCount += (ulong)currentPaddingFrameCount;

                    // Padding rows are written before the real row; they are empty rows with the
                    // same number of columns.
                    if (SystemSetting.isSaveDataToFile && swOfSaveFile != null)
                    {
                        // save to file
                        try
                        {
                            // save padding data
                            for (int i = 0; i < currentPaddingFrameCount; i++)
                            {
                                swOfSaveFile.WriteLine(GetSaveStr(frame, true));
                                hasWrittenPointCountToFile++;
                            }
                            // save normal data
                            swOfSaveFile.WriteLine(GetSaveStr(frame, false));
                            hasWrittenPointCountToFile++;
                        }
                        catch (Exception ex)
                        {
                            // A write failure disables saving and drops the writer, as an open
                            // failure does.
                            SystemSetting.isSaveDataToFile = false;
                            if (swOfSaveFile != null)
                            {
                                swOfSaveFile.Close();
                                swOfSaveFile.Dispose();
                                swOfSaveFile = null;
                            }
                            InternalLoggerFactory.Logger.Error(string.Format("write to file: {0} failed", SystemSetting.DataSavedFileName), ex);
                        }
                    }

                    // Padding pushes all-null rows to the display, as many as were written to the
                    // file.
                    for (int c = 0; c < tempFrameData.Length; c++)
                    {
                        tempFrameData[c] = null;
                    }
                    for (int i = 0; i < currentPaddingFrameCount; i++)
                    {
                        oscilloscopeControl1.AddSampleData(tempFrameData);
                    }
                    // Places column i into its channel's slot. For example, with channels 2 and 5
                    // used, frame {7, a, b} sets slot 1 to a and slot 4 to b. An exception here is
                    // caught below, logged, and the rest of the batch is skipped.
                    for (int i = 1; i < frame.Length; i++)
                    {
                        tempFrameData[this.chMemoryBufs[i - 1].ChSN - 1] = frame[i];
                    }
                    oscilloscopeControl1.AddSampleData(tempFrameData);
                }
            }
            catch (Exception ex)
            {
                // Any failure in the batch is logged and not rethrown, so the session keeps
                // running.
                InternalLoggerFactory.Logger.Error("deal with receive frame data error.", ex);
            }
        }
        /// <summary>
        /// A data row is the frame number as unsigned, then each sample, written signed for
        /// SignedAnalog channels and as UInt16 otherwise (-1 becomes "65535"). An empty row is
        /// frame.Length - 1 commas; for example, a 3-element frame gives ",,", three empty fields.
        /// </summary>
        private string GetSaveStr(Int16[] framedata, bool isEmpty)
        {
            StringBuilder builder = new StringBuilder(128);
            if (!isEmpty)
            {
                for (int i = 0; i < framedata.Length; i++)
                {
                    if ( i == 0)
                    {
                        if (builder.Length > 0)
                        {
                            builder.Append(string.Format(",{0}", ((UInt16)framedata[i]).ToString()));
                        }
                        else
                        {
                            builder.Append(string.Format("{0}", ((UInt16)framedata[i]).ToString()));
                        }
                    }
                    else
                    {
                        string val;
                        // Uses the same column-to-channel mapping as DataReceived.
                        if (SystemSetting.Channels[chMemoryBufs[i - 1].ChSN].SignalType == CurveDataType.SignedAnalog)
                        {
                            val = framedata[i].ToString();
                        }
                        else
                        {
                            val = ((UInt16)framedata[i]).ToString();
                        }
                        if (builder.Length > 0)
                        {
                            builder.Append(string.Format(",{0}", val));
                        }
                        else
                        {
                            builder.Append(string.Format("{0}", val));
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < framedata.Length-1; i++)
                {
                    builder.Append(",");
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// serial communication message completed event acction callback
        /// </summary>
        /// <param name="channelMessage"></param>
        private void OnCompleted(ChannelMessage channelMessage)
        {
            // Sleeps 1000 ms on the UI thread before reporting and tearing down.
            System.Threading.Thread.Sleep(1000);
            // Shows the counts before they are reset below.
            toolStripStatusLabel.Text = string.Format("接收数据完成：总帧数={0} 填充帧数={1}", this.receivedFrameCount, this.paddingFrameCount);

            // Closes the channel and waits for it, as StartSample's error path does, then detaches
            // both handlers.
            this.channel.Close();
            while (!this.channel.IsClosed())
            {
                System.Threading.Thread.Sleep(500); // sleep 0.5 second ;
            }
            this.channel = null;
            this.ctlMsg.OnCompleted -= new MessageCompletedEventHandler(Msg_OnCompleted);
            this.ctlMsg.DataReceived -= new DataReceivedEventHandler(Msg_DataReceived);
            this.ctlMsg = null;

            if (this.swOfSaveFile != null)
            {
                try
                {
                    this.swOfSaveFile.Close();
                    this.swOfSaveFile.Dispose();
                    this.swOfSaveFile = null;
                }
                catch { }
            }
            // Set back to -1 so the next session starts a new save file.
            this.hasWrittenPointCountToFile = -1;
            if (this.chMemoryBufs != null)
            {
                this.chMemoryBufs.Clear();
                this.chMemoryBufs = null;
            }
            this.preFrameNo = null;
            this.receivedFrameCount = 0;
            this.paddingFrameCount = 0;

            // Back to Stoped, which unblocks the other handlers and closing; only a non-null cause
            // shows an error box, otherwise the status line reports the end.
            this.runState = RunState.Stoped;
            if (channelMessage.GetCause() != null)
            {
                MessageBox.Show("数据接收异常终止！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Only requests the stop; runState stays Started until the cancelled message completes and
        /// OnCompleted does the teardown.
        /// </summary>
        private void StopSample()
        {
            if (this.runState == RunState.Stoped)
            {// already stop
                return;
            }

            this.oscilloscopeControl1.StopRefresh();
            this.ctlMsg.Cancel();
        }


        /// <summary>
        /// Firmware update, ignored while sampling. It opens a channel on the port and baud rate
        /// chosen in FlashUpdateForm, hands it to a DSP or FPGA update dialog, and closes it in
        /// finally.
        /// </summary>
        private void ToolStripMenuItemUpdate_Click(object sender, EventArgs e)
        {
            if (this.runState == RunState.Started)
            {
                return;
            }
            var updateForm = new FlashUpdateForm();
            updateForm.StartPosition = FormStartPosition.CenterParent;
            if (updateForm.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }

            IDictionary<string, object> options = new Dictionary<string, object>();
            options.Add("baudRate", updateForm.Baudrate);
            options.Add("dataBits", 8);
            options.Add("stopBits", StopBits.One);
            options.Add("parity", Parity.None);
            options.Add("readTimeoutMillis", 100);
            options.Add("writeTimeoutMillis", 100);
            options.Add("readBufferSize", 1 * 1024);
            options.Add("writeBufferSize", 1 * 1024);

            Address address1 = new SerialAddress(updateForm.Port);
            ChannelFactory factory = new SerialChannelFactory();
            ClientBootstrap bootStrap1 = new ClientBootstrap(factory);
            bootStrap1.SetOptions(options);
            this.channel = null;
            try
            {
                this.channel = bootStrap1.connect(address1);
            }
            catch (Exception ex)
            {
                InternalLoggerFactory.Logger.Error("打开串口失败", ex);
                MessageBox.Show("打开串口失败！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                // The path is chosen by whether the update type's enum name contains "DSP".
                if (Enum.GetName(typeof(FlashUpdateType), updateForm.UpdateType).Contains("DSP"))
                {
                    Coffile coff = null;
                    try
                    {
                        // A parse error is logged and leaves coff null, which shows the error box
                        // below.
                        coff = CoffParser.GetCoffile(updateForm.FirmwareFile);
                    }
                    catch (Exception ex)
                    {
                        InternalLoggerFactory.Logger.Error("读取固件文件失败", ex);
                    }
                    if (coff == null)
                    {
                        MessageBox.Show("读取固件文件失败！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        // The child form uses the open channel until its modal dialog returns,
                        // after which finally closes the channel.
                        var dspUpdateForm = new DspUpdateForm(channel, updateForm.UpdateType, updateForm.IsUpdateKernal, coff);
                        dspUpdateForm.StartPosition = FormStartPosition.CenterParent;
                        dspUpdateForm.ShowDialog(this);
                        dspUpdateForm.Dispose();
                    }
                }
                else
                {
                    var fpgaUpdateForm = new FpgaUpdateForm(channel, updateForm.UpdateType, updateForm.FirmwareFile);
                    fpgaUpdateForm.StartPosition = FormStartPosition.CenterParent;
                    fpgaUpdateForm.ShowDialog(this);
                    fpgaUpdateForm.Dispose();
                }
            }
            finally
            {
                // A failure to close is logged and reported but not rethrown.
                try
                {
                    this.channel.Close();
                }
                catch (Exception ex)
                {
                    InternalLoggerFactory.Logger.Error("关闭串口失败", ex);
                    MessageBox.Show("关闭串口失败！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Opens the settings dialog modally; it is ignored while sampling.
        /// </summary>
        private void ToolStripMenuItemSet_Click(object sender, EventArgs e)
        {
            if (this.runState == RunState.Started)
            {
                return;
            }

            DspDataLoadForm dataLoadForm = new DspDataLoadForm();
            dataLoadForm.ShowDialog();
            dataLoadForm.Dispose();
        }

        /// <summary>
        /// Inserts "_backup" before the last occurrence of the extension in the full path, for
        /// example "C:\d\data.csv" gives "C:\d\data_backup.csv".
        /// </summary>
        private string getBackupFileNameOfSavedFile(string filePathName)
        {
            string ext = Path.GetExtension(filePathName);
            string fileFullPath = Path.GetFullPath(filePathName);
            return fileFullPath.Substring(0, fileFullPath.LastIndexOf(ext)) + "_backup" + ext;
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes the designer components, then the form.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.menuStrip = new System.Windows.Forms.MenuStrip();
			this.TestMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.LoadTestDataMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripMenuItemSet = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripMenuItemUpdate = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripMenuItemHelp = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripMenuItemAbout = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStrip = new System.Windows.Forms.ToolStrip();
			this.toolStripButtonLoadDataFromDSP = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonStopRefresh = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonLoadDataFromFile = new System.Windows.Forms.ToolStripButton();
			this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
			this.statusStrip = new System.Windows.Forms.StatusStrip();
			this.toolStripStatusRecStatus = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.oscilloscopeControl1 = new Selvatec.VirtualOscilloscope.OscilloscopeControl();
			this.menuStrip.SuspendLayout();
			this.toolStrip.SuspendLayout();
			this.statusStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuStrip
			// 
			this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.TestMenuItem,
            this.ToolStripMenuItemSet,
            this.ToolStripMenuItemUpdate,
            this.ToolStripMenuItemHelp});
			this.menuStrip.Location = new System.Drawing.Point(0, 0);
			this.menuStrip.Name = "menuStrip";
			this.menuStrip.Size = new System.Drawing.Size(792, 24);
			this.menuStrip.TabIndex = 1;
			this.menuStrip.Text = "menuStrip1";
			// 
			// TestMenuItem
			// 
			this.TestMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.LoadTestDataMenuItem});
			this.TestMenuItem.Name = "TestMenuItem";
			this.TestMenuItem.Size = new System.Drawing.Size(41, 20);
			this.TestMenuItem.Text = "测试";
			this.TestMenuItem.Visible = false;
			// 
			// LoadTestDataMenuItem
			// 
			this.LoadTestDataMenuItem.Name = "LoadTestDataMenuItem";
			this.LoadTestDataMenuItem.Size = new System.Drawing.Size(142, 22);
			this.LoadTestDataMenuItem.Text = "加载测试数据";
			this.LoadTestDataMenuItem.Click += new System.EventHandler(this.LoadTestDataMenuItem_Click);
			// 
			// ToolStripMenuItemSet
			// 
			this.ToolStripMenuItemSet.Name = "ToolStripMenuItemSet";
			this.ToolStripMenuItemSet.Size = new System.Drawing.Size(41, 20);
			this.ToolStripMenuItemSet.Text = "设置";
			this.ToolStripMenuItemSet.Click += new System.EventHandler(this.ToolStripMenuItemSet_Click);
			// 
			// ToolStripMenuItemUpdate
			// 
			this.ToolStripMenuItemUpdate.Name = "ToolStripMenuItemUpdate";
			this.ToolStripMenuItemUpdate.Size = new System.Drawing.Size(65, 20);
			this.ToolStripMenuItemUpdate.Text = "固件升级";
			this.ToolStripMenuItemUpdate.Click += new System.EventHandler(this.ToolStripMenuItemUpdate_Click);
			// 
			// ToolStripMenuItemHelp
			// 
			this.ToolStripMenuItemHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItemAbout});
			this.ToolStripMenuItemHelp.Name = "ToolStripMenuItemHelp";
			this.ToolStripMenuItemHelp.Size = new System.Drawing.Size(41, 20);
			this.ToolStripMenuItemHelp.Text = "帮助";
			// 
			// ToolStripMenuItemAbout
			// 
			this.ToolStripMenuItemAbout.Name = "ToolStripMenuItemAbout";
			this.ToolStripMenuItemAbout.Size = new System.Drawing.Size(94, 22);
			this.ToolStripMenuItemAbout.Text = "关于";
			this.ToolStripMenuItemAbout.Click += new System.EventHandler(this.ToolStripMenuItemAbout_Click);
			// 
			// toolStrip
			// 
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonLoadDataFromDSP,
            this.toolStripSeparator1,
            this.toolStripButtonStopRefresh,
            this.toolStripSeparator2,
            this.toolStripButtonLoadDataFromFile,
            this.toolStripButton1});
			this.toolStrip.Location = new System.Drawing.Point(0, 24);
			this.toolStrip.Name = "toolStrip";
			this.toolStrip.Size = new System.Drawing.Size(792, 25);
			this.toolStrip.TabIndex = 2;
			this.toolStrip.Text = "toolStrip1";
			// 
			// toolStripButtonLoadDataFromDSP
			// 
			this.toolStripButtonLoadDataFromDSP.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripButtonLoadDataFromDSP.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonLoadDataFromDSP.Image")));
			this.toolStripButtonLoadDataFromDSP.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonLoadDataFromDSP.Name = "toolStripButtonLoadDataFromDSP";
			this.toolStripButtonLoadDataFromDSP.Size = new System.Drawing.Size(33, 22);
			this.toolStripButtonLoadDataFromDSP.Text = "启动";
			this.toolStripButtonLoadDataFromDSP.Click += new System.EventHandler(this.toolStripButtonChSel_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// toolStripButtonStopRefresh
			// 
			this.toolStripButtonStopRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripButtonStopRefresh.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonStopRefresh.Image")));
			this.toolStripButtonStopRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonStopRefresh.Name = "toolStripButtonStopRefresh";
			this.toolStripButtonStopRefresh.Size = new System.Drawing.Size(33, 22);
			this.toolStripButtonStopRefresh.Text = "停止";
			this.toolStripButtonStopRefresh.Click += new System.EventHandler(this.toolStripButtonStopRefresh_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// toolStripButtonLoadDataFromFile
			// 
			this.toolStripButtonLoadDataFromFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripButtonLoadDataFromFile.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonLoadDataFromFile.Image")));
			this.toolStripButtonLoadDataFromFile.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonLoadDataFromFile.Name = "toolStripButtonLoadDataFromFile";
			this.toolStripButtonLoadDataFromFile.Size = new System.Drawing.Size(93, 22);
			this.toolStripButtonLoadDataFromFile.Text = "从文件加载数据";
			this.toolStripButtonLoadDataFromFile.Click += new System.EventHandler(this.toolStripButtonLoadDataFromFile_Click);
			// 
			// toolStripButton1
			// 
			this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
			this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButton1.Name = "toolStripButton1";
			this.toolStripButton1.Size = new System.Drawing.Size(33, 22);
			this.toolStripButton1.Text = "test";
			this.toolStripButton1.Visible = false;
			this.toolStripButton1.Click += new System.EventHandler(this.LoadTestDataMenuItem_Click);
			// 
			// statusStrip
			// 
			this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusRecStatus,
            this.toolStripStatusLabel});
			this.statusStrip.Location = new System.Drawing.Point(0, 544);
			this.statusStrip.Name = "statusStrip";
			this.statusStrip.Size = new System.Drawing.Size(792, 22);
			this.statusStrip.TabIndex = 3;
			this.statusStrip.Text = "statusStrip1";
			// 
			// toolStripStatusRecStatus
			// 
			this.toolStripStatusRecStatus.Name = "toolStripStatusRecStatus";
			this.toolStripStatusRecStatus.Size = new System.Drawing.Size(0, 17);
			// 
			// toolStripStatusLabel
			// 
			this.toolStripStatusLabel.Name = "toolStripStatusLabel";
			this.toolStripStatusLabel.Size = new System.Drawing.Size(11, 17);
			this.toolStripStatusLabel.Text = " ";
			// 
			// oscilloscopeControl1
			// 
			this.oscilloscopeControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.oscilloscopeControl1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.oscilloscopeControl1.Location = new System.Drawing.Point(0, 49);
			this.oscilloscopeControl1.Margin = new System.Windows.Forms.Padding(0);
			this.oscilloscopeControl1.Name = "oscilloscopeControl1";
			this.oscilloscopeControl1.Size = new System.Drawing.Size(792, 495);
			this.oscilloscopeControl1.TabIndex = 0;
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(792, 566);
			this.Controls.Add(this.statusStrip);
			this.Controls.Add(this.toolStrip);
			this.Controls.Add(this.oscilloscopeControl1);
			this.Controls.Add(this.menuStrip);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MainMenuStrip = this.menuStrip;
			this.MinimumSize = new System.Drawing.Size(800, 600);
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Virtual Oscilloscope";
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.menuStrip.ResumeLayout(false);
			this.menuStrip.PerformLayout();
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.statusStrip.ResumeLayout(false);
			this.statusStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
