/*
 * Runs configured device tasks from a WinForms control. A workbook is loaded into per-sheet task
 * processers, a start/stop button launches them on a worker, and serial ports, logs and UI state
 * are reset around each run. Loading goes through GetFileConfig and InitialDatas, and the sheet
 * picker is rebuilt on the UI thread. A run needs at least one processer in
 * uITaskProcessers_Current. The BtnStartProcess caption holds the start/stop state: the start
 * branch creates a fresh cancellationTokenSourceMainRead and sets a stop caption, and the stop
 * branch cancels that token. Where it is started, a watchdog polls the first processer's task once
 * a second and calls StartTask again through RestartTaskOnUI when that task faults or is
 * cancelled.
 */
using Renrano.CANBasic;
using Renrano.CANBasic.UC;
using Renrano.Component;
using Renrano.Core;
using Renrano.DuiHelpers;
using Renrano.FlashLoggerHelper;
using LoginApp;
using ShineBus;
using ShineBus.Common;
using Sunny.UI;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;

namespace Renrano.Shinebus.UI.AutoCal
{
    public partial class UCAutoUpdateVerSec : BaseUI
    {
        /// <summary>
        /// Fills the device lists that runs later disable and re-enable as one group. Then, for a
        /// login whose parsed role has the User flag, it replaces the designer layout with a
        /// reduced one. The PCAN list is filled in the order 1, 3, 2, 4, and the index chosen
        /// further down depends on that order.
        /// </summary>
        private void getAllDevices()
        {
            uC_485list.Add(uC_485_1);
            uC_485list.Add(uC_485_2);
            uC_485list.Add(uC_485_3);
            uC_485list.Add(uC_485_4);
            uC_485list.Add(uC_485_5);
            uC_485list.Add(uC_485_6);
            uC_PCanslist.Add(uC_PCan1);
            uC_PCanslist.Add(uC_PCan3);
            uC_PCanslist.Add(uC_PCan2);
            uC_PCanslist.Add(uC_PCan4);
            // listcontrol holds the serial port controls followed by the CAN controls; runs
            // disable and re-enable exactly these entries.
            listcontrol.AddRange(uC_485list);
            listcontrol.AddRange(uC_PCanslist);


            UsersType outp;
            // CurrentUser is parsed as a UsersType name; if parsing fails, the designer layout
            // stays as it is.
            if (Enum.TryParse(LoginApp.FrmLogin.CurrentUser, out outp))
            {
                if (outp.HasFlag(UsersType.User))
                {
                    // Removes every designer control from this control. The ones reused below are
                    // added again into the new table, and the rest stay detached.
                    Controls.Clear();
                    TableLayoutPanel tableLayout = new TableLayoutPanel()
                    {
                        Dock = DockStyle.Fill,

                    };
                    // Two equal columns; the first row is fixed at 150 px and the second row takes
                    // the rest of the height.
                    tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
                    tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
                    tableLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 150));
                    tableLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100));


                    GroupBox groupBox_Controls = new GroupBox()
                    {
                        Text = "485串口",
                        Dock = DockStyle.Fill,

                    };


                    tableLayoutPanel3.Dock = DockStyle.Fill;

                    // Top-right cell: a 30 px row with the two template radio buttons, above
                    // tableLayoutPanel3.
                    TableLayoutPanel tableLayoutPanel_TermsRandio = new TableLayoutPanel { Dock = DockStyle.Fill };
                    tableLayoutPanel_TermsRandio.RowStyles.Add(new RowStyle(SizeType.Absolute, 30));
                    tableLayoutPanel_TermsRandio.RowStyles.Add(new RowStyle(SizeType.Percent, 100));

                    FlowLayoutPanel flowLayoutPanel4 = new FlowLayoutPanel { Dock = DockStyle.Fill };
                    flowLayoutPanel4.Controls.Add(RadioBtn);
                    flowLayoutPanel4.Controls.Add(RadioBtn2);
                    tableLayoutPanel_TermsRandio.Controls.Add(flowLayoutPanel4, 0, 0);

                    // Both radio buttons share one handler, which picks the template workbook from
                    // the checked button's text.
                    RadioBtn2.CheckedChanged += Ra2_CheckedChanged;
                    RadioBtn.CheckedChanged += Ra2_CheckedChanged;

                    tableLayoutPanel_TermsRandio.Controls.Add(tableLayoutPanel3, 0, 1);
                    tableLayout.Controls.Add(tableLayoutPanel_TermsRandio, 1, 0);



