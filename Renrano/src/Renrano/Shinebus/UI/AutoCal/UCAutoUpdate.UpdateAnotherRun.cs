/*
 * Runs an update pass over every entry in modelSettingSource, one after another. For each entry it
 * drains the main device serial buffer and starts log files on whichever monitor controls report a
 * connection. It then reads device information, sends the entry's file over the dedicated USB
 * serial control if the file exists, and reads the information again. Each pass appends one
 * comma-joined row to uiview.StringBuilderOutput, exports it and adds the result to listResult.
 * Cancellation through uiview.cancellationTokenSourceMain, or any uncaught exception, ends the
 * whole loop in the outer catch, which resets the start button, exports with false and logs the
 * error.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Renrano.Component;
using Renrano.Core;
using Renrano.DuiHelpers;
using Renrano.Shinebus.UI.EEPROMAnalysis;
using ShineBus;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using Renrano.Shinebus.Model;

namespace Renrano.Shinebus.UI.AutoCal
{
    public partial class UCAutoUpdate : BaseUI
    {
        /// <summary>
        /// Entries are handled strictly in order, and listResult gets one value per finished entry,
        /// so a stop partway through leaves only the earlier entries' results there.
        /// </summary>
        private async Task SerialPortOutput_Updateanother()
        {
            try
            {
                // Progress messages go through this delegate, which forwards each string to the
                // output box.
                var action = new Action<string>(data => { this.uiview.RichboxOutputStrings(data); });
                for (int i = 0; i < modelSettingSource.Count; i++)
                {
                    this.uiview.ShowBeginStrings(i);
                    // Checked at the start of each entry, so a cancel requested between entries
                    // throws into the outer catch before any logging or reading starts.
                    this.uiview.cancellationTokenSourceMain.Token.ThrowIfCancellationRequested();
                    while (uiview.ShinebusDevice.DicServerSerialPort[uiview.downloader.SerialHelpeName].getCount() > 0) uiview.ShinebusDevice.DicServerSerialPort[uiview.downloader.SerialHelpeName].Clear();
                    var streamString = string.Empty;
                    var dataUpdateModel = modelSettingSource[i];
                    // Per-entry state on uiview is reset here so that readings from the previous
                    // entry do not carry into this row.
                    this.uiview.datastr = string.Empty;
                    this.uiview.ClearReadParameterRemark();
                    // This is the first field of the exported row; its fields are joined with
                    // plain commas, so a comma inside any field shifts the later columns.
                    var headleString = dataUpdateModel.Index + "," + dataUpdateModel.Filename + "," + dataUpdateModel.VersionFirst + "," + dataUpdateModel.VersionSec + "," + dataUpdateModel.Meaasge1 + "," + dataUpdateModel.PMCout + "," + dataUpdateModel.MeaasgeResult;
                    var pathSourceFilePath = Path.Combine(uiview.pathSourceString, dataUpdateModel.Filename);
                    // The millisecond timestamp in the format yyyyMMddHHmmssfff gives each entry's
                    // log a distinct name within the same folder.
                    var logFileName = dataUpdateModel.Filename + "485" + "_" + System.DateTime.Now.ToString("yyyyMMddHHmmssfff");
                    uiview.StartToLogStrings(logFileName, "Logs");
                    // Starts with the main log name; the UI block then adds exactly six more
                    // items, one per channel slot, with a placeholder when a slot is not
                    // connected, so allFileName always has seven $-separated parts.
                    List<string> listFile = new List<string>() { logFileName };
                    HelperWin.UpdateUI(uiview, () =>
                    {
                        uiview.groupBox1.Text = "输出信息:";
                        // Within this slot the PCan2 control takes priority; the 485 control is
                        // logged only when PCan2 is not connected, never both.
                        if (uiview.uC_PCan2_PM1.ShowConnect())
                        {
                            var filename2 = dataUpdateModel.Filename + "PCan2_PM1" + "_" + System.DateTime.Now.ToString("yyyyMMddHHmmssfff");
                            uiview.uC_PCan2_PM1.StartLog_title(filename2, "Logs");
                            dataUpdateModel.MeaasgebCanPM1 = filename2;
                            listFile.Add(filename2);
                        }
                        else if (uiview.uC_485.ShowConnect())
                        {
                            var filename3 = dataUpdateModel.Filename + "PM1_INV到PM_" + "_" + System.DateTime.Now.ToString("yyyyMMddHHmmssfff");
                            uiview.uC_485.StartLog_title(filename3, "Logs");
                            dataUpdateModel.MeaasgeSubCanPM2 = filename3;
                            listFile.Add(filename3);
                        }
                        else
                        {
                            listFile.Add("无");
                        }


                        if (uiview.uC_PCan_PM1.ShowConnect())
                        {
                            var filename4 = dataUpdateModel.Filename + "PCan_PM1" + "_" + System.DateTime.Now.ToString("yyyyMMddHHmmssfff");
                            uiview.uC_PCan_PM1.StartLog_title(filename4, "Logs");
                            dataUpdateModel.MeaasgeSubCanPM1 = filename4;
                            listFile.Add(filename4);
                        }
                        else listFile.Add("无");

                        // Later slots write the same model fields as earlier ones, so those fields
                        // keep the name from the last connected slot, while listFile keeps every
                        // name.
                        if (uiview.uC_PCan2_PM2.ShowConnect())
                        {
                            var filename2 = dataUpdateModel.Filename + "PCan2_PM2" + "_" + System.DateTime.Now.ToString("yyyyMMddHHmmssfff");
                            uiview.uC_PCan2_PM2.StartLog_title(filename2, "Logs");
                            dataUpdateModel.MeaasgebCanPM1 = filename2;
                            listFile.Add(filename2);
                        }
                        else if (uiview.uC_485_PM2.ShowConnect())
                        {
                            var filename3 = dataUpdateModel.Filename + "PM1_INV到PM_" + "_" + System.DateTime.Now.ToString("yyyyMMddHHmmssfff");
                            uiview.uC_485_PM2.StartLog_title(filename3, "Logs");
                            dataUpdateModel.MeaasgeSubCanPM2 = filename3;
                            listFile.Add(filename3);
                        }
                        else
                        {
                            listFile.Add("无");
                        }


                        if (uiview.uC_PCan_PM2.ShowConnect())
                        {
                            var filename4 = dataUpdateModel.Filename + "PCan_PM2" + "_" + System.DateTime.Now.ToString("yyyyMMddHHmmssfff");
                            uiview.uC_PCan_PM2.StartLog_title(filename4, "Logs");
                            dataUpdateModel.MeaasgeSubCanPM1 = filename4;
                            listFile.Add(filename4);
                        }
                        else listFile.Add("无");



                        if (uiview.uC_485_UseNewSerialPort.ShowConnect())
                        {
                            var filename4 = dataUpdateModel.Filename + "USB口升级" + "_" + System.DateTime.Now.ToString("yyyyMMddHHmmssfff");
                            uiview.uC_485_UseNewSerialPort.StartLog_title(filename4, "Logs");
                            dataUpdateModel.MeaasgeSubCanPM2 = filename4;
                            listFile.Add(filename4);
                        }
                        else listFile.Add("无");

                        if (uiview.uC_485_UseNewSerialPortBs.ShowConnect())
                        {
                            var filename4 = dataUpdateModel.Filename + "USB口升级" + "_" + System.DateTime.Now.ToString("yyyyMMddHHmmssfff");
                            uiview.uC_485_UseNewSerialPortBs.StartLog_title(filename4, "Logs");
                            dataUpdateModel.MeaasgeSubCanPM2 = filename4;
                            listFile.Add(filename4);
                        }
                        else listFile.Add("无");

                    });
                    // Set before the reading and the success check, since CheckIsUpdateSuccessful
                    // is given this same instance.
                    this.uiview.autoUpdateModelCurrent = dataUpdateModel;
                    dataUpdateModel.allFileName = string.Join("$", listFile);
                    // stopwatch times the pre-update phase up to the point before the first
                    // reading; stopwatchDelay starts at the same moment.
                    var stopwatch = new Stopwatch();
                    var stopwatchDelay = new Stopwatch();
                    stopwatch.Start();
                    stopwatchDelay.Start();
                    action("USB口升级开始...");
                    action("读取信息...");
                    // The configured wait lets the device settle before reading; a cancel during
                    // the wait throws OperationCanceledException to the outer catch.
                    await Task.Delay(uiview.TimesWaitReadMessageBegin, uiview.cancellationTokenSourceMain.Token);
                    uiview.ShinebusDevice.DicServerSerialPort[uiview.downloader.SerialHelpeName].Clear();
                    var timecostsMs_stopwatchDelay = (int)stopwatchDelay.ElapsedMilliseconds / 1000;
                    var MinutePM_1 = timecostsMs_stopwatchDelay / 60;
                    timecostsMs_stopwatchDelay %= 60;
                    var timecostsMs_stopwatchDelay_str = string.Format(" {0} 分 {1} 秒", MinutePM_1, timecostsMs_stopwatchDelay);
                    uiview.cancellationTokenSourceMain.Token.ThrowIfCancellationRequested();
                    stopwatch.Stop();

                    // The length of this before-update list sets how many paired columns the row
                    // gets.
                    List<string> resultPMb = uiview.RichBoxGetAllPMBMINVInformation("升级前:", dataUpdateModel);

                    // The cast applies to ElapsedMilliseconds before dividing, and integer
                    // division truncates; for example 125400 ms gives 125 s, which becomes 2 min 5
                    // s.
                    var timecostsMs = (int)stopwatch.ElapsedMilliseconds / 1000;
                    var MinutePM = timecostsMs / 60;
                    timecostsMs %= 60;
                    var timecostsMs_str = string.Format(" {0} 分 {1} 秒", MinutePM, timecostsMs);
                    uiview.RichboxOutputStrings($"当前升级前时长:{stopwatch.ElapsedMilliseconds.ToString()}ms{timecostsMs_str}");

                    List<string> resultPMa = new List<string>();
                    uiview.RichboxOutputStrings($"{dataUpdateModel.Filename}软件升级中...");



                    // Without the source file, no transfer is attempted: the result becomes
                    // "false", streamString stays empty and resultPMa stays empty.
                    if (File.Exists(pathSourceFilePath))//usb升级
                    {
                        var stopwatchUpdate = new Stopwatch();
                        stopwatchUpdate.Start();
                        try
                        {
                            // The transfer goes through the port of uC_485_UseNewSerialPort, not
                            // through the main device port that is cleared elsewhere.
                            var serialPort = uiview.uC_485_UseNewSerialPort.ShineBusDownload.DicServerSerialPort[uiview.uC_485_UseNewSerialPort.downloader.SerialHelpeName].serialPortHelper;
                            // DisabledToRead is set before RecordFileUseSerialPort is called and
                            // is not set back anywhere in this method.
                            serialPort.DisabledToRead = true;
                            await EEPROMAnalysis.UC_EepromAnalysis.RecordFileUseSerialPort(pathSourceFilePath, uiview.cancellationTokenSourceMain.Token, serialPort.serialPort, serialPort);
                            stopwatchUpdate.Stop();
                            uiview.RichboxOutputStrings($"升级时长:{stopwatchUpdate.ElapsedMilliseconds}ms");
                            serialPort = null;
                        }
                        catch (Exception ex) when (!(ex is OperationCanceledException))
                        {
                            while (uiview.ShinebusDevice.DicServerSerialPort[uiview.downloader.SerialHelpeName].getCount() != 0) uiview.ShinebusDevice.DicServerSerialPort[uiview.downloader.SerialHelpeName].Clear();
                            DuiHelperLog.WriteErrorLog(ex);
                            uiview.RichboxOutputStrings("升级异常中断...");
                        }

                        // The elapsed transfer time is formatted by getMin; a null result becomes
                        // an empty string so the row keeps its column count.
                        streamString = DuiHelperConvert.getMin(stopwatchUpdate.ElapsedMilliseconds) ?? "";
                        if (uiview.cancellationTokenSourceMain.Token.IsCancellationRequested) uiview.cancellationTokenSourceMain.Token.ThrowIfCancellationRequested();
                        while (uiview.ShinebusDevice.DicServerSerialPort[uiview.downloader.SerialHelpeName].getCount() != 0) uiview.ShinebusDevice.DicServerSerialPort[uiview.downloader.SerialHelpeName].Clear();
                        action("读取信息...");
                        await Task.Delay(uiview.TimesWaitReadMessageFinish, uiview.cancellationTokenSourceMain.Token);
                        // The after-update reading is taken with the same model so that its
                        // entries line up by index with resultPMb.
                        resultPMa = uiview.RichBoxGetAllPMBMINVInformation("升级后:", dataUpdateModel);
                        uiview.ShinebusDevice.DicServerSerialPort[uiview.downloader.SerialHelpeName].Clear();
                        // The result is preset to "success" and the check runs on the same object,
                        // so the branch below reads whatever value the check leaves.
                        dataUpdateModel.MeaasgeResultActual = "success";
                        uiview.CheckIsUpdateSuccessful(uiview.autoUpdateModelCurrent);
                        if (dataUpdateModel.MeaasgeResultActual == "success")
                        {
                            HelperWin.UpdateUI(uiview, () =>
                            {
                                uiview.SelDatatable.ResetBindings();
                            });
                            uiview.RichboxOutputStrings($"{dataUpdateModel.Filename}升级成功!");
                        }

                        else
                        {
                            HelperWin.UpdateUI(uiview, () =>
                            {
                                uiview.SelDatatable.ResetBindings();
                            });
                            uiview.RichboxOutputStrings($"{dataUpdateModel.Filename}升级不成功!");
                        }
                        stopwatchUpdate = null;

                    }
                    else
                    {
                        dataUpdateModel.MeaasgeResultActual = "false";
                        uiview.RichboxOutputStrings($"{dataUpdateModel.Filename}升级不成功!");
                    }
                    // The row begins with the header, the result, the duration, and three remarks
                    // looked up by name in keyValuePairs[0]; if a name is missing, FirstOrDefault
                    // returns null, the Remark access throws, and the run ends in the outer catch.
                    var meassage = new List<string>() { headleString, dataUpdateModel.MeaasgeResultActual, streamString, uiview.keyValuePairs[0].FirstOrDefault(o => o.Name == "INV状态").Remark, uiview.keyValuePairs[0].FirstOrDefault(o => o.Name == "逆变器故障码").Remark, uiview.keyValuePairs[0].FirstOrDefault(o => o.Name == "逆变器告警码").Remark };
                    // Before and after values are paired by index as "before|after". For example,
                    // before ["a","b"] with after ["a2"] gives "a|a2" and "b|". After entries
                    // beyond resultPMb's length are not written.
                    for (var j = 0; j < resultPMb.Count; j++)
                    {
                        var meassageResult = string.Empty;
                        var b = resultPMb[j];
                        var c = j < resultPMa.Count ? resultPMa[j] : string.Empty;
                        meassageResult = b + "|" + c;
                        meassage.Add(meassageResult);
                    }
                    var meassageString = string.Join(",", meassage);
                    uiview.StringBuilderOutput.AppendLine(meassageString);
                    // The export runs after every entry with true, so rows already finished are
                    // exported even if a later entry fails.
                    await uiview.ExportFile(true);
                    uiview.RichboxOutputStrings($"{dataUpdateModel.Filename}升级流程结束!");
                    this.listResult.Add(dataUpdateModel.MeaasgeResultActual);
                }
            }
            catch (Exception ex)
            {
                // Reached on cancellation as well as on errors. The UI is reset and whatever rows
                // exist are exported with false before the exception is logged.
                HelperWin.UpdateUI(uiview, async () =>
                {
                    this.uiview.button_VersionSec.Text = "开始";

                    this.uiview.RichboxOutputStrings("已停止!");
                    await uiview.ExportFile(false);
                    this.uiview.RichboxOutputStrings($"文件导出桌面成功!");
                    uiview.groupBox1.Text = "输出信息:";
                    DuiHelperLog.WriteErrorLog(ex);
                });
            }


        }
    }
}
