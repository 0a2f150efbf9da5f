/*
 * Times code with one Stopwatch shared by all callers. WriteStartTime or Restart resets and starts
 * it, and WriteSpanTime returns whole milliseconds since then without stopping it, or 0 before any
 * restart.
 */
using System.Diagnostics;

namespace Renrano.DuiHelpers
{
    public class DuiHelperStopWatch
    {
        private static Stopwatch timer = new Stopwatch();

        public static void WriteStr(string str = "Str")
        {
        }

        public static void WriteTime(string str = "现在时间：")
        {
        }

        public static void WriteStartTime(string str = "现在时间：")
        {
            timer.Restart();
        }

        public static void Restart()
        {
            timer.Restart();
        }

        /// <summary>
        /// 所用 毫秒
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static long WriteSpanTime(string str ="")
        {
            return timer.ElapsedMilliseconds;
        }
    }
}
