/*
 * Holds one update step's retry counter together with the request and error frames, which are
 * built once at construction.
 */
using System;

namespace Renrano.ForWinform
{
    // 步骤类，封装每一步的信息
    public class UpdateStep
    {
        public string Title { get; set; }
        public bool Success { get; set; }
        public int RetryCount { get; set; }
        public int MaxRetries { get; set; }
        public uint FileCRC { get; set; }
        public uint FileLength { get; set; }
        public uint chunkSize { get; set; }
        public int DelayMs { get; set; } // 每步的延迟时间 
        public byte[] MessageToSend { get; set; }
        public byte[] Error { get; set; }

        public int maxAttempts { get; set; } = 500;

        public UpdateStep(string stepTitle, int maxRetries, int delayMs,
            byte[] essageToSend,
            byte slaveid ,ushort IndexFrame, byte SetBuad, byte FileType, byte OriginalBuad, uint FileLength, uint FileCRC)
        {
            Title = stepTitle;
            Success = false;
            RetryCount = 0;
            MaxRetries = maxRetries;
            DelayMs = delayMs;
            // The title with its spaces removed must name a ModbusCommand member exactly, so "A B"
            // parses as "AB"; a title with no matching member throws ArgumentException.
            ModbusCommand modbusCommand = (ModbusCommand)Enum.Parse(typeof(ModbusCommand), stepTitle.Replace(" ", ""));
            // Item1 becomes the bytes to send, and Item2 becomes the bytes stored in Error.
            var value = ModbusCreate.GetModbusSend(modbusCommand, slaveid, IndexFrame, SetBuad, FileType, OriginalBuad, FileLength, FileCRC);
            MessageToSend = UpdaterHelpers.StrToHexByte(value.Item1);
            Error = UpdaterHelpers.StrToHexByte(value.Item2);
        }

        public void MarkSuccess() => Success = true;
        public void IncrementRetryCount() => ++RetryCount;
        /// <summary>
        /// With MaxRetries 3, retrying is allowed while RetryCount is 0, 1 or 2.
        /// </summary>
        public bool ShouldRetry() => RetryCount < MaxRetries;
    }
}
