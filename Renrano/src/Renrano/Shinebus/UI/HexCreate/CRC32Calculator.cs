/*
 * Computes a 32-bit CRC over a byte array, most significant bit first, with no reflection and no
 * final XOR (the CRC-32/MPEG-2 parameters).
 */
namespace Renrano.Shinebus.UI.HexCreate
{
    public class CRC32Calculator
    {
        private static uint Poly = 0x04C11DB7;

        public static uint CalculateCRC32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;

            foreach (byte byteData in data)
            {
                // Each byte is XORed into the top eight bits, then shifted out one bit at a time,
                // XORing Poly whenever a 1 leaves bit 31. An empty array returns the 0xFFFFFFFF
                // seed unchanged.
                crc ^= (uint)byteData << 24;
                for (int j = 0; j < 8; j++)
                {
                    if ((crc & 0x80000000) != 0)
                    {
                        crc = (crc << 1) ^ Poly;
                    }
                    else
                    {
                        crc <<= 1;
                    }
                }
            }

            return crc;
        }
    }
}
