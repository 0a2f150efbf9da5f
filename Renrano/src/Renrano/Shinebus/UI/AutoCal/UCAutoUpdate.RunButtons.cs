/*
 * Three button handlers toggle a run over the rows in modelSettingSource, and each button's own
 * caption is its state: "开始" starts a run and "停止" stops one. A start checks the file names, makes
 * sure the Logs folders exist, and clears the per-row results, the output buffer and the old log
 * files. It then runs ModbusInitialDeviceSync(null) on the thread pool and awaits it, prints the
 * duration and the success and failure counts from listResult, exports the output, and restores
 * the caption. The field cancellationTokenSourceMain is shared: a start creates it, a stop click
 * cancels it, and the end of a run or an exception cancels, disposes and clears it.
 */
using Renrano.Component;
using Renrano.Core;
using Renrano.DuiHelpers;
using Renrano.Shinebus.Helper;
using ScottPlot;
using ShineBus.Common;
using ShineBus.Model;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Renrano.Shinebus.UI.AutoCal
{
    /// <summary>
    /// 自动升级/读取版本号
    /// </summary>
    public partial class UCAutoUpdate : BaseUI
    {
        /// <summary>
        /// 单击 - 读取版本号
        /// </summary>
        async void button_VersionSec_Click(object sender, EventArgs e)
        {
            // Reading versions works on single files, so any failure in this block, including a
            // null Filename or a failed folder create, lands in the catch block, which closes
            // communication, exports and resets the caption.
            try
            {
                // Counts the rows whose Filename holds a ';' (an old;new pair). Even one such row
                // rejects the whole run before any state is touched.
                var filenumber = modelSettingSource.Where(o => o.Filename.Contains(";")).Count();
                if (filenumber > 0)
                {
                    this.RichboxOutputStrings("无法进行多个文件升级");
                    return;
                }
                // The ?? "" turns a null desktop path into a Logs folder relative to the current
                // directory. Both folders are created together in this branch only when Logs
                // itself is missing.
                if (!Directory.Exists(Path.Combine(Service.ProgramDesktop ?? "", "Logs")))
                {
                    Directory.CreateDirectory(Path.Combine(Service.ProgramDesktop ?? "", "Logs"));
                    Directory.CreateDirectory(Path.Combine(Service.ProgramDesktop, "Logs", "AutoUpdateVerSecDirectory"));
                }
                // Any caption other than these two makes the click do nothing.
                if (button_VersionSec.Text == "开始")
                {
                    #region 准备
                    // Each row's actual result is blanked so values from an earlier run don't stay
                    // in the grid, and ResetBindings then redraws the bound view.
                    for (int i = 0; i < modelSettingSource.Count; i++)
                    {
                        var node = modelSettingSource[i];
                        node.MeaasgeResultActual = string.Empty;
                    }
                    SelDatatable.ResetBindings();    // 刷新模型视图
                    #endregion
                    #region 工作线程
                    StringBuilderOutput.Clear();
                    // A false result returns before the caption changes, so the control stays idle
                    // and a later click can try again.
                    var c = this.DeleteLogfile();
                    if (!c)
                        return;
                    #region 走另外工作台线程
                    if (modelSettingSource.Count > 0)
                    {
                        #region 声明
                        listResult.Clear();    // 记录结果
                        Stopwatch stopwatch = new Stopwatch();      // 计算用时
                        #endregion
                        #region 执行函数
                        stopwatch.Start();
                        // The caption flips before the long await, so a second click during the
                        // run takes the stop branch instead of starting a second run.
                        button_VersionSec.Text = "停止";
                        startToLog = true;
                        richTextBox1.Clear();
                        DICData.Clear();
                        StringBuilderOutput.AppendLine(OutPutDataHeader);    // 添加输出头
                        // The source is kept in a field, not only in a local, so the stop branch,
                        // which runs as a separate click, can reach and cancel it.
                        cancellationTokenSourceMain = new CancellationTokenSource(); // 重置取消令牌
                        var cancellationToken = cancellationTokenSourceMain.Token;   // 取消令牌要在赋值后使用否则有时候会检测不到
                        // StartNew with an async lambda returns a Task<Task>. The outer task
                        // completes when the lambda reaches its first await, not when the device
                        // work ends.
                        var taskMain = Task.Factory.StartNew(async () =>    // 主工作路线,以表体模型为数据集
                        {
                            await Task.Run(async () =>
                            {
                                // 初始化
                                await ModbusInitialDeviceSync(null);
                            });
                        });
                        #endregion
                        #region 等待执行结束
                        await Task.Run(async () =>
                        {
                            // The double await unwraps the Task<Task>. The first await gets the
                            // inner task and the second waits for ModbusInitialDeviceSync to
                            // finish.
                            await await taskMain;
                        });   // 等待执行结束
                        #endregion
                        #region 记录数据执行结果
                        // After the await the handler continues on the UI thread, because the
                        // click handler's await resumes on the captured WinForms context, so the
                        // text box, group box and button below can be updated directly.
                        this.RichboxOutputStrings("流程已经结束!");
                        this.RichboxOutputStrings($"当前流程结束,流程总时长:{stopwatch.ElapsedMilliseconds}ms");
                        // Only exact "success" and "false" entries are counted, so any other
                        // string counts toward neither. For example, with 3 rows and listResult
                        // {"success","false","success"}, the line reads total 3, successes 2,
                        // failures 1.
                        this.RichboxOutputStrings($"当前流程结束,总次数{modelSettingSource.Count}，成功次数{listResult.Where(o => o.Equals("success")).Count()}，失败次数{listResult.Where(o => o.Equals("false")).Count()}");
                        #endregion
                        #region 导出桌面
                        // The export runs before the caption resets, so the button still shows
                        // "停止" while the file is written.
                        await ExportFile(false);
                        this.RichboxOutputStrings("文件导出桌面成功!");
                        this.groupBox1.Text = "输出信息:";
                        #endregion
                        #region 替换按键值
                        // The run is over, so logging stops and the caption returns to idle.
                        startToLog = false;
                        button_VersionSec.Text = "开始";
                        // The source is cancelled before it is disposed, so anything still
                        // registered on this token sees cancellation once. The field is then
                        // cleared until the next start replaces it.
                        cancellationTokenSourceMain.Cancel();
                        cancellationTokenSourceMain.Dispose();
                        cancellationTokenSourceMain = null;
                        stopwatch.Stop();
                        #region 清空使用的托管资源
                        // Clears the locals of this run.
                        taskMain = null;
                        stopwatch = null;
                        cancellationToken = default;
                        #endregion
                        #endregion
                    }
                    else
                        ShinebusHelpWin.ShowMessage("请先上传XLSX文件!");
                    #endregion
                    #endregion
                }
                else if (button_VersionSec.Text == "停止")
                {
                    #region 发送停止线程指令
                    // The stop branch only signals. It neither resets the caption nor disposes the
                    // source, which is left to the start branch's own continuation or to the catch
                    // block.
                    this.RichboxOutputStrings("停止中,请稍后...");  // 停止会稍微有延迟,Invoke没有查看到立即执行方法
                    cancellationTokenSourceMain?.Cancel(); // 取消令牌回掉要在判断之前使用这样不会一直出现错误           
                    // Closing communication runs on the thread pool so the UI thread stays free
                    // while the connection shuts down.
                    await Task.Run(async () => await ShinebusHelperMainUI.CloseCommunication()); // 关闭通讯
                    #endregion
                }
            }
            catch (Exception ex)
            {
                #region 报错
                // The close call is not awaited here, so the error log and the export start while
                // communication is still closing.
                ShinebusHelperMainUI.CloseCommunication();      // 关闭通讯
                DuiHelperLog.WriteErrorLog(ex, Renrano.DuiHelpers.LogType.Debug);
                #endregion
                #region 线程停止
                await ExportFile(false);
                this.RichboxOutputStrings("文件导出桌面成功!");
                // Putting the caption back to "开始" makes the next click start a fresh run rather
                // than a stop.
                HelperWin.UpdateUI(this, () =>
                {
                    this.button_VersionSec.Text = "开始";
                });
                this.RichboxOutputStrings("已停止,流程失败");
                #endregion
                #region 替换按键值
                // The null-conditional calls skip a source that was never created or that an
                // ended run has already disposed and cleared.
                cancellationTokenSourceMain?.Cancel();
                cancellationTokenSourceMain?.Dispose();
                // Clearing the field lets the next start create a fresh source and the stop
                // branch's ?. find nothing to cancel.
                cancellationTokenSourceMain = null;
                #endregion
            }
        }
        /// <summary>
        /// 单击 - 自动写入版本号
        /// </summary>
        async void button3_Click(object sender, EventArgs e)
        {
            // Writing versions expects every row's Filename to be an old;new pair of files of the
            // same type.
            try
            {
                // A null or empty row list returns silently, with no message.
                if (!(modelSettingSource?.Count > 0))
                    return;
                var filenumber = modelSettingSource.Select(o => o.Filename.Contains(";")).Count();
                // A row passes only if splitting on ';' gives exactly two parts, the second is not
                // empty, and the text after the first '.' matches in both parts. For example,
                // "a.bin;b.bin" passes and "a.bin;b.hex" fails. A part without a '.' makes the
                // index throw, which goes to the catch block.
                int phasequantity = modelSettingSource.Select(o => o.Filename.Split(';')).Where(o => o.Length == 2 && !string.IsNullOrEmpty(o[1]) && o[0].Split('.')[1] == o[1].Split('.')[1]).Count();
                // Every row must pass the pair check, or the run stops with a hint to check that
                // both files exist and share a type.
                if (!(filenumber == modelSettingSource.Count && phasequantity == modelSettingSource.Count))
                {
                    this.RichboxOutputStrings("请检查新旧文件的是否都存在且为同类型文件");
                    return;
                }
                // Each folder is checked on its own here, so a missing subdirectory is created
                // even when Logs already exists.
                if (!Directory.Exists(Path.Combine(Service.ProgramDesktop ?? "", "Logs")))
                {
                    Directory.CreateDirectory(Path.Combine(Service.ProgramDesktop ?? "", "Logs"));
                }
                if (!Directory.Exists(Path.Combine(Service.ProgramDesktop ?? "", "Logs", "AutoUpdateVerSecDirectory")))
                {
                    Directory.CreateDirectory(Path.Combine(Service.ProgramDesktop, "Logs", "AutoUpdateVerSecDirectory"));
                }
                if (button3.Text == "开始")
                {
                    #region 准备
                    for (int i = 0; i < modelSettingSource.Count; i++)
                    {
                        var node = modelSettingSource[i];
                        node.MeaasgeResultActual = string.Empty;
                    }
                    SelDatatable.ResetBindings();    // 刷新模型视图
                    #endregion
                    #region 工作线程
                    StringBuilderOutput.Clear();
                    // These handlers clear their own log files through DeleteBsDiffLogfile, and a
                    // false result aborts before the caption changes.
                    var c = this.DeleteBsDiffLogfile();
                    if (!c)
                        return;
                    #region 走另外工作台线程
                    if (modelSettingSource.Count > 0)
                    {
                        #region 声明
                        listResult.Clear();    // 记录结果
                        Stopwatch stopwatch = new Stopwatch();      // 计算用时
                        #endregion
                        #region 执行函数
                        stopwatch.Start();
                        button3.Text = "停止";
                        startToLog = true;
                        richTextBox1.Clear();
                        DICData.Clear();
                        StringBuilderOutput.AppendLine(OutPutDataHeader);    // 添加输出头
                        // A new source for each run. The stop branch cancels this same field.
                        cancellationTokenSourceMain = new CancellationTokenSource(); // 重置取消令牌
                        var cancellationToken = cancellationTokenSourceMain.Token;   // 取消令牌要在赋值后使用否则有时候会检测不到
                        #endregion
                        #region 等待执行结束
                        // Task.Run unwraps an async lambda's task itself, so this single await
                        // lasts until ModbusInitialDeviceSync completes, with no Task<Task> to
                        // unwrap.
                        await Task.Run(async () =>    // 主工作路线,以表体模型为数据集
                        {
                            // 初始化
                            await ModbusInitialDeviceSync(null);
                        });   // 等待执行结束
                        #endregion
                        #region 记录数据执行结果
                        this.RichboxOutputStrings("流程已经结束!");
                        this.RichboxOutputStrings($"当前流程结束,流程总时长:{stopwatch.ElapsedMilliseconds}ms");
                        // Same summary as the version read: the total is the row count, and
                        // successes and failures are exact matches in listResult.
                        this.RichboxOutputStrings($"当前流程结束,总次数{modelSettingSource.Count}，成功次数{listResult.Where(o => o.Equals("success")).Count()}，失败次数{listResult.Where(o => o.Equals("false")).Count()}");
                        #endregion
                        #region 导出桌面
                        await ExportFile(false);
                        this.RichboxOutputStrings("文件导出桌面成功!");
                        this.groupBox1.Text = "输出信息:";
                        #endregion
                        #region 替换按键值
                        startToLog = false;
                        button3.Text = "开始";
                        // Cancels and disposes the source at the end of a normal run, then clears
                        // the field so a later stop click finds nothing to cancel.
                        cancellationTokenSourceMain.Cancel();
                        cancellationTokenSourceMain.Dispose();
                        cancellationTokenSourceMain = null;
                        stopwatch.Stop();
                        #region 清空使用的托管资源
                        stopwatch = null;
                        cancellationToken = default;
                        #endregion
                        #endregion
                    }
                    else
                        ShinebusHelpWin.ShowMessage("请先上传XLSX文件!");
                    #endregion
                    #endregion
                }
                else if (button3.Text == "停止")
                {
                    #region 发送停止线程指令
                    this.RichboxOutputStrings("停止中,请稍后...");  // 停止会稍微有延迟,Invoke没有查看到立即执行方法
                    cancellationTokenSourceMain?.Cancel(); // 取消令牌回掉要在判断之前使用这样不会一直出现错误           
                    await Task.Run(async () => await ShinebusHelperMainUI.CloseCommunication()); // 关闭通讯
                    #endregion
                }
            }
            catch (Exception ex)
            {
                #region 报错
                ShinebusHelperMainUI.CloseCommunication();      // 关闭通讯
                DuiHelperLog.WriteErrorLog(ex, Renrano.DuiHelpers.LogType.Debug);
                #endregion
                #region 线程停止
                // On failure the partial output is still exported, so rows processed before the
                // exception are kept.
                await ExportFile(false);
                this.RichboxOutputStrings("文件导出桌面成功!");
                HelperWin.UpdateUI(this, () =>
                {
                    this.button3.Text = "开始";
                });
                this.RichboxOutputStrings("已停止,流程失败");
                #endregion
                #region 替换按键值
                cancellationTokenSourceMain?.Cancel();
                cancellationTokenSourceMain?.Dispose();
                cancellationTokenSourceMain = null;
                #endregion
            }
        }
        /// <summary>
        /// 单击 - 自动写入版本号
        /// </summary>
        async void button_BS_Use_COM_Click(object sender, EventArgs e)
        {
            // Same flow as the click above, with the StartNew and double-await pattern around the
            // device work.
            try
            {
                // There is no null guard here: a null modelSettingSource throws into the catch
                // block. An empty list passes both checks with counts 0 == 0 and reaches the
                // upload-XLSX message below.
                var filenumber = modelSettingSource.Select(o => o.Filename.Contains(";")).Count();
                int phasequantity = modelSettingSource.Select(o => o.Filename.Split(';')).Where(o => o.Length == 2 && !string.IsNullOrEmpty(o[1]) && o[0].Split('.')[1] == o[1].Split('.')[1]).Count();
                if (!(filenumber == modelSettingSource.Count && phasequantity == modelSettingSource.Count))
                {
                    RichboxOutputStrings("请检查新旧文件的是否都存在且为同类型文件");
                    return;
                }
                if (!Directory.Exists(Path.Combine(Service.ProgramDesktop ?? "", "Logs")))
                {
                    Directory.CreateDirectory(Path.Combine(Service.ProgramDesktop ?? "", "Logs"));
                    Directory.CreateDirectory(Path.Combine(Service.ProgramDesktop, "Logs", "AutoUpdateVerSecDirectory"));
                }
                if (button_BS_Use_COM.Text == "开始")
                {
                    #region 准备
                    for (int i = 0; i < modelSettingSource.Count; i++)
                    {
                        var node = modelSettingSource[i];
                        node.MeaasgeResultActual = string.Empty;
                    }
                    SelDatatable.ResetBindings();    // 刷新模型视图
                    #endregion
                    #region 工作线程
                    StringBuilderOutput.Clear();
                    // False means the old log files could not be cleared, and the click ends with
                    // the control still idle.
                    var result = this.DeleteBsDiffLogfile();
                    if (!result)
                        return;
                    #region 走另外工作台线程
                    if (modelSettingSource.Count > 0)
                    {
                        #region 声明
                        listResult.Clear();    // 记录结果
                        Stopwatch stopwatch = new Stopwatch();      // 计算用时
                        #endregion
                        #region 执行函数
                        stopwatch.Start();
                        button_BS_Use_COM.Text = "停止";
                        startToLog = true;
                        richTextBox1.Clear();
                        DICData.Clear();
                        StringBuilderOutput.AppendLine(OutPutDataHeader);    // 添加输出头
                        cancellationTokenSourceMain = new CancellationTokenSource(); // 重置取消令牌
                        var cancellationToken = cancellationTokenSourceMain.Token;   // 取消令牌要在赋值后使用否则有时候会检测不到
                        // As in the version read, this yields a Task<Task> whose outer task
                        // finishes early, so the double await below is what waits for the device
                        // work.
                        var taskMain = Task.Factory.StartNew(async () =>    // 主工作路线,以表体模型为数据集
                        {
                            await Task.Run(async () =>
                            {
                                // 初始化
                                await ModbusInitialDeviceSync(null);
                            });
                        });
                        #endregion
                        #region 等待执行结束
                        await Task.Run(async () =>
                        {
                            await await taskMain;
                        });   // 等待执行结束
                        #endregion
                        #region 记录数据执行结果
                        this.RichboxOutputStrings("流程已经结束!");
                        this.RichboxOutputStrings($"当前流程结束,流程总时长:{stopwatch.ElapsedMilliseconds}ms");
                        this.RichboxOutputStrings($"当前流程结束,总次数{modelSettingSource.Count}，成功次数{listResult.Where(o => o.Equals("success")).Count()}，失败次数{listResult.Where(o => o.Equals("false")).Count()}");
                        #endregion
                        #region 导出桌面
                        // The export happens before the caption resets and before the source is
                        // disposed.
                        await ExportFile(false);
                        this.RichboxOutputStrings("文件导出桌面成功!");
                        this.groupBox1.Text = "输出信息:";
                        #endregion
                        #region 替换按键值
                        startToLog = false;
                        button_BS_Use_COM.Text = "开始";
                        cancellationTokenSourceMain.Cancel();
                        cancellationTokenSourceMain.Dispose();
                        cancellationTokenSourceMain = null;
                        stopwatch.Stop();
                        #region 清空使用的托管资源
                        stopwatch = null;
                        cancellationToken = default;
                        taskMain = null;
                        #endregion
                        #endregion
                    }
                    else
                        ShinebusHelpWin.ShowMessage("请先上传XLSX文件!");
                    #endregion
                    #endregion
                }
                else if (button_BS_Use_COM.Text == "停止")
                {
                    #region 发送停止线程指令
                    this.RichboxOutputStrings("停止中,请稍后...");  // 停止会稍微有延迟,Invoke没有查看到立即执行方法
                    // Cancels the shared source of whichever run is active. The ?. skips a source
                    // that a finished run has already cleared.
                    cancellationTokenSourceMain?.Cancel(); // 取消令牌回掉要在判断之前使用这样不会一直出现错误           
                    await Task.Run(async () => await ShinebusHelperMainUI.CloseCommunication()); // 关闭通讯
                    #endregion
                }
            }
            catch (Exception ex)
            {
                #region 报错
                // Closing is started without awaiting, the exception goes to the debug log, and
                // the export still writes what was collected.
                ShinebusHelperMainUI.CloseCommunication();      // 关闭通讯
                DuiHelperLog.WriteErrorLog(ex, Renrano.DuiHelpers.LogType.Debug);
                #endregion
                #region 线程停止
                await ExportFile(false);
                this.RichboxOutputStrings("文件导出桌面成功!");
                HelperWin.UpdateUI(this, () =>
                {
                    this.button_BS_Use_COM.Text = "开始";
                });
                this.RichboxOutputStrings("已停止,流程失败");
                #endregion
                #region 替换按键值
                // The ?. calls cover a source that was never created because the exception came
                // before the start, or one already disposed by an ended run.
                cancellationTokenSourceMain?.Cancel();
                cancellationTokenSourceMain?.Dispose();
                cancellationTokenSourceMain = null;
                #endregion
            }
        }
    }
}
