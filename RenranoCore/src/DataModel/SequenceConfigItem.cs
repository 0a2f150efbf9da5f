/*
 * One step of a stored sample sequence configuration. It holds a name, a repeat count, an order
 * number and a SequeConfigID reference, plus that step's sampling settings: volume, flow, dual gas
 * path flag, two concentration times in milliseconds, internal standard, two valve positions and
 * mode. SequenceRunState repeats every one of these properties under the same names.
 */
namespace Renrano.Core.DataModel
{

    /// <summary>
    /// 进样序列方案子数据
    /// </summary>
    public class SequenceConfigItem : BaseEntity
    {
        /// <summary>
        /// 子方案名称
        /// </summary>
        public string Name { get; set; }

        //次数
        public int Counts { get; set; }

        //当前序列对应的配置
        public int SequeConfigID { get; set; }

        //序列顺序
        public int No { get; set; }
        public string Remarks { get; set; }

        //定量管体积
        public int SetVolume { get; set; }

        //流速
        public int SampleFlow { get; set; }

        //是否双气路
        public int IsDouble { get; set; }

        //依时和循环一小时浓缩的时间ms
        public int OnTimeInt { get; set; }

        //30min的浓缩时间ms
        public int On30MinInt { get; set; }

        //内标
        public string Internal { get; set; }

        //浓缩阀位置
        public int N3608Valve { get; set; }

        //分析阀位置
        public int N2207Valve { get; set; }

        //依时循环模式
        public string SampleMode { get; set; }
        //方案的名称
        public string ConfigName { get; set; }



    }
}
