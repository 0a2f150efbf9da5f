/*
 * Styles this settings page and its child controls, lets the borderless window be resized and
 * dragged, and reads one inverter's protection settings over a serial Modbus link.
 * btn_getspaCeiData_Click resets state, opens the port and starts getspaCeiData on workThread.
 * That method reads three 45-register blocks with function 0x03 and turns the raw registers into
 * scaled strings stored in shared fields. showCeispaThreading then shows those fields on the UI
 * thread, and StreamWriterCEIspa writes them to a text report. button18_Click copies the edited
 * text boxes into the *_now fields and starts setspaCeiData on the same workThread field.
 */
#pragma warning disable CS0168

using Renrano.DuiHelpers;
using Renrano.Shinebus.Properties;
using ShineBus.SerialPortHelper;
using Sunny.UI;
using System;
using System.Drawing;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;

namespace ShineBus
{
    public partial class FrmSaveParaSetting : UIPage
    {
        /// <summary>
        /// Walks the control tree only three levels deep (form, container, group), so controls
        /// nested deeper keep their own colors and fonts. Every control first gets ctext on ctitle
        /// and a fixed 9-point font, and the type checks below then override that. Which branch
        /// runs depends on the order of the is-checks, so a new control type should go before any
        /// branch whose type it derives from.
        /// </summary>
        public void ForeachFormControls(Color ctitle, Color cpanel, Color ctext, Color cgroupbox, Color cfunc)
        {
            BackColor = ctitle;
            foreach (Control control in Controls)
            {
                control.ForeColor = ctext;
                control.BackColor = ctitle;

                // Each control gets its own new Font object, once per call.
                control.Font = new Font("微软雅黑", 9);

                // Top-level labels get white text whatever ctext is.
                if (control is Label)
                    control.ForeColor = Color.White;
                else if (control is Panel)
                {
                    control.BackColor = cpanel;
                    control.ForeColor = ctext;

                    control.Font = new Font("微软雅黑", 9);
                    // Second-level children first take the panel colors, then the type branches
                    // below override them.
                    foreach (Control con2 in control.Controls)
                    {
                        con2.BackColor = cpanel;
                        con2.ForeColor = ctext;

                        con2.Font = new Font("微软雅黑", 9);
                        // Group boxes get their own background and a bold font, and their children
                        // get a third pass.
                        if (con2 is GroupBox)
                        {
                            con2.BackColor = cgroupbox;
                            con2.ForeColor = ctext;

                            con2.Font = new Font("微软雅黑", 9, FontStyle.Bold);
                            GroupBox temBox = con2 as GroupBox;
                            temBox.FlatStyle = FlatStyle.Flat;
                            // The handler is added again on each call, so calling
                            // ForeachFormControls twice subscribes it twice.
                            temBox.Paint += MainForm.groupBox_Paint;

                            foreach (Control con3 in con2.Controls)
                            {
                                con3.ForeColor = ctext;
                                con3.Font = new Font("微软雅黑", 9);
                                if (con3 is Button)
                                {
                                    Button btnc = con3 as Button;
                                    btnc.FlatStyle = FlatStyle.Flat;
                                    // Buttons take MainForm.ctext instead of the ctext argument,
                                    // so their text color comes from the main form's shared
                                    // setting.
                                    btnc.ForeColor = MainForm.ctext;
                                    btnc.BackColor = Color.DodgerBlue;
                                    btnc.FlatAppearance.BorderSize = 0;
                                }
                                else if (con3 is TextBox)
                                {
                                    TextBox txtc = con3 as TextBox;
                                    txtc.BorderStyle = BorderStyle.FixedSingle;
                                    // Text boxes inside a group box keep the panel color, not the
                                    // group box color, so they stand out against the group
                                    // background.
                                    con3.BackColor = cpanel;
                                    con3.ForeColor = ctext;
                                }
                                else if (con3 is FlowLayoutPanel)
                                {
                                    FlowLayoutPanel pnlc = con3 as FlowLayoutPanel;
                                    pnlc.BorderStyle = BorderStyle.FixedSingle;
                                    con3.BackColor = cgroupbox;
                                    con3.ForeColor = ctext;
                                }
                            }
                        }
                        else if (con2 is Button)
                        {
                            Button btnc = con2 as Button;
                            btnc.FlatStyle = FlatStyle.Flat;
                            btnc.ForeColor = MainForm.ctext;
                            btnc.BackColor = Color.DodgerBlue;
                            btnc.FlatAppearance.BorderSize = 0;
                        }
                        else if (con2 is TextBox)
                        {
                            TextBox txtc = con2 as TextBox;
                            txtc.BorderStyle = BorderStyle.FixedSingle;
                            con2.BackColor = cpanel;
                            con2.ForeColor = ctext;
                        }
                        else if (con2 is ComboBox)
                        {
                            ComboBox cbtc = con2 as ComboBox;
                            cbtc.FlatStyle = FlatStyle.Flat;
                        }
                        else if (con2 is Label)
                        {
                            Label lbtc = con2 as Label;
                            // Labels inside a panel are made transparent so the panel color shows
                            // through behind their text.
                            lbtc.BackColor = Color.Transparent;
                        }
                        else if (con2 is DataGridView)
                        {
                            con2.BackColor = cpanel;
                            con2.ForeColor = ctext;
                        }
                    }
                }
                else if (control is Button)
                {
                    // Top-level buttons are only flattened and keep the ctext on ctitle colors set
                    // at the top of the loop.
                    Button btn2 = control as Button;
                    btn2.FlatStyle = FlatStyle.Flat;
                    btn2.FlatAppearance.BorderSize = 0;
                }
                else if (control is TableLayoutPanel)
                {
                    control.BackColor = cpanel;
                    control.ForeColor = ctext;

                    control.Font = new Font("微软雅黑", 9);
                    foreach (Control con2 in control.Controls)
                    {
                        con2.BackColor = cpanel;
                        con2.ForeColor = ctext;

                        con2.Font = new Font("微软雅黑", 9);
                        if (con2 is GroupBox)
                        {
                            con2.BackColor = cgroupbox;
                            con2.ForeColor = ctext;
                            con2.Font = new Font("微软雅黑", 9, FontStyle.Bold);
                            GroupBox temBox = con2 as GroupBox;
                            temBox.FlatStyle = FlatStyle.Flat;
                            temBox.Paint += MainForm.groupBox_Paint;
                            foreach (Control con3 in con2.Controls)
                            {
                                con3.ForeColor = ctext;
                                con3.Font = new Font("微软雅黑", 9);
                                if (con3 is Button)
                                {
                                    Button btnc = con3 as Button;
                                    btnc.FlatStyle = FlatStyle.Flat;
                                    btnc.ForeColor = MainForm.ctext;
                                    btnc.BackColor = Color.DodgerBlue;
                                    btnc.FlatAppearance.BorderSize = 0;
                                }
                                else if (con3 is TextBox)
                                {
                                    TextBox txtc = con3 as TextBox;
                                    txtc.BorderStyle = BorderStyle.FixedSingle;
                                    con3.BackColor = cpanel;
                                    con3.ForeColor = ctext;
                                }
                            }
                        }
                        else if (con2 is FlowLayoutPanel)
                        {
                            con2.BackColor = cgroupbox;
                            con2.ForeColor = ctext;

                            con2.Font = new Font("微软雅黑", 9, FontStyle.Bold);
                            FlowLayoutPanel temBox = con2 as FlowLayoutPanel;
                            temBox.Paint += MainForm.groupBox_Paint;
                            foreach (Control con3 in con2.Controls)
                            {
                                con3.ForeColor = ctext;
                                con3.Font = new Font("微软雅黑", 9);
                                if (con3 is Button)
                                {
                                    Button btnc = con3 as Button;
                                    btnc.FlatStyle = FlatStyle.Flat;
                                    btnc.ForeColor = MainForm.ctext;
                                    btnc.BackColor = Color.DodgerBlue;
                                    btnc.FlatAppearance.BorderSize = 0;
                                }
                                else if (con3 is TextBox)
                                {
                                    TextBox txtc = con3 as TextBox;
                                    txtc.BorderStyle = BorderStyle.FixedSingle;
                                    con3.BackColor = cpanel;
                                    con3.ForeColor = ctext;
                                }
                            }
                        }
                        else if (con2 is Button)
                        {
                            Button btnc = con2 as Button;
                            btnc.FlatStyle = FlatStyle.Flat;
                            btnc.ForeColor = MainForm.ctext;
                            btnc.BackColor = Color.DodgerBlue;
                            btnc.FlatAppearance.BorderSize = 0;
                        }
                        else if (con2 is TextBox)
                        {
                            TextBox txtc = con2 as TextBox;
                            txtc.BorderStyle = BorderStyle.FixedSingle;
                            con2.BackColor = cpanel;
                            con2.ForeColor = ctext;
                        }
                        else if (con2 is ComboBox)
                        {
                            ComboBox cbtc = con2 as ComboBox;
                            cbtc.FlatStyle = FlatStyle.Flat;
                        }
                        else if (con2 is Label)
                        {
                            Label lbtc = con2 as Label;
                            lbtc.BackColor = Color.Transparent;
                        }
                        else if (con2 is DataGridView)
                        {
                            con2.BackColor = cpanel;
                            con2.ForeColor = ctext;
                        }
                    }
                }
            }

            // The title-bar minimize, maximize and close buttons are set after the loop so their
            // images and the close button's hover color win over any loop styling.
            button14.Image = Resources.min_blue_;
            button16.Image = Resources.max_blue;
            button17.Image = Resources.close_blue;
            button17.FlatAppearance.MouseDownBackColor = MainForm.cclose;
            button17.FlatAppearance.MouseOverBackColor = MainForm.cclose;
        }

