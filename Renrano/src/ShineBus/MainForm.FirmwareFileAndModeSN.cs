/*
 * Drives firmware burning and the setting of mode and serial-number values over the serial port.
 * The update button validates the chosen file, opens the port and starts one of three burn
 * routines on a background thread. A second click restores the caption, aborts that thread and
 * closes the port. sUpSFile picks a parser by file extension (.mot, .hex or .bin). Each parser
 * fills the shared bFileBuf and sets dSFLen, dwAddrsoft and wFrameNum, then GetFileSum reduces the
 * buffer to one checksum byte. The parsers are character-by-character state machines that share
 * fields such as bSFV, bSFS and the nibble-order flags, so they must not run concurrently.
 * Progress text methods marshal themselves onto the UI thread.
 */
using Renrano.Component;
using Renrano.Core;
using Renrano.Core.Interface;
using Renrano.DuiHelpers;
using Renrano.Shinebus.UI.EEPROMAnalysis;
using Newtonsoft.Json.Linq;
using ShineBus.Common;
using ShineBus;
using ShineBus.Model;
using System;
using System.IO;
using System.IO.Ports;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Xml.Serialization;
using ShineBus.UI;

namespace ShineBus
{
    public partial class MainForm : System.Windows.Forms.Form ,IApplication
    {
        //完成基本次序进程执行后的错误信息显示
        public void finishgThreadingFault()
        {
            // Worker threads call this. Off the UI thread it re-enters itself through Invoke,
            // which blocks the caller until the labels are updated on the thread that owns them.
            if (label157.InvokeRequired)
            {
                setText stt = new setText(finishgThreadingFault);
                this.Invoke(stt);
            }
            else
            {
                // The plain percentage is the default text. The branches below overwrite it
                // whenever sResultProgressRate holds a result string.
                label157.Text = sProgressRate + "%";
                if (ShineBus.UI.UC_RecordCommunicationLog.IsRecordFile)
                    ShineBus.UI.UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke("进度查询:" + label157.Text,false);
                // A null or empty result string leaves only the percentage on screen. A non-empty
                // one must be at least seven characters long, because Substring(5, 2) throws
                // otherwise and the exception reaches the caller through Invoke.
                if (sResultProgressRate != null && sResultProgressRate != "")
                {
                    // 如果进度栏显示Failure则显示中文还是英文显示
                    if (sResultProgressRate.Substring(5, 2) == "失败")
                    {
                        // label162 showing the Chinese step caption marks the Chinese UI, where
                        // the result string is shown verbatim. In any other language the failure
                        // is rebuilt in English from programFault.
                        if (label162.Text != "操作步骤：")
                        {
                            label157.Text = "Failure! " + programFault;
                            if (ShineBus.UI.UC_RecordCommunicationLog.IsRecordFile) ShineBus.UI.UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke("进度查询:Failure! " + programFault, false);
                        }
                        else
                        {
                            label157.Text = sResultProgressRate;
                            if (ShineBus.UI.UC_RecordCommunicationLog.IsRecordFile) ShineBus.UI.UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke("进度查询:" + sResultProgressRate, false);
                        }
                    }
                    // 如果进度栏显示Success则显示中文还是英文显示
                    else if (sResultProgressRate.Substring(5, 2) == "成功")
                    {
                        // On success the English UI shows "ok" plus sProgressRate, while the log
                        // entry still carries the raw result string.
                        if (label162.Text != "操作步骤：")
                        {
                            label157.Text = "ok " + sProgressRate + "%";
                            if (ShineBus.UI.UC_RecordCommunicationLog.IsRecordFile) ShineBus.UI.UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke("进度查询:" + sResultProgressRate + "%", false);
                        }
                        else
                        {
                            label157.Text = sResultProgressRate + "%";
                            if (ShineBus.UI.UC_RecordCommunicationLog.IsRecordFile) ShineBus.UI.UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke("进度查询:" + sResultProgressRate + "%", false);
                        }
                    }
                    else
                    {
                        // A result that is neither failure nor success is logged and shown
                        // unchanged.
                        if (ShineBus.UI.UC_RecordCommunicationLog.IsRecordFile) ShineBus.UI.UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke("进度查询:" + sResultProgressRate, false);
                        label157.Text = sResultProgressRate;
                    }
                }
            }
        }

        //完成基本次序进程执行后的错误信息显示1
        public void finishgThreadingFault1()
        {
            // Uses the same UI-thread marshaling as finishgThreadingFault.
            if (label157.InvokeRequired)
            {
                setText stt = new setText(finishgThreadingFault1);
                this.Invoke(stt);
            }
            else
            {
                // Here the failure text is tested at index 0 rather than index 5, and only failure
                // results touch the label. No null check comes first, so sResultProgressRate must
                // be set and at least two characters long.
                if (sResultProgressRate.Substring(0, 2) == "失败")
                {
                    if (label162.Text != "操作步骤：")
                    {
                        // In the English UI, sProgressRate is shown here as a fault code, not as a
                        // percentage.
                        label157.Text = "Failure! Fault code:" + sProgressRate;
                    }
                    else
                    {
                        label157.Text = sResultProgressRate;
                    }
                }
            }
        }
        //读HEX文件


