/*
 * Reads I-V and P-V curve data from a device on serialPort1 and plots it on two ZedGraph panes,
 * with a cross-hair that follows the mouse on each. The IvPvCurve methods first write one register
 * with modbusSend10, wait a fixed time, and drain the port with rcv. They then fetch 51
 * voltage/current pairs per block through getIvPv into the shared PV_volts, PV_currs and pps
 * jagged arrays. The dataDisplay methods redraw the curves from those arrays, marshalling to the
 * UI thread, and the setMaxAxis helpers size the axes. Each reading path ends by closing the port
 * and aborting workThread.
 */
using Renrano.Component;
using Renrano.Component.Cls;
using Renrano.Component.UploadData;
using Renrano.Core;
using Renrano.DuiHelpers;
using Renrano.Shinebus.Helper;
using Renrano.ThirdPartAssistantProcess;
using ShineBus.SerialPortHelper;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ZedGraph;
using Label = System.Windows.Forms.Label;
using Renrano.ForWinform;

namespace ShineBus
{
    public partial class FrmSmartDetection : Form
    {
        /// <summary>
        /// //标记位置new add
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void zgc_MouseMove(object sender, MouseEventArgs e)
        {
            // Each mouse-move event blocks the handler for 20 ms before any redraw happens.
            Thread.Sleep(20);
            double x, y;
            // Converts the pixel position of the mouse into graph coordinates on the primary pane,
            // so the range test below and the cross-hair both work in data units.
            zedGraphControl.GraphPane.ReverseTransform(e.Location, out x, out y);
            //这个bool值中包含X和Y是否在范围内的属性，也表示鼠标所在的Pane有无绘图无定义，造成的问题，如果不控制在范围内就会抛出异常
            if ((x < zedGraphControl.GraphPane.XAxis.Scale.Min || x > zedGraphControl.GraphPane.XAxis.Scale.Max) ||
                (y < zedGraphControl.GraphPane.YAxis.Scale.Min || y > zedGraphControl.GraphPane.YAxis.Scale.Max))
            {
                // new EventArgs() is not a MouseEventArgs, so overload resolution picks the
                // (object, EventArgs) overload rather than this one; that overload only removes
                // the cross-hair, so leaving the plot area clears it instead of drawing outside
                // the scales.
                zgc_MouseMove(new object(), new EventArgs());
            }
            else
            {
                //删除旧的画线
                if (CrossHairX != null && CrossHairY != null)
                {
                    // CrossHairX/CrossHairY being non-null marks that a cross-hair was drawn
                    // before; xHairOld/yHairOld hold those two LineObj instances so they can be
                    // removed by reference before new ones are added.
                    zedGraphControl.GraphPane.GraphObjList.Remove(xHairOld);
                    zedGraphControl.GraphPane.GraphObjList.Remove(yHairOld);
                }

                // The horizontal line spans the full X scale at the mouse's Y, and the vertical
                // line spans the full Y scale at the mouse's X, which together form the
                // cross-hair.
                LineObj lo1 = new LineObj(zedGraphControl.GraphPane.XAxis.Scale.Min, y,
                zedGraphControl.GraphPane.XAxis.Scale.Max, y);
                LineObj lo2 = new LineObj(x, zedGraphControl.GraphPane.YAxis.Scale.Min,
                x, zedGraphControl.GraphPane.YAxis.Scale.Max);

                zedGraphControl.GraphPane.GraphObjList.Add(lo1);
                xHairOld = lo1;//保留本次绘图，以便之后的删除

                zedGraphControl.GraphPane.GraphObjList.Add(lo2);
                yHairOld = lo2;//保留本次绘图，以便之后的删除

                // Storing the coordinates makes the null check above true on the next move, so the
                // lines added here are removed then.
                CrossHairY = y;
                CrossHairX = x;
                // "#0.0" keeps one decimal with at least one integer digit, e.g. x = 3.14159, y =
                // 0.06 gives "(X: 3.1,Y: 0.1)".
                label1.Text = "(X: " + x.ToString("#0.0") + ",Y: " + y.ToString("#0.0") + ")";
                zedGraphControl.Refresh();
            }
        }
        /// <summary>
        /// //鼠标离开Zed区域自动还原画线
        /// new add
        /// </summary>
        /// <param name="v"></param>
        /// <param name="eventArgs"></param>
        private void zgc_MouseMove(object v, EventArgs eventArgs)
        {
            // Only removes lines when a cross-hair was recorded; the coordinates are not reset
            // here, so later calls still try to remove the same objects from the list.
            if (CrossHairX != null && CrossHairY != null)
            {
                zedGraphControl.GraphPane.GraphObjList.Remove(xHairOld);
                zedGraphControl.GraphPane.GraphObjList.Remove(yHairOld);
                zedGraphControl.Refresh();
            }
        }
        /// <summary>
        /// //标记位置new add
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void zgc2_MouseMove(object sender, MouseEventArgs e)
        {
            // Same cross-hair logic as zgc_MouseMove, applied to zedGraphControl1; it shares
            // xHairOld, yHairOld, CrossHairX, CrossHairY and label1 with the first graph's
            // handler.
            Thread.Sleep(20);
            double x, y;
            zedGraphControl1.GraphPane.ReverseTransform(e.Location, out x, out y);
            //这个bool值中包含X和Y是否在范围内的属性，也表示鼠标所在的Pane有无绘图无定义，造成的问题，如果不控制在范围内就会抛出异常
            if ((x < zedGraphControl1.GraphPane.XAxis.Scale.Min || x > zedGraphControl1.GraphPane.XAxis.Scale.Max) ||
                (y < zedGraphControl1.GraphPane.YAxis.Scale.Min || y > zedGraphControl1.GraphPane.YAxis.Scale.Max))
            {
                // Resolves to the (object, EventArgs) overload below, which strips the cross-hair
                // from zedGraphControl1 when the pointer is outside the scales.
                zgc2_MouseMove(new object(), new EventArgs());
            }
            else
            {
                //删除旧的画线
                if (CrossHairX != null && CrossHairY != null)
                {
                    zedGraphControl1.GraphPane.GraphObjList.Remove(xHairOld);
                    zedGraphControl1.GraphPane.GraphObjList.Remove(yHairOld);
                }

                LineObj lo1 = new LineObj(zedGraphControl1.GraphPane.XAxis.Scale.Min, y,
                zedGraphControl1.GraphPane.XAxis.Scale.Max, y);
                LineObj lo2 = new LineObj(x, zedGraphControl1.GraphPane.YAxis.Scale.Min,
                x, zedGraphControl1.GraphPane.YAxis.Scale.Max);

                zedGraphControl1.GraphPane.GraphObjList.Add(lo1);
                xHairOld = lo1;//保留本次绘图，以便之后的删除

                zedGraphControl1.GraphPane.GraphObjList.Add(lo2);
                yHairOld = lo2;//保留本次绘图，以便之后的删除

                CrossHairY = y;
                CrossHairX = x;
                label1.Text = "(X: " + x.ToString("#0.0") + ",Y: " + y.ToString("#0.0") + ")";
                zedGraphControl1.Refresh();
            }
        }
        /// <summary>
        /// //鼠标离开Zed区域自动还原画线
        /// new add
        /// </summary>
        /// <param name="v"></param>
        /// <param name="eventArgs"></param>
        private void zgc2_MouseMove(object v, EventArgs eventArgs)
        {
            if (CrossHairX != null && CrossHairY != null)
            {
                zedGraphControl1.GraphPane.GraphObjList.Remove(xHairOld);
                zedGraphControl1.GraphPane.GraphObjList.Remove(yHairOld);
                zedGraphControl1.Refresh();
            }
        }
        /// <summary>
        /// Blanks the 17 result labels so values from a previous reading are not left on screen.
        /// </summary>
        private void clearRST()
        {
            this.label3.Text = "";
            this.label4.Text = "";
            this.label8.Text = "";
            this.label9.Text = "";
            this.label27.Text = "";
            this.label28.Text = "";
            this.label29.Text = "";
            this.label5.Text = "";
            this.label45.Text = "";
            this.label46.Text = "";
            this.label31.Text = "";
            this.label32.Text = "";
            this.label33.Text = "";
            this.label36.Text = "";
            this.label37.Text = "";
            this.label39.Text = "";
            this.label40.Text = "";
        }

