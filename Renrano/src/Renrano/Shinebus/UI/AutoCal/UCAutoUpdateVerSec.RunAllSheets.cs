/*
 * Runs one pass of the loaded processing sheets for this control. It locks the configuration
 * controls, opens the camera when any step needs image checks and closes serial ports. It then
 * starts every current task processer in parallel and waits for all of them. A callback registered
 * on cancellationTokenSourceMainRead undoes the run when the main token is cancelled, either by a
 * failing processer or by the outer catch: it cancels the per-item tokens of start-type steps,
 * resets counters and flags, and unlocks the UI. The static fields hold state shared by every
 * instance of the control.
 */
using Renrano.CANBasic.UC;
using ShineBus.Model;
using Renrano.Core;
using Renrano.Shinebus.Frm;
using System;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.Data;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using Renrano.Component.Cls;
using Sunny.UI;
using Newtonsoft.Json;
using System.Reflection.Emit;
using Renrano.Component;
using Renrano.DuiHelpers;
using System.Reactive.Linq;

using System.Reactive.Subjects;
using System.Drawing.Imaging;
using System.Management;
using static Renrano.Component.Cls.MiniExcelHelper;
using static Renrano.Shinebus.Frm.Form1;
using static ShineBus.Model.CommonHelper;
using System.Net.Sockets;
using Renrano.Shinebus.UI.AutoUpdateProcess;
using OpenCvSharp.Dnn;

