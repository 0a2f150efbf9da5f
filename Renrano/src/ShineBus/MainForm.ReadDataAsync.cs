/*
 * Sends a Modbus read request for 45 registers over the serial link, polls the receive text every
 * 5 ms until a 190-character hex reply has built up or a poll limit is reached, then checks its
 * CRC and skips replies whose function code is 0x83, 0x84 or 0x86. ReadDataAsync spreads one
 * accepted reply, chosen by start address, over many shared form fields (power strings,
 * dictionaries, lists and label text) and returns the 45 register values. GetPackDataAsync and
 * GetPackDataAsync1 append the raw register text to accumulator strings chosen by function code
 * and address range. ReadDataAsync1 only refreshes listDataFlowTL3. Each method writes the
 * stripped payload into the shared field a and stops when ctsReadDeviceInformation is cancelled.
 */
using Renrano.Component;
using Renrano.Core.Interface;
using Renrano.Shinebus.Helper;
using Renrano.SQLite;
using ScottPlot;
using ScottPlot.Plottables;
using ShineBus;
using ShineBus.Common;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using ShineBus.UI;
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Media;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using static Renrano.Shinebus.Helper.ShinebusHelperMainUI;

namespace ShineBus;

public partial class MainForm : Form,IApplication
{
    /// <summary>
    /// 电脑波特率
    /// </summary>
    public enum baudratenum
    {
        baudratenum_9600,
        baudratenum_38400,
        baudratenum_115200
    }