                    // The serial port controls are hidden but stay in uC_485list and listcontrol,
                    // so runs still disable them and the run's finally still reconnects the first
                    // one.
                    foreach (UC_SerialportControl serialport in uC_485list)
                    {
                        serialport.Visible = false;
                    }
                    panel4.Visible = false;
                    toolStrip1.Visible = false;
                    groupBox2.Text = "Run Control";
                    groupBox_Controls.Text = string.Empty;
                    groupBox5.Text = string.Empty;
                    checkBox_HiddenStep.Checked = true;
                    groupBox_Controls.Text = "";
                    // Only one CAN control is shown. With four entries the kept index is 4 - 3 =
                    // 1, which is uC_PCan3 given the fill order above; it is captioned CAN1 and
                    // placed in the top-left cell.
                    for (int i = 0; i < uC_PCanslist.Count; i++)
                    {
                        if (i == uC_PCanslist.Count - 3)
                        {
                            uC_PCanslist[i].Visible = true;
                            uC_PCanslist[i].groupBox1.Text = "CAN1";
                            uC_PCanslist[i].Dock = DockStyle.Fill;
                            tableLayout.Controls.Add(uC_PCanslist[i], 0, 0);
                        }
                        else
                        {
                            uC_PCanslist[i].Visible = false;
                        }
                    }
                    // panel2 fills the second row across both columns.
                    panel2.Dock = DockStyle.Fill;
                    tableLayout.SetColumnSpan(panel2, 2);
                    tableLayout.Controls.Add(panel2, 0, 1);