namespace Renrano.Shinebus.UI.AutoCal
{
    public partial class UCAutoUpdateVerSec : BaseUI
    {
        /// <summary>
        /// Cleared by the cancel callback in RunAllSheets.
        /// </summary>
        public static bool ErrorHasSend = false; // 该次记录不合格，是否邮箱错误提示
        public static List<DefinitelTuple> definitelTuples = null;
        /// <summary>
        /// RunAllSheets only reads this value, to build the toolbar sheet label and look up its
        /// success total.
        /// </summary>
        private static string CurrentSheetName = string.Empty; // 当前运行的sheet
        /// <summary>
        /// Control changes go through HelperWin.UpdateUI because the processers run on pool
        /// threads; processedTask is cleared in finally, so it ends false whether the run
        /// completes, throws or is cancelled.
        /// </summary>
        private async Task RunAllSheets()
        {
            try
            {
                HelperWin.UpdateUI(this, () =>
                {
                    for (int i = 0; i < listcontrol.Count; i++)
                    {
                        listcontrol[i].Enabled = false;
                    }
                    toolStripButton1.Enabled = false;
                    flowLayoutPanel1.Enabled = false;
                    RadioBtn2.Enabled = false;
                    RadioBtn.Enabled = false;
                });

                /*======接着摄像头操作==*/
                var listUpdateCamera = uITaskProcessers_Current.SelectMany(o => o.modelSettingSource).Any(o => o.instruction.Trim() == "OCRRecognize" || o.instruction.Trim() == "IsNormal" || o.instruction.Trim() == "IsFindTemplate");
                // Instruction names are trimmed before comparison, so a step written as "
                // OCRRecognize" still triggers the camera.
                if (listUpdateCamera)
                {/*初始化摄像头*/
                    await OpenCamera();
                }

                // The cancel callback makes the same call, so both the start of a run and a
                // cancelled end go through CloseAllSerialport.
                CloseAllSerialport();

                // If the token is already cancelled, .NET runs this callback at once on the
                // calling thread; otherwise it runs when a processer throws or the outer catch
                // cancels the token.
                cancellationTokenSourceMainRead.Token.Register(() =>
                {
                    HelperWin.UpdateUI(this, () =>
                    {
                        try
                        {
                            foreach (var item in CommonHelper.DicProcess)
                            {
                                item.Value.Item2.LongRunning_Cancel_Update_ItemCancel_Async(CancellationToken.None);
                            }
                            BtnStartProcess.Text = PubLangSer.Lang(Langs.Start);
                            AutotestCurrentDocxName = string.Empty;

                            CloseAllSerialport();

                            for (int i = 0; i < listcontrol.Count; i++)
                            {
                                listcontrol[i].Enabled = true;
                            }


                            toolStripButton1.Enabled = true;

                            flowLayoutPanel1.Enabled = true;
                            RadioBtn2.Enabled = true;
                            RadioBtn.Enabled = true;

                            foreach (var item in uITaskProcessers_Current)
                            {
                                // Every step's Count goes back to 1, so the next run starts its
                                // counting afresh.
                                item.modelSettingSource.ForEach(o => o.Count = 1);
                                // Only start-type steps (start_up, start_dif_up and their
                                // variants) have their ToCancellationToken cancelled here.
                                List<VM_AutoUConfigueModel> modelsLoop = item.modelSettingSource.Where(o => o.instruction.Trim() == "start_dif_up" || o.instruction.Trim() == "start_up" || o.instruction.Trim() == "start_up_no_search" || o.instruction.Trim() == "start_up_Immediately" || o.instruction.Trim() == "start_dif_up_Immediately").ToList();
                                foreach (var itemLoop in modelsLoop)
                                {
                                    // Null tokens and ones already cancelled are skipped, so a
                                    // repeated cancel does nothing.
                                    if (itemLoop.ToCancellationToken != null && !itemLoop.ToCancellationToken.IsCancellationRequested)
                                    {
                                        try
                                        {
                                            itemLoop.ToCancellationToken.Cancel();
                                        }
                                        catch (ObjectDisposedException)
                                        {
                                            // The item has already finished and released its token source.
                                        }
                                    }
                                }
                            }
                            // Reset so the next run starts with no failure notice recorded as
                            // sent.
                            ErrorHasSend = false;
                        }
                        catch (Exception)
                        {
                        }
                    });
                    // Set outside the UpdateUI delegate, so it is cleared on whichever thread
                    // calls Cancel.
                    processedTask = false;
                });

                // ToList forces the Select, so every processer is started now on its own pool task
                // rather than lazily.
                List<Task> tasks = uITaskProcessers_Current.Select(listitem => Task.Run(async () =>
                {
                    try
                    {
                        Task task = listitem.StartTask();
                        await task;
                        // After a plain await, reaching here means the task ran to completion (a
                        // stopped run ends as one too), because a faulted task throws into the catch instead.
                        if (task.IsCanceled || task.IsFaulted || task.IsCompleted)
                        {
                            string tab = listitem.GetTableName();
                            // Only a processer whose table name contains 实时 clears Hasduplicate
                            // when it finishes.
                            if (tab.Contains("实时"))
                                Hasduplicate = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        // One failing processer cancels the shared main token, which fires the
                        // callback above and stops the start-type steps of every processer, not
                        // only its own.
                        cancellationTokenSourceMainRead.Cancel();
                        DuiHelperLog.WriteErrorLog(ex, LogType.Error);
                    }
                })).ToList();

                // The sheet label is updated only when at least one current processer is not the
                // real-time reading sheet.
                UITaskProcesser updateItem = uITaskProcessers_Current.FirstOrDefault(o => o.NameSheet != "实时读取配置表");
                if (updateItem != null)
                {
                    HelperWin.UpdateUI(this, () =>
                    {
                        string suffix = string.Empty;
                        // Example: with UpdateSuccessCount_Sheet["A"] = 5 and CurrentSheetName
                        // "A", the label reads 当前工作表:A,指定总次数5 and the box shows 5; a value of 0
                        // empties the box; a missing key adds no suffix and leaves the box
                        // unchanged.
                        if (UpdateSuccessCount_Sheet.ContainsKey(CurrentSheetName))
                        {
                            if (UpdateSuccessCount_Sheet[CurrentSheetName] == 0)
                            {
                                suffix = ",无指定总次数";
                                textBox_input.Text = "";
                            }
                            else
                            {
                                suffix = $",指定总次数{UpdateSuccessCount_Sheet[CurrentSheetName]}";
                                textBox_input.Text = $"{UpdateSuccessCount_Sheet[CurrentSheetName]}";
                            }
                        }
                        toolStripLabel_currentSheet.Text = $"当前工作表:{CurrentSheetName}{suffix}";
                    });
                }
                // Each processer task catches its own exceptions, so WhenAll does not throw for a
                // processer failure; it just waits for all of them to end.
                await Task.WhenAll(tasks);
                // Unlocks after a normal finish; the outer catch and the cancel callback cover the
                // other paths, so more than one of them may run for one run.
                HelperWin.UpdateUI(this, () =>
                {
                    for (int i = 0; i < listcontrol.Count; i++)
                    {
                        listcontrol[i].Enabled = true;
                    }
                    RadioBtn2.Enabled = true;
                    RadioBtn.Enabled = true;
                    toolStripButton1.Enabled = true;
                    flowLayoutPanel1.Enabled = true;
                    BtnStartProcess.Text = PubLangSer.Lang(Langs.Start);
                });
            }
            catch (Exception)
            {
                // An exception in the setup steps also cancels the main token, so the registered
                // callback performs its cleanup as well.
                cancellationTokenSourceMainRead.Cancel();
                HelperWin.UpdateUI(this, () =>
                {
                    for (int i = 0; i < listcontrol.Count; i++)
                    {
                        listcontrol[i].Enabled = true;
                    }
                    toolStripButton1.Enabled = true;
                    flowLayoutPanel1.Enabled = true;
                    RadioBtn2.Enabled = true;
                    RadioBtn.Enabled = true;

                    BtnStartProcess.Text = PubLangSer.Lang(Langs.Start);
                });
            }
            finally
            {
                processedTask = false;
            }
        }

        public static List<VM_UniformModelMVVMModel> vM_UniformModelMVVMModels = new List<VM_UniformModelMVVMModel>();
        public static List<VM_AutoUConfigueModel> VM_AutoUConfigueModelRealTimes = new List<VM_AutoUConfigueModel>();// 存储实时读取数据的列表
        public static List<VM_AutoUConfigueModel> VM_AutoUConfigueModelForRealTimes = new List<VM_AutoUConfigueModel>();//用来保存实时读取而实时修改内容的列表
        /// <summary>
        /// Each of these static delegates starts null, and invoking one unassigned throws, so
        /// callers need a null check.
        /// </summary>
        public static Action<string> SnipateUCAutoUpdateVerSec = null;
        public static Action<bool> IsRecordSuccessfulAction = null;
        /// <summary>
        /// One static instance shared by every control instance.
        /// </summary>
        public static ProcessingUpdater processingUpdater = new ProcessingUpdater();
        public static bool Hasduplicate = false; // 是否重复
        static List<AutoUpdateModel> modelSettingSource = new List<AutoUpdateModel>();
        /// <summary>
        /// A value of 0 is shown as no total count; any other value appears in the label and text
        /// box when its sheet is current.
        /// </summary>
        public static Dictionary<string, int> UpdateSuccessCount_Sheet = new Dictionary<string, int>(); //根据sheet名称指定每道工序成功测试总次数


        public static string AutotestCurrentDocxName = string.Empty;

        // 定义委托
        public static Action<int, string> DataGetCurrentIndex = null; // 传递实时数据第几条数据
        public static Action<string> ClearStrings = null;  // 用于清空消息文本
        public static Action<string> ActionShowMessage = null;
        /// <summary>
        /// Readonly, so every subscriber shares this one stream of real-time model lists for the
        /// life of the process.
        /// </summary>
        public static readonly ISubject<List<VM_AutoUConfigueModel>> subjecRealTimeUpdateMessageMessageStatus = new Subject<List<VM_AutoUConfigueModel>>();
        public static Dictionary<string, PRDMeasurementTool> deviceConfigs = new Dictionary<string, PRDMeasurementTool>();
        /// <summary>
        /// Applies the same unlock as the UpdateUI blocks in RunAllSheets, but does no marshaling
        /// of its own, so it must be called on the UI thread.
        /// </summary>
        private void RestoreControlsAfterRun()
        {
            for (int i = 0; i < listcontrol.Count; i++)
            {
                listcontrol[i].Enabled = true;
            }
            toolStripButton1.Enabled = true;
            flowLayoutPanel1.Enabled = true;
            RadioBtn2.Enabled = true;
            RadioBtn.Enabled = true;


            BtnStartProcess.Text = PubLangSer.Lang(Langs.Start);
        }

        /// <summary>
        /// Starts null and is shared by all instances like the other statics.
        /// </summary>
        public static Renrano.Component.ImageSender imageSender = null;

    }
}
