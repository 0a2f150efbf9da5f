using System;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ShineBus;
using ShineBus.Model;
using ShineBus.RecordProcess;
using Xunit;

namespace Tests.Forms
{
    /// <summary>A device with the TOR registers 0-700, the smart diagnosis results (6000-6124), a 250-point FFT table (function 0x1E) and the boot loader, on /dev/ttyUSB70.</summary>
    public sealed class FormsDevice : DeviceFixture
    {
        public FormsDevice() : base("/dev/ttyUSB70", Registers()) { }

        private static string Registers()
        {
            var holding = new int[701];
            holding[52] = 3800;      // UV1 380.0 V (line voltage)
            holding[53] = 4150;      // OV1 415.0 V: above 400, a line-to-line unit
            holding[4] = 30;         // fixed reactive value 30 %
            holding[89] = 4;         // reactive mode 4: fixed reactive value, shown positive
            holding[92] = 50;        // FH rate point: 2000/50
            holding[120] = 0x0101;   // voltage level 1 (three-phase)
            var fft = Enumerable.Range(0, 250).Select(i => i % 2 == 0 ? i : 65536 - i);
            var results = new int[125];    // the diagnosis results (0x14 from 6000): R's THDV total 3.25 %, orders 3-19 0.10-0.90 %
            results[0] = 325;
            for (int i = 2; i <= 10; i++) results[i] = (i - 1) * 10;
            return "slave 1\nholding 0 " + string.Join(" ", holding) + "\nholding 6000 " + string.Join(" ", results) + "\n0x1E 0 " + string.Join(" ", fft) + "\n";
        }
    }

    /// <summary>The jobs of the main program's forms against the serial device stand-in.</summary>
    public class FormJobTests : IClassFixture<FormsDevice>
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        private readonly FormsDevice device;

        public FormJobTests(FormsDevice device)
        {
            this.device = device;
        }

        private static object Call(object o, string name, params object[] args) => o.GetType().GetMethod(name, Any).Invoke(o, args);

        /// <summary>
        /// The TOR page of a line-to-line TL-X unit: the read shows phase voltages (ChangeElectricValue),
        /// a changed value is written back as a line voltage (setVolt) and reads back as entered.
        /// </summary>
        [Fact]
        public void TorSettingsOfALineToLineUnitAreReadWrittenAndReadBack()
        {
            using (var page = new FrmSaveParaSetting("1", device.Link, "9600", "TOR Erzeuger", false, "TL-X", null))
            {
                var tor = (Tor)page.GetType().GetField("tor", Any).GetValue(page);
                Call(page, "OpenSelectedPort");
                Assert.True((bool)Call(page, "ReadTorDataTLXProcess"));
                Assert.Equal(("219.4", "239.6", "40"), (tor.GridVoltLow1, tor.GridVoltHigh1, tor.FHratePoint));

                tor.GridVoltLow1 = "220.0";
                Call(page, "OpenSelectedPort");
                var writer = new Thread(() => Call(page, "SetTorDataTLXProcess"));
                page.GetType().GetField("workThread", Any).SetValue(page, writer);
                writer.Start();
                while (writer.IsAlive)
                {
                    // "Set Successful!" is shown when every register is written.
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                        box.DialogResult = DialogResult.OK;
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
                Assert.Contains("<- 01 06 00 34 0E E3", device.Output);   // 220.0 V * √3 = 381.1 V to register 52

                Call(page, "OpenSelectedPort");
                Assert.True((bool)Call(page, "ReadTorDataTLXProcess"));
                Assert.Equal(("220.0", "239.6"), (tor.GridVoltLow1, tor.GridVoltHigh1));
            }
        }

        /// <summary>
        /// The TOR page of a TL-X unit in fixed reactive mode 4 (register 89), which the read shows as a
        /// positive value: Set writes the settings back unchanged, so mode 4 goes back to register 89.
        /// </summary>
        [Fact]
        public void TorFixedReactiveModeIsWrittenBackAsRead()
        {
            using (var page = new FrmSaveParaSetting("1", device.Link, "9600", "TOR Erzeuger", false, "TL-X", null))
            {
                var tor = (Tor)page.GetType().GetField("tor", Any).GetValue(page);
                IntPtr handle = page.Handle;    // the read and the set pass the reactive mode through the page's thread
                Call(page, "OpenSelectedPort");
                Assert.True((bool)Call(page, "ReadTorDataTLXProcess"));
                Application.DoEvents();
                Assert.Equal("30", tor.maxOPP);

                int before = device.Output.Length;
                Call(page, "OpenSelectedPort");
                var writer = new Thread(() => Call(page, "SetTorDataTLXProcess"));
                page.GetType().GetField("workThread", Any).SetValue(page, writer);
                writer.Start();
                for (int i = 0; i < 1200 && writer.IsAlive; i++)
                {
                    // the mode goes out through the page's thread as the last write, before "Set Successful!" is answered
                    Application.DoEvents();
                    if (device.Output.Substring(before).Contains("-> 01 06 00 59"))
                        foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                            box.DialogResult = DialogResult.OK;
                    Thread.Sleep(50);
                }
                Assert.Contains("<- 01 06 00 59 00 04", device.Output.Substring(before));
            }
        }

        /// <summary>
        /// The TOR page's Set with a trip time that is no number (160 ms): the write stops there, the page
        /// says the set failed and lets the port go.
        /// </summary>
        [Fact]
        public void TorSetWithATripTimeThatIsNoNumberIsShownFailedAndClosesThePort()
        {
            using (var page = new FrmSaveParaSetting("1", device.Link, "9600", "TOR Erzeuger", false, "TL-X", null))
            {
                var tor = (Tor)page.GetType().GetField("tor", Any).GetValue(page);
                Call(page, "OpenSelectedPort");
                Assert.True((bool)Call(page, "ReadTorDataTLXProcess"));

                tor.OPVLowTimeLimit1 = "160 ms";
                Call(page, "OpenSelectedPort");
                var writer = new Thread(() => Call(page, "SetTorDataTLXProcess"));
                page.GetType().GetField("workThread", Any).SetValue(page, writer);
                writer.Start();
                var messages = new System.Collections.Generic.List<string>();
                while (writer.IsAlive)
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        messages.Add((string)box.GetType().GetField("msgbox_text", Any).GetValue(box));
                        box.DialogResult = DialogResult.OK;
                    }
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
                Assert.Equal(new[] { "Set UnSuccessful!" }, messages);
                Assert.False(((SerialPort)page.GetType().GetField("serialPort1", Any).GetValue(page)).IsOpen);
            }
        }