        protected override void WndProc(ref Message Msg)
        {
            #region 重绘
            // For hit-test messages base.WndProc is never called; the result alone tells Windows
            // which border or corner the cursor is on.
            if (Msg.Msg == WM_NCHITTEST)//重绘窗体边框实现拉伸，同时避免闪烁
            {
                // The low 16 bits of LParam hold the cursor's x and the high 16 bits its y, in
                // screen coordinates.
                int Var_x = Msg.LParam.ToInt32() & 0xFFFF;
                int Var_y = Msg.LParam.ToInt32() >> 16;
                // The 6-pixel corner zones are checked before the 2-pixel edge strips, so a point
                // near a corner resizes diagonally.
                if (Var_x >= this.Right - 6 && Var_y >= this.Bottom - 6)
                    Msg.Result = (IntPtr)HT_BOTTOMRIGHT;
                else if (Var_x <= this.Left + 6 && Var_y <= this.Top + 6)
                    Msg.Result = (IntPtr)HT_TOPLEFT;
                else if (Var_x <= this.Left + 6 && Var_y >= this.Bottom - 6)
                    Msg.Result = (IntPtr)HT_BOTTOMLEFT;
                else if (Var_x >= this.Right - 6 && Var_y <= this.Top + 6)
                    Msg.Result = (IntPtr)HT_TOPRIGHT;
                else if (Var_x >= this.Right - 2)
                    Msg.Result = (IntPtr)HT_RIGHT;
                else if (Var_y >= this.Bottom - 2)
                    Msg.Result = (IntPtr)HT_BOTTOM;
                else if (Var_x <= this.Left + 2)
                    Msg.Result = (IntPtr)HT_LEFT;
                else if (Var_y <= this.Top + 2)
                    Msg.Result = (IntPtr)HT_TOP;
                else
                    Msg.Result = (IntPtr)2;
            }
            else
            {
                // Every other message is handled by the base class first, and then the layout is
                // refreshed from the current size.
                base.WndProc(ref Msg);
                int wX = this.Width;
                int wY = this.Height;

                // All five content panels fill the window except 2 pixels of width and a 30-pixel
                // strip for the title buttons.
                panel1.Size = new Size(wX - 2, wY - 30);
                panel2.Size = new Size(wX - 2, wY - 30);
                panel3.Size = new Size(wX - 2, wY - 30);
                panel4.Size = new Size(wX - 2, wY - 30);
                panel6.Size = new Size(wX - 2, wY - 30);


                // The three title buttons sit 32 pixels apart from the right edge; a width of 800
                // puts them at x = 704, 736 and 768.
                button14.Location = new Point(wX - 96, 0);
                button16.Location = new Point(wX - 64, 0);
                button17.Location = new Point(wX - 32, 0);
                // The maximize button's image follows WindowState, so it shows the restore image
                // while maximized.
                if (WindowState == FormWindowState.Maximized)
                {
                    button16.Image = Resources.normal_blue;
                }
                else
                {
                    button16.Image = Resources.max_blue;
                }
            }
            #endregion

        }
        private void MainForm_Resize(object sender, EventArgs e)
        {
            // Turning on user painting, all-painting in WM_PAINT and double buffering on each
            // resize, then calling Refresh, repaints the whole page in one pass.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            this.Refresh();
        }

