using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Renrano.Shinebus.UI.TorbeVelProject;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using ShineBus.UI;
using Xunit;

namespace Tests.Screens
{
    /// <summary>An inverter whose read code 0x46 table (registers 0-124) starts 2645 100 1955 5150, on /dev/ttyUSB63.</summary>
    public sealed class EepromParameterDevice : Tests.Forms.DeviceFixture
    {
        public EepromParameterDevice() : base("/dev/ttyUSB63", "slave 1\n0x46 0x0000 2645 100 1955 5150" + string.Concat(Enumerable.Repeat(" 0", 121)) + "\n") { }
    }

    /// <summary>
    /// UC_EEPROMParameter (no menu opens it) built as its registration builds it, with its table the
    /// UC_EEPROMParameter sheet of Config/BDCInfo.xlsx, on the main window's port against the device stand-in.
    /// </summary>
    public class EepromParameterJobTests : IClassFixture<EepromParameterDevice>, IDisposable
    {
        private readonly Device device = new Device();
        private readonly EepromParameterDevice stand_in;
        private readonly UC_EEPROMParameter screen;

        public EepromParameterJobTests(EepromParameterDevice stand_in)
        {
            this.stand_in = stand_in;
            device.CreatServerSerialPort("MainForm", stand_in.Link, 9600, 8, StopBits.One);
            Assert.True(device.DicServerSerialPort["MainForm"].serialPortHelper.openSerial());
            CommonHelper.Address = "1";
            // the program's own settings beside it (their Langs group names the page's groups), wherever another class left the store
            Renrano.DuiHelpers.DuiHelperSetting.SettingFilePath = Path.Combine(Renrano.Core.Service.ProgramDir, "Setting.dat");
            Renrano.DuiHelpers.DuiHelperSetting.SettingDs = null;
            Renrano.Shinebus.Helper.ShinebusHelperMainUI.LoadFileBySheet(typeof(UC_EEPROMParameter), "BDCInfo.xlsx", new List<Type> { typeof(UC_EEPROMParameter) });
            screen = new UC_EEPROMParameter(device);
            screen.CreateControl();
            // the screen shown, as the main window marks it
            CommonHelper.KeyUI = screen.thisKey;
            // the desktop a Windows user has, where the exports go
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
        }

        public void Dispose()
        {
            screen.Dispose();
            device.DicServerSerialPort["MainForm"].serialPortHelper.closeSerial();
        }

        private T Member<T>(string name) =>
            (T)typeof(UC_EEPROMParameter).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(screen);

        private List<ParaDetailInfo> Rows => Member<UC_ParameterDgv>("uC_ParameterDgv").Bl_SequenceRunStates.ToList();

        private string Value(string name) => Rows.First(r => r.ParaName == name).Value;

        /// <summary>Reads the table (code 0x46) and waits until the grid shows the first register.</summary>
        private void Read()
        {
            Member<Button>("button_ReadSafetyParameter").PerformClick();
            Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return Value("一级过压保护值") == "2645"; }, 10000), stand_in.Output);
        }

        private static string NewDesktopFile(string pattern, DateTime start) =>
            Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), pattern)
                .Select(f => new FileInfo(f)).Where(f => f.LastWriteTime >= start).OrderBy(f => f.LastWriteTime).Last().FullName;

        /// <summary>One-click read: the grid gets the values the device holds.</summary>
        [Fact]
        public void TheReadFillsTheGridWithTheDeviceValues()
        {
            Assert.Equal(4, Rows.Count);
            Read();
            Assert.Equal(new[] { "2645", "100", "1955", "5150" }, Rows.Select(r => r.Value));
            Assert.Contains("<- 01 46 00 00 00 7D", stand_in.Output);
        }

        /// <summary>Search: typing a part of a name keeps the matching rows; 查找 does the same.</summary>
        [Fact]
        public void TheSearchKeepsTheMatchingRows()
        {
            Member<ToolStripTextBox>("tstxt_searchContent").Text = "欠压";
            Assert.Equal(new[] { "一级欠压保护值" }, Rows.Select(r => r.ParaName));
            Member<ToolStripTextBox>("tstxt_searchContent").Text = "过压";
            Member<Button>("tsbtn_search").PerformClick();
            Assert.Equal(new[] { "一级过压保护值", "一级过压保护时间" }, Rows.Select(r => r.ParaName));
        }

        /// <summary>Country choice shows that country's own parameters; the Excel export writes the read values of 无.</summary>
        [Fact]
        public void TheChosenCountryIsReadAndExported()
        {
            Read();
            // 无 (chosen again after another) has rows of its own, not yet read
            Member<ComboBox>("cb_country").SelectedItem = "G99";
            Member<ComboBox>("cb_country").SelectedItem = "无";
            Assert.Equal(new[] { "", "", "", "" }, Rows.Select(r => r.Value));
            Read();

            DateTime start = DateTime.Now.AddSeconds(-1);
            using (var dialogs = new Tests.Component.Dialogs())
                Member<ToolStripMenuItem>("导出文档ToolStripMenuItem").PerformClick();
            string csv = NewDesktopFile("EEPROM_*.csv", start);
            Assert.Contains("一级过压保护值,2645", File.ReadAllText(csv));
            File.Delete(csv);
        }

        /// <summary>PDF export: the rows ticked for printing go to a PDF on the desktop.</summary>
        [Fact]
        public void ThePdfExportWritesTheTickedRows()
        {
            Read();
            // 全选(用于打印) clicked
            var tick = Member<CheckBox>("checkBox_allSelect");
            typeof(CheckBox).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tick, new object[] { EventArgs.Empty });
            Assert.True(tick.Checked);

            DateTime start = DateTime.Now.AddSeconds(-1);
            Member<ToolStripMenuItem>("导出文档PDFToolStripMenuItem").PerformClick();
            Assert.Equal("Export PDF Successfully!", Member<Label>("label_output").Text);
            // named after the chosen country (无, the first)
            string pdf = NewDesktopFile("无_*.pdf", start);
            Assert.StartsWith("%PDF", File.ReadAllText(pdf));
            Assert.Contains("%%EOF", File.ReadAllText(pdf));
            File.Delete(pdf);
        }
    }
}
