// Missing control written from its callers (the AutoCal screens): one serial link of a run — port
// and baud rate choice, connect, its Downloader and step processor on the shared Device, and its
// frame log.
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Renrano.Component.Oscilloscope.Model;
using Renrano.Core;
using ShineBus.SerialPortHelper;

namespace Renrano.Shinebus.UI.AutoCal
{
    public class UC_SerialportControl : UserControl
    {
        /// <summary> The link's name: the port name the steps' com_port gives (SetTitle renames it). </summary>
        public string title;

        public Device ShineBusDownload;

        public Device ShinebusDevice => ShineBusDownload;

        /// <summary> Runs the steps whose com_port names this link. </summary>
        public CommandProcesser commandProcesser;

        public Downloader downloader;

        public IFlashLogger flashLoggerExtension;

        public List<ShineBus.Model.VM_UniformModelMVVMModel> Models;

        public readonly ComboBox cbCom = new ComboBox { DropDownStyle = ComboBoxStyle.DropDown, Width = 110 };

        private readonly ComboBox cbBaud = new ComboBox { DropDownStyle = ComboBoxStyle.DropDown, Width = 80, Visible = false };

        private readonly Button btnConnect = new Button { Text = "打开", AutoSize = true };

        private readonly FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };

        private readonly Label labelTitle = new Label { AutoSize = true, Padding = new Padding(0, 6, 0, 0) };

        /// <summary> The key of this link's port on the Device (fixed, whatever the title becomes). </summary>
        private readonly string SerialName = "AutoCal485_" + Guid.NewGuid().ToString("N");

        /// <summary> Raised with each reply frame (hex text) the link's Downloader receives. </summary>
        public event Action<string> Action;

        public UC_SerialportControl(string title, Device device, List<ShineBus.Model.VM_UniformModelMVVMModel> models = null)
        {
            this.title = title;
            ShineBusDownload = device;
            Models = models;
            Height = 32;
            cbCom.Items.AddRange(SerialPort.GetPortNames().OrderBy(o => o).ToArray<object>());
            if (cbCom.Items.Count > 0)
                cbCom.SelectedIndex = 0;
            cbBaud.Items.AddRange(new object[] { "9600", "19200", "38400", "57600", "115200" });
            cbBaud.Text = "9600";
            if (device != null)
            {
                device.CreatServerSerialPort(SerialName, string.IsNullOrEmpty(cbCom.Text) ? "COM1" : cbCom.Text, GetBaud(), 8, StopBits.One);
                downloader = new Downloader(device, SerialName, Name, SerialName);
                downloader.OnReseiveSingleDataHandler += (sender, e) => Action?.Invoke(e?.ToString());
                commandProcesser = new CommandProcesser(this, device.DicServerSerialPort[SerialName].serialPortHelper, Models ?? new List<ShineBus.Model.VM_UniformModelMVVMModel>(), this, title);
            }
            labelTitle.Text = title;
            btnConnect.Click += async (s, e) =>
            {
                if (ShowConnect())
                    Disconnect();
                else
                    await Reconnected(cbCom.Text);
            };
            panel.Controls.AddRange(new Control[] { labelTitle, cbCom, cbBaud, btnConnect });
            Controls.Add(panel);
        }

        /// <summary>
        /// Renames the link (the runner names it after its port list); its processor then holds the
        /// register table's rows of that port (the AutoUpdateModellist.xlsx sheet of the same name).
        /// </summary>
        public void SetTitle(string newTitle)
        {
            title = newTitle;
            labelTitle.Text = newTitle;
            if (commandProcesser != null && Models != null)
                commandProcesser.lstElectricInformationModel = Models.Where(o => o.SecGroupName.Equals(newTitle)).ToList();
        }

        /// <summary> Whether this link's log has its header line. </summary>
        public bool iniWriteHeaderData;

        /// <summary> Chooses the port the link opens on. </summary>
        public void SetCOM(string portName) => cbCom.Text = portName;

