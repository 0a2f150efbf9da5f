/*
 * Exchanges grid-protection settings between the device on serialPort1 and the tor model over
 * Modbus. ReadTorDataTLXProcess reads six register blocks, checks each reply's length, CRC and
 * function code, and turns the scaled integers into display strings on tor. SetTorDataTLXProcess
 * does the reverse: it scales those strings back and writes them one register at a time. The read
 * also fills shared fields (h1, NLineEnable, VoltageLevel, QUen, sSn), and the write uses them to
 * choose its voltage set, so a read should come before a write. Work that touches controls is
 * queued to the UI thread with BeginInvoke, and ReadDelayTime and SetDelayTime convert a delay in
 * opposite directions.
 */
using Renrano.Component;
using Renrano.DuiHelpers;
using ShineBus.Common;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using Sunny.UI;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Windows.Forms;

namespace ShineBus
{
    public partial class FrmSaveParaSetting : UIPage
    {
        #region 读取数据处理

        #region 下载

        /// <summary>
        /// 机型不同下载电网电压数值也不同
        /// </summary>
        private void SetTorDataTLXProcess()
        {
            try
            {
                // The VDE flag is reset to empty on every write attempt, even when the port is
                // found closed and nothing is sent.
                sSetVdeResult = "";//VDE标志位
                // With the port closed the method returns at once: nothing is written, no message
                // is shown, and the worker thread is not aborted.
                if (serialPort1.IsOpen)
                {
                    // These start empty because a model name outside both groups below leaves them
                    // unassigned, and the compiler requires a value before they are passed. For
                    // such a model the voltage registers are sent empty strings.
                    string val1=""; string val2=""; string val3=""; string val4=""; string val5=""; string val6 = "";
                    string val7 = ""; string val8 = ""; string val9 = ""; string val10 = ""; string val11 = ""; string val12 = "";
                    string val13="";string val14="";string val15="";string val16="";string val17="";string val18="";

                    // The choice between setVolt and originalData uses h1, NLineEnable and
                    // VoltageLevel, which only ReadTorDataTLXProcess fills. The read path applies
                    // the same conditions before it calls ChangeElectricValue, so both sides agree
                    // on which voltage set is in use.
                    if (devi == "SPA" || devi == "SPH3~6K" || devi == "SPH4~10K")
                    {
                        if (h1 > 400 && NLineEnable == 0)//单相3PH机器电网电压额定值380  以前是264太纠结就改了
                        {
                            setVolt(out val1, out val2, out val3, out val4, out val5, out val6, out val7, out val8, out val9, 
                                out val10, out val11, out val12, out val13, out val14, out val15, out val16, out val17, out val18);
                        }
                        else
                        {
                            originalData(out val1, out val2, out val3, out val4, out val5, out val6, out val7, out val8,
                                out val9, out val10, out val11, out val12, out val13, out val14, out val15, out val16, 
                                out val17, out val18);
                        }
                    }
                    else if (devi == "TL-X" || devi == "TL3-X" || devi == "MAX-1500V" || devi == "MAX")
                    {
                        // Three-phase models also require VoltageLevel 1, the low three bits of
                        // the RateQ register taken by the read path.
                        if (h1 > 400 && NLineEnable == 0 && VoltageLevel == 1)//三相电压额定值380   以前是264太纠结就改了
                        {
                            setVolt(out val1, out val2, out val3, out val4, out val5, out val6, out val7, out val8, out val9, out val10, out val11, out val12, 
                                out val13, out val14, out val15, out val16, out val17, out val18);
                        }
                        else
                        {
                            originalData(out val1, out val2, out val3, out val4, out val5, out val6, out val7, out val8, out val9, out val10, out val11, out val12,
                                out val13, out val14, out val15, out val16, out val17, out val18);
                        }
                    }


                    // The third argument mirrors the read path's divisor. A voltage read as 2305 /
                    // 10 = 230.5 is written with scale 10, and a frequency read as 5000 / 100 =
                    // 50.00 is written with scale 100. val2 goes to register 53, which the read
                    // path turns into h1.
                    setSingleDataTor(val2, 53, 10);
                    setSingleDataTor(val1, 52, 10);
                    setSingleDataTor(tor.FreqLow1, 54, 100);
                    setSingleDataTor(tor.FreqHigh1, 55, 100);

                    //二级电压异常保护 OV、UV Voltage
                    setSingleDataTor(val3, 57, 10);
                    setSingleDataTor(tor.FreqLow2, 58, 100);
                    setSingleDataTor(tor.FreqHigh2, 59, 100);

                    setSingleDataTor(val4, 56, 10);
                    //线电压异常保护 T3 OVL UVL    
                    setSingleDataTor(val5, 80, 10);
                    // Trip times are kept in milliseconds but stored on the device in 20 ms ticks,
                    // so 160 ms is written as 8. Convert.ToInt32 throws on a non-numeric entry,
                    // and the catch below then stops the whole write partway through and says so.
                    setSingleDataTor((Convert.ToInt32(tor.OPVLowTimeLimit1) / 20).ToString(), 68, 1);
                    // Each trip-time register here is the one the read path multiplies by 20, for
                    // example register 68 is entry 23 of the block at 45.
                    setSingleDataTor((Convert.ToInt32(tor.OPVHighTimeLimit1) / 20).ToString(), 69, 1);
                    setSingleDataTor((Convert.ToInt32(tor.OPFLowTimeLimit1) / 20).ToString(), 72, 1);
                    setSingleDataTor((Convert.ToInt32(tor.OPFHighTimeLimit1) / 20).ToString(), 73, 1);
                    //T2
                    setSingleDataTor((Convert.ToInt32(tor.OPVHighTimeLimit2) / 20).ToString(), 71, 1);
                    setSingleDataTor((Convert.ToInt32(tor.OPFLowTimeLimit2) / 20).ToString(), 74, 1);
                    setSingleDataTor((Convert.ToInt32(tor.OPFHighTimeLimit2) / 20).ToString(), 75, 1);
                    setSingleDataTor((Convert.ToInt32(tor.OPVLowTimeLimit2) / 20).ToString(), 70, 1);
                    // Register 3 is shown by the read path as a whole number, so the scale is 1.
                    setSingleDataTor(tor.OALrate, 3, 1);

                    double test;
                    // Register 4 holds only the magnitude. The sign of maxOPP travels in the
                    // reactive mode code, 4 or 5, written to register 89 below. A non-numeric
                    // maxOPP skips this write silently.
                    if (double.TryParse(tor.maxOPP, out test))
                    {
                        setSingleDataTor(Math.Abs(test).ToString(), 4, 1);
                    }

                    // Start and restart delays go back to registers 18 and 19 unscaled, the same
                    // registers the first read block shows.
                    setSingleDataTor(tor.StartDelayTime, 18, 1);
                    setSingleDataTor(tor.RSload, 21, 10);
                    setSingleDataTor(val6, 64, 10);
                    setSingleDataTor(tor.FreqLowC, 66, 100);

                    setSingleDataTor(tor.ReStartDelayTime, 19, 1);
                    setSingleDataTor(val7, 65, 10);
                    setSingleDataTor(tor.FreqHighC, 67, 100);

                    setSingleDataTor(tor.OFDeratStartPoint, 91, 100);
                    // FHratePoint is shown as 2000 divided by the register, so the same division
                    // restores it: 20 gives 2000 / 20 = 100. double.Parse throws on an empty or
                    // non-numeric entry, and the write then ends in the catch. A value of 0 gives
                    // an infinite quotient instead of throwing.
                    setSingleDataTor((2000 / double.Parse(tor.FHratePoint)).ToString(), 92, 1);
                    // The voltage strings are not written in numeric order: val9 goes to 95, val8
                    // to 96, val10 to 93 and val11 to 94. This pairing must be kept when setVolt
                    // or originalData change.
                    setSingleDataTor(val9, 95, 10);
                    setSingleDataTor(val8, 96, 10);
                    setSingleDataTor(val10, 93, 10);
                    setSingleDataTor(val11, 94, 10);

                    // Registers 143 and 155 are entries 53 and 65 of the read block at 90, both in
                    // hundredths.
                    setSingleDataTor(tor.OFDeratStopPoint, 143, 100);

                    // The bit numbers 3, 6 and 2 are the same bits the read path extracts from
                    // Datalimit for OFDerat_EN, OVDeratEn and ZeroCurrEn.
                    SetiBit(ConvertEnable(tor.OFDerat_EN), 3, 0, 1);
                    SetiBit(ConvertEnable(tor.OVDeratEn), 6, 0, 1);
                    SetiBit(ConvertEnable(tor.ZeroCurrEn), 2, 0, 1);

                    // Register 107 is entry 17 of the read block at 90. It holds the delay
                    // multiplied by QUEXPRatio, and the read path divides it back with
                    // ReadDelayTime.
                    SetDelayTime(tor.QUEXPRatio, tor.QVRPDelayTime, 107);

                    // Register 122 is the one the read path shows as OexpL_EN, and register 123
                    // its ratio in tenths.
                    setSingleDataTor(ConvertEnable(tor.OexpL_EN), 122, 1);
                    setSingleDataTor(tor.OexpLPR, 123, 10);

                    setSingleDataTor(tor.QPercentMax, 109, 10);

                    setSingleDataTor(tor.OFDeratEndPoint, 155, 100);

                    // val13 to val16 also go out of order: 149, 148, 146, 147. The read path reads
                    // 146 and 147 as the zero-current static voltages on three-phase models.
                    setSingleDataTor(val15, 149, 10);
                    setSingleDataTor(val16, 148, 10);
                    setSingleDataTor(val13, 146, 10);
                    setSingleDataTor(val14, 147, 10);

                    setSingleDataTor(tor.FreqHighC1, 177, 100);
                    // Registers 551, 350 to 352 and 370 come back from the read blocks at 550 and
                    // 310.
                    setSingleDataTor(tor.OVEndPowerRate, 551, 10);
                    setSingleDataTor(tor.GridVoltLowC1, 350, 10);
                    setSingleDataTor(tor.GridVoltHighC1, 351, 10);
                    setSingleDataTor(tor.FreqLowC1, 352, 100);
                    setSingleDataTor(val12, 370, 10);

                    // Register 161 pairs ActPDerateDelay with PUEXPRatio the same way. It is entry
                    // 71 of the read block at 90.
                    SetDelayTime(tor.PUEXPRatio, tor.ActPDerateDelay, 161);
                    setSingleDataTor(((Convert.ToDouble(tor.wV10MinAvgEETime) * 1000) / 20).ToString(), 634, 1);

                    //修改状态
                    if (IsHandleCreated)
                    {
                        // These writes read CbReativePowerMode, so they are queued to the UI
                        // thread. The worker does not wait for them, and if the form has no handle
                        // yet none of them are sent.
                        BeginInvoke(new Action(() =>
                        {
                            // Register 2 gets 1 before the mode code. The read path writes the
                            // same value before it checks the mode register.
                            setSingleDataTor("1", 2, 1, 500);

                            // For index 0, the power factor goes to register 5 and code 1 to
                            // register 89 only when a power factor is present. An empty one leaves
                            // register 89 as it was.
                            if (tor.PowerFactor != "" && CbReativePowerMode.SelectedIndex == 0)
                            {
                                SetPowerFactor(tor.PowerFactor, 5);
                                setSingleDataTor("1", 89, 1);
                            }

                            // Indices 1, 2 and 4 map to codes 2, 6 and 0. This is the inverse of
                            // the read path's switch on QUen.
                            if (CbReativePowerMode.SelectedIndex == 1)
                            {
                                setSingleDataTor("2", 89, 1);
                            }

                            if (CbReativePowerMode.SelectedIndex == 2)
                            {
                                setSingleDataTor("6", 89, 1);

                            }

                            if (CbReativePowerMode.SelectedIndex == 4)
                            {
                                setSingleDataTor("0", 89, 1);
                            }

                            // Index 3 is the fixed reactive value. Its sign chooses the code:
                            // negative gives 5, zero or positive gives 4, as the read path's
                            // switch shows them.
                            if (CbReativePowerMode.SelectedIndex == 3)
                            {
                                double reactiveValue;
                                // A non-numeric maxOPP sends no mode code at all for index 3.
                                if (double.TryParse(tor.maxOPP, out reactiveValue))
                                {
                                    if (reactiveValue < 0)
                                    {
                                        setSingleDataTor("5", 89, 1);
                                    }
                                    else
                                        setSingleDataTor("4", 89, 1);
                                }
                            }

                        }));
                    }

                    // The success message follows the direct writes without waiting for the queued
                    // mode writes above.
                    ShinebusHelpWin.ShowMessage("Set Successful!", ShinebusHelpWin.MajorForm);

                    setTorThreading();
                   
                    serialPort1.Close();
                    workThread.Abort();
                }
            }
            catch(Exception e)
            {
                // A failure stops the write where it is: the port is let go and the user is told,
                // except for the abort that ends a finished write.
                DuiHelperLog.WriteErrorLog(e, LogType.LocalLog);
                if (!(e is ThreadAbortException))
                {
                    // The port may already be closed if the failure came after the normal Close,
                    // so it is closed only when still open.
                    if (serialPort1.IsOpen)
                    {
                        serialPort1.Close();
                    }
                    ShinebusHelpWin.ShowMessage("Set UnSuccessful!", ShinebusHelpWin.MajorForm);
                }
            }
        }

