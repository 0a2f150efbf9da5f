using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Renrano.Core;
using Renrano.Shinebus.Helper;
using Renrano.Shinebus.UI.AutoCal;
using Renrano.Shinebus.UI.EEPROMAnalysis;
using Xunit;

namespace Tests.MainWindow
{
    /// <summary>
    /// The shipped EEPROM script on AutoUpdate 2.0's runner (UCAutoUpdateVerSec), started
    /// from the EEPROM page (UC_AutoProcess) and from the runner's own button, as the README's steps join them.
    /// </summary>
    [Collection(MainWindowCollection.Name)]
    public class EepromPageJobTests
    {
        private readonly MainWindowFixture main;

        public EepromPageJobTests(MainWindowFixture main)
        {
            this.main = main;
            main.BeginTest();
        }

        private static readonly string Script = Path.Combine(Service.ProgramDir, "Config", "AutoUpdateVerSecDirectory", "EEPROM", "EEPROM读取流程.xlsx");

        private static T Get<T>(object o, string name) => (T)o.GetType().GetField(name, MainWindowFixture.Any).GetValue(o);

        private static int Count(string text, string frame) => Regex.Matches(text, Regex.Escape("<- " + frame)).Count;

        /// <summary>The title bar's port is link; the runner's 导入xlsx takes the script (twice: the first load reports 行3附近出错) and its 逆变器USB口 opens on link.</summary>
        private UCAutoUpdateVerSec Runner(string link)
        {
            main.Ui(() => ShinebusHelperMainUI.ConfigSerialport(typeof(ShineBus.MainForm).Name, link, "9600"));
            main.FreePort();
            main.Ui(() => ShinebusHelperMainUI.ShowGetPaneltypeByDeviceInstance<UCAutoUpdateVerSec>());
            var runner = main.Ui(() => (UCAutoUpdateVerSec)ShinebusHelperMainUI.dicSubInstance[typeof(UCAutoUpdateVerSec)]);
            var import = Get<ToolStripButton>(runner, "toolStripButton1");
            for (int i = 0; i < 2; i++)
                main.ChooseFile(Script, "Open", () => main.Ui(() => import.PerformClick()));
            Assert.True(runner.uC_485list.First(o => o.title == "逆变器USB口").Reconnected(link).Result);
            return runner;
        }

        /// <summary>Closes the runner's 逆变器USB口, so the next job's port has its link alone.</summary>
        private static void Close(UCAutoUpdateVerSec runner)
        {
            var usb = runner.uC_485list.First(o => o.title == "逆变器USB口");
            usb.ShinebusDevice.DicServerSerialPort[usb.downloader.SerialHelpeName].serialPortHelper.CloseCom();
        }

        /// <summary>开始 on the EEPROM page: the run reads the SN and the 8 blocks and ends; its PDF is written after that, from its log; 开始 again runs it again.</summary>
        [Fact]
        public void TheEepromRunEndsWritesItsLogAndStartsAgain()
        {
            string usbLink = Regex.Replace(main.Device.Link, @"\d+$", m => (int.Parse(m.Value) + 1).ToString());
            using (var usb = new Tests.Forms.DeviceFixture(usbLink, "slave 1\nholding 6 \"SN12345678\"\n0x40 0 " + string.Join(" ", Enumerable.Range(0, 4096)) + "\n"))
            {
                UCAutoUpdateVerSec runner = Runner(usbLink);
                UC_AutoProcess page = main.Ui(() => new UC_AutoProcess(ShinebusHelperMainUI.DeviceInstance));
                typeof(UC_AutoProcess).GetField("ConfigXLSXpath", MainWindowFixture.Any).SetValue(page, Script);   // 打开测试流程目录 → the script
                var begin = Get<Button>(page, "button_Begin");
                for (int run = 1; run <= 2; run++)
                {
                    string[] before = Directory.GetFiles(Service.ProgramDesktop, "通用自动化测试导出日志结果*.pdf");
                    main.Ui(() => begin.PerformClick());
                    string pdf = null;
                    main.Pump(60000, () => (pdf = Directory.GetFiles(Service.ProgramDesktop, "通用自动化测试导出日志结果*.pdf").Except(before).FirstOrDefault()) != null);
                    Assert.NotNull(pdf);
                    // the PDF comes once the run has read all 8 blocks, from the log that holds them
                    Assert.Equal(run, Count(usb.Output, "01 40 08"));
                    Assert.Contains("工步:2,读EEPROM,结果:True", main.Ui(() => Get<RichTextBox>(page, "richTextBox1").Text));
                    main.Pump(10000, () => begin.Text == "开始");
                    Assert.Equal("开始", main.Ui(() => begin.Text));
                    File.Delete(pdf);
                }
                Assert.Equal(2, Count(usb.Output, "01 03 00 06 00 05"));   // the second run read the SN too
                UC_EepromAnalysis.StartAndStopActionStrings = null;   // the page's log handler goes with it
                Close(runner);
            }
        }

