/*
 * Runs one FPGA firmware write inside a small progress window, sending each protocol step
 * synchronously over the given channel on the UI thread. Showing the form queues Update, which
 * calls Run and puts its result text in the label. Run walks the steps and returns at the first
 * one that fails, Try sends and retries single messages, and WriteLog records every exchange. The
 * running flag blocks closing until Update finishes, and Application.DoEvents keeps the window
 * painting between the blocking writes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Communication.Message.FpgaUpdate;

namespace Selvatec
{
    /// <summary>
    /// Writes an FPGA image through the flash update messages, as DspUpdateForm does for a DSP:
    /// handshake, erase, then per block of BLOCK_SIZE bytes its index, its data and its 16-bit
    /// byte sum (a block the target reports a sum error for is sent again, three times at most),
    /// then confirm finish.
    /// </summary>
    public class FpgaUpdateForm : Form
    {
        private const int BLOCK_SIZE = 256;

        private Communication.Channel.Channel channel;
        private FlashUpdateType updateTarget;
        private string firmwareFile;
        /// <summary>
        /// True until Update's finally block runs; while true, FormClosing cancels every close
        /// attempt and the OK button stays disabled.
        /// </summary>
        private bool running = true;

        private Label labelTip = new Label();
        private ProgressBar progressBar = new ProgressBar();
        private Button buttonOK = new Button();

        public FpgaUpdateForm(Communication.Channel.Channel channel, FlashUpdateType updateTarget, string firmwareFile)
        {
            this.channel = channel;
            this.updateTarget = updateTarget;
            this.firmwareFile = firmwareFile;

            labelTip.Location = new Point(13, 13);
            labelTip.Size = new Size(267, 23);
            progressBar.Location = new Point(12, 39);
            progressBar.Size = new Size(268, 23);
            buttonOK.Location = new Point(109, 68);
            buttonOK.Text = "确定";
            buttonOK.Enabled = false;
            buttonOK.Click += (s, e) => this.Close();
            this.Controls.Add(labelTip);
            this.Controls.Add(progressBar);
            this.Controls.Add(buttonOK);
            this.ClientSize = new Size(292, 100);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Text = string.Format("{0} 正在升级...", Enum.GetName(typeof(FlashUpdateType), updateTarget));
            // BeginInvoke defers the work until after Shown returns, so the window is on screen
            // before the first blocking write.
            this.Shown += (s, e) => this.BeginInvoke(new MethodInvoker(Update));
            this.FormClosing += (s, e) => e.Cancel = running;
        }

        /// <summary>
        /// Hides Form.Update with the new modifier; the Shown handler binds to this method.
        /// </summary>
        private new void Update()
        {
            try
            {
                // Every path ends with running cleared and OK enabled, whether Run returned a
                // message or threw.
                labelTip.Text = Run();
            }
            catch (Exception ex)
            {
                labelTip.Text = "升级过程中出现未能识别的错误";
                Logging.InternalLoggerFactory.Logger.Error("升级过程中出现未能识别的错误", ex);
            }
            finally
            {
                running = false;
                buttonOK.Enabled = true;
            }
        }

        private string Run()
        {
            // The target's enum value is used as the destination id of every message.
            byte desId = (byte)updateTarget;
            byte[] image = File.ReadAllBytes(firmwareFile);

            Tip("正在握手...");
            if (!Try(() => new SendHandshakeMessage(desId, (byte)FlashUpdateFunCode.HandShake, 1000, 1000, 500), FlashUpdateErrorCode.DONE))
            {
                return "握手失败";
            }
            Tip("正在擦除...");
            if (!Try(() => new NormalMessage(desId, (byte)FlashUpdateFunCode.Erase, new byte[] { 0x05 }, 1, 0, 30000, 30000, 500), FlashUpdateErrorCode.SUCCESS))
            {
                return "擦除失败";
            }

            // Rounds up so a partial last block is sent: 1000 bytes give (1000 + 255) / 256 = 4
            // blocks, the last holding 1000 - 768 = 232 bytes.
            int blockCount = (image.Length + BLOCK_SIZE - 1) / BLOCK_SIZE;
            progressBar.Maximum = blockCount;
            progressBar.Value = 0;
            Tip("正在编程...");
            for (int block = 0; block < blockCount; block++)
            {
                int offset = block * BLOCK_SIZE;
                int length = Math.Min(BLOCK_SIZE, image.Length - offset);
                short sum = 0;
                for (int k = 0; k < length; k++)
                {
                    // The sum wraps in 16 bits: 256 bytes of 0xFF add to 65280, which is stored as
                    // the short -256 with the same bit pattern.
                    sum += image[offset + k];
                }
                short index = (short)block;
                int tries = 0;
                while (true)
                {
                    // Counts whole index, data and checksum rounds for this block; three rounds
                    // without a sum OK end the write.
                    if (tries++ >= 3)
                    {
                        return "编程失败——发送块重试";
                    }
                    // The index step has its own three tries inside Try, so one block can take up
                    // to nine index sends.
                    if (!Try(() => new SendBlockIndexMessage(desId, index, 1000, 1000, 500), FlashUpdateErrorCode.SUCCESS))
                    {
                        return "编程失败——数据块索引重试";
                    }
                    SendDataMessage data = new SendDataMessage(desId, (byte)FlashUpdateFunCode.SendProgramPacketData, image, length, offset, 2000, 2000, 2000);
                    // The data message's own result is not checked; only the checksum reply below
                    // decides whether the block is accepted.
                    channel.WriteSync(data);
                    WriteLog(data);
                    SendCheckSumMessage check = new SendCheckSumMessage(desId, sum, 1000, 1000, 500);
                    channel.WriteSync(check);
                    WriteLog(check);
                    if (check.IsSuccess() && check.ErrorCode == FlashUpdateErrorCode.DSP_PROGRAM_SUM_CHECK_OK)
                    {
                        break;
                    }
                }
                progressBar.Value = block + 1;
                // Lets the progress bar repaint between blocks, since the loop holds the UI
                // thread.
                Application.DoEvents();
            }

            Tip("正在结束升级...");
            if (!Try(() => new NormalMessage(desId, (byte)FlashUpdateFunCode.ConfirmFinish, null, 0, 0, 1000, 1000, 500), FlashUpdateErrorCode.DONE))
            {
                return "结束升级失败";
            }
            return "升级成功";
        }

        private void Tip(string text)
        {
            labelTip.Text = text;
            Application.DoEvents();
        }

        /// <summary>
        /// Sends a fresh message up to three times until it succeeds with the expected code.
        /// </summary>
        private bool Try(Func<FlashUpdateChannelMessage> newMessage, FlashUpdateErrorCode expected)
        {
            // Each attempt builds its own message because the reply is read from that object
            // through IsSuccess and ErrorCode after WriteSync.
            for (int i = 0; i < 3; i++)
            {
                FlashUpdateChannelMessage msg = newMessage();
                channel.WriteSync(msg);
                WriteLog(msg);
                if (msg.IsSuccess() && msg.ErrorCode == expected)
                {
                    return true;
                }
            }
            return false;
        }

        private void WriteLog(FlashUpdateChannelMessage msg)
        {
            // Logs the message type, both ids as two hex digits, the error code and both raw
            // frames, with GetCause passed as the exception argument.
            Logging.InternalLoggerFactory.Logger.Info(string.Format("write message [{0}] desid={1}, funcode={2}, errorcode={3}, sendmsg:{4}, receivemsg:{5}",
                msg.GetType().Name, msg.DesId.ToString("X2"), msg.FunCode.ToString("X2"), msg.ErrorCode, msg.HexDumpSendMessage(), msg.HexDumpReceiveMessage()), msg.GetCause());
        }
    }
}