        private bool readhexfile(string fdname)
        {

            bool dud = false;
            // Reads the whole file with a single Read call into a buffer sized to the file length.
            FileStream fsn = new FileStream(fdname, FileMode.Open, FileAccess.Read, FileShare.Read);
            long vu = fsn.Length;

            bfile = new byte[vu];
            fsn.Read(bfile, 0, bfile.Length);

            if (bfile != null)
            {
                // The array is never null after allocation, so the result is true whenever the
                // open and the read do not throw, even for an empty file, which gives a
                // zero-length array.
                dud = true;
            }

            return dud;
        }



        // 选择烧录文件点击事件
        private void SelectFileName_Click(object sender, EventArgs e)
        {
            cn.ChooseFileToSend(checkBox103.Checked);

            // Copies the chosen path into textBox4, which the update button later checks for
            // emptiness and for existence on disk.
            textBox4.Text = cn.filename;

        }



        //点击开始烧录，开始更新固件程序进程

        private async void button_NOsetBaud_Click(object sender, EventArgs e)
        {
            try
            {
                // Nothing below runs unless defineUpdate leaves IsDefine true.
                defineUpdate();//定义程序升级
                if (IsDefine)
                {
                    // Baud rate and port name are copied as strings from the combo boxes into
                    // fields before any worker starts.
                    bot = comboBox2.Text;   //波特率
                    ShineBus.Model.CommonHelper.SendDiff = false;
                    com = cbPortName.Text.ToString();
                    //更新状态下点击按钮
                    if (button_NotSetBaud.Text == "更新" || button_NotSetBaud.Text == "Update")
                    {
                        //更改文件路径
                        if (ShineBus.UI.UC_RecordCommunicationLog.IsRecordFile)
                        {
                            ShineBus.UI.UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke("", false);
                        }
                        // Clears results from the previous run so stale progress is not shown
                        // while the new one starts.
                        lab10 = "";
                        lab21 = "";
                        label159.Text = "";
                        label161.Text = "";
                        label158.Text = "";
                        label157.Text = "";
                        // Each message's language follows the button caption: the Chinese caption
                        // gives a Chinese message, and any other caption gives English.
                        if (textBox4.Text == "")
                        {
                            if (button_NotSetBaud.Text == "更新")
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
                            if (File.Exists(textBox4.Text))
                            {

                                // The port is reset and opened before the worker thread starts.
                                ResetToDefaultSettings();//初始化通信串口设置
                                OpenSelectedPort();
                                ThreadStart ts;
                                // checkBox103 is the same flag passed to the file chooser. When it
                                // is checked, programPem runs. Otherwise the device type
                                // "Inverter" selects program_18, and every other device type
                                // selects program_removeSetBaud.
                                if (checkBox103.Checked)
                                {
                                    ts = new ThreadStart(programPem);
                                 }
                                else
                                   {
                                    if (ShineBus.Model.CommonHelper.DeviceNow != "Inverter")
                                    {
                                        ts = new ThreadStart(program_removeSetBaud);
                                    }
                                    else
                                    {
                                        ts = new ThreadStart(program_18);
                                    }

                                }
                                workThread = new Thread(ts);//程序开始升级
                                // As a background thread, the worker does not keep the process
                                // alive when the form closes.
                                workThread.IsBackground = true;
                                workThread.Start();
                                ///更新状态切换为暂停状态  
                                if (button_NotSetBaud.Text == "更新")
                                {
                                    // The caption now marks the button's stop role, so the next
                                    // click takes the else branch below.
                                    button_NotSetBaud.Text = "暂停";
                                }
                                else if (button_NotSetBaud.Text == "Update")
                                {
                                    button_NotSetBaud.Text = "Cancel";
                                }
                            }
                            else
                            {
                                if (button_NotSetBaud.Text == "更新")
                                {
                                    MessageBox.Show("无此文件");
                                }
                                else
                                {
                                    MessageBox.Show("No such file");
                                }
                                // This return skips the delay and the completion callback at the
                                // end of the method.
                                return;
                            }
                        }
                    }
                    else  ///暂停状态下升级结束
                    {
                        // Any caption other than the two update captions lands here. The order is:
                        // restore the caption, restore the UI through Threading, abort the worker,
                        // then close the port.
                        if (button_NotSetBaud.Text == "暂停")
                        {
                            button_NotSetBaud.Text = "更新";
                        }
                        else if (button_NotSetBaud.Text == "Cancel")
                        {
                            button_NotSetBaud.Text = "Update";
                        }
                        Threading();//界面状态恢复
                        workThread.Abort(); //结束线程
                        serialPort1.Close();
                    }

                    // The worker is not awaited, so this notification also fires about 100 ms
                    // after a run starts, not only after a stop.
                    await Task.Delay(100);
                    if (Renrano.Shinebus.UI.EEPROMAnalysis.UC_EepromAnalysis.getItemResult != null) {
                        Renrano.Shinebus.UI.EEPROMAnalysis.UC_EepromAnalysis.getItemResult("烧录结束!");
                    }

                }
            }
            catch (Exception ex)
            {
                // Exceptions are only written to the assembly log; the user sees no message.
                Renrano.DuiHelpers.DuiHelperLog.WriteErrorLog(ex, Renrano.DuiHelpers.LogType.AssemblyLog);
            }

        }

