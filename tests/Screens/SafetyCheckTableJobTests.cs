using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Renrano.Core;
using Renrano.Shinebus.UI.SafetyParameterExport;
using ShineBus.SerialPortHelper;
using Xunit;

namespace Tests.Screens
{
    /// <summary>
    /// UC_ParameterMainFormVersionThird's check table: the shipped Config\SafetyParam\安规参数检测.xlsx
    /// loaded as the import (导入检测表格) loads it, then the log written out by 导出日志.
    /// </summary>
    public class SafetyCheckTableJobTests
    {
        private static T Member<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

        [Fact]
        public void TheShippedTableLoadsAndTheLogIsExported()
        {
            var device = new Device();
            // the screen's port (the main window's), never opened here
            device.CreatServerSerialPort("MainForm", "/dev/ttyUSB62", 9600, 8, System.IO.Ports.StopBits.One);
            using (var screen = new UC_ParameterMainFormVersionThird(device))
            {
                string table = Path.Combine(Service.ProgramDir, "Config", "SafetyParam", "安规参数检测.xlsx");
                var load = typeof(UC_ParameterMainFormVersionThird).GetMethod("InitialDatas", BindingFlags.Instance | BindingFlags.NonPublic);
                // the screen's lines reach its log box through its window's message queue, pumped here
                screen.CreateControl();
                ((Task)load.Invoke(screen, new object[] { table })).GetAwaiter().GetResult();
                Application.DoEvents();
                Assert.Contains("安规参数检测表格已加载:2行", Member<RichTextBox>(screen, "richTextBox1").Text);

                DateTime start = DateTime.Now.AddSeconds(-1);
                string desktop = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                Directory.CreateDirectory(desktop);
                Member<ToolStripMenuItem>(screen, "导出日志ToolStripMenuItem").PerformClick();
                string log = Directory.GetFiles(desktop, "*安规参数日志.txt").Select(f => new FileInfo(f))
                    .Where(f => f.LastWriteTime >= start).OrderBy(f => f.LastWriteTime).Last().FullName;
                Assert.Contains("安规参数检测表格已加载:2行", File.ReadAllText(log));
                File.Delete(log);
            }
        }
    }
}
