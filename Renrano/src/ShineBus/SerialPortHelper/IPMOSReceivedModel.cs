/*
 * Plain property bags for sampled wave data and parameter requests. The first carries a chip, a
 * wave index, starting channel IDs, a sample rate and a list of values. The others are a
 * four-channel row with an index, and a parameter request with address, register type, count and
 * current value. None has behavior, and the lists are not initialized, so LstWaveID and LstData
 * stay null until assigned.
 */
using System;
using System.Collections.Generic;

namespace ShineBus.SerialPortHelper
{
    public class IPMOSReceivedModel
    {
        public int ChipID { get; set; }
        public int WaveIndex { get; set; }

        /// <summary>
        /// 此次初始通道ID
        /// </summary>
        public List<int> LstWaveID { get; set; }

        public List<IPMOSChannelDataModel> LstData { get; set; }

        /// <summary>
        /// 采样速率
        /// </summary>
        public int SampleRate { get; set; }
    }

    public class IPMOSChannelDataModel
    {
        public double DataValue { get; set; }
    }

    /// <summary>
    /// One row per sample index, holding one value for each of four channels.
    /// </summary>
    public class IPMOSChannelDataLListModel
    {
        public int Index { get; set; }
        public double Channel1Data { get; set; }
        public double Channel2Data { get; set; }
        public double Channel3Data { get; set; }
        public double Channel4Data { get; set; }
    }

    public class ParaOrderModel
    {
        /// <summary>
        /// 地址
        /// </summary>
        public ushort Address { get; set; }

        /// <summary>
        /// 寄存器类型,如果是读取就是读取的AO,AI,如果是设置就是写入的AO,
        /// 03 AO 块内 地址1
        /// 04 AI 
        /// </summary>
        public byte RegisterType { get; set; } = 0;

        /// <summary>
        /// 参数
        /// </summary>
        public int RegisterNum { get; set; }

        /// <summary>
        /// 当前值
        /// </summary>
        public int RealValue { get; set; }
    }
}
