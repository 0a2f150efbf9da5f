using System.IO.Ports;

namespace ShineBus.SerialPortHelper
{
}