        /// <summary>
        /// Reads 45 registers starting at addr with function code code and returns them as 45
        /// values from getUInt16Data. The list stays empty when no full reply arrived within 200
        /// polls or the CRC did not match. Cancellation exceptions are not caught here and reach
        /// the caller.
        /// </summary>
        private async Task<List<int>> ReadDataAsync(byte code, ushort addr, string addDevice)
        {
            List<int> lst = new List<int>();
            string message = "";
            string messageHex = "";
            string CRCStr = "";               
            byte[] buffer;
            string[] CRC;
            string strOut;
            string answercode = "";
            string deviceAdd = CommonHelper.DeviceAdd;
            // Any value other than "9" replaces the default address from CommonHelper.DeviceAdd.
            if (addDevice != "9") { deviceAdd = addDevice; }
            // The reply lengths tested below depend on this count of 45: 6 header characters, plus
            // 45 × 4 data characters, plus 4 CRC characters, make 190.
            modbusSend(deviceAdd, code, addr, 45);
            string strTemp = "";
            int num2 = 0;
            // The loop polls at most 200 times with a 5 ms wait each, so a silent device costs at
            // least about one second. A cancelled token throws from either
            // ThrowIfCancellationRequested or Task.Delay.
            while (true)
            {
                ctsReadDeviceInformation?.Token.ThrowIfCancellationRequested();
                strTemp = sRecvDataText();
                await Task.Delay(5, ctsReadDeviceInformation?.Token ?? System.Threading.CancellationToken.None);
                num2++;
                if (strTemp != null)
                {
                    // Reply chunks are concatenated, and the loop stops as soon as a whole
                    // 190-character frame is present.
                    message += strTemp;
                    if (message.Trim().Length == 190)
                    {
                        break;
                    }
                }
                if (num2 == 200)
                {
                    break;
                }
            }
            if (message != null && message.Length == 190)
            {
                // The first 186 characters (93 bytes: address, function code, byte count and 90
                // data bytes) are the CRC input. The last 4 characters are the received CRC, which
                // is compared case-insensitively with the two parts returned by crcHL.
                messageHex = message.Substring(0, 186);
                CRCStr = message.Substring(186, 4);
                buffer = CRCHelper.strToHexByte(messageHex);
                CRC = crcHL(buffer);
                if (message != null && CRCStr.Trim().ToUpper() == (CRC[0] + CRC[1]).Trim().ToUpper())
                {
                    // Characters 2–3 hold the function code. In Modbus, 0x83, 0x84 and 0x86 are
                    // exception replies (the function code with its high bit set), so no register
                    // data is decoded from them.
                    answercode = message.Substring(2, 2);
                    if (answercode != "86" && answercode != "83" && answercode != "84")
                    {
                        // Removing the 6 header characters leaves 184 characters: 180 of register
                        // data, then the 4 CRC characters. Because a is a form field, later
                        // readers see the most recent payload.
                        a = message.Remove(0, 6);
                        if (addr == 192 && _UCCodeDifferent != null)
                        {
                            strOut = a;
                            List<int> list = new List<int>();
                            for (int i = 0; i < 45; i++)
                            {
                                list.Add(getUInt16Data(byte.Parse(i.ToString()), strOut));
                            }
                            // Only the first of the 45 decoded values is passed on, and this
                            // happens only while _UCCodeDifferent is set.
                            IsEraserData = DuiHelperModbusProtocol.ReadValue(1, 1, (ushort)list[0]);
                        }
                        if (addr == 2000)
                        {
                            List<int> list3 = new List<int>();
                            string aset = a;
                            int num3 = 0;
                            while (num3 < 5)
                            {
                                list3.Add(getInt16Data(byte.Parse(num3.ToString()), aset));
                                num3++;
                            }
                            // Registers 1 and 2 form one 32-bit value in tenths. Masking the low
                            // word turns a negative signed read back into its unsigned value. For
                            // example, high 1 and low -31072 give 65536 + 34464 = 100000, shown as
                            // "10000.0".
                            sPpv = (Convert.ToDouble((list3[1] * 256 * 256) + (list3[2] & 0xFFFF)) / 10.0).ToString("#0.0");

                        }
                        if (addr == 1000)
                        {
                            List<int> list4 = new List<int>();
                            string aset = a;
                            int num3 = 0;
                            while (num3 < 10)
                            {
                                list4.Add(getInt16Data(byte.Parse(num3.ToString()), aset));
                                num3++;
                            }
                            sStatus = list4[0].ToString();
                        }
                        if (addr == 905)
                        {
                            List<int> list5 = new List<int>();
                            string strOut2 = a;
                            int num3 = 0;
                            while (num3 < 45)
                            {
                                list5.Add(getInt16Data(byte.Parse(num3.ToString()), strOut2));
                                num3++;
                            }
                            // The closure captures list5, so the labels get these values whenever
                            // HelperWin.UpdateUI runs it. Registers 11 and 12 are divided by 10,
                            // while 13–15 are shown unscaled with one decimal place.
                            HelperWin.UpdateUI(this, () =>
                            {
                                labelBMSpackVol1.Text = ((double)list5[11] / 10.0).ToString("0.0");
                                labelBMSpackCur1.Text = ((double)list5[12] / 10.0).ToString("0.0");
                                labelBMSpackSoc1.Text = ((double)list5[13]).ToString("0.0");
                                labelBMSpackDsoc1.Text = ((double)list5[14]).ToString("0.0");
                                labelBMSpackSoh1.Text = ((double)list5[15]).ToString("0.0");
                            });
                        }
                        if (addr == 919)
                        {
                            List<int> list6 = new List<int>();
                            string strOut3 = a;
                            int num3 = 0;
                            while (num3 < 45)
                            {
                                list6.Add(getInt16Data(byte.Parse(num3.ToString()), strOut3));
                                num3++;
                            }
                            HelperWin.UpdateUI(this, () =>
                            {
                                // Registers 17 to 22 are used out of order. Registers 17, 18 and
                                // 21 are divided by 10, and the rest are shown unscaled.
                                labelBMSat1.Text = ((double)list6[21] / 10.0).ToString("0.0");
                                labelBMSan1.Text = ((double)list6[22]).ToString("0.0");
                                labelBMSdcvol1.Text = ((double)list6[17] / 10.0).ToString("0.0");
                                labelBMSdccur1.Text = ((double)list6[18] / 10.0).ToString("0.0");
                                labelBMSdcsoc1.Text = ((double)list6[19]).ToString("0.0");
                                labelBMSdcsoh1.Text = ((double)list6[20]).ToString("0.0");
                            });
                        }
                        if (addr == 875)
                        {
                            List<int> list2 = new List<int>();
                            string aset = a;
                            int num3 = 0;
                            while (num3 < 10)
                            {
                                list2.Add(getInt16Data(byte.Parse(num3.ToString()), aset));
                                num3++;
                            }
                            string strTemp2 = "";
                            num3 = 0;
                            while (num3 < 4)
                            {
                                // Each of the first four registers yields two characters, high
                                // byte first, so ATSversion is an 8-character string built from
                                // character codes.
                                strTemp2 = strTemp2 + HelperConvert.Chr(int.Parse(DuiHelperModbusProtocol.IntToHighBit8(1.0, list2[num3]))) + HelperConvert.Chr(int.Parse(DuiHelperModbusProtocol.IntToLowBit8(1.0, list2[num3])));
                                num3++;
                            }
                            ATSversion = strTemp2;
                        }
                        if (addr == 3)
                        {
                            List<int> list4 = new List<int>();
                            string aset = a;
                            int num3 = 0;
                            while (num3 < 10)
                            {
                                list4.Add(getInt16Data(byte.Parse(num3.ToString()), aset));
                                num3++;
                            }
                            // Uses the same 32-bit tenths combination as address 2000, here from
                            // registers 2 and 3, and stores it in the first slot of sPpvs.
                            sPpvs[0] = (Convert.ToDouble(list4[2] * 256 * 256 + (list4[3] & 0xFFFF)) / 10.0).ToString("#0.0");
                        }

                        // Subscribers to ResolveData receive every accepted payload before the
                        // address-specific handling below.
                        ShinebusHelperMainUI.ResolveData?.Invoke(code, addr, a);
                        if (addr == 8000 || addr == 1242 || addr == 8079 || addr == 3178 || addr == 59 || addr == 91)
                        {
                            if (addr == 1242)
                            {
                                countMulti = getInt16Data(0);
                            }
                            List<int> list7 = new List<int>();
                            // Get45Data decodes the payload a; list7 then feeds lstSpv and the
                            // 8079 power values.
                            list7 = Get45Data(a);

                            if (addr == 8000)
                            {
                                lstSpv.Clear();
                                // lstSpv is cleared first so it holds only the values of the
                                // latest 8000 read.
                                lstSpv.AddRange(list7);
                            }
                            // electicModel receives the raw payload for all six addresses in this
                            // group.
                            electicModel.ToResolve(addr, a);
                            if (addr == 8079)
                            {
                                // Registers 0–1 and 12–13 are each combined as high × 65536 + low
                                // and divided by 10.
                                sPloadR = (Convert.ToDouble(list7[0] * 256 * 256 + list7[1]) / 10.0).ToString("#0.0");
                                sPchr = (Convert.ToDouble(list7[12] * 256 * 256 + list7[13]) / 10.0).ToString("#0.0");

                                // PinBT and PoutBT are 32-bit values from registers 2–3 and 4–5.
                                // sPfromgrid and sPtogrid show them in tenths.
                                int PinBT = Convert.ToInt32(list7[2] * 256 * 256 + list7[3]);
                                int PoutBT = Convert.ToInt32(list7[4] * 256 * 256 + list7[5]);
                                sPreverse = ((PinBT - PoutBT) / 10).ToString("#0.0");

                                sPfromgrid = (Convert.ToDouble(PinBT) / 10.0).ToString("#0.0");
                                sPtogrid = (Convert.ToDouble(PoutBT) / 10.0).ToString("#0.0");
                                // A non-zero import reading is used as the grid value. "0", "0.0"
                                // and the decimal-comma form "0,0" all count as zero; in that case
                                // the export value is shown negated. For example, PinBT 0 and
                                // PoutBT 1500 give sPgrid "-150.0".
                                if (sPfromgrid != null && sPfromgrid != "" && sPfromgrid != "0" && sPfromgrid != "0.0" && sPfromgrid != "0,0")
                                {
                                    sPgrid = sPfromgrid;
                                }
                                else
                                {
                                    sPgrid = "-" + sPtogrid;
                                }
                            }
                            list7 = null;
                        }
                        if (addr == 8034 || addr == 8093 || addr == 53)
                        {
                            // lstSTS is rebuilt on each 8034 read so it holds exactly the 45
                            // values of the latest reply.
                            if (addr == 8034) { lstSTS.Clear(); }
                            // For 8034 and 8093, every register is read with ReUInt16Data and
                            // stored. Address 53 gets the same storage in the else branch.
                            for (int i = 0; i < 45; i++)
                            {
                                if (addr == 8034 || addr == 8093)
                                {
                                    uint num33 = ReUInt16Data(byte.Parse(i.ToString()), a);
                                    // Registers 9 and 10 of the 8093 block (absolute addresses
                                    // 8102 and 8103) are combined into sPGEN as a signed
                                    // two-register value scaled by 10. The full 45-value decode is
                                    // repeated only for this index.
                                    if (i == 9 && addr == 8093)
                                    {
                                        List<int> list7 = new List<int>();
                                        string aset = a;
                                        int num3 = 0;
                                        while (num3 < 45)
                                        {
                                            list7.Add(getInt16Data(byte.Parse(num3.ToString()), aset));
                                            num3++;
                                        }
                                        string twoRegisterValueSigned = DuiHelperModbusProtocol.GetTwoRegisterValueSigned(10.0, (ushort)list7[i], (ushort)list7[(i + 1)]);
                                        sPGEN = twoRegisterValueSigned;
                                        list7 = null;
                                    }
                                    // dicElectriData is keyed by absolute register address; for
                                    // example, index 3 of an 8034 read is stored under 8037.
                                    // Existing keys are overwritten.
                                    if (!dicElectriData.ContainsKey(addr + i)) dicElectriData.Add(addr + i, num33);
                                    else dicElectriData[addr + i] = num33;
                                    if (addr == 8034) { lstSTS.Add((int)num33); }
                                }
                                else if (addr == 53)
                                {
                                    uint temp = ReUInt16Data(byte.Parse(i.ToString()), a);
                                    if (!dicElectriData.ContainsKey(addr + i)) dicElectriData.Add(addr + i, temp);
                                    else dicElectriData[addr + i] = temp;
                                }
                            }
                        }
                    }
                    // This block and those after it are outside the answer-code test, so they run
                    // for every reply whose CRC matches and read the field a.
                    if (addr == 1044 || addr == 1141 || addr == 53)
                    {
                        if (addr == 53 || addr == 1044)
                        {
                            List<int> list9 = new List<int>();
                            string aset = a;
                            int num3 = 0;
                            while (num3 < 45)
                            {
                                list9.Add(getInt16Data(byte.Parse(num3.ToString()), aset));
                                num3++;
                            }
                            if (addr == 53)
                            {
                                // Registers 6–7 and 8–9 each give a 32-bit value in tenths.
                                sEdaypv1 = (Convert.ToDouble((list9[6] * 256 * 256) + (list9[7] & 0xFFFF)) / 10.0).ToString("#0.0");
                                sEpv1 = (Convert.ToDouble((list9[8] * 256 * 256) + (list9[9] & 0xFFFF)) / 10.0).ToString("#0.0");
                            }
                            else if (addr == 1044)
                            {
                                // Register 25 is a single value in tenths, while registers 26–27
                                // form a 32-bit value.
                                sIoffR = (Convert.ToDouble(list9[25]) / 10.0).ToString("#0.0");
                                sPoffR = (Convert.ToDouble(list9[26] * 256 * 256 + (list9[27] & 0xFFFF)) / 10.0).ToString("#0.0");
                            }
                        }
                    }
                    if (addr == 3084 || addr == 1 || addr == 3178 || addr == 3325 || addr == 3041)
                    {
                        string aset = a;
                        int num3 = 0;
                        while (num3 < 45)
                        {
                            // Values are stored under absolute addresses addr + num3, so reads
                            // from different start addresses share one dictionary. Where ranges
                            // overlap, the later read wins; for example, 3041 and 3084 both cover
                            // 3084–3085.
                            if (!listDataFlowTL3.ContainsKey(addr + num3)) listDataFlowTL3.Add(addr + num3, getUInt16Data(byte.Parse(num3.ToString()), aset));
                            else listDataFlowTL3[addr + num3] = getUInt16Data(byte.Parse(num3.ToString()), aset);
                            num3++;
                        }
                    }
                    if (addr == 232)
                    {
                        string strTemp3 = a;
                        List<int> listtemp = new List<int>();
                        for (int i = 0; i < 45; i++)
                        {
                            listtemp.Add(getUInt16Data(byte.Parse(i.ToString()), strTemp3));
                        }
                        HelperWin.UpdateUI(this, () =>
                        {
                            // Keys 232, 235, 239, 673, 679 and 1067 must already be in
                            // listDataFlowTL3, otherwise the indexer throws KeyNotFoundException
                            // when the delegate runs. The last two arguments come from registers 0
                            // and 1 of this reply.
                            emsUi1.UpdateUI(listDataFlowTL3[232], listDataFlowTL3[235], listDataFlowTL3[239], listDataFlowTL3[673], listDataFlowTL3[679], listDataFlowTL3[1067], listtemp[0], listtemp[1]);
                        });
                    }
                    string strOut14 = a;
                    // The returned list is filled only here, after the CRC check, so callers get
                    // either 45 values or none.
                    for (int i = 0; i < 45; i++)
                    {
                        lst.Add(getUInt16Data(byte.Parse(i.ToString()), strOut14));
                    }
                }
            }
            return lst;
        }

