namespace Renrano.Core.DataModel
{

    /// <summary>
    /// 序列方案数据
    /// </summary>
    public class SequenceList : BaseEntity
    {
        /// <summary>
        /// 方案名称
        /// </summary>
        public string SequenceName { get; set; }



        /// <summary>
        /// 运行方式 随机，顺序
        /// </summary>
        public int SequenceMode { get; set; }

        /// <summary>
        /// 进样序列的ID
        /// </summary>
        public int SequenceConfigListID { get; set; }

        /// <summary>
        /// Run progress of the sequence.
        /// </summary>
        public int Progress { get; set; }

    }
}
