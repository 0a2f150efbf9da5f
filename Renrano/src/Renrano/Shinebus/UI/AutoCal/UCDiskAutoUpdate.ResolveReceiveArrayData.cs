/*
 * Decodes one block of register values read from a device, starting at register address firstadd
 * with function code sRecvCode, and spreads the results over shared counters, version strings,
 * status rows and BM/PM view models. ResolveReceiveArrayData first handles a set of special start
 * addresses: parallel module counts, the PM count, ASCII version text, inverter state and fault or
 * alarm codes, and a scale switch. Two address groups store a version string and return early.
 * Otherwise every register offset is matched against the CommonHelper.DicBMlst and DicPMlst key
 * tables, decoded by each model's ReadType, written into the keyValuePairs display rows, and
 * pushed into the view models on the UI thread. FindRegisterVersionModel reads back the
 * software-named models that the mapping loop registers in keyValuePairsDictionary.
 */
using Renrano.Component;
using Renrano.Component.Cls;
using Renrano.Core;
using Renrano.Core.DataModel;
using Renrano.DuiHelpers;
using Renrano.Shinebus.Helper;
using ShineBus;
using ShineBus.Common;
using ShineBus.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;


namespace Renrano.Shinebus.UI.AutoCal
{
    public partial class UCDiskAutoUpdate : BaseUI
    {
        /// <summary>
        /// redata holds one int per register, with redata[k] belonging to address firstadd + k.
        /// SlaveCode identifies the answering device when no inverter is connected. Nothing happens
        /// unless str is non-empty, redata has values and an update model is selected. Any
        /// exception is logged and ends the call for this block.
        /// </summary>
        private void ResolveReceiveArrayData(List<int> redata, ushort firstadd, string str, string sRecvCode, ushort SlaveCode)
        {
            try
            {

                try
                {
                    // All three conditions are required: an empty reply string, an empty register
                    // list or no current update model makes the whole call a no-op.
                    if (str != "" && redata.Count > 0 && autoUpdateModelCurrent != null)
                    {
                        // A block that passes the checks counts as a good reply, so the
                        // received-error counter starts over from zero.
                        count_ReceivedError = 0;
                        // The PM count is read from address 184 when an inverter is connected and
                        // from 3112 otherwise. The block further down that compares firstadd with
                        // this value depends on that choice.
                        ushort INVADDRESS = 184;

                        if (!CommonHelper.IsConnectINV)
                        {
                            INVADDRESS = 3112;
                        }

                        // Each of the four parallel-count addresses reports, in redata[0], how
                        // many units hang off that channel. The counts are kept per address in
                        // CommonHelper.PMcountdic and summed into BMCount.
                        if (firstadd == CommonHelper.ParallelCount.First || firstadd == CommonHelper.ParallelCount.Sec || firstadd == CommonHelper.ParallelCount.Third || firstadd == CommonHelper.ParallelCount.Fourth)
                        {
                            // The first reply from an address seeds its entry, so the indexer
                            // update below always finds the key.
                            if (!CommonHelper.PMcountdic.ContainsKey(firstadd))
                            {
                                CommonHelper.PMcountdic.Add(firstadd, $"{redata[0]}");
                            }
                            ushort firstAddnum = firstadd;
                            // DicPMlst keys begin with "<address>_<function code>". Contains
                            // therefore checks whether any PM register is defined for this
                            // parallel address with function code 04. If none is, the count is
                            // stored but BMCount is not recomputed.
                            string sendername = string.Format($"{firstAddnum}_04");
                            List<string> keys = CommonHelper.DicPMlst.Keys.ToList().FindAll(o => o.Contains(sendername));
                            if (keys.Count > 0)
                            {
                                // redata[0] is an int, so PmNum is never empty and the check below
                                // always passes.
                                string PmNum = $"{redata[0]}";
                                if (PmNum != "")
                                {
                                    if (CommonHelper.PMcountdic.ContainsKey(firstAddnum))
                                    {
                                        CommonHelper.PMcountdic[firstAddnum] = PmNum;
                                        // BMCount is rebuilt from scratch on every reply. For
                                        // example, stored counts "2" and "3" give BMCount 5. A
                                        // stored value that is not a decimal integer makes
                                        // int.Parse throw, and the catch ends this call.
                                        BMCount = 0;
                                        if (CommonHelper.PMcountdic.Count > 0)
                                        {
                                            foreach (var item in CommonHelper.PMcountdic)
                                            {
                                                BMCount += int.Parse(item.Value);
                                            }
                                            // The first time a non-zero module count is seen, the
                                            // receive buffer of the downloader's serial port is
                                            // cleared once. initialBMCount keeps this from
                                            // repeating on later replies.
                                            if (BMCount > 0 && !initialBMCount)
                                            {
                                                ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].Clear();
                                                initialBMCount = true;
                                            }
                                        }
                                        //并机加连接数量
                                        if (!CommonHelper.IsConnectINV)
                                        {
                                            // Without an inverter, each slave keeps its own latest
                                            // count in PMConnectBatcountdic, keyed by SlaveCode.
                                            // The total over all slaves replaces the per-address
                                            // sum computed just above. For example, slave 1
                                            // reporting 2 and slave 2 reporting 1 gives BMCount 3.
                                            int sumcount = 0;
                                            if (!CommonHelper.PMConnectBatcountdic.ContainsKey(SlaveCode))
                                                CommonHelper.PMConnectBatcountdic.TryAdd(SlaveCode, PmNum);
                                            else
                                                CommonHelper.PMConnectBatcountdic[SlaveCode] = PmNum;

                                            foreach (var item in CommonHelper.PMConnectBatcountdic)
                                            {
                                                sumcount += int.Parse(item.Value);
                                            }
                                            BMCount = sumcount;
                                        }

                                        // When the number of BM models already created differs
                                        // from the expected BMCount, OnCeateBM is raised with the
                                        // address, this reply's count and the slave code, and the
                                        // parallel-count read is marked as not yet successful.
                                        // This repeats on every reply until the counts agree.
                                        if (UCAutoUpdate.keyValuePairsDictionary_BMModel.Count != BMCount)
                                        {
                                            //BDC创建BM类
                                            CommonHelper.OnCeateBM?.Invoke(firstAddnum.ToString(), int.Parse(PmNum), SlaveCode);
                                            isReadParallelCountSuccessful = false;
                                        }

                                        // BM information counts as initialised only once the
                                        // created models match a non-zero BMCount. The flag is set
                                        // once and never cleared here.
                                        if (UCAutoUpdate.keyValuePairsDictionary_BMModel.Count == BMCount && BMCount != 0 && !isInitialBMInformation)
                                            isInitialBMInformation = true;

                                    }
                                }
                            }
                        }



                        // When connected to an inverter, this block needs at least two values
                        // because redata[1] is read for the BM count.
                        if (firstadd == INVADDRESS)
                        {
                            tempPMCount = redata[0];
                            if (CommonHelper.IsConnectINV)
                            {
                                tempBMCount = redata[1];
                            }
                            // A reported count of 0 or 1 is treated as one PM, so PMCount never
                            // becomes zero through this path.
                            if (redata[0] == 1 || redata[0] == 0)
                                tempPMCount = 1;
                            // Counts above 3 are ignored and leave PMCount unchanged. A count of 1
                            // to 3 that differs from the current one rebuilds the PM properties
                            // and logs the new count. For example, going from 1 to 2 calls
                            // InitialPMProperty(2) once.
                            if (tempPMCount <= 3)
                            {
                                if (PMCount != tempPMCount)
                                {
                                    InitialPMProperty(tempPMCount);
                                    RichboxOutputStrings($"PM数量:{tempPMCount}", false);
                                    PMCount = tempPMCount;
                                }
                            }
                        }

                        // Reads the first three registers as six ASCII characters, high byte
                        // first, and stores the text with NULs removed in INV_AFCIVer. It needs at
                        // least three values, because GetRange throws otherwise and the outer
                        // catch logs the error.
                        System.Action action = () =>
                        {
                            int i = 0;
                            // BitConverter.GetBytes yields the low byte first on little-endian
                            // machines, so Reverse puts each register's high byte first. Register
                            // 0x4142 becomes bytes 0x41, 0x42.
                            byte[] bytes = redata.GetRange(i, 3).Select(o => (ushort)o).SelectMany(o => BitConverter.GetBytes(o).Reverse()).Select(o => o).ToArray();

                            string valueReadString = Encoding.ASCII.GetString(bytes);
                            if (!string.IsNullOrEmpty(valueReadString))
                            {
                                if (valueReadString.Length >= 6)
                                {
                                    var nielist = valueReadString.Substring(0, 6).Replace("\0", string.Empty);
                                    INV_AFCIVer = nielist;
                                }

                            }
                        };
                        // The same AFCI version text comes from address 3269 when the selected
                        // second device is Tl and from address 247 for any other device. Any other
                        // start address leaves INV_AFCIVer untouched.
                        if (firstadd == 3269 && MainForm.CurrentSelectedSecondDeviceName == CommonHelper.CurrentDeviceName.Tl)
                            action();
                        else if (firstadd == 247 && MainForm.CurrentSelectedSecondDeviceName != CommonHelper.CurrentDeviceName.Tl)
                            action();



                        // An input-register block from address 0 carries the inverter state in
                        // redata[0] and fault and alarm codes at offsets 105 to 112. It therefore
                        // needs at least 113 values, and it is read before the trimming step
                        // further down.
                        if (firstadd == 0 && sRecvCode == "04")
                        {
                            var workState = redata[0];
                            string workStateStr = string.Empty;

                            // Only states 0 to 4 have text. Any other value leaves workStateStr
                            // empty, and the "INV状态" rows are blanked.
                            switch (workState)
                            {
                                case 0:
                                    workStateStr = "Waiting";
                                    break;

                                case 1:
                                    workStateStr = "OnGrid";
                                    break;

                                case 2:
                                    workStateStr = "OffGrid";
                                    break;

                                case 3:
                                    workStateStr = "Fault";
                                    break;

                                case 4:
                                    workStateStr = "Updating";
                                    break;
                            }
                            // The same text goes to both display tables, keyValuePairs[0] and [1].
                            // Each table must contain a row named "INV状态", or FirstOrDefault
                            // returns null and the assignment throws.
                            keyValuePairs[0].FirstOrDefault(o => o.Name == "INV状态").Remark = workStateStr.ToString();
                            keyValuePairs[1].FirstOrDefault(o => o.Name == "INV状态").Remark = workStateStr.ToString();

                            // The two sub-codes are 32-bit values built from register pairs
                            // 106/107 and 110/111. The main codes are the single registers 105 and
                            // 112.
                            int nn = DuiHelperModbusProtocol.TwoUShortToInt((ushort)redata[107], (ushort)redata[106]);
                            int mn = DuiHelperModbusProtocol.TwoUShortToInt((ushort)redata[111], (ushort)redata[110]);
                            int ormn = redata[105];
                            int or2 = redata[112];
                            string flag = string.Empty;
                            string flag2 = string.Empty;
                            // Main codes are formatted the same way: 0 gives "null", values below
                            // 200 are shifted up by 99, and 200 or more are shown as they are. For
                            // example, 5 gives "104", 250 gives "250", and 0 gives "null".
                            if (ormn == 0)
                            {
                                flag = "null";
                            }
                            else
                            {
                                if (ormn < 200)
                                {
                                    var pormn = ormn + 99;
                                    flag = pormn.ToString();
                                }
                                else
                                {
                                    flag = ormn.ToString();
                                }
                            }
                            if (or2 == 0)
                            {
                                flag2 = "null";
                            }
                            else
                            {
                                if (or2 < 200)
                                {
                                    var por3 = or2 + 99;
                                    flag2 = por3.ToString();
                                }
                                else
                                {
                                    flag2 = or2.ToString();
                                }
                            }

                            // The display text is the main code followed by the sub-code in
                            // brackets. For example, main 5 and sub-code 3 give "104(3)". A clear
                            // reading is "null(0)".
                            sendProgressStatus11 = flag + "(" + nn.ToString() + ")";
                            sendProgressStatus22 = flag2 + "(" + mn.ToString() + ")";
                            // A new fault text is logged only when the stored row text is set,
                            // differs from the new text, and is not "null(0)". Unchanged readings
                            // do not flood the log, and a change away from a stored "null(0)" is
                            // not logged.
                            if (keyValuePairs[0].FirstOrDefault(o => o.Name == "逆变器故障码").Remark != null && keyValuePairs[0].FirstOrDefault(o => o.Name == "逆变器故障码").Remark != sendProgressStatus11.ToString() && keyValuePairs[0].FirstOrDefault(o => o.Name == "逆变器故障码").Remark.Trim() != "null(0)")
                            {
                                RichboxOutputStrings("逆变器故障码-" + sendProgressStatus11.ToString(), false);
                            }

                            if (keyValuePairs[0].FirstOrDefault(o => o.Name == "逆变器告警码").Remark != null & keyValuePairs[0].FirstOrDefault(o => o.Name == "逆变器告警码").Remark != sendProgressStatus22.ToString() && keyValuePairs[0].FirstOrDefault(o => o.Name == "逆变器告警码").Remark.Trim() != "null(0)")
                            {
                                RichboxOutputStrings("逆变器告警码-" + sendProgressStatus22.ToString(), false);
                            }

                            // The rows are overwritten only after the comparison above, so the
                            // stored text always holds the previous reading when the next reply is
                            // checked.
                            keyValuePairs[0].FirstOrDefault(o => o.Name == "逆变器故障码").Remark = sendProgressStatus11.ToString();
                            keyValuePairs[0].FirstOrDefault(o => o.Name == "逆变器告警码").Remark = sendProgressStatus22.ToString();

                            keyValuePairs[1].FirstOrDefault(o => o.Name == "逆变器故障码").Remark = sendProgressStatus11.ToString();
                            keyValuePairs[1].FirstOrDefault(o => o.Name == "逆变器告警码").Remark = sendProgressStatus22.ToString();

                        }
                        // Holding-register blocks from 3278 or 6528 carry six ASCII characters in
                        // three registers. The text is stored in DeviceTypeName_Value under the
                        // AddressTypeEnum name for that address.
                        if ((firstadd == 3278 || firstadd == 6528) && sRecvCode == "03")
                        {
                            int i = 0;
                            // Enum.Parse takes the address as a numeric string, and emum.ToString
                            // gives the member name when one is defined for that value, otherwise
                            // the number itself. That string is the dictionary key.
                            AddressTypeEnum emum = (AddressTypeEnum)Enum.Parse(typeof(AddressTypeEnum), firstadd.ToString());
                            byte[] bytes = redata.GetRange(i, 3).Select(o => (ushort)o).SelectMany(o => BitConverter.GetBytes(o).Reverse()).Select(o => o).ToArray();

                            string valueReadString = Encoding.ASCII.GetString(bytes);
                            if (!string.IsNullOrEmpty(valueReadString))
                            {
                                if (valueReadString.Length >= 6)
                                {
                                    var dsplist = valueReadString.Substring(0, 6).Replace("\0", string.Empty);
                                    DeviceTypeName_Value[emum.ToString()] = dsplist;
                                }
                            }
                            // Returning here skips every later step, including the per-register
                            // mapping loop, so these blocks never update BM or PM rows.
                            return;
                        }

                        // Holding-register blocks from 1247 or 1244 store four ASCII characters
                        // from two registers followed by the decimal value of the third register.
                        // For example, 0x4142, 0x4344 and 5 give "ABCD5". At least three values
                        // are needed.
                        if ((firstadd == 1247 || firstadd == 1244) && sRecvCode == "03")
                        {
                            int i = 0;
                            AddressTypeEnum emum = (AddressTypeEnum)Enum.Parse(typeof(AddressTypeEnum), firstadd.ToString());
                            byte[] bytes = redata.GetRange(i, 2).Select(o => (ushort)o).SelectMany(o => BitConverter.GetBytes(o).Reverse()).Select(o => o).ToArray();

                            string valueReadString = Encoding.ASCII.GetString(bytes);
                            if (!string.IsNullOrEmpty(valueReadString))
                            {
                                if (valueReadString.Length >= 4)
                                {
                                    var dsplist = valueReadString.Substring(0, 4).Replace("\0", string.Empty);
                                    DeviceTypeName_Value[emum.ToString()] = dsplist + redata[2];
                                }
                            }
                            // This return also skips the per-register mapping loop for these two
                            // addresses.
                            return;
                        }

                        // The input block from address 3000 fills the same "INV状态" and fault and
                        // alarm rows as the block from address 0. Here both sub-codes are single
                        // 16-bit registers (107 and 108), and the main codes sit at 105 and 106.
                        if (firstadd == 3000 && sRecvCode == "04")
                        {
                            var workState = redata[0];
                            string workStateStr = string.Empty;
                            switch (workState)
                            {
                                case 0:
                                    workStateStr = "Waiting";
                                    break;

                                case 1:
                                    workStateStr = "OnGrid";
                                    break;

                                case 2:
                                    workStateStr = "OffGrid";
                                    break;

                                case 3:
                                    workStateStr = "Fault";
                                    break;

                                case 4:
                                    workStateStr = "Updating";
                                    break;
                            }
                            keyValuePairs[0].FirstOrDefault(o => o.Name == "INV状态").Remark = workStateStr.ToString();
                            keyValuePairs[1].FirstOrDefault(o => o.Name == "INV状态").Remark = workStateStr.ToString();

                            ushort nn = (ushort)redata[107];
                            ushort mn = (ushort)redata[108];
                            int ormn = redata[105];
                            int or2 = redata[106];
                            string flag = string.Empty;
                            string flag2 = string.Empty;
                            // Same formatting as above: 0 gives "null", below 200 adds 99, and
                            // otherwise the value is shown unchanged.
                            if (ormn == 0)
                            {
                                flag = "null";
                            }
                            else
                            {
                                if (ormn < 200)
                                {
                                    var pormn = ormn + 99;
                                    flag = pormn.ToString();
                                }
                                else
                                {
                                    flag = ormn.ToString();
                                }
                            }
                            if (or2 == 0)
                            {
                                flag2 = "null";
                            }
                            else
                            {
                                if (or2 < 200)
                                {
                                    var por3 = or2 + 99;
                                    flag2 = por3.ToString();
                                }
                                else
                                {
                                    flag2 = or2.ToString();
                                }
                            }

                            // The stored rows get text like "104(3)". The same change-only logging
                            // and the dual-table write as in the address-0 block follow.
                            sendProgressStatus11 = flag + "(" + nn.ToString() + ")";
                            sendProgressStatus22 = flag2 + "(" + mn.ToString() + ")";
                            if (keyValuePairs[0].FirstOrDefault(o => o.Name == "逆变器故障码").Remark != null && keyValuePairs[0].FirstOrDefault(o => o.Name == "逆变器故障码").Remark != sendProgressStatus11.ToString() && keyValuePairs[0].FirstOrDefault(o => o.Name == "逆变器故障码").Remark.Trim() != "null(0)")
                            {
                                RichboxOutputStrings("逆变器故障码-" + sendProgressStatus11.ToString(), false);
                            }

                            if (keyValuePairs[0].FirstOrDefault(o => o.Name == "逆变器告警码").Remark != null & keyValuePairs[0].FirstOrDefault(o => o.Name == "逆变器告警码").Remark != sendProgressStatus22.ToString() && keyValuePairs[0].FirstOrDefault(o => o.Name == "逆变器告警码").Remark.Trim() != "null(0)")
                            {
                                RichboxOutputStrings("逆变器告警码-" + sendProgressStatus22.ToString(), false);
                            }

                            keyValuePairs[0].FirstOrDefault(o => o.Name == "逆变器故障码").Remark = sendProgressStatus11.ToString();
                            keyValuePairs[0].FirstOrDefault(o => o.Name == "逆变器告警码").Remark = sendProgressStatus22.ToString();

                            keyValuePairs[1].FirstOrDefault(o => o.Name == "逆变器故障码").Remark = sendProgressStatus11.ToString();
                            keyValuePairs[1].FirstOrDefault(o => o.Name == "逆变器告警码").Remark = sendProgressStatus22.ToString();
                        }

                        // The holding block from address 0 holds version text as pairs of
                        // characters packed into registers 12 to 14 and 82 to 86. It needs at
                        // least 87 values, and it is read before the trimming step below.
                        if (firstadd == 0 && sRecvCode == "03")
                        {
                            // Each selector turns one register into two characters. The value is
                            // written as four hex digits, split into high and low byte, and each
                            // byte value is passed to HelperConvert.Chr. For example, 0x4142 gives
                            // "4142", then "41" and "42". The queries are lazy and run only when
                            // string.Join consumes them.
                            var addList = Enumerable.Range(82, 2).ToList().Select(kkk =>
                            {
                                var addtr = Convert.ToString((ushort)redata[kkk], 16).PadLeft(4, '0');
                                var fist = addtr.Substring(0, 2);
                                var late = addtr.Substring(2, 2);
                                return HelperConvert.Chr(Convert.ToInt32(fist, 16)) + HelperConvert.Chr(Convert.ToInt32(late, 16));
                            });

                            // dateList covers registers 82 to 84, that is six characters, and
                            // becomes dspVer. addList covers only 82 and 83 and is shared as the
                            // prefix of INV_M0 and INV_CPLD.
                            var dateList = Enumerable.Range(82, 3).ToList().Select(kkk =>
                            {
                                var addtr = Convert.ToString((ushort)redata[kkk], 16).PadLeft(4, '0');
                                var fist = addtr.Substring(0, 2);
                                var late = addtr.Substring(2, 2);
                                return HelperConvert.Chr(Convert.ToInt32(fist, 16)) + HelperConvert.Chr(Convert.ToInt32(late, 16));
                            });

                            var serialNumberList = Enumerable.Range(85, 1).ToList().Select(kkk =>
                            {
                                var addtr = Convert.ToString((ushort)redata[kkk], 16).PadLeft(4, '0');
                                var fist = addtr.Substring(0, 2);
                                var late = addtr.Substring(2, 2);
                                return HelperConvert.Chr(Convert.ToInt32(fist, 16)) + HelperConvert.Chr(Convert.ToInt32(late, 16));
                            });
                            var sn5Aog = Enumerable.Range(86, 1).ToList().Select(kkk =>
                            {
                                var addtr = Convert.ToString((ushort)redata[kkk], 16).PadLeft(4, '0');
                                var fist = addtr.Substring(0, 2);
                                var late = addtr.Substring(2, 2);
                                return HelperConvert.Chr(Convert.ToInt32(fist, 16)) + HelperConvert.Chr(Convert.ToInt32(late, 16));
                            });
                            var dicList = Enumerable.Range(12, 2).ToList().Select(kkk =>
                            {
                                var addtr = Convert.ToString((ushort)redata[kkk], 16).PadLeft(4, '0');
                                var fist = addtr.Substring(0, 2);
                                var late = addtr.Substring(2, 2);
                                return HelperConvert.Chr(Convert.ToInt32(fist, 16)) + HelperConvert.Chr(Convert.ToInt32(late, 16));
                            });
                            // M3Ver is the four characters from registers 12 and 13 followed by
                            // the decimal value of register 14. INV_M0 and INV_CPLD share the
                            // 82–83 prefix and differ only in the final pair, taken from register
                            // 85 or 86.
                            M3Ver = string.Join("", dicList) + redata[14];
                            dspVer = string.Join("", dateList);
                            INV_M0 = string.Join("", addList) + string.Join("", serialNumberList);
                            DeviceTypeName_Value["INV_CPLD"] = string.Join("", addList) + string.Join("", sn5Aog);
                        }

                        // The value read from address 3098 chooses between two scalings. A value
                        // in this list turns UseNewScale off, and any other value turns it on. The
                        // flag later sets the Ratio of several PM voltage and current models to 10
                        // or 100.
                        if (firstadd == 3098)
                        {
                            var ends = redata[0];
                            List<int> addList = new List<int>() { 0, 40000, 12001, 12011, 12041, 12061, 12061 };
                            if (addList.Contains(ends))
                                UseNewScale = false;
                            else
                                UseNewScale = true;
                        }
                        if (firstadd == 3118)
                        {
                            var ends = redata[0];
                        }


                        // The value at address 31 is kept as decimal text in sendProgressStatus.
                        if (firstadd == 31)
                        {
                            sendProgressStatus = redata[0].ToString();
                        }

                        // Blocks longer than 45 values lose their last five before the mapping
                        // loop, so a 50-value block maps only addresses firstadd to firstadd+44.
                        // The special blocks above have already read their high offsets from the
                        // full list.
                        if (redata.Count > 45)
                        {
                            redata.RemoveRange(redata.Count - 5, 5);
                        }

                        // For each offset, the address firstadd + i is matched against the BM and
                        // PM key tables. Keys look like "<address>_<function code>_..._<index>",
                        // where the last part is the slave code or display index. Keys of five
                        // characters or fewer are skipped.
                        for (int i = 0; i < redata.Count; i++)
                        {
                            List<string> bmKeys = null;
                            List<string> pmKeys = null;
                            string address = (i + firstadd).ToString().Trim();
                            string functionCode = sRecvCode ?? "";
                            // With an inverter connected, only the address and function code have
                            // to match. Otherwise the last key part must also equal SlaveCode, so
                            // replies from one slave update only that slave's models.
                            if (CommonHelper.IsConnectINV)
                            {
                                bmKeys = CommonHelper.DicBMlst.Keys.ToList().FindAll(o => o.Length > 5 && o.Split('_')[0] == address && o.Split('_')[1] == functionCode);
                                pmKeys = CommonHelper.DicPMlst.Keys.ToList().FindAll(o => o.Length > 5 && o.Split('_')[0] == address && o.Split('_')[1] == functionCode);
                            }
                            else
                            {
                                bmKeys = CommonHelper.DicBMlst.Keys.ToList().FindAll(o => o.Length > 5 && o.Split('_')[0] == address && o.Split('_')[1] == functionCode && o.Split('_').Last() == $"{SlaveCode}");
                                pmKeys = CommonHelper.DicPMlst.Keys.ToList().FindAll(o => o.Length > 5 && o.Split('_')[0] == address && o.Split('_')[1] == functionCode && o.Split('_').Last() == $"{SlaveCode}");
                            }

                            // BM keys take precedence. PM keys for the same address are used only
                            // when no BM key matched, so an address never updates both kinds of
                            // model.
                            if (bmKeys != null && bmKeys.Count > 0)
                            {
                                // A failure on one key ends the remaining keys for this address
                                // only. The error is logged and the outer loop goes on to the next
                                // register.
                                try
                                {
                                    for (int ikk = 0; ikk < bmKeys.Count; ikk++)
                                    {
                                        var bmTuple = CommonHelper.DicBMlst[bmKeys[ikk]];
                                        CSVFileFormatModel bDCModelBM = bmTuple.Item1;
                                        VM_BMModel VmModelBM = bmTuple.Item2;
                                        string content = "";
                                        // Models whose name contains "软件" are registered once
                                        // under their key in keyValuePairsDictionary.
                                        // FindRegisterVersionModel later searches that dictionary.
                                        if (!keyValuePairsDictionary.ContainsKey(bmKeys[ikk]) && bDCModelBM.Name.Contains("软件"))
                                        {
                                            keyValuePairsDictionary.Add(bmKeys[ikk], bDCModelBM);
                                        }
                                        ReadType readType;
                                        // A model whose Type text is not a ReadType member is
                                        // skipped without touching its row.
                                        if (!Enum.TryParse(bDCModelBM.Type, out readType))
                                            continue;

                                        switch (readType)
                                        {
                                            // Read32 combines this register with the next, and Str
                                            // reads Count registers starting here. Both need
                                            // enough values after offset i, or indexing throws and
                                            // the catch ends this address.
                                            case ReadType.Read32:
                                                content = ShinebusResolveHelper.read32((int)bDCModelBM.Ratio, (ushort)redata[i], (ushort)redata[i + 1]);
                                                break;
                                            case ReadType.ResolveBit:
                                                content = ShinebusResolveHelper.readResolveBite((int)bDCModelBM.Ratio, redata[i]);
                                                break;
                                            case ReadType.High8:
                                                content = ShinebusResolveHelper.readHigh8((int)bDCModelBM.Ratio, redata[i]);
                                                break;
                                            case ReadType.Low8:
                                                content = ShinebusResolveHelper.ReadLow8(bDCModelBM.Ratio, redata[i]);
                                                break;
                                            case ReadType.ResolveA02:
                                                // Current and charge or discharge power models go
                                                // through GetUshortRegister with the register cast
                                                // to short, so values of 0x8000 and above arrive as
                                                // negative. All other ResolveA02 models use
                                                // readResolveA02.
                                                if (bDCModelBM.Name.Contains("电流") || bDCModelBM.Name.Contains("充放电功率"))
                                                    content = DuiHelperModbusProtocol.GetUshortRegister(bDCModelBM.Ratio, (short)redata[i]);
                                                else
                                                    content = ShinebusResolveHelper.readResolveA02(bDCModelBM.Ratio, redata[i]);
                                                // The decoded "工作模式" number is swapped for its text
                                                // from the "BM工作模式" data source. If no text is
                                                // found, the number is kept.
                                                if (bDCModelBM.Name == "工作模式")
                                                {
                                                    string modeText = ControlCmdData.GetDataSource(content, "BM工作模式");
                                                    if (!string.IsNullOrEmpty(modeText))
                                                        content = modeText;
                                                }
                                                break;
                                            case ReadType.ResolveA:
                                                content = ShinebusResolveHelper.readResolveA(Convert.ToInt16(bDCModelBM.StartAddress), bDCModelBM.Ratio, redata[i]);
                                                break;
                                            case ReadType.High4:
                                                content = ShinebusResolveHelper.gethigh4(redata[i], bDCModelBM.Count).ToString();
                                                break;
                                            case ReadType.Low5:
                                                content = ShinebusResolveHelper.getLow5(redata[i], bDCModelBM.Count).ToString();
                                                break;
                                            case ReadType.Low4:
                                                content = ShinebusResolveHelper.getLow4(redata[i], bDCModelBM.Count).ToString();
                                                break;
                                            case ReadType.Resolve1000:
                                                content = ShinebusResolveHelper.readResolve1000(Convert.ToInt16(bDCModelBM.StartAddress), redata[i]);
                                                break;
                                            case ReadType.ElectricalEnergy:
                                                content = ShinebusResolveHelper.readElectricalEnergy(bDCModelBM.Ratio, redata[i]);
                                                break;
                                            case ReadType.Str:
                                                int[] strData = new int[bDCModelBM.Count];
                                                for (int p = 0; p < bDCModelBM.Count; p++)
                                                {
                                                    strData[p] = redata[i + p];
                                                }
                                                content = ShinebusResolveHelper.readStr(strData, bDCModelBM.Count);
                                                break;
                                        }

                                        // A non-empty unit is appended after two spaces, for
                                        // example "52.3  V". Without a unit, a null result becomes
                                        // an empty string.
                                        if (!string.IsNullOrEmpty(bDCModelBM.Unit))
                                            content = content + "  " + bDCModelBM.Unit;
                                        else
                                            content = content ?? "";

                                        // Once the window handle is gone, decoding still happens
                                        // but no rows or view models are updated.
                                        if (!IsHandleCreated)
                                            continue;

                                        // The last key part is the one-based display index, so
                                        // index 1 writes into keyValuePairs[0]. A row is updated
                                        // only when one with the model's exact name exists.
                                        string[] bmKeyParts = bmKeys[ikk].Split('_');
                                        int bmIndex = int.Parse(bmKeyParts[bmKeyParts.Length - 1]);
                                        var bmView = keyValuePairs[bmIndex - 1].FirstOrDefault(o => o.Name == bDCModelBM.Name);
                                        if (bmView != null)
                                        {
                                            // DSP version rows are not filled from the register.
                                            // They are filled only while the current update
                                            // model's Register contains "BM_" and this is BM 1,
                                            // using the EnTitle of the matching registered version
                                            // model. "代" selects the code row and "号" the number
                                            // row.
                                            if (bmView.Name == "DSP版本号" || bmView.Name == "DSP软件代号")
                                            {
                                                if (autoUpdateModelCurrent.Register.Contains("BM_") && bmIndex == 1)
                                                {
                                                    var versionModel = FindRegisterVersionModel("1", bmView.Name.Contains("代") ? "代" : "号");
                                                    if (versionModel != null)
                                                        bmView.Remark = versionModel.EnTitle;
                                                }
                                            }
                                            else
                                            {
                                                bmView.Remark = content;
                                            }
                                        }
                                        // Software and version models keep the decoded text in
                                        // EnTitle, which is what FindRegisterVersionModel returns
                                        // to the DSP rows.
                                        if (bDCModelBM.Name.Contains("软件") || bDCModelBM.Name.Contains("版本"))
                                        {
                                            bDCModelBM.EnTitle = content;
                                        }
                                        if (IsHandleCreated)
                                        {
                                            // View-model writes are posted to the UI thread with
                                            // BeginInvoke. Each posted action captures its own
                                            // loop iteration's model and content.
                                            BeginInvoke(new Action(() =>
                                            {
                                                if (bDCModelBM.Name.Contains("软件") || bDCModelBM.Name.Contains("版本") || bDCModelBM.Name.Contains("模式") || bDCModelBM.Name.Contains("故障"))
                                                {
                                                    // A non-zero fault code that differs from
                                                    // VmModelBM.ErrorNum is logged together with the
                                                    // group name of the BM parameter view bound to this
                                                    // model. The comparison runs before the reflection
                                                    // write below updates the property named by PraName.
                                                    if (bDCModelBM.Name.Contains("故障") && VmModelBM.ErrorNum != content && content != "0")
                                                    {
                                                        // The owning view is found by comparing hash codes
                                                        // of its BMModel with this view model across all BDC
                                                        // entries. The PM number printed is the last part of
                                                        // AdrresNow.
                                                        var bmParaView = CommonHelper.dicBdc.Values.SelectMany(o => o.lstBmUC).FirstOrDefault(o => o.BMModel.GetHashCode() == VmModelBM.GetHashCode());
                                                        if (bmParaView != null)
                                                        {
                                                            string[] addressParts = VmModelBM.AdrresNow.Split('_');
                                                            RichboxOutputStrings("PM" + addressParts[addressParts.Length - 1] + ":" + bmParaView.GroupName + "故障码-" + content, false);
                                                        }
                                                    }
                                                    // The property named by the model's PraName is set
                                                    // on VmModelBM by reflection. The name must match a
                                                    // VM_BMModel property that accepts a string, or the
                                                    // posted action fails.
                                                    PropertyInfo property = typeof(VM_BMModel).GetProperty(bDCModelBM.PraName);
                                                    property.SetValue(VmModelBM, content);
                                                }
                                            }));
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    DuiHelperLog.WriteErrorLog(ex, DuiHelpers.LogType.Log, 1);
                                }
                            }
                            else if (pmKeys != null && pmKeys.Count > 0)
                            {
                                // Each PM key is handled like a BM key. A failure ends the
                                // remaining keys for this address, and the loop moves on to the
                                // next register.
                                try
                                {
                                    for (int ipm = 0; ipm < pmKeys.Count; ipm++)
                                    {
                                        var pmTuple = CommonHelper.DicPMlst[pmKeys[ipm]];
                                        CSVFileFormatModel bDCPM = pmTuple.Item1;
                                        VM_PMModelcs VMModelPM = pmTuple.Item2;
                                        if (!keyValuePairsDictionary.ContainsKey(pmKeys[ipm]) && bDCPM.Name.Contains("软件"))
                                        {
                                            keyValuePairsDictionary.Add(pmKeys[ipm], bDCPM);
                                        }
                                        string content = "";
                                        // These models get their Ratio from UseNewScale: 10 when
                                        // set, 100 otherwise. This changes the shared model
                                        // object, so the ratio persists until the next reply.
                                        if (bDCPM.Name.Contains("平衡电感电流") || bDCPM.Name.Contains("BUS1电压") || bDCPM.Name.Contains("BUS2电压") || bDCPM.Name.Contains("CV电压"))
                                        {
                                            bDCPM.Ratio = UseNewScale ? 10 : 100;
                                        }
                                        ReadType readType;
                                        if (!Enum.TryParse(bDCPM.Type, out readType))
                                            continue;

                                        switch (readType)
                                        {
                                            case ReadType.Read32:
                                                content = ShinebusResolveHelper.read32((int)bDCPM.Ratio, (ushort)redata[i], (ushort)redata[i + 1]);
                                                // For "EM软件版本号", only the upper 16 bits of the
                                                // 32-bit result are kept. On little-endian machines,
                                                // bytes 2 and 3 of the int form that half. For
                                                // example, 196613 (0x00030005) gives 3. Text that is
                                                // not an integer is left unchanged.
                                                if (bDCPM.Name.Contains("EM软件版本号"))
                                                {
                                                    int emVersion;
                                                    if (int.TryParse(content, out emVersion))
                                                    {
                                                        content = BitConverter.ToUInt16(BitConverter.GetBytes(emVersion), 2).ToString();
                                                    }
                                                }
                                                break;
                                            case ReadType.ResolveBit:
                                                content = ShinebusResolveHelper.readResolveBite((int)bDCPM.Ratio, redata[i]);
                                                break;
                                            case ReadType.High8:
                                                content = ShinebusResolveHelper.readHigh8((int)bDCPM.Ratio, redata[i]);
                                                // The decoded number must be an integer, or
                                                // int.Parse throws. For "工作模式", 1 becomes "充电" and 2
                                                // becomes "放电", and other values stay numeric.
                                                if (bDCPM.Name == "工作模式")
                                                {
                                                    switch (int.Parse(content))
                                                    {
                                                        case 1:
                                                            content = "充电";
                                                            break;
                                                        case 2:
                                                            content = "放电";
                                                            break;
                                                    }
                                                }
                                                break;
                                            case ReadType.Low8:
                                                content = ShinebusResolveHelper.ReadLow8(bDCPM.Ratio, redata[i]);
                                                // For "状态机", values 0 to 3 are replaced by text, and
                                                // any other value stays numeric. The content must
                                                // parse as an integer.
                                                if (bDCPM.Name == "状态机")
                                                {
                                                    switch (int.Parse(content))
                                                    {
                                                        case 0:
                                                            content = "待机";
                                                            break;
                                                        case 1:
                                                            content = "正常运行";
                                                            break;
                                                        case 2:
                                                            content = "故障";
                                                            break;
                                                        case 3:
                                                            content = "升级";
                                                            break;
                                                    }
                                                }
                                                break;
                                            case ReadType.ResolveA02:
                                                content = ShinebusResolveHelper.readResolveA02(bDCPM.Ratio, redata[i]);
                                                // "BUS1电压" is recomputed from the register read as
                                                // unsigned and divided by Ratio, replacing the
                                                // readResolveA02 result.
                                                if (bDCPM.Name == "BUS1电压")
                                                {
                                                    content = ((ushort)redata[i] / bDCPM.Ratio).ToString();
                                                }
                                                break;
                                            case ReadType.ResolveA:
                                                content = ShinebusResolveHelper.readResolveA(Convert.ToInt16(bDCPM.StartAddress), bDCPM.Ratio, redata[i]);
                                                break;
                                            case ReadType.High4:
                                                content = ShinebusResolveHelper.gethigh4(redata[i], bDCPM.Count).ToString();
                                                break;
                                            case ReadType.Low5:
                                                content = ShinebusResolveHelper.getLow5(redata[i], bDCPM.Count).ToString();
                                                break;
                                            case ReadType.Low4:
                                                content = ShinebusResolveHelper.getLow4(redata[i], bDCPM.Count).ToString();
                                                break;
                                            case ReadType.Resolve1000:
                                                content = ShinebusResolveHelper.readResolve1000(Convert.ToInt16(bDCPM.StartAddress), redata[i]);
                                                break;
                                            case ReadType.ElectricalEnergy:
                                                content = ShinebusResolveHelper.readElectricalEnergy(bDCPM.Ratio, redata[i]);
                                                break;
                                            case ReadType.Str:
                                                int[] strData = new int[bDCPM.Count];
                                                for (int p = 0; p < bDCPM.Count; p++)
                                                {
                                                    strData[p] = redata[i + p];
                                                }
                                                content = ShinebusResolveHelper.readStr(strData, bDCPM.Count);
                                                break;
                                            case ReadType.Read16HL:
                                                int[] hlData = new int[bDCPM.Count];
                                                for (int p = 0; p < bDCPM.Count; p++)
                                                {
                                                    hlData[p] = redata[i + p];
                                                }
                                                content = ShinebusResolveHelper.read16HL(hlData, bDCPM.Count);
                                                // read16HL returns its values joined by '-'. For
                                                // "Model号", each part is shown as the last three of
                                                // its eight hex digits, without a leading '0', and
                                                // prefixed with the letter at the same position in
                                                // modelPrefix.
                                                string[] modelParts = content.Split('-');
                                                if (bDCPM.Name == "Model号")
                                                {
                                                    // Worked example: parts "26-4" give 0000001A and
                                                    // 00000004, then "01A" and "004", then "1A" and
                                                    // "04", and finally "S1AB04". The prefix has eight
                                                    // positions, and the eighth is a space that the
                                                    // Replace removes.
                                                    string modelPrefix = "SBDTPUM ";
                                                    string modelNumber = "";
                                                    for (int l = 0; l < modelParts.Length; l++)
                                                    {
                                                        string hexPart = int.Parse(modelParts[l]).ToString("X8").Substring(5, 3);
                                                        if (hexPart.Length > 0 && hexPart[0] == '0')
                                                            hexPart = hexPart.Substring(1, 2);
                                                        modelNumber += $"{modelPrefix[l]}{hexPart}";
                                                    }
                                                    content = modelNumber.Replace(" ", "");
                                                }
                                                break;
                                        }

                                        // These two voltages keep their unit-free text in Remark.
                                        // The difference calculation below reads Remark values
                                        // back with double.TryParse.
                                        if (bDCPM.Name == "正Bus电压" || bDCPM.Name == "负Bus电压")
                                        {
                                            bDCPM.Remark = content;
                                        }
                                        if (!string.IsNullOrEmpty(bDCPM.Unit))
                                            content = content + "  " + bDCPM.Unit;
                                        else
                                            content = content ?? "";

                                        // The last key part is the PM display index: 1 writes into
                                        // keyValuePairs[0] and 2 into keyValuePairs[1].
                                        string[] indexPMNum = pmKeys[ipm].Split('_');
                                        int pmIndex = int.Parse(indexPMNum[indexPMNum.Length - 1]);
                                        var pmView = keyValuePairs[pmIndex - 1].FirstOrDefault(o => o.Name == bDCPM.Name);
                                        if (pmView != null)
                                        {
                                            // The row named "1" shows a difference, not this
                                            // register. For PM 1 and PM 2, the Remark of a fixed
                                            // PositiveBus key minus that of a fixed UpElectric
                                            // key, both taken from DicPMlst. Other PM indexes
                                            // leave the row unchanged.
                                            if (pmView.Name == "1")
                                            {
                                                string positiveKey = null;
                                                string upKey = null;
                                                if (pmIndex == 1)
                                                {
                                                    positiveKey = "4016_04_04_1_PositiveBus_1";
                                                    upKey = "4017_04_04_1_UpElectric_1";
                                                }
                                                else if (pmIndex == 2)
                                                {
                                                    positiveKey = "4124_04_04_1_PositiveBus_2";
                                                    upKey = "4125_04_04_1_UpElectric_2";
                                                }
                                                if (positiveKey != null)
                                                {
                                                    // Both keys must exist in DicPMlst, or the lookup
                                                    // throws and the catch ends this address. The values
                                                    // are whatever earlier replies left in Remark. For
                                                    // example, "400" and "12.5" give "387.5". If either
                                                    // is not a number, the row keeps its old text.
                                                    string positiveBus = CommonHelper.DicPMlst[positiveKey].Item1.Remark;
                                                    string upElectric = CommonHelper.DicPMlst[upKey].Item1.Remark;
                                                    double positiveValue, upValue;
                                                    if (double.TryParse(positiveBus, out positiveValue) && double.TryParse(upElectric, out upValue))
                                                    {
                                                        pmView.Remark = (positiveValue - upValue).ToString();
                                                    }
                                                }
                                            }
                                            else if (pmView.Name == "DSP版本号" || pmView.Name == "DSP软件代号")
                                            {
                                                // DSP version rows for PM 1 and PM 2 are filled only
                                                // while the current Register contains "CM_". The
                                                // text is the EnTitle of the registered version
                                                // model whose key ends with the PM index.
                                                if (autoUpdateModelCurrent.Register.Contains("CM_") && (pmIndex == 1 || pmIndex == 2))
                                                {
                                                    var versionModel = FindRegisterVersionModel(pmIndex.ToString(), pmView.Name.Contains("代") ? "代" : "号");
                                                    if (versionModel != null)
                                                        pmView.Remark = versionModel.EnTitle;
                                                }
                                            }
                                            else
                                            {
                                                pmView.Remark = content;
                                            }
                                        }

                                        // Only software, version, state-machine, fault and alarm
                                        // models reach the PM view model. Other decoded values
                                        // update just the display row.
                                        if (bDCPM.Name.Contains("软件") || bDCPM.Name.Contains("版本") || bDCPM.Name.Contains("状态机") || bDCPM.Name.Contains("故障") || bDCPM.Name.Contains("告警"))
                                        {
                                            HelperWin.UpdateUI(this, new Action(() =>
                                            {
                                                if (bDCPM.Name.Contains("故障") || bDCPM.Name.Contains("告警"))
                                                {
                                                    // Each fault or alarm code is logged when it is
                                                    // non-zero and differs from the view model's current
                                                    // value. The PraName check ensures the code is
                                                    // compared only with the field it will overwrite.
                                                    // The field is written after the comparison.
                                                    if (VMModelPM.ErrorMain != content && content != "0" && "ErrorMain" == bDCPM.PraName)
                                                        RichboxOutputStrings($"PM{pmIndex}故障码主码-" + content, false);
                                                    if (VMModelPM.ErrorChild != content && content != "0" && "ErrorChild" == bDCPM.PraName)
                                                        RichboxOutputStrings($"PM{pmIndex}故障子码-" + content, false);
                                                    if (VMModelPM.WarnMain != content && content != "0" && "WarnMain" == bDCPM.PraName)
                                                        RichboxOutputStrings($"PM{pmIndex}告警码主码-" + content, false);
                                                    if (VMModelPM.WarnChild != content && content != "0" && "WarnChild" == bDCPM.PraName)
                                                        RichboxOutputStrings($"PM{pmIndex}告警子码-" + content, false);
                                                }
                                                // PraName must name a public PMModelcs field that
                                                // accepts a string. The write goes to
                                                // VMModelPM.DataModel inside the UI action.
                                                FieldInfo field = typeof(PMModelcs).GetField(bDCPM.PraName);
                                                field.SetValue(VMModelPM.DataModel, content);
                                            }));
                                            // EnTitle is set right away, not inside the UI action,
                                            // so FindRegisterVersionModel sees the new text even
                                            // before the UI update runs.
                                            bDCPM.EnTitle = content;
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    DuiHelperLog.WriteErrorLog(ex, DuiHelpers.LogType.Log, 1);
                                }
                            }
                        }
                    }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, DuiHelpers.LogType.Log, 1);
            }
            }
            catch (Exception e)
            {
                DuiHelperLog.WriteErrorLog(e, DuiHelpers.LogType.Log, 1);
            }
            }

        /// <summary>
        /// Searches keyValuePairsDictionary, which holds only "软件" models registered by the mapping
        /// loop. It keeps keys ending with keySuffix and returns the first model whose Remark
        /// contains both the current update model's Register and marker ("代" or "号"). It returns
        /// null when none matches.
        /// </summary>
        private CSVFileFormatModel FindRegisterVersionModel(string keySuffix, string marker)
        {
            return keyValuePairsDictionary.Keys.ToList().FindAll(o => o.EndsWith(keySuffix))
                .Select(o => keyValuePairsDictionary[o])
                .FirstOrDefault(o => o.Remark.Contains(autoUpdateModelCurrent.Register) && o.Remark.Contains(marker));
        }
            }
            }
