/*
 * Turns raw Modbus frames into readable text or parsed objects. ProcessModbusMessage and
 * ProcessModbusMessageWithObj read the function code at byte 1 and, depending on whether the frame
 * is a request or a reply, send it to Set10 or to FromByteArray of ModbusRequest,
 * ModbusSetResponse or ModbusResponse. The text variant returns ToString output; the object
 * variant returns parsed objects for replies but strings for requests. Unknown function codes
 * yield a fixed message string instead of an exception.
 */
using System;
using System.Linq;
using System.Text;
using Renrano.Component.Cls;

namespace Renrano.Component.Cls
{
    public class ModbusAnalysisHelper
    {
        // 交换字节
        public static ushort SwapBytes(ushort value)
        {
            // Reverses the two bytes, e.g. 0x2C01 becomes 0x012C; used because BitConverter reads
            // the big-endian register fields low byte first on little-endian hosts.
            return (ushort)((value >> 8) | (value << 8));
        }

        /// <summary>
        /// 将16进制字符串转换成byte[]类型
        /// </summary>
        public static byte[] StrToHexByte(string hexString)
        {
            // Spaces and dashes are dropped first, so "0A-1F" and "0A 1F" both give { 0x0A, 0x1F
            // }.
            hexString = hexString.Replace(" ", "").Replace("-", "");
            // An odd length is padded with a trailing zero digit: "ABC" becomes "ABC0", giving {
            // 0xAB, 0xC0 }.
            if ((hexString.Length % 2) != 0)
                hexString += "0";
            byte[] returnBytes = new byte[hexString.Length / 2];
            for (int i = 0; i < returnBytes.Length; i++)
                returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
            return returnBytes;
        }


        /// <summary>
        /// 0x05,0x06以及功能码支持设置的[7D 90 2E E8 88操作码] 刷新配置
        /// </summary>
        /// <param name="responseMessage"></param>
        /// <returns></returns>
        public static ModbusSetResponse SetResponse(byte[] responseMessage)
        {
            return ModbusSetResponse.FromByteArray(responseMessage);
        }
        /// <summary>
        /// 解析0x03,0x04,Json信息
        /// </summary>
        /// <param name="responseMessage03"></param>
        public static ModbusResponse ReadRespond(byte[] responseMessage03)
        {
            return ModbusResponse.FromByteArray(responseMessage03);
        }

        /// <summary>
        /// 统一解析06/03请求
        /// </summary>
        /// <param name="requestMessage"></param>
        /// <returns></returns>
        public static string UniformRequestBytes(byte[] requestMessage)
        {
            // 解析请求
            ModbusRequest request = ModbusRequest.FromByteArray(requestMessage);
            return request.ToString();
        }

        /// <summary>
        /// 统一解析06/03请求
        /// </summary>
        /// <param name="requestMessage"></param>
        /// <returns></returns>
        public static ModbusRequest UniformRequestBytesWithObj(byte[] requestMessage)
        {
            // 解析请求
            return ModbusRequest.FromByteArray(requestMessage);
        }

        /// <summary>
        /// 解析设置请求
        /// </summary>
        /// <param name="message"></param>
        public static string Set10(byte[] message)
        {
            // Layout: address at 0, function code at 1, start register at 2–3, register count at
            // 4–5, byte count at 6, then the data bytes, then the CRC.
            byte deviceAddress = message[0];
       
            byte functionCode = message[1];
            // For example bytes 0x00 0x64 at index 2 give register address 0x0064.
            ushort registerAddress = SwapBytes(BitConverter.ToUInt16(message, 2));
            ushort registerCount = SwapBytes(BitConverter.ToUInt16(message, 4));
            byte byteCount = message[6];
            byte[] data = new byte[byteCount];
            // There is no length check, so a frame shorter than 7 + byteCount makes this copy
            // throw.
            Array.Copy(message, 7, data, 0, byteCount);
            // Everything after the data is shown as the CRC; with byteCount 4 that starts at index
            // 11.
            string crc = BitConverter.ToString(message, 7 + byteCount).Replace("-", "");

            StringBuilder sb = new StringBuilder();
            sb.Append($"设备地址: {deviceAddress:X2},");

            sb.Append($"功能码: {functionCode:X2},");

            sb.Append($"寄存器地址: {registerAddress:X4},");

            sb.Append($"寄存器数量: {registerCount},");

            sb.Append($"字节数: {byteCount},");

            sb.Append("数据: " + BitConverter.ToString(data).Replace("-", "") + ",");
            sb.Append("CRC: " + crc + ",");

            return sb.ToString();
        }

        /// <summary>
        /// 解析不同请求
        /// </summary>
        /// <param name="message"></param>
        /// <param name="sendType"></param>
        public static string ProcessModbusMessage(byte[] message, SendType sendType)
        {

            // The function code is read before any length check, so a frame shorter than 2 bytes
            // throws here.
            FunctionCode functionCode = (FunctionCode)message[1];
            // Any SendType other than Request is handled as a reply by the second switch.
            if (sendType == SendType.Request)
            {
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

            switch (functionCode)
            {
                case FunctionCode.SetFunctionCode10:
                    return SetResponse(message).ToString();
                case FunctionCode.SetFunctionCode06:
                    // A 06 reply has the same eight-byte layout as its request, so it is parsed
                    // with ModbusRequest.
                    return UniformRequestBytes(message);
                case FunctionCode.ReadFunctionCode03:
                case FunctionCode.ReadFunctionCode04:
                    var responseObj = ReadRespond(message);
                    return responseObj.ToString();
                default:
                    return "未知的回复功能码";
            }
        }

        /// <summary>
        /// 解析不同请求
        /// </summary>
        /// <param name="message"></param>
        /// <param name="sendType"></param>
        public static object ProcessModbusMessageWithObj(byte[] message, SendType sendType)
        {

            // Same dispatch as ProcessModbusMessage, but replies come back as objects the caller
            // must type-check.
            FunctionCode functionCode = (FunctionCode)message[1];
            if (sendType == SendType.Request)
            {
                switch (functionCode)
                {
                    case FunctionCode.SetFunctionCode10:
                        return Set10(message);
                    case FunctionCode.ReadFunctionCode03:
                    case FunctionCode.ReadFunctionCode04:
                    case FunctionCode.SetFunctionCode06:
                    case FunctionCode.ReadFunctionCode20:
                        // Requests still come back as strings, not ModbusRequest objects.
                        return UniformRequestBytes(message);
                    default:
                        return "未知的回复功能码";
                }
            }

            switch (functionCode)
            {
                case FunctionCode.SetFunctionCode10:
                    return SetResponse(message);
                case FunctionCode.SetFunctionCode06:
                    return UniformRequestBytesWithObj(message);
                // Unlike the text variant, ReadFunctionCode20 replies are parsed here as
                // ModbusResponse.
                case FunctionCode.ReadFunctionCode20:
                case FunctionCode.ReadFunctionCode03:
                case FunctionCode.ReadFunctionCode04:
                    return ReadRespond(message);
                default:
                    return "未知的回复功能码";
            }
        }


    }
}
