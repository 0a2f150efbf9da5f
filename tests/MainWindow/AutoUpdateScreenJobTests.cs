using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Renrano.Core;
using Renrano.Shinebus.Helper;
using Renrano.Shinebus.UI.AutoCal;
using ShineBus.Model;
using Xunit;

namespace Tests.MainWindow
{
    /// <summary>UCAutoUpdate's update run (no menu opens it), made as its registration makes it, on the main window.</summary>
    [Collection(MainWindowCollection.Name)]
    public class AutoUpdateScreenJobTests
    {
        private readonly MainWindowFixture main;

        public AutoUpdateScreenJobTests(MainWindowFixture main)
        {
            this.main = main;
            main.BeginTest();
        }

        private static object Get(object o, string name) => typeof(UCAutoUpdate).GetField(name, MainWindowFixture.Any).GetValue(o);

        /// <summary>
        /// What a button's async click handler lets escape (Windows shows it as an unhandled exception, Mono's window
        /// drops it): the handler starts under this context, which hands its posts to the window's.
        /// </summary>
        private sealed class Thrown : System.Threading.SynchronizationContext
        {
            private readonly System.Threading.SynchronizationContext ui = Current;
            public System.Exception Exception;

            public static Thrown Click(Button button)
            {
                var thrown = new Thrown();
                SetSynchronizationContext(thrown);
                try { button.PerformClick(); }
                finally { SetSynchronizationContext(thrown.ui); }
                return thrown;
            }

            public override void Post(System.Threading.SendOrPostCallback d, object state) =>
                ui.Post(s => { try { d(s); } catch (System.Exception e) { Exception = e; throw; } }, state);
        }

        /// <summary>
        /// The USB row's 开始 sends Config/AutoUpdateD/&lt;Filename&gt; on that row's link (the main window's RecordFileCustom)
        /// while the screen's downloader reads the inverter on the main window's port, and writes the unit's report row with
        /// the registers of its sheet (BDCInfo.xlsx, UCAutoUpdate) before|after.
        /// </summary>
        [Fact]
        public void TheUsbRowSendsTheFirmwareAndWritesTheReportRow()
        {
            string dir = Path.Combine(Service.ProgramDir, "Config", "AutoUpdateD");
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(Path.Combine(dir, "fw.bin"), Enumerable.Range(0, 2000).Select(i => (byte)(i * 5)).ToArray());
            var rows = (List<AutoUpdateModel>)Get(null, "modelSettingSource");
            UCAutoUpdate screen = null;
            string usbLink = System.Text.RegularExpressions.Regex.Replace(main.Device.Link, @"\d+$", m => (int.Parse(m.Value) + 1).ToString());
            var usbDevice = new Tests.Forms.DeviceFixture(usbLink, MainWindowDevice.Registers());   // the same inverter's USB link
            var sendType = (CommonHelper.SendUpdateString, CommonHelper.SendDiff, CommonHelper.sendRecordType, ShineBus.UI.UC_RecordCommunicationLog.IsRecordFile);
            try
            {
                main.Ui(() => screen = new UCAutoUpdate(ShinebusHelperMainUI.DeviceInstance));
                rows.Add(new AutoUpdateModel { Index = "1", Filename = "fw.bin", PMCout = "1", Meaasge1 = "PCS_DSP" });
                foreach (string wait in new[] { "TimesWaitReadMessageBegin", "TimesWaitReadMessageFinish" })   // 120 s and 180 s for the device to settle, read every 3 s
                    typeof(UCAutoUpdate).GetField(wait, MainWindowFixture.Any).SetValue(screen, 8000);
                main.Pump(10000, () => main.Control<ComboBox>("cbPortName").Items.Contains(usbLink));   // the window lists the new port
                main.ChoosePort();
                Assert.True(ShinebusHelperMainUI.DeviceInstance.DicServerSerialPort["MainForm"].serialPortHelper.openSerial());   // the port chosen in the title bar
                var usb = (UC_SerialportControl)Get(screen, "uC_485_UseNewSerialPort");
                Assert.True(usb.Reconnected(usbLink).Result);
                var start = (Button)Get(screen, "button_VersionSec");
                var output = (RichTextBox)Get(screen, "richTextBox1");
                main.Ui(() => start.PerformClick());
                main.Pump(180000, () => start.Text == "开始" && output.Text.Contains("文件导出桌面成功!"));
                string shown = main.Ui(() => output.Text);
                Assert.True(usbDevice.Output.Contains("firmware accepted: 2000 bytes"), usbDevice.Output + shown);
                Assert.Contains("fw.bin升级流程结束!", shown);
                Assert.DoesNotContain("已停止", shown);
                Assert.Contains("总次数1，成功次数1", shown);
                Assert.Equal("success", rows[0].MeaasgeResultActual);
                string row = Get(screen, "StringBuilderOutput").ToString();   // the unit's report row: input register 0 is 1 (OnGrid), no codes
                Assert.Contains("1,fw.bin,,,PCS_DSP,1,,success,", row);
                Assert.Contains(",OnGrid,null(0),null(0),OnGrid|OnGrid,null(0)|null(0),", row);
            }
            finally
            {
                rows.Clear();
                main.FreePort();
                usbDevice.Dispose();
                (CommonHelper.SendUpdateString, CommonHelper.SendDiff, CommonHelper.sendRecordType, ShineBus.UI.UC_RecordCommunicationLog.IsRecordFile) = sendType;   // what the main window's update left
                main.Ui(() => screen?.Dispose());
            }
        }

