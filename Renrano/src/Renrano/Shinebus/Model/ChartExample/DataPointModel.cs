using System;

namespace Renrano.Shinebus.Model.ChartExample
{
   /// <summary>
   /// One chart data point as read from configuration; every field is kept as text and parsed by
   /// the caller.
   /// </summary>
   public class DataPointModel
    {
        /// <summary>
        /// 功能码
        /// </summary>
        public string Function { get; set; }

        /// <summary>
        /// 参数名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 数值
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// 起始地址
        /// </summary>
        public string StartAddress { get; set; }

        /// <summary>
        /// 地址
        /// </summary>
        public string Funcode { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// 点数
        /// </summary>
        public string PointNum { get; set; }

        /// <summary>
        /// 纵坐标名
        /// </summary>
        public string AxisName { get; set; }

        /// <summary>
        /// 样式
        /// </summary>
        public string Style { get; set; }

        /// <summary>
        /// 倍数
        /// </summary>
        public string RatioAddr { get; set; }

        /// <summary>
        /// 倍数值
        /// </summary>
        public string Ratio { get; set; }
    }
}
