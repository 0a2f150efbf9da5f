/*
 * Defines register address constants and a set of compatible-model DTC table kinds, and waits for
 * a fixed-length reply from the serial port. The wait method flattens each received byte array
 * into single bytes and gathers them in 5 ms batches. It appends every batch to one growing list
 * and finishes when that list holds exactly the expected number of bytes, or returns failure on
 * timeout or any error.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Renrano.Shinebus.SerialPortHelper;
using System.Runtime.CompilerServices;
using System.ComponentModel.Design;
using System.IO.Ports;
using System.Threading;
using System.Reactive.Subjects;
using System.Reactive.Linq;
using ShineBus.SerialPortHelper;
using static Renrano.Shinebus.UI.SafetyParameterExport.UC_ParameterMainFormVersionThird;

namespace Renrano.Shinebus.UI.SafetyParameterExport
{
    public partial class UC_ParameterMainFormVersionThird : BaseUI
    {
        /// <summary>
        /// Values are ushort register numbers; the trailing notes give some of them in decimal.
        /// </summary>
        public enum ModelAddres : ushort
        {
            NewModelAddress = 0x76,// 118 
            OldModelAddress = 28,// 28
            //二-4S
            CountryNum = 0x0054,//90
            DisplayCharacter = 30790,
            ActualModelSNumber = 30789,
            RegionNumber = 30788,//版本号地址
            Sequence = 0x0017,//23
            SequenceTLX = 3001,
            DeviceSequence = 0x00D1,//209
            DTC = 43,
            PasswordAddress = 0x000C,//12
            PasswordSetAddress = 0x021C,//540
            M3_ver = 11,
            FW_ver = 9,
            excel表行 = 30751,
            电压基准值 = 30752,
            hz_60hz = 30500,
            额定电流 = 30756,
            SafetyVersion = 0x0079,//121
            beginToread = 30149,      //安规数据读取哪一行
            beginToread2 = 30274,
            beginToread3 = 30499,
            beginToread4 = 30624,
            beginToread5 = 30749,
            powerSegment = 6
        }

        /// <summary>
        /// Members take 0 to 3 in declaration order.
        /// </summary>
        public enum typeData
        {
            安规汇总表兼容机型DTC = 0,
            新Model兼容机型DTC,
            三相机DTC,
            旧Model兼容机型DTC
        }

        /// <summary>
        /// A reply of 7 bytes arriving as 4 then 3 gives totals 4 and 7, so it succeeds. Arriving
        /// as 4 then 4 gives 8, which never equals 7, so only the timeout can end the wait. Empty 5
        /// ms batches add nothing.
        /// </summary>
        private async Task<(bool, byte[])> WaitForResponseAsync(int expectedResponseLength, int timeout = 50)
        {
            try
            {
                // 使用 Reactive Extensions 创建并监听串口数据流
                var observableStream = ServerSerialPort._dataReceivedSubject
                    .SelectMany(o => (IEnumerable<byte>)o) // 将 byte[] 展开为 byte 序列
                    .Buffer(TimeSpan.FromMilliseconds(5)) // 每 5 毫秒缓冲一次数据
                    .Scan(new List<byte>(), (acc, b) => { acc.AddRange(b); return acc; })
                    .Where(buffer => buffer.Count == expectedResponseLength)
                    .Timeout(TimeSpan.FromMilliseconds(timeout)); // 设置超时时间

                // 等待第一个完整缓冲区响应
                var combinedBuffer = await observableStream.FirstOrDefaultAsync();

                // The result is null when the stream completes without any match.
                if (combinedBuffer != null && combinedBuffer.Count == expectedResponseLength)
                {
                    return (true, combinedBuffer.ToArray()); // 返回成功标志和接收的完整字节数据
                }
                else
                {
                    return (false, new byte[0]); // 返回失败标志和空数组
                }
            }
            catch (TimeoutException)
            {
                // No exact-length total arrived within the timeout, which defaults to 50 ms.
                return (false, new byte[0]); // 超时返回失败标志
            }
            catch (Exception ex)
            {
                // Any other error in the stream gives the same failure result as a timeout.
                return (false, new byte[0]); // 任何异常返回失败标志
            }
        }

    }
}