        /// <summary>
        /// 根据电流变比和延时值计算出下载的延时值
        /// </summary>
        /// <param name="KValue"></param>
        /// <param name="Time"></param>
        /// <returns></returns>
        public string ReadDelayTime(string KValue, string Time)
        {
            // Gives q / p as a string, or null when either input does not parse or the ratio is 0.
            // Callers use ?? to keep the raw value in the null case. Example: a register value of
            // 10 with ratio 2.5 gives "4", undoing SetDelayTime's 4 × 2.5 = 10.
            string delayTime = null;  
            double p, q;
            if (double.TryParse(KValue, out p) && double.TryParse(Time, out q))
            {
                if (p != 0)
                {
                    double result = (q / p);
                    string value = result.ToString();
                    delayTime = value.ToString();
                }
            }
            return delayTime;
        }

        /// <summary>
        /// 下载电流变比和延时值
        /// </summary>
        /// <param name="KValue"></param>
        /// <param name="Time"></param>
        /// <param name="Address"></param>
        public void SetDelayTime(string KValue, string Time, short Address)
        {
            double p, q;
            // The ratio must parse and be nonzero for the product to be written, so a ratio of 2.5
            // and a delay of 4 send 10. Otherwise the else branch sends Time unchanged, even when
            // Time itself is not numeric.
            if (double.TryParse(KValue, out p) && double.TryParse(Time, out q) && p != 0)
            {
                string delayTime = (q * p).ToString();
                setSingleDataTor(delayTime, Address, 1, 150);
            }
            else // 电流变比无效时，只写入延时值
            {
                setSingleDataTor(Time, Address, 1, 150);
            }
        }
        #endregion

