// FrmRunData: the run-data recording window (test2ToolStripMenuItem_Click) around UC_ExportRunData.
// Missing from the first commit; written from its callers.
using System.Drawing;
using System.Windows.Forms;
using ShineBus.SerialPortHelper;
using ShineBus.UI;

namespace ShineBus.Frm
{
    public class FrmRunData : Form
    {
        public UC_ExportRunData uC_ExportRunData = new UC_ExportRunData { Dock = DockStyle.Fill };
        public Device Device { get; }

        public FrmRunData(Device device, string deviceName)
        {
            Device = device;
            Text = "Run data " + deviceName;
            ClientSize = new Size(900, 560);
            Controls.Add(uC_ExportRunData);
            // the records the main window hands on while recording (setArray) go to the run-data log, which
            // writes them to Desktop/Logs
            uC_ExportRunData.InitialDatabase();
            uC_ExportRunData.FuncOnSenddata = record =>
            {
                uC_ExportRunData.communicationLog.AddSQL(record);
                return true;
            };
        }

        /// <summary>Closing hides the form: the main window keeps recording through it and shows it again.</summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }
    }
}
