// FrmRecordCommunicationLog: the window around UC_RecordCommunicationLog that the main window opens for the
// device and family chosen. Missing from the first commit; written from its caller.
using System.Drawing;
using System.Windows.Forms;
using ShineBus.SerialPortHelper;
using ShineBus.UI;

namespace ShineBus.Frm
{
    public class FrmRecordCommunicationLog : Form
    {
        public readonly UC_RecordCommunicationLog uC_RecordCommunicationLog = new UC_RecordCommunicationLog { Dock = DockStyle.Fill };
        public Device Device { get; }

        public FrmRecordCommunicationLog(Device device, string deviceName)
        {
            Device = device;
            Text = "Communication log " + deviceName;
            ClientSize = new Size(760, 480);
            Controls.Add(uC_RecordCommunicationLog);
        }
    }
}
