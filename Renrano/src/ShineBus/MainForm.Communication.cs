using Renrano.Component.Cls;
using Renrano.Core;
using Renrano.Core.Interface;
using Renrano.DuiHelpers;
using Renrano.ForWinform;
using ScottPlot.Plottables;
using ShineBus.Common;
using ShineBus.Model;
using ShineBus.UI;
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.IO;
using System.IO.Ports;
using System.Management;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Windows.Forms;
using static Renrano.Component.Cls.HelpAction;
using static ShineBus.SerialPortHelper.CRCHelper;


namespace ShineBus
{
    public partial class MainForm : Form, IApplication
    {
        /// <summary>
        /// Runs the whole update as a step machine: schedule picks the step, and a step that
        /// succeeds moves schedule on by one. isBreak ends the run early. Any exception thrown
        /// inside a step, including cancellation, lands in the outer catch, and Threading() still
        /// runs afterwards.
        /// </summary>
        private void program_removeSetBaud(SerialPort serialPort1, CancellationToken cancellation)
        {
            // Everything below shares this one try. An exception in any step, in the port
            // reconfiguration or from cancellation skips the remaining passes, the button reset
            // and the Close call at the end, so the port stays in whatever state the failing step
            // left it.
            try
            {

                // cr is used only to turn hex text into bytes through strToHexByte before crcHL
                // hashes them. It is created once and shared by every step of the run.
                CRC cr = new CRC();
                // Starting at 1 means the run begins with the readiness check and skips case 0,
                // which switches the baud rate. Case 0 only runs if schedule is set back to 0
                // before the next pass, and every path that sets 0 also sets isBreak.
                schedule = 1;
                // These result fields are cleared here so that a failed or cancelled run never
                // shows the rate or result left over from the previous run.
                sBaudrate = "";
                sResultProgressRate = "";
                // Every step converts deviceAdd with Convert.ToInt32 and writes it as two
                // lowercase hex digits, so address 17 becomes "11" at the front of each frame.
                // Text that is not a decimal number throws at that point, and the run ends in the
                // outer catch without any status text being set.
                string deviceAdd = CommonHelper.DeviceAdd;

                // When the port is closed, nothing is sent, the port is not closed here, and only
                // Threading() runs at the end.
                if (serialPort1.IsOpen)
                {
                    // An empty file box stops the run before anything is written to the device.
                    // The prompt language follows the text of label163.
                    if (textBox4.Text == "")
                    {
                        // label163 acts as the language switch for user-facing text throughout
                        // this method. Its Chinese caption selects the Chinese message, and any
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

                        // isBreak is the only early exit from the pass loop. Steps set it on a
                        // rejection reply, when their attempts run out, after five failed sends of
                        // one block or four of the tail, and whenever step 7 finishes. The
                        // successes of steps 0 to 6 leave it false so that the next pass runs.
                        bool isBreak = false;
                        if (serialPort1.IsOpen)
                        {
                            // At most eight passes. Steps 1 to 7 need seven passes when each
                            // succeeds first time. A step that leaves schedule unchanged without
                            // setting isBreak runs again on the next pass and uses up one of the
                            // eight.
                            for (int in2 = 0; in2 <= 7; in2++)
                            {
                                // schedule is a field rather than a local, so the value a run ends
                                // with remains until the next run resets it to 1. The status texts
                                // also depend on it: after every change, lab10 is built from
                                // schedule + 1.
                                switch (schedule)
                                {
                                    // Case 0 sends two requests at the current port settings. Only
                                    // when both are accepted does it move the port to 38400 baud,
                                    // before the readiness check runs on the next pass.
                                    case 0:
                                        // Each status text in this method is stored in lab21 and
                                        // followed by a call to Threadingtips(), and each step
                                        // begins by setting one.
                                        lab21 = "设置波特率";
                                        Threadingtips();

                                        // Each attempt sends the request, waits 150 ms, then reads
                                        // whatever has arrived.
                                        for (int i = 0; i <= HT_TOP; i++)
                                        {
                                            // modbusSend receives the address as the decimal text
                                            // from CommonHelper, not the two-digit hex that the
                                            // later steps format themselves.
                                            modbusSend(deviceAdd, 6, 2, 1, serialPort1);
                                            Thread.Sleep(150);



                                            // This read uses the overload of sRecvDataText without
                                            // a port argument, while steps 1 to 7 pass serialPort1
                                            // to it.
                                            string rtnStr = sRecvDataText();
                                            // A reply that is empty or not 16 characters long
                                            // skips the command test and goes straight to the
                                            // attempt-limit check below, so it still uses up one
                                            // of the seven attempts.
                                            if (!string.IsNullOrEmpty(rtnStr) && rtnStr.Length == 16)
                                            {
                                                // Only a reply of exactly 16 hex characters (8
                                                // bytes) is considered. Any other length counts as
                                                // no reply for this attempt.
                                                if (string.IsNullOrEmpty(rtnStr) || rtnStr.Length != 16)
                                                {
                                                    continue;
                                                }

                                                if (string.IsNullOrEmpty(rtnStr))
                                                    continue;

                                                // Characters 2 and 3 are the second byte of the
                                                // reply. The code treats the values 86, 83 and 84 as
                                                // a rejection.
                                                string commandID1 = rtnStr.Substring(2, 2);
                                                // Any second byte other than these three counts as
                                                // acceptance. This step tests neither the reply's
                                                // CRC nor which function it echoes.
                                                if (!(commandID1 == "86" || commandID1 == "83" || commandID1 == "84"))
                                                {
                                                    // The second request is sent only after the first
                                                    // was accepted, and the port is reopened only if
                                                    // this one is also accepted.
                                                    modbusSend(deviceAdd, 6, 22, 1, serialPort1);
                                                    Thread.Sleep(150);

                                                    // The second reply is read once after 150 ms,
                                                    // without joining fragments. If it is missing, short
                                                    // or a rejection, the attempt ends, and the next
                                                    // attempt starts again from the first request rather
                                                    // than from this one.
                                                    string rtnStr1 = sRecvDataText();
                                                    if (rtnStr1 != null && rtnStr1.Length == 16)
                                                    {
                                                        string commandID = rtnStr1.Substring(2, 2);
                                                        if (!(commandID == "86" || commandID == "83" || commandID == "84"))
                                                        {
                                                            // sBaudrate takes the value of bot only on this
                                                            // path. Every other outcome leaves it empty, as it
                                                            // was set at the start of the run.
                                                            sBaudrate = bot;
                                                            // schedule goes from 0 to 1 here, so the pass after
                                                            // this one runs the readiness check at the new
                                                            // speed.
                                                            schedule++;
                                                            // The port is closed before it is reconfigured,
                                                            // because PortName cannot be changed while the port
                                                            // is open. It reopens at 38400 baud, 8 data bits, no
                                                            // parity, one stop bit, on the port held in com.
                                                            serialPort1.Close();
                                                            serialPort1.Parity = Parity.None;
                                                            serialPort1.BaudRate = 38400;
                                                            serialPort1.DataBits = 8;
                                                            serialPort1.StopBits = StopBits.One;
                                                            // PortName is set from com, so the port that reopens
                                                            // is the one named in that field, whatever name the
                                                            // port had before it was closed.
                                                            serialPort1.PortName = com;
                                                            serialPort1.Open();
                                                            // The 5 s pause comes before the next step sends
                                                            // anything at the new speed.
                                                            Thread.Sleep(5000);
                                                            // This break leaves the attempt loop before the
                                                            // limit test below. The switch's own break then ends
                                                            // the pass with isBreak still false.
                                                            break;
                                                        }
                                                    }
                                                }
                                            }

                                            // This check ends the step at the seventh attempt (i =
                                            // 6), whatever HT_TOP is, because isBreak is set and
                                            // the loop exits.
                                            if (i >= 6)
                                            {
                                                // Seven attempts without two accepted replies end
                                                // the run here. The pass loop stops on isBreak, and
                                                // schedule is left at 0.
                                                lab21 = "设置波特率失败";
                                                Threadingtips();
                                                // texbox receives sSetData only on this failure
                                                // path.
                                                texbox = sSetData;
                                                schedule = 0;
                                                isBreak = true;

                                                break;
                                            }
                                        }

                                        break;
                                    // Case 1 is the first step of every run. It sends one frame,
                                    // chosen by the file type or taken from a preset, and accepts
                                    // the first 8-byte reply that is not a rejection.
                                    case 1:
                                        
                                        // A default token never reports cancellation, so a caller
                                        // that passes none cannot stop the run here.
                                        if (cancellation != default(CancellationToken) && cancellation.IsCancellationRequested) cancellation.ThrowIfCancellationRequested();
                                        lab21 = "等待系统就绪";
                                        Threadingtips();
                                        // The frame is built as a hex string: address byte, then
                                        // 06 001f 0010. crcHL returns the two CRC bytes as hex
                                        // strings, which are appended last. With address 1 the
                                        // body is "0106001f0010" followed by the two CRC hex
                                        // pairs.
                                        string sendStr1 = string.Format(Convert.ToInt32(deviceAdd).ToString("x2") + "06001f0010");

                                        // crcHL works on bytes, so the hex text is converted
                                        // first. The frame is then rebuilt as text, with the two
                                        // CRC strings appended after the same body.
                                        byte[] newHexData1 = cr.strToHexByte(sendStr1);
                                        string[] readData = crcHL(newHexData1);
                                        // The address part is joined to the format string before
                                        // formatting and holds only hex digits, so it cannot add
                                        // placeholders of its own. Only {0} and {1} are filled,
                                        // with the CRC pair.
                                        string key = string.Format(Convert.ToInt32(deviceAdd).ToString("x2") + "06001f0010{0}{1}", readData[0], readData[1]);


                                        // Same frame but with value 0001. It is used for .bin
                                        // files, while 0010 is used for .hex files.
                                        string sendStr2 = string.Format(Convert.ToInt32(deviceAdd).ToString("x2") + "06001f0001");
                                        byte[] newHexData2 = cr.strToHexByte(sendStr2);
                                        string[] readData2 = crcHL(newHexData2);
                                        // key and key2 are both built on every pass through case
                                        // 1, before any attempt, whether or not the file type
                                        // later selects either of them.
                                        string key2 = string.Format(Convert.ToInt32(deviceAdd).ToString("x2") + "06001f0001{0}{1}", readData2[0], readData2[1]);
                                        // When HT_TOP is below 6, HT_TOP + 1 is the number of
                                        // attempts. If none of them succeeds, the loop ends
                                        // without setting isBreak, schedule stays at 1, and the
                                        // next pass repeats the whole step.
                                        for (int i = 0; i <= HT_TOP; i++)
                                        {
                                            // One try covers the whole attempt, including the
                                            // file-name parsing, the send and the reply parsing,
                                            // so an exception anywhere in it is handled as a
                                            // failed attempt.
                                            try
                                            {
                                                // With SendDiff set, the preset SendUpdateString is
                                                // sent as it is. Without it, the file extension
                                                // picks the frame, and any extension other than .bin
                                                // or .hex also leaves the preset string in place.
                                                if (!CommonHelper.SendDiff)
                                                {
                                                    // A file name with no dot makes Substring throw. The
                                                    // catch below then turns that into another
                                                    // attempt, or fails the step on the seventh.
                                                    string s = cn.filename.Substring(cn.filename.LastIndexOf("."));
                                                    if (s == ".bin")
                                                    {
                                                        // SendUpdateString is replaced only while the port
                                                        // is open. Otherwise the value already held in
                                                        // CommonHelper is what gets sent.
                                                        if (serialPort1.IsOpen)
                                                        {
                                                            CommonHelper.SendUpdateString = key2;
                                                        }
                                                    }
                                                    else if (s == ".hex")
                                                    {
                                                        if (serialPort1.IsOpen)
                                                        {

                                                            CommonHelper.SendUpdateString = key;
                                                        }
                                                    }
                                                }
                                                // SendUpdateString is held in CommonHelper, so the
                                                // frame chosen here stays there after the run. A
                                                // later run with SendDiff set sends that same frame
                                                // unchanged unless something else replaces it.
                                                SerialPortSendChar(CommonHelper.SendUpdateString, serialPort1);


                                                // These counters and buffers are declared inside the
                                                // attempt. Fragments collected during a timed-out
                                                // attempt are therefore dropped, and the next
                                                // attempt starts with empty text.
                                                int bb = 0;
                                                string rtnStr = "";
                                                string rtnStrText = "";
                                                bool isSuccess1 = false;
                                                // Reply fragments are joined until they trim to 16
                                                // characters. The limit is 200 polls with a 5 ms
                                                // sleep each, so at least 1 s per attempt.
                                                while (true)
                                                {
                                                    // A null result is skipped. Any other result is
                                                    // appended even if it is empty, and the poll counter
                                                    // rises either way.
                                                    rtnStr = sRecvDataText(serialPort1);
                                                    Thread.Sleep(5);
                                                    bb++;
                                                    if (rtnStr != null)
                                                    {
                                                        rtnStrText += rtnStr;

                                                        // The length must match exactly. If the joined text
                                                        // runs past 16 it never matches again, and the
                                                        // attempt ends only at the poll limit.
                                                        if (rtnStrText.Trim().Length == 16)
                                                        {
                                                            isSuccess1 = true;
                                                            break;

                                                        }
                                                    }
                                                    if (bb == 200)
                                                    {
                                                        break;
                                                    }
                                                }
                                                if (isSuccess1)
                                                {
                                                    // Fields are read by position from the joined text,
                                                    // so the text must begin at the address byte.
                                                    // Leading characters that Trim ignored in the length
                                                    // test shift the command byte and every later field.
                                                    string commandID = rtnStrText.Substring(2, 2);
                                                    // Any reply that is not a rejection counts as ready.
                                                    // This reply's CRC is not checked here, unlike the
                                                    // later steps.
                                                    if (!(commandID == "86" || commandID == "83" || commandID == "84" || commandID == "97"))
                                                    {
                                                        schedule++;
                                                        // After the increment schedule is 2, so lab10 reads
                                                        // 3 followed by the success text. Every success
                                                        // message in this method is numbered the same way.
                                                        lab10 = (schedule + 1) + "步骤成功";
                                                        // The break leaves the attempt loop. The pass then
                                                        // ends through the switch's break with isBreak
                                                        // false, and the next pass runs step 2.
                                                        break;

                                                    }
                                                    // A rejection sets schedule to 0 together with
                                                    // isBreak, so case 0 is never reached and the run
                                                    // stops.
                                                    if (commandID == "86" || commandID == "83" || commandID == "84" || commandID == "97")
                                                    {

                                                        // This branch is the exact opposite of the test
                                                        // above, so every reply that reaches this point
                                                        // either advances the step or stops the run within
                                                        // the same attempt.
                                                        schedule = 0;
                                                        lab21 = "系统未就绪";
                                                        Threadingtips();
                                                        // schedule has just been set to 0, so lab10 reads 1
                                                        // followed by the failure text. The rejection paths
                                                        // in steps 2 to 4 produce the same number for the
                                                        // same reason.
                                                        lab10 = (schedule + 1) + "步骤失败";
                                                        isBreak = true;
                                                        break;
                                                    }
                                                }

                                                // The seventh attempt with no valid reply ends the
                                                // step, which the break makes immediate.
                                                if (i >= 6)
                                                {
                                                    // A no-reply failure leaves schedule unchanged, so
                                                    // lab10 shows schedule + 1, here 2. A rejection in
                                                    // the same step shows 1.
                                                    isBreak = true;
                                                    lab21 = "系统未就绪";
                                                    Threadingtips();
                                                    lab10 = (schedule + 1) + "步骤没收到应答";
                                                    break;
                                                }


                                            }
                                            catch (Exception ex)
                                            {
                                                // The exception itself is not logged here. Below the
                                                // seventh attempt the loop simply tries again.
                                                if (i >= 6)
                                                {
                                                    isBreak = true;
                                                    lab21 = "系统未就绪";
                                                    Threadingtips();
                                                    lab10 = (schedule + 1) + "步骤没收到应答";
                                                    break;
                                                }
                                            }

                                        }
                                        break;
                                    // Case 2 sends the byte count of the file under cn.filename.
                                    // It accepts only a 9-byte reply whose CRC matches and which
                                    // echoes 17 02.
                                    case 2:
                                        lab21 = "发送文件长度";
                                        Threadingtips();
                                        // The length sent is the size of the file on disk.
                                        FileInfo info = new FileInfo(cn.filename);
                                        // The length is sent as 8 hex digits, big-endian. A
                                        // 70000-byte file gives "00011170". Convert.ToInt32 throws
                                        // for files of 2 GB or more.
                                        string CRCHextext = Convert.ToInt32(info.Length).ToString("x8");
                                        // The frame layout is address, 17, 02, 0004 (four data
                                        // bytes), then the length.
                                        string sendStr4 = string.Format(Convert.ToInt32(deviceAdd).ToString("x2") + "17020004" + "{0}", CRCHextext);
                                        byte[] newHexData4 = cr.strToHexByte(sendStr4);
                                        // The CRC is computed over this nine-byte body. key4 then
                                        // rebuilds the same body as text with the CRC pair after
                                        // it.
                                        string[] readData4 = crcHL(newHexData4);
                                        // The placeholders put the length ({2}) before the two CRC
                                        // bytes, so the wire order matches the order used to
                                        // compute the CRC above.
                                        string key4 = string.Format(Convert.ToInt32(deviceAdd).ToString("x2") + "17020004" + "{2}{0}{1}", readData4[0], readData4[1], CRCHextext);
                                        for (int i = 0; i <= HT_TOP; i++)
                                        {
                                            // Cancellation is checked before every resend, so a
                                            // cancel takes effect within one attempt.
                                            if (cancellation != default(CancellationToken) && cancellation.IsCancellationRequested) cancellation.ThrowIfCancellationRequested();
                                            try
                                            {
                                                // With the port closed nothing is written, but the
                                                // attempt still waits through its polls and counts
                                                // against the limit.
                                                if (serialPort1.IsOpen)
                                                {
                                                    SerialPortSendChar(key4, serialPort1);
                                                }

                                                int bb = 0;
                                                string rtnStr = "";
                                                string rtnStrText = "";
                                                bool isSuccess1 = false;
                                                while (true)
                                                {
                                                    // Fragments are joined the same way as in step 1,
                                                    // polling every 5 ms for up to 200 polls.
                                                    rtnStr = sRecvDataText(serialPort1);
                                                    Thread.Sleep(5);
                                                    bb++;
                                                    if (rtnStr != null)
                                                    {
                                                        rtnStrText += rtnStr;
                                                        // An acknowledgement is 18 hex characters (9 bytes).
                                                        // The first 7 bytes are hashed and compared with the
                                                        // last 2, ignoring case.
                                                        if (rtnStrText.Trim().Length == 18)
                                                        {
                                                            // Characters 0 to 13 are the first seven bytes.
                                                            // Because the received CRC is taken as exactly four
                                                            // characters, the comparison needs crcHL to give
                                                            // each CRC byte as two hex digits.
                                                            string[] _readData1 = crcHL(cr.strToHexByte(rtnStrText.Substring(0, 14)));
                                                            string _crcString1 = rtnStrText.Substring(14, 4);
                                                            // A reply of the right length with a bad CRC is not
                                                            // accepted. The loop keeps adding fragments, and
                                                            // with the length then above 18 it can only end by
                                                            // timeout.
                                                            if (_crcString1.Trim().ToUpper() == (_readData1[0] + _readData1[1]).Trim().ToUpper())
                                                            {
                                                                isSuccess1 = true;
                                                                break;
                                                            }
                                                        }

                                                    }
                                                    // Reaching 200 polls ends the attempt as a miss,
                                                    // even if some fragments arrived.
                                                    if (bb == 200)
                                                    {
                                                        break;
                                                    }
                                                }

                                                if (isSuccess1)
                                                {
                                                    // The command byte is tested for rejection only
                                                    // after the CRC has passed, so a corrupted rejection
                                                    // reply is treated like no reply.
                                                    string commandID = rtnStrText.Substring(2, 2);
                                                    if (!(commandID == "86" || commandID == "83" || commandID == "84" || commandID == "97"))
                                                    {
                                                        // Besides not being a rejection, the reply must echo
                                                        // function 17 with sub-command 02. Any other valid
                                                        // reply is ignored and the step sends again.
                                                        if (rtnStrText.Substring(2, 2) == "17" && rtnStrText.Substring(4, 2) == "02")
                                                        {
                                                            // schedule moves to 3, and lab10 reads 4 followed by
                                                            // the success text.
                                                            schedule++;
                                                            lab10 = (schedule + 1) + "步骤成功";
                                                            break;
                                                        }
                                                    }
                                                    if (commandID == "86" || commandID == "83" || commandID == "84" || commandID == "97")
                                                    {
                                                        // A rejection ends the run at once: the break leaves
                                                        // the attempts, and isBreak then stops the pass
                                                        // loop.
                                                        schedule = 0;
                                                        lab21 = "发送文件长度失败";
                                                        Threadingtips();
                                                        lab10 = (schedule + 1) + "步骤失败";
                                                        isBreak = true;
                                                        break;
                                                    }
                                                }

                                                // Unlike step 1, this check has no break. Attempts
                                                // go on until HT_TOP with isBreak already set, so
                                                // even a later success ends the run once the pass is
                                                // over.
                                                if (i >= 6)
                                                {
                                                    // The seventh attempt and every later one that also
                                                    // fails set these failure texts again.
                                                    isBreak = true;
                                                    lab21 = "发送文件长度失败";
                                                    Threadingtips();
                                                    lab10 = (schedule + 1) + "步骤没收到应答";
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                // An exception is handled like a missed reply and is
                                                // not logged. From the seventh attempt on, it also
                                                // marks the run as failed.
                                                if (i >= 6)
                                                {
                                                    isBreak = true;
                                                    lab21 = "发送文件长度失败";
                                                    Threadingtips();
                                                    lab10 = (schedule + 1) + "步骤没收到应答";
                                                }
                                            }
                                        }
                                        break;
                                    // Case 3 builds its frame directly as an 11-byte array instead
                                    // of from hex text. It accepts a 9-byte reply whose CRC
                                    // matches and which echoes 17 03.
                                    case 3:
                                        if (cancellation != default(CancellationToken) && cancellation.IsCancellationRequested) cancellation.ThrowIfCancellationRequested();

                                        lab21 = "发送文件CRC校验";
                                        Threadingtips();
                                        // The file's CRC32 is left-padded to 8 hex digits so that
                                        // four byte pairs can always be parsed. For example
                                        // "1A2B3C" becomes "001A2B3C", which is sent as 00 1A 2B
                                        // 3C.
                                        string data = CRC32.GetFileCRC32(cn.filename).PadLeft(8, '0');
                                        // Frame layout: address, 17, 03, 00 04, four CRC32 bytes,
                                        // two CRC bytes. crcByte holds the first 9 bytes, which
                                        // are the ones the CRC covers.
                                        byte[] sInstruction = new byte[11];
                                        // crcByte holds a copy of the first nine bytes, so crcHL
                                        // sees the body without the two CRC slots at the end.
                                        byte[] crcByte = new byte[9];
                                        // deviceAdd must parse as a decimal number from 0 to 255,
                                        // otherwise the cast wraps or Convert throws.
                                        sInstruction[0] = (byte)Convert.ToInt32(deviceAdd);
                                        sInstruction[1] = 0x17;
                                        sInstruction[2] = 0x03;
                                        sInstruction[3] = 0x00;
                                        sInstruction[4] = 0x04;
                                        // The CRC32 text is read two characters at a time from the
                                        // left, so it goes out most significant byte first. If
                                        // GetFileCRC32 returned more than eight characters, only
                                        // the first eight would be sent.
                                        sInstruction[5] = (byte)Convert.ToInt32(data.Substring(0, 2), 16);
                                        sInstruction[6] = (byte)Convert.ToInt32(data.Substring(2, 2), 16);
                                        sInstruction[7] = (byte)Convert.ToInt32(data.Substring(4, 2), 16);
                                        sInstruction[8] = (byte)Convert.ToInt32(data.Substring(6, 2), 16);
                                        Array.Copy(sInstruction, 0, crcByte, 0, 9);
                                        string[] crc = crcHL(crcByte);
                                        // The first CRC string goes into byte 9 and the second
                                        // into byte 10, the same order in which the text-built
                                        // frames append {0} and {1}.
                                        sInstruction[9] = Convert.ToByte(crc[0], 16);
                                        sInstruction[10] = Convert.ToByte(crc[1], 16);

                                        // The frame is built once, before the attempts, so every
                                        // resend carries the same bytes.
                                        for (int i = 0; i <= HT_TOP; i++)
                                        {
                                            if (cancellation != default(CancellationToken) && cancellation.IsCancellationRequested) cancellation.ThrowIfCancellationRequested();

                                            try
                                            {
                                                // This frame is written as raw bytes, not through
                                                // SerialPortSendChar. The log receives it in
                                                // BitConverter form, as dash-separated hex.
                                                serialPort1.Write(sInstruction, 0, sInstruction.Length);
                                                // The sent frame is logged only while IsRecordFile
                                                // is set.
                                                if (UC_RecordCommunicationLog.IsRecordFile) UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(BitConverter.ToString(sInstruction), true);


                                                int bb = 0;
                                                string rtnStr = "";
                                                string rtnStrText = "";
                                                bool isSuccess1 = false;
                                                while (true)
                                                {
                                                    rtnStr = sRecvDataText(serialPort1);
                                                    Thread.Sleep(5);
                                                    bb++;
                                                    if (rtnStr != null)
                                                    {
                                                        rtnStrText += rtnStr;
                                                        if (rtnStrText.Trim().Length == 18)
                                                        {
                                                            string[] _readData1 = crcHL(cr.strToHexByte(rtnStrText.Substring(0, 14)));
                                                            string _crcString1 = rtnStrText.Substring(14, 4);
                                                            if (_crcString1.Trim().ToUpper() == (_readData1[0] + _readData1[1]).Trim().ToUpper())
                                                            {
                                                                isSuccess1 = true;
                                                                break;
                                                            }
                                                        }

                                                    }
                                                    if (bb == 200)
                                                    {
                                                        break;
                                                    }
                                                }
                                                if (isSuccess1)
                                                {
                                                    string commandID = rtnStrText.Substring(2, 2);
                                                    if (!(commandID == "86" || commandID == "83" || commandID == "84" || commandID == "97"))
                                                    {
                                                        // The acknowledgement must echo 17 03, the CRC
                                                        // sub-command.
                                                        if (rtnStrText.Substring(2, 2) == "17" && rtnStrText.Substring(4, 2) == "03")
                                                        {
                                                            // schedule moves to 4, and lab10 reads 5 followed by
                                                            // the success text.
                                                            schedule++;
                                                            lab10 = (schedule + 1) + "步骤成功";
                                                            break;
                                                        }
                                                    }
                                                    if (commandID == "86" || commandID == "83" || commandID == "84" || commandID == "97")
                                                    {
                                                        schedule = 0;
                                                        lab21 = "发送CRC校验失败";
                                                        Threadingtips();
                                                        lab10 = (schedule + 1) + "步骤失败";
                                                        isBreak = true;
                                                        break;
                                                    }
                                                }

                                                // As in step 2, this test has no break, so later
                                                // attempts still run with isBreak already set.
                                                if (i >= 6)
                                                {
                                                    isBreak = true;
                                                    lab21 = "发送CRC校验失败";
                                                    Threadingtips();
                                                    lab10 = (schedule + 1) + "步骤没收到应答";
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                // Exceptions here are not logged. The attempt limit
                                                // applies to them as it does to missed replies.
                                                if (i >= 6)
                                                {
                                                    isBreak = true;
                                                    lab21 = "发送CRC校验失败";
                                                    Threadingtips();
                                                    lab10 = (schedule + 1) + "步骤没收到应答";
                                                }
                                            }
                                        }
                                        break;
                                    // Case 4 asks the device to erase its external flash. Once the
                                    // acknowledgement passes its CRC test, it reads IsEraserData
                                    // to choose the block size that step 5 will use.
                                    case 4:
                                        if (cancellation != default(CancellationToken) && cancellation.IsCancellationRequested) cancellation.ThrowIfCancellationRequested();

                                        lab21 = "擦除外部Flash";
                                        Threadingtips();
                                        // Erase request: address, 17, 04, length 0002, data 0000,
                                        // plus CRC.
                                        string sendStr11 = string.Format(Convert.ToInt32(deviceAdd).ToString("x2") + "170400020000");
                                        byte[] newHexData11 = cr.strToHexByte(sendStr11);
                                        string[] readData11 = crcHL(newHexData11);
                                        // The erase frame is the same for every attempt and for
                                        // both branches below.
                                        string key11 = string.Format(Convert.ToInt32(deviceAdd).ToString("x2") + "170400020000{0}{1}", readData11[0], readData11[1]);
                                        // The two branches run the same protocol. Only Sacn logs
                                        // the exceptions it catches. Any other value of
                                        // sendRecordType skips the erase, leaves schedule at 4,
                                        // and uses up a pass.
                                        switch (CommonHelper.sendRecordType)
                                        {
                                            case SendRecordType.SendRecord: // what RecordFileCustom and its kin set for an update
                                            case SendRecordType.Default:
                                                // Attempts are bounded by HT_TOP as in the earlier
                                                // steps. The seventh failure marks the run as failed
                                                // without leaving this loop.
                                                for (int i = 0; i <= HT_TOP; i++)
                                                {
                                                    if (cancellation != default(CancellationToken) && cancellation.IsCancellationRequested) cancellation.ThrowIfCancellationRequested();

                                                    try
                                                    {
                                                        if (serialPort1.IsOpen)
                                                        {
                                                            SerialPortSendChar(key11, serialPort1);
                                                        }

                                                        int bb = 0;
                                                        string rtnStr = "";
                                                        string rtnStrText = "";
                                                        bool isSuccess1 = false;
                                                        while (true)
                                                        {
                                                            rtnStr = sRecvDataText(serialPort1);
                                                            // This step polls at 10 ms and allows up to 250
                                                            // polls, so about 2.5 s per attempt. The erase ack
                                                            // is given more time than the earlier steps.
                                                            Thread.Sleep(10);
                                                            bb++;
                                                            if (rtnStr != null)
                                                            {
                                                                rtnStrText += rtnStr;
                                                                if (rtnStrText.Trim().Length == 18)
                                                                {
                                                                    string[] _readData1 = crcHL(cr.strToHexByte(rtnStrText.Substring(0, 14)));
                                                                    string _crcString1 = rtnStrText.Substring(14, 4);
                                                                    if (_crcString1.Trim().ToUpper() == (_readData1[0] + _readData1[1]).Trim().ToUpper())
                                                                    {
                                                                        isSuccess1 = true;
                                                                        // After the erase ack, a further read is made before
                                                                        // IsEraserData is checked. The block size for step 5
                                                                        // comes from IsEraserData: 1 gives 1024-byte blocks
                                                                        // and 0 gives 256. Any other value leaves
                                                                        // sendDataLength as it was.
                                                                        Byte[] key111 = getdataUse256lengthOrMoreWithNoBaud(3, 192, "9", serialPort1);
                                                                        // IsEraserData is read right after the extra read
                                                                        // above, and this method never assigns it, so its
                                                                        // value comes from outside this method. The debug
                                                                        // line prints it before it is used.
                                                                        Debug.WriteLine($"IsEraserData 当前的值为 :{IsEraserData}");
                                                                        // sendDataLength keeps its previous value, possibly
                                                                        // one left by an earlier run, when IsEraserData is
                                                                        // neither 0 nor 1.
                                                                        switch (IsEraserData)
                                                                        {
                                                                            case 1:
                                                                                sendDataLength = 1024;
                                                                                break;

                                                                            case 0:
                                                                                sendDataLength = 256;
                                                                                break;
                                                                        }
                                                                        // A short pause after the extra read, before the ack
                                                                        // is judged.
                                                                        Thread.Sleep(5);
                                                                        // This break leaves the poll loop with isSuccess1
                                                                        // set. The echo test below still decides whether
                                                                        // step 4 succeeded.
                                                                        break;

                                                                    }
                                                                }

                                                            }
                                                            // 250 polls without a reply that passes the CRC test
                                                            // end the attempt.
                                                            if (bb == 250)
                                                            {
                                                                break;
                                                            }
                                                        }
                                                        if (isSuccess1)
                                                        {
                                                            // sendDataLength was already updated inside the
                                                            // poll, so it changes even when the echo test below
                                                            // fails and the step is retried.
                                                            string commandID = rtnStrText.Substring(2, 2);
                                                            if (!(commandID == "86" || commandID == "83" || commandID == "84" || commandID == "97"))
                                                            {
                                                                // The acknowledgement must echo 17 04.
                                                                if (rtnStrText.Substring(2, 2) == "17" && rtnStrText.Substring(4, 2) == "04")
                                                                {
                                                                    // schedule moves to 5, and lab10 reads 6 followed by
                                                                    // the success text.
                                                                    schedule++;
                                                                    lab10 = (schedule + 1) + "步骤成功";
                                                                    break;
                                                                }
                                                            }
                                                            if (commandID == "86" || commandID == "83" || commandID == "84" || commandID == "97")
                                                            {
                                                                schedule = 0;
                                                                lab21 = "擦除外部Flash失败";
                                                                Threadingtips();
                                                                lab10 = (schedule + 1) + "步骤失败";
                                                                isBreak = true;
                                                                break;
                                                            }
                                                        }

                                                        // No break here either: attempts continue with
                                                        // isBreak set and the run stops after the pass.
                                                        if (i >= 6)
                                                        {
                                                            // The attempts go on after this with isBreak set, as
                                                            // in steps 2 and 3.
                                                            isBreak = true;
                                                            lab21 = "擦除外部Flash失败";
                                                            Threadingtips();
                                                            lab10 = (schedule + 1) + "步骤没收到应答";
                                                        }
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                    }
                                                }
                                                break;
                                            // The Sacn branch repeats the Default branch line for
                                            // line except for its catch.
                                            case SendRecordType.Sacn:
                                                for (int i = 0; i <= HT_TOP; i++)
                                                {
                                                    if (cancellation != default(CancellationToken) && cancellation.IsCancellationRequested) cancellation.ThrowIfCancellationRequested();

                                                    try
                                                    {
                                                        if (serialPort1.IsOpen)
                                                        {
                                                            SerialPortSendChar(key11, serialPort1);
                                                        }

                                                        int bb = 0;
                                                        string rtnStr = "";
                                                        string rtnStrText = "";
                                                        bool isSuccess1 = false;
                                                        while (true)
                                                        {
                                                            rtnStr = sRecvDataText(serialPort1);
                                                            Thread.Sleep(10);
                                                            bb++;
                                                            if (rtnStr != null)
                                                            {
                                                                rtnStrText += rtnStr;
                                                                if (rtnStrText.Trim().Length == 18)
                                                                {
                                                                    string[] _readData1 = crcHL(cr.strToHexByte(rtnStrText.Substring(0, 14)));
                                                                    string _crcString1 = rtnStrText.Substring(14, 4);
                                                                    if (_crcString1.Trim().ToUpper() == (_readData1[0] + _readData1[1]).Trim().ToUpper())
                                                                    {
                                                                        isSuccess1 = true;
                                                                        // As in the Default branch, this extra read happens
                                                                        // inside the poll, before the echo test.
                                                                        Byte[] key111 = getdataUse256lengthOrMoreWithNoBaud(3, 192, "9", serialPort1);
                                                                        Debug.WriteLine($"IsEraserData 当前的值为 :{IsEraserData}");
                                                                        switch (IsEraserData)
                                                                        {
                                                                            case 1:
                                                                                sendDataLength = 1024;
                                                                                break;

                                                                            case 0:
                                                                                sendDataLength = 256;
                                                                                break;
                                                                        }
                                                                        Thread.Sleep(5);
                                                                        break;

                                                                    }
                                                                }

                                                            }
                                                            if (bb == 250)
                                                            {
                                                                break;
                                                            }
                                                        }
                                                        if (isSuccess1)
                                                        {
                                                            string commandID = rtnStrText.Substring(2, 2);
                                                            if (!(commandID == "86" || commandID == "83" || commandID == "84" || commandID == "97"))
                                                            {
                                                                if (rtnStrText.Substring(2, 2) == "17" && rtnStrText.Substring(4, 2) == "04")
                                                                {
                                                                    schedule++;
                                                                    lab10 = (schedule + 1) + "步骤成功";
                                                                    break;
                                                                }
                                                            }
                                                            if (commandID == "86" || commandID == "83" || commandID == "84" || commandID == "97")
                                                            {
                                                                schedule = 0;
                                                                lab21 = "擦除外部Flash失败";
                                                                Threadingtips();
                                                                lab10 = (schedule + 1) + "步骤失败";
                                                                isBreak = true;
                                                                break;
                                                            }
                                                        }

                                                        if (i >= 6)
                                                        {
                                                            isBreak = true;
                                                            lab21 = "擦除外部Flash失败";
                                                            Threadingtips();
                                                            lab10 = (schedule + 1) + "步骤没收到应答";
                                                        }
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        // This branch logs the exception before retrying.
                                                        // The Default branch retries without logging.
                                                        DuiHelperLog.WriteErrorLog(ex);
                                                    }
                                                }
                                                break;

                                        }

                                        // When sendRecordType matched no case, nothing was sent
                                        // and schedule is still 4, so the next pass runs this step
                                        // again.
                                        break;
                                    // Case 5 streams bfile in fixed-size blocks, each acknowledged
                                    // by its block number, then sends any remainder as a shorter
                                    // tail frame. On success it sets schedule to 6. Five missed
                                    // acks on one block, or four rounds without an ack on the
                                    // tail, set isBreak instead.
                                    case 5:
                                        if (cancellation != default(CancellationToken) && cancellation.IsCancellationRequested) cancellation.ThrowIfCancellationRequested();

                                        lab21 = "正在更新外部Flash";
                                        Threadingtips();
                                        // ifile and jfile hold the high and low bytes of the block
                                        // number. fileSendCount counts consecutive misses on the
                                        // current block. isGetOver records that all full blocks
                                        // were acknowledged, so the tail can go.
                                        int ifile = 0, jfile = 0, fileSendCount = 0;
                                        bool isGetOver = false;
                                        // sendData1 is one buffer reused for every full block, so
                                        // only the bytes that change per block are rewritten
                                        // inside the loop.
                                        byte[] sendData1 = null;

                                        // Frame sizes are 5 header bytes, 2 block-index bytes, the
                                        // data and 2 CRC bytes. That gives 265 for 256 data bytes
                                        // and 1033 for 1024. Any sendDataLength other than 256
                                        // takes the 1024 path.
                                        if (sendDataLength == 256)
                                        {
                                            sendData1 = new byte[265];
                                        }
                                        else
                                        {
                                            sendData1 = new byte[1033];
                                        }
                                        // Bytes 0 to 2 are the address and the 17 05 command. They
                                        // are written once, before any block is built.
                                        sendData1[0] = (byte)Convert.ToInt32(deviceAdd);
                                        sendData1[1] = 0x17;
                                        sendData1[2] = 0x05;
                                        // Bytes 3 and 4 form the big-endian payload length, index
                                        // plus data: 0x0102 = 258 = 2 + 256. The 1024 path
                                        // rewrites them to 0x0402 = 1026.
                                        sendData1[3] = 0x01;
                                        sendData1[4] = 0x02;
                                        // When readhexfile returns false, nothing is streamed and
                                        // schedule stays at 5, so the pass is used up without an
                                        // error message.
                                        bool isSuccessRead = readhexfile(cn.filename);
                                        // bfile, loaded by readhexfile, is the data streamed
                                        // below. Its length, not the file size sent in step 2,
                                        // decides how many blocks there are.
                                        if (isSuccessRead)
                                        {
                                            // This branch is taken only when sendDataLength is
                                            // 256. Any other value goes to the 1024 branch,
                                            // including a value that step 4 did not set.
                                            if (sendDataLength == 256)
                                            {
                                                // Full blocks and the remainder. For a 70000-byte
                                                // file: 273 full blocks of 256 and 112 bytes left,
                                                // which go in a shorter tail frame.
                                                int deadHelf = Convert.ToInt32(bfile.Length / 256);
                                                int jsyy = Convert.ToInt32(bfile.Length % 256);
                                                // key11111 is the reusable copy of the first 263
                                                // bytes of each frame, the part the CRC covers.
                                                byte[] key11111 = new byte[263];
                                                int num3 = 0;
                                                // i moves on only when a block is acknowledged, so a
                                                // missed ack resends the same block.
                                                for (int i = 0; i < deadHelf;)
                                                {
                                                    // Cancellation is checked before each block is sent,
                                                    // including resends of the same block.
                                                    if (cancellation != default(CancellationToken) && cancellation.IsCancellationRequested) cancellation.ThrowIfCancellationRequested();

                                                    string rtnStr = "";
                                                    string rtnStrText = "";

                                                    bool isFile = false;
                                                    // The block number is split into two bytes, with
                                                    // jfile rolling over at 256. Block 300 is sent as 01
                                                    // 2C. After 65536 blocks the (byte) cast wraps.
                                                    sendData1[5] = (byte)ifile;
                                                    sendData1[6] = (byte)jfile;

                                                    // Block i starts at byte i * 256 of bfile, so block
                                                    // 2 carries bytes 512 to 767.
                                                    Array.Copy(bfile, i * 256, sendData1, 7, 256);
                                                    // The CRC covers the first 263 bytes, header through
                                                    // data, and the two CRC bytes go at 263 and 264.
                                                    Array.Copy(sendData1, 0, key11111, 0, 263);
                                                    string[] readDataBlock = crcHL(key11111);
                                                    sendData1[263] = Convert.ToByte(readDataBlock[0], 16);
                                                    sendData1[264] = Convert.ToByte(readDataBlock[1], 16);


                                                    // With the port closed nothing is written, the wait
                                                    // for an ack times out, and the block counts as a
                                                    // miss.
                                                    if (serialPort1.IsOpen)
                                                    {
                                                        try
                                                        {
                                                            // A write exception is only logged. The block then
                                                            // gets no ack and counts as a miss.
                                                            serialPort1.Write(sendData1, 0, sendData1.Length);
                                                            if (UC_RecordCommunicationLog.IsRecordFile)
                                                            {
                                                                // The frame is logged as dash-separated hex text.
                                                                // The same text becomes the fifth item of the tuple
                                                                // passed to OnAfterAddData, with RemoveSetBaud as
                                                                // the sixth.
                                                                string receivedata = BitConverter.ToString(sendData1);
                                                                UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(receivedata, true);
                                                                Tuple<string, string, string, string, string, string, object> parm = Tuple.Create("ModuleTypeName", "S", "", "", receivedata, "RemoveSetBaud", null as object);
                                                                OnAfterAddData?.Invoke(parm);//增加数据计数
                                                            }
                                                            // This separate check sends the same text again,
                                                            // this time to the handler that also receives the
                                                            // port.
                                                            if (UC_RecordCommunicationLog.IsRecordFile) UC_RecordCommunicationLog.OnActionGetReceivedDataThroughSerialPort?.Invoke(BitConverter.ToString(sendData1), serialPort1, true);
                                                        }
                                                        catch (Exception exc)
                                                        {
                                                            DuiHelperLog.WriteLog("串口发送数据失败：" + exc.Message);
                                                        }


                                                    }

                                                    // Progress is counted in full blocks only. The tail
                                                    // frame adds nothing, so a file that ends in a tail
                                                    // reports full only at the last full block.
                                                    dLenTotal = deadHelf;
                                                    // dLenCurr counts the block being sent, not the
                                                    // blocks acknowledged, so a resent block shows the
                                                    // same count again. With 273 full blocks, the first
                                                    // send reports 1 of 273.
                                                    dLenCurr = i + 1;
                                                    // When the file is an exact multiple of the block
                                                    // size, schedule already reads 6 while the final
                                                    // blocks are still being sent, so the progress
                                                    // display shows the final step early.
                                                    if (jsyy == 0)
                                                    {
                                                        schedule = 6;
                                                    }
                                                    // Progress is reported after each send and before
                                                    // the ack wait, so every resend reports again.
                                                    ThreadingProgressRate();


                                                    // num3 restarts for every send, so each block gets
                                                    // its own poll budget.
                                                    num3 = 0;

                                                    while (true)
                                                    {
                                                        // 10 ms sleep before each read, with more than 200
                                                        // polls giving up, which is roughly 2 s or more per
                                                        // block.
                                                        Thread.Sleep(10);
                                                        // Unlike steps 1 to 4, this loop sleeps before
                                                        // reading, so the first read comes 10 ms after the
                                                        // write.
                                                        rtnStr = sRecvDataText(serialPort1);
                                                        num3++;
                                                        if (rtnStr != null)
                                                        {
                                                            rtnStrText += rtnStr;
                                                            // A reply of exactly 18 characters is tested, and a
                                                            // longer one ends the wait below. Shorter text keeps
                                                            // accumulating until the poll limit.
                                                            if (rtnStrText.Trim().Length == 18)
                                                            {
                                                                // The ack must be exactly 9 bytes echoing 17 05.
                                                                if (rtnStrText.Substring(2, 2) == "17" && rtnStrText.Substring(4, 2) == "05")
                                                                {
                                                                    // Here the function code is checked before the CRC,
                                                                    // the reverse of the order in steps 2 to 4.
                                                                    string[] _readData11 = crcHL(cr.strToHexByte(rtnStrText.Substring(0, 14)));
                                                                    string crcString = rtnStrText.Substring(14, 4);
                                                                    if (crcString.Trim().ToUpper() == (_readData11[0] + _readData11[1]).Trim().ToUpper())
                                                                    {

                                                                        // Characters 10 to 13 must echo the block number
                                                                        // just sent. An ack for a different block is not
                                                                        // accepted, so the current block is resent.
                                                                        if (Convert.ToInt32(rtnStrText.Substring(10, 2), 16) == ifile && Convert.ToInt32(rtnStrText.Substring(12, 2), 16) == jfile)
                                                                        {
                                                                            // Only an ack that passes the echo, CRC and
                                                                            // block-number tests sets isFile, which the code
                                                                            // below uses to move to the next block.
                                                                            isFile = true;
                                                                            Thread.Sleep(5);
                                                                            break;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            else if (rtnStrText.Trim().Length > 18)
                                                            {
                                                                // Text longer than 18 characters can no longer
                                                                // match, so the wait stops after a 2 s pause and the
                                                                // block counts as a miss.
                                                                Thread.Sleep(2000);
                                                                break;
                                                            }
                                                        }
                                                        // The wait ends after 201 polls, one more than the
                                                        // limit in steps 1 to 3.
                                                        if (num3 > 200)
                                                        {
                                                            break;
                                                        }
                                                    }
                                                    if (isFile)
                                                    {

                                                        // i, jfile and the miss counter advance together
                                                        // only here, so the next turn of the loop builds the
                                                        // next block.
                                                        i++;
                                                        jfile += 1;
                                                        fileSendCount = 0;
                                                        // Same rollover as the frame index: jfile runs 0 to
                                                        // 255 and then carries into ifile.
                                                        if (jfile == 256)
                                                        {
                                                            ifile += 1;
                                                            jfile = 0;
                                                        }
                                                        // A remainder means the tail frame still has to go.
                                                        // isGetOver is set only once every full block has
                                                        // been acknowledged.
                                                        if (i == deadHelf && jsyy != 0)
                                                        {
                                                            isGetOver = true;
                                                        }

                                                        // With no remainder, the last ack finishes the
                                                        // stream and step 6 comes next.
                                                        if (i == deadHelf && jsyy == 0)
                                                        {
                                                            schedule = 6;
                                                            break;
                                                        }

                                                    }
                                                    else
                                                    {
                                                        // A missed ack leaves i, ifile and jfile unchanged,
                                                        // so the loop rebuilds and sends the same block.
                                                        fileSendCount++;


                                                        // Five misses in a row on one block fail the update.
                                                        // Every ack resets the counter.
                                                        if (fileSendCount == 5)
                                                        {
                                                            // Breaking here leaves isGetOver false, so no tail
                                                            // is sent. When the file has no remainder, schedule
                                                            // already reads 6 from the progress code above, so
                                                            // lab10 shows 7 rather than 6.
                                                            isBreak = true;
                                                            lab21 = "更新外部Flash失败";
                                                            Threadingtips();
                                                            lab10 = (schedule + 1) + "步骤失败";
                                                            break;
                                                        }
                                                    }
                                                }
                                                //处理剩下的FF
                                                int f256 = 0;

                                                // The tail is sent only after all full blocks
                                                // succeeded, or when the file is smaller than one
                                                // block. A file of zero bytes sends nothing and
                                                // leaves schedule at 5.
                                                if (isGetOver || deadHelf == 0 && jsyy > 0)
                                                {
                                                    // For a 200-byte file, deadHelf is 0 and jsyy is
                                                    // 200, so the tail is the only frame and it carries
                                                    // block number 00 00.
                                                    if (jsyy != 0)
                                                    {
                                                        // Tail frame: 7 header and index bytes, jsyy data
                                                        // bytes, 2 CRC bytes. b2 holds the part the CRC
                                                        // covers.
                                                        byte[] b1 = new byte[jsyy + 9];
                                                        // b1 is the whole tail frame and b2 the CRC input.
                                                        // For a 112-byte tail they are 121 and 119 bytes
                                                        // long.
                                                        byte[] b2 = new byte[jsyy + 7];
                                                        b1[0] = Convert.ToByte(deviceAdd);
                                                        b1[1] = 0x17;
                                                        b1[2] = 0x05;
                                                        // The length field is jsyy + 2 as a big-endian
                                                        // 16-bit value. In 256 mode jsyy is at most 255, so
                                                        // the length is at most 257, which is sent as 01 01.
                                                        // A 112-byte tail sends 00 72.
                                                        if ((jsyy + 2) >= 256)
                                                        {
                                                            b1[3] = 0x01;
                                                            b1[4] = (byte)(jsyy + 2 - 256);
                                                        }
                                                        else
                                                        {
                                                            b1[3] = 0x00;
                                                            b1[4] = (byte)(jsyy + 2);
                                                        }

                                                        // The tail carries the next block number after the
                                                        // last full block.
                                                        b1[5] = (byte)ifile;
                                                        b1[6] = (byte)jfile;
                                                        // The tail data starts right after the last full
                                                        // block, at deadHelf * 256 in bfile.
                                                        Array.Copy(bfile, deadHelf * 256, b1, 7, jsyy);
                                                        Array.Copy(b1, 0, b2, 0, b2.Length);
                                                        string[] readdata = crcHL(b2);
                                                        // The CRC goes into the last two bytes, so its
                                                        // position moves with the tail length.
                                                        b1[b1.Length - 2] = Convert.ToByte(readdata[0], 16);
                                                        b1[b1.Length - 1] = Convert.ToByte(readdata[1], 16);

                                                        if (serialPort1.IsOpen)
                                                        {
                                                            // This write has no try of its own, so an exception
                                                            // from it ends the whole run in the outer catch
                                                            // instead of counting as a miss.
                                                            serialPort1.Write(b1, 0, b1.Length);
                                                            // The tail is logged to the receive handler only,
                                                            // without the data-count and port handlers used for
                                                            // full blocks.
                                                            if (UC_RecordCommunicationLog.IsRecordFile) UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(BitConverter.ToString(b1), true);

                                                        }
                                                        // Up to four rounds of waiting, with 250 polls of
                                                        // about 10 ms each.
                                                        for (int i = 0; i <= 3; i++)
                                                        {
                                                            // f256 restarts for each of the four rounds, so each
                                                            // round allows up to 250 polls.
                                                            f256 = 0;
                                                            string rtnStr;
                                                            string rtnStrText = "";
                                                            bool isFile = false;

                                                            while (true)
                                                            {
                                                                rtnStr = sRecvDataText(serialPort1);
                                                                // Here the read comes before the 10 ms sleep, the
                                                                // reverse of the full-block wait.
                                                                Thread.Sleep(10);
                                                                f256++;
                                                                if (rtnStr != null)
                                                                {
                                                                    rtnStrText += rtnStr;
                                                                    // Unlike the full-block wait, text longer than 18
                                                                    // characters does not end this wait early. The round
                                                                    // continues until its poll limit.
                                                                    if (rtnStrText.Trim().Length == 18)
                                                                    {
                                                                        // The tail ack is checked for 17 05 and its CRC, but
                                                                        // not for the block number.
                                                                        if (rtnStrText.Substring(2, 2) == "17" && rtnStrText.Substring(4, 2) == "05")
                                                                        {
                                                                            string[] _readData11 = crcHL(cr.strToHexByte(rtnStrText.Substring(0, 14)));
                                                                            string crcString = rtnStrText.Substring(14, 4);
                                                                            if (crcString.Trim().ToUpper() == (_readData11[0] + _readData11[1]).Trim().ToUpper())
                                                                            {
                                                                                isFile = true;
                                                                                Thread.Sleep(5);
                                                                                break;
                                                                            }
                                                                        }

                                                                    }
                                                                }
                                                                if (f256 == 250)
                                                                {

                                                                    break;
                                                                }
                                                            }
                                                            if (!isFile)
                                                            {
                                                                // On a miss the tail is rebuilt and resent before
                                                                // the limit check. The fourth miss therefore sends
                                                                // one more frame and then fails.
                                                                b1 = new byte[jsyy + 9];
                                                                b2 = new byte[jsyy + 7];
                                                                b1[0] = Convert.ToByte(deviceAdd);
                                                                b1[1] = 0x17;
                                                                b1[2] = 0x05;
                                                                if ((jsyy + 2) >= 256)
                                                                {
                                                                    b1[3] = 0x01;
                                                                    b1[4] = (byte)(jsyy + 2 - 256);
                                                                }
                                                                else
                                                                {
                                                                    b1[3] = 0x00;
                                                                    b1[4] = (byte)(jsyy + 2);
                                                                }
                                                                b1[5] = (byte)ifile;
                                                                b1[6] = (byte)jfile;
                                                                Array.Copy(bfile, deadHelf * 256, b1, 7, jsyy);
                                                                Array.Copy(b1, 0, b2, 0, b2.Length);
                                                                string[] readdata2 = crcHL(b2);
                                                                b1[b1.Length - 2] = Convert.ToByte(readdata2[0], 16);
                                                                b1[b1.Length - 1] = Convert.ToByte(readdata2[1], 16);
                                                                if (serialPort1.IsOpen)
                                                                {
                                                                    serialPort1.Write(b1, 0, b1.Length);
                                                                    if (UC_RecordCommunicationLog.IsRecordFile) UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(BitConverter.ToString(b1), true);
                                                                }


                                                                // The fourth round without an ack ends the run with
                                                                // isBreak set and schedule still at 5.
                                                                if (i == 3)
                                                                {
                                                                    isBreak = true;
                                                                    lab21 = "更新外部Flash失败";
                                                                    Threadingtips();
                                                                    lab10 = (schedule + 1) + "步骤失败";
                                                                    break;
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // A tail ack finishes the stream.
                                                                schedule = 6;
                                                                // schedule becomes 6 and the break ends the rounds.
                                                                // isBreak stays false, so the next pass runs step 6.
                                                                break;
                                                            }
                                                        }

                                                    }
                                                }

                                            }
                                            else
                                            {
                                                // 0x0402 = 1026, the 1024 data bytes plus 2 index
                                                // bytes.
                                                sendData1[3] = 0x04;
                                                sendData1[4] = 0x02;
                                                // Same split as above for 1024-byte blocks. For a
                                                // 70000-byte file: 68 full blocks and 368 bytes
                                                // left.
                                                int deadHelf = Convert.ToInt32(bfile.Length / 1024);
                                                int jsyy = Convert.ToInt32(bfile.Length % 1024);
                                                // In this branch key11111 holds the first 1031
                                                // bytes, the part the CRC covers in a 1033-byte
                                                // frame.
                                                byte[] key11111 = new byte[1031];
                                                int num3 = 0;
                                                // This loop follows the 256 path step for step: the
                                                // block index advances only on an ack, and five
                                                // misses in a row end the run.
                                                for (int i = 0; i < deadHelf;)
                                                {
                                                    if (cancellation != default(CancellationToken) && cancellation.IsCancellationRequested) cancellation.ThrowIfCancellationRequested();

                                                    string rtnStr = "";
                                                    string rtnStrText = "";

                                                    bool isFile = false;
                                                    // ifile and jfile go into bytes 5 and 6 as in the
                                                    // 256 path, so block 300 is again sent as 01 2C.
                                                    sendData1[5] = (byte)ifile;
                                                    sendData1[6] = (byte)jfile;
                                                    // The CRC covers bytes 0 to 1030, and the result
                                                    // goes at 1031 and 1032.
                                                    Array.Copy(bfile, i * 1024, sendData1, 7, 1024);
                                                    Array.Copy(sendData1, 0, key11111, 0, 1031);
                                                    string[] readDataBlock = crcHL(key11111);
                                                    sendData1[1031] = Convert.ToByte(readDataBlock[0], 16);
                                                    sendData1[1032] = Convert.ToByte(readDataBlock[1], 16);



                                                    if (serialPort1.IsOpen)
                                                    {
                                                        try
                                                        {
                                                            // Unlike the 256 path, the sent frame is not passed
                                                            // to the handler that also receives the port.
                                                            serialPort1.Write(sendData1, 0, sendData1.Length);
                                                            if (UC_RecordCommunicationLog.IsRecordFile)
                                                            {
                                                                string receivedata = BitConverter.ToString(sendData1);
                                                                UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(receivedata, true);
                                                                Tuple<string, string, string, string, string, string, object> parm = Tuple.Create("ModuleTypeName", "S", "", "", receivedata, "RemoveSetBaud", null as object);
                                                                OnAfterAddData?.Invoke(parm);//增加数据计数
                                                            }
                                                        }
                                                        catch (Exception exc)
                                                        {
                                                            // A failed write is logged and then treated as a
                                                            // missed ack, as in the 256 path.
                                                            DuiHelperLog.WriteErrorLog(exc);
                                                        }


                                                    }
                                                    // Progress is counted in 1024-byte blocks here, so a
                                                    // 70000-byte file reports 68 blocks in total.
                                                    dLenTotal = deadHelf;
                                                    dLenCurr = i + 1;
                                                    if (jsyy == 0)
                                                    {
                                                        // With no remainder, schedule reads 6 from the first
                                                        // block on, as in the 256 path.
                                                        schedule = 6;
                                                    }

                                                    ThreadingProgressRate();


                                                    num3 = 0;

                                                    while (true)
                                                    {
                                                        Thread.Sleep(10);
                                                        rtnStr = sRecvDataText(serialPort1);
                                                        num3++;
                                                        if (rtnStr != null)
                                                        {
                                                            rtnStrText += rtnStr;
                                                            if (rtnStrText.Trim().Length == 18)
                                                            {
                                                                if (rtnStrText.Substring(2, 2) == "17" && rtnStrText.Substring(4, 2) == "05")
                                                                {
                                                                    string[] _readData11 = crcHL(cr.strToHexByte(rtnStrText.Substring(0, 14)));
                                                                    string crcString = rtnStrText.Substring(14, 4);
                                                                    if (crcString.Trim().ToUpper() == (_readData11[0] + _readData11[1]).Trim().ToUpper())
                                                                    {

                                                                        // The ack must echo the block number just sent, so
                                                                        // an ack for an earlier block makes this send count
                                                                        // as a miss.
                                                                        if (Convert.ToInt32(rtnStrText.Substring(10, 2), 16) == ifile && Convert.ToInt32(rtnStrText.Substring(12, 2), 16) == jfile)
                                                                        {
                                                                            isFile = true;
                                                                            Thread.Sleep(5);
                                                                            break;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            else if (rtnStrText.Trim().Length > 18)
                                                            {
                                                                // An overlong reply ends the wait after a 2 s pause,
                                                                // and the block counts as a miss.
                                                                Thread.Sleep(2000);
                                                                break;
                                                            }
                                                        }
                                                        if (num3 > 200)
                                                        {
                                                            break;
                                                        }
                                                    }
                                                    if (isFile)
                                                    {

                                                        i++;
                                                        jfile += 1;
                                                        fileSendCount = 0;
                                                        if (jfile == 256)
                                                        {
                                                            ifile += 1;
                                                            jfile = 0;
                                                        }
                                                        // With a remainder, the ack for the last full block
                                                        // sets isGetOver, so the tail below is sent.
                                                        if (i == deadHelf && jsyy != 0)
                                                        {
                                                            isGetOver = true;
                                                        }

                                                        if (i == deadHelf && jsyy == 0)
                                                        {
                                                            // With no remainder, the last ack ends streaming,
                                                            // and step 6 follows on the next pass.
                                                            schedule = 6;
                                                            break;
                                                        }

                                                    }
                                                    else
                                                    {
                                                        fileSendCount++;


                                                        if (fileSendCount == 5)
                                                        {
                                                            // As in the 256 path, the run ends here and no tail
                                                            // is sent.
                                                            isBreak = true;
                                                            lab21 = "更新外部Flash失败";
                                                            Threadingtips();
                                                            lab10 = (schedule + 1) + "步骤失败";
                                                            break;
                                                        }
                                                    }
                                                }
                                                //处理剩下的FF
                                                int f256 = 0;

                                                // The tail is sent after all full blocks, or alone
                                                // when the file is shorter than 1024 bytes. A 0-byte
                                                // file sends nothing and leaves schedule at 5.
                                                if (isGetOver || deadHelf == 0 && jsyy > 0)
                                                {
                                                    if (jsyy != 0)
                                                    {
                                                        // For a 368-byte tail, b1 is 377 bytes and b2, the
                                                        // CRC input, is 375.
                                                        byte[] b1 = new byte[jsyy + 9];
                                                        byte[] b2 = new byte[jsyy + 7];
                                                        b1[0] = Convert.ToByte(deviceAdd);
                                                        b1[1] = 0x17;
                                                        b1[2] = 0x05;
                                                        // Both branches are the same. BitConverter gives the
                                                        // low byte first on little-endian hosts, so index 1
                                                        // is the high byte. A tail of 368 gives 370, which
                                                        // is sent as 01 72.
                                                        if ((jsyy + 2) >= 1024)
                                                        {
                                                            // jsyy is at most 1023 here, so jsyy + 2 fits the
                                                            // 16-bit cast without wrapping.
                                                            UInt16 jsyyNew = (UInt16)(jsyy + 2);
                                                            byte[] messageByte = BitConverter.GetBytes(jsyyNew);

                                                            b1[3] = messageByte[1];
                                                            b1[4] = messageByte[0];
                                                        }
                                                        else
                                                        {
                                                            UInt16 jsyyNew = (UInt16)(jsyy + 2);
                                                            byte[] messageByte = BitConverter.GetBytes(jsyyNew);
                                                            b1[3] = messageByte[1];
                                                            b1[4] = messageByte[0];
                                                        }

                                                        // The tail carries the block number after the last
                                                        // full block. With 68 full blocks that is 00 44.
                                                        b1[5] = (byte)ifile;
                                                        b1[6] = (byte)jfile;
                                                        // The tail data starts at deadHelf * 1024, right
                                                        // after the last full block.
                                                        Array.Copy(bfile, deadHelf * 1024, b1, 7, jsyy);
                                                        Array.Copy(b1, 0, b2, 0, b2.Length);
                                                        string[] readdata = crcHL(b2);
                                                        b1[b1.Length - 2] = Convert.ToByte(readdata[0], 16);
                                                        b1[b1.Length - 1] = Convert.ToByte(readdata[1], 16);

                                                        if (serialPort1.IsOpen)
                                                        {
                                                            // As in the 256 path, this tail write is outside any
                                                            // inner try, so an exception here ends the run in
                                                            // the outer catch.
                                                            serialPort1.Write(b1, 0, b1.Length);
                                                            if (UC_RecordCommunicationLog.IsRecordFile) UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(BitConverter.ToString(b1), true);
                                                        }

                                                        // Same four-round tail retry as the 256 path, with
                                                        // the same resend before the final failure check.
                                                        for (int i = 0; i <= 3; i++)
                                                        {
                                                            f256 = 0;
                                                            string rtnStr;
                                                            string rtnStrText = "";
                                                            bool isFile = false;

                                                            while (true)
                                                            {
                                                                rtnStr = sRecvDataText(serialPort1);
                                                                Thread.Sleep(10);
                                                                f256++;
                                                                if (rtnStr != null)
                                                                {
                                                                    rtnStrText += rtnStr;
                                                                    // Only a reply of exactly 18 characters is tested.
                                                                    // Longer text keeps the round waiting until its 250
                                                                    // polls are used up.
                                                                    if (rtnStrText.Trim().Length == 18)
                                                                    {
                                                                        if (rtnStrText.Substring(2, 2) == "17" && rtnStrText.Substring(4, 2) == "05")
                                                                        {
                                                                            string[] _readData11 = crcHL(cr.strToHexByte(rtnStrText.Substring(0, 14)));
                                                                            string crcString = rtnStrText.Substring(14, 4);
                                                                            if (crcString.Trim().ToUpper() == (_readData11[0] + _readData11[1]).Trim().ToUpper())
                                                                            {
                                                                                isFile = true;
                                                                                Thread.Sleep(5);
                                                                                break;
                                                                            }
                                                                        }

                                                                    }
                                                                }
                                                                if (f256 == 250)
                                                                {

                                                                    break;
                                                                }
                                                            }
                                                            if (!isFile)
                                                            {
                                                                // The rebuilt frame repeats the first tail frame
                                                                // byte for byte.
                                                                b1 = new byte[jsyy + 9];
                                                                b2 = new byte[jsyy + 7];
                                                                b1[0] = Convert.ToByte(deviceAdd);
                                                                b1[1] = 0x17;
                                                                b1[2] = 0x05;
                                                                if ((jsyy + 2) >= 1024)
                                                                {
                                                                    UInt16 jsyyNew = (UInt16)(jsyy + 2);
                                                                    byte[] messageByte = BitConverter.GetBytes(jsyyNew);
                                                                    b1[3] = messageByte[1];
                                                                    b1[4] = messageByte[0];
                                                                }
                                                                else
                                                                {
                                                                    UInt16 jsyyNew = (UInt16)(jsyy + 2);
                                                                    byte[] messageByte = BitConverter.GetBytes(jsyyNew);
                                                                    b1[3] = messageByte[1];
                                                                    b1[4] = messageByte[0];
                                                                }
                                                                b1[5] = (byte)ifile;
                                                                b1[6] = (byte)jfile;
                                                                Array.Copy(bfile, deadHelf * 1024, b1, 7, jsyy);
                                                                Array.Copy(b1, 0, b2, 0, b2.Length);
                                                                string[] readdata2 = crcHL(b2);
                                                                b1[b1.Length - 2] = Convert.ToByte(readdata2[0], 16);
                                                                b1[b1.Length - 1] = Convert.ToByte(readdata2[1], 16);
                                                                if (serialPort1.IsOpen)
                                                                {
                                                                    serialPort1.Write(b1, 0, b1.Length);
                                                                    if (UC_RecordCommunicationLog.IsRecordFile) UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(BitConverter.ToString(b1), true);
                                                                }



                                                                // The fourth failed round ends the run with schedule
                                                                // still at 5.
                                                                if (i == 3)
                                                                {
                                                                    isBreak = true;
                                                                    lab21 = "更新外部Flash失败";
                                                                    Threadingtips();
                                                                    lab10 = (schedule + 1) + "步骤失败";
                                                                    break;
                                                                }
                                                            }
                                                            else
                                                            {
                                                                // A tail ack moves the run to step 6 and leaves
                                                                // isBreak false.
                                                                schedule = 6;
                                                                break;
                                                            }
                                                        }

                                                    }
                                                }
                                            }

                                        }
                                        break;
                                    // Case 6 tells the device the transfer is complete. It accepts
                                    // a 9-byte reply whose CRC matches and which echoes 17 06.
                                    case 6:
                                        if (cancellation != default(CancellationToken) && cancellation.IsCancellationRequested) cancellation.ThrowIfCancellationRequested();

                                        lab21 = "等待结束";
                                        Threadingtips();
                                        // Finish request: address, 17, 06, length 0002, data 0000,
                                        // plus CRC.
                                        string sendStr22 = string.Format(Convert.ToInt32(deviceAdd).ToString("x2") + "170600020000");
                                        // As in the other text-built frames, the CRC is computed
                                        // over the bytes of sendStr22 and appended to the same
                                        // text as two hex pairs.
                                        byte[] newHexData22 = cr.strToHexByte(sendStr22);
                                        string[] readData22 = crcHL(newHexData22);
                                        string key22 = string.Format(Convert.ToInt32(deviceAdd).ToString("x2") + "170600020000{0}{1}", readData22[0], readData22[1]);
                                        for (int i = 0; i <= HT_TOP; i++)
                                        {
                                            if (cancellation != default(CancellationToken) && cancellation.IsCancellationRequested) cancellation.ThrowIfCancellationRequested();

                                            try
                                            {
                                                // With the port closed nothing is sent here, but the
                                                // attempt still waits out its polls.
                                                if (serialPort1.IsOpen)
                                                {
                                                    SerialPortSendChar(key22, serialPort1);
                                                }


                                                int bb = 0;
                                                string rtnStr = "";
                                                string rtnStrText = "";
                                                bool isSuccess1 = false;
                                                while (true)
                                                {
                                                    rtnStr = sRecvDataText(serialPort1);
                                                    Thread.Sleep(5);
                                                    bb++;
                                                    if (rtnStr != null)
                                                    {
                                                        rtnStrText += rtnStr;
                                                        if (rtnStrText.Trim().Length == 18)
                                                        {
                                                            string[] _readData1 = crcHL(cr.strToHexByte(rtnStrText.Substring(0, 14)));
                                                            string _crcString1 = rtnStrText.Substring(14, 4);
                                                            if (_crcString1.Trim().ToUpper() == (_readData1[0] + _readData1[1]).Trim().ToUpper())
                                                            {
                                                                isSuccess1 = true;
                                                                break;
                                                            }
                                                        }

                                                    }
                                                    // Reaching 200 polls ends the attempt as a miss,
                                                    // even if some fragments arrived.
                                                    if (bb == 200)
                                                    {
                                                        break;
                                                    }
                                                }
                                                if (isSuccess1)
                                                {
                                                    // Rejection is checked only after the CRC test has
                                                    // passed.
                                                    string commandID = rtnStrText.Substring(2, 2);
                                                    if (!(commandID == "86" || commandID == "83" || commandID == "84" || commandID == "97"))
                                                    {
                                                        // The acknowledgement must echo 17 06.
                                                        if (rtnStrText.Substring(2, 2) == "17" && rtnStrText.Substring(4, 2) == "06")
                                                        {
                                                            // schedule moves to 7, and lab10 reads 8 followed by
                                                            // the success text.
                                                            schedule++;
                                                            lab10 = (schedule + 1) + "步骤成功";
                                                            break;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // A rejection sets isBreak without breaking, so
                                                        // attempts continue until HT_TOP and the run ends
                                                        // after this pass. lab21 is not updated on this
                                                        // path.
                                                        isBreak = true;
                                                    }

                                                }

                                                // This test also runs after a rejection, so a
                                                // rejection at the seventh attempt or later does
                                                // update lab21 and lab10.
                                                if (i >= 6)
                                                {
                                                    isBreak = true;
                                                    lab21 = "结束失败";
                                                    Threadingtips();
                                                    lab10 = (schedule + 1) + "步骤没收到应答";
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                            }
                                        }
                                        break;
                                    // Case 7 polls a progress register until one of three things
                                    // happens. A .bin or .hex file reaching exactly 100 ends in
                                    // success, a value above 100 is reported as a fault code, and
                                    // too many polls without a valid reply end in failure.
                                    case 7:
                                        if (cancellation != default(CancellationToken) && cancellation.IsCancellationRequested) cancellation.ThrowIfCancellationRequested();

                                        // 3 s wait before the first progress query.
                                        Thread.Sleep(3000);
                                        lab21 = "进度查询";
                                        Threadingtips();

                                        // in2_0, sProgressRate and programFault are reset before
                                        // polling, so texts from an earlier run are not reported
                                        // in this one.
                                        int in2_0 = 0;
                                        sProgressRate = "";
                                        programFault = "";
                                        // Query frame: address, 03, register 001f, count 0001,
                                        // plus CRC.
                                        string sendStr14 = string.Format(Convert.ToInt32(deviceAdd).ToString("x2") + "03001f0001");
                                        byte[] newHexData14 = cr.strToHexByte(sendStr14);
                                        string[] readData14 = crcHL(newHexData14);
                                        string key14 = string.Format(Convert.ToInt32(deviceAdd).ToString("x2") + "03001f0001{0}{1}", readData14[0], readData14[1]);
                                        // The extension is read once, outside the inner try. A
                                        // file name with no dot throws here and ends the run in
                                        // the outer catch without a failure text.
                                        string f = cn.filename.Substring(cn.filename.LastIndexOf("."));
                                        // Polls every 1.5 s or more. in2_0 counts polls since the
                                        // last valid reply and goes back to 0 on each one. While
                                        // valid replies keep arriving below 100, this loop has no
                                        // upper limit.
                                        do
                                        {
                                            // Cancellation is checked at the top of each poll,
                                            // before the 1.5 s sleep.
                                            if (cancellation != default(CancellationToken) && cancellation.IsCancellationRequested) cancellation.ThrowIfCancellationRequested();
                                            

                                            // With this 1.5 s sleep plus up to 30 reads of 50 ms,
                                            // each poll takes roughly 1.5 to 3 s.
                                            Thread.Sleep(1500);
                                            in2_0++;

                                            try
                                            {
                                                if (serialPort1.IsOpen)
                                                {
                                                    SerialPortSendChar(key14, serialPort1);
                                                }
                                                else
                                                {
                                                    // Both language branches set the same texts. A
                                                    // closed port ends the run as a communication
                                                    // failure.
                                                    if (label163.Text == "操作状态：")
                                                    {
                                                        lab21 = "MCU烧录失败";
                                                        Threadingtips();
                                                        sResultProgressRate = "MCU烧录失败！通讯错误";
                                                        finishgThreadingFault();
                                                        isBreak = true;
                                                        lab10 = (schedule + 1) + "步骤没收到应答";
                                                        // This break leaves the do loop, the switch break
                                                        // after it ends the pass, and isBreak stops the run.
                                                        break;
                                                    }
                                                    else
                                                    {
                                                        lab21 = "MCU烧录失败";
                                                        Threadingtips();
                                                        sResultProgressRate = "MCU烧录失败！通讯错误";
                                                        finishgThreadingFault();
                                                        isBreak = true;
                                                        lab10 = (schedule + 1) + "步骤没收到应答";
                                                        break;
                                                    }

                                                }

                                                // bb counts reads within one poll and restarts at 0
                                                // for each poll.
                                                int bb = 0;
                                                string rtnStr = "";
                                                while (true)
                                                {
                                                    // Up to 30 reads 50 ms apart, about 1.5 s, for a
                                                    // reply longer than 13 characters.
                                                    Thread.Sleep(50);

                                                    // Each read replaces rtnStr instead of adding to it.
                                                    // A reply is seen only if a single read returns more
                                                    // than 13 characters.
                                                    rtnStr = sRecvDataText(serialPort1);
                                                    bb++;
                                                    // A full reply is 7 bytes, or 14 hex characters:
                                                    // address, 03, byte count, two data bytes, and two
                                                    // CRC bytes.
                                                    if (rtnStr != null && rtnStr.Length > 13)
                                                    {
                                                        break;
                                                    }
                                                    // After 30 reads the poll gives up. The next poll's
                                                    // send follows another 1.5 s sleep.
                                                    if (bb == 30)
                                                    {
                                                        break;
                                                    }

                                                }
                                                // When no read passed the length test, rtnStr holds
                                                // the last read, which is null or short. This whole
                                                // block is then skipped, and only the in2_0 limit
                                                // below applies.
                                                if (rtnStr != null && rtnStr.Length > 13)
                                                {
                                                    // Here the rejection test runs before the CRC test,
                                                    // unlike steps 2 to 6, so a rejection reply is acted
                                                    // on even if its CRC does not match.
                                                    string commandID = rtnStr.Substring(2, 2);
                                                    if (!(commandID == "86" || commandID == "83" || commandID == "84" || commandID == "97"))
                                                    {
                                                        // The CRC covers the first 5 bytes, and characters
                                                        // 10 to 13 hold the CRC.
                                                        string[] _readData11 = crcHL(cr.strToHexByte(rtnStr.Substring(0, 10)));
                                                        string crcString = rtnStr.Substring(10, 4);
                                                        if (crcString.Trim().ToUpper() == (_readData11[0] + _readData11[1]).Trim().ToUpper())
                                                        {

                                                            // Progress is the low data byte. The fault code is
                                                            // both data bytes read as one number. For data 01
                                                            // 65: progress is 101, which is above 100, so the
                                                            // update fails with code 357.
                                                            sProgressRate = Convert.ToInt32(rtnStr.Substring(8, 2), 16).ToString(); ;
                                                            //进度查询不超时了
                                                            in2_0 = 0;
                                                            // The timeout counter was just reset, which happens
                                                            // only for replies whose CRC matched. A reply with a
                                                            // bad CRC still counts toward the limit of 30.
                                                            int high = Convert.ToInt32(rtnStr.Substring(6, 2), 16);
                                                            int low = Convert.ToInt32(rtnStr.Substring(8, 2), 16);
                                                            programFault = (high * 256 + low).ToString();
                                                            // Any progress above 100 is treated as a device
                                                            // fault rather than progress.
                                                            if (Convert.ToInt32(sProgressRate) > 100)
                                                            {
                                                                // The test uses the low byte only. For data 01 64
                                                                // the low byte is 100, so a .bin or .hex run takes
                                                                // the success branch with programFault set to 356.
                                                                lab21 = "MCU烧录失败";
                                                                Threadingtips();
                                                                sResultProgressRate = "失败！故障码：" + programFault;
                                                                // This is the only place in the method that calls
                                                                // finishgThreadingFault1. Every other way step 7
                                                                // ends calls finishgThreadingFault.
                                                                finishgThreadingFault1();
                                                                isBreak = true;
                                                                lab10 = (schedule + 1) + "步骤没收到应答";
                                                                break;
                                                            }
                                                            else
                                                            {
                                                                // finishgThreadingFault runs on every valid reply up
                                                                // to 100, before the success test, and runs again
                                                                // when the reply reads exactly 100.
                                                                finishgThreadingFault();
                                                                // Success is declared only for .bin or .hex files
                                                                // and only at exactly 100. Values below 100 keep the
                                                                // loop polling.
                                                                if (f == ".bin" || f == ".hex")
                                                                {
                                                                    // For any other extension, a reply of 100 is handled
                                                                    // like a lower value, and polling continues.
                                                                    if (Convert.ToInt32(sProgressRate) == 100)
                                                                    {
                                                                        lab21 = "MCU烧录成功";
                                                                        Threadingtips();
                                                                        // The result text ends with the progress value, so a
                                                                        // success reads the success text followed by 100.
                                                                        sResultProgressRate = "MCU烧录成功！" + sProgressRate;
                                                                        finishgThreadingFault();
                                                                        lab10 = (schedule + 1) + "步骤成功";
                                                                        isBreak = true;
                                                                        break;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // A rejection reply ends the run, and the code is
                                                        // shown in the result text.
                                                        lab21 = "MCU烧录失败";
                                                        // lab21 and the result text are set here without a
                                                        // language check, unlike on the closed-port and
                                                        // exception paths.
                                                        Threadingtips();
                                                        sResultProgressRate = "MCU烧录失败！回应错误码：" + commandID;
                                                        finishgThreadingFault();
                                                        isBreak = true;
                                                        lab10 = (schedule + 1) + "步骤失败";
                                                        break;
                                                    }

                                                }
                                                // 30 polls in a row with no valid reply, about 45 s
                                                // or more, fail the update.
                                                if (in2_0 >= 30)
                                                {
                                                    // The result text appends programFault, which is
                                                    // empty unless an earlier poll in this run passed
                                                    // the CRC test.
                                                    lab21 = "MCU烧录失败";
                                                    Threadingtips();
                                                    sResultProgressRate = "MCU烧录失败！超过20次查询回复错误" + programFault;
                                                    finishgThreadingFault();
                                                    isBreak = true;
                                                    lab10 = (schedule + 1) + "步骤没收到应答";
                                                    break;
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                // Any exception while polling ends the run. The
                                                // result text depends on the language label.
                                                DuiHelperLog.WriteErrorLog(ex);
                                                // The exception is logged first, then either
                                                // language branch ends the run. The two branches
                                                // differ only in the result text.
                                                if (label163.Text == "操作状态：")
                                                {
                                                    lab21 = "MCU烧录失败";
                                                    Threadingtips();
                                                    sResultProgressRate = "MCU烧录失败！查询过程错误" + programFault;
                                                    finishgThreadingFault();
                                                    isBreak = true;
                                                    lab10 = (schedule + 1) + "步骤没收到应答";
                                                    break;
                                                }
                                                else
                                                {
                                                    lab21 = "MCU烧录失败";
                                                    Threadingtips();
                                                    sResultProgressRate = "MCU烧录失败！Error" + programFault;
                                                    finishgThreadingFault();
                                                    isBreak = true;
                                                    lab10 = (schedule + 1) + "步骤没收到应答";
                                                    break;
                                                }

                                            }
                                        }
                                        while (true);
                                        // The do loop is left only through its breaks, each of
                                        // which sets isBreak, or by a thrown cancellation.
                                        // Reaching step 7 therefore always ends the run.
                                        break;
                                }
                                // isBreak stops the outer passes, whether the step succeeded or
                                // failed.
                                if (isBreak)
                                {
                                    // A break here skips any passes left, so no later step runs
                                    // after a failure or after step 7.
                                    break;
                                }
                            }
                            // The 1.5 s pause and the button reset happen only on the path where
                            // the file box was filled in.
                            Thread.Sleep(1500);
                            // The button text is reset through HelperWin.UpdateUI after every run
                            // that reached the pass loop, whether it succeeded or failed. It is
                            // not reset when an exception reached the outer catch.
                            Renrano.Component.HelperWin.UpdateUI(this, () =>
                            {
                                button_NotSetBaud.Text = "更新";
                            });
                        }
                        // The port is closed after every run that found it open, including after
                        // the switch to 38400 baud. The next run opens it again.
                        serialPort1.Close();
                    }
                }
            }
            catch (Exception exc)
            {
                // The exception is only logged. No status text is set here, so lab21 keeps the
                // last status set before the exception was thrown.
                DuiHelperLog.WriteErrorLog(exc);
            }
            // Runs on every exit from this method, including after an exception caught above.
            Threading();
        }
    }
}
