using System;
using System.Collections.Generic;
using System.Data;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Renrano.Shinebus.Helper;
using Renrano.Shinebus.UI;
using ShineBus.Common;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using Xunit;

namespace Tests.Screens
{
    /// <summary>An inverter whose holding register 3036 (the run mode's) holds 0x0120, on /dev/ttyUSB64.</summary>
    public sealed class TimeSettingDevice : Tests.Forms.DeviceFixture
    {
        public TimeSettingDevice() : base("/dev/ttyUSB64", "slave 1\nholding 3036 0x0120\n") { }
    }

    /// <summary>
    /// How the time-setting screen (UC_TL_X_J_TimeSetting) packs a bit field into the register it
    /// writes with function 06, and reads it back; and the screen's jobs on the main window's port
    /// against the device stand-in, with its table the UC_TL_X_J_TimeSetting sheet of Config/BDCInfo.xlsx.
    /// </summary>
    public class TimeSettingFrameTests : IClassFixture<TimeSettingDevice>
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        private readonly TimeSettingDevice stand_in;
        /// <summary>The message boxes a job of this test showed, in order.</summary>
        private readonly List<string> messages = new List<string>();

        public TimeSettingFrameTests(TimeSettingDevice stand_in) => this.stand_in = stand_in;

        [Fact]
        public void AFieldIsWrittenWithoutTouchingItsNeighbours()
        {
            ushort register = DuiHelperModbusProtocol.SettingData(5, (ushort)9, (ushort)0xE0FF, 8);
            Assert.Equal(0xE9FF, register);
            Assert.Equal(9, DuiHelperModbusProtocol.ReadValue(5, 8, register));
            Assert.Equal(0xFF, DuiHelperModbusProtocol.ReadValue(8, 0, register));
        }

        /// <summary>
        /// Runs a job of the screen, opened on the port, while pumping its thread and answering its message
        /// boxes, until done says it ended.
        /// </summary>
        private List<string> Run(Action<UC_TL_X_J_TimeSetting> job, Func<UC_TL_X_J_TimeSetting, bool> done, Action<DataTable> table = null)
        {
            var device = new Device();
            device.CreatServerSerialPort("MainForm", stand_in.Link, 9600, 8, StopBits.One);
            Assert.True(device.DicServerSerialPort["MainForm"].serialPortHelper.openSerial());
            ShinebusHelperMainUI.LoadFileBySheet(typeof(UC_TL_X_J_TimeSetting), "BDCInfo.xlsx", new List<Type> { typeof(UC_TL_X_J_TimeSetting) });
            table?.Invoke(ShinebusHelperMainUI.DicTypeDataTable[typeof(UC_TL_X_J_TimeSetting)].Single());
            UC_TL_X_J_TimeSetting.ActionSetting = null;     // the one screen open
            // the run modes of Config/CmdAnalyse.dat, whatever another class left in the store
            foreach (var mode in new[] { "绿色模式", "TOU模式" }.Select((content, index) => new Renrano.Core.DataModel.DataSourceItem { Title = "运动控制模式", Index = index, Content = content }))
                Renrano.Core.DataModel.ControlCmdData.UpdateDataSourceItem("运动控制模式", mode);
            using (var screen = new UC_TL_X_J_TimeSetting(device))
            {
                try
                {
                    // named as the main window names a screen's downloader when it creates the screen
                    screen.downloader.UserControlName = typeof(UC_TL_X_J_TimeSetting).Name;
                    screen.CreateControl();
                    job(screen);
                    Assert.True(SpinWait.SpinUntil(() =>
                    {
                        foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                        {
                            messages.Add((string)box.GetType().GetField("msgbox_text", Any).GetValue(box));
                            box.DialogResult = DialogResult.OK;
                        }
                        Application.DoEvents();
                        Thread.Sleep(20);
                        return done(screen);
                    }, 20000), stand_in.Output);
                }
                finally
                {
                    device.DicServerSerialPort["MainForm"].serialPortHelper.closeSerial();
                }
            }
            return messages;
        }

