// HelperConvert and CRC: character/byte conversions and the hex-text-to-bytes step the frame builders use.
// Missing from the first commit; written from their callers.
using System;
using System.Globalization;
using System.Text;
using ShineBus.SerialPortHelper;

namespace ShineBus.Common
{
    public static class HelperConvert
    {
        /// <summary>Character code of the first character of s.</summary>
        public static int Asc(string s)
        {
            return s[0];
        }

        /// <summary>The character with the code, as text.</summary>
        public static string Chr(int code)
        {
            return ((char)code).ToString();
        }

        /// <summary>The number in s; text that is not a number gives 0.</summary>
        public static double StrToDouble(string s)
        {
            double d;
            return double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out d) ? d : 0;
        }

        /// <summary>The number in s as written, as the curve arrays (double[]) take it;
        /// text that is not a number gives 0.</summary>
        public static double StrToInt123(string s)
        {
            return StrToDouble(s);
        }

        /// <summary>The spelling FrmSmartDetection uses for StrToDouble.</summary>
        public static double StrTodouble(string s)
        {
            return StrToDouble(s);
        }

        /// <summary>Two hex characters ("1F") as a byte.</summary>
        public static byte TwoHexCharsToByte(string hex)
        {
            return Renrano.DuiHelpers.DuiHelperConvert.TwoHexCharsToByte(hex);
        }

        /// <summary>The bytes of the value, low byte first.</summary>
        public static byte[] ToBytes(this int value)
        {
            return BitConverter.GetBytes(value);
        }

        /// <summary>Upper-case hex of each byte, each followed by the separator.</summary>
        public static string BytesToHexStringSplitByChar(byte[] bytes, string separator)
        {
            StringBuilder sb = new StringBuilder();
            if (bytes == null) return string.Empty;
            foreach (byte b in bytes)
            {
                sb.Append(b.ToString("X2")).Append(separator);
            }
            return sb.ToString();
        }
    }

    /// <summary>Instance form of the hex conversion that the update loops hold.</summary>
    public class CRC
    {
        public byte[] strToHexByte(string hexString)
        {
            return CRCHelper.strToHexByte(hexString);
        }
    }
}
