/*
 * Parses read replies in which byte 2 gives the length of the data that follows, turning each pair
 * of data bytes into a big-endian 16-bit value. The remaining bytes become the CRC text. ToString
 * prints the values in decimal, separated by spaces.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renrano.Component.Cls
{
    public class ModbusResponse
    {
        // 设备地址
        public byte DeviceAddress { get; set; }

        // 功能码
        public byte FunctionCode { get; set; }

        // 字节数
        public byte ByteCount { get; set; }

        // 数据
        public List<ushort> Data { get; set; }

        // CRC校验码
        public string CRC { get; set; }

        // 构造函数
        public ModbusResponse(byte deviceAddress, byte functionCode, byte byteCount, List<ushort> data, string crc)
        {
            DeviceAddress = deviceAddress;
            FunctionCode = functionCode;
            ByteCount = byteCount;
            Data = data;
            CRC = crc;
        }

        // 重写ToString方法，方便打印
        public override string ToString()
        {
            return $"设备地址: {DeviceAddress:X2}, " +
                   $"功能码: {FunctionCode:X2}, " +
                   $"字节数: {ByteCount}, " +
                   $"数据: {string.Join(" ", Data)}, " +
                   $"CRC: {CRC}";
        }

        // 交换字节
        private static ushort SwapBytes(ushort value)
        {
            return (ushort)((value >> 8) | (value << 8));
        }

        // 从字节数组解析为ModbusResponse对象
        public static ModbusResponse FromByteArray(byte[] response)
        {
            // 解析响应
            if (response.Length < 5)
                throw new ArgumentException("Invalid response length.");

            // Only the 5-byte minimum is checked; the byte count at index 2 is taken as given, so
            // Array.Copy throws if the frame holds fewer than 3 + byteCount bytes.
            byte deviceAddress = response[0];
            byte functionCode = response[1];
            byte byteCount = response[2];
            byte[] data = new byte[byteCount];
            Array.Copy(response, 3, data, 0, byteCount);

            // 解析数据部分，每两个字节转换为一个ushort值
            List<ushort> dataList = new List<ushort>();

            for (int i = 0; i < byteCount; i += 2)
            {
                // With an odd byte count the last byte is dropped: byteCount 5 yields values at
                // offsets 0 and 2 only.
                if (i + 1 < byteCount)
                {
                    // Data bytes 0x00 0x64 become the value 100.
                    ushort swappedValue = SwapBytes(BitConverter.ToUInt16(data, i));
                    dataList.Add(swappedValue);
                }
            }

            // The CRC text starts after the data, e.g. at index 7 when byteCount is 4, and runs to
            // the end of the frame.
            string crc = BitConverter.ToString(response, 3 + byteCount).Replace("-", "");

            return new ModbusResponse(deviceAddress, functionCode, byteCount, dataList, crc);
        }
    }
}