        /// <summary>
        /// The running worker is stopped and the port is closed before the page is disposed.
        /// </summary>
        private void button17_Click(object sender, EventArgs e)
        {
            if (workThread != null && workThread.IsAlive)
            {
                workThread.Abort();
            }
            if (serialPort1.IsOpen)
            {
                serialPort1.Close();

            }
            Dispose();
            Close();
        }

        private void button14_Click(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Minimized;
        }

        private void button16_Click(object sender, EventArgs e)
        {
        }

        #region SPAG1

        #region SPAG1 Function

        /// <summary>
        /// 获取SPA2.0双通道默认设置
        /// </summary>
        private void getspaCeiData()
        {
            // Does nothing when the port is closed. Both button handlers call OpenSelectedPort
            // before starting the worker.
            if (serialPort1.IsOpen)
            {

                int ms = 500;
                // A response counts only when it is exactly 190 hex characters: 1 address byte, 1
                // function byte, 1 byte-count byte, 90 data bytes for 45 registers and 2 CRC
                // bytes, which is 95 bytes.
                while (true)
                {
                    #region 0~44
                    // Each request is followed by a fixed 500 ms wait before the buffer is read,
                    // so one pass takes at least 1.5 s.
                    modbusSend(adds, 0x03, 0, 45);
                    Thread.Sleep(ms);
                    string RecResult = sRecvDataText();

                    if (RecResult != null && RecResult.Length == 190)
                    {

                        // The CRC is computed over the first 93 bytes (186 hex characters) and
                        // compared, ignoring case, with the last 4 hex characters.
                        string sRecvData = RecResult.Substring(0, 186);
                        byte[] b = CRCHelper.strToHexByte(sRecvData);
                        string[] crc = crcHL(b);

                        string sCrc = RecResult.Substring(186, 4);



                        if (RecResult != null && sCrc.Trim().ToUpper() == (crc[0] + crc[1]).Trim().ToUpper())
                        {
                            string sFunCode = RecResult.Substring(2, 2);
                            // 83, 84 and 86 are Modbus exception codes (function code with the
                            // high bit set), so those replies are skipped.
                            if (sFunCode != "86" && sFunCode != "83" && sFunCode != "84")
                            {
                                // Removing the first 6 hex characters drops the address, function
                                // and byte-count bytes, so a starts with the first register of
                                // this block. The getInt16Data calls below come after this
                                // assignment.
                                a = RecResult.Remove(0, 6);

                                // Hex offsets 92 to 111 of a are data bytes 46 to 55, registers 23
                                // to 27. Each byte becomes one character, giving a 10-character
                                // serial number.
                                string sp = a.Substring(92, 2);
                                string sq = a.Substring(94, 2);
                                string sa = (Chr(Convert.ToInt32(sp, 16))) + (Chr(Convert.ToInt32(sq, 16)));
                                string ss = a.Substring(96, 2);
                                string sw = a.Substring(98, 2);
                                string sc = (Chr(Convert.ToInt32(ss, 16))) + (Chr(Convert.ToInt32(sw, 16)));
                                string ssd = a.Substring(100, 2);
                                string sx = a.Substring(102, 2);
                                string se = (Chr(Convert.ToInt32(ssd, 16))) + (Chr(Convert.ToInt32(sx, 16)));
                                string sst = a.Substring(104, 2);
                                string sr = a.Substring(106, 2);
                                string sd = (Chr(Convert.ToInt32(sst, 16))) + (Chr(Convert.ToInt32(sr, 16)));
                                string ssy = a.Substring(108, 2);
                                string st = a.Substring(110, 2);
                                string sf = (Chr(Convert.ToInt32(ssy, 16))) + (Chr(Convert.ToInt32(st, 16)));

                                sSn = sa + sc + se + sd + sf;
                                // sSn30 is a second serial-number source. showCeispaThreading
                                // shows it in place of sSn when it is not empty.
                                sSn30 = getSn1();
                                // dtc comes from register 43 and is read in this first block
                                // because the second block uses it to choose a register.
                                dtc = getInt16Data(43);
                                int SpiEnableSettingt = getInt16Data(1);
                                int Pactive = getInt16Data(3);

                                // Dividing by 1 with format "#0" just turns the raw register into
                                // an integer string. SpiEnable is later split into bits.
                                SpiEnable = ((Convert.ToDouble(SpiEnableSettingt)) / 1).ToString("#0");
                                PactiveRate = ((Convert.ToDouble(Pactive)) / 1).ToString("#0");
                                // A first estimate of the active-power value: raw 100 gives 6 *
                                // 100 / 100 = "6.0". The third block overwrites it when that block
                                // parses.
                                PactiveValue = (6 * Convert.ToDouble(Pactive) / 100).ToString("#0.0");


                            }
                        }

                    }
                    #endregion

                    #region 45~89

                    modbusSend(adds, 0x03, 45, 45);
                    Thread.Sleep(ms);
                    RecResult = "";
                    RecResult = sRecvDataText();


                    if (RecResult != null && RecResult.Length == 190)
                    {
                        string sRecvData = RecResult.Substring(0, 186);
                        byte[] b = CRCHelper.strToHexByte(sRecvData);
                        string[] crc = crcHL(b);

                        string sCrc = RecResult.Substring(186, 4);

                        if (RecResult != null && sCrc.Trim().ToUpper() == (crc[0] + crc[1]).Trim().ToUpper())
                        {
                            string sFunCode = RecResult.Substring(2, 2);
                            if (sFunCode != "86" && sFunCode != "83" && sFunCode != "84")
                            {
                                a = RecResult.Remove(0, 6);
                                // Indexes here are relative to register 45, so getInt16Data(7) is
                                // register 52 and getInt16Data(35) is register 80.
                                int v = getInt16Data(7);
                                int Vinter = getInt16Data(8);
                                int F = getInt16Data(9);
                                int Finter = getInt16Data(10);
                                int v2 = getInt16Data(11);
                                int Vinter2 = getInt16Data(12);
                                int F2 = getInt16Data(13);
                                int Finter2 = getInt16Data(14);

                                int rsFrt = getInt16Data(19);
                                int rsFrt2 = getInt16Data(20);
                                int rsFrf = getInt16Data(21);
                                int rsFrf2 = getInt16Data(22);

                                int vt = getInt16Data(23);
                                int vt2 = getInt16Data(24);
                                int ft = getInt16Data(25);
                                int ft2 = getInt16Data(26);
                                int Vt3 = getInt16Data(27);
                                int Vt4 = getInt16Data(28);
                                int ft3 = getInt16Data(29);
                                int ft4 = getInt16Data(30);
                                // For these three dtc values the value shown as Volt_i1 comes from
                                // register 80 instead of register 53.
                                if (dtc == 5100 || dtc == 5200 || dtc == 5201)
                                {
                                    Vinter = getInt16Data(35);
                                }

                                // Voltages are stored in tenths: raw 2530 becomes "253.0".
                                Volt_d1 = ((Convert.ToDouble(v)) / 10).ToString("#0.0");
                                Volt_i1 = ((Convert.ToDouble(Vinter)) / 10).ToString("#0.0");
                                Volt_d2 = ((Convert.ToDouble(v2)) / 10).ToString("#0.0");
                                Volt_i2 = ((Convert.ToDouble(Vinter2)) / 10).ToString("#0.0");

                                // Frequencies are stored in hundredths: raw 4750 becomes "47.50 ",
                                // including the trailing space from the format string.
                                Freq_d1 = ((Convert.ToDouble(F)) / 100).ToString("#0.00 ");
                                Freq_i1 = ((Convert.ToDouble(Finter)) / 100).ToString("#0.00 ");
                                Freq_d2 = ((Convert.ToDouble(F2)) / 100).ToString("#0.00 ");
                                Freq_i2 = ((Convert.ToDouble(Finter2)) / 100).ToString("#0.00 ");

                                RestartVmin = ((Convert.ToDouble(rsFrt)) / 10).ToString("#0.0");
                                RestartVmax = ((Convert.ToDouble(rsFrt2)) / 10).ToString("#0.0");
                                RestartFmin = ((Convert.ToDouble(rsFrf)) / 100).ToString("#0.00 ");
                                RestartFmax = ((Convert.ToDouble(rsFrf2)) / 100).ToString("#0.00 ");

                                // Trip times are raw counts times 20, so raw 10 becomes "200", the
                                // report's milliseconds. The local names do not match the fields
                                // they fill, so the pairing in these lines is what counts.
                                TimeV_d1 = ((Convert.ToDouble(vt)) * 20).ToString();
                                TimeV_i1 = ((Convert.ToDouble(vt2)) * 20).ToString();
                                TimeV_d2 = ((Convert.ToDouble(ft)) * 20).ToString();
                                TimeV_i2 = ((Convert.ToDouble(ft2)) * 20).ToString();
                                TimeF_d1 = ((Convert.ToDouble(Vt3)) * 20).ToString();
                                TimeF_i1 = ((Convert.ToDouble(Vt4)) * 20).ToString();
                                TimeF_d2 = ((Convert.ToDouble(ft3)) * 20).ToString();
                                TimeF_i2 = ((Convert.ToDouble(ft4)) * 20).ToString();
                            }
                        }
                    }
                    #endregion

                    #region 90~134

                    modbusSend(adds, 0x03, 90, 45);
                    Thread.Sleep(ms);
                    RecResult = "";
                    RecResult = sRecvDataText();

                    if (RecResult != null && RecResult.Length == 190)
                    {
                        string sRecvData = RecResult.Substring(0, 186);
                        byte[] b = CRCHelper.strToHexByte(sRecvData);
                        string[] crc = crcHL(b);

                        string sCrc = RecResult.Substring(186, 4);

                        if (RecResult != null && sCrc.Trim().ToUpper() == (crc[0] + crc[1]).Trim().ToUpper())
                        {
                            string sFunCode = RecResult.Substring(2, 2);
                            if (sFunCode != "86" && sFunCode != "83" && sFunCode != "84")
                            {
                                // Indexes here are relative to register 90, so getInt16Data(31) is
                                // register 121.
                                a = RecResult.Remove(0, 6);
                                int LvfrtEnableSetting = getInt16Data(1);
                                int fpederatingSetting = getInt16Data(2);
                                int Pactive = getInt16Data(31);

                                // FacPoint is in hundredths of a hertz and FacRate in tenths: raw
                                // 5020 and 40 give "50.20 " and "4.0".
                                FacPoint = ((Convert.ToDouble(LvfrtEnableSetting)) / 100).ToString("#0.00 ");
                                FacRate = ((Convert.ToDouble(fpederatingSetting)) / 10).ToString("#0.0");
                                // Uses the PactiveRate string from the first block. With rate
                                // "100" and raw 60 the result is 60 * 100 / 1000 = "6.0".
                                PactiveValue = (Pactive * (Convert.ToDouble(PactiveRate)) / 1000).ToString("#0.0");

                                // Only a valid third block updates the UI and shows "success!". If
                                // this block fails, the labels and text boxes keep their previous
                                // contents.
                                showCeispaThreading();
                            }
                        }
                    }
                    #endregion
                    // The report is written whether or not the blocks parsed, so it holds whatever
                    // values the shared fields have at this point.
                    StreamWriterCEIspa();
                    // The loop ends after one pass, so the three reads and the report run once per
                    // button press. Only the newest worker closes the port.
                    if (workThread == Thread.CurrentThread && serialPort1.IsOpen)
                    {
                        serialPort1.Close();
                    }
                    break;


                }
            }
        }

