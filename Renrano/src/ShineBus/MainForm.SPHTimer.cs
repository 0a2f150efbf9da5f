/*
 * Handles the SPH time-setting tab of the main form: a shared click handler reads or writes single
 * holding registers and three-register time periods on one or more inverters over serialPort1,
 * using Modbus RTU frames exchanged as hex text. For each selected device address the handler
 * clears result, opens the port, picks a register from the button and comboBox3, moves values
 * between device and text boxes, shows the status through timeSphThreading, then closes the port.
 * getTime and getData read with function 0x03, setTime writes three registers through modbusSend10
 * and setData writes one with function 0x06; each tries up to five times, polling sRecvDataText in
 * 5 ms steps up to WaitTime polls. comboBox3's index also drives which labels and panels are
 * visible. A second part exports stored day, month, year or total power and energy series for the
 * serial number in comboBox17 to a comma-separated file through ExcelHelper.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Renrano.SQLite;
using MessageBox = System.Windows.Forms.MessageBox;

namespace ShineBus
{
    public partial class MainForm : Form, Renrano.Core.Interface.IApplication
    {
        /// <summary>
        /// Shared Click handler where the sender's Name picks the operation. button34, button36 and
        /// button37 read or write one register, and button40, button39, button38, button66,
        /// button67 and button68 read or write one time period through time1Operate to
        /// time6Operate. Each selected address is handled in turn with its own port open and close.
        /// In multi-device mode a write therefore reaches every checked device one after another,
        /// and label404 ends with the last device's status.
        /// </summary>
        private void buttonSPHTimer_Click(object sender, EventArgs e)
        {
            // Only for this model is the WaitSetTime field set to 1000 here; for any other model
            // it keeps the value it already had.
            if (Model.CommonHelper.DeviceNow == "SPH3~6K")
            {
                WaitSetTime = 1000;
            }

            var pBtn = sender as Button;
            var addID = "";
            // Target addresses. In multi mode (isOpenMultiStr compared as the text "True", not a
            // bool) these are every key of uC_MultiCbbTimeSetting.DicCheck whose value is true.
            // Otherwise there is exactly one entry, DeviceAdd, so outside multi mode the count is
            // always 1 and every single-device check below passes.
            var lstAddStr = new List<string>();
            if (isOpenMultiStr == "True")
            {
                foreach (var item in uC_MultiCbbTimeSetting.DicCheck)
                {
                    if (item.Value)
                    {
                        lstAddStr.Add(item.Key.ToString());
                    }
                }
            }
            else lstAddStr.Add(Model.CommonHelper.DeviceAdd);
            // With nothing checked in multi mode the prompt is shown and the loop below runs zero
            // times, so no port is opened and nothing is sent.
            if(lstAddStr.Count == 0)
                if (isOpenMultiStr == "True")
                    MessageBox.Show("未选中任何机种,请先选中机种!");

            // last becomes false only when a time*Operate call refuses a read because the device
            // count is not 1. It starts true, so the register buttons, which never assign it,
            // never reach the stop check after the finally block.
            var last = true;
            // addID carries the current address into whichever case runs; each address gets a full
            // open, exchange and close cycle.
            foreach (var it in lstAddStr)
            {
                addID = it;
                // The finally block closes serialPort1 after every address, even when a case
                // returns early or text parsing throws, so the port is never left open between
                // addresses.
                try
                {
                // A button name not listed here does nothing, but the finally block still runs.
                switch (pBtn.Name)
                {
                    // Register read or write with textBox14. When checkBox54 is checked the device
                    // value is read into the box; when it is clear the box value is written to the
                    // device. comboBox3 index 0 selects register 1091, and any other index selects
                    // 1071.
                    case "button34":
                        {
                            // result is cleared before each exchange so the status shown
                            // afterwards belongs to this device only; getTime in particular
                            // records failure only while result is still empty.
                            result = "";
                            ResetToDefaultSettings();
                            OpenSelectedPort();
                            // The box text is captured before any read, so it is the value written
                            // when the checkbox is clear.
                            dataSetSPh = textBox14.Text;
                            // If OpenSelectedPort left the port closed, this address is skipped
                            // without any exchange or status update.
                            if (serialPort1.IsOpen)
                            {
                                if (checkBox54.Checked)
                                {
                                    // A read needs exactly one device because the value lands in a
                                    // single text box. With several devices checked, this case
                                    // alone also pops up a message box before setting the label
                                    // text.
                                    if (lstAddStr.Count != 1)
                                        if (isOpenMultiStr == "True") MessageBox.Show("当前选中多台机种，请选择1台机种!");

                                    if (lstAddStr.Count != 1)
                                    {
                                        if (lstAddStr.Count == 0)
                                            label404.Text = "未选中任何机种,请先选中机种!";
                                        else
                                            label404.Text = "当前选中多台机种，请选择1台机种!";

                                        // return leaves the whole handler, not just this address.
                                        // The finally block still closes the port, no later
                                        // address is processed, and timeSphThreading is not
                                        // called.
                                        return;
                                    }


                                    if (comboBox3.SelectedIndex == 0)
                                    {
                                        // The read value replaces the box text. After five failed
                                        // attempts getData returns an empty string, so the box is
                                        // cleared.
                                        textBox14.Text = getData(1091, addID);
                                    }
                                    else
                                    {
                                        textBox14.Text = getData(1071, addID);
                                    }
                                }
                                else
                                {
                                    // An empty box means nothing is written. Otherwise the text is
                                    // parsed as an int and cast to short: non-numeric text throws
                                    // FormatException, and values outside the short range keep
                                    // only their low 16 bits (70000 becomes 4464).
                                    if (dataSetSPh != "" && dataSetSPh != null)
                                    {
                                        if (comboBox3.SelectedIndex == 0)
                                        {
                                            setData(1091, (short)Convert.ToInt32(dataSetSPh), addID);
                                        }
                                        else
                                        {
                                            setData(1071, (short)Convert.ToInt32(dataSetSPh), addID);
                                        }
                                    }
                                }

                                // Shows result in label404 whether the exchange succeeded or
                                // failed, translated to English unless label1 reads "端口：".
                                timeSphThreading();
                                if (serialPort1.IsOpen)
                                {
                                    serialPort1.Close();
                                }
                            }


                            break;
                        }
                    // Same flow as button34 but with textBox15 and checkBox55, using register 1090
                    // for index 0 and 1070 otherwise. Unlike button34, no message box appears when
                    // the device count is wrong.
                    case "button36":
                        {
                            result = "";
                            ResetToDefaultSettings();
                            OpenSelectedPort();
                            dataSetSPh = textBox15.Text;
                            if (serialPort1.IsOpen)
                            {
                                if (checkBox55.Checked)
                                {
                                    if (lstAddStr.Count != 1)
                                    {
                                        if (lstAddStr.Count == 0)
                                            label404.Text = "未选中任何机种,请先选中机种!";
                                        else
                                            label404.Text = "当前选中多台机种，请选择1台机种!";

                                        return;
                                    }


                                    if (comboBox3.SelectedIndex == 0)
                                    {
                                        textBox15.Text = getData(1090, addID);
                                    }
                                    else
                                    {
                                        textBox15.Text = getData(1070, addID);
                                    }
                                }
                                else
                                {
                                    if (dataSetSPh != "" && dataSetSPh != null)
                                    {
                                        if (comboBox3.SelectedIndex == 0)
                                        {
                                            setData(1090, (short)Convert.ToInt32(dataSetSPh), addID);
                                        }
                                        else
                                        {
                                            setData(1070, (short)Convert.ToInt32(dataSetSPh), addID);
                                        }
                                    }
                                }

                                timeSphThreading();
                                if (serialPort1.IsOpen)
                                {
                                    serialPort1.Close();
                                }
                            }

                            break;
                        }
                    // Same flow with textBox38 and checkBox56, but always register 1092 whatever
                    // comboBox3 shows.
                    case "button37":
                        {
                            result = "";
                            ResetToDefaultSettings();
                            OpenSelectedPort();
                            dataSetSPh = textBox38.Text;
                            if (serialPort1.IsOpen)
                            {
                                if (checkBox56.Checked)
                                {
                                    if (lstAddStr.Count != 1)
                                    {
                                        if (lstAddStr.Count == 0)
                                            label404.Text = "未选中任何机种,请先选中机种!";
                                        else
                                            label404.Text = "当前选中多台机种，请选择1台机种!";

                                        return;
                                    }


                                    textBox38.Text = getData(1092, addID);
                                }
                                else
                                {
                                    if (dataSetSPh != "" && dataSetSPh != null)
                                    {
                                        setData(1092, (short)Convert.ToInt32(dataSetSPh), addID);
                                    }
                                }

                                timeSphThreading();
                                if (serialPort1.IsOpen)
                                {
                                    serialPort1.Close();
                                }
                            }


                            break;
                        }
                    // Time period 1 through time1Operate. comboBox3 index 0, 1 and any other index
                    // select start registers 1100, 1080 and 1110.
                    case "button40":
                        {
                            result = "";
                            label404.Text = "";
                            ResetToDefaultSettings();
                            OpenSelectedPort();
                            if (serialPort1.IsOpen)
                            {
                                if (comboBox3.SelectedIndex == 0)
                                {
                                    // last turns false when time1Operate refuses a read for a
                                    // device count other than one; the loop then stops after the
                                    // finally block.
                                    last = time1Operate(1100, addID, lstAddStr.Count);
                                }
                                else if (comboBox3.SelectedIndex == 1)
                                {
                                    last = time1Operate(1080, addID, lstAddStr.Count);
                                }
                                else
                                {
                                    last = time1Operate(1110, addID, lstAddStr.Count);
                                }

                                timeSphThreading();
                                if (serialPort1.IsOpen)
                                {
                                    serialPort1.Close();
                                }
                            }


                            break;
                        }
                    // Time period 2, the same flow as button40 through time2Operate, starting at
                    // 1103, 1083 or 1113.
                    case "button39":
                        {
                            result = "";
                            label404.Text = "";
                            ResetToDefaultSettings();
                            OpenSelectedPort();
                            if (serialPort1.IsOpen)
                            {
                                if (comboBox3.SelectedIndex == 0)
                                {
                                    last = time2Operate(1103, addID, lstAddStr.Count);
                                }
                                else if (comboBox3.SelectedIndex == 1)
                                {
                                    last = time2Operate(1083, addID, lstAddStr.Count);
                                }
                                else
                                {
                                    last = time2Operate(1113, addID, lstAddStr.Count);
                                }

                                timeSphThreading();
                                if (serialPort1.IsOpen)
                                {
                                    serialPort1.Close();
                                }
                            }

                            break;
                        }
                    // Time period 3 through time3Operate, starting at 1106, 1086 or 1116.
                    case "button38":
                        {
                            result = "";
                            label404.Text = "";
                            ResetToDefaultSettings();
                            OpenSelectedPort();
                            if (serialPort1.IsOpen)
                            {
                                if (comboBox3.SelectedIndex == 0)
                                {
                                    last = time3Operate(1106, addID, lstAddStr.Count);
                                }
                                else if (comboBox3.SelectedIndex == 1)
                                {
                                    last = time3Operate(1086, addID, lstAddStr.Count);
                                }
                                else
                                {
                                    last = time3Operate(1116, addID, lstAddStr.Count);
                                }

                                timeSphThreading();
                                if (serialPort1.IsOpen)
                                {
                                    serialPort1.Close();
                                }
                            }

                            break;
                        }
                    // Time period 4 through time4Operate, starting at 1018, 1027 or 1110.
                    case "button66":
                        {
                            result = "";
                            label404.Text = "";
                            var addStr = Model.CommonHelper.DeviceAdd;
                            ResetToDefaultSettings();
                            OpenSelectedPort();
                            if (serialPort1.IsOpen)
                            {
                                if (comboBox3.SelectedIndex == 0)
                                {
                                    last = time4Operate(1018, addID, lstAddStr.Count);
                                }
                                else if (comboBox3.SelectedIndex == 1)
                                {
                                    last = time4Operate(1027, addID, lstAddStr.Count);
                                }
                                else
                                {
                                    last = time4Operate(1110, addID, lstAddStr.Count);
                                }

                                timeSphThreading();
                                if (serialPort1.IsOpen)
                                {
                                    serialPort1.Close();
                                }
                            }

                            break;
                        }
                    // Time period 5 through time5Operate, starting at 1021, 1030 or 1110.
                    case "button67":
                        {
                            result = "";
                            label404.Text = "";
                            ResetToDefaultSettings();
                            OpenSelectedPort();
                            if (serialPort1.IsOpen)
                            {
                                if (comboBox3.SelectedIndex == 0)
                                {
                                    last = time5Operate(1021, addID, lstAddStr.Count);
                                }
                                else if (comboBox3.SelectedIndex == 1)
                                {
                                    last = time5Operate(1030, addID, lstAddStr.Count);
                                }
                                else
                                {
                                    last = time5Operate(1110, addID, lstAddStr.Count);
                                }

                                timeSphThreading();
                                if (serialPort1.IsOpen)
                                {
                                    serialPort1.Close();
                                }
                            }

                            break;
                        }
                    // Time period 6 through time6Operate; index 1 and every other index both use
                    // 1033.
                    case "button68":
                        {
                            result = "";
                            label404.Text = "";
                            ResetToDefaultSettings();
                            OpenSelectedPort();
                            if (serialPort1.IsOpen)
                            {
                                if (comboBox3.SelectedIndex == 0)
                                {
                                    last = time6Operate(1024, addID, lstAddStr.Count);
                                }
                                else if (comboBox3.SelectedIndex == 1)
                                {
                                    last = time6Operate(1033, addID, lstAddStr.Count);
                                }
                                else
                                {
                                    last = time6Operate(1033, addID, lstAddStr.Count);
                                }

                                timeSphThreading();
                                if (serialPort1.IsOpen)
                                {
                                    serialPort1.Close();
                                }
                            }

                            break;
                        }
                }
                }
                finally
                {
                    if (serialPort1.IsOpen)
                    {
                        serialPort1.Close();
                    }
                }

                // After a refused read in multi mode, a message box asks for one device and break
                // stops the loop, so the remaining addresses are not tried. Outside multi mode the
                // count is always 1, so this never fires.
                if (!last)
                {
                    if (lstAddStr.Count != 1)
                        if (isOpenMultiStr == "True")
                        {
                            MessageBox.Show("当前选中多台机种，请选择1台机种!");
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Reads or writes one time period of three registers starting at addr, using textBox44 for
        /// the start, textBox43 for the end and checkBox62 for the enable flag; checkBox59 chooses
        /// read. Returns false only when a read is asked for with a device count other than one,
        /// after writing the reason to label404. It returns true even if the exchange failed, which
        /// shows only in result.
        /// </summary>
        private bool time1Operate(short addr, string addID, int lstAddStrCount)
        {
            if (checkBox59.Checked)
            {
                if (lstAddStrCount != 1)
                {
                    if (lstAddStrCount == 0)
                        label404.Text = "未选中任何机种,请先选中机种!";
                    else
                        label404.Text = "当前选中多台机种，请选择1台机种!";

                    return false;
                }

                // getTime returns the start as "HH:mm", the end as "HH:mm", and four hex digits of
                // the third register. After a failed read all three are null, so the boxes are
                // emptied and Convert.ToInt16(null) gives 0, which unchecks checkBox62.
                var ts = new string[3];
                ts = getTime(addr, addID);
                textBox44.Text = ts[0];
                textBox43.Text = ts[1];
                // The four characters are parsed as decimal, not hex, and any non-zero value
                // checks the box: "0001" gives 1 and true, while "0000" gives false.
                var i = Convert.ToInt16(ts[2]);
                checkBox62.Checked = Convert.ToBoolean(i);
            }
            else
            {
                // Writing needs both boxes filled; if either is empty nothing is sent and result
                // stays empty as the caller left it.
                if (textBox44.Text != null && textBox44.Text != "" && textBox43.Text != null && textBox43.Text != "")
                {
                    string str = textBox44.Text;
                    // Hours come from the text before the first colon and minutes from the text
                    // after the last colon, so "8:05" gives 8 and 5. Text without a colon makes
                    // Substring throw, and the exception leaves the click handler after its
                    // finally block closes the port.
                    int i1 = Convert.ToInt32(str.Substring(0, str.IndexOf(":")));
                    int i2 = Convert.ToInt32(str.Substring(str.LastIndexOf(":") + 1));

                    string str1 = textBox43.Text;
                    int i3 = Convert.ToInt32(str1.Substring(0, str1.IndexOf(":")));
                    int i4 = Convert.ToInt32(str1.Substring(str1.LastIndexOf(":") + 1));

                    // Six bytes fill the three registers: start hour, start minute, end hour, end
                    // minute, a zero byte, then 1 or 0 from the enable box. For example, "08:30"
                    // to "17:45" enabled gives {8,30,17,45,0,1}, the layout getTime decodes.
                    // Values are not range-checked, and the byte cast keeps only the low eight
                    // bits.
                    var time = new byte[6];
                    time[0] = (byte)i1;
                    time[1] = (byte)i2;
                    time[2] = (byte)i3;
                    time[3] = (byte)i4;
                    time[4] = 0x00;
                    time[5] = (byte)Convert.ToInt16(checkBox62.Checked);
                    setTime(addr, time, addID);
                }
            }

            return true;
        }

        /// <summary>
        /// Same as time1Operate for another period: checkBox58 chooses read, and the values go
        /// through textBox40, textBox42 and checkBox60.
        /// </summary>
        private bool time2Operate(short addr, string addID, int lstAddStrCount)
        {
            if (checkBox58.Checked)
            {
                if (lstAddStrCount != 1)
                {
                    if (lstAddStrCount == 0)
                        label404.Text = "未选中任何机种,请先选中机种!";
                    else
                        label404.Text = "当前选中多台机种，请选择1台机种!";

                    return false;
                }

                var ts = new string[3];
                ts = getTime(addr, addID);
                textBox40.Text = ts[0];
                textBox42.Text = ts[1];
                var i = Convert.ToInt16(ts[2]);
                checkBox60.Checked = Convert.ToBoolean(i);
            }
            else
            {
                if (textBox40.Text != null && textBox40.Text != "" && textBox42.Text != null && textBox42.Text != "")
                {
                    string str = textBox40.Text;
                    int i1 = Convert.ToInt32(str.Substring(0, str.IndexOf(":")));
                    int i2 = Convert.ToInt32(str.Substring(str.LastIndexOf(":") + 1));

                    string str1 = textBox42.Text;
                    int i3 = Convert.ToInt32(str1.Substring(0, str1.IndexOf(":")));
                    int i4 = Convert.ToInt32(str1.Substring(str1.LastIndexOf(":") + 1));

                    var time = new byte[6];
                    time[0] = (byte)i1;
                    time[1] = (byte)i2;
                    time[2] = (byte)i3;
                    time[3] = (byte)i4;
                    time[4] = 0x00;
                    time[5] = (byte)Convert.ToInt16(checkBox60.Checked);
                    setTime(addr, time, addID);
                }
            }

            return true;
        }

        /// <summary>
        /// Same as time1Operate with checkBox57 choosing read and textBox39, textBox41 and
        /// checkBox61 holding the period.
        /// </summary>
        private bool time3Operate(short addr, string addID, int lstAddStrCount)
        {
            if (checkBox57.Checked)
            {
                if (lstAddStrCount != 1)
                {
                    if (lstAddStrCount == 0)
                        label404.Text = "未选中任何机种,请先选中机种!";
                    else
                        label404.Text = "当前选中多台机种，请选择1台机种!";

                    return false;
                }

                var ts = new string[3];
                ts = getTime(addr, addID);
                textBox39.Text = ts[0];
                textBox41.Text = ts[1];
                var i = Convert.ToInt16(ts[2]);
                checkBox61.Checked = Convert.ToBoolean(i);
            }
            else
            {
                if (textBox39.Text != null && textBox39.Text != "" && textBox41.Text != null && textBox41.Text != "")
                {
                    string str = textBox39.Text;
                    int i1 = Convert.ToInt32(str.Substring(0, str.IndexOf(":")));
                    int i2 = Convert.ToInt32(str.Substring(str.LastIndexOf(":") + 1));

                    string str1 = textBox41.Text;
                    int i3 = Convert.ToInt32(str1.Substring(0, str1.IndexOf(":")));
                    int i4 = Convert.ToInt32(str1.Substring(str1.LastIndexOf(":") + 1));

                    var time = new byte[6];
                    time[0] = (byte)i1;
                    time[1] = (byte)i2;
                    time[2] = (byte)i3;
                    time[3] = (byte)i4;
                    time[4] = 0x00;
                    time[5] = (byte)Convert.ToInt16(checkBox61.Checked);
                    setTime(addr, time, addID);
                }
            }

            return true;
        }

        /// <summary>
        /// Same as time1Operate with checkBox97 choosing read and textBox62, textBox65 and
        /// checkBox100 holding the period.
        /// </summary>
        private bool time4Operate(short addr, string addID, int lstAddStrCount)
        {
            if (checkBox97.Checked)
            {
                if (lstAddStrCount != 1)
                {
                    if (lstAddStrCount == 0)
                        label404.Text = "未选中任何机种,请先选中机种!";
                    else
                        label404.Text = "当前选中多台机种，请选择1台机种!";

                    return false;
                }

                var ts = new string[3];
                ts = getTime(addr, addID);
                textBox62.Text = ts[0];
                textBox65.Text = ts[1];
                var i = Convert.ToInt16(ts[2]);
                checkBox100.Checked = Convert.ToBoolean(i);
            }
            else
            {
                if (textBox62.Text != null && textBox62.Text != "" && textBox65.Text != null && textBox65.Text != "")
                {
                    string str = textBox62.Text;
                    int i1 = Convert.ToInt32(str.Substring(0, str.IndexOf(":")));
                    int i2 = Convert.ToInt32(str.Substring(str.LastIndexOf(":") + 1));

                    string str1 = textBox65.Text;
                    int i3 = Convert.ToInt32(str1.Substring(0, str1.IndexOf(":")));
                    int i4 = Convert.ToInt32(str1.Substring(str1.LastIndexOf(":") + 1));

                    var time = new byte[6];
                    time[0] = (byte)i1;
                    time[1] = (byte)i2;
                    time[2] = (byte)i3;
                    time[3] = (byte)i4;
                    time[4] = 0x00;
                    time[5] = (byte)Convert.ToInt16(checkBox100.Checked);
                    setTime(addr, time, addID);
                }
            }

            return true;
        }

        /// <summary>
        /// Same as time1Operate with checkBox98 choosing read and textBox63, textBox66 and
        /// checkBox101 holding the period.
        /// </summary>
        private bool time5Operate(short addr, string addID, int lstAddStrCount)
        {
            if (checkBox98.Checked)
            {
                if (lstAddStrCount != 1)
                {
                    if (lstAddStrCount == 0)
                        label404.Text = "未选中任何机种,请先选中机种!";
                    else
                        label404.Text = "当前选中多台机种，请选择1台机种!";

                    return false;
                }

                var ts = new string[3];
                ts = getTime(addr, addID);
                textBox63.Text = ts[0];
                textBox66.Text = ts[1];
                var i = Convert.ToInt16(ts[2]);
                checkBox101.Checked = Convert.ToBoolean(i);
            }
            else
            {
                if (textBox63.Text != null && textBox63.Text != "" && textBox66.Text != null && textBox66.Text != "")
                {
                    string str = textBox63.Text;
                    int i1 = Convert.ToInt32(str.Substring(0, str.IndexOf(":")));
                    int i2 = Convert.ToInt32(str.Substring(str.LastIndexOf(":") + 1));

                    string str1 = textBox66.Text;
                    int i3 = Convert.ToInt32(str1.Substring(0, str1.IndexOf(":")));
                    int i4 = Convert.ToInt32(str1.Substring(str1.LastIndexOf(":") + 1));

                    var time = new byte[6];
                    time[0] = (byte)i1;
                    time[1] = (byte)i2;
                    time[2] = (byte)i3;
                    time[3] = (byte)i4;
                    time[4] = 0x00;
                    time[5] = (byte)Convert.ToInt16(checkBox101.Checked);
                    setTime(addr, time, addID);
                }
            }

            return true;
        }

        /// <summary>
        /// Same as time1Operate with checkBox99 choosing read and textBox64, textBox67 and
        /// checkBox102 holding the period; here the device address parameter is named addStr.
        /// </summary>
        private bool time6Operate(short addr, string addStr, int lstAddStrCount)
        {
            if (checkBox99.Checked)
            {
                if (lstAddStrCount != 1)
                {
                    if (lstAddStrCount == 0)
                        label404.Text = "未选中任何机种,请先选中机种!";
                    else
                        label404.Text = "当前选中多台机种，请选择1台机种!";

                    return false;
                }

                var ts = new string[3];
                ts = getTime(addr, addStr);
                textBox64.Text = ts[0];
                textBox67.Text = ts[1];
                var i = Convert.ToInt16(ts[2]);
                checkBox102.Checked = Convert.ToBoolean(i);
            }
            else
            {
                if (textBox64.Text != null && textBox64.Text != "" && textBox67.Text != null && textBox67.Text != "")
                {
                    string str = textBox64.Text;
                    int i1 = Convert.ToInt32(str.Substring(0, str.IndexOf(":")));
                    int i2 = Convert.ToInt32(str.Substring(str.LastIndexOf(":") + 1));

                    string str1 = textBox67.Text;
                    int i3 = Convert.ToInt32(str1.Substring(0, str1.IndexOf(":")));
                    int i4 = Convert.ToInt32(str1.Substring(str1.LastIndexOf(":") + 1));

                    var time = new byte[6];
                    time[0] = (byte)i1;
                    time[1] = (byte)i2;
                    time[2] = (byte)i3;
                    time[3] = (byte)i4;
                    time[4] = 0x00;
                    time[5] = (byte)Convert.ToInt16(checkBox102.Checked);
                    setTime(addr, time, addStr);
                }
            }

            return true;
        }

        //SPH时间段读取
        private string[] getTime(short addr, string addId)
        {
            // Reads three holding registers at addr from device addId with function 0x03 and
            // decodes them into start time, end time and the raw third register. It makes up to
            // five attempts and stops at the first reply that is 22 hex characters long and not an
            // exception response. All three elements stay null if every attempt fails.
            var re = new string[3];
            var addStr = Model.CommonHelper.DeviceAdd;
            // Each attempt resends the request and polls sRecvDataText every 5 ms, appending
            // fragments until the trimmed text is 22 characters or WaitTime polls have passed.
            for (var var = 0; var <= 4; var++)
            {
                modbusSend(addId, 0x03, addr, 3);
                string recv;
                var sRecv = "";
                var nWaitCounter = 0;
                do
                {
                    recv = sRecvDataText();
                    Thread.Sleep(5);
                    nWaitCounter = nWaitCounter + 1;
                    {
                        if (recv != null)
                        {
                            sRecv += recv;
                            // 22 hex characters are 11 bytes: address, function, byte count, six
                            // data bytes and a two-byte CRC.
                            if (sRecv.Trim().Length == 22)
                            {
                                break;
                            }
                        }
                    }
                } while (nWaitCounter != WaitTime);

                if (sRecv != null && sRecv.Length == 22)
                {
                    // Characters 2–3 hold the function code. 83, 86, 84 and 90 are the Modbus
                    // exception forms (0x80 added) of functions 03, 06, 04 and 10, so such a reply
                    // counts as a failed attempt and the loop retries.
                    var str1 = sRecv.Substring(2, 2);

                    if (str1 != "86" && str1 != "83" && str1 != "84" && str1 != "90")
                    {
                        // Removing six characters drops the address, function and byte count,
                        // leaving two hex digits each for start hour, start minute, end hour and
                        // end minute, then four for the third register.
                        string str = sRecv.Remove(0, 6);
                        int startHour = Convert.ToInt32(str.Substring(0, 2), 16);
                        int startMinute = Convert.ToInt32(str.Substring(2, 2), 16);
                        // Single digits get a leading zero: hour 0x08 with minute 0x05 gives
                        // "08:05", and hour 0x11 with minute 0x1E gives "17:30".
                        if (startHour < 10 && startMinute < 10)
                        {
                            re[0] = "0" + startHour.ToString() + ":0" + startMinute.ToString();
                        }
                        else if (startHour < 10)
                        {
                            re[0] = "0" + startHour.ToString() + ":" + startMinute.ToString();
                        }
                        else if (startMinute < 10)
                        {
                            re[0] = startHour.ToString() + ":0" + startMinute.ToString();
                        }
                        else
                        {
                            re[0] = startHour.ToString() + ":" + startMinute.ToString();
                        }

                        int endHour = Convert.ToInt32(str.Substring(4, 2), 16);
                        int endMinute = Convert.ToInt32(str.Substring(6, 2), 16);
                        if (endHour < 10 && endMinute < 10)
                        {
                            re[1] = "0" + endHour.ToString() + ":0" + endMinute.ToString();
                        }
                        else if (endHour < 10)
                        {
                            re[1] = "0" + endHour.ToString() + ":" + endMinute.ToString();
                        }
                        else if (endMinute < 10)
                        {
                            re[1] = endHour.ToString() + ":0" + endMinute.ToString();
                        }
                        else
                        {
                            re[1] = endHour.ToString() + ":" + endMinute.ToString();
                        }

                        re[2] = str.Substring(8, 4);

                        result = "成功！";
                        break;
                    }
                }
            }

            // Failure is recorded only while result is still empty, so any earlier status is kept;
            // the click handler clears result before each call.
            if (result == "")
            {
                result = "失败！";
            }

            return re;
        }

        /// <summary>
        /// Reads one holding register at addr from device Addstr and returns its value as decimal
        /// text, or an empty string after five failed attempts. Only a 14-character reply is
        /// accepted: 7 bytes of address, function, byte count, two data bytes and CRC. The CRC must
        /// match and the function code must not be 86, 83 or 84. The reply text is gathered in a,
        /// which is reset on each attempt.
        /// </summary>
        private string getData(short addr, string Addstr)
        {
            string value = "";
            for (var var = 0; var <= 4; var++)
            {
                modbusSend(Addstr, 0x03, addr, 1);
                string recv;
                a = "";
                var nWaitCounter = 0;
                do
                {
                    recv = sRecvDataText();
                    Thread.Sleep(5);
                    nWaitCounter = nWaitCounter + 1;
                    {
                        if (recv != null)
                        {
                            a += recv;
                            if (a.Trim().Length == 14)
                            {
                                break;
                            }
                        }
                    }
                } while (nWaitCounter != WaitTime);

                if (a != null && a.Length == 14)
                {
                    // The CRC is recomputed over the first five bytes with crcHL and compared
                    // case-insensitively with the last four hex characters. crcHL's two parts are
                    // joined in the order [0] then [1].
                    string CRC = a.Substring(0, 10);
                    byte[] tmp_CRC = SerialPortHelper.CRCHelper.strToHexByte(CRC);
                    string[] newCrc = crcHL(tmp_CRC);
                    string tmpSub = a.Substring(10, 4);
                    if (tmpSub.Trim().ToUpper() == (newCrc[0] + newCrc[1]).Trim().ToUpper())
                    {
                        var str1 = a.Substring(2, 2);
                        if (str1 != "86" && str1 != "83" && str1 != "84")
                        {
                            a = a.Remove(0, 6);
                            int value1 = getInt16A(0);
                            value = Convert.ToDouble(value1).ToString();
                            result = "成功！";
                            break;
                        }
                    }
                }
            }

            // Any status other than success, including one left from earlier, becomes failure.
            if (result != "成功！")
            {
                result = "失败！";
            }

            return value;
        }

        //SPH时间段设置
        private void setTime(short addr, byte[] time, string addID)
        {
            // Writes the six-byte period to three registers at addr through modbusSend10, with up
            // to five attempts. The wait loop stops at 16 hex characters, the 8-byte reply of
            // address, function, start address, register count and CRC. The first non-empty reply
            // without an exception function code records success and returns at once.
            string addStr = addID;
            for (var var = 0; var <= 4; var++)
            {
                modbusSend10(addStr, addr, 3, time);
                string recv;
                var stringBuilder = "";
                var nWaitCounter = 0;
                do
                {
                    recv = sRecvDataText();
                    Thread.Sleep(5);
                    nWaitCounter = nWaitCounter + 1;
                    {
                        if (recv != null)
                        {
                            stringBuilder += recv;
                            if (stringBuilder.Trim().Length == 16)
                            {
                                break;
                            }
                        }
                    }
                } while (nWaitCounter != WaitTime);

                // This check accepts a reply of any non-empty length, but Substring needs at least
                // four characters to read the function code.
                if (stringBuilder != null && stringBuilder.Length > 0)
                {
                    string str1 = stringBuilder.Substring(2, 2);
                    if (str1 != "86" && str1 != "83" && str1 != "84" && str1 != "90")
                    {
                        result = "设置成功！";
                        return;
                    }
                }

                // Reached only when the fifth attempt also failed; earlier failed attempts fall
                // through and resend.
                if (var == 4)
                {
                    result = "设置失败！";
                    return;
                }
            }
        }

        /// <summary>
        /// Writes one register with function 0x06, which the device answers by echoing the request.
        /// It succeeds on the first echo whose function code is not 86, 83 or 84; after five
        /// failures result holds the set-failure text.
        /// </summary>
        private void setData(short addr, short data, string addID)
        {
            string addStr = addID;
            for (var var = 0; var <= 4; var++)
            {
                // With function 0x06 the last argument is the value itself, not a register count
                // as in the reads.
                modbusSend(addStr, 0x06, addr, data);
                string recv;
                a = "";
                var nWaitCounter = 0;
                do
                {
                    recv = sRecvDataText();
                    Thread.Sleep(5);
                    nWaitCounter = nWaitCounter + 1;
                    {
                        if (recv != null)
                        {
                            a += recv;
                            // 16 hex characters are 8 bytes: address and function of one byte
                            // each, then register address, value and CRC of two bytes each.
                            if (a.Trim().Length == 16)
                            {
                                break;
                            }
                        }
                    }
                } while (nWaitCounter != WaitTime);

                if (a != null && a.Length == 16)
                {
                    string str1 = a.Substring(2, 2);
                    if (str1 != "86" && str1 != "83" && str1 != "84")
                    {
                        result = "设置成功！";
                        break;
                    }
                }
            }

            // Any other status, including one left from earlier, is replaced by the set-failure
            // text.
            if (result != "设置成功！")
            {
                result = "设置失败！";
            }
        }

        /// <summary>
        /// Puts result into label404. When called off the UI thread, it re-enters itself through
        /// Invoke with the setText delegate.
        /// </summary>
        public void timeSphThreading()
        {
            if (label405.InvokeRequired)
            {
                setText d = new setText(timeSphThreading);
                this.Invoke(d);
                return;
            }
            else
            {
                // The Chinese status strings are replaced by their English counterparts only when
                // label1 does not read "端口：". Any other text, including an empty result, passes
                // through unchanged.
                if (label1.Text != "端口：")
                {
                    if (result == "成功！")
                    {
                        result = "OK";
                    }

                    if (result == "失败！")
                    {
                        result = "Failed!";
                    }

                    if (result == "读取成功！")
                    {
                        result = "Read success!";
                    }

                    if (result == "读取失败！")
                    {
                        result = "Read failed!";
                    }

                    if (result == "设置成功！")
                    {
                        result = "Set success!";
                    }

                    if (result == "设置失败！")
                    {
                        result = "Setup failed!";
                    }
                }

                label404.Text = result;
            }
        }

        /// <summary>
        /// Shows the controls that match the register set chosen in comboBox3, the same index the
        /// click handler uses to pick addresses. Index 0 shows label401, label402, panel20, panel29
        /// and panel19 (hidden for SPA). Index 1 shows label406 and label665 instead and hides
        /// panel19. Any other index hides all seven.
        /// </summary>
        private void comboBox3_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBox3.SelectedIndex == 0)
            {
                label401.Visible = true;
                label402.Visible = true;
                label406.Visible = false;
                label665.Visible = false;
                if (Model.CommonHelper.DeviceNow != "SPA")
                {
                    panel19.Visible = true;
                }
                else
                {
                    panel19.Visible = false;
                }

                panel20.Visible = true;
                panel29.Visible = true;
            }
            else if (comboBox3.SelectedIndex == 1)
            {
                label401.Visible = false;
                label402.Visible = false;
                label406.Visible = true;
                label665.Visible = true;
                panel19.Visible = false;
                panel20.Visible = true;
                panel29.Visible = true;
            }
            else
            {
                label401.Visible = false;
                label402.Visible = false;
                label406.Visible = false;
                label665.Visible = false;
                panel19.Visible = false;
                panel20.Visible = false;
                panel29.Visible = false;
            }
        }

        /// <summary>
        /// Builds a comma-separated table of seven columns, time followed by six power or energy
        /// series for stimeType, and hands it to ExcelHelper.DataGridViewTo with the file name. Any
        /// exception, such as series of unequal length, is shown in a message box.
        /// </summary>
        private void ex(string FileName)
        {
            try
            {
                StringBuilder strTitle = new StringBuilder();
                StringBuilder strTable = new StringBuilder();
                string strType = "";

                // stimeType is written with no separator before the first column name, so for Day
                // the header begins "Daytime,". Every name is followed by a comma, leaving a
                // trailing one. Day uses power names in W; every other type uses energy names in
                // Wh.
                strTitle.Append(stimeType);
                strType = (stimeType == "Day" ? "time" : "time");
                strTitle.Append(strType + ",");
                strType = (stimeType == "Day" ? "ppv(W)" : "epv(Wh)");
                strTitle.Append(strType + ",");
                strType = (stimeType == "Day" ? "pfromgrid(W)" : "efromgrid(Wh)");
                strTitle.Append(strType + ",");
                strType = (stimeType == "Day" ? "ptogrid(W)" : "etogrid(Wh)");
                strTitle.Append(strType + ",");
                strType = (stimeType == "Day" ? "pload(W)" : "eload(Wh)");
                strTitle.Append(strType + ",");
                strType = (stimeType == "Day" ? "pdischarge(W)" : "edischarge(Wh)");
                strTitle.Append(strType + ",");
                strType = (stimeType == "Day" ? "pcharge(W)" : "echarge(Wh)");
                strTitle.Append(strType + ",");

                // Keys 0 to 6 hold the columns in header order.
                Dictionary<int, List<string>> dic = new Dictionary<int, List<string>>();

                //添加表头
                strTable.AppendLine(strTitle.ToString());
                string[] strList = getMonth("shortTime");
                // getMonth never returns null, since Split always yields an array, so all seven
                // keys are always added. An empty query gives one empty string per key, which
                // produces one row of six commas.
                if (strList != null)
                {
                    dic.Add(0, new List<string>());
                    for (int i = 0; i < strList.Length; i++)
                    {
                        dic[0].Add(strList[i].ToString());
                    }
                }

                strList = getMonth(stimeType == "Day" ? "ppv" : "epv");
                if (strList != null)
                {
                    dic.Add(1, new List<string>());
                    for (int i = 0; i < strList.Length; i++)
                    {
                        dic[1].Add(strList[i].ToString());
                    }
                }

                strList = getMonth(stimeType == "Day" ? "pfromgrid" : "efromgrid");
                if (strList != null)
                {
                    dic.Add(2, new List<string>());
                    for (int i = 0; i < strList.Length; i++)
                    {
                        dic[2].Add(strList[i].ToString());
                    }
                }

                strList = getMonth(stimeType == "Day" ? "ptogrid" : "etogrid");
                if (strList != null)
                {
                    dic.Add(3, new List<string>());
                    for (int i = 0; i < strList.Length; i++)
                    {
                        dic[3].Add(strList[i].ToString());
                    }
                }

                strList = getMonth(stimeType == "Day" ? "pload" : "eload");
                if (strList != null)
                {
                    dic.Add(4, new List<string>());
                    for (int i = 0; i < strList.Length; i++)
                    {
                        dic[4].Add(strList[i].ToString());
                    }
                }

                strList = getMonth(stimeType == "Day" ? "pdischarge" : "edischarge");
                if (strList != null)
                {
                    dic.Add(5, new List<string>());
                    for (int i = 0; i < strList.Length; i++)
                    {
                        dic[5].Add(strList[i].ToString());
                    }
                }

                strList = getMonth(stimeType == "Day" ? "pcharge" : "echarge");
                if (strList != null)
                {
                    dic.Add(6, new List<string>());
                    for (int i = 0; i < strList.Length; i++)
                    {
                        dic[6].Add(strList[i].ToString());
                    }
                }

                if (dic.Count > 0)
                {
                    if (dic[0].Count > 0)
                    {
                        string tmpValue = "";
                        // Rows are aligned by index: row i pairs the i-th time with the i-th value
                        // of each series, so a series shorter than the time list throws
                        // ArgumentOutOfRangeException, which the catch below shows.
                        for (int i = 0; i < dic[0].Count; i++)
                        {
                            tmpValue = dic[0][i] + "," +
                                       dic[1][i] + "," +
                                       dic[2][i] + "," +
                                       dic[3][i] + "," +
                                       dic[4][i] + "," +
                                       dic[5][i] + "," +
                                       dic[6][i];
                            strTable.AppendLine(tmpValue);
                        }
                    }

                    // A blank line ends the table text.
                    strTable.Append("\r\n");
                    int res = Renrano.Component.Cls.ExcelHelper.DataGridViewTo(stimeType, strTable.ToString(),
                        FileName);
                    // The return code decides the message: 0 shows failure, 1 shows success, and 2
                    // shows nothing.
                    switch (res)
                    {
                        case 0:
                            MessageBox.Show("导出失败");
                            break;
                        case 1:
                            MessageBox.Show("导出成功");
                            break;
                        case 2:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private string[] getMonth(string dataType)
        {
            // A DBHelper query is chosen by stimeType (Day, Month, Year or Total) for serial
            // number sn and series dataType. Any other stimeType leaves the empty table, which
            // yields a one-element array holding an empty string.
            DataTable dt = new DataTable();
            DBHelper db = new DBHelper();
            switch (stimeType)
            {
                case "Day":
                    dt = db.SelectEtoday(sn, dataType);
                    break;
                case "Month":
                    dt = db.SelectEtomonth(sn, dataType);
                    break;
                case "Year":
                    dt = db.SelectEtoyear(sn, dataType);
                    break;
                case "Total":
                    dt = db.SelectEtotal(sn, dataType);
                    break;
            }

            // Each row becomes its fields joined with " ; ". Rows are joined with "*" and split
            // again, so a field containing "*" would split into extra elements.
            string SqlStr = string.Join("*", dt.Rows.OfType<DataRow>()
                .Select(x => string.Join(" ; ", x.ItemArray)));
            string[] strList = SqlStr.Split('*');
            return strList;
        }

        private void button41_Click(object sender, EventArgs e)
        {
            // sn must be set before ex runs because getMonth reads it.
            sn = comboBox17.Text;
            // The file name is stimeType followed by the current year, month, day, hour, minute
            // and second separated by hyphens. There is no zero padding, so 7 seconds appears as
            // 7.
            string FileName = stimeType +
                              DateTime.Now.Year.ToString() + "-" +
                              DateTime.Now.Month.ToString() + "-" +
                              DateTime.Now.Day.ToString() + "-" +
                              DateTime.Now.Hour.ToString() + "-" +
                              DateTime.Now.Minute.ToString() + "-" +
                              DateTime.Now.Second.ToString();

            ex(FileName);
        }
    }
}
