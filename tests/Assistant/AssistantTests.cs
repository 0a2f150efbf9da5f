using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Renrano.CANBasic.UC;
using Renrano.ChuangXinCAN;
using Renrano.Component.Cls;
using Renrano.SerialPortAssistant;
using Renrano.ThirdPartAssistantProcess;
using Renrano.ThirdPartAssistantProcess.Renrano.ChuangXinCAN;
using Renrano.ThirdPartAssistantProcess.UI;
using Xunit;

namespace Tests.Assistant
{
    /// <summary>
    /// The PCS/BMS assistant's jobs through its own classes, against the stand-ins the tests start:
    /// stubs/ModbusDevice on /dev/ttyUSB44 and stubs/CanDevice on 127.0.0.1:42610.
    /// </summary>
    public class AssistantTests
    {
        /// <summary>The CAN device stand-in (stubs/CanDevice, built beside the tests), its first line read.</summary>
        private static Process StartCanDevice(string args)
        {
            // Runs CanDevice.exe from the test output directory under mono, with its path quoted
            // so a directory with spaces stays one argument.
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CanDevice.exe") + "\" " + args)
            { UseShellExecute = false, RedirectStandardOutput = true };
            // The child process starts without any library that the test run preloads.
            info.EnvironmentVariables.Remove("LD_PRELOAD");
            var process = Process.Start(info);
            process.StandardOutput.ReadLine();
            return process;
        }