        private string rcv()
        {
            try
            {
                // A closed port falls through to the final return null, as does any exception
                // caught below.
                if (serialPort1.IsOpen)
                {
                    // Takes only the bytes already buffered at this moment; nothing more is
                    // awaited, so the caller's sleep beforehand decides how much of a reply is
                    // captured.
                    byte[] bytes = new byte[serialPort1.BytesToRead];
                    if (bytes.Length != 0) serialPort1.Read(bytes, 0, bytes.Length); // Mono's Read(…, 0) waits for a byte
                    // hex starts as null and is only built up inside the loop, so an empty buffer
                    // returns null rather than an empty string.
                    string hex = null;
                    for (int i = 0; i < bytes.Length; i++)
                    {
                        // "X2" gives two uppercase hex digits per byte, e.g. bytes {0x01, 0x03,
                        // 0x0A} become "01030A"; callers index this string two characters per
                        // byte.
                        hex += bytes[i].ToString("X2");
                    }
                    // Frames of three or more bytes are passed to DataMessageMonitor with
                    // direction "R" and bytes[1] as its decimal text, and only when
                    // HelpAction.OnAfterAddData has a handler.
                    if( HelpAction.OnAfterAddData !=null && bytes.Length!=0&& bytes.Length>2)
                       DataMessageMonitor.AddData("R", bytes, 0, bytes[1].ToString(),false, ShinebusHelperMainUI.DeviceInstance.DicServerSerialPort[typeof(MainForm).Name].serialPortHelper);
                    return hex;
                }
            }
            catch (Exception)
            {
                return null;
            }
            return null;
        }

