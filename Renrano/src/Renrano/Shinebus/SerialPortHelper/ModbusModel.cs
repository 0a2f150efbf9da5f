/*
 * Parses a raw Modbus frame of exactly eight bytes into device id, function code, big-endian
 * address and count, plus hex text for the CRC bytes and for the whole frame. A buffer of any
 * other length gives null. ToString shows only the function code and address, while getProperty
 * lists every field.
 */
using System;
using System.Linq;
using Renrano.DuiHelpers;

namespace Renrano.Shinebus.SerialPortHelper
{
    public class ModbusModel
    {
        private int device;//设备位
        private byte funcCode;
        private UInt16 _Count;
        private UInt16 _Address;
        private string _data;
        private string _CRC16;
        public override string ToString()
        {
            return string.Format("FuncCode: {0}, ", this.FuncCode) +
                string.Format("Address: {0} ", this.Address);
        }
        public string getProperty()
        {
            return string.Format("DeviceID: {0}, ", this.DeviceID) +
                string.Format("FuncCode: {0}, ", this.FuncCode) +
                string.Format("Address: {0}, ", this.Address) +
                string.Format("Count: {0}, ", this.Count) +
                "Data: " + this.Data + ", CRC16: " + this.CRC16;
        }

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

        public static ModbusModel Ananylse(byte[] buffer, bool FlagType = true)
        {
            // Stays null unless the length check below passes, so a 7- or 9-byte buffer returns
            // null.
            ModbusModel result = null;
            //Modbus协议报文最小为8
            if (buffer.Length == 8)
            {
                result = new ModbusModel();
                result.DeviceID = buffer[0];
                result.FuncCode = buffer[1];
                // High byte first: bytes 0x00 and 0x6B give 0 * 256 + 107 = 107.
                result.Address = (UInt16)(buffer[2] * 256 + buffer[3]);
                // Same big-endian rule; for example bytes 0x00 and 0x0A give a count of 10.
                result.Count = (UInt16)(buffer[4] * 256 + buffer[5]);
                // CRC16 is built by DuiHelperConvert from positions 6 and 7 and is not checked
                // against a CRC computed from the first six bytes. Data comes from the same helper
                // called with 0 and -1.
                result.CRC16 = DuiHelperConvert.ByteToHexStr(buffer, 6, 2);
                result.Data = DuiHelperConvert.ByteToHexStr(buffer, 0, -1);
                return result;
            }

            return result;

        }

    }

}
