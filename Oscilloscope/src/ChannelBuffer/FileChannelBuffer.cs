/*
 * Read-only channel buffer over a file. The file has a 6-byte header of three big-endian ushorts,
 * followed by 3-byte records, each a big-endian sample and a flag byte. Record k holds the sample
 * at time k / frequency and starts at byte 6 + 3k. GetData and GetDataCount both go through
 * GetDataByteRange, which turns a time span into a first record offset and a record count,
 * widening both ends outward to valid records. GetData then seeks there and decodes each record.
 * Every range lookup moves the one shared stream position. Adding samples and copying do nothing.
 */
using System;
using System.IO;
using Oscilloscope.Util;

namespace Oscilloscope.ChannelBuffer
{
    /// <summary>
    /// “信源存储文件”的封装
    /// <para>
    /// “信源存储文件”的文件格式为：
    /// </para>
    /// <para>开头6个字节是固定字节的头部</para>
    /// <para>在头部之后，每两个字节保存采样数据，末尾的单个字符保存该采样数据的是否可用的标记</para>
    /// <para>
    /// 头部的第一个ushort为采样频率
    /// </para>
    /// <para>
    /// 头部的第二个ushort为参考值
    /// </para>
    /// <para>
    /// 头部的第三个ushort为信号类型,其中:
    /// </para>
    /// <para>
    /// 0表示信号类型为单路数字信号
    /// </para>
    /// <para>
    /// 1表示信号类型为多路数字信号
    /// </para>
    /// <para>
    /// 2表示信号类型为模拟信号，且采样数据为带正负号的数据
    /// </para>
    /// <para>
    /// 其它值表示信号类型为模拟信号，且采样数据为不带正负号的数据
    /// </para>
    /// </summary>
    internal class FileChannelBuffer : IChannelBuffer
    {
        #region 私有字段 Private Fields

        /// <summary>
        /// 除头部以外的数据部分的偏移量
        /// </summary>
        private static readonly int DATA_OFFSET = 6;

        /// <summary>
        /// 信源保持的“信源存储文件”的指针
        /// </summary>
        private FileStream fs;

        /// <summary>
        /// 参考值
        /// </summary>
        private double referenceValue;

        /// <summary>
        /// 信号类型
        /// </summary>
        private SignalType signalType;

        /// <summary>
        /// 采样频率
        /// </summary>
        private int sampleFrenquency = -1;

        #endregion

        #region 构造方法 Constructor

        /// <summary>
        /// 包装“信源存储文件”
        /// </summary>
        /// <param name="filePath">信源存储文件路径</param>
        public FileChannelBuffer(string filePath)
        {
            // FileShare.None blocks other opens of the file until Dispose. The three header reads
            // below advance the stream in sequence, so their order matters.
            fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.None);
            //读取采样频率
            sampleFrenquency = ReadUshort(fs);
            //读取参考值
            int temp = ReadUshort(fs);
            //读取信号类型
            int typeflag = ReadUshort(fs);
            // A failed read returns -1 and, like any value above 2, selects AnalogUnsigned.
            if (typeflag == 0)
            {
                signalType = SignalType.DigitalSingle;
            }
            else if (typeflag == 1)
            {
                signalType = SignalType.DigitalMultiple;
            }
            else if (typeflag == 2)
            {
                signalType = SignalType.AnalogSigned;
            }
            else
            {
                signalType = SignalType.AnalogUnsigned;
            }
            //设置参考值
            if (temp >= 0)
            {
                // For signed signals the raw ushort is reinterpreted, so 65535 becomes (short) -1;
                // unsigned types keep 65535. If the header is too short, temp is -1 and the
                // reference value stays 0.
                if (signalType == SignalType.AnalogSigned)
                {
                    referenceValue = (short)temp;
                }
                else
                {
                    referenceValue = temp;
                }
            }
        }

        #endregion

        #region IChannelBuffer: Members

        public double GetTimeInterval()
        {
            // A stream closed by Dispose, or an unreadable or zero frequency, yields 0, which
            // GetTotalTime and GetDataByteRange treat as no data.
            if (fs == null || sampleFrenquency <= 0)
            {
                return 0;
            }

            return 1 / (double)sampleFrenquency;
        }

