/*
 * Builds byte frames for serial commands: the device id byte and function code, a 16-bit field
 * sent high byte first, two single-byte selectors, then each method's own payload, followed by
 * HelperCRC.GetCRC16 over all preceding bytes. The methods share no state, and any exception is
 * logged and returned as null, so callers must check for null before sending.
 */
using System;
using System.Collections.Generic;
using Renrano.DuiHelpers;
using System.Linq;
using System.Text;

namespace ShineBus.SerialPortHelper
{
    public static class IPMOCMDProvider
    {
        /// <summary>
        /// 读参数
        /// </summary>
        public static byte[] ReadParaData(string id, byte function, Int16 count, byte ChipID, byte pageIndex, Int16 length)
        {
            try
            {
                List<byte> byteList = new List<byte>();
                // The id text is parsed as a decimal integer before narrowing to a byte;
                // non-numeric text throws and ends in a null result.
                byteList.Add((byte)Convert.ToInt32(id));
                byteList.Add(function);
                // High byte first: a count of 258 (0x0102) gives 0x01 then 0x02; length below uses
                // the same order.
                byteList.Add((byte)(count >> 8));
                byteList.Add((byte)(count & 0xFF));
                byteList.Add(ChipID);
                byteList.Add(pageIndex);
                byteList.Add((byte)(length >> 8));
                byteList.Add((byte)(length & 0xFF));
                // The CRC covers every byte added so far, so it must be appended last.
                byteList.AddRange(HelperCRC.GetCRC16(byteList.ToArray(), false));
                return byteList.ToArray();
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.Exception, 1);
                return null;
            }
        }

        /// <summary>
        /// 设置参数
        /// </summary>
        public static byte[] SetParaData(string id, byte function, Int16 count, byte ChipID, byte pageIndex, IEnumerable<Int16> value)
        {
            try
            {
                List<byte> byteList = new List<byte>();
                byteList.Add((byte)Convert.ToInt32(id));
                byteList.Add(function);
                byteList.Add((byte)(count >> 8));
                byteList.Add((byte)(count & 0xFF));
                byteList.Add(ChipID);
                byteList.Add(pageIndex);
                // Each value adds two bytes; an empty sequence leaves only the six header bytes
                // before the CRC.
                foreach (Int16 item in value)
                {
                    var _date = BitConverter.GetBytes(item);
                    // GetBytes follows the machine's byte order, so little-endian hosts reverse
                    // the pair to send high byte first; 0x1234 goes out as 0x12 0x34.
                    if (BitConverter.IsLittleEndian)
                    {
                        Array.Reverse(_date);
                    }
                    byteList.AddRange(_date);
                }
                byteList.AddRange(HelperCRC.GetCRC16(byteList.ToArray(), false));
                return byteList.ToArray();
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.Exception, 1);
                return null;
            }
        }

        /// <summary>
        /// 写波形
        /// </summary>
        public static byte[] ReadParaWave(string id, byte function, Int16 addr, byte ID, byte WaveIndex, IEnumerable<Int16> value, Int16 sampleRate, Int16 wavePointCount)
        {
            try
            {
                List<byte> byteList = new List<byte>();
                byteList.Add((byte)Convert.ToInt32(id));
                byteList.Add(function);
                byteList.Add((byte)(addr >> 8));
                byteList.Add((byte)(addr & 0xFF));
                byteList.Add(ID);
                byteList.Add(WaveIndex);
                foreach (Int16 item in value)
                {
                    var _date = BitConverter.GetBytes(item);
                    if (BitConverter.IsLittleEndian)
                    {
                        Array.Reverse(_date);
                    }
                    byteList.AddRange(_date);
                }
                // Sample rate and point count come after the wave values, each high byte first,
                // just before the CRC.
                byteList.Add((byte)(sampleRate >> 8));
                byteList.Add((byte)(sampleRate & 0xFF));
                byteList.Add((byte)(wavePointCount >> 8));
                byteList.Add((byte)(wavePointCount & 0xFF));
                byteList.AddRange(HelperCRC.GetCRC16(byteList.ToArray(), false));
                return byteList.ToArray();
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.Exception, 1);
                return null;
            }
        }
    }
}
