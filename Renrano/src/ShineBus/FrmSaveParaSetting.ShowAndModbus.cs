/*
 * Talks Modbus RTU over serialPort1 to read blocks of holding registers into the page's string
 * fields, and to write changed values back one register at a time. The button handlers configure
 * and open the port on the UI thread, then start workThread on getUlData or setVdeData. Those
 * methods build request frames with modbusSend, wait a fixed delay, and collect the buffered reply
 * with sRecvDataText. A reply must pass length, CRC (via crcHL) and exception-code checks before
 * its hex text is stored in the shared field a, which getInt16Data slices by register index.
 * Decoded values are scaled into strings and pushed to the controls by the show…/set…Threading
 * methods, which re-enter themselves on the UI thread through Invoke.
 */
using Renrano.Component.Cls;
using Renrano.SQLite;
using Renrano.ThirdPartAssistantProcess;
using ScottPlot.Plottables;
using ShineBus.Common;

using ShineBus.Model;


using ShineBus.SerialPortHelper;
using Sunny.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Drawing.Text;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;

namespace ShineBus
{
    public partial class FrmSaveParaSetting : UIPage
    {

        #region 界面操作
        /// <summary>
        /// Fills the first parameter panel from the string fields. When called from a worker
        /// thread, it re-invokes itself on the UI thread through the setText delegate; label9 is
        /// used only to test which thread is running.
        /// </summary>
        public void showCeiThreading()
        {
            if (this.label9.InvokeRequired)
            {
                setText st = new setText(showCeiThreading);
                // Invoke is synchronous, so the worker thread waits here until the controls have
                // been updated.
                this.Invoke(st);
            }
            else
            {
                // A non-empty sSn30, the up-to-30-character text from getSn1, replaces sSn. When
                // getSn1 returned an empty string, the 10-character sSn from page 1 is kept.
                if (sSn30 != "" && sSn30 != null)
                {
                    sSn = sSn30;
                }
                textBox39.Text = sSn;//
                // PFModel selects one mode checkbox, and checkBoxChecked runs first in every
                // branch. The values "4" and "5" both check checkBox2. Any other string, including
                // null, falls to default, where no box is checked here.
                switch (PFModel)
                {
                    case "0":
                        checkBoxChecked();
                        this.checkBox15.Checked = true;
                        break;
                    case "1":
                        checkBoxChecked();
                        this.checkBox14.Checked = true;
                        break;
                    case "2":
                        checkBoxChecked();
                        this.checkBox13.Checked = true;
                        break;
                    case "3":
                        checkBoxChecked();
                        this.checkBox12.Checked = true;
                        break;
                    case "4":
                        checkBoxChecked();
                        this.checkBox2.Checked = true;
                        break;
                    case "5":
                        checkBoxChecked();
                        this.checkBox2.Checked = true;
                        break;
                    case "6":
                        checkBoxChecked();
                        this.checkBox11.Checked = true;
                        break;
                    default:
                        checkBoxChecked();
                        break;
                }
                // Shows the slave address and port name joined by a slash, e.g. 1/COM3.
                textBox38.Text = adds + "/" + portName;//adds
                // For dtc 210 or 134, the voltage i1 and i2 values and their times trade boxes
                // compared with the else branch. All four frequency values and their times swap 1
                // with 2. The voltage d1 and d2 boxes are the same in both branches.
                if (dtc == 210 || dtc == 134)
                {
                    textBox54.Text = Volt_d1;//
                    textBox53.Text = TimeV_d1;
                    textBox52.Text = Volt_i2;//
                    textBox51.Text = TimeV_i2;
                    textBox50.Text = Volt_d2;//
                    textBox49.Text = TimeV_d2;
                    textBox48.Text = Volt_i1;//
                    textBox47.Text = TimeV_i1;
                    textBox80.Text = Freq_d2;
                    textBox78.Text = Freq_i2;//
                    textBox76.Text = Freq_d1;//
                    textBox46.Text = Freq_i1;//
                    textBox79.Text = TimeF_d2;
                    textBox77.Text = TimeF_i2;//
                    textBox75.Text = TimeF_d1;//
                    textBox45.Text = TimeF_i1;//
                }
                else
                {
                    textBox54.Text = Volt_d1;//
                    textBox53.Text = TimeV_d1;
                    textBox52.Text = Volt_i1;//
                    textBox51.Text = TimeV_i1;
                    textBox50.Text = Volt_d2;//
                    textBox49.Text = TimeV_d2;
                    textBox48.Text = Volt_i2;//
                    textBox47.Text = TimeV_i2;
                    textBox80.Text = Freq_d1;
                    textBox78.Text = Freq_i1;//
                    textBox76.Text = Freq_d2;//
                    textBox46.Text = Freq_i2;//
                    textBox79.Text = TimeF_d1;
                    textBox77.Text = TimeF_i1;//
                    textBox75.Text = TimeF_d2;//
                    textBox45.Text = TimeF_i2;//
                }
                textBox44.Text = RestartVmin;//
                textBox43.Text = RestartVmax;//
                textBox42.Text = RestartFmin;
                textBox41.Text = RestartFmax;
                textBox56.Text = PactiveRate;
                textBox55.Text = PactiveValue;//
                textBox71.Text = QInP;//
                textBox67.Text = QOutP;//
                textBox72.Text = V1S;//
                textBox68.Text = V2S;//
                textBox70.Text = V1L;//
                textBox69.Text = V2L;//
                textBox66.Text = LIGridV;
                textBox65.Text = LOGridV;
                textBox63.Text = PFLineP1_LP;//P1位置
                textBox64.Text = PFLineP1_PF;//P1加减载
                textBox61.Text = PFLineP2_LP;//P2位置
                textBox62.Text = PFLineP2_PF;//P2加减载
                textBox57.Text = PFLineP3_LP;//P3位置
                textBox58.Text = PFLineP3_PF;//P3加减载
                textBox59.Text = PFLineP4_LP;//P4位置
                textBox60.Text = PFLineP4_PF;//P4加减载
                // Each enable flag maps the exact string "0" to index 0; any other value,
                // including null or an empty string, selects index 1.
                if (SpiEnable == "0")
                { comboBox13.SelectedIndex = 0; }
                else
                { comboBox13.SelectedIndex = 1; }//
                if (FacDerateEnable == "0")
                { comboBox15.SelectedIndex = 0; }
                else
                { comboBox15.SelectedIndex = 1; }//FacDerateEnable
                if (LvfrtEnable == "0")
                { comboBox16.SelectedIndex = 0; }
                else
                { comboBox16.SelectedIndex = 1; }
                textBox108.Text = FacPoint;//FacPoint
                textBox104.Text = FacRate;//FacRate
                // label38 reports success every time this method runs; it is not tied to any reply
                // check.
                label38.Text = "success!";
            }
        }

