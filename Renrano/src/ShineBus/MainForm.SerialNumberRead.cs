/*
 * Reads device serial numbers over a serial Modbus link and handles several MainForm UI events:
 * mode display, layout toggles, a manual Modbus test, firmware updating and the dry-contact page.
 * Each serial-number reader sends a function-3 read for a register block and makes up to seven
 * attempts. When a reply has the expected length, its first six hex characters (address, function
 * code, byte count) are dropped, each remaining data byte goes through HelperConvert.Chr, and NUL
 * characters are removed from the result. getSn, getSn30 and both async readers use the form field
 * a as their receive buffer, so their reads must not overlap. The Start/Stop and Update/Cancel
 * buttons both drive workThread and serialPort1: starting resets state, opens the port and
 * launches a background worker, and stopping aborts that worker and closes the port.
 */
using Renrano.Component;
using Renrano.Core;
using Renrano.Core.Interface;
using Renrano.DuiHelpers;
using Renrano.Shinebus.Helper;
using Renrano.SQLite;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OpenCvSharp;
using ScottPlot;
using ShineBus.Common;
using ShineBus.Model;
using ShineBus.UI;
using Sunny.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using InfoTextValue = System.Tuple<string, System.Action<System.Windows.Forms.TextBox, System.Windows.Forms.ComboBox>>;

namespace ShineBus
{
    public partial class MainForm : Form, IApplication
    {
        #region 设备获取序列号
        /// <summary>
        /// Reads five registers from address 23 and returns up to ten characters, or an empty
        /// string when no attempt gives a usable reply. Each attempt polls sRecvDataText every 5 ms
        /// and appends to a until the trimmed text is 30 characters or WaitTime polls have passed.
        /// The 30 characters are 6 header hex characters, 20 data characters (10 bytes) and 4
        /// trailing characters, which are not decoded.
        /// </summary>
        private string getSn()
        {
            string strDeviceAdd = ShineBus.Model.CommonHelper.DeviceAdd;
            // Stays empty when every attempt fails, so the method then returns "".
            string strSn10 = "";
            byte btFuncCode = (byte)3;
            short shLength = 5;
            short shAddr = 23;
            // i runs from 0 to 6, giving seven request attempts; a successful decode leaves the
            // loop early.
            for (int i = 0; i <= 6; i++)
            {
                modbusSend(strDeviceAdd, btFuncCode, shAddr, shLength);
                string strRecv = "";
                // a is a form-level field, so it is cleared before each attempt. Leftover text
                // would push the length past 30, and the exact-length test would then never end
                // the poll early.
                a = "";
                int n = 0;
                while (true)//添加循环，接收到一定长度后，退出循环
                {
                    strRecv = sRecvDataText();
                    Thread.Sleep(5);
                    n++;
                    // Only non-null chunks from sRecvDataText are appended.
                    if (strRecv != null)
                    {
                        a += strRecv;
                        // The test is for exact length, so a reply that overshoots 30 characters
                        // never breaks here. It runs until WaitTime polls and then fails the
                        // length check below.
                        if (a.Trim().Length == 30) break;
                    }
                    // WaitTime limits the number of polls, so one attempt lasts roughly WaitTime ×
                    // 5 ms plus the time each sRecvDataText call takes.
                    if (n == WaitTime) break;
                }
                string sRecvData = a;
                if (sRecvData != null && sRecvData.Length == 30)
                {
                    // A reply equal to the address as two hex digits followed by 830180F0 is
                    // skipped, and the loop sends the request again.
                    if (sRecvData.ToUpper() != Convert.ToInt32(strDeviceAdd).ToString("x2") + "830180f0".ToUpper())
                    {
                        // Drops the six header characters so the data starts at index 0; bytes are
                        // then read two hex digits at a time.
                        string sRecvData_1 = sRecvData.Remove(0, 6);
                        string str1 = sRecvData_1.Substring(0, 2);
                        string str2 = sRecvData_1.Substring(2, 2);
                        // Each register holds two bytes, high byte first; each byte is parsed from
                        // hex and passed to HelperConvert.Chr. Example: register text "4142" gives
                        // Chr(65) followed by Chr(66).
                        string numA1 = HelperConvert.Chr(Convert.ToInt32(str1, 16)) + HelperConvert.Chr(Convert.ToInt32(str2, 16));
                        string str3 = sRecvData_1.Substring(4, 2);
                        string str4 = sRecvData_1.Substring(6, 2);
                        string numA2 = HelperConvert.Chr(Convert.ToInt32(str3, 16)) + HelperConvert.Chr(Convert.ToInt32(str4, 16));
                        string str5 = sRecvData_1.Substring(8, 2);
                        string str6 = sRecvData_1.Substring(10, 2);
                        string numA3 = HelperConvert.Chr(Convert.ToInt32(str5, 16)) + HelperConvert.Chr(Convert.ToInt32(str6, 16));
                        string str7 = sRecvData_1.Substring(12, 2);
                        string str8 = sRecvData_1.Substring(14, 2);
                        string numA4 = HelperConvert.Chr(Convert.ToInt32(str7, 16)) + HelperConvert.Chr(Convert.ToInt32(str8, 16));
                        string str9 = sRecvData_1.Substring(16, 2);
                        string str10 = sRecvData_1.Substring(18, 2);
                        string numA5 = HelperConvert.Chr(Convert.ToInt32(str9, 16)) + HelperConvert.Chr(Convert.ToInt32(str10, 16));
                        // Five registers at two characters each make the ten-character result.
                        strSn10 = numA1 + numA2 + numA3 + numA4 + numA5;
                        break;

                    }
                }
            }
            // Removes NUL characters so that zero bytes in the register block do not appear in the
            // returned string; an all-zero block yields "".
            return strSn10.Replace("\0", "");
        }

