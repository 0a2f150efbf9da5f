/*
 * Pairs the bytes the server produced after handling received data with the send model that goes
 * with them, so both travel on together.
 */
using ShineBus.SerialPortHelper;

namespace Renrano.Shinebus.SerialPortHelper
{
    public class SubRecevied
    {
        /// <summary>
        /// 服务器收到数据后处理而产生的再次传递的参数
        /// </summary>
        public byte[] SubReceviedBytes { get; set; }
        /// <summary>
        /// 服务器收到数据后处理而产生的再次传递的SerialPortSendModel
        /// </summary>
        public ServerSerialPort.SerialPortSendModel SerialPortSendModel_SubRecevied { get; set; }

        /// <summary>
        /// Stores both references as given, with no null check and no copy of the array.
        /// </summary>
        public SubRecevied(byte[] subReceviedBytes, ServerSerialPort.SerialPortSendModel serialPortSendModel_SubRecevied)
        {
            SubReceviedBytes = subReceviedBytes;
            SerialPortSendModel_SubRecevied = serialPortSendModel_SubRecevied;
        }
    }

}
