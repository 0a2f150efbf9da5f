/*
 * Holds the parsed header of a DSP sample file: the sample frequency and the signals in
 * data-column order. It can render that header as readable text.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Selvatec
{
    /// <summary>
    /// 用于表述DSP采样数据文件存储格式；文件内容第一行：采样频率,每项信号地址(16进制)#信号类型，采用逗号隔开
    /// </summary>
    internal class DspDataSaveFileStruct
    {
        /// <summary>
        /// 采样频率
        /// </summary>
        public int SampleFrequency;
        /// <summary>
        /// 采样Dsp中的信号列表
        /// </summary>
        public List<SignalInfo> Signals;

        /// <summary>
        /// Signals starts empty so the loader can add to it directly.
        /// </summary>
        public DspDataSaveFileStruct()
        {
            Signals = new List<SignalInfo>();
        }

        public override string ToString()
        {
            StringBuilder strB = new StringBuilder();
            strB.AppendLine(String.Format("采用频率：{0}", SampleFrequency));
            if (Signals != null)
            {
                foreach (SignalInfo sn in Signals)
                {
                    // Each address prints as at least four hex digits, e.g. 418 as 01A2.
                    strB.AppendLine(String.Format("地址 {0} 的信号类型：{1}", sn.Address.ToString("X4"), sn.Type.ToString()));
                }
            }
            return strB.ToString();
        }
    }
}
