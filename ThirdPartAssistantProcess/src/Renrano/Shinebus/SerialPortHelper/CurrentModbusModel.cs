/*
 * Mutable carrier that travels with a serial write and comes back with its reply. It holds the
 * sent frame, the caller's object, the resolve flag and the downloader UI name, which DeviceModel
 * reads to route and check the reply. Its Modbus fields are plain get/set wrappers over private
 * fields, with no validation.
 */
using System;

namespace Renrano.Shinebus.SerialPortHelper
{
    /// <summary>
    /// Modbus数据模型结构
    /// </summary>
    public class CurrentModbusModel
    {
        /// <summary>
        /// DeviceModel reads index 1 of this array as the sent function code when it filters
        /// replies.
        /// </summary>
        public byte[] ListToSendbytes { get; set; }
        public object obj = null;
        public bool IsToResolveArrayData { get; set; }
        public bool IsModbusProtocol { get; set; } = true;
        private int device;//从站设备号
        private byte funcCode;//功能码
        private UInt16 _Count;//个数
        private UInt16 _Address;//寄存器地址
        private string _data;//完整数据
        private string _CRC16;//CRC校验码

        /// <summary>
        /// Key into Downloader.DownloaderDic. DeviceModel ignores a reply whose name is not
        /// registered there.
        /// </summary>
        public string downloaderUIIDName { set; get; }

        /// <summary>
        /// 从站设备号
        /// </summary>
        public int DeviceID
        {
            set { device = value; }
            get { return device; }
        }


        /// <summary>
        /// 功能码
        /// </summary>
        public byte FuncCode
        {
            set { funcCode = value; }
            get { return funcCode; }
        }


        /// <summary>
        /// 个数
        /// </summary>
        public UInt16 Count
        {
            set { this._Count = value; }
            get { return this._Count; }
        }

        /// <summary>
        /// 寄存器地址
        /// </summary>
        public UInt16 Address
        {
            set { this._Address = value; }
            get { return this._Address; }
        }


        /// <summary>
        /// 完整数据
        /// </summary>
        public string Data
        {
            set { _data = value; }
            get { return _data; }
        }


        /// <summary>
        /// CRC16校验码
        /// </summary>
        public string CRC16
        {
            set { this._CRC16 = value; }
            get { return this._CRC16; }
        }

      
      

    }
}