        /// <summary>
        /// The CEI0-21 page (a model other than TL-X/SPA/SPH) as its buttons run it: read, a changed
        /// frequency limit written (register 54, x100), then read back as entered.
        /// </summary>
        [Fact]
        public void CeiSettingIsWrittenAndReadBack()
        {
            using (var page = new FrmSaveParaSetting("1", device.Link, "9600", "CEI0-21", false, "MAX", null))
            {
                void Click(string button)
                {
                    Call(page, button, page, EventArgs.Empty);
                    ((Thread)page.GetType().GetField("workThread", Any).GetValue(page)).Join(30000);
                }
                var freq = (TextBox)page.GetType().GetField("textBox80", Any).GetValue(page);
                Click("button1_Click");
                Assert.Equal("0.00", freq.Text);
                freq.Text = "47.50";
                Click("button12_Click");
                Assert.Contains("<- 01 06 00 36 12 8E", device.Output);
                freq.Text = "";
                Click("button1_Click");
                Assert.Equal("47.50", freq.Text);
            }
        }

        /// <summary>
        /// The CEI0-21 page's high frequency derating rate (2.4~5) is written in tenths: 2.4 -> 24 at register 100.
        /// </summary>
        [Fact]
        public void CeiDeratingRateIsWrittenInTenths()
        {
            using (var page = new FrmSaveParaSetting("1", device.Link, "9600", "CEI0-21", false, "MAX", null))
            {
                foreach (string pf in new[] { "textBox64", "textBox62", "textBox58", "textBox60" })
                    ((TextBox)page.GetType().GetField(pf, Any).GetValue(page)).Text = "1";     // Set reads the PF boxes as numbers
                ((TextBox)page.GetType().GetField("textBox104", Any).GetValue(page)).Text = "2.4";
                Call(page, "button12_Click", page, EventArgs.Empty);
                ((Thread)page.GetType().GetField("workThread", Any).GetValue(page)).Join(30000);
                Assert.Contains("<- 01 06 00 64 00 18", device.Output);
            }
        }

        /// <summary>
        /// Smart detection's FFT read as its button runs it (mode 4, channel B's FFT): the 250
        /// points, two blocks of function 0x1E read as signed values, go to chart5's series B and
        /// to the AFCIBfft log.
        /// </summary>
        [Fact]
        public void FftReadIsDrawnAndLogged()
        {
            using (var port = new SerialPort(device.Link, 9600))
            using (var page = new FrmSmartDetection(port, "1", device.Link, "9600", "read", "1", false, "TL-X"))
            {
                Call(page, "BtnGetFFT_Click", page, EventArgs.Empty);
                ((Thread)page.GetType().GetField("workThread", Any).GetValue(page)).Join(30000);
                var chart5 = (System.Windows.Forms.DataVisualization.Charting.Chart)page.GetType().GetField("chart5", Any).GetValue(page);
                Assert.Equal(250, chart5.Series["B"].Points.Count);
                Assert.StartsWith("Bfft:0,-1,2,-3", File.ReadAllLines(Path.Combine(Renrano.Core.Service.ProgramDir, "smartAnalysislog", "AFCIBfft.txt"))[1]);
            }
        }

