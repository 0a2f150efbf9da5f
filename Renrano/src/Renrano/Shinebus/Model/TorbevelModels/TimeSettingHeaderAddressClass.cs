namespace Renrano.Shinebus.Model.TorbevelModels
{
    /// <summary>
    /// TorbevelIni类的时间设置的各种地址
    /// </summary>
    public class TimeSettingHeaderAddressClass
    {
        /// <summary>
        /// Register addresses for one time setting; the comment above says EnDisChargePowerAddress
        /// is written last to make the power take effect.
        /// </summary>
        public string Name { get; set; } = "";

        /// <summary>
        /// 小时的第一个地址
        /// </summary>
        public ushort OriginalAddress { get; set; } = 0;

        /// <summary>
        /// 时间的开始地址
        /// </summary>
        public ushort TimeAddressBegin { get; set; } = 0;

        /// <summary>
        /// 更改功率的地址
        /// </summary>
        public ushort PowerAddress { get; set; } = 0;

        /// <summary>
        /// 功率模式启动的地址
        /// </summary>
        public ushort PowerEnableAddress { get; set; } = 0;

        /// <summary>
        /// 功率生效的地址，最后需要执行设置地址
        /// </summary>
        public ushort EnDisChargePowerAddress { get; set; } = 0;
    }
}
