/*
 * Singleton grade table for time per cell. The private constructor fills AdjustGrade's list with
 * 14 ascending values from 0.00005 to 1, following a 1, 2.5, 5 pattern per decade. Grade 0 is the
 * finest setting and grade 13 the coarsest, and GetStepOfGrade(4) gives 0.001 / 25 = 0.00004.
 */
using System.Collections.Generic;

namespace Oscilloscope.Adjust
{
    public class TimePerCellAdjustGrade : AdjustGrade
    {
        public static readonly TimePerCellAdjustGrade Instance = new TimePerCellAdjustGrade();

        #region ctor

        /// <summary>
        /// 私有构造方法(单件模式)
        /// </summary>
        private TimePerCellAdjustGrade()
        {
            allGrade = new List<double>(32);
            allGrade.Add(0.00005);
            allGrade.Add(0.0001);
            allGrade.Add(0.00025);
            allGrade.Add(0.0005);
            allGrade.Add(0.001);
            allGrade.Add(0.0025);
            allGrade.Add(0.005);
            allGrade.Add(0.01);
            allGrade.Add(0.025);
            allGrade.Add(0.05);
            allGrade.Add(0.1);
            allGrade.Add(0.25);
            allGrade.Add(0.5);
            allGrade.Add(1);
        }
        #endregion
    }
}
