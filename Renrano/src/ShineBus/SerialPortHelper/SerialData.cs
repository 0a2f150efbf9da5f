// SerialData: the text-to-bytes conversions ServerSerialPort.Write(string) and WriteHexString use.
// Missing from the first commit; written from its callers.
using System.Text;
using Renrano.DuiHelpers;

namespace ShineBus.SerialPortHelper
{
    public static class SerialData
    {
        /// <summary>
        /// Text to its bytes.
        /// </summary>
        public static byte[] ToByteArray(string text)
        {
            return Encoding.Default.GetBytes(text);
        }

        /// <summary>
        /// Hex text, e.g. "01 03 00 00", to bytes.
        /// </summary>
        public static byte[] ToHexByteArray(string hex)
        {
            return DuiHelperConvert.StrToHexByte(hex);
        }
    }
}
