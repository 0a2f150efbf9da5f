/*
 * Converts between byte arrays and hex text for display and input. BytesToHexStringSplitByChar
 * writes each byte as two uppercase hex digits plus a separator. StrToHexByte parses hex text back
 * into bytes after dropping spaces and dashes.
 */
using System;
using System.Windows.Forms;

namespace Renrano.Component.Cls
{
    /// <summary>
    /// 这是一个static 类，用于操作ModbusProtocal,提供各种与ModbusProtocal有关的方法，并且将结果转换成方便使用的数据类型。
    /// </summary>
    internal static class ModbusAnalysisHelperConvert
    {
        /// <summary>
        /// Bit转换成带字符的
        /// </summary>
        /// <param name="ByteData"></param>
        /// <returns></returns>
        public static string BytesToHexStringSplitByChar(byte[] ByteData, string SplitChar = "")
        {
            string res = "";
            try
            {
                if (ByteData != null && ByteData.Length > 0)
                {
                    for (int i = 0; i < ByteData.Length; i++)
                    {
                        // The separator follows every byte, the last included: {0x0A, 0xFF} with
                        // "-" gives "0A-FF-", and null or empty input gives "".
                        res += $"{ByteData[i]:X2}" + SplitChar;
                    }
                }
            }
            catch (System.Exception)
            {
            }

            return res;
        }


        public static byte[] StrToHexByte(string hexString)
        {
            //空格去掉
            hexString = hexString.Replace(" ", "").Replace("-", "");
            if ((hexString.Length % 2) != 0)
                hexString += " ";

            byte[] returnBytes = new byte[hexString.Length / 2];
            for (int i = 0; i < returnBytes.Length; i++)
                returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
            return returnBytes;
        }
    }
}