        /// <summary>
        /// Writes the last read settings to ProgramDir\layout, named after standerd and the current
        /// date. The date format string has spaces around its hyphens, and the file name must stay
        /// in step with it.
        /// </summary>
        private void StreamWriterCEIspa()
        {
            try
            {
                System.IO.DirectoryInfo DirAlgoLib = new System.IO.DirectoryInfo(Application.StartupPath).Parent;
                string AlgoLibPathName = DirAlgoLib.FullName;
                string TxtPathName = Renrano.Core.Service.ProgramDir + "\\layout\\" + standerd + "_" + DateTime.Now.ToString("yyyy - MM - dd") + ".txt";
                // The file is written only when CheckAndCreatePath returns true.
                bool b = DuiHelperFile.CheckAndCreatePath(TxtPathName);
                if (b)
                {
                    // The false argument truncates the file, so a second read on the same day with
                    // the same standerd replaces the earlier report.
                    System.IO.StreamWriter sw = new System.IO.StreamWriter(Renrano.Core.Service.ProgramDir + "\\layout\\" + standerd + "_" + DateTime.Now.ToString("yyyy - MM - dd") + ".txt", false);

                    sw.WriteLine("------------------------------------------------------------------------------");
                    sw.WriteLine("SPA/SPH3~6K/SPH");
                    sw.WriteLine("Project name:\t" + textBox113.Text);//projectName
                    // sSn already holds sSn30 here when that was not empty, because the
                    // synchronous Invoke in showCeispaThreading finishes before this method runs.
                    sw.WriteLine("Serial number:\t" + sSn);//serial Number
                    sw.WriteLine("Address/Port:\t" + textBox111.Text);//portName
                    sw.WriteLine("------------------------------------------------------------------------------");
                    sw.WriteLine("Setting for the N/A-Protection");
                    sw.WriteLine("SPI Enable Status:\t\t" + SpiEnable);
                    sw.WriteLine("Fac Narrow Enable Status:\tNULL");
                    sw.WriteLine("------------------------------------------------------------------------------");

                    sw.WriteLine("Switch-Off limits\t\tValue\tTimeout(ms)");
                    sw.WriteLine("27.S1(V):\t\t\t" + Volt_d1 + "\t" + TimeV_d1);
                    sw.WriteLine("59.S1(V):\t\t\t" + Volt_i1 + "\t" + TimeV_i1);
                    sw.WriteLine("27.S2(V):\t\t\t" + Volt_d2 + "\t" + TimeV_d2);
                    sw.WriteLine("59.S2(V):\t\t\t" + Volt_i2 + "\t" + TimeV_i2);
                    sw.WriteLine("81<.S1(Hz):\t\t\t" + Freq_d1 + "\t" + TimeF_d1);
                    sw.WriteLine("81>.S1(Hz):\t\t\t" + Freq_i1 + "\t" + TimeF_i1);
                    sw.WriteLine("81<.S2(Hz):\t\t\t" + Freq_d2 + "\t" + TimeF_d2);
                    sw.WriteLine("81>.S2(Hz):\t\t\t" + Freq_i2 + "\t" + TimeF_i2);

                    sw.WriteLine("------------------------------------------------------------------------------");
                    sw.WriteLine("Restart limits:");
                    sw.WriteLine("Voltage(V):\tmore than\t" + RestartVmin + "\tless than\t" + RestartVmax);
                    sw.WriteLine("Frequency(Hz):\tmore than\t" + RestartFmin + "\tless than\t" + RestartFmax);

                    sw.WriteLine("------------------------------------------------------------------------------");
                    sw.WriteLine("Other settings");
                    // LvfrtEnable and FacDerateEnable are not assigned by getspaCeiData, so these
                    // lines print whatever those fields held before.
                    sw.WriteLine("LVFRT Enable Status:\t\t\t\t" + LvfrtEnable);
                    sw.WriteLine("High Fac Derating Enable Status:\t\t" + FacDerateEnable);
                    sw.WriteLine("High Fac Derating Start Point(Hz) and Rate(2.4~5):\t" + FacPoint + "\t" + FacRate);
                    sw.WriteLine("------------------------------------------------------------------------------");
                    sw.WriteLine("Active power settings");
                    sw.WriteLine("Active power settings:\t" + PactiveRate + "%;" + PactiveValue + "kW");
                    sw.WriteLine("------------------------------------------------------------------------------");
                    sw.Flush();
                    sw.Close();
                }

            }
            catch (Exception ex)
            {

            }
        }

