/*
 * Holds plain data for the updater UI: LogEntry pairs a message with a timestamp string, and
 * UpdateStep describes one step of an upgrade run. At construction an UpdateStep builds its
 * outgoing frame and error frame from its title and parameters through ModbusCreate.GetModbusSend.
 * Afterwards it tracks success and a retry count, which ShouldRetry compares against MaxRetries.
 */
using Renrano.Shinebus.Helper;
using Renrano.Shinebus;
using System;
using static Renrano.Shinebus.PCANFileUpdater;
using static UpdaterHelpers;

namespace Renrano.ForWinform
{
public class LogEntry
    {
        public string Message { get; set; }
        public string Timestamp { get; set; }
    }
   public class UpdateStep
    {
        public string Title { get; set; }
        public bool Success { get; set; }
        public int RetryCount { get; set; }
        public int MaxRetries { get; set; }
    public uint FileCRC { get; set; }
    public uint FileLength { get; set; }
    /// <summary>
    /// ShinebusUpdater reads this frame size when it builds the expected reply and overwrites it
    /// after a length query; the constructor does not set it, so it starts at 0.
    /// </summary>
    public uint chunkSize { get; set; }
    public int DelayMs { get; set; }
        public byte[] MessageToSend { get; set; }
        public byte[] Error { get; set; }
    public int maxAttempts { get; set; } = 2; // 最大尝试次数
    /// <summary>
    /// 升级相关消息
    /// </summary>
    /// <param name="stepTitle">消息头</param>
    /// <param name="maxRetries">重发次数</param>
    /// <param name="delayMs">延时时间</param>
    /// <param name="essageToSend">pc端发出消息</param>
    public UpdateStep(string stepTitle, int maxRetries, int delayMs, byte[] essageToSend, byte slaveid, ushort IndexFrame, byte SetBuad, byte FileType, byte OriginalBuad, uint FileLength, uint FileCRC)
        {
        this.Title = stepTitle;
        this.Success = false;
            this.RetryCount = 0;
        this.MaxRetries = maxRetries;
        this.DelayMs = delayMs;
      // The title with spaces removed must match a ModbusCommand member name exactly, or
      // Enum.Parse throws ArgumentException and no step is created.
      var temp= (ModbusCommand)Enum.Parse(typeof(ModbusCommand), stepTitle.Replace(" ", ""));
        // The FileLength and FileCRC parameters shadow the properties of the same names, so they
        // feed only this call and the properties stay at 0.
        var response = ModbusCreate.GetModbusSend(
            temp,
            slaveid,
            IndexFrame,
            SetBuad,
            FileType,
            OriginalBuad,
            FileLength,
            FileCRC);
        //发送命令
        this.MessageToSend = UpdaterHelpers.StrToHexByte(response.Item1);
        // Item1 is the command text to send and Item2 the error text; both become byte arrays
        // here.
        this.Error = UpdaterHelpers.StrToHexByte(response.Item2);
    }

    /// <summary>
    /// 标记成功
    /// </summary>
    public void MarkSuccess()
        {
        this.Success = true;
        }

    /// <summary>
    /// 增加重试计数
    /// </summary>
    public void IncrementRetryCount()
        {
        this.RetryCount++;
        }

    /// <summary>
    /// 判断是否可以重试
    /// </summary>
    /// <returns></returns>
    public bool ShouldRetry()
        {
        // With MaxRetries 3, retries are allowed while RetryCount is 0, 1 or 2; MaxRetries 0
        // allows none.
        return this.RetryCount < this.MaxRetries;
    }
    }
}