        /// <summary>
        /// After a run (开始, then 停止), a row whose file name is cleared and 开始 end as a failed run
        /// ("已停止,流程失败") and the window goes on: the ended run's cancel source is not cancelled again.
        /// </summary>
        [Fact]
        public void AStartAfterARunWithAClearedFileNameEndsAsFailed() =>
            StartAfterARunEndsAsFailed("button_VersionSec", "fw.bin", null);   // .NET's grid leaves null in a cleared cell

        /// <summary>
        /// After a differential run (开始, then 停止), a pair whose second file has no extension and 开始 end as a
        /// failed run ("已停止,流程失败") and the window goes on: the ended run's cancel source is not cancelled again.
        /// </summary>
        [Fact]
        public void ADifferentialStartAfterARunWithAFileWithoutExtensionEndsAsFailed() =>
            StartAfterARunEndsAsFailed("button3", "fw.bin;fw2.bin", "fw.bin;fw2");

        /// <summary>Runs the screen's start button once (开始, then 停止), then starts it again with the row's file name changed.</summary>
        private void StartAfterARunEndsAsFailed(string button, string filename, string changedFilename)
        {
            var rows = (List<AutoUpdateModel>)Get(null, "modelSettingSource");
            UCAutoUpdate screen = null;
            Thrown click = null;
            try
            {
                main.Ui(() => screen = new UCAutoUpdate(ShinebusHelperMainUI.DeviceInstance));
                rows.Add(new AutoUpdateModel { Index = "1", Filename = filename, PMCout = "1", Meaasge1 = "PCS_DSP" });
                var start = (Button)Get(screen, button);
                var output = (RichTextBox)Get(screen, "richTextBox1");
                main.Ui(() => start.PerformClick());
                main.Pump(10000, () => start.Text == "停止");
                main.Ui(() => start.PerformClick());
                main.Pump(60000, () => output.Text.Contains("流程已经结束!") && output.Text.IndexOf("文件导出桌面成功!", output.Text.IndexOf("流程已经结束!")) > 0);   // the run's end
                Assert.Equal("开始", main.Ui(() => start.Text));
                rows[0].Filename = changedFilename;
                main.Ui(() => { output.Clear(); click = Thrown.Click(start); });
                main.Pump(30000, () => output.Text.Contains("已停止,流程失败"));
                main.Pump(1000);
                Assert.Contains("已停止,流程失败", main.Ui(() => output.Text));
                Assert.Null(click.Exception);
            }
            finally
            {
                rows.Clear();
                main.FreePort();
                main.Ui(() => screen?.Dispose());
            }
        }
    }
}
