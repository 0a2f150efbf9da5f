namespace Communication.Message.Util
{
    /// <summary>
    /// CRC-16 (polynomial 0x8005 reflected as 0xA001, start value 0xFFFF) over part of an array.
    /// </summary>
    public class CrcUtil
    {
        /// <summary>
        /// Returns the CRC as a short that a big-endian read of the two CRC bytes gives:
        /// High_Low for a frame that carries the high byte first, Low_High for the low byte first.
        /// </summary>
        public static short Crc16(byte[] data, int offset, int length, CrcType type)
        {
            int crc = 0xFFFF;
            for (int i = offset; i < offset + length; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    if ((crc & 0x0001) != 0)
                    {
                        crc = (crc >> 1) ^ 0xA001;
                    }
                    else
                    {
                        crc >>= 1;
                    }
                }
            }
            if (type == CrcType.Low_High)
            {
                crc = ((crc & 0xFF) << 8) | (crc >> 8);
            }
            return (short)crc;
        }
    }
}
