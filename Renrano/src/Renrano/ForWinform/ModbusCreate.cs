/*
 * Builds Modbus frames for a fixed set of ModbusCommand steps and renders each as uppercase
 * two-digit hex bytes separated by single spaces. GetModbusSend and GetModbusResponses map each
 * command to fixed register, value and sub-command numbers. They pass these to GetSend for the
 * outgoing request or to GetSuccessResponse for the expected reply. Each result is paired with an
 * exception reply from GetFailureResponse. Every frame is written field by field, high byte first,
 * and closed with a two-byte CRC from CRCHelper.CRCHL over all preceding bytes. Only the expected
 * reply is re-split into 8-byte transport frames by ModbusPackHelper.Pack1, while SendFileData
 * cuts a byte array into numbered 0x17/0x05 data frames.
 */
using Renrano.Core.Protocol.Modbus;
using ShineBus.SerialPortHelper;
using SunnyUI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Cryptography;

namespace Renrano.ForWinform
{
    /// <summary>
    /// Holds no state: every method builds new arrays from its arguments alone, so calls can be
    /// made in any order and repeated calls with equal arguments give equal strings.
    /// </summary>
    public static class ModbusCreate
    {
        /// <summary>
        /// 创建成功响应
        /// </summary>
        /// <param name="command">Modbus功能码</param>
        /// <param name="slaveid">从机地址</param>
        /// <param name="register">寄存器地址</param>
        /// <param name="data">数据值</param>
        private static string GetSuccessResponse(ModbusCommand command, byte slaveid, ushort register, ushort data, byte subCommand, ushort dataLength, uint fileLength, uint fileCRC, ushort IndexFrame)
        {
            // The result is built in three steps: a per-command frame layout, the CRC written into
            // the frame's last two bytes, then the whole frame split by Pack1 and flattened back
            // into one hex string.
            byte[] response;
            switch (command)
            {
                // Function 6 layout, 8 bytes: slave id, 0x06, register (2 bytes), value (2 bytes),
                // CRC (2 bytes); e.g. slave 1, register 2, value 1 gives 01 06 00 02 00 01 before
                // the CRC.
                case ModbusCommand.保存波特率:
                case ModbusCommand.设置波特率:
                case ModbusCommand.进入烧录模式:
                case ModbusCommand.恢复波特率:
                    response = new byte[8];
                    response[0] = (slaveid);
                    response[1] = (6);
                    // BitConverter returns the host's byte order; reversing it puts the high byte
                    // first on a little-endian host, the order Modbus fields use.
                    Array.Copy(BitConverter.GetBytes(register).Reverse().ToArray(), 0, response, 2, 2);
                    Array.Copy(BitConverter.GetBytes(data).Reverse().ToArray(), 0, response, 4, 2);
                    break;
                case ModbusCommand.发送文件长度:
                case ModbusCommand.发送文件CRC校验值:
                case ModbusCommand.擦除Flash:
                case ModbusCommand.发送文件结束:
                    // Function 23 (0x17) layout, 9 bytes: slave id, 0x17, sub-command, two-byte
                    // length, two-byte value, CRC.
                    response = new byte[9];
                    response[0] = (slaveid);
                    response[1] = (23);
                    response[2] = (subCommand);
                    Array.Copy(BitConverter.GetBytes(dataLength).Reverse().ToArray(), 0, response, 3, 2);
                    // fileCRC is a uint, so GetBytes yields four bytes and only the first two of
                    // the reversed array (its upper 16 bits) are copied; GetModbusResponses passes
                    // 0, so these two bytes are zero.
                    Array.Copy(BitConverter.GetBytes(fileCRC).Reverse().ToArray(), 0, response, 5, 2);
                                
                    break;
                case ModbusCommand.发送升级文件数据:
                    response = new byte[9];
                    response[0] = (slaveid);
                    response[1] = (23);
                    response[2] = (subCommand);
                    Array.Copy(BitConverter.GetBytes(dataLength).Reverse().ToArray(), 0, response, 3, 2);
                    // Bytes 5-6 carry IndexFrame, the same position where SendFileData writes each
                    // chunk's index.
                    Array.Copy(BitConverter.GetBytes(IndexFrame).Reverse().ToArray(), 0, response, 5, 2);


                    break;
                case ModbusCommand.查询进度:
                    // Function 3 layout, 8 bytes, identical in shape to the function 6 case except
                    // for 0x03 in byte 1.
                    response = new byte[8];
                    response[0] = (slaveid);
                    response[1] = (3);
                    Array.Copy(BitConverter.GetBytes(register).Reverse().ToArray(), 0, response, 2, 2);
                    Array.Copy(BitConverter.GetBytes(data).Reverse().ToArray(), 0, response, 4, 2);

                    break;
                case ModbusCommand.升级长度:
                    response = new byte[8];
                    response[0] = (slaveid);
                    response[1] = (3);
                    Array.Copy(BitConverter.GetBytes(register).Reverse().ToArray(), 0, response, 2, 2);
                    Array.Copy(BitConverter.GetBytes(data).Reverse().ToArray(), 0, response, 4, 2);
                    break;
                default:
                    // An unlisted command throws here, before any CRC or packing work is done.
                    throw new ArgumentException("Invalid Modbus command");
            }
            //计算CRC
            byte[] crcResponse = new byte[2];
            // The CRC covers every byte except the last two, which are still zero at this point
            // and receive the checksum.
            int length = response.Length - 2;
            byte[] bytes = response.Take(length).ToArray();
            // CRCHL returns two hex strings; each is parsed base 16, narrowed to a byte and stored
            // in the order returned.
            string[] crc = CRCHelper.CRCHL(bytes);
            crcResponse[0] = (byte)Convert.ToInt32(crc[0], 16);
            crcResponse[1] = (byte)Convert.ToInt32(crc[1], 16);
            //响应Modbus数据
            var modbusResponseFrames = new List<byte>();
            Array.Copy(crcResponse, 0, response, response.Length - 2, 2);
            // Pack1 re-frames the finished frame into 8-byte transport frames. Example: an 8-byte
            // frame becomes 10 08 plus its first six bytes, then 21, the two CRC bytes and five
            // zero bytes, 16 bytes in all.
            List<byte[]> encapsulatedFrames = ModbusPackHelper.Pack1(response);
            // The transport frames are concatenated in order, so the string holds them back to
            // back with no marker between frames.
            for (int i = 0; i < encapsulatedFrames.Count(); i++) modbusResponseFrames.AddRange(encapsulatedFrames[i]);
            switch (command)
            {
                case ModbusCommand.保存波特率:
                case ModbusCommand.设置波特率:
                case ModbusCommand.进入烧录模式:
                case ModbusCommand.恢复波特率:
                    modbusResponseFrames.AddRange(Enumerable.Range(5, 0).Select(o => (byte)o).ToArray());
                    break;
                case ModbusCommand.发送文件长度:
                case ModbusCommand.发送文件CRC校验值:
                case ModbusCommand.擦除Flash:
                case ModbusCommand.发送文件结束:
                    modbusResponseFrames.AddRange(Enumerable.Range(4, 0).Select(o => (byte)o).ToArray());
                    break;
                case ModbusCommand.发送升级文件数据:
                    modbusResponseFrames.AddRange(Enumerable.Range(4, 0).Select(o => (byte)o).ToArray());
                    break;
                case ModbusCommand.查询进度:
                    modbusResponseFrames.AddRange(Enumerable.Range(5, 0).Select(o => (byte)o).ToArray());
                    break;
                case ModbusCommand.升级长度:
                    modbusResponseFrames.AddRange(Enumerable.Range(5, 0).Select(o => (byte)o).ToArray());
                    break;
                default:
                    throw new ArgumentException("Invalid Modbus command");
            }
            // X2 gives two uppercase hex digits per byte; joined with single spaces, a 16-byte
            // result is 47 characters long.
            return string.Join(" ", modbusResponseFrames.Select(O => O.ToString("X2")));
        }


