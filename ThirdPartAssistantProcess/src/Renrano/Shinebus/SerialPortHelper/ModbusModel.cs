/*
 * Holds the fields of one Modbus request frame. Ananylse builds an instance only from an 8-byte
 * buffer and returns null for any other length. The properties are plain get/set wrappers over
 * private fields, with no validation.
 */
using System;

namespace Renrano.Shinebus.SerialPortHelper
{
    /// <summary>
    /// Modbus数据模型结构
    /// </summary>
    public class ModbusModel
    {
        private int device;//从站设备号
        private byte funcCode;//功能码
        private UInt16 _Count;//个数
        private UInt16 _Address;//寄存器地址
        private string _data;//完整数据
        private string _CRC16;//CRC校验码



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



        /// <summary>
        /// The layout is: byte 0 is the slave device, byte 1 is the function code, bytes 2–3 are
        /// the address, bytes 4–5 are the count, and bytes 6–7 are the CRC.
        /// </summary>
        public static ModbusModel Ananylse(byte[] buffer, bool FlagType = true)
        {

            ModbusModel mm = null;
            // Any buffer that is not exactly 8 bytes leaves mm null, so callers must check for
            // null.
            if (buffer.Length == 8)
            {
                // Address and count are read high byte first. For example, bytes 0x00 0x64 give
                // address 100, and 0x01 0x2C give count 300. CRC16 keeps the last two bytes as hex
                // text, and Data holds the whole frame as hex.
                mm = new ModbusModel
                {
                    DeviceID = buffer[0],
                    funcCode = buffer[1],
                    Address = (UInt16)(buffer[2] * 256 + buffer[3]),
                    Count = (UInt16)(buffer[4] * 256 + buffer[5]),
                    CRC16 = DuiHelpers.DuiHelperConvert.ByteToHexStr(buffer, 6, 2),
                    Data = DuiHelpers.DuiHelperConvert.ByteToHexStr(buffer),

                };
            }
           

            return mm;
        }
    }
}
