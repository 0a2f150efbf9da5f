/*
 * Splits a fixed-layout Modbus frame into address, function code, register address, a 16-bit value
 * and CRC text. FromByteArray builds it from raw bytes and ToString formats the fields in hex for
 * display.
 */
using System;

namespace Renrano.Component.Cls
{
    public class ModbusRequest
    {
        // 设备地址
        public byte DeviceAddress { get; set; }

        // 功能码
        public byte FunctionCode { get; set; }

        // 寄存器地址
        public ushort RegisterAddress { get; set; }

        // 写入值 出现在06请求中，06不会请求两个寄存器
        public ushort WriteValue { get; set; }

        // CRC校验码
        public string CRC { get; set; }

        // 构造函数
        public ModbusRequest(byte deviceAddress, byte functionCode, ushort registerAddress, ushort writeValue, string crc)
        {
            DeviceAddress = deviceAddress;
            FunctionCode = functionCode;
            RegisterAddress = registerAddress;
            WriteValue = writeValue;
            CRC = crc;
        }

        // 重写ToString方法，方便打印
        public override string ToString()
        {
            return $"设备地址: {DeviceAddress:X2}, " +
                   $"功能码: {FunctionCode:X2}, " +
                   $"寄存器地址: {RegisterAddress:X4}, " +
                   $"写入值: {WriteValue:X4}, " +
                   $"CRC: {CRC}";
        }

        // 从字节数组解析为ModbusRequest对象
        public static ModbusRequest FromByteArray(byte[] request)
        {
            // Frames longer than 8 bytes are accepted; the extra bytes end up in the CRC text.
            if (request.Length < 8)
                throw new ArgumentException("Invalid request length.");

            byte deviceAddress = request[0];
            byte functionCode = request[1];
            // Bytes 0x01 0x2C at index 2 give register address 0x012C.
            ushort registerAddress = SwapBytes(BitConverter.ToUInt16(request, 2));
            // For 03 and 04 requests these two bytes hold the quantity to read, which also lands
            // in WriteValue.
            ushort writeValue = SwapBytes(BitConverter.ToUInt16(request, 4));
            // All bytes from index 6 to the end become hex without dashes, e.g. 0x12 0x34 gives
            // "1234".
            string crc = BitConverter.ToString(request, 6).Replace("-", "");

            return new ModbusRequest(deviceAddress, functionCode, registerAddress, writeValue, crc);
        }

        private static ushort SwapBytes(ushort value)
        {
            return (ushort)((value >> 8) | (value << 8));
        }
    }
}
