/*
 * Writes and reads serial numbers and operating modes of devices over the form's Modbus serial
 * port. It also reads serial number and module in one action, reads and writes SPH debug
 * registers, handles menu items, and holds a helper that sends a frame and waits for the reply.
 * Each exchange sends a request, sleeps, then takes the reply as hex text from sRecvDataText and
 * rejects it if its function code is an error code. The setting methods fill shared form fields
 * (sSnSet, sModelSet, sSnSetBack, sRecvMode, sSetsnmodeResult), and snSetThreading or
 * modeSetThreading then copies them to labels on the UI thread. Handlers open serialPort1 when it
 * is closed and close it again when their work ends.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Renrano.Component.Frm;
using Renrano.Component;
using Renrano.Core;
using Renrano.Core.Interface;
using Renrano.DuiHelpers;
using Renrano.Shinebus.SerialPortHelper;
using ShineBus.Common;
using ShineBus.Frm;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using Renrano.Shinebus.Helper;

namespace ShineBus
{
    public partial class MainForm : Form, IApplication
    {
        #region 设置序列号和模式
        /// <summary>
        /// 设置BDC序列号和模式
        /// </summary>
        /// <param name="isRead">读取：true 设置：false</param>
        private void productBdcSet(bool isRead)
        {
            // The three shared result fields are cleared before any address is handled, so text
            // from an earlier run is not carried into this one.
            sSetsnmodeResult = "";
            sSnSetBack = "";
            sRecvMode = "";
            string _add = CommonHelper.DeviceAdd;
            List<string> lstAddStr = new List<string>();
            // In multi-device mode each address ticked in the product-setting combo box is handled
            // in turn; otherwise only CommonHelper.DeviceAdd is. With none ticked the list is
            // empty and only the final port close runs.
            if (isOpenMultiStr == "True")
            {
                foreach (KeyValuePair<int, bool> item in uC_MultiCbbProductSetting.DicCheck)
                {
                    if (item.Value)
                    {
                        lstAddStr.Add(item.Key.ToString());
                    }
                }
            }
            else lstAddStr.Add(CommonHelper.DeviceAdd);
            // Each pass handles one address: serial number first, then mode. Both are taken from
            // the same two text boxes, so every listed device gets the same values.
            for (int j = 0; j < lstAddStr.Count; j++)
            {
                _add = lstAddStr[j];
                sSetsnmodeResult = "";
                // Nothing is sent while the port is closed; this method does not open it.
                if (serialPort1.IsOpen)
                {
                    ///设置序列号规则

                    sSnSet = textBox35_sn.Text;//用户写入SN
                    short addr = 0;
                    // The device kind overrides the address from the list: kind 1 uses slave
                    // address 1 and kind 2 uses 2, both with serial-number register 3087. For any
                    // other kind addr stays 0 and the listed address is kept.
                    if (iDevice == 1) //BDC
                    {
                        addr = 3087;
                        _add = "1";
                    }

                    else if (iDevice == 2)//BDC1.0
                    {
                        addr = 3087;
                        _add = "2";
                    }

                    // Only a 10- or 16-character serial number is handled; any other length skips
                    // this step and snSetThreading is not called. Each character becomes one byte
                    // through HelperConvert.Asc. The bytes are written as 16-bit registers of two
                    // characters, so 10 characters fill 5 registers and 16 fill 8.
                    if (sSnSet.Length == 10)
                    {
                        byte[] snSetBytes = new byte[10];
                        for (int i = 0; i < 10; i++)
                        {
                            snSetBytes[i] = (byte)HelperConvert.Asc(sSnSet.Substring(i, 1));
                        }
                        // Two passes are made. A read fetches the number through getSnBdc and
                        // shows it in label166. This branch has no break, so both passes run in
                        // read and in write mode.
                        for (int ii = 0; ii < 2; ii++)
                        {
                            if (isRead)
                            {
                                sSnSetBack = getSnBdc();
                                HelperWin.UpdateUI(this, () =>
                                {
                                    label166.Text = sSnSetBack;
                                });
                            }
                            else
                            {
                                // Writes 5 registers from addr, waits 500 ms, then takes the reply
                                // as hex text. A 16-character reply is 8 bytes, the size of a
                                // normal Modbus answer to a multiple-register write: address,
                                // function, start, count and CRC.
                                modbusSend10(_add, addr, 5, snSetBytes);
                                Thread.Sleep(500);
                                var aa = sRecvDataText();
                                if (aa != null && aa.Length == 16)
                                {
                                    // Characters 2 and 3 hold the reply's function code. In Modbus
                                    // a device signals an error by adding 0x80 to the request's
                                    // code, so 83, 84, 86 and 90 are the error forms of functions
                                    // 3, 4, 6 and 0x10. Any other code counts as accepted.
                                    var _addAfterDeviceType = aa.Substring(2, 2);
                                    if (_addAfterDeviceType != "86" && _addAfterDeviceType != "83" &&
                                        _addAfterDeviceType != "84" && _addAfterDeviceType != "90")
                                    {
                                        sSnSetBack = getSnBdc();
                                        // Success needs the read-back to equal the typed text once
                                        // trailing NUL characters are trimmed from the device's
                                        // value.
                                        if (sSnSetBack.TrimEnd('\0') == sSnSet)
                                        {
                                            sSetsnmodeResult = "设置序列号成功！";
                                        }
                                    }
                                }
                            }
                        }
                        if (sSetsnmodeResult != "设置序列号成功！" && !String.IsNullOrEmpty(sSetsnmodeResult))
                        {
                            sSetsnmodeResult = "设置序列号失败！";
                        }

                        // snSetThreading shows sSnSet, sSnSetBack and the result on the UI thread,
                        // and translates the result when the form is in English.
                        snSetThreading();
                    }
                    else if (sSnSet.Length == 16)
                    {
                        // The 16-character path matches the 10-character one but uses 8 registers
                        // and getSnBdc(8). One difference: a write pass that gets an accepted
                        // reply breaks out after its read-back, matched or not. A second write
                        // therefore happens only when the first reply was missing, the wrong
                        // length or an error code.
                        byte[] snSetBytes = new byte[16];
                        for (int i = 0; i < 16; i++)
                        {
                            snSetBytes[i] = (byte)HelperConvert.Asc(sSnSet.Substring(i, 1));
                        }
                        for (int ii = 0; ii < 2; ii++)
                        {
                            if (isRead)
                            {
                                sSnSetBack = getSnBdc(8);
                                HelperWin.UpdateUI(this, () =>
                                {
                                    label166.Text = sSnSetBack;
                                });
                            }
                            else
                            {
                                modbusSend10(_add, addr, 8, snSetBytes);
                                Thread.Sleep(500);
                                var cc = sRecvDataText();
                                if (cc != null && cc.Length == 16)
                                {
                                    var _addAfterDeviceType = cc.Substring(2, 2);
                                    if (_addAfterDeviceType != "86" && _addAfterDeviceType != "83" &&
                                        _addAfterDeviceType != "84" && _addAfterDeviceType != "90")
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
                        if (sSetsnmodeResult != "设置序列号成功！" && !String.IsNullOrEmpty(sSetsnmodeResult))
                        {
                            sSetsnmodeResult = "设置序列号失败！";
                        }

                        snSetThreading();
                    }


                    ///设置模式规则
                    sModelSet = textBox_mode.Text;//用户写入Mode

                    // The mode is handled only when the mode text is 16 or 23 characters long.
                    // Other lengths skip it and leave the serial-number result as it stands.
                    if (sModelSet.Length == 16)
                    {
                        byte[] modSetBytes = new byte[4];
                        for (int i = 0; i < 4; i++)
                        {
                            // A 16-character mode is letters, each followed by one hex digit. Each
                            // byte joins the digits at offsets 1 and 3 of a four-character group.
                            // For "A1B2D0T3P0U1M0S4" the bytes are 0x12, 0x03, 0x01 and 0x04,
                            // written as 2 registers. A non-hex digit makes Convert.ToInt32 throw.
                            modSetBytes[i] = (byte)Convert.ToInt32(sModelSet.Substring(4 * i + 1, 1) + sModelSet.Substring(4 * i + 3, 1), 16);
                        }

                        // addr is reset before the mode register is chosen, so a device kind other
                        // than 1 or 2 does not reuse the serial-number register. Kind 1 uses 3092
                        // and kind 2 uses 3112.
                        addr = 0;

                        if (iDevice == 1)   //BDC
                        {
                            addr = 3092;
                            _add = "1";
                        }
                        else if (iDevice == 2)   //BDC1.0
                        {
                            addr = 3112;
                            _add = "2";
                        }
                        for (int ii = 0; ii < 2; ii++)
                        {
                            if (isRead)
                            {
                                // A read asks for 2 registers with function 3. An 18-character
                                // reply is 9 bytes: address, function, byte count, the 4 data
                                // bytes and the CRC.
                                modbusSend(_add, 3, addr, 2);
                                Thread.Sleep(500);
                                string dd = sRecvDataText();
                                if (dd != null && dd.Length == 18)
                                {
                                    // The 8 data digits at positions 6 to 13 are interleaved with
                                    // the letters to rebuild the 16-character form, reversing the
                                    // packing above. Data "12030104" gives "A1B2D0T3P0U1M0S4".
                                    sRecvMode = "A" + dd.Substring(6, 1) + "B" + dd.Substring(7, 1) + "D" + dd.Substring(8, 1) + "T" + dd.Substring(9, 1) + "P" + dd.Substring(10, 1) + "U" + dd.Substring(11, 1) + "M" + dd.Substring(12, 1) + "S" + dd.Substring(13, 1);
                                    HelperWin.UpdateUI(this, () =>
                                    {
                                        label167.Text = sRecvMode;
                                    });
                                    break;
                                }
                            }
                            else
                            {
                                // A write is confirmed by reading the 2 registers back and
                                // comparing the rebuilt text with the typed mode. The loop ends
                                // after the first read-back of the right length, matched or not.
                                modbusSend10(_add, addr, 2, modSetBytes);
                                Thread.Sleep(500);
                                string modedata = sRecvDataText();
                                if (modedata != null && modedata.Length == 16)
                                {
                                    string _Add = modedata.Substring(2, 2);
                                    if (_Add != "86" && _Add != "83" && _Add != "84" && _Add != "90")
                                    {
                                        modbusSend(_add, 3, addr, 2);
                                        Thread.Sleep(500);
                                        string ee = sRecvDataText();
                                        if (ee != null && ee.Length == 18)
                                        {
                                            sRecvMode = "A" + ee.Substring(6, 1) + "B" + ee.Substring(7, 1) + "D" + ee.Substring(8, 1) + "T" + ee.Substring(9, 1) + "P" + ee.Substring(10, 1) + "U" + ee.Substring(11, 1) + "M" + ee.Substring(12, 1) + "S" + ee.Substring(13, 1);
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
                        // Any text other than the mode success is replaced by the mode failure
                        // text, including a serial-number result from above. The result shown
                        // afterwards is therefore about the mode.
                        if (sSetsnmodeResult != "设置模式成功！")
                        {
                            sSetsnmodeResult = "设置模式失败！";
                        }

                        modeSetThreading();
                    }
                    else if (sModelSet.Length == 23)
                    {
                        // The 23-character form has seven letters, each followed by two hex
                        // digits, plus a final pair after the M group: 8 bytes, written as 4
                        // registers at 3108 for both device kinds. For "S01B02D03T04P05U06M0708"
                        // the loop reads positions 1, 4, 7, 10, 13, 16 and 19, giving 0x01 to
                        // 0x07, and position 21 gives 0x08.
                        byte[] modSetBytes = new byte[8];
                        for (int i = 0; i < 7; i++)
                        {
                            modSetBytes[i] = (byte)Convert.ToInt32(sModelSet.Substring(3 * i + 1, 2), 16);
                        }
                        modSetBytes[7] = (byte)Convert.ToInt32(sModelSet.Substring(21, 2), 16);

                        if (iDevice == 1)   //BDC
                        {
                            addr = 3108;
                            _add = "1";
                        }
                        else if (iDevice == 2)   //BDC1.0
                        {
                            addr = 3108;
                            _add = "2";
                        }
                        for (int ii = 0; ii < 2; ii++)
                        {
                            if (isRead)
                            {
                                modbusSend(_add, 3, addr, 4);
                                Thread.Sleep(500);
                                string bdc = sRecvDataText();
                                // Reading 4 registers gives a 26-character reply: 13 bytes made of
                                // address, function, byte count, 8 data bytes and CRC.
                                if (bdc != null && bdc.Length == 26)
                                {
                                    var bdc1 = bdc.Substring(2, 2);
                                    if (bdc1 != "86" && bdc1 != "83" && bdc1 != "84" && bdc1 != "90")
                                    {
                                        // Removing the first 6 characters drops address, function
                                        // and byte count, so the 16 data digits start at 0 and the
                                        // CRC digits after them are ignored. The letters go back
                                        // in the places the write took them from, with the last
                                        // two pairs joined after M. a is a form field that setSN
                                        // also writes.
                                        a = bdc.Remove(0, 6);
                                        sRecvMode = "S" + a.Substring(0, 2) + "B" + a.Substring(2, 2) + "D" + a.Substring(4, 2) + "T" + a.Substring(6, 2) + "P" + a.Substring(8, 2) + "U" + a.Substring(10, 2) + "M" + a.Substring(12, 2) + a.Substring(14, 2);
                                        HelperWin.UpdateUI(this, () =>
                                        {
                                            label167.Text = sRecvMode;
                                        });
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // After an accepted write reply the 4 registers are read back. The
                                // first read-back of the right length with an accepted code ends
                                // the loop, matched or not.
                                modbusSend10(_add, addr, 4, modSetBytes);
                                Thread.Sleep(500);
                                string bytedata = sRecvDataText();
                                if (bytedata != null)
                                {
                                    var _Add = bytedata.Substring(2, 2);
                                    if (_Add != "86" && _Add != "83" && _Add != "84" && _Add != "90")
                                    {
                                        modbusSend(_add, 3, addr, 4);
                                        Thread.Sleep(500);
                                        string xbdc = sRecvDataText();
                                        if (xbdc != null && xbdc.Length == 26)
                                        {
                                            var bdc1 = xbdc.Substring(2, 2);
                                            if (bdc1 != "86" && bdc1 != "83" && bdc1 != "84" && bdc1 != "90")
                                            {
                                                a = xbdc.Remove(0, 6);
                                                sRecvMode = "S" + a.Substring(0, 2) + "B" + a.Substring(2, 2) + "D" + a.Substring(4, 2) + "T" + a.Substring(6, 2) + "P" + a.Substring(8, 2) + "U" + a.Substring(10, 2) + "M" + a.Substring(12, 2) + a.Substring(14, 2);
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
                        // The same replacement rule as for the 16-character mode.
                        if (sSetsnmodeResult != "设置模式成功！")
                        {
                            sSetsnmodeResult = "设置模式失败！";
                        }
                        modeSetThreading();
                    }
                }
            }
            // The port is closed once, after all addresses, whatever the outcome.
            serialPort1.Close();
        }
        /// <summary>
        /// BDC设置序列号
        /// </summary>
        public void snSetThreading()
        {
            // This runs from worker code as well as from the UI thread. When label166 needs
            // invoking, the method calls itself again through the synchronous Invoke, so the
            // caller waits while the labels are set on the UI thread.
            if (this.label166.InvokeRequired)
            {
                setText st = new setText(snSetThreading);
                this.Invoke(st);
            }
            else
            {
                // The language is judged from label172's text. Unless it is the Chinese prompt,
                // the two known Chinese results are replaced by English ones; other texts,
                // including an empty one, are shown unchanged.
                if (label172.Text != "输入序列号：")
                {
                    if (sSetsnmodeResult == "设置序列号成功！")
                    {
                        sSetsnmodeResult = "Set serial number successfully";
                    }
                    if (sSetsnmodeResult == "设置序列号失败！")
                    {
                        sSetsnmodeResult = "Failed to set serial number";
                    }
                }

                this.label171.Text = sSnSet;
                this.label166.Text = sSnSetBack;
                this.label165.Text = sSetsnmodeResult;
                // label169's text likewise selects the Chinese or English caption for button13.
                if (this.label169.Text == "实际模式：")
                {
                    this.button13.Text = "设置";
                }
                else
                {
                    this.button13.Text = "Set";
                }
            }
        }
        /// <summary>
        /// Writes numb characters of sSnSet as one block of 15 registers (30 bytes) at addr. Bytes
        /// past numb stay zero, and the TrimEnd('\0') in the comparison ignores them. numb must not
        /// exceed 30 or the length of sSnSet, or the copy throws.
        /// </summary>
        void setSN(short addr, int numb, string AddStr)
        {
            string Add = AddStr;
            byte[] snSetBytes = new byte[30];
            for (int i = 0; i < numb; i++)
                snSetBytes[i] = (byte)HelperConvert.Asc(sSnSet.Substring(i, 1));
            // Up to two tries. Each try first reads register 73 with function 3 and needs a
            // 14-character reply without an error code; that is 7 bytes: address, function, byte
            // count, 2 data bytes and CRC. It then writes and reads the number back through
            // getSn30(addr). The first accepted write ends the loop, matched or not.
            for (int ii = 0; ii < 2; ii++)
            {
                modbusSend(Add, 3, 73, 1);        //Read A or S Device
                Thread.Sleep(500);
                a = sRecvDataText();
                if (a != null)
                {
                    if (a.Length == 14)
                    {
                        string _addAfterDeviceType = a.Substring(2, 2);
                        if (_addAfterDeviceType != "86" && _addAfterDeviceType != "83" && _addAfterDeviceType != "84")
                        {
                            modbusSend10(Add, addr, 15, snSetBytes);
                            Thread.Sleep(500);
                            a = sRecvDataText();
                            if (a != null && a.Length == 16)
                            {
                                var _addAfterDeviceType30 = a.Substring(2, 2);
                                if (_addAfterDeviceType30 != "86" && _addAfterDeviceType30 != "83" && _addAfterDeviceType30 != "84" && _addAfterDeviceType30 != "90")
                                {
                                    sSnSetBack = getSn30(addr);
                                    if (sSnSetBack.TrimEnd('\0') == sSnSet)
                                    {
                                        sSetsnmodeResult = "设置序列号成功！";
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            // Any outcome other than a matching read-back becomes the failure text before it is
            // shown, including no reply on both tries.
            if (sSetsnmodeResult != "设置序列号成功！")
            {
                sSetsnmodeResult = "设置序列号失败！";
            }
            snSetThreading();
        }
        /// <summary>
        /// Writes the serial number one register at a time with function 6, starting at index
        /// cnt_sn and working down through recursion. num is the character count. num 10 uses
        /// registers 23 to 27 and any other num uses 209 to 223, so cnt_sn must be below 5 or 15
        /// respectively, and num/2 must not exceed 15.
        /// </summary>
        void setSn30(int num, int cnt_sn, string Addstr)
        {
            string sRecv1 = "";
            string sRecv = "";
            string sCRC = "";
            short[] snSetHexs = new short[15];
            for (int i = 0; i < num / 2; i++)
            {
                int asc_High = HelperConvert.Asc(sSnSet.Substring(2 * i, 1));
                int asc_Low = HelperConvert.Asc(sSnSet.Substring(2 * i + 1, 1));
                // Two characters go into each register, the first in the high byte: "AB" gives 65
                // * 256 + 66 = 16706. With an odd num the last character is left out.
                snSetHexs[i] = (short)(256 * asc_High + asc_Low);
            }
            short[] snaddress = { 23, 24, 25, 26, 27 };
            short[] snaddress30 = { 209, 210, 211, 212, 213, 214, 215, 216, 217, 218, 219, 220, 221, 222, 223 };
            string Add = Addstr;
            if (num == 10)
            {
                modbusSend(Add, 6, snaddress[cnt_sn], snSetHexs[cnt_sn]);
            }
            else
            {
                modbusSend(Add, 6, snaddress30[cnt_sn], snSetHexs[cnt_sn]);
            }
            // After a 100 ms wait the reply must be 16 hex characters, the 8-byte echo of a
            // single-register write. Its first 12 characters are turned back into bytes, and
            // crcHL's first two strings, joined, must equal the last 4 characters regardless of
            // case.
            Thread.Sleep(100);
            sRecv1 = sRecvDataText();
            if (sRecv1 != null && sRecv1 != "" && sRecv1.Length == 16)
            {
                sCRC = sRecv1.Substring(12, 4);
                sRecv = sRecv1.Substring(0, 12);
                byte[] bytedata = CRCHelper.strToHexByte(sRecv);
                string[] sendsb = crcHL(bytedata);
                if (sRecv1 != null && sCRC.ToUpper() == (sendsb[0] + sendsb[1]).Trim().ToUpper())
                {
                    // On a good reply the index moves down. Once it falls below 0, after index 0
                    // is written, the method returns with no read-back and no result set.
                    // Otherwise the whole number is read back (getSn for num 10, register 209
                    // otherwise) with NULs removed. A match sets the success text; a mismatch
                    // writes the next lower index. A missing reply or CRC mismatch ends the chain
                    // with no result.
                    cnt_sn--;
                    if (cnt_sn < 0) return;
                    if (num == 10)
                    {
                        sSnSetBack = getSn();
                    }
                    else
                    {
                        sSnSetBack = getSn30(209);
                    }
                    string readsn = sSnSetBack.Replace("\0", "");
                    if (readsn == sSnSet)
                    {
                        sSetsnmodeResult = "设置序列号成功！";
                    }
                    else
                    {
                        setSn30(num, cnt_sn, Add);
                    }
                }
            }
        }
        /// <summary>
        /// Packs sModelSet into registers, writes register cnt_mode with function 6, and recurses
        /// downward, reading the mode back after each accepted write. num selects the layout: 12,
        /// 16, or anything else for the 23-character form. A missing reply or a CRC mismatch ends
        /// the chain without setting a result.
        /// </summary>
        void setMode12(int num, int cnt_mode, string addStr)
        {
            string sRecv1 = "";
            string sRecv = "";
            string sCRC = "";
            short[] snSetHexs = new short[4];
            // For num 12 only three bytes are taken, from the digit pairs at 1 and 3, 5 and 7, and
            // 9 and 11. Register 1 holds the first byte alone, and register 0 holds the other two,
            // high byte first. For "D0T3P0U1M0S4" register 1 = 3 and register 0 = 0x0104 = 260.
            if (num == 12)//BDC2.0
            {
                int asc1_High, asc2_High, asc3_High;
                asc1_High = (byte)Convert.ToInt32(sModelSet.Substring(1, 1) + sModelSet.Substring(3, 1), 16);
                asc2_High = (byte)Convert.ToInt32(sModelSet.Substring(5, 1) + sModelSet.Substring(7, 1), 16);
                asc3_High = (byte)Convert.ToInt32(sModelSet.Substring(9, 1) + sModelSet.Substring(11, 1), 16);


                snSetHexs[1] = (short)(asc1_High);
                snSetHexs[0] = (short)(256 * asc2_High + asc3_High);
            }
            else if (num == 16)
            {
                // For num 16 each pass packs two bytes into one register, and the first half of
                // the text goes to the higher index. "A1B2D0T3P0U1M0S4" gives register 1 = 0x1203
                // and register 0 = 0x0104.
                for (int i = 0; i < 2; i++)
                {
                    int asc1_High1, asc2_High1;
                    asc1_High1 = (byte)Convert.ToInt32(sModelSet.Substring(8 * i + 1, 1) + sModelSet.Substring(8 * i + 3, 1), 16);
                    asc2_High1 = (byte)Convert.ToInt32(sModelSet.Substring(8 * i + 5, 1) + sModelSet.Substring(8 * i + 7, 1), 16);


                    snSetHexs[1 - i] = (short)(256 * asc1_High1 + asc2_High1);
                }
            }

            else
            {
                // The remaining layout is the 23-character form. The pairs at 1 and 4, 7 and 10,
                // and 13 and 16 fill registers 3, 2 and 1; the pairs at 19 and 21 fill register 0.
                // For "S01B02D03T04P05U06M0708" register 3 = 0x0102 and register 0 = 0x0708.
                for (int i = 0; i < 3; i++)
                {
                    int asc1_High1, asc2_High1;

                    asc1_High1 = (byte)Convert.ToInt32(sModelSet.Substring(6 * i + 1, 2), 16);
                    asc2_High1 = (byte)Convert.ToInt32(sModelSet.Substring(6 * i + 4, 2), 16);

                    snSetHexs[3 - i] = (short)(256 * asc1_High1 + asc2_High1);
                }
                int asc7_High1, asc8_High1;
                asc7_High1 = (byte)Convert.ToInt32(sModelSet.Substring(19, 2), 16);
                asc8_High1 = (byte)Convert.ToInt32(sModelSet.Substring(21, 2), 16);
                snSetHexs[0] = (short)(256 * asc7_High1 + asc8_High1);
            }
            // Index order runs opposite to addresses: index 0 is register 29 (or 121), and the
            // highest index is the lowest address, 28 (or 118). Counting cnt_mode down therefore
            // writes the registers in rising address order.
            short[] snaddress = { 29, 28 };
            short[] SFaddress = { 29, 28 };
            short[] snaddress30 = { 121, 120, 119, 118 };
            string Add = addStr;
            if (num == 12)
            {
                modbusSend(Add, 6, snaddress[cnt_mode], snSetHexs[cnt_mode]);
            }
            else if (num == 16)
            {
                modbusSend(Add, 6, SFaddress[cnt_mode], snSetHexs[cnt_mode]);
            }

            else
            {
                modbusSend(Add, 6, snaddress30[cnt_mode], snSetHexs[cnt_mode]);
            }
            // A 200 ms wait, then the same 16-character echo length and CRC check as in setSn30.
            Thread.Sleep(200);
            sRecv1 = sRecvDataText();
            if (sRecv1 != null && sRecv1 != "" && sRecv1.Length == 16)
            {
                sCRC = sRecv1.Substring(12, 4);
                sRecv = sRecv1.Substring(0, 12);
                byte[] bytedata = CRCHelper.strToHexByte(sRecv);
                string[] sendsb = crcHL(bytedata);
                if (sRecv1 != null && sCRC.ToUpper() == (sendsb[0] + sendsb[1]).Trim().ToUpper())
                {
                    cnt_mode--;
                    // The stop check is -1 rather than 0. So after index 0 is written, one more
                    // read-back can still report success with cnt_mode at -1; no further call is
                    // made then.
                    if (cnt_mode < -1) return;
                    // For num 12 and 16, registers 28 and 29 are read back with function 3 after
                    // every accepted write. Success is recorded only once cnt_mode is negative,
                    // that is after index 0 is written. While cnt_mode is still 0 or more, the
                    // next lower index is written whether or not the texts match.
                    if (num == 12)
                    {
                        modbusSend(Add, 3, 28, 2);
                        Thread.Sleep(200);
                        string cc = sRecvDataText();
                        if (cc != null && cc.Length == 18)
                        {
                            // Only the last six data digits, positions 8 to 13, are used, so the
                            // first data byte takes no part in the comparison.
                            sRecvMode = "D" + cc.Substring(8, 1) + "T" + cc.Substring(9, 1) + "P" + cc.Substring(10, 1) + "U" + cc.Substring(11, 1) + "M" + cc.Substring(12, 1) + "S" + cc.Substring(13, 1);
                            if (sRecvMode == sModelSet && cnt_mode < 0)
                            {
                                sSetsnmodeResult = "设置模式成功！";
                            }
                            else if (cnt_mode >= 0)
                            {
                                setMode12(num, cnt_mode, addStr);
                            }
                        }
                    }
                    else if (num == 16)
                    {
                        modbusSend(Add, 3, 28, 2);
                        Thread.Sleep(200);
                        string cc = sRecvDataText();
                        if (cc != null && cc.Length == 18)
                        {
                            // The leading letter of a 16-character mode may be A or S. Both texts
                            // are built from the same digits, and whichever one equals sModelSet
                            // is stored as sRecvMode.
                            sRecvModeA = "A" + cc.Substring(6, 1) + "B" + cc.Substring(7, 1) + "D" + cc.Substring(8, 1) + "T" + cc.Substring(9, 1) + "P" + cc.Substring(10, 1) + "U" + cc.Substring(11, 1) + "M" + cc.Substring(12, 1) + "S" + cc.Substring(13, 1);
                            sRecvModeS = "S" + cc.Substring(6, 1) + "B" + cc.Substring(7, 1) + "D" + cc.Substring(8, 1) + "T" + cc.Substring(9, 1) + "P" + cc.Substring(10, 1) + "U" + cc.Substring(11, 1) + "M" + cc.Substring(12, 1) + "S" + cc.Substring(13, 1);
                            if (sRecvModeA == sModelSet && cnt_mode < 0)
                            {
                                sRecvMode = sRecvModeA;
                                sSetsnmodeResult = "设置模式成功！";
                            }
                            else if (sRecvModeS == sModelSet && cnt_mode < 0)
                            {
                                sRecvMode = sRecvModeS;
                                sSetsnmodeResult = "设置模式成功！";
                            }
                            else if (cnt_mode >= 0)
                            {
                                setMode12(num, cnt_mode, addStr);
                            }
                        }
                    }
                    else
                    {
                        // The 23-character form reads 5 registers from 118. A 30-character reply
                        // is 15 bytes, and digits 6 to 21 cover the first 8 data bytes, which are
                        // the four registers just written. The rebuilt text goes only into the
                        // local mode1, not into sRecvMode.
                        modbusSend(Add, 3, 118, 5);        //Read A or S Device
                        Thread.Sleep(500);
                        string mode = sRecvDataText();
                        string mode1;
                        if (mode != null)
                        {
                            if (mode.Length == 30)
                            {
                                mode1 = ("S" + mode.Substring(6, 2) + "B" + mode.Substring(8, 2) + "D" + mode.Substring(10, 2) + "T" + mode.Substring(12, 2) + "P" + mode.Substring(14, 2) + "U" + mode.Substring(16, 2) + "M" + mode.Substring(18, 2) + mode.Substring(20, 2));
                                if (mode1 == sModelSet && cnt_mode < 0)
                                {
                                    sSetsnmodeResult = "设置模式成功！";
                                }
                                else if (cnt_mode >= 0)
                                {
                                    setMode12(num, cnt_mode, addStr);
                                }
                            }
                        }
                    }
                }
            }


        }
        #endregion

        #region ModbusTeset

        /// <summary>
        /// An event handler has to be async void. Awaiting inside try lets an exception from the
        /// read reach the catch and be shown, and finally turns the button back on in every case.
        /// </summary>
        private async void btn_readSequenceMode_Click(object sender, EventArgs e)
        {
            //先禁止点击，避免重复查询发生报错
            btn_read.Enabled = false;
            try
            {
                await readSNModule();
            }
            catch (Exception ex)
            {
                MessageBox.Show($"发生错误: {ex.Message}");
            }
            finally
            {
                btn_read.Enabled = true;   // 无论如何都要恢复按钮
            }
        }

        /// <summary>
        /// Reads the device's data in three awaited blocks plus one further request, decodes it,
        /// and copies the serial number and module text into the SN/mode page's boxes and labels.
        /// </summary>
        private async Task readSNModule()
        {
            HelperWin.UpdateUI(this, () =>
            {
                if (!serialPort1.IsOpen)
                {
                    ResetToDefaultSettings();
                    OpenSelectedPort();
                }
            });
            // The three blocks use function 3 with starting values 0, 45 and 90, in that order;
            // the fourth request follows them.
            await getdataNoCancel(3, 0);
            await getdataNoCancel(3, 45);
            await getdataNoCancel(3, 90);
            getdataDTCorIsSupportSendLongBytes(3, 43, "9");
            // Data03 runs, and the label reports success, only when sDhold holds exactly 540
            // characters. Otherwise nothing is decoded here, and the values copied below are
            // whatever the fields already held.
            if (sDhold.Length == 540)
            {
                Data03();
                label165.Text = "Successful!";
            }
            // sSn30 is preferred; sSn10 is used when sSn30 is empty or null.
            if (sSn30 == "" || sSn30 == null)
            {
                sSn = sSn10;
            }
            else sSn = sSn30;

            HelperWin.UpdateUI(this, () =>
            {
                textBox_mode.Text = sInvModule;     //输出数据到对应的文本框
                textBox35_sn.Text = sSn;
                label171.Text = sSn;
                label166.Text = sSn;
                label170.Text = sInvModule;
                label167.Text = sInvModule;
                // sDhold is cleared so the next read starts from empty text and old data cannot
                // satisfy the length check.
                sDhold = "";
                //modbustest完成后将串口关闭
                if (serialPort1.IsOpen) serialPort1.Close();
            });
        }

        #endregion

        #region 常規设置-SPH调试设置（ReadWriteVar）

        private void groupBox25_Enter(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Shared by the SPH debug Read and Set buttons, which are told apart by the sender's Name.
        /// The Read button toggles. With the text 读取 it sets the form's read flag and changes to
        /// 停止. Pressed again, it clears the flag and returns, and the running poll loop stops at
        /// its next check of read.
        /// </summary>
        private void btn_sphDebugSet_Click(object sender, EventArgs e)
        {
            if (!serialPort1.IsOpen)
            {
                ResetToDefaultSettings();
                OpenSelectedPort();
            }

            Button btn = sender as Button;
            lb_SPHDebugResult.Text = "";
            #region 读取
            if (btn.Name == "btn_sphDebugRead" || btn.Name == "btn_sphDebugSet")
            {

                if (btn.Name == "btn_sphDebugRead" && btn.Text == "读取") //在读取之前先执行判断文本是点击读取还是点击了停止
                {
                    read = true;
                    lb_SPHDebugResult.Text = "读取中...";
                    btn.Text = "停止";
                }
                else if (btn.Name == "btn_sphDebugRead" && btn.Text == "停止")
                {
                    read = false;
                    btn.Text = "读取";
                    return;
                }
            }
            #endregion

            // The work runs on a pool thread. The lambda is async, so StartNew returns a task of a
            // task; Unwrap yields the inner Task<string>, so the continuation waits for the whole
            // operation, including the read loop.
            Task.Factory.StartNew(async () => {
                try
                {
                    string _add = CommonHelper.DeviceAdd;
                    List<string> lstAddStr = new List<string>();
                    // Addresses come from the SPH debug combo box in multi-device mode and from
                    // CommonHelper.DeviceAdd otherwise. With none ticked, the method shows a
                    // message and returns 读取错误.
                    if (isOpenMultiStr == "True")
                    {
                        foreach (KeyValuePair<int, bool> item in uC_MultiCbb_SPHdebug.DicCheck)
                        {
                            if (item.Value)
                            {
                                lstAddStr.Add(item.Key.ToString());
                            }
                        }
                    }
                    else lstAddStr.Add(CommonHelper.DeviceAdd);
                    if (lstAddStr.Count == 0 && isOpenMultiStr == "True")
                    {
                        MessageBox.Show("未选中任何机种,请先选中机种!");
                        btn.Text = "读取";
                        return "读取错误";
                    }
                    string result = "";
                    for (int kk = 0; kk < lstAddStr.Count; kk++)
                    {
                        _add = lstAddStr[kk];
                        if (serialPort1.IsOpen)
                        {
                            switch (btn.Name)
                            {
                                case "btn_sphDebugRead":
                                {
                                    // Polling repeats until the flag is cleared from the UI, and
                                    // only with exactly one address; with several it shows a
                                    // message and returns 读取错误. Each round reads function 3 at
                                    // 1220, function 4 at 1220 and function 4 at 1001 for that
                                    // address.
                                    while (read)
                                    {
                                        if (lstAddStr.Count != 1)
                                        {
                                            if (lstAddStr.Count == 0) MessageBox.Show("未选中任何机种,请先选中机种!");
                                            else MessageBox.Show("当前选中多台机种，请选择1台机种!");
                                            btn.Text = "读取";
                                            return "读取错误";
                                        }

                                        await getDeviceDataAsync(3, 1220, _add);
                                        await getDeviceDataAsync(4, 1220, _add);
                                        await getDeviceDataAsync(4, 1001, _add);
                                    }
                                }
                                    break;
                                case "btn_sphDebugSet":
                                {
                                    List<short> lstdata = new List<short>();
                                    // The six values arrive as text. short.Parse throws on empty,
                                    // non-numeric or out-of-range text (outside -32768 to 32767),
                                    // and the catch below turns that into 错误! with the port
                                    // closed.
                                    short val1 = short.Parse(sPH_DebugModel.ReadWriteVar0);
                                    short val2 = short.Parse(sPH_DebugModel.ReadWriteVar1);
                                    short val3 = short.Parse(sPH_DebugModel.ReadWriteVar2);
                                    short val4 = short.Parse(sPH_DebugModel.ReadWriteVar3);
                                    short val5 = short.Parse(sPH_DebugModel.ReadWriteVar4);
                                    short val6 = short.Parse(sPH_DebugModel.ReadWriteVar5);

                                    lstdata.Add(val1);                             
                                    lstdata.Add(val2);
                                    lstdata.Add(val3);
                                    lstdata.Add(val4);
                                    lstdata.Add(val5);
                                    lstdata.Add(val6);

                                    // The values are built into one write message for register
                                    // 1220 at the parsed device address, and setSingleDataTor
                                    // waits for the reply. The break leaves only the switch, so
                                    // with several addresses each gets the same six values. The
                                    // result text is set once sending returns.
                                    byte[] buff = MessageGenerationModule.GetArrayDataWriteMessage(int.Parse(_add), 1220, lstdata);
                                    setSingleDataTor(buff, 150);
                                    result = "设置成功!";
                                    break;
                                }
                            }
                        }
                    }
                    return result;
                }
                catch (Exception)
                {
                    serialPort1.Close();
                    return "错误!";
                }
            }).Unwrap().ContinueWith(t => {

                // Whatever the outcome, the continuation closes the port and shows the returned
                // text. It is not scheduled on the UI thread, so the label is set through
                // BeginInvoke.
                serialPort1.Close();
                this.BeginInvoke(new Action(() => {
                    lb_SPHDebugResult.Text = t.Result.ToString();
                }));
            });
        }
        #endregion

        #region 菜单栏

        /// <summary>
        /// 检查更新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripMenuItem2_Click_1(object sender, EventArgs e)
        {
            try
            {
                // Creating AutoUpdate is all the handler does. Any exception is written to the
                // event log, and no message is shown.
                AutoUpdate au = new AutoUpdate();
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.EventLog);
            }

        }
        /// <summary>
        /// 用户使用手册
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripButton_UserManual_Click(object sender, EventArgs e)
        {
            bool success = false;
            try
            {
                // The manual is copied from Config\ExportModual under the program folder to the
                // desktop as UserManual_Shinebus.docx, replacing any file of that name. success is
                // set only after the copy returns, so finally shows the export success or failure
                // text from the language table.
                string sourceFile = Service.ProgramDir + "\\Config\\ExportModual\\用户使用手册Shinebus.docx";
                string destinationFile = System.Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory) + @"\" + "UserManual_Shinebus.docx";

                System.IO.File.Copy(sourceFile, destinationFile, true);
                success = true;
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.EventLog);
            }
            finally
            {
                if (success) FrmMesssageBox.ShowMsgBox(PubLangSer.Lang(Langs.LBusinessTip) + PubLangSer.Lang(Langs.BLExportSuccess) + "!\r\n");
                else FrmMesssageBox.ShowMsgBox(PubLangSer.Lang(Langs.LBusinessTip) + PubLangSer.Lang(Langs.BLExportFail) + "!\r\n");
            }
        }

        #region 文件菜单→导出日志

        /// <summary>
        /// 导出日志
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void test2ToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            ToolStripMenuItem toolStripMenuItem = sender as ToolStripMenuItem;

            // The run-data form is created once, on first use. Each toggle passes the checked state to
            // its export control, and switching recording on shows the form.
            if (frmhHistoryData == null)
            {
                frmhHistoryData = new FrmRunData(ShinebusHelperMainUI.DeviceInstance, CommonHelper.DeviceNow);
                // This hint about the desktop Logs folder appears once, when the form is first
                // created.
                ShinebusHelpWin.ShowMessage("提示:导出日志位于桌面Logs文件夹");
            }

            if (toolStripMenuItem != null) frmhHistoryData.uC_ExportRunData.SetCheck(toolStripMenuItem.Checked);
            if (toolStripMenuItem != null && toolStripMenuItem.Checked) frmhHistoryData.Show();

        }

        private void groupBox2_Enter(object sender, EventArgs e)
        {

        }

        private void test2ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Flips the global recording flag and mirrors it on the item. Setting Checked raises
            // CheckedChanged when the value changes.
            CommonHelper.IsRecord = !CommonHelper.IsRecord;
            ToolStripMenuItem toolStripMenuItem = sender as ToolStripMenuItem;
            toolStripMenuItem.Checked = CommonHelper.IsRecord;
        }
        #endregion

        #endregion


        #region 串口通讯

        #region 发送指定byte
        /// <summary>
        /// 发送指定byte
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="mil"></param>
        private string setSingleDataTor(byte[] buffer, int mil = 150)
        {
            // Writes a prepared request frame to the port and waits for a 16-character hex reply.
            // A null buffer only shows a message, and an exception is logged rather than thrown.
            string s = "";
            try
            {
                if (buffer != null)
                {
                    string sz = "";
                    string szRecv = "";
                    string ret = "";
                    int ic = 0;
                    bool bcdflag = false;
                    if (serialPort1.IsOpen)
                    {
                        serialPort1.Write(buffer, 0, buffer.Length);
                        AddData("S", buffer, 0, "");
                        ShinebusHelperMainUI.ShowInformationHandler(true, $"{PubLangSer.Lang(Langs.LSendComPort)}!");
                        // The sent frame is kept in bufferstr only while the ModbusTest page is
                        // selected; on any other page it is cleared.
                        bufferstr = buffer;
                        //只有单个命令下发才会监视 mode=1
                        if (ShinebusHelperMainUI.CurrentSelectedBtnName != "buttonModbusTest") bufferstr = null;
                    }
                    else
                    {
                        ShinebusHelperMainUI.ShowInformationHandler(false, $"{PubLangSer.Lang(Langs.LSendComPortFail)}!");
                    }

                    // Reply fragments are joined until their trimmed length is 16, the size of a
                    // multiple-register write echo, or until 200 polls with a 5 ms sleep each:
                    // about one second plus read time. If a fragment pushes the text past 16
                    // characters, the loop runs on to the limit.
                    while (true)
                    {
                        ret = sRecvDataText();
                        Thread.Sleep(5);
                        ic++;
                        if (ret != null)
                        {
                            sz += ret;
                            if (sz.Trim().Length == 16)
                            {
                                break;
                            }
                        }

                        if (ic == 200)
                        {
                            break;
                        }
                    }

                    szRecv = sz;
                    if (szRecv != null && szRecv.Length == 16)
                    {
                        string fun = szRecv.Substring(2, 2);
                        if (fun != "86" && fun != "83" && fun != "84")
                        {
                            if (fun == "10")
                                bcdflag = true;
                        }
                    }
                }
                else
                {
                    ShinebusHelpWin.ShowMessage("Please Write Correct Value", this);
                }

                return s;
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.EventLog);
                return s;
            }
        }
        #endregion


        #endregion
    }
}