        #region 读取数据
        /// <summary>
        /// 不同机型电压等级计算方法不同
        /// </summary>
        private bool ReadTorDataTLXProcess()
        {
            try
            {
                // Returns true whenever the port was open and no exception escaped, even if every
                // block below failed its checks and set nothing. It returns false for a closed
                // port.
                bool execResult = false;
                int sleep = 500;
                if (serialPort1.IsOpen)
                {
                    // bread stays false until the UI callback at the end has updated the controls,
                    // and it stays false if the form has no handle.
                    bread = false;
                    //通过串口读取数据部分
                    string device = "";

                    // Reads 45 registers from address 0. A normal reply is 1 address byte, 1
                    // function byte, 1 count byte, 90 data bytes and 2 CRC bytes: 95 bytes, or the
                    // 190 hex characters checked below. The fixed sleep is the only wait for the
                    // reply.
                    modbusSend(adds, 3, 0, (short)45);
                    Thread.Sleep(sleep);
                    string DataTest = sRecvDataText();

                    if (DataTest != null)
                    {
                        if (DataTest.Length == 190)
                        {
                            // The CRC is computed over the first 93 bytes (186 hex characters) and
                            // compared, ignoring case, with the last 4 characters. A reply of the
                            // wrong length or with a bad CRC skips the whole block and leaves its
                            // tor fields unchanged.
                            string str3 = DataTest.Substring(0, 186);

                            byte[] buffer = CRCHelper.strToHexByte(str3);
                            string[] strArray = crcHL(buffer);
                            string str5 = DataTest.Substring(186, 4);
                            if (DataTest != null && str5.Trim().ToUpper() == (strArray[0] + strArray[1]).Trim().ToUpper())
                            {
                                // The second byte is the function code. 83, 84 and 86 are Modbus
                                // exception replies (the function code with the high bit set),
                                // which carry no register data.
                                string str6 = DataTest.Substring(2, 2);
                                if (((str6 != "86") && (str6 != "83")) && (str6 != "84"))
                                {
                                    // Removing 6 hex characters strips address, function and
                                    // count, leaving only register data in a. Throughout this
                                    // method getInt16Data(n) lines up with the register the write
                                    // path uses at block start + n. For example, entry 18 here is
                                    // register 18, and entry 17 of the block at 90 is register
                                    // 107.
                                    a = DataTest.Remove(0, 6);
                                    int Datalimit = getInt16Data(1);

                                    int Boot = getInt16Data(3);
                                    int Firmware = getInt16Data(4);
                                    int OPPRatepower = getInt16Data(5);
                                    int RatedPower = getInt32Data(6);

                                    device += ConvertASciiString(3, 9);

                                    int StartDelayTime = getInt16Data(18);
                                    int ReStartDelayTime = getInt16Data(19);
                                    int RS = getInt16Data(21);//初始电阻

                                    // Each register is 4 hex characters, so characters 92 to 111
                                    // are registers 23 to 27 of this block. Each pair of hex
                                    // digits becomes one character, giving a 10-character serial
                                    // number.
                                    string aaa = a.Substring(92, 2);
                                    string bbb = a.Substring(94, 2);
                                    string bit10 = Chr((Convert.ToInt32(aaa, 16))) + Chr((Convert.ToInt32(bbb, 16)));

                                    string ccc = a.Substring(96, 2);
                                    string ddd = a.Substring(98, 2);
                                    string bit11 = Chr((Convert.ToInt32(ccc, 16))) + Chr((Convert.ToInt32(ddd, 16)));

                                    string eee = a.Substring(100, 2);
                                    string fff = a.Substring(102, 2);
                                    string bit12 = Chr((Convert.ToInt32(eee, 16))) + Chr((Convert.ToInt32(fff, 16)));

                                    string hhh = a.Substring(104, 2);
                                    string jjj = a.Substring(106, 2);
                                    string bit13 = Chr((Convert.ToInt32(hhh, 16))) + Chr((Convert.ToInt32(jjj, 16)));

                                    string kkk = a.Substring(108, 2);
                                    string lll = a.Substring(110, 2);
                                    string bit14 = Chr((Convert.ToInt32(kkk, 16))) + Chr((Convert.ToInt32(lll, 16)));

                                    sSn = bit10 + bit11 + bit12 + bit13 + bit14;
                                    sSn30 = getSn1();

                                    // Datalimit is register 1. For 0x4048, bits 14, 6 and 3 are
                                    // set, giving NLine 1, OvV 1, OFde 1 and ZeroC 0.
                                    int NLine = Datalimit >> 14 & 0x01;
                                    int OFde = Datalimit >> 3 & 0x01;
                                    int ZeroC = Datalimit >> 2 & 0x01;
                                    int OvV = Datalimit >> 6 & 0x01;//过压降载
                                    // NLineEnable feeds both the write path's choice of voltage
                                    // set and EnumControls in the UI callback.
                                    NLineEnable = NLine; // N线机型谐波界面

                                    tor.OFDerat_EN = OFde.ToString();
                                    tor.OVDeratEn = OvV.ToString();
                                    tor.ZeroCurrEn = ZeroC.ToString();
                                    tor.StartDelayTime = StartDelayTime.ToString();
                                    tor.ReStartDelayTime = ReStartDelayTime.ToString();
                                    // maxOPP takes register 4 unsigned here. The UI callback
                                    // applies a sign later from mode code 4 or 5.
                                    tor.maxOPP = Firmware.ToString();
                                    tor.RSload = (Convert.ToDouble(RS) / 10).ToString("#0.0");
                                    tor.RatedPower = (Convert.ToDouble(RatedPower) / 10).ToString("#0.0");


                                    tor.OALrate = Convert.ToDouble(Boot).ToString("#0");
                                    // Register 5 is 10000 for a unity factor; otherwise 10000 is
                                    // subtracted and the result divided by 10000, so 19500 shows
                                    // as "0.95".
                                    if (Convert.ToDouble(OPPRatepower) == 10000)
                                        tor.PowerFactor = "1";
                                    else
                                        tor.PowerFactor = (Convert.ToDouble(OPPRatepower - 10000) / 10000).ToString("#0.00");
                                }
                            }
                        }
                    }
                    // sSn30 is tested even when the first block was skipped, so a serial number
                    // left from an earlier call can still replace sSn.
                    if(sSn30 != "" && sSn30 != null)
                    {
                        sSn = sSn30;
                    }
                    tor.SerialNumber = sSn;//序列号                    

                    // Second 45-register block, addresses 45 to 89, checked the same way as the
                    // first.
                    modbusSend(adds, 3, 45, (short)45);
                    Thread.Sleep(sleep);

                    DataTest = "";
                    DataTest = sRecvDataText();
                    if (DataTest != null)
                    {
                        if (DataTest.Length == 190)
                        {
                            string str4 = DataTest.Substring(0, 186);

                            byte[] buffer = CRCHelper.strToHexByte(str4);
                            string[] strArray = crcHL(buffer);
                            string str5 = DataTest.Substring(186, 4);
                            if (DataTest != null && str5.Trim().ToUpper() == (strArray[0] + strArray[1]).Trim().ToUpper())
                            {
                                string str6 = DataTest.Substring(2, 2);
                                if (((str6 != "86") && (str6 != "83")) && (str6 != "84"))
                                {
                                    a = DataTest.Remove(0, 6);
                                    int DataOVL = getInt16Data(7);
                                    int Ove = getInt16Data(8);
                                    int Fre = getInt16Data(9);
                                    int Ove1 = getInt16Data(10);
                                    int Fre1 = getInt16Data(11);
                                    int OVV = getInt16Data(12);
                                    int FRE = getInt16Data(13);

                                    int Ove2 = getInt16Data(14);

                                    int GridVoltLow = getInt16Data(19);
                                    int GridVoltHigh = getInt16Data(20);
                                    int FreqLow = getInt16Data(21);
                                    int FreqHigh = getInt16Data(22);

                                    int OVVV = getInt16Data(23);
                                    int OVV1 = getInt16Data(24);

                                    int OVT3 = getInt16Data(25);
                                    int OVV2 = getInt16Data(26);
                                    int OFT = getInt16Data(27);
                                    int OFT1 = getInt16Data(28);

                                    int OVT2 = getInt16Data(29);
                                    int OFT2 = getInt16Data(30);
                                    int OVACT = getInt16Data(35);

                                    // The first four characters of Data10 form the type and the
                                    // rest the mark. They are appended as "(type-mark)" after the
                                    // first block's text, and a null Data10 still gives "(-)".
                                    string Data10 = ConvertASciiString(6, 37);
                                    string type = "";
                                    string mark = "";
                                    if (Data10 != null)
                                    {
                                        for (int i = 0; i < Data10.Length; i++)
                                        {
                                            if (i < 4)
                                            {
                                                type += Data10[i];
                                            }
                                            else
                                                mark += Data10[i];
                                        }
                                    }
                                    type += "-";
                                    if (mark == null)
                                    {
                                        mark = "";
                                    }
                                    device += "(" + type + mark + ")";

                                    int PFen = getInt16Data(44);
                                    QUen = PFen;//功率因数

                                    // The read itself writes 1 to register 2, and writes mode 1 to
                                    // register 89 when that register reads 0. QUen keeps the 0 it
                                    // read, so the UI switch still takes the "0" case.
                                    setSingleDataTor("1", 2, 1, 500);
                                    if ((Convert.ToDouble(QUen) / 1).ToString("#0") == "0")
                                    {
                                        setSingleDataTor("1", 89, 1, 500);
                                    }

                                    // Trip times come back in 20 ms ticks and are shown in
                                    // milliseconds, so 8 becomes 160. First-level values use
                                    // default formatting; second-level ones use "#0".
                                    tor.OPVLowTimeLimit1 = (Convert.ToDouble(OVVV) * 20).ToString();
                                    tor.OPVHighTimeLimit1 = (Convert.ToDouble(OVV1) * 20).ToString();
                                    tor.OPFLowTimeLimit1 = (Convert.ToDouble(OFT) * 20).ToString();
                                    tor.OPFHighTimeLimit1 = (Convert.ToDouble(OFT1) * 20).ToString();
                                    tor.OPVLowTimeLimit2 = (Convert.ToDouble(OVT3) * 20).ToString("#0");
                                    tor.OPVHighTimeLimit2 = (Convert.ToDouble(OVV2) * 20).ToString("#0");
                                    tor.OPFLowTimeLimit2 = (Convert.ToDouble(OVT2) * 20).ToString("#0");
                                    tor.OPFHighTimeLimit2 = (Convert.ToDouble(OFT2) * 20).ToString("#0");

                                    tor.GridVoltLowC = (Convert.ToDouble(GridVoltLow) / 10).ToString("#0.0");
                                    tor.GridVoltHighC = (Convert.ToDouble(GridVoltHigh) / 10).ToString("#0.0");
                                    tor.FreqLowC = (Convert.ToDouble(FreqLow) / 100).ToString("#0.00");
                                    tor.FreqHighC = (Convert.ToDouble(FreqHigh) / 100).ToString("#0.00");
                                    tor.wV10MinAvgEE = (Convert.ToDouble(OVACT) / 10).ToString("#0.0");

                                    tor.GridVoltLow1 = (Convert.ToDouble(DataOVL) / 10).ToString("#0.0");
                                    tor.GridVoltHigh1 = (Convert.ToDouble(Ove) / 10).ToString("#0.0");
                                    // h1 is register 53 in volts. Both the end of this method and
                                    // the write path compare it with 400.
                                    h1 = double.Parse(tor.GridVoltHigh1);
                                    tor.FreqLow1 = (Convert.ToDouble(Fre) / 100).ToString("#0.00");
                                    tor.FreqHigh1 = (Convert.ToDouble(Ove1) / 100).ToString("#0.00");
                                    tor.GridVoltLow2 = (Convert.ToDouble(Fre1) / 10).ToString("#0.0");
                                    tor.GridVoltHigh2 = (Convert.ToDouble(OVV) / 10).ToString("#0.0");
                                    tor.FreqLow2 = (Convert.ToDouble(FRE) / 100).ToString("#0.00");
                                    tor.FreqHigh2 = (Convert.ToDouble(Ove2) / 100).ToString("#0.00");

                                    // FirmwareVersion is set only when this block passes. It
                                    // includes the first block's text only if that block passed
                                    // too.
                                    tor.FirmwareVersion = device;
                                }
                            }
                        }
                    }

                    // 120 registers from address 90: 240 data bytes plus 5 give 245 bytes, or 490
                    // hex characters, with the CRC over the first 486.
                    modbusSend(adds, 3, 90, 120);//上电升载斜率，有功降额点，无功降额点
                    Thread.Sleep(sleep);

                    DataTest = "";
                    DataTest = sRecvDataText();
                    if (DataTest != null)
                    {
                        if (DataTest.Length == 490)
                        {
                            string str5 = DataTest.Substring(0, 486);
                            byte[] buffer = CRCHelper.strToHexByte(str5);
                            string[] strArray = crcHL(buffer);
                            string str6 = DataTest.Substring(486, 4);
                            if (DataTest != null && str6.Trim().ToUpper() == (strArray[0] + strArray[1]).Trim().ToUpper())
                            {
                                string str7 = DataTest.Substring(2, 2);
                                if (((str7 != "86") && (str7 != "83")) && (str7 != "84"))
                                {
                                    a = DataTest.Remove(0, 6);

                                    int MaxPower = getInt16Data(1);
                                    int FHPoint = getInt16Data(2);
                                    int QVH_Low = getInt16Data(3);
                                    int QVH_high = getInt16Data(4);
                                    int QVL_high = getInt16Data(5);
                                    int QVL_Low = getInt16Data(6);
                                    int QVRPDelayTime = getInt16Data(17);

                                    int QPercentMax = getInt16Data(19);

                                    int RateP = getInt16Data(28);
                                    int RateQ = getInt16Data(30);
                                    int OexpL_EN = getInt16Data(32);
                                    int OexpLPR = getInt16Data(33);

                                    int OFDeratStopPoint = getInt16Data(53);

                                    int ActPDerateDelay = getInt16Data(58);
                                    int PUEXPRatio = getInt16Data(59);

                                    int RateDSPR = getInt16Data(65);

                                    int code_value = getInt16Data(71);

                                    int MinOPLS = getInt16Data(87);

                                    // Three-phase models take the zero-current static voltages
                                    // from registers 146 and 147 here. The single-phase group
                                    // reads them from 314 and 315 in the block at 310 instead.
                                    if (devi == "TL-X" || devi == "TL3-X" || devi == "MAX-1500V" || devi == "MAX")
                                    {
                                        int MinOVLS = getInt16Data(56);
                                        int MinUVLS = getInt16Data(57);
                                        tor.ZeroCurrStaticLowVolt = (Convert.ToDouble(MinOVLS) / 10).ToString("#0.0");
                                        tor.ZeroCurrStaticHighVolt = (Convert.ToDouble(MinUVLS) / 10).ToString("#0.0");
                                    }
                                    // VoltageLevel is the lowest three bits of byte 0 from
                                    // HelperConvert.ToBytes(RateQ). Only value 1 turns on the 380
                                    // V handling for three-phase models, here and in the write
                                    // path.
                                    byte[] chartobyte = HelperConvert.ToBytes(RateQ);
                                    int result = chartobyte[0] & 0x07;
                                    VoltageLevel = result; //记录显示不同的值机型120功能码
                                    byte[] Ratebyte = HelperConvert.ToBytes(RateP);
                                    // The safety code is byte 1 of RateP in hex with an S prefix;
                                    // code S38 alone is shown as Austria.
                                    int result1 = Ratebyte[1];

                                    if ("S" + result1.ToString("X") == "S38")
                                    {
                                        tor.SaftySet = "Austria";
                                    }
                                    else
                                    {
                                        tor.SaftySet = "S" + result1.ToString("X");
                                    }

                                    tor.OVDeratStartPoint = (Convert.ToDouble(PUEXPRatio) / 10).ToString("#0.0");
                                    tor.OVDeratEndPoint = (Convert.ToDouble(ActPDerateDelay) / 10).ToString("#0.0");

                                    tor.OFDeratEndPoint = (Convert.ToDouble(RateDSPR) / 100).ToString("#0.00");
                                    tor.OFDeratStartPoint = (Convert.ToDouble(MaxPower) / 100).ToString("#0.00");

                                    // A register of 100 shows as 2000 / 100 = 20, and the write
                                    // path sends 2000 / 20 = 100 back. A zero register gives an
                                    // infinite quotient.
                                    tor.FHratePoint = (2000 / (Convert.ToDouble(FHPoint)) / 1).ToString("#0");
                                    tor.OFDeratStopPoint = (Convert.ToDouble(OFDeratStopPoint) / 100).ToString("#0.00");
                                    tor.QVH_Low = (Convert.ToDouble(QVH_Low) / 10).ToString("#0.0");
                                    tor.QVH_high = (Convert.ToDouble(QVH_high) / 10).ToString("#0.0");
                                    tor.QVL_high = (Convert.ToDouble(QVL_high) / 10).ToString("#0.0");

                                    tor.QVL_Low = (Convert.ToDouble(QVL_Low) / 10).ToString("#0.0");
                                    tor.QVRPDelayTime = Convert.ToDouble(QVRPDelayTime).ToString();
                                    tor.QPercentMax = (Convert.ToDouble(QPercentMax) / 10).ToString("#0.0");
                                    tor.OexpL_EN = Convert.ToDouble(OexpL_EN).ToString("#0");
                                    tor.OexpLPR = (Convert.ToDouble(OexpLPR) / 10).ToString("#0.0");
                                    // ActPDerateDelay first takes the raw register 161 (entry 71).
                                    // It is divided by PUEXPRatio once the block at 310 is read,
                                    // so that block must stay after this one.
                                    tor.ActPDerateDelay = Convert.ToDouble(code_value).ToString("#0");
                                }
                            }
                        }
                    }

                    // The ratios read in this block, PUEXPRatio at 357 and QUEXPRatio at 358,
                    // complete the two delays taken raw from the previous block.
                    modbusSend(adds, 3, 310, 120);//单相3PH;
                    Thread.Sleep(sleep);

                    DataTest = "";
                    DataTest = sRecvDataText();
                    if (DataTest != null)
                    {
                        if (DataTest.Length == 490)
                        {
                            string str4 = DataTest.Substring(0, 486);
                            byte[] buffer = CRCHelper.strToHexByte(str4);
                            string[] strArray = crcHL(buffer);
                            string str5 = DataTest.Substring(486, 4);
                            if (DataTest != null && str5.Trim().ToUpper() == (strArray[0] + strArray[1]).Trim().ToUpper())
                            {
                                string str6 = DataTest.Substring(2, 2);
                                if (((str6 != "86") && (str6 != "83")) && (str6 != "84"))
                                {
                                    a = DataTest.Remove(0, 6);
                                    if (devi == "SPA" || devi == "SPH3~6K" || devi == "SPH4~10K")
                                    {
                                        int MinOVLS = getInt16Data(4);
                                        int MinUVLS = getInt16Data(5);
                                        tor.ZeroCurrStaticLowVolt = (Convert.ToDouble(MinOVLS) / 10).ToString("#0.0");
                                        tor.ZeroCurrStaticHighVolt = (Convert.ToDouble(MinUVLS) / 10).ToString("#0.0");
                                    }

                                    int MaximumOutput = getInt16Data(40);
                                    int RatedOutputFrequency = getInt16Data(41);
                                    int WithdrawalMode = getInt16Data(42);
                                    int PUEXPRatio = getInt16Data(47);
                                    int QUEXPRatio = getInt16Data(48);

                                    int OexpLPR = getInt16Data(60);

                                    tor.LowCurrStaticVolt = (Convert.ToDouble(OexpLPR) / 10).ToString("#0.0");
                                    tor.GridVoltLowC1 = (Convert.ToDouble(MaximumOutput) / 10).ToString("#0.0");
                                    tor.GridVoltHighC1 = (Convert.ToDouble(RatedOutputFrequency) / 10).ToString("#0.0");
                                    tor.FreqLowC1 = (Convert.ToDouble(WithdrawalMode) / 100).ToString("#0.00");
                                    tor.PUEXPRatio = (Convert.ToDouble(PUEXPRatio) / 10).ToString("#0.0");
                                    tor.QUEXPRatio = (Convert.ToDouble(QUEXPRatio) / 10).ToString("#0.0");

                                    // When a ratio is zero or does not parse, ReadDelayTime
                                    // returns null and the raw register stays. If this block is
                                    // skipped, both delays stay raw as well.
                                    tor.ActPDerateDelay = ReadDelayTime(tor.PUEXPRatio, tor.ActPDerateDelay) ?? tor.ActPDerateDelay;
                                    tor.QVRPDelayTime = ReadDelayTime(tor.QUEXPRatio, tor.QVRPDelayTime) ?? tor.QVRPDelayTime;
                                }
                            }
                        }
                    }

                    // This block supplies only register 551, OVEndPowerRate, in tenths.
                    modbusSend(adds, 3, 550, 120);
                    Thread.Sleep(sleep);

                    DataTest = "";
                    DataTest = sRecvDataText();
                    if (DataTest != null)
                    {
                        if (DataTest.Length == 490)
                        {
                            string str4 = DataTest.Substring(0, 486);
                            byte[] buffer = CRCHelper.strToHexByte(str4);
                            string[] strArray = crcHL(buffer);
                            string str5 = DataTest.Substring(486, 4);
                            if (DataTest != null && str5.Trim().ToUpper() == (strArray[0] + strArray[1]).Trim().ToUpper())
                            {
                                string str6 = DataTest.Substring(2, 2);
                                if (((str6 != "86") && (str6 != "83")) && (str6 != "84"))
                                {
                                    a = DataTest.Remove(0, 6);
                                    int QVL_Low = getInt16Data(1);
                                    tor.OVEndPowerRate = (Convert.ToDouble(QVL_Low) / 10).ToString("#0.0");
                                }
                            }
                        }
                    }

                    #region 赞头输出
                    //机型不同所写入的地址不同，增加机型时，Modbus地址需确认
                    modbusSend(adds, 3, 608, (short)45);//赞头输出值
                    Thread.Sleep(sleep);

                    DataTest = "";
                    DataTest = sRecvDataText();
                    if (DataTest != null)
                    {
                        if (DataTest.Length == 190)
                        {
                            string str4 = DataTest.Substring(0, 186);
                            byte[] buffer = CRCHelper.strToHexByte(str4);
                            string[] strArray = crcHL(buffer);
                            string str5 = DataTest.Substring(186, 4);
                            if (DataTest != null && str5.Trim().ToUpper() == (strArray[0] + strArray[1]).Trim().ToUpper())
                            {
                                string str6 = DataTest.Substring(2, 2);
                                if (((str6 != "86") && (str6 != "83")) && (str6 != "84"))
                                {
                                    a = DataTest.Remove(0, 6);
                                    int MinOVLS = getInt16Data(4);
                                    int MinUVLS = getInt16Data(5);
                                    // V10Min is register 634 in 20 ms ticks, shown in seconds: 150
                                    // gives 150 / 1000 × 20 = 3.000.
                                    int V10Min = getInt16Data(26);

                                    tor.wV10MinAvgEETime = ((Convert.ToDouble(V10Min) / 1000) * 20).ToString("#0.000");
                                    // Address records the Modbus station number and the port name,
                                    // joined by a slash.
                                    tor.Address = adds + "/" + portName;
                                }
                            }
                        }
                    }
                    #endregion


                    //机型不同，需手动输入机型序列号，获取自定义宏函数
                    if (devi == "SPA" || devi == "SPH3~6K" || devi == "SPH4~10K")
                    {
                        //TLX 单相三向设置“Oexp.L”与机器供电电网电压相同
                        if (h1 > 400 && NLineEnable == 0)
                        {
                            // Runs under the same model and voltage conditions that make the write
                            // path use setVolt, after h1, NLineEnable and VoltageLevel have all
                            // been read. A skipped block leaves the previous call's values in
                            // those fields.
                            ChangeElectricValue();
                        }
                    }
                    else if (devi == "TL-X" || devi == "TL3-X" || devi == "MAX-1500V" || devi == "MAX")
                    {
                        //TL-XH 三相三向设置“Oexp.L”与机器供电电网电压相同 
                        if (h1 > 400 && NLineEnable == 0 && VoltageLevel == 1)
                        {
                            ChangeElectricValue();
                        }
                    }

                    //修改状态
                    if (IsHandleCreated)
                    {
                        // Control updates are queued to the UI thread, and bread is set only when
                        // they finish.
                        BeginInvoke(new Action(() =>
                        {
                            if (tor.OexpL_EN == "Enable")
                            {
                                pl_DynamicExportLimitation.Visible = true;
                            }
                            else
                                pl_DynamicExportLimitation.Visible = false;

                            // Clearing the selection first means a mode code outside the listed
                            // cases leaves the combo box empty.
                            CbReativePowerMode.SelectedIndex = -1;

                            //使能不同的控件
                            EnumControls(pl_TorTest, NLineEnable);

                            // QUen is the mode register 89. The switch maps code 1 to index 0, 2
                            // to 1, 6 to 2, 4 or 5 to 3, and 0 to 0, the inverse of the write
                            // path. Only code 6 sets QV_En to 1.
                            string val = (Convert.ToDouble(QUen) / 1).ToString("#0");

                            switch (val)
                            {
                                case "1":
                                    tor.QV_En = "0";
                                    CbReativePowerMode.SelectedIndex = 0;
                                    break;
                                case "2":
                                    tor.QV_En = "0";
                                    CbReativePowerMode.SelectedIndex = 1;
                                    break;
                                case "6":
                                    tor.QV_En = "1";
                                    CbReativePowerMode.SelectedIndex = 2;
                                    break;
                                case "4"://基准固定正
                                case "5"://基准固定负
                                    tor.QV_En = "0";
                                    CbReativePowerMode.SelectedIndex = 3;
                                    if (val == "5")//统一返回数值，负数
                                    {
                                        double test;
                                        // Index 3 shows register 4's magnitude with the code's
                                        // sign: a register of 30 gives -30 for code 5 and 30 for
                                        // code 4. The write path splits this back into Math.Abs
                                        // and the code.
                                        if (double.TryParse(tor.maxOPP, out test))
                                        {
                                            tor.maxOPP = "-" + Math.Abs(test);
                                        }
                                    }
                                    else if (val == "4")//统一返回数值，正数
                                    {
                                        double test;
                                        if (double.TryParse(tor.maxOPP, out test))
                                        {
                                            tor.maxOPP = Math.Abs(test) + "";
                                        }
                                    }

                                    break;
                                case "0":
                                    tor.QV_En = "0";
                                    // Code 0 also resets ReativePowerIndex and selects index 0,
                                    // matching the mode 1 that the read path wrote to register 89
                                    // above.
                                    ReativePowerIndex = 0;
                                    CbReativePowerMode.SelectedIndex = 0;
                                    break;

                            }

                            bread = true;
                        }));
                    }

                    if (Tor.Default != null)
                    {
                        // HelperWin.UpdateUI is handed Tor.Default and a setter for its DataModel,
                        // and is skipped when Tor.Default is null.
                        HelperWin.UpdateUI(this, o => { Tor.Default.DataModel = o; }, Tor.Default);
                    }

                    if (serialPort1.IsOpen)
                    {
                        // The port is closed here on success. The catch below only logs and leaves
                        // the port as it is.
                        serialPort1.Close();
                    }

                    execResult = true;
                    return execResult;
                }
                else
                {
                    execResult = false;
                    return execResult;
                }
            }
            catch (Exception e)
            {
                // Any parse or substring error stops the remaining blocks. It is logged and false
                // is returned, with no message to the user.
                DuiHelperLog.WriteErrorLog(e, LogType.LocalLog);
                return false;
            }
        }

        #endregion
        #endregion
    }
}
