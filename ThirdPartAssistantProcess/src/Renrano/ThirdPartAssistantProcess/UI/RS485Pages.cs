// The assistant's RS485 pages and help: UC_ModbusSend (the Modbus test page: read 03/04, write 06,
// the replies shown), UC_CommunicationShinebusData (the RS485 communication monitor: every frame sent
// and received on the port) and UC_StartGuide (the start guide). Missing from the first commit;
// written from their callers (Frm_MainForm).
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Renrano.DuiHelpers;
using Renrano.SerialPortAssistant;
using Renrano.Shinebus.UI;
using Renrano.ThirdPartAssistantProcess.UI;
using ShineBus.SerialPortHelper;

// UC_ModbusSend is one of the main program's views too (ShinebusHelperMainUI registers it as an IView).
namespace Renrano.Shinebus.UI.ModbusModual
{
    /// <summary>
    /// Builds one request from the form on each Send: 03/04 reads a count of registers, 06 writes
    /// one value. Replies and errors from the downloader are appended with a timestamp.
    /// </summary>
    public class UC_ModbusSend : BaseUI
    {
        private readonly Device device;
        private readonly TextBox textBoxSlave = new TextBox { Text = "1", Width = 50 };
        private readonly ComboBox comboBoxFunction = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 60 };
        private readonly TextBox textBoxAddress = new TextBox { Text = "0", Width = 70 };
        private readonly TextBox textBoxValue = new TextBox { Text = "10", Width = 70 };
        private readonly Button buttonSend = new Button { Text = "发送" };
        private readonly RichTextBox richTextBox = new RichTextBox { Dock = DockStyle.Fill, ReadOnly = true, Font = new Font(FontFamily.GenericMonospace, 9F) };

        public UC_ModbusSend(Device device)
        {
            // The device is stored both here and in the base class's ShinebusDevice.
            ShinebusDevice = this.device = device;
            comboBoxFunction.Items.AddRange(new object[] { "03", "04", "06" });
            comboBoxFunction.SelectedIndex = 0;
            var top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };
            top.Controls.AddRange(new Control[]
            {
                new Label { Text = "从站", AutoSize = true }, textBoxSlave, new Label { Text = "功能码", AutoSize = true }, comboBoxFunction,
                new Label { Text = "地址", AutoSize = true }, textBoxAddress, new Label { Text = "个数/值", AutoSize = true }, textBoxValue, buttonSend,
            });
            Controls.Add(richTextBox);
            Controls.Add(top);
            buttonSend.Click += (s, e) => Send();
            if (device == null)
                return;
            // the assistant's RS485 port, or (in the main program) the main window's
            string port = device.DicServerSerialPort.ContainsKey(nameof(Frm_MainForm_SerialPort)) ? nameof(Frm_MainForm_SerialPort) : null;
            downloader = new Downloader(device, Guid.NewGuid().ToString(), nameof(UC_ModbusSend), port);
            downloader.OnReceivedListDataHandler += (model, values, address, dic, ok, code) =>
                Show($"RX {code} {address}: " + string.Join(" ", values));
            downloader.OnReseiveSingleDataHandler += (sender, e) => Show($"RX 06 {e.Sender.Name}: {e.Sender.Content} {e.Sender.Flag}");
            downloader.OnReceivedErrorHandler += (model, error) =>
            {
                Show("ERR " + error);
                // Errors are also forwarded to SendErrorMessageActions when anything is subscribed
                // to it.
                ShowDataActionsCollection.SendErrorMessageActions?.Invoke(error);
            };
        }

        private void Send()
        {
            if (device == null || downloader == null)
            {
                Show("串口错误: 请先配置RS485");
                return;
            }
            // The address must fit a ushort and the count or value a short. For example, 70000 or
            // abc is rejected with a message before anything is sent.
            if (!ushort.TryParse(textBoxAddress.Text, out ushort address) || !short.TryParse(textBoxValue.Text, out short value))
            {
                Show("地址或个数/值错误");
                return;
            }
            // Opens the downloader's port if it is closed, so a first Send works without opening
            // the port elsewhere.
            var port = device.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper;
            if (!port.IsConnected)
                port.openSerial();
            // The function text is read as hex: "06" gives 6 and selects a write. "03" and "04"
            // read as many registers as the value field gives.
            byte function = Convert.ToByte(comboBoxFunction.Text, 16);
            Show($"TX {comboBoxFunction.Text} {address} {value}");
            if (function == 6)
                downloader.SetSingleData(textBoxSlave.Text, address, 0, value.ToString(), false, value, "数据", null, false);
            else
                downloader.ReadArrayRegisterData(function, textBoxSlave.Text, address, "ModbusTest", value);
        }

        private void Show(string text)
        {
            // Before the window handle exists, text is appended directly on the calling thread;
            // afterwards it is marshalled with BeginInvoke.
            string line = DateTime.Now.ToString("HH:mm:ss.fff ") + text + Environment.NewLine;
            if (IsHandleCreated)
                BeginInvoke((Action)(() => richTextBox.AppendText(line)));
            else
                richTextBox.AppendText(line);
        }
    }

}

