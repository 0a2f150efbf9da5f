/*
 * Nine click handlers each read or write one of nine device time slots over the serial port, and a
 * per-group checkbox picks the direction. Every handler runs ResetToDefaultSettings and
 * OpenSelectedPort, and returns at once if the port did not open. To read, it makes up to five
 * modbusSend requests for the slot's time_X address, passes an accepted reply to one of two
 * parsers chosen by radioButton5, and fills the group's controls from the shared T arrays. To
 * write, it checks the two time boxes with IsTimeText, packs start time, enable flag and mode into
 * one 16-bit word and the end time into another, and passes both to setTimeTLX. The shared
 * sResultText is shown in label241 before the port is closed.
 */
using System;

namespace ShineBus
{
    public partial class MainForm
    {
        /// <summary>
        /// 第一组 设置时间段 按钮
        /// </summary>
        private void button23_Click(object sender, EventArgs e)
        {
            // The device address is read once per click, and the same value is used for the read
            // request and for the write.
            string address = Model.CommonHelper.DeviceAdd;

            // These calls run before any traffic and in this order: reset, open the chosen port,
            // clear the old result text. The IsOpen test below is the only sign of whether the
            // open worked.
            ResetToDefaultSettings();
            OpenSelectedPort();
            label241.Text = "";

            // When the port is not open, the handler ends here with label241 left blank and
            // nothing sent. The close at the end is not reached, but there is then no open port to
            // close.
            if (!serialPort1.IsOpen)
                return;

            // checkBox6 picks the direction for this group. Checked reads slot 0 from the device
            // into the controls; unchecked writes the controls to slot 0.
            if (checkBox6.Checked)
            {
                // 读取模式
                for (int i = 0; i <= 4; i++)
                {
                    // Each pass sends one request with function 3 for slot 0's time_X address and
                    // a count of 2. That matches the two words the write path passes to
                    // setTimeTLX.
                    modbusSend(address, 3, time_X[0], 2);
                    // Waits 150 ms so the device can answer before the received text is read. This
                    // runs on the click handler's thread, so the form stops responding during the
                    // wait. Five passes without an accepted reply block it for at least 750 ms.
                    System.Threading.Thread.Sleep(150);

                    // An empty or whitespace-only result counts as no reply. That pass accepts
                    // nothing and the loop goes on to the next attempt.
                    string rawData = sRecvDataText();
                    if (!string.IsNullOrWhiteSpace(rawData))
                    {
                        // Takes the two characters at offset 2. A reply whose code matches any of
                        // the four listed values is passed over, and the loop sends the request
                        // again.
                        string deviceCode = rawData.Substring(2, 2);

                        // 检查是否为错误响应
                        if (deviceCode != "86" && deviceCode != "83" && deviceCode != "84" && deviceCode != "90")
                        {
                            // 处理有效的响应数据
                            string payload = rawData.Remove(0, 6);

                            // The payload is the reply minus its first six characters.
                            // radioButton5 also picks the packing used on the write path, so a
                            // slot read back with the other radio setting goes through the other
                            // parser. Each parser gets slot index 0, and the controls below are
                            // then read from index 0 of Tstart, Tend, Tboxindex, TisEnable and
                            // TisWenkend.
                            if (radioButton5.Checked)
                                getTimeTLXsgl(payload, 0);

                            else
                                getTimeTLXUSsgl(payload, 0);

                            // 更新UI
                            textBox18.Text = Tstart[0];
                            textBox19.Text = Tend[0];
                            // Tboxindex[0] must be -1 or a valid item index of comboBox7, because
                            // a WinForms ComboBox throws ArgumentOutOfRangeException for any other
                            // SelectedIndex.
                            comboBox7.SelectedIndex = Tboxindex[0];
                            // checkBox7 and checkBox86 are the same boxes the write path reads, as
                            // the enable bit and as wave type 1, so a value read back can be
                            // written again unchanged.
                            checkBox7.Checked = TisEnable[0];
                            checkBox86.Checked = TisWenkend[0];
                            // The message language follows label1. If it shows the Chinese port
                            // caption, the Chinese text is used; otherwise the English text is
                            // used.
                            sResultText = this.label1.Text == "端口：" ? "读取成功！" : "read OK!";
                            // Leaving the loop here means the failure branch below never
                            // overwrites a success, even when the success comes on the fifth pass.
                            break;
                        }
                    }

                    // This runs only on the last pass (i == 4) when that pass accepted no reply.
                    // Earlier failed passes leave sResultText as it was.
                    if (i == 4) // 最后一次尝试
                        sResultText = this.label1.Text == "端口：" ? "读取失败！" : "read failure";
                }
            }
            else
            {
                // Null, empty and malformed time text are skipped here, so nothing is sent for it.
                if ((!string.IsNullOrEmpty(textBox18.Text)) // 请用户输入不为空的字符，防止程序报错  
                    && (!string.IsNullOrEmpty(textBox19.Text)) && IsTimeText(textBox18.Text) && IsTimeText(textBox19.Text))  // 检查输入框是否为空，防止程序报错
                {
                    // data becomes the start word sent to setTimeTLX.
                    int data;
                    // The end word starts at 0 because the wave-type chain below ends in an
                    // else-if, not an else. The compiler cannot prove every path assigns it, so it
                    // needs a starting value.
                    int data1 = 0;
                    // The start text already passed IsTimeText. Convert.ToInt32 and int.TryParse
                    // use the same current-culture integer rules, so the parses below cannot fail
                    // on text that passed the check.
                    string startTime = textBox18.Text;
                    // The hour is the text before the first colon, which IsTimeText checked.
                    int startHour = Convert.ToInt32(startTime.Substring(0, startTime.IndexOf(":")));
                    // The minute is the text after the last colon. For "8:30" this gives hour 8
                    // and minute 30. For "8:15:30" it gives hour 8 and minute 30, and the middle
                    // part is ignored.
                    int startMinute = Convert.ToInt32(startTime.Substring(startTime.LastIndexOf(":") + 1)); //制作开始时间
                    // Convert.ToInt32 on a bool gives 1 for checked and 0 for unchecked. That
                    // value becomes the top bit of the start word.
                    int isStart1 = Convert.ToInt32(checkBox7.Checked);
                    // The mode is the combo's SelectedIndex, which is -1 when nothing is selected.
                    // The masks below turn -1 into a field of all ones.
                    int workMode1 = comboBox7.SelectedIndex;
                    string endTime = textBox19.Text;
                    // The end time is split the same way. Hours and minutes get no range check
                    // here, such as 0–23 or 0–59.
                    int endHour = Convert.ToInt32(endTime.Substring(0, endTime.IndexOf(":")));
                    int endMinute = Convert.ToInt32(endTime.Substring(endTime.LastIndexOf(":") + 1));   //制作结束时间 
                    // radioButton5 picks between two packings. With it checked, the hour and
                    // minute each take a byte. Otherwise the minute takes 7 bits, the hour sits
                    // above it, and the end word also carries a wave type.
                    if (radioButton5.Checked)
                    {
                        // Byte packing: bit 15 is enable, bits 13–14 are mode, the hour is
                        // multiplied by 256 and the minute added. Enabled, mode 1, 08:30 gives
                        // 0x8000 + 0x2000 + 0x0800 + 30 = 43038. Mode index 4 masks to 0 and -1
                        // masks to 0x6000, the same as index 3.
                        data = (isStart1 << 15 & 0X8000) + (workMode1 << 13 & 0X6000) + startHour * 256 + startMinute;
                        // The end word holds only hour and minute in this packing: 17:45 gives 17
                        // * 256 + 45 = 4397 (0x112D). A minute above 255 carries into the hour
                        // byte.
                        data1 = endHour * 256 + endMinute;
                    }
                    else
                    {
                        // Only one branch of the chain runs, and it sets both waveType and the end
                        // word.
                        int waveType = 0;
                        // The checks run in priority order. comboBox20 above index 4 forces type
                        // 0. Otherwise checkBox104 gives type 2 (bit 13), then checkBox86 gives
                        // type 1 (bit 12), and with both unchecked it is type 0. End 22:00 with
                        // only checkBox86 checked gives 0x1000 + 22 * 128 = 6912. Type 0 shifted
                        // and masked is 0, so type-0 branches add nothing.
                        if (comboBox20.SelectedIndex > 4) { waveType = 0; data1 = (waveType << 12 & 0X1000) + endHour * 128 + endMinute; }
                        else if (checkBox104.Checked) { waveType = 2; data1 = (waveType << 12 & 0X2000) + endHour * 128 + endMinute; }
                        else if (checkBox86.Checked) { waveType = 1; data1 = (waveType << 12 & 0X1000) + endHour * 128 + endMinute; }
                        else if ((checkBox86.Checked == false) && (checkBox104.Checked == false)) { waveType = 0; data1 = (waveType << 12 & 0X1000) + endHour * 128 + endMinute; }
                        // Seven-bit packing: bit 15 is enable, bits 12–14 are mode (0–7), the hour
                        // is multiplied by 128 and the minute added. Enabled, mode 2, 06:15 gives
                        // 0x8000 + 0x2000 + 768 + 15 = 41743.
                        data = (isStart1 << 15 & 0X8000) + (workMode1 << 12 & 0X7000) +
                        startHour * 128 + startMinute;
                    }
                    // Values of 32768 and up wrap to negative when cast to short in the default
                    // unchecked context: 41743 becomes -23793, with the same 16 bits. Slot index 0
                    // picks the first time slot.
                    setTimeTLX(address, 0, (short)data, (short)data1);
                }
            }


            // label241 shows whatever sResultText holds now. This handler assigns it only on the
            // read path, so after a write it shows a value set elsewhere.
            this.label241.Text = sResultText;

            // The port is closed after every click, so each handler reopens it through
            // OpenSelectedPort and nothing stays open between clicks.
            if (serialPort1.IsOpen)
                serialPort1.Close();

        }

