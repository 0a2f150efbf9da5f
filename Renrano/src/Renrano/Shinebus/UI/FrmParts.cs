// The plain windows the screens open (Renrano.Shinebus.Frm): Form4 shows one control (a profile
// editor, a curve) in a dialog; FrmShowControlLog shows the program's log of the day. Written from
// their callers (UC_SafetyParamMain, SafetyParamHasSelectedItem, the main menu's tool list).
using System;
using System.IO;
using System.Windows.Forms;
using Renrano.Core;

namespace Renrano.Shinebus.Frm
{
    public class Form4 : Form
    {
        public Form4()
        {
            StartPosition = FormStartPosition.CenterParent;
            Width = 1200;
            Height = 800;
        }

        /// <summary>Shows the control filling the window.</summary>
        public void AddPanel(Control control)
        {
            control.Dock = DockStyle.Fill;
            Controls.Add(control);
        }
    }

    public class FrmShowControlLog : Form
    {
        private readonly RichTextBox richTextBox1 = new RichTextBox { Dock = DockStyle.Fill, ReadOnly = true };

        public FrmShowControlLog(ShineBus.SerialPortHelper.Device device, string deviceName)
        {
            Text = nameof(FrmShowControlLog);
            Width = 900;
            Height = 600;
            Controls.Add(richTextBox1);
            Load += (s, e) => ShowLog();
        }

        /// <summary>The newest log file under the program's Log folder, if there is one.</summary>
        private void ShowLog()
        {
            string dir = Path.Combine(Service.ProgramDir, "Log");
            if (!Directory.Exists(dir)) return;
            var files = new DirectoryInfo(dir).GetFiles("*", SearchOption.AllDirectories);
            if (files.Length == 0) return;
            Array.Sort(files, (a, b) => b.LastWriteTime.CompareTo(a.LastWriteTime));
            using (var fs = new FileStream(files[0].FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var sr = new StreamReader(fs))
                richTextBox1.Text = sr.ReadToEnd();
        }
    }
}
