using log4net.Core;
using ScottPlot.Plottables;
using System;
using System.Collections.Generic;

namespace Renrano.Component.Oscilloscope
{
    /// <summary>
    /// Holds one frame's metadata and the per-channel settings and values.
    /// </summary>
    public class OscilloscopeModel : ICloneable
    {
        /// <summary>
        /// 计数器
        /// </summary>
        public int CountNum { get; set; }
        /// <summary>
        /// 临时接收值 Int16的 原值
        /// </summary>
        public string ComString { get; set; }
        /// <summary>
        /// 数据时间
        /// </summary>
        public string CTime { get; set; }
        /// <summary>
        /// 实际值 （有符号数值，有正数和负数）
        /// </summary>
        public int Value { get; set; }
        /// <summary>
        /// 设定通道集 集合
        /// </summary>
        public List<SampleModel> ListChanel
            = new List<SampleModel>();
        /// <summary>
        /// 完整的16位十六进制数数据 报文
        /// </summary>
        public string Message { get; set; }

     
        /// <summary>
        /// Clone copies only the scalar fields and gives the copy an empty channel list, so callers
        /// must fill in the channels themselves; ComDataProcess builds its snapshots by hand
        /// instead.
        /// </summary>
        public object Clone()
        {
            OscilloscopeModel item = (OscilloscopeModel)this.MemberwiseClone();
            item.ListChanel = new List<SampleModel>();
            return item;
        }

    }
    /// <summary>
    /// 数据内容
    /// </summary>
    public class SampleModel 
    {
        /// <summary>
        /// 通道名称
        /// </summary>
        public int NameNum { get; set; }
        
        /// <summary>
        /// 通道地址
        /// </summary>
        public string Address { get; set; }
        /// <summary>
        /// 类型
        /// </summary>
        public string Signed { get; set; }
        /// <summary>
        /// 是否启用
        /// </summary>
        public bool IsChecked { get;set; }
        /// <summary>
        ///  数值
        /// </summary>
        public string Data { get; set; }
    }
}