        /// <summary>
        /// True when the text has a colon with a whole number before the first one and after the
        /// last one, as the parsing in the set handlers expects.
        /// </summary>
        private static bool IsTimeText(string text)
        {
            // value only receives the parse output. Only whether each TryParse succeeds matters.
            int value;
            // IndexOf throws on null text, so callers test for null or empty first and rely on &&
            // to stop before this call.
            int colon = text.IndexOf(":");
            // "12:30" passes ("12" and "30"). ":30" fails because the empty text before the colon
            // does not parse. "12:" fails, and so does text with no colon (index -1). "1:2:3"
            // passes on "1" and "3". Signed text like "-5:10" also passes, since TryParse accepts
            // a sign.
            return colon >= 0
                && int.TryParse(text.Substring(0, colon), out value)
                && int.TryParse(text.Substring(text.LastIndexOf(":") + 1), out value);
        }

        #region 第二组 设置时间段 按钮

        /// <summary>
        /// Same flow as button23_Click but for slot 1. It uses textBox20/21, comboBox8, checkBox8
        /// and checkBox87, with checkBox9 picking the direction.
        /// </summary>
        private void button24_Click(object sender, EventArgs e)
        {
            // The address is read once for this click.
            string address = Model.CommonHelper.DeviceAdd;

            // Same startup order: reset, open port, clear label.
            ResetToDefaultSettings();
            OpenSelectedPort();
            label241.Text = "";

            if (!serialPort1.IsOpen)
                return;

            // checkBox9 checked reads slot 1; unchecked writes it.
            if (checkBox9.Checked)
            {
                for (int i = 0; i <= 4; i++)
                {
                    // Requests slot 1's time_X address, up to five times.
                    modbusSend(address, 3, time_X[1], 2);
                    // Gives the device 150 ms to answer before reading.
                    System.Threading.Thread.Sleep(150);

                    string rawData = sRecvDataText();
                    if (!string.IsNullOrWhiteSpace(rawData))
                    {
                        // The two characters at offset 2 decide whether this reply is passed over.
                        string deviceCode = rawData.Substring(2, 2);

                        if (deviceCode != "86" && deviceCode != "83" && deviceCode != "84" && deviceCode != "90")
                        {
                            // The parser receives the text after the first six characters.
                            string payload = rawData.Remove(0, 6);

                            // radioButton5 picks the parser and gives it slot index 1.
                            if (radioButton5.Checked)
                                getTimeTLXsgl(payload, 1);
                            else
                                getTimeTLXUSsgl(payload, 1);

                            // The controls are read back from index 1 of the shared arrays after
                            // parsing.
                            textBox20.Text = Tstart[1];
                            textBox21.Text = Tend[1];
                            // Tboxindex[1] must be -1 or a valid item index of comboBox8.
                            comboBox8.SelectedIndex = Tboxindex[1];
                            checkBox8.Checked = TisEnable[1];
                            checkBox87.Checked = TisWenkend[1];
                            // Sets the success text and leaves the loop.
                            sResultText = this.label1.Text == "端口：" ? "读取成功！" : "read OK!";
                            break;
                        }
                    }

                    // Set only when the fifth pass also failed.
                    if (i == 4)
                        sResultText = this.label1.Text == "端口：" ? "读取失败！" : "read failure";
                }
            }
            else
            {
                // Null, empty and malformed time text are skipped, so nothing is sent for it.
                if (!string.IsNullOrEmpty(textBox20.Text) && !string.IsNullOrEmpty(textBox21.Text) && IsTimeText(textBox20.Text) && IsTimeText(textBox21.Text))
                {
                    // waveType has no starting value. Each else-if branch assigns it before its
                    // single use, and the byte-packing branch never reads it.
                    int waveType;
                    int data;
                    // data1 starts at 0 so the compiler accepts the else-if chain.
                    int data1 = 0;
                    string startTime = textBox20.Text;
                    // The start hour is the text before the first colon; the minute comes from
                    // after the last.
                    int startHour = Convert.ToInt32(startTime.Substring(0, startTime.IndexOf(":")));
                    int startMinute = Convert.ToInt32(startTime.Substring(startTime.LastIndexOf(":") + 1));
                    // The enable checkbox becomes 1 or 0 for bit 15.
                    int isStart1 = Convert.ToInt32(checkBox8.Checked);
                    // comboBox8's index is the mode. -1 masks to the all-ones mode value.
                    int workMode1 = comboBox8.SelectedIndex;
                    string endTime = textBox21.Text;
                    int endHour = Convert.ToInt32(endTime.Substring(0, endTime.IndexOf(":")));
                    int endMinute = Convert.ToInt32(endTime.Substring(endTime.LastIndexOf(":") + 1));
                    if (radioButton5.Checked)
                    {


                        // Byte packing as in slot 0. Disabled, mode 0, 00:00 packs to 0.
                        data = (isStart1 << 15 & 0X8000) + (workMode1 << 13 & 0X6000)
                             + startHour * 256 + startMinute;
                        // End hour times 256 plus minute.
                        data1 = endHour * 256 + endMinute;
                    }
                    else
                    {

                        // checkBox105 outranks checkBox87. comboBox20, shared by all nine groups,
                        // forces type 0 once its index is above 4.
                        if (comboBox20.SelectedIndex > 4) { waveType = 0; data1 = (waveType << 12 & 0X1000) + endHour * 128 + endMinute; }
                        else if (checkBox105.Checked) { waveType = 2; data1 = (waveType << 12 & 0X2000) + endHour * 128 + endMinute; }
                        else if (checkBox87.Checked) { waveType = 1; data1 = (waveType << 12 & 0X1000) + endHour * 128 + endMinute; }
                        else if ((checkBox87.Checked == false) && (checkBox105.Checked == false)) { waveType = 0; data1 = (waveType << 12 & 0X1000) + endHour * 128 + endMinute; }

                        // Mode takes bits 12–14 here, not 13–14, because the 7-bit minute frees
                        // bit 11 for the hour.
                        data = (isStart1 << 15 & 0X8000) + (workMode1 << 12 & 0X7000) +
                         startHour * 128 + startMinute;

                    }
                    // Writes the two packed words to slot 1.
                    setTimeTLX(address, 1, (short)data, (short)data1);
                }
            }

            // Shows the current sResultText.
            this.label241.Text = sResultText;

            // Closes the port this click opened.
            if (serialPort1.IsOpen)
                serialPort1.Close();
        }

