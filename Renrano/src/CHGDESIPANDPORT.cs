/*
 * Fixed-layout block holding a 10-byte field, a 20-byte field and an int port; Init allocates both
 * arrays at exactly their marshalled sizes.
 */
using System.Runtime.InteropServices;

/// <summary>
/// 目标 IP 和端口
/// </summary>
public struct CHGDESIPANDPORT
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
    public byte[] szpwd;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
    public byte[] szdesip;

    public int desport;

    public void Init()
    {
        szpwd = new byte[10];
        szdesip = new byte[20];
    }
}