        /// <summary>
        /// 应用程序烧录操作过程记录字符串
        /// </summary>
        /// <param name="filepath">.mot文件路径</param>
        public void newupdateini(string filepath)
        {
            //更改文件路径
            sFWFilePath = filepath;
            // Clears the frame counters, progress, address and flash-wait state so a new transfer
            // starts at frame 0 and 0 percent. updateing and bConntState are set to 1.
            wFrameCnt = 0;
            wFrameNum = 0;
            updateing = 1;
            percent = 0;
            dwAddrsoft = 0;
            bConntState = 1;
            bFlashWait = 0;

        }
        /// <summary>
        /// 上传文件信息
        /// </summary>
        public void sUpSFile()
        {
            // The name and the format flag are cleared first, so a missing file leaves bFlashLogic
            // at 0 and dSFLen at 0.
            bFlashLogic = 0;
            sFWFileName = "";

            if (!File.Exists(sFWFilePath))
            {
                dSFLen = 0;

                return;
            }

            dSFLen = 0;
            dwAddrsoft = 0;
            bFlashLogic = 0;

            // The extension is the last three characters, compared case-sensitively, so ".MOT" or
            // ".Hex" match no branch, and bFlashLogic stays 0.
            kiu = sFWFilePath.Substring(sFWFilePath.Length - 3, 3);
            if (kiu == "mot")
            {
                if (sReadMOTfile(sFWFilePath))
                {
                    bFlashLogic = 1;  //  标志位
                    // For .mot, dwAddrsoft ends at the offset after the last data byte and is
                    // rounded up to 128-byte frames. For example, 300 bytes gives (300+127)/128 =
                    // 3 frames, so dSFLen becomes 384.
                    wFrameNum = (dwAddrsoft + 127) / 128;   //帧数
                }
                dwAddrstart = 0;
                // If parsing fails, wFrameNum is not updated here, so dSFLen comes from whatever
                // value wFrameNum already held.
                dSFLen = wFrameNum * 128;
            }
            else if (kiu == "hex")
            {
                // Prefilling up to cSFLMax with 0xFF makes any gap between HEX records read as
                // 0xFF, because the parser writes only the offsets that records cover.
                for (int q = 0; q < cSFLMax; q++)
                {
                    bFileBuf[q] = 0xFF;

                }
                if (sReadHEXfile(sFWFilePath))
                {
                    bFlashLogic = 2;
                    // dSFLen is one past the highest offset written and is padded to whole
                    // 128-byte frames, the same way as for .mot.
                    wFrameNum = (dSFLen + 127) / 128;
                }
                dSFLen = wFrameNum * 128;
            }
            else if (kiu == "bin")
            {
                if (sReadBinfile(sFWFilePath))
                {
                    bFlashLogic = 3;
                    // .bin uses 76-byte frames and leaves dSFLen unpadded. For example, 3000 bytes
                    // gives (3000+75)/76 = 40 frames.
                    wFrameNum = (dSFLen + 75) / 76;
                }
                dwAddrstart = 0;
                dwAddrsoft = dSFLen;
            }

            // This overwrites any text that sGetFileVF appended to sFWPrjtName from S0 records
            // during .mot parsing.
            sFWPrjtName = sFWFileName;
            wFrameCnt = 0;


            // The checksum covers the padded length, so 0xFF padding bytes are counted too.
            GetFileSum();

        }
        /// <summary>
        /// 上传文件总和
        /// </summary>
        private void GetFileSum()
        {
            // Adds bytes 0 to dSFLen-1 with byte wraparound, skipping offsets 1024 through 32767,
            // then stores 0xFF minus the sum. For example, bytes 0x10 and 0x20 below offset 1024
            // sum to 0x30, giving 0xCF. A file shorter than 1024 bytes is summed completely.
            uint wl;
            bSFSum = 0;
            for (wl = 0; wl < dSFLen; wl++)
            {
                if ((wl >= 1024) && (wl < (1024 * 32)))
                    continue;
                bSFSum += bFileBuf[wl];
            }
            bSFSum = (byte)(0xFF - bSFSum);

        }





