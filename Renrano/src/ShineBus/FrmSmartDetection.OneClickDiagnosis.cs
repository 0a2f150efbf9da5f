/*
 * Runs a one-click inverter diagnosis over a Modbus serial link and shows the results on the
 * form's charts and labels. oneClickDiagnosis goes through up to five sections in a fixed order:
 * impedance, I-V curves, harmonics, full-inverter AC waveforms and PV-ISO. Each section is gated
 * by its own flag and by serialPort1 being open, writes to a device register through modbusSend10,
 * sleeps a fixed time, then reads result registers into form fields. Display methods such as
 * dataDisplay4, dataDisplay5, pvIsoThreading and refreshTime re-invoke themselves through Invoke
 * when called off the UI thread, so the worker loop can call them directly. The remaining handlers
 * load the form, set up and open the port, and redraw the I-V view when a radio button or check
 * box changes.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;
using Renrano.Component.Cls;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using System.Diagnostics;
using System.Drawing;
using Renrano.Component.UploadData;
using Renrano.Shinebus.Helper;
using Renrano.Core;

namespace ShineBus
{
    public partial class FrmSmartDetection : Form
    {
        #region 线程相关
        // 为数据显示第4页设定的专用方法
        public void dataDisplay4()
        {
            // When called off the UI thread, the same method is re-posted through Invoke, which
            // blocks the caller until the UI thread has run it with InvokeRequired now false.
            if (zedGraphControl.InvokeRequired)
            {
                setText stcb = new setText(dataDisplay4);
                this.Invoke(stcb);
            }
            else
            {
                // Series are rebuilt on every call, so a repeated diagnosis replaces the old
                // columns instead of adding to them.
                this.chart2.Series.Clear();

                // phase is a string; any value other than "3" charts only R and leaves labels 8
                // and 9 unchanged.
                if (phase != "3") // 3相与单双相不同
                {
                    // The nine x positions 3, 5, ..., 19 pair one-to-one with the nine entries of
                    // R, which oneClickDiagnosis copies from daoR[1..9].
                    List<int> x = new List<int>(new int[]
                        {3, 5, 7, 9, 11, 13, 15, 17, 19});
                    Series cham1 = new Series("R");
                    cham1.Points.DataBindXY(x, R);
                    cham1.ChartType = SeriesChartType.Column;
                    this.chart2.Series.Add(cham1);
                    chart2.ChartAreas[cham1.ChartArea].AxisX.Minimum = 1;
                    // The Y axis top is the largest bar plus 0.1; for example, R peaking at 2.35
                    // gives an axis maximum of 2.45, and a peak of 0 or below sets it to 0.
                    double[] Max = { R.Max() };
                    if (Max.Max() <= 0)
                    {
                        chart2.ChartAreas[cham1.ChartArea].AxisY.Maximum = 0;
                    }
                    else
                    {
                        chart2.ChartAreas[cham1.ChartArea].AxisY.Maximum = Max.Max() + 0.1;
                    }
                    // R_Total is already formatted to two decimals by oneClickDiagnosis, so only
                    // the percent sign is appended.
                    label7.Text = R_Total + "%";
                    this.chart2.DataBind();
                }
                else
                {
                    // Three-phase mode draws R, S and T as column series on the same nine harmonic
                    // positions, and the Y maximum is taken across all three.
                    List<int> x = new List<int>(new int[]
                        { 3, 5, 7, 9, 11, 13, 15, 17, 19 });
                    Series cham1 = new Series("R");
                    cham1.Points.DataBindXY(x, R);
                    cham1.ChartType = SeriesChartType.Column;
                    this.chart2.Series.Add(cham1);
                    chart2.ChartAreas[cham1.ChartArea].AxisX.Minimum = 1;
                    List<int> xx = new List<int>(new int[]
                        {3, 5, 7, 9, 11, 13, 15, 17, 19});
                    Series cham2 = new Series("S");
                    cham2.Points.DataBindXY(xx, S);
                    cham2.ChartType = SeriesChartType.Column;
                    this.chart2.Series.Add(cham2);
                    chart2.ChartAreas[cham2.ChartArea].AxisX.Minimum = 1;
                    List<int> xxx = new List<int>(new int[]
                        {3, 5, 7, 9, 11, 13, 15, 17, 19});
                    Series cham3 = new Series("T");
                    cham3.Points.DataBindXY(xxx, T);
                    cham3.ChartType = SeriesChartType.Column;
                    this.chart2.Series.Add(cham3);
                    // For example, peaks of 1.2, 3.4 and 0.8 give an axis maximum of 3.5.
                    double[] Max = { R.Max(), S.Max(), T.Max() };
                    if (Max.Max() <= 0)
                    {
                        chart2.ChartAreas[cham3.ChartArea].AxisY.Maximum = 0;
                    }
                    else
                    {
                        chart2.ChartAreas[cham3.ChartArea].AxisY.Maximum = Max.Max() + 0.1;
                    }
                    chart2.ChartAreas[cham3.ChartArea].AxisX.Minimum = 1;
                    label7.Text = R_Total + "%";
                    label8.Text = S_Total + "%";
                    label9.Text = T_Total + "%";
                    this.chart2.DataBind();
                }
            }
        }

        // 为数据显示第5页设定的专用方法
        public void dataDisplay5()
        {
            if (zedGraphControl.InvokeRequired)
            {
                setText stcb = new setText(dataDisplay5);
                this.Invoke(stcb);
            }
            else
            {
                // The impedance strings arrive preformatted with two decimals, such as "12.34", so
                // only the unit is added; non-three-phase units fill label38 alone.
                if (phase != "3")
                {
                    label38.Text = R_Impedance + "Ω";
                }
                else
                {
                    label38.Text = R_Impedance + "Ω";
                    label39.Text = S_Impedance + "Ω";
                    label40.Text = T_Impedance + "Ω";
                }
            }
        }

        // 为数据显示第6页设定的专用方法
        public void pvIsoThreading()
        {
            if (zedGraphControl.InvokeRequired)
            {
                setText stcb = new setText(pvIsoThreading);
                this.Invoke(stcb);
            }
            else
            {
                // sPV_ISO holds either the raw register value or a status string such as "0.null"
                // or "0.errorCode:90", and the kΩ suffix is appended in every case.
                label59.Text = sPV_ISO + "kΩ";
            }
        }
        // 一键诊断要用的线程工作方法
        private void oneClickDiagnosis()
        {

            // 阻抗&柵格测量
            if (serialPort1.IsOpen)
            {
                // Each section re-checks serialPort1.IsOpen, so if OpenSelectedPort failed, every
                // section is skipped. With all five flags set, the fixed sleeps alone add up to 15
                // + 0.5 + 60 + 10 + 20 + 240 = 345.5 s, and this thread is blocked for that whole
                // time.
                if (impedanceGrid)
                {
                    // This is a function 16 write of value 0x0001 to the single register 266. The
                    // reply is read once after a fixed 15 s wait, with no polling for completion.
                    byte[] data = { 0x00, 0x01 };
                    modbusSend10(adds, 266, 0x01, data);
                    Thread.Sleep(15000);
                    string rcvd = rcv();
                    if (rcvd != null)
                    {
                        // Characters 2–3 of the hex reply are the function code. 83, 84 and 86 are
                        // the Modbus exception forms of functions 3, 4 and 6, that is, the normal
                        // code plus 0x80.
                        string code = rcvd.Substring(2, 2);
                        if (code != "86" && code != "83" && code != "84")
                        {
                            // Nothing to process.
                        }
                    }

                    // The 125-register reply is collected in pieces: rcv() is called up to 200
                    // times, 5 ms apart, and each chunk is appended to rcvOle. A null chunk adds
                    // nothing to the string.
                    int cnt = 0;
                    string rcvOle = "";
                    bool success = false;

                    // This reads 125 registers from address 6000 with function code 20. A complete
                    // reply is 255 bytes (address, function, byte count, 250 data bytes and two
                    // CRC bytes), which is 510 hex characters, the length tested below.
                    modbusSend(adds, 20, 6000, 125);
                    do
                    {
                        rcvd = rcv();
                        Thread.Sleep(5);
                        cnt++;
                        rcvOle += rcvd;
                        // Success needs the trimmed text to be exactly 510 characters; a buffer
                        // that grows past 510 is never accepted. After 200 tries without a match,
                        // success stays false and this section updates nothing.
                        if (rcvOle.Trim().Length == 510)
                        {
                            success = true;
                            break;
                        }
                    } while (cnt != 200);

                    if (success)
                    {
                        // Besides 83, 84 and 86, code 97 is also rejected for this read.
                        string code = rcvOle.Substring(2, 2);
                        if (code != "86" && code != "83" && code != "84" && code != "97")
                        {
                            // Removing the first 6 characters drops the address, function code and
                            // byte count, so register n of the block starts at character 4n.
                            // Characters 132–143 are therefore registers 33–35, at addresses
                            // 6033–6035.
                            string rcv1 = rcvOle.Remove(0, 6);
                            int b1 = Convert.ToInt32(rcv1.Substring(132, 2), 16);
                            int b2 = Convert.ToInt32(rcv1.Substring(134, 2), 16);
                            // Each value is a big-endian 16-bit register divided by 100; for
                            // example, bytes 0x04 and 0xD2 give 1234, stored as "12.34".
                            Double outR = b1 * 256 + b2;
                            R_Impedance = (outR / 100).ToString("#0.00");

                            int b3 = Convert.ToInt32(rcv1.Substring(136, 2), 16);
                            int b4 = Convert.ToInt32(rcv1.Substring(138, 2), 16);
                            Double outS = b3 * 256 + b4;
                            S_Impedance = (outS / 100).ToString("#0.00");

                            int b5 = Convert.ToInt32(rcv1.Substring(140, 2), 16);
                            int b6 = Convert.ToInt32(rcv1.Substring(142, 2), 16);
                            Double outT = b5 * 256 + b6;
                            T_Impedance = (outT / 100).ToString("#0.00");


                            // setInfo44 receives the formatted strings first, and dataDisplay5
                            // then shows them.
                            setInfo44(R_Impedance, S_Impedance, T_Impedance);
                            dataDisplay5();
                        }

                    }
                }
            }
            // I-V曲线測量
            if (serialPort1.IsOpen)
            {
                if (IvPv)
                {
                    // Register 183 is read only when deviceNow is "MAX"; for other device names,
                    // is32 keeps whatever value it already held.
                    if (deviceNow == "MAX")
                    {
                        // This is a function 3 read of one register. A full reply is 7 bytes
                        // (address, function, count, two data bytes and two CRC bytes), which
                        // explains the 14-character check and the data at characters 6–9.
                        modbusSend(adds, 0x03, 183, 0x01);
                        Thread.Sleep(500);
                        rcvd = rcv();
                        if (rcvd != null)
                        {
                            if (rcvd.Length == 14)
                            {
                                string code = rcvd.Substring(2, 2);
                                if (code != "86" && code != "83" && code != "84")
                                {
                                    int b1 = Convert.ToInt32(rcvd.Substring(6, 2), 16);
                                    int b2 = Convert.ToInt32(rcvd.Substring(8, 2), 16);
                                    int out32 = b1 * 256 + b2;
                                    // Any nonzero value sets is32, which moves both the reading
                                    // below and later redraws onto the 32-curve path.
                                    is32 = out32 == 0 ? false : true;
                                    showcheckBox();
                                }
                            }
                        }
                    }

                    // The 32-curve path reads 32 blocks of 125 registers from 7000 (7000, 7125,
                    // ..., 10875). The other path reads 8 blocks from 0 (0, 125, ..., 875). Both
                    // paths first write 1 to register 250 and wait 60 s.
                    if (deviceNow == "MAX-1500V" || is32 || deviceNow == "WIT系列")
                    {
                        byte[] data = { 0x00, 0x01 };
                        modbusSend10(adds, 250, 0x01, data);
                        Thread.Sleep(60000);
                        string rcvd = rcv();
                        if (rcvd != null)
                        {
                            string code = rcvd.Substring(2, 2);
                            if (code != "86" && code != "83" && code != "84")
                            {
                                // Nothing to process.
                            }
                        }

                        double[] getOut11111;
                        for (int i = 0; i < 32; i++)
                        {
                            // getIvPv's result is read as alternating voltage/current pairs at
                            // indices 0..101, so it must hold at least 102 values for the 51
                            // points.
                            getOut11111 = getIvPv((short)(i * 125 + 7000));
                            // Inner arrays are allocated fresh for each curve, so the outer
                            // PV_volts, PV_currs and pps arrays must already have room for 32
                            // entries on this path and 8 on the other.
                            PV_volts[i] = new double[51];
                            PV_currs[i] = new double[51];
                            pps[i] = new double[51];
                            for (int j = 0; j < 51; j++)
                            {
                                PV_volts[i][j] = getOut11111[2 * j];
                                PV_currs[i][j] = getOut11111[2 * j + 1];
                                // Power per point is voltage times current, rounded by
                                // Convert.ToInt32, which rounds halves to even: 300.0 V × 8.5 A
                                // gives 2550, while a product of 2.5 becomes 2.
                                pps[i][j] = Convert.ToInt32(PV_volts[i][j] * PV_currs[i][j]);
                            }
                        }
                        // setInfos and dataDisplayH serve the 32-curve layout; setInfo and
                        // dataDisplay below serve the 8-curve one.
                        setInfos(PV_volts, PV_currs, pps);
                        dataDisplayH();
                        refreshTime();
                    }
                    else
                    {
                        byte[] data = { 0x00, 0x01 };
                        modbusSend10(adds, 250, 0x01, data);
                        Thread.Sleep(60000);
                        string rcvd = rcv();
                        if (rcvd != null)
                        {
                            string code = rcvd.Substring(2, 2);
                            if (code != "86" && code != "83" && code != "84")
                            {
                                // Nothing to process.
                            }
                        }

                        double[] getOut11111;
                        for (int i = 0; i < 8; i++)
                        {
                            getOut11111 = getIvPv((short)(i * 125));
                            PV_volts[i] = new double[51];
                            PV_currs[i] = new double[51];
                            pps[i] = new double[51];
                            for (int j = 0; j < 51; j++)
                            {
                                PV_volts[i][j] = getOut11111[2 * j];
                                PV_currs[i][j] = getOut11111[2 * j + 1];
                                pps[i][j] = Convert.ToInt32(PV_volts[i][j] * PV_currs[i][j]);
                            }
                        }
                        // The 8-curve results go to setInfo and dataDisplay, which are also what
                        // the toggle handlers redraw for these devices.
                        setInfo(PV_volts, PV_currs, pps);
                        dataDisplay();
                        refreshTime();
                    }


                }
            }

            // 頻諧量測
            if (serialPort1.IsOpen)
            {
                if (harmonicWave)
                {
                    byte[] data = { 0x00, 0x01 };
                    // This writes 1 to register 265 and, after a fixed 10 s, reads the same
                    // 125-register block at 6000 that the impedance section uses.
                    modbusSend10(adds, 265, 0x01, data);
                    Thread.Sleep(10000);
                    string rcvd = rcv();
                    if (rcvd != null)
                    {
                        string code = rcvd.Substring(2, 2);
                        if (code != "86" && code != "83" && code != "84")
                        {
                            // Nothing to process.
                        }
                    }

                    int cnt = 0;
                    string rcvOle = "";
                    bool success = false;

                    modbusSend(adds, 20, 6000, 125);
                    do
                    {
                        rcvd = rcv();
                        Thread.Sleep(5);
                        cnt++;
                        rcvOle += rcvd;
                        if (rcvOle.Trim().Length == 510)
                        {
                            success = true;
                            break;
                        }
                    } while (cnt != 200);

                    if (success)
                    {
                        string code = rcvOle.Substring(2, 2);
                        if (code != "86" && code != "83" && code != "84" && code != "97")
                        {
                            // Each phase occupies 11 consecutive registers: a total followed by
                            // ten values. R uses registers 0–10 (characters 0–43), S uses 11–21
                            // (44–87) and T uses 22–32 (88–131), just before the impedance
                            // registers 33–35.
                            string rcv1 = rcvOle.Remove(0, 6);
                            int b1 = Convert.ToInt32(rcv1.Substring(0, 2), 16);
                            int b2 = Convert.ToInt32(rcv1.Substring(2, 2), 16);
                            Double outR = (double)(b1 * 256 + b2);
                            // Totals are divided by 100; for example, a register value of 345
                            // becomes "3.45", which dataDisplay4 shows as 3.45%.
                            R_Total = (outR / 100).ToString("0.00");

                            int b3 = Convert.ToInt32(rcv1.Substring(44, 2), 16);
                            int b4 = Convert.ToInt32(rcv1.Substring(46, 2), 16);
                            Double outS = b3 * 256 + b4;
                            S_Total = (outS / 100).ToString("0.00");

                            int b5 = Convert.ToInt32(rcv1.Substring(88, 2), 16);
                            int b6 = Convert.ToInt32(rcv1.Substring(90, 2), 16);
                            Double outT = b5 * 256 + b6;
                            T_Total = (outT / 100).ToString("0.00");

                            // New arrays replace the previous run's ones only when the read
                            // succeeded; otherwise the older values remain for dataDisplay4.
                            daoR = new Double[10];
                            daoS = new Double[10];
                            daoT = new Double[10];
                            R = new Double[9];
                            S = new Double[9];
                            T = new Double[9];


                            // For i = 0..9, characters 4i+4 and 4i+6 are the high and low bytes of
                            // register i+1, so daoR[0] comes from register 1 and daoR[9] from
                            // register 10.
                            for (int i = 0; i < 10; i++)
                            {
                                int b7 = Convert.ToInt32(rcv1.Substring((i * 4) + 4, 2), 16);
                                int b8 = Convert.ToInt32(rcv1.Substring((i * 4) + 6, 2), 16);
                                double outR1 = (double)(b7 * 256 + b8);
                                daoR[i] = outR1 / 100;
                            }
                            for (int i = 0; i < 10; i++)
                            {
                                int b10 = Convert.ToInt32(rcv1.Substring(i * 4 + 48, 2), 16);
                                int b11 = Convert.ToInt32(rcv1.Substring(i * 4 + 50, 2), 16);
                                double outS1 = (double)(b10 * 256 + b11);
                                daoS[i] = outS1 / 100;
                            }
                            for (int i = 0; i < 10; i++)
                            {
                                int b13 = Convert.ToInt32(rcv1.Substring(i * 4 + 92, 2), 16);
                                int b14 = Convert.ToInt32(rcv1.Substring(i * 4 + 94, 2), 16);
                                double outT1 = (double)(b13 * 256 + b14);
                                daoT[i] = outT1 / 100;
                            }
                            // The charted arrays drop index 0: R[0] = daoR[1] is drawn at x = 3
                            // and R[8] = daoR[9] at x = 19, while the full ten-value arrays go to
                            // setInfo43.
                            for (int i = 0; i < 9; i++)
                            {
                                R[i] = daoR[i + 1];
                                S[i] = daoS[i + 1];
                                T[i] = daoT[i + 1];
                            }


                            setInfo43(daoR, daoS, daoT, R_Total, S_Total, T_Total);
                            dataDisplay4();
                        }
                    }
                }
            }

            // 全逆变器检测
            if (serialPort1.IsOpen)
            {
                if (AC)
                {
                    // Five registers (10 bytes) are written from address 260, and modbusSend10
                    // sends a byte count of 5 × 2 = 10, matching data.Length. Non-three-phase
                    // units write 6, 6, 6, 6, 1, and three-phase units write 4, 5, 6, 7, 1.
                    byte[] data = new byte[10] { 0, 0, 0, 0, 0, 0, 0, 0, 0, 1 };
                    if (phase != "3")
                    {
                        data[0] = 0; data[1] = 6; data[2] = 0; data[3] = 6; data[4] = 0; data[5] = 6; data[6] = 0; data[7] = 6; data[8] = 0; data[9] = 1;
                    }
                    else
                    {
                        data[0] = 0; data[1] = 4; data[2] = 0; data[3] = 5; data[4] = 0; data[5] = 6; data[6] = 0; data[7] = 7; data[8] = 0; data[9] = 1;
                    }
                    modbusSend10(adds, 260, 0x05, data);
                    // A fixed 20 s wait runs before the waveform registers are read.
                    Thread.Sleep(20000);
                    string rcvd = rcv();
                    if (rcvd != null)
                    {
                        string code = rcvd.Substring(2, 2);
                        if (code != "86" && code != "83" && code != "84")
                        {
                            // Nothing to process.
                        }
                    }

                    double[] getOut;
                    getOut = new double[125];
                    // Each phase's waveform is 500 values spread over five 125-register reads: the
                    // first block skips its first 5 values, three whole blocks follow, and the
                    // fifth block contributes its first 5. For R that covers registers 3505–4004,
                    // and each following set starts 625 later (4130, 4755, 5380).
                    getOut = getPoint(20, 3500, 125);
                    this.Real_Time11 = new double[120];
                    for (int i = 0; i < 120; i++)
                    {
                        this.Real_Time11[i] = getOut[i + 5];
                    }
                    this.Real_Time12 = getPoint(20, 3625, 125);
                    this.Real_Time13 = getPoint(20, 3750, 125);
                    this.Real_Time14 = getPoint(20, 3875, 125);
                    getOut = getPoint(20, 4000, 125);
                    this.Real_Time15 = new double[5];
                    for (int i = 0; i < 5; i++)
                    {
                        this.Real_Time15[i] = getOut[i];
                    }

                    getOut = getPoint(20, 4125, 125);
                    this.Real_Time21 = new double[120];
                    for (int i = 0; i < 120; i++)
                    {
                        this.Real_Time21[i] = getOut[i + 5];
                    }
                    this.Real_Time22 = getPoint(20, 4250, 125);
                    this.Real_Time23 = getPoint(20, 4375, 125);
                    this.Real_Time24 = getPoint(20, 4500, 125);
                    getOut = getPoint(20, 4625, 125);
                    this.Real_Time25 = new double[5];
                    for (int i = 0; i < 5; i++)
                    {
                        this.Real_Time25[i] = getOut[i];
                    }

                    getOut = getPoint(20, 4750, 125);
                    this.Real_Time31 = new double[120];
                    for (int i = 0; i < 120; i++)
                    {
                        this.Real_Time31[i] = getOut[i + 5];
                    }
                    this.Real_Time32 = getPoint(20, 4875, 125);
                    this.Real_Time33 = getPoint(20, 5000, 125);
                    this.Real_Time34 = getPoint(20, 5125, 125);
                    getOut = getPoint(20, 5250, 125);
                    this.Real_Time35 = new double[5];
                    for (int i = 0; i < 5; i++)
                    {
                        this.Real_Time35[i] = getOut[i];
                    }

                    // The fourth 500-value set, registers 5380–5879, is kept in the Real_Time4x
                    // fields.
                    getOut = getPoint(20, 5375, 125);
                    this.Real_Time41 = new double[120];
                    for (int i = 0; i < 120; i++)
                    {
                        this.Real_Time41[i] = getOut[i + 5];
                    }
                    this.Real_Time42 = getPoint(20, 5500, 125);
                    this.Real_Time43 = getPoint(20, 5625, 125);
                    this.Real_Time44 = getPoint(20, 5750, 125);
                    getOut = getPoint(20, 5875, 125);
                    this.Real_Time45 = new double[5];
                    for (int i = 0; i < 5; i++)
                    {
                        this.Real_Time45[i] = getOut[i];
                    }

                    getOut = getPoint(20, 6000, 125);
                    // Registers 36 to 38 are divided by 10 and register 39 by 100. For example,
                    // 2305 becomes 230.5 and 5002 becomes 50.02. Register 37 is assigned to
                    // SAC_Total and register 38 to TAC_Total.
                    this.RAC_Total = (Convert.ToDouble(getOut[36]) / 10).ToString("0.0");
                    this.SAC_Total = (Convert.ToDouble(getOut[37]) / 10).ToString("0.0");
                    this.TAC_Total = (Convert.ToDouble(getOut[38]) / 10).ToString("0.0");
                    this.Frequency = (Convert.ToDouble(getOut[39]) / 100).ToString("0.00");

                    // These locals hide the R, S and T fields used by the harmonic chart, so the
                    // harmonic data stays as it was. Each local ends up with 120 + 375 + 5 = 500
                    // values.
                    double[] R = { }; double[] S = { }; double[] T = { };
                    R = this.Real_Time11.Concat(this.Real_Time12).ToArray();
                    R = R.Concat(this.Real_Time13).ToArray();
                    R = R.Concat(this.Real_Time14).ToArray();
                    R = R.Concat(this.Real_Time15).ToArray();
                    S = this.Real_Time21.Concat(this.Real_Time22).ToArray();
                    S = S.Concat(this.Real_Time23).ToArray();
                    S = S.Concat(this.Real_Time24).ToArray();
                    S = S.Concat(this.Real_Time25).ToArray();
                    T = this.Real_Time31.Concat(this.Real_Time32).ToArray();
                    T = T.Concat(this.Real_Time33).ToArray();
                    T = T.Concat(this.Real_Time34).ToArray();
                    T = T.Concat(this.Real_Time35).ToArray();
                    // setInfo42 receives the waveforms and the formatted totals before
                    // dataDisplay3 draws them.
                    setInfo42(R, S, T, this.RAC_Total, this.SAC_Total, this.TAC_Total, this.Frequency);
                    dataDisplay3();

                }
            }

            if (serialPort1.IsOpen)
            {
                // The stopwatch times only this block and writes the elapsed milliseconds to debug
                // output; it runs even when PvIso is false.
                Stopwatch stream = new Stopwatch();
                stream.Start();
                // PV-ISO測量
                if (PvIso)
                {

                    byte[] data = { 0x00, 0x01 };
                    // This writes 1 to register 309 and waits a fixed 240 s, the longest wait in
                    // the sequence.
                    modbusSend10(adds, 309, 0x01, data);
                    Thread.Sleep(240000);
                    string rcvd = rcv();
                    string rcv1 = "";
                    if (rcvd != null)
                    {
                        string code = rcvd.Substring(2, 2);
                        // Here 90, the exception form of function 16 (0x10 + 0x80), also counts as
                        // failure. A failed or missing reply stores a status string such as
                        // "0.errorCode:90" or "0.null", which the result read below can still
                        // overwrite.
                        if (code != "86" && code != "83" && code != "84" && code != "90")
                        {
                            // Nothing to process.
                        }
                        else
                        {
                            sPV_ISO = "0."+"errorCode:"+ code;
                        }

                    }
                    else
                    {
                        sPV_ISO = "0.null";
                    }

                    int cnt = 0;
                    string rcvOle = "";
                    bool success = false;

                    modbusSend(adds, 20, 6000, 125);
                    do
                    {
                        rcvd = rcv();
                        Thread.Sleep(5);
                        cnt++;
                        rcvOle += rcvd;
                        if (rcvOle.Trim().Length == 510)
                        {
                            success = true;
                            break;
                        }
                    } while (cnt != 200);

                    if (success)
                    {
                        string code = rcvOle.Substring(2, 2);
                        if (code != "86" && code != "83" && code != "84" && code != "97")
                        {

                            rcv1 = rcvOle.Remove(0, 6);
                            // Register 40 of the block (characters 160–163, address 6040) is taken
                            // unscaled; for example, 0x01F4 gives "500", displayed as 500kΩ.
                            int b1 = Convert.ToInt32(rcv1.Substring(160, 2), 16);
                            int b2 = Convert.ToInt32(rcv1.Substring(162, 2), 16);
                            double out1 = b1 * 256 + b2;
                            sPV_ISO = out1.ToString();
                        }
                        else
                        {
                            sPV_ISO = "0."+"errorCode:"+ code;
                        }

                        // On a successful read, the value is published here and again just below.
                        // On a failed read, only the calls below run, showing the status from the
                        // write reply or, if that reply was accepted, whatever sPV_ISO held
                        // before.
                        setInfo45(this.sPV_ISO);
                        this.pvIsoThreading();
                    }

                    setInfo45(this.sPV_ISO);
                    this.pvIsoThreading();
                }

                stream.Stop();
                System.Diagnostics.Debug.WriteLine(stream.ElapsedMilliseconds);

            }



            // These steps run whichever sections were enabled: label42 gets the current time,
            // button1's caption returns to its localized Read text, and the port is closed.
            this.refreshTime();
            this.refreshTimeread();
            this.serialPort1.Close();
            // The port is closed before the abort; when this method is running on workThread,
            // Abort ends it at this call.
            this.workThread.Abort();

        }
        #endregion

        #region modbus通信
        //modbus通信功能码03
        private void modbusSend(string id, byte code, short addr, short len)
        {
            // This builds an 8-byte request: id, function code, then address and length in
            // big-endian order, followed by two CRC bytes computed by crcHL over the first six.
            // For example, id "1", code 3, address 183 and length 1 give 01 03 00 B7 00 01
            // followed by the CRC.
            byte[] sendDataTemp = new byte[8];
            byte[] crcModbus = new byte[6];
            // id is a decimal string, and the byte cast keeps only the low 8 bits, so "257" would
            // be sent as 1.
            sendDataTemp[0] = (byte)Convert.ToInt32(id);
            sendDataTemp[1] = code;
            sendDataTemp[2] = (byte)(addr >> 8);
            sendDataTemp[3] = (byte)(addr & 255);
            sendDataTemp[4] = (byte)(len >> 8);
            sendDataTemp[5] = (byte)(len & 255);
            Array.Copy(sendDataTemp, 0, crcModbus, 0, 6);

            // crcHL returns the CRC as two hex strings, which are placed in the frame in the order
            // returned.
            string[] crcModbusData = crcHL(crcModbus);
            sendDataTemp[6] = (byte)Convert.ToInt32(crcModbusData[0], 16);
            sendDataTemp[7] = (byte)Convert.ToInt32(crcModbusData[1], 16);

            // Nothing is sent while the port is closed. The frame is passed to DataMessageMonitor,
            // tagged "S", only when HelpAction.OnAfterAddData has a handler.
            if (serialPort1.IsOpen)
            {
                serialPort1.Write(sendDataTemp, 0, sendDataTemp.Length);
                if (HelpAction.OnAfterAddData != null)
                    DataMessageMonitor.AddData("S", sendDataTemp, 0, sendDataTemp[1].ToString(), false, ShinebusHelperMainUI.DeviceInstance.DicServerSerialPort[nameof(MainForm)].serialPortHelper);
            }
        }

        //modbus通信功能码16
        private void modbusSend10(string id, short addr, short num, byte[] data)
        {
            // The frame is 9 + data.Length bytes: id, 0x10, address, register count, byte count,
            // data and two CRC bytes. For example, id 1, address 266, num 1 and data {0,1} give 01
            // 10 01 0A 00 01 02 00 01 plus the CRC, 11 bytes in all.
            int length = data.Length;
            byte[] sendDataTemp = new byte[9 + length];
            byte[] crcModbus = new byte[7 + length];

            sendDataTemp[0] = (byte)Convert.ToInt32(id);
            sendDataTemp[1] = 0x10;
            sendDataTemp[2] = (byte)(addr >> 8);
            sendDataTemp[3] = (byte)(addr & 255);
            sendDataTemp[4] = (byte)(num >> 8);
            sendDataTemp[5] = (byte)(num & 255);
            // The byte count is derived from num, not from data, so callers must pass exactly num
            // × 2 data bytes for the frame to be consistent.
            sendDataTemp[6] = (byte)(num * 2);
            for (int i = 0; i < length; i++)
            {
                sendDataTemp[7 + i] = data[i];
            }
            Array.Copy(sendDataTemp, 0, crcModbus, 0, 7 + length);

            string[] crcModbusData = crcHL(crcModbus);
            sendDataTemp[7 + length] = (byte)Convert.ToInt32(crcModbusData[0], 16);
            sendDataTemp[8 + length] = (byte)Convert.ToInt32(crcModbusData[1], 16);
            if (serialPort1.IsOpen)
            {
                serialPort1.Write(sendDataTemp, 0, sendDataTemp.Length);
                if (HelpAction.OnAfterAddData != null)
                    DataMessageMonitor.AddData("S", sendDataTemp, 0, sendDataTemp[1].ToString(), false, ShinebusHelperMainUI.DeviceInstance.DicServerSerialPort[nameof(MainForm)].serialPortHelper);
            }
        }

        #endregion
        //刷新更新时间
        public void refreshTime()
        {
            if (zedGraphControl.InvokeRequired)
            {
                setText stcb = new setText(refreshTime);
                this.Invoke(stcb);
            }
            else
            {
                // The timestamp uses the local clock in year-month-day 24-hour form.
                label42.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }

        //跳转时间
        public void refreshTimefault()
        {
            if (zedGraphControl.InvokeRequired)
            {
                setText stcb = new setText(refreshTimefault);
                this.Invoke(stcb);
            }
            else
            {
                // faultTime is shown verbatim in place of the current time.
                label42.Text = faultTime; 
            }
        }

        //刷新读取时间
        public void refreshTimeread()
        {
            if (zedGraphControl.InvokeRequired)
            {
                setText stcb = new setText(refreshTimeread);
                this.Invoke(stcb);
            }
            else
            {
                // radioButton1's caption identifies the UI language: the simplified-script caption
                // gives "读取", the traditional-script one gives "讀取", and any other caption gives
                // "Read".
                if (radioButton1.Text == "I_V曲线")
                {
                    this.button1.Text = "读取";
                }
                else if (radioButton1.Text == "I_V曲線")
                {
                    this.button1.Text = "讀取";
                }
                else
                {
                    this.button1.Text = "Read";
                }


                label42.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }

        // Frm加载
        private void Form2_Load(object sender, EventArgs e)
        {
            // Language strings are applied first, and radioButton1's caption then picks the
            // label11 text, the same way refreshTimeread does.
            UpDataMainFormUILanguage();
            loadZedGraph();
            zedGraphControl1.Visible = true;
            this.label43.Text = "";
            this.label44.Text = "";
            if (radioButton1.Text == "I_V曲线")
            {
                label11.Text = "最后更新时间：";

            }
            else if (radioButton1.Text == "I_V曲線")
            {
                label11.Text = "最後更新時間：";
            }
            else
            {
                label11.Text = "Last update time:";
            }

            // chart2, chart3, zedGraphControl and panels 7 and 8 start hidden, while both radio
            // buttons are shown.
            panel8.Visible = false;
            chart2.Visible = false;
            chart3.Visible = false;
            zedGraphControl.Visible = false;
            panel7.Visible = false;
            radioButton1.Visible = true;
            radioButton2.Visible = true;

            // This is the same device test used by oneClickDiagnosis and the toggle handlers. It
            // selects either the 32-curve view (getInfo1Ivs, dataDisplayH, panels 12–14 shown) or
            // the 8-curve view with those panels hidden.
            if (deviceNow == "MAX-1500V" || is32 || deviceNow == "WIT系列")
            {
                getInfo1Ivs();
                dataDisplayH();

                panel12.Visible = true;
                panel13.Visible = true;
                panel14.Visible = true;

            }
            else
            {
                getInfo1Iv();
                dataDisplay();

                panel12.Visible = false;
                panel13.Visible = false;
                panel14.Visible = false;

            }
            // label42 starts from the dateTime field rather than the current time.
            label42.Text = dateTime;
            this.panel4.Visible = true;
            this.pl_id.Visible = false;
            this.panel9.Visible = false;
            this.panel5.Visible = false;
            this.funcnow = "Smart I-V diagnosis";
            label1_MainModuleErrorID.Text = PubLangSer.Lang(Langs.Lang_P605_主模块故障代码);
            label1_SubModuleErrorID.Text = PubLangSer.Lang(Langs.Lang_P606_子模块故障代码);
            label_RecordSharpness.Text = PubLangSer.Lang(Langs.Lang_P607_记录锐度);
            buttonSetting_resolutionRatio.Text = PubLangSer.Lang(Langs.Lang_P225_设置);
            buttonReading_resolutionRatio.Text = PubLangSer.Lang(Langs.Lang_P528_读取);
            label_RecordSharpness.Text = PubLangSer.Lang(Langs.Lang_P607_记录锐度);
            label2.Text = PubLangSer.Lang(Langs.Lang_P607_记录锐度);
            buttonSetting2_resolutionRatio.Text = PubLangSer.Lang(Langs.Lang_P225_设置);
            buttonReading2_resolutionRatio.Text = PubLangSer.Lang(Langs.Lang_P528_读取);

            // pl_time and zedGraphControl1 are moved into rows 0 and 1 of tableLayoutPanel4 and
            // docked to fill their cells, and pl_str is moved into splitContainer2's second panel.
            tableLayoutPanel4.Controls.Add(pl_time, 0, 0);
            pl_time.Dock = DockStyle.Fill;
            tableLayoutPanel4.Controls.Add(zedGraphControl1, 0, 1);
            zedGraphControl1.Dock = DockStyle.Fill;

            pl_str.Visible = true;
            splitContainer2.Panel2.Controls.Add(pl_str);
            panel11.Size = new Size(965, 385);
            panel11.Location = new Point(1, 80);
        }

        //通信设置
        private void ResetToDefaultSettings()
        {
            serialPort1.Parity = Parity.None;  //奇偶校验无
            // baud is a string field, and Convert.ToInt32 throws a FormatException if it is not a
            // whole number.
            serialPort1.BaudRate = Convert.ToInt32(baud); //波特率
            serialPort1.DataBits = 8;                 //数据位8位
            serialPort1.StopBits = StopBits.One;      //停止位1位
        }

        private void OpenSelectedPort()
        {
            // Any failure to open is caught and only reported, so the port stays closed and every
            // section of oneClickDiagnosis is then skipped.
            try
            {
                serialPort1.PortName = port;
                serialPort1.Open();
            }
            catch (Exception)
            {
                // button6's caption decides whether the failure message is shown in Chinese or
                // English.
                if (button6.Text == "导出数据")
                {
                    MessageBox.Show("端口打开失败！");
                }
                else
                {
                    MessageBox.Show("COM Open Fail");
                }
            }
        }

        private void Form2_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (serialPort1.IsOpen)
            {
                serialPort1.Close();
            }
            this.Dispose(); 
            this.Close();
        }

        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        {
            // For 32-curve devices the view is always redrawn. The 8-curve view is redrawn only
            // once PV_currs[1] has been filled and otherwise does nothing.
            if (deviceNow == "MAX-1500V" || is32 || deviceNow == "WIT系列")
            {
                dataDisplayH();
            }
            else
            {
                if (PV_currs[1] != null)
                {
                    dataDisplay();
                }
            }
        }

        private void radioButton2_CheckedChanged(object sender, EventArgs e)
        {
            if (deviceNow == "MAX-1500V" || is32 || deviceNow == "WIT系列")
            {
                dataDisplayH();
            }
            else
            {
                if (PV_currs[1] != null)
                {
                    dataDisplay();
                }
            }
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            if (deviceNow == "MAX-1500V" || is32 || deviceNow == "WIT系列")
            {
                dataDisplayH();
            }
            else
            {
                // checkBox1 tests PV_currs[0], whereas the other toggle handlers test PV_currs[1].
                if (PV_currs[0] != null)
                {
                    dataDisplay();
                }
            }
        }

        private void checkBox2_CheckedChanged(object sender, EventArgs e)
        {
            if (deviceNow == "MAX-1500V" || is32 || deviceNow == "WIT系列")
            {
                dataDisplayH();
            }
            else
            {
                if (PV_currs[1] != null)
                {
                    dataDisplay();
                }
            }
        }

    }
}
