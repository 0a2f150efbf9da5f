/*
 * Event handlers for a form that reads and edits a device's time-slot schedule over a serial port.
 * Reads send Modbus-style requests, wait 150 ms, and take the reply from sRecvDataText() as a hex
 * string. Before each request, getTimeAddr fills the shared time_X array with register addresses
 * chosen by radioButton5 and comboBox20. The decoders write into shared arrays (Tstart, Tend,
 * Tboxindex, TisEnable, TisWenkend, AllWenkend), and button32_Click copies those into the slot
 * controls. The outcome text goes into sResultText, and the caller shows it.
 */
using Renrano.Core.Interface;
using Renrano.DuiHelpers;
using IniParser.Parser;
using Newtonsoft.Json;
using OpenCvSharp;
using ScottPlot;
using ScottPlot.Plottables;
using ShineBus.SerialPortHelper;
using ShineBus.Model;
using ShineBus.UI;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Reactive.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace ShineBus
{
    public partial class MainForm : Form, IApplication
    {
        /// <summary>
        /// Reads every time slot from the device and fills the slot controls. It makes up to five
        /// attempts, opens the port first and closes it at the end whatever the outcome. With
        /// radioButton5 checked it reads two fixed register blocks in the older layout. Otherwise
        /// it reads the single register at time_X[9], checks its CRC, and then reads 22 registers
        /// from time_X[0] in the newer layout.
        /// </summary>
        private void button32_Click(object sender, EventArgs e)
        {
            // Captured once so that every request in this click goes to the same device address.
            string DeviceAddr = CommonHelper.DeviceAdd;
            ResetToDefaultSettings();
            OpenSelectedPort();
            // Cleared first so a stale result isn't shown while the reads run.
            label241.Text = "";
            if (radioButton5.Checked)
            {
                for (int i = 0; i <= 4; i++)
                {
                    // Function 3, starting at register 3038, for 8 registers: four slots, each a
                    // start register followed by an end register.
                    modbusSend(DeviceAddr, 3, 3038, 8);
                    // Fixed pause so the reply has time to arrive before the receive buffer is
                    // read.
                    Thread.Sleep(150);
                    string str = this.sRecvDataText();
                    if (!string.IsNullOrWhiteSpace(str))
                    {
                        // Characters 2–3 are the function-code byte of the reply. A reply carrying
                        // any of these listed codes is treated as an error and not decoded.
                        string sKW0 = str.Substring(2, 2);
                        if (sKW0 != "86" && sKW0 != "83" && sKW0 != "84" && sKW0 != "90")
                        {
                            // Drops the first three bytes (address, function code, byte count), so
                            // the register data starts at character 0. Each register is then 4 hex
                            // characters.
                            string strSHP0 = str.Remove(0, 6);
                            // Hour is the low 5 bits of the start register's high byte and minute
                            // is its whole low byte. Example: data "880F" gives 0x88 & 0x1F = 8
                            // and 0x0F = 15, shown as "08:15" after zero-padding.
                            int ValS0 = Convert.ToInt32(strSHP0.Substring(0, 2), 16) & 0x1F;
                            int ValF0 = Convert.ToInt32(strSHP0.Substring(2, 2), 16);
                            string Hou0 = Convert.ToString(ValS0).Length == 2 ? Convert.ToString(ValS0) : "0" + Convert.ToString(ValS0);
                            string Minu0 = Convert.ToString(ValF0).Length == 2 ? Convert.ToString(ValF0) : "0" + Convert.ToString(ValF0);
                            this.textBox18.Text = Hou0 + ":" + Minu0;
                            //时间1
                            int ValS00 = Convert.ToInt32(strSHP0.Substring(4, 2), 16) & 0x1F;
                            int ValF00 = Convert.ToInt32(strSHP0.Substring(6, 2), 16);
                            string Hou00 = Convert.ToString(ValS00).Length == 2 ? Convert.ToString(ValS00) : "0" + Convert.ToString(ValS00);
                            string Minu00 = Convert.ToString(ValF00).Length == 2 ? Convert.ToString(ValF00) : "0" + Convert.ToString(ValF00);
                            this.textBox19.Text = Hou00 + ":" + Minu00;
                            //模式1
                            int ValD0 = Convert.ToInt32(strSHP0.Substring(0, 2), 16);
                            this.comboBox7.SelectedIndex = (ValD0 >> 5) & 0x3;
                            this.checkBox7.Checked = System.Convert.ToBoolean((ValD0 >> 7) & 0x1);
                            //时间2
                            int ValS1 = Convert.ToInt32(strSHP0.Substring(8, 2), 16) & 0x1F;
                            int ValF1 = Convert.ToInt32(strSHP0.Substring(10, 2), 16);
                            string Hou1 = Convert.ToString(ValS1).Length == 2 ? Convert.ToString(ValS1) : "0" + Convert.ToString(ValS1);
                            string Minu1 = Convert.ToString(ValF1).Length == 2 ? Convert.ToString(ValF1) : "0" + Convert.ToString(ValF1);
                            this.textBox20.Text = Hou1 + ":" + Minu1;
                            //时间3
                            int ValS2 = Convert.ToInt32(strSHP0.Substring(12, 2), 16) & 0x1F;
                            int ValF2 = Convert.ToInt32(strSHP0.Substring(14, 2), 16);
                            string Hou2 = Convert.ToString(ValS2).Length == 2 ? Convert.ToString(ValS2) : "0" + Convert.ToString(ValS2);
                            string Minu2 = Convert.ToString(ValF2).Length == 2 ? Convert.ToString(ValF2) : "0" + Convert.ToString(ValF2);
                            this.textBox21.Text = Hou2 + ":" + Minu2;
                            //模式2
                            int ValD1 = Convert.ToInt32(strSHP0.Substring(8, 2), 16);
                            this.comboBox8.SelectedIndex = (ValD1 >> 5) & 0x3;
                            this.checkBox8.Checked = System.Convert.ToBoolean((ValD1 >> 7) & 0x1);
                            //时间4
                            int ValS3 = Convert.ToInt32(strSHP0.Substring(16, 2), 16) & 0x1F;
                            int ValF3 = Convert.ToInt32(strSHP0.Substring(18, 2), 16);
                            string Hou3 = Convert.ToString(ValS3).Length == 2 ? Convert.ToString(ValS3) : "0" + Convert.ToString(ValS3);
                            string Minu3 = Convert.ToString(ValF3).Length == 2 ? Convert.ToString(ValF3) : "0" + Convert.ToString(ValF3);
                            this.textBox22.Text = Hou3 + ":" + Minu3;
                            //时间5
                            int ValS4 = Convert.ToInt32(strSHP0.Substring(20, 2), 16) & 0x1F;
                            int ValF4 = Convert.ToInt32(strSHP0.Substring(22, 2), 16);
                            string Hou4 = Convert.ToString(ValS4).Length == 2 ? Convert.ToString(ValS4) : "0" + Convert.ToString(ValS4);
                            string Minu4 = Convert.ToString(ValF4).Length == 2 ? Convert.ToString(ValF4) : "0" + Convert.ToString(ValF4);
                            this.textBox23.Text = Hou4 + ":" + Minu4;
                            //模式3
                            int ValD2 = Convert.ToInt32(strSHP0.Substring(16, 2), 16);
                            this.comboBox9.SelectedIndex = (ValD2 >> 5) & 0x3;
                            this.checkBox10.Checked = System.Convert.ToBoolean((ValD2 >> 7) & 0x1);
                            //时间6
                            int ValS5 = Convert.ToInt32(strSHP0.Substring(24, 2), 16) & 0x1F;
                            int ValF5 = Convert.ToInt32(strSHP0.Substring(26, 2), 16);
                            string Hou5 = Convert.ToString(ValS5).Length == 2 ? Convert.ToString(ValS5) : "0" + Convert.ToString(ValS5);
                            string Minu5 = Convert.ToString(ValF5).Length == 2 ? Convert.ToString(ValF5) : "0" + Convert.ToString(ValF5);
                            this.textBox24.Text = Hou5 + ":" + Minu5;
                            //时间7
                            int ValS6 = Convert.ToInt32(strSHP0.Substring(28, 2), 16) & 0x1F;
                            int ValF6 = Convert.ToInt32(strSHP0.Substring(30, 2), 16);
                            string Hou6 = Convert.ToString(ValS6).Length == 2 ? Convert.ToString(ValS6) : "0" + Convert.ToString(ValS6);
                            string Minu6 = Convert.ToString(ValF6).Length == 2 ? Convert.ToString(ValF6) : "0" + Convert.ToString(ValF6);
                            this.textBox25.Text = Hou6 + ":" + Minu6;
                            //模式4
                            int ValD3 = Convert.ToInt32(strSHP0.Substring(24, 2), 16);
                            this.comboBox10.SelectedIndex = (ValD3 >> 5) & 0x3;
                            this.checkBox12.Checked = System.Convert.ToBoolean((ValD3 >> 7) & 0x1);

                            // No break here, so the loop goes on to the second block. A success on
                            // this block alone still ends in "read failure" if the second block
                            // fails on every attempt.
                            this.sResultText = (this.label1.Text == "端口：" ? "读取成功！" : "read OK!");
                        }
                    }
                    // Second block, registers 3050 to 3059: five more slots in the same byte
                    // layout. These go to textBox26 onward and to textBox36/37.
                    modbusSend(DeviceAddr, 3, 3050, 10);
                    Thread.Sleep(150);
                    string str2 = this.sRecvDataText();
                    // A full reply is 50 characters: 6 for the header, 40 for the 10 registers and
                    // 4 for the CRC. Any other length counts as a failed attempt.
                    if ((str2 != null) && (str2.Length == 50))
                    {
                        string sKW0 = str2.Substring(2, 2);
                        if (sKW0 != "86" && sKW0 != "83" && sKW0 != "84" && sKW0 != "90")
                        {
                            string strSHP1 = str2.Remove(0, 6);
                            int ValS0 = Convert.ToInt32(strSHP1.Substring(0, 2), 16) & 0x1F;
                            int ValF0 = Convert.ToInt32(strSHP1.Substring(2, 2), 16);
                            string Hou0 = Convert.ToString(ValS0).Length == 2 ? Convert.ToString(ValS0) : "0" + Convert.ToString(ValS0);
                            string Minu0 = Convert.ToString(ValF0).Length == 2 ? Convert.ToString(ValF0) : "0" + Convert.ToString(ValF0);
                            this.textBox26.Text = Hou0 + ":" + Minu0;
                            //时间1
                            int ValS00 = Convert.ToInt32(strSHP1.Substring(4, 2), 16) & 0x1F;
                            int ValF00 = Convert.ToInt32(strSHP1.Substring(6, 2), 16);
                            string Hou00 = Convert.ToString(ValS00).Length == 2 ? Convert.ToString(ValS00) : "0" + Convert.ToString(ValS00);
                            string Minu00 = Convert.ToString(ValF00).Length == 2 ? Convert.ToString(ValF00) : "0" + Convert.ToString(ValF00);
                            this.textBox27.Text = Hou00 + ":" + Minu00;
                            //模式1
                            int ValD0 = Convert.ToInt32(strSHP1.Substring(0, 2), 16);
                            this.comboBox11.SelectedIndex = (ValD0 >> 5) & 0x3;
                            this.checkBox14.Checked = System.Convert.ToBoolean((ValD0 >> 7) & 0x1);
                            //时间2
                            int ValS1 = Convert.ToInt32(strSHP1.Substring(8, 2), 16) & 0x1F;
                            int ValF1 = Convert.ToInt32(strSHP1.Substring(10, 2), 16);
                            string Hou1 = Convert.ToString(ValS1).Length == 2 ? Convert.ToString(ValS1) : "0" + Convert.ToString(ValS1);
                            string Minu1 = Convert.ToString(ValF1).Length == 2 ? Convert.ToString(ValF1) : "0" + Convert.ToString(ValF1);
                            this.textBox28.Text = Hou1 + ":" + Minu1;
                            //时间3
                            int ValS2 = Convert.ToInt32(strSHP1.Substring(12, 2), 16) & 0x1F;
                            int ValF2 = Convert.ToInt32(strSHP1.Substring(14, 2), 16);
                            string Hou2 = Convert.ToString(ValS2).Length == 2 ? Convert.ToString(ValS2) : "0" + Convert.ToString(ValS2);
                            string Minu2 = Convert.ToString(ValF2).Length == 2 ? Convert.ToString(ValF2) : "0" + Convert.ToString(ValF2);
                            this.textBox29.Text = Hou2 + ":" + Minu2;
                            //模式2
                            int ValD1 = Convert.ToInt32(strSHP1.Substring(8, 2), 16);
                            this.comboBox12.SelectedIndex = (ValD1 >> 5) & 0x3;
                            this.checkBox16.Checked = System.Convert.ToBoolean((ValD1 >> 7) & 0x1);
                            //时间4
                            int ValS3 = Convert.ToInt32(strSHP1.Substring(16, 2), 16) & 0x1F;
                            int ValF3 = Convert.ToInt32(strSHP1.Substring(18, 2), 16);
                            string Hou3 = Convert.ToString(ValS3).Length == 2 ? Convert.ToString(ValS3) : "0" + Convert.ToString(ValS3);
                            string Minu3 = Convert.ToString(ValF3).Length == 2 ? Convert.ToString(ValF3) : "0" + Convert.ToString(ValF3);
                            this.textBox30.Text = Hou3 + ":" + Minu3;
                            //时间5
                            int ValS4 = Convert.ToInt32(strSHP1.Substring(20, 2), 16) & 0x1F;
                            int ValF4 = Convert.ToInt32(strSHP1.Substring(22, 2), 16);
                            string Hou4 = Convert.ToString(ValS4).Length == 2 ? Convert.ToString(ValS4) : "0" + Convert.ToString(ValS4);
                            string Minu4 = Convert.ToString(ValF4).Length == 2 ? Convert.ToString(ValF4) : "0" + Convert.ToString(ValF4);
                            this.textBox31.Text = Hou4 + ":" + Minu4;
                            //模式3
                            int ValD2 = Convert.ToInt32(strSHP1.Substring(16, 2), 16);
                            this.comboBox13.SelectedIndex = (ValD2 >> 5) & 0x3;
                            this.checkBox18.Checked = System.Convert.ToBoolean((ValD2 >> 7) & 0x1);
                            //时间6
                            int ValS5 = Convert.ToInt32(strSHP1.Substring(24, 2), 16) & 0x1F;
                            int ValF5 = Convert.ToInt32(strSHP1.Substring(26, 2), 16);
                            string Hou5 = Convert.ToString(ValS5).Length == 2 ? Convert.ToString(ValS5) : "0" + Convert.ToString(ValS5);
                            string Minu5 = Convert.ToString(ValF5).Length == 2 ? Convert.ToString(ValF5) : "0" + Convert.ToString(ValF5);
                            this.textBox32.Text = Hou5 + ":" + Minu5;
                            //时间7
                            int ValS6 = Convert.ToInt32(strSHP1.Substring(28, 2), 16) & 0x1F;
                            int ValF6 = Convert.ToInt32(strSHP1.Substring(30, 2), 16);
                            string Hou6 = Convert.ToString(ValS6).Length == 2 ? Convert.ToString(ValS6) : "0" + Convert.ToString(ValS6);
                            string Minu6 = Convert.ToString(ValF6).Length == 2 ? Convert.ToString(ValF6) : "0" + Convert.ToString(ValF6);
                            this.textBox33.Text = Hou6 + ":" + Minu6;
                            //模式4
                            int ValD3 = Convert.ToInt32(strSHP1.Substring(24, 2), 16);
                            this.comboBox14.SelectedIndex = (ValD3 >> 5) & 0x3;
                            this.checkBox20.Checked = System.Convert.ToBoolean((ValD3 >> 7) & 0x1);

                            //时间 8
                            int ValS7 = Convert.ToInt32(strSHP1.Substring(32, 2), 16) & 0x1F;
                            int ValF7 = Convert.ToInt32(strSHP1.Substring(34, 2), 16);
                            string Hou7 = Convert.ToString(ValS7).Length == 2 ? Convert.ToString(ValS7) : "0" + Convert.ToString(ValS7);
                            string Minu7 = Convert.ToString(ValF7).Length == 2 ? Convert.ToString(ValF7) : "0" + Convert.ToString(ValF7);
                            this.textBox36.Text = Hou7 + ":" + Minu7;
                            //时间 9
                            int ValS8 = Convert.ToInt32(strSHP1.Substring(36, 2), 16) & 0x1F;
                            int ValF8 = Convert.ToInt32(strSHP1.Substring(38, 2), 16);
                            string Hou8 = Convert.ToString(ValS8).Length == 2 ? Convert.ToString(ValS8) : "0" + Convert.ToString(ValS8);
                            string Minu8 = Convert.ToString(ValF8).Length == 2 ? Convert.ToString(ValF8) : "0" + Convert.ToString(ValF8);
                            this.textBox37.Text = Hou8 + ":" + Minu8;
                            //模式 5
                            int ValD4 = Convert.ToInt32(strSHP1.Substring(32, 2), 16);
                            this.comboBox15.SelectedIndex = (ValD4 >> 5) & 0x3;
                            this.checkBox22.Checked = System.Convert.ToBoolean((ValD4 >> 7) & 0x1);



                            this.sResultText = (this.label1.Text == "端口：" ? "读取成功！" : "read OK!");
                            // Only a good second block ends the retry loop early. In that case the
                            // first block has also been decoded during this same attempt.
                            break;
                        }
                    }
                    // The fifth attempt fell through without a break, so the failure text replaces
                    // any success text set earlier in the loop.
                    if (i == 4)
                    {
                        this.sResultText = (this.label1.Text == "端口：" ? "读取失败！" : "read failure");
                        break;
                    }
                }
            }
            else
            {
                for (int A = 0; A <= 4; A++)
                {
                    // Reads the one register at time_X[9] that holds the two values and the flag
                    // for textBox60, textBox61 and checkBox96. Its address depends on comboBox20
                    // (see getTimeAddr).
                    modbusSend(DeviceAddr, 3, time_X[9], 1);
                    Thread.Sleep(150);
                    string strSHP3 = this.sRecvDataText();
                    // A one-register reply is 14 characters: 6 for the header, 4 for the data and
                    // 4 for the CRC.
                    if (strSHP3 != null
                        && strSHP3.Length == 14)
                    {
                        // The first 10 characters are the bytes the CRC covers. crcHL returns its
                        // two bytes as hex strings, and they are compared, ignoring case, with the
                        // last 4 characters of the reply.
                        string  GetString = strSHP3.Substring(0, Convert.ToInt16(10));
                        byte[] bytes = CRCHelper.strToHexByte(GetString);
                        string[] values = crcHL(bytes);
                        string  crc_Str = strSHP3.Substring(10, 4);
                        if (strSHP3 != null && crc_Str.Trim().ToUpper() == (values[0] + values[1]).Trim().ToUpper())
                        {
                            string sKW0 = strSHP3.Substring(2, 2);
                            // This check leaves out "90", unlike the other reply checks in this
                            // file.
                            if (sKW0 != "86" && sKW0 != "83" && sKW0 != "84")
                            {
                                // After the header is removed, characters 0–3 are the register
                                // value and 4–7 the CRC.
                                strSHP3 = strSHP3.Remove(0, 6);
                                int ValS4 = 0;
                                int ValF4 = 0;
                                int Valm4 = 0;
                                // Choices above index 4 pack the register differently. Example
                                // "8C05": the high byte 0x8C gives value 0x0C = 12 and flag bit 7
                                // = 1, and the low byte gives 5. Otherwise "0153" gives 3 from
                                // character 3, 5 from character 2, and flag byte 0x01.
                                if (comboBox20.SelectedIndex > 4)
                                {
                                    int ValS41 = Convert.ToInt32(strSHP3.Substring(0, 2), 16);
                                    ValF4 = Convert.ToInt32(strSHP3.Substring(2, 2), 16);
                                    ValS4 = ValS41 & 0x7F;
                                    Valm4 = (ValS41 >> 7) & 0x1;
                                }
                                else
                                {
                                    ValS4 = Convert.ToInt32(strSHP3.Substring(3, 1), 16);
                                    ValF4 = Convert.ToInt32(strSHP3.Substring(2, 1), 16);
                                    Valm4 = Convert.ToInt32(strSHP3.Substring(0, 2), 16);
                                }
                                this.textBox60.Text = ValS4.ToString();
                                this.textBox61.Text = ValF4.ToString();
                                // Only bit 0 of Valm4 drives the checkbox. In the index > 4
                                // layout, Valm4 is already 0 or 1.
                                this.checkBox96.Checked = Convert.ToBoolean(Valm4 & 0x1);


                                // 22 registers from time_X[0] cover all nine slots, at two
                                // registers per slot, in every address layout getTimeAddr
                                // produces.
                                modbusSend(DeviceAddr, 3, time_X[0], 22);
                                Thread.Sleep(150);
                                string strSHP = this.sRecvDataText();
                                if (!string.IsNullOrWhiteSpace(strSHP))
                                {
                                    string sKW = strSHP.Substring(2, 2);
                                    if (sKW != "86" && sKW != "83" && sKW != "84" && sKW != "90")
                                    {
                                        string strSHP_NEW = strSHP.Remove(0, 6);
                                        // In the 3038 layout, slots 5–9 start at 3050. Removing
                                        // characters 32–47 (registers 3046–3049) makes all nine
                                        // slots contiguous, 8 characters each, as getTimeTLXUS
                                        // expects.
                                        if (time_X[0] == 3038)
                                            strSHP_NEW = strSHP_NEW.Remove(32, 16);

                                        // The parallel arrays are in slot order. Entry J of each
                                        // array belongs to slot J + 1, matching the index passed
                                        // to getTimeTLXUS.
                                        TextBox[] textBox_s = { textBox18, textBox20, textBox22, textBox24, textBox26, textBox28, textBox30, textBox32, textBox36 };
                                        TextBox[] textBox_f = { textBox19, textBox21, textBox23, textBox25, textBox27, textBox29, textBox31, textBox33, textBox37 };
                                        ComboBox[] comboBox1 = { comboBox7, comboBox8, comboBox9, comboBox10, comboBox11, comboBox12, comboBox13, comboBox14, comboBox15 };
                                        CheckBox[] checkBox1 = { checkBox7, checkBox8, checkBox10, checkBox12, checkBox14,
                            checkBox16,checkBox18, checkBox20,checkBox22, };

                                        CheckBox[] checkBox_Wkend = { checkBox86, checkBox87, checkBox88, checkBox89, checkBox90,
                            checkBox91,checkBox92, checkBox93,checkBox94, };

                                        CheckBox[] checkBox_Allkend = { checkBox104, checkBox105, checkBox106, checkBox107, checkBox108,
                            checkBox109, checkBox110, checkBox111,checkBox112 };

                                        // getTimeTLXUS must run before its slot's controls are
                                        // read, because it fills the shared arrays at index J that
                                        // are copied out on the next lines.
                                        for (int J = 0; J < 9; J++)
                                        {
                                            this.getTimeTLXUS(strSHP_NEW, J);
                                            textBox_s[J].Text = Tstart[J];
                                            textBox_f[J].Text = Tend[J];

                                            comboBox1[J].SelectedIndex = Tboxindex[J];

                                            checkBox1[J].Checked = TisEnable[J];

                                            checkBox_Wkend[J].Checked = TisWenkend[J];
                                            checkBox_Allkend[J].Checked = AllWenkend[J];
                                        }
                                        this.sResultText = (this.label1.Text == "端口：" ? "读取成功！" : "read OK!");
                                        // Success ends the retry loop. The earlier single-register
                                        // read is repeated on every attempt until this block
                                        // decodes.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    if (A == 4)
                    {
                        this.sResultText = (this.label1.Text == "端口：" ? "读取失败！" : "read failure");
                        break;
                    }
                }
            }
            // sResultText is shown only after all attempts, so the label shows the final outcome
            // alone.
            this.label241.Text = this.sResultText;
            // Closes the port that OpenSelectedPort opened at the start of the click.
            if (serialPort1.IsOpen)
            {
                serialPort1.Close();
            }
        }

        /// <summary>
        /// Decodes slot index from the newer layout, where each slot is 8 hex characters at offset
        /// 8 * index: a start register then an end register. It writes the results into the shared
        /// arrays at that index.
        /// </summary>
        private void getTimeTLXUS(string hexData,int index)
        {
            //开始和结束的时间
            int ValS0 = Convert.ToInt32(hexData.Substring(8 * index, 4), 16) & 0x7F;
            int ValS1 = (Convert.ToInt32(hexData.Substring(8 * index, 4), 16) >> 7) & 0x1F;
            string Hou0 = Convert.ToString(ValS1).Length == 2 ? Convert.ToString(ValS1) : "0" + Convert.ToString(ValS1);
            string Minu0 = Convert.ToString(ValS0).Length == 2 ? Convert.ToString(ValS0) : "0" + Convert.ToString(ValS0);
            int ValF3 = (Convert.ToInt32(hexData.Substring(8 * index + 4, 4), 16) >> 7) & 0x1F;
            int ValF4 = Convert.ToInt32(hexData.Substring(8 * index+4, 4), 16) & 0x7F;
            string Hou1 = Convert.ToString(ValF3).Length == 2 ? Convert.ToString(ValF3) : "0" + Convert.ToString(ValF3);
            string Minu1 = Convert.ToString(ValF4).Length == 2 ? Convert.ToString(ValF4) : "0" + Convert.ToString(ValF4);

            // The start register's high byte carries the mode in bits 4–6 and the enable flag in
            // bit 7. Example: 0x94 gives mode (0x94 >> 4) & 0x7 = 1 and enabled = 1.
            int ValD0 = (Convert.ToInt32(hexData.Substring(8 * index, 2), 16));
            // The first hex digit of the end register, bits 12–15, holds the day-type flags in its
            // low two bits. Example: 0x1A1E gives digit 1.
            int valc0 =Convert.ToInt32(hexData.Substring(8 * index+4, 1), 16);
            Tstart[index] = Hou0 + ":" + Minu0;
            Tend[index] = Hou1 + ":" + Minu1;
            // Only modes 0–3 map to combo entries. A value of 4–7 is stored as 0 so the caller's
            // SelectedIndex assignment stays in range.
            int m = (ValD0 >> 4) & 0x7;
            if (m < 4)
                Tboxindex[index] = m;
            else
            {
                Tboxindex[index] = 0;
                // The message box is modal and blocks the read loop until it is dismissed. It
                // names the 1-based slot number and the rejected mode value.
                System.Windows.Forms.MessageBox.Show(string.Format("Time{0} 读取错误,没有index={1}的选项!", index + 1, m));
            }
            TisEnable[index] = System.Convert.ToBoolean((ValD0 >> 7) & 0x1);
            // Value 2 sets only AllWenkend and value 1 sets only TisWenkend. Value 3 matches no
            // branch, so both arrays keep whatever they held for this index before.
            int m2 = (valc0 & 0x3);
            if (m2 == 2)
            {

                AllWenkend[index] = true;
                TisWenkend[index] = false;

            }
            else if (m2 == 1)
            {

                AllWenkend[index] = false;
                TisWenkend[index] = true;

            }
            else if (m2 == 0)
            {

                TisWenkend[index] = false;
                AllWenkend[index] = false;

            }


        }
        /// <summary>
        /// Same decoding as getTimeTLXUS but for one slot at offset 0 of hexData. The result is
        /// stored at index. Here the mode goes in without the 0–3 range check or message box.
        /// </summary>
        private void getTimeTLXUSsgl(string hexData, int index)
        {
            //开始和结束的时间
            int ValS0 = Convert.ToInt32(hexData.Substring(0, 4), 16) & 0x7F;
            int ValS1 = (Convert.ToInt32(hexData.Substring( 0, 4), 16) >> 7) & 0x1F;
            string Hou0 = Convert.ToString(ValS1).Length == 2 ? Convert.ToString(ValS1) : "0" + Convert.ToString(ValS1);
            string Minu0 = Convert.ToString(ValS0).Length == 2 ? Convert.ToString(ValS0) : "0" + Convert.ToString(ValS0);
            int ValF3 = (Convert.ToInt32(hexData.Substring(4, 4), 16) >> 7) & 0x1F;
            int ValF4 = Convert.ToInt32(hexData.Substring(4, 4), 16) & 0x7F;
            string Hou1 = Convert.ToString(ValF3).Length == 2 ? Convert.ToString(ValF3) : "0" + Convert.ToString(ValF3);
            string Minu1 = Convert.ToString(ValF4).Length == 2 ? Convert.ToString(ValF4) : "0" + Convert.ToString(ValF4);

            int ValD0 = (Convert.ToInt32(hexData.Substring(0, 2), 16));
            int valc0 = Convert.ToInt32(hexData.Substring(4, 1), 16);
            Tstart[index] = Hou0 + ":" + Minu0;
            Tend[index] = Hou1 + ":" + Minu1;
            // Mode can be anything from 0 to 7 here, because the three bits are stored directly.
            Tboxindex[index] = (ValD0 >> 4) & 0x7;
            TisEnable[index] = System.Convert.ToBoolean((ValD0 >> 7) & 0x1);
            // As in getTimeTLXUS, value 3 leaves both day-type flags at their previous values.
            int m2 = (valc0 & 0x3);
            if (m2 == 2)
            {
                AllWenkend[index] = true;
                TisWenkend[index] = false;

            }
            else if (m2 == 1)
            {

                AllWenkend[index] = false;
                TisWenkend[index] = true;

            }
            else if (m2 == 0)
            {

                TisWenkend[index] = false;
                AllWenkend[index] = false;

            }


        }
        /// <summary>
        /// Decodes one slot in the older byte layout: hour in the low 5 bits of the high byte,
        /// minute as the whole low byte. Example: start bytes 0xA8 0x0F give hour 0xA8 &amp; 0x1F =
        /// 8 and minute 15, "08:15", with enabled = bit 7 = 1 and mode = (0xA8 &gt;&gt; 5) &amp;
        /// 0x3 = 1.
        /// </summary>
        private void getTimeTLXsgl(string hexData, int index)
        {
            int ValS0 = Convert.ToInt32(hexData.Substring(0, 2), 16) & 0x1F;
            int ValF0 = Convert.ToInt32(hexData.Substring(2, 2), 16);
            string Hou0 = Convert.ToString(ValS0).Length == 2 ? Convert.ToString(ValS0) : "0" + Convert.ToString(ValS0);
            string Minu0 = Convert.ToString(ValF0).Length == 2 ? Convert.ToString(ValF0) : "0" + Convert.ToString(ValF0);
            // The end time is read from characters 4–7 the same way as the start time. The upper
            // three bits of its high byte are not used.
            int ValS1 = Convert.ToInt32(hexData.Substring(4, 2), 16) & 0x1F;
            int ValF1 = Convert.ToInt32(hexData.Substring(6, 2), 16);
            string Hou1 = Convert.ToString(ValS1).Length == 2 ? Convert.ToString(ValS1) : "0" + Convert.ToString(ValS1);
            string Minu1 = Convert.ToString(ValF1).Length == 2 ? Convert.ToString(ValF1) : "0" + Convert.ToString(ValF1);
            int ValD0 = Convert.ToInt32(hexData.Substring(0, 2), 16);
            Tstart[index] = Hou0 + ":" + Minu0;
            Tend[index] = Hou1 + ":" + Minu1;

            // Masking with 0x3 limits m to 0–3, so it always falls in the first branch below.
            int m = (ValD0 >> 5) & 0x3;
            if (m < 4)
                Tboxindex[index] = m;
            else
            {
                Tboxindex[index] = 0;
                System.Windows.Forms.MessageBox.Show(string.Format("Time{0} 读取错误,没有index={1}的选项!", index + 1,m));
            }
            TisEnable[index] = System.Convert.ToBoolean((ValD0 >> 7) & 0x1);

        }
        /// <summary>
        /// Sends data0 and data1 to the register address time_X[index] through vModbusSend1002,
        /// trying up to five times with a 150 ms wait each. It only sets sResultText and does not
        /// open or close the port itself, so time_X must already be filled by getTimeAddr.
        /// </summary>
        void setTimeTLX(string add, int index, short data0,short data1)
        {
             
                for (int i = 0; i <= 4; i++)
                {
                    vModbusSend1002(add, time_X[index], data0, data1);
                    Thread.Sleep(150);
                    string str0 = this.sRecvDataText();
                    if (!string.IsNullOrWhiteSpace(str0))
                    {
                        string sKW0 = str0.Substring(2, 2);
                        // Any non-empty reply whose function-code byte isn't one of the listed
                        // error codes counts as success, and the method returns at once.
                        if (sKW0 != "86" && sKW0 != "83" && sKW0 != "84" && sKW0 != "90")
                        {
                            sResultText = (this.label1.Text == "端口：" ? "设置成功！" : "set OK!");
                            return;
                        }
                    }
                    // After the fifth failed reply, the failure text is set before returning.
                    if (i == 4)
                    {
                        sResultText = (this.label1.Text == "端口：" ? "设置失败" : "set failure");
                        return;
                    }
                }
        }

        /// <summary>
        /// Recomputes time_X for the newly chosen entry, then switches the column labels. Entries
        /// above index 4 relabel the two columns "Month" and "Day" and hide the weekend checkboxes
        /// and two labels. The other entries restore "Start" and "End" and show them again.
        /// </summary>
        private void comboBox20_SelectedIndexChanged(object sender, EventArgs e)
        {
            getTimeAddr();
            CheckBox[] checkBox_Wkend = { checkBox86, checkBox87, checkBox88, checkBox89, checkBox90,
                            checkBox91,checkBox92, checkBox93,checkBox94, };

            CheckBox[] checkBox_Allkend = { checkBox104, checkBox105, checkBox106, checkBox107, checkBox108,
                            checkBox109, checkBox110, checkBox111,checkBox112 };
            // Index 4 counts as a Start/End choice here, matching the index > 4 test in
            // button32_Click's register decoding.
            if (comboBox20.SelectedIndex > 4)
            {
                label259.Text = "Month";
                label257.Text = "Day";
                label864.Visible = false;
                label575.Visible = false;

                for (int J = 0; J < (checkBox_Wkend.Length); J++)
                {
                    checkBox_Wkend[J].Visible = false;
                    checkBox_Allkend[J].Visible = false;
                }
            }
            else
            {
                label259.Text = "Start";
                label257.Text = "End";
                label864.Visible = true;
                label575.Visible = true;

                for (int J = 0; J < (checkBox_Wkend.Length); J++)
                {
                    checkBox_Wkend[J].Visible = true;
                    checkBox_Allkend[J].Visible = true;
                }
            }
        }

        /// <summary>
        /// Runs on both check and uncheck, so time_X is refreshed either way. Only when the button
        /// becomes checked does it hide the comboBox20-driven controls and the weekend checkboxes,
        /// clear radioButton7, and put panel13 into tableLayoutPanel28 in place of
        /// uc_DryContactFunction.
        /// </summary>
        private void radioButton5_CheckedChanged(object sender, EventArgs e)
        {
            getTimeAddr();
            if (radioButton5.Checked == true)
            {
                
                CheckBox[] checkBox_Wkend = { checkBox86, checkBox87, checkBox88, checkBox89, checkBox90,
                            checkBox91,checkBox92, checkBox93,checkBox94, };

                CheckBox[] checkBox_Allkend = { checkBox104, checkBox105, checkBox106, checkBox107, checkBox108,
                            checkBox109, checkBox110, checkBox111,checkBox112 };

             
                    for (int J = 0; J < (checkBox_Wkend.Length); J++)
                    {
                        checkBox_Wkend[J].Visible = false;
                        checkBox_Allkend[J].Visible = false;
                    }
                comboBox20.Visible = false;
                textBox60.Visible = false;
                textBox61.Visible = false;
                checkBox96.Visible = false;
                checkBox95.Visible = false;
                button62.Visible = false;
                label259.Visible = false;
                label257.Visible = false;
                label864.Visible = false;
                label575.Visible = false;
                radioButton7.Checked = false;
                this.tableLayoutPanel28.Controls.Remove(this.uc_DryContactFunction);
                // panel13 goes into column 0, row 2 of tableLayoutPanel28, the cell freed by
                // removing uc_DryContactFunction.
                this.tableLayoutPanel28.Controls.Add(this.panel13, 0, 2);
                this.panel13.Visible = true;
                this.panel89.Visible = false;

            }




        }

        /// <summary>
        /// Mirror of radioButton5_CheckedChanged for the other mode. When checked it shows the
        /// comboBox20-driven controls, the weekend checkboxes and panel89, and makes the same panel
        /// swap in tableLayoutPanel28.
        /// </summary>
        private void radioButton6_CheckedChanged(object sender, EventArgs e)
        {
            getTimeAddr();
            if (radioButton6.Checked == true)
            {
                

                CheckBox[] checkBox_Wkend = { checkBox86, checkBox87, checkBox88, checkBox89, checkBox90,
                            checkBox91,checkBox92, checkBox93,checkBox94, };

                CheckBox[] checkBox_Allkend = { checkBox104, checkBox105, checkBox106, checkBox107, checkBox108,
                            checkBox109, checkBox110, checkBox111,checkBox112 };

             
                    for (int J = 0; J < (checkBox_Wkend.Length); J++)
                    {
                        checkBox_Wkend[J].Visible = true;
                        checkBox_Allkend[J].Visible = true;
                    }

                comboBox20.Visible = true;
                textBox60.Visible = true;
                textBox61.Visible = true;
                checkBox96.Visible = true;
                checkBox95.Visible = true;
                button62.Visible = true;
                label259.Visible = true;
                label257.Visible = true;
                label864.Visible = true;
                label575.Visible = true;
                radioButton7.Checked = false;
                this.tableLayoutPanel28.Controls.Remove(this.uc_DryContactFunction);
                this.tableLayoutPanel28.Controls.Add(this.panel13, 0, 2);
                this.panel89.Visible = true;
                this.panel13.Visible = true;
            }
        }

        /// <summary>
        /// Returns the shortest text between the first match of startstr and the next match of
        /// endstr. A lookbehind and a lookahead leave the delimiters out. Example: "key=12;" with
        /// "key=" and ";" gives "12". Both delimiters are inserted as regex patterns, so their
        /// special characters take effect. With no match, Match.Value is an empty string.
        /// </summary>
        public static string MidStrEx_New(string sourse, string startstr, string endstr)
        {
            Regex rg = new Regex("(?<=(" + startstr + "))[.\\s\\S]*?(?=(" + endstr + "))", RegexOptions.Multiline | RegexOptions.Singleline);
            return rg.Match(sourse).Value;
        }

        /// <summary>
        /// Fills time_X, where entries 0–8 are slot start addresses and entry 9 is the
        /// single-register address read by button32_Click. With radioButton5 checked, or with
        /// comboBox20 at index 4, slots 1–4 are at 3038–3044 and slots 5–9 at 3050–3058.
        /// </summary>
        private void getTimeAddr()
        {
            if (radioButton5.Checked)
            {
                for (int i = 0; i < 4; i++)
                {
                    time_X[i] = (short)(3038 + 2 * i);
                }
                // For i = 4, this gives 3042 + 8 = 3050, leaving a gap after 3044. button32_Click
                // removes that gap when it reads from 3038. time_X[9] is not changed on this path.
                for (int i = 4; i < 9; i++)
                {
                    time_X[i] = (short)(3042 + 2 * i);
                }
            }
            else
            {
                int index = comboBox20.SelectedIndex;
                // Each of these four indexes has its own 18-register block. Example: index 1 gives
                // slots 3147, 3149 up to 3163, and time_X[9] = 3126. An index of -1 (no selection)
                // also takes this branch, giving 3111 onward and 3124.
                if (index < 4)
                {
                    for (int i = 0; i < 9; i++)
                    {
                        time_X[i] = (short)(3129 + 18 * index + 2 * i);
                    }
                    time_X[9] = (short)(3125 + index);
                }
                else if (index == 5)
                {
                    for (int i = 0; i < 9; i++)
                    {
                        time_X[i] = (short)(3202 + 2 * i);
                    }
                    time_X[9] = 3201;
                }
                else if (index == 6)
                {
                    for (int i = 0; i < 9; i++)
                    {
                        time_X[i] = (short)(3221 + 2 * i);
                    }
                    time_X[9] = 3220;
                }
                else if (index == 4)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        time_X[i] = (short)(3038 + 2 * i);
                    }
                    for (int i = 4; i < 9; i++)
                    {
                        time_X[i] = (short)(3042 + 2 * i);
                    }
                    time_X[9] = 3239;
                }
            }
        }

        /// <summary>
        /// The getter reports BSkin. The setter ignores the assigned value and always sets BSkin to
        /// false.
        /// </summary>
        public bool bSkin
        {
            get { return BSkin; }
            set
            {
                BSkin = false;
            }
        }

        /// <summary>
        /// Reapplies the form's style by calling loadStyle.
        /// </summary>
        private void button46_Click(object sender, EventArgs e)
        {
            loadStyle();
        }
    }
}
