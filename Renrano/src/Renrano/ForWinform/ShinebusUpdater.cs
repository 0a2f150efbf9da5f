/*
 * Runs one command–reply exchange of a device upgrade over injected send and receive delegates and
 * checks the reply for each named step. SendCommandAsync sends the frame, waits a step-dependent
 * delay and stores the expected reply length in the static ExpectedResponseLength. It then reads
 * up to two chunks into a per-instance buffer. Next it either handles the step specially (frame
 * index, progress query, length query) or compares the reply's hex text with the frame from
 * ModbusCreate.GetModbusResponses. Results go to the form's AddLog, and calls on one instance must
 * not overlap, since the buffer is shared.
 */
namespace Renrano.ForWinform
{
    using Renrano.Component.Cls;
    using Renrano.ForWinform.Helper;
    using Renrano.Shinebus;
    using Renrano.Shinebus.Helper;
    using PCANBasicExample;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using static Renrano.ForWinform.Header;
    using static Renrano.Shinebus.PCANFileUpdater;
    using static UpdaterHelpers;

    public class ShinebusUpdater
    {
        /// <summary>
        /// Sends a frame along with a string argument and reports false when the send failed.
        /// </summary>
        private readonly Func<byte[], string, Task<bool>> sendCommandFunc;
        /// <summary>
        /// Returns the next available bytes; a reply may arrive in parts, which is why up to two
        /// reads are made.
        /// </summary>
        private readonly Func<Task<byte[]>> receiveResponseFunc;
        private IAddLogHelper form;

        public uint chunkSize = 256;//一帧数据大小
        public uint FileCRC = 256;//升级文件CRC校验值//
        public uint FileLength = 256; // 升级文件的总字节数
        public byte FileType = 1;
        public byte OriginalBuad = 0; // 初始波特率
        public byte SetBuad = 1; // 设置波特率
        public bool isBinFile = false;
        public static int Slvecode = 1;
        public string fileName = string.Empty;
        /// <summary>
        /// Static, so every instance shares it; it is written before each read.
        /// </summary>
        public static int ExpectedResponseLength = 0;//期望响应数据长度
        /// <summary>
        /// Accumulates the reply across reads within one call and is cleared at the start of each
        /// send.
        /// </summary>
        private List<byte> responseBuffertemp = new List<byte>();
        public ShinebusUpdater(Func<byte[], string, Task<bool>> sendCommandFunc, Func<Task<byte[]>> receiveResponseFunc, uint chunkSize, uint fileCRC, uint fileLength, byte fileType, byte originalBuad, byte setBuad, bool isBinFile, string fileName, IAddLogHelper form)
        {
            this.sendCommandFunc = sendCommandFunc;
            this.receiveResponseFunc = receiveResponseFunc;
            this.chunkSize = chunkSize;
            FileCRC = fileCRC;
            FileLength = fileLength;
            FileType = fileType;
            OriginalBuad = originalBuad;
            SetBuad = setBuad;
            this.isBinFile = isBinFile;
            this.fileName = fileName;
            this.form = form;
        }


