/*
 * Parses raw Modbus frames into objects whose ToString gives a one-line readable summary. Each
 * parser is a static FromByteArray that checks a minimum length and reads fixed offsets. It turns
 * two-byte fields into big-endian values with the class's own private SwapBytes and keeps every
 * byte after the payload as hex CRC text without checking it. ModbusResponse handles reply frames
 * that have a byte count and register data, while ModbusRequest and ModbusSetResponse share one
 * eight-byte layout holding two words. ModbusWrite10Request is built only through its constructor
 * and labels its output in English.
 */
using System;
using System.Collections.Generic;

namespace Renrano.Component.Cls
{
    /// <summary>
    /// ModbusResponse类用于表示来自设备的Modbus响应。
    /// 它封装了解析Modbus响应所需的所有信息，包括设备地址、功能码、数据和CRC。
    /// </summary>
    public class ModbusResponse
    {
        // 设备地址，表示响应来源的设备ID
        public byte DeviceAddress { get; set; }
        // 功能码，表示执行的操作类型
        public byte FunctionCode { get; set; }
        // 字节数，表示响应中数据部分的字节数量
        public byte ByteCount { get; set; }
        // 数据列表，存储响应中的实际数据
        public List<ushort> Data { get; set; }
        // 校验码，用于验证响应数据的完整性
        public string CRC { get; set; }

        /// <summary>
        /// 构造函数，用于初始化ModbusResponse实例。
        /// </summary>
        /// <param name="deviceAddress">设备地址</param>
        /// <param name="functionCode">功能码</param>
        /// <param name="byteCount">字节数</param>
        /// <param name="data">数据列表</param>
        /// <param name="crc">校验码</param>
        public ModbusResponse(byte deviceAddress, byte functionCode, byte byteCount, List<ushort> data, string crc)
        {
            // The list is stored by reference, so later changes to the caller's list show up in
            // Data and in ToString.
            DeviceAddress = deviceAddress;
            FunctionCode = functionCode;
            ByteCount = byteCount;
            Data = data;
            CRC = crc;
        }

        /// <summary>
        /// 重写ToString方法，用于将ModbusResponse实例转换为可读的字符串格式。
        /// </summary>
        /// <returns>表示当前ModbusResponse实例的字符串</returns>
        public override string ToString()
        {
            // Address and code print as two hex digits, while the byte count and data values print
            // in decimal. Data values are separated by single spaces, so 10 and 500 print as "10
            // 500".
            return $"设备地址: {DeviceAddress:X2}, " +
                   $"功能码: {FunctionCode:X2}, " +
                   $"字节数: {ByteCount}, " +
                   $"数据: {string.Join(" ", Data)}, " +
                   $"CRC: {CRC}";
        }

        // 辅助方法：将 ushort 的字节顺序从低位在前转换为高位在前
        private static ushort SwapBytes(ushort value)
        {
            return (ushort)((value >> 8) | (value << 8));
        }

        // 静态方法：将 byte[] 转换为 ModbusResponse
        public static ModbusResponse FromByteArray(byte[] response)
        {
            // Five bytes is the smallest frame holding address, code, count and two CRC bytes. A
            // byte count larger than the bytes that follow still makes Array.Copy throw below.
            if (response.Length < 5)
            {
                throw new ArgumentException("Invalid response length.");
            }

            byte deviceAddress = response[0];
            byte functionCode = response[1];
            // Byte 2 gives the payload length: 01 03 04 00 0A 01 F4 plus CRC gives byteCount 4 and
            // data {00 0A 01 F4}.
            byte byteCount = response[2];
            byte[] data = new byte[byteCount];
            Array.Copy(response, 3, data, 0, byteCount);

            List<ushort> dataList = new List<ushort>();
            // Bytes are taken in pairs, and the i + 1 check drops a final unpaired byte, so a byte
            // count of 5 yields two values. In the example, the pairs 00 0A and 01 F4 become 10
            // and 500.
            for (int i = 0; i < byteCount; i += 2)
            {
                if (i + 1 < byteCount)
                {
                    // 修改为高位在前的字节顺序
                    ushort value = SwapBytes(BitConverter.ToUInt16(data, i));
                    dataList.Add(value);
                }
            }



            // The CRC text starts right after the payload and runs to the end of the array. Two
            // CRC bytes give four hex characters, and any extra trailing bytes are added as well.
            string crc = BitConverter.ToString(response, 3 + byteCount).Replace("-", "");

            return new ModbusResponse(deviceAddress, functionCode, byteCount, dataList, crc);
        }
    }