        #endregion

        #region 设备获取SN30位
        /// <summary>
        /// Same send, poll and decode loop as getSn, but reads fifteen registers at the caller's
        /// address and gives up to thirty characters. The expected reply is 70 characters: 6
        /// header, 60 data (30 bytes) and 4 trailing.
        /// </summary>
        private string getSn30(short addr)
        {
            string strDeviceAdd = ShineBus.Model.CommonHelper.DeviceAdd;
            string strSn30 = "";
            byte btFuncCode = (byte)3;
            // Fifteen registers are 30 bytes, which decode to 30 characters.
            short shLength = 15;
            short shAddr = addr;
            for (int i = 0; i <= 6; i++)
            {
                modbusSend(strDeviceAdd, btFuncCode, shAddr, shLength);
                string strRecv = "";
                // The shared field a is cleared for the same reason as in getSn; a longer leftover
                // would stop the 70-character test from ever matching.
                a = "";
                int n = 0;
                while (true)//添加循环，接收到一定长度后，退出循环
                {
                    strRecv = sRecvDataText();
                    Thread.Sleep(5);
                    n++;
                    if (strRecv != null)
                    {
                        a += strRecv;
                        // The poll ends early only at exactly 70 trimmed characters; anything else
                        // waits out WaitTime.
                        if (a.Trim().Length == 70) break;
                    }
                    if (n == WaitTime) break;
                }
                string sRecvData = a;
                if (sRecvData != null && sRecvData.Length == 70)
                {
                    // A reply matching the address plus 830180F0 is ignored, and the next attempt
                    // resends.
                    if (sRecvData.ToUpper() != Convert.ToInt32(strDeviceAdd).ToString("x2") + "830180f0".ToUpper())
                    {
                        // After the header is removed, the data occupies indices 0 to 59; the last
                        // four characters are never read.
                        string sRecvData_1 = sRecvData.Remove(0, 6);
                        string str1 = sRecvData_1.Substring(0, 2);
                        string str2 = sRecvData_1.Substring(2, 2);
                        string numA1 = HelperConvert.Chr(Convert.ToInt32(str1, 16)) + HelperConvert.Chr(Convert.ToInt32(str2, 16));
                        string str3 = sRecvData_1.Substring(4, 2);
                        string str4 = sRecvData_1.Substring(6, 2);
                        string numA2 = HelperConvert.Chr(Convert.ToInt32(str3, 16)) + HelperConvert.Chr(Convert.ToInt32(str4, 16));
                        string str5 = sRecvData_1.Substring(8, 2);
                        string str6 = sRecvData_1.Substring(10, 2);
                        string numA3 = HelperConvert.Chr(Convert.ToInt32(str5, 16)) + HelperConvert.Chr(Convert.ToInt32(str6, 16));
                        string str7 = sRecvData_1.Substring(12, 2);
                        string str8 = sRecvData_1.Substring(14, 2);
                        string numA4 = HelperConvert.Chr(Convert.ToInt32(str7, 16)) + HelperConvert.Chr(Convert.ToInt32(str8, 16));
                        string str9 = sRecvData_1.Substring(16, 2);
                        string str10 = sRecvData_1.Substring(18, 2);
                        string numA5 = HelperConvert.Chr(Convert.ToInt32(str9, 16)) + HelperConvert.Chr(Convert.ToInt32(str10, 16));


                        // Registers six to fifteen continue the same two-bytes-per-register
                        // decoding at offsets 20 to 58.
                        string str11 = sRecvData_1.Substring(20, 2);
                        string str12 = sRecvData_1.Substring(22, 2);
                        string numA6 = HelperConvert.Chr(Convert.ToInt32(str11, 16)) + HelperConvert.Chr(Convert.ToInt32(str12, 16));
                        string str13 = sRecvData_1.Substring(24, 2);
                        string str14 = sRecvData_1.Substring(26, 2);
                        string numA7 = HelperConvert.Chr(Convert.ToInt32(str13, 16)) + HelperConvert.Chr(Convert.ToInt32(str14, 16));
                        string str15 = sRecvData_1.Substring(28, 2);
                        string str16 = sRecvData_1.Substring(30, 2);
                        string numA8 = HelperConvert.Chr(Convert.ToInt32(str15, 16)) + HelperConvert.Chr(Convert.ToInt32(str16, 16));
                        string str17 = sRecvData_1.Substring(32, 2);
                        string str18 = sRecvData_1.Substring(34, 2);
                        string numA9 = HelperConvert.Chr(Convert.ToInt32(str17, 16)) + HelperConvert.Chr(Convert.ToInt32(str18, 16));
                        string str19 = sRecvData_1.Substring(36, 2);
                        string str20 = sRecvData_1.Substring(38, 2);
                        string numA10 = HelperConvert.Chr(Convert.ToInt32(str19, 16)) + HelperConvert.Chr(Convert.ToInt32(str20, 16));
                        string str21 = sRecvData_1.Substring(40, 2);
                        string str22 = sRecvData_1.Substring(42, 2);
                        string numA11 = HelperConvert.Chr(Convert.ToInt32(str21, 16)) + HelperConvert.Chr(Convert.ToInt32(str22, 16));
                        string str23 = sRecvData_1.Substring(44, 2);
                        string str24 = sRecvData_1.Substring(46, 2);
                        string numA12 = HelperConvert.Chr(Convert.ToInt32(str23, 16)) + HelperConvert.Chr(Convert.ToInt32(str24, 16));
                        string str25 = sRecvData_1.Substring(48, 2);
                        string str26 = sRecvData_1.Substring(50, 2);
                        string numA13 = HelperConvert.Chr(Convert.ToInt32(str25, 16)) + HelperConvert.Chr(Convert.ToInt32(str26, 16));
                        string str27 = sRecvData_1.Substring(52, 2);
                        string str28 = sRecvData_1.Substring(54, 2);
                        string numA14 = HelperConvert.Chr(Convert.ToInt32(str27, 16)) + HelperConvert.Chr(Convert.ToInt32(str28, 16));
                        string str29 = sRecvData_1.Substring(56, 2);
                        string str30 = sRecvData_1.Substring(58, 2);
                        string numA15 = HelperConvert.Chr(Convert.ToInt32(str29, 16)) + HelperConvert.Chr(Convert.ToInt32(str30, 16));
                        // Joins the fifteen two-character pieces in register order.
                        strSn30 = numA1 + numA2 + numA3 + numA4 + numA5 + numA6 + numA7 + numA8 + numA9 + numA10 + numA11 + numA12 + numA13 + numA14 + numA15;
                        break;
                    }
                }
            }
          // Returns an empty string when all seven attempts fail; NUL characters are dropped as in
          // getSn.
          return strSn30.Replace("\0", "");
    }
        #endregion



