// CRCHelper.RsCrc: the Modbus CRC16 as two bytes in wire order. Missing from the first commit; written
// from its callers (ServerSerialPort.crcHL, MainForm, FrmSaveParaSetting, FrmSmartDetection), which
// put the first out byte first on the wire. 005's CRCHelper is partial for members like this one.
using Renrano.DuiHelpers;

namespace ShineBus.SerialPortHelper
{
    public static partial class CRCHelper
    {
        /// <summary>
        /// crcType 1: Modbus CRC16. hi is the byte sent first (the CRC's low byte), lo the one after.
        /// </summary>
        public static void RsCrc(byte[] data, ushort crcType, out byte hi, out byte lo)
        {
            byte[] crc = HelperCRC.GetCRC16(data, true);
            hi = crc[0];
            lo = crc[1];
        }
    }
}