        /// <summary>
        /// Parses a Motorola S-record file one character at a time. byteLen is the character
        /// position within the current record, and sFTionLen counts the characters left in it.
        /// Position 0 must be 'S' and position 1 a type digit. Positions 2 and 3 hold the byte
        /// count, which becomes count*2+2 remaining characters. That covers address, data and
        /// checksum plus a two-character line ending, so records are expected to end in exactly two
        /// characters. When the count reaches zero, the next record begins.
        /// </summary>
        private bool sReadMOTfile(string sPath)
        {
            FileStream file = new FileStream(sPath, FileMode.Open,
                FileAccess.Read, FileShare.Read);
            sFWFileName = file.Name;

            long fileLen = file.Length;

            int i, rLen;
            byte sFType, byteLen, sFTionLen;
            bool ok = false;

            byte[] dataBuf = new byte[fileLen];
            dataBuf[0] = 0xff;

            i = 0;
            byteLen = 0;
            sFTionLen = 0;
            sFType = 0;
            // bSFV and bSFS are the running checksum accumulators used by sSFSumChkFail.
            // dwAddrsoft becomes both the write offset and, at the end, the length that sUpSFile
            // uses.
            bSFV = 0;
            bSFS = 0;
            dwAddrsoft = 0;
            while (fileLen > 0)
            {
                // fileLen is zeroed immediately after this read, so the outer loop makes a single
                // pass over what this Read returned.
                rLen = file.Read(dataBuf, 0, dataBuf.Length);
                fileLen -= fileLen;//按文件大小初始化文件所占字节大小
                i = 0;
                while (i < rLen)
                {
                    // Every character passes through the checksum tracker before it is parsed, and
                    // a mismatch stops the parse with false.
                    if (sSFSumChkFail(byteLen, sFTionLen, dataBuf[i]) > 0)
                    {
                        file.Close();
                        return ok;
                    }

                    switch (byteLen)
                    {
                        case 0:
                            // 0x53 is ASCII 'S'.
                            if (dataBuf[i] != 0x53)
                            {
                                file.Close();
                                return ok;
                            }
                            byteLen++;
                            break;
                        case 1:
                            // The type must be an ASCII digit from '0' to '9'.
                            if (dataBuf[i] < 0x30 || dataBuf[i] > 0x39)
                            {
                                file.Close();
                                return ok;
                            }
                            sFType = dataBuf[i];
                            byteLen++;
                            break;
                        case 2:
                            sFTionLen = (byte)(sSFile2Char(dataBuf[i]) * 16);
                            byteLen++;
                            break;
                        case 3:
                            sFTionLen += sSFile2Char(dataBuf[i]);
                            // Byte arithmetic applies here. For example, count "13" gives 0x13 =
                            // 19, so 19*2+2 = 40 characters follow. A count above 126 wraps past
                            // 255.
                            sFTionLen = (byte)(sFTionLen * 2 + 2);
                            // The address digits are cleared for each record so a record does not
                            // inherit digits from the previous one.
                            sClearAdr();
                            byteLen++;
                            break;
                        default:
                            // FileTietle is 1 only for S0, which makes sGetFileVF route S0 data
                            // into the name string instead of bFileBuf.
                            FileTietle = 0;
                            switch (sFType)
                            {
                                case 0x30:
                                    FileTietle = 1;
                                    // S0 and S1 carry a 4-digit address at positions 4 to 7, S2 a
                                    // 6-digit address ending at 9, and S3 an 8-digit address
                                    // ending at 11.
                                    sGetFileVF(4, 7, byteLen, sFTionLen, sSFile2Char(dataBuf[i]));
                                    break;
                                case 0x31:
                                    sGetFileVF(4, 7, byteLen, sFTionLen, sSFile2Char(dataBuf[i]));
                                    break;
                                case 0x32:
                                    sGetFileVF(4, 9, byteLen, sFTionLen, sSFile2Char(dataBuf[i]));
                                    break;
                                case 0x33:
                                    sGetFileVF(4, 11, byteLen, sFTionLen, sSFile2Char(dataBuf[i]));
                                    break;
                                case 0x39:
                                    // S9's address is ignored. Reaching position 9 ends the whole
                                    // parse with success.
                                    if (byteLen >= 4 && byteLen <= 7) { }
                                    else if (byteLen == 9)
                                    {
                                        file.Close();
                                        return true;
                                    }
                                    break;
                                default:
                                    break;
                            }
                            byteLen++;
                            if (sFTionLen > 0) sFTionLen--;
                            // When the record's character count runs out, byteLen returns to 0 so
                            // the next character must be 'S'.
                            if (sFTionLen == 0)
                            {
                                byteLen = 0;
                            }
                            break;
                    }
                    i++;
                }
            }
            file.Close();
            // A file without an S9 record that passes every check also returns true.
            return true;
        }
        /// <summary>
        /// HEX校验和结果
        /// </summary>
        /// <param name="ASX"></param>
        /// <param name="ALen"></param>
        /// <param name="bFVOld"></param>
        /// <returns></returns>
        private byte sSFSumChkFail(byte ASX, byte ALen, byte bFVOld)
        {
            // ASX is the character position and ALen the count of characters left in the record.
            // Positions 0 and 1 reset the sum. Positions 2 to 4, and every later character while
            // more than 4 remain, add a byte: even positions add the high nibble, odd positions
            // the low nibble. With 4 left, the checksum's high nibble is read; with 3 left, its
            // low nibble, and the one's-complement check runs. For example, "S1030000FC" passes,
            // since 0x03+0x00+0x00+0xFC = 0xFF. The last two characters are not checked.
            byte rst;
            rst = 0x01;

            if (ASX < 2)
            {
                bSFV = 0;
                rst = 0;
            }
            else if (ALen > 4 || ASX <= 4)
            {
                if (ASX % 2 == 0) bSFV += (byte)(sSFile2Char(bFVOld) * 16);
                else bSFV += sSFile2Char(bFVOld);
                rst = 0;
            }
            else if (ALen == 4)
            {
                bSFS = (byte)(sSFile2Char(bFVOld) * 16);
                rst = 0;
            }
            else if (ALen == 3)
            {
                bSFS += sSFile2Char(bFVOld);
                if ((byte)(bSFV + bSFS) == 0xff) rst = 0;
                else rst = 1;
            }
            else rst = 0;
            return rst;
        }
        /// <summary>
        /// 写调试字符型  2018/12/7
        /// </summary>
        /// <param name="bfi"></param>
        /// <returns></returns>
        private byte sSFile2Char(byte bfi)
        {
            // Converts one ASCII hex digit to its value. For example, 'B' (0x42) gives 0x42-0x37 =
            // 11. Only '0' to '9' and uppercase 'A' to 'F' are recognised; lowercase letters and
            // any other character give 0 without an error.
            byte bRst = 0;
            if (bfi >= 0x30 && bfi <= 0x39) bRst = (byte)(bfi - 0x30);
            else if (bfi >= 0x41 && bfi <= 0x46) bRst = (byte)(bfi - 0x37);
            else bRst = 0;
            return bRst;
        }
        /// <summary>
        /// 重新设置
        /// </summary>
        private void sClearAdr()
        {
            byte i;
            for (i = 0; i < 6; i++) bAdr[i] = 0;
        }
        /// <summary>
        /// 计算地址
        /// </summary>
        /// <returns></returns>
        private uint sCalAdr()
        {
            // bAdr[0] is the least significant nibble, and each following entry is weighted 16
            // times more. For example, {4,3,2,1,0,0} gives 0x1234.
            uint i = 0x01;
            uint adr = 0;
            uint j = 0;
            adr = 0;
            for (j = 0; j < 6; j++)
            {
                adr += i * bAdr[j];
                i *= 0x10;
            }
            return adr;
        }
        /// <summary>
        /// 计算文件地址
        /// </summary>
        /// <param name="Adr0"></param>
        /// <param name="Adrn"></param>
        /// <param name="ASX"></param>
        /// <param name="ALen"></param>
        /// <param name="bFVOld"></param>
        /// <returns></returns>
        private byte sGetFileVF(byte Adr0, byte Adrn, byte ASX, byte ALen, byte bFVOld)
        {

            // Address digits are stored in reverse order, so the last one lands in bAdr[0]. For
            // example, S1 address "1234" puts '1' in bAdr[3] and '4' in bAdr[0]. After the final
            // address digit, dwAddrsoft becomes that address and is used directly as the bFileBuf
            // offset.
            if (ASX >= Adr0 && ASX <= Adrn)
            {
                bAdr[Adrn - ASX] = bFVOld;
                if (ASX == Adrn) dwAddrsoft = sCalAdr();
            }
            else if (ALen > 4)
            {
                if (ASX % 2 == 0)
                {
                    if (FileTietle == 1) bFTO = (byte)(bFVOld * 16);
                    else bFileBuf[dwAddrsoft] = (byte)(bFVOld * 16);
                }
                else
                {
                    if (FileTietle == 1)
                    {
                        bFTO += bFVOld;
                        // Appending a byte to a string appends its decimal text, so an S0 byte
                        // 0x41 adds "65".
                        sFWPrjtName += bFTO;
                    }
                    else bFileBuf[dwAddrsoft] += bFVOld;
                    dwAddrsoft++;
                }

            }
            // The result is always 1 and is not used by the calls in this file.
            return 1;
        }

