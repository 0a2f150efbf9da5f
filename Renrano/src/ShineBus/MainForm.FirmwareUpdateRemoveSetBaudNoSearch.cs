/*
 * Sends a firmware file to a device over a serial port that is already open, as a chain of request
 * and reply steps: readiness check, file length, file CRC-32, erase, block transfer and an end
 * command. Each step builds a frame of address, function, subfunction and data, ends it with the
 * two CRC bytes from `crcHL`, writes it, and then polls `sRecvDataText` until a reply of exact
 * length arrives or a poll limit runs out. The `schedule` field picks the step and the local `fg`
 * stops the chain. Status text, progress counts, the block size and the file bytes pass through
 * form fields shared with other members. The erase step has to come before the transfer because it
 * sets the block size.
 */
using Renrano.Component;
using Renrano.Component.Cls;
using Renrano.Core;
using Renrano.Core.Interface;
using Renrano.DuiHelpers;
using ShineBus.Common;
using ShineBus.Model;
using ShineBus.UI;
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using static ShineBus.SerialPortHelper.CRCHelper;

namespace ShineBus
{
    public partial class MainForm : Form, IApplication
    {
        /// <summary>
        /// Runs the firmware update as a fixed sequence of steps on the given port. Each step
        /// advances `schedule` by one on success. Any step that fails sets `fg`, which stops the
        /// sequence. A cancellation request throws `OperationCanceledException` before a step or an
        /// attempt. That exception reaches the outer catch, so it is logged like any other error,
        /// and `Threading()` still runs at the end.
        /// </summary>
        private void program_removeSetBaudNoSearch(SerialPort serialPort1, System.Threading.CancellationToken cancellation)
        {
            try
            {
                // The `CRC` instance is used only for `strToHexByte`. That call turns the hex text
                // of a frame into bytes before `crcHL` computes the checksum. The byte frames
                // built in the CRC-32 and transfer steps are passed to `crcHL` directly and do not
                // use it.
                CRC crc = new CRC();
                // The sequence starts at step 1, waiting for the system to be ready, not at step
                // 0, the baud change. The `for` loop below only dispatches on `schedule`, so this
                // value alone picks the first step.
                schedule = 1;
                // Both result strings are emptied at the start of every run. In this method
                // `sBaudrate` is filled again only inside the baud step, after both of its writes
                // are accepted. A run that begins at the readiness check therefore leaves it
                // empty.
                sBaudrate = "";
                sResultProgressRate = "";
                // The device address is kept as text and parsed with `Convert.ToInt32` every time
                // a frame is built, so it must be decimal digits. For example, "1" becomes "01"
                // through the "x2" format in text frames and the byte 1 in byte frames. Text that
                // does not parse throws, and that exception ends the run in the outer catch.
                string DeviceModbus1 = CommonHelper.DeviceAdd;

                // With a closed port nothing is sent, no message is shown and the port is left as
                // it is. Control falls through to `Threading()` after the try block.
                if (serialPort1.IsOpen)
                {
                    // An empty file box stops the run before anything is sent. The port then stays
                    // open, because the close at the end of the method belongs to the other branch
                    // of this test.
                    if (textBox4.Text == "")
                    {
                        // The language of the message follows the text currently shown in
                        // `label163`. The Chinese label text selects the Chinese message, and any
                        // other text selects the English one.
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
                        // `fg` is local to this run and only ever changes from false to true. It
                        // is tested once after each pass of the step loop, so a step that sets it
                        // still finishes its own inner loop or break before the sequence stops.
                        bool fg = false;
                        if (serialPort1.IsOpen)
                        {
                            // There are eight passes at most, one per step. A step that succeeds
                            // moves `schedule` on, so the next pass runs the next case. A step
                            // that neither succeeds nor sets `fg` is simply run again on the next
                            // pass, until the passes run out.
                            for (int step = 0; step <= 7; step++)
                            {
                                // `schedule` is a field, so its value after the run shows where
                                // the sequence ended. It is 7 after the end step is acknowledged,
                                // 0 after most exception replies, and otherwise the step it
                                // stopped on. A pass whose `schedule` matches no case, such as 7,
                                // does nothing.
                                switch (schedule) // 判断当前是第几步
                                {
                                    case 0:  //----------------------------------设置波特率
                                        lab21 = "设置波特率";
                                        Threadingtips();

                                        // `tt` counts sends of the register 2 write. The failure
                                        // test runs after each send and before `tt` is increased,
                                        // so it fires on the send made with `tt` equal to 6. That
                                        // is the seventh send, and after it the step gives up.
                                        int tt = 0;
                                        // Up to seven write requests go to register 2. A reply is
                                        // accepted only when it is 16 hex characters, which is 8
                                        // bytes, the length of a normal Modbus function 6 echo.
                                        while (tt <= 6)
                                        {
                                            modbusSend(DeviceModbus1, 6, 2, 1, serialPort1);
                                            // Each send gets one fixed 150 ms pause and a single
                                            // read, not the polling loop the later steps use. A
                                            // reply that arrives after that read is not seen by
                                            // this attempt.
                                            Thread.Sleep(150);
                                            // This read calls the overload of `sRecvDataText` with
                                            // no port argument, while every later step passes
                                            // `serialPort1` explicitly.
                                            string a = sRecvDataText();
                                            if (!string.IsNullOrEmpty(a) && a.Length == 16)
                                            {
                                                if (string.IsNullOrEmpty(a) || a.Length != 16)
                                                {
                                                    tt++;
                                                    continue;
                                                }
                                                // Hex characters 2 and 3 are the second byte of the
                                                // reply, the function code. For example, a reply
                                                // starting "0106" gives "06", which counts as
                                                // acceptance.
                                                string code = a.Substring(2, 2);
                                                // Function bytes 0x83, 0x84 and 0x86 are Modbus
                                                // exception replies: the function code with the high
                                                // bit set. Any other function byte counts as
                                                // acceptance.
                                                if (code != "86" && code != "83" && code != "84")
                                                {
                                                    // A second write, to register 22, must also be
                                                    // accepted before the port is reopened at the new
                                                    // speed.
                                                    modbusSend(DeviceModbus1, 6, 22, 1, serialPort1);
                                                    // The second write gets the same single 150 ms pause
                                                    // and one read as the first. The reply must again be
                                                    // 16 characters and must not carry an exception
                                                    // function code.
                                                    Thread.Sleep(150);
                                                    string answer = sRecvDataText();
                                                    if (answer != null && answer.Length == 16)
                                                    {
                                                        string answerCode = answer.Substring(2, 2);
                                                        if (answerCode != "86" && answerCode != "83" && answerCode != "84")
                                                        {
                                                            // `sBaudrate` is set only at this point in the
                                                            // method, after both writes are accepted and before
                                                            // the port is reopened.
                                                            sBaudrate = bot;
                                                            // Moving `schedule` to 1 makes the next pass of the
                                                            // step loop run the readiness check over the
                                                            // reopened port.
                                                            schedule++;
                                                            // The port has to be closed before `BaudRate` and
                                                            // the framing are changed and then reopened. The
                                                            // device is given five seconds to switch over before
                                                            // anything is sent at 38400.
                                                            serialPort1.Close();
                                                            serialPort1.Parity = Parity.None;
                                                            serialPort1.BaudRate = 38400; // 配置待设置的串口波特率
                                                            serialPort1.DataBits = 8; // 数据位
                                                            serialPort1.StopBits = StopBits.One; //  停止位
                                                            // `PortName` is assigned while the port is closed,
                                                            // since `SerialPort` only allows the name to change
                                                            // on a closed port.
                                                            serialPort1.PortName = com;
                                                            serialPort1.Open(); // 打开串口
                                                            // The five-second sleep blocks the calling thread,
                                                            // and no cancellation check runs while it lasts.
                                                            Thread.Sleep(5000);
                                                            // This `break` leaves the `while` loop of baud
                                                            // attempts. The `break` after that loop then ends
                                                            // the case.
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            // Reaching six failed tries ends step 0 with `fg` set.
                                            // `schedule` is put back to 0, so a later run would
                                            // start from the baud change.
                                            if (tt >= 6)
                                            {
                                                lab21 = "设置波特率失败";
                                                Threadingtips();
                                                texbox = sSetData;
                                                schedule = 0;
                                                fg = true;
                                                break;
                                            }
                                            tt++;
                                        }
                                        break;
                                    case 1:  //----------------------------------等待系统就绪
                                        // The readiness step checks for cancellation once, before
                                        // its attempts. Its seven attempts do not check again,
                                        // unlike the later steps, which check before every
                                        // attempt.
                                        if (cancellation != null && cancellation.IsCancellationRequested)
                                            cancellation.ThrowIfCancellationRequested();

                                        lab21 = "等待系统就绪";
                                        Threadingtips();
                                        // Every command frame is built as a hex string and then
                                        // completed with the two CRC bytes that `crcHL` returns as
                                        // hex text. For example, device address 1 gives
                                        // "0106001f0010", followed by its CRC. This first string
                                        // is only used to compute `array3`.
                                        string text1 = string.Format(Convert.ToInt32(DeviceModbus1).ToString("x2") + "06001f0010", Array.Empty<object>());
                                        // The two strings from `crcHL` go after the payload in
                                        // index order, first [0] and then [1], in every text frame
                                        // of this method. The reply checks join them in the same
                                        // order.
                                        byte[] array2 = crc.strToHexByte(text1);
                                        string[] array3 = crcHL(array2);
                                        // This readiness command writes 0x0010 to register 0x001F.
                                        // The sequence uses it for ".hex" files.
                                        string text2 = string.Format(Convert.ToInt32(DeviceModbus1).ToString("x2") + "06001f0010{0}{1}", array3[0], array3[1]);
                                        // This variant writes 0x0001 to register 0x001F. The
                                        // sequence uses it for ".bin" files.
                                        string text3 = string.Format(Convert.ToInt32(DeviceModbus1).ToString("x2") + "06001f0001", Array.Empty<object>());
                                        byte[] array4 = crc.strToHexByte(text3);
                                        string[] array5 = crcHL(array4);
                                        string text4 = string.Format(Convert.ToInt32(DeviceModbus1).ToString("x2") + "06001f0001{0}{1}", array5[0], array5[1]);
                                        // There are seven attempts, numbered 0 to 6. An accepted
                                        // reply or an exception reply breaks out early. In every
                                        // other case the next attempt sends the frame again.
                                        for (int readyAttempt = 0; readyAttempt <= 6; readyAttempt++)
                                        {
                                            // The reply text, the poll count and the status flag
                                            // are reset for each attempt. Text gathered by an
                                            // attempt that timed out is therefore not joined to
                                            // the next attempt's reply.
                                            int waitCount = 0; string recv = ""; bool status = false;

                                            try
                                            {
                                                // When `SendDiff` is set, whatever
                                                // `SendUpdateString` already holds is sent
                                                // unchanged. Otherwise the file extension picks
                                                // between the two frames above. An extension that is
                                                // neither ".bin" nor ".hex" also leaves the earlier
                                                // value in place.
                                                if (!CommonHelper.SendDiff)
                                                {
                                                    // `LastIndexOf` returns -1 when the name has no dot.
                                                    // `Substring(-1)` then throws; the catch below drops
                                                    // that attempt, or fails the step on the last one.
                                                    string extension = cn.filename.Substring(cn.filename.LastIndexOf("."));
                                                    // The comparison is ordinal and case-sensitive. A
                                                    // name ending in ".BIN" or ".Hex" matches neither
                                                    // branch and leaves the earlier `SendUpdateString`
                                                    // in place.
                                                    if (extension == ".bin")
                                                    {
                                                        // If the port is closed, `SendUpdateString` is not
                                                        // replaced, but the send below still runs with
                                                        // whatever it held.
                                                        if (serialPort1.IsOpen)
                                                        {
                                                            CommonHelper.SendUpdateString = text4;
                                                        }
                                                    }
                                                    else if (extension == ".hex")
                                                    {
                                                        if (serialPort1.IsOpen)
                                                        {
                                                            CommonHelper.SendUpdateString = text2;
                                                        }
                                                    }
                                                }
                                                SerialPortSendChar(CommonHelper.SendUpdateString, serialPort1);

                                                // Each attempt polls for about 200 × 5 ms, which is
                                                // at least one second. Received text is accumulated
                                                // until it reaches the 16-character length of an
                                                // 8-byte reply.
                                                while (true)
                                                {
                                                    // A null read appends nothing but still counts as
                                                    // one poll. The 200-poll limit is therefore reached
                                                    // at the same pace with or without traffic.
                                                    string r = sRecvDataText(serialPort1);
                                                    Thread.Sleep(5);
                                                    waitCount++;
                                                    if (r != null)
                                                    {
                                                        recv += r;
                                                        // Only an exact length of 16 ends the wait. A longer
                                                        // accumulation is never accepted and runs until the
                                                        // poll limit.
                                                        if (recv.Trim().Length == 16)
                                                        {
                                                            status = true;
                                                            break;
                                                        }
                                                    }
                                                    // The limit is tested with `==`. `waitCount` starts
                                                    // at 0 and rises by exactly one per poll, so the
                                                    // loop ends after 200 polls.
                                                    if (waitCount == 200)
                                                    {
                                                        break;
                                                    }
                                                }
                                                // When no complete reply arrived, neither branch
                                                // runs and the attempt goes on to the last-attempt
                                                // check below. An earlier attempt then ends and the
                                                // next one resends the frame.
                                                if (status)
                                                {
                                                    // As in the baud step, characters 2 and 3 hold the
                                                    // function code of the reply. Any code outside the
                                                    // four exception codes counts as ready.
                                                    string sss = recv.Substring(2, 2);
                                                    // 0x97 is the exception form of function 0x17, which
                                                    // the later steps use. Here it is treated as "not
                                                    // ready" together with the function 6 exceptions.
                                                    if (sss != "86" && sss != "83" && sss != "84" && sss != "97")
                                                    {
                                                        schedule++;
                                                        // After the increment `schedule` is 2, so `lab10`
                                                        // starts with 3. The label shows `schedule` + 1
                                                        // taken after the change, not the number of the step
                                                        // that just finished.
                                                        lab10 = (schedule + 1).ToString() + "步骤成功";
                                                        break;
                                                    }
                                                    else if (sss == "86" || sss == "83" || sss == "84" || sss == "97")
                                                    {
                                                        // Every exception reply here leaves `schedule` at 0
                                                        // when the run stops. The `lab10` line below then
                                                        // starts with 1.
                                                        schedule = 0; lab21 = "系统未就绪";
                                                        Threadingtips();
                                                        lab10 = (schedule + 1).ToString() + "步骤失败";
                                                        fg = true;
                                                        break;
                                                    }
                                                }
                                                // The seventh attempt without any reply ends the
                                                // step as failed. An exception thrown inside an
                                                // attempt moves the loop on to the next attempt, and
                                                // fails the step on the seventh.
                                                if (readyAttempt >= 6)
                                                {
                                                    // On this path `schedule` is still 1, so `lab10`
                                                    // starts with 2, and the attempt loop is left at
                                                    // once.
                                                    fg = true;
                                                    lab21 = "系统未就绪";
                                                    Threadingtips();
                                                    lab10 = (schedule + 1).ToString() + "步骤没收到应答";
                                                    break;
                                                }
                                            }
                                            catch (Exception e)
                                            {
                                                // The exception itself is not recorded here. On the
                                                // last attempt the step fails with the same status
                                                // text as for a missing reply, and on earlier
                                                // attempts the loop simply goes on.
                                                if (readyAttempt >= 6)
                                                {
                                                    fg = true;
                                                    lab21 = "系统未就绪";
                                                    Threadingtips();
                                                    lab10 = (schedule + 1).ToString() + "步骤没收到应答";
                                                    break;
                                                }
                                            }
                                        }
                                        break;
                                    case 2:  //----------------------------------发送文件长度
                                        lab21 = "发送文件长度";
                                        Threadingtips();
                                        // `FileInfo.Length` throws when the file does not exist.
                                        // That exception is outside the attempt try, so it reaches
                                        // the outer catch and the port is left open.
                                        FileInfo fileInfo = new FileInfo(cn.filename);
                                        // The file length is sent as 4 bytes, most significant
                                        // first. For example, 70000 bytes become "00011170".
                                        // `Convert.ToInt32` throws for files of 2 GiB or more.
                                        string text5 = (Convert.ToInt32(fileInfo.Length)).ToString("x8");                              //文件长度
                                        // The frame has function 0x17, subfunction 0x02, and a
                                        // 4-byte data length, followed by the length value. The
                                        // CRC is computed over this string without the CRC bytes.
                                        string text6 = string.Format(Convert.ToInt32(DeviceModbus1).ToString("x2") + "17020004{0}", text5);
                                        // The CRC is computed over the header and length without
                                        // CRC bytes. The frame with the CRC appended is built
                                        // next.
                                        byte[] array8 = crc.strToHexByte(text6);
                                        string[] array9 = crcHL(array8);
                                        // Placeholder {2} puts the length before the two CRC
                                        // placeholders, so the order on the wire is header,
                                        // length, CRC.
                                        string text7 = string.Format(Convert.ToInt32(DeviceModbus1).ToString("x2") + "17020004{2}{0}{1}", array9[0], array9[1], text5);
                                        // The length frame is checked for cancellation before each
                                        // of its seven attempts. A request between attempts ends
                                        // the run through the outer catch.
                                        for (int lengthAttempt = 0; lengthAttempt <= 6; lengthAttempt++)
                                        {
                                            if (cancellation != null && cancellation.IsCancellationRequested)
                                                cancellation.ThrowIfCancellationRequested();

                                            // Each attempt starts with an empty reply buffer and a
                                            // poll count of 0, so a partial reply from an earlier
                                            // attempt is discarded.
                                            int waitCount = 0; string recv = ""; bool acknowledged = false;
                                            try
                                            {
                                                // With the port closed nothing is sent, but the
                                                // attempt still waits out its 200 polls before it
                                                // counts as unanswered.
                                                if (serialPort1.IsOpen)
                                                {
                                                    SerialPortSendChar(text7, serialPort1);
                                                }
                                                while (true)
                                                {
                                                    string r = sRecvDataText(serialPort1);
                                                    Thread.Sleep(5);
                                                    waitCount++;
                                                    if (r != null)
                                                    {
                                                        recv += r;
                                                        // Acknowledgements for function 0x17 are 9 bytes,
                                                        // which is 18 hex characters: address, function,
                                                        // subfunction, four data bytes, and a two-byte CRC.
                                                        // The CRC of the first 14 characters must match the
                                                        // last 4 characters.
                                                        if (recv.Trim().Length == 18)
                                                        {
                                                            // The substrings come from the untrimmed reply. The
                                                            // checks therefore expect the 18 characters to carry
                                                            // no surrounding spaces.
                                                            string[] array10 = crcHL(crc.strToHexByte(recv.Substring(0, 14)));
                                                            string text8 = recv.Substring(14, 4);

                                                            // Both sides are trimmed and upper-cased before the
                                                            // comparison. For example, "a1b2" from the device
                                                            // matches "A1B2" from `crcHL`.
                                                            if (text8.Trim().ToUpper() == (array10[0] + array10[1]).Trim().ToUpper())
                                                            {
                                                                acknowledged = true;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                    if (waitCount == 200)
                                                    {
                                                        break;
                                                    }
                                                }
                                                if (acknowledged)
                                                {
                                                    // Only a reply that passed the CRC check reaches
                                                    // this point. Its function code decides between
                                                    // success, an exception reply, or another attempt.
                                                    string sss = recv.Substring(2, 2);
                                                    if (sss != "86" && sss != "83" && sss != "84" && sss != "97")
                                                    {
                                                        // A reply with a correct CRC counts as success only
                                                        // when it echoes function 0x17 and the same
                                                        // subfunction. Any other valid reply neither
                                                        // succeeds nor fails, and the attempt loop
                                                        // continues.
                                                        if (recv.Substring(2, 2) == "17" && recv.Substring(4, 2) == "02")
                                                        {
                                                            // `schedule` moves from 2 to 3, so `lab10` starts
                                                            // with 4.
                                                            schedule++;
                                                            lab10 = (schedule + 1).ToString() + "步骤成功";
                                                            break;
                                                        }
                                                    }
                                                    else if (sss == "86" || sss == "83" || sss == "84" || sss == "97")
                                                    {
                                                        // An exception reply stops the sequence with
                                                        // `schedule` at 0, and `lab10` starts with 1.
                                                        schedule = 0;
                                                        lab21 = "发送文件长度失败";
                                                        Threadingtips();
                                                        lab10 = (schedule + 1).ToString() + "步骤失败";
                                                        fg = true;
                                                        break;
                                                    }
                                                }
                                                // Unlike the other steps, failing all seven attempts
                                                // here does not break out. The loop has already
                                                // reached its limit, so the effect is the same.
                                                if (lengthAttempt >= 6)
                                                {
                                                    fg = true;
                                                    lab21 = "发送文件长度失败";
                                                    Threadingtips();
                                                    lab10 = (schedule + 1).ToString() + "步骤没收到应答";
                                                }
                                            }
                                            catch (Exception e)
                                            {
                                                if (lengthAttempt >= 6)
                                                {
                                                    fg = true;
                                                    lab21 = "发送文件长度失败";
                                                    Threadingtips();
                                                    lab10 = (schedule + 1).ToString() + "步骤没收到应答";
                                                }
                                            }
                                        }
                                        break;
                                    case 3:  //----------------------------------发送文件CRC校验
                                        // This check runs once before the CRC frame is built, and
                                        // again before each attempt below.
                                        if (cancellation != null && cancellation.IsCancellationRequested)
                                            cancellation.ThrowIfCancellationRequested();

                                        lab21 = "发送文件CRC校验";
                                        Threadingtips();
                                        // The file CRC-32 is padded to 8 hex digits so that the
                                        // four substrings below always exist. For example,
                                        // "1a2b3c" becomes "001a2b3c".
                                        string string_crc_binary = CRC32.GetFileCRC32(cn.filename).PadLeft(8, '0');
                                        // The frame is 11 bytes: address, 0x17, subfunction 0x03,
                                        // data length 0x0004, the CRC-32 most significant byte
                                        // first, and then the Modbus CRC of the first 9 bytes.
                                        byte[] byte_updateCRC32All = new byte[11];
                                        byte[] byte_updateCRC32InvalidBytes = new byte[9];
                                        // The address is cast to a byte, so the frame carries only
                                        // its low 8 bits.
                                        byte_updateCRC32All[0] = (byte)Convert.ToInt32(DeviceModbus1);
                                        byte_updateCRC32All[1] = 0x17;
                                        byte_updateCRC32All[2] = 0x03;
                                        byte_updateCRC32All[3] = 0x00;
                                        byte_updateCRC32All[4] = 0x04;
                                        // Each pair of hex digits of the padded CRC-32 is parsed
                                        // into one byte. For example, "001a2b3c" gives 0x00, 0x1A,
                                        // 0x2B and 0x3C in bytes 5 to 8.
                                        byte_updateCRC32All[5] = (byte)Convert.ToInt32(string_crc_binary.Substring(0, 2), 16);
                                        byte_updateCRC32All[6] = (byte)Convert.ToInt32(string_crc_binary.Substring(2, 2), 16);
                                        byte_updateCRC32All[7] = (byte)Convert.ToInt32(string_crc_binary.Substring(4, 2), 16);
                                        byte_updateCRC32All[8] = (byte)Convert.ToInt32(string_crc_binary.Substring(6, 2), 16);
                                        // `crcHL` receives only the first 9 bytes, so the two CRC
                                        // slots, which are still zero, are not included in the
                                        // checksum.
                                        Array.Copy(byte_updateCRC32All, 0, byte_updateCRC32InvalidBytes, 0, 9);
                                        // `crcHL` returns two hex strings. They are parsed back
                                        // into bytes and stored in the last two slots in the same
                                        // order used for the text frames.
                                        string[] string_updateCRC32 = crcHL(byte_updateCRC32InvalidBytes);
                                        byte_updateCRC32All[9] = (byte)Convert.ToInt32(string_updateCRC32[0], 16);
                                        byte_updateCRC32All[10] = (byte)Convert.ToInt32(string_updateCRC32[1], 16);
                                        // The frame is built once before the attempts, so every
                                        // retry writes identical bytes.
                                        for (int crcAttempt = 0; crcAttempt <= 6; crcAttempt++)
                                        {
                                            if (cancellation != null && cancellation.IsCancellationRequested)
                                                cancellation.ThrowIfCancellationRequested();

                                            int waitCount = 0; string recv = ""; bool acknowledged = false;
                                            try
                                            {
                                                // This frame is written as raw bytes rather than
                                                // through `SendCharChar`-style hex sending. It is
                                                // logged as a hex dump when recording is on.
                                                serialPort1.Write(byte_updateCRC32All, 0, byte_updateCRC32All.Length);
                                                // The logging callback receives the frame as
                                                // dash-separated hex, the form
                                                // `BitConverter.ToString` produces. For example, a
                                                // frame starting 0x01, 0x17, 0x03 is logged as
                                                // "01-17-03".
                                                if (UC_RecordCommunicationLog.IsRecordFile) UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(BitConverter.ToString(byte_updateCRC32All), true);

                                                while (true)
                                                {
                                                    string r = sRecvDataText(serialPort1);
                                                    Thread.Sleep(5);
                                                    waitCount++;
                                                    if (r != null)
                                                    {
                                                        recv += r;
                                                        // The reply check matches the length step: 18
                                                        // characters, and the CRC of the first 14 characters
                                                        // must equal the last 4.
                                                        if (recv.Trim().Length == 18)
                                                        {
                                                            string[] arrayx23 = crcHL(crc.strToHexByte(recv.Substring(0, 14)));
                                                            string sss = recv.Substring(14, 4);

                                                            if (sss.Trim().ToUpper() == (arrayx23[0] + arrayx23[1]).Trim().ToUpper())
                                                            {
                                                                acknowledged = true;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                    if (waitCount == 200)
                                                    {
                                                        break;
                                                    }
                                                }
                                                if (acknowledged)
                                                {
                                                    string s = recv.Substring(2, 2);
                                                    if (s != "86" && s != "83" && s != "84" && s != "97")
                                                    {
                                                        // Success needs subfunction 0x03 echoed back. A
                                                        // valid reply with any other subfunction neither
                                                        // succeeds nor fails, and the next attempt resends
                                                        // the frame.
                                                        if (recv.Substring(2, 2) == "17" && recv.Substring(4, 2) == "03")
                                                        {
                                                            // `schedule` moves from 3 to 4, so `lab10` starts
                                                            // with 5.
                                                            schedule++;
                                                            lab10 = (schedule + 1).ToString() + "步骤成功";
                                                            break;
                                                        }
                                                    }
                                                    else if (s == "86" || s == "83" || s == "84" || s == "97")
                                                    {
                                                        // As in the earlier steps, an exception reply sets
                                                        // `schedule` to 0 and stops the sequence.
                                                        schedule = 0;
                                                        lab21 = "发送CRC校验失败";
                                                        Threadingtips();
                                                        lab10 = (schedule + 1).ToString() + "步骤失败";
                                                        fg = true;
                                                        break;
                                                    }
                                                }
                                                // Failing the seventh attempt does not break out,
                                                // but the loop has already reached its last attempt,
                                                // so the step ends there.
                                                if (crcAttempt >= 6)
                                                {
                                                    fg = true;
                                                    lab21 = "发送CRC校验失败";
                                                    Threadingtips();
                                                    lab10 = (schedule + 1).ToString() + "步骤没收到应答";
                                                }
                                            }
                                            catch (Exception e)
                                            {
                                                if (crcAttempt >= 6)
                                                {
                                                    fg = true;
                                                    lab21 = "发送CRC校验失败";
                                                    Threadingtips();
                                                    lab10 = (schedule + 1).ToString() + "步骤没收到应答";
                                                }
                                            }
                                        }
                                        break;
                                    case 4:  //----------------------------------准备升级
                                        if (cancellation != null && cancellation.IsCancellationRequested)
                                            cancellation.ThrowIfCancellationRequested();

                                        lab21 = "擦除外部Flash";
                                        Threadingtips();
                                        // The erase command is function 0x17, subfunction 0x04,
                                        // data length 2, value 0. Both send modes below use the
                                        // same frame and differ only in logging on error.
                                        string text9 = string.Format(Convert.ToInt32(DeviceModbus1).ToString("x2") + "170400020000", Array.Empty<object>());
                                        byte[] array13 = crc.strToHexByte(text9);
                                        string[] array14 = crcHL(array13);
                                        string text10 = string.Format(Convert.ToInt32(DeviceModbus1).ToString("x2") + "170400020000{0}{1}", array14[0], array14[1]);
                                        // The send mode comes from `CommonHelper.sendRecordType`.
                                        // Only the three modes named below send the erase frame.
                                        switch (CommonHelper.sendRecordType)
                                        {
                                            case SendRecordType.SendRecord: // what RecordFileCustomAutoupdateNoSerialNoSearchPortBaud sets for an update
                                            case SendRecordType.Original:
                                                #region 原始模式
                                                // There are seven attempts, each preceded by a
                                                // cancellation check. An exception inside an attempt
                                                // is caught and the loop moves on without setting
                                                // `fg`. If all seven throw, the step ends with
                                                // `schedule` still at 4 and the next pass runs it
                                                // again.
                                                for (int eraseAttempt = 0; eraseAttempt <= 6; eraseAttempt++)
                                                {
                                                    if (cancellation != null && cancellation.IsCancellationRequested)
                                                        cancellation.ThrowIfCancellationRequested();

                                                    int waitCount = 0; string recv = ""; bool acknowledged = false;
                                                    try
                                                    {
                                                        if (serialPort1.IsOpen)
                                                        {
                                                            SerialPortSendChar(text10, serialPort1);
                                                        }
                                                        while (true)
                                                        {
                                                            // Here the read comes before the 10 ms pause. In the
                                                            // transfer step the pause comes first.
                                                            string r = sRecvDataText(serialPort1);
                                                            // The erase step polls at 10 ms for up to 250 polls,
                                                            // at least 2.5 seconds per attempt. This gives the
                                                            // device longer than the other steps to answer.
                                                            Thread.Sleep(10);
                                                            waitCount++;
                                                            if (r != null)
                                                            {
                                                                recv += r;
                                                                if (recv.Trim().Length == 18)
                                                                {
                                                                    string[] array10 = crcHL(crc.strToHexByte(recv.Substring(0, 14)));
                                                                    string text8 = recv.Substring(14, 4);

                                                                    if (text8.Trim().ToUpper() == (array10[0] + array10[1]).Trim().ToUpper())
                                                                    {
                                                                        acknowledged = true;
                                                                        // After the erase is acknowledged, this call reads a
                                                                        // further exchange that sets `IsEraserData`. That
                                                                        // value picks the block size for step 5: 1 gives
                                                                        // 1024-byte blocks, 0 gives 256. Any other value
                                                                        // leaves `sendDataLength` as it was.
                                                                        getdataUse256lengthOrMoreWithNoBaud(3, 192, "9", serialPort1);//控制解析进度条的
                                                                        // `Debug.WriteLine` calls are compiled only in
                                                                        // builds with DEBUG defined, so this trace of
                                                                        // `IsEraserData` appears only in such builds.
                                                                        Debug.WriteLine(string.Format("IsEraserData 当前的值为 :{0}", IsEraserData));
                                                                        int n = IsEraserData;
                                                                        if (n == 1)
                                                                            sendDataLength = 1024;
                                                                        else if (n == 0)
                                                                            sendDataLength = 256;
                                                                        // The 5 ms pause comes after the exchange that reads
                                                                        // `IsEraserData` and before the reply is checked.
                                                                        Thread.Sleep(5);
                                                                        break;
                                                                    }
                                                                }
                                                            }
                                                            // 250 polls with a 10 ms pause each make at least
                                                            // 2.5 seconds of waiting per attempt.
                                                            if (waitCount == 250)
                                                            {
                                                                break;
                                                            }
                                                        }
                                                        if (acknowledged)
                                                        {
                                                            string sss = recv.Substring(2, 2);
                                                            if (sss != "86" && sss != "83" && sss != "84" && sss != "97")
                                                            {
                                                                // A valid reply with the wrong function or
                                                                // subfunction is not counted here. The attempt loop
                                                                // simply goes round again.
                                                                if (recv.Substring(2, 2) == "17" && recv.Substring(4, 2) == "04")
                                                                {
                                                                    // `schedule` moves from 4 to 5, so `lab10` starts
                                                                    // with 6. The next pass runs the transfer with the
                                                                    // block size chosen above.
                                                                    schedule++;
                                                                    lab10 = (schedule + 1).ToString() + "步骤成功";
                                                                    break;
                                                                }
                                                            }
                                                            else if (sss == "86" || sss == "83" || sss == "84" || sss == "97")
                                                            {
                                                                schedule = 0;
                                                                lab21 = "擦除外部Flash失败";
                                                                Threadingtips();
                                                                lab10 = (schedule + 1).ToString() + "步骤失败";
                                                                fg = true;
                                                                break;
                                                            }
                                                        }
                                                        // The failure after the seventh attempt does not
                                                        // break, but that attempt is already the last.
                                                        if (eraseAttempt >= 6)
                                                        {
                                                            fg = true;
                                                            lab21 = "擦除外部Flash失败";
                                                            Threadingtips();
                                                            lab10 = (schedule + 1).ToString() + "步骤没收到应答";
                                                        }
                                                    }
                                                    catch (Exception e)
                                                    {
                                                    }
                                                }
                                                #endregion
                                                break;
                                            case SendRecordType.WriteHexString:
                                                #region 二进制16进制的文本
                                                // This mode repeats the attempts above with the same
                                                // frame, timing and reply checks.
                                                for (int eraseAttempt = 0; eraseAttempt <= 6; eraseAttempt++)
                                                {
                                                    if (cancellation != null && cancellation.IsCancellationRequested)
                                                        cancellation.ThrowIfCancellationRequested();

                                                    int waitCount = 0; string recv = ""; bool acknowledged = false;
                                                    try
                                                    {
                                                        if (serialPort1.IsOpen)
                                                        {
                                                            SerialPortSendChar(text10, serialPort1);
                                                        }
                                                        while (true)
                                                        {
                                                            string r = sRecvDataText(serialPort1);
                                                            Thread.Sleep(10);
                                                            waitCount++;
                                                            if (r != null)
                                                            {
                                                                recv += r;
                                                                if (recv.Trim().Length == 18)
                                                                {
                                                                    string[] array10 = crcHL(crc.strToHexByte(recv.Substring(0, 14)));
                                                                    string text8 = recv.Substring(14, 4);

                                                                    if (text8.Trim().ToUpper() == (array10[0] + array10[1]).Trim().ToUpper())
                                                                    {
                                                                        acknowledged = true;
                                                                        getdataUse256lengthOrMoreWithNoBaud(3, 192, "9", serialPort1);//控制解析进度条的
                                                                        Debug.WriteLine(string.Format("IsEraserData 当前的值为 :{0}", IsEraserData));
                                                                        int n = IsEraserData;
                                                                        if (n == 1)
                                                                            sendDataLength = 1024;
                                                                        else if (n == 0)
                                                                            sendDataLength = 256;
                                                                        Thread.Sleep(5);
                                                                        break;
                                                                    }
                                                                }
                                                            }
                                                            if (waitCount == 250)
                                                            {
                                                                break;
                                                            }
                                                        }
                                                        if (acknowledged)
                                                        {
                                                            string sss = recv.Substring(2, 2);
                                                            if (sss != "86" && sss != "83" && sss != "84" && sss != "97")
                                                            {
                                                                if (recv.Substring(2, 2) == "17" && recv.Substring(4, 2) == "04")
                                                                {
                                                                    schedule++;
                                                                    lab10 = (schedule + 1).ToString() + "步骤成功";
                                                                    break;
                                                                }
                                                            }
                                                            else if (sss == "86" || sss == "83" || sss == "84" || sss == "97")
                                                            {
                                                                schedule = 0;
                                                                lab21 = "擦除外部Flash失败";
                                                                Threadingtips();
                                                                lab10 = (schedule + 1).ToString() + "步骤失败";
                                                                fg = true;
                                                                break;
                                                            }
                                                        }
                                                        if (eraseAttempt >= 6)
                                                        {
                                                            fg = true;
                                                            lab21 = "擦除外部Flash失败";
                                                            Threadingtips();
                                                            lab10 = (schedule + 1).ToString() + "步骤没收到应答";
                                                        }
                                                    }
                                                    catch (Exception e)
                                                    {
                                                        // Here exceptions from an attempt are logged at
                                                        // debug level, and the attempt loop continues.
                                                        DuiHelperLog.WriteErrorLog(e, LogType.Debug);
                                                    }
                                                }
                                                #endregion
                                                break;
                                            // For any other send mode the erase step does nothing
                                            // and `schedule` stays at 4. The remaining passes then
                                            // reach this case again without advancing.
                                            default:
                                                break;
                                        }
                                        break;
                                    case 5:  //----------------------------------正在发送数据
                                        if (cancellation != null && cancellation.IsCancellationRequested)
                                            cancellation.ThrowIfCancellationRequested();

                                        // This check runs once before the packet is prepared. Each
                                        // block below checks again before it is sent.
                                        lab21 = "正在更新外部Flash";
                                        Threadingtips();
                                        // `packetHigh` and `packetLow` together form the 16-bit
                                        // block number sent in each packet. `retryCount` counts
                                        // consecutive failures of the current block only.
                                        int retryCount = 0; int packetHigh = 0; int packetLow = 0; bool hasTail = false; byte[] packet = null;
                                        // A full packet is 7 header bytes, the data block, and 2
                                        // CRC bytes: 265 for 256-byte blocks and 1033 for
                                        // 1024-byte blocks. Any size other than 256 takes the 1024
                                        // layout.
                                        if (sendDataLength == 256)
                                        {
                                            packet = new byte[265];
                                        }
                                        else
                                        {
                                            packet = new byte[1033];
                                        }

                                        // Bytes 0 to 2 are the same for every packet of the
                                        // transfer: address, function 0x17 and subfunction 0x05.
                                        packet[0] = (byte)Convert.ToInt32(DeviceModbus1);
                                        packet[1] = 0x17;
                                        packet[2] = 0x05;
                                        // Bytes 3–4 are the data length, 0x0102 = 258. That is 256
                                        // data bytes plus the 2-byte block number. The 1024 path
                                        // later overwrites this with 0x0402 = 1026.
                                        packet[3] = 0x01;
                                        packet[4] = 0x02;

                                        // `readhexfile` fills `bfile`. When it returns false,
                                        // nothing is sent, `schedule` stays at 5, and later passes
                                        // try this step again.
                                        if (readhexfile(cn.filename))
                                        {
                                            // `sendDataLength` was chosen by the erase step. A
                                            // value of 256 takes this branch, and every other
                                            // value takes the 1024-byte branch.
                                            if (sendDataLength == 256)
                                            {
                                                // The file is split into whole blocks plus a shorter
                                                // tail. For example, 70000 bytes give 273 blocks of
                                                // 256 and a tail of 112.
                                                int blockCount = Convert.ToInt32(bfile.Length / 256);
                                                int remainder = Convert.ToInt32(bfile.Length % 256);
                                                // The CRC covers the first 263 bytes, which are the
                                                // header, block number and data, so the two trailing
                                                // bytes are excluded.
                                                byte[] crcBuffer = new byte[263];
                                                // `waitCount` is declared once for the whole
                                                // transfer and set to 0 before each reply wait.
                                                int waitCount = 0;
                                                int tailWaitCount;
                                                int blockIndex = 0;
                                                // The loop ends when all full blocks are
                                                // acknowledged, or by a `break` after five failed
                                                // sends of one block, or at the last block when the
                                                // file has no tail.
                                                while (blockIndex < blockCount)
                                                {
                                                    if (cancellation != null && cancellation.IsCancellationRequested)
                                                        cancellation.ThrowIfCancellationRequested();

                                                    string recv = ""; bool acknowledged = false;
                                                    // The packet buffer is reused for every block. Only
                                                    // the block number, data and CRC change between
                                                    // sends.
                                                    packet[5] = (byte)packetHigh;
                                                    packet[6] = (byte)packetLow;
                                                    // Block `blockIndex` is taken from offset
                                                    // `blockIndex` × 256. For example, index 2 copies
                                                    // bytes 512 to 767 into packet bytes 7 to 262.
                                                    Array.Copy(bfile, blockIndex * 256, packet, 7, 256);
                                                    Array.Copy(packet, 0, crcBuffer, 0, 263);
                                                    string[] packetCrc = crcHL(crcBuffer);
                                                    // The two CRC strings are parsed into the last two
                                                    // packet bytes, 263 and 264, in index order.
                                                    packet[263] = (byte)Convert.ToInt32(packetCrc[0], 16);
                                                    packet[264] = (byte)Convert.ToInt32(packetCrc[1], 16);
                                                    if (serialPort1.IsOpen)
                                                    {
                                                        try
                                                        {
                                                            // A failed write is only logged and does not stop
                                                            // the block. The reply wait below then finds
                                                            // nothing, and the send counts as one failure for
                                                            // `retryCount`.
                                                            serialPort1.Write(packet, 0, packet.Length);
                                                            if (UC_RecordCommunicationLog.IsRecordFile)
                                                            {
                                                                string sendUpdateString = BitConverter.ToString(packet);
                                                                UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(sendUpdateString, true);
                                                                // The tuple carries the hex dump as its fifth item
                                                                // and the text "RemoveSetBaud" as its sixth. It is
                                                                // passed to `HelpAction.OnAfterAddData` only when a
                                                                // handler is attached.
                                                                Tuple<string, string, string, string, string, string, object> tuple1 = new Tuple<string, string, string, string, string, string, object>("ModuleTypeName", "S", "", "", sendUpdateString, "RemoveSetBaud", null);
                                                                HelpAction.OnAfterAddData?.Invoke(tuple1);
                                                            }
                                                            // A second callback receives the same dump together
                                                            // with the port. This also happens only while
                                                            // recording is on.
                                                            if (UC_RecordCommunicationLog.IsRecordFile) UC_RecordCommunicationLog.OnActionGetReceivedDataThroughSerialPort?.Invoke(BitConverter.ToString(packet), serialPort1, true);
                                                        }
                                                        catch (Exception e)
                                                        {
                                                            DuiHelperLog.WriteLog("串口发送数据失败：" + e.Message);
                                                        }
                                                    }
                                                    // Progress is reported in blocks. The tail packet is
                                                    // not counted in `dLenTotal`.
                                                    dLenTotal = blockCount;
                                                    // For a file of 273 full blocks, `dLenCurr` runs
                                                    // from 1 to 273. A resent block reports the same
                                                    // value again.
                                                    dLenCurr = blockIndex + 1;
                                                    // When the file divides evenly into blocks,
                                                    // `schedule` is set to 6 before the acknowledgement
                                                    // arrives. A failure is then stopped by `fg`, not by
                                                    // `schedule`.
                                                    if (remainder == 0)
                                                    {
                                                        schedule = 6;
                                                    }
                                                    // The progress update runs after the send and before
                                                    // the reply wait, so the bar moves as each block
                                                    // goes out, not when it is confirmed.
                                                    ThreadingProgressRate();//进度条
                                                    waitCount = 0;
                                                    while (true)
                                                    {
                                                        // Each poll pauses 10 ms before it reads.
                                                        Thread.Sleep(10);
                                                        string r = sRecvDataText(serialPort1);
                                                        waitCount++;
                                                        if (r != null)
                                                        {
                                                            recv += r;
                                                            // An acknowledgement must be 18 characters, echo
                                                            // 0x17/0x05, carry a matching CRC, and return the
                                                            // block number in its fifth and sixth bytes.
                                                            // Otherwise the same block is sent again.
                                                            if (recv.Trim().Length == 18)
                                                            {
                                                                if (recv.Substring(2, 2) == "17" && recv.Substring(4, 2) == "05")
                                                                {
                                                                    string[] recvCrc = crcHL(crc.strToHexByte(recv.Substring(0, 14)));
                                                                    string recvCrcText = recv.Substring(14, 4);
                                                                    if (recvCrcText.Trim().ToUpper() == (recvCrc[0] + recvCrc[1]).Trim().ToUpper())
                                                                    {
                                                                        // Characters 10 to 13 are reply bytes 5 and 6, the
                                                                        // echoed block number. For example, the block with
                                                                        // index 300 must be echoed as "01" and "2C".
                                                                        if (Convert.ToInt32(recv.Substring(10, 2), 16) == packetHigh && Convert.ToInt32(recv.Substring(12, 2), 16) == packetLow)
                                                                        {
                                                                            acknowledged = true;
                                                                            Thread.Sleep(5);
                                                                            break;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            else if (recv.Trim().Length > 18)
                                                            {
                                                                // Text longer than 18 characters cannot become a
                                                                // valid acknowledgement. The wait pauses two seconds
                                                                // and then ends without success, so the block counts
                                                                // as a failed send and is sent again.
                                                                Thread.Sleep(2000);
                                                                break;
                                                            }
                                                        }
                                                        // The test is `>`, so the wait ends after 201 polls,
                                                        // about two seconds at 10 ms each.
                                                        if (waitCount > 200)
                                                        {
                                                            break;
                                                        }
                                                    }
                                                    if (acknowledged)
                                                    {
                                                        // On acknowledgement the block index and the wire
                                                        // block number advance together, and the failure
                                                        // count for the new block starts again at 0.
                                                        blockIndex++;
                                                        packetLow++;
                                                        retryCount = 0;
                                                        // The low byte carries into the high byte at 256.
                                                        // For example, the block with index 300 is sent as
                                                        // high 1, low 44.
                                                        if (packetLow == 256)
                                                        {
                                                            packetHigh++;
                                                            packetLow = 0;
                                                        }
                                                        // `hasTail` is set only after the last full block is
                                                        // acknowledged, so the tail is never sent after a
                                                        // failed transfer.
                                                        if (blockIndex == blockCount && remainder != 0)
                                                        {
                                                            // `hasTail` is set only when the last full block is
                                                            // confirmed and the file has a remainder.
                                                            hasTail = true;
                                                        }
                                                        if (blockIndex == blockCount && remainder == 0)
                                                        {
                                                            // With no remainder, the last confirmed block ends
                                                            // the transfer, and `schedule` 6 sends the next pass
                                                            // to the end step.
                                                            schedule = 6;
                                                            break;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // `retryCount` counts consecutive failures of the
                                                        // same block. It is reset on every acknowledgement.
                                                        retryCount++;
                                                        // Five consecutive unacknowledged sends of the same
                                                        // block end the update. A success in between resets
                                                        // the count.
                                                        if (retryCount == 5)
                                                        {
                                                            fg = true;
                                                            lab21 = "更新外部Flash失败";
                                                            Threadingtips();
                                                            // `schedule` is normally 5 at this point, so `lab10`
                                                            // starts with 6. When the file has no remainder it
                                                            // was already set to 6, and the label starts with 7.
                                                            lab10 = (schedule + 1).ToString() + "步骤失败";
                                                            break;
                                                        }
                                                    }
                                                }
                                                // The tail wait count is reset before the tail
                                                // section whether or not a tail is sent.
                                                tailWaitCount = 0;
                                                // The second condition covers files smaller than one
                                                // block, where the loop above never runs and the
                                                // tail is the only packet.
                                                if (hasTail || blockCount == 0 && remainder > 0)
                                                {
                                                    if (remainder != 0)
                                                    {
                                                        // The tail packet has the same layout with only
                                                        // `remainder` data bytes, so its length is
                                                        // `remainder` + 9 and its CRC covers `remainder` + 7
                                                        // bytes.
                                                        byte[] tailPacket = new byte[remainder + 9];
                                                        byte[] tailCrcBuffer = new byte[remainder + 7];

                                                        tailPacket[0] = (byte)Convert.ToInt32(DeviceModbus1);
                                                        tailPacket[1] = 0x17;
                                                        tailPacket[2] = 0x05;
                                                        // The length field is `remainder` + 2, split into
                                                        // high and low bytes. With 256-byte blocks,
                                                        // `remainder` is at most 255, so the high byte
                                                        // becomes 1 only for remainders of 254 or 255. For
                                                        // example, 255 gives 257 = 0x0101.
                                                        if (remainder + 2 >= 256)
                                                        {
                                                            tailPacket[3] = 0x01;
                                                            tailPacket[4] = (byte)(remainder + 2 - 256);
                                                        }
                                                        else
                                                        {
                                                            tailPacket[3] = 0x00;
                                                            tailPacket[4] = (byte)(remainder + 2);
                                                        }

                                                        // The tail uses the block number that follows the
                                                        // last full block, because the counters were
                                                        // advanced when that block was acknowledged.
                                                        tailPacket[5] = (byte)packetHigh;
                                                        tailPacket[6] = (byte)packetLow;
                                                        // The tail data starts right after the last full
                                                        // block. For example, 70000 bytes copy bytes 69888
                                                        // to 69999, 112 bytes in all.
                                                        Array.Copy(bfile, blockCount * 256, tailPacket, 7, remainder);
                                                        Array.Copy(tailPacket, 0, tailCrcBuffer, 0, tailCrcBuffer.Length);
                                                        // The tail CRC covers `remainder` + 7 bytes. For a
                                                        // tail of 112 it covers 119 bytes, and the packet is
                                                        // 121 bytes long.
                                                        string[] array34 = crcHL(tailCrcBuffer);
                                                        tailPacket[tailPacket.Length - 2] = (byte)Convert.ToInt32(array34[0], 16);
                                                        tailPacket[tailPacket.Length - 1] = (byte)Convert.ToInt32(array34[1], 16);
                                                        if (serialPort1.IsOpen)
                                                        {
                                                            // This first tail write is not inside a try, so a
                                                            // write exception reaches the outer catch and ends
                                                            // the run.
                                                            serialPort1.Write(tailPacket, 0, tailPacket.Length);
                                                            if (UC_RecordCommunicationLog.IsRecordFile) UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(BitConverter.ToString(tailPacket), true);
                                                        }
                                                        // There are up to four waits for the tail
                                                        // acknowledgement. After each one that fails, the
                                                        // tail is rebuilt and written again. After the
                                                        // fourth wait fails, the update is marked as failed.
                                                        for (int tailAttempt = 0; tailAttempt <= 3; tailAttempt++)
                                                        {
                                                            // Each wait for the tail acknowledgement starts with
                                                            // an empty buffer and a poll count of 0.
                                                            tailWaitCount = 0;
                                                            string tailRecv = ""; bool tailAcknowledged = false;
                                                            while (true)
                                                            {
                                                                // In this wait the read comes before the 10 ms
                                                                // pause, and the limit is 250 polls, at least 2.5
                                                                // seconds.
                                                                string r = sRecvDataText(serialPort1);
                                                                Thread.Sleep(10);
                                                                tailWaitCount++;
                                                                if (r != null)
                                                                {
                                                                    tailRecv += r;
                                                                    // The tail acknowledgement is checked for length,
                                                                    // function, subfunction and CRC. Unlike full blocks,
                                                                    // its block number is not compared.
                                                                    if (tailRecv.Trim().Length == 18)
                                                                    {
                                                                        if (tailRecv.Substring(2, 2) == "17" && tailRecv.Substring(4, 2) == "05")
                                                                        {
                                                                            string[] tailCrc = crcHL(crc.strToHexByte(tailRecv.Substring(0, 14)));
                                                                            string tailCrcText = tailRecv.Substring(14, 4);
                                                                            if (tailCrcText.Trim().ToUpper() == (tailCrc[0] + tailCrc[1]).Trim().ToUpper())
                                                                            {
                                                                                tailAcknowledged = true;
                                                                                Thread.Sleep(5);
                                                                                break;
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                                // The tail wait stops at exactly 250 polls. Text
                                                                // longer than 18 characters has no early exit here,
                                                                // so such a wait runs to the limit.
                                                                if (tailWaitCount == 250)
                                                                {
                                                                    break;
                                                                }
                                                            }

                                                            if (!tailAcknowledged)
                                                            {
                                                                // The resent tail is rebuilt from `bfile` with the
                                                                // same block number, length and CRC rules as the
                                                                // first tail send.
                                                                byte[] retryPacket = new byte[remainder + 9];
                                                                byte[] retryCrcBuffer = new byte[remainder + 7];
                                                                retryPacket[0] = (byte)Convert.ToInt32(DeviceModbus1);
                                                                retryPacket[1] = 0x17;
                                                                retryPacket[2] = 0x05;
                                                                if (remainder + 2 >= 256)
                                                                {
                                                                    retryPacket[3] = 0x01;
                                                                    retryPacket[4] = (byte)(remainder + 2 - 256);
                                                                }
                                                                else
                                                                {
                                                                    tailPacket[3] = 0x00;
                                                                    retryPacket[4] = (byte)(remainder + 2);
                                                                }
                                                                retryPacket[5] = (byte)packetHigh;
                                                                retryPacket[6] = (byte)packetLow;
                                                                Array.Copy(bfile, blockCount * 256, retryPacket, 7, remainder);
                                                                Array.Copy(retryPacket, 0, retryCrcBuffer, 0, retryCrcBuffer.Length);
                                                                string[] retryCrc = crcHL(retryCrcBuffer);
                                                                retryPacket[retryPacket.Length - 2] = (byte)Convert.ToInt32(retryCrc[0], 16);
                                                                retryPacket[retryPacket.Length - 1] = (byte)Convert.ToInt32(retryCrc[1], 16);
                                                                if (serialPort1.IsOpen)
                                                                {
                                                                    serialPort1.Write(retryPacket, 0, retryPacket.Length);
                                                                    if (UC_RecordCommunicationLog.IsRecordFile) UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(BitConverter.ToString(retryPacket), true);
                                                                }
                                                                // On the fourth failed wait, the rebuilt tail has
                                                                // already been written when the failure is recorded,
                                                                // and no wait follows that write.
                                                                if (tailAttempt == 3)
                                                                {
                                                                    fg = true;
                                                                    lab21 = "更新外部Flash失败";
                                                                    Threadingtips();
                                                                    lab10 = (schedule + 1).ToString() + "步骤失败";
                                                                    break;
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // A confirmed tail is the last packet, so the
                                                                // sequence moves to the end step.
                                                                schedule = 6;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                packet[3] = 0x04;
                                                packet[4] = 0x02;
                                                // The same scheme is used with 1024-byte blocks. For
                                                // example, 70000 bytes give 68 blocks and a tail of
                                                // 368.
                                                int blockCount = Convert.ToInt32(bfile.Length / 1024);
                                                // The remainder can be up to 1023 bytes, so the tail
                                                // length field can go well past 255 and needs both
                                                // length bytes.
                                                int remainder = Convert.ToInt32(bfile.Length % 1024);
                                                // The CRC covers the first 1031 bytes: 7 header
                                                // bytes plus 1024 data bytes.
                                                byte[] crcBuffer = new byte[1031];
                                                int waitCount = 0;
                                                int tailWaitCount;
                                                int blockIndex = 0;
                                                while (blockIndex < blockCount)
                                                {
                                                    if (cancellation != null && cancellation.IsCancellationRequested)
                                                        cancellation.ThrowIfCancellationRequested();

                                                    string recv = ""; bool acknowledged = false;
                                                    packet[5] = (byte)packetHigh;
                                                    packet[6] = (byte)packetLow;
                                                    // Block `blockIndex` is taken from offset
                                                    // `blockIndex` × 1024. For example, index 2 copies
                                                    // bytes 2048 to 3071 into packet bytes 7 to 1030.
                                                    Array.Copy(bfile, blockIndex * 1024, packet, 7, 1024);
                                                    Array.Copy(packet, 0, crcBuffer, 0, 1031);
                                                    string[] packetCrc = crcHL(crcBuffer);
                                                    // The CRC strings are parsed into packet bytes 1031
                                                    // and 1032, the last two of the 1033-byte packet.
                                                    packet[1031] = (byte)Convert.ToInt32(packetCrc[0], 16);
                                                    packet[1032] = (byte)Convert.ToInt32(packetCrc[1], 16);
                                                    if (serialPort1.IsOpen)
                                                    {
                                                        try
                                                        {
                                                            serialPort1.Write(packet, 0, packet.Length);
                                                            if (UC_RecordCommunicationLog.IsRecordFile)
                                                            {
                                                                string sendUpdateString = BitConverter.ToString(packet);
                                                                UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(sendUpdateString, true);
                                                                Tuple<string, string, string, string, string, string, object> tuple1 = new Tuple<string, string, string, string, string, string, object>("ModuleTypeName", "S", "", "", sendUpdateString, "RemoveSetBaud", null);
                                                                HelpAction.OnAfterAddData?.Invoke(tuple1);
                                                            }
                                                        }
                                                        catch (Exception e)
                                                        {
                                                            // Write exceptions on this path are logged in full.
                                                            // The 256-byte path logs only the message. Either
                                                            // way the reply wait then counts the block as a
                                                            // failed send.
                                                            DuiHelperLog.WriteErrorLog(e, LogType.Debug);
                                                        }
                                                    }
                                                    // Progress is again counted in full blocks. For 68
                                                    // blocks, `dLenCurr` runs from 1 to 68.
                                                    dLenTotal = blockCount;
                                                    dLenCurr = blockIndex + 1;
                                                    if (remainder == 0)
                                                    {
                                                        schedule = 6;
                                                    }
                                                    // As in the 256-byte path, the progress update runs
                                                    // before the reply wait for the block.
                                                    ThreadingProgressRate();//进度条
                                                    waitCount = 0;
                                                    while (true)
                                                    {
                                                        Thread.Sleep(10);
                                                        string r = sRecvDataText(serialPort1);
                                                        waitCount++;
                                                        if (r != null)
                                                        {
                                                            recv += r;
                                                            if (recv.Trim().Length == 18)
                                                            {
                                                                if (recv.Substring(2, 2) == "17" && recv.Substring(4, 2) == "05")
                                                                {
                                                                    string[] recvCrc = crcHL(crc.strToHexByte(recv.Substring(0, 14)));
                                                                    string recvCrcText = recv.Substring(14, 4);
                                                                    if (recvCrcText.Trim().ToUpper() == (recvCrc[0] + recvCrc[1]).Trim().ToUpper())
                                                                    {
                                                                        // The same acknowledgement rule as the 256-byte path
                                                                        // applies: 18 characters, an echo of 0x17 and 0x05,
                                                                        // a matching CRC, and the echoed block number in
                                                                        // bytes 5 and 6.
                                                                        if (Convert.ToInt32(recv.Substring(10, 2), 16) == packetHigh && Convert.ToInt32(recv.Substring(12, 2), 16) == packetLow)
                                                                        {
                                                                            acknowledged = true;
                                                                            Thread.Sleep(5);
                                                                            break;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            else if (recv.Trim().Length > 18)
                                                            {
                                                                // Text longer than 18 characters ends the wait after
                                                                // a two-second pause, and the block counts as a
                                                                // failed send.
                                                                Thread.Sleep(2000);
                                                                break;
                                                            }
                                                        }
                                                        if (waitCount > 200)
                                                        {
                                                            break;
                                                        }
                                                    }
                                                    if (acknowledged)
                                                    {
                                                        blockIndex++;
                                                        packetLow++;
                                                        retryCount = 0;
                                                        // With 1024-byte blocks, the low byte first carries
                                                        // after 256 blocks, which is 256 KiB of data.
                                                        if (packetLow == 256)
                                                        {
                                                            packetHigh++;
                                                            packetLow = 0;
                                                        }
                                                        if (blockIndex == blockCount && remainder != 0)
                                                        {
                                                            hasTail = true;
                                                        }
                                                        if (blockIndex == blockCount && remainder == 0)
                                                        {
                                                            schedule = 6;
                                                            break;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        retryCount++;
                                                        // Five consecutive failures of one block stop the
                                                        // update. The tail section is then skipped, because
                                                        // `hasTail` is false and `blockCount` is not 0.
                                                        if (retryCount == 5)
                                                        {
                                                            fg = true;
                                                            lab21 = "更新外部Flash失败";
                                                            Threadingtips();
                                                            lab10 = (schedule + 1).ToString() + "步骤失败";
                                                            break;
                                                        }
                                                    }
                                                }
                                                tailWaitCount = 0;
                                                // A file smaller than one block sends only the tail.
                                                // For example, 500 bytes give `blockCount` 0 and
                                                // `remainder` 500, with block number 0.
                                                if (hasTail || blockCount == 0 && remainder > 0)
                                                {
                                                    if (remainder != 0)
                                                    {
                                                        // For a tail of 368 bytes the packet is 377 bytes
                                                        // long and its CRC covers the first 375.
                                                        byte[] tailPacket = new byte[remainder + 9];
                                                        byte[] tailCrcBuffer = new byte[remainder + 7];
                                                        tailPacket[0] = (byte)Convert.ToInt32(DeviceModbus1);
                                                        tailPacket[1] = 0x17;
                                                        tailPacket[2] = 0x05;
                                                        // `BitConverter` returns the bytes in machine order,
                                                        // which is little-endian on Windows. Index 1 is
                                                        // therefore the high byte. For example, a tail of
                                                        // 1000 bytes gives length 1002 = 0x03EA, sent as 03
                                                        // EA.
                                                        byte[] tailLength = BitConverter.GetBytes((ushort)(remainder + 2));
                                                        tailPacket[3] = tailLength[1];
                                                        tailPacket[4] = tailLength[0];
                                                        tailPacket[5] = (byte)packetHigh;
                                                        tailPacket[6] = (byte)packetLow;
                                                        Array.Copy(bfile, blockCount * 1024, tailPacket, 7, remainder);
                                                        Array.Copy(tailPacket, 0, tailCrcBuffer, 0, tailCrcBuffer.Length);
                                                        string[] tailPacketCrc = crcHL(tailCrcBuffer);
                                                        tailPacket[tailPacket.Length - 2] = (byte)Convert.ToInt32(tailPacketCrc[0], 16);
                                                        tailPacket[tailPacket.Length - 1] = (byte)Convert.ToInt32(tailPacketCrc[1], 16);
                                                        if (serialPort1.IsOpen)
                                                        {
                                                            // As in the 256-byte path, this first tail write is
                                                            // not inside a try.
                                                            serialPort1.Write(tailPacket, 0, tailPacket.Length);
                                                            if (UC_RecordCommunicationLog.IsRecordFile) UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(BitConverter.ToString(tailPacket), true);
                                                        }
                                                        // There are four waits for the tail acknowledgement.
                                                        // After each one that fails, the tail is rebuilt and
                                                        // written again.
                                                        for (int tailAttempt = 0; tailAttempt <= 3; tailAttempt++)
                                                        {
                                                            tailWaitCount = 0;
                                                            string tailRecv = ""; bool tailAcknowledged = false;
                                                            while (true)
                                                            {
                                                                string r = sRecvDataText(serialPort1);
                                                                Thread.Sleep(10);
                                                                tailWaitCount++;
                                                                if (r != null)
                                                                {
                                                                    tailRecv += r;
                                                                    if (tailRecv.Trim().Length == 18)
                                                                    {
                                                                        if (tailRecv.Substring(2, 2) == "17" && tailRecv.Substring(4, 2) == "05")
                                                                        {
                                                                            string[] tailCrc = crcHL(crc.strToHexByte(tailRecv.Substring(0, 14)));
                                                                            string tailCrcText = tailRecv.Substring(14, 4);
                                                                            if (tailCrcText.Trim().ToUpper() == (tailCrc[0] + tailCrc[1]).Trim().ToUpper())
                                                                            {
                                                                                tailAcknowledged = true;
                                                                                Thread.Sleep(5);
                                                                                break;
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                                if (tailWaitCount == 250)
                                                                {
                                                                    break;
                                                                }
                                                            }
                                                            if (!tailAcknowledged)
                                                            {
                                                                byte[] retryPacket = new byte[remainder + 9];
                                                                byte[] retryCrcBuffer = new byte[remainder + 7];
                                                                retryPacket[0] = (byte)Convert.ToInt32(DeviceModbus1);
                                                                retryPacket[1] = 0x17;
                                                                retryPacket[2] = 0x05;
                                                                // The retry length uses the same conversion as the
                                                                // first tail, so both carry the high byte first.
                                                                byte[] retryLength = BitConverter.GetBytes((ushort)(remainder + 2));
                                                                retryPacket[3] = retryLength[1];
                                                                retryPacket[4] = retryLength[0];
                                                                retryPacket[5] = (byte)packetHigh;
                                                                retryPacket[6] = (byte)packetLow;
                                                                Array.Copy(bfile, blockCount * 1024, retryPacket, 7, remainder);
                                                                Array.Copy(retryPacket, 0, retryCrcBuffer, 0, retryCrcBuffer.Length);
                                                                string[] retryCrc = crcHL(retryCrcBuffer);
                                                                retryPacket[retryPacket.Length - 2] = (byte)Convert.ToInt32(retryCrc[0], 16);
                                                                retryPacket[retryPacket.Length - 1] = (byte)Convert.ToInt32(retryCrc[1], 16);
                                                                if (serialPort1.IsOpen)
                                                                {
                                                                    serialPort1.Write(retryPacket, 0, retryPacket.Length);
                                                                    if (UC_RecordCommunicationLog.IsRecordFile) UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(BitConverter.ToString(retryPacket), true);
                                                                }
                                                                // After the fourth failed wait, the update is marked
                                                                // as failed with `schedule` still at 5, and `lab10`
                                                                // starts with 6.
                                                                if (tailAttempt == 3)
                                                                {
                                                                    fg = true;
                                                                    lab21 = "更新外部Flash失败";
                                                                    Threadingtips();
                                                                    lab10 = (schedule + 1).ToString() + "步骤失败";
                                                                    break;
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // A confirmed tail sends the next pass to the end
                                                                // step.
                                                                schedule = 6;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        break;
                                    case 6:  //----------------------------------等待结束
                                        if (cancellation != null && cancellation.IsCancellationRequested)
                                            cancellation.ThrowIfCancellationRequested();

                                        lab21 = "等待结束";
                                        Threadingtips();
                                        // The end command is function 0x17, subfunction 0x06, data
                                        // length 2, value 0, sent after the last data packet.
                                        string text11 = string.Format(Convert.ToInt32(DeviceModbus1).ToString("x2") + "170600020000", Array.Empty<object>());
                                        byte[] array17 = crc.strToHexByte(text11);
                                        string[] array18 = crcHL(array17);
                                        // The end frame is built once, so each attempt below
                                        // resends the same text.
                                        string text12 = string.Format(Convert.ToInt32(DeviceModbus1).ToString("x2") + "170600020000{0}{1}", array18[0], array18[1]);
                                        // An exception inside an attempt is caught without a
                                        // record, and the loop moves on. If all seven attempts
                                        // throw, `fg` stays false, `schedule` stays 6, and a later
                                        // pass runs the end step again.
                                        for (int endAttempt = 0; endAttempt <= 6; endAttempt++)
                                        {
                                            if (cancellation != null && cancellation.IsCancellationRequested)
                                                cancellation.ThrowIfCancellationRequested();

                                            int waitCount = 0; string recv = ""; bool acknowledged = false;
                                            try
                                            {
                                                if (serialPort1.IsOpen)
                                                {
                                                    SerialPortSendChar(text12, serialPort1);
                                                }

                                                while (true)
                                                {
                                                    string r = sRecvDataText(serialPort1);
                                                    // The end step polls at 5 ms for 200 polls, at least
                                                    // one second per attempt.
                                                    Thread.Sleep(5);
                                                    waitCount++;
                                                    if (r != null)
                                                    {
                                                        recv += r;
                                                        if (recv.Trim().Length == 18)
                                                        {
                                                            string[] array10 = crcHL(crc.strToHexByte(recv.Substring(0, 14)));
                                                            string text8 = recv.Substring(14, 4);
                                                            if (text8.Trim().ToUpper() == (array10[0] + array10[1]).Trim().ToUpper())
                                                            {
                                                                acknowledged = true;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                    if (waitCount == 200)
                                                    {
                                                        break;
                                                    }
                                                }

                                                if (acknowledged)
                                                {
                                                    // As before, characters 2 and 3 of the reply hold
                                                    // its function code.
                                                    string sss = recv.Substring(2, 2);
                                                    // An exception reply here sets `fg` without
                                                    // breaking, so the remaining attempts are still
                                                    // sent. The sequence then stops after this step.
                                                    if (sss != "86" && sss != "83" && sss != "84" && sss != "97")
                                                    {
                                                        // Success moves `schedule` from 6 to 7, so `lab10`
                                                        // starts with 8. No case handles 7, so any passes
                                                        // left in the step loop do nothing.
                                                        if (recv.Substring(2, 2) == "17" && recv.Substring(4, 2) == "06")
                                                        {
                                                            schedule++;
                                                            lab10 = (schedule + 1).ToString() + "步骤成功";
                                                            break;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        fg = true;
                                                    }
                                                }
                                                if (endAttempt >= 6)
                                                {
                                                    // No `break` follows, but this is the seventh
                                                    // attempt, so the step ends here with `schedule` at
                                                    // 6.
                                                    fg = true;
                                                    lab21 = "结束失败";
                                                    Threadingtips();
                                                    lab10 = (schedule + 1).ToString() + "步骤没收到应答";
                                                }
                                            }
                                            catch (Exception e)
                                            {
                                            }
                                        }
                                        break;
                                }

                                // A set `fg` leaves the step loop right after the case that set
                                // it. The pause, the button reset and the port close below still
                                // run.
                                if (fg) break;

                            }
                            // This pause comes after the sequence ends, whether it succeeded or
                            // failed, before the button label is put back on the UI thread.
                            Thread.Sleep(1500);
                            // The button text goes back to "更新" after every sequence that reaches
                            // this point, whether it passed or failed. An exception skips it.
                            HelperWin.UpdateUI(this, () =>
                            {
                                button_NotSetBaud.Text = "更新";
                            });
                        }

                        // The port is closed after every run that got past the file check,
                        // including failed and stopped ones. A cancellation or other exception
                        // skips this line because the outer catch takes over.
                        serialPort1.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // Cancellation and every other exception end here and are logged at debug level.
                // Both the button reset and the port close above are skipped.
                DuiHelperLog.WriteErrorLog(ex, LogType.Debug);
            }
            // This runs on every path out of the method, including after an exception is logged,
            // because it follows the outer try/catch.
            Threading();
        }
    }
}
