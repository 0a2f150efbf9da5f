/*
 * Drives three device features of the main form over a serial Modbus link: AFCI strength and
 * spectrum curves, a 100-entry event log, and a grid of user parameters that can be written one
 * row at a time or read in bulk. Button and grid handlers on the UI thread fill shared form fields
 * such as DicmodeLst, sType, addressSet, dataSet, bdataSet and iAdressCnt, then start a thread or
 * task, so those fields must be set before the worker starts. Workers send with modbusSend, poll
 * sRecvDataText until a reply of the expected hex length arrives, and decode it. Results go back
 * to the UI through Invoke-wrapped methods such as showchart and rTB1Show, and workers close the
 * port when they finish.
 */
using Renrano.Component;
using Renrano.Component.Cls;
using Renrano.Component.UC;
using Renrano.Core;
using Renrano.Core.Interface;
using static Renrano.Core.Service;
using Renrano.DuiHelpers;
using Renrano.ForWinform;
using Renrano.ThirdPartAssistantProcess;
using ScottPlot.Plottables;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using ShineBus.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Reflection.Emit;
using System.Runtime.Remoting.Services;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Sources;
using System.Timers;
using System.Windows.Forms;
using Timer = System.Threading.Timer;

namespace ShineBus
{
    public partial class MainForm : Form, IApplication
    {
        #region 全局变量,逻辑方法

        #region 声明一个线程 AFCI AND EVENT LOG PAGE

        /// <summary>
        /// Asks the device to capture one AFCI curve, then reads it back and shows it. The checked
        /// radio button picks the curve type, which is written to register 548. After a fixed wait,
        /// 250 values are fetched as two 125-register blocks, and they replace the chart data.
        /// </summary>
        private void getFFT()
        {
            try
            {
                string adr = ShineBus.Model.CommonHelper.DeviceAdd;
                // Nothing is sent or cleared when the port is closed.
                if (serialPort1.IsOpen)
                {

                    // Type codes follow the radio buttons in order: A strength 1, B strength 2, A
                    // FFT 3, anything else 4. Type 1 is also the starting value.
                    int type = 1;
                    if (radioButtonAStrength.Checked == true)
                    {
                        type = 1;
                    }
                    else if (radioButtonBStrength.Checked == true)
                    {
                        type = 2;
                    }
                    else if (radioButtonAFFT.Checked == true)
                    {
                        type = 3;
                    }
                    else
                    {
                        type = 4;
                    }
                    // Function 0x06 writes the single register 548 with the type code, which is
                    // what asks the device to capture.
                    modbusSend(adr, 0x06, 548, (short)type);

                    // This blocking ten-second pause runs on the worker thread and gives the
                    // device time to capture before any read is made.
                    Thread.Sleep(10000);
                    String sRslt = sRecvDataText();
                    // Registers 0–124 and 125–249 are read with function 0x1E. A block that fails
                    // comes back as 125 zeros, so the curve still has 250 points.
                    int[] datacount = getPoint(0x1E, 0, 125);
                    int[] datacount2 = getPoint(0x1E, 125, 125);
                    // Every list is emptied first. After a capture, only the list for the selected
                    // type holds values, and the other three series are drawn empty.
                    foreach (KeyValuePair<string, List<int>> keyValue in DicmodeLst)
                        keyValue.Value.Clear();
                    // Each branch joins the two blocks into one 250-value array, stores it under
                    // the key for its type code, and passes the same values to setInfo with that
                    // key. Type 2 is stored under "Afft" and type 3 under "Bstrength".
                    if (type == 1)
                    {
                        int[] backup = datacount.Concat(datacount2).ToArray();
                        DicmodeLst["Astrength"].AddRange(new List<int>(backup));
                        setInfo("Astrength", DicmodeLst["Astrength"].ToArray());
                    }
                    else if (type == 2)
                    {
                        int[] backup = datacount.Concat(datacount2).ToArray();
                        DicmodeLst["Afft"].AddRange(new List<int>(backup));
                        setInfo("Afft", DicmodeLst["Afft"].ToArray());
                    }
                    else if (type == 3)
                    {
                        int[] backup = datacount.Concat(datacount2).ToArray();
                        DicmodeLst["Bstrength"].AddRange(new List<int>(backup));
                        setInfo("Bstrength", DicmodeLst["Bstrength"].ToArray());
                    }
                    else
                    {
                        int[] backup = datacount.Concat(datacount2).ToArray();
                        DicmodeLst["Bfft"].AddRange(new List<int>(backup));
                        setInfo("Bfft", DicmodeLst["Bfft"].ToArray());
                    }
                    showchart();

                    // Closes the port this capture used; later operations reopen it through
                    // OpenSelectedPort.
                    if (serialPort1.IsOpen)
                    {
                        serialPort1.Close();
                    }
                }

                workThread.Abort();
                showchart();
            }
            catch (Exception e)
            {
                DuiHelperLog.WriteErrorLog(e);
            }
        }

