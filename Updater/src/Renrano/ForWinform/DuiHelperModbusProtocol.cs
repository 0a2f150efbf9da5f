/*
 * Static helpers for Modbus register values: reading and writing bit fields inside 16-bit words
 * and bytes, splitting and joining 32-bit numbers as pairs of 16-bit halves, and turning raw or
 * scaled register values into display strings. The class has no fields, so no state is shared
 * between calls, and a caller can pair SettingData with ReadValue, or intToShort with
 * TwoShortToInt, to write and then read back the same field. Scaled readers divide by ratio, and
 * several of them return the raw value when ratio is 0. Byte splits go through BitConverter, so
 * which half counts as low or high follows the host's byte order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Renrano.ForWinform
{
    public static class DuiHelperModbusProtocol
    {
        /// <summary>
        /// Command codes carried as the consecutive byte values 0x22 through 0x26.
        /// </summary>
        public enum UpdateInstructions_Outside
        {
            发送升级文件长度 = 0x22,
            发送升级文件长度CRC = 0x23,
            发送从机外部Flash擦除 = 0x24,
            发送升级文件数据指令 = 0x25,
            发送升级文件数据传输完成指令 = 0x26,
        }


        /// <summary>
        /// Generates 10,000 random integers in 1..10000 (the upper bound of Next is exclusive),
        /// sorts them in descending order and buckets them by value / 100. Keys therefore run from
        /// 0 to 100: 99 lands in key 0, 250 in key 2, and only 10000 can reach key 100. Values are
        /// added in sorted order, so each bucket's list stays descending.
        /// </summary>
        public static void  GetSortedAddressDictionary()
        {
            // 生成 10,000 个随机整数
            Random rand = new Random();
            List<int> randomIntegers = new List<int>();
            for (int i = 0; i < 10000; i++)
            {
                int randomInt = rand.Next(1, 10001);
                randomIntegers.Add(randomInt);
            }

            // 按降序排列生成的随机整数
            randomIntegers.Sort((a, b) => b.CompareTo(a));

            // 将生成的排序后的整数集合按照 100 的间隔划分为多个地址分区
            Dictionary<int, List<int>> addressDictionary = new Dictionary<int, List<int>>();
            foreach (int value in randomIntegers)
            {
                int address = value / 100;
                if (!addressDictionary.ContainsKey(address))
                {
                    addressDictionary[address] = new List<int>();
                }
                addressDictionary[address].Add(value);
            }
        }


        /// <summary>
        /// Overwrites a field bitLength bits wide that starts BitStart bits above the least
        /// significant end. A mask of bitLength ones is shifted into place, those bits are cleared,
        /// and value is shifted in. Example: bitLength 3, value 5, BitStart 4 on 0xFFFF gives mask
        /// 0x70, cleared 0xFF8F and result 0xFFDF. value is ORed in without masking, so any of its
        /// bits above bitLength also land in the result.
        /// </summary>
        public static ushort SettingData(int bitLength, byte value,ushort originalData, int  BitStart)
        {
            string ones = "";

            for (int i = 0; i < bitLength; i++)
            {
                ones += "1";
            }
            // Convert.ToInt16 reads the binary string as two's complement, so bitLength 16 gives
            // -1, which is still all ones, and a longer string throws OverflowException.
            short maxValue = Convert.ToInt16(ones, 2);
            ushort result = (ushort)((originalData & ~(maxValue << BitStart)) | (value << BitStart));
            return result;
        }
        /// <summary>
        /// Works on a 64-character binary string whose index 0 is the most significant bit, so
        /// BitStart here counts from the top, unlike the ushort overload. Example: BitStart 0,
        /// bitLength 4, value 0xA on 0 gives 0xA000000000000000. The result is also written back
        /// through originalData.
        /// </summary>
        public static ulong SettingData(int bitLength, ulong value, ref ulong originalData, int BitStart)
        {
            // 创建掩码，低bitLength位为1
            string ones = new string('1', bitLength);
            ulong maxValue = Convert.ToUInt64(ones, 2);

            ulong maskedValue = value;

            // 获取原始数据的二进制表示
            string binaryData = Convert.ToString((long)originalData, 2).PadLeft(64, '0');

            // 将value转换为二进制，并确保它与bitLength匹配
            string valueBinary = Convert.ToString((long)maskedValue, 2).PadLeft(bitLength, '0');

            // 在指定的位置替换原始数据
            string resultStr = binaryData.Substring(0, BitStart) + valueBinary + binaryData.Substring(BitStart + bitLength);

            // 将结果转换回 ulong
            ulong result = Convert.ToUInt64(resultStr, 2);

            // 将修改后的结果赋给原始数据
            originalData = result;

            return result;
        }
        /// <summary>
        /// Inverse of the ushort SettingData: it keeps the field bits with the shifted mask, then
        /// reads them back out of a 16-character binary string. Example: bitLength 3, BitStart 4,
        /// value 0xFFDF masks to 0x0050, and characters 9 to 11 of "0000000001010000" are "101",
        /// giving 5.
        /// </summary>
        public static ushort ReadValue(int bitLength, ushort BitStart, ushort value)
        {
            string ones = "";

            for (int i = 0; i < bitLength; i++)
            {
                ones += "1";
            }
            short maxValue = Convert.ToInt16(ones, 2);
            ushort result = (ushort)((ushort)(value & (maxValue << BitStart)));
            // The start index 16 - (BitStart + bitLength) turns a bit position counted from the
            // least significant end into a string index counted from the left.
            var newStr = Convert.ToString(result, 2).PadLeft(16, '0').Substring((16- (BitStart+bitLength)), bitLength) ;
            var newValue= Convert.ToUInt16(newStr, 2);
            return newValue;

        }


        /// <summary>
        /// Divides the register by ratio and formats it with one, two or three decimals for ratios
        /// 10, 100 and 1000; any other ratio uses the default format. Example: ratio 100 and data
        /// 1234 give "12.34". Ratio 0 returns the raw value in place of the infinity the division
        /// would produce. Formatting follows the current culture, so the decimal separator may be a
        /// comma.
        /// </summary>
        public static string GetSingleRegister(double ratio, ushort data)
        {
            string n = "";
            if (ratio == 10)
                n = "#0.0";
            else if (ratio == 100)
                n = "#0.00";
            else if (ratio == 1000)
                n = "#0.000";

            var newData = (Convert.ToDouble(data) / ratio).ToString(n);
            if (ratio == 0)
                newData = Convert.ToDouble(data).ToString();
            return newData;
        }

        /// <summary>
        /// Same as the ushort overload but for signed registers: data -25 with ratio 10 gives
        /// "-2.5".
        /// </summary>
        public static string GetSingleRegister(double ratio, short data)
        {
            string n = "";
            if (ratio == 10)
                n = "#0.0";
            else if (ratio == 100)
                n = "#0.00";
            else if (ratio == 1000)
                n = "#0.000";

            var newData = (Convert.ToDouble(data) / ratio).ToString(n);
            if (ratio == 0)
                newData = Convert.ToDouble(data).ToString();
            return newData;
        }

        /// <summary>
        /// Keeps the bits of _word below offset and replaces every bit from offset upward with
        /// value shifted left; bits pushed past bit 7 are dropped. Example: _word 0xAB, value 3,
        /// offset 4 gives 0x30 | 0x0B = 0x3B.
        /// </summary>
        public static byte SetBits(byte _word, byte value, int offset)
        {
            byte val = (byte)((value) << offset);
            byte re = (byte)((~(0xFF << offset)) & (_word));
            return (byte)(val | re);  //位运算 运行结果转成字节返回
        }


        /// <summary>
        /// a is the low byte and b the high byte, so a 0x34 and b 0x12 give 0x1234; a b of 0x80 or
        /// more yields a negative short.
        /// </summary>
        public static short getShort(byte a, byte b)
        {
            return (short)(a & 0xff | b << 8);
        }

        /// <summary>
        /// Writes the high byte and then the low byte of each of the first count registers as
        /// decimal numbers joined by dashes, so {0x1234, 0x00FF} gives "18-52-0-255". A count of 0
        /// yields an empty string, and a count past the array length throws.
        /// </summary>
        public static string TwoByteConvertHL(ushort[] data, int count)
        {
            string strGetData = "";
            for (int ib = 0; ib < count; ib++)
            {
                strGetData = strGetData + GetHighByte(data[ib], 1) + "-";
                strGetData = strGetData + GetLowByte(data[ib], 1) + "-";

            }

            strGetData = strGetData.TrimEnd('-'); ;
            return strGetData;
        }


        /// <summary>
        /// //通用PF值计算方式
        /// </summary>
        /// <param name="iAddr"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        /// 
        public static string PFValueCalculate(short iAddr, int data)
        {
            string str = "";

            // Address 5 holds the value offset by 10000 and scaled by 10000, so 19500 gives 0.95
            // and 10000 gives 0; every other address returns the number unchanged.
            if (iAddr == 5)
            {
                str = ((Convert.ToDouble(data) - 10000) / 10000).ToString();

            }
            else
            {
                str = Convert.ToDouble(data).ToString();
            }

            return str;
        }
        /// <summary>
        /// Returns bits 8 to 11 and bits 0 to 3, the low nibble of each byte, so 0x1A3F gives
        /// (0x0A, 0x0F).
        /// </summary>
        public static (byte, byte) getUshortHighLowbit(ushort number)
        {
            byte high4Bits = (byte)((number >> 8) & 0x0F);
            // 提取低四位 (最右四位)
            byte low4Bits = (byte)(number & 0x0F);
            return (high4Bits, low4Bits);
        }
        /// <summary>
        /// /获取byte的高 4位 低 4位
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static (byte, byte) listGetHighLow(byte data)
        {
            // 提取高四位 (最左四位)
            byte high4Bits = (byte)((data & 0xF0) >> 4);
            // 提取低四位 (最右四位)
            byte low4Bits = (byte)(data & 0x0F);
            return (high4Bits, low4Bits);
        }

        /// <summary>
        /// 获取高8位中高4位
        /// </summary>
        /// <param name="data"></param>
        /// <param name="num"></param>
        /// <returns></returns>
        public static int Gethigh4Bit(short data, int num)
        {
            // BitConverter uses the host's byte order, so on little-endian hosts num 0 is the low
            // byte and num 1 the high byte, and any other num throws; 0x12AB with num 1 gives 1.
            var b = BitConverter.GetBytes(data);
            var ress = (b[num] & 0xf0) >> 4;
            return ress;
        }
        /// <summary>
        /// 获取8位中低4位
        /// </summary>
        /// <param name="data"></param>
        /// <param name="num"></param>
        /// <returns></returns>
        public static int GetSingleByteBit4(short data, int num)
        {
            // Same byte selection as Gethigh4Bit: 0x12AB with num 0 gives 0xB.
            var b = BitConverter.GetBytes(data);
            var ress = b[num] & 0x0f;
            return ress;
        }


        public static string GetLowByte(int data,
     double ratio)
        {
            // On little-endian hosts index 0 is the least significant byte of data, and that byte
            // is divided by ratio, so 0x1234 with ratio 10 gives "5.2".
            var _data = BitConverter.GetBytes(data);
            var _iData1 = Convert.ToInt32(_data[0]);
            return (Convert.ToDouble(_iData1) / ratio).ToString();
        }
        public static string GetHighByte(int data,
            double ratio)
        {
            // Index 1 holds bits 8 to 15 on little-endian hosts, so 0x1234 with ratio 1 gives
            // "18".
            var _data = BitConverter.GetBytes(data);
            var _iData2 = Convert.ToInt32(_data[1]);
            return (Convert.ToDouble(_iData2) / ratio).ToString();
        }

        /// <summary>
        /// 获取int中高字节的 3-12位
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static byte Get3_12(short data)
        {
            // Keeps bits 4 to 11 and shifts them down, so 0x1234 gives 0x23.
            var ress = (byte)(((data) & 0x0FF0) >> 4);
            return ress;
        }
        /// <summary>
        /// 将字符串转换为16进制字节数组
        /// </summary>
        /// <param name="chars"></param>
        /// <returns></returns>
        public static List<short> GetASCIIToInt(char[] chars)
        {
            //第一步：将字符串转换为16进制数字编码；
            // 注：获取到的只是数字，非真实表示；如“2”得到的是0x32,而不是0x02
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(chars);        

            //第二步：将数字依次转换为16进制字符串，采用大写，不足两位补0；
            string strOut = string.Empty;
            // Each byte becomes two upper-case hex digits, so "AB1" gives "414231"; non-ASCII
            // characters add several UTF-8 bytes each.
            for (int i = 0; i < bytes.Length; i++)
            {
                strOut += bytes[i].ToString("X2");

            }       
            //按空格分割 
            string[] outstr = Regex.Split(strOut, "(?<=\\G.{4})(?!$)");
            // The regex cuts after every four hex digits but not at the end of the string, so
            // "414231" becomes "4142" and "31". A trailing odd character therefore forms its own
            // value, 0x0031, with the character in the low byte.
            string str = string.Join(" ", outstr);

            //第四步：将16进制数组转换为字符串列表
            List<string> hexStrings = str.Split(' ').ToList();
            // Each group is parsed as a 16-bit word with its first character in the high byte;
            // groups of 8000 hex or more come back negative.
            return hexStrings.Select(t => Convert.ToInt16(t, 16)).ToList();
        }

        public static string BinaryToHexString(string strBinary)
        {
            // "1010" gives "a": the hex is lowercase and has no padding, and more than 32 binary
            // digits throw.
            int n = Convert.ToInt32(strBinary, 2);
            string s = Convert.ToString(n, 16);
            return s;
        }

        public static string HexStringToBinary(string strHex)
        {
            // "1F" gives "11111", with no leading zeros.
            int i = Convert.ToInt32(strHex, 16);
            var sss = Convert.ToString(i, 2);
            return sss;



        }



        public static string GetTwoRegisterValue(double ratio, ushort data, ushort data2)
        {
            // data is the high word, so data 1 and data2 2 give 65538. For data of 0x8000 or more,
            // the int product wraps in an unchecked context, and the uint cast restores the
            // unsigned 32-bit value.
            UInt32 Temp = (UInt32)(data * 256 * 256 + data2);
            var newData = (Convert.ToDouble(Temp) / ratio).ToString();
            // Ratio 0 returns the combined value unscaled.
            if (ratio == 0)
                newData = Convert.ToDouble(Temp).ToString();
            return newData;
        }

        /// <summary>
        /// to ints to int
        /// </summary>
        /// <param name="firstHalf"></param>
        /// <param name="secondHalf"></param>
        /// <returns></returns>
        public static int TwoShortToInt(short firstHalf, short secondHalf)
        {
            // On little-endian hosts firstHalf supplies the low 16 bits and secondHalf the high 16
            // bits, the reverse of GetTwoRegisterValue, so (2, 1) gives 65538.
            byte[] bytes = new byte[4];
            bytes[0] = BitConverter.GetBytes(firstHalf)[0];
            bytes[1] = BitConverter.GetBytes(firstHalf)[1];
            bytes[2] = BitConverter.GetBytes(secondHalf)[0];
            bytes[3] = BitConverter.GetBytes(secondHalf)[1];
            return BitConverter.ToInt32(bytes, 0);
        }
        /// <summary>
        /// to ints to int
        /// </summary>
        /// <param name="firstHalf"></param>
        /// <param name="secondHalf"></param>
        /// <returns></returns>
        public static int TwoShortToInt(ushort firstHalf, ushort secondHalf)
        {
            // Same word order as the signed overload; (0xFFFF, 0xFFFF) gives -1.
            byte[] bytes = new byte[4];
            bytes[0] = BitConverter.GetBytes(firstHalf)[0];
            bytes[1] = BitConverter.GetBytes(firstHalf)[1];
            bytes[2] = BitConverter.GetBytes(secondHalf)[0];
            bytes[3] = BitConverter.GetBytes(secondHalf)[1];
            return BitConverter.ToInt32(bytes, 0);
        }

        public static uint TwoShortToUInt(ushort firstHalf, ushort secondHalf)
        {
            // Same word order, but the bits are read as unsigned, so (0xFFFF, 0xFFFF) gives
            // 4294967295.
            byte[] bytes = new byte[4];
            bytes[0] = BitConverter.GetBytes(firstHalf)[0];
            bytes[1] = BitConverter.GetBytes(firstHalf)[1];
            bytes[2] = BitConverter.GetBytes(secondHalf)[0];
            bytes[3] = BitConverter.GetBytes(secondHalf)[1];
            return BitConverter.ToUInt32(bytes, 0);
        }
        public static uint TwoShortToUInt(short firstHalf, short secondHalf)
        {
            // The signed halves are copied bit for bit, so (-1, 0) gives 65535.
            byte[] bytes = new byte[4];
            bytes[0] = BitConverter.GetBytes(firstHalf)[0];
            bytes[1] = BitConverter.GetBytes(firstHalf)[1];
            bytes[2] = BitConverter.GetBytes(secondHalf)[0];
            bytes[3] = BitConverter.GetBytes(secondHalf)[1];
            return BitConverter.ToUInt32(bytes, 0);
        }

        public static (short, short) intToShort(int original)
        {
            // Inverse of TwoShortToInt: on little-endian hosts the first item is the low half, so
            // 65538 gives (2, 1) and -1 gives (-1, -1).
            byte[] bytes = BitConverter.GetBytes(original);

            // 提取第一个 short
            short firstHalf = BitConverter.ToInt16(bytes, 0);

            // 提取第二个 short
            short secondHalf = BitConverter.ToInt16(bytes, 2);

            return (firstHalf, secondHalf);
        }
        public static (ushort, ushort) UintToUShort(uint original)
        {
            // Same split as intToShort without the sign, so 0xFFFF0001 gives (1, 0xFFFF).
            byte[] bytes = BitConverter.GetBytes(original);  // 获取 int 的 4 字节数据

            // 提取第一个 ushort
            ushort firstHalf = BitConverter.ToUInt16(bytes, 0);  // 从第一个字节开始读取

            // 提取第二个 ushort
            ushort secondHalf = BitConverter.ToUInt16(bytes, 2); // 从第三个字节开始读取
            return (firstHalf, secondHalf);
        }
        public static (ushort, ushort) intToUShort(int original)
        {

            // -2 gives (0xFFFE, 0xFFFF).
            byte[] bytes = BitConverter.GetBytes(original);  // 获取 int 的 4 字节数据

            // 提取第一个 ushort
            ushort firstHalf = BitConverter.ToUInt16(bytes, 0);  // 从第一个字节开始读取

            // 提取第二个 ushort
            ushort secondHalf = BitConverter.ToUInt16(bytes, 2); // 从第三个字节开始读取
            return (firstHalf, secondHalf);
        }
        public static int TwoUShortToInt(ushort firstHalf, ushort secondHalf)
        {
            // Same result as the ushort overload of TwoShortToInt.
            byte[] bytes = new byte[4];
            bytes[0] = BitConverter.GetBytes(firstHalf)[0];
            bytes[1] = BitConverter.GetBytes(firstHalf)[1];
            bytes[2] = BitConverter.GetBytes(secondHalf)[0];
            bytes[3] = BitConverter.GetBytes(secondHalf)[1];
            return BitConverter.ToInt32(bytes, 0);
        }

        public static ushort ShortToUShort(short Value)
        {
            // Reinterprets the two bytes without changing them, so -1 becomes 65535.
            byte[] bytes = new byte[2];
            bytes[0] = BitConverter.GetBytes(Value)[0];
            bytes[1] = BitConverter.GetBytes(Value)[1];
            return BitConverter.ToUInt16(bytes, 0);
        }

        public static short UShortToShort(ushort Value)
        {
            // 65535 becomes -1, and 32768 becomes -32768.
            byte[] bytes = new byte[2];
            bytes[0] = BitConverter.GetBytes(Value)[0];
            bytes[1] = BitConverter.GetBytes(Value)[1];
            return BitConverter.ToInt16(bytes, 0);
        }

        public static string GetTwoRegisterValueSigned(double ratio, ushort data, ushort data2)
        {
            // Same high-word-first combination as GetTwoRegisterValue, but read as a signed int,
            // so data 0xFFFF and data2 0xFFFE give -2.
            int Temp = (int)(data * 256 * 256 + data2);
            var newData = (Convert.ToDouble(Temp) / ratio).ToString();
            if (ratio == 0)
                newData = Convert.ToDouble(Temp).ToString();
            return newData;
        }

        public static string GetTwoRegister16Value(double ratio,
            ushort data,
            ushort data2)
        {
            // The cast keeps only the low 16 bits, so data drops out and the result is data2 read
            // as signed; data2 0xFFFF gives -1.
            Int16 temp = (Int16)(data * 256 * 256 + data2);
            var newData = (Convert.ToDouble(temp) / ratio).ToString();
            if (ratio == 0)
                newData = Convert.ToDouble(temp).ToString();
            return newData;
        }

        public static string GetTwoRegisterU16Value(double ratio,
          ushort data,
          ushort data2)
        {
            // Only the low 16 bits survive the cast, so the value is data2 itself.
            ushort temp = (ushort)(data * 256 * 256 + data2);
            var newData = (Convert.ToDouble(temp) / ratio).ToString();
            if (ratio == 0)
                newData = Convert.ToDouble(temp).ToString();
            return newData;
        }


        public static string GetSingleBit(int iBit,
            int data)
        {
            // Returns "1" or "0" for bit iBit; C# uses only the low five bits of an int shift
            // count, so an iBit of 33 reads bit 1.
            var i = (data >> iBit) & 0x01;
            return i.ToString();
        }

        /// <summary>
        /// 取高8位的内容，并进行ratio的运算
        /// </summary>
        /// <param name="data"></param>
        /// <param name="ratio"></param>
        /// <returns></returns>
        public static string IntToHighBit8(double ratio,
            int data)
        {
            // Same as GetHighByte with the arguments swapped: 0x1234 with ratio 2 gives "9".
            var _data = BitConverter.GetBytes(data);
            var _iData2 = Convert.ToInt32(_data[1]);
            return (Convert.ToDouble(_iData2) / ratio).ToString();
        }

        /// <summary>
        /// 取低8位的内容，并进行ratio的运算
        /// </summary>
        /// <param name="data"></param>
        /// <param name="ratio"></param>
        /// <returns></returns>
        public static string IntToLowBit8(double ratio,
            int data)
        {
            // 0x1234 with ratio 4 gives "13", which is 0x34 divided by 4.
            var _data = BitConverter.GetBytes(data);
            var _iData1 = Convert.ToInt32(_data[0]);
            return (Convert.ToDouble(_iData1) / ratio).ToString();
        }


        public static void IntToSingleBit(out string texbox,
            int iBit,
            int data)
        {
            // Same as GetSingleBit, with the result delivered through the out parameter.
            var i = (data >> iBit) & 0x01;
            texbox = i.ToString();
        }

        public static void IntTo16Int(out string re,
            double ratio, int data,
            bool multipliction = false)
        {
            // By default divides by ratio; with multipliction set it multiplies instead. Ratio 0
            // returns data unscaled in both modes, and in the multiply branch the result is
            // formatted with "#0".
            if (!multipliction)
            {
                re = (Convert.ToDouble(data) / ratio).ToString();
                if (ratio == 0)
                    re = Convert.ToDouble(data).ToString();
            }
            else
            {
                re = (Convert.ToDouble(data) * ratio).ToString();
                if (ratio == 0)
                    re = Convert.ToDouble(data).ToString("#0");
            }
        }

        /// <summary>
        /// Fills the array from the right so that bit 0 ends up at index 15, then groups the bits
        /// into four-bit nibbles: 0x1234 gives "0001 0010 0011 0100".
        /// </summary>
        public static string ConvertToBinaryString(ushort value)
        {
            // 用 char[] 数组存储二进制字符
            char[] binaryArray = new char[16]; // 16 位

            // 逐位计算，并存储到字符数组
            for (int i = 0; i < 16; i++)
            {
                binaryArray[15 - i] = (value & (1 << i)) == 0 ? '0' : '1';
            }

            string binaryString = new string(binaryArray);

            string result = string.Join(" ", Enumerable.Range(0, binaryString.Length / 4)
                                 .Select(i => binaryString.Substring(i * 4, 4)));

            return result;
        }

    }
}
