/*
 * Turns raw integer register values into display strings by scaling them by a ratio, pulling out
 * bytes, nibbles or bits, or joining 16-bit words into text or 32-bit numbers. Every method is
 * static and takes one register or an array of registers, with no shared state, so callers pick
 * the method that matches a register's format.
 */
using ShineBus.Common;
using System;
using System.Text;

namespace ShineBus.UI
{
    public class ResolveHelper
    {

       

        /// <summary>
        /// 解析数据
        /// </summary>
        /// <param name="ratio">系数</param>
        /// <param name="data">数据</param>
        public static string readResolveA02(double ratio, int data)
        {
            // Double division by a zero ratio gives infinity or NaN rather than throwing, and the
            // next check then replaces that with the raw value.
            string data1 = (Convert.ToDouble(data) / ratio).ToString();
            if (ratio == 0)
                data1 = Convert.ToDouble(data).ToString();
            return data1;
        }
        /// <summary>
        /// 解析数据
        /// </summary>
        /// <param name="addr">寄存器地址</param>
        /// <param name="ratio">系数</param>
        /// <param name="data">数据</param>
        public static string readResolveA(short addr, double ratio, int data)
        {
            // For register 123 the value is read as a signed 16-bit word, so 65535 becomes -1.
            if (data >= 32768 && addr ==123)
            {
                data -= 65536;
            }
            string data1 = (Convert.ToDouble(data) / ratio).ToString();

            int idex = 0;
            idex = data1.IndexOf(".");
            if (idex < 0)
            {
                idex = data1.Length;
            }
            // c is the number of digits after the decimal point; with no point idex equals the
            // length and c is -1.
            int c = data1.Length - idex - 1;
            // More than two decimals are cut to one unless the ratio prints as "0.05", so data
            // 1000 with ratio 3 gives "333.3".
            if (c > 2)
            {
                if(ratio.ToString() != "0.05")
                data1 = (Convert.ToDouble(data) / ratio).ToString("#0.0");
            }

            // Ratios 20 and 50 multiply instead of divide and round to a whole number, so data 7
            // with ratio 20 gives "140", overriding the earlier text.
            if (ratio == 20 || ratio == 50)
                data1 = (Convert.ToDouble(data) * ratio).ToString("#0");

            return data1;
        }
        public static string readElectricalEnergy(double ratio, int data)
        {
            // The register is scaled as a high word: data 2 with ratio 1 gives 131072.
            return (Convert.ToDouble(data ) / ratio *65536).ToString();
        }

        public static string readStr(int[] data, int count)
        {
            string str = "";

            for (int i = 0; i < count; i++)
            {

                byte[] ds = data[i].ToBytes();

                string strT = "";

                for (int j = 0; j < 2; j++)
                {
                    if (j == 0)
                    {
                        strT += HelperConvert.Chr(Convert.ToInt32(ds[j])).Replace("\0", "");

                    }
                    else
                    {
                        // The second byte's character is placed before the first byte's, and null
                        // characters from Chr are dropped.
                        str += HelperConvert.Chr(Convert.ToInt32(ds[j])).Replace("\0", "") + strT;

                    }
                }
            }

            return str;
        }

        public  static string read16HL(int[] data, int count)
        {
            string data1 = "";

            for (int i = 0; i < count; i++)
            {
                // Ratio 1 leaves each byte as a plain integer, so register 0x1234 adds "18-52-" on
                // typical little-endian hardware.
                data1 += readHigh8(1, data[i]) + "-";
                data1 += ReadLow8(1, data[i]) + "-";
            }

            // Drops the trailing dash; a count of 0 gives an empty string.
            data1 = data1.TrimEnd('-');

            return data1;
        }
        public static string readResolve1000(short iAddr,int data)
        {
            string data1 ="";

            if (iAddr == 5)
            {
                // Register 5 is offset by 10000 and scaled by 10000, so 12500 gives 0.25.
                data1 = ((Convert.ToDouble(data) - 10000) / 10000).ToString(); ;
            }
            else
            {
                data1 = Convert.ToDouble(data).ToString();
            }


            return data1;
        }
       
        /// <summary>
        /// 第几个字节的 4bit 高位
        /// </summary>
        /// <param name="data"></param>
        /// <param name="num">第几个字节</param>
        public static int gethigh4(int data, int num)
        {
            byte[] bs = data.ToBytes();

            // Keeps bits 4 to 7 of the chosen byte, giving 0 to 15; num must index inside the
            // returned array.
            int iRet = (bs[num] & 0xF0) >> 4;


            return iRet;
        }
        /// <summary>
        /// 第几个字节的 低5位
        /// </summary>
        /// <param name="data"></param>
        /// <param name="num"></param>
        public static string getLow5(int data, int num)
        {
            byte[] bs = data.ToBytes();

            // Keeps bits 0 to 4, giving 0 to 31.
            int iRet = bs[num] & 0x1F;


            string str = iRet.ToString();
            return str.Replace("\0", "");
        }

        /// <summary>
        /// 第几个字节的 低4位
        /// </summary>
        /// <param name="data"></param>
        /// <param name="num"></param>
        public static int getLow4(int data, int num) 
        {
            byte[] bs = data.ToBytes();

            int iRet = bs[num] & 0x0F;

            return iRet;
        }

/// <summary>
/// 低8位 
/// </summary>
/// <param name="ratio"></param>
/// <param name="data"></param>
public  static string ReadLow8(double ratio, int data)
        {
            var a = BitConverter.GetBytes(data);
            int data1 =Convert.ToInt32( a[0]);

            string data2 = (Convert.ToDouble(data1) / ratio).ToString();

            return data2;
        }
/// <summary>
/// 高8位 
/// </summary>
/// <param name="ratio"></param>
/// <param name="data"></param>
        public static string readHigh8(double ratio, int data)
        {
            var a = System.BitConverter.GetBytes(data);
            int data1 = Convert.ToInt32(a[1]);

            string data2 = (Convert.ToDouble(data1) / ratio).ToString();

            return data2;
        }
        public static string read32(double ratio, ushort data, ushort data2)
        {
            // Joins two 16-bit words with data as the high word; a high word of 0x8000 or more
            // wraps the int negative in the default unchecked context.
            int data1 = (data * 256 * 256 + data2);

            string data3 =( Convert.ToDouble(data1) / ratio).ToString();

            if (ratio == 0)
                data3 = Convert.ToDouble(data1).ToString();

            return data3;
        }
        public static string readResolveBite(int iBit,int data)
        {
            // Shift binds tighter than &, so this is (data >> iBit) & 1: data 6 with iBit 1 gives
            // 1.
            int data1 = data >> iBit & 1;

            return data1.ToString();
        }
    }
}
