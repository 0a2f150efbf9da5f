// UC_RecordCommunicationLog: the communication log viewer/recorder. While IsRecordFile is on, every frame
// the main window reports (OnActionGetReceivedData, ...ThroughSerialPort) is shown and appended to a
// dated text file under Log\Communication. Missing from the first commit; written from its callers.
using System;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;
using Renrano.Core;

namespace ShineBus.UI
{
    public class UC_RecordCommunicationLog : UserControl
    {
        /// <summary>Frames are recorded (the callers report them only while this is on).</summary>
        public static bool IsRecordFile;
        /// <summary>A frame or step text; true for a frame sent.</summary>
        public static Action<string, bool> OnActionGetReceivedData;
        /// <summary>A frame on the port given; true for a frame sent.</summary>
        public static Action<string, SerialPort, bool> OnActionGetReceivedDataThroughSerialPort;

        private static readonly object fileLock = new object();
        internal readonly TextBox txtLog = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 9f) };
        internal readonly CheckBox chkRecord = new CheckBox { Text = "Record", AutoSize = true };
        private readonly Action<string, bool> onData;
        private readonly Action<string, SerialPort, bool> onPortData;

        public UC_RecordCommunicationLog()
        {
            Panel top = new Panel { Dock = DockStyle.Top, Height = 30 };
            top.Controls.Add(chkRecord);
            Button btnOpen = new Button { Text = "Open folder", Left = 90, Width = 100 };
            btnOpen.Click += (s, e) =>
            {
                Directory.CreateDirectory(LogDirectory);
                System.Diagnostics.Process.Start("explorer.exe", LogDirectory);
            };
            top.Controls.Add(btnOpen);
            Controls.Add(txtLog);
            Controls.Add(top);
            chkRecord.Checked = IsRecordFile;
            chkRecord.CheckedChanged += (s, e) => IsRecordFile = chkRecord.Checked;
            onData = (text, sent) => Show(Record(text, sent, null));
            onPortData = (text, port, sent) => Show(Record(text, sent, port?.PortName));
            OnActionGetReceivedData += onData;
            OnActionGetReceivedDataThroughSerialPort += onPortData;
        }

        /// <summary>Folder of the log files.</summary>
        public static string LogDirectory
        {
            get { return Path.Combine(Service.ProgramDir ?? AppDomain.CurrentDomain.BaseDirectory, "Log", "Communication"); }
        }

        /// <summary>Appends one line (time, direction, port, text) to today's file and returns it.</summary>
        public static string Record(string text, bool sent, string portName)
        {
            string line = string.Format("[{0:yyyy-MM-dd HH:mm:ss.fff}] {1}{2} {3}", DateTime.Now, sent ? "TX" : "RX",
                string.IsNullOrEmpty(portName) ? "" : " " + portName, text);
            lock (fileLock)
            {
                Directory.CreateDirectory(LogDirectory);
                File.AppendAllText(Path.Combine(LogDirectory, DateTime.Now.ToString("yyyy-MM-dd") + ".txt"), line + Environment.NewLine);
            }
            return line;
        }

        private void Show(string line)
        {
            if (IsDisposed || !IsHandleCreated) return;
            BeginInvoke(new Action(() => txtLog.AppendText(line + Environment.NewLine)));
        }

        protected override void Dispose(bool disposing)
        {
            OnActionGetReceivedData -= onData;
            OnActionGetReceivedDataThroughSerialPort -= onPortData;
            base.Dispose(disposing);
        }
    }
}
