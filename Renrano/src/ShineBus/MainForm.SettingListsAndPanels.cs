/*
 * Handles four settings-screen jobs on the main form: exporting recorded energy arrays to an Excel
 * workbook through Office interop, filling the setting combo boxes with option lists for the
 * current language and device, swapping which panel fills the right side of splitContainer2, and
 * reading or writing one time register over Modbus RTU on serial port 1. The UI language comes
 * from label1's text: "端口：" selects the simplified Chinese arrays, "埠：" the traditional ones, and
 * anything else the English ones. The device comes from the CommonHelper.DeviceNow string.
 * AddCBtype clears its boxes before AddCBrange appends to them, and setPanelVisible calls
 * setPanel21Visible to move the shared panel21 into the panel being shown.
 */
using Renrano.Core;
using Renrano.Core.Interface;
using Renrano.DuiHelpers;
using Renrano.Shinebus;
using Renrano.Shinebus.Helper;
using Renrano.Shinebus.Model;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO.Ports;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using ScottPlot;
using System.Security.Cryptography;
using System.Xml.Linq;
using CommonHelper = ShineBus.Model.CommonHelper;
using Label = System.Windows.Forms.Label;

namespace ShineBus
{
    public partial class MainForm : System.Windows.Forms.Form, IApplication
    {
        /// <summary>
        /// Lays out one worksheet in row groups: row 1 holds the record time; rows 2 to 4 hold the
        /// daily title, dates and values; rows 5 to 7 the monthly ones; rows 8 to 10 the yearly
        /// ones; rows 11 and 12 the total. The daily loop runs over energyDay.Length but also
        /// indexes dtDays, so dtDays must be at least as long as energyDay. The same holds for
        /// energyMonth against dtMonths and dtYears against energyYear.
        /// </summary>
        private void ExportExcels()
        {

            string path = "";
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.DefaultExt = "xlsx";
            saveFileDialog.Filter = "Excel文件|*.xlsx";
            saveFileDialog.FileName = "data" + DateTime.Now.ToString("yyyy-MM-dd");
            saveFileDialog.ShowDialog();
            path = saveFileDialog.FileName;
            // On cancel, FileName keeps the default "data" plus the date, which is not rooted;
            // a confirmed save gives a full path, so a path that is not rooted means the
            // dialog was dismissed.
            if (!System.IO.Path.IsPathRooted(path)) return; //被点了取消    ;
            // If the interop object comes back null, the user gets a message and nothing is
            // written.
            Microsoft.Office.Interop.Excel.Application xlApp = new Microsoft.Office.Interop.Excel.Application();
            if (xlApp == null)
            {
                MessageBox.Show("无法创建Excel对象，可能您的机子未安装Excel");
                return;
            }
            Microsoft.Office.Interop.Excel.Workbooks workbooks = xlApp.Workbooks;
            // xlWBATWorksheet creates a workbook with a single sheet. Interop collections are
            // 1-based, so Worksheets[1] is that sheet.
            Microsoft.Office.Interop.Excel.Workbook workbook = workbooks.Add(Microsoft.Office.Interop.Excel.XlWBATemplate.xlWBATWorksheet);
            Microsoft.Office.Interop.Excel.Worksheet worksheet =
                (Microsoft.Office.Interop.Excel.Worksheet)workbook.Worksheets[1];
            // Cells is indexed [row, column], both starting at 1.
            worksheet.Cells[1, 1] = "Current Record Time:" + dateDayEnergy;
            worksheet.Cells[2, 1] = "Recent One Year(Every Day)";
            worksheet.Cells[5, 1] = "Recent 25 Years(Every Month)";
            worksheet.Cells[8, 1] = "Recent 25 Years(Every Year)";
            worksheet.Cells[11, 1] = "Recent 25 Years(Total)";
            worksheet.Cells[12, 1] = totalEnergy;

            // Each day takes one column. For example, 365 entries fill columns 1 to 365, with the
            // date in row 3 and the energy value below it in row 4.
            for (int i = 0; i < energyDay.Length; i++)
            {
                worksheet.Cells[3, i + 1] = dtDays[i].ToString("yyyy-MM-dd");
                // The number format is set after the date string is written, so Excel shows the
                // cell in that date format if it reads the string as a date.
                worksheet.Cells[3, i + 1].NumberFormat = "yyyy-MM-dd";
                worksheet.Cells[4, i + 1] = energyDay[i];
            }
            for (int j = 0; j < dtMonths.Length; j++)
            {
                worksheet.Cells[6, j + 1] = dtMonths[j].ToString("yyyy-MM");
                worksheet.Cells[6, j + 1].NumberFormat = "yyyy-MM";
                worksheet.Cells[7, j + 1] = energyMonth[j];
            }
            for (int j = 0; j < energyYear.Length; j++)
            {
                worksheet.Cells[9, j + 1] = dtYears[j].ToString("yyyy");
                worksheet.Cells[10, j + 1] = energyYear[j];
            }
            // Lets the form handle pending window messages while the interop calls keep the UI
            // thread busy.
            System.Windows.Forms.Application.DoEvents();
            worksheet.Columns.EntireColumn.AutoFit();
            worksheet.Cells.Style.HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignLeft;


            bool saved = false;
            if (path != "")
            {
                try
                {
                    // Marking the workbook as already saved keeps Quit from prompting about
                    // unsaved changes. SaveCopyAs writes to the chosen path without giving the
                    // in-memory workbook that file name.
                    workbook.Saved = true;
                    workbook.SaveCopyAs(path);
                    saved = true;
                }
                catch (Exception ex)
                {
                    // A failed save only shows a message. saved stays false, so no success message
                    // follows, but Excel is still shut down below.
                    MessageBox.Show("导出文件时出错,文件可能正被打开！\n" + ex.Message);
                }
            }
            // Quit closes the Excel process. GC.Collect then forces a collection so interop
            // wrappers that are no longer referenced can be released.
            xlApp.Quit();
            GC.Collect();
            if (saved) MessageBox.Show(label1.Text == "端口：" ? "保存成功" : "Saved successfully!");
        }
        /// <summary>
        /// Rebuilds the option lists of 15 combo boxes. They are cleared first because AddCBrange
        /// only appends, so calling this twice without clearing would duplicate every entry. The
        /// final loop sets SelectedIndex to 0 on each box, so every box must end up with at least
        /// one item.
        /// </summary>
        private void AddCBtype()
        {
           
            ComboBox[] cbAarray = { comboBox3, comboBox4, comboBox5,
                                       comboBox7, comboBox8, comboBox9, comboBox10, comboBox11,
                                       comboBox12, comboBox13, comboBox14, comboBox15,
                                       comboBox19,comboBox20,comboBox21 };
            for (int i = 0; i < cbAarray.Length; i++)cbAarray[i].Items.Clear();
            if (label1.Text == "端口：")
            {//强制中文
                // The device picks the arrays. "TL-X" uses the All config and param lists,
                // "Inverter" uses the S lists, "SPA" and "SPH3~6K" get their own time lists, and
                // every other device, including unknown ones, falls back to the same set as
                // "SPH4~10K".
                switch (CommonHelper.DeviceNow)
                {
                    case "TL-X":
                        AddCBrange(timeSph, configAll, paramAll, sBdcChargeEnable);
                        break;
                    case "SPH4~10K":
                        AddCBrange(timeSph, configX, paramSph, sBdcChargeEnable);
                        break;
                    case "SPA":
                        AddCBrange(timeSpa, configX, paramSph, sBdcChargeEnable);
                        break;
                    case "SPH3~6K":
                        AddCBrange(timeMix, configX, paramSph, sBdcChargeEnable);
                        break;
                    case "Inverter":
                        AddCBrange(timeSph, configS, paramS, sBdcChargeEnable);
                        break;
                    default:
                        AddCBrange(timeSph, configX, paramSph, sBdcChargeEnable);
                        break;
                }
            }
            else if (label1.Text == "埠：")
            {//强制繁体
                switch (CommonHelper.DeviceNow)
                {
                    case "TL-X":
                        AddCBrange(timeSphTw, configAllTw, paramAllTw, sBdcChargeEnableTw);
                        break;
                    case "SPH4~10K":
                        AddCBrange(timeSphTw, configXTw, paramSphTw, sBdcChargeEnableTw);
                        break;
                    case "SPA":
                        AddCBrange(timeSpaTw, configXTw, paramSphTw, sBdcChargeEnableTw);
                        break;
                    case "SPH3~6K":
                        AddCBrange(timeMixTw, configXTw, paramSphTw, sBdcChargeEnableTw);
                        break;
                    case "Inverter":
                        AddCBrange(timeSphTw, configSTw, paramSTw, sBdcChargeEnableTw);
                        break;
                    default:
                        AddCBrange(timeSphTw, configXTw, paramSphTw, sBdcChargeEnableTw);
                        break;
                }
            }
            else
            {
                switch (CommonHelper.DeviceNow)
                {
                    case "TL-X":
                        AddCBrange(timeSphEn, configAllEn, paramAllEn, sBdcChargeEnableEn);
                        break;
                    case "SPH4~10K":
                        AddCBrange(timeSphEn, configXEn, paramSphEn, sBdcChargeEnableEn);
                        break;
                    case "SPA":
                        AddCBrange(timeSpaEn, configXEn, paramSphEn, sBdcChargeEnableEn);
                        break;
                    case "SPH3~6K":
                        AddCBrange(timeMixEn, configXEn, paramSphEn, sBdcChargeEnableEn);
                        break;
                    case "Inverter":
                        AddCBrange(timeSphEn, configSEn, paramSEn, sBdcChargeEnableEn);
                        break;
                    default:
                        AddCBrange(timeSphEn, configXEn, paramSphEn, sBdcChargeEnableEn);
                        break;
                }
            }
            for (int i = 0; i < cbAarray.Length; i++)cbAarray[i].SelectedIndex = 0;
        }
        /// <summary>
        /// comboBox3 gets the time list, comboBox4 the config list, comboBox5 the parameter list,
        /// comboBox7 to comboBox15 the same BDC list, and comboBox19 to comboBox21 lists chosen by
        /// language and funcUL. The branches for sConfig compare array references with ==, so the
        /// caller must pass the form's own array fields. Any other array falls through to the last
        /// branch and gets the English extras.
        /// </summary>
        private void AddCBrange(string[] timeSph, string[] sConfig, string[] sParam, string[] sBdc)
        {
            comboBox3.Items.AddRange(timeSph);

            // The All and S config arrays are complete lists and get no device-specific extras.
            if (sConfig == configAll || sConfig == configAllTw || sConfig == configAllEn
                || sConfig == configS || sConfig == configSTw || sConfig == configSEn)
            {
                comboBox4.Items.AddRange(sConfig);
            }
            else if (sConfig == configX)
            {
                // For the X lists, the device adds extras in two steps. For example, "SPA" gives
                // configX, then configSPH, then configSPA. "MAX" gives configX plus configMAX
                // only, because the second step adds nothing for it.
                comboBox4.Items.AddRange(sConfig);
                if (CommonHelper.DeviceNow == "MAX" || CommonHelper.DeviceNow == "MAX-1500V" || CommonHelper.DeviceNow == "WIT系列")
                {
                    comboBox4.Items.AddRange(configMAX);
                }
                else if (CommonHelper.DeviceNow == "TL3-X")
                {
                    comboBox4.Items.AddRange(config3X);
                }
                else
                {
                    comboBox4.Items.AddRange(configSPH);
                }
                if (CommonHelper.DeviceNow == "SPH3~6K")
                {
                    comboBox4.Items.AddRange(configMix);
                }
                else if (CommonHelper.DeviceNow == "SPH4~10K" || CommonHelper.DeviceNow == "SPA")
                {
                    comboBox4.Items.AddRange(configSPA);
                }
            }
            else if (sConfig == configXTw)
            {
                comboBox4.Items.AddRange(sConfig);
                if (CommonHelper.DeviceNow == "MAX" || CommonHelper.DeviceNow == "MAX-1500V" || CommonHelper.DeviceNow == "WIT系列")
                {
                    comboBox4.Items.AddRange(configMAXTw);
                }
                else if (CommonHelper.DeviceNow == "TL3-X")
                {
                    comboBox4.Items.AddRange(config3XTw);
                }
                else
                {
                    comboBox4.Items.AddRange(configSPHTw);
                }
                if (CommonHelper.DeviceNow == "SPH3~6K")
                {
                    comboBox4.Items.AddRange(configMixTw);
                }
                else if (CommonHelper.DeviceNow == "SPH4~10K" || CommonHelper.DeviceNow == "SPA")
                {
                    comboBox4.Items.AddRange(configSPATw);
                }
            }
            else
            {
                // This branch handles configXEn and any array not matched above, so it mirrors the
                // X logic with the English extras.
                comboBox4.Items.AddRange(sConfig);
                if (CommonHelper.DeviceNow == "MAX" || CommonHelper.DeviceNow == "MAX-1500V" || CommonHelper.DeviceNow == "WIT系列")
                {
                    comboBox4.Items.AddRange(configMAXEn);
                }
                else if (CommonHelper.DeviceNow == "TL3-X")
                {
                    comboBox4.Items.AddRange(config3XEn);
                }
                else
                {
                    comboBox4.Items.AddRange(configSPHEn);
                }
                if (CommonHelper.DeviceNow == "SPH3~6K")
                {
                    comboBox4.Items.AddRange(configMixEn);
                }
                else if (CommonHelper.DeviceNow == "SPH4~10K" || CommonHelper.DeviceNow == "SPA")
                {
                    comboBox4.Items.AddRange(configSPAEn);
                }
            }

            comboBox5.Items.AddRange(sParam);
            // comboBox7 to comboBox15 all share the same sBdc array. comboBox21 always gets bdcs,
            // whatever the language.
            comboBox7.Items.AddRange(sBdc);
            comboBox8.Items.AddRange(sBdc);
            comboBox9.Items.AddRange(sBdc);
            comboBox10.Items.AddRange(sBdc);
            comboBox11.Items.AddRange(sBdc);
            comboBox12.Items.AddRange(sBdc);
            comboBox13.Items.AddRange(sBdc);
            comboBox14.Items.AddRange(sBdc);
            comboBox15.Items.AddRange(sBdc);
            comboBox21.Items.AddRange(bdcs);

            // comboBox19's list depends on funcUL: 0 selects the UL list, 1 the RT list, and any
            // other value the special mix list.
            if (label1.Text == "端口：")
            {
                comboBox20.Items.AddRange(configTime);
                if (funcUL == 0)
                    comboBox19.Items.AddRange(sUL);
                else if (funcUL == 1)
                    comboBox19.Items.AddRange(sRT);
                else comboBox19.Items.AddRange(sSpecialMix);
            }
            else if (label1.Text == "埠：")
            {
                comboBox20.Items.AddRange(configTimeTw);
                if (funcUL == 0)
                    comboBox19.Items.AddRange(sULTw);
                else if (funcUL == 1)
                    comboBox19.Items.AddRange(sRTTw);
                else comboBox19.Items.AddRange(sSpecialMixTw);
            }
            else
            {
                comboBox20.Items.AddRange(configTimeEn);
                if (funcUL == 0)
                    comboBox19.Items.AddRange(sULEn);
                else if (funcUL == 1)
                    comboBox19.Items.AddRange(sRTEn);
                else comboBox19.Items.AddRange(sSpecialMixEn);
            }
        }
        /// <summary>
        /// Makes the given control the only child of splitContainer2.Panel2 and sets per-device
        /// visibility and layout for labels and group boxes. The optional callback is told the
        /// control's name first. Any exception is logged and not rethrown, so a failure partway can
        /// leave the panels half updated.
        /// </summary>
        public void setPanelVisible(Control control)
        {
            try
            {
                ShinebusHelperMainUI.GetActionShowpanelTypeName?.Invoke(control.Name, control);
                // Every switchable panel is hidden first, so only the passed control is set
                // visible again below.
                Panel[] pls = { panel4, pl_RecordFile, pl_SetConfig, panel6, panel7, panel8, panel9, panel10, panel11,
                             panel12, panel13, panel14, panel17, panel18, panel22, panel23, panel25, panel26, panel27, panel28,
                             panel30, panel31, pl_Paraconfig,pl_autoTest,pl_safetyPara,Pl_safety,pl_historyDataRecord,pl_timeSetting,pl_SPHDebug };
                for (int i = 0; i < pls.Length; i++)
                {
                    pls[i].Visible = false;
                }

                // Clear detaches the current child without disposing it, so a panel can be shown
                // again later.
                splitContainer2.Panel2.Controls.Clear();
                control.Visible = true;
                splitContainer2.Panel2.Controls.Add(control);
                // panel21 is moved into its host before the control is docked.
                setPanel21Visible(control);
                control.Dock = DockStyle.Fill;
                // The fixed size is applied only when FormMaxflag is false.
                if (!FormMaxflag)
                {
                    control.Size = new Size(920, 600);
                }

                // For panel14, the SPH4~10K case shows the grid labels except label422 and
                // label436, which are hidden again right after, and hides label426 and label430.
                // The SPH3~6K and SPA case does the reverse. For any other device these labels
                // keep their current visibility.
                Label[] grid = { label420, label441, label419, label416, label421, label422, label434,
                                label433, label435, label436, label440, label442, label445,
                                label335, label439, label338, label341, label333 };
                if (control == panel14 && CommonHelper.DeviceNow == "SPH4~10K")
                {
                    for (int i = 0; i < grid.Length; i++) grid[i].Visible = true;
                    label426.Visible = false;
                    label430.Visible = false;
                    label422.Visible = false;
                    label436.Visible = false;
                }
                else if (control == panel14 && (CommonHelper.DeviceNow == "SPH3~6K" || CommonHelper.DeviceNow == "SPA"))
                {
                    for (int i = 0; i < grid.Length; i++) grid[i].Visible = false;
                    label426.Visible = true;
                    label430.Visible = true;
                }
                // panel29 appears only for the three hybrid device types and only when panel18 is
                // shown.
                if (control == panel18)
                {
                    if (CommonHelper.DeviceNow == "SPH4~10K" || CommonHelper.DeviceNow == "SPA" || CommonHelper.DeviceNow == "SPH3~6K")
                    {
                        panel29.Visible = true;
                    }
                    else
                    {
                        panel29.Visible = false;
                    }
                }
                // groupBox18 is hidden only for panel14 on SPA; every other case shows it.
                if (control == panel14 && CommonHelper.DeviceNow == "SPA")
                {
                    groupBox18.Visible = false;
                }
                else
                    groupBox18.Visible = true;

                // label371 depends only on the device, not on which panel is shown.
                if (CommonHelper.DeviceNow == "SPA" || CommonHelper.DeviceNow == "SPH3~6K")
                {
                    label371.Visible = false;
                }
                else
                    label371.Visible = true;



                // label666 and comboBox16 appear only with panel9 on TL-X or TL3-X.
                if (control == panel9 && (CommonHelper.DeviceNow == "TL-X" || CommonHelper.DeviceNow == "TL3-X"))
                {
                    label666.Visible = true;
                    comboBox16.Visible = true;
                }
                else
                {
                    label666.Visible = false;
                    comboBox16.Visible = false;
                }
                // panel21 is hidden when none of its four possible hosts reports itself visible.
                // This complements setPanel21Visible, which only ever shows it.
                if (!(panel4.Visible || panel10.Visible || panel14.Visible || panel17.Visible))
                {
                    panel21.Visible = false;
                }
                // When panel17 is shown, the group boxes are repositioned for MAX-1500V. The MAX
                // layout below moves only groupBox28 and groupBox29 and leaves groupBox26 where it
                // was.
                if (panel17.Visible && CommonHelper.DeviceNow == "MAX-1500V")
                {
                    groupBox28.Location = new Point(9, 296); groupBox28.Size = new System.Drawing.Size(75, 22);
                    groupBox29.Location = new Point(9, 325); groupBox29.Size = new System.Drawing.Size(75, 22);
                    groupBox26.Location = new Point(9, 355); groupBox26.Size = new System.Drawing.Size(640, 121);
                }
                if (panel17.Visible && CommonHelper.DeviceNow == "MAX")
                {
                    groupBox28.Location = new Point(9, 272); groupBox28.Size = new System.Drawing.Size(75, 22);
                    groupBox29.Location = new Point(9, 296); groupBox29.Size = new System.Drawing.Size(640, 180);
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.Error, 1);
            }
        }

