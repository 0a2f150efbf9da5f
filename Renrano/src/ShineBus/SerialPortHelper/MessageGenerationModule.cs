// MessageGenerationModule: builds the Modbus RTU "write multiple registers" (0x10) frame. Missing from
// the first commit; written from its callers (Downloader.setTime/SettingArrayRegister, CommandProcesser,
// UC_DryConcentratedSetting, MainForm).
using System.Collections.Generic;
using System.Linq;
using Renrano.DuiHelpers;

namespace ShineBus.SerialPortHelper
{
    public static class MessageGenerationModule
    {
        /// <summary>
        /// 从站, 10, 起始地址, 寄存器个数, 字节数, 数据（高字节在前）, CRC（低字节在前）
        /// </summary>
        public static byte[] GetArrayDataWriteMessage(int slaveStation, ushort startAdr, IEnumerable<short> value)
        {
            var values = value.ToList();
            var data = new List<byte> { (byte)slaveStation, 0x10, (byte)(startAdr >> 8), (byte)startAdr, (byte)(values.Count >> 8), (byte)values.Count, (byte)(values.Count * 2) };
            foreach (short v in values)
            {
                data.Add((byte)(v >> 8));
                data.Add((byte)v);
            }
            data.AddRange(HelperCRC.GetCRC16(data.ToArray(), true));
            return data.ToArray();
        }
    }
}
