using System;
using System.Collections.Generic;
using Oscilloscope.Exception;
using Oscilloscope.Util;

namespace Oscilloscope.Adjust
{
    /// <summary>
    /// Each subclass fills allGrade in ascending order, and the grade number is the list index.
    /// </summary>
    public abstract class AdjustGrade
    {// where subclass are all singleton
        #region Protected fields
        protected List<double> allGrade;
        #endregion

        #region Public Properties

        public IList<double> AllGrade
        {
            get
            {
                return allGrade.AsReadOnly();
            }
        }

        /// <summary>
        /// 返回刻度的数量
        /// </summary>
        public int GradeCount
        {
            get
            {
                return allGrade.Count;
            }
        }

        #endregion

        #region public methods
        /// <summary>
        /// 获取指定刻度的度量值
        /// </summary>
        /// <param name="grade"></param>
        /// <returns></returns>
        /// <exception cref="NotSupportGradeException">grade不是所支持的刻度（即 grade &lt; 0 || grade &gt;= gradeCount）</exception>
        public double GetValueOfGrade(int grade)
        {
            // out of range
            if (grade < 0 || grade >= allGrade.Count)
            {
                throw new NotSupportGradeException();
            }
            return allGrade[grade];
        }

        public int GetGradeOfValue(double value)
        {
            for (int i = 0; i < allGrade.Count; i++)
            {
                // Uses exact equality, so only values taken from the list itself match. Computed
                // doubles may miss.
                if (value == allGrade[i])
                {
                    return i;
                }
            }

            throw new NotSupportGradeException();
        }

        /// <summary>
        /// 获取指定刻度的度量比例步长值
        /// </summary>
        /// <param name="grade"></param>
        /// <returns></returns>
        /// <exception cref="NotSupportGradeException">grade不是所支持的刻度（即 grade &lt; 0 || grade &gt;= gradeCount）</exception>
        public double GetStepOfGrade(int grade)
        {
            // out of range
            if (grade < 0 || grade >= allGrade.Count)
            {
                throw new NotSupportGradeException();
            }
            // Each cell is divided into 25 steps. For example, grade value 0.5 gives a step of
            // 0.02.
            return allGrade[grade] / 25;
        }

        /// <summary>
        /// 获取指定刻度的显示字符串,如1ms, 20ms,2.5mV等
        /// </summary>
        /// <param name="grade">要显示的刻度值</param>
        /// <returns>grade所对应的字符串</returns>
        /// <exception cref="NotSupportGradeException">grade不是所支持的刻度（即 grade &lt; 0 || grade &gt;= gradeCount）</exception>
        public string GetDisplayStrOfGrade(int grade)
        {
            if (grade < 0 || grade >= allGrade.Count)
            {
                throw new NotSupportGradeException();
            }

            return InternalUtils.GetDisplayStrOfValue(GetValueOfGrade(grade));
        }
        #endregion
    }
}
