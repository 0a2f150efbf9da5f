/*
 * Runs an automated update-and-verify pass over every row of modelSettingSource, one row at a
 * time, driving relay registers on a fixture board over the serial port held by downloader. Each
 * row reads pre-update information, switches its relays to 1, waits for the device to enter and
 * leave update status, then reads versions afterwards and appends one CSV row to
 * StringBuilderOutput before exporting it. Rows whose Device contains "INV" follow one path. Other
 * rows follow a second path, which for FlagUpdate "store" first sends a shutdown, waits, resends a
 * time-setting message until a reply is seen, and polls grid status before waiting for the update.
 * Progress is shared through fields such as listResult, listDic, autoUpdateModelCurrent and
 * keyValuePairs, and cancellationTokenSourceMain can stop the run at many await points.
 */
using Renrano.Component;
using Renrano.DuiHelpers;
using Renrano.Shinebus.Helper;
using Newtonsoft.Json.Bson;
using ShineBus.Common;
using ShineBus.Model;
using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Renrano.Shinebus.UI.AutoCal
{
    public partial class UCDiskAutoUpdate : BaseUI
    {
        
        
        /// <summary>
        /// Processes the rows in list order. A version-count mismatch returns from the whole
        /// method, not just the row. Any exception, including cancellation, leaves the loop through
        /// the catch at the end, so later rows are not processed.
        /// </summary>
        private async Task SetSysSoftVerSec()
        {
            try
            {

                Action<string> mvc = null;
                
                // mvc starts as null, so ??= always assigns it here. It only forwards text to
                // RichboxOutputStrings and is the callback handed to CheckVersionAfter.
                mvc ??= (string s) =>
                {
                    RichboxOutputStrings(s);
                };
                RichboxOutputStrings("工装板置0中,请稍后...");
                // Every fixture relay is written to 0 before the first row, so each row starts
                // with no register left at 1 from an earlier run.
                SendWriteRelayAddressMessage(GetAllRelayAddress(), "0");

                // Drops frames already buffered on the downloader's port so that the first row
                // does not read stale replies.
                ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].Clear();
                for (int index = 0; index < modelSettingSource.Count; index++)
                {

                    // Checked once per row; ThrowIfCancellationRequested raises
                    // OperationCanceledException, which the outer catch handles.
                    if (cancellationTokenSourceMain.Token.IsCancellationRequested)
                    {
                        cancellationTokenSourceMain.Token.ThrowIfCancellationRequested();
                    }
                    ShowBeginStrings(index);
                    string MsgInfo = string.Empty;
                    
                    var dataUpdateModel = modelSettingSource[index];
                    // Per-row result text and the shared datastr are reset so values from the
                    // previous row cannot leak into this one.
                    dataUpdateModel.MeaasgeResultActual = "";
                    datastr = string.Empty;

                    // RegisterAddress is a semicolon list of hex values; "0x" is stripped and each
                    // part is parsed base 16, e.g. "0x10;0x1A" gives [16, 26]. A part that is not
                    // valid hex throws FormatException and ends the run through the catch.
                    List<ushort> listRelayArray = dataUpdateModel.RegisterAddress.Split(';').Select(o => Convert.ToUInt16(o.Replace("0x", ""), 16)).ToList();
                    List<string> listFlagupdate = dataUpdateModel.FlagUpdate.Split(';').ToList();
                    List<string> listfirstVersions = dataUpdateModel.VersionFirst.Split(';').ToList();
                    List<string> listSecVersions = dataUpdateModel.VersionSec.Split(';').ToList();
                    List<string> RegisterArray = dataUpdateModel.Register.Split(';').ToList();

                    // When the lists of first versions, second versions and register names differ
                    // in length, a message is shown and the method returns, skipping all remaining
                    // rows.
                    if (listfirstVersions.Count != listfirstVersions.Count || listfirstVersions.Count != RegisterArray.Count || listSecVersions.Count != RegisterArray.Count)
                    {
                        ShinebusHelpWin.ShowMessage("检查文件中版本数里");
                        return;
                    }
                    // listDic is rebuilt per row and passed to CheckVersionAfter. It maps each
                    // register name to its first and second versions concatenated, e.g. Register
                    // "A;B", VersionFirst "1;2", VersionSec "x;y" gives A→"1x", B→"2y". A repeated
                    // register name keeps its first entry.
                    listDic = new Dictionary<string, string>();
                    for (int i = 0; i < listfirstVersions.Count; i++)
                    {
                        if (!listDic.ContainsKey(RegisterArray[i]))
                        {
                            listDic.Add(RegisterArray[i], listfirstVersions[i] + listSecVersions[i]);
                        }
                        
                    }
                    // The row's settings, joined by commas, become the leading part of the CSV
                    // line built after the update.
                    string title = dataUpdateModel.Index + "," + dataUpdateModel.RegisterAddress + "," + dataUpdateModel.Device + "," + dataUpdateModel.FlagUpdate + "," + dataUpdateModel.Meaasge1 + "," +dataUpdateModel.VersionFirst+","+dataUpdateModel.VersionSec+"," + dataUpdateModel.PMCout + "," + dataUpdateModel.MeaasgeResult;
                    string dir = Path.Combine(pathSourceString, dataUpdateModel.RegisterAddress);
                    // The log name is the register address text, then "485_", then a timestamp
                    // down to milliseconds, so two rows started in the same millisecond would
                    // share a name.
                    string fileName = dataUpdateModel.RegisterAddress +"485_"+DateTime.Now.ToString("yyyyMMddHHmmssfff");
                    InitialToLogStrings(fileName, "Logs");
                    List<string> listFile = new List<string>()
                    {
                        fileName
                    };


                    // The label is changed through HelperWin.UpdateUI because the method runs
                    // across awaits and may not be on the UI thread.
                    HelperWin.UpdateUI(this, () =>
                    {
                        lblCurrentUpdateRegisterAddress.Text = dataUpdateModel.RegisterAddress;
                    });
                    // autoUpdateModelCurrent is a shared field; the Device check below and the
                    // store path read the row through it.
                    autoUpdateModelCurrent = dataUpdateModel;
                    // Only one name is in listFile here, so allFileName holds it without any "$"
                    // separator.
                    dataUpdateModel.allFileName = string.Join("$", listFile);
                    mvc("读取信息...");
                    // watch covers the initial delay and the wait for update status; it is handed
                    // to CalculateUpdateTimeSpan after IsInUpdateSuccessful.
                    Stopwatch watch = new Stopwatch();
                    watch.Start();
                    // The delay takes the main token, so a cancellation during the wait throws
                    // immediately instead of waiting out TimesWaitReadMessageBegin.
                    await Task.Delay(TimesWaitReadMessageBegin, cancellationTokenSourceMain.Token);
                    cancellationTokenSourceMain.Token.ThrowIfCancellationRequested();
                    // Frames buffered during the delay are discarded before this row's relays go
                    // to 1.
                    ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].Clear();
                    SendWriteRelayAddressMessage(listRelayArray, "1");
                    // Contains is an ordinal, case-sensitive match, so a Device of "inv" takes the
                    // other path.
                    if (autoUpdateModelCurrent.Device.Contains("INV"))
                    {
                        Stopwatch watchINV = new Stopwatch();
                        watchINV.Start();
                        // The pre-update strings are later paired index by index with the
                        // post-update list to form "before|after" cells.
                        List<string> listErrorMSGStrings = RichBoxGetAllPMBMINVInformation("升级前", dataUpdateModel);

                        RichboxOutputStrings("工装板的寄存器" + string.Join(",", listRelayArray) + "置1");
                        await IsInUpdateSuccessful();

                        CalculateUpdateTimeSpan(watch);

                        List<string> listCurrent = new List<string>();
                        bool isOkSendOpen = await IsInUpdateStatusStepOne(dataUpdateModel, listRelayArray);

                        // When step one fails, the row is marked "false", relays are reset, errors
                        // are written and the result is recorded, then continue skips to the next
                        // row without adding a CSV line for this one.
                        if (isOkSendOpen == false)
                        {
                            
                            
                            RichboxOutputStrings(dataUpdateModel.RegisterAddress + "：升级失败");
                            dataUpdateModel.MeaasgeResultActual = "false";
                            FailedsetZeroAddress();
                            writeErrorStrings(listErrorMSGStrings);
                            listResult.Add(dataUpdateModel.MeaasgeResultActual);
                            continue;
                        }
                        cancellationTokenSourceMain.Token.ThrowIfCancellationRequested();
                        // A separate token source lets the normal-status check be stopped on
                        // timeout without cancelling the whole run.
                        CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
                       var taskNomal= IsNormalStatus(cancellationTokenSource.Token,()=>  IsNormal(), ()=> GetTimeOutRichboxOutput(), relayset0: false);
                        // Races the normal-status check against Task.Delay(timeSpan). The delay is
                        // not cancelled when the check wins and simply runs to completion.
                        var finishedTask = await Task.WhenAny(taskNomal, Task.Delay(timeSpan));




                        // Awaiting the finished task rethrows any exception it raised, which then
                        // reaches the outer catch.
                        if (finishedTask == taskNomal)
                        {
                            //超时前任务已完成

                            (bool,int) flagResult=await taskNomal;


                        }
                        else
                        {
                            // On timeout the result is recorded here, and the check at 186 stops
                            // it being added a second time.
                            dataUpdateModel.MeaasgeResultActual = "false";

                            RichboxOutputStrings(timeSpan_string);
                            FailedsetZeroAddress();
                            listResult.Add(dataUpdateModel.MeaasgeResultActual);
                            // Cancelling the private token signals IsNormalStatus to stop; the
                            // main token is untouched, so the run goes on to the version check.
                            cancellationTokenSource.Cancel();

                        }
                        cancellationTokenSource.Dispose();





                        if (cancellationTokenSourceMain.Token.IsCancellationRequested) cancellationTokenSourceMain.Token.ThrowIfCancellationRequested();
                        listCurrent = await CheckVersionAfter(mvc, dataUpdateModel, listDic, listCurrent);
                        // Any value other than "false" becomes "success", so only the failure
                        // branches above leave the row marked "false".
                        if (   dataUpdateModel.MeaasgeResultActual != "false" ||    string.IsNullOrEmpty(   dataUpdateModel.MeaasgeResultActual))
                        {
                            dataUpdateModel.MeaasgeResultActual = "success";
                        }



                        watchINV.Stop();
                        RichboxOutputStrings($"升级时长:{watchINV.ElapsedMilliseconds}ms");
                        // getMin formats the elapsed milliseconds; a null result becomes an empty
                        // string so the CSV cell is still present.
                        MsgInfo = watchINV.ElapsedMilliseconds.getMin() ?? "";

                     
                        // The three extra cells are Remark values looked up by name in
                        // keyValuePairs[0]. If a name is missing, FirstOrDefault returns null, and
                        // reading Remark throws, which ends the run through the catch.
                        List<string>? rowStrings = new List<string>() { title, dataUpdateModel.MeaasgeResultActual, MsgInfo,
                        keyValuePairs[0].FirstOrDefault(o=>o.Name=="INV状态").Remark, keyValuePairs[0].FirstOrDefault(o=>o.Name=="逆变器故障码").Remark,
                        keyValuePairs[0].FirstOrDefault(o=>o.Name=="逆变器告警码").Remark

                        };
                        // listCurrent needs at least as many entries as listErrorMSGStrings. For
                        // example, "A" before and "B" after give the cell "A|B".
                        for (int i = 0; i < listErrorMSGStrings.Count; i++)
                        {
                            string strAdd = string.Empty;
                            var left = listErrorMSGStrings[i];
                            var right = listCurrent[i];
                            strAdd = left + "|" + right;
                            rowStrings.Add(strAdd);
                        }
                        string row = string.Join(",", rowStrings);
                        StringBuilderOutput.AppendLine(row);
                        // The export runs after every row, so results of finished rows are saved
                        // even if a later row ends the run.
                        await ExportFile(true);
                        RichboxOutputStrings(dataUpdateModel.RegisterAddress + "升级流程结束!");
                        // Adds the result only when the normal-status check finished in time; the
                        // timeout branch has already added it otherwise.
                        if (finishedTask == taskNomal)
                        {
                            listResult.Add(dataUpdateModel.MeaasgeResultActual);
                        }




                    }
                    else
                    {
                        Stopwatch watchPM = new Stopwatch();
                        watchPM.Start();
                        // Records whether a timeout branch has already added this row's result, so
                        // the add at the end of the path is skipped in that case.
                        bool isTimeOutPM = false;
                        List<string> listErrorMSGStrings = RichBoxGetAllPMBMINVInformation("升级前", dataUpdateModel);

                        RichboxOutputStrings("工装板的寄存器" + string.Join(",", listRelayArray) + "置1");
                        await IsInUpdateSuccessful();
                        CalculateUpdateTimeSpan(watch);

                        List<string> listCurrent = new List<string>();
                        cancellationTokenSourceMain.Token.ThrowIfCancellationRequested();
                        bool isOkSendOpen = await IsInUpdateStatusStepOne(dataUpdateModel, listRelayArray);
                        cancellationTokenSourceMain.Token.ThrowIfCancellationRequested();
                        // Rows flagged "store" ignore a failed step one here and skip the first
                        // normal-status race; their own sequence below does the waiting.
                        if (dataUpdateModel.FlagUpdate != "store")
                        {
                            if (isOkSendOpen == false)
                            {
                                RichboxOutputStrings("处于"+dataUpdateModel.FlagUpdate+ dataUpdateModel.RegisterAddress + "：升级失败");
                                dataUpdateModel.MeaasgeResultActual = "false";
                                FailedsetZeroAddress();
                                writeErrorStrings(listErrorMSGStrings);
                                listResult.Add(dataUpdateModel.MeaasgeResultActual);
                                continue;
                            }
                        }

                        if (dataUpdateModel.FlagUpdate!="store")
                        {
                            CancellationTokenSource cancellationTokenSource0 = new CancellationTokenSource();
                            var taskNomal= IsNormalStatus(cancellationTokenSource0.Token,()=>  IsNormal(), ()=> GetTimeOutRichboxOutput(), relayset0: false);
                            var finishedTask = await Task.WhenAny( taskNomal, Task.Delay(timeSpan));

                            if (finishedTask == taskNomal)
                            {
                                //超时前任务已完成
                                (bool,int) flagResult=await taskNomal;

                            }
                            else
                            {
                                dataUpdateModel.MeaasgeResultActual = "false";

                                RichboxOutputStrings(timeSpan_string);
                                FailedsetZeroAddress();
                                listResult.Add(dataUpdateModel.MeaasgeResultActual);
                                cancellationTokenSource0.Cancel();
                                isTimeOutPM = true;

                            }
                            cancellationTokenSource0.Dispose();
                        }


                        if (cancellationTokenSourceMain.Token.IsCancellationRequested) cancellationTokenSourceMain.Token.ThrowIfCancellationRequested();


                        if (dataUpdateModel.FlagUpdate== "store")
                        {
                            // autoUpdateModelCurrent is this row's model, so this parses the same
                            // addresses as listRelayArray and switches them back to 0 before the
                            // shutdown is sent.
                            List<ushort> Relay0Array = autoUpdateModelCurrent
                       .RegisterAddress.Split(';').Select(o => Convert.ToUInt16(o.Replace("0x", ""), 16)).ToList();

                            SendWriteRelayAddressMessage(Relay0Array, "0");

                            RichboxOutputStrings("工装板的寄存器" + string.Join(",", Relay0Array) + "置0");
                            RichboxOutputStrings("下发关机指令中...");

                            CancellationTokenSource cancellation = null;
                            bool isSendOpen = false;
                            sendPcanStatus = "";
                            // PMCout must be a plain integer; otherwise int.Parse throws and the
                            // run ends through the catch.
                            int CurrentPMcount = int.Parse(autoUpdateModelCurrent.PMCout);
            

                            // Each attempt gets a fresh token linked to the main one and limited
                            // to 30 s. The loop repeats until GetReceivedDataFromPcan reports
                            // true, so only main cancellation ends it otherwise.
                            while (!isSendOpen)
                            {
                                cancellationTokenSourceMain.Token.ThrowIfCancellationRequested();
                                cancellation = CancellationTokenSource.CreateLinkedTokenSource(cancellationTokenSourceMain.Token);
                                cancellation.CancelAfter(30000);
                                Enumerable.Range(0, 100).Select(i => i.ToString("X8")).ToList();
                                

                                sendPcanStatus = "";
                                isSendOpen=await GetReceivedDataFromPcan(cancellation);
                            }

                            // These lines only log. With a count of 2 both connections must report
                            // connected; with 1 only the first; any other count or state logs
                            // nothing.
                            if (CurrentPMcount == 2 && uC_PCan_PM2.ShowConnect() && uC_PCan_PM1.ShowConnect()) {

                                
                                RichboxOutputStrings("下发1A90FFF3成功");
                                RichboxOutputStrings("下发1A90FFF3成功");

                            }
                            else if (CurrentPMcount == 1 && uC_PCan_PM1.ShowConnect())
                            {
                                RichboxOutputStrings("下发1A90FFF3成功");


                            }
                            
                            // cancellation is never null here, because isSendOpen starts false and
                            // the loop body runs at least once.
                            cancellation.Dispose();

                            RichboxOutputStrings("当前电池进入休眠!");
                            // Fixed 60 s wait, which the main token can still cut short.
                            await Task.Delay(60000, cancellationTokenSourceMain.Token);

                            RichboxOutputStrings("下发开机指令中...");
                            // ReceivedOKOrder is a shared field cleared before sending; the wait
                            // loop below only ends once it turns true. IsOpenStartReadMessage
                            // stays true until the status polling starts.
                            ReceivedOKOrder = false;
                            int Count = 0;
                            IsOpenStartReadMessage = true;
                            RichboxOutputStrings("清空报文中");
                            while (ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].getCount() != 0) ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].Clear();

                            RichboxOutputStrings("已清空报文");
                            RichboxOutputStrings("等待校时回复中...");
                            await SendINVTimeSettingMessage();

                            // One second after the first send, then a resend every 60 s until a
                            // reply sets ReceivedOKOrder. Only the main token ends this wait if no
                            // reply arrives.
                            await Task.Delay(1000, cancellationTokenSourceMain.Token);

                            while (!ReceivedOKOrder)

                            {
                                await Task.Delay(60000, cancellationTokenSourceMain.Token);
                                Count++;
                                await SendINVTimeSettingMessage();
                            }
                            bool isNotInverter = false;


                            RichboxOutputStrings("判断INV状态中...");
                            IsOpenStartReadMessage = false;
                            while (isNotInverter == false)
                            {
                                cancellationTokenSourceMain.Token.ThrowIfCancellationRequested();



                                // Keeps the buffer at 100 frames or fewer before polling, so old
                                // frames do not pile up across passes.
                                while (ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].getCount() > 100)
                                {
                                    ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].Clear();
                                }

                                await Task.Delay(10000, cancellationTokenSourceMain.Token);
                                // Twenty rounds of a register read followed by a grid-status wait.
                                // Each wait has its own 60 s token that is not linked to the main
                                // token, so cancelling the run takes effect only between rounds.
                                for (int t = 0; t < 20; t++)
                                {
                                    downloader.ReadArrayRegisterData(4, CommonHelper.Address, 0, "PM", 45);
                                    CancellationTokenSource cancellationTokenSourceGridStatus = new CancellationTokenSource();
                                    cancellationTokenSourceGridStatus.CancelAfter(60000);
                                    bool isGrid = await IsGetINVOnGridStatus(cancellationTokenSourceGridStatus);
                                    cancellationTokenSourceGridStatus.Dispose();
                                }
                                // Both entries of keyValuePairs must report the same INV status,
                                // and the first must be "OnGrid"; otherwise the outer loop waits
                                // 10 s and polls again.
                                if ((keyValuePairs[0].FirstOrDefault(o => o.Name == "INV状态").Remark == "OnGrid") && (keyValuePairs[1].FirstOrDefault(o => o.Name == "INV状态").Remark == (keyValuePairs[0].FirstOrDefault(o => o.Name == "INV状态").Remark)))
                                {
                                    isNotInverter = true;
                                    RichboxOutputStrings("读取状态机...");
                                    RichboxOutputStrings("INV状态-"+keyValuePairs[0].FirstOrDefault(o => o.Name == "INV状态").Remark);
                                    RichboxOutputStrings("判断是否进入升级流程...");

                                    bool inUpdateStatus = await IsBatteryAndINVInUpdateStatus(120);


                                    ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].Clear();





                                    // Failure here only marks the row "false" and breaks. No relay
                                    // reset or listResult add happens at this point, so
                                    // isTimeOutPM stays false and the result is added at the end
                                    // of the path.
                                    if (!inUpdateStatus)
                                    {
                                        
                                        
                                        
                                        
                                        RichboxOutputStrings("无法进入升级,升级失败");
                                        dataUpdateModel.MeaasgeResultActual = "false";

                                        break;
                                    }
                                    else
                                    {
                                        // Empties the port before the normal-status race so it
                                        // does not act on frames from the status check.
                                        while (ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].getCount() > 0)
                                            ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].Clear();

                                        RichboxOutputStrings("进入升级流程...");
                                        CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
                                        var taskNomal= IsNormalStatus(cancellationTokenSource.Token,()=>  IsNormal(), ()=> GetTimeOutRichboxOutput(), relayset0: false);
                                        // Same race as in the other paths. A timeout records the
                                        // result at once and sets isTimeOutPM.
                                        var finishedTask = await Task.WhenAny( taskNomal, Task.Delay(timeSpan));



                                        if (finishedTask == taskNomal)
                                        {
                                            //超时前任务已完成
                                            (bool,int) flagResult=await taskNomal;


                                        }
                                        else
                                        {
                                            dataUpdateModel.MeaasgeResultActual = "false";

                                            RichboxOutputStrings(timeSpan_string);
                                            FailedsetZeroAddress();
                                            listResult.Add(dataUpdateModel.MeaasgeResultActual);
                                            cancellationTokenSource.Cancel();
                                            isTimeOutPM = true;

                                        }

                                        cancellationTokenSource.Dispose();
                                        
                                       
                                    }

                                    
                                    // Leaves the polling loop after a single update attempt,
                                    // whether it succeeded or failed.
                                    break;
                                    
                                }

                            }
                            
                        }



                        // Every row on this path that was not skipped by the step-one failure
                        // reaches the version check and the CSV row, including store rows that
                        // failed or timed out.
                        List<string> listCurrentData = await CheckVersionAfter(mvc, dataUpdateModel, listDic, listCurrent);
                        
                        // As on the INV path, any value other than "false" is turned into
                        // "success".
                        if (dataUpdateModel.MeaasgeResultActual != "false" || string.IsNullOrEmpty(dataUpdateModel.MeaasgeResultActual))
                        {
                            dataUpdateModel.MeaasgeResultActual = "success";
                        }



                        watchPM.Stop();
                        RichboxOutputStrings($"升级时长:{watchPM.ElapsedMilliseconds}ms");
                        MsgInfo = watchPM.ElapsedMilliseconds.getMin() ?? "";


                        List<string>? rowStrings = new List<string>() { title, dataUpdateModel.MeaasgeResultActual, MsgInfo,
                        keyValuePairs[0].FirstOrDefault(o=>o.Name=="INV状态").Remark, keyValuePairs[0].FirstOrDefault(o=>o.Name=="逆变器故障码").Remark,
                        keyValuePairs[0].FirstOrDefault(o=>o.Name=="逆变器告警码").Remark

                        };
                        // listCurrentData must hold at least as many entries as the pre-update
                        // list, or indexing throws and ends the run.
                        for (int i = 0; i < listErrorMSGStrings.Count; i++)
                        {
                            string strAdd = string.Empty;
                            var left = listErrorMSGStrings[i];
                            var right = listCurrentData[i];
                            strAdd = left + "|" + right;
                            rowStrings.Add(strAdd);
                        }
                        string row = string.Join(",", rowStrings);
                        StringBuilderOutput.AppendLine(row);
                        await ExportFile(true);
                        RichboxOutputStrings(dataUpdateModel.RegisterAddress + "升级流程结束!");

                        // On the PM path the result is added here unless a timeout branch already
                        // added it.
                        if (!isTimeOutPM)
                        {
                            listResult.Add(dataUpdateModel.MeaasgeResultActual);
                        }

                    }





                }
            }
            catch (Exception dd)
            {
                // Reached on any exception, including cancellation. All relays are written back to
                // 0, and the message is shown through the UI helper. No rows after the failing one
                // are processed.
                SendWriteRelayAddressMessage(GetAllRelayAddress(), "0");
                HelperWin.UpdateUI(this, () =>
                {
                    RichboxOutputStrings(dd.Message);

                });
                
            }
        }
    }
}