        /// <summary>
        /// Sends one read request and collects the reply as a hex string, returning register values
        /// in a 125-element array. Entries past len, or the whole array when no valid reply
        /// arrives, stay 0. A len above 125 would not fit the array.
        /// </summary>
        private int[] getPoint(byte code,short addr,short len)
        {
            string adr = ShineBus.Model.CommonHelper.DeviceAdd;
            int[] str = new int[125];
                string sStrRcv = "";
                string sRslt1 = "";
                int k = 0;
                bool bModbsLen = false;
            //Modbus串口设定接收数值长度
            int iLen_ModbusRT = len * 4 + HT_LEFT;
            modbusSend(adr, code, addr, len);
            // Polls about every 5 ms, at most 200 times, appending each chunk. It stops early only
            // on an exact length match, so a reply that overshoots keeps polling until the limit
            // and is then discarded.
            while (true)
            {
                sRslt1 = sRecvDataText();
                Thread.Sleep(5);
                k++;
                if (sRslt1 != null)
                {
                    sStrRcv += sRslt1;
                    if (sStrRcv.Trim().Length == iLen_ModbusRT)
                    {
                        bModbsLen = true;
                        break;
                    }
                }
                if (k == 200)
                {
                    break;
                }
            }
            if (bModbsLen)
            {
                // Characters 2–3 are the function byte. The listed codes are function codes with
                // the high bit set, which Modbus uses for exception replies, and such a reply
                // leaves the array at zeros.
                string sCheckCode = sStrRcv.Substring(2, 2);
                if (sCheckCode != "86" && sCheckCode != "83" && sCheckCode != "84" && sCheckCode!="97")
                {
                    // Drops the first six characters (the address, function and byte-count bytes)
                    // and keeps the rest in the form field a.
                    a = sStrRcv.Remove(0, 6);
                    for (int j = 0; j < len; j++)
                    {
                        // Each register is big-endian: "01F4" gives 0x01 * 256 + 0xF4 = 500.
                        int sData = System.Convert.ToInt32(a.Substring(4 * j, 2), 16) * 256 + System.Convert.ToInt32(a.Substring(4 * j + 2, 2), 16);
                        str[j] = sData;
                    }
                }
            }
            return str;
        }
        /// <summary>
        /// 代理
        /// </summary>
        void showchart()
        {
            // Rebuilds both charts from DicmodeLst on the UI thread. Calls from worker threads are
            // marshalled through Invoke, which waits until the redraw has run.
            if (this.chart4.InvokeRequired)
            {
                setText st = new setText(showchart);
                this.Invoke(st);
            }
            else
            {
                try
                {
                    // dateTime is filled by getAFCIInfo from the saved curve files.
                    this.label863.Text = dateTime;

                    // Both charts are cleared and all four series rebuilt on every call, so
                    // redrawing twice gives the same picture. chart4 holds the strength curves and
                    // chart5 the spectra, each as A and B splines. All four keys must already
                    // exist in DicmodeLst (button63_Click adds them); a missing key throws and
                    // ends in the message box below.
                    chart4.Series.Clear();
                    chart5.Series.Clear();
                    System.Windows.Forms.DataVisualization.Charting.Series s1 = new System.Windows.Forms.DataVisualization.Charting.Series("A");//初始化Series
                    s1.Points.DataBindY(DicmodeLst["Astrength"]);//绑定数据源
                    s1.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Spline;//设置图表类型
                    this.chart4.Series.Add(s1);//添加到chart
                    chart4.ChartAreas[s1.ChartArea].AxisX.Minimum = 0;//或为任何的值，取决于你从哪里开始计数   

                    System.Windows.Forms.DataVisualization.Charting.Series s2 = new System.Windows.Forms.DataVisualization.Charting.Series("B");//初始化Series
                    s2.Points.DataBindY(DicmodeLst["Bstrength"]);//绑定数据源
                    s2.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Spline;//设置图表类型
                    chart4.Series.Add(s2);//添加到chart
                    chart4.ChartAreas[s2.ChartArea].AxisX.Minimum = 0;//或为任何的值，取决于你从哪里开始计数  

                    System.Windows.Forms.DataVisualization.Charting.Series fftA = new System.Windows.Forms.DataVisualization.Charting.Series("A");//初始化Series
                    fftA.Points.DataBindY(DicmodeLst["Afft"]);//绑定数据源
                    fftA.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Spline;//设置图表类型
                    chart5.Series.Add(fftA);//添加到chart
                    chart5.ChartAreas[fftA.ChartArea].AxisX.Minimum = 0;//或为任何的值，取决于你从哪里开始计数 

                    System.Windows.Forms.DataVisualization.Charting.Series fftB = new System.Windows.Forms.DataVisualization.Charting.Series("B");//初始化Series
                    fftB.Points.DataBindY(DicmodeLst["Bfft"]);//绑定数据源
                    fftB.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Spline;//设置图表类型
                    chart5.Series.Add(fftB);//添加到chart
                    chart5.ChartAreas[fftB.ChartArea].AxisX.Minimum = 0;//或为任何的值，取决于你从哪里开始计数 

                    // Turns the capture button back from its busy text: "reading" becomes "read",
                    // "讀取中" becomes "讀取", and any other text becomes "读取".
                    BtnGetFFT.Text = BtnGetFFT.Text == "reading" ? "read" : BtnGetFFT.Text == "讀取中" ? "讀取" : "读取";

                }
                catch (Exception e)
                {
                    MessageBox.Show(e.ToString());
                }
            }
        }
        public void rTB1Show()
        {
            // Shows dtErrLog in dataGridView3 and resets button7 from its busy text. When called
            // from the event-log worker, it goes through a synchronous Invoke.
            if (this.button7.InvokeRequired)
            {
                setText st = new setText(rTB1Show);
                this.Invoke(st);
            }
            else
            {
                this.dataGridView3.RowHeadersVisible = false;
                // getEventLog replaces dtErrLog with a new table instead of editing it, so
                // rebinding here is what makes a new read visible.
                dataGridView3.DataSource = dtErrLog;


                for (int g = 0; g < dataGridView3.ColumnCount; g++)
                {
                    //自动调整列宽
                    dataGridView3.Columns[g].AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
                }
                // Busy-to-idle text: "reading" becomes "read", "讀取中" becomes "讀取", and anything
                // else becomes "读取".
                button7.Text = button7.Text == "reading" ? "read" : button7.Text == "讀取中" ? "讀取" : "读取";
            }
        }
        #endregion
        #region AFCI
        /// <summary>
        /// Opens the AFCI page, then loads the saved curves from disk and redraws.
        /// </summary>
        private void button63_Click(object sender, EventArgs e)
        {
            try
            {
                SetBtnStyleX(button_AFCI);

                bool showTip = panelNeedAsk();

                // && binds tighter than ||, so the page switches when no prompt is needed or when
                // the user answers Yes. The curve loading below runs either way.
                if (showTip && MessageBox.Show(sTipsJump, sTipsTitle, MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes || showTip == false)
                {
                    initializeButton();
                    setPanelVisible(panel27);
                }

                // The four keys are created on the first visit and kept afterwards. getFFT,
                // showchart and getAFCIInfo all index them directly.
                if (!DicmodeLst.ContainsKey("Astrength")) DicmodeLst.Add("Astrength", new List<int>());
                if (!DicmodeLst.ContainsKey("Afft")) DicmodeLst.Add("Afft", new List<int>());
                if (!DicmodeLst.ContainsKey("Bstrength")) DicmodeLst.Add("Bstrength", new List<int>());
                if (!DicmodeLst.ContainsKey("Bfft")) DicmodeLst.Add("Bfft", new List<int>());
                // This first redraw uses the lists as they stand before the files are read.
                showchart();
                getAFCIInfo("Astrength");
                getAFCIInfo("Afft");
                getAFCIInfo("Bstrength");
                getAFCIInfo("Bfft");
                // Leaves A strength as the selected type for the next capture.
                radioButtonAStrength.Checked = true;
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// Loads the file ProgramDir\smartAnalysislog\AFCI&lt;name&gt;.txt and refills lists from
        /// its lines. Lines are matched by prefix, not by file name, so a line starting "Bfft"
        /// replaces the Bfft list whichever file it is in.
        /// </summary>
        private void getAFCIInfo(string name)
        {
            try
            {
                System.IO.StreamReader file = new System.IO.StreamReader(Renrano.Core.Service.ProgramDir+"\\smartAnalysislog\\AFCI"+name+".txt", System.Text.Encoding.Default);
                string v;

                // Every line is first checked against "datetime:", so each line must be at least
                // nine characters long. A shorter line, a missing file or a non-integer value
                // throws, which shows a message box and skips the rest of that file.
                while ((v = file.ReadLine()) != null)
                {
                    if (v.ToString().Substring(0, 9) == "datetime:")
                    {
                        // The last file with a datetime line sets dateTime. button63_Click reads
                        // the files in the order Astrength, Afft, Bstrength, Bfft.
                        dateTime = v.ToString().Remove(0, 9);
                    }
                     if (v.ToString().Substring(0, 4) == "Astr")
                     {
                        // Only the text between the first and second colon is parsed:
                        // "Astrength:3,5,8" gives the list 3, 5, 8.
                        string[] valueTmp2 = v.ToString().Split(':');
                        DicmodeLst["Astrength"].Clear();
                        DicmodeLst["Astrength"].AddRange(Array.ConvertAll < string, int>(valueTmp2[1].Split(','), str => int.Parse(str)));
                    }
                    if (v.ToString().Substring(0, 4) == "Afft")
                    {
                        string[] valueTmp2 = v.ToString().Split(':');
                        DicmodeLst["Afft"].Clear();
                        DicmodeLst["Afft"].AddRange(Array.ConvertAll<string, int>(valueTmp2[1].Split(','), str => int.Parse(str)));
                    }
                    if (v.ToString().Substring(0, 4) == "Bstr")
                    {
                        string[] valueTmp2 = v.ToString().Split(':');
                        DicmodeLst["Bstrength"].Clear();
                        DicmodeLst["Bstrength"].AddRange(Array.ConvertAll<string, int>(valueTmp2[1].Split(','), str => int.Parse(str)));
                    }
                    if (v.ToString().Substring(0, 4) == "Bfft")
                    {
                        string[] valueTmp2 = v.ToString().Split(':');
                        DicmodeLst["Bfft"].Clear();
                        DicmodeLst["Bfft"].AddRange(Array.ConvertAll<string, int>(valueTmp2[1].Split(','), str => int.Parse(str)));
                    }
                }
                file.Close();
            }
            catch(Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }
  
        /// <summary>
        /// The four radio handlers only redraw. The selection itself is read by getFFT when a
        /// capture starts.
        /// </summary>
        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        {
            showchart();
        }
        private void radioButton2_CheckedChanged(object sender, EventArgs e)
        {
            showchart();
        }

        private void radioButton3_CheckedChanged(object sender, EventArgs e)
        {
            showchart();
        }

        private void radioButton4_CheckedChanged(object sender, EventArgs e)
        {
            showchart();
        }
        #endregion

        #region EventLog

        /// <summary>
        /// Toggles the event-log read. The idle texts "读取", "讀取" and "Read" start getEventLog on a
        /// new thread; any other text is treated as busy and closes the port.
        /// </summary>
        private void button7_Click(object sender, EventArgs e)
        {
            try
            {
                Thread thread1 = null;
                if (button7.Text == "读取" || button7.Text == "讀取" || button7.Text == "Read")
                {
                    dataGridView3.DataSource = null;

                    // Port settings are reset and the port opened before the worker starts,
                    // because getEventLog does nothing when the port is closed.
                    ResetToDefaultSettings();
                    if (serialPort1.IsOpen == false)
                    {
                        OpenSelectedPort();
                    }

                    ThreadStart threadStart = new ThreadStart(getEventLog);
                    // 创建子线程
                    thread1 = new Thread(threadStart);

                    // 启动线程
                    thread1.Start();
                    // The busy text is shown only if the port actually opened. "Read" becomes
                    // "reading", "讀取" becomes "讀取中", and "读取" becomes "读取中".
                    if (serialPort1.IsOpen)
                    {
                        button7.Text = button7.Text == "Read" ? "reading" : button7.Text == "讀取" ? "讀取中" : "读取中";
                    }
                }
                else
                {
                    if (button7.Text == "读取中")
                    {
                        if (thread1 != null)
                        {
                            thread1.Abort();
                            serialPort1.Close();
                        }
                        // When label1 shows "埠：", the idle text returns as "讀取"; otherwise it
                        // returns as "读取".
                        button7.Text = label1.Text != "埠：" ? "读取" : "讀取";
                    }
                    else
                    {
                        // Any other busy text, such as "reading" or "讀取中", comes back as "Read".
                        button7.Text = "Read";
                    }
                    if (thread1 != null) thread1.Abort();
                    serialPort1.Close();
                }

            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Switches to the event-log page. It asks first when panelNeedAsk returns true, with the
        /// same operator precedence as the AFCI handler.
        /// </summary>
        private void BtnEventlog_Click(object sender, EventArgs e)
        {
            try
            {
                SetBtnStyleX(BtnEventlog);
                //如果有需要，出提示
                bool showTip = panelNeedAsk();

                if (showTip && MessageBox.Show(sTipsJump, sTipsTitle, MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes || showTip == false)
                {
                    initializeButton();
                    setPanelVisible(panel28);
                }
            }

            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Reads 100 event records of 102 registers each, builds a table with one row per record,
        /// moves the time column to the front and shows it. The table is rebuilt only when all 100
        /// records arrive; otherwise the current dtErrLog is shown again.
        /// </summary>
        private void getEventLog()
        {
            try
            {
                // Set when the current record gets a full reply; cleared before each record, so
                // the first record with no valid reply stops the loop.
                bool bAdd = false;
                string adr = ShineBus.Model.CommonHelper.DeviceAdd;


                if (serialPort1.IsOpen)
                {
                    string result = "";
                    // Record i starts at register 32768 + 102 * i. Record 2 therefore starts at
                    // 32972, and record 99 covers 42866–42967.
                    for (int i = 0; i < 100; i++)
                    {
                        bAdd = false;
                        // Each record gets up to four attempts. The j == 3 check below only
                        // repeats the loop bound.
                        for (int j = 0; j < 4; j++)
                        {
                            // The (short) cast keeps the low 16 bits, so base address 32768 goes
                            // out as 0x8000.
                            modbusSend(adr, 0x03, (short)(32768 + 102 * i), (short)102);

                            string sStrRcv = "";
                            string sRslt1 = "";
                            int k = 0;
                            while (true)
                            {
                                sRslt1 = sRecvDataText();
                                Thread.Sleep(5);
                                k++;
                                if (sRslt1 != null)
                                {
                                    sStrRcv += sRslt1;
                                    // 418 hex characters is (3 header bytes + 204 data bytes + 2
                                    // CRC bytes) * 2.
                                    if (sStrRcv.Trim().Length == 418)
                                    { 
                                        break;
                                    }
                                }
                                if (k == 100)
                                {
                                    break;
                                }
                            }
                            // bAdd is set by any reply of the right length, even an exception
                            // reply. Only a non-exception reply is appended and ends the retries;
                            // an exception reply lets the next attempt run.
                            if (sStrRcv != null && sStrRcv.Length == 418)
                            {
                                bAdd = true;
                                string sCheckCode = sStrRcv.Substring(2, 2);
                                if (sCheckCode != "86" && sCheckCode != "83" && sCheckCode != "84")
                                {
                                    // Characters 6–413 are the 408 data characters, with the
                                    // header and CRC dropped.
                                    string d = sStrRcv.Substring(6, 408);
                                    result += d;
                                    break;
                                }
                            }
                            if(j==3)
                            {
                                break;
                            }
                        }
                        // A record with no full-length reply after four attempts ends the read.
                        // rTB1Show then redisplays the current dtErrLog and resets the button.
                        if (!bAdd)
                        {
                            rTB1Show();
                            break;
                        }
                    }
                    // 40800 = 100 * 408, so parsing happens only when every record was appended.
                    if (result.Length == 40800)
                    {
                        for (int i = 0; i < 100; i++)
                        {
                            string x = result;
                            eventRecord[i, 0] = (i + 1).ToString();
                            // Registers 0–98 of each record fill columns 1–99 as decimal strings,
                            // paired big-endian: bytes 0x12 0x34 give 4660.
                            for (int j = 0; j < 99; j++)
                            {
                                int temp = System.Convert.ToInt32(x.Substring(408 * i+4*j, 2), 16);
                                int temp1 = System.Convert.ToInt32(x.Substring(408 * i + 4 * j+2, 2), 16);

                                eventRecord[i, j + 1] = (temp * 256 + temp1).ToString();
                            }
                            // The last six bytes of the record (characters 396–407) are year,
                            // month, day, hour, minute and second. Each is shown as two decimal
                            // digits, with "20" in front of the year, so a byte 0x09 becomes "09".
                            int bt = System.Convert.ToInt32(x.Substring(408 * i + 396, 2), 16);
                            int by = System.Convert.ToInt32(x.Substring(408 * i + 398, 2), 16);
                            int ch = System.Convert.ToInt32(x.Substring(408 * i + 400, 2), 16);
                            int cm = System.Convert.ToInt32(x.Substring(408 * i + 402, 2), 16);
                            int ct = System.Convert.ToInt32(x.Substring(408 * i + 404, 2), 16);
                            int dd = System.Convert.ToInt32(x.Substring(408 * i + 406, 2), 16);
                            eventRecord[i, 100] = "20" + bt.ToString().PadLeft(2,'0') + "-" + by.ToString().PadLeft(2, '0') + "-" + ch.ToString().PadLeft(2, '0') + " " + cm.ToString().PadLeft(2, '0') + ":" + ct.ToString().PadLeft(2, '0') + ":" + dd.ToString().PadLeft(2, '0');
                            // The table is built once, on the last record, after all 100 rows of
                            // eventRecord are filled.
                            if (i == 99)
                            {
                                dtErrLog = new System.Data.DataTable();
                                dtErrLog.Columns.Add("NO.", typeof(string));
                                dtErrLog.Columns.Add("Event ID", typeof(string));
                                // With eventRecord W columns wide, the table gets NO., Event ID, W
                                // − 3 data columns and Time, W columns in total. Each array column
                                // therefore lands in the table column of the same index.
                                for (int k = 0; k < eventRecord.GetLength(1)-3; k++)

                                {
                                    dtErrLog.Columns.Add("data" + (k+ 1).ToString(), typeof(string));
                                }
                                dtErrLog.Columns.Add("Time", typeof(string));
                                for (int j = 0; j < eventRecord.GetLength(0); j++)
                                {
                                    DataRow dr = dtErrLog.NewRow();//创建一行
                                    for (int k = 0; k < eventRecord.GetLength(1); k++)
                                    {
                                        dr[k] = eventRecord[j, k];//将二位数组的内容放入对应的行列，两个for循环加赋值遍历完二维数组
                                    }
                                    dtErrLog.Rows.Add(dr);//新行加入datatable中  
                                }
                                // Moves the last column, Time, to the front by copying into a new
                                // table whose first column is Time, followed by the other columns
                                // in their old order.
                                DataColumn denseDataColumn = dtErrLog.Columns[dtErrLog.Columns.Count - 1];
                                DataTable dtCopy = new DataTable();
                                dtCopy.Columns.Add(denseDataColumn.ColumnName, denseDataColumn.DataType);
                                for (int p = 0; p < dtErrLog.Columns.Count - 1; p++)
                                {
                                    dtCopy.Columns.Add(dtErrLog.Columns[p].ColumnName, dtErrLog.Columns[p].DataType);

                                }
                                foreach (DataRow dataRow in dtErrLog.Rows)
                                {
                                    DataRow itemCopy = dtCopy.NewRow();
                                    //上述方法将新插入的列值置为null值，所以现在赋值，对行进行复制
                                    itemCopy[0] = dataRow[denseDataColumn.ColumnName];
                                    for (int q = 0; q < dtErrLog.Columns.Count - 1; q++)
                                    {
                                        itemCopy[q + 1] = dataRow[q];
                                    }

                                    dtCopy.Rows.Add(itemCopy);
                                }

                                // dtErrLog now runs Time, NO., Event ID, then the data columns.
                                dtErrLog = dtCopy;

                                rTB1Show();
                            }
                        }
                    }
                    // The port is closed after both complete and partial reads.
                    if (serialPort1.IsOpen)
                    {
                        serialPort1.Close();
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
            if (workThread != null) workThread.Abort();
            
        }
        /// <summary>
        /// Exports dataGridView3 with no row selection, using the result of DgvToString as the path
        /// for DataGridViewToCSV_Int. A return of 0 reports failure, 1 reports success, and 2 or
        /// any other value shows nothing.
        /// </summary>
        private void ExportDatagridview3_Click(object sender, EventArgs e)
        {
            List<int> selectedList = null;

            string epTxtPath = FileExport.DgvToString(dataGridView3, selectedList);
            int ret = FileExport.DataGridViewToCSV_Int(dataGridView3, epTxtPath, selectedList);
            switch (ret)
            {
                case 0:
                    MessageBox.Show("导出失败");
                    break;
                case 1:
                    MessageBox.Show("导出成功");
                    break;
                case 2:
                default:
                    break;
            }
        }
        #endregion

        #region read all the setting
        #region 获取Excel数据，放置于ds
        /// <summary>
        /// Keeps only the first table that ExcelHelper.ReadFromExcel returns for the file, storing
        /// it in dt01.
        /// </summary>
        public void GetDataTable1(string path)
        {
            dt01 = ExcelHelper.ReadFromExcel(path)[0];
        }
        #endregion

        #region 读取Excle表格数据显示于Datagridview中
        /// <summary>
        /// Clicking column 10 of a row writes that row's value to the device. Cells are read as 3
        /// address, 4 type, 5 scale, 6 offset and 9 value. The encoded value is left in the shared
        /// fields dataSet and bdataSet, and then setParams runs on workThread.
        /// </summary>
        private void dataGridView2_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                RowIndex = e.RowIndex;
                int ColumnIndex = e.ColumnIndex;
                // Header clicks have row index -1 and are ignored.
                if (RowIndex == -1)
                {
                    return;
                }
                if (ColumnIndex== 10)
                {
                    int rowCount = dataGridView2.RowCount;
                    // A cell whose Value is null throws here and is only logged by the outer
                    // catch.
                    sAdress = dataGridView2.Rows[RowIndex].Cells[3].Value.ToString();
                    sType = dataGridView2.Rows[RowIndex].Cells[4].Value.ToString();
                    sScale = dataGridView2.Rows[RowIndex].Cells[5].Value.ToString();
                    sOffset = dataGridView2.Rows[RowIndex].Cells[6].Value.ToString();
                    sParamSet = dataGridView2.Rows[RowIndex].Cells[9].Value.ToString();

                    if (sParamSet == null || sParamSet == "")
                    {
                        MessageBox.Show("请输入数值");
                        return;
                    }
                    try
                    {
                        iParamSet = Convert.ToDouble(sParamSet);
                        dScale = Convert.ToDouble(sScale);
                        iOffset = Convert.ToInt32(sOffset);
                        addressSet = Convert.ToInt32(sAdress);

                        // This bool test is exact, while the type checks below ignore case and
                        // surrounding spaces.
                        if (sType != "bool")
                        {
                            // Non-bool values are stored as (value − offset) / scale, rounded by
                            // Convert.ToInt32 to the nearest integer with ties to even. Value 50,
                            // offset 10 and scale 2 give 20; value 5, offset 0 and scale 2 give
                            // 2.5, which rounds to 2.
                            dataSet = Convert.ToInt32((iParamSet - iOffset) / dScale);
                        }
                        else
                        {
                            // The offset column acts as a bit position for bool rows, as in the
                            // edit path. Offset 3 with value 1 gives 8.
                            dataSet = (int)(Math.Pow(2, iOffset) * iParamSet);
                        }
                        if (sType.ToLower().Trim() == "uint32" || sType.ToLower().Trim() == "int32")
                        {
                            // 32-bit types are also split into four bytes, lowest first: 70000
                            // (0x00011170) gives 0x70, 0x11, 0x01, 0x00.
                            bdataSet[0] = (byte)dataSet;
                            bdataSet[1] = (byte)(dataSet >> 8);
                            bdataSet[2] = (byte)(dataSet >> 16);
                            bdataSet[3] = (byte)(dataSet >> 24);
                        }
                        if (sType.ToLower().Trim() == "bool")
                        {
                            //判断两个update address是否相同
                            for (int i = 0; i < rowCount; i++)
                            {
                                string sPa = dataGridView2.Rows[i].Cells[3].Value.ToString();
                                string sOf = dataGridView2.Rows[i].Cells[6].Value.ToString();

                                // Adds in the bits of other rows on the same address, so several
                                // bool rows share one register value. Empty cells count as 0.
                                if (sPa == sAdress && sOf != sOffset)
                                {
                                    string sPaset = dataGridView2.Rows[i].Cells[9].Value.ToString();
                                    int oValue = sPaset == "" ? 0 : Convert.ToInt32(sPaset);
                                    dataSet = (int)Math.Pow(2, Convert.ToInt32(sOf)) * oValue + dataSet;
                                }
                            }
                        }
                    }
                    catch (Exception eer)
                    {
                        MessageBox.Show(eer.ToString());
                        return;
                    }


                    // The shared fields must be set before the thread starts, because setParams
                    // reads them instead of taking arguments.
                    ResetToDefaultSettings();
                    OpenSelectedPort();
                    ThreadStart threadStart = null;


                    threadStart = new ThreadStart(setParams);


                    workThread = new Thread(threadStart);
                    workThread.Start();
                }
            }
            catch (Exception eR)
            {
                DuiHelperLog.WriteErrorLog(eR);
            }
        }
        /// <summary>
        /// Same as the send click, triggered when editing of column 9 ends. Bool rows are packed
        /// as value * 2^offset.
        /// </summary>
        private void dataGridView2_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                RowIndex = e.RowIndex;
                int ColumnIndex = e.ColumnIndex;
                if (RowIndex == -1)
                {
                    return;
                }
                // Ending an edit in the value column starts a write immediately, with no send
                // click needed.
                if (ColumnIndex == 9)
                {
                    int rowCount = dataGridView2.RowCount;
                    sAdress = dataGridView2.Rows[RowIndex].Cells[3].Value.ToString();
                    sType = dataGridView2.Rows[RowIndex].Cells[4].Value.ToString();
                    sScale = dataGridView2.Rows[RowIndex].Cells[5].Value.ToString();
                    sOffset = dataGridView2.Rows[RowIndex].Cells[6].Value.ToString();

                    sParamSet = dataGridView2.Rows[RowIndex].Cells[9].Value.ToString();
                    if (sParamSet == null || sParamSet == "")
                    {
                        MessageBox.Show("请输入数值");
                        return;
                    }
                    try
                    {
                        iParamSet = Convert.ToDouble(sParamSet);
                        dScale = Convert.ToDouble(sScale);
                        iOffset = Convert.ToInt32(sOffset);
                        addressSet = Convert.ToInt32(sAdress);
                        if (sType != "bool")
                        {
                            dataSet = Convert.ToInt32((iParamSet - iOffset) / dScale);
                        }
                        else
                        {
                            dataSet = (int)(Math.Pow(2, iOffset) * iParamSet);
                        }
                        if (sType.ToLower().Trim() == "uint32" || sType.ToLower().Trim() == "int32")
                        {
                            bdataSet[0] = (byte)dataSet;
                            bdataSet[1] = (byte)(dataSet >> 8);
                            bdataSet[2] = (byte)(dataSet >> 16);
                            bdataSet[3] = (byte)(dataSet >> 24);
                        }
                        if (sType.ToLower().Trim() == "bool")
                        {
                            //判断两个update address是否相同
                            for (int i = 0; i < rowCount; i++)
                            {
                                string sPa = dataGridView2.Rows[i].Cells[3].Value.ToString();
                                string sSc = dataGridView2.Rows[i].Cells[5].Value.ToString();
                                string sOf = dataGridView2.Rows[i].Cells[6].Value.ToString();

                                // The packing matches the click handler. For example, this row
                                // with offset 0 and value 1, plus another row on the same address
                                // with offset 2 and value 1, gives 1 + 4 = 5.
                                if (sPa == sAdress && sOf != sOffset)
                                {
                                    string sPaset = dataGridView2.Rows[i].Cells[9].Value.ToString();
                                    int oValue = 0;
                                    if (sPaset != null && sPaset != "")
                                    {
                                        oValue = Convert.ToInt32(sPaset);
                                    }

                                    int sscale = Convert.ToInt32(sSc);
                                    int so = Convert.ToInt32(sOf);
                                    int sPow = (int)Math.Pow(2, so) * oValue;
                                    dataSet = sPow + dataSet;
                                }
                            }
                        }
                    }
                    catch (Exception px)
                    {
                        MessageBox.Show(px.ToString());
                        return;
                    }



                    // Every finished edit starts its own new workThread write.
                    ResetToDefaultSettings();
                    OpenSelectedPort();
                    ThreadStart threadStart = null;

                    threadStart = new ThreadStart(setParams);

                    // 创建子线程
                    workThread = new Thread(threadStart);

                    // 启动线程
                    workThread.Start();
                }
            }
            catch (Exception eR)
            {
                DuiHelperLog.WriteErrorLog(eR);
            }

        }


        /// <summary>
        /// On any value change, every cell outside the last two columns is made read-only, so only
        /// those two columns stay editable.
        /// </summary>
        private void dataGridView2_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                for (int j = 0; j < dataGridView2.ColumnCount - 2; j++)
                {
                    for (int i = 0; i < dataGridView2.RowCount; i++)
                    {
                        dataGridView2.Rows[i].Cells[j].ReadOnly = true;
                    }
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }
        #endregion

        #region 讀取客戶自定義數據

        /// <summary>
        /// Reads every register block up to the highest address in the grid on a background task,
        /// then fills the grid through showReaddtgv2. The continuation runs whether the read
        /// succeeded or threw; it closes the port and re-enables the button on the UI thread.
        /// </summary>
        private void button70_Click(object sender, EventArgs e)
        {
            ResetToDefaultSettings();
            if (serialPort1.IsOpen == false)
                OpenSelectedPort();

            button70.Enabled = false;
            Task.Factory.StartNew<bool>(() =>
            {
                RowCnt = dataGridView2.RowCount;

                // A negative RowIndex is clamped to 0.
                RowIndex = RowIndex < 0 ? 0 : RowIndex;
                iAdressMax = 0;
                for (int i = 0; i < RowCnt; i++)
                {
                    sAdress = dataGridView2.Rows[i].Cells[3].Value.ToString();
                    int iAdr = Convert.ToInt32(sAdress);
                    // iAdressMax is the highest address of the grid's rows at this read.
                    if (iAdr > iAdressMax)
                    {
                        iAdressMax = iAdr;
                    }
                }
                // This is the number of 125-register blocks counted from address 0. A highest
                // address of 300 gives 300 / 125 + 1 = 3 blocks, covering 0–374.
                iAdressCnt = iAdressMax / 125 + 1;
                bool getparasuccess = getParams();
                this.showReaddtgv2();
                return getparasuccess;
            }).ContinueWith((t) =>
            {
                if (serialPort1.IsOpen)
                    serialPort1.Close();
                // BeginInvoke posts the re-enable to the UI thread, because the continuation runs
                // on a pool thread.
                this.BeginInvoke(new Action(() => button70.Enabled = true));
            });
        }
        /// <summary>
        /// Reads iAdressCnt blocks of 125 holding registers with function 3, block i starting at
        /// 125 * i, and joins their data into sAllData at four hex characters per register. Returns
        /// false on the first block without a full reply, or on an exception.
        /// </summary>
        private bool getParams()
        {
            try
            {
                string adr = ShineBus.Model.CommonHelper.DeviceAdd;
                sAllData = "";  // 每次按下 Read 重置


                for (int i = 0; i < iAdressCnt; i++)
                {
                    modbusSend(adr, 3, (short)(125 * i), 125);

                    string sStrRcv = "";
                    string sRslt1 = "";
                    int k = 0;
                    bool bModbsLen = false;
                    while (true)
                    {
                        sRslt1 = sRecvDataText();
                        Thread.Sleep(5);
                        k++;
                        if (sRslt1 != null)
                        {
                            sStrRcv += sRslt1;
                            // 510 hex characters is 3 header bytes, 250 data bytes and 2 CRC
                            // bytes; characters 6–505 are the data.
                            if (sStrRcv.Trim().Length == 510)
                            {
                                bModbsLen = true;
                                break;
                            }
                        }
                        if (k == 200)
                        {
                            break;
                        }
                    }
                    // A block that timed out ends the read at once with false, and sAllData keeps
                    // the blocks read so far.
                    if (bModbsLen)
                    {
                        string sCheckCode = sStrRcv.Substring(2, 2);
                        // An exception reply adds nothing for that block, and the loop goes on to
                        // the next block.
                        if (sCheckCode != "86" && sCheckCode != "83" && sCheckCode != "84")
                        {
                            string sData1 = sStrRcv.Substring(6, 500);
                            sAllData += sData1;
                        }
                    }
                    else
                        return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Runs on workThread and writes the value prepared by the grid handlers. 16-bit and other
        /// types, bool included, go out as one register with function 6; 32-bit types go out as two
        /// registers from bdataSet through modbusSend10. There are up to four attempts, and
        /// showdtgv2 is called with the outcome in result.
        /// </summary>
        private void setParams()
        {
            string adr = ShineBus.Model.CommonHelper.DeviceAdd;

            if (serialPort1.IsOpen)
            {
                // result is a form field; clearing it keeps an earlier outcome from carrying over.
                result = "";

                for (int i = 0; i < 4; i++)
                {
                    if (sType == "uint16" || sType == "int16")
                    {
                        // (short) keeps the low 16 bits, so a uint16 value of 40000 is sent as
                        // -25536, which has the same bits, 0x9C40.
                        modbusSend(adr, 6, (short)addressSet, (short)dataSet);
                    }
                    else if (sType == "uint32" || sType == "int32")
                    {
                        modbusSend10(adr, (short)addressSet, 2, bdataSet);
                    }
                    else
                    {
                        modbusSend(adr, 6, (short)addressSet, (short)dataSet);
                    }
                    // 150 ms is the only wait. A reply that is not complete by then counts as a
                    // failed attempt.
                    Thread.Sleep(150);

                    String sRslt = sRecvDataText();
                    // A write echo is 8 bytes, or 16 hex characters. The CRC that crcHL computes
                    // over the first 12 characters, with its two parts joined, must equal the last
                    // 4 characters, ignoring case.
                    if (sRslt != null && sRslt.Length == 16)
                    {
                        string sCKecode = sRslt.Substring(0, 12);
                        byte[] bCKecode = CRCHelper.strToHexByte(sCKecode);
                        string[] sCKecode2 = crcHL(bCKecode);

                        string sp = sRslt.Substring(12, 4);
                        if (sRslt != null && sp.Trim().ToUpper() == (sCKecode2[0] + sCKecode2[1]).Trim().ToUpper())
                        {


                            // Function byte 06 or 10 confirms a single- or multi-register write.
                            // Any other function byte with a valid CRC simply retries.
                            string sCheckCode = sRslt.Substring(2, 2);
                            if (sCheckCode == "06")
                            {
                                result = "成功！";
                                break;
                            }
                            if (sCheckCode == "10")
                            {
                                result = "成功！";
                                break;
                            }

                        }
                    }
                }
                // Four attempts without a confirmed echo leave result empty, which is turned into
                // "失败！".
                if (result == null || result == "")
                {
                    result = "失败！";
                }
                showdtgv2();

                if (serialPort1.IsOpen)
                {
                    serialPort1.Close();
                }
            }
            workThread.Abort();
        }

        /// <summary>
        /// Sends a ready-made frame bytesss and waits for the device's write echo, retrying up to
        /// four times with 300 ms between send and read. Returns "成功！" on a confirmed 06 or 10 echo
        /// and an empty string otherwise, never "失败！". The body runs inside HelperWin.UpdateUI on
        /// this form.
        /// </summary>
        private string setCustomParams(ushort address, byte[] bytesss)
        {
            string result = string.Empty;

            Renrano.Component.HelperWin.UpdateUI(this, () =>
            {
                try
                {
                    // The port settings are reset and the port is reopened on each call, then
                    // closed again after the attempts.
                    ResetToDefaultSettings();
                    OpenSelectedPort();

                    string adr = ShineBus.Model.CommonHelper.DeviceAdd;
                    if (serialPort1.IsOpen)
                    {
                        for (int i = 0; i < 4; i++)
                        {
                            if (serialPort1.IsOpen)
                            {
                                serialPort1.Write(bytesss, 0, bytesss.Length);
                                // AddData receives the frame's second byte as decimal text.
                                AddData("S", bytesss, 0, bytesss[1].ToString());
                                // When file recording is on, the frame is also passed on as
                                // hyphenated hex, such as "01-06-00-0A".
                                if (UC_RecordCommunicationLog.IsRecordFile)
                                    UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(BitConverter.ToString(bytesss), true);
                            }
                            Thread.Sleep(300);

                            String sRslt = sRecvDataText();
                            // This is the same 16-character echo and CRC check that setParams
                            // uses.
                            if (sRslt != null && sRslt.Length == 16)
                            {
                                string sCKecode = sRslt.Substring(0, 12);
                                byte[] bCKecode = CRCHelper.strToHexByte(sCKecode);
                                string[] sCKecode2 = crcHL(bCKecode);

                                string sp = sRslt.Substring(12, 4);
                                if (sRslt != null && sp.Trim().ToUpper() == (sCKecode2[0] + sCKecode2[1]).Trim().ToUpper())
                                {
                                    string sCheckCode = sRslt.Substring(2, 2);
                                    if (sCheckCode == "06")
                                    {
                                        result = "成功！";
                                        break;
                                    }
                                    if (sCheckCode == "10")
                                    {
                                        result = "成功！";
                                        break;
                                    }
                                }
                            }
                        }

                        if (serialPort1.IsOpen)
                        {
                            serialPort1.Close();
                        }
                    }
                }
                catch (Exception ex)
                {
                    DuiHelperLog.WriteErrorLog(ex);
                }
            });

            return result;
        }
        #endregion
        #endregion
    }
    #endregion
}
