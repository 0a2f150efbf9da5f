/*
 * Static helpers that turn raw Modbus register values into display strings and pull 16-bit words
 * out of hex response text. The first group scales values by a ratio, re-signs or rescales some
 * addresses, and extracts bytes, nibbles or bits. The second group reads word i from the four hex
 * characters at offset 4*i of a hex string. Number formatting uses the current culture.
 */
using ShineBus.Common;
using System;

namespace Renrano.Shinebus.Helper
{
    /// <summary>
    /// 米欧官方解析方式
    /// </summary>
    public class ShinebusResolveHelper
    {
        #region 限制读取
        /// <summary>
        /// A_处理(精度功能
        /// </summary>
        /// <param name="ratio"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string readResolveA02(double ratio, int data)
        {
            // A zero ratio gives an infinity here, which the next line replaces with the unscaled
            // value; data 2305 with ratio 10 gives "230.5".
            var str = (Convert.ToDouble(data) / ratio).ToString();
            if (ratio == 0.0)
                str = Convert.ToDouble(data).ToString();
            return str;
        }

        /// <summary>
        /// 处理数据类型可示波器关处理(精度)
        /// </summary>
        /// <param name="addr"></param>
        /// <param name="ratio"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string readResolveA(short addr, double ratio, int data)
        {
            // Only address 123 is re-signed, and only above 32768: 65000 becomes -536, while 32768
            // itself stays positive.
            if (data > 32768 && addr == 123)
            {
                data = data - 65536;
            }
            string str = (Convert.ToDouble(data) / ratio).ToString();
            // IndexOf(".") finds the fraction only when the current culture uses a period; if no
            // period is found, index is set to the string length and length2 becomes -1.
            int index = str.IndexOf(".");
            if (index < 0)
            {
                index = str.Length;
            }
            int length2 = str.Length - index - 1;

            // More than two decimals are cut to one unless the ratio prints as "0.05": for
            // example, 1234 with ratio 1000 gives "1.2".
            if (length2 > 2 && ratio.ToString() != "0.05")
            {
                str = (Convert.ToDouble(data) / ratio).ToString("#0.0");
            }
            // Ratios 20 and 50 multiply instead of divide and override the text built above: data
            // 3 with ratio 20 gives "60".
            if (ratio == 20 || ratio == 50)
            {
                str = (Convert.ToDouble(data) * ratio).ToString("#0");
            }
            return str;
        }

        /// <summary>
        /// 电量数据类型可示波器关处理数据类型
        /// </summary>
        /// <param name="ratio"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string readElectricalEnergy(double ratio, int data)
        {
            // Data 1 with ratio 10 gives 6553.6.
            return (Convert.ToDouble(data) / ratio * 65536).ToString();
        }

        /// <summary>
        /// (位操作，返回有效位的数据)
        /// </summary>
        /// <param name="data"></param>
        /// <param name="count"></param>
        public static string readStr(int[] data, int count)
        {
            string str1 = "";
            // count must not exceed data.Length. For each word, the character of byte 1 from
            // ToBytes is appended first, then that of byte 0, with NUL characters removed.
            for (int i = 0; i < count; i++)
            {
                byte[] tt = ShineBus.Common.HelperConvert.ToBytes(data[i]);
                string str2 = "";
                for (int j = 0; j < 2; j++)
                {
                    if (j == 0)
                    {
                        str2 = str2 + HelperConvert.Chr(Convert.ToInt32(tt[j])).Replace("\0", "");
                    }
                    else
                    {
                        str1 = str1 + HelperConvert.Chr(Convert.ToInt32(tt[j])).Replace("\0", "") + str2;
                    }
                }
            }
            return str1;
        }

        /// <summary>
        /// 16位整数高低
        /// </summary>
        /// <param name="data"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public static string read16HL(int[] data, int count)
        {
            string str = "";
            for (int i = 0; i < count; i++)
            {
                // Each word yields its high byte then its low byte, hyphen-separated, and the
                // trailing hyphen is trimmed: {0x1234} gives "18-52", and count 0 gives "".
                str = str + readHigh8(1, data[i]) + "-";
                str = str + ReadLow8(1, data[i]) + "-";
            }
            str = str.TrimEnd(new char[] { '-' });
            return str;
        }

        public static string readResolve1000(short iAddr, int data)
        {
            string str = "";
            if (iAddr == 5)
            {
                // Address 5 is offset and scaled: 10500 gives 0.05 and 9000 gives -0.1.
                str = ((Convert.ToDouble(data) - 10000.0) / 10000.0).ToString();
            }
            else
            {
                str = Convert.ToDouble(data).ToString();
            }
            return str;
        }

        /// <summary>
        /// 取高4位
        /// </summary>
        /// <param name="data"></param>
        /// <param name="num"></param>
        public static int gethigh4(int data, int num)
        {
            byte[] tt = ShineBus.Common.HelperConvert.ToBytes(data);
            // If byte num of the ToBytes result is 0xA7, this returns 10, while getLow5 and
            // getLow4 both return 7 for the same byte.
            return (tt[num] & 0xF0) >> 4;
        }

