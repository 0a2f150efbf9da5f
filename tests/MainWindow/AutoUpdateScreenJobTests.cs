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
    /// <summary>Issue 15 job 3: UCAutoUpdate's update run (no menu opens it), made as its registration makes it, on the main window.</summary>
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
        /// The USB row's 开始 sends Config/AutoUpdateD/&lt;Filename&gt; on that row's link (the main window's RecordFileCustom)
        /// and writes the unit's report row with the registers of its sheet (BDCInfo.xlsx, UCAutoUpdate).
        /// </summary>
        [Fact]
        public void TheUsbRowSendsTheFirmwareAndWritesTheReportRow()
        {
            string dir = Path.Combine(Service.ProgramDir, "Config", "AutoUpdateD");
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(Path.Combine(dir, "fw.bin"), Enumerable.Range(0, 2000).Select(i => (byte)(i * 5)).ToArray());
            var rows = (List<AutoUpdateModel>)Get(null, "modelSettingSource");
            UCAutoUpdate screen = null;
            var sendType = (CommonHelper.SendUpdateString, CommonHelper.SendDiff, CommonHelper.sendRecordType, ShineBus.UI.UC_RecordCommunicationLog.IsRecordFile);
            try
            {
                main.Ui(() => screen = new UCAutoUpdate(ShinebusHelperMainUI.DeviceInstance));
                rows.Add(new AutoUpdateModel { Index = "1", Filename = "fw.bin", PMCout = "1", Meaasge1 = "PCS_DSP" });
                foreach (string wait in new[] { "TimesWaitReadMessageBegin", "TimesWaitReadMessageFinish" })   // 120 s and 180 s for the device to settle
                    typeof(UCAutoUpdate).GetField(wait, MainWindowFixture.Any).SetValue(screen, 0);
                var usb = (UC_SerialportControl)Get(screen, "uC_485_UseNewSerialPort");
                Assert.True(usb.Reconnected(main.Device.Link).Result);
                var start = (Button)Get(screen, "button_VersionSec");
                var output = (RichTextBox)Get(screen, "richTextBox1");
                main.Ui(() => start.PerformClick());
                main.Pump(180000, () => start.Text == "开始" && output.Text.Contains("文件导出桌面成功!"));
                string shown = main.Ui(() => output.Text);
                Assert.True(main.Frames.Contains("firmware accepted: 2000 bytes"), main.Frames + shown);
                Assert.Contains("fw.bin升级流程结束!", shown);
                Assert.DoesNotContain("已停止", shown);
                Assert.Contains("总次数1，成功次数1", shown);
                Assert.Equal("success", rows[0].MeaasgeResultActual);
                Assert.Contains("1,fw.bin,,,PCS_DSP,1,,success,", Get(screen, "StringBuilderOutput").ToString());   // the unit's report row
            }
            finally
            {
                rows.Clear();
                (CommonHelper.SendUpdateString, CommonHelper.SendDiff, CommonHelper.sendRecordType, ShineBus.UI.UC_RecordCommunicationLog.IsRecordFile) = sendType;   // what the main window's update left
                main.Ui(() => screen?.Dispose());
            }
        }
    }
}
