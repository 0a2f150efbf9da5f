// HardwareEnum: the WMI classes HardwareInfo.GetHardwareInfo queries by name. Missing from the first
// commit; written from its caller, which keeps the values naming a "COM" port.
namespace ShineBus.SerialPortHelper
{
    public enum HardwareEnum
    {
        Win32_PnPEntity,
        Win32_SerialPort,
    }
}
