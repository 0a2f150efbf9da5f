/*
 * Runs one step of a Modbus-style update exchange. It sends a prepared frame through a send
 * callback supplied by the caller, then gathers reply bytes from a receive callback until the
 * length fixed for that step arrives. The step title sets that length and how the reply is judged:
 * a progress query needs the value 100, a length query sets the chunk size, and every other step
 * compares the reply with a frame built by ModbusCreate. Every outcome is logged to the form and
 * returned as true or false instead of being thrown.
 */
using Renrano.Component.Cls;
using ShineBus.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Renrano.ForWinform
{
    /// <summary>
    /// 烧录器
    /// </summary>
    public class ShinebusUpdater
    {
        /// <summary>
        /// 发送方式回调
        /// </summary>
        private readonly Func<byte[], Task<bool>> sendCommandFunc;
        /// <summary>
        /// 接收回调
        /// </summary>
        private readonly Func<Task<byte[]>> receiveResponseFunc;
        /// <summary>
        /// 更新界面的类
        /// </summary>
        private FrmUpdater form;
        /// <summary>
        /// The constructor replaces each of these defaults. SetBuad, FileType and OriginalBuad also
        /// go into the expected reply frame, and the 升级长度 step rewrites FileLength.
        /// </summary>
        public uint chunkSize = 256;         // 分段大小 256
        public uint FileCRC = 256;             //文件CRC
        public uint FileLength = 256;       // 文件长度
        public byte FileType = 0x01;        // 文件类型  烧录文件
        public byte OriginalBuad = 0x00;    // 原始波特率
        public byte SetBuad = 0x01;         // 设置波特率
        public bool isBinFile = false;          //文件类型
        public string fileName = string.Empty;          //文件名

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="sendCommandFunc">发送方式</param>
        /// <param name="receiveResponseFunc">接收方式</param>
        /// <param name="chunkSize">分节单位</param>
        /// <param name="fileCRC">CRC</param>
        /// <param name="fileLength">文件长度</param>
        /// <param name="fileType">文件类型</param>
        /// <param name="originalBuad">原始波特率</param>
        /// <param name="setBuad">设置波特率</param>
        /// <param name="isBinFile">文件类型 bin hex</param>
        /// <param name="fileName">文件路径</param>
        /// <param name="form">界面UI</param>
        public ShinebusUpdater(Func<byte[], Task<bool>> sendCommandFunc, Func<Task<byte[]>> receiveResponseFunc, uint chunkSize, uint fileCRC, uint fileLength, byte fileType, byte originalBuad, byte setBuad, bool isBinFile, string fileName, FrmUpdater form)
        {
            // Nothing is checked here. A null send callback is reported only when a step runs. The
            // form must be set, because every Log call goes to it, including the one in the catch.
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
        /// 发送指令
        /// </summary>
        /// <param name="command"></param>
        /// <param name="stepTitle"></param>
        /// <param name="updateStep"></param>
        /// <returns></returns>
        public async Task<bool> SendCommandAsync(byte[] command, string stepTitle, UpdateStep updateStep,Action<int> GetFileLen=null)
        {
            try
            {
                Log($"步骤:{stepTitle}");
                if (sendCommandFunc == null)
                {
                    Log($"发送调用失败!");
                    return false;
                }
                // 发送命令
                bool sendResult = await sendCommandFunc(command);
                if (!sendResult)
                {
                    Log($"步骤: {stepTitle}, 发送命令失败");
                    return false;
                }
                // maxAttempts limits how many receive calls are made. There is a 10 ms
                // Thread.Sleep after each one that misses, so 50 attempts wait at least about 500
                // ms plus the time the reads take, and the calling thread is blocked during that
                // time.
                int maxAttempts = updateStep.maxAttempts; // 从updateStep获取maxAttempts
                int attempt = 0;
                byte[] responseBuffer = new byte[0];
                //获取返回结果数据
                List<byte> responseBuffertemp = new List<byte>();

                int expectedResponseLength = 0;
                // 定义预期的响应长度
                switch (stepTitle)
                {
                    case "保存波特率":

                    case "设置波特率":

                    case "进入烧录模式":

                    case "恢复波特率":
                        expectedResponseLength = 8;
                        break;
                    case "发送文件长度":
                    case "发送文件CRC校验值":
                    case "擦除Flash":
                    case "发送文件结束":
                    case "发送升级文件数据":
                        expectedResponseLength = 9;
                        break;
                    case "查询进度":
                    case "升级长度":
                        expectedResponseLength = 7;
                        break;
                    default:
                        Log($"步骤: {stepTitle}, 未知命令");
                        return false;
                }
                // 等待并接收响应数据 这段代码的目的是通过多次尝试接收完整的数据
                // 确保接收到的数据长度与预期的响应长度一致
                while (attempt < maxAttempts)
                {
                    //通过回调 获取串口返回的数据
                    responseBuffer = await receiveResponseFunc();
                    //通过容器添加数据
                    responseBuffertemp.AddRange(responseBuffer);
                    //直到容器返回数据的长度等于预期长度 就进入
                    if (responseBuffertemp.Count == expectedResponseLength)
                    {
                        // The loop ends early only on an exact length match. A buffer that
                        // overshoots keeps reading until the attempts run out, and it still passes
                        // the check below, because only a shortfall fails.
                        break;
                    }
                    //延时等待下一次接收
                    System.Threading.Thread.Sleep(10);
                    attempt++;
                }
                //结果数据返回
                responseBuffer = responseBuffertemp.ToArray();
                // If maxAttempts is zero, nothing is read and the step fails here.
                if (responseBuffertemp.Count< expectedResponseLength)
                {
                    
                    Log($"步骤: {stepTitle}, 响应超时或长度不正确");
                    return false;
                }

                //判定回复值
                byte responseFunctionCode= responseBuffer[1];
                // The slave address comes from the first byte of the sent command, so the expected
                // reply is built for the same device.
                byte slaveid = command[0];
                // indexFrame stays 0 except on data frames, where it takes the frame number from
                // the reply.
                UInt16 indexFrame = 0;


               
                switch (stepTitle)
                {
                    case "发送升级文件数据":
                        // Bytes 5 and 6 are passed in swapped order, so on a little-endian machine
                        // byte 5 is the high byte. For example, 0x01 then 0x02 gives 0x0102, which
                        // is 258.
                        indexFrame = BitConverter.ToUInt16(new byte[] { responseBuffer[6], responseBuffer[5] }, 0);
                        break;
                    case "查询进度":
                        // 进度返回比对
                        object analysisStrings = ModbusAnalysisHelper.ProcessModbusMessageWithObj(responseBuffer, SendType.Response);

                        // If the reply doesn't parse or has no data, it falls through to the frame
                        // comparison below.
                        if (analysisStrings is ModbusResponse modbusResponse && modbusResponse.Data.Count > 0)
                        {
                            
                            // Only a progress value of exactly 100 succeeds; any other value is
                            // logged and returns false.
                            if (modbusResponse.Data[0] == 100)
                            {
                                Log($"步骤: {stepTitle}, 响应验证成功");
                                return true;
                            }
                            else
                            {
                                Log($"步骤: {stepTitle}, 进度 : {modbusResponse.Data[0]}");
                                return false;
                            }
                        }
                        break;
                    case "升级长度":
                        // 进度返回比对
                        object analysisStringsLen = ModbusAnalysisHelper.ProcessModbusMessageWithObj(responseBuffer, SendType.Response);

                        if (analysisStringsLen is ModbusResponse modbusResponseLen && modbusResponseLen.Data.Count > 0)
                        {
                            //看下返回信息是 1024 / 256
                            var result = DuiHelperModbusProtocol.ReadValue(1, 1, modbusResponseLen.Data[0]);
                            if(result==1)
                                FileLength = 1024;
                            else if (result == 0)
                                FileLength = 256;
                            GetFileLen?.Invoke((int)FileLength);
                            updateStep.chunkSize = FileLength;
                            return true;
                        }
                        break;


                }


                //响应验证
                string expectedSuccessResponse = string.Empty;
                // 获取预期要接收的信息
                (string requestFrame, string responseFrame) =  ModbusCreate.GetModbusResponses((ModbusCommand)Enum.Parse(typeof(ModbusCommand), stepTitle.Replace(" ","")), slaveid, indexFrame, SetBuad, FileType, OriginalBuad, (int)updateStep.chunkSize);
                expectedSuccessResponse = requestFrame;
                //获取字符串
                string actualResponse = string.Join(" ", responseBuffer.Select(O => O.ToString("X2")));
                if (expectedSuccessResponse == actualResponse)
                {
                    Log($"步骤: {stepTitle}, 响应验证成功");
                    //成功返回
                    return true;
                }
                else
                {
                    Log($"步骤: {stepTitle}, 响应验证失败, 预期: {expectedSuccessResponse}, 实际: {actualResponse}");
                    return false;
                }

            }
            catch (Exception ex)
            {
                // Any exception here, including one from the callbacks or the helpers, becomes a
                // logged false.
                Log($"步骤: {stepTitle}, 发送命令或接收响应时发生错误: {ex.Message}");

                return false;
            }
           
        }

        /// <summary>
        /// 日志输出
        /// </summary>
        /// <param name="message">提示的内容</param>
        public void Log(string message)
        {
            //写入显示数据
            form.AddLog(message);
        }
    }
}
