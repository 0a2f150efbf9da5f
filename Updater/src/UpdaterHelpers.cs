/*
 * Parses hex text into bytes with the same steps as ModbusAnalysisHelper.StrToHexByte.
 */
using System;

/// <summary>
/// 更新工具
/// </summary>
internal static class UpdaterHelpers
{
    /// <summary>
    /// 将16进制字符串转换成byte[]类型
    /// </summary>
    public static byte[] StrToHexByte(string hexString)
    {
        // Spaces and dashes are removed, and an odd length gets a trailing "0", so "F" becomes {
        // 0xF0 }.
        hexString = hexString.Replace(" ", "").Replace("-", "");
        if ((hexString.Length % 2) != 0)
            hexString += "0";
        byte[] returnBytes = new byte[hexString.Length / 2];
        for (int i = 0; i < returnBytes.Length; i++)
            returnBytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
        return returnBytes;
    }
}