        /// <summary>
        /// Reads 45 registers from CommonHelper.DeviceAdd and appends the 180 data characters to
        /// one of several accumulator strings. It does nothing when serialPort1 is closed, and it
        /// waits up to WaitTime polls rather than a fixed 200.
        /// </summary>
        private async Task GetPackDataAsync(byte code, short addr)
        {
            ctsReadDeviceInformation?.Token.ThrowIfCancellationRequested();
            if (serialPort1.IsOpen)
            {
                string message = "";
                string messageHex = "";
                string CRCStr = "";
                byte[] buffer;
                string[] CRC;
                string answercode = "";
                string deviceAdd = CommonHelper.DeviceAdd;
                modbusSend(deviceAdd, code, addr, 45);
                string strTemp = "";
                int num2 = 0;
                while (true)
                {
                    ctsReadDeviceInformation?.Token.ThrowIfCancellationRequested();
                    strTemp = sRecvDataText();
                    await Task.Delay(5, ctsReadDeviceInformation?.Token ?? System.Threading.CancellationToken.None);
                    num2++;
                    if (strTemp != null)
                    {
                        message += strTemp;
                        if (message.Trim().Length == 190)
                        {
                            break;
                        }
                    }
                    if (num2 == WaitTime)
                    {
                        break;
                    }
                }
                // A reply that arrived short, or not at all within WaitTime polls, leaves every
                // accumulator unchanged.
                if (message != null && message.Length == 190)
                {
                    messageHex = message.Substring(0, 186);
                    CRCStr = message.Substring(186, 4);
                    buffer = CRCHelper.strToHexByte(messageHex);
                    CRC = crcHL(buffer);
                    if (message != null && CRCStr.Trim().ToUpper() == (CRC[0] + CRC[1]).Trim().ToUpper())
                    {
                        answercode = message.Substring(2, 2);
                        if (answercode != "86" && answercode != "83" && answercode != "84")
                        {
                            a = message.Remove(0, 6);

                            if (addr == 8000)
                            {
                                lstSpv.Clear();
                                string strOut8000 = a;
                                // lstSpv is refilled with 45 values so it reflects only the latest
                                // 8000 read.
                                for (int i = 0; i < 45; i++)
                                {
                                    lstSpv.Add(getInt16Data(byte.Parse(i.ToString()), strOut8000));
                                }
                            }

                            // Address 355 only sets the two version values, from registers 0 and
                            // 4, and returns without appending anything.
                            if (addr == 355)
                            {
                                string strOut33 = a;
                                dspSoftDebugVersionValue = getInt16Data(byte.Parse(0.ToString()), strOut33);
                                M3DebugSoftDebugVersionValue = getInt16Data(byte.Parse(4.ToString()), strOut33);
                                return;
                            }
                            else {
                                // The function code is tested first, so every code 3 read goes to
                                // sDhold whatever its address. Otherwise the address picks the
                                // string, and a boundary address falls into the first matching
                                // range: 3000 goes to sDinputIII, 2000 to sDinputII and 1000 to
                                // sDinputI. Input reads above 4000, such as 8000, are not
                                // appended.
                                if (code == 3)
                                {
                                    // Substring(0, 180) drops the trailing 4 CRC characters, so
                                    // successive blocks join as plain register text.
                                    sDhold += a.Substring(0, 180);
                                }
                                else if (addr >= 3000 && addr <= 4000)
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
        }

        /// <summary>
        /// Uses the same request, wait and accumulation as GetPackDataAsync, but sends without
        /// first checking that serialPort1 is open.
        /// </summary>
        private async Task GetPackDataAsync1(byte code, short addr)
        {
            ctsReadDeviceInformation?.Token.ThrowIfCancellationRequested();
            string message = "";
            string messageHex = "";
            string CRCStr = "";
            byte[] buffer;
            string[] CRC;
            string answercode = "";
            string deviceAdd = CommonHelper.DeviceAdd;
            modbusSend(deviceAdd, code, addr, 45);
            string strTemp = "";
            int num2 = 0;
            while (true)
            {
                ctsReadDeviceInformation?.Token.ThrowIfCancellationRequested();
                strTemp = sRecvDataText();
                await Task.Delay(5, ctsReadDeviceInformation?.Token ?? System.Threading.CancellationToken.None);
                num2++;
                if (strTemp != null)
                {
                    message += strTemp;
                    if (message.Trim().Length == 190)
                    {
                        break;
                    }
                }
                if (num2 == WaitTime)
                {
                    break;
                }
            }
            if (message != null && message.Length == 190)
            {
                messageHex = message.Substring(0, 186);
                CRCStr = message.Substring(186, 4);
                buffer = CRCHelper.strToHexByte(messageHex);
                CRC = crcHL(buffer);
                if (message != null && CRCStr.Trim().ToUpper() == (CRC[0] + CRC[1]).Trim().ToUpper())
                {
                    answercode = message.Substring(2, 2);
                    if (answercode != "86" && answercode != "83" && answercode != "84")
                    {
                        a = message.Remove(0, 6);

                        if (addr == 8000)
                        {
                            lstSpv.Clear();
                            string strOut8000 = a;
                            for (int i = 0; i < 45; i++)
                            {
                                lstSpv.Add(getInt16Data(byte.Parse(i.ToString()), strOut8000));
                            }
                        }

                        if (addr == 355)
                        {
                            string strOut33 = a;
                            dspSoftDebugVersionValue = getInt16Data(byte.Parse(0.ToString()), strOut33);
                            M3DebugSoftDebugVersionValue = getInt16Data(byte.Parse(4.ToString()), strOut33);
                            return;
                        }
                        else {
                            if (code == 3)
                            {
                                sDhold += a.Substring(0, 180);
                            }
                            else if (addr >= 3000 && addr <= 4000)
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

        //专门显示主界面数据val用
        public async Task<List<int>> ReadDataAsync1(byte code, ushort addr, string addDevice)
        {
            // Refreshes listDataFlowTL3 only, for start addresses 3084, 1, 3178, 3325 and 3041.
            // Callers get the decoded values through that dictionary rather than through the
            // returned list.
            List<int> lst = new List<int>();
            // The empty catch below absorbs every exception, including cancellation, so this
            // method never passes OperationCanceledException to its callers.
            try
            {
                ctsReadDeviceInformation?.Token.ThrowIfCancellationRequested();
                // A closed port returns an empty list without sending anything.
                if (serialPort1.IsOpen==false)
                {
                    return new List<int>();
                }

                string message = "";
                string messageHex = "";
                string CRCStr = "";
                byte[] buffer;
                string[] CRC;
                string answercode = "";
                //发送数据
                string deviceAdd = CommonHelper.DeviceAdd;
                if (addDevice != "9") { deviceAdd = addDevice; }
                modbusSend(deviceAdd, code, addr, 45);
                string strTemp = "";
                //接收数据
                int num2 = 0;
                while (true)
                {
                    ctsReadDeviceInformation?.Token.ThrowIfCancellationRequested();
                    // Unlike ReadDataAsync, the 5 ms wait comes before each read of the receive
                    // text.
                    await Task.Delay(5, ctsReadDeviceInformation?.Token ?? System.Threading.CancellationToken.None);
                    strTemp = sRecvDataText();
                    num2++;
                    if (strTemp != null)
                    {
                        message += strTemp;
                        if (message.Trim().Length == 190)
                        {
                            break;
                        }
                    }
                    if (num2 == WaitTime)
                    {
                        break;
                    }
                }

                if (message != null && message.Length == 190)
                {
                    messageHex = message.Substring(0, 186);
                    CRCStr = message.Substring(186, 4);
                    buffer = CRCHelper.strToHexByte(messageHex);
                    CRC = crcHL(buffer);
                    if (message != null && CRCStr.Trim().ToUpper() == (CRC[0] + CRC[1]).Trim().ToUpper())
                    {
                        answercode = message.Substring(2, 2);
                        if (answercode != "86" && answercode != "83" && answercode != "84")
                        {

                            a = message.Remove(0, 6);

                            // Uses the same absolute-address storage as ReadDataAsync, but only
                            // for replies that also pass the answer-code test.
                            if (addr == 3084 || addr == 1 || addr == 3178 || addr == 3325 || addr == 3041)
                            {
                                string aset = a;
                                int num3 = 0;
                                while (num3 < 45)
                                {
                                    if (!listDataFlowTL3.ContainsKey(addr + num3)) listDataFlowTL3.Add(addr + num3, getUInt16Data(byte.Parse(num3.ToString()), aset));
                                    else listDataFlowTL3[addr + num3] = getUInt16Data(byte.Parse(num3.ToString()), aset);
                                    num3++;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }
            return lst;
        }
}
