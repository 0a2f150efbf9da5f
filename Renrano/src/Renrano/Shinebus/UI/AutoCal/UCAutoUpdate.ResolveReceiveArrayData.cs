/*
 * Decodes one block of register values read from a device and pushes the results into shared
 * dictionaries, view-model objects and the on-screen log. The block is identified by its first
 * address `firstadd`, the function code `sRecvCode` and the slave number. Some fixed addresses get
 * special handling first: parallel counts, PM count, version strings, inverter state with fault
 * and warning codes, and the scale selector. After that, every index is matched against the keys
 * of `CommonHelper.DicBMlst` and `DicPMlst` and decoded according to each entry's `ReadType`.
 * Returns false when an exception is caught on the outer path or in the BM branch, and true
 * otherwise.
 */
using Renrano.Component;
using Renrano.Component.Cls;
using Renrano.Core;
using Renrano.Core.DataModel;
using ShineBus.Model;
using ShineBus.UI;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ZedGraph;
using Application = System.Windows.Forms.Application;
using Button = System.Windows.Forms.Button;
using CheckBox = System.Windows.Forms.CheckBox;
using ComboBox = System.Windows.Forms.ComboBox;
using Control = System.Windows.Forms.Control;
using MessageBox = System.Windows.Forms.MessageBox;
using Panel = System.Windows.Forms.Panel;
using RadioButton = System.Windows.Forms.RadioButton;
using Timer = System.Windows.Forms.Timer;
using UserControl = System.Windows.Forms.UserControl;
using NModbus;
#pragma warning disable CS0618 // 类型或成员已过时
#pragma warning disable IDE0028 // 简化集合初始化


