/*
 * Reads device data over the serial link, shows it on this form, and styles, lays out and resizes
 * the window. Button handlers open the port, copy settings to fields and start a background worker
 * thread. The decoding helpers send a request through modbusSend, poll rcv until a fixed-length
 * hex reply arrives, and turn it into register values. The FFT read keeps its four series in the
 * shared DicmodeLst dictionary, saves the selected one to a text file, and has showchart redraw
 * chart4 and chart5 on the UI thread through Invoke. Check-box changes rerun one visibility and
 * stacking pass, and WndProc supplies edge hit tests and lays out the title and content panels
 * again after other messages.
 */
using Renrano.Core;
using Renrano.DuiHelpers;
using Renrano.Shinebus.Common;
using Renrano.Shinebus.Model;
using log4net;
using Newtonsoft.Json;
using ShineBus;
using ShineBus.Common;
using ShineBus.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net.NetworkInformation;
using System.Resources;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace ShineBus
{
    public partial class FrmSmartDetection : Form
    {
        /// <summary>
        /// Loads a saved I-V log into the 32-string arrays PV_volts, PV_currs and pps and into the
        /// dateTime field, matching each line by its prefix. Every line must be at least nine
        /// characters long, because the first test takes a nine-character prefix. A shorter line
        /// throws; the catch then shows the exception in a message box, and the arrays keep only
        /// what was filled so far.
        /// </summary>
        public void getInfo1Ivs()
        {
            try
            {
                IVCurvePath = Service.ProgramDir+"\\smartAnalysislog\\IV-1500V.txt";

                StreamReader reader = new StreamReader(IVCurvePath, Encoding.Default);

                string line = "";
                // ReadLine returns null at the end of the file, which ends the loop.
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.ToString().Substring(0, 9) == "datetime:")
                    {

                        dateTime = line.ToString().Remove(0, 9);
                    }
                    else
                    {
                        // Strings 1 to 9 are matched with the colon in the prefix. So "PV_volt1:"
                        // matches only string 1 and never a line for strings 10 to 19, whose
                        // nine-character prefix is "PV_volt1" plus a digit.
                        for (int i = 0; i < 9; i++)
                        {
                            if (line.ToString().Substring(0, 9) == "PV_volt" + (i + 1).ToString() + ":")
                            {
                                string[] res = line.ToString().Split(':');
                                // The part after the first colon is split on commas and each item
                                // is converted. For example, "PV_volt3:120,118" stores the two
                                // converted values in PV_volts[2]. Only res[1] is taken, so a
                                // second colon would cut the list there.
                                PV_volts[i] = Array.ConvertAll(res[1].Split(','), HelperConvert.StrToInt123);
                            }

                        }
                        // From string 10 on, the name with its number already fills nine
                        // characters, so the prefix is tested without the colon; "PV_volt12:..."
                        // lands at index 11.
                        for (int i = 9; i < 32; i++)
                        {
                            if (line.ToString().Substring(0, 9) == "PV_volt" + (i + 1).ToString())
                            {
                                string[] res = line.ToString().Split(':');
                                PV_volts[i] = Array.ConvertAll(res[1].Split(','), HelperConvert.StrToInt123);
                            }

                        }
                        // Power lines use a four-character prefix: "pp1:" to "pp9:" with the
                        // colon, "pp10" to "pp32" without it, mirroring the voltage lines, and
                        // their values go through StrToDouble.
                        for (int i = 0; i < 9; i++)
                        {
                            if (line.ToString().Substring(0, 4) == "pp" + (i + 1).ToString() + ":")
                            {
                                string[] res = line.ToString().Split(':');
                                pps[i] = Array.ConvertAll(res[1].Split(','), HelperConvert.StrToDouble);
                            }

                        }
                        for (int i = 9; i < 32; i++)
                        {
                            if (line.ToString().Substring(0, 4) == "pp" + (i + 1).ToString())
                            {
                                string[] res = line.ToString().Split(':');
                                pps[i] = Array.ConvertAll(res[1].Split(','), HelperConvert.StrToDouble);
                            }

                        }
                        // Current lines follow the same nine-character scheme as the voltage
                        // lines, colon included only for strings 1 to 9.
                        for (int i = 0; i < 9; i++)
                        {
                            if (line.ToString().Substring(0, 9) == "PV_curr" + (i + 1).ToString() + ":")
                            {
                                string[] res = line.ToString().Split(':');
                                PV_currs[i] = Array.ConvertAll(res[1].Split(','), HelperConvert.StrToInt123);

                            }
                        }
                        for (int i = 9; i < 32; i++)
                        {
                            if (line.ToString().Substring(0, 9) == "PV_curr" + (i + 1).ToString())
                            {
                                string[] res = line.ToString().Split(':');
                                PV_currs[i] = Array.ConvertAll(res[1].Split(','), HelperConvert.StrToInt123);

                            }
                        }
                    }      
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        #region UI  

        /// <summary>
        /// Captions come from the resources of MainForm, not of this form, so the keys below must
        /// exist in MainForm's resource set; a missing key makes GetString return null.
        /// </summary>
        private void UpDataMainFormUILanguage()
        {
            ResourceManager rm = new ResourceManager(typeof(MainForm));

            UpDataMainFormMenuLanguage(rm);
        }

        private void UpDataMainFormMenuLanguage(ResourceManager rm)
        {
            //control            
            button1.Text = rm.GetString("Read");
            button2.Text = rm.GetString("Smart I-V diagnosis");
            button3.Text = rm.GetString("Fault waveform record");
            button4.Text = rm.GetString("Real-time waveform record");
            button5.Text = rm.GetString("One click diagnosis");
            button6.Text = rm.GetString("Export data");
            checkBox8.Text = rm.GetString("Grid voltage waveform");
            checkBox9.Text = rm.GetString("Grid voltage harmonics (THDV)");
            checkBox10.Text = rm.GetString("I-V/P-V curve");
            checkBox11.Text = rm.GetString("Grid cable impendance");
            checkBox13.Text = rm.GetString("PV ISO detect");
            radioButton1.Text = rm.GetString("I_V curve");
            radioButton2.Text = rm.GetString("P_V curve");

            label11.Text = rm.GetString("Last update time:");
            label43.Text = rm.GetString("Fault code:");
            label41.Text = rm.GetString("Grid cable impendance");
            label47.Text = rm.GetString("Fault number");
            label60.Text = rm.GetString("PV ISO detect");


            // This caption comes from PubLangSer rather than from the resource set.
            button_ShowData.Text = PubLangSer.Lang(Langs.Export);

        }

        //根据信号选择功能界面显示
        private void checkBoxChange()
        {
            // The three extra panels appear only for the MAX-1500V, 32-string or WIT devices, and
            // then only with the I-V section ticked; every other device hides them.
            if (deviceNow == "MAX-1500V" || is32 || deviceNow == "WIT系列")
            {
                panel12.Visible = checkBox10.Checked;
                panel13.Visible = checkBox10.Checked;
                panel14.Visible = checkBox10.Checked;
            }
            else
            {
                panel12.Visible = false;
                panel13.Visible = false;
                panel14.Visible = false;
            }

            panel4.Visible = checkBox10.Checked;
            panel3.Visible = checkBox9.Checked;
            panel8.Visible = checkBox8.Checked;

            panel9.Visible = checkBox11.Checked;

            panel5.Visible = checkBox13.Checked;

            zedGraphControl1.Visible = checkBox10.Checked;
            chart2.Visible = checkBox9.Checked;
            chart3.Visible = checkBox8.Checked;

            // Sections stack downward from y = 40 in the order I-V, THDV, grid voltage, cable
            // impedance, ISO. Each ticked chart section adds 300 pixels and the impedance panel
            // adds 110. With I-V and grid voltage ticked and THDV off, chart3 sits at 340 and
            // panel9 at 640, and ticking impedance puts panel5 at 750.
            zedGraphControl1.Location = new Point(6, 40);
            // The side panels at x = 662 step down by the same 300 pixels but start at 130 and
            // 135, so each sits beside its chart.
            panel3.Location = new Point(662, 130 + Convert.ToInt32(checkBox10.Checked) * 300);
            chart2.Location = new Point(6, 40 + Convert.ToInt32(checkBox10.Checked) * 300);
            panel8.Location = new Point(662, 135 + Convert.ToInt32(checkBox10.Checked) * 300 + Convert.ToInt32(checkBox9.Checked) * 300);
            chart3.Location = new Point(6, 40 + Convert.ToInt32(checkBox10.Checked) * 300 + Convert.ToInt32(checkBox9.Checked) * 300);
            panel9.Location = new Point(6, 40 + Convert.ToInt32(checkBox10.Checked) * 300 + Convert.ToInt32(checkBox9.Checked) * 300 + Convert.ToInt32(checkBox8.Checked) * 300);

            panel5.Location = new Point(6, 40 + Convert.ToInt32(checkBox10.Checked) * 300 + Convert.ToInt32(checkBox9.Checked) * 300 + Convert.ToInt32(checkBox8.Checked) * 300 + Convert.ToInt32(checkBox11.Checked) * 110);
        }

        /// <summary>
        /// All five check-box handlers route to the same pass, so any change recomputes every
        /// panel's visibility and position.
        /// </summary>
        private void checkBox8_CheckedChanged(object sender, EventArgs e)
        {
            checkBoxChange();
        }

        private void checkBox10_CheckedChanged(object sender, EventArgs e)
        {
            checkBoxChange();
        }

        private void checkBox9_CheckedChanged(object sender, EventArgs e)
        {
            checkBoxChange();
        }

        private void checkBox11_CheckedChanged(object sender, EventArgs e)
        {
            checkBoxChange();
        }

        private void checkBox13_CheckedChanged(object sender, EventArgs e)
        {
            checkBoxChange();
        }

        #endregion

        /// <summary>
        /// IV/PV曲线数值解析原始数据：char地址
        /// </summary>
        /// <param name="addr">addr地址</param>
        private double[] getIvPv(short addr)
        {
            // Holds 102 values; on a timeout or an excluded reply it is returned with every value
            // zero.
            double[] res = new double[102];
            string str = "";
            int j = 0; string datarcv = "";
            bool flag = false;

            // Asks device adds for 125 registers at addr with code 0x14. The awaited 510 hex
            // characters are 255 bytes: three header bytes, 250 data bytes and two trailing bytes.
            modbusSend(adds, 0x14, addr, 125);
            // Polls rcv up to 200 times with a 5 ms pause after each call, so a timeout takes at
            // least about a second. It stops as soon as the gathered text, trimmed, is exactly 510
            // characters long; text that passes 510 without hitting it is never accepted.
            while (true)
            {
                str = rcv();
                Thread.Sleep(5);
                j++;
                if (str != null)
                {
                    datarcv += str;
                    if (datarcv.Trim().Length == 510)
                    {
                        flag = true;
                        break;
                    }
                }
                if (j == 200)
                {
                    break;
                }
            }

            if (flag)
            {
                // Characters 2 and 3 hold the reply's second byte; when it is 86, 83, 84 or 97 the
                // values stay at zero.
                string mystr = datarcv.Substring(2, 2);
                if (mystr == "86" || mystr == "83" || mystr == "84" || mystr == "97")
                {
                }
                else
                {
                    // Drops the first three bytes (six hex characters), then reads 102 big-endian
                    // two-byte registers of four characters each, so the last 23 requested
                    // registers are not decoded.
                    string mydat = datarcv.Remove(0, 6);
                    for (int i = 0; i < 102; i++)
                    {
                        int highint = Convert.ToInt32(mydat.Substring(i * 4, 2), 16);
                        int toint = Convert.ToInt32(mydat.Substring(i * 4 + 2, 2), 16);
                        // Example: "0FA0" gives 15 * 256 + 160 = 4000, stored as 400.0 V at the
                        // 0.1 V resolution.
                        double value = highint * 256 + toint;
                        value = value / (10.0); //IV分辨率0.1V
                        res[i] = value;
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// 解析原始数据：char地址
        /// </summary>
        /// <param name="code">Code</param>
        /// <param name="addr">addr地址</param>
        /// <param name="len">数据长度</param>
        private double[] getPoint(byte code, short addr, short len)
        {
            // Unlike getIvPv, values are signed and unscaled. The whole reply text stays in the
            // dataRcv field after return, and its data part stays in the field a.
            double[] res = new double[125];
            dataRcv = "";
            string str = "";
            double j = 0;
            bool flag = false;

            // Sends code, addr and len, but the wait below still needs exactly 510 characters and
            // the decode always reads 125 registers. Any reply of another length therefore times
            // out and yields all zeros.
            modbusSend(adds, code, addr, len);
            while (true)
            {
                str = rcv();
                Thread.Sleep(5);
                j++;
                if (str != null)
                {
                    dataRcv += str;
                    if (dataRcv.Trim().Length == 510)
                    {
                        flag = true;
                        break;
                    }
                }
                if (j == 200)
                {
                    break;
                }
            }


            if (flag)
            {
                string mystr = dataRcv.Substring(2, 2);
                if (mystr == "86" || mystr == "83" || mystr == "84" || mystr == "97")
                {

                }
                else
                {
                    a = dataRcv.Remove(0, 6);
                    for (int i = 0; i < 125; i++)
                    {
                        // Two's complement: a register above 32768 has 65536 taken off, so "FFFF"
                        // = 65535 becomes -1 and "8001" = 32769 becomes -32767.
                        res[i] = Convert.ToInt32(a.Substring(4 * i, 2), 16) * 256 + Convert.ToInt32(a.Substring(4 * i + 2, 2), 16);
                        if (res[i] > 32768)
                            res[i] -= 65536;
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Applies one 9-point font and the SteelBlue button look by walking three levels: the
        /// form's controls, the children of top-level panels, and the children of group boxes or
        /// panels inside those. Deeper controls keep their style, and top-level text boxes are
        /// emptied along the way.
        /// </summary>
        public void ForeachFormControls()
        {
            foreach (Control item in Controls)
            {
                item.Font = new Font("微软雅黑", 9f);
                if (item is Panel)
                {
                    Panel panel = (Panel)item;
                    panel.Font = new Font("微软雅黑", 9f);
                    foreach (Control c in panel.Controls)
                    {
                        c.Font = new Font("微软雅黑", 9f);
                        if (c is GroupBox)
                        {
                            GroupBox gb = (GroupBox)c;
                            gb.Font = new Font("微软雅黑", 9f, FontStyle.Bold);
                            foreach (Control d in gb.Controls)
                            {
                                d.Font = new Font("微软雅黑", 9f);
                                if (d is Button)
                                {
                                    Button btn = (Button)d;
                                    btn.BackColor = Color.SteelBlue;
                                    btn.ForeColor = Color.Transparent;
                                }
                            }
                        }
                        else if (c is Button)
                        {
                            Button btn = (Button)c;
                            btn.BackColor = Color.SteelBlue;
                            btn.ForeColor = Color.Transparent;

                        }
                        else if (c is Panel)
                        {
                            Panel p = (Panel)c;
                            p.Font = new Font("微软雅黑", 9f);
                            foreach (Control d in p.Controls)
                            {
                                d.Font = new Font("微软雅黑", 9f);
                                if (d is Button)
                                {
                                    Button btn = (Button)d;
                                    btn.BackColor = Color.SteelBlue;
                                    btn.ForeColor = Color.Transparent;
                                }
                            }
                        }
                    }
                }
                else if (item is Button)
                {
                    Button btn = (Button)item;
                    btn.BackColor = Color.SteelBlue;
                    btn.ForeColor = Color.Transparent;
                }
                else if (item is TextBox)
                {
                    TextBox textBox = (TextBox)item;
                    textBox.Text = null;
                }
            }
            // The six function buttons then get a borderless flat look, whatever level they sit
            // at.
            Button[] btnGp = new Button[] { button1, button2, button3, button4, button5, button6 };
            for (int i = 0; i < 6; i++)
            {
                btnGp[i].FlatStyle = FlatStyle.Flat;
                btnGp[i].FlatAppearance.BorderSize = 0;
            }
        }

        /// <summary>
        /// Themes the form with five colours: ctitle for the form and its top-level controls,
        /// cpanel inside panels, cgroupbox for group boxes, ctext for text and lines, and cfunc for
        /// panel10. It walks the same three levels as the other overload, but styles text boxes and
        /// charts only inside panels or group boxes.
        /// </summary>
        public void ForeachFormControls(Color ctitle, Color cpanel, Color ctext, Color cgroupbox, Color cfunc)
        {
            //form背景色
            this.BackColor = ctitle;
            foreach (Control item in Controls)
            {
                // Each control first gets these defaults, and the type checks below then override
                // them for labels, panels and buttons.
                item.ForeColor = ctext;
                item.BackColor = ctitle;
                item.Font = new Font("微软雅黑", 9f);
                if (item is Label)
                {
                    item.ForeColor = Color.White;
                }
                else if (item is Panel)
                {
                    Panel panel = (Panel)item;
                    panel.BackColor = cpanel;
                    panel.ForeColor = ctext;
                    panel.Font = new Font("微软雅黑", 9f);
                    foreach (Control c in panel.Controls)
                    {
                        c.BackColor = cpanel;
                        c.ForeColor = ctext;
                        c.Font = new Font("微软雅黑", 9f);
                        if (c is GroupBox)
                        {
                            c.BackColor = cgroupbox;
                            c.ForeColor = ctext;
                            c.Font = new Font("微软雅黑", 9f, FontStyle.Bold);
                            GroupBox gb = (GroupBox)c;
                            gb.FlatStyle = FlatStyle.Flat;
                            // Group boxes get MainForm.groupBox_Paint as an extra Paint handler.
                            gb.Paint += MainForm.groupBox_Paint;
                            foreach (Control d in gb.Controls)
                            {
                                d.ForeColor = ctext;
                                d.Font = new Font("微软雅黑", 9f);
                                if (d is Button)
                                {
                                    Button btn = (Button)d;
                                    btn.FlatStyle = FlatStyle.Flat;
                                    // Buttons take their text colour from the static
                                    // MainForm.ctext, not from the ctext argument.
                                    btn.ForeColor = MainForm.ctext;
                                    btn.BackColor = Color.DodgerBlue;
                                    btn.FlatAppearance.BorderSize = 0;
                                }
                                else if (d is TextBox)
                                {
                                    TextBox textBox = (TextBox)d;
                                    textBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                                    d.BackColor = cpanel;
                                    d.ForeColor = ctext;
                                }
                            }
                        }
                        else if (c is Chart)
                        {
                            Chart chart2 = (Chart)c;
                            // Only the first chart area and the first title are styled, and the
                            // Titles.Count check keeps a chart without a title from throwing on
                            // Titles[0].
                            chart2.ChartAreas[0].BackColor = Color.Transparent;
                            chart2.ChartAreas[0].AxisX.LabelStyle.ForeColor = ctext;
                            chart2.ChartAreas[0].AxisY.LabelStyle.ForeColor = ctext;
                            chart2.ChartAreas[0].AxisX.LineColor = ctext;
                            chart2.ChartAreas[0].AxisY.LineColor = ctext;
                            chart2.ChartAreas[0].AxisX.MajorGrid.LineDashStyle = ChartDashStyle.Dash;
                            chart2.ChartAreas[0].AxisY.MajorGrid.LineDashStyle = ChartDashStyle.Dash;
                            chart2.ChartAreas[0].AxisX.MajorGrid.LineColor = ctext;
                            chart2.ChartAreas[0].AxisY.MajorGrid.LineColor = ctext;
                            if (chart2.Titles.Count > 0)
                            {
                                chart2.Titles[0].BackColor = Color.Transparent;
                                chart2.Titles[0].ForeColor = ctext;
                            }
                        }
                        else if (c is Button)
                        {
                            Button btn = (Button)c;
                            btn.FlatStyle = FlatStyle.Flat;
                            btn.ForeColor = MainForm.ctext;
                            btn.BackColor = Color.DodgerBlue;
                            btn.FlatAppearance.BorderSize = 0;
                        }
                        else if (c is TextBox)
                        {
                            TextBox textBox = (TextBox)c;
                            textBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                            c.BackColor = cpanel;
                            c.ForeColor = ctext;
                        }
                        else if (c is ComboBox)
                        {
                            ComboBox cmb = (ComboBox)c;
                            cmb.FlatStyle = FlatStyle.Flat;
                        }
                        else if (c is Label)
                        {
                            Label lb = (Label)c;
                            lb.BackColor = Color.Transparent;
                        }
                        else if (c is DataGridView)
                        {
                            c.BackColor = cpanel;
                            c.ForeColor = ctext;
                        }
                    }
                }
                else if (item is Button)
                {
                    Button btn = (Button)item;
                    btn.FlatStyle = FlatStyle.Flat; btn.FlatAppearance.BorderSize = 0;
                }
            }
            // The window buttons get the blue images, and the close button shows MainForm.cclose
            // on hover and on press.
            button9.Image = Renrano.Shinebus.Properties.Resources.min_blue_;
            button7.Image = Renrano.Shinebus.Properties.Resources.max_blue;
            button8.Image = Renrano.Shinebus.Properties.Resources.close_blue;
            button8.FlatAppearance.MouseDownBackColor = MainForm.cclose;
            button8.FlatAppearance.MouseOverBackColor = MainForm.cclose;
            panel10.BackColor = cfunc;
            // Marks button2, the Smart I-V diagnosis tab, as selected after each theme pass.
            SetBtnStyleX(button2);
        }

        /// <summary>
        /// Highlights the chosen tab with DodgerBlue text and no border; the other three tabs are
        /// set flat but keep their current text colour.
        /// </summary>
        private void SetBtnStyleX(Button btn)
        {
            Button[] btnGp = new Button[] { button2, button3, button4, button5 };
            for (int i = 0; i < 4; i++)
            {
                btnGp[i].FlatStyle = FlatStyle.Flat;
            }
            btn.FlatStyle = FlatStyle.Flat;
            btn.ForeColor = Color.DodgerBlue;
            btn.FlatAppearance.BorderSize = 0;
        }

        /// <summary>
        /// Answers WM_NCHITTEST itself so that corners and edges act as resize handles. LParam
        /// holds the cursor's screen x in the low 16 bits and y in the high 16 bits, and these are
        /// compared with the form's Left, Top, Right and Bottom.
        /// </summary>
        protected override void WndProc(ref Message Msg)
        {
            if (Msg.Msg == WM_NCHITTEST)
            {
                int x = Msg.LParam.ToInt32() & 0xffff;
                int y = Msg.LParam.ToInt32() >> 16;
                // Corners are tested first with a 6-pixel zone, then edges with 2 pixels. With
                // Right = 800 and Bottom = 600, x = 796, y = 597 gives HT_BOTTOMRIGHT; x = 799, y
                // = 300 gives HT_RIGHT; x = 796, y = 300 falls through to the last case.
                if (x >= Right - 6 && y >= Bottom - 6)
                {
                    Msg.Result = new IntPtr(HT_BOTTOMRIGHT);
                }
                else if (x <= Left + 6 && y <= Top + 6)
                {
                    Msg.Result = new IntPtr(HT_TOPLEFT);
                }
                else if (x <= Left + 6 && y >= Bottom - 6)
                {
                    Msg.Result = new IntPtr(16);
                }
                else if (x >= Right - 6 && y <= Top + 6)
                {
                    Msg.Result = new IntPtr(HT_TOPRIGHT);
                }
                else if (x >= Right - 2)
                {
                    Msg.Result = new IntPtr(HT_RIGHT);
                }
                else if (y >= Bottom - 2)
                {
                    Msg.Result = new IntPtr(HT_BOTTOM);
                }
                else if (x <= Left + 2)
                {
                    Msg.Result = new IntPtr(HT_LEFT);
                }
                else if (y <= Top + 2)
                {
                    Msg.Result = new IntPtr(HT_TOP);
                }
                else
                {
                    Msg.Result = new IntPtr(2);
                }
            }
            else
            {
                // Every other message goes to the default handler first, and then the layout is
                // recomputed. The title bar, function bar and content panel therefore follow the
                // form's size after any message, not only after a resize.
                base.WndProc(ref Msg);
                //重绘窗体大小
                int ws = Width;
                int hs = Height;
                panel7.Size = new Size(ws - 2, 35);
                panel10.Size = new Size(ws - 2, 50);
                if (!panel7.Visible)
                {
                    // The content panel fills the height left below the 50-pixel panel10, and also
                    // below the 35-pixel panel7 when it is visible: 81 and 116 differ by 35. With
                    // a 700-pixel-high form and panel7 shown, panel11 is 584 high.
                    panel11.Size = new Size(ws - 2, hs - 81);
                }
                else
                {
                    panel11.Size = new Size(ws - 2, hs - 116);
                }
                // Minimize, maximize and close sit in 32-pixel slots from the right edge; on an
                // 800-wide form they are at x = 704, 736 and 768.
                button9.Location = new Point(ws - 96, 0);
                button7.Location = new Point(ws - 64, 0);
                button8.Location = new Point(ws - 32, 0);
                if (this.WindowState == FormWindowState.Maximized)
                {
                    // While maximized, the maximize button shows the restore image.
                    button7.Image = Renrano.Shinebus.Properties.Resources.normal_blue;
                }
                else
                {
                    button7.Image = Renrano.Shinebus.Properties.Resources.max_blue;
                }
            }
        }

        private void MainForm_Resize(object sender, EventArgs e)
        {
            // These styles are set again on every resize, and Refresh then repaints the whole form
            // at once.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true); // 禁止擦除背景.
            SetStyle(ControlStyles.UserPaint, true); //双缓冲
            SetStyle(ControlStyles.DoubleBuffer, true); //双缓冲
            this.Refresh();
        }

        private void button8_Click(object sender, EventArgs e)
        {
            // The serial port is closed before the form is disposed and closed.
            if (serialPort1.IsOpen) serialPort1.Close();
            base.Dispose();
            Close();
        }

        private void button9_Click(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Minimized;
        }

        private void button7_Click(object sender, EventArgs e)
        {
            // Toggles between maximized and normal using FormMaxflag. The maximized size is capped
            // at the primary screen's working area, which leaves out the taskbar.
            if (!FormMaxflag)
            {
                MaximumSize = new Size(Screen.PrimaryScreen.WorkingArea.Width, Screen.PrimaryScreen.WorkingArea.Height);
                WindowState = FormWindowState.Maximized;
                FormMaxflag = true;
            }
            else
            {
                WindowState = FormWindowState.Normal;
                FormMaxflag = false;
            }
        }

        private void panel11_Click(object sender, EventArgs e)
        {
            // Clicking empty space moves the focus to panel11, taking it off whichever control had
            // it.
            panel11.Focus();
        }

        private void BtnGetFFT_Click(object sender, EventArgs e)
        {
            try
            {
                // The caption shows progress in the current language: "read" becomes "reading",
                // "讀取" becomes "讀取中", and any other text becomes "读取中". showchart reverses this
                // when the read is done.
                BtnGetFFT.Text = BtnGetFFT.Text == "read" ? "reading" : BtnGetFFT.Text == "讀取" ? "讀取中" : "读取中";
                // The port is reset and opened, reset again, and opened once more only if it is
                // still closed. getFFT checks IsOpen itself and skips the device read when the
                // port stays closed.
                ResetToDefaultSettings();
                OpenSelectedPort();
                ResetToDefaultSettings();
                if (!serialPort1.IsOpen)
                {
                    OpenSelectedPort();
                }              
                // The read runs on a background thread, so the form stays responsive during
                // getFFT's ten-second wait, and the thread does not keep the process alive on
                // exit.
                ThreadStart threadStart2 = getFFT;
                workThread = new Thread(threadStart2);
                workThread.IsBackground = true;
                workThread.Start();
            }
            catch (Exception ex)
            {                 
                // Errors here are logged, not shown, and the caption then stays in its reading
                // state.
                DuiHelperLog.WriteErrorLog(ex, LogType.绘图事件);
            }
        }

        // Read runs the chosen tab's job on the work thread, as BtnGetFFT_Click does: the one-click
        // diagnosis of the ticked sections, or the I-V scan (MAX asks register 183; then 32 or 8 strings).
        private void button1_Click(object sender, EventArgs e)
        {
            // Same caption scheme as BtnGetFFT_Click, but the English test here is for "Read" with
            // a capital R.
            button1.Text = button1.Text == "Read" ? "reading" : button1.Text == "讀取" ? "讀取中" : "读取中";
            ResetToDefaultSettings();
            OpenSelectedPort();
            // The check-box states are copied to fields on the UI thread before the worker starts.
            IvPv = checkBox10.Checked; harmonicWave = checkBox9.Checked; AC = checkBox8.Checked; impedanceGrid = checkBox11.Checked; PvIso = checkBox13.Checked;
            // The one-click tab takes precedence over the device type. Otherwise "MAX" gives
            // IvPvCurveX, the MAX-1500V, 32-string or WIT devices give IvPvCurveH, and any other
            // device gives IvPvCurve. The ThreadStart cast gives the conditional a delegate type,
            // which method groups alone lack.
            workThread = new Thread(funcnow == "One click diagnosis" ? oneClickDiagnosis : deviceNow == "MAX" ? IvPvCurveX : deviceNow == "MAX-1500V" || is32 || deviceNow == "WIT系列" ? (ThreadStart)IvPvCurveH : IvPvCurve) { IsBackground = true };
            workThread.Start();
        }

        // The tabs Smart I-V diagnosis (button2) and One click diagnosis (button5) choose what Read runs.
        private void button2_Click(object sender, EventArgs e)
        {
            // Any sender other than button5 selects the I-V tab.
            funcnow = sender == button5 ? "One click diagnosis" : "Smart I-V diagnosis";
            SetBtnStyleX((Button)sender);
        }

        private void button6_Click(object sender, EventArgs e)
        {
            // Export uses ex4H for the same device set that checkBoxChange and button1_Click treat
            // specially, and ex4 for every other device.
            if (deviceNow == "MAX-1500V" || is32 || deviceNow == "WIT系列") ex4H(); else ex4();
        }

        /// <summary>
        /// Overwrites smartAnalysislog\AFCI&lt;name&gt;.txt with a datetime line and one line of
        /// name, colon and comma-separated values; for example, name "Afft" writes AFCIAfft.txt
        /// with a line starting "Afft:". Exactly the first 128 entries are written, so a shorter
        /// array throws, and the catch shows the exception in a message box.
        /// </summary>
        private void setInfo(string name, int[] array)
        {
            try
            {
               
                StreamWriter streamWriter = new StreamWriter(Service.ProgramDir + "\\smartAnalysislog\\AFCI"+ name + ".txt", false, Encoding.ASCII);
                streamWriter.WriteLine("datetime:{0}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                string text = "";
                // Joins the values with commas and leaves no comma after index 127.
                for (int i = 0; i < 128; i++)
                {
                    if (i == 127)
                    {
                        text += array[i].ToString();
                    }
                    else
                    {
                        text = text + array[i].ToString() + ",";
                    }
                }
                streamWriter.WriteLine(name+":{0}", text);
                streamWriter.Flush();
                streamWriter.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Worker for the FFT read. It picks one of four modes from the radio buttons, writes the
        /// mode to register 548 and waits. It then reads two 125-register blocks and stores them
        /// under that mode's key in DicmodeLst before saving and charting.
        /// </summary>
        private void getFFT()
        {
            try
            {
                // The device address comes from CommonHelper.DeviceAdd here, whereas getIvPv and
                // getPoint use the adds field.
                string deviceAdd = CommonHelper.DeviceAdd;
                if (serialPort1.IsOpen)
                {
                    // Modes: radioButton3 gives 1 (Astrength), radioButton4 gives 2 (Afft),
                    // radioButton6 gives 3 (Bstrength), and anything else gives 4 (Bfft), as the
                    // if-chain below maps them.
                    int num = 1;
                    if (radioButton3.Checked)
                    {
                        num = 1;
                    }
                    else if (radioButton4.Checked)
                    {
                        num = 2;
                    }
                    else if (radioButton6.Checked)
                    {
                        num = 3;
                    }
                    else
                    {
                        num = 4;
                    }

                    // Code 6 with the value num writes the mode to register 548. After the
                    // 10-second sleep, one rcv result is read and discarded before the two block
                    // reads.
                    modbusSend(deviceAdd, 6, 548, (short)num);

                    Thread.Sleep(10000);
                    rcv();

                    // Code 30 reads registers 0-124 and then 125-249, and the two blocks are
                    // joined in that order.
                    int[] pointWithInt = getPointWithInt(30, 0, 125);
                    int[] pointWithInt2 = getPointWithInt(30, 125, 125);

                    // All four lists are cleared first, so after one read only the selected mode
                    // holds data and the other three series are plotted empty.
                    foreach (KeyValuePair<string, List<int>> dickeyValue in DicmodeLst)
                        dickeyValue.Value.Clear();

                    if (num == 1)
                    {
                        int[] array2 = pointWithInt.Concat(pointWithInt2).ToArray();
                        DicmodeLst["Astrength"].AddRange(new List<int>(array2));
                        setInfo("Astrength", DicmodeLst["Astrength"].ToArray()); 
                    }
                    else if (num == 2)
                    {
                        int[] array4 = pointWithInt.Concat(pointWithInt2).ToArray();
                        DicmodeLst["Afft"].AddRange(new List<int>(array4));
                        setInfo("Afft", DicmodeLst["Afft"].ToArray());
                    }
                    else if (num == 3)
                    {
                        int[] array6 = pointWithInt.Concat(pointWithInt2).ToArray();
                        DicmodeLst["Bstrength"].AddRange(new List<int>(array6));
                        setInfo("Bstrength", DicmodeLst["Bstrength"].ToArray());
                    }
                    else
                    {
                        int[] array8 = pointWithInt.Concat(pointWithInt2).ToArray();
                        DicmodeLst["Bfft"].AddRange(new List<int>(array8));
                        setInfo("Bfft", DicmodeLst["Bfft"].ToArray());
                    }                
                    // showchart switches to the UI thread itself, and the port is closed only
                    // after the chart update returns.
                    showchart();
                    if (serialPort1.IsOpen)
                    {
                        serialPort1.Close();
                    }
                }
                else
                {
                    // Without an open port nothing is read, so only the chart and caption are
                    // refreshed; the worker ends when this method returns.
                    showchart();
                }
            }
            catch (Exception ex)
            {     
                // Errors are logged rather than shown, so a failed read leaves the button caption
                // in its reading state.
                DuiHelperLog.WriteErrorLog(ex, LogType.绘图事件);
            }
        }

        /// <summary>
        /// Rebuilds both charts from DicmodeLst and restores the read caption: A and B strength go
        /// to chart4, A and B FFT to chart5, each drawn as a spline with the x axis starting at 0.
        /// Called from the worker, it re-enters itself on the UI thread through Invoke, which
        /// blocks the worker until the update finishes.
        /// </summary>
        private void showchart()
        {
            if (chart4.InvokeRequired)
            {
                setText setTextCallback = showchart;
                this.Invoke(setTextCallback);
            }
            else
            {
                try
                {                    
                    // The timestamp label shows the dateTime field, which getInfo1Ivs fills from a
                    // file's datetime line; getFFT does not change it.
                    label863.Text = dateTime;
                    // Clearing first matters because each call adds series named A and B to both
                    // charts again, and a chart's series names must be unique.
                    chart4.Series.Clear();
                    chart5.Series.Clear();
                    Series series = new Series("A");
                    series.Points.DataBindY(DicmodeLst["Astrength"]);
                    series.ChartType = SeriesChartType.Spline;
                    chart4.Series.Add(series);
                    chart4.ChartAreas[series.ChartArea].AxisX.Minimum = 0.0;

                    Series series2 = new Series("B");
                    series2.Points.DataBindY(DicmodeLst["Bstrength"]);
                    series2.ChartType = SeriesChartType.Spline;
                    chart4.Series.Add(series2);
                    chart4.ChartAreas[series2.ChartArea].AxisX.Minimum = 0.0;

                    //fft
                    Series series3 = new Series("A");
                    series3.Points.DataBindY(DicmodeLst["Afft"]);
                    series3.ChartType = SeriesChartType.Spline;
                    chart5.Series.Add(series3);
                    chart5.ChartAreas[series3.ChartArea].AxisX.Minimum = 0.0;

                    Series series4 = new Series("B");
                    series4.Points.DataBindY(DicmodeLst["Bfft"]);
                    series4.ChartType = SeriesChartType.Spline;
                    chart5.Series.Add(series4);
                    chart5.ChartAreas[series4.ChartArea].AxisX.Minimum = 0.0;

                    // Reverses the caption set by BtnGetFFT_Click; any caption other than
                    // "reading" or "讀取中" ends up as "读取".
                    BtnGetFFT.Text = BtnGetFFT.Text == "reading" ? "read" : BtnGetFFT.Text == "讀取中" ? "讀取" : "读取";
                }
                catch (Exception ex)
                {
                    // Chart errors are shown in a message box on the UI thread, unlike getFFT's
                    // errors, which are only logged.
                    MessageBox.Show(ex.ToString());
                }
            }
        }

    }
}
