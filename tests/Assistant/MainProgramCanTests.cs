/*
 * Builds the main program's CAN page the way the main window does: FrmConfig is created first, and
 * the page gets a Device on a serial path. It then checks that the BMS data grid the page
 * registers shows signals decoded from frames served by CanDevice.exe on TCP port 43610. The saved
 * device SPH/A_TL in Config/SystemSetting.bat selects PCS&BMS_CAN.sym as the protocol file once
 * ConfigFileModify's cache is cleared.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Renrano.CANBasic.UC;
using Renrano.ChuangXinCAN;
using Renrano.Component.Cls;
using Renrano.Shinebus.UI;
using Renrano.ThirdPartAssistantProcess;
using ShineBus.SerialPortHelper;
using Xunit;

namespace Tests.Assistant
{
    /// <summary>
    /// The main program's CAN page (UC_ShinebusCANView, built with the program's Device as its left menu
    /// builds it) against stubs/CanDevice on 127.0.0.1:43610.
    /// </summary>
    public class MainProgramCanTests
    {
        /// <summary>The page opens the saved device's protocol and shows its signals decoded from the bus.</summary>
        [Fact]
        public void CanViewShowsTheSavedDevicesSignalsFromTheBus()
        {
            // PCSSelectedDevice is already set, so the page starts from a saved choice.
            File.WriteAllText(Path.Combine("Config", "SystemSetting.bat"), "[SystemSetting]\nLanguage = CN\nDeviceName = TL-X\nInsertSQLCount = 20\ncurrentSafetyParameterNameModel = None\nPCSSelectedDevice = SPH/A_TL\n");
            // Clears the cached settings through reflection so the file just written is read
            // again.
            foreach (string name in new[] { "CurrentDevice", "Currentcfg" })
                typeof(ConfigFileModify).GetProperty(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // Same port CanDevice is started on below.
            Environment.SetEnvironmentVariable("RENRANO_CAN_PORT", "43610");
            string frames = Path.GetTempFileName();
            // Raw 4000 sits in the 16 bits from bit 0 and 55 in the byte from bit 32 of an
            // all-zero extended frame.
            File.WriteAllText(frames, "frame 0x18FF50E5 ext 00 00 00 00 00 00 00 00\nsignal 0x18FF50E5 0 16 intel 4000\nsignal 0x18FF50E5 32 8 intel 55\n");
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CanDevice.exe") + "\" --port 43610 --frames " + frames)
            { UseShellExecute = false, RedirectStandardOutput = true };
            // The device process does not inherit the runner's LD_PRELOAD.
            info.EnvironmentVariables.Remove("LD_PRELOAD");
            Process bus = Process.Start(info);
            // Waits for the device's first output line before any control connects.
            bus.StandardOutput.ReadLine();
            try
            {
                // the main window makes the CAN settings form first (MainForm load), which loads the CAN settings
                using (new FrmConfig())
                using (var view = new UC_ShinebusCANView(Device.CreateInstance("/dev/ttyUSB80", 9600, 8, System.IO.Ports.StopBits.One)))
                using (var window = new Form())
                using (var network = new UC_PCan())
                {
                    window.Controls.Add(view);
                    window.Show();
                    // The page registers its panels in the static dicMenu_Controls. The BMS CAN
                    // panel's grid is taken from there and must be its only DataGridView.
                    var grid = Frm_MainForm.dicMenu_Controls["BMS数据面板(CAN)"].Controls.OfType<DataGridView>().Single();
                    // Confirms that the saved SPH/A_TL choice selected this protocol file.
                    Assert.Equal("PCS&BMS_CAN.sym", FrmConfig.SysteminfoModels.CANParameterProfile);
                    network.SetName("net");
                    Assert.True(network.Connect());
                    // Finds the one row whose VariableName cell matches and returns its Value, or
                    // null if that cell is not a string. Single throws on zero or duplicate rows.
                    Func<string, string> value = name => grid.Rows.Cast<DataGridViewRow>().Where(r => (string)r.Cells["VariableName"].Value == name).Select(r => r.Cells["Value"].Value as string).Single();
                    // Pumps messages between polls so the form can process pending work; stops
                    // once SOC has a value or after about 5 s.
                    for (int i = 0; i < 50 && string.IsNullOrEmpty(value("SOC")); i++) { Application.DoEvents(); Thread.Sleep(100); }
                    // The raw 4000 appears as 400 and 55 appears unchanged.
                    Assert.Equal(("400", "55"), (value("PackVoltage"), value("SOC")));
                    network.Disconnect();
                }
            }
            finally
            {
                // Kills the device in every case.
                bus.Kill();
            }
        }
    }
}
