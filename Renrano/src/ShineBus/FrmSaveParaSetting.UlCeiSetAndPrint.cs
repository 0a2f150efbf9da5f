/*
 * Moves grid-protection settings between the form, a tab-separated text report, serialPort1 and
 * the printer for the VDE, UL and CEI pages. A write button resets settings, opens the port and
 * copies the page's boxes into the shared *_now fields on the UI thread. It then starts a worker
 * thread (setUlData or setCeiData) that passes each read value and its *_now counterpart to
 * setSingleData and closes the port at the end. setUlThreading and setCeiThreading later show
 * sSetVdeResult on the page's label. getfileImport fills the read-value fields from a chosen
 * report file before the show methods run. print marshals to the UI thread and
 * printDocument1_PrintPage draws a layout file under a header.
 */
using Renrano.Core;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace ShineBus
{
    public partial class FrmSaveParaSetting : Sunny.UI.UIPage
    {
        //通信协议初始化
        private void textBoxNowVde()
        {
                // Text is copied as typed, with no checks, so an empty box gives an empty *_now
                // string. Only the four power-factor boxes are converted.
                Volt_d1_now = this.textBox4.Text;
                TimeV_d1_now = this.textBox5.Text;
                Volt_i1_now = this.textBox6.Text;
                TimeV_i1_now = this.textBox7.Text;
                Volt_i2_now = this.textBox8.Text;
                TimeV_i2_now = this.textBox9.Text;
                Freq_d1_now = this.textBox10.Text;
                TimeF_d1_now = this.textBox11.Text;
                Freq_i1_now = this.textBox12.Text;
                TimeF_i1_now = this.textBox13.Text;
                PactiveRate_now = this.textBox18.Text;
                RestartVmin_now = this.textBox14.Text;
                RestartVmax_now = this.textBox15.Text;
                RestartFmin_now = this.textBox16.Text;
                RestartFmax_now = this.textBox17.Text;
                QInP_now = this.textBox22.Text;
                QOutP_now = this.textBox23.Text;
                V1S_now = this.textBox24.Text;
                V2S_now = this.textBox25.Text;
                V1L_now = this.textBox26.Text;
                V2L_now = this.textBox27.Text;
                LIGridV_now = this.textBox28.Text;
                LOGridV_now = this.textBox29.Text;
                PFLineP1_LP_now = this.textBox30.Text;
                PFLineP1_PF_now = (Convert.ToDouble(this.textBox31.Text) * 10000 + 10000).ToString();
                PFLineP2_LP_now = this.textBox32.Text;
                PFLineP2_PF_now = (Convert.ToDouble(this.textBox33.Text) * 10000 + 10000).ToString();
                PFLineP3_LP_now = this.textBox34.Text;
                PFLineP3_PF_now = (Convert.ToDouble(this.textBox35.Text) * 10000 + 10000).ToString();
                PFLineP4_LP_now = this.textBox36.Text;
                PFLineP4_PF_now = (Convert.ToDouble(this.textBox37.Text) * 10000 + 10000).ToString();

                // The checkboxes act as radio buttons. A checked box clears all fourteen mode
                // boxes and then re-ticks itself. The tests run in order and each clear unticks
                // the later boxes, so the first ticked box wins: with checkBox2 and checkBox4 both
                // ticked, PFModel_now ends as "0" and checkBox4 is cleared. With none ticked,
                // PFModel_now keeps its earlier value.
                if (this.checkBox2.Checked)
                {
                    this.checkBoxChecked();
                    this.checkBox2.Checked = true;
                    PFModel_now = "0";
                }

                if (this.checkBox3.Checked)
                {
                    this.checkBoxChecked();
                    this.checkBox3.Checked = true;
                    PFModel_now = "1";
                }

                if (this.checkBox4.Checked)
                {
                    this.checkBoxChecked();
                    this.checkBox4.Checked = true;
                    PFModel_now = "2";
                }

                if (this.checkBox5.Checked)
                {
                    this.checkBoxChecked();
                    this.checkBox5.Checked = true;
                    PFModel_now = "4";
                }

                if (this.checkBox6.Checked)
                {
                    this.checkBoxChecked();
                    this.checkBox6.Checked = true;
                    PFModel_now = "6";
                }
        }

        /// <summary>
        /// Unticks the mode boxes of all three pages (2–6, 11–15 and 20–23), so choosing a mode on
        /// one page also clears the other pages. Each caller re-ticks the single box it keeps.
        /// </summary>
        private void checkBoxChecked()
        {
            this.checkBox2.Checked = false;
            this.checkBox3.Checked = false;
            this.checkBox4.Checked = false;
            this.checkBox5.Checked = false;
            this.checkBox6.Checked = false;
            this.checkBox15.Checked = false;
            this.checkBox14.Checked = false;
            this.checkBox13.Checked = false;
            this.checkBox12.Checked = false;
            this.checkBox11.Checked = false;
            this.checkBox23.Checked = false;
            this.checkBox22.Checked = false;
            this.checkBox21.Checked = false;
            this.checkBox20.Checked = false;
        }


       

        private void button15_Click(object sender, EventArgs e)
        {      
            // These steps run on the UI thread in order: reset, open the port, then snapshot the
            // UL boxes. The worker started afterwards reads only fields and never controls. A
            // FormatException here stops the click before any thread starts. The new thread
            // replaces whatever workThread referred to before.
            ResetToDefaultSettings();
            OpenSelectedPort();
            textBoxNowUl();
            ThreadStart job = new ThreadStart(setUlData);
            workThread = new Thread(job);
            workThread.Start();
       }

        //UL通信协议初始化
        private void textBoxNowUl()
        {

            {
                // Covers three voltage stages and two frequency stages, each with its own trip
                // time, plus the ramp rates, the load-derate start voltage, FLrate and four Q(v)
                // voltages.
                Volt_d1_now = this.textBox99.Text;
                Volt_i1_now = this.textBox91.Text;

                Volt_d2_now = this.textBox101.Text;
                Volt_i2_now = this.textBox97.Text;

                Volt_d3_now = this.textBox103.Text;
                Volt_i3_now = textBox107.Text;

                TimeV_d1_now = this.textBox98.Text;
                TimeV_i1_now = this.textBox90.Text;

                TimeV_d2_now = this.textBox100.Text;
                TimeV_i2_now = this.textBox96.Text;

                TimeV_d3_now = this.textBox102.Text;
                TimeV_i3_now = this.textBox106.Text;

                Freq_d1_now = this.textBox87.Text;
                Freq_i1_now = this.textBox85.Text;

                Freq_d2_now = this.textBox89.Text;
                Freq_i2_now = this.textBox125.Text;

                TimeF_d1_now = this.textBox86.Text;
                TimeF_i1_now = this.textBox84.Text;

                TimeF_d2_now = this.textBox88.Text;
                TimeF_i2_now = this.textBox124.Text;

                Ssrr_now= this.textBox128.Text;
                Nsrr_now= this.textBox127.Text;

                wLoadDerateStartVolt_now = this.textBox93.Text;

                FLrate_now = this.textBox95.Text;

                QvV1_now= this.textBox120.Text;
                QvV2_now= this.textBox121.Text;
                QvV3_now= this.textBox119.Text;
                 QvV4_now= this.textBox117.Text;

                // Uses the same first-ticked-wins pattern as the VDE page, over checkBox23, 22, 21
                // and 20, with codes 0, 2, 4 or 5, and 6.
                if (this.checkBox23.Checked)
                {
                    this.checkBoxChecked();
                    this.checkBox23.Checked = true;
                    PFModel_now = "0";
                }

                if (this.checkBox22.Checked)
                {
                    this.checkBoxChecked();
                    this.checkBox22.Checked = true;
                    PFModel_now = "2";
                }

                if (this.checkBox21.Checked)
                {
                    this.checkBoxChecked();
                    this.checkBox21.Checked = true;
                    // comboBox21 chooses between codes 4 and 5. setUlData sends setPF05 only for
                    // these two codes.
                    if (this.comboBox21.SelectedIndex == 0)
                    {
                        PFModel_now = "4"; }
                    else{ PFModel_now = "5"; }
                    // An empty box leaves setPF05_now at its previous value. Otherwise the box is
                    // encoded as value × 10000 + 10000, so 0.9 becomes 19000.
                    if (this.textBox122.Text != ""){
                        setPF05_now = (Convert.ToDouble(this.textBox122.Text) * 10000 + 10000).ToString();
                    }
                }

                if (this.checkBox20.Checked)
                {
                    this.checkBoxChecked();
                    this.checkBox20.Checked = true;
                    PFModel_now = "6";
                }
            }
        }

        private void setUlData()
        {
            // Runs on the worker thread. sSetVdeResult is cleared first, so setUlThreading shows
            // "send no data" unless something sets the result during this pass. If the port is not
            // open, nothing is sent and nothing is closed.
            sSetVdeResult = "";
            if (serialPort1.IsOpen == true)
            {               
                // Each call passes setSingleData the read value, the form value, a number and a
                // factor. On this page voltages use factor 10, frequencies use 100 and times use
                // 1.
                setSingleData(Volt_d1,Volt_d1_now,19,10);
                setSingleData(Volt_i1, Volt_i1_now, 20, 10);
                setSingleData(Freq_d1, Freq_d1_now, 21, 100);
                setSingleData(Freq_i1, Freq_i1_now, 22, 100);

                setSingleData(Volt_d2, Volt_d2_now, 35, 10);
                setSingleData(Volt_i2, Volt_i2_now, 36, 10);
                setSingleData(Freq_d2, Freq_d2_now, 37, 100);
                setSingleData(Freq_i2, Freq_i2_now, 38, 100);

                setSingleData(TimeV_d1, TimeV_d1_now, 51, 1);
                setSingleData(TimeV_i1, TimeV_i1_now, 52, 1);
                setSingleData(TimeV_d2, TimeV_d2_now, 53, 1);
                setSingleData(TimeV_i2, TimeV_i2_now, 54, 1);

                setSingleData(TimeF_d1, TimeF_d1_now, 55, 1);
                setSingleData(TimeF_i1, TimeF_i1_now, 56, 1);
                setSingleData(TimeF_d2, TimeF_d2_now, 57, 1);
                setSingleData(TimeF_i2, TimeF_i2_now, 58, 1);

                setSingleData(Volt_d3, Volt_d3_now, 184, 10);
                setSingleData(Volt_i3, Volt_i3_now, 185, 10);
                setSingleData(TimeV_d3, TimeV_d3_now, 186, 1);
                setSingleData(TimeV_i3, TimeV_i3_now, 187, 1);

                setSingleData(Ssrr, Ssrr_now, 131, 10);
                setSingleData(Nsrr, Nsrr_now, 82, 10);
                // This call takes the WM_NCHITTEST constant as its number, where the neighbouring
                // calls use literals.
                setSingleData(wLoadDerateStartVolt, wLoadDerateStartVolt_now, WM_NCHITTEST, 10);
                // FLrate is the only value here sent with factor 0.1.
                setSingleData(FLrate, FLrate_now, 100, 0.1);

                setSingleData(QvV1, QvV1_now, 108, 10);
                // QvV3 is paired with 109 and QvV2 with 110.
                setSingleData(QvV3, QvV3_now, 109, 10);
                setSingleData(QvV2, QvV2_now, 110, 10);
                setSingleData(QvV4, QvV4_now, 111, 10);

                // setPF05 goes out only in modes 4 and 5, which on this page only checkBox21 sets.
                if (PFModel_now == "4" || PFModel_now == "5")
                {
                    setSingleData(setPF05, setPF05_now, 5, 1);
                }
                // The mode is sent after every other value. The port is then closed, so the next
                // write has to reopen it through OpenSelectedPort.
                setSingleData(PFModel, PFModel_now, 99, 1);              
                serialPort1.Close();
            }
        }

        private void setUlThreading()
        {

            // When called off the UI thread, the method re-invokes itself through Invoke, which
            // blocks until it finishes. label9 only tests the thread; label96 shows the result.
            if (this.label9.InvokeRequired)
            {
                //当一个控件的InvokeRequired属性值为真时，说明有一个创建它以外的线程想访问它
                setText d = new setText(setUlThreading);
                this.Invoke(d);
            }
            else
            {
                // An empty result is shown as "send no data".
                if (sSetVdeResult != "")
                {
                    this.label96.Text = sSetVdeResult;
                }
                else { 
                    this.label96.Text = "send no data";
                }
            }
        }

        //print VDE
        public void print()
        {
            // Invoke blocks a worker caller until the dialog closes and printing ends on the UI
            // thread.
            if (this.label70.InvokeRequired)
            {
                //当一个控件的InvokeRequired属性值为真时，说明有一个创建它以外的线程想访问它
                setText d = new setText(print);
                this.Invoke(d);
            }
            else
            {
                this.printDialog1.Document = printDocument1;

                printDialog1.AllowPrintToFile = true;
                printDialog1.AllowCurrentPage = true;
                printDialog1.AllowSelection = true;
                printDialog1.AllowSomePages = true;
                printDialog1.AllowSelection = true;
                // Only OK prints; cancelling the dialog prints nothing.
                DialogResult result = printDialog1.ShowDialog();
                if (result == DialogResult.OK)
                {
                // Print raises printDocument1_PrintPage once. That handler never sets
                // HasMorePages, so each job is a single page.
                printDocument1.Print();
                }
            }
        }

        //打印中第一个页面的显示标题
        private void printDocument1_PrintPage(object sender, PrintPageEventArgs e)
        {
            // The heading shows the standard name, or "Czech" when TOR Erzeuger is used together
            // with isCzech.
            string printstanderd = standerd;
            //标准
            if (standerd == "TOR Erzeuger")
            {
                if (isCzech)
                {
                    printstanderd = "Czech";
                }
            }
            e.Graphics.DrawString("Renrano", new Font("微软雅黑", 18), Brushes.Green, 150, 20);
            e.Graphics.DrawString(printstanderd, new Font("微软雅黑", 18), Brushes.Black, 400, 20);
            // The format string has a space on each side of each hyphen, and the layout file name
            // below uses the same spaced form.
            e.Graphics.DrawString("System Date: " + DateTime.Now.ToString("yyyy - MM - dd"), new Font("微软雅黑", 7), Brushes.Black, 590, 70);
            //内容

            StreamReader sr;

            DirectoryInfo dir = new DirectoryInfo(Application.StartupPath);
            DirectoryInfo fatherDir = dir.Parent;
            string savePath = fatherDir.FullName;

            string ss = "";
            if (standerd == "TOR Erzeuger")
            {
                // For TOR Erzeuger, the file is named from dataPath and drawn line by line. With h
                // = HT_TOPLEFT, line y sits at h × y + 70, so the first line is at h + 70 and the
                // third at 3h + 70.
                string newStr1 = Service.ProgramDir + "\\layout\\" + standerd + "_" + dataPath + ".txt";          
                    // If the file is missing, a message is shown and the page carries only the
                    // header.
                    if (File.Exists(newStr1))
                    {
                        string[] fileString = File.ReadAllLines(newStr1, Encoding.GetEncoding("utf-8"));
                        int y = 1;
                        int h = this.HT_TOPLEFT;
                        int n = fileString.Length;
                        for (int j = 0; j < n; j++)
                        {
                            e.Graphics.DrawString(fileString[j].ToString().PadRight(50), new Font("微软雅黑", 7), Brushes.Black, 100, (float)(h * y + 70), new System.Drawing.StringFormat());
                            y++;
                        }
                    }
                    else { ShineBus.Common.ShinebusHelpWin.ShowMessage("The file path does not exist,Please read and export the file", null); }
            }
            else
            {
                 // Other standards read the file named with today's spaced date, so a file saved
                 // on a different day is not found and StreamReader throws FileNotFoundException.
                 // The whole text is drawn as one string from (150, 70), without wrapping.
                 sr = new StreamReader(Service.ProgramDir + "\\layout\\" + standerd + "_" + DateTime.Now.ToString("yyyy - MM - dd") + ".txt", Encoding.UTF8);
                 ss = sr.ReadToEnd();
                e.Graphics.DrawString(ss, new Font("微软雅黑", 9), Brushes.Black, 150, 70);
            }
        }

        #region VDE打印按钮
        /// <summary>
        /// All three print buttons share print, so they produce the same page for the current
        /// standard.
        /// </summary>
        private void button7_Click(object sender, EventArgs e)
        {
            print();
        }

        private void button4_Click(object sender, EventArgs e)
        {
            print();
        }
        #endregion

        //VDE文件导入
        #region VDE文件导入
        private void button10_Click(object sender, EventArgs e)
        {
            // An exception while parsing, such as an index beyond the fields of a short line, is
            // shown in full. It stops the import before showVdeThreading runs, and fields set
            // before the failing line keep their new values.
            try
            {
                getfileImport();
                showVdeThreading();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        //从文档中读取数据
        private void button2_Click(object sender, EventArgs e)
        {
            try
            {
                // Same import as the VDE button, but the values go to the CEI page through
                // showCeiThreading.
                getfileImport();
                showCeiThreading();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        private void button20_Click(object sender, EventArgs e)
        {
            print();
        }
        #endregion

        private void getfileImport()
        {

            // If the dialog is cancelled, no file is read and no field changes.
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Filter = "text|*.txt";
            openFileDialog1.Title = "Choose File...";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // Each line is classified by its first seven characters. A line matching no
                // heading is skipped, and any field without a matching line keeps its earlier
                // value.
                StreamReader file = new StreamReader(openFileDialog1.FileName, Encoding.Default);
                string str=null;
                while ((str = file.ReadLine()) != null)
                {
                    //<!-- ProjectName -->
                    // padded: a heading shorter than 7 characters (the report's "Q(v)模式" where
                    // the system code page is UTF-8) matches no prefix instead of throwing
                    string substr = str.PadRight(7).Substring(0, 7);
                    if (substr == "Project")
                    { //读取单行数据
                        string[] temp = str.Split('\t');
                        // Field 1 is the text between the first and second tab. A Project line
                        // with no tab throws IndexOutOfRangeException.
                        PjName = temp[1];
                    }
                    //<!-- SN -->
                    if (substr == "Serial ")
                    {
                        // Everything after the first HT_BOTTOM characters becomes sSn30.
                        sSn30 = str.Remove(0, HT_BOTTOM);
                    }
                    //<!-- COMM -->
                    if (substr == "Address")
                    {
                        // adds is the two characters starting at index HT_TOPRIGHT, and portName
                        // is the rest after HT_BOTTOMRIGHT characters. Both depend on fixed column
                        // positions in that line.
                        adds = str.Substring(HT_TOPRIGHT, 2);
                        portName = str.Remove(0, HT_BOTTOMRIGHT);
                    }
                    //Immunity To Volt
                    if (substr == "SPI Ena")
                    {
                        string[] temp = str.Split('\t');
                        // Only the text "underexcited" changes SpiEnable, setting it to "0"; any
                        // other text leaves it as it was.
                        if (temp[1] == "underexcited")
                        {
                            SpiEnable = "0";
                        }
                    }
                    //Immunity To Freq
                    if (substr == "Fac Ena")
                    { //读取单行数据
                        string[] temp = str.Split('\t');
                        // Same rule as the SPI line: only "underexcited" sets FacNEnable to "0".
                        if (temp[1] == "underexcited")
                        {
                            FacNEnable = "0";
                        }
                    }
                    //Voltage_decrease_protection
                    if (substr == "Voltage")//有的字符串比较短，同时判断2个条件
                    {    //<!-- Volt ul1 < =, stage 1 U< -->
                        // Padded as above, so a line shorter than the compared prefix (the
                        // restart rows of a report printed before a read) matches none of them.
                        // The voltage values are in field 2 and the times in field 3, while the
                        // frequency lines below use fields 1 and 2.
                        if (str.PadRight(36).Substring(0, 36) == "Voltage decrease protection (U<)(V):")
                        {
                            string[] temp = str.Split('\t');
                            Volt_d1 = temp[2];
                            TimeV_d1 = temp[3];
                       }

                        //Voltage_increase_protection
                        if (str.PadRight(32).Substring(0, 32) == "Voltage rise protection (U>)(V):")
                        {
                            string[] temp = str.Split('\t');
                            Volt_i1 = temp[2];
                            TimeV_i1 = temp[3];
                        }
                        if (str.PadRight(37).Substring(0, 37) == "Voltage decrease protection (U<<)(V):")
                        {
                            string[] temp = str.Split('\t');
                            Volt_d2 = temp[2];
                            TimeV_d2 = temp[3];
                        }
                        if (str.PadRight(33).Substring(0, 33) == "Voltage rise protection (U>>)(V):")
                        {
                            string[] temp = str.Split('\t');
                            Volt_i2 = temp[2];
                            TimeV_i2 = temp[3];
                        }
                        // This check does not pad, so a line starting with "Voltage" that is
                        // shorter than HT_LEFT throws. The restart minimum comes from field 2 and
                        // the maximum from field 4.
                        if (str.Substring(0, HT_LEFT) == "Voltage(V)")
                        {
                            string[] temp = str.Split('\t');
                            RestartVmin = temp[2];
                            RestartVmax = temp[4];
                        }
                    }
                    if (substr == "Frequen")
                    {    //<!-- aFrq ul1 < =, stage 1 f< -->
                         //Frequency_decrease_protection
                        if (str.PadRight(39).Substring(0, 39) == "Frequency decrease protection (f<)(Hz):")
                        {
                            string[] temp = str.Split('\t');
                            // Frequency rows take the limit from field 1 and the trip time from
                            // field 2.
                            Freq_d1 = temp[1];
                            TimeF_d1 = temp[2];
                        }
                        //Frequency_increase_protection
                        if (str.PadRight(39).Substring(0, 39) == "Frequency increase protection (f>)(Hz):")
                        {
                            string[] temp = str.Split('\t');
                            Freq_i1 = temp[1];
                            TimeF_i1 = temp[2];
                        }
                        if (str.PadRight(40).Substring(0, 40) == "Frequency decrease protection (f<<)(Hz):")
                        {
                            string[] temp = str.Split('\t');
                            Freq_d2 = temp[1];
                            TimeF_d2 = temp[2];
                        }
                        if (str.PadRight(40).Substring(0, 40) == "Frequency increase protection (f>>)(Hz):")
                        {
                            string[] temp = str.Split('\t');
                            Freq_i2 = temp[1];
                            TimeF_i2 = temp[2];
                        }
                        // Also unpadded, so it needs a line of at least HT_TOPLEFT characters.
                        // Minimum and maximum come from fields 2 and 4.
                        if (str.Substring(0, HT_TOPLEFT) == "Frequency(Hz)")
                        {
                            string[] temp = str.Split('\t');
                            RestartFmin = temp[2];
                            RestartFmax = temp[4];
                        }
                    }
                    //ride-through with zero-voltage
                    if (substr == "LVFRT E")
                    { //读取单行数据
                        string[] temp = str.Split('\t');
                        // The flag is read from field 4, and only "Disable" changes LvfrtEnable,
                        // setting it to "0".
                        if (temp[4] == "Disable")
                        {
                            LvfrtEnable = "0";
                        }
                    }
                     //FrequencyD
                     if (substr == "High Fa")
                     {
                         // These comparisons take 19 characters without padding, so a shorter
                         // "High Fa" line throws ArgumentOutOfRangeException.
                         if (str.Substring(0, 19) == "High Fac Derating E")
                         {
                             string[] temp = str.Split('\t');
                            // The enable flag is read from field 2, while the setting row below
                            // uses fields 1 and 2.
                            FacDerateEnable = temp[2];
                         }
                         if (str.Substring(0, 19) == "High Fac Derating S")
                         {
                             string[] temp = str.Split('\t');
                             FacPoint = temp[1];
                             FacRate = temp[2];
                         }
                     }
                     //Red_P
                     if (substr == "Active ")//末尾是空格
                     { //字符串从一个特定的索引开始提取多少个字符
                         // Field 1 is split at ';' and each part is cut at its unit. For a field
                         // "50%;10kW", PactiveRate becomes "50" and PactiveValue becomes "10". A
                         // part without its unit makes IndexOf return -1, and Substring then
                         // throws.
                         if (str.Length > 22)
                         {
                             string[] temp = str.Split('\t');
                             string[] temp2 = temp[1].Split(';');
                             int a = temp2[0].IndexOf("%");
                             int b = temp2[1].IndexOf("kW");
                             PactiveRate = temp2[0].Substring(0, a);
                             PactiveValue = temp2[1].Substring(0, b);
                         }
                     }
                     //Q_U_IL
                     if (substr == "\tQ(v) I")//末尾不是空格
                     {
                         // These lines begin with a tab, so Split yields an empty field 0 and the
                         // labels shift right. QInP comes from field 2 and QOutP from field 4.
                         string[] temp = str.Split('\t');
                        QInP = temp[2];
                        QOutP = temp[4];
                    }
                     //Q_U_V2
                     if (substr == "\tQ(v) V")//末尾不是空格
                    {
                        // The 9-character prefix tells the S row from the L row; each takes its
                        // pair from fields 2 and 4.
                        if (str.Substring(0, 9) == "\tQ(v) V1S")
                        {
                            string[] temp = str.Split('\t');
                            V1S = temp[2];
                            V2S = temp[4];
                        }

                        if (str.Substring(0, 9) == "\tQ(v) V1L")
                        {
                            string[] temp = str.Split('\t');
                            V1L = temp[2];
                            V2L = temp[4];
                        }
                    }
                     //Q_U
                     if (substr == "Curve l")
                    {
                        //读取单行数据
                        string[] temp = str.Split('\t');
                        // On this line the out value comes first (field 1) and the in value comes
                        // from field 3.
                        LOGridV = temp[1];
                        LIGridV = temp[3];
                    }             

                    //PF_LP
                    if (substr == "\tP1: P/")
                    {
                        // Each P row gives PPmax from field 1 and PF from field 4, counted after
                        // the empty field before the leading tab.
                        string[] temp = str.Split('\t');
                        PPmax1 = temp[1];
                        PF1 = temp[4];
                    }              
                    if (substr == "\tP2: P/")
                    {
                        string[] temp = str.Split('\t');
                        PPmax2 = temp[1];
                        PF2 = temp[4];
                    }             
                    if (substr == "\tP3: P/")
                    {
                        string[] temp = str.Split('\t');
                        PPmax3 = temp[1];
                        PF3 = temp[4];
                    }               
                    if (substr == "\tP4: P/")
                    {
                        //读取单行数据
                        string[] temp = str.Split('\t');
                        PPmax4 = temp[1];
                        PF4 = temp[4];
                    }
                }
            }
            openFileDialog1.RestoreDirectory = true;
            // The dialog is disposed whether or not a file was chosen.
            openFileDialog1.Dispose();
        }
       

        private void button12_Click(object sender, EventArgs e)
        {            
            // Same order as the UL button, on the UI thread: reset, open the port, snapshot the
            // CEI boxes, then start the worker. A FormatException from a power-factor box stops
            // the click before the thread starts.
            ResetToDefaultSettings();
            OpenSelectedPort();
            textBoxNowCei();
            ThreadStart job = new ThreadStart(setCeiData);
            workThread = new Thread(job);
            workThread.Start();
        }

        //CEI通信协议初始化
        private void textBoxNowCei()
        {
            // Only dtc 210 and 134 take this mapping. Every other dtc, including 2049 and 2069,
            // takes the swapped mapping below.
            if (dtc == 210 || dtc == 134)
            {
                Volt_d1_now = this.textBox54.Text;
                TimeV_d1_now = this.textBox53.Text;
                Volt_i1_now = this.textBox48.Text;
                TimeV_i1_now = this.textBox47.Text;
                Volt_d2_now = this.textBox50.Text;
                TimeV_d2_now = this.textBox49.Text;
                Volt_i2_now = this.textBox52.Text;
                TimeV_i2_now = this.textBox51.Text;

                Freq_d1_now = this.textBox76.Text;
                TimeF_d1_now = this.textBox75.Text;
                Freq_i1_now = this.textBox46.Text;
                TimeF_i1_now = this.textBox45.Text;
                Freq_d2_now = this.textBox80.Text;
                TimeF_d2_now = this.textBox79.Text;
                Freq_i2_now = this.textBox78.Text;
                TimeF_i2_now = this.textBox77.Text;
            }
            //CEI053转换云<<大于Ug，<<大于Uc
            else
            {
                // Compared with the branch above, the boxes for stage 1 and stage 2 swap for
                // voltage rise, frequency decrease and frequency increase, and each time follows
                // its value. Voltage decrease stays the same.
                Volt_d1_now = this.textBox54.Text;
                TimeV_d1_now = this.textBox53.Text;
                Volt_i1_now = this.textBox52.Text;
                TimeV_i1_now = this.textBox51.Text;
                Volt_d2_now = this.textBox50.Text;
                TimeV_d2_now = this.textBox49.Text;
                Volt_i2_now = this.textBox48.Text;
                TimeV_i2_now = this.textBox47.Text;

                Freq_d1_now = this.textBox80.Text;
                TimeF_d1_now = this.textBox79.Text;
                Freq_i1_now = this.textBox78.Text;
                TimeF_i1_now = this.textBox77.Text;
                Freq_d2_now = this.textBox76.Text;
                TimeF_d2_now = this.textBox75.Text;
                Freq_i2_now = this.textBox46.Text;
                TimeF_i2_now = this.textBox45.Text;
            }
            // These fields are read the same way whatever dtc is.
            PactiveRate_now = this.textBox56.Text;
            RestartVmin_now = this.textBox44.Text;
            RestartVmax_now = this.textBox43.Text;
            RestartFmin_now = this.textBox42.Text;
            RestartFmax_now = this.textBox41.Text;
            QInP_now = this.textBox71.Text;
            QOutP_now = this.textBox67.Text;
            V1S_now = this.textBox72.Text;
            V2S_now = this.textBox68.Text;
            V1L_now = this.textBox70.Text;
            V2L_now = this.textBox69.Text;
            LIGridV_now = this.textBox66.Text;
            LOGridV_now = this.textBox65.Text;
            FacPoint_now= textBox108.Text;
            FacRate_now= textBox104.Text;
            PFLineP1_LP_now = this.textBox63.Text;
            // Encoded as value × 10000 + 10000, as on the VDE page, so 0.9 becomes 19000.
            PFLineP1_PF_now = (Convert.ToDouble(this.textBox64.Text) * 10000 + 10000).ToString();
            PFLineP2_LP_now = this.textBox61.Text;
            PFLineP2_PF_now = (Convert.ToDouble(this.textBox62.Text) * 10000 + 10000).ToString();
            PFLineP3_LP_now = this.textBox57.Text;
            PFLineP3_PF_now = (Convert.ToDouble(this.textBox58.Text) * 10000 + 10000).ToString();
            PFLineP4_LP_now = this.textBox59.Text;
            PFLineP4_PF_now = (Convert.ToDouble(this.textBox60.Text) * 10000 + 10000).ToString();

            // First-ticked-wins pattern over checkBox15 to checkBox11, with codes 0, 1, 2, 4 and
            // 6. With none ticked, PFModel_now keeps its earlier value.
            if (this.checkBox15.Checked)
            {
                this.checkBoxChecked();
                this.checkBox15.Checked = true;
                PFModel_now = "0";
            }

            if (this.checkBox14.Checked)
            {
                this.checkBoxChecked();
                this.checkBox14.Checked = true;
                PFModel_now = "1";
            }

            if (this.checkBox13.Checked)
            {
                this.checkBoxChecked();
                this.checkBox13.Checked = true;
                PFModel_now = "2";
            }

            if (this.checkBox12.Checked)
            {
                this.checkBoxChecked();
                this.checkBox12.Checked = true;
                PFModel_now = "4";
            }

            if (this.checkBox11.Checked)
            {
                this.checkBoxChecked();
                this.checkBox11.Checked = true;
                PFModel_now = "6";
            }
        }

        private void setCeiData()
        {
            // Runs on the worker thread. The result is cleared first so setCeiThreading can tell
            // whether anything reported back. Nothing is sent and nothing is closed if the port is
            // not open.
            sSetVdeResult = "";
            if (serialPort1.IsOpen == true)
            {
                // dtc 210, 134, 2049 and 2069 use numbers 19–42 for limits and restart values.
                // Every other dtc uses 52–67 instead.
                if (dtc == 210 || dtc == 134 || dtc == 2049 || dtc == 2069)
                {
                    setSingleData(Volt_d1, Volt_d1_now, 19, 10);
                    setSingleData(Freq_d1, Freq_d1_now, 21, 100);
                    setSingleData(Freq_i1, Freq_i1_now, 22, 100);
                    setSingleData(Volt_d2, Volt_d2_now, 35, 10);
                    setSingleData(Freq_d2, Freq_d2_now, 37, 100);
                    setSingleData(Freq_i2, Freq_i2_now, 38, 100);
                    setSingleData(RestartVmin, RestartVmin_now, 39, 10);
                    setSingleData(RestartVmax, RestartVmax_now, 40, 10);
                    setSingleData(RestartFmin, RestartFmin_now, 41, 100);
                    setSingleData(RestartFmax, RestartFmax_now, 42, 100);
                    // For 210 and 134, stage-1 rise goes to 20 and stage-2 rise to 112; for 2049
                    // and 2069 these two numbers swap, with stage 1 at 112 and stage 2 at 36.
                    if (dtc == 210 || dtc == 134)
                    {
                        setSingleData(Volt_i1, Volt_i1_now, 20, 10);
                        setSingleData(Volt_i2, Volt_i2_now, 112, 10);
                    }
                    else if (dtc == 2049 || dtc == 2069)
                    {
                        setSingleData(Volt_i1, Volt_i1_now, 112, 10);
                        setSingleData(Volt_i2, Volt_i2_now, 36, 10);
                    }
                    else
                    {
                        setSingleData(Volt_i1, Volt_i1_now, 20, 10);
                        setSingleData(Volt_i2, Volt_i2_now, 36, 10);
                    }
                }
                else
                {
                    setSingleData(Volt_d1, Volt_d1_now, 52, 10);
                    setSingleData(Volt_i1, Volt_i1_now, 80, 10);
                    setSingleData(Freq_d1, Freq_d1_now, 54, 100);
                    setSingleData(Freq_i1, Freq_i1_now, 55, 100);
                    setSingleData(Volt_d2, Volt_d2_now, 56, 10);
                    setSingleData(Volt_i2, Volt_i2_now, 57, 10);
                    setSingleData(Freq_d2, Freq_d2_now, 58, 100);
                    setSingleData(Freq_i2, Freq_i2_now, 59, 100);
                    setSingleData(RestartVmin, RestartVmin_now, 64, 10);
                    setSingleData(RestartVmax, RestartVmax_now, 65, 10);
                    setSingleData(RestartFmin, RestartFmin_now, 66, 100);
                    setSingleData(RestartFmax, RestartFmax_now, 67, 100);
                }
                
                // Trip times use factor 1 for 210 and 134, and factor 0.05 for every other dtc.
                // Other dtc values outside 2049 and 2069 also move the times from 51–58 to 68–75.
                if (dtc == 210 || dtc == 134)
                {
                    setSingleData(TimeV_d1, TimeV_d1_now, 51, 1);
                    setSingleData(TimeV_i1, TimeV_i1_now, 52, 1);
                    setSingleData(TimeV_d2, TimeV_d2_now, 53, 1);
                    setSingleData(TimeV_i2, TimeV_i2_now, 54, 1);
                    setSingleData(TimeF_d1, TimeF_d1_now, 55, 1);
                    setSingleData(TimeF_i1, TimeF_i1_now, 56, 1);
                    setSingleData(TimeF_d2, TimeF_d2_now, 57, 1);
                    setSingleData(TimeF_i2, TimeF_i2_now, 58, 1);
                }
                else if (dtc == 2049 || dtc == 2069)
                {
                    setSingleData(TimeV_d1, TimeV_d1_now, 51, 0.05);
                    setSingleData(TimeV_i1, TimeV_i1_now, 52, 0.05);
                    setSingleData(TimeV_d2, TimeV_d2_now, 53, 0.05);
                    setSingleData(TimeV_i2, TimeV_i2_now, 54, 0.05);
                    setSingleData(TimeF_d1, TimeF_d1_now, 55, 0.05);
                    setSingleData(TimeF_i1, TimeF_i1_now, 56, 0.05);
                    setSingleData(TimeF_d2, TimeF_d2_now, 57, 0.05);
                    setSingleData(TimeF_i2, TimeF_i2_now, 58, 0.05);
                }
                else
                {
                    setSingleData(TimeV_d1, TimeV_d1_now, 68, 0.05);
                    setSingleData(TimeV_i1, TimeV_i1_now, 69, 0.05);
                    setSingleData(TimeV_d2, TimeV_d2_now, 70, 0.05);
                    setSingleData(TimeV_i2, TimeV_i2_now, 71, 0.05);
                    setSingleData(TimeF_d1, TimeF_d1_now, 72, 0.05);
                    setSingleData(TimeF_i1, TimeF_i1_now, 73, 0.05);
                    setSingleData(TimeF_d2, TimeF_d2_now, 74, 0.05);
                    setSingleData(TimeF_i2, TimeF_i2_now, 75, 0.05);
                }
                // From here on every dtc sends the same calls: active power rate, frequency
                // derate, Q(v), the curve voltages and the four power-factor points.
                setSingleData(PactiveRate, PactiveRate_now, 3, 1);
                setSingleData(FacPoint, FacPoint_now, 91, 1);
                setSingleData(FacRate, FacRate_now, 100, 10);
                setSingleData(QInP, QInP_now, 113, 1);
                setSingleData(QOutP, QOutP_now, 118, 1);
                setSingleData(V1S, V1S_now, 108, 10);
                setSingleData(V2S, V2S_now, 109, 10);
                setSingleData(V1L, V1L_now, 110, 10);
                setSingleData(V2L, V2L_now, 111, 10);
                setSingleData(LIGridV, LIGridV_now, 114, 10);
                setSingleData(LOGridV, LOGridV_now, 115, 10);
                setSingleData(PFLineP1_LP, PFLineP1_LP_now, 90, 1);
                setSingleData(PFLineP1_PF, PFLineP1_PF_now, 91, 1);
                setSingleData(PFLineP2_LP, PFLineP2_LP_now, 92, 1);
                setSingleData(PFLineP2_PF, PFLineP2_PF_now, 93, 1);
                setSingleData(PFLineP3_LP, PFLineP3_LP_now, 94, 1);
                setSingleData(PFLineP3_PF, PFLineP3_PF_now, 95, 1);
                setSingleData(PFLineP4_LP, PFLineP4_LP_now, 96, 1);
                setSingleData(PFLineP4_PF, PFLineP4_PF_now, 97, 1);
                // The mode is sent after every other value. The port is then closed, so the next
                // write reopens it through OpenSelectedPort.
                setSingleData(PFModel, PFModel_now, 99, 1);
                serialPort1.Close();
            }
        }

        public void setCeiThreading()
        {

            // Marshals itself to the UI thread like setUlThreading, then writes the result, or
            // "send no data" when it is empty, to label38.
            if (this.label9.InvokeRequired)
            {
                //当一个控件的InvokeRequired属性值为真时，说明有一个创建它以外的线程想访问它
                setText d = new setText(setCeiThreading);
                this.Invoke(d);
            }
            else
            {
                if (sSetVdeResult != "")
                {
                    this.label38.Text = sSetVdeResult;
                }
                else
                {
                    this.label38.Text = "send no data";
                }
            }
        }
    }
}
