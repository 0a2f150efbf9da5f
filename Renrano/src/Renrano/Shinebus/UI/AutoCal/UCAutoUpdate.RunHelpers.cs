/*
 * Per-operation helpers for UCAutoUpdate come in four near-identical sets, for the start-process,
 * VersionSec, button3 and BS-use-COM actions. Each set writes to the rich text output, resets
 * SelDatatable bindings and restores the group box caption. Each set also runs a watcher that
 * polls the output text once a second for the stop marker; when it finds it, the watcher resets
 * its own button to "开始" ("start") and drains the downloader's serial buffer. The start-process
 * and button3 sets also have a loop that requests system information every ten seconds until
 * cancellationTokenSourceMain is cancelled.
 */
namespace Renrano.Shinebus.UI.AutoCal
{
    using Renrano.Component;
    using Renrano.ForWinform;
    using ShineBus.Model;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO.Ports;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;
    using System.Timers;
    using System.Windows.Forms;

    public partial class UCAutoUpdate : BaseUI
    {
        /// <summary>
        /// Static and public, so every instance of the control reads and writes the same value; it
        /// starts false.
        /// </summary>
        public static bool startToLog = false;
        private static Dictionary<int, bool> DicRecordClickNumberOfPM = new Dictionary<int, bool>();
        private static List<AutoUpdateModel> modelSettingSource = new List<AutoUpdateModel>();
        public static HashSet<VM_BMModel> keyValuePairsDictionary_BMModel = new HashSet<VM_BMModel>();
        public static HashSet<VM_PMModelcs> keyValuePairsDictionary_PMModelcs = new HashSet<VM_PMModelcs>();
        /// <summary>
        /// These delegate hooks start null, and invoking one before it is assigned throws
        /// NullReferenceException.
        /// </summary>
        public static Action<string> getItemResult = null;
        public static Func<string, Task<bool>> ReadEEPROMDATA = null;
        public static Func<string, string, Task> SetModelSn = null;
        public static Action<string, bool> SetModeResult = null;
        public static Dictionary<string, List<StringBuilder>> DICData = new Dictionary<string, List<StringBuilder>>();
        private void OutputMessage_StartProcess(string data)
        {
            this.RichboxOutputStrings(data, false);
        }

        /// <summary>
        /// Both RefreshTable and RefreshTable2 do the same thing here: they only reset the bindings
        /// of SelDatatable.
        /// </summary>
        private void RefreshTable_StartProcess()
        {
            this.SelDatatable.ResetBindings();
        }

        private void RefreshTable2_StartProcess()
        {
            this.SelDatatable.ResetBindings();
        }

