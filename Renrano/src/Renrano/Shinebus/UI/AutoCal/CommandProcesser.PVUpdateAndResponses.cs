/*
 * This part of CommandProcesser runs an update step and reads matched replies from received-data
 * streams. StartUpdatePV stores its arguments in fields that the two polling loops later read. It
 * may build a patch from two semicolon-separated file names, then uses opType to pick a loop and
 * runs it through TaskUtils.ExecuteWithTimeout with a 120-second limit. Each loop waits until the
 * field ok is non-empty and then starts a MainForm record task. CancelUpdate cancels the shared
 * read token source that both loops check. The two read methods buffer matching items in 10 ms
 * windows, keep a running total, and finish when that total reaches the expected count or the
 * timeout passes.
 */
using Renrano.CANBasic.Models;
using Renrano.Component.Cls;
using Renrano.Core;
using Renrano.DuiHelpers;
using Renrano.Shinebus.SerialPortHelper;
using ShineBus;
using ShineBus.Common;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Renrano.Shinebus.UI.AutoCal
{
    public partial class CommandProcesser
    {

        /// <summary>
        /// Checks ok once a second. When ok is non-empty it adjusts the port baud rate, runs the
        /// record task and returns. Otherwise it checks the parameter token and the shared read
        /// token before polling again.
        /// </summary>
        private async Task AutoUpdateFilesFTPSingle1(CancellationToken o)
        {
            while (true)
            {
                if (ok != string.Empty)
                {
                    MainForm Form = ShinebusHelpWin.MajorForm as MainForm;
                    ServerSerialPort portHelper = serialPortHelper;
                    // The baud rate only changes when the configured text parses and differs from
                    // the current rate, e.g. "115200" against a port at 9600. Empty or non-numeric
                    // text leaves the port as it is.
                    if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.baud_rate) && int.TryParse(VM_AutoUConfigueModelParas.baud_rate, out int BaudVersion))
                    {
                        if (portHelper.serialPort.BaudRate != BaudVersion)
                            portHelper.serialPort.BaudRate = BaudVersion;
                    }
                    var temp = Path.Combine(pathSourceString, VM_AutoUConfigueModelParas.write_value);
                    // Enum.Parse throws ArgumentException when pathfile is not a typeFile name,
                    // and that exception leaves this loop. The task is stored in
                    // Task_result_start_up before it is awaited.
                    Task_result_start_up = Form.RecordFileCustomAutoupdateNoSerialPortBaud(path, (typeFile)Enum.Parse(typeof(typeFile), pathfile), VM_AutoUConfigueModelParas.ToCancellationToken.Token, portHelper.serialPort, portHelper);
                    await Task_result_start_up;

                    // A failed record is reported to the caller as an OperationCanceledException
                    // rather than a normal return.
                    if (IsRecordSuccessful is false)
                        throw new OperationCanceledException();
                    await Task.Delay(1000);
                    return;
                }
                await Task.Delay(1000);
                // Tokens are only checked after the one-second wait, so cancellation is noticed
                // within about a second.
                o.ThrowIfCancellationRequested();
                UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
            }
        }

        /// <summary>
        /// Works like AutoUpdateFilesFTPSingle1 but sets no baud rate, calls
        /// RecordFileCustomAutoupdate, and does not check IsRecordSuccessful.
        /// </summary>
        private async Task AutoUpdateFilesFTPSingle(CancellationToken cancellationToken)
        {
            while (true)
            {
                if (ok != string.Empty)
                {
                    MainForm Form = ShinebusHelpWin.MajorForm as MainForm;

                    Task_result_start_up = Form.RecordFileCustomAutoupdate(path, (typeFile)Enum.Parse(typeof(typeFile), pathfile), VM_AutoUConfigueModelParas.ToCancellationToken.Token);
                    await Task_result_start_up;
                    await Task.Delay(1000);
                    return;
                }
                await Task.Delay(1000);
                // This checks both the parameter of this method and the token field stored by
                // StartUpdatePV.
                cancellationToken.ThrowIfCancellationRequested();
                this.cancellationToken.ThrowIfCancellationRequested();
                UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
            }
        }

        //升级

        public async Task<bool> StartUpdatePV(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas, VM_CommandProcesser VM_CommandProcesserParas)
        {

            // GetPatchresult stays false unless the patch callback succeeds or no patch is needed.
            GetPatchresult = false;
            this.cancellationToken = cancellationToken;

            // For write_value "C:\fw\a.bin;b.bin" the directory is "C:\fw", because the text after
            // the last separator is "a.bin;b.bin".
            pathSourceString = Path.GetDirectoryName(VM_AutoUConfigueModelParas.write_value);//目录文件

            this.VM_AutoUConfigueModelParas = VM_AutoUConfigueModelParas;
            this.VM_CommandProcesserParas = VM_CommandProcesserParas;

            // A token read after Cancel is already cancelled, so anything that observes
            // DsSetCancellationToken sees cancellation at once.
            DsSetCancellationTokenSource.Cancel();

            DsSetCancellationToken = DsSetCancellationTokenSource.Token;


            try
            {
                MainForm Form = (ShinebusHelpWin.MajorForm as MainForm);

                if (pathfile == FilePathType.update.ToString() || pathfile == FilePathType.types.ToString())
                {

                    // At least two semicolon-separated names are needed and only the first two are
                    // used. A single name makes no patch, and GetPatchresult stays false.
                    if (VM_AutoUConfigueModelParas.write_value.Split(';').Count() > 1)
                    {
                        // Path.Combine returns a rooted second argument unchanged. With the
                        // example above, path1 is "C:\fw\a.bin" and path2 is "C:\fw\b.bin".
                        var path1 = Path.Combine(pathSourceString, VM_AutoUConfigueModelParas.write_value.Split(';')[0]);
                        var path2 = Path.Combine(pathSourceString, VM_AutoUConfigueModelParas.write_value.Split(';')[1]);
                        // The patch build runs on the thread pool. The error callback shows a
                        // failure message, and the success callback shows a success message and
                        // sets GetPatchresult.
                        await Task.Run(() => Form._UCCodeDifferent.ActionStartButtonsBdDIff([
                (VM_AutoUConfigueModelParas!.write_value.Split(';')[0]), (VM_AutoUConfigueModelParas!.write_value.Split(';')[1])],
    cancellationToken, 1, 1, path1, path2, (err) =>
    {



        UCAutoUpdateVerSec.ActionShowMessage?.Invoke($"操作步骤:生成补丁文件失败,{VM_AutoUConfigueModelParas.write_value}升级失败");



    }, (succeedString, pathSucceed) =>
    {
        UCAutoUpdateVerSec.ActionShowMessage?.Invoke($"操作步骤:生成补丁文件成功");
        GetPatchresult = true;
    }));
                    }


                }
                else
                    GetPatchresult = true;

                if (pathfile == FilePathType.types.ToString())
                {
                    await Task.Run(() => MainForm.GetLangResource());
                    // The types case also loads language resources and passes the form to 指针赋值
                    // with a fixed key.
                    MainForm.指针赋值(Form, "_142DTC治具执行步骤项目对象索引4TpcuProgram汇流升级");
                }

                // The 120-second limit covers the whole loop, including time spent waiting for ok.
                TimeSpan timeout = TimeSpan.FromSeconds(120);

                // Case 2 runs the loop that sets the baud rate, case 3 runs the loop that does
                // not, and case 4 and other values do nothing.
                switch (opType)
                {
                    case 2:
                        try
                        {
                            bool getPasswordSuccessful1 = await
                            TaskUtils.ExecuteWithTimeout(
                                    AutoUpdateFilesFTPSingle1,
                                timeout
                                );
                            // A false result from ExecuteWithTimeout only shows the failure
                            // message. No exception is raised.
                            if (!getPasswordSuccessful1)
                            {
                                UCAutoUpdateVerSec.ActionShowMessage?.Invoke($"操作步骤:异常,{VM_AutoUConfigueModelParas.write_value}升级失败");
                            }
                        }
                        catch (Exception ex)
                        {
                            // Exceptions from either loop are only written to debug output, and no
                            // message is shown.
                            Debug.WriteLine(ex?.ToString() + "升级出错!!!!!!!!!!!!!!!!!!!");

                        }
                        break;
                    case 3:
                        try
                        {
                            bool getPasswordSuccessful2 = await
                            TaskUtils.ExecuteWithTimeout(
                                    AutoUpdateFilesFTPSingle,
                                timeout
                                );
                            if (!getPasswordSuccessful2)
                            {
                                UCAutoUpdateVerSec.ActionShowMessage?.Invoke($"操作步骤:异常,{VM_AutoUConfigueModelParas.write_value}升级失败");
                            }
                        }
                        catch (Exception ex)
                        {
                            Debug.WriteLine(ex?.ToString() + "升级出错!!!!!!!!!!!!!!!!!!!");

                        }
                        break;

                  case 4:
                        //升级
                        break;
                    default:
                        break;
                }

            }
            catch (Exception e)
            {
                // Catches failures from the patch step, resource loading or form lookup, and
                // reports them through ActionShowMessage.
                UCAutoUpdateVerSec.ActionShowMessage?.Invoke($"操作步骤:异常,{VM_AutoUConfigueModelParas.write_value}升级失败");
                Debug.WriteLine($"操作步骤:异常,{e.InnerException}," + "升级出错!!!!!!!!!!!!!!!!!!!");
            }


            // Every path ends here, so the result is false whether or not the update worked.
            // Outcomes reach the caller only through messages and fields.
            return false;
        }

        /// <summary>
        /// Cancels the running automatic update and signals its end.
        /// </summary>
        public async Task CancelUpdate(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            int threadId = Thread.CurrentThread.ManagedThreadId;
            // Cancelling this shared source ends either polling loop at its next one-second check.
            UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Cancel();
            await Task.Delay(1000);
            // ENDAction runs after a one-second pause.
            ENDAction?.Invoke();
            // Every call ends by throwing TaskCanceledException, so callers that await it must
            // catch it.
            throw new TaskCanceledException();
        }

        /// <summary>
        /// Reads the response asynchronous is main received.
        /// </summary>
        /// <param name="expectedResponseLength">Length of the expected response.</param>
        /// <param name="timeout">The timeout.</param>
        /// <param name="sendData">The send data.</param>
        /// <returns>
        ///   System.ValueTuple&lt;System.Boolean, System.Byte[]&gt;.
        /// </returns>
        public async Task<(bool result, byte[] bytes)> ReadResponseAsyncIsMainReceived(int expectedResponseLength, int timeout, string sendData = "")
        {
            // Collects the bytes received for sends whose hex text equals sendData and returns
            // them once the running total is exactly expectedResponseLength long. If the total
            // skips past that length, e.g. expected 8 but chunks of 5 then 6 give 11, it never
            // matches and the read times out.
            List<byte>? combinedBuffer = null;
           
            try
            {
                // The comparison is exact and case-sensitive, so sendData must use the same format
                // as ByteToHexStr with an empty separator.
                var o = ShineBus.SerialPortHelper.ServerSerialPort._dataReceivedSubjectWithModel.Where(item => DuiHelperConvert.ByteToHexStr(item.SerialPortSendModel_SubRecevied.DateBtye, 0, -1, string.Empty) == sendData)
                    .SelectMany(o => o.SubReceviedBytes)
                        .Buffer(TimeSpan.FromMilliseconds(10))
                                  .Scan(new List<byte>(), (acc, b) =>
                                  {
                                      acc.AddRange(b);
                                      return acc;
                                  })
                                  .Where(combinedBuffer => combinedBuffer.Count == expectedResponseLength)
                                  .Timeout(TimeSpan.FromMilliseconds(timeout));

                // When the time limit passes, Timeout raises a TimeoutException, which the catch
                // below turns into a false result.
                combinedBuffer = await o.FirstOrDefaultAsync();

                if (combinedBuffer != null && combinedBuffer.Count == expectedResponseLength)
                {
                    return (true, combinedBuffer.ToArray());
                }
            }
            catch (TimeoutException)
            {

            }
            catch (Exception ex)
            {
                // Other errors are logged, and both catch paths return false with an empty array.
                DuiHelperLog.WriteErrorLog(ex, LogType.Error, 1);
            }
            return (false, Array.Empty<byte>());
        }

        /// <summary>
        /// Reads the response asynchronous 固件升级专用 线圈读取值专用
        /// </summary>
        /// <param name="sendData">The send data.</param>
        /// <param name="fromSlaveAddr">From slave address.</param>
        /// <param name="expectedResponseLength">Length of the expected response.</param>
        /// <param name="timeout">The timeout.</param>
        /// <returns>
        ///   System.ValueTuple&lt;System.Boolean, MessageStatus[]&gt;.
        /// </returns>
        public async Task<(bool result, MessageStatus[] bytes)> FirmWareUpdateReadResponseAsyncBoolean(string sendData, int fromSlaveAddr, int expectedResponseLength, int timeout)
        {
            // Collects MessageStatus items whose upper-cased IdString equals sendData, so sendData
            // has to be upper case to match anything. It finishes when the number of distinct
            // items collected reaches expectedResponseLength.
            List<MessageStatus>? combinedBuffer = null;
            try
            {
                var o = Messages.同步._dataReceivedSubjectWithModel.Where(item => item.IdString.ToUpper().Equals(sendData))
          .Select(o => o)
              .Buffer(TimeSpan.FromMilliseconds(10))
                        .Scan(new List<MessageStatus>(), (acc, b) =>
                        {
                            foreach (var item in b)
                            {
                                acc.Add(item);
                            }
                            return acc;
                        })
                        .Where(combinedBuffer => Enumerable.Distinct(combinedBuffer).ToArray().Length == expectedResponseLength)
                        .Timeout(TimeSpan.FromMilliseconds(timeout));

                combinedBuffer = await o.FirstOrDefaultAsync();
                // The output field gets the accumulated list, repeats included, only when the
                // stream produced a value. On a timeout the exception skips this step, so output
                // keeps its old value.
                output = combinedBuffer?.ToArray();
                if (output is not null)
                {
                    Debug.WriteLine($"确认数据读取{sendData}");
                }

                // The returned array has repeats removed, unlike output.
                return await Task.FromResult(combinedBuffer is null ? (false, Array.Empty<MessageStatus>()) : (true, combinedBuffer.Distinct().ToArray()));
            }
            catch (Exception ex)
            {
                // There is no separate TimeoutException catch here, so an ordinary timeout is also
                // written to the error log.
                DuiHelperLog.WriteErrorLog(ex, LogType.Error, 1);
            }

            return await Task.FromResult((false, Array.Empty<MessageStatus>()));
        }
    }
}