                    this.Controls.Add(tableLayout);

                }
            }
        }

        /// <summary>
        /// Handles both radio buttons. A change also fires for the button being unchecked, so only
        /// the checked one acts. Its text picks one of two workbooks under
        /// Config/AutoUpdateVerSecDirectory/NorthAmerica, and any other text leaves
        /// tempPathxlsxNorth unchanged. The start button loads the chosen path for User logins.
        /// </summary>
        private void Ra2_CheckedChanged(object sender, EventArgs e)
        {
            if (sender is RadioButton rbtn)
            {
                if (rbtn.Checked)
                {
                    if (rbtn.Text == "Communication Line Detection")
                    {
                        tempPathxlsxNorth = Path.Combine(Service.ProgramDir, "Config", "AutoUpdateVerSecDirectory",
                            "NorthAmerica", "模板1.xlsx");
                    }

                    if (rbtn.Text == "BM Detection")
                    {
                        tempPathxlsxNorth = Path.Combine(Service.ProgramDir, "Config", "AutoUpdateVerSecDirectory",
                            "NorthAmerica", "模板2.xlsx");
                    }
                }
            }
        }

        /// <summary>
        /// Forwards one status line. Lines for a model whose NameTable contains "实时" are dropped,
        /// while a null model passes. When set, the EEPROM hook gets the raw text. When the flash
        /// logger is writing, the timestamped text goes into the channel and ProcessQueue is called
        /// after each write.
        /// </summary>
        private async void RichboxOutputNotifiedMessage(string str, VM_AutoUConfigueModel model, CommandProcesser processer)
        {

            if(model!=null && model.NameTable.Contains("实时"))
            {
                return;
            }
            // Format: the time as yyyy-MM-dd HH:mm:ss in square brackets, two spaces, then the
            // message.
            string outputval = "[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "]  " + str;

            if (EEPROMAnalysis.UC_EepromAnalysis.StartAndStopActionStrings != null)
            {
                EEPROMAnalysis.UC_EepromAnalysis.StartAndStopActionStrings(str);
            }

            if (FlashLogger.IsWriting)
            {
                await channel.Writer.WriteAsync(outputval);
                ProcessQueue();

            }
        }

        private async void SnipatePicWinformFun()
        {
            await Task.Delay(2);
        }

        /// <summary>
        /// The same button starts and stops a run. Its caption decides the branch: Lang(Langs.Start) means
        /// idle and starts a run, anything else stops it.
        /// </summary>
        private void AABtnStartProcessNewVersion_Click(object sender, EventArgs e)
        {
            // The whole handler runs through HelperWin.UpdateUI with an async delegate; the run
            // itself is moved to a pool thread by the Task.Run further down.
            HelperWin.UpdateUI(this, async () =>
            {
                try
                {
                    UsersType users;
                    // For a User login, a click while idle first loads tempPathxlsxNorth, the
                    // template picked by the radio buttons, so uITaskProcessers_Current is filled
                    // before the count check. Other roles must have loaded a workbook beforehand.
                    if (Enum.TryParse(LoginApp.FrmLogin.CurrentUser, out users) && BtnStartProcess.Text == PubLangSer.Lang(Langs.Start))
                    {
                        if (users.HasFlag(UsersType.User))
                        {
                            UploadFile(tempPathxlsxNorth);
                        }
                    }

                    // This check comes before the branch, so a stop click with no processers also
                    // just prints the message.
                    if (uITaskProcessers_Current.Count == 0)
                    {
                        RichboxOutputStringNew("请先上传配置文件");
                        processedTask = false;
                        return;
                    }

                    if (BtnStartProcess.Text == PubLangSer.Lang(Langs.Start))
                    {
                        // processedTask rejects a second start while a run from this button is in
                        // progress. Every early return below sets it back to false.
                        if (processedTask)
                        {
                            RichboxOutputStringNew("任务正在进行中，请等待任务完成或点击停止按钮取消任务。");
                            return;
                        }

                        processedTask = true;

                        var result_CheckIsConnectAllDevice = CheckIsConnectAllDevice();
                        if (!result_CheckIsConnectAllDevice)
                        {
                            RichboxOutputStringNew("Please check whether the COM port/CAN bus configured in the configuration file is connected first");
                            processedTask = false;
                            return;
                        }

                        // Each processer confirms its files exist in list order. The first false
                        // aborts the start, with no run and no caption change.
                        for (int i = 0; i < uITaskProcessers_Current.Count; i++)
                        {
                            UITaskProcesser item = uITaskProcessers_Current[i];
                            var data = await item.CheckIsExistFile();
                            if (!data)
                            {
                                processedTask = false;
                                return;
                            }
                        }

                        // Every path through StartingTaskInitial that returns gives true; its
                        // failures surface as exceptions, which the outer catch handles.
                        if (!StartingTaskInitial())
                        {
                            RichboxOutputStringNew("请检查配置表中,已选使用设备是否已连接");
                            processedTask = false;
                            return;
                        }

                        // One token source per run; the stop branch cancels it and the watchdog's
                        // delay observes it.
                        cancellationTokenSourceMainRead = new CancellationTokenSource();

                        // From here on the caption is no longer the start text, so the next click
                        // takes the stop branch.
                        BtnStartProcess.Text = PubLangSer.Lang(Langs.Stop);

                        // This await lasts until the worker's finally has completed, including the
                        // port reconnect.
                        await Task.Run(async () =>
                        {
                            bool result;
                            try
                            {
                                ErrorHasSend = false;
                                // A positive TaskThreadInIntPtr selects the thread-mode path.
                                // SetThreadMode must succeed before any processer runs. If it
                                // fails, result stays false and the worker goes straight to
                                // finally. No watchdog is started on this path.
                                if (TaskThreadHelper.TaskThreadInIntPtr > 0)
                                {
                                    bool localResult = TaskThreadHelper.SetThreadMode(TaskThreadHelper.TaskThreadInIntPtr, ThreadModeStates.SetThreadMode_SystemMode);
                                    if (localResult)
                                    {
                                        // The lambda is async but contains no await, so each
                                        // processer's body runs to the end, in list order, within
                                        // this ForEach call.
                                        uITaskProcessers_Current.ForEach(async (processer) =>
                                        {
                                            ShineBus.Common.ShinebusHelpWin.DictionaryFreezeData();
                                            // A processer runs only while TaskThreadOutIntPtr is
                                            // positive. It is registered under its first model's
                                            // DeviceMode.Item3 key before TaskThread_Exec. Skipped
                                            // processers still leave result true.
                                            if (TaskThreadHelper.TaskThreadOutIntPtr > 0)
                                            {
                                                processer.DicTaskThreadInstance[processer.VM_AutoUConfigueModels[0].DeviceMode.Item3] = TaskThreadHelper.TaskThreadOutIntPtr;
                                                TaskThreadHelper.SetCurrentThreadPriority();
                                                processer.TaskThread_Exec();

                                            }
                                        });

                                        result = true;
                                    }
                                    else
                                    {
                                        result = false;
                                    }
                                }
                                else
                                {
                                    // Watchdog for the non-thread-mode path. status starts at -1,
                                    // which is outside the TaskStatus values, so the first pass
                                    // skips the fault check and reads the first processer's
                                    // RunTaskAllDeviceResult. Faulted or Canceled triggers one
                                    // restart through RestartTaskOnUI and ends the loop, and
                                    // RanToCompletion ends it with no restart. Only processer 0 is
                                    // watched.
                                    _ = Task.Run(async () =>
                                       {
                                           int status = -1;
                                           while (status != (int)TaskStatus.RanToCompletion)
                                           {
                                               if (status == (int)TaskStatus.Faulted || status == (int)TaskStatus.Canceled)
                                               {
                                                   await RestartTaskOnUI(BtnStartProcess);
                                                   break;
                                               }

                                               status = (int)uITaskProcessers_Current[0].RunTaskAllDeviceResult.Status;

                                               // Cancelling the run's token makes this delay throw,
                                               // which ends the watchdog without a restart.
                                               await Task.Delay(1000, cancellationTokenSourceMainRead.Token);
                                           }
                                       }, cancellationTokenSourceMainRead.Token);

                                    // The same per-processer steps as the thread-mode path, run
                                    // directly in list order.
                                    foreach (var processer in uITaskProcessers_Current)
                                    {
                                        ShineBus.Common.ShinebusHelpWin.DictionaryFreezeData();
                                        if (TaskThreadHelper.TaskThreadOutIntPtr > 0)
                                        {
                                            processer.DicTaskThreadInstance[processer.VM_AutoUConfigueModels[0].DeviceMode.Item3] = TaskThreadHelper.TaskThreadOutIntPtr;
                                            TaskThreadHelper.SetCurrentThreadPriority();
                                            processer.TaskThread_Exec();

                                        }
                                    }

                                    result = true;
                                }

                                // When the processers have been started, the inputs are disabled
                                // on the UI thread, unless a stop has already put the start
                                // caption back.
                                if (result)
                                {
                                    HelperWin.UpdateUI(this, () =>
                                    {
                                        if (BtnStartProcess.Text != PubLangSer.Lang(Langs.Start))
                                        {
                                            for (int i = 0; i < listcontrol.Count; i++)
                                            {
                                                listcontrol[i].Enabled = false;
                                            }
                                        }
                                    });

                                    // The sheets run side by side; this worker waits until all have ended (finished or stopped).
                                    Task.WaitAll(uITaskProcessers_Current.Select(o => o.RunTaskAllDeviceResult).ToArray());
                                    return;
                                }
                            }
                            catch (AggregateException ae)
                            {
                                foreach (var inner in ae.InnerExceptions)
                                {
                                    Debug.WriteLine($"Exception type: {inner.GetType()}");
                                    Debug.WriteLine($"Exception message: {inner.Message}");
                                }
                            }
                            catch (Exception ex)
                            {
                                // Any other exception is written to the output box, and the
                                // caption is reset, through the UI thread when called off it. Then
                                // Item1 of the first processer's entry in
                                // AutoUpdateDictionaryActionList is invoked with false.
                                RichboxOutputStringNew(PubLangSer.Lang(990) + ":" + ex.Message);
                                if (BtnStartProcess.InvokeRequired)
                                {
                                    HelperWin.UpdateUI(this, () =>
                                    {
                                        BtnStartProcess.Text = PubLangSer.Lang(Langs.Start);
                                    });
                                }
                                else
                                {
                                    BtnStartProcess.Text = PubLangSer.Lang(Langs.Start);
                                }


                                // The entry is keyed by the first model's DeviceMode.Item3. A null
                                // Item1 skips the whole call through ?., otherwise .Result blocks
                                // this worker until the returned task ends.
                                _ = ShineBus.Common.ShinebusHelpWin.AutoUpdateDictionaryActionList[uITaskProcessers_Current[0].VM_AutoUConfigueModels[0].DeviceMode.Item3].Item1?.Invoke(false).Result;
                            }
                            finally
                            {
                                // This runs once the run has ended (finished, stopped or failed),
                                // so the busy flag is always released, the start caption and the
                                // locked inputs come back and the first 485 port is reconnected to
                                // the COM name shown in its combo box.
                                processedTask = false;
                                HelperWin.UpdateUI(this, RestoreControlsAfterRun);

                                await ((UC_SerialportControl)uC_485list[0]).Reconnected($"{uC_485list[0].cbCom.Text}");
                            }
                        });
                    }

                    else
                    {
                        // Stop branch: the inputs are re-enabled at once and the run's token is
                        // cancelled, and the running worker's finally restores the caption.
                        // processedTask is cleared both here and in that finally.
                        for (int i = 0; i < listcontrol.Count; i++)
                        {
                            listcontrol[i].Enabled = true;
                        }

                        RichboxOutputStringNew(PubLangSer.Lang(Langs.按键停止));
                        RichboxOutputStringNew(PubLangSer.Lang(Langs.任务停止中) + "...");
                        cancellationTokenSourceMainRead.Cancel();
                        processedTask = false;

                    }
                }
                catch (Exception)
                {
                    // An exception that escapes the try lands here. BtnStartProcessFun runs on the
                    // UI thread and both flags are cleared.
                    HelperWin.UpdateUI(this, BtnStartProcessFun);
                    processedTask = false;
                    ErrorHasSend = false;
                }
            });
        }

        /// <summary>
        /// Start/stop entry called by RestartTaskOnUI; the BtnStartProcess caption picks the
        /// branch, as in the button handler. On start it neither checks nor sets processedTask,
        /// skips the per-processer file check and sets the literal caption "停止". It also disables
        /// the toolbar button, the sheet panel and both radio buttons.
        /// </summary>
        public async Task StartTask(Control control)
        {
            try
            {
                if (uITaskProcessers_Current.Count == 0)
                {
                    RichboxOutputStringNew(PubLangSer.Lang(Langs.请先上传配置文件));
                    return;
                }

                if (BtnStartProcess.Text == PubLangSer.Lang(Langs.Start))
                {
                    var result_CheckIsConnectAllDevice = CheckIsConnectAllDevice();
                    if (!result_CheckIsConnectAllDevice)
                    {
                        RichboxOutputStringNew("Please check whether the COM port/CAN bus configured in the configuration file is connected first");
                        return;
                    }

                    if (!StartingTaskInitial())
                    {
                        RichboxOutputStringNew("请检查配置表中,已选使用设备是否已连接");
                        return;
                    }
                    // From here on the caption is not Lang(Langs.Start), so the next call to this method
                    // takes the stop branch.
                    cancellationTokenSourceMainRead = new CancellationTokenSource();
                    // RichBoxOutputRecordStatusStrings compares run button captions with this same
                    // literal "停止".
                    BtnStartProcess.Text = "停止";
                    for (int i = 0; i < listcontrol.Count; i++)
                    {
                        listcontrol[i].Enabled = false;
                    }

                    toolStripButton1.Enabled = false;
                    flowLayoutPanel1.Enabled = false;
                    RadioBtn2.Enabled = false;
                    RadioBtn.Enabled = false;
                    await Task.Run(async () =>
                    {
                        bool result;
                        try
                        {
                            ErrorHasSend = false;
                            // Unlike the button handler, this thread-mode path also starts the
                            // watchdog before running the processers, and it does not call
                            // DictionaryFreezeData.
                            if (TaskThreadHelper.TaskThreadInIntPtr > 0)
                            {
                                bool localResult = TaskThreadHelper.SetThreadMode(TaskThreadHelper.TaskThreadInIntPtr, ThreadModeStates.SetThreadMode_SystemMode);
                                if (localResult)
                                {
                                    // Same watchdog as in the button handler. control is passed
                                    // on, so a later restart works on the same caption.
                                    _ = Task.Run(async () =>
                                    {
                                        int status = -1;
                                        while (status != (int)TaskStatus.RanToCompletion)
                                        {
                                            if (status == (int)TaskStatus.Faulted || status == (int)TaskStatus.Canceled)
                                            {
                                                await RestartTaskOnUI(control);
                                                break;
                                            }

                                            status = (int)uITaskProcessers_Current[0].RunTaskAllDeviceResult.Status;

                                            // the token source made for this run above
                                            await Task.Delay(1000, cancellationTokenSourceMainRead.Token);
                                        }
                                    }, cancellationTokenSourceMainRead.Token);

                                    foreach (var processer in uITaskProcessers_Current)
                                    {
                                        if (TaskThreadHelper.TaskThreadOutIntPtr > 0)
                                        {
                                            processer.DicTaskThreadInstance[processer.VM_AutoUConfigueModels[0].DeviceMode.Item3] = TaskThreadHelper.TaskThreadOutIntPtr;
                                            TaskThreadHelper.SetCurrentThreadPriority();
                                            processer.TaskThread_Exec();

                                        }
                                    }

                                    result = true;
                                }
                                else
                                {
                                    result = false;
                                }
                            }
                            else
                            {
                                // Watchdog for the non-thread-mode path, identical to the one
                                // above.
                                _ = Task.Run(async () =>
                                {
                                    int status = -1;
                                    while (status != (int)TaskStatus.RanToCompletion)
                                    {
                                        if (status == (int)TaskStatus.Faulted || status == (int)TaskStatus.Canceled)
                                        {
                                            await RestartTaskOnUI(control);
                                            break;
                                        }

                                        status = (int)uITaskProcessers_Current[0].RunTaskAllDeviceResult.Status;

                                        await Task.Delay(1000, cancellationTokenSourceMainRead.Token);
                                    }
                                }, cancellationTokenSourceMainRead.Token);

                                foreach (var processer in uITaskProcessers_Current)
                                {
                                    ShineBus.Common.ShinebusHelpWin.DictionaryFreezeData();
                                    if (TaskThreadHelper.TaskThreadOutIntPtr > 0)
                                    {
                                        processer.DicTaskThreadInstance[processer.VM_AutoUConfigueModels[0].DeviceMode.Item3] = TaskThreadHelper.TaskThreadOutIntPtr;
                                        TaskThreadHelper.SetCurrentThreadPriority();
                                        processer.TaskThread_Exec();

                                    }
                                }

                                result = true;
                            }

                            if (result)
                            {
                                HelperWin.UpdateUI(this, () =>
                                {
                                    // This reads the caption of control, the control passed in,
                                    // not BtnStartProcess.
                                    if (control.Text != PubLangSer.Lang(Langs.Start))
                                    {
                                        for (int i = 0; i < listcontrol.Count; i++)
                                        {
                                            listcontrol[i].Enabled = false;
                                        }
                                    }
                                });

                                // As above: the caller's await lasts until the sheets' runs have ended.
                                Task.WaitAll(uITaskProcessers_Current.Select(o => o.RunTaskAllDeviceResult).ToArray());
                                return;
                            }
                        }
                        catch (AggregateException ae)
                        {
                            foreach (var e in ae.InnerExceptions)
                            {
                                Debug.WriteLine($"Exception type: {e.GetType()}");
                                Debug.WriteLine($"Exception message: {e.Message}");
                            }
                        }
                        catch (Exception ex)
                        {
                            // As in the button handler: the message is shown, the caption of
                            // control is reset, and the device-mode action is invoked with false
                            // and waited on.
                            RichboxOutputStringNew(PubLangSer.Lang(990) + ":" + ex.Message);
                            if (BtnStartProcess.InvokeRequired)
                            {
                                HelperWin.UpdateUI(this, () =>
                                {
                                    control.Text = PubLangSer.Lang(Langs.Start);
                                });
                            }
                            else
                            {
                                control.Text = PubLangSer.Lang(Langs.Start);
                            }


                            _ = ShineBus.Common.ShinebusHelpWin.AutoUpdateDictionaryActionList[uITaskProcessers_Current[0].VM_AutoUConfigueModels[0].DeviceMode.Item3].Item1?.Invoke(false).Result;
                        }
                        finally
                        {
                            processedTask = false;
                            HelperWin.UpdateUI(this, RestoreControlsAfterRun);

                            // As in the button handler, the busy flag is cleared, the start caption
                            // and the locked inputs come back and the first 485 port is reconnected
                            // however the run ends.
                            await ((UC_SerialportControl)uC_485list[0]).Reconnected($"{uC_485list[0].cbCom.Text}");
                        }
                    });
                }
                else
                {
                    // Stop branch: re-enables the inputs; unlike the button handler, it leaves
                    // processedTask unchanged.
                    for (int i = 0; i < listcontrol.Count; i++)
                    {
                        listcontrol[i].Enabled = true;
                    }

                    RichboxOutputStringNew(PubLangSer.Lang(Langs.按键停止));
                    RichboxOutputStringNew(PubLangSer.Lang(Langs.任务停止中) + "...");
                    // Stopping here cancels the token; the run's finally sets the caption back
                    // once the run has ended.
                    cancellationTokenSourceMainRead.Cancel();
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.RunCmdError);
            }
        }

        /// <summary>
        /// Puts the caption back to the start text and runs StartTask on the UI thread, so the
        /// watchdog takes the start branch.
        /// </summary>
        private Task RestartTaskOnUI(Control control)
        {
            // restart starts as a completed task. If UpdateUI has not yet run the delegate when
            // this returns, the caller awaits a finished task, not the restarted run.
            Task restart = Task.CompletedTask;
            HelperWin.UpdateUI(this, () =>
            {
                BtnStartProcess.Text = PubLangSer.Lang(Langs.Start);
                restart = StartTask(control);
            });
            return restart;
        }

        /// <summary>
        /// Closes the main form's serial port, then walks listcontrol. Each serial port control has
        /// the port registered under its downloader's SerialHelpeName closed. On each pass, the
        /// port registered for this control's own downloader is closed as well.
        /// </summary>
        private void CloseAllSerialport()
        {
            MainForm mainform = ShinebusHelpWin.MajorForm as MainForm;
            mainform.serialPort1Close();
            for (int i = 0; i < listcontrol.Count; i++)
            {
                Control control = listcontrol[i];
                if (control is UC_SerialportControl serialPortCtrl)
                {
                    serialPortCtrl.ShinebusDevice.DicServerSerialPort[serialPortCtrl.downloader.SerialHelpeName].serialPortHelper.serialPort.Close();
                }

                ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.serialPort.Close();
            }
        }

        /// <summary>
        /// Prepares output and log state for a run. It clears the output box, sets the output group
        /// caption by role, deletes four leftover desktop files, empties the log file name map and
        /// starts logging. Every path that returns gives true.
        /// </summary>
        private bool StartingTaskInitial()
        {
            UIRichTextBox.Clear();

            UsersType users;
            if (Enum.TryParse(LoginApp.FrmLogin.CurrentUser, out users))
            {
                if (users.HasFlag(UsersType.User))
                    groupBox1.Text = "";
                else
                    groupBox1.Text = PubLangSer.Lang(Langs.输出信息) + ":"; ;
            }

            // The four files are outPutDesktopPatchtemp and outPutDesktopPatchtemp2, each with a
            // .bin and a .hex extension. Because they are removed before a run, any of them found
            // afterwards was written during that run.
            string outPutDesktopPatchtemp1 = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + @"\outPutDesktopPatchtemp.bin";
            string outPutDesktopPatchtemp2 = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + @"\outPutDesktopPatchtemp2.bin";
            string outPutDesktopPatchtemp1E = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + @"\outPutDesktopPatchtemp.hex";
            string outPutDesktopPatchtemp2E = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + @"\outPutDesktopPatchtemp2.hex";
            if (File.Exists(outPutDesktopPatchtemp1))
            {
                File.Delete(outPutDesktopPatchtemp1);
            }

            if (File.Exists(outPutDesktopPatchtemp2))
            {
                File.Delete(outPutDesktopPatchtemp2);
            }

            if (File.Exists(outPutDesktopPatchtemp1E))
            {
                File.Delete(outPutDesktopPatchtemp1E);
            }

            if (File.Exists(outPutDesktopPatchtemp2E))
            {
                File.Delete(outPutDesktopPatchtemp2E);
            }

            // Emptied before StartRecordLog, so the new run starts with none of the previous run's
            // entries.
            DicDifferentTimesLogFileName.Clear();

            StartRecordLog();

            return true;
        }

        /// <summary>
        /// Routes a status string. Step and fault-code messages, those containing "操作步骤" or "故障码",
        /// go to the EEPROM hook when it is set. "MCU烧录成功" fires IsRecordSuccessfulAction here only
        /// when the hook is set, and in the UI block only when it is not, so one message fires it
        /// at most once.
        /// </summary>
        private void RichBoxOutputRecordStatusStrings(string arg1, bool arg2)
        {
            if (arg1.Contains("操作步骤") || arg1.Contains("故障码"))
            {
                if (EEPROMAnalysis.UC_EepromAnalysis.StartAndStopActionStrings != null)
                {
                    EEPROMAnalysis.UC_EepromAnalysis.StartAndStopActionStrings(arg1);
                }
            }
            if (EEPROMAnalysis.UC_EepromAnalysis.StartAndStopActionStrings != null)
            {
                if (arg1.Contains("MCU烧录成功"))
                {
                    IsRecordSuccessfulAction?.Invoke(true);
                }
            }

            HelperWin.UpdateUI(this, () =>
            {
                // memStr is local, so it carries text only within one message. It is kept when a
                // "flash上传进度" message also contains "100%", and it is put before the caption text
                // when that same message also contains "进度查询".
                string memStr = string.Empty;
                // Acts only while one of the three run buttons shows "停止". Step and fault messages
                // are then appended to the output box, and other messages update the group
                // caption.
                if ((BtnStartProcess.Text == "停止" || button3.Text == "停止") || button_BS_Use_COM.Text == "停止")
                {
                    if (arg1.Contains("操作步骤") || arg1.Contains("故障码"))
                    {
                        RichboxOutputStrings(arg1);

                    }

                    else
                    {
                        if (arg1.Contains("flash上传进度"))
                        {
                            groupBox1.Text = "输出信息:" + arg1;
                            if (arg1.Contains("100%"))
                            {
                                memStr = arg1;
                            }
                        }
                        if (arg1.Contains("进度查询"))
                            groupBox1.Text = "输出信息:" + memStr + arg1;

                        if (arg1.Contains("MCU烧录成功") && EEPROMAnalysis.UC_EepromAnalysis.StartAndStopActionStrings == null)
                        {
                            IsRecordSuccessfulAction?.Invoke(true);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Offers to empty pathSourceString first. It then copies each picked firmware file into
        /// that folder under its file name, overwriting a file with the same name.
        /// </summary>
        private void BtnInputBinOrHexRecordFile_Click(object sender, EventArgs e)
        {


            DialogResult ret = ShineBus.Frm.FrmMessageBox.GetMessageBoxSure("是否要在上传新固件文件前,清空已保存的固件文件?", PubLangSer.Lang(Langs.Yes), PubLangSer.Lang(Langs.No)).ShowDialog();
            if (ret == DialogResult.OK)
            {
                DuiHelperFile.ClearFolder(pathSourceString);
            }

            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Multiselect = true;
            dialog.Title = "Select Files";
            dialog.Filter = "所有支持的文件|*.hex;*.bin;*.HexRenrano;*.mot;*.BinRenrano";//设置要选择的文件的类型
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                string[] files = dialog.FileNames;
                foreach (string path in files)
                {

                    RichboxOutputStrings("上传文件为:" + path);
                    // The file name is the part after the last backslash: C:\fw\app.hex gives
                    // app.hex. It is stored in this control's Name, which holds the last file's
                    // name after the loop.
                    this.Name = path.Split('\\')[path.Split('\\').Length - 1];
                    File.Copy(path, Path.Combine(pathSourceString, this.Name), true);
                }
            }
        }

        /// <summary>
        /// Loads a workbook picked in a dialog and rebuilds the sheet picker, clearing its old
        /// nodes first.
        /// </summary>
        private void BtnInputXlsFile_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.DefaultExt = "xlsx";
                openFileDialog.Filter = "Excel文件|*.xlsx";
                // The dialog result is not checked. After a cancel, FileName is empty, which
                // GetFileConfig skips.
                openFileDialog.ShowDialog();
                UIRichTextBox.Clear();
                CurrentSheetName = string.Empty;
                string fileName = openFileDialog.FileName;
                // GetFileConfig rethrows, so a failed load reaches the catch below before the
                // picker is rebuilt.
                GetFileConfig(fileName);

                HelperWin.UpdateUI(this, () =>
                {
                    try
                    {
                        // Each name in listSheetname becomes a checked node in uiComboTreeView2,
                        // and listSheetnameContainsSheetNames is refilled with the same names.
                        // Exceptions inside this UI block are swallowed.
                        createuiSheetName();
                        uiComboTreeView2.Nodes.Clear();
                        treeNodes.Clear();
                        listSheetnameContainsSheetNames.Clear();
                        listSheetnameContainsSheetNames.AddRange(listSheetname);

                        flowLayoutPanel1.Controls.Clear();
                        foreach (var item in listSheetname)
                        {
                            var node = new TreeNode
                            {
                                Name = item,
                                Text = item,
                                Tag = item,
                                Checked = true
                            };
                            uiComboTreeView2.Nodes.Add(node);
                            treeNodes.Add(node);
                        }

                        flowLayoutPanel1.Controls.Add(uiComboTreeView2);
                    }
                    catch (Exception)
                    {
                    }
                });

                RichboxOutputStringNew("Succeed!");
            }
            catch (Exception ex)
            {
                RichboxOutputStringNew("请检查配置文件是否填写正确!");
                RichboxOutputStringNew(ex.Message);
            }
        }

        /// <summary>
        /// The same load as BtnInputXlsFile_Click, but for a given path and with no dialog; the
        /// start button calls it for User logins. Unlike the dialog version, it does not clear the
        /// nodes already in uiComboTreeView2 before adding new ones.
        /// </summary>
        public void UploadFile(string tempPathxlsx)
        {
            try
            {
                UIRichTextBox.Clear();
                CurrentSheetName = string.Empty;
                string fileName = tempPathxlsx;
                GetFileConfig(fileName);
                HelperWin.UpdateUI(this, () =>
                {
                    try
                    {
                        createuiSheetName();

                        treeNodes.Clear();
                        listSheetnameContainsSheetNames.Clear();
                        listSheetnameContainsSheetNames.AddRange(listSheetname);

                        flowLayoutPanel1.Controls.Clear();
                        foreach (var item in listSheetname)
                        {
                            var node = new TreeNode
                            {
                                Name = item,
                                Text = item,
                                Tag = item,
                                Checked = true
                            };
                            uiComboTreeView2.Nodes.Add(node);
                            treeNodes.Add(node);
                        }

                        flowLayoutPanel1.Controls.Add(uiComboTreeView2);
                    }
                    catch (Exception)
                    {
                    }
                });
            }
            catch (Exception ex)
            {
                RichboxOutputStringNew("请检查配置文件是否填写正确!");
                
                RichboxOutputStringNew(ex.Message);
            }
        }

        /// <summary>
        /// Reads a template workbook. An empty name does nothing, and any exception is passed on,
        /// so callers report a failed load.
        /// </summary>
        public void GetFileConfig(string FileName)
        {
            try
            {
                if (!string.IsNullOrEmpty(FileName))
                {
                    // The workbook is copied to translate.xlsx in MessageTempxlsxFileDirection,
                    // overwriting any earlier copy. All later reads use that copy.
                    TranslatePath = FileName;
                    if (!Directory.Exists(MessageTempxlsxFileDirection))
                        Directory.CreateDirectory(MessageTempxlsxFileDirection);
                    File.Copy(TranslatePath, Path.Combine(MessageTempxlsxFileDirection, @"translate.xlsx"), true);

                    TranslatePath = Path.Combine(MessageTempxlsxFileDirection, @"translate.xlsx");
                    List<Dictionary<string, DataTable>> datatables = UploadConfigDatatable(TranslatePath);

                    // The dictionary containing the key "变更记录" is removed before any sheet is
                    // processed.
                    Dictionary<string, DataTable> alet_ChangeRecords = datatables.FirstOrDefault(o => o.Keys.Contains("变更记录"));
                    if (alet_ChangeRecords != null)
                    {
                        datatables.Remove(alet_ChangeRecords);
                    }

                    foreach (Dictionary<string, DataTable> dictables in datatables)
                    {
                        // Each "define" sheet is converted to DefinitelTuple rows and merged into
                        // the shared static list. A row is added only if no entry has the same
                        // Name as its trimmed Name, so an entry "A" already present blocks an
                        // incoming " A ".
                        string result = dictables.Keys.FirstOrDefault(o => o.Equals("define"));
                        if (result != null)
                        {
                            List<DefinitelTuple> definitelTuples =
                                DuiHelperConvert.DataTableToList<DefinitelTuple>(dictables[result]);
                            for (int i = 0; i < definitelTuples.Count; i++)
                            {
                                var item = definitelTuples[i];
                                var condition = UCAutoUpdateVerSec.definitelTuples.FirstOrDefault(o => o.Name == definitelTuples[i].Name?.Trim());
                                if (condition == null)
                                {
                                    UCAutoUpdateVerSec.definitelTuples.Add(item);
                                }
                            }
                        }
                    }

                    foreach (Dictionary<string, DataTable> dictables in datatables)
                    {
                        // The first key that is not "define" is taken as the sheet key. A
                        // UITaskProcesser is built from it and the dictionary when the dictionary
                        // also has a key equal to CurrentSheetName.
                        string selectKeyStr = dictables.Keys.FirstOrDefault(o => !o.Equals("define"));
                        if (selectKeyStr != null)
                        {
                            string ConditionKeyStr = dictables.Keys.FirstOrDefault
                                (o => o.Equals(CurrentSheetName) || o.Equals(CurrentSheetName));
                            if (ConditionKeyStr != null)
                            {
                                UITaskProcesser processer = new UITaskProcesser(selectKeyStr, dictables)
                                {
                                    Dock = DockStyle.Fill,
                                };
                            }
                        }
                    }

                    // The shared define list is emptied after the processer loop, so its contents
                    // last only for this load.
                    definitelTuples.Clear();
                    // Callers clear the output box before loading, so any text here was written
                    // during this load, and in that case InitialDatas is not run.
                    if (!string.IsNullOrEmpty(this.UIRichTextBox.Text))
                    {
                        return;
                    }

                    InitialDatas(TranslatePath);
                }
            }
            catch (Exception)
            {
                // Rethrown unchanged with its original stack trace, so the calling dialog or
                // upload handler reports the message.
                throw;
            }
        }

        /// <summary>
        /// Lists files in the top level of directoryPath matching extension, "*.trc" by default, as
        /// paths joined to directoryPath. A null, empty or missing directory gives an empty list
        /// and a debug line, not an exception.
        /// </summary>
        List<string> GetAllTraceFiles(string directoryPath, string extension = "*.trc")
        {
            try
            {
                if (string.IsNullOrEmpty(directoryPath) || !Directory.Exists(directoryPath))
                {
                    throw new ArgumentException("Invalid directory path");
                }

                string[] traceFiles = Directory.GetFiles(directoryPath, extension);
                return traceFiles.ToList();
            }
            catch (Exception ex)
            {
                Debug.WriteLine("Error while getting trace files: " + ex.Message);
                return new List<string>();
            }
        }

        private async Task ExportFile(bool IsInterupt = false)
        {
            // isUniform picks between ExportFileWithUpdate and ExportFileWithNoUpdate.
            if (isUniform)
            {
                await ExportFileWithUpdate();
            }
            else
            {
                await ExportFileWithNoUpdate();
            }
        }
    }
}
