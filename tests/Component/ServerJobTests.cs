/*
 * Drives the component's network jobs against servers run in the test process on fixed loopback
 * ports 42401 to 42406, or on a port picked by the system. Each test starts its server in a using
 * block, calls the component's own client, and either inspects what the server kept or polls the
 * client until its state returns to 0. WaitFor gives slow background threads up to ten seconds.
 * Static settings, such as the notice socket's address and the folder under the user's temp path,
 * are shared with the code under test.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using FeishuStandIn;
using FtpStandIn;
using HJ212StandIn;
using Newtonsoft.Json.Linq;
using NoticeStandIn;
using Renrano.Component.Cls;
using Renrano.Component.Cls.AIAnalysis;
using Renrano.Component.Cls.FTPHelper;
using Renrano.Component.UploadData;
using Xunit;

namespace Tests.Component
{
    /// <summary>The jobs that talk to a server, each against its stand-in on 127.0.0.1.</summary>
    public class ServerJobTests
    {
        static void WaitFor(Func<bool> done)
        {
            // Polls every 100 ms for up to 100 tries, then asserts once more so that a timeout
            // fails the test.
            for (int i = 0; i < 100 && !done(); i++) Thread.Sleep(100);
            Assert.True(done());
        }

        [Fact]
        public void PictureAnalysisClearsTheTableUploadsEachImageAndReadsTheAnalysis()
        {
            string folder = Path.Combine(Path.GetTempPath(), "comp-upload-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // One 8×6 PNG, whose byte length appears in the expected analysis text.
            using (var image = new Bitmap(8, 6)) image.Save(Path.Combine(folder, "wave.png"), System.Drawing.Imaging.ImageFormat.Png);
            using (var server = new FeishuApiServer(42401))
            {
                // The app and table names match those the server is asked about later, and records
                // are kept per app and table.
                var helper = new PicAnalysisHelper("base1", "table1", "token");
                string result = null;
                // Two runs: the second run's clearing step must remove the first run's record, so
                // the server ends with exactly one.
                for (int run = 0; run < 2; run++)
                {
                    // as CommandProcesser.LongRunningPicAnalysisHelperAsync: clear, upload, read
                    helper.DeleteRecordsAsync(helper.SearchRecordsRecordAsync("view1").Result).Wait();
                    foreach (string path in new ImagePathFinder().PrintAllImagePathsAsync(folder).Result)
                        helper.upload_allAsynchronous(path, "分析波形").Wait();
                    result = helper.SearchRecordsVersNoRecordAsync(folder).Result;
                }
                var record = server.Records("base1", "table1").Single();
                Assert.Equal("分析波形", (string)record["fields"]["Text"]);
                // The analysis names the image as 1.PNG with its format, size and byte count, here
                // the length of wave.png.
                Assert.Equal("1.PNG: Png image 8x6, " + new FileInfo(Path.Combine(folder, "wave.png")).Length + " bytes", result);
            }
        }

        /// <summary>The verified records are paired with the images in this user's temporary ExcelImages folder.</summary>
        [Fact]
        public void VerifiedRecordsAreReadWithTheImagesOfThisUsersTempFolder()
        {
            // A fixed folder under the temp path, shared with the code under test. The finally
            // block deletes it and everything in it.
            string folder = Path.Combine(Path.GetTempPath(), "ExcelImages");
            Directory.CreateDirectory(folder);
            using (var image = new Bitmap(8, 6)) image.Save(Path.Combine(folder, "wave.png"), System.Drawing.Imaging.ImageFormat.Png);
            try
            {
                using (var server = new FeishuApiServer(42401))
                using (var http = new HttpClient())
                {
                    // A token is fetched from the server's auth endpoint, as the component does,
                    // and then sent as a Bearer header.
                    var token = JObject.Parse(http.PostAsync("http://127.0.0.1:42401/open-apis/auth/v3/tenant_access_token/internal", new StringContent("{}")).Result.Content.ReadAsStringAsync().Result);
                    http.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", (string)token["tenant_access_token"]);
                    // Builds a one-segment text array. The text is pasted into the JSON unescaped,
                    // so it must not contain quotes or backslashes.
                    JArray Text(string text) => JArray.Parse("[{\"type\":\"text\",\"text\":\"" + text + "\"}]");
                    var record = new JObject { ["fields"] = new JObject { ["DS3"] = Text("wave"), ["FinalResult"] = Text("in range"), ["IsPass"] = Text("pass") } };
                    // Seeds one record straight through the records endpoint, with the DS3,
                    // FinalResult and IsPass fields the reader looks at.
                    Assert.True(http.PostAsync("http://127.0.0.1:42401/open-apis/bitable/v1/apps/base1/tables/table1/records", new StringContent(record.ToString(), Encoding.UTF8, "application/json")).Result.IsSuccessStatusCode);

                    var result = new PicAnalysisHelper("base1", "table1", "token").SearchRecordsVersAsync().Result;
                    // Each returned text ends with a line break, as the reader appends it after
                    // every record it pairs with an image.
                    Assert.Equal(("in range" + Environment.NewLine, "pass" + Environment.NewLine), result);
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void Hj212UploadIsAcknowledgedAndAnswered()
        {
            using (var centre = new HJ212Centre(42402))
            {
                var client = new TCPClient();
                // Concentrations are keyed by their pollutant codes. They go out with two
                // decimals, so 3 becomes 3.00.
                var param = new HJ212Param { ID = 1, ConcDic = new Dictionary<string, double> { { "a01001", 12.5 }, { "a01002", 3 } } };
                byte[] data = client.MakeSendDataPack("N7000Upload", param);
                client.SendData("127.0.0.1", 42402, new UpLoadData { SampleName = "S1" }, data);
                // The centre keeps two packets per upload, and state 0 marks the client as
                // finished.
                WaitFor(() => centre.Packets.Count == 2 && client.state == 0);

                // The first packet kept is exactly the bytes sent, read as ASCII, paired with
                // true.
                Assert.Equal((Encoding.ASCII.GetString(data), true), centre.Packets[0]);
                Assert.EndsWith("a01001-Rtd=12.50,a01001-Flag=N;a01002-Rtd=3.00,a01002-Flag=N&&", centre.Packets[0].Data);
                Assert.Contains("CP=&&ExeRtn=1&&", centre.Packets[1].Data);
                // The client keeps the answer it parsed, whose CN reads 9014.
                Assert.Equal("9014", client.recN7000UPloadData.CN);
                Assert.Equal(SendModleEnum.SendSucess, client.CurrentSendByteModle.sendModleEnum);
            }
        }

        [Fact]
        public void Hj212UploadEndsWhenTheCentreHangsUpWithoutAnswer()
        {
            // A bare listener with no protocol, so the client gets no reply at all.
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 42406);
            listener.Start();
            try
            {
                var client = new TCPClient();
                var param = new HJ212Param { ID = 1, ConcDic = new Dictionary<string, double> { { "a01001", 12.5 } } };
                client.SendData("127.0.0.1", 42406, new UpLoadData { SampleName = "S1" }, client.MakeSendDataPack("N7000Upload", param));
                using (var centre = listener.AcceptTcpClient())
                    Assert.True(centre.GetStream().Read(new byte[4096], 0, 4096) > 0);   // the packet, then the centre hangs up
                WaitFor(() => client.state == 0);
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void Hj212UploadToAnUnreachableCentreEndsWhenInterrupted()
        {
            // Port 0 makes the system pick a free port. Stopping the listener leaves nothing
            // there, so connects are refused.
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();    // nothing listens there: each connect is refused
            var client = new TCPClient();
            bool interrupt = false;
            bool? finished = null;
            // The client polls FunInterrupt while retrying. It reads false for the first 1.5 s and
            // then true.
            client.FunInterrupt = () => interrupt;
            client.GetFinishFlag = ok => finished = ok;
            var param = new HJ212Param { ID = 1, ConcDic = new Dictionary<string, double> { { "a01001", 12.5 } } };
            client.SendData("127.0.0.1", port, new List<UpLoadData> { new UpLoadData { SampleName = "S1" } }, new List<byte[]> { client.MakeSendDataPack("N7000Upload", param) });
            Thread.Sleep(1500);
            interrupt = true;
            // finished must be true, not just set, once the interrupt is seen.
            WaitFor(() => finished == true);
        }

        /// <summary>DataTime is the QN's yyyyMMddHHmmss (the chromatograph data's, ID 2, yyyyMMddHH), as the centre keeps it.</summary>
        [Fact]
        public void Hj212DataTimeIsTheQnsTime()
        {
            using (var centre = new HJ212Centre(42405))
            {
                foreach (int id in new[] { 1, 2 })
                {
                    var client = new TCPClient();
                    // QN has 17 digits. ID 1 keeps its first 14 as DataTime, and ID 2 keeps its
                    // first 10.
                    var param = new HJ212Param { ID = id, QN = "20261214153042789", ConcDic = new Dictionary<string, double> { { "a01001", 12.5 } } };
                    client.SendData("127.0.0.1", 42405, new UpLoadData { SampleName = "S1" }, client.MakeSendDataPack("N7000Upload", param));
                    // Each upload adds two packets, so the counts reach 2 after ID 1 and 4 after
                    // ID 2.
                    WaitFor(() => centre.Packets.Count == 2 * id && client.state == 0);
                }
                Assert.Contains(";CP=&&DataTime=20261214153042;", centre.Packets[0].Data);
                // Packets[2] is the first packet of the second upload, the one with ID 2.
                Assert.Contains(";CP=&&DataTime=2026121415;", centre.Packets[2].Data);
            }
        }

        [Fact]
        public void NoticeSocketGreetsReceivesNoticesAndSaysGoodbye()
        {
            using (var server = new NoticeServer(42403))
            {
                var notices = new List<string>();
                // Address and port are static and are set before Instance is read, since it is a
                // single shared instance.
                HelperInitializeWebSocket.IPAddress = "127.0.0.1";
                HelperInitializeWebSocket.Port = 42403;
                var socket = HelperInitializeWebSocket.Instance;
                // The handler stays attached to the shared instance after the test.
                socket.OnMessageReceived += notices.Add;
                socket.InitializeWebSocket();
                socket.Connect("1.0");
                WaitFor(() => server.Received.Count == 1);
                // The greeting carries the user name and then the IP in brackets.
                Assert.StartsWith(Environment.UserName + "-[IP:", server.Received[0]);

                server.Notify("停机维护");
                WaitFor(() => notices.Count == 1);
                // Each notice is handed on with the 收到消息 prefix and a line break.
                Assert.Equal("收到消息: 停机维护" + Environment.NewLine, notices[0]);

                socket.SendMessage("正常下线");
                WaitFor(() => server.Received.Count == 2);
                Assert.Equal("正常下线", server.Received[1]);
            }
        }

        [Fact]
        public void FtpFileIsFetchedThenRemovedFromTheServer()
        {
            string root = Path.Combine(Path.GetTempPath(), "comp-ftp-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(root, "Flash_Mem"));
            // Byte 250 checks that values above 127 come through unchanged.
            File.WriteAllBytes(Path.Combine(root, "Flash_Mem", "wave.bin"), new byte[] { 1, 2, 3, 250 });
            string local = Path.Combine(root, "local.bin");
            using (new FtpServer(root, 42404))
            {
                var ftp = new FtpHelper("ftp://127.0.0.1:42404", "anonymous", "123");
                Assert.True(ftp.DownloadAndDeleteFile("ftp://127.0.0.1:42404/Flash_Mem/wave.bin", local));
                Assert.Equal(new byte[] { 1, 2, 3, 250 }, File.ReadAllBytes(local));
                Assert.False(File.Exists(Path.Combine(root, "Flash_Mem", "wave.bin")));
                // The server's copy is gone, so a second fetch of the same path returns false
                // instead of throwing.
                Assert.False(ftp.DownloadAndDeleteFile("ftp://127.0.0.1:42404/Flash_Mem/wave.bin", local));
            }
        }
    }
}
