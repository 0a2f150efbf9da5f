/*
 * Runs AutoCal steps against helper processes and a local listener on loopback ports, and checks
 * how a loaded script handles IF blocks. Start launches a helper executable and collects its
 * output lines on a background thread; the tests then assert on frames or requests the helper
 * logged, or on each step's output_value. Every step call goes through Within, which bounds it to
 * 20 s. The tests share static state on UCAutoUpdateVerSec, UITaskProcesser and CommonHelper, so
 * each test creates what it needs and removes its own entries in finally.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using Renrano.CANBasic.UC;
using Renrano.Shinebus.UI;
using Renrano.Shinebus.UI.AutoCal;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using Xunit;
using StatusTask = Renrano.Component.Cls.TaskUtils.StatusTask;

namespace Tests.AutoCal
{
    /// <summary>
    /// AutoCal's CAN, network and start-up server steps, run through CommandProcesser as UITaskProcesser
    /// dispatches them, against the stand-ins on 127.0.0.1 (ports 44420-44429); and the IF rule of a
    /// loaded script.
    /// </summary>
    public class StepKindTests
    {
        public StepKindTests()
        {
            // Renewed for every test because Within cancels this shared source when a step
            // overruns, and a cancelled source cannot be reused.
            UCAutoUpdateVerSec.cancellationTokenSourceMainRead = new CancellationTokenSource();
            // the runner's screen makes these when it opens
            UCAutoUpdateVerSec.messageChannel ??= new MessageChannel<List<VM_AutoUConfigueModel>>(new Subject<List<VM_AutoUConfigueModel>>());
            // The ??= keeps lists that other tests may already have filled; tests add named
            // entries and remove only those entries afterwards.
            UCAutoUpdateVerSec.definitelTuples ??= new List<DefinitelTuple>();
            UCAutoUpdateVerSec.VM_AutoUConfigueModelRealTimes ??= new List<VM_AutoUConfigueModel>();
        }

        /// <summary>
        /// Builds a minimal step: index 1 on CAN1, a 1000 ms interval and one retry, with the
        /// instruction also used as the step name; callers set any further fields they need.
        /// </summary>
        private static VM_AutoUConfigueModel Row(string instruction, string slave, string write = "", string compare = "")
        {
            return new VM_AutoUConfigueModel
            {
                step_index = "1", step_name = instruction, com_port = "CAN1", slave_address = slave, instruction = instruction,
                write_value = write, compare_value = compare, interval_time = "1000", maximum_number_of_retries = "1", NameTable = "测试",
            };
        }

        /// <summary>A stand-in built beside the tests, started with its arguments, its first line read; the rest kept in output.</summary>
        private static Process Start(string exe, string args, List<string> output)
        {
            // Runs the executable from the test output directory under mono; the path is quoted so
            // a directory with spaces stays one argument.
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exe) + "\" " + args)
            { UseShellExecute = false, RedirectStandardOutput = true };
            // The child is started without the LD_PRELOAD value of the test process.
            info.EnvironmentVariables.Remove("LD_PRELOAD");
            var process = Process.Start(info);
            // Start returns only after the helper has written its first line, and that line is not
            // added to output.
            process.StandardOutput.ReadLine();
            // Background thread so it never keeps the test host alive; it ends when the helper
            // closes stdout (ReadLine returns null), and it locks output because the tests read
            // that list while it grows.
            new Thread(() => { string line; while ((line = process.StandardOutput.ReadLine()) != null) lock (output) output.Add(line); }) { IsBackground = true }.Start();
            return process;
        }

        private static void Stop(Process process)
        {
            // The process may already have exited; WaitForExit then caps the wait for it at 5 s.
            if (!process.HasExited)
                process.Kill();
            process.WaitForExit(5000);
        }

        /// <summary>A step bounded to 20 s, so a step that never ends fails the test instead of hanging the run.</summary>
        private static async Task Within(Task step)
        {
            // WhenAny returns the delay task when the step has not finished within 20000 ms.
            if (await Task.WhenAny(step, Task.Delay(20000)) != step)
            {
                // Cancels the shared source before failing; the constructor makes a new one for
                // the next test.
                UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Cancel();
                Assert.Fail("the step did not end within 20 s");
            }
            // Awaiting the finished step again rethrows its exception, so a step that fails with
            // TimeoutException reaches Assert.ThrowsAsync.
            await step;
        }

        [Fact]
        public async Task CanStepsSendTheirFrameAndReadTheFramesTheLinkReceives()
        {
            // Each line is one frame the CAN helper sends: identifier, extended flag, period in ms
            // and eight data bytes.
            string frames = Path.GetTempFileName();
            // a BMS frame, and a serial number in three frames whose first byte numbers them
            File.WriteAllText(frames, "frame 0x18FF50E5 ext every 100 11 22 33 44 55 66 77 88\n"
                + "frame 0x18FE0100 ext every 300 00 53 4E 31 32 33 34 35\nframe 0x18FE0101 ext every 300 01 36 37 38 00 00 00 00\n"
                + "frame 0x18FE0102 ext every 300 02 00 00 00 00 00 00 00\n");
            var output = new List<string>();
            // The environment variable carries the helper's port and is cleared in finally, so no
            // later test inherits it.
            Process bus = Start("CanDevice.exe", "--port 44420 --frames " + frames, output);
            Environment.SetEnvironmentVariable("RENRANO_CAN_PORT", "44420");
            try
            {
                using (var pcan = new UC_PCan())
                {
                    // the control installed a Windows Forms context on this thread that nothing pumps here
                    SynchronizationContext.SetSynchronizationContext(null);
                    // Connect has to succeed before any step is sent, or every step below would
                    // fail for that reason alone.
                    Assert.True(pcan.Connect());
                    // as the runner joins its CAN1-CAN4 links
                    var processer = new CommandProcesser(pcan, pcan, "CAN1");

                    // The write value lists the eight data bytes separated by commas; the helper
                    // logs each frame it receives as "<- id [length] bytes", which the next line
                    // polls for up to 3 s and prints as the failure message.
                    await Within(processer.LongRunningIsWRITE_CANAsync(CancellationToken.None, Row("send_can", "18FF1234", "01,02,03,04,05,06,07,08")));
                    Assert.True(SpinWait.SpinUntil(() => { lock (output) return output.Contains("<- 18FF1234 [8] 01 02 03 04 05 06 07 08"); }, 3000), string.Join("\n", output));

                    // the 16 bits from bit 0 of the BMS frame, Intel order: 0x2211
                    VM_AutoUConfigueModel read = Row("read_can&&equal", "18FF50E5", compare: "(8000,9000)");
                    // Read16 with Intel order, start bit 0 and length 16 takes bytes 11 and 22 as
                    // 0x2211, which is 8721 and lies inside the range (8000,9000).
                    read.data_type = "Read16";
                    read.Communication_format = "Intel";
                    read.startbit = "0";
                    read.bit_length = "16";
                    await Within(processer.LongRunningRead_CAN_equal_Async(CancellationToken.None, read));
                    // output_value starts with the decoded value followed by a comma, so only the
                    // start is checked.
                    Assert.StartsWith("8721,", read.output_value);
                    // With "1" as the compare value, 8721 never matches, so the step ends in
                    // TimeoutException rather than returning.
                    read.compare_value = "1";
                    await Assert.ThrowsAsync<TimeoutException>(() => Within(processer.LongRunningRead_CAN_equal_Async(CancellationToken.None, read)));
                    // no frame of that identifier comes within the step's interval
                    read.slave_address = "18FF50E6";
                    // This is the plain read without a comparison; it still times out, because no
                    // frame with identifier 18FF50E6 is sent.
                    await Assert.ThrowsAsync<TimeoutException>(() => Within(processer.LongRunningRead_CANAsync(CancellationToken.None, read)));

                    VM_AutoUConfigueModel sn = Row("ReadCANSN", "18FE0100");
                    // The serial-number frames repeat every 300 ms; 2000 ms gives the step far
                    // longer than that period to receive all three.
                    sn.interval_time = "2000";
                    await Within(processer.LongRunningRead_CANSNAsync(CancellationToken.None, sn));
                    // The step puts the frames together in the order of their first byte and
                    // yields the whole serial number.
                    Assert.Equal("SN12345678", sn.output_value);
                }
            }
            finally
            {
                // Clean-up runs even after a failed assertion, so the port variable, the helper
                // and the temporary frame file never outlive the test.
                Environment.SetEnvironmentVariable("RENRANO_CAN_PORT", null);
                Stop(bus);
                File.Delete(frames);
            }
        }

        [Fact]
        public async Task NetworkStepsWriteAndCompareOverModbusTcpAndSendTheirCommand()
        {
            string registers = Path.GetTempFileName();
            // Slave 1 holds holding registers 0-5 = 1, 11, 12, 13, 14, 15 and input registers
            // 0x10-0x11 = 2300, 500.
            File.WriteAllText(registers, "slave 1\nholding 0x0000 1 11 12 13 14 15\ninput 0x0010 2300 500\n");
            var output = new List<string>();
            Process device = Start("ModbusDevice.exe", "--registers " + registers + " --tcp 44421", output);
            // A plain TCP listener that accepts the connection of a network command step.
            var instrument = new TcpListener(System.Net.IPAddress.Loopback, 44422);
            instrument.Start();
            try
            {
                // the runner's 网络 port: a processor with no link
                var processer = new CommandProcesser(null, null, null);
                VM_AutoUConfigueModel Tcp(string instruction, string start, string write = "", string compare = "")
                {
                    VM_AutoUConfigueModel row = Row(instruction, "127.0.0.1:44421:1", write, compare);
                    row.start_register = start;
                    // An "&" in the write value separates register values, so "7&8" writes two
                    // registers.
                    row.number_of_registers = write.Contains("&") ? "2" : "1";
                    row.data_type = "u16";
                    row.interval_time = "100";
                    return row;
                }

                // Function 0x06 writes 321 to register 5, which the 0x03 read below gets back.
                Assert.Equal(StatusTask.True, await processer.LongRunningIsTCPNet_Async(CancellationToken.None, Tcp("TCP_0x06", "5", "321")));
                // Function 0x10 writes 7 and 8 into registers 1 and 2, replacing 11 and 12.
                Assert.Equal(StatusTask.True, await processer.LongRunningIsTCPNet_Async(CancellationToken.None, Tcp("TCP_0x10", "1", "7&8")));
                VM_AutoUConfigueModel readBack = Tcp("TCP_0x03&&equal", "5", compare: "321");
                Assert.Equal(StatusTask.True, await processer.LongRunningIsTCPNet_EqualAsync(CancellationToken.None, readBack));
                Assert.Equal("321", readBack.output_value);
                // Input register 16 (0x10) holds 2300, which lies inside (2000,2400).
                Assert.Equal(StatusTask.True, await processer.LongRunningIsTCPNet_EqualAsync(CancellationToken.None, Tcp("TCP_0x04&&equal", "16", compare: "(2000,2400)")));
                // Register 2 now holds the 8 written above, so the condition "not equal to 8"
                // fails and the step returns Cancel.
                Assert.Equal(StatusTask.Cancel, await processer.LongRunningIsTCPNet_disEqualAsync(CancellationToken.None, Tcp("TCP_0x03&&!equal", "2", compare: "8")));
                // The helper logged the 0x10 request: slave 01, function 10, address 0001, count
                // 0002, byte count 04, values 0007 and 0008, then its CRC.
                Assert.Contains("<- 01 10 00 01 00 02 04 00 07 00 08 82 64", output);

                // NetCommand sends write_value as a line; its output is the send's own text
                Task<string> line = Task.Run(() => { using (var client = instrument.AcceptTcpClient()) return new StreamReader(client.GetStream()).ReadLine(); });
                VM_AutoUConfigueModel command = Row("NetCommand&&!equal", "127.0.0.1:44422", ":RUN", "发送成功");
                // The step's output equals its compare text, so the not-equal condition never
                // holds and the step ends in TimeoutException once its line has been sent.
                await Assert.ThrowsAsync<TimeoutException>(() => processer.LongRunningIsSendReadMessageNet_disEqualAsync(CancellationToken.None, command));
                Assert.Equal(":RUN", await line);
            }
            finally
            {
                instrument.Stop();
                Stop(device);
                File.Delete(registers);
            }
        }

        [Fact]
        public async Task ANetCommandToAnInstrumentThatDoesNotAnswerFails()
        {
            // nothing listens on 44424
            VM_AutoUConfigueModel command = Row("NetCommand&&equal", "127.0.0.1:44424", ":RUN", "发送成功");
            // With no listener the send fails, the output never equals the compare text, and the
            // step times out; Within keeps a step that never ends from hanging the test.
            await Assert.ThrowsAsync<TimeoutException>(() => Within(new CommandProcesser(null, null, null).LongRunningIsSendReadMessageNet_EqualAsync(CancellationToken.None, command)));
        }

        [Fact]
        public async Task ADefineRowRunAgainKeepsItsNamesAndValuesTrimmed()
        {
            // a define row listing its names and values with a space after the comma, run twice (as a loop runs it)
            VM_AutoUConfigueModel define = Row("define", "1");
            // Both lists use ", " as separator, so each name and value has to be trimmed to give
            // DefineA and DefineB.
            define.variable_name = "DefineA, DefineB";
            define.write_value = "1, 2";
            try
            {
                var processer = new CommandProcesser(null, null, null);
                for (int run = 0; run < 2; run++)
                    await processer.LongRunningReplaceString_Async(CancellationToken.None, define);
                // Exactly two entries after two runs: the second run must update the existing
                // names and not add duplicates.
                Assert.Equal(new[] { "DefineA=1", "DefineB=2" },
                    UCAutoUpdateVerSec.definitelTuples.Where(o => o.Name.Contains("Define")).Select(o => o.Name + "=" + o.Value));
            }
            finally
            {
                // Removes only the entries this test made, leaving what other tests put in the
                // shared list.
                UCAutoUpdateVerSec.definitelTuples.RemoveAll(o => o.Name.Contains("Define"));
            }
        }

        [Fact]
        public async Task AReadServerStepPollsTheUpgradeTheStartUpStepStartedUntilItsProgressCompares()
        {
            Process server = Start("StartupServer.exe", "--port 44423", new List<string>());
            // HttpServerName gives the base address of the server steps, here the StartupServer
            // helper on 44423.
            UCAutoUpdateVerSec.definitelTuples.Add(new DefinitelTuple { Name = "HttpServerName", Value = "http://127.0.0.1:44423" });
            // the serial number the run's ReadInverterSN row read
            UITaskProcesser.vM_AutoUConfigueModel_ReadInverterSN = new VM_AutoUConfigueModel { output_value = "SN12345678" };
            try
            {
                var processer = new CommandProcesser(null, null, null);
                VM_AutoUConfigueModel progress = Row("read_server&&equal", "1", compare: "100");
                // A 10 ms interval keeps each polling step short.
                progress.interval_time = "10";
                // no upgrade job for the serial number yet
                await Assert.ThrowsAsync<TimeoutException>(() => processer.LongRunningIsSendReadMessageHttp_EqualAsync(CancellationToken.None, progress));
                // Before any upgrade starts, output_value keeps the server's "no upgrade job"
                // reply and the step times out.
                Assert.Contains("no upgrade job", progress.output_value);

                // The write value names the firmware file of the upgrade this step starts for the
                // serial number set above.
                await processer.LongRunningStartUpServerAsync(CancellationToken.None, Row("start_up_server", "1", "fw.bin"));
                await Assert.ThrowsAsync<TimeoutException>(() => processer.LongRunningIsSendReadMessageHttp_EqualAsync(CancellationToken.None, progress));
                // The first poll after the start sees progress 50, which is not 100, so the step
                // times out with that value.
                Assert.Equal("50", progress.output_value);
                // A later call reads 100, equal to the compare value, and returns without
                // throwing.
                await processer.LongRunningIsSendReadMessageHttp_EqualAsync(CancellationToken.None, progress);
                Assert.Equal("100", progress.output_value);
            }
            finally
            {
                // Resets the static serial-number row so later tests do not see this one.
                UITaskProcesser.vM_AutoUConfigueModel_ReadInverterSN = null;
                UCAutoUpdateVerSec.definitelTuples.RemoveAll(o => o.Name == "HttpServerName");
                Stop(server);
            }
        }

        [Fact]
        public async Task AnIfBlockWhoseConditionIsZeroIsLeftOutOfTheLoadedRun()
        {
            // Used as com_port on every row and as the key under which the link is registered in
            // CommonHelper.DicProcess.
            const string port = "逆变器485口";
            // the screen reads the jump sheet of the script it copied here
            Directory.CreateDirectory(UCAutoUpdateVerSec.MessageTempxlsxFileDirection);
            // Copies the template workbook to translate.xlsx, the jump sheet the screen reads when
            // it loads a script.
            File.Copy(Path.Combine("Config", "AutoUpdateVerSecDirectory", "固件升级自动化升级模板(2.0)升级模板.xlsx"), Path.Combine(UCAutoUpdateVerSec.MessageTempxlsxFileDirection, "translate.xlsx"), true);
            string[] columns = { "step_index", "step_name", "com_port", "baud_rate", "slave_address", "instruction", "start_register", "number_of_registers", "data_type", "Communication_format", "variable_name", "variable_mapping_table", "startbit", "bit_length", "write_value", "compare_value", "success_step_index", "failed_jump_step_index", "interval_time", "timeout", "maximum_number_of_retries" };
            var sheet = new DataTable("测试");
            foreach (string column in columns)
                sheet.Columns.Add(column);
            // The first row holds the column captions; the step rows follow it.
            sheet.Rows.Add("工步索引", "工步名称", "COM口", "波特率", "从机地址(ID)", "指令", "寄存器地址", "寄存器个数", "数据类型", "通讯格式", "变量名", "变量映射表",
                "起始位", "位长度", "写入值", "比较值", "成功工步索引", "失败跳转工步索引", "工步间隔(ms)", "超时时间(min)", "最大重试次数(次)");
            // success_step_index and failed_jump_step_index both take next; number_of_registers is
            // 5 only when a start register is given.
            void Step(string index, string instruction, string write, string next, string start = "")
                => sheet.Rows.Add(index, instruction, port, "9600", "1", instruction, start, start == "" ? "" : "5", "Read16", "Motorola", "", "", "", "", write, "", next, next, "100", "", "1");
            Step("1", "print", "前", "next");
            // Steps 2-4 form an IF block with condition 0, and steps 5-7 form one with condition
            // 1.
            Step("2", "IF", "0", "next");
            Step("3", "print", "IF0里", "next");
            Step("4", "ENDIF", "", "next");
            Step("5", "IF", "1", "next");
            Step("6", "print", "IF1里", "next");
            Step("7", "ENDIF", "", "next");
            Step("8", "Counter", "", "next");
            Step("9", "last", "", "-1");
            Step("10", "ReadInverterSN", "", "-1", "6");

            var messages = new List<string>();
            UCAutoUpdateVerSec.ActionShowMessage += messages.Add;
            // TryAdd fails when the port is already registered; only when it succeeds does this
            // test fill in the entry and remove it afterwards.
            bool added = CommonHelper.DicProcess.TryAdd(port, (port, null));
            try
            {
                using (var link = new UC_SerialportControl(port, new Device(), new List<VM_UniformModelMVVMModel>()))
                {
                    // Cleared after constructing the control and again after the processor, since
                    // the control installs a Windows Forms context that nothing pumps on this
                    // thread.
                    SynchronizationContext.SetSynchronizationContext(null);
                    if (added)
                        CommonHelper.DicProcess[port] = (port, link.commandProcesser);
                    var processer = new UITaskProcesser(port, new Dictionary<string, DataTable> { ["测试"] = sheet });
                    SynchronizationContext.SetSynchronizationContext(null);
                    // No message shown means the script loaded without errors.
                    Assert.Empty(messages);
                    // The IF and ENDIF rows are dropped, the IF 0 block is dropped whole, and only
                    // step 6 of the IF 1 block stays.
                    Assert.Equal(new[] { "1", "6", "8", "9", "10" }, processer.modelSettingSource.Select(o => o.step_index));

                    var printed = new List<string>();
                    // Captures the lines the run prints; the lock is needed because the run writes
                    // them while the test reads the list.
                    processer.OutPutMessage = text => { lock (printed) printed.Add(text); };
                    await Within(processer.StartTask());
                    // print steps print their write value, so IF0里 never appearing shows that the
                    // dropped block never ran.
                    Assert.Equal(new[] { "前", "IF1里" }, printed.Where(o => o == "前" || o.StartsWith("IF")));
                    // The run's line for step 8, the Counter step, contains True.
                    Assert.Contains(printed, o => o.Contains(":8,Counter,") && o.Contains(":True,"));
                }
            }
            finally
            {
                UCAutoUpdateVerSec.ActionShowMessage -= messages.Add;
                if (added)
                    CommonHelper.DicProcess.TryRemove(port, out _);
                // The run also includes a ReadInverterSN step, so the shared row is reset for
                // later tests.
                UITaskProcesser.vM_AutoUConfigueModel_ReadInverterSN = null;
            }
        }

        [Fact]
        public void AnIfBlockInsideAnotherEndsAtItsOwnEndif()
        {
            const string port = "逆变器485口";
            Directory.CreateDirectory(UCAutoUpdateVerSec.MessageTempxlsxFileDirection);
            File.Copy(Path.Combine("Config", "AutoUpdateVerSecDirectory", "固件升级自动化升级模板(2.0)升级模板.xlsx"), Path.Combine(UCAutoUpdateVerSec.MessageTempxlsxFileDirection, "translate.xlsx"), true);
            string[] columns = { "step_index", "step_name", "com_port", "baud_rate", "slave_address", "instruction", "start_register", "number_of_registers", "data_type", "Communication_format", "variable_name", "variable_mapping_table", "startbit", "bit_length", "write_value", "compare_value", "success_step_index", "failed_jump_step_index", "interval_time", "timeout", "maximum_number_of_retries" };
            var sheet = new DataTable("测试");
            foreach (string column in columns)
                sheet.Columns.Add(column);
            sheet.Rows.Add("工步索引", "工步名称", "COM口", "波特率", "从机地址(ID)", "指令", "寄存器地址", "寄存器个数", "数据类型", "通讯格式", "变量名", "变量映射表",
                "起始位", "位长度", "写入值", "比较值", "成功工步索引", "失败跳转工步索引", "工步间隔(ms)", "超时时间(min)", "最大重试次数(次)");
            void Step(string index, string instruction, string write, string next, string start = "")
                => sheet.Rows.Add(index, instruction, port, "9600", "1", instruction, start, start == "" ? "" : "5", "Read16", "Motorola", "", "", "", "", write, "", next, next, "100", "", "1");
            // Outer IF 1 spans steps 1-7, and inner IF 0 spans steps 3-5.
            Step("1", "IF", "1", "next");
            Step("2", "print", "外", "next");
            Step("3", "IF", "0", "next");
            Step("4", "print", "IF0里", "next");
            Step("5", "ENDIF", "", "next");
            Step("6", "print", "IF0后", "next");
            Step("7", "ENDIF", "", "next");
            Step("8", "last", "", "-1");
            Step("9", "ReadInverterSN", "", "-1", "6");

            var messages = new List<string>();
            UCAutoUpdateVerSec.ActionShowMessage += messages.Add;
            bool added = CommonHelper.DicProcess.TryAdd(port, (port, null));
            try
            {
                using (var link = new UC_SerialportControl(port, new Device(), new List<VM_UniformModelMVVMModel>()))
                {
                    SynchronizationContext.SetSynchronizationContext(null);
                    if (added)
                        CommonHelper.DicProcess[port] = (port, link.commandProcesser);
                    var processer = new UITaskProcesser(port, new Dictionary<string, DataTable> { ["测试"] = sheet });
                    SynchronizationContext.SetSynchronizationContext(null);
                    Assert.Empty(messages);
                    // the outer block keeps the step after the inner ENDIF
                    Assert.Equal(new[] { "2", "6", "8", "9" }, processer.modelSettingSource.Select(o => o.step_index));
                }
            }
            finally
            {
                UCAutoUpdateVerSec.ActionShowMessage -= messages.Add;
                if (added)
                    CommonHelper.DicProcess.TryRemove(port, out _);
                UITaskProcesser.vM_AutoUConfigueModel_ReadInverterSN = null;
            }
        }
    }
}