    /// <summary>
    /// ModbusRequest类用于表示Modbus协议中的请求。
    /// 它包含了设备地址、功能码、寄存器地址、写入值和CRC等属性。
    /// </summary>
    public class ModbusRequest
    {
        // 设备地址，表示请求的目标设备
        public byte DeviceAddress { get; set; }
        // 功能码，表示请求的操作类型
        public byte FunctionCode { get; set; }
        // 寄存器地址，表示请求操作的寄存器位置
        public ushort RegisterAddress { get; set; }
        // 写入值，表示写操作的数据值
        public ushort WriteValue { get; set; }
        // CRC，循环冗余校验码，用于数据完整性校验
        public string CRC { get; set; }

        /// <summary>
        /// 构造函数，用于初始化ModbusRequest实例。
        /// </summary>
        /// <param name="deviceAddress">设备地址</param>
        /// <param name="functionCode">功能码</param>
        /// <param name="registerAddress">寄存器地址</param>
        /// <param name="writeValue">写入值</param>
        /// <param name="crc">CRC校验码</param>
        public ModbusRequest(byte deviceAddress, byte functionCode, ushort registerAddress, ushort writeValue, string crc)
        {
            DeviceAddress = deviceAddress;
            FunctionCode = functionCode;
            RegisterAddress = registerAddress;
            WriteValue = writeValue;
            CRC = crc;
        }

        /// <summary>
        /// 重写ToString方法，用于将ModbusRequest实例转换为可读的字符串格式。
        /// </summary>
        /// <returns>表示当前ModbusRequest实例的字符串</returns>
        public override string ToString()
        {
            // Register address and value print as four hex digits, so register 10 appears as 000A.
            return $"设备地址: {DeviceAddress:X2}, " +
                   $"功能码: {FunctionCode:X2}, " +
                   $"寄存器地址: {RegisterAddress:X4}, " +
                   $"写入值: {WriteValue:X4}, " +
                   $"CRC: {CRC}";
        }

        // 静态方法：将 byte[] 转换为 ModbusRequest
        public static ModbusRequest FromByteArray(byte[] request)
        {
            // Expects eight bytes: address, code, two big-endian words and two CRC bytes. For read
            // requests the second word is the register quantity, stored in WriteValue as is.
            if (request.Length < 8)
            {
                throw new ArgumentException("Invalid request length.");
            }

            byte deviceAddress = request[0];
            byte functionCode = request[1];
            // Bytes 2-3 hold the register address high byte first. 00 0A reads as 0x0A00 on a
            // little-endian host, and SwapBytes turns it into 0x000A.
            ushort registerAddress = SwapBytes(BitConverter.ToUInt16(request, 2));
            ushort writeValue = SwapBytes(BitConverter.ToUInt16(request, 4));
            // Everything from index 6 onward becomes the CRC text, so a frame longer than eight
            // bytes carries its extra bytes into CRC.
            string crc = BitConverter.ToString(request, 6).Replace("-", "");

            return new ModbusRequest(deviceAddress, functionCode, registerAddress, writeValue, crc);
        }

        /// <summary>
        /// Same byte swap as in the other classes; each class keeps its own private copy.
        /// </summary>
        private static ushort SwapBytes(ushort value)
        {
            return (ushort)((value >> 8) | (value << 8));
        }
    }

    /// <summary>
    /// ModbusSetResponse类用于表示Modbus协议中的设置响应。
    /// 它包含了设备地址、功能码、寄存器地址、寄存器数量和CRC等属性。
    /// </summary>
    public class ModbusSetResponse
    {
        /// <summary>
        /// 获取或设置设备地址。
        /// </summary>
        public byte DeviceAddress { get; set; }
        /// <summary>
        /// 获取或设置功能码。
        /// </summary>
        public byte FunctionCode { get; set; }
        /// <summary>
        /// 获取或设置寄存器地址。
        /// </summary>
        public ushort RegisterAddress { get; set; }
        /// <summary>
        /// 获取或设置寄存器数量。
        /// </summary>
        public ushort RegisterCount { get; set; }
        /// <summary>
        /// 获取或设置CRC校验码。
        /// </summary>
        public string CRC { get; set; }