        #endregion

        #region 第三组 设置时间段 按钮

        /// <summary>
        /// Same flow for slot 2. It uses textBox22/23, comboBox9, checkBox10 and checkBox88, with
        /// checkBox11 picking the direction.
        /// </summary>
        private void button25_Click(object sender, EventArgs e)
        {

            // The address is read once per click.
            string address = Model.CommonHelper.DeviceAdd;

            // Startup order as in the other groups.
            ResetToDefaultSettings();
            OpenSelectedPort();
            label241.Text = "";

            if (!serialPort1.IsOpen)
                return;

            // checkBox11 checked reads slot 2; unchecked writes it.
            if (checkBox11.Checked)
            {

                for (int i = 0; i <= 4; i++)
                {
                    // Asks for slot 2's time_X address on each of up to five passes.
                    modbusSend(address, 3, time_X[2], 2);
                    // The 150 ms pause happens before the received text is read.
                    System.Threading.Thread.Sleep(150);


                    string rawData = sRecvDataText();
                    if (!string.IsNullOrWhiteSpace(rawData))
                    {
                        // A reply with one of the four listed codes is passed over and the request
                        // sent again.
                        string deviceCode = rawData.Substring(2, 2);

                        // 检查是否为错误响应
                        if (deviceCode != "86" && deviceCode != "83" && deviceCode != "84" && deviceCode != "90")
                        {
                            // 处理有效的响应数据
                            string payload = rawData.Remove(0, 6);

                            // radioButton5 picks the parser, which gets slot index 2.
                            if (radioButton5.Checked)

                                getTimeTLXsgl(payload, 2);

                            else

                                getTimeTLXUSsgl(payload, 2);

                            // 更新UI
                            textBox22.Text = Tstart[2];
                            textBox23.Text = Tend[2];
                            // Tboxindex[2] must be a valid item index of comboBox9, or -1.
                            comboBox9.SelectedIndex = Tboxindex[2];
                            checkBox10.Checked = TisEnable[2];
                            checkBox88.Checked = TisWenkend[2];
                            // The message language follows label1's caption.
                            sResultText = this.label1.Text == "端口：" ? "读取成功！" : "read OK!";
                            break;
                        }

                    }
                    //处理不同返回数据情况
                    if (i == 4) // 最后一次尝试
                        sResultText = this.label1.Text == "端口：" ? "读取失败！" : "read failure";
                }
            }
            else
            {
                // Null, empty and malformed time text are rejected before parsing.
                if ((textBox22.Text != null) && (textBox22.Text != "") && (textBox23.Text != null) && (textBox23.Text != "") && IsTimeText(textBox22.Text) && IsTimeText(textBox23.Text)) //请用户输入不为空的字符，防止程序报错
                {
                    // data1 starts at 0 because the else-if chain below does not end in an else.
                    int data; int data1 = 0;
                    string startTime = textBox22.Text;
                    // These conversions cannot fail, because the IsTimeText check above ran on the
                    // same text.
                    int startHour = Convert.ToInt32(startTime.Substring(0, startTime.IndexOf(":")));
                    int startMinute = Convert.ToInt32(startTime.Substring(startTime.LastIndexOf(":") + 1));//制作开始时间
                    int isStart1 = Convert.ToInt32(checkBox10.Checked);
                    // comboBox9's index becomes the mode field.
                    int workMode1 = comboBox9.SelectedIndex;
                    string endTime = textBox23.Text;
                    int endHour = Convert.ToInt32(endTime.Substring(0, endTime.IndexOf(":")));
                    int endMinute = Convert.ToInt32(endTime.Substring(endTime.LastIndexOf(":") + 1));
                    // radioButton5 checked selects byte packing; otherwise the 7-bit minute
                    // packing is used.
                    if (radioButton5.Checked)//制作结束时间
                    {
                        // Bit 15 is enable, bits 13–14 are mode, then hour * 256 + minute.
                        data = (isStart1 << 15 & 0X8000) + (workMode1 << 13 & 0X6000)
                             + startHour * 256 + startMinute;

                        // The end word has no flags in this packing.
                        data1 = endHour * 256 + endMinute;

                    }
                    else
                    {
                        int waveType = 0;
                        // checkBox106 gives type 2 and checkBox88 gives type 1, in that priority.
                        // End 23:59 with neither box checked gives 23 * 128 + 59 = 3003 (0x0BBB).
                        if (comboBox20.SelectedIndex > 4) { waveType = 0; data1 = (waveType << 12 & 0X1000) + endHour * 128 + endMinute; }
                        else if (checkBox106.Checked) { waveType = 2; data1 = (waveType << 12 & 0X2000) + endHour * 128 + endMinute; }
                        else if (checkBox88.Checked) { waveType = 1; data1 = (waveType << 12 & 0X1000) + endHour * 128 + endMinute; }
                        else if ((checkBox88.Checked == false) && (checkBox106.Checked == false)) { waveType = 0; data1 = (waveType << 12 & 0X1000) + endHour * 128 + endMinute; }
                        // The start word uses the same 7-bit minute layout as the end word.
                        data = (isStart1 << 15 & 0X8000) + (workMode1 << 12 & 0X7000) +
                        startHour * 128 + startMinute;

                    }
                    // Writes both words to slot 2.
                    setTimeTLX(address, 2, (short)data, (short)data1);
                }
            }
            // After a write, this shows whatever sResultText already held.
            this.label241.Text = sResultText;

            // The port is closed before the handler returns.
            if (serialPort1.IsOpen)
                serialPort1.Close();
        }

