using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Renrano.Shinebus.UI.AutoCal;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using Xunit;
using StatusTask = Renrano.Component.Cls.TaskUtils.StatusTask;

namespace Tests.AutoCal
{
    /// <summary>The inverter of an AutoCal run: its address (1) at register 0, registers 1-5, its serial number at 6, on /dev/ttyUSB66.</summary>
    public sealed class AutoCalDevice : Tests.Forms.DeviceFixture
    {
        public AutoCalDevice() : base("/dev/ttyUSB66", "slave 1\nholding 0x0000 1 11 12 13 14 15\nholding 0x0006 \"SN12345678\"\n") { }
    }

    /// <summary>
    /// AutoCal's serial steps run as the runner joins them: a link
    /// (UC_SerialportControl) named after its port takes that port's rows of the PM register table,
    /// and its CommandProcesser runs the script rows against the device stand-in.
    /// </summary>
    public class AutoCalJobTests : IClassFixture<AutoCalDevice>
    {
        private readonly AutoCalDevice device;

        public AutoCalJobTests(AutoCalDevice device)
        {
            this.device = device;
        }

        /// <summary>The register table's rows (AutoUpdateModellist.xlsx, sheet 逆变器485口) as the screen reads them.</summary>
        private static List<VM_UniformModelMVVMModel> RegisterTable()
        {
            var rows = new List<VM_UniformModelMVVMModel>
            {
                new VM_UniformModelMVVMModel { Name = "序列号", StartAddress = "6", Count = "5", Type = "Hex", FuncCode = "03", ColCount = "1" },
                new VM_UniformModelMVVMModel { Name = "PM通讯地址", StartAddress = "0", Count = "11", Type = "BitU16", FuncCode = "03", ColCount = "1" },
            };
            rows.AddRange(Enumerable.Range(1, 5).Select(i => new VM_UniformModelMVVMModel { Name = "PM寄存器" + i, StartAddress = i.ToString(), Count = "1", Type = "BitU16", FuncCode = "03", ColCount = "1" }));
            rows.ForEach(o => { o.SecGroupName = "逆变器485口"; o.Ratio = "1"; });
            return rows;
        }

        /// <summary>The scripts' RS485 link over the register table; the Windows Forms context that the control installs on this thread, which nothing pumps here, is taken off again.</summary>
        private static UC_SerialportControl Link(List<VM_UniformModelMVVMModel> rows = null)
        {
            var link = new UC_SerialportControl("PM1:INV到PM1(485)", new Device(), rows ?? RegisterTable());
            SynchronizationContext.SetSynchronizationContext(null);
            link.SetTitle("逆变器485口");
            return link;
        }

        /// <summary>Closes the link's port when the test ends, so the next test's link is the only reader of the pty.</summary>
        private static IDisposable Closing(UC_SerialportControl link)
        {
            return new Closer(() => link.ShinebusDevice.DicServerSerialPort[link.downloader.SerialHelpeName].serialPortHelper.CloseCom());
        }

        private sealed class Closer : IDisposable
        {
            private readonly Action close;
            public Closer(Action close) { this.close = close; }
            public void Dispose() => close();
        }

        private static VM_AutoUConfigueModel Row(string instruction, string start = "", string write = "", string compare = "")
        {
            return new VM_AutoUConfigueModel
            {
                step_index = "1", step_name = instruction, com_port = "逆变器485口", baud_rate = "9600", slave_address = "1",
                instruction = instruction, variable_name = "PM寄存器5", variable_mapping_table = "逆变器485口", start_register = start,
                number_of_registers = "1", data_type = "Read16", write_value = write, compare_value = compare,
                interval_time = "2000", maximum_number_of_retries = "1", NameTable = "测试",
            };
        }

