/*
 * Starts firmware burns over a serial port from the main form. Each RecordFile* entry point puts
 * the chosen path into textBox4 and cn.filename and stores an update request and flags in
 * CommonHelper. It then hands off to a sendMessageUpdate* method, which configures and opens a
 * port, runs a burn routine off the UI thread and reports an end message to
 * UC_EepromAnalysis.getItemResult. The button-driven path instead toggles button9 between start
 * and stop and runs program or programPem on a dedicated background thread. program_18 chooses the
 * transfer by file extension, and programWay2 performs the hex transfer as a staged handshake
 * driven by the shared schedule field.
 */
using Renrano.Component;
using Renrano.Core;
using Renrano.Core.Interface;
using Renrano.DuiHelpers;
using Renrano.Shinebus.Helper;
using Renrano.Shinebus.UI.EEPROMAnalysis;
using ShineBus.Common;
using ShineBus.Frm;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using ShineBus.UI;
using System;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ShineBus
{
    public partial class MainForm : Form, IApplication
    {
        private async void button9_Click(object sender, EventArgs e)
        {
            // defineUpdate runs first, and the burn only starts when IsDefine is true afterwards;
            // the null path keeps whatever file is already shown in textBox4.
            defineUpdate();
            if (!IsDefine) return;

            await RecordFile(null);

        }
        /// <summary>
        /// A null or empty txtpath keeps the current textBox4 text. This variant goes through the
        /// button-driven sendMessageUpdate path and closes no port itself afterwards.
        /// </summary>
        public async Task RecordFile(string txtpath)
        {
            if (!string.IsNullOrEmpty(txtpath))
            {
                textBox4.Text = txtpath;
            }


            // The request is the device address as at least two lowercase hex digits followed by a
            // fixed tail, with no CRC: Address 1 gives "0106001f0010", 17 gives "1106001f0010",
            // and 300 gives "12c06001f0010".
            string updateRequest = string.Format($"{Convert.ToInt32(CommonHelper.Address).ToString("x2")}06001f0010");
            ShineBus.Model.CommonHelper.SendUpdateString = updateRequest;
            ShineBus.Model.CommonHelper.SendDiff = false;
            ShineBus.Model.CommonHelper.sendRecordType = SendRecordType.SendRecord;
            // The token is a fresh, uncancelled one that sendMessageUpdate never reads, so this
            // path is stopped through button9 rather than by cancellation.
            await sendMessageUpdate(new System.Threading.CancellationToken(false));
        }
        /// <summary>
        /// Burns through a port supplied by the caller. Unlike the overload without a port, the
        /// control writes go through HelperWin.UpdateUI instead of being done directly.
        /// </summary>
        public async Task RecordFileCustom(string txtpath, CancellationToken cancellation, SerialPort serialPort,ServerSerialPort spp)
        {
            HelperWin.UpdateUI(this, () =>
            {
                if (!string.IsNullOrEmpty(txtpath))
                {
                    textBox4.Text = txtpath;
                    cn.filename = txtpath;
                }

            });
            string updateRequest = string.Format($"{Convert.ToInt32(CommonHelper.Address).ToString("x2")}06001f0010");
            ShineBus.Model.CommonHelper.SendUpdateString = updateRequest;
            ShineBus.Model.CommonHelper.SendDiff = false;
            ShineBus.Model.CommonHelper.sendRecordType = SendRecordType.SendRecord;
            await sendMessageUpdateCustom(cancellation, serialPort);
            // The caller's port is closed once the burn routine returns without throwing, whether
            // the burn succeeded or not.
            if(serialPort.IsOpen)serialPort.Close();
        }
        /// <summary>
        /// Same preparation as RecordFileCustom with a port, but sendMessageUpdateThirdPart runs
        /// UpdateThirdPart as the transfer.
        /// </summary>
        public async Task RecordFileThirdPart(string txtpath, CancellationToken cancellation, SerialPort serialPort, ServerSerialPort spp)
        {
            HelperWin.UpdateUI(this, () =>
            {
                if (!string.IsNullOrEmpty(txtpath))
                {
                    textBox4.Text = txtpath;
                    cn.filename = txtpath;
                }

            });
            string updateRequest = string.Format($"{Convert.ToInt32(CommonHelper.Address).ToString("x2")}06001f0010");
            ShineBus.Model.CommonHelper.SendUpdateString = updateRequest;
            ShineBus.Model.CommonHelper.SendDiff = false;
            ShineBus.Model.CommonHelper.sendRecordType = SendRecordType.SendRecord;
            await sendMessageUpdateThirdPart(cancellation, serialPort);
            if(serialPort.IsOpen)serialPort.Close();
        }
        /// <summary>
        /// Uses the form's own serialPort1 and the port chosen in the form. textBox4 and
        /// cn.filename are set directly, so under the WinForms threading rule this overload must be
        /// called on the UI thread.
        /// </summary>
        public async Task RecordFileCustom(string txtpath, CancellationToken cancellation)
        {

            if (!string.IsNullOrEmpty(txtpath))
            {
                textBox4.Text = txtpath;
                cn.filename = txtpath;
            }


            string updateRequest = string.Format($"{Convert.ToInt32(CommonHelper.Address).ToString("x2")}06001f0010");
            ShineBus.Model.CommonHelper.SendUpdateString = updateRequest;
            ShineBus.Model.CommonHelper.SendDiff = false;
            ShineBus.Model.CommonHelper.sendRecordType = SendRecordType.SendRecord;
            await sendMessageUpdateCustom(cancellation);
            if(serialPort1.IsOpen)serialPort1.Close();
        }
        /// <summary>
        /// Auto-update variant: the request tail depends on the file type, a CRC is appended and
        /// SendDiff is set to true, whereas the plain variants store the bare request with SendDiff
        /// false. o is always written to textBox4, even when it is empty.
        /// </summary>
        public async Task RecordFileCustomAutoupdate(string o, typeFile i, CancellationToken cancellation)
        {
            textBox4.Text = o;
            cn.filename = textBox4.Text;
            var updateRequest = string.Empty;
            // typeFile.App selects the tail ending in 20; every other typeFile value selects the
            // tail ending in 21.
            if (i == typeFile.App)
                updateRequest = string.Format($"{Convert.ToInt32(CommonHelper.Address).ToString("x2")}06001f0020");
            else
                updateRequest = string.Format($"{Convert.ToInt32(CommonHelper.Address).ToString("x2")}06001f0021");
            // The hex text is converted to bytes so that crcHL works on the raw request. Its two
            // returned parts are appended as text, so for Address 1 and App the stored string is
            // "0106001f0020" followed by the CRC.
            var updateRequestBytes = CRCHelper.strToHexByte(updateRequest);
            var HLbin = crcHL(updateRequestBytes);
            var answer1bin = updateRequest + HLbin[0] + HLbin[1];
            ShineBus.Model.CommonHelper.SendUpdateString = answer1bin;
            ShineBus.Model.CommonHelper.SendDiff = true;
            ShineBus.Model.CommonHelper.sendRecordType = SendRecordType.SendRecord;
            await sendMessageUpdateCustom(cancellation);
            if(serialPort1.IsOpen)serialPort1.Close();
        }
        /// <summary>
        /// Same request as RecordFileCustomAutoupdate, but the burn runs on the caller's port
        /// through program_removeSetBaud.
        /// </summary>
        public async Task RecordFileCustomAutoupdateNoSerialPortBaud(string o, typeFile i, CancellationToken cancellation, SerialPort serialPort,ServerSerialPort spp)
        {
            textBox4.Text = o;
            cn.filename = textBox4.Text;
            var updateRequest = string.Empty;
            if (i == typeFile.App)
                updateRequest = string.Format($"{Convert.ToInt32(CommonHelper.Address).ToString("x2")}06001f0020");
            else
                updateRequest = string.Format($"{Convert.ToInt32(CommonHelper.Address).ToString("x2")}06001f0021");
            var updateRequestBytes = CRCHelper.strToHexByte(updateRequest);
            var HLbin = crcHL(updateRequestBytes);
            var answer1bin = updateRequest + HLbin[0] + HLbin[1];
            ShineBus.Model.CommonHelper.SendUpdateString = answer1bin;
            ShineBus.Model.CommonHelper.SendDiff = true;
            ShineBus.Model.CommonHelper.sendRecordType = SendRecordType.SendRecord;
            await sendMessageUpdateCustom(cancellation, serialPort);
            if(serialPort1.IsOpen)serialPort1.Close();
        }

        /// <summary>
        /// Same as RecordFileCustom with a port, except that the burn routine is
        /// program_removeSetBaudNoSearch.
        /// </summary>
        public async Task RecordFileCustomAutoupdateNoSerialNoSearchPortBaud(string txtpath, CancellationToken cancellation, SerialPort serialPort, ServerSerialPort spp)
        {
            HelperWin.UpdateUI(this, () =>
            {
                if (!string.IsNullOrEmpty(txtpath))
                {
                    textBox4.Text = txtpath;
                    cn.filename = txtpath;
                }

            });
            string updateRequest = string.Format($"{Convert.ToInt32(CommonHelper.Address).ToString("x2")}06001f0010");
            ShineBus.Model.CommonHelper.SendUpdateString = updateRequest;
            ShineBus.Model.CommonHelper.SendDiff = false;
            ShineBus.Model.CommonHelper.sendRecordType = SendRecordType.SendRecord;
            await sendMessageUpdateCustomNoSearch(cancellation, serialPort);
            if(serialPort.IsOpen)serialPort.Close();
        }
        /// <summary>
        /// Handles both states of button9. When the button shows a start label, it validates the
        /// file and launches a worker thread; otherwise it stops the running worker. The UI
        /// language is read from the button text itself, so the Chinese and English labels must
        /// stay in step with every check here. Exceptions are written to the error log and never
        /// reach the caller.
        /// </summary>
        private async Task sendMessageUpdate(CancellationToken cancellationToken = default)
        {
            try
            {
                // bot and baudrate both take comboBox2's text, and com takes the selected port
                // name.
                bot = comboBox2.Text;
                baudrate = comboBox2.Text;
                com = cbPortName.Text.ToString();
                if (button9.Text == "更新" || button9.Text == "Update")
                {

                    // When communication logging is on, an empty entry is pushed before the status
                    // labels are cleared for the new run.
                    if (UC_RecordCommunicationLog.IsRecordFile) UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke("", false);
                    lab10 = "";
                    lab21 = "";
                    label159.Text = "";
                    label161.Text = "";
                    label158.Text = "";
                    label157.Text = "";
                    // An empty path only shows a message; execution still falls through to the
                    // completion report at the end of the method.
                    if (textBox4.Text == "")
                    {
                        if (button9.Text == "更新")
                        {
                            MessageBox.Show("请先选择文件");
                        }
                        else
                        {
                            MessageBox.Show("Please select a file first");
                        }
                    }
                    else
                    {
                        if (System.IO.File.Exists(textBox4.Text))
                        {
                            try
                            {
                                // A non-empty result from ActionGetSysTem replaces cn.filename,
                                // while textBox4 keeps the user's path. Any exception here,
                                // including the one from awaiting a null task when no handler is
                                // set, shows the failure message and returns before the port is
                                // touched.
                                var valFile = await ShinebusHelperMainUI.ActionGetSysTem?.Invoke(textBox4.Text);
                                if (!string.IsNullOrEmpty(valFile)) cn.filename = valFile;

                            }
                            catch (Exception ex)
                            {
                                ShinebusHelpWin.ShowMessage("生成解密文件失败!");
                                return;
                            }
                            // Port settings are reset and the selected port is opened here, on the
                            // UI thread, before the worker thread starts.
                            ResetToDefaultSettings();
                            OpenSelectedPort();
                            ThreadStart entry;
                            // checkBox103 chooses programPem instead of program as the worker
                            // body.
                            if (checkBox103.Checked)
                            {
                                entry = delegate { programPem(); };
                            }
                            else
                            {
                                entry = delegate { program(); };
                            }
                            // The worker is a background thread, so it does not keep the process
                            // alive once the form closes. workThread keeps the reference that the
                            // stop branch aborts.
                            workThread = new Thread(entry);
                            workThread.IsBackground = true;
                            workThread.Start();

                            // Relabelling the button sends the next click into the stop branch;
                            // only the two known start labels are mapped.
                            if (button9.Text == "更新")
                            {
                                button9.Text = "暂停";
                            }
                            else if (button9.Text == "Update")
                            {
                                button9.Text = "Cancel";
                            }
                        }
                        else
                        {
                            if (button9.Text == "更新")
                            {
                                MessageBox.Show("无此文件");
                            }
                            else if (button9.Text == "Update")
                            {
                                MessageBox.Show("No such file");
                            }
                            return;
                        }
                    }
                }
                else
                {
                    // Stop branch: the label reverts to its start text first. For any device other
                    // than "Inverter", setBackBaud runs before Threading, the abort of the worker
                    // and the close of serialPort1.
                    if (button9.Text == "暂停")
                    {
                        button9.Text = "更新";
                    }
                    else if (button9.Text == "Cancel")
                    {
                        button9.Text = "Update";
                    }
                    if (CommonHelper.DeviceNow != "Inverter")
                    {
                        setBackBaud();
                    }
                    Threading();
                    workThread.Abort();
                    serialPort1.Close();
                }
                
                // This point is reached right after the worker starts or stops, not when the burn
                // finishes, so getItemResult receives its end message after a fixed 100 ms. The
                // early returns for a missing file or a failed conversion skip it.
                await Task.Delay(100);
                if (UC_EepromAnalysis.getItemResult != null)
                {
                    UC_EepromAnalysis.getItemResult("烧录结束!");
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.Exception);   
            }
            
        }

        /// <summary>
        /// Runs program on the form's own port. Port setup reads combo boxes and goes through
        /// HelperWin.UpdateUI; the burn then blocks a thread-pool thread while this method awaits
        /// it, and the end message follows 100 ms after it returns.
        /// </summary>
        private async Task sendMessageUpdateCustom(CancellationToken cancellation)
        {
            HelperWin.UpdateUI(this, () =>
            {
                bot = comboBox2.Text;
                com = cbPortName.Text.ToString();
                ResetToDefaultSettings();
                OpenSelectedPort();
            });
            await Task.Run(() =>
            {
                program(cancellation);
            });
            await Task.Delay(100);
            if (UC_EepromAnalysis.getItemResult != null)
            {
                UC_EepromAnalysis.getItemResult("烧录结束!");
            }
        }
        /// <summary>
        /// The serialPort1 parameter hides the form field, so every port call in this overload acts
        /// on the caller's port. Only the framing is set here (8 data bits, no parity, one stop
        /// bit); the baud rate and port name stay as the caller configured them.
        /// </summary>
        private async Task sendMessageUpdateCustom(CancellationToken cancellation, SerialPort serialPort1)
        {
            HelperWin.UpdateUI(this, () =>
            {
                bot = comboBox2.Text;
                com = cbPortName.Text.ToString();
                serialPort1.Parity = Parity.None;
                serialPort1.DataBits = 8;
                serialPort1.StopBits = StopBits.One;
                try
                {
                    // Closing before opening gives the open a known starting state when the caller
                    // hands over a port that is already open.
                    if (serialPort1.IsOpen)
                    {
                        serialPort1.Close();
                    }
                    if (serialPort1.IsOpen)
                    {
                        serialPort1.Close();
                    }

                    if (!serialPort1.IsOpen)
                    {
                        serialPort1.Open();
                    }

                }
                catch (Exception)
                {
                    // A failed open only shows a message in the language of label1; the burn
                    // routine below still runs afterwards.
                    if (label1.Text == "端口：")
                    {
                        MessageBox.Show("端口打开失败！");
                    }
                    else
                    {
                        MessageBox.Show("COM Open Fail");
                    }
                }
            });
            await Task.Run(() =>
            {
                program_removeSetBaud(serialPort1, cancellation);
            });
            await Task.Delay(100);
            if (UC_EepromAnalysis.getItemResult != null)
            {
                UC_EepromAnalysis.getItemResult("烧录结束!");
            }
        }

        /// <summary>
        /// Same port preparation as the overload above, but the burn runs through
        /// program_removeSetBaudNoSearch.
        /// </summary>
        private async Task sendMessageUpdateCustomNoSearch(CancellationToken cancellation, SerialPort serialPort1)
        {
            HelperWin.UpdateUI(this, () =>
            {
                bot = comboBox2.Text;
                com = cbPortName.Text.ToString();
                serialPort1.Parity = Parity.None;
                serialPort1.DataBits = 8;
                serialPort1.StopBits = StopBits.One;
                try
                {
                    if (serialPort1.IsOpen)
                    {
                        serialPort1.Close();
                    }
                    if (serialPort1.IsOpen)
                    {
                        serialPort1.Close();
                    }

                    if (!serialPort1.IsOpen)
                    {
                        serialPort1.Open();
                    }

                }
                catch (Exception)
                {
                    if (label1.Text == "端口：")
                    {
                        MessageBox.Show("端口打开失败！");
                    }
                    else
                    {
                        MessageBox.Show("COM Open Fail");
                    }
                }
            });
            await Task.Run(() =>
            {
                program_removeSetBaudNoSearch(serialPort1, cancellation);
            });
            await Task.Delay(100);
            if (UC_EepromAnalysis.getItemResult != null)
            {
                UC_EepromAnalysis.getItemResult("烧录结束!");
            }
        }
        /// <summary>
        /// Same port preparation again, with UpdateThirdPart as the burn routine; the cancellation
        /// token is passed straight through to it.
        /// </summary>
        private async Task sendMessageUpdateThirdPart(CancellationToken cancellation, SerialPort serialPort1)
        {
            HelperWin.UpdateUI(this, () =>
            {
                bot = comboBox2.Text;
                com = cbPortName.Text.ToString();
                serialPort1.Parity = Parity.None;
                serialPort1.DataBits = 8;
                serialPort1.StopBits = StopBits.One;
                try
                {
                    if (serialPort1.IsOpen)
                    {
                        serialPort1.Close();
                    }
                    if (serialPort1.IsOpen)
                    {
                        serialPort1.Close();
                    }

                    if (!serialPort1.IsOpen)
                    {
                        serialPort1.Open();
                    }

                }
                catch (Exception)
                {
                    if (label1.Text == "端口：")
                    {
                        MessageBox.Show("端口打开失败！");
                    }
                    else
                    {
                        MessageBox.Show("COM Open Fail");
                    }
                }
            });
            await Task.Run(() =>
            {
                UpdateThirdPart(cancellation, serialPort1);
            });
            await Task.Delay(100);
            if (UC_EepromAnalysis.getItemResult != null)
            {
                UC_EepromAnalysis.getItemResult("烧录结束!");
            }
        }

        private void Btn_openRecordFileLog_Click(object sender, EventArgs e)
        {
            // Every click creates a new log window and stores its reference in
            // frmFrmRecordCommunicationLog; earlier windows are not closed here.
            frmFrmRecordCommunicationLog = new FrmRecordCommunicationLog(ShinebusHelperMainUI.DeviceInstance,CommonHelper.DeviceNow);
            frmFrmRecordCommunicationLog.Show();
        }






        /// <summary>
        /// 更新线程
        /// </summary>
        private void program_18()
        {
            // Resets the shared progress state and, only while serialPort1 is open, prepares the
            // update from cn.filename and picks the transfer by file extension. Every exception is
            // swallowed, and Threading runs afterwards in all cases.
            try
            {
                // schedule must start at 0 so that programWay2 begins with the enter-burn command.
                schedule = 0;
                sBaudrate = "";
                sResultProgressRate = "";
                if (serialPort1.IsOpen)
                {
                    if (textBox4.Text == "")
                    {
                        // The language of the message follows label163's text.
                        if (label163.Text == "操作状态：")
                        {
                            MessageBox.Show("请先选择文件");
                        }
                        else
                        {
                            MessageBox.Show("Please select a file first");
                        }
                    }
                    else
                    {
                        // newupdateini reads cn.filename, which may be the converted file, while
                        // the extension tests below look at textBox4, the path the user picked.
                        newupdateini(cn.filename);
                        sUpSFile();     //第二步
                        // The tests use Contains and run in the order hex, bin, mot, so the first
                        // match wins; a path with none of the three does nothing.
                        if (textBox4.Text.Contains(".hex"))//第三步
                        {
                            programWay2(); //hex升级方式
                        }
                        else if (textBox4.Text.Contains(".bin"))
                        {
                            programWay3();//bin升级方式
                        }
                        else if (textBox4.Text.Contains(".mot"))
                        {
                            programWay4(); //Mot升级方式
                        }
                    }
                }
            }
            catch (Exception ex) { }

            Threading();
        }
        /// <summary>
        /// hex升级
        /// </summary>
        private void programWay2()
        {
            // sAddText is used only by the first stage's modbusSend; every later stage writes raw
            // frames to serialPort1.
            String sAddText = CommonHelper.DeviceAdd;
            // bBreak ends the outer loop, both when a stage fails and when the end command
            // succeeds.
            bool bBreak = false;
            // Each pass runs the stage held in schedule, and a successful stage advances it, so a
            // clean burn needs six of the seven passes (stages 0 to 5).
            for (int wRetrynum = 0; wRetrynum < 7; wRetrynum++)
            {
                switch (schedule)
                {
                    case 0: //进入升级程序
                        lab21 = "发送烧录命令";
                        Threadingtips();
                        // Up to seven attempts are made, 150 ms apart. A reply counts as accepted
                        // when its second byte (hex characters 2-3) is not 86, 83 or 84, the
                        // Modbus exception codes for functions 6, 3 and 4.
                        for (int k = 0; k <= 6; k++)
                        {
                            modbusSend(sAddText, 6, 31, 256);
                            Thread.Sleep(150);
                            string sd = sRecvDataText();
                            if (sd != null)
                            {
                                string s = sd.Substring(2, 2);
                                if (s != "86" && s != "83" && s != "84")
                                {
                                    schedule++;
                                    break;
                                }
                            }
                            // Even after seven failed attempts, the burn moves on to the status
                            // check, unlike the later stages, which abort.
                            if (k >= 6)
                            {
                                lab21 = "发送烧录命令失败";
                                Threadingtips();
                                schedule = 1;
                                break;
                            }
                        }
                        break;
                    case 1: //状态检测
                        lab21 = "发送状态检测命令";
                        Threadingtips();
                        for (int k = 0; k <= 6; k++)
                        {
                            // Header-only frame: byte 0 is HT_LEFT, byte 1 is a payload length of
                            // 0, byte 2 is the command, and bytes 3-4 equal the big-endian sum of
                            // the first three; with HT_LEFT at 10, 10+0+70 = 80 gives 0, 80.
                            sendBuff[0] = HT_LEFT;
                            sendBuff[1] = 0;
                            sendBuff[2] = 70;
                            sendBuff[3] = 0;
                            sendBuff[4] = 80;
                            if (serialPort1.IsOpen)
                            {
                                serialPort1.Write(sendBuff, 0, 5);
                            }
                            Thread.Sleep(1000);
                            string s = sRecvDataText();
                            // The acknowledgement "0a004f0059" is ten characters long, so a reply
                            // passes both the length test and the match only when HT_LEFT is 10.
                            // Both letter cases are accepted.
                            if (s != null && s.Length == HT_LEFT)
                            {
                                if (s == "0a004f0059" || s == "0A004F0059")
                                {
                                    schedule++;
                                    break;
                                }
                            }
                            else
                            {
                                // A missing reply, or one of another length, gets a second
                                // one-second wait and read before the attempt counts as failed.
                                Thread.Sleep(1000);
                                s = sRecvDataText();
                                if (s != null)
                                {
                                    if (s.Length == HT_LEFT)
                                    {
                                        if (s == "0a004f0059" || s == "0A004F0059")
                                        {
                                            schedule++;
                                            break;
                                        }
                                    }
                                }
                            }
                            // After seven failed checks, schedule returns to 0 and bBreak stops
                            // the whole burn.
                            if (k >= 6)
                            {
                                lab21 = "发送状态检测命令失败";
                                Threadingtips();
                                schedule = 0;
                                bBreak = true;

                                break;
                            }

                        }
                        break;
                    case 2: //擦除
                        lab21 = "发送擦除命令";
                        Threadingtips();
                        for (int k = 0; k <= 6; k++)
                        {
                            // Same header-only layout: 10+0+87 = 97 fills bytes 3-4.
                            sendBuff[0] = HT_LEFT;
                            sendBuff[1] = 0;
                            sendBuff[2] = 87;
                            sendBuff[3] = 0;
                            sendBuff[4] = 97;
                            if (serialPort1.IsOpen)
                            {
                                serialPort1.Write(sendBuff, 0, 5);
                            }
                            string sr = "";
                            int n = 0;
                            string sData = "";
                            // The reply is polled every 5 ms, and the pieces are concatenated
                            // until the trimmed text reaches HT_LEFT characters or 2000 polls
                            // pass, which is about ten seconds plus read time.
                            while (true)
                            {
                                sr = sRecvDataText();
                                Thread.Sleep(5);
                                n++;
                                if (sr != null)
                                {
                                    sData += sr;
                                    if (sData.Trim().Length == HT_LEFT)
                                    {
                                        break;
                                    }

                                }
                                if (n == 2000)
                                {
                                    n = 0;
                                    break;
                                }

                            }
                            if (sData != null)
                            {
                                if (sData.Length == HT_LEFT)
                                {
                                    if (sData == "0a004f0059" || sData == "0A004F0059")//返回0a004f0059
                                    {
                                        schedule++;
                                        break;
                                    }
                                }
                            }

                            if (k >= 6)
                            {
                                lab21 = "发送擦除指令失败";
                                Threadingtips();
                                schedule = 0;
                                bBreak = true;

                                break;
                            }

                        }
                        break;
                    case 3: //标号地址和帧数
                        lab21 = "发送烧录起始地址和数据长度";
                        Threadingtips();
                        for (int k = 0; k <= 6; k++)
                        {
                            // Byte 1 is 6, for 4 address bytes plus 2 frame-count bytes. The start
                            // address goes big-endian into bytes 3-6: for 0x08004000, 0x08004000 /
                            // 65536 = 0x0800 gives 0x08, 0x00, and 0x08004000 % 65536 = 0x4000
                            // gives 0x40, 0x00. A wFrameNum of 300 gives 0x01, 0x2C.
                            sendBuff[0] = HT_LEFT;
                            sendBuff[1] = 6;
                            sendBuff[2] = 83;
                            sendBuff[3] = (byte)(dwAddrstart / 65536 / 256);
                            sendBuff[4] = (byte)(dwAddrstart / 65536 % 256);
                            sendBuff[5] = (byte)((dwAddrstart % 65536) / 256);
                            sendBuff[6] = (byte)((dwAddrstart % 65536) % 256);
                            sendBuff[7] = (byte)(wFrameNum / 256);//一帧包含128字节
                            sendBuff[8] = (byte)(wFrameNum % 256);
                            // CheckSumx runs over bytes 0-8, and its high byte and then its low
                            // byte fill bytes 9 and 10; the frame written is HT_RIGHT bytes long.
                            sendBuff[9] = ((byte)((CheckSumx(sendBuff, 9) >> 8) & 0xFF)); //错误校验
                            sendBuff[10] = ((byte)(CheckSumx(sendBuff, (short)9) & 0xFF)); //错误校验
                            if (serialPort1.IsOpen)
                            {
                                serialPort1.Write(sendBuff, 0, HT_RIGHT);
                            }
                            Thread.Sleep(150);
                            string s = sRecvDataText();
                            if (s != null)
                            {
                                if (s.Length == HT_LEFT)
                                {
                                    if (s == "0a004f0059" || s == "0A004F0059")
                                    {
                                        schedule++;
                                        break;
                                    }
                                }
                            }
                            if (k >= 6)
                            {
                                lab21 = "发送烧录起始地址和数据长度失败";
                                Threadingtips();
                                schedule = 0;
                                bBreak = true;

                                break;
                            }
                        }
                        break;
                    case 4: //烧录数据
                        lab21 = "发送烧录数据";
                        Threadingtips();
                        bool bLast = false;//是否有小于128字节的数据（最后不满128字节的）
                        int wRetry = 0; //发送重试计数
                        // Byte 1 is 130, for 2 frame-index bytes plus 128 data bytes per full
                        // frame.
                        sendBuff[0] = HT_LEFT;
                        sendBuff[1] = 130; //120+10
                        sendBuff[2] = 68;
                        bool bAllreadySend = false;
                        // remNum is the size of the short tail frame: a dSFLen of 1000 gives 1000
                        // % 128 = 104 bytes, sent after the full frames. A remNum of 0 means there
                        // is no tail.
                        int remNum = Convert.ToInt32(dSFLen % 128);
                        // h is advanced in the body after the acknowledgement, not in the loop
                        // header, so each index is sent once and is either acknowledged or ends
                        // the burn.
                        for (UInt32 h = 0; h < wFrameNum;)
                        {
                            for (int j = 3; j < 134; j++)
                            {
                                sendBuff[j] = 255;
                            }
                            // The frame index goes big-endian into bytes 3-4, followed by 128 file
                            // bytes from offset h*128 in bytes 5-132. bFileBuf must hold at least
                            // wFrameNum*128 bytes, or Array.Copy throws.
                            sendBuff[3] = ((byte)(h / 256));
                            sendBuff[4] = (byte)(h % 256);
                            dwAddrsoft = h * 128;
                            Array.Copy(bFileBuf, dwAddrsoft, sendBuff, 5, 128);
                            // The checksum covers bytes 0-132 and fills bytes 133-134, for 135
                            // bytes on the wire.
                            sendBuff[133] = ((byte)((CheckSumx(sendBuff, 133) >> 8) & 0xFF)); //错误校验
                            sendBuff[134] = ((byte)(CheckSumx(sendBuff, (short)133) & 0xFF)); //错误校验

                            if (serialPort1.IsOpen)
                            {
                                serialPort1.Write(sendBuff, 0, 135);
                            }

                            // A missing or wrong-length reply waits another 150 ms without the
                            // frame being written again. Five such misses in a row abort the burn
                            // and record the failed stage in lab10.
                            while (true)
                            {
                                Thread.Sleep(150);
                                string s = sRecvDataText();
                                if (s != null && s.Length == HT_LEFT)
                                {
                                    if (s == "0a004f0059" || s == "0A004F0059")
                                    {
                                        wRetry = 0;
                                        bAllreadySend = true;
                                        break;
                                    }
                                }
                                else
                                {
                                    wRetry++;
                                    if (wRetry == 5)
                                    {
                                        bBreak = true;
                                        lab21 = "发送烧录数据失败";
                                        Threadingtips();
                                        // schedule + 1 makes the reported stage one-based, so
                                        // stage 4 is reported as 5.
                                        lab10 = (schedule + 1) + "步骤失败";
                                        break;
                                    }
                                }
                            }
                            if (bBreak)
                            {
                                break;
                            }


                            if (bAllreadySend)
                            {
                                {
                                    h++;//当前帧数++
                                    // After the last full frame, a pending tail sets bLast and the
                                    // for loop ends by its own condition; with no tail, stage 5 is
                                    // entered directly.
                                    if (h == wFrameNum && remNum != 0)
                                    {
                                        bLast = true;
                                    }
                                    if (h == wFrameNum && remNum == 0)
                                    {
                                        schedule = 5;
                                        break;
                                    }
                                }
                            }
         
                            // Progress is reported in frames after each frame, for example 3 of 8.
                            dLenCurr = h;
                            dLenTotal = wFrameNum;
                            ThreadingProgressRate();
                        }
                        // The tail frame uses index wFrameNum and keeps length byte 130 from the
                        // full frames.
                        if (bLast)
                        {
                            //最后一次可能小于128帧
                            int remnum = remNum + 5;
                            sendBuff[0] = HT_LEFT;
                            sendBuff[1] = 130; //120+10
                            sendBuff[2] = 68;
                            sendBuff[3] = ((byte)(wFrameNum >> 8));
                            sendBuff[4] = ((byte)(wFrameNum & 255));
                            for (int kk = 5; kk < remnum; kk++)
                            {
                                sendBuff[kk] = 255;//先填满255，再变成数据
                            }
                            // dwAddrsoft still holds the last full frame's offset, (wFrameNum - 1)
                            // * 128, so adding 128 points at the first byte after the full frames.
                            dwAddrsoft += 128;
                            Array.Copy(bFileBuf, dwAddrsoft, sendBuff, 5, remNum);

                            // For a remNum of 104, remnum is 109: data fills bytes 5-108, the
                            // checksum fills bytes 109-110, and remNum + 7 = 111 bytes are
                            // written.
                            sendBuff[remnum] = ((byte)((CheckSumx(sendBuff, (short)remnum) >> 8) & 0xFF)); //错误校验
                            sendBuff[remnum + 1] = ((byte)(CheckSumx(sendBuff, (short)remnum) & 0xFF)); //错误校验
                            if (serialPort1.IsOpen)
                            {
                                serialPort1.Write(sendBuff, 0, remNum + 7);
                            }
                            // The tail follows the same acknowledgement and five-miss rules as the
                            // full frames.
                            while (true)
                            {
                                Thread.Sleep(150);
                                string s = sRecvDataText();
                                if (s != null && s.Length == HT_LEFT)
                                {
                                    if (s == "0a004f0059" || s == "0A004F0059")
                                    {
                                        wRetry = 0;
                                        // A successful tail moves schedule forward, so the outer
                                        // loop goes on to case 5.
                                        bBreak = false;
                                        lab21 = "发送烧录数据成功";
                                        Threadingtips();
                                        lab10 = (schedule + 1) + "步骤成功";
                                        schedule++;
                                        break;
                                    }
                                }
                                else
                                {
                                    wRetry++;
                                    if (wRetry == 5)
                                    {
                                        bBreak = true;
                                        lab21 = "发送烧录数据失败";
                                        Threadingtips();
                                        lab10 = (schedule + 1) + "步骤失败";
                                        break;
                                    }
                                }
                            }

                        }
                        break;
                    case 5: //结束
                        // Progress is forced to the full count before the end command, which
                        // covers the path where the last full frame left the loop without a
                        // progress update.
                        dLenCurr = wFrameNum;
                        dLenTotal = wFrameNum;
                        ThreadingProgressRate();
                        lab21 = "发送结束命令";
                        Threadingtips();
                        for (int k = 0; k <= 6; k++)
                        {
                            // 10+0+69 = 79 fills bytes 3-4.
                            sendBuff[0] = HT_LEFT;
                            sendBuff[1] = 0;
                            sendBuff[2] = 69;
                            sendBuff[3] = 0;
                            sendBuff[4] = 79;
                            if (serialPort1.IsOpen)
                            {
                                serialPort1.Write(sendBuff, 0, 5);
                            }

                            Thread.Sleep(50);
                            string s = sRecvDataText();
                            if (s != null && s.Length == HT_LEFT)
                            {
                                if (s == "0a004f0059" || s == "0A004F0059")
                                {
                                    lab21 = "烧录成功";
                                    Threadingtips();
                                    bBreak = true;
                                    break;
                                }

                            }
                            else
                            {
                                // A twelve-character reply with a trailing 00 byte also counts as
                                // success; success sets bBreak only to leave the outer loop.
                                if (s == "0a004f005900" || s == "0A004F005900")
                                {
                                    lab21 = "烧录成功";
                                    Threadingtips();
                                    bBreak = true;
                                    break;
                                }
                            }
                            if (k >= 6)
                            {
                                lab21 = "发送结束命令失败";
                                Threadingtips();
                                schedule = 0;
                                bBreak = true;
                                break;
                            }
                        }
                        break;

                }
                // bBreak is set on success or failure, and either way it stops any further passes.
                if (bBreak)
                {
                    break;
                }

            }
            // serialPort1 is closed whatever the outcome, including after seven passes that never
            // reached stage 5.
            serialPort1.Close();
        }
    }
}
