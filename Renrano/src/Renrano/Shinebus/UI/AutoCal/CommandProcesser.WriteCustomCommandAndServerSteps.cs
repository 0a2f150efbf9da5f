/*
 * Runs automated test steps over a shared serial link and an HTTP endpoint: reading Modbus
 * registers for a model code or serial number, sending comma-separated hex commands raw or with a
 * Modbus CRC, checking read values against compare lists, and asking a server to start a device
 * upgrade. The serial read, custom-command and SN steps share one loop: set the baud rate if
 * given, open the port, drain buffered input, notify the step, send, wait, and on success store
 * output_value and result and break. When maximum_number_of_retries holds any text the loop makes
 * one pass and then throws TimeoutException; with it empty the loop repeats until success or until
 * the caller's token or UCAutoUpdateVerSec.cancellationTokenSourceMainRead is cancelled. The
 * polling Wait…Async helpers run on a pool task, read the instance's VM_AutoUConfigueModelParas
 * and VM_AutoUConfigueModelSerialPortParas members rather than the caller's step, and write their
 * result back onto them.
 */
using Renrano.Component.Cls;
using Renrano.CANBasic.Models;
using Renrano.DuiHelpers;
using Renrano.Shinebus.Common;
using Renrano.Shinebus.Helper;
using Renrano.Shinebus.Model;
using Renrano.Shinebus.UI.AutoCal;
using Newtonsoft.Json;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using static Renrano.Component.Cls.TaskUtils;

namespace Renrano.Shinebus.UI.AutoCal
{
    public partial class CommandProcesser
    {
        /// <summary>
        /// Modbus读取SetMessageCode指令: 0x06 
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <param name="VM_AutoUConfigueModelParas"></param>
        /// <returns></returns>
        public async Task<StatusTask> LongRunningIsSendReadMessage06Async(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            // Hands the Modbus read and its retries to equal with function code 0x06. The lambda
            // gets the compare list and the value read and returns false when that value falls
            // inside any "(min,max)" range or equals any listed number, and true otherwise; the
            // null last argument leaves equal's other checker unset.
            StatusTask tcs = await equal(VM_AutoUConfigueModelParas, cancellationToken, 0x06, (list_compare_value, result, itemValue) =>
            {
                var hasMatched = true;
                // A numeric reading is tested against each list item as a number. Example:
                // itemValue "3.5" with list ["(1,5)", "7"] falls in 1..5, so the lambda returns
                // false; itemValue "6" matches neither item and gives true.
                if (double.TryParse(itemValue, out double gValue))
                {
                    foreach (var item in list_compare_value)
                    {
                        if (item.Contains("(") && item.Contains(")") && item.Contains(","))
                        {
                            string[] rangeParts = item.Trim('(', ')').Split(',');
                            double minValue = Convert.ToDouble(rangeParts[0]);
                            double maxValue = Convert.ToDouble(rangeParts[1]);

                            if (gValue >= minValue && gValue <= maxValue)
                            {
                                hasMatched = false;
                                break;
                            }
                        }
                        else
                        {
                            // Plain items use exact floating-point equality, so "5" and "5.0" both
                            // match a reading of 5, but 4.9999 does not.
                            double doubleValue = Convert.ToDouble(item);
                            if (gValue == doubleValue)
                            {
                                hasMatched = false;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // A non-numeric reading gives false when it appears verbatim in the list, and
                    // also when it is null or empty, so an absent reading never yields true.
                    if (list_compare_value.Contains(itemValue) || string.IsNullOrEmpty(itemValue))
                    {
                        hasMatched = false;
                    }
                }
                return hasMatched;
            }, null);
            return tcs;
        }

        /// <summary>
        /// 读取Model  Message10::3028来确认是DTP 还是UMS
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <param name="VM_AutoUConfigueModelParas"></param>
        /// <returns></returns>
        public async Task LongRunningIsSendReadModelAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            // The port's baud rate changes only when baud_rate parses as an int and differs from
            // the current rate; empty or non-numeric text leaves the port as it is.
            if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.baud_rate) && int.TryParse(VM_AutoUConfigueModelParas.baud_rate, out int int_baud_rate))
            {
                if (shinebusDevice.DicServerSerialPort[Downloader.SerialHelpeName].serialPortHelper.serialPort.BaudRate != int_baud_rate)
                {
                    shinebusDevice.DicServerSerialPort[Downloader.SerialHelpeName].serialPortHelper.serialPort.BaudRate = int_baud_rate;//设置波特率 
                }
            }
            // isLongTerm starts true so the loop runs at least once; it turns false below only for
            // steps that set maximum_number_of_retries.
            bool isLongTerm = true;
            while (isLongTerm)///循环
            {
                ////判定这个token是否已经被要求取消。如果取消的话，就会抛出异常
                cancellationToken.ThrowIfCancellationRequested();
                // Both tokens are checked at the top of every pass. An OperationCanceledException
                // swallowed by the catch below therefore still ends the loop here on the next
                // pass, unless the single-pass TimeoutException is thrown first.
                UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                // Unlike the custom-command steps, this step calls openSerial on every pass
                // without checking IsOpen.
                shinebusDevice.DicServerSerialPort[Downloader.SerialHelpeName].serialPortHelper.openSerial();
                // Drains whatever is already buffered, so stale bytes from an earlier step are not
                // taken as this step's reply.
                while ((shinebusDevice.DicServerSerialPort[Downloader.SerialHelpeName].getCount()) > 0)
                    shinebusDevice.DicServerSerialPort[Downloader.SerialHelpeName].Clear();

                // Any text in maximum_number_of_retries, whatever its numeric value, makes this a
                // single pass that ends in TimeoutException when no model is read.
                if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.maximum_number_of_retries))
                    isLongTerm = false; //超时后不循环
                VM_AutoUConfigueModel vm = VM_AutoUConfigueModelParas;
                NotifiedMessageShowStep(vm);
                // Sends function 0x03 for four registers from start_register. If start_register
                // doesn't parse, the else branch throws only when the main token is already
                // cancelled; otherwise nothing is sent and item_start_register stays 0.
                if (ushort.TryParse(VM_AutoUConfigueModelParas.start_register, out ushort item_start_register))
                    Downloader.ReadArrayRegisterData(0x3, vm.slave_address, item_start_register, "PM", 4, null, vM_UniformModelMVVMModel1Model);
                else UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();

