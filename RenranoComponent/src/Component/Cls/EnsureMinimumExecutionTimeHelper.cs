/*
 * Makes an awaited operation take at least a given number of milliseconds. It awaits the work,
 * measures how long it took with the Windows performance counter through Kernel32, and waits out
 * any remainder with Task.Delay. EnsureMinimumExecutionTimeAsync wraps an existing Task<bool> into
 * the Func<Task> form that EnsureMinimumExecutionTime expects. HighPrecisionTimer reads the
 * counter frequency once and uses it to turn tick differences into milliseconds.
 * CurrentDeviceClass is the model that the configuration section maps onto.
 */
using System;
using System.Threading.Tasks;
using System.Runtime.InteropServices;
using static Renrano.Component.Cls.EnsureMinimumExecutionTimeHelper;

namespace Renrano.Component.Cls
{
    public class EnsureMinimumExecutionTimeHelper
    {
        public async Task EnsureMinimumExecutionTimeAsync(double logicExecutionTimeMs,
            double minimumExecutionTimeMs, Task<bool> action)
        {
            DateTime startTime = DateTime.Now;
            await EnsureMinimumExecutionTime(async () => {
                // The task is passed in already created, so the measured time starts at this
                // await, not when the task began.
                bool flag = await action;
            }, minimumExecutionTimeMs);
            string endTime = DateTime.Now.ToString(" HH:mm:ss.fff");
        }
        public async Task EnsureMinimumExecutionTime(Func<Task> action, double minimumTimeMs)
        {
            long startTime = HighPrecisionTimer.GetTimestamp();

            await action();

            long endTime = HighPrecisionTimer.GetTimestamp();
            double elapsedTime = HighPrecisionTimer.ConvertToMilliseconds(startTime, endTime);

            // No delay is added when the work ran long enough; with a minimum of 500 and 120
            // elapsed, the delay is 380 ms.
            if (elapsedTime < minimumTimeMs)
            {
                double remainingTime = minimumTimeMs - elapsedTime;
                await Task.Delay(TimeSpan.FromMilliseconds(remainingTime));
            }
        }
        public class HighPrecisionTimer
        {
            [DllImport("Kernel32.dll")]
            private static extern bool QueryPerformanceCounter(out long performanceCount);

            [DllImport("Kernel32.dll")]
            private static extern bool QueryPerformanceFrequency(out long frequency);

            /// <summary>
            /// Counter ticks per second, read once for the whole process.
            /// </summary>
            private static long frequency;

            static HighPrecisionTimer()
            {
                // Failing here makes every later use of the class throw
                // TypeInitializationException.
                if (!QueryPerformanceFrequency(out frequency))
                {
                    throw new Exception("高精度计时器不可用。");
                }
            }

            public static long GetTimestamp()
            {
                long counter;

                if (!QueryPerformanceCounter(out counter))
                {
                    throw new Exception("无法获取高精度计时器的时间戳。");
                }

                return counter;
            }

            public static double ConvertToMilliseconds(long startTimestamp, long endTimestamp)
            {
                // With a frequency of 10,000,000 ticks per second, a difference of 2,500,000 ticks
                // gives 250 ms.
                return (endTimestamp - startTimestamp) * 1000.0 / frequency;
            }
        }
    }
    public class CurrentDeviceClass
    {
        public string Language { get; set; }

        public string DeviceName { get; set; }

        public string CurrentShinebusUserName { get; set; }

        /// <summary>
        /// Stored in the file as a string such as "20" and converted to int when the section is
        /// mapped.
        /// </summary>
        public int InsertSQLCount { get; set; }

        public string currentSafetyParameterNameModel { get; set; }

        public string PCSSelectedDevice { get; set; }
        public string ServerIPAddress { get; set; }
    }
}
