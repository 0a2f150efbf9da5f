/*
 * Reads signal fields from CAN data of up to eight bytes and writes them back. On the string path,
 * dataSpread turns the bytes into 64 binary digits, and getRawValue picks the Intel substring
 * reader when byteOrder is 1 or the Motorola bit-list reader when it is 0. Other byteOrder values
 * give 0. GetDataFromByteArray, GetMotorolaSignalValue and GetRawValueByMotorolaOrder2 work on
 * bytes directly, each with its own bit numbering. setSignalRawValue uses the same flag to choose
 * a writer: the Intel writer edits the array in place using the shared mask tables, while the
 * Motorola writer repacks the bytes into a ulong.
 */
using Renrano.DuiHelpers; 
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
namespace Renrano.ThirdPartAssistantProcess.Renrano.ChuangXinCAN
{
    /// <summary>
    /// 报文解析
    /// </summary>
    public static class MessageAnalyse
    {
        public static string dataSpread(byte[] data)
        {
            byte[] canData = new byte[8] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
            // Shorter data leaves the remaining bytes zero. Null data, or data longer than eight
            // bytes, makes Array.Copy throw before the try block, so that error reaches the caller
            // instead of the log.
            Array.Copy(data, canData, data.Length);
            try
            {
                StringBuilder strData = new StringBuilder();
                // Bytes are emitted last to first, each with its most significant bit first. As a
                // result, bit k (byte k/8, bit k%8) sits at string index 63-k. For example, data
                // {0x01} gives 63 zeros followed by "1".
                for (int i = canData.Length - 1; i >= 0; i--)
                {
                    string value = Convert.ToString(canData[i], 2);
                    // Convert.ToString drops leading zeros, so each byte is padded back to exactly
                    // eight digits.
                    int forNum = 8 - value.Length;
                    for (int j = 0; j < forNum; j++)
                    {
                        strData.Append("0");
                    }
                    strData.Append(Convert.ToString(canData[i], 2));
                }
                return strData.ToString();
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
                return "";
            }
        }
         
        /// <summary>
        /// These give the first and last bit numbers of byte i in a 64-bit frame; for example, byte
        /// 2 covers bits 16 to 23.
        /// </summary>
        public static int[] byteEndIndexArray = new int[] { 7, 15, 23, 31, 39, 47, 55, 63 };
        public static int[] byteStartIndexArray = new int[] { 0, 8, 16, 24, 32, 40, 48, 56 };
        /// <summary>
        /// Entry n has the lowest n bits set, and the next table has the highest n bits set, for n
        /// from 0 to 8. The Intel writer uses them to keep the bits of a byte that lie outside the
        /// signal.
        /// </summary>
        public static byte[] littleByteMarkArray = new byte[] { 0x00, 0x01, 0x03, 0x07, 0x0f, 0x1f, 0x3f, 0x7f, 0xff };
        public static byte[] bigByteMarkArray = new byte[] { 0x00, 0x80, 0xc0, 0xe0, 0xf0, 0xf8, 0xfc, 0xfe, 0xff };

        public static ulong GetMotorolaSignalValue(byte[] data, int startBit, int bitLength, double factor, double offset)
        {
            ulong result = 0;

            // 将字节数组转换为大端顺序的64位整数
            for (int i = data.Length - 1, j = 0; i >= 0; i--, j++)
            {
                result += (ulong)data[j] << (i * 8);
            }

            // 计算起始偏移量
            int startByteOffset = startBit / 8;
            int startBitOffset = startBit % 8;

            // 计算提取的位数结束位置
            int extractBitEnd = startByteOffset * 8 + bitLength - startBitOffset;

            // 计算右移位数以对齐起始位置到最高位
            int shiftRight = data.Length * 8 - extractBitEnd;

            // 右移数据到正确的起始位置
            result >>= shiftRight;

            // 创建一个掩码以仅保留所需的位
            result &= ulong.MaxValue >> (64 - bitLength);
            // 应用因子和偏移量以获取物理值
            double physicalValue = result * factor + offset;
            return result;
        }
       
