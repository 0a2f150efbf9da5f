/*
 * Sends the file named by cn.filename to the device at CommonHelper.DeviceAdd over serialPort1 as
 * a numbered walk of seven steps, then reports the outcome on the form. programPem keeps the
 * current step in schedule. Step 0 writes two registers and reopens the port at 38400. Later steps
 * send a certificate type, the file length, the file's CRC32, an erase frame, the file in 256-byte
 * indexed packets, and a closing check frame. A failed step usually sets Retry, which ends the
 * walk; if step 0 succeeded, registers are then written back according to sBaudrate. Threading,
 * Threadingtips and ThreadingProgressRate marshal to the UI thread to show lab10, lab21 and packet
 * progress, translating Chinese texts to English when the form is not in Chinese mode.
 */
using Renrano.Core.Interface;
using ShineBus.Model;
using ShineBus.UI;
using System;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;
using static ShineBus.SerialPortHelper.CRCHelper;

namespace ShineBus
{
    public partial class MainForm : System.Windows.Forms.Form, IApplication
    {
        /// <summary>
        /// Blocks the calling thread with Thread.Sleep and serial polling throughout, often for
        /// seconds at a time. All label updates go through Threadingtips, ThreadingProgressRate and
        /// Threading, which switch to the UI thread with Invoke when called from elsewhere.
        /// Whatever happens inside, including an early exit because the port is closed or no file
        /// was picked, or an exception (which is logged), the method ends by calling Threading.
        /// </summary>
        private void programPem()
        {
            try
            {
                // schedule picks which switch case runs next, so it must start at 0 for the walk
                // to begin with the baud-rate step. sBaudrate is emptied so that the write-back
                // after the walk is skipped unless step 0 succeeds on this run.
                schedule = 0;
                sBaudrate = "";
                sResultProgressRate = "";
                // The address is kept as decimal text. Hand-built frames below turn it into one
                // byte with Convert.ToInt32 and the x2 format, so "1" becomes 01 and "17" becomes
                // 11.
                string strDeviceAddr = CommonHelper.DeviceAdd;
                if (serialPort1.IsOpen)
                {
                    // An empty textBox4 means no file was chosen. The language of the message is
                    // picked by checking whether label163 carries its Chinese caption.
                    if (textBox4.Text == "" )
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
                        // Set by any step that gives up. It is checked after each pass of the
                        // outer loop, where it ends the walk; the baud-rate write-back still runs
                        // afterwards.
                        bool Retry = false;
                        if (serialPort1.IsOpen)
                        {
                            // Eight passes of the step machine. Each pass runs the case for the
                            // current schedule once, and a successful step increments schedule.
                            // There are seven steps (0 to 6), which leaves one spare pass for a
                            // step that has to run twice, for example step 5 when readhexfile
                            // returns false. Once schedule reaches 7 no case matches, so any
                            // remaining passes do nothing.
                            for (int retrytime = 0; retrytime <= 7; retrytime++)
                            {
                                switch (schedule)
                                {
                                    // Step 0 makes up to seven attempts. Both register writes must
                                    // be answered with something other than an exception reply
                                    // before the port is switched.
                                    case 0:
                                        lab21 = "设置波特率";
                                        Threadingtips();
                                        for (int n = 0; n <= 6; n++)
                                        {
                                            // The reply is hex text whose characters 2 and 3 hold
                                            // the function code. 86, 83 and 84 are Modbus
                                            // exception codes (the function code with its high bit
                                            // set), so any other code counts as acceptance.
                                            modbusSend(strDeviceAddr, 0x06, 0x0002, 1);
                                            Thread.Sleep(150);
                                            string str = sRecvDataText();
                                            if (str != null)
                                            {
                                                if (string.IsNullOrEmpty(str))
                                                {
                                                    continue;
                                                }
                                                // The IsNullOrEmpty test just above lets an empty
                                                // reply move on to the next attempt without reaching
                                                // this Substring call.
                                                string strCommand = str.Substring(2, 2);
                                                if (strCommand != "86" && strCommand != "83" && strCommand != "84")
                                                {
                                                    // The second write puts 1 into register 0x16. Only
                                                    // when this write is also accepted does sBaudrate
                                                    // take the value of bot, which later makes the
                                                    // write-back run.
                                                    modbusSend(strDeviceAddr, 0x06, 0x16, 1);
                                                    Thread.Sleep(150);
                                                    string strReply = sRecvDataText();
                                                    if (strReply != null)
                                                    {
                                                        string strCommand1 = strReply.Substring(2, 2);
                                                        if (strCommand1 != "86" && strCommand1 != "83" && strCommand1 != "84")
                                                        {
                                                            sBaudrate = bot;
                                                            schedule++;
                                                            // SerialPort refuses a PortName change while the
                                                            // port is open, so it is closed first. It is then
                                                            // reopened at 38400 baud, 8 data bits, no parity and
                                                            // one stop bit on the port named by com. The
                                                            // 5-second pause comes before any frame is sent at
                                                            // the new rate. The break leaves the attempt loop,
                                                            // and the break after it leaves the switch.
                                                            serialPort1.Close();
                                                            serialPort1.Parity = System.IO.Ports.Parity.None;
                                                            serialPort1.BaudRate = 38400;
                                                            serialPort1.DataBits = 8;
                                                            serialPort1.StopBits = System.IO.Ports.StopBits.One;
                                                            serialPort1.PortName = com;
                                                            serialPort1.Open();
                                                            System.Threading.Thread.Sleep(5000);
                                                            break;


                                                        }
                                                    }
                                                }
                                            }
                                            // Reached only when the seventh attempt also failed.
                                            // Setting Retry ends the walk, and because sBaudrate
                                            // is still empty, no write-back is done.
                                            if (n >= 6)
                                            {
                                                lab21 = "设置波特率失败";
                                                Threadingtips();
                                                texbox = sSetData;
                                                schedule = 0;
                                                Retry = true;
                                                break;
                                            }
                                        }
                                        break;

                                    // Step 1 writes pemType into register 0x4E21. pemType is the
                                    // 1-based choice made in comboBox23. A reply shorter than 4
                                    // characters is treated as no reply.
                                    case 1:
                                        lab21 = "发送证书类型";
                                        Threadingtips();
                                        for (int n = 0; n <= 6; n++)
                                        {
                                            modbusSend(strDeviceAddr, 0x06, 0x4E21, (short)pemType);
                                            System.Threading.Thread.Sleep(150);
                                            string str = sRecvDataText();
                                            if (str != null && str.Length >= 4)
                                            {
                                                string strCommand = str.Substring(2, 2);
                                                if (strCommand != "86" && strCommand != "83" && strCommand != "84")
                                                {
                                                    schedule++;
                                                    break;
                                                }
                                            }
                                            if (n >= 6)
                                            {
                                                lab21 = "发送烧录命令失败";
                                                Threadingtips();
                                                schedule = 2;
                                                break;
                                            }
                                        }
                                        break;

                                    // Step 2 sends the file length as an 11-byte frame: the
                                    // address, 0x21, 0x01, then 0x00 0x04 (four data bytes
                                    // follow), four length bytes most significant first, and two
                                    // check bytes from crcHL.
                                    case 2:
                                        lab21 = "发送证书文件长度";
                                        Threadingtips();
                                        FileInfo file = new FileInfo(cn.filename);

                                        // Convert.ToInt32 throws OverflowException for files
                                        // larger than int.MaxValue bytes. The outer catch logs
                                        // that exception and Threading runs. For a 1000-byte file
                                        // the text is 000003e8.
                                        string strfile = System.Convert.ToInt32(file.Length).ToString("x8");
                                        // This text holds only the bytes the checksum covers. For
                                        // address "1" and 1000 bytes it is 0121010004000003e8.
                                        string str1 = string.Format("{0:x2}21010004{1}", System.Convert.ToInt32(strDeviceAddr), strfile);
                                        byte[] data = ShineBus.SerialPortHelper.CRCHelper.strToHexByte(str1);
                                        string[] crc = crcHL(data);
                                        // The format arguments are reordered so that the length
                                        // ({3}) comes before the two check bytes ({1}{2}). The
                                        // result is the same text as str1 with the two crcHL
                                        // strings appended in the order returned.
                                        string strOption = string.Format("{0:x2}21010004{3}{1}{2}", System.Convert.ToInt32(strDeviceAddr), crc[0], crc[1], strfile);
                                        // Up to seven attempts. Each attempt sends the hex text
                                        // with SerialPortSendChar and then polls for a reply.
                                        // Exceptions inside an attempt are caught, and the loop
                                        // moves on to the next attempt.
                                        for (int n = 0; n <= 6; n++)
                                        {
                                            string reply;
                                            int x = 0;
                                            string strHex2 = "";
                                            bool CRC = false;

                                            try
                                            {
                                                if (serialPort1.IsOpen)
                                                {
                                                    SerialPortSendChar(strOption);

                                                }
                                                // Polls up to 20 times with a 5 ms sleep after each
                                                // read, appending every piece that arrives. A reply
                                                // is complete when its trimmed text is exactly 18
                                                // hex characters (9 bytes). The checksum of the
                                                // first 7 bytes (14 characters) is then compared,
                                                // ignoring case, with the last 4 characters. Text
                                                // that grows past 18 characters never matches, so
                                                // the poll runs out.
                                                while (true)
                                                {
                                                    reply = sRecvDataText();
                                                    Thread.Sleep(5);
                                                    x++;
                                                    if (reply != null)
                                                    {
                                                        strHex2 += reply;
                                                        if (strHex2.Trim().Length == 18)
                                                        {
                                                            string[] data1 = crcHL(ShineBus.SerialPortHelper.CRCHelper.strToHexByte(strHex2.Substring(0, 0xE)));
                                                            string SJ = strHex2.Substring(0xE, 4);
                                                            if (SJ.Trim().ToUpper() == (data1[0] + data1[1]).Trim().ToUpper())
                                                            {
                                                                CRC = true;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                    if (x == 20)
                                                    {
                                                        x = 0;
                                                        break;
                                                    }

                                                }
                                                // An A1 function code is 0x21 with its high bit set,
                                                // an exception reply. It resets schedule to 0 and
                                                // ends the walk. Any other verified reply must echo
                                                // 0x21 0x01 before the step counts as done.
                                                if (CRC)
                                                {
                                                    string strCommand = strHex2.Substring(2, 2);
                                                    if (strCommand != "a1" && strCommand != "A1")
                                                    {
                                                        if (strHex2.Substring(2, 2) == "21" && strHex2.Substring(4, 2) == "01")
                                                        {

                                                            schedule++;
                                                            // lab10 is composed after the increment, so it names
                                                            // the following step number. For example, schedule 2
                                                            // becomes 3 and the text begins with 4.
                                                            lab10 = (schedule + 1).ToString() + "步骤成功";
                                                            break;
                                                        }
                                                    }
                                                    // This test is the complement of the earlier one, so
                                                    // a verified A1 reply always lands here. A verified
                                                    // reply that is neither A1 nor 21 01 just falls
                                                    // through to the next attempt.
                                                    if (strCommand == "a1" || strCommand == "A1")
                                                    {
                                                        schedule = 0;
                                                        lab21 = "发送文件长度失败";
                                                        Threadingtips();
                                                        lab10 = (schedule + 1).ToString() + "步骤失败";
                                                        Retry = true;
                                                        break;
                                                    }
                                                }
                                                // On the last attempt without success, Retry is set
                                                // and the loop ends on its own after this pass.
                                                if (n >= 6)
                                                {
                                                    Retry = true;
                                                    lab21 = "发送证书文件大小失败";
                                                    Threadingtips();
                                                    lab10 = (schedule + 1).ToString() + "步骤没收到应答";
                                                }
                                            }
                                            catch (Exception ex)
                                            {

                                            }
                                        }
                                        break;

                                    // Step 3 sends the file's CRC32 in the same 11-byte layout as
                                    // step 2, with sub-command 0x02. It is written as raw bytes
                                    // instead of hex text.
                                    case 3:
                                        lab21 = "发送文件CRC校验";
                                        Threadingtips();
                                        // The CRC32 text is padded to 8 hex characters, and each
                                        // pair becomes one byte in text order. For example,
                                        // 1a2b3c4d gives 0x1A 0x2B 0x3C 0x4D in buffer[5] to
                                        // buffer[8].
                                        string strCheckCRC32 = CRC32.GetFileCRC32(cn.filename).PadLeft(8, '0');
                                        // buffer holds the 9 payload bytes plus the 2 check bytes.
                                        // dataToSend is a 9-byte copy, so crcHL sees only the part
                                        // it must cover.
                                        byte[] buffer = new byte[11];
                                        byte[] dataToSend = new byte[9];
                                        buffer[0] = (byte)System.Convert.ToInt32(strDeviceAddr);
                                        buffer[1] = 0x21;
                                        buffer[2] = 2;
                                        buffer[3] = 0;
                                        buffer[4] = 4;
                                        buffer[5] =
                                            (byte)System.Convert.ToInt32(strCheckCRC32.Substring(0, 2), 16);
                                        buffer[6] =
                                            (byte)System.Convert.ToInt32(strCheckCRC32.Substring(2, 2), 16);
                                        buffer[7] = (byte)System.Convert.ToInt32(strCheckCRC32.Substring(4, 2), 16);
                                        buffer[8] = (byte)System.Convert.ToInt32(strCheckCRC32.Substring(6, 2), 16);

                                        Array.Copy(buffer, 0, dataToSend, 0, 9);
                                        string[] crc1 = crcHL(dataToSend);
                                        // The two hex strings from crcHL are parsed back into
                                        // bytes and stored in the order returned, at the end of
                                        // the frame.
                                        buffer[9] = (byte)System.Convert.ToInt32(crc1[0], 16);
                                        buffer[10] = (byte)System.Convert.ToInt32(crc1[1], 16);
                                        for (int n = 0; n <= 6; n++)
                                        {
                                            string reply;
                                            int x = 0;
                                            string strHex2 = "";
                                            bool CRC = false;

                                            try
                                            {
                                                // serialPort1.Write sends the bytes directly, unlike
                                                // steps 2, 4 and 6, which pass hex text to
                                                // SerialPortSendChar.
                                                serialPort1.Write(buffer, 0, buffer.Length);
                                                while (true)
                                                {
                                                    reply = sRecvDataText();
                                                    Thread.Sleep(5);
                                                    x++;
                                                    if (reply != null)
                                                    {
                                                        strHex2 += reply;
                                                        
                                                        if (strHex2.Trim().Length == 18)
                                                        {
                                                            string[] data1 = crcHL(ShineBus.SerialPortHelper.CRCHelper.strToHexByte(strHex2.Substring(0, 0xE)));
                                                            string SJ = strHex2.Substring(0xE, 4);
                                                            if (SJ.Trim().ToUpper() == (data1[0] + data1[1]).Trim().ToUpper())
                                                            {
                                                                CRC = true;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                    // This step waits up to 10 polls of 5 ms for the
                                                    // reply, half of step 2's limit.
                                                    if (x == 0xA)
                                                    {
                                                        x = 0;
                                                        break;
                                                    }

                                                }
                                                // Acceptance works as in step 2, but the echoed
                                                // sub-command must be 0x02. A verified A1 reply
                                                // restarts at schedule 0 and ends the walk.
                                                if (CRC)
                                                {
                                                    string strCommand = strHex2.Substring(2, 2);
                                                    if (strCommand != "a1" && strCommand != "A1")
                                                    {
                                                        if (strHex2.Substring(2, 2) == "21" && strHex2.Substring(4, 2) == "02")
                                                        {
                                                            schedule++;
                                                            lab10 = (schedule + 1).ToString() + "步骤成功";
                                                            break;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        schedule = 0;
                                                        lab21 = "发送CRC校验失败";
                                                        Threadingtips();
                                                        lab10 = (schedule + 1).ToString() + "步骤失败";
                                                        Retry = true;
                                                        break;
                                                    }
                                                }
                                                if (n >= 6)
                                                {
                                                    Retry = true;
                                                    lab21 = "发送CRC校验失败";
                                                    Threadingtips();
                                                    lab10 = (schedule + 1).ToString() + "步骤没收到应答";
                                                }
                                            }
                                            catch (Exception ex)
                                            {

                                            }
                                        }
                                        break;

                                    // Step 4 sends an erase frame: the address, 0x21, 0x03, a
                                    // two-byte count of 2, then two zero bytes, followed by the
                                    // check bytes.
                                    case 4:
                                        lab21 = "擦除外部Flash";
                                        Threadingtips();
                                        // strOption, data and str1 were declared in case 2. A
                                        // switch block is one scope, so they are visible here, and
                                        // they are assigned before use.
                                        strOption = string.Format("{0:x2}210300020000", System.Convert.ToInt32(strDeviceAddr));
                                        data = ShineBus.SerialPortHelper.CRCHelper.strToHexByte(strOption);
                                        string[] crc3 = crcHL(data);
                                        str1 = string.Format("{0:x2}210300020000{1}{2}", System.Convert.ToInt32(strDeviceAddr), crc3[0], crc3[1]);
                                        // Up to seven attempts. Unlike steps 2 and 3, exceptions
                                        // inside an attempt are written to the error log.
                                        for (int n = 0; n <= 6; n++)
                                        {
                                            string ReceiveData;
                                            int x = 0;
                                            string strHex2 = "";
                                            bool CRC = false;

                                            try
                                            {
                                                if (serialPort1.IsOpen)
                                                {
                                                    SerialPortSendChar(str1);

                                                }
                                                while (true)
                                                {
                                                    ReceiveData = sRecvDataText();
                                                    Thread.Sleep(10);
                                                    x++;
                                                    if (ReceiveData != null)
                                                    {
                                                        strHex2 += ReceiveData;
                                                       
                                                        
                                                        if (strHex2.Trim().Length == 18)
                                                        {
                                                            string[] data1 = crcHL(ShineBus.SerialPortHelper.CRCHelper.strToHexByte(strHex2.Substring(0, 0xE)));
                                                            string SJ = strHex2.Substring(0xE, 4);
                                                            if (SJ.Trim().ToUpper() == (data1[0] + data1[1]).Trim().ToUpper())
                                                            {
                                                                CRC = true;
                                                                System.Threading.Thread.Sleep(5);
                                                                break;
                                                            }
                                                        }
                                                    }
                                                    // The poll limit is 15 reads with a 10 ms sleep
                                                    // each, longer than the other single-frame steps.
                                                    if (x == 15)
                                                    {
                                                        x = 0;
                                                        break;
                                                    }
                                                }
                                                // Acceptance needs a verified reply echoing 0x21
                                                // 0x03. A verified A1 reply resets schedule to 0 and
                                                // sets Retry.
                                                if (CRC)
                                                {
                                                    string strCommand = strHex2.Substring(2, 2);
                                                    if (strCommand != "a1" && strCommand != "A1")
                                                    {
                                                        if (strHex2.Substring(2, 2) == "21" && strHex2.Substring(4, 2) == "03")
                                                        {

                                                            schedule++;
                                                            lab10 = (schedule + 1).ToString() + "步骤成功";
                                                            break;

                                                        }
                                                    }
                                                    else
                                                    {
                                                        schedule = 0;
                                                        lab21 = "擦除外部Flash失败";
                                                        Threadingtips();
                                                        lab10 = (schedule + 1).ToString() + "步骤失败";
                                                        Retry = true;
                                                        break;
                                                    }
                                                }
                                                if (n >= 6)
                                                {
                                                    Retry = true;
                                                    lab21 = "擦除外部Flash失败";
                                                    Threadingtips();
                                                    lab10 = (schedule + 1).ToString() + "步骤没收到应答";
                                                }

                                            }
                                            catch (Exception ex)
                                            {
                                                Renrano.DuiHelpers.DuiHelperLog.WriteErrorLog(ex);
                                            }
                                        }
                                        break;

                                    // Step 5 sends bfile in packets. Each full packet has a 7-byte
                                    // header, 256 data bytes and 2 check bytes.
                                    case 5:
                                        lab21 = "发送证书数据";
                                        Threadingtips();
                                        // iii and iV are the high and low bytes of the packet
                                        // index sent in every packet. ii counts failed tries of
                                        // the current packet. bJian marks that a final short
                                        // packet still has to be sent.
                                        int ii = 0;
                                        int iii = 0;
                                        int iV = 0;
                                        bool bJian = false;
                                        // The header is address, 0x21, 0x04, then 0x01 0x02, the
                                        // count 0x0102 = 258: two index bytes plus 256 data bytes.
                                        // These first five bytes are the same for every full
                                        // packet, so they are set only once.
                                        byte[] dat = new byte[265];
                                        dat[0] = ((byte)System.Convert.ToInt32(strDeviceAddr));
                                        dat[1] = 0x21;
                                        dat[2] = 0x04;
                                        dat[3] = 0x1;
                                        dat[4] = 0x2;
                                        // When readhexfile returns false nothing is sent and
                                        // schedule stays 5, so the next pass of the outer loop
                                        // repeats this step.
                                        if (this.readhexfile(cn.filename) != false)
                                        {
                                            int i;
                                            int ship;

                                            // i is the number of full 256-byte packets and ship is
                                            // the length of the remainder. A 1000-byte bfile gives
                                            // i = 3 and ship = 232. A 512-byte one gives i = 2 and
                                            // ship = 0.
                                            i = Convert.ToInt32(bfile.Length / 256);
                                            ship = Convert.ToInt32(bfile.Length % 256);
                                            // With fewer than 256 bytes, for example 100, the
                                            // full-packet loop does not run and everything goes in
                                            // the short packet. An empty bfile leaves ship at 0,
                                            // so nothing is sent and schedule stays 5.
                                            if (i == 0)
                                            {
                                                bJian = true;
                                            }
                                            // sss receives the first 263 bytes, the part the
                                            // checksum covers. The checksum then fills dat[263]
                                            // and dat[264].
                                            byte[] sss = new byte[263];
                                            int count = 0;
                                            for (int n = 0; n < i; n++)
                                            {
                                                string GetData = "";
                                                bool CRC = false;

                                                // Each packet carries its index and the 256 bytes
                                                // starting at n * 256. Packet 2, for example, copies
                                                // bfile[512..767].
                                                dat[5] = ((byte)iii);
                                                dat[6] = ((byte)iV);
                                                Array.Copy(bfile, (n * 256), dat, 7, 256);
                                                Array.Copy(dat, 0, sss, 0, 263);
                                                string[] crced = crcHL(sss);
                                                dat[263] = (byte)System.Convert.ToInt32(crced[0], 16);
                                                dat[264] = (byte)System.Convert.ToInt32(crced[1], 16);
                                                if (serialPort1.IsOpen)
                                                {
                                                    serialPort1.Write(dat, 0, dat.Length);
                                                }
                                                // dLenTotal counts only full packets. With i = 3,
                                                // the second packet shows 2/3--66% and the short
                                                // packet is not counted. ThreadingProgressRate runs
                                                // only inside this loop, where i is at least 1, so
                                                // it never divides by zero.
                                                dLenTotal = i;
                                                dLenCurr = (n + 1);

                                                if (ship == 0)
                                                {
                                                    schedule = 6;
                                                }
                                                ThreadingProgressRate();


                                                // Waits for the acknowledgement with up to 11 polls
                                                // of 10 ms. Only an 18-character reply echoing 0x21
                                                // 0x04, with valid check bytes and characters 10 to
                                                // 13 equal to iii and iV, is accepted, so each
                                                // acknowledgement is tied to the packet just sent. A
                                                // longer reply stops the wait at once.
                                                count = 0;
                                                //心跳时间
                                                while (true)
                                                {
                                                    Thread.Sleep(10);
                                                    string ReceiveData = sRecvDataText();
                                                    count++;
                                                    if ((ReceiveData != null))
                                                    {
                                                        GetData += ReceiveData;
                                                        if (GetData.Trim().Length == 18)
                                                        {

                                                            if ((GetData.Substring(2, 2) == "21") && (GetData.Substring(4, 2) == "04"))
                                                            {
                                                                string[] data1 = crcHL(ShineBus.SerialPortHelper.CRCHelper.strToHexByte(GetData.Substring(0, 14)));

                                                                string SJ = GetData.Substring(14, 4);
                                                                if (SJ.Trim().ToUpper() == (data1[0] + data1[1]).Trim().ToUpper())
                                                                {
                                                                    // The index in the reply is read as two hex bytes
                                                                    // and compared as integers, so case differences in
                                                                    // the hex text do not matter.
                                                                    if (System.Convert.ToInt32(GetData.Substring(10, 2), 16) == iii && System.Convert.ToInt32(GetData.Substring(12, 2), 16) == iV)
                                                                    {
                                                                        CRC = true;
                                                                        System.Threading.Thread.Sleep(5);
                                                                        break;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        else if (GetData.Trim().Length > 18)
                                                        {
                                                            break;
                                                        }

                                                    }
                                                    if (count > 10)
                                                    {
                                                        count = 0;
                                                        break;
                                                    }
                                                }
                                                // On acknowledgement the index advances and the try
                                                // counter resets. iV wraps at 256 into iii, so after
                                                // index 0x00FF comes 0x0100.
                                                if (CRC == true)
                                                {

                                                    iV++;
                                                    ii = 0;
                                                    if (iV == 256)
                                                    {
                                                        iii++;
                                                        iV = 0;
                                                    }
                                                    // After the last full packet, a remainder sets bJian
                                                    // so the short packet follows. With no remainder,
                                                    // schedule moves to 6 and the loop ends.
                                                    if (n + 1 == i)
                                                    {
                                                        if (ship != 0)
                                                        {
                                                            bJian = true;
                                                        }
                                                        else
                                                        {
                                                            schedule = 6;
                                                            break;
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // Decrementing n cancels the loop's n++, so the same
                                                    // packet is rebuilt and resent with its unchanged
                                                    // index. After 5 straight misses, Retry ends the
                                                    // walk.
                                                    n = n - 1;
                                                    ii++;
                                                    if (ii == 5)
                                                    {
                                                        ii = 0;
                                                        Retry = true;
                                                        lab21 = "更新外部Flash失败";
                                                        Threadingtips();
                                                        lab10 = (schedule + 1).ToString() + "步骤失败";
                                                        break;
                                                    }
                                                }
                                            }
                                            // If the full-packet loop gave up, bJian stays false,
                                            // except when the file had no full packets, so no
                                            // short packet follows a failure.
                                            int x = 0;
                                            if (bJian == true)
                                            {
                                                if (ship != 0)
                                                {

                                                    // The short packet is ship + 9 bytes: the 7 header
                                                    // bytes, ship data bytes and 2 check bytes. The
                                                    // checksum covers the first ship + 7 bytes, copied
                                                    // into ss.
                                                    byte[] sendRTU_buffer_two = new byte[ship + 9];
                                                    byte[] ss = new byte[ship + 7];
                                                    sendRTU_buffer_two[0] = (byte)System.Convert.ToInt32(strDeviceAddr);
                                                    sendRTU_buffer_two[1] = 0x21;
                                                    sendRTU_buffer_two[2] = 0x04;

                                                    // The count field is ship + 2, split into two bytes.
                                                    // ship = 232 gives 234, written as 0x00 0xEA. ship =
                                                    // 255 gives 257, written as 0x01 0x01. Because ship
                                                    // is below 256, the first byte is only ever 0 or 1.
                                                    if ((ship + 2) < 256)
                                                    {
                                                        sendRTU_buffer_two[3] = 0x0;
                                                        sendRTU_buffer_two[4] = ((byte)(ship + 2));
                                                    }
                                                    else
                                                    {
                                                        sendRTU_buffer_two[3] = (0x1);
                                                        sendRTU_buffer_two[4] = ((byte)(ship + 2 - 0x100));
                                                    }
                                                    sendRTU_buffer_two[5] = ((byte)iii);
                                                    sendRTU_buffer_two[6] = ((byte)iV);
                                                    // The data comes from offset i * 256, just past the
                                                    // last full packet, and the index is the one
                                                    // following the last acknowledged packet.
                                                    Array.Copy(bfile, i * 256, sendRTU_buffer_two, 7, ship);
                                                    Array.Copy(sendRTU_buffer_two, 0, ss, 0, ss.Length);
                                                    string[] crced = crcHL(ss);
                                                    sendRTU_buffer_two[sendRTU_buffer_two.Length - 2] = (byte)System.Convert.ToInt32(crced[0], 16);
                                                    sendRTU_buffer_two[sendRTU_buffer_two.Length - 1] = (byte)System.Convert.ToInt32(crced[1], 16);
                                                    if (serialPort1.IsOpen)
                                                    {
                                                        serialPort1.Write(sendRTU_buffer_two, 0, sendRTU_buffer_two.Length);
                                                    }

                                                    // The short packet is sent once before this loop,
                                                    // then up to four waits of 10 polls × 10 ms. Each
                                                    // missed acknowledgement rebuilds the identical
                                                    // frame and resends it, so there are at most five
                                                    // sends. The fourth miss sets Retry after its
                                                    // resend. Here the acknowledgement must echo 0x21
                                                    // 0x04 with valid check bytes.
                                                    for (int n = 0; n <= 3; n++)
                                                    {
                                                        string GetData = "";
                                                        bool CRC = false;
                                                        x = 0;
                                                        while (true)
                                                        {
                                                            string ReceiveData = sRecvDataText();
                                                            Thread.Sleep(0xa);
                                                            x++;
                                                            if ((ReceiveData != null))
                                                            {
                                                                GetData += ReceiveData;
                                                                if (GetData.Trim().Length == 18)
                                                                {

                                                                    if ((GetData.Substring(2, 2) == "21") && (GetData.Substring(4, 2) == "04"))
                                                                    {
                                                                        string[] data1 = crcHL(ShineBus.SerialPortHelper.CRCHelper.strToHexByte(GetData.Substring(0, 14)));

                                                                        string SJ = GetData.Substring(14, 4);
                                                                        if (SJ.Trim().ToUpper() == (data1[0] + data1[1]).Trim().ToUpper())
                                                                        {

                                                                            CRC = true;
                                                                            System.Threading.Thread.Sleep(5);
                                                                            break;
                                                                        }
                                                                    }

                                                                }
                                                            }
                                                            if (x == 0xa)
                                                            {
                                                                break;
                                                            }
                                                        }
                                                        // The frame is built again from the same ship, iii,
                                                        // iV and bfile values, so the resend is
                                                        // byte-for-byte the earlier frame.
                                                        if (CRC == false)
                                                        {


                                                            sendRTU_buffer_two = new byte[ship + 9];
                                                            ss = new byte[ship + 7];
                                                            sendRTU_buffer_two[0] = (byte)System.Convert.ToInt32(strDeviceAddr);
                                                            sendRTU_buffer_two[1] = 0x21;
                                                            sendRTU_buffer_two[2] = 0x04;

                                                            if ((ship + 2) < 256)
                                                            {
                                                                sendRTU_buffer_two[3] = 0x0;
                                                                sendRTU_buffer_two[4] = ((byte)(ship + 2));
                                                            }
                                                            else
                                                            {
                                                                sendRTU_buffer_two[3] = (0x1);
                                                                sendRTU_buffer_two[4] = ((byte)(ship + 2 - 0x100));
                                                            }
                                                            sendRTU_buffer_two[5] = ((byte)iii);
                                                            sendRTU_buffer_two[6] = ((byte)iV);
                                                            Array.Copy(bfile, i * 256, sendRTU_buffer_two, 7, ship);
                                                            Array.Copy(sendRTU_buffer_two, 0, ss, 0, ss.Length);
                                                            crced = crcHL(ss);
                                                            sendRTU_buffer_two[sendRTU_buffer_two.Length - 2] = (byte)System.Convert.ToInt32(crced[0], 16);
                                                            sendRTU_buffer_two[sendRTU_buffer_two.Length - 1] = (byte)System.Convert.ToInt32(crced[1], 16);
                                                            if (serialPort1.IsOpen)
                                                            {
                                                                serialPort1.Write(sendRTU_buffer_two, 0, sendRTU_buffer_two.Length);
                                                            }

                                                            if (n == 3)
                                                            {
                                                                Retry = true;
                                                                lab21 = "更新外部Flash失败";
                                                                Threadingtips();
                                                                lab10 = (schedule + 1).ToString() + "步骤失败";
                                                                break;
                                                            }

                                                        }
                                                        else
                                                        {
                                                            // An acknowledged short packet completes step 5, and
                                                            // the closing check runs next.
                                                            schedule = 6;
                                                            break;
                                                        }
                                                    }
                                                }

                                            }

                                        }
                                        break;

                                    // Step 6 sends the closing check frame: the address, 0x21,
                                    // 0x05, a count of 2 and two zero bytes, then the check bytes.
                                    // The wait is up to 10 polls of 5 ms.
                                    case 6:
                                        lab21 = "发送检查命令";
                                        Threadingtips();
                                        strOption = string.Format("{0:x2}210500020000", System.Convert.ToInt32(strDeviceAddr));
                                        data = ShineBus.SerialPortHelper.CRCHelper.strToHexByte(strOption);
                                        string[] crc5 = crcHL(data);
                                        str1 = string.Format("{0:x2}210500020000{1}{2}", System.Convert.ToInt32(strDeviceAddr), crc5[0], crc5[1]);
                                        // Up to seven attempts. Exceptions are logged, and the
                                        // loop moves on to the next attempt.
                                        for (int n = 0; n <= 6; n++)
                                        {
                                            string ReceiveData;
                                            int x = 0;
                                            string strHex1 = "";
                                            bool CRC = false;
                                            try
                                            {
                                                if (serialPort1.IsOpen)
                                                {
                                                    SerialPortSendChar(str1);

                                                }
                                                while (true)
                                                {
                                                    ReceiveData = sRecvDataText();
                                                    Thread.Sleep(5);
                                                    x++;
                                                    if (ReceiveData != null)
                                                    {
                                                        strHex1 += ReceiveData;
                                                       
                                                        if (strHex1.Trim().Length == 18)
                                                        {
                                                            string[] data1 = crcHL(ShineBus.SerialPortHelper.CRCHelper.strToHexByte(strHex1.Substring(0, 0xE)));
                                                            string SJ = strHex1.Substring(0xE, 4);
                                                            if (SJ.Trim().ToUpper() == (data1[0] + data1[1]).Trim().ToUpper())
                                                            {
                                                                CRC = true;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                    if (x == 10)
                                                    {
                                                        x = 0;
                                                        break;
                                                    }

                                                }
                                                // A verified reply echoing 0x21 0x05 moves schedule
                                                // to 7, which no case handles, so the remaining
                                                // passes of the outer loop are idle.
                                                if (CRC)
                                                {
                                                    string strCommand = strHex1.Substring(2, 2);
                                                    if (strCommand != "a1" && strCommand != "A1")
                                                    {
                                                        if (strHex1.Substring(2, 2) == "21" && strHex1.Substring(4, 2) == "05")
                                                        {
                                                            schedule++;
                                                            lab21 = "发送检查命令成功";
                                                            Threadingtips();
                                                            break;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // A verified A1 reply sets Retry without leaving
                                                        // this loop. Later attempts still run, and the walk
                                                        // ends after this step's pass.
                                                        Retry = true;
                                                    }
                                                }
                                                if (n >= 6)
                                                {
                                                    Retry = true;
                                                   
                                                    lab21 = "结束失败";
                                                    Threadingtips();
                                                    lab10 = (schedule + 1).ToString() + "步骤没收到应答";
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                Renrano.DuiHelpers.DuiHelperLog.WriteErrorLog(ex);
                                            }
                                        }
                                        break;

                                }
                                // Retry ends the walk at once. The delay and the baud-rate
                                // write-back after the loop still run.
                                if (Retry)
                                {
                                    break;
                                }
                            }
                            // The write-back runs only when step 0 succeeded, which is when
                            // sBaudrate is non-empty. The port keeps its 38400 settings for these
                            // frames. Each of up to seven attempts waits 3 s, writes 1 to register
                            // 0x0002, then writes to register 0x16.
                            Thread.Sleep(1500);
                            if (sBaudrate != null && sBaudrate != "")
                            {
                                for (int n = 0; n <= 6; n++)
                                {
                                    Thread.Sleep(3000);
                                    modbusSend(strDeviceAddr, 0x06, 0x0002, 1);
                                    Thread.Sleep(150);
                                    string str = sRecvDataText();
                                    if (str != null && str.Length >= 4)
                                    {
                                        string strCommand = str.Substring(2, 2);
                                        if (strCommand != "86" && strCommand != "83" && strCommand != "84")
                                        {
                                            int i;
                                            // Register 0x16 gets 0 when the stored rate is "9600"
                                            // and 1 for any other value.
                                            if (sBaudrate == "9600")
                                            {
                                                i = 0;
                                            }
                                            else
                                            {
                                                i = 1;
                                            }
                                            // Both writes must be accepted for lab10 to report
                                            // success. Failing the seventh attempt stores the
                                            // failure text, which Threading later shows.
                                            modbusSend(strDeviceAddr, 0x06, 0x16, (short)i);
                                            Thread.Sleep(150);
                                            string str1 = sRecvDataText();
                                            if (str1 != null && str1.Length >= 4)
                                            {
                                                string strCommand1 = str1.Substring(2, 2);
                                                if (strCommand1 != "86" && strCommand1 != "83" && strCommand1 != "84")
                                                {

                                                    lab10 = "复原波特率成功";
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    if (n >= 6)
                                    {
                                        lab10 = "复原波特率失败！";
                                        break;
                                    }
                                }
                            }
                        }
                        // Closes the port once a file was selected, whatever the result. When no
                        // file was chosen the port is left open.
                        serialPort1.Close();
                    }

                }
            }
            catch (Exception ex)
            {
                // Exceptions outside the per-attempt catches, such as a failed reopen in step 0 or
                // an oversized file in step 2, end up here, are logged, and skip the rest of the
                // walk.
                Renrano.DuiHelpers.DuiHelperLog.WriteErrorLog(ex);
            }
            // Always posts the final lab10 text to label159 and resets button9's caption.
            Threading();
        }
        /// <summary>
        /// Keeps pemType in step with the combo box, which step 1 sends to the device.
        /// </summary>
        private void comboBox23_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboBox23.SelectedIndex >= 0)
            {
                // The index is 0-based and pemType is 1-based, so the second item gives 2. A
                // selection index of -1 is ignored and the previous value is kept.
                pemType = comboBox23.SelectedIndex + 1;
            }
        }
        /// <summary>
        /// Repeats the baud-rate write-back from the end of programPem on its own. It depends on
        /// sBaudrate, which only a successful step 0 sets. It does not open, close or reconfigure
        /// the port and does not call Threading, so its lab10 result appears only when something
        /// later shows lab10.
        /// </summary>
        private void setBackBaud()
        {
            string strDeviceAddr = CommonHelper.DeviceAdd;
            for (int n = 0; n <= 6; n++)
            {

                // Each attempt waits 1 s. If sRecvDataText returns anything, it waits one more
                // second before sending.
                Thread.Sleep(1000);
                if (sRecvDataText() != null)
                {
                    Thread.Sleep(1000);
                }

                // Register 0x02 here is the same register 0x0002 written at the start of step 0.
                modbusSend(strDeviceAddr, 0x06, 0x02, 1);
                Thread.Sleep(150);
                string str = sRecvDataText();
                // As in the restore inside `programPem`, empty replies are skipped here before
                // `Substring` is called.
                if (str != null && str.Length > 0)
                {
                    // As in step 0, any function code other than 86, 83 or 84 counts as
                    // acceptance.
                    string strCommand = str.Substring(2, 2);
                    if (strCommand != "86" && strCommand != "83" && strCommand != "84")
                    {
                        int i;
                        // Same choice as in programPem: 0 when sBaudrate is "9600", otherwise 1.
                        if (sBaudrate == "9600")
                        {
                            i = 0;
                        }
                        else
                        {
                            i = 1;
                        }
                        modbusSend(strDeviceAddr, 0x06, 0x16, (short)i);
                        System.Threading.Thread.Sleep(150);
                        string str1 = sRecvDataText();
                        if (str1 != null && str1.Length > 0)
                        {
                            string strCommand1 = str1.Substring(2, 2);
                            if (strCommand1 != "86" && strCommand1 != "83" && strCommand1 != "84")
                            {
                                lab10 = "复原波特率成功";
                                break;
                            }
                        }

                    }
                }
                // After the seventh failed attempt, lab10 gets the failure text and the loop
                // stops.
                if (n >= 6)
                {
                    lab10 = "复原波特率失败！";
                    break;
                }
            }
        }
        /// <summary>
        /// Shows lab10 in label159 and resets button9's caption. When called off the UI thread, it
        /// re-invokes itself through the setText delegate with Invoke, which waits until the UI
        /// thread has run it.
        /// </summary>
        public void Threading()
        {
            // InvokeRequired is true off the UI thread, and then the whole body runs on the UI
            // thread through Invoke.
            if (label159.InvokeRequired) // 非UI线程访问UI时

            {
                MainForm.setText currentCall = new setText(Threading);
                this.Invoke(currentCall);
            }
            else // UI线程访问UI则直接赋值
            {
                // label162 holding its Chinese caption marks Chinese mode. Otherwise lab10 is
                // translated in place, so the field itself ends up in English.
                if (label162.Text != "操作步骤：")
                {
                    if (lab10 == "复原波特率成功")
                    {
                        lab10 = "Baudrate Reset Success";
                    }
                    if (lab10 == "复原波特率失败！")
                    {
                        lab10 = "Failed recovery of baud rate";
                    }
                    // Step messages are matched by rebuilding them from the current schedule. They
                    // are translated only while schedule still equals the value it had when lab10
                    // was composed. For example, "4步骤成功" matches only while schedule is 3.
                    if (lab10 == (schedule + 1).ToString() + "步骤成功")
                    {
                        lab10 = (schedule + 1).ToString() + "Step success";
                    }
                    if (lab10 == (schedule + 1).ToString() + "步骤失败")
                    {
                        lab10 =  (schedule + 1).ToString() + "Step failed";
                    }
                    if (lab10 == (schedule + 1).ToString() + "步骤没收到应答")
                    {
                        lab10 =  (schedule + 1).ToString() + "step did not receive a response";
                    }
                }
                // label159 shows lab10 as it now stands, translated or not.
                this.label159.Text = lab10;

                // button9's caption follows the same language test as the translations.
                if (label162.Text == "操作步骤：")
                {
                    this.button9.Text = "更新";
                }
                else
                {
                    this.button9.Text = "Update";
                }
                if (workThread != null)
                {
                    workThread.Abort();
                }
            }
        }
        /// <summary>
        /// Shows lab21 in label161, re-invoking itself on the UI thread when needed. Like
        /// Threading, it overwrites lab21 with its English text when the form is not in Chinese
        /// mode.
        /// </summary>
        public void Threadingtips()
        {
            if (label161.InvokeRequired) // 非UI线程访问UI时

            {
                MainForm.setText currentCall = new setText(Threadingtips);
                this.Invoke(currentCall);
            }
            else // UI线程访问UI则直接赋值
            {
                // Only texts with an exact entry below are translated. Any other lab21 value is
                // shown unchanged.
                if (label162.Text != "操作步骤：")
                {
                    if (lab21 == "设置波特率")
                    {
                        lab21 = "Set baud rate";
                    }
                    if (lab21 == "设置波特率失败")
                    {
                        lab21 = "Set baud rate failed";
                    }
                    if (lab21 == "等待系统就绪")
                    {
                        lab21 = "Waiting for system ready";
                    }
                    if (lab21 == "系统未就绪")
                    {
                        lab21 = "System not ready";
                    }
                    if (lab21 == "发送文件长度")
                    {
                        lab21 = "Send file length";
                    }
                    if (lab21 == "发送文件长度失败")
                    {
                        lab21 = "Send file length failed";
                    }
                    if (lab21 == "发送文件CRC校验")
                    {
                        lab21 = "Send file CRC";
                    }
                    if (lab21 == "发送CRC校验失败")
                    {
                        lab21 = "Send CRC failed";
                    }
                    if (lab21 == "擦除外部Flash")
                    {
                        lab21 = "Erase external flash";
                    }
                    if (lab21 == "擦除外部Flash失败")
                    {
                        lab21 = "Erase external flash failed";
                    }
                    if (lab21 == "正在更新外部Flash")
                    {
                        lab21 = "Updating external flash";
                    }
                    if (lab21 == "更新外部Flash失败")
                    {
                        lab21 = "Update external Flash failed";
                    }
                    if (lab21 == "等待结束")
                    {
                        lab21 = "Waiting for the end";
                    }
                    if (lab21 == "结束失败")
                    {
                        lab21 = "End failure";
                    }
                    if (lab21 == "进度查询")
                    {
                        lab21 = "Quering Process";
                    }
                    if (lab21 == "MCU烧录成功")
                    {
                        lab21 = "Update MCU Success";
                    }
                    if (lab21 == "MCU烧录失败")
                    {
                        lab21 = "Update MCU failed";
                    }
                    if (lab21 == "发送烧录命令")
                    {
                        lab21 = "Send update command";
                    }
                    if (lab21 == "发送烧录命令失败")
                    {
                        lab21 = "Send update command failed";
                    }
                    if (lab21 == "发送状态检测命令")
                    {
                        lab21 = "Send check status command";
                    }
                    if (lab21 == "发送状态检测命令失败")
                    {
                        lab21 = "Send check status command failed";
                    }
                    if (lab21 == "发送擦除指令")
                    {
                        lab21 = "Send erase command";
                    }
                    if (lab21 == "发送擦除指令失败")
                    {
                        lab21 = "Send erase command failed";
                    }
                    if (lab21 == "发送ping命令")
                    {
                        lab21 = "Send ping command";
                    }
                    if (lab21 == "发送ping命令失败")
                    {
                        lab21 = "Send ping command failed";
                    }
                    if (lab21 == "发送进入下载程序命令")
                    {
                        lab21 = "Send enter update mode command";
                    }
                    if (lab21 == "发送进入下载程序命令失败")
                    {
                        lab21 = "Send enter update mode command failed";
                    }
                    if (lab21 == "获取命令成功标识")
                    {
                        lab21 = "Get command success sign";
                    }
                    if (lab21 == "获取命令成功标识失败")
                    {
                        lab21 = "Get command success sign failed";
                    }
                    if (lab21 == "发送烧录起始地址和数据长度")
                    {
                        lab21 = "Send start address and data length";
                    }
                    if (lab21 == "发送烧录起始地址和数据长度失败")
                    {
                        lab21 = "Send start address and data length failed";
                    }
                    if (lab21 == "发送烧录数据")
                    {
                        lab21 = "Send update data";
                    }
                    if (lab21 == "发送烧录数据失败")
                    {
                        lab21 = "Send update data failed";
                    }
                    if (lab21 == "发送结束命令")
                    {
                        lab21 = "Send end command";
                    }
                    if (lab21 == "发送结束命令失败")
                    {
                        lab21 = "Send end command failed";
                    }
                    if (lab21 == "发送reset命令")
                    {
                        lab21 = "Send reset command";
                    }
                    if (lab21 == "发送reset命令失败")
                    {
                        lab21 = "Send reset command failed";
                    }
                    if (lab21 == "烧录成功")
                    {
                        lab21 = "update success";
                    }
                   
                }
                // The label receives lab21 after any translation.
                this.label161.Text = lab21;
                // When communication logging is on, every step text is also passed to the log
                // callback with false as the second argument.
                if(UC_RecordCommunicationLog.IsRecordFile)
                {
                    UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke("操作步骤:" + lab21, false);
                    // A second log line with the programFault code is added only if a callback is
                    // set, lab21 contains the Chinese MCU-failure text and programFault is
                    // non-empty.
                    if(UC_RecordCommunicationLog.OnActionGetReceivedData!=null && lab21.Contains("MCU烧录失败") && !string.IsNullOrEmpty(programFault))
                     UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke("操作步骤:MCU烧录失败！故障码：" + programFault, false);
                }
            }
        }
        /// <summary>
        /// Shows packet progress in label158 as current/total--percent. It is called by step 5
        /// after each full packet is written, on the UI thread through Invoke when needed.
        /// </summary>
        public void ThreadingProgressRate()
        {
            if (label10.InvokeRequired) // 非UI线程访问UI时

            {
                MainForm.setText currentCall = new setText(ThreadingProgressRate);
                this.Invoke(currentCall);
            }
            else // UI线程访问UI则直接赋值
            {
                double dd;
                // Both counts are converted to double so the division keeps its fraction. dLenCurr
                // 3 of dLenTotal 8 gives 37.5.
                dd = (Convert.ToDouble(dLenCurr) / Convert.ToDouble(dLenTotal)) * 100;
                // The int cast truncates, so 37.5 shows as 3/8--37% and 2/3 shows as 66%.
                label158.Text = dLenCurr.ToString() + "/" + dLenTotal.ToString() + "--" + ((int)dd).ToString() + "%";
                // When logging is on, the same progress text is passed to the log callback with
                // true as the second argument.
                if(UC_RecordCommunicationLog.IsRecordFile) UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke("flash上传进度:" + dLenCurr.ToString() + "/" + dLenTotal.ToString() + "--" + ((int)dd).ToString() + "%", true);
            }
        }
    }
}
