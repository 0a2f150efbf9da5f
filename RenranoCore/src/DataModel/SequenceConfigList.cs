namespace Renrano.Core.DataModel
{

    /// <summary>
    /// 进样序列方案数据
    /// </summary>
    public class SequenceConfigList : BaseEntity
    {
        /// <summary>
        /// 进样序列名称
        /// </summary>
        public string Name { get; set; }



        /// <summary>
        /// 运行方式 随机，顺序
        /// </summary>
        public int RunMode { get; set; }

    }
}
