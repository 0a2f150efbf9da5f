// Added: the CRC-16 (Modbus: start 0xFFFF, reflected polynomial 0xA001, as 005's CheckSum computes it) that frames sent to
// devices and to the HJ212 data centre end with. lowByteFirst true gives the Modbus RTU order
// (low byte, then high byte); false gives high byte first.
using System;
using System.Collections.Generic;
using System.Linq;
using ShineBus.SerialPortHelper;

namespace Renrano.DuiHelpers
{
    public static class HelperCRC
    {
        public static ushort CRC16(IList<byte> data)
        {
            // the register's start value for no data; else 005's CheckSum.CRC16, in the host's byte order
            if (data.Count == 0) return 0xFFFF;
            return BitConverter.ToUInt16(CheckSum.CRC16(data.ToArray()), 0);
        }

        public static byte[] GetCRC16(byte[] data, bool lowByteFirst)
        {
            ushort crc = CRC16(data);
            byte lo = (byte)(crc & 0xFF), hi = (byte)(crc >> 8);
            return lowByteFirst ? new byte[] { lo, hi } : new byte[] { hi, lo };
        }
    }
}