        /// <summary>The EEPROM page's 打开测试流程目录 with a file that is no workbook reports the failure, not 导入成功!.</summary>
        [Fact]
        public void AnImportOfAFileThatIsNoWorkbookReportsTheFailure()
        {
            string notWorkbook = Path.Combine(Path.GetTempPath(), "EEPROM读取流程_text.xlsx");
            File.WriteAllText(notWorkbook, "step_index,step_name\n1,读SN\n");
            try
            {
                UC_AutoProcess page = main.Ui(() => new UC_AutoProcess(ShinebusHelperMainUI.DeviceInstance));
                var import = Get<Button>(page, "button5");
                main.ChooseFile(notWorkbook, "Open", () => main.Ui(() => import.PerformClick()));
                string shown = main.Ui(() => Get<RichTextBox>(page, "richTextBox1").Text);
                Assert.Contains("请检查配置文件是否填写正确!", shown);
                Assert.DoesNotContain("导入成功!", shown);
                Assert.Equal("", Get<string>(page, "ConfigXLSXpath"));
            }
            finally
            {
                File.Delete(notWorkbook);
            }
        }

        /// <summary>AutoUpdate 2.0's 停止 ends the run, after which Start runs the script again (and the next run's watchdog leaves it running).</summary>
        [Fact]
        public void AStoppedRunStartsAgain()
        {
            UCAutoUpdateVerSec runner = Runner(main.Device.Link);
            var start = Get<Sunny.UI.UIButton>(runner, "BtnStartProcess");
            // title bar slave 2: the device (slave 1) answers the SN read but not the EEPROM step's block reads, which are retried each second
            main.Ui(() => main.Control<ComboBox>("combobox_slave").SelectedIndex = 2);
            try
            {
                for (int run = 1; run <= 2; run++)
                {
                    int blocks = Count(main.Frames, "02 40 01");
                    main.Ui(() => start.PerformClick());
                    main.Pump(20000, () => Count(main.Frames, "02 40 01") > blocks);   // the EEPROM step has begun
                    System.Threading.Thread.Sleep(2000);   // the run's watchdog has read the state the last run left
                    blocks = Count(main.Frames, "02 40");
                    main.Pump(2500);
                    Assert.True(Count(main.Frames, "02 40") > blocks, main.Frames);   // still running
                    main.Ui(() => start.PerformClick());   // 停止
                    main.Pump(10000, () => start.Text == PubLangSer.Lang(143));
                    Assert.Equal(PubLangSer.Lang(143), main.Ui(() => start.Text));
                    // the state the next run's watchdog reads first: an ended run, not a cancelled one it would restart (stop)
                    Assert.Equal(System.Threading.Tasks.TaskStatus.RanToCompletion, runner.uITaskProcessers_Current[0].RunTaskAllDeviceResult.Status);
                }
            }
            finally
            {
                main.Ui(() => main.Control<ComboBox>("combobox_slave").SelectedIndex = 0);
                Close(runner);
            }
        }
    }
}
