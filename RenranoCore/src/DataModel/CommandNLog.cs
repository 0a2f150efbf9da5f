namespace Renrano.Core.DataModel
{
    /// <summary>
    /// 指令传输日志
    /// </summary>
    public class CommandNLog : BaseEntity
    {
        /// <summary>
        /// 是否上行
        /// </summary>
        public bool IsUp { get; set; }
        /// <summary>
        /// 设备IP地址
        /// </summary>
        public string IPaddress { get; set; }

        /// <summary>
        /// 数据16进制
        /// </summary>
        public string Data { get; set; }

        /// <summary>
        /// 消息内容
        /// </summary>
        public string Msg { get; set; }

    }
}
