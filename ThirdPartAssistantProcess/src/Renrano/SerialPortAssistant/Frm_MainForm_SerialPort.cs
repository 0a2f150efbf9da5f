// Frm_MainForm_SerialPort: the assistant's RS485 configuration window: the port and baud rate, open
// and close, and the RS485 settings (UC_SystemSettingSerialPort). It owns the serial device (one port
// named after this form) and its Downloader that the RS485 pages use. Missing from the first commit;
// written from its callers (Frm_MainForm, UC_ThirdPartUpdate).
using System;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using Renrano.ThirdPartAssistantProcess;
using ShineBus.SerialPortHelper;

namespace Renrano.SerialPortAssistant
{
    public class Frm_MainForm_SerialPort : Form
    {
        /// <summary>The RS485 device: one port, named nameof(Frm_MainForm_SerialPort).</summary>
        public static Device _DeviceInstance;

        public static Downloader _Downloader;

        /// <summary>The port's state, for the main window's status line.</summary>
        public static Action<string> ShowSerialPortMessage;

        private readonly ComboBox comboBoxPort = new ComboBox { Left = 80, Top = 12, Width = 150 };
        private readonly ComboBox comboBoxBaud = new ComboBox { Left = 320, Top = 12, Width = 100 };
        private readonly Button buttonOpen = new Button { Left = 440, Top = 10, Width = 90, Text = "打开串口" };

        public Frm_MainForm_SerialPort()
        {
            Text = "RS485配置";
            Height = 560;
            comboBoxBaud.Items.AddRange(new object[] { "9600", "19200", "38400", "57600", "115200" });
            comboBoxBaud.SelectedIndex = 0;
            var top = new Panel { Dock = DockStyle.Top, Height = 45 };
            top.Controls.AddRange(new Control[]
            {
                new Label { Text = "串口", Left = 20, Top = 15, AutoSize = true }, comboBoxPort,
                new Label { Text = "波特率", Left = 255, Top = 15, AutoSize = true }, comboBoxBaud, buttonOpen,
            });
            buttonOpen.Click += (s, e) => OpenOrClose();
            if (Frm_MainForm.uc_SystemSetting != null)
                Controls.Add(Frm_MainForm.uc_SystemSetting);
            Controls.Add(top);
        }

        /// <summary>
        /// Shows the window until it is closed, with the ports present now.
        /// </summary>
        public void ShowForm()
        {
            comboBoxPort.Items.Clear();
            comboBoxPort.Items.AddRange(SerialPort.GetPortNames().OrderBy(o => o).ToArray());
            if (comboBoxPort.Items.Count > 0 && comboBoxPort.SelectedIndex < 0)
                comboBoxPort.SelectedIndex = 0;
            buttonOpen.Text = IsOpen ? "关闭串口" : "打开串口";
            if (!Visible)
                ShowDialog();
        }

        private static bool IsOpen => _DeviceInstance != null
            && _DeviceInstance.DicServerSerialPort[nameof(Frm_MainForm_SerialPort)].serialPortHelper.IsConnected;

        private void OpenOrClose()
        {
            if (IsOpen)
            {
                _DeviceInstance.DicServerSerialPort[nameof(Frm_MainForm_SerialPort)].serialPortHelper.closeSerial();
                ShowSerialPortMessage?.Invoke(comboBoxPort.Text + " 串口已断开");
                buttonOpen.Text = "打开串口";
                return;
            }
            if (string.IsNullOrEmpty(comboBoxPort.Text))
            {
                ShowSerialPortMessage?.Invoke("串口错误: 未选择串口");
                return;
            }
            Open(comboBoxPort.Text, int.Parse(comboBoxBaud.Text));
            buttonOpen.Text = IsOpen ? "关闭串口" : "打开串口";
        }

        /// <summary>
        /// Makes the device on portName (first time) or moves it there, and opens the port.
        /// </summary>
        public static bool Open(string portName, int baudRate)
        {
            string name = nameof(Frm_MainForm_SerialPort);
            if (_DeviceInstance == null)
                _DeviceInstance = new Device();
            else
                _DeviceInstance.DicServerSerialPort[name].serialPortHelper.CloseCom();
            _DeviceInstance.CreatServerSerialPort(name, portName, baudRate, 8, StopBits.One);
            if (_Downloader == null)
                _Downloader = new Downloader(_DeviceInstance, name, name, name);
            bool opened = _DeviceInstance.DicServerSerialPort[name].serialPortHelper.openSerial();
            ShowSerialPortMessage?.Invoke(opened ? portName + " " + baudRate + " 已连接" : portName + " 串口打开错误");
            return opened;
        }
    }
}
