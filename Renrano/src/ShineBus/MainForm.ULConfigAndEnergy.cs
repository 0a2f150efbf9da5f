/*
 * Runs two pages of the main form that talk to a device over serialPort1 using Modbus-style
 * request and reply frames checked by CRC. Clicking a mode label sets funcUL and refills
 * comboBox19. The combo selection sets iSetCfgIndex and the unit hint, and setConfigUL0/1/2 turn
 * iSetCfgIndex into a register write through setDataA, or for one mode-2 item into a read that
 * fills sGIPdatas. The energy button runs getEnergy on workThread, which collects nine
 * 125-register blocks into the shared field a and decodes a date, a total and day, month and year
 * arrays from it. Worker code leaves its results in shared fields (result, texbox, sGIPdatas, the
 * energy arrays), and only ULShow and chart3Show, marshalled to the UI thread, copy them into
 * controls.
 */
using Renrano.Component;
using Renrano.Core;
using Renrano.Core.Interface;
using Renrano.DuiHelpers;
using Renrano.Shinebus.Properties;
using Renrano.ThirdPartAssistantProcess;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace ShineBus
{
    public partial class MainForm : Form, IApplication
    {
        /// <summary>
        /// Also runs when setcomboBox19 resets the index to 0. It clears the previous result and
        /// shown values, then picks the unit hint, image or extra panel that fits the current
        /// funcUL mode.
        /// </summary>
        private void comboBox19_SelectedIndexChanged(object sender, EventArgs e)// 从下拉框选配置参数的方式
        {
            try
            {
                checkBox83.Visible = true;
                checkBox83.Checked = false;
                checkBox82.Visible = false;
                checkBox82.Checked = false;
                label684.Text = "";
                textBox53.Text = "";
                // iSetCfgIndex is the shared selection that setConfigUL0/1/2 switch on, so it has
                // to be set here before any of them runs.
                iSetCfgIndex = comboBox19.SelectedIndex;

                // k2 lists the mode-0 items shown as %, and k3 and k14 list the mode-1 items shown
                // as % and ms. They line up with setConfigUL0/1: every k2 and k3 index passes 10
                // to setDataA, while every k14 index and mode-0 indexes 13 to 21 pass 0.05.
                int[] k2 = { 0, 1, 4, 5, 8, 9, 12, 22, 23, 24, 25 };
                int[] k3 = { 8, 10, 12, 14, 16 };
                int[] k14 = { 1, 3, 5, 7, 9, 11, 13, 15, 17};

                groupBox33.Visible = false;
                pictureBox11.Visible = false;
                if (funcUL == 0)
                {
                    // The loop writes "" on each mismatch and stops at the first match, so the
                    // label ends as % only when the index is in k2. For example, index 9 hits the
                    // sixth entry and keeps %, while index 2 leaves the label empty.
                    for (int i = 0; i < k2.Length; i++) { if (iSetCfgIndex == k2[i]) { label704.Text = "%";break; } else label704.Text = ""; }
                    // These ranges override the loop's result: index 13 ends as ms and index 26 as
                    // %.
                    if (iSetCfgIndex >= 13 && iSetCfgIndex <= 21) { label704.Text = "ms"; }
                    if (iSetCfgIndex >= 26 && iSetCfgIndex <= 27) { label704.Text = "%"; }
                }
                else if (funcUL == 1)
                {
                    for (int i = 0; i < k3.Length; i++) { if (iSetCfgIndex == k3[i]) { label704.Text = "%"; break; } else label704.Text = ""; }
                    // This loop has no else branch, so it only overrides the k3 pass. Index 11
                    // becomes ms, index 10 stays % and index 0 stays empty.
                    for (int i = 0; i < k14.Length; i++) { if (iSetCfgIndex == k14[i]) { label704.Text = "ms"; break; } }
                    pictureBox11.Size = new System.Drawing.Size(400, 218);
                    pictureBox11.Location = new Point(472, 75);
                    pictureBox11.Visible = true;
                    // The image is chosen in bands of four indexes: 0–3, 4–7 and 8–11, with 12 and
                    // above falling to the last image.
                    if (iSetCfgIndex >= 0 && iSetCfgIndex <= 3) { pictureBox11.Image = Resources.LF; }
                    else if (iSetCfgIndex >= 4 && iSetCfgIndex <= 7) { pictureBox11.Image = Resources.HF; }
                    else if (iSetCfgIndex >= 8 && iSetCfgIndex <= 11) { pictureBox11.Image = Resources.HV; }
                    else { pictureBox11.Image = Resources.LV; }
                }
                else
                {
                    // Index 2 is the read-only item served by the retry loop in setConfigUL2. It
                    // shows groupBox33 for the decoded values, and the textBox53 visibility line
                    // below hides the input box.
                    if (iSetCfgIndex == 2)
                    {
                        groupBox33.Visible = true;
                        groupBox33.Size = new System.Drawing.Size(450, 250);
                        groupBox33.Location = new System.Drawing.Point(470, 130);
                    }
                    if (iSetCfgIndex == 0)
                    {
                        // Index 0 is written with a factor of 1, and this hint tells the user
                        // which of the two values to enter.
                        label704.Text = "0:Disable  1:Enable";
                    }
                    else
                    {
                        label704.Text = "";
                    }
                }

                // Clears the labels that ULShow fills from sGIPdatas, so values from an earlier
                // read do not sit next to a new selection.
                Label[] labels = new Label[] { label730, label731, label732, label733, label734, label735, label711 };
                for (int i = 0; i < labels.Length; i++)
                {
                    labels[i].Text = "";
                }
               

                // The input box is hidden only for mode 2, index 2, because that item reads data
                // instead of writing it.
                textBox53.Visible = (funcUL == 2 && iSetCfgIndex == 2) ? false : true;
                
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.运行日志);
            }
        }

        /// <summary>
        /// Maps each mode-0 item to a register number and a factor for setDataA. result is emptied
        /// first so an old message is not shown again. Nothing happens when the port is closed. An
        /// index outside 0–27 writes nothing but still shows the result and closes the port.
        /// </summary>
        private void setConfigUL0()
        {
            result = "";
            if (serialPort1.IsOpen)
            {
                string deviceAdd = ShineBus.Model.CommonHelper.DeviceAdd;

                switch (iSetCfgIndex)
                {
                    case 0:
                        setDataA(64, 10);
                        break;
                    case 1:
                        setDataA(65, 10);
                        break;
                    case 2:
                        setDataA(66, 100);
                        break;
                    case 3:
                        setDataA(67, 100);
                        break;
                    case 4:
                        setDataA(52, 10);
                        break;
                    case 5:
                        setDataA(53, 10);
                        break;
                    case 6:
                        setDataA(54, 100);
                        break;
                    case 7:
                        setDataA(55, 100);
                        break;
                    case 8:
                        setDataA(56, 10);
                        break;
                    case 9:
                        setDataA(57, 10);
                        break;
                    case 10:
                        setDataA(58, 100);
                        break;
                    case 11:
                        setDataA(59, 100);
                        break;
                    case 12:
                        setDataA(60, 10);
                        break;
                    case 13:
                        setDataA(68, 0.05);
                        break;
                    case 14:
                        setDataA(69, 0.05);
                        break;
                    case 15:
                        setDataA(72, 0.05);
                        break;
                    case 16:
                        setDataA(73, 0.05);
                        break;
                    case 17:
                        setDataA(70, 0.05);
                        break;
                    case 18:
                        setDataA(71, 0.05);
                        break;
                    case 19:
                        setDataA(74, 0.05);
                        break;
                    case 20:
                        setDataA(75, 0.05);
                        break;
                    case 21:
                        setDataA(76, 0.05);
                        break;
                    case 22:
                        setDataA(93, 10);
                        break;
                    case 23:
                        setDataA(94, 10);
                        break;
                    case 24:
                        setDataA(95, 10);
                        break;
                    case 25:
                        setDataA(96, 10);
                        break;
                    case 26:
                        setDataA(604, 10);
                        break;
                    case 27:
                        setDataA(605, 10);
                        break;
                }
                // ULShow marshals to the UI thread when needed. After it returns, the port is
                // closed and workThread aborted, which ends the exchange; when this runs on
                // workThread itself, Abort raises ThreadAbortException at that point.
                ULShow();
                if (serialPort1.IsOpen)
                {
                    serialPort1.Close();
                    workThread.Abort();
                }
            }
        }

        /// <summary>
        /// Follows the same flow as setConfigUL0 for mode 1. Even indexes 0–6 pass factor 100 and
        /// even indexes 8–16 pass 10. Each odd index passes 0.05 to the register right after its
        /// even neighbour's.
        /// </summary>
        private void setConfigUL1()
        {
            result = "";
            if (serialPort1.IsOpen)
            {

                string deviceAdd = ShineBus.Model.CommonHelper.DeviceAdd;

                switch (iSetCfgIndex)
                {
                    case 0:
                        setDataA(163, 100);
                        break;
                    case 1:
                        setDataA(164, 0.05);
                        break;
                    case 2:
                        setDataA(165, 100);
                        break;
                    case 3:
                        setDataA(166, 0.05);
                        break;
                    case 4:
                        setDataA(167, 100);
                        break;
                    case 5:
                        setDataA(168, 0.05);
                        break;
                    case 6:
                        setDataA(169, 100);
                        break;
                    case 7:
                        setDataA(170, 0.05);
                        break;
                    case 8:
                        setDataA(171, 10);
                        break;
                    case 9:
                        setDataA(172, 0.05);
                        break;
                    case 10:
                        setDataA(173, 10);
                        break;
                    case 11:
                        setDataA(174, 0.05);
                        break;
                    case 12:
                        setDataA(370, 10);
                        break;
                    case 13:
                        setDataA(371, 0.05);
                        break;
                    case 14:
                        setDataA(372, 10);
                        break;
                    case 15:
                        setDataA(373, 0.05);
                        break;
                    case 16:
                        setDataA(374, 10);
                        break;
                    case 17:
                        setDataA(375, 0.05);
                        break;
                }
                ULShow();
                if (serialPort1.IsOpen)
                {
                    serialPort1.Close();
                    workThread.Abort();
                }
            }
        }

        /// <summary>
        /// In mode 2, indexes 0 and 1 are single writes. Index 2 instead reads a block of values
        /// into sGIPdatas and retries on failure.
        /// </summary>
        private void setConfigUL2()
        {
            result = "";
            if (serialPort1.IsOpen)
            {
                string deviceAdd = ShineBus.Model.CommonHelper.DeviceAdd;
                switch (iSetCfgIndex)
                {
                    case 0:
                        setDataA(1120, 1);
                        break;
                    case 1:
                        setDataA(1121, 1);
                        break;
                    case 2:
                        // Makes up to five attempts (i from 0 to 4); the break after a valid reply
                        // leaves the loop early.
                        for (int i = 0; i <= 4; i++)
                        {

                            // Function 0x04 is the standard Modbus read-input-registers code; 14
                            // registers starting at 1108 return 28 data bytes.
                            modbusSend(deviceAdd, 0x04, 1108, 14);

                            // Waits a fixed 150 ms and then takes whatever has arrived. A slower
                            // reply fails this attempt, and the request is sent again.
                            Thread.Sleep(150);
                            string rectvData = sRecvDataText();
                            // A full reply in hex is 66 characters: 2 address, 2 function, 2 byte
                            // count, 56 data and 4 CRC. Text of any other length is skipped.
                            if (rectvData != null && rectvData.Length == 66)
                            {
                                // The CRC is computed over the first 62 characters (31 bytes) and
                                // compared, ignoring case, with the last four characters.
                                string substr1 = rectvData.Substring(0, 62);
                                byte[] data = SerialPortHelper.CRCHelper.strToHexByte(substr1);
                                string[] crcArray = crcHL(data);
                                string substr2 = rectvData.Substring(62, 4);
                                if (rectvData != null && substr2.Trim().ToUpper() == (crcArray[0] + crcArray[1]).Trim().ToUpper())
                                {

                                    string result_control = rectvData.Substring(2, 2);

                                    // 83, 84 and 86 are Modbus exception replies (the function
                                    // code with its high bit set); any other function byte is
                                    // treated as data.
                                    if (result_control != "86" && result_control != "83" && result_control != "84")
                                    {
                                        // Drops the 6 header characters, so the getInt*A calls and
                                        // the substrings below count from the first data byte.
                                        a = rectvData.Remove(0, 6);
                                        int gipI = getInt32A(0);
                                        sGIPdatas[0] = (Convert.ToDouble(gipI) / 1).ToString();
                                        for (int a0 = 1; a0 < 5; a0++)
                                        {
                                            int gipI_1 = getInt16A(a0 + 1);
                                            sGIPdatas[a0] = (Convert.ToDouble(gipI_1) / 1).ToString();
                                        }
                                        // Hex characters 24–31 are data bytes 12–15: a two-byte
                                        // year offset, then month, then day. The year is high *
                                        // 256 + low + 2000, so bytes 01 02 give 258 + 2000 = 2258;
                                        // month and day are not zero-padded.
                                        int day01 = Convert.ToInt32(a.Substring(24, 2), 16);
                                        int day02 = Convert.ToInt32(a.Substring(26, 2), 16);
                                        int day03 = day01 * 256 + day02 + 2000;
                                        int day04 = Convert.ToInt32(a.Substring(28, 2), 16);
                                        int day05 = Convert.ToInt32(a.Substring(30, 2), 16);
                                        sGIPdatas[5] = day03 + "-" + day04 + "-" + day05;
                                        int gipI_2 = getInt16A(8);
                                        sGIPdatas[6] = gipI_2.ToString();
                                        // Sets the success marker for ULShow. The break sits
                                        // inside the for loop, so it also stops further retries.
                                        result = "成功！";
                                        break;
                                    }
                                }
                            }
                        }
                        // After five failed attempts, the message becomes the failure text and
                        // texbox is emptied. sGIPdatas keeps whatever it held before.
                        if (result == null || result == "") { result = "失败！"; texbox=""; }
                        break;
                }
                ULShow();
                if (serialPort1.IsOpen)
                {
                    serialPort1.Close();
                    workThread.Abort();
                }
            }
        }
        //设置显示
        private void ULShow()
        {
            // Worker threads call this method, so it re-invokes itself on the UI thread through
            // the setText delegate. Only the UI-thread call touches controls.
            if (label684.InvokeRequired)
            {
                setText si = new setText(ULShow);
                this.Invoke(si);
            }
            else
            {
                // When label154 does not show the simplified Chinese caption, the known Chinese
                // result texts are swapped for English ones. Any other text is shown as it is.
                if (label154.Text != "备注：")
                {
                    if (result == "成功！")
                    {
                        result = "OK";
                    }
                    if (result == "设置成功！")
                    {
                        result = "Set successfully";
                    }
                    if (result == "设置失败！")
                    {
                        result = "Setup failed";
                    }
                }
                // Copies the shared fields into controls; sGIPdatas needs at least seven entries.
                label684.Text = result;
                textBox53.Text = texbox;
                label730.Text = sGIPdatas[0];
                label731.Text = sGIPdatas[1];
                label732.Text = sGIPdatas[2];
                label733.Text = sGIPdatas[3];
                label734.Text = sGIPdatas[4];
                label735.Text = sGIPdatas[5];
                label711.Text = sGIPdatas[6];
            }
        }

        /// <summary>
        /// Opens the configuration page; declining the prompt keeps the current panel. checkBox79
        /// is checked either way, and its handler then unchecks checkBox80.
        /// </summary>
        private void button55_Click(object sender, EventArgs e)
        {
            try
            {
                SetBtnStyleX(button55);
                setSelected(label705);
                bool needAsk = panelNeedAsk();
                // Proceeds when no prompt is needed, or when the user answers Yes.
                if ((needAsk && MessageBox.Show(sTipsJump, sTipsTitle, MessageBoxButtons.YesNo) == DialogResult.Yes) || !needAsk)
                {
                    initializeButton();
                    setPanelVisible(panel25);

                }
                checkBox79.Checked = true;
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.运行日志);
            }
        }

        /// <summary>
        /// checkBox79 and checkBox80 work as a pair, each handler setting the other to the opposite
        /// value. WinForms raises CheckedChanged only on an actual change, so the bounce stops
        /// after one round. Checking 79 while 80 is checked runs the 80 handler inside this one,
        /// leaving checkBox69 as the only checked box of 69–78. checkBox81 is then re-enabled here.
        /// </summary>
        private void checkBox79_CheckedChanged(object sender, EventArgs e)
        {
            checkBox80.Checked = !checkBox79.Checked;
            checkBox81.Enabled = true;
        }

        /// <summary>
        /// Checking 80 unchecks 79, disables checkBox81 and resets the group to checkBox69 alone.
        /// The 79 handler runs first through the line above and briefly enables checkBox81, and the
        /// next line disables it again.
        /// </summary>
        private void checkBox80_CheckedChanged(object sender, EventArgs e)
        {
            checkBox79.Checked = !checkBox80.Checked;
            checkBox81.Enabled = false;
            setcheckBoxs(checkBox69);
        }
        /// <summary>
        /// Unchecks all ten boxes and then checks chb, leaving chb as the only checked one among
        /// them.
        /// </summary>
        private void setcheckBoxs(CheckBox chb)
        {
            CheckBox[] chbs = new CheckBox[] { checkBox69, checkBox70, checkBox71, checkBox72, checkBox73, checkBox74, checkBox75, checkBox76, checkBox77, checkBox78 };
            for (int i = 0; i < chbs.Length; i++)
            {
                chbs[i].Checked = false;
            }
            chb.Checked = true;
        }
        /// <summary>
        /// Checks all ten boxes whenever checkBox81 changes, whether it became checked or
        /// unchecked.
        /// </summary>
        private void checkBox81_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox[] chbs = new CheckBox[] { checkBox69, checkBox70, checkBox71, checkBox72, checkBox73, checkBox74, checkBox75, checkBox76, checkBox77, checkBox78 };
            for (int i = 0; i < chbs.Length; i++)
            {
                chbs[i].Checked = true;
            }
        }

        /// <summary>
        /// funcUL must be set before comboBox19 is refilled. setcomboBox19 selects index 0, which
        /// fires comboBox19_SelectedIndexChanged, and that handler reads funcUL. The item list is
        /// chosen by label1's text: simplified Chinese, traditional Chinese, or English for
        /// anything else.
        /// </summary>
        private void label705_Click(object sender, EventArgs e)
        {
            funcUL = 0;
            setSelected(label705);
            if (label1.Text == "端口：")
                setcomboBox19(sUL);
            else if (label1.Text == "埠：")
                setcomboBox19(sULTw);
            else
                setcomboBox19(sULEn);
        }

        /// <summary>
        /// Same steps as label705_Click, for mode 1 and its item lists.
        /// </summary>
        private void label708_Click(object sender, EventArgs e)
        {
            funcUL = 1;
            setSelected(label708);
            if (label1.Text == "端口：")
                setcomboBox19(sRT);
            else if (label1.Text == "埠：")
                setcomboBox19(sRTTw);
            else
                setcomboBox19(sRTEn);
        }


        /// <summary>
        /// Same steps as label705_Click, for mode 2 and its item lists.
        /// </summary>
        private void label709_Click(object sender, EventArgs e)
        {
            funcUL = 2;
            setSelected(label709);
            if (label1.Text == "端口：")
                setcomboBox19(sSpecialMix);
            else if (label1.Text == "埠：")
                setcomboBox19(sSpecialMixTw);
            else
                setcomboBox19(sSpecialMixEn);
        }

        //选中
        private void setSelected(Label lb)
        {
            // Gives all three mode labels the skin's normal colour, then highlights only lb.
            label705.ForeColor = BSkin ? ctext : ctext1;
            label708.ForeColor = BSkin ? ctext : ctext1;
            label709.ForeColor = BSkin ? ctext : ctext1;
            lb.ForeColor = Color.BlueViolet;
        }
        //选项赋值到下拉框
        private void setcomboBox19(string[] str)
        {
            // After Clear the selection is -1, so setting 0 always raises SelectedIndexChanged.
            // str must hold at least one item, because index 0 on an empty list throws.
            comboBox19.Items.Clear();
            comboBox19.Items.AddRange(str);
            comboBox19.SelectedIndex = 0;
        }

        /// <summary>
        /// The button text, in any of three languages, decides between start and stop. Start resets
        /// settings, opens the port, runs getEnergy on a background workThread and clears old chart
        /// data; the text turns to stop only if the port actually opened. Stop restores the start
        /// text for the current language.
        /// </summary>
        private void BtnGetEnergy_Click(object sender, EventArgs e)
        {
            try
            {
                if (button56.Text == "开始" || button56.Text == "開始" || button56.Text == "Start")
                {
                    ResetToDefaultSettings();
                    OpenSelectedPort();
                    ThreadStart threadStart = new ThreadStart(getEnergy);
                    workThread = new Thread(threadStart);
                    workThread.IsBackground = true;
                    workThread.Start();
                    //读取数据前，先清除原有的chart数据和变量的值
                    clearData();
                    //将标签改为停止
                    if (button56.Text == "开始" || button56.Text == "開始")
                    {
                        if (serialPort1.IsOpen)
                            button56.Text = "停止";
                    }
                    else
                    {
                        if (serialPort1.IsOpen)
                            button56.Text = "Stop";
                    }
                }
                else
                {
                    if (button56.Text == "停止")
                    {
                        button56.Text = label1.Text != "埠：" ? "开始" : "開始";
                    }
                    else
                    {
                        button56.Text = "Start";
                    }
                    // Aborts the reader thread before closing the port it reads from.
                    workThread.Abort();
                    serialPort1.Close();
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.运行日志);
            }
        }
        #region 读能量数据
        /// <summary>
        /// Worker body: reads nine blocks into a, decodes the header values and the day, month and
        /// year arrays, then hands off to chart3Show on the UI thread.
        /// </summary>
        private void getEnergy()
        {
            try
            {
                string deviceAdd = ShineBus.Model.CommonHelper.DeviceAdd;
                if (serialPort1.IsOpen)
                {
                    // a collects the data parts of all nine replies in order, so it has to start
                    // empty.
                    a = "";
                    // Start addresses step by 125, matching the 125 registers each getDate
                    // requests, so registers 0–1124 are read without gaps. Each call can wait up
                    // to about 2 s.
                    getDate(0x30, 0);
                    getDate(0x30, 125);
                    getDate(0x30, 250);
                    getDate(0x30, 375);
                    getDate(0x30, 500);
                    getDate(0x30, 625);
                    getDate(0x30, 750);
                    getDate(0x30, 875);
                    getDate(0x30, 1000);

                    int day0 = getInt16A(0);
                    int month0 = getInt16A(1);
                    // A zero month or day becomes 1, so the date strings below still parse with
                    // ParseExact in showchart3.
                    int month1 = month0 == 0 ? 1 : month0;
                    int day1 = getInt16A(2);
                    int day2 = day1 == 0 ? 1 : day1;
                    int day3 = getInt32A(3);

                    // Month and day are padded to two digits so the strings match the yyyy-MM-dd
                    // and yyyy-MM formats used in showchart3.
                    dateDayEnergy = (day0 + 2000).ToString() + "-" + month1.ToString().PadLeft(2, '0') + "-" + day2.ToString().PadLeft(2, '0');
                    dateMonthEnergy = (day0 + 2000).ToString() + "-" + month1.ToString().PadLeft(2, '0');
                    // Sets how many month points are drawn: 24 years of 12 plus the current month.
                    // Month 3 gives 291, and month 12 gives the full 300 entries of energyMonth.
                    dateMonthEnergyLen = 12 * 24 + month1;
                    dateYearEnergy = (day0 + 2000).ToString();
                    // Turns a 32-bit value divided by 10 into text with one decimal, so 12345
                    // becomes "1234.5".
                    totalEnergy = (Convert.ToDouble(day3) / 10).ToString("#0.0");

                    // 4500 characters means nine blocks of 500. The arrays are refilled only when
                    // every block arrived with a valid CRC; otherwise they keep earlier values,
                    // while the header values above are still read from whatever a holds.
                    if (a.Length == 25 * 9 * 20)
                    {

                        // Index arguments: 366 day values from 5–370, 300 month values from
                        // 371–969 in steps of 2, and 25 year values from 971–1019 in steps of 2.
                        // Each value is divided by 10.
                        for (int i = 0; i < 366; i++)
                        {
                            int gipI = getInt16AU(i + 5);
                            energyDay[i] = Convert.ToDouble(gipI) / 10;
                        }

                        for (int i = 0; i < 300; i++)
                        {
                            int gipI = getInt32A(2 * i + 371);
                            energyMonth[i] = Convert.ToDouble(gipI) / 10;
                        }
                        for (int i = 0; i < 25; i++)
                        {
                            int gipI = getInt32A(2 * i + 971);
                            energyYear[i] = Convert.ToDouble(gipI) / 10;
                        }

                    }
                    // Shows the day view on the UI thread and restores the start caption.
                    chart3Show();
                    // workThread is the thread running this method. Abort raises
                    // ThreadAbortException here, and the catch below logs it before the thread
                    // ends.
                    if (serialPort1.IsOpen)
                    {
                        serialPort1.Close();
                        workThread.Abort();
                    }
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.运行日志);
            }
        }
        /// <summary>
        /// Requests 125 registers at addr with function code code and collects the reply. 125
        /// registers are 250 bytes, so a full reply in hex is 510 characters: 6 header, 500 data
        /// and 4 CRC.
        /// </summary>
        private void getDate(byte code, Int16 addr)
        {
            string recvAllStr = "";
            string recvData = "";
            string dataCRC = "";
            string deviceAdd = ShineBus.Model.CommonHelper.DeviceAdd;
            modbusSend(deviceAdd, code, addr, 125);
            string recvStr = "";//返回接受数据
            int timeA = 0;
            // Polls up to four times with 500 ms after each read, appending pieces until exactly
            // 510 characters have arrived. Text that overshoots 510 never matches, so that block
            // is dropped after the fourth poll.
            while (true)
            {
                recvStr = sRecvDataText();

                Thread.Sleep(500);
                timeA++;
                if (recvStr != null)
                {
                    recvAllStr += recvStr;

                    if (recvAllStr.Length == 510)
                        break;
                }
                if (timeA == 4) break;
            }
            // A reply adds its 500 data characters to a only if it is complete, its CRC over the
            // first 506 characters matches the last 4, and it is not an exception reply. Any
            // failure adds nothing, which leaves a short of 4500.
            if (recvAllStr != null && recvAllStr.Length == 510)
            {
                recvData = recvAllStr.Substring(0, 506);
                dataCRC = recvAllStr.Substring(506, 4);
                byte[] data = SerialPortHelper.CRCHelper.strToHexByte(recvData);
                string[] crcArray = crcHL(data);
                if (recvAllStr != null && dataCRC.Trim().ToUpper() == (crcArray[0] + crcArray[1]).Trim().ToUpper())
                {

                    string result_control = recvAllStr.Substring(2, 2);

                    if (result_control != "86" && result_control != "83" && result_control != "84")
                    {
                        a += recvAllStr.Substring(6, 500);
                    }
                }
            }
        }

        /// <summary>
        /// timeselected records the chosen view (0 day, 1 month, 2 year), and the matching array is
        /// drawn.
        /// </summary>
        private void button61_Click(object sender, EventArgs e)
        {
            timeselected = 0;
            setTimeType(button61);
            showchart3(energyDay);
        }

        private void button60_Click(object sender, EventArgs e)
        {
            timeselected = 1;
            setTimeType(button60);
            showchart3(energyMonth);
        }

        private void button59_Click(object sender, EventArgs e)
        {
            timeselected = 2;
            setTimeType(button59);
            showchart3(energyYear);
        }


        /// <summary>
        /// 生成曲线图
        /// </summary>
        /// <param name="array">能量数组</param>
        private void showchart3(double[] array)
        {
            //缩放恢复至默认尺寸
            chart3.ChartAreas[0].AxisX.ScaleView.ZoomReset();
            Series myseries = new Series("data");
            //以下计算时间范围
            DateTime dt0 = DateTime.ParseExact(dateDayEnergy, "yyyy-MM-dd", null);
            for (int i = 0; i < 366; i++)
            {
                dtDays[i] = dt0.AddDays(-i);
                dtDaysR[365 - i] = dt0.AddDays(-i);
            }
            DateTime dt1 = DateTime.ParseExact(dateMonthEnergy, "yyyy-MM", null);
            for (int i = 0; i < 300; i++)
            {
                dtMonths[i] = dt1.AddMonths(-i);
                dtMonthsR[299 - i] = dt1.AddMonths(-i);
            }
            DateTime dt2 = DateTime.ParseExact(dateYearEnergy, "yyyy", null);
            for (int i = 0; i < 25; i++)
            {
                dtYears[i] = dt2.AddYears(-i);
                dtYearsR[24 - i] = dt2.AddYears(-i);
            }

            //清空图
            chart3.Series.Clear();
            //判断画日视图
            if (array.Length == 366)
            {
                // dtDaysE holds the values oldest first, mirroring dtDaysR. The chart binds array
                // against dtDays, so value i is plotted at the latest day minus i days.
                for (int i = 0; i < 366; i++)
                {
                    dtDaysE[i] = array[365 - i];
                }

                List<double> values = new List<double>(array);
                List<DateTime> dateTators = new List<DateTime>(dtDays);
                myseries.Points.DataBindXY(dateTators, values);

                myseries.ChartType = SeriesChartType.Column;
                chart3.Series.Add(myseries);
                chart3.ChartAreas[myseries.ChartArea].AxisX.LabelStyle.Format = "yyyy-MM-dd";
                // Cursor selection, zoom and the scroll bar are switched on only in the day view.
                // They are not reset afterwards, so they stay on the chart area for later month or
                // year views.
                chart3.ChartAreas[0].CursorX.IsUserEnabled = true;
                chart3.ChartAreas[0].CursorX.AutoScroll = true;
                chart3.ChartAreas[0].CursorX.IsUserSelectionEnabled = true;
                chart3.ChartAreas[0].AxisX.ScaleView.Zoomable = true;
                chart3.ChartAreas[0].AxisX.ScrollBar.IsPositionedInside = false;       //滚动条位于图表区域外

                chart3.ChartAreas[0].AxisX.ScrollBar.Size = 15;
                chart3.ChartAreas[0].AxisX.ScrollBar.ButtonStyle = ScrollBarButtonStyles.All;
                chart3.ChartAreas[0].AxisX.ScrollBar.ButtonColor = Color.SlateGray;

                // NaN lets the chart pick the small scroll step, with a minimum of one interval.
                chart3.ChartAreas[0].AxisX.ScaleView.SmallScrollSize = double.NaN;
                chart3.ChartAreas[0].AxisX.ScaleView.SmallScrollMinSize = 1;
                chart3.ChartAreas[0].AxisX.LabelStyle.IntervalType = DateTimeIntervalType.Days;
                chart3.ChartAreas[0].AxisX.MajorGrid.Enabled = false;
                chart3.ChartAreas[0].AxisY.MajorGrid.LineDashStyle = ChartDashStyle.Dash;
                chart3.ChartAreas[0].AxisY.MajorGrid.LineColor = Color.SlateGray;
            }
            else if (array.Length == 300)
            {
                for (int i = 0; i < 300; i++)
                {
                    dtMonthsE[i] = array[299 - i];

                }
                // Draws only the first dateMonthEnergyLen months, newest first; for example, month
                // 3 gives 291 points and the remaining entries are skipped.
                double[] x = new double[dateMonthEnergyLen];
                DateTime[] d = new DateTime[dateMonthEnergyLen];
                for (int i = 0; i < dateMonthEnergyLen; i++)
                {
                    x[i] = array[i];

                    d[i] = dt1.AddMonths(-i);
                }
                List<double> values = new List<double>(x);
                List<DateTime> dateTators = new List<DateTime>(d);
                myseries.Points.DataBindXY(dateTators, values);
                myseries.ChartType = SeriesChartType.Column;
                chart3.Series.Add(myseries);
                chart3.ChartAreas[myseries.ChartArea].AxisX.LabelStyle.Format = "yyyy-MM";

                chart3.ChartAreas[0].AxisX.LabelStyle.IntervalType = DateTimeIntervalType.Months;

            }
            else
            {
                // dtYearsE holds the yearly values oldest first, like dtDaysE does for days.
                for (int i = 0; i < 25; i++)
                {
                    dtYearsE[i] = array[24 - i];

                }

                List<double> values = new List<double>(array);
                // Year value i is plotted at the latest year minus i.
                List<DateTime> dateTators = new List<DateTime>(dtYears);
                myseries.Points.DataBindXY(dateTators, values);

                myseries.ChartType = SeriesChartType.Column;
                chart3.Series.Add(myseries);
                chart3.ChartAreas[myseries.ChartArea].AxisX.LabelStyle.Format = "yyyy";
                chart3.ChartAreas[0].AxisX.LabelStyle.IntervalType = DateTimeIntervalType.Years;

            }
            // Resets the zoom again after binding, so the default view fits the new series.
            chart3.ChartAreas[0].AxisX.ScaleView.ZoomReset();//根据显示内容调整图表的默认视图
            chart3.MouseMove += chart3_MouseMove;//鼠标移动事件添加

        }
        /// <summary>
        /// 生成图表
        /// </summary>
        private void chart3Show()
        {

            // Runs on the UI thread like ULShow. It shows the day and the total, makes the day
            // view the default, and restores the start caption in the current language because the
            // read has finished.
            if (label684.InvokeRequired)
            {
                setText si = new setText(chart3Show);
                this.Invoke(si);
            }
            else
            {
                label726.Visible = false;
                label714.Text = dateDayEnergy;
                label715.Text = totalEnergy;
                setTimeType(button61);
                timeselected = 0;
                showchart3(energyDay);
                if (button56.Text == "停止")
                {
                    button56.Text = label1.Text != "埠：" ? "开始" : "開始";
                }
                else
                {
                    button56.Text = "Start";
                }
            }
        }
        #endregion

        #region 读取读取FFT数据
        /// <summary>
        /// Switches the caption to its reading form for the current language. It then opens the
        /// port, trying once more if it is still closed, and runs getFFT on a new background
        /// workThread.
        /// </summary>
        private void BtnGetFFT_Click(object sender, EventArgs e)
        {
            try
            {
                BtnGetFFT.Text = BtnGetFFT.Text == "read" ? "reading" : (BtnGetFFT.Text == "讀取" ? "讀取中" : "读取中");
                ResetToDefaultSettings();
                OpenSelectedPort();
                label241.Text = "";
                ResetToDefaultSettings();
                if (!serialPort1.IsOpen)
                {
                    OpenSelectedPort();
                }
                ThreadStart threadStart = new ThreadStart(getFFT);
                workThread = new Thread(threadStart);
                workThread.IsBackground = true;
                workThread.Start();
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.运行日志);
            }

        }
        /// <summary>
        /// Writes one file per name under smartAnalysislog in the program folder, overwriting it in
        /// ASCII. The file holds a timestamp line, then name followed by the first 128 values
        /// separated by commas. A shorter array or a missing folder ends in the message box below.
        /// </summary>
        private void setInfo(string name, int[] array)
        {
            try
            {
                StreamWriter sw = new StreamWriter(Service.ProgramDir + "\\smartAnalysislog\\AFCI" + name + ".txt", false, Encoding.ASCII);
                sw.WriteLine("datetime:{0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                string str = "";
                // Puts a comma after every value except the last one (index 127).
                for (int i = 0; i < 128; i++)
                {
                    if (i == 127)
                    {
                        str += array[i].ToString();
                    }
                    else
                    {
                        str += array[i].ToString() + ",";
                    }
                }
                sw.WriteLine(name + ":{0}", str);
                sw.Flush();
                sw.Close();
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.ToString());
            }
        }

        #endregion
    }
}