        /// <summary>
        /// 构造函数，用于初始化ModbusSetResponse实例。
        /// </summary>
        /// <param name="deviceAddress">设备地址</param>
        /// <param name="functionCode">功能码</param>
        /// <param name="registerAddress">寄存器地址</param>
        /// <param name="registerCount">寄存器数量</param>
        /// <param name="crc">CRC校验码</param>
        public ModbusSetResponse(byte deviceAddress, byte functionCode, ushort registerAddress, ushort registerCount, string crc)
        {
            DeviceAddress = deviceAddress;
            FunctionCode = functionCode;
            RegisterAddress = registerAddress;
            RegisterCount = registerCount;
            CRC = crc;
        }

        /// <summary>
        /// 重写ToString方法，返回对象的字符串表示形式。
        /// </summary>
        /// <returns>表示当前对象的字符串</returns>
        public override string ToString()
        {
            // RegisterCount prints in decimal, while the address prints as four hex digits.
            return $"设备地址: {DeviceAddress:X2}, " +
                   $"功能码: {FunctionCode:X2}, " +
                   $"寄存器地址: {RegisterAddress:X4}, " +
                   $"寄存器数量: {RegisterCount}, " +
                   $"CRC: {CRC}";
        }

        // 静态方法：将 byte[] 转换为 ModbusSetResponse
        public static ModbusSetResponse FromByteArray(byte[] response)
        {
            // A write-multiple reply echoes the start address and register count, so it uses the
            // same eight-byte layout and offsets as ModbusRequest.
            if (response.Length < 8)
            {
                throw new ArgumentException("Invalid response length.");
            }

            byte deviceAddress = response[0];
            byte functionCode = response[1];
            ushort registerAddress = SwapBytes(BitConverter.ToUInt16(response, 2));
            ushort registerCount = SwapBytes(BitConverter.ToUInt16(response, 4));
            // As in ModbusRequest, the CRC text covers every byte from index 6 to the end of the
            // array.
            string crc = BitConverter.ToString(response, 6).Replace("-", "");

            return new ModbusSetResponse(deviceAddress, functionCode, registerAddress, registerCount, crc);
        }

        private static ushort SwapBytes(ushort value)
        {
            return (ushort)((value >> 8) | (value << 8));
        }
    }

    /// <summary>
    /// ModbusWrite10Request类用于表示Modbus协议中的写多个寄存器请求。
    /// 它包含了设备地址、功能码、寄存器地址、寄存器数量、字节数、数据和CRC等信息。
    /// </summary>
    public class ModbusWrite10Request
    {
        /// <summary>
        /// 获取或设置设备地址。
        /// </summary>
        public byte DeviceAddress { get; set; }
        /// <summary>
        /// 获取或设置功能码。
        /// </summary>
        public byte FunctionCode { get; set; }
        /// <summary>
        /// 获取或设置寄存器地址。
        /// </summary>
        public ushort RegisterAddress { get; set; }
        /// <summary>
        /// 获取或设置寄存器数量。
        /// </summary>
        public ushort RegisterCount { get; set; }
        /// <summary>
        /// 获取或设置字节数。
        /// </summary>
        public byte ByteCount { get; set; }
        /// <summary>
        /// 获取或设置数据。
        /// </summary>
        public byte[] Data { get; set; }
        /// <summary>
        /// 获取或设置CRC校验码。
        /// </summary>
        public string CRC { get; set; }

        /// <summary>
        /// 初始化ModbusWrite10Request类的新实例。
        /// </summary>
        /// <param name="deviceAddress">设备地址。</param>
        /// <param name="functionCode">功能码。</param>
        /// <param name="registerAddress">寄存器地址。</param>
        /// <param name="registerCount">寄存器数量。</param>
        /// <param name="byteCount">字节数。</param>
        /// <param name="data">数据。</param>
        /// <param name="crc">CRC校验码。</param>
        public ModbusWrite10Request(byte deviceAddress, byte functionCode, ushort registerAddress, ushort registerCount, byte byteCount, byte[] data, string crc)
        {
            // Data keeps the given array reference. ByteCount and RegisterCount are stored as
            // passed and are not compared with Data.Length.
            DeviceAddress = deviceAddress;
            FunctionCode = functionCode;
            RegisterAddress = registerAddress;
            RegisterCount = registerCount;
            ByteCount = byteCount;
            Data = data;
            CRC = crc;
        }

        /// <summary>
        /// 重写ToString方法，返回对象的字符串表示形式。
        /// </summary>
        /// <returns>表示当前对象的字符串。</returns>
        public override string ToString()
        {
            // Data prints as one run of hex digits with the dashes removed, so {0x00, 0x01} prints
            // as 0001. A null Data makes BitConverter.ToString throw.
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
