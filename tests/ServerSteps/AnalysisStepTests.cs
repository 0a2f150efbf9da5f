using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FeishuStandIn;
using Renrano.Component.Cls;
using Renrano.DuiHelpers;
using Renrano.Shinebus.UI.AutoCal;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using Xunit;

namespace Tests.ServerSteps
{
    /// <summary>
    /// Runs the waveform check of an OscilloscopeScreenshots row in its own process: FormWelbetor finds
    /// the waveform file library in DLL/ before "Sample" in the program's path, which the test host's
    /// path doesn't have. The folder holds links to the test's output and a small runner.
    /// </summary>
    public sealed class AnalysisRunner : IDisposable
    {
        /// <summary>
        /// The GUID in "N" form gives each fixture its own folder. Dispose deletes it with
        /// everything linked or written inside.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "analysis-steps-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// The runner reads a[0] as slave address, a[1] as step name and a[2] as timeout seconds.
        /// It prints "--" with the pass result, then the row's output_value. Environment.Exit ends
        /// the process even if other threads are still running.
        /// </summary>
        const string Source = @"
using System;
using System.Collections.Generic;
using System.Threading;
using Renrano.Component.Cls;
using Renrano.Shinebus.UI.AutoCal;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
static class AnalysisRun
{
    [STAThread]
    static void Main(string[] a)
    {
        UCAutoUpdateVerSec.cancellationTokenSourceMainRead = new CancellationTokenSource();
        var link = new UC_SerialportControl(""逆变器485口"", new Device(), new List<VM_UniformModelMVVMModel>());
        SynchronizationContext.SetSynchronizationContext(null);
        var row = new VM_AutoUConfigueModel { step_index = ""1"", step_name = a[1], com_port = ""网络"", slave_address = a[0], instruction = ""OscilloscopeScreenshots"",
            update_Type = ""1"", write_value = """", compare_value = """", interval_time = ""100"", timeout = ""1"", NameTable = ""测试"" };
        bool passed = TaskUtils.ExecuteWithTimeoutAndRetryManualCancel((t, m) => link.commandProcesser.LongRunningOscilloscopeScreenshotAsync(t, m),
            TimeSpan.FromSeconds(int.Parse(a[2])), row, 1).Result;
        Console.WriteLine(""--"" + passed);
        Console.WriteLine(row.output_value);
        Environment.Exit(0);
    }
}";

        /// <summary>
        /// Builds Root/DLL and Root/Sample side by side, with every entry of the test output linked
        /// into Sample, so the runner sits where the library folder lookup expects it.
        /// </summary>
        public AnalysisRunner()
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');
            string program = Path.Combine(Root, "Sample");
            Directory.CreateDirectory(program);
            Link(Path.Combine(bin, "DLL"), Path.Combine(Root, "DLL"));
            // The links include Renrano.exe, which the compile below references and the runner
            // loads from its own folder.
            foreach (string entry in Directory.GetFileSystemEntries(bin))
                Link(entry, Path.Combine(program, Path.GetFileName(entry)));
            // AnalysisRun.exe is written into Sample beside Renrano.exe, so mono finds the
            // referenced assembly in the program's own directory.
            var options = new CompilerParameters(new[] { "System.dll", "System.Core.dll", "System.Windows.Forms.dll", Path.Combine(program, "Renrano.exe") }, Path.Combine(program, "AnalysisRun.exe")) { GenerateExecutable = true };
            CompilerResults compiled = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(options, Source);
            // Only the first error is thrown, so the fixture fails to build and every test in the
            // class reports that message.
            if (compiled.Errors.HasErrors)
                throw new InvalidOperationException(compiled.Errors[0].ToString());
        }

        private static void Link(string target, string link)
        {
            // Calls the ln command and waits, so each link exists before the next step uses it.
            // This only works where ln is available.
            Process.Start(new ProcessStartInfo("ln", $"-s \"{target}\" \"{link}\"") { UseShellExecute = false }).WaitForExit();
        }

        /// <summary>Runs the row (slave address, step name) for at most the seconds given; returns whether it passed and its output.</summary>
        public (bool Passed, string Output) Run(string slave, string stepName, int seconds)
        {
            // Runs in Sample so that the relative AnalysisRun.exe name resolves.
            var start = new ProcessStartInfo("mono", $"AnalysisRun.exe {slave} \"{stepName}\" {seconds}")
            { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = Path.Combine(Root, "Sample") };
            start.EnvironmentVariables["HOME"] = Root;    // its screenshots go to this folder's Desktop
            using (Process p = Process.Start(start))
            {
                // Standard output is read to its end before waiting, which returns once the runner
                // exits or closes it. The wait allows 60 s beyond the step's own timeout before
                // killing.
                string output = p.StandardOutput.ReadToEnd();
                if (!p.WaitForExit(seconds * 1000 + 60000))
                    p.Kill();
                // the library prints its own lines before the runner's result
                int result = output.LastIndexOf("--");
                // The result is taken after the last "--", and the output is everything after the
                // line break that follows it. If nothing was printed with "--", the index is -1
                // and Substring throws, failing the test.
                return (output.Substring(result).StartsWith("--True"), output.Substring(output.IndexOf('\n', result) + 1));
            }
        }