        #endregion

        #region 第四组 设置时间段 按钮

        /// <summary>
        /// Same flow for slot 3. It uses textBox24/25, comboBox10, checkBox12 and checkBox89, with
        /// checkBox13 picking the direction.
        /// </summary>
        private void button26_Click(object sender, EventArgs e)
        {
            string address = Model.CommonHelper.DeviceAdd;

            ResetToDefaultSettings();
            OpenSelectedPort();
            label241.Text = "";

            if (!serialPort1.IsOpen)
                return;
            // checkBox13 checked reads slot 3; unchecked writes it.
            if (checkBox13.Checked)
            {

                for (int i = 0; i <= 4; i++)
                {
                    // Requests slot 3's time_X address.
                    modbusSend(address, 3, time_X[3], 2);
                    System.Threading.Thread.Sleep(150);

                    string rawData = sRecvDataText();
                    if (!string.IsNullOrWhiteSpace(rawData))
                    {
                        string deviceCode = rawData.Substring(2, 2);

                        // 检查是否为错误响应
                        if (deviceCode != "86" && deviceCode != "83" && deviceCode != "84" && deviceCode != "90")
                        {
                            // 处理有效的响应数据
                            string payload = rawData.Remove(0, 6);

                            if (radioButton5.Checked)
                                getTimeTLXsgl(payload, 3);

                            else
                                getTimeTLXUSsgl(payload, 3);
                            // The controls are filled from index 3 after the parser call.
                            textBox24.Text = Tstart[3];
                            textBox25.Text = Tend[3];
                            // Tboxindex[3] must be -1 or a valid index for comboBox10.
                            comboBox10.SelectedIndex = Tboxindex[3];
                            checkBox12.Checked = TisEnable[3];
                            checkBox89.Checked = TisWenkend[3];
                            sResultText = this.label1.Text == "端口：" ? "读取成功！" : "read OK!";
                            break;
                        }

                    }
                    // Reports failure only after the fifth failed pass.
                    if (i == 4)
                        sResultText = this.label1.Text == "端口：" ? "读取失败！" : "read failure";
                }

            }
            else
            {
                // The null and empty tests come first, so IsTimeText never gets null. If any test
                // fails, nothing is sent and no message is set here.
                if ((textBox24.Text != null) && (textBox24.Text != "") && (textBox25.Text != null) && (textBox25.Text != "") && IsTimeText(textBox24.Text) && IsTimeText(textBox25.Text))//请用户输入不为空的字符，防止程序报错
                {
                    int data; int data1 = 0;
                    string startTime = textBox24.Text;
                    // The start hour is the text before the first colon.
                    int startHour = Convert.ToInt32(startTime.Substring(0, startTime.IndexOf(":")));
                    int startMinute = Convert.ToInt32(startTime.Substring(startTime.LastIndexOf(":") + 1));
                    int isStart1 = Convert.ToInt32(checkBox12.Checked);
                    // comboBox10's index becomes the mode.
                    int workMode1 = comboBox10.SelectedIndex;
                    string endTime = textBox25.Text;
                    int endHour = Convert.ToInt32(endTime.Substring(0, endTime.IndexOf(":")));
                    int endMinute = Convert.ToInt32(endTime.Substring(endTime.LastIndexOf(":") + 1));
                    if (radioButton5.Checked)
                    {
                        // Mode index 4 shifted by 13 is 0x8000, which the 0x6000 mask drops, so it
                        // packs like mode 0.
                        data = (isStart1 << 15 & 0X8000) + (workMode1 << 13 & 0X6000)
                             + startHour * 256 + startMinute;

                        // End word: hour byte and minute byte.
                        data1 = endHour * 256 + endMinute;
                    }
                    else
                    {
                        int waveType = 0;
                        // No range check applies: a minute of 130 at 5:130 packs to 5 * 128 + 130
                        // = 770, the same as 6:02.
                        if (comboBox20.SelectedIndex > 4) { waveType = 0; data1 = (waveType << 12 & 0X1000) + endHour * 128 + endMinute; }
                        else if (checkBox107.Checked) { waveType = 2; data1 = (waveType << 12 & 0X2000) + endHour * 128 + endMinute; }
                        else if (checkBox89.Checked) { waveType = 1; data1 = (waveType << 12 & 0X1000) + endHour * 128 + endMinute; }
                        else if ((checkBox89.Checked == false) && (checkBox107.Checked == false)) { waveType = 0; data1 = (waveType << 12 & 0X1000) + endHour * 128 + endMinute; }
                        // The start word follows the same 7-bit layout.
                        data = (isStart1 << 15 & 0X8000) + (workMode1 << 12 & 0X7000) +
                        startHour * 128 + startMinute;
                    }
                    // Writes slot 3.
                    setTimeTLX(address, 3, (short)data, (short)data1);
                }
            }
            // Shows the current result text.
            this.label241.Text = sResultText;

            // Closes the port.
            if (serialPort1.IsOpen)
                serialPort1.Close();

        }

