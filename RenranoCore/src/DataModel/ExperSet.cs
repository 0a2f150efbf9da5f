/*
 * Bundles the current sequence, its sequence configuration list, the run-state row and the
 * experiment record with a selected record index. All five start as null or 0, and Clear resets
 * them to exactly that, so one instance can be emptied and filled again.
 */
namespace Renrano.Core.DataModel
{

    /// <summary>
    /// 一个圆形序列自定义数据
    /// </summary>
    public class ExperSet
    {

        /// <summary>
        /// 序列表
        /// </summary>
        public SequenceList sequenceList = null;

        /// <summary>
        /// 序列表
        /// </summary>
        public SequenceConfigList sequenceConfigList = null;

        /// <summary>
        /// 运行序列表
        /// </summary>
        public SequenceRunState sequenceRunState = null;

        /// <summary>
        /// 实验的类
        /// </summary>
        public ExperRecord experRecord = null;
        public int SelExperRecordIndex = 0;



        public void Clear()
        {
            sequenceList = null;
            sequenceConfigList = null;
            sequenceRunState = null;
            experRecord = null;
            SelExperRecordIndex = 0;
        }

    }
}
