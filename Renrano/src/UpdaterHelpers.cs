/*
 * Converts hex text into bytes after removing spaces and dashes.
 */
using System;

internal static class UpdaterHelpers
{
    /// <summary>
    /// 字符串转16进制byte数组
    /// </summary>
    /// <param name="hexString"></param>
    /// <returns></returns>
    public static byte[] StrToHexByte(string hexString)
    {
        hexString = hexString.Replace(" ", "").Replace("-", "");
        // An odd count gets a trailing "0", so "A-B C" becomes "ABC0" and yields 0xAB, 0xC0; a
        // non-hex character makes Convert.ToByte throw.
        if ((hexString.Length % 2) != 0)
            hexString += "0";
        byte[] returnBytes = new byte[hexString.Length / 2];
        for (int i = 0; i < returnBytes.Length; i++)
            returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
        return returnBytes;
    }
}
