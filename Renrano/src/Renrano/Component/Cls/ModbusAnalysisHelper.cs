/*
 * Decodes Modbus byte frames into typed objects or display strings. Four model classes each
 * describe one frame layout, and their FromByteArray parsers read fixed offsets, using a local
 * SwapBytes to turn BitConverter's host-order reads into big-endian register values.
 * ModbusAnalysisHelper reads the function code in byte 1 and the request/response flag, then
 * chooses a parser. ProcessModbusMessage returns a string in every branch.
 * ProcessModbusMessageWithObj returns model objects for replies and strings for requests. The
 * bytes after each payload are kept as uppercase hex text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Renrano.Component.Cls
{
    /// <summary>
    /// Holds a read-register reply: address, function code, byte count, the payload as big-endian
    /// 16-bit values, and the trailing bytes as hex text.
    /// </summary>
    public class ModbusResponse
    {
        public byte DeviceAddress { get; set; }
        public byte FunctionCode { get; set; }
        public byte ByteCount { get; set; }
        /// <summary>
        /// Register values in frame order, already byte-swapped, with one entry per complete byte
        /// pair of the payload.
        /// </summary>
        public List<ushort> Data { get; set; }
        /// <summary>
        /// Hex text of every byte after the payload, without separators; for example, trailing
        /// bytes AB CD give "ABCD".
        /// </summary>
        public string CRC { get; set; }

        public ModbusResponse(byte deviceAddress, byte functionCode, byte byteCount, List<ushort> data, string crc)
        {
            DeviceAddress = deviceAddress;
            FunctionCode = functionCode;
            ByteCount = byteCount;
            Data = data;
            CRC = crc;
        }

        public override string ToString()
        {
            // Address and function code print as two hex digits, while Data values print in
            // decimal, separated by spaces.
            return $"设备地址: {DeviceAddress:X2}, " +
                   $"功能码: {FunctionCode:X2}, " +
                   $"字节数: {ByteCount}, " +
                   $"数据: {string.Join(" ", Data)}, " +
                   $"CRC: {CRC}";
        }

        /// <summary>
        /// Reverses the two bytes of a 16-bit value; the ushort cast drops the bits shifted above
        /// 16, so 0x3412 becomes 0x1234.
        /// </summary>
        private static ushort SwapBytes(ushort value)
        {
            return (ushort)((value >> 8) | (value << 8));
        }

        /// <summary>
        /// Frame layout is byte 0 address, byte 1 function code, byte 2 payload length, then that
        /// many payload bytes, then the trailing check bytes.
        /// </summary>
        public static ModbusResponse FromByteArray(byte[] response)
        {
            // Five bytes covers address, code, count and two trailing bytes, but byteCount itself
            // is not checked here, so Array.Copy throws ArgumentException when the array holds
            // fewer than 3 + byteCount bytes.
            if (response.Length < 5)
                throw new ArgumentException("Invalid response length.");

            byte deviceAddress = response[0];
            byte functionCode = response[1];
            byte byteCount = response[2];

            byte[] data = new byte[byteCount];
            Array.Copy(response, 3, data, 0, byteCount);

            List<ushort> dataList = new List<ushort>();

            // Steps over the payload two bytes at a time; with an odd byteCount the inner test
            // skips the last lone byte, so byteCount 5 yields two values.
            for (int i = 0; i < byteCount; i += 2)
            {
                if (i + 1 < byteCount)
                {
                    // BitConverter reads the low byte first on a little-endian host, and swapping
                    // restores the frame's high-byte-first order: payload 00 0A reads as 0x0A00
                    // and becomes 10.
                    ushort value = SwapBytes(BitConverter.ToUInt16(data, i));
                    dataList.Add(value);
                }
            }

            // Takes every remaining byte, not just two, so any bytes past the frame end up in the
            // CRC text as well.
            string crc = BitConverter.ToString(response, 3 + byteCount).Replace("-", "");

            return new ModbusResponse(deviceAddress, functionCode, byteCount, dataList, crc);
        }
    }


    /// <summary>
    /// Holds a fixed eight-byte frame with two 16-bit fields after the function code, the shape of
    /// a single-register request and of the echo reply to it.
    /// </summary>
    public class ModbusRequest
    {
        public byte DeviceAddress { get; set; }
        public byte FunctionCode { get; set; }
        public ushort RegisterAddress { get; set; }
        public ushort WriteValue { get; set; }
        public string CRC { get; set; }

        public ModbusRequest(byte deviceAddress, byte functionCode, ushort registerAddress, ushort writeValue, string crc)
        {
            DeviceAddress = deviceAddress;
            FunctionCode = functionCode;
            RegisterAddress = registerAddress;
            WriteValue = writeValue;
            CRC = crc;
        }

        public override string ToString()
        {
            // Register address and written value print as four hex digits.
            return $"设备地址: {DeviceAddress:X2}, " +
                   $"功能码: {FunctionCode:X2}, " +
                   $"寄存器地址: {RegisterAddress:X4}, " +
                   $"写入值: {WriteValue:X4}, " +
                   $"CRC: {CRC}";
        }

        /// <summary>
        /// Reads offsets 2–3 and 4–5 as big-endian words and takes bytes 6 onward as hex text;
        /// arrays shorter than eight bytes are rejected.
        /// </summary>
        public static ModbusRequest FromByteArray(byte[] request)
        {
            if (request.Length < 8)
                throw new ArgumentException("Invalid request length.");

            byte deviceAddress = request[0];
            byte functionCode = request[1];
            ushort registerAddress = SwapBytes(BitConverter.ToUInt16(request, 2));
            ushort writeValue = SwapBytes(BitConverter.ToUInt16(request, 4));
            string crc = BitConverter.ToString(request, 6).Replace("-", "");

            return new ModbusRequest(deviceAddress, functionCode, registerAddress, writeValue, crc);
        }

        private static ushort SwapBytes(ushort value)
        {
            return (ushort)((value >> 8) | (value << 8));
        }
    }

    /// <summary>
    /// Same eight-byte layout as ModbusRequest, but names the second word a register count, as in a
    /// multi-register write reply that echoes the start address and count.
    /// </summary>
    public class ModbusSetResponse
    {
        public byte DeviceAddress { get; set; }
        public byte FunctionCode { get; set; }
        public ushort RegisterAddress { get; set; }
        public ushort RegisterCount { get; set; }
        public string CRC { get; set; }

        public ModbusSetResponse(byte deviceAddress, byte functionCode, ushort registerAddress, ushort registerCount, string crc)
        {
            DeviceAddress = deviceAddress;
            FunctionCode = functionCode;
            RegisterAddress = registerAddress;
            RegisterCount = registerCount;
            CRC = crc;
        }

        public override string ToString()
        {
            return $"设备地址: {DeviceAddress:X2}, " +
                   $"功能码: {FunctionCode:X2}, " +
                   $"寄存器地址: {RegisterAddress:X4}, " +
                   $"寄存器数量: {RegisterCount}, " +
                   $"CRC: {CRC}";
        }

        /// <summary>
        /// Example: 01 10 00 64 00 02 followed by two check bytes gives register address 0x0064 and
        /// count 2.
        /// </summary>
        public static ModbusSetResponse FromByteArray(byte[] response)
        {
            if (response.Length < 8)
                throw new ArgumentException("Invalid response length.");

            byte deviceAddress = response[0];
            byte functionCode = response[1];
            ushort registerAddress = SwapBytes(BitConverter.ToUInt16(response, 2));
            ushort registerCount = SwapBytes(BitConverter.ToUInt16(response, 4));
            string crc = BitConverter.ToString(response, 6).Replace("-", "");

            return new ModbusSetResponse(deviceAddress, functionCode, registerAddress, registerCount, crc);
        }

        private static ushort SwapBytes(ushort value)
        {
            return (ushort)((value >> 8) | (value << 8));
        }
    }


    /// <summary>
    /// Models a multi-register write request and keeps its payload as raw bytes; Set10 parses the
    /// same layout straight into text rather than into this type.
    /// </summary>
    public class ModbusWrite10Request
    {
        public byte DeviceAddress { get; set; }
        public byte FunctionCode { get; set; }
        public ushort RegisterAddress { get; set; }
        public ushort RegisterCount { get; set; }
        public byte ByteCount { get; set; }
        public byte[] Data { get; set; }
        public string CRC { get; set; }

        public ModbusWrite10Request(byte deviceAddress, byte functionCode, ushort registerAddress, ushort registerCount, byte byteCount, byte[] data, string crc)
        {
            DeviceAddress = deviceAddress;
            FunctionCode = functionCode;
            RegisterAddress = registerAddress;
            RegisterCount = registerCount;
            ByteCount = byteCount;
            Data = data;
            CRC = crc;
        }

        public override string ToString()
        {
            // Unlike the other models, the labels are in English and Data prints as one unbroken
            // hex string.
            return $"Device Address: {DeviceAddress:X2}, " +
                   $"Function Code: {FunctionCode:X2}, " +
                   $"Register Address: {RegisterAddress:X4}, " +
                   $"Register Count: {RegisterCount}, " +
                   $"Byte Count: {ByteCount}, " +
                   $"Data: {BitConverter.ToString(Data).Replace("-", "")}, " +
                   $"CRC: {CRC}";
        }
    }

    /// <summary>
    /// Modbus解析器
    /// </summary>
    public class ModbusAnalysisHelper
    {
     
        /// <summary>
        /// Public copy of the same byte swap, used by Set10 for its two header words.
        /// </summary>
        public static ushort SwapBytes(ushort value)
        {
            return (ushort)((value >> 8) | (value << 8));
        }
        /// <summary>
        /// 处理Set指令
        /// </summary>
        /// <param name="responseMessage"></param>
        public static ModbusSetResponse SetResponse(byte[] responseMessage)
        {
            // Thin wrapper; the length check and any exception come from
            // ModbusSetResponse.FromByteArray.
            var modbusResponse0310 = ModbusSetResponse.FromByteArray(responseMessage);
            return modbusResponse0310;

        }
        /// <summary>
        /// 处理读指令
        /// </summary>
        /// <param name="responseMessage03"></param>
        public static ModbusResponse ReadRespond(byte[] responseMessage03)
        {

            // Thin wrapper over ModbusResponse.FromByteArray, exceptions included.
            var modbusResponse0310 = ModbusResponse.FromByteArray(responseMessage03);
            return modbusResponse0310;

        }
        /// <summary>
        /// 处理请求消息
        /// </summary>
        /// <param name="requestMessage"></param>
        public static string UniformRequestBytes(byte[] requestMessage)
        {
            // Parses the bytes as an eight-byte single-register frame and returns its text; it
            // serves both requests and single-register write replies.
            var modbusRequest01 = ModbusRequest.FromByteArray(requestMessage);
            //解析器
            return modbusRequest01.ToString();
        }
        /// <summary>
        /// 处理请求消息
        /// </summary>
        /// <param name="requestMessage"></param>
        public static ModbusRequest UniformRequestBytesWithObj(byte[] requestMessage)
        {
            // Returns the parsed object instead of text, for callers that need the fields.
            var modbusRequest01 = ModbusRequest.FromByteArray(requestMessage);
            //解析器
            return modbusRequest01;
        }
        /// <summary>
        /// 处理Set10消息
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public static string Set10(byte[] message)
        {



            // Layout is address, function code, start register (2–3), register count (4–5), byte
            // count at 6, payload from 7, then check bytes. There is no length check, so a short
            // array makes these reads throw.
            byte deviceAddress = message[0];
            byte functionCode = message[1];
            ushort registerAddress = SwapBytes(BitConverter.ToUInt16(message, 2));
            ushort registerCount = SwapBytes(BitConverter.ToUInt16(message, 4));
            byte byteCount = message[6]; // 数据长度
            byte[] data = new byte[byteCount];

            // Example: byteCount 4 copies bytes 7–10, and the check text starts at offset 11.
            Array.Copy(message, 7, data, 0, byteCount); // 从消息中提取数据
            // As in the other parsers, all bytes after the payload go into the check text.
            string crc = BitConverter.ToString(message, 7 + byteCount).Replace("-", ""); // 提取CRC

            // 使用 StringBuilder 构建输出
            var stringBuilder = new System.Text.StringBuilder();
            // Every field, the last included, is followed by a comma.
            stringBuilder.Append($"设备地址: {deviceAddress:X2},");
            stringBuilder.Append($"功能码: {functionCode:X2},");
            stringBuilder.Append($"寄存器地址: {registerAddress:X4},");
            stringBuilder.Append($"寄存器数量: {registerCount},");
            stringBuilder.Append($"字节数: {byteCount},");
            stringBuilder.Append($"数据: {BitConverter.ToString(data).Replace("-", "")},");
            stringBuilder.Append($"CRC: {crc},");
            return stringBuilder.ToString();
        }
        /// <summary>
        /// 对数据进行解析
        ///返回解析后带说明的数据
        /// </summary>
        /// <param name="message">原始数据</param>
        /// <param name="sendType">消息类型</param>
        /// <returns>带过了说明的字符串</returns>
        public static string ProcessModbusMessage(byte[] message, SendType sendType)
        {
            // Byte 1 is cast without checking that it is a defined member; codes not listed below
            // fall to the default message.
            FunctionCode functionCode = (FunctionCode)message[1]; // 获取功能码

            if (sendType == SendType.Request)
            {


                // Multi-register write requests carry a byte count and payload, so they need
                // Set10; the other listed codes share the eight-byte layout.
                switch (functionCode)
                {
                    case FunctionCode.SetFunctionCode10:
                        return Set10(message);
                    case FunctionCode.ReadFunctionCode03:
                    case FunctionCode.ReadFunctionCode04:
                    case FunctionCode.SetFunctionCode06:
                    case FunctionCode.ReadFunctionCode20:
                        return UniformRequestBytes(message);

                    default:
                        return "未知的回复功能码";
                }
            }
            else
            {
                // Read replies carry a byte count and payload, multi-register write replies echo
                // address and count, and single-register write replies echo the request, so they
                // reuse the request parser. ReadFunctionCode20 replies fall to the default message
                // here.
                switch (functionCode)
                {
                    case FunctionCode.ReadFunctionCode03:
                    case FunctionCode.ReadFunctionCode04:
                        var modbusResponse0304 = ModbusResponse.FromByteArray(message);
                        return modbusResponse0304.ToString();

                    case FunctionCode.SetFunctionCode10:
                        return SetResponse(message).ToString();
                    case FunctionCode.SetFunctionCode06:
                        return UniformRequestBytes(message);
                    default:
                        return "未知的回复功能码";

                }
            }




        }

        /// <summary>
        /// Same dispatch as ProcessModbusMessage, but it also accepts ReadFunctionCode39, parses 20
        /// and 39 replies as register reads, and returns model objects for replies. Callers must
        /// type-check the result, because requests and unknown codes still come back as strings.
        /// </summary>
        public static object ProcessModbusMessageWithObj(byte[] message, SendType sendType)
        {
            FunctionCode functionCode = (FunctionCode)message[1]; // 获取功能码

            if (sendType == SendType.Request) // 如果是请求，则不需要解析为对象，直接返回字符串
            {
                switch (functionCode)
                {
                    case FunctionCode.SetFunctionCode10:
                        return Set10(message);
                    case FunctionCode.ReadFunctionCode03:
                    case FunctionCode.ReadFunctionCode04:
                    case FunctionCode.SetFunctionCode06:
                    case FunctionCode.ReadFunctionCode20:
                    case FunctionCode.ReadFunctionCode39:
                        return UniformRequestBytes(message);

                    default:
                        return "未知的回复功能码";
                }
            }
            else // 如果是响应
            {
                switch (functionCode)
                {
                    case FunctionCode.ReadFunctionCode03:
                    case FunctionCode.ReadFunctionCode04:
                    case FunctionCode.ReadFunctionCode20:
                    case FunctionCode.ReadFunctionCode39:
                        var modbusResponse0304 = ModbusResponse.FromByteArray(message);
                        return modbusResponse0304; // 返回响应对象

                    case FunctionCode.SetFunctionCode10:
                        return SetResponse(message); // 返回设置响应对象

                    case FunctionCode.SetFunctionCode06:
                        // A single-register write reply comes back as a ModbusRequest object, not
                        // as a response type.
                        return UniformRequestBytesWithObj(message); // 返回请求对象

                    // The unknown-code text is a string, so a caller testing for a model type sees
                    // it as a failed parse.
                    default:
                        return "未知的回复功能码";
                }
            }
        }

    }
}
