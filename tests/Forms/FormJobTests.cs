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
    /// <summary>A device with the TOR registers 0-700, a 250-point FFT table (function 0x1E) and the boot loader, on /dev/ttyUSB70.</summary>
    public sealed class FormsDevice : DeviceFixture
    {
        public FormsDevice() : base("/dev/ttyUSB70", Registers()) { }

        private static string Registers()
        {
            var holding = new int[701];
            holding[52] = 3800;      // UV1 380.0 V (line voltage)
            holding[53] = 4150;      // OV1 415.0 V: above 400, a line-to-line unit
            holding[92] = 50;        // FH rate point: 2000/50
            holding[120] = 0x0101;   // voltage level 1 (three-phase)
            var fft = Enumerable.Range(0, 250).Select(i => i % 2 == 0 ? i : 65536 - i);
            return "slave 1\nholding 0 " + string.Join(" ", holding) + "\n0x1E 0 " + string.Join(" ", fft) + "\n";
        }
    }

    /// <summary>The jobs of the main program's forms (issue 14) against the serial device stand-in.</summary>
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

        /// <summary>
        /// The parameter grid (UC_ParameterSetting) builds every standard's groups from the standard's
        /// table (the 国家/标准 texts, BDCInfo.xlsx) joined with each standard's template sheet.
        /// </summary>
        [Fact]
        public void ParameterGridListsAStandardsTemplateParameters()
        {
            Renrano.Core.PubLangSer.Init("CN");
            Renrano.Shinebus.Helper.ShinebusHelperMainUI.LoadFileBySheet(typeof(ShineBus.UI.UC_BDCParaView), "BDCInfo.xlsx", new System.Collections.Generic.List<Type> { typeof(ShineBus.UI.UC_ParameterDgv) });
            Renrano.Shinebus.Helper.ShinebusHelperMainUI.GetCreatetDataTable(typeof(ShineBus.UI.UC_ParameterSetting),
                Renrano.Component.Cls.ExcelHelper.ReadFromExcelMultipleSheet(Path.Combine(Renrano.Core.Service.ProgramDir, "Config", "ParaModelList -10SafetyPara.xlsx")));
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
    }
}
