using System;

namespace Renrano.Shinebus.Helper
{
    /// <summary>
    /// Modbus委托
    /// </summary>
    public static class ModbusHelperAction
    {
        /// <summary>
        /// 写串口
        /// </summary>
        public static Action<byte[], int, int> WriteSerialPort;

        /// <summary>
        /// 接收界面串口
        /// </summary>
        public static Action<string> ReceivedSerialPort;

        /// <summary>
        /// 串口数据接收事件
        /// </summary>
        /// <param name="data"></param>
        public static void OnReceivedSerialPort(string data)
        {
            // Does nothing when no handler is attached.
            ReceivedSerialPort?.Invoke(data);
        }
    }

}
