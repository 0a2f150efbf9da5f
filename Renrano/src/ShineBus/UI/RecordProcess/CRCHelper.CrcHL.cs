// CRCHelper.crcHL: the Modbus CRC16 of a frame as one hex text, in wire order, as BraroVan's
// RecordFileResolve compares it with the CRC characters of a reply (missing from the first commit).
namespace ShineBus.SerialPortHelper
{
    public static partial class CRCHelper
    {
        public static string crcHL(byte[] data)
        {
            string[] hl = CRCHL(data);
            return hl[0] + hl[1];
        }
    }
}