        /// <summary>
        /// 取低5位
        /// </summary>
        /// <param name="tt"></param>
        /// <param name="data"></param>
        /// <param name="num"></param>
        /// <returns></returns>
        public static string getLow5(int data, int num)
        {
            byte[] tt = ShineBus.Common.HelperConvert.ToBytes(data);
            int x = tt[num] & 0x1F;
            string s = x.ToString();

            return s.Replace("\0", "");
        }

        /// <summary>
        /// 取低4位
        /// </summary>
        /// <param name="data"></param>
        /// <param name="num"></param>
        public static int getLow4(int data, int num)
        {
            byte[] tt = ShineBus.Common.HelperConvert.ToBytes(data);
            return tt[num] & 0x0F;
        }

        /// <summary>
        /// 读取低8位
        /// </summary>
        /// <param name="data"></param>
        public static string ReadLow8(double ratio, int data)
        {
            // BitConverter.GetBytes uses machine byte order, so tt[0] is the low byte on
            // little-endian machines: 0x1234 with ratio 1 gives "52" here and "18" from readHigh8.
            byte[] tt = BitConverter.GetBytes(data);
            int i = Convert.ToInt32(tt[0]);
            return (Convert.ToDouble(i) / ratio).ToString();
        }

        /// <summary>
        /// 读取高8位
        /// </summary>
        /// <param name="data"></param>
        public static string readHigh8(double ratio, int data)
        {
            byte[] tt = BitConverter.GetBytes(data);
            int i = Convert.ToInt32(tt[1]);
            return (Convert.ToDouble(i) / ratio).ToString();
        }

        /// <summary>
        /// 数据32位，返回支持精度
        /// </summary>
        /// <param name="ratio"></param>
        /// <param name="data"></param>
        public static string read32(double ratio, ushort data, ushort data2)
        {

            // data is the high word: data 1 and data2 2 with ratio 10 give 65538 / 10 = 6553.8.
            // The product is an int, so data at or above 0x8000 wraps to a negative value in the
            // default unchecked context.
            int i = data * 256 * 256 + data2;
            string str = (Convert.ToDouble(i) / ratio).ToString();
            if (ratio == 0)
                str = Convert.ToDouble(i).ToString();
            return str;
        }

        /// <summary>
        /// /用于将16位整形的某一位转换为返回值
        /// </summary>
        /// <param name="iBit"></param>
        /// <param name="data"></param>
        public static string readResolveBite(int iBit, int data)
        {
            // Bit 3 of 0x0A gives "1"; bit 0 gives "0".
            int i = (data >> iBit) & 1;
            return i.ToString();
        }
        #endregion
        #region 帮助类

        /// <summary>
        /// 指定指令返回的指令内部数据
        /// </summary>
        /// <param name="i"></param>
        /// <param name="RecvDataText"></param>
        /// <returns></returns>
        public static int getInt16Data(byte i, string RecvDataText)
        {
            int data;
            // Word i needs hex characters 4*i to 4*i+3; shorter text returns 0, while non-hex
            // characters make Convert throw to the caller.
            if (RecvDataText.Length >= 4 * i + 4)
            {

                int h = Convert.ToInt32(RecvDataText.Substring(4 * i, 2), 16);
                int l = Convert.ToInt32(RecvDataText.Substring(4 * i + 2, 2), 16);
                data = h * 256 + l;
                // Values of 32768 and above are re-signed, so "FFFE" at i = 0 gives -2.
                if (!(data < 32768))
                {
                    data -= 65536;
                }
            }
            else
            {
                data = 0;
            }
            return data;
        }


        /// <summary>
        /// 指定指令返回的指令内部数据，giving 0 - 65535
        /// </summary>
        /// <param name="i"></param>
        /// <param name="RecvDataText"></param>
        /// <returns></returns>
        public static int getUInt16Data(byte i, string RecvDataText)
        {
            int data;
            if (RecvDataText.Length >= 4 * i + 4)
            {

                int h = Convert.ToInt32(RecvDataText.Substring(4 * i, 2), 16);
                int l = Convert.ToInt32(RecvDataText.Substring(4 * i + 2, 2), 16);
                // Same layout as getInt16Data but without re-signing, so "FFFE" gives 65534.
                data = h * 256 + l;
            }
            else
            {
                data = 0;
            }
            return data;
        }

        public static uint ReUInt16Data(byte i, string RecvDataText)
        {
            // Same as getUInt16Data, but the result is returned as a uint.
            uint data;
            if (RecvDataText.Length >= 4 * i + 4)
            {
                uint  h= Convert.ToUInt32(RecvDataText.Substring(4 * i, 2), 16);
                uint  l = Convert.ToUInt32(RecvDataText.Substring(4 * i + 2, 2), 16);
                data = h * 256+ l;
            }
            else
            {
                data = 0;
            }
            return data; 
        }
        #endregion
    }
}