        [Fact]
        public async Task AWrittenRegisterReadsBackAndComparesAgainstTheDevice()
        {
            UCAutoUpdateVerSec.cancellationTokenSourceMainRead = new CancellationTokenSource();
            using (var link = Link())
            using (Closing(link))
            {
                Assert.True(await link.Reconnected(device.Link));
                CommandProcesser processer = link.commandProcesser;

                Assert.Equal(StatusTask.Success, await processer.LongRunningIsSendReadMessage06Async(CancellationToken.None, Row("0x06", "5", "123")));
                // the stand-in prints the frame it took on its own time
                Assert.True(SpinWait.SpinUntil(() => device.Output.Contains("01 06 00 05 00 7B"), 2000), device.Output);

                var readBack = Row("0x03&&equal", compare: "123");
                Assert.Equal(StatusTask.Success, await processer.LongRunningIsSendReadMessage03_EqualAsync(CancellationToken.None, readBack));
                Assert.Contains("123", readBack.OutputString.Split(','));
                Assert.Equal(StatusTask.Failure, await processer.LongRunningIsSendReadMessage03_EqualAsync(CancellationToken.None, Row("0x03&&equal", compare: "(1,100)")));
            }
        }

        [Fact]
        public async Task A0x10StepPassesOnTheAcknowledgementAndFailsOnAnExceptionReply()
        {
            UCAutoUpdateVerSec.cancellationTokenSourceMainRead = new CancellationTokenSource();
            using (var link = Link())
            using (Closing(link))
            {
                Assert.True(await link.Reconnected(device.Link));
                CommandProcesser processer = link.commandProcesser;
                // registers 3 and 4 get the values they hold; the 8-byte acknowledgement passes
                Assert.Equal(StatusTask.Success, await processer.LongRunningIsSendReadMessage10Async(CancellationToken.None, Row("0x10", "3", "13&14")));
                // a read leaves its reply; the stand-in holds no register 200 and answers exception 02
                Assert.Equal(StatusTask.Success, await processer.LongRunningIsSendReadMessage03_EqualAsync(CancellationToken.None, Row("0x03&&equal", compare: "(0,65535)")));
                Assert.Equal(StatusTask.Failure, await processer.LongRunningIsSendReadMessage10Async(CancellationToken.None, Row("0x10", "200", "1")));
                Assert.True(SpinWait.SpinUntil(() => device.Output.Contains("01 90 02"), 2000), device.Output);
            }
        }

        [Fact]
        public async Task AReadCompareChecksTheRegisterItsStepNames()
        {
            UCAutoUpdateVerSec.cancellationTokenSourceMainRead = new CancellationTokenSource();
            using (var link = Link())
            using (Closing(link))
            {
                Assert.True(await link.Reconnected(device.Link));
                // register 2 holds 12; the later rows of the table hold other values
                var named = Row("0x03&&equal", compare: "12");
                named.variable_name = "PM寄存器2";
                Assert.Equal(StatusTask.Success, await link.commandProcesser.LongRunningIsSendReadMessage03_EqualAsync(CancellationToken.None, named));
                named.compare_value = "14";
                Assert.Equal(StatusTask.Failure, await link.commandProcesser.LongRunningIsSendReadMessage03_EqualAsync(CancellationToken.None, named));
            }
        }

