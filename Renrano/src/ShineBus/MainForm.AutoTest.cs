/*
 * Drives the device's self-test from the main form and turns the result into two PDF reports. A
 * function-3 read of holding registers 0-124 supplies the firmware and module strings, a
 * function-6 write of 1 to register 4371 starts the test, and a function-4 read of input registers
 * 275-319 repeats until register 276 reports a terminal state. Each decoded poll updates the
 * shared fields sStep, input277, heinput275 and Data278-Data283, writes at most one step block to
 * the log, and refreshes the UI through autoTestThreading. The log is then closed, read back as
 * text, and rendered into a compare report with a verdict and a plain report without comparison
 * lines.
 */
using Renrano.Component.Cls;
using Renrano.Core.Interface;
using Renrano.DuiHelpers;
using Renrano.Shinebus.Helper;
using Renrano.Shinebus.Model;
using log4net;
using Newtonsoft.Json.Linq;
using ShineBus;
using ShineBus.Common;
using ShineBus.Model;
using ShineBus.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ShineBus
{
    public partial class MainForm : Form, IApplication
    {
        #region    自动测试
        /// <summary>
        /// Runs the self-test sequence and writes one log per day. The file is opened with append
        /// set to false, so each run overwrites that day's log. The log text is then reused as the
        /// source for both PDF reports, which are written to a dated folder on the desktop.
        /// </summary>
        private async Task autoTest()
        {
            // Declared ahead of the language check, so both branches assign the one writer that
            // the try body writes to and the catch closes.
            StreamWriter sw;
            // The label text acts as the language switch. When it matches the Chinese caption,
            // every log line and file name is written in Chinese, otherwise in English. The PDF
            // pass/fail logic later looks for keywords in both languages, so the two branches must
            // stay parallel.
            if (label233.Text == "测试状态：")
            {
                // The writer is opened before the try block. The catch therefore cannot see a null
                // writer unless construction itself throws, and in that case the exception escapes
                // before try.
                sw = new StreamWriter(Renrano.Core.Service.ProgramDir + "\\TestAutotestLog/自动测试_" + DateTime.Now.ToString("yyyy-MM-dd") + ".txt", false);
            }
            else
            {
                // Uses the same folder and date stamp as the Chinese branch but a different
                // prefix, so a Chinese run and an English run on the same day write to separate
                // files.
                sw = new StreamWriter(Renrano.Core.Service.ProgramDir + "\\TestAutotestLog/AutoTest_" + DateTime.Now.ToString("yyyy-MM-dd") + ".txt", false);
            }

            try
            {
                // These four display fields belong to the form and are read by autoTestThreading.
                // Clearing them first means the UI shows no values from an earlier run until this
                // run's polls set them.
                sAutoTestStatus = "";
                sStep = "";
                heinput275 = "";
                input277 = "";
                // Every request in the run goes to this one address, read once here. Changing
                // CommonHelper.DeviceAdd while the test is running has no effect on this test.
                string add = CommonHelper.DeviceAdd;
                // Every wait uses ctsAutoTest.Token, so a cancellation surfaces as an exception
                // here and goes through the catch, which closes the log and rethrows.
                await Task.Delay(500, ctsAutoTest.Token);
                // Function 3 reads 125 holding registers starting at address 0. The expected reply
                // is 510 hex characters: 125 registers × 2 bytes × 2 chars = 500, plus 10 more
                // characters for the address, function, byte count and CRC. Any other length skips
                // the identity decoding entirely.
                string rcvd = await MonitorReceivedData(() => modbusSendModbusHelper(add, 3, 0, 125));
                // When the reply is null or has any other length, sVersion, sInvModule, sVersionIn
                // and FirmwareVersion keep the values they held before, and sSn30 is not fetched.
                // The run still goes on to start the test.
                if (rcvd != null && rcvd.Length == 510)
                {
                    // Characters 2-3 hold the function code of the reply. The values 86, 83 and 84
                    // are the exception forms of functions 6, 3 and 4 (the code with the high bit
                    // set), and they are treated as a device refusal.
                    string sRecvCode = rcvd.Substring(2, 2);
                    if (sRecvCode != "86" && sRecvCode != "83" && sRecvCode != "84")
                    {
                        // Dropping the first 6 characters removes the address, the function code
                        // and the byte count. After that, offset 0 is the first data byte and each
                        // register takes 4 hex characters.
                        string registerData = rcvd.Remove(0, 6);
                        // The serial number comes from a separate request through getSn30Async,
                        // not from this reply. sSn is set to the same string, and both are
                        // refreshed only when the identity read succeeded.
                        sSn30 = await getSn30Async(3001);
                        sSn = sSn30;
                        // Offsets 36-47 are registers 9-11, read as two ASCII characters per
                        // register. Characters 48-49 are decoded into bheno2, but that value is
                        // never added to the version string.
                        string bno5 = registerData.Substring(36, 2);
                        string bno51 = registerData.Substring(38, 2);
                        // Each pair of hex characters is parsed in base 16 before conversion, so
                        // "41" gives 65. One register such as "4142" therefore yields two
                        // characters, from byte 0x41 and then byte 0x42, high byte first.
                        string bheno5 = HelperConvert.Chr(Convert.ToInt32(bno5, 16)) + HelperConvert.Chr(Convert.ToInt32(bno51, 16));

                        string bno4 = registerData.Substring(40, 2);
                        string bno41 = registerData.Substring(42, 2);
                        // bheno4 comes from register 10 at offsets 40-43. It always has two
                        // characters, even when one of its bytes is zero.
                        string bheno4 = HelperConvert.Chr(Convert.ToInt32(bno4, 16)) + HelperConvert.Chr(Convert.ToInt32(bno41, 16));


                        string bno3 = registerData.Substring(44, 2);
                        string bno31 = registerData.Substring(46, 2);
                        string bheno3 = "";
                        // A low byte of 00 in this register is treated as padding, so only one
                        // character is taken. This keeps a NUL out of sVersion.
                        if (bno31 == "00")
                        {
                            // Only the high byte is converted here, so bheno3 is one character
                            // long. sVersion then has five characters instead of six.
                            bheno3 = HelperConvert.Chr(Convert.ToInt32(bno3, 16));
                        }
                        else
                        {
                            bheno3 = HelperConvert.Chr(Convert.ToInt32(bno3, 16)) + HelperConvert.Chr(Convert.ToInt32(bno31, 16));
                        }


                        string bno2 = registerData.Substring(48, 2);
                        string bheno2 = HelperConvert.Chr(Convert.ToInt32(bno2, 16));

                        sVersion = bheno5 + bheno4 + bheno3;
                        // The eight bytes at offsets 472-487 (registers 118-121) choose the module
                        // format. If they are all zero, the single-character fields at offsets
                        // 112-119 are used. Otherwise the two-character fields are taken from the
                        // 472 block.
                        if (registerData.Substring(472, 2).Trim() == "00" && registerData.Substring(474, 2).Trim() == "00" && registerData.Substring(476, 2).Trim() == "00" && registerData.Substring(478, 2).Trim() == "00" &&
                            registerData.Substring(480, 2).Trim() == "00" && registerData.Substring(482, 2).Trim() == "00" && registerData.Substring(484, 2).Trim() == "00" && registerData.Substring(486, 2).Trim() == "00")
                        {
                            // Each letter is followed by one hex digit, so the eight digits of
                            // registers 28 and 29 spell out the module string. For example, the
                            // digits "01234567" give "A0B1D2T3P4U5M6S7".
                            sInvModule = "A" + registerData.Substring(112, 1) + "B" + registerData.Substring(113, 1) + "D" + registerData.Substring(114, 1) + "T" + registerData.Substring(115, 1) + "P" + registerData.Substring(116, 1) + "U" + registerData.Substring(117, 1) + "M" + registerData.Substring(118, 1) + "S" + registerData.Substring(119, 1);
                        }
                        else
                        {
                            // Here each letter is followed by a full byte in hex, and the last two
                            // bytes follow "M" with no letter between them. For example, bytes 01
                            // to 08 give "S01B02D03T04P05U06M0708".
                            sInvModule = "S" + registerData.Substring(472, 2) + "B" + registerData.Substring(474, 2) + "D" + registerData.Substring(476, 2) + "T" + registerData.Substring(478, 2) + "P" + registerData.Substring(480, 2) + "U" + registerData.Substring(482, 2) + "M" + registerData.Substring(484, 2) + registerData.Substring(486, 2);

                        }

                        // Offsets 328-351 are registers 82-87, two ASCII characters each. They
                        // form the bracketed internal version. NULs are stripped only from the
                        // last pair.
                        string zno5 = registerData.Substring(328, 2);
                        string zno51 = registerData.Substring(330, 2);
                        string zheno5 = HelperConvert.Chr(Convert.ToInt32(zno5, 16)) + HelperConvert.Chr(Convert.ToInt32(zno51, 16));
                        string zno4 = registerData.Substring(332, 2);
                        string zno41 = registerData.Substring(334, 2);
                        string zheno4 = HelperConvert.Chr(Convert.ToInt32(zno4, 16)) + HelperConvert.Chr(Convert.ToInt32(zno41, 16));
                        string zno3 = registerData.Substring(336, 2);
                        string zno31 = registerData.Substring(338, 2);
                        // zheno3 and zheno355 come from registers 84 and 85. They supply the first
                        // four characters after the dash in sVersionIn.
                        string zheno3 = HelperConvert.Chr(Convert.ToInt32(zno3, 16)) + HelperConvert.Chr(Convert.ToInt32(zno31, 16));
                        string zno355 = registerData.Substring(340, 2);
                        string zno3155 = registerData.Substring(342, 2);
                        string zheno355 = HelperConvert.Chr(Convert.ToInt32(zno355, 16)) + HelperConvert.Chr(Convert.ToInt32(zno3155, 16));
                        string zno2 = registerData.Substring(344, 2);
                        string zno21 = registerData.Substring(346, 2);
                        string zheno2 = HelperConvert.Chr(Convert.ToInt32(zno2, 16)) + HelperConvert.Chr(Convert.ToInt32(zno21, 16));
                        string zno1 = registerData.Substring(348, 2);
                        string zno11 = registerData.Substring(350, 2);
                        string zheno1 = HelperConvert.Chr(Convert.ToInt32(zno1, 16)) + HelperConvert.Chr(Convert.ToInt32(zno11, 16));
                        // Worked example: the pairs "AB", "CD", "EF", "GH", "IJ" and "K\0" give
                        // "(ABCD-EFGHIJK)".
                        sVersionIn = "(" + zheno5 + zheno4 + "-" + zheno3 + zheno355 + zheno2 + zheno1.Replace("\0", "") + ")";
                        // sModbusVersion is not assigned in this method, so the combined string
                        // uses whatever value that field already holds. FirmwareVersion is updated
                        // only when the identity read succeeds.
                        FirmwareVersion = sVersion + sModbusVersion;
                        // This refreshes the UI with the identity just read. It is called again at
                        // 195 and inside the loop, so the status shown follows each poll.
                        autoTestThreading();
                    }
                }
                // dir and target are computed here and never used afterwards.
                DirectoryInfo dir = new DirectoryInfo(Renrano.Core.Service.ProgramDir).Parent;
                string target = dir.FullName;
                string dataPath = string.Empty;
                // This path must match the one given to the writer at 43/47. The file is reloaded
                // from here after sw.Close() to build the PDFs.
                if (label233.Text == "测试状态：")
                {
                    dataPath = Renrano.Core.Service.ProgramDir + "\\TestAutotestLog/自动测试_" + DateTime.Now.ToString("yyyy-MM-dd") + ".txt";
                }
                else
                {
                    dataPath = Renrano.Core.Service.ProgramDir + "\\TestAutotestLog/AutoTest_" + DateTime.Now.ToString("yyyy-MM-dd") + ".txt";
                }

                // zheng gates the poll loop below. It becomes true only when the start command
                // gets a reply whose function code is not one of the three exception codes.
                bool zheng = false;
                await Task.Delay(500, ctsAutoTest.Token);
                // Function 6 writes register 4371 with the value 1, which starts the self-test on
                // the device. The 2 s delay after it gives the device time before the first status
                // poll.
                string sjmoshi2 = await MonitorReceivedData(() => modbusSendModbusHelper(add, 6, 4371, 1));
                await Task.Delay(2000, ctsAutoTest.Token);
                string tab1 = "";
                // The tab padding depends on the serial number length, so the date and SN lines
                // come out at a similar width. An empty SN gets the most tabs. HT_LEFT is compared
                // as a length here.
                if (sSn30 == null || sSn30 == "")
                {
                    tab1 = "\t\t\t\t\t\t";
                }
                else if (sSn30.Length == HT_LEFT)
                {
                    tab1 = "\t\t\t\t\t";
                }
                else if (sSn30.Length == 16)
                {
                    tab1 = "\t\t\t\t";
                }
                else
                {
                    // Any other length, for example a 12-character serial number, falls through to
                    // this case and gets two tabs.
                    tab1 = "\t\t";
                }

                // The header is written whether or not the identity read succeeded. After a failed
                // read, the SN and firmware lines carry whatever values those fields held, which
                // may be empty.
                sw.WriteLine("**********************************************************************************");
                if (label233.Text == "测试状态：")
                {
                    // The embedded "\r\n" makes each of these calls produce two lines. When the
                    // PDF code later splits on "\n", the first line of each pair keeps its
                    // trailing tabs and a "\r".
                    sw.WriteLine("测试日期：" + DateTime.Now.ToShortDateString().ToString() + "\t\t\t\t\t" +
                        "\r\n" + "测试时间：" + DateTime.Now.ToLongTimeString().ToString());
                    sw.WriteLine("序列号：" + sSn30 + tab1 + "\r\n" + "固件版本：" + sVersion + sVersionIn);
                    sw.WriteLine("");
                }
                else
                {
                    sw.WriteLine("Date：" + DateTime.Now.ToShortDateString().ToString() + "\t\t\t\t\t" +
                        "\r\n" + "Time：" + DateTime.Now.ToLongTimeString().ToString());
                    // For example, a 16-character SN with version "ABCDE" and sVersionIn
                    // "(ABCD-EFGHIJK)" writes "SN：", the SN and four tabs, then a second line
                    // "Firmware version：ABCDE(ABCD-EFGHIJK)", which is the label the compare
                    // report searches for.
                    sw.WriteLine("SN：" + sSn30 + tab1 + "\r\n" + "Firmware version：" + sVersion + sVersionIn);
                    sw.WriteLine("");
                }

                // A null reply or an exception code means the test did not start. In that case
                // zheng stays false, the poll loop is skipped, and the PDFs are still generated
                // from the header-only log.
                if (sjmoshi2 != null)
                {
                    // A normal reply to a single-register write echoes function code 06. Any code
                    // other than the three exception values therefore counts as the test having
                    // started.
                    string sRecvCode = sjmoshi2.Substring(2, 2);
                    if (sRecvCode != "86" && sRecvCode != "83" && sRecvCode != "84")
                    {
                        // Only this path sets zheng. sAutoTestStatus stays empty on success,
                        // because nothing later in this method assigns it.
                        zheng = true;
                    }
                    else
                    {
                        // The flush writes the header out before the failure status is set. The
                        // status text is Chinese in both language modes.
                        sw.Flush();
                        sAutoTestStatus = "进入测试失败！";
                    }
                }
                else
                {
                    sw.Flush();
                    sAutoTestStatus = "进入测试失败！";
                }
                // This single call shows either the failure status or the cleared fields before
                // polling begins. When the start failed, it is the last UI refresh of the run.
                autoTestThreading();
                // This polls every 150 ms until the device reports a terminal state. A reply with
                // the wrong length or an exception code does not end the loop; it just polls
                // again, so a device that never finishes keeps this running until cancellation.
                while (zheng)
                {
                    // Checking at the top of each pass, as well as inside Task.Delay, stops the
                    // loop before another request is sent once ctsAutoTest is cancelled. The
                    // resulting OperationCanceledException goes to the catch.
                    ctsAutoTest.Token.ThrowIfCancellationRequested();
                    // The 150 ms delay is the polling interval. Each pass takes at least this long
                    // plus the request round trip, so a step shorter than that may never be seen
                    // by a poll.
                    await Task.Delay(150, ctsAutoTest.Token);

                    // Function 4 reads 45 input registers from address 275. The expected reply is
                    // 190 characters: 45 × 4 = 180 data characters plus 10 for framing. Only the
                    // first 9 registers (275-283) are decoded.
                    string sjmoshi1 = await MonitorReceivedData(() => modbusSendModbusHelper(add, 4, 275, 45));
                    // A null or wrong-length reply updates nothing, not even the UI. The loop
                    // simply polls again after the next delay.
                    if (sjmoshi1 != null && sjmoshi1.Length == 190)
                    {
                        string sRecvCode = sjmoshi1.Substring(2, 2);
                        if (sRecvCode != "86" && sRecvCode != "83" && sRecvCode != "84")
                        {
                            // Removing the first 6 characters leaves register 275 at offset 0, so
                            // register 275+n starts at offset 4n. For example, register 278 starts
                            // at offset 12 and register 283 at offset 32.
                            string registerData = sjmoshi1.Remove(0, 6);
                            int input275H = Convert.ToInt32(registerData.Substring(0, 2), 16);
                            int input275L = Convert.ToInt32(registerData.Substring(2, 2), 16);
                            // Each register is big-endian: value = high byte × 256 + low byte. For
                            // example, 0x09 and 0x60 give 2400.
                            int input275 = (input275H * 256) + (input275L);

                            // heinput275 keeps register 275 as a decimal string for the display.
                            // This method does not write it to the log.
                            heinput275 = Convert.ToInt32(input275).ToString();
                            int stepHH = Convert.ToInt32(registerData.Substring(4, 2), 16);
                            int stepHL = Convert.ToInt32(registerData.Substring(6, 2), 16);
                            // Register 276 is the overall test state, and register 277 is the
                            // index of the current sub-step. The sub-step index chooses both the
                            // unit and which log block is written.
                            int stepH = (stepHH * 256) + (stepHL);
                            int stepLH = Convert.ToInt32(registerData.Substring(8, 2), 16);
                            int stepLL = Convert.ToInt32(registerData.Substring(10, 2), 16);
                            // For example, register 277 with bytes 0x00 and 0x03 gives stepL = 3,
                            // which selects the frequency scale further down.
                            int stepL = (stepLH * 256) + (stepLL);

                            // Both values are kept as text: input277 as the plain integer, and
                            // sStep by way of a double. The double's ToString still gives "5" for
                            // 5, which is the form every comparison below relies on.
                            input277 = Convert.ToInt32(stepL).ToString();
                            sStep = Convert.ToDouble(stepH).ToString();

                            // States 3, 4 and 5 are terminal. They write one closing line and
                            // leave the loop. The state only appears in the log as text, and it
                            // does not affect the PDF pass/fail decision.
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

                                // The closing line pairs the time with the state text, for example
                                // "Time：" followed by the time, a tab and "all tests pass". The
                                // break then leaves before registers 278-283 are read, so no step
                                // block is written on that poll.
                                if (label233.Text == "测试状态：")
                                {
                                    sw.WriteLine("时间：" + DateTime.Now.ToLongTimeString().ToString() + "\t" + testStop);
                                }
                                else
                                {
                                    sw.WriteLine("Time：" + DateTime.Now.ToLongTimeString().ToString() + "\t" + testStop);
                                }
                                break;
                            }
                            // Registers 278 to 283 sit at data offsets 12 to 35, four characters
                            // each. The log uses 278 and 279 as the protection value and time, and
                            // 282 and 283 as the trigger value and time. Registers 280 and 281
                            // only reach the Data fields.
                            int Data278H = Convert.ToInt32(registerData.Substring(12, 2), 16);
                            int Data278L = Convert.ToInt32(registerData.Substring(14, 2), 16);

                            double heData278 = (Data278H * 256) + (Data278L);
                            // Sub-steps 1, 2, 5 and 6 are voltage steps with a 0.1 V scale (2300 →
                            // 230.0V). Sub-steps 3, 4, 7 and 8 are frequency steps with a 0.01 Hz
                            // scale (5050 → 50.50Hz). For any other sub-step index, the Data
                            // fields keep their values from the previous poll.
                            if (stepL == 1 || stepL == 2 || stepL == 5 || stepL == 6)
                            {
                                Data278 = (Convert.ToDouble(heData278) / 10.0).ToString("#0.0") + "V";
                            }
                            else if (stepL == 3 || stepL == 4 || stepL == 7 || stepL == 8)
                            {
                                Data278 = (Convert.ToDouble(heData278) / 100.0).ToString("#0.00 ") + "Hz";
                            }
                            int Data279H = Convert.ToInt32(registerData.Substring(16, 2), 16);
                            int Data279L = Convert.ToInt32(registerData.Substring(18, 2), 16);
                            int heData279 = (Data279H * 256) + (Data279L);
                            // Registers 279 and 283 are times in whole milliseconds and are not
                            // scaled.
                            Data279 = (Convert.ToDouble(heData279)).ToString() + "ms";


                            int Data280H = Convert.ToInt32(registerData.Substring(20, 2), 16);
                            int Data280L = Convert.ToInt32(registerData.Substring(22, 2), 16);
                            int heData280 = (Data280H * 256) + (Data280L);

                            if (stepL == 1 || stepL == 2 || stepL == 5 || stepL == 6)
                            {
                                Data280 = (Convert.ToDouble(heData280) / 10.0).ToString("#0.0 ") + "V";
                            }
                            else if (stepL == 3 || stepL == 4 || stepL == 7 || stepL == 8)
                            {
                                Data280 = (Convert.ToDouble(heData280) / 100.0).ToString("#0.00") + "Hz";
                            }
                            int Data281H = Convert.ToInt32(registerData.Substring(24, 2), 16);
                            int Data281L = Convert.ToInt32(registerData.Substring(26, 2), 16);
                            int heData281 = (Data281H * 256) + (Data281L);
                            // Data281 uses the same scale choice. For example, 2640 on a voltage
                            // step gives "264.0V", and 4950 on a frequency step gives "49.50Hz".
                            if (stepL == 1 || stepL == 2 || stepL == 5 || stepL == 6)
                            {
                                Data281 = (Convert.ToDouble(heData281) / 10.0).ToString("#0.0") + "V";
                            }
                            else if (stepL == 3 || stepL == 4 || stepL == 7 || stepL == 8)
                            {
                                Data281 = (Convert.ToDouble(heData281) / 100.0).ToString("#0.00") + "Hz";
                            }

                            int Data282H = Convert.ToInt32(registerData.Substring(28, 2), 16);
                            int Data282L = Convert.ToInt32(registerData.Substring(30, 2), 16);
                            double heData282 = (Data282H * 256) + (Data282L);
                            // Data282 holds the trigger value that the log labels 触发数值 or Trigger.
                            // For example, 2452 on a voltage step gives "245.2V" in the field.
                            if (stepL == 1 || stepL == 2 || stepL == 5 || stepL == 6)
                            {
                                Data282 = (Convert.ToDouble(heData282) / 10.0).ToString("#0.0") + "V";
                            }
                            else if (stepL == 3 || stepL == 4 || stepL == 7 || stepL == 8)
                            {
                                Data282 = (Convert.ToDouble(heData282) / 100.0).ToString("#0.00 ") + "Hz";
                            }

                            int Data283H = Convert.ToInt32(registerData.Substring(32, 2), 16);
                            int Data283L = Convert.ToInt32(registerData.Substring(34, 2), 16);
                            int heData283 = (Data283H * 256) + (Data283L);
                            Data283 = (Convert.ToDouble(heData283)).ToString() + "ms";

                            // A step block is written only while the overall state is 2. lastLoggedSubStep
                            // enforces strict order: each sub-step is logged only when the
                            // previous one has been logged, and then it advances the counter. This
                            // means each step is written once even though it is polled many times.
                            // A skipped or out-of-order step blocks every later one. lastLoggedSubStep is not
                            // reset in this method, so its starting value depends on the caller.
                            if (sStep == "2")
                            {
                                if (input277 == "1" && lastLoggedSubStep == 0)
                                {
                                    if (label233.Text == "测试状态：")
                                    {
                                        sw.WriteLine("测试进程 : 一阶高压");
                                        // Because input277 is stepL written as text, stepL is 1 in
                                        // this block. With heData278 = 2530 and heData279 = 200,
                                        // the limit line reads "限制数值 : 253.0V--200ms".
                                        if (stepL == 1 || stepL == 2 || stepL == 5 || stepL == 6)
                                        {
                                            sw.WriteLine("限制数值 : " + (heData278 / 10.0).ToString("#0.0") + "V--" + heData279.ToString() + "ms");
                                            sw.WriteLine("触发数值 : " + (heData282 / 10.0).ToString("#0.0") + "V--" + heData283.ToString() + "ms");
                                            // The counter moves to 1 here, inside the scale
                                            // branch, so any later poll that still reports
                                            // sub-step 1 writes nothing more.
                                            lastLoggedSubStep = 1;
                                        }
                                        else if (stepL == 3 || stepL == 4 || stepL == 7 || stepL == 8)
                                        {
                                            sw.WriteLine("限制数值 : " + (heData278 / 100.0).ToString("#0.00") + "Hz--" + heData279.ToString() + "ms");
                                            sw.WriteLine("触发数值 : " + (heData282 / 100.0).ToString("#0.00") + "Hz--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 1;
                                        }
                                        // CompareVoltFrequency always receives the values divided
                                        // by 10, even for frequency steps, and its output is
                                        // written straight into the log. The PDF logic relies on
                                        // that text containing "Not" or "!" on a mismatch.
                                        sw.Write(CompareVoltFrequency("一阶高压", (heData278 / 10.0).ToString("#0.0"),
                                            (heData282 / 10.0).ToString("#0.0"), heData279.ToString(), heData283.ToString()));
                                        // The line "step passed" is written unconditionally.
                                        // Whether the step really passed comes only from the
                                        // CompareVoltFrequency text above it.
                                        sw.WriteLine("单步结果 : 通过");
                                        // The empty line separates step blocks in the log. It
                                        // contains none of the filter markers, so it becomes an
                                        // empty paragraph in both PDFs.
                                        sw.WriteLine("");
                                    }
                                    else
                                    {
                                        // The English block writes the same layout with
                                        // fixed-width labels, so "Process", "Protection",
                                        // "Trigger" and "Step result" line up in the log.
                                        sw.WriteLine("Process    : 59.S1");
                                        if (stepL == 1 || stepL == 2 || stepL == 5 || stepL == 6)
                                        {
                                            sw.WriteLine("Protection : " + (heData278 / 10.0).ToString("#0.0") + "V--" + heData279.ToString() + "ms");
                                            sw.WriteLine("Trigger    : " + (heData282 / 10.0).ToString("#0.0") + "V--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 1;
                                        }
                                        else if (stepL == 3 || stepL == 4 || stepL == 7 || stepL == 8)
                                        {
                                            sw.WriteLine("Protection : " + (heData278 / 100.0).ToString("#0.00") + "Hz--" + heData279.ToString() + "ms");
                                            sw.WriteLine("Trigger    : " + (heData282 / 100.0).ToString("#0.00") + "Hz--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 1;
                                        }
                                        sw.Write(CompareVoltFrequency("59.S1", (heData278 / 10.0).ToString("#0.0"),
                                            (heData282 / 10.0).ToString("#0.0"), heData279.ToString(), heData283.ToString()));
                                        sw.WriteLine("Step result: Pass");
                                        sw.WriteLine("");
                                    }
                                }
                                else if (input277 == "2" && lastLoggedSubStep == 1)
                                {
                                    if (label233.Text == "测试状态：")
                                    {
                                        sw.WriteLine("测试进程 : 一阶低压");
                                        if (stepL == 1 || stepL == 2 || stepL == 5 || stepL == 6)
                                        {
                                            sw.WriteLine("限制数值 : " + (heData278 / 10.0).ToString("#0.0") + "V--" + heData279.ToString() + "ms");
                                            // With heData282 = 1840 and heData283 = 150, the
                                            // trigger line reads "触发数值 : 184.0V--150ms".
                                            sw.WriteLine("触发数值 : " + (heData282 / 10.0).ToString("#0.0") + "V--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 2;
                                        }
                                        else if (stepL == 3 || stepL == 4 || stepL == 7 || stepL == 8)
                                        {
                                            sw.WriteLine("限制数值 : " + (heData278 / 100.0).ToString("#0.00") + "Hz--" + heData279.ToString() + "ms");
                                            sw.WriteLine("触发数值 : " + (heData282 / 100.0).ToString("#0.00") + "Hz--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 2;
                                        }
                                        // For this voltage step, the strings passed here match the
                                        // log lines above. For example, heData278 = 1960 is passed
                                        // as "196.0", together with the raw millisecond strings.
                                        sw.Write(CompareVoltFrequency("一阶低压", (heData278 / 10.0).ToString("#0.0"),
                                            (heData282 / 10.0).ToString("#0.0"), heData279.ToString(), heData283.ToString()));
                                        sw.WriteLine("单步结果 : 通过");
                                        sw.WriteLine("");
                                    }
                                    else
                                    {
                                        sw.WriteLine("Process    : 27.S1");
                                        if (stepL == 1 || stepL == 2 || stepL == 5 || stepL == 6)
                                        {
                                            sw.WriteLine("Protection : " + (heData278 / 10.0).ToString("#0.0") + "V--" + heData279.ToString() + "ms");
                                            sw.WriteLine("Trigger    : " + (heData282 / 10.0).ToString("#0.0") + "V--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 2;
                                        }
                                        else if (stepL == 3 || stepL == 4 || stepL == 7 || stepL == 8)
                                        {
                                            sw.WriteLine("Protection : " + (heData278 / 100.0).ToString("#0.00") + "Hz--" + heData279.ToString() + "ms");
                                            sw.WriteLine("Trigger    : " + (heData282 / 100.0).ToString("#0.00") + "Hz--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 2;
                                        }
                                        sw.Write(CompareVoltFrequency("27.S1", (heData278 / 10.0).ToString("#0.0"),
                                            (heData282 / 10.0).ToString("#0.0"), heData279.ToString(), heData283.ToString()));
                                        sw.WriteLine("Step result: Pass");
                                        sw.WriteLine("");
                                    }
                                }
                                else if (input277 == "3" && lastLoggedSubStep == 2)
                                {
                                    if (label233.Text == "测试状态：")
                                    {
                                        sw.WriteLine("测试进程 : 一阶高频");
                                        if (stepL == 1 || stepL == 2 || stepL == 5 || stepL == 6)
                                        {
                                            sw.WriteLine("限制数值 : " + (heData278 / 10.0).ToString("#0.0") + "V--" + heData279.ToString() + "ms");
                                            sw.WriteLine("触发数值 : " + (heData282 / 10.0).ToString("#0.0") + "V--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 3;
                                        }
                                        else if (stepL == 3 || stepL == 4 || stepL == 7 || stepL == 8)
                                        {
                                            // With heData278 = 5150 and heData279 = 100, the limit
                                            // line reads "限制数值 : 51.50Hz--100ms".
                                            sw.WriteLine("限制数值 : " + (heData278 / 100.0).ToString("#0.00") + "Hz--" + heData279.ToString() + "ms");
                                            sw.WriteLine("触发数值 : " + (heData282 / 100.0).ToString("#0.00") + "Hz--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 3;
                                        }
                                        // With heData278 = 5150, the value passed here is "515.0",
                                        // while the log line above shows 51.50Hz.
                                        sw.Write(CompareVoltFrequency("一阶高频", (heData278 / 10.0).ToString("#0.0"),
                                            (heData282 / 10.0).ToString("#0.0"), heData279.ToString(), heData283.ToString()));
                                        sw.WriteLine("单步结果 : 通过");
                                        sw.WriteLine("");
                                    }
                                    else
                                    {
                                        sw.WriteLine("Process    : 81>.S1");
                                        if (stepL == 1 || stepL == 2 || stepL == 5 || stepL == 6)
                                        {
                                            sw.WriteLine("Protection : " + (heData278 / 10.0).ToString("#0.0") + "V--" + heData279.ToString() + "ms");
                                            sw.WriteLine("Trigger    : " + (heData282 / 10.0).ToString("#0.0") + "V--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 3;
                                        }
                                        else if (stepL == 3 || stepL == 4 || stepL == 7 || stepL == 8)
                                        {
                                            sw.WriteLine("Protection : " + (heData278 / 100.0).ToString("#0.00") + "Hz--" + heData279.ToString() + "ms");
                                            sw.WriteLine("Trigger    : " + (heData282 / 100.0).ToString("#0.00") + "Hz--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 3;
                                        }
                                        sw.Write(CompareVoltFrequency("81>S1", (heData278 / 10.0).ToString("#0.0"),
                                            (heData282 / 10.0).ToString("#0.0"), heData279.ToString(), heData283.ToString()));
                                        sw.WriteLine("Step result: Pass");
                                        sw.WriteLine("");
                                    }
                                }
                                else if (input277 == "4" && lastLoggedSubStep == 3)
                                {
                                    if (label233.Text == "测试状态：")
                                    {
                                        sw.WriteLine("测试进程 : 一阶低频");
                                        if (stepL == 1 || stepL == 2 || stepL == 5 || stepL == 6)
                                        {
                                            sw.WriteLine("限制数值 : " + (heData278 / 10.0).ToString("#0.0") + "V--" + heData279.ToString() + "ms");
                                            sw.WriteLine("触发数值 : " + (heData282 / 10.0).ToString("#0.0") + "V--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 4;
                                        }
                                        else if (stepL == 3 || stepL == 4 || stepL == 7 || stepL == 8)
                                        {
                                            // With heData282 = 4750 and heData283 = 160, the
                                            // trigger line reads "触发数值 : 47.50Hz--160ms".
                                            sw.WriteLine("限制数值 : " + (heData278 / 100.0).ToString("#0.00") + "Hz--" + heData279.ToString() + "ms");
                                            sw.WriteLine("触发数值 : " + (heData282 / 100.0).ToString("#0.00") + "Hz--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 4;
                                        }
                                        sw.Write(CompareVoltFrequency("一阶低频", (heData278 / 10.0).ToString("#0.0"),
                                            (heData282 / 10.0).ToString("#0.0"), heData279.ToString(), heData283.ToString()));
                                        sw.WriteLine("单步结果 : 通过");
                                        sw.WriteLine("");
                                    }
                                    else
                                    {
                                        sw.WriteLine("Process    : 81<.S1");
                                        if (stepL == 1 || stepL == 2 || stepL == 5 || stepL == 6)
                                        {
                                            sw.WriteLine("Protection : " + (heData278 / 10.0).ToString("#0.0") + "V--" + heData279.ToString() + "ms");
                                            sw.WriteLine("Trigger    : " + (heData282 / 10.0).ToString("#0.0") + "V--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 4;
                                        }
                                        else if (stepL == 3 || stepL == 4 || stepL == 7 || stepL == 8)
                                        {
                                            sw.WriteLine("Protection : " + (heData278 / 100.0).ToString("#0.00") + "Hz--" + heData279.ToString() + "ms");
                                            sw.WriteLine("Trigger    : " + (heData282 / 100.0).ToString("#0.00") + "Hz--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 4;
                                        }
                                        sw.Write(CompareVoltFrequency("81<S1", (heData278 / 10.0).ToString("#0.0"),
                                            (heData282 / 10.0).ToString("#0.0"), heData279.ToString(), heData283.ToString()));
                                        sw.WriteLine("Step result: Pass");
                                        sw.WriteLine("");
                                    }
                                }
                                else if (input277 == "5" && lastLoggedSubStep == 4)
                                {
                                    if (label233.Text == "测试状态：")
                                    {
                                        sw.WriteLine("测试进程 : 二阶高压");
                                        if (stepL == 1 || stepL == 2 || stepL == 5 || stepL == 6)
                                        {
                                            // For example, heData278 = 2760 with heData279 = 100
                                            // gives "限制数值 : 276.0V--100ms".
                                            sw.WriteLine("限制数值 : " + (heData278 / 10.0).ToString("#0.0") + "V--" + heData279.ToString() + "ms");
                                            sw.WriteLine("触发数值 : " + (heData282 / 10.0).ToString("#0.0") + "V--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 5;
                                        }
                                        else if (stepL == 3 || stepL == 4 || stepL == 7 || stepL == 8)
                                        {
                                            sw.WriteLine("限制数值 : " + (heData278 / 100.0).ToString("#0.00") + "Hz--" + heData279.ToString() + "ms");
                                            sw.WriteLine("触发数值 : " + (heData282 / 100.0).ToString("#0.00") + "Hz--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 5;
                                        }
                                        sw.Write(CompareVoltFrequency("二阶高压", (heData278 / 10.0).ToString("#0.0"),
                                            (heData282 / 10.0).ToString("#0.0"), heData279.ToString(), heData283.ToString()));
                                        sw.WriteLine("单步结果 : 通过");
                                        sw.WriteLine("");
                                    }
                                    else
                                    {
                                        sw.WriteLine("Process    : 59.S2");
                                        if (stepL == 1 || stepL == 2 || stepL == 5 || stepL == 6)
                                        {
                                            sw.WriteLine("Protection : " + (heData278 / 10.0).ToString("#0.0") + "V--" + heData279.ToString() + "ms");
                                            sw.WriteLine("Trigger    : " + (heData282 / 10.0).ToString("#0.0") + "V--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 5;
                                        }
                                        else if (stepL == 3 || stepL == 4 || stepL == 7 || stepL == 8)
                                        {
                                            sw.WriteLine("Protection : " + (heData278 / 100.0).ToString("#0.00") + "Hz--" + heData279.ToString() + "ms");
                                            sw.WriteLine("Trigger    : " + (heData282 / 100.0).ToString("#0.00") + "Hz--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 5;
                                        }
                                        sw.Write(CompareVoltFrequency("59.S2", (heData278 / 10.0).ToString("#0.0"),
                                            (heData282 / 10.0).ToString("#0.0"), heData279.ToString(), heData283.ToString()));
                                        sw.WriteLine("Step result: Pass");
                                        sw.WriteLine("");
                                    }
                                }
                                else if (input277 == "6" && lastLoggedSubStep == 5)
                                {
                                    if (label233.Text == "测试状态：")
                                    {
                                        sw.WriteLine("测试进程 : 二阶低压");
                                        if (stepL == 1 || stepL == 2 || stepL == 5 || stepL == 6)
                                        {
                                            sw.WriteLine("限制数值 : " + (heData278 / 10.0).ToString("#0.0") + "V--" + heData279.ToString() + "ms");
                                            sw.WriteLine("触发数值 : " + (heData282 / 10.0).ToString("#0.0") + "V--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 6;
                                        }
                                        else if (stepL == 3 || stepL == 4 || stepL == 7 || stepL == 8)
                                        {
                                            sw.WriteLine("限制数值 : " + (heData278 / 100.0).ToString("#0.00") + "Hz--" + heData279.ToString() + "ms");
                                            sw.WriteLine("触发数值 : " + (heData282 / 100.0).ToString("#0.00") + "Hz--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 6;
                                        }
                                        sw.Write(CompareVoltFrequency("二阶低压", (heData278 / 10.0).ToString("#0.0"),
                                            (heData282 / 10.0).ToString("#0.0"), heData279.ToString(), heData283.ToString()));
                                        sw.WriteLine("单步结果 : 通过");
                                        sw.WriteLine("");
                                    }
                                    else
                                    {
                                        sw.WriteLine("Process    : 27.S2");
                                        if (stepL == 1 || stepL == 2 || stepL == 5 || stepL == 6)
                                        {
                                            sw.WriteLine("Protection : " + (heData278 / 10.0).ToString("#0.0") + "V--" + heData279.ToString() + "ms");
                                            sw.WriteLine("Trigger    : " + (heData282 / 10.0).ToString("#0.0") + "V--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 6;
                                        }
                                        else if (stepL == 3 || stepL == 4 || stepL == 7 || stepL == 8)
                                        {
                                            sw.WriteLine("Protection : " + (heData278 / 100.0).ToString("#0.00") + "Hz--" + heData279.ToString() + "ms");
                                            sw.WriteLine("Trigger    : " + (heData282 / 100.0).ToString("#0.00") + "Hz--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 6;
                                        }
                                        sw.Write(CompareVoltFrequency("27.S2", (heData278 / 10.0).ToString("#0.0"),
                                            (heData282 / 10.0).ToString("#0.0"), heData279.ToString(), heData283.ToString()));
                                        sw.WriteLine("Step result: Pass");
                                        sw.WriteLine("");
                                    }
                                }
                                else if (input277 == "7" && lastLoggedSubStep == 6)
                                {
                                    if (label233.Text == "测试状态：")
                                    {
                                        sw.WriteLine("测试进程 : 二阶高频");
                                        if (stepL == 1 || stepL == 2 || stepL == 5 || stepL == 6)
                                        {
                                            sw.WriteLine("限制数值 : " + (heData278 / 10.0).ToString("#0.0") + "V--" + heData279.ToString() + "ms");
                                            sw.WriteLine("触发数值 : " + (heData282 / 10.0).ToString("#0.0") + "V--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 7;
                                        }
                                        else if (stepL == 3 || stepL == 4 || stepL == 7 || stepL == 8)
                                        {
                                            sw.WriteLine("限制数值 : " + (heData278 / 100.0).ToString("#0.00") + "Hz--" + heData279.ToString() + "ms");
                                            sw.WriteLine("触发数值 : " + (heData282 / 100.0).ToString("#0.00") + "Hz--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 7;
                                        }
                                        sw.Write(CompareVoltFrequency("二阶高频", (heData278 / 10.0).ToString("#0.0"),
                                            (heData282 / 10.0).ToString("#0.0"), heData279.ToString(), heData283.ToString()));
                                        sw.WriteLine("单步结果 : 通过");
                                        sw.WriteLine("");
                                    }
                                    else
                                    {
                                        sw.WriteLine("Process    : 81>.S2");
                                        if (stepL == 1 || stepL == 2 || stepL == 5 || stepL == 6)
                                        {
                                            sw.WriteLine("Protection : " + (heData278 / 10.0).ToString("#0.0") + "V--" + heData279.ToString() + "ms");
                                            sw.WriteLine("Trigger    : " + (heData282 / 10.0).ToString("#0.0") + "V--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 7;
                                        }
                                        else if (stepL == 3 || stepL == 4 || stepL == 7 || stepL == 8)
                                        {
                                            // For example, heData278 = 5200 with heData279 = 80
                                            // writes "Protection : 52.00Hz--80ms".
                                            sw.WriteLine("Protection : " + (heData278 / 100.0).ToString("#0.00") + "Hz--" + heData279.ToString() + "ms");
                                            sw.WriteLine("Trigger    : " + (heData282 / 100.0).ToString("#0.00") + "Hz--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 7;
                                        }
                                        sw.Write(CompareVoltFrequency("81>S2", (heData278 / 10.0).ToString("#0.0"),
                                            (heData282 / 10.0).ToString("#0.0"), heData279.ToString(), heData283.ToString()));
                                        sw.WriteLine("Step result: Pass");
                                        sw.WriteLine("");
                                    }
                                }
                                else if (input277 == "8" && lastLoggedSubStep == 7)
                                {
                                    if (label233.Text == "测试状态：")
                                    {
                                        sw.WriteLine("测试进程 : 二阶低频");
                                        if (stepL == 1 || stepL == 2 || stepL == 5 || stepL == 6)
                                        {
                                            sw.WriteLine("限制数值 : " + (heData278 / 10.0).ToString("#0.0") + "V--" + heData279.ToString() + "ms");
                                            sw.WriteLine("触发数值 : " + (heData282 / 10.0).ToString("#0.0") + "V--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 8;
                                        }
                                        else if (stepL == 3 || stepL == 4 || stepL == 7 || stepL == 8)
                                        {
                                            sw.WriteLine("限制数值 : " + (heData278 / 100.0).ToString("#0.00") + "Hz--" + heData279.ToString() + "ms");
                                            sw.WriteLine("触发数值 : " + (heData282 / 100.0).ToString("#0.00") + "Hz--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 8;
                                        }
                                        sw.Write(CompareVoltFrequency("二阶低频", (heData278 / 10.0).ToString("#0.0"),
                                            (heData282 / 10.0).ToString("#0.0"), heData279.ToString(), heData283.ToString()));
                                        sw.WriteLine("单步结果 : 通过");
                                        sw.WriteLine("");
                                        // Flushing after the last sub-step puts the complete step
                                        // list on disk even if the loop then waits for a terminal
                                        // state that never comes.
                                        sw.Flush();
                                    }
                                    else
                                    {
                                        sw.WriteLine("Process    : 81<.S2");
                                        if (stepL == 1 || stepL == 2 || stepL == 5 || stepL == 6)
                                        {
                                            sw.WriteLine("Protection : " + (heData278 / 10.0).ToString("#0.0") + "V--" + heData279.ToString() + "ms");
                                            sw.WriteLine("Trigger    : " + (heData282 / 10.0).ToString("#0.0") + "V--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 8;
                                        }
                                        else if (stepL == 3 || stepL == 4 || stepL == 7 || stepL == 8)
                                        {
                                            sw.WriteLine("Protection : " + (heData278 / 100.0).ToString("#0.00") + "Hz--" + heData279.ToString() + "ms");
                                            sw.WriteLine("Trigger    : " + (heData282 / 100.0).ToString("#0.00") + "Hz--" + heData283.ToString() + "ms");
                                            lastLoggedSubStep = 8;
                                        }
                                        sw.Write(CompareVoltFrequency("81<S2", (heData278 / 10.0).ToString("#0.0"),
                                            (heData282 / 10.0).ToString("#0.0"), heData279.ToString(), heData283.ToString()));
                                        sw.WriteLine("Step result: Pass");
                                        sw.WriteLine("");
                                        sw.Flush();
                                    }
                                }
                            }
                            // This runs on every decoded poll that did not end the loop, after any
                            // log writing, so the UI shows the newest step and Data values. A
                            // decoded poll therefore refreshes the UI twice.
                            autoTestThreading();
                        }
                        // This call also runs when the reply carried an exception code, so the UI
                        // is refreshed even though no field changed on that poll.
                        autoTestThreading();
                    }
                }
                // The writer must be closed before LoadFile reads the same path. Otherwise the
                // reader may see a partly buffered file, or find the file locked.
                sw.Flush();
                sw.Close();
                // str is the full log text as read back from dataPath. Both report callbacks split
                // it on "\n" independently and never change it.
                string str = DuiHelperFile.LoadFile(dataPath);
                // GetInstanceNoHeader is called twice on this one instance. Each call passes two
                // titles, a callback that adds paragraphs to the document, an output path inside
                // Direction, and the value of ShinebusHelperMainUI.GetShinebusVersion().
                PDFControler pDFControler = new PDFControler();
                // The folder is per-day (yyyyMMdd). The file names below add milliseconds, so
                // several runs on one day do not overwrite each other.
                string Direction = Path.Combine(Path.Combine(Renrano.Core.Service.ProgramDesktop, "AutoTest"), "AutoTestReport", DateTime.Now.ToString("yyyyMMdd") ?? "");
                // Directory.CreateDirectory also creates missing parents, so the AutoTest and
                // AutoTestReport folders on the desktop appear on the first run.
                if (!Directory.Exists(Direction)) { Directory.CreateDirectory(Direction); };
                string direction = Path.Combine(Path.Combine(Renrano.Core.Service.ProgramDesktop, "AutoTest"), "AutoTestReport", DateTime.Now.ToString("yyyyMMdd") ?? "");
                if (!Directory.Exists(Direction)) { Directory.CreateDirectory(Direction); };
                pDFControler.GetInstanceNoHeader(
                  "AutoTest Report",
                  (document, writer) =>
                  {
                      // The font is loaded from a fixed Windows path with Identity-H encoding so
                      // Chinese text renders. If that file is missing, CreateFont throws, and the
                      // catch then closes the already-closed writer and rethrows.
                      iTextSharp.text.pdf.BaseFont baseFont = iTextSharp.text.pdf.BaseFont.CreateFont(@"C:\Windows\Fonts\SIMYOU.ttf", iTextSharp.text.pdf.BaseFont.IDENTITY_H, false);
                      iTextSharp.text.Font NormalFont = new iTextSharp.text.Font(baseFont, 12, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK);
                      // 逐行向文档中添加文本
                      bool kk = true;
                      // zhengliu is decided once from all lines before any paragraph is added. The
                      // verdict placed near the top therefore already reflects a failure found
                      // further down.
                      bool zhengliu = true;
                      // Splitting on "\n" alone leaves the "\r" from each WriteLine at the end of
                      // every line. The Contains checks below are not affected by it.
                      string[] lines = str.Split(new[] { "\n" }, StringSplitOptions.None);
                      // A single line containing "Not" or "!" anywhere in the log fails the whole
                      // report. This includes the Chinese failure status text set at 187/193,
                      // which ends in a full-width "！" rather than "!".
                      string not = lines.ToList().FirstOrDefault(o => o.Contains("Not") || o.Contains("!"));
                      if (not != null)
                      {
                          zhengliu = false;
                      }
                      // Lines are added in log order, including empty ones, so each blank line in
                      // the log becomes an empty paragraph.
                      for (int i = 0; i < lines.Length; i++)
                      {
                          var line = lines[i];
                          // Each matching line is drawn in red and every other line in black, both
                          // at 10 pt, so failing comparisons stand out in the list.
                          if (line.Contains("Not") || line.Contains("!"))
                          {
                              iTextSharp.text.Font errorNormalFont = new iTextSharp.text.Font(baseFont, 10, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.RED);
                              document.Add(HeaderAndFooterEvent.AddParagraph(line, 0, 2f, 0, 1.5f, errorNormalFont));
                          }
                          else
                          {
                              iTextSharp.text.Font paragraphFont = new iTextSharp.text.Font(baseFont, 10, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK);
                              document.Add(HeaderAndFooterEvent.AddParagraph(line, 0, 2f, 0, 1.5f, paragraphFont));
                          }
                          // The overall verdict is inserted right after the firmware-version line,
                          // and the final-result notification is raised there. With a single
                          // header, this happens once per report. The Chinese keyword matches the
                          // Chinese header at 166.
                          if ((line.Contains("固件版本") || line.Contains("Firmware version")) && zhengliu == false)
                          {
                              iTextSharp.text.Font paragraphFont = new iTextSharp.text.Font(baseFont, 10, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.RED);
                              // The verdict text is Chinese in both language modes. With zhengliu
                              // false, it reads as a failure and is drawn in red.
                              document.Add(HeaderAndFooterEvent.AddParagraph("对比结果:不通过" + "", 0, 2f, 0, 1.5f, paragraphFont));
                              // The ?. call does nothing when no handler is attached. Otherwise
                              // the handler receives the UC_AutoOneClickTest type, the result text
                              // and the report folder, once for each firmware-version line.
                              Renrano.Shinebus.UI.UC_TempControl.NoticeFinalResultMessage?.Invoke(typeof(Renrano.Shinebus.UI.UC_AutoOneClickTest), "测试失败", Direction);
                          }
                          else if ((line.Contains("固件版本") || line.Contains("Firmware version")) && zhengliu == true)
                          {
                              iTextSharp.text.Font paragraphFont = new iTextSharp.text.Font(baseFont, 10, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLUE);
                              // The passing verdict is drawn in blue. The success text goes to the
                              // same handler with the same folder.
                              document.Add(HeaderAndFooterEvent.AddParagraph("对比结果:通过" + "", 0, 2f, 0, 1.5f, paragraphFont));
                              Renrano.Shinebus.UI.UC_TempControl.NoticeFinalResultMessage?.Invoke(typeof(Renrano.Shinebus.UI.UC_AutoOneClickTest), "测试成功", Direction);
                          }
                      }
                      document.Add(HeaderAndFooterEvent.AddParagraph(" ", 0, 2f, 0, 1.5f));
                  },
                  "AutoTest Compare Report",
                  Path.Combine(Path.Combine(Direction, "AutoTestCompareReport_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".pdf")), ShinebusHelperMainUI.GetShinebusVersion()
              );
                // The second report reuses the same log text, but drops the comparison lines: any
                // line containing the Chinese comparison-result marker, "[" or "=". The result is
                // a plain step list.
                pDFControler.GetInstanceNoHeader(
                    "AutoTest Report",
                    (document, writer) =>
                    {
                        // The second callback loads the font again on its own. The two documents
                        // share only str and Direction.
                        iTextSharp.text.pdf.BaseFont baseFont = iTextSharp.text.pdf.BaseFont.CreateFont(@"C:\Windows\Fonts\SIMYOU.ttf", iTextSharp.text.pdf.BaseFont.IDENTITY_H, false);
                        iTextSharp.text.Font NormalFont = new iTextSharp.text.Font(baseFont, 12, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK);
                        // 逐行向文档中添加文本
                        bool kk = true;

                        string[] lines = str.Split(new[] { "\n" }, StringSplitOptions.None);
                        // Lines are taken in log order. The filter below only removes lines, so
                        // the surviving lines keep their relative order.
                        for (int i = 0; i < lines.Length; i++)
                        {
                            var line = lines[i];
                            // A line such as "限制数值 : 253.0V--200ms" has none of the three markers
                            // and is kept, while any line containing "=" anywhere is dropped.
                            if ((line.Contains("对比结果") || line.Contains("[")) || line.Contains("="))
                            {
                                continue;
                            }
                            else
                            {
                                iTextSharp.text.Font paragraphFont = new iTextSharp.text.Font(baseFont, 10, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK);
                                document.Add(HeaderAndFooterEvent.AddParagraph(line, 0, 2f, 0, 1.5f, paragraphFont));
                            }
                        }
                        document.Add(HeaderAndFooterEvent.AddParagraph(" ", 0, 2f, 0, 1.5f));
                    },
                    "AutoTest  Report",
                    Path.Combine(Path.Combine(Direction, "AutoTestReport_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".pdf")), ShinebusHelperMainUI.GetShinebusVersion()
                );
                // The success message appears only after both PDFs are written. An exception
                // before this point goes to the catch, and no message is shown.
                ShinebusHelpWin.ShowMessage("Export Desktop Successfully!");
                // The serial port is closed after a normal run. On exception it stays open,
                // because the catch only closes the log.
                if (serialPort1.IsOpen == true)
                    serialPort1.Close();
            }
            catch (Exception)
            {
                // The partial log is closed so that the file handle is released. The exception is
                // then rethrown to the caller unchanged.
                if (sw != null) sw.Close();
                throw;
            }
        }
        #endregion
    }
}
