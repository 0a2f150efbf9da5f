using System;
using System.Collections.Generic;

namespace ShineBus.SerialPortHelper
{
    /// <summary>
    /// 根据串口返回数据，封装为实体类
    /// </summary>
    public class IPMOSReceivedModel
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ChipID { get; set; }
        /// <summary>
        /// 第几组波形
        /// </summary>
        public int WaveIndex { get; set; }
        /// <summary>
        /// 波形ID
        /// </summary>
        public List<int> LstWaveID { get; set; }
        /// <summary>
        /// 数据
        /// </summary>
        public List<IPMOSChannelDataModel> LstData { get; set; }
        /// <summary>
        /// 采样率
        /// </summary>
        public int SampleRate { get; set; }
    }
    /// <summary>
    /// 每个通道的数据
    /// </summary>
    public class IPMOSChannelDataModel
    {
        /// <summary>
        /// This class does no conversion; the value is stored exactly as the code that fills it
        /// computes it.
        /// </summary>
        public Double DataValue { get; set; }
    }
    /// <summary>
    /// 所有通道的数据
    /// </summary>
    public class IPMOSChannelDataLListModel
    {
        /// <summary>
        /// Fixed to four channel fields per row, so a fifth channel has no place in this shape.
        /// </summary>
        public int Index { get; set; }
        public Double Channel1Data { get; set; }
        public Double Channel2Data { get; set; }
        public Double Channel3Data { get; set; }
        public Double Channel4Data { get; set; }
    }
    /// <summary>
    /// 生产测试指令封装模型
    /// </summary>
    public class ParaOrderModel
    {
        /// <summary>
        /// 读取地址
        /// </summary>
        public ushort Address { get; set; }
        /// <summary>
        /// 寄存器类型
        /// </summary>
        public byte RegisterType { get; set; }
        /// <summary>
        /// 读取寄存器数
        /// </summary>
        public int RegisterNum { get; set; }
        /// <summary>
        /// 设置值
        /// </summary>
        public int RealValue { get; set; }
    }
}