        public void showCeispaThreading()
        {
            // Called from the worker thread. It re-invokes itself on the UI thread, and Invoke
            // blocks the worker until the text boxes are filled.
            if (label141.InvokeRequired)
            {
                setText delegateMet = new setText(showCeispaThreading);
                this.Invoke(delegateMet);
            }
            else
            {
                if (sSn30 != "" && sSn30 != null)
                {
                    sSn = sSn30;
                }
                textBox112.Text = sSn;//serial Number
                textBox111.Text = adds + "/" + portName;//portName

                textBox143.Text = Volt_d1;
                textBox142.Text = TimeV_d1;
                textBox141.Text = Volt_i1;
                textBox140.Text = TimeV_i1;

                textBox139.Text = Volt_d2;
                textBox138.Text = TimeV_d2;
                textBox137.Text = Volt_i2;
                textBox136.Text = TimeV_i2;

                textBox131.Text = Freq_d1;
                textBox130.Text = TimeF_d1;
                textBox129.Text = Freq_i1;
                textBox126.Text = TimeF_i1;
                textBox123.Text = Freq_d2;
                textBox116.Text = TimeF_d2;
                textBox115.Text = Freq_i2;
                textBox114.Text = TimeF_i2;

                textBox135.Text = RestartVmin;
                textBox134.Text = RestartVmax;
                textBox133.Text = RestartFmin;
                textBox132.Text = RestartFmax;

                if ((SpiEnable != null) && (SpiEnable != ""))
                {
                    // SpiEnable is treated as a 16-bit mask. Index i of binarydivide holds bit i,
                    // with the least significant bit at index 0. For "5" the padded string is
                    // 0000000000000101, so bits 0 and 2 are 1 and bit 3 is 0.
                    int spienable = Convert.ToInt32(SpiEnable);
                    string spienablebinary = Convert.ToString(spienable, 2);
                    string Format = Convert.ToString(spienable, 2).PadLeft(16, '0');
                    int[] binarydivide = new int[16];
                    for (int i = 0; i < 16; i++)
                    {
                        binarydivide[i] = Convert.ToByte(Format.Substring(15 - i, 1));
                    }
                    // Bits 0, 2 and 3 become the indexes of three two-state combo boxes. For "5"
                    // these are comboBox20 = 1, comboBox18 = 1 and comboBox17 = 0.
                    comboBox20.SelectedIndex = binarydivide[0];
                    comboBox18.SelectedIndex = binarydivide[2];
                    comboBox17.SelectedIndex = binarydivide[3];

                }
                textBox110.Text = FacPoint;
                textBox109.Text = FacRate;

                textBox145.Text = PactiveRate;
                textBox144.Text = PactiveValue;
                label141.Text = "success!";
            }


        }
        #endregion
        #region SPAG1 Button
        private void btn_getspaCeiData_Click(object sender, EventArgs e)
        {

            // Fields are reset and the port opened on the UI thread before the worker starts,
            // because getspaCeiData does nothing if the port is closed.
            ResetToDefaultSettings();
            OpenSelectedPort();

            ThreadStart childref = new ThreadStart(getspaCeiData);
            // The new thread replaces workThread, so the close button and the port-closing check
            // in getspaCeiData see only the newest worker.
            workThread = new Thread(childref);
            workThread.Start();


        }