        #region 异步实现getSn30(short addr)
        /// <summary>
        /// 异步实现getSn30(short addr)
        /// </summary>
        /// <param name="addr"></param>
        /// <returns></returns>
        private async Task<string> getSn30Async(short addr)
        {
            // Same decoding as getSn30, but each attempt's reply is the string returned by
            // awaiting MonitorReceivedData. That call is given a callback which sends the request
            // through modbusSendModbusHelper. There is no poll loop or WaitTime check in this
            // method.
            string strDeviceAdd = ShineBus.Model.CommonHelper.DeviceAdd;
            string strSn30 = "";
            byte btFuncCode = (byte)3;
            short shLength = 15;
            short shAddr = addr;

            // Seven attempts, as in the synchronous version; a successful decode breaks out.
            for (int i = 0; i <= 6; i++)
            {
                a = "";
                // The awaited string replaces a. A null result fails the null check below, and the
                // loop moves on to the next attempt.
                a = await MonitorReceivedData(() => { modbusSendModbusHelper(strDeviceAdd, btFuncCode, shAddr, shLength); });
                string sRecvData = a;
                // Only a reply of exactly 70 characters is decoded; for 15 registers that is 6
                // header, 60 data and 4 trailing characters.
                if (sRecvData != null && sRecvData.Length == 70)
                {
                    // The same address-plus-830180F0 reply is skipped here, which leads to a
                    // resend.
                    if (sRecvData.ToUpper() != Convert.ToInt32(strDeviceAdd).ToString("x2") + "830180f0".ToUpper())
                    {
                        // Header removal and byte-pair decoding follow getSn30 exactly, offset for
                        // offset.
                        string sRecvData_1 = sRecvData.Remove(0, 6);
                        string str1 = sRecvData_1.Substring(0, 2);
                        string str2 = sRecvData_1.Substring(2, 2);
                        string numA1 = HelperConvert.Chr(Convert.ToInt32(str1, 16)) + HelperConvert.Chr(Convert.ToInt32(str2, 16));
                        string str3 = sRecvData_1.Substring(4, 2);
                        string str4 = sRecvData_1.Substring(6, 2);
                        string numA2 = HelperConvert.Chr(Convert.ToInt32(str3, 16)) + HelperConvert.Chr(Convert.ToInt32(str4, 16));
                        string str5 = sRecvData_1.Substring(8, 2);
                        string str6 = sRecvData_1.Substring(10, 2);
                        string numA3 = HelperConvert.Chr(Convert.ToInt32(str5, 16)) + HelperConvert.Chr(Convert.ToInt32(str6, 16));
                        string str7 = sRecvData_1.Substring(12, 2);
                        string str8 = sRecvData_1.Substring(14, 2);
                        string numA4 = HelperConvert.Chr(Convert.ToInt32(str7, 16)) + HelperConvert.Chr(Convert.ToInt32(str8, 16));
                        string str9 = sRecvData_1.Substring(16, 2);
                        string str10 = sRecvData_1.Substring(18, 2);
                        string numA5 = HelperConvert.Chr(Convert.ToInt32(str9, 16)) + HelperConvert.Chr(Convert.ToInt32(str10, 16));

                        string str11 = sRecvData_1.Substring(20, 2);
                        string str12 = sRecvData_1.Substring(22, 2);
                        string numA6 = HelperConvert.Chr(Convert.ToInt32(str11, 16)) + HelperConvert.Chr(Convert.ToInt32(str12, 16));
                        string str13 = sRecvData_1.Substring(24, 2);
                        string str14 = sRecvData_1.Substring(26, 2);
                        string numA7 = HelperConvert.Chr(Convert.ToInt32(str13, 16)) + HelperConvert.Chr(Convert.ToInt32(str14, 16));
                        string str15 = sRecvData_1.Substring(28, 2);
                        string str16 = sRecvData_1.Substring(30, 2);
                        string numA8 = HelperConvert.Chr(Convert.ToInt32(str15, 16)) + HelperConvert.Chr(Convert.ToInt32(str16, 16));
                        string str17 = sRecvData_1.Substring(32, 2);
                        string str18 = sRecvData_1.Substring(34, 2);
                        string numA9 = HelperConvert.Chr(Convert.ToInt32(str17, 16)) + HelperConvert.Chr(Convert.ToInt32(str18, 16));
                        string str19 = sRecvData_1.Substring(36, 2);
                        string str20 = sRecvData_1.Substring(38, 2);
                        string numA10 = HelperConvert.Chr(Convert.ToInt32(str19, 16)) + HelperConvert.Chr(Convert.ToInt32(str20, 16));
                        string str21 = sRecvData_1.Substring(40, 2);
                        string str22 = sRecvData_1.Substring(42, 2);
                        string numA11 = HelperConvert.Chr(Convert.ToInt32(str21, 16)) + HelperConvert.Chr(Convert.ToInt32(str22, 16));
                        string str23 = sRecvData_1.Substring(44, 2);
                        string str24 = sRecvData_1.Substring(46, 2);
                        string numA12 = HelperConvert.Chr(Convert.ToInt32(str23, 16)) + HelperConvert.Chr(Convert.ToInt32(str24, 16));
                        string str25 = sRecvData_1.Substring(48, 2);
                        string str26 = sRecvData_1.Substring(50, 2);
                        string numA13 = HelperConvert.Chr(Convert.ToInt32(str25, 16)) + HelperConvert.Chr(Convert.ToInt32(str26, 16));
                        string str27 = sRecvData_1.Substring(52, 2);
                        string str28 = sRecvData_1.Substring(54, 2);
                        string numA14 = HelperConvert.Chr(Convert.ToInt32(str27, 16)) + HelperConvert.Chr(Convert.ToInt32(str28, 16));
                        string str29 = sRecvData_1.Substring(56, 2);
                        string str30 = sRecvData_1.Substring(58, 2);
                        string numA15 = HelperConvert.Chr(Convert.ToInt32(str29, 16)) + HelperConvert.Chr(Convert.ToInt32(str30, 16));
                        // Fifteen pieces concatenated in register order give up to thirty
                        // characters.
                        strSn30 = numA1 + numA2 + numA3 + numA4 + numA5 + numA6 + numA7 + numA8 + numA9 + numA10 + numA11 + numA12 + numA13 + numA14 + numA15;
                        break;
                    }
                }
            }
            // Empty after seven failed attempts; NUL characters are removed before returning.
            return strSn30.Replace("\0", "");
        }
        #endregion

