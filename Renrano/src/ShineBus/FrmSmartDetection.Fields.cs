/*
 * Holds the shared state of the smart-detection window: serial settings and received text, decoded
 * fault, impedance and phase values, chart helpers, and buffers for I-V curves. PV_volts, PV_currs
 * and pps each get their own jagged array from NewCurves, so writing into one never shows up in
 * another. The string fields start as empty strings, while the other double[] fields start null
 * until some other part of the window assigns them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using ZedGraph;

namespace ShineBus
{
    /// <summary>
    /// The state fields and constants of the smart-detection window that its other parts use.
    /// </summary>
    public partial class FrmSmartDetection
    {
        /// <summary>Room for the I-V curves of up to 32 strings, 51 points each, as the reads fill them.</summary>
        private static double[][] NewCurves()
        {
            // Every call allocates a new outer array and 32 new rows, with all entries starting at
            // 0.0. Valid indexes are curves[0..31][0..50], and anything beyond that throws
            // IndexOutOfRangeException.
            var curves = new double[32][];
            for (int i = 0; i < curves.Length; i++) curves[i] = new double[51];
            return curves;
        }

        private bool AC;
        /// <summary>
        /// All four keys exist from construction, each mapped to its own empty list, so code can
        /// append to DicmodeLst["Afft"] without first checking for the key. Reading any other key
        /// through the indexer throws KeyNotFoundException.
        /// </summary>
        private Dictionary<string, List<int>> DicmodeLst = new Dictionary<string, List<int>> { { "Astrength", new List<int>() }, { "Afft", new List<int>() }, { "Bstrength", new List<int>() }, { "Bfft", new List<int>() } };
        private bool FormMaxflag;
        private string Frequency = "";
        private const int HT_BOTTOM = 15;
        private const int HT_BOTTOMRIGHT = 17;
        private const int HT_LEFT = 10;
        private const int HT_RIGHT = 11;
        private const int HT_TOP = 12;
        private const int HT_TOPLEFT = 13;
        private const int HT_TOPRIGHT = 14;
        private string IVCurvePath = "";
        private bool IvPv;
        private double MaxAxisIvX;
        private double MaxAxisIvY;
        private double[][] PV_currs = NewCurves();
        private double[][] PV_volts = NewCurves();
        private bool PvIso;
        private double[] R;
        private string RAC_Total = "";
        private string R_Impedance = "";
        private string R_Total = "";
        private double[] Real_Time11;
        private double[] Real_Time12;
        private double[] Real_Time13;
        private double[] Real_Time14;
        private double[] Real_Time15;
        private double[] Real_Time21;
        private double[] Real_Time22;
        private double[] Real_Time23;
        private double[] Real_Time24;
        private double[] Real_Time25;
        private double[] Real_Time31;
        private double[] Real_Time32;
        private double[] Real_Time33;
        private double[] Real_Time34;
        private double[] Real_Time35;
        private double[] Real_Time41;
        private double[] Real_Time42;
        private double[] Real_Time43;
        private double[] Real_Time44;
        private double[] Real_Time45;
        private double[] S;
        private string SAC_Total = "";
        private string S_Impedance = "";
        private string S_Total = "";
        private double[] T;
        private string TAC_Total = "";
        private string T_Impedance = "";
        private string T_Total = "";
        /// <summary>
        /// 0x84 is the Win32 WM_NCHITTEST message number, and the HT_ constants above hold the
        /// matching Win32 hit-test result codes for the edges and corners of a window.
        /// </summary>
        private const int WM_NCHITTEST = 0x84;
        private string a = "";
        private string adds = "";
        private string baud = "";
        /// <summary>
        /// There are eight colours, so an index into this list must stay between 0 and 7.
        /// </summary>
        private List<Color> colorList = new List<Color> { Color.Red, Color.Blue, Color.Green, Color.Orange, Color.Purple, Color.Brown, Color.Magenta, Color.Teal };
        private LineItem curve1;
        private double[] daoR;
        private double[] daoS;
        private double[] daoT;
        private string dataRcv = "";
        private string dateTime = "";
        private string deviceNow = "";
        private string fault = "";
        private double[] fault1;
        private double[] fault2;
        private double[] fault3;
        private double[] fault4;
        private string faultId1 = "";
        private string faultId2 = "";
        private string faultId3 = "";
        private string faultId4 = "";
        private string faultTime = "";
        private string funcnow = "";
        private bool harmonicWave;
        private bool impedanceGrid;
        private bool is32;
        /// <summary>
        /// Unlike its neighbours, phase is internal, so other types in the same assembly can read
        /// or set it directly.
        /// </summary>
        internal string phase = "";
        private string port = "";
        private double[][] pps = NewCurves();
        private string rcvd = "";
        private string sPV_ISO = "";
        private string str1 = "";
        private string str2 = "";
        private string str3 = "";
        private string str4 = "";
        private string strzhi = "";
        private double[] voltR;
        private double[] voltS;
        private double[] voltT;
        private Thread workThread;
    }
}
