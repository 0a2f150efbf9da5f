/*
 * Holds the fields of a function 10 write request together with its payload bytes. Objects are
 * built only through the constructor, and ToString renders the fields with English labels.
 */
using System;

namespace Renrano.Component.Cls
{
    public class ModbusWrite10Request
    {
        // 设备地址
        public byte DeviceAddress { get; set; }

        // 功能码
        public byte FunctionCode { get; set; }

        // 寄存器地址
        public ushort RegisterAddress { get; set; }

        // 寄存器数量
        public ushort RegisterCount { get; set; }

        // 字节数
        public byte ByteCount { get; set; }

        // 数据
        public byte[] Data { get; set; }

        // CRC校验码
        public string CRC { get; set; }

        // 构造函数
        public ModbusWrite10Request(byte deviceAddress, byte functionCode, ushort registerAddress, ushort registerCount, byte byteCount, byte[] data, string crc)
        {
            // Data keeps the caller's array itself, so later changes to that array show through
            // this object.
            DeviceAddress = deviceAddress;
            FunctionCode = functionCode;
            RegisterAddress = registerAddress;
            RegisterCount = registerCount;
            ByteCount = byteCount;
            Data = data;
            CRC = crc;
        }

        // 重写ToString方法，方便打印
        public override string ToString()
        {
            // BitConverter.ToString throws if Data is null; the payload prints as continuous hex
            // such as "000A0014".
            return $"Device Address: {DeviceAddress:X2}, " +
                   $"Function Code: {FunctionCode:X2}, " +
                   $"Register Address: {RegisterAddress:X4}, " +
                   $"Register Count: {RegisterCount}, " +
                   $"Byte Count: {ByteCount}, " +
                   $"Data: {BitConverter.ToString(Data).Replace("-", "")}, " +
                   $"CRC: {CRC}";
        }
    }
}
