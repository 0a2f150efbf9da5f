using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Renrano.DuiHelpers
{
    /// <summary>
    /// Checks on text: Chinese, hex, numbers, file names.
    /// </summary>
    public static class DuiHelperCheck
    {
        /// <summary>
        /// Characters a file name may not hold, as shown to the user.
        /// </summary>
        public static string FileNameSpecial = new string(Path.GetInvalidFileNameChars().Where(c => c >= ' ').ToArray()) + "\\/:*?\"<>|";

        public static bool hasChinese(this string text)
        {
            return !string.IsNullOrEmpty(text) && Regex.IsMatch(text, @"[\u4e00-\u9fa5]");
        }

        /// <summary>
        /// The text without its letters, e.g. "12.5V" gives "12.5".
        /// </summary>
        public static string hasEnglish(string text)
        {
            return Regex.Replace(text ?? "", "[a-zA-Z]", "");
        }

        public static bool IsHex(string text)
        {
            return !string.IsNullOrEmpty(text) && Regex.IsMatch(text, "^[0-9A-Fa-f]+$");
        }

        /// <summary>
        /// True for a decimal number, e.g. "12", "-3.5".
        /// </summary>
        public static bool IsNumber(string text)
        {
            return !string.IsNullOrEmpty(text) && Regex.IsMatch(text, @"^[+-]?\d+(\.\d+)?$");
        }

        public static bool IsLetterAndNum(string text)
        {
            return !string.IsNullOrEmpty(text) && Regex.IsMatch(text, "^[A-Za-z0-9]+$");
        }

        /// <summary>
        /// The digits and hex letters of a text, e.g. "0x1A" gives "01A".
        /// </summary>
        public static string getNUm(string text)
        {
            return Regex.Replace(Regex.Replace(text ?? "", "0[xX]", ""), "[^0-9A-Fa-f]", "");
        }

        /// <summary>
        /// True when the name holds a character a file name may not hold.
        /// </summary>
        public static bool CheckFileName(string name)
        {
            return name != null && name.IndexOfAny(FileNameSpecial.ToCharArray()) >= 0;
        }
    }
}
