/*
 * Produces random integers and random strings from one Random seeded from a fresh GUID's hash
 * code. Integers come from Random.Next, whose upper bound is exclusive. Strings are built by
 * drawing each character independently from a fixed 36-character alphabet.
 */
using System;

namespace Renrano.Component.Cls
{
    public class BaseRandom
    {
        #region 成员变量
        /// <summary>
        /// 最小值
        /// </summary>
        int Minimum { get; set; }

        /// <summary>
        /// 最大值
        /// </summary>
        int Maximal { get; set; }

        /// <summary>
        /// 获取随机字符串长度
        /// </summary>
        int RandomLength { get;  set; }

        /// <summary>
        /// 主键值
        /// </summary>
        string RandomString { get;  set; } = "0123456789ABCDEFGHIJKMLNOPQRSTUVWXYZ";

        /// <summary>
        /// 随机数
        /// </summary>
        readonly Random Random = new Random(Guid.NewGuid().GetHashCode());
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        private BaseRandom()
        {
            // With these defaults GetRandom() yields 1 to 998, because Maximal is exclusive, and
            // GetRandomString() yields 6 characters.
            Minimum = 1;
            Maximal = 999;
            RandomLength = 6;
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="Max">最大值</param>
        /// <param name="Min">最小值</param>
        private BaseRandom(int Max, int Min)
        {
            Minimum = Min;
            // RandomLength stays 0 here, so GetRandomString() returns an empty string for such an
            // instance.
            Maximal = Max;
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="Length"></param>
        private BaseRandom(int Length)
        {
            // Minimum and Maximal stay 0 here, and Random.Next(0, 0) returns 0, so GetRandom()
            // always gives 0.
            RandomLength = Length;
        }
        #endregion
        #region 功能函数
        /// <summary>
        /// 获取字符串
        /// </summary>
        public string GetRandomString()
        {
            return this.GetRandomString(this.RandomLength);
        }

        /// <summary>
        /// 获取字符串
        /// </summary>
        public string GetRandomString(int stringLength)
        {
            string valueString = string.Empty;
            for (int i = 0; i < stringLength; i++)
            {
                // The exclusive upper bound keeps the index inside the alphabet. A length of 0 or
                // less skips the loop and returns an empty string.
                int CodeString = Random.Next(0, this.RandomString.Length);
                valueString += this.RandomString[CodeString].ToString();
            }
            return valueString;
        }

        /// <summary>
        /// 获取随机数
        /// </summary>
        /// <returns></returns>
        public int GetRandom()
        {
            return Random.Next(this.Minimum, this.Maximal);
        }

        /// <summary>
        /// 获取随机数
        /// </summary>
        public int GetRandom(int minNumber, int maxNumber)
        {
            return Random.Next(minNumber, maxNumber);
        }
        #endregion
    }
}
