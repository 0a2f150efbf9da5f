/*
 * Runs a flash update of one target over a Channel and shows its progress in this window. The
 * Shown handler posts Update to the UI thread. Update then goes through a fixed series of
 * request/reply steps: inquire, handshake, unlock, Flash API check, erase, programmability check,
 * programming every COFF section in blocks of up to 128 words, and a final end marker. Most steps
 * give a message up to three tries, then check the shared counter i, set labelTip and return on
 * failure. Because all the work runs on the UI thread, DoEvents calls keep the label and progress
 * bar repainting. runStatus blocks closing until Update's finally block marks it stopped and
 * enables the OK button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Selvatec.Coff;

namespace Selvatec
{
    public partial class DspUpdateForm : Form
    {
        /// <summary>
        /// Shared between Update and FlashUpdateForm_FormClosing to decide whether the window may
        /// close.
        /// </summary>
        enum RunStatus
        {
            /// <summary>
            /// As the first member this is the enum's default value, so runStatus reads Running
            /// even when the parameterless constructor is used, and closing stays blocked until
            /// Update's finally block runs.
            /// </summary>
            Running,
            Stoped
        }

        /// <summary>
        /// Every request in Update goes out through this channel, synchronously or asynchronously;
        /// it is never checked for null.
        /// </summary>
        private Communication.Channel.Channel channel;
        /// <summary>
        /// Cast to byte and passed as the first argument of every message Update builds; its enum
        /// name also becomes the window title.
        /// </summary>
        private FlashUpdateType updateTarget;
        /// <summary>
        /// Only affects the erase step: true sends the payload byte 0x06, false sends 0x05.
        /// </summary>
        private bool isUpdateKernal;
        /// <summary>
        /// Source of the image: Update reads its block count for the progress bar and walks its
        /// Sections, sending each section's Contents words to the section's StartAddress.
        /// </summary>
        private Coffile coffile;
        
        private RunStatus runStatus;

        /// <summary>
        /// Used on its own, this leaves channel and coffile null, so Update fails on its first
        /// channel call; the catch block then reports the error and the finally block unlocks
        /// closing.
        /// </summary>
        public DspUpdateForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the designer controls exist before
        /// buttonOK is disabled and the title is set.
        /// </summary>
        public DspUpdateForm(Communication.Channel.Channel channel, FlashUpdateType updateTarget, bool isUpdateKernal, Coffile coffile) : this()
        { 
            this.channel = channel;
            this.updateTarget = updateTarget;
            this.isUpdateKernal = isUpdateKernal;
            this.coffile = coffile;

            this.runStatus = RunStatus.Running;
            // Enum.GetName returns null for a value that has no name, and string.Format then
            // renders an empty string before the suffix.
            this.Text = string.Format("{0} 正在升级...", Enum.GetName(typeof(FlashUpdateType), updateTarget));
            // Stays disabled until Update's finally block re-enables it, so the user cannot close
            // through the button mid-update.
            this.buttonOK.Enabled = false;
        }

        /// <summary>
        /// BeginInvoke posts Update to the UI message queue, so it starts only after this Shown
        /// handler returns and the window has been displayed.
        /// </summary>
        private void FpgaUpdateForm_Shown(object sender, EventArgs e)
        {
            this.BeginInvoke(new EventHandler(Update));
        }        

        /// <summary>
        /// Each step sets labelTip and returns on failure; the finally block still re-enables OK
        /// and sets Stoped on every path. Exceptions, including a null channel, end in the catch
        /// block.
        /// </summary>
        private void Update(object obj, EventArgs arg)
        {
            try
            {
                // These static totals are cleared so the figures logged after a successful finish
                // start from zero for this run.
                Communication.Message.FpgaUpdate.FlashUpdateChannelMessage.totalSendByte = 0;
                Communication.Message.FpgaUpdate.FlashUpdateChannelMessage.totalReceiveByte = 0;
                
                // One counter serves every three-try loop: when a loop finishes with i at 3, no
                // attempt broke out early, so that step has failed.
                int i=0;
                //1.请求升级
                this.labelTip.Text = "正在请求升级...";
                // Lets the label repaint before the blocking WriteSync call holds the UI thread.
                System.Windows.Forms.Application.DoEvents();
                Communication.Message.FpgaUpdate.NormalMessage msg1 = new Communication.Message.FpgaUpdate.NormalMessage((byte)this.updateTarget, (byte)FlashUpdateFunCode.Inquire, null, 0, 0, 10000, 10000, 500);
                // The reply to the inquiry is neither checked nor logged; the flow moves on to the
                // handshake either way.
                channel.WriteSync(msg1); 
                
                //2.握手
                this.labelTip.Text = "正在握手...";
                System.Windows.Forms.Application.DoEvents();
                // A try counts as successful only when the call succeeds and the reply code is
                // DONE. Anything else is logged and retried, three tries in all.
                for (i = 0; i < 3; i++)
                {
                    Communication.Message.FpgaUpdate.SendHandshakeMessage msg2 = new Communication.Message.FpgaUpdate.SendHandshakeMessage((byte)this.updateTarget, (byte)FlashUpdateFunCode.HandShake, 1000, 1000, 500);
                    channel.WriteSync(msg2);
                    if (msg2.IsSuccess() && msg2.ErrorCode == Communication.Message.FpgaUpdate.FlashUpdateErrorCode.DONE)
                    {
                        WriteLog(msg2);
                        break;
                    }
                    else
                    {
                        WriteLog(msg2);
                    }
                }
                if (i >= 3)
                {
                    this.labelTip.Text = "握手失败";
                    return;
                }

                //3.FLASH解锁
                this.labelTip.Text = "正在解锁芯片...";
                System.Windows.Forms.Application.DoEvents();
                // Same three-try pattern as the handshake, expecting DONE for the Unlock function
                // code.
                for (i = 0; i < 3; i++)
                {
                    Communication.Message.FpgaUpdate.NormalMessage msg3 = new Communication.Message.FpgaUpdate.NormalMessage((byte)this.updateTarget, (byte)FlashUpdateFunCode.Unlock, null, 0, 0, 5000, 5000, 500);
                    channel.WriteSync(msg3);
                    if (msg3.IsSuccess() && msg3.ErrorCode == Communication.Message.FpgaUpdate.FlashUpdateErrorCode.DONE)
                    {
                        WriteLog(msg3);
                        break;
                    }
                    else
                    {
                        WriteLog(msg3);
                    }
                }
                if (i >= 3)
                {
                    this.labelTip.Text = "芯片解锁失败";
                    return;
                }
                
                //4.FLASH API 版本检测
                this.labelTip.Text = "正在检测Flash API版本是否匹配...";
                System.Windows.Forms.Application.DoEvents();
                // The check passes only when the reply code is APINOTFOUND. A successful reply
                // with any other code aborts at once without further tries, and only failed calls
                // are retried.
                for (i = 0; i < 3; i++)
                {
                    Communication.Message.FpgaUpdate.NormalMessage msg4 = new Communication.Message.FpgaUpdate.NormalMessage((byte)this.updateTarget, (byte)FlashUpdateFunCode.CheckFlashAPI, null, 0, 0, 1000, 1000, 500);
                    channel.WriteSync(msg4);
                    if (msg4.IsSuccess())
                    {
                        // 指定的Flash API 地址未检测到
                        if (msg4.ErrorCode == Communication.Message.FpgaUpdate.FlashUpdateErrorCode.APINOTFOUND)
                        {
                            WriteLog(msg4);
                            break;
                        }
                        else
                        {
                            WriteLog(msg4);
                            this.labelTip.Text = "Flash API版本不匹配";
                            return;
                        }
                    }
                    else
                    {
                        WriteLog(msg4);
                    }
                }
                if (i >= 3)
                {
                    this.labelTip.Text = "Flash API版本不匹配";
                    return;
                }

                //5.擦除
                this.labelTip.Text = "正在擦除...";
                // Marquee style gives an animated bar while the erase reply is pending, since
                // erasing reports no progress.
                progressBar.Style = ProgressBarStyle.Marquee;
                System.Windows.Forms.Application.DoEvents();
                // Erase is the only step sent with WriteAsync. The loop polls IsDone every 100 ms
                // and pumps messages meanwhile, and any exception from that pumping is swallowed.
                // Success here is SUCCESS rather than DONE. A completed reply with another code
                // aborts immediately; only unsuccessful calls are retried.
                for (i = 0; i < 3; i++)
                {
                    Communication.Message.FpgaUpdate.NormalMessage msg5 = new Communication.Message.FpgaUpdate.NormalMessage((byte)this.updateTarget, (byte)FlashUpdateFunCode.Erase, new byte[] { (byte)(isUpdateKernal ? 0x06 : 0x05) }, 1, 0, 30000, 30000, 500);
                    channel.WriteAsync(msg5);
                    while (!msg5.IsDone())
                    {
                        try
                        {
                            System.Windows.Forms.Application.DoEvents();
                            System.Threading.Thread.Sleep(100);
                        }
                        catch { }
                    }
                    if (msg5.IsSuccess())
                    {
                        if (msg5.ErrorCode == Communication.Message.FpgaUpdate.FlashUpdateErrorCode.SUCCESS)
                        {
                            WriteLog(msg5);
                            break;
                        }
                        else
                        {
                            WriteLog(msg5);
                            // Switches the bar back from Marquee so it stops animating on the
                            // failure screen.
                            progressBar.Style = ProgressBarStyle.Blocks;
                            this.labelTip.Text = "擦除失败";
                            return;
                        }
                    }
                    else
                    {
                        WriteLog(msg5);
                    }
                }
                if (i >= 3)
                {
                    progressBar.Style = ProgressBarStyle.Blocks;
                    this.labelTip.Text = "擦除失败";
                    return;
                }

                //6.FLASH是否可编程
                this.labelTip.Text = "正在检测是否可编程...";
                System.Windows.Forms.Application.DoEvents();
                // Passes only when the reply code is FLASH_ISPROGRAMMABLE; any other result is
                // logged and retried.
                for (i = 0; i < 3; i++)
                {
                    Communication.Message.FpgaUpdate.NormalMessage msg6 = new Communication.Message.FpgaUpdate.NormalMessage((byte)this.updateTarget, (byte)FlashUpdateFunCode.IsProgrammable, null, 0, 0, 1000, 1000, 500);
                    channel.WriteSync(msg6);
                    if (msg6.IsSuccess() && msg6.ErrorCode==Communication.Message.FpgaUpdate.FlashUpdateErrorCode.FLASH_ISPROGRAMMABLE)
                    {
                        WriteLog(msg6);
                        break;
                    }
                    else
                    {
                        WriteLog(msg6);
                    }
                }
                if (i >= 3)
                {
                    this.labelTip.Text = "芯片不允许编程";
                    return;
                }

                //6.编程 增加多次校验
                int number = coffile.GetBlockCount(128);
                this.labelTip.Text = "正在编程...";
                progressBar.Style = ProgressBarStyle.Blocks;
                System.Windows.Forms.Application.DoEvents();
                // Each block confirmed by ConfirmFinish adds one step, and the finish step sets
                // the bar to Maximum on success.
                progressBar.Maximum = number;
                progressBar.Minimum = 0;
                progressBar.Step = 1;
                progressBar.Value = 0;
                System.Windows.Forms.Application.DoEvents();
                
                
                // Sections are programmed in the order coffile.Sections gives them. sectionOffset
                // counts the words of the current section that are already confirmed, and j counts
                // failed attempts at the current block.
                foreach (CoffSection section in coffile.Sections)
                {
                    int sectionOffset = 0;
                    int j = 0;
                    // A block is retried by looping again without advancing sectionOffset. Only a
                    // DONE reply to ConfirmFinish moves on and resets j.
                    while (sectionOffset < section.Size)
                    {
                        // Checked at the top, so three checksum or confirmation failures on the
                        // same block abort the update.
                        if (j >= 3) //编程时重试的次数。
                        {
                            this.labelTip.Text = "编程失败——发送块重试";
                            return;
                        }

                        //计算当前编程块真实编程数据数量
                        short dataNumber;
                        // Blocks hold at most 128 words and the last one takes the remainder: a
                        // 300-word section becomes blocks of 128, 128 and 44.
                        if ((section.Size - sectionOffset) <= 128)
                        {
                            dataNumber = (short)(section.Size - sectionOffset);
                        }
                        else
                        {
                            dataNumber = 128;
                        }
                        //发送数据包头
                        short blockSize = dataNumber;
                        uint blockAddr = section.StartAddress + (uint)sectionOffset;
                        // The 6-byte header is the word count, big-endian in bytes 0–1, then the
                        // start address word-swapped in bytes 2–5. For 128 words at 0x00012345 it
                        // is 00 80 23 45 00 01.
                        byte[] dataBlockIndex = new byte[6];
                        this.writeShortToByteArray(dataBlockIndex, 0, blockSize); //发送数据块大小
                        this.writeWordSwappedIntToByteArray(dataBlockIndex, 2, (int)blockAddr); //发送数据块地址
                        // Each ushort of Contents becomes two big-endian bytes. The cast to short
                        // keeps the bit pattern, so 0xABCD is sent as AB CD.
                        byte[] currentblockdata = new byte[blockSize * 2];
                        for (int k = 0; k < blockSize; k++)
                        {
                            this.writeShortToByteArray(currentblockdata, (k * 2), (short)section.Contents[sectionOffset + k]); //发送数据块数据
                        }
                        // A successful reply with any code other than DONE aborts the update
                        // immediately; only failed calls are retried.
                        for (i = 0; i < 3; i++)
                        {
                            Communication.Message.FpgaUpdate.NormalMessage msg6_1 = new Communication.Message.FpgaUpdate.NormalMessage((byte)this.updateTarget, (byte)FlashUpdateFunCode.SendProgramPacketIndex, dataBlockIndex, dataBlockIndex.Length, 0, 1000, 1000, 500);
                            channel.WriteSync(msg6_1);
                            if (msg6_1.IsSuccess())
                            {
                                if (msg6_1.ErrorCode != Communication.Message.FpgaUpdate.FlashUpdateErrorCode.DONE)
                                {
                                    WriteLog(msg6_1);
                                    this.labelTip.Text = "编程失败——数据块索引返回码错误";
                                    return;
                                }
                                else
                                {
                                    WriteLog(msg6_1);
                                    break;
                                }
                            }
                            else
                            {
                                WriteLog(msg6_1);
                            }
                        }
                        if (i >= 3)
                        {
                            this.labelTip.Text = "编程失败——数据块索引重试";
                            return;
                        }

                        //发送数据包数据
                        Communication.Message.FpgaUpdate.SendDataMessage sdmsg = new Communication.Message.FpgaUpdate.SendDataMessage((byte)this.updateTarget, (byte)FlashUpdateFunCode.SendProgramPacketData, currentblockdata, currentblockdata.Length, 0, 2000, 2000, 2000);
                        // The data message is logged but its outcome is not checked. The checksum
                        // exchange that follows decides whether the block must be resent.
                        channel.WriteSync(sdmsg);
                        WriteLog(sdmsg);
                        System.Threading.Thread.Sleep(50);
                        //发送完毕数据包后，此处计算发送数据校验。
                        uint calculetedCheckSum = Sum32Check((ushort)blockSize, blockAddr, section.Contents, sectionOffset);
                        byte[] calculetedCheckSumb = new byte[4];
                        writeWordSwappedIntToByteArray(calculetedCheckSumb, 0, (int)calculetedCheckSum);
                        bool reSendPacketData = false;
                        // DSP_PROGRAM_SUM_CHECK_OK moves on to confirmation.
                        // DSP_PROGRAM_SUM_CHECK_ERROR counts a failed attempt and requests a
                        // resend. Failed calls are logged and retried, while other reply codes are
                        // retried without logging.
                        for (i = 0; i < 3; i++)
                        {
                            Communication.Message.FpgaUpdate.NormalMessage msg6_2 = new Communication.Message.FpgaUpdate.NormalMessage((byte)this.updateTarget, (byte)FlashUpdateFunCode.SumCheck, calculetedCheckSumb, calculetedCheckSumb.Length, 0, 1000, 1000, 500);
                            channel.WriteSync(msg6_2);
                            if (!msg6_2.IsSuccess())
                            {
                                WriteLog(msg6_2);
                                continue;
                            }
                            if (msg6_2.ErrorCode == Communication.Message.FpgaUpdate.FlashUpdateErrorCode.DSP_PROGRAM_SUM_CHECK_OK) // 校验正确
                            {
                                WriteLog(msg6_2);
                                break;
                            }
                            else if (msg6_2.ErrorCode == Communication.Message.FpgaUpdate.FlashUpdateErrorCode.DSP_PROGRAM_SUM_CHECK_ERROR) //校验错误时重新发送一次数据块至 DSP 内存
                            {
                                WriteLog(msg6_2);
                                j++;
                                reSendPacketData = true;
                                break;
                            }
                        }
                        if (i >= 3)
                        {
                            this.labelTip.Text = "编程失败——校验重试";
                            return;
                        }
                        if (!reSendPacketData)
                        {
                            //重置确认状态
                            reSendPacketData = false;
                            // DONE moves on to ConfirmFinish, and PROGRAM_BLOCK_BIT_WRONG counts a
                            // failed attempt and resends the block. PROGRAM_FAST_BIT_WRONG is
                            // logged and simply uses up one of the three tries.
                            for (i = 0; i < 3; i++)
                            {
                                Communication.Message.FpgaUpdate.NormalMessage msg6_3 = new Communication.Message.FpgaUpdate.NormalMessage((byte)this.updateTarget, (byte)FlashUpdateFunCode.ConfirmStatus, null, 0, 0, 1000, 1000, 500);
                                channel.WriteSync(msg6_3);
                                if (!msg6_3.IsSuccess())
                                {
                                    WriteLog(msg6_3);
                                    continue;
                                }
                                if (msg6_3.ErrorCode == Communication.Message.FpgaUpdate.FlashUpdateErrorCode.DONE)
                                {
                                    WriteLog(msg6_3);
                                    break;
                                }
                                else if (msg6_3.ErrorCode == Communication.Message.FpgaUpdate.FlashUpdateErrorCode.PROGRAM_FAST_BIT_WRONG)
                                {
                                    WriteLog(msg6_3);
                                }
                                else if (msg6_3.ErrorCode == Communication.Message.FpgaUpdate.FlashUpdateErrorCode.PROGRAM_BLOCK_BIT_WRONG) //校验错误时重新发送一次数据块至 DSP 内存
                                {
                                    WriteLog(msg6_3);
                                    j++;
                                    reSendPacketData = true;
                                    break;
                                }
                            }
                            if (i >= 3)
                            {
                                this.labelTip.Text = "编程失败——确认编程状态重试";
                                return;
                            }
                            if (!reSendPacketData)
                            {
                                //重置确认包编程结束标志
                                for (i = 0; i < 3; i++)
                                {
                                    Communication.Message.FpgaUpdate.NormalMessage msg7 = new Communication.Message.FpgaUpdate.NormalMessage((byte)this.updateTarget, (byte)FlashUpdateFunCode.ConfirmFinish, null, 0, 0, 1000, 1000, 500);
                                    channel.WriteSync(msg7);
                                    if (!msg7.IsSuccess())
                                    {
                                        WriteLog(msg7);
                                        continue;
                                    }
                                    if (msg7.ErrorCode == Communication.Message.FpgaUpdate.FlashUpdateErrorCode.DONE)
                                    {
                                        WriteLog(msg7);
                                        sectionOffset += blockSize;
                                        // One step per confirmed block, matching the Step of 1 set
                                        // earlier.
                                        this.progressBar.Value += 1;
                                        j = 0;
                                        System.Windows.Forms.Application.DoEvents();
                                        System.Threading.Thread.Sleep(5);
                                        break;
                                    }
                                    else if (msg7.ErrorCode == Communication.Message.FpgaUpdate.FlashUpdateErrorCode.FLASH_WRITE_FAILURE)
                                    {
                                        WriteLog(msg7);
                                        j++;
                                        break;
                                    }
                                }
                                if (i >= 3)
                                {
                                    this.labelTip.Text = "编程失败——DSP校验重试";
                                    return;
                                }
                            }
                            else
                                continue;
                        }
                        else 
                        {
                            // The offset was not advanced, so the next pass resends the header,
                            // data and checksum for the same block; j was already incremented.
                            continue;
                        }
                    }
                }
                //结束升级
                this.labelTip.Text = "正在结束升级...";
                System.Windows.Forms.Application.DoEvents();
                for (i = 0; i < 3; i++)
                {
                    // A header of six zero bytes, meaning word count 0 and address 0, marks the
                    // end of programming. The target must answer UPDATA_SUCCESS.
                    Communication.Message.FpgaUpdate.NormalMessage overmsg = new Communication.Message.FpgaUpdate.NormalMessage((byte)this.updateTarget, (byte)FlashUpdateFunCode.SendProgramPacketIndex, new byte[6], 6, 0, 1000, 1000, 500);
                    channel.WriteSync(overmsg);
                    if (overmsg.IsSuccess() && overmsg.ErrorCode == Communication.Message.FpgaUpdate.FlashUpdateErrorCode.UPDATA_SUCCESS)
                    {
                        WriteLog(overmsg);
                        this.labelTip.Text = "升级成功";
                        progressBar.Value = progressBar.Maximum;
                        break;
                    }
                    else
                    {
                        WriteLog(overmsg);
                    }
                }
                if (i >= 3)
                {
                    this.labelTip.Text = "结束升级失败";
                }
                else
                {
                    // Logged at Error level, like every exchange in WriteLog, only when the finish
                    // step succeeded.
                    Selvatec.Logging.InternalLoggerFactory.Logger.Error(string.Format("总发送字节数{0}，总接收字节数{1}。", Communication.Message.FpgaUpdate.FlashUpdateChannelMessage.totalSendByte.ToString(), Communication.Message.FpgaUpdate.FlashUpdateChannelMessage.totalReceiveByte.ToString()));
                }


            }
            catch(Exception ex)
            {
                this.labelTip.Text = "升级过程中出现未能识别的错误";
                Logging.InternalLoggerFactory.Logger.Error("升级过程中出现未能识别的错误", ex);
            }
            finally
            {
                // Runs on every exit path, so the window can always be closed once Update has
                // ended.
                this.buttonOK.Enabled = true;
                this.runStatus = RunStatus.Stoped;
            }
        }

        /// <summary>
        /// Adds the count, the address and blocksize words from blockData starting at offset. With
        /// the default unchecked arithmetic the uint sum wraps modulo 2^32. Example: count 2,
        /// address 0x100 and words 1 and 2 give 2 + 256 + 1 + 2 = 261.
        /// </summary>
        private uint Sum32Check(ushort blocksize, uint blockAddr, ushort[] blockData, int offset)
        {
            uint sum = 0;
            sum += blocksize;
            sum += blockAddr;
            for (int i=0;i<blocksize;i++)
            {
                sum += blockData[i + offset];
            }
            return sum ;
        }

        #region 自己添加的
        /// <summary>
        /// Skips null messages and messages whose IsDone is false. Every other exchange is logged
        /// at Error level with its type, hex destination id and function code, reply code and hex
        /// dumps of both directions. The exception from GetCause is attached when present.
        /// </summary>
        private void WriteLog(Communication.Message.FpgaUpdate.FlashUpdateChannelMessage msg)
        {
            if (msg == null)
                return;

            if (!msg.IsDone())
            {
                return;
            }

            if (msg.GetCause() == null)
            {
                Selvatec.Logging.InternalLoggerFactory.Logger.Error(string.Format("write message [{0}] —— desid={1}, funcode={2}, errorcode={3}, sendmsg:{4}, receivemsg:{5}", msg.GetType().FullName, msg.DesId.ToString("X2"), msg.FunCode.ToString("X2"), msg.ErrorCode.ToString(), msg.HexDumpSendMessage(), msg.HexDumpReceiveMessage()));
            }
            else
            {
                Selvatec.Logging.InternalLoggerFactory.Logger.Error(string.Format("write message [{0}] error —— desid={1}, funcode={2}, errorcode={3}, sendmsg:{4}, receivemsg:{5}", msg.GetType().FullName, msg.DesId.ToString("X2"), msg.FunCode.ToString("X2"), msg.ErrorCode.ToString(), msg.HexDumpSendMessage(), msg.HexDumpReceiveMessage()), msg.GetCause());
            }
        }
        #endregion

        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Cancels every close request, including from the title bar, while Update is still
        /// running.
        /// </summary>
        private void FlashUpdateForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.runStatus==RunStatus.Running)
            {
                e.Cancel = true;
            } 

        }

        /// <summary>
        /// Writes the short big-endian into two bytes and returns the count written: 0x1234 becomes
        /// 12 34.
        /// </summary>
        private int writeShortToByteArray(byte[] byteArray, int offset, short data)
        {
            byteArray[offset] = (byte)(data >> 8);
            byteArray[offset + 1] = (byte)(data & 0xFF);
            return 2;
        }

        /// <summary>
        /// Writes the int big-endian into four bytes: 0x12345678 becomes 12 34 56 78.
        /// </summary>
        private int writeIntToByteArray(byte[] byteArray, int offset, int data)
        {
            byteArray[offset] = (byte)(data >> 24);
            byteArray[offset + 1] = (byte)(data >> 16);
            byteArray[offset + 2] = (byte)(data >> 8);
            byteArray[offset + 3] = (byte)(data);
            return 4;
        }

        /// <summary>
        /// Writes the low 16-bit word first and then the high word, each big-endian: 0x12345678
        /// becomes 56 78 12 34. The block address and checksum are sent in this layout.
        /// </summary>
        private int writeWordSwappedIntToByteArray(byte[] byteArray, int offset, int data)
        {
            byteArray[offset] = (byte)(data >> 8);
            byteArray[offset + 1] = (byte)(data);
            byteArray[offset + 2] = (byte)(data >> 24);
            byteArray[offset + 3] = (byte)(data >> 16);
            return 4;
        }

    }
}