        #region //read param

        /// <summary>
        /// Reads four pages of 45 holding registers, starting at 0, 45, 90 and 180, then closes the
        /// port if it is still open and leaves the while(true) loop after one pass.
        /// </summary>
        private void getUlData()
        {
            // Fixed wait between each request and reading its reply. sRecvDataText only takes
            // bytes already buffered, so a device that answers later than 500 ms leaves that page
            // unparsed.
            int txSleeper = 500;
            if (serialPort1.IsOpen)
            {
                while (true)
                {
                    // Function 0x03 request for 45 registers starting at register 0. Each page
                    // below repeats the same send, wait, receive and check steps with its own
                    // start address.
                    modbusSend(adds, 0x03, 0, 45);//获取一页数据
                    System.Threading.Thread.Sleep(txSleeper);
                    string flag1 = sRecvDataText();
                    // A full reply is 95 bytes, shown as 190 hex characters: address, function
                    // code, byte count, 90 data bytes for 45 registers, and 2 CRC bytes. Any other
                    // length, including null when nothing arrived, skips this page without a retry
                    // and moves on to the next.
                    if (flag1 != null && flag1.Length == 190)
                    {
                        // The CRC is computed over the first 93 bytes and compared, ignoring case,
                        // with the last two bytes in the order crcHL returns them, high byte
                        // first.
                        string s_CRC = flag1.Substring(0, 186);//需要计算CRC校验
                        byte[] data = CRCHelper.strToHexByte(s_CRC);
                        string[] hL = crcHL(data);
                        string SSCRC = flag1.Substring(186, 4);//CRC检验
                        if (flag1 != null && SSCRC.Trim().ToUpper() == (hL[0] + hL[1]).Trim().ToUpper())
                        {
                            // Characters 2–3 are the function code; 83, 84 and 86 are the Modbus
                            // exception replies for functions 03, 04 and 06, which have the high
                            // bit set.
                            string data_type1 = flag1.Substring(2, 2);
                            if (data_type1 != "86" && data_type1 != "83" && data_type1 != "84")
                            {
                                // Dropping six characters removes the address, function code and
                                // byte count, so a holds 180 data characters plus the 4 CRC
                                // characters. getInt16Data(i) then reads register i of this page
                                // at character 4*i, so a must be set before each group of
                                // getInt16Data calls.
                                a = flag1.Remove(0, 6);//解析出数据内容
                                // Characters 92–111 are registers 23 to 27 of the page. Each byte
                                // becomes one character through Chr, giving the 10-character sSn.
                                string sns1 = a.Substring(92, 2);
                                string sns2 = a.Substring(94, 2);
                                string sn1 = Chr(Convert.ToInt32(sns1, 16)) + Chr(Convert.ToInt32(sns2, 16));
                                string sns3 = a.Substring(96, 2);
                                string sns4 = a.Substring(98, 2);
                                string sn2 = Chr(Convert.ToInt32(sns3, 16)) + Chr(Convert.ToInt32(sns4, 16));
                                string sns5 = a.Substring(100, 2);
                                string sns6 = a.Substring(102, 2);
                                string sn3 = Chr(Convert.ToInt32(sns5, 16)) + Chr(Convert.ToInt32(sns6, 16));
                                string sns7 = a.Substring(104, 2);
                                string sns8 = a.Substring(106, 2);
                                string sn4 = Chr(Convert.ToInt32(sns7, 16)) + Chr(Convert.ToInt32(sns8, 16));
                                string sns9 = a.Substring(108, 2);
                                string sns10 = a.Substring(110, 2);
                                string sn5 = Chr(Convert.ToInt32(sns9, 16)) + Chr(Convert.ToInt32(sns10, 16));
                                sSn = sn1 + sn2 + sn3 + sn4 + sn5;
                                // getSn1 sends its own requests and can block for up to seven 500
                                // ms tries. It keeps its reply in a local variable, so a still
                                // holds page 1 for the reads below.
                                sSn30 = getSn1();
                                // Offsets are register indexes within this page, so 0x05 is
                                // register 5 and 0x23 is register 35.
                                int PFMode_now = getInt16Data(0x05);
                                int PFLineP1_LP_now = getInt16Data(0x13);
                                int PFLineP1_PF_now = getInt16Data(0x14);
                                int PFLineP2_LP_now = getInt16Data(0x23);
                                int PFLineP2_PF_now = getInt16Data(0x24);
                                int PFLineP3_LP_now = getInt16Data(0x15);
                                int PFLineP3_PF_now = getInt16Data(0x16);
                                int PFLineP4_LP_now = getInt16Data(0x25);
                                int PFLineP4_PF_now = getInt16Data(0x26);
                                // Raw values are signed 16-bit. setPF05 is offset by 10000 and
                                // scaled by 1/10000, so 19000 gives 0.9 and 10000 gives 0.0. The
                                // voltages are in tenths, so 2305 gives 230.5.
                                setPF05 = ((Convert.ToDouble(PFMode_now) - 10000) / 10000).ToString("#0.0");
                                Volt_d1 = (Convert.ToDouble(PFLineP1_LP_now) / 10).ToString("#0.0");
                                Volt_i1 = (Convert.ToDouble(PFLineP1_PF_now) / 10).ToString("#0.0");
                                Volt_d2 = (Convert.ToDouble(PFLineP2_LP_now) / 10).ToString("#0.0");
                                Volt_i2 = (Convert.ToDouble(PFLineP2_PF_now) / 10).ToString("#0.0");
                                // Frequencies are in hundredths, so 5000 gives "50.00 ". The
                                // format string ends in a space, so the text keeps a trailing
                                // space.
                                Freq_d1 = (Convert.ToDouble(PFLineP3_LP_now) / 100).ToString("#0.00 ");
                                Freq_i1 = (Convert.ToDouble(PFLineP3_PF_now) / 100).ToString("#0.00 ");
                                Freq_d2 = (Convert.ToDouble(PFLineP4_LP_now) / 100).ToString("#0.00 ");
                                Freq_i2 = (Convert.ToDouble(PFLineP4_PF_now) / 100).ToString("#0.00 ");

                                //refresh
                                showUlThreading();
                            }
                        }
                    }
                    // Page 2 starts at register 45, so offset 0x06 here is register 51 and 0x25 is
                    // register 82.
                    modbusSend(adds, 0x03, 45, 45);//获取二页数据
                    System.Threading.Thread.Sleep(txSleeper);
                    flag1 = ""; flag1 = sRecvDataText();
                    if (flag1 != null && flag1.Length == 190)
                    {
                        string s_CRC = flag1.Substring(0, 186);//需要计算CRC校验
                        byte[] hi = CRCHelper.strToHexByte(s_CRC);
                        string[] hL = crcHL(hi);
                        string SSCRC = flag1.Substring(186, 4);//CRC检验
                        if (flag1 != null && SSCRC.Trim().ToUpper() == (hL[0] + hL[1]).Trim().ToUpper())
                        {
                            string data_type1 = flag1.Substring(2, 2);
                            if (data_type1 != "86" && data_type1 != "83" && data_type1 != "84")
                            {
                                a = flag1.Remove(0, 6);//解析出数据内容
                                int TimeV_d1_now = getInt16Data(0x06);//
                                int TimeV_i1_now = getInt16Data(0x07);//
                                int TimeV_d2_now = getInt16Data(0x08);//
                                int TimeV_i2_now = getInt16Data(0x09);//
                                int TimeF_d1_now = getInt16Data(0x0a);//
                                int TimeF_i1_now = getInt16Data(0x0b);//
                                int TimeF_d2_now = getInt16Data(0x0c);//
                                int TimeF_i2_now = getInt16Data(0x0d);//
                                int Nsrr_now = getInt16Data(0x25);//
                                // Time values are whole numbers passed through unscaled; ToString
                                // with no format gives e.g. "30" for 30.
                                TimeV_d1 = (Convert.ToDouble(TimeV_d1_now) / 1).ToString();//
                                TimeV_i1 = (Convert.ToDouble(TimeV_i1_now) / 1).ToString();//
                                TimeV_d2 = (Convert.ToDouble(TimeV_d2_now) / 1).ToString();//
                                TimeV_i2 = (Convert.ToDouble(TimeV_i2_now) / 1).ToString();//
                                TimeF_d1 = (Convert.ToDouble(TimeF_d1_now) / 1).ToString();//
                                TimeF_i1 = (Convert.ToDouble(TimeF_i1_now) / 1).ToString();//
                                TimeF_d2 = (Convert.ToDouble(TimeF_d2_now) / 1).ToString();//
                                TimeF_i2 = (Convert.ToDouble(TimeF_i2_now) / 1).ToString();//
                                // Nsrr is in tenths, so 15 gives 1.5.
                                Nsrr = (Convert.ToDouble(Nsrr_now) / 10).ToString("#0.0");//
                                showUlThreading();
                            }
                        }
                    }
                    // Page 3 starts at register 90, so 0x0a here is register 100 and 0x2a is
                    // register 132.
                    modbusSend(adds, 0x03, 90, 45);//获取三页数据
                    System.Threading.Thread.Sleep(txSleeper);
                    flag1 = ""; flag1 = sRecvDataText();
                    if (flag1 != null && flag1.Length == 190)
                    {
                        string s_CRC = flag1.Substring(0, 186);//需要计算CRC校验
                        byte[] te = CRCHelper.strToHexByte(s_CRC);
                        string[] hL = crcHL(te);
                        string SSCRC = flag1.Substring(186, 4);//CRC检验
                        if (flag1 != null && SSCRC.Trim().ToUpper() == (hL[0] + hL[1]).Trim().ToUpper())
                        {
                            string data_type1 = flag1.Substring(2, 2);
                            if (data_type1 != "86" && data_type1 != "83" && data_type1 != "84")
                            {
                                a = flag1.Remove(0, 6);//解析出数据内容
                                int FLrate_now = getInt16Data(0x0a);
                                int QInP_now = getInt16Data(0x17);
                                int QOutP_now = getInt16Data(0x1c);
                                // QvV3 is read from 0x13 and QvV2 from 0x14, so the order of the
                                // reads is not the order of the names.
                                int QvV1_now = getInt16Data(0x12);
                                int QvV3_now = getInt16Data(0x13);
                                int QvV2_now = getInt16Data(0x14);
                                int QvV4_now = getInt16Data(0x15);
                                int Ssrr_now = getInt16Data(0x29);
                                int wLoadDerateStartVolt_now = getInt16Data(0x2a);
                                // QInP and QOutP are divided by 10 and then shown as whole numbers
                                // by the "#0" format, so 957 becomes 95.7 and is shown as 96.
                                QInP = (Convert.ToDouble(QInP_now) / 10).ToString("#0");//
                                QOutP = (Convert.ToDouble(QOutP_now) / 10).ToString("#0");//
                                QvV1 = (Convert.ToDouble(QvV1_now) / 10).ToString("#0.0");//
                                QvV2 = (Convert.ToDouble(QvV2_now) / 10).ToString("#0.0");//
                                QvV3 = (Convert.ToDouble(QvV3_now) / 10).ToString("#0.0");//
                                QvV4 = (Convert.ToDouble(QvV4_now) / 10).ToString("#0.0");//
                                Ssrr = (Convert.ToDouble(Ssrr_now) / 10).ToString("#0.0");//
                                wLoadDerateStartVolt = (Convert.ToDouble(wLoadDerateStartVolt_now) / 10).ToString("#0.0");//
                                FLrate = (Convert.ToDouble(FLrate_now) / 1).ToString("#0");//
                                showUlThreading();
                            }
                        }
                    }
                    // Page 4 starts at register 180, so registers 135–179 are not read; offsets
                    // 0x06 to 0x09 are registers 186 to 189.
                    modbusSend(adds, 0x03, 180, 45);//获取四页数据
                    System.Threading.Thread.Sleep(txSleeper);
                    flag1 = ""; flag1 = sRecvDataText();
                    if (flag1 != null && flag1.Length == 190)
                    {
                        string s_CRC = flag1.Substring(0, 186);//需要计算CRC校验
                        byte[] buf = CRCHelper.strToHexByte(s_CRC);
                        string[] hL = crcHL(buf);
                        string SSCRC = flag1.Substring(186, 4);//CRC检验
                        if (flag1 != null && SSCRC.Trim().ToUpper() == (hL[0] + hL[1]).Trim().ToUpper())
                        {
                            string data_type1 = flag1.Substring(2, 2);
                            if (data_type1 != "86" && data_type1 != "83" && data_type1 != "84")
                            {
                                a = flag1.Remove(0, 6);//解析出数据内容
                                int Volt_d3_now = getInt16Data(0x06);//
                                int Volt_i3_now = getInt16Data(0x07);//
                                int TimeV_d3_now = getInt16Data(0x08);//
                                int TimeV_i3_now = getInt16Data(0x09);//
                                // These four values are copied without scaling.
                                Volt_d3 = (Convert.ToDouble(Volt_d3_now) / 1).ToString();//
                                Volt_i3 = (Convert.ToDouble(Volt_i3_now) / 1).ToString();//
                                TimeV_d3 = (Convert.ToDouble(TimeV_d3_now) / 1).ToString();//
                                TimeV_i3 = (Convert.ToDouble(TimeV_i3_now) / 1).ToString();//
                                showUlThreading();
                            }
                        }
                    }
                    // The port is closed after the four pages whether or not any page passed its
                    // checks.
                    if (serialPort1.IsOpen)
                    {
                        serialPort1.Close();
                    }
                    // The loop ends here after one pass, whether or not the port was still open.
                    break;
                }
            }
        }
        #region showUl
        /// <summary>
        /// Fills the second parameter panel the same way showCeiThreading fills the first.
        /// getUlData calls it after each valid page, so fields from pages not yet read still show
        /// their earlier values.
        /// </summary>
        public void showUlThreading()
        {
            if (this.label9.InvokeRequired)
            {
                setText st = new setText(showUlThreading);
                this.Invoke(st);
            }
            else
            {
                if (sSn30 != "" && sSn30 != null)
                {
                    sSn = sSn30;
                }
                textBox82.Text = sSn;//
                textBox81.Text = adds + "/" + portName;//adds
                // The mapping differs from showCeiThreading: here "0", "4" and "5" all check
                // checkBox2, and "6" checks checkBox6.
                switch (PFModel)
                {
                    case "0":
                        checkBoxChecked();
                        this.checkBox2.Checked = true;
                        break;
                    case "1":
                        checkBoxChecked();
                        this.checkBox3.Checked = true;
                        break;
                    case "2":
                        checkBoxChecked();
                        this.checkBox4.Checked = true;
                        break;
                    case "3":
                        checkBoxChecked();
                        this.checkBox5.Checked = true;
                        break;
                    case "4":
                        checkBoxChecked();
                        this.checkBox2.Checked = true;
                        break;
                    case "5":
                        checkBoxChecked();
                        this.checkBox2.Checked = true;
                        break;
                    case "6":
                        checkBoxChecked();
                        this.checkBox6.Checked = true;
                        break;
                    default:
                        checkBoxChecked();
                        break;
                }
                textBox99.Text = Volt_d1;//
                textBox91.Text = Volt_i1;//
                textBox101.Text = Volt_d2;//
                textBox97.Text = Volt_i2;//
                textBox103.Text = Volt_d3;//
                textBox107.Text = Volt_i3;//
                textBox98.Text = TimeV_d1;
                textBox90.Text = TimeV_i1;
                textBox100.Text = TimeV_d2;
                textBox96.Text = TimeV_i2;
                textBox102.Text = TimeV_d3;
                textBox106.Text = TimeV_i3;
                textBox87.Text = Freq_d1;
                textBox85.Text = Freq_i1;
                textBox89.Text = Freq_d2;
                textBox125.Text = Freq_i2;
                textBox86.Text = TimeF_d1;
                textBox84.Text = TimeF_i1;
                textBox88.Text = TimeF_d2;
                textBox124.Text = TimeF_i2;
                textBox128.Text = Ssrr;
                textBox127.Text = Nsrr;
                textBox93.Text = wLoadDerateStartVolt;
                textBox95.Text = FLrate;
                textBox120.Text = QvV1;
                textBox121.Text = QvV2;
                textBox119.Text = QvV3;
                textBox117.Text = QvV4;
                textBox122.Text = setPF05;//
                // label96 reports success after every call, including the refresh after page 1,
                // before the later pages have been read.
                label96.Text = "success!";
            }
        }
        #endregion

