/*
 * Builds binary request frames. Each frame starts with the address byte from id, the function code
 * and a 16-bit field, then one ID byte and one index byte. Method-specific payload follows, and
 * the frame ends with a CRC16 from HelperCRC computed over every byte before it. Every 16-bit
 * value is written high byte first. Any exception, such as an id that is not a decimal number, is
 * logged and the method returns null, so callers must check for null before sending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Renrano.DuiHelpers;

namespace ShineBus.SerialPortHelper
{
    public static class IPMOCMDProvider
    {
        /// <summary>
        /// 读取参数命令
        /// </summary>
        public static byte[] ReadParaData(string id, byte function, short count, byte ChipID, byte pageIndex, short length)
        {
            try
            {
                List<byte> data = new List<byte>();
                // id is parsed as a decimal integer and cast to a single byte; for example "1"
                // becomes 0x01.
                data.Add((byte)Convert.ToInt32(id));
                data.Add(function);
                // Shifting right by 8 gives the high byte and the cast keeps the low byte: count
                // 258 (0x0102) becomes 0x01 then 0x02.
                data.Add((byte)(count >> 8));
                data.Add((byte)count);
                data.Add(ChipID);
                data.Add(pageIndex);
                data.Add((byte)(length >> 8));
                data.Add((byte)length);

                // The CRC is computed over the eight bytes added above, so it must be appended
                // last.
                data.AddRange(HelperCRC.GetCRC16(data.ToArray(), false));

                return data.ToArray();
            }
            catch (Exception exception)
            {
                exception.WriteErrorLog(LogType.Normal);
            }
            return null;
        }

        /// <summary>
        /// 设置参数命令
        /// </summary>
        public static byte[] SetParaData(string id, byte function, short count, byte ChipID, byte pageIndex, IEnumerable<short> value)
        {
            try
            {
                List<byte> data = new List<byte>();
                data.Add((byte)Convert.ToInt32(id));
                data.Add(function);
                data.Add((byte)(count >> 8));
                data.Add((byte)count);
                data.Add(ChipID);
                data.Add(pageIndex);
                // BitConverter gives host byte order, so reversing on little-endian hosts makes
                // each value big-endian: 0x1234 is sent as 0x12, 0x34. An empty value list yields
                // only the six header bytes plus the CRC.
                foreach (short d in value)
                {
                    byte[] convert = BitConverter.GetBytes(d);
                    if (BitConverter.IsLittleEndian)
                    {
                        Array.Reverse(convert);
                    }
                    data.AddRange(convert);
                }

                data.AddRange(HelperCRC.GetCRC16(data.ToArray(), false));

                return data.ToArray();
            }
            catch (Exception exception)
            {
                exception.WriteErrorLog(LogType.Normal);
            }
            return null;
        }

        /// <summary>
        /// 波形采样命令
        /// </summary>
        public static byte[] ReadParaWave(string id, byte function, short addr, byte ID, byte WaveIndex, IEnumerable<short> value, short sampleRate, short wavePointCount)
        {
            try
            {
                List<byte> data = new List<byte>();
                data.Add((byte)Convert.ToInt32(id));
                data.Add(function);
                data.Add((byte)(addr >> 8));
                data.Add((byte)addr);
                data.Add(ID);
                data.Add(WaveIndex);
                foreach (short d in value)
                {
                    byte[] convert = BitConverter.GetBytes(d);
                    if (BitConverter.IsLittleEndian)
                    {
                        Array.Reverse(convert);
                    }
                    data.AddRange(convert);
                }
                // Sample rate and wave point count follow the value list, each high byte first.
                // The frame is therefore 6 header bytes, 2 per value and 4 more, plus the CRC.
                data.Add((byte)(sampleRate >> 8));
                data.Add((byte)sampleRate);

                data.Add((byte)(wavePointCount >> 8));
                data.Add((byte)wavePointCount);

                data.AddRange(HelperCRC.GetCRC16(data.ToArray(), false));

                return data.ToArray();
            }
            catch (Exception exception)
            {
                exception.WriteErrorLog(LogType.Normal);
            }
            return null;
        }
    }
}