        public void Dispose()
        {
            // An IOException while deleting is ignored, so cleanup never fails the test run.
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }
    }

    /// <summary>
    /// AutoCal's steps that analyse captures: the waveform check of an oscilloscope
    /// screenshot row, the picture analysis, and the page capture Snipate rests on.
    /// </summary>
    public class AnalysisStepTests : IClassFixture<AnalysisRunner>
    {
        // the waveform check fetches its file from ftp://IP/Flash_Mem/ (port 21): an address of its own keeps it apart
        const string ScopeHost = "127.0.0.163";
        /// <summary>
        /// Passed to the runner as the row's step name. The expected output below shows its 201 V
        /// setting, and the comment there shows its 50 ms.
        /// </summary>
        const string Condition = "Single;A:201V,B:50ms:50Hz,C,D:6.25k;低电压穿越;波形分析";
        private readonly AnalysisRunner runner;

        public AnalysisStepTests(AnalysisRunner runner)
        {
            this.runner = runner;
        }

        /// <summary>
        /// CallerFilePath gives this source file's compile-time path, and two folders up is the
        /// repository root holding the stubs. The tests therefore need the source tree present
        /// where they run.
        /// </summary>
        private static string RepoDir([CallerFilePath] string source = null) => Path.Combine(Path.GetDirectoryName(source), "..", "..");

