/*
 * Builds the parameter page for the selected grid standard and, for the VDE layout, reads the
 * inverter's protection and power settings over the serial port, shows them, and saves them as a
 * text report. InnitialUI picks one panel from the standerd string and fills its option lists.
 * OnChangeConfig reruns it when the device changes and updates serialPort1's name and baud rate.
 * button8_Click opens the port and starts getVdeData on a worker thread, which sends three Modbus
 * read requests. For each reply it checks length, CRC and function code, scales the raw register
 * words into shared string fields, and calls showVdeThreading to copy them into the text boxes on
 * the UI thread. After the three reads, StreamWriterVDE writes the same fields to a dated file.
 * AddData and AdddataR turn raw frames into log rows for the OnAfterAddData subscriber.
 */
using Renrano.Component;
using Renrano.Component.Cls;
using Renrano.Core;
using Renrano.Core.Interface;
using Renrano.DuiHelpers;
using Renrano.SQLite;
using Renrano.Shinebus;
using Renrano.Shinebus.Helper;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using Sunny.UI;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ShineBus
{
    public partial class  FrmSaveParaSetting : UIPage
    {
        /// <summary>
        /// Shows exactly one settings layout, chosen by comparing standerd with fixed strings,
        /// docks it to fill the page and sizes the page for it. Any string that matches no branch,
        /// including null, falls through to the panel3 layout. The common steps at the end then
        /// disable the derived text boxes and apply the colour palette.
        /// </summary>
        private void InnitialUI()
        {

            // The VDE layout uses panel1, whose text boxes showVdeThreading fills after a read.
            if (standerd == "VDE AR-N 4105")
            {
                panel2.Visible = false;panel3.Visible = false;
                panel4.Visible = false; panel6.Visible = false;panel12.Visible = false;

                // The page size is set per layout so that the docked panel gets the space its
                // controls were laid out for.
                Size = new Size(924, 680);
                panel1.Location = new Point(0, 0);
                panel1.Visible = true; 
                panel1.Dock = DockStyle.Fill;
                setText1();

                // Each of the six VDE option lists gets the same choice items and starts on the
                // first entry.
                comboBox1.Items.AddRange(choice); comboBox1.SelectedIndex = 0;
                comboBox2.Items.AddRange(choice); comboBox2.SelectedIndex = 0;
                comboBox3.Items.AddRange(choice); comboBox3.SelectedIndex = 0;
                comboBox4.Items.AddRange(choice); comboBox4.SelectedIndex = 0;
                comboBox5.Items.AddRange(choice); comboBox5.SelectedIndex = 0;
                comboBox6.Items.AddRange(choice); comboBox6.SelectedIndex = 0; 
            }
            else if (standerd == "CEI0-21")
            {
                // The CEI0-21 layout uses panel2 and is given an explicit size before docking.
                panel1.Visible = false; panel3.Visible = false;
                panel4.Visible = false; panel6.Visible = false;panel12.Visible = false;
                panel2.Location = new Point(0, 0);
                panel2.Size = new Size(922, 555);
                panel2.Dock = DockStyle.Fill;

                Size = new Size(924, 675);
                panel2.Visible = true; 
                setText1();

                // comboBox7 to comboBox12 take the choice items, while comboBox13 to comboBox16
                // below take the ableChoose items; all of them start at index 0.
                comboBox7.Items.AddRange(choice); comboBox7.SelectedIndex = 0;
                comboBox8.Items.AddRange(choice); comboBox8.SelectedIndex = 0;
                comboBox9.Items.AddRange(choice); comboBox9.SelectedIndex = 0;
                comboBox10.Items.AddRange(choice); comboBox10.SelectedIndex = 0;
                comboBox11.Items.AddRange(choice); comboBox11.SelectedIndex = 0;
                comboBox12.Items.AddRange(choice); comboBox12.SelectedIndex = 0;

                comboBox13.Items.AddRange(ableChoose); comboBox13.SelectedIndex = 0;
                comboBox14.Items.AddRange(ableChoose); comboBox14.SelectedIndex = 0;
                comboBox15.Items.AddRange(ableChoose); comboBox15.SelectedIndex = 0;
                comboBox16.Items.AddRange(ableChoose); comboBox16.SelectedIndex = 0; 
            }
            else if (standerd == "TOR Erzeuger")
            {
                // The TOR layout is built from Model.Tor.Default before its panel is shown. Unlike
                // the other branches, it keeps the current page size and does not call setText1.
                CreateTorUI(Model.Tor.Default);

                panel1.Visible = false;
                panel2.Visible = false; panel3.Visible = false;
                panel6.Visible = false; panel4.Visible = false;

                // pl_TOR takes the plain panel colour from MainForm directly, whatever bSkin is.
                pl_TOR.BackColor = MainForm.cpanel;
                pl_TOR.Location = new Point(0, 0);
                pl_TOR.Dock = DockStyle.Fill;
                pl_TOR.Visible = true;

                // pl_TorTest scrolls inside pl_TOR, so a long list of test items stays reachable
                // at this page size.
                pl_TorTest.Location = new Point(0, 0);
                pl_TorTest.Visible = true;
                pl_TorTest.AutoScroll = true;
            }
            else if (standerd == "SPA/SPH3~6K-CEI0-21")
            {
                // Both "SPA/SPH3~6K-CEI0-21" and "TL-X" reuse panel4. They differ only in how
                // comboBox19 and label126 are set up.
                panel1.Visible = false;
                panel2.Visible = false; panel3.Visible = false;
                panel6.Visible = false; panel12.Visible = false;
                panel4.Location = new Point(0, 0);
                panel4.Size = new Size(513, 677);

                Size = new Size(515, 707);
                // Setting HorizontalScroll.Maximum to 0 here keeps the narrow 513-pixel panel4 to
                // vertical scrolling.
                panel4.HorizontalScroll.Maximum = 0;
                panel4.Visible = true;
                panel4.Dock = DockStyle.Fill;
                setText1();

                comboBox17.Items.AddRange(ableChoose);
                comboBox17.SelectedIndex = 0;
                comboBox18.Items.AddRange(ableChoose);
                comboBox18.SelectedIndex = 0;
                comboBox19.Items.AddRange(ableChoose);
                comboBox19.SelectedIndex = 0;
                comboBox19.Visible = true;
                label126.Visible = true;
                comboBox20.Items.AddRange(ableChoose);
                comboBox20.SelectedIndex = 0;
            }
            else if (standerd == "TL-X")
            {
                panel1.Visible = false;
                panel2.Visible = false; panel3.Visible = false;
                panel6.Visible = false; panel12.Visible = false;
                panel4.Location = new Point(0, 0);
                panel4.Dock = DockStyle.Fill;

                Size = new Size(515, 707);
                panel4.Visible = true;
                panel4.Dock = DockStyle.Fill;
                setText1();

                comboBox17.Items.AddRange(ableChoose);
                comboBox17.SelectedIndex = 0;
                comboBox18.Items.AddRange(ableChoose);
                comboBox18.SelectedIndex = 0;
                comboBox19.Items.AddRange(ableChoose);
                // For TL-X, comboBox19 starts on its second entry (index 1) and is hidden along
                // with label126, so the user cannot change that option in this layout.
                comboBox19.SelectedIndex = 1;
                comboBox19.Visible = false;
                label126.Visible = false;
                comboBox20.Items.AddRange(ableChoose);
                comboBox20.SelectedIndex = 0;
            }
            else if (standerd == "IEEE1547")
            {
                // The IEEE1547 layout uses panel6 on a small 502 x 430 page and fills no option
                // lists.
                panel1.Visible = false;
                panel2.Visible = false; panel3.Visible = false;
                panel4.Visible = false; panel12.Visible = false;
                panel6.Location = new Point(0, 0);
                panel6.Dock = DockStyle.Fill;

                Size = new Size(502, 430);
                panel6.Visible = true;
                panel6.Dock = DockStyle.Fill;
            }
            else
            {
                // Any other standard, including an empty or null one, gets panel3. Its single list
                // takes the PFchoice items.
                panel1.Visible = false; panel2.Visible = false;panel12.Visible = false;
                panel4.Visible = false;panel6.Visible = false;

                panel3.Location = new Point(0, 0);
                panel3.Dock = DockStyle.Fill;

                Size = new Size(924, 580);
                panel3.Visible = true;
                panel3.Dock = DockStyle.Fill;

                comboBox21.Items.AddRange(PFchoice);
                comboBox21.SelectedIndex = 0;
            }
            // These three boxes are always read-only. textBox19, for example, shows PactiveValue,
            // which getVdeData computes from the active power rate instead of taking it from user
            // input.
            textBox19.Enabled = false; textBox55.Enabled = false; 
            textBox144.Enabled = false;
            // bSkin selects which of the two MainForm colour sets (title, panel, text, group box,
            // function) is applied to every control on the page.
            if (bSkin)
            {
                ForeachFormControls(MainForm.ctitle1, MainForm.cpanel1, MainForm.ctext1, MainForm.cgroupbox1, MainForm.cfunc1);
            }
            else
            {
                ForeachFormControls(MainForm.ctTitle, MainForm.cpanel, MainForm.ctext, MainForm.cgroupbox, MainForm.cfunc);
            }
        }

        /// <summary>
        /// Handles a new port configuration given as a tuple: Item1 is the port name, Item2 the
        /// baud rate, Item3 the device string. The layout is rebuilt only when the device string
        /// differs from devi.
        /// </summary>
        private void OnChangeConfig(Tuple<string, int, string> obj)
        {
            // Comparing before assigning means that repeating the same device does not rebuild and
            // re-fill the panels.
            if (obj.Item3 != devi)
            {
                devi = obj.Item3;
                InnitialUI();
            }
            // 串口配置改变时的处理逻辑
            if (serialPort1.IsOpen)
            {
                // The port is closed on every configuration change, even if name and baud rate
                // stay the same. It stays closed until a read button calls OpenSelectedPort again.
                // SerialPort does not accept a new PortName while it is open, so the close must
                // come before the assignment below.
                serialPort1.Close();
            }
            // portName mirrors the new name for display; showVdeThreading shows it in textBox3 as
            // address/port.
            if (obj.Item1 != serialPort1.PortName)
            {
                serialPort1.PortName = obj.Item1;
                portName = obj.Item1;
            }
            if (obj.Item2 != serialPort1.BaudRate)
            {
                serialPort1.BaudRate = obj.Item2;
                // The baud rate is mirrored as a string in baudRate, while serialPort1 keeps the
                // integer.
                baudRate = obj.Item2.ToString();
            }
        }
        /// <summary>
        /// Stores a firmware version string on the tor field. If Tor.Default exists, it passes
        /// Tor.Default to HelperWin.UpdateUI with an action that assigns its argument to
        /// Tor.Default.DataModel.
        /// </summary>
        private void getVersion(string obj)
        {
            tor.FirmwareVersion = obj;
            if (Tor.Default!= null)
            {
                HelperWin.UpdateUI(this, o => { Tor.Default.DataModel = o; }, Tor.Default);
            }
        }

        /// <summary>
        /// Sets fixed English captions on label1 to label37. The VDE, CEI0-21, SPA/SPH and TL-X
        /// branches of InnitialUI call it; the TOR, IEEE1547 and default branches do not.
        /// </summary>
        private void setText1()
        {
            string[] firstStrType2 = { "Project name:", "Serial number:","Address/Port:","Switch-Off limits:","Voltage decrease protection (U<)(V):", "Voltage rise protection (U>)(V):",
        "Voltage rise protection (U>>)(V):","Frequency decrease protection (f<)(Hz):", "Frequency increase protection (f>)(Hz):","Restart limits:",
        "Voltage(V):", "Frequency(Hz):", "more than", "more than", "and less than","and less than","", "" };
            // The captions below match the row titles that StreamWriterVDE writes, so the screen
            // and the saved report use the same wording.
            label1.Text = "Project name:";
            label2.Text = "Serial number:";
            label3.Text = "Address/Port:";
            label4.Text = "Switch-Off limits:";
            label5.Text = "Voltage decrease protection (U<)(V):";
            label6.Text = "Voltage rise protection (U>)(V):";
            label7.Text = "Voltage rise protection (U>>)(V):";
            label8.Text = "Frequency decrease protection (f<)(Hz):";
            label9.Text = "Frequency increase protection (f>)(Hz):";
            label10.Text = "Restart limits:";
            label11.Text = "Voltage(V):";
            label12.Text = "Frequency(Hz):";
            label13.Text = "more than";
            label14.Text = "more than";
            label15.Text = "and less than";
            label16.Text = "and less than";
            label17.Text = "Value";
            label18.Text = "Timeout(ms)"; 
            label19.Text = "Active power settings";
            label20.Text = "%";
            label21.Text = "kW";
            label22.Text = "Q(v) In P(%)";
            label23.Text = "Q(v) V1S (V)";
            label24.Text = "Q(v) V1L (V)";
            label25.Text = "Q(v) Out P(%)";
            label26.Text = "Q(v) V2S (V)";
            label27.Text = "Q(v) V2L (V)";
            label28.Text = "Curve lock in Vac(V)";
            label29.Text = "Curve lock out Vac(V)";
            label30.Text = "P1:     P/PEmax =";
            label31.Text = "%       PF =";
            label32.Text = "P2:     P/PEmax =";
            label33.Text = "%       PF =";
            label34.Text = "P3:     P/PEmax =";
            label35.Text = "%       PF =";
            label36.Text = "P4:     P/PEmax =";
            label37.Text = "%       PF =";

        }

        /// <summary>
        /// Starts getCeiData on a new worker thread after resetting the settings and opening the
        /// port, storing the thread in workThread.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            // Reset and port opening run on the UI thread before the worker starts, so the worker
            // finds serialPort1 already in its final state.
            ResetToDefaultSettings();
            OpenSelectedPort();
            ThreadStart childef = new ThreadStart(getCeiData);
            workThread = new Thread(childef);
            workThread.Start();
        }

        /// <summary>
        /// Reads the VDE parameter set from the inverter in three blocks of 45 registers and fills
        /// the shared string fields. If serialPort1 is not open, it returns without sending
        /// anything. Each block is handled the same way: send, wait, read, check, decode. A block
        /// whose reply fails any check is skipped, and its fields keep their previous values.
        /// </summary>
        private void getVdeData()
        {
            // Each reply is read after a fixed 500 ms wait, not when data arrives. A slower reply
            // shows up as a wrong length and that block is skipped.
            int timeout = 500;
            if (serialPort1.IsOpen)
            {
                while (true)//根据查询结果赋值date。
                {
                    // The three requests differ only in the third argument (0, 45 and 90). That
                    // matches three consecutive windows of 45 registers, each answered by 90 data
                    // bytes.
                    modbusSend(adds, 3, 0, 45);
                    Thread.Sleep(timeout);
                    string data = sRecvDataText();
                    // 190 hex characters are 95 bytes: address (1), function (1), byte count (1),
                    // 45 registers x 2 bytes (90), and CRC (2). Any other length is treated as no
                    // answer.
                    if (data != null && data.Length == 190)
                    {
                        // The CRC covers the first 93 bytes (186 hex characters) and is compared
                        // with the last 4 hex characters. The comparison is case-insensitive,
                        // because both sides are upper-cased.
                        string getCRCStr = data.Substring(0, 186);
                        byte[] byteQueryCRCStr = CRCHelper.strToHexByte(getCRCStr);
                        string[] crcHLs = crcHL(byteQueryCRCStr);
                        string iR_CRC = data.Substring(186, 4);
                        if (data != null && iR_CRC.Trim().ToUpper() == (crcHLs[0] + crcHLs[1]).Trim().ToUpper())
                        {
                            string dataId = data.Substring(2, 2);
                            // The function code sits at hex characters 2 to 3. 83, 84 and 86 are
                            // Modbus exception replies (function code with the high bit set), so
                            // those replies are ignored.
                            if (dataId != "86" && dataId != "83" && dataId != "84")
                            {
                                // Removing the first 6 hex characters drops address, function and
                                // byte count. a then starts at register 0 of this block, with 4
                                // hex characters per register.
                                a = data.Remove(0, 6);
                                // The serial number occupies hex characters 92 to 111 of the
                                // payload: 10 bytes, or registers 23 to 27. Each byte is converted
                                // from hex and passed through Chr, two bytes at a time.
                                string sn1 = a.Substring(92, 2), sn2 = a.Substring(94, 2);
                                string sn3 = Chr(Convert.ToInt32(sn1, 16)) + Chr(Convert.ToInt32(sn2, 16));//1、2
                                string sn4 = a.Substring(96, 2), sn5 = a.Substring(98, 2);
                                string sn6 = Chr(Convert.ToInt32(sn4, 16)) + Chr(Convert.ToInt32(sn5, 16));//3、4
                                string sn7 = a.Substring(100, 2), sn8 = a.Substring(102, 2);
                                string sn9 = Chr(Convert.ToInt32(sn7, 16)) + Chr(Convert.ToInt32(sn8, 16));//5、6
                                string sn10 = a.Substring(104, 2), sn11 = a.Substring(106, 2);
                                string sn12 = Chr(Convert.ToInt32(sn10, 16)) + Chr(Convert.ToInt32(sn11, 16));//7、8
                                string sn13 = a.Substring(108, 2), sn14 = a.Substring(110, 2);
                                string sn15 = Chr(Convert.ToInt32(sn13, 16)) + Chr(Convert.ToInt32(sn14, 16));//9、10
                                // This value is shown only if sSn30 is empty; showVdeThreading
                                // replaces sSn with sSn30 whenever sSn30 is set.
                                sSn = sn3 + sn6 + sn9 + sn12 + sn15;
                                sSn30 = getSn1();
                                int SpiEnableInt = getInt16Data(1);
                                int PactiveRateInt = getInt16Data(3);
                                int Volt_d1Int = getInt16Data(19);
                                int Volt_i1Int = getInt16Data(20);
                                int Volt_d2Int = getInt16Data(35);
                                int Volt_i2Int = getInt16Data(36);
                                int Freq_d1Int = getInt16Data(21);
                                int Freq_i1Int = getInt16Data(22);
                                int Freq_d2Int = getInt16Data(37);
                                int Freq_i2Int = getInt16Data(38);
                                int RestartVminInt = getInt16Data(39);
                                int RestartVmaxInt = getInt16Data(40);
                                int RestartFminInt = getInt16Data(41);
                                int RestartFmaxInt = getInt16Data(42);
                                // Dividing by 1 and formatting with "#0" turns the raw word into a
                                // whole-number string, for example 1 becomes "1".
                                SpiEnable = (Convert.ToDouble(SpiEnableInt) / 1).ToString("#0");
                                PactiveRate = (Convert.ToDouble(PactiveRateInt) / 1).ToString("#0");
                                // The kW value assumes a 6 kW system, matching the "6kW System"
                                // line in the report. For example, a rate of 80 gives 6 x 80 / 100
                                // = 4.8, shown as "4.8".
                                PactiveValue = (6 * Convert.ToDouble(PactiveRateInt) / 100).ToString("#0.0");
                                // Voltages are stored in tenths of a volt. For example, 2530
                                // becomes "253.0".
                                Volt_d1 = (Convert.ToDouble(Volt_d1Int) / 10).ToString("#0.0");
                                Volt_i1 = (Convert.ToDouble(Volt_i1Int) / 10).ToString("#0.0");
                                Volt_d2 = (Convert.ToDouble(Volt_d2Int) / 10).ToString("#0.0");
                                Volt_i2 = (Convert.ToDouble(Volt_i2Int) / 10).ToString("#0.0");
                                // Frequencies are stored in hundredths of a hertz. For example,
                                // 5150 becomes "51.50 "; the format string adds a trailing space.
                                Freq_d1 = (Convert.ToDouble(Freq_d1Int) / 100).ToString("#0.00 ");
                                Freq_i1 = (Convert.ToDouble(Freq_i1Int) / 100).ToString("#0.00 ");
                                Freq_d2 = (Convert.ToDouble(Freq_d2Int) / 100).ToString("#0.00 ");
                                Freq_i2 = (Convert.ToDouble(Freq_i2Int) / 100).ToString("#0.00 ");
                                RestartVmin = (Convert.ToDouble(RestartVminInt) / 10).ToString("#0.0");
                                RestartVmax = (Convert.ToDouble(RestartVmaxInt) / 10).ToString("#0.0");
                                RestartFmin = (Convert.ToDouble(RestartFminInt) / 100).ToString("#0.00 ");
                                RestartFmax = (Convert.ToDouble(RestartFmaxInt) / 100).ToString("#0.00 ");
                                showVdeThreading();
                            }
                        }
                    }
                    // Second block: only the eight trip delays are decoded, at block indices 6 to
                    // 13. They are kept as plain integer strings in milliseconds.
                    modbusSend(adds, 3, 45, 45);
                    Thread.Sleep(timeout);
                    data = "";
                    data = sRecvDataText();
                    if (data != null && data.Length == 190)
                    {
                        string getCRCStr = data.Substring(0, 186);
                        byte[] byteQueryCRCStr = CRCHelper.strToHexByte(getCRCStr);
                        string[] crcHLs = crcHL(byteQueryCRCStr);
                        string iR_CRC = data.Substring(186, 4);
                        if (data != null && iR_CRC.Trim().ToUpper() == (crcHLs[0] + crcHLs[1]).Trim().ToUpper())
                        {
                            string dataId = data.Substring(2, 2);
                            if (dataId != "86" && dataId != "83" && dataId != "84")
                            {
                                a = data.Remove(0, 6);
                                // Indices here are relative to the second block. Index 6 is
                                // therefore register 51 counted from the first request.
                                int TimeV_d1Int = getInt16Data(6);
                                int TimeV_i1Int = getInt16Data(7);
                                int TimeV_d2Int = getInt16Data(8);
                                int TimeV_i2Int = getInt16Data(9);
                                int TimeF_d1Int = getInt16Data(10);
                                int TimeF_i1Int = getInt16Data(11);
                                int TimeF_d2Int = getInt16Data(12);
                                int TimeF_i2Int = getInt16Data(13);
                                // Plain ToString on a whole double gives no decimal part. For
                                // example, 100 stays "100".
                                TimeV_d1 = (Convert.ToDouble(TimeV_d1Int) / 1).ToString();
                                TimeV_i1 = (Convert.ToDouble(TimeV_i1Int) / 1).ToString();
                                TimeV_d2 = (Convert.ToDouble(TimeV_d2Int) / 1).ToString();
                                TimeV_i2 = (Convert.ToDouble(TimeV_i2Int) / 1).ToString();
                                TimeF_d1 = (Convert.ToDouble(TimeF_d1Int) / 1).ToString();
                                TimeF_i1 = (Convert.ToDouble(TimeF_i1Int) / 1).ToString();
                                TimeF_d2 = (Convert.ToDouble(TimeF_d2Int) / 1).ToString();
                                TimeF_i2 = (Convert.ToDouble(TimeF_i2Int) / 1).ToString();
                                showVdeThreading();
                            }
                        }
                    }
                    // Third block: power-factor curve points, PF mode, the Q(V) settings and the
                    // curve lock voltages.
                    modbusSend(adds, 3, 90, 45);
                    Thread.Sleep(timeout);
                    data = "";
                    data = sRecvDataText();
                    if (data != null && data.Length == 190)
                    {
                        string getCRCStr = data.Substring(0, 186);
                        byte[] byteQueryCRCStr = CRCHelper.strToHexByte(getCRCStr);
                        string[] crcHLs = crcHL(byteQueryCRCStr);
                        string iR_CRC = data.Substring(186, 4);
                        if (data != null && iR_CRC.Trim().ToUpper() == (crcHLs[0] + crcHLs[1]).Trim().ToUpper())
                        {
                            string dataId = data.Substring(2, 2);
                            if (dataId != "86" && dataId != "83" && dataId != "84")
                            {
                                a = data.Remove(0, 6);
                                int PFLineP1_LPInt = getInt16Data(0);
                                int PFLineP1_PFInt = getInt16Data(1);
                                int PFLineP2_LPInt = getInt16Data(2);
                                int PFLineP2_PFInt = getInt16Data(3);
                                int PFLineP3_LPInt = getInt16Data(4);
                                int PFLineP3_PFInt = getInt16Data(5);
                                int PFLineP4_LPInt = getInt16Data(6);
                                int PFLineP4_PFInt = getInt16Data(7);
                                int PFModelInt = getInt16Data(9);
                                int QInPInt = getInt16Data(23);
                                int QOutPInt = getInt16Data(28);
                                int V1SInt = getInt16Data(18);
                                int V2SInt = getInt16Data(19);
                                int V1LInt = getInt16Data(20);
                                int V2LInt = getInt16Data(21);
                                int LIGridVInt = getInt16Data(24);
                                int LOGridVInt = getInt16Data(25);
                                PFLineP1_LP = (Convert.ToDouble(PFLineP1_LPInt) / 1).ToString("#0.0");
                                // The PF word is offset by 10000 and scaled by 10000. For example,
                                // 19500 gives 0.95, 10000 gives 0, and 500 gives -0.95.
                                PFLineP1_PF = ((Convert.ToDouble(PFLineP1_PFInt) - 10000) / 10000).ToString();
                                PFLineP2_LP = (Convert.ToDouble(PFLineP2_LPInt) / 1).ToString("#0.0");
                                PFLineP2_PF = ((Convert.ToDouble(PFLineP2_PFInt) - 10000) / 10000).ToString();
                                PFLineP3_LP = (Convert.ToDouble(PFLineP3_LPInt) / 1).ToString("#0.0");
                                PFLineP3_PF = ((Convert.ToDouble(PFLineP3_PFInt) - 10000) / 10000).ToString();
                                PFLineP4_LP = (Convert.ToDouble(PFLineP4_LPInt) / 1).ToString("#0.0");
                                PFLineP4_PF = ((Convert.ToDouble(PFLineP4_PFInt) - 10000) / 10000).ToString();
                                // PFModel picks which check box showVdeThreading ticks. Since
                                // showVdeThreading also runs after the first two blocks, those
                                // calls still see the previous PFModel.
                                PFModel = (Convert.ToDouble(PFModelInt) / 1).ToString("#0");
                                QInP = (Convert.ToDouble(QInPInt) / 1).ToString("#0");
                                QOutP = (Convert.ToDouble(QOutPInt) / 1).ToString("#0");
                                // V1S, V2S, V1L, V2L and both lock voltages use the same
                                // tenths-of-a-volt scale as the trip voltages.
                                V1S = (Convert.ToDouble(V1SInt) / 10).ToString("#0.0");
                                V2S = (Convert.ToDouble(V2SInt) / 10).ToString("#0.0");
                                V1L = (Convert.ToDouble(V1LInt) / 10).ToString("#0.0");
                                V2L = (Convert.ToDouble(V2LInt) / 10).ToString("#0.0");
                                LIGridV = (Convert.ToDouble(LIGridVInt) / 10).ToString("#0.0");
                                LOGridV = (Convert.ToDouble(LOGridVInt) / 10).ToString("#0.0");
                                // The screen is refreshed after each successful block, so after
                                // the first block the curve and Q(V) boxes still show their older
                                // values.
                                showVdeThreading();
                            }
                        }
                    }
                    // The report is written even when some blocks failed, so the file can mix new
                    // values with older ones.
                    StreamWriterVDE();
                    // The port is closed and the loop ends after one round of requests.
                    if (serialPort1.IsOpen)
                    {
                        serialPort1.Close();
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Writes the VDE fields to a text report in the layout folder under Service.ProgramDir.
        /// The file is named from standerd and today's date, so a second read on the same day
        /// overwrites the first. Any exception, such as a locked file, is swallowed and no report
        /// is written.
        /// </summary>
        private void StreamWriterVDE()
        {
            try
            {
                DirectoryInfo dirinfo = new DirectoryInfo(Application.StartupPath).Parent;
                string fullName = dirinfo.FullName;
                // The date pattern "yyyy - MM - dd" puts spaces around the dashes in the file
                // name.
                string name = Service.ProgramDir + "\\layout\\" + standerd + "_" + DateTime.Now.ToString("yyyy - MM - dd") + ".txt";
                // The file is written only when DuiHelperFile.CheckAndCreatePath returns true for
                // this path.
                if (DuiHelperFile.CheckAndCreatePath(name) == true)
                {
                    // The second argument false makes the StreamWriter replace any existing file
                    // instead of appending.
                    StreamWriter sWriter2 = new StreamWriter(Service.ProgramDir + "\\layout\\" + standerd + "_" + DateTime.Now.ToString("yyyy - MM - dd") + ".txt", false);
                    sWriter2.WriteLine("------------------------------------------------------------------------------");
                    sWriter2.WriteLine("Inverter");
                    sWriter2.WriteLine("Project name:\t" + textBox1.Text);
                    sWriter2.WriteLine("Serial number:\t" + sSn);
                    sWriter2.WriteLine("Address/Port:\t" + textBox3.Text);
                    sWriter2.WriteLine("------------------------------------------------------------------------------");
                    sWriter2.WriteLine("Setting for the N/A-Protection");
                    sWriter2.WriteLine("SPI Enable Status:\t\t" + SpiEnable);
                    sWriter2.WriteLine("Fac Narrow Enable Status:\tNULL");
                    sWriter2.WriteLine("------------------------------------------------------------------------------");
                    sWriter2.WriteLine("Switch-Off limits\t\t\t\tValue\tTimeout(ms)");
                    sWriter2.WriteLine("Voltage decrease protection (U<)(V):\t\t" + Volt_d1 + "\t" + TimeV_d1);
                    sWriter2.WriteLine("Voltage rise protection (U>)(V):\t\t" + Volt_i1 + "\t" + TimeV_i1);
                    sWriter2.WriteLine("Voltage rise protection (U>>)(V):\t\t" + Volt_i2 + "\t" + TimeV_i2);
                    sWriter2.WriteLine("Frequency decrease protection (f<)(Hz):\t" + Freq_d1 + "\t" + TimeF_d1);
                    sWriter2.WriteLine("Frequency increase protection (f>)(Hz):\t" + Freq_i1 + "\t" + TimeF_i1);
                    sWriter2.WriteLine("------------------------------------------------------------------------------");
                    sWriter2.WriteLine("Restart limits:");
                    sWriter2.WriteLine("Voltage(V):\tmore than\t" + RestartVmin + "\tless than\t" + RestartVmax);
                    sWriter2.WriteLine("Frequency(Hz):\tmore than\t" + RestartFmin + "\tless than\t" + RestartFmax);
                    sWriter2.WriteLine("------------------------------------------------------------------------------");
                    sWriter2.WriteLine("Active power settings");
                    // The percentage and the derived kW value are written on one line, separated
                    // by "%;".
                    sWriter2.WriteLine("Active power settings:\t" + PactiveRate + "%;" + PactiveValue + "kW");
                    sWriter2.WriteLine("------------------------------------------------------------------------------");
                    sWriter2.WriteLine("Reactive power settings");
                    sWriter2.WriteLine("6kW System");
                    sWriter2.WriteLine("用户满载模式");
                    sWriter2.WriteLine("Fixed reactive power Percent(%)\t\t\tNULL;NULL");
                    sWriter2.WriteLine("PF as a fixed value from P/Pmax (linear):\tNULL;NULL");
                    sWriter2.WriteLine("Q(v)模式");
                    sWriter2.WriteLine("\tQ(v) In P(%):\t" + QInP + "\tQ(v) Out P(%):\t" + QOutP);
                    sWriter2.WriteLine("\tQ(v) V1S (V):\t" + V1S + "\tQ(v) V2S (V):\t" + V2S);
                    sWriter2.WriteLine("\tQ(v) V1L (V):\t" + V1L + "\tQ(v) V2L (V):\t" + V2L);
                    sWriter2.WriteLine("PF - P/Pmax(%) curve:");
                    sWriter2.WriteLine("Standard VDE AR-N 4105 charcteristic curve");
                    sWriter2.WriteLine("User define charcteristic curve:");
                    // LOGridV comes first and LIGridV second, where the import reads them, each
                    // under its own label.
                    sWriter2.WriteLine("Curve lock out Vac(V)\t" + LOGridV + "\tCurve lock in Vac(V)\t" + LIGridV);
                    // Each curve point line is written with a fixed ";NULL" suffix after the PF
                    // value.
                    sWriter2.WriteLine("\tP1: P/Pmax =\t" + PFLineP1_LP + "%\t PF =\t" + PFLineP1_PF + ";NULL");
                    sWriter2.WriteLine("\tP2: P/Pmax =\t" + PFLineP2_LP + "%\t PF =\t" + PFLineP2_PF + ";NULL");
                    sWriter2.WriteLine("\tP3: P/Pmax =\t" + PFLineP3_LP + "%\t PF =\t" + PFLineP3_PF + ";NULL");
                    sWriter2.WriteLine("\tP4: P/Pmax =\t" + PFLineP4_LP + "%\t PF =\t" + PFLineP4_PF + ";NULL");
                    sWriter2.WriteLine("------------------------------------------------------------------------------");
                    // Flush and Close run only on the success path. If a WriteLine throws, the
                    // catch swallows it and the writer is left to the garbage collector.
                    sWriter2.Flush();
                    sWriter2.Close();
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Copies the VDE fields into panel1's controls. When called from the worker thread, it
        /// re-invokes itself on the UI thread through the setText delegate, and Invoke blocks the
        /// worker until the update is done.
        /// </summary>
        public void showVdeThreading()
        {
            // label9's InvokeRequired stands for the whole form, because all of these controls are
            // created on the same thread.
            if (label9.InvokeRequired)
            {
                setText s = new setText(showVdeThreading);
                this.Invoke(s);
            }
            else
            {
                // A non-empty sSn30 replaces sSn here, so both the text box and the later report
                // use sSn30 when it is set.
                if (sSn30 != "" && sSn30 != null)
                {
                    sSn = sSn30;
                }
                textBox2.Text = sSn;
                // checkBoxChecked is called first in every branch, and then at most one PF mode
                // box is ticked. Modes 0, 4 and 5 all tick checkBox2; 1, 2, 3 and 6 tick
                // checkBox3, 4, 5 and 6; any other value ticks none.
                switch (PFModel)
                {
                    case "0":
                        checkBoxChecked();
                        checkBox2.Checked = true;
                        break;
                    case "1":
                        checkBoxChecked();
                        checkBox3.Checked = true;
                        break;
                    case "2":
                        checkBoxChecked();
                        checkBox4.Checked = true;
                        break;
                    case "3":
                        checkBoxChecked();
                        checkBox5.Checked = true;
                        break;
                    // Mode 4 shares checkBox2 with modes 0 and 5.
                    case "4":
                        checkBoxChecked();
                        checkBox2.Checked = true;
                        break;
                    case "5":
                        checkBoxChecked();
                        checkBox2.Checked = true;
                        break;
                    case "6":
                        checkBoxChecked();
                        checkBox6.Checked = true;
                        break;
                    // An unknown or not-yet-read PFModel, for example null before the third block
                    // arrives, ends here.
                    default:
                        checkBoxChecked();
                        break;
                }
                // adds is the device address, joined with the port name by "/"; the report reads
                // this box back as Address/Port.
                textBox3.Text = adds + "/" + portName;
                textBox4.Text = Volt_d1;
                textBox5.Text = TimeV_d1;
                textBox6.Text = Volt_i1;
                textBox7.Text = TimeV_i1;
                textBox8.Text = Volt_i2;
                textBox9.Text = TimeV_i2;
                textBox10.Text = Freq_d1;
                textBox11.Text = TimeF_d1;
                textBox12.Text = Freq_i1;
                textBox13.Text = TimeF_i1;
                textBox14.Text = RestartVmin;
                textBox15.Text = RestartVmax;
                textBox16.Text = RestartFmin;
                textBox17.Text = RestartFmax;
                textBox18.Text = PactiveRate;
                textBox19.Text = PactiveValue;
                textBox22.Text = QInP;
                textBox23.Text = QOutP;
                textBox24.Text = V1S;
                textBox25.Text = V2S;
                textBox26.Text = V1L;
                textBox27.Text = V2L;
                textBox28.Text = LIGridV;
                textBox29.Text = LOGridV;
                textBox30.Text = PFLineP1_LP;
                textBox31.Text = PFLineP1_PF;
                textBox32.Text = PFLineP2_LP;
                textBox33.Text = PFLineP2_PF;
                textBox34.Text = PFLineP3_LP;
                textBox35.Text = PFLineP3_PF;
                textBox36.Text = PFLineP4_LP;
                textBox37.Text = PFLineP4_PF;
                // The label is set on each of the up to three calls per read, so "success!" means
                // at least one block passed its checks.
                label81.Text = "success!";
            }
        }

        /// <summary>
        /// Starts the VDE read loop (getVdeData) on a new worker thread. The handle goes in
        /// workThread.
        /// </summary>
        private void button8_Click(object sender, EventArgs e)
        {
            // If OpenSelectedPort fails to open the port, getVdeData sees IsOpen false and returns
            // without sending.
            ResetToDefaultSettings();
            OpenSelectedPort();
            // The read runs off the UI thread because each block waits 500 ms, so three blocks
            // take at least 1.5 s.
            ThreadStart childef = new ThreadStart(getVdeData);
            workThread = new Thread(childef);
            workThread.Start();
        }

        /// <summary>
        /// Formats one frame as a log row and passes it to HelpAction.OnAfterAddData. type "R"
        /// marks a received frame; any other value is treated as sent. data holds raw frame bytes;
        /// with null data, msg becomes the hex column and the function column stays empty.
        /// </summary>
        private void AddData(string type, byte[] data, int length, string msg)
        {
            string strType = type;
            string strFunc = "";
            // The timestamp has five fractional digits after the seconds, separated by a colon.
            string strTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fffff");
            string strMsg = msg;
            string[] dataList = null;
            string sData = "";

            // Every byte becomes two upper-case hex digits. For example, 01 06 00 0A 01 F4 becomes
            // "0106000A01F4".
            if (data != null)
            {
                for (int i = 0; i < data.Length; i++)
                {
                    sData += data[i].ToString("X2");
                }
                // Byte 1 is the function code, so data needs at least two bytes. The decoding
                // below also reads bytes 2 to 5, so those paths need at least six.
                string FuncCode = data[1].ToString("X2");
                strFunc = FuncCode;

                // Exception codes 86, 83 and 84 are logged as failed whatever the direction, and
                // for any non-null data msg is replaced in every branch.
                if (FuncCode != "86" && FuncCode != "83" && FuncCode != "84")
                {
                    if (type == "R")
                    {
                        if (FuncCode == "06")
                        {
                            // Address and value are big-endian words. For example, bytes 00 0A 01
                            // F4 give Addr 10 and Val 500.
                            int Addr = (data[2] * 256) + data[3];
                            int Val = (data[4] * 256) + data[5];
                            strMsg = string.Format("{0}:已接收-Addr:{1}-数值:{2} ", FuncCode, Addr, Val);
                        }
                        else
                        {
                            strMsg = FuncCode + "已接收";
                        }
                    }
                    else
                    {
                        int Addr = (data[2] * 256) + data[3];
                        int Val = (data[4] * 256) + data[5];
                        string s = "Length";
                        // For functions 06 and 10 (hex, so write single and write multiple), the
                        // second word is labelled as the set value. For reads it is labelled
                        // Length, since there it holds the register count.
                        if (FuncCode == "06" || FuncCode == "10")
                        {
                            s = "设置值";
                        }
                        strMsg = string.Format("{0}:已发送-Addr:{1}-{2}:{3} ", FuncCode, Addr, s, Val);
                    }
                }
                else
                {
                    // An exception frame is logged with just its function code and a failure note,
                    // without decoding any words.
                    strMsg = FuncCode + "发送失败";
                }
            }
            else
                sData = msg;
            // The row carries a fixed module name, the direction, function, time, hex bytes and
            // message. It also carries the serial port helper registered under the key "MainForm"
            // in DicServerSerialPort; that lookup assumes the key exists.
            var data1 = new Tuple<string, string, string, string, string, string, object>("ModuleTypeName", strType, strFunc, strTime, sData, strMsg, ShinebusHelperMainUI.DeviceInstance.DicServerSerialPort[typeof(MainForm).Name].serialPortHelper);
            HelpAction.OnAfterAddData?.Invoke(data1);

        }

        /// <summary>
        /// Logs a received frame in the background. It does nothing when nobody subscribes to
        /// OnAfterAddData or when data is empty.
        /// </summary>
        private void AdddataR(byte[] data)
        {
            if (HelpAction.OnAfterAddData != null && data.Length != 0)
            {
                // The formatting runs on a thread-pool task, so the caller does not wait for it
                // and log rows may arrive after later frames.
                Task.Factory.StartNew(() =>
                {
                    // Frames of one or two bytes pass the outer check but are dropped here without
                    // a log row.
                    if (data.Length > 2)
                    {
                        // data[1] is passed as msg in decimal, but AddData replaces it for any
                        // non-null frame. After logging, the localized "received" text is raised
                        // for any OnReceiveDataAfterShowString subscriber.
                        AddData("R", data, 0, data[1].ToString());
                        HelpAction.OnReceiveDataAfterShowString?.Invoke($"{PubLangSer.Lang(Langs.recvd)}!");
                    }
                });
            }
        }
    }
}
