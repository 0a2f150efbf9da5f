/*
 * Holds one Random per helper instance and uses it for bounded integers and for doubles in [0, 1).
 * The in-place array shuffle draws its indices through GetRandomInt.
 */
using System;

namespace Renrano.Component.Cls
{
    public class RandomHelper
    {
        private Random _random;

        public RandomHelper()
        {
            _random = new Random();
        }
        /// <summary>
        /// 获取指定范围内的随机整数
        /// </summary>
        public int GetRandomInt(int minNum,int maxNum)
        {
           // maxNum is exclusive, so (0, 3) yields 0, 1 or 2.
           return _random.Next(minNum, maxNum);
        }

        /// <summary>
        /// 获取随机浮点数
        /// </summary>
        /// <returns> 0.0 - 1.0</returns>
        public double GetRandomDouble()
        {
            return _random.NextDouble();
        }

        /// <summary>
        /// 传入一个数组，引用传递一个里面有相同数据的随机数组
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="arr"></param>
        public void GetRandomArray<T>(T[] arr)
        {
            // A null array throws here, and an empty one skips the loop. Each of the arr.Length
            // rounds swaps two independently drawn indices, which may be the same and leave that
            // round without effect.
            int arrLen = arr.Length;
            for (int i = 0; i < arrLen; i++)
            {
                //随机产生两个arr长度范围内的索引值
                int randomIndex1 = GetRandomInt(0, arr.Length);
                int randomIndex2 = GetRandomInt(0, arr.Length);

                //交换随机索引的数据
                T temp = arr[randomIndex1];
                arr[randomIndex1] = arr[randomIndex2];
                arr[randomIndex2] = temp;
            }
        }
    }
}