        private void comboBox20_SelectedIndexChanged(object sender, EventArgs e)
        {

            // Index 0 forces comboBox19 to 0 and disables it, and locks the Volt_i1, TimeV_i1,
            // Volt_d2 and TimeV_d2 boxes and the four first-stage frequency and time boxes.
            if (comboBox20.SelectedIndex == 0)
            {
                // Changing comboBox19's index also raises its own handler, which applies the same
                // read-only state to the four frequency boxes.
                comboBox19.SelectedIndex = 0;
                comboBox19.Enabled = false;
                textBox141.ReadOnly = true;
                textBox140.ReadOnly = true;
                textBox139.ReadOnly = true;
                textBox138.ReadOnly = true;

                textBox131.ReadOnly = true;
                textBox130.ReadOnly = true;
                textBox129.ReadOnly = true;
                textBox126.ReadOnly = true;

            }
            else
            {
                // Any other index re-enables comboBox19 at index 1, which unlocks the frequency
                // boxes through that combo box's handler as well.
                comboBox19.SelectedIndex = 1;
                comboBox19.Enabled = true;
                textBox141.ReadOnly = false;
                textBox140.ReadOnly = false;
                textBox139.ReadOnly = false;
                textBox138.ReadOnly = false;

                textBox131.ReadOnly = false;
                textBox130.ReadOnly = false;
                textBox129.ReadOnly = false;
                textBox126.ReadOnly = false;
            }
        }

