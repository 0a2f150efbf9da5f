/*
 * Runs a batch of differential firmware upgrades, one for each entry of modelSettingSource; each
 * entry names two image files in Filename, separated by ';'. For each entry it drains the shared
 * serial port buffer, starts logs on whichever CAN or 485 panels are connected, and reads the
 * device state before the upgrade. It then builds a patch from the two files through the main
 * form's _UCCodeDifferent control and runs the upgrade under a 300-second limit. After a timed
 * read wait it reads the state again, lets CheckIsUpdateSuccessful judge autoUpdateModelCurrent,
 * and appends one CSV line to StringBuilderOutput before exporting. Cancellation through
 * cancellationTokenSourceMain, or any error outside the upgrade step, ends the whole batch in the
 * outer catch.
 */
using Renrano.Component;
using Renrano.Component.Cls;
using Renrano.Core;
using Renrano.DuiHelpers;
using Renrano.Shinebus.Model;
using Renrano.ThirdPartAssistantProcess;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ScottPlot;
using ScottPlot.Plottables;
using ShineBus.Common;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Sockets;
using System.Reflection.Emit;
using System.Security.Cryptography;
using System.Threading.Channels;
using System.Threading.Tasks;
using System.Windows.Forms;
using static Renrano.Shinebus.UI.AutoCal.UCAutoUpdate;


namespace Renrano.Shinebus.UI.AutoCal
{
    public partial class UCAutoUpdate : BaseUI
    {
        /// <summary>
        /// listResult gets one MeaasgeResultActual value for each entry that finishes; an entry
        /// stopped by an exception adds nothing, and no later entry runs.
        /// </summary>
        private async Task LineUpdateAutoUpdate(List<string> listResult)
        {
            Action<string> processOutLogHandler = (data) => this.RichboxOutputStrings(data);

            try
            {
                for (int index = 0; index < modelSettingSource.Count; index++)
                {
                    //先加载依赖项
                    ShowBeginStrings(index);
                    // Checked before the port is touched for each entry, so a stop request reaches
                    // the outer catch and skips the rest of the batch.
                    this.cancellationTokenSourceMain.Token.ThrowIfCancellationRequested();
                    while (this.ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].getCount() > 0) this.ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].Clear();
                    // Per-entry values are reset here so that none of the previous entry's values
                    // carry over.
                    this.M3Ver = string.Empty;
                    this.dspVer = string.Empty;
                    var dataUpdateModel_CheckUpdate = string.Empty;
                    var dataUpdateModel = modelSettingSource[index];
                    this.datastr = string.Empty;
                    ClearReadParameterRemark();
                    // These are the leading CSV columns, taken from the entry as it was loaded;
                    // the measured outcome is added later from MeaasgeResultActual.
                    var outResultLinetitle = dataUpdateModel.Index + "," + dataUpdateModel.Filename + "," + dataUpdateModel.VersionFirst + "," + dataUpdateModel.VersionSec + "," + dataUpdateModel.Meaasge1 + "," + dataUpdateModel.PMCout + "," + dataUpdateModel.MeaasgeResult;
                    string jsonPathHexFirst = Path.Combine(pathSourceString, dataUpdateModel.Filename);       //合并路径，获取完整路径 
                    // The millisecond timestamp (yyyyMMddHHmmssfff) keeps log names distinct
                    // between entries that start close together.
                    var loggername = dataUpdateModel.Filename + "485_" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
                    this.StartToLogStrings(loggername, "Logs");
                    List<string> listFile = new List<string> { loggername };
                    // Each of four slots adds one name to listFile, in this order: PM1 primary
                    // (PCan2 before 485), PM1 PCan, PM2 primary (PCan2 before 485), PM2 PCan. A
                    // slot with nothing connected adds '无', so every position stays in place.
                    HelperWin.UpdateUI(this, () =>
                    {
                        groupBox1.Text = "输出信息:";

                        #region 初始化tabpage
                        // The else-if lets the PCan2 panel take precedence over the 485 panel, so
                        // at most one of the two logs for this slot.
                        if (uC_PCan2_PM1.ShowConnect())
                        {
                            var pmc1datalegend = dataUpdateModel.Filename + "PCan2_PM1_" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
                            this.uC_PCan2_PM1.StartLog_title(pmc1datalegend, "Logs");
                            dataUpdateModel.MeaasgebCanPM1 = pmc1datalegend;
                            listFile.Add(pmc1datalegend);
                        }
                        else if (this.uC_485.ShowConnect())
                        {
                            var pmc1datalegend = dataUpdateModel.Filename + "PM1_INV到PM_" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
                            this.uC_485.StartLog_title(pmc1datalegend, "Logs");
                            dataUpdateModel.MeaasgeSubCanPM2 = pmc1datalegend;
                            listFile.Add(pmc1datalegend);
                        }
                        else
                        {
                            listFile.Add("无");
                        }
                        if (uC_PCan_PM1.ShowConnect())
                        {
                            var pmc1datalegend = dataUpdateModel.Filename + "PCan_PM1_" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
                            this.uC_PCan_PM1.StartLog_title(pmc1datalegend, "Logs");
                            dataUpdateModel.MeaasgeSubCanPM1 = pmc1datalegend;
                            listFile.Add(pmc1datalegend);
                        }
                        else listFile.Add("无");

                        if (uC_PCan2_PM2.ShowConnect())
                        {
                            var pmc1datalegend = dataUpdateModel.Filename + "PCan2_PM2_" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
                            this.uC_PCan2_PM2.StartLog_title(pmc1datalegend, "Logs");
                            dataUpdateModel.MeaasgebCanPM1 = pmc1datalegend;
                            listFile.Add(pmc1datalegend);
                        }
                        else if (this.uC_485_PM2.ShowConnect())
                        {
                            var pmc1datalegend = dataUpdateModel.Filename + "PM1_INV到PM_" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
                            this.uC_485_PM2.StartLog_title(pmc1datalegend, "Logs");
                            dataUpdateModel.MeaasgeSubCanPM2 = pmc1datalegend;
                            listFile.Add(pmc1datalegend);
                        }
                        else
                        {
                            listFile.Add("无");
                        }
                        if (uC_PCan_PM2.ShowConnect())
                        {
                            var pmc1datalegend = dataUpdateModel.Filename + "PCan_PM2_" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
                            this.uC_PCan_PM2.StartLog_title(pmc1datalegend, "Logs");
                            dataUpdateModel.MeaasgeSubCanPM1 = pmc1datalegend;
                            listFile.Add(pmc1datalegend);
                        }
                        else listFile.Add("无");
                        #endregion
                    });

                    // Stored so that CheckIsUpdateSuccessful below gets the same object as
                    // dataUpdateModel; whatever it sets on that object is seen when
                    // MeaasgeResultActual is tested.
                    autoUpdateModelCurrent = dataUpdateModel;
                    // With no panel connected, the value is the 485 log name followed by '$无' four
                    // times.
                    dataUpdateModel.allFileName = string.Join("$", listFile);
                    // stopWatch covers the first read plus the fixed delay; stopWatch1 covers the
                    // read only.
                    var stopWatch = new Stopwatch();
                    var stopWatch1 = new Stopwatch();
                    #region 等待400S记录先前版本
                    stopWatch.Start();
                    stopWatch1.Start();
                    processOutLogHandler.Invoke("差分升级开始...");
                    processOutLogHandler.Invoke("读取信息...");
                    this.ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].Clear();
                    await this.SendSystemInformations(10);
                    // Converts the elapsed time to minutes and seconds; for example, 125000 ms
                    // gives 125 s, which becomes 2 minutes and 5 seconds.
                    int totalSecondsstopWatch_1 = (int)stopWatch1.ElapsedMilliseconds / 1000;
                    int totalMinutesstopWatch_1 = totalSecondsstopWatch_1 / 60;
                    totalSecondsstopWatch_1 %= 60;
                    var totalstopWatch_1 = $" {totalMinutesstopWatch_1} 分 {totalSecondsstopWatch_1} 秒";

