/*
 * Converts raw register words and bytes into scaled display strings, and reinterprets 16- and
 * 32-bit values as signed or unsigned. Scaling methods divide the raw value by a ratio; where the
 * ratio is 0, they replace the infinity or NaN from the division with the unscaled number.
 * Byte-level helpers go through BitConverter, which uses host byte order, so the low/high and
 * first/second descriptions here hold on little-endian machines. All methods are static and keep
 * no state, and decimal text follows the current culture.
 */
using System;
using System.Text;

namespace Renrano.Component.Cls
{
    public static class HelperSingedChanged
    {
        /// <summary>
        /// 单寄存器
        /// </summary>
        /// <param name="ratio"></param>
        /// <param name="data"> 寄存器 ushort类型 16Int 有符号</param>
        /// <returns></returns>
        public static string GetSingleRegister(double ratio, UInt16 data) 
        {
            // Ratios 10, 100 and 1000 fix one, two or three decimals. Any other ratio leaves the
            // format empty, which gives the general form. Example: data 1234 with ratio 100 gives
            // 12.34.
            string strRatio ="";
            if (ratio == 10)
                strRatio = "#0.0";
            else if (ratio == 100)
                strRatio = "#0.00";
            else if (ratio == 1000)
                strRatio = "#0.000";
            string value = (Convert.ToDouble(data) / ratio).ToString(strRatio);
            // The division above has already run with ratio 0 and produced infinity or NaN, so its
            // text is replaced with the raw value here.
            if (ratio == 0)
                value = Convert.ToDouble(data).ToString();
            return value;
        }

        /// <summary>
        /// 单寄存器
        /// </summary>
        /// <param name="ratio"></param>
        /// <param name="data"> 寄存器 Short类型 有符号</param>
        /// <returns></returns>
        public static string GetSingleRegister(double ratio, Int16 data)
        {
            string strRatio = "";
            if (ratio == 10)
                strRatio = "#0.0";
            else if (ratio == 100)
                strRatio = "#0.00";
            else if (ratio == 1000)
                strRatio = "#0.000";
            // Same scaling as the unsigned overload, but the sign is kept: data -5 with ratio 10
            // gives -0.5.
            string value = (Convert.ToDouble(data) / ratio).ToString(strRatio);
            if (ratio == 0)
                value = Convert.ToDouble(data).ToString();
            return value;
        }

