namespace Renrano.Core.DataModel
{
    /// <summary>
    /// Unit suffix strings shown next to values; None is null so a field can carry no unit.
    /// </summary>
    public class UnitType
    {
        /// <summary>
        /// Null, not an empty string; callers comparing units must allow for null.
        /// </summary>
        public const string None = null;

        /// <summary>
        /// 流量 ml/min
        /// </summary>
        public const string Flow = "ml/min";
        /// <summary>
        /// 温度℃
        /// </summary>
        public const string Temp = "℃";

        /// <summary>
        /// 时间S
        /// </summary>
        public const string TimeS = "s";
        /// <summary>
        /// 毫秒时间ms
        /// </summary>
        public const string TimeMS = "ms";

        /// <summary>
        /// 时间M
        /// </summary>
        public const string TimeM = "Min";

        /// <summary>
        /// 体积ml
        /// </summary>
        public const string Volume = "ml";

        /// <summary>
        /// 压力单位 psi
        /// </summary>
        public const string Pressure = "psi";

        /// <summary>
        /// 百份比
        /// </summary>
        public const string Percent = "%";

        /// <summary>
        /// 电压V
        /// </summary>
        public const string Voltage = "V";

        /// <summary>
        /// 电流A
        /// </summary>
        public const string Eletric = "A";

        /// <summary>
        /// 频率Hz
        /// </summary>
        public const string Hertz = "Hz";

        /// <summary>
        /// 千瓦时kwh
        /// </summary>
        public const string Kwh = "KWh";

        /// <summary>
        /// 延迟时间τ
        /// </summary>
        public const string DelayTime = "τ";

        /// <summary>
        /// 频率百份比
        /// </summary>
        public const string PercentPrefHz = "%Pref/Hz";

        /// <summary>
        /// 功率w
        /// </summary>
        public const string Power = "W";

        /// <summary>
        /// menu-motopara-paraset 特殊
        /// </summary>
        public const string Sepecial = "%Pn/min";
    }
}
