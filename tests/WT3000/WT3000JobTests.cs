using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

namespace Tests.WT3000
{
    /// <summary>
    /// Starts the power analyzer stand-in (stubs/WT3000Analyzer) on this machine.
    /// </summary>
    public sealed class AnalyzerFixture : IDisposable
    {
        public const int Port = 42320;
        private readonly Process analyzer;

        public AnalyzerFixture()
        {
            // The script is run directly by /usr/bin/python3 with the fixed port, and its stdout
            // is captured so the fixture can wait for its start-up line.
            analyzer = Process.Start(new ProcessStartInfo("/usr/bin/python3", $"\"{Script()}\" --port {Port}")
            { UseShellExecute = false, RedirectStandardOutput = true });
            // The first line must be "ready" before any test connects. Any other line, or end of
            // output, stops the fixture.
            if (analyzer.StandardOutput.ReadLine() != "ready")
                throw new InvalidOperationException("the analyzer stand-in did not start");
            new System.Threading.Thread(() => analyzer.StandardOutput.ReadToEnd()) { IsBackground = true }.Start();
        }

        private static string Script([CallerFilePath] string source = null)
        {
            // CallerFilePath gives this source file's path at compile time, so the script is found
            // two folders up, under stubs/WT3000Analyzer.
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(source), "..", "..", "stubs", "WT3000Analyzer", "wt3000_analyzer.py"));
        }

        public void Dispose()
        {
            if (!analyzer.HasExited)
                analyzer.Kill();
            analyzer.WaitForExit(5000);
        }
    }

    /// <summary>
    /// xUnit creates one AnalyzerFixture for all tests in this class and disposes it after the last
    /// one.
    /// </summary>
    public class WT3000JobTests : IClassFixture<AnalyzerFixture>
    {
        /// <summary>
        /// Runs the sample from its start in a fresh working folder, with the given .bat lines.
        /// </summary>
        private static string RunSample(params string[] batLines)
        {
            // A new GUID-named folder per run keeps one test's .bat file away from the next test.
            string dir = Path.Combine(Path.GetTempPath(), "wt3000-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // With no lines given, no .bat file is written, which is the case the missing-file
            // test needs.
            if (batLines.Length > 0)
                File.WriteAllLines(Path.Combine(dir, "WT3000Demo_file.bat"), batLines);
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WT3000CommSample.exe");
            var start = new ProcessStartInfo("mono", $"\"{exe}\"") { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = dir };
            using (Process p = Process.Start(start))
            {
                // All output is read before WaitForExit, so the program cannot block on a full
                // stdout pipe while the test waits for it to exit.
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit(30000);
                Directory.Delete(dir, true);
                return output;
            }
        }

        [Fact]
        public void SampleSendsTheBatCommandAndReportsSuccess()
        {
            // The first .bat line is the analyzer's address with the fixture's port, and the
            // second is the command text to send.
            string output = RunSample("127.0.0.1:" + AnalyzerFixture.Port, ":INPUT:VOLTAGE:RANGE 300V;:INPUT:VOLTAGE:RANGE?");

            Assert.Contains("300V", output);
            Assert.Contains("成功!", output);
        }

        [Fact]
        public void ACommandTheAnalyzerRefusesIsNotReportedAsSuccess()
        {
            string output = RunSample("127.0.0.1:" + AnalyzerFixture.Port, ":INPUT:CURRENT:RANGE?");

            // The output must contain the -113 the analyzer returns for this query, and no success
            // message.
            Assert.Contains("-113", output);
            Assert.DoesNotContain("成功!", output);
        }

        [Fact]
        public void MissingBatFileIsReported()
        {
            string output = RunSample();

            // With no .bat file in the working folder, the program must print 文件未找到.
            Assert.Contains("文件未找到", output);
        }
    }
}
