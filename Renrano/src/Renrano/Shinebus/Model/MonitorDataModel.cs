namespace Renrano.Shinebus.Model
{
    /// <summary>
    /// 产品成功监控数据插入对象
    /// </summary>
    public class MonitorDataModel
    {
        /// <summary>
        /// 设备类型
        /// </summary>
        public string DeviceType { get; set; } // 设备类型

        /// <summary>
        /// 备注
        /// </summary>
        public string TagTitleRemark { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string TagRemark { get; set; }

        /// <summary>
        /// 是否被监控点监控
        /// </summary>
        public string Visible { get; set; }

        /// <summary>
        /// 设定值
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// 参数er
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 参数名
        /// </summary>
        public string ParaName { get; set; }

        /// <summary>
        /// 点表起始地址
        /// </summary>
        public string StartAdd { get; set; }

        /// <summary>
        /// 组名
        /// </summary>
        public string GroupName { get; set; }

        /// <summary>
        /// 功能码
        /// </summary>
        public string FCode { get; set; }

        /// <summary>
        /// 指令类型
        /// </summary>
        public string DataType { get; set; }

        /// <summary>
        /// En地址
        /// </summary>
        public string En { get; set; }

        /// <summary>
        /// 数据长度
        /// </summary>
        public string Count { get; set; }

        /// <summary>
        /// 字符串长度
        /// </summary>
        public string TW { get; set; }

        /// <summary>
        /// 点表倍数
        /// </summary>
        public string Ratio { get; set; }

        /// <summary>
        /// 参数单位
        /// </summary>
        public string Unit { get; set; }

        /// <summary>
        /// 标准格式 PID_M1_24_NRUN_CNT[uint16]+Value+单位+倍数+固定字符串
        /// </summary>
        public string TagString { get; set; }
    }
}
