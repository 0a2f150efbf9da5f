// CRCHelper: the Modbus CRC16 as hex text and the file CRC32 that the updater's frames carry.
// Missing from the first commit; written from its callers (ModbusCreate, Updater). Partial, so the
// main program's parts can add the other members they call in a file of their own.
using System;
using System.IO;

namespace ShineBus.SerialPortHelper
{
    public static partial class CRCHelper
    {
        /// <summary>
        /// Modbus CRC16 of the bytes as two hex strings, low byte first (the order they go on the wire).
        /// </summary>
        public static string[] CRCHL(byte[] data)
        {
            byte[] crc = CheckSum.CRC16(data);
            return new[] { crc[0].ToString("X2"), crc[1].ToString("X2") };
        }

        public static class CRC32
        {
            /// <summary>
            /// CRC-32 of the file (reflected polynomial 0xEDB88320, start and final XOR 0xFFFFFFFF)
            /// as hex text without leading zeros; callers pad it to 8 digits.
            /// </summary>
            public static string GetFileCRC32(string path)
            {
                uint crc = 0xFFFFFFFF;
                foreach (byte b in File.ReadAllBytes(path))
                {
                    crc ^= b;
                    for (int j = 0; j < 8; j++)
                    {
                        crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                    }
                }
                return (~crc).ToString("X");
            }
        }
    }
}
