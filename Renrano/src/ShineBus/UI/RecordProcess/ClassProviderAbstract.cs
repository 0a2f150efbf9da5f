// The frames of the record-file download (missing from the first commit). They are the device's 0x17
// update frames that MainForm's update steps send: address, 0x17, sub-command, 2-byte data length,
// data, Modbus CRC16 (low byte first): 02 file length (4 bytes, high first), 03 file CRC32 (4 bytes),
// 04 erase (00 00), 05 data (2-byte block number from 0, then the block), 06 end (00 00). The device
// answers address, 0x17, sub-command, 00 02, a 2-byte value (the block number for data), CRC.
// A certificate's data frames are acknowledged with sub-command 04 and its check command with 05
// (UC_UpdateProcess's reply handler), so its codes run one lower: 01 length, 02 CRC32, 03 erase,
// 04 data, 05 check. Nothing in the code names the sub-commands a certificate's length, CRC32 and
// erase frames use; these follow from the two that are named. S and W give the last code of a type.
using System;
using System.Collections.Generic;
using Renrano.DuiHelpers;

namespace ShineBus.RecordProcess
{
    /// <summary>
    /// 数据生成类：下载各步骤的报文
    /// </summary>
    public abstract class ClassProviderAbstract
    {
        /// <summary>发送文件长度（hexLength: 8 个十六进制字符）</summary>
        public abstract byte[] L(string address, string hexLength);
        /// <summary>发送文件CRC32校验（crc: 8 个十六进制字符）</summary>
        public abstract byte[] CRCCheck(string address, string crc);
        /// <summary>擦除外部Flash</summary>
        public abstract byte[] FEraser(string address);
        /// <summary>文件数据分包（每包 256 字节数据，最后一包为余下的字节）</summary>
        public abstract List<byte[]> UFlash(string address, byte[] data, string filePath, bool isSplit);
        /// <summary>发送结束命令</summary>
        public abstract byte[] W(string address);
        /// <summary>检查命令</summary>
        public abstract byte[] S(string address);

        /// <summary>
        /// address, 0x17, sub-command, data length (high first), data, CRC16.
        /// </summary>
        protected static byte[] Frame(string address, byte subCommand, byte[] data)
        {
            var frame = new List<byte> { Convert.ToByte(address), 0x17, subCommand, (byte)(data.Length >> 8), (byte)data.Length };
            frame.AddRange(data);
            frame.AddRange(HelperCRC.GetCRC16(frame.ToArray(), true));
            return frame.ToArray();
        }

        protected static byte[] HexBytes(string hex)
        {
            hex = hex.PadLeft(8, '0');
            var bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            return bytes;
        }
    }

    /// <summary>
    /// 录波文件（sub-commands 02–06）与证书文件（01–05）的报文
    /// </summary>
    public class RecordFileProvider : ClassProviderAbstract
    {
        /// <summary>数据包的数据长度</summary>
        public const int BlockLength = 256;
        private readonly byte first;

        public RecordFileProvider(RecordFileType recordFileType)
        {
            first = (byte)(recordFileType == RecordFileType.RecordCertificateFile ? 0x01 : 0x02);
        }

        public override byte[] L(string address, string hexLength) => Frame(address, first, HexBytes(hexLength));
        public override byte[] CRCCheck(string address, string crc) => Frame(address, (byte)(first + 1), HexBytes(crc));
        public override byte[] FEraser(string address) => Frame(address, (byte)(first + 2), new byte[2]);
        public override byte[] W(string address) => Frame(address, (byte)(first + 4), new byte[2]);
        public override byte[] S(string address) => Frame(address, (byte)(first + 4), new byte[2]);

        public override List<byte[]> UFlash(string address, byte[] data, string filePath, bool isSplit)
        {
            var packets = new List<byte[]>();
            for (int start = 0, index = 0; start < data.Length; start += BlockLength, index++)
            {
                int length = Math.Min(BlockLength, data.Length - start);
                var block = new byte[length + 2];
                block[0] = (byte)(index >> 8);
                block[1] = (byte)index;
                Array.Copy(data, start, block, 2, length);
                packets.Add(Frame(address, (byte)(first + 3), block));
            }
            return packets;
        }
    }
}
