namespace Renrano.Shinebus.Model.ChartExample
{
    /// <summary>
    /// 线图中心参数
    /// </summary>
    public class QUModeModel
    {
        /// <summary>
        /// 设定参数
        /// </summary>
        public string SafetyNum { get; set; }

        /// <summary>
        /// 倍数
        /// </summary>
        public string Ratio { get; set; }

        /// <summary>
        /// 数据端
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        public string Unit { get; set; }
}
}