        /// <summary>A register of the reply that no table row names (3 here) is passed over: the registers after it are still read.</summary>
        [Fact]
        public async Task ARegisterNoRowNamesDoesNotStopTheRead()
        {
            UCAutoUpdateVerSec.cancellationTokenSourceMainRead = new CancellationTokenSource();
            using (var link = Link(RegisterTable().Where(o => o.Name != "PM寄存器3").ToList()))
            using (Closing(link))
            {
                Assert.True(await link.Reconnected(device.Link));
                // register 4 holds 14
                var named = Row("0x03&&equal", compare: "14");
                named.variable_name = "PM寄存器4";
                Assert.Equal(StatusTask.Success, await link.commandProcesser.LongRunningIsSendReadMessage03_EqualAsync(CancellationToken.None, named));
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public async Task AFirmwareStepPassesOnlyWhenTheRecordReportsSuccess(bool accepted)
        {
            UCAutoUpdateVerSec.cancellationTokenSourceMainRead = new CancellationTokenSource();
            var recorder = Renrano.Shinebus.UI.EEPROMAnalysis.UC_AutoProcess.RecordFileUseSerialPort;
            // the main window's recorder reports "MCU烧录成功" through the runner's status route only for an accepted image
            Renrano.Shinebus.UI.EEPROMAnalysis.UC_AutoProcess.RecordFileUseSerialPort = (path, token, port, helper) =>
            {
                if (accepted)
                    UCAutoUpdateVerSec.IsRecordSuccessfulAction?.Invoke(true);
                return Task.CompletedTask;
            };
            try
            {
                using (var link = new UC_SerialportControl("逆变器485口", new Device(), RegisterTable()))
                {
                    SynchronizationContext.SetSynchronizationContext(null);
                    Task step = link.commandProcesser.LongRunningIs_start_up_SuccessfulAsync(CancellationToken.None, Row("start_up", write: "fw.bin"));
                    if (accepted)
                        await step;
                    else
                        await Assert.ThrowsAsync<OperationCanceledException>(() => step);
                }
            }
            finally
            {
                Renrano.Shinebus.UI.EEPROMAnalysis.UC_AutoProcess.RecordFileUseSerialPort = recorder;
            }
        }

        [Fact]
        public async Task TheStartUpServerStepSendsTheSerialNumberTheReadStepRead()
        {
            UCAutoUpdateVerSec.cancellationTokenSourceMainRead = new CancellationTokenSource();
            var server = new HttpListener();
            server.Prefixes.Add("http://127.0.0.1:43310/");
            server.Start();
            var request = Task.Run(() =>
            {
                var context = server.GetContext();
                byte[] body = Encoding.UTF8.GetBytes("{\"result\":\"1\",\"msg\":\"started\"}");
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
                return context.Request.Url.Query;
            });
            // the script's define sheet names the server
            UCAutoUpdateVerSec.definitelTuples = new List<DefinitelTuple> { new DefinitelTuple { Name = "HttpServerName", Value = "http://127.0.0.1:43310" } };
            try
            {
                using (var link = Link())
                using (Closing(link))
                {
                    Assert.True(await link.Reconnected(device.Link));
                    var readSN = Row("ReadInverterSN", start: "6");
                    readSN.number_of_registers = "5";
                    // as the loader joins them: the row to the register it reads, and the run's SN row
                    link.commandProcesser.lstElectricInformationModel.First(q => q.StartAddress == readSN.start_register).vM_AutoUConfigueModel = readSN;
                    UITaskProcesser.vM_AutoUConfigueModel_ReadInverterSN = readSN;

                    await link.commandProcesser.LongRunningIsSendReadSNAsync(CancellationToken.None, readSN);
                    await link.commandProcesser.LongRunningStartUpServerAsync(CancellationToken.None, Row("start_up_server", write: "fw.bin"));
                    Assert.Contains("deviceSn=SN12345678&", await request);
                }
            }
            finally
            {
                server.Close();
                UITaskProcesser.vM_AutoUConfigueModel_ReadInverterSN = null;
                UCAutoUpdateVerSec.definitelTuples.Clear();
            }
        }

        [Fact]
        public async Task AReadOfADeviceThatDoesNotAnswerFailsAfterItsInterval()
        {
            UCAutoUpdateVerSec.cancellationTokenSourceMainRead = new CancellationTokenSource();
            using (var link = Link())
            using (Closing(link))
            {
                Assert.True(await link.Reconnected(device.Link));
                // the stand-in is slave 1: slave 2 gets no reply
                var row = Row("0x03&&equal", compare: "15");
                row.slave_address = "2";
                row.interval_time = "500";
                Assert.Equal(StatusTask.Failure, await link.commandProcesser.LongRunningIsSendReadMessage03_EqualAsync(CancellationToken.None, row));
                Assert.True(SpinWait.SpinUntil(() => device.Output.Contains("slave 2 is not mine"), 2000), device.Output);
            }
        }
    }
}