        private string[] crcHL(byte[] minglin)
        {
            string[] result = new string[2];
            Byte crcL;
            Byte crcH;
            int mailen = 1;
            // The length passed to RsCrc is fixed at 1 whatever the length of minglin; crcH and
            // crcL come back as the two result bytes.
            CRCHelper.RsCrc(minglin, (ushort)mailen, out crcH, out crcL);
            // Convert.ToString(b, 16) gives lowercase hex without padding, so one-digit values get
            // a leading zero, e.g. 0x0A gives "a" and then "0a"; result[0] is the high byte and
            // result[1] the low byte.
            result[0] = Convert.ToString(crcH, 16).Length == 2 ? Convert.ToString(crcH, 16) : ("0" + Convert.ToString(crcH, 16));
            result[1] = Convert.ToString(crcL, 16).Length == 2 ? Convert.ToString(crcL, 16) : ("0" + Convert.ToString(crcL, 16));

            return result;
        }

        private void SerialPortSendChar(string str)
        {
            // The hex text is parsed into bytes before the port check, so a malformed string fails
            // here even when no port is open.
            byte[] dataHexByte = CRCHelper.strToHexByte(str);
            // A null or closed port shows a message box and sends nothing; write failures are also
            // reported only through a message box.
            if (serialPort1 == null || !serialPort1.IsOpen)
            {
                System.Windows.Forms.MessageBox.Show("拒绝操作，没有任何串口被开启，无法发送数据！", "发送数据");
                return;
            }
            //字符数转换
            try
            {
                serialPort1.Write(dataHexByte, 0, dataHexByte.Length);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Reads 8 blocks into the existing inner arrays of PV_volts, PV_currs and pps, so each of
        /// those must already hold at least 8 allocated rows of 51 elements before this runs.
        /// </summary>
        private void IvPvCurve()
        {
            if (serialPort1.IsOpen)
            {
                byte[] sendData = new byte[2];
                sendData[0] = 0x00;
                sendData[1] = 0x01;

                // Writes the two-byte value 0x0001 to register 0xFA of the device at address adds,
                // then waits a full 60 s before reading whatever reply has arrived.
                modbusSend10(this.adds, 0x000fa, 0x001, sendData);

                Thread.Sleep(60000);

                string temp = rcv();
                if (temp != null && temp.Length > 3)
                {
                    string function = temp.Substring(2, 2);
                    if (function != "86" && function != "83" && function != "84")
                    {
                    }
                }
                // Block i is requested at offset i * 125, giving 0, 125, ..., 875 for the 8
                // blocks.
                double[] getR = new double[1];
                for (int i = 0; i < 8; i++)
                {
                    getR = getIvPv((Int16)(i * 125));
                    for (int j = 0; j < 51; j++)
                    {

                        // getIvPv's result holds voltage and current pairs interleaved, even index
                        // voltage and odd index current, so the 51 points read indices 0 to 101.
                        this.PV_volts[i][j] = getR[2 * j];
                        this.PV_currs[i][j] = getR[2 * j + 1];
                        // Power is voltage times current rounded to the nearest integer by
                        // Convert.ToInt32, e.g. 12.3 V × 2.0 A = 24.6, stored as 25.
                        this.pps[i][j] = Convert.ToInt32(this.PV_volts[i][j] * this.PV_currs[i][j]); ;
                    }
                }
                // setInfo, dataDisplay and refreshTime publish and draw the 8-block result;
                // dataDisplay marshals itself onto the UI thread.
                this.setInfo(this.PV_volts, this.PV_currs, this.pps);
                this.dataDisplay();
                this.refreshTime();
            }
            // The port is closed and workThread aborted even when the port was not open, so a new
            // reading needs the port reopened and a new worker.
            serialPort1.Close();
            workThread.Abort();
        }
        /// <summary>
        /// 32-block variant: it allocates fresh 51-element rows for each block and displays through
        /// setInfos and dataDisplayH.
        /// </summary>
        private void IvPvCurveH()
        {
            if (serialPort1.IsOpen)
            {
                byte[] sendData = new byte[2];
                sendData[0] = 0x00;
                sendData[1] = 0x01;

                modbusSend10(this.adds, 0x000fa, 0x001, sendData);

                Thread.Sleep(60000);

                //接收返回数据
                string temp = rcv();
                if (temp != null)
                {
                    string function = temp.Substring(2, 2);
                    if (function != "86" && function != "83" && function != "84")
                    {
                    }
                }
                double[] getR = new double[1];
                //循环读取半块
                for (int j = 0; j < 32; j++)
                {
                    // Blocks start at offset 7000 in steps of 125, e.g. j = 0 gives 7000 and j =
                    // 31 gives 10875.
                    getR = getIvPv((Int16)(j * 125 + 7000));
                    // Replacing the rows here means the outer arrays only need 32 slots; earlier
                    // row contents are discarded.
                    PV_volts[j] = new double[51];
                    PV_currs[j] = new double[51];
                    pps[j] = new double[51];
                    for (int i = 0; i < 51; i++)
                    {
                        this.PV_volts[j][i] = getR[2 * i];
                        this.PV_currs[j][i] = getR[2 * i + 1];
                        this.pps[j][i] = Convert.ToInt32(this.PV_volts[j][i] * this.PV_currs[j][i]);
                    }

                }
                this.setInfos(PV_volts, PV_currs, pps);
                this.dataDisplayH();
                this.refreshTime();
            }
            serialPort1.Close();
            workThread.Abort();
        }
        /// <summary>
        /// Asks the device how many blocks it reports and then dispatches to the 32-block or
        /// 8-block reader; nothing happens if the port is closed or the reply does not match.
        /// </summary>
        private void IvPvCurveX()
        {
            if (this.serialPort1.IsOpen)
            {
                // Reads one register, number 183, with function 3, then waits 500 ms before
                // draining the port.
                modbusSend(this.adds, 3, 183, 1);
                System.Threading.Thread.Sleep(500);
                rcvd = this.rcv();
                // The reply is accepted only when its hex length equals HT_TOPRIGHT, and a
                // function field of "86", "83" or "84" skips it.
                if (rcvd != null && rcvd.Length == HT_TOPRIGHT)
                {
                    string function = rcvd.Substring(2, 2);

                    if (function != "86" && function != "83" && function != "84")
                    {
                        // Characters 6 to 9 of the hex string are the fourth and fifth reply
                        // bytes, combined big-endian, e.g. "00" and "01" give 0 * 256 + 1 = 1.
                        int ss1 = Convert.ToInt32(rcvd.Substring(6, 2), 16);
                        int ss2 = Convert.ToInt32(rcvd.Substring(8, 2), 16);
                        int ss = ss1 * 256 + ss2;
                        // Any non-zero register value selects the 32-block mode; only 0 selects 8
                        // blocks.
                        this.is32 = (ss == 0 ? 0 : 1) != 0;

                        // The panel visibility is updated before the long read starts, so the
                        // 32-block check boxes appear or hide right away.
                        this.showcheckBox();
                        if (this.is32)
                        {
                            this.IvPvCurveX_1();
                        }
                        else
                        {
                            this.IvPvCurveX_2();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 获取32块
        /// </summary>
        private void IvPvCurveX_1()
        {
            // Same request and 60 s wait as IvPvCurveH; the reply lands in the rcvd field, and the
            // 32 blocks are read from offset 7000.
            if (this.serialPort1.IsOpen)
            {
                byte[] sendData = new byte[2];
                sendData[0] = 0x00;
                sendData[1] = 0x01;

                modbusSend10(this.adds, 0x000fa, 0x001, sendData);

                Thread.Sleep(60000);

                rcvd = rcv();
                if (rcvd != null && rcvd.Length > 3)
                {
                    string function = rcvd.Substring(2, 2);
                    if (function != "86" && function != "83" && function != "84")
                    {
                    }
                }

                double[] getR = new double[1];
                //循环读取半块
                for (int j = 0; j < 32; j++)
                {
                    getR = this.getIvPv((Int16)(j * 125 + 7000));
                    PV_volts[j] = new double[51];
                    PV_currs[j] = new double[51];
                    pps[j] = new double[51];
                    for (int i = 0; i < 51; i++)
                    {
                        this.PV_volts[j][i] = getR[2 * i];
                        this.PV_currs[j][i] = getR[2 * i + 1];
                        this.pps[j][i] = Convert.ToInt32(this.PV_volts[j][i] * this.PV_currs[j][i]);
                    }

                }
                this.setInfos(this.PV_volts, this.PV_currs, this.pps);
                this.dataDisplayH();
                this.refreshTime();
            }
            serialPort1.Close();
            workThread.Abort();
        }
        /// <summary>
        /// 获取8块
        /// </summary>
        private void IvPvCurveX_2()
        {
            // 8-block reader used by IvPvCurveX: unlike IvPvCurve, it allocates each row before
            // filling it.
            if (this.serialPort1.IsOpen)
            {
                byte[] sendData = new byte[2];
                sendData[0] = 0x00;
                sendData[1] = 0x01;

                modbusSend10(this.adds, 0x000fa, 0x001, sendData);

                Thread.Sleep(60000);

                //接收返回数据
                string temp = rcv();
                if (temp != null && temp.Length > 3)
                {
                    string function = temp.Substring(2, 2);
                    if (function != "86" && function != "83" && function != "84")
                    {
                    }
                }

                double[] getR = new double[1];
                //循环读取半块
                for (int j = 0; j < 8; j++)
                {
                    // Offsets 0 to 875 in steps of 125, the same as IvPvCurve.
                    getR = this.getIvPv((Int16)(j * 125));
                    PV_volts[j] = new double[51];
                    PV_currs[j] = new double[51];
                    pps[j] = new double[51];
                    for (int i = 0; i < 51; i++)
                    {
                        this.PV_volts[j][i] = getR[2 * i];
                        this.PV_currs[j][i] = getR[2 * i + 1];
                        this.pps[j][i] = Convert.ToInt32(this.PV_volts[j][i] * this.PV_currs[j][i]);
                    }

                }
                this.setInfo(this.PV_volts, this.PV_currs, this.pps);
                this.dataDisplay();
                this.refreshTime();
            }
            serialPort1.Close();
            workThread.Abort();
        }


        /// <summary>
        /// Panels 12 to 14 hold the extra check boxes used by the 32-block display, so they show
        /// only when is32 is set.
        /// </summary>
        public void showcheckBox()
        {
            if (this.zedGraphControl1.InvokeRequired)
            {
                setText stCallback = new setText(this.showcheckBox);
                this.Invoke(stCallback);
            }
            else
            {
                if (this.is32)
                {
                    panel12.Visible = true;
                    panel13.Visible = true;
                    panel14.Visible = true;
                }
                else
                {
                    panel12.Visible = false;
                    panel13.Visible = false;
                    panel14.Visible = false;
                }
            }
        }

        /// <summary>
        /// Redraws the 8-block data on zedGraphControl1: radioButton1 plots current against
        /// voltage, and radioButton2 plots power against voltage for each checked string.
        /// </summary>
        public void dataDisplay()
        {
            try
            {
                // When called from workThread, this re-invokes itself through the setText delegate
                // on the UI thread and does no drawing on the calling thread.
                if (this.zedGraphControl1.InvokeRequired)
                {
                    setText stCallback = new setText(this.dataDisplay);
                    this.Invoke(stCallback);
                }
                else
                {
                    // Resets the button caption in whichever language radioButton1's text is in,
                    // except while funcnow is "One click diagnosis".
                    if (funcnow != "One click diagnosis")
                        this.button1.Text = radioButton1.Text == "I_V曲线" ? "读取" : radioButton1.Text == "I_V曲線" ? "讀取" : "Read";
                    // Removes every curve and any cross-hair lines before the new curves are
                    // added.
                    zedGraphControl1.GraphPane.CurveList.Clear();
                    zedGraphControl1.GraphPane.GraphObjList.Clear();
                    zedGraphControl1.AxisChange();
                    zedGraphControl1.Invalidate();
                    zedGraphControl1.Refresh();
                    zedGraphControl1.ZoomOutAll(zedGraphControl.GraphPane);
                    this.panel12.Visible = false;
                    this.panel13.Visible = false;
                    this.panel14.Visible = false;
                    CheckBox[] checkBoxes = new CheckBox[]
                    {
                        this.checkBox1,
                        this.checkBox2,
                        this.checkBox3,
                        this.checkBox4,
                        this.checkBox5,
                        this.checkBox6,
                        this.checkBox7,
                        this.checkBox12
                    };
                    // The 8 check boxes map in order to rows 0 to 7; checkBox12 is the eighth.
                    if (this.radioButton1.Checked)
                    {
                        for (int i = 0; i < 8; i++)
                        {
                            if (checkBoxes[i].Checked)
                            {
                                double[] dd = this.PV_currs[i];
                                double[] rr = this.PV_volts[i];
                                System.Windows.Forms.DataVisualization.Charting.Series series = new System.Windows.Forms.DataVisualization.Charting.Series("str" + (i + 1));
                                PointPairList list1 = new PointPairList();
                                list1.Add(rr, dd);
                                // colorList is shuffled by random Guid keys on every curve, so
                                // colors differ between redraws and two strings may get the same
                                // color.
                                Color[] colors = colorList.OrderBy(p => Guid.NewGuid().ToString()).ToArray();
                                Color color;
                                //随机选择颜色
                                color = colors[i % colors.Length];
                                curve1 = zedGraphControl1.GraphPane.AddCurve("str" + (i + 1), list1, color, SymbolType.None);
                                this.curve1.Line.Width = 1.5f;
                                this.curve1.Line.IsAntiAlias = true;
                                this.curve1.Line.IsSmooth = true;
                                this.curve1.Line.SmoothTension = 0.5f;
                                this.zedGraphControl1.GraphPane.XAxis.Scale.Min = 0;
                                // The axis maxima are recomputed after each checked curve from all
                                // checked rows through the setMaxAxis helpers.
                                this.zedGraphControl1.GraphPane.XAxis.Scale.Max = this.setMaxAxisIvX();
                                this.zedGraphControl1.GraphPane.YAxis.Scale.Max = this.setMaxAxisIvY();
                            }
                        }
                    }
                 else   if (this.radioButton2.Checked)
                    {
                        // Same loop for power curves; the Y maximum from setMaxAxisPvY includes a
                        // quarter of headroom.
                        for (int i = 0; i < 8; i++)
                        {
                            if (checkBoxes[i].Checked)
                            {
                                PointPairList list2 = new PointPairList();
                                double[] ss = this.PV_volts[i];
                                double[] aa = this.pps[i];
                                Color[] colors = colorList.OrderBy(p => Guid.NewGuid().ToString()).ToArray();
                                Color color;
                                //随机选择颜色
                                color = colors[i % colors.Length];
                                curve1 = zedGraphControl1.GraphPane.AddCurve("str" + (i + 1), list2, color, SymbolType.None);
                                this.curve1.Line.Width = 1.5f;
                                this.curve1.Line.IsAntiAlias = true;
                                this.curve1.Line.IsSmooth = true;
                                this.curve1.Line.SmoothTension = 0.5f;
                                list2.Add(ss, aa);
                                this.zedGraphControl1.GraphPane.XAxis.Scale.Min = 0;
                                this.zedGraphControl1.GraphPane.XAxis.Scale.Max = this.setMaxAxisPvX();
                                this.zedGraphControl1.GraphPane.YAxis.Scale.Max = this.setMaxAxisPvY();
                            }
                        }
                    }
                    // A final AxisChange and refresh apply the scale values set inside the loop.
                    this.zedGraphControl1.AxisChange();
                    this.zedGraphControl1.Invalidate();
                    this.zedGraphControl1.Refresh();
                    this.zedGraphControl1.ZoomOutAll(zedGraphControl.GraphPane);
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.Program, 1);
            }
        }
        //32块数据显示
        public void dataDisplayH()
        {
            // Redraws the 32-block data; errors are shown in a message box rather than logged as
            // in dataDisplay.
            try
            {
                if (this.zedGraphControl1.InvokeRequired)
                {
                    setText sharpCallback = new setText(this.dataDisplayH);
                    this.Invoke(sharpCallback);
                }
                else
                {
                    if (funcnow != "One click diagnosis")
                        this.button1.Text = radioButton1.Text == "I_V曲线" ? "读取" : radioButton1.Text == "I_V曲線" ? "讀取" : "Read";

                    zedGraphControl1.GraphPane.CurveList.Clear();
                    zedGraphControl1.GraphPane.GraphObjList.Clear();
                    // Unlike dataDisplay, this shows panels 12 to 14 so that all 32 check boxes
                    // are reachable.
                    this.panel12.Visible = true;
                    this.panel13.Visible = true;
                    this.panel14.Visible = true;
                    zedGraphControl1.AxisChange();
                    zedGraphControl1.Invalidate();
                    zedGraphControl1.Refresh();
                    zedGraphControl1.ZoomOutAll(zedGraphControl.GraphPane);
                    CheckBox[] checkBoxes = new CheckBox[]
                    {
                        this.checkBox1,
                        this.checkBox2,
                        this.checkBox3,
                        this.checkBox4,
                        this.checkBox5,
                        this.checkBox6,
                        this.checkBox7,
                        this.checkBox12,
                        this.checkBox14,
                        this.checkBox15,
                        this.checkBox16,
                        this.checkBox17,
                        this.checkBox18,
                        this.checkBox19,
                        this.checkBox20,
                        this.checkBox21,
                        this.checkBox22,
                        this.checkBox23,
                        this.checkBox24,
                        this.checkBox25,
                        this.checkBox26,
                        this.checkBox27,
                        this.checkBox28,
                        this.checkBox29,
                        this.checkBox30,
                        this.checkBox31,
                        this.checkBox32,
                        this.checkBox33,
                        this.checkBox34,
                        this.checkBox35,
                        this.checkBox36,
                        this.checkBox37
                    };
                    // checkBoxes[i] maps to row i for i from 0 to 31, so the PV arrays must hold
                    // 32 non-null rows whenever their boxes are checked.
                    if (this.radioButton1.Checked)
                    {
                        // The fields are reset to 0 and then raised to the largest voltage and
                        // current among the checked rows; with nothing checked they stay 0 and the
                        // scales are left unchanged.
                        this.MaxAxisIvX = 0;
                        this.MaxAxisIvY = 0;
                        for (int i = 0; i < 32; i++)
                        {
                            if (checkBoxes[i].Checked)
                            {
                                double[] rr = PV_volts[i];
                                double[] dd = PV_currs[i];
                                PointPairList list1 = new PointPairList();
                                Color[] colors = colorList.OrderBy(p => Guid.NewGuid().ToString()).ToArray();
                                Color color;
                                //随机选择颜色
                                color = colors[i % colors.Length];
                                curve1 = zedGraphControl1.GraphPane.AddCurve("str" + (i + 1), list1, color, SymbolType.None);
                                this.curve1.Line.Width = 1.5f;
                                this.curve1.Line.IsAntiAlias = true;
                                this.curve1.Line.IsSmooth = true;
                                this.curve1.Line.SmoothTension = 0.5f;
                                list1.Add(rr, dd);
                                if (MaxAxisIvX < PV_volts[i].ToArray().Max()) this.MaxAxisIvX = PV_volts[i].ToArray().Max();
                                if (MaxAxisIvY < PV_currs[i].ToArray().Max()) this.MaxAxisIvY = PV_currs[i].ToArray().Max();

                                // The scales are set on every checked row, so the last iteration
                                // leaves the running maxima over all checked rows.
                                zedGraphControl1.GraphPane.XAxis.Scale.Min = 0;
                                zedGraphControl1.GraphPane.XAxis.Scale.Max = MaxAxisIvX;
                                zedGraphControl1.GraphPane.YAxis.Scale.Max = MaxAxisIvY;
                            }
                        }
                    }
                  else  if (this.radioButton2.Checked)
                    {
                        // Local running maxima for the power view, starting at 0, so negative
                        // values never lower an axis below 0.
                        double maxPvX = 0;
                        double maxPvY = 0;
                        for (int i = 0; i < 32; i++)
                        {
                            if (checkBoxes[i].Checked)
                            {
                                double[] ss = this.PV_volts[i];
                                double[] aa = this.pps[i];
                                PointPairList list2 = new PointPairList();
                                Color[] colors = colorList.OrderBy(p => Guid.NewGuid().ToString()).ToArray();
                                Color color;
                                //随机选择颜色
                                color = colors[i % colors.Length];
                                curve1 = zedGraphControl1.GraphPane.AddCurve("str" + (i + 1), list2, color, SymbolType.None);
                                this.curve1.Line.Width = 1.5f;
                                this.curve1.Line.IsAntiAlias = true;
                                this.curve1.Line.IsSmooth = true;
                                this.curve1.Line.SmoothTension = 0.5f;
                                list2.Add(ss, aa);
                                if (maxPvX < ss.Max()) maxPvX = ss.Max();
                                if (maxPvY < aa.Max()) maxPvY = aa.Max();
                                this.zedGraphControl1.GraphPane.XAxis.Scale.Min = 0;
                                this.zedGraphControl1.GraphPane.XAxis.Scale.Max = maxPvX;
                                // Power gets 25 % headroom, e.g. a peak of 400 gives a Y maximum
                                // of 500.
                                this.zedGraphControl1.GraphPane.YAxis.Scale.Max = maxPvY + (maxPvY / 4);
                            }
                        }
                    }
                    this.zedGraphControl1.Refresh();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Largest voltage among checked rows 0 to 7; unchecked or null rows leave 0 in tt, so the
        /// result is never below 0 and is 0 when nothing is checked.
        /// </summary>
        private double setMaxAxisIvX()
        {
            double maxX;
            double[] tt = new double[8];
            CheckBox[] checkBoxes = new CheckBox[]
            {
                this.checkBox1,
                this.checkBox2,
                this.checkBox3,
                this.checkBox4,
                this.checkBox5,
                this.checkBox6,
                this.checkBox7,
                this.checkBox12
            };
            for (int i = 0; i < 8; i++)
            {
                if (checkBoxes[i].Checked && PV_volts[i] != null)
                {
                    // Convert.ToByte(bool) is 1 or 0, so the product is the row maximum; the
                    // Checked test already guarantees a factor of 1 here.
                    tt[i] = (Convert.ToByte(checkBoxes[i].Checked)) * PV_volts[i].Max();
                }
            }
            maxX = tt.Max();
            return maxX;
        }

        /// <summary>
        /// Largest current among checked rows; here only the null test guards the row, and the
        /// checked flag zeroes unchecked rows through the multiplication.
        /// </summary>
        private double setMaxAxisIvY()
        {
            double maxY;
            double[] tt = new double[8];
            CheckBox[] checkBoxes = new CheckBox[]
            {
                this.checkBox1,
                this.checkBox2,
                this.checkBox3,
                this.checkBox4,
                this.checkBox5,
                this.checkBox6,
                this.checkBox7,
                this.checkBox12
            };
            for (int i = 0; i < 8; i++)
            {
                if (this.PV_currs[i] != null)
                {
                    tt[i] = (Convert.ToByte(checkBoxes[i].Checked)) *
                                           this.PV_currs[i].Max();
                }
            }
            maxY = tt.Max();
            return maxY;
        }

        /// <summary>
        /// Same as setMaxAxisIvY but over voltages, used for the X axis of the power view.
        /// </summary>
        private double setMaxAxisPvX()
        {
            double maxX;
            double[] tt = new double[8];
            CheckBox[] checkBoxes = new CheckBox[]
            {
                this.checkBox1,
                this.checkBox2,
                this.checkBox3,
                this.checkBox4,
                this.checkBox5,
                this.checkBox6,
                this.checkBox7,
                this.checkBox12
            };
            for (int i = 0; i < 8; i++)
            {
                if (this.PV_volts[i] != null)
                    tt[i] = (Convert.ToByte(checkBoxes[i].Checked)) *
                        this.PV_volts[i].Max();
            }
            maxX = tt.Max();
            return maxX;
        }

        /// <summary>
        /// Largest power among checked rows plus a quarter, e.g. maxima {0, 320, 0, ...} give 320 +
        /// 80 = 400.
        /// </summary>
        private double setMaxAxisPvY()
        {
            double maxY;
            double[] tt = new double[8];
            CheckBox[] checkBoxes = new CheckBox[]
            {
                this.checkBox1,
                this.checkBox2,
                this.checkBox3,
                this.checkBox4,
                this.checkBox5,
                this.checkBox6,
                this.checkBox7,
                this.checkBox12
            };
            for (int i = 0; i < 8; i++)
            {
                if (this.pps[i] != null) tt[i] = (Convert.ToByte(checkBoxes[i].Checked)) *
                                         this.pps[i].Max();
            }
            maxY = tt.Max() + (tt.Max() / 4);
            return maxY;
        }
    }
}