        /// <summary>
        /// Moves the shared panel21 into whichever host belongs to the panel being shown. It
        /// matches on the control's Name string, not on its reference. Adding a control to another
        /// Controls collection removes it from its previous parent, so panel21 is only ever in one
        /// host.
        /// </summary>
        private void setPanel21Visible(Control ctl)
        {
            if (ctl.Name == "panel4" || ctl.Name == "panel17" || ctl.Name == "panel14" || ctl.Name == "panel10")
            {
                if (ctl.Name == "panel17")
                {
                    tableLayoutPanel32.Controls.Add(panel21, 0, 0);
                    panel21.Dock = DockStyle.Fill;
                    panel21.Visible = true;
                }
                else if (ctl.Name == "panel4")
                {
                    tableLayoutPanel24.Controls.Add(panel21, 0, 0);
                    panel21.Dock = DockStyle.Fill;
                    panel21.Visible = true;
                }
                else if (ctl.Name == "panel14")
                {
                    plflow.Controls.Add(panel21);
                    panel21.Dock = DockStyle.Fill;
                    panel21.Visible = true;
                }
                else
                {
                    // For panel10, panel21 is placed undocked at a fixed spot and size directly
                    // inside the panel, and four labels are blanked. On "Inverter" it is shifted
                    // right to x = 40.
                    panel21.Dock = System.Windows.Forms.DockStyle.None;
                    ctl.Controls.Add(this.panel21);
                    panel21.Visible = true;
                    panel21.Location = new System.Drawing.Point(10, 0);
                    panel21.Size = new System.Drawing.Size(294, 275);
                    labelTop.Text = "";
                    labelright.Text = "";
                    label682.Text = "";
                    label683.Text = "";
                    if (CommonHelper.DeviceNow == "Inverter")
                    {
                        panel21.Location = new System.Drawing.Point(40, 0);
                    }
                }
            }
        }
        /// <summary>
        /// Builds a 13-byte Modbus RTU frame with function 16 (write multiple registers) that
        /// writes data0 and data1 to two registers starting at addr. The layout is: slave id,
        /// function, address high and low, register count 0x0002, byte count 4, the four data bytes
        /// high byte first, then two CRC bytes. id is parsed as a decimal number and truncated to
        /// one byte.
        /// </summary>
        private void vModbusSend1002(string id, short addr, short data0, short data1)
        {
            byte[] sendMsg = new byte[13];
            byte[] sendMsg2 = new byte[11];
            sendMsg[0] = (byte)Convert.ToInt32(id);
            sendMsg[1] = (byte)16;
            // The byte cast keeps only the low 8 bits, so negative shorts split correctly. For
            // example, addr 0x1234 gives 0x12 then 0x34, and -1 gives 0xFF, 0xFF.
            sendMsg[2] = (byte)(addr >> 8);
            sendMsg[3] = (byte)(addr & 0xff);
            sendMsg[4] = 0x00;
            sendMsg[5] = (byte)2;//寄存器数(每个寄存器2个字节)
            sendMsg[6] = (byte)4;
            sendMsg[7] = (byte)(data0 >> 8);
            sendMsg[8] = (byte)(data0 & 0xff);
            sendMsg[9] = (byte)(data1 >> 8);
            sendMsg[10] = (byte)(data1 & 0xff);
            // The CRC covers only the first 11 bytes. crcHL returns it as two hex strings, which
            // are parsed back into bytes 11 and 12 in the order it returns them.
            Array.Copy(sendMsg, 0, sendMsg2, 0, sendMsg2.Length);
            var crcResult = crcHL(sendMsg2);
            sendMsg[sendMsg2.Length] = (byte)Convert.ToInt32(crcResult[0], 16);
            sendMsg[sendMsg2.Length + 1] = (byte)Convert.ToInt32(crcResult[1], 16);
            serialPort1.Write(sendMsg, 0, sendMsg.Length);
        }


