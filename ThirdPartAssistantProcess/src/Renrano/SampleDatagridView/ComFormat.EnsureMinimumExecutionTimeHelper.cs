/*
 * Pads an async operation so that it never completes sooner than a requested minimum. The
 * operation is timed with the Windows performance counter, and Task.Delay sleeps for the
 * remainder. EnsureMinimumExecutionTimeAsync is a console demo that runs a plain delay through
 * this path and prints the start and end clock times.
 */
using System;
using System.Threading.Tasks;

namespace Renrano.SampleDatagridView
{
    public class EnsureMinimumExecutionTimeHelper
    {
        /// <summary>
        /// Example: logic 200 and minimum 500 take about 500 ms, since about 300 ms of padding is
        /// added. Logic 800 and minimum 500 take about 800 ms, since no padding is added.
        /// </summary>
        public async Task EnsureMinimumExecutionTimeAsync(int logicExecutionTimeMs, int minimumExecutionTimeMs)
        {
            DateTime startTime = DateTime.Now; // 记录任务的开始时间
            await EnsureMinimumExecutionTime(async () =>
            {                
                // 执行一些异步逻辑
                await Task.Delay(logicExecutionTimeMs);
            }, minimumExecutionTimeMs);
            string endTime = DateTime.Now.ToString(" HH:mm:ss.fff"); // 记录任务的结束时间
            Console.WriteLine($"任务在{minimumExecutionTimeMs}毫秒后完成，\n" +
                $"开始时间：{startTime.ToString(" HH:mm:ss.fff")}，" +
                $"结束时间：{endTime}");
        }

        /// <summary>
        /// If the action throws, the exception propagates and no padding is applied.
        /// </summary>
        public async Task EnsureMinimumExecutionTime(Func<Task> action, int minimumTimeMs)
        {
            var startTime = HighPrecisionTimer.GetTimestamp();
            await action();
            var endTime = HighPrecisionTimer.GetTimestamp();
            double elapsedTime = HighPrecisionTimer.ConvertToMilliseconds(startTime, endTime);

            if (elapsedTime < minimumTimeMs)
            {
                double remainingTime = minimumTimeMs - elapsedTime;
                // The cast truncates, so 299.7 ms becomes 299. Task.Delay's own granularity can
                // also make the total land slightly above the minimum.
                await Task.Delay((int)remainingTime);
            }
        }

        public class HighPrecisionTimer
        {
            [System.Runtime.InteropServices.DllImport("Kernel32.dll")]
            private static extern bool QueryPerformanceCounter(out long performanceCount);

            [System.Runtime.InteropServices.DllImport("Kernel32.dll")]
            private static extern bool QueryPerformanceFrequency(out long frequency);

            private static long frequency;

            /// <summary>
            /// The frequency is fixed by the OS, so it is read once here. A throw at this point
            /// surfaces as TypeInitializationException on the first use of the class.
            /// </summary>
            static HighPrecisionTimer()
            {
                if (!QueryPerformanceFrequency(out frequency))
                {
                    throw new Exception("高精度计时器不可用。");
                }
            }

            public static long GetTimestamp()
            {
                if (!QueryPerformanceCounter(out long timestamp))
                {
                    throw new Exception("无法获取高精度计时器的时间戳。");
                }
                return timestamp;
            }

            public static double ConvertToMilliseconds(long startTimestamp, long endTimestamp)
            {
                // Multiplying in double before dividing keeps fractions. Example: a 2,500,000-tick
                // difference at a frequency of 10,000,000 gives 250 ms.
                return (endTimestamp - startTimestamp) * 1000.0 / frequency;
            }
        }
    }
}
