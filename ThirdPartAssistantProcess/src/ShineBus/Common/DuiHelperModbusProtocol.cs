/*
 * Packs and unpacks bit fields inside 16- and 64-bit register words, joins and splits pairs of
 * 16-bit registers, and turns raw register values into display strings scaled by a ratio. The
 * methods hold no state; GetUshortRegister forwards to GetSingleRegister and TwoByteConvertHL
 * builds on GetHighByte and GetLowByte. Byte indexes taken from BitConverter follow the machine's
 * byte order, little-endian on common platforms, where index 0 is the low byte. The single- and
 * two-register formatters treat ratio 0 as "show the raw value"; the byte-level formatters divide
 * regardless.
 */
using ShineBus.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace ShineBus.Common
{
    public static class DuiHelperModbusProtocol
    {
        /// <summary>
        /// 生成测试数据
        /// 使用循环生成一万个整数，并存储在一个列表中。
        /// 然后按降序排序。
        /// 按整数除以100的结果分组，存储在一个字典中，分组值作为键，整数列表作为值。
        /// </summary>
        public static void GetSortedAddressDictionary()
        {
            Random random = new Random();
            List<int> integers = new List<int>();

            for (int i = 0; i < 10000; i++)
            {
                int randomInteger = random.Next(1, 10001); // 生成1到10000范围内的随机整数
                integers.Add(randomInteger);
            }

            // Sorting before grouping means each bucket's list comes out in descending order,
            // since values are appended in sorted order.
            integers.Sort((a, b) => b.CompareTo(a)); // 降序排序

            // The dictionary is a local and the method returns void, so callers receive none of
            // the grouping.
            Dictionary<int, List<int>> sortedDictionary = new Dictionary<int, List<int>>();
            foreach (int integer in integers)
            {
                // Integer division: 4567 → 45, 99 → 0, 10000 → 100, so keys run 0..100 and key 100
                // can only hold 10000.
                int firstDigit = integer / 100; // 按百位分组
                if (!sortedDictionary.ContainsKey(firstDigit))
                {
                    sortedDictionary[firstDigit] = new List<int>();
                }
                sortedDictionary[firstDigit].Add(integer);
            }
        }

        /// <summary>
        /// DeviceInformationZWF=DuiHelperModbusProtocol.SettingData(8, ushort.Parse(txt_HostAdree_ZWF.Text.Trim()), DeviceInformationZWF, 0);
        /// </summary>
        /// <param name="bitLength"></param>
        /// <param name="value"></param>
        /// <param name="originalData"></param>
        /// <param name="BitStart"></param>
        /// <returns></returns>
        public static ushort SettingData(int bitLength, byte value, ushort originalData, int BitStart)
        {
            //1111 1000
            string strbitLength = string.Empty;
            // Clears bitLength bits starting BitStart bits up from the least significant bit, then
            // ORs value in. Example: bitLength 3, BitStart 3, originalData 0xFF, value 2 → mask
            // 0x38, 0xFF & ~0x38 = 0xC7, 0xC7 | (2 << 3) = 0xD7. value is not masked, so it must
            // fit in bitLength bits or its extra bits land above the field.
            for (int i = 0; i < bitLength; i++)
            {
                strbitLength += "1";
            }
            // Parses the ones as an Int16 mask: 3 ones give 7, 16 ones give -1 (still all 16 low
            // bits set), and more than 16 overflow.
            int v = Convert.ToInt16(strbitLength, 2);
                     
            //v << BitStart 位移运算结果是1111 1000 然后给传进来的数据取反就是0000 0111 然后再与原始数据进行与运算，就是把原始数据的第3-7位的数据保留数值，但是第8,9位的值就被置零 然后其他的值没有进行计算，所以就保留数值

            ////然后再与要设置的数据进行或运算，原始数据的为的值保持不变，但是传进来的数据的值被赋值到了设置数据时传进来的位数
            return (ushort)((originalData & ~(v << BitStart)) | (value << BitStart));//只有两个对应位都为 0 时，结果才为 0
        }

        /// <summary>
        /// The same for a ushort value (UC_TL_X_J_TimeSetting passes its bit field's value as one).
        /// </summary>
        public static ushort SettingData(int bitLength, ushort value, ushort originalData, int BitStart)
        {
            // Computes the same mask arithmetically, e.g. bitLength 3 → (1 << 3) - 1 = 7;
            // bitLength 0 gives mask 0, so originalData is only ORed with value. A byte argument
            // binds to the byte overload instead of this one.
            int v = (1 << bitLength) - 1;
            return (ushort)((originalData & ~(v << BitStart)) | (value << BitStart));
        }

        /// <summary>
        /// SendInformationZWF = DuiHelperModbusProtocol.SettingData(3, ulong.Parse(textBox_AntiBackFlow_WAIT_SECOND_JJF.Text.Trim()), ref SendInformationZWF, 61);
        /// </summary>
        /// <param name="bitLength"></param>
        /// <param name="value"></param>
        /// <param name="originalData"></param>
        /// <param name="BitStart"></param>
        /// <returns></returns>
        public static ulong SettingData(int bitLength, ulong value, ref ulong originalData, int BitStart)
        {
            //1111 1000
            string strbitLength = new string('1', bitLength);
            // Works on a 64-character binary string instead of masks. Index 0 of that string is
            // bit 63, so here BitStart counts from the most significant end: BitStart 61 with
            // bitLength 3 replaces string positions 61..63, which are bits 2..0, the opposite
            // direction from the ushort overloads.
            ulong v = Convert.ToUInt64(strbitLength, 2);

            // 创建一个要置入的二进制字符串

            ulong numberToInsert = value;
            // 将原始数据转换为二进制字符串
            string binaryOriginal = Convert.ToString((long)originalData, 2).PadLeft(64, '0');

            // PadLeft only pads, so value must fit in bitLength bits or the text grows and the
            // bits after it move; BitStart + bitLength above 64 makes the second Substring throw.
            // Example: original 0, value 5, bitLength 3, BitStart 61 → 61 zeros + "101" → 5.
            string binaryToInsert = Convert.ToString((long)numberToInsert, 2).PadLeft(bitLength, '0');
            // 将置入的二进制字符串替换到原始二进制字符串的指定位置
            string modifiedBinary = binaryOriginal.Substring(0, BitStart) + binaryToInsert + binaryOriginal.Substring(BitStart + bitLength);

            // 将修改后的二进制字符串转换回64位整数
            ulong modifiedData = Convert.ToUInt64(modifiedBinary, 2);
            // 将修改后的数据赋值给ref参数
            originalData = modifiedData;

            
            // The result is both written back through the ref parameter and returned, so callers
            // can use either.
            return modifiedData;
        }
        /// <summary>
        /// DeviceInformationCSXLogicalAddresses1.GridDelayTime = $"{DuiHelperModbusProtocol.ReadValue(11, 0, (ushort)uutFrameMessage2_02.Register6208[((int)CSXLogicalAddresses.GridDelayTime) - 0x6201])}";
        /// </summary>
        /// <param name="bitLength"></param>
        /// <param name="value"></param>
        /// <param name="BitStart"></param>
        /// <returns></returns>
        public static ushort ReadValue(int bitLength, ushort BitStart, ushort value)
        {
            //1111 1000
            string strbitLength = string.Empty;
            // Reads back a field written by the ushort SettingData overloads; note the argument
            // order (bitLength, BitStart, value). Example: value 0xD7, bitLength 3, BitStart 3 →
            // mask 0x38, 0xD7 & 0x38 = 0x10, as 16-digit binary 0000000000010000, Substring(10, 3)
            // = "010" → 2.
            for (int i = 0; i < bitLength; i++)
            {
                strbitLength += "1";
            }
            // Same Int16 mask as SettingData: up to 16 ones, with 16 giving -1.
            short v = Convert.ToInt16(strbitLength, 2);


            // The field is cut from the padded string with the most significant bit at index 0, so
            // BitStart + bitLength must not exceed 16 or the start index goes negative and
            // Substring throws.
            return Convert.ToUInt16(Convert.ToString((ushort)((value) & (v << BitStart)), 2).PadLeft(16, '0').Substring(16 - (BitStart + bitLength), bitLength), 2);
        }
        /// <summary>
        /// 单给的单个读取值设置
        /// </summary>
        /// <param name="ratio"> 精度值 0-不做运算 其他-相除运算</param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string GetSingleRegister(double ratio, ushort data)
        {
            // Picks a fixed-decimal format only for ratios 10, 100 and 1000; any other ratio uses
            // the default double format of the current culture.
            string ratioStr = "";
            if (ratio == 10) ratioStr = "#0.0";
            else if (ratio == 100) ratioStr = "#0.00";
            else if (ratio == 1000) ratioStr = "#0.000";

            // Example: ratio 100, data 12345 → 123.45 → "123.45"; ratio 10, data 100 → "10.0"
            // because the format forces one decimal.
            string text = (Convert.ToDouble(data)/ratio).ToString(ratioStr);

            // Double division by 0 yields infinity or NaN rather than throwing, so ratio 0 is
            // handled after the fact by replacing the text with the raw value.
            if (ratio == 0) text = Convert.ToDouble(data).ToString();

            return text;
        }
        public static string GetSingleRegister(double ratio, short data)
        {
            // Same as the unsigned overload but keeps the sign: ratio 10, data -25 → "-2.5".
            string ratioStr = "";
            if (ratio == 10) ratioStr = "#0.0";
            else if (ratio == 100) ratioStr = "#0.00";
            else if (ratio == 1000) ratioStr = "#0.000";

            string text = (Convert.ToDouble(data) / ratio).ToString(ratioStr);
        
            if (ratio == 0) text = Convert.ToDouble(data).ToString();

            return text;
        }

        /// <summary>
        /// 单个寄存器的读取值：GetSingleRegister 的调用名（无符号）
        /// </summary>
        public static string GetUshortRegister(double ratio, ushort data)
        {
            // Which GetSingleRegister overload runs depends on the static type of data, so a
            // ushort is never shown as negative.
            return GetSingleRegister(ratio, data);
        }
        /// <summary>
        /// 单个寄存器的读取值：GetSingleRegister 的调用名（有符号）
        /// </summary>
        public static string GetUshortRegister(double ratio, short data)
        {
            return GetSingleRegister(ratio, data);
        }
        /// <summary>
        /// 每个字符的编码作为一个寄存器值
        /// </summary>
        public static List<ulong> ConvertCharsToUlong(IEnumerable<char> chars)
        {
            // Each UTF-16 code unit becomes one value, e.g. 'A' → 65; nothing is packed two per
            // register.
            return chars.Select(o => (ulong)o).ToList();
        }
        
        /// <summary>
        /// 指定1byte的字节从offset开始修改
        /// </summary>
        /// <param name="_word"> 要进行修改的数据</param>
        /// <param name="value"> 修改的值，特定的值</param>
        /// <param name="offset"> 哪一位开始</param>
        /// <returns></returns>
        public static byte SetBits(byte _word, byte value, int offset)
        {
            // The field runs from offset to the top of the byte: all of it is cleared, then value is
            // set in, so bits that were 1 in the field and are 0 in value end up 0.
            byte temp = (byte)(value << offset);
            //~ 按位取反运算符
            byte temp2 = (byte)(~(0xFF << offset) & _word); //~比&运算的优先级高
            // Example: _word 0xB5, value 3, offset 4 → temp 0x30, ~(0xFF << 4) & 0xB5 = 0x05,
            // result 0x35. Bits of value shifted past bit 7 are dropped by the byte cast.
            return (byte)(temp | temp2);
        }

        /// <summary>
        /// 两个byte类型的数据进行合并
        /// </summary>
        /// <param name="a"> 低位</param>
        /// <param name="b"> 高位</param>
        /// <returns></returns>
        public static short getShort(byte a, byte b)
        {
            // a is the low byte and b the high byte: 0x34, 0x12 → 0x1234; a b of 0x80 or more
            // gives a negative short, e.g. 0xFF, 0xFF → -1.
            return (short)((a & 0xff) | (b << 8));
        }

        /// <summary>
        /// 多个byte的读值，然后折分成16进制的ascii字符进行连接
        /// </summary>
        /// <param name="data">字节数组，数据来源一般是modbus</param>
        /// <param name="count">要转换的寄存器数量</param>
        /// <returns>转换后的字符串</returns>
        public static string TwoByteToASCII(ushort[] data, int count)
        {
            // For each of the first count registers, the text from byte index 0 is held back in
            // end and written after the text from byte index 1, so each register contributes its
            // index-1 character first; "\0" characters are dropped. count must not exceed
            // data.Length.
            string result = "";
            //后端给到的asscii码先折分成2个byte然后在分别转对应的字符拼在一起，最后转换
            for (int i = 0; i < count; i++)
            {
                byte[] commandTxt = HelperConvert.ToBytes((int)data[i]);
                string end = "";
                for (int j = 0; j < 2; j++)
                {
                    if (j == 0)
                    {
                        end += HelperConvert.Chr(Convert.ToInt32(commandTxt[j])).Replace("\0", "");
                    }
                    else
                    {
                        result = result + HelperConvert.Chr(Convert.ToInt32(commandTxt[j])).Replace("\0", "") + end;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 两个字节数据；第二个数据在前面；第一个数据在后面；
        /// </summary>
        /// <param name="data">字节数组，数据来源一般是modbus</param>
        /// <param name="count">要转换的寄存器数量</param>
        /// <returns></returns>
        public static string TwoByteConvertHL(ushort[] data, int count)
        {
            // Writes each register as its high byte then low byte in decimal, all joined by
            // dashes: registers 0x1234 and 0x0005 with count 2 give "18-52-0-5". The ratio of 1
            // leaves the bytes unscaled.
            string result = "";
            for (int i = 0; i < count; i++)
            {
                result = result + (GetHighByte(data[i], 1)) + "-";
                result = result + (GetLowByte(data[i], 1)) + "-";
            }

            // Removes the dash left after the final byte; count 0 returns an empty string.
            result = result.TrimEnd('-');
            return result;
        }


        public static string PFValueCalculate(short iAddr, int data)
        {
            // Address 5 is mapped as (data - 10000) / 10000, e.g. 9500 → -0.05, 10000 → 0, 20000 →
            // 1; every other address returns the raw value.
            string result = "";
            if (iAddr == 5)
            {
                result = ((Convert.ToDouble(data) - 10000) / 10000).ToString();
            }
            else
            {
                result = Convert.ToDouble(data).ToString();
            }
            return result;
        }
        
        /// <summary>
        /// 提取寄存器的高四位
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static int Gethigh4Bit(int data, int num)
        {
            // Takes the upper nibble of the byte at index num in the array from ToBytes, shifted
            // down to 0..15.
            byte[] bytes = data.ToBytes();
            return ((bytes[num] & 0xf0) >> 4);
        }
        /// <summary>
        /// //提取寄存器的低四位
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static (byte, byte) getUshortHighLowbit(ushort number)
        {
            // high holds bits 8..11 and low holds bits 0..3; bits 4..7 and 12..15 are discarded.
            // Example: 0x1234 → (2, 4).
            byte high = (byte)((number >> 8) & 0x0F);
            byte low = (byte)(number & 0x0F);
            return (high, low);

        }

        /// <summary>
        /// //提取寄存器的低四位
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static (byte, byte) listGetHighLow(byte data)
        {
            // Splits one byte into its two nibbles: 0xA7 → (10, 7).
            byte high = (byte)((data & 0xF0) >> 4);
            byte low = (byte)(data & 0x0F);
            return (high, low);
       
        }
        /// <summary>
        /// //提取寄存器的高四位
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static int Gethigh4Bit(short data, int num)
        {
            // BitConverter gives two bytes for a short, so num must be 0 or 1; on a little-endian
            // machine 0x12AB gives 1 for num 1 and 10 for num 0.
            byte[] bytes = BitConverter.GetBytes(data);
            return (bytes[num] & 0xf0) >> 4;
        }
        /// <summary>
        /// //提取寄存器的低五位
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string GetLow5Bit(int data, int num)
        {
            byte[] bytes = data.ToBytes();
            // Masks the low 5 bits, so the text is a decimal number from 0 to 31.
            int a = bytes[num] & 0x1F;
            string lowValue = a.ToString();
            return lowValue.Replace("\0", "");

        }
        /// <summary>
        /// //提取寄存器的低四位
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static int GetLowBit4(int data, int num)
        {
            // Low nibble of the byte at index num, 0..15.
            byte[] bytes = data.ToBytes();
            return bytes[num] & 0x0f;
        }

        /// <summary>
        /// //提取寄存器的低四位
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static int GetSingleByteBit4(short data, int num)
        {
            // num must be 0 or 1 for a short; on a little-endian machine 0x12AB with num 0 gives
            // 11.
            byte[] bytes = BitConverter.GetBytes(data);
            return bytes[num] & 0x0f;
        }
        /// <summary>
        /// //获取2byte中低位的byte(1位)
        /// </summary>
        /// <param name="data">寄存器取出来的值</param>
        /// <param name="ratio">精度</param>
        /// <returns></returns>
        public static string GetLowByte(int data, double ratio)
        {
            // BitConverter gives four bytes for an int; index 0 is bits 0..7 on a little-endian
            // machine. Unlike GetSingleRegister, ratio 0 is not special-cased, so it yields
            // infinity text for a nonzero byte and NaN for 0.
            byte[] bytes = BitConverter.GetBytes(data);
            int a = Convert.ToInt32(bytes[0]);
            return (Convert.ToDouble(a) / ratio).ToString();
        }

        /// <summary>
        /// 获取2byte中高位的byte(1位)
        /// </summary>
        /// <param name="data">寄存器取出来的值</param>
        /// <param name="ratio">精度</param>
        /// <returns></returns>
        public static string GetHighByte(int data, double ratio)
        {
            // Index 1 is bits 8..15 on a little-endian machine and higher bits are ignored, e.g.
            // 0x12345 → 0x23 = "35" with ratio 1.
            byte[] bytes = BitConverter.GetBytes(data); 
            int a = Convert.ToInt32(bytes[1]);
            return (Convert.ToDouble(a) / ratio).ToString();
        }
        /// <summary>
        /// 提取字节的4到11位
        /// </summary>
        /// <param name="data">提取的值</param>
        /// <returns></returns>
        public static byte Get3_12(short data)
        {
            // Keeps bits 4..11 and shifts them down: 0x1234 → 0x23.
            return (byte)((data & 0x0FF0) >> 4);
        }
        /// <summary>
        /// 转换为16进制的ASCLL码
        /// </summary>
        /// <param name="chars"></param>
        /// <returns></returns>
        public static List<short> GetASCIIToInt(char[] chars)
        {
            // Encodes the chars as UTF-8, writes each byte as two hex digits, then reads every
            // group of four digits as one 16-bit value with the first byte high: "AB" → 41 42 →
            // 0x4142 = 16706. An odd final byte stands alone, so "ABC" gives [16706, 67].
            byte[] chars2 = System.Text.Encoding.UTF8.GetBytes(chars);
            string str = string.Empty;
            for (int i = 0; i < chars2.Length; i++)
            {
                str += chars2[i].ToString("X2");
            }
            // The lookbehind on \G splits after every fourth character and (?!$) stops a split at
            // the very end, so only the last group can be shorter than four.
            string[] stringArr = Regex.Split(str, "(?<=\\G.{4})(?!$)");
            string stringGroup = String.Join(" ", stringArr);
            List<string> resultList = stringGroup.Split(' ').ToList();
            // Base-16 parsing into Int16 is two's complement, so groups of 8000 and above come
            // back negative, as with non-ASCII UTF-8 bytes: C3A9 → -15447.
            return resultList.Select(o => Convert.ToInt16(o, 16)).ToList();
        }


        /// <summary>
        /// Parses base 2 into an int and prints base 16 in lowercase without leading zeros:
        /// "00011010" → "1a".
        /// </summary>
        public static string BinaryToHexString(string strBinary)
        {
            // 将字符串转换为整数
            int intValue = Convert.ToInt32(strBinary, 2);

            // 将整数转换为十六进制字符串
            return Convert.ToString(intValue, 16);
        }

        /// <summary>
        /// The reverse direction, also without leading zeros: "0F" → "1111".
        /// </summary>
        public static string HexStringToBinary(string strHex)
        {
            // 将字符串转换为整数
            int intValue = Convert.ToInt32(strHex, 16);

            // 将整数转换为二进制字符串
            return Convert.ToString(intValue, 2);
        }


        /// <summary>
        /// 两个寄存器第一个高位散字符串
        /// </summary>
        /// <param name="data"></param>
        /// <param name="data2"></param>
        /// <param name="ratio"></param>
        /// <returns></returns>
        public static string GetTwoRegisterValue(double ratio, ushort data, ushort data2)
        {
            // data is the high word and data2 the low word: 1, 2 → 65538, shown as "6553.8" with
            // ratio 10. The uint sum cannot overflow, and ratio 0 shows the raw value.
            uint combined = (uint)data * 256 * 256 + data2;
            string r = (Convert.ToDouble(combined) / ratio).ToString();
            if (ratio == 0) r = Convert.ToDouble(combined).ToString();
            return r;
        }
        /// <summary>
        /// 两个short组合后返回的是一个int
        /// </summary>
        /// <param name="firstHalf"></param>
        /// <param name="secondHalf"></param>
        /// <returns></returns>
        public static int TwoShortToInt(short firstHalf, short secondHalf)
        {
            // The byte copies put firstHalf in the low word and secondHalf in the high word on a
            // little-endian machine, the opposite pairing from GetTwoRegisterValue: 0x0002, 0x0001
            // → 0x00010002 = 65538. A secondHalf with its top bit set gives a negative int.
            byte[] combinedBytes = new byte[4];
            combinedBytes[0] = BitConverter.GetBytes(firstHalf)[0];
            combinedBytes[1] = BitConverter.GetBytes(firstHalf)[1];
            combinedBytes[2] = BitConverter.GetBytes(secondHalf)[0];
            combinedBytes[3] = BitConverter.GetBytes(secondHalf)[1];

            return BitConverter.ToInt32(combinedBytes, 0);
        }

        /// <summary>
        /// 两个ushort组合后返回的是一个int
        /// </summary>
        /// <param name="firstHalf"></param>
        /// <param name="secondHalf"></param>
        /// <returns></returns>
        public static int TwoShortToInt(ushort firstHalf, ushort secondHalf)
        {
            // Same layout for ushort halves: firstHalf low, secondHalf high.
            byte[] combinedBytes = new byte[4];
            combinedBytes[0] = BitConverter.GetBytes(firstHalf)[0];
            combinedBytes[1] = BitConverter.GetBytes(firstHalf)[1];
            combinedBytes[2] = BitConverter.GetBytes(secondHalf)[0];
            combinedBytes[3] = BitConverter.GetBytes(secondHalf)[1];

            return BitConverter.ToInt32(combinedBytes, 0);
        }
        /// <summary>
        ///  两个ushort组合后返回的是一个Uint
        /// </summary>
        /// <param name="firstHalf"></param>
        /// <param name="secondHalf"></param>
        /// <returns></returns>
        public static uint TwoShortToUInt(ushort firstHalf, ushort secondHalf)
        {
            // Same layout read as unsigned, so 0xFFFF, 0xFFFF gives 4294967295 rather than -1.
            byte[] combinedBytes = new byte[4];
            combinedBytes[0] = BitConverter.GetBytes(firstHalf)[0];
            combinedBytes[1] = BitConverter.GetBytes(firstHalf)[1];
            combinedBytes[2] = BitConverter.GetBytes(secondHalf)[0];
            combinedBytes[3] = BitConverter.GetBytes(secondHalf)[1];

            return BitConverter.ToUInt32(combinedBytes, 0);
        }
        /// <summary>
        /// 两个short组合后返回的是一个Uint
        /// </summary>
        /// <param name="firstHalf"></param>
        /// <param name="secondHalf"></param>
        /// <returns></returns>
        public static uint TwoShortToUInt(short firstHalf, short secondHalf)
        {
            // Signed halves are copied bit for bit, so -1, -1 gives 4294967295.
            byte[] combinedBytes = new byte[4];
            combinedBytes[0] = BitConverter.GetBytes(firstHalf)[0];
            combinedBytes[1] = BitConverter.GetBytes(firstHalf)[1];
            combinedBytes[2] = BitConverter.GetBytes(secondHalf)[0];
            combinedBytes[3] = BitConverter.GetBytes(secondHalf)[1];

            return BitConverter.ToUInt32(combinedBytes, 0);
        }
        /// <summary>
        /// 一个int拆分为两个short
        /// </summary>
        /// <param name="original"></param>
        /// <returns></returns>
        public static (short a, short b) intToShort(int original)
        {
            // 获取转换后的字节数组  
            byte[] bytes = BitConverter.GetBytes(original);

            // 将字节数组转换为两个short类型的数据  
            short short1 = BitConverter.ToInt16(bytes, 0);
            // Inverse of TwoShortToInt: on a little-endian machine a is the low word (bytes 0..1)
            // and b the high word, e.g. 65538 → (2, 1).
            short short2 = BitConverter.ToInt16(bytes, 2);
            return (short1, short2);
        }

        /// <summary>
        /// Same split for a uint into low and high ushort words.
        /// </summary>
        public static (ushort a, ushort b) UintToUShort(uint original)
        {
            // 获取转换后的字节数组  
            byte[] bytes = BitConverter.GetBytes(original);

            // 将字节数组转换为两个ushort类型的数据  
            ushort short1 = BitConverter.ToUInt16(bytes, 0);
            ushort short2 = BitConverter.ToUInt16(bytes, 2);
            return (short1, short2);
        }

        /// <summary>
        /// Same split for an int with the halves read unsigned: -1 → (65535, 65535).
        /// </summary>
        public static (ushort Low, ushort High) intToUShort(int original)
        {
            // 获取转换后的字节数组  
            byte[] bytes = BitConverter.GetBytes(original);

            // 将字节数组转换为两个ushort类型的数据  
            ushort short1 = BitConverter.ToUInt16(bytes, 0);
            ushort short2 = BitConverter.ToUInt16(bytes, 2);
            return (short1, short2);
        }
        /// <summary>
        /// 两个ushort组合后返回的是一个int
        /// </summary>
        /// <param name="firstHalf"></param>
        /// <param name="secondHalf"></param>
        /// <returns></returns>
        public static int TwoUShortToInt(ushort firstHalf, ushort secondHalf)
        {
            // Same result as the ushort overload of TwoShortToInt: firstHalf low, secondHalf high.
            byte[] combinedBytes = new byte[4];
            combinedBytes[0] = BitConverter.GetBytes(firstHalf)[0];
            combinedBytes[1] = BitConverter.GetBytes(firstHalf)[1];
            combinedBytes[2] = BitConverter.GetBytes(secondHalf)[0];
            combinedBytes[3] = BitConverter.GetBytes(secondHalf)[1];

            return BitConverter.ToInt32(combinedBytes, 0);
        }

        /// <summary>
        /// short转ushort类型
        /// </summary>
        /// <param name="Value"></param>
        /// <returns></returns>
        public static ushort ShortToUShort(short Value)
        {
            // Reinterprets the two bytes without range checks: -1 → 65535, -32768 → 32768.
            byte[] combinedBytes = new byte[2];
            combinedBytes[0] = BitConverter.GetBytes(Value)[0];
            combinedBytes[1] = BitConverter.GetBytes(Value)[1];
            return BitConverter.ToUInt16(combinedBytes, 0);
        }
        /// <summary>
        /// ushort转转换为short类型
        /// </summary>
        /// <param name="Value"></param>
        /// <returns></returns>
        public static short UShortToShort(ushort Value)
        {
            // The reverse reinterpretation: 65535 → -1, 32768 → -32768.
            byte[] combinedBytes = new byte[2];
            combinedBytes[0] = BitConverter.GetBytes(Value)[0];
            combinedBytes[1] = BitConverter.GetBytes(Value)[1];
            return BitConverter.ToInt16(combinedBytes, 0);
        }
        /// <summary>
        /// 两个寄存器第一个高位散字符串带符号
        /// </summary>
        /// <param name="data"></param>
        /// <param name="data2"></param>
        /// <param name="ratio"></param>
        /// <returns></returns>
        public static string GetTwoRegisterValueSigned(double ratio, ushort data, ushort data2)
        {
            // data is the high word; for data 0x8000 and above the int product wraps in unchecked
            // arithmetic, which yields the signed 32-bit reading: 0xFFFF, 0xFFFE → -2.
            int combined = (int)data * 256 * 256 + data2;
            string r = (Convert.ToDouble(combined) / ratio).ToString();
            if (ratio == 0) r = Convert.ToDouble(combined).ToString();
            return r;
        }
        /// <summary>
        /// 两个寄存器第一个高位散字符串有符号
        /// </summary>
        /// <param name="data"></param>
        /// <param name="data2"></param>
        /// <param name="ratio"></param>
        /// <returns></returns>
        public static string GetTwoRegister16Value(double ratio, ushort data, ushort data2)
        {
            // The low 16 bits of data * 65536 are all zero, so the short cast keeps only data2
            // read as signed: data2 0xFFFF → -1 whatever data is.
            int combined = (short)(data * 256 * 256 + data2);
            string r = (Convert.ToDouble(combined) / ratio).ToString();
            if (ratio == 0) r = Convert.ToDouble(combined).ToString();
            return r;
        }
        /// <summary>
        /// 两个寄存器第一个高位散字符串无符号
        /// </summary>
        /// <param name="data"></param>
        /// <param name="data2"></param>
        /// <param name="ratio"></param>
        /// <returns></returns>
        public static string GetTwoRegisterU16Value(double ratio, ushort data, ushort data2)
        {
            // By the same arithmetic the ushort cast leaves data2 unchanged and drops data: data
            // 7, data2 300 → 300.
            int combined = (ushort)(data * 256 * 256 + data2);
            string r = (Convert.ToDouble(combined) / ratio).ToString();
            if (ratio == 0) r = Convert.ToDouble(combined).ToString();
            return r;
        }
        /// <summary>
        /// 获取单个为bit值
        /// </summary>
        /// <param name="iBit"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string GetSingleBit(int iBit, int data)
        {
            // Shift binds tighter than &, so this is (data >> iBit) & 1: data 6 gives 1 for iBit 1
            // and 0 for iBit 0. C# uses only the low 5 bits of an int shift count, so iBit 32
            // reads bit 0.
            int value = data >> iBit & 1;
            return value.ToString();
        }
        /// <summary>
        /// int转1byte高bit
        /// </summary>
        /// <param name="ratio"></param>
        /// <param name="data"></param>
        public static string IntToHighBit8(double ratio, int data)
        {
            // Byte index 1, bits 8..15 on a little-endian machine, divided by ratio; ratio 0 is
            // not special-cased.
            byte[] bytes = BitConverter.GetBytes(data);
            int a = Convert.ToInt32(bytes[1]);
            return (Convert.ToDouble(a) / ratio).ToString();

        }
        /// <summary>
        /// int转1byte低bit
        /// </summary>
        /// <param name="ratio"></param>
        /// <param name="data"></param>
        public static string IntToLowBit8(double ratio, int data)
        {
            // Byte index 0, bits 0..7 on a little-endian machine, divided by ratio.
            byte[] bytes = BitConverter.GetBytes(data);
            int a = Convert.ToInt32(bytes[0]);
            return (Convert.ToDouble(a) / ratio).ToString();

        }

        /// <summary>
        /// 获取单个为bit值
        /// </summary>
        /// <param name="iBit"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static void IntToSingleBit(out string texbox, int iBit, int data)
        {
            // Same bit test as GetSingleBit, returned through the out parameter.
            int value = data >> iBit & 1;
            texbox = value.ToString();
        }
        /// <summary>
        /// int按精度转字符串
        /// </summary>
        /// <param name="re"></param>
        /// <param name="ratio"></param>
        /// <param name="data"></param>
        public static void IntTo16Int(out string re, double ratio, int data, bool multipliction = false)
        {
            // Divides by ratio unless multipliction is true, then multiplies: data 123, ratio 10 →
            // "12.3" or "1230".
            if (!multipliction)
            {
                re = (Convert.ToDouble(data) / ratio).ToString();
                if (ratio == 0) re = Convert.ToDouble(data).ToString();

            }
            else
            {
                re = (Convert.ToDouble(data) * ratio).ToString();
                // data * 0 gives 0 rather than an error, but ratio 0 still means the raw value
                // here, shown with "#0" as a whole number.
                if (ratio == 0) re = Convert.ToDouble(data).ToString("#0");
            }
        }
        /// <summary>
        /// ushort转二进制字符串
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string ConvertToBinaryString(ushort value)
        {
            char[] bits = new char[16];
            for (int i = 0; i < 16; i++)
            {
                // Bit i goes to index 15 - i, so the most significant bit is printed first.
                bits[15 - i] = ((value >> i) & 1) == 1 ? '1' : '0';
              
            }
            string binaryString = new string(bits);

            // Cuts the 16 digits into four nibbles joined by spaces: 0x1234 → "0001 0010 0011
            // 0100".
            return string.Join(" ", Enumerable.Range(0, binaryString.Length / 4)
                .Select(i => binaryString.Substring(i * 4, 4)));
        }

        /// <summary>
        /// Only the first member is given a value; each later one is one higher, so the five codes
        /// run from 0x22 to 0x26.
        /// </summary>
        public enum UpdateInstructions_Outside
        {
            发送升级文件长度 = 0x0022,
            发送升级文件长度CRC,
            发送从机外部Flash擦除,
            发送升级文件数据指令,
            发送升级文件数据传输完成指令,
        }
    }
}
