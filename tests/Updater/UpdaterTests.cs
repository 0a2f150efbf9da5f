/*
 * Tests the firmware updater through the FrmUpdater form, using reflection to read its private
 * controls and log entries. UpdaterTests covers three things: the baud rate saved to
 * SystemSetting.bat, a full run of update steps through ShinebusUpdater against a ModbusSlave
 * device, and the TCP loopback message display. UpdaterFrameTests checks the CRC helpers and the
 * frames each step builds. It also checks, step by step, whether ShinebusUpdater accepts or
 * rejects a fixed reply. Both classes are in the "Updater" xUnit collection, so their tests run
 * one at a time and do not both create forms or write files at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DeviceStandIns;
using Renrano.ForWinform;
using ShineBus.SerialPortHelper;
using Xunit;

namespace Tests.Updater
{
    /// <summary>The updater's jobs (FrmUpdater, its settings, the update steps, the message display).</summary>
    [Collection("Updater")]
    public class UpdaterTests
    {
        /// <summary>
        /// The message port and message file are static, so they are set once, before any test in
        /// this class creates a FrmUpdater.
        /// </summary>
        static UpdaterTests()
        {
            FrmUpdater.MessagePort = 42531;
            FrmUpdater.MessageFilePath = Path.Combine(Path.GetTempPath(), "updater-tests-messages.txt");
        }

        private static byte[] Hex(string text) => UpdaterHelpers.StrToHexByte(text);

        /// <summary>
        /// logEntries is a private BindingList&lt;LogEntry&gt; field, and only the Message text of
        /// each entry is compared.
        /// </summary>
        private static List<string> Log(FrmUpdater form) =>
            ((System.ComponentModel.BindingList<LogEntry>)typeof(FrmUpdater).GetField("logEntries", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).Select(e => e.Message).ToList();

        /// <summary>
        /// Reads any private instance field of the form by name. The caller must give the right
        /// name and type.
        /// </summary>
        private static T Field<T>(FrmUpdater form, string name) => (T)typeof(FrmUpdater).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        [Fact]
        public void BaudRateIsSavedAndRestoredAtTheNextStart()
        {
            using (var form = new FrmUpdater())
            {
                // The form must write the chosen rate to SystemSetting.bat in the working folder
                // by the time it is disposed, and the next form must read it back from that file.
                Field<ComboBox>(form, "comboBoxBaudRate").SelectedItem = "19200";
            }
            Assert.Contains("BaudRate = 19200", File.ReadAllText("SystemSetting.bat"));
            using (var form = new FrmUpdater())
            {
                Assert.Equal("19200", Field<ComboBox>(form, "comboBoxBaudRate").SelectedItem);
            }
        }

        /// <summary>
        /// The update steps in the order Updater runs them, each through ShinebusUpdater, against the
        /// device stand-in's boot loader: it accepts the file (length and CRC32) and reports 100.
        /// </summary>
        [Fact]
        public async Task UpdateStepsBringTheDeviceToProgress100()
        {
            string file = Path.GetTempFileName();
            // The file holds 700 bytes, and byte i is (i * 7) cut to 8 bits, so the data is not
            // all one value.
            File.WriteAllBytes(file, Enumerable.Range(0, 700).Select(i => (byte)(i * 7)).ToArray());
            var device = new ModbusSlave(new RegisterTable(), 1);
            byte[] reply = null;
            using (var form = new FrmUpdater())
            {
                // The send delegate hands each frame to the device and keeps its reply. The
                // receive delegate returns that reply once and then clears it, returning an empty
                // array if nothing was sent, so an old reply is never read twice.
                var updater = new ShinebusUpdater(c => { reply = device.Handle(c); return Task.FromResult(true); },
                    () => { var r = reply ?? new byte[0]; reply = null; return Task.FromResult(r); }, 256, 0, 0, 1, 0, 1, true, file, form);
                // GetFileCRC32 returns the CRC as hex text, so it is parsed in base 16 to the uint
                // the steps carry.
                uint crc = Convert.ToUInt32(CRCHelper.CRC32.GetFileCRC32(file), 16);
                // Every step carries the file length 700 and the file CRC, and may be tried up to
                // 3 times.
                UpdateStep Step(ModbusCommand c) => new UpdateStep(c.ToString(), 1, 0, null, 1, 0, 1, 1, 0, 700, crc) { maxAttempts = 3 };
                // The setup steps are sent in the order listed, and each one must get an accepted
                // reply from the device before the next is sent.
                foreach (var c in new[] { ModbusCommand.保存波特率, ModbusCommand.设置波特率, ModbusCommand.进入烧录模式, ModbusCommand.发送文件长度, ModbusCommand.发送文件CRC校验值, ModbusCommand.擦除Flash, ModbusCommand.升级长度 })
                {
                    Assert.True(await updater.SendCommandAsync(Step(c).MessageToSend, c.ToString(), Step(c)), c.ToString());
                }
                var data = Step(ModbusCommand.发送升级文件数据);
                // The 700 bytes are cut into 256-byte chunks, giving frames for 256, 256 and 188
                // bytes. All of them are checked against the one data step.
                foreach (byte[] frame in ModbusCreate.SendFileData(1, File.ReadAllBytes(file), 256))
                {
                    Assert.True(await updater.SendCommandAsync(frame, data.Title, data));
                }
                Assert.True(await updater.SendCommandAsync(Step(ModbusCommand.发送文件结束).MessageToSend, "发送文件结束", Step(ModbusCommand.发送文件结束)));
                Assert.True(await updater.SendCommandAsync(Step(ModbusCommand.查询进度).MessageToSend, "查询进度", Step(ModbusCommand.查询进度)));
                // The last step reads the device's progress, and the log must show that its reply
                // was accepted.
                Assert.Contains("步骤: 查询进度, 响应验证成功", Log(form));
            }
        }

        [Fact]
        public void LoopbackDisplayShowsServerLinesAsPeopleAndFramesInTheMessageBox()
        {
            var people = new List<People>();
            // The server, the client and the message display use separate ports or files, so each
            // part of the loopback has its own endpoint.
            var server = new TcpServer(42532);
            server.StartServer();
            var client = new MessageHandler("127.0.0.1", 42532);
            client.StartReceivingMessages();
            // The processor takes lines from the client's queue and adds People entries to the
            // list it is given.
            var processor = new MessageProcessor(client.GetMessageQueue(), people, new DataGridView(), new BindingSource());
            processor.StartProcessingMessages(1);
            string path = Path.GetTempFileName();
            var box = new UcMessageDisplayControl(path);
            box.AddMessage(Hex("01 03 00 1F 00 01 B5 CC"), true);
            // Polls every 100 ms for up to 5 s until the processor adds the first person.
            for (int i = 0; i < 50 && people.Count == 0; i++) Thread.Sleep(100);
            // Everything is stopped in the reverse order of starting before the asserts run.
            box.StopProcessing();
            processor.StopProcessingMessages();
            client.StopReceivingMessages();
            server.StopServer();
            Assert.Equal("Alice", Assert.Single(people).Name);
            Assert.StartsWith("Alice, ", people[0].Message);
            // Bytes added with true are written with the "Data:→ " prefix and joined by dashes.
            Assert.Contains("Data:→ 01-03-00-1F-00-01-B5-CC", File.ReadAllText(path));
        }
    }

    /// <summary>The frames the update steps send and the reply checks in ShinebusUpdater.</summary>
    [Collection("Updater")]
    public class UpdaterFrameTests
    {
        [Fact]
        public void CrcOfModbusFramesAndFiles()
        {
            // The CRC16 bytes come low byte first, and CRCHL gives the same two bytes as hex text.
            Assert.Equal(new byte[] { 0x84, 0x0A }, CheckSum.CRC16(new byte[] { 1, 3, 0, 0, 0, 1 }));
            Assert.Equal(new[] { "84", "0A" }, CRCHelper.CRCHL(new byte[] { 1, 3, 0, 0, 0, 1 }));
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "123456789");
            // CBF43926 is the standard CRC-32 check value for the text "123456789".
            Assert.Equal("CBF43926", CRCHelper.CRC32.GetFileCRC32(file));
        }

        [Fact]
        public void StepFramesCarryRegisterValueLengthAndCrc()
        {
            Assert.Equal("01 06 00 02 00 01 E9 CA", ModbusCreate.GetModbusSend(ModbusCommand.保存波特率, 1, 0, 1, 1, 0, 0, 0).successResponse);
            Assert.Equal("01 06 00 16 00 01 A9 CE", ModbusCreate.GetModbusSend(ModbusCommand.设置波特率, 1, 0, 1, 1, 0, 0, 0).successResponse);
            // The file length 3000 appears in the frame as 0B B8, since 0x0BB8 = 3000.
            Assert.Equal("01 17 02 00 04 00 00 0B B8 92 C8", ModbusCreate.GetModbusSend(ModbusCommand.发送文件长度, 1, 0, 1, 1, 0, 3000, 0).successResponse);
            // The CRC argument 0x12345678 is written high byte first.
            Assert.StartsWith("01 17 03 00 04 12 34 56 78", ModbusCreate.GetModbusSend(ModbusCommand.发送文件CRC校验值, 1, 0, 1, 1, 0, 0, 0x12345678).successResponse);
            Assert.StartsWith("01 03 00 1F 00 01", ModbusCreate.GetModbusSend(ModbusCommand.查询进度, 1, 0, 1, 1, 0, 0, 0).successResponse);
            // 300 bytes cut at 256 give two frames, of 256 and 44 data bytes, and each frame is 9
            // bytes longer than its data.
            List<byte[]> frames = ModbusCreate.SendFileData(1, new byte[300], 256);
            Assert.Equal(new[] { 9 + 256, 9 + 44 }, frames.Select(f => f.Length));
            Assert.Equal(new byte[] { 1, 0x17, 5, 0, 46, 0, 1 }, frames[1].Take(7));
            // Each data frame ends with the CRC16 of all the bytes before it.
            Assert.Equal(CheckSum.CRC16(frames[1].Take(frames[1].Length - 2).ToArray()), frames[1].Skip(frames[1].Length - 2));
        }

        private static async Task<(bool, ShinebusUpdater, UpdateStep, int)> Check(FrmUpdater form, ModbusCommand command, params byte[] reply)
        {
            // The step carries file length 3000 and CRC 0, and may be tried up to 3 times.
            var step = new UpdateStep(command.ToString(), 1, 0, null, 1, 0, 1, 1, 0, 3000, 0) { maxAttempts = 3 };
            int fileLen = 0;
            // Sending always succeeds, and every read returns the same fixed reply. When no reply
            // bytes are given, that reply is an empty array.
            var updater = new ShinebusUpdater(c => Task.FromResult(true), () => Task.FromResult(reply), 256, 0, 3000, 1, 0, 1, true, "", form);
            // The callback records the length the step reports, which is checked for the 升级长度
            // step.
            bool ok = await updater.SendCommandAsync(step.MessageToSend, command.ToString(), step, n => fileLen = n);
            return (ok, updater, step, fileLen);
        }

        [Fact]
        public async Task RepliesAreCheckedByStep()
        {
            using (var form = new FrmUpdater())
            {
                byte[] echo = UpdaterHelpers.StrToHexByte("01 06 00 16 00 01 A9 CE");
                // An exact copy of the step's success response is accepted.
                Assert.True((await Check(form, ModbusCommand.设置波特率, echo)).Item1);
                // Changing one byte of that copy is enough to get it rejected.
                echo[5] = 2;
                Assert.False((await Check(form, ModbusCommand.设置波特率, echo)).Item1);
                // An empty reply is rejected and logs the timeout-or-length message checked at the
                // end.
                Assert.False((await Check(form, ModbusCommand.设置波特率)).Item1);
                // The progress step accepts a reply carrying 100 and rejects one carrying 50.
                Assert.True((await Check(form, ModbusCommand.查询进度, ModbusSlave.WithCrc(new byte[] { 1, 3, 2, 0, 100 }))).Item1);
                Assert.False((await Check(form, ModbusCommand.查询进度, ModbusSlave.WithCrc(new byte[] { 1, 3, 2, 0, 50 }))).Item1);
                var big = await Check(form, ModbusCommand.升级长度, ModbusSlave.WithCrc(new byte[] { 1, 3, 2, 0, 2 }));
                // A 升级长度 reply carrying 2 reports 1024 and sets the step's chunk size to 1024. A
                // reply carrying 0 reports 256.
                Assert.Equal((true, 1024, 1024u), (big.Item1, big.Item4, big.Item3.chunkSize));
                Assert.Equal(256, (await Check(form, ModbusCommand.升级长度, ModbusSlave.WithCrc(new byte[] { 1, 3, 2, 0, 0 }))).Item4);
                Assert.True((await Check(form, ModbusCommand.发送升级文件数据, ModbusSlave.WithCrc(new byte[] { 1, 0x17, 5, 0, 2, 0, 7 }))).Item1);
                Assert.Contains("步骤: 设置波特率, 响应超时或长度不正确", Log(form));
            }
        }

        /// <summary>
        /// A copy of UpdaterTests.Log, since that one is private to the other class.
        /// </summary>
        private static List<string> Log(FrmUpdater form) =>
            ((System.ComponentModel.BindingList<LogEntry>)typeof(FrmUpdater).GetField("logEntries", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).Select(e => e.Message).ToList();
    }
}
