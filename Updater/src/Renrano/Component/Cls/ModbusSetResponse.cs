/*
 * Parses the eight-byte reply that ModbusAnalysisHelper expects for SetFunctionCode10 into
 * address, function code, starting register, register count and CRC text. ToString formats these
 * fields for display.
 */
using System;

namespace Renrano.Component.Cls
{
    public class ModbusSetResponse
    {
        // 设备地址
        public byte DeviceAddress { get; set; }

        // 功能码
        public byte FunctionCode { get; set; }

        // 寄存器地址 
        public ushort RegisterAddress { get; set; }

        // 寄存器数量
        public ushort RegisterCount { get; set; }

        // CRC校验码
        public string CRC { get; set; }

        // 构造函数
        public ModbusSetResponse(byte deviceAddress, byte functionCode, ushort registerAddress, ushort registerCount, string crc)
        {
            DeviceAddress = deviceAddress;
            FunctionCode = functionCode;
            RegisterAddress = registerAddress;
            RegisterCount = registerCount;
            CRC = crc;
        }

        // 重写ToString方法，方便打印
        public override string ToString()
        {
            return $"设备地址: {DeviceAddress:X2}, " +
                   $"功能码: {FunctionCode:X2}, " +
                   $"寄存器地址: {RegisterAddress:X4}, " +
                   $"寄存器数量: {RegisterCount}, " +
                   $"CRC: {CRC}";
        }

        // 从字节数组解析为ModbusSetResponse对象
        //触发响应会正常响应
        public static ModbusSetResponse FromByteArray(byte[] response)
        {
            // Frames shorter than 8 bytes are rejected; longer ones are accepted, and their extra
            // bytes join the CRC text.
            if (response.Length < 8)
                throw new ArgumentException("Invalid response length.");

            byte deviceAddress = response[0];
            byte functionCode = response[1];
            // Bytes 0x00 0x10 at index 2 give register address 0x0010.
            ushort registerAddress = SwapBytes(BitConverter.ToUInt16(response, 2));
            // Bytes 0x00 0x02 give a register count of 2.
            ushort registerCount = SwapBytes(BitConverter.ToUInt16(response, 4));
            // All bytes from index 6 to the end are shown as hex without dashes.
            string crc = BitConverter.ToString(response, 6).Replace("-", "");

            return new ModbusSetResponse(deviceAddress, functionCode, registerAddress, registerCount, crc);
        }


        private static ushort SwapBytes(ushort value)
        {
            return (ushort)((value >> 8) | (value << 8));
        }
    }
}