namespace Renrano.ThirdPartAssistantProcess.UI
{
    /// <summary>
    /// Logs received bytes from the static receive subject and bytes sent through the given port's
    /// OnShowSendByte event, each as a timestamped hex line.
    /// </summary>
    public class UC_CommunicationShinebusData : UserControl
    {
        private readonly ServerSerialPort port;
        private readonly RichTextBox richTextBox = new RichTextBox { Dock = DockStyle.Fill, ReadOnly = true, Font = new Font(FontFamily.GenericMonospace, 9F) };
        /// <summary>
        /// The subscription to the static subject, disposed with the control so it stops logging.
        /// </summary>
        private readonly IDisposable received;
        /// <summary>
        /// Kept in a field so Dispose can remove the same delegate instance it added.
        /// </summary>
        private readonly Action<byte[]> sent;

        public UC_CommunicationShinebusData(ServerSerialPort port)
        {
            this.port = port;
            var clear = new Button { Text = "清空", Dock = DockStyle.Top, Height = 30 };
            clear.Click += (s, e) => richTextBox.Clear();
            Controls.Add(richTextBox);
            Controls.Add(clear);
            // The subject is static on ServerSerialPort, so this subscription is not tied to the
            // port passed in.
            received = ServerSerialPort._dataReceivedSubject.Subscribe(bytes => Show("RX", bytes));
            sent = bytes => Show("TX", bytes);
            port.OnShowSendByte += sent;
        }

        private void Show(string direction, byte[] bytes)
        {
            string line = DateTime.Now.ToString("HH:mm:ss.fff ") + direction + " " + bytes.ByteToHexStr() + Environment.NewLine;
            // Lines that arrive before the window handle exists are dropped.
            if (IsHandleCreated)
                BeginInvoke((Action)(() => richTextBox.AppendText(line)));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                port.OnShowSendByte -= sent;
                received?.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    public class UC_StartGuide : UserControl
    {
        /// <summary>
        /// Static help text only; there are no events or state.
        /// </summary>
        public UC_StartGuide()
        {
            Controls.Add(new RichTextBox
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                Font = new Font("微软雅黑", 10F),
                Text = string.Join(Environment.NewLine, new[]
                {
                    "入门指南",
                    "",
                    "1. 设备名称: 在右上角选择设备型号, 选择会被保存。",
                    "2. RS485: 点击 \"RS485配置\" 选择串口和波特率并打开串口, 设置从站地址和读取参数;",
                    "   \"Modbus Test\" 页面发送 03/04/06 指令, \"BMS数据面板(RS485)\" 页面读取电池数据。",
                    "3. CAN: 点击 \"CAN配置\" 添加网络 (CXCAN 或 PCAN), 在网络列表中连接;",
                    "   导入 .sym/.dbc 协议文件, 配置可视参数;",
                    "   \"CAN协议匹配报文\" 显示收到的报文, \"BMS数据面板(CAN)\" 显示解析后的信号。",
                    "4. \"RS485通讯监视\" 显示串口收发的报文。",
                }),
            });
        }
    }
}
