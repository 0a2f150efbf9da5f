// Added: the CRC-16 (Modbus: start 0xFFFF, reflected polynomial 0xA001) that frames sent to
// devices and to the HJ212 data centre end with. lowByteFirst true gives the Modbus RTU order
// (low byte, then high byte); false gives high byte first.
using System.Collections.Generic;

namespace Renrano.DuiHelpers
{
    public static class HelperCRC
    {
        public static ushort CRC16(IList<byte> data)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < data.Count; i++)
            {
                crc ^= data[i];
                for (int j = 0; j < 8; j++)
                {
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
                }
            }
            return crc;
        }

        public static byte[] GetCRC16(byte[] data, bool lowByteFirst)
        {
            ushort crc = CRC16(data);
            byte lo = (byte)(crc & 0xFF), hi = (byte)(crc >> 8);
            return lowByteFirst ? new byte[] { lo, hi } : new byte[] { hi, lo };
        }
    }
}
