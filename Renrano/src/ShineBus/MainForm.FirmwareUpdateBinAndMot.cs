/*
 * Runs two serial firmware-download sequences, each a step machine driven by the shared `schedule`
 * field, with an outer loop that runs the current step once per pass. `programWay3` uses framed
 * commands: a Modbus write to enter upgrade mode, a ping, a frame carrying `dSFLen`, a status
 * query, the file in 76-byte data frames, then a reset. `programWay4` uses single-byte commands
 * with hex-text replies, sends the file in 128-byte blocks and ends by checking the device's
 * checksum byte against `bSFSum`. Both reuse `sendBuff`, `bFileBuf`, `dSFLen` and `serialPort1`,
 * report status through `lab21` with `Threadingtips` and progress through `dLenCurr`/`dLenTotal`
 * with `ThreadingProgressRate`, and close the port once the outer loop ends.
 */
using System;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using Renrano.ForWinform;
using log4net;
using ShineBus.Common;
using ShineBus.Model;
using Renrano.Core.Interface;

namespace ShineBus
{
    public partial class MainForm : Form, IApplication
    {
        /// <summary>
        /// 程序方式3
        /// </summary>
        private void programWay3()
        {
            try
            {
                // The device address is used only by the Modbus write in step 0; the later steps
                // talk to the device without it.
                string stradd = CommonHelper.DeviceAdd;

                // `endflag` is the only way a step stops the outer loop early; it is set on
                // success of the final step as well as on every failure path.
                bool endflag = false;
                // Each pass runs the step that `schedule` currently names, and a step moves on by
                // changing `schedule`. Six steps plus one spare pass fit in seven passes. A step
                // that neither advances `schedule` nor sets `endflag` simply runs again on the
                // next pass. Because `schedule` is a field and is not set here, the sequence
                // starts from whatever value it holds on entry.
                for (int i = 0; i < 7; i++)
                {
                    switch (schedule)
                    {
                        //发送烧录命令  
                        case 0:
                            {
                                lab21 = "发送烧录命令";
                                Threadingtips();

                                // Up to seven attempts (j = 0..6). A good reply advances
                                // `schedule`; otherwise the seventh attempt resets `schedule` to 0
                                // and ends the sequence.
                                for (int j = 0; j <= 6; j++)
                                {
                                    modbusSend(stradd, 0x06, 0x1F, 0x01);
                                    Thread.Sleep(150);
                                    string ss = sRecvDataText();

                                    if (ss != null)
                                    {
                                        // `ss` is the reply as hex text, so characters 2–3 are the
                                        // second byte. In Modbus, 86, 83 and 84 are the exception
                                        // forms of function codes 06, 03 and 04. Any other
                                        // non-null reply of at least four characters is taken as
                                        // acceptance.
                                        if (ss.Substring(2, 2) != "86" && ss.Substring(2, 2) != "83" && ss.Substring(2, 2) != "84")
                                        {
                                            schedule++;
                                            break;
                                        }
                                    }

                                    // This check comes after the reply check, so a good reply on
                                    // the seventh attempt still advances instead of failing.
                                    if (j >= 6)
                                    {
                                        lab21 = "发送烧录命令失败";
                                        Threadingtips();
                                        schedule = 0;
                                        endflag = true;
                                        break;
                                    }
                                }
                                break;
                            }
                        //发送ping命令  
                        case 1:
                            {
                                lab21 = "发送ping命令";
                                Threadingtips();

                                for (int j = 0; j <= 6; j++)
                                {
                                    // A three-byte frame: length 3, then two bytes both set to
                                    // 0x20. In the longer frames below, the middle byte is where
                                    // the `CheckSum` result goes.
                                    sendBuff[0] = 0x03;
                                    sendBuff[1] = 0x20;
                                    sendBuff[2] = 0x20;

                                    // When the port is not open nothing is written, but the wait
                                    // and read still happen, so the attempt still counts toward
                                    // the seven.
                                    if (serialPort1.IsOpen && serialPort1 != null)
                                    {
                                        serialPort1.Write(sendBuff, 0, 3);
                                    }

                                    Thread.Sleep(150);
                                    string ss = sRecvDataText();

                                    // The reply must be exactly "00CC"; any extra characters fail
                                    // this attempt.
                                    if (ss == "00CC")
                                    {
                                        schedule++;
                                        break;
                                    }

                                    if (j >= 6)
                                    {
                                        lab21 = "发送ping命令失败";
                                        Threadingtips();
                                        schedule = 0;
                                        endflag = true;
                                        break;
                                    }
                                }
                                break;
                            }
                        //发送进入下载程序命令
                        case 2:
                            {
                                lab21 = "发送进入下载程序命令";
                                Threadingtips();

                                for (int j = 0; j <= 6; j++)
                                {
                                    // `bArrayTemp` receives `sendBuff[2..10]`, the command byte
                                    // plus the eight address and length bytes, as input for the
                                    // checksum.
                                    byte[] bArrayTemp = new byte[9];
                                    // Frame layout: total length 11 (0x0B), checksum, command
                                    // 0x21, four zero bytes, then `dSFLen` as a 32-bit big-endian
                                    // number. Byte 1 is filled in only after the other bytes are
                                    // set.
                                    sendBuff[0] = 0x0B;
                                    sendBuff[1] = 0x00;
                                    sendBuff[2] = 0x21;
                                    sendBuff[3] = 0x00;
                                    sendBuff[4] = 0x00;
                                    sendBuff[5] = 0x00;
                                    sendBuff[6] = 0x00;
                                    // For example, `dSFLen` = 70000: 70000 / 65536 = 1 gives bytes
                                    // 7–8 = 00 01, and 70000 % 65536 = 4464 = 17 × 256 + 112 gives
                                    // bytes 9–10 = 11 70 (hex). `dSFLen` is read here before step
                                    // 4 calls `sReadBinfile`, so it must already hold the length
                                    // when the sequence starts.
                                    sendBuff[7] = (byte)((byte)((dSFLen / 65536) / 256));
                                    sendBuff[8] = (byte)((byte)((dSFLen / 65536) % 256));
                                    sendBuff[9] = (byte)((dSFLen % 65536) / 256);
                                    sendBuff[10] = (byte)((byte)((dSFLen % 65536) % 256));
                                    for (int num = 0; num < 9; num++)
                                    {
                                        bArrayTemp[num] = sendBuff[2 + num];
                                    }
                                    // This must run after the copy above, because the checksum
                                    // covers the finished bytes 2–10 and only its low byte is
                                    // kept.
                                    sendBuff[1] = (byte)CheckSum(bArrayTemp, 9);

                                    if (serialPort1.IsOpen && serialPort1 != null)
                                    {
                                        serialPort1.Write(sendBuff, 0, 0x0B);
                                    }

                                    // This step waits 1500 ms per attempt, ten times the 150 ms
                                    // used by the other commands.
                                    Thread.Sleep(1500);
                                    string ss = sRecvDataText();

                                    if (ss == "00CC")
                                    {
                                        schedule++;
                                        break;
                                    }

                                    if (j >= 6)
                                    {
                                        lab21 = "发送进入下载程序命令失败";
                                        Threadingtips();
                                        schedule = 0;
                                        endflag = true;
                                        break;
                                    }
                                }
                                break;
                            }
                        //获取命令成功标识 
                        case 3:
                            {
                                lab21 = "获取命令成功标识";
                                Threadingtips();

                                for (int j = 0; j <= 6; j++)
                                {
                                    // This is the same three-byte status query that step 4 sends
                                    // after every data frame.
                                    sendBuff[0] = 0x03;
                                    sendBuff[1] = 0x23;
                                    sendBuff[2] = 0x23;

                                    if (serialPort1.IsOpen && serialPort1 != null)
                                    {
                                        serialPort1.Write(sendBuff, 0, 3);
                                    }

                                    Thread.Sleep(150);
                                    string ss = sRecvDataText();

                                    if (ss != null)
                                    {
                                        // Only the exact text "00CC034040" counts as success; a
                                        // plain "00CC" here fails the attempt.
                                        if (ss == "00CC034040")
                                        {
                                            schedule++;
                                            break;
                                        }
                                    }

                                    if (j >= 6)
                                    {
                                        lab21 = "获取命令成功标识失败";
                                        Threadingtips();
                                        schedule = 0;
                                        endflag = true;
                                        break;
                                    }
                                }
                                break;
                            }
                        //发送烧录数据
                        case 4:
                            {
                                lab21 = "发送烧录数据";
                                Threadingtips();

                                // Set only when the last full frame succeeds and a partial tail of
                                // the file is left to send.
                                bool lastPackageProgram = false;
                                int sendCount = 0;
                                // 77 bytes: the command byte 0x24 plus 76 file bytes. These are
                                // the bytes the checksum of a full data frame covers.
                                byte[] bArray = new byte[77];
                                // If the file cannot be read, the step neither advances nor sets
                                // `endflag`, so the outer loop runs step 4 again on its next pass.
                                if (sReadBinfile(cn.filename))
                                {
                                    bool sendSucessFlag = false;
                                    // The file is split into 76-byte frames plus a tail. For
                                    // example, `dSFLen` = 1000 gives 13 full frames (988 bytes)
                                    // and a remainder of 12.
                                    int programTimes = Convert.ToInt32(dSFLen / 76);
                                    int remainder = Convert.ToInt32(dSFLen % 76);
                                    int sendTime = 0;
                                    while (sendTime < programTimes)
                                    {
                                        sendSucessFlag = false;
                                        // The header is rewritten on every pass because the status
                                        // query below overwrites `sendBuff[0..2]`. Byte 1 is 0x4F
                                        // = 79, the frame length of 80 minus one.
                                        sendBuff[0] = 0xCC;
                                        sendBuff[1] = 0x4F;
                                        sendBuff[3] = 0x24;

                                        // File bytes for frame n start at n × 76 and go to
                                        // `sendBuff[4..79]`, after the CC, length, checksum and
                                        // command bytes.
                                        Array.Copy(bFileBuf, sendTime * 76, sendBuff, 4, 76);

                                        Array.Copy(sendBuff, 3, bArray, 0, 77);
                                        // The checksum covers `sendBuff[3..79]` and goes into byte
                                        // 2, between the length byte and the command.
                                        sendBuff[2] = (byte)CheckSum(bArray, 77);

                                        if (serialPort1.IsOpen && serialPort1 != null)
                                        {
                                            // 0x50 = 80 bytes: four header bytes plus 76 data
                                            // bytes.
                                            serialPort1.Write(sendBuff, 0, 0x50);
                                        }

                                        //发送。。。当返回的是00cc时，发送获取成功标识命令，返回00cc034040时停止重发
                                        while (true)
                                        {
                                            Thread.Sleep(120);
                                            string ss = sRecvDataText();

                                            if (ss == "00CC")
                                            {
                                                sendBuff[0] = 0x03;
                                                sendBuff[1] = 0x23;
                                                sendBuff[2] = 0x23;

                                                if (serialPort1.IsOpen && serialPort1 != null)
                                                {
                                                    serialPort1.Write(sendBuff, 0, 3);
                                                }
                                                Thread.Sleep(80);

                                                string stween = sRecvDataText();
                                                // If the status answer is anything else, the loop
                                                // reads again. Another "00CC" then repeats the
                                                // query, and any other reply ends the loop as a
                                                // failed attempt.
                                                if (stween == "00CC034040")
                                                {
                                                    sendSucessFlag = true;
                                                    break;
                                                }
                                            }
                                            else
                                            {
                                                // Any reply other than "00CC", including null, marks
                                                // this frame as not accepted.
                                                break;
                                            }
                                        }

                                        // `sendCount` counts consecutive failures of the current
                                        // frame only, and is cleared whenever a frame is
                                        // confirmed.
                                        if (sendSucessFlag)
                                        {
                                            sendCount = 0;
                                            sendTime++;

                                            // With a remainder, the while condition now ends the
                                            // loop and the tail frame is sent below. Without one,
                                            // step 4 jumps straight to the reset step.
                                            if (sendTime == programTimes && remainder != 0)
                                            {
                                                lastPackageProgram = true;
                                            }

                                            if (sendTime == programTimes && remainder == 0)
                                            {
                                                schedule = 5;
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            // `sendTime` is unchanged, so the next pass resends
                                            // the same frame. Five failures in a row end the
                                            // sequence without resetting `schedule`.
                                            sendCount++;
                                            if (sendCount == 5)
                                            {
                                                endflag = true;
                                                lab21 = "发送烧录数据失败";
                                                Threadingtips();
                                                // `schedule` is still 4 here, so this reports step
                                                // 5, i.e. "5步骤失败".
                                                lab10 = (schedule + 1).ToString() + "步骤失败";
                                                break;
                                            }
                                        }

                                        // Progress is counted in frames, not bytes. For the
                                        // 1000-byte example it runs from 1 to 13 out of 13.
                                        dLenCurr = sendTime;
                                        dLenTotal = programTimes;
                                        ThreadingProgressRate();
                                    }

                                    if (lastPackageProgram)
                                    {
                                        // `success` is the number of checksummed bytes: the
                                        // command byte plus the remainder.
                                        int success = remainder + 1;
                                        // The tail frame has the same layout as a full frame but
                                        // is sized to the remainder. For example, a remainder of
                                        // 12 gives a 16-byte frame.
                                        byte[] bArray2 = new byte[remainder + 4];
                                        byte[] bArray3 = new byte[success];

                                        bArray2[0] = 0xCC;
                                        // As with 0x4F, byte 1 is the frame length minus one:
                                        // remainder + 3, which is 15 for a remainder of 12.
                                        bArray2[1] = (byte)(remainder + 3);
                                        bArray2[3] = 0x24;
                                        Array.Copy(bFileBuf, programTimes * 76, bArray2, 4, remainder);
                                        Array.Copy(bArray2, 3, bArray3, 0, success);
                                        bArray2[2] = (byte)CheckSum(bArray3, (short)success);

                                        if (serialPort1.IsOpen && serialPort1 != null)
                                        {
                                            serialPort1.Write(bArray2, 0, bArray2.Length);
                                        }

                                        //再发 
                                        while (true)
                                        {
                                            // Unlike the full-frame loop, a reply other than
                                            // "00CC" here does not resend the tail. It only adds
                                            // to `sendCount`, which was cleared by the last
                                            // confirmed full frame, and reads again until five
                                            // strikes.
                                            Thread.Sleep(150);
                                            string ss = sRecvDataText();

                                            if (ss == "00CC")
                                            {
                                                sendBuff[0] = 0x03;
                                                sendBuff[1] = 0x23;
                                                sendBuff[2] = 0x23;

                                                if (serialPort1.IsOpen && serialPort1 != null)
                                                {
                                                    serialPort1.Write(sendBuff, 0, 3);
                                                }

                                                Thread.Sleep(150);
                                                string stween = sRecvDataText();

                                                if (stween == "00CC034040")
                                                {
                                                    sendCount = 0;
                                                    // This moves `schedule` from 4 to 5, so the next
                                                    // outer pass sends the reset.
                                                    schedule++;
                                                    break;
                                                }
                                            }
                                            else
                                            {
                                                sendCount++;
                                                if (sendCount == 5)
                                                {
                                                    endflag = true;
                                                    lab21 = "发送烧录数据失败";
                                                    Threadingtips();
                                                    lab10 = (schedule + 1).ToString() + "步骤失败";
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            }
                        //发送reset命令
                        case 5:
                            {
                                lab21 = "发送reset命令";
                                Threadingtips();

                                for (int j = 0; j <= 6; j++)
                                {
                                    // A four-byte frame in the data-frame layout: CC, length minus
                                    // one (3), then 0x25 in both the checksum and command
                                    // positions.
                                    sendBuff[0] = 0xCC;
                                    sendBuff[1] = 0x03;
                                    sendBuff[2] = 0x25;
                                    sendBuff[3] = 0x25;

                                    if (serialPort1.IsOpen && serialPort1 != null)
                                    {
                                        serialPort1.Write(sendBuff, 0, 4);
                                    }

                                    Thread.Sleep(150);
                                    string ss = sRecvDataText();

                                    // Any non-null reply is accepted as the reset answer, and its
                                    // content is not checked.
                                    if (ss != null)
                                    {
                                        lab21 = "烧录成功";
                                        Threadingtips();
                                        // Success also sets `endflag`; this is what ends the outer
                                        // loop after a complete download.
                                        endflag = true;
                                        break;
                                    }

                                    if (j >= 6)
                                    {
                                        lab21 = "发送reset命令失败";
                                        Threadingtips();
                                        schedule = 0;
                                        endflag = true;
                                        break;
                                    }
                                }
                                break;
                            }
                    }

                    // Checked after every step, so a failure or the final success stops the outer
                    // loop before another pass.
                    if (endflag)
                    {
                        break;
                    }
                }

                // The port is closed after every finished sequence, whether the download
                // succeeded, failed or ran out of passes.
                serialPort1.Close();
            }
            catch (Exception e)
            {
                // Exceptions from the port or the string handling are shown in a message box
                // instead of being passed to the caller.
                MessageBox.Show(e.ToString());
            }
        }

        //单片机程序
        private void programWay4()
        {
            // Unlike `programWay3`, this method has no try/catch, so exceptions from the port
            // writes reach the caller.
            string stradd = CommonHelper.DeviceAdd;
            bool endflag = false;

            // Same step-machine structure as `programWay3`: one step per pass for the current
            // `schedule`, stopped by `endflag`.
            for (int i = 0; i < 7; i++)
            {
                switch (schedule)
                {
                    //modbus 进入升级模式  
                    case 0:
                        {
                            lab21 = "发送烧录命令";
                            Threadingtips();
                            for (int j = 0; j <= 6; j++)
                            {
                                // Same upgrade-mode command as in programWay3, but if the device
                                // never answers, the sequence moves on to the next step instead of
                                // failing. A reply shorter than four characters counts as no
                                // answer.
                                modbusSend(stradd, 0x06, 0x1F, 0x01);
                                Thread.Sleep(150);
                                string ss = sRecvDataText();
                                if (ss != null && ss.Length >= 4)
                                {
                                    if (ss.Substring(2, 2) != "86" && ss.Substring(2, 2) != "83" && ss.Substring(2, 2) != "84")
                                    {
                                        schedule++;
                                        break;
                                    }
                                }

                                if (j >= 6)
                                {
                                    schedule++;
                                    break;
                                }
                            }
                            break;
                        }
                    //发送状态检测命令  
                    case 1:
                        {
                            lab21 = "发送状态检测命令";
                            Threadingtips();
                            for (int j = 0; j <= 6; j++)
                            {
                                // A single command byte with no framing. The reply comes back as
                                // hex text.
                                sendBuff[0] = 0x41;
                                if (serialPort1.IsOpen && serialPort1 != null)
                                {
                                    serialPort1.Write(sendBuff, 0, 1);
                                }

                                // The 1500 ms wait gives the device time to answer after the
                                // upgrade-mode command of step 0.
                                Thread.Sleep(1500);
                                string ss = sRecvDataText();

                                // The reply is compared against both letter cases of the same hex
                                // text.
                                if (ss == "4F" || ss == "4f")
                                {
                                    schedule++;
                                    break;
                                }
                                if (j >= 6)
                                {
                                    lab21 = "发送状态检测命令失败";
                                    Threadingtips();
                                    schedule = 0;
                                    endflag = true;
                                    break;
                                }
                            }
                            break;
                        }
                    //发送擦除命令   
                    case 2:
                        {
                            lab21 = "发送擦除指令";
                            Threadingtips();
                            for (int j = 0; j <= 6; j++)
                            {
                                // The erase step uses a different single command byte but expects
                                // the same reply as the status check.
                                sendBuff[0] = 0x57;
                                if (serialPort1.IsOpen && serialPort1 != null)
                                {
                                    serialPort1.Write(sendBuff, 0, 1);
                                }

                                Thread.Sleep(150);
                                string ss = sRecvDataText();

                                if (ss == "4F" || ss == "4f")
                                {
                                    schedule++;
                                    break;
                                }

                                if (j >= 6)
                                {
                                    lab21 = "发送擦除指令失败";
                                    Threadingtips();
                                    schedule = 0;
                                    endflag = true;
                                    break;
                                }
                            }
                            break;
                        }
                    //发送起始地址以及数据长度 
                    case 3:
                        {
                            lab21 = "发送起始地址及数据长度";
                            Threadingtips();
                            for (int j = 0; j <= 6; j++)
                            {
                                // Eight bytes: four zero bytes as the start address, then `dSFLen`
                                // as a 32-bit big-endian number.
                                sendBuff[0] = 0x00;
                                sendBuff[1] = 0x00;
                                sendBuff[2] = 0x00;
                                sendBuff[3] = 0x00;
                                // For example, `dSFLen` = 0x8200 gives bytes 4–7 = 00 00 82 00.
                                sendBuff[4] = (byte)(dSFLen / 65536 / 256);
                                sendBuff[5] = (byte)(dSFLen / 65536 % 256);
                                sendBuff[6] = (byte)(dSFLen % 65536 / 256);
                                sendBuff[7] = (byte)(dSFLen % 65536 % 256);
                                if (serialPort1.IsOpen && serialPort1 != null)
                                {
                                    serialPort1.Write(sendBuff, 0, 8);
                                }

                                Thread.Sleep(500);
                                string ss = sRecvDataText();

                                // Either "11" or "07" moves on to the data step. Any other reply,
                                // including null, counts as a failed attempt.
                                if (ss == "11" || ss == "07" || ss == "11" || ss == "07")
                                {
                                    schedule++;
                                    break;
                                }

                                if (j >= 6)
                                {
                                    lab21 = "发送起始地址及数据长度失败";
                                    Threadingtips();
                                    schedule = 0;
                                    endflag = true;
                                    break;
                                }
                            }
                            break;
                        }
                    //发送数据  
                    case 4:
                        {
                            lab21 = "发送数据";
                            Threadingtips();
                            // The block address restarts at 0 each time step 4 runs. This method
                            // never loads the file, so `bFileBuf`, `dSFLen` and `bSFSum` must
                            // already hold it.
                            dwAddrsoft = 0x00;
                            // `hj` is changed only on success, where the loop is left by break
                            // anyway.
                            int hj = 0;
                            while (hj < 5)
                            {
                                // Blocks are sent until `dwAddrsoft` lands exactly on `dSFLen`;
                                // then the else branch runs the final checksum exchange.
                                if (dwAddrsoft != dSFLen)
                                {
                                    // Each block is announced by the single byte 0x11, then
                                    // follows after a 10 ms pause.
                                    sendBuff[0] = 0x11;
                                    if (serialPort1.IsOpen && serialPort1 != null)
                                    {
                                        serialPort1.Write(sendBuff, 0, 1);
                                    }

                                    Thread.Sleep(10);
                                    // This copies 128 bytes from `bFileBuf`, starting at
                                    // `dwAddrsoft` and moving it forward by 128, so it now points
                                    // at the next block.
                                    for (int j = 0; j < 128; j++, dwAddrsoft++)
                                    {
                                        sendBuff[j] = bFileBuf[dwAddrsoft];
                                    }
                                    // After the block ending at 0x400 (1024), sending resumes at
                                    // 0x8000, and the file bytes in between are not sent. For
                                    // example, `dSFLen` = 0x8200 takes 8 blocks up to 0x400 and 4
                                    // more from 0x8000, ending at 0x8200.
                                    if (dwAddrsoft == 0x400)
                                    {
                                        dwAddrsoft = 0x8000;
                                    }

                                    if (serialPort1.IsOpen && serialPort1 != null)
                                    {
                                        serialPort1.Write(sendBuff, 0, 128);
                                    }

                                    string ss = "";
                                    int lk = 0;
                                    string slop = "";

                                    // Reply pieces are gathered into `slop` until their trimmed
                                    // text is two characters long, or until 50 polls 20 ms apart
                                    // (at least about one second) have passed.
                                    while (true)
                                    {
                                        ss = sRecvDataText();
                                        Thread.Sleep(20);
                                        lk++;

                                        if (ss != null)
                                        {
                                            slop += ss;
                                            if (slop.Trim().Length == 2)
                                            {
                                                break;
                                            }
                                        }
                                        if (lk == 50)
                                        {
                                            lk = 0;
                                            break;
                                        }
                                    }
                                    // Each block must be answered with exactly "11". Anything
                                    // else, including a timeout that leaves `slop` empty, ends the
                                    // download and reports the reply received.
                                    if (slop != "11")
                                    {
                                        lab21 = "烧录失败";
                                        Threadingtips();
                                        sResultProgressRate = "烧录失败！" + slop + "错误应答";
                                        finishgThreadingFault();

                                        endflag = true;
                                        break;
                                    }

                                    // Progress here is in bytes of address, so after the jump from
                                    // 0x400 to 0x8000 it moves ahead by the size of the region
                                    // that was skipped.
                                    dLenCurr = dwAddrsoft;
                                    dLenTotal = dSFLen;

                                    ThreadingProgressRate();
                                }
                                else
                                {
                                    // Once all blocks are sent, a lone 0x11 without data asks for
                                    // the device's checksum reply, which is gathered the same way
                                    // as the block answers.
                                    sendBuff[0] = 0x11;
                                    if (serialPort1.IsOpen && serialPort1 != null)
                                    {
                                        serialPort1.Write(sendBuff, 0, 1);
                                    }
                                    string ss = "";
                                    int lk = 0;
                                    string slop = "";

                                    while (true)
                                    {
                                        ss = sRecvDataText();
                                        Thread.Sleep(20);
                                        lk++;
                                        if (ss != null)
                                        {
                                            slop += ss;
                                            if (slop.Trim().Length == 2)
                                            {
                                                break;
                                            }
                                        }
                                        if (lk == 50)
                                        {
                                            lk = 0;
                                            break;
                                        }
                                    }

                                    if (slop != null)
                                    {
                                        if (slop.Length == 2)
                                        {
                                            // The two hex characters are read as one byte value.
                                            int scvb = Convert.ToInt32(slop.Substring(0, 2), 16);
                                            // The reply must make `bSFSum` + reply = 0xFF. For
                                            // example, `bSFSum` = 0x3A needs the reply "C5", since
                                            // 0x3A + 0xC5 = 0xFF.
                                            if (bSFSum + scvb == 0xFF)
                                            {
                                                lab21 = "烧录成功";
                                                Threadingtips();
                                                sResultProgressRate = "烧录成功！校验成功！";

                                                // Success leaves the while loop through break, and
                                                // `endflag` then stops the outer loop.
                                                hj = 6;

                                                endflag = true;
                                                break;
                                            }
                                        }
                                    }


                                    // This is reached only when the checksum reply was missing or
                                    // did not match, because a match leaves the loop above.
                                    if (lab21 != "烧录成功")
                                    {
                                        lab21 = "烧录失败";
                                        Threadingtips();
                                        sResultProgressRate = "烧录失败败！" + bSFSum.ToString() + "接收错误" + slop;
                                        finishgThreadingFault();

                                        endflag = true;
                                        break;
                                    }
                                }
                            }
                            break;
                        }
                }
                if (endflag)
                {
                    break;
                }
            }

            // Closed after the outer loop whether the download finished, failed or ran out of
            // passes.
            serialPort1.Close();
        }
    }
}
