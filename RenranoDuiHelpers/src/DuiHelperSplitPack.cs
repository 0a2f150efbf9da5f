/*
 * Searches, escapes and splits strings. FastIndexOf finds a substring by locating candidates for
 * its first character, rejecting them on the second, and only then comparing the rest, all
 * ordinally. SplitBigStr uses it to cut a string at each separator. Both escape helpers put an
 * escape character before every character of a set and give the same result.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Renrano.DuiHelpers
{
    public class DuiHelperSplitPack
    {
        public static int FastIndexOf(string source, string pattern)
        {
            // A one-character pattern becomes an ordinal char search; an empty pattern throws when
            // pattern[0] is read below.
            if (pattern.Length == 1)
            {
                return source.IndexOf(pattern[0]);
            }
            bool isEqual;
            int idx;
            // This is the number of possible start positions: source length 10 and pattern length
            // 3 give 8 (starts 0 to 7), so source[idx0 + idx] never runs past the end.
            int maxLength = source.Length - pattern.Length + 1;
            if (maxLength < 1)
                return -1;
            char ptrn0 = pattern[0];
            char ptrn1 = pattern.Length > 1 ? pattern[1] : ' ';
            int idx0 = source.IndexOf(ptrn0, 0, maxLength);
            while (idx0 != -1)
            {
                if (pattern.Length > 1 && source[idx0 + 1] != ptrn1)
                {
                    idx0 = source.IndexOf(ptrn0, idx0 + 1, maxLength - idx0 - 1);
                    continue;
                }
                isEqual = true;
                for (idx = 2; idx < pattern.Length; idx++)
                    if (source[idx0 + idx] !=  pattern[idx])
                    {
                        isEqual = false;
                        break;
                    }
                if (isEqual)
                    return idx0;

                idx0 = source.IndexOf(ptrn0, idx0 + 1, maxLength - idx0 - 1);
            }
            return -1;
        }

        public static int FastIndexOf(string source, char pattern)
        {
            return source.IndexOf(pattern);
        }

        public static string  Escape1( string source, char[] escapeChars, char escape)
        {
            // Searching resumes at i + 2 to step over the escape just inserted and the character
            // it escapes: "a,b" with ',' and '\' becomes "a\,b".
            for (var i = source.IndexOfAny(escapeChars); i != -1; i = source.IndexOfAny(escapeChars, i + 2))
            {
                source = source.Insert(i, escape.ToString());
            }
            return source.ToString();
        }
        public static string Escape2(string source, char[] escapeChars, char escape)
        {
            StringBuilder stringBuilder = new StringBuilder();
            var i = 0;
            var index = source.IndexOfAny(escapeChars);
            while (index != -1)
            {
                stringBuilder.Append(source.Substring(i, index - i));
                stringBuilder.Append(escape);
                i = index;
                index = source.IndexOfAny(escapeChars, i + 1);
            }
            stringBuilder.Append(source.Substring(i));
            return stringBuilder.ToString();
        }

        /// <summary>
        /// 按指定字符串拆分
        /// </summary>
        /// <param name="content"></param>
        /// <param name="splitstr"></param>
        /// <param name="splitstrlength"></param>
        /// <returns></returns>
      public  static string[] SplitBigStr(string content, string splitstr, int splitstrlength)
        {
            List<string> list = new List<string>();
            while (content.Length > 0)
            {
                int conIndex = DuiHelperSplitPack. FastIndexOf(content, splitstr);
                if (conIndex < 0)
                {
                    list.Add(content);
                    break;
                }
                list.Add(content.Substring(0, conIndex));
                // Skips splitstrlength characters after each match. With "||" and 2, "a||b||"
                // gives "a" and "b": a trailing separator adds no empty piece, a leading one adds
                // "", and empty content gives an empty array.
                content = content.Substring(conIndex + splitstrlength
                    , content.Length - conIndex - splitstrlength);
            }
            return list.ToArray();
        }
    }
}
