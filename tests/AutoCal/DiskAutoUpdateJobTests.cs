using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Renrano.Component.Cls;
using Renrano.Core;
using Renrano.Shinebus.Helper;
using Renrano.Shinebus.UI.AutoCal;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using ShineBus.UI;
using Xunit;

namespace Tests.AutoCal
{
    /// <summary>
    /// UCDiskAutoUpdate (no menu opens it), made as its registration makes it (a BaseUI with a Device), its
    /// table (the UCAutoUpdate sheet of BDCInfo.xlsx) loaded as the program's start loads it. Its unit list is the template
    /// 下载模板 gives (one inverter unit: relays 0x10;0x11, INV_DSP to TJAA04). The run switches the fixture board's relays
    /// (the 连接工装板(485) link, a device stand-in on /dev/ttyUSB68), reads the inverter (/dev/ttyUSB69) until its state is
    /// Updating, and once the inverter is back on the grid with the new version, logs the unit's result and exports it.
    /// </summary>
    public class DiskAutoUpdateJobTests
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

        private static void Set(object o, string name, object value) => typeof(UCDiskAutoUpdate).GetField(name, Any).SetValue(o, value);

        private static void Click(UCDiskAutoUpdate screen, string handler) =>
            typeof(UCDiskAutoUpdate).GetMethod(handler, Any).Invoke(screen, new object[] { null, EventArgs.Empty });