        /// <summary>
        /// 按Wor 置位 赋值，但不改变其他位
        /// </summary>
        /// <param name="_word"></param>
        /// <param name="value">设置位值</param>
        /// <param name="offset">偏移量</param>
        /// <returns></returns>
        public static byte SetBits(byte _word, byte value, int offset)
        {
            // This clears the bit at offset, then ORs value back in, so a value of 0 clears the bit
            // and bits elsewhere in _word stay as they were.
            byte xor;
            // Mask for the single target bit, so offset 3 gives 0x08. Offsets 0 to 7 address bits
            // within the byte.
            xor = (byte)(1 << offset);
            xor = (byte)((~xor) & _word);
            // value is shifted without masking, so 0 or 1 changes only that bit, while larger
            // values also set neighbouring bits. Example: _word 0xAA, value 1, offset 0 gives
            // 0xAB; value 0, offset 1 gives 0xA8.
            _word = (byte)(xor | (value << offset));
            return _word;
        }
        /// <summary>
        /// 字节数组转换为Int16数据
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static short getShort(byte a, byte b)
        {
            Int16 c;
            // a is the low byte and b the high byte, and the cast to Int16 makes the result
            // signed. So a=0x34, b=0x12 gives 4660, and a=b=0xFF gives -1.
            c = (Int16)((a & 0xff) | (b & 0xff) << 8);
            return c;
        }
        /// <summary>
        /// 2个字节转换完成乘数计算
        /// PV1,PV2,PV3或者BUS电压计算
        /// R3255/R3256,R3269,R3270
        /// </summary>
        /// <param name="addr">寄存器</param>
        /// <param name="ratio">比值 一般10</param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string ResolveTwoByteSpecial(Int16 addr, double ratio, Int32 data)
        {
            string value;
            {
                // A raw value above 32768 becomes its negative 16-bit form only at address 123,
                // e.g. 65436 becomes -100. Exactly 32768 stays positive, and other addresses keep
                // the raw value.
                if (data > 32768)
                {
                    if (addr == 123)
                    {
                        data -= 65536;
                    }
                }
                value = (Convert.ToDouble(data) / ratio).ToString();
                // Counts the digits after the decimal point; with no point the count comes out as
                // -1. The lookup searches for ".", so under a culture with a comma separator the
                // count is -1 and the rounding below is skipped.
                int pointIndex = value.IndexOf(".");
                if (pointIndex < 0)
                {
                    pointIndex = value.Length;
                }
                int pointIndexAfterNum = value.Length - pointIndex - 1;
                // More than two decimals are cut to one, e.g. data 1234 with ratio 3 gives 411.3.
                // The exception is a ratio that prints as 0.05, which keeps full precision.
                if (pointIndexAfterNum > 2 && ratio.ToString() != "0.05")
                {
                    value = (Convert.ToDouble(data) / ratio).ToString("#0.0");
                }
                // For ratios 20 and 50 the earlier text is discarded, and the raw value is
                // multiplied rather than divided, with no decimals: data 5 with ratio 20 gives
                // 100.
                if (ratio == 20 || ratio == 50)
                {
                    value = (Convert.ToDouble(data) * ratio).ToString("#0");
                }
            }
            
            return value;
        }
        /// <summary>
        /// 多个ushort转换为高低位单独
        /// </summary>
        /// <param name="data">数据转换</param>
        /// <returns></returns>
        public static string TwoByteConvertHL(UInt16[] data, Int32 count)
        {
            string value="";
            // count must not exceed data.Length, or the indexing throws. Each word gives its high
            // byte then its low byte as plain integers, so {0x0102, 0x0A0B} with count 2 gives
            // 1-2-10-11.
            for (int i = 0; i < count; i++)
            {
                  value += HelperSingedChanged.GetHighByte(data[i], 1) +"-";
                  value += HelperSingedChanged.GetLowByte(data[i], 1) +"-";
            }
             // Removes the separator left after the last byte; count 0 yields an empty string.
             value = value.TrimEnd('-');
            return value;
        }
        /// <summary>
        /// 有符号功率因数转换
        /// </summary>
        /// <param name="iAddr"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string PFValueCalculate(short iAddr,int data)
        {
            string value ="";
            if (iAddr == 5)
            {
                // Values at address 5 are offset by 10000 and scaled by 1/10000: 9500 gives -0.05,
                // 10000 gives 0 and 10500 gives 0.05.
                value = ((Convert.ToDouble(data) - 10000) / 10000).ToString();
            }
            else
            {
                value = Convert.ToDouble(data).ToString();
            }

            return value;
        }
        /// <summary>
        /// 高字节取高4位
        /// </summary>
        /// <param name="data"></param>
        /// <param name="num"></param>
        /// <returns></returns>
        public static int Gethigh4Bit(Int16 data, Int32 num)
        {
            byte[] bytes = BitConverter.GetBytes(data);
            // num picks byte 0 or 1 (1 is the high byte on little-endian hosts), and any other num
            // throws. The upper nibble is returned, so 0x12AB with num 1 gives 1.
            return (bytes[num] & 0xf0) >> 4;
        }
        /// <summary>
        /// 高字节取低4位
        /// </summary>
        /// <param name="data"></param>
        /// <param name="num"></param>
        /// <returns></returns>
        public static int GetSingleByteBit4(Int16 data, Int32 num)
        {
            byte[] bytes = BitConverter.GetBytes(data);
            // Same byte choice as Gethigh4Bit, but returns the lower nibble: 0x12AB gives 2 with
            // num 1 and 11 with num 0.
            return bytes[num] & 0x0f;
        }