        #region 异步实现getSn()
        /// <summary>
        /// 异步实现getSn()
        /// </summary>
        /// <returns></returns>
        private async Task<string> getSnAsync()
        {
            // Async version of getSn: five registers from address 23, a 30-character reply
            // expected and up to ten characters returned. Each reply comes from awaiting
            // MonitorReceivedData around modbusSendModbusHelper.
            string strDeviceAdd = ShineBus.Model.CommonHelper.DeviceAdd;
            string sSn10 = "";
            byte btFuncCode = (byte)3;
            short shLength = 5;
            short shAddr = 23;
            for (int i = 0; i <= 6; i++)
            {
                a = "";
                // a is overwritten with the awaited text; the reads of a in getSn and getSn30 must
                // not run at the same time.
                a = await MonitorReceivedData(() => { modbusSendModbusHelper(strDeviceAdd, btFuncCode, shAddr, shLength); });
                string sRecvData = a;
                // The reply length is 30: 6 header, 20 data and 4 trailing characters.
                if (sRecvData != null && sRecvData.Length == 30)
                {
                    if (sRecvData.ToUpper() != Convert.ToInt32(strDeviceAdd).ToString("x2") + "830180f0".ToUpper())
                    {
                        // Drops the header; data bytes are then decoded in pairs from index 0 to
                        // 19.
                        string sRecvData_1 = sRecvData.Remove(0, 6);
                        string str1 = sRecvData_1.Substring(0, 2);
                        string str2 = sRecvData_1.Substring(2, 2);
                        string numA1 = HelperConvert.Chr(Convert.ToInt32(str1, 16)) + HelperConvert.Chr(Convert.ToInt32(str2, 16));
                        string str3 = sRecvData_1.Substring(4, 2);
                        string str4 = sRecvData_1.Substring(6, 2);
                        string numA2 = HelperConvert.Chr(Convert.ToInt32(str3, 16)) + HelperConvert.Chr(Convert.ToInt32(str4, 16));
                        string str5 = sRecvData_1.Substring(8, 2);
                        string str6 = sRecvData_1.Substring(10, 2);
                        string numA3 = HelperConvert.Chr(Convert.ToInt32(str5, 16)) + HelperConvert.Chr(Convert.ToInt32(str6, 16));
                        string str7 = sRecvData_1.Substring(12, 2);
                        string str8 = sRecvData_1.Substring(14, 2);
                        string numA4 = HelperConvert.Chr(Convert.ToInt32(str7, 16)) + HelperConvert.Chr(Convert.ToInt32(str8, 16));
                        string str9 = sRecvData_1.Substring(16, 2);
                        string str10 = sRecvData_1.Substring(18, 2);
                        string numA5 = HelperConvert.Chr(Convert.ToInt32(str9, 16)) + HelperConvert.Chr(Convert.ToInt32(str10, 16));
                        // Five registers at two characters each make the ten-character result.
                        sSn10 = numA1 + numA2 + numA3 + numA4 + numA5;
                        break;
                    }
                }
            }
            // Returns "" when no attempt succeeded.
            return sSn10.Replace("\0", "");
        }
        #endregion