        /// <summary> Chooses the baud rate the link opens with. </summary>
        public void SetBaud(string baud) => cbBaud.Text = baud;

        /// <summary> Writes the update messages of the communication log into this link's log. </summary>
        public void SubscribeUpdateMessage()
        {
            ShineBus.UI.UC_RecordCommunicationLog.OnActionGetReceivedData += (message, _) =>
            {
                if (flashLoggerExtension != null && flashLoggerExtension.IsWriting)
                    flashLoggerExtension.Info(DateTime.Now.ToString("HH:mm:ss.fff") + "," + message);
            };
        }

        /// <summary> The chosen port's name. </summary>
        public string getcomboBoxPort() => cbCom.Text;

        /// <summary> Shows the baud rate choice. </summary>
        public void VisibleBaud() => cbBaud.Visible = true;

        /// <summary> Shows the baud rate choice and gives the chosen rate. </summary>
        public int GetVisibleBaud()
        {
            cbBaud.Visible = true;
            return int.TryParse(cbBaud.Text, out int baud) ? baud : 9600;
        }

        /// <summary> Places another control (a screen's button) on this link's row. </summary>
        public void InsertingPanel(Control control) => panel.Controls.Add(control);

        /// <summary> Whether the link's port is open. </summary>
        public bool ShowConnect()
        {
            return ShineBusDownload != null && downloader != null
                && ShineBusDownload.DicServerSerialPort.TryGetValue(SerialName, out var model)
                && model.serialPortHelper?.serialPort?.IsOpen == true;
        }

        /// <summary> (Re)opens the link on portName with the chosen baud rate. </summary>
        public Task<bool> Reconnected(string portName)
        {
            return Task.Run(() =>
            {
                Disconnect();
                if (string.IsNullOrEmpty(portName) || ShineBusDownload == null)
                    return false;
                var port = ShineBusDownload.DicServerSerialPort[SerialName].serialPortHelper;
                port.ConfigSerialPort(portName, GetBaud(), 8, StopBits.One, Parity.None);
                if (!port.openSerial())
                    return false;
                BeginInvokeIfHandle(() => btnConnect.Text = "关闭");
                return true;
            });
        }

        private int GetBaud() => int.TryParse(cbBaud.Text, out int baud) ? baud : 9600;

        private void Disconnect()
        {
            if (ShineBusDownload != null && ShineBusDownload.DicServerSerialPort.TryGetValue(SerialName, out var model))
                model.serialPortHelper?.CloseCom();
            BeginInvokeIfHandle(() => btnConnect.Text = "打开");
        }

        private void BeginInvokeIfHandle(System.Action action)
        {
            if (IsHandleCreated)
                BeginInvoke(action);
        }

        /// <summary> Opens this link's frame log: Desktop/category/logTitle. </summary>
        public void StartLog_title(string logTitle, string category = "Logs")
        {
            if (flashLoggerExtension == null || string.IsNullOrEmpty(logTitle))
                return;
            flashLoggerExtension.GetCustomLogger(logTitle, category, false, "Time,Direction,Frame\r\n", Service.ProgramDesktop);
            flashLoggerExtension.IsWriting = true;
        }

        /// <summary>
        /// Sends frame (hex text) on the open link and waits up to timeout ms for a reply, which
        /// comes back as hex text; false when the port is closed or nothing came.
        /// </summary>
        public bool RxCtsTx(string frame, out string reply, bool appendCrc, int timeout)
        {
            reply = null;
            if (!ShowConnect())
                return false;
            var port = ShineBusDownload.DicServerSerialPort[SerialName].serialPortHelper.serialPort;
            byte[] data = (frame ?? "").Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(h => Convert.ToByte(h, 16)).ToArray();
            port.DiscardInBuffer();
            port.Write(data, 0, data.Length);
            Thread.Sleep(timeout);
            int n = port.BytesToRead;
            if (n == 0)
                return false;
            var buffer = new byte[n];
            port.Read(buffer, 0, n);
            reply = BitConverter.ToString(buffer).Replace("-", " ");
            return true;
        }
    }
}