        /// <summary>
        /// A run mode kept in bits 0-3 of register 3036: 设置运行模式 reads the register and writes the
        /// mode chosen into those bits, keeping the others.
        /// </summary>
        [Fact]
        public void TheRunModeIsWrittenIntoItsBitsOfTheRegister()
        {
            CommonHelper.Address = "1";
            Run(screen =>
            {
                var comboBox1 = (ComboBox)typeof(UC_TL_X_J_TimeSetting).GetField("comboBox1", Any).GetValue(screen);
                comboBox1.SelectedIndex = 1;        // TOU模式
                ((Button)typeof(UC_TL_X_J_TimeSetting).GetField("button2", Any).GetValue(screen)).PerformClick();
            }, screen => messages.Count > 0, table =>
            {
                DataRow mode = table.Rows.Cast<DataRow>().Single(r => (string)r["MainStringGroupName"] == "Run_ModeSettings");
                mode["Remark1"] = "Readbit";
                mode["StartBit"] = "0";
                mode["BitLength"] = "4";
            });
            Assert.Contains("<- 01 06 0B DC 01 21", stand_in.Output);
            Assert.Equal(new[] { "设置成功!" }, messages);
        }

        /// <summary>
        /// Another time-setting screen made and closed while this one is open: 设置运行模式 writes the run
        /// mode once, from this screen.
        /// </summary>
        [Fact]
        public void TheRunModeIsWrittenOnceAfterAnotherScreenWasClosed()
        {
            CommonHelper.Address = "1";
            int before = stand_in.Output.Length;
            var clicked = System.Diagnostics.Stopwatch.StartNew();
            Run(screen =>
            {
                new UC_TL_X_J_TimeSetting(screen.ShinebusDevice).Dispose();
                var comboBox1 = (ComboBox)typeof(UC_TL_X_J_TimeSetting).GetField("comboBox1", Any).GetValue(screen);
                comboBox1.SelectedIndex = 1;        // TOU模式
                ((Button)typeof(UC_TL_X_J_TimeSetting).GetField("button2", Any).GetValue(screen)).PerformClick();
                clicked.Restart();
            }, screen => messages.Count > 0 && clicked.Elapsed > TimeSpan.FromSeconds(5), table =>
            {
                DataRow mode = table.Rows.Cast<DataRow>().Single(r => (string)r["MainStringGroupName"] == "Run_ModeSettings");
                mode["Remark1"] = "Readbit";
                mode["StartBit"] = "0";
                mode["BitLength"] = "4";
            });
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(stand_in.Output.Substring(before), "<- 01 06 0B DC"));
            Assert.Equal(new[] { "设置成功!" }, messages);
        }

        /// <summary>
        /// The batch setting (SettingValue) first reads the registers it sets; when a read gets no reply
        /// the screen says the setting failed.
        /// </summary>
        [Fact]
        public void ABatchSettingWhoseReadGetsNoReplyIsShownFailed()
        {
            CommonHelper.Address = "5";     // a slave that does not answer
            var context = SynchronizationContext.Current;
            try
            {
                string shown = null;
                Run(screen =>
                {
                    SynchronizationContext.SetSynchronizationContext(null);   // the label is set on the pool, whichever thread made the marshalling control
                    typeof(UC_TL_X_J_TimeSetting).GetMethod("SettingValueFunction", Any).Invoke(screen, new object[] { new List<VM_SingleModelSetting>() });
                },
                    screen =>
                    {
                        shown = ((Label)typeof(UC_TL_X_J_TimeSetting).GetField("label_output", Any).GetValue(screen)).Text;
                        return shown == "设置完成" || shown == "设置失败";
                    });
                Assert.Equal("设置失败", shown);
            }
            finally
            {
                CommonHelper.Address = "1";
                SynchronizationContext.SetSynchronizationContext(context);
            }
        }
    }
}
