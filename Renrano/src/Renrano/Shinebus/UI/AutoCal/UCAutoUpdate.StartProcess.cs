/*
 * Runs a start/stop auto-update process over the rows in modelSettingSource, and uses the button's
 * text as its on/off state. Starting checks the rows, makes sure the log folders exist, clears
 * earlier results and creates a cancellation source. That source is kept in
 * cancellationTokenSourceMain, where the stop branch and SendSystemInformations can reach it. A
 * background task walks the rows and reloads model parameters whenever the model key changes, then
 * makes one polling round. Afterwards the handler reports time and counts, exports the file and
 * resets the UI. Any exception closes communication, logs the error, exports and resets the UI the
 * same way.
 */
using Renrano.Component;
using Renrano.Core;
using Renrano.DuiHelpers;
using Renrano.Shinebus.Helper;
using Newtonsoft.Json;
using ShineBus.Common;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using SampleNet;

namespace Renrano.Shinebus.UI.AutoCal
{
    public partial class UCAutoUpdate : BaseUI
    {
        /// <summary>
        /// The button text is the only state check: "开始" starts a run, "停止" asks for cancellation,
        /// and any other text does nothing once the folder checks have run.
        /// </summary>
        private async void BtnStartProcess_BtnClick(object sender, EventArgs e)
        {
            try
            {
                // A semicolon in Filename marks several files in one row, so a single such row
                // stops the handler before any state or UI changes.
                int count = modelSettingSource.Where(o => o.Filename.Contains(";")).Count();
                if (count > 0)
                {
                    RichboxOutputStrings("无法进行多个文件升级");
                    return;
                }
                // If ProgramDesktop is null, Path.Combine("", "Logs") gives the relative path
                // "Logs", so the folders are created under the current directory instead.
                if (!Directory.Exists(Path.Combine(Service.ProgramDesktop ?? "", "Logs")))
                    Directory.CreateDirectory(Path.Combine(Service.ProgramDesktop ?? "", "Logs"));
                if (!Directory.Exists(Path.Combine(Service.ProgramDesktop ?? "", "Logs", "AutoUpdateVerSecDirectory")))
                    Directory.CreateDirectory(Path.Combine(Service.ProgramDesktop ?? "", "Logs", "AutoUpdateVerSecDirectory"));
                if (BtnStartProcess.Text == "开始")
                {
                    //清空表格和listview
                    for (int i = 0; i < modelSettingSource.Count; i++)
                    {
                        AutoUpdateModel temp = modelSettingSource[i];
                        temp.MeaasgeResultActual = string.Empty;
                    }
                    SelDatatable.ResetBindings();
                    StringBuilderOutput.Clear();
                    // If the log file can't be deleted, start ends here and the button still shows
                    // "开始".
                    if (!DeleteLogfile())
                        return;

                    if (modelSettingSource.Count > 0)
                    {
                        var listResult = new List<string>();
                        var sw = new Stopwatch();
                        sw.Start();
                        BtnStartProcess.Text = "停止";
                        startToLog = true;
                        richTextBox1.Clear();
                        DICData.Clear();
                        StringBuilderOutput.AppendLine(OutPutDataHeader);
                        // The new source goes into the field, so a later "停止" click and
                        // SendSystemInformations cancel or check this same token.
                        cancellationTokenSourceMain = new CancellationTokenSource();
                        var cancellationToken = cancellationTokenSourceMain.Token;
                        await Task.Run(async () =>
                        {
                            // The key is the first row's MODEL with every '%' removed, so "A%B"
                            // and "AB" count as the same model.
                            var key = modelSettingSource.Select(o => o.MODEL).FirstOrDefault().Replace("%", "");
                            foreach (var model in modelSettingSource)
                            {
                                // Parameters are reloaded only when the key differs from the
                                // previous row's key. For models X, X, Y this happens once, at Y,
                                // and the first row is never reloaded here.
                                if (key != model.MODEL.Replace("%", ""))
                                {
                                    //key变了，重新设置初始化参数
                                    key = model.MODEL.Replace("%", "");
                                    // Both paths are blanked first, so GetModelParam starts from
                                    // empty values for the new model.
                                    model.ProgramDllPath = model.ProgramPath = "";
                                    if (!GetModelParam(model))
                                    {
                                        //没有在拓展字段找到参数
                                        return;
                                    }
                                }
                                continue;

                            }
                            await SendSystemInformations(1);

                            // A cancel throws OperationCanceledException out of the awaited task
                            // and into the catch block, which skips the normal summary.
                            cancellationTokenSourceMain.Token.ThrowIfCancellationRequested();

                        });
                        RichboxOutputStrings("流程已经结束!");
                        RichboxOutputStrings($"当前流程结束,流程总时长:{sw.ElapsedMilliseconds}ms");
                        // The total is the row count, while success and failure are the "success"
                        // and "false" entries in listResult.
                        RichboxOutputStrings($"当前流程结束,总次数{modelSettingSource.Count}，成功次数{listResult.Where(o => o.Equals("success")).Count()}，失败次数{listResult.Where(o => o.Equals("false")).Count()}");
                        await ExportFile();
                        RichboxOutputStrings("文件导出桌面成功!");
                        groupBox1.Text = "输出信息:";
                        startToLog = false;
                        BtnStartProcess.Text = "开始";
                        // The source is cancelled before it is disposed, and the field is set to
                        // null so the stop branch's ?. skips a disposed source.
                        cancellationTokenSourceMain.Cancel();
                        cancellationTokenSourceMain.Dispose();
                        cancellationTokenSourceMain = null;
                        sw.Stop();
                    }
                    else
                    {
                        ShinebusHelpWin.ShowMessage("请先上传XLSX文件!");
                    }

                }
                else if (BtnStartProcess.Text == "停止")
                {
                    RichboxOutputStrings("停止中,请稍后...");
                    // The cancel only takes effect where the token is checked, such as after each
                    // 3-second wait. The TCP "Stop" command is sent either way.
                    cancellationTokenSourceMain?.Cancel();
                    await Task.Run(async () =>
                    {
                        await TcpClientCSharp.SendCommandSoftWareTestTCPClient(TcpClientCSharp.userName, "Stop");
                        return true;
                    });

                }
            }
            catch (Exception ex)
            {
                //关闭上位机与下位机的websocket
                ShinebusHelperMainUI.CloseCommunication();
                // After the error is logged, whatever output was collected is still exported, so a
                // failed run also leaves a file.
                DuiHelperLog.WriteErrorLog(ex);
                await ExportFile();
                RichboxOutputStrings("文件导出桌面成功!");
                HelperWin.UpdateUI(this, () =>
                {
                    groupBox1.Text = "输出信息:";
                    startToLog = false;
                    BtnStartProcess.Text = "开始";
                });
                RichboxOutputStrings("已停止,流程失败");
                cancellationTokenSourceMain?.Cancel();
                cancellationTokenSourceMain?.Dispose();
                cancellationTokenSourceMain = null;
            }
        }

