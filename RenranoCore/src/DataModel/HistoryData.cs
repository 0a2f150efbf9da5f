/*
 * History row adding a display flag, sample name, TVOC value and injection time to the inherited
 * id and timestamp.
 */
using System;

namespace Renrano.Core.DataModel
{
    /// <summary>
    /// 历史数据
    /// </summary>
    public class HistoryData : BaseEntity
    {

        public bool IsShow { get; set; }

        public string SampleName { get; set; }

        public double TVOC { get; set; }

        /// <summary>
        /// 进样时间
        /// </summary>
        public DateTime InjectionTime { get; set; }

    }
}
