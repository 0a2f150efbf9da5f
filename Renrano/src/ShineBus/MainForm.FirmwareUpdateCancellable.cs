/*
 * Drives a device firmware update over serialPort1 from start to finish, all on the calling
 * thread, with blocking sleeps between each send and the polls for its reply. The method program
 * moves a shared schedule counter through eight steps. Each step builds a Modbus-style frame,
 * sends it and gathers reply text through sRecvDataText, then advances schedule, retries, or sets
 * the local large flag that ends the loop. Results reach the rest of the form only through shared
 * fields such as lab21, lab10, sProgressRate, sResultProgressRate, dLenTotal and dLenCurr, each
 * followed by a call such as Threadingtips, ThreadingProgressRate or finishgThreadingFault. The
 * image is read into bfile by readhexfile, and its block size comes from sendDataLength, which the
 * erase step sets. Every run that gets past the file check closes the port at the end, and a
 * changed line speed is written back before that.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using Renrano.Component.Cls;
using Renrano.Core;
using Renrano.Core.Interface;
using Renrano.DuiHelpers;
using Renrano.Shinebus.Helper;
using Renrano.Shinebus.UI.EEPROMAnalysis;
using ShineBus.Common;
using ShineBus.Model;
using ShineBus.UI;
using static ShineBus.SerialPortHelper.CRCHelper;

namespace ShineBus
{


    public partial class MainForm : Form, IApplication
    {
        /// <summary>
        /// Runs the whole firmware update on the calling thread as an eight-step state machine: set
        /// line speed, wait for ready, send file length, send file CRC32, erase external flash,
        /// stream the image, finish, then poll progress. If the line speed was changed, it is
        /// restored afterwards. The field schedule picks the step. Any step can set large, which
        /// stops the sequence early. Cancellation is checked before every send, and the outer catch
        /// restores the speed and closes the port before rethrowing.
        /// </summary>
        private void program(CancellationToken cancellation)
        {
            // Everything runs inside this one try, including the per-step retry loops. Any
            // exception that a step's own per-attempt catch does not take reaches the handler at
            // the end, which restores the speed and closes the port before rethrowing. Exceptions
            // thrown while a frame is being built, before a step's attempt loop starts, always
            // take that route.
            try
            {
                // crc is used only for its strToHexByte conversion. That conversion turns the hex
                // text of a frame into bytes before crcHL computes the two CRC halves. The same
                // instance also converts received reply text back into bytes for the reply CRC
                // checks in steps 2 to 7.
                ShineBus.Common.CRC crc = new ShineBus.Common.CRC();
                // These three fields are reset on every run. An empty sBaudrate later means the
                // speed was never changed, so nothing needs restoring.
                schedule = 0;
                sBaudrate = "";
                // sResultProgressRate is cleared so that a result text from an earlier run cannot
                // be taken as this run's outcome. In this method, only step 7 writes it again.
                sResultProgressRate = "";
                // DevAdd is read once and used for every frame of the run. Wherever it goes into a
                // frame it is parsed with Convert.ToInt32. In the text frames it is then written
                // as two lowercase hex digits, so "1" becomes "01" and "17" becomes "11". A value
                // that is not a decimal number, or is above 255 where a byte is needed, throws
                // when a frame is built and ends the run through the outer catch.
                string DevAdd = CommonHelper.DeviceAdd;
                // When the port is closed, nothing is sent, no message is shown and the port is
                // not touched. Threading() at the end still runs, because this path returns
                // normally.
                if (serialPort1.IsOpen)
                {
                    // Nothing is sent unless a file has been chosen. The label text only decides
                    // which language the message is shown in.
                    if (textBox4.Text == "")
                    {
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
                        // large is the single stop flag for the step loop. Every failure path and
                        // the final success path set it.
                        bool large = false;
                        // The port is checked again here. If it is not open, the step loop, the
                        // pause and the speed restore are all skipped, but the Close after this
                        // block still runs.
                        if (serialPort1.IsOpen)
                        {
                            // Each pass runs whatever step schedule currently names, not step i. A
                            // step that neither advances schedule nor sets large uses up one of
                            // the eight passes. The full sequence needs every step from 0 to 7 to
                            // advance exactly once.
                            for (int i = 0; i <= 7; i++)
                            {
                                // Cancellation is checked once per pass before the chosen step
                                // starts, and again inside each step. A cancel request therefore
                                // takes effect only at one of these checks. A sleep or wait that
                                // is already running, such as the 5 s pause after reopening, runs
                                // to its end first.
                                cancellation.ThrowIfCancellationRequested();
                                // schedule is a field, so the value left by the previous pass
                                // picks the next step. A value outside 0 to 7 matches no case, so
                                // that pass does nothing and the loop moves on. In this method,
                                // schedule never goes above 7.
                                switch (schedule)
                                {
                                    // Step 0 reads register 2, then writes 1 to register 22, and
                                    // moves the local port to 38400 only after both replies are
                                    // accepted. The device's original speed is kept in sBaudrate
                                    // so the tail of the method can put it back.
                                    case 0://设置波特率
                                        {
                                            // lab21 holds the current status text. In this method
                                            // every change to it is followed by a Threadingtips
                                            // call, and each step sets it before its first send.
                                            lab21 = "设置波特率";
                                            Threadingtips();
                                            // j counts attempts for the whole step. Each attempt
                                            // starts again with the first request, even when the
                                            // first reply was accepted and only the second one
                                            // failed.
                                            for (int j = 0; j <= 6; j++)
                                            {
                                                cancellation.ThrowIfCancellationRequested();
                                                // Each attempt is one function-06 request followed
                                                // by a fixed 150 ms wait. The reply is taken from
                                                // whatever has arrived by then, with no assembly of
                                                // partial frames, so a slow device shows up as a
                                                // failed attempt here.
                                                modbusSend(DevAdd, 6, 2, 1);
                                                Thread.Sleep(150);
                                                // The reply is compared as hex text, two characters
                                                // per byte, so the 16-character test below means an
                                                // 8-byte reply.
                                                string recstring = sRecvDataText();

                                                // Only a reply of exactly 16 characters is examined.
                                                // Anything shorter, longer or null goes straight to
                                                // the attempt-count check below.
                                                if (!string.IsNullOrEmpty(recstring) && recstring.Length == 16)
                                                {
                                                    if (string.IsNullOrEmpty(recstring) || recstring.Length != 16)
                                                    {
                                                        continue;
                                                    }
                                                    // Characters 2-3 of the hex reply are the function
                                                    // byte. In Modbus, an exception reply sets the high
                                                    // bit of the requested function, so 0x86, 0x83 and
                                                    // 0x84 mark a rejected 06, 03 or 04 request. Any
                                                    // other function byte counts as acceptance.
                                                    string codecrccode = recstring.Substring(2, 2);
                                                    if (codecrccode != "86" && codecrccode != "83" && codecrccode != "84")
                                                    {
                                                        // The second request goes out only after the first
                                                        // reply was accepted. It uses the same 150 ms wait
                                                        // and the same 16-character and function-byte tests.
                                                        modbusSend(DevAdd, 6, 22, 1);
                                                        Thread.Sleep(150);
                                                        string recdata = sRecvDataText();
                                                        if (recdata != null && recdata.Length == 16)
                                                        {
                                                            string _codecrccode = recdata.Substring(2, 2);
                                                            if (_codecrccode != "86" && _codecrccode != "83" && _codecrccode != "84")
                                                            {
                                                                // The speed is saved before the port is reopened.
                                                                // Once schedule has advanced and the port runs at
                                                                // 38400, every later failure path relies on
                                                                // sBaudrate being set so the original speed can be
                                                                // written back.
                                                                sBaudrate = bot;
                                                                // schedule is advanced before the port work below.
                                                                // If Close, the new settings or Open throws, the
                                                                // outer catch therefore runs with schedule already
                                                                // at 1 and sBaudrate already filled, and calls
                                                                // setBackBaud with that state.
                                                                schedule++;
                                                                // SerialPort settings are reapplied on a closed port
                                                                // and the port is reopened with the stored port
                                                                // name. The fixed 5 s pause means no frame goes out
                                                                // at the new speed until that long after reopening.
                                                                serialPort1.Close();
                                                                serialPort1.Parity = Parity.None;
                                                                serialPort1.BaudRate = 38400;
                                                                serialPort1.DataBits = 8;
                                                                serialPort1.StopBits = StopBits.One;
                                                                // com supplies the port name for the reopen.
                                                                // Whatever port it names carries all later traffic
                                                                // of this run, including the speed restore.
                                                                serialPort1.PortName = com;
                                                                serialPort1.Open();
                                                                Thread.Sleep(5000);
                                                                // This break leaves only the attempt loop. It comes
                                                                // before the j >= 6 check, so a success on the
                                                                // seventh attempt is not counted as a failure.
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }

                                                // Seven attempts in total, j = 0 to 6. When the last
                                                // one fails, the run stops with schedule back at 0.
                                                // sBaudrate stays empty, so no restore is tried.
                                                if (j >= 6)
                                                {
                                                    lab21 = "设置波特率失败";
                                                    Threadingtips();
                                                    // texbox is given sSetData only on this failure
                                                    // path. No other step in this method writes it.
                                                    texbox = sSetData;
                                                    schedule = 0;
                                                    large = true;
                                                    break;
                                                }
                                            }
                                        }
                                        break;
                                    // Step 1 writes to register 0x1F with function 06. A .bin
                                    // image sends value 0x0001 and a .hex image sends value
                                    // 0x0010. A well-formed reply is the 8-byte echo, 16 hex
                                    // characters.
                                    case 1://系统就绪
                                        {
                                            cancellation.ThrowIfCancellationRequested();
                                            lab21 = "等待系统就绪";
                                            Threadingtips();
                                            // The format text has no placeholder, so the trailing
                                            // 0 argument is ignored and str is just the address
                                            // followed by "06001f0010". This text is turned into
                                            // bytes only so that crcHL can compute its CRC.
                                            string str = string.Format(Convert.ToInt32(DevAdd).ToString("x2") + "06001f0010", 0);
                                            byte[] data = crc.strToHexByte(str);
                                            string[] crc1 = crcHL(data);
                                            // Frames are built as hex text: address as two hex
                                            // digits, then function, register and value, then the
                                            // two CRC halves from crcHL appended in the order it
                                            // returns them. For address 1 and the .hex value the
                                            // body is "0106001f0010" before the CRC.
                                            string str1 = string.Format(Convert.ToInt32(DevAdd).ToString("x2") + "06001f0010" + "{0}{1}", crc1[0], crc1[1]);
                                            // The .bin variant differs only in the value field,
                                            // 0001 instead of 0010. Its CRC is therefore computed
                                            // separately, in the same way.
                                            string str11 = string.Format(Convert.ToInt32(DevAdd).ToString("x2") + "06001f0001", 0);
                                            byte[] data1 = crc.strToHexByte(str11);
                                            string[] crc2 = crcHL(data1);
                                            string str2 = string.Format(Convert.ToInt32(DevAdd).ToString("x2") + "06001f0001" + "{0}{1}", crc2[0], crc2[1]);
                                            // Both frames are built before the attempts start. On
                                            // each attempt the extension check below chooses one
                                            // of these two ready strings.
                                            for (int j = 0; j <= 6; j++)
                                            {
                                                cancellation.ThrowIfCancellationRequested();
                                                string recstring;
                                                // dataChec, _recstring and isexit are declared
                                                // inside the attempt loop. Each attempt therefore
                                                // starts with a fresh poll count and an empty
                                                // buffer, and the text gathered by a failed attempt
                                                // is dropped.
                                                int dataChec = 0;
                                                string _recstring = "";
                                                bool isexit = false;
                                                try
                                                {
                                                    // When SendDiff is set, the string already held in
                                                    // CommonHelper.SendUpdateString is sent unchanged
                                                    // and the file extension plays no part. Otherwise
                                                    // that shared string is overwritten here, so later
                                                    // readers of it see this step's frame.
                                                    if (!CommonHelper.SendDiff)
                                                    {
                                                        // The extension comparison is case-sensitive and
                                                        // includes the dot. Any extension other than exactly
                                                        // ".bin" or ".hex" leaves SendUpdateString as it
                                                        // was.
                                                        string str_file = cn.filename.Substring(cn.filename.LastIndexOf("."));
                                                        if (str_file == ".bin")
                                                        {
                                                            if (serialPort1.IsOpen)
                                                            {
                                                                CommonHelper.SendUpdateString = str2;
                                                            }
                                                        }
                                                        else if (str_file == ".hex")
                                                        {
                                                            if (serialPort1.IsOpen)
                                                            {
                                                                CommonHelper.SendUpdateString = str1;
                                                            }
                                                        }
                                                    }
                                                    // Whatever SendUpdateString holds is sent. Only the
                                                    // assignment above is guarded by IsOpen, not this
                                                    // send.
                                                    SerialPortSendChar(CommonHelper.SendUpdateString);

                                                    // Fragments are collected until the trimmed text is
                                                    // exactly 16 characters, or until 200 polls, each
                                                    // with at least a 5 ms sleep, so roughly 1 s or
                                                    // more. Text that grows past 16 characters never
                                                    // matches and is left to the timeout.
                                                    while (true)
                                                    {
                                                        // The read comes before the 5 ms sleep, so the first
                                                        // read happens right after the send.
                                                        recstring = sRecvDataText();
                                                        Thread.Sleep(5);
                                                        dataChec++;
                                                        if (recstring != null)
                                                        {
                                                            _recstring += recstring;
                                                            // No CRC check is made on this reply, unlike the
                                                            // function-0x17 steps. Only the length and the
                                                            // function byte decide the outcome.
                                                            if (_recstring.Trim().Length == 16)
                                                            {
                                                                isexit = true;
                                                                break;
                                                            }
                                                        }
                                                        // The limit is tested after the fragment has been
                                                        // added, so text from the 200th read can still
                                                        // complete the reply.
                                                        if (dataChec == 200)
                                                        {
                                                            break;
                                                        }
                                                    }

                                                    // isexit is true only when exactly 16 trimmed
                                                    // characters arrived. An attempt that timed out
                                                    // skips the function-byte test entirely.
                                                    if (isexit)
                                                    {
                                                        // Characters 2-3 of the gathered text are the
                                                        // function byte of the 8-byte reply.
                                                        string codecrccode = _recstring.Substring(2, 2);
                                                        // 0x97 joins the exception list here. It is the
                                                        // exception form of function 0x17 (23), the function
                                                        // every later step uses.
                                                        if (codecrccode != "86" && codecrccode != "83" && codecrccode != "84" && codecrccode != "97")
                                                        {
                                                            schedule++;
                                                            // lab10 counts steps from 1, and schedule has
                                                            // already been incremented. So leaving step 1
                                                            // reports "3步骤成功".
                                                            lab10 = (schedule + 1) + "步骤成功";
                                                            // Breaking here, before the j >= 6 check, lets a
                                                            // success on the last attempt pass.
                                                            break;
                                                        }
                                                        else if (codecrccode == "86" || codecrccode == "83" || codecrccode == "84" || codecrccode == "97")
                                                        {
                                                            // Setting schedule back to 0 does not undo step 0.
                                                            // sBaudrate still holds the saved speed, so the
                                                            // restore after the loop still runs. From here on
                                                            // schedule only feeds the lab10 text, which becomes
                                                            // "1步骤失败".
                                                            schedule = 0;
                                                            lab21 = "系统未就绪";
                                                            Threadingtips();
                                                            lab10 = (schedule + 1) + "步骤失败";
                                                            large = true;
                                                            break;
                                                        }
                                                    }

                                                    // This is reached on the last attempt when no reply
                                                    // was accepted. That includes a full reply that was
                                                    // neither an acceptance nor an exception. An
                                                    // exception reply breaks out above and never gets
                                                    // here.
                                                    if (j >= 6)
                                                    {
                                                        large = true;
                                                        lab21 = "系统未就绪";
                                                        Threadingtips();
                                                        lab10 = (schedule + 1) + "步骤没收到应答";
                                                        break;
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    // The exception is logged and counts as one attempt.
                                                    // On any attempt before the last, the loop simply
                                                    // sends again.
                                                    DuiHelperLog.WriteErrorLog(ex, LogType.OnShowComm);
                                                    if (j >= 6)
                                                    {
                                                        large = true;
                                                        lab21 = "系统未就绪";
                                                        Threadingtips();
                                                        lab10 = (schedule + 1) + "步骤没收到应答";
                                                    }
                                                }
                                            }
                                        }
                                        break;
                                    // Step 2 sends the image length with function 0x17, sub-code
                                    // 0x02, and a 4-byte payload (the "0004" before the value).
                                    // The reply must be 9 bytes: 18 hex characters with a valid
                                    // CRC over the first 7 bytes.
                                    case 2://发送文件长度
                                        {
                                            cancellation.ThrowIfCancellationRequested();
                                            lab21 = "发送文件长度";
                                            Threadingtips();
                                            // The length sent is the file's size on disk, read at
                                            // this point from the chosen file name.
                                            FileInfo fileInfo = new FileInfo(cn.filename);
                                            // The length is converted to Int32 and written as 8
                                            // hex digits, most significant first. For example, a
                                            // 70,000-byte file gives "00011170". A file of 2 GiB
                                            // or more throws here, and the outer catch handles it.
                                            string str1 = Convert.ToInt32(fileInfo.Length).ToString("x8");
                                            // For address 1 and a 70,000-byte file, str is
                                            // "011702000400011170": address, function 17, sub-code
                                            // 02, payload length 0004, then the 8-digit length.
                                            string str = string.Format(Convert.ToInt32(DevAdd).ToString("x2") + "17020004{0}", str1);
                                            byte[] data = crc.strToHexByte(str);
                                            string[] crc1 = crcHL(data);
                                            // The length is inserted before the CRC through
                                            // placeholder {2}. The CRC was computed over the same
                                            // text without it, at line 218, so both strings must
                                            // keep the same field order.
                                            string str2 = string.Format(Convert.ToInt32(DevAdd).ToString("x2") + "17020004{2}{0}{1}", crc1[0], crc1[1], str1);
                                            // The frame text is built once, and each of the seven
                                            // attempts sends the same text.
                                            for (int j = 0; j <= 6; j++)
                                            {
                                                cancellation.ThrowIfCancellationRequested();
                                                string recstring;
                                                int dataChec = 0;
                                                string _recstring = "";
                                                bool isexit = false;
                                                try
                                                {

                                                    // If the port has closed, nothing is sent, but the
                                                    // reply wait still runs all 200 polls. The attempt
                                                    // therefore times out rather than failing at once.
                                                    if (serialPort1.IsOpen)
                                                    {
                                                        SerialPortSendChar(str2);
                                                    }

                                                    while (true)
                                                    {
                                                        recstring = sRecvDataText();
                                                        Thread.Sleep(5);
                                                        dataChec++;
                                                        if (recstring != null)
                                                        {
                                                            _recstring += recstring;
                                                            // This is the pattern used for every function-0x17
                                                            // reply. Wait for exactly 18 hex characters (9
                                                            // bytes), recompute the CRC over the first 14
                                                            // characters (7 bytes), and compare it with
                                                            // characters 14-17 ignoring case. A bad CRC keeps
                                                            // polling until the 200-poll limit.
                                                            if (_recstring.Trim().Length == 18)
                                                            {
                                                                // strToHexByte turns the first 14 characters into
                                                                // the 7 bytes that the reply's CRC covers. crcHL
                                                                // returns the two CRC halves as hex text, and they
                                                                // are joined for the comparison.
                                                                string[] _crc = crcHL(crc.strToHexByte(_recstring.Substring(0, 14)));
                                                                string _readCRC = _recstring.Substring(14, 4);
                                                                if (_readCRC.Trim().ToUpper() == (_crc[0] + _crc[1]).Trim().ToUpper())
                                                                {
                                                                    isexit = true;
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                        if (dataChec == 200)
                                                        {
                                                            break;
                                                        }
                                                    }

                                                    if (isexit)
                                                    {
                                                        string codecrccode = _recstring.Substring(2, 2);
                                                        if (codecrccode != "86" && codecrccode != "83" && codecrccode != "84" && codecrccode != "97")
                                                        {
                                                            // Beyond not being an exception, the reply must echo
                                                            // function 0x17 and the sub-code sent (0x02 here). A
                                                            // reply that passes CRC with another sub-code is
                                                            // neither success nor failure, and the attempt is
                                                            // repeated.
                                                            if (_recstring.Substring(2, 2) == "17" && _recstring.Substring(4, 2) == "02")
                                                            {
                                                                schedule++;
                                                                lab10 = (schedule + 1) + "步骤成功";
                                                                break;
                                                            }
                                                        }
                                                        else if (codecrccode == "86" || codecrccode == "83" || codecrccode == "84" || codecrccode == "97")
                                                        {
                                                            // As in step 1, this reset leaves sBaudrate alone,
                                                            // so the speed restore still runs, and lab10 becomes
                                                            // "1步骤失败".
                                                            schedule = 0;
                                                            lab21 = "发送文件长度失败";
                                                            Threadingtips();
                                                            lab10 = (schedule + 1) + "步骤失败";
                                                            large = true;
                                                            break;

                                                        }
                                                    }
                                                    // Seven attempts without an accepted reply set
                                                    // large. schedule is left unchanged, so the restore
                                                    // at the end still runs because step 0 set
                                                    // sBaudrate.
                                                    if (j >= 6)
                                                    {
                                                        // No break is needed here, because j = 6 is the last
                                                        // attempt and the loop ends by itself.
                                                        large = true;
                                                        lab21 = "发送文件长度失败";
                                                        Threadingtips();
                                                        lab10 = (schedule + 1) + "步骤没收到应答";
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    // This path is reached only when sending, polling or
                                                    // parsing throws, for example on a port closed while
                                                    // reading. It still counts as one of the seven
                                                    // attempts.
                                                    DuiHelperLog.WriteErrorLog(ex, LogType.OnShowComm);
                                                    if (j >= 6)
                                                    {
                                                        large = true;
                                                        lab21 = "发送文件长度失败";
                                                        Threadingtips();
                                                        lab10 = (schedule + 1) + "步骤没收到应答";
                                                    }
                                                }
                                            }
                                        }
                                        break;

                                    // Step 3 sends the file's CRC32 with function 0x17, sub-code
                                    // 0x03, 4-byte payload. The frame is built as raw bytes
                                    // instead of hex text: 9 bytes of body followed by 2 CRC
                                    // bytes, 11 in all.
                                    case 3://Flash 写入CRC 校验
                                        {
                                            cancellation.ThrowIfCancellationRequested();
                                            lab21 = "发送文件CRC校验";
                                            Threadingtips();
                                            // The CRC32 text is padded to 8 hex digits and then
                                            // taken two digits per byte, first digits first. For
                                            // example, "1A2B3C4D" goes out as 1A 2B 3C 4D. A
                                            // result with no leading zeros dropped is unaffected
                                            // by the padding.
                                            string str1 = CRC32.GetFileCRC32(cn.filename).PadLeft(8, '0');
                                            // strs is the full 11-byte frame, and str2 is the
                                            // 9-byte body handed to crcHL.
                                            byte[] strs = new byte[11];
                                            byte[] str2 = new byte[9];
                                            // Convert.ToByte throws for an address above 255. That
                                            // happens before any attempt, so the outer catch ends
                                            // the run.
                                            strs[0] = Convert.ToByte(Convert.ToInt32(DevAdd));
                                            // 23 is 0x17, the function used by every later step.
                                            // The next byte is sub-code 3, and bytes 3 and 4 give
                                            // the payload length 0x0004.
                                            strs[1] = 23;
                                            strs[2] = 3;
                                            strs[3] = 0;
                                            strs[4] = 4;
                                            strs[5] = Convert.ToByte(Convert.ToInt32(str1.Substring(0, 2), 16));
                                            strs[6] = Convert.ToByte(Convert.ToInt32(str1.Substring(2, 2), 16));
                                            strs[7] = Convert.ToByte(Convert.ToInt32(str1.Substring(4, 2), 16));
                                            strs[8] = Convert.ToByte(Convert.ToInt32(str1.Substring(6, 2), 16));
                                            // The CRC covers only the first 9 bytes, copied into a
                                            // separate array, so the two CRC slots at indices 9
                                            // and 10 are never part of their own checksum.
                                            Array.Copy(strs, 0, str2, 0, 9);
                                            string[] crc1 = crcHL(str2);
                                            // crcHL's two halves are parsed as hex and stored in
                                            // the order it returns them, the same order in which
                                            // the text frames append them.
                                            strs[9] = Convert.ToByte(Convert.ToInt32(crc1[0], 16));
                                            strs[10] = Convert.ToByte(Convert.ToInt32(crc1[1], 16));
                                            // The frame bytes are built once, so each of the seven
                                            // attempts writes the same 11 bytes.
                                            for (int j = 0; j <= 6; j++)
                                            {
                                                cancellation.ThrowIfCancellationRequested();
                                                string recstring;
                                                int dataChec = 0;
                                                string _recstring = "";
                                                bool isexit = false;
                                                try
                                                {
                                                    // This is written straight to the port without the
                                                    // IsOpen check the text-based sends use. A closed
                                                    // port throws; the per-attempt catch fails the
                                                    // step on the last attempt.
                                                    serialPort1.Write(strs, 0, strs.Length);
                                                    // The log records the outgoing bytes in
                                                    // BitConverter's dash-separated form, such as
                                                    // "01-17-03-…". The true flag marks the entry as
                                                    // sent.
                                                    if (UC_RecordCommunicationLog.IsRecordFile) UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(BitConverter.ToString(strs), true);

                                                    while (true)
                                                    {
                                                        recstring = sRecvDataText();
                                                        Thread.Sleep(5);
                                                        dataChec++;
                                                        if (recstring != null)
                                                        {
                                                            _recstring += recstring;
                                                            // This frame went out as raw bytes, but the reply is
                                                            // read the same way as in step 2, as hex text with
                                                            // its CRC checked over the first 7 bytes.
                                                            if (_recstring.Trim().Length == 18)
                                                            {
                                                                string[] _crc = crcHL(crc.strToHexByte(_recstring.Substring(0, 14)));
                                                                string _readCRC = _recstring.Substring(14, 4);
                                                                if (_readCRC.Trim().ToUpper() == (_crc[0] + _crc[1]).Trim().ToUpper())
                                                                {
                                                                    isexit = true;
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                        if (dataChec == 200)
                                                        {
                                                            break;
                                                        }
                                                    }

                                                    if (isexit)
                                                    {
                                                        string codecrccode = _recstring.Substring(2, 2);
                                                        if (codecrccode != "86" && codecrccode != "83" && codecrccode != "84" && codecrccode != "97")
                                                        {
                                                            // The sub-code must echo 0x03. A CRC-valid reply
                                                            // with any other sub-code neither succeeds nor
                                                            // fails, and the attempt is repeated.
                                                            if (_recstring.Substring(2, 2) == "17" && _recstring.Substring(4, 2) == "03")
                                                            {
                                                                schedule++;
                                                                lab10 = (schedule + 1) + "步骤成功";
                                                                break;
                                                            }
                                                        }
                                                        else if (codecrccode == "86" || codecrccode == "83" || codecrccode == "84" || codecrccode == "97")
                                                        {
                                                            schedule = 0;
                                                            lab21 = "发送CRC校验失败";
                                                            Threadingtips();
                                                            lab10 = (schedule + 1) + "步骤失败";
                                                            large = true;
                                                            break;
                                                        }
                                                    }

                                                    if (j >= 6)
                                                    {
                                                        large = true;
                                                        lab21 = "发送CRC校验失败";
                                                        Threadingtips();
                                                        lab10 = (schedule + 1) + "步骤没收到应答";
                                                    }
                                                }
                                                catch (Exception)
                                                {
                                                    // This catch does not log. If Write throws on every
                                                    // attempt, the step ends here on the seventh attempt
                                                    // with the same failure text as a missing reply.
                                                    if (j >= 6)
                                                    {
                                                        large = true;
                                                        lab21 = "发送CRC校验失败";
                                                        Threadingtips();
                                                        lab10 = (schedule + 1) + "步骤没收到应答";
                                                    }
                                                }
                                            }
                                        }
                                        break;
                                    // Step 4 asks the device to erase external flash: function
                                    // 0x17, sub-code 0x04, payload 0x0000. The Mac and Serial
                                    // branches differ only in logging the caught exception. Each
                                    // polls 250 times with at least 10 ms sleeps, so roughly 2.5 s
                                    // or more, allowing for a slower erase reply.
                                    case 4:// Flash 擦除
                                        {
                                            cancellation.ThrowIfCancellationRequested();
                                            lab21 = "擦除外部Flash";
                                            Threadingtips();
                                            // "170400020000" is function 17, sub-code 04, payload
                                            // length 0002 and a zero payload. As in step 1, the
                                            // trailing format argument is not used.
                                            string str = string.Format(Convert.ToInt32(DevAdd).ToString("x2") + "170400020000", 0);
                                            byte[] data = crc.strToHexByte(str);
                                            string[] crc1 = crcHL(data);
                                            string str1 = string.Format(Convert.ToInt32(DevAdd).ToString("x2") + "170400020000{0}{1}", crc1[0], crc1[1]);
                                            // Only these three record types are handled. For any
                                            // other value nothing is sent, schedule stays at 4 and
                                            // large stays false. Each remaining pass of the step
                                            // loop then comes back here until the eight passes run
                                            // out, and the run falls through to the speed restore
                                            // without an error.
                                            switch (CommonHelper.sendRecordType)
                                            {
                                                case SendRecordType.SendRecord: // what RecordFileCustom sets for an update
                                                case SendRecordType.Mac:
                                                    // Every attempt sends the erase request again, so
                                                    // slow replies mean the device receives more than
                                                    // one erase request.
                                                    for (int j = 0; j <= 6; j++)
                                                    {
                                                        cancellation.ThrowIfCancellationRequested();
                                                        string recstring;
                                                        int dataChec = 0;
                                                        string _recstring = "";
                                                        bool isexit = false;
                                                        try
                                                        {
                                                            if (serialPort1.IsOpen)
                                                            {
                                                                SerialPortSendChar(str1);
                                                            }

                                                            while (true)
                                                            {
                                                                recstring = sRecvDataText();
                                                                Thread.Sleep(10);
                                                                dataChec++;
                                                                if (recstring != null)
                                                                {
                                                                    _recstring += recstring;
                                                                    if (_recstring.Trim().Length == 18)
                                                                    {
                                                                        string[] _crc = crcHL(crc.strToHexByte(_recstring.Substring(0, 14)));
                                                                        string _readCRC = _recstring.Substring(14, 4);
                                                                        if (_readCRC.Trim().ToUpper() == (_crc[0] + _crc[1]).Trim().ToUpper())
                                                                        {
                                                                            isexit = true;
                                                                            // eraserData starts at 1, but the callback on the
                                                                            // next line always overwrites it.
                                                                            int eraserData = 1;
                                                                            // The block size for step 5 is chosen here, and only
                                                                            // after an erase reply passes its CRC. A result of 1
                                                                            // selects 1024-byte blocks and 0 selects 256. Any
                                                                            // other value leaves sendDataLength unchanged.
                                                                            eraserData = ShinebusHelperMainUI.ActionEraserData.Invoke();
                                                                            // Step 5 treats any value other than 256 as 1024. So
                                                                            // a sendDataLength that was never set to 256 streams
                                                                            // 1024-byte frames.
                                                                            if (eraserData == 1) sendDataLength = 1024; else if (eraserData == 0) sendDataLength = 256;
                                                                            // This short pause runs after the callback and
                                                                            // before the poll loop is left.
                                                                            Thread.Sleep(5);
                                                                            break;
                                                                        }
                                                                    }
                                                                }
                                                                if (dataChec == 250)
                                                                {
                                                                    break;
                                                                }
                                                            }

                                                            if (isexit)
                                                            {
                                                                // The function byte is tested only after a CRC-valid
                                                                // 18-character reply. Otherwise the attempt goes
                                                                // straight to the j >= 6 check.
                                                                string codecrccode = _recstring.Substring(2, 2);
                                                                if (codecrccode != "86" && codecrccode != "83" && codecrccode != "84" && codecrccode != "97")
                                                                {
                                                                    // The block size may already have been changed
                                                                    // before this sub-code check. An erase that is then
                                                                    // rejected still leaves the new size in
                                                                    // sendDataLength.
                                                                    if (_recstring.Substring(2, 2) == "17" && _recstring.Substring(4, 2) == "04")
                                                                    {
                                                                        schedule++;
                                                                        lab10 = (schedule + 1) + "步骤成功";
                                                                        break;
                                                                    }
                                                                }
                                                                else if (codecrccode == "86" || codecrccode == "83" || codecrccode == "84" || codecrccode == "97")
                                                                {
                                                                    schedule = 0;
                                                                    lab21 = "擦除外部Flash失败";
                                                                    Threadingtips();
                                                                    lab10 = (schedule + 1) + "步骤失败";
                                                                    large = true;
                                                                    break;
                                                                }
                                                            }

                                                            // This is the only failure exit when nothing throws.
                                                            // An exception goes to the catch below, which sets
                                                            // nothing. So if the last attempt throws, large
                                                            // stays false, schedule stays at 4, and the next
                                                            // pass of the step loop starts the erase again.
                                                            if (j >= 6)
                                                            {
                                                                large = true;
                                                                lab21 = "擦除外部Flash失败";
                                                                Threadingtips();
                                                                lab10 = (schedule + 1) + "步骤没收到应答";
                                                            }
                                                        }
                                                        catch (Exception)
                                                        {

                                                        }
                                                    }
                                                    // This break leaves the inner switch on the record
                                                    // type. The break after the block then ends case 4.
                                                    break;
                                                case SendRecordType.Serial:
                                                    for (int j = 0; j <= 6; j++)
                                                    {
                                                        cancellation.ThrowIfCancellationRequested();
                                                        string recstring;
                                                        int dataChec = 0;
                                                        string _recstring = "";
                                                        bool isexit = false;
                                                        try
                                                        {
                                                            if (serialPort1.IsOpen)
                                                            {
                                                                SerialPortSendChar(str1);
                                                            }

                                                            while (true)
                                                            {
                                                                recstring = sRecvDataText();
                                                                Thread.Sleep(10);
                                                                dataChec++;
                                                                if (recstring != null)
                                                                {
                                                                    _recstring += recstring;
                                                                    if (_recstring.Trim().Length == 18)
                                                                    {
                                                                        string[] _crc = crcHL(crc.strToHexByte(_recstring.Substring(0, 14)));
                                                                        string _readCRC = _recstring.Substring(14, 4);
                                                                        if (_readCRC.Trim().ToUpper() == (_crc[0] + _crc[1]).Trim().ToUpper())
                                                                        {
                                                                            isexit = true;
                                                                            int eraserData = 1;
                                                                            eraserData = ShinebusHelperMainUI.ActionEraserData.Invoke();
                                                                            if (eraserData == 1) sendDataLength = 1024; else if (eraserData == 0) sendDataLength = 256;
                                                                            Thread.Sleep(5);
                                                                            break;
                                                                        }
                                                                    }
                                                                }
                                                                if (dataChec == 250)
                                                                {
                                                                    break;
                                                                }
                                                            }

                                                            if (isexit)
                                                            {
                                                                string codecrccode = _recstring.Substring(2, 2);
                                                                if (codecrccode != "86" && codecrccode != "83" && codecrccode != "84" && codecrccode != "97")
                                                                {
                                                                    if (_recstring.Substring(2, 2) == "17" && _recstring.Substring(4, 2) == "04")
                                                                    {
                                                                        schedule++;
                                                                        lab10 = (schedule + 1) + "步骤成功";
                                                                        break;
                                                                    }
                                                                }
                                                                else if (codecrccode == "86" || codecrccode == "83" || codecrccode == "84" || codecrccode == "97")
                                                                {
                                                                    schedule = 0;
                                                                    lab21 = "擦除外部Flash失败";
                                                                    Threadingtips();
                                                                    lab10 = (schedule + 1) + "步骤失败";
                                                                    large = true;
                                                                    break;
                                                                }
                                                            }

                                                            if (j >= 6)
                                                            {
                                                                large = true;
                                                                lab21 = "擦除外部Flash失败";
                                                                Threadingtips();
                                                                lab10 = (schedule + 1) + "步骤没收到应答";
                                                            }
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            // The exception is logged, but as in the other
                                                            // branch, the last attempt sets nothing here, so
                                                            // step 4 runs again on the next pass.
                                                            DuiHelperLog.WriteErrorLog(ex, LogType.OnShowComm);
                                                        }
                                                    }
                                                    break;
                                            }
                                        }
                                        break;
                                    // Step 5 streams the image. Each full frame is: address, 0x17,
                                    // sub-code 0x05, a 2-byte length, a 2-byte block index, the
                                    // data, and a 2-byte CRC. That makes 265 bytes for 256-byte
                                    // blocks and 1033 for 1024-byte blocks.
                                    case 5://flash 更新
                                        {
                                            cancellation.ThrowIfCancellationRequested();
                                            lab21 = "正在更新外部Flash";
                                            Threadingtips();
                                            // i1:i2 is the block index, high byte then low byte.
                                            // i2 wraps at 256 and carries into i1, so block 300 is
                                            // sent as 01 2C. dataCheckMin counts consecutive
                                            // blocks without an acknowledgement, and it is reset
                                            // after every accepted block.
                                            int i1 = 0, i2 = 0, dataCheckMin = 0;
                                            bool isWarehouseEntry = false;
                                            byte[] strs = null;
                                            // sendDataLength is read here and again below. Both
                                            // reads treat any value other than 256 as the
                                            // 1024-byte layout, so they agree as long as nothing
                                            // changes it between them.
                                            if (sendDataLength == 256)
                                            {
                                                strs = new byte[265];
                                            }
                                            else
                                            {
                                                strs = new byte[1033];
                                            }
                                            // Bytes 0 to 4 are written once and stay the same for
                                            // every full block. Only the index, data and CRC bytes
                                            // are rewritten for each block.
                                            strs[0] = Convert.ToByte(Convert.ToInt32(DevAdd));
                                            strs[1] = 23;
                                            strs[2] = 5;
                                            // The length field 0x0102 = 258 is the 256 data bytes
                                            // plus the 2 index bytes. The 1024-byte branch
                                            // rewrites it to 0x0402 = 1026.
                                            strs[3] = 1;
                                            strs[4] = 2;
                                            // readhexfile fills bfile with the image. If it
                                            // returns false, the step does nothing and does not
                                            // set large, so the remaining passes of the step loop
                                            // come back to step 5.
                                            if (readhexfile(cn.filename))
                                            {
                                                if (sendDataLength == 256)
                                                {
                                                    // For example, a 70,000-byte image gives 273 full
                                                    // 256-byte blocks and a 112-byte remainder. An image
                                                    // smaller than one block gives count 0 and skips the
                                                    // loop entirely.
                                                    int count = Convert.ToInt32(bfile.Length / 256);
                                                    int remainder = Convert.ToInt32(bfile.Length % 256);
                                                    // resOne holds the 263 bytes the CRC covers and is
                                                    // refilled from strs for every block.
                                                    byte[] resOne = new byte[263];
                                                    // dataChec is declared once for the step, but it is
                                                    // reset before each block's wait.
                                                    int dataChec = 0;
                                                    // k advances only when an acknowledgement is
                                                    // accepted, so a block without one is sent again
                                                    // with the same index and data.
                                                    for (int k = 0; k < count;)
                                                    {
                                                        cancellation.ThrowIfCancellationRequested();
                                                        string recstring;
                                                        string _recstring = "";
                                                        bool isexit = false;
                                                        // The index bytes go in before the data copy and the
                                                        // CRC, so the CRC always covers the index being
                                                        // sent.
                                                        strs[5] = Convert.ToByte(i1);
                                                        strs[6] = Convert.ToByte(i2);
                                                        // Block k is bfile bytes k*256 to k*256+255. For a
                                                        // 70,000-byte image the last full block, k = 272,
                                                        // covers bytes 69,632 to 69,887, which leaves bytes
                                                        // 69,888 to 69,999 for the remainder frame.
                                                        Array.Copy(bfile, k * 256, strs, 7, 256);
                                                        // The CRC is computed over the first 263 bytes,
                                                        // which is everything except the two CRC slots. The
                                                        // buffer is reused for every block, so the index,
                                                        // data and CRC bytes are all overwritten each time.
                                                        Array.Copy(strs, 0, resOne, 0, 263);
                                                        string[] blockCrc = crcHL(resOne);
                                                        strs[263] = Convert.ToByte(Convert.ToInt32(blockCrc[0], 16));
                                                        strs[264] = Convert.ToByte(Convert.ToInt32(blockCrc[1], 16));
                                                        // If the port is closed, the block is not sent, but
                                                        // the wait below still runs and the block counts as
                                                        // unacknowledged. Five such passes in a row end the
                                                        // update.
                                                        if (serialPort1.IsOpen)
                                                        {
                                                            serialPort1.Write(strs, 0, strs.Length);
                                                            if (UC_RecordCommunicationLog.IsRecordFile)
                                                            {
                                                                string sendstring = BitConverter.ToString(strs);
                                                                UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(sendstring, true);
                                                                // The tuple's second item is "S" and its fifth is
                                                                // the dash-separated frame text.
                                                                // HelpAction.OnAfterAddData receives it only while
                                                                // file recording is on and a handler is attached.
                                                                Tuple<string, string, string, string, string, string, object> tuple = new Tuple<string, string, string, string, string, string, object>("ModuleTypeName", "S", "", "", sendstring, "", null);
                                                                HelpAction.OnAfterAddData?.Invoke(tuple);
                                                            }
                                                        }
                                                        // Progress is reported per full block sent.
                                                        // dLenTotal counts full blocks only, so the
                                                        // remainder frame adds no progress step.
                                                        dLenTotal = count;
                                                        // dLenCurr is set before the acknowledgement
                                                        // arrives, so a block that is sent again reports the
                                                        // same k + 1 again. Progress therefore counts blocks
                                                        // sent, not blocks accepted.
                                                        dLenCurr = k + 1;
                                                        // When the image is an exact multiple of the block
                                                        // size, schedule is set to 6 while blocks are still
                                                        // being sent. If the loop then stops through large,
                                                        // schedule is already 6.
                                                        if (remainder == 0)
                                                        {
                                                            schedule = 6;
                                                        }
                                                        // ThreadingProgressRate is called after both
                                                        // progress fields are set, once for every send,
                                                        // resends included.
                                                        ThreadingProgressRate();
                                                        dataChec = 0;
                                                        while (true)
                                                        {
                                                            // The acknowledgement is 9 bytes, 18 hex characters.
                                                            // It must carry function 0x17, sub-code 0x05, a
                                                            // valid CRC, and, in bytes 5-6 (characters 10-13),
                                                            // the same block index just sent. A stale
                                                            // acknowledgement for an earlier block is therefore
                                                            // not counted.
                                                            Thread.Sleep(10);
                                                            // Here the sleep comes before the read, the reverse
                                                            // of steps 1 to 4, so the first read happens 10 ms
                                                            // or more after the block was written.
                                                            recstring = sRecvDataText();
                                                            dataChec++;
                                                            if (recstring != null)
                                                            {
                                                                _recstring += recstring;
                                                                if (_recstring.Trim().Length == 18)
                                                                {
                                                                    if (_recstring.Substring(2, 2) == "17" && _recstring.Substring(4, 2) == "05")
                                                                    {
                                                                        string[] _crc = crcHL(crc.strToHexByte(_recstring.Substring(0, 14)));
                                                                        string _readCRC = _recstring.Substring(14, 4);
                                                                        if (_readCRC.Trim().ToUpper() == (_crc[0] + _crc[1]).Trim().ToUpper())
                                                                        {
                                                                            // Characters 10-13 are parsed as hex and compared
                                                                            // with i1 and i2 as numbers, so letter case does not
                                                                            // matter. For block 300 the reply must carry 01 and
                                                                            // 2C there.
                                                                            if (Convert.ToInt32(_recstring.Substring(10, 2), 16) == i1 && Convert.ToInt32(_recstring.Substring(12, 2), 16) == i2)
                                                                            {
                                                                                isexit = true;
                                                                                Thread.Sleep(5);
                                                                                break;
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                                else if (_recstring.Trim().Length > 18)
                                                                {
                                                                    // Once more than 18 characters have gathered, the
                                                                    // text can no longer match. The wait then ends after
                                                                    // a 2 s pause, and the block counts as
                                                                    // unacknowledged.
                                                                    Thread.Sleep(2000);
                                                                    break;
                                                                }
                                                            }
                                                            // At most about 200 polls of 10 ms or more, so
                                                            // roughly 2 s or more, per block before it counts as
                                                            // unacknowledged.
                                                            if (dataChec > 200)
                                                            {
                                                                break;
                                                            }
                                                        }

                                                        if (isexit)
                                                        {
                                                            // k, i2 and the carry into i1 advance together, so
                                                            // the index in each frame equals k. Above 65,535
                                                            // blocks, i1 reaches 256 and Convert.ToByte throws,
                                                            // which ends the run through the outer catch.
                                                            k++;
                                                            i2++;
                                                            dataCheckMin = 0;
                                                            if (i2 == 256)
                                                            {
                                                                i1++;
                                                                i2 = 0;
                                                            }
                                                            // After the last full block, isWarehouseEntry marks
                                                            // that a remainder frame is still due. With no
                                                            // remainder, the step ends here and step 6 runs
                                                            // next.
                                                            if (k == count && remainder != 0)
                                                            {
                                                                isWarehouseEntry = true;
                                                            }
                                                            if (k == count && remainder == 0)
                                                            {
                                                                // schedule may already be 6 from the per-block
                                                                // assignment above. This sets it again and leaves
                                                                // the block loop.
                                                                schedule = 6;
                                                                break;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // A block that missed keeps its k, i1 and i2, so the
                                                            // next pass sends exactly the same frame bytes.
                                                            dataCheckMin++;
                                                            // Five unacknowledged sends of the same block in a
                                                            // row end the update. The count resets after any
                                                            // accepted block, so scattered losses are tolerated.
                                                            if (dataCheckMin == 5)
                                                            {
                                                                // large stops the step loop before any later step
                                                                // runs. schedule is 5 here, or 6 when the image has
                                                                // no remainder, so lab10 reads "6步骤失败" or "7步骤失败".
                                                                large = true;
                                                                lab21 = "更新外部Flash失败";
                                                                Threadingtips();
                                                                lab10 = (schedule + 1) + "步骤失败";
                                                                break;
                                                            }
                                                        }
                                                    }
                                                    // dataCheckth counts polls for the remainder-frame
                                                    // waits and is reset before each wait.
                                                    int dataCheckth = 0;
                                                    // The remainder frame is sent after all full blocks
                                                    // are acknowledged, or on its own when the image is
                                                    // shorter than one block. If the full-block loop
                                                    // stopped on failure, isWarehouseEntry stays false
                                                    // and nothing more is sent.
                                                    if (isWarehouseEntry || (count == 0 && remainder > 0))
                                                    {
                                                        // remainder is never 0 on either path into this
                                                        // block, so this test always passes once the outer
                                                        // test has passed.
                                                        if (remainder != 0)
                                                        {
                                                            // The remainder frame is the same layout sized to
                                                            // the data: remainder + 9 bytes, with the CRC over
                                                            // the first remainder + 7. Its index continues from
                                                            // the last full block, so with 273 blocks it carries
                                                            // 01 11.
                                                            byte[] RestTwo = new byte[remainder + 9];
                                                            // RestBlock is the CRC input, the frame without its
                                                            // last two bytes.
                                                            byte[] RestBlock = new byte[remainder + 7];
                                                            RestTwo[0] = Convert.ToByte(Convert.ToInt32(DevAdd));
                                                            RestTwo[1] = 23;
                                                            RestTwo[2] = 5;
                                                            // Length is remainder + 2 split into high and low
                                                            // bytes. With 256-byte blocks the remainder is at
                                                            // most 255, so the value stays below 0x0200. For
                                                            // example, a 112-byte remainder gives 00 72.
                                                            if ((remainder + 2) < 256)
                                                            {
                                                                RestTwo[3] = 0;
                                                                RestTwo[4] = Convert.ToByte(remainder + 2);
                                                            }
                                                            else
                                                            {
                                                                // This branch is reached only for a remainder of 254
                                                                // or 255. The length is then 256 or 257, sent as 01
                                                                // 00 or 01 01.
                                                                RestTwo[3] = 1;
                                                                RestTwo[4] = Convert.ToByte(remainder + 2 - 256);
                                                            }
                                                            // i1 and i2 already point one past the last full
                                                            // block, because they advanced with each
                                                            // acknowledgement. Only for a short image, with no
                                                            // full blocks, are they still 00 00.
                                                            RestTwo[5] = Convert.ToByte(i1);
                                                            RestTwo[6] = Convert.ToByte(i2);
                                                            // The tail starts at count*256. With 273 blocks,
                                                            // that is byte 69,888.
                                                            Array.Copy(bfile, count * 256, RestTwo, 7, remainder);
                                                            Array.Copy(RestTwo, 0, RestBlock, 0, RestBlock.Length);
                                                            string[] crcRTwo = crcHL(RestBlock);
                                                            RestTwo[RestTwo.Length - 2] = Convert.ToByte(Convert.ToInt32(crcRTwo[0], 16));
                                                            RestTwo[RestTwo.Length - 1] = Convert.ToByte(Convert.ToInt32(crcRTwo[1], 16));
                                                            if (serialPort1.IsOpen)
                                                            {
                                                                // As with full blocks, a closed port skips the
                                                                // write, and the acknowledgement wait then times
                                                                // out.
                                                                serialPort1.Write(RestTwo, 0, RestTwo.Length);
                                                                if (UC_RecordCommunicationLog.IsRecordFile) UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(BitConverter.ToString(RestTwo), true);
                                                            }
                                                            // The remainder frame is sent once, then up to four
                                                            // acknowledgement waits of about 2.5 s or more each.
                                                            // After each miss, an identical copy is built and
                                                            // sent. The acknowledgement is not checked for the
                                                            // block index, unlike full blocks.
                                                            for (int k = 0; k <= 3; k++)
                                                            {
                                                                dataCheckth = 0;
                                                                string recstring;
                                                                string _recstring = "";
                                                                bool isexit = false;
                                                                // Here the read comes before the sleep, as in steps
                                                                // 1 to 4.
                                                                while (true)
                                                                {
                                                                    recstring = sRecvDataText();
                                                                    Thread.Sleep(10);
                                                                    dataCheckth++;
                                                                    if (recstring != null)
                                                                    {
                                                                        _recstring += recstring;
                                                                        if (_recstring.Trim().Length == 18)
                                                                        {
                                                                            if (_recstring.Substring(2, 2) == "17" && _recstring.Substring(4, 2) == "05")
                                                                            {
                                                                                string[] _crc = crcHL(crc.strToHexByte(_recstring.Substring(0, 14)));
                                                                                string _readCRC = _recstring.Substring(14, 4);
                                                                                if (_readCRC.Trim().ToUpper() == (_crc[0] + _crc[1]).Trim().ToUpper())
                                                                                {
                                                                                    isexit = true;
                                                                                    Thread.Sleep(5);
                                                                                    break;
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                    // Each wait is up to 250 polls of 10 ms or more.
                                                                    if (dataCheckth == 250)
                                                                    {
                                                                        break;
                                                                    }
                                                                }
                                                                if (!isexit)
                                                                {
                                                                    // The copy is built exactly as RestTwo was, from the
                                                                    // same bfile bytes, length and index. Each resend is
                                                                    // therefore byte-for-byte the first remainder frame.
                                                                    byte[] RestTwoth = new byte[remainder + 9];
                                                                    byte[] RestBlockth = new byte[remainder + 7];
                                                                    RestTwoth[0] = Convert.ToByte(Convert.ToInt32(DevAdd));
                                                                    RestTwoth[1] = 23;
                                                                    RestTwoth[2] = 5;
                                                                    if ((remainder + 2) < 256)
                                                                    {
                                                                        RestTwoth[3] = 0;
                                                                        RestTwoth[4] = Convert.ToByte(remainder + 2);
                                                                    }
                                                                    else
                                                                    {
                                                                        RestTwoth[3] = 1;
                                                                        RestTwoth[4] = Convert.ToByte(remainder + 2 - 256);
                                                                    }
                                                                    RestTwoth[5] = Convert.ToByte(i1);
                                                                    RestTwoth[6] = Convert.ToByte(i2);
                                                                    Array.Copy(bfile, count * 256, RestTwoth, 7, remainder);
                                                                    Array.Copy(RestTwoth, 0, RestBlockth, 0, RestBlockth.Length);
                                                                    string[] crcRTwoth = crcHL(RestBlockth);
                                                                    RestTwoth[RestTwoth.Length - 2] = Convert.ToByte(Convert.ToInt32(crcRTwoth[0], 16));
                                                                    RestTwoth[RestTwoth.Length - 1] = Convert.ToByte(Convert.ToInt32(crcRTwoth[1], 16));
                                                                    if (serialPort1.IsOpen)
                                                                    {
                                                                        serialPort1.Write(RestTwoth, 0, RestTwoth.Length);
                                                                        if (UC_RecordCommunicationLog.IsRecordFile) UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(BitConverter.ToString(RestTwoth), true);
                                                                    }
                                                                    // Four waits without an acknowledgement end the
                                                                    // update. The copy sent just before this check is
                                                                    // not waited on.
                                                                    if (k == 3)
                                                                    {
                                                                        large = true;
                                                                        lab21 = "更新外部Flash失败";
                                                                        Threadingtips();
                                                                        lab10 = (schedule + 1) + "步骤失败";
                                                                        break;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    // schedule is set directly to 6 instead of
                                                                    // incremented. Only this path and the no-remainder
                                                                    // path move the update on to the finish step.
                                                                    schedule = 6;
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // These bytes set the length field to 0x0402 = 1026:
                                                    // 1024 data bytes plus the 2 index bytes.
                                                    strs[3] = 4;
                                                    strs[4] = 2;
                                                    // For example, a 70,000-byte image gives 68 full
                                                    // 1024-byte blocks and a 368-byte remainder.
                                                    int count = Convert.ToInt32(bfile.Length / 1024);
                                                    int remainder = Convert.ToInt32(bfile.Length % 1024);
                                                    // resOne holds the 1031 bytes the CRC covers: the 7
                                                    // header and index bytes plus 1024 data bytes.
                                                    byte[] resOne = new byte[1031];
                                                    int dataChec = 0;
                                                    // The same rules as the 256-byte loop apply here. k
                                                    // advances only on an acknowledgement that carries
                                                    // the index just sent, and five misses in a row end
                                                    // the update.
                                                    for (int k = 0; k < count;)
                                                    {
                                                        cancellation.ThrowIfCancellationRequested();
                                                        string recstring;
                                                        string _recstring = "";
                                                        bool isexit = false;
                                                        strs[5] = Convert.ToByte(i1);
                                                        strs[6] = Convert.ToByte(i2);
                                                        // Block k starts at bfile byte k*1024. For a
                                                        // 70,000-byte image the last full block, k = 67,
                                                        // starts at byte 68,608, and the remainder begins at
                                                        // byte 69,632.
                                                        Array.Copy(bfile, k * 1024, strs, 7, 1024);
                                                        Array.Copy(strs, 0, resOne, 0, 1031);
                                                        string[] blockCrc = crcHL(resOne);
                                                        // The CRC goes into the last two slots of the
                                                        // 1033-byte frame, indices 1031 and 1032.
                                                        strs[1031] = Convert.ToByte(Convert.ToInt32(blockCrc[0], 16));
                                                        strs[1032] = Convert.ToByte(Convert.ToInt32(blockCrc[1], 16));
                                                        if (serialPort1.IsOpen)
                                                        {
                                                            serialPort1.Write(strs, 0, strs.Length);
                                                            if (UC_RecordCommunicationLog.IsRecordFile)
                                                            {
                                                                string sendstring = BitConverter.ToString(strs);
                                                                UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(sendstring, true);
                                                                Tuple<string, string, string, string, string, string, object> tuple = new Tuple<string, string, string, string, string, string, object>("ModuleTypeName", "S", "", "", sendstring, "", null);
                                                                HelpAction.OnAfterAddData?.Invoke(tuple);
                                                            }
                                                        }
                                                        // Progress here counts 1024-byte blocks, so for the
                                                        // same 70,000-byte image dLenTotal is 68 rather than
                                                        // 273.
                                                        dLenTotal = count;
                                                        dLenCurr = k + 1;
                                                        if (remainder == 0)
                                                        {
                                                            // As in the 256-byte path, an exact multiple of the
                                                            // block size sets schedule to 6 while blocks are
                                                            // still being sent. A 1,048,576-byte image, for
                                                            // example, has 1,024 blocks and no remainder.
                                                            schedule = 6;
                                                        }
                                                        ThreadingProgressRate();
                                                        dataChec = 0;
                                                        while (true)
                                                        {
                                                            Thread.Sleep(10);
                                                            recstring = sRecvDataText();
                                                            dataChec++;
                                                            if (recstring != null)
                                                            {
                                                                _recstring += recstring;
                                                                if (_recstring.Trim().Length == 18)
                                                                {
                                                                    if (_recstring.Substring(2, 2) == "17" && _recstring.Substring(4, 2) == "05")
                                                                    {
                                                                        string[] _crc = crcHL(crc.strToHexByte(_recstring.Substring(0, 14)));
                                                                        string _readCRC = _recstring.Substring(14, 4);
                                                                        if (_readCRC.Trim().ToUpper() == (_crc[0] + _crc[1]).Trim().ToUpper())
                                                                        {
                                                                            // The acknowledgement must again carry the index
                                                                            // just sent, so a late reply for an earlier block
                                                                            // does not move k on.
                                                                            if (Convert.ToInt32(_recstring.Substring(10, 2), 16) == i1 && Convert.ToInt32(_recstring.Substring(12, 2), 16) == i2)
                                                                            {
                                                                                isexit = true;
                                                                                Thread.Sleep(5);
                                                                                break;
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                                else if (_recstring.Trim().Length > 18)
                                                                {
                                                                    Thread.Sleep(2000);
                                                                    break;
                                                                }
                                                            }
                                                            if (dataChec > 200)
                                                            {
                                                                break;
                                                            }
                                                        }

                                                        if (isexit)
                                                        {
                                                            k++;
                                                            i2++;
                                                            dataCheckMin = 0;
                                                            if (i2 == 256)
                                                            {
                                                                i1++;
                                                                i2 = 0;
                                                            }
                                                            if (k == count && remainder != 0)
                                                            {
                                                                isWarehouseEntry = true;
                                                            }
                                                            if (k == count && remainder == 0)
                                                            {
                                                                schedule = 6;
                                                                break;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            dataCheckMin++;
                                                            if (dataCheckMin == 5)
                                                            {
                                                                // As in the 256-byte path, lab10 reflects schedule
                                                                // at this point: 5, or 6 when the image divides
                                                                // evenly into blocks.
                                                                large = true;
                                                                lab21 = "更新外部Flash失败";
                                                                Threadingtips();
                                                                lab10 = (schedule + 1) + "步骤失败";
                                                                break;
                                                            }
                                                        }
                                                    }
                                                    int dataCheckth = 0;
                                                    // The remainder frame for 1024-byte blocks follows
                                                    // the same pattern of one send and then up to four
                                                    // waits as the 256-byte path. Only the length
                                                    // encoding and the copy offset differ.
                                                    if (isWarehouseEntry || (count == 0 && remainder > 0))
                                                    {
                                                        if (remainder != 0)
                                                        {
                                                            byte[] RestTwo = new byte[remainder + 9];
                                                            byte[] RestBlock = new byte[remainder + 7];
                                                            RestTwo[0] = Convert.ToByte(Convert.ToInt32(DevAdd));
                                                            RestTwo[1] = 23;
                                                            RestTwo[2] = 5;

                                                            // The remainder's length is written big-endian by
                                                            // swapping the two bytes from BitConverter, which
                                                            // are little-endian on Windows. Both branches
                                                            // produce the same bytes. For example, a 368-byte
                                                            // remainder gives 370 = 0x0172, sent as 01 72.
                                                            if ((remainder + 2) < 1024)
                                                            {
                                                                ushort x = (ushort)(remainder + 2);
                                                                byte[] bytes = BitConverter.GetBytes(x);
                                                                RestTwo[3] = bytes[1];
                                                                RestTwo[4] = bytes[0];
                                                            }
                                                            else
                                                            {
                                                                ushort x = (ushort)(remainder + 2);
                                                                byte[] bytes = BitConverter.GetBytes(x);
                                                                RestTwo[3] = bytes[1];
                                                                RestTwo[4] = bytes[0];
                                                            }
                                                            // With 68 full blocks the index here is 00 44, one
                                                            // past the last full block.
                                                            RestTwo[5] = Convert.ToByte(i1);
                                                            RestTwo[6] = Convert.ToByte(i2);
                                                            // With 68 blocks the tail begins at byte 69,632. The
                                                            // frame then carries 368 data bytes, 377 bytes in
                                                            // all.
                                                            Array.Copy(bfile, count * 1024, RestTwo, 7, remainder);
                                                            Array.Copy(RestTwo, 0, RestBlock, 0, RestBlock.Length);
                                                            string[] crcRTwo = crcHL(RestBlock);
                                                            RestTwo[RestTwo.Length - 2] = Convert.ToByte(Convert.ToInt32(crcRTwo[0], 16));
                                                            RestTwo[RestTwo.Length - 1] = Convert.ToByte(Convert.ToInt32(crcRTwo[1], 16));
                                                            if (serialPort1.IsOpen)
                                                            {
                                                                serialPort1.Write(RestTwo, 0, RestTwo.Length);
                                                                if (UC_RecordCommunicationLog.IsRecordFile) UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(BitConverter.ToString(RestTwo), true);
                                                            }
                                                            // Each of the four waits allows up to 250 polls of
                                                            // 10 ms or more. A miss sends an identical copy, and
                                                            // a hit moves on to the finish step.
                                                            for (int k = 0; k <= 3; k++)
                                                            {
                                                                dataCheckth = 0;
                                                                string recstring;
                                                                string _recstring = "";
                                                                bool isexit = false;
                                                                while (true)
                                                                {
                                                                    recstring = sRecvDataText();
                                                                    Thread.Sleep(10);
                                                                    dataCheckth++;
                                                                    if (recstring != null)
                                                                    {
                                                                        _recstring += recstring;
                                                                        if (_recstring.Trim().Length == 18)
                                                                        {
                                                                            if (_recstring.Substring(2, 2) == "17" && _recstring.Substring(4, 2) == "05")
                                                                            {
                                                                                string[] _crc = crcHL(crc.strToHexByte(_recstring.Substring(0, 14)));
                                                                                string _readCRC = _recstring.Substring(14, 4);
                                                                                if (_readCRC.Trim().ToUpper() == (_crc[0] + _crc[1]).Trim().ToUpper())
                                                                                {
                                                                                    isexit = true;
                                                                                    Thread.Sleep(5);
                                                                                    break;
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                    if (dataCheckth == 250)
                                                                    {
                                                                        break;
                                                                    }
                                                                }
                                                                if (!isexit)
                                                                {
                                                                    byte[] RestTwoth = new byte[remainder + 9];
                                                                    byte[] RestBlockth = new byte[remainder + 7];
                                                                    RestTwoth[0] = Convert.ToByte(Convert.ToInt32(DevAdd));
                                                                    RestTwoth[1] = 23;
                                                                    RestTwoth[2] = 5;

                                                                    if ((remainder + 2) < 1024)
                                                                    {
                                                                        ushort x = (ushort)(remainder + 2);
                                                                        byte[] bytes = BitConverter.GetBytes(x);
                                                                        RestTwoth[3] = bytes[1];
                                                                        RestTwoth[4] = bytes[0];
                                                                    }
                                                                    else
                                                                    {
                                                                        ushort x = (ushort)(remainder + 2);
                                                                        byte[] bytes = BitConverter.GetBytes(x);
                                                                        RestTwoth[3] = bytes[1];
                                                                        RestTwoth[4] = bytes[0];
                                                                    }
                                                                    RestTwoth[5] = Convert.ToByte(i1);
                                                                    RestTwoth[6] = Convert.ToByte(i2);
                                                                    Array.Copy(bfile, count * 1024, RestTwoth, 7, remainder);
                                                                    Array.Copy(RestTwoth, 0, RestBlockth, 0, RestBlockth.Length);
                                                                    string[] crcRTwoth = crcHL(RestBlockth);
                                                                    RestTwoth[RestTwoth.Length - 2] = Convert.ToByte(Convert.ToInt32(crcRTwoth[0], 16));
                                                                    RestTwoth[RestTwoth.Length - 1] = Convert.ToByte(Convert.ToInt32(crcRTwoth[1], 16));
                                                                    if (serialPort1.IsOpen)
                                                                    {
                                                                        serialPort1.Write(RestTwoth, 0, RestTwoth.Length);
                                                                        if (UC_RecordCommunicationLog.IsRecordFile) UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(BitConverter.ToString(RestTwoth), true);
                                                                    }
                                                                    // After the fourth miss the update ends with
                                                                    // schedule still at 5.
                                                                    if (k == 3)
                                                                    {
                                                                        large = true;
                                                                        lab21 = "更新外部Flash失败";
                                                                        Threadingtips();
                                                                        lab10 = (schedule + 1) + "步骤失败";
                                                                        break;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    schedule = 6;
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        break;
                                    // Step 6 tells the device the transfer is complete: function
                                    // 0x17, sub-code 0x06, payload 0x0000. The reply is checked
                                    // like the other 0x17 steps.
                                    case 6://结束
                                        {
                                            cancellation.ThrowIfCancellationRequested();
                                            lab21 = "等待结束";
                                            Threadingtips();
                                            // "170600020000" is function 17, sub-code 06, payload
                                            // length 0002 and a zero payload. The trailing format
                                            // argument is not used.
                                            string str = string.Format(Convert.ToInt32(DevAdd).ToString("x2") + "170600020000", 0);
                                            byte[] data = crc.strToHexByte(str);
                                            string[] crc1 = crcHL(data);
                                            string str1 = string.Format(Convert.ToInt32(DevAdd).ToString("x2") + "170600020000{0}{1}", crc1[0], crc1[1]);
                                            for (int j = 0; j <= 6; j++)
                                            {
                                                cancellation.ThrowIfCancellationRequested();
                                                string recstring;
                                                int dataChec = 0;
                                                string _recstring = "";
                                                bool isexit = false;
                                                // Exceptions inside an attempt go to the catch
                                                // below, which neither logs them nor sets anything.
                                                // If the last attempt throws, large stays false, and
                                                // the next pass of the step loop repeats step 6.
                                                try
                                                {
                                                    if (serialPort1.IsOpen)
                                                    {
                                                        SerialPortSendChar(str1);
                                                    }

                                                    while (true)
                                                    {
                                                        recstring = sRecvDataText();
                                                        Thread.Sleep(5);
                                                        dataChec++;
                                                        if (recstring != null)
                                                        {
                                                            _recstring += recstring;
                                                            if (_recstring.Trim().Length == 18)
                                                            {
                                                                string[] _crc = crcHL(crc.strToHexByte(_recstring.Substring(0, 14)));
                                                                string _readCRC = _recstring.Substring(14, 4);
                                                                if (_readCRC.Trim().ToUpper() == (_crc[0] + _crc[1]).Trim().ToUpper())
                                                                {
                                                                    isexit = true;
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                        if (dataChec == 200)
                                                        {
                                                            break;
                                                        }
                                                    }

                                                    if (isexit)
                                                    {
                                                        string codecrccode = _recstring.Substring(2, 2);
                                                        if (codecrccode != "86" && codecrccode != "83" && codecrccode != "84" && codecrccode != "97")
                                                        {
                                                            if (_recstring.Substring(2, 2) == "17" && _recstring.Substring(4, 2) == "06")
                                                            {
                                                                schedule++;
                                                                lab10 = (schedule + 1) + "步骤成功";
                                                                break;
                                                            }
                                                        }
                                                        else if (codecrccode == "86" || codecrccode == "83" || codecrccode == "84" || codecrccode == "97")
                                                        {
                                                            // An exception reply only sets large, with no status
                                                            // text and no break, so the remaining attempts still
                                                            // run. If one of them is then accepted and schedule
                                                            // moves to 7, large is already set, and the step
                                                            // loop stops before step 7.
                                                            large = true;
                                                        }
                                                    }

                                                    // On the last attempt without an accepted reply,
                                                    // this sets large and the failure text. A success on
                                                    // that attempt breaks out above first.
                                                    if (j >= 6)
                                                    {
                                                        large = true;
                                                        lab21 = "结束失败";
                                                        Threadingtips();
                                                        lab10 = (schedule + 1) + "步骤没收到应答";
                                                    }
                                                }
                                                catch (Exception)
                                                {
                                                }
                                            }
                                        }

                                        break;
                                    // Step 7 waits 3 s, then polls register 0x1F with function 03
                                    // every 1.5 s or more until it sees 100, a code above 100, an
                                    // exception, an error, or 30 polls in a row without a valid
                                    // reply.
                                    case 7://进度查询
                                        {
                                            cancellation.ThrowIfCancellationRequested();
                                            System.Threading.Thread.Sleep(3000);
                                            lab21 = "进度查询";
                                            Threadingtips();
                                            // num_Na2 counts polls since the last CRC-valid reply.
                                            // Apart from cancellation, it is the only limit on how
                                            // long this step runs, so a device that keeps
                                            // reporting progress below 100 keeps the loop going.
                                            int num_Na2 = 0;
                                            // sProgressRate and programFault are cleared so that
                                            // the failure texts below, which append programFault,
                                            // show nothing from an earlier run until a valid reply
                                            // arrives.
                                            sProgressRate = "";
                                            programFault = "";
                                            // "03001f0001" reads one register starting at 0x1F.
                                            // The frame is built once and sent unchanged on every
                                            // poll.
                                            string str = string.Format(Convert.ToInt32(DevAdd).ToString("x2") + "03001f0001", 0);
                                            byte[] data = crc.strToHexByte(str);
                                            string[] crc1 = crcHL(data);
                                            string str1 = string.Format(Convert.ToInt32(DevAdd).ToString("x2") + "03001f0001{0}{1}", crc1[0], crc1[1]);
                                            // The extension is read again here because only a .bin
                                            // or .hex file can end with success in this step. Any
                                            // other extension keeps polling until a failure or
                                            // limit ends it.
                                            string str_file = cn.filename.Substring(cn.filename.LastIndexOf("."));
                                            // This loop has no count of its own. Every exit is a
                                            // break that also sets large, or a thrown
                                            // cancellation.
                                            while (true)
                                            {
                                                cancellation.ThrowIfCancellationRequested();
                                                System.Threading.Thread.Sleep(1500);
                                                num_Na2++;
                                                try
                                                {
                                                    // A port closed during polling is reported as a
                                                    // communication failure. Both language branches set
                                                    // the same state.
                                                    if (serialPort1.IsOpen)
                                                    {
                                                        SerialPortSendChar(str1);
                                                    }
                                                    else
                                                    {
                                                        if (label163.Text == "操作状态：")
                                                        {
                                                            lab21 = "MCU烧录失败";
                                                            Threadingtips();
                                                            sResultProgressRate = "MCU烧录失败！通讯错误";
                                                            finishgThreadingFault();
                                                            large = true;
                                                            lab10 = (schedule + 1) + "步骤没收到应答";
                                                            break;
                                                        }
                                                        else
                                                        {
                                                            lab21 = "MCU烧录失败";
                                                            Threadingtips();
                                                            sResultProgressRate = "MCU烧录失败！通讯错误";
                                                            finishgThreadingFault();
                                                            large = true;
                                                            lab10 = (schedule + 1) + "步骤没收到应答";
                                                            break;
                                                        }
                                                    }
                                                    // num_Na1 counts the 50 ms reads within one poll and
                                                    // starts at 0 for every poll.
                                                    int num_Na1 = 0;
                                                    string recstring;
                                                    // Each poll waits up to 30 × 50 ms, so roughly 1.5
                                                    // s, for a single read longer than 13 characters.
                                                    // The 7-byte reply is 14 hex characters. Unlike
                                                    // earlier steps, fragments are not joined together.
                                                    while (true)
                                                    {
                                                        Thread.Sleep(50);
                                                        recstring = sRecvDataText();
                                                        num_Na1++;
                                                        if (recstring != null && recstring.Length > 13)
                                                        {
                                                            break;
                                                        }
                                                        if (num_Na1 == 30)
                                                        {
                                                            break;
                                                        }
                                                    }
                                                    // This tests the last read again. When the read loop
                                                    // ended on its 30th read without a long enough
                                                    // reply, control goes straight to the num_Na2 check.
                                                    if (recstring != null && recstring.Length > 13)
                                                    {
                                                        // Characters 2-3 hold the function byte. The same
                                                        // four exception codes as the 0x17 steps are
                                                        // checked, even though this request uses function
                                                        // 03.
                                                        string codecrccode = recstring.Substring(2, 2);
                                                        if (codecrccode != "86" && codecrccode != "83" && codecrccode != "84" && codecrccode != "97")
                                                        {
                                                            // The reply is address, 03, byte count, then a
                                                            // 2-byte value and a 2-byte CRC. The CRC covers the
                                                            // first 5 bytes, 10 hex characters. A reply with a
                                                            // bad CRC is ignored and does not reset num_Na2.
                                                            string[] crc2 = crcHL(crc.strToHexByte(recstring.Substring(0, 10)));
                                                            string crchex = recstring.Substring(10, 4);

                                                            // A reply longer than 14 characters is accepted when
                                                            // its first 14 pass the check. Any characters after
                                                            // them are ignored.
                                                            if (crchex.Trim().ToUpper() == (crc2[0] + crc2[1]).Trim().ToUpper())
                                                            {
                                                                // Progress is the value's low byte. Both bytes
                                                                // together form the fault code. For example, value
                                                                // bytes 01 65 give progress 101, which is above 100,
                                                                // and fault code 357.
                                                                sProgressRate = Convert.ToInt32(recstring.Substring(8, 2), 16).ToString();
                                                                // num_Na2 counts polls since the last valid reply,
                                                                // so the 30-poll limit applies only to a run of bad
                                                                // or missing replies, not to total update time.
                                                                num_Na2 = 0;
                                                                // nTemp is characters 6-7, the high byte of the
                                                                // value. nTepm2 is the low byte, the same byte
                                                                // sProgressRate was taken from.
                                                                int nTemp = Convert.ToInt32(recstring.Substring(6, 2), 16);
                                                                int nTepm2 = Convert.ToInt32(recstring.Substring(8, 2), 16);
                                                                programFault = (nTemp * 256 + nTepm2).ToString();
                                                                // A low byte above 100 is treated as a failure that
                                                                // reports the fault code. Any value from 0 to 100 is
                                                                // treated as progress.
                                                                if (Convert.ToInt32(sProgressRate) > 100)
                                                                {
                                                                    lab21 = "MCU烧录失败";
                                                                    Threadingtips();
                                                                    sResultProgressRate = "失败！故障码：" + programFault;
                                                                    finishgThreadingFault1();
                                                                    large = true;
                                                                    lab10 = (schedule + 1) + "步骤没收到应答";
                                                                    break;
                                                                }

                                                                // finishgThreadingFault is called on every valid
                                                                // reply with progress of 100 or less, before the
                                                                // success test, and again on success.
                                                                finishgThreadingFault();
                                                                if (str_file == ".bin" || str_file == ".hex")
                                                                {
                                                                    // Only exactly 100 counts as success. A value from 0
                                                                    // to 99 goes back to the 1.5 s wait and another
                                                                    // poll.
                                                                    if (Convert.ToInt32(sProgressRate) == 100)
                                                                    {
                                                                        lab21 = "MCU烧录成功";
                                                                        Threadingtips();
                                                                        sResultProgressRate = "MCU烧录成功！" + sProgressRate;
                                                                        finishgThreadingFault();
                                                                        lab10 = (schedule + 1) + "步骤成功";
                                                                        // Setting large on success also ends the step loop,
                                                                        // so success and failure both leave through the same
                                                                        // large check.
                                                                        large = true;
                                                                        // After success, and only when the EEPROM analysis
                                                                        // view is the one shown, its Delay callback is
                                                                        // called.
                                                                        if (typeof(UC_EepromAnalysis).Name.Equals(NameShowNodeName)) UC_EepromAnalysis.Delay?.Invoke();
                                                                        break;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        else if (codecrccode == "86" || codecrccode == "83" || codecrccode == "84" || codecrccode == "97")
                                                        {
                                                            // An exception reply ends the update at once, and
                                                            // its function byte, such as 83, is appended to the
                                                            // result text.
                                                            lab21 = "MCU烧录失败";
                                                            Threadingtips();
                                                            sResultProgressRate = "MCU烧录失败！回应错误码：" + codecrccode;
                                                            finishgThreadingFault();
                                                            large = true;
                                                            lab10 = (schedule + 1) + "步骤失败";
                                                            break;

                                                        }
                                                    }

                                                    // 30 polls without a valid reply, each at least 1.5
                                                    // s apart, fail the update.
                                                    if (num_Na2 >= 30)
                                                    {
                                                        lab21 = "MCU烧录失败";
                                                        Threadingtips();
                                                        sResultProgressRate = "MCU烧录失败！超过20次查询回复错误" + programFault;
                                                        finishgThreadingFault();
                                                        large = true;
                                                        lab10 = (schedule + 1) + "步骤没收到应答";
                                                        break;
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    // An exception during a poll ends the update
                                                    // immediately. The earlier steps instead count such
                                                    // an exception as one attempt.
                                                    DuiHelperLog.WriteErrorLog(ex, LogType.OnShowComm);
                                                    if (label163.Text == "操作状态：")
                                                    {
                                                        lab21 = "MCU烧录失败";
                                                        Threadingtips();
                                                        sResultProgressRate = "MCU烧录失败！查询过程错误" + programFault;
                                                        finishgThreadingFault();
                                                        large = true;
                                                        lab10 = (schedule + 1) + "步骤没收到应答";
                                                        break;
                                                    }
                                                    else
                                                    {
                                                        lab21 = "MCU烧录失败";
                                                        Threadingtips();
                                                        sResultProgressRate = "MCU烧录失败！Error" + programFault;
                                                        finishgThreadingFault();
                                                        large = true;
                                                        lab10 = (schedule + 1) + "步骤没收到应答";
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                        break;
                                }
                                // Any step that sets large ends the sequence, whether it failed or
                                // succeeded. Control then goes to the speed restore below.
                                if (large)
                                {
                                    break;
                                }
                            }
                            // 1.5 s pause before the restore. Each restore attempt adds another 3
                            // s, so the device is not addressed right after the update ends.
                            System.Threading.Thread.Sleep(1500);
                            // The speed is restored only if step 0 succeeded in changing it. This
                            // runs after success and after a failure in any later step alike.
                            if (sBaudrate != null && sBaudrate != "")
                            {
                                // There are seven restore attempts, each at least 3 s apart, so a
                                // device that never answers keeps the method here for 21 s or
                                // more. Cancellation is checked before each attempt.
                                for (int k = 0; k <= 6; k++)
                                {
                                    cancellation.ThrowIfCancellationRequested();
                                    Thread.Sleep(3000);
                                    // The same read-then-write pair as step 0, but at the local
                                    // port's current 38400. The value written to register 22 is 0
                                    // when the saved speed was "9600" and 1 otherwise.
                                    modbusSend(DevAdd, 6, 2, 1);
                                    Thread.Sleep(150);
                                    string recstring = sRecvDataText();
                                    // The restore accepts any reply of 4 characters or more, a
                                    // looser test than step 0's exact 16, because only the
                                    // function byte at characters 2-3 is read.
                                    if (recstring != null && recstring.Length >= 4)
                                    {
                                        string codecrccode = recstring.Substring(2, 2);
                                        if (codecrccode != "86" && codecrccode != "83" && codecrccode != "84")
                                        {
                                            int v = 1;
                                            // Only the exact text "9600" selects 0. Any other
                                            // saved speed, such as "19200", writes 1.
                                            if (sBaudrate == "9600")
                                            {
                                                v = 0;
                                            }
                                            modbusSend(DevAdd, 6, 22, (short)v);
                                            Thread.Sleep(150);
                                            string recdata = sRecvDataText();
                                            if (recdata != null && recdata.Length >= 4)
                                            {
                                                string _codecrccode = recdata.Substring(2, 2);
                                                if (_codecrccode != "86" && _codecrccode != "83" && _codecrccode != "84")
                                                {
                                                    lab10 = "复原波特率成功";
                                                    // The result is logged with the flag false, unlike
                                                    // the outgoing frames, which are logged with true.
                                                    if (UC_RecordCommunicationLog.IsRecordFile) UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke("操作步骤:" + lab10, false);
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    // Seven attempts. After that, the failure is only logged: the
                                    // port is closed below, and the method still finishes
                                    // normally.
                                    if (k >= 6)
                                    {
                                        // The local port is still at 38400 at this point. Nothing
                                        // in this path sets it back before it is closed.
                                        lab10 = "复原波特率失败！";
                                        if (UC_RecordCommunicationLog.IsRecordFile) UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke("操作步骤:" + lab10, false);
                                        break;
                                    }
                                }
                            }
                        }
                        // The port is closed after every completed run, so the next run needs the
                        // port opened again before serialPort1.IsOpen passes.
                        serialPort1.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // On cancellation or any exception that escapes, the line speed is restored and
                // the port is closed before the exception goes to the caller. So Threading() below
                // runs only on a normal return.
                setBackBaud();
                // setBackBaud runs before Close. If setBackBaud throws, Close and the log call are
                // skipped, and that new exception reaches the caller instead.
                serialPort1.Close();
                DuiHelperLog.WriteErrorLog(ex, LogType.OnShowComm);
                // throw; rethrows the same exception with its original stack trace, so the caller
                // sees the cancellation or the error itself.
                throw;
            }

            // Threading() also runs when no file was chosen or the port was not open, because
            // those paths return normally.
            Threading();
        }
    }
}
