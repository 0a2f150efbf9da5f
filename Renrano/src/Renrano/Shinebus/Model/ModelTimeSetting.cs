namespace Renrano.Shinebus.Model
{
   /// <summary>
   /// One time-setting parameter: its register, bit field position and value to write.
   /// </summary>
   public class ModelTimeSetting
    {
        /// <summary>
        /// Bit长度
        /// </summary>
        public int BiitLength { get; set; }

        /// <summary>
        /// Bit起始标识
        /// </summary>
        public ushort BitStart { get; set; }

        /// <summary>
        /// 参数名称
        /// </summary>
        public string ParamName { get; set; }

        /// <summary>
        /// 数据寄存器地址
        /// </summary>
        public int NumAddress { get; set; }

        /// <summary>
        /// 设置值
        /// </summary>
        public ushort SettingValue { get; set; }
    }
}
