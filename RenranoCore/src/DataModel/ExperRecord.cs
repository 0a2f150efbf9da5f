using Renrano.DuiHelpers;
using System;

namespace Renrano.Core.DataModel
{

    /// <summary>
    /// One sample run; timestamps ST, SAT and ET mark concentration start, analysis start and end.
    /// </summary>
    public class ExperRecord : BaseEntity
    {
        /// <summary>
        /// //程序其他配置属性
        /// </summary>
        [SQLHelp(true)]
        public bool IsSel { get; set; }
        /// <summary>
        /// Name given to the sample; HistoryData also carries a SampleName.
        /// </summary>
        public string SampleName { get; set; }

        /// <summary>
        /// 实际进样量
        /// </summary>
        public int SetVolume { get; set; }

        /// <summary>
        /// Measured volume as a double, while SetVolume is the requested integer volume.
        /// </summary>
        public double ActVolume { get; set; }

        /// <summary>
        /// 实验的时候选择的分析方式
        /// </summary>
        public int AnalysisId { get; set; }
        /// <summary>
        /// Name paired with AnalysisId.
        /// </summary>
        public string AnalysisName { get; set; }

        /// <summary>
        /// 进样备注
        /// </summary>
        public string Discrible { get; set; }

        /// <summary>
        /// 实验状态
        /// </summary>
        public int State { get; set; }

        /// <summary>
        /// 是否双气路
        /// </summary>
        public int IsDouble { get; set; }

        /// <summary>
        /// 依时和循环一小时浓缩的时间ms
        /// </summary>
        public int OnTimeInt { get; set; }

        /// <summary>
        /// 30min的浓缩时间ms
        /// </summary>
        public int On30MinInt { get; set; }

        /// <summary>
        /// 内标
        /// </summary>
        public string Internal { get; set; }

        /// <summary>
        /// 浓缩阀位置
        /// </summary>
        public int N3608Valve { get; set; }

        /// <summary>
        /// 分析阀位置
        /// </summary>
        public int N2207Valve { get; set; }
        /// <summary>
        /// 采样方式
        /// </summary>
        public string SampleMode { get; set; }

        /// <summary>
        /// 流速渐变方式
        /// </summary>
        public int SampleFlow { get; set; }

        /// <summary>
        /// 当前实验的序列名
        /// </summary>
        public string Sequence { get; set; }

        /// <summary>
        /// 当前实验的方法
        /// </summary>
        public string ConfigName { get; set; }

        /// <summary>
        /// 当前实验的方法参数
        /// </summary>
        public string ConfigContent { get; set; }

        /// <summary>
        /// 序列记录里面对应的ID
        /// </summary>
        public int RunStateID { get; set; }
        /// <summary>
        /// 序列顺序
        /// </summary>
        public int No { get; set; }
        /// <summary>
        /// Time the sample was injected; HistoryData carries the same field.
        /// </summary>
        public DateTime InjectionTime { get; set; }

        /// <summary>
        /// Free text note for the record.
        /// </summary>
        public string Remarks { get; set; }

        /// <summary>
        /// 开始浓缩时间
        /// </summary>
        public DateTime ST { get; set; }

        /// <summary>
        /// 开始分析时间
        /// </summary>
        public DateTime SAT { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime ET { get; set; }
    }
}