namespace Renrano.Shinebus.UI.AutoCal
{
    /// <summary>
    /// Shinebus更新功能
    /// </summary>
    public partial class UCAutoUpdate : BaseUI
    {
        #region
        /// <summary>
        /// 解析接收数据，得到数组
        /// </summary>
        private bool ResolveReceiveArrayData(List<int> redata, ushort firstadd, string str, string sRecvCode, ushort SlaveCode)
        {
            // Address used for the PM-count block when `IsConnectINV` is set. Otherwise address
            // 3112 replaces it further down.
            int ArmS3PNum = 184;
            try
            {
                // The method only does work when `str` is non-empty, at least one value arrived
                // and an update model is selected. If any of these is missing, nothing is decoded
                // and the method still returns true.
                if (str != "" && redata.Count > 0 && this.autoUpdateModelCurrent != null)
                {
                    // Blocks longer than 45 values lose their last five entries before any index
                    // is read. For example, 50 values become 45 and 46 become 41, but exactly 45
                    // values stay untouched. Later indexes such as 105 to 112 and 82 to 86
                    // therefore rely on blocks that are 45 values or shorter in practice, or the
                    // indexer throws and the outer catch returns false.
                    if (redata.Count > 45) // 超出长度的数据去掉
                    {
                        redata.RemoveRange(redata.Count - 5, 5);
                    }
                    #region 解析并联数      
                    // Handles the four parallel-count addresses. Each one reports in `redata[0]`
                    // how many units sit behind that address, and these counts are summed into
                    // `BMCount`.
                    if (firstadd == ShineBus.Model.CommonHelper.ParallelCount.First || firstadd == ShineBus.Model.CommonHelper.ParallelCount.Sec || firstadd == ShineBus.Model.CommonHelper.ParallelCount.Third || firstadd == ShineBus.Model.CommonHelper.ParallelCount.Fourth)
                    {
                        var PmcountAddress = firstadd;
                        // The first time an address is seen it gets a slot in `PMcountdic`, so the
                        // `ContainsKey` check further down always succeeds for it and the value is
                        // overwritten there.
                        if (!(ShineBus.Model.CommonHelper.PMcountdic.ContainsKey(PmcountAddress)))
                        {
                            ShineBus.Model.CommonHelper.PMcountdic.Add(PmcountAddress, redata[0].ToString()); //并联PM个数
                        }
                        ushort reg = firstadd;
                        string sendername = string.Format("{0}", reg) + "_04";
                        // Runs only if some `DicPMlst` key contains "<address>_04", so the count
                        // is taken only when PM entries for this address exist.
                        var lst = ShineBus.Model.CommonHelper.DicPMlst.Keys.ToList().FindAll(o => o.Contains(sendername));  //搜索需要查找的子字符串  
                        if (lst.Count > 0)
                        {

                            string str_count = redata[0].ToString(); //需要解析的具体数据

                            if (str_count != "")
                            {
                                // `BMCount` is rebuilt from all stored counts on every call. For
                                // example, `PMcountdic` holding "2" and "1" gives 3. Zeroing it
                                // first keeps earlier sums from accumulating. A non-numeric stored
                                // value makes `int.Parse` throw, and the outer catch then returns
                                // false.
                                if (ShineBus.Model.CommonHelper.PMcountdic.ContainsKey(PmcountAddress))
                                {
                                    ShineBus.Model.CommonHelper.PMcountdic[PmcountAddress] = str_count; //将字典里的key对应的值替换为当前解析出来的
                                    BMCount = 0;//先归0之后得到的bmcoutn才准确
                                    if (ShineBus.Model.CommonHelper.PMcountdic.Count > 0)
                                    {
                                        foreach (var item in ShineBus.Model.CommonHelper.PMcountdic)
                                        {
                                            BMCount += int.Parse(item.Value);
                                        }

                                        // `initialBMCount` makes this one-shot. The serial-port
                                        // dictionary for the downloader's helper name is cleared
                                        // only on the first call that finds a positive total.
                                        if (BMCount > 0 && !initialBMCount)
                                        {
                                            ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].Clear();
                                            initialBMCount = true;
                                        }
                                    }
                                    // Without the inverter connection, counts are kept per slave
                                    // number in `PMConnectBatcountdic`, and their sum replaces the
                                    // per-address total computed just above. For example, slaves 1
                                    // and 2 reporting "2" and "3" give `BMCount` 5.
                                    if (!ShineBus.Model.CommonHelper.IsConnectINV) //GPRS连接情况下，从协议寄存器读取的时候会收到多个设备的寄存器值，解析时加入从机号的排序相加
                                    {
                                        int index = 0;
                                        if (!ShineBus.Model.CommonHelper.PMConnectBatcountdic.ContainsKey(SlaveCode))
                                            ShineBus.Model.CommonHelper.PMConnectBatcountdic.TryAdd(SlaveCode, str_count);
                                        else
                                            ShineBus.Model.CommonHelper.PMConnectBatcountdic[SlaveCode] = str_count;

                                        foreach (var item in ShineBus.Model.CommonHelper.PMConnectBatcountdic)
                                        {
                                            index += int.Parse(item.Value);
                                        }

                                        BMCount = index;
                                    }

                                    // A mismatch between the number of known BM models and
                                    // `BMCount` raises `OnCeateBM` with this address, the parsed
                                    // count and the slave. Clearing
                                    // `isReadParallelCountSuccessful` makes the read of the
                                    // parallel count count as not yet done.
                                    if (keyValuePairsDictionary_BMModel.Count != BMCount)
                                    {
                                        ShineBus.Model.CommonHelper.OnCeateBM?.Invoke(reg.ToString(), int.Parse(str_count), SlaveCode);
                                        //初始化PM后表示PM数量或设备状态已经改变，此时寄存器列表数量仍旧是S4中保存的最大PM数量，所以置状态位
                                        isReadParallelCountSuccessful = false;
                                    }

                                    // `isInitialBMInformation` is set once the model count matches
                                    // a non-zero `BMCount`. Nothing here clears it again.
                                    if (keyValuePairsDictionary_BMModel.Count == BMCount && BMCount != 0 && !isInitialBMInformation)
                                    {
                                        isInitialBMInformation = true;
                                    }
                                }
                            }
                        }
                    }

                    #endregion

                    #region  INV解析PM个数，PM-CPU的软件版本
                    // The PM-count block lives at 184 with the inverter connection and at 3112
                    // without it. Only slave 1 is evaluated.
                    int PMCountAddress = ArmS3PNum;
                    if (!ShineBus.Model.CommonHelper.IsConnectINV)
                    {
                        PMCountAddress = 3112;
                    }
                    if (firstadd == PMCountAddress && SlaveCode == 1)
                    {
                        // `redata[0]` is the PM count candidate. With the inverter connection,
                        // `redata[1]` also overrides `BMCount`, which replaces whatever the
                        // parallel-count section computed.
                        tempPMCount = redata[0];
                        if (ShineBus.Model.CommonHelper.IsConnectINV)
                            BMCount = redata[1];
                        if (ShineBus.MainForm.CurrentSelectedSecondDeviceName != ShineBus.Model.CommonHelper.CurrentDeviceName.Tl && PMCountAddress == ArmS3PNum) //INV软件号
                        {
                            // For non-Tl devices on the 184 block, three values starting at index
                            // 63 hold six ASCII bytes. Each value is split with `BitConverter`,
                            // and its byte pair is reversed so the high byte comes first. For
                            // example, 0x4142 yields 0x41 then 0x42.
                            int addr = 63;
                            byte[] data = Enumerable.Range(0, 3).Select(x => (ushort)redata[addr + x])
                                     .Select(x => BitConverter.GetBytes(x).Reverse())
                                     .SelectMany(o => o).ToArray();
                            var strValue = System.Text.Encoding.ASCII.GetString(data);
                            if (!string.IsNullOrEmpty(strValue) && strValue.Length >= 6)
                            {
                                // Only the first six characters are kept, and NUL padding is
                                // removed. A value whose bytes are both zero therefore adds
                                // nothing to the version.
                                var version = strValue.Substring(0, 6).Replace("\0", string.Empty);
                                INV_AFCIVer = version;
                            }
                        }
                        // A reported count of 0 or 1 is treated as one PM.
                        if (redata[0] == 1 || redata[0] == 0)
                            tempPMCount = 1;
                        // Counts above 3 are ignored. `InitialPMProperty` runs only when the count
                        // actually changes, and it is called before `PMCount` is updated.
                        if (tempPMCount <= 3)
                        {
                            if (PMCount != tempPMCount)
                            {
                                this.InitialPMProperty(tempPMCount);
                                this.PMCount = tempPMCount;
                            }
                        }
                    }
                    #endregion

                    #region INV解析tl版本
                    // On Tl devices the version comes from the first three values of the block at
                    // 3269. It is decoded the same way, two high-byte-first ASCII characters per
                    // value, and stored in `INV_AFCIVer`.
                    if (firstadd == 3269 && ShineBus.MainForm.CurrentSelectedSecondDeviceName == ShineBus.Model.CommonHelper.CurrentDeviceName.Tl)
                    {
                        int addr = 0;
                        //解析w版本号
                        byte[] data = Enumerable.Range(0, 3).Select(x => (ushort)redata[addr + x])
                                 .Select(x => BitConverter.GetBytes(x).Reverse())
                                 .SelectMany(o => o).ToArray();
                        var strValue = System.Text.Encoding.ASCII.GetString(data);
                        if (!string.IsNullOrEmpty(strValue) && strValue.Length >= 6)
                        {
                            var version = strValue.Substring(0, 6).Replace("\0", string.Empty);
                            INV_AFCIVer = version;
                        }
                    }
                    #endregion

                    #region INV解析INV，M0,M3CPLD版本
                    // Version blocks at 3278 and 6528, read with function code "03". The address
                    // is parsed into `UCDiskAutoUpdate.AddressTypeEnum`, and that enum's text
                    // becomes the key under which the version is stored in `DeviceTypeName_Value`.
                    if ((firstadd == 3278 || firstadd == 6528) && sRecvCode == "03")
                    {
                        #region 显示版本

                        int addr = 0;
                        UCDiskAutoUpdate.AddressTypeEnum uCDiskAutoUpdate_Enum =
                        (UCDiskAutoUpdate.AddressTypeEnum)Enum.Parse(typeof(UCDiskAutoUpdate.AddressTypeEnum), firstadd.ToString());

                        //解析w版本号
                        byte[] data = Enumerable.Range(0, 3).Select(x => (ushort)redata[addr + x])
                                 .Select(x => BitConverter.GetBytes(x).Reverse())
                                 .SelectMany(o => o).ToArray();
                        // Same six-character ASCII decoding as above, taken from the first three
                        // values of this block.
                        var strValue = System.Text.Encoding.ASCII.GetString(data);
                        if (!string.IsNullOrEmpty(strValue) && strValue.Length >= 6)
                        {
                            var version = strValue.Substring(0, 6).Replace("\0", string.Empty); ;
                            DeviceTypeName_Value[uCDiskAutoUpdate_Enum.ToString()] = version;
                        }
                        // Returns immediately, so a version block never reaches the per-register
                        // loop below.
                        return true;
                        #endregion
                    }
                    // Blocks at 1247 and 1244 carry four ASCII characters in two values, followed
                    // by a plain number. For example, values 0x4142, 0x4344, 7 become "ABCD7".
                    if ((firstadd == 1247 || firstadd == 1244) && sRecvCode == "03")
                    {
                        int addr = 0;
                        UCDiskAutoUpdate.AddressTypeEnum addressTypeEnum =
                        (UCDiskAutoUpdate.AddressTypeEnum)Enum.Parse(typeof(UCDiskAutoUpdate.AddressTypeEnum), firstadd.ToString());

                        byte[] data = Enumerable.Range(0, 2).Select(x => (ushort)redata[addr + x])
                                 .Select(x => BitConverter.GetBytes(x).Reverse())
                                 .SelectMany(o => o).ToArray();
                        var strValue = System.Text.Encoding.ASCII.GetString(data);
                        if (!string.IsNullOrEmpty(strValue) && strValue.Length >= 4)
                        {
                            var version = strValue.Substring(0, 4).Replace("\0", string.Empty);
                            DeviceTypeName_Value[addressTypeEnum.ToString()] = version + redata[2].ToString();
                        }
                        // Like the other version block, this skips the per-register decoding.
                        return true;
                    }
                    #endregion

                    #region 其他解析
                    // Inverter state block at address 0, read with function code "04". State codes
                    // 0 to 4 map to text; any other value leaves an empty string.
                    if (firstadd == 0 && sRecvCode == "04")
                    {
                        int state = redata[0];
                        string strStateValue = string.Empty;
                        switch (state)
                        {
                            case 0:
                                strStateValue = "Waiting";
                                break;
                            case 1:
                                strStateValue = "OnGrid";
                                break;
                            case 2:
                                strStateValue = "OffGrid";
                                break;
                            case 3:
                                strStateValue = "Fault";
                                break;
                            case 4:
                                strStateValue = "Updating";
                                break;
                        }
                        // The same state text is written into the first two entries of
                        // `keyValuePairs`. Each must contain an item named "INV状态", or the access
                        // throws and the outer catch returns false.
                        keyValuePairs[0].FirstOrDefault(o => o.Name == "INV状态").Remark = strStateValue.ToString();
                        keyValuePairs[1].FirstOrDefault(o => o.Name == "INV状态").Remark = strStateValue.ToString();

                        // Each fault and warning number is combined from two values by
                        // `TwoUShortToInt`, with index 107 passed before 106 and 111 before 110.
                        // The main fault code is at 105 and the main warning code at 112.
                        var errNum = ShineBus.Common.DuiHelperModbusProtocol.TwoUShortToInt((ushort)redata[107], (ushort)redata[106]);
                        var accNum = ShineBus.Common.DuiHelperModbusProtocol.TwoUShortToInt((ushort)redata[111], (ushort)redata[110]);
                        int errorMast = redata[105];
                        int accMast = redata[112];
                        string errorMastStr = string.Empty;
                        string accMastStr = string.Empty;
                        // Main codes are shown as "null" when zero and with 99 added when below
                        // 200. Larger values are shown unchanged. For example, 5 becomes "104",
                        // 250 stays "250", and with a number of 3 the fault text is "104(3)".
                        if (errorMast == 0)
                        {
                            errorMastStr = "null";
                        }
                        else if (errorMast < 200)
                        {
                            errorMastStr = (errorMast + 99).ToString();
                        }
                        else
                        {
                            errorMastStr = errorMast.ToString();
                        }

                        if (accMast == 0)
                        {
                            accMastStr = "null";
                        }
                        else if (accMast < 200)
                        {
                            accMastStr = (accMast + 99).ToString();
                        }
                        else
                        {
                            accMastStr = accMast.ToString();
                        }
                        // The resulting "code(number)" strings are kept in `sendProgressStatus11`
                        // for the fault and `sendProgressStatus22` for the warning.
                        sendProgressStatus11 = errorMastStr + "(" + errNum + ")";  //inv故障码
                        sendProgressStatus22 = accMastStr + "(" + accNum + ")";  //inv告警码
                        // A line is added to the log only when the previous remark exists, differs
                        // from the new text and was not "null(0)". A change out of the "null(0)"
                        // state is therefore not logged, and a repeated value never is.
                        if (keyValuePairs[0].FirstOrDefault(o => o.Name == "逆变器故障码").Remark != null
                            && keyValuePairs[0].FirstOrDefault(o => o.Name == "逆变器故障码").Remark != sendProgressStatus11.ToString()
                            && keyValuePairs[0].FirstOrDefault(o => o.Name == "逆变器故障码").Remark.Trim() != "null(0)")
                        {
                            RichboxOutputStrings("逆变器故障码-" + sendProgressStatus11.ToString(), false);
                        }
                        if (keyValuePairs[0].FirstOrDefault(o => o.Name == "逆变器告警码").Remark != null
                            && keyValuePairs[0].FirstOrDefault(o => o.Name == "逆变器告警码").Remark != sendProgressStatus22.ToString()
                            && keyValuePairs[0].FirstOrDefault(o => o.Name == "逆变器告警码").Remark.Trim() != "null(0)")
                        {
                            RichboxOutputStrings("逆变器告警码-" + sendProgressStatus22.ToString(), false);
                        }
                        // The new texts are stored after the comparison, so the next block is
                        // compared against this one.
                        keyValuePairs[0].FirstOrDefault(o => o.Name == "逆变器故障码").Remark = sendProgressStatus11.ToString();
                        keyValuePairs[0].FirstOrDefault(o => o.Name == "逆变器告警码").Remark = sendProgressStatus22.ToString();
                        keyValuePairs[1].FirstOrDefault(o => o.Name == "逆变器故障码").Remark = sendProgressStatus11.ToString();
                        keyValuePairs[1].FirstOrDefault(o => o.Name == "逆变器告警码").Remark = sendProgressStatus22.ToString();

                    }
                    // Same handling for the block at 3000, except that the fault and warning
                    // numbers are single values at 107 and 108. The main codes come from 105 and
                    // 106.
                    if (firstadd == 3000 && sRecvCode == "04")
                    {
                        int state = redata[0];
                        string strStateValue = string.Empty;
                        switch (state)
                        {
                            case 0:
                                strStateValue = "Waiting";
                                break;
                            case 1:
                                strStateValue = "OnGrid";
                                break;
                            case 2:
                                strStateValue = "OffGrid";
                                break;
                            case 3:
                                strStateValue = "Fault";
                                break;
                            case 4:
                                strStateValue = "Updating";
                                break;
                        }
                        keyValuePairs[0].FirstOrDefault(o => o.Name == "INV状态").Remark = strStateValue.ToString();
                        keyValuePairs[1].FirstOrDefault(o => o.Name == "INV状态").Remark = strStateValue.ToString();
                        // The numbers here come from single values, while the block at address 0
                        // combines two values for each number.
                        ushort errNum = (ushort)redata[107];
                        ushort accNum = (ushort)redata[108];
                        int errorMast = redata[105];
                        int accMast = redata[106];
                        string errorMastStr = string.Empty;
                        string accMastStr = string.Empty;
                        if (errorMast == 0)
                        {
                            errorMastStr = "null";
                        }
                        else if (errorMast < 200)
                        {
                            errorMastStr = (errorMast + 99).ToString();
                        }
                        else
                        {
                            errorMastStr = errorMast.ToString();
                        }

                        if (accMast == 0)
                        {
                            accMastStr = "null";
                        }
                        else if (accMast < 200)
                        {
                            accMastStr = (accMast + 99).ToString();
                        }
                        else
                        {
                            accMastStr = accMast.ToString();
                        }
                        sendProgressStatus11 = errorMastStr + "(" + errNum + ")";  //inv故障码
                        sendProgressStatus22 = accMastStr + "(" + accNum + ")";  //inv告警码
                        if (keyValuePairs[0].FirstOrDefault(o => o.Name == "逆变器故障码").Remark != null
                            && keyValuePairs[0].FirstOrDefault(o => o.Name == "逆变器故障码").Remark != sendProgressStatus11.ToString()
                            && keyValuePairs[0].FirstOrDefault(o => o.Name == "逆变器故障码").Remark.Trim() != "null(0)")
                        {
                            RichboxOutputStrings("逆变器故障码-" + sendProgressStatus11.ToString(), false);
                        }
                        if (keyValuePairs[0].FirstOrDefault(o => o.Name == "逆变器告警码").Remark != null
                            && keyValuePairs[0].FirstOrDefault(o => o.Name == "逆变器告警码").Remark != sendProgressStatus22.ToString()
                            && keyValuePairs[0].FirstOrDefault(o => o.Name == "逆变器告警码").Remark.Trim() != "null(0)")
                        {
                            RichboxOutputStrings("逆变器告警码-" + sendProgressStatus22.ToString(), false);
                        }
                        keyValuePairs[0].FirstOrDefault(o => o.Name == "逆变器故障码").Remark = sendProgressStatus11.ToString();
                        keyValuePairs[0].FirstOrDefault(o => o.Name == "逆变器告警码").Remark = sendProgressStatus22.ToString();
                        keyValuePairs[1].FirstOrDefault(o => o.Name == "逆变器故障码").Remark = sendProgressStatus11.ToString();
                        keyValuePairs[1].FirstOrDefault(o => o.Name == "逆变器告警码").Remark = sendProgressStatus22.ToString();

                    }
                    // Version block at address 0 read with function code "03". Each value is
                    // turned into two characters: it is formatted as four hex digits, and the high
                    // byte and then the low byte are passed to `HelperConvert.Chr`.
                    if (firstadd == 000 && sRecvCode == "03")
                    {
                        // Values 82 and 83 form a shared prefix. It is used for both `INV_M0` and
                        // the "INV_CPLD" entry.
                        IEnumerable<string> value0 = Enumerable.Range(82, 2).ToList().Select(kkk =>
                        {
                            {
                                string str16 = Convert.ToString((ushort)redata[kkk], 16).PadLeft(4, '0');
                                string a = str16.Substring(0, 2);
                                string b = str16.Substring(2, 2);
                                return ShineBus.Common.HelperConvert.Chr(Convert.ToInt32(a, 16)) + ShineBus.Common.HelperConvert.Chr(Convert.ToInt32(b, 16));
                            }
                        });
                        // Values 82 to 84 give `dspVer`, so it overlaps with the prefix above.
                        IEnumerable<string> value1 = Enumerable.Range(82, 3).ToList().Select(kkk =>
                        {
                            {
                                string str16 = Convert.ToString((ushort)redata[kkk], 16).PadLeft(4, '0');
                                string a = str16.Substring(0, 2);
                                string b = str16.Substring(2, 2);
                                return ShineBus.Common.HelperConvert.Chr(Convert.ToInt32(a, 16)) + ShineBus.Common.HelperConvert.Chr(Convert.ToInt32(b, 16));
                            }
                        });
                        // Value 85 completes `INV_M0`.
                        IEnumerable<string> value2 = Enumerable.Range(85, 1).ToList().Select(kkk =>
                        {
                            {
                                string str16 = Convert.ToString((ushort)redata[kkk], 16).PadLeft(4, '0');
                                string a = str16.Substring(0, 2);
                                string b = str16.Substring(2, 2);
                                return ShineBus.Common.HelperConvert.Chr(Convert.ToInt32(a, 16)) + ShineBus.Common.HelperConvert.Chr(Convert.ToInt32(b, 16));
                            }
                        });
                        // Value 86 completes the "INV_CPLD" entry.
                        IEnumerable<string> value3 = Enumerable.Range(86, 1).ToList().Select(kkk =>
                        {
                            {
                                string str16 = Convert.ToString((ushort)redata[kkk], 16).PadLeft(4, '0');
                                string a = str16.Substring(0, 2);
                                string b = str16.Substring(2, 2);
                                return ShineBus.Common.HelperConvert.Chr(Convert.ToInt32(a, 16)) + ShineBus.Common.HelperConvert.Chr(Convert.ToInt32(b, 16));
                            }
                        });
                        // Values 12 and 13 give the text part of `M3Ver`.
                        IEnumerable<string> value4 = Enumerable.Range(12, 2).ToList().Select(kkk =>
                        {
                            {
                                string str16 = Convert.ToString((ushort)redata[kkk], 16).PadLeft(4, '0');
                                string a = str16.Substring(0, 2);
                                string b = str16.Substring(2, 2);
                                return ShineBus.Common.HelperConvert.Chr(Convert.ToInt32(a, 16)) + ShineBus.Common.HelperConvert.Chr(Convert.ToInt32(b, 16));
                            }
                        });
                        // The number at index 14 is appended in decimal. Unlike the other version
                        // blocks, this one falls through to the per-register loop.
                        this.M3Ver = string.Join("", value4) + redata[14];
                        this.dspVer = string.Join("", value1);
                        this.INV_M0 = string.Join("", value0) + string.Join("", value2);
                        this.DeviceTypeName_Value["INV_CPLD"] = string.Join("", value0) + string.Join("", value3);
                    }

                    // The value at 3098 decides `UseNewScale`. If it is in the list, the old scale
                    // is used; any other value switches to the new one. The flag persists across
                    // calls and later picks a ratio of 10 or 100 for several PM items.
                    if (firstadd == 3098)
                    {
                        int motherDeviceVersion = redata[0];
                        List<int> ftrDeviceVersion = new List<int> { 0, 40000, 12001, 12011, 12041, 12061, 12061 };
                        if (ftrDeviceVersion.Contains(motherDeviceVersion))
                            UseNewScale = false;
                        else
                        {
                            UseNewScale = true;
                        }
                    }
                    // Decodes every value of the block against the configuration entries. Index i
                    // corresponds to address `firstadd + i`.
                    for (int i = 0; i < redata.Count; i++)
                    {
                        List<string> dicExcuteBmkeyList = null;
                        List<string> dicExcutePMkeyList = null;
                        // Keys are split on '_'. Part 0 must equal the address and part 1 the
                        // function code. Keys of five characters or fewer never match.
                        if (ShineBus.Model.CommonHelper.IsConnectINV)
                        {
                            dicExcuteBmkeyList = ShineBus.Model.CommonHelper.DicBMlst.Keys.ToList().FindAll(o =>
                            {
                                // With the inverter connection the slave number is not compared,
                                // so entries of every slave with this address and code match.
                                return o.Length > 5 && o.Split('_')[0].ToString() == (i + firstadd).ToString().Trim() && o.Split('_')[1].ToString() == (sRecvCode ?? "");
                            });
                            dicExcutePMkeyList = ShineBus.Model.CommonHelper.DicPMlst.Keys.ToList().FindAll(o =>
                            {
                                return o.Length > 5 && o.Split('_')[0].ToString() == (i + firstadd).ToString().Trim() && o.Split('_')[1].ToString() == (sRecvCode ?? "");
                            });
                        }
                        else
                        {
                            // Without it, the last key part must also equal the slave number. For
                            // example, "4016_04_..._1" matches only for slave 1.
                            dicExcuteBmkeyList = ShineBus.Model.CommonHelper.DicBMlst.Keys.ToList().FindAll(o =>
                            {
                                return o.Length > 5 && o.Split('_')[0].ToString() == (i + firstadd).ToString().Trim() && o.Split('_')[1].ToString() == (sRecvCode ?? "")
                                && o.Split('_').Last().ToString() == string.Format( "{0}", SlaveCode); 
                            });
                            dicExcutePMkeyList = ShineBus.Model.CommonHelper.DicPMlst.Keys.ToList().FindAll(o =>
                            {
                                return o.Length > 5 && o.Split('_')[0].ToString() == (i + firstadd).ToString().Trim() && o.Split('_')[1].ToString() == (sRecvCode ?? "")
                                && o.Split('_').Last().ToString()== string.Format("{0}", SlaveCode);
                            });
                        }
                        // When BM keys match, PM keys for the same index are not processed,
                        // because the PM branch is an `else`.
                        if (dicExcuteBmkeyList.Count > 0 && dicExcuteBmkeyList != null)
                        {
                            // Any exception while decoding BM entries is logged and makes the
                            // whole method return false. Remaining indexes are then skipped.
                            try
                            {
                                for (int j = 0; j < dicExcuteBmkeyList.Count; j++)
                                {
                                    // Each tuple holds the configuration row, the view model that
                                    // receives the value by reflection and its view.
                                    Tuple<CSVFileFormatModel, VM_BMModel, UC_BMParaView> BMmodel_Tuple = ShineBus.Model.CommonHelper.DicBMlst[dicExcuteBmkeyList[j]];
                                    CSVFileFormatModel bDCModelBM = BMmodel_Tuple.Item1;
                                    VM_BMModel VmModelBM = BMmodel_Tuple.Item2;
                                    UC_BMParaView lst = BMmodel_Tuple.Item3;
                                    string content = "";
                                    // Entries whose name contains "软件" are collected once per key
                                    // into `keyValuePairsDictionary`. The DSP version and code
                                    // lookups below search this collection.
                                    if (!keyValuePairsDictionary.ContainsKey(dicExcuteBmkeyList[j])&& bDCModelBM.Name.Contains("软件"))
                                    {
                                        keyValuePairsDictionary.Add(dicExcuteBmkeyList[j], bDCModelBM);
                                    }
                                    // If `Type` does not parse as a `ReadType`, the entry is
                                    // skipped entirely: no remark or view-model update happens for
                                    // it.
                                    if (Enum.TryParse<ReadType>(bDCModelBM.Type, out ReadType type))
                                    {
                                        switch (type)
                                        {
                                            case ReadType.Read32://高低位拼接如SN
                                                // This type consumes the value at i+1 as well. At
                                                // the last index that access throws, which lands in
                                                // the BM catch.
                                                content = Shinebus.Helper.ShinebusResolveHelper.read32((int)bDCModelBM.Ratio, (ushort)redata[i], (ushort)redata[i + 1]); break;
                                            case ReadType.ReadBite: //按位解析
                                                content = Shinebus.Helper.ShinebusResolveHelper.readResolveBite((int)bDCModelBM.Ratio, redata[i]); break;
                                            case ReadType.Readhigh://高8位
                                                content = Shinebus.Helper.ShinebusResolveHelper.readHigh8((int)bDCModelBM.Ratio, redata[i]); break;
                                            case ReadType.ReadLow: //低8位解析除以多少倍
                                                content = Shinebus.Helper.ShinebusResolveHelper.ReadLow8(bDCModelBM.Ratio, redata[i]); break;
                                            case ReadType.ReadInt16: //int16解析
                                                {
                                                    // For names containing "电流" or "充放电功率", the value is
                                                    // cast to `short` before `GetUshortRegister` scales
                                                    // it. Other int16 entries go through
                                                    // `readResolveA02`.
                                                    if (bDCModelBM.Name.Contains("电流") || bDCModelBM.Name.Contains("充放电功率"))
                                                    {
                                                        content = ShineBus.Common.DuiHelperModbusProtocol.GetUshortRegister(bDCModelBM.Ratio, (short)(redata[i]));
                                                    }
                                                    else
                                                    {
                                                        content = Shinebus.Helper.ShinebusResolveHelper.readResolveA02(bDCModelBM.Ratio, redata[i]);
                                                    }
                                                    // For "工作模式", the numeric text is looked up in the
                                                    // "BM工作模式" data source. The number is kept when the
                                                    // lookup returns nothing.
                                                    if (bDCModelBM.Name == "工作模式")
                                                    {
                                                        var valueStr = ControlCmdData.GetDataSource(content, "BM工作模式");
                                                        if (!string.IsNullOrEmpty(valueStr))
                                                        {
                                                            content = valueStr;
                                                        }
                                                    }
                                                    break;

                                                }
                                            case ReadType.ReadUInt16://ushort解析
                                                // `StartAddress` must be numeric text, because
                                                // `Convert.ToInt16` throws otherwise.
                                                content = Shinebus.Helper.ShinebusResolveHelper.readResolveA(Convert.ToInt16(bDCModelBM.StartAddress), bDCModelBM.Ratio, redata[i]); break;
                                            case ReadType.ReadHigh4: //高4位解析
                                                content = Shinebus.Helper.ShinebusResolveHelper.gethigh4(redata[i], bDCModelBM.Count).ToString(); break;
                                            case ReadType.ReadLow5: //低5位解析
                                                content = Shinebus.Helper.ShinebusResolveHelper.getLow5(redata[i], bDCModelBM.Count).ToString(); break;
                                            case ReadType.ReadLow4: //低4位解析
                                                content = Shinebus.Helper.ShinebusResolveHelper.getLow4(redata[i], bDCModelBM.Count).ToString(); break;
                                            case ReadType.Read1000: //1000电压解析
                                                content = Shinebus.Helper.ShinebusResolveHelper.readResolve1000(Convert.ToInt16(bDCModelBM.StartAddress), redata[i]); break;
                                            case ReadType.ReadElectricalEnergy: //电能解析           
                                                content = Shinebus.Helper.ShinebusResolveHelper.readElectricalEnergy(bDCModelBM.Ratio, redata[i]); break;
                                            // Copies `Count` consecutive values starting at i into
                                            // a buffer for `readStr`. The block must extend at
                                            // least `Count` values past i.
                                            case ReadType.ReadStr:  //字符读取
                                                int[] bDCreadStr = new int[bDCModelBM.Count];
                                                var j_once = i;
                                                for (int g_once = 0; g_once < bDCModelBM.Count; g_once++)
                                                {
                                                    bDCreadStr[g_once] = redata[j_once];
                                                    j_once++;
                                                }
                                                content = Shinebus.Helper.ShinebusResolveHelper.readStr(bDCreadStr, bDCModelBM.Count);
                                                break;
                                        }

                                        // The label built here is not used further in this branch.
                                        string bDCMessage_en = "";

                                        // A non-empty unit is appended with two spaces. For
                                        // example, "12.5" with unit "V" becomes "12.5  V".
                                        if ((bDCModelBM.Unit != null && !string.IsNullOrEmpty(bDCModelBM.Unit)))
                                            content = content + "  " + bDCModelBM.Unit;
                                        else
                                        {
                                            content = content ?? "";
                                        }
                                        if (ConfigFileModify.GetConfigFileModel().Language == "EN")//英文
                                        {
                                            bDCMessage_en += bDCModelBM.EnTitle.Trim() + ":";
                                        }
                                        else//中文
                                        {
                                            bDCMessage_en += bDCModelBM.Name.Trim() + ":";
                                        }


                                        // The UI-facing updates only happen once the control's
                                        // handle exists. Before that, decoded BM values are
                                        // dropped except for the dictionary registration above.
                                        if (this.IsHandleCreated)
                                        {
                                            // The last key part, minus one, selects which
                                            // `keyValuePairs` list receives the remark. For
                                            // example, "…_1" writes into `keyValuePairs[0]`.
                                            string[] dicBMNum = dicExcuteBmkeyList[j].Split('_');
                                            //最后一位BM1_1这种
                                            CSVFileFormatModel indexBMCurrent = keyValuePairs[int.Parse(dicBMNum[dicBMNum.Length - 1]) - 1].FirstOrDefault(o => o.Name == bDCModelBM.Name);
                                            if (indexBMCurrent != null)
                                            {
                                                // The DSP version and DSP code items do not show
                                                // their own decoded value. Their remark is copied
                                                // from a collected software entry instead.
                                                if (indexBMCurrent.Name == "DSP版本号" || indexBMCurrent.Name == "DSP软件代号")
                                                {
                                                    // This only happens for the first list and only when
                                                    // the current update model's `Register` contains
                                                    // "BM_".
                                                    if (autoUpdateModelCurrent.Register.Contains("BM_"))
                                                    {
                                                        //只比较第一个PM里面的寄存器-备注信息
                                                        if (int.Parse(dicBMNum[dicBMNum.Length - 1]) == 1)
                                                        {
                                                            string indexStr = string.Empty;
                                                            // Candidates are collected entries whose key ends in
                                                            // "1". A match must have a remark containing the
                                                            // register name together with "代" or "号". Its
                                                            // `EnTitle` holds the value decoded for it, which is
                                                            // written at the end of each pass, so a match
                                                            // decoded earlier in this block or in an earlier
                                                            // call is used.
                                                            List<string> lstKey = keyValuePairsDictionary.Keys.ToList().FindAll(o => o.EndsWith("1"));
                                                            List<CSVFileFormatModel> klst = new List<CSVFileFormatModel>();
                                                            foreach (string item in lstKey)
                                                            {
                                                                klst.Add(keyValuePairsDictionary[item]);
                                                            }
                                                            List<CSVFileFormatModel> csv = klst;
                                                            // An item whose own name contains "代" takes the
                                                            // value of the matching "代" entry. Otherwise it
                                                            // takes the value of the matching "号" entry.
                                                            if (indexBMCurrent.Name.Contains("代"))
                                                            {
                                                                //软件版本号，UI上显示名称由软件代号匹配得到
                                                                CSVFileFormatModel csvFirst = csv.FirstOrDefault(o => o.Remark.Contains(autoUpdateModelCurrent.Register) && o.Remark.Contains("代"));
                                                                var lstCount = csv.FindAll(o => o.Remark.Contains(autoUpdateModelCurrent.Register) && o.Remark.Contains("代"));
                                                            if (csvFirst != null)
                                                                {
                                                                    indexBMCurrent.Remark = csvFirst.EnTitle;
                                                                }
                                                            }
                                                            else
                                                            {
                                                                //软件代号，UI上显示名称由软件版本号匹配得到
                                                                CSVFileFormatModel csvFirst = csv.FirstOrDefault(o => o.Remark.Contains(autoUpdateModelCurrent.Register) && o.Remark.Contains("号"));
                                                                var lstCount = csv.FindAll(o => o.Remark.Contains(autoUpdateModelCurrent.Register) && o.Remark.Contains("号"));
                                                            if (csvFirst != null)
                                                                {
                                                                    indexBMCurrent.Remark = csvFirst.EnTitle;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                else
                                                    indexBMCurrent.Remark = content;
                                            }
                                            // Software and version entries store their decoded
                                            // text, unit included, in `EnTitle`. The DSP lookups
                                            // above read it from there.
                                            if (bDCModelBM.Name.Contains("软件") || bDCModelBM.Name.Contains("版本"))
                                            {
                                                bDCModelBM.EnTitle = content;
                                            }
                                            // `BeginInvoke` queues the view-model update on the UI
                                            // thread. Because `content` is declared inside the
                                            // loop, each queued delegate keeps the value of its
                                            // own entry.
                                            if (this.IsHandleCreated)
                                            {
                                                this.BeginInvoke(new Action(() =>
                                                {
                                                    if (bDCModelBM.Name.Contains("软件") || bDCModelBM.Name.Contains("版本") || bDCModelBM.Name.Contains("模式") || bDCModelBM.Name.Contains("故障"))
                                                    {
                                                        {
                                                            if (bDCModelBM.Name.Contains("故障"))
                                                            {
                                                                // A fault is logged when the text differs from the
                                                                // view model's current `ErrorNum` and is not "0".
                                                                // The view whose BM model has the same hash code
                                                                // provides the group name, and the PM number is the
                                                                // last part of `AdrresNow`.
                                                                if (VmModelBM.ErrorNum != content && content != "0")
                                                                {
                                                                    //出现故障
                                                                    var findView = ShineBus.Model.CommonHelper.dicBdc.Values.SelectMany(o => o.lstBmUC).FirstOrDefault(o => o.BMModel.GetHashCode() == VmModelBM.GetHashCode());
                                                                    if (findView != null)
                                                                    {
                                                                        RichboxOutputStrings( "PM" + VmModelBM.AdrresNow.Split('_')[VmModelBM.AdrresNow.Split('_').Length - 1] + ":" + findView.GroupName + "故障码-" + content, false);
                                                                    }

                                                                }
                                                            }
                                                            // `PraName` must name a readable and writable string
                                                            // property of `VM_BMModel`. Only names containing
                                                            // "软件", "版本", "模式" or "故障" reach this assignment.
                                                            string st = bDCModelBM.PraName;
                                                            PropertyInfo n = typeof(VM_BMModel).GetProperty(st);
                                                            var index = (string)n.GetValue(VmModelBM);
                                                            n.SetValue(VmModelBM, content);
                                                        }
                                                    }
                                                }));
                                            }
                                        }
                                    }

                                };
                            }
                            catch (Exception ex)
                            {
                                // Logged as an event, and decoding stops for the rest of this
                                // block.
                                Renrano.DuiHelpers.DuiHelperLog.WriteErrorLog(ex, Renrano.DuiHelpers.LogType.Event);
                                return false;
                            }
                        }
                        else if (dicExcutePMkeyList.Count > 0 && dicExcutePMkeyList != null)
                        {
                            // Unlike the BM branch, an exception here is logged and the loop
                            // continues with the next index. The method can still return true.
                            try
                            {
                                for (int j = 0; j < dicExcutePMkeyList.Count; j++)
                                {
                                    // PM tuples pair the configuration row with a `VM_PMModelcs`.
                                    // Its `DataModel` fields receive values by reflection.
                                    Tuple<CSVFileFormatModel, VM_PMModelcs, UC_PMParaView> PMModelTuple = ShineBus.Model.CommonHelper.DicPMlst[dicExcutePMkeyList[j]];
                                    CSVFileFormatModel bDCPM = PMModelTuple.Item1;
                                    VM_PMModelcs VMModelPM = PMModelTuple.Item2;
                                    UC_PMParaView pvPM = PMModelTuple.Item3;
                                    // Same one-time collection of "软件" entries used by the CM_ DSP
                                    // lookups below.
                                    if (!keyValuePairsDictionary.ContainsKey(dicExcutePMkeyList[j])&& bDCPM.Name.Contains("软件"))
                                    {
                                        keyValuePairsDictionary.Add(dicExcutePMkeyList[j], bDCPM);
                                    }
                                    string content = "";
                                    // For these four measurements, `Ratio` is rewritten on the
                                    // shared configuration row. It becomes 10 under the new scale
                                    // and 100 otherwise, so the change lasts beyond this call.
                                    if (bDCPM.Name.Contains("平衡电感电流") || bDCPM.Name.Contains("BUS1电压") || bDCPM.Name.Contains("BUS2电压") || bDCPM.Name.Contains("CV电压"))
                                    {
                                        if (UseNewScale)
                                        {
                                            bDCPM.Ratio = 10;
                                        }
                                        else
                                            bDCPM.Ratio = 100;
                                    }
                                    // Entries with an unknown `Type` produce no remark or
                                    // view-model update.
                                    if (Enum.TryParse<ReadType>(bDCPM.Type, out ReadType type))
                                    {
                                        switch (type)
                                        {
                                            case ReadType.Read32://高低位拼接如SN
                                                // Uses the values at i and i+1, so the same
                                                // end-of-block rule applies as in the BM branch.
                                                content = Shinebus.Helper.ShinebusResolveHelper.read32((int)bDCPM.Ratio, (ushort)redata[i], (ushort)redata[i + 1]);

                                                // For "EM软件版本号", only the upper 16 bits of the
                                                // combined number are kept. On a little-endian host,
                                                // 0x00020005 (131077) gives bytes 05 00 02 00, and
                                                // bytes 2 and 3 read back as 2.
                                                if (bDCPM.Name.Contains("EM软件版本号"))
                                                {
                                                    if (int.TryParse(content, out int version))
                                                    {
                                                        List<byte> bb = BitConverter.GetBytes(version).ToList();
                                                        content = $"{BitConverter.ToUInt16(bb.Skip(2).Take(2).Select(o => o).ToArray(), 0)}";
                                                    }
                                                }
                                                break;
                                            case ReadType.ReadBite: //按位解析
                                                content = Shinebus.Helper.ShinebusResolveHelper.readResolveBite((int)bDCPM.Ratio, redata[i]); break;
                                            case ReadType.Readhigh://高8位
                                                content = Shinebus.Helper.ShinebusResolveHelper.readHigh8((int)bDCPM.Ratio, redata[i]);
                                                // The high byte for "工作模式" maps 1 to charging text
                                                // and 2 to discharging text. Other values keep the
                                                // number, and non-numeric text makes `int.Parse`
                                                // throw.
                                                if (bDCPM.Name == "工作模式")
                                                {
                                                    int num = int.Parse(content);
                                                    switch (num)
                                                    {
                                                        case 1:
                                                            content = "充电";
                                                            break;
                                                        case 2:
                                                            content = "放电";
                                                            break;
                                                        default:
                                                            break;
                                                    }
                                                }
                                                break;

                                            case ReadType.ReadLow: //低8位解析除以多少倍
                                                content = Shinebus.Helper.ShinebusResolveHelper.ReadLow8(bDCPM.Ratio, redata[i]);
                                                // The low byte for "工作模式" goes through the "PM工作模式"
                                                // data source, and "状态机" maps 0 to 3 to state names.
                                                // Unmapped values stay numeric.
                                                if (bDCPM.Name == "工作模式")
                                                {
                                                    var valueStr = ControlCmdData.GetDataSource(content, "PM工作模式");
                                                    if (!string.IsNullOrEmpty(valueStr))
                                                    {
                                                        content = valueStr;
                                                    }
                                                }
                                                if (bDCPM.Name == "状态机")
                                                {
                                                    int num = int.Parse(content);
                                                    switch (num)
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
                                                        default:
                                                            break;
                                                    }
                                                }
                                                break;
                                            case ReadType.ReadInt16: //int16解析
                                                content = Shinebus.Helper.ShinebusResolveHelper.readResolveA02(bDCPM.Ratio, redata[i]);

                                                // For "BUS1电压", the result of `readResolveA02` is
                                                // replaced by the raw value read as unsigned and
                                                // divided by `Ratio`.
                                                if (bDCPM.Name == "BUS1电压")
                                                {
                                                    content = ((ushort)redata[i] / bDCPM.Ratio).ToString();
                                                }
                                                break;
                                            case ReadType.ReadUInt16://ushort解析
                                                content = Shinebus.Helper.ShinebusResolveHelper.readResolveA(Convert.ToInt16(bDCPM.StartAddress), bDCPM.Ratio, redata[i]);
                                                break;
                                            case ReadType.ReadHigh4: //高4位解析
                                                content = Shinebus.Helper.ShinebusResolveHelper.gethigh4(redata[i], bDCPM.Count).ToString(); break;
                                            case ReadType.ReadLow5: //低5位解析
                                                content = Shinebus.Helper.ShinebusResolveHelper.getLow5(redata[i], bDCPM.Count).ToString(); break;
                                            case ReadType.ReadLow4: //低4位解析
                                                content = Shinebus.Helper.ShinebusResolveHelper.getLow4(redata[i], bDCPM.Count).ToString(); break;
                                            case ReadType.Read1000: //1000电压解析
                                                content = Shinebus.Helper.ShinebusResolveHelper.readResolve1000(Convert.ToInt16(bDCPM.StartAddress), redata[i]); break;
                                            case ReadType.ReadElectricalEnergy: //电能解析           
                                                content = Shinebus.Helper.ShinebusResolveHelper.readElectricalEnergy(bDCPM.Ratio, redata[i]); break;
                                            case ReadType.ReadStr:  //字符读取
                                                // Copies `Count` consecutive values from i for
                                                // `readStr`. The block must reach i + Count - 1.
                                                int[] readStr = new int[bDCPM.Count];
                                                var i_once = i;
                                                for (int g_once = 0; g_once < bDCPM.Count; g_once++)
                                                {
                                                    readStr[g_once] = redata[i_once];
                                                    i_once++;
                                                }
                                                content = Shinebus.Helper.ShinebusResolveHelper.readStr(readStr, bDCPM.Count);
                                                break;
                                            // `read16HL` turns `Count` values into '-' separated
                                            // numbers, which are split into `ModelArray`.
                                            case ReadType.ReadDeviceModelNumber:  //处理设备型号
                                                int[] arrayDevicesModel = new int[bDCPM.Count];
                                                var iIndex = i;
                                                for (int gIndex = 0; gIndex < bDCPM.Count; gIndex++)
                                                {
                                                    arrayDevicesModel[gIndex] = redata[iIndex];
                                                    iIndex++;
                                                }
                                                content = Shinebus.Helper.ShinebusResolveHelper.read16HL(arrayDevicesModel, bDCPM.Count);
                                                string[] ModelArray = content.Split('-');
                                                // For "Model号", every segment becomes a letter taken
                                                // from `strTop` at the same position, followed by
                                                // hex digits.
                                                if (bDCPM.Name == "Model号")
                                                {
                                                    string strTop = "SBDTPUM ";
                                                    string strNum = "";
                                                    for (int i_modelindex = 0; i_modelindex < ModelArray.Length; i_modelindex++)
                                                    {
                                                        string intValue = ModelArray[i_modelindex];
                                                        int intData = int.Parse(intValue.ToString());
                                                        // Takes the last three of eight hex digits and drops
                                                        // a single leading zero. For example, 26 becomes
                                                        // "0000001A", then "01A", then "1A", and the first
                                                        // segment becomes "S1A".
                                                        string hexText = intData.ToString("X8").Substring(5, 3);
                                                        if (hexText.Length > 0 && hexText[0] == '0')
                                                            hexText = hexText.Substring(1, 2);
                                                        // `strTop` has eight characters, so a ninth segment
                                                        // throws. The eighth prefix is a space, which the
                                                        // `Replace` below removes.
                                                        strNum += string.Format("{0}{1}",strTop[i_modelindex],hexText);
                                                    }
                                                    content = strNum.Replace(" ","");
                                                }
                                                break;
                                        }
                                        // These labels are built but not used further here.
                                        string bDCMessage = "地址:" + string.Format("{0}", firstadd + i);
                                        string bDCMessage_en = "";

                                        if (ConfigFileModify.GetConfigFileModel().Language == "EN")//英文
                                        {
                                            bDCMessage_en += bDCPM.StartAddress.Trim() + ":";
                                        }
                                        else//中文
                                        {
                                            bDCMessage_en += bDCPM.StartAddress.Trim() + ":";
                                        }
                                        //电压计算
                                        if (bDCPM.Name == "正Bus电压")
                                        {
                                            // The bus voltages keep their number without a unit in
                                            // `Remark`. The difference calculation below parses
                                            // those remarks with `double.TryParse`.
                                            bDCPM.Remark = content;
                                        }
                                        if (bDCPM.Name == "负Bus电压")
                                        {
                                            bDCPM.Remark = content;
                                        }

                                        // The unit is appended only after the bus remarks are
                                        // stored, so it never reaches them.
                                        if ((bDCPM.Unit != null && !string.IsNullOrEmpty(bDCPM.Unit)))
                                            content = content + "  " + bDCPM.Unit;
                                        else
                                        {
                                            content = content ?? "";
                                        }
                                        // The last key part selects the `keyValuePairs` list, as
                                        // in the BM branch. For example, "…_2" targets
                                        // `keyValuePairs[1]`.
                                        string[] indexPMNum = dicExcutePMkeyList[j].Split('_');
                                        var pmIndexCurrent = keyValuePairs[int.Parse(indexPMNum[indexPMNum.Length - 1]) - 1].FirstOrDefault(o => o.Name == bDCPM.Name);
                                        if (pmIndexCurrent != null)
                                        {
                                            //不同电池之间计算出正负bus差压
                                            if (pmIndexCurrent.Name == "1")
                                            {
                                                // For PM 1, the remark becomes the first stored
                                                // remark minus the second. For example, "400.5" and
                                                // "12.5" give "388". Remarks that do not parse as
                                                // numbers leave it unchanged, and a missing fixed
                                                // key throws into the PM catch.
                                                if (int.Parse(indexPMNum[indexPMNum.Length - 1]) == 1)
                                                {
                                                    string bProject = ShineBus.Model.CommonHelper.DicPMlst["4016_04_04_1_PositiveBus_1"].Item1.Remark;
                                                    string ldqbc = ShineBus.Model.CommonHelper.DicPMlst["4017_04_04_1_UpElectric_1"].Item1.Remark;
                                                    if (double.TryParse(bProject, out double data) && double.TryParse(ldqbc, out double data2))
                                                    {
                                                        double total = double.Parse(bProject) - double.Parse(ldqbc);
                                                        pmIndexCurrent.Remark = total.ToString();
                                                    }
                                                }
                                                else if (int.Parse(indexPMNum[indexPMNum.Length - 1]) == 2)
                                                {
                                                    // PM 2 uses its own fixed pair of keys in the same
                                                    // way.
                                                    string bProject = ShineBus.Model.CommonHelper.DicPMlst["4124_04_04_1_PositiveBus_2"].Item1.Remark;
                                                    string ldqbc = ShineBus.Model.CommonHelper.DicPMlst["4125_04_04_1_UpElectric_2"].Item1.Remark;
                                                    if (double.TryParse(bProject, out double data) && double.TryParse(ldqbc, out double data2))
                                                    {
                                                        double total = double.Parse(bProject) - double.Parse(ldqbc);
                                                        pmIndexCurrent.Remark = total.ToString();
                                                    }
                                                }
                                            }
                                            else if (pmIndexCurrent.Name == "DSP版本号" || pmIndexCurrent.Name == "DSP软件代号")
                                            {
                                                // The DSP remarks are copied only when the update
                                                // model's `Register` contains "CM_". PM 1 searches
                                                // collected keys ending in "1", and PM 2 searches
                                                // keys ending in "2".
                                                if (autoUpdateModelCurrent.Register.Contains("CM_"))
                                                {
                                                    //只比较第一个PM里面的寄存器-备注信息
                                                    if (int.Parse(indexPMNum[indexPMNum.Length - 1]) == 1)
                                                    {
                                                        string indexStr = string.Empty;
                                                        // As in the BM branch, a candidate's remark must
                                                        // contain the register name and "代" or "号". Its
                                                        // `EnTitle` carries the value last decoded for it.
                                                        List<string> lstKey = keyValuePairsDictionary.Keys.ToList().FindAll(o => o.EndsWith("1"));
                                                        List<CSVFileFormatModel> klst = new List<CSVFileFormatModel>();
                                                        foreach (string item in lstKey)
                                                        {
                                                            klst.Add(keyValuePairsDictionary[item]);
                                                        }
                                                        List<CSVFileFormatModel> csv = klst;
                                                        if (pmIndexCurrent.Name.Contains("代"))
                                                        {
                                                            //软件版本号，UI上显示名称由软件代号匹配得到
                                                            CSVFileFormatModel csvFirst = csv.FirstOrDefault(o => o.Remark.Contains(autoUpdateModelCurrent.Register) && o.Remark.Contains("代"));
                                                            var lstCount = csv.FindAll(o => o.Remark.Contains(autoUpdateModelCurrent.Register) && o.Remark.Contains("代"));
                                                            if (csvFirst != null)
                                                            {
                                                                pmIndexCurrent.Remark = csvFirst.EnTitle;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            //软件代号，UI上显示名称由软件版本号匹配得到
                                                            CSVFileFormatModel csvFirst = csv.FirstOrDefault(o => o.Remark.Contains(autoUpdateModelCurrent.Register) && o.Remark.Contains("号"));
                                                            var lstCount = csv.FindAll(o => o.Remark.Contains(autoUpdateModelCurrent.Register) && o.Remark.Contains("号"));
                                                            if (csvFirst != null)
                                                            {
                                                                pmIndexCurrent.Remark = csvFirst.EnTitle;
                                                            }
                                                        }
                                                    }
                                                    else if (int.Parse(indexPMNum[indexPMNum.Length - 1]) == 2)
                                                    {
                                                        string indexStr = string.Empty;
                                                        // A key ending in "12" also ends in "2", so it is a
                                                        // candidate for PM 2 as well.
                                                        List<string> lstKey = keyValuePairsDictionary.Keys.ToList().FindAll(o => o.EndsWith("2"));
                                                        List<CSVFileFormatModel> klst = new List<CSVFileFormatModel>();
                                                        foreach (string item in lstKey)
                                                        {
                                                            klst.Add(keyValuePairsDictionary[item]);
                                                        }
                                                        List<CSVFileFormatModel> csv = klst;
                                                        if (bDCPM.Name.Contains("代"))
                                                        {
                                                            var lstKey1 = csv.FirstOrDefault(o => o.Remark.Contains(autoUpdateModelCurrent.Register) && o.Remark.Contains("代"));
                                                            var lstCount = csv.FindAll(o => o.Remark.Contains(autoUpdateModelCurrent.Register) && o.Remark.Contains("代"));
                                                            if (lstKey1 != null)
                                                            {
                                                                pmIndexCurrent.Remark = lstKey1.EnTitle;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            var lstKey1 = csv.FirstOrDefault(o => o.Remark.Contains(autoUpdateModelCurrent.Register) && o.Remark.Contains("号"));
                                                            var lstCount = csv.FindAll(o => o.Remark.Contains(autoUpdateModelCurrent.Register) && o.Remark.Contains("号"));
                                                            if (lstKey1 != null)
                                                            {
                                                                pmIndexCurrent.Remark = lstKey1.EnTitle;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                                pmIndexCurrent.Remark = content;
                                        }
                                        // Only software, version, fault and warning entries update
                                        // the view model. Other PM values reach the screen only
                                        // through the remark set above.
                                        if (bDCPM.Name.Contains("软件") || bDCPM.Name.Contains("版本") || bDCPM.Name.Contains("故障") || bDCPM.Name.Contains("告警"))
                                        {

                                            // Each of the four codes is logged when it changes to
                                            // a non-zero value. `PraName` decides which one an
                                            // entry represents. The comparison is with the model's
                                            // value from before this update.
                                            HelperWin.UpdateUI(this, () =>
                                            {

                                                if (bDCPM.Name.Contains("故障") || bDCPM.Name.Contains("告警"))
                                                {
                                                    if (VMModelPM.ErrorMain != content && content != "0" && "ErrorMain" == bDCPM.PraName)
                                                    {
                                                        RichboxOutputStrings(string.Format("PM{0}故障码主码-", Int32.Parse(indexPMNum[indexPMNum.Length - 1])) + content, false);
                                                    }
                                                    if (VMModelPM.ErrorChild != content && content != "0" && "ErrorChild" == bDCPM.PraName)
                                                    {
                                                        RichboxOutputStrings(string.Format("PM{0}故障子码-", Int32.Parse(indexPMNum[indexPMNum.Length - 1])) + content, false);
                                                    }
                                                    if (VMModelPM.WarnMain != content && content != "0" && "WarnMain" == bDCPM.PraName)
                                                    {
                                                        RichboxOutputStrings(string.Format("PM{0}告警码主码-", Int32.Parse(indexPMNum[indexPMNum.Length - 1])) + content, false);
                                                    }
                                                    if (VMModelPM.WarnChild != content && content != "0" && "WarnChild" == bDCPM.PraName)
                                                    {
                                                        RichboxOutputStrings(string.Format("PM{0}告警子码-", Int32.Parse(indexPMNum[indexPMNum.Length - 1])) + content, false);
                                                    }

                                                }
                                                string st = bDCPM.PraName;
                                                // `PraName` must be a public field of `PMModelcs`,
                                                // not a property. It receives the decoded text, unit
                                                // included.
                                                FieldInfo n = typeof(PMModelcs).GetField(st);
                                                n.SetValue(VMModelPM.DataModel, content);
                                            });
                                            // `EnTitle` receives the text as soon as the UI update
                                            // has been requested, for the DSP lookups of later
                                            // passes.
                                            bDCPM.EnTitle = content;
                                        }
                                    }

                                };
                            }
                            catch (Exception ex)
                            {
                                // Logged, and processing continues with the next index.
                                Renrano.DuiHelpers.DuiHelperLog.WriteErrorLog(ex, Renrano.DuiHelpers.LogType.Event);
                            }
                        }
                    }
                    #endregion

                }
                // Reached when all processing completed, when the guard at the top skipped it, or
                // when PM errors were only logged.
                return true;
            }
            catch (Exception ex)
            {
                // An exception outside the two inner branches, such as a short block or a missing
                // list item, is logged and reported as false.
                DuiHelpers.DuiHelperLog.WriteErrorLog(ex, DuiHelpers.LogType.Event);
                return false;
            }
        }
        #endregion
    }
}
