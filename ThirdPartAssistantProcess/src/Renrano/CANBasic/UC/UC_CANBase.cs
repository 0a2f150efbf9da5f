// UC_CANBase: one CAN network of the assistant (a PCAN or CXCAN adapter): its name, its connect box,
// the frames it receives handed on to the pages and to its log. Frm_MainForm.frmCANConfigs holds
// them. Missing from the first commit; written from its callers (Frm_MainForm, FrmConfig, the AutoCal
// screens) and its subclasses UC_PCan and FrmCANConfig.
using System;
using System.Drawing;
using System.Reactive.Subjects;
using System.Threading;
using System.Windows.Forms;
using Renrano.CANBasic.Models;
using Renrano.Component.Oscilloscope.Model;
using Renrano.Core;

namespace Renrano.CANBasic.UC
{
    public class UC_CANBase : UserControl
    {
        /// <summary>Every frame any network receives, with the network.</summary>
        public static event Action<UC_CANBase, MessageStatus> OnFrameReceived;

        public GroupBox groupBox1 = new GroupBox { Dock = DockStyle.Fill };
        protected readonly ComboBox comboBoxBaud = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 90 };
        protected readonly Button buttonConnect = new Button { Text = "连接", AutoSize = true };
        protected readonly Label labelState = new Label { AutoSize = true, ForeColor = Color.Red, Text = "未连接" };
        private Thread readThread;
        private volatile bool reading;

        /// <summary>网络名称</summary>
        public string CANNetName { get; set; }

        public string TitleString
        {
            get { return groupBox1.Text; }
            set { groupBox1.Text = value; }
        }

        /// <summary>Each received frame.</summary>
        public Action<MessageStatus> GetCANMessage;

        /// <summary>The connection state, as shown.</summary>
        public Action<string> ActionGetStatus;

        /// <summary>The data of each received frame, as hex text.</summary>
        public readonly Subject<string> subjectPcanUpdateMessage = new Subject<string>();

        public readonly Subject<MessageStatus> subjectPcanUpdateMessageMessageStatus = new Subject<MessageStatus>();

        public IFlashLogger flashLoggerExtension;

        public bool IsConnected { get; private set; }

        public UC_CANBase()
        {
            Height = 80;
            Width = 420;
            comboBoxBaud.Items.AddRange(new object[] { "125K", "250K", "500K", "1M" });
            comboBoxBaud.SelectedIndex = 2;
            var row = new FlowLayoutPanel { Dock = DockStyle.Fill };
            row.Controls.Add(comboBoxBaud);
            row.Controls.Add(buttonConnect);
            row.Controls.Add(labelState);
            groupBox1.Controls.Add(row);
            Controls.Add(groupBox1);
            buttonConnect.Click += (s, e) => { if (IsConnected) Disconnect(); else Connect(); };
        }

        public void SetName(string name)
        {
            CANNetName = name;
            Name = name;
            TitleString = name;
        }

        public void SetGroupBoxSize(int height)
        {
            Height = height;
        }

        /// <summary>Whether the network is open.</summary>
        public bool ShowConnect() => IsConnected;

        /// <summary>Opens the adapter and starts reading; false when it does not open.</summary>
        public bool Connect()
        {
            if (IsConnected)
                return true;
            IsConnected = Open(comboBoxBaud.Text);
            ShowState(IsConnected ? "已连接" : "连接失败");
            if (IsConnected)
            {
                reading = true;
                readThread = new Thread(ReadLoop) { IsBackground = true, Name = "CAN " + CANNetName };
                readThread.Start();
            }
            return IsConnected;
        }

        public void Disconnect()
        {
            reading = false;
            if (IsConnected)
                Close();
            IsConnected = false;
            ShowState("未连接");
        }

        /// <summary>Opens this log of received frames: Desktop/category/logTitle.</summary>
        public void StartLog_title(string logTitle, string category = "Logs")
        {
            if (flashLoggerExtension == null || string.IsNullOrEmpty(logTitle))
                return;
            flashLoggerExtension.GetCustomLogger(logTitle, category, false, "Time,ID,Data\r\n", Service.ProgramDesktop);
            flashLoggerExtension.IsWriting = true;
        }

        /// <summary>Sends a frame with an extended identifier; false when it is not sent.</summary>
        public bool Send(uint id, byte[] data) => IsConnected && Transmit(id, data);

        protected virtual bool Open(string baud) => false;

        protected virtual void Close()
        {
        }

        protected virtual bool Transmit(uint id, byte[] data) => false;

        /// <summary>The next received frame, or null when none is waiting.</summary>
        protected virtual MessageStatus Receive() => null;

        private void ReadLoop()
        {
            while (reading)
            {
                MessageStatus message = Receive();
                if (message == null)
                {
                    Thread.Sleep(5);
                    continue;
                }
                GetCANMessage?.Invoke(message);
                subjectPcanUpdateMessage.OnNext(message.CanFrameData);
                subjectPcanUpdateMessageMessageStatus.OnNext(message);
                OnFrameReceived?.Invoke(this, message);
                if (flashLoggerExtension != null && flashLoggerExtension.IsWriting)
                    flashLoggerExtension.Info(DateTime.Now.ToString("HH:mm:ss.fff") + "," + message.IdString + "," + message.CanFrameData);
            }
        }

        private void ShowState(string text)
        {
            ActionGetStatus?.Invoke(text);
            if (IsHandleCreated)
                BeginInvoke((Action)(() => { labelState.Text = text; labelState.ForeColor = IsConnected ? Color.Green : Color.Red; }));
            else
            {
                labelState.Text = text;
                labelState.ForeColor = IsConnected ? Color.Green : Color.Red;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Disconnect();
            base.Dispose(disposing);
        }
    }
}
