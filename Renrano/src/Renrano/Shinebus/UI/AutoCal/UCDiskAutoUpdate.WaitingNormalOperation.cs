/*
 * Gates an update step on the devices being settled. A wait method first requires every entry in
 * the shared PM model collection to report 正常运行. It then waits 30 seconds, which can be cancelled,
 * and checks again. It also requires that the INV status remark is not "Updating" and that no BM
 * entry is in 升级 mode. Only then does it write 0 to the fixture-board registers of the current
 * update model and clear the downloader's serial buffer, returning true. The send helpers each
 * issue one PM register read through the downloader.
 */
using Renrano.Component;
using Renrano.DuiHelpers;
using Renrano.ThirdPartAssistantProcess;
using iTextSharp.text.pdf;
using ScottPlot.Plottables;
using ShineBus.Model;
using ShineBus.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.TrackBar;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;
using Timer = System.Windows.Forms.Timer;

namespace Renrano.Shinebus.UI.AutoCal
{
    public partial class UCDiskAutoUpdate : BaseUI
    {
       

        private async Task<bool> WaitingNormalOperation()
        {
            // Throws OperationCanceledException before any check if the main token is already
            // cancelled, so a stopped run exits by exception rather than by returning false.
            cancellationTokenSourceMain.Token.ThrowIfCancellationRequested();
            bool falg = false;
            int countNormal2 = UCAutoUpdate.keyValuePairsDictionary_PMModelcs.Where(o => o.Status == "正常运行").Count();
            // Compares counts, so an empty PM collection passes (0 == 0) and the method still goes
            // on to wait.
            if (countNormal2 == UCAutoUpdate.keyValuePairsDictionary_PMModelcs.Count)
            {
                RichboxOutputStrings("PM状态机 - 正常运行", false);
                RichboxOutputStrings($"防抖30s中...", false);
                RichboxOutputStrings("等待INV/PM/BM读取状态中...", false);

                // If cancelled during the delay, Task.Delay throws instead of returning, and the
                // caption reset below is skipped.
                await Task.Delay(30000, cancellationTokenSourceMain.Token);

                int countNormal_Status = UCAutoUpdate.keyValuePairsDictionary_PMModelcs.Where(o => o.Status == "正常运行").Count();
                int countNormalBMModel_ModeCount = UCAutoUpdate.keyValuePairsDictionary_BMModel.Where(o => o.BMMode == "升级").Count();
                // Statuses are read again after the delay, so a state that changed during the 30
                // seconds fails the gate; this assumes keyValuePairs[0] has an entry named INV状态.
                if (countNormal_Status == UCAutoUpdate.keyValuePairsDictionary_PMModelcs.Count &&
                    keyValuePairs[0].FirstOrDefault(o => o.Name == "INV状态").Remark != "Updating" &&
                    countNormalBMModel_ModeCount == 0
                    )
                {
                    RichboxOutputStrings("PM状态机- 正常运行,BM工作模式-非升级 INV状态-" + keyValuePairs[0].FirstOrDefault(o => o.Name == "INV状态").Remark, false);
                    // Every ';' segment is parsed as hexadecimal whether or not it has 0x, so
                    // "0x1A;10" gives [26, 16].
                    List<ushort> stradd = autoUpdateModelCurrent.RegisterAddress.Split(';').Select(o => Convert.ToUInt16(o.Replace("0x", ""), 16)).ToList();
                    SendWriteRelayAddressMessage(stradd, "0");
                    RichboxOutputStrings("工装板的寄存器" + string.Join(",", stradd) + "置0", false);
                    RichboxOutputStrings("读取信息中...", false);
                    // Clears the buffer of the port keyed by the downloader's SerialHelpeName so
                    // the following reads start without leftover data; that key must exist in the
                    // dictionary.
                    ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].Clear();
                    falg = true;
                }
            }
            // Runs on both the pass and the fail path and restores the output group box caption.
            HelperWin.UpdateUI(this, () =>
            {
                groupBox1.Text = "输出信息:";
            });
            return falg;
        }
        private void StartLoop_Send()
        {
            // Sends one read request of 125 registers starting at 31, tagged "PM", to
            // CommonHelper.Address; repeating it is left to the caller.
            downloader.ReadArrayRegisterData(3, CommonHelper.Address, 31, "PM", 125);

        }

        /// <summary>
        /// Same gate as WaitingNormalOperation; only the first success log line differs, with a
        /// debounce prefix.
        /// </summary>
        private async Task<bool> WaitingNormalOperation_BDC()
        {
            cancellationTokenSourceMain.Token.ThrowIfCancellationRequested();
            bool falg = false;
            int countNormal2 = UCAutoUpdate.keyValuePairsDictionary_PMModelcs.Where(o => o.Status == "正常运行").Count();
            if (countNormal2 == UCAutoUpdate.keyValuePairsDictionary_PMModelcs.Count)
            {
                RichboxOutputStrings("PM状态机 - 正常运行", false);
                RichboxOutputStrings($"防抖30s中...", false);
                RichboxOutputStrings("等待INV/PM/BM读取状态中...", false);

                await Task.Delay(30000, cancellationTokenSourceMain.Token);

                int countNormal_Status = UCAutoUpdate.keyValuePairsDictionary_PMModelcs.Where(o => o.Status == "正常运行").Count();
                int countNormalBMModel_ModeCount = UCAutoUpdate.keyValuePairsDictionary_BMModel.Where(o => o.BMMode == "升级").Count();
                if (countNormal_Status == UCAutoUpdate.keyValuePairsDictionary_PMModelcs.Count &&
                    keyValuePairs[0].FirstOrDefault(o => o.Name == "INV状态").Remark != "Updating" &&
                    countNormalBMModel_ModeCount == 0
                    )
                {
                    RichboxOutputStrings("防抖30s后 PM状态机- 正常运行,BM工作模式-非升级 INV状态-" + keyValuePairs[0].FirstOrDefault(o => o.Name == "INV状态").Remark, false);
                    List<ushort> stradd = autoUpdateModelCurrent.RegisterAddress.Split(';').Select(o => Convert.ToUInt16(o.Replace("0x", ""), 16)).ToList();
                    SendWriteRelayAddressMessage(stradd, "0");
                    RichboxOutputStrings("工装板的寄存器" + string.Join(",", stradd) + "置0", false);
                    RichboxOutputStrings("读取信息中...", false);
                    ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].Clear();
                    falg = true;
                }
            }
            HelperWin.UpdateUI(this, () =>
            {
                groupBox1.Text = "输出信息:";
            });
            return falg;
        }
        private void StartLoop_Send_BDC()
        {
            
            downloader.ReadArrayRegisterData(3, CommonHelper.Address, 31, "PM", 125);

        }

        /// <summary>
        /// Only logs the stopped message; it cancels no token and touches no device.
        /// </summary>
        private void StartButton_Click()
        {
            RichboxOutputStrings("已经停止!", false);

        }
    }
}
