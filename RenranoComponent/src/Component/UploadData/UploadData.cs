using System;
using Renrano.Core.DataModel;

namespace Renrano.Component.UploadData
{
    /// <summary>
    /// One uploaded sample measurement: its name, TVOC reading, remark and the time it was sent.
    /// </summary>
    public class UpLoadData : BaseEntity
    {
        /// <summary>
        /// 样品名称
        /// </summary>
        public string SampleName { get; set; }
        /// <summary>
        /// TVOC
        /// </summary>
        public double TVOC { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 上传时间
        /// </summary>

        public DateTime SendTime { get; set; }
    }
}