                    if (this.cancellationTokenSourceMain.Token.IsCancellationRequested)
                    {
                        this.cancellationTokenSourceMain.Token.ThrowIfCancellationRequested();
                    }
                    // Waits TimeInterval1 * interval milliseconds; a cancel during the wait raises
                    // an OperationCanceledException into the outer catch.
                    await Task.Delay(this.TimeInterval1 * this.interval, this.cancellationTokenSourceMain.Token);
                    stopWatch.Stop();
                    DeviceModel sp = this.ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName];
                    while (sp.getCount() != 0) sp.Clear();

                    Debug.WriteLine(sp.getCount());
                    // After the drain the port is closed; closeSerial also runs only if
                    // IsConnected still reports true after CloseCom.
                    sp.serialPortHelper.CloseCom();
                    if (sp.serialPortHelper.IsConnected) sp.serialPortHelper.closeSerial();
                    // These before-state lines are later paired by index with the after-state
                    // lines, so both reads must return matching counts.
                    List<string> BeforeUpdateResult = this.RichBoxGetAllPMBMINVInformation("升级前:", dataUpdateModel);
                    int totalSeconds = (int)stopWatch.ElapsedMilliseconds / 1000;
                    int totalMinutes = totalSeconds / 60;
                    totalSeconds %= 60;
                    var total = $" {totalMinutes} 分 {totalSeconds} 秒";
                    this.RichboxOutputStrings("当前升级前时长:" + stopWatch.ElapsedMilliseconds.ToString() + "ms" + total);
                    #endregion