        #endregion

        #region 第五组 设置时间段 按钮

        /// <summary>
        /// Same flow for slot 4. It uses textBox26/27, comboBox11, checkBox14 and checkBox90, with
        /// checkBox15 picking the direction.
        /// </summary>
        private void button27_Click(object sender, EventArgs e)
        {
            string address = Model.CommonHelper.DeviceAdd;

            ResetToDefaultSettings();
            OpenSelectedPort();
            label241.Text = "";

            if (!serialPort1.IsOpen)
                return;

            // checkBox15 checked reads slot 4; unchecked writes it.
            if (checkBox15.Checked)
            {
                for (int i = 0; i <= 4; i++)
                {
                    // Requests slot 4's time_X address.
                    modbusSend(address, 3, time_X[4], 2);
                    System.Threading.Thread.Sleep(150);

                    string rawData = sRecvDataText();
                    if (!string.IsNullOrWhiteSpace(rawData))
                    {
                        string deviceCode = rawData.Substring(2, 2);

                        // 检查是否为错误响应
                        if (deviceCode != "86" && deviceCode != "83" && deviceCode != "84" && deviceCode != "90")
                        {
                            // 处理有效的响应数据
                            string payload = rawData.Remove(0, 6);

                            if (radioButton5.Checked)
                                getTimeTLXsgl(payload, 4);

                            else
                                getTimeTLXUSsgl(payload, 4);

                            // The controls are read back from index 4.
                            textBox26.Text = Tstart[4];
                            textBox27.Text = Tend[4];
                            // Tboxindex[4] must be -1 or within comboBox11's items.
                            comboBox11.SelectedIndex = Tboxindex[4];
                            checkBox14.Checked = TisEnable[4];
                            checkBox90.Checked = TisWenkend[4];
                            sResultText = this.label1.Text == "端口：" ? "读取成功！" : "read OK!";
                            break;
                        }

                    }
                    if (i == 4)
                        sResultText = this.label1.Text == "端口：" ? "读取失败！" : "read failure";
                }
            }
            else
            {
                // A null, empty or colon-less time in either box skips the write entirely.
                if ((textBox26.Text != null) && (textBox26.Text != "") && (textBox27.Text != null) && (textBox27.Text != "") && IsTimeText(textBox26.Text) && IsTimeText(textBox27.Text))//请用户输入不为空的字符，防止程序报错
                {
                    int data; int data1 = 0;
                    string startTime = textBox26.Text;
                    int startHour = Convert.ToInt32(startTime.Substring(0, startTime.IndexOf(":")));
                    int startMinute = Convert.ToInt32(startTime.Substring(startTime.LastIndexOf(":") + 1));
                    int isStart1 = Convert.ToInt32(checkBox14.Checked);
                    // With no item chosen, comboBox11 gives -1.
                    int workMode1 = comboBox11.SelectedIndex;
                    string endTime = textBox27.Text;
                    int endHour = Convert.ToInt32(endTime.Substring(0, endTime.IndexOf(":")));
                    int endMinute = Convert.ToInt32(endTime.Substring(endTime.LastIndexOf(":") + 1));
                    if (radioButton5.Checked)
                    {
                        // Byte packing, as in the other groups.
                        data = (isStart1 << 15 & 0X8000) + (workMode1 << 13 & 0X6000)
                             + startHour * 256 + startMinute;


                        // End hour * 256 + minute.
                        data1 = endHour * 256 + endMinute;
                    }
                    else
                    {
                        int waveType = 0;
                        // checkBox108 outranks checkBox90, and comboBox20 above index 4 overrides
                        // both.
                        if (comboBox20.SelectedIndex > 4) { waveType = 0; data1 = (waveType << 12 & 0X1000) + endHour * 128 + endMinute; }
                        else if (checkBox108.Checked) { waveType = 2; data1 = (waveType << 12 & 0X2000) + endHour * 128 + endMinute; }
                        else if (checkBox90.Checked) { waveType = 1; data1 = (waveType << 12 & 0X1000) + endHour * 128 + endMinute; }
                        else if ((checkBox90.Checked == false) && (checkBox108.Checked == false)) { waveType = 0; data1 = (waveType << 12 & 0X1000) + endHour * 128 + endMinute; }
                        // A mode index of -1 shifted by 12 and masked gives 0x7000, the same bits
                        // as index 7.
                        data = (isStart1 << 15 & 0X8000) + (workMode1 << 12 & 0X7000) +
                        startHour * 128 + startMinute;
                    }
                    // Writes slot 4.
                    setTimeTLX(address, 4, (short)data, (short)data1);
                }
            }
            // Shows the current sResultText.
            this.label241.Text = sResultText;


            // Closes the port.
            if (serialPort1.IsOpen)
                serialPort1.Close();
        }