        #region BDC获取SN
        private string getSnBdc()
        {
            // Reads five registers at address 3087, with the same 30-character reply length and
            // the same decoding as getSn.
            string strDeviceAdd = ShineBus.Model.CommonHelper.DeviceAdd;
            string strSnBdc = "";
            short shAddr = 3087;
            // When iDevice is 1 or 2 the slave address is set to that number and
            // CommonHelper.DeviceAdd is ignored; any other iDevice keeps the configured address.
            if (iDevice == 1) strDeviceAdd = "1";
            else if (iDevice == 2) strDeviceAdd = "2";
            for (int i = 0; i <= 6; i++)
            {
                // Function code 3 and length 5 are passed here directly rather than through
                // locals.
                modbusSend(strDeviceAdd, (byte)3, shAddr, (short)5);
                // Unlike getSn, each attempt waits a fixed 500 ms and then takes one sRecvDataText
                // result. A reply split across reads fails the length check and is requested
                // again, so seven failures take about 3.5 s.
                Thread.Sleep(500);
                string sRecvData = sRecvDataText();
                if (sRecvData != null && sRecvData.Length == 30)
                {
                    // The skip comparison uses the possibly overridden address, so it matches the
                    // device that was actually queried.
                    if (sRecvData.ToUpper() != Convert.ToInt32(strDeviceAdd).ToString("x2") + "830180f0".ToUpper())
                    {
                        // Removes the six header characters before the five byte pairs are
                        // decoded.
                        string sRecvData_1 = sRecvData.Remove(0, 6);
                        string str1 = sRecvData_1.Substring(0, 2);
                        string str2 = sRecvData_1.Substring(2, 2);
                        string numA1 = HelperConvert.Chr(Convert.ToInt32(str1, 16)) + HelperConvert.Chr(Convert.ToInt32(str2, 16));
                        string str3 = sRecvData_1.Substring(4, 2);
                        string str4 = sRecvData_1.Substring(6, 2);
                        string numA2 = HelperConvert.Chr(Convert.ToInt32(str3, 16)) + HelperConvert.Chr(Convert.ToInt32(str4, 16));
                        string str5 = sRecvData_1.Substring(8, 2);
                        string str6 = sRecvData_1.Substring(10, 2);
                        string numA3 = HelperConvert.Chr(Convert.ToInt32(str5, 16)) + HelperConvert.Chr(Convert.ToInt32(str6, 16));
                        string str7 = sRecvData_1.Substring(12, 2);
                        string str8 = sRecvData_1.Substring(14, 2);
                        string numA4 = HelperConvert.Chr(Convert.ToInt32(str7, 16)) + HelperConvert.Chr(Convert.ToInt32(str8, 16));
                        string str9 = sRecvData_1.Substring(16, 2);
                        string str10 = sRecvData_1.Substring(18, 2);
                        string numA5 = HelperConvert.Chr(Convert.ToInt32(str9, 16)) + HelperConvert.Chr(Convert.ToInt32(str10, 16));
                        // Ten characters at most, before NUL removal.
                        strSnBdc = numA1 + numA2 + numA3 + numA4 + numA5;
                        break;

                    }
                }
            }
            // Empty when no attempt matched; NUL characters are removed.
            return strSnBdc.Replace("\0", "");
        }
        #endregion
        #region BDC获取长度  补充一个 获取 SN 长度的 方法


