/*
 * Decides whether devices on the bench have entered firmware-update mode by polling shared status
 * readings once per second. Non-INV devices use the statuses in
 * UCAutoUpdate.keyValuePairsDictionary_PMModelcs, and INV devices use the "INV状态" remark in
 * keyValuePairs. When a device will not enter update mode, IsInUpdateStatusStepOne toggles the
 * fixture addresses from GetAllRelayAddress between "0" and "1" and polls again. After an update,
 * CheckVersionAfter waits, reads the "升级后" information, lets IsInUpgradeSuccessful compare the
 * expected versions in listDic with the current readings, and reports from the resulting
 * MeaasgeResultActual. Every method depends on autoUpdateModelCurrent and
 * cancellationTokenSourceMain being set first.
 */
using Renrano.Component;
using Renrano.Core;
using Renrano.DuiHelpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SampleNet;
using ScottPlot.Plottables;
using ShineBus;
using ShineBus.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.IO.Compression;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using static ShineBus.Model.CommonHelper;

namespace Renrano.Shinebus.UI.AutoCal
{
    public partial class UCDiskAutoUpdate : BaseUI
    {
        #region 自动更新

        /// <summary>
        /// 捕获更新表格异常消息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Dfv_Setting_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {

        }
        #region 串口升级并检测