        /// <summary>
        /// Read path: the port is set up and opened on the UI thread, then getUlData runs on a new
        /// thread so its 500 ms waits do not block the form. The workThread reference is replaced
        /// each time. If opening fails, getUlData finds the port closed and returns without
        /// sending.
        /// </summary>
        private void button13_Click(object sender, EventArgs e)//100-1,87-5
        {
            ResetToDefaultSettings();
            OpenSelectedPort();
            System.Threading.ThreadStart start2 = new System.Threading.ThreadStart(getUlData);//
            workThread = new System.Threading.Thread(start2);
            workThread.Start();//
        }

        private void tb_maxOPP_TextChanged_1(object sender, EventArgs e)
        {

        }

        private void comboBox30_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Shows the dynamic export limitation panel only when tor.OexpL_EN is exactly "Enable";
        /// any other value, including a different letter case, hides it.
        /// </summary>
        private void Mode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tor.OexpL_EN == "Enable")
            {
                pl_DynamicExportLimitation.Visible = true;
            }
            else pl_DynamicExportLimitation.Visible = false;
        }
        #endregion
        //============================
        #region //read ssn(for p500)
        private string getSn1()
        {
            // Stays empty if every try fails, and the method then returns an empty string, which
            // the show methods treat as no serial and so keep sSn.
            string sSn1 = "";//软件版本号
            // Up to seven tries (li 0 to 6), each requesting 15 registers from 209 and waiting 500
            // ms. The loop stops at the first usable reply.
            for (int li = 0; li <= 6; li++)
            {
                modbusSend(adds, 0x03, 209, 15);//获取软件版本号低16位
                System.Threading.Thread.Sleep(500);
                string flag1 = sRecvDataText();
                if (flag1 != null)
                {
                    // A usable reply has at least 66 hex characters, which is three header bytes
                    // plus 30 data bytes. It must also differ from one fixed 0x83 exception reply
                    // built from the slave address in two-digit hex; both sides are upper-cased
                    // before comparing.
                    if (flag1.Length >= 66 && flag1.ToUpper() != (Convert.ToInt32(adds).ToString("x2") + "830180f0").ToUpper())
                    {
                        // There is no CRC check here. A reply shorter than 66 characters is
                        // skipped and the request is tried again.
                        string aa1 = flag1.Remove(0, 6);//解析出数据内容
                        // Each register's two bytes become two characters, high byte first, so 60
                        // hex digits give 30 characters.
                        string sns1 = aa1.Substring(0, 2); string sns2 = aa1.Substring(2, 2);
                        string sn1 = Chr(Convert.ToInt32(sns1, 16)) + Chr(Convert.ToInt32(sns2, 16));
                        string sns3 = aa1.Substring(4, 2); string sns4 = aa1.Substring(6, 2);
                        string sn2 = Chr(Convert.ToInt32(sns3, 16)) + Chr(Convert.ToInt32(sns4, 16));
                        string sns5 = aa1.Substring(8, 2); string sns6 = aa1.Substring(10, 2);
                        string sn3 = Chr(Convert.ToInt32(sns5, 16)) + Chr(Convert.ToInt32(sns6, 16));
                        string sns7 = aa1.Substring(12, 2); string sns8 = aa1.Substring(14, 2);
                        string sn4 = Chr(Convert.ToInt32(sns7, 16)) + Chr(Convert.ToInt32(sns8, 16));
                        string sns9 = aa1.Substring(16, 2); string sns10 = aa1.Substring(18, 2);
                        string sn5 = Chr(Convert.ToInt32(sns9, 16)) + Chr(Convert.ToInt32(sns10, 16));
                        string sns11 = aa1.Substring(20, 2); string sns12 = aa1.Substring(22, 2);
                        string sn6 = Chr(Convert.ToInt32(sns11, 16)) + Chr(Convert.ToInt32(sns12, 16));
                        string sns13 = aa1.Substring(24, 2); string sns14 = aa1.Substring(26, 2);
                        string sn7 = Chr(Convert.ToInt32(sns13, 16)) + Chr(Convert.ToInt32(sns14, 16));
                        string sns15 = aa1.Substring(28, 2); string sns16 = aa1.Substring(30, 2);
                        string sn8 = Chr(Convert.ToInt32(sns15, 16)) + Chr(Convert.ToInt32(sns16, 16));
                        string sns17 = aa1.Substring(32, 2); string sns18 = aa1.Substring(34, 2);
                        string sn9 = Chr(Convert.ToInt32(sns17, 16)) + Chr(Convert.ToInt32(sns18, 16));
                        string sns19 = aa1.Substring(36, 2); string sns20 = aa1.Substring(38, 2);
                        string sn10 = Chr(Convert.ToInt32(sns19, 16)) + Chr(Convert.ToInt32(sns20, 16));
                        string sns21 = aa1.Substring(40, 2); string sns22 = aa1.Substring(42, 2);
                        string sn11 = Chr(Convert.ToInt32(sns21, 16)) + Chr(Convert.ToInt32(sns22, 16));
                        string sns23 = aa1.Substring(44, 2); string sns24 = aa1.Substring(46, 2);
                        string sn12 = Chr(Convert.ToInt32(sns23, 16)) + Chr(Convert.ToInt32(sns24, 16));
                        string sns25 = aa1.Substring(48, 2); string sns26 = aa1.Substring(50, 2);
                        string sn13 = Chr(Convert.ToInt32(sns25, 16)) + Chr(Convert.ToInt32(sns26, 16));
                        string sns27 = aa1.Substring(52, 2); string sns28 = aa1.Substring(54, 2);
                        string sn14 = Chr(Convert.ToInt32(sns27, 16)) + Chr(Convert.ToInt32(sns28, 16));
                        string sns29 = aa1.Substring(56, 2); string sns30 = aa1.Substring(58, 2);
                        string sn15 = Chr(Convert.ToInt32(sns29, 16)) + Chr(Convert.ToInt32(sns30, 16));
                        sSn1 = sn1 + sn2 + sn3 + sn4 + sn5 + sn6 + sn7 + sn8 + sn9 + sn10 + sn11 + sn12 + sn13 + sn14 + sn15;
                        break;
                    }
                }
            }
            // Zero bytes decode to "\0" and are removed, so zero padding shortens the result; 20
            // text bytes followed by 10 zero bytes give 20 characters.
            return sSn1.Replace("\0", "");

        }


        /// <summary>
        /// Writes each changed value as one register, in a fixed order; each field is paired with
        /// the register address and the scale used on the wire. When done it closes the port.
        /// sSetVdeResult is cleared first so that "send no data" is shown
        /// when nothing is written.
        /// </summary>
        private void setVdeData()
        {
            sSetVdeResult = "";
            if (serialPort1.IsOpen)
            {
                // Each call writes the _now value when it differs from the stored one, scaled by
                // the last argument. For example, Volt_d1_now "230.5" with ratio 10 is sent as
                // 2305 to register 0x13. The calls run in sequence, and each changed value adds a
                // 150 ms wait.
                setSingleData(Volt_d1, Volt_d1_now, 0x13, 10);
                setSingleData(Volt_i1, Volt_i1_now, 0x14, 10);
                setSingleData(Freq_d1, Freq_d1_now, 0x15, 100);
                setSingleData(Freq_i1, Freq_i1_now, 0x16, 100);
                setSingleData(Volt_i2, Volt_i2_now, 0x24, 10);
                setSingleData(RestartVmin, RestartVmin_now, 0x27, 10);
                setSingleData(RestartVmax, RestartVmax_now, 0x28, 10);
                setSingleData(RestartFmin, RestartFmin_now, 0x29, 100);
                setSingleData(RestartFmax, RestartFmax_now, 0x2a, 100);
                setSingleData(PactiveRate, PactiveRate_now, 0x03, 1);
                setSingleData(TimeV_d1, TimeV_d1_now, 0x33, 1);
                setSingleData(TimeV_i1, TimeV_i1_now, 0x34, 1);
                setSingleData(TimeV_i2, TimeV_i2_now, 0x36, 1);
                setSingleData(TimeF_d1, TimeF_d1_now, 0x37, 1);
                setSingleData(TimeF_i1, TimeF_i1_now, 0x38, 1);
                setSingleData(QInP, QInP_now, 0x71, 1);
                setSingleData(QOutP, QOutP_now, 0x76, 1);
                setSingleData(V1S, V1S_now, 0x6c, 10);
                setSingleData(V2S, V2S_now, 0x6d, 10);
                setSingleData(V1L, V1L_now, 0x6e, 10);
                setSingleData(V2L, V2L_now, 0x6f, 10);
                setSingleData(LIGridV, LIGridV_now, 0x72, 10);
                setSingleData(LOGridV, LOGridV_now, 0x73, 10);
                setSingleData(PFLineP1_LP, PFLineP1_LP_now, 0x5a, 1);
                setSingleData(PFLineP1_PF, PFLineP1_PF_now, 0x5b, 1);
                setSingleData(PFLineP2_LP, PFLineP2_LP_now, 0x5c, 1);
                setSingleData(PFLineP2_PF, PFLineP2_PF_now, 0x5d, 1);
                setSingleData(PFLineP3_LP, PFLineP3_LP_now, 0x5e, 1);
                setSingleData(PFLineP3_PF, PFLineP3_PF_now, 0x5f, 1);
                setSingleData(PFLineP4_LP, PFLineP4_LP_now, 0x60, 1);
                setSingleData(PFLineP4_PF, PFLineP4_PF_now, 0x61, 1);
                setSingleData(PFModel, PFModel_now, 0x63, 1);//PF-V
                // The port is closed even if some writes failed; only the last write's message
                // remains in sSetVdeResult.
                serialPort1.Close();
            }
        }

        /// <summary>
        /// a0 is the stored value and a1 the new one. Nothing is sent when the two strings are
        /// equal, so "230" and "230.0" count as different and cause a write.
        /// </summary>
        private void setSingleData(string a0, string a1, short addr, double ratio)
        {
            if (a1 != a0)
            {
               
                modbusSend(adds, 0x06, addr, (short)(Convert.ToDouble(a1) * ratio));
                System.Threading.Thread.Sleep(150);//
                            string flag1 = ""; flag1 = sRecvDataText();
                            // A write reply echoes the 8-byte request, i.e. 16 hex characters:
                            // address, function code, register, value and CRC.
                            if (flag1 != null && flag1.Length == 16)
                            {
                                string s_CRC = flag1.Substring(0, 12);//需要计算CRC校验
                                byte[] data = CRCHelper.strToHexByte(s_CRC);
                                string[] hL = crcHL(data);
                                string SSCRC = flag1.Substring(12, 4);//CRC检验
                                if (flag1 != null && SSCRC.Trim().ToUpper() == (hL[0] + hL[1]).Trim().ToUpper())
                                {
                                    string data_type1 = flag1.Substring(2, 2);
                                    if (data_type1 != "86" && data_type1 != "83" && data_type1 != "84")
                                    {
                                        sSetVdeResult = "set addr:" + addr.ToString() + "value:" + a1 + " success";
                                    }
                                }
                            }

                            // A reply that fails the length, CRC or exception checks leaves some
                            // other text in sSetVdeResult. This comparison turns that into the
                            // failed message for this register and value.
                            if (sSetVdeResult != "set addr:" + addr.ToString() + "value:" + a1 + " success")
                            {
                                sSetVdeResult = "set addr:" + addr.ToString() + "value:" + a1 + " failed";
                            }
                        
            }
            // These four refresh calls run after every setSingleData call, even when nothing was
            // sent because the value was unchanged.
            setCeiThreading();//
            setVdeThreading();
            setUlThreading();
            setspaCeiThreading();
        }

        #region showv
        /// <summary>
        /// Shows the latest write message, or "send no data" while sSetVdeResult is still the empty
        /// string that setVdeData set at its start.
        /// </summary>
        public void setVdeThreading()
        {
            if (this.label9.InvokeRequired)
            {
                setText st = new setText(setVdeThreading);
                this.Invoke(st);
            }
            else
            {
                if (sSetVdeResult != "")
                {
                    this.label81.Text = sSetVdeResult;
                }
                else
                {
                    this.label81.Text = "send no data";
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns register i of the page held in a as a signed 16-bit value. It reads four hex
        /// characters from 4*i, high byte first; "FFFE" gives 65534, which becomes -2. It returns 0
        /// when a has no more than 4*i+4 characters.
        /// </summary>
        private int getInt16Data(byte i)//data값
        {
            int a11;
            if (a.Length > (4 * i + 4))
            {
                string a_ = a.Substring(4 * i, 2); string b_ = a.Substring(4 * i + 2, 2);
                int a_10 = System.Convert.ToInt32(a_, 16); int b_10 = System.Convert.ToInt32(b_, 16);
                a11 = a_10 * 256 + b_10;
                if (a11 >= 32768) { a11 = a11 - 65536; }
            }
            else
            {
                a11 = 0;
            }
            return a11;
        }
        /// <summary>
        /// Combines two consecutive registers from a: the first is multiplied by 65536 and the
        /// second is added, so 0001 followed by 0002 gives 65538. It returns 0 when the length test
        /// fails.
        /// </summary>
        private int getInt32Data(byte i)//data값
        {
            int a11;
            if (a.Length > (4 * i + 4))
            {
                string a_ = a.Substring(4 * i, 2); string b_ = a.Substring(4 * i + 2, 2);
                int a_10 = System.Convert.ToInt32(a_, 16); int b_10 = System.Convert.ToInt32(b_, 16);
                int a11_ = a_10 * 256 + b_10;//低16bit
                string c = a.Substring(4 * i + 4, 2); string d = a.Substring(4 * i + 6, 2);
                int c10 = System.Convert.ToInt32(c, 16); int d10 = System.Convert.ToInt32(d, 16);
                int cd = c10 * 256 + d10;//高16bit
                a11 = a11_ * 65536 + cd;
            }
            else
            {
                a11 = 0;
            }
            return a11;
        }

        /// <summary>
        /// Builds an 8-byte Modbus RTU request: slave id, function code, then addr and len as
        /// big-endian 16-bit values, then two CRC bytes from crcHL over the first six. For function
        /// 0x06, len carries the value to write.
        /// </summary>
        public void modbusSend(string id, byte code, short addr, short len)
        {
            byte[] bytesss = new byte[8];
            byte[] by1Crc = new byte[6];
            // The id string is parsed as decimal and cast to a byte.
            bytesss[0] = (byte)Convert.ToInt32(id);
            bytesss[1] = code;
            bytesss[2] = (byte)(addr >> 8);
            bytesss[3] = (byte)(addr & 0xFF);
            bytesss[4] = (byte)(len >> 8);
            bytesss[5] = (byte)(len & 0xFF);
            Array.Copy(bytesss, 0, by1Crc, 0, 6);
            string[] hL = crcHL(by1Crc);
            bytesss[6] = (byte)Convert.ToInt32(hL[0], 16);
            bytesss[7] = (byte)Convert.ToInt32(hL[1], 16);
            // Nothing is sent when the port is closed, but the frame is still handed to AddData
            // below.
            if (serialPort1.IsOpen)
            {
                serialPort1.Write(bytesss, 0, bytesss.Length);
            }

            // Read and write requests are passed to AddData with tag "S" on a Task.Factory task
            // only when HelpAction.OnAfterAddData has a handler; the send does not wait for that
            // task.
            if (code == 0x06 || code == 0x03)
            {
                if (HelpAction.OnAfterAddData != null && bytesss.Length != 0)
                    Task.Factory.StartNew(() => AddData("S", bytesss, 0, bytesss[1].ToString()));
            }
        }

        /// <summary>
        /// Returns the bytes already buffered as uppercase hex with no separators, so bytes 01 03
        /// give "0103". It does not wait, which is why every caller sleeps first. An empty buffer
        /// returns null because strDatass is never assigned; a closed port or any exception also
        /// returns null.
        /// </summary>
        private string sRecvDataText()
        {
            try
            {
                if (serialPort1.IsOpen)
                {
                    byte[] bytesss = new byte[serialPort1.BytesToRead];
                    if (bytesss.Length != 0) serialPort1.Read(bytesss, 0, bytesss.Length); // Mono's Read(…, 0) waits for a byte
                    string strDatass = null;
                    for (int i = 0; i < bytesss.Length; i++)
                        strDatass += bytesss[i].ToString("X2");

                    // The received bytes, even an empty array, are passed to AdddataR before
                    // returning.
                    AdddataR(bytesss);
                    return strDatass;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Runs CRCHelper.RsCrc on data and returns the high and low bytes as two-digit lowercase
        /// hex strings, high first. A byte under 0x10 gets a leading 0, so 0x0A gives "0a"; callers
        /// upper-case both sides before comparing.
        /// </summary>
        private string[] crcHL(byte[] data)
        {
            //需要校验CRC方法的byte
            string[] s_crcData = new string[2];
            byte CRCL;
            byte CRCH;
            int lensss = 1;
            CRCHelper.RsCrc(data, (ushort)(lensss), out CRCH, out CRCL);
            s_crcData[0] = Convert.ToString(CRCH, 16).Length == 2 ? Convert.ToString(CRCH, 16) : "0" + Convert.ToString(CRCH, 16);//
            s_crcData[1] = Convert.ToString(CRCL, 16).Length == 2 ? Convert.ToString(CRCL, 16) : "0" + Convert.ToString(CRCL, 16);
            return s_crcData;
        }

        /// <summary>
        /// Turns one byte value into a one-character string through ASCIIEncoding, which yields "?"
        /// for values above 127; values outside 0–255 throw. Callers here pass two hex digits,
        /// which are always within range.
        /// </summary>
        public static string Chr(int asciiCode)
        {
            if (asciiCode >= 0 && asciiCode <= 255)
            {
                System.Text.ASCIIEncoding asciiEncoding = new System.Text.ASCIIEncoding();
                byte[] byteArray = new byte[] { (byte)asciiCode };
                string strCharacter = asciiEncoding.GetString(byteArray);
                return (strCharacter);
            }
            else
            {
                throw new Exception("ASCII Code is not valid.");
            }
        }

        /// <summary>
        /// Sets 8 data bits, no parity and one stop bit, with the rate parsed from baudRate. A
        /// non-numeric baudRate makes Convert.ToInt32 throw here, before OpenSelectedPort runs.
        /// </summary>
        private void ResetToDefaultSettings()//serialPort1的初始化
        {
            serialPort1.Parity = System.IO.Ports.Parity.None;
            serialPort1.BaudRate = Convert.ToInt32(baudRate);
            serialPort1.DataBits = 8;
            serialPort1.StopBits = System.IO.Ports.StopBits.One;
        }

        /// <summary>
        /// Closes the port first because SerialPort does not allow PortName to change while the
        /// port is open, then opens portName. On any failure it shows a message and re-enables
        /// btn_TORR; on success btn_TORR follows the page's Enabled state.
        /// </summary>
        private void OpenSelectedPort()//serialPort1的開闗
        {
            try
            {
                if (serialPort1.IsOpen)
                {
                    serialPort1.Close();
                }
                serialPort1.PortName = portName;
                if (!serialPort1.IsOpen)
                {
                    serialPort1.Open();
                }
                btn_TORR.Enabled = this.Enabled;//
            }
            catch
            {
                ShineBus.Common.ShinebusHelpWin.ShowMessage("Connect UnSuccessful!", ShineBus.Common.ShinebusHelpWin.MajorForm);
                btn_TORR.Enabled = true;//
            }

        }
        /// <summary>
        /// Write path: configures and opens the port, calls textBoxNowVde on the UI thread, then
        /// starts setVdeData on a new thread. That thread sends only the values that differ and
        /// then closes the port.
        /// </summary>
        private void button11_Click(object sender, EventArgs e)
        {
            ResetToDefaultSettings();
            OpenSelectedPort();
            textBoxNowVde();
            System.Threading.ThreadStart start2 = new System.Threading.ThreadStart(setVdeData);
            workThread = new System.Threading.Thread(start2);
            workThread.Start();//

        }
        #endregion
        #endregion
    }
}