        /// <summary>
        /// Smart detection's One click diagnosis tab, THDV ticked, then Read: the harmonic measurement is started
        /// (0x10 to 265) and its results read (0x14, 125 from 6000) onto chart2 and label7; Export data reads them
        /// back from the file with their decimals.
        /// </summary>
        [Fact]
        public void OneClickDiagnosisReadsTheTickedHarmonics()
        {
            using (var port = new SerialPort(device.Link, 9600))
            using (var page = new FrmSmartDetection(port, "1", device.Link, "9600", "read", "1", false, "TL-X"))
            {
                page.Show();    // the results come to the charts through Invoke
                Call(page, "button2_Click", page.GetType().GetField("button5", Any).GetValue(page), EventArgs.Empty);
                ((CheckBox)page.GetType().GetField("checkBox9", Any).GetValue(page)).Checked = true;
                Call(page, "button1_Click", page, EventArgs.Empty);
                var work = (Thread)page.GetType().GetField("workThread", Any).GetValue(page);
                for (int i = 0; i < 1500 && work.IsAlive; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
                Assert.Contains("<- 01 10 01 09 00 01 02 00 01", device.Output);
                var chart2 = (System.Windows.Forms.DataVisualization.Charting.Chart)page.GetType().GetField("chart2", Any).GetValue(page);
                Assert.Equal(new[] { 0.1, 0.2, 0.3, 0.4, 0.5, 0.6, 0.7, 0.8, 0.9 }, chart2.Series["R"].Points.Select(p => p.YValues[0]));
                Assert.Equal("3.25%", ((Label)page.GetType().GetField("label7", Any).GetValue(page)).Text);
                Call(page, "getInfo4Thdv");     // Export data's read-back of the OneclickTHDV.txt the read wrote
                Assert.Equal(new[] { 0.1, 0.2, 0.3, 0.4, 0.5, 0.6, 0.7, 0.8, 0.9 }, (double[])page.GetType().GetField("R", Any).GetValue(page));
            }
        }

        /// <summary>
        /// The record-file download frames UC_UpdateProcess sends, in its order (length, CRC32, erase,
        /// data blocks, end): the device takes the file and reports progress 100.
        /// </summary>
        [Fact]
        public void RecordFileFramesAreAcceptedByTheDevice()
        {
            byte[] file = Enumerable.Range(0, 600).Select(i => (byte)(i * 13)).ToArray();
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, file);
            ClassProviderAbstract provider = new ClassSend().GetClassSendAbstract(RecordFileType.RecordFile).SendParament(RecordFileType.RecordFile);
            using (var port = new SerialPort(device.Link, 9600) { ReadTimeout = 1000 })
            {
                port.Open();
                Thread.Sleep(300);
                port.DiscardInBuffer();     // a reply that came after a page closed its port waits on the link
                byte[] Send(byte[] frame)
                {
                    port.Write(frame, 0, frame.Length);
                    Thread.Sleep(150);
                    var reply = new byte[port.BytesToRead];
                    port.Read(reply, 0, reply.Length);
                    return reply;
                }
                var frames = new[] { provider.L("1", file.Length.ToString("x8")), provider.CRCCheck("1", ShineBus.SerialPortHelper.CRCHelper.CRC32.GetFileCRC32(path).PadLeft(8, '0')), provider.FEraser("1") }
                    .Concat(provider.UFlash("1", file, path, true)).Concat(new[] { provider.W("1") }).ToList();
                Assert.Equal(7, frames.Count);
                foreach (byte[] frame in frames)
                {
                    Assert.Equal(new byte[] { 1, 0x17, frame[2] }, Send(frame).Take(3));
                }
                Assert.Equal(new byte[] { 1, 3, 2, 0, 100 }, Send(DeviceStandIns.ModbusSlave.WithCrc(new byte[] { 1, 3, 0, 0x1F, 0, 1 })).Take(5));
            }
            Assert.Contains("firmware accepted: 600 bytes in 3 frames", device.Output);
        }

        /// <summary>The parameter grid's tables as the start loads them: BDCInfo.xlsx's sheet and each standard's template sheet.</summary>
        private static void LoadParameterGridTables()
        {
            Renrano.Core.PubLangSer.Init("CN");
            Renrano.Shinebus.Helper.ShinebusHelperMainUI.LoadFileBySheet(typeof(ShineBus.UI.UC_BDCParaView), "BDCInfo.xlsx", new System.Collections.Generic.List<Type> { typeof(ShineBus.UI.UC_ParameterDgv) });
            Renrano.Shinebus.Helper.ShinebusHelperMainUI.GetCreatetDataTable(typeof(ShineBus.UI.UC_ParameterSetting),
                Renrano.Component.Cls.ExcelHelper.ReadFromExcelMultipleSheet(Path.Combine(Renrano.Core.Service.ProgramDir, "Config", "ParaModelList -10SafetyPara.xlsx")));
        }

        /// <summary>
        /// The parameter grid (UC_ParameterSetting) builds every standard's groups from the standard's
        /// table (the 国家/标准 texts, BDCInfo.xlsx) joined with each standard's template sheet.
        /// </summary>
        [Fact]
        public void ParameterGridListsAStandardsTemplateParameters()
        {
            LoadParameterGridTables();
            var view = new ShineBus.UI.UC_ParameterSetting(ShineBus.SerialPortHelper.Device.CreateInstance(device.Link, 9600, 8, StopBits.One), new Form(), () => new System.Collections.Generic.Dictionary<string, string>());
            var lists = (System.Collections.IDictionary)view.GetType().GetField("dicCountryParaInfo", Any).GetValue(view);
            System.Collections.Generic.List<ParaDetailInfo> safety = null;
            for (int i = 0; i < 50 && (safety == null || safety.Count == 0); i++, Thread.Sleep(100))
                safety = ((System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<ParaDetailInfo>>)lists["EN50549-1"]).TryGetValue("安规参数", out var l) ? l : null;
            Assert.Equal(new[] { "52", "54", "56" }, safety.Select(p => p.Addr));
        }