        /// <summary>
        /// Variable-length overload: reads len registers at address 3087 and decodes every data
        /// byte, giving up to 2 × len characters.
        /// </summary>
        private string getSnBdc(int len)
        {
            string strDeviceAdd = ShineBus.Model.CommonHelper.DeviceAdd;
            string strSnBdc = "";
            short shAddr = 3087;
            // Uses the same iDevice address override as the five-register version.
            if (iDevice == 1) strDeviceAdd = "1";
            else if (iDevice == 2) strDeviceAdd = "2";
            for (int i = 0; i <= 6; i++)
            {
                // len is cast to short for the request length field.
                modbusSend(strDeviceAdd, (byte)3, shAddr, (short)len);
                Thread.Sleep(500);
                string sRecvData = sRecvDataText();
                // Expects 4 hex characters per register plus HT_LEFT for the non-data part; for
                // len = 5 that is 20 + HT_LEFT.
                if (sRecvData != null && sRecvData.Length == len * 4 + HT_LEFT)
                {
                    if (sRecvData.ToUpper() != Convert.ToInt32(strDeviceAdd).ToString("x2") + "830180f0".ToUpper())
                    {
                        // Exactly six characters are always removed here, so the data starts at
                        // index 0 whatever len is.
                        string sRecvData_1 = sRecvData.Remove(0, 6);
                        // Decodes one byte per step, len × 2 steps. For len = 5, k runs 0 to 9
                        // over characters 0 to 19, the same bytes as the fixed version.
                        for (int k = 0; k < len * 2; k++)
                        {
                            var str = sRecvData_1.Substring(2 * k, 2);
                            string numA = HelperConvert.Chr(Convert.ToInt32(str, 16));
                            // Characters are appended directly; this loop only runs on a matching
                            // reply, and the break after it ends the attempts.
                            strSnBdc += numA;
                        }
                        break;
                    }
                }
            }
            // Returns "" when no attempt matched, with NUL characters stripped otherwise.
            return strSnBdc.Replace("\0", "");
        }
        #endregion

        #region 设置模式线程
        /// <summary>
        /// Displays the outcome of a mode-setting operation using the form fields sModelSet,
        /// sRecvMode and sSetsnmodeResult, which this method reads but does not compute.
        /// </summary>
        public void modeSetThreading()
        {
            // When called off the UI thread, the method calls itself on the UI thread through the
            // setText delegate; that nested call runs the else branch.
            if (label167.InvokeRequired)
            {

                setText d = new setText(modeSetThreading);
                // Invoke blocks until the UI thread has finished the nested call.
                this.Invoke(d);
            }
            else
            {
                // label173's caption acts as the language indicator. Any text other than the
                // Chinese caption means the English UI, so the Chinese result messages are swapped
                // for English ones before display.
                if (label173.Text != "输入模式：")
                {
                    if (sSetsnmodeResult == "设置模式成功！") { sSetsnmodeResult = "Set mode successfully!"; }
                    if (sSetsnmodeResult == "设置模式失败！") { sSetsnmodeResult = "Setup mode failed!"; }
                }
                label170.Text = sModelSet;
                // On success label167 shows the requested mode; otherwise it shows the mode held
                // in sRecvMode.
                if (sSetsnmodeResult == "设置模式成功！" || sSetsnmodeResult == "Set mode successfully!")
                    label167.Text = sModelSet;
                else
                    label167.Text = sRecvMode;
                // Shows the possibly translated result message.
                label165.Text = sSetsnmodeResult;
                // The button caption follows the same language indicator.
                if (label173.Text == "输入模式：") button13.Text = "设置";
                  else button13.Text = "Set";
            }
        }
        #endregion



        private void panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Keeps rows 2 and 3 of tableLayoutPanel14 in step with the difference-code control's
        /// visibility: 140 and 84 when shown, 0 when hidden.
        /// </summary>
        private void checkBox_VisibleDiffcode_CheckedChanged(object sender, EventArgs e)
        {
            _UCCodeDifferent.Visible = checkBox_VisibleDiffcode.Checked;
            if (checkBox_VisibleDiffcode.Checked)
            {
                tableLayoutPanel14.RowStyles[2].Height = 140;
                tableLayoutPanel14.RowStyles[3].Height = 84;
            }
            else
            {
                tableLayoutPanel14.RowStyles[2].Height = 0;
                tableLayoutPanel14.RowStyles[3].Height = 0;

            }
        }

        /// <summary>
        /// Same pattern for the bin-file combine control, using row 1 of tableLayoutPanel14.
        /// </summary>
        private void checkBox_UpdateDiff_CheckedChanged(object sender, EventArgs e)
        {
            uC_BinFileCombine1.Visible = checkBox_UpdateDiff.Checked;
            if (checkBox_UpdateDiff.Checked)
            {
                tableLayoutPanel14.RowStyles[1].Height = 50;
            }
            else
            {
                tableLayoutPanel14.RowStyles[1].Height = 0;
            }
        }