        private static void Pump(Func<bool> until, int seconds = 60)
        {
            for (int i = 0; i < seconds * 10 && !until(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(100);
            }
        }

        private static readonly System.Text.StringBuilder InverterFrames = new System.Text.StringBuilder();

        /// <summary>The inverter stand-in serving the given end: its state (input 0) and DSP version (holding 82-84).</summary>
        private static Process Inverter(string end, int state, string version)
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "slave 1\ninput 0 " + state + string.Concat(Enumerable.Repeat(" 0", 124)) + "\nholding 0" + string.Concat(Enumerable.Repeat(" 0", 82))
                + "\nholding 82 \"" + version + "\"\nholding 85" + string.Concat(Enumerable.Repeat(" 0", 71)) + "\n");
            var info = new ProcessStartInfo("mono", "\"" + typeof(DeviceStandIns.ModbusSlave).Assembly.Location + "\" --registers " + file + " --port " + end) { UseShellExecute = false, RedirectStandardOutput = true };
            info.EnvironmentVariables.Remove("LD_PRELOAD");
            var device = Process.Start(info);
            device.OutputDataReceived += (s, e) => { lock (InverterFrames) InverterFrames.AppendLine(e.Data); };
            device.BeginOutputReadLine();
            for (int i = 0; i < 100 && !InverterFrames.ToString().EndsWith(end + " at 9600" + Environment.NewLine); i++) Thread.Sleep(100);
            return device;
        }

        /// <summary>The handlers and flags the screen hangs on statics, which the program keeps for its lifetime (other tests' pages call them).</summary>
        private static FieldInfo[] Statics() => new[] { typeof(HelpAction).GetField("OnAfterAddData"), typeof(UC_RecordCommunicationLog).GetField("OnActionGetReceivedData"), typeof(UC_RecordCommunicationLog).GetField("IsRecordFile"),
            typeof(ShinebusHelperMainUI).GetField("Close"), typeof(CommonHelper).GetField("IsConnectINVChanged", Any), typeof(UCDiskAutoUpdate).GetField("ongetTimeSet"), typeof(Renrano.FlashLoggerHelper.FlashLogger).GetField("IsWriting"), typeof(ShinebusHelperMainUI).GetField("_DeviceInstance", Any) };

        [Fact]
        public void TheClockSetReplyIsTakenWhileFramesAreNotLogged()
        {
            var statics = Statics();
            object[] saved = statics.Select(f => f.GetValue(null)).ToArray();
            UCDiskAutoUpdate screen = null;
            try
            {
                if (IOC.Default.GetInstance<Renrano.Component.Oscilloscope.Model.IFlashLogger>() == null)
                    IOC.Default.Register<Renrano.Component.Oscilloscope.Model.IFlashLogger, Renrano.Component.Oscilloscope.Model.FlashLoggerExtension>();
                ShinebusHelperMainUI.LoadFileBySheet(typeof(UC_BDCParaView), "BDCInfo.xlsx", new List<Type> { typeof(UCAutoUpdate) });
                var device = Device.CreateInstance("/dev/ttyUSB69", 9600, 8, StopBits.One);
                ShinebusHelperMainUI.DeviceInstance = device;
                screen = new UCDiskAutoUpdate(device);
                // a read error on the data monitor page turns the frame log off for every screen
                Renrano.FlashLoggerHelper.FlashLogger.IsWriting = false;
                Renrano.Component.UploadData.DataMessageMonitor.AddData("R", new byte[] { 0x01, 0x10, 0x00, 0x2D, 0x00, 0x06, 0xD0, 0x02 }, 8, "16");   // the inverter's reply to the clock set
                Assert.True((bool)typeof(UCDiskAutoUpdate).GetField("ReceivedOKOrder", Any).GetValue(screen));
            }
            finally
            {
                for (int i = 0; i < statics.Length; i++)
                    statics[i].SetValue(null, saved[i]);
                screen?.Dispose();
            }
        }

        [Fact]
        public void TheRunSeesTheUpdateStateAndLogsTheUnitsResult()
        {
            // The program's side of the inverter link stays open while the inverter restarts after its update (a new stand-in on the same
            // end); the link goes when its pipe closes, as the device stand-in's does, however this process ends.
            string end = "/tmp/ttyUSB69.disk";
            Process link = Process.Start(new ProcessStartInfo("sh", "-c \"socat pty,raw,echo=0,link=/dev/ttyUSB69 pty,raw,echo=0,link=" + end + " & read _; kill $!\"") { UseShellExecute = false, RedirectStandardInput = true }), inverter = null;
            string desktop = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "disk-desktop-" + Guid.NewGuid().ToString("N"))).FullName, before = Service.ProgramDesktop;
            var statics = Statics();
            object[] saved = statics.Select(f => f.GetValue(null)).ToArray();
            var context = SynchronizationContext.Current;
            FieldInfo marshal = typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", Any);
            object marshalControl = marshal?.GetValue(null);
            UCDiskAutoUpdate screen = null;
            try
            {
                Service.ProgramDesktop = desktop;
                for (int i = 0; i < 50 && !File.Exists(end); i++) Thread.Sleep(100);
                inverter = Inverter(end, 4, "TJAA03");   // before its update: Updating, the old version
                if (IOC.Default.GetInstance<Renrano.Component.Oscilloscope.Model.IFlashLogger>() == null)   // as the program's RegisterSubUI does
                    IOC.Default.Register<Renrano.Component.Oscilloscope.Model.IFlashLogger, Renrano.Component.Oscilloscope.Model.FlashLoggerExtension>();
                ShinebusHelperMainUI.LoadFileBySheet(typeof(UC_BDCParaView), "BDCInfo.xlsx", new List<Type> { typeof(UCAutoUpdate) });
                using (var board = new Tests.Forms.DeviceFixture("/dev/ttyUSB68", "slave 1\nholding 0x0010 1 1 1\n"))
                using (var dialogs = new Tests.Component.Dialogs())
                {
                    var device = Device.CreateInstance("/dev/ttyUSB69", 9600, 8, StopBits.One);
                    Assert.True(device.DicServerSerialPort["MainForm"].serialPortHelper.openSerial());   // the port chosen in the main window's title bar
                    ShinebusHelperMainUI.DeviceInstance = device;   // the program's device, which its screens are made with
                    screen = new UCDiskAutoUpdate(device);
                    var workplace = (UC_SerialportControl)typeof(UCDiskAutoUpdate).GetField("uC_485_Workplace", Any).GetValue(screen);
                    var output = (RichTextBox)typeof(UCDiskAutoUpdate).GetField("richTextBox1", Any).GetValue(screen);
                    Set(screen, "isInitial", true);          // its first import's background read of the initial versions waits for battery modules, which an inverter unit has none of
                    Set(screen, "TimesWaitReadMessageBegin", 0);      // 180 s before the relays go on
                    Set(screen, "TimesWaitReadMessageFinish", 3000);  // 300 s for the reads after the update before its versions are compared
                    workplace.SetCOM(board.Link);
                    Assert.True(workplace.Reconnected(board.Link).Result);
                    // as on the program's window thread: the screen's handles are made here, and its clicks' continuations come back here
                    // (Mono's WinForms context posts them to one control, made on the first thread that made a control: maybe another test's)
                    screen.CreateControl();
                    marshal?.SetValue(null, screen);
                    SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());

                    Click(screen, "BtnDownloadxlsx_Click");
                    using (var files = new Tests.Component.Dialogs(Directory.GetFiles(desktop, "U盘模板*.xlsx").Single()))
                        Click(screen, "BtnInputFile_Click");
                    Assert.Contains("导入配置文件成功!", output.Text);
                    // and a battery unit in store mode on relay 0x12: relays off, the sleep wait, then the wake (the inverter's clock set,
                    // until its reply) and the wait for OnGrid; no BM version is read (no battery register map is shipped): 升级不成功!
                    var units = (List<DiskAutoUpdateModel>)typeof(UCDiskAutoUpdate).GetField("modelSettingSource", Any).GetValue(null);
                    units.Add(new DiskAutoUpdateModel { Index = "2", RegisterAddress = "0x12", Device = "BAT", FlagUpdate = "store", Meaasge1 = "BM_DSP", Register = "BM_DSP", VersionFirst = "TJBA", VersionSec = "02", PMCout = "1" });
                    Click(screen, "BtnStartProcess_Click");
                    Pump(() => board.Output.Contains("<- 01 06 00 11 00 01") && output.Text.Contains("升级中..."));
                    string frames = board.Output;
                    int off = frames.IndexOf("<- 01 06 00 11 00 00"), on = frames.IndexOf("<- 01 06 00 11 00 01");
                    Assert.True(off >= 0 && on > off && frames.Contains("<- 01 06 00 10 00 01") && output.Text.Contains("PCS_DSP升级中..."), frames + output.Text + InverterFrames);

                    inverter.Kill();
                    inverter.WaitForExit();
                    inverter = Inverter(end, 1, "TJAA04");   // updated: back on the grid
                    Pump(() => output.Text.Contains("当前流程结束"), 300);   // the store unit waits 30 s for the battery's CAN to go quiet, then 60 s of sleep
                    Assert.True(output.Text.Contains("PCS_DSP:TJAA04") && output.Text.Contains("0x10;0x11升级成功!") && output.Text.Contains("成功次数1，失败次数1"), output.Text + InverterFrames);
                    frames = board.Output;
                    on = frames.IndexOf("<- 01 06 00 12 00 01");
                    Assert.True(on > 0 && frames.IndexOf("<- 01 06 00 12 00 00", on) > on, frames);   // on for the unit, off before the sleep
                    Assert.True(InverterFrames.ToString().Contains("<- 01 10 00 2D 00 06") && output.Text.Contains("校时回复成功!") && output.Text.Contains("0x12升级不成功!"), output.Text + InverterFrames);
                    Assert.NotEmpty(Directory.GetFiles(Path.Combine(desktop, "Logs"), "固件升级U盘日志_*.pdf"));   // after the unit and at the end
                    Assert.Single(Directory.GetFiles(Path.Combine(desktop, "Logs", "AutoUpdateVerSecDirectory"), "auto_output_*.xlsx"));

                    Click(screen, "BtnGetVersionInformation_Click");
                    Assert.Contains("PCS_DSP:TJAA04", output.Text.Substring(output.Text.LastIndexOf("当前信息")));
                    Click(screen, "BtnExportLogFile_Click");
                    Pump(() => dialogs.Messages.Contains("导出成功!"), 10);
                    Assert.Contains("导出成功!", dialogs.Messages);
                    Click(screen, "Btn队列数据_Click");
                    Assert.Contains("队列中的数量:", output.Text);
                    Click(screen, "Btn清空数据_Click");
                    Assert.Equal("", output.Text);
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(context);
                marshal?.SetValue(null, marshalControl);
                ((List<DiskAutoUpdateModel>)typeof(UCDiskAutoUpdate).GetField("modelSettingSource", Any).GetValue(null)).Clear();
                for (int i = 0; i < statics.Length; i++)
                    statics[i].SetValue(null, saved[i]);
                Service.ProgramDesktop = before;
                screen?.ShinebusDevice.DicServerSerialPort.Values.ToList().ForEach(m => m.serialPortHelper.CloseCom());
                screen?.Dispose();
                inverter?.Kill();
                link.StandardInput.Close();
                Directory.Delete(desktop, true);
            }
        }
    }
}
