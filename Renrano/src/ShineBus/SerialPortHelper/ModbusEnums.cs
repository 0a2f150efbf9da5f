// Function codes and register parts the Modbus screens name. Missing from the first commit; written
// from their callers (Downloader; UC_DryConcentratedSetting; UC_TorbeVelTimeSettingItem's mode list).
namespace ShineBus.SerialPortHelper
{
    public enum ModbusFunctionType : byte
    {
        FuntionCode03 = 0x03,
        FuntionCode04 = 0x04,
        Set05 = 0x05,
        Set06 = 0x06,
    }

    /// <summary>
    /// 寄存器的高字节或低字节
    /// </summary>
    public enum SendByteType
    {
        Highbyte,
        Lowbyte,
    }

    /// <summary>
    /// 一个（16 位）或两个（32 位）寄存器
    /// </summary>
    public enum SendBytelength
    {
        length16,
        length32,
    }

    /// <summary>
    /// 优先模式下拉框的一项
    /// </summary>
    public class PrimeOrderClass
    {
        public int index { get; set; }
        public string name { get; set; }
    }
}
