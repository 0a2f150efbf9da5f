/*
 * Runs a device update over a serial port as a fixed sequence of Modbus steps.
 * ShinebusUpdaterUsageAsync opens the port and wraps writing and reading it in two delegates that
 * it hands to ShinebusUpdater. It then builds UpdateStep objects and runs them by list position
 * through ExecuteStepAsync, which retries each step and honours the cancellation token. The port
 * switches to 38400 baud after the set-baud step, and a callback reports the frame size during the
 * upgrade-length step before the file is sent frame by frame. A finally block then tries to
 * restore the device baud rate and close the port unless IsBusy is set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using static ShineBus.SerialPortHelper.CRCHelper;

namespace Renrano.ForWinform
{
    public class Updater
    {
        /// <summary>
        /// Calls the setter with true when constructed and with false on Dispose, so inside a using
        /// block the flag stays set for exactly the body, even when the body throws.
        /// </summary>
        public class BusyDisposable : IDisposable
        {
            private readonly Action<bool> _busySetter;

            public BusyDisposable(Action<bool> busySetter)
            {
                _busySetter = busySetter;
                _busySetter(true);
            }

            public void Dispose() => _busySetter(false);
        }
        /// <summary>
        /// Frame size for file data. A run replaces it with the value reported during the
        /// upgrade-length step, and it keeps that value for later runs on the same instance.
        /// </summary>
        public uint chunkSize = 256;
        public Func<Task<bool>> sendCommandFunc = null;
        public Func<Task<bool>> receiveResponseFunc = null;
        /// <summary>
        /// Each run overwrites FileCRC and FileLength from the selected file before it builds any
        /// step.
        /// </summary>
        public uint FileCRC = 256;
        public uint FileLength = 256;
        public byte FileType = 1;
        public byte OriginalBuad = 0;
        public byte SetBuad = 1;

        public bool isBinFile = false;
        public string fileName = string.Empty;
        public string portName = string.Empty;
        public int baudRate = 9600;
        public Action Action;
        public bool isSendInitial = true;

        private readonly FrmUpdater form;
        /// <summary>
        /// True while a finally block is restoring the baud rate. Another run on this instance that
        /// reaches its own finally during that time only logs and skips its restore and port close.
        /// </summary>
        private bool IsBusy;

        public Updater(FrmUpdater form)
        {
            this.form = form;
        }

        private void Log(string message)
        {
            form.AddLog(message);
        }

        /// <summary>
        /// Returns the raw bytes of the file in an array sized from the stream length; the contents
        /// are not parsed.
        /// </summary>
        private byte[] readhexfile(string fdname)
        {
            using (FileStream fs = new FileStream(fdname, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                long size = fs.Length;
                byte[] array = new byte[size];
                fs.Read(array, 0, array.Length);
                return array;
            }
        }

        public async Task ShinebusUpdaterUsageAsync(CancellationToken cancellationToken)
        {
            // Slave address 1 is used for every step and every file frame.
            byte Slaveid = 0x01;
            var serialPort = new SerialPort
            {
                PortName = portName,
                BaudRate = baudRate,
                DataBits = 8,
                StopBits = StopBits.One,
                Parity = Parity.None
            };
            // Called before the try, so if the port fails to open the exception goes to the caller
            // and no restore step runs.
            serialPort.Open();

            // Writes the whole frame at once and returns true whenever Write returns; a write
            // error surfaces as an exception.
            Func<byte[], Task<bool>> sendCommandFunc = async (command) =>
            {
                serialPort.Write(command, 0, command.Length);
                ModbusPackHelper.Pack1(command, "发送");
                FrmUpdater.WriteMessage(command.ToList(), true);
                return true;
            };

            Func<Task<byte[]>> receiveResponseFunc = async () =>
            {
                // Takes only the bytes already buffered, without waiting, so it returns an empty
                // array when nothing has arrived yet.
                int responseLength = serialPort.BytesToRead;
                byte[] responseBuffer = new byte[responseLength];
                // Mono's Read waits for data even for a count of 0 (.NET returns at once), so an
                // empty buffer is not read.
                if (responseLength > 0) serialPort.Read(responseBuffer, 0, responseLength);

                if (responseBuffer.Length != 0)
                {
                    ModbusPackHelper.Pack1(responseBuffer, "接收");
                    FrmUpdater.WriteMessage(responseBuffer.ToList(), false);
                }
                return responseBuffer;
            };



            var updater = new ShinebusUpdater(sendCommandFunc, receiveResponseFunc, chunkSize, FileCRC, FileLength, FileType, OriginalBuad, SetBuad ,isBinFile, fileName, form);

            List<UpdateStep> steps = new List<UpdateStep>();
            try
            {
                byte[] fileData = readhexfile(fileName);
                FileInfo fileInfoBlock = new FileInfo(fileName);
                long fileLength = fileInfoBlock.Length;
                // The CRC text is padded to eight hex digits, four byte pairs. Reversing the bytes
                // lets BitConverter.ToUInt32 on a little-endian host read the number the text
                // spells, so "00012345" becomes 0x00012345.
                string strCrc32 = CRC32.GetFileCRC32(fileName).PadLeft(8, '0');
                byte[] CrcArray = UpdaterHelpers.StrToHexByte(strCrc32).Reverse().ToArray();
                var crc = BitConverter.ToUInt32(CrcArray, 0);
                FileCRC = crc;
                FileLength = (uint)fileLength;
                // Later code reads steps by index, so the order of these Adds fixes what each
                // index means: 0–6 here, 7 for file data, 8 for end of file, 9 for the progress
                // query and 10 for restoring the baud rate.
                steps.Add(new UpdateStep(ModbusCommand.保存波特率.ToString(), 100, 10, null,Slaveid, 0, SetBuad, FileType, OriginalBuad, FileLength, FileCRC));
                steps.Add(new UpdateStep(ModbusCommand.设置波特率.ToString(), 100, 10, null, Slaveid, 0, SetBuad, FileType, OriginalBuad, FileLength, FileCRC));
                steps.Add(new UpdateStep(ModbusCommand.进入烧录模式.ToString(), 100, 10, null, Slaveid, 0, SetBuad, FileType, OriginalBuad, FileLength, FileCRC));
                steps.Add(new UpdateStep(ModbusCommand.发送文件长度.ToString(), 100, 10, null, Slaveid, 0, SetBuad, FileType, OriginalBuad, FileLength, FileCRC));
                steps.Add(new UpdateStep(ModbusCommand.发送文件CRC校验值.ToString(), 10, 10, null, Slaveid, 0, SetBuad, FileType, OriginalBuad, FileLength, FileCRC));
                steps.Add(new UpdateStep(ModbusCommand.擦除Flash.ToString(), 100, 10, null, Slaveid, 0, SetBuad, FileType, OriginalBuad, FileLength, FileCRC));
                steps.Add(new UpdateStep(ModbusCommand.升级长度.ToString(), 100, 10, null, Slaveid, 0, SetBuad, FileType, OriginalBuad, FileLength, FileCRC));
                // Any failure among the first six steps ends the run, and the finally block then
                // tries to restore the baud rate.
                for (int i = 0; i < 6; i++)
                {
                    if (!await ExecuteStepAsync(steps[i], updater, cancellationToken))
                    {
                        return;
                    }
                    // Once 设置波特率 (index 1) has succeeded, the host switches to 38400 so that the
                    // remaining steps use the new rate.
                    if (i == 1)
                    {
                        serialPort.BaudRate = 38400;
                    }
                }

                // The result of this step is not checked; if the callback is never invoked,
                // chunkSize keeps its earlier value.
                await ExecuteStepAsync(steps[6], updater, cancellationToken, fileLen =>
                {
                    chunkSize = (uint)fileLen;
                    Log($"当前需要设置的文件长度是{chunkSize}");
                });

                steps.Add(new UpdateStep(ModbusCommand.发送升级文件数据.ToString(), 10, 10, null, Slaveid, 0, SetBuad, FileType, OriginalBuad, FileLength, FileCRC));
                List<byte[]> list = ModbusCreate.SendFileData(Slaveid, fileData, (int)chunkSize);
                int totalFrames = list.Count;

                for (int i = 0; i < totalFrames; i++)
                {
                    // steps[7] is reused for every frame. Resetting Success and RetryCount makes
                    // ExecuteStepAsync send the new frame and gives that frame the full retry
                    // budget.
                    steps[7].Success = false;
                    steps[7].RetryCount = 0;
                    steps[7].MessageToSend = list[i];
                    // A frame that fails all of its retries stops the update before the
                    // end-of-file command is sent.
                    steps[7].Success = await ExecuteStepAsync(steps[7], updater, cancellationToken);
                    if (!steps[7].Success)
                    {
                        return;
                    }

                    int currentFrameIndex = i + 1;
                    // After frame 1 of 3, for example, this logs 33.33%.
                    double percentage = (double)currentFrameIndex / totalFrames * 100;
                    Log($"步骤: 发送升级文件数据, 进度: {percentage:F2}% ({currentFrameIndex}/{totalFrames})");
                }

                steps.Add(new UpdateStep(ModbusCommand.发送文件结束.ToString(), 50, 10, null, Slaveid, 0, SetBuad, FileType, OriginalBuad, FileLength, FileCRC));
                steps.Add(new UpdateStep(ModbusCommand.查询进度.ToString(), 60000, 1000, null, Slaveid, 0, SetBuad, FileType, OriginalBuad, FileLength, FileCRC));
                steps.Add(new UpdateStep(ModbusCommand.恢复波特率.ToString(), 50, 10, null, Slaveid, 0, SetBuad, FileType, OriginalBuad, FileLength, FileCRC));
                // The results of the last three steps are ignored, and the cancellation token can
                // cut short the 3000 ms pause between the end-of-file step and the progress query.
                await ExecuteStepAsync(steps[8], updater, cancellationToken);
                await Task.Delay(3000, cancellationToken);
                await ExecuteStepAsync(steps[9], updater, cancellationToken);
                await ExecuteStepAsync(steps[10], updater, cancellationToken);
                serialPort.BaudRate = 9600;
            }
            catch (OperationCanceledException)
            {
                Log("操作已取消");
            }
            catch (Exception ex)
            {
                Log("发生错误: " + ex.Message);
            }
            finally
            {
                // The restore in the finally block uses a new step with maxAttempts 50 and a
                // default token, so it is sent even when the run was cancelled. It goes out at
                // whatever rate the port has at that point.
                if (!IsBusy)
                {
                    using (new BusyDisposable(value => IsBusy = value))
                    {
                        try
                        {
                            UpdateStep step = new UpdateStep(ModbusCommand.恢复波特率.ToString(), 1, 10, null, Slaveid, 0, SetBuad, FileType, OriginalBuad, FileLength, FileCRC);
                            step.maxAttempts = 50;
                            var newToken = default(CancellationToken);
                            await ExecuteStepAsync(step, updater, newToken);
                            // The host goes back to 9600 only if ExecuteStepAsync returns without
                            // throwing.
                            serialPort.BaudRate = 9600;
                        }
                        catch (Exception ex)
                        {
                            Log("恢复波特率时发生错误: " + ex.Message);
                        }
                        finally
                        {
                            // The port is closed whether or not the restore succeeded.
                            if (serialPort.IsOpen)
                            {
                                serialPort.Close();
                            }
                        }
                    }
                }
                else
                {
                    Log("恢复波特率进行...");
                }
            }
        }

        /// <summary>
        /// Sends a step until it succeeds or ShouldRetry returns false, logs each retry and the
        /// final outcome, and returns Success. A step whose Success is already true is not sent at
        /// all. Each attempt runs SendCommandAsync on the thread pool and passes getFileLen through
        /// to it.
        /// </summary>
        private static async Task<bool> ExecuteStepAsync(UpdateStep step, ShinebusUpdater updater, CancellationToken cancellationToken, Action<int> getFileLen = null)
        {
            while (!step.Success && step.ShouldRetry())
            {
                // Checked before each attempt, so cancellation takes effect between retries as
                // well as during the delay.
                cancellationToken.ThrowIfCancellationRequested();
                step.Success = await Task.Run(async () => await updater.SendCommandAsync(step.MessageToSend, step.Title, step, getFileLen));
                if (!step.Success)
                {
                    step.IncrementRetryCount();
                    // Logged after IncrementRetryCount, so the number shown already includes this
                    // failure.
                    updater.Log($"步骤: {step.Title}, 尝试 {step.RetryCount + 1} ");
                    await Task.Delay(step.DelayMs, cancellationToken);
                }
            }
            if (!step.Success)
            {
                updater.Log($"步骤: {step.Title}, 成功: {step.Success}, 最大重试次数达到: {step.MaxRetries}");
            }
            else
            {
                updater.Log($"步骤: {step.Title}, 成功: {step.Success}, 尝试次数: {step.RetryCount + 1}");
            }
            if (step.MessageToSend != null)
            {
                updater.Log($"步骤: {step.Title}");
            }
            else
            {
                updater.Log($"步骤: {step.Title}, 发送的数据: 无");
            }

            return step.Success;
        }
    }

}
