/*
 * Singleton grade table for value per cell. The private constructor fills the inherited list with
 * 16 ascending values from 1 to 100000, following a 1, 2.5, 5 pattern per decade.
 * GetGradeOfValue(250) returns 7, and a value not in the table, such as 200, throws
 * NotSupportGradeException.
 */
using System.Collections.Generic;

namespace Oscilloscope.Adjust
{
    public class ValuePerCellAdjustGrade : AdjustGrade
    {
        public static readonly ValuePerCellAdjustGrade Instance = new ValuePerCellAdjustGrade();

        #region ctor

        private ValuePerCellAdjustGrade()
        {
            allGrade = new List<double>(40);
            allGrade.Add(1);
            allGrade.Add(2.5);
            allGrade.Add(5);
            allGrade.Add(10);
            allGrade.Add(25);
            allGrade.Add(50);
            allGrade.Add(100);
            allGrade.Add(250);
            allGrade.Add(500);
            allGrade.Add(1000);
            allGrade.Add(2500);
            allGrade.Add(5000);
            allGrade.Add(10000);
            allGrade.Add(25000);
            allGrade.Add(50000);
            allGrade.Add(100000);
        }
        #endregion
    }
}
