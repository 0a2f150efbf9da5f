/*
 * Runs an automated protection test on a device over Modbus and turns the result into a text log
 * and two PDF reports. autoTestSph first reads holding registers 0 to 124 to get the serial number
 * and firmware text. It then writes 1 to holding register 4371 and, if the device answers without
 * an exception code, polls input registers 275 to 319 until the main step register reports an end
 * value. While the main step reads 2, sub-steps 1 to 8 are written to the day's log with their
 * limit and trigger values, in Chinese or English depending on label233. Afterwards the log is
 * closed, read back and rendered into a pass/fail comparison PDF and a plain report PDF on the
 * desktop, and results are shared with the rest of the form through fields such as sSn30,
 * sVersion, sStep, input277 and Data278 to Data283.
 */
using Renrano.Component.Cls;
using Renrano.Core;
using Renrano.DuiHelpers;
using Renrano.Shinebus.Helper;
using Renrano.Shinebus.UI;
using iTextSharp.text;
using iTextSharp.text.pdf;
using NModbus;
using ShineBus;
using ShineBus.Common;
using ShineBus.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace ShineBus
{
    public partial class MainForm
    {
        /// <summary>
        /// Runs the whole test in a fixed order: identity read, enter-test write, polling loop,
        /// then report export. Every wait uses ctsAutoTest.Token. Cancelling that source ends the
        /// run with an exception from a delay or from the ThrowIfCancellationRequested check, and
        /// in that case no PDF is written. The log writer is closed on both paths: before the PDFs
        /// are built on a normal run, and in the catch before the exception is rethrown.
        /// </summary>
        private async Task autoTestSph()
        {
            // The writer is created before the try block. If the TestAutotestLog folder under
            // Service.ProgramDir does not exist, the constructor throws without reaching the catch
            // below. Passing false for append means each run on the same day overwrites that day's
            // log file instead of adding to it.
            StreamWriter sw = null;
            // label233 serves as the language switch everywhere in this method. When it holds the
            // Chinese caption, the file name and every log line are Chinese; otherwise they are
            // English. The name carries the date as yyyy-MM-dd, so there is one file per day for
            // each language.
            if (label233.Text == "测试状态：")
                sw = new StreamWriter(Service.ProgramDir + "\\TestAutotestLog/自动测试_" + System.DateTime.Now.ToString("yyyy-MM-dd") + ".txt", false);
            else
                sw = new StreamWriter(Service.ProgramDir + "\\TestAutotestLog/AutoTest_" + System.DateTime.Now.ToString("yyyy-MM-dd") + ".txt", false);
            // Everything from the first request to the final port close runs inside this try, so
            // any failure, including cancellation, passes through the catch at the end.
            try
            {
                // These shared status fields are cleared first, so other code reading them during
                // the new run does not see the previous run's step or sub-step.
                sAutoTestStatus = "";
                sStep = "";
                heinput275 = "";
                input277 = "";
                // add is the slave address for every request in this run. It is copied into a
                // local once, so a later change to CommonHelper.DeviceAdd does not affect this
                // run.
                string add = CommonHelper.DeviceAdd;
                // Function 3 reads 125 holding registers starting at address 0. The same request
                // is also handed to MonitorReceivedData below as its callback.
                modbusSendModbusHelper(add, 3, 0, 125);
                await Task.Delay(500, ctsAutoTest.Token);
                // The reply is handled as a string of hex digits, two per byte, and may be null;
                // both cases are checked before it is used.
                string rcvd =await MonitorReceivedData(() => {
                     modbusSendModbusHelper(add, 3, 0, 125);
                 });
                // A full reply to 125 registers is 255 bytes: address, function code and byte
                // count (3 bytes), 250 data bytes and a 2-byte CRC, which gives 510 hex
                // characters. Any other length skips identity parsing. sSn30, sVersion and the
                // other identity fields then keep whatever they held before, and the log header
                // prints those values.
                if (rcvd != null && rcvd.Length == 510)
                {
                    // Characters 2 and 3 are the function code byte. 83, 84 and 86 are the Modbus
                    // exception replies to functions 3, 4 and 6 (the function code with its top
                    // bit set), so any of them means the device refused the request.
                    string sRecvCode = rcvd.Substring(2, 2);
                    if (sRecvCode != "86" && sRecvCode != "83" && sRecvCode != "84") {
                        // Removing the first 6 hex characters strips the address, function code
                        // and byte count, so register n starts at offset 4 × n in sjqiuzhu. For
                        // example, offset 36 is register 9 and offset 328 is register 82.
                        string sjqiuzhu = rcvd.Remove(0, 6);
                        // The serial number from getSn30Async(209) is used first. When it comes
                        // back null or empty, the value from getSnAsync takes its place, and sSn
                        // is then set to whichever was chosen.
                        sSn30 = await getSn30Async(209);
                        sSn10 = await getSnAsync();
                        if (sSn30 == ""||sSn30==null)
                        {
                            sSn30 = sSn10;
                        }
                        sSn = sSn30;
                        // Registers 9, 10 and 11 (offsets 36 to 47) are read one byte at a time,
                        // high byte first. HelperConvert.Chr turns each byte into one character,
                        // and the characters are joined in register order to form sVersion.
                        string bno5 = sjqiuzhu.Substring(36, 2);
                        string bno51 = sjqiuzhu.Substring(38, 2);
                        string bheno5 = HelperConvert.Chr(Convert.ToInt32(bno5, 16)) + HelperConvert.Chr(Convert.ToInt32(bno51, 16));
                        string bno4 = sjqiuzhu.Substring(40, 2);
                        string bno41 = sjqiuzhu.Substring(42, 2);
                        string bheno4 = HelperConvert.Chr(Convert.ToInt32(bno4, 16)) + HelperConvert.Chr(Convert.ToInt32(bno41, 16));
                        string bno3 = sjqiuzhu.Substring(44, 2);
                        string bno31 = sjqiuzhu.Substring(46, 2);
                        string bheno3 = "";
                        // When the low byte of register 11 is 00, only its high byte contributes a
                        // character, so sVersion then has five characters instead of six.
                        if (bno31 == "00")
                        {
                            bheno3 = HelperConvert.Chr(Convert.ToInt32(bno3, 16));
                        }
                        else
                        {
                            bheno3 = HelperConvert.Chr(Convert.ToInt32(bno3, 16)) + HelperConvert.Chr(Convert.ToInt32(bno31, 16));
                        }
                        string bno2 = sjqiuzhu.Substring(48, 2);
                        string bheno2 = HelperConvert.Chr(Convert.ToInt32(bno2, 16));
                        sVersion = bheno5 + bheno4 + bheno3;
                        // sInvModule takes single hex digits at offsets 112 to 119, which are the
                        // eight hex digits of registers 28 and 29, and puts a fixed letter in
                        // front of each. For example, digits 1,2,0,0,3,4,0,1 give
                        // A1B2D0T0P3U4M0S1.
                        sInvModule = "A" + sjqiuzhu.Substring(112, 1) + "B" + sjqiuzhu.Substring(113, 1) + "D" + sjqiuzhu.Substring(114, 1) + "T" + sjqiuzhu.Substring(115, 1) + "P" + sjqiuzhu.Substring(116, 1) + "U" + sjqiuzhu.Substring(117, 1) + "M" + sjqiuzhu.Substring(118, 1) + "S" + sjqiuzhu.Substring(119, 1);
                        // The second check runs only for devices other than the three named
                        // models. For those three, the digit form built above is kept.
                        if (CommonHelper.DeviceNow != "SPH4~10K" && CommonHelper.DeviceNow != "SPA" && CommonHelper.DeviceNow != "SPH3~6K")
                        {
                            // If all eight bytes at offsets 472 to 487 (registers 118 to 121) are
                            // 00, the digit form is rebuilt unchanged. Otherwise sInvModule is
                            // rebuilt from those eight bytes, two hex characters each, behind the
                            // fixed letters.
                            if (sjqiuzhu.Substring(472, 2).Trim() == "00" && sjqiuzhu.Substring(474, 2).Trim() == "00" && sjqiuzhu.Substring(476, 2).Trim() == "00" && sjqiuzhu.Substring(478, 2).Trim() == "00" && sjqiuzhu.Substring(480, 2).Trim() == "00" && sjqiuzhu.Substring(482, 2).Trim() == "00" && sjqiuzhu.Substring(484, 2).Trim() == "00" && sjqiuzhu.Substring(486, 2).Trim() == "00")
                            {
                                sInvModule = "A" + sjqiuzhu.Substring(112, 1) + "B" + sjqiuzhu.Substring(113, 1) + "D" + sjqiuzhu.Substring(114, 1) + "T" + sjqiuzhu.Substring(115, 1) + "P" + sjqiuzhu.Substring(116, 1) + "U" + sjqiuzhu.Substring(117, 1) + "M" + sjqiuzhu.Substring(118, 1) + "S" + sjqiuzhu.Substring(119, 1);
                            }
                            else
                            {
                                sInvModule = "S" + sjqiuzhu.Substring(472, 2) + "B" + sjqiuzhu.Substring(474, 2) + "D" + sjqiuzhu.Substring(476, 2) + "T" + sjqiuzhu.Substring(478, 2) + "P" + sjqiuzhu.Substring(480, 2) + "U" + sjqiuzhu.Substring(482, 2) + "M" + sjqiuzhu.Substring(484, 2) + sjqiuzhu.Substring(486, 2) ;
                            }
                        }
                        // Registers 82 to 87 (offsets 328 to 351) hold the second version text,
                        // two characters per register, read high byte first like sVersion.
                        string zno5 = sjqiuzhu.Substring(328, 2);
                        string zno51 = sjqiuzhu.Substring(330, 2);
                        string zheno5 = HelperConvert.Chr(Convert.ToInt32(zno5, 16)) + HelperConvert.Chr(Convert.ToInt32(zno51, 16));
                        string zno4 = sjqiuzhu.Substring(332, 2);
                        string zno41 = sjqiuzhu.Substring(334, 2);
                        string zheno4 = HelperConvert.Chr(Convert.ToInt32(zno4, 16)) + HelperConvert.Chr(Convert.ToInt32(zno41, 16));
                        string zno3 = sjqiuzhu.Substring(336, 2);
                        string zno31 = sjqiuzhu.Substring(338, 2);
                        string zheno3 = HelperConvert.Chr(Convert.ToInt32(zno3, 16)) + HelperConvert.Chr(Convert.ToInt32(zno31, 16));
                        string zno355 = sjqiuzhu.Substring(340, 2);
                        string zno3155 = sjqiuzhu.Substring(342, 2);
                        string zheno355 = HelperConvert.Chr(Convert.ToInt32(zno355, 16)) + HelperConvert.Chr(Convert.ToInt32(zno3155, 16));
                        string zno2 = sjqiuzhu.Substring(344, 2);
                        string zno21 = sjqiuzhu.Substring(346, 2);
                        string zheno2 = HelperConvert.Chr(Convert.ToInt32(zno2, 16)) + HelperConvert.Chr(Convert.ToInt32(zno21, 16));
                        string zno1 = sjqiuzhu.Substring(348, 2);
                        string zno11 = sjqiuzhu.Substring(350, 2);
                        string zheno1 = HelperConvert.Chr(Convert.ToInt32(zno1, 16)) + HelperConvert.Chr(Convert.ToInt32(zno11, 16));
                        // The parentheses and hyphen give the form (AB-CDEF), where AB comes from
                        // the first two registers and CDEF from the last four. Only the characters
                        // from register 87 have \0 removed before the closing parenthesis.
                        sVersionIn = "(" + zheno5 + zheno4 + "-" + zheno3 + zheno355 + zheno2 + zheno1.Replace("\0", "") + ")";
                        // sModbusVersion is not assigned in this method, so FirmwareVersion gets
                        // whatever value that field already held.
                        FirmwareVersion = sVersion + sModbusVersion;
                        // autoTestSphThreading is called here once the identity fields hold the
                        // new values, and again after each poll below.
                        autoTestSphThreading();
                    }
                }
                DirectoryInfo dir = new DirectoryInfo(Service.ProgramDir).Parent;
                String target = dir.FullName;
                // dataPath names the same file the writer opened; forward and back slashes resolve
                // the same way on Windows. It is used only after the writer is closed, to read the
                // log back for the PDFs.
                string dataPath = string.Empty;
                if (label233.Text == "测试状态：")
                    dataPath = Service.ProgramDir + "\\TestAutotestLog\\自动测试_" + System.DateTime.Now.ToString("yyyy-MM-dd") + ".txt";
                else
                    dataPath = Service.ProgramDir + "\\TestAutotestLog\\AutoTest_" + System.DateTime.Now.ToString("yyyy-MM-dd") + ".txt";
                // zheng controls the polling loop. It becomes true only when the enter-test write
                // is answered without an exception code, and nothing sets it false again. The loop
                // therefore ends only through a break on an end step or through an exception.
                bool zheng = false;
                await Task.Delay(500, ctsAutoTest.Token);
                // Function 6 writes one holding register: the value 1 to register 4371. The reply
                // is checked only for an exception code and is not compared with the request.
                string sjmoshi2 = await MonitorReceivedData(() => {
                    modbusSendModbusHelper(add, 6, 4371, 1);
                });

                // This 2000 ms pause falls between the write and the header output; like every
                // delay here, it ends early with an exception if ctsAutoTest is cancelled.
                await Task.Delay(2000, ctsAutoTest.Token);
                // tab1 pads the serial number line according to its length: null or empty gets 6
                // tabs, 10 characters get 5, 16 characters get 4, and any other length gets 2. The
                // tabs come before the embedded line break, so they only add trailing whitespace
                // after the serial number.
                string tab1 = "";
                if (sSn30 == null||sSn30=="")
                {
                    tab1 = "\t\t\t\t\t\t";
                }
                else if (sSn30.Length == 10)
                {
                    tab1 = "\t\t\t\t\t";
                }
                else if (sSn30.Length == 16)
                {
                    tab1 = "\t\t\t\t";
                } else
                {
                    tab1 = "\t\t";
                }
                // The header is written whether or not the identity read succeeded, so a failed
                // read still produces a log with the serial number and version left from earlier.
                sw.WriteLine("**********************************************************************************");
                if (label233.Text == "测试状态：") {

                    // Each of these WriteLine calls embeds \r\n in the middle, so date and time,
                    // and serial number and firmware version, end up on separate lines. The
                    // comparison PDF depends on the firmware version being its own row, because it
                    // places the verdict right after that row.
                    sw.WriteLine("测试日期：" + System.DateTime.Now.ToShortDateString().ToString() + "\t\t\t\t\t" +"\r\n测试时间：" + System.DateTime.Now.ToLongTimeString().ToString());
                    sw.WriteLine("序列号：" + sSn30 + tab1 + "\r\n固件版本：" + sVersion + sVersionIn);
                    sw.WriteLine("");
                }
                else
                {
                    sw.WriteLine("Date：" + System.DateTime.Now.ToShortDateString().ToString() + "\t\t\t\t\t" +"\r\nTime：" + System.DateTime.Now.ToLongTimeString().ToString());
                    sw.WriteLine("SN：" + sSn30 + tab1 + "\r\nFirmware version：" + sVersion + sVersionIn);
                    sw.WriteLine("");
                }
                // A null reply or an exception code leaves zheng false, so the loop is skipped and
                // the status field gets the failure text. The method still goes on to close the
                // log and build both PDFs from the header alone.
                if (sjmoshi2 != null)
                {
                    string sRecvCode = sjmoshi2.Substring(2, 2);
                    if (sRecvCode != "86" && sRecvCode != "83" && sRecvCode != "84")
                    {
                        zheng = true;
                    }
                    else
                    {
                        sw.Flush();
                        // Only the status text read elsewhere in the form records this failure;
                        // nothing about it is written to the log.
                        sAutoTestStatus = "进入测试失败！";
                    }
                }
                else
                {
                    sw.Flush();
                    sAutoTestStatus = "进入测试失败！";
                }
                // Runs once between the enter-test result and the first poll, so it sees the
                // status field already set for a failed entry.
                autoTestSphThreading();
                while (zheng)
                {
                    // Cancellation is checked at the top of each pass as well as inside the delay,
                    // so a cancelled run stops before another request goes out.
                    ctsAutoTest.Token.ThrowIfCancellationRequested();
                    await Task.Delay(150, ctsAutoTest.Token);
                    // Function 4 reads 45 input registers starting at 275, which covers 275 to
                    // 319; only 275 to 283 are decoded below.
                    string sjmoshi1 = await MonitorReceivedData(() => {
                        modbusSendModbusHelper(add, 4, 275, 45);
                    });

                    // 45 registers give 90 data bytes plus 5 bytes of framing, so a good reply is
                    // 95 bytes or 190 hex characters. A null, short or exception reply is skipped,
                    // and the loop polls again after the next 150 ms delay.
                    if (sjmoshi1 != null && sjmoshi1.Length == 190)
                    {
                        string sRecvCode = sjmoshi1.Substring(2, 2);
                        if (sRecvCode != "86" && sRecvCode != "83" && sRecvCode != "84")
                        {
                            // After the 6-character header is removed, register 275 + n starts at
                            // offset 4 × n. For example, register 278 starts at 12 and register
                            // 283 at 32.
                            string sjqiuzhu = sjmoshi1.Remove(0, 6);
                            // Each register is two bytes, high byte first, so value = high × 256 +
                            // low. For example, bytes 01 2C give 1 × 256 + 44 = 300.
                            int input275H = Convert.ToInt32(sjqiuzhu.Substring(0, 2), 16);
                            int input275L = Convert.ToInt32(sjqiuzhu.Substring(2, 2), 16);
                            int input275 = input275H * 256 + input275L;
                            heinput275 = Convert.ToInt32(input275).ToString();
                            // Register 276 is the main step and register 277 the sub-step. The
                            // main step goes through double before becoming text, and a whole
                            // double such as 2 prints without decimals, so the comparisons with
                            // "2" to "5" below still match.
                            int stepHH = Convert.ToInt32(sjqiuzhu.Substring(4, 2), 16);
                            int stepHL = Convert.ToInt32(sjqiuzhu.Substring(6, 2), 16);
                            int stepH = stepHH * 256 + stepHL;
                            int stepLH = Convert.ToInt32(sjqiuzhu.Substring(8, 2), 16);
                            int stepLL = Convert.ToInt32(sjqiuzhu.Substring(10, 2), 16);
                            int stepL = stepLH * 256 + stepLL;
                            // input277 holds the sub-step as text, and the sub-step branches below
                            // compare it with 1 to 8.
                            input277 = Convert.ToInt32(stepL).ToString();
                            sStep = Convert.ToDouble(stepH).ToString();

                            // Main step values 3, 4 and 5 end the test. One line is written with
                            // the time and the matching stop, fail or all-pass text, and the loop
                            // is left. Registers 278 to 283 from that last poll are not decoded.
                            if (sStep == "3" || sStep == "4" || sStep == "5")
                            {
                                string testStop = "";
                                if (sStep == "3")
                                {
                                    if (label233.Text == "测试状态：")
                                    {
                                        testStop = "步骤停止";
                                    }
                                    else
                                    {
                                        testStop = "step stop";
                                    }
                                }
                                else if (sStep == "4")
                                {
                                    if (label233.Text == "测试状态：")
                                    {
                                        testStop = "步骤失败";
                                    }
                                    else
                                    {
                                        testStop = "step fail";
                                    }
                                }
                                else if (sStep == "5")
                                {
                                    if (label233.Text == "测试状态：")
                                    {
                                        testStop = "全部步骤通过";
                                    }
                                    else
                                    {
                                        testStop = "all tests pass";
                                    }
                                }

                                if (label233.Text == "测试状态：")
                                {                            
                                    sw.WriteLine("时间：" + System.DateTime.Now.ToLongTimeString().ToString() + "\t" + testStop);
                                    break;
                                }   
                                else
                                {
                                    sw.WriteLine("Time：" + System.DateTime.Now.ToLongTimeString().ToString() + "\t" + testStop);
                                    break;                                
                                }


                            }


                           


                            // Registers 278, 280, 281 and 282 hold either a voltage or a
                            // frequency, depending on the sub-step. Sub-steps 1, 2, 5 and 6 are
                            // divided by 10 and end in V; sub-steps 3, 4, 7 and 8 are divided by
                            // 100 and end in Hz. For example, a raw 2300 reads 230.0V and a raw
                            // 5000 reads 50.00Hz. For any other sub-step these four fields keep
                            // their earlier strings.
                            int Data278H = Convert.ToInt32(sjqiuzhu.Substring(12, 2), 16);
                            int Data278L = Convert.ToInt32(sjqiuzhu.Substring(14, 2), 16);
                            double heData278 = Data278H * 256 + Data278L;
                            if (stepL == 1 || stepL == 2 || stepL == 5 || stepL == 6)
                            {
                                Data278 = (Convert.ToDouble(heData278) / 10).ToString("#0.0") + "V";
                            }
                            else if (stepL == 3 || stepL == 4 || stepL == 7 || stepL == 8)
                            {
                                // The format "#0.00 " ends with a literal space, so Data278 and
                                // Data282 read like 50.00 Hz, while Data281 reads 50.00Hz. Data280
                                // has the same kind of space in its volt form.
                                Data278 = (Convert.ToDouble(heData278) / 100).ToString("#0.00 ") + "Hz";
                            }
                            // Registers 279 and 283 are times. They are shown as the raw count
                            // followed by ms with no scaling, so a raw 160 gives 160ms.
                            int Data279H = Convert.ToInt32(sjqiuzhu.Substring(16, 2), 16);
                            int Data279L = Convert.ToInt32(sjqiuzhu.Substring(18, 2), 16);
                            int heData279 = Data279H * 256 + Data279L;
                            Data279 = Convert.ToDouble(heData279).ToString() + "ms";
                            int Data280H = Convert.ToInt32(sjqiuzhu.Substring(20, 2), 16);
                            int Data280L = Convert.ToInt32(sjqiuzhu.Substring(22, 2), 16);
                            int heData280 = Data280H * 256 + Data280L;
                            if (stepL == 1 || stepL == 2 || stepL == 5 || stepL == 6)
                            {
                                Data280 = (Convert.ToDouble(heData280) / 10).ToString("#0.0 ") + "V";
                            }
                            else if (stepL == 3 || stepL == 4 || stepL == 7 || stepL == 8)
                            {
                                Data280 = (Convert.ToDouble(heData280) / 100).ToString("#0.00") + "Hz";
                            }
                            int Data281H = Convert.ToInt32(sjqiuzhu.Substring(24, 2), 16);
                            int Data281L = Convert.ToInt32(sjqiuzhu.Substring(26, 2), 16);
                            int heData281 = Data281H * 256 + Data281L;
                            if (stepL == 1 || stepL == 2 || stepL == 5 || stepL == 6)
                            {
                                Data281 = (Convert.ToDouble(heData281) / 10).ToString("#0.0") + "V";
                            }
                            else if (stepL == 3 || stepL == 4 || stepL == 7 || stepL == 8)
                            {
                                Data281 = (Convert.ToDouble(heData281) / 100).ToString("#0.00") + "Hz";
                            }
                            int Data282H = Convert.ToInt32(sjqiuzhu.Substring(28, 2), 16);
                            int Data282L = Convert.ToInt32(sjqiuzhu.Substring(30, 2), 16);
                            double heData282 = Data282H * 256 + Data282L;
                            if (stepL == 1 || stepL == 2 || stepL == 5 || stepL == 6)
                            {
                                Data282 = (Convert.ToDouble(heData282) / 10).ToString("#0.0") + "V";
                            }
                            else if (stepL == 3 || stepL == 4 || stepL == 7 || stepL == 8)
                            {
                                Data282 = (Convert.ToDouble(heData282) / 100).ToString("#0.00 ") + "Hz";
                            }
                            int Data283H = Convert.ToInt32(sjqiuzhu.Substring(32, 2), 16);
                            int Data283L = Convert.ToInt32(sjqiuzhu.Substring(34, 2), 16);
                            int heData283 = Data283H * 256 + Data283L;
                            Data283 = Convert.ToDouble(heData283).ToString() + "ms";
                            // Sub-step results are logged only while the main step is 2. Each
                            // sub-step branch writes a heading, a limit line from registers 278
                            // and 279, a trigger line from registers 282 and 283, the text
                            // returned by CompareVoltFrequency, a pass line and a blank line.
                            if (sStep == "2")
                            {
                                // lastLoggedSubStep records the last sub-step logged, so each sub-step is
                                // written once, and only in order 1 to 8. A repeated poll of the
                                // same sub-step fails the lastLoggedSubStep test and is skipped. A sub-step
                                // that arrives out of order is never logged, and nothing later is
                                // logged either, because lastLoggedSubStep stops advancing. lastLoggedSubStep is not reset
                                // in this method.
                                if (input277 == "1" && lastLoggedSubStep == 0)
                                {
                                    // For SPA devices, sub-step 1 is labelled 59.S2 and sub-step 5
                                    // is labelled 59.S1, the reverse of other models. The same
                                    // S1/S2 swap applies to sub-steps 3, 4, 7 and 8. Sub-steps 2
                                    // and 6 use the same labels for every model.
                                    string strinput277 = "59.S1";
                                    string strinput277Chinese = "测试进程 : 59.S1 1.1倍额定电压";
                                    string strinput277En = "Process    : 59.S1 1.1Un Volt";
                                    if (CommonHelper.DeviceName.Equals(CommonHelper.CurrentDeviceName.SPA))
                                    {
                                        strinput277 = "59.S2";
                                        strinput277Chinese = "测试进程 : 59.S2 1.15倍额定电压";
                                        strinput277En = "Process    : 59.S2 1.15Un Volt";
                                    }
                                    // stepL equals the sub-step this branch matched, so sub-step 1
                                    // always takes the volt branch here. In the same way,
                                    // sub-steps 3, 4, 7 and 8 always take the Hz branch further
                                    // down.
                                    if (label233.Text == "测试状态：")
                                    {
                                        sw.WriteLine(strinput277Chinese);
                                        if (stepL == 1 || stepL == 2 || stepL == 5 || stepL == 6)
                                        {
                                            sw.WriteLine("限制数值 : " + (heData278 / 10).ToString("#0.0") + "V--" + heData279.ToString() + "ms");
                                            sw.WriteLine("触发数值 : " + (heData282 / 10).ToString("#0.0") + "V--" + heData283.ToString() + "ms");
                                            // lastLoggedSubStep advances only inside the volt or hertz branch.
                                            // A sub-step number outside 1 to 8 would leave it
                                            // unchanged, and the same sub-step could be written
                                            // again on the next poll.
                                            lastLoggedSubStep = 1;
                                        }
                                        else if (stepL == 3 || stepL == 4 || stepL == 7 || stepL == 8)
                                        {
                                            sw.WriteLine("限制数值 : " + (heData278 / 100).ToString("#0.00") + "Hz--" + heData279.ToString() + "ms");
                                            sw.WriteLine("触发数值 : " + (heData282 / 100).ToString("#0.00") + "Hz--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 1;
                                        }
                                        // CompareVoltFrequency always receives the limit and
                                        // trigger values divided by 10 with one decimal, plus both
                                        // times as raw counts. Its result is written with Write
                                        // rather than WriteLine, so any line breaks come from the
                                        // returned text itself.
                                        sw.Write(CompareVoltFrequency(strinput277, (heData278 / 10).ToString("#0.0"),
                                                                               (heData282 / 10).ToString("#0.0"),
                                                                                heData279.ToString(),
                                                                                heData283.ToString()
                                            ));
                                        // The step result line says pass unconditionally. The
                                        // comparison PDF's verdict depends only on whether some
                                        // log row contains Not or !, so that text has to come from
                                        // what CompareVoltFrequency returned.
                                        sw.WriteLine("单步结果 : 通过");
                                        sw.WriteLine("");
                                    }
                                    else
                                    {
                                        sw.WriteLine(strinput277En);
                                        if (stepL == 1 || stepL == 2 || stepL == 5 || stepL == 6)
                                        {
                                            sw.WriteLine("Protection : " + (heData278 / 10).ToString("#0.0") + "V--" + heData279.ToString() + "ms");
                                            sw.WriteLine("Trigger    : " + (heData282 / 10).ToString("#0.0") + "V--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 1;
                                        }
                                        else if (stepL == 3 || stepL == 4 || stepL == 7 || stepL == 8)
                                        {
                                            sw.WriteLine("Protection : " + (heData278 / 100).ToString("#0.00") + "Hz--" + heData279.ToString() + "ms");
                                            sw.WriteLine("Trigger    : " + (heData282 / 100).ToString("#0.00") + "Hz--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 1;
                                        }
                                        sw.Write(CompareVoltFrequency(strinput277, (heData278 / 10).ToString("#0.0"),
                                                                               (heData282 / 10).ToString("#0.0"),
                                                                                heData279.ToString(),
                                                                                heData283.ToString()
                                            ));
                                        sw.WriteLine("Step result: Pass");
                                        sw.WriteLine("");
                                    }
                                }
                                else if (input277 == "2" && lastLoggedSubStep == 1)
                                {
                                    // Sub-step 2 uses the fixed 27.S1 heading for every model.
                                    if (label233.Text == "测试状态：")
                                    {
                                        sw.WriteLine("测试进程 : 27.S1 0.85倍额定电压");
                                        if (stepL == 1 || stepL == 2 || stepL == 5 || stepL == 6)
                                        {
                                            sw.WriteLine("限制数值 : " + (heData278 / 10).ToString("#0.0") + "V--" + heData279.ToString() + "ms");
                                            sw.WriteLine("触发数值 : " + (heData282 / 10).ToString("#0.0") + "V--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 2;
                                        }
                                        else if (stepL == 3 || stepL == 4 || stepL == 7 || stepL == 8)
                                        {
                                            sw.WriteLine("限制数值 : " + (heData278 / 100).ToString("#0.00") + "Hz--" + heData279.ToString() + "ms");
                                            sw.WriteLine("触发数值 : " + (heData282 / 100).ToString("#0.00") + "Hz--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 2;
                                        }
                                        // The comparison label is given literally here because
                                        // sub-step 2 has no model-dependent variant.
                                        sw.Write(CompareVoltFrequency("27.S1", (heData278 / 10).ToString("#0.0"),
                                                                                 (heData282 / 10).ToString("#0.0"),
                                                                                 heData279.ToString(),
                                                                                 heData283.ToString()
                                            ));
                                         
                                        sw.WriteLine("单步结果 : 通过");
                                        sw.WriteLine("");
                                    }
                                    else
                                    {
                                        sw.WriteLine("Process    : 27.S1 0.85Un Volt");
                                        if (stepL == 1 || stepL == 2 || stepL == 5 || stepL == 6)
                                        {
                                            sw.WriteLine("Protection : " + (heData278 / 10).ToString("#0.0") + "V--" + heData279.ToString() + "ms");
                                            sw.WriteLine("Trigger    : " + (heData282 / 10).ToString("#0.0") + "V--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 2;
                                        }
                                        else if (stepL == 3 || stepL == 4 || stepL == 7 || stepL == 8)
                                        {
                                            sw.WriteLine("Protection : " + (heData278 / 100).ToString("#0.00") + "Hz--" + heData279.ToString() + "ms");
                                            sw.WriteLine("Trigger    : " + (heData282 / 100).ToString("#0.00") + "Hz--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 2;
                                        }
                                        sw.Write(CompareVoltFrequency("27.S1", (heData278 / 10).ToString("#0.0"),
                                                                                 (heData282 / 10).ToString("#0.0"),
                                                                                 heData279.ToString(),
                                                                                 heData283.ToString()
                                            ));
                                        
                                        sw.WriteLine("Step result: Pass");
                                        sw.WriteLine("");
                                    }
                                }
                                else if (input277 == "3" && lastLoggedSubStep == 2)
                                {
                                    // Sub-step 3 takes the Hz branch, so the logged limit and
                                    // trigger show hundredths: a raw 5150 appears as 51.50Hz. The
                                    // comparison call below still passes tenths, so the same raw
                                    // value reaches it as 515.0.
                                    string strinput277 = "81>S1";
                                    string strinput277Chinese = "81>S1 频率";
                                    string strinput277En = "81>S1 Frequency";
                                    if (CommonHelper.DeviceName.Equals(CommonHelper.CurrentDeviceName.SPA))
                                    {
                                        strinput277Chinese = "81>S2 频率";
                                        strinput277En = "81>S2 Frequency";
                                        strinput277 = "81>S2";
                                    }
                                    if (label233.Text == "测试状态：")
                                    {
                                        sw.WriteLine("测试进程 : " + strinput277Chinese);
                                        if (stepL == 1 || stepL == 2 || stepL == 5 || stepL == 6)
                                        {
                                            sw.WriteLine("限制数值 : " + (heData278 / 10).ToString("#0.0") + "V--" + heData279.ToString() + "ms");
                                            sw.WriteLine("触发数值 : " + (heData282 / 10).ToString("#0.0") + "V--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 3;
                                        }
                                        else if (stepL == 3 || stepL == 4 || stepL == 7 || stepL == 8)
                                        {
                                            sw.WriteLine("限制数值 : " + (heData278 / 100).ToString("#0.00") + "Hz--" + heData279.ToString() + "ms");
                                            sw.WriteLine("触发数值 : " + (heData282 / 100).ToString("#0.00") + "Hz--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 3;
                                        }
                                        sw.Write(CompareVoltFrequency(strinput277, (heData278 / 10).ToString("#0.0"),
                                                                                 (heData282 / 10).ToString("#0.0"),
                                                                                 heData279.ToString(),
                                                                                 heData283.ToString()
                                            ));
                                        sw.WriteLine("单步结果 : 通过");
                                        sw.WriteLine("");
                                    }
                                    else
                                    {
                                        sw.WriteLine("Process    : " + strinput277En);
                                        if (stepL == 1 || stepL == 2 || stepL == 5 || stepL == 6)
                                        {
                                            sw.WriteLine("Protection : " + (heData278 / 10).ToString("#0.0") + "V--" + heData279.ToString() + "ms");
                                            sw.WriteLine("Trigger    : " + (heData282 / 10).ToString("#0.0") + "V--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 3;
                                        }
                                        else if (stepL == 3 || stepL == 4 || stepL == 7 || stepL == 8)
                                        {
                                            sw.WriteLine("Protection : " + (heData278 / 100).ToString("#0.00") + "Hz--" + heData279.ToString() + "ms");
                                            sw.WriteLine("Trigger    : " + (heData282 / 100).ToString("#0.00") + "Hz--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 3;
                                        }
                                        sw.Write(CompareVoltFrequency(strinput277, (heData278 / 10).ToString("#0.0"),
                                                                                 (heData282 / 10).ToString("#0.0"),
                                                                                 heData279.ToString(),
                                                                                 heData283.ToString()
                                            ));
                                        sw.WriteLine("Step result: Pass");
                                        sw.WriteLine("");
                                    }
                                }
                                else if (input277 == "4" && lastLoggedSubStep == 3)
                                {
                                    // Sub-step 4 follows the same pattern as sub-step 3, with the
                                    // 81< labels and the same SPA swap.
                                    string strinput277 = "81<S1";
                                    string strinput277Chinese = "81<S1 频率";
                                    string strinput277En = "81<S1 Frequency";
                                    if (CommonHelper.DeviceName.Equals(CommonHelper.CurrentDeviceName.SPA))
                                    {
                                        strinput277Chinese = "81<S2 频率";
                                        strinput277En = "81<S2 Frequency";
                                        strinput277 = "81<S2";
                                    }
                                    if (label233.Text == "测试状态：")
                                    {
                                        // The Chinese heading here has no space after the colon,
                                        // unlike the other sub-steps, so this log row reads
                                        // slightly differently.
                                        sw.WriteLine("测试进程 :" + strinput277Chinese);
                                        if (stepL == 1 || stepL == 2 || stepL == 5 || stepL == 6)
                                        {
                                            sw.WriteLine("限制数值 : " + (heData278 / 10).ToString("#0.0") + "V--" + heData279.ToString() + "ms");
                                            sw.WriteLine("触发数值 : " + (heData282 / 10).ToString("#0.0") + "V--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 4;
                                        }
                                        else if (stepL == 3 || stepL == 4 || stepL == 7 || stepL == 8)
                                        {
                                            sw.WriteLine("限制数值 : " + (heData278 / 100).ToString("#0.00") + "Hz--" + heData279.ToString() + "ms");
                                            sw.WriteLine("触发数值 : " + (heData282 / 100).ToString("#0.00") + "Hz--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 4;
                                        }
                                        sw.Write(CompareVoltFrequency(strinput277, (heData278 / 10).ToString("#0.0"),
                                                                                 (heData282 / 10).ToString("#0.0"),
                                                                                 heData279.ToString(),
                                                                                 heData283.ToString()
                                            ));
                                        sw.WriteLine("单步结果 : 通过");
                                        sw.WriteLine("");
                                    }
                                    else
                                    {
                                        sw.WriteLine("Process    : " + strinput277En);
                                        if (stepL == 1 || stepL == 2 || stepL == 5 || stepL == 6)
                                        {
                                            sw.WriteLine("Protection : " + (heData278 / 10).ToString("#0.0") + "V--" + heData279.ToString() + "ms");
                                            sw.WriteLine("Trigger    : " + (heData282 / 10).ToString("#0.0") + "V--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 4;
                                        }
                                        else if (stepL == 3 || stepL == 4 || stepL == 7 || stepL == 8)
                                        {
                                            sw.WriteLine("Protection : " + (heData278 / 100).ToString("#0.00") + "Hz--" + heData279.ToString() + "ms");
                                            sw.WriteLine("Trigger    : " + (heData282 / 100).ToString("#0.00") + "Hz--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 4;
                                        }
                                        sw.Write(CompareVoltFrequency(strinput277, (heData278 / 10).ToString("#0.0"),
                                                                                 (heData282 / 10).ToString("#0.0"),
                                                                                 heData279.ToString(),
                                                                                 heData283.ToString()
                                            ));
                                        sw.WriteLine("Step result: Pass");
                                        sw.WriteLine("");
                                    }
                                }
                                else if (input277 == "5" && lastLoggedSubStep == 4)
                                {
                                    // Sub-step 5 uses the defaults that sub-step 1 uses for SPA,
                                    // and the reverse, so every model logs both 59 stages once.
                                    string strinput277 = "59.S2";
                                    string strinput277Chinese = "测试进程 : 59.S2 1.15倍额定电压";
                                    string strinput277En = "Process    : 59.S2 1.15Un Volt";
                                    if (CommonHelper.DeviceName.Equals(CommonHelper.CurrentDeviceName.SPA))
                                    {
                                        strinput277 = "59.S1";
                                        strinput277Chinese = "测试进程 : 59.S1 1.1倍额定电压";
                                        strinput277En = "Process    : 59.S1 1.1Un Volt";
                                    }
                                    if (label233.Text == "测试状态：")
                                    {
                                        sw.WriteLine(strinput277Chinese);
                                        if (stepL == 1 || stepL == 2 || stepL == 5 || stepL == 6)
                                        {
                                            sw.WriteLine("限制数值 : " + (heData278 / 10).ToString("#0.0") + "V--" + heData279.ToString() + "ms");
                                            sw.WriteLine("触发数值 : " + (heData282 / 10).ToString("#0.0") + "V--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 5;
                                        }
                                        else if (stepL == 3 || stepL == 4 || stepL == 7 || stepL == 8)
                                        {
                                            sw.WriteLine("限制数值 : " + (heData278 / 100).ToString("#0.00") + "Hz--" + heData279.ToString() + "ms");
                                            sw.WriteLine("触发数值 : " + (heData282 / 100).ToString("#0.00") + "Hz--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 5;
                                        }
                                        sw.Write(CompareVoltFrequency(strinput277, (heData278 / 10).ToString("#0.0"),
                                                                                 (heData282 / 10).ToString("#0.0"),
                                                                                 heData279.ToString(),
                                                                                 heData283.ToString()
                                            ));
                                        sw.WriteLine("单步结果 : 通过");
                                        sw.WriteLine("");
                                    }
                                    else
                                    {
                                        sw.WriteLine(strinput277En);
                                        if (stepL == 1 || stepL == 2 || stepL == 5 || stepL == 6)
                                        {
                                            sw.WriteLine("Protection : " + (heData278 / 10).ToString("#0.0") + "V--" + heData279.ToString() + "ms");
                                            sw.WriteLine("Trigger    : " + (heData282 / 10).ToString("#0.0") + "V--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 5;
                                        }
                                        else if (stepL == 3 || stepL == 4 || stepL == 7 || stepL == 8)
                                        {
                                            sw.WriteLine("Protection : " + (heData278 / 100).ToString("#0.00") + "Hz--" + heData279.ToString() + "ms");
                                            sw.WriteLine("Trigger    : " + (heData282 / 100).ToString("#0.00") + "Hz--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 5;
                                        }
                                        sw.Write(CompareVoltFrequency(strinput277, (heData278 / 10).ToString("#0.0"),
                                                                                 (heData282 / 10).ToString("#0.0"),
                                                                                 heData279.ToString(),
                                                                                 heData283.ToString()
                                            ));
                                        sw.WriteLine("Step result: Pass");
                                        sw.WriteLine("");
                                    }
                                }
                                else if (input277 == "6" && lastLoggedSubStep == 5)
                                {
                                    // Sub-step 6 uses the fixed 27.S2 heading for every model.
                                    if (label233.Text == "测试状态：")
                                    {
                                        sw.WriteLine("测试进程 : 27.S2 0.15倍额定电压");
                                        if (stepL == 1 || stepL == 2 || stepL == 5 || stepL == 6)
                                        {
                                            sw.WriteLine("限制数值 : " + (heData278 / 10).ToString("#0.0") + "V--" + heData279.ToString() + "ms");
                                            sw.WriteLine("触发数值 : " + (heData282 / 10).ToString("#0.0") + "V--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 6;
                                        }
                                        else if (stepL == 3 || stepL == 4 || stepL == 7 || stepL == 8)
                                        {
                                            sw.WriteLine("限制数值 : " + (heData278 / 100).ToString("#0.00") + "Hz--" + heData279.ToString() + "ms");
                                            sw.WriteLine("触发数值 : " + (heData282 / 100).ToString("#0.00") + "Hz--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 6;
                                        }
                                        sw.Write(CompareVoltFrequency("27.S2", (heData278 / 10).ToString("#0.0"),
                                                                                 (heData282 / 10).ToString("#0.0"),
                                                                                 heData279.ToString(),
                                                                                 heData283.ToString()
                                            ));
                                        sw.WriteLine("单步结果 : 通过");
                                        sw.WriteLine("");
                                    }
                                    else
                                    {
                                        sw.WriteLine("Process    : 27.S2 0.15Un Volt");
                                        if (stepL == 1 || stepL == 2 || stepL == 5 || stepL == 6)
                                        {
                                            sw.WriteLine("Protection : " + (heData278 / 10).ToString("#0.0") + "V--" + heData279.ToString() + "ms");
                                            sw.WriteLine("Trigger    : " + (heData282 / 10).ToString("#0.0") + "V--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 6;
                                        }
                                        else if (stepL == 3 || stepL == 4 || stepL == 7 || stepL == 8)
                                        {
                                            sw.WriteLine("Protection : " + (heData278 / 100).ToString("#0.00") + "Hz--" + heData279.ToString() + "ms");
                                            sw.WriteLine("Trigger    : " + (heData282 / 100).ToString("#0.00") + "Hz--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 6;
                                        }
                                        sw.Write(CompareVoltFrequency("27.S2", (heData278 / 10).ToString("#0.0"),
                                                                                 (heData282 / 10).ToString("#0.0"),
                                                                                 heData279.ToString(),
                                                                                 heData283.ToString()
                                            ));
                                        sw.WriteLine("Step result: Pass");
                                        sw.WriteLine("");
                                    }
                                }
                                else if (input277 == "7" && lastLoggedSubStep == 6)
                                {
                                    // Sub-step 7 uses the 81> labels with S2 by default and S1 for
                                    // SPA, the mirror of sub-step 3.
                                    string strinput277 = "81>S2";
                                    string strinput277Chinese = "81>S2 频率";
                                    string strinput277En = "81>S2 Frequency";
                                    if (CommonHelper.DeviceName.Equals(CommonHelper.CurrentDeviceName.SPA))
                                    {
                                        strinput277Chinese = "81>S1 频率";
                                        strinput277En = "81>S1 Frequency";
                                        strinput277 = "81>S1";
                                    }
                                    if (label233.Text == "测试状态：")
                                    {
                                        sw.WriteLine("测试进程 : " + strinput277Chinese);
                                        if (stepL == 1 || stepL == 2 || stepL == 5 || stepL == 6)
                                        {
                                            sw.WriteLine("限制数值 : " + (heData278 / 10).ToString("#0.0") + "V--" + heData279.ToString() + "ms");
                                            sw.WriteLine("触发数值 : " + (heData282 / 10).ToString("#0.0") + "V--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 7;
                                        }
                                        else if (stepL == 3 || stepL == 4 || stepL == 7 || stepL == 8)
                                        {
                                            sw.WriteLine("限制数值 : " + (heData278 / 100).ToString("#0.00") + "Hz--" + heData279.ToString() + "ms");
                                            sw.WriteLine("触发数值 : " + (heData282 / 100).ToString("#0.00") + "Hz--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 7;
                                        }
                                        sw.Write(CompareVoltFrequency(strinput277, (heData278 / 10).ToString("#0.0"),
                                                                                 (heData282 / 10).ToString("#0.0"),
                                                                                 heData279.ToString(),
                                                                                 heData283.ToString()
                                            ));
                                        sw.WriteLine("单步结果 : 通过");
                                        sw.WriteLine("");
                                    }
                                    else
                                    {
                                        sw.WriteLine("Process    : " + strinput277En);
                                        if (stepL == 1 || stepL == 2 || stepL == 5 || stepL == 6)
                                        {
                                            sw.WriteLine("Protection : " + (heData278 / 10).ToString("#0.0") + "V--" + heData279.ToString() + "ms");
                                            sw.WriteLine("Trigger    : " + (heData282 / 10).ToString("#0.0") + "V--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 7;
                                        }
                                        else if (stepL == 3 || stepL == 4 || stepL == 7 || stepL == 8)
                                        {
                                            sw.WriteLine("Protection : " + (heData278 / 100).ToString("#0.00") + "Hz--" + heData279.ToString() + "ms");
                                            sw.WriteLine("Trigger    : " + (heData282 / 100).ToString("#0.00") + "Hz--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 7;
                                        }
                                        sw.Write(CompareVoltFrequency(strinput277, (heData278 / 10).ToString("#0.0"),
                                                                                 (heData282 / 10).ToString("#0.0"),
                                                                                 heData279.ToString(),
                                                                                 heData283.ToString()
                                            ));
                                        sw.WriteLine("Step result: Pass");
                                        sw.WriteLine("");
                                    }
                                }
                                else if (input277 == "8" && lastLoggedSubStep == 7)
                                {
                                    // Sub-step 8 ends the chain; once lastLoggedSubStep reaches 8,
                                    // none of these branches can match again in this run.
                                    string strinput277 = "81<S2";
                                    string strinput277Chinese = "81<S2 频率";
                                    string strinput277En = "81<S2 Frequency";
                                    if (CommonHelper.DeviceName.Equals(CommonHelper.CurrentDeviceName.SPA))
                                    {
                                        strinput277Chinese = "81<S1 频率";
                                        strinput277En = "81<S1 Frequency";
                                        strinput277 = "81<S1";
                                    }
                                    if (label233.Text == "测试状态：")
                                    {
                                        sw.WriteLine("测试进程 : " + strinput277Chinese);
                                        if (stepL == 1 || stepL == 2 || stepL == 5 || stepL == 6)
                                        {
                                            sw.WriteLine("限制数值 : " + (heData278 / 10).ToString("#0.0") + "V--" + heData279.ToString() + "ms");
                                            sw.WriteLine("触发数值 : " + (heData282 / 10).ToString("#0.0") + "V--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 8;
                                        }
                                        else if (stepL == 3 || stepL == 4 || stepL == 7 || stepL == 8)
                                        {
                                            sw.WriteLine("限制数值 : " + (heData278 / 100).ToString("#0.00") + "Hz--" + heData279.ToString() + "ms");
                                            sw.WriteLine("触发数值 : " + (heData282 / 100).ToString("#0.00") + "Hz--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 8;
                                        }
                                        sw.Write(CompareVoltFrequency(strinput277, (heData278 / 10).ToString("#0.0"),
                                                                                 (heData282 / 10).ToString("#0.0"),
                                                                                 heData279.ToString(),
                                                                                 heData283.ToString()
                                            ));
                                        sw.WriteLine("单步结果 : 通过");
                                        sw.WriteLine("");
                                        // Only sub-step 8 flushes the writer, which puts all
                                        // sub-step output on disk before the device reports an end
                                        // step.
                                        sw.Flush();
                                    }
                                    else
                                    {
                                        sw.WriteLine("Process    : " + strinput277En);
                                        if (stepL == 1 || stepL == 2 || stepL == 5 || stepL == 6)
                                        {
                                            sw.WriteLine("Protection : " + (heData278 / 10).ToString("#0.0") + "V--" + heData279.ToString() + "ms");
                                            sw.WriteLine("Trigger    : " + (heData282 / 10).ToString("#0.0") + "V--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 8;
                                        }
                                        else if (stepL == 3 || stepL == 4 || stepL == 7 || stepL == 8)
                                        {
                                            sw.WriteLine("Protection : " + (heData278 / 100).ToString("#0.00") + "Hz--" + heData279.ToString() + "ms");
                                            sw.WriteLine("Trigger    : " + (heData282 / 100).ToString("#0.00") + "Hz--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 8;
                                        }
                                        sw.Write(CompareVoltFrequency(strinput277, (heData278 / 10).ToString("#0.0"),
                                                                                 (heData282 / 10).ToString("#0.0"),
                                                                                 heData279.ToString(),
                                                                                 heData283.ToString()
                                            ));
                                        sw.WriteLine("Step result: Pass");
                                        sw.WriteLine("");
                                        sw.Flush();
                                    }
                                }
                            }
                            // Runs after every decoded reply; together with the call after this
                            // block, it runs twice for a decoded reply and once for a skipped one.
                            autoTestSphThreading();
                        }
                    }
                    // Runs at the end of every pass, whether the reply was usable or not, so it
                    // always sees the latest sStep, input277 and Data fields.
                    autoTestSphThreading();
                }
                // Runs once more after the loop, whether the loop ended by break or never started
                // because zheng was false.
                autoTestSphThreading();
                
                // The writer is flushed and closed before the file is read back, so LoadFile sees
                // everything written during the run.
                sw.Flush();
                sw.Close();
                // sHaha holds the whole log text. Both PDFs are built from it rather than from the
                // fields, so they show exactly what was logged.
                string sHaha = DuiHelperFile.LoadFile(dataPath);
                PDFControler pDFControler = new PDFControler();
                // Reports go under AutoTest\AutoTestReport\yyyyMMdd on the desktop, and the folder
                // is created if it is missing. directoryPath repeats the same path and is passed
                // along with the final result notice.
                string Direction = Path.Combine(Path.Combine(Service.ProgramDesktop, "AutoTest"), "AutoTestReport", System.DateTime.Now.ToString("yyyyMMdd") + "");
                if (!Directory.Exists(Direction))
                { Directory.CreateDirectory(Direction); }
                string directoryPath = Path.Combine(Path.Combine(Service.ProgramDesktop, "AutoTest"), "AutoTestReport", System.DateTime.Now.ToString("yyyyMMdd") + "");
                // GetInstanceNoHeader gets a title, a callback that adds the content to the
                // document, a second title, the output path and the Shinebus version. File names
                // carry a millisecond timestamp, so repeated runs on the same day get new files.
                pDFControler.GetInstanceNoHeader("AutoTest Report", (Document document, PdfWriter writer) =>
                {
                    // The font is loaded from the Windows fonts folder with Identity-H encoding so
                    // that Chinese text can be drawn. This call sits before the try, so a missing
                    // font file is not caught by this callback's catch.
                    BaseFont bfChinese = BaseFont.CreateFont("C:\\Windows\\Fonts\\SIMYOU.ttf", "Identity-H", false);
                    Font FontChinese = new Font(bfChinese, 12, 0, BaseColor.BLACK);
                    try
                    {
                        bool isFirst = true;
                        bool pass = true;
                        // The log is split on \n only, so each row keeps the trailing \r of its
                        // \r\n ending; the Contains checks are not affected.
                        string[] rows = sHaha.Split(new string[] { "\n" }, StringSplitOptions.None);
                        // Any row containing Not or ! anywhere marks the whole report as failed.
                        // The check runs before the loop because the verdict is printed right
                        // after the firmware version row near the top, before most rows have been
                        // seen.
                        string haha1 = rows.ToList().Where(o => o.Contains("Not") || o.Contains("!")).FirstOrDefault();
                        if (haha1 != null)
                        {
                            pass = false;
                        }
                        for (int i = 0; i < rows.Length; i++)
                        {
                            string str = rows[i];
                            // Rows that match the failure test are drawn in red at size 10; all
                            // others are drawn in black.
                            if (str.Contains("Not") || str.Contains("!"))
                            {
                                Font nextFontChinese = new Font(bfChinese, 10, 0, BaseColor.RED);
                                document.Add(HeaderAndFooterEvent.AddParagraph(str + "", 0, 2, 0f, 1.5f, nextFontChinese));
                            }
                            else
                            {
                                Font nextFontChinese = new Font(bfChinese, 10, 0, BaseColor.BLACK);
                                document.Add(HeaderAndFooterEvent.AddParagraph(str + "", 0, 2, 0f, 1.5f, nextFontChinese));

                            }
                            // The verdict paragraph and the NoticeFinalResultMessage call are tied
                            // to the firmware version row from the header, so they appear right
                            // after it. The notice passes the failed or succeeded text and the
                            // report folder, and is skipped when no handler is attached.
                            if ((str.Contains("固件版本") || str.Contains("Firmware version")) && !pass)
                            {
                                Font nextFontChinese = new Font(bfChinese, 10, 0, BaseColor.RED);
                                document.Add(HeaderAndFooterEvent.AddParagraph("对比结果:不通过", 0, 2, 0f, 1.5f, nextFontChinese));
                                UC_TempControl.NoticeFinalResultMessage?.Invoke(typeof(UC_AutoOneClickTest), "测试失败", directoryPath);
                            }
                            else if ((str.Contains("固件版本") || str.Contains("Firmware version")) && pass)
                            {
                                Font nextFontChinese = new Font(bfChinese, 10, 0, BaseColor.BLUE);
                                document.Add(HeaderAndFooterEvent.AddParagraph("对比结果:通过", 0, 2, 0f, 1.5f, nextFontChinese));
                                UC_TempControl.NoticeFinalResultMessage?.Invoke(typeof(UC_AutoOneClickTest), "测试成功", directoryPath);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Errors while rows are being added are logged, and the trailing blank
                        // paragraph is still added after the catch.
                        DuiHelperLog.WriteErrorLog(e, LogType.ERROR, 1);
                    }
                    document.Add(HeaderAndFooterEvent.AddParagraph(" ", 0, 2, 0f, 1.5f));
                }, "AutoTest Compare Report", System.IO.Path.Combine(new string[] { System.IO.Path.Combine(Direction, "AutoTestCompareReport_" + System.DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".pdf") }), ShinebusHelperMainUI.GetShinebusVersion());
                
                // The second report lists the same log with no colouring and no verdict. Every row
                // containing 对比结果, [ or = is left out.
                pDFControler.GetInstanceNoHeader("AutoTest Report", (Document document, PdfWriter writer) =>
                {
                    try
                    {
                        // Unlike the first report, the font is loaded inside the try here, so a
                        // missing font file is logged rather than thrown out of the callback.
                        BaseFont bfChinese = BaseFont.CreateFont("C:\\Windows\\Fonts\\SIMYOU.ttf", "Identity-H", false);
                        Font FontChinese = new Font(bfChinese, 12, 0, BaseColor.BLACK);
                       
                        bool isFirst = true;
                        string[] rows = sHaha.Split(new string[] { "\n" }, StringSplitOptions.None);                       
                        for (int i = 0; i < rows.Length; i++)
                        {
                            string str = rows[i];
                            if (str.Contains("对比结果") || str.Contains("[") || str.Contains("="))
                            {
                                continue;
                            }
                            Font nextFontChinese = new Font(bfChinese, 10, 0, BaseColor.BLACK);
                            document.Add(HeaderAndFooterEvent.AddParagraph(str + "", 0, 2, 0f, 1.5f, nextFontChinese));
                        }
                        document.Add(HeaderAndFooterEvent.AddParagraph(" ", 0, 2, 0f, 1.5f));
                    }
                    catch (Exception e)
                    {

                        DuiHelperLog.WriteErrorLog(e, LogType.ERROR, 1);
                    }
                }, "AutoTest  Report", System.IO.Path.Combine(new string[] { System.IO.Path.Combine(Direction, "AutoTestReport_" + System.DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".pdf") }), ShinebusHelperMainUI.GetShinebusVersion());
                // This success message appears once both exports have been requested, whatever the
                // test verdict was.
                ShineBus.Common.ShinebusHelpWin.ShowMessage("Export Desktop Successfully!");
                // The serial port is closed only at the end of a normal run; the exception path
                // below leaves it as it is.
                if (serialPort1.IsOpen)
                {
                    serialPort1.Close();
                }
                
            }
            catch (Exception e)
            {
                // The writer was created before the try, so sw is set here; closing it releases
                // the log file before the exception, including cancellation, goes back to the
                // caller.
                if (sw != null)
                {
                    sw.Close();
                }
                // throw; rethrows the original exception with its stack trace, so callers see the
                // real failure, and no report is produced.
                throw;
            } 
        }
    }
}
