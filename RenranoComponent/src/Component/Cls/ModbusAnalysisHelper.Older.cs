/*
 * Turns raw Modbus frames into one-line readable strings. ProcessModbusMessage reads the function
 * code from byte 1 and, depending on whether the frame is a request or a reply, passes it to Set10
 * or to the ModbusRequest, ModbusResponse and ModbusSetResponse parsers through thin wrappers,
 * returning their ToString text. StrToHexByte and SwapBytes are standalone helpers, and Set10 also
 * uses SwapBytes to read big-endian words.
 */
using System;
using System.Text;

namespace Renrano.Component.Cls
{
    /// <summary>
    /// ModbusAnalysisHelper类提供了用于解析和分析Modbus通信协议消息的静态方法。
    /// 包括响应消息、请求消息的解析以及特定功能码消息的处理。
    /// </summary>
    public class ModbusAnalysisHelper
    {
        // 辅助方法：将 ushort 的字节顺序从低位在前转换为高位在前
        public static ushort SwapBytes(ushort value)
        {
            // Swaps the two bytes, so 0x0A00 becomes 0x000A; after BitConverter.ToUInt16 on a
            // little-endian host this gives the big-endian value carried in the frame.
            return (ushort)((value >> 8) | (value << 8));
        }

        public static byte[] StrToHexByte(string hexString)
        {
            // Spaces and dashes are removed first, so "01 03" and "01-03" both parse. Each
            // remaining pair of characters is then read as one base-16 byte, so "0103" gives
            // {0x01, 0x03}.
            hexString = hexString.Replace(" ", "").Replace("-", "");
            if ((hexString.Length % 2) != 0)
                hexString += " ";

            byte[] returnBytes = new byte[hexString.Length / 2];
            for (int i = 0; i < returnBytes.Length; i++)
                returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
            return returnBytes;
        }
        public static ModbusSetResponse SetResponse(byte[] responseMessage)
        {
            ModbusSetResponse modbusSetResponse = ModbusSetResponse.FromByteArray(responseMessage);
            return modbusSetResponse;

        }
        public static ModbusResponse ReadRespond(byte[] responseMessage03)
        {
            ModbusResponse modbusResponse = ModbusResponse.FromByteArray(responseMessage03);
            return modbusResponse;

        }
        public static String UniformRequestBytes(byte[] requestMessage)
        {
            ModbusRequest modbusRequest = ModbusRequest.FromByteArray(requestMessage);
            string request = modbusRequest.ToString();
            return request;
        }


        public static string Set10(byte[] message)
        {
            var deviceAddress = message[0];
            var functionCode = message[1];
            // Reads a write-multiple frame as address, code, two big-endian words, byte count,
            // data, then CRC. For example, 01 10 00 0A 00 02 04 00 01 00 02 plus CRC gives
            // register 000A, count 2, byte count 4 and data 00010002.
            var registerAddress = SwapBytes(BitConverter.ToUInt16(message, 2));
            var registerCount = SwapBytes(BitConverter.ToUInt16(message, 4));
            var byteCount = message[6];
            var data = new byte[byteCount];
            System.Array.Copy(message, 7, data, 0, byteCount);
            // Every byte from index 7 + byteCount to the end of the array becomes the CRC text, so
            // any extra trailing bytes are included too.
            var crc = BitConverter.ToString(message, 7 + byteCount).Replace("-", "");

            StringBuilder sb = new StringBuilder();

            sb.Append($"设备地址: {deviceAddress:X2},");
            sb.Append($"功能码: {functionCode:X2},");
            sb.Append($"寄存器地址: {registerAddress:X4},");
            sb.Append($"寄存器数量: {registerCount},");
            sb.Append($"字节数: {byteCount},");
            sb.Append("数据: " + BitConverter.ToString(data).Replace("-", "") + ",");
            sb.Append(string.Format("CRC: {0}", crc) + ",");

            return sb.ToString();
        }
        public static string ProcessModbusMessage(byte[] message, SendType sendType)
        {
            // The message needs at least two bytes for this read.
            FunctionCode fc = (FunctionCode)message[1];
            // For read codes, requests go to ModbusRequest but replies go to ModbusResponse,
            // because only reply frames carry a byte count and data. A 06 reply shares the request
            // layout and goes through UniformRequestBytes. Unmatched codes on either side return
            // the same fixed text.
            if (sendType == SendType.Request)
            {
                switch (fc)
                {
                    case FunctionCode.SetFunctionCode10: return Set10(message);
                    case FunctionCode.ReadFunctionCode03:
                    case FunctionCode.ReadFunctionCode04:
                    case FunctionCode.SetFunctionCode06:
                    case FunctionCode.ReadFunctionCode20: return UniformRequestBytes(message);
                    default: return "未知的回复功能码";
                }
            }
            else
            {
                switch (fc)
                {
                    case FunctionCode.ReadFunctionCode03:
                    case FunctionCode.ReadFunctionCode04:
                        {
                            ModbusResponse modbusResponse = ReadRespond(message);
                            return modbusResponse.ToString();
                        }

                    case FunctionCode.SetFunctionCode06: return UniformRequestBytes(message);
                    case FunctionCode.SetFunctionCode10: return SetResponse(message).ToString();
                    default: return "未知的回复功能码";
                }
            }
        }
    }
}