        /// <summary>
        /// The loop has no exit except an exception, so the only value this method can return is
        /// false.
        /// </summary>
        private async Task<bool> WatchStopRequest_StartProcess()
        {
            try
            {
                while (true)
                {
                    // The stop marker "已停止" ("stopped") is searched for anywhere in the whole
                    // output text, so any message containing it ends the watch.
                    HelperWin.UpdateUI(this, () =>
                    {
                        if (this.richTextBox1.Text.Contains("已停止"))
                        {
                            this.BtnStartProcess.Text = "开始";
                            // Throwing is the only way out of the while loop; it reaches the catch
                            // below only if UpdateUI lets the exception propagate.
                            throw new TaskCanceledException();
                        }
                    });
                    // This delay takes no cancellation token, so cancelling
                    // cancellationTokenSourceMain does not end the watch; only the marker or
                    // another exception does.
                    await Task.Delay(1000);
                }
            }
            catch (Exception ex)
            {
                // Any exception lands here. Clear is repeated until getCount reports zero, so
                // bytes that arrive while clearing are also removed before returning.
                while (ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].getCount() != 0)
                    ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].Clear();
                return false;
            }
        }


        private void ResetOutputTitle_StartProcess()
        {
            // Restores the output group box caption to "输出信息:" ("output info:").
            groupBox1.Text = "输出信息:";
        }
        private async Task ReadSystemInfoLoop_StartProcess()
        {
            try
            {
                while (true)
                {
                    // Checking before each send means a cancel that comes during
                    // SendSystemInformations stops the next round.
                    this.cancellationTokenSourceMain.Token.ThrowIfCancellationRequested();
                    await this.SendSystemInformations(10);
                    // The delay takes the token, so a cancel during the wait throws at once;
                    // otherwise a round takes ten seconds plus the send time.
                    await Task.Delay(10 * 1000, this.cancellationTokenSourceMain.Token);
                }
            }
            catch (Exception)
            {
                // Every exception ends the loop and logs the same "read thread cancelled" line,
                // not only cancellation.
                Debug.WriteLine("读取线程被取消");
            }

        }
        private void OutputMessage_VersionSec(string data)
        {
            this.RichboxOutputStrings(data, false);
        }

        private void RefreshTable_VersionSec()
        {
            this.SelDatatable.ResetBindings();
        }

        private void RefreshTable2_VersionSec()
        {
            this.SelDatatable.ResetBindings();
        }

        /// <summary>
        /// Same watch as WatchStopRequest_StartProcess, but it resets button_VersionSec.
        /// </summary>
        private async Task<bool> WatchStopRequest_VersionSec()
        {
            try
            {
                while (true)
                {
                    HelperWin.UpdateUI(this, () =>
                    {
                        if (this.richTextBox1.Text.Contains("已停止"))
                        {
                            this.button_VersionSec.Text = "开始";
                            throw new TaskCanceledException();
                        }
                    });
                    await Task.Delay(1000);
                }
            }
            catch (Exception ex)
            {
                // Same repeated drain of the downloader's port buffer as in the other watchers.
                while (ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].getCount() != 0)
                    ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].Clear();
                return false;
            }
        }
        private void ResetOutputTitle_VersionSec()
        {
            groupBox1.Text = "输出信息:";
        }
        private void OutputMessage_Button3(string data)
        {
            this.RichboxOutputStrings(data, false);
        }

        private void RefreshTable_Button3()
        {
            this.SelDatatable.ResetBindings();
        }

        private void RefreshTable2_Button3()
        {
            this.SelDatatable.ResetBindings();
        }

        /// <summary>
        /// Same watch again, resetting button3 when the marker appears.
        /// </summary>
        private async Task<bool> WatchStopRequest_Button3()
        {
            try
            {
                while (true)
                {
                    HelperWin.UpdateUI(this, () =>
                    {
                        if (this.richTextBox1.Text.Contains("已停止"))
                        {
                            this.button3.Text = "开始";
                            throw new TaskCanceledException();
                        }
                    });
                    await Task.Delay(1000);
                }
            }
            catch (Exception ex)
            {
                while (ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].getCount() != 0)
                    ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].Clear();
                return false;
            }
        }

        private void ResetOutputTitle_Button3()
        {
            groupBox1.Text = "输出信息:";
        }
        /// <summary>
        /// Same ten-second loop as ReadSystemInfoLoop_StartProcess and the same
        /// cancellationTokenSourceMain, so one cancel stops both if both are running.
        /// </summary>
        private async Task ReadSystemInfoLoop_Button3()
        {
            try
            {
                while (true)
                {
                    this.cancellationTokenSourceMain.Token.ThrowIfCancellationRequested();
                    await this.SendSystemInformations(10);
                    await Task.Delay(10 * 1000, this.cancellationTokenSourceMain.Token);
                }
            }
            catch (Exception)
            {
                Debug.WriteLine("读取线程被取消");
            }

        }
        private void OutputMessage_BSUseCom(string data)
        {
            this.RichboxOutputStrings(data, false);
        }

        private void RefreshTable_BSUseCom()
        {
            this.SelDatatable.ResetBindings();
        }

        private void RefreshTable2_BSUseCom()
        {
            this.SelDatatable.ResetBindings();
        }

        /// <summary>
        /// Same watch, resetting button_BS_Use_COM when the stop marker shows up in the output.
        /// </summary>
        private async Task<bool> WatchStopRequest_BSUseCom()
        {
            try
            {
                while (true)
                {
                    HelperWin.UpdateUI(this, () =>
                    {
                        if (this.richTextBox1.Text.Contains("已停止"))
                        {
                            this.button_BS_Use_COM.Text = "开始";
                            throw new TaskCanceledException();
                        }
                    });
                    await Task.Delay(1000);
                }
            }
            catch (Exception ex)
            {
                // Drains the shared downloader port buffer until empty, exactly as the other three
                // watchers do.
                while (ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].getCount() != 0)
                    ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].Clear();
                return false;
            }
        }

        /// <summary>
        /// Same caption reset as the other three ResetOutputTitle helpers.
        /// </summary>
        private void ResetOutputTitle_BSUseCom()
        {
            groupBox1.Text = "输出信息:";
        }
    }
}
