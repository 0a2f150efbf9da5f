/*
 * Runs a batch of differential firmware upgrades over a serial port, one entry of
 * modelSettingSource at a time. For each entry it drains the port, starts logs on each connected
 * bus control, reads device information, builds a patch from the two files named in the entry, and
 * then runs the COM upgrade under a timeout. After the upgrade it waits, reads the information
 * again and decides the result. It then appends a CSV row to uiview.StringBuilderOutput and
 * exports it. Cancellation or any error outside the inner upgrade block ends the whole batch
 * through the outer catch, which resets the start button and exports what has been collected.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Renrano.Component;
using Renrano.Component.Cls;
using Renrano.DuiHelpers;
using ShineBus.Common;

namespace Renrano.Shinebus.UI.AutoCal
{
    public partial class UCAutoUpdate : BaseUI
    {
        /// <summary>
        /// The cancellationToken parameter is not read before it is overwritten later; every
        /// cancellation check uses uiview.cancellationTokenSourceMain.Token.
        /// </summary>
        private async Task LongRunningBSUpdateUIteAsync(CancellationToken cancellationToken)
        {
            try
            {
                // A shorthand that sends a line to the output rich box through uiview.
                Action<string> infolog = data => { uiview.RichboxOutputStrings(data); };
                // Each pass handles one entry. Errors inside the inner try below are logged and
                // the batch goes on, but an exception anywhere else in the loop body ends every
                // remaining entry.
                for (int i = 0; i < modelSettingSource.Count; i++) // 要加载的记录文件
                {
                    //每次升级前清空串口数据，校验时需要用正确的版本号
                    uiview.ShowBeginStrings(i);
                    // Checking here stops the batch before any port or log state is touched for a
                    // new entry.
                    uiview.cancellationTokenSourceMain.Token.ThrowIfCancellationRequested();
                    // Clear is repeated until getCount reads zero, so bytes that arrive between
                    // calls are dropped as well.
                    while (uiview.ShinebusDevice.DicServerSerialPort[uiview.downloader.SerialHelpeName].getCount() > 0)
                        uiview.ShinebusDevice.DicServerSerialPort[uiview.downloader.SerialHelpeName].Clear();
                    // Version strings, datastr and the parameter remarks are reset so that
                    // readings left from the previous entry cannot feed this entry's checks.
                    uiview.M3Ver = string.Empty;
                    uiview.dspVer = string.Empty;
                    var dataUpdateModel = modelSettingSource[i];
                    uiview.datastr = "";
                    uiview.ClearReadParameterRemark();
                    // These seven comma-joined fields begin this entry's CSV row; result,
                    // duration, status remarks and before|after pairs are appended at the end of
                    // the loop body.
                    string MessageOutput = dataUpdateModel.Index + "," + dataUpdateModel.Filename + "," +
                            dataUpdateModel.VersionFirst + "," + dataUpdateModel.VersionSec + "," +
                            dataUpdateModel.Meaasge1 + "," + dataUpdateModel.PMCout + "," + dataUpdateModel.MeaasgeResult;
                    string pathFile = Path.Combine(uiview.pathSourceString, dataUpdateModel.Filename);

                    // Log names are the file name, a channel tag and a 17-digit timestamp down to
                    // milliseconds, which keeps names from repeated entries apart.
                    var logname = dataUpdateModel.Filename + "485_" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
                    uiview.StartToLogStrings(logname);
                    // Collects one log name per channel slot. It starts with the 485 log, and each
                    // of the six checks below adds exactly one name or the placeholder "无", so the
                    // positions stay fixed.
                    List<string> listFile = new List<string> { logname };
                    // The connection checks and the log starts touch UI controls, so they run
                    // through HelperWin.UpdateUI.
                    HelperWin.UpdateUI(uiview, () =>
                    {
                        uiview.groupBox1.Text = "输出信息:";
                        // 显示按钮
                        if (uiview.uC_PCan2_PM1.ShowConnect())
                        {
                            var logname2 = dataUpdateModel.Filename + "PCan2_PM1_" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
                            uiview.uC_PCan2_PM1.StartLog_title(logname2);
                            dataUpdateModel.MeaasgebCanPM1 = logname2;
                            listFile.Add(logname2);
                        }
                        else if (uiview.uC_485.ShowConnect())
                        {
                            var logname2 = dataUpdateModel.Filename + "PM1_INV到PM_" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
                            uiview.uC_485.StartLog_title(logname2);
                            dataUpdateModel.MeaasgeSubCanPM2 = logname2;
                            listFile.Add(logname2);
                        }
                        else
                        {
                            listFile.Add("无");
                        }
                        if (uiview.uC_PCan_PM1.ShowConnect())
                        {
                            var logname2 = dataUpdateModel.Filename + "PCan_PM1_" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
                            uiview.uC_PCan_PM1.StartLog_title(logname2);
                            dataUpdateModel.MeaasgeSubCanPM1 = logname2;
                            listFile.Add(logname2);
                        }
                        else
                            listFile.Add("无");
                        if (uiview.uC_PCan2_PM2.ShowConnect())
                        {
                            var logname2 = dataUpdateModel.Filename + "PCan2_PM2_" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
                            uiview.uC_PCan2_PM2.StartLog_title(logname2);
                            dataUpdateModel.MeaasgebCanPM1 = logname2;
                            listFile.Add(logname2);
                        }
                        else if (uiview.uC_485_PM2.ShowConnect())
                        {
                            var logname2 = dataUpdateModel.Filename + "PM1_INV到PM_" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
                            uiview.uC_485_PM2.StartLog_title(logname2);
                            dataUpdateModel.MeaasgeSubCanPM2 = logname2;
                            listFile.Add(logname2);
                        }
                        else
                        {
                            listFile.Add("无");
                        }
                        if (uiview.uC_PCan_PM2.ShowConnect())
                        {
                            var logname2 = dataUpdateModel.Filename + "PCan_PM2_" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
                            uiview.uC_PCan_PM2.StartLog_title(logname2);
                            dataUpdateModel.MeaasgeSubCanPM1 = logname2;
                            listFile.Add(logname2);
                        }
                        else
                            listFile.Add("无");
                        if (uiview.uC_485_UseNewSerialPort.ShowConnect())
                        {
                            var logname2 = dataUpdateModel.Filename + "USB口升级_" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
                            uiview.uC_485_UseNewSerialPort.StartLog_title(logname2);
                            dataUpdateModel.MeaasgeSubCanPM2 = logname2;
                            listFile.Add(logname2);
                        }
                        else
                            listFile.Add("无");

                        if (uiview.uC_485_UseNewSerialPortBs.ShowConnect())
                        {
                            var logname2 = dataUpdateModel.Filename + "USB口升级(差分升级)_" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
                            uiview.uC_485_UseNewSerialPortBs.StartLog_title(logname2);
                            dataUpdateModel.MeaasgeSubCanPM2 = logname2;
                            listFile.Add(logname2);
                        }
                        else
                            listFile.Add("无");
                    });



                    // dataUpdateModel is shared with uiview from here on. CheckIsUpdateSuccessful
                    // later reads this same object.
                    uiview.autoUpdateModelCurrent = dataUpdateModel;
                    // The slot names are joined with "$", for example "name485$无$name2$无$无$无$无"
                    // when only one extra channel is connected.
                    dataUpdateModel.allFileName = string.Join("$", listFile);

                    Stopwatch watch = new Stopwatch();
                    var sw = new Stopwatch();
                    watch.Start();
                    sw.Start();
                    infolog("USB口升级(差分升级)开始...");

                    infolog("读取信息...");
                    // Waits before the first read. On cancellation Task.Delay throws, and because
                    // this is outside the inner try the batch ends.
                    await Task.Delay(uiview.TimesWaitReadMessageBegin, uiview.cancellationTokenSourceMain.Token);
                    uiview.ShinebusDevice.DicServerSerialPort[uiview.downloader.SerialHelpeName].Clear();

                    // The cast applies to ElapsedMilliseconds before the division. For example,
                    // 125000 ms gives 125 s, which shows as " 2 分 5 秒".
                    var elapsedSeconds = (int)sw.ElapsedMilliseconds / 1000;
                    var x = elapsedSeconds / 60;
                    var y = elapsedSeconds % 60;
                    var showMsg = $" {x} 分 {y} 秒";
                    //程序中断就不出来了
                    uiview.cancellationTokenSourceMain.Token.ThrowIfCancellationRequested();
                    // watch is stopped before the information read, so the pre-upgrade time it
                    // reports covers the initial delay and the port clear.
                    watch.Stop();
                    // The returned list is paired element by element with the post-upgrade list
                    // when the CSV row is built.
                    var flashdataList = uiview.RichBoxGetAllPMBMINVInformation("升级前:", dataUpdateModel);
                    //显示时间
                    var elapsedSecondslocal = (int)watch.ElapsedMilliseconds / 1000;
                    var xlocal = elapsedSecondslocal / 60;
                    var ylocal = elapsedSecondslocal % 60;
                    var showMsgLocal = $" {xlocal} 分 {ylocal} 秒";
                    uiview.RichboxOutputStrings("当前升级前时长:" + watch.ElapsedMilliseconds + "ms" + showMsgLocal);
                    List<string> flashdataList2 = new List<string>();
                    uiview.RichboxOutputStrings(dataUpdateModel.Filename + "软件升级中...");
                    Stopwatch watchLocal = new Stopwatch();
                    watchLocal.Start();
                    try
                    {
                        // Set only by the success callback of the patch generator. Until then the
                        // COM upgrade is not started.
                        var GetPatchresult = false;//补丁文件
                        var extstring = ".bin";
                        var majorForm = ShinebusHelpWin.MajorForm as ShineBus.MainForm;
                        // Filename must hold two names separated by ';'. Without a second part,
                        // indexing [1] throws, the inner catch logs an interruption, and the entry
                        // still reaches the checks. When the extensions differ, ".bin" is kept.
                        if (dataUpdateModel.Filename.Split(';')[0].Contains(".bin") && (dataUpdateModel.Filename.Split(';')[1].Contains(".bin")))
                        {
                            extstring = ".bin";
                        }
                        else if (dataUpdateModel.Filename.Split(';')[0].Contains(".hex") && (dataUpdateModel.Filename.Split(';')[1].Contains(".hex")))
                        {
                            extstring = ".hex";
                        }
                        // Both source files are copied to fixed names on the desktop and
                        // overwritten on every entry. They are deleted after the upgrade attempt.
                        var saveNamePath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + "\\outPutDesktopPatchtemp" + extstring;
                        var saveNamePath2 = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + "\\outPutDesktopPatchtemp2" + extstring;
                        //将文件复制2份
                        File.Copy(Path.Combine(uiview.pathSourceString, dataUpdateModel.Filename.Split(';')[0]), saveNamePath, true);
                        File.Copy(Path.Combine(uiview.pathSourceString, dataUpdateModel.Filename.Split(';')[1]), saveNamePath2, true);
                        // The error callback only logs. The success callback sets GetPatchresult,
                        // which the closure shares with the condition on the next lines.
                        await majorForm._UCCodeDifferent.ActionStartButtonsBdDIff(new List<string>() { dataUpdateModel.Filename.Split(';')[0], dataUpdateModel.Filename.Split(';')[1] }, uiview.cancellationTokenSourceMain.Token, 1, 1, saveNamePath, saveNamePath2, (err) =>
                        {
                            uiview.RichboxOutputStrings("操作步骤:生成补丁文件失败," + dataUpdateModel.Filename + "升级失败");
                        }, (succeedString, pathSucceed) =>
                        {
                            uiview.RichboxOutputStrings("操作步骤:生成补丁文件成功");
                            GetPatchresult = true;//补丁文件
                        });
                        // Gives the COM upgrade at most 300 seconds (5 minutes).
                        var timeout = TimeSpan.FromSeconds(300);
                        // Because of the && short-circuit, LongRunningBSUpdateUseCOMAsync is
                        // called only after the patch has been reported as built.
                        bool result = GetPatchresult && await TaskUtils.ExecuteWithTimeout(uiview.LongRunningBSUpdateUseCOMAsync, timeout);

                        bool BsUpdateSuccess = result;
                        if (!BsUpdateSuccess)
                        {
                            uiview.RichboxOutputStrings("操作步骤:异常," + dataUpdateModel.Filename + "升级失败");
                        }
                        //删除文件
                        if (File.Exists(saveNamePath))
                            File.Delete(saveNamePath);
                        if (File.Exists(saveNamePath2))
                            File.Delete(saveNamePath2);
                        // The time is read before the stopwatch stops, and it still includes the
                        // temp-file deletion.
                        uiview.RichboxOutputStrings("升级时长:" + string.Format("{0}ms", watchLocal.ElapsedMilliseconds));
                        watchLocal.Stop();
                        if (!GetPatchresult)//补丁文件
                        {
                            // When patch generation did not report success the COM upgrade is not
                            // run; the entry still goes on to the checks and summary below.
                            uiview.RichboxOutputStrings("操作步骤:生成补丁文件失败," + dataUpdateModel.Filename + "升级失败");
                        }
                    }
                    catch (Exception ex)
                    {
                        // Cancellation is rethrown as a new OperationCanceledException, which
                        // skips the checks and reaches the outer catch. Any other error is logged
                        // and the entry goes on to the post-upgrade read.
                        if (ex is OperationCanceledException ex1)
                        {
                            throw new OperationCanceledException();
                        }
                        //避免残留,主要是上一次没有成功关闭写进程
                        while (uiview.ShinebusDevice.DicServerSerialPort[uiview.downloader.SerialHelpeName].getCount() != 0)
                            uiview.ShinebusDevice.DicServerSerialPort[uiview.downloader.SerialHelpeName].Clear();
                        Debug.WriteLine(uiview.ShinebusDevice.DicServerSerialPort[uiview.downloader.SerialHelpeName].getCount());
                        DuiHelperLog.WriteErrorLog(ex);
                        uiview.RichboxOutputStrings("升级异常中断...");
                    }
                    //避免残留,主要是上一次没有成功关闭写进程
                    var min = DuiHelperConvert.getMin(watchLocal.ElapsedMilliseconds);
                    // The parameter is replaced by the main source's token, so a cancel requested
                    // during the inner block stops the batch here.
                    cancellationToken = uiview.cancellationTokenSourceMain.Token;
                    if (cancellationToken.IsCancellationRequested)
                    { cancellationToken.ThrowIfCancellationRequested(); }
                    while (uiview.ShinebusDevice.DicServerSerialPort[uiview.downloader.SerialHelpeName].getCount() != 0)
                        uiview.ShinebusDevice.DicServerSerialPort[uiview.downloader.SerialHelpeName].Clear();
                    // int.Parse throws on a non-numeric PMCout, which ends the batch through the
                    // outer catch. The two branches print different wait texts, and both delay by
                    // TimesWaitReadMessageFinish.
                    if (int.Parse(dataUpdateModel.PMCout) >= 2)
                    {
                        uiview.RichboxOutputStrings("等待120s...");
                        await Task.Delay(uiview.TimesWaitReadMessageFinish, uiview.cancellationTokenSourceMain.Token);
                    }
                    else
                    {
                        uiview.RichboxOutputStrings("等待150s...");
                        await Task.Delay(uiview.TimesWaitReadMessageFinish, uiview.cancellationTokenSourceMain.Token);
                    }
                    infolog("读取信息...");
                    // A further TimesWaitReadMessageFinish delay comes before the post-upgrade
                    // read, so the entry waits through two such delays in total.
                    await Task.Delay(uiview.TimesWaitReadMessageFinish, uiview.cancellationTokenSourceMain.Token);
                    flashdataList2 = uiview.RichBoxGetAllPMBMINVInformation("升级后:", dataUpdateModel);
                    uiview.ShinebusDevice.DicServerSerialPort[uiview.downloader.SerialHelpeName].Clear();
                    // The result is preset to "success". CheckIsUpdateSuccessful gets the same
                    // object through autoUpdateModelCurrent and can overwrite it, and the branch
                    // below reads whatever it leaves.
                    dataUpdateModel.MeaasgeResultActual = "success";
                    uiview.CheckIsUpdateSuccessful(uiview.autoUpdateModelCurrent);
                    if (dataUpdateModel.MeaasgeResultActual == "success")
                    {
                        HelperWin.UpdateUI(uiview, () =>
                        {
                            // Refreshes the grid so that the result written into the shared model
                            // is shown.
                            uiview.SelDatatable.ResetBindings();
                        });
                        uiview.RichboxOutputStrings(dataUpdateModel.Filename + "升级成功!");
                    }
                    else
                    {
                        HelperWin.UpdateUI(uiview, () =>
                        {
                            uiview.SelDatatable.ResetBindings();
                        });
                        uiview.RichboxOutputStrings(dataUpdateModel.Filename + "升级不成功!");
                    }
                    watchLocal = null;
                    StringBuilder sb = new StringBuilder();
                    // FirstOrDefault returns null when keyValuePairs[0] has no item with that
                    // Name. Reading Remark then throws, and the batch ends through the outer
                    // catch.
                    sb.Append(MessageOutput + "," + dataUpdateModel.MeaasgeResultActual + "," + min
                        + "," + uiview.keyValuePairs[0].FirstOrDefault(o => o.Name == "INV状态").Remark
                        + "," + uiview.keyValuePairs[0].FirstOrDefault(o => o.Name == "逆变器故障码").Remark
                        + "," + uiview.keyValuePairs[0].FirstOrDefault(o => o.Name == "逆变器告警码").Remark);

                    // flashdataList2 must hold at least as many items as flashdataList, otherwise
                    // indexing throws and the batch ends. Before "A" and after "B" become the
                    // field ",A|B".
                    for (var j = 0; j < flashdataList.Count; j++)
                    {
                        var table = "";
                        var item1 = flashdataList[j];
                        var item2 = flashdataList2[j];
                        table = item1 + "|" + item2;
                        sb.Append("," + table);
                    }
                    uiview.StringBuilderOutput.AppendLine(sb.ToString());
                    // Exports after every entry with true. The outer catch exports with false when
                    // the batch stops.
                    await uiview.ExportFile(true);
                    uiview.RichboxOutputStrings(dataUpdateModel.Filename + "升级流程结束!");
                    // listResult collects one result per finished entry, in the order of
                    // modelSettingSource.
                    listResult.Add(dataUpdateModel.MeaasgeResultActual);
                    continue;
                }
            }
            catch (Exception ex)
            {
                // Reached on cancellation and on any error outside the inner catch. The lambda
                // resets the start button, reports the stop, exports the collected rows and logs
                // the exception.
                HelperWin.UpdateUI(uiview, async () =>
                {
                    uiview.button_BS_Use_COM.Text = "开始";
                    uiview.RichboxOutputStrings("已停止!");
                    await uiview.ExportFile(false);
                    uiview.RichboxOutputStrings("文件导出桌面成功!");
                    uiview.groupBox1.Text = "输出信息:";
                    DuiHelperLog.WriteErrorLog(ex);
                });
            }
        }
    }
}
