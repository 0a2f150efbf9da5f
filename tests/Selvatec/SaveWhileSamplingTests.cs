/*
 * Drives MainForm's sampling against an OscBoard started on a named link. The static SystemSetting
 * is first filled so that two of the six channels are in use and CSV saving is on with a small row
 * limit. The toolbar's load and stop buttons are pressed while Pump keeps the message loop
 * turning. Both the CSV and its backup are then checked for the header and row width, and the
 * backup for having passed the limit. SystemSetting is static and shared with other tests, so
 * every field this test relies on is set here.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using OscBoardDevice;
using Selvatec;
using Xunit;

namespace Tests.Selvatec
{
    public class SaveWhileSamplingTests
    {
        [Fact]
        public void StartWritesCsvWithHeaderAndRollsItIntoBackup()
        {
            string csv = Path.Combine(Path.GetTempPath(), "selvatec-save-test.csv");
            string backup = Path.Combine(Path.GetTempPath(), "selvatec-save-test_backup.csv");
            // Removing leftovers means File.Exists(backup) can only turn true because of this run.
            File.Delete(csv);
            File.Delete(backup);
            SystemSetting.PortName = "/dev/ttyUSB27";
            SystemSetting.BaudRate = 115200;
            SystemSetting.SampleFrenquency = 500;
            // All six addresses are cleared first, so only channels 1 and 3 appear in the header
            // below.
            for (int i = 1; i <= 6; i++)
            {
                SystemSetting.Channels[i].Address = 0;
            }
            SystemSetting.Channels[1].Address = 0x100;
            SystemSetting.Channels[3].Address = 0x1A2;
            SystemSetting.Channels[3].SignalType = CurveDataType.UnsignedAnalog;
            SystemSetting.isSaveDataToFile = true;
            SystemSetting.maxPointCountOfFile = 100;
            SystemSetting.DataSavedFileName = csv;

            // The main window is made but not shown; its toolbar buttons are pressed as a user would.
            using (OscBoard board = OscBoard.StartOnLink("/dev/ttyUSB27", 500))
            using (MainForm form = new MainForm())
            {
                // Reading Handle creates the window without showing it, so the buttons' handlers
                // and the message loop can run.
                IntPtr handle = form.Handle;
                ToolStrip toolStrip = (ToolStrip)form.Controls.Find("toolStrip", true)[0];
                StatusStrip statusStrip = (StatusStrip)form.Controls.Find("statusStrip", true)[0];
                toolStrip.Items["toolStripButtonLoadDataFromDSP"].PerformClick();
                // The backup file appears only once the CSV has been rolled over at least once.
                Pump(() => File.Exists(backup));
                toolStrip.Items["toolStripButtonStopRefresh"].PerformClick();
                // Waits for the status label to report that receiving has finished before the
                // board and form are disposed.
                Pump(() => statusStrip.Items["toolStripStatusLabel"].Text.StartsWith("接收数据完成"));
            }

            foreach (string file in new[] { csv, backup })
            {
                string[] lines = File.ReadAllLines(file);
                // The header holds the rate 500, then each used channel's address as four hex
                // digits with its signal type. Channel 1, whose type is not set here, shows
                // SignedAnalog.
                Assert.Equal("500,0100#SignedAnalog,01A2#UnsignedAnalog", lines[0]);
                for (int i = 1; i < lines.Length; i++)
                {
                    // Every data row has three fields, matching the three header cells.
                    Assert.Equal(3, lines[i].Split(',').Length);
                }
            }
            // A file is rolled over once more than maxPointCountOfFile rows are in it.
            Assert.True(File.ReadAllLines(backup).Length > 101);
        }

        /// <summary>
        /// Polls done every 20 ms for up to 10 s, pumping Windows messages in between. The final
        /// assert turns a timeout into a failure.
        /// </summary>
        private static void Pump(Func<bool> done)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!done() && clock.ElapsedMilliseconds < 10000)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            Assert.True(done());
        }
    }
}