        private bool Hex2Dex(byte data)
        {
            // Works in pairs of calls. The first stores the high nibble times 16 in bSFV and
            // returns false; the second adds the low nibble and returns true, meaning bSFV is
            // complete. For example, '3' then 'A' gives 0x30, then 0x3A.
            if (hexBitFirst)
            {
                bSFV = sSFile2Char(data);
                bSFV *= 0x10;
                hexBitFirst = false;
            }
            else
            {
                bSFV += sSFile2Char(data);
                hexBitFirst = true;
            }
            return hexBitFirst;
        }

        private bool Hex2Word(byte data)
        {
            // Builds a big-endian 16-bit value from four hex characters and returns true only
            // after the fourth. For example, "1F40" gives 0x1F*0x100 + 0x40 = 0x1F40.
            if (wordBitFirst)
            {
                if (Hex2Dex(data))
                {
                    wHexWord = bSFV;
                    wHexWord *= 0x100;
                    wordBitFirst = false;
                    return false;
                }
                else return false;
            }
            else
            {
                if (Hex2Dex(data))
                {
                    wHexWord += bSFV;
                    wordBitFirst = true;
                    return true;
                }
                else return false;
            }
        }
        private void AddHexSum(byte data)
        {
            // Byte addition wraps at 256, which gives the modulo-256 sum that the Intel HEX
            // checksum uses.
            bSFS += data;
        }
        /// <summary>
        /// Parses an Intel HEX file as a state machine on byteLen. State 0 expects ':'. States 1, 2
        /// and 3 read the count, the 16-bit address and the record type. State 4 reads the data, 5
        /// the checksum, and 6 consumes exactly two more characters, the line ending, before the
        /// next ':'. Type 0 data goes to bFileBuf, types 2 and 4 set the extended base address, and
        /// type 1 ends the parse.
        /// </summary>
        private bool sReadHEXfile(string sPath)
        {


            int i, rLen;
            byte byteLen, sFTionLen, BufLen, HexType;
            bool ok = false;
            FileStream file = new FileStream(sPath, FileMode.Open,
               FileAccess.Read, FileShare.Read);
            sFWFileName = file.Name;
            long fileLen = file.Length;
            byte[] dataBuf = new byte[fileLen];
            dataBuf[0] = 0xff;
            i = 0;
            byteLen = 0;
            sFTionLen = 0;
            BufLen = 0;
            HexType = 0xff;
            bSFS = 0;
            dwAddrExtern = 0;
            dwAddrshift = 0;
            // 0xFFFFFFFF marks that no data record has been seen yet. The first data record's
            // absolute address becomes the base for every offset.
            dwAddrstart = 0xFFFFFFFF;
            dSFLen = 0;
            hexBitFirst = true;
            wordBitFirst = true;
            while (fileLen > 0)
            {
                rLen = file.Read(dataBuf, 0, dataBuf.Length);
                fileLen -= fileLen;
                i = 0;
                while (i < rLen)
                {
                    if (byteLen == 0)
                    {
                        // 0x3A is ASCII ':'. Each record start also resets the checksum and the
                        // nibble-order flags.
                        if (dataBuf[i] == 0x3A)
                        {
                            byteLen++;
                            sFTionLen = 0;
                            BufLen = 0;
                            HexType = 0xff;
                            bSFS = 0;
                            hexBitFirst = true;
                            wordBitFirst = true;
                        }
                        else
                        {
                            file.Close();
                            return ok;
                        }
                    }
                    else if (byteLen == 1)
                    {
                        if (Hex2Dex(dataBuf[i]))
                        {
                            sFTionLen = bSFV;
                            AddHexSum(bSFV);
                            byteLen++;
                        }
                    }
                    else if (byteLen == 2)
                    {
                        if (Hex2Word(dataBuf[i]))
                        {
                            dwAddrshift = (uint)wHexWord;
                            AddHexSum((byte)(wHexWord / 0x100));
                            AddHexSum((byte)(wHexWord % 0x100));
                            byteLen++;
                        }

                    }
                    else if (byteLen == 3)
                    {
                        if (Hex2Dex(dataBuf[i]))
                        {
                            HexType = bSFV;
                            // Only types 0, 1, 2 and 4 are accepted; any other type stops the
                            // parse with false.
                            if (HexType != 0 && HexType != 1 && HexType != 2 && HexType != 4)
                            {
                                file.Close();
                                return ok;
                            }
                            if (HexType == 0)//数据
                            {
                                if (dwAddrstart == 0xFFFFFFFF)
                                {
                                    dwAddrstart = dwAddrExtern + dwAddrshift;
                                }
                                // The offset is twice the distance from the base. For example,
                                // with a base of 0x0100, a record at 0x0110 writes from offset
                                // (0x110-0x100)*2 = 0x20.
                                dwAddrsoft = (dwAddrExtern + dwAddrshift - dwAddrstart) * 2;
                            }

                            // An end-of-file record or a zero count skips straight to the
                            // checksum.
                            if (HexType == 1 || sFTionLen == 0) byteLen = 5;//校验
                            else byteLen = 4;//数据区
                            AddHexSum(bSFV);
                        }
                    }
                    else if (byteLen == 4)
                    {
                        if (BufLen < sFTionLen)
                        {
                            if (Hex2Dex(dataBuf[i]))
                            {
                                if (HexType == 0)//数据
                                {
                                    bFileBuf[dwAddrsoft + BufLen] = bSFV;
                                    // dSFLen tracks one past the highest byte written. For
                                    // example, 16 bytes from offset 0x20 raise it to at least
                                    // 0x30.
                                    if (dwAddrsoft + BufLen + 1 > dSFLen)
                                    {
                                        dSFLen = dwAddrsoft + BufLen + 1;
                                    }
                                }
                                else if (HexType == 2)
                                {
                                    if (BufLen == 0)
                                    {
                                        dwAddrExtern = bSFV;
                                        dwAddrExtern = dwAddrExtern * 0x100;
                                    }
                                    else if (BufLen == 1)
                                    {
                                        dwAddrExtern += bSFV;
                                        // A segment address is scaled by 16, as the standard
                                        // has it.
                                        dwAddrExtern = dwAddrExtern * 0x10;
                                    }
                                }
                                else if (HexType == 4)
                                {
                                    if (BufLen == 0)
                                    {
                                        dwAddrExtern = bSFV;
                                        dwAddrExtern = dwAddrExtern * 0x100;
                                    }
                                    else if (BufLen == 1)
                                    {
                                        dwAddrExtern += bSFV;
                                        // Type 4 gives the upper 16 bits of the address. For
                                        // example, data 0x0001 gives a base of 0x10000.
                                        dwAddrExtern = dwAddrExtern * 0x10000;
                                    }
                                }
                                else if (HexType == 1)
                                {
                                }
                                AddHexSum(bSFV);
                                BufLen++;
                            }
                        }
                        // This check sits outside the data branch, so the state moves on as soon
                        // as the last data byte completes.
                        if (BufLen >= sFTionLen)
                        {
                            byteLen = 5;
                        }

                    }
                    else if (byteLen == 5)
                    {
                        if (Hex2Dex(dataBuf[i]))
                        {
                            // The checksum is the two's complement of the byte sum of count,
                            // address, type and data. For example, ":00000001FF" sums to 1, and
                            // 0x100-1 = 0xFF, so it matches.
                            if (bSFV != (byte)(0x100 - bSFS))
                            {
                                file.Close();
                                return ok;
                            }
                            if (HexType == 1)
                            {
                                file.Close();
                                // The end-of-file record returns as soon as its checksum matches;
                                // anything after it in the file is not read.
                                return true;
                            }
                            byteLen = 6;
                        }
                    }
                    else if (byteLen == 6)
                    {
                        if (Hex2Dex(dataBuf[i]))
                        {
                            // The two characters read here are converted but their values are
                            // ignored; only the pairing matters before the next record.
                            byteLen = 0;
                        }
                    }
                    i++;
                }
            }
            file.Close();
            // A file with no end-of-file record that passes every check also returns true.
            return true;
        }

