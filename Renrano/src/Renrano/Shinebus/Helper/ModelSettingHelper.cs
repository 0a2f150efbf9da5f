/*
 * Converts between model-number strings and arrays of 16-bit register values. Letter-tagged text
 * such as S02B00D00T08P0EU01M0000, or the eight-letter A B D T P U M S form, is split by a regex.
 * Its hex digits are joined and turned into bytes, and each byte pair becomes one ushort with the
 * first byte high. The two Get methods format ushorts back into those tagged strings.
 */
using Renrano.DuiHelpers;
using ShineBus.Common;
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Renrano.Shinebus.Helper
{
    public static class ModelSettingHelper
    {
        /// <summary>
        /// Packs four ASCII characters into two words, with the first character in the high byte:
        /// "AB12" gives high 0x4142 and low 0x3132. Characters outside ASCII are encoded as '?'.
        /// </summary>
        public static (ushort high, ushort low) ConvertToUShort(string input)
        {
            if (input.Length != 4)
            {
                throw new ArgumentException("Input must be exactly 4 characters long");
            }

            byte[] bytes = System.Text.Encoding.ASCII.GetBytes(input);
            if (BitConverter.IsLittleEndian)
            {
                // Reversing each pair makes BitConverter read big-endian while keeping the pair order,
                // so bytes 0-1 hold the first two characters.
                Array.Reverse(bytes, 0, 2);
                Array.Reverse(bytes, 2, 2);
            }

            ushort high = BitConverter.ToUInt16(bytes, 0);
            ushort low = BitConverter.ToUInt16(bytes, 2);

            return (high, low);
        }

        /// <summary>
        /// 解析线上型号
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static ushort[] ResolveSBDTPUModelNumber(string input = "S02B00D00T08P0EU01M0000")
        {
            try
            {
                // Each tag letter takes the next two word characters; a value that is not hex,
                // such as one containing '_' or 'Z', makes the method return null.
                string pattern = @"(S|B|D|T|P|U)(\w{2})";
                Regex regex = new Regex(pattern);
                MatchCollection matches = regex.Matches(input);
                System.Collections.Generic.List<string> values = new System.Collections.Generic.List<string>();
                foreach (Match match in matches)
                {

                    bool b = IsHexadecimal(match.Groups[2].Value);
                    if (b)
                        values.Add(match.Groups[2].Value);
                    else
                        return null;
                }
                // The four characters after the first 'M' are appended unchecked; if fewer than
                // four remain, Substring throws, and the catch logs it and returns null.
                var st2 = input.Substring(input.IndexOf('M') + 1, 4);
                // For the default input, the joined text is "020000080E01" followed by "0000".
                var ssdsd = string.Join("", values) + st2;
                byte[] bbb = DuiHelperConvert.StrToHexByte(ssdsd);
                byte[] _byteReceive = new byte[bbb.Length];
                ushort[] finalu = new ushort[(bbb.Length / 2)];
                // Each byte pair is swapped before the ToInt16 read, so on a little-endian machine
                // the first byte ends up high and the pair 0x0E, 0x01 becomes 0x0E01. An odd byte
                // count makes bbb[i + 1] throw, and the method returns null.
                for (int i = 0; i < bbb.Length; i += 2)
                {
                    _byteReceive[i] = bbb[i + 1];
                    _byteReceive[i + 1] = bbb[i];
                    finalu[i / 2] = (ushort)BitConverter.ToInt16(_byteReceive, i);
                }
                return finalu;
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, DuiHelpers.LogType.Log4Net);
                return null;
            }
        }

        /// <summary>
        ///  解析线上型号
        /// </summary>
        /// <param name="input"></param>
        public static ushort[] ResolveABDTPUMSModelNumber(string input)
        {
            try
            {
                // "A01B01D01T01P01U01M01S01"
                string pattern = @"(A|B|D|T|P|U|M|S)(\w{1})";
                Regex regex = new Regex(pattern);
                MatchCollection matches = regex.Matches(input);
                System.Collections.Generic.List<string> values = new System.Collections.Generic.List<string>();
                foreach (Match match in matches)
                {
                    values.Add(match.Groups[2].Value);
                }

                // Unlike the SBDTPU parser, this one does not check values as hex. Eight
                // one-character tags give eight hex digits and so two words, the inverse of
                // GetModelABDTPUMS.
                byte[] bbb = DuiHelperConvert.StrToHexByte(string.Join("", values));
                byte[] _byteReceive = new byte[bbb.Length];
                ushort[] finalu = new ushort[(bbb.Length / 2)];
                for (int i = 0; i < bbb.Length; i += 2)
                {
                    _byteReceive[i] = bbb[i + 1];
                    _byteReceive[i + 1] = bbb[i];
                    finalu[i / 2] = (ushort)BitConverter.ToInt16(_byteReceive, i);
                }
                return finalu;
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, DuiHelpers.LogType.Log4Net);
                return null;
            }
        }

        /// <summary>
        /// 解析线上型号(A01B01D01T01P01U01M01S01)
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        public static string GetModelABDTPUMS(ushort[] values)
        {
            var strAll = new string[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                // X4 always yields four upper-case hex digits, so values {0x1234, 0x5678} produce
                // "A1B2D3T4P5U6M7S8". Fewer than two values leave too few characters, and the
                // indexing throws.
                strAll[i] = values[i].ToString("X4");
            }
            string combinedString = string.Join("", strAll);
            return $"A{combinedString[0]}B{combinedString[1]}D{combinedString[2]}T{combinedString[3]}P{combinedString[4]}U{combinedString[5]}M{combinedString[6]}S{combinedString[7]}";
        }

        /// <summary>
        /// 解析线上型号(S02B00D00T08P0EU01M0000)
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        public static string GetModelSBDTPUM(ushort[] values, ushort mvalue)
        {
            var strAll = new string[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                strAll[i] = values[i].ToString("X4");
            }
            string combinedString = string.Join("", strAll);
            string result = "";
            // Each value contributes two tagged pairs and GetLetter has only six letters, so more
            // than three values make GetLetter throw. Values {0x0200, 0x0008, 0x0E01} with mvalue
            // 0 give "S02B00D00T08P0EU01M0000".
            for (int i = 0; i < combinedString.Length; i += 2)
            {
                result += GetLetter(i / 2).ToString();
                result += combinedString.Substring(i, 2);
            }
            // 'M' + string is string concatenation, so the M tag is followed by four hex digits
            // rather than two.
            result += 'M' + mvalue.ToString("X4");
            return result;
        }

        public static char GetLetter(int index)
        {
            char[] letters = { 'S', 'B', 'D', 'T', 'P', 'U' };
            return letters[index];
        }

        public static bool IsHexadecimal(string input)
        {
            try
            {
                // Only success matters: any exception here, such as one for a non-hex character,
                // is reported as false.
                Convert.ToInt32(input, 16);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