        public static ulong getRawValue(string data, int startBit, int signalSize, byte byteOrder)
        {
            ulong v = 0;
            switch (byteOrder)
            {
                case 1:
                    {
                        v = getRawValueByIntelOrder(data, startBit, signalSize);
                        break;
                    }
                case 0:
                    {
                        v = getRawValueByMotorolaOrder(data, startBit, signalSize);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
            return v;
        }
        /// <summary>
        /// This expects the 64-digit string from dataSpread. The signal's bits startBit to
        /// startBit+signalSize-1 are at indices 64-startBit-signalSize to 63-startBit, highest bit
        /// first. For example, startBit 8 and size 16 read index 40 for 16 digits, which gives
        /// byte2&lt;&lt;8 | byte1.
        /// </summary>
        public static ulong getRawValueByIntelOrder(string data, int startBit, int signalSize)
        {
            ulong v = 0;
            int extractStartBit = 64 - (startBit + signalSize);
            string raw = data.Substring(extractStartBit, signalSize);
            v = Convert.ToUInt64(raw, 2);
            return v;
        }
        /// <summary>
        /// For example, 0xAB becomes 0xBA.
        /// </summary>
        static byte SwapNibbles(byte original)
        {
            // 交换nibbles
            byte high = (byte)((original >> 4) & 0x0F);
            byte low = (byte)(original & 0x0F);
            return (byte)((low << 4) | high);
        }
        /// <summary>
        /// 从字节数组中提取指定位范围的无符号整数
        /// </summary>
        /// <param name="raw">原始字节数组</param>
        /// <param name="startBit">起始位索引（从高位到低位，即第7位是最左边的位）</param>
        /// <param name="bitLength">要提取的位长度</param>
        /// <returns>提取的无符号整数</returns>
        public static ulong GetDataFromByteArray(byte[] raw, int startBit, int bitLength)
        {
            // Requires startBit plus bitLength to fit in 64 bits, and the bytes it needs to exist
            // in raw; otherwise it throws ArgumentException.
            if (raw == null || raw.Length == 0 || startBit < 0 || startBit >= 64 || bitLength <= 0 || bitLength > 64 || startBit + bitLength > 64)
            {
                throw new ArgumentException("Invalid parameters for bit field extraction.");
            }

            // Bit 0 here is the leftmost bit of raw[0], and the first bit read becomes the most
            // significant bit of the result. Example: raw {0xA5, 0x3C}, startBit 4, bitLength 8
            // reads 0101 from raw[0], then 0011 from raw[1], giving 0x53.
            ulong result = 0UL;
            int byteIndex = startBit / 8; // 当前处理的字节索引
            int currentBit = startBit; // 当前处理的位索引（从高位到低位）

            while (bitLength > 0)
            {
                // 计算当前位在字节中的相对位置（从右往左）
                int relativeBit = currentBit % 8;

                // 确保字节索引有效
                if (byteIndex >= raw.Length)
                {
                    throw new ArgumentException("Not enough bytes in the array to extract the specified bit field.");
                }

                // 取出位，右移对应位数后与1进行按位与操作
                int bit = (raw[byteIndex] >> (7 - relativeBit)) & 0x01;

                // 将位添加到结果中，注意bitLength的递减表示我们已经读取了一位
                result |= ((ulong)bit << (bitLength - 1));

                // 更新当前位索引
                currentBit++;

                // 更新剩余需要读取的位数
                bitLength--;

                // 检查是否到达字节的末尾，如果是，则移动到下一个字节
                if (relativeBit == 7)
                {
                    byteIndex++;
                    // Setting currentBit to 0 makes the next iteration start at bit 7 of the next
                    // byte.
                    currentBit = 0; // 开始下一个字节的第一位
                }
            }

            return result;
        }

        /// <summary>
        /// Splits a bit number into byte index and bit within that byte; 13 gives (1, 5).
        /// </summary>
        private static (int, int) FindBitPosition(int bitIndex)
        {
            if (bitIndex < 0 || bitIndex >= 64)
            {
                throw new ArgumentOutOfRangeException(nameof(bitIndex), "Bit index out of range (0-63)");
            }

            int byteIndex = bitIndex / 8;
            int relativeBit = bitIndex % 8;

            return (byteIndex, relativeBit);
        }
        /// <summary>
        /// 摩托罗拉格式原始值的的解析
        /// </summary>
        /// <param name="data"></param>
        /// <param name="startBit"></param>
        /// <param name="signalSize"></param>
        /// <returns></returns>
        public static ulong getRawValueByMotorolaOrder(string data, int startBit, int signalSize)
        {
            //计算开始的位置
            int position = startBit;
            // The call rejects a startBit outside 0 to 63 with ArgumentOutOfRangeException.
            var foundPosition = FindBitPosition(position);

            ulong v = 0;
            string vs = data;
            // For a dataSpread string, the bytes come out as data[7] to data[0], and reversing
            // them restores data[0] first. Bits are then listed most significant first, so list
            // index k is bit 7-k%8 of data[k/8]. This is the same numbering as
            // GetDataFromByteArray.
            var da = ConvertBinaryStringToByteArray(vs).Reverse().ToArray();
            List<string> addZeroList = new List<string>();
            foreach (var item in da)
            {
                List<string> ts = new List<string>();
                for (int i = 7; i >= 0; i--)
                {
                    string d = ((item >> i) & 0x01).ToString();
                    ts.Add(d);
                }
                addZeroList.AddRange(ts);
            }
            //从哪开始截取
            List<string> ss0 = addZeroList.Skip(startBit).Take(signalSize).ToList();


            // Take stops at the end of the list, so a field running past bit 63 yields fewer
            // digits rather than an error.
            v = Convert.ToUInt64(string.Join("", ss0), 2);
            return v;
        }
        /// <summary>
        /// 执行大端序字节交换
        /// </summary>
        /// <param name="msbData">MSB字节序的原始数据</param>
        /// <returns>LSB字节序的转换结果</returns>
        public static byte[] ConvertMsbToLsb(byte[] msbData)
        {
            // 逆序排列字节并翻转每字节内的位
            int length = msbData.Length;
            // Reversing the byte order and then the bits inside each byte mirrors the whole bit
            // sequence. For example, {0x01, 0x00} becomes {0x00, 0x80}.
            byte[] lsbData = new byte[length];

            // 逆序排列字节
            for (int i = 0; i < length; i++)
            {
                lsbData[length - 1 - i] = msbData[i];
            }

            // 翻转位：1101 -> 1011
            for (int i = 0; i < length; i++)
            {
                lsbData[i] = ReverseBits(lsbData[i]);
            }

            return lsbData;
        }
        /// <summary>
        /// Moves bit 0 to bit 7 and so on. For example, 0x0D (00001101) becomes 0xB0 (10110000).
        /// </summary>
        private static byte ReverseBits(byte b)
        {
            const int ByteSize = 8;
            byte reversed = 0;
            for (int i = 0; i < ByteSize; i++)
            {
                reversed = (byte)(reversed << 1 | (b & 1));
                b >>= 1;
            }
            return reversed;
        }
        /// <summary>
        /// 摩托罗拉格式原始值的的解析2
        /// </summary>
        /// <param name="data"></param>
        /// <param name="startBit"></param>
        /// <param name="signalSize"></param>
        /// <returns></returns>
        public static ulong GetRawValueByMotorolaOrder2(string data, int startBit, int signalSize)
        {
            // 计算结果需要的总字节数
            int totalBytes = (int)Math.Ceiling((startBit + signalSize) / 8.0);

            // 将二进制字符串转换为字节数组，并反转
            byte[] bytes = ConvertBinaryStringToByteArray(data).Reverse().ToArray();

            // Bits are counted from the least significant bit of the first reversed byte, and
            // later bytes supply higher result bits. Example: bytes {0xA5, 0x3C}, startBit 4, size
            // 8. The first byte gives (0xA5>>4)&0xF = 0xA. The second gives 0xC shifted left by 4.
            // The result is 0xCA.
            ulong rawValue = 0;

            // 从第一个字节开始构建结果
            for (int byteIndex = startBit / 8; byteIndex < totalBytes; byteIndex++)
            {
                // Shorter data ends the loop early, leaving the upper result bits zero.
                if (byteIndex >= bytes.Length) break;

                byte currentByte = bytes[byteIndex];

                // 对于第一个字节，需要考虑起始位偏移
                int bitsToTake = (byteIndex == startBit / 8) ? startBit % 8 : 0;
                int bitsRemaining = Math.Min(8 - bitsToTake, signalSize);

                // 提取有效的位并与结果结合
                rawValue |= ((ulong)(currentByte >> bitsToTake) & ((1UL << bitsRemaining) - 1)) << (byteIndex * 8 + bitsToTake - startBit);

                // 更新剩余需要处理的位数
                signalSize -= bitsRemaining;
            }

            return rawValue;
        }

        //方法用于将二进制字符串转换为字节数组
        public static byte[] ConvertBinaryStringToByteArray(string binaryString)
        {
            // A trailing partial group fills the high bits of the last byte; for example, "101"
            // gives 0xA0. Any character other than '1' counts as 0.
            int byteCount = (binaryString.Length + 7) / 8; // 计算所需的字节数
            byte[] byteArray = new byte[byteCount]; // 创建字节数组
            for (int i = 0; i < binaryString.Length; i++)
            {
                if (binaryString[i] == '1') // 如果二进制字符串的该位是1
                {
                    byteArray[i / 8] |= (byte)(1 << (7 - (i % 8))); // 则设置字节数组中的相应位为1
                }
            }
            return byteArray;
        }
        /// <summary>
        /// 将物理值转换为原始值设置点CAN报文内容值
        /// </summary>
        /// <param name="data">原始报文</param>
        /// <param name="physicalValue">转换后的值</param>
        /// <param name="startBit">起始位</param>
        /// <param name="signalSize">信号长度</param>
        /// <param name="byteOrder">大小端</param>
        public static void setSignalRawValue(ref byte[] data, ulong physicalValue,int startBit,  int signalSize,  byte byteOrder)
        {
            // The value is written as given, without scaling. The Intel writer changes the array
            // in place, while the Motorola writer replaces the caller's array. Any other byteOrder
            // leaves the data untouched.
            switch (byteOrder)
            {
                case 1:
                    {
                        setRawValueByIntel(data, startBit, signalSize, physicalValue);
                        break;
                    }
                case 0:
                     {
                        setRawValueByMotorola(ref data, startBit, signalSize, physicalValue);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }
        /// <summary>
        /// Intel格式
        /// </summary>
        /// <param name="data"></param>
        /// <param name="startBit"></param>
        /// <param name="signalSize"></param>
        /// <param name="rawValue"></param>
        public static void setRawValueByIntel(byte[] data, int startBit, int signalSize, ulong rawValue)
        {
            // Bit k is bit k%8 of data[k/8]. Only bytes the signal touches are indexed, so data
            // must reach byte end_idx/8. Example: startBit 12, size 8, value 0xAB. In byte 1, the
            // low nibble is kept and 0xB0 is added. In byte 2, the high nibble is kept and 0x0A is
            // added. Later bytes are skipped.
            int end_idx = startBit + signalSize - 1;
            int start_byte = 0;
            ulong temp_raw = rawValue;
            for (int i = 0; i < 8; ++i)
            {

                // not in this byte, skip it
                if (startBit > byteEndIndexArray[i]) { continue; }

                // ends before this byte
                if (end_idx < byteStartIndexArray[i]) {/*Nothing to do, just skip the next block.*/}
                else if (startBit >= byteStartIndexArray[i] && startBit <= byteEndIndexArray[i])
                {
                    // start_byte is the signal's offset inside its first byte, and temp_raw then
                    // drops the 8-start_byte bits just written.
                    start_byte = startBit - byteStartIndexArray[i];
                    // Keeps the bits below startBit in the first byte, and the bits above the
                    // signal when it also ends in this byte, then adds the value shifted into place.
                    data[i] = (byte)((data[i] & (littleByteMarkArray[start_byte] | (end_idx < byteEndIndexArray[i] ? bigByteMarkArray[byteEndIndexArray[i] - end_idx] : 0))) + (byte)(temp_raw << start_byte));
                    temp_raw = temp_raw >> (8 - start_byte);

                }// ends in this byte
                else if (end_idx >= byteStartIndexArray[i] && end_idx <= byteEndIndexArray[i])
                {
                    // Here start_byte counts how many signal bits fall in this last byte, and the
                    // bits above them are kept.
                    start_byte = end_idx - byteStartIndexArray[i] + 1;
                    data[i] = (byte)((data[i] & bigByteMarkArray[8 - start_byte]) + (byte)temp_raw);
                    temp_raw = temp_raw >> start_byte;
                }// starts and ends beyond this byte
                else
                {
                    // A byte fully covered by the signal is overwritten with the next eight value
                    // bits.
                    data[i] = (byte)temp_raw;
                    temp_raw = temp_raw >> 8;
                }
            }

        }
        /// <summary>
        /// 摩托罗拉格式
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="startBit"></param>
        /// <param name="bitLength"></param>
        /// <param name="rawValue"></param>
        public static void setRawValueByMotorola(ref byte[] bytes, int startBit, int bitLength, ulong rawValue)
        {
            // BitConverter.ToUInt64 needs at least eight bytes and throws ArgumentException
            // otherwise. Reversing before and after the conversion places data[0] in the top byte
            // on a little-endian host. The ref parameter then receives a new eight-byte array, so
            // other references to the old array keep the old contents.
            bytes = bytes.Reverse().ToArray();
            ulong newVal = BitConverter.ToUInt64(bytes, 0);
             ShineBus.Common.DuiHelperModbusProtocol.SettingData(bitLength, rawValue, ref newVal, startBit);
            bytes = BitConverter.GetBytes(newVal);
            bytes = bytes.Reverse().ToArray();
        }

    }
}
