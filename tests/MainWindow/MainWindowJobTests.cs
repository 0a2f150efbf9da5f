/*
 * Runs the main window's device jobs through the shared MainWindowFixture, which keeps one window
 * and a serial device for the whole collection. The constructor calls BeginTest before each test.
 * Private handlers, fields and methods are reached by name, window state is set through main.Ui,
 * and main.Pump waits with a timeout for a condition. Frames sent to the device show in
 * main.Frames marked <-, and its replies marked ->. Jobs that poll until stopped are started and
 * stopped by the same click.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Renrano.Core;
using Renrano.DuiHelpers;
using ShineBus;
using ShineBus.Model;
using Xunit;

namespace Tests.MainWindow
{
    /// <summary>The main window's jobs from its start, against the serial device stand-in.</summary>
    [Collection(MainWindowCollection.Name)]
    public class MainWindowJobTests
    {
        private readonly MainWindowFixture main;

        public MainWindowJobTests(MainWindowFixture main)
        {
            this.main = main;
            // Runs once per test, because xUnit builds a new test class instance for each one.
            main.BeginTest();
        }

        [Fact]
        public void PortBaudAndSlaveChoicesAreKeptAndUsed()
        {
            main.Ui(() => main.Control<ComboBox>("comboBox2").SelectedItem = "19200");
            // The chosen baud is saved to the config file at once.
            Assert.Contains("\"baudRate\": 19200", File.ReadAllText(Path.Combine(Service.ProgramDir, "Config", "AutoUpdateVerSecDirectory", "config.json")));
            // Set back to 9600 for the tests that follow.
            main.Ui(() => main.Control<ComboBox>("comboBox2").SelectedItem = "9600");
            main.Ui(() => main.Control<ComboBox>("combobox_slave").SelectedIndex = 3);
            // Slave index 3 gives address 03, and index 0 gives 01.
            Assert.Equal("03", CommonHelper.DeviceAdd);
            main.Ui(() => main.Control<ComboBox>("combobox_slave").SelectedIndex = 0);
            Assert.Equal("01", CommonHelper.DeviceAdd);
        }

        [Fact]
        public void DeviceInformationIsReadAndShown()
        {
            var start = main.Control<Button>("BtnReadDeviceInfo");
            main.Ui(() => main.Control<Label>("label62").Text = "");   // no value of an earlier reading
            main.Call("BtnReadDeviceInfo_Click", start, EventArgs.Empty);
            // Waits up to 60 s for a reading whose label62 starts with the expected value.
            main.Pump(60000, () => main.Control<Label>("label62").Text.StartsWith("A1B2"));
            // All three labels are taken together before the reading is stopped.
            var shown = main.Ui(() => (main.Control<Label>("label59").Text, main.Control<Label>("label60").Text, main.Control<Label>("label62").Text));
            main.Call("BtnReadDeviceInfo_Click", start, EventArgs.Empty);   // 停止: the reading polls until stopped
            // The caption going back to 开始 marks the reading as stopped.
            main.Pump(30000, () => start.Text == "开始");
            Assert.Equal(("XGH1234567ABCDEFGHIJKLMNOPQRST", "A1B2D3T4P5U6M7S8"), (shown.Item1, shown.Item3));
            Assert.StartsWith("TJAA10", shown.Item2);
        }

        /// <summary>The status bar (MainWinStatusBar, at the right of the bottom strip) shows the port's messages: a reply read is MsgSendOk.</summary>
        [Fact]
        public void StatusBarShowsTheReadsMessage()
        {
            var status = (ToolStripLabel)main.Field("lb_StatusInformatBlock");
            var start = main.Control<Button>("BtnReadDeviceInfo");
            // Cleared so only a message from this reading can satisfy the wait.
            main.Ui(() => status.Text = "");
            main.Call("BtnReadDeviceInfo_Click", start, EventArgs.Empty);
            // The status text is the language's MsgSendOk with '!' added.
            main.Pump(60000, () => status.Text == PubLangSer.Lang(Langs.MsgSendOk) + "!");
            string shown = main.Ui(() => status.Text);
            main.Call("BtnReadDeviceInfo_Click", start, EventArgs.Empty);   // 停止
            main.Pump(30000, () => start.Text == "开始");
            Assert.Equal(PubLangSer.Lang(Langs.MsgSendOk) + "!", shown);
        }

        [Fact]
        public void FirmwareIsSentTo100AndAWrongFileIsRefused()
        {
            string firmware = Path.GetTempFileName() + ".bin";
            // 3000 bytes of a repeating pattern, (i*7) mod 256.
            File.WriteAllBytes(firmware, Enumerable.Range(0, 3000).Select(i => (byte)(i * 7)).ToArray());
            main.Ui(() => main.Control<TextBox>("textBox4").Text = firmware);
            ((FileToSend)main.Field("cn")).filename = firmware;
            // The update with baud change. label159 showing 复原波特率成功 marks the end of the run,
            // whatever its outcome.
            main.Call("button9_Click", null, EventArgs.Empty);
            main.Pump(120000, () => main.Control<Label>("label159").Text == "复原波特率成功");
            Assert.True("MCU烧录成功" == main.Text("label161"), main.Frames);
            // Progress shows the last of 11 steps at 100%.
            Assert.Equal("11/11--100%", main.Text("label158"));
            // The device's acceptance line carries the full length of 3000 bytes.
            Assert.Contains("firmware accepted: 3000 bytes", main.Frames);

            string wrong = Path.GetTempFileName() + ".txt";
            File.WriteAllText(wrong, "not firmware");
            main.Ui(() => main.Control<TextBox>("textBox4").Text = wrong);
            ((FileToSend)main.Field("cn")).filename = wrong;
            main.Call("button9_Click", null, EventArgs.Empty);
            main.Pump(120000, () => main.Control<Label>("label159").Text == "复原波特率成功");
            // A .txt file is refused, and the window reports the system as not ready.
            Assert.Equal("系统未就绪", main.Text("label161"));
            // Only the good file's run sent a length, so the refused file stopped before that
            // step.
            Assert.Equal(1, main.Frames.Split('\n').Count(l => l.Contains("file length")));
        }

        /// <summary>A .hex firmware's extended segment address (type 02) is a paragraph number: segment 1's data lands 16 addresses (32 bytes) on.</summary>
        [Fact]
        public void HexSegmentRecordsPlaceTheirDataAtTheirParagraph()
        {
            string firmware = Path.GetTempFileName() + ".hex";
            // Intel HEX records: segment 0 with data AABB at offset 0, then segment 1 with data
            // CCDD at offset 0, then the end-of-file record.
            File.WriteAllText(firmware, ":020000020000FC\r\n:02000000AABB99\r\n:020000020001FB\r\n:02000000CCDD55\r\n:00000001FF\r\n");
            main.Call("newupdateini", firmware);
            main.Call("sUpSFile");
            // Segment 1's CCDD starts at buffer index 0x20, and the file length comes out as 128.
            Assert.Equal(((byte)0xCC, 128u), (((byte[])main.Field("bFileBuf"))[0x20], (uint)main.Field("dSFLen")));
        }

        /// <summary>Update without baud change (its caption from the language): length, CRC32, erase, data and end at the port's baud.</summary>
        [Fact]
        public void FirmwareIsSentWithoutBaudChange()
        {
            string firmware = Path.GetTempFileName() + ".bin";
            File.WriteAllBytes(firmware, Enumerable.Range(0, 3000).Select(i => (byte)(i * 7)).ToArray());
            main.Ui(() => main.Control<TextBox>("textBox4").Text = firmware);
            ((FileToSend)main.Field("cn")).filename = firmware;
            // The caption is expected as 更新, taken from the language.
            Assert.Equal("更新", main.Text("button_NotSetBaud"));
            main.Call("button_NOsetBaud_Click", null, EventArgs.Empty);
            // Both the success label and the caption going back to 更新 are needed to mark the run's
            // end.
            main.Pump(120000, () => main.Control<Label>("label161").Text == "MCU烧录成功" && main.Control<Button>("button_NotSetBaud").Text == "更新");   // the run's end
            Assert.True(main.Frames.Contains("firmware accepted: 3000 bytes"), main.Frames);
            Assert.DoesNotContain("<- 01 06 00 16", main.Frames);
        }

        /// <summary>Update with clear: the run its button starts (programAutoSelectFile) erases and sends the chosen file.</summary>
        [Fact]
        public void UpdateWithClearSendsTheChosenFile()
        {
            string firmware = Path.GetTempFileName() + ".bin";
            File.WriteAllBytes(firmware, Enumerable.Range(0, 3000).Select(i => (byte)(i * 7)).ToArray());
            ((FileToSend)main.Field("cn")).filename = firmware;
            main.Ui(() => { typeof(MainForm).GetField("com", MainWindowFixture.Any).SetValue(main.Window, main.Device.Link); typeof(MainForm).GetField("bot", MainWindowFixture.Any).SetValue(main.Window, "9600"); });   // as its click keeps them
            // Default settings first, then the port is opened, so the run finds an open link.
            main.Call("ResetToDefaultSettings");
            main.Call("OpenSelectedPort");
            // The run blocks, so it gets a thread of its own, and Join limits it to 120 s.
            var run = new Thread(() => main.Window.GetType().GetMethod("programAutoSelectFile", MainWindowFixture.Any).Invoke(main.Window, null));
            run.Start();
            Assert.True(run.Join(120000));
            // A function 0x17 frame must appear, along with the accepted length.
            Assert.True(main.Frames.Contains("<- 01 17 04") && main.Frames.Contains("firmware accepted: 3000 bytes"), main.Frames);
        }

        /// <summary>Certificate/key burning: the certificate type to 0x4E21, then the file over function 0x21 (length, CRC32, erase, data, end).</summary>
        [Fact]
        public void CertificateIsBurnedOverFunction21()
        {
            string pem = Path.GetTempFileName() + ".pem";
            File.WriteAllText(pem, "-----BEGIN CERTIFICATE-----\n" + new string('A', 600) + "\n-----END CERTIFICATE-----\n");
            main.Ui(() =>
            {
                var type = main.Control<ComboBox>("comboBox23");   // as the page fills it
                type.Items.Clear();
                type.Items.AddRange(new object[] { "1.Device Key", "2.Root certificate", "3.Device certificate" });
                // Index 1 is 2.Root certificate, which is sent as type 2.
                type.SelectedIndex = 1;
                main.Control<CheckBox>("checkBox103").Checked = true;
                main.Control<TextBox>("textBox4").Text = pem;
            });
            ((FileToSend)main.Field("cn")).filename = pem;
            try
            {
                main.Call("button9_Click", null, EventArgs.Empty);
                main.Pump(120000, () => main.Control<Label>("label159").Text == "复原波特率成功");
            }
            finally
            {
                // Unchecked in finally so the later tests that use button9 don't run with it set.
                main.Ui(() => main.Control<CheckBox>("checkBox103").Checked = false);
            }
            // Register 0x4E21 gets 0x0002, the type picked by index 1.
            Assert.Contains("<- 01 06 4E 21 00 02", main.Frames);
            // The accepted length is the full size of the .pem file.
            Assert.True(main.Frames.Contains("firmware accepted: " + new FileInfo(pem).Length + " bytes"), main.Frames);
            Assert.Equal("发送检查命令成功", main.Text("label161"));
        }

        /// <summary>The on/off switch: once the device reading has read the on/off state (register 0), the switch writes it (1 on, 0 off).</summary>
        [Fact]
        public void InverterSwitchWritesRegister0AfterItsStateIsRead()
        {
            var read = main.Control<Button>("BtnReadDeviceInfo");
            var on = main.Control<CheckBox>("uiSwitchInvertor");
            var stateRead = typeof(MainForm).GetField("initialInvertorSwitch", MainWindowFixture.Any);
            main.Ui(() => stateRead.SetValue(main.Window, false));   // not from an earlier reading
            main.Call("BtnReadDeviceInfo_Click", read, EventArgs.Empty);
            // Waits until the reading has read the switch state.
            main.Pump(60000, () => (bool)stateRead.GetValue(main.Window));
            main.Call("BtnReadDeviceInfo_Click", read, EventArgs.Empty);   // 停止
            main.Pump(30000, () => read.Text == "开始");
            Assert.False(main.Ui(() => on.Checked));   // register 0 holds 0: off
            main.Ui(() => on.Checked = true);
            // Turning the switch on logs :开 and sends 1 to register 0.
            main.Pump(10000, () => main.Messages.Contains(":开"));
            Assert.True(main.Frames.Contains("<- 01 06 00 00 00 01"), main.Frames + main.Messages);
            main.Pump(3000);   // the on write's task ends before the switch is turned again
            main.Ui(() => on.Checked = false);
            // Turning it off logs :关 and writes 0.
            main.Pump(10000, () => main.Messages.Contains(":关") && main.Frames.Contains("<- 01 06 00 00 00 00"));
            Assert.Contains("<- 01 06 00 00 00 00", main.Frames);
        }

        [Fact]
        public void ModbusTestPageReadsHoldingRegisters()
        {
            main.Ui(() =>
            {
                var function = main.Control<ComboBox>("comboBox6");
                function.Items.Clear();
                function.Items.AddRange(new object[] { "3.ReadHoldReg", "4.ReadInputReg", "6.SetSingleReg" });
                function.SelectedIndex = 0;
                // Start address 28, two registers.
                main.Control<TextBox>("textBox17").Text = "28";
                main.Control<TextBox>("textBox16").Text = "2";
                main.Control<CheckBox>("checkBox5").Checked = false;
                // The caption is set to Start so the click starts the polling and does not stop
                // it.
                main.Control<Button>("button20").Text = "Start";
            });
            main.Call("button20_Click", null, EventArgs.Empty);
            var shown = main.Control<RichTextBox>("richTextBox2");
            var frames = main.Control<TextBox>("txtDataReceived");
            // Waits for a reply frame in the log and for register 29 in the result.
            main.Pump(15000, () => frames.Text.Contains("[上行报文]") && shown.Text.Contains("00029:22136"));
            main.Call("button20_Click", null, EventArgs.Empty);   // Stop: the page polls until stopped
            Assert.True(main.Text("richTextBox2").StartsWith("!!--Response OK--!!"), main.Text("richTextBox2") + main.Frames);
            Assert.Contains("01 03 04 12 34 56 78", main.Text("txtDataReceived"));   // registers 28, 29: 0x1234, 0x5678
            // Each register shows as a five-digit address and a five-digit decimal value: 0x1234
            // is 4660 and 0x5678 is 22136.
            Assert.Contains("00028:04660    00029:22136", main.Text("richTextBox2"));
        }

        [Fact]
        public void ProductionSettingsWriteTheSerialNumber()
        {
            main.Ui(() =>
            {
                main.Control<ComboBox>("comboBox16").SelectedIndex = 0;
                main.Control<TextBox>("textBox35_sn").Text = "XGH1234567ABCDEFGHIJKLMNOPQRST";   // the number it holds, so the reads still see theirs
                main.Control<TextBox>("textBox_mode").Text = "";
            });
            main.Call("button13_Click", null, EventArgs.Empty);
            // After the 15-register count comes 0x1E, that is 30 bytes, which are the serial
            // number's 30 characters in ASCII, beginning 58 47 48 31 32.
            main.Pump(30000, () => main.Frames.Contains("<- 01 10 0B B9 00 0F 1E 58 47 48 31 32"));
            main.Call("button13_Click", null, EventArgs.Empty);   // 取消: stops the setting thread
            Assert.Contains("<- 01 10 0B B9 00 0F 1E 58 47 48 31 32", main.Frames);   // 15 registers from 3001 (10)
        }

        [Fact]
        public void SerialNumberModuleIsRead()
        {
            // Cleared so the wait needs a fresh read.
            main.Ui(() => main.Control<TextBox>("textBox35_sn").Text = "");
            main.Call("btn_readSequenceMode_Click", null, EventArgs.Empty);
            main.Pump(30000, () => main.Control<TextBox>("textBox35_sn").Text.Length > 0);
            Assert.Equal("XGH1234567ABCDEFGHIJKLMNOPQRST", main.Text("textBox35_sn"));
            Assert.Equal("A1B2D3T4P5U6M7S8", main.Text("textBox_mode"));
        }

        [Fact]
        public void LanguageSwitchReloadsTheWindowTexts()
        {
            // The item's Tag carries the language code the handler switches to.
            var en = new ToolStripMenuItem { Tag = "EN" };
            main.Call("ChangeLanguageToolStripMenuItem_Click", en, EventArgs.Empty);
            Assert.Equal(("Update", "Port:"), (main.Text("button9"), main.Text("label1")));
            main.Call("ChangeLanguageToolStripMenuItem_Click", new ToolStripMenuItem { Tag = "CN" }, EventArgs.Empty);
            // Switching back restores the Chinese texts and saves CN as the Language setting.
            Assert.Equal(("更新", "端口："), (main.Text("button9"), main.Text("label1")));
            Assert.Equal("CN", DuiHelperSetting.GetDataType("Langs").Find(m => m.Key == "Language").Value);
        }

        [Fact]
        public void ApplicationMembersReachTheWindow()
        {
            // The application service from the container is the window itself, and its port is the
            // window's serialPort1.
            var app = IOC.Default.GetInstance<Renrano.Core.Interface.IApplication>();
            Assert.Same(main.Window, app.MainWin);
            Assert.Same(main.Field("serialPort1"), app.SerialPortObj);
            string ran = null;
            // OnUpdateUI, called from another thread, runs its action where InvokeRequired is
            // false, that is on the window's thread.
            var other = new Thread(() => app.OnUpdateUI(() => ran = main.Window.InvokeRequired ? "worker" : "window"));
            other.Start();
            main.Pump(5000, () => !other.IsAlive);
            Assert.Equal("window", ran);
        }
            /// <summary>The frame builders and reply checks the jobs rest on: the Modbus CRC, the file CRC32, a reply taken or refused.</summary>
        [Fact]
        public void FramesCarryTheirChecksAndExceptionRepliesGiveNoData()
        {
            // For 01 03 00 00 00 0A the Modbus CRC comes back as the low byte c5, then the high
            // byte cd, in lower-case hex.
            Assert.Equal(new[] { "c5", "cd" }, (string[])main.Call("crcHL", new byte[] { 0x01, 0x03, 0x00, 0x00, 0x00, 0x0A }));
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "123456789");
            // 123456789 is the common CRC-32 check string and gives CBF43926. PadLeft and ToUpper
            // keep the comparison valid if leading zeros are dropped or letters come back in lower
            // case.
            Assert.Equal("CBF43926", ShineBus.SerialPortHelper.CRCHelper.CRC32.GetFileCRC32(file).PadLeft(8, '0').ToUpper());

            main.Call("ResetToDefaultSettings");
            main.Call("OpenSelectedPort");
            // Function 3 from address 0, and the result is expected to hold at least ten values.
            var block = ((System.Threading.Tasks.Task<System.Collections.Generic.List<int>>)main.Call("getDeviceDataAsync", (byte)3, (ushort)0, "9"));
            main.Pump(10000, () => block.IsCompleted);
            Assert.Equal(0x544A, block.Result[9]);
            var missing = ((System.Threading.Tasks.Task<System.Collections.Generic.List<int>>)main.Call("getDeviceDataAsync", (byte)3, (ushort)5000, "9"));
            main.Pump(10000, () => missing.IsCompleted);
            Assert.Empty(missing.Result);   // exception 02 (address not held)
            // The reply 0x83 is function 3 with the high bit set, and 02 is its exception code.
            Assert.Contains("-> 01 83 02", main.Frames);
        }
    }
}