                    List<string> AfterUpdateResult = new List<string>();
                    this.RichboxOutputStrings(dataUpdateModel.Filename + "软件升级中...");
                    var updateStopWatch = new Stopwatch();
                    updateStopWatch.Start();
                    try
                    {
                        bool getPatchResult = false;
                        string patchExtension = ".bin";
                        var mainForm = ShinebusHelpWin.MajorForm as ShineBus.MainForm;
                        // Filename must hold two names separated by ';'; without a ';', index [1]
                        // throws and the inner catch logs an aborted upgrade. Two .bin names or
                        // two .hex names pick that extension, while a mixed pair keeps the default
                        // .bin.
                        if (dataUpdateModel.Filename.Split(';')[0].Contains(".bin") && dataUpdateModel.Filename.Split(';')[1].Contains(".bin"))
                        {
                            patchExtension = ".bin";
                        }
                        else if (dataUpdateModel.Filename.Split(';')[0].Contains(".hex") && dataUpdateModel.Filename.Split(';')[1].Contains(".hex"))
                        {
                            patchExtension = ".hex";
                        }
                        // Both images are copied to fixed names on the desktop, overwriting
                        // earlier copies, and the patch call receives these copies.
                        string patchTempFirst = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + "\\outPutDesktopPatchtemp" + patchExtension;
                        string patchTempSecond = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + "\\outPutDesktopPatchtemp2" + patchExtension;
                        File.Copy(Path.Combine(pathSourceString, dataUpdateModel.Filename.Split(';')[0]), patchTempFirst, true);
                        File.Copy(Path.Combine(pathSourceString, dataUpdateModel.Filename.Split(';')[1]), patchTempSecond, true);
                        var codeDifferent = mainForm._UCCodeDifferent;
                        List<string> patchSourceFiles = new List<string>();
                        patchSourceFiles.Add(dataUpdateModel.Filename.Split(';')[0]);
                        patchSourceFiles.Add(dataUpdateModel.Filename.Split(';')[1]);
                        // Only the success callback sets getPatchResult, and the error callback
                        // only logs. getPatchResult is read after this await, so only a success
                        // reported by then allows the upgrade.
                        await codeDifferent.ActionStartButtonsBdDIff(patchSourceFiles, this.cancellationTokenSourceMain.Token, 1, 1, patchTempFirst, patchTempSecond,
                            (err) => this.RichboxOutputStrings("操作步骤:生成补丁文件失败," + dataUpdateModel.Filename + "升级失败"),
                            (succeedString, pathSucceed) =>
                            {
                                this.RichboxOutputStrings("操作步骤:生成补丁文件成功");
                                getPatchResult = true;
                            });
                        var updateTimeout = TimeSpan.FromSeconds(300);
                        // The upgrade is limited to 300 s and runs only with a patch. A false
                        // result is logged but does not stop the item.
                        bool updateResult = getPatchResult && await TaskUtils.ExecuteWithTimeout(this.LongRunningBSUpdateAsync, updateTimeout);
                        if (!updateResult)
                        {
                            this.RichboxOutputStrings("操作步骤:异常," + dataUpdateModel.Filename + "升级失败");
                        }
                        // The temporary copies are removed on this path; if an exception skips
                        // these lines, they stay until the next entry's File.Copy overwrites them.
                        if (File.Exists(patchTempFirst)) File.Delete(patchTempFirst);
                        if (File.Exists(patchTempSecond)) File.Delete(patchTempSecond);
                        this.RichboxOutputStrings($"升级时长:{updateStopWatch.ElapsedMilliseconds}ms");
                        updateStopWatch.Stop();
                    }
                    catch (Exception ex)
                    {
                        // Cancellation is rethrown so that it reaches the outer catch and ends the
                        // batch. Any other exception is logged, and the entry continues to the
                        // wait and the after-read.
                        if (ex is OperationCanceledException)
                        {
                            throw new OperationCanceledException();
                        }
                        while (this.ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].getCount() != 0) this.ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].Clear();

                        Debug.WriteLine(this.ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].getCount());
                        DuiHelperLog.WriteErrorLog(ex, LogType.ExceptionLog);
                        this.RichboxOutputStrings("升级异常中断...");
                    }

                    #region 等待120s or 150s
                    // When an exception skipped Stop, the stopwatch is still running, so the
                    // recorded time runs up to this line. The ?? keeps the column present as an
                    // empty string when getMin returns null.
                    dataUpdateModel_CheckUpdate = DuiHelperConvert.getMin(updateStopWatch.ElapsedMilliseconds) ?? "";
                    if (this.cancellationTokenSourceMain.Token.IsCancellationRequested)
                    {
                        this.cancellationTokenSourceMain.Token.ThrowIfCancellationRequested();
                    }

                    while (this.ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].getCount() != 0) this.ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].Clear();

                    // PMCout must parse as an integer: 2 or more waits up to timeoutRead120Sec,
                    // and anything lower waits up to timeoutRead150Sec. A value that does not
                    // parse throws here, outside the inner try, and ends the batch.
                    if (int.Parse(dataUpdateModel.PMCout) >= 2)
                    {
                        this.RichboxOutputStrings($"等待120s...");
                        await TaskUtils.ExecuteWithTimeout(this.LongRunningReadMessageAsync, this.timeoutRead120Sec);
                    }
                    else
                    {
                        this.RichboxOutputStrings($"等待150s...");
                        await TaskUtils.ExecuteWithTimeout(LongRunningReadMessageAsync, this.timeoutRead150Sec);
                    }
                    #endregion
                    processOutLogHandler.Invoke("读取信息...");
                    await this.SendSystemInformations(10);
                    var AfterUpdateResult_temp = this.RichBoxGetAllPMBMINVInformation("升级后:", dataUpdateModel);
                    AfterUpdateResult = AfterUpdateResult_temp;
                    this.ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].Clear();
                    // Preset to "success" before the check; the failure branch runs only if the
                    // value is no longer "success" after CheckIsUpdateSuccessful. The upgrade's
                    // own updateResult plays no part here.
                    dataUpdateModel.MeaasgeResultActual = "success";
                    this.CheckIsUpdateSuccessful(this.autoUpdateModelCurrent);
                    // Both branches refresh SelDatatable's bindings on the UI thread; only the
                    // message differs.
                    if (dataUpdateModel.MeaasgeResultActual == "success")
                    {
                        HelperWin.UpdateUI(this, () =>
                        {
                            this.SelDatatable.ResetBindings();
                        });
                        this.RichboxOutputStrings(dataUpdateModel.Filename + "升级成功!");
                    }
                    else
                    {
                        HelperWin.UpdateUI(this, () =>
                        {
                            this.SelDatatable.ResetBindings();
                        });
                        this.RichboxOutputStrings(dataUpdateModel.Filename + "升级不成功!");
                    }
                    updateStopWatch = null;


                    // The columns are the title fields, the actual result and the upgrade time,
                    // then three Remark values from keyValuePairs[0]. FirstOrDefault yields null
                    // when a name is missing, and reading Remark then throws into the outer catch.
                    List<string> resultline = new List<string>
                    {
                        outResultLinetitle,
                        dataUpdateModel.MeaasgeResultActual,
                        dataUpdateModel_CheckUpdate,
                        this.keyValuePairs[0].FirstOrDefault(o => o.Name == "INV状态").Remark,
                        this.keyValuePairs[0].FirstOrDefault(o => o.Name == "逆变器故障码").Remark,
                        this.keyValuePairs[0].FirstOrDefault(o => o.Name == "逆变器告警码").Remark
                    };

                    // Joins each before line with the after line at the same index, so "A" and "B"
                    // become "A|B". AfterUpdateResult needs at least as many lines as
                    // BeforeUpdateResult, or the indexing throws.
                    for (int i = 0; i < BeforeUpdateResult.Count; i++)
                    {
                        string title = string.Empty;
                        string PMBeginLog_Input = BeforeUpdateResult[i];
                        string PMBeginLog_Output = AfterUpdateResult[i];
                        title = PMBeginLog_Input + "|"
                                       + PMBeginLog_Output;

                        resultline.Add(title);
                    }

                    // The columns are joined with plain commas, so a field that itself contains a
                    // comma moves the later columns.
                    string output = string.Join(",", resultline);
                    this.StringBuilderOutput.AppendLine(output);
                    // ExportFile is called after every entry, so each finished line is exported
                    // before the next entry begins.
                    await this.ExportFile(true);

                    this.RichboxOutputStrings(dataUpdateModel.Filename + "升级流程结束!");
                    listResult.Add(dataUpdateModel.MeaasgeResultActual);
                }
                processOutLogHandler = null;
            }
            catch (Exception ex)
            {
                // Any exception, cancellation included, ends the whole batch here: the button text
                // goes back to "开始", the output is exported with false, and the error is logged.
                // The lambda is async, so its awaits run inside the UI callback.
                HelperWin.UpdateUI(this, async () =>
                {
                    this.button3.Text = "开始";
                    this.RichboxOutputStrings("已停止!");
                    await this.ExportFile(false);
                    this.RichboxOutputStrings("文件导出桌面成功!");
                    groupBox1.Text = "输出信息:";
                    DuiHelperLog.WriteErrorLog(ex, LogType.ExceptionLog);
                });
            }
        }
    }
}
