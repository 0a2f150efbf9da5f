/*
 * Writes a serial number and then a model code to one or more devices over the serial port, and
 * checks each value by its reply or by reading it back. productSet handles the general device
 * families, chosen by CommonHelper.DeviceNow. productBdcSet handles BDC units, where iDevice picks
 * the slave address and registers. Both build an address list, either from the ticked multi-unit
 * entries or from the single current address, and work through it in order. Every attempt is a
 * send, a blocking sleep and then a read of the reply text. Outcomes go into the shared fields
 * sSetsnmodeResult, sSnSetBack and sRecvMode before snSetThreading or modeSetThreading is called,
 * and the port is closed at the end, so it must be open when either method starts.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Renrano.Component;
using System.Threading;
using Renrano.Core.Interface;
using ShineBus.Common;
using ShineBus.Model;
using Renrano.DuiHelpers;

namespace ShineBus
{
    public partial class MainForm : Form, IApplication
    {
        #region 设置产品标志

        /// <summary>
        /// Sets the serial number and then the model for every selected address in turn. The
        /// register layout and the way each write is confirmed depend on CommonHelper.DeviceNow. An
        /// invalid hex pair in the model shows a message and returns at once, and any exception
        /// shows its message through the catch below.
        /// </summary>
        private void productSet()
        {
            // The port close at the end sits inside this try block, so an exception or an early
            // return skips it.
            try
            {
                //等待时间500ms
                int iSendWaitTime = 500;
                // The wait between a send and reading the reply is longer only for SPH3~6K in
                // multi-unit mode. isOpenMultiStr is compared as the text "True", not as a bool.
                if (CommonHelper.DeviceNow == "SPH3~6K" && isOpenMultiStr == "True")
                    iSendWaitTime = 1000;
                else
                    iSendWaitTime = 500;

                // The result and read-back fields are cleared first, so a result from the previous
                // run cannot be mistaken for this one.
                sSetsnmodeResult = "";
                sSnSetBack = "";
                sRecvMode = "";

                // This starting value is overwritten at the top of every pass of the address loop,
                // so it only matters when the list below is empty.
                string sDeviceAddr = CommonHelper.DeviceAdd;
                // Addresses are kept as decimal text because the send helpers take the address as
                // a string. An empty list means nothing is sent and the method just closes the
                // port.
                List<string> deviceAddrList = new List<string>();

                //多机设置
                if (isOpenMultiStr == "True")
                {
                    // Only the ticked entries are addressed. Dictionary keys are unit addresses,
                    // and they are visited in the dictionary's enumeration order.
                    foreach (KeyValuePair<int, bool> kv in uC_MultiCbbProductSetting.DicCheck)
                    {
                        // Unticked entries are left out. With no ticked entry the list stays empty
                        // and the loop below runs zero times.
                        if (kv.Value)
                            deviceAddrList.Add(kv.Key.ToString());
                    }
                }
                else
                    deviceAddrList.Add(CommonHelper.DeviceAdd);

                //多机测试，顺序设置
                for (int i = 0; i < deviceAddrList.Count; i++)
                {
                    // Each pass works on one address. The result text is cleared next so that each
                    // unit is judged only on its own replies.
                    sDeviceAddr = deviceAddrList[i];
                    sSetsnmodeResult = "";

                    // The port is closed once after all addresses. If it is already closed, every
                    // address is skipped without any message.
                    if (serialPort1.IsOpen)
                    {
                        //设置SN号
                        sSnSet = textBox35_sn.Text;

                        //输入序列号
                        if ((CommonHelper.DeviceNow == "TL-X")
                            && (sSnSet.Length == 10 || sSnSet.Length == 16 || sSnSet.Length == 30 || sSnSet.Length == 21))
                        {
                            // TL-X uses start register 3001 and is the only family here that
                            // accepts a 21-character entry. TL-X is not matched by the next if, so
                            // it also reaches the final else branch below.
                            setSN(3001, sSnSet.Length, sDeviceAddr);
                        }
                        //新设置SN
                        if (CommonHelper.DeviceNow == "TL3-X" || CommonHelper.DeviceNow == "MAX" || CommonHelper.DeviceNow == "MAX-1500V" || (CommonHelper.DeviceNow == "WIT系列"))
                        {
                            // A 21-character entry is not accepted for this group, so it writes no
                            // serial number and gives no message.
                            if (sSnSet.Length == 10 || sSnSet.Length == 16 || sSnSet.Length == 30)
                            {
                                // The length is passed along with the start register, so one call
                                // covers 10, 16 and 30 characters.
                                setSN(209, sSnSet.Length, sDeviceAddr);
                            }
                        }
                        else if (CommonHelper.DeviceNow == "Inverter")
                        {
                        }
                        else
                        {
                            //输入序列号
                            if (sSnSet.Length == 16 || sSnSet.Length == 30)//最大16
                            {
                                // 0xd1 is 209, the same start register used above for the
                                // TL3-X/MAX/WIT group.
                                setSN(0xd1, sSnSet.Length, sDeviceAddr);
                            }
                            else if (sSnSet.Length == 10)
                            {
                                // Takes one byte per character, converted with HelperConvert.Asc.
                                // A 10-character entry gives exactly ten bytes for five registers.
                                byte[] sn = new byte[10];
                                for (int i1 = 0; i1 < 10; i1++)
                                {
                                    sn[i1] = (byte)HelperConvert.Asc(sSnSet.Substring(i1, 1));
                                }
                                // Each write is tried at most twice. The loop stops early only
                                // once the check passes.
                                for (int i2 = 0; i2 < 2; i2++)
                                {
                                    // Ten ASCII bytes fill five 16-bit registers starting at
                                    // register 23.
                                    modbusSend10(sDeviceAddr, 23, 5, sn);
                                    // The sleep blocks the calling thread for the whole wait. The
                                    // reply is read only after it, so it must arrive within
                                    // iSendWaitTime, which is 500 or 1000 ms.
                                    System.Threading.Thread.Sleep(iSendWaitTime);
                                    // A null reply counts as no answer, and this attempt fails
                                    // without setting any result.
                                    string sRecv = sRecvDataText();
                                    if (sRecv != null)
                                    {
                                        // 16 hex characters is the 8-byte write-multiple reply:
                                        // address, function, start, count and CRC. The serial
                                        // number is then read back and compared before success is
                                        // set.
                                        if (sRecv.Length == 16)
                                        {
                                            // A success needs an exact, case-sensitive match with
                                            // the entered text, including its length.
                                            sSnSetBack = getSn();
                                            if (sSnSetBack == sSnSet)
                                            {
                                                // The check after the loop relies on this success
                                                // text being set before the break, to tell success
                                                // from failure.
                                                sSetsnmodeResult = "设置序列号成功！";
                                                break;
                                            }
                                        }
                                    }
                                }
                                // Two failed attempts, a reply of the wrong length or a read-back
                                // that never matched all end here as the failure text.
                                if (sSetsnmodeResult != "设置序列号成功！")
                                    sSetsnmodeResult = "设置序列号失败！";

                                // Only this 10-character branch reports through snSetThreading.
                                // The setSN calls above do not call it here.
                                snSetThreading();
                            }
                        }

                        //设置型号
                        sModelSet = textBox_mode.Text;

                        // For Inverter only the length is checked before modeSetThreading is
                        // called. No write is sent here, so sSetsnmodeResult is still empty at
                        // that point.
                        if (CommonHelper.DeviceNow == "Inverter")
                        {
                            if (sModelSet.Length == 12 || sModelSet.Length == 16 || sModelSet.Length == 23)
                            {
                                modeSetThreading();
                            }
                        }
                        else if (CommonHelper.DeviceNow == "MAX" || (CommonHelper.DeviceNow == "MAX-1500V") || (CommonHelper.DeviceNow == "WIT系列") || (CommonHelper.DeviceNow == "TL3-X"))
                        {
                            // This group writes once and accepts the reply's function code. Unlike
                            // the last group in this method, it sends no probe read and reads
                            // nothing back.
                            if (sModelSet.Length == 12)
                            {
                                // Four bytes fill two 16-bit registers. Byte 0 stays zero because
                                // 12 characters hold only three hex pairs.
                                byte[] datas = new byte[4];
                                datas[0] = 0x00;
                                for (int index = 0; index < 3; index++)
                                {
                                    // The 12-character model is read as "D?T?P?U?M?S?". Index
                                    // 4*index+1 takes the digit after each letter and 4*index+3
                                    // the digit after the next one, so each pair of digits makes
                                    // one byte. For example, "D1T2P3U4M5S6" gives the bytes 0x00,
                                    // 0x12, 0x34, 0x56, with the leading zero byte set above.
                                    bool isHex = DuiHelperCheck.IsHex(sModelSet.Substring(4 * index + 1, 1) + sModelSet.Substring(4 * index + 3, 1));
                                    // Each pair is checked before Convert.ToByte, which throws on
                                    // a non-hex digit with base 16. Such a throw would end the
                                    // whole run through the catch instead of showing this message.
                                    if (isHex == false)
                                    {
                                        sSetsnmodeResult = "设置模式失败！";
                                        HelperWin.ShowMessage("输入字符串有误!");
                                        // Returning here also skips the remaining addresses and
                                        // the port close at the end of the method.
                                        return;
                                    }
                                    // Two hex digits in base 16 give 0x00 to 0xFF, so each pair
                                    // always fits in one byte.
                                    datas[index + 1] = Convert.ToByte(sModelSet.Substring(4 * index + 1, 1) + sModelSet.Substring(4 * index + 3, 1), 16);
                                }
                                for (int i2 = 0; i2 < 2; i2++)
                                {
                                    // Start register 28 with a count of 2 takes the four bytes
                                    // built above.
                                    modbusSend10(sDeviceAddr, 28, 2, datas);
                                    // This wait is fixed at 1000 ms and ignores iSendWaitTime.
                                    System.Threading.Thread.Sleep(1000);
                                    string sRecv = sRecvDataText();
                                    if (sRecv != null)
                                    {
                                        // A length over 3 keeps Substring(2, 2) within range.
                                        if (sRecv.Length > 3)
                                        {
                                            // Replies are hex text with two characters per byte,
                                            // so characters 2-3 are the function code. "10" means
                                            // the device echoed a write-multiple-registers
                                            // request.
                                            string sCmd = sRecv.Substring(2, 2);
                                            if (sCmd == "10")
                                            {
                                                sSetsnmodeResult = "设置模式成功！";
                                                break;
                                            }
                                        }
                                    }
                                }
                                // Any outcome other than a confirmed echo is recorded as a failure
                                // before the result is reported.
                                if (sSetsnmodeResult != "设置模式成功！")
                                    sSetsnmodeResult = "设置模式失败！";
                                // Called once after the attempts, whatever the outcome.
                                modeSetThreading();
                            }


                            else if (sModelSet.Length == 16)
                            {
                                // There is no leading zero byte here, because all four bytes come
                                // from the entry.
                                byte[] datas = new byte[4];
                                // The 16-character model is read as "A?B?D?T?P?U?M?S?", with two
                                // letter-separated digits per byte. For example,
                                // "A1B2D3T4P5U6M7S8" gives 0x12, 0x34, 0x56, 0x78, which fills two
                                // registers.
                                for (int index = 0; index < 4; index++)
                                {
                                    bool isHex = DuiHelperCheck.IsHex(sModelSet.Substring(4 * index + 1, 1) + sModelSet.Substring(4 * index + 3, 1));
                                    if (isHex == false)
                                    {
                                        sSetsnmodeResult = "设置模式失败！";
                                        HelperWin.ShowMessage("输入字符串有误!");
                                        return;
                                    }
                                    // With 16 characters the highest index read is 4*3+3 = 15,
                                    // which is the last character.
                                    datas[index] = Convert.ToByte(sModelSet.Substring(4 * index + 1, 1) + sModelSet.Substring(4 * index + 3, 1), 16);
                                }
                                for (int i2 = 0; i2 < 2; i2++)
                                {

                                    // This uses the same start register and count as the
                                    // 12-character form. Only the byte contents differ.
                                    modbusSend10(sDeviceAddr, 28, 2, datas);
                                    // Unlike the 12-character branch, this wait follows
                                    // iSendWaitTime.
                                    System.Threading.Thread.Sleep(iSendWaitTime);
                                    string sRecv = sRecvDataText();
                                    if (sRecv != null)
                                    {
                                        if (sRecv.Length > 3)
                                        {
                                            string sCmd = sRecv.Substring(2, 2);
                                            if (sCmd == "10")
                                            {
                                                sSetsnmodeResult = "设置模式成功！";
                                                break;
                                            }
                                        }
                                    }
                                }
                                if (sSetsnmodeResult != "设置模式成功！")
                                    sSetsnmodeResult = "设置模式失败！";
                                modeSetThreading();
                            }
                            else if (sModelSet.Length == 23)
                            {
                                // Eight bytes fill four registers: seven pairs come from the loop
                                // and the last pair from characters 21-22.
                                byte[] datas = new byte[8];
                                // The 23-character model is read as "S??B??D??T??P??U??M????". The
                                // first seven hex pairs follow a letter at 3*index+1 (1, 4, ...
                                // 19). The eighth pair has no letter and sits at 21-22, so it is
                                // handled separately below.
                                for (int index = 0; index < 7; index++)
                                {
                                    // At index 6 the pair sits at characters 19-20, so for a
                                    // 23-character entry the substring never runs past the end.
                                    bool isHex = DuiHelperCheck.IsHex(sModelSet.Substring(3 * index + 1, 2));
                                    if (isHex == false)
                                    {
                                        sSetsnmodeResult = "设置模式失败！";
                                        HelperWin.ShowMessage("输入字符串有误!");
                                        return;
                                    }
                                    // For example, "S01B02D03T04P05U06M0708" gives 0x01 to 0x07
                                    // here and 0x08 below.
                                    datas[index] = Convert.ToByte(sModelSet.Substring(3 * index + 1, 2), 16);
                                }
                                // The last pair has its own check because the loop stops at index
                                // 6.
                                if (!DuiHelperCheck.IsHex(sModelSet.Substring(21, 2)))
                                {
                                    sSetsnmodeResult = "设置模式失败！";
                                    HelperWin.ShowMessage("输入字符串有误!");
                                    return;
                                }
                                datas[7] = Convert.ToByte(sModelSet.Substring(21, 2), 16);
                                for (int i2 = 0; i2 < 2; i2++)
                                {
                                    // Eight bytes fill four registers starting at 118.
                                    modbusSend10(sDeviceAddr, 118, 4, datas);
                                    System.Threading.Thread.Sleep(iSendWaitTime);
                                    string sRecv = sRecvDataText();
                                    if (sRecv != null)
                                    {
                                        if (sRecv.Length > 3)
                                        {
                                            string sCmd = sRecv.Substring(2, 2);
                                            if (sCmd == "10")
                                            {
                                                sSetsnmodeResult = "设置模式成功！";
                                                break;
                                            }
                                        }
                                    }
                                }
                                if (sSetsnmodeResult != "设置模式成功！")
                                    sSetsnmodeResult = "设置模式失败！";
                                modeSetThreading();
                            }
                            else
                            {
                                // Any other length shows a message but leaves sSetsnmodeResult
                                // empty. modeSetThreading is not called, and the loop moves on to
                                // the next address.
                                HelperWin.ShowMessage("设置模式失败,提示:长度范围:12/16/23");
                            }
                        }
                        else
                        {
                            // For the remaining families, each write comes after a probe read and
                            // is followed by a read-back. Success means the rebuilt text equals
                            // the entry, not just that the device answered.
                            if (sModelSet.Length == 12)
                            {
                                byte[] datas = new byte[4];
                                datas[0] = 0x00;
                                for (int index = 0; index < 3; index++)
                                {
                                    bool isHex = DuiHelperCheck.IsHex(sModelSet.Substring(4 * index + 1, 1) + sModelSet.Substring(4 * index + 3, 1));
                                    if (isHex == false)
                                    {
                                        sSetsnmodeResult = "设置模式失败！";
                                        HelperWin.ShowMessage("输入字符串有误!");
                                        return;
                                    }
                                    datas[index + 1] = Convert.ToByte(sModelSet.Substring(4 * index + 1, 1) + sModelSet.Substring(4 * index + 3, 1), 16);
                                }

                                // There are up to two rounds of probe, write and read-back. A
                                // round ends the loop early only when a full read-back reply
                                // arrives.
                                for (int i2 = 0; i2 < 2; i2++)
                                {
                                    // Reads one register first as a probe. The write is only sent
                                    // if this read does not come back as an exception.
                                    modbusSend(sDeviceAddr, 0x3, 28, 1);
                                    // In the 12-character path every wait is a fixed 1000 ms, and
                                    // iSendWaitTime is not used.
                                    System.Threading.Thread.Sleep(1000);
                                    string sRecv = sRecvDataText();
                                    if (sRecv != null)
                                    {
                                        // An empty reply skips the rest of this round.
                                        if (sRecv.Length > 0)
                                        {
                                            string sCmd = sRecv.Substring(2, 2);
                                            // In Modbus, "83", "84", "86" and "90" are exception
                                            // replies: the function code with its high bit set.
                                            // Any other code is taken to mean the device answered
                                            // normally.
                                            if (sCmd != "86" && sCmd != "83" && sCmd != "84")
                                            {
                                                // The write is sent only after a probe reply that is
                                                // not an exception. It goes to the same register 28
                                                // that was probed.
                                                modbusSend10(sDeviceAddr, 28, 2, datas);
                                                System.Threading.Thread.Sleep(1000);
                                                string sRecv10 = sRecvDataText();
                                                if (sRecv10 != null)
                                                {
                                                    string sCmd10 = sRecv10.Substring(2, 2);
                                                    // The write reply also rejects "90". Any other
                                                    // function code, not only "10", leads on to the
                                                    // read-back.
                                                    if (sCmd10 != "86" && sCmd10 != "83" && sCmd10 != "84" && sCmd10 != "90")
                                                    {
                                                        // Two registers are read back, matching the count
                                                        // that was written.
                                                        modbusSend(sDeviceAddr, 0x3, 28, 2);
                                                        System.Threading.Thread.Sleep(1000);
                                                        string sRecv03 = sRecvDataText();
                                                        // 18 hex characters is 9 bytes. That is a read reply
                                                        // for two registers: address, function, byte count,
                                                        // four data bytes and a two-byte CRC.
                                                        if (sRecv03 != null && sRecv03.Length == 18)
                                                        {
                                                            // Data starts at character 6. Characters 6-7 hold
                                                            // the zero byte written for the 12-character form,
                                                            // so the rebuild starts at 8 and puts the letters
                                                            // back between single digits. It must match the
                                                            // entered text exactly to count as success.
                                                            sRecvMode = "D" + sRecv03.Substring(8, 1) + "T" + sRecv03.Substring(9, 1) + "P" + sRecv03.Substring(10, 1)
                                                           + "U" + sRecv03.Substring(11, 1) + "M" + sRecv03.Substring(12, 1) + "S" + sRecv03.Substring(13, 1);
                                                            // Even on a mismatch the loop breaks below. A
                                                            // complete read-back ends the attempts, so a wrong
                                                            // value is not written a second time.
                                                            if (sRecvMode == sModelSet)
                                                            {
                                                                sSetsnmodeResult = "设置模式成功！";
                                                            }
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                // Rounds that never got a full 18-character read-back end here as
                                // a failure.
                                if (sSetsnmodeResult != "设置模式成功！")
                                    sSetsnmodeResult = "设置模式失败！";
                                modeSetThreading();
                            }
                            else if (sModelSet.Length == 16)
                            {
                                // All four bytes come from the entry, so the read-back below takes
                                // its data digits from character 6 onward.
                                byte[] datas = new byte[4];
                                for (int index = 0; index < 4; index++)
                                {
                                    bool isHex = DuiHelperCheck.IsHex(sModelSet.Substring(4 * index + 1, 1) + sModelSet.Substring(4 * index + 3, 1));
                                    if (isHex == false)
                                    {
                                        sSetsnmodeResult = "设置模式失败！";
                                        HelperWin.ShowMessage("输入字符串有误!");
                                        return;
                                    }
                                    datas[index] = Convert.ToByte(sModelSet.Substring(4 * index + 1, 1) + sModelSet.Substring(4 * index + 3, 1), 16);
                                }
                                for (int i2 = 0; i2 < 2; i2++)
                                {
                                    // The 16-character path waits iSendWaitTime at each step
                                    // instead of the fixed 1000 ms.
                                    modbusSend(sDeviceAddr, 0x3, 28, 1);
                                    System.Threading.Thread.Sleep(iSendWaitTime);
                                    string sRecv = sRecvDataText();
                                    if (sRecv != null)
                                    {
                                        if (sRecv.Length > 0)
                                        {
                                            string sCmd = sRecv.Substring(2, 2);
                                            if (sCmd != "86" && sCmd != "83" && sCmd != "84")
                                            {
                                                modbusSend10(sDeviceAddr, 28, 2, datas);
                                                System.Threading.Thread.Sleep(iSendWaitTime);
                                                string sRecv10 = sRecvDataText();
                                                if (sRecv10 != null)
                                                {
                                                    if (sRecv10.Length > 2)
                                                    {
                                                        string sCmd10 = sRecv10.Substring(2, 2);
                                                        if (sCmd10 != "86" && sCmd10 != "83" && sCmd10 != "84" && sCmd10 != "90")
                                                        {
                                                            modbusSend(sDeviceAddr, 0x3, 28, 2);
                                                            System.Threading.Thread.Sleep(iSendWaitTime);
                                                            string sRecv03 = sRecvDataText();
                                                            if (sRecv03 != null)
                                                            {
                                                                if (sRecv03.Length == 18)
                                                                {
                                                                    // Rebuilds "A?B?D?T?P?U?M?S?" from the eight data
                                                                    // hex digits (characters 6-13) so it can be compared
                                                                    // with the entered model.
                                                                    sRecvMode = "A" + sRecv03.Substring(6, 1) + "B" + sRecv03.Substring(7, 1) + "D" + sRecv03.Substring(8, 1)
                                                                    + "T" + sRecv03.Substring(9, 1) + "P" + sRecv03.Substring(10, 1) + "U" + sRecv03.Substring(11, 1)
                                                                    + "M" + sRecv03.Substring(12, 1) + "S" + sRecv03.Substring(13, 1);
                                                                    // String comparison is ordinal, so the rebuilt text
                                                                    // must match the entry character for character,
                                                                    // including the letter case of the hex digits.
                                                                    if (sRecvMode == sModelSet)
                                                                    {
                                                                        sSetsnmodeResult = "设置模式成功！";
                                                                    }
                                                                    break;
                                                                }
                                                            }

                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                if (sSetsnmodeResult != "设置模式成功！")
                                    sSetsnmodeResult = "设置模式失败！";
                                modeSetThreading();
                            }
                            else if (sModelSet.Length == 23)
                            {
                                // This uses the same 8-byte layout and register 118 as the
                                // 23-character write in the previous group, but here it is wrapped
                                // in a probe and a read-back.
                                byte[] datas = new byte[8];
                                for (int index = 0; index < 7; index++)
                                {
                                    bool isHex = DuiHelperCheck.IsHex(sModelSet.Substring(3 * index + 1, 2));
                                    if (isHex == false)
                                    {
                                        sSetsnmodeResult = "设置模式失败！";
                                        HelperWin.ShowMessage("输入字符串有误!");
                                        return;
                                    }
                                    datas[index] = Convert.ToByte(sModelSet.Substring(3 * index + 1, 2), 16);
                                }
                                if (!DuiHelperCheck.IsHex(sModelSet.Substring(21, 2)))
                                {
                                    sSetsnmodeResult = "设置模式失败！";
                                    HelperWin.ShowMessage("输入字符串有误!");
                                    return;
                                }
                                datas[7] = Convert.ToByte(sModelSet.Substring(21, 2), 16);
                                for (int i2 = 0; i2 < 2; i2++)
                                {
                                    // The probe here reads register 73 even though the write goes
                                    // to 118. Only whether it is an exception reply matters; its
                                    // value is not used.
                                    modbusSend(sDeviceAddr, 0x3, 73, 1);
                                    System.Threading.Thread.Sleep(iSendWaitTime);
                                    string sRecv = sRecvDataText();
                                    if (sRecv != null)
                                    {
                                        if (sRecv.Length > 0)
                                        {
                                            string sCmd = sRecv.Substring(2, 2);
                                            if (sCmd != "86" && sCmd != "83" && sCmd != "84")
                                            {
                                                // Four registers starting at 118 take the eight
                                                // bytes.
                                                modbusSend10(sDeviceAddr, 118, 4, datas);
                                                System.Threading.Thread.Sleep(iSendWaitTime);
                                                string sRecv10 = sRecvDataText();
                                                if (sRecv10 != null)
                                                {
                                                    string sCmd10 = sRecv10.Substring(2, 2);
                                                    if (sCmd10 == "10" && CommonHelper.DeviceNow == "TL3-X")
                                                    {
                                                        sSetsnmodeResult = "设置模式成功！";
                                                        break;
                                                    }
                                                    else if (sCmd10 != "86" && sCmd10 != "83" && sCmd10 != "84" && sCmd10 != "90")
                                                    {
                                                        // Reads the four registers back from the same start
                                                        // register the write used.
                                                        modbusSend(sDeviceAddr, 0x3, 118, 4);
                                                        System.Threading.Thread.Sleep(iSendWaitTime);
                                                        string sRecv03 = sRecvDataText();
                                                        if (sRecv03 != null)
                                                        {
                                                            // 26 hex characters is 13 bytes. That is a read
                                                            // reply for four registers: 3 header bytes, 8 data
                                                            // bytes and 2 CRC bytes.
                                                            if (sRecv03.Length == 26)
                                                            {
                                                                string sCmd03 = sRecv03.Substring(2, 2);
                                                                // The read-back's own function code is checked too,
                                                                // before its data are used.
                                                                if (sCmd03 != "86" && sCmd03 != "83" && sCmd03 != "84" && sCmd03 != "90")
                                                                {
                                                                    // Dropping the first 6 characters removes the
                                                                    // address, function code and byte count, which
                                                                    // leaves the 16 data digits before the CRC.
                                                                    a = sRecv03.Remove(0, 6);
                                                                    // Rebuilds the 23-character layout. The last pair is
                                                                    // joined with no letter, to mirror how it was
                                                                    // parsed.
                                                                    sRecvMode = "S" + a.Substring(0, 2) + "B" + a.Substring(2, 2) + "D" + a.Substring(4, 2)
                                                                    + "T" + a.Substring(6, 2) + "P" + a.Substring(8, 2) + "U" + a.Substring(10, 2)
                                                                    + "M" + a.Substring(12, 2) + "" + a.Substring(14, 2);
                                                                    if (sRecvMode == sModelSet)
                                                                    {
                                                                        sSetsnmodeResult = "设置模式成功！";
                                                                    }
                                                                    // As in the other read-back paths, a complete reply
                                                                    // ends the attempts whether or not it matched.
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                if (sSetsnmodeResult != "设置模式成功！")
                                    sSetsnmodeResult = "设置模式失败！";

                                modeSetThreading();
                            }
                            else
                            {
                                // As in the other group, an unsupported length shows a message,
                                // leaves the result empty and skips modeSetThreading.
                                HelperWin.ShowMessage("设置模式出错!提示:长度范围:12/16/23");
                            }
                        }
                    }
                }
                // The port is closed after every address has been handled. A later run needs the
                // port reopened.
                serialPort1.Close();
            }
            catch (Exception e)
            {
                // Any exception ends the whole run, so the remaining addresses are not set.
                MessageBox.Show(e.Message);
            }
        }

        //BDC
        void productBdcSet()
        {
            // Clears the shared result fields as productSet does. This method has no try block, so
            // an exception goes to the caller and skips the port close and the abort at the end.
            sSetsnmodeResult = "";
            sSnSetBack = "";
            sRecvMode = "";

            // The address list is built as in productSet, but each address is replaced below
            // whenever iDevice is 1 or 2.
            string sDeviceAddr = CommonHelper.DeviceAdd;
            List<string> deviceAddrList = new List<string>();

            //多机设置
            if (isOpenMultiStr == "True")
            {
                // Only the ticked entries are taken, in the dictionary's enumeration order.
                foreach(KeyValuePair<int,bool> kv in uC_MultiCbbProductSetting.DicCheck)
                {
                    if (kv.Value)
                        deviceAddrList.Add(kv.Key.ToString());
                }
            }
            else
                deviceAddrList.Add(CommonHelper.DeviceAdd);
            
            //多机测试，顺序设置
            for (int i = 0; i < deviceAddrList.Count; i++)
            {
                // With iDevice 1 or 2 this address is overwritten below, so every pass then
                // addresses the same unit whatever the list holds.
                sDeviceAddr = deviceAddrList[i];
                sSetsnmodeResult = "";

                // When the port is closed, this address is skipped without any message.
                if (serialPort1.IsOpen)
                {
                    //设置SN号
                    sSnSet = textBox35_sn.Text;
                    
                    // cmd4 holds the start register for the serial-number write and is reused
                    // later for the model register.
                    short cmd4 = 0;
                    // For a BDC unit, iDevice decides the slave address, and this replaces the
                    // address taken from the list. cmd4 stays 0 when iDevice is neither 1 nor 2.
                    if (iDevice == 1)// BDC MPPT2
                    {
                        // MPPT2 and MPPT3 share start register 3087 and differ only in slave
                        // address.
                        cmd4 = 3087;
                        sDeviceAddr = "1";
                    }
                    else if (iDevice == 2) // BDC MPPT3
                    {
                        cmd4 = 3087;
                        sDeviceAddr = "2";
                    }

                    
                    // Only 10- and 16-character entries are written. Any other length writes no
                    // serial number and gives no message, and the model step still runs.
                    if (sSnSet.Length == 10)
                    {
                        // One byte per character gives ten bytes, which fill five registers.
                        byte[] sn = new byte[10];
                        for (int i1 = 0; i1 < 10; i1++)
                        {
                            sn[i1] = (byte)HelperConvert.Asc(sSnSet.Substring(i1, 1));
                        }
                        for (int i2 = 0; i2 < 2; i2++)
                        {
                            // Every wait in this method is a fixed 500 ms, and iSendWaitTime is
                            // not used.
                            modbusSend10(sDeviceAddr, cmd4, 5, sn);
                            System.Threading.Thread.Sleep(500);
                            string sRecv = sRecvDataText();
                            if (sRecv != null)
                            {
                                // The write reply must be 16 hex characters, which is 8 bytes,
                                // before its function code is looked at.
                                if (sRecv.Length == 16)
                                {
                                    string sCmd = sRecv.Substring(2, 2);
                                    // An exception code ends this attempt, and the next one is
                                    // tried.
                                    if (sCmd != "86" && sCmd != "83" && sCmd != "84" && sCmd != "90")
                                    {
                                        // getSnBdc is called without an argument here, while the
                                        // 16-character branch passes 8.
                                        sSnSetBack = getSnBdc();
                                        // The read-back value is compared after trailing NUL
                                        // characters are removed, because the register block may
                                        // be padded past the entered length.
                                        if (sSnSetBack.TrimEnd('\0') == sSnSet)
                                        {
                                            sSetsnmodeResult = "设置序列号成功！";
                                        }
                                        // Once a good write reply arrives the attempts stop, even
                                        // if the read-back does not match.
                                        break;
                                    }
                                }
                            }
                        }
                        if (sSetsnmodeResult != "设置序列号成功！")
                            sSetsnmodeResult = "设置序列号失败！";

                        // Called once per address for a 10-character entry, after the result text
                        // is final.
                        snSetThreading();
                    }
                    else if (sSnSet.Length == 16)
                    {
                        // Sixteen ASCII bytes fill eight registers. getSnBdc(8) reads the same
                        // eight registers back.
                        byte[] sn = new byte[16];
                        for (int i1 = 0; i1 < 16; i1++)
                        {
                            // For example, "ABCDEFGHIJKLMNOP" gives sixteen bytes, 0x41 to 0x50.
                            sn[i1] = (byte)HelperConvert.Asc(sSnSet.Substring(i1, 1));
                        }

                        for (int i2 = 0; i2 < 2; i2++)
                        {
                            // This uses the same start register cmd4 as the 10-character form,
                            // with a count of 8.
                            modbusSend10(sDeviceAddr, cmd4, 8, sn);
                            System.Threading.Thread.Sleep(500);
                            string sRecv = sRecvDataText();
                            if (sRecv != null)
                            {
                                // Only an 8-byte (16 hex character) write reply that is not an
                                // exception leads to the read-back.
                                if (sRecv.Length == 16)
                                {
                                    string sCmd = sRecv.Substring(2, 2);
                                    if (sCmd != "86" && sCmd != "83" && sCmd != "84" && sCmd != "90")
                                    {
                                        sSnSetBack = getSnBdc(8);
                                        if (sSnSetBack.TrimEnd('\0') == sSnSet)
                                        {
                                            sSetsnmodeResult = "设置序列号成功！";
                                        }
                                        break;
                                    }
                                }
                            }
                        }

                        if (sSetsnmodeResult != "设置序列号成功！")
                            sSetsnmodeResult = "设置序列号失败！";

                        // Called once per address for a 16-character entry.
                        snSetThreading();
                    }

                    //设置型号
                    sModelSet = textBox_mode.Text;
                    // The BDC model uses the same 16- and 23-character layouts as the inverter
                    // path. The start register depends on iDevice: 3092 or 3112 for the
                    // 16-character form, 3108 for the 23-character form.
                    if (sModelSet.Length == 16)
                    {
                        // The four bytes come from the four letter-separated pairs, as in
                        // productSet.
                        byte[] datas = new byte[4];
                        // A bad pair clears isHex instead of returning. Parsing and the write loop
                        // stop, but modeSetThreading, the next address and the port close still
                        // run.
                        bool isHex = true;
                        for (int index = 0; index < 4; index++)
                        {
                            if (!DuiHelperCheck.IsHex(sModelSet.Substring(4 * index + 1, 1) + sModelSet.Substring(4 * index + 3, 1)))
                            {
                                isHex = false;
                                sSetsnmodeResult = "设置模式失败！";
                                HelperWin.ShowMessage("输入字符串有误!");
                                break;
                            }
                            datas[index] = Convert.ToByte(sModelSet.Substring(4 * index + 1, 1) + sModelSet.Substring(4 * index + 3, 1), 16);
                        }
                        // cmd4 is reset before the model register is chosen, so it stays 0 when
                        // iDevice is neither 1 nor 2.
                        cmd4 = 0;
                        if (iDevice == 1)
                        {
                            // MPPT2 and MPPT3 use different model registers: 3092 here and 3112
                            // below.
                            cmd4 = 3092;
                            sDeviceAddr = "1";
                        }
                        else if (iDevice == 2)
                        {
                            cmd4 = 3112;
                            sDeviceAddr = "2";
                        }
                        // Having isHex in the loop condition means no attempt is made after a
                        // parse failure.
                        for (int i2 = 0; isHex && i2 < 2; i2++)
                        {
                            modbusSend10(sDeviceAddr, cmd4, 2, datas);
                            System.Threading.Thread.Sleep(500);
                            string sRecv = sRecvDataText();
                            if (sRecv != null)
                            {
                                // Only an 8-byte write reply moves on to the read-back.
                                if (sRecv.Length == 16)
                                {
                                    string sCmd = sRecv.Substring(2, 2);
                                    if (sCmd != "86" && sCmd != "83" && sCmd != "84" && sCmd != "90")
                                    {
                                        // Reads back the same two registers just written. The
                                        // layout must match the entered model exactly.
                                        modbusSend(sDeviceAddr, 0x3, cmd4, 2);
                                        System.Threading.Thread.Sleep(500);
                                        string sRecv03 = sRecvDataText();
                                        if (sRecv03 != null)
                                        {
                                            // 18 hex characters is the read reply for two
                                            // registers.
                                            if (sRecv03.Length == 18)
                                            {
                                                // Each of the data digits at characters 6 to 13 gets
                                                // one letter. For example, data digits 12345678
                                                // rebuild "A1B2D3T4P5U6M7S8".
                                                sRecvMode = "A" + sRecv03.Substring(6, 1) + "B" + sRecv03.Substring(7, 1) + "D" + sRecv03.Substring(8, 1)
                                                    + "T" + sRecv03.Substring(9, 1) + "P" + sRecv03.Substring(10, 1) + "U" + sRecv03.Substring(11, 1)
                                                    + "M" + sRecv03.Substring(12, 1) + "S" + sRecv03.Substring(13, 1);
                                                if (sRecvMode == sModelSet)
                                                {
                                                    sSetsnmodeResult = "设置模式成功！";
                                                }
                                                // A full read-back ends the attempts whether or not
                                                // it matched.
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // A parse failure has already set the failure text. This line also covers
                        // two attempts that both failed.
                        if (sSetsnmodeResult != "设置模式成功！")
                            sSetsnmodeResult = "设置模式失败！";

                        // Called even after a parse failure, so that failure is reported through
                        // it as well.
                        modeSetThreading();
                    }
                    else if (sModelSet.Length == 23)
                    {
                        byte[] datas = new byte[8];
                        bool isHex = true;
                        for (int index = 0; index < 7; index++)
                        {
                            // The check of characters 21-22 runs on every pass. A bad final pair
                            // therefore stops parsing at index 0, before any byte is stored.
                            if (!DuiHelperCheck.IsHex(sModelSet.Substring(3 * index + 1, 2)) || !DuiHelperCheck.IsHex(sModelSet.Substring(21, 2)))
                            {
                                isHex = false;
                                sSetsnmodeResult = "设置模式失败！";
                                HelperWin.ShowMessage("输入字符串有误!");
                                break;
                            }
                            datas[index] = Convert.ToByte(sModelSet.Substring(3 * index + 1, 2), 16);
                        }
                        // The last byte is converted only when every check passed.
                        if (isHex) datas[7] = Convert.ToByte(sModelSet.Substring(21, 2), 16);
                        // Both units use 3108 for this form. cmd4 is not reset here, so when
                        // iDevice is neither 1 nor 2 it is still 0 from its declaration.
                        if (iDevice == 1)
                        {
                            cmd4 = 3108;
                            sDeviceAddr = "1";
                        }
                        else if (iDevice == 2)
                        {
                            cmd4 = 3108;
                            sDeviceAddr = "2";
                        }
                        for (int i2 = 0; isHex && i2 < 2; i2++)
                        {
                            // The eight bytes fill four registers starting at cmd4.
                            modbusSend10(sDeviceAddr, cmd4, 4, datas);
                            System.Threading.Thread.Sleep(500);
                            string sRecv = sRecvDataText();
                            if (sRecv != null)
                            {
                                string sCmd = sRecv.Substring(2, 2);
                                if (sCmd != "86" && sCmd != "83" && sCmd != "84" && sCmd != "90")
                                {
                                    // Reads the four registers back from the same start register.
                                    modbusSend(sDeviceAddr, 0x3, cmd4, 4);
                                    System.Threading.Thread.Sleep(500);
                                    string sRecv03 = sRecvDataText();
                                    if (sRecv03 != null)
                                    {
                                        // Reads back four registers, which is 26 hex characters
                                        // including the header and CRC, before rebuilding the
                                        // 23-character text.
                                        if (sRecv03.Length == 26)
                                        {
                                            string sCmd03 = sRecv03.Substring(2, 2);
                                            if (sCmd03 != "86" && sCmd03 != "83" && sCmd03 != "84" && sCmd03 != "90")
                                            {
                                                // Removing the first 6 characters drops the address,
                                                // function code and byte count, which leaves the 16
                                                // data digits before the CRC.
                                                a = sRecv03.Remove(0, 6);
                                                sRecvMode = "S" + a.Substring(0, 2) + "B" + a.Substring(2, 2) + "D" + a.Substring(4, 2)
                                                + "T" + a.Substring(6, 2) + "P" + a.Substring(8, 2) + "U" + a.Substring(10, 2)
                                                + "M" + a.Substring(12, 2) + "" + a.Substring(14, 2);
                                                if (sRecvMode == sModelSet)
                                                {
                                                    sSetsnmodeResult = "设置模式成功！";
                                                }
                                                // A complete read-back ends the attempts whether or
                                                // not it matched.
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        if (sSetsnmodeResult != "设置模式成功！")
                            sSetsnmodeResult = "设置模式失败！";

                        // Called once per address for a 23-character entry, also after a parse
                        // failure.
                        modeSetThreading();
                    }
                }
            }
            // The port is closed once, after all addresses. A later call needs it opened again
            // first.
            serialPort1.Close();
            // setsnThread is aborted after the port closes, once all addresses are done.
            setsnThread.Abort();
            
        }

        #endregion
    }
}