        /// <summary>
        /// Starts or stops the manual Modbus test loop; the button's own caption, "Start" or
        /// "Stop", is the state flag.
        /// </summary>
        private void button20_Click(object sender, EventArgs e)
        {
            try
            {
                // Cancels any device-information read in progress before the test uses the port;
                // the null-conditional skips this when none exists.
                ctsReadDeviceInformation?.Cancel();
                bContinue = checkBox5.Checked;
                // Combo index 0, 1 or 2 maps to function code 3, 4 or 6; any other index leaves
                // sFuncCode at its previous value.
                if (comboBox6.SelectedIndex == 0) sFuncCode = "3";
                else if (comboBox6.SelectedIndex == 1) sFuncCode = "4";
                else if (comboBox6.SelectedIndex == 2) sFuncCode = "6";
                sAddr = textBox17.Text;
                sLength = textBox16.Text;
                // A length of "0" is rejected only for the read codes 3 and 4; code 6 goes ahead
                // with it. The text is compared as written, so "00" is not caught.
                if (sLength == "0")
                {
                    if (sFuncCode == "3" || sFuncCode == "4")
                    {
                        MessageBox.Show("读取长度不可为0");
                        button20.Text = "Start";
                        return;
                    }

                }

                if (button20.Text == "Start")
                {

                    // Closes the port and clears the receive buffers and both text views first, so
                    // the new run starts without data from an earlier session.
                    serialPort1.Close();
                    bufferstr = null;
                    recvData = string.Empty;
                    txtDataReceived.Clear();
                    richTextBox2.Text = "";
                    // If the server serial-port form exists, its serial connection is closed
                    // before this form reopens the port.
                    if (ShinebusHelperMainUI.ServerSerialPortMainForm != null)
                    {
                        ShinebusHelperMainUI.ServerSerialPortMainForm.closeSerial();
                    }
                    //模拟点按 测试结果重置按钮
                    ResetToDefaultSettings();
                    //打开端口
                    OpenSelectedPort();
                    // ModbusTestSendProcess runs on a background thread, so it does not block the
                    // UI and does not keep the process alive.
                    ThreadStart t1 = new ThreadStart(ModbusTestSendProcess);
                    workThread = new Thread(t1);
                    workThread.IsBackground = true;
                    workThread.Start();
                    // The caption becomes "Stop" only if the port actually opened. Otherwise it
                    // stays "Start", even though the worker thread has already been started.
                    if (serialPort1.IsOpen)
                    {
                        button20.Text = "Stop";
                    }

                }
                else
                {
                    if (button20.Text == "Stop")
                    {
                        button20.Text = "Start";
                    }
                    // Re-enables panelSwitchINV through HelperWin.UpdateUI before the worker is
                    // aborted and the port closed.
                    HelperWin.UpdateUI(this, () => { panelSwitchINV.Enabled = true; });
                    workThread.Abort();
                    serialPort1.Close();
                }
            }
            catch (Exception ex)
            {
                // Any exception in either branch is logged under LogType.Serial and not rethrown,
                // so the caption keeps whatever value it had reached.
                DuiHelperLog.WriteErrorLog(ex, LogType.Serial);
            }
        }