        /// <summary>
        /// Builds the outgoing request with the same field order and CRC step as GetSuccessResponse
        /// but returns the frame unsplit, without Pack1; the file length and file CRC requests are
        /// 11 bytes because they carry a four-byte value.
        /// </summary>
        private static string GetSend(ModbusCommand command, byte slaveid, ushort register, ushort data, byte subCommand, ushort dataLength, uint fileLength, uint fileCRC, ushort IndexFrame)
        {
            byte[] response;
            switch (command)
            {
                case ModbusCommand.保存波特率:
                case ModbusCommand.设置波特率:
                case ModbusCommand.进入烧录模式:
                case ModbusCommand.恢复波特率:
                    response = new byte[8];
                    response[0] = (slaveid);
                    response[1] = (6);
                    Array.Copy(BitConverter.GetBytes(register).Reverse().ToArray(), 0, response, 2, 2);
                    Array.Copy(BitConverter.GetBytes(data).Reverse().ToArray(), 0, response, 4, 2);
                    break;
                case ModbusCommand.发送文件长度:
                    // Bytes 5-8 hold the full four-byte fileLength, high byte first, followed by
                    // the CRC in bytes 9-10.
                    response = new byte[11];
                    response[0] = (slaveid);
                    response[1] = (23);
                    response[2] = (subCommand);
                    Array.Copy(BitConverter.GetBytes(dataLength).Reverse().ToArray(), 0, response, 3, 2);
                    Array.Copy(BitConverter.GetBytes(fileLength).Reverse().ToArray(), 0, response, 5, 4);
                    break;
                case ModbusCommand.发送文件CRC校验值:
                    response = new byte[11];
                    response[0] = (slaveid);
                    response[1] = (23);
                    response[2] = (subCommand);
                    Array.Copy(BitConverter.GetBytes(dataLength).Reverse().ToArray(), 0, response, 3, 2);
                    // Same 11-byte layout as the file-length case, carrying fileCRC in bytes 5-8.
                    Array.Copy(BitConverter.GetBytes(fileCRC).Reverse().ToArray(), 0, response, 5, 4);
                    break;
                case ModbusCommand.擦除Flash:
                case ModbusCommand.发送文件结束:
                    response = new byte[9];
                    response[0] = (slaveid);
                    response[1] = (23);
                    response[2] = (subCommand);
                    Array.Copy(BitConverter.GetBytes(dataLength).Reverse().ToArray(), 0, response, 3, 2);
                    // The literal 0 is an int, so four zero bytes are produced and two are copied;
                    // bytes 5-6 are zero for both of these steps whatever the other arguments are.
                    Array.Copy(BitConverter.GetBytes(0).Reverse().ToArray(), 0, response, 5, 2);
                    break;
                case ModbusCommand.发送升级文件数据:
                    response = new byte[9];
                    response[0] = (slaveid);
                    response[1] = (23);
                    response[2] = (subCommand);
                    Array.Copy(BitConverter.GetBytes(dataLength).Reverse().ToArray(), 0, response, 3, 2);
                    // Only the header carrying IndexFrame is built here; frames that hold file
                    // bytes come from SendFileData.
                    Array.Copy(BitConverter.GetBytes(IndexFrame).Reverse().ToArray(), 0, response, 5, 2);
                    break;
                case ModbusCommand.查询进度:
                    response = new byte[8];
                    response[0] = (slaveid);
                    response[1] = (3);
                    Array.Copy(BitConverter.GetBytes(register).Reverse().ToArray(), 0, response, 2, 2);
                    Array.Copy(BitConverter.GetBytes(data).Reverse().ToArray(), 0, response, 4, 2);
                    break;
                case ModbusCommand.升级长度:
                    response = new byte[8];
                    response[0] = (slaveid);
                    response[1] = (3);
                    Array.Copy(BitConverter.GetBytes(register).Reverse().ToArray(), 0, response, 2, 2);
                    Array.Copy(BitConverter.GetBytes(data).Reverse().ToArray(), 0, response, 4, 2);
                    break;
                default:
                    throw new ArgumentException("Invalid Modbus command");
            }
            //计算CRC
            byte[] crcResponse = new byte[2];
            int length = response.Length - 2;
            byte[] bytes = response.Take(length).ToArray();
            string[] crc = CRCHelper.CRCHL(bytes);
            crcResponse[0] = (byte)Convert.ToInt32(crc[0], 16);
            crcResponse[1] = (byte)Convert.ToInt32(crc[1], 16);
            Array.Copy(crcResponse, 0, response, response.Length - 2, 2);

            return string.Join(" ", response.Select(O => O.ToString("X2")));
        }
        /// <summary>
        /// Builds the expected exception reply. Function codes 6, 3 and 0x86 give the code with the
        /// high bit set; 23 and 150 (0x96) give 0x97. Any other addr returns an empty string.
        /// </summary>
        private static string GetFailureResponse(ModbusCommand command, byte slaveid, byte addr)
        {
            // Example: addr 6 gives byte 1 = 0x86, and addr 0x86 also gives 0x86 because the bit
            // is already set; byte 2 is exception code 0x01, then the CRC over the first three
            // bytes.
            if (addr == 0x86 || addr == 6 || addr == 3)
            {
                byte[] response = new byte[5];
                response[0] = (slaveid);
                response[1] = (byte)(addr | 0x80);
                response[2] = (0x01);
                byte[] crcResponse = new byte[2];
                int length = response.Length - 2;
                byte[] bytes = response.Take(length).ToArray();
                string[] crc = CRCHelper.CRCHL(bytes);
                crcResponse[0] = (byte)Convert.ToInt32(crc[0], 16);
                crcResponse[1] = (byte)Convert.ToInt32(crc[1], 16);
                Array.Copy(crcResponse, 0, response, response.Length - 2, 2);

                return string.Join(" ", response.Select(O => O.ToString("X2")));
            }
            else if (addr == 150 || addr == 23)
            {
                return GetFailureResponse2(command, slaveid, addr);
            }
            // An empty string means no exception reply is built for this addr; both callers here
            // pass only 3, 6 or 23.
            return string.Empty;
        }
        /// <summary>
        /// The output depends only on slaveid: slave id, 0x97, 0x01, then the CRC over those three
        /// bytes.
        /// </summary>
        private static string GetFailureResponse2(ModbusCommand command, byte slaveid, byte addr)
        {
            byte[] response = new byte[5];
            response[0] = (slaveid);
            response[1] = (0x97);
            response[2] = (0x01);
            byte[] crcResponse = new byte[2];
            int length = response.Length - 2;
            byte[] bytes = response.Take(length).ToArray();
            string[] crc = CRCHelper.CRCHL(bytes);
            crcResponse[0] = (byte)Convert.ToInt32(crc[0], 16);
            crcResponse[1] = (byte)Convert.ToInt32(crc[1], 16);
            Array.Copy(crcResponse, 0, response, response.Length - 2, 2);

            return string.Join(" ", response.Select(O => O.ToString("X2")));
        }
        /// <summary>
        /// Returns the strings expected back for one step: the packed success reply and the
        /// unpacked exception reply. Function 23 steps use sub-commands 0x02 to 0x06, and all
        /// except the data step expect a length of 2.
        /// </summary>
        public static (string SuccessResponse, string FailureResponse) GetModbusResponses(ModbusCommand command, byte slaveid, ushort IndexFrame, byte SetBuad, byte FileType, byte OriginalBuad, int ChunckSize)
        {
            string successResponse = string.Empty;
            string failureResponse = string.Empty;
            switch (command)
            {
                case ModbusCommand.保存波特率:
                    // This step writes value 1 to register 2; the other function 6 steps write a
                    // caller value (SetBuad, FileType or OriginalBuad) to register 22 or 31.
                    successResponse = GetSuccessResponse(command, slaveid, 2, 1, 0, 0, 0, 0, 0);
                    failureResponse = GetFailureResponse(command, slaveid, 6);
                    break;
                case ModbusCommand.设置波特率:
                    // SetBuad is a byte widened to ushort, so the value field is 00 followed by
                    // the byte.
                    successResponse = GetSuccessResponse(command, slaveid, 22, SetBuad, 0, 0, 0, 0, 0);
                    failureResponse = GetFailureResponse(command, slaveid, 6);
                    break;
                case ModbusCommand.进入烧录模式:
                    successResponse = GetSuccessResponse(command, slaveid, 31, FileType, 0, 0, 0, 0, 0);
                    failureResponse = GetFailureResponse(command, slaveid, 6);
                    break;
                case ModbusCommand.发送文件长度:
                    successResponse = GetSuccessResponse(command, slaveid, 0, 0, 0x02, 2, 0, 0, 0);
                    failureResponse = GetFailureResponse(command, slaveid, 23);
                    break;
                case ModbusCommand.发送文件CRC校验值:
                    successResponse = GetSuccessResponse(command, slaveid, 0, 0, 0x03, 2, 0, 0, 0);
                    failureResponse = GetFailureResponse(command, slaveid, 23);
                    break;
                case ModbusCommand.擦除Flash:
                    successResponse = GetSuccessResponse(command, slaveid, 0, 0, 0x04, 2, 0, 0, 0);
                    failureResponse = GetFailureResponse(command, slaveid, 23);
                    break;
                case ModbusCommand.发送升级文件数据:
                    // The expected length is twice ChunckSize plus 2; e.g. ChunckSize 128 gives
                    // 258, written 01 02. The sum is computed as int and cast to ushort, so
                    // results above 65535 keep only their low 16 bits.
                    successResponse = GetSuccessResponse(command, slaveid, 0, 0, 0x05, (ushort)((ushort)ChunckSize * 2 + 2), 0, 0, IndexFrame);
                    failureResponse = GetFailureResponse(command, slaveid, 23);
                    break;
                case ModbusCommand.发送文件结束:
                    successResponse = GetSuccessResponse(command, slaveid, 0, 0, 0x06, 2, 0, 0, 0);
                    failureResponse = GetFailureResponse(command, slaveid, 23);
                    break;
                case ModbusCommand.查询进度:
                    successResponse = GetSuccessResponse(command, slaveid, 31, 0x01, 0, 0, 0, 0, 0);
                    failureResponse = GetFailureResponse(command, slaveid, 3);
                    break;
                case ModbusCommand.升级长度:
                    // Both function 3 steps pass 1 in the field where a standard read request
                    // holds its register count, starting at register 31 or 192.
                    successResponse = GetSuccessResponse(command, slaveid, 192, 0x01, 0, 0, 0, 0, 0);
                    failureResponse = GetFailureResponse(command, slaveid, 3);
                    break;
                case ModbusCommand.恢复波特率:
                    successResponse = GetSuccessResponse(command, slaveid, 22, OriginalBuad, 0, 0, 0, 0, 0);
                    // For this step the failure code is 3 here but 6 in GetModbusSend, so the two
                    // expected exception replies differ.
                    failureResponse = GetFailureResponse(command, slaveid, 3);
                    break;
                default:
                    throw new ArgumentException("未知的 Modbus 命令");
            }
            return (successResponse, failureResponse);
        }
        /// <summary>
        /// Pairs the outgoing request, returned in the SuccessResponse slot, with the exception
        /// reply for the same step. The length fields differ from GetModbusResponses: 4 for the
        /// file length and CRC steps, whose requests carry a four-byte value, and 2 for the others.
        /// </summary>
        public static (string SuccessResponse, string FailureResponse) GetModbusSend(ModbusCommand command, byte slaveid, ushort IndexFrame, byte SetBuad, byte FileType, byte OriginalBuad, uint FileLength, uint FileCRC)
        {
            string successResponse = string.Empty;
            string failureResponse = string.Empty;
            switch (command)
            {
                case ModbusCommand.保存波特率:
                    successResponse = GetSend(command, slaveid, 2, 1, 0, 0, 0, 0, 0);
                    failureResponse = GetFailureResponse(command, slaveid, 6);
                    break;
                case ModbusCommand.设置波特率:
                    successResponse = GetSend(command, slaveid, 22, SetBuad, 0, 0, 0, 0, 0);
                    failureResponse = GetFailureResponse(command, slaveid, 6);
                    break;
                case ModbusCommand.进入烧录模式:
                    successResponse = GetSend(command, slaveid, 31, FileType, 0, 0, 0, 0, 0);
                    failureResponse = GetFailureResponse(command, slaveid, 6);
                    break;
                case ModbusCommand.发送文件长度:
                    // Both FileLength and FileCRC are passed to each of these two steps; GetSend
                    // uses fileLength for sub-command 0x02 and fileCRC for 0x03.
                    successResponse = GetSend(command, slaveid, 0, 0, 0x02, 4, FileLength, FileCRC, 0);
                    failureResponse = GetFailureResponse(command, slaveid, 23);
                    break;
                case ModbusCommand.发送文件CRC校验值:
                    successResponse = GetSend(command, slaveid, 0, 0, 0x03, 4, FileLength, FileCRC, 0);
                    failureResponse = GetFailureResponse(command, slaveid, 23);
                    break;
                case ModbusCommand.擦除Flash:
                    successResponse = GetSend(command, slaveid, 0, 0, 0x04, 2, 0, 0, 0);
                    failureResponse = GetFailureResponse(command, slaveid, 23);
                    break;
                case ModbusCommand.发送升级文件数据:
                    successResponse = GetSend(command, slaveid, 0, 0, 0x05, 2, 0, 0, IndexFrame);
                    failureResponse = GetFailureResponse(command, slaveid, 23);
                    break;
                case ModbusCommand.发送文件结束:
                    successResponse = GetSend(command, slaveid, 0, 0, 0x06, 2, 0, 0, 0);
                    failureResponse = GetFailureResponse(command, slaveid, 23);
                    break;
                case ModbusCommand.查询进度:
                    successResponse = GetSend(command, slaveid, 31, 0x01, 0, 0, 0, 0, 0);
                    failureResponse = GetFailureResponse(command, slaveid, 3);
                    break;
                case ModbusCommand.升级长度:
                    successResponse = GetSend(command, slaveid, 192, 0x01, 0, 0, 0, 0, 0);
                    failureResponse = GetFailureResponse(command, slaveid, 3);
                    break;
                case ModbusCommand.恢复波特率:
                    successResponse = GetSend(command, slaveid, 22, OriginalBuad, 0, 0, 0, 0, 0);
                    failureResponse = GetFailureResponse(command, slaveid, 6);
                    break;
                default:
                    throw new ArgumentException("未知的 Modbus 命令");
            }
            return (successResponse, failureResponse);
        }
        /// <summary>
        /// Cuts data into frameSize-byte chunks and wraps each one in its own frame: addr, 0x17,
        /// 0x05, length, chunk index, chunk bytes, CRC. Frames are returned in chunk order and are
        /// not passed through Pack1.
        /// </summary>
        public static List<byte[]> SendFileData(byte addr,byte[] data, int frameSize)
        {
            var frames = new List<byte[]>();
            // Ceiling division: 1000 bytes with frameSize 256 gives (1000 + 255) / 256 = 4 chunks,
            // the last holding 232 bytes. Empty data gives zero chunks and an empty list; a
            // frameSize of 0 throws DivideByZeroException.
            int numberOfChunks = (data.Length + frameSize - 1) / frameSize;
            for (int i = 0; i < numberOfChunks; i++)
            {
                int startIndex = i * frameSize;
                int endIndex = Math.Min(startIndex + frameSize, data.Length);
                int chunkSize = endIndex - startIndex;
                byte[] chunk = new byte[chunkSize];
                Array.Copy(data, startIndex, chunk, 0, chunkSize);
                // The index is cast to ushort, so it wraps back to 0 after chunk 65535.
                ushort dataIndex = (ushort)i;
                // The length counts the two index bytes plus the chunk; e.g. a 256-byte chunk
                // gives 258, written 01 02.
                ushort length = (ushort)(chunk.Length + 2);
                // The 9 extra bytes are the address, function, sub-command, two length bytes, two
                // index bytes and two CRC bytes.
                byte[] frame = new byte[9 + chunk.Length];
                frame[0] = addr;
                frame[1] = 0x17;
                frame[2] = 0x05;
                Array.Copy(BitConverter.GetBytes(length).Reverse().ToArray(), 0, frame, 3, 2);
                Array.Copy(BitConverter.GetBytes(dataIndex).Reverse().ToArray(), 0, frame, 5, 2);
                Array.Copy(chunk, 0, frame, 7, chunk.Length);
                byte[] crcResponse = new byte[2];
                int length1 = frame.Length - 2;
                byte[] bytes = frame.Take(length1).ToArray();
                string[] crc = CRCHelper.CRCHL(bytes);
                crcResponse[0] = (byte)Convert.ToInt32(crc[0], 16);
                crcResponse[1] = (byte)Convert.ToInt32(crc[1], 16);
                Array.Copy(crcResponse, 0, frame, frame.Length - 2, 2);
                frames.Add(frame);

            }
            return frames;
        }

    }
}
