/*
 * Provides string helpers: empty-to-null conversion, MD5 digests as 32 lowercase hex characters,
 * and two ways to find ASCII capital letters in text.
 */
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace Renrano.DuiHelpers
{
    public static class DuiHelperStr
    {
        public static string EmptyAsNull(this string str)
        {
            // Only the empty string becomes null; null and whitespace-only strings pass through
            // unchanged.
            return str == string.Empty ? null : str;
        }

        /// <summary>
        /// 获取字符串的MD5
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string GetMD5(this string str)
        {
            // The text is hashed as its UTF-8 bytes; a null str throws from GetBytes before any
            // hashing.
            var buffer = Encoding.UTF8.GetBytes(str);
            return GetMD5(buffer);
        }

        /// <summary>
        /// 获取字节数组的MD5
        /// </summary>
        /// <param name="byteGroup"></param>
        /// <returns></returns>
        public static string GetMD5(byte[] byteGroup)
        {
            using (MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider())
            {
                byte[] md5Byte = md5.ComputeHash(byteGroup);
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < md5Byte.Length; i++)
                {
                    // "x" drops a leading zero, so byte 0x0A gives "a" and the padding makes it
                    // "0a"; the 16-byte digest always yields 32 characters.
                    sb.Append(md5Byte[i].ToString("x").PadLeft(2, '0'));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// 提取第一个位置的大写字母 并返回位置0-Z.
        /// </summary>
        /// <param name="str"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public static int GetFirstLitter(this string str, ref string result)
        {
            var a = 0;
            var b = 0;
            var c = 0;
            var other = 0;
            for(int i =0; i < str.Length; i++)
            {
                // Only ASCII A to Z count: "abcDef" returns 3 with result "Def". A string with no
                // capital returns -1 and sets result to the whole string.
                if (str[i] >= 65 && str[i] <= 90)
                {
                    a++;
                    result = str.Substring(i);
                    return i;
                }
                else if (str[i] >= 97 && str[i] <= 122)
                {
                     b++;
                }
                else if(str[i] >= 48 && str[i] <= 57)
                {
                    c++;
                }
                else
                {
                    other++;
                }
            }
            result = str;
            return -1;
        }

        /// <summary>
        /// 获取字符串中每个以大写字母开头的单词
        /// </summary>
        /// <param name="inputstring">要获取单词的字符串</param>
        /// <returns>匹配到的单词集合</returns>
        public static MatchCollection GetFirstLetter(string inputstring)
        {
            // Each match is one capital plus the lowercase letters after it, so "GetHTTPValue"
            // yields "Get", "H", "T", "T", "P" and "Value"; digits and other characters are
            // skipped.
            return Regex.Matches(inputstring, @"([A-Z][a-z]*)");
        }
    }
}