        /// <summary>
        /// 读BIN文件，由2K开始存读
        /// </summary>
        /// <param name="sPath"></param>
        /// <returns></returns>
        private bool sReadBinfile(string sPath)
        {
            bFileBuf[0] = 0xff;
            FileStream file = new FileStream(sPath, FileMode.Open,
               FileAccess.Read, FileShare.Read);
            sFWFileName = file.Name;
            dSFLen = (uint)file.Length;

            // The whole file is read into bFileBuf from offset 0, so it must fit within the
            // buffer.
            file.Read(bFileBuf, 0, (int)file.Length);
            file.Close();

            // Only files longer than 2048 bytes are accepted; a file of exactly 2048 bytes returns
            // false.
            if (dSFLen > 1024 * 2) return true;
            else return false;
        }

        //总校验
        private int CheckSum(byte[] pucData, short ulSize)
        {
            // Adds the first ulSize bytes, walking from the end, and keeps the low 8 bits. For
            // example, {0xF0,0x20} sums to 0x110, giving 0x10. A zero or negative size returns 0.
            int ulSum;
            ulSum = 0;
            while (ulSize > 0)
            {
                ulSize--;
                ulSum += pucData[ulSize];
            }
            return (ulSum & 0xff);
        }
        private int CheckSumx(byte[] pucData, short ulSize)
        {
            // Works like CheckSum but keeps the low 16 bits, so {0xF0,0x20} gives 0x110.
            int ulSum;
            ulSum = 0;
            while (ulSize > 0)
            {
                ulSize--;
                ulSum += pucData[ulSize];
            }
            return (ulSum & 0xffff);
        }