        /// <summary>
        /// Polls in a loop with no exit of its own. It ends only when the given token or the shared
        /// field's token throws OperationCanceledException.
        /// </summary>
        private async Task LoopSendSystemInformations(CancellationToken cancellationToken)
        {
            while (true)
            {
                await SendSystemInformations(1);
                cancellationToken.ThrowIfCancellationRequested();
                cancellationTokenSourceMain.Token.ThrowIfCancellationRequested();
            }
        }

        /// <summary>
        /// Each round waits 3 seconds, checks the shared token, then reads 125 registers from start
        /// 0 at the CommonHelper address, first with 4 and then with 3. cancellationTokenSourceMain
        /// must be non-null here.
        /// </summary>
        public async Task SendSystemInformations(int totalLoopTimes)
        {

            for (int i = 0; i < totalLoopTimes; i++)
            {
                // Wait for x seconds before performing the next function call
                await Task.Delay(3000);
                cancellationTokenSourceMain.Token.ThrowIfCancellationRequested();
                downloader.ReadArrayRegisterData(4, ShineBus.Model.CommonHelper.Address, 0, "PM", 125);   // INV状态, fault and warning codes
                downloader.ReadArrayRegisterData(3, ShineBus.Model.CommonHelper.Address, 0, "PM", 125);   // PCS_DSP, PCS_M3 and INV_M0 versions
            }
        }
    }
}
