/*
 * Drives the SampleNet viewer through SampleNetFixture.Run, which runs each job in a process of
 * its own and returns what it printed. The open jobs write a waveform file, have the viewer draw
 * it and save its picture box to a PNG, whose pixels are then checked with IsWave. The capture
 * jobs talk to the Python oscilloscope script over a command port and FTP and check the printed
 * verdict. All files go under the fixture's temporary Root.
 */
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests.SampleNet
{
    /// <summary>
    /// IClassFixture gives every test in the class the same fixture, so one script process and one
    /// program folder serve them all.
    /// </summary>
    public class SampleNetJobTests : IClassFixture<SampleNetFixture>
    {
        private readonly SampleNetFixture fixture;

        public SampleNetJobTests(SampleNetFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void OpenDrawsTrace0OfTheWaveformFile()
        {
            // A triangle 0 → 100 → 0 V over 101 points, 0.5 V a count.
            int[] counts = Enumerable.Range(0, 101).Select(i => 2 * (50 - System.Math.Abs(i - 50)) * 2).ToArray();
            string file = Path.Combine(fixture.Root, "open.WDF");
            // With 0.5 V a count, the peak of 200 counts at point 50 is the 100 V maximum.
            File.WriteAllText(file, "%WDF DLM5000 test\nTRACES 1\nTRACE CH1 0.5 0 101\n" + string.Join("\n", counts) + "\n");
            string png = Path.Combine(fixture.Root, "open.png");

            fixture.Run("open", file, png);

            using (var bmp = new Bitmap(png))
            {
                // Max (100 V) maps to the top, min (0 V, as GetMinMaxData starts at 0) to the bottom of
                // the picture box, the 100 points across its width.
                foreach (int i in new[] { 10, 50, 80 })
                {
                    // Worked for i = 50: counts 200 give 100 V, so y = height - 100 * height / 100
                    // = 0, the top row at mid-width; for i = 10, 40 counts give 20 V, 80% of the
                    // way down.
                    int x = i * bmp.Width / 100;
                    int y = (int)(bmp.Height - counts[i] * 0.5 * bmp.Height / 100);
                    // The trace may sit up to two pixels above or below the computed row because
                    // of line width and rounding.
                    Assert.Contains(Enumerable.Range(-2, 5), d => IsWave(bmp, x, y + d));
                }
                // Three quarters down in the middle column lies well below the 100 V peak drawn
                // there, so it has to be background.
                Assert.False(IsWave(bmp, bmp.Width / 2, bmp.Height * 3 / 4));
            }
        }

        [Fact]
        public void OpenDrawsASquareWavesLowLevelOnTheLastRow()
        {
            // +30 V / -70 V, 0.5 V a count, 50 points each
            string file = Path.Combine(fixture.Root, "square.WDF");
            // 60 counts are +30 V and -140 counts are -70 V, so the high level is the maximum and
            // the low level the minimum.
            File.WriteAllText(file, "%WDF DLM3000 test\nTRACES 1\nTRACE CH1 0.5 0 100\n" + string.Join("\n", Enumerable.Range(0, 100).Select(i => i < 50 ? 60 : -140)) + "\n");
            string png = Path.Combine(fixture.Root, "square.png");

            fixture.Run("open", file, png);

            using (var bmp = new Bitmap(png))
            {
                Assert.True(IsWave(bmp, bmp.Width / 4, 0));
                // The low level is drawn on the last row, not one row below the picture.
                Assert.True(IsWave(bmp, bmp.Width * 3 / 4, bmp.Height - 1));
            }
        }

        [Fact]
        public void OpenSaysSoWhenTheLibraryCannotOpenTheFile()
        {
            // a DLM5000 file cut short: 3 of its 100 samples
            string file = Path.Combine(fixture.Root, "cut.WDF");
            // The header promises 100 samples but only 3 follow.
            File.WriteAllText(file, "%WDF DLM5000 test\nTRACES 1\nTRACE CH1 0.5 0 100\n1\n2\n3\n");

            // the message box (before it, DrawWave threw on the empty trace)
            Assert.StartsWith("message", fixture.Run("open", file, Path.Combine(fixture.Root, "cut.png")));
        }

        [Fact]
        public void CaptureFetchesTheSavedFileAndFindsTheDip()
        {
            // The script behind CommandPort was started with a dip at 0.06 s lasting 0.06 s at
            // level 0.5, which the printed verdict has to report.
            string output = fixture.Run("capture", SampleNetFixture.CommandPort.ToString());

            Assert.Contains("有效值范围: 109.9", output);
            Assert.Contains("低电压跌落: 检测到", output);
            // After a capture, nothing may be left in the FTP root's Flash_Mem folder.
            Assert.Empty(Directory.GetFiles(Path.Combine(fixture.FtpRoot, "Flash_Mem")));
        }

        [Fact]
        public void OpenStopsWithItsMessageOnAWaveformFileOfAnUnknownModel()
        {
            string file = Path.Combine(fixture.Root, "tek.WDF");
            File.WriteAllText(file, "%WDF TEK2000 test\nTRACES 1\nTRACE CH1 0.5 0 3\n1\n2\n3\n");

            // the empty path is what openbutton_Click checks before it loads the library
            Assert.Equal("message\n[]", fixture.Run("model", file).Trim());
        }

        [Fact]
        public void OpenTellsAnEmptyFileIsNoWaveformFile()
        {
            string file = Path.Combine(fixture.Root, "empty.WDF");
            File.WriteAllText(file, "");

            // An empty file takes the same path as an unknown model: a message box, then an empty
            // result printed between the brackets.
            Assert.Equal("message\n[]", fixture.Run("model", file).Trim());
        }

        [Fact]
        public void CaptureGivesNoVerdictWhenTheDownloadIsRefused()
        {
            // a previous capture's file is left beside the program; the FTP of 127.0.0.96 (port 21) refuses
            File.WriteAllText(Path.Combine(fixture.ProgramDir, "SampleWDP.wdf"), "%WDF DLM5000 test\nTRACES 1\nTRACE CH1 0.5 0 25000\n" +
                string.Join("\n", Enumerable.Range(0, 25000).Select(i => (int)(622 * System.Math.Sin(System.Math.PI * i / 6250)))) + "\n");
            var scope = Process.Start(new ProcessStartInfo("/usr/bin/python3", $"\"{Path.Combine(SampleNetFixture.RepoDir(), "stubs", "NetworkOscilloscope", "network_oscilloscope.py")}\" " +
                $"--host 127.0.0.96 --port 42960 --ftp-port 42961 --passive-ports 42962-42963 --root \"{Path.Combine(fixture.Root, "refused")}\"") { UseShellExecute = false, RedirectStandardOutput = true });
            try
            {
                // The script prints "ready" once it listens; reading that line first keeps the
                // capture from starting too early.
                Assert.Equal("ready", scope.StandardOutput.ReadLine());

                // The runner prints "null" when GetDispWaveCheck returns null, so the old
                // SampleWDP.wdf beside the program must not lead to a verdict.
                Assert.EndsWith("null", fixture.Run("capture", "42960", "127.0.0.96").Trim());
            }
            finally
            {
                // Killing in finally keeps the script from outliving a failed assertion.
                scope.Kill();
                scope.WaitForExit(5000);
            }
        }

        [Fact]
        public void PlotterShowsTheVoltageWaveform()
        {
            string png = Path.Combine(fixture.Root, "plot.png");

            string output = fixture.Run("plot", png);

            Assert.Contains("Voltage Waveform", output);
            using (var bmp = new Bitmap(png))
            {
                // ScottPlot's first line colour (#1F77B4) is drawn somewhere in the data area.
                bool line = false;
                // Stepping two columns at a time halves the scan; a plotted line is wider than one
                // pixel.
                for (int x = 0; x < bmp.Width && !line; x += 2)
                    for (int y = 0; y < bmp.Height && !line; y++)
                    {
                        Color c = bmp.GetPixel(x, y);
                        // The window takes in #1F77B4 (R 31, G 119, B 180) and nearby anti-aliased
                        // shades.
                        line = c.B > 150 && c.R < 80 && c.G > 90 && c.G < 150;
                    }
                Assert.True(line);
            }
        }

        private static bool IsWave(Bitmap bmp, int x, int y)
        {
            // Points outside the bitmap count as no trace, so callers can probe y + d near the
            // edges without a range check of their own.
            if (x < 0 || y < 0 || x >= bmp.Width || y >= bmp.Height)
                return false;
            Color c = bmp.GetPixel(x, y);
            // The trace colour is taken to be strong red and green with little blue; background
            // and grid fail this test.
            return c.R > 128 && c.G > 128 && c.B < 100;
        }
    }
}
