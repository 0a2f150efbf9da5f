/*
 * Runs AutoCal's network and external-program steps end to end against local servers on fixed
 * loopback ports. Each test builds a step row with Row, hands it to the serial-port control's
 * commandProcesser, and checks what the step leaves behind: the row's output_value, saved files or
 * the Word report. Instruments are played either by Python scripts launched through StartScript,
 * which waits for their "ready" line, or by in-process servers and listeners. The constructor and
 * Dispose reset UCAutoUpdateVerSec's static fields, because every test and the step code share
 * them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DocumentFormat.OpenXml.Packaging;
using FeishuStandIn;
using Newtonsoft.Json.Linq;
using Renrano.DuiHelpers;
using Renrano.Shinebus.UI.AutoCal;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using Xunit;
using StatusTask = Renrano.Component.Cls.TaskUtils.StatusTask;

namespace Tests.ServerSteps
{
    /// <summary>
    /// AutoCal's steps that reach servers and programs, each run through the
    /// runner's CommandProcesser as UITaskProcesser calls it, against its stand-in on 127.0.0.1.
    /// </summary>
    public class ServerStepTests : IDisposable
    {
        /// <summary>
        /// The control whose commandProcesser runs every step; a new one is built for each test and
        /// disposed in Dispose.
        /// </summary>
        private readonly UC_SerialportControl link;

        public ServerStepTests()
        {
            // Each test gets a new, uncancelled source for the main read loop, so a cancel left by
            // an earlier test does not carry over.
            UCAutoUpdateVerSec.cancellationTokenSourceMainRead = new CancellationTokenSource();
            UCAutoUpdateVerSec.ErrorHasSend = false;
            // The screenshot tests read this name after the step to open the report it wrote, so
            // it starts empty.
            UCAutoUpdateVerSec.AutotestCurrentDocxName = string.Empty;
            // The port name matches com_port in every row that Row builds.
            link = new UC_SerialportControl("逆变器485口", new Device(), new List<VM_UniformModelMVVMModel>());
            // the control installed a Windows Forms context on this thread that nothing pumps here
            SynchronizationContext.SetSynchronizationContext(null);
        }

        /// <summary>
        /// Undoes the static changes the constructor and the steps make, so the next test starts
        /// from the same state.
        /// </summary>
        public void Dispose()
        {
            link.Dispose();
            UCAutoUpdateVerSec.ErrorHasSend = false;
            UCAutoUpdateVerSec.AutotestCurrentDocxName = string.Empty;
        }

        /// <summary>
        /// Fixes index, update type, a 100 ms interval and a single retry; instruction picks the
        /// step, slave carries the instrument's host:port, and write carries the step's payload.
        /// </summary>
        private static VM_AutoUConfigueModel Row(string instruction, string stepName, string slave, string write)
        {
            return new VM_AutoUConfigueModel
            {
                step_index = "1", step_name = stepName, com_port = "逆变器485口", slave_address = slave, instruction = instruction,
                update_Type = "1", write_value = write, compare_value = "", interval_time = "100", maximum_number_of_retries = "1", NameTable = "测试",
            };
        }

        /// <summary>
        /// The script is resolved under the repository's stubs folder, so it runs from any working
        /// directory.
        /// </summary>
        private static Process StartScript(string script, string args)
        {
            string path = Path.GetFullPath(Path.Combine(RepoDir(), "stubs", script));
            var process = Process.Start(new ProcessStartInfo("/usr/bin/python3", $"\"{path}\" {args}")
            { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            // Stderr is read and discarded so the child never stalls on a full pipe.
            process.ErrorDataReceived += (s, e) => { };
            process.BeginErrorReadLine();
            // The first stdout line must be "ready", so the script is listening before the test
            // connects.
            Assert.Equal("ready", process.StandardOutput.ReadLine());
            // The rest of stdout is drained on a background thread for the same reason stderr is.
            new Thread(() => process.StandardOutput.ReadToEnd()) { IsBackground = true }.Start();
            return process;
        }

        /// <summary>
        /// Kills the script if it is still running, then waits up to five seconds for it to exit.
        /// </summary>
        private static void Stop(Process process)
        {
            if (!process.HasExited)
                process.Kill();
            process.WaitForExit(5000);
        }

        /// <summary>
        /// CallerFilePath supplies this source file's path when the code is compiled; two levels up
        /// from tests/ServerSteps is the repository root.
        /// </summary>
        private static string RepoDir([CallerFilePath] string source = null) => Path.Combine(Path.GetDirectoryName(source), "..", "..");

        [Fact]
        public async Task AFeishuMessageStepSendsTheTextAndEndsWhenTheUserReplies()
        {
            const string user = "tester@example.com";
            // Points the step at the local server; the finally block clears it so no later test
            // reaches this port.
            DuiHelperSetting.SetSystemSetting("FeishuHost", "http://127.0.0.1:43601");
            try
            {
                using (var server = new FeishuApiServer(43601))
                using (var http = new HttpClient())
                {
                    // the person written to answers in the app's chat once the message is there
                    Task reply = Task.Run(async () =>
                    {
                        // Waits up to 20 s for a chat with the user to appear, which needs the
                        // step to have sent its message first.
                        Assert.True(SpinWait.SpinUntil(() => server.ChatWith(user) != null, 20000));
                        var request = new HttpRequestMessage(HttpMethod.Post, "http://127.0.0.1:43601/open-apis/im/v1/messages?receive_id_type=chat_id")
                        {
                            Content = new StringContent(new JObject { ["receive_id"] = server.ChatWith(user), ["msg_type"] = "text", ["content"] = "{\"text\":\"收到\"}" }.ToString(), Encoding.UTF8, "application/json")
                        };
                        // The reply carries a user token built from the same address the step
                        // wrote to.
                        request.Headers.TryAddWithoutValidation("Authorization", "Bearer u-" + user);
                        Assert.True((await http.SendAsync(request)).IsSuccessStatusCode);
                    });
                    // write_value is "recipient|text"; the assertions below check that the text
                    // after the bar is what was sent.
                    VM_AutoUConfigueModel row = Row("SendFeishuMessage", "通知", "", user + "|固件升级失败，请确认");
                    // The step returns only after the reply; awaiting reply afterwards surfaces
                    // any assertion that failed inside it.
                    await link.commandProcesser.LongRunningFeishuSendMessage_Async(CancellationToken.None, row);
                    await reply;

                    Assert.Equal("消息已读", row.output_value);
                    JObject sent = server.ChatMessages(server.ChatWith(user)).First();
                    Assert.Equal("固件升级失败，请确认", (string)JObject.Parse((string)sent["body"]["content"])["text"]);
                    Assert.Equal(user, (string)sent["read_users"].Single()["user_id"]);
                }
            }
            finally
            {
                DuiHelperSetting.SetSystemSetting("FeishuHost", "");
            }
        }

        [Fact]
        public async Task AnOscilloscopeScreenshotIsSavedAndAddedToTheReport()
        {
            // A unique temporary folder keeps separate runs from sharing the oscilloscope's files.
            string root = Path.Combine(Path.GetTempPath(), "server-steps-osc-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(root);
            // 43602 is the control port, 43603 the FTP port, and 43610-43619 the passive data
            // ports.
            Process scope = StartScript("NetworkOscilloscope/network_oscilloscope.py", $"--port 43602 --ftp-port 43603 --passive-ports 43610-43619 --root \"{root}\"");
            try
            {
                VM_AutoUConfigueModel row = Row("OscilloscopeScreenshots", "PV输入高压", "127.0.0.1:43602", "");
                // the step retries until an image is saved: a minute bounds it here
                var limit = new CancellationTokenSource();
                Task step = link.commandProcesser.LongRunningOscilloscopeScreenshotAsync(limit.Token, row);
                // If the step outlasts the minute, the token stops it and Assert.Fail throws, so
                // the await below is not reached.
                if (await Task.WhenAny(step, Task.Delay(60000)) != step)
                {
                    limit.Cancel();
                    Assert.Fail("no screenshot within a minute");
                }
                await step;

                // output_value holds the saved image's path, and the first four bytes must be the
                // PNG signature.
                byte[] png = File.ReadAllBytes(row.output_value);
                Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4).ToArray());
                // The report is opened read-only; it must name the step and hold exactly one
                // image.
                using (var report = WordprocessingDocument.Open(UCAutoUpdateVerSec.AutotestCurrentDocxName, false))
                {
                    Assert.Contains("PV输入高压", report.MainDocumentPart.Document.Body.InnerText);
                    Assert.Single(report.MainDocumentPart.ImageParts);
                }
                // The image and the report are written outside root, so they are deleted here.
                File.Delete(row.output_value);
                File.Delete(UCAutoUpdateVerSec.AutotestCurrentDocxName);
            }
            finally
            {
                Stop(scope);
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public async Task AScreenshotCutOffByTheOscilloscopeIsTakenAgain()
        {
            // the oscilloscope closes the first connection after half the image's bytes, and sends the whole image on the next
            var png = new MemoryStream();
            // An 8x8 bitmap encoded as PNG gives the exact bytes the step must end up saving.
            using (var image = new System.Drawing.Bitmap(8, 8))
                image.Save(png, System.Drawing.Imaging.ImageFormat.Png);
            var listener = new TcpListener(IPAddress.Loopback, 43605);
            listener.Start();
            Task scope = Task.Run(() =>
            {
                foreach (int sent in new[] { (int)png.Length / 2, (int)png.Length })
                    using (TcpClient client = listener.AcceptTcpClient())
                    {
                        var reader = new StreamReader(client.GetStream(), Encoding.ASCII);
                        // Lines are skipped until the screenshot query arrives.
                        while (reader.ReadLine() != ":IMAGe:SEND?") { }
                        // Definite-length block header: '#', the number of digits in the length,
                        // then the length; a 150-byte image gives "#3150". It always states the
                        // full length, so the first connection's half block comes up short.
                        byte[] block = Encoding.ASCII.GetBytes("#" + png.Length.ToString().Length + png.Length).Concat(png.ToArray().Take(sent)).ToArray();
                        client.GetStream().Write(block, 0, block.Length);
                    }
            });
            try
            {
                VM_AutoUConfigueModel row = Row("OscilloscopeScreenshots", "PV输入高压", "127.0.0.1:43605", "");
                var limit = new CancellationTokenSource();
                // Started on the pool so the one-minute bound below still applies if the step does
                // blocking work before returning its task.
                Task step = Task.Run(() => link.commandProcesser.LongRunningOscilloscopeScreenshotAsync(limit.Token, row));
                if (await Task.WhenAny(step, Task.Delay(60000)) != step)
                {
                    limit.Cancel();
                    Assert.Fail("no screenshot within a minute");
                }
                await step;

                // The saved file must equal the whole image, so the cut-off first attempt was
                // discarded and the screenshot taken again.
                Assert.Equal(png.ToArray(), File.ReadAllBytes(row.output_value));
                File.Delete(row.output_value);
                File.Delete(UCAutoUpdateVerSec.AutotestCurrentDocxName);
            }
            finally
            {
                // Stopping the listener ends any accept the local task is still waiting on.
                listener.Stop();
            }
        }

        [Fact]
        public async Task AWaveformDownloadFailsWhenNoFileComesDown()
        {
            // no FTP server answers at the row's address, so nothing is downloaded
            UCAutoUpdateVerSec.messageChannel ??= new Renrano.Shinebus.UI.MessageChannel<List<VM_AutoUConfigueModel>>(new System.Reactive.Subjects.Subject<List<VM_AutoUConfigueModel>>());
            // Nothing listens at this loopback address, and write_value names the file to fetch.
            VM_AutoUConfigueModel row = Row("NetCommandWT3000Download", "下载波形", "127.0.0.164:21", "Flash_Mem/WAVE.PNG");
            // The step reports that no file came down by throwing TimeoutException.
            await Assert.ThrowsAsync<TimeoutException>(() => link.commandProcesser.LongRunningNetCommandWT3000eNetDownload_Async(CancellationToken.None, row));
        }

        [Fact]
        public async Task APowerAnalyzerStepRunsTheWT3000ProgramAndTakesItsAnswer()
        {
            // the step hands the program the analyzer's address without its port: the stand-in library takes it from here
            Environment.SetEnvironmentVariable("RENRANO_WT3000_PORT", "43604");
            // The analyzer answers with 230 V, 5 A and a power factor of 1.
            Process analyzer = StartScript("WT3000Analyzer/wt3000_analyzer.py", "--port 43604 --volts 230 --amps 5 --pf 1");
            try
            {
                VM_AutoUConfigueModel row = Row("NetCommandWT3000", "读功率", "127.0.0.1:43604", ":NUMeric:NORMal:VALue?");
                // The query comes from write_value; 230 V × 5 A × 1 gives the 1.150E+03 W in the
                // expected answer.
                Assert.Equal(StatusTask.No, await link.commandProcesser.LongRunningNetCommandWT3000eNet_Async(CancellationToken.None, row));
                // the analyzer's answer (volts, amperes, watts, power factor), then the program's own "成功!"
                Assert.Equal(new[] { "2.300E+02,5.000E+00,1.150E+03,1.0000", "成功!" }, row.output_value.Trim().Split('\n').Select(l => l.Trim()));
            }
            finally
            {
                // Cleared so later tests and the processes they start do not inherit the port.
                Environment.SetEnvironmentVariable("RENRANO_WT3000_PORT", null);
                Stop(analyzer);
            }
        }
    }
}
