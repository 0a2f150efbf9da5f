/*
 * Turns inverter register blocks, read over a Modbus serial link, into the form's display strings.
 * The reader methods send a request through modbusSend and poll sRecvDataText every 5 ms until the
 * hex reply reaches an expected length or the poll limit. They then check the CRC with crcHL and
 * reject replies whose function code is 83, 84 or 86. Good replies either come back as a list of
 * register values or, in getdataDeviceInfoAsync, getdataNoCancel, getdataasync and getdata7DAsync,
 * are appended to the shared hex strings sDhold, sDinput, sDinputI, sDinputII and sDinputIII.
 * Data04_I, Data04_II and Data04_III then decode those strings by register number with getInt16
 * and getInt32, so the strings must be filled in address order before decoding. Every good reply
 * also overwrites the shared field a with its payload.
 */
using Renrano.Component;
using Renrano.Core;
using Renrano.Core.Interface;
using Renrano.Shinebus.Model;
using Renrano.ThirdPartAssistantProcess;
using ScottPlot;
using ScottPlot.Plottables;
using ShineBus.Common;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using ShineBus.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO.Ports;
using System.Linq;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ShineBus
{
    /// <summary>
    /// 主UI界面逻辑
    /// </summary>
    public partial class MainForm : Form, IApplication
    {
        #region 换行

        #region 3/4代机功能

        /// <summary>
        /// Decodes the 1000-block input registers held in sDinputI into the form's string fields
        /// for work mode, battery, grid, load, off-grid output and energy totals, with
        /// CommonHelper.DeviceNow choosing which parts run. Unlike Data04_II and Data04_III, it
        /// does not call rundataShow itself.
        /// </summary>
        private void Data04_I()
        {
            // Only SPA and SPH3~6K take the work mode from this block. For any other device,
            // sStatus keeps whatever was last set, for example by Data04_III.
            if (ShineBus.Model.CommonHelper.DeviceNow == "SPA" || ShineBus.Model.CommonHelper.DeviceNow == "SPH3~6K")
            {
                // The first 4 hex characters of sDinputI are the first register of the 1000 block:
                // the work mode.
                string sStatus1 = sDinputI.Substring(0, 4);
                string[] stat = new string[] {
                                        "Standby",
                                        "Checking",
                                        "OffGrid",
                                        "Error",
                                        "Programming",
                                        "PV Bat Online",
                                        "Bat Online",
                                        "PV Bat Offline",
                                        "Bat Offline",
                                        "Bypass"
                                    };

                int value;

                // Substring throws when sDinputI holds fewer than 4 characters, and ToInt32 with
                // base 16 throws on non-hex text, so a 1000-block read must already be appended.
                // Example: "0005" gives 5, which is shown as "PV Bat Online".
                value = Convert.ToInt32(sStatus1, 16);

                // Only 0–8 are mapped, so "Bypass" at index 9 is never shown. For any other value
                // the raw hex text is shown instead.
                if (value >= 0 && value <= 8)
                {
                    sStatus = stat[value];
                }
                else
                {
                    sStatus = sStatus1;
                }
            }
            // WIT-series devices skip the battery power and grid import/export split here, so
            // those fields keep their earlier values.
            if (ShineBus.Model.CommonHelper.DeviceNow != "WIT系列")
            {
                // Battery discharge and charge power are 32-bit values of two registers each,
                // which is why the addresses step by 2: 1009–1010, then 1011–1012.
                sPdischr = getInt32(1009, HT_LEFT);
                sPchr = getInt32(1011, HT_LEFT);
            }

            sVbat = getInt16(1013, HT_LEFT, 0);//电池电压 （单位0.1V）
            sSOC = getInt16(1014, 1, 0);//剩余电池SOC(%)

            // Grid import for phases R, S and T and then the total, each a two-register pair
            // starting at 1015, 1017, 1019 and 1021. The export figures below follow the same
            // layout from 1023 to 1030.
            sPfromgridR = getInt32(1015, HT_LEFT);
            sPfromgridS = getInt32(1017, HT_LEFT);
            sPfromgridT = getInt32(1019, HT_LEFT);
            sPfromgrid = getInt32(1021, HT_LEFT);
            sPtogridR = getInt32(1023, HT_LEFT);
            sPtogridS = getInt32(1025, HT_LEFT);
            sPtogridT = getInt32(1027, HT_LEFT);
            sPtogrid = getInt32(1029, HT_LEFT);
            if (ShineBus.Model.CommonHelper.DeviceNow != "WIT系列")
            {
                // A non-zero import means the grid figure is the import. Otherwise it is the
                // export with a minus sign. Zero is checked in three text forms because getInt32
                // may format with either decimal separator.
                if (sPfromgrid != null && sPfromgrid != "" && sPfromgrid != "0" && sPfromgrid != "0.0" && sPfromgrid != "0,0")
                {
                    sPgrid = sPfromgrid;
                }
                else
                {
                    // When both values are zero this gives "-0" or "-0.0".
                    sPgrid = "-" + sPtogrid;
                }

                // Only phase R load power is left unchanged on WIT devices. Phases S and T and the
                // total below are updated for every device type.
                sPloadR = getInt32(1031, HT_LEFT);
            }
            sPloadS = getInt32(1033, HT_LEFT);
            sPloadT = getInt32(1035, HT_LEFT);
            sPload = getInt32(1037, HT_LEFT);
            // Register 1040 is read on its own. Registers 1038–1039 and 1041–1043 are not used by
            // this method.
            sTempBat = getInt16(1040, HT_LEFT, 0);

            // Energy figures come in today/total pairs of 32-bit values, from 1044 through 1063:
            // grid import, grid export, battery discharge, battery charge and load.
            sEfromGridday = getInt32(1044, HT_LEFT);
            sEfromGrid = getInt32(1046, HT_LEFT);
            sEtoGridday = getInt32(1048, HT_LEFT);
            sEtoGrid = getInt32(1050, HT_LEFT);
            sEdischrday = getInt32(1052, HT_LEFT);
            sEdischr = getInt32(1054, HT_LEFT);
            sEchrday = getInt32(1056, HT_LEFT);
            sEchr = getInt32(1058, HT_LEFT);
            sELoadday = getInt32(1060, HT_LEFT);
            sELoad = getInt32(1062, HT_LEFT);
            Foffgrid = getInt16(1067, 100, 0);//离网模式频率 （单位0.01Hz）
            sVoffR = getInt16(1068, HT_LEFT, 0);//离网电压
            sIoffR = getInt16(1069, HT_LEFT, 0);//离网电流
            sPoffR = getInt32(1070, HT_LEFT);//离网模式有效功率（单位0.1W）
            sVoffS = getInt16(1072, HT_LEFT, 0);//离网电压
            sIoffS = getInt16(1073, HT_LEFT, 0);//离网电流
            sPoffS = getInt32(1074, HT_LEFT);//离网模式有效功率（单位0.1W）
            sVoffT = getInt16(1076, HT_LEFT, 0);//离网电压
            sIoffT = getInt16(1077, HT_LEFT, 0);//离网电流
            sPoffT = getInt32(1078, HT_LEFT);//离网模式有效功率（单位0.1W）
            // System and self-use power come from 1145 and 1147, and their energy figures from
            // 1137 to 1143, each as a two-register pair.
            sPsystem = getInt32(1145, HT_LEFT);
            sPself = getInt32(1147, HT_LEFT);
            sEsystem_today = getInt32(1137, HT_LEFT);
            sEsystem_total = getInt32(1139, HT_LEFT);
            sEself_today = getInt32(1141, HT_LEFT);
            sEself_total = getInt32(1143, HT_LEFT);
        }

        /// <summary>
        /// Decodes the 2000-block input registers in sDinputII, then calls rundataShow. The block
        /// gives total active output, frequency, phase R voltage, current and power, and on SPA the
        /// PV figures.
        /// </summary>
        private void Data04_II()
        {
            sPacActive = getInt32(2035, HT_LEFT);//发电总输出有功
            sFac = getInt16(2037, 100, 0);//输出频率（单位0.01Hz）
            sVacR = getInt16(2038, HT_LEFT, 0);//并网电压R/相 （单位0.1V）
            sIacR = getInt16(2039, HT_LEFT, 0);//并网电流R/相（单位0.1A）
            sPacR = getInt32(2040, HT_LEFT);//并网功率R/相（单位0.1W）
            sPoutAprt = Convert.ToDouble(sPacR).ToString("0.0");

            sEpvTime = getInt32(2057, 2);
            // On SPA the PV power and energy come from this block. Other devices get sPpv from
            // register 3001 in Data04_III, and whichever method runs last sets the field.
            if (ShineBus.Model.CommonHelper.DeviceNow == "SPA")
            {
                sPpv = getInt32(2102, HT_LEFT);
                sEdaypv = getInt32(2104, HT_LEFT);
                sEpv = getInt32(2106, HT_LEFT);

            }
            // Called only after every field of this block has been assigned, so it works with the
            // new values.
            rundataShow();
        }

        /// <summary>
        /// Decodes the 3000-block input registers in sDinputIII and then calls rundataShow. The
        /// block gives status, BDC detection, warning and fault codes, four PV strings, three AC
        /// phases, grid flow, temperatures, bus voltages, power factor and battery power.
        /// </summary>
        private void Data04_III()
        {
            // The first register of the 3000 block is the status. A value outside 0–4 leaves the
            // previous sStatus in place.
            string sStatus1 = sDinputIII.Substring(0, 4);

            // Reads the first 4 hex characters the same way as Data04_I, so sDinputIII must hold
            // at least 4 valid hex characters.
            switch (Convert.ToInt32(sStatus1, 16))
            {
                case 0:
                    sStatus = "Waiting";
                    break;
                case 1:
                    sStatus = "OnGrid";
                    break;
                case 2:
                    sStatus = "OffGrid";
                    break;
                case 3:
                    sStatus = "Fault";
                    break;
                case 4:
                    sStatus = "Updating";
                    break;
            }

            // A value outside 0–3 leaves the previous sBDC_OF text in place.
            int sBDC_OF1 = getInt16(3118);
            switch (sBDC_OF1)
            {
                case 0:
                    sBDC_OF = "not detected BDC";
                    break;
                case 1:
                    sBDC_OF = "BDC1 detected";
                    break;
                case 2:
                    sBDC_OF = "BDC2 detected";
                    break;
                case 3:
                    sBDC_OF = "BDC1/BDC2 detected";
                    break;
            }

            int sWarn1 = getInt16(3106);            
            // 0 means no warning. Values from 1 to 199 are shown offset by 99, so 1 becomes 100.
            // Values of 200 and up are shown as read.
            if (sWarn1 == 0)
            {                
                // "null" is literal text shown when there is no warning, not a null reference.
                sWarn = "null";
            }
            else if (sWarn1 < 200)
            {
                sWarn = (sWarn1 + 99).ToString();
            }
            else
            {
                sWarn = sWarn1.ToString();
            }

            int sFault1 = getInt16(3105);
            // The same mapping as the warning code: 0 gives "null", 5 gives 104 and 250 gives 250.
            if (sFault1 == 0)
            {
                sFault = "null";
            }
            else if (sFault1 < 200)
            {
                sFault = (sFault1 + 99).ToString();
            }
            else
            {
                sFault = sFault1.ToString();
            }

            sSubFault = getInt16(3107, 1, 0);
            sSubWarn = getInt16(3108, 1, 0);


            // Total PV power is the 32-bit pair at 3001–3002, just before the first string voltage
            // at 3003.
            sPpv = getInt32(3001, HT_LEFT);

            // Each PV string takes 4 registers: voltage, current, and power as a 32-bit pair.
            // String i starts at 3003 + 4i, so string 3 uses 3015–3018.
            for (int i = 0; i < 4; i++)
            {
                // sVpv, sIpv and sPpvs must each hold at least 4 elements, or the loop throws
                // IndexOutOfRangeException. Example for i = 1: voltage 3007, current 3008, power
                // 3009–3010.
                sVpv[i] = getInt16((4 * i) + 3003, HT_LEFT, 0);
                sIpv[i] = getInt16((4 * i) + 3004, HT_LEFT, 0);
                sPpvs[i] = getInt32((4 * i) + 3005, HT_LEFT);
            }

            // Total active power and frequency here overwrite the values Data04_II took from 2035
            // and 2037. The block decoded last is what its rundataShow call works with.
            sPacActive = getInt32(3023, HT_LEFT);

            sFac = getInt16(3025, 100, 0);

            sVacR = getInt16(3026, HT_LEFT, 0);//并网电压R/相 （单位0.1V）

            sIacR = getInt16(3027, HT_LEFT, 0);//并网电流R/相（单位0.1A）

            sPacR = getInt32(3028, HT_LEFT);
            // This field and sPacR take the same register pair, 3028–3029, so after this method
            // they always hold the same text.
            sPoutApparent = getInt32(3028, HT_LEFT);

            // Phases S and T repeat phase R's layout at a stride of 4 (voltage, current, then a
            // 32-bit power pair), so S uses 3030–3033 and T uses 3034–3037.
            sVacS = getInt16(3030, HT_LEFT, 0);
            sIacS = getInt16(3031, HT_LEFT, 0);
            sPacS = getInt32(3032, HT_LEFT);
            sVacT = getInt16(3034, HT_LEFT, 0);
            sIacT = getInt16(3035, HT_LEFT, 0);
            sPacT = getInt32(3036, HT_LEFT);

            // The line-to-line voltages RS, ST and TR sit in the three registers after phase T's
            // power.
            sVacRS = getInt16(3038, HT_LEFT, 0);
            sVacST = getInt16(3039, HT_LEFT, 0);
            sVacTR = getInt16(3040, HT_LEFT, 0);

            // These int overloads give raw counts for the arithmetic below, while the string
            // overloads are used for display. The locals share their names with the phase-T fields
            // set in Data04_I but hide them, so those fields are not changed here.
            int sPfromgridT = getInt32(3041);
            int sPtogridT = getInt32(3043);

            if (ShineBus.Model.CommonHelper.DeviceNow != "WIT系列")
            {
                // Import minus export in 0.1 W units, scaled to W. Example: 1500 − 200 = 1300,
                // which gives "130.0".
                sPreverse = ((sPfromgridT - sPtogridT) / 10.0).ToString("#0.0");

                // Registers 3041 and 3043 are read a second time, through the string overload, for
                // display after the raw reading above.
                sPfromgrid = getInt32(3041, HT_LEFT);
                sPtogrid = getInt32(3043, HT_LEFT);

                // The same zero test as in Data04_I: a non-zero import is shown as it is,
                // otherwise the export is shown with a leading minus.
                if (sPfromgrid != null && sPfromgrid != "" && sPfromgrid != "0" && sPfromgrid != "0.0" && sPfromgrid != "0,0")
                {
                    sPgrid = sPfromgrid;
                }
                else
                {
                    sPgrid = "-" + sPtogrid;
                }
            }

            // Registers 3047–3048 lie between load power and today's energy and are not read here.
            sPload = getInt32(3045, HT_LEFT);
            sEactoday = getInt32(3049, HT_LEFT);
            sEactotal = getInt32(3051, HT_LEFT);

            // Characters 348–351 are register 87 of the 3000 block, which is 3087. They are
            // combined as high byte × 256 + low byte, for example 0x01, 0x2C gives 300.
            int sISO1 = Convert.ToInt32(sDinputIII.Substring(348, 2), 16);
            // Reading the two bytes directly gives an unsigned result from 0 to 65535. For
            // example, 0xFF and 0xFF give 65535.
            int sISO2 = Convert.ToInt32(sDinputIII.Substring(350, 2), 16);
            int sISO3 = (sISO1 * 256) + sISO2;

            sISO = sISO3.ToString();
            // Temperatures and bus voltages come from 3092–3099. Register 3094 is not read.
            sTempInv = getInt16(3093, HT_LEFT, 0);
            sTempBoost = getInt16(3095, HT_LEFT, 0);
            sTempIn2 = getInt16(3096, HT_LEFT, 0);
            sTempIn1 = getInt16(3097, HT_LEFT, 0);
            sVPBus = getInt16(3098, HT_LEFT, 0);
            sVNBus = getInt16(3099, HT_LEFT, 0);
            sTNBus = getInt16(3092, HT_LEFT, 0);
            int pf1 = getInt16(3100);
            // The power-factor register is offset by 10000. Above 10000 it is lagging (滞后), below
            // it leading (超前). Examples: 10500 gives 0.05 lagging and 9500 gives 0.05 leading. At
            // 20000 it shows 1 with no direction.
            if (pf1 == 20000)
            {
                // 20000 gives (20000 − 10000) / 10000 = 1, and the direction text is cleared.
                sIPF = (Convert.ToDouble(pf1 - 10000) / 10000).ToString();
                sIPFLorL = "";
            }
            else
                if (pf1 > 10000)
            {
                // Values above 10000 give lagging factors, for example 10200 gives 0.02.
                // double.ToString uses the current culture, so the separator may be a comma.
                sIPF = (Convert.ToDouble(pf1 - 10000) / 10000).ToString();
                sIPFLorL = "滞后";
            }
            else
            {
                // Exactly 10000 falls into this branch and gives 0 with 超前. Below 10000 the factor
                // grows as the value falls, for example 9800 gives 0.02.
                sIPF = (Convert.ToDouble(10000 - pf1) / 10000).ToString();
                sIPFLorL = "超前";
            }

            // Derating comes from 3086 and the countdown from 3115, both read with 1 as the second
            // argument.
            sDerating = getInt16(3086, 1, 0);
            sCountdown = getInt16(3115, 1, 0);

            int m = getInt32(3178);
            int n = getInt32(3180);
            int o = getInt32(3201);
            int p = getInt32(3203);

            // Battery discharge and charge come from the 32-bit registers 3178 and 3180, in 0.1 W
            // units. For example, 12345 becomes 1234.5.
            int r = m;
            int s = n;

            if (ShineBus.Model.CommonHelper.DeviceNow != "WIT系列")
            {
                // With no format string, a whole result has no decimal part: 12340 gives "1234",
                // while 12345 gives "1234.5". The current culture sets the separator.
                sPdischr = (Convert.ToDouble(r) / 10).ToString();//电池功率 （单位0.1W）
                sPchr = (Convert.ToDouble(s) / 10).ToString();//电池功率 （单位0.1W）
            }
            rundataShow();
        }

        #endregion
        #region 根据数据提取数据封装
        /// <summary>
        /// Sends one Modbus read of 45 registers starting at addr, collects the reply by polling,
        /// and after the length, CRC and error-code checks returns the 45 values as unsigned
        /// integers. On success it also stores the payload in the shared field a and passes code,
        /// addr and that payload to ShinebusHelperMainUI.ResolveData when a handler is set.
        /// </summary>
        private async Task<List<int>> getDeviceDataAsync(byte code, ushort addr, string addDevice = "9")
        {
            List<int> mget = new List<int>();
            string Rcvd = "";
            string CrcData = "";
            string CrcRcvd = "";
            string add = ShineBus.Model.CommonHelper.DeviceAdd;
            // "9" is the default and means CommonHelper.DeviceAdd is used. Passing "9" explicitly
            // has the same effect.
            if (addDevice != "9") add = addDevice;

            modbusSend(add, code, addr, 45);
            string Recvdata = "";
            int count = 0;
            while (true)
            {
                // A null return counts as nothing received in this pass. Any text is appended, so
                // a reply may arrive in several pieces.
                Recvdata = sRecvDataText();
                // Task.Delay yields between polls instead of blocking the thread, unlike the
                // Thread.Sleep loops further down.
                await Task.Delay(5);
                count++;
                if (Recvdata != null)
                {
                    // The loop test trims only leading and trailing whitespace, and the check
                    // after the loop uses the untrimmed length. If the text grows past 190
                    // characters without matching exactly, the loop runs to its limit and the
                    // reply is rejected.
                    Rcvd += Recvdata;
                    // 45 registers come back as 5 header bytes (address, function code, byte
                    // count), 90 data bytes and 2 CRC bytes, which is 97 bytes or 194 hex
                    // characters. The count checked here is 190, so the reply has 93 bytes before
                    // the CRC.
                    if (Rcvd.Trim().Length == 190)
                    {
                        break;
                    }
                }
                // At about 5 ms per pass, 200 passes give up after roughly one second. The real
                // time is longer because each read also takes time.
                if (count == 200)
                {
                    break;
                }
            }

            // An empty list is returned on timeout, wrong length, CRC mismatch or error code.
            // Callers cannot tell these cases apart, and cannot tell any of them from an empty
            // reply.
            if (Rcvd != null && Rcvd.Length == 190)
            {
                // The CRC is computed over everything except the last 4 hex characters, and those
                // 4 characters are compared as the stored CRC. Example: 186 data characters are 93
                // bytes, so 186 + 4 = 190.
                CrcData = Rcvd.Substring(0, 186);
                CrcRcvd = Rcvd.Substring(186, 4);

                // The checked text is turned into bytes with strToHexByte and its CRC is computed
                // by crcHL. The two returned parts are joined and compared, ignoring case, with
                // the 4 received CRC characters.
                byte[] bCrcData = CRCHelper.strToHexByte(CrcData);
                string[] CrcRst = crcHL(bCrcData);
                if ((Rcvd != null) && (CrcRcvd.Trim().ToUpper() == (CrcRst[0] + CrcRst[1]).Trim().ToUpper()))
                {
                    // Characters 2–3 are the function-code byte, right after the 2-character
                    // device address.
                    string sRecvCode = Rcvd.Substring(2, 2);
                    // A reply function code of 83, 84 or 86 has the high bit set on 03, 04 or 06.
                    // Such a reply is treated as an error and yields an empty list.
                    if ((sRecvCode != "86") && (sRecvCode != "83") && (sRecvCode != "84"))
                    {
                        // The first 6 hex characters (address, function code, byte count) are
                        // dropped, so register 0 starts at character 0 of the stored string.
                        a = Rcvd.Remove(0, 6);
                        // the block goes to the shared resolver too (SPH_EletricModel, SPH_DebugModel, the DSP and AFCI versions), as ReadDataAsync hands it
                        Renrano.Shinebus.Helper.ShinebusHelperMainUI.ResolveData?.Invoke(code, addr, a);
                        // After the 6 header characters are removed, 184 characters remain: 180
                        // for 45 registers of 4 characters each, followed by the 4 CRC characters.
                        string receivedStr = a;
                        for (int i = 0; i < 45; i++)
                        {
                            // byte.Parse(i.ToString()) turns the loop index into the byte index
                            // that getUInt16Data takes. With i below 45 it cannot overflow.
                            mget.Add(this.getUInt16Data(byte.Parse(i.ToString()), receivedStr));
                        }
                        return mget;
                    }
                }

                return mget;
            }
            return mget;
        }

        /// <summary>
        /// Uses the same request, polling and checks as getDeviceDataAsync, but expects a reply of
        /// 194 characters. It sets the shared field a and does not call ResolveData.
        /// </summary>
        private async Task<List<int>> getdataTL3_XPowerAsync(byte code, ushort addr, string addDevice = "9")
        {
            List<int> mget = new List<int>();
            string Rcvd = "";
            string CrcData = "";
            string CrcRcvd = "";
            string add = ShineBus.Model.CommonHelper.DeviceAdd;
            if (addDevice != "9") add = addDevice;

            modbusSend(add, code, addr, 45);
            string Recvdata = "";
            int count = 0;
            while (true)
            {
                Recvdata = sRecvDataText();
                await Task.Delay(5);
                count++;
                if (Recvdata != null)
                {
                    Rcvd += Recvdata;
                    // This reply is 4 hex characters longer than the standard 45-register reply:
                    // 190 characters before the CRC instead of 186. The layout is otherwise parsed
                    // the same way, and 45 registers are still taken after the 6-character header.
                    if (Rcvd.Trim().Length == 194)
                    {
                        break;
                    }
                }
                if (count == 200)
                {
                    break;
                }
            }

            // Only a reply of exactly 194 characters is parsed, and the CRC covers its first 190
            // characters.
            if (Rcvd != null && Rcvd.Length == 194)
            {
                CrcData = Rcvd.Substring(0, 190);
                CrcRcvd = Rcvd.Substring(190, 4);

                byte[] bCrcData = CRCHelper.strToHexByte(CrcData);
                string[] CrcRst = crcHL(bCrcData);
                if ((Rcvd != null) && (CrcRcvd.Trim().ToUpper() == (CrcRst[0] + CrcRst[1]).Trim().ToUpper()))
                {
                    string sRecvCode = Rcvd.Substring(2, 2);
                    if ((sRecvCode != "86") && (sRecvCode != "83") && (sRecvCode != "84"))
                    {
                        a = Rcvd.Remove(0, 6);
                        string receivedStr = a;
                        for (int i = 0; i < 45; i++)
                        {
                            mget.Add(this.getUInt16Data(byte.Parse(i.ToString()), receivedStr));
                        }
                        return mget;
                    }
                }

                return mget;
            }
            return mget;
        }

        /// <summary>
        /// Checks support for long upgrade packets by reading one register, with up to 6 attempts.
        /// It blocks the calling thread with Thread.Sleep and returns nothing. Its only effects are
        /// the log line, the shared field a and, for address 192, IsEraserData set on the UI
        /// thread.
        /// </summary>
        private void getdataIsSupportLongBytes(byte code, short addr, string addDevice = "9")
        {
            // The request is repeated up to 6 times, but the loop returns as soon as a
            // 14-character reply arrives, whether or not its CRC matches. Only a timeout or a
            // reply of the wrong length leads to another attempt.
            for (int j = 0; j < 6; j++)
            {
                // Logged on every attempt, so a device that never answers produces 6 such lines.
                UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke("操作步骤:判断是否支持1024字节长度数据升级...", false);
                string s = string.Empty;
                string revStr = string.Empty;
                string crc = string.Empty;
                string add = ShineBus.Model.CommonHelper.DeviceAdd;
                if (addDevice != "9") add = addDevice;
                // Requests a single register (0x0001), which matches the 14-character reply
                // checked below.
                modbusSend(add, code, addr, 0x0001);
                s = string.Empty;
                int count = 0;
                while (true)
                {
                    //接收modbus回发报文
                    s = sRecvDataText();
                    // Thread.Sleep blocks whichever thread calls this method. At 200 passes × 5
                    // ms, each attempt waits at least one second, and six attempts wait at least
                    // six seconds.
                    Thread.Sleep(5); count++;
                    if (s != null)
                    {
                        revStr += s;
                        // A single-register reply is 7 bytes, or 14 hex characters. That is 10
                        // characters of header and data plus a 4-character CRC.
                        if (revStr.Trim().Length == 14)
                        {
                            break;
                        }
                    }
                    if (count == 200) { break; }
                }
                if (revStr != null && revStr.Length == 14)
                {
                    // The first 10 characters are the address, function code, byte count and 2
                    // data bytes, which are the 5 bytes the CRC covers.
                    crc = revStr.Substring(0, 10);
                    string pcrc = revStr.Substring(10, 4);

                    byte[] bdata = ShineBus.SerialPortHelper.CRCHelper.strToHexByte(crc);
                    string[] b = this.crcHL(bdata);
                    if ((revStr != null) && (pcrc.Trim().ToUpper() == (b[0] + b[1]).Trim().ToUpper()))
                    {
                        string recCode = revStr.Substring(2, 2);
                        if ((recCode != "86") && (recCode != "83") && (recCode != "84"))
                        {
                            // Removing the 6 header characters leaves 8: the 4 data characters,
                            // then the 4 CRC characters.
                            this.a = revStr.Remove(0, 6);
                            // Register 192 holds the erase-data flag. ReadValue takes a bit from
                            // its value, and that value drives IsEraserData.
                            if (addr == 192)
                            {
                                // Parsing and the IsEraserData assignment run on the UI thread
                                // through UpdateUI. They read the shared field `a` when the
                                // delegate runs, not when it is queued.
                                HelperWin.UpdateUI(this, () =>
                                {
                                    //0X800001 是否擦除数据标志
                                    if (_UCCodeDifferent != null)
                                    {
                                        string receivedStr = a;
                                        List<int> spv = new List<int>();
                                        // The loop runs once and takes register 0, the only
                                        // register in the reply.
                                        for (int i = 0; i < 0x1; i++)
                                        {
                                            spv.Add(this.getUInt16Data(byte.Parse(i.ToString()), receivedStr));
                                        }
                                        if (spv.Count == 0x1)
                                        {
                                            IsEraserData = DuiHelperModbusProtocol.ReadValue(0x1, 0x1, (ushort)spv[0]);

                                        }
                                    }

                                });
                            }
                        }
                    }
                    return;
                }
            }
        }
        /// <summary>
        /// 判断是否支持45长度的升级功能
        /// </summary>
        private void getdataDTCorIsSupportSendLongBytes(byte code, short addr, string addDevice = "9")
        {
            // Reads 45 registers from addr in a blocking loop and returns nothing. A good reply
            // updates the shared field a. For address 192 it also sets IsEraserData, and for
            // address 43 it sets sDTC, both on the UI thread. Any failure leaves all of them
            // unchanged.
            string Rcvd = "";
            string CrcData = "";
            string CrcRcvd = "";
            string add = ShineBus.Model.CommonHelper.DeviceAdd;
            if (addDevice != "9") add = addDevice;

            modbusSend(add, code, addr, 45);
            string Recvdata = "";
            int count = 0;
            while (true)
            {
                Recvdata = sRecvDataText();
                // A blocking sleep as in getdataIsSupportLongBytes, so the calling thread is held
                // for about one second or more when there is no reply.
                Thread.Sleep(5);
                count++;
                if (Recvdata != null)
                {
                    Rcvd += Recvdata;
                    if (Rcvd.Trim().Length == 190)
                    {
                        break;
                    }
                }
                if (count == 200)
                {
                    break;
                }
            }

            // There is no result to return, so a timeout, CRC mismatch or error code simply ends
            // the method with no effect.
            if (Rcvd != null && Rcvd.Length == 190)
            {
                CrcData = Rcvd.Substring(0, 186);
                CrcRcvd = Rcvd.Substring(186, 4);

                byte[] bCrcData = CRCHelper.strToHexByte(CrcData);
                string[] CrcRst = crcHL(bCrcData);
                if ((Rcvd != null) && (CrcRcvd.Trim().ToUpper() == (CrcRst[0] + CrcRst[1]).Trim().ToUpper()))
                {
                    string sRecvCode = Rcvd.Substring(2, 2);
                    if ((sRecvCode != "86") && (sRecvCode != "83") && (sRecvCode != "84"))
                    {
                        a = Rcvd.Remove(0, 6);
                        if (addr == 192)
                        {
                            // All 45 registers are parsed, but only register 0 is passed to
                            // ReadValue, the same value the single-register version uses.
                            HelperWin.UpdateUI(this, () =>
                            {
                                //0X800001 是否擦除数据标志
                                if (_UCCodeDifferent != null)
                                {

                                    string receivedStr = a;
                                    List<int> spv = new List<int>();
                                    for (int i = 0; i < 45; i++)
                                    {
                                        spv.Add(this.getUInt16Data(byte.Parse(i.ToString()), receivedStr));
                                    }

                                    IsEraserData = DuiHelperModbusProtocol.ReadValue(0x1, 0x1, (ushort)spv[0]);
                                }

                            });
                        }
                        // Register 43 is read into sDTC on the UI thread. Only the first of the 45
                        // parsed registers is kept.
                        if (addr == 43)
                        {
                            HelperWin.UpdateUI(this, () =>
                            {
                                if (_UCCodeDifferent != null)
                                {
                                    string receivedStr = a;
                                    List<int> spv = new List<int>();
                                    for (int i = 0; i < 45; i++)
                                    {
                                        spv.Add(this.getUInt16Data(byte.Parse(i.ToString()), receivedStr));
                                    }
                                    sDTC = spv[0].ToString();
                                }
                            });
                        }
                    }
                }
            }


        }
        /// <summary>
        /// 单片机设置机器类型
        /// </summary>
        /// <param name="code"></param>
        /// <param name="addr"></param>
        /// <param name="addDevice"></param>
        private byte[] getdataUse256lengthOrMoreWithNoBaud(byte code, short addr, string addDevice = "9", SerialPort serialPort1 = null)
        {
            // Performs the same 45-register exchange on the SerialPort passed in. The parameter
            // named serialPort1 hides the form's field of that name inside this method, so both
            // modbusSend and sRecvDataText get the argument.
            string Rcvd = "";
            string CrcData = "";
            string CrcRcvd = "";
            string add = ShineBus.Model.CommonHelper.DeviceAdd;
            if (addDevice != "9") add = addDevice;

            modbusSend(add, code, addr, 45, serialPort1);
            string Recvdata = "";
            int count = 0;
            while (true)
            {
                Recvdata = sRecvDataText(serialPort1);
                Thread.Sleep(5);
                count++;
                if (Recvdata != null)
                {
                    Rcvd += Recvdata;
                    if (Rcvd.Trim().Length == 190)
                    {
                        break;
                    }
                }
                if (count == 200)
                {
                    break;
                }
            }

            if (Rcvd != null && Rcvd.Length == 190)
            {
                CrcData = Rcvd.Substring(0, 186);
                CrcRcvd = Rcvd.Substring(186, 4);

                byte[] bCrcData = CRCHelper.strToHexByte(CrcData);
                string[] CrcRst = crcHL(bCrcData);
                if ((Rcvd != null) && (CrcRcvd.Trim().ToUpper() == (CrcRst[0] + CrcRst[1]).Trim().ToUpper()))
                {
                    string sRecvCode = Rcvd.Substring(2, 2);
                    if ((sRecvCode != "86") && (sRecvCode != "83") && (sRecvCode != "84"))
                    {
                        a = Rcvd.Remove(0, 6);
                        if (addr == 192)
                        {
                            HelperWin.UpdateUI(this, () =>
                            {
                                //0X800001 是否擦除数据标志
                                if (_UCCodeDifferent != null)
                                {
                                    string receivedStr = a;
                                    List<int> spv = new List<int>();
                                    for (int i = 0; i < 45; i++)
                                    {
                                        spv.Add(this.getUInt16Data(byte.Parse(i.ToString()), receivedStr));
                                    }

                                    IsEraserData = DuiHelperModbusProtocol.ReadValue(0x1, 0x1, (ushort)spv[0]);
                                }

                            });
                        }
                    }
                }
            }
            // Returns the whole reply as bytes, header and CRC included, whenever it is exactly
            // 190 characters long, even when the CRC or function-code check above failed.
            // Otherwise it returns null. Example: 190 characters give 95 bytes.
            return Rcvd.Length == 190 ? CRCHelper.strToHexByte(Rcvd) : null;
        }

        private async Task<List<int>> getWITDataAsync(byte code, ushort addr, string addDevice = "9", short count = 45)
        {
            // Works like getDeviceDataAsync with a register count, always on the form's
            // serialPort1 and without ResolveData. addr is cast to short for modbusSend, so an
            // address above 32767 wraps to a negative value: 40000 becomes −25536.
            List<int> mget = new List<int>();
            string Rcvd = "";
            string CrcData = "";
            string CrcRcvd = "";
            string add = ShineBus.Model.CommonHelper.DeviceAdd;
            if (addDevice != "9") add = addDevice;
            // count sets the number of registers requested, but the length check stays at 190
            // characters. This matches only when count is 45.
            modbusSend(add, code, (short)addr, count, serialPort1);
            string Recvdata = "";
            int cnt = 0;
            while (true)
            {
                Recvdata = sRecvDataText(serialPort1);
                await Task.Delay(5);
                cnt++;
                if (Recvdata != null)
                {
                    Rcvd += Recvdata;
                    // The fixed 190 matches a 45-register reply. With any other count the loop
                    // ends at its limit and the method returns an empty list.
                    if (Rcvd.Trim().Length == 190)
                    {
                        break;
                    }
                }
                if (cnt == 200)
                {
                    break;
                }
            }

            if (Rcvd != null && Rcvd.Length == 190)
            {
                CrcData = Rcvd.Substring(0, 186);
                CrcRcvd = Rcvd.Substring(186, 4);

                byte[] bCrcData = CRCHelper.strToHexByte(CrcData);
                string[] CrcRst = crcHL(bCrcData);
                if ((Rcvd != null) && (CrcRcvd.Trim().ToUpper() == (CrcRst[0] + CrcRst[1]).Trim().ToUpper()))
                {
                    string sRecvCode = Rcvd.Substring(2, 2);
                    if ((sRecvCode != "86") && (sRecvCode != "83") && (sRecvCode != "84"))
                    {
                        a = Rcvd.Remove(0, 6);
                        string receivedStr = a;
                        // byte.Parse(i.ToString()) limits the index to 0–255, so count must stay
                        // at or below 256.
                        for (int i = 0; i < count; i++)
                        {
                            mget.Add(this.getUInt16Data(byte.Parse(i.ToString()), receivedStr));
                        }
                        return mget;
                    }
                }

                return mget;
            }
            return mget;
        }
        #endregion
        #region AFCI获取数据
        /// <summary>
        /// Performs the same 45-register exchange and checks as getDeviceDataAsync, returning
        /// unsigned values and setting a, without the ResolveData call.
        /// </summary>
        private async Task<List<int>> getdataAFCIAsync(byte code, ushort addr, string addDevice = "9")
        {
            List<int> mget = new List<int>();
            string Rcvd = "";
            string CrcData = "";
            string CrcRcvd = "";
            string add = ShineBus.Model.CommonHelper.DeviceAdd;
            if (addDevice != "9") add = addDevice;

            modbusSend(add, code, addr, 45);
            string Recvdata = "";
            int count = 0;
            while (true)
            {
                Recvdata = sRecvDataText();
                await Task.Delay(5);
                count++;
                if (Recvdata != null)
                {
                    Rcvd += Recvdata;
                    if (Rcvd.Trim().Length == 190)
                    {
                        break;
                    }
                }
                if (count == 200)
                {
                    break;
                }
            }

            if (Rcvd != null && Rcvd.Length == 190)
            {
                CrcData = Rcvd.Substring(0, 186);
                CrcRcvd = Rcvd.Substring(186, 4);

                byte[] bCrcData = CRCHelper.strToHexByte(CrcData);
                string[] CrcRst = crcHL(bCrcData);
                if ((Rcvd != null) && (CrcRcvd.Trim().ToUpper() == (CrcRst[0] + CrcRst[1]).Trim().ToUpper()))
                {
                    string sRecvCode = Rcvd.Substring(2, 2);
                    if ((sRecvCode != "86") && (sRecvCode != "83") && (sRecvCode != "84"))
                    {
                        a = Rcvd.Remove(0, 6);
                        string receivedStr = a;
                        for (int i = 0; i < 45; i++)
                        {
                            mget.Add(this.getUInt16Data(byte.Parse(i.ToString()), receivedStr));
                        }
                        return mget;
                    }
                }

                return mget;
            }
            return mget;
        }
        #endregion
        /// <summary>
        /// Dumps the device EEPROM as 8 blocks, with data codes 1 to 8, over the form's
        /// serialPort1. Each accepted reply is stored as raw hex text, header and CRC included,
        /// under a new DICData key made of StringName and a millisecond timestamp. Returns true
        /// only when all 8 blocks arrive. Cancellation, a closed port or any exception gives false.
        /// </summary>
        private async Task<bool> getdataEEPROMAsync(string StringName, CancellationToken cancellationToken, Dictionary<string, List<StringBuilder>> DICData)
        {
            string Rcvd = "";
            string CrcData = "";
            string CrcRcvd = "";
            bool result = true;
            try
            {
                // A millisecond timestamp makes the key unique for each dump, so earlier dumps in
                // DICData are kept. The else branch runs only if the same key is somehow reused
                // within one millisecond.
                string StringNames = StringName + "_" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
                if (!DICData.ContainsKey(StringNames))
                {
                    DICData.Add(StringNames, new List<StringBuilder>());
                }
                else
                {
                    DICData[StringNames] = new List<StringBuilder>();
                }
                // Data codes 1 through 8 each request one EEPROM block, so a full dump is 8
                // blocks.
                List<byte> listDataCode = Enumerable.Range(1, 8).Select(o => (byte)o).ToList();
                // The port is opened on the UI thread because OpenSelectedPort touches form
                // controls. IsOpen is checked again afterwards, since opening can fail.
                HelperWin.UpdateUI(this, () =>
                {
                    if (serialPort1.IsOpen == false)
                    {
                        this.ResetToDefaultSettings();
                        OpenSelectedPort();
                    }
                });
                if (serialPort1.IsOpen == true)
                {
                    for (int j = 0; j < listDataCode.Count; j++)
                    {
                        var code = listDataCode[j];
                        // Each block is tried up to 3 times. A good reply breaks out of the retry
                        // loop and moves on to the next code.
                        for (int i = 0; i < 3; i++)
                        {
                            // Cancellation is checked before each attempt. The
                            // OperationCanceledException thrown here is caught below and turned
                            // into false.
                            cancellationToken.ThrowIfCancellationRequested();
                            Rcvd = "";
                            CrcData = "";
                            CrcRcvd = "";
                            // The address is read again on each attempt, so a change to
                            // CommonHelper.DeviceAdd during a dump takes effect on the next
                            // attempt.
                            string add = ShineBus.Model.CommonHelper.DeviceAdd;
                            //读数据码
                            modbusSendEEprom(add, code, 0x2, 0);
                            //接收长度
                            int countLength = 2062;
                            //计数器
                            string Recvdata = "";
                            int count = 0;

                            while (true)
                            {
                                Recvdata = sRecvDataText();
                                await Task.Delay(5);
                                count++;
                                if (Recvdata != null)
                                {
                                    Rcvd += Recvdata;
                                    if (Rcvd.Trim().Length == countLength)
                                    {
                                        break;
                                    }
                                }
                                // Each attempt polls at most 200 times at 5 ms, about one second.
                                // If all 8 blocks fail 3 times, the dump takes at least about 24
                                // seconds.
                                if (count == 200)
                                {
                                    break;
                                }
                            }
                            if (Rcvd != null && Rcvd.Length == countLength)
                            {
                                CrcData = Rcvd.Substring(0, countLength - 4);
                                CrcRcvd = Rcvd.Substring(countLength - 4, 4);

                                byte[] bCrcData = CRCHelper.strToHexByte(CrcData);
                                string[] CrcRst = crcHL(bCrcData);
                                if ((Rcvd != null) && (CrcRcvd.Trim().ToUpper() == (CrcRst[0] + CrcRst[1]).Trim().ToUpper()))
                                {
                                    string sRecvCode = Rcvd.Substring(2, 2);
                                    if ((sRecvCode != "86") && (sRecvCode != "83") && (sRecvCode != "84"))
                                    {
                                        // A valid EEPROM reply echoes a function code between 40
                                        // and 47 in hex, built from 0x40 + 0..7. Any other code is
                                        // treated as a failed attempt.
                                        var listDataCodes = Enumerable.Range(0x40, 8).Select(o => Convert.ToString((byte)o, 16).ToUpper()).ToList();
                                        if (listDataCodes.Contains(sRecvCode))
                                        {
                                            StringBuilder stringBuilder = new StringBuilder();
                                            // AppendLine adds a line break after the reply text,
                                            // so each stored entry ends with a newline.
                                            stringBuilder.AppendLine(Rcvd);
                                            DICData[StringNames].Add(stringBuilder);
                                            // This break leaves only the retry loop. The outer
                                            // loop goes on to the next data code.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The result is true only when all 8 blocks arrived. A partial dump is still
                    // left in DICData under its key.
                    if (!(DICData[StringNames].Count == 8))
                        result = false;
                }
                else
                    result = false;
                return result;
            }
            catch (Exception)
            {
                // Cancellation and any other exception end here with false. The entry already
                // added to DICData stays, possibly with fewer than 8 blocks.
                return false;
            }
        }

        /// <summary>
        /// 读取EEPROM数据
        /// </summary>
        /// <param name="StringName"></param>
        /// <param name="cancellationToken"></param>
        /// <param name="DICData"></param>
        /// <param name="serialPort1"></param>
        /// <returns></returns>
        private async Task<bool> getdataEEPROMCustom(string StringName, CancellationToken cancellationToken, Dictionary<string, List<StringBuilder>> DICData, SerialPort serialPort1)
        {
            // Performs the same 8-block dump as getdataEEPROMAsync, but on the SerialPort passed
            // in, which hides the form's field of the same name inside this method.
            string Rcvd = "";
            string CrcData = "";
            string CrcRcvd = "";
            bool result = true;
            try
            {
                string StringNames = StringName + "_" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
                if (!DICData.ContainsKey(StringNames))
                {
                    DICData.Add(StringNames, new List<StringBuilder>());
                }
                else
                {
                    DICData[StringNames] = new List<StringBuilder>();
                }
                List<byte> listDataCode = Enumerable.Range(1, 8).Select(o => (byte)o).ToList();
                // Here the port passed in is opened directly, without resetting the form settings,
                // unlike the main-port version.
                if (!serialPort1.IsOpen) serialPort1.Open();
                // If the Open call above throws, for example because the port is already in use,
                // the catch below returns false.
                if (serialPort1.IsOpen == true)
                {
                    for (int j = 0; j < listDataCode.Count; j++)
                    {
                        var code = listDataCode[j];
                        for (int i = 0; i < 3; i++)
                        {
                            cancellationToken.ThrowIfCancellationRequested();
                            Rcvd = "";
                            CrcData = "";
                            CrcRcvd = "";
                            string add = ShineBus.Model.CommonHelper.DeviceAdd;
                            //读数据码
                            modbusSendEEprom(add, code, 0x2, 0x0, serialPort1);
                            //接收长度
                            int countLength = 2062;
                            //计数器
                            string Recvdata = "";
                            int count = 0;

                            while (true)
                            {
                                Recvdata = sRecvDataText(serialPort1);
                                await Task.Delay(5);
                                count++;
                                if (Recvdata != null)
                                {
                                    Rcvd += Recvdata;
                                    if (Rcvd.Trim().Length == countLength)
                                    {
                                        break;
                                    }
                                }
                                if (count == 200)
                                {
                                    break;
                                }
                            }
                            if (Rcvd != null && Rcvd.Length == countLength)
                            {
                                CrcData = Rcvd.Substring(0, countLength - 4);
                                CrcRcvd = Rcvd.Substring(countLength - 4, 4);

                                byte[] bCrcData = CRCHelper.strToHexByte(CrcData);
                                string[] CrcRst = crcHL(bCrcData);
                                if ((Rcvd != null) && (CrcRcvd.Trim().ToUpper() == (CrcRst[0] + CrcRst[1]).Trim().ToUpper()))
                                {
                                    string sRecvCode = Rcvd.Substring(2, 2);
                                    if ((sRecvCode != "86") && (sRecvCode != "83") && (sRecvCode != "84"))
                                    {
                                        var listDataCodes = Enumerable.Range(0x40, 8).Select(o => Convert.ToString((byte)o, 16).ToUpper()).ToList();
                                        if (listDataCodes.Contains(sRecvCode))
                                        {
                                            StringBuilder stringBuilder = new StringBuilder();
                                            stringBuilder.AppendLine(Rcvd);
                                            DICData[StringNames].Add(stringBuilder);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (!(DICData[StringNames].Count == 8))
                        result = false;
                }
                else
                    result = false;
                return result;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Reads 45 registers from addr on the form's port and files the payload by address and
        /// function code. Addresses 8000 and 355 get special handling. Every other good reply is
        /// appended to sDhold or one of the sDinput strings. It does not check that the port is
        /// open and always allows the fixed 200 polls.
        /// </summary>
        private async Task getdataDeviceInfoAsync(byte code, short addr)
        {
            string Rcvd = "";
            string CrcData = "";
            string CrcRcvd = "";
            string add = ShineBus.Model.CommonHelper.DeviceAdd;
            modbusSend(add, code, addr, 45);
            string Recvdata = "";
            int count = 0;
            while (true)
            {
                Recvdata = sRecvDataText();
                await Task.Delay(5);
                count++;
                if (Recvdata != null)
                {
                    Rcvd += Recvdata;
                    if (Rcvd.Trim().Length == 190)
                    {
                        break;
                    }
                }
                if (count == 200)
                {
                    break;
                }
            }
            if (Rcvd != null && Rcvd.Length == 190)
            {
                CrcData = Rcvd.Substring(0, 186);
                CrcRcvd = Rcvd.Substring(186, 4);

                byte[] bCrcData = CRCHelper.strToHexByte(CrcData);
                string[] CrcRst = crcHL(bCrcData);
                if ((Rcvd != null) && (CrcRcvd.Trim().ToUpper() == (CrcRst[0] + CrcRst[1]).Trim().ToUpper()))
                {
                    string sRecvCode = Rcvd.Substring(2, 2);
                    if ((sRecvCode != "86") && (sRecvCode != "83") && (sRecvCode != "84"))
                    {
                        a = Rcvd.Remove(0, 6);
                        // Address 8000 fills lstSpv with 45 signed values. The block is then still
                        // appended to the data strings below, unless the address is 355.
                        if (addr == 8000)
                        {
                            // Cleared first, so lstSpv holds only the latest 8000 block's 45
                            // values, read with getInt16Data rather than the getUInt16Data used by
                            // the list readers.
                            lstSpv.Clear();
                            string receivedStr = a;
                            for (int i = 0; i < 45; i++)
                            {
                                lstSpv.Add(this.getInt16Data(byte.Parse(i.ToString()), receivedStr));
                            }
                        }
                        // Address 355 gives two debug version values, from registers 0 and 4 of
                        // the block. It returns early, so this block is never appended to any data
                        // string.
                        if (addr == 355)
                        {
                            string receivedStr = a;
                            // byte.Parse("0") and byte.Parse("4") simply give the register indexes
                            // 0 and 4 within the block.
                            int data = this.getInt16Data(byte.Parse("0"), receivedStr);
                            dspSoftDebugVersionValue = data;
                            int data_M3DebugSoftDebugVersionValue = this.getInt16Data(byte.Parse("4"), receivedStr);
                            M3DebugSoftDebugVersionValue = data_M3DebugSoftDebugVersionValue;
                            return;
                        }
                        // Holding-register reads (code 3) always go to sDhold. Input-register
                        // blocks are sorted by start address into the per-range strings.
                        if (code == 0x3)
                        {
                            // 180 hex characters are exactly 45 registers of 4 characters each.
                            // This drops the trailing CRC from the remaining string. Blocks are
                            // appended in read order, so the order of reads sets each register's
                            // offset.
                            sDhold += a.Substring(0, 180);
                        }
                        else
                        {
                            // Boundaries overlap: 3000 goes to sDinputIII, 2000 to sDinputII and
                            // 1000 to sDinputI, because the earlier branch wins.
                            if (addr >= 3000 && addr <= 4000)
                            {
                                // Data04_III reads sDinputIII from position 0 as register 3000, so
                                // the first block in this string must start at 3000.
                                sDinputIII += a.Substring(0, 180);
                            }

                            else if (addr >= 2000 && addr <= 3000)
                            {
                                // An input read above 4000 matches none of these branches, so its
                                // block is not appended anywhere, though a still holds it.
                                sDinputII += a.Substring(0, 180);
                            }
                            else if (addr >= 1000 && addr <= 2000)
                            {
                                sDinputI += a.Substring(0, 180);
                            }
                            else if (addr <= 1000)
                            {
                                // Address 1000 never reaches this branch, because the branch above
                                // already takes it. This branch gets 0–999 and, since addr is a
                                // short, negative values too.
                                sDinput += a.Substring(0, 180);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Files replies the same way as getdataDeviceInfoAsync, written with early returns. It
        /// skips the exchange when the port is closed and uses WaitTime as the poll limit.
        /// </summary>
        private async Task getdataNoCancel(byte code, short addr)
        {
            // Returns before sending when the port is closed, leaving a and all data strings
            // unchanged.
            if (!serialPort1.IsOpen) return;
            string Rcvd = "";
            string CrcData = "";
            string CrcRcvd = "";
            string add = ShineBus.Model.CommonHelper.DeviceAdd;
            modbusSend(add, code, addr, 45);
            string Recvdata = "";
            int count = 0;
            while (true)
            {
                Recvdata = sRecvDataText();
                await Task.Delay(5);
                count++;
                if (Recvdata != null)
                {
                    Rcvd += Recvdata;
                    if (Rcvd.Trim().Length == 190)
                    {
                        break;
                    }
                }
                // WaitTime replaces the fixed 200 passes, so this timeout depends on that field.
                if (count == WaitTime)
                {
                    break;
                }
            }

            // Any failure leaves the data strings unchanged. A missing block shifts every later
            // register offset in that string.
            if (Rcvd == null || Rcvd.Length != 190)
            {
                return;
            }

            CrcData = Rcvd.Substring(0, 186);
            CrcRcvd = Rcvd.Substring(186, 4);

            byte[] bCrcData = CRCHelper.strToHexByte(CrcData);
            string[] CrcRst = crcHL(bCrcData);
            if (CrcRcvd.Trim().ToUpper() != (CrcRst[0] + CrcRst[1]).Trim().ToUpper())
            {
                return;
            }

            string sRecvCode = Rcvd.Substring(2, 2);
            if (sRecvCode == "86" || sRecvCode == "83" || sRecvCode == "84")
            {
                return;
            }

            a = Rcvd.Remove(0, 6);
            string receivedStr = a;
            // As in the nested version, an 8000 block fills lstSpv and then still falls through
            // and is appended below.
            if (addr == 8000)
            {
                lstSpv.Clear();
                for (int k = 0; k < 45; k++)
                {
                    lstSpv.Add(this.getInt16Data(byte.Parse(k.ToString()), receivedStr));
                }
            }
            if (addr == 355)
            {
                dspSoftDebugVersionValue = this.getInt16Data(byte.Parse("0"), receivedStr);
                M3DebugSoftDebugVersionValue = this.getInt16Data(byte.Parse("4"), receivedStr);
                return;
            }

            // Taken once and used by every branch. The 180 characters are the 45 registers without
            // the CRC.
            string block = a.Substring(0, 180);
            if (code == 0x3)
            {
                sDhold += block;
            }
            else if (addr >= 3000 && addr <= 4000)
            {
                sDinputIII += block;
            }
            else if (addr >= 2000 && addr <= 3000)
            {
                sDinputII += block;
            }
            else if (addr >= 1000 && addr <= 2000)
            {
                sDinputI += block;
            }
            else if (addr <= 1000)
            {
                sDinput += block;
            }
        }
        /// <summary>
        /// Does the same as getdataNoCancel in nested form. A closed port returns at once, WaitTime
        /// bounds the polling, and good replies go to lstSpv, the version values or the shared data
        /// strings.
        /// </summary>
        private async Task getdataasync(byte code, short addr)
        {
            if (!serialPort1.IsOpen) return;
            string Rcvd = "";
            string CrcData = "";
            string CrcRcvd = "";
            string add = ShineBus.Model.CommonHelper.DeviceAdd;
            modbusSend(add, code, addr, 45);
            string Recvdata = "";
            int count = 0;
            while (true)
            {
                Recvdata = sRecvDataText();
                await Task.Delay(5);
                count++;
                if (Recvdata != null)
                {
                    Rcvd += Recvdata;
                    if (Rcvd.Trim().Length == 190)
                    {
                        break;
                    }
                }
                // count is already 1 at the first test, so a WaitTime of 0 or below is never
                // matched, and the loop then ends only on a 190-character reply.
                if (count == WaitTime)
                {
                    break;
                }
            }

            if (Rcvd != null && Rcvd.Length == 190)
            {
                CrcData = Rcvd.Substring(0, 186);
                CrcRcvd = Rcvd.Substring(186, 4);

                byte[] bCrcData = CRCHelper.strToHexByte(CrcData);
                string[] CrcRst = crcHL(bCrcData);
                if ((Rcvd != null) && (CrcRcvd.Trim().ToUpper() == (CrcRst[0] + CrcRst[1]).Trim().ToUpper()))
                {
                    string sRecvCode = Rcvd.Substring(2, 2);
                    if ((sRecvCode != "86") && (sRecvCode != "83") && (sRecvCode != "84"))
                    {
                        a = Rcvd.Remove(0, 6);
                        if (addr == 8000)
                        {
                            lstSpv.Clear();
                            string receivedStr = a;
                            for (int i = 0; i < 45; i++)
                            {
                                lstSpv.Add(this.getInt16Data(byte.Parse(i.ToString()), receivedStr));
                            }
                        }
                        if (addr == 355)
                        {
                            string receivedStr = a;
                            int data = this.getInt16Data(byte.Parse("0"), receivedStr);
                            dspSoftDebugVersionValue = data;
                            int data_M3DebugSoftDebugVersionValue = this.getInt16Data(byte.Parse("4"), receivedStr);
                            M3DebugSoftDebugVersionValue = data_M3DebugSoftDebugVersionValue;
                            return;
                        }
                        if (code == 0x3)
                        {
                            sDhold += a.Substring(0, 180);
                        }
                        else
                        {
                            if (addr >= 3000 && addr <= 4000)
                            {
                                sDinputIII += a.Substring(0, 180);
                            }

                            else if (addr >= 2000 && addr <= 3000)
                            {
                                sDinputII += a.Substring(0, 180);
                            }
                            else if (addr >= 1000 && addr <= 2000)
                            {
                                sDinputI += a.Substring(0, 180);
                            }
                            else if (addr <= 1000)
                            {
                                sDinput += a.Substring(0, 180);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Reads 125 registers (0x7D) in one request and appends 500 characters of register data to
        /// a data string chosen by address. There is no special handling for 8000 or 355, and the
        /// port is not checked first.
        /// </summary>
        private async Task getdata7DAsync(byte code, short addr)
        {
            string Rcvd = "";
            string CrcData = "";
            string CrcRcvd = "";
            string add = ShineBus.Model.CommonHelper.DeviceAdd;
            modbusSend(add, code, addr, 125);
            string Recvdata = "";
            int count = 0;
            while (true)
            {
                Recvdata = sRecvDataText();
                await Task.Delay(5);
                count++;
                if (Recvdata != null)
                {
                    Rcvd += Recvdata;
                    // A 125-register reply is 3 header bytes, 250 data bytes and 2 CRC bytes,
                    // which is 255 bytes or 510 hex characters.
                    if (Rcvd.Trim().Length == 510)
                    {
                        break;
                    }
                }
                // Here the limit is a fixed 200 polls, not WaitTime.
                if (count == 200)
                {
                    break;
                }

            }

            if (Rcvd != null && Rcvd.Length == 510)
            {
                // The CRC covers the first 506 characters, which are 253 bytes.
                CrcData = Rcvd.Substring(0, 506);
                CrcRcvd = Rcvd.Substring(506, 4);

                byte[] bCrcData = CRCHelper.strToHexByte(CrcData);
                string[] CrcRst = crcHL(bCrcData);
                if ((Rcvd != null) && (CrcRcvd.Trim().ToUpper() == (CrcRst[0] + CrcRst[1]).Trim().ToUpper()))
                {
                    string sRecvCode = Rcvd.Substring(2, 2);
                    if ((sRecvCode != "86") && (sRecvCode != "83") && (sRecvCode != "84"))
                    {
                        // Removing 6 characters leaves 504. The first 500 are 125 registers of 4
                        // characters each, and the last 4 are the CRC.
                        a = Rcvd.Remove(0, 6);
                        // There is no holding-register branch here, so a code-3 read is filed by
                        // address like an input read.
                        if (addr >= 3000 && addr <= 4000)
                        {
                            // Each block adds 500 characters here but 180 in the 45-register
                            // readers, so where later registers sit in a string depends on which
                            // reader filled it.
                            sDinputIII += a.Substring(0, 500);
                        }

                        else if (addr >= 2000 && addr <= 3000)
                        {
                            sDinputII += a.Substring(0, 500);
                        }
                        else if (addr >= 1000 && addr <= 2000)
                        {
                            sDinputI += a.Substring(0, 500);
                        }
                        else if (addr <= 1000)
                        {
                            sDinput += a.Substring(0, 500);
                        }

                    }
                }
            }

        }
        #endregion
    }
}
