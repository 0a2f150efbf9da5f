/*
 * Runs a firmware update over serialPort1 as a fixed sequence of numbered steps held in the
 * schedule field. Each pass of an outer loop executes the switch case that schedule names, and
 * each case either advances schedule or sets bException, which ends the loop. Starting from a
 * readiness check, it sends the file length and CRC32, erases external flash, streams the file in
 * numbered 256- or 1024-byte packets, sends an end command and polls progress until it reaches 100
 * or a fault. Status flows out through lab21, lab10, sResultProgressRate and the progress fields.
 * The port is closed and Threading called at the end.
 */
using System;
using System.Diagnostics;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using Renrano.DuiHelpers;
using System.IO;
using ShineBus.UI;
using Renrano.Component.Cls;
using Renrano.Shinebus.Helper;
using Renrano.Component;
using Renrano.Core;
using ShineBus.Common;
using ShineBus.Model;
using static ShineBus.SerialPortHelper.CRCHelper;

namespace ShineBus
{
    partial class MainForm    {
        #region 解除设置波特率

        /// <summary>
        /// Works the serial port synchronously, sleeping between each send and read, so the caller
        /// is blocked for the whole exchange. Requests are built as hex text or raw bytes. The
        /// device address comes first, then a function code and data, and crcHL supplies the two
        /// CRC bytes. Replies come back as hex text from sRecvDataText, and characters 2–3 of that
        /// text always hold the reply's function code.
        /// </summary>
        private void program_removeSetBaud()
        {
            try
            {
                // One CRC helper serves every step. strToHexByte turns a request's hex text into
                // bytes so that crcHL can compute the check pair appended to the request. The same
                // pair of calls re-checks each reply that arrives.
                CRC crc = new CRC();
                // Starting at 1 makes the first pass run the readiness step, so the baud-rate
                // change of case 0 is skipped and the port keeps the settings it was opened with.
                // Steps 1 to 7 need seven passes, and the loop below makes eight. That leaves one
                // spare pass, which a step that returns without changing schedule or bException
                // uses to run again.
                schedule = 1;

                // Cleared so values from an earlier run cannot show through. Within this method,
                // sBaudrate is set again only by case 0, and sResultProgressRate only by the
                // progress step.
                sBaudrate = "";
                sResultProgressRate = "";

                // A decimal string. Every frame built here converts it with Convert.ToInt32 and
                // writes it either as the first byte or as two lowercase hex digits, so an address
                // of 1 becomes "01" and 17 becomes "11". Text that is not a number throws, and
                // that exception reaches the outer catch and ends the run.
                string sAddress = CommonHelper.DeviceAdd;
                // With the port closed, nothing is sent and control goes straight to Threading at
                // the end. The Close further down runs only when a file has been chosen.
                if (serialPort1.IsOpen == true)
                {
                    // An empty textBox4 is taken to mean that no file has been chosen, and the run
                    // stops before any frame goes out. The steps themselves read the file from
                    // cn.filename, not from this box.
                    if (textBox4.Text == "")
                    {
                        // label163's caption doubles as the language switch: the Chinese caption
                        // picks the Chinese message and any other caption picks the English one.
                        // The same test is repeated in the progress step.
                        if (label163.Text == "操作状态：")
                        {
                            // Only a message is shown here. schedule keeps the value 1 set above,
                            // and the port stays open.
                            MessageBox.Show("请先选择文件");
                        }
                        else
                        {
                            MessageBox.Show("Please select a file first");
                        }
                    }
                    else
                    {
                        // Set by any step that fails and, in the progress step, also by
                        // completion. The check after the switch reads it to leave the step loop,
                        // so it serves as a stop flag as much as an error flag.
                        bool bException = false;
                        if (serialPort1.IsOpen == true)
                        {
                            // Eight passes, each running the single case that schedule names at
                            // that moment. A run that succeeds from step 1 uses passes 0 to 6 for
                            // steps 1 to 7, and the progress step then sets bException to stop.
                            for (int i = 0; i <= 7; i++)
                            {
                                switch (schedule)
                                {
                                    //1.0基础设置波特率轮训发送通讯协议设置波特率
                                    case 0:
                                        {
                                            // Step 0 changes the device's baud rate and then
                                            // reopens the port to match. It runs only when
                                            // schedule is 0 at the top of a pass.
                                            lab21 = "设置波特率";
                                            // Each status text is placed in lab21 just before
                                            // Threadingtips runs. This pairing repeats at the
                                            // start of every step and on every failure.
                                            Threadingtips();
                                            int i1 = 0;
                                            // Allows up to seven attempts, with i1 running from 0
                                            // to 6. A failed attempt falls through to the i1 >= 6
                                            // test before i1 is incremented, so the seventh
                                            // failure ends the run.
                                            while (i1 <= 6)
                                            {
                                                // Function 0x06 with register 0x0002 and value 1,
                                                // sent through modbusSend. After the 150 ms pause,
                                                // whatever text has arrived is read in one call and
                                                // is not accumulated.
                                                modbusSend(sAddress, 0x06, 0x0002, 1);
                                                Thread.Sleep(150);
                                                string strRec = sRecvDataText();
                                                // A 16-character reply is 8 bytes, the size of an
                                                // echo to a single-register write.
                                                if (!string.IsNullOrEmpty(strRec) && strRec.Length == 16)
                                                {
                                                    if (string.IsNullOrEmpty(strRec) || strRec.Length != 16)
                                                    {
                                                        i1++;
                                                        continue;
                                                    }
                                                    // 86, 83 and 84 are the codes 06, 03 and 04 with the
                                                    // top bit set, which is the form of a Modbus
                                                    // exception reply. The code treats them as
                                                    // rejections, and any other code counts as
                                                    // acceptance.
                                                    string data = strRec.Substring(2, 2);
                                                    if (data != "86" && data != "83" && data != "84")
                                                    {
                                                        // The first write was accepted, so a second write of
                                                        // 1 goes to register 0x0016. The rate is switched
                                                        // only when this write is accepted too.
                                                        modbusSend(sAddress, 0x06, 0x0016, 1);
                                                        Thread.Sleep(150);
                                                        string strRec1 = sRecvDataText();
                                                        if (strRec1 != null && strRec1.Length == 16)
                                                        {
                                                            string data1 = strRec1.Substring(2, 2);
                                                            if (data1 != "86" && data1 != "83" && data1 != "84")
                                                            {
                                                                // The device has taken both writes, so sBaudrate
                                                                // records bot and schedule moves to 1. The port is
                                                                // then reopened at 38400 baud, 8 data bits, no
                                                                // parity and one stop bit, on the port named by com.
                                                                sBaudrate = bot;
                                                                schedule++;
                                                                serialPort1.Close();
                                                                // SerialPort settings must be changed on a closed
                                                                // port, which is why Close comes first and Open
                                                                // follows. Sending before the reopen would use the
                                                                // old rate.
                                                                serialPort1.Parity = Parity.None; serialPort1.BaudRate = 38400; serialPort1.DataBits = 8; serialPort1.StopBits = StopBits.One; serialPort1.PortName = com;
                                                                serialPort1.Open();
                                                                // Waits 5 s on the new settings before the break
                                                                // leaves the retry loop and the next step sends.
                                                                Thread.Sleep(5000);
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }
                                                // Reached after every attempt that did not switch
                                                // the rate. On the seventh attempt (i1 = 6) the step
                                                // gives up.
                                                if (i1 >= 6)
                                                {
                                                    lab21 = "设置波特率失败";
                                                    Threadingtips();
                                                    // Copies sSetData into texbox before schedule
                                                    // returns to 0. bException stops the outer loop
                                                    // before a pass could run step 0 again.
                                                    texbox = sSetData;
                                                    schedule = 0;
                                                    bException = true;
                                                    break;
                                                }
                                                i1++;
                                            }
                                            break;
                                        }
                                    case 1:
                                        {
                                            // Step 1 asks the device whether it is ready. It
                                            // writes register 0x001f with function 0x06, using
                                            // value 0x0010 for a .hex file or 0x0001 for a .bin
                                            // file.
                                            lab21 = "等待系统就绪";
                                            Threadingtips();
                                            //设备地址，功能码，地址高位，地址低位
                                            //数据
                                            string stringValue = string.Format(Convert.ToInt32(sAddress).ToString("x2") + "06001f0010");
                                            // The CRC covers only the address, function, register
                                            // and value bytes, and its two hex strings are
                                            // appended in the order crcHL returns them. For
                                            // address 1 the checked text is "0106001f0010".
                                            byte[] byteValueht = crc.strToHexByte(stringValue);
                                            string[] crcSendData = crcHL(byteValueht);
                                            // After the data is added before the CRC
                                            string stringNew = string.Format(Convert.ToInt32(sAddress).ToString("x2") + "06001f0010{0}{1}",
                                           crcSendData[0], crcSendData[1]);

                                            //UpdateTest
                                            string stringValueTest = string.Format(Convert.ToInt32(sAddress).ToString("x2") + "06001f0001");
                                            // The same frame with value 0x0001. Both variants are
                                            // built on every run, and the file extension picks one
                                            // of them.
                                            byte[] byteValuehtTest = crc.strToHexByte(stringValueTest);
                                            string[] crcSendDataTest = crcHL(byteValuehtTest);
                                            string stringNewTest = string.Format(Convert.ToInt32(sAddress).ToString("x2") + "06001f0001{0}{1}",
                                                crcSendDataTest[0], crcSendDataTest[1]);

                                            // The cycle transmission and receiving
                                            for (int i1 = 0; i1 <= 6; i1++)
                                            {
                                                // Each of the seven attempts starts with an empty
                                                // buffer. iii counts read polls, strRec collects
                                                // reply text, and isgetdata records that a complete
                                                // reply arrived.
                                                int iii = 0;
                                                string strRec = "";
                                                bool isgetdata = false;
                                                try
                                                {
                                                    #region 发送命令，等待接收
                                                    // When CommonHelper.SendDiff is set,
                                                    // SendUpdateString is left as it is and its current
                                                    // content is sent. Otherwise the extension after the
                                                    // last dot chooses the frame.
                                                    if (!CommonHelper.SendDiff) //不是差分
                                                    {
                                                        // The comparison below is case-sensitive, so ".BIN"
                                                        // matches neither branch and the previous
                                                        // SendUpdateString goes out. A name with no dot
                                                        // makes Substring throw, and the catch below counts
                                                        // that as a failed attempt.
                                                        var strFileName = cn.filename.Substring(cn.filename.LastIndexOf(".")); // bin hex
                                                        if (strFileName == (".bin"))
                                                        {
                                                            if (serialPort1.IsOpen == true)
                                                            {
                                                                // Stored in CommonHelper rather than a local
                                                                // variable, so the frame chosen here stays available
                                                                // after this method.
                                                                CommonHelper.SendUpdateString = stringNewTest;
                                                            }
                                                        }
                                                        else if (strFileName == (".hex"))
                                                        {
                                                            if (serialPort1.IsOpen == true)
                                                            {
                                                                CommonHelper.SendUpdateString = stringNew;
                                                            }
                                                        }
                                                    }
                                                    // Sent on every attempt whether or not the port is
                                                    // open. A write on a closed port throws into the
                                                    // catch below.
                                                    SerialPortSendChar(CommonHelper.SendUpdateString);
                                                    // Polls up to 200 times, 5 ms apart plus the read
                                                    // time, and appends each read to strRec. A reply
                                                    // split across several reads is joined this way.
                                                    while (true)
                                                    {
                                                        //会不断的收数据
                                                        string datar = sRecvDataText();
                                                        Thread.Sleep(5);
                                                        iii += 1;
                                                        if (datar != null)
                                                        {
                                                            strRec += datar;
                                                            // The trimmed text must be exactly 16 characters.
                                                            // Text that overshoots 16 never matches again, and
                                                            // the wait then runs to its limit.
                                                            if (strRec.Trim().Length == 16)
                                                            {
                                                                //循环依次去读串口的数据，满16个长度就跳出
                                                                isgetdata = true;
                                                                break;
                                                            }

                                                        }
                                                        // At 200 polls the wait ends with isgetdata still
                                                        // false, and the attempt falls through to the
                                                        // last-attempt test below.
                                                        if (iii == 200)
                                                        {
                                                            break;
                                                        }
                                                    }
                                                    //如果收到应答
                                                    if (isgetdata)
                                                    {
                                                        //收到应答对应答的数据进行处理   从第2个开始往后截取一个两位的（码）
                                                        string dat = strRec.Substring(2, 2);
                                                        // No CRC check is made on this reply: any function
                                                        // code outside the four rejection codes counts as
                                                        // ready. 97 is 17 with the top bit set, the
                                                        // rejection form of the 0x17 commands used from step
                                                        // 2 on.
                                                        if (dat != "86" && dat != "83" && dat != "84" && dat != "97")
                                                        {
                                                            schedule++;
                                                            // lab10 shows schedule + 1 after the increment, so a
                                                            // successful step 1 moves schedule to 2 and reports
                                                            // "3步骤成功".
                                                            lab10 =
                                                            (schedule + 1).ToString() + "步骤成功";
                                                            break;
                                                        }
                                                        // A rejection ends the run at once. The code set
                                                        // here is the complement of the success test above,
                                                        // so every complete reply takes one of the two
                                                        // branches.
                                                        if (dat == "86" || dat == "83" || dat == "84" || dat == "97")
                                                        {
                                                            schedule = 0;
                                                            lab21 = "系统未就绪";
                                                            Threadingtips();
                                                            // schedule is set to 0 before this text is built, so
                                                            // lab10 reads "1步骤失败" whichever step was rejected.
                                                            // The later steps' rejection branches do the same.
                                                            lab10 = (schedule + 1).ToString() + "步骤失败";
                                                            bException = true;
                                                            break;
                                                        }
                                                    }
                                                    // Reached by an attempt that got no complete reply.
                                                    // Only the seventh such attempt records the failure;
                                                    // earlier ones go round the for loop and resend.
                                                    if (i1 >= 6)
                                                    {
                                                        bException = true;
                                                        lab21 = "系统未就绪";
                                                        Threadingtips();
                                                        lab10 = (schedule + 1).ToString() + "步骤没收到应答";
                                                        break;
                                                    }
                                                    #endregion
                                                }
                                                catch (Exception ex)
                                                {
                                                    // Exceptions on earlier attempts are ignored and the
                                                    // next attempt runs. Only an exception on the last
                                                    // attempt ends the step.
                                                    if (i1 >= 6)
                                                    {
                                                        bException = true;
                                                        lab21 = "系统未就绪";
                                                        Threadingtips();
                                                        lab10 = (schedule + 1).ToString() + "步骤没收到应答";
                                                        break;
                                                    }
                                                }
                                            }
                                            break;
                                        }
                                    //2.1发送文件位数                    
                                    case 2:
                                        {
                                            // Step 2 sends the firmware size as command 17 02. The
                                            // frame is the address, then 17 02, then 00 04, then
                                            // four length bytes and the CRC.
                                            lab21 = "发送文件长度";
                                            Threadingtips();
                                            //17 02 00 04, 0000 9B1A
                                            FileInfo file = new FileInfo(cn.filename);
                                            // File.Length is narrowed with Convert.ToInt32, which
                                            // throws above int.MaxValue. The value is then written
                                            // as eight lowercase hex digits, high byte first: a
                                            // 70,000-byte file gives "00011170". This line is
                                            // outside the retry loop, so an exception here ends
                                            // the run in the outer catch.
                                            string length = Convert.ToInt32(file.Length).ToString("x8");  //计算文件的长度
                                            // 设备地址，02，地址(高，低），数据
                                            // sAddress:设备地址
                                            string stringValueht = string.Format(Convert.ToInt32(sAddress).ToString("x2") + "17020004{0}",
                                                length);
                                            byte[] byteValueht = crc.strToHexByte(stringValueht);
                                            // Here the CRC covers the length as well. The frame
                                            // needs the length before the CRC, so the format
                                            // string puts argument 2, the length, ahead of
                                            // arguments 0 and 1, the CRC strings.
                                            string[] crcSendData = crcHL(byteValueht);
                                            // 对添加完地址后的进行校验
                                            string stringNew = string.Format(Convert.ToInt32(sAddress).ToString("x2") + "17020004{2}{0}{1}",
                                                crcSendData[0], crcSendData[1],
                                                length);
                                            //循环发送和收听
                                            for (int i2 = 0; i2 <= 6; i2++)
                                            {
                                                // Each attempt starts with a fresh poll counter,
                                                // buffer and flag. In this step i1 counts polls and
                                                // i2 counts attempts.
                                                int i1 = 0;
                                                string strRec = "";
                                                bool isgetdata = false;
                                                try
                                                {
                                                    //发送
                                                    if (serialPort1.IsOpen == true)
                                                    {
                                                        // A closed port skips the send, but the reply wait
                                                        // below still runs to its timeout.
                                                        SerialPortSendChar(stringNew);
                                                    }
                                                    while (true)
                                                    {
                                                        string datar = sRecvDataText();
                                                        Thread.Sleep(5);
                                                        i1 += 1;
                                                        if (datar != null)
                                                        {
                                                            strRec += datar;
                                                            // Replies to the 0x17 commands are 18 hex
                                                            // characters, which is 9 bytes.
                                                            if (strRec.Trim().Length == 18)
                                                            {
                                                                // The text before HT_TOPRIGHT is re-checksummed and
                                                                // compared, without regard to case, with the four
                                                                // characters that start there. Substring must fit
                                                                // inside 18 characters, so HT_TOPRIGHT is at most
                                                                // 14. A reply that fails the check keeps the loop
                                                                // polling, and more text then pushes it past 18, so
                                                                // it cannot pass later.
                                                                string[] newsz = crcHL(crc.strToHexByte(strRec.Substring(0, HT_TOPRIGHT)));
                                                                string stringBack = strRec.Substring(HT_TOPRIGHT, 4);
                                                                if (stringBack.Trim().ToUpper() == (newsz[0] + newsz[1]).Trim().ToUpper())
                                                                {
                                                                    isgetdata = true;
                                                                    break;
                                                                }
                                                            }    
                                                        }
                                                        if (i1 == 200)
                                                        {
                                                            break;
                                                        }
                                                    }
                                                    if (isgetdata)
                                                    {
                                                        //根据不同的应答进行处理
                                                        string dat = strRec.Substring(2, 2);
                                                        // A valid reply counts only if it is not a rejection
                                                        // and it echoes 17 02. Any other code leaves
                                                        // schedule unchanged, and the next attempt resends
                                                        // the same frame.
                                                        if (dat != "86" && dat != "83" && dat != "84" && dat != "97")
                                                        {
                                                            if (strRec.Substring(2, 2) == "17" && strRec.Substring(4, 2) == "02")
                                                            {
                                                                // Moves on to step 3. A timeout instead leaves
                                                                // schedule at 2, so lab10 then reads "3步骤没收到应答".
                                                                schedule++;
                                                                lab10 = (schedule + 1).ToString() + "步骤成功";
                                                                break;
                                                            }
                                                        }
                                                        if (dat == "86" || dat == "83" || dat == "84" || dat == "97")
                                                        {
                                                            schedule = 0;
                                                            lab21 = "发送文件长度失败";
                                                            Threadingtips();
                                                            lab10 = (schedule + 1).ToString() + "步骤失败";
                                                            bException = true;
                                                            break;
                                                        }
                                                    }
                                                    // No break follows, but i2 = 6 is the last value, so
                                                    // the loop ends anyway with bException set.
                                                    if (i2 >= 6)
                                                    {
                                                        bException = true;
                                                        lab21 = "发送文件长度失败";
                                                        Threadingtips();
                                                        lab10 = (schedule + 1).ToString() + "步骤没收到应答";
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    // As in the earlier steps, an exception costs one
                                                    // attempt, and only one thrown on the seventh
                                                    // attempt is reported.
                                                    if (i2 >= 6)
                                                    {
                                                        bException = true;
                                                        lab21 = "发送文件长度失败";
                                                        Threadingtips();
                                                        lab10 = (schedule + 1).ToString() + "步骤没收到应答";
                                                    }
                                                }
                                            }
                                            break;
                                        }
                                    //2.2发送文件的CRC校验
                                    case 3:
                                        {
                                            // Step 3 sends the file's CRC32 as command 17 03,
                                            // built directly as a byte array rather than as hex
                                            // text.
                                            lab21 = "发送文件CRC校验";
                                            Threadingtips();
                                            //获取文件的CRC校验然后进行填充到数据域里面
                                            string length = CRC32.GetFileCRC32(cn.filename).PadLeft(8, '0');
                                            // The frame array is HT_RIGHT bytes long and must have
                                            // room for index 9 and index HT_LEFT, where the CRC
                                            // goes. bytesnew holds only the nine bytes that the
                                            // CRC covers.
                                            byte[] bytes = new byte[HT_RIGHT];
                                            byte[] bytesnew = new byte[9];
                                            // The header matches step 2's: address, 17, 03, then
                                            // 00 04 ahead of four data bytes.
                                            bytes[0] = (Byte)Convert.ToInt32(sAddress);
                                            bytes[1] = 0x17;
                                            bytes[2] = 0x03;
                                            bytes[3] = 0;
                                            bytes[4] = 0x04;
                                            // Each pair of hex characters is parsed base 16 into
                                            // one byte, most significant pair first.
                                            bytes[5] = (Byte)Convert.ToInt32(length.Substring(0, 2), 16);
                                            bytes[6] = (Byte)Convert.ToInt32(length.Substring(2, 2), 16);
                                            bytes[7] = (Byte)Convert.ToInt32(length.Substring(4, 2), 16);
                                            bytes[8] = (Byte)Convert.ToInt32(length.Substring(6, 2), 16);
                                            // Only the first nine bytes, from the address to the
                                            // last CRC32 byte, are copied into bytesnew, so crcHL
                                            // sees exactly the checked part.
                                            Array.Copy(bytes, 0, bytesnew, 0, 9);
                                            string[] crccc = crcHL(bytesnew);
                                            // The two CRC strings are parsed back from hex into
                                            // bytes 9 and HT_LEFT of the frame.
                                            bytes[9] = (Byte)Convert.ToInt32(crccc[0], 16);
                                            bytes[HT_LEFT] = (Byte)Convert.ToInt32(crccc[1], 16);
                                            // Seven attempts with the same reply rules as step 2.
                                            // Only the echoed command changes, to 17 03.
                                            for (int i2 = 0; i2 <= 6; i2++)
                                            {
                                                int i1 = 0;
                                                string strRec = "";
                                                bool isgetdata = false;
                                                try
                                                {
                                                    // Written as raw bytes with no check that the port
                                                    // is open; a write on a closed port throws into the
                                                    // catch. When IsRecordFile is set, the log receives
                                                    // BitConverter's dash-separated hex form of the
                                                    // frame.
                                                    serialPort1.Write(bytes, 0, bytes.Length);
                                                    if (UC_RecordCommunicationLog.IsRecordFile)
                                                        UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(BitConverter.ToString(bytes), true);

                                                    //接收数据
                                                    while (true)
                                                    {
                                                        string datar = sRecvDataText();
                                                        Thread.Sleep(5);
                                                        i1 += 1;
                                                        if (datar != null)
                                                        {
                                                            strRec += datar;
                                                            if (strRec.Trim().Length == 18)
                                                            {
                                                                string[] newsz = crcHL(crc.strToHexByte(strRec.Substring(0, HT_TOPRIGHT)));
                                                                string stringBack = strRec.Substring(HT_TOPRIGHT, 4);
                                                                if (stringBack.Trim().ToUpper() == (newsz[0] + newsz[1]).Trim().ToUpper())
                                                                {
                                                                    isgetdata = true;
                                                                    break;
                                                                }
                                                            }    
                                                        }
                                                        if (i1 == 200)
                                                        {
                                                            break;
                                                        }
                                                    }
                                                    if (isgetdata)
                                                    {
                                                        //根据不同的应答进行处理
                                                        string dat = strRec.Substring(2, 2);
                                                        // On success schedule becomes 4, and lab10 names
                                                        // step 5.
                                                        if (dat != "86" && dat != "83" && dat != "84" && dat != "97")
                                                        {
                                                            if (strRec.Substring(2, 2) == "17" && strRec.Substring(4, 2) == "03")
                                                            {
                                                                // 发送的CMD = 17 03   回复的CMD = 17 03
                                                                schedule++;
                                                                lab10 =
                                                                (schedule + 1).ToString() + "步骤成功";
                                                                break;
                                                            }
                                                        }
                                                        if (dat == "86" || dat == "83" || dat == "84" || dat == "97")
                                                        {
                                                            schedule = 0;
                                                            // Only the failure texts change from step to step,
                                                            // so the user sees which stage stopped. The retry
                                                            // and timeout rules are the same as in step 2.
                                                            lab21 = "发送CRC校验失败";
                                                            Threadingtips();
                                                            lab10 = (schedule + 1).ToString() + "步骤失败";
                                                            bException = true;
                                                            break;
                                                        }
                                                    }
                                                    if (i2 >= 6)
                                                    {
                                                        bException = true;
                                                        lab21 = "发送CRC校验失败";
                                                        Threadingtips();
                                                        lab10 = (schedule + 1).ToString() + "步骤没收到应答";
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    if (i2 >= 6)
                                                    {
                                                        bException = true;
                                                        lab21 = "发送CRC校验失败";
                                                        Threadingtips();
                                                        lab10 = (schedule + 1).ToString() + "步骤没收到应答";
                                                    }
                                                }
                                            }
                                            break;
                                        }
                                    //2.3.外部Flash的擦除
                                    case 4:
                                        {
                                            // Step 4 sends 17 04 with data 00 00. Along the way it
                                            // settles sendDataLength, the packet size that step 5
                                            // uses.
                                            lab21 = "擦除外部Flash";
                                            Threadingtips();
                                            // Built once, before the attempts start, and shared by
                                            // both branches of the switch below.
                                            string stringValueht = string.Format(Convert.ToInt32(sAddress).ToString("x2") + "170400020000");
                                            byte[] byteValueht = crc.strToHexByte(stringValueht);
                                            string[] crcSendData = crcHL(byteValueht);
                                            string stringNew = string.Format(Convert.ToInt32(sAddress).ToString("x2") + "170400020000{0}{1}",
                                                crcSendData[0], crcSendData[1]);


                                            // Both branches send and check the same frame. They
                                            // differ in how they learn whether long packets are
                                            // supported, and in whether exceptions are logged: the
                                            // Insert branch logs them, and the other branch does
                                            // nothing with them.
                                            switch (CommonHelper.sendRecordType)
                                            {

                                                case SendRecordType.XML:
                                                default: // the update buttons set no record type of their own
                                                    {
                                                        // Seven attempts, as in the other steps.
                                                        for (int i2 = 0; i2 <= 6; i2++)
                                                        {
                                                            int i1 = 0;
                                                            string strRec = "";
                                                            bool isgetdata = false;
                                                            try
                                                            {
                                                                if (serialPort1.IsOpen == true)
                                                                {
                                                                    SerialPortSendChar(stringNew);
                                                                }
                                                                while (true)
                                                                {
                                                                    string datar = sRecvDataText();
                                                                    // Waits up to 250 polls with 10 ms sleeps, which is
                                                                    // longer than the 200 × 5 ms wait of the earlier
                                                                    // steps.
                                                                    Thread.Sleep(10);
                                                                    i1 += 1;
                                                                    if (datar != null)
                                                                    {
                                                                        strRec += datar;
                                                                        if (strRec.Trim().Length == 18)
                                                                        {
                                                                            string[] newsz = crcHL(crc.strToHexByte(strRec.Substring(0, HT_TOPRIGHT)));
                                                                            string stringBack = strRec.Substring(HT_TOPRIGHT, 4);
                                                                            if (stringBack.Trim().ToUpper() == (newsz[0] + newsz[1]).Trim().ToUpper())
                                                                            {
                                                                                isgetdata = true;
                                                                                // The support query runs as soon as the reply's CRC
                                                                                // passes, before the reply code is checked, so it
                                                                                // runs even when the erase is then rejected.
                                                                                int an = 1;
                                                                                // Modularization Act Eraser Data
                                                                                getdataDTCorIsSupportSendLongBytes(3, 0xc0, "9");
                                                                                Debug.WriteLine($"IsEraserData 当前的值为 :{IsEraserData}");
                                                                                // IsEraserData is read after
                                                                                // getdataDTCorIsSupportSendLongBytes returns. A
                                                                                // value of 1 selects 1024-byte packets and 0 selects
                                                                                // 256. Any other value leaves sendDataLength as it
                                                                                // was, and step 5 then chooses the 1024 branch
                                                                                // unless that value is 256.
                                                                                an = IsEraserData;
                                                                                //是否支持长包 IsEraserData 0 不支持 1 支持
                                                                                if (an == 1)
                                                                                    sendDataLength = 1024;
                                                                                else if (an == 0)
                                                                                    sendDataLength = 256;

                                                                                Thread.Sleep(5);
                                                                                break;
                                                                            }
                                                                        }
                                                                    }
                                                                    if (i1 == 250)
                                                                    {
                                                                        break;
                                                                    }
                                                                }
                                                                if (isgetdata)
                                                                {
                                                                    string dat = strRec.Substring(2, 2);
                                                                    // Success needs an echo of 17 04, which moves
                                                                    // schedule to 5.
                                                                    if (dat != "86" && dat != "83" && dat != "84" && dat != "97")
                                                                    {
                                                                        if (strRec.Substring(2, 2) == "17" && strRec.Substring(4, 2) == "04")
                                                                        {
                                                                            schedule++;
                                                                            lab10 =
                                                                            (schedule + 1).ToString() + "步骤成功";
                                                                            break;
                                                                        }
                                                                    }
                                                                    if (dat == "86" || dat == "83" || dat == "84" || dat == "97")
                                                                    {
                                                                        schedule = 0;
                                                                        lab21 = "擦除外部Flash失败";
                                                                        Threadingtips();
                                                                        lab10 = (schedule + 1).ToString() + "步骤失败";
                                                                        bException = true;
                                                                        break;
                                                                    }
                                                                }
                                                                // The seventh attempt without a usable reply records
                                                                // the failure. No break follows, but i2 has reached
                                                                // its last value.
                                                                if (i2 >= 6)
                                                                {
                                                                    bException = true;
                                                                    lab21 = "擦除外部Flash失败";
                                                                    Threadingtips();
                                                                    lab10 = (schedule + 1).ToString() + "步骤没收到应答";
                                                                }
                                                            }
                                                            catch (Exception ex)
                                                            {
                                                            }
                                                        }
                                                        break;
                                                    }
                                                // Same frame, reply checks and counters as the
                                                // branch above. Only the source of the long-packet
                                                // answer and the exception logging differ.
                                                case SendRecordType.Insert:
                                                    {
                                                        for (int i2 = 0; i2 <= 6; i2++)
                                                        {
                                                            int i1 = 0;
                                                            string strRec = "";
                                                            bool isgetdata = false;
                                                            try
                                                            {
                                                                if (serialPort1.IsOpen == true)
                                                                {
                                                                    SerialPortSendChar(stringNew);
                                                                }
                                                                while (true)
                                                                {
                                                                    string datar = sRecvDataText();
                                                                    Thread.Sleep(10);
                                                                    i1 += 1;
                                                                    if (datar != null)
                                                                    {
                                                                        strRec += datar;
                                                                        if (strRec.Trim().Length == 18)
                                                                        {
                                                                            string[] newsz = crcHL(crc.strToHexByte(strRec.Substring(0, HT_TOPRIGHT)));
                                                                            string stringBack = strRec.Substring(HT_TOPRIGHT, 4);
                                                                            if (stringBack.Trim().ToUpper() == (newsz[0] + newsz[1]).Trim().ToUpper())
                                                                            {
                                                                                isgetdata = true;
                                                                                // Here the answer comes from
                                                                                // ShinebusHelperMainUI.ActionEraserData rather than
                                                                                // from the IsEraserData field. It maps to
                                                                                // sendDataLength the same way, with 1 giving 1024
                                                                                // and 0 giving 256.
                                                                                int an = 1;
                                                                                // Modularization Act Eraser Data
                                                                                an = ShinebusHelperMainUI.ActionEraserData.Invoke();
                                                                                //是否支持长包 0 不支持 1 支持
                                                                                if (an == 1)
                                                                                    sendDataLength = 1024;
                                                                                else if (an == 0)
                                                                                    sendDataLength = 256;

                                                                                // Waits a short 5 ms after the query before leaving
                                                                                // the poll loop to check the reply code.
                                                                                Thread.Sleep(5);
                                                                                break;
                                                                            }
                                                                        }
                                                                    }
                                                                    if (i1 == 250)
                                                                    {
                                                                        break;
                                                                    }
                                                                }
                                                                if (isgetdata)
                                                                {
                                                                    string dat = strRec.Substring(2, 2);
                                                                    if (dat != "86" && dat != "83" && dat != "84" && dat != "97")
                                                                    {
                                                                        if (strRec.Substring(2, 2) == "17" && strRec.Substring(4, 2) == "04")
                                                                        {
                                                                            schedule++;
                                                                            lab10 =
                                                                            (schedule + 1).ToString() + "步骤成功";
                                                                            break;
                                                                        }
                                                                    }
                                                                    if (dat == "86" || dat == "83" || dat == "84" || dat == "97")
                                                                    {
                                                                        schedule = 0;
                                                                        lab21 = "擦除外部Flash失败";
                                                                        Threadingtips();
                                                                        lab10 = (schedule + 1).ToString() + "步骤失败";
                                                                        bException = true;
                                                                        break;
                                                                    }
                                                                }
                                                                if (i2 >= 6)
                                                                {
                                                                    bException = true;
                                                                    lab21 = "擦除外部Flash失败";
                                                                    Threadingtips();
                                                                    lab10 = (schedule + 1).ToString() + "步骤没收到应答";
                                                                }
                                                            }
                                                            catch (Exception ex)
                                                            {
                                                                // The exception is logged with LogType4Noting and
                                                                // otherwise treated as a failed attempt.
                                                                DuiHelperLog.WriteErrorLog(ex, LogType.LogType4Noting);
                                                            }
                                                        }
                                                        break;
                                                    }
                                            }

                                            break;
                                        }
                                    //2.4.1更新外部Flash
                                    case 5:
                                        {
                                            // Step 5 streams bfile after readhexfile loads it. A
                                            // full packet is the address, 17 05, a two-byte
                                            // length, a two-byte packet number m:n, the data and a
                                            // two-byte CRC. The device must echo 17 05 with the
                                            // same packet number before the next packet is sent.
                                            lab21 = "正在更新外部Flash";
                                            Threadingtips();
                                            // iii counts consecutive unanswered sends of the
                                            // current packet. m and n are the high and low bytes
                                            // of the packet number, both starting at 0. isupdata
                                            // marks that all full packets were accepted and a
                                            // short last packet remains.
                                            int iii = 0;
                                            int m = 0;
                                            int n = 0;
                                            bool isupdata = false; //如果为true则代表了整包升级成功了
                                            byte[] byteValuehG = null;
                                            // sendDataLength comes from step 4. A value of 256
                                            // gives a 265-byte frame: 7 header bytes, 256 data
                                            // bytes and 2 CRC bytes. Any other value gives 1033
                                            // bytes and the 1024-byte branch below.
                                            if (sendDataLength == 256)
                                            {
                                                byteValuehG = new byte[265];
                                            }
                                            else
                                            {
                                                byteValuehG = new byte[1033];
                                            }

                                            //数据
                                            byteValuehG[0] = (Byte)Convert.ToInt32(sAddress); //设备地址
                                            byteValuehG[1] = 0x17;
                                            byteValuehG[2] = 0x05;
                                            // The length field 0x0102 is 258, the 256 data bytes
                                            // plus the two packet-number bytes. The 1024 branch
                                            // overwrites it with 0x0402, which is 1026.
                                            byteValuehG[3] = 0x01;   //数据长度 256+2
                                            byteValuehG[4] = 0x02;
                                            #region 读取文件
                                            // If readhexfile returns false, nothing is sent and
                                            // neither schedule nor bException changes. The next
                                            // pass of the outer loop then runs this step again.
                                            if (readhexfile(cn.filename))
                                            {
                                                if (sendDataLength == 256)
                                                {
                                                    // Example: a 70,000-byte file gives 273 full packets
                                                    // (273 × 256 = 69,888) and a last packet of 112
                                                    // bytes.
                                                    int length = Convert.ToInt32(bfile.Length / 256);//升级包有多少包
                                                    int lastLength = Convert.ToInt32(bfile.Length % 256);//余数，最后包的长度
                                                                                                         //数组转换成字节的长度
                                                    byte[] bytesnew = new byte[263];
                                                    //包数计算，前面每一包都一样只有最后一包不一样
                                                    int reset = 0;
                                                    // j is the index of the next full packet and
                                                    // advances only when the device acknowledges it. A
                                                    // lost reply therefore resends the same data with
                                                    // the same m:n.
                                                    int j = 0;
                                                    while (j < length)
                                                    {
                                                        string datar;
                                                        string strRec = "";
                                                        bool isupdata1 = false;
                                                        // The header bytes 0 to 4 were set once above, so
                                                        // only the packet number, data and CRC change on
                                                        // each send.
                                                        byteValuehG[5] = (byte)m;
                                                        byteValuehG[6] = (byte)n;
                                                        // Data for packet j starts at byte j × 256 of bfile.
                                                        // The first 263 bytes, header plus data, are copied
                                                        // into bytesnew for the CRC, which is written into
                                                        // bytes 263 and 264.
                                                        Array.Copy(bfile, j * 256, byteValuehG, 7, 256);
                                                        Array.Copy(byteValuehG, 0, bytesnew, 0, 263);
                                                        string[] crcvalue = crcHL(bytesnew);
                                                        byteValuehG[263] = (byte)Convert.ToInt32(crcvalue[0], 16);
                                                        byteValuehG[264] = (byte)Convert.ToInt32(crcvalue[1], 16);
                                                        if (serialPort1.IsOpen == true)
                                                        {
                                                            // A closed port skips the write, and the reply wait
                                                            // then times out and counts as a miss.
                                                            serialPort1.Write(byteValuehG, 0, byteValuehG.Length);

                                                            // When recording is on, each full packet goes both
                                                            // to the record log and, tagged RemoveSetBaud, to
                                                            // HelpAction.OnAfterAddData. The short last packet
                                                            // further down goes to the log only.
                                                            if (UC_RecordCommunicationLog.IsRecordFile)
                                                            {
                                                                var strNet = BitConverter.ToString(byteValuehG);
                                                                UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(strNet, true);

                                                                HelpAction.OnAfterAddData?.Invoke(new Tuple<string, string, string, string, string, string, dynamic>("ModuleTypeName", "S", "",
                                                                    "", strNet, "RemoveSetBaud", null));
                                                            }
                                                        }

                                                        // dLenTotal and dLenCurr count full packets only and
                                                        // are set just before ThreadingProgressRate runs.
                                                        // With 273 packets they run from 1/273 to 273/273.
                                                        // dLenCurr is set before the reply arrives, so a
                                                        // resent packet reports the same number again.
                                                        dLenTotal = length; //可以求出所有包的发送总数
                                                        dLenCurr = j + 1;
                                                        //正好是256的整数倍时没有最后一包
                                                        if (lastLength == 0)
                                                        {
                                                            // When the file divides evenly there is no short
                                                            // packet, so schedule is moved to the end-command
                                                            // step on every packet. A failed run still stops,
                                                            // because bException is also set in that case.
                                                            schedule = 6;
                                                        }

                                                        ThreadingProgressRate();

                                                        reset = 0;
                                                        //更新进度条数值，然后对应答数据进行接收
                                                        while (true)
                                                        {
                                                            // The reply wait makes up to about 200 polls, 10 ms
                                                            // apart, appending each read to strRec.
                                                            Thread.Sleep(10);
                                                            datar = sRecvDataText();
                                                            reset += 1;
                                                            if (datar != null)
                                                            {
                                                                strRec += datar;
                                                                if (strRec.Trim().Length == 18)
                                                                {
                                                                    // An accepted reply is 18 characters long, echoes 17
                                                                    // 05 and passes the CRC check.
                                                                    if (strRec.Substring(2, 2) == "17" && strRec.Substring(4, 2) == "05")
                                                                    {
                                                                        string[] newsz = crcHL(crc.strToHexByte(strRec.Substring(0, HT_TOPRIGHT)));
                                                                        string stringBack = strRec.Substring(HT_TOPRIGHT, 4);
                                                                        if (stringBack.Trim().ToUpper() == (newsz[0] + newsz[1]).Trim().ToUpper())
                                                                        {
                                                                            // The echoed packet number sits at HT_LEFT (high
                                                                            // byte) and HT_TOP (low byte). A reply for another
                                                                            // packet number is ignored, and the wait runs on.
                                                                            if (Convert.ToInt32(strRec.Substring(HT_LEFT, 2), 16) == m
                                                                                && Convert.ToInt32(strRec.Substring(HT_TOP, 2), 16) == n)
                                                                            {
                                                                                isupdata1 = true;
                                                                                Thread.Sleep(5);
                                                                                break;
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                                else if (strRec.Trim().Length > 18)
                                                                {
                                                                    //收到的数据超长
                                                                    Thread.Sleep(2000);
                                                                    // Text longer than 18 characters can no longer
                                                                    // become a valid reply. After a 2 s pause the
                                                                    // attempt counts as unanswered, and the packet is
                                                                    // resent.
                                                                    break;
                                                                }
                                                            }
                                                            if (reset > 200)
                                                            {
                                                                break;
                                                            }

                                                        }

                                                        if (isupdata1)
                                                        {
                                                            j++;
                                                            n++;
                                                            iii = 0;
                                                            // n wraps at 256 into m, so packet 300 is sent as m
                                                            // = 1, n = 44.
                                                            if (n == 256)
                                                            {
                                                                m++;
                                                                n = 0;
                                                            }
                                                            // After the last full packet, the code either flags
                                                            // the short packet still to send or, when there is
                                                            // none, leaves for step 6.
                                                            if (j == length && lastLength != 0)
                                                            {
                                                                isupdata = true;
                                                            }
                                                            else if (j == length && lastLength == 0)
                                                            {
                                                                schedule = 6;
                                                                break;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            iii++;
                                                            // Five consecutive unanswered sends of the same
                                                            // packet end the step. A success in between resets
                                                            // the count to 0.
                                                            if (iii == 5)
                                                            {
                                                                bException = true;
                                                                lab21 = "更新外部Flash失败";
                                                                Threadingtips();
                                                                lab10 = (schedule + 1).ToString() + "步骤失败";
                                                                break;
                                                            }
                                                        }
                                                    }

                                                    reset = 0;
                                                    // Also entered when the file is shorter than one
                                                    // packet (length 0). A 100-byte file is then sent as
                                                    // a single short packet numbered 0:0.
                                                    if (isupdata == true || (length == 0 && lastLength > 0))
                                                    {
                                                        //最后一包发送，整包是256的倍数就没有这个操作
                                                        if (lastLength != 0)
                                                        {
                                                            // The short frame holds lastLength data bytes plus 9
                                                            // bytes of header and CRC, and bytesnew1 is the same
                                                            // minus the CRC. For 112 data bytes the frame is 121
                                                            // bytes and the length field is 114.
                                                            byte[] byteValuehG1 = new byte[lastLength + 9];
                                                            byte[] bytesnew1 = new byte[lastLength + 7];
                                                            byteValuehG1[0] = (Byte)Convert.ToInt32(sAddress);
                                                            byteValuehG1[1] = 0x17;
                                                            byteValuehG1[2] = 0x05;
                                                            // The length field is the data length plus 2, split
                                                            // into a high and a low byte. It reaches 256 only
                                                            // when lastLength is 254 or 255; 255 gives 257, sent
                                                            // as 01 01.
                                                            if (lastLength + 2 >= 256)
                                                            {
                                                                byteValuehG1[3] = (byte)1;
                                                                byteValuehG1[4] = (byte)(lastLength + 2 - 256);
                                                            }
                                                            else
                                                            {
                                                                byteValuehG1[3] = (byte)0;
                                                                byteValuehG1[4] = (byte)(lastLength + 2);
                                                            }
                                                            // Carries the m:n that follows the last acknowledged
                                                            // full packet, for example 1:17 after 273 packets.
                                                            byteValuehG1[5] = (byte)m;
                                                            byteValuehG1[6] = (byte)n;
                                                            // The short packet's data starts right after the
                                                            // last full packet, at byte length × 256 of bfile.
                                                            Array.Copy(bfile, length * 256, byteValuehG1, 7, lastLength);
                                                            Array.Copy(byteValuehG1, 0, bytesnew1, 0, bytesnew1.Length);
                                                            string[] crcvalue = crcHL(bytesnew1);
                                                            byteValuehG1[byteValuehG1.Length - 2] = (byte)Convert.ToInt32(crcvalue[0], 16);
                                                            byteValuehG1[byteValuehG1.Length - 1] = (byte)Convert.ToInt32(crcvalue[1], 16);
                                                            if (serialPort1.IsOpen == true)
                                                            {
                                                                // Sent once here. Any resend happens inside the wait
                                                                // loop below.
                                                                serialPort1.Write(byteValuehG1, 0, byteValuehG1.Length);
                                                                if (UC_RecordCommunicationLog.IsRecordFile)
                                                                    UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(BitConverter.ToString(byteValuehG1), true);
                                                            }

                                                            // Up to four waits of 250 polls each for a 17 05
                                                            // reply with a valid CRC. The packet number is not
                                                            // compared in these waits.
                                                            for (int i1 = 0; i1 <= 3; i1++)
                                                            {
                                                                reset = 0;
                                                                string datar;
                                                                string strRec = "";
                                                                bool isgetdata = false;
                                                                while (true)
                                                                {
                                                                    datar = sRecvDataText();
                                                                    Thread.Sleep(10);
                                                                    reset += 1;
                                                                    if (datar != null)
                                                                    {
                                                                        strRec += datar;
                                                                        if (strRec.Trim().Length == 18)
                                                                        {
                                                                            if (strRec.Substring(2, 2) == "17" && strRec.Substring(4, 2) == "05")
                                                                            {
                                                                                string[] newsz = crcHL(crc.strToHexByte(strRec.Substring(0, HT_TOPRIGHT)));
                                                                                string stringBack = strRec.Substring(HT_TOPRIGHT, 4);
                                                                                if (stringBack.Trim().ToUpper() == (newsz[0] + newsz[1]).Trim().ToUpper())
                                                                                {
                                                                                    isgetdata = true;
                                                                                    Thread.Sleep(5);
                                                                                    break;
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                    if (reset == 250)
                                                                    {
                                                                        break;
                                                                    }
                                                                }
                                                                if (!isgetdata)
                                                                {
                                                                    // After a miss, the same frame is rebuilt from bfile
                                                                    // and written again. A miss on the fourth wait ends
                                                                    // the run.
                                                                    byte[] byteValuehG2 = new byte[lastLength + 9];
                                                                    byte[] bytesnew2 = new byte[lastLength + 7];
                                                                    byteValuehG2[0] = (Byte)Convert.ToInt32(sAddress);
                                                                    byteValuehG2[1] = 0x17;
                                                                    byteValuehG2[2] = 0x05;
                                                                    if (lastLength + 2 >= 256)
                                                                    {
                                                                        byteValuehG2[3] = (byte)1;
                                                                        byteValuehG2[4] = (byte)(lastLength + 2 - 256);
                                                                    }
                                                                    else
                                                                    {
                                                                        byteValuehG2[3] = (byte)0;
                                                                        byteValuehG2[4] = (byte)(lastLength + 2);
                                                                    }
                                                                    byteValuehG2[5] = (byte)m;
                                                                    byteValuehG2[6] = (byte)n;
                                                                    Array.Copy(bfile, length * 256, byteValuehG2, 7, lastLength);
                                                                    Array.Copy(byteValuehG2, 0, bytesnew2, 0, bytesnew2.Length);
                                                                    string[] crcvalue2 = crcHL(bytesnew2);
                                                                    byteValuehG2[byteValuehG2.Length - 2] = (byte)Convert.ToInt32(crcvalue2[0], 16);
                                                                    byteValuehG2[byteValuehG2.Length - 1] = (byte)Convert.ToInt32(crcvalue2[1], 16);
                                                                    if (serialPort1.IsOpen == true)
                                                                    {
                                                                        serialPort1.Write(byteValuehG2, 0, byteValuehG2.Length);
                                                                        if (UC_RecordCommunicationLog.IsRecordFile)
                                                                            UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(BitConverter.ToString(byteValuehG2), true);
                                                                    }
                                                                    if (i1 == 3)
                                                                    {
                                                                        bException = true;
                                                                        lab21 = "更新外部Flash失败";
                                                                        Threadingtips();
                                                                        lab10 = (schedule + 1).ToString() + "步骤失败";
                                                                        break;
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    // An accepted short packet moves the run on to the
                                                                    // end-command step.
                                                                    schedule = 6;
                                                                    break; //正确发送后跳出break;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    byteValuehG[3] = 0x04;   //数据长度 1024+2
                                                    byteValuehG[4] = 0x02;
                                                    // Mirrors the 256-byte branch with 1024-byte
                                                    // packets. A 70,000-byte file gives 68 full packets
                                                    // (69,632 bytes) and a last packet of 368 bytes.
                                                    int length = Convert.ToInt32(bfile.Length / 1024);//升级包有多少包
                                                    int lastLength = Convert.ToInt32(bfile.Length % 1024);//余数，最后包的长度
                                                    //数组转换成字节的长度
                                                    byte[] bytesnew = new byte[1031];
                                                    //包数计算，前面每一包都一样只有最后一包不一样
                                                    int reset = 0;
                                                    int j = 0;
                                                    while (j < length)
                                                    {
                                                        string datar;
                                                        string strRec = "";
                                                        bool isupdata1 = false;
                                                        byteValuehG[5] = (byte)m;
                                                        byteValuehG[6] = (byte)n;
                                                        // Packet j's data starts at byte j × 1024. The
                                                        // header plus data (1031 bytes) goes into the CRC,
                                                        // which fills bytes 1031 and 1032.
                                                        Array.Copy(bfile, j * 1024, byteValuehG, 7, 1024);
                                                        Array.Copy(byteValuehG, 0, bytesnew, 0, 1031);
                                                        string[] crcvalue = crcHL(bytesnew);
                                                        byteValuehG[1031] = (byte)Convert.ToInt32(crcvalue[0], 16);
                                                        byteValuehG[1032] = (byte)Convert.ToInt32(crcvalue[1], 16);
                                                        if (serialPort1.IsOpen == true)
                                                        {
                                                            serialPort1.Write(byteValuehG, 0, byteValuehG.Length);
                                                            if (UC_RecordCommunicationLog.IsRecordFile)
                                                            {
                                                                var strNet = BitConverter.ToString(byteValuehG);
                                                                UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(strNet, true);

                                                                HelpAction.OnAfterAddData?.Invoke(new Tuple<string, string, string, string, string, string, dynamic>("ModuleTypeName", "S", "",
                                                                    "", strNet, "RemoveSetBaud", null));
                                                            }
                                                        }

                                                        // Again counts full packets only, 68 in the example
                                                        // above.
                                                        dLenTotal = length;
                                                        dLenCurr = j + 1;
                                                        //正好是1024的整数倍时没有最后一包
                                                        if (lastLength == 0)
                                                        {
                                                            schedule = 6;
                                                        }

                                                        ThreadingProgressRate();

                                                        reset = 0;
                                                        //更新进度条数值，然后对应答数据进行接收
                                                        while (true)
                                                        {
                                                            Thread.Sleep(10);
                                                            datar = sRecvDataText();
                                                            reset += 1;
                                                            if (datar != null)
                                                            {
                                                                strRec += datar;
                                                                if (strRec.Trim().Length == 18)
                                                                {
                                                                    if (strRec.Substring(2, 2) == "17" && strRec.Substring(4, 2) == "05")
                                                                    {
                                                                        string[] newsz = crcHL(crc.strToHexByte(strRec.Substring(0, HT_TOPRIGHT)));
                                                                        string stringBack = strRec.Substring(HT_TOPRIGHT, 4);
                                                                        if (stringBack.Trim().ToUpper() == (newsz[0] + newsz[1]).Trim().ToUpper())
                                                                        {
                                                                            if (Convert.ToInt32(strRec.Substring(HT_LEFT, 2), 16) == m
                                                                                && Convert.ToInt32(strRec.Substring(HT_TOP, 2), 16) == n)
                                                                            {
                                                                                isupdata1 = true;
                                                                                Thread.Sleep(5);
                                                                                break;
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                                else if (strRec.Trim().Length > 18)
                                                                {
                                                                    //收到的数据超长
                                                                    Thread.Sleep(2000);
                                                                    break;
                                                                }
                                                            }
                                                            // Same reply rules as in the 256-byte branch: 18
                                                            // characters, an echo of 17 05, a valid CRC and a
                                                            // matching m:n.
                                                            if (reset > 200)
                                                            {
                                                                break;
                                                            }

                                                        }

                                                        if (isupdata1)
                                                        {
                                                            j++;
                                                            n++;
                                                            iii = 0;
                                                            if (n == 256)
                                                            {
                                                                m++;
                                                                n = 0;
                                                            }
                                                            // Same ending as in the 256-byte branch: either the
                                                            // short packet is flagged or, when there is none,
                                                            // the run jumps to step 6.
                                                            if (j == length && lastLength != 0)
                                                            {
                                                                isupdata = true;
                                                            }
                                                            else if (j == length && lastLength == 0)
                                                            {
                                                                schedule = 6;
                                                                break;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            iii++;
                                                            if (iii == 5)
                                                            {
                                                                bException = true;
                                                                lab21 = "更新外部Flash失败";
                                                                Threadingtips();
                                                                lab10 = (schedule + 1).ToString() + "步骤失败";
                                                                break;
                                                            }
                                                        }
                                                    }

                                                    reset = 0;
                                                    if (isupdata == true || (length == 0 && lastLength > 0))
                                                    {
                                                        //最后一包发送，整包是1024的倍数就没有这个操作
                                                        if (lastLength != 0)
                                                        {
                                                            byte[] byteValuehG1 = new byte[lastLength + 9];
                                                            byte[] bytesnew1 = new byte[lastLength + 7];
                                                            byteValuehG1[0] = (Byte)Convert.ToInt32(sAddress);
                                                            byteValuehG1[1] = 0x17;
                                                            byteValuehG1[2] = 0x05;
                                                            // The length field comes from BitConverter.GetBytes,
                                                            // whose byte order follows the machine. On a
                                                            // little-endian machine sb[1] is the high byte, so
                                                            // 368 + 2 = 370 = 0x0172 is sent as 01 72.
                                                            if (lastLength + 2 >= 1024)
                                                            {
                                                                ushort number = (ushort)(lastLength + 2);
                                                                byte[] sb = BitConverter.GetBytes(number);
                                                                byteValuehG1[3] = sb[1];
                                                                byteValuehG1[4] = sb[0];
                                                            }
                                                            else
                                                            {

                                                                ushort number = (ushort)(lastLength + 2);
                                                                byte[] sb = BitConverter.GetBytes(number);
                                                                byteValuehG1[3] = sb[1];
                                                                byteValuehG1[4] = sb[0];
                                                            }
                                                            byteValuehG1[5] = (byte)m;
                                                            byteValuehG1[6] = (byte)n;
                                                            // The short packet's data starts right after the
                                                            // last full packet, at byte length × 1024.
                                                            Array.Copy(bfile, length * 1024, byteValuehG1, 7, lastLength);
                                                            Array.Copy(byteValuehG1, 0, bytesnew1, 0, bytesnew1.Length);
                                                            string[] crcvalue = crcHL(bytesnew1);
                                                            byteValuehG1[byteValuehG1.Length - 2] = (byte)Convert.ToInt32(crcvalue[0], 16);
                                                            byteValuehG1[byteValuehG1.Length - 1] = (byte)Convert.ToInt32(crcvalue[1], 16);
                                                            if (serialPort1.IsOpen == true)
                                                            {
                                                                serialPort1.Write(byteValuehG1, 0, byteValuehG1.Length);
                                                                if (UC_RecordCommunicationLog.IsRecordFile)
                                                                    UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(BitConverter.ToString(byteValuehG1), true);
                                                            }
                                                            // Same four-wait, rebuild-and-resend rule as the
                                                            // 256-byte short packet.
                                                            for (int i1 = 0; i1 <= 3; i1++)
                                                            {
                                                                reset = 0;
                                                                string datar;
                                                                string strRec = "";
                                                                bool isgetdata = false;
                                                                while (true)
                                                                {
                                                                    datar = sRecvDataText();
                                                                    Thread.Sleep(10);
                                                                    reset += 1;
                                                                    if (datar != null)
                                                                    {
                                                                        strRec += datar;
                                                                        if (strRec.Trim().Length == 18)
                                                                        {
                                                                            if (strRec.Substring(2, 2) == "17" && strRec.Substring(4, 2) == "05")
                                                                            {
                                                                                string[] newsz = crcHL(crc.strToHexByte(strRec.Substring(0, HT_TOPRIGHT)));
                                                                                string stringBack = strRec.Substring(HT_TOPRIGHT, 4);
                                                                                if (stringBack.Trim().ToUpper() == (newsz[0] + newsz[1]).Trim().ToUpper())
                                                                                {
                                                                                    isgetdata = true;
                                                                                    Thread.Sleep(5);
                                                                                    break;
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                    if (reset == 250)
                                                                    {
                                                                        break;
                                                                    }
                                                                }
                                                                if (!isgetdata)
                                                                {
                                                                    byte[] byteValuehG2 = new byte[lastLength + 9];
                                                                    byte[] bytesnew2 = new byte[lastLength + 7];
                                                                    byteValuehG2[0] = (Byte)Convert.ToInt32(sAddress);
                                                                    byteValuehG2[1] = 0x17;
                                                                    byteValuehG2[2] = 0x05;
                                                                    if (lastLength + 2 >= 1024)
                                                                    {
                                                                        ushort number = (ushort)(lastLength + 2);
                                                                        byte[] sb = BitConverter.GetBytes(number);
                                                                        byteValuehG2[3] = sb[1];
                                                                        byteValuehG2[4] = sb[0];
                                                                    }
                                                                    else
                                                                    {

                                                                        ushort number = (ushort)(lastLength + 2);
                                                                        byte[] sb = BitConverter.GetBytes(number);
                                                                        byteValuehG2[3] = sb[1];
                                                                        byteValuehG2[4] = sb[0];
                                                                    }
                                                                    byteValuehG2[5] = (byte)m;
                                                                    byteValuehG2[6] = (byte)n;
                                                                    Array.Copy(bfile, length * 1024, byteValuehG2, 7, lastLength);
                                                                    Array.Copy(byteValuehG2, 0, bytesnew2, 0, bytesnew2.Length);
                                                                    string[] crcvalue2 = crcHL(bytesnew2);
                                                                    byteValuehG2[byteValuehG2.Length - 2] = (byte)Convert.ToInt32(crcvalue2[0], 16);
                                                                    byteValuehG2[byteValuehG2.Length - 1] = (byte)Convert.ToInt32(crcvalue2[1], 16);
                                                                    if (serialPort1.IsOpen == true)
                                                                    {
                                                                        serialPort1.Write(byteValuehG2, 0, byteValuehG2.Length);
                                                                        if (UC_RecordCommunicationLog.IsRecordFile)
                                                                            UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(BitConverter.ToString(byteValuehG2), true);
                                                                    }
                                                                    if (i1 == 3)
                                                                    {
                                                                        bException = true;
                                                                        lab21 = "更新外部Flash失败";
                                                                        Threadingtips();
                                                                        lab10 = (schedule + 1).ToString() + "步骤失败";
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
                                            #endregion

                                            break;
                                        }
                                    //2.5.2 升级进度查询
                                    case 6:
                                        {
                                            // Step 6 sends the end command 17 06 with data 00 00.
                                            // It waits for an 18-character reply that passes the
                                            // CRC check and echoes 17 06; success moves the run to
                                            // step 7, and lab10 then names step 8.
                                            lab21 = "等待结束";
                                            Threadingtips();
                                            string newstr = string.Format(Convert.ToInt32(sAddress).ToString("x2") + "170600020000");
                                            byte[] byteValuehGv = crc.strToHexByte(newstr);
                                            string[] bytev = crcHL(byteValuehGv);
                                            string newstr1 = string.Format(Convert.ToInt32(sAddress).ToString("x2") + "170600020000{0}{1}", bytev[0], bytev[1]);

                                            // Seven attempts. Exceptions are ignored even on the
                                            // last attempt, and in that case schedule stays at 6
                                            // without bException, so the next outer pass sends the
                                            // command again.
                                            for (int j = 0; j <= 6; j++)
                                            {
                                                int IN = 0;
                                                string strRec = "";
                                                bool isgetdata = false;
                                                try
                                                {
                                                    if (serialPort1.IsOpen == true)
                                                    {
                                                        SerialPortSendChar(newstr1);
                                                    }

                                                    while (true)
                                                    {
                                                        var str = sRecvDataText();
                                                        Thread.Sleep(5);
                                                        IN += 1;
                                                        if (str != null)
                                                        {
                                                            strRec += str;
                                                            if (strRec.Trim().Length == 18)
                                                            {
                                                                string[] newsz = crcHL(crc.strToHexByte(strRec.Substring(0, HT_TOPRIGHT)));
                                                                string stringBack = strRec.Substring(HT_TOPRIGHT, 4);
                                                                if (stringBack.Trim().ToUpper() == (newsz[0] + newsz[1]).Trim().ToUpper())
                                                                {
                                                                    isgetdata = true;
                                                                    break;
                                                                }
                                                            }


                                                        }
                                                        if (IN == 200)
                                                        {
                                                            break;
                                                        }
                                                    }


                                                    if (isgetdata)
                                                    {
                                                        string dat = strRec.Substring(2, 2);
                                                        if (dat != "86" && dat != "83" && dat != "84" && dat != "97")
                                                        {
                                                            if (strRec.Substring(2, 2) == "17" && strRec.Substring(4, 2) == "06")
                                                            {
                                                                schedule++;
                                                                lab10 = (schedule + 1).ToString() + "步骤成功";
                                                                break;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            bException = true;
                                                        }

                                                    }
                                                    // After the seventh attempt without an accepted
                                                    // reply, the step is marked as unanswered.
                                                    if (j >= 6)
                                                    {
                                                        bException = true;
                                                        lab21 = "结束失败";
                                                        Threadingtips();
                                                        lab10 = (schedule + 1).ToString() + "步骤没收到应答";
                                                    }


                                                }

                                                catch (Exception ex)
                                                {

                                                }
                                            }
                                            break;
                                        }

                                    case 7:
                                        {
                                            // Step 7 waits 3 s, then reads register 0x001f with
                                            // function 0x03 every 1.5 s. It stops when the device
                                            // reports 100, a fault or a rejection, or after 30
                                            // queries in a row without a valid reply.
                                            Thread.Sleep(3000);
                                            lab21 = "进度查询";
                                            Threadingtips();
                                            int i1 = 0;
                                            // Cleared so that the failure texts below show only
                                            // values decoded in this step.
                                            sProgressRate = "";
                                            programFault = "";
                                            string newstr = string.Format(Convert.ToInt32(sAddress).ToString("x2") + "03001f0001");
                                            byte[] byteValuehG = crc.strToHexByte(newstr);
                                            string[] crcsz = crcHL(byteValuehG);
                                            // The frame is built once and resent unchanged on
                                            // every query.
                                            string newstr1 = string.Format(Convert.ToInt32(sAddress).ToString("x2") + "03001f0001{0}{1}", crcsz[0], crcsz[1]);
                                            // Taken here for the completion test below. A name
                                            // with no dot throws outside the inner try and ends
                                            // the run in the outer catch.
                                            var strFileName = cn.filename.Substring(cn.filename.LastIndexOf("."));
                                            while (true)
                                            {
                                                // i1 counts queries since the last valid reply and
                                                // is reset to 0 whenever one arrives. Only 30
                                                // consecutive misses, about 45 s of pauses plus the
                                                // read waits, make the step give up.
                                                Thread.Sleep(1500);
                                                i1 += 1;
                                                //发送一次
                                                string strRec = "";
                                                int k = 0;
                                                try
                                                {
                                                    // If the port has been closed, the run fails with a
                                                    // communication error. Both language branches set
                                                    // the same texts.
                                                    if (serialPort1.IsOpen == true)
                                                    {
                                                        SerialPortSendChar(newstr1);
                                                    }
                                                    else
                                                    {
                                                        if (label163.Text == "操作状态：")
                                                        {
                                                            lab21 = "MCU烧录失败";
                                                            Threadingtips();
                                                            sResultProgressRate = "MCU烧录失败！通讯错误";
                                                            finishgThreadingFault();
                                                            bException = true;
                                                            lab10 = (schedule + 1).ToString() + "步骤没收到应答";
                                                            break;
                                                        }
                                                        else
                                                        {
                                                            lab21 = "MCU烧录失败";
                                                            Threadingtips();
                                                            sResultProgressRate = "MCU烧录失败！通讯错误";
                                                            finishgThreadingFault();
                                                            bException = true;
                                                            lab10 = (schedule + 1).ToString() + "步骤没收到应答";
                                                            break;
                                                        }
                                                    }
                                                    // Up to 30 reads, 50 ms apart. Unlike the other
                                                    // steps, each read replaces strRec instead of
                                                    // appending to it, so the reply must arrive in a
                                                    // single read that is longer than HT_TOPLEFT
                                                    // characters.
                                                    while (true)
                                                    {
                                                        Thread.Sleep(50);
                                                        strRec = sRecvDataText();
                                                        k += 1;
                                                        if (strRec != null && strRec.Length > HT_TOPLEFT)
                                                        {
                                                            break;
                                                        }
                                                        if (k == 30)
                                                        {
                                                            break;
                                                        }
                                                    }

                                                    if (strRec != null && strRec.Length > HT_TOPLEFT)
                                                    {
                                                        string dat = strRec.Substring(2, 2);
                                                        if (dat != "86" && dat != "83" && dat != "84" && dat != "97")
                                                        {
                                                            // The CRC here covers the text before HT_LEFT and is
                                                            // compared with the four characters that start at
                                                            // HT_LEFT.
                                                            string[] newsz = crcHL(crc.strToHexByte(strRec.Substring(0, HT_LEFT)));
                                                            string stringBack = strRec.Substring(HT_LEFT, 4);
                                                            if (stringBack.Trim().ToUpper() == (newsz[0] + newsz[1]).Trim().ToUpper())
                                                            {
                                                                // The two data bytes sit at characters 6–9, after
                                                                // the address, function and byte count. The low byte
                                                                // is taken as the progress percentage, and high ×
                                                                // 256 + low is kept as programFault.
                                                                sProgressRate = Convert.ToInt32(strRec.Substring(8, 2), 16).ToString();
                                                                i1 = 0;

                                                                int h1 = Convert.ToInt32(strRec.Substring(6, 2), 16);
                                                                int h2 = Convert.ToInt32(strRec.Substring(8, 2), 16);
                                                                programFault = (h1 * 256 + h2).ToString();

                                                                // Values above 100 count as a fault. A reply with
                                                                // data 01 90 gives progress 144 and fault code 1 ×
                                                                // 256 + 144 = 400, which is reported through
                                                                // finishgThreadingFault1.
                                                                if (Convert.ToInt32(sProgressRate) > 100)
                                                                {
                                                                    lab21 = "MCU烧录失败";
                                                                    Threadingtips();
                                                                    sResultProgressRate = "失败！故障码：" + programFault;
                                                                    finishgThreadingFault1();
                                                                    bException = true;
                                                                    lab10 =
                                                                    (schedule + 1).ToString() + "步骤没收到应答";
                                                                    break;
                                                                }
                                                                else
                                                                {
                                                                    // Runs for every valid reply up to 100, before the
                                                                    // completion test.
                                                                    finishgThreadingFault();
                                                                    // Completion is recognised only for .bin and .hex
                                                                    // names. At exactly 100 the run reports success;
                                                                    // below 100 the loop queries again after the next
                                                                    // pause.
                                                                    if (strFileName == (".bin") || strFileName == (".hex"))
                                                                    {
                                                                        if (Convert.ToInt32(sProgressRate) == 100)
                                                                        {
                                                                            lab21 = "MCU烧录成功";
                                                                            Threadingtips();
                                                                            sResultProgressRate = "MCU烧录成功！" + sProgressRate;
                                                                            finishgThreadingFault();
                                                                            lab10 =
                                                                            (schedule + 1).ToString() + "步骤成功";
                                                                            // Set on success as well, so that the check after
                                                                            // the switch ends the outer loop.
                                                                            bException = true;
                                                                            break;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // A rejection code ends the run and puts that code
                                                            // into the result text.
                                                            lab21 = "MCU烧录失败";
                                                            Threadingtips();
                                                            sResultProgressRate = "MCU烧录失败！回应错误码：" + dat;
                                                            finishgThreadingFault();
                                                            bException = true;
                                                            lab10 = (schedule + 1).ToString() + "步骤失败";
                                                            break;
                                                        }
                                                    }

                                                    // 30 queries without a valid reply since the last
                                                    // one end the run. programFault then holds the last
                                                    // decoded value, or is empty if no valid reply
                                                    // arrived.
                                                    if (i1 >= 30)
                                                    {
                                                        lab21 = "MCU烧录失败";
                                                        Threadingtips();
                                                        sResultProgressRate = "MCU烧录失败！超过20次查询回复错误" + programFault;
                                                        finishgThreadingFault();
                                                        bException = true;
                                                        lab10 = (schedule + 1).ToString() + "步骤没收到应答";
                                                        break;
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    // Any exception during a query ends this step at
                                                    // once, unlike the retried exceptions of the earlier
                                                    // steps. The two branches differ only in the
                                                    // language of the result text.
                                                    DuiHelperLog.WriteErrorLog(ex, LogType.LogType4Noting);
                                                    if (label163.Text == "操作状态：")
                                                    {
                                                        lab21 = "MCU烧录失败";
                                                        Threadingtips();
                                                        sResultProgressRate = "MCU烧录失败！查询过程错误" + programFault;
                                                        finishgThreadingFault();
                                                        bException = true;
                                                        lab10 = (schedule + 1).ToString() + "步骤没收到应答";
                                                        break;
                                                    }
                                                    else
                                                    {
                                                        lab21 = "MCU烧录失败";
                                                        Threadingtips();
                                                        sResultProgressRate = "MCU烧录失败！Error" + programFault;
                                                        finishgThreadingFault();
                                                        bException = true;
                                                        lab10 = (schedule + 1).ToString() + "步骤没收到应答";
                                                        break;
                                                    }
                                                }
                                            }
                                            break;
                                        }
                                }
                                // Checked after every step. A step that returns without advancing
                                // schedule or setting the flag runs again on the next pass.
                                if (bException == true)
                                {
                                    break;
                                }
                            }
                            // After the loop, a 1.5 s pause. The button caption is then reset to
                            // 更新 through HelperWin.UpdateUI before the port is closed.
                            Thread.Sleep(1500);

                            HelperWin.UpdateUI(this, () =>
                            {
                                button_NotSetBaud.Text = "更新";
                            });
                        }
                        // Closes the port after every run that got past the file check, whether it
                        // succeeded or failed.
                        serialPort1.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so Threading still runs afterwards.
                DuiHelperLog.WriteErrorLog(ex, LogType.LogType4Noting);
            }

            // Runs on every exit, including the early ones for a closed port or a missing file.
            Threading();
        }

        #endregion
    }
}