        private static string Temp(string text)
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, text);
            return file;
        }

        /// <summary>Drops ConfigFileModify's cached settings, as a new start of the program would.</summary>
        private static void RestartSettings()
        {
            // Sets both private static properties to null through reflection; if either is
            // renamed, GetProperty returns null and this line throws.
            foreach (string name in new[] { "CurrentDevice", "Currentcfg" })
                typeof(ConfigFileModify).GetProperty(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        private static ComboBox DeviceBox(Frm_MainForm form) =>
            (ComboBox)typeof(Frm_MainForm).GetField("comboBox_DeviceName", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        /// <summary>The device models come from the workbook; the one chosen is saved and chosen again at the next start.</summary>
        [Fact]
        public void DeviceModelChoiceIsSavedAndRestored()
        {
            // The relative path resolves against the current directory; PCSSelectedDevice starts
            // empty, so the first form has no saved choice to restore.
            File.WriteAllText(Path.Combine("Config", "SystemSetting.bat"), "[SystemSetting]\nLanguage = CN\nDeviceName = TL-X\nInsertSQLCount = 20\ncurrentSafetyParameterNameModel = None\nPCSSelectedDevice = \n");
            // Must follow the write so that the next form reads the new file and not the cached
            // values.
            RestartSettings();
            var first = new Frm_MainForm();
            ComboBox box = DeviceBox(first);
            Assert.Equal(new[] { "SPH/A_TL", "SPH/B_TL" }, box.Items.Cast<Renrano.ThirdPartAssistantProcess.Model.CANDevciceNameProtocolNameModel>().Select(o => o.DevciceName));
            // The assertion reads the file straight after the selection, so the save has to happen
            // within the selection change itself.
            box.SelectedIndex = 1;
            Assert.Contains("PCSSelectedDevice = SPH/B_TL", File.ReadAllText(Path.Combine("Config", "SystemSetting.bat")));
            RestartSettings();
            var second = new Frm_MainForm();
            Assert.Equal("SPH/B_TL", DeviceBox(second).Text);
            // Restoring SPH/B_TL also sets the CAN profile to BMS_B.dbc.
            Assert.Equal("BMS_B.dbc", FrmConfig.SysteminfoModels.CANParameterProfile);
        }

        /// <summary>The RS485 window opens the port and its Downloader; a read (04) brings the device's input registers.</summary>
        [Fact]
        public void Rs485ReadBringsTheDevicesRegisters()
        {
            // Script: slave 1, with input registers from address 3000 holding 3350, 3200 and 253.
            using (var device = new Tests.Forms.DeviceFixture("/dev/ttyUSB44", "slave 1\ninput 3000 3350 3200 253\n"))
            {
                Assert.True(Frm_MainForm_SerialPort.Open("/dev/ttyUSB44", 9600));
                List<int> values = null;
                var got = new ManualResetEventSlim();
                Frm_MainForm_SerialPort._Downloader.OnReceivedListDataHandler += (model, list, address, dic, ok, code) => { values = list; got.Set(); };
                // Function 04, slave "1", start address 3000, count 3, which reads the three
                // values in the script.
                Frm_MainForm_SerialPort._Downloader.ReadArrayRegisterData(4, "1", 3000, "test", 3);
                // Waits up to 3 s for the handler that sets values.
                Assert.True(got.Wait(3000));
                Assert.Equal(new[] { 3350, 3200, 253 }, values);
                Frm_MainForm_SerialPort._DeviceInstance.DicServerSerialPort[nameof(Frm_MainForm_SerialPort)].serialPortHelper.closeSerial();
            }
        }

        /// <summary>固件更新 as the first RS485 page: the RS485 window it opens opens the port; the page gets the device with the port closed, for the updater alone.</summary>
        [Fact]
        public void FirstFirmwareUpdatePageLeavesThePortClosed()
        {
            using (var device = new Tests.Forms.DeviceFixture("/dev/ttyUSB154", "slave 1\n"))
            {
                // Saves both statics so that they can be restored; with _DeviceInstance null, the
                // page has to build its own device.
                var old = (Frm_MainForm_SerialPort._DeviceInstance, Frm_MainForm_SerialPort._Downloader);
                Frm_MainForm_SerialPort._DeviceInstance = null;
                bool opened = false;
                // Stands in for the user: on each idle pass it looks for a visible RS485 window
                // and, once one is shown, opens the port and closes the window.
                EventHandler choose = (s, e) =>
                {
                    var window = Application.OpenForms.OfType<Frm_MainForm_SerialPort>().FirstOrDefault(f => f.Visible);
                    if (window == null) return;
                    opened = Frm_MainForm_SerialPort.Open(device.Link, 9600);   // as the user: the port, 打开串口, then close
                    window.Close();
                };
                Application.Idle += choose;
                var form = new Frm_MainForm();
                // Calls the private menu handler with the OnMenuItemClick arguments: a node named
                // as the third serial-port entry, no item and page 0.
                typeof(Frm_MainForm).GetMethod("LeftMenuClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { new TreeNode { Name = Frm_MainForm.NavMenuItemtextName.SerialPortext3 }, null, 0 });
                // Removed before the asserts so that it can't act on windows opened by later
                // tests.
                Application.Idle -= choose;
                // Read before the statics are restored, while _DeviceInstance is still the one the
                // page received.
                bool connected = Frm_MainForm_SerialPort._DeviceInstance.DicServerSerialPort[nameof(Frm_MainForm_SerialPort)].serialPortHelper.IsConnected;
                (Frm_MainForm_SerialPort._DeviceInstance, Frm_MainForm_SerialPort._Downloader) = old;
                Assert.True(opened);
                Assert.False(connected);
            }
        }

        /// <summary>A PCAN network connects to the bus; the BMS CAN data panel decodes its frames with the protocol file's signals.</summary>
        [Fact]
        public void CanDataPanelDecodesTheBmsFrames()
        {
            Environment.SetEnvironmentVariable("RENRANO_CAN_PORT", "42610");
            // One extended frame 0x18FF50E5, and signals given as start bit, length, Intel byte
            // order and raw value: 0xFF83 as a signed 16-bit value is -125 and 0xFB as a signed
            // 8-bit value is -5.
            string frames = Temp("frame 0x18FF50E5 ext 00 00 00 00 00 00 00 00\nsignal 0x18FF50E5 0 16 intel 5123\n"
                + "signal 0x18FF50E5 16 16 intel 0xFF83\nsignal 0x18FF50E5 32 8 intel 87\nsignal 0x18FF50E5 40 8 intel 0xFB\n");
            Process bus = StartCanDevice("--port 42610 --frames " + frames);
            try
            {
                // Keeps any settings already loaded and creates defaults only when there are none.
                FrmConfig.SysteminfoModels = FrmConfig.SysteminfoModels ?? new VM_CANDefaultSystemSetting();
                FrmConfig.SysteminfoModels.CANParameterProfile = "PCS&BMS_CAN.sym";
                using (var panel = new UC_PCSDataGridView(CANHelper.BMSUserControlName))
                using (var network = new UC_PCan())
                {
                    network.SetName("net");
                    Assert.True(network.Connect());
                    var signals = (BindingList<VM_CANFrameDefaultModels>)typeof(UC_PCSDataGridView).GetField("signals", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel);
                    // Polls for up to 50 × 100 ms = 5 s until every signal has a value.
                    for (int i = 0; i < 50 && signals.Any(o => string.IsNullOrEmpty(o.Value)); i++) Thread.Sleep(100);
                    // The expected values imply that raw 5123 becomes 512.3 and raw -125 becomes
                    // -12.5, a 0.1 scale; SOC 87 and temperature -5 are unscaled.
                    Assert.Equal(new[] { "PackVoltage=512.3", "PackCurrent=-12.5", "SOC=87", "MaxCellTemp=-5" }, signals.Select(o => o.VariableName + "=" + o.Value));
                    network.Disconnect();
                }
            }
            finally
            {
                bus.Kill();
            }
        }

        /// <summary>The RS485 communication monitor shows each frame sent and received on the port.</summary>
        [Fact]
        public void MonitorShowsFramesSentAndReceived()
        {
            // Holding register 3000 holds 5123, which is 0x1403.
            using (var device = new Tests.Forms.DeviceFixture("/dev/ttyUSB44", "slave 1\nholding 3000 5123\n"))
            {
                Assert.True(Frm_MainForm_SerialPort.Open("/dev/ttyUSB44", 9600));
                var port = Frm_MainForm_SerialPort._DeviceInstance.DicServerSerialPort[nameof(Frm_MainForm_SerialPort)].serialPortHelper;
                using (var monitor = new UC_CommunicationShinebusData(port))
                {
                    monitor.CreateControl();
                    var text = (RichTextBox)monitor.Controls.OfType<RichTextBox>().Single();
                    Frm_MainForm_SerialPort._Downloader.ReadArrayRegisterData(3, "1", 3000, "test", 1);
                    // Pumps messages for up to 200 × 50 ms = 10 s. The reply is slave 01, function
                    // 03, 02 bytes and 14 03 (5123); the CRC after it is not matched.
                    for (int i = 0; i < 200 && !text.Text.Contains("RX 01 03 02 14 03"); i++) { Application.DoEvents(); Thread.Sleep(50); }
                    // The request is 0B B8 = address 3000 and 00 01 = one register.
                    Assert.Contains("TX 01 03 0B B8 00 01", text.Text);
                    Assert.Contains("RX 01 03 02 14 03", text.Text);
                }
                port.closeSerial();
            }
        }
    }
}