        /// <summary>The custom parameter table: a group saved by the store comes back from its file.</summary>
        [Fact]
        public void CustomParameterGroupIsSavedAndLoaded()
        {
            string path = Path.GetTempFileName();
            DuiHelperParaSetting.SettingFilePath = path;
            DuiHelperParaSetting.LoadSetting();
            DuiHelperParaSetting.AddDataType("Grid", new System.Collections.Generic.List<CustomParaSetting> { new CustomParaSetting { Name = "Vac", Address = "52", Scale = "0.1" } });
            Assert.True(DuiHelperParaSetting.SaveSetting());
            DuiHelperParaSetting.RemoveDataType("Grid");
            Assert.True(DuiHelperParaSetting.LoadSetting());
            var item = Assert.Single(DuiHelperParaSetting.GetDataType("Grid"));
            Assert.Equal(("Vac", "52", "0.1"), (item.Name, item.Address, item.Scale));
        }

        /// <summary>
        /// The IEEE1547 page's Set as its button runs it: a limit out of its range (the first five
        /// 100..500) is refused; valid limits are saved, once the device answers, to layout/IEEE1547.txt
        /// beside the program, which its Read loads back.
        /// </summary>
        [Fact]
        public void IeeeLimitsAreCheckedAndSaved()
        {
            string file = Path.Combine(Renrano.Core.Service.ProgramDir, "layout", "IEEE1547.txt");
            using (var page = new FrmSaveParaSetting("1", device.Link, "9600", "IEEE1547", false, "MAX", null))
            using (var dialogs = new Tests.Component.Dialogs())
            {
                var boxes = Enumerable.Range(164, 12).Select(n => (TextBox)page.GetType().GetField("textBox" + n, Any).GetValue(page)).ToList();
                var result = (Label)page.GetType().GetField("label177", Any).GetValue(page);
                for (int i = 0; i < 12; i++) boxes[i].Text = (i == 0 ? 99 : 200 + 10 * i).ToString();
                Call(page, "button22_Click", page, EventArgs.Empty);
                Assert.Equal(("Set Failed!", "Please enter the appropriate value"), (result.Text, Assert.Single(dialogs.Messages)));
                boxes[0].Text = "200";
                Call(page, "button22_Click", page, EventArgs.Empty);
                Assert.Equal("Set Successfully!", result.Text);
                Assert.Equal(string.Concat(Enumerable.Range(0, 12).Select(i => (200 + 10 * i) + "*")), File.ReadAllText(file));
            }
            File.WriteAllText(file, "");
        }

        /// <summary>The IEEE1547 page's Set with a limit that is no number: refused like a limit out of range.</summary>
        [Fact]
        public void IeeeLimitThatIsNoNumberIsRefused()
        {
            using (var page = new FrmSaveParaSetting("1", device.Link, "9600", "IEEE1547", false, "MAX", null))
            using (var dialogs = new Tests.Component.Dialogs())
            {
                var boxes = Enumerable.Range(164, 12).Select(n => (TextBox)page.GetType().GetField("textBox" + n, Any).GetValue(page)).ToList();
                for (int i = 0; i < 12; i++) boxes[i].Text = (200 + 10 * i).ToString();
                boxes[3].Text = "23O";
                Call(page, "button22_Click", page, EventArgs.Empty);
                Assert.Equal(("Set Failed!", "Please enter the appropriate value"), (((Label)page.GetType().GetField("label177", Any).GetValue(page)).Text, Assert.Single(dialogs.Messages)));
            }
        }