        public double GetTotalTime()
        {
            double temp;

            if (GetTimeInterval() <= 0)
            {
                return 0;
            }
            // Gives the time of the last whole record. A 36-byte file has 30 data bytes, which is
            // 10 records, and at 1000 Hz it spans (10 - 1) * 0.001 = 0.009 s. The integer division
            // drops any trailing partial record.
            temp = ((fs.Length - DATA_OFFSET) / 3 - 1) * GetTimeInterval();
            // A file with one record gives 0 and a file with only a header gives a negative value;
            // both are reported as no time span.
            if (temp <= 0)
            {
                return 0;
            }
            else
            {
                return temp;
            }
        }

        public double GetReferenceValue()
        {
            return referenceValue;
        }

        public SignalType GetSignalType()
        {
            return signalType;
        }

        public int GetData(double startTime, double endTime, ChannelBufferData[] buffer, int offset, ref double timeOfFirstData)
        {
            long firstDataStartByteIndex = 0;//存放起始时刻对应的数据在文件中的字节偏移量
            int count = GetDataByteRange(startTime, endTime, ref firstDataStartByteIndex);
            //至少有一个数据
            if (count == 0)
            {
                return 0;
            }
            //如果各种参数合乎用户要求
            if (offset + count > buffer.Length)
            {
                throw new IndexOutOfRangeException();
            }
            // GetDataByteRange moved the stream while scanning flags, so the stream is
            // repositioned to the first chosen record.
            fs.Position = firstDataStartByteIndex;
            for (int i = 0; i < count; i++)
            {
                //读取两个字节的数据,标记并移动文件内部的指针位置
                if (signalType == SignalType.AnalogSigned)
                {
                    // For AnalogSigned, bytes FF FF decode to -1; other types keep 65535.
                    buffer[i + offset].Data = (short)(ReadUshort(fs));
                }
                else
                {
                    buffer[i + offset].Data = ReadUshort(fs);
                }
                //读取一个字节的标记,标记并移动文件内部的指针位置
                buffer[i + offset].IsValid = ReadValidFlag(fs);
            }
            //计算、设置出第一个数据的时刻
            timeOfFirstData = ((firstDataStartByteIndex - DATA_OFFSET) / 3) * GetTimeInterval();

            // timeOfFirstData above is the record index of the widened start times the interval.
            // Offset 12 is record 2, which is 0.002 s at 1000 Hz, and this can be earlier than
            // startTime.
            return count;
        }

        public int GetDataCount(double startTime, double endTime)
        {
            long firstDataStartByteIndex = 0;//存放起始时刻对应的数据在文件中的字节偏移量
            // Runs the same flag scan as GetData, so it also moves the stream position.
            return GetDataByteRange(startTime, endTime, ref firstDataStartByteIndex);
        }