        #endregion

        #region 第六组 设置时间段 按钮

        /// <summary>
        /// Same flow for slot 5. It uses textBox28/29, comboBox12, checkBox16 and checkBox91, with
        /// checkBox17 picking the direction.
        /// </summary>
        private void button28_Click(object sender, EventArgs e)
        {
            string address = Model.CommonHelper.DeviceAdd;

            ResetToDefaultSettings();
            OpenSelectedPort();
            label241.Text = "";

            if (!serialPort1.IsOpen)
                return;

            // checkBox17 checked reads slot 5; unchecked writes it.
            if (checkBox17.Checked)
            {
                for (int i = 0; i <= 4; i++)
                {
                    // Requests slot 5's time_X address.
                    modbusSend(address, 3, time_X[5], 2);
                    System.Threading.Thread.Sleep(150);

                    string rawData = sRecvDataText();
                    if (!string.IsNullOrWhiteSpace(rawData))
                    {
                        string deviceCode = rawData.Substring(2, 2);

                        // 检查是否为错误响应
                        if (deviceCode != "86" && deviceCode != "83" && deviceCode != "84" && deviceCode != "90")
                        {
                            // 处理有效的响应数据
                            string payload = rawData.Remove(0, 6);

                            if (radioButton5.Checked)
                                getTimeTLXsgl(payload, 5);

                            else
                                getTimeTLXUSsgl(payload, 5);

                            // The controls are filled from index 5.
                            textBox28.Text = Tstart[5];
                            textBox29.Text = Tend[5];
                            // Tboxindex[5] must be -1 or a valid index for comboBox12.
                            comboBox12.SelectedIndex = Tboxindex[5];
                            checkBox16.Checked = TisEnable[5];
                            checkBox91.Checked = TisWenkend[5];
                            sResultText = this.label1.Text == "端口：" ? "读取成功！" : "read OK!";
                            break;
                        }

                    }
                    if (i == 4)
                        sResultText = this.label1.Text == "端口：" ? "读取失败！" : "read failure";
                }
            }
            else
            {
                // The empty tests must stay ahead of IsTimeText, which cannot take null.
                if ((textBox28.Text != null) && (textBox28.Text != "") && (textBox29.Text != null) && (textBox29.Text != "") && IsTimeText(textBox28.Text) && IsTimeText(textBox29.Text))//请用户输入不为空的字符，防止程序报错
                {
                    int data; int data1 = 0;
                    string startTime = textBox28.Text;
                    int startHour = Convert.ToInt32(startTime.Substring(0, startTime.IndexOf(":")));
                    int startMinute = Convert.ToInt32(startTime.Substring(startTime.LastIndexOf(":") + 1));
                    int isStart1 = Convert.ToInt32(checkBox16.Checked);
                    // comboBox12's index is the mode.
                    int workMode1 = comboBox12.SelectedIndex;
                    string endTime = textBox29.Text;
                    int endHour = Convert.ToInt32(endTime.Substring(0, endTime.IndexOf(":")));
                    int endMinute = Convert.ToInt32(endTime.Substring(endTime.LastIndexOf(":") + 1));
                    if (radioButton5.Checked)
                    {
                        // Enabled, mode 0, 12:00 gives 0x8000 + 3072 = 35840.
                        data = (isStart1 << 15 & 0X8000) + (workMode1 << 13 & 0X6000)
                             + startHour * 256 + startMinute;


                        // End word in byte packing.
                        data1 = endHour * 256 + endMinute;
                    }
                    else
                    {
                        int waveType = 0;
                        // checkBox109 first, then checkBox91, then type 0.
                        if (comboBox20.SelectedIndex > 4) { waveType = 0; data1 = (waveType << 12 & 0X1000) + endHour * 128 + endMinute; }
                        else if (checkBox109.Checked) { waveType = 2; data1 = (waveType << 12 & 0X2000) + endHour * 128 + endMinute; }
                        else if (checkBox91.Checked) { waveType = 1; data1 = (waveType << 12 & 0X1000) + endHour * 128 + endMinute; }
                        else if ((checkBox91.Checked == false) && (checkBox109.Checked == false)) { waveType = 0; data1 = (waveType << 12 & 0X1000) + endHour * 128 + endMinute; }
                        // Start word in 7-bit packing.
                        data = (isStart1 << 15 & 0X8000) + (workMode1 << 12 & 0X7000) +
                        startHour * 128 + startMinute;
                    }
                    // Writes slot 5.
                    setTimeTLX(address, 5, (short)data, (short)data1);
                }
            }

            // Shows the current result text.
            this.label241.Text = sResultText;

           

            // Closes the port.
            if (serialPort1.IsOpen)
                serialPort1.Close();
        }

        #endregion

        #region 第七组 设置时间段 按钮

