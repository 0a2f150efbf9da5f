/*
 * Carries out single steps of a scripted sequence. Each handler takes a cancellation token and one
 * step model whose string fields hold the step's settings. Most handlers first announce the step
 * through NotifiedMessageShowStep, then write a CAN frame, read and decode a CAN signal
 * (optionally checking it against compare_value), wait, or raise UI callbacks; ExecuteUpdateAsync
 * routes upgrade steps by instruction, and SetBaudRate sends a serial register write. The three
 * signal-read handlers add their slave address to the shared id_string collection, write the
 * outcome into the AutoUConfigueModel behind DataModel and push the step into
 * UCAutoUpdateVerSec.messageChannel. Many handlers also check
 * UCAutoUpdateVerSec.cancellationTokenSourceMainRead besides the passed token.
 */
using Renrano.CANBasic.Helper;
using Renrano.CANBasic.Models;
using Renrano.CANBasic.UC;
using static Renrano.Component.Cls.TaskUtils;
using Renrano.Core;
using Renrano.DuiHelpers;
using Renrano.Shinebus.SerialPortHelper;
using Renrano.ThirdPartAssistantProcess.Renrano.ChuangXinCAN;

using Peak.Can.Basic;

using ShineBus.SerialPortHelper;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Renrano.Shinebus.UI.AutoCal
{
    public partial class CommandProcesser
    {
        /// <summary>
        /// Maps the configured baud rate to a register code (9600→0, 38400→1, 115200→2) and writes
        /// it to register 22 of the slave as one value. Any other rate keeps the initial 0, so
        /// "19200", for example, is sent as the 9600 code. Nothing is sent if either baud_rate or
        /// slave_address is not a decimal integer.
        /// </summary>
        private async Task SetBaudRate(VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            if (int.TryParse(VM_AutoUConfigueModelParas.baud_rate, out var rateSet) && int.TryParse(VM_AutoUConfigueModelParas.slave_address, out int slave_address))
            {
                List<short> datas = new List<short>() { 0 };
                switch (rateSet) 
                {
                    case 9600:
                        datas = new List<short>() { 0 };
                        break;
                    case 38400:
                        datas = new List<short>() { 1 };
                        break;
                    case 115200:
                        datas = new List<short>() { 2 };
                        break;
                    default:
                        break;                
                }
                // The message is stored in SendData before sending because the wait below takes
                // its length from SendData; the wait is given 1000 as its timeout argument.
                byte[] lst = MessageGenerationModule.GetArrayDataWriteMessage(slave_address, 22, datas);
                VM_AutoUConfigueModelParas.SendData = lst;
                // 发送第一个数据
                Downloader.SendCustomDataMethod(Downloader.SerialHelpeName, lst, true, true, VM_AutoUConfigueModelParas);
                var response2 = await WaitForResponseSetAsync(VM_AutoUConfigueModelParas.SendData.Length, int.Parse("1000"));

            }
        }
        /// <summary>
        /// Picks the upgrade routine from the exact, case-sensitive instruction text and awaits it,
        /// so exceptions from the routine reach the caller. An unrecognised instruction is reported
        /// to the UI together with write_value, and then ArgumentException is thrown.
        /// </summary>
        public async Task ExecuteUpdateAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            switch (VM_AutoUConfigueModelParas.instruction)
            {
                case "start_up":
                    await LongRunningIs_start_up_SuccessfulAsync(cancellationToken, VM_AutoUConfigueModelParas);
                    break;
                case "start_dif_up":
                    await LongRunningIs_start_dif_up_SuccessfulAsync(cancellationToken, VM_AutoUConfigueModelParas);
                    break;
                case "start_dif_up_Immediately":
                    await LongRunningIs_start_dif_up_Immediately_SuccessfulAsync(cancellationToken, VM_AutoUConfigueModelParas);
                    break;
                case "start_up_Immediately":
                    await LongRunninIs_start_up_Successful_ImmediatelyAsync(cancellationToken, VM_AutoUConfigueModelParas);
                    break;
                case "start_up_no_search":
                    await LongRunningIs_start_up_No_Search_SuccessfulAsync(cancellationToken, VM_AutoUConfigueModelParas);
                    break;
                case "start_up_ThirdPart":
                    await LongRunningIs_start_up_ThirdPart_SuccessfulAsync(cancellationToken, VM_AutoUConfigueModelParas);
                    break;
                default:
                    UCAutoUpdateVerSec.ActionShowMessage?.Invoke("操作步骤:未知的升级模式" + "," + VM_AutoUConfigueModelParas.write_value +  "升级失败");
                    throw new ArgumentException("未知的升级模式");
            }
        }
        #region LongRunning
        /// <summary>
        /// Announces the step, then throws OperationCanceledException only when the main read token
        /// source has already been cancelled; otherwise it completes and the sequence goes on. The
        /// passed token is not checked here.
        /// </summary>
        public async Task LongRunningIsStopAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            await Task.Delay(1);
            VM_AutoUConfigueModel vm = VM_AutoUConfigueModelParas;
            this.NotifiedMessageShowStep(vm);
            UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
        }
        /// <summary>
        /// CAN写寄存器
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <param name="VM_AutoUConfigueModelParas"></param>
        /// <returns></returns>
        public async Task LongRunningIsWRITE_CANAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            // Writes one 8-byte CAN frame to the ID given in slave_address. The whole attempt
            // repeats until a send reports PCAN_ERROR_OK or one of the two tokens is cancelled.
            // There is no attempt limit: maximum_number_of_retries only sets how many extra copies
            // go out before the checked send.
            bool isLongTerm = true;
            VM_AutoUConfigueModel vm = VM_AutoUConfigueModelParas;
            this.NotifiedMessageShowStep(vm);
            while (isLongTerm)
            {
                cancellationToken.ThrowIfCancellationRequested();
                UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                byte[] datas = new byte[8];
                // When write_value or slave_address is empty, the else branch reports a
                // write-value error and the loop repeats, so the message keeps being raised until
                // a token is cancelled.
                if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.write_value) && !string.IsNullOrEmpty(VM_AutoUConfigueModelParas.slave_address))
                {
                    // slave_address is read as hexadecimal, e.g. "18FF50E5" gives 0x18FF50E5;
                    // non-hex text throws FormatException out of the step.
                    uint id = Convert.ToUInt32(VM_AutoUConfigueModelParas.slave_address, 16);
                    var retries = 0;
                    // retries counts the unchecked sends. With maximum_number_of_retries "3" it is
                    // 2, so two frames go out unchecked and the third is the one whose status
                    // decides. Empty or non-numeric text leaves 0, and only the checked send
                    // occurs.
                    if (string.IsNullOrEmpty(VM_AutoUConfigueModelParas.maximum_number_of_retries))
                        retries = 0;
                    else
                    {
                        if (int.TryParse(VM_AutoUConfigueModelParas.maximum_number_of_retries, out var _retries))
                        {
                            retries = _retries - 1;
                        }
                    }
                    // Payload bytes are hex and may be separated by ',' or '&', e.g.
                    // "01,02&03,04,05,06,07,08". Any count other than eight skips the send for
                    // this pass, and the loop runs again.
                    if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.write_value) && VM_AutoUConfigueModelParas.write_value.Split(',', '&').Length == 8)
                    {
                        datas = VM_AutoUConfigueModelParas.write_value.Split(',', '&').Select(o => Convert.ToByte(o, 16)).ToArray();
                        for (int i = 0; i < retries; i++)
                        {
                            uC_PCan.WriteFrame(datas, id);
                        }
                        // Only this last send's status is checked. The 100 ms pause follows it
                        // whether it succeeded or not, which spaces out repeated attempts.
                        TPCANStatus stsResult = uC_PCan.WriteFrame(datas, id);
                        await Task.Delay(100);//延时
                        if (stsResult == TPCANStatus.PCAN_ERROR_OK)
                            break;
                        if (!isLongTerm)
                        {
                            throw new TimeoutException();
                        }
                    }
                }
                else
                    NotifiedMessage?.Invoke(Renrano.Core.PubLangSer.Lang(Langs.执行) + ":" + vm.step_index + "," + vm.step_name + "写入值错误", vm, this);
            }
        }
        /// <summary>
        /// Returns true when itemValue matches any entry of the compare list. A numeric itemValue
        /// is tested against each entry, either as an inclusive range written "(min,max)" or as a
        /// plain number, with exact double equality, so "5.0" matches "5". Example: with entries
        /// "(10,20)" and "5", "15" and "5" match, "21" does not, and "OK" matches only if an entry
        /// is literally "OK".
        /// </summary>
        private  bool CompareEqual(string[] list_compare_value, bool result, string itemValue)
        {
            if (double.TryParse(itemValue, out double hex_number))
            {
                foreach (string itemCompare in list_compare_value)
                {
                    // An entry counts as a range only when it contains '(', ')' and ','. The
                    // parentheses are trimmed and both parts parsed, so a malformed bound such as
                    // "(a,5)" throws FormatException.
                    bool isRarng = itemCompare.Contains("(")
                        && itemCompare.Contains(")")
                        && itemCompare.Contains(",");
                    if (isRarng)
                    {
                        var tempItem = itemCompare.Trim('(', ')').Split(',');
                        var min = Convert.ToDouble(tempItem[0]);
                        var max = Convert.ToDouble(tempItem[1]);
                        if (hex_number >= min && hex_number <= max)
                        {
                            return true;
                        }
                    }
                    else if (double.TryParse(itemCompare, out double hex_number2))
                    {
                        if (hex_number == hex_number2)
                        {
                            return true;
                        }
                    }
                }
            }
            // Reached for non-numeric values and for numeric ones with no hit. Non-numeric
            // entries, skipped in the loop, can match only here, by identical text.
            return list_compare_value.Contains(itemValue);
        }
        private  bool CompareDisEqual(string[] list_compare_value, bool result, string itemValue)
        {
            result = true;
            if (double.TryParse(itemValue, out double hex_number))
            {
                foreach (string itemCompare in list_compare_value)
                {
                    if (itemCompare.Contains("(") && itemCompare.Contains(")") && itemCompare.Contains(","))
                    {
                        var tempItem = itemCompare.Trim('(', ')').Split(',');
                        var min = Convert.ToDouble(tempItem[0]);
                        var max = Convert.ToDouble(tempItem[1]);
                        if (hex_number >= min && hex_number <= max)
                        {
                            result = false;
                            break;
                        }
                    }
                    else
                    {
                        var hex_number2 = Convert.ToDouble(itemCompare);
                        if (hex_number == hex_number2)
                        {
                            result = false;
                            break;
                        }
                    }
                }
            }
            else
            {
                // A non-numeric value fails when it is empty or appears verbatim in the list; any
                // other text passes.
                if (list_compare_value.Contains(itemValue) || string.IsNullOrEmpty(itemValue))
                {
                    result = false;
                }
            }
            return result;
        }
        /// <summary>
        /// CAN读
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <param name="VM_AutoUConfigueModelParas"></param>
        /// <returns></returns>
        public async Task LongRunningRead_CANAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            // Reads one signal from a CAN frame for slave_address and stores the decoded text as
            // the step output. With maximum_number_of_retries empty, the read repeats until it
            // succeeds or a token is cancelled, and failures inside the try are ignored. With any
            // non-empty value, whatever its number, there is a single attempt, and any failure
            // ends in TimeoutException.
            bool isLongTerm = true;
            bool isSned06 = false;
            VM_AutoUConfigueModel vm = VM_AutoUConfigueModelParas;
            this.NotifiedMessageShowStep(vm);
            // The lower-case address goes into the shared id_string collection before any frame is
            // awaited; this happens each time the step runs.
            if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.slave_address))
            {
                id_string.Add(VM_AutoUConfigueModelParas.slave_address.ToLower());
            }
            while (isLongTerm)
            {
                cancellationToken.ThrowIfCancellationRequested();
                UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.maximum_number_of_retries))
                    isLongTerm = false;
                // Both tokens are checked before the try, so a cancellation seen there leaves the
                // step instead of being caught below.
                try
                {
                    if (int.TryParse(VM_AutoUConfigueModelParas.interval_time, out var intervaltime1))
                    {
                        // Requests one frame, passing interval_time and the address in upper case
                        // with 'H' appended, e.g. "18ff50e5" becomes "18FF50E5H". When
                        // interval_time is not an integer, no request is made and the pass counts
                        // as a failure.
                        var response2 = await WaitFoCustomResponseCANAsync(1, intervaltime1, (VM_AutoUConfigueModelParas.slave_address.ToUpper() + "H"));
                        if (response2.Item1)
                        {
                            ulong convertRawData = 0;
                            //step03将接收的报文返回成16进制字节[]
                            byte[] bytes = DuiHelperConvert.StrToHexByte(response2.Item2[0].DataString);
                            //step04接收的报文返回成2进制字符串按照8的倍数输出
                            string messageDataStr = MessageAnalyse.dataSpread(bytes);
                            byte format = 0;
                            // A Communication_format containing "Intel" selects format 1 for
                            // getRawValue, and anything else selects 0. startbit and bit_length go
                            // through int.Parse, so non-numeric text throws.
                            if(VM_AutoUConfigueModelParas.Communication_format.Contains("Intel")) format = 1;
                            //step05将接收的报文返回成2进制字符串按照起始位以及长度解析成数字
                            convertRawData = MessageAnalyse.getRawValue(messageDataStr, int.Parse(VM_AutoUConfigueModelParas.startbit), int.Parse(VM_AutoUConfigueModelParas.bit_length), format);

                            string final = string.Empty;
                            // ReadString turns the raw value into text through getStrings; every
                            // other data_type shows the raw value in decimal, e.g. raw 0x01F4
                            // gives "500".
                            if (VM_AutoUConfigueModelParas.data_type.Trim().ToString()== "ReadString" && int.TryParse(VM_AutoUConfigueModelParas.bit_length, out var bit_length) && 
                                int.TryParse(VM_AutoUConfigueModelParas.startbit, out var startbit))
                            {
                                string datastring = getStrings(bit_length, convertRawData);
                                final = datastring;
                            }
                            else
                            {
                                final = convertRawData.ToString();
                            }
                            AutoUConfigueModel dt = VM_AutoUConfigueModelParas.DataModel as AutoUConfigueModel;
                            dt.output_value = final;

                            // A decimal number is never empty, so in numeric mode any received
                            // frame ends the step successfully. Only a ReadString result can be
                            // empty (bit_length outside 8..71, or only NUL bytes), and then the
                            // read is retried or times out.
                            if (!string.IsNullOrEmpty(final.ToString()))
                            {
                                isSned06 = true;
                                dt.result = this.StepResult;
                                dt.output_value = final + "," + PubLangSer.Lang(Langs.原始数据) + ":" + DuiHelperConvert.BytesToHexStringSplitByChar(bytes, ",").TrimEnd(',');
                                VM_AutoUConfigueModelParas.RawVal = final;
                                UCAutoUpdateVerSec.messageChannel.AddMessageToChannelAsync(new List<VM_AutoUConfigueModel> { VM_AutoUConfigueModelParas});
                            }
                            dt.result = this.StepResult;
                        }
                    }
                    if (isSned06)
                        break;
                    if (!isLongTerm)
                    {
                        throw new TimeoutException();
                    }
                }
                catch (Exception)
                {
                    // The TimeoutException thrown inside the try is caught here as well and
                    // replaced by a new one. When repeating, every exception from the pass, parse
                    // errors included, is ignored and the loop starts over.
                    if (!isLongTerm)
                    {
                        throw new TimeoutException();
                    }              
                }



                if (!isLongTerm)
                {
                    throw new TimeoutException();
                }
            }
        }
        /// <summary>
        /// Same read and decoding as LongRunningRead_CANAsync, but the step succeeds only when the
        /// decoded text matches compare_value through CompareEqual. Every received frame is still
        /// written to output_value and pushed to the message channel, whether it matches or not.
        /// There is no try/catch, so decode errors end the step, and a mismatch with
        /// maximum_number_of_retries set throws TimeoutException.
        /// </summary>
        public async Task LongRunningRead_CAN_equal_Async(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            bool isLongTerm = true;
            bool isSned06 = false;
            VM_AutoUConfigueModel vm = VM_AutoUConfigueModelParas;
            this.NotifiedMessageShowStep(vm);
            if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.slave_address))
            {
                id_string.Add(VM_AutoUConfigueModelParas.slave_address.ToLower());
            }
            while (isLongTerm)
            {
                cancellationToken.ThrowIfCancellationRequested();
                UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.maximum_number_of_retries))
                    isLongTerm = false;
                VM_AutoUConfigueModelParas.IsReadCAN = string.Empty;
                if (int.TryParse(VM_AutoUConfigueModelParas.interval_time, out var intervaltime1))
                {
                    var response2 = await WaitFoCustomResponseCANAsync(1, intervaltime1, (VM_AutoUConfigueModelParas.slave_address.ToUpper() + "H"));
                    if (response2.Item1)
                    {
                        ulong convertRawData = 0;
                        //step03将接收的报文返回成16进制字节[]
                        byte[] bytes = DuiHelperConvert.StrToHexByte(response2.Item2[0].DataString);
                        //step04接收的报文返回成2进制字符串按照8的倍数输出
                        string messageDataStr = MessageAnalyse.dataSpread(bytes);
                        byte format = 0;
                        if (VM_AutoUConfigueModelParas.Communication_format.Contains("Intel")) format = 1;
                        //step05将接收的报文返回成2进制字符串按照起始位以及长度解析成数字
                        convertRawData = MessageAnalyse.getRawValue(messageDataStr, int.Parse(VM_AutoUConfigueModelParas.startbit), int.Parse(VM_AutoUConfigueModelParas.bit_length), format);
                        string final = string.Empty;
                        if (VM_AutoUConfigueModelParas.data_type.Trim().ToString() == "ReadString" && int.TryParse(VM_AutoUConfigueModelParas.bit_length, out var bit_length) &&
                            int.TryParse(VM_AutoUConfigueModelParas.startbit, out var startbit))
                        {
                            string datastring = getStrings(bit_length, convertRawData);
                            final = datastring;
                        }
                        else
                        {
                            final = convertRawData.ToString();
                        }
                        AutoUConfigueModel dt = VM_AutoUConfigueModelParas.DataModel as AutoUConfigueModel;
                        dt.output_value = final.ToString();
                        // compare_value holds alternatives separated by '|', e.g. "(0,10)|255"
                        // accepts 0 to 10 or 255.
                        string[] list_compare_value = vm.compare_value.Split('|');
                        isSned06 = CompareEqual(list_compare_value, true, final.ToString());
                        dt.output_value = final + "," + (PubLangSer.Lang(Langs.原始数据) +":"+ DuiHelperConvert.BytesToHexStringSplitByChar(bytes, ",").TrimEnd(',') );
                        VM_AutoUConfigueModelParas.RawVal = final;
                        UCAutoUpdateVerSec.messageChannel.AddMessageToChannelAsync(new List<VM_AutoUConfigueModel> { VM_AutoUConfigueModelParas });//变量传给画图模块
                        if (isSned06)
                        {
                            dt.result = this.StepResult;
                        }
                    }
                }   
                if (isSned06)
                    break;
                if (!isLongTerm)
                {
                    throw new TimeoutException();
                }
            }
        }
        /// <summary>
        /// Turns the low Length/8 bytes of the raw value into text, least significant byte first.
        /// It then reverses the characters so the most significant byte leads, and removes NUL
        /// characters. Lengths below 8 or above 71 return an empty string, and leftover bits beyond
        /// whole bytes are ignored. Example: Length 16 and 0x4142 give bytes 0x42,0x41, decoded as
        /// "BA" and reversed to "AB".
        /// </summary>
        public static string getStrings(int Length, ulong datas_String)
        {
            if (Length / 8 > 0 && Length /8 <= 8)
            {
                byte[] arrary = new byte[Length / 8];

                for (int i = 0; i < Length / 8; i++)
                {
                    // Byte i takes bits i*8 to i*8+7 of the raw value.
                    arrary[i] = (byte)((datas_String >> i * 8) & 0Xff);

                }
                char[] c = Encoding.UTF8.GetString(arrary).Reverse().ToArray();

                return string.Join("", c).Replace("\0", "");
            }
            else
                return string.Empty;
        }
        /// <summary>
        /// Mirror of the equal read: the step succeeds only when the decoded value hits none of the
        /// compare_value entries through CompareDisEqual. An empty decoded value always fails.
        /// </summary>
        public async Task LongRunningRead_CAN_disequal_Async(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            bool isLongTerm = true;
            bool isSned06 = false;
            VM_AutoUConfigueModel vm = VM_AutoUConfigueModelParas;
            this.NotifiedMessageShowStep(vm);
            if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.slave_address))
            {
                id_string.Add(VM_AutoUConfigueModelParas.slave_address.ToLower());
            }
            while (isLongTerm)
            {
                cancellationToken.ThrowIfCancellationRequested();
                UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.maximum_number_of_retries))
                    isLongTerm = false;
                if (int.TryParse(VM_AutoUConfigueModelParas.interval_time, out var intervaltime1))
                {
                    var response2 = await WaitFoCustomResponseCANAsync(1, intervaltime1, (VM_AutoUConfigueModelParas.slave_address.ToUpper() + "H"));
                    if (response2.Item1)
                    {
                        ulong convertRawData = 0;
                        //step03将接收的报文返回成16进制字节[]
                        byte[] bytes = DuiHelperConvert.StrToHexByte(response2.Item2[0].DataString);
                        //step04接收的报文返回成2进制字符串按照8的倍数输出
                        string messageDataStr = MessageAnalyse.dataSpread(bytes);
                        byte format = 0;
                        if (VM_AutoUConfigueModelParas.Communication_format.Contains("Intel")) format = 1;
                        //step05将接收的报文返回成2进制字符串按照起始位以及长度解析成数字
                        convertRawData = MessageAnalyse.getRawValue(messageDataStr, int.Parse(VM_AutoUConfigueModelParas.startbit), int.Parse(VM_AutoUConfigueModelParas.bit_length), format);
                        string final = string.Empty;
                        if (VM_AutoUConfigueModelParas.data_type.Trim().ToString() == "ReadString" && int.TryParse(VM_AutoUConfigueModelParas.bit_length, out var bit_length) &&
                            int.TryParse(VM_AutoUConfigueModelParas.startbit, out var startbit))
                        {
                            string datastring = getStrings(bit_length, convertRawData);
                            final = datastring;
                        }
                        else
                        {
                            final = convertRawData.ToString();
                        }
                        AutoUConfigueModel dt = VM_AutoUConfigueModelParas.DataModel as AutoUConfigueModel;
                        dt.output_value = final.ToString();
                        string[] list_compare_value = vm.compare_value.Split('|');
                        isSned06 = CompareDisEqual(list_compare_value, true, final.ToString());
                        dt.output_value = final + "," + (PubLangSer.Lang(Langs.原始数据)+":" + DuiHelperConvert.BytesToHexStringSplitByChar(bytes, ",").TrimEnd(',') );
                        VM_AutoUConfigueModelParas.RawVal = final;
                        UCAutoUpdateVerSec.messageChannel.AddMessageToChannelAsync(new List<VM_AutoUConfigueModel> { VM_AutoUConfigueModelParas });//变量传给画图模块
                        if (isSned06)
                        {
                            dt.result = this.StepResult;
                        }
                    }
                }
                if (isSned06)
                    break;
                if (!isLongTerm)
                {
                    throw new TimeoutException();
                }
                
            }
        }
        /// <summary>
        /// CAN读
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <param name="VM_AutoUConfigueModelParas"></param>
        /// <returns></returns>
        public async Task LongRunningRead_CANSNAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            // Reads a serial-number string assembled from three CAN frames. The retry rule matches
            // the other reads: an empty maximum_number_of_retries repeats until success or
            // cancellation, and a non-empty one allows one attempt and then throws
            // TimeoutException.
            bool isLongTerm = true;
            bool isSned06 = false;
            VM_AutoUConfigueModel vm = VM_AutoUConfigueModelParas;
            NotifiedMessageShowStep(vm);
            AutoUConfigueModel dt = vm.DataModel as AutoUConfigueModel;
            if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.slave_address))
            {
                id_string.Add(VM_AutoUConfigueModelParas.slave_address.ToLower());
            }
            while (isLongTerm)
            {
                cancellationToken.ThrowIfCancellationRequested();
                UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.maximum_number_of_retries))
                    isLongTerm = false;
                try
                {
                    if (int.TryParse(VM_AutoUConfigueModelParas.interval_time, out var intervaltime1))
                    {
                        // Waits for three frames from any ID (data starting 00, 01, 02) the CAN link receives. This is the serial-number read.
                        var response2 = await Task_ReceiveFramesAsyncByGrownetSelfDefinedCheck("", 3, intervaltime1);
                        if (response2.Item1)
                        {
                            // Sorting the frame strings as text puts them in the order of their
                            // leading byte ("00…", "01…", "02…"), so the payload is joined in
                            // sequence regardless of arrival order.
                            List<string> st = response2.Item2.ToList().OrderBy(o => o).ToList();
                            List<byte> stringsBytes = new List<byte>();
                            for (int i = 0; i < st.Count(); i++)
                            {
                                // The first byte of each frame is dropped and the next seven are
                                // kept, which gives up to 21 bytes for three full frames.
                                stringsBytes.AddRange(DuiHelperConvert.StrToHexByte(st[i]).ToList().Skip(1).Take(7).ToArray());
                            }
                            // Only bytes that read as a letter or digit are kept, so padding such
                            // as 0x00 or 0x20 disappears; e.g. payload bytes 0x53, 0x4E, 0x31,
                            // 0x00 yield "SN1".
                            List<string> data_ushortlist = stringsBytes.Where(O => Char.IsLetterOrDigit((Char)O)).Select(O => System.Text.Encoding.UTF8.GetString(new byte[] { O })).ToList();
                            string data_ushort = string.Join("", data_ushortlist);
                            string finalValue = data_ushort;
                            dt.output_value = finalValue;
                            dt.result = this.StepResult;
                            isSned06 = true;
                        }
                        else
                        {
                            // On a failed receive, the output shows a read-failure text and no
                            // result is set. The loop then retries or throws, depending on
                            // maximum_number_of_retries.
                            dt.output_value = "读取失败!";
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                if (isSned06)
                    break;
                if (!isLongTerm)
                {
                    throw new TimeoutException();
                }
            }
        }
        /// <summary>
        /// Returns a uniform value in [min, max); e.g. min 100, max 300 and NextDouble 0.5 give
        /// 200. A new Random is created on every call.
        /// </summary>
        private double GetRandomNumber(double min, double max)
        {
            Random random = new Random();
            return random.NextDouble() * (max - min) + min;
        }
        /// <summary>
        /// Waits a random number of milliseconds taken from a write_value of the form "(min,max)";
        /// e.g. "(100,300)" waits between 100 and 300 ms. The delay is cut short only by the main
        /// read token, and the passed token is checked after it. Any other write_value returns at
        /// once, and non-numeric bounds throw FormatException.
        /// </summary>
        public async Task LongRunningRandoWaitAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            VM_AutoUConfigueModel vm = VM_AutoUConfigueModelParas;
            NotifiedMessageShowStep(vm);
            if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.write_value))
            {
                var tempItem = VM_AutoUConfigueModelParas.write_value;
                if (tempItem.Contains("(") && tempItem.Contains(")") && tempItem.Contains(","))
                {
                    var minMax = tempItem.Trim('(', ')').Split(',');
                    double minValue = Convert.ToDouble(minMax[0]);
                    double maxValue = Convert.ToDouble(minMax[1]);

                    double time = GetRandomNumber(minValue, maxValue);

                    await Task.Delay(TimeSpan.FromMilliseconds(time), UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token);
                    cancellationToken.ThrowIfCancellationRequested();
                    UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                }
            }

        }
        /// <summary>
        /// Waits write_value whole seconds, and text that is not an integer skips the wait. The
        /// delay observes only the main read token, so cancelling the passed token takes effect
        /// after the full wait. A negative number makes Task.Delay throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public async Task LongRunningWaitAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            VM_AutoUConfigueModel vm = VM_AutoUConfigueModelParas;
            NotifiedMessageShowStep(vm);
            if (int.TryParse(VM_AutoUConfigueModelParas.write_value, out var seconds))
            {
                await Task.Delay(TimeSpan.FromSeconds(seconds), UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token);
                cancellationToken.ThrowIfCancellationRequested();
                UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
            }
        }
        /// <summary>
        /// Announce-only step: it shows the step message and finishes.
        /// </summary>
        public async Task LongRunningprintAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            VM_AutoUConfigueModel vm = VM_AutoUConfigueModelParas;
            NotifiedMessageShowStep(vm);
            await Task.Delay(1);
        }
        /// <summary>
        /// Shows the step, then raises SnipatePicWinform with the step model if a handler is
        /// attached; with no handler the step just completes.
        /// </summary>
        public async Task LongRunningSnipateAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            VM_AutoUConfigueModel vm = VM_AutoUConfigueModelParas;
            NotifiedMessageShowStep(vm);
            AutoUConfigueModel dataModel = vm.DataModel as AutoUConfigueModel;
            await Task.Delay(1);
            SnipatePicWinform?.Invoke(VM_AutoUConfigueModelParas);
        }
        /// <summary>
        /// Same as LongRunningSnipateAsync, but raises SnipatePicSCO.
        /// </summary>
        public async Task LongRunningSnipateSCOAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            VM_AutoUConfigueModel vm = VM_AutoUConfigueModelParas;
            NotifiedMessageShowStep(vm);
            AutoUConfigueModel dataModel = vm.DataModel as AutoUConfigueModel;
            await Task.Delay(1);
            SnipatePicSCO?.Invoke(VM_AutoUConfigueModelParas);
        }
        /// <summary>
        /// Shows the step, waits a fixed 3 seconds without observing either token, then raises
        /// printExport and writes write_value to the debug output.
        /// </summary>
        public async Task LongRunningprintExportAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            VM_AutoUConfigueModel vm = VM_AutoUConfigueModelParas;
            NotifiedMessageShowStep(vm);
            await Task.Delay((int)(3000));
            printExport?.Invoke();
            System.Diagnostics.Debug.WriteLine("LongRunningprintAsync===>打印结果..." + VM_AutoUConfigueModelParas.write_value);
        }
        /// <summary>
        /// Ends a table run without showing a step message. ClearStrings receives the table name,
        /// and LastAction is raised only for tables whose name lacks "实时", the same tables for
        /// which NotifiedMessageShowStep stays silent.
        /// </summary>
        public async Task LongRunninglastMessageAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            await Task.Delay(1);
            UCAutoUpdateVerSec.ClearStrings?.Invoke(VM_AutoUConfigueModelParas.NameTable);
            if(!VM_AutoUConfigueModelParas.NameTable.Contains("实时"))
                LastAction?.Invoke(VM_AutoUConfigueModelParas);
        }
        /// <summary>
        /// End marker with no body; it returns an already completed task.
        /// </summary>
        public static async Task LongRunningIsENDAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
        }
        #endregion
        #region 消息显示
        /// <summary>
        /// Sends the "executing step" text through NotifiedMessage, except for tables whose name
        /// contains "实时", which get no message. For instructions containing start_up, the upgrade
        /// file name is added, taken as the text after the last '/' of write_value; e.g.
        /// "D:/fw/app.bin" shows "app.bin", and a path with only backslashes is shown whole.
        /// </summary>
        public void NotifiedMessageShowStep(VM_AutoUConfigueModel vm)
        {
            if(vm.NameTable.Contains("实时")) return;
            if (vm.instruction.Contains("start_up"))
                NotifiedMessage?.Invoke(PubLangSer.Lang(Langs.执行) + ":" + vm.step_index + "," + vm.step_name + "-[升级文件:" + vm.write_value.Split('/').Last() + "]" + PubLangSer.Lang(Langs.中) + "...", vm, this);
            else
                NotifiedMessage?.Invoke(PubLangSer.Lang(Langs.执行) + ":" + vm.step_index + "," + vm.step_name + PubLangSer.Lang(Langs.中) + "...", vm, this);
        }
        #endregion
        /// <summary>
        /// 读DSP的MCU升级.
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <param name="VM_AutoUConfigueModelParas"></param>
        /// <returns></returns>
        public async Task<StatusTask> LongRunningIsSendReadMessage20_disEqualAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            // Runs the shared equal routine with code 0x20, a null last argument and a predicate
            // that, like CompareDisEqual, returns true only when the value hits no compare entry
            // and is not empty. The predicate also throws FormatException for a non-numeric entry
            // when the value is numeric. The routine's StatusTask is returned unchanged.
            StatusTask tcs = await equal(VM_AutoUConfigueModelParas,  cancellationToken, 0x20, (string[] list_compare_value, bool result, string itemValue) =>
            {

                bool isTure = true;
                if (double.TryParse(itemValue, out double hex_number))
                {
                    foreach (string itemCompare in list_compare_value)
                    {
                        if (itemCompare.Contains("(") && itemCompare.Contains(")") && itemCompare.Contains(","))
                        {
                            var tempItem = itemCompare.Trim('(', ')').Split(',');
                            var min = Convert.ToDouble(tempItem[0]);
                            var max = Convert.ToDouble(tempItem[1]);
                            if (hex_number >= min && hex_number <= max)
                            {
                                isTure = false;
                                break;
                            }
                        }
                        else
                        {
                            var hex_number2 = Convert.ToDouble(itemCompare);
                            if (hex_number == hex_number2)
                            {
                                isTure = false;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    if (list_compare_value.Contains(itemValue) || string.IsNullOrEmpty(itemValue))
                    {
                        isTure = false;
                    }
                }
                return isTure;
            }, null);
            return tcs;
        }
        /// <summary>
        /// Identical to the 0x20 variant, except that equal receives code 0x01.
        /// </summary>
        public async Task<StatusTask> LongRunningIsSendReadMessage01_disEqualAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            StatusTask tcs = await equal(VM_AutoUConfigueModelParas, cancellationToken, 0x01, (string[] list_compare_value, bool result, string itemValue) =>
            {
                bool isTure = true;
                if (double.TryParse(itemValue, out double hex_number))
                {
                    foreach (string itemCompare in list_compare_value)
                    {
                        if (itemCompare.Contains("(") && itemCompare.Contains(")") && itemCompare.Contains(","))
                        {
                            var tempItem = itemCompare.Trim('(', ')').Split(',');
                            var min = Convert.ToDouble(tempItem[0]);
                            var max = Convert.ToDouble(tempItem[1]);
                            if (hex_number >= min && hex_number <= max)
                            {
                                isTure = false;
                                break;
                            }
                        }
                        else
                        {
                            var hex_number2 = Convert.ToDouble(itemCompare);
                            if (hex_number == hex_number2)
                            {
                                isTure = false;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    if (list_compare_value.Contains(itemValue) || string.IsNullOrEmpty(itemValue))
                    {
                        isTure = false;
                    }
                }
                return isTure;
            }, null);
            return tcs;
        }
    }
}