        /// <summary>
        /// 获取某个时刻段对应的数据的个数。
        /// </summary>
        /// <param name="startTime">起始时刻，数据的最初时刻为0，后续依次递增</param>
        /// <param name="endTime">终止时刻，数据的最初时刻为0，后续依次递增</param>
        /// <param name="firstDataStartByteIndex">该时段第一个数据的第一个字节位于文件中的偏移量</param>
        /// <returns>返回该时刻段对应的数据的个数</returns>
        /// <exception cref="ArgumentOutOfRangeException">startTime为负数 或 endTime为负数 或 endTime小于startTime</exception>
        /// <remarks>
        /// 注： 
        /// <para>1.起始时刻向前、终止时刻向后寻找有效的数据。
        /// 仅保证起始时刻和终止时刻在可读的范围内，不会保证由起始时刻和终止时刻确定的时刻段中数据的完整性。</para>
        /// <para>2.如果起始时刻超过数据的总长度，返回的个数是0。
        /// <para>如果终止时刻超过数据的总长度，则自动读取到数据的末尾。</para>
        /// </para>
        /// </remarks>
        private int GetDataByteRange(double startTime, double endTime, ref long firstDataStartByteIndex)
        {
            double logicStartTime, logicEndTime;
            long logicStartDataIndex;
            long logicEndDataIndex;
            long actualStartDataIndex;
            long actualEndDataIndex;
            long i;
            int count;
            //判断实参是否正确
            if (startTime < 0 || endTime < 0 || endTime < startTime)
            {
                throw new ArgumentOutOfRangeException();
            }
            // An empty span or a file without time gives zero records rather than an exception.
            if (startTime == endTime || GetTotalTime() <= 0)
            {
                return 0;
            }
            //开始时刻和终止时刻是对应的时间点都有一个采样数据与之对应
            logicStartTime = InternalUtils.GetIntegralMultipleOfStepBaseValueOf(startTime, GetTimeInterval(), false);
            // InternalUtils snaps both ends onto the sample grid, passing false for the start and
            // true for the end, so each end corresponds to a record index.
            logicEndTime = InternalUtils.GetIntegralMultipleOfStepBaseValueOf(endTime, GetTimeInterval(), true);
            // Only the start is compared with the total time; an end beyond it is clamped to the
            // last record further down.
            if (logicStartTime > GetTotalTime())
            {
                return 0;
            }

            // Convert.ToInt64 rounds to the nearest integer, which absorbs floating-point error
            // such as 2.9999 for 3 intervals.
            logicStartDataIndex = Convert.ToInt64(logicStartTime / GetTimeInterval());
            logicEndDataIndex = Convert.ToInt64(logicEndTime / GetTimeInterval());

            // Record k starts at byte 6 + 3k, so record 2 starts at byte 12.
            actualStartDataIndex = DATA_OFFSET + logicStartDataIndex * 3;
            //计算起始索引，非法数据跳过
            for (i = actualStartDataIndex; i >= DATA_OFFSET; i -= 3)
            {
                // Steps back one record at a time until a record's flag is set. If record 2 is
                // invalid and record 1 is valid, the start moves from byte 12 to byte 9.
                fs.Position = i;
                ReadUshort(fs);
                if (ReadValidFlag(fs))
                {
                    break;
                }
            }// end for
            // When no earlier record is valid, the loop ends below DATA_OFFSET and the snapped
            // start is kept, even though that record is invalid.
            if (i >= DATA_OFFSET)
            {
                actualStartDataIndex = i;
            }
            actualEndDataIndex = DATA_OFFSET + logicEndDataIndex * 3;
            //如果到了数据部分的尽头,就改为指向最后
            if (actualEndDataIndex > fs.Length - 3)
            {
                // fs.Length - 3 is the offset of the last record when the data part holds whole
                // records.
                actualEndDataIndex = fs.Length - 3;
            }
            //计算终止索引，非法数据跳过
            for (i = actualEndDataIndex; i <= fs.Length - 3; i += 3)
            {
                // Steps forward to the next valid record, mirroring the start search; if none is
                // valid, the clamped end is kept.
                fs.Position = i;
                ReadUshort(fs);
                if (ReadValidFlag(fs))
                {
                    break;
                }
            }// end for
            if (i <= fs.Length - 3)
            {
                actualEndDataIndex = i;
            }

            // Counts records inclusively: start byte 9 and end byte 18 give (18 - 9) / 3 + 1 = 4
            // records.
            count = (int)((actualEndDataIndex - actualStartDataIndex) / 3 + 1);

            firstDataStartByteIndex = actualStartDataIndex;

            return count;
        }

        public void Dispose()
        {
            // Nulling fs makes GetTimeInterval return 0, so later reads report no data and a
            // second Dispose does nothing.
            if (fs != null)
            {
                fs.Close();
                fs.Dispose();
                fs = null;
            }
        }

        #endregion

        /// <summary>
        /// 如果没有读到两个字节返回-1
        /// </summary>
        /// <param name="fs"></param>
        /// <returns></returns>
        private int ReadUshort(FileStream fs)
        {
            if (fs == null)
            {
                throw new ArgumentNullException();
            }
            int num = 0;
            int temp = fs.ReadByte();
            if (temp < 0)
            {
                // End of file before two bytes gives -1, which no ushort can equal, so callers can
                // tell it apart.
                return -1;
            }
            else
            {
                num |= temp;
                // Big-endian: the first byte becomes the high byte, so bytes 03 E8 give 1000.
                num = num << 8;
            }
            temp = fs.ReadByte();
            if (temp < 0)
            {
                return -1;
            }
            else
            {
                num |= temp;
            }
            return num;
        }

        private bool ReadValidFlag(FileStream fs)
        {
            if (fs == null)
            {
                throw new ArgumentNullException();
            }
            int temp = fs.ReadByte();
            // Any nonzero flag byte means valid; 0 and end of file (-1) mean invalid.
            return (temp > 0);
        }

        /// <summary>
        /// Samples added to a file buffer are dropped.
        /// </summary>
        public void AddSampleData(short? data)
        {
            //do nothing
        }

        public IChannelBuffer Copy()
        {
            // Returns this same instance rather than a second file handle, so disposing either
            // reference disposes both.
            return this;
        }

        public void CopyTo(IChannelBuffer desChannelBuffer)
        {
            // do nothing
        }
    }
}
