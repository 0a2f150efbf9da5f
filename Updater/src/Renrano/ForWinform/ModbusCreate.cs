/*
 * Builds Modbus RTU frames for each step of a device update, either as strings of uppercase
 * two-digit hex bytes joined by spaces or, for file data, as raw byte arrays. GetModbusSend and
 * GetModbusResponses are the public entry points. Each maps a ModbusCommand to fixed register,
 * value or sub-command numbers and passes them to GetSend for the request or to GetSuccessResponse
 * for the expected reply. Each also pairs that result with a failure reply from
 * GetFailureResponse. SendFileData cuts a file into numbered 0x17/0x05 frames. Every frame ends
 * with two CRC bytes that CRCHelper.CRCHL computes over all the bytes before them.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace Renrano.ForWinform
{
    /// <summary>
    /// Holds no state, and every call builds fresh arrays, so the methods can be called in any
    /// order.
    /// </summary>
    public static class ModbusCreate
    {
        /// <summary>
        /// Builds the reply the device should send back for a command. Each case reads only some of
        /// the arguments, and GetModbusResponses passes zero for the others. A command not listed
        /// throws ArgumentException before any CRC work.
        /// </summary>
        private static string GetSuccessResponse(ModbusCommand command, byte slaveid,
ushort register, ushort data, byte subCommand, ushort dataLength,
uint fileLength, uint fileCRC, ushort IndexFrame)
        {
            byte[] successMessageBytes;

            switch (command)
            {
                // Write-single-register echo of 8 bytes: slave, 0x06, register, value, CRC. For
                // 保存波特率 on slave 1 the first six bytes are 01 06 00 02 00 01.
                case ModbusCommand.保存波特率:
                case ModbusCommand.设置波特率:
                case ModbusCommand.进入烧录模式:
                case ModbusCommand.恢复波特率:
                    successMessageBytes = new byte[8];
                    successMessageBytes[0] = slaveid;
                    successMessageBytes[1] = (byte)0x06;
                    // BitConverter gives the low byte first on a little-endian host, and Reverse
                    // makes it high byte first as the frame needs. Register 0x001F is written as
                    // 00 1F into bytes 2 and 3.
                    Array.Copy(BitConverter.GetBytes(register).Reverse().ToArray(), 0, successMessageBytes, 2, 2);
                    Array.Copy(BitConverter.GetBytes(data).Reverse().ToArray(), 0, successMessageBytes, 4, 2);
                    break;

                // Sub-command reply of 9 bytes: slave, 0x17, subCommand, dataLength in bytes 3–4,
                // two more bytes in 5–6, and the CRC in 7–8.
                case ModbusCommand.发送文件长度:
                case ModbusCommand.发送文件CRC校验值:
                case ModbusCommand.擦除Flash:
                case ModbusCommand.发送文件结束:
                    successMessageBytes = new byte[9];
                    successMessageBytes[0] = slaveid;
                    successMessageBytes[1] = (byte)0x17;
                    successMessageBytes[2] = subCommand;
                    Array.Copy(BitConverter.GetBytes(dataLength).Reverse().ToArray(), 0, successMessageBytes, 3, 2);
                    // fileCRC is a uint, so GetBytes gives four bytes, and the first two after
                    // Reverse are its upper 16 bits. GetModbusResponses passes 0, so bytes 5–6
                    // come out as 00 00.
                    Array.Copy(BitConverter.GetBytes(fileCRC).Reverse().ToArray(), 0, successMessageBytes, 5, 2);
                    break;

                // Same 9-byte layout, but bytes 5–6 echo the frame index, so IndexFrame 3 gives 00
                // 03.
                case ModbusCommand.发送升级文件数据:
                    successMessageBytes = new byte[9];
                    successMessageBytes[0] = slaveid;
                    successMessageBytes[1] = (byte)0x17;
                    successMessageBytes[2] = subCommand;
                    Array.Copy(BitConverter.GetBytes(dataLength).Reverse().ToArray(), 0, successMessageBytes, 3, 2);
                    Array.Copy(BitConverter.GetBytes(IndexFrame).Reverse().ToArray(), 0, successMessageBytes, 5, 2);
                    break;
                // Read-register layout of 8 bytes: slave, function 0x03, register, value, CRC.
                case ModbusCommand.查询进度:
                    successMessageBytes = new byte[8];
                    successMessageBytes[0] = slaveid;
                    successMessageBytes[1] = (byte)0x03;
                    Array.Copy(BitConverter.GetBytes(register).Reverse().ToArray(), 0, successMessageBytes, 2, 2);
                    Array.Copy(BitConverter.GetBytes(data).Reverse().ToArray(), 0, successMessageBytes, 4, 2);
                    break;
                // Same layout as 查询进度; only the register and value that the caller passes differ.
                case ModbusCommand.升级长度:
                    successMessageBytes = new byte[8];
                    successMessageBytes[0] = slaveid;
                    successMessageBytes[1] = (byte)0x03;
                    Array.Copy(BitConverter.GetBytes(register).Reverse().ToArray(), 0, successMessageBytes, 2, 2);
                    Array.Copy(BitConverter.GetBytes(data).Reverse().ToArray(), 0, successMessageBytes, 4, 2);
                    break;
                default:
                    throw new ArgumentException("Invalid Modbus command");
            }

            // 计算CRC并附加到消息上
            byte[] crcBytes = new byte[2];
            // The CRC covers every byte except the two slots left at the end, so each case must
            // size its array two bytes longer than its content.
            byte[] crcInputData = successMessageBytes.Take(successMessageBytes.Length - 2).ToArray();
            // CRCHL returns the two CRC bytes as hex strings. Each is parsed in base 16, then
            // crcResult[0] goes into the next-to-last byte and crcResult[1] into the last.
            string[] crcResult = ShineBus.SerialPortHelper.CRCHelper.CRCHL(crcInputData);

            crcBytes[0] = (byte)Convert.ToInt32(crcResult[0], 16);
            crcBytes[1] = (byte)Convert.ToInt32(crcResult[1], 16);
            Array.Copy(crcBytes, 0, successMessageBytes, (successMessageBytes.Length - 2), 2);
            // The result looks like "01 06 00 02 00 01" followed by the two CRC pairs.
            return string.Join(" ", successMessageBytes.Select(b => b.ToString("X2")));
        }

        /// <summary>
        /// Builds the request frame sent to the device, using the same slave, function and CRC
        /// rules as GetSuccessResponse. Only the 0x17 sub-command cases differ in size or content
        /// from the expected replies.
        /// </summary>
        private static string GetSend(ModbusCommand command, byte slaveid,
ushort register, ushort data, byte subCommand, ushort dataLength,
uint fileLength, uint fileCRC, ushort IndexFrame)
        {
            byte[] successMessageBytes;

            switch (command)
            {
                // These requests are byte for byte the same as the replies GetSuccessResponse
                // builds for them.
                case ModbusCommand.保存波特率:
                case ModbusCommand.设置波特率:
                case ModbusCommand.进入烧录模式:
                case ModbusCommand.恢复波特率:
                    successMessageBytes = new byte[8];
                    successMessageBytes[0] = slaveid;
                    successMessageBytes[1] = (byte)0x06;
                    Array.Copy(BitConverter.GetBytes(register).Reverse().ToArray(), 0, successMessageBytes, 2, 2);
                    Array.Copy(BitConverter.GetBytes(data).Reverse().ToArray(), 0, successMessageBytes, 4, 2);
                    break;

                // Sends the file length as a full 32-bit value, so the frame is 11 bytes with
                // bytes 5–8 holding fileLength high byte first. For slave 1 and length 0x00012345
                // the bytes before the CRC are 01 17 02 00 04 00 01 23 45.
                case ModbusCommand.发送文件长度:
                    successMessageBytes = new byte[11];
                    successMessageBytes[0] = slaveid;
                    successMessageBytes[1] = (byte)0x17;
                    successMessageBytes[2] = subCommand;
                    Array.Copy(BitConverter.GetBytes(dataLength).Reverse().ToArray(), 0, successMessageBytes, 3, 2);
                    Array.Copy(BitConverter.GetBytes(fileLength).Reverse().ToArray(), 0, successMessageBytes, 5, 4);
                    break;
                // Same 11-byte layout as 发送文件长度, but bytes 5–8 carry all four bytes of fileCRC.
                case ModbusCommand.发送文件CRC校验值:
                    successMessageBytes = new byte[11];
                    successMessageBytes[0] = slaveid;
                    successMessageBytes[1] = (byte)0x17;
                    successMessageBytes[2] = subCommand;
                    Array.Copy(BitConverter.GetBytes(dataLength).Reverse().ToArray(), 0, successMessageBytes, 3, 2);
                    Array.Copy(BitConverter.GetBytes(fileCRC).Reverse().ToArray(), 0, successMessageBytes, 5, 4);
                    break;
                // A 9-byte frame with zeros in bytes 5–6: GetBytes(0) on an int gives four zero
                // bytes, and only two of them are copied.
                case ModbusCommand.擦除Flash:
                case ModbusCommand.发送文件结束:
                    successMessageBytes = new byte[9];
                    successMessageBytes[0] = slaveid;
                    successMessageBytes[1] = (byte)0x17;
                    successMessageBytes[2] = subCommand;
                    Array.Copy(BitConverter.GetBytes(dataLength).Reverse().ToArray(), 0, successMessageBytes, 3, 2);
                    Array.Copy(BitConverter.GetBytes(0).Reverse().ToArray(), 0, successMessageBytes, 5, 2);
                    break;

                // Holds only the header and the frame index, with no file bytes; SendFileData
                // builds the frames that carry file contents.
                case ModbusCommand.发送升级文件数据:
                    successMessageBytes = new byte[9];
                    successMessageBytes[0] = slaveid;
                    successMessageBytes[1] = (byte)0x17;
                    successMessageBytes[2] = subCommand;
                    Array.Copy(BitConverter.GetBytes(dataLength).Reverse().ToArray(), 0, successMessageBytes, 3, 2);
                    Array.Copy(BitConverter.GetBytes(IndexFrame).Reverse().ToArray(), 0, successMessageBytes, 5, 2);
                    break;

                case ModbusCommand.查询进度:
                    successMessageBytes = new byte[8];
                    successMessageBytes[0] = slaveid;
                    successMessageBytes[1] = (byte)0x03;
                    Array.Copy(BitConverter.GetBytes(register).Reverse().ToArray(), 0, successMessageBytes, 2, 2);
                    Array.Copy(BitConverter.GetBytes(data).Reverse().ToArray(), 0, successMessageBytes, 4, 2);
                    break;

                case ModbusCommand.升级长度:
                    successMessageBytes = new byte[8];
                    successMessageBytes[0] = slaveid;
                    successMessageBytes[1] = (byte)0x03;
                    Array.Copy(BitConverter.GetBytes(register).Reverse().ToArray(), 0, successMessageBytes, 2, 2);
                    Array.Copy(BitConverter.GetBytes(data).Reverse().ToArray(), 0, successMessageBytes, 4, 2);
                    break;
                default:
                    throw new ArgumentException("Invalid Modbus command");
            }

            // 计算CRC并附加到消息上
            byte[] crcBytes = new byte[2];
            // The CRC is computed as in GetSuccessResponse, here over the request bytes.
            byte[] crcInputData = successMessageBytes.Take(successMessageBytes.Length - 2).ToArray();
            string[] crcResult = ShineBus.SerialPortHelper.CRCHelper.CRCHL(crcInputData);

            crcBytes[0] = (byte)Convert.ToInt32(crcResult[0], 16);
            crcBytes[1] = (byte)Convert.ToInt32(crcResult[1], 16);
            Array.Copy(crcBytes, 0, successMessageBytes, (successMessageBytes.Length - 2), 2);
            return string.Join(" ", successMessageBytes.Select(b => b.ToString("X2")));
        }

        /// <summary>
        /// Function codes 0x06, 0x03 and 0x86 give the code with the high bit set; 0x17 and 0x96
        /// give 0x97. Any other addr returns an empty string.
        /// </summary>
        private static string GetFailureResponse(ModbusCommand command, byte slaveid, byte addr)
        {
            // Builds 5 bytes: slave, the function with bit 7 set, code 0x01, then a CRC over the
            // first three bytes. For slave 1 and addr 0x03 those three bytes are 01 83 01.
            if (addr == 0x86 || addr == 0x06 || addr == 0x03)
            {
                var messageBytesWithCRC1 = new byte[5]
                {
                slaveid, (byte)(addr | 0x80), 0x01, 0x00, 0x00
                };

                // 计算CRC并附加到消息上
                byte[] crcBytes1 = new byte[2];
                byte[] crcInputData1 = messageBytesWithCRC1.Take(messageBytesWithCRC1.Length - 2).ToArray();
                string[] crcResult1 = ShineBus.SerialPortHelper.CRCHelper.CRCHL(crcInputData1);

                crcBytes1[0] = (byte)Convert.ToInt32(crcResult1[0], 16);
                crcBytes1[1] = (byte)Convert.ToInt32(crcResult1[1], 16);
                Array.Copy(crcBytes1, 0, messageBytesWithCRC1, (messageBytesWithCRC1.Length - 2), 2);
                return string.Join(" ", messageBytesWithCRC1.Select(b => b.ToString("X2")));
            }
            else if (addr == 0x96 || addr == 0x17)
            {
                return GetFailureResponse2(command, slaveid, addr);
            }
            else
            {
                // Within this class every call passes 0x06, 0x03 or 0x17, so none of them reaches
                // this branch.
                return string.Empty;
            }
        }

        /// <summary>
        /// Builds the failure reply for sub-command traffic; for slave 1 the bytes before the CRC
        /// are 01 97 01.
        /// </summary>
        private static string GetFailureResponse2(ModbusCommand command, byte slaveid, byte addr)
        {
            // The function byte is 0x97 for addr 0x96 as for 0x17, and the command
            // and addr arguments are not read.
            var messageBytesWithCRC1 = new byte[5]
            {
                slaveid, 0x97, 0x01, 0x00, 0x00
            };

            // 计算CRC并附加到消息上
            byte[] crcBytes1 = new byte[2];
            byte[] crcInputData1 = messageBytesWithCRC1.Take(messageBytesWithCRC1.Length - 2).ToArray();
            string[] crcResult1 = ShineBus.SerialPortHelper.CRCHelper.CRCHL(crcInputData1);

            crcBytes1[0] = (byte)Convert.ToInt32(crcResult1[0], 16);
            crcBytes1[1] = (byte)Convert.ToInt32(crcResult1[1], 16);
            Array.Copy(crcBytes1, 0, messageBytesWithCRC1, (messageBytesWithCRC1.Length - 2), 2);
            return string.Join(" ", messageBytesWithCRC1.Select(b => b.ToString("X2")));
        }

        /// <summary>
        /// Returns the expected success reply and failure reply for one command as a pair of hex
        /// strings. SetBuad, FileType and OriginalBuad become register values, IndexFrame becomes
        /// the echoed frame number, and ChunckSize sets the echoed data length. A command not
        /// listed throws ArgumentException.
        /// </summary>
        public static (string successResponse, string failureResponse) GetModbusResponses(ModbusCommand command, byte slaveid, ushort IndexFrame, byte SetBuad, byte FileType, byte OriginalBuad, int ChunckSize)
        {
            string successResponse = string.Empty;
            string failureResponse = string.Empty;

            switch (command)
            {
                case ModbusCommand.保存波特率:
                    successResponse = GetSuccessResponse(command, slaveid, 0x0002, 0x0001, 0x00, 0x0000, 0x00000000, 0x00000000, 0x0000);
                    failureResponse = GetFailureResponse(command, slaveid, 0x06);
                    break;
                case ModbusCommand.设置波特率:
                    successResponse = GetSuccessResponse(command, slaveid, 0x0016, SetBuad, 0x00, 0x0000, 0x00000000, 0x00000000, 0x0000);
                    failureResponse = GetFailureResponse(command, slaveid, 0x06);

                    break;
                case ModbusCommand.进入烧录模式:
                    successResponse = GetSuccessResponse(command, slaveid, 0x001F, FileType, 0x00, 0x0000, 0x00000000, 0x00000000, 0x0000);
                    failureResponse = GetFailureResponse(command, slaveid, 0x06);
                    break;
                case ModbusCommand.发送文件长度:
                    // Sub-commands 0x02 to 0x06 identify the file steps; each expects an echoed
                    // data length of 2 and zeros after it.
                    successResponse = GetSuccessResponse(command, slaveid, 0x00, 0x0, 0x02, 0x0002, 0x00000000, 0x00000000, 0x0000);
                    failureResponse = GetFailureResponse(command, slaveid, 0x17);

                    break;
                case ModbusCommand.发送文件CRC校验值:
                    successResponse = GetSuccessResponse(command, slaveid, 0x00, 0x0, 0x03, 0x0002, 0x00000000, 0x00000000, 0x0000);
                    failureResponse = GetFailureResponse(command, slaveid, 0x17);

                    break;
                case ModbusCommand.擦除Flash:
                    successResponse = GetSuccessResponse(command, slaveid, 0x00, 0x0, 0x04, 0x0002, 0x00000000, 0x00000000, 0x0000);
                    failureResponse = GetFailureResponse(command, slaveid, 0x17);
                    break;
                case ModbusCommand.发送升级文件数据:
                    // The expected data length is ChunckSize * 2 + 2 cast to ushort, so 256 gives
                    // 514, written as 02 02. ChunckSize 32767 or more wraps when cast.
                    successResponse = GetSuccessResponse(command, slaveid, 0x00, 0x0, 0x05, (ushort)((ChunckSize * 2) + 2), 0x00000000, 0x00000000, IndexFrame);
                    failureResponse = GetFailureResponse(command, slaveid, 0x17);
                    break;
                case ModbusCommand.发送文件结束:
                    successResponse = GetSuccessResponse(command, slaveid, 0x00, 0x0, 0x06, 0x0002, 0x00000000, 0x00000000, 0x0000);
                    failureResponse = GetFailureResponse(command, slaveid, 0x17);
                    break;
                case ModbusCommand.查询进度:
                    // Register 31 is 0x001F, the register that 进入烧录模式 writes, read here with value
                    // 1.
                    successResponse = GetSuccessResponse(command, slaveid, 31, 0x0001, 0x00, 0x0000, 0x00000000, 0x00000000, 0x0000);
                    failureResponse = GetFailureResponse(command, slaveid, 0x03);
                    break;
                case ModbusCommand.升级长度:
                    successResponse = GetSuccessResponse(command, slaveid, 0x00C0, 0x0001, 0x00, 0x0000, 0x00000000, 0x00000000, 0x0000);
                    failureResponse = GetFailureResponse(command, slaveid, 0x03);
                    break;
                case ModbusCommand.恢复波特率:
                    successResponse = GetSuccessResponse(command, slaveid, 0x0016, OriginalBuad, 0x00, 0x0000, 0x00000000, 0x00000000, 0x0000);
                    // This failure reply is built from 0x03, so its function byte is 0x83.
                    failureResponse = GetFailureResponse(command, slaveid, 0x03);
                    break;
                default:
                    throw new ArgumentException("未知的 Modbus 命令");
            }
            return (successResponse, failureResponse);
        }

        /// <summary>
        /// Returns the request frame for one command together with the failure reply to expect,
        /// both as hex strings. FileLength and FileCRC both go to GetSend, and each file-info case
        /// writes only its own value.
        /// </summary>
        public static (string successResponse, string failureResponse) GetModbusSend(ModbusCommand command, byte slaveid, ushort IndexFrame, byte SetBuad, byte FileType, byte OriginalBuad, uint FileLength, uint FileCRC)
        {
            string successResponse = string.Empty;
            string failureResponse = string.Empty;

            switch (command)
            {
                case ModbusCommand.保存波特率:
                    successResponse = GetSend(command, slaveid, 0x0002, 0x0001, 0x00, 0x0000, 0x00000000, 0x00000000, 0x0000);
                    failureResponse = GetFailureResponse(command, slaveid, 0x06);
                    break;
                case ModbusCommand.设置波特率:
                    successResponse = GetSend(command, slaveid, 0x0016, SetBuad, 0x00, 0x0000, 0x00000000, 0x00000000, 0x0000);
                    failureResponse = GetFailureResponse(command, slaveid, 0x06);

                    break;
                case ModbusCommand.进入烧录模式:
                    // Writes the file type to the debug output only; the frame is not changed.
                    System.Diagnostics.Debug.WriteLine("发送文件类型:" + FileType.ToString());
                    successResponse = GetSend(command, slaveid, 0x001F, FileType, 0x00, 0x0000, 0x00000000, 0x00000000, 0x0000);
                    failureResponse = GetFailureResponse(command, slaveid, 0x06);
                    break;
                case ModbusCommand.发送文件长度:
                    // dataLength 4 announces the four value bytes that follow it.
                    successResponse = GetSend(command, slaveid, 0x00, 0x0, 0x02, 0x0004, FileLength, FileCRC, 0x0000);
                    failureResponse = GetFailureResponse(command, slaveid, 0x17);

                    break;
                case ModbusCommand.发送文件CRC校验值:
                    successResponse = GetSend(command, slaveid, 0x00, 0x0, 0x03, 0x0004, FileLength, FileCRC, 0x0000);
                    failureResponse = GetFailureResponse(command, slaveid, 0x17);

                    break;
                case ModbusCommand.擦除Flash:
                    successResponse = GetSend(command, slaveid, 0x00, 0x0, 0x04, 0x0002, 0x00000000, 0x00000000, 0x0000);
                    failureResponse = GetFailureResponse(command, slaveid, 0x17);
                    break;
                case ModbusCommand.发送升级文件数据:
                    // The request built here has no file bytes and a fixed data length of 2.
                    successResponse = GetSend(command, slaveid, 0x00, 0x0, 0x05, 0x0002, 0x00000000, 0x00000000, IndexFrame);
                    failureResponse = GetFailureResponse(command, slaveid, 0x17);
                    break;
                case ModbusCommand.发送文件结束:
                    successResponse = GetSend(command, slaveid, 0x00, 0x0, 0x06, 0x0002, 0x00000000, 0x00000000, 0x0000);
                    failureResponse = GetFailureResponse(command, slaveid, 0x17);
                    break;
                case ModbusCommand.查询进度:
                    successResponse = GetSend(command, slaveid, 31, 0x0001, 0x00, 0x0000, 0x00000000, 0x00000000, 0x0000);
                    failureResponse = GetFailureResponse(command, slaveid, 0x03);
                    break;
                case ModbusCommand.升级长度:
                    successResponse = GetSend(command, slaveid, 0x00C0, 0x0001, 0x00, 0x0000, 0x00000000, 0x00000000, 0x0000);
                    failureResponse = GetFailureResponse(command, slaveid, 0x03);
                    break;
                case ModbusCommand.恢复波特率:
                    successResponse = GetSend(command, slaveid, 0x0016, OriginalBuad, 0x00, 0x0000, 0x00000000, 0x00000000, 0x0000);
                    // Here 恢复波特率 uses 0x06, so the failure reply's function byte is 0x86.
                    failureResponse = GetFailureResponse(command, slaveid, 0x06);
                    break;
                default:
                    throw new ArgumentException("未知的 Modbus 命令");
            }
            return (successResponse, failureResponse);
        }

        /// <summary>
        /// Splits data into pieces of at most frameSize bytes and returns one complete request
        /// frame per piece, in file order. Each frame has 9 + n bytes: addr, 0x17, 0x05, DATALEN,
        /// frame index, the n data bytes and a 2-byte CRC. Empty data gives an empty list, and a
        /// frameSize of 0 throws DivideByZeroException.
        /// </summary>
        public static List<byte[]> SendFileData(byte addr, byte[] data, int frameSize)
        {
            List<byte[]> listReturn = new List<byte[]>();
            // Ceiling division: 600 bytes with frameSize 256 gives (600 + 255) / 256 = 3 frames,
            // of 256, 256 and 88 bytes.
            int totalFrames = (data.Length + frameSize - 1) / frameSize;
            for (int i = 0; i < totalFrames; i++)
            {
                int start = i * frameSize;
                // Only the last piece can be short, because Math.Min stops it at the end of data.
                int end = Math.Min(start + frameSize, data.Length);
                int length = end - start;
                byte[] fileBlock = new byte[length];
                Array.Copy(data, start, fileBlock, 0, length);
                // The index is cast to ushort, so it wraps after 65535.
                ushort BYTESNB = (ushort)i;
                // DATALEN counts the data bytes plus the two index bytes. The 88-byte last piece
                // above gives 90, written 00 5A, in a frame 97 bytes long.
                ushort DATALEN = (ushort)(fileBlock.Length + 2);
                var messageBytesWithCRC = new byte[9 + fileBlock.Length];
                // 构造消息数组
                messageBytesWithCRC[0] = addr;
                messageBytesWithCRC[1] = (byte)0x17;
                messageBytesWithCRC[2] = (byte)0x05;
                // DATALEN 转换为字节并添加到消息数组中
                Array.Copy(BitConverter.GetBytes(DATALEN).Reverse().ToArray(), 0, messageBytesWithCRC, 3, 2);
                // BYTESNB 转换为字节并添加到消息数组中
                Array.Copy(BitConverter.GetBytes(BYTESNB).Reverse().ToArray(), 0, messageBytesWithCRC, 5, 2);
                // 数据部分添加到消息数组中
                Array.Copy(fileBlock, 0, messageBytesWithCRC, 7, fileBlock.Length);
                // 计算CRC并附加到消息上
                byte[] crcBytes = new byte[2];
                byte[] crcInputData = messageBytesWithCRC.Take(messageBytesWithCRC.Length - 2).ToArray();
                string[] crcResult = ShineBus.SerialPortHelper.CRCHelper.CRCHL(crcInputData);

                crcBytes[0] = (byte)Convert.ToInt32(crcResult[0], 16);
                crcBytes[1] = (byte)Convert.ToInt32(crcResult[1], 16);
                Array.Copy(crcBytes, 0, messageBytesWithCRC, (messageBytesWithCRC.Length - 2), 2);
                listReturn.Add(messageBytesWithCRC);
            }
            return listReturn;
        }

    }
}
