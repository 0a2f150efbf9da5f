/*
 * Computes the Modbus CRC-16 (initial value 0xFFFF, reflected polynomial 0xA001) over a byte array
 * or a byte list; both overloads run the same steps. The two result bytes are ordered by host
 * endianness, and empty input yields two zero bytes.
 */
using System;
using System.Collections.Generic;

namespace ShineBus.SerialPortHelper
{
    
    public class CheckSum
    {
        /// <summary>
        ///  计算CRC16 返回二字节数组(目前用的是小端格式)
        /// </summary>
        /// <returns>由低字节到高字节</returns>
        public static byte[] CRC16(byte[] data)
        {
            int len = data.Length;
            if (len > 0)
            {
                ushort crc = 0xFFFF; // CRC寄存器初始值
                byte hiByte, lowByte;
                for (int i = 0; i < len; i++)
                {
                    // Each byte is folded into the low 8 bits, then shifted out least significant
                    // bit first.
                    crc = (ushort)(crc ^ data[i]);
                    for (int j = 0; j < 8; j++)
                    {
                        // When the outgoing bit is 1, the shifted register is XORed with the
                        // polynomial.
                        if ((crc & 1) != 0)
                            crc = (ushort)((crc >> 1) ^ 0xA001);
                        else
                            crc = (ushort)((crc >> 1));
                    }
                }
                // 高低位交换
                hiByte = (byte)((crc & 65280) >> 8); //高位置
                // For the ASCII text "123456789" the register ends at 0x4B37, so hiByte is 0x4B
                // and lowByte is 0x37.
                lowByte = (byte)(crc & 255);  //低位置
                // On little-endian hosts the low byte comes first, the order in which Modbus
                // frames carry their CRC.
                if (BitConverter.IsLittleEndian)
                {
                    return new byte[] { lowByte, hiByte }; // 返回小端格式的CRC
                }
                else
                {
                    return new byte[] { hiByte, lowByte }; // 返回大端格式的CRC
                }
            }
            else
            {
                // Empty input returns { 0, 0 }, not the initial register value.
                return new byte[2];
            }
        }

        /// <summary>
        ///  计算CRC16 返回二字节数组(目前用的是小端格式)
        /// </summary>
        /// <returns>由低字节到高字节</returns>
        public static byte[] CRC16(List<byte> data)
        {
            // Same computation as the array overload, reading the bytes through the list indexer.
            int len = data.Count;
            if (len > 0)
            {
                ushort crc = 0xFFFF; // CRC寄存器初始值
                byte hiByte, lowByte;
                for (int i = 0; i < len; i++)
                {
                    crc = (ushort)(crc ^ data[i]);
                    for (int j = 0; j < 8; j++)
                    {
                        if ((crc & 1) != 0)
                            crc = (ushort)((crc >> 1) ^ 0xA001);
                        else
                            crc = (ushort)((crc >> 1));
                    }
                }
                // 高低位交换
                hiByte = (byte)((crc & 65280) >> 8); //高位置
                lowByte = (byte)(crc & 255);  //低位置

                if (BitConverter.IsLittleEndian)
                {
                    return new byte[] { lowByte, hiByte }; // 返回小端格式的CRC
                }
                else
                {
                    return new byte[] { hiByte, lowByte }; // 返回大端格式的CRC
                }
            }
            else
            {
                return new byte[2];
            }
        }

        
    }
}