        /// <summary>
        /// 判断是否更新成功
        /// </summary>
        public async Task<bool> IsInUpdateSuccessful()//目标地址
        {
            var resultNew = false;
            // The loop below runs while count <= countWait, so it polls countWait + 1 times at
            // one-second intervals. For example, 60 gives up to 61 polls, about 61 s. Store mode
            // uses WaitForUpUateTimesCountStore as the bound instead.
            var countWait = WaitForUpUateTimesCount;
            if (autoUpdateModelCurrent.FlagUpdate == "store")
            {
                countWait = WaitForUpUateTimesCountStore;
            }
            try
            {
                RichboxOutputStrings(string.Format("等待{0}s...", countWait));
                // A Device string without "INV" is judged by the PM model statuses. One containing
                // "INV" is judged by the first keyValuePairs group only.
                if (!autoUpdateModelCurrent.Device.Contains("INV"))
                {
                    var count = 0;
                    while (count <= countWait)
                    {
                        // Cancellation throws here or inside Task.Delay and lands in the catch
                        // below. The caller therefore sees TaskCanceledException, not a false
                        // result.
                        cancellationTokenSourceMain.Token.ThrowIfCancellationRequested();
                        await Task.Delay(1000, cancellationTokenSourceMain.Token);

                        // In store mode the downloader's serial buffer is cleared repeatedly until
                        // getCount reports 0. In the other mode the first PM entry's status is
                        // shown, and ElementAt(0) throws on an empty collection, which ends up as
                        // TaskCanceledException.
                        if (autoUpdateModelCurrent.FlagUpdate == "store")
                        {
                            while (ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].getCount() != 0)
                                ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].Clear();
                        }
                        else//指示灯模式
                        {
                            //显示关键词
                            ReadstringsGroupbox("状态机:" + (UCAutoUpdate.keyValuePairsDictionary_PMModelcs.ElementAt(0)).Status);
                        }


                        // Success needs every PM entry to report "升级". In store mode an empty
                        // collection gives 0 == 0 and counts as success at once.
                        var countNormal = UCAutoUpdate.keyValuePairsDictionary_PMModelcs
                    .Where(o => o.Status == "升级").Count();

                        if (countNormal == UCAutoUpdate.keyValuePairsDictionary_PMModelcs.Count)
                        {
                            RichboxOutputStrings(autoUpdateModelCurrent.Register + "升级中...");
                            resultNew = true;
                            break;
                        }
                        count++;
                    }
                }
                else
                {
                    var count = 0;
                    // The INV branch always uses WaitForUpUateTimesCount, even in store mode.
                    while (count <= WaitForUpUateTimesCount)
                    {
                        cancellationTokenSourceMain.Token.ThrowIfCancellationRequested();
                        await Task.Delay(1000, cancellationTokenSourceMain.Token);

                        //显示关键词
                        ReadstringsGroupbox("INV状态:" + keyValuePairs[0].FirstOrDefault(o => o.Name == "INV状态").Remark);


                        // If the group has no "INV状态" entry, FirstOrDefault yields null and
                        // .Remark throws, which the catch turns into TaskCanceledException.
                        if (keyValuePairs[0].FirstOrDefault(o => o.Name == "INV状态").Remark == "Updating")
                        {
                            RichboxOutputStrings(autoUpdateModelCurrent.Register + "升级中...");
                            resultNew = true;
                            break;

                        }
                        count++;
                    }
                }
            }
            catch (Exception ex)
            {

                // Any failure is logged, then rethrown as a cancellation, so callers handle errors
                // and user cancels on the same path.
                DuiHelperLog.WriteErrorLog(ex);
                throw new TaskCanceledException();
            }
            // False means the whole polling window passed without the device reporting update
            // mode.
            return resultNew;
        }





        /// <summary>
        /// 一直等到完成
        /// </summary>
        /// <returns></returns>
        async Task<bool> IsGetINVOnGridStatus(CancellationTokenSource cancellationToken)//目标地址
        {
            // There is no timeout. The loop ends only when both keyValuePairs[0] and
            // keyValuePairs[1] report "OnGrid" for "INV状态", or when cancellation is requested.
            try
            {
                while (true)
                {
                    if (cancellationToken.Token.IsCancellationRequested)
                    {
                        // This throw is caught below, so cancellation is logged and returns false
                        // instead of propagating.
                        cancellationToken.Token.ThrowIfCancellationRequested();
                    }
                    if (keyValuePairs[0].FirstOrDefault(o => o.Name == "INV状态").Remark == "OnGrid" && keyValuePairs[1].FirstOrDefault(o => o.Name == "INV状态").Remark == keyValuePairs[0].FirstOrDefault(o => o.Name == "INV状态").Remark)
                    {
                        return true;
                    }
                    // The delay takes no token, so a cancel is noticed only on the next pass, up
                    // to about 1 s later.
                    await Task.Delay(1000);
                }
            }
            catch (Exception ex)
            {

                DuiHelperLog.WriteErrorLog(ex);
            }

            return false;
        }
        /// <summary>
        /// 获取升级对应的地址
        /// </summary>
        public List<ushort> GetAllRelayAddress()
        {
            var strAdd = CommonHelper.Address;
            var listAdds = new List<ushort>();
            for (int i = 0; i < modelSettingSource.Count; i++)
            {
                var item = modelSettingSource[i];
                // Each RegisterAddress is split on ';', "0x" is removed, and each part is parsed
                // as hex. For example, "0x10;0x1A" adds 16 and 26. Duplicates across rows are
                // kept, and a part that is not valid hex or exceeds 0xFFFF throws to the caller.
                var str = item.RegisterAddress.Split(';').Select(o => Convert.ToUInt16(o.Replace("0x", ""), 16)).ToList();
                listAdds.AddRange(str);
            }
            return listAdds;
        }

        #endregion
        /// <summary>
        /// 判断beeman和INV是否进入升级模式
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public async Task<bool> IsBatteryAndINVInUpdateStatus(int index = 2)
        {
            // index is the retry count. The loop makes index + 1 checks, with 1 s between them, so
            // the default 2 gives up to three checks, about 3 s. A negative index skips the loop
            // and returns true.
            bool flagToUpdate = true;
            var count = 0;
            while (count <= index)
            {
                if (!autoUpdateModelCurrent.Device.Contains("INV"))
                {
                    var countNormal = UCAutoUpdate.keyValuePairsDictionary_PMModelcs
                    .Where(o => o.Status == "升级").Count();
                    // Same rule as the main wait: every PM entry must read "升级".
                    if (countNormal == UCAutoUpdate.keyValuePairsDictionary_PMModelcs.Count)
                    {
                        flagToUpdate = true;
                        break;
                    }
                    flagToUpdate = false;
                }
                else
                {
                    if (keyValuePairs[0].FirstOrDefault(o => o.Name == "INV状态").Remark == "Updating")
                    {
                        RichboxOutputStrings(autoUpdateModelCurrent.Register + "升级中...");
                        flagToUpdate = true;
                        break;
                    }
                    flagToUpdate = false;
                }

                // This delay also runs after the last failed check. It uses the main token, and
                // the cancellation is not caught in this method.
                await Task.Delay(1000, cancellationTokenSourceMain.Token);
                count++;
            }
            return flagToUpdate;
        }

        #region 高性能跌取升级是否成功的的回路

        /// <summary>
        ///  Step2：断开，连接05工装寄存器
        /// </summary>
        /// <param name="dataUpdateModel"></param>
        /// <param name="stradd"></param>
        /// <returns></returns>
        private async Task<bool> IsInUpdateStatusStepOne(DiskAutoUpdateModel dataUpdateModel, List<ushort> stradd)
        {
            //表示为强制存储模式
            if (autoUpdateModelCurrent.FlagUpdate == "store")
            {
                // Store mode skips this step and reports success immediately.
                return true;
            }
            bool isUpdateStatus = true;
            // Up to five rounds. Each round does a quick check of about 3 s. If that fails, it
            // sends "0" to the addresses, waits 30 s, sends "1" and then polls for update mode.
            var countNum = 5;
            for (int iii = 0; iii < countNum; iii++)
            {
                //针对INV的
                isUpdateStatus = false;
                //预留2s的判断进入更新
                var resultwaiterUpdate = await IsBatteryAndINVInUpdateStatus(2);
                if (!resultwaiterUpdate)
                {
                    cancellationTokenSourceMain.Token.ThrowIfCancellationRequested();
                    SendWriteRelayAddressMessage(stradd, "0");
                    RichboxOutputStrings("工装板的寄存器" + string.Join(",", stradd) + "置0");
                    RichboxOutputStrings("等待30秒中...");

                    RichboxOutputStrings(string.Format("断开连接{0}次...", iii + 1));
                    await Task.Delay(30000, cancellationTokenSourceMain.Token);
                    // In the fifth round the method returns false straight after the 30 s wait,
                    // and the addresses stay at "0".
                    if (iii == countNum - 1) return isUpdateStatus;
                    SendWriteRelayAddressMessage(stradd, "1");
                    RichboxOutputStrings("工装板的寄存器" + string.Join(",", stradd) + "置1");
                    RichboxOutputStrings("等待120s...");

                    #region 判断进入升级模式
                    // In this branch store mode has already returned, so the bound is
                    // WaitForUpUateTimesCount + 1 one-second polls.
                    if (!autoUpdateModelCurrent.Device.Contains("INV"))
                    {
                        var count = 0;
                        var countWait = WaitForUpUateTimesCount;
                        if (autoUpdateModelCurrent.FlagUpdate == "store")
                        {
                            countWait = WaitForUpUateTimesCountStore;
                        }
                        while (count <= countWait)
                        {
                            cancellationTokenSourceMain.Token.ThrowIfCancellationRequested();
                            //显示关键词
                            ReadstringsGroupbox("状态机:" + (UCAutoUpdate.keyValuePairsDictionary_PMModelcs.ElementAt(0)).Status);

                            var countNormal = UCAutoUpdate.keyValuePairsDictionary_PMModelcs
                        .Where(o => o.Status == "升级").Count();
                            if (countNormal == UCAutoUpdate.keyValuePairsDictionary_PMModelcs.Count)
                            {
                                RichboxOutputStrings(autoUpdateModelCurrent.Register + "升级中...");
                                isUpdateStatus = true;
                                return isUpdateStatus;
                            }
                            // The delay takes no token, so cancellation is caught by the check at
                            // the top of the next iteration.
                            await Task.Delay(1000);
                            count++;
                        }
                    }
                    else
                    {
                        // The INV status is checked once before polling so that an INV that is
                        // already updating returns at once.
                        if (keyValuePairs[0].FirstOrDefault(o => o.Name == "INV状态").Remark == "Updating")
                        {
                            RichboxOutputStrings(autoUpdateModelCurrent.Register + "升级中...");
                            isUpdateStatus = true;
                            return isUpdateStatus;

                        }
                        var count = 0;
                        // Up to 121 one-second polls, which matches the "等待120s..." message.
                        while (count <= 120)
                        {
                            cancellationTokenSourceMain.Token.ThrowIfCancellationRequested();
                            //显示关键词
                            ReadstringsGroupbox("INV状态:" + keyValuePairs[0].FirstOrDefault(o => o.Name == "INV状态").Remark);
                            if (keyValuePairs[0].FirstOrDefault(o => o.Name == "INV状态").Remark == "Updating")
                            {
                                RichboxOutputStrings(autoUpdateModelCurrent.Register + "升级中...");
                                isUpdateStatus = true;
                                return isUpdateStatus;
                            }
                            await Task.Delay(1000);
                            count++;
                        }
                    }
                    #endregion
                }
                else
                {
                    // The quick check found the device already updating, so no address toggling is
                    // needed.
                    RichboxOutputStrings(autoUpdateModelCurrent.Register + "升级中...");
                    isUpdateStatus = true;
                    break;
                }
            }
            // Reached only after a round's polling window has expired. The loop then starts the
            // next round with isUpdateStatus reset to false.
            return isUpdateStatus;
        }

        public void CalculateUpdateTimeSpan(Stopwatch stopwatch3)
        {
            // Elapsed milliseconds are cut to whole seconds, then split into minutes and a
            // remainder. For example, 125400 ms gives 125 s, which is 2 分 5 秒.
            var milSeconds = (int)stopwatch3.ElapsedMilliseconds / 1000;
            var minuteResult = milSeconds / 60;
            milSeconds %= 60;
            var spanTime = string.Format(" {0} 分 {1} 秒", minuteResult, milSeconds);
        }



        /// <summary>
        /// 得到PCAN的数据
        /// </summary>
        /// <param name="cancellationTokenSource"></param>
        /// <returns></returns>
        public async Task<bool> GetReceivedDataFromPcan(CancellationTokenSource cancellationTokenSource)
        {
            // The loop polls once per second and returns false when sendPcanStatus becomes "1".
            // Cancelling the passed source or the main source, or any other exception, is caught,
            // logs "10秒没有收到" and returns true.
            bool result = true;
            try
            {
                while (true)
                {
                    if (cancellationTokenSource.Token.IsCancellationRequested) cancellationTokenSource.Token.ThrowIfCancellationRequested();
                    if (sendPcanStatus == "1")
                    {
                        return false;
                    }
                    await Task.Delay(1000, cancellationTokenSourceMain.Token);

                }
            }
            catch (Exception)
            {
                RichboxOutputStrings("10秒没有收到");
            }
            return result;
        }
        #endregion
        #region 验证
        /// <summary>
        /// 判断交集
        /// </summary>
        /// <param name="dataUpdateModel"></param>
        private List<string> ValueCheck(DiskAutoUpdateModel dataUpdateModel)
        {
            // Register names are split on ';' and intersected with the keys of
            // DeviceTypeName_Value. Intersect keeps the order from Register and removes
            // duplicates, so "A;B;B" with key B gives [B].
            List<string> listBms = dataUpdateModel.Register.Split(';').ToList();
            List<string> listDevs = DeviceTypeName_Value.Keys.ToList();
            List<string> listperfectDevs = new List<string>();
            //交集
            var commonStr = listBms.Intersect(listDevs);
            if (commonStr.Any())
            {
                foreach (var item in commonStr)
                {
                    listperfectDevs.Add(item);
                }
            }
            return listperfectDevs;

        }
        /// <summary>
        /// This method can only downgrade MeaasgeResultActual to "false"; it never sets success.
        /// Whatever value came in survives when all checks match. Each check compares listDic
        /// against the current reading, and a registered name missing from listDic throws
        /// KeyNotFoundException, which is logged, ends the remaining checks and marks the
        /// result as "false".
        /// </summary>
        private void IsInUpgradeSuccessful(DiskAutoUpdateModel dataUpdateModel, Dictionary<string, string> listDic)
        {
            try
            {
                if (dataUpdateModel == null)
                {
                    RichboxOutputStrings("请先开始...");
                    return;
                }
                // Contains is a substring test on the whole Register string. All BM entries must
                // share one BMSoftVersion + BMVersion concatenation, and an empty collection gives
                // a distinct count of 0, which marks the result "false".
                if (dataUpdateModel.Register.Contains("BM_DSP"))
                {
                    //判断是不是唯一的
                    var comfirmFlag = UCAutoUpdate.keyValuePairsDictionary_BMModel.
                        Select(o => o.BMSoftVersion + o.BMVersion).Distinct().Count() == 1;
                    if (!comfirmFlag) dataUpdateModel.MeaasgeResultActual = "false";
                    else
                    {
                        //再次判断是否相等
                        var bmModel = UCAutoUpdate.keyValuePairsDictionary_BMModel.ElementAtOrDefault(0);
                        // Once the values agree, the first entry stands for all of them and must
                        // equal the expected listDic value.
                        if (bmModel == null || listDic["BM_DSP"] != (bmModel.BMSoftVersion + bmModel.BMVersion))
                        {
                            dataUpdateModel.MeaasgeResultActual = "false";
                        }
                    }

                }
                if (dataUpdateModel.Register.Contains("PCS_DSP"))
                {
                    // PCS values are compared with the single readings held in the dspVer and
                    // M3Ver fields rather than with per-module collections.
                    if (listDic["PCS_DSP"] != dspVer)
                    {
                        dataUpdateModel.MeaasgeResultActual = "false";
                    }
                }

                if (dataUpdateModel.Register.Contains("PCS_M3"))
                {
                    if (listDic["PCS_M3"] != M3Ver)
                    {
                        dataUpdateModel.MeaasgeResultActual = "false";
                    }
                }
                if (dataUpdateModel.Register.Contains("PCS_M3"))
                {
                    if (listDic["PCS_M3"] != M3Ver)
                    {
                        dataUpdateModel.MeaasgeResultActual = "false";
                    }
                }

                if (dataUpdateModel.Register.Contains("BM_M3"))
                {
                    //判断是不是唯一的
                    var comfirmFlag = UCAutoUpdate.keyValuePairsDictionary_BMModel.
                        Select(o => o.BMSequence + o.BMSoftSequence).Distinct().Count() == 1;
                    if (!comfirmFlag) dataUpdateModel.MeaasgeResultActual = "false";
                    else
                    {
                        //再次判断是否相等
                        var bmModel = UCAutoUpdate.keyValuePairsDictionary_BMModel.ElementAtOrDefault(0);
                        if (bmModel == null || listDic["BM_M3"] != (bmModel.BMSequence + bmModel.BMSoftSequence))
                        {
                            dataUpdateModel.MeaasgeResultActual = "false";
                        }
                    }
                }

                // The CM and EM checks use the PM model collection and the same rules: all entries
                // must agree, and the first must match listDic.
                if (dataUpdateModel.Register.Contains("CM_BCU"))
                {
                    //判断是不是唯一的
                    var comfirmFlag = UCAutoUpdate.keyValuePairsDictionary_PMModelcs.
                        Select(o => o.Version + o.DSPVersion).Distinct().Count() == 1;
                    if (!comfirmFlag) dataUpdateModel.MeaasgeResultActual = "false";
                    else
                    {
                        //再次判断是否相等
                        var bmModel = UCAutoUpdate.keyValuePairsDictionary_PMModelcs.ElementAtOrDefault(0);
                        if (bmModel == null || listDic["CM_BCU"] != (bmModel.Version + bmModel.DSPVersion))

                        {
                            dataUpdateModel.MeaasgeResultActual = "false";
                        }
                    }
                }

                if (dataUpdateModel.Register.Contains("CM_M3"))
                {
                    //判断是不是唯一的
                    var comfirmFlag = UCAutoUpdate.keyValuePairsDictionary_PMModelcs.
                        Select(o => o.MNum + o.MVersion).Distinct().Count() == 1;
                    if (!comfirmFlag) dataUpdateModel.MeaasgeResultActual = "false";
                    else
                    {
                        //再次判断是否相等
                        var bmModel = UCAutoUpdate.keyValuePairsDictionary_PMModelcs.ElementAtOrDefault(0);
                        if (bmModel == null || listDic["CM_M3"] != (bmModel.MNum + bmModel.MVersion))
                        {
                            dataUpdateModel.MeaasgeResultActual = "false";
                        }
                    }
                }


                //判断交集
                var devicelist = ValueCheck(dataUpdateModel);
                // Names found in both Register and DeviceTypeName_Value are compared with that
                // dictionary's current value. A name missing from listDic throws and lands in the
                // catch.
                foreach (var deviceName in devicelist)
                {
                    if (dataUpdateModel.Register.Contains(deviceName))
                    {
                        if (listDic[deviceName] != DeviceTypeName_Value[deviceName])
                        {
                            dataUpdateModel.MeaasgeResultActual = "false";
                        }
                    }
                }




                if (dataUpdateModel.Register.Contains("PCS_AFCI"))
                {
                    // The AFCI version is compared with the INV_AFCIVer field.
                    if (listDic["PCS_AFCI"] != INV_AFCIVer)
                    {
                        dataUpdateModel.MeaasgeResultActual = "false";
                    }
                }
                if (dataUpdateModel.Register.Contains("EM_M3"))
                {
                    //判断是不是唯一的
                    var comfirmFlag = UCAutoUpdate.keyValuePairsDictionary_PMModelcs.
                        Select(o => o.EMNum + o.EMVersion).Distinct().Count() == 1;
                    if (!comfirmFlag) dataUpdateModel.MeaasgeResultActual = "false";
                    else
                    {
                        //再次判断是否相等
                        var bmModel = UCAutoUpdate.keyValuePairsDictionary_PMModelcs.ElementAtOrDefault(0);
                        if (bmModel == null || listDic["EM_M3"] != (bmModel.EMNum + bmModel.EMVersion))
                        {
                            dataUpdateModel.MeaasgeResultActual = "false";
                        }
                    }
                }



            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
                // Any exception, including a missing listDic key, marks the result "false" even if
                // earlier checks matched.
                dataUpdateModel.MeaasgeResultActual = "false";
            }





        }

        /// <summary>
        /// The passed listAf is replaced by the fresh "升级后" reading. The wait of
        /// TimesWaitReadMessageFinish ms gives the shared readings time to refresh before they are
        /// compared.
        /// </summary>
        async Task<List<string>> CheckVersionAfter(Action<string> checkAndBegin, DiskAutoUpdateModel dataUpdateModel, Dictionary<string, string> listDic, List<string> listAf)
        {
            try
            {
                checkAndBegin.Invoke("读取信息...");
                await Task.Delay(TimesWaitReadMessageFinish, cancellationTokenSourceMain.Token);
                //升级后.
                listAf = RichBoxGetAllPMBMINVInformation("升级后", dataUpdateModel);


                //值验证
                IsInUpgradeSuccessful(dataUpdateModel, listDic);
                // IsInUpgradeSuccessful can only set "false", so "success" or "" here is whatever
                // value came in. Both are reported as success, and any other value only rebinds
                // nothing and returns the list.
                if (dataUpdateModel.MeaasgeResultActual == "success")
                {
                    HelperWin.UpdateUI(this, () =>
                    {
                        SelDatatable.ResetBindings();
                    });
                    RichboxOutputStrings(dataUpdateModel.RegisterAddress + "升级成功!");
                }
                else if (dataUpdateModel.MeaasgeResultActual == "false")
                {
                    HelperWin.UpdateUI(this, () =>
                    {
                        SelDatatable.ResetBindings();
                    });
                    // On failure FailedsetZeroAddress is called before the failure message is
                    // logged.
                    FailedsetZeroAddress();
                    RichboxOutputStrings(dataUpdateModel.RegisterAddress + "升级不成功!");
                    await Console.Out.WriteLineAsync(dataUpdateModel.RegisterAddress + "升级不成功!");
                }
                else if (dataUpdateModel.MeaasgeResultActual == "")
                {
                    HelperWin.UpdateUI(this, () =>
                    {
                        SelDatatable.ResetBindings();
                    });
                    RichboxOutputStrings(dataUpdateModel.RegisterAddress + "升级成功!");
                    await Console.Out.WriteLineAsync(dataUpdateModel.RegisterAddress + "升级成功!");
                }
                return listAf;
            }
            catch (Exception)
            {
                // Any exception, including cancellation during the wait, skips validation and
                // reporting and returns a fresh reading instead.
                return RichBoxGetAllPMBMINVInformation("升级后", dataUpdateModel);
            }
        }
        #endregion
    }

}
#endregion