                try
                {
                    // The list is emptied before the wait, so the count check below only sees
                    // values that arrive after this point.
                    vM_UniformModelMVVMModel1Model.ReturnUshorListValue.Clear();
                    // Waits up to interval_time ms for ReturnUshorListValue to change. int.Parse
                    // throws FormatException on empty or non-numeric interval_time, and the catch
                    // below does not take that exception.
                    var propertyChanged = await TaskUtils.HasPropertyChangedWithinTwoSecondsAsync(vM_UniformModelMVVMModel1Model,
                                                                "ReturnUshorListValue", TimeSpan.FromMilliseconds(int.Parse(VM_AutoUConfigueModelParas.interval_time)));
                    // Success depends only on the count, not on propertyChanged: exactly four
                    // words must be present.
                    if (vM_UniformModelMVVMModel1Model.ReturnUshorListValue.Count == 4)
                    {
                        string finalValue = string.Empty;
                        // Start register 118 decodes with GetModelSBDTPUM from the first three
                        // words, with the fourth passed separately. Any other start register
                        // decodes only words 0 and 1 with GetModelABDTPUMS.
                        if (item_start_register == 118)
                        {
                            string stringsSBDTPUM = ModelSettingHelper.GetModelSBDTPUM(new ushort[] { vM_UniformModelMVVMModel1Model.ReturnUshorListValue[0], vM_UniformModelMVVMModel1Model.ReturnUshorListValue[1], vM_UniformModelMVVMModel1Model.ReturnUshorListValue[2] },
                                vM_UniformModelMVVMModel1Model.ReturnUshorListValue[3]);
                            finalValue = stringsSBDTPUM;
                        }
                        else
                        {
                            string stringsABDTPUMS = ModelSettingHelper.GetModelABDTPUMS(new ushort[] { vM_UniformModelMVVMModel1Model.ReturnUshorListValue[0], vM_UniformModelMVVMModel1Model.ReturnUshorListValue[1] });
                            finalValue = stringsABDTPUMS;
                        }
                        // The decoded text goes to output_value and the step takes
                        // this.StepResult; break then leaves the loop without a TimeoutException.
                        vm.output_value = finalValue;
                        VM_AutoUConfigueModelParas.result = this.StepResult;
                        break;
                    }
                }
                catch (OperationCanceledException)
                {
                }
                // Reached after every pass that did not break. In single-pass mode this turns a
                // missing or short reply into TimeoutException.
                if (!isLongTerm)
                {
                    throw new TimeoutException();
                }
            }
        }
        /// <summary>
        /// 将逗号分隔的16进制字符串转换为字节数组(需要取消逗号)
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        private byte[] ConvertCommaSeparatedStringToBytes(string input)
        {
            // Null, empty or whitespace-only input returns null rather than an empty array.
            if (string.IsNullOrWhiteSpace(input))
            {
                return null;
            }
            // 分割字符串为单个的16进制表示
            var hexValues = input.Split(',');
            var bytesList = new List<byte>();

            // Example: "01,03, 0A" splits into "01", "03" and " 0A"; trimming and parsing each in
            // base 16 gives {0x01, 0x03, 0x0A}.
            foreach (var hex in hexValues)
            {
                // 去除可能存在的多余空白
                var trimmed = hex.Trim();
                // Each token must be one hex byte. Text that isn't hex throws FormatException and
                // values above FF throw OverflowException; the callers' catch takes only
                // OperationCanceledException, so either exception ends the step.
                bytesList.Add(Convert.ToByte(trimmed, 16));  // 使用基数16解析
            }

            return bytesList.ToArray();
        }

        /// <summary>
        /// 发送Serial 自定义写内容
        /// 获取到的数据
        /// </summary>
        /// <param name="expectedResponseLength"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public Task<(bool Success, byte[] Response)> WaitForResponseSetAsync(int expectedResponseLength, int timeout)
        {
            // The poll runs on a pool task so the blocking Thread.Sleep below doesn't hold the
            // caller. Cancelling the main token throws inside the task, and the exception surfaces
            // when the task is awaited.
            return Task.Factory.StartNew(() =>
            {
                var timer = Stopwatch.StartNew();
                // The timeout is checked before each read. With the 100 ms sleep, a 1000 ms
                // timeout allows about ten reads.
                while (timer.ElapsedMilliseconds < timeout)
                {
                    UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                    // ReadBuffer hands back what the device has received. A chunk shorter than
                    // expectedResponseLength is passed over, and the loop polls again.
                    if (shinebusDevice.DicServerSerialPort[Downloader.SerialHelpeName].ReadBuffer(out byte[] head))
                    {
                        if (head.Length >= expectedResponseLength)
                        {
                            // 自定义结果数据判定
                            msg_read_model msg_Read_Model = new msg_read_model();
                            // 结果数据
                            switch (VM_AutoUConfigueModelParas.custom_output_data_type)
                            {
                                // custom_output_data_type comes from the instance member
                                // VM_AutoUConfigueModelParas. "ushort[]" and "uint[]" fill the
                                // converted properties, and any other text falls back to the raw
                                // bytes.
                                case "byte[]":
                                    msg_Read_Model.CodeTPByteArrayValue = head;
                                    break;
                                case "ushort[]":
                                    msg_Read_Model.CodeTPUshortArrayValue = Renrano.Shinebus.Common.StringEx.ByteArrayToUshortArray(head);
                                    break;
                                case "uint[]":
                                    msg_Read_Model.CodeTPUintByteValue = Renrano.Shinebus.Common.StringEx.ByteArrayToUintLittleEndian(head);
                                    break;
                                default:
                                    msg_Read_Model.CodeTPByteArrayValue = head;
                                    break;
                            }

                            // The returned bytes always come from CodeTPByteArrayValue, which only
                            // the "byte[]" and default branches set here. They are also stored on
                            // VM_AutoUConfigueModelSerialPortParas.read_value.
                            dynamic var = msg_Read_Model;
                            VM_AutoUConfigueModelSerialPortParas.read_value = var.CodeTPByteArrayValue;

                            timer.Stop();
                            return (true, VM_AutoUConfigueModelSerialPortParas.read_value);
                        }
                    }
                    // Sleeps 100 ms between reads; this blocks the pool thread, not the caller.
                    Thread.Sleep(100); // 避免过度消耗CPU资源
                }
                timer.Stop();
                // On timeout the task returns false with the single byte 0x02 rather than null, so
                // callers test Success before using Response.
                return (false, new byte[] { 0x02 }); // 超时或错误
            });
        }


        /// <summary>
        /// Serial 自定义写内容
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <param name="VM_AutoUConfigueModelParas"></param>
        /// <returns></returns>
        public async Task LongRunningSendCustomCommandSerialAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            // Same baud-rate rule as the model read: it is applied only when the text parses and
            // differs from the current rate.
            if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.baud_rate) && int.TryParse(VM_AutoUConfigueModelParas.baud_rate, out int int_baud_rate))
            {
                if (shinebusDevice.DicServerSerialPort[Downloader.SerialHelpeName].serialPortHelper.serialPort.BaudRate != int_baud_rate)
                {
                    shinebusDevice.DicServerSerialPort[Downloader.SerialHelpeName].serialPortHelper.serialPort.BaudRate = int_baud_rate;//设置波特率 
                }
            }

            bool isLongTerm = true;
            while (isLongTerm)///循环
            {
                ////判定这个token是否已经被要求取消。如果取消的话，就会抛出异常
                cancellationToken.ThrowIfCancellationRequested();
                // Unlike the model read, this step reopens the port only when IsOpen is false.
                UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                // 检查serialPort是否关闭
                if (!shinebusDevice.DicServerSerialPort[Downloader.SerialHelpeName].serialPortHelper.serialPort.IsOpen)
                {
                    shinebusDevice.DicServerSerialPort[Downloader.SerialHelpeName].serialPortHelper.openSerial();
                }
                // Same drain as the model read, so the response wait below starts from an empty
                // buffer.
                while ((shinebusDevice.DicServerSerialPort[Downloader.SerialHelpeName].getCount()) > 0)
                    shinebusDevice.DicServerSerialPort[Downloader.SerialHelpeName].Clear();
                if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.maximum_number_of_retries))
                    isLongTerm = false; //超时后不循环
                VM_AutoUConfigueModel vm = VM_AutoUConfigueModelParas;
                NotifiedMessageShowStep(vm);
                // DataModel must be an AutoUConfigueModel. The as cast gives null for any other
                // type, and the next line then throws NullReferenceException.
                AutoUConfigueModel dataModelVM = VM_AutoUConfigueModelParas.DataModel as AutoUConfigueModel;
                dataModelVM.output_value = string.Empty;
                // A fresh VM_UniformModelMVVMModel replaces the shared field on each pass. This
                // step reads its reply straight from the port, not through that model.
                vM_UniformModelMVVMModel1Model = new VM_UniformModelMVVMModel();
                UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                try
                {
                    // With no write_value nothing is sent and the pass ends without success; the
                    // loop then either repeats or throws TimeoutException.
                    if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.write_value))
                    {
                        string input = VM_AutoUConfigueModelParas.write_value;
                        // write_value holds comma-separated hex bytes, which are sent as they are
                        // with no checksum added, unlike the Modbus variant below.
                        byte[] result = ConvertCommaSeparatedStringToBytes(input);
                        List<byte> sendByte = result.ToList<byte>();
                        Downloader.SendCustomDataMethod(Downloader.SerialHelpeName,
                            sendByte.ToArray(), true, true, VM_AutoUConfigueModelParas);
                        // bit_length is the minimum reply length in bytes, and the wait is fixed
                        // at 1000 ms. The sent bytes go along as one hex string with no
                        // separators, and ReceiveModbusOfModelData gets it together with each
                        // reply chunk.
                        var response = await WaitFoCustomResponseAsync(VM_AutoUConfigueModelParas.bit_length.ToInt(), 1000, DuiHelperConvert.ByteToHexStr(sendByte.ToArray(), 0, -1, ""));
                        if (response.Success)
                        {
                            // Output and StepResult are stored before the comparison. A reply that
                            // fails compare_value therefore still leaves its value and result on
                            // the step while the loop retries.
                            string finalValue = response.Response.ToHexString();
                            vm.output_value = finalValue;
                            dataModelVM.result = this.StepResult;
                            if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.compare_value))
                            {
                                // This is an exact, case-sensitive string match against the
                                // ToHexString rendering of the reply, so compare_value must be
                                // written in that same format.
                                if (VM_AutoUConfigueModelParas.compare_value.Equals(finalValue))
                                {
                                    break;//写成功
                                }
                            }
                            else
                                break;
                        }
                        else
                        {
                            // A timed-out wait only sets this failure text; the loop then decides
                            // between retrying and throwing TimeoutException.
                            vm.output_value = "读取失败!";
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                }
                if (!isLongTerm)
                {
                    throw new TimeoutException();
                }
            }
        }

        /// <summary>
        /// Polls like WaitForResponseSetAsync. Every chunk read, even one too short to accept, is
        /// passed with sendData to ReceiveModbusOfModelData as comma-separated hex before the
        /// length check.
        /// </summary>
        public Task<(bool Success, byte[] Response)> WaitFoCustomResponseAsync(int expectedResponseLength, int timeout, string sendData)
        {
            return Task.Factory.StartNew(() =>
            {
                var timer = Stopwatch.StartNew();
                while (timer.ElapsedMilliseconds < timeout)
                {
                    UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                    if (shinebusDevice.DicServerSerialPort[Downloader.SerialHelpeName].ReadBuffer(out byte[] head))
                    {
                        ReceiveModbusOfModelData(VM_AutoUConfigueModelSerialPortParas, sendData, DuiHelperConvert.ByteToHexStr(head, 0, -1, ","));
                        if (head.Length >= expectedResponseLength)
                        {
                            // 自定义结果数据判定
                            msg_read_model msg_Read_Model = new msg_read_model();
                            switch (VM_AutoUConfigueModelParas.custom_output_data_type)
                            {
                                case "byte[]":
                                    msg_Read_Model.CodeTPByteArrayValue = head;
                                    break;
                                case "ushort[]":
                                    msg_Read_Model.CodeTPUshortArrayValue = Renrano.Shinebus.Common.StringEx.ByteArrayToUshortArray(head);
                                    break;
                                case "uint[]":
                                    msg_Read_Model.CodeTPUintByteValue = Renrano.Shinebus.Common.StringEx.ByteArrayToUintLittleEndian(head);
                                    break;
                                default:
                                    msg_Read_Model.CodeTPByteArrayValue = head;
                                    break;
                            }

                            dynamic var = msg_Read_Model;
                            // As in the other waits, the result is taken from CodeTPByteArrayValue
                            // whatever custom_output_data_type says, and is also kept on
                            // read_value.
                            VM_AutoUConfigueModelSerialPortParas.read_value = var.CodeTPByteArrayValue;
                            timer.Stop();
                            return (true, VM_AutoUConfigueModelSerialPortParas.read_value);
                        }
                    }
                    Thread.Sleep(100); // 避免过度消耗CPU资源
                }
                timer.Stop();
                // A timeout returns (false, {0x02}), the same as the other byte-returning waits.
                return (false, new byte[] { 0x02 }); // 超时或错误
            });
        }

        /// <summary>
        /// Serial 自定义写内容
        /// </summary>
        /// <param name="expectedResponseLength"></param>
        /// <param name="timeout"></param>
        /// <param name="sendData"></param>
        /// <returns></returns>
        public Task<(bool Success, string[] Response)> WaitFoCustomResponseSNCANAsync(int expectedResponseLength, int timeout, string sendData)
        {
            // Polls the serial link like WaitFoCustomResponseAsync, including passing each chunk
            // to ReceiveModbusOfModelData, but returns text instead of bytes.
            return Task.Factory.StartNew(() =>
            {
                var timer = Stopwatch.StartNew();
                while (timer.ElapsedMilliseconds < timeout)
                {
                    UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();

                    if (shinebusDevice.DicServerSerialPort[Downloader.SerialHelpeName].ReadBuffer(out byte[] head))
                    {
                        ReceiveModbusOfModelData(VM_AutoUConfigueModelSerialPortParas, sendData, DuiHelperConvert.ByteToHexStr(head, 0, -1, ","));
                        if (head.Length >= expectedResponseLength)
                        {
                            // 自定义结果数据判定
                            msg_read_model msg_Read_Model = new msg_read_model();
                            switch (VM_AutoUConfigueModelParas.custom_output_data_type)
                            {
                                case "byte[]":
                                    msg_Read_Model.CodeTPByteArrayValue = head;
                                    break;
                                case "ushort[]":
                                    msg_Read_Model.CodeTPUshortArrayValue = Renrano.Shinebus.Common.StringEx.ByteArrayToUshortArray(head);
                                    break;
                                case "uint[]":
                                    msg_Read_Model.CodeTPUintByteValue = Renrano.Shinebus.Common.StringEx.ByteArrayToUintLittleEndian(head);
                                    break;
                                default:
                                    msg_Read_Model.CodeTPByteArrayValue = head;
                                    break;
                            }

                            dynamic var = msg_Read_Model;
                            VM_AutoUConfigueModelSerialPortParas.read_value = var.CodeTPByteArrayValue;

                            // The text comes from CodeTPUshortArrayValue, which only the
                            // "ushort[]" branch sets here. Each word becomes four uppercase hex
                            // digits, so words {0x0012, 0x00AB} give "001200AB", returned as a
                            // one-element array.
                            var value = msg_Read_Model.CodeTPUshortArrayValue;
                            var valueStr = string.Concat(value.Select(u => u.ToString("X4")));
                            timer.Stop();
                            return (true, new string[] { valueStr });
                        }
                    }
                    Thread.Sleep(100); // 避免过度消耗CPU资源
                }
                timer.Stop();
                // A timeout returns the single string "0x02", not an empty array.
                return (false, new string[] { "0x02" }); // 超时或错误
            });
        }
        /// <summary>
        /// Serial 自定义写内容
        /// </summary>
        /// <param name="expectedResponseLength"></param>
        /// <param name="timeout"></param>
        /// <param name="sendData"></param>
        /// <returns></returns>
        public Task<(bool Success, CANBasic.Models.MessageStatus[] Response)> WaitFoCustomResponseCANAsync(int expectedResponseLength, int timeout, string sendData)
        {
            // Waits up to timeout ms for expectedResponseLength frames that the CAN link receives
            // with the identifier the step names ("18FF50E5H"), as the frame waits of
            // CommandProcesser.SerialFrameReceive do; an empty array when they don't come.
            uint id = Convert.ToUInt32(sendData.TrimEnd('H'), 16);
            // Take ends the sequence after expectedResponseLength matching frames, and ToArray
            // emits them as one array, so Timeout bounds the whole collection. A TimeoutException
            // becomes (false, empty), and cancelling the main token cancels the returned task.
            // Frames with other IDs are ignored, and an expectedResponseLength of 0 succeeds at
            // once with an empty array.
            return uC_PCan.subjectPcanUpdateMessageMessageStatus.Where(o => o.ID == id).Take(expectedResponseLength).ToArray()
                .Timeout(TimeSpan.FromMilliseconds(timeout))
                .Select(frames => (true, frames))
                .Catch<(bool, CANBasic.Models.MessageStatus[]), TimeoutException>(_ => Observable.Return((false, new CANBasic.Models.MessageStatus[] { }))) // 超时或错误
                .ToTask(UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token);
        }


        /// <summary>
        /// 从ModBus-Rtu通信的响应里面获取标准化的Response
        /// </summary>
        /// <param name="expectedResponseLength"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public Task<(bool Success, byte[] Response)> WaitForModbusResponseAsync(int expectedResponseLength, int timeout)
        {
            // Unlike the custom waits, a chunk is accepted only when it is long enough and also
            // matches the write_value on VM_AutoUConfigueModelSerialPortParas.
            return Task.Factory.StartNew(() =>
            {
                var timer = Stopwatch.StartNew();
                while (timer.ElapsedMilliseconds < timeout)
                {
                    UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                    if (shinebusDevice.DicServerSerialPort[Downloader.SerialHelpeName].ReadBuffer(out byte[] head))
                    {
                        // head1 is the same array as head. It is accepted when ToHexString of the
                        // instance member's write_value equals the text that ByteToHexStr(head1,
                        // 0, 11, ",") builds from the reply. The check is against that member, not
                        // against the step the caller passed.
                        byte[] head1 = head;
                        // 接收数据与发送数据byte[]对比
                        if (head1.Length >= expectedResponseLength && VM_AutoUConfigueModelSerialPortParas.write_value.ToHexString() == DuiHelperConvert.ByteToHexStr(head1, 0, 11, ","))
                        {
                            // 自定义结果数据判定
                            msg_read_model msg_Read_Model = new msg_read_model();
                            switch (VM_AutoUConfigueModelParas.custom_output_data_type)
                            {
                                case "byte[]":
                                    msg_Read_Model.CodeTPByteArrayValue = head;
                                    break;
                                case "ushort[]":
                                    msg_Read_Model.CodeTPUshortArrayValue = Renrano.Shinebus.Common.StringEx.ByteArrayToUshortArray(head);
                                    break;
                                case "uint[]":
                                    msg_Read_Model.CodeTPUintByteValue = Renrano.Shinebus.Common.StringEx.ByteArrayToUintLittleEndian(head);
                                    break;
                                default:
                                    msg_Read_Model.CodeTPByteArrayValue = head;
                                    break;
                            }

                            dynamic var = msg_Read_Model;
                            VM_AutoUConfigueModelSerialPortParas.read_value = var.CodeTPByteArrayValue;

                            // When Downloader.SendModbusDataEndPas is set, it is cast to
                            // VM_AutoUConfigueModel, and any other type throws
                            // InvalidCastException. Its output_value then receives the hex of the
                            // accepted reply.
                            if (Downloader.SendModbusDataEndPas != null)
                            {
                                ((VM_AutoUConfigueModel)(Downloader.SendModbusDataEndPas)).output_value = DuiHelperConvert.BytesToHexString(VM_AutoUConfigueModelSerialPortParas.read_value);
                            }
                            timer.Stop();
                            return (true, VM_AutoUConfigueModelSerialPortParas.read_value);
                        }
                    }
                    Thread.Sleep(100); // 避免过度消耗CPU资源
                }
                timer.Stop();
                // A timeout returns (false, {0x02}), the same as the custom waits.
                return (false, new byte[] { 0x02 }); // 超时或错误
            });
        }

        /// <summary>
        /// Serial 自定义写内容
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <param name="VM_AutoUConfigueModelParas"></param>
        /// <returns></returns>
        public async Task LongRunningSendCustomCommandModbusAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            // Same baud-rate rule as the other serial steps.
            if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.baud_rate) && int.TryParse(VM_AutoUConfigueModelParas.baud_rate, out int int_baud_rate))
            {
                if (shinebusDevice.DicServerSerialPort[Downloader.SerialHelpeName].serialPortHelper.serialPort.BaudRate != int_baud_rate)
                {
                    shinebusDevice.DicServerSerialPort[Downloader.SerialHelpeName].serialPortHelper.serialPort.BaudRate = int_baud_rate;//设置波特率 
                }
            }
            bool isLongTerm = true;
            while (isLongTerm)///循环
            {
                ////判定这个token是否已经被要求取消。如果取消的话，就会抛出异常
                cancellationToken.ThrowIfCancellationRequested();
                UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                // 检查serialPort是否关闭
                if (!shinebusDevice.DicServerSerialPort[Downloader.SerialHelpeName].serialPortHelper.serialPort.IsOpen)
                {
                    shinebusDevice.DicServerSerialPort[Downloader.SerialHelpeName].serialPortHelper.openSerial();
                }
                while ((shinebusDevice.DicServerSerialPort[Downloader.SerialHelpeName].getCount()) > 0)
                    shinebusDevice.DicServerSerialPort[Downloader.SerialHelpeName].Clear();

                if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.maximum_number_of_retries))
                    isLongTerm = false; //超时后不循环

                VM_AutoUConfigueModel vm = VM_AutoUConfigueModelParas;
                NotifiedMessageShowStep(vm);
                // As in the serial variant, DataModel must be an AutoUConfigueModel, or the next
                // line throws NullReferenceException.
                AutoUConfigueModel dataModelVM = vm.DataModel as AutoUConfigueModel;
                dataModelVM.output_value = string.Empty;
                UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                try
                {
                    if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.write_value))
                    {
                        string input = VM_AutoUConfigueModelParas.write_value;
                        byte[] result = ConvertCommaSeparatedStringToBytes(input);
                        List<byte> sendByte = result.ToList<byte>();
                        // A Modbus RTU frame ends with a CRC-16, so the checksum bytes from
                        // HelperCRC.GetCRC16 are appended. For example, write_value
                        // "01,03,00,00,00,01" is sent as those six bytes followed by their CRC.
                        byte[] crc = HelperCRC.GetCRC16(sendByte.ToArray(), true);
                        sendByte.AddRange(crc);
                        Downloader.SendCustomDataMethod(Downloader.SerialHelpeName,
                            sendByte.ToArray(), true, true, VM_AutoUConfigueModelParas);
                        // No sendData string is passed here. The reply is instead matched against
                        // write_value inside WaitForModbusResponseAsync, with the same fixed 1000
                        // ms limit.
                        var response = await WaitForModbusResponseAsync(VM_AutoUConfigueModelParas.bit_length.ToInt(), 1000);

                        if (response.Success)
                        {
                            // Unlike the serial variant, the reply text is written to the
                            // DataModel rather than to vm.output_value, while the failure text
                            // below still goes to vm.
                            string finalValue = response.Response.ToHexString();
                            dataModelVM.output_value = finalValue;
                            dataModelVM.result = this.StepResult;
                            if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.compare_value))
                            {
                                // This is an exact string match against the hex rendering, as in
                                // the serial variant; a mismatch sends the loop round again.
                                if (VM_AutoUConfigueModelParas.compare_value.Equals(finalValue))
                                {
                                    break;//写成功
                                }
                            }
                            else
                                break;
                        }
                        else
                        {
                            vm.output_value = "读取失败!";
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                }
                if (!isLongTerm)
                {
                    throw new TimeoutException();
                }
            }
        }

        /// <summary>
        /// 读取SerialNumber编号
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <param name="VM_AutoUConfigueModelParas"></param>
        /// <returns></returns>
        public async Task LongRunningIsSendReadSNAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            // 波特率设置
            if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.baud_rate) && int.TryParse(VM_AutoUConfigueModelParas.baud_rate, out int int_baud_rate))
            {
                if (shinebusDevice.DicServerSerialPort[Downloader.SerialHelpeName].serialPortHelper.serialPort.BaudRate != int_baud_rate)
                {
                    shinebusDevice.DicServerSerialPort[Downloader.SerialHelpeName].serialPortHelper.serialPort.BaudRate = int_baud_rate;//设置波特率 
                }
            }
            bool isLongTerm = true;
            while (isLongTerm)///循环
            {
                ////判定这个token是否已经被要求取消。如果取消的话，就会抛出异常
                cancellationToken.ThrowIfCancellationRequested();
                UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                // 检查serialPort是否关闭 (or left with its reading disabled by a raw-port step such as ReadEEPROM)
                if (!shinebusDevice.DicServerSerialPort[Downloader.SerialHelpeName].serialPortHelper.serialPort.IsOpen || shinebusDevice.DicServerSerialPort[Downloader.SerialHelpeName].serialPortHelper.DisabledToRead)
                {
                    shinebusDevice.DicServerSerialPort[Downloader.SerialHelpeName].serialPortHelper.openSerial();
                }
                while ((shinebusDevice.DicServerSerialPort[Downloader.SerialHelpeName].getCount()) > 0)
                    shinebusDevice.DicServerSerialPort[Downloader.SerialHelpeName].Clear();

                if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.maximum_number_of_retries))
                    isLongTerm = false; //超时后不循环

                VM_AutoUConfigueModel vm = VM_AutoUConfigueModelParas;
                NotifiedMessageShowStep(vm);
                // Cleared so that a value from an earlier run isn't shown if this pass fails.
                VM_AutoUConfigueModelParas.output_value = string.Empty;
                // The new instance is the one the wait below listens on and the one the register
                // read is given, so the reply lands where it is awaited.
                vM_UniformModelMVVMModel1Model = new VM_UniformModelMVVMModel();
                // This wait is fixed at 100000 ms and ignores interval_time. It listens before the
                // read is sent, so a reply that comes at once is not missed.
                var replied = TaskUtils.HasPropertyChangedWithinTwoSecondsAsync(vM_UniformModelMVVMModel1Model,
                                                            "ReturnUshorListValue", TimeSpan.FromMilliseconds(100000));
                ///轮询发送输入输出
                if (ushort.TryParse(VM_AutoUConfigueModelParas.start_register, out ushort item_start_register) &&
                    ushort.TryParse(VM_AutoUConfigueModelParas.number_of_registers, out ushort item_number_of_registers))
                    Downloader.ReadArrayRegisterData(0x3, vm.slave_address, item_start_register, "PM", (short)item_number_of_registers, null, vM_UniformModelMVVMModel1Model);
                else UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                try
                {
                    // Awaiting here only waits for the change or its time limit. propertyChanged
                    // itself is not used, because the register count below decides success.
                    var propertyChanged = await replied;
                    // The read succeeds only when exactly number_of_registers values came back.
                    // The serial number is then taken from the row's RawVal, where the decoder puts it.
                    if (ushort.TryParse(VM_AutoUConfigueModelParas.number_of_registers, out ushort number_of_registers) &&
                    vM_UniformModelMVVMModel1Model.ReturnUshorListValue.Count == number_of_registers)
                    {
                        string finalValue = vm.RawVal;
                        vm.output_value = finalValue;
                        VM_AutoUConfigueModelParas.result = this.StepResult;
                        break;
                    }
                   
                }
                catch (OperationCanceledException)
                {
                }
                // In single-pass mode, a read that returned the wrong number of registers ends
                // here as TimeoutException.
                if (!isLongTerm)
                {
                    throw new TimeoutException();
                }
            }
        }

        /// <summary>
        /// Modbus读取SetMessageCode指令：0x10 
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <param name="VM_AutoUConfigueModelParas"></param>
        /// <returns></returns>
        public async Task<StatusTask> LongRunningIsSendReadMessage10Async(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            // Same comparator as the 0x06 read, passed to equal with function code 0x10. It
            // returns false when the reading falls in a listed range or equals a listed number,
            // or, when the reading is non-numeric, when it is listed or empty.
            StatusTask tcs = await equal(VM_AutoUConfigueModelParas, cancellationToken, 0x10, (list_compare_value, result, itemValue) =>
            {
                var hasMatched = true;
                // Example: itemValue "12" with list ["10", "(20,30)"] matches neither item, so the
                // lambda returns true; "25" falls in the range and gives false.
                if (double.TryParse(itemValue, out double gValue))
                {
                    foreach (var item in list_compare_value)
                    {
                        if (item.Contains("(") && item.Contains(")") && item.Contains(","))
                        {
                            string[] rangeParts = item.Trim('(', ')').Split(',');
                            double minValue = Convert.ToDouble(rangeParts[0]);
                            double maxValue = Convert.ToDouble(rangeParts[1]);

                            if (gValue >= minValue && gValue <= maxValue)
                            {
                                hasMatched = false;
                                break;
                            }
                        }
                        else
                        {
                            double doubleValue = Convert.ToDouble(item);
                            if (gValue == doubleValue)
                            {
                                hasMatched = false;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    if (list_compare_value.Contains(itemValue) || string.IsNullOrEmpty(itemValue))
                    {
                        hasMatched = false;
                    }
                }
                return hasMatched;
            }, null);
            return tcs;
        }


        /// <summary>
        /// 启动server程序
        /// Folder 与 JobID. HttpServerName参数未设置
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <param name="VM_AutoUConfigueModelParas"></param>
        public async Task LongRunningStartUpServerAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            // The step is notified once before the loop, unlike the serial steps, which notify on
            // every pass.
            bool isLongTerm = true;
            NotifiedMessageShowStep(VM_AutoUConfigueModelParas);
            while (isLongTerm)///循环
            {
                // All of a pass runs inside this try. Cancellations and timeouts are rethrown as
                // OperationCanceledException, and any other exception is swallowed, so the pass
                // simply counts as failed.
                try
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                    if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.maximum_number_of_retries))
                        isLongTerm = false; //超时后不循环
                    // A missing update_Type or write_value throws only if the main token is
                    // already cancelled. Otherwise the pass continues, and an empty update_Type
                    // selects no SN step below.
                    if (string.IsNullOrEmpty(VM_AutoUConfigueModelParas.update_Type) || string.IsNullOrEmpty(VM_AutoUConfigueModelParas.write_value))
                        UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                    // Entries named "jobId" and "HttpServerName" in definitelTuples override the
                    // built-in job ID and the URL from the StartupServerUrl setting. Missing or
                    // empty entries keep those defaults.
                    var itemjobID = UCAutoUpdateVerSec.definitelTuples.FirstOrDefault(o => o.Name == "jobId");
                    var itemHttpServerName = UCAutoUpdateVerSec.definitelTuples.FirstOrDefault(o => o.Name == "HttpServerName");
                    var jobID = "GRT27325";
                    var httpName = DuiHelperSetting.GetSystemSetting("StartupServerUrl") ?? "http://127.0.0.1:8081";
                    if (itemjobID != null && !string.IsNullOrEmpty(itemjobID.Value))
                    {
                        jobID = itemjobID.Value;
                    }
                    if (itemHttpServerName != null && !string.IsNullOrEmpty(itemHttpServerName.Value))
                    {
                        httpName = itemHttpServerName.Value;
                    }
                    VM_AutoUConfigueModel sendSNItem = null;
                    AutoUConfigueModel dataModel = VM_AutoUConfigueModelParas.DataModel as AutoUConfigueModel;
                    // update_Type "inv" uses the stored inverter SN read step and "bat" the
                    // battery one. Any other value leaves sendSNItem null, so the pass does
                    // nothing but the retry/timeout check.
                    if (VM_AutoUConfigueModelParas.update_Type == "inv")
                        sendSNItem = UITaskProcesser.vM_AutoUConfigueModel_ReadInverterSN;
                    else if (VM_AutoUConfigueModelParas.update_Type == "bat")
                        sendSNItem = UITaskProcesser.vM_AutoUConfigueModel_ReadBatterySN;
                    if (sendSNItem != null)
                    {
                        StatusTask tcs = StatusTask.Waiting;
                        // An SN already in output_value is reused. Otherwise equal reads it with
                        // function 0x03 and is called again for as long as it reports Waiting.
                        if (string.IsNullOrEmpty(sendSNItem.output_value))
                        {
                            while (tcs == StatusTask.Waiting)
                            {
                                // The checker forces a false result when the read value is null or
                                // empty, so an empty SN never counts as a pass.
                                tcs = await equal(sendSNItem, cancellationToken, 0x03, null, (result, item) =>
                                {
                                    if (string.IsNullOrEmpty(item))
                                    {
                                        result = false;
                                    }
                                    return result;
                                });
                            }
                        }
                        else
                            tcs = StatusTask.Pass;
                        // Any status other than Pass reports "读取SN失败!", and no request is sent on
                        // this pass.
                        if (tcs != StatusTask.Pass)
                            dataModel.output_value = "读取SN失败!";
                        else
                        {
                            // The request carries write_value as path, the SN as deviceSn and the
                            // chosen job ID as jobId. SendRequestAsync reads these three entries
                            // from the dictionary by those key names.
                            var SendParaModel = new StartUpServerParameterModel { path = VM_AutoUConfigueModelParas.write_value, deviceSn = sendSNItem.output_value, jobId = jobID };
                            var resultDictionary = ObjectToDictionaryHelper.ObjectToDictionary(SendParaModel);
                            foreach (KeyValuePair<string, string> kvp in resultDictionary)
                            {
                                Debug.WriteLine($"{kvp.Key}: {kvp.Value}");
                            }
                            // A null response means the HTTP call timed out or failed; the pass
                            // then ends without changing output_value.
                            var result_response = await SendRequestAsync(httpName, resultDictionary, cancellationToken);
                            if (result_response != null)
                            {
                                // The body is parsed as StartupServerResponseModel, and only
                                // result "1" counts as success. The output is then "成功," followed
                                // by the SN and the server message, for example "成功,ABC,ok" for SN
                                // "ABC" and msg "ok".
                                var res = DuiHelperJson.JsonToObject<StartupServerResponseModel>(result_response.ResponseBody);
                                DuiHelperLog.WriteLog(result_response.ResponseBody);
                                if (res != null && res.result == "1")
                                {
                                    dataModel.output_value = "成功," + sendSNItem.output_value + "," + res.msg;
                                    dataModel.result = this.StepResult;
                                    break;
                                }
                                else
                                {
                                    // On any other result, the SN and the message are shown.
                                    // res?.msg keeps an unparsable body from throwing here and
                                    // leaves the message empty.
                                    dataModel.output_value = "SN:" + sendSNItem.output_value + "," + res?.msg;
                                }
                            }
                        }
                        // Between passes the step waits interval_time ms when that text parses.
                        // The delay uses the main token, so cancelling it throws
                        // TaskCanceledException, which the catch below takes.
                        if (int.TryParse(VM_AutoUConfigueModelParas.interval_time, out int interval_time)) await Task.Delay(interval_time, UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token);

                    }
                    sendSNItem = null;
                }
                catch (TimeoutException)
                {
                    // A TimeoutException raised inside the pass ends the step as a cancellation
                    // rather than as a timeout.
                    throw new OperationCanceledException();
                }
                catch (TaskCanceledException)
                {
                    // TaskCanceledException derives from OperationCanceledException, so it has to
                    // be caught first; both end the step with a new OperationCanceledException.
                    throw new OperationCanceledException();
                }
                catch (OperationCanceledException)
                {
                    throw new OperationCanceledException();
                }
                catch (Exception)
                {
                }
                // Only this TimeoutException, thrown outside the try, leaves the step as a
                // timeout, and only in single-pass mode after a failed pass.
                if (!isLongTerm)
                {
                    throw new TimeoutException();
                }
            }
        }

        public async Task<HttpResponse> SendRequestAsync(string httpName, Dictionary<string, string> parameters, CancellationToken cancellationToken, double timeout = 5000.0)
        {
            // The dictionary must contain deviceSn, path and jobId, or the indexer throws
            // KeyNotFoundException. Their values are appended to the /pub/upgradeDevice query as
            // given.
            string url = httpName + "/pub/upgradeDevice?deviceSn=" + parameters["deviceSn"] + "&path=" + parameters["path"] + "&jobId=" + parameters["jobId"];
            // A new wrapper is built for each call, with the timeout in milliseconds (5000 by
            // default).
            HttpClientWrapper httpClient = new HttpClientWrapper(TimeSpan.FromMilliseconds(timeout));
            var request = new HttpRequest(url, HttpMethod.Post);
            try
            {
                DuiHelperLog.WriteLog(url);
                // The POST goes to the URL built above, and the URL is logged first so a failed
                // call can be traced.
                var response = await httpClient.SendRequestAsync(request);
                System.Diagnostics.Debug.WriteLine($"Response Code: {(int)response.ResponseMessage.StatusCode}");
                System.Diagnostics.Debug.WriteLine("Response Body: " + response.ResponseBody);
                return response;
            }
            catch (TaskCanceledException)
            {
                // TaskCanceledException, which HttpClient raises on a timeout, and
                // HttpRequestException both return null. Any other exception reaches the caller.
                System.Diagnostics.Debug.WriteLine("请求超时");
                return null;
            }
            catch (HttpRequestException ex)
            {
                System.Diagnostics.Debug.WriteLine("请求失败: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Same POST and error handling, but for a URL the caller builds, and without logging the
        /// URL.
        /// </summary>
        public async Task<HttpResponse> SendRequestAsync(string url, CancellationToken cancellationToken, double timeout = 5000.0)
        {
            HttpClientWrapper httpClient = new HttpClientWrapper(TimeSpan.FromMilliseconds(timeout));
            var request = new HttpRequest(url, HttpMethod.Post);
            try
            {
                var response = await httpClient.SendRequestAsync(request);
                System.Diagnostics.Debug.WriteLine($"Response Code: {(int)response.ResponseMessage.StatusCode}");
                System.Diagnostics.Debug.WriteLine("Response Body: " + response.ResponseBody);
                return response;
            }
            catch (TaskCanceledException)
            {
                System.Diagnostics.Debug.WriteLine("请求超时");
                return null;
            }
            catch (HttpRequestException ex)
            {
                System.Diagnostics.Debug.WriteLine("请求失败: " + ex.Message);
                return null;
            }
        }
    }
}