        /// <summary>
        /// 设置MODE_SN按钮点击事件  2018/12/14
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void button13_Click(object sender, EventArgs e)
        {
            try {
                // The device index is read from comboBox16 before SetModeSN, whose validation
                // rules depend on iDevice.
                iDevice = comboBox16.SelectedIndex;
                
                if (button13.Text == "设置" || button13.Text == "Set")
                {   //下载模式为暂停或者升级
                    if (button13.Text == "设置")
                    {
                        label165.Text = "设置中";
                    }
                    else
                    {
                        label165.Text = "Setting...";
                    }
                    label171.Text = "";
                    label166.Text = "";
                    label170.Text = "";
                    label167.Text = "";

                    // Null arguments make SetModeSN validate the text boxes exactly as the user
                    // typed them.
                    await SetModeSN(null,null);
                }
                else//下载模式为默认
                {
                    // Any caption other than "设置" or "Set" means a setting thread is running, so
                    // this path restores the caption, aborts the thread and closes the port.
                    if (button13.Text == "取消")
                    {
                        button13.Text = "设置";
                    }
                    else
                    {
                        button13.Text = "Set";
                    }
                    setsnThread.Abort();//关闭线程
                    serialPort1.Close();//关闭串口
                }
}
            catch (Exception ex)
            {
                Renrano.DuiHelpers.DuiHelperLog.WriteErrorLog(ex, Renrano.DuiHelpers.LogType.AssemblyLog);
            }
        }
        /// <summary>
        /// Chooses the validation rules by device type and iDevice. When the input passes, it
        /// starts the matching worker on a new thread and switches the button to its cancel
        /// caption. flag records whether a worker started; if none did, an input-format error is
        /// shown instead.
        /// </summary>
        private async Task SetModeSN(string sn,string mode) {

            bool flag = false;
            await Task.Delay(20);

            // The text boxes are overwritten only when both values are non-empty; otherwise their
            // current contents are validated.
            if (!string.IsNullOrEmpty(sn) && !string.IsNullOrEmpty(mode))
            {
                this.textBox_mode.Text = mode;
                this.textBox35_sn.Text = sn;
            }

            if (!serialPort1.IsOpen)
            {
                ResetToDefaultSettings();
                OpenSelectedPort();
            }

            //有一代SN号限制
            if (!(ShineBus.Model.CommonHelper.DeviceNow == "TL-X" || ShineBus.Model.CommonHelper.DeviceNow == "TL3-X") || iDevice == 0 && ShineBus.Model.CommonHelper.DeviceNow == "TL-X" || iDevice == 0 && ShineBus.Model.CommonHelper.DeviceNow == "TL3-X")  // MODE 暂停
            {   
                // This branch covers every device other than the two types named in the condition,
                // and those two when iDevice is 0. Accepted lengths are 10, 16 or 30 for the SN
                // and 12, 16 or 23 for the mode. Either value alone is enough; for example, an
                // empty SN with a 12-character mode passes.
                if (textBox35_sn.Text != "" && this.textBox35_sn.Text != null &&( textBox35_sn.Text.Length == 10 || textBox35_sn.Text.Length == 16 || textBox35_sn.Text.Length == 30) || textBox_mode.Text != "" && this.textBox_mode.Text != null && (textBox_mode.Text.Length == 12 || textBox_mode.Text.Length == 16 || textBox_mode.Text.Length == 23)) //sn=10位,mode=12位
                {
                    // This thread is not marked as background.
                    ThreadStart ts = new ThreadStart(productSet);
                    setsnThread = new Thread(ts);
                    setsnThread.Start();
                    if (button13.Text == "设置")
                    {
                        button13.Text = "取消";
                    }
                    else
                    {
                        button13.Text = "Cancel";
                    }
                    flag = true;
                }
            }
            else//现有二代机SN号限制
            {
                // The rule here is narrower: the SN must be 10 or 16 characters and the mode 16 or
                // 23. A 12-character mode or a 30-character SN is rejected.
                if (textBox35_sn.Text != "" && this.textBox35_sn.Text != null && (textBox35_sn.Text.Length == 10 || textBox35_sn.Text.Length == 16) || textBox_mode.Text != "" && this.textBox_mode.Text != null && (textBox_mode.Text.Length == 16 || textBox_mode.Text.Length == 23))// modbus默认暂停
                {
                    ThreadStart ts = new ThreadStart(productBdcSet);
                    setsnThread = new Thread(ts);
                    setsnThread.Start();
                    if (button13.Text == "设置")
                    {
                        button13.Text = "取消";
                    }
                    else
                    {
                        button13.Text = "Cancel";
                    }
                    flag = true;
                }
            }

            if (!flag)
            {
                if (button13.Text == "设置")
                {
                    label165.Text = "输入格式不正确！";
                }
                else
                {
                    label165.Text = "Type Wrong";
                }

            }

        }