        /// <summary>
        /// TOR Erzeuger's Read as its button runs it: the boxes built from Tor show what was read,
        /// though Tor's members raise no change notice.
        /// </summary>
        [Fact]
        public void TorReadShowsTheDevicesValuesInTheBoxes()
        {
            using (var page = new FrmSaveParaSetting("1", device.Link, "9600", "TOR Erzeuger", false, "TL-X", null))
            using (var dialogs = new Tests.Component.Dialogs())
            {
                page.Show();
                Call(page, "btn_TORR_Click", page, EventArgs.Empty);
                for (int i = 0; i < 600 && dialogs.Messages.Count == 0; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
                Assert.Equal("Read Successful!", Assert.Single(dialogs.Messages));
                Assert.Equal("239.6", page.Controls.Find("GridVoltHigh1", true).OfType<TextBox>().Single().Text);
            }
        }

        /// <summary>
        /// The Czech page (the TOR page showing every setting): a read fills the inputs of its group
        /// boxes and saves the report, with the settings only Czech shows; Print exports it as a PDF
        /// to the desktop.
        /// </summary>
        [Fact]
        public void CzechSettingsAreReadAndExportedAsPdf()
        {
            string desktop = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "forms-desktop-" + Guid.NewGuid().ToString("N"))).FullName;
            string before = Renrano.Core.Service.ProgramDesktop;
            Renrano.Core.Service.ProgramDesktop = desktop;
            using (var page = new FrmSaveParaSetting("1", device.Link, "9600", "TOR Erzeuger", false, "TL-X", null, true))
            using (var dialogs = new Tests.Component.Dialogs())
            {
                Call(page, "OpenSelectedPort");
                Assert.True((bool)Call(page, "ReadTorDataTLXProcess"));
                var input = page.Controls.Find("GridVoltLow1", true).OfType<TextBox>().Single();
                Assert.Equal("gpb_Voltage and Frequency limit", input.Parent.Parent.Parent.Name);
                Assert.True((bool)Call(page, "SaveTorDataFile"));
                string report = File.ReadAllText(Path.Combine(Renrano.Core.Service.ProgramDir, "layout", "TOR Erzeuger_" + page.GetType().GetField("dataPath", Any).GetValue(page) + ".txt"));
                Assert.Contains("Undervoltage U<=219.4V", report);
                Assert.Equal(2, report.Split('\n').Count(l => l.StartsWith("Connect Vac Low=")));   // GridVoltLowC1 only on the Czech page
                Call(page, "btn_TORP_Click", page, EventArgs.Empty);
                Assert.Equal("Print Success!", Assert.Single(dialogs.Messages));
                Assert.True(new FileInfo(Assert.Single(Directory.GetFiles(desktop, "TOR Erzeuger_*.pdf"))).Length > 0);
            }
            Renrano.Core.Service.ProgramDesktop = before;
            Directory.Delete(desktop, true);
        }

        /// <summary>
        /// The VDE page's Import reads a report chosen in the file dialog; its lines shorter than the
        /// 7-character prefix (the "Q(v)模式" heading) are passed over.
        /// </summary>
        [Fact]
        public void VdeReportIsImported()
        {
            string file = Path.Combine(Path.GetTempPath(), "forms-vde-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(file, "Inverter\nProject name:\tDemo\nQ(v)模式\nVoltage rise protection (U>)(V):\t\t253.0\t100\n");
            using (var page = new FrmSaveParaSetting("1", device.Link, "9600", "VDE AR-N 4105", false, "MAX", null))
            using (var dialogs = new Tests.Component.Dialogs(file))
            {
                Call(page, "button10_Click", page, EventArgs.Empty);
                Assert.Empty(dialogs.Messages);
                Assert.Equal(("Demo", "253.0", "100"), ((string)page.GetType().GetField("PjName", Any).GetValue(page),
                    (string)page.GetType().GetField("Volt_i1", Any).GetValue(page), (string)page.GetType().GetField("TimeV_i1", Any).GetValue(page)));
            }
            File.Delete(file);
        }

        /// <summary>
        /// A CEI0-21 report printed before any read (its restart limits empty) is imported to its end: the
        /// short restart rows are passed over and the active power setting below them is read.
        /// </summary>
        [Fact]
        public void ReportWithEmptyRestartLimitsIsImported()
        {
            string file = Path.Combine(Path.GetTempPath(), "forms-cei-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(file, "Restart limits:\nVoltage(V):\tmore than\t\tless than\t\nFrequency(Hz):\tmore than\t\tless than\t\n"
                + "Active power settings:\t80%;5kW\n");
            using (var page = new FrmSaveParaSetting("1", device.Link, "9600", "CEI0-21", false, "MAX", null))
            using (var dialogs = new Tests.Component.Dialogs(file))
            {
                Call(page, "button2_Click", page, EventArgs.Empty);
                Assert.Empty(dialogs.Messages);
                Assert.Equal(("80", "5"), ((string)page.GetType().GetField("PactiveRate", Any).GetValue(page), (string)page.GetType().GetField("PactiveValue", Any).GetValue(page)));
            }
            File.Delete(file);
        }

        /// <summary>Pumps the test thread's messages until the device stand-in has taken the frame given.</summary>
        private void WaitForFrame(string frame, int ms = 10000) =>
            Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return device.Output.Contains(frame); }, ms), device.Output);

        /// <summary>The Modbus test page (UC_ModbusSend) of the main program, on the main window's port: 发送 reads 03.</summary>
        [Fact]
        public void ModbusTestPageReadsOnTheMainWindowsPort()
        {
            var main = ShineBus.SerialPortHelper.Device.CreateInstance(device.Link, 9600, 8, StopBits.One);
            using (var page = new Renrano.Shinebus.UI.ModbusModual.UC_ModbusSend(main))
            {
                ((TextBox)page.GetType().GetField("textBoxAddress", Any).GetValue(page)).Text = "120";
                ((TextBox)page.GetType().GetField("textBoxValue", Any).GetValue(page)).Text = "1";
                ((Button)page.GetType().GetField("buttonSend", Any).GetValue(page)).PerformClick();
                var box = (RichTextBox)page.GetType().GetField("richTextBox", Any).GetValue(page);
                Assert.True(SpinWait.SpinUntil(() => box.Text.Contains("RX 03 120: 257"), 5000), box.Text);
                main.DicServerSerialPort["MainForm"].serialPortHelper.closeSerial();
            }
        }

        /// <summary>
        /// The firmware update page with the assistant's device (its one port the RS485 one): the updater
        /// window it hosts sends the file, chosen with the port, to the device's boot loader.
        /// </summary>
        [Fact]
        public void FirmwareUpdatePageSendsTheFileToTheBootLoader()
        {
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, Enumerable.Range(0, 300).Select(i => (byte)i).ToArray());
            var rs485 = new ShineBus.SerialPortHelper.Device();
            rs485.CreatServerSerialPort(nameof(Renrano.SerialPortAssistant.Frm_MainForm_SerialPort), device.Link, 9600, 8, StopBits.One);
            using (var page = new Renrano.Shinebus.UI.UC_FirmwareUpdate(rs485))
            {
                var updater = page.Controls.OfType<Renrano.ForWinform.FrmUpdater>().Single();
                var port = (ComboBox)updater.GetType().GetField("_comPortComboBox", Any).GetValue(updater);
                if (!port.Items.Contains(device.Link)) port.Items.Add(device.Link);
                port.SelectedItem = device.Link;
                ((TextBox)updater.GetType().GetField("textBoxFilePath", Any).GetValue(updater)).Text = file;
                var start = (Button)updater.GetType().GetField("buttonStartCancel", Any).GetValue(updater);
                var context = SynchronizationContext.Current;
                SynchronizationContext.SetSynchronizationContext(null);   // the run's steps go on on the pool, the test thread has no message loop
                start.PerformClick();
                SynchronizationContext.SetSynchronizationContext(context);
                WaitForFrame("firmware accepted: 300 bytes", 20000);
                Assert.True(SpinWait.SpinUntil(() => start.Text == "开始", 20000));   // the run ended: line speed set back, port closed
            }
            File.Delete(file);
        }

        /// <summary>The communication log viewer's Open folder hands the log folder to explorer.exe.</summary>
        [Fact]
        public void CommunicationLogFolderIsOpenedInExplorer()
        {
            string bin = Path.Combine(Path.GetTempPath(), "forms-explorer-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(bin);
            File.WriteAllText(Path.Combine(bin, "explorer.exe"), "#!/bin/sh\necho \"$*\" > \"$(dirname \"$0\")/shown\"\n");
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(bin, "explorer.exe")).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            try
            {
                using (var viewer = new ShineBus.UI.UC_RecordCommunicationLog())
                    viewer.Controls.OfType<Panel>().Single().Controls.OfType<Button>().Single(b => b.Text == "Open folder").PerformClick();
                Assert.True(SpinWait.SpinUntil(() => File.Exists(Path.Combine(bin, "shown")), 5000));
                Assert.Equal(ShineBus.UI.UC_RecordCommunicationLog.LogDirectory, File.ReadAllText(Path.Combine(bin, "shown")).Trim());
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        /// <summary>The parameter grid: a value typed in 条件设置 and r write the parameter (06), times its ratio (10).</summary>
        [Fact]
        public void ParameterGridWritesTheValueTyped()
        {
            LoadParameterGridTables();
            var main = ShineBus.SerialPortHelper.Device.CreateInstance(device.Link, 9600, 8, StopBits.One);
            CommonHelper.Address = "1";
            using (var form = new Form())
            {
                var view = new ShineBus.UI.UC_ParameterSetting(main, form, () => new System.Collections.Generic.Dictionary<string, string>()) { Dock = DockStyle.Fill };
                form.Controls.Add(view);
                form.Show();
                CommonHelper.KeyUI = "UC_ParameterSetting";   // the page shown, as the main window marks it (its type name)
                var grid = (ShineBus.UI.UC_ParameterDgv)view.GetType().GetField("uC_ParameterDgv", Any).GetValue(view);
                Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return ((System.Collections.IList)view.GetType().GetField("strCountryNameLst", Any).GetValue(view)).Contains("EN50549-1"); }, 5000));
                ((ComboBox)view.GetType().GetField("cb_country", Any).GetValue(view)).SelectedItem = "EN50549-1";
                var dgv = (DataGridView)grid.GetType().GetField("dgv_SequenceRunState", Any).GetValue(grid);
                Assert.Equal("52", ((ParaDetailInfo)dgv.Rows[0].DataBoundItem).Addr);
                main.DicServerSerialPort["MainForm"].serialPortHelper.openSerial();
                // 读取数据 first: the set columns are locked until a read has succeeded
                view.GetType().GetMethod("StartReadButton", Any).Invoke(view, null);
                Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return view.WriteReadResultString.Contains("成功") && !dgv.Columns[3].ReadOnly; }, 10000), view.WriteReadResultString);
                dgv.CurrentCell = dgv.Rows[0].Cells[3];
                if (!dgv.IsCurrentCellInEditMode) dgv.BeginEdit(true);
                dgv.EditingControl.Text = "380";   // the value the device holds (3800), which the other jobs read
                grid.GetType().GetMethod("Dgv_SequenceRunState_KeyPress", Any).Invoke(grid, new object[] { dgv, new KeyPressEventArgs('r') });
                WaitForFrame("<- 01 06 00 34 0E D8");
                main.DicServerSerialPort["MainForm"].serialPortHelper.closeSerial();
            }
        }

        /// <summary>
        /// The parameter grid paints a parameter without a name (an empty English first-menu cell, in English) below a
        /// named one: the name column, merged over equal neighbours, stops at the empty one.
        /// </summary>
        [Fact]
        public void ParameterGridPaintsAParameterWithoutNameBelowANamedOne()
        {
            Renrano.Core.PubLangSer.Init("CN");
            var paras = new System.Collections.Generic.List<ParaDetailInfo>
            {
                new ParaDetailInfo { ParaPropertyName = "Grid", ParaName = "UV1", Addr = "52", Value = "" },
                new ParaDetailInfo { ParaPropertyName = null, ParaName = "OV1", Addr = "53", Value = "" },
            };
            System.Exception painting = null;   // what the window's own paint throws
            System.Threading.ThreadExceptionEventHandler failed = (o, e) => painting = e.Exception;
            Application.ThreadException += failed;
            try
            {
                using (var form = new Form { Width = 900, Height = 300 })
                using (var bitmap = new System.Drawing.Bitmap(900, 300))
                {
                    var grid = new ShineBus.UI.UC_ParameterDgv { Dock = DockStyle.Fill };
                    form.Controls.Add(grid);
                    grid.GetCombineColumnFunc += () => new System.Collections.Generic.List<int> { 0, 6 };   // as UC_ParameterSetting merges them
                    grid.Init(ShineBus.SerialPortHelper.Device.CreateInstance(device.Link, 9600, 8, StopBits.One), paras, s => { },
                        () => Renrano.Component.Cls.HelperExperSequence.CreateParaCol(grid.dgv_SequenceRunState), () => { }, (s, i) => { });
                    form.Show();
                    Application.DoEvents();
                    grid.dgv_SequenceRunState.DrawToBitmap(bitmap, new System.Drawing.Rectangle(0, 0, 900, 300));
                    Assert.Equal(2, grid.dgv_SequenceRunState.Rows.Count);
                }
            }
            finally
            {
                Application.ThreadException -= failed;
            }
            Assert.Null(painting);
        }

        /// <summary>
        /// The parameter grid's set (setSingleData, as the EEPROM page's Set menu runs it) of a parameter
        /// with a choice list, whose 条件设置 cell is empty: the value chosen (RTUrange 2) goes to register 700.
        /// </summary>
        [Fact]
        public void ParameterGridSetsAChoiceWhoseInputCellIsEmpty()
        {
            Renrano.Core.PubLangSer.Init("CN");
            CommonHelper.Address = "1";
            var choice = new ParaDetailInfo
            {
                ParaPropertyName = "Mode", ParaName = "Mode", Addr = "700", Ratio = 1, Remark = "Mode", Value = "0", ParaDataType = Renrano.Core.ReadType.Read16,
                RTUrange = "2", RTUOriginalValue = "2",
                DataSources = new System.Collections.Generic.List<Renrano.Core.DataModel.DataSourceItem> { new Renrano.Core.DataModel.DataSourceItem { Index = 2, Content = "2" } },
            };
            var main = ShineBus.SerialPortHelper.Device.CreateInstance(device.Link, 9600, 8, StopBits.One);
            try
            {
                using (var form = new Form())
                {
                    var grid = new ShineBus.UI.UC_ParameterDgv { Dock = DockStyle.Fill };
                    form.Controls.Add(grid);
                    grid.Init(main, new System.Collections.Generic.List<ParaDetailInfo> { choice }, s => { },
                        () => Renrano.Component.Cls.HelperExperSequence.CreateParaCol(grid.dgv_SequenceRunState), () => { }, (s, i) => { });
                    grid.dgv_SequenceRunState.Rows[0].Cells[4].Selected = true;
                    var context = SynchronizationContext.Current;
                    SynchronizationContext.SetSynchronizationContext(null);   // the set's wait goes on on the pool, whichever thread made the marshalling control
                    var set = grid.setSingleData();
                    SynchronizationContext.SetSynchronizationContext(context);
                    WaitForFrame("<- 01 06 02 BC 00 02");
                    Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return set.IsCompleted; }, 5000));
                }
            }
            finally
            {
                main.DicServerSerialPort["MainForm"].serialPortHelper.closeSerial();
            }
        }

        /// <summary>Dry contacts (MAX): choosing the remote control mode writes it (RCR = 1) to register 978.</summary>
        [Fact]
        public void DryContactModeIsWrittenToRegister978()
        {
            var main = ShineBus.SerialPortHelper.Device.CreateInstance(device.Link, 9600, 8, StopBits.One);
            CommonHelper.Address = "1";
            using (var page = new ShineBus.UI.CustomPara.UC_DryConcentratedSetting(main))
            {
                main.DicServerSerialPort["MainForm"].serialPortHelper.openSerial();
                ((ComboBox)page.GetType().GetField("comboBox_dryMode", Any).GetValue(page)).SelectedIndex = 1;
                WaitForFrame("<- 01 06 03 D2 00 01");
                main.DicServerSerialPort["MainForm"].serialPortHelper.closeSerial();
            }
        }

        /// <summary>UC_CustomParameter's 重命名 to a type name already in use is refused: both types keep their rows.</summary>
        [Fact]
        public void CustomParameterRenameToAUsedNameKeepsBothTypes()
        {
            DuiHelperParaSetting.SettingFilePath = Path.GetTempFileName();
            DuiHelperParaSetting.LoadSetting();
            DuiHelperParaSetting.AddDataType("Grid", new System.Collections.Generic.List<CustomParaSetting> { new CustomParaSetting { Name = "Vac", Address = "52", Scale = "0.1" } });
            DuiHelperParaSetting.AddDataType("Load", new System.Collections.Generic.List<CustomParaSetting> { new CustomParaSetting { Name = "Pac", Address = "60", Scale = "1" } });
            Assert.True(DuiHelperParaSetting.SaveSetting());
            var answer = new System.Windows.Forms.Timer { Interval = 100 };     // the user types the new name and presses OK
            answer.Tick += (s, e) => Application.OpenForms.OfType<Renrano.Component.Frm.FrmInputBox>().ToList().ForEach(f => { f.Controls["txt_Input"].Text = "Load"; f.Confirm(); });
            using (var dialogs = new Tests.Component.Dialogs())
            using (var form = new Form())
            using (var page = new ShineBus.UI.CustomPara.UC_CustomParameter(ShineBus.SerialPortHelper.Device.CreateInstance(device.Link, 9600, 8, StopBits.One)))
            {
                form.Controls.Add(page);
                form.Show();
                var types = (ListBox)page.GetType().GetField("lib_TypeName", Any).GetValue(page);
                types.SelectedItem = "Grid";
                Call(page, "lib_TypeName_DoubleClick", types, EventArgs.Empty);
                answer.Start();
                Call(page, "tlS_Tools_Button_Click", page.GetType().GetField("tlBtn_Rename", Any).GetValue(page), EventArgs.Empty);
                answer.Dispose();
            }
            Assert.Equal("Vac", Assert.Single(DuiHelperParaSetting.GetDataType("Grid")).Name);
            Assert.Equal("Pac", Assert.Single(DuiHelperParaSetting.GetDataType("Load")).Name);
        }

        /// <summary>UC_CustomParameter's 模板文件下载 copies the template to the desktop; its import reads the columns back.</summary>
        [Fact]
        public void CustomParameterTemplateIsDownloadedAndImports()
        {
            string desktop = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            Directory.CreateDirectory(desktop);
            var before = Directory.GetFiles(desktop, "paras_*.xlsx");
            var closer = new System.Windows.Forms.Timer { Interval = 100 };
            closer.Tick += (s, e) => Application.OpenForms.OfType<Renrano.Component.Frm.FrmMesssageBox>().ToList().ForEach(f => f.DialogResult = DialogResult.OK);
            closer.Start();
            using (var page = new ShineBus.UI.CustomPara.UC_CustomParameter(ShineBus.SerialPortHelper.Device.CreateInstance(device.Link, 9600, 8, StopBits.One)))
                Call(page, "toolStripButton_showExportModual_Click", page, EventArgs.Empty);
            closer.Dispose();
            string copy = Directory.GetFiles(desktop, "paras_*.xlsx").Except(before).Single();
            var rows = Renrano.DuiHelpers.DuiHelperConvert.DataTableToList<CustomParaSetting>(Renrano.Component.Cls.ExcelHelper.ReadFromExcel(copy, new System.Collections.Generic.List<int> { 0 })[0]);
            Assert.Equal(("OnOff", "uint16", "1", "0"), (rows[0].Name, rows[0].DataType, rows[0].Scale, rows[0].Address));
            File.Delete(copy);
        }

        /// <summary>
        /// A device-info table read (UserControlCreate, as WIT-XHU/HU's and MAX-1500V's tables are):
        /// a Bit row shows its field (PraName the first bit, Count the width), a ReadLString row its text.
        /// </summary>
        [Fact]
        public void DeviceInfoTableShowsBitAndStringRows()
        {
            var bit = new DefaultFileModelMVVM { StartAddress = "10", FuncCode = "04", Type = "Bit", Count = 2, PraName = "4" };
            var text = new DefaultFileModelMVVM { StartAddress = "11", FuncCode = "04", Type = "ReadLString", Count = 2 };
            new Renrano.Shinebus.Common.UserControlCreate().ResolveReceivedArrayData(new System.Collections.Generic.List<DefaultFileModelMVVM> { bit, text },
                new System.Collections.Generic.List<int> { 0x0030, 0x4142, 0x4344 }, 10, new Control(), "04");
            Assert.Equal(("3", "ABCD"), (bit.Value, text.Value));
        }
    }
}