        /// <summary>
        /// 发送命令并验证响应
        /// </summary>
        /// <param name="command"></param>
        /// <param name="stepTitle"></param>
        /// <param name="updateStep"></param>
        /// <param name="GetFileLen"></param>
        /// <returns></returns>
        public async Task<bool> SendCommandAsync(byte[] command, string stepTitle, UpdateStep updateStep, Action<int> GetFileLen = null)
        {
            try
            {
                if (sendCommandFunc == null)
                {
                    Log("发送调用失败!");
                    return false;
                }
                responseBuffertemp.Clear();
                // The second argument is a fixed identifier string here; the progress step later
                // sends with "0000".
                bool sendResult = await sendCommandFunc(command, "1AB6DFF1");
                if (!sendResult)
                {
                    Log($"步骤: {stepTitle}, 发送命令失败");
                    return false;
                }
                int maxAttempts = updateStep.maxAttempts;
                byte[] responseBuffer = new byte[0]; // 初始化为空字节数组
                int expectedResponseLength = 0; // 期望的响应长度
                // Every step except file data waits 30 ms before reading. File data waits 30 ms on
                // FrmUpdaterCANX forms, a configurable delay on FrmUpdaterCANXFD forms, and
                // nothing on other forms.
                if (stepTitle !=("发送升级文件数据"))
                {
                    await Task.Delay(30);

                }
                if (stepTitle==("发送升级文件数据") && this.form is FrmUpdaterCANX)
                {
                    await Task.Delay(30);

                }
                if (stepTitle == ("发送升级文件数据") && this.form is FrmUpdaterCANXFD)
                {
                    // Clamps the shared delay to at least 30 ms and writes the value back, so the
                    // setting stays at 30 or more for later calls.
                    if (ShinebusHelperMainUI.DelayTimes<30)
                    {
                        ShinebusHelperMainUI.DelayTimes=30;
                    }
                    await Task.Delay(ShinebusHelperMainUI.DelayTimes);
                }
                // The length table also acts as a whitelist: an unlisted title is logged and
                // rejected before any read.
                switch (stepTitle)
                {
                    case "保存波特率":
                    case "设置波特率":
                    case "进入烧录模式":
                    case "恢复波特率":
                        expectedResponseLength = 16;
                        break;
                    // These titles fall through to the next label and share its 16-byte
                    // expectation.
                    case "发送文件长度":
                    case "发送文件CRC校验值":
                    case "擦除Flash":
                    case "发送文件结束":

                    case "发送升级文件数据":
                        expectedResponseLength = 16;
                        break;
                    case "查询进度":
                    case "升级长度":
                        expectedResponseLength = 8;
                        break;
                    default:
                        Log($"步骤: {stepTitle}, 未知命令");
                        return false;
                }
                ExpectedResponseLength = expectedResponseLength;
                responseBuffer = await receiveResponseFunc();
                responseBuffertemp.AddRange(responseBuffer);
                // Fixed byte values at offsets 0 and 2 end the step with false and no log; a reply
                // shorter than three bytes makes the index throw, and the catch below logs it.
                if (responseBuffertemp[2] == 151 || responseBuffertemp[0] == 0)
                {
                    return false;
                }
                if (responseBuffertemp[2] == 131)
                {
                    return false ;
                }
                // Only one extra read is made to complete a short reply.
                if (responseBuffertemp.Count<expectedResponseLength)
                {
                    responseBuffer = await receiveResponseFunc();
                    responseBuffertemp.AddRange(responseBuffer);
                }
               
                responseBuffer = responseBuffertemp.ToArray();
                if (responseBuffertemp.Count < expectedResponseLength) // 确保接收到足够长度的响应
                {
                    Log($"步骤: {stepTitle}, 响应超时或长度不正确");
                    // The two extra reads throw their data away, draining pending input before
                    // returning false.
                    for (int i = 0; i < 2; i++)
                    {
                        responseBuffer = await receiveResponseFunc();
                    }
                    return false;
                }
                byte responseFunctionCode = responseBuffer[1]; // 响应消息的功能码
                // Expected frames are built for the slave address taken from the sent command.
                byte slaveid = command[0];
                ushort indexFrame = 0;

                switch (stepTitle)
                {
                    case "发送升级文件数据":
                        // The new array is {b9, b7}, which BitConverter on a little-endian host
                        // reads as b7 * 256 + b9, so b7 = 0x01 and b9 = 0x02 give frame index 258.
                        indexFrame = BitConverter.ToUInt16(new byte[] { responseBuffer[9], responseBuffer[7] }, 0);
                        break;
                    case "查询进度":
                        byte[] listBytes = responseBuffer;
                        // Progress is b4 * 256 + b5, so b4 = 0x00 and b5 = 0x64 give 100; at
                        // exactly 100 the step waits a second, resends the command with "0000" and
                        // reports success.
                        if (BitConverter.ToUInt16(new byte[] { responseBuffer[5], responseBuffer[4] }, 0) == 100)
                        {
                            //等待控制器升级完毕

                            await Task.Delay(1000);
                            await sendCommandFunc(command, "0000");
                            Log("步骤: 升级成功,当前升级进度:100!");
                            Log($"步骤: {stepTitle}, 响应验证成功");

                            return true;
                        }
                        // Progress over 100 with first byte 7 sets the shared
                        // FrmUpdaterPCAN.CountSearch to 20; any progress short of completion
                        // returns false.
                        if (BitConverter.ToUInt16(new byte[] { responseBuffer[5], responseBuffer[4] }, 0) > 100&& responseBuffer[0]==7)
                        {
                            FrmUpdaterPCAN.CountSearch = 20;
                        }
                        if (responseBuffer[0] == 7)
                        {
                            Log($"步骤: {stepTitle},查询进度:{BitConverter.ToUInt16(new byte[] { responseBuffer[5], responseBuffer[4] }, 0)} ,响应验证成功");
                        }
                        return false;
                    case "升级长度":
                        byte[] listBytesLen = responseBuffer;
                        var analysisStringsLen = ModbusAnalysisHelper.ProcessModbusMessageWithObj(listBytesLen, SendType.Response);
                        if (analysisStringsLen is ModbusResponse modbusResponseLen && modbusResponseLen.Data.Count > 0)
                        {
                            // Result 1 selects 1024 and 0 selects 256; any other value keeps the
                            // current FileLength, which is still passed to the callback and copied
                            // to updateStep.chunkSize.
                            var result = DuiHelperModbusProtocol.ReadValue(1, 1, modbusResponseLen.Data[0]);

                            if (result == 1)
                            {
                                FileLength = 1024;
                            }
                            else if (result == 0)
                            {
                                FileLength = 256;
                            }
                            // 调用回调函数传递 fileLength
                            GetFileLen?.Invoke((int)FileLength);
                            updateStep.chunkSize = FileLength;
                            return true;
                        }
                        // When the reply is not a read response with data, control falls through
                        // to the generic comparison below.
                        break;
                }

                // 构建期望的响应消息
                string expectedSuccessResponse = string.Empty;
                // Builds the expected frame for this step from the frame index taken from the
                // reply and the step's chunk size; Item1 is its hex text.
                var response = ModbusCreate.GetModbusResponses((ModbusCommand)Enum.Parse(typeof(ModbusCommand), stepTitle.Replace(" ", "")), slaveid, indexFrame, SetBuad, FileType, OriginalBuad, (int)updateStep.chunkSize);
                 expectedSuccessResponse = response.Item1;
                // Reply bytes become uppercase two-digit hex joined by single spaces, such as "01
                // 06 00 10", and the expected text must use the same format to compare equal.
                string actualResponse = string.Join(" ", responseBuffer.Select(O => O.ToString("X2")));
                if (stepTitle.Equals("擦除Flash"))
                {
                    // For erasing flash, a reply containing this fixed byte sequence anywhere
                    // counts as success, even if the full-frame comparison would fail.
                    if (actualResponse.Contains("04 00 02 00 21 03 18 E6 00 00 00 00"))
                    {
                        return true;
                    }

                }
                if (expectedSuccessResponse == actualResponse)
                {
                    if (stepTitle.Equals("发送升级文件数据"))
                    {
                        Log($"步骤: {stepTitle}, 响应验证成功," + Updater.ProgressStrings);
                    }
                    else
                    {
                        Log($"步骤: {stepTitle}, 响应验证成功");
                    }
                    return true;
                }
                return false; // 未能获取到预期的响应
            }
            catch (Exception ex)
            {
                // Any exception, including those from the delegates or from out-of-range reads, is
                // logged with the step title and reported as false.
                Log($"步骤: {stepTitle}, 发送命令或接收响应时发生错误: {ex.Message}");
                return false;
            }
        }



        /// <summary>
        /// 日志打印
        /// </summary>
        /// <param name="message"></param>
        public void Log(string message)
        {
            // Relies on form as passed to the constructor.
            form.AddLog(message);
        }
    }
}