        /// <summary>
        /// Same flow for slot 6. It uses textBox30/31, comboBox13, checkBox18 and checkBox92, with
        /// checkBox19 picking the direction.
        /// </summary>
        private void button29_Click(object sender, EventArgs e)
        {
            string address = Model.CommonHelper.DeviceAdd;

            ResetToDefaultSettings();
            OpenSelectedPort();
            label241.Text = "";

            if (!serialPort1.IsOpen)
                return;

            // checkBox19 checked reads slot 6; unchecked writes it.
            if (checkBox19.Checked)
            {
                for (int i = 0; i <= 4; i++)
                {
                    // Requests slot 6's time_X address.
                    modbusSend(address, 3, time_X[6], 2);
                    System.Threading.Thread.Sleep(150);

                    string rawData = sRecvDataText();
                    if (!string.IsNullOrWhiteSpace(rawData))
                    {
                        string deviceCode = rawData.Substring(2, 2);

                        // 检查是否为错误响应
                        if (deviceCode != "86" && deviceCode != "83" && deviceCode != "84" && deviceCode != "90")
                        {
                            // 处理有效的响应数据
                            string payload = rawData.Remove(0, 6);

                            if (radioButton5.Checked)
                                getTimeTLXsgl(payload, 6);

                            else
                                getTimeTLXUSsgl(payload, 6);

                            // The controls are read back from index 6.
                            textBox30.Text = Tstart[6];
                            textBox31.Text = Tend[6];
                            // Tboxindex[6] must be -1 or within comboBox13's items.
                            comboBox13.SelectedIndex = Tboxindex[6];
                            checkBox18.Checked = TisEnable[6];
                            checkBox92.Checked = TisWenkend[6];
                            sResultText = this.label1.Text == "端口：" ? "读取成功！" : "read OK!";
                            break;
                        }

                    }
                    if (i == 4)
                        sResultText = this.label1.Text == "端口：" ? "读取失败！" : "read failure";
                }
            }
            else
            {
                // Input is checked before any conversion.
                if ((textBox30.Text != null) && (textBox30.Text != "") && (textBox31.Text != null) && (textBox31.Text != "") && IsTimeText(textBox30.Text) && IsTimeText(textBox31.Text))//请用户输入不为空的字符，防止程序报错
                {
                    int data; int data1 = 0;
                    string startTime = textBox30.Text;
                    int startHour = Convert.ToInt32(startTime.Substring(0, startTime.IndexOf(":")));
                    int startMinute = Convert.ToInt32(startTime.Substring(startTime.LastIndexOf(":") + 1));
                    int isStart1 = Convert.ToInt32(checkBox18.Checked);
                    // comboBox13's index is the mode.
                    int workMode1 = comboBox13.SelectedIndex;
                    string endTime = textBox31.Text;
                    int endHour = Convert.ToInt32(endTime.Substring(0, endTime.IndexOf(":")));
                    int endMinute = Convert.ToInt32(endTime.Substring(endTime.LastIndexOf(":") + 1));
                    if (radioButton5.Checked)
                    {
                        // The enable bit alone is 0x8000 = 32768, which the short cast turns into
                        // -32768.
                        data = (isStart1 << 15 & 0X8000) + (workMode1 << 13 & 0X6000)
                             + startHour * 256 + startMinute;


                        // End word, byte packing.
                        data1 = endHour * 256 + endMinute;
                    }
                    else
                    {
                        int waveType = 0;
                        // checkBox110 gives type 2 and checkBox92 gives type 1.
                        if (comboBox20.SelectedIndex > 4) { waveType = 0; data1 = (waveType << 12 & 0X1000) + endHour * 128 + endMinute; }
                        else if (checkBox110.Checked) { waveType = 2; data1 = (waveType << 12 & 0X2000) + endHour * 128 + endMinute; }
                        else if (checkBox92.Checked) { waveType = 1; data1 = (waveType << 12 & 0X1000) + endHour * 128 + endMinute; }
                        else if ((checkBox92.Checked == false) && (checkBox110.Checked == false)) { waveType = 0; data1 = (waveType << 12 & 0X1000) + endHour * 128 + endMinute; }
                        // Start word, 7-bit packing.
                        data = (isStart1 << 15 & 0X8000) + (workMode1 << 12 & 0X7000) +
                        startHour * 128 + startMinute;
                    }

                    // Writes slot 6.
                    setTimeTLX(address, 6, (short)data, (short)data1);
                }

            }
            // Shows the current sResultText.
            this.label241.Text = sResultText;

            

            // Closes the port.
            if (serialPort1.IsOpen)
                serialPort1.Close();
        }

        #endregion

        #region 第八组 设置时间段 按钮

        /// <summary>
        /// Same flow for slot 7. It uses textBox32/33, comboBox14, checkBox20 and checkBox93, with
        /// checkBox21 picking the direction.
        /// </summary>
        private void button30_Click(object sender, EventArgs e)
        {
            string address = Model.CommonHelper.DeviceAdd;

            ResetToDefaultSettings();
            OpenSelectedPort();
            label241.Text = "";

            if (!serialPort1.IsOpen)
                return;

            // checkBox21 checked reads slot 7; unchecked writes it.
            if (checkBox21.Checked)
            {
                for (int i = 0; i <= 4; i++)
                {
                    // Requests slot 7's time_X address.
                    modbusSend(address, 3, time_X[7], 2);
                    System.Threading.Thread.Sleep(150);

                    string rawData = sRecvDataText();
                    if (!string.IsNullOrWhiteSpace(rawData))
                    {
                        string deviceCode = rawData.Substring(2, 2);

                        // 检查是否为错误响应
                        if (deviceCode != "86" && deviceCode != "83" && deviceCode != "84" && deviceCode != "90")
                        {
                            // 处理有效的响应数据
                            string payload = rawData.Remove(0, 6);

                            if (radioButton5.Checked)
                                getTimeTLXsgl(payload, 7);
                            else
                                getTimeTLXUSsgl(payload, 7);
                            // The controls are filled from index 7.
                            textBox32.Text = Tstart[7];
                            textBox33.Text = Tend[7];
                            // Tboxindex[7] must be -1 or a valid index for comboBox14.
                            comboBox14.SelectedIndex = Tboxindex[7];
                            checkBox20.Checked = TisEnable[7];
                            checkBox93.Checked = TisWenkend[7];
                            sResultText = this.label1.Text == "端口：" ? "读取成功！" : "read OK!";
                            break;
                        }

                    }
                    if (i == 4)
                        sResultText = this.label1.Text == "端口：" ? "读取失败！" : "read failure";
                }

            }
            else
            {
                // Bad or empty time text sends nothing.
                if ((textBox32.Text != null) && (textBox32.Text != "") && (textBox33.Text != null) && (textBox33.Text != "") && IsTimeText(textBox32.Text) && IsTimeText(textBox33.Text))//请用户输入不为空的字符，防止程序报错
                {
                    int data; int data1 = 0;
                    string startTime = textBox32.Text;
                    int startHour = Convert.ToInt32(startTime.Substring(0, startTime.IndexOf(":")));
                    int startMinute = Convert.ToInt32(startTime.Substring(startTime.LastIndexOf(":") + 1));
                    int isStart1 = Convert.ToInt32(checkBox20.Checked);
                    // comboBox14's index is the mode.
                    int workMode1 = comboBox14.SelectedIndex;
                    string endTime = textBox33.Text;
                    int endHour = Convert.ToInt32(endTime.Substring(0, endTime.IndexOf(":")));
                    int endMinute = Convert.ToInt32(endTime.Substring(endTime.LastIndexOf(":") + 1));
                    if (radioButton5.Checked)
                    {
                        // An hour of 24 passes the check and packs as 24 * 256 = 0x1800.
                        data = (isStart1 << 15 & 0X8000) + (workMode1 << 13 & 0X6000)
                             + startHour * 256 + startMinute;


                        // End word, byte packing.
                        data1 = endHour * 256 + endMinute;
                    }
                    else
                    {
                        int waveType = 0;
                        // checkBox111 outranks checkBox93.
                        if (comboBox20.SelectedIndex > 4) { waveType = 0; data1 = (waveType << 12 & 0X1000) + endHour * 128 + endMinute; }
                        else if (checkBox111.Checked) { waveType = 2; data1 = (waveType << 12 & 0X2000) + endHour * 128 + endMinute; }
                        else if (checkBox93.Checked) { waveType = 1; data1 = (waveType << 12 & 0X1000) + endHour * 128 + endMinute; }
                        else if ((checkBox93.Checked == false) && (checkBox111.Checked == false)) { waveType = 0; data1 = (waveType << 12 & 0X1000) + endHour * 128 + endMinute; }
                        // Start word, 7-bit packing. Hour 24 gives 24 * 128 = 3072.
                        data = (isStart1 << 15 & 0X8000) + (workMode1 << 12 & 0X7000) +
                        startHour * 128 + startMinute;
                    }
                    // Writes slot 7.
                    setTimeTLX(address, 7, (short)data, (short)data1);
                }


            }
            // Shows the current result text.
            this.label241.Text = sResultText;

            

            // Closes the port.
            if (serialPort1.IsOpen)
                serialPort1.Close();
        }

