/*
 * Runs a firmware upload to a device on serialPort1, walking a step counter through eight stages:
 * baud switch, readiness write, file length, file CRC32, flash erase, chunked data frames, a
 * finish command and progress polling. Each stage builds a frame from the device address and a
 * Modbus CRC from crcHL. It then polls sRecvDataText until a reply of the expected hex length
 * arrives or a read count runs out. The stages share form fields: schedule holds the current
 * stage, the erase stage picks sendDataLength for the data stage, readhexfile fills bfile, and
 * lab21, lab10, dLenCurr and sResultProgressRate are set before the display helpers are called. A
 * stage advances schedule only after the device echoes that stage's own command. At the end the
 * saved baud rate is restored if it was switched, the port is closed and Threading is called.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Text;
using System.IO;
using System.IO.Ports;
using Renrano.Component.Cls;
using Renrano.Component;
using System.Reflection.Emit;
using System.ComponentModel.Design.Serialization;
using System.Net.Sockets;
using ShineBus.Model;
using ShineBus.UI;
using System.Runtime.Remoting.Contexts;
using System.Runtime.CompilerServices;
using static ShineBus.SerialPortHelper.CRCHelper;

namespace ShineBus
{
    public partial class MainForm : Form, Renrano.Core.Interface.IApplication
    {
        /// <summary>
        /// Runs the whole firmware update over serialPort1, as a state machine driven by
        /// `schedule`. The steps are: 0 baud switch, 1 ready, 2 length, 3 CRC32, 4 erase, 5 data
        /// frames, 6 finish, 7 progress poll. Afterwards it restores the baud rate, closes the port
        /// and calls Threading(). Any exception is logged, and Threading() still runs.
        /// </summary>
        private void program()
        {
            // The step-level catches only cover single attempts. An exception thrown outside them,
            // for example while building a frame, goes to the catch at the bottom. That path skips
            // both the baud-rate restore and serialPort1.Close, and only Threading still runs
            // afterwards.
            try
            {
                // This CRC object is used here only for strToHexByte, which turns hex text into
                // the byte array that crcHL needs. The checksum itself comes from crcHL, which is
                // imported statically from CRCHelper. One instance serves every stage of the run.
                ShineBus.Common.CRC Crc = new ShineBus.Common.CRC();
                // Reset per run so a previous update's step, saved baud rate or result text cannot
                // leak into this one.
                schedule = 0;
                // An empty sBaudrate means the baud rate was never switched; the restore block at
                // the end is skipped unless step 0 succeeded.
                sBaudrate = "";
                // sResultProgressRate is assigned again only in step 7 and its failure paths. A
                // run that stops in an earlier step therefore leaves it empty, and no stale result
                // text from a previous update is shown.
                sResultProgressRate = "";
                // Every frame converts this text with Convert.ToInt32, so it must hold a decimal
                // integer. Text frames format it with "x2", and byte frames cast it to byte, so
                // both expect a value from 0 to 255. For example, "1" becomes the leading "01" of
                // each hex frame.
                string address = ShineBus.Model.CommonHelper.DeviceAdd;
                // When the port is closed nothing is sent and no message is shown. Control drops
                // straight to the final Threading call, and schedule and sBaudrate keep the values
                // just reset above.
                if (serialPort1.IsOpen)
                {
                    // The check on label163 picks the Chinese or English message, and the same
                    // test is used below to choose the language.
                    if (textBox4.Text == "")
                    {
                        if (label163.Text == "操作状态：")
                        {
                            MessageBox.Show("请先选择文件");
                        }
                        else
                            MessageBox.Show("Please select a file first");
                    }
                    else
                    {
                        // Set by any step that ends the update, whether it fails or step 7
                        // finishes. It is checked after each switch to leave the step loop.
                        bool b = false;
                        // The serialPort1.Close below lies outside this block but inside the
                        // file-selected branch. So whenever a file name is present, the port is
                        // closed at the end whatever happened in the steps.
                        if (serialPort1.IsOpen)
                        {
                            // Eight passes, one per state. A step that neither advances `schedule`
                            // nor sets `b` leaves `schedule` unchanged, so the next pass repeats
                            // the same step. Such a repeat uses up one of the eight passes.
                            for (int m = 0; m <= 7; m++)
                            {
                                // The switch has no default case. A schedule value outside 0 to 7
                                // does nothing in a pass, and the pass still counts toward the
                                // limit of eight.
                                switch (schedule)
                                {
                                    case 0:
                                        // Each stage first sets lab21 and then calls
                                        // Threadingtips. The same pair is repeated at every status
                                        // change below, so a new status line needs both the
                                        // assignment and the call.
                                        lab21 = "设置波特率";
                                        Threadingtips();
                                        // Up to seven attempts. Each write waits 150 ms before
                                        // reading whatever reply has arrived.
                                        for (int i = 0; i <= 6; i++)
                                        {
                                            // Function 06 writes value 1 to register 0x02 at the
                                            // current port speed. Replies from sRecvDataText are
                                            // hex text with two characters per byte, which is why
                                            // every length check in this method counts characters
                                            // rather than bytes.
                                            modbusSend(address, 6, 0x02, 1);
                                            Thread.Sleep(150);
                                            // A null result means nothing arrived within the 150
                                            // ms. It skips the checks below and goes straight to
                                            // the last-attempt test, so a silent device costs one
                                            // attempt each time.
                                            string sRevMsg = sRecvDataText();
                                            if (sRevMsg != null)
                                            {
                                                // A Modbus function 06 reply is 8 bytes, which is 16
                                                // hex characters. Anything else counts as no reply
                                                // for this attempt.
                                                if (string.IsNullOrEmpty(sRevMsg) || sRevMsg.Length != 16)
                                                {
                                                    // The user is asked to retry only on the very last
                                                    // attempt of the very last pass.
                                                    if (m == 7 && i == 6)
                                                    {
                                                        ShineBus.Common.ShinebusHelpWin.ShowMessage("设置波特率失败,请重新点击更新", null);
                                                    }
                                                    // The continue also skips the i == 6 failure block
                                                    // below. A wrong-length reply on the seventh attempt
                                                    // therefore ends this attempt loop without setting
                                                    // b, schedule stays 0, and the next pass of the
                                                    // outer loop starts step 0 again.
                                                    continue;
                                                }
                                                // Characters 0 and 1 are the address byte, so
                                                // characters 2 and 3 are the function byte of the
                                                // reply. An exception reply would show the function
                                                // code with its high bit set.
                                                string serialPortAck = sRevMsg.Substring(2, 2);
                                                // 0x86, 0x83 and 0x84 are Modbus exception replies
                                                // (function code with bit 0x80 set) to functions 06,
                                                // 03 and 04. Any other function byte is taken as
                                                // acceptance.
                                                if (serialPortAck != "86" && serialPortAck != "83" && serialPortAck != "84")
                                                {
                                                    // This second write to register 0x16 must be
                                                    // acknowledged at the old baud rate, before the port
                                                    // is reopened.
                                                    modbusSend(address, 6, 0x16, 1);
                                                    // The same 150 ms pause as the first write. The
                                                    // second reply is read with no retry of its own, so
                                                    // a failure here falls through to the last-attempt
                                                    // check. The next attempt sends both writes again.
                                                    Thread.Sleep(150);
                                                    string sRevMsg2 = sRecvDataText();
                                                    // This reply also has to be exactly 16 characters,
                                                    // the length of a function 06 echo. A null or
                                                    // differently sized reply is treated as no
                                                    // acknowledgement.
                                                    if (sRevMsg2 != null && sRevMsg2.Length == 16)
                                                    {
                                                        string serialPortAck2 = sRevMsg2.Substring(2, 2);
                                                        // Only when both writes are accepted does the step
                                                        // advance. A rejected second write counts as a
                                                        // failed attempt, and both writes are repeated on
                                                        // the next attempt.
                                                        if (serialPortAck2 != "86" && serialPortAck2 != "83" && serialPortAck2 != "84")
                                                        {
                                                            // Saving the baud rate marks that the device was
                                                            // switched and must be restored at the end.
                                                            sBaudrate = bot;
                                                            // schedule becomes 1 before the port is reopened. If
                                                            // Open throws, the exception reaches the outer catch
                                                            // and skips the restore block, even though sBaudrate
                                                            // has already been set.
                                                            schedule = schedule + 1;
                                                            // SerialPort settings are reapplied only while the
                                                            // port is closed, so it is closed, set to 38400 8N1
                                                            // and reopened on the same port name.
                                                            serialPort1.Close();
                                                            serialPort1.Parity = Parity.None;
                                                            serialPort1.BaudRate = 38400;
                                                            serialPort1.DataBits = 8;
                                                            serialPort1.StopBits = StopBits.One;
                                                            serialPort1.PortName = com;
                                                            serialPort1.Open();
                                                            // The 5 s pause gives the device time to come up at
                                                            // the new baud rate before step 1 talks to it.
                                                            Thread.Sleep(5000);
                                                            // This break leaves only the attempt loop. The case
                                                            // then ends, b is still false, and the next pass of
                                                            // the outer loop runs step 1 at the new speed.
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            // Reached when this attempt did not `break` out. On
                                            // the seventh attempt the whole update is aborted and
                                            // the port is not reopened at 38400.
                                            if (i == 6)
                                            {
                                                // This failure path is reached only after a null
                                                // reply or a rejected acknowledgement on the seventh
                                                // attempt. Because step 0 never succeeded, sBaudrate
                                                // stays empty and the restore block at the end is
                                                // skipped.
                                                lab21 = "设置波特率失败";
                                                Threadingtips();
                                                texbox = sSetData;
                                                // schedule is already 0 here. Setting b is what
                                                // actually stops the outer loop after this case.
                                                schedule = 0;
                                                b = true;
                                                break;
                                            }
                                        }
                                        break;

                                    case 1:
                                        lab21 = "等待系统就绪";
                                        Threadingtips();
                                        // string.Format with an empty argument array returns the
                                        // text unchanged. This string only feeds the CRC
                                        // calculation, and the frame actually sent is rebuilt
                                        // below with the two CRC characters appended.
                                        string sChangeStateText = string.Format(Convert.ToInt32(address).ToString("x2") + "06001f0010", new object[] { });//准备
                                        // strToHexByte turns each pair of hex characters into one
                                        // byte. The address part comes from "x2" formatting, so it
                                        // is lower-case hex like the rest of the text.
                                        byte[] b_SdPacket = Crc.strToHexByte(sChangeStateText);
                                        string[] sbPacket = crcHL(b_SdPacket);
                                        // Frame layout is address, 06, register 001F, value 0010,
                                        // CRC. crcHL returns the two CRC bytes as hex text in the
                                        // order they are appended.
                                        string modelUpdateString = string.Format(Convert.ToInt32(address).ToString("x2") + "06001f0010{0}{1}", sbPacket[0], sbPacket[1]);
                                        string sChangeStateText7 = string.Format(Convert.ToInt32(address).ToString("x2") + "06001f0001", new object[] { });//准备
                                        byte[] b_SdPacket7 = Crc.strToHexByte(sChangeStateText7);
                                        string[] sbPacket7 = crcHL(b_SdPacket7);
                                        // The same write with value 0001, used for .bin files.
                                        string sendUpdateMessage3 = string.Format(Convert.ToInt32(address).ToString("x2") + "06001f0001{0}{1}", sbPacket7[0], sbPacket7[1]);
                                        // Up to seven attempts. Each sends the frame and waits
                                        // about 1 s for a reply, so a device that never answers
                                        // holds this step for about 7 s.
                                        for (int ii = 0; ii <= 6; ii++)
                                        {
                                            // The read counter, the gathered reply text and the
                                            // success flag are reset on every attempt. Without the
                                            // reset, leftover text from a failed attempt would
                                            // join the next reply and push it past the expected
                                            // length.
                                            int aa = 0;
                                            string revC = "";
                                            bool revOk = false;
                                            try
                                            {
                                                // When SendDiff is set, the frame comes from
                                                // CommonHelper.SendUpdateString as already set
                                                // elsewhere. Otherwise it is chosen by file
                                                // extension.
                                                if (!ShineBus.Model.CommonHelper.SendDiff)
                                                {
                                                    // LastIndexOf returns -1 for a name without a dot,
                                                    // and Substring(-1) then throws. The surrounding
                                                    // catch retries the attempt, or fails the step on
                                                    // the seventh.
                                                    string fileST = cn.filename.Substring(cn.filename.LastIndexOf("."));
                                                    // The comparison is case-sensitive, so ".BIN" or
                                                    // ".HEX" leave SendUpdateString as it was before.
                                                    switch (fileST)
                                                    {
                                                        case ".bin":
                                                            // Once step 0 has run the port is normally open, so
                                                            // this check only stops SendUpdateString from being
                                                            // replaced when it is closed. The send below then
                                                            // goes out with the earlier value.
                                                            if (serialPort1.IsOpen)
                                                            {
                                                                ShineBus.Model.CommonHelper.SendUpdateString = sendUpdateMessage3;//准备
                                                            }
                                                            break;
                                                        case ".hex":
                                                            if (serialPort1.IsOpen)
                                                            {
                                                                ShineBus.Model.CommonHelper.SendUpdateString = modelUpdateString;//准备
                                                            }
                                                            break;
                                                    }
                                                }
                                                // The frame sent is read back from the shared
                                                // CommonHelper.SendUpdateString, not from the local
                                                // strings. So the SendDiff flag and the extension
                                                // switch together decide what the device receives.
                                                // SerialPortSendChar takes hex text, unlike the byte
                                                // writes used in steps 3 and 5.
                                                SerialPortSendChar(ShineBus.Model.CommonHelper.SendUpdateString);
                                                // Polls about every 5 ms for at most 200 reads,
                                                // which gives roughly a 1 s timeout. Partial reads
                                                // are concatenated until 16 hex characters arrive.
                                                while (true)
                                                {
                                                    // Each loop reads first and sleeps after. A reply
                                                    // already waiting is therefore picked up at once,
                                                    // and aa counts reads rather than elapsed time.
                                                    string recString = sRecvDataText();
                                                    Thread.Sleep(5);
                                                    aa++;
                                                    if (null != recString)
                                                    {
                                                        // Partial reads are appended as they come, so one
                                                        // acknowledgement split across several reads is
                                                        // still gathered into one string. Trim is applied
                                                        // only in the length test, so any spaces would stay
                                                        // in revC.
                                                        revC = revC + recString;
                                                        // A 16-character concatenation is accepted without a
                                                        // CRC check in this step. Once the text grows past
                                                        // 16 it can never match, so the loop runs until it
                                                        // times out.
                                                        if (revC.Trim().Length == 16)
                                                        {
                                                            revOk = true;
                                                            break;
                                                        }
                                                    }
                                                    // After 200 reads the wait ends with revOk still
                                                    // false. Control then moves to the last-attempt
                                                    // test, and on earlier attempts the frame is sent
                                                    // again.
                                                    if (aa == 200)
                                                    {
                                                        break;
                                                    }
                                                }
                                                // When no reply was accepted, both branches below
                                                // are skipped. Only the ii == 6 test that follows
                                                // can end the step.
                                                if (revOk)
                                                {
                                                    // The function byte of the reply decides the
                                                    // outcome. Any code that is not one of the four
                                                    // exception codes counts as acceptance of the
                                                    // readiness write.
                                                    string serialPortAck = revC.Substring(2, 2);
                                                    // 0x97 is the Modbus exception form of function
                                                    // 0x17, which the later steps use.
                                                    if (serialPortAck != "86" && serialPortAck != "83" && serialPortAck != "84" && serialPortAck != "97")
                                                    {
                                                        // schedule moves from 1 to 2, so the next pass sends
                                                        // the file length.
                                                        schedule = schedule + 1;
                                                        // lab10 shows the step number one ahead of
                                                        // `schedule`, so it is evaluated after the
                                                        // increment.
                                                        lab10 = (schedule + 1).ToString() + "步骤成功";
                                                        // This break leaves the attempt loop, so the ii == 6
                                                        // test below is not reached after a success.
                                                        break;
                                                    }
                                                    // This test is the exact complement of the one
                                                    // above. Every accepted 16-character reply therefore
                                                    // either advances the step or fails it, and none
                                                    // leads to another attempt.
                                                    if ((serialPortAck == "86" || serialPortAck == "83" || serialPortAck == "84") || serialPortAck == "97")
                                                    {
                                                        // schedule is reset to 0 before lab10 is built. The
                                                        // failure text therefore carries step number 1
                                                        // rather than the number of the step that failed.
                                                        schedule = 0;
                                                        lab21 = "系统未就绪";
                                                        Threadingtips();
                                                        lab10 = (schedule + 1).ToString() + "步骤失败";
                                                        b = true;
                                                        break;
                                                    }
                                                }
                                                // The seventh attempt without a usable reply aborts
                                                // the update.
                                                if (ii == 6)
                                                {
                                                    // Reached when the seventh attempt got no
                                                    // 16-character reply. b stops the outer loop, and
                                                    // lab10 still carries the current step number, here
                                                    // 2, because schedule was not reset.
                                                    b = true;
                                                    lab21 = "系统未就绪";
                                                    Threadingtips();
                                                    lab10 = (schedule + 1).ToString() + "步骤没收到应答";
                                                    break;
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                // Exceptions on earlier attempts are swallowed
                                                // without logging and the attempt is simply
                                                // repeated. Only an exception on the seventh attempt
                                                // ends the step with the no-reply status.
                                                if (ii == 6)
                                                {
                                                    b = true;
                                                    lab21 = "系统未就绪";
                                                    Threadingtips();
                                                    lab10 = (schedule + 1).ToString() + "步骤没收到应答";
                                                    break;
                                                }
                                            }
                                        }
                                        break;

                                    case 2:
                                        // Step 2 tells the device how many bytes of image to
                                        // expect. The value comes from the file size on disk, not
                                        // from the bfile buffer that step 5 later sends.
                                        lab21 = "发送文件长度";
                                        Threadingtips();
                                        // Convert.ToInt32 throws for files of 2 GiB or more. That
                                        // exception escapes the step and is caught by the outer
                                        // handler.
                                        FileInfo f = new FileInfo(cn.filename);
                                        // Eight hex digits, big-endian. For example, a 1000-byte
                                        // file gives "000003e8".
                                        string strFilelen = Convert.ToInt32(f.Length).ToString("x8");
                                        // Function 0x17 sub-step 02 with a 4-byte payload (0004)
                                        // carrying the file length.
                                        string sChangeStateText1 = string.Format(Convert.ToInt32(address).ToString("x2") + "17020004{0}", strFilelen);//文件长度
                                        // The CRC is computed over the seven bytes of address, 17,
                                        // 02, 0004 and the four length bytes. The sent frame adds
                                        // its two bytes after them.
                                        byte[] b_SdPacket1 = Crc.strToHexByte(sChangeStateText1);
                                        string[] sbPacket1 = crcHL(b_SdPacket1);
                                        // Same bytes as sChangeStateText1, with the two CRC
                                        // characters appended after the length.
                                        string sendUpdateMessage = string.Format(Convert.ToInt32(address).ToString("x2") + "17020004{2}{0}{1}", sbPacket1[0], sbPacket1[1], strFilelen);//文件长度+CRC
                                        // Seven attempts, each with a read window of about 1 s, as
                                        // in step 1.
                                        for (int i = 0; i <= 6; i++)
                                        {
                                            ///level0:发送文件长度
                                            int j = 0;
                                            // The gathered text and flag are reset for each
                                            // attempt, so a reply is judged only on what arrived
                                            // after the latest send.
                                            string revS = "";
                                            bool revOk = false;
                                            try
                                            {
                                                // If the port is closed, nothing is sent, but the
                                                // read loop still waits out its 200 reads. The
                                                // attempt then counts as unanswered.
                                                if (serialPort1.IsOpen)
                                                {

                                                    SerialPortSendChar(sendUpdateMessage);//文件长度
                                                }
                                                // Roughly a 1 s timeout (200 reads with 5 ms
                                                // sleeps).
                                                while (true)
                                                {
                                                    // Same read-then-sleep pattern as step 1, with j
                                                    // counting reads.
                                                    string recString = sRecvDataText();
                                                    Thread.Sleep(5);
                                                    j++;
                                                    if (null != recString)
                                                    {
                                                        revS = revS + recString;
                                                        // An acknowledgement for the 0x17 steps is 9 bytes,
                                                        // or 18 hex characters. The first 7 bytes (14 chars)
                                                        // are covered by the CRC in the last 4 chars.
                                                        if (revS.Trim().Length == 18)
                                                        {
                                                            // The first 14 hex characters are the 7 bytes
                                                            // covered by the checksum. They are turned back into
                                                            // bytes so that crcHL can recompute the CRC for
                                                            // comparison.
                                                            string[] re = crcHL(Crc.strToHexByte(revS.Substring(0, 14)));
                                                            // The received checksum is the last four characters,
                                                            // two hex digits for each CRC byte, in the order
                                                            // crcHL returns them.
                                                            string sr = revS.Substring(14, 4);

                                                            // The comparison is case-insensitive because crcHL
                                                            // and the receive text may differ in letter case.
                                                            if (sr.Trim().ToUpper() == (re[0] + re[1]).Trim().ToUpper())
                                                            {
                                                                revOk = true;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                    // 200 reads without an 18-character reply whose CRC
                                                    // matches ends the wait with revOk false.
                                                    if (j == 200)
                                                    {
                                                        break;
                                                    }
                                                }
                                                if (revOk)
                                                {
                                                    // Characters 2 and 3 are the reply's function byte.
                                                    // With a valid CRC it is first checked against the
                                                    // four exception codes.
                                                    string serialPortAck = revS.Substring(2, 2);
                                                    if (serialPortAck != "86" && serialPortAck != "83" && serialPortAck != "84" && serialPortAck != "97")
                                                    {

                                                        // Only an echo of function 17 with sub-step 02
                                                        // advances. A valid-CRC reply for another command
                                                        // neither advances nor fails, and the next attempt
                                                        // resends.
                                                        if (revS.Substring(2, 2) == "17" && revS.Substring(4, 2) == "02")
                                                        {
                                                            // schedule moves to 3 and lab10 reports step 4 as
                                                            // succeeded, following the one-ahead numbering noted
                                                            // earlier.
                                                            schedule = schedule + 1;
                                                            lab10 = (schedule + 1).ToString() + "步骤成功";
                                                            break;
                                                        }

                                                    }
                                                    // An exception reply ends the update at once, with
                                                    // schedule reset to 0 and b set.
                                                    if ((serialPortAck == "86" || serialPortAck == "83" || serialPortAck == "84") || serialPortAck == "97")
                                                    {
                                                        // As in step 1, resetting schedule first makes lab10
                                                        // show step 1.
                                                        schedule = 0;
                                                        lab21 = "发送文件长度失败";
                                                        Threadingtips();
                                                        lab10 = (schedule + 1).ToString() + "步骤失败";
                                                        b = true;
                                                        break;
                                                    }
                                                }
                                                // Unlike step 1 there is no `break` here, but i == 6
                                                // is the last iteration anyway.
                                                if (i == 6)
                                                {
                                                    b = true;
                                                    lab21 = "发送文件长度失败";
                                                    Threadingtips();
                                                    lab10 = (schedule + 1).ToString() + "步骤没收到应答";
                                                }

                                            }
                                            catch (Exception ex)
                                            {
                                                // Exceptions on attempts one to six are swallowed
                                                // and retried. The seventh sets b and the no-reply
                                                // status.
                                                if (i == 6)
                                                {
                                                    b = true;
                                                    lab21 = "发送文件长度失败";
                                                    Threadingtips();
                                                    lab10 = (schedule + 1).ToString() + "步骤没收到应答";
                                                }
                                            }

                                        }
                                        break;

                                    case 3:
                                        // Step 3 sends a CRC32 of the whole file so the device can
                                        // check the image it receives.
                                        lab21 = "发送文件CRC校验";//crc
                                        Threadingtips();
                                        // GetFileCRC32 output is left-padded to 8 hex digits, so
                                        // the four Substring calls below always have two
                                        // characters to parse.
                                        string strFileCRC = CRC32.GetFileCRC32(cn.filename).PadLeft(8, '0');
                                        // The frame is built as bytes rather than hex text:
                                        // address, 17, 03, 00 04 (payload length), 4 CRC32 bytes
                                        // big-endian, then the 2-byte Modbus CRC.
                                        byte[] sPacket = new byte[11];
                                        byte[] sBuf = new byte[9];
                                        // Byte 0 is the device address, cast directly from its
                                        // decimal value, while the text frames format it as hex.
                                        sPacket[0] = (byte)Convert.ToInt32(address);
                                        // 0x17 is the function code used by all upload steps from
                                        // here on, and 0x03 is the sub-step that the device must
                                        // echo back.
                                        sPacket[1] = (byte)0x17;
                                        sPacket[2] = (byte)0x03;
                                        // Bytes 3 and 4 give the payload length in big-endian
                                        // order, here 0 and 4 for the four CRC32 bytes.
                                        sPacket[3] = (byte)0;
                                        sPacket[4] = (byte)4;
                                        // Each pair of hex digits is parsed into one byte. For
                                        // example, a padded CRC of "1a2b3c4d" gives 0x1A, 0x2B,
                                        // 0x3C and 0x4D in bytes 5 to 8.
                                        sPacket[5] = (byte)Convert.ToInt32(strFileCRC.Substring(0, 2), 16);
                                        sPacket[6] = (byte)Convert.ToInt32(strFileCRC.Substring(2, 2), 16);
                                        sPacket[7] = (byte)Convert.ToInt32(strFileCRC.Substring(4, 2), 16);
                                        sPacket[8] = (byte)Convert.ToInt32(strFileCRC.Substring(6, 2), 16);
                                        // The Modbus CRC covers the first 9 bytes only, so a
                                        // 9-byte copy is made without the two CRC slots.
                                        Array.Copy(sPacket, 0, sBuf, 0, 9);
                                        // crcHL returns the two checksum bytes as hex strings.
                                        // They are parsed back into bytes 9 and 10 in the order
                                        // returned, matching how the text frames append them.
                                        string[] CrcS = crcHL(sBuf);
                                        sPacket[9] = (byte)Convert.ToInt32(CrcS[0], 16);
                                        sPacket[10] = (byte)Convert.ToInt32(CrcS[1], 16);
                                        // Seven attempts with the same one-second read window and
                                        // the same outcomes as step 2.
                                        for (int i = 0; i <= 6; i++)
                                        {
                                            ///level1:发送文件CRC校验
                                            int j = 0;
                                            string revS = "";
                                            bool revOk = false;
                                            try
                                            {
                                                // Written directly as bytes, which is why the log
                                                // call below is made here by hand instead of inside
                                                // SerialPortSendChar.
                                                serialPort1.Write(sPacket, 0, sPacket.Length);
                                                // BitConverter.ToString writes the bytes as
                                                // upper-case hex pairs joined by dashes, such as
                                                // "01-17-03-...". The log entry is written only when
                                                // IsRecordFile is set.
                                                if (UC_RecordCommunicationLog.IsRecordFile) UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(BitConverter.ToString(sPacket), true);
                                                // The reply is gathered and checked exactly as in
                                                // step 2: 18 characters with the checksum in the
                                                // last four.
                                                while (true)
                                                {
                                                    string recString = sRecvDataText();
                                                    Thread.Sleep(5);
                                                    j++;
                                                    if (null != recString)
                                                    {
                                                        revS = revS + recString;
                                                        // A reply shorter than 18 characters keeps the loop
                                                        // waiting. One longer than 18 can never match again
                                                        // until the read limit ends the attempt.
                                                        if (revS.Trim().Length == 18)
                                                        {
                                                            string[] re = crcHL(Crc.strToHexByte(revS.Substring(0, 14)));
                                                            string sr = revS.Substring(14, 4);

                                                            if (sr.Trim().ToUpper() == (re[0] + re[1]).Trim().ToUpper())
                                                            {
                                                                revOk = true;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                    // Ends the wait after 200 reads, about 1 s, with
                                                    // revOk still false.
                                                    if (j == 200)
                                                    {
                                                        break;
                                                    }
                                                }
                                                // When revOk is false, control goes to the i == 6
                                                // test, and earlier attempts resend the same
                                                // prepared byte frame.
                                                if (revOk)
                                                {

                                                    string serialPortAck = revS.Substring(2, 2);
                                                    if (serialPortAck != "86" && serialPortAck != "83" && serialPortAck != "84" && serialPortAck != "97")
                                                    {

                                                        // Only an echo of sub-step 03 advances to the erase
                                                        // step.
                                                        if (revS.Substring(2, 2) == "17" && revS.Substring(4, 2) == "03")
                                                        {
                                                            // schedule moves to 4, so the next pass starts the
                                                            // flash erase.
                                                            schedule = schedule + 1;
                                                            lab10 = (schedule + 1).ToString() + "步骤成功";
                                                            break;
                                                        }

                                                    }
                                                    // An exception reply stops the run with schedule
                                                    // reset to 0, so lab10 again shows step 1.
                                                    if ((serialPortAck == "86" || serialPortAck == "83" || serialPortAck == "84") || serialPortAck == "97")
                                                    {
                                                        schedule = 0;
                                                        lab21 = "发送CRC校验失败";
                                                        Threadingtips();
                                                        lab10 = (schedule + 1).ToString() + "步骤失败";
                                                        b = true;
                                                        break;
                                                    }
                                                }
                                                // Reached on the seventh attempt when no reply was
                                                // accepted or the accepted reply echoed another
                                                // sub-step. Setting b stops the outer loop.
                                                if (i == 6)
                                                {
                                                    b = true;
                                                    lab21 = "发送CRC校验失败";
                                                    Threadingtips();
                                                    lab10 = (schedule + 1).ToString() + "步骤没收到应答";
                                                }

                                            }
                                            catch (Exception ex)
                                            {
                                                // Only the seventh attempt's exception ends the
                                                // step. Earlier ones are silently retried.
                                                if (i == 6)
                                                {
                                                    b = true;
                                                    lab21 = "发送CRC校验失败";
                                                    Threadingtips();
                                                    lab10 = (schedule + 1).ToString() + "步骤没收到应答";
                                                }
                                            }
                                        }
                                        break;

                                    case 4:
                                        // Step 4 clears the device's flash before any image data
                                        // is written.
                                        lab21 = "擦除外部Flash";
                                        Threadingtips();
                                        // Sub-step 04 with a 2-byte zero payload starts the flash
                                        // erase.
                                        string sChangeStateText2 = string.Format(Convert.ToInt32(address).ToString("x2") + "170400020000", new object[] { });
                                        // The CRC covers address, 17, 04 and the payload-length
                                        // and payload bytes 0002 0000. The frame below appends it.
                                        byte[] b_SdPacket2 = Crc.strToHexByte(sChangeStateText2);
                                        string[] sbPacket2 = crcHL(b_SdPacket2);
                                        string sendUpdateMessage1 = string.Format(Convert.ToInt32(address).ToString("x2") + "170400020000{0}{1}", sbPacket2[0], sbPacket2[1]);
                                        // Both record types send the same erase frame. They differ
                                        // only in the catch: 擦除并写入 also writes a line to the
                                        // communication log. An unmatched type leaves `schedule`
                                        // at 4 for the next pass.
                                        switch (ShineBus.Model.CommonHelper.sendRecordType)
                                        {
                                            // SendRecord falls through to the next label, so both
                                            // values run the same attempt loop.
                                            case Renrano.Core.SendRecordType.SendRecord: // what RecordFile and its kin set for an update
                                            case Renrano.Core.SendRecordType.擦除并写入:
                                                // Up to seven erase attempts, each waiting about 2.5
                                                // s or more for a reply.
                                                for (int jj = 0; jj <= 6; jj++)
                                                {
                                                    ///level4:擦除外部Flash
                                                    int lf = 0;
                                                    string revWrs = "";
                                                    bool revWrsOk = false;
                                                    try
                                                    {

                                                        // If the port is closed nothing is sent and the
                                                        // attempt waits out its reads.
                                                        if (serialPort1.IsOpen)
                                                        {
                                                            SerialPortSendChar(sendUpdateMessage1);//更新外部Flash
                                                        }
                                                        // A longer wait than other steps (250 reads with 10
                                                        // ms sleeps, at least 2.5 s) because erasing takes
                                                        // time.
                                                        while (true)
                                                        {
                                                            string recString = sRecvDataText();
                                                            Thread.Sleep(10);
                                                            lf++;
                                                            if (null != recString)
                                                            {
                                                                revWrs = revWrs + recString;
                                                                // Same 18-character reply with a CRC in the last
                                                                // four characters as steps 2 and 3.
                                                                if (revWrs.Trim().Length == 18)
                                                                {
                                                                    string[] re = crcHL(Crc.strToHexByte(revWrs.Substring(0, 14)));
                                                                    string sr = revWrs.Substring(14, 4);
                                                                    if (sr.Trim().ToUpper() == (re[0] + re[1]).Trim().ToUpper())
                                                                    {
                                                                        revWrsOk = true;
                                                                        // The initial 1 is overwritten by the delegate's
                                                                        // result at once, so it has no effect on the chosen
                                                                        // frame size.
                                                                        int num = 1;
                                                                        // The frame size for step 5 is set only here. The
                                                                        // return value 1 selects 1024-byte frames and 0
                                                                        // selects 256. Any other value keeps sendDataLength
                                                                        // as it was before.
                                                                        num = Renrano.Shinebus.Helper.ShinebusHelperMainUI.ActionEraserData.Invoke();
                                                                        if (num == 1)
                                                                            sendDataLength = 1024;
                                                                        else if (num == 0)
                                                                            sendDataLength = 256;

                                                                        // A short pause after the size is chosen, before the
                                                                        // reply is checked.
                                                                        Thread.Sleep(5);
                                                                        break;
                                                                    }
                                                                }
                                                            }
                                                            // 250 reads with a 10 ms sleep each bound the erase
                                                            // wait. The reads themselves add to that time.
                                                            if (lf == 250)
                                                            {
                                                                break;
                                                            }
                                                        }
                                                        // Without an accepted reply, control goes to the jj
                                                        // == 6 test and the erase command is sent again on
                                                        // the next attempt.
                                                        if (revWrsOk)
                                                        {
                                                            string serialPortAck = revWrs.Substring(2, 2);
                                                            if (serialPortAck != "86" && serialPortAck != "83" && serialPortAck != "84" && serialPortAck != "97")
                                                            {

                                                                // Sub-step 04 echo confirms the erase. Only then
                                                                // does step 5 run.
                                                                if (revWrs.Substring(2, 2) == "17" && revWrs.Substring(4, 2) == "04")
                                                                {
                                                                    // schedule moves to 5, and sendDataLength now holds
                                                                    // the frame size chosen above.
                                                                    schedule = schedule + 1;
                                                                    lab10 = (schedule + 1).ToString() + "步骤成功";
                                                                    break;
                                                                }

                                                            }
                                                            // An exception reply stops the update with schedule
                                                            // reset to 0.
                                                            if ((serialPortAck == "86" || serialPortAck == "83" || serialPortAck == "84") || serialPortAck == "97")
                                                            {
                                                                schedule = 0;
                                                                lab21 = "擦除外部Flash失败";
                                                                Threadingtips();
                                                                lab10 = (schedule + 1).ToString() + "步骤失败";
                                                                b = true;
                                                                break;
                                                            }
                                                        }
                                                        // On the seventh attempt without an accepted erase
                                                        // echo, b is set and the loop ends by itself.
                                                        if (jj == 6)
                                                        {
                                                            b = true;
                                                            lab21 = "擦除外部Flash失败";
                                                            Threadingtips();
                                                            lab10 = (schedule + 1).ToString() + "步骤没收到应答";
                                                        }
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        // This catch logs but never sets b, even on the
                                                        // seventh attempt. If that attempt throws, the loop
                                                        // ends with schedule still 4 and the next pass of
                                                        // the outer loop repeats the erase.
                                                        UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke("操作步骤:擦除失败!", false);
                                                        Renrano.DuiHelpers.DuiHelperLog.WriteErrorLog(ex);
                                                    }
                                                }
                                                break;
                                            // This branch sends the same erase frame and applies
                                            // the same reply rules. Only its catch differs: it
                                            // writes to the error log and not to the communication
                                            // log.
                                            case Renrano.Core.SendRecordType.直接写入:
                                                // Up to seven attempts, numbered by t.
                                                for (int t = 0; t <= 6; t++)
                                                {
                                                    ///level4:擦除外部Flash
                                                    int lf = 0;
                                                    string revWrs = "";
                                                    bool revWrsOk = false;
                                                    try
                                                    {
                                                        if (serialPort1.IsOpen)
                                                        {
                                                            SerialPortSendChar(sendUpdateMessage1);//更新外部Flash
                                                        }
                                                        while (true)
                                                        {
                                                            string recString = sRecvDataText();
                                                            Thread.Sleep(10);
                                                            lf++;
                                                            if (null != recString)
                                                            {
                                                                revWrs = revWrs + recString;
                                                                if (revWrs.Trim().Length == 18)
                                                                {
                                                                    string[] re = crcHL(Crc.strToHexByte(revWrs.Substring(0, 14)));
                                                                    string sr = revWrs.Substring(14, 4);
                                                                    if (sr.Trim().ToUpper() == (re[0] + re[1]).Trim().ToUpper())
                                                                    {
                                                                        revWrsOk = true;
                                                                        int num = 1;
                                                                        // As in the branch above, the delegate picks
                                                                        // 1024-byte or 256-byte frames, and any other value
                                                                        // keeps the earlier size.
                                                                        num = Renrano.Shinebus.Helper.ShinebusHelperMainUI.ActionEraserData.Invoke();
                                                                        if (num == 1)
                                                                            sendDataLength = 1024;
                                                                        else if (num == 0)
                                                                            sendDataLength = 256;

                                                                        Thread.Sleep(5);
                                                                        break;
                                                                    }
                                                                }
                                                            }
                                                            if (lf == 250)
                                                            {
                                                                break;
                                                            }
                                                        }
                                                        if (revWrsOk)
                                                        {
                                                            string serialPortAck = revWrs.Substring(2, 2);
                                                            if (serialPortAck != "86" && serialPortAck != "83" && serialPortAck != "84" && serialPortAck != "97")
                                                            {

                                                                // Only an echo of sub-step 04 advances to the data
                                                                // transfer.
                                                                if (revWrs.Substring(2, 2) == "17" && revWrs.Substring(4, 2) == "04")
                                                                {
                                                                    schedule = schedule + 1;
                                                                    lab10 = (schedule + 1).ToString() + "步骤成功";
                                                                    break;
                                                                }

                                                            }
                                                            if ((serialPortAck == "86" || serialPortAck == "83" || serialPortAck == "84") || serialPortAck == "97")
                                                            {
                                                                schedule = 0;
                                                                lab21 = "擦除外部Flash失败";
                                                                Threadingtips();
                                                                lab10 = (schedule + 1).ToString() + "步骤失败";
                                                                b = true;
                                                                break;
                                                            }
                                                        }
                                                        // On the seventh unanswered attempt, b is set and
                                                        // the status shows the erase failure.
                                                        if (t == 6)
                                                        {
                                                            b = true;
                                                            lab21 = "擦除外部Flash失败";
                                                            Threadingtips();
                                                            lab10 = (schedule + 1).ToString() + "步骤没收到应答";
                                                        }
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        // As in the branch above, an exception never sets b
                                                        // here, so a throw on the last attempt leaves
                                                        // schedule at 4 for the next pass.
                                                        Renrano.DuiHelpers.DuiHelperLog.WriteErrorLog(ex);
                                                    }
                                                }
                                                break;
                                        }
                                        // When sendRecordType matches neither case, this break is
                                        // reached with schedule still 4 and b false. The step is
                                        // then tried again on the next pass.
                                        break;

                                    case 5:
                                        // Step 5 streams the image in fixed-size frames, each
                                        // acknowledged before the next is sent.
                                        lab21 = "正在更新外部Flash";
                                        Threadingtips();
                                        // sendTimes counts failed waits on the current frame and
                                        // is cleared after each acknowledged one.
                                        int sendTimes = 0;

                                        // Both counters start at zero each time step 5 runs. If
                                        // the step is repeated on a later pass, the frames are
                                        // numbered from 00 00 again.
                                        int nSendAixs = 0;

                                        int fOtaNum = 0;

                                        // b_SendOne is set once every full frame has been
                                        // acknowledged and a remainder is still left to send.
                                        bool b_SendOne = false;
                                        // One buffer is reused for every full frame. Only the
                                        // counter bytes, the payload and the two CRC bytes are
                                        // rewritten on each pass.
                                        byte[] sdPacket1 = null;

                                        // A data frame is 7 header bytes + payload + 2 CRC bytes,
                                        // which is 265 for 256-byte frames and 1033 for 1024.
                                        if (sendDataLength == 256)
                                        {
                                            sdPacket1 = new byte[7 + 256 + 2];
                                        }
                                        else
                                        {
                                            sdPacket1 = new byte[7 + 1024 + 2];
                                        }

                                        // Bytes 0 to 2 are the address, function 0x17 and sub-step
                                        // 05, and they stay the same for every data frame.
                                        sdPacket1[0] = (byte)Convert.ToInt32(address);
                                        sdPacket1[1] = (byte)0x17;
                                        sdPacket1[2] = (byte)0x05;
                                        // Bytes 3–4 hold the big-endian frame length, payload + 2:
                                        // 0x0102 = 258 for 256-byte payloads. The 1024 branch
                                        // rewrites them to 0x0402 = 1026.
                                        sdPacket1[3] = (byte)0x01;
                                        sdPacket1[4] = (byte)0x02;

                                        // Step 5 runs only if readhexfile loads `bfile`. Otherwise
                                        // `schedule` stays 5 and the step is tried again on the
                                        // next pass.
                                        if (readhexfile(cn.filename))
                                        {
                                            // The 256 branch runs only when sendDataLength is
                                            // exactly 256. Any other value, including one never
                                            // set by step 4, takes the 1024 branch.
                                            if (sendDataLength == 256)
                                            {
                                                // Example: a 1000-byte file gives 3 full frames and
                                                // a 232-byte remainder sent as a final short frame.
                                                int nFrameSum = Convert.ToInt32(bfile.Length / 256);
                                                // The remainder is the tail of bfile after the last
                                                // full frame. With 1000 bytes, nFrameSum is 3 and
                                                // nFramemod is 232.
                                                int nFramemod = Convert.ToInt32(bfile.Length % 256);
                                                // crcs holds the 263 bytes of header and payload
                                                // covered by the frame's CRC.
                                                byte[] crcs = new byte[7 + 256];
                                                int nSendMod = 0;
                                                int i = 0;
                                                // A while loop is used because i advances only on a
                                                // matching acknowledgement. A frame may therefore be
                                                // sent several times before i moves on.
                                                while (i < nFrameSum)
                                                {
                                                    ///level 5
                                                    string revOK = "";
                                                    bool revOkk = false;
                                                    // fOtaNum and nSendAixs form a two-byte frame
                                                    // counter. The device echoes them back, so a stale
                                                    // acknowledgement for an earlier frame is not
                                                    // accepted.
                                                    sdPacket1[5] = (byte)fOtaNum;
                                                    sdPacket1[6] = (byte)nSendAixs;
                                                    // The payload for frame i starts at offset i × 256
                                                    // in bfile. For example, frame 2 copies bytes 512 to
                                                    // 767.
                                                    Array.Copy(bfile, i * 256, sdPacket1, 7, 256);
                                                    // The Modbus CRC covers the 263 bytes before the two
                                                    // CRC slots, so the copy excludes them.
                                                    Array.Copy(sdPacket1, 0, crcs, 0, 263);
                                                    // The CRC is computed over the fresh copy, so it
                                                    // always matches the counter bytes and payload
                                                    // written just above.
                                                    string[] crcos = crcHL(crcs);
                                                    sdPacket1[263] = (byte)Convert.ToInt32(crcos[0], 16);
                                                    sdPacket1[264] = (byte)Convert.ToInt32(crcos[1], 16);
                                                    // If the port has closed, nothing is written, but
                                                    // the acknowledgement wait below still runs and the
                                                    // frame counts as failed.
                                                    if (serialPort1.IsOpen)
                                                    {
                                                        serialPort1.Write(sdPacket1, 0, sdPacket1.Length);
                                                        if (UC_RecordCommunicationLog.IsRecordFile)
                                                        {
                                                            string sPacketText = BitConverter.ToString(sdPacket1);

                                                            UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(sPacketText, true);
                                                            // The tuple passed to HelpAction.OnAfterAddData
                                                            // carries fixed text in every field except the
                                                            // fifth, which holds the frame as dash-separated
                                                            // hex.
                                                            Tuple<string, string, string, string, string, string, object> nowBinStr = new Tuple<string, string, string, string, string, string, object>("ModuleTypeName",
                                                                "S", "", "", sPacketText, "", null);
                                                            HelpAction.OnAfterAddData?.Invoke(nowBinStr);

                                                        }
                                                    }
                                                    // Progress is counted in full frames only. The short
                                                    // final frame is not part of dLenTotal.
                                                    dLenTotal = nFrameSum;
                                                    // dLenCurr is set before the acknowledgement
                                                    // arrives, so the shown count includes the frame in
                                                    // flight. For a file of 3 full frames it goes 1, 2,
                                                    // 3, and a resent frame shows its number again.
                                                    dLenCurr = i + 1;
                                                    // Without a remainder, `schedule` is set to 6
                                                    // already while frames are still going out. A
                                                    // failure in the loop still stops the run, because
                                                    // `b` is set.
                                                    if (nFramemod == 0)
                                                    {
                                                        schedule = 6;
                                                    }
                                                    // Called once per send, including resends, after
                                                    // dLenTotal and dLenCurr have been updated.
                                                    ThreadingProgressRate();
                                                    // The read counter is reset for each frame's wait.
                                                    nSendMod = 0;
                                                    while (true)
                                                    {
                                                        // Waits for the frame's acknowledgement: up to about
                                                        // 200 reads of 10 ms each, so roughly 2 s per frame.
                                                        Thread.Sleep(10);
                                                        string recString = sRecvDataText();
                                                        // Unlike the earlier steps, this wait sleeps before
                                                        // each read and stops after more than 200 reads, so
                                                        // up to 201 reads happen.
                                                        nSendMod++;
                                                        if (null != recString)
                                                        {
                                                            revOK = revOK + recString;
                                                            if (revOK.Trim().Length == 18)
                                                            {
                                                                // The function and sub-step are checked before the
                                                                // CRC. An 18-character reply to another command
                                                                // fails here and the wait goes on until the limit.
                                                                if (revOK.Substring(2, 2) == "17" && revOK.Substring(4, 2) == "05")
                                                                {
                                                                    // The CRC check covers the first 7 bytes of the
                                                                    // acknowledgement, as in the earlier steps.
                                                                    string[] re = crcHL(Crc.strToHexByte(revOK.Substring(0, 14)));
                                                                    string sr = revOK.Substring(14, 4);
                                                                    if (sr.Trim().ToUpper() == (re[0] + re[1]).Trim().ToUpper())
                                                                    {
                                                                        // The reply's 6th and 7th bytes (hex chars 10–13)
                                                                        // must echo the counter of this frame.
                                                                        if (Convert.ToInt32(revOK.Substring(10, 2), 16) == fOtaNum && Convert.ToInt32(revOK.Substring(12, 2), 16) == nSendAixs)
                                                                        {
                                                                            revOkk = true;
                                                                            Thread.Sleep(5);
                                                                            break;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            else if (revOK.Trim().Length > 18)
                                                            {
                                                                Thread.Sleep(2000);
                                                                break;
                                                            }

                                                        }
                                                        // The limit is 200 sleeps of 10 ms plus the read
                                                        // time, so a silent device costs at least 2 s per
                                                        // frame attempt.
                                                        if (nSendMod > 200)
                                                        {
                                                            break;
                                                        }
                                                    }
                                                    if (revOkk)
                                                    {
                                                        // Advances only on a matching acknowledgement.
                                                        // Otherwise the same frame, with the same counter,
                                                        // is sent again.
                                                        i++;
                                                        // The low counter byte steps by one for each
                                                        // acknowledged frame, as shown in the wrap example
                                                        // below.
                                                        nSendAixs++;
                                                        // Clearing sendTimes means the limit of five applies
                                                        // to each frame on its own, not to the whole
                                                        // transfer.
                                                        sendTimes = 0;
                                                        // The low counter byte wraps at 256 and carries into
                                                        // fOtaNum. For example, the frame with index 300
                                                        // carries 01 and 2C (300 − 256 = 44).
                                                        if (nSendAixs == 256)
                                                        {
                                                            fOtaNum++;
                                                            nSendAixs = 0;
                                                        }
                                                        // Reached only on the last full frame. The remainder
                                                        // is then sent by the block after the loop.
                                                        if (i == nFrameSum && nFramemod != 0)
                                                        {
                                                            b_SendOne = true;
                                                        }

                                                        // Without a remainder the last full frame completes
                                                        // step 5, and the loop ends with schedule at 6.
                                                        if (i == nFrameSum && nFramemod == 0)
                                                        {
                                                            schedule = 6;
                                                            break;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // sendTimes is reset after each success, so five
                                                        // consecutive failures on one frame abort the
                                                        // update.
                                                        sendTimes++;
                                                        // On the fifth failed wait for the same frame, b is
                                                        // set and the loop ends. The remainder block is then
                                                        // skipped because b_SendOne is still false.
                                                        if (sendTimes == 5)
                                                        {
                                                            b = true;
                                                            lab21 = "更新外部Flash失败";
                                                            Threadingtips();
                                                            lab10 = (schedule + 1).ToString() + "步骤失败";
                                                            break;
                                                        }
                                                    }
                                                }
                                                // q counts reads while waiting for the final frame's
                                                // acknowledgement.
                                                int q = 0;
                                                // The short final frame is sent either after all
                                                // full frames or, when the file is smaller than one
                                                // frame, on its own.
                                                if (b_SendOne || (nFrameSum == 0 && nFramemod > 0))
                                                {
                                                    // This test always holds inside the block, because
                                                    // both ways into it need a remainder.
                                                    if (nFramemod != 0)
                                                    {
                                                        // The frame is sized to the remainder: 232 payload
                                                        // bytes give 241 bytes in total and a length field
                                                        // of 234.
                                                        byte[] sdPacket2 = new byte[nFramemod + 9];
                                                        // The CRC buffer is the frame without its two CRC
                                                        // slots: 7 header bytes plus the remainder.
                                                        byte[] crc = new byte[nFramemod + 7];
                                                        sdPacket2[0] = (byte)Convert.ToInt32(address);
                                                        sdPacket2[1] = (byte)0x17;
                                                        sdPacket2[2] = (byte)0x05;
                                                        // The length field is payload + 2 split into high
                                                        // and low bytes. With a remainder below 256 the
                                                        // first branch applies only to 254 and 255.
                                                        if (nFramemod + 2 >= 256)
                                                        {
                                                            sdPacket2[3] = (byte)1;
                                                            sdPacket2[4] = (byte)(nFramemod + 2 - 256);
                                                        }
                                                        else
                                                        {
                                                            sdPacket2[3] = (byte)0;
                                                            sdPacket2[4] = (byte)(nFramemod + 2);
                                                        }
                                                        // The counter continues from the full frames. After
                                                        // 3 acknowledged frames the final frame carries 00
                                                        // 03.
                                                        sdPacket2[5] = (byte)fOtaNum;
                                                        sdPacket2[6] = (byte)nSendAixs;
                                                        // The remainder starts right after the last full
                                                        // frame. With 1000 bytes that is offset 768.
                                                        Array.Copy(bfile, nFrameSum * 256, sdPacket2, 7, nFramemod);
                                                        Array.Copy(sdPacket2, 0, crc, 0, crc.Length);
                                                        string[] crcst = crcHL(crc);
                                                        // The CRC bytes always occupy the last two
                                                        // positions, whatever the remainder length.
                                                        sdPacket2[sdPacket2.Length - 2] = (byte)Convert.ToInt32(crcst[0], 16);
                                                        sdPacket2[sdPacket2.Length - 1] = (byte)Convert.ToInt32(crcst[1], 16);
                                                        if (serialPort1.IsOpen)
                                                        {
                                                            // As with full frames, a closed port skips the write
                                                            // but the wait below still runs.
                                                            serialPort1.Write(sdPacket2, 0, sdPacket2.Length);
                                                            if (UC_RecordCommunicationLog.IsRecordFile) UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(BitConverter.ToString(sdPacket2), true);
                                                        }
                                                        // Up to four waits for the final acknowledgement.
                                                        // After each missed one the frame is rebuilt and
                                                        // resent, and the fourth miss aborts.
                                                        for (int k = 0; k <= 3; k++)
                                                        {
                                                            // The read counter and gathered text are reset
                                                            // before each of the up to four waits.
                                                            q = 0;
                                                            string revZ = "";
                                                            bool revZok = false;
                                                            while (true)
                                                            {
                                                                // This wait reads before sleeping, like steps 1 to
                                                                // 4, and allows 250 reads.
                                                                string recString = sRecvDataText();
                                                                Thread.Sleep(10);
                                                                q++;
                                                                if (null != recString)
                                                                {

                                                                    revZ = revZ + recString;

                                                                    if (revZ.Trim().Length == 18)
                                                                    {
                                                                        // The final acknowledgement is checked by function,
                                                                        // sub-step and CRC only, not by the frame counter.
                                                                        if (revZ.Substring(2, 2) == "17" && revZ.Substring(4, 2) == "05")
                                                                        {
                                                                            string[] re = crcHL(Crc.strToHexByte(revZ.Substring(0, 14)));
                                                                            string sr = revZ.Substring(14, 4);
                                                                            if (sr.Trim().ToUpper() == (re[0] + re[1]).Trim().ToUpper())
                                                                            {
                                                                                revZok = true;
                                                                                Thread.Sleep(5);
                                                                                break;
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                                // 250 reads of at least 10 ms each give the final
                                                                // acknowledgement about 2.5 s or more per wait.
                                                                if (q == 250)
                                                                {
                                                                    break;
                                                                }
                                                            }
                                                            // A missed acknowledgement leads to a resend of the
                                                            // same remainder with the same counter bytes, so the
                                                            // device receives the same frame again.
                                                            if (!revZok)
                                                            {
                                                                byte[] sdPacket3 = new byte[nFramemod + 9];
                                                                byte[] crc1 = new byte[nFramemod + 7];
                                                                sdPacket3[0] = (byte)Convert.ToInt32(address);
                                                                sdPacket3[1] = (byte)0x17;
                                                                sdPacket3[2] = (byte)0x05;
                                                                if (nFramemod + 2 >= 256)
                                                                {
                                                                    sdPacket3[3] = (byte)1;
                                                                    sdPacket3[4] = (byte)(nFramemod + 2 - 256);
                                                                }
                                                                else
                                                                {
                                                                    sdPacket2[3] = (byte)0;
                                                                    sdPacket3[4] = (byte)(nFramemod + 2);
                                                                }
                                                                sdPacket3[5] = (byte)fOtaNum;
                                                                sdPacket3[6] = (byte)nSendAixs;
                                                                Array.Copy(bfile, nFrameSum * 256, sdPacket3, 7, nFramemod);
                                                                Array.Copy(sdPacket3, 0, crc1, 0, crc1.Length);
                                                                string[] crcst1 = crcHL(crc1);
                                                                sdPacket3[sdPacket3.Length - 2] = (byte)Convert.ToInt32(crcst1[0], 16);
                                                                sdPacket3[sdPacket3.Length - 1] = (byte)Convert.ToInt32(crcst1[1], 16);
                                                                if (serialPort1.IsOpen)
                                                                {
                                                                    // The resent frame is logged the same way as the
                                                                    // first send when recording is enabled.
                                                                    serialPort1.Write(sdPacket3, 0, sdPacket3.Length);
                                                                    if (UC_RecordCommunicationLog.IsRecordFile) UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(BitConverter.ToString(sdPacket3), true);
                                                                }
                                                                if (k == 3)
                                                                {
                                                                    b = true;
                                                                    lab21 = "更新外部Flash失败";
                                                                    Threadingtips();
                                                                    lab10 = (schedule + 1).ToString() + "步骤失败";
                                                                    break;
                                                                }

                                                            }
                                                            else
                                                            {
                                                                // The final frame is confirmed, so step 5 is done
                                                                // and the finish command comes next.
                                                                schedule = 6;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                ///level 5
                                                sdPacket1[3] = (byte)0x04;
                                                sdPacket1[4] = (byte)0x02;
                                                // Example: a 5000-byte file gives 4 full 1024-byte
                                                // frames and an 904-byte remainder.
                                                int nFrameSum = Convert.ToInt32(bfile.Length / 1024);
                                                // With 5000 bytes, the remainder is 5000 − 4 × 1024
                                                // = 904.
                                                int nFramemod = Convert.ToInt32(bfile.Length % 1024);
                                                // The CRC buffer holds the 1031 bytes of header and
                                                // payload for one full frame.
                                                byte[] crcs = new byte[7 + 1024];
                                                int nSendMod = 0;
                                                int i = 0;
                                                // Same retry rules as the 256 branch: a frame is
                                                // repeated until acknowledged or until five failed
                                                // waits in a row.
                                                while (i < nFrameSum)
                                                {
                                                    string revOK = "";
                                                    bool revOkk = false;
                                                    sdPacket1[5] = (byte)fOtaNum;
                                                    sdPacket1[6] = (byte)nSendAixs;
                                                    // Frame i takes bytes i × 1024 to i × 1024 + 1023 of
                                                    // bfile.
                                                    Array.Copy(bfile, i * 1024, sdPacket1, 7, 1024);
                                                    // 1031 = 7 header bytes + 1024 payload bytes, the
                                                    // span covered by the CRC.
                                                    Array.Copy(sdPacket1, 0, crcs, 0, 1031);
                                                    string[] crcos = crcHL(crcs);
                                                    // A full 1024-byte frame is 1033 bytes long, so its
                                                    // CRC sits at positions 1031 and 1032.
                                                    sdPacket1[1031] = (byte)Convert.ToInt32(crcos[0], 16);
                                                    sdPacket1[1032] = (byte)Convert.ToInt32(crcos[1], 16);
                                                    if (serialPort1.IsOpen)
                                                    {
                                                        // The whole 1033-byte frame is written in one call.
                                                        serialPort1.Write(sdPacket1, 0, sdPacket1.Length);
                                                        if (UC_RecordCommunicationLog.IsRecordFile)
                                                        {
                                                            string sPacketText = BitConverter.ToString(sdPacket1);

                                                            UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(sPacketText, true);
                                                            Tuple<string, string, string, string, string, string, object> nowBinStr = new Tuple<string, string, string, string, string, string, object>("ModuleTypeName",
                                                                "S", "", "", sPacketText, "", null);
                                                            HelpAction.OnAfterAddData?.Invoke(nowBinStr);

                                                        }
                                                    }
                                                    // dLenTotal counts full frames only, so the short
                                                    // final frame does not show in the progress total.
                                                    dLenTotal = nFrameSum;
                                                    dLenCurr = i + 1;
                                                    if (nFramemod == 0)
                                                    {
                                                        schedule = 6;
                                                    }
                                                    // Progress is refreshed for every send, including
                                                    // resends.
                                                    ThreadingProgressRate();
                                                    nSendMod = 0;
                                                    while (true)
                                                    {
                                                        Thread.Sleep(10);
                                                        string recString = sRecvDataText();
                                                        nSendMod++;
                                                        if (null != recString)
                                                        {
                                                            revOK = revOK + recString;
                                                            if (revOK.Trim().Length == 18)
                                                            {
                                                                if (revOK.Substring(2, 2) == "17" && revOK.Substring(4, 2) == "05")
                                                                {
                                                                    string[] re = crcHL(Crc.strToHexByte(revOK.Substring(0, 14)));
                                                                    string sr = revOK.Substring(14, 4);
                                                                    if (sr.Trim().ToUpper() == (re[0] + re[1]).Trim().ToUpper())
                                                                    {
                                                                        // The acknowledgement has to echo this frame's
                                                                        // counter pair, as in the 256 branch.
                                                                        if (Convert.ToInt32(revOK.Substring(10, 2), 16) == fOtaNum && Convert.ToInt32(revOK.Substring(12, 2), 16) == nSendAixs)
                                                                        {
                                                                            revOkk = true;
                                                                            Thread.Sleep(5);
                                                                            break;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                            else if (revOK.Trim().Length > 18)
                                                            {
                                                                // Text past 18 characters cannot match, so the wait
                                                                // pauses 2 s and treats the frame as not
                                                                // acknowledged.
                                                                Thread.Sleep(2000);
                                                                break;
                                                            }

                                                        }
                                                        // About 2 s of waiting per frame before it counts as
                                                        // a failure.
                                                        if (nSendMod > 200)
                                                        {
                                                            break;
                                                        }
                                                    }
                                                    if (revOkk)
                                                    {
                                                        i++;
                                                        nSendAixs++;
                                                        sendTimes = 0;
                                                        // At 256 the low byte wraps to 0 and fOtaNum steps
                                                        // up. With 1024-byte frames that happens after 256
                                                        // frames, about 256 KiB.
                                                        if (nSendAixs == 256)
                                                        {
                                                            fOtaNum++;
                                                            nSendAixs = 0;
                                                        }
                                                        // Marks that the remainder still has to be sent
                                                        // after the last full frame.
                                                        if (i == nFrameSum && nFramemod != 0)
                                                        {
                                                            b_SendOne = true;
                                                        }

                                                        // Without a remainder the transfer ends here, and
                                                        // schedule 6 sends the finish command.
                                                        if (i == nFrameSum && nFramemod == 0)
                                                        {
                                                            schedule = 6;
                                                            break;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Five failed waits on the same frame abort the
                                                        // update with the data-step failure status.
                                                        sendTimes++;
                                                        if (sendTimes == 5)
                                                        {
                                                            b = true;
                                                            lab21 = "更新外部Flash失败";
                                                            Threadingtips();
                                                            lab10 = (schedule + 1).ToString() + "步骤失败";
                                                            break;
                                                        }
                                                    }
                                                }
                                                int q = 0;
                                                // The remainder is sent after all full frames, or on
                                                // its own when the file is smaller than one
                                                // 1024-byte frame.
                                                if (b_SendOne || (nFrameSum == 0 && nFramemod > 0))
                                                {
                                                    if (nFramemod != 0)
                                                    {
                                                        // A 904-byte remainder gives a 913-byte frame and a
                                                        // 911-byte CRC buffer.
                                                        byte[] sdPacket5 = new byte[nFramemod + 9];
                                                        byte[] crc = new byte[nFramemod + 7];
                                                        sdPacket5[0] = (byte)Convert.ToInt32(address);
                                                        sdPacket5[1] = (byte)0x17;
                                                        sdPacket5[2] = (byte)0x05;
                                                        // Both branches compute the same big-endian length.
                                                        // For example, a 904-byte remainder gives 906 =
                                                        // 0x038A, so byte 3 = 03 and byte 4 = 8A.
                                                        if (nFramemod + 2 >= 1024)
                                                        {
                                                            ushort usFrameLen = (ushort)(nFramemod + 2);
                                                            // BitConverter.GetBytes returns little-endian on
                                                            // Windows, so index 1 is the high byte written
                                                            // first.
                                                            byte[] ust = BitConverter.GetBytes(usFrameLen);
                                                            sdPacket5[3] = ust[1];
                                                            sdPacket5[4] = ust[0];
                                                        }
                                                        else
                                                        {
                                                            ushort usFrameLen = (ushort)(nFramemod + 2);
                                                            byte[] ust = BitConverter.GetBytes(usFrameLen);
                                                            sdPacket5[3] = ust[1];
                                                            sdPacket5[4] = ust[0];
                                                        }
                                                        // The counter pair continues from the full frames.
                                                        // For example, after 4 frames it is 00 04.
                                                        sdPacket5[5] = (byte)fOtaNum;
                                                        sdPacket5[6] = (byte)nSendAixs;
                                                        // The remainder starts at nFrameSum × 1024. For 5000
                                                        // bytes that is offset 4096.
                                                        Array.Copy(bfile, nFrameSum * 1024, sdPacket5, 7, nFramemod);
                                                        Array.Copy(sdPacket5, 0, crc, 0, crc.Length);
                                                        string[] crcst = crcHL(crc);
                                                        sdPacket5[sdPacket5.Length - 2] = (byte)Convert.ToInt32(crcst[0], 16);
                                                        sdPacket5[sdPacket5.Length - 1] = (byte)Convert.ToInt32(crcst[1], 16);
                                                        if (serialPort1.IsOpen)
                                                        {
                                                            // The final frame is logged only to the
                                                            // communication log, not through HelpAction.
                                                            serialPort1.Write(sdPacket5, 0, sdPacket5.Length);
                                                            if (UC_RecordCommunicationLog.IsRecordFile) UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(BitConverter.ToString(sdPacket5), true);
                                                        }
                                                        // Up to four waits for the final acknowledgement. A
                                                        // miss leads to a rebuilt frame being resent, and
                                                        // the fourth miss aborts.
                                                        for (int k = 0; k <= 3; k++)
                                                        {
                                                            q = 0;
                                                            string revZ = "";
                                                            bool revZok = false;
                                                            while (true)
                                                            {
                                                                string recString = sRecvDataText();
                                                                Thread.Sleep(10);
                                                                q++;
                                                                if (null != recString)
                                                                {

                                                                    revZ = revZ + recString;

                                                                    // The final acknowledgement is accepted on function,
                                                                    // sub-step and CRC alone, as in the 256 branch.
                                                                    if (revZ.Trim().Length == 18)
                                                                    {
                                                                        if (revZ.Substring(2, 2) == "17" && revZ.Substring(4, 2) == "05")
                                                                        {
                                                                            string[] re = crcHL(Crc.strToHexByte(revZ.Substring(0, 14)));
                                                                            string sr = revZ.Substring(14, 4);
                                                                            if (sr.Trim().ToUpper() == (re[0] + re[1]).Trim().ToUpper())
                                                                            {
                                                                                revZok = true;
                                                                                Thread.Sleep(5);
                                                                                break;
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                                // 250 reads end each wait for the final
                                                                // acknowledgement.
                                                                if (q == 250)
                                                                {
                                                                    break;
                                                                }
                                                            }
                                                            if (!revZok)
                                                            {
                                                                // The resent frame repeats the remainder, length
                                                                // field and counter pair of the first send.
                                                                byte[] sdPacket2 = new byte[nFramemod + 9];
                                                                byte[] crc1 = new byte[nFramemod + 7];
                                                                sdPacket2[0] = (byte)Convert.ToInt32(address);
                                                                sdPacket2[1] = (byte)0x17;
                                                                sdPacket2[2] = (byte)0x05;
                                                                // Both branches write the length the same way,
                                                                // through BitConverter: high byte first, then low
                                                                // byte.
                                                                if (nFramemod + 2 >= 1024)
                                                                {
                                                                    ushort usFrameLen = (ushort)(nFramemod + 2);
                                                                    byte[] ust = BitConverter.GetBytes(usFrameLen);
                                                                    sdPacket2[3] = ust[1];
                                                                    sdPacket2[4] = ust[0];
                                                                }
                                                                else
                                                                {
                                                                    ushort usFrameLen = (ushort)(nFramemod + 2);
                                                                    byte[] ust = BitConverter.GetBytes(usFrameLen);
                                                                    sdPacket2[3] = ust[1];
                                                                    sdPacket2[4] = ust[0];
                                                                }
                                                                sdPacket2[5] = (byte)fOtaNum;
                                                                sdPacket2[6] = (byte)nSendAixs;
                                                                // The same remainder bytes as the first send are
                                                                // copied.
                                                                Array.Copy(bfile, nFrameSum * 1024, sdPacket2, 7, nFramemod);
                                                                Array.Copy(sdPacket2, 0, crc1, 0, crc1.Length);
                                                                string[] crcst1 = crcHL(crc1);
                                                                sdPacket2[sdPacket2.Length - 2] = (byte)Convert.ToInt32(crcst1[0], 16);
                                                                sdPacket2[sdPacket2.Length - 1] = (byte)Convert.ToInt32(crcst1[1], 16);
                                                                if (serialPort1.IsOpen)
                                                                {
                                                                    serialPort1.Write(sdPacket2, 0, sdPacket2.Length);
                                                                    if (UC_RecordCommunicationLog.IsRecordFile) UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(BitConverter.ToString(sdPacket2), true);
                                                                }
                                                                // On the fourth miss, b is set and the loop ends
                                                                // after the rebuilt frame has been written.
                                                                if (k == 3)
                                                                {
                                                                    b = true;
                                                                    lab21 = "更新外部Flash失败";
                                                                    Threadingtips();
                                                                    lab10 = (schedule + 1).ToString() + "步骤失败";
                                                                    break;
                                                                }

                                                            }
                                                            else
                                                            {
                                                                // The final frame was acknowledged, so step 5 ends
                                                                // and the finish command comes next.
                                                                schedule = 6;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                        }
                                        // If readhexfile returned false, this break leaves
                                        // schedule at 5 and b false. The next pass then repeats
                                        // step 5.
                                        break;

                                    case 6:
                                        lab21 = "等待结束";
                                        Threadingtips();
                                        // Sub-step 06 with a zero payload tells the device the
                                        // transfer is complete.
                                        string sChangeStateText3 = string.Format(Convert.ToInt32(address).ToString("x2") + "170600020000", new object[] { });//准备
                                        // The CRC covers address, 17, 06 and the 0002 0000 payload
                                        // fields.
                                        byte[] b_SdPacket3 = Crc.strToHexByte(sChangeStateText3);
                                        string[] sbPacket3 = crcHL(b_SdPacket3);
                                        string sendUpdateMessage2 = string.Format(Convert.ToInt32(address).ToString("x2") + "170600020000{0}{1}", sbPacket3[0], sbPacket3[1]);
                                        // Up to seven attempts to send the finish command, each
                                        // waiting about 1 s.
                                        for (int jj = 0; jj <= 6; jj++)
                                        {
                                            int lll = 0;
                                            string revWrs = "";
                                            bool revWrsOk = false;
                                            try
                                            {
                                                // A closed port skips the send, but the read window
                                                // still runs.
                                                if (serialPort1.IsOpen)
                                                {
                                                    SerialPortSendChar(sendUpdateMessage2);//更新完成
                                                }
                                                // Same read-then-sleep pattern, with lll counting
                                                // reads up to 200.
                                                while (true)
                                                {
                                                    string recString = sRecvDataText();
                                                    Thread.Sleep(5);
                                                    lll++;
                                                    if (null != recString)
                                                    {
                                                        revWrs = revWrs + recString;
                                                        // Same 18-character, CRC-checked reply as steps 2 to
                                                        // 4.
                                                        if (revWrs.Trim().Length == 18)
                                                        {
                                                            string[] re = crcHL(Crc.strToHexByte(revWrs.Substring(0, 14)));
                                                            string sr = revWrs.Substring(14, 4);
                                                            if (sr.Trim().ToUpper() == (re[0] + re[1]).Trim().ToUpper())
                                                            {
                                                                revWrsOk = true;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                    // After 200 reads the attempt ends with revWrsOk
                                                    // false.
                                                    if (lll == 200)
                                                    {
                                                        break;
                                                    }
                                                }
                                                // Here an exception reply sets `b` without a status
                                                // message. The run stops and skips the progress
                                                // query.
                                                if (revWrsOk)
                                                {
                                                    string serialPortAck = revWrs.Substring(2, 2);
                                                    if (serialPortAck != "86" && serialPortAck != "83" && serialPortAck != "84" && serialPortAck != "97")
                                                    {

                                                        // Only an echo of sub-step 06 moves on to progress
                                                        // polling.
                                                        if (revWrs.Substring(2, 2) == "17" && revWrs.Substring(4, 2) == "06")
                                                        {
                                                            // schedule moves to 7, so the next pass starts
                                                            // progress polling.
                                                            schedule = schedule + 1;
                                                            lab10 = (schedule + 1).ToString() + "步骤成功";
                                                            break;
                                                        }

                                                    }
                                                    else
                                                    {
                                                        // Setting b here does not leave the attempt loop, so
                                                        // the remaining attempts still send the finish
                                                        // command. Whatever they return, the outer loop
                                                        // stops after this case.
                                                        b = true;
                                                    }
                                                }
                                                // On the seventh attempt, b is set and the finish
                                                // failure is shown even if an earlier attempt had
                                                // already set b.
                                                if (jj == 6)
                                                {
                                                    b = true;
                                                    lab21 = "结束失败";
                                                    Threadingtips();
                                                    lab10 = (schedule + 1).ToString() + "步骤没收到应答";
                                                }
                                            }
                                            catch (Exception ex)
                                            {

                                            }
                                        }
                                        // An exception on the seventh attempt is swallowed without
                                        // setting b. schedule then stays 6 and the finish command
                                        // is tried again on the next pass, if any passes remain.
                                        break;

                                    case 7:
                                        // Gives the device time to start applying the image before
                                        // the first progress query.
                                        Thread.Sleep(3000);
                                        lab21 = "进度查询";
                                        Threadingtips();
                                        // roundsWithoutReply is increased at the start of each
                                        // polling round and cleared by every valid reply.
                                        int roundsWithoutReply = 0;
                                        // The progress text and fault code are cleared so that
                                        // values from an earlier update do not appear in this
                                        // run's messages.
                                        sProgressRate = "";
                                        programFault = "";
                                        // Reads one holding register (function 03, register 001F).
                                        // The device reports progress or a fault code in it.
                                        string sChangeStateText4 = string.Format(Convert.ToInt32(address).ToString("x2") + "03001f0001", new object[] { });//进度查询
                                        // The CRC covers address, 03, register 001F and count
                                        // 0001.
                                        byte[] b_SdPacket4 = Crc.strToHexByte(sChangeStateText4);
                                        string[] sbPacket4 = crcHL(b_SdPacket4);
                                        string sendUpdateMessage4 = string.Format(Convert.ToInt32(address).ToString("x2") + "03001f0001{0}{1}", sbPacket4[0], sbPacket4[1]);//进度查询
                                        // Used below so that completion at 100 is reported only
                                        // for .bin or .hex files.
                                        string file = cn.filename.Substring(cn.filename.LastIndexOf("."));
                                        // The loop has no upper bound of its own. It ends only on
                                        // one of the breaks below: success at 100, a failure, an
                                        // exception, or 30 rounds without a valid reply.
                                        while (true)
                                        {

                                            // The first query of each round follows a 1.5 s pause.
                                            // `roundsWithoutReply` counts rounds without a valid reply and is
                                            // reset on each valid one.
                                            Thread.Sleep(1500);
                                            // The counter starts this round at one more than
                                            // before. A valid reply in the round sets it back to 0
                                            // before the limit test.
                                            roundsWithoutReply++;
                                            #region
                                            try
                                            {
                                                if (serialPort1.IsOpen)
                                                {
                                                    // The query is sent as hex text through
                                                    // SerialPortSendChar, which handles the log itself.
                                                    SerialPortSendChar(sendUpdateMessage4);
                                                }
                                                else
                                                {
                                                    // Both branches set the same status and result text.
                                                    // Either way the port being closed ends the polling
                                                    // at once with a communication failure.
                                                    if (label163.Text == "操作状态：")
                                                    {
                                                        lab21 = "MCU烧录失败";
                                                        Threadingtips();
                                                        sResultProgressRate = "MCU烧录失败！通讯错误";
                                                        // finishgThreadingFault is called after
                                                        // sResultProgressRate is set, so the failure text is
                                                        // in place when it runs.
                                                        finishgThreadingFault();
                                                        b = true;
                                                        lab10 = (schedule + 1).ToString() + "步骤没收到应答";
                                                        break;
                                                    }
                                                    else
                                                    {
                                                        lab21 = "MCU烧录失败";
                                                        Threadingtips();
                                                        sResultProgressRate = "MCU烧录失败！通讯错误";
                                                        finishgThreadingFault();
                                                        b = true;
                                                        lab10 = (schedule + 1).ToString() + "步骤没收到应答";
                                                        break;
                                                    }
                                                }
                                                // ii counts reads in this round's reply wait.
                                                int ii = 0;
                                                // Unlike the earlier steps, the reply is not
                                                // gathered across reads. Each read replaces
                                                // progressRe, so only one read of more than 13
                                                // characters counts.
                                                string progressRe;
                                                // Waits up to 30 reads of 50 ms (about 1.5 s) for a
                                                // reply longer than 13 characters.
                                                while (true)
                                                {
                                                    // Each read follows a 50 ms sleep, and the wait ends
                                                    // after 30 reads.
                                                    Thread.Sleep(50);
                                                    progressRe = sRecvDataText();
                                                    ii++;
                                                    if (null != progressRe)
                                                    {
                                                        // A function 03 reply for one register is 7 bytes,
                                                        // or 14 hex characters: address, 03, byte count 02,
                                                        // value high, value low and 2 CRC bytes.
                                                        if (progressRe.Length > 13)
                                                        {
                                                            break;
                                                        }
                                                    }
                                                    // When the limit is reached, progressRe holds the
                                                    // last read, which may be null or too short. Both
                                                    // cases skip to the rounds test below.
                                                    if (ii == 30)
                                                    {
                                                        break;
                                                    }
                                                }
                                                // A null or short reply leaves this round without a
                                                // valid answer, so roundsWithoutReply keeps the
                                                // value set at the start of the round.
                                                if (null != progressRe)
                                                {
                                                    if (progressRe.Length > 13)
                                                    {
                                                        // Characters 2 and 3 hold the reply's function byte,
                                                        // checked against the four exception codes before
                                                        // anything else.
                                                        string serialPortAck = progressRe.Substring(2, 2);
                                                        if (serialPortAck != "86" && serialPortAck != "83" && serialPortAck != "84" && serialPortAck != "97")
                                                        {
                                                            // The CRC covers the first 5 bytes (10 chars), and
                                                            // chars 10–13 hold the received CRC.
                                                            string[] re = crcHL(Crc.strToHexByte(progressRe.Substring(0, 10)));
                                                            // The received CRC is in characters 10 to 13, right
                                                            // after the 5 bytes it covers.
                                                            string sr = progressRe.Substring(10, 4);

                                                            if (sr.Trim().ToUpper() == (re[0] + re[1]).Trim().ToUpper())
                                                            {
                                                                // The progress percentage is taken from the low byte
                                                                // of the register value.
                                                                sProgressRate = Convert.ToInt32(progressRe.Substring(8, 2), 16).ToString();

                                                                // The counter is cleared only after the CRC matches.
                                                                // A corrupted reply counts as an unanswered round.
                                                                roundsWithoutReply = 0;
                                                                // laowu holds the register's high byte (characters 6
                                                                // and 7), and jiedi the low byte (characters 8 and
                                                                // 9).
                                                                int laowu = Convert.ToInt32(progressRe.Substring(6, 2), 16);
                                                                int jiedi = Convert.ToInt32(progressRe.Substring(8, 2), 16);
                                                                // The fault code combines both bytes. For example,
                                                                // high 01 and low 65 give 1 × 256 + 101 = 357.
                                                                programFault = (laowu * 256 + jiedi).ToString();
                                                                // A low byte above 100 cannot be a percentage, so it
                                                                // is read as a failure carrying programFault.
                                                                if (Convert.ToInt32(sProgressRate) > 100)
                                                                {
                                                                    lab21 = "MCU烧录失败";
                                                                    Threadingtips();
                                                                    sResultProgressRate = "失败！故障码：" + programFault;
                                                                    // finishgThreadingFault1 is used only on this
                                                                    // fault-code failure. Every other result here goes
                                                                    // through finishgThreadingFault.
                                                                    finishgThreadingFault1();
                                                                    // b set here stops the outer loop once the polling
                                                                    // loop exits.
                                                                    b = true;
                                                                    lab10 = (schedule + 1).ToString() + "步骤没收到应答";
                                                                    break;
                                                                }

                                                                // Updates the shown progress on every valid reply,
                                                                // not only at the end.
                                                                finishgThreadingFault();
                                                                // For any other extension a value of 100 only
                                                                // updates the display and polling continues. Only a
                                                                // failure, an exception or 30 unanswered rounds then
                                                                // stop it.
                                                                if (file == ".bin" || file == ".hex")
                                                                {
                                                                    if (Convert.ToInt32(sProgressRate) == 100)
                                                                    {
                                                                        lab21 = "MCU烧录成功";
                                                                        Threadingtips();
                                                                        // The success text ends with the progress value, so
                                                                        // it reads with 100 appended.
                                                                        sResultProgressRate = "MCU烧录成功！" + sProgressRate;
                                                                        finishgThreadingFault();
                                                                        lab10 = (schedule + 1).ToString() + "步骤成功";
                                                                        // b also marks success, because it is the only way
                                                                        // to leave the outer loop before the baud restore.
                                                                        b = true;
                                                                        break;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // An exception reply ends polling at once, and the
                                                            // result text includes the two-character exception
                                                            // code.
                                                            lab21 = "MCU烧录失败";
                                                            Threadingtips();
                                                            sResultProgressRate = "MCU烧录失败！回应错误码：" + serialPortAck;
                                                            finishgThreadingFault();
                                                            b = true;
                                                            lab10 = (schedule + 1).ToString() + "步骤失败";
                                                            break;
                                                        }
                                                    }
                                                }
                                                // About 30 rounds without a valid reply, each at
                                                // least 1.5 s, end the update.
                                                if (!(roundsWithoutReply < 30))
                                                {
                                                    // With the counter increased at the start of each
                                                    // round, this fires on the 30th round in a row
                                                    // without a valid reply.
                                                    lab21 = "MCU烧录失败";
                                                    Threadingtips();
                                                    sResultProgressRate = "MCU烧录失败！超过20次查询回复错误" + programFault;
                                                    finishgThreadingFault();
                                                    b = true;
                                                    lab10 = (schedule + 1).ToString() + "步骤没收到应答";
                                                    break;
                                                }

                                            }
                                            catch (Exception ex)
                                            {
                                                // Any exception in a round, such as a failed hex
                                                // parse, is logged and then ends polling with a
                                                // failure status.
                                                Renrano.DuiHelpers.DuiHelperLog.WriteErrorLog(ex);
                                                // The label check picks between two result texts.
                                                // Both set the same status and stop the run.
                                                if (label163.Text == "操作状态：")
                                                {
                                                    lab21 = "MCU烧录失败";
                                                    Threadingtips();
                                                    sResultProgressRate = "MCU烧录失败！查询过程错误" + programFault;
                                                    finishgThreadingFault();
                                                    b = true;
                                                    lab10 = (schedule + 1).ToString() + "步骤没收到应答";
                                                    break;
                                                }
                                                else
                                                {
                                                    lab21 = "MCU烧录失败";
                                                    Threadingtips();
                                                    sResultProgressRate = "MCU烧录失败！Error" + programFault;
                                                    finishgThreadingFault();
                                                    b = true;
                                                    lab10 = (schedule + 1).ToString() + "步骤没收到应答";
                                                    break;
                                                }
                                            }
                                            #endregion
                                        }

                                        // Leaves case 7 with b already set by every path out of
                                        // the polling loop, so the outer loop stops next.
                                        break;
                                  
                                }
                                // Any step that sets `b` stops the state loop before the baud rate
                                // is restored.
                                if (b)
                                {
                                    // When no step sets b, the loop simply runs out after eight
                                    // passes, wherever schedule has got to, and continues to the
                                    // restore.
                                    break;
                                }
                            }
                            //此处进行波特率修改
                            Thread.Sleep(1500);
                            // Restore only if step 0 switched the device. The restore runs after
                            // success and failure alike.
                            if (sBaudrate != null && sBaudrate != "")
                            {
                                // Seven attempts, each preceded by 3 s, so a device that never
                                // answers delays the end of the run by more than 21 s.
                                for (int i = 0; i <= 6; i++)
                                {
                                    // The long wait before each attempt gives the device time to
                                    // restart after the update before it is addressed again.
                                    Thread.Sleep(3000);
                                    // The same write to register 0x02 that step 0 sends first, now
                                    // at the port's current speed.
                                    modbusSend(address, 6, 0x02, 1);
                                    Thread.Sleep(150);
                                    string sRevMsg = sRecvDataText();
                                    // Unlike step 0, this accepts any reply longer than 3
                                    // characters, because only the function byte is inspected.
                                    if (sRevMsg != null && sRevMsg.Length > 3)
                                    {
                                        // Characters 2 and 3 are again the function byte, and only
                                        // the three exception codes 86, 83 and 84 reject it here.
                                        string serialPortAck = sRevMsg.Substring(2, 2);
                                        if (serialPortAck != "86" && serialPortAck != "83" && serialPortAck != "84")
                                        {
                                            // mIntBaud receives the enum member's value when the
                                            // parse succeeds.
                                            short mIntBaud;
                                            // `baudrate` is mapped to a device code through the
                                            // baudratenum member named "baudratenum_" + value. An
                                            // unknown rate falls back to code 1.
                                            if (System.Enum.TryParse<baudratenum>("baudratenum_" + baudrate, out var baud))
                                            {
                                                // Convert.ToInt16 on an enum value returns its
                                                // underlying number, which is what the device
                                                // receives in register 0x16.
                                                mIntBaud = Convert.ToInt16(baud);
                                                modbusSend(address, 6, 0x16, mIntBaud);
                                            }
                                            else
                                            {
                                                // With no matching enum member the code 1 is
                                                // written, the same value step 0 wrote to register
                                                // 0x16.
                                                modbusSend(address, 6, 0x16, 1);
                                            }
                                            // A 150 ms wait, then one read. Any reply of 4 or more
                                            // characters with a non-exception function byte counts
                                            // as success.
                                            Thread.Sleep(150);
                                            string sRevMsg1 = sRecvDataText();
                                            if (sRevMsg1 != null && sRevMsg1.Length >= 4)
                                            {
                                                string serialPortAck1 = sRevMsg1.Substring(2, 2);
                                                if (serialPortAck1 != "86" && serialPortAck1 != "83" && serialPortAck1 != "84")
                                                {
                                                    // lab10 reports the restore outcome in place of the
                                                    // step status, and the log line is written only when
                                                    // recording is enabled.
                                                    lab10 = "复原波特率成功";
                                                    if (UC_RecordCommunicationLog.IsRecordFile) UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke("操作步骤:" + lab10, false);
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    // After the seventh attempt without an accepted reply, lab10
                                    // reports the failed restore and the loop ends. The port is
                                    // closed after it in both cases.
                                    if (i == 6)
                                    {
                                        lab10 = "复原波特率失败！";
                                        if (UC_RecordCommunicationLog.IsRecordFile) UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke("操作步骤:" + lab10, false);
                                        break;
                                    }
                                }
                            }
                        }
                        // The port is closed even after a failed restore. The restore itself is
                        // sent at the current port speed, which is never switched back here.
                        serialPort1.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions that reach this point are only written to the error log. No status
                // text is set for them here.
                Renrano.DuiHelpers.DuiHelperLog.WriteErrorLog(ex);
            }
            // Runs after every path, including caught exceptions, so the caller's UI is always
            // told the run ended.
            Threading();
        }
    }
}