        /// <summary>
        /// Either reads or writes the time register time_X[9] on the slave CommonHelper.DeviceAdd,
        /// depending on checkBox95. Each way makes up to five attempts and waits 150 ms after each
        /// request before reading the reply text.
        /// </summary>
        private void button62_Click(object sender, EventArgs e)//时间设置
        {

            string slaveadd = CommonHelper.DeviceAdd;
            ResetToDefaultSettings();
            OpenSelectedPort();
            label241.Text = "";
              if (serialPort1.IsOpen)
            {
                if (checkBox95.Checked)//I want to read
                {
                    for (int i = 0; i <= 4; i++)
                    {
                        modbusSend(slaveadd, 0x03, time_X[9], 1);
                        System.Threading.Thread.Sleep(150);
                        string recvData = sRecvDataText();
                        // A valid read reply is 14 hex characters, or 7 bytes: slave, function,
                        // byte count, two data bytes and two CRC bytes. The CRC of the first 5
                        // bytes is recomputed and compared with the last 4 characters, ignoring
                        // case.
                        if (recvData != null && recvData.Length == 14)
                        {
                            string before = recvData.Substring(0, 10);
                            byte[] sendBuf = SerialPortHelper.CRCHelper.strToHexByte(before);
                            string[] resultHL = crcHL(sendBuf);
                            string end = recvData.Substring(10, 4);
                            if (recvData != null && end.Trim().ToUpper() == (resultHL[0] + resultHL[1]).Trim().ToUpper())//校验
                            {
                                // Characters 2 and 3 hold the function code. 0x83, 0x84 and 0x86
                                // are the Modbus exception replies for functions 3, 4 and 6, so
                                // those replies are retried.
                                string str = recvData.Substring(2, 2);//功能码
                                if (str != "86" && str != "83" && str != "84")
                                {
                                    // Dropping the first 6 characters (slave, function, byte
                                    // count) leaves the 4 hex digits of the register value at the
                                    // start.
                                    recvData = recvData.Remove(0, 6);
                                    int startHour = 0; int startMinute = 0; int Use = 0;
                                    // Two encodings are supported. When comboBox20's index is
                                    // above 4, the high byte holds an enable flag in bit 7 and the
                                    // hour in bits 0 to 6, and the low byte holds the minute. For
                                    // example, 0x8A1E decodes to enabled, 10:30. Otherwise the
                                    // high byte is the enable value, and the low byte holds the
                                    // minute in its high nibble and the hour in its low nibble.
                                    // For example, 0x0153 decodes to enabled, hour 3, minute 5.
                                    if (comboBox20.SelectedIndex > 4)
                                    {
                                        int st1 = Convert.ToInt32(recvData.Substring(0, 2), 16);
                                        startMinute = Convert.ToInt32(recvData.Substring(2, 2), 16);
                                        startHour = (st1 & 0x7f);
                                        Use = (st1 >> 7) & 0x01;
                                    }
                                    else
                                    {
                                        startHour = Convert.ToInt32(recvData.Substring(3, 1), 16);
                                        startMinute = Convert.ToInt32(recvData.Substring(2, 1), 16);
                                        Use = Convert.ToInt32(recvData.Substring(0, 2), 16);
                                    }
                                    checkBox96.Checked = Convert.ToBoolean((Use & 0x01));
                                    textBox60.Text = startHour.ToString();
                                    textBox61.Text = startMinute.ToString();
                                    sResultText = (label1.Text == "端口：" ? "读取成功！" : ("read OK!"));
                                    break;
                                }
                            }
                        }
                        // The failure text is set only when the last attempt is reached without a
                        // valid reply, since a success breaks out of the loop first.
                        if (i == 4) sResultText = (label1.Text == "端口：" ? "读取失败！" : ("read failure"));
                    }
                }
                else
                {
                    short hourVal, minuteVal;
                    // Both fields must parse as short before any attempt is made. Otherwise only a
                    // message is shown and nothing is sent.
                    if (textBox60.Text != null && textBox60.Text != "" && textBox61.Text != null && textBox61.Text != ""
                        && short.TryParse(textBox60.Text, out hourVal) && short.TryParse(textBox61.Text, out minuteVal))
                    {
                        for (int i = 0; i <= 4; i++)
                        {
                            int st1 = Convert.ToInt16(textBox60.Text);
                            int st2 = Convert.ToInt16(textBox61.Text);
                            int use = Convert.ToInt32(checkBox96.Checked);
                            int writeData = 0;

                            if (comboBox20.SelectedIndex > 4)
                            {
                                // Packs the value the same way the read decodes it. Enabled, hour
                                // 10 and minute 30 give 32768 + 2560 + 30 = 35358 = 0x8A1E. The
                                // (short) cast keeps that bit pattern as -30178.
                                writeData = ((use << 15) + (st1 << 8) + (st2));
                            }
                            else
                            {
                                // Enabled, hour 3 and minute 5 give 256 + 5*16 + 3 = 339 = 0x0153.
                                // Hour and minute are each assumed to fit in a nibble; larger
                                // values spill into the neighbouring bits.
                                writeData = ((use << 8) + st2 * 16 + st1);
                            }
                            modbusSend(slaveadd, 0x06, time_X[9], (short)writeData);
                            System.Threading.Thread.Sleep(150);
                            string recvData = sRecvDataText();
                            // For a write, any reply whose function code is not an exception code
                            // counts as success. Length and CRC are not checked here.
                            if (recvData != null)
                            {
                                string str = recvData.Substring(2, 2);//功能码
                                if (str != "86" && str != "83" && str != "84")
                                {
                                    sResultText = (label1.Text == "端口：" ? "设置成功！" : ("set OK!"));
                                    break;
                                }
                            }
                            if (i == 4)
                            {
                                sResultText = (label1.Text == "端口：" ? "设置失败" : ("set failure"));
                                break;
                            }
                        }
                    }
                    else MessageBox.Show(label1.Text == "端口：" ? "请输入有效数值！" : ("Please enter a value!"));
                }
                // The result text is shown and the port is closed after either path. The port is
                // opened again on the next click.
                label241.Text = sResultText;
                if (serialPort1.IsOpen)
                {
                    serialPort1.Close();
                }
            }
        }
    }
}
