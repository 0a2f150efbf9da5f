// CRCHelper.strToHexByte: hex text to bytes, for the frames whose CRC the callers then check or add.
// Missing from the first commit; written from its callers.
using System;

namespace ShineBus.SerialPortHelper
{
    public static partial class CRCHelper
    {
        /// <summary>
        /// Bytes of the hex text, two digits a byte; spaces are dropped and an odd last digit makes a byte alone
        /// </summary>
        public static byte[] strToHexByte(string hexString)
        {
            hexString = hexString.Replace(" ", "");
            if ((hexString.Length % 2) != 0)
                hexString += " ";
            byte[] returnBytes = new byte[hexString.Length / 2];
            for (int i = 0; i < returnBytes.Length; i++)
                returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2).Trim().PadLeft(1, '0'), 16);
            return returnBytes;
        }
    }
}
