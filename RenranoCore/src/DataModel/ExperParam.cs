/*
 * Stored parameter entry: name, content and model strings, an integer enable value and an extra
 * time, besides inherited id and timestamp.
 */
using System;

namespace Renrano.Core.DataModel
{
    public class ExperParam : BaseEntity
    {
        public string Name { get; set; }

        public string Content { get; set; }

        /// <summary>
        /// N6500 Debug N2208
        /// </summary>
        public string Model { get; set; }

        public int Enable { get; set; }


        /// <summary>
        /// 第一次保存，进入系统显示此时间
        /// </summary>
        public DateTime UpTime { get; set; }

    }
}
