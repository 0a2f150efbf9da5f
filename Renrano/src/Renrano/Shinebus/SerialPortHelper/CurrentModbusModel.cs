/*
 * Holds the state for one Modbus request as plain mutable fields: the ServerSerialPort it belongs
 * to, a protocol flag that starts as true, the bytes to send, a flag for whether array data should
 * be resolved, and the frame fields (device id, function code, address, count, data and CRC as
 * text). It also carries an untyped obj that is passed along to conversion code. Every property is
 * a bare get/set over its backing field with no validation, so callers must fill in the values
 * before handing the object on.
 */
using System;
using ShineBus.SerialPortHelper;

namespace Renrano.Shinebus.SerialPortHelper
{
    public class CurrentModbusModel
    {


        #region InitObject
        /// <summary>
        /// Public field that is null until a caller assigns the port this request goes through.
        /// </summary>
        public ServerSerialPort serverSerialPort;
        #endregion
        #region Function
        public bool IsModbusProtocol { get; set; } = true;
        #endregion
        #region Param

        private byte[] _Listbyte;
        /// <summary>
        /// The getter returns the stored array itself rather than a copy, so any change a caller
        /// makes to it is seen by every other holder of this model.
        /// </summary>
        public byte[] ListToSendbytes
        {
            get { return this._Listbyte; }
            set { this._Listbyte = value; }
        }
        private bool _isToResolveArrayData;
        public bool IsToResolveArrayData
        {
            get { return this._isToResolveArrayData; }
            set { this._isToResolveArrayData = value; }
        }

        #endregion
        #region EventArgs 基本数据
        private int device;//设备位
        private byte funcCode;
        private UInt16 _Count;
        private UInt16 _Address;
        private string _data;
        private string _CRC16;
        /// <summary>
        /// Stored as an int with no range check, so values that do not fit in the single device
        /// byte of a frame are still accepted.
        /// </summary>
        public int DeviceID
        {
            get
            {
                return this.device;
            }
            set
            {
                this.device = value;
            }
        }

        public byte FuncCode
        {
            get
            {
                return this.funcCode;
            }
            set
            {
                this.funcCode = value;
            }
        }
        /// <summary>
        /// UInt16 limits both Count and Address to 0–65535.
        /// </summary>
        public UInt16 Count
        {
            get
            {
                return this._Count;
            }
            set
            {
                this._Count = value;
            }
        }
        public UInt16 Address
        {
            get
            {
                return this._Address;
            }
            set
            {
                this._Address = value;
            }
        }

        /// <summary>
        /// Data and CRC16 are kept as text, not bytes, and setting one never updates the other.
        /// </summary>
        public string Data
        {
            get
            {
                return this._data;
            }
            set
            {
                this._data = value;
            }
        }
        /// <summary>
        /// 校验码
        /// </summary>
        public string CRC16
        {
            get
            {
                return this._CRC16;
            }
            set
            {
                this._CRC16 = value;
            }
        }
        /// <summary>
        /// 下载uiidname
        /// </summary>
        public string downloaderUIIDName { get; set; }
        /// <summary>
        /// 在多线程转换部分，给一个参数用于里面的方法解析该类型在想要什么，以使另一段在做转换时，能做不同的要求
        /// </summary>
        public object obj = null;
        #endregion

    }

}
