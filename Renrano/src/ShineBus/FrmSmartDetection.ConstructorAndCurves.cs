// The members of FrmSmartDetection that its other parts call and no file held: its constructor
// (as the main window calls it), the curve set-up, the grid-voltage display and the register
// block read.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Renrano.Component.Cls;
using ShineBus.SerialPortHelper;
using ZedGraph;

namespace ShineBus
{
    public partial class FrmSmartDetection
    {
        /// <summary>
        /// The main window hands over its port, the slave address, port name, baud rate, its "read"
        /// text, the phase count, its skin and the current device.
        /// </summary>
        public FrmSmartDetection(SerialPort serialPort, string adds, string port, string baud, string readText, string phase, bool bSkin, string deviceNow)
        {
            InitializeComponent();
            if (serialPort != null) serialPort1 = serialPort;
            this.adds = adds;
            this.port = port;
            this.baud = baud;
            this.phase = phase;
            this.deviceNow = deviceNow;
            if (!string.IsNullOrEmpty(readText)) BtnGetFFT.Text = readText;
        }

        /// <summary>
        /// The main window tells the page whether the TorbeVel (WIS) project is shown: true when its
        /// device menu reads "WIS". No code names a control that depends on it, so the page only keeps it.
        /// </summary>
        public void IsVisTorbevelProject(bool isVisible) => IsTorbevelProject = isVisible;

        /// <summary>Whether the main window opened the page for the TorbeVel (WIS) project.</summary>
        public bool IsTorbevelProject { get; private set; }

        /// <summary>
        /// Sets up the two curve panes: I-V curves (zedGraphControl1) and the P-V curves (zedGraphControl).
        /// </summary>
        private void loadZedGraph()
        {
            GraphPane iv = zedGraphControl1.GraphPane;
            iv.Title.Text = "I-V";
            iv.XAxis.Title.Text = "U(V)";
            iv.YAxis.Title.Text = "I(A)";
            iv.CurveList.Clear();
            GraphPane pv = zedGraphControl.GraphPane;
            pv.Title.Text = "P-V";
            pv.XAxis.Title.Text = "U(V)";
            pv.YAxis.Title.Text = "P(W)";
            pv.CurveList.Clear();
            zedGraphControl1.AxisChange();
            zedGraphControl.AxisChange();
        }

        /// <summary>
        /// Draws the grid voltage waveforms read by the one-click diagnosis (R, S, T) on chart3.
        /// </summary>
        public void dataDisplay3()
        {
            if (chart3.InvokeRequired)
            {
                this.Invoke(new setText(dataDisplay3));
                return;
            }
            getInfo4GridV();
            chart3.Series.Clear();
            if (chart3.ChartAreas.Count == 0) chart3.ChartAreas.Add(new ChartArea());
            var waves = new List<KeyValuePair<string, double[]>> { new KeyValuePair<string, double[]>("R", voltR) };
            if (phase == "3")
            {
                waves.Add(new KeyValuePair<string, double[]>("S", voltS));
                waves.Add(new KeyValuePair<string, double[]>("T", voltT));
            }
            foreach (var w in waves)
            {
                if (w.Value == null) continue;
                Series s = new Series(w.Key) { ChartType = SeriesChartType.Line };
                s.Points.DataBindY(w.Value);
                chart3.Series.Add(s);
            }
            label42.Text = Frequency;
        }

        /// <summary>
        /// Reads num registers from addr with the given function code and returns them as
        /// signed 16-bit values; an empty array when no complete, CRC-valid reply came.
        /// </summary>
        private int[] getPointWithInt(byte code, short addr, short num)
        {
            modbusSend(adds, code, addr, num);
            int want = (5 + 2 * num) * 2;
            string reply = "";
            for (int cnt = 0; cnt < 200 && reply.Length < want; cnt++)
            {
                Thread.Sleep(5);
                reply += rcv();
            }
            if (reply.Length < want) return new int[0];
            reply = reply.Substring(0, want);
            string[] hl = crcHL(CRCHelper.strToHexByte(reply.Substring(0, want - 4)));
            if (reply.Substring(want - 4).ToUpper() != (hl[0] + hl[1]).ToUpper()) return new int[0];
            int[] values = new int[num];
            for (int i = 0; i < num; i++)
            {
                values[i] = (short)Convert.ToUInt16(reply.Substring(6 + 4 * i, 4), 16);
            }
            return values;
        }
    }
}