        /// <summary>
        /// 设置墨页SN按---自定义烧录  2022/8/20
        /// </summary>
        /// <param name="sn"></param>
        /// <param name="mode"></param>
        private async Task SetModeSNCustom(string sn, string mode)
        {
            // Differs from SetModeSN in three ways. The text-box writes and the port opening are
            // passed to UpdateUI as an action. Validation reads the sn and mode arguments instead
            // of the text boxes. The chosen worker runs through Task.Run and is awaited, so the
            // caller resumes only after it finishes. Invalid input simply returns, with no caption
            // or label change.
            await Task.Delay(20);

            this.UpdateUI(new Action(() =>
             {
                 if (!string.IsNullOrEmpty(sn) && !string.IsNullOrEmpty(mode))
                 {
                     this.textBox_mode.Text = mode;
                     this.textBox35_sn.Text = sn;
                 }
                 if (!serialPort1.IsOpen)
                 {
                     ResetToDefaultSettings();
                     OpenSelectedPort();
                 }
             }));


            //有一代SN号限制
            if (!(ShineBus.Model.CommonHelper.DeviceNow == "TL-X" || ShineBus.Model.CommonHelper.DeviceNow == "TL3-X") || iDevice == 0 && ShineBus.Model.CommonHelper.DeviceNow == "TL-X" || iDevice == 0 && ShineBus.Model.CommonHelper.DeviceNow == "TL3-X")  // MODE 暂停
            {
                // The length rules are the same as in SetModeSN's first branch.
                if (sn != "" && sn != null && (sn.Length == 10 || sn.Length == 16 || sn.Length == 30) || mode != "" && mode != null && ( mode.Length == 12 || mode.Length == 16 || mode.Length == 23)) //sn=10位,mode=12位
                {
                    await Task.Run(() => {
                        productSet();
                    });
                    
                }
            }
            else//现有二代机SN号限制
            {
                // The length rules are the same as in SetModeSN's second branch.
                if (sn != "" && sn != null && (sn.Length == 10 || sn.Length == 16) || mode != "" && mode != null && (mode.Length == 16 || mode.Length == 23))// modbus默认暂停
                {
                    await Task.Run(() => {
                        productBdcSet();
                    });
                   
                }
            }
        }

        /// <summary>
        /// 烧录SNmode模式进度状态区域
        /// </summary>
        public string sSetsnmodeResult
        {
            set
            {
                // The value must be non-null, because Contains is called on it directly. Only
                // results containing "模式成功" are forwarded to the EEPROM analysis view.
                setModeResult = value;
                if (setModeResult.Contains("模式成功"))
                {
                    UC_EepromAnalysis.SetModeResult?.Invoke(setModeResult,true);
                }
            }
            get
            {
                // Returns the last value stored by the setter.
                return setModeResult;
            }

        }

    }
}