        [Fact]
        public void AScreenshotRowWithATestConditionFindsTheVoltageDipAndPasses()
        {
            string root = Path.Combine(runner.Root, "scope");
            var scope = Process.Start(new ProcessStartInfo("/usr/bin/python3", $"\"{Path.GetFullPath(Path.Combine(RepoDir(), "stubs", "NetworkOscilloscope", "network_oscilloscope.py"))}\" " +
                $"--host {ScopeHost} --port 44301 --ftp-port 21 --passive-ports 44310-44319 --root \"{root}\" --dip-start 0.06 --dip-length 0.06 --dip-level 0.5")
            { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            // Standard error is read asynchronously and discarded, so the script never stalls on a
            // full pipe.
            scope.ErrorDataReceived += (s, e) => { };
            scope.BeginErrorReadLine();
            try
            {
                // The script prints "ready" once it listens, so the step only starts after that.
                Assert.Equal("ready", scope.StandardOutput.ReadLine());
                // A background thread drains the rest of standard output for the same reason,
                // without keeping the test host alive.
                new Thread(() => scope.StandardOutput.ReadToEnd()) { IsBackground = true }.Start();

                // The slave address is host:port, and the row gets 60 s.
                var (passed, output) = runner.Run(ScopeHost + ":44301", Condition, 60);

                // The runner's output becomes the failure message.
                Assert.True(passed, output);
                // 311 V peak, halved for 60 ms: one-cycle RMS 110-220 V, below 201 V for 70 ms (50 ms asked)
                Assert.Contains("有效值范围: 109.96 V ~ 219.91 V, 低电压设置: 201 V", output);
                // The printed range works out as 311/√2 ≈ 219.91 V and 155.5/√2 ≈ 109.96 V. The
                // lower value falls under the 201 V setting, so the dip is reported as detected.
                Assert.Contains("低电压跌落: 检测到", output);
                Assert.Contains("截图成功!", output);
                // HOME points into the fixture folder, so exactly one new screenshot must land
                // under its Desktop.
                Assert.Single(Directory.GetFiles(Path.Combine(runner.Root, "Desktop", "AutoUpdate(2.0)_Log", "AutoUpdate(2.0)_Message_Directory", "OscilloscopeScreenshotsDirectory"), "Screenshot_*.png"));
            }
            finally
            {
                if (!scope.HasExited)
                    scope.Kill();
                scope.WaitForExit(5000);
            }
        }

        [Fact]
        public void AScreenshotRowWithATestConditionFailsWhenNoOscilloscopeAnswers()
        {
            // the step tries again until its time is up
            var (passed, output) = runner.Run(ScopeHost + ":44303", Condition, 5);

            // Nothing listens on port 44303, so the row fails and the runner prints no output
            // value.
            Assert.False(passed);
            Assert.Equal("", output.Trim());
        }

        /// <summary>
        /// Builds a PicAnalysis row whose write_value is the text the step sends. One retry is
        /// allowed.
        /// </summary>
        private static VM_AutoUConfigueModel PicRow()
        {
            return new VM_AutoUConfigueModel
            {
                step_index = "1", step_name = "图片分析", com_port = "网络", slave_address = "1", instruction = "PicAnalysis", update_Type = "1",
                write_value = "分析示波器截图中的电压跌落", compare_value = "", interval_time = "100", maximum_number_of_retries = "1", NameTable = "测试",
            };
        }

        [Fact]
        public async Task PicAnalysisUploadsTheCapturesAndReadsTheirAnalysis()
        {
            // Gives the step a fresh, uncancelled source in the static field it reads.
            UCAutoUpdateVerSec.cancellationTokenSourceMainRead = new CancellationTokenSource();
            // The step uploads pictures from an Upload folder under this directory in the program
            // folder. The finally block deletes the whole directory.
            string upload = Path.Combine(Renrano.Core.Service.ProgramDir, "Config", "AutoUpdateVerSecDirectory", "oscilloscope");
            Directory.CreateDirectory(Path.Combine(upload, "Upload"));
            // A blank 64×48 picture, whose size and byte length the step's output reports.
            using (var picture = new Bitmap(64, 48))
                picture.Save(Path.Combine(upload, "Upload", "波形图.png"));
            DuiHelperSetting.SetSystemSetting("FeishuHost", "http://127.0.0.1:44302");
            try
            {
                using (var server = new FeishuApiServer(44302))
                {
                    VM_AutoUConfigueModel row = PicRow();
                    var link = new UC_SerialportControl("逆变器485口", new Device(), new List<VM_UniformModelMVVMModel>());
                    // The control installed a Windows Forms context that nothing pumps here.
                    // Clearing it lets awaits continue on pool threads.
                    SynchronizationContext.SetSynchronizationContext(null);

                    // it waits 20 s for the analysis before it reads the table
                    Assert.True(await TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(link.commandProcesser.LongRunningPicAnalysisHelperAsync, TimeSpan.FromMinutes(1), row, 1));

                    // The output lists the upload as 1.PNG with its kind, dimensions and its byte
                    // length as read from disk.
                    Assert.Equal("1.PNG: Png image 64x48, " + new FileInfo(Path.Combine(upload, "Upload", "波形图.png")).Length + " bytes", row.output_value);
                    Assert.Equal("分析示波器截图中的电压跌落", (string)server.Records("YOUR_BASE_ID", "YOUR_TABLE_ID")[0]["fields"]["Text"]);
                    link.Dispose();
                }
            }
            finally
            {
                DuiHelperSetting.SetSystemSetting("FeishuHost", "");
                Directory.Delete(upload, true);
            }
        }

        [Fact]
        public async Task PicAnalysisFailsWhenTheAnalysisServiceIsNotThere()
        {
            UCAutoUpdateVerSec.cancellationTokenSourceMainRead = new CancellationTokenSource();
            // Nothing listens on port 44304.
            DuiHelperSetting.SetSystemSetting("FeishuHost", "http://127.0.0.1:44304");
            try
            {
                var link = new UC_SerialportControl("逆变器485口", new Device(), new List<VM_UniformModelMVVMModel>());
                SynchronizationContext.SetSynchronizationContext(null);
                VM_AutoUConfigueModel row = PicRow();

                // With no service, the step reports failure and leaves output_value empty.
                Assert.False(await TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(link.commandProcesser.LongRunningPicAnalysisHelperAsync, TimeSpan.FromMinutes(1), row, 1));
                Assert.Equal("", row.output_value);
                link.Dispose();
            }
            finally
            {
                DuiHelperSetting.SetSystemSetting("FeishuHost", "");
            }
        }

        [Fact]
        public void SnipateSavesTheControlIntoItsFolderAndReturnsThePath()
        {
            // The EEPROM folder is not created here, so the assertions pass only if Snipate
            // creates it and saves into it.
            string folder = Path.Combine(Path.GetTempPath(), "analysis-snipate-" + Guid.NewGuid().ToString("N"), "EEPROM");
            using (var form = new Form { Width = 320, Height = 200 })
            {
                // Showing the form and handling one round of messages lets it paint before the
                // capture.
                form.Show();
                Application.DoEvents();
                string fileName = null;

                // fileName goes in as null and comes back holding the same path that is returned.
                string path = CommandProcesser.Snipate(form, folder, ref fileName);

                Assert.Equal(fileName, path);
                Assert.Equal(folder, Path.GetDirectoryName(path));
                using (var picture = new Bitmap(path))
                    Assert.Equal(form.ClientSize, picture.Size);
            }
            // Deleting the GUID parent removes the EEPROM folder as well.
            Directory.Delete(Path.GetDirectoryName(folder), true);
        }
    }
}
