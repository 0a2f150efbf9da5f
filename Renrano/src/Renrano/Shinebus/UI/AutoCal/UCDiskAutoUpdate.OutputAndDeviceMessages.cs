// Members UCDiskAutoUpdate's parts use and no file declares (written from their callers).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Renrano.Component;
using Renrano.Component.Cls;
using ShineBus.Model;

namespace Renrano.Shinebus.UI.AutoCal
{
    public partial class UCDiskAutoUpdate
    {
        /// <summary>The units of the imported sheet, in run order (the step grid shows them).</summary>
        private static List<DiskAutoUpdateModel> modelSettingSource = new List<DiskAutoUpdateModel>();

        /// <summary>Result ("success"/"false") of each unit of the current run, in run order.</summary>
        private List<string> listResult = new List<string>();

        /// <summary>Which PM slots (1 to 3) take part.</summary>
        private static Dictionary<int, bool> DicRecordClickNumberOfPM = new Dictionary<int, bool>();

        public static Dictionary<string, List<StringBuilder>> DICData = new Dictionary<string, List<StringBuilder>>();

        /// <summary>Appends a time-stamped line to the output box; fa = true suppresses it.</summary>
        public void RichboxOutputStrings(string str, bool fa = false)
        {
            if (fa)
                return;
            HelperWin.UpdateUI(this, () => richTextBox1.AppendTextColorFont("[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "]  " + str, Color.Black));
        }

        /// <summary>
        /// Writes value ("0" off, "1" on) to each relay register of the fixture board, whose
        /// link is the "连接工装板(485)" port, at the device address in use.
        /// </summary>
        private void SendWriteRelayAddressMessage(IEnumerable<ushort> addresses, string value)
        {
            foreach (var address in addresses)
                uC_485_Workplace.downloader?.SetSingleData(CommonHelper.Address, address, 1, value, false, 1, "ReadFloat", null, true, 6);
        }

        /// <summary>A failed unit's relays are switched off, so the next unit starts from a powered-down fixture.</summary>
        private void FailedsetZeroAddress()
        {
            if (autoUpdateModelCurrent == null)
                return;
            var addresses = autoUpdateModelCurrent.RegisterAddress.Split(';').Select(o => Convert.ToUInt16(o.Replace("0x", ""), 16)).ToList();
            SendWriteRelayAddressMessage(addresses, "0");
            RichboxOutputStrings("工装板的寄存器" + string.Join(",", addresses) + "置0");
        }

        /// <summary>
        /// Shows the device information read so far under the title (the read parameters, then
        /// the inverter's software versions) and gives the values in that order, so a run can set
        /// the readings before and after an update side by side.
        /// </summary>
        private List<string> RichBoxGetAllPMBMINVInformation(string title, DiskAutoUpdateModel model)
        {
            RichboxOutputStrings(title);
            var values = new List<string>();
            foreach (var item in keyValuePairs.Values.SelectMany(o => o))
            {
                RichboxOutputStrings(item.Name + ":" + item.Remark);
                values.Add(item.Remark);
            }
            foreach (var (name, version) in new[] { ("PCS_DSP", dspVer), ("PCS_M3", M3Ver), ("INV_AFCI", INV_AFCIVer), ("INV_M0", INV_M0) })
            {
                RichboxOutputStrings(name + ":" + version);
                values.Add(version);
            }
            return values;
        }

        /// <summary>Sets the inverter's clock: this machine's time into registers 45-50 (year, month, day, hour, minute, second); the reply sets ReceivedOKOrder.</summary>
        private Task SendINVTimeSettingMessage()
        {
            var now = DateTime.Now;
            downloader.SettingArrayRegister(int.Parse(CommonHelper.Address), 45, new short[] { (short)now.Year, (short)now.Month, (short)now.Day, (short)now.Hour, (short)now.Minute, (short)now.Second });
            return Task.CompletedTask;
        }

        /// <summary>
        /// The periodic read of the devices' information: the inverter's state block (04 from 0: the
        /// INV state, its fault and warning codes), its versions (03 from 0) and the PM registers.
        /// </summary>
        private Task SendAllMessageInitialInitial()
        {
            downloader.ReadArrayRegisterData(4, CommonHelper.Address, 0, "PM", 125);
            downloader.ReadArrayRegisterData(3, CommonHelper.Address, 0, "PM", 125);
            StartLoop_Send();
            return Task.CompletedTask;
        }

        /// <summary>Normal operation: every PM (if any, as WaitingNormalOperation counts them) runs normally, the inverter is not updating and no BM is in update mode.</summary>
        private bool IsNormal()
        {
            var pms = UCAutoUpdate.keyValuePairsDictionary_PMModelcs;
            return pms.All(o => o.Status == "正常运行")
                && keyValuePairs[0].FirstOrDefault(o => o.Name == "INV状态")?.Remark != "Updating"
                && !UCAutoUpdate.keyValuePairsDictionary_BMModel.Any(o => o.BMMode == "升级");
        }

        /// <summary>Shows the states the wait for normal operation looks at.</summary>
        private void GetTimeOutRichboxOutput()
        {
            RichboxOutputStrings("PM状态机-" + string.Join(",", UCAutoUpdate.keyValuePairsDictionary_PMModelcs.Select(o => o.Status))
                + " INV状态-" + keyValuePairs[0].FirstOrDefault(o => o.Name == "INV状态")?.Remark
                + " BM工作模式-" + string.Join(",", UCAutoUpdate.keyValuePairsDictionary_BMModel.Select(o => o.BMMode)));
        }

        /// <summary>
        /// Waits until isNormal holds, checking every second and showing the states every ten
        /// seconds; relayset0 then switches the unit's relays off. Gives (true, seconds waited).
        /// </summary>
        private async Task<(bool, int)> IsNormalStatus(CancellationToken token, Func<bool> isNormal, Action showStates, bool relayset0)
        {
            int seconds = 0;
            while (!isNormal())
            {
                await Task.Delay(1000, token);
                if (++seconds % 10 == 0)
                    showStates();
            }
            if (relayset0)
                FailedsetZeroAddress();
            return (true, seconds);
        }

        // The handlers the constructor hooks: the PM1 CAN link's state, the clock-set reply and
        // the main window's closing (a running update is cancelled).
        private void OnPCanPM1Status(string state) => RichboxOutputStrings(state);

        private void OnTimeSetReply(string message) => RichboxOutputStrings(message);

        private void OnMainUIClose()
        {
            if (button1.Text == "停止")
            {
                cancellationTokenSourceMain?.Cancel();
                RichboxOutputStrings("当前流程已经停止");
            }
        }
    }
}