        private void comboBox19_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Controls only the first-stage frequency and time boxes: Freq_d1, TimeF_d1, Freq_i1
            // and TimeF_i1.
            if (comboBox19.SelectedIndex == 0)
            {
                textBox131.ReadOnly = true;
                textBox130.ReadOnly = true;
                textBox129.ReadOnly = true;
                textBox126.ReadOnly = true;
            }
            else
            {
                textBox131.ReadOnly = false;
                textBox130.ReadOnly = false;
                textBox129.ReadOnly = false;
                textBox126.ReadOnly = false;
            }
        }

        private void button18_Click(object sender, EventArgs e)
        {

            ResetToDefaultSettings();
            OpenSelectedPort();


            // The edited values are copied into the *_now fields on the UI thread before
            // setspaCeiData starts on the worker.
            textBoxNowspaCei();

            ThreadStart childref = new ThreadStart(setspaCeiData);
            workThread = new Thread(childref);
            workThread.Start();

        }

        /// <summary>
        /// Copies every editable text box into its *_now field unchanged, as text, and rebuilds the
        /// SPI enable mask from the three combo boxes.
        /// </summary>
        private void textBoxNowspaCei()
        {
            Volt_d1_now = textBox143.Text;
            TimeV_d1_now = textBox142.Text;
            Volt_i1_now = textBox141.Text;
            TimeV_i1_now = textBox140.Text;

            Volt_d2_now = textBox139.Text;
            TimeV_d2_now = textBox138.Text;
            Volt_i2_now = textBox137.Text;
            TimeV_i2_now = textBox136.Text;

            Freq_d1_now = textBox131.Text;
            TimeF_d1_now = textBox130.Text;
            Freq_i1_now = textBox129.Text;
            TimeF_i1_now = textBox126.Text;
            Freq_d2_now = textBox123.Text;
            TimeF_d2_now = textBox116.Text;
            Freq_i2_now = textBox115.Text;
            TimeF_i2_now = textBox114.Text;
            PactiveRate_now = textBox145.Text;

            RestartVmin_now = textBox135.Text;
            RestartVmax_now = textBox134.Text;
            RestartFmin_now = textBox133.Text;
            RestartFmax_now = textBox132.Text;

            FacPoint_now = textBox110.Text;
            FacRate_now = textBox109.Text;

            int[] binarydivide = new int[16];

            // Bits not tied to a combo box keep their values from the last read SpiEnable. If
            // nothing has been read, they start at 0.
            if ((SpiEnable != null) && (SpiEnable != ""))
            {
                int spienable = Convert.ToInt32(SpiEnable);
                string spienablebinary = Convert.ToString(spienable, 2);
                string Format = Convert.ToString(spienable, 2).PadLeft(16, '0');

                for (int i = 0; i < 16; i++)
                {
                    binarydivide[i] = Convert.ToByte(Format.Substring(15 - i, 1));
                }

            }
            // Only bits 0, 2 and 3 are replaced, with the combo indexes 0 or 1.
            binarydivide[0] = Convert.ToInt16(comboBox20.SelectedIndex);
            binarydivide[2] = Convert.ToInt16(comboBox18.SelectedIndex);
            binarydivide[3] = Convert.ToInt16(comboBox17.SelectedIndex);
            SpiEnable_now = "";
            // The bits are joined from index 15 down to 0, so the string is most significant bit
            // first, as base-2 parsing expects.
            for (int i = 15; i >= 0; i--)
            {
                SpiEnable_now = SpiEnable_now + binarydivide[i].ToString();
            }

            // Example: read "5" with comboBox17 set to 1 gives 0000000000001101, which is 13, so
            // SpiEnable_now is "13". If bit 15 is set, the Int16 parse makes the value negative,
            // for example -32768.
            Int16 spienablesetting = Convert.ToInt16(SpiEnable_now, 2);

            SpiEnable_now = spienablesetting.ToString();
        }
        #endregion
        #endregion
    }
}