        /// <summary>
        /// 低8
        /// </summary>
        /// <param name="data"></param>
        /// <param name="ratio"></param>
        /// <returns></returns>
        public static string GetLowByte(Int32 data, double ratio)
        {
            byte[] bytes = BitConverter.GetBytes(data);
            // bytes[0] is bits 0 to 7 on little-endian hosts, so 0x1234 with ratio 1 gives 52.
            Int32 value = Convert.ToInt32(bytes[0]);
            return (Convert.ToDouble(value) / ratio).ToString();
        }
        /// <summary>
        /// 高8
        /// </summary>
        /// <param name="data"></param>
        /// <param name="ratio"></param>
        /// <returns></returns>

        public static string GetHighByte(Int32 data, double ratio)
        {
            byte[] bytes = BitConverter.GetBytes(data);
            // bytes[1] is bits 8 to 15 on little-endian hosts, and higher bits are ignored, so
            // 0x1234 with ratio 1 gives 18.
            Int32 value = Convert.ToInt32(bytes[1]);
            return (Convert.ToDouble(value) / ratio).ToString();
        }

        /// <summary>
        /// 3-12
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte Get3_12(Int16 data)
        {
            // Keeps bits 4 to 11 and shifts them down into a byte: 0x1234 gives 0x23, which is 35.
            return (byte)((data & 0x0ff0) >> 4);

        }
        /// <summary>
        /// 二进制字符串转16进制
        /// </summary>
        /// <param name="strBinary"></param>
        /// <returns></returns>
        public static string BinaryToHexString(string strBinary)
        {
            // Output is lowercase hex without leading zeros, so 00001010 gives a. Characters other
            // than 0 and 1 throw FormatException.
            var tempInt = System.Convert.ToInt32(strBinary, 2);
            return System.Convert.ToString(tempInt, 16);
        }
        /// <summary>
        /// 16进制字符串转2进制
        /// </summary>
        /// <param name="strHex"></param>
        /// <returns></returns>
        public static string HexStringToBinary(string strHex)
        {
            // Reverse of BinaryToHexString: ff gives 11111111, and leading zeros are dropped, so
            // 0F gives 1111.
            var tempInt = System.Convert.ToInt32(strHex, 16);
            return System.Convert.ToString(tempInt, 2);
        }
        /// <summary>
        /// 双寄存器无变化
        /// </summary>
        /// <param name="ratio"></param>
        /// <param name="data"></param>
        /// <param name="data2"></param>
        /// <returns></returns>
        public static string GetTwoRegisterValue(double ratio, UInt16 data, UInt16 data2)
        {
            // data is the high word and data2 the low word, combined as unsigned: data 1 and data2
            // 2 give 65538, which ratio 10 shows as 6553.8.
            UInt32 data3 = data * 256u * 256u + data2;
            string value = (Convert.ToDouble(data3) / ratio).ToString();
            if(ratio==0)
                value = Convert.ToDouble(data3).ToString();
            return value;
        }