        /// <summary>
        /// Starts or cancels a firmware update from a file the operator picks; the button caption,
        /// in Chinese or English, holds the state.
        /// </summary>
        private void button_UpdateWithClearSysInfo_Click(object sender, EventArgs e)
        {

            // defineUpdate sets IsDefine; when it is false the click does nothing.
            defineUpdate();//判断产线和选择的文件是否一致

            if (!IsDefine)//如果不一致则不允许继续使用
            {
            }
            else
            {
                // Collects this machine's network-card MAC addresses from a ';'-separated string,
                // dropping empty entries.
                var MACList = NetHelper.GetLocalNetCardMacAddress().Split(';').ToList().Where(o => !string.IsNullOrEmpty(o));

                var filePath = $@"{Service.ProgramDir}\Config\MAC地址列表.txt";
                // Selectable update files are kept in Config\PreventCrossSellingBinPack under the
                // program directory; the folder is created if it is missing.
                var directPath = Service.ProgramDir + "\\Config\\PreventCrossSellingBinPack";

                if (!Directory.Exists(directPath)) Directory.CreateDirectory(directPath);

                // Allowed MAC addresses are read one per line from the Config text file. Both CR
                // and LF split lines and blank entries are removed, so CRLF and LF files both
                // work.
                var allMACListOfTxt = DuiHelperFile.LoadFile(filePath).Split('\r', '\n').ToList().Where(o => !string.IsNullOrEmpty(o)).ToList();

                // The update is allowed when at least one local MAC appears in the file. Matching
                // is exact string comparison, so case and separator format must agree.
                var hasMac = MACList.Intersect(allMACListOfTxt).Any();

                if (hasMac)
                {
                    // Only file names are shown in the dialog; the full path is rebuilt from
                    // directPath after the choice.
                    var filelist = Directory.GetFiles(directPath).Select(o => o.Split('\\', '/').Last()).ToList();
                    int index = 0;
                    try
                    {
                        textBox4.Text = "";
                        bot = comboBox2.Text;
                        com = cbPortName.Text.ToString();
                        if (button_UpdateWithClearSysInfo.Text == "更新" || button_UpdateWithClearSysInfo.Text == "Update")
                        {
                            // If the dialog is dismissed the method returns here, leaving the
                            // caption unchanged and starting no worker.
                            if (!UISelectDialog.ShowSelectCustomDialog(this, ref index, filelist, "请选择烧录文件", "请选择烧录文件:", Sunny.UI.UIStyle.Blue, false)) return;
                            cn.filename = Path.Combine(directPath, filelist[index]);
                            MessageBox.Show("您当前选择文件为:" + filelist[index]);
                            // When communication logging to file is on, the log callback is
                            // invoked with an empty string and false before the update starts.
                            if (UC_RecordCommunicationLog.IsRecordFile) UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke("", false);
                            // Clears the earlier result text and labels so that old values are not
                            // shown during the new run.
                            lab10 = "";
                            lab21 = "";
                            label159.Text = "";
                            label161.Text = "";
                            label158.Text = "";
                            label157.Text = "";
                            // If the chosen file no longer exists, the method stops with a message
                            // in the current UI language.
                            if (File.Exists(cn.filename))
                            {
                                // Same start sequence as the Modbus test: reset, open the port,
                                // then run programAutoSelectFile on a background workThread.
                                ResetToDefaultSettings();
                                OpenSelectedPort();
                                ThreadStart t1 = new ThreadStart(programAutoSelectFile);
                                workThread = new Thread(t1);
                                workThread.IsBackground = true;
                                workThread.Start();
                                // The caption changes to the pause or cancel text in the matching
                                // language, which sends the next click to the else branch.
                                if (button_UpdateWithClearSysInfo.Text == "更新") { button_UpdateWithClearSysInfo.Text = "暂停"; }
                                else if (button_UpdateWithClearSysInfo.Text == "Update") { button_UpdateWithClearSysInfo.Text = "Cancel"; }
                            }
                            else
                            {
                                if (button_UpdateWithClearSysInfo.Text == "更新") { MessageBox.Show("无此文件"); }
                                else { MessageBox.Show("No such file"); }
                                return;
                            }
                        }
                        else
                        {
                            // Cancel path: the caption is restored first, before any cleanup that
                            // might throw.
                            if (button_UpdateWithClearSysInfo.Text == "暂停") { button_UpdateWithClearSysInfo.Text = "更新"; }
                            else if (button_UpdateWithClearSysInfo.Text == "Cancel") { button_UpdateWithClearSysInfo.Text = "Update"; }
                            // For any device other than "Inverter", setBackBaud runs on a separate
                            // task that is not awaited, so it runs alongside the abort and port
                            // close below.
                            if (CommonHelper.DeviceNow != "Inverter")
                            {
                                Task.Factory.StartNew(() =>
                                {
                                    setBackBaud();

                                });

                            }
                            // Threading() is called before the worker is aborted and the port
                            // closed.
                            Threading();
                            workThread.Abort();
                            serialPort1.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions from either branch are logged under LogType.Serial and not
                        // rethrown.
                        DuiHelperLog.WriteErrorLog(ex, LogType.Serial);
                    }
                }
                else { ShinebusHelpWin.ShowMessage("当前电脑的物理地址不在权限范围内,不可以进行烧录!"); }
            }

        }
        private void button_AutoTestLog_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 开关量功能页面初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioButton7_CheckedChanged(object sender, EventArgs e)
        {
            // The dry-contact panel is fetched on every change, both when this radio button
            // becomes checked and when it is cleared.
            Panel panelDry = ShinebusHelperMainUI.ShowGetPanel<UC_DryContactFunction>(500, 400);

            if (radioButton7.Checked)
            {
                //每次进入当前页面 先取消其他按钮的选中状态
                radioButton6.Checked = false;
                // Clears the other two page radio buttons so that only this page is marked as
                // selected.
                radioButton5.Checked = false;

                // Removes panel13 and panel18 from tableLayoutPanel28 so the dry-contact panel can
                // take column 0, row 2.
                this.tableLayoutPanel28.Controls.Remove(panel13);
                this.tableLayoutPanel28.Controls.Remove(panel18);
                panelDry.Visible = false;
                // The panel is added while hidden and made visible only after panel89 is hidden.
                this.tableLayoutPanel28.Controls.Add(panelDry, 0, 2);

                panel89.Visible = false;
                panelDry.Visible = true;
                // Records the active page in CommonHelper.KeyUI.
                CommonHelper.KeyUI = "UC_DryContactFunction";
            }
            else
            {
                panelDry.Visible = false;
                // Leaving the page also closes the server serial form's port, if that form exists.
                if (ShinebusHelperMainUI.ServerSerialPortMainForm != null) ShinebusHelperMainUI.ServerSerialPortMainForm.closeSerial();
            }
        }

    }

}
