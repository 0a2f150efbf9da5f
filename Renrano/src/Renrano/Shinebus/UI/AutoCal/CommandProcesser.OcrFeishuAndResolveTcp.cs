/*
 * These are step handlers for an automated step sequence. Each one takes a step's view model, acts
 * on it and writes the outcome to the step's output_value. The two read-message pairs hand a
 * register code (0x20 or 0x01) to the shared equal routine, along with either a value comparer or
 * a result filter. The OCR step repeats camera capture, external text recognition and a substring
 * check; the three Feishu steps send a message, urgent message or urgent call and then poll for a
 * reply through CheckMessageStatusAsync. A non-empty maximum_number_of_retries turns each loop
 * into one pass that ends in TimeoutException unless it succeeds, and the static ErrorHasSend
 * flag, set once a reply is seen, makes later Feishu steps skip sending. The remaining handlers
 * react to serial responses, and ResolveTCP turns raw registers into a string according to the
 * register type.
 */
using Renrano.Component.Cls;
using static Renrano.Component.Cls.TaskUtils;
using Renrano.Component.UC;
using Renrano.Core;
using Renrano.DuiHelpers;
using Renrano.SQLite;
using ShineBus.Common;
using static ShineBus.Common.AllEvent;
using static ShineBus.SerialPortHelper.ServerSerialPort;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reactive.Subjects;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Renrano.Shinebus.UI.AutoCal
{
    public partial class CommandProcesser
    {
        #region Old
        public async Task<StatusTask> LongRunningIsSendReadMessage20_Async(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            // Only a result filter is supplied, with no value comparer; the lambda receives the
            // verdict equal has already reached and can only turn it to false, never from false to
            // true.
            var tcs = await equal(VM_AutoUConfigueModelParas, cancellationToken, 0x20, null, (result, item) =>
            {
                //解决识别为空字符bug,识别为空字符为false 继续识别
                if (String.IsNullOrEmpty(item))
                {
                    result = false;
                }
                return result;
            });
            return tcs;
        }

        public async Task<StatusTask> LongRunningIsSendReadMessage01_Async(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            // Identical to the 0x20 filter variant except for the code 0x01 passed to equal.
            var tcs = await equal(VM_AutoUConfigueModelParas, cancellationToken, 0x01, null, (result, item) =>
            {
                //解决识别为空字符bug,识别为空字符为false 继续识别
                if (String.IsNullOrEmpty(item))
                {
                    result = false;
                }
                return result;
            });
            return tcs;
        }

        public async Task<StatusTask> LongRunningIsSendReadMessage20_EqualAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            // The comparer accepts an item when it falls inside any "(low,high)" range entry,
            // numerically equals any plain numeric entry, or is an exact string member of the
            // list. Entries are tried in list order and the first hit returns true.
            var tcs = await equal(VM_AutoUConfigueModelParas, cancellationToken, 0x20, (list_compare_value, result, itemValue) =>
            {
                if (double.TryParse(itemValue, out double snNum))
                {
                    foreach (var compareNumber in list_compare_value)
                    {
                        // An entry counts as a range only if it contains both parentheses and a
                        // comma, so "(10,20)" is a range while "10,20" is not; the second form
                        // fails double.TryParse under a culture that uses '.' for decimals and is
                        // left to the final string match.
                        bool isRangeValue = compareNumber.Contains("(") && compareNumber.Contains(")") && compareNumber.Contains(",");
                        if (isRangeValue)
                        {
                            // Trace: "(10,20)" is trimmed to "10,20" and split into "10" and "20",
                            // so an item of "15" passes (10 <= 15 <= 20) and both bounds are
                            // inclusive. Any third comma-separated part is ignored.
                            var strings = compareNumber.Trim('(', ')').Split(',');
                            double v1 = Convert.ToDouble(strings[0]);
                            double v2 = Convert.ToDouble(strings[1]);
                            if (snNum >= v1 && snNum <= v2)
                            {
                                return true;
                            }
                        }
                        else if (double.TryParse(compareNumber, out double strNum))
                        {
                            // Numeric equality, so the item "5.0" matches the entry "5" even
                            // though the strings differ.
                            if (snNum == strNum)
                            {
                                return true;
                            }
                        }
                    }
                }
                // Reached for non-numeric items such as "V2", and for numeric items no entry
                // matched; it requires an exact, case-sensitive string equal to one of the list
                // entries.
                return list_compare_value.Contains(itemValue);
            }, null);
            return tcs;
        }

        public async Task<StatusTask> LongRunningIsSendReadMessage01_EqualAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            // Same comparer as the 0x20 variant above, repeated in full; a change to range or
            // numeric matching has to be made in both places.
            var tcs = await equal(VM_AutoUConfigueModelParas, cancellationToken, 0x01, (list_compare_value, result, itemValue) =>
            {
                if (double.TryParse(itemValue, out double snNum))
                {
                    foreach (var compareNumber in list_compare_value)
                    {
                        bool isRangeValue = compareNumber.Contains("(") && compareNumber.Contains(")") && compareNumber.Contains(",");
                        if (isRangeValue)
                        {
                            var strings = compareNumber.Trim('(', ')').Split(',');
                            double v1 = Convert.ToDouble(strings[0]);
                            double v2 = Convert.ToDouble(strings[1]);
                            if (snNum >= v1 && snNum <= v2)
                            {
                                return true;
                            }
                        }
                        else if (double.TryParse(compareNumber, out double strNum))
                        {
                            if (snNum == strNum)
                            {
                                return true;
                            }
                        }
                    }
                }
                return list_compare_value.Contains(itemValue);
            }, null);
            return tcs;
        }

        public async Task LongRunningIsOCRRecognize_Async(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            // Cleared on the first pass when a retry limit is configured; it both stops the while
            // loop and triggers the TimeoutException below.
            bool isLongTerm = true;
            var vm = VM_AutoUConfigueModelParas;
            AutoUConfigueModel dataModel = VM_AutoUConfigueModelParas.DataModel as AutoUConfigueModel;
            // Reports the step index, step name and the output_value left by any earlier run
            // before recognition begins.
            NotifiedMessage?.Invoke($"当前工步索引:{vm.step_index},{vm.step_name},当前识别值:{dataModel.output_value}", vm, this);
            while (isLongTerm)
            {
                // Both the caller's token and the shared main-read token are checked at the top of
                // every pass, so cancelling either ends the loop with OperationCanceledException.
                cancellationToken.ThrowIfCancellationRequested();
                UI.AutoCal.UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                try
                {
                    // Only the presence of maximum_number_of_retries is tested, not its number, so
                    // any non-empty value means exactly one recognition attempt.
                    if (!String.IsNullOrEmpty(VM_AutoUConfigueModelParas.maximum_number_of_retries))
                    {
                        isLongTerm = false;
                    }
                    var orcPath = Path.Combine(UI.AutoCal.UCAutoUpdateVerSec.extractDirectory, "RenranoOCRRec", "PaddleOCRSharpDemo.exe");
                    // A closed camera and a missing recognizer executable give the same
                    // output_value text. This branch skips the interval delay, so the next pass
                    // starts at once.
                    if (!DetectorMatchHelper.instanceDetector.IsOpen() || !File.Exists(orcPath))
                    {
                        dataModel.output_value = "未打开摄像头";
                    }
                    else
                    {
                        var resultBmp = DetectorMatchHelper.instanceDetector.GetBitmap();
                        if (resultBmp != null)
                        {
                            // Every capture overwrites the same PNG, and the recognizer is then
                            // pointed at that path, so the image must be saved before
                            // GetTextAndImage runs.
                            var filePath = Path.Combine(Service.ProgramDir, "Config", "AutoUpdateVerSecDirectory", "TemplateImages", "OCRoutput.png");
                            resultBmp.Save(filePath, System.Drawing.Imaging.ImageFormat.Png);
                            var sb = await UI.AutoCal.UCAutoUpdateVerSec.GetTextAndImage(filePath);
                            var restring = sb.ToString();
                            if (!String.IsNullOrEmpty(restring))
                            {
                                // A null deserialization result leaves output_value as it was and
                                // falls through to the interval delay and the next pass.
                                var ocrResult = DuiHelperJson.JsonToObject<OCRResult>(restring);
                                if (ocrResult != null)
                                {
                                    // SelectMany over each block's Text yields its characters, so
                                    // all blocks are concatenated with no separator; blocks "V1."
                                    // and "2.3" become "V1.2.3".
                                    dataModel.output_value = string.Join("", ocrResult.TextBlocks.SelectMany(x => x.Text ));
                                    // This is a substring test, not equality: compare_value "1.2"
                                    // is found in "V1.2.3". An empty compare_value matches any
                                    // recognized text.
                                    if (dataModel.output_value.Contains(dataModel.compare_value))
                                    {
                                        // On success the step still waits one interval before
                                        // breaking, and this wait can be cancelled through the
                                        // main-read token.
                                        if (int.TryParse(VM_AutoUConfigueModelParas.interval_time, out int i_time))
                                            await Task.Delay(i_time, UI.AutoCal.UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token);
                                        break;
                                    }
                                }
                            }
                            else {
                                // An empty response from the recognizer is recorded as "Error" and
                                // the loop retries after the interval.
                                dataModel.output_value = $"Error";
                            }
                        }
                        else
                        {
                            dataModel.output_value = "未打开摄像头";
                        }
                        // The interval is parsed again on every pass; a missing or non-numeric
                        // interval_time means no pause between attempts.
                        if (int.TryParse(VM_AutoUConfigueModelParas.interval_time, out int interval_time))
                            await Task.Delay(interval_time, UI.AutoCal.UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token);
                    }
                }
                catch (OperationCanceledException ex)
                {
                    // Cancellations from the tokens or from Task.Delay reach the caller unchanged;
                    // other exceptions are not caught here either.
                    throw;
                }
                if (isLongTerm == false)
                {
                    // Reached only when no success break happened during the single permitted
                    // pass.
                    throw new TimeoutException();
                }
            }
        }

        /// <summary>
        /// 消息发送内容
        /// </summary>
        public async Task LongRunningFeishuSendMessage_Async(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            // Sends a Feishu message built from write_value and keeps resending until a reply is
            // detected; each pass sends a new message and waits up to one minute for an answer.
            bool isLongTerm = true;
            VM_AutoUConfigueModel vm = VM_AutoUConfigueModelParas;
            AutoUConfigueModel dataModel = VM_AutoUConfigueModelParas.DataModel as AutoUConfigueModel;
            this.NotifiedMessageShowStep(vm);
            // Once any earlier Feishu step has seen a reply, the shared flag stays set, and this
            // step records the replied text and sends nothing.
            if (UI.AutoCal.UCAutoUpdateVerSec.ErrorHasSend)
            {
                dataModel.output_value = "消息已读且回复";
                return;
            }
            while (isLongTerm)
            {
                cancellationToken.ThrowIfCancellationRequested();
                UI.AutoCal.UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                try
                {
                    if (!String.IsNullOrEmpty(VM_AutoUConfigueModelParas.maximum_number_of_retries))
                    {
                        isLongTerm = false;
                    }
                    if (VM_AutoUConfigueModelParas != null)
                    {
                        if (!String.IsNullOrEmpty(vm.write_value))
                        {
                            string[] datas = vm.write_value.Split('|');
                            // write_value must split on '|' into exactly two parts; otherwise
                            // nothing is sent and the pass only waits the interval.
                            if (!String.IsNullOrEmpty(vm.write_value) && vm.write_value.Split('|').Length == 2)
                            {
                                string chat_id = string.Empty;
                                // The first part becomes a one-element recipient list and the
                                // second the message text, so "id|hello" sends "hello" to "id".
                                // The returned string is the message id used for polling.
                                string isSendMessage_id = await FeishuAPIHelperUsage.feishuAPIHelperUsageInstance.SendMessageUrl(new List<string>()
                                    {
                                        datas[0],
                                    },
                                    datas[1], (o) =>
                                    {
                                        // chat_id is filled only if the helper invokes this
                                        // callback; otherwise it stays empty when it is handed to
                                        // the poll.
                                        chat_id = o.data.chat_id;
                                    });
                                var dateTime2 = DateTime.Now;
                                // DateTime.Now is local time, so it is converted to UTC before
                                // the UTC epoch is subtracted.
                                var unixTimestamp = (long)(dateTime2.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
                                // The timestamp is taken after the send returns, in whole seconds,
                                // and is passed as a string to bound the reply search.
                                var re_CheckMessageStatus = await CheckMessageStatusAsync(isSendMessage_id, chat_id, unixTimestamp.ToString(), dataModel, cancellationToken);
                                if (re_CheckMessageStatus)
                                {
                                    // A reply ends the step without an exception; without one, the
                                    // loop waits the interval and sends again.
                                    break;
                                }
                            }
                        }
                    }
                    // Reached after an unconfirmed send or an unusable write_value.
                    if (int.TryParse(VM_AutoUConfigueModelParas.interval_time, out int interval_time))
                        await Task.Delay(interval_time, UI.AutoCal.UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token);
                }
                catch (OperationCanceledException ex)
                {
                    throw;
                }
                if (isLongTerm == false)
                {
                    throw new TimeoutException();
                }
            }
        }

        /// <summary>
        /// Polls Feishu for a reply to one sent message for up to one minute, checking every ten
        /// seconds. On success it records the read text, sets the shared ErrorHasSend flag and
        /// returns true; on timeout it records the unread text and returns false.
        /// </summary>
        public async Task<bool> CheckMessageStatusAsync(string isSendMessage_id, string chat_id, string unixTimestamp, AutoUConfigueModel dataModel, CancellationToken cancellationToken)
        {
            TimeSpan timeout = TimeSpan.FromMinutes(1);
            DateTime startTime = DateTime.Now;
            TimeSpan delay = TimeSpan.FromSeconds(10);
            // The elapsed time is checked before each poll: with fast calls, polls run at about 0,
            // 10, 20, 30, 40 and 50 seconds, and the loop exits near 60 seconds. Slow API calls
            // reduce the number of polls.
            while (DateTime.Now - startTime < timeout)
            {
                cancellationToken.ThrowIfCancellationRequested();
                UI.AutoCal.UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                // The callback URL call is made on every poll before the reply check, and its
                // string result does not affect the outcome.
                string result = await FeishuAPIHelperUsage.feishuAPIHelperUsageInstance.SendMessageCallbackUrlAsync(isSendMessage_id);
                bool resultIsSendFormUser = await FeishuAPIHelperUsage.feishuAPIHelperUsageInstance.GetCallbackAsync(chat_id, isSendMessage_id, unixTimestamp.ToString());
                // Success requires both a non-empty message id and a positive reply check; the
                // non-short-circuit & evaluates both sides, and both are already computed anyway.
                if (!String.IsNullOrEmpty(isSendMessage_id) & resultIsSendFormUser)
                {
                    dataModel.output_value = "消息已读";
                    // This static flag is shared by every Feishu step handler, and once true it
                    // makes them return early without sending.
                    UI.AutoCal.UCAutoUpdateVerSec.ErrorHasSend = true;
                    return true;
                }
                // The pause observes only the main-read token; the caller's token is checked again
                // at the start of the next poll.
                await Task.Delay(delay, UI.AutoCal.UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token);
            }
            dataModel.output_value = "消息未在规定时间内读取";
            return false;
        }
        /// <summary>
        /// url发送加急消息
        /// </summary>
        public async Task LongRunningUrgentMessageUrl_Async(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            // This first check returns before the step notification and leaves output_value
            // untouched, unlike the flag check further down.
            if (UCAutoUpdateVerSec.ErrorHasSend)
                return; // 跳出方法不再执行
            bool isLongTerm = true;
            VM_AutoUConfigueModel vm = VM_AutoUConfigueModelParas;
            AutoUConfigueModel dataModel = VM_AutoUConfigueModelParas.DataModel as AutoUConfigueModel;
            this.NotifiedMessageShowStep(vm);
            if (UI.AutoCal.UCAutoUpdateVerSec.ErrorHasSend)
            {
                dataModel.output_value = "消息已读且回复";
                return;
            }
            while (isLongTerm)
            {
                cancellationToken.ThrowIfCancellationRequested();
                UI.AutoCal.UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                try
                {
                    if (!String.IsNullOrEmpty(VM_AutoUConfigueModelParas.maximum_number_of_retries))
                    {
                        isLongTerm = false;
                    }
                    if (VM_AutoUConfigueModelParas != null)
                    {
                        if (!String.IsNullOrEmpty(vm.write_value))
                        {
                            string[] datas = vm.write_value.Split('|');
                            if (!String.IsNullOrEmpty(vm.write_value) && vm.write_value.Split('|').Length == 2)
                            {
                                string chat_id = string.Empty;
                                // Same send-and-poll flow as LongRunningFeishuSendMessage_Async,
                                // but it goes through the urgent-message helper; write_value
                                // follows the same two-part rule.
                                string isSendMessage_id = await FeishuAPIHelperUsage.feishuAPIHelperUsageInstance.SendUrgentMessageUrl(new List<string>()
                                    {
                                        datas[0],
                                    },
                                    datas[1], (o) =>
                                    {
                                        chat_id = o.data.chat_id;
                                    });
                                // 获取当前时间
                                var dateTime2 = DateTime.Now;
                                // 将时间转换为 Unix 时间戳
                                var unixTimestamp = (long)(dateTime2.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
                                var re_CheckMessageStatus = await CheckMessageStatusAsync(isSendMessage_id, chat_id, unixTimestamp.ToString(), dataModel, cancellationToken);
                                if (re_CheckMessageStatus)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    if (int.TryParse(VM_AutoUConfigueModelParas.interval_time, out int interval_time))
                        await Task.Delay(interval_time, UI.AutoCal.UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token);
                }
                catch (OperationCanceledException ex)
                {
                    throw;
                }
                if (isLongTerm == false)
                {
                    throw new TimeoutException();
                }
            }
        }

        /// <summary>
        /// url发送加急电话
        /// </summary>
        public async Task LongRunningFeishuSendUrgentPhone_Async(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            // Same send-and-poll flow and retry rules as the plain message step, but it uses the
            // urgent-phone helper.
            bool isLongTerm = true;
            VM_AutoUConfigueModel vm = VM_AutoUConfigueModelParas;
            AutoUConfigueModel dataModel = VM_AutoUConfigueModelParas.DataModel as AutoUConfigueModel;
            this.NotifiedMessageShowStep(vm);
            if (UI.AutoCal.UCAutoUpdateVerSec.ErrorHasSend)
            {
                dataModel.output_value = "消息已读且回复";
                return;
            }
            while (isLongTerm)
            {
                cancellationToken.ThrowIfCancellationRequested();
                UI.AutoCal.UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                try
                {
                    if (!String.IsNullOrEmpty(VM_AutoUConfigueModelParas.maximum_number_of_retries))
                    {
                        isLongTerm = false;
                    }
                    if (VM_AutoUConfigueModelParas != null)
                    {
                        if (!String.IsNullOrEmpty(vm.write_value))
                        {
                            string[] datas = vm.write_value.Split('|');
                            if (!String.IsNullOrEmpty(vm.write_value) && vm.write_value.Split('|').Length == 2)
                            {
                                string chat_id = string.Empty;
                                // The recipient comes from the first '|' part and the text from
                                // the second, as in the other Feishu steps, and chat_id is taken
                                // from the callback.
                                string isSendMessage_id = await FeishuAPIHelperUsage.feishuAPIHelperUsageInstance.SendUrgentPhoneUrl(new List<string>()
                                    {
                                        datas[0],
                                    },
                                    datas[1], (o) =>
                                    {
                                        chat_id = o.data.chat_id;
                                    });
                                // 获取当前时间
                                var dateTime2 = DateTime.Now;
                                // 将时间转换为 Unix 时间戳
                                var unixTimestamp = (long)(dateTime2.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
                                var re_CheckMessageStatus = await CheckMessageStatusAsync(isSendMessage_id, chat_id, unixTimestamp.ToString(), dataModel, cancellationToken);
                                if (re_CheckMessageStatus)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    if (int.TryParse(VM_AutoUConfigueModelParas.interval_time, out int interval_time))
                        await Task.Delay(interval_time, UI.AutoCal.UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token);
                }
                catch (OperationCanceledException ex)
                {
                    throw;
                }
                if (isLongTerm == false)
                {
                    throw new TimeoutException();
                }
            }
        }

        private void onError(SerialPortSendModel model, string arg2)
        {
            try
            {
                if (model.NewCurrentModbusModel.obj != null)
                {
                    if (model.NewCurrentModbusModel.FuncCode == 3)
                    {

                    }
                }
                else
                {
                    if (model.CurrentModbusModel.FuncCode == 3 || model.CurrentModbusModel.FuncCode == 4)
                    {

                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception while inspecting the model is logged instead of propagating to the
                // code that raised the error callback.
                DuiHelperLog.WriteErrorLog(ex);
            }
        }

        private void OnResolveSingleData(object sender, SendEventArgs e)
        {
            // Only responses whose sender flag marks a set operation, in English or Chinese, are
            // handled; all others are ignored.
            if (e.Sender.Flag.Contains("Set") || e.Sender.Flag.Contains("设置"))
            {
                if (e.Sender.obj != null)
                {
                    // The view model is pushed to subscribers before output_value is updated
                    // below, so a subscriber that reads output_value at once sees the previous
                    // value. obj must be a VM_AutoUConfigueModel or the cast throws.
                    _dataReceivedSubject.OnNext((VM_AutoUConfigueModel)e.Sender.obj);
                    // Function 6 copies the response content into output_value, functions 5 and 10
                    // record "ok", and any other function leaves output_value unchanged.
                    if (e.Sender.Function == 6)
                    {
                        VM_AutoUConfigueModel vm = (VM_AutoUConfigueModel)e.Sender.obj;
                        vm.output_value = e.Sender.Content;
                    }
                    else if (e.Sender.Function == 5)
                    {
                        VM_AutoUConfigueModel vm = (VM_AutoUConfigueModel)e.Sender.obj;
                        vm.output_value = "ok";
                    }
                    else if (e.Sender.Function == 10)
                    {
                        VM_AutoUConfigueModel vm = (VM_AutoUConfigueModel)e.Sender.obj;
                        vm.output_value = "ok";
                    }
                }
            }
        }

        /// <summary>
        /// Forwards a non-empty register payload to both array resolvers, passing the sender's
        /// slave code along.
        /// </summary>
        private void OnResolveParaData(SerialPortSendModel serialPortSendModel, List<int> ReceivedListFrom4To7, ushort ip, string message, bool arg5, string sRecvCode)
        {
            try
            {
                // An empty payload is skipped entirely, so neither resolver runs.
                if (ReceivedListFrom4To7.Count > 0)
                {
                    // Both resolvers share one try block, so an exception in the first skips the
                    // second and is only logged.
                    ResolveReceivedArrayData(serialPortSendModel, ReceivedListFrom4To7, ip, message, sRecvCode, serialPortSendModel.SlaveCode);
                    ResolveReceivedArrayDataTemp(serialPortSendModel, ReceivedListFrom4To7, ip, message, sRecvCode, serialPortSendModel.SlaveCode);
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Decodes registers into a string by register type. Every case returns during the first
        /// loop pass, so decoding always starts at index 0; with an empty list or a type no case
        /// covers, the result is an empty string.
        /// </summary>
        private string ResolveTCP(int count, ReadRegisterType readRegisterType, List<ushort> ReceivedListData, ushort itemdata, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            // A constant 1 is handed to every numeric helper below.
            double index_A = 1;
            string result = string.Empty;
            for (int j = 0; j < ReceivedListData.Count; j++)
            {
                switch (readRegisterType)
                {
                    case ReadRegisterType.int32:
                        // Two-register types pair itemdata with ReceivedListData[1], so the list
                        // needs at least two entries or indexing throws.
                        result = DuiHelperModbusProtocol.GetTwoRegisterValueSigned(index_A, itemdata, ReceivedListData[j + 1]);
                        return result;
                    case ReadRegisterType.u32:
                        result = DuiHelperModbusProtocol.GetTwoRegisterValue(index_A, itemdata, ReceivedListData[j + 1]);
                        return result;
                    case ReadRegisterType.u16:
                        // For u16 and int16 a count of 2 selects the two-register helper, and any
                        // other count reads itemdata alone.
                        if (count == 2)
                        {
                            result = DuiHelperModbusProtocol.GetTwoRegisterU16Value(index_A, itemdata, ReceivedListData[j + 1]);
                            return result;
                        }
                        else
                        {
                            result = DuiHelperModbusProtocol.GetUshortRegister(index_A, itemdata);
                            return result;
                        }
                    case ReadRegisterType.int16:
                        if (count == 2)
                        {
                            result = DuiHelperModbusProtocol.GetTwoRegister16Value(index_A, itemdata, ReceivedListData[j + 1]);
                            return result;
                        }
                        else
                        {
                            // The cast reinterprets the bits as signed, so 0xFFFF is passed as -1.
                            result = DuiHelperModbusProtocol.GetUshortRegister(index_A, (short)itemdata);
                            return result;
                        }
                    case ReadRegisterType.u16Bit:
                        // If either startbit or bit_length fails to parse, the result stays empty.
                        // Bit length is passed first and start bit second, and the bits come from
                        // ReceivedListData[0], not from itemdata.
                        if (ushort.TryParse(VM_AutoUConfigueModelParas.startbit, out ushort a) && int.TryParse(VM_AutoUConfigueModelParas.bit_length, out int b))
                        {
                            result = DuiHelperModbusProtocol.ReadValue(b, a, ReceivedListData[j]).ToString();
                        }
                        return result;
                    case ReadRegisterType.ASCII:
                        for (int i = 0; i < count; i++)
                        {
                            // BitConverter returns the low byte first on a little-endian host, and
                            // Reverse puts the high byte first: 0x4142 gives "AB". Each byte is
                            // decoded on its own, so bytes of 0x80 and above do not form
                            // multi-byte characters.
                            List<string> registerList = BitConverter.GetBytes(ReceivedListData[j + i])
                                                    .Reverse()
                                                    .Select(O => Encoding.UTF8.GetString(new byte[] { O }))
                                                    .ToList();
                            string val = string.Join("", registerList);
                            // NUL padding is stripped, so register 0x4100 contributes "A". The
                            // list must hold at least count entries.
                            result += val.Replace("\0", "");
                        }
                        return result;
                    case ReadRegisterType.UTF8:
                        // Unlike the ASCII case, all bytes are gathered before a single decode, so
                        // a multi-byte UTF-8 character that spans registers decodes correctly;
                        // NULs are removed after decoding.
                        List<byte> utf8Bytes = new List<byte>();
                        for (int i = 0; i < count; i++)
                        {
                            utf8Bytes.AddRange(BitConverter.GetBytes(ReceivedListData[j + i]).Reverse());
                        }
                        result += Encoding.UTF8.GetString(utf8Bytes.ToArray()).Replace("\0", "");
                        return result;
                    // Same byte order as ASCII, but NUL characters are kept in the result.
                    case ReadRegisterType.Asc:
                        for (int i = 0; i < count; i++)
                        {
                            List<string> registerList = BitConverter.GetBytes(ReceivedListData[j + i])
                                                    .Reverse()
                                                    .Select(O => Encoding.UTF8.GetString(new byte[] { O }))
                                                    .ToList();
                            string val = string.Join("", registerList);
                            result += val;
                        }
                        return result;
                    case ReadRegisterType.pv1_upper_bit8:
                        // The three pv1 cases use fixed arguments in the same length-then-start
                        // order as u16Bit: 8 and 0 here, 4 and 4 for the lower nibble, and 4 and 0
                        // for the upper.
                        result = DuiHelperModbusProtocol.ReadValue(8, 0, ReceivedListData[j]).ToString();
                        return result;
                    case ReadRegisterType.pv1_lower_bit4:
                        result = DuiHelperModbusProtocol.ReadValue(4, 4, ReceivedListData[j]).ToString();
                        return result;
                    case ReadRegisterType.pv1_upper_bit4:
                        result = DuiHelperModbusProtocol.ReadValue(4, 0, ReceivedListData[j]).ToString();
                        return result;
                }
            }
            // Reached only when the list is empty or the register type matched no case.
            return result;
        }
        #endregion
    }
}