        public static Int32 TwoShortToInt(Int16 firstHalf, Int16 secondHalf)
        {
            // Bytes 0-1 come from firstHalf and bytes 2-3 from secondHalf, so on little-endian
            // hosts firstHalf is the low word: 2 and 1 give 65538. This word order is the reverse
            // of GetTwoRegisterValue's. The TwoShortTo and TwoUShortTo overloads below use the
            // same layout and differ only in whether the result is read as signed or unsigned.
            byte[] bytes = new byte[4];
            bytes[0] = BitConverter.GetBytes(firstHalf)[0];
            bytes[1] = BitConverter.GetBytes(firstHalf)[1];
            bytes[2] = BitConverter.GetBytes(secondHalf)[0];
            bytes[3] = BitConverter.GetBytes(secondHalf)[1];

            // 示例：将字节数组转换为整数
            return BitConverter.ToInt32(bytes, 0);
        }
        public static Int32 TwoShortToInt(UInt16 firstHalf, UInt16 secondHalf)
        {
            byte[] bytes = new byte[4];
            bytes[0] = BitConverter.GetBytes(firstHalf)[0];
            bytes[1] = BitConverter.GetBytes(firstHalf)[1];
            bytes[2] = BitConverter.GetBytes(secondHalf)[0];
            bytes[3] = BitConverter.GetBytes(secondHalf)[1];

            // 示例：将字节数组转换为整数
            return BitConverter.ToInt32(bytes, 0);
        }
        public static UInt32 TwoShortToUInt(UInt16 firstHalf, UInt16 secondHalf)
        {
            byte[] bytes = new byte[4];
            bytes[0] = BitConverter.GetBytes(firstHalf)[0];
            bytes[1] = BitConverter.GetBytes(firstHalf)[1];
            bytes[2] = BitConverter.GetBytes(secondHalf)[0];
            bytes[3] = BitConverter.GetBytes(secondHalf)[1];

            // 示例：将字节数组转换为整数
            return BitConverter.ToUInt32(bytes, 0);
        }
        public static UInt32 TwoShortToUInt(Int16 firstHalf, Int16 secondHalf)
        {
            byte[] bytes = new byte[4];
            bytes[0] = BitConverter.GetBytes(firstHalf)[0];
            bytes[1] = BitConverter.GetBytes(firstHalf)[1];
            bytes[2] = BitConverter.GetBytes(secondHalf)[0];
            bytes[3] = BitConverter.GetBytes(secondHalf)[1];

            // 示例：将字节数组转换为整数
            return BitConverter.ToUInt32(bytes, 0);
        }
        public static (Int16 FirstHalf, Int16 SecondHalf) intToShort(Int32 original)
        {
            // 示例：将整数转换为两个短整数
            byte[] bytes = BitConverter.GetBytes(original);
            // Inverse of TwoShortToInt: FirstHalf is the low 16 bits on little-endian hosts, so
            // 0x00010002 gives (2, 1). The three split methods that follow use the same halves,
            // read as signed or unsigned.
            Int16 firstHalf = BitConverter.ToInt16(bytes, 0);
            Int16 secondHalf = BitConverter.ToInt16(bytes, 2);

            return (firstHalf, secondHalf);
        }
        public static (UInt16 FirstHalf, UInt16 SecondHalf) UintToUShort(UInt32 original)
        {
            // 示例：将整数转换为两个短整数
            byte[] bytes = BitConverter.GetBytes(original);
            UInt16 firstHalf = BitConverter.ToUInt16(bytes, 0);
            UInt16 secondHalf = BitConverter.ToUInt16(bytes, 2);

            return (firstHalf, secondHalf);
        }
        public static (Int16 FirstHalf, Int16 SecondHalf) UintToShort(UInt32 original)
        {
            // 示例：将整数转换为两个短整数
            byte[] bytes = BitConverter.GetBytes(original);
            Int16 firstHalf = BitConverter.ToInt16(bytes, 0);
            Int16 secondHalf = BitConverter.ToInt16(bytes, 2);

            return (firstHalf, secondHalf);
        }
        public static (UInt16 FirstHalf, UInt16 SecondHalf) intToUShort(Int32 original)
        {
            // 示例：将整数转换为两个短整数
            byte[] bytes = BitConverter.GetBytes(original);
            // Read as unsigned halves, -1 splits into (65535, 65535).
            UInt16 firstHalf = BitConverter.ToUInt16(bytes, 0);
            UInt16 secondHalf = BitConverter.ToUInt16(bytes, 2);

            return (firstHalf, secondHalf);
        }
        public static Int32 TwoUShortToInt(UInt16 firstHalf, UInt16 secondHalf)
        {
            byte[] bytes = new byte[4];
            bytes[0] = BitConverter.GetBytes(firstHalf)[0];
            bytes[1] = BitConverter.GetBytes(firstHalf)[1];
            bytes[2] = BitConverter.GetBytes(secondHalf)[0];
            bytes[3] = BitConverter.GetBytes(secondHalf)[1];

            // 示例：将字节数组转换为整数
            return BitConverter.ToInt32(bytes, 0);
        }
        public static UInt32 TwoUShortToUInt(UInt16 firstHalf, UInt16 secondHalf)
        {
            byte[] bytes = new byte[4];
            bytes[0] = BitConverter.GetBytes(firstHalf)[0];
            bytes[1] = BitConverter.GetBytes(firstHalf)[1];
            bytes[2] = BitConverter.GetBytes(secondHalf)[0];
            bytes[3] = BitConverter.GetBytes(secondHalf)[1];

            // 示例：将字节数组转换为整数
            return BitConverter.ToUInt32(bytes, 0);
        }
        public static ushort ShortToUShort(short Value)
        {
            // Reinterprets the same two bytes as unsigned instead of converting the value: -1
            // gives 65535.
            byte[] bytes = new byte[2];
            bytes[0] = BitConverter.GetBytes(Value)[0];
            bytes[1] = BitConverter.GetBytes(Value)[1];

            // 示例：将字节数组转换为整数
            return BitConverter.ToUInt16(bytes, 0);
        }
        public static short UShortToShort(ushort Value)
        {
            byte[] bytes = new byte[2];
            bytes[0] = BitConverter.GetBytes(Value)[0];
            bytes[1] = BitConverter.GetBytes(Value)[1];

            // 示例：将字节数组转换为整数
            return BitConverter.ToInt16(bytes, 0);
        }
        /// <summary>
        /// 双寄存器有符号
        /// </summary>
        /// <param name="ratio"></param>
        /// <param name="data"></param>
        /// <param name="data2"></param>
        /// <returns></returns>
        public static string GetTwoRegisterValueSigned(double ratio, UInt16 data, UInt16 data2)
        {
            // The arithmetic runs in int, so a high word of 32768 or more overflows. In the
            // default unchecked context it wraps to the two's-complement value: data 0xFFFF, data2
            // 0xFFFF gives -1.
            Int32 data3 = data * 256 * 256 + data2;
            string value = (Convert.ToDouble(data3) / ratio).ToString();
            if (ratio == 0)
                value = Convert.ToDouble(data3).ToString();
            return value;
        }
        public static string GetTwoRegister16Value(double ratio, UInt16 data, UInt16 data2)
        {
            // The Int16 cast keeps only the low 16 bits, so data drops out and the result is data2
            // read as signed: data2 65535 with ratio 10 gives -0.1.
            Int16 data3 = (Int16)(data * 256 * 256 + data2);
            string value = (Convert.ToDouble(data3) / ratio).ToString();
            if (ratio == 0)
                value = Convert.ToDouble(data3).ToString();
            return value;
        }
        /// <summary>
        /// 双寄存器16位无符号
        /// </summary>
        /// <param name="ratio"></param>
        /// <param name="data"></param>
        /// <param name="data2"></param>
        /// <returns></returns>
        public static string GetTwoRegisterU16Value(double ratio, UInt16 data, UInt16 data2)
        {
            // Only data2 survives the cast, here read as unsigned, so data2 65535 with ratio 10
            // gives 6553.5.
            UInt16 data3 = (UInt16)(data * 256 * 256 + data2);
            string value = (Convert.ToDouble(data3) / ratio).ToString();
            if (ratio == 0)
                value = Convert.ToDouble(data3).ToString();
            return value;
        }
        /// <summary>
        /// 获取指定bit位的值
        /// </summary>
        /// <param name="iBit"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string GetSingleBit(int iBit, Int32 data)
        {
            // Yields 0 or 1 for bit iBit, counted from 0. C# uses only the low 5 bits of the shift
            // count, so iBit 32 reads bit 0. Example: data 6, iBit 1 gives 1.
            var iValue = (data >> iBit) & 1;
            return iValue.ToString();
        }
    }
}