        #endregion

        #region 第九组 设置时间段 按钮

        /// <summary>
        /// Same flow for slot 8, the last group. It uses textBox36/37, comboBox15, checkBox22 and
        /// checkBox94, with checkBox23 picking the direction.
        /// </summary>
        private void button31_Click(object sender, EventArgs e)
        {
            string address = Model.CommonHelper.DeviceAdd;

            ResetToDefaultSettings();
            OpenSelectedPort();
            label241.Text = "";

            if (!serialPort1.IsOpen)
                return;

            // checkBox23 checked reads slot 8; unchecked writes it.
            if (checkBox23.Checked)
            {
                for (int i = 0; i <= 4; i++)
                {
                    // Requests slot 8's time_X address, the last entry this file uses.
                    modbusSend(address, 3, time_X[8], 2);
                    System.Threading.Thread.Sleep(150);

                    string rawData = sRecvDataText();
                    if (!string.IsNullOrWhiteSpace(rawData))
                    {
                        string deviceCode = rawData.Substring(2, 2);

                        // 检查是否为错误响应
                        if (deviceCode != "86" && deviceCode != "83" && deviceCode != "84" && deviceCode != "90")
                        {
                            // 处理有效的响应数据
                            string payload = rawData.Remove(0, 6);

                            if (radioButton5.Checked)
                                getTimeTLXsgl(payload, 8);

                            else
                                getTimeTLXUSsgl(payload, 8);



                            // The controls are read back from index 8 into textBox36 and
                            // textBox37.
                            textBox36.Text = Tstart[8];
                            textBox37.Text = Tend[8];
                            // Tboxindex[8] must be -1 or within comboBox15's items.
                            comboBox15.SelectedIndex = Tboxindex[8];
                            checkBox22.Checked = TisEnable[8];
                            checkBox94.Checked = TisWenkend[8];
                            sResultText = this.label1.Text == "端口：" ? "读取成功！" : "read OK!";
                            break;
                        }

                    }
                    if (i == 4)
                        sResultText = this.label1.Text == "端口：" ? "读取失败！" : "read failure";
                }
            }
            else
            {
                // Both boxes must hold colon-separated whole numbers before anything is sent.
                if ((textBox36.Text != null) && (textBox36.Text != "") && (textBox37.Text != null) && (textBox37.Text != "") && IsTimeText(textBox36.Text) && IsTimeText(textBox37.Text))//请用户输入不为空的字符，防止程序报错
                {
                    int data; int data1 = 0;
                    string startTime = textBox36.Text;
                    int startHour = Convert.ToInt32(startTime.Substring(0, startTime.IndexOf(":")));
                    int startMinute = Convert.ToInt32(startTime.Substring(startTime.LastIndexOf(":") + 1));
                    int isStart1 = Convert.ToInt32(checkBox22.Checked);
                    // comboBox15's index is the mode.
                    int workMode1 = comboBox15.SelectedIndex;
                    string endTime = textBox37.Text;
                    int endHour = Convert.ToInt32(endTime.Substring(0, endTime.IndexOf(":")));
                    int endMinute = Convert.ToInt32(endTime.Substring(endTime.LastIndexOf(":") + 1));
                    if (radioButton5.Checked)
                    {
                        // Byte packing, as in the other slots.
                        data = (isStart1 << 15 & 0X8000) + (workMode1 << 13 & 0X6000)
                             + startHour * 256 + startMinute;


                        // End hour * 256 + minute.
                        data1 = endHour * 256 + endMinute;
                    }
                    else
                    {
                        int waveType = 0;
                        // checkBox112 gives type 2: end 12:00 packs to 0x2000 + 1536 = 9728.
                        // checkBox94 gives type 1.
                        if (comboBox20.SelectedIndex > 4) { waveType = 0; data1 = (waveType << 12 & 0X1000) + endHour * 128 + endMinute; }
                        else if (checkBox112.Checked) { waveType = 2; data1 = (waveType << 12 & 0X2000) + endHour * 128 + endMinute; }
                        else if (checkBox94.Checked) { waveType = 1; data1 = (waveType << 12 & 0X1000) + endHour * 128 + endMinute; }
                        else if ((checkBox94.Checked == false) && (checkBox112.Checked == false)) { waveType = 0; data1 = (waveType << 12 & 0X1000) + endHour * 128 + endMinute; }
                        // Start word, 7-bit packing.
                        data = (isStart1 << 15 & 0X8000) + (workMode1 << 12 & 0X7000) +
                        startHour * 128 + startMinute;

                    }
                    // Writes slot 8.
                    setTimeTLX(address, 8, (short)data, (short)data1);
                }


            }
            // Shows the current sResultText.
            this.label241.Text = sResultText;

           

            // Closes the port opened at the start of this click.
            if (serialPort1.IsOpen)
                serialPort1.Close();
        }

        #endregion
    }
}
