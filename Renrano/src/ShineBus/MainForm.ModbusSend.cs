/*
 * Builds Modbus request frames, sends them over a serial port, publishes a text log entry for each
 * frame, and decodes register values from hex-text receive buffers. Each send method lays out
 * device address, function code, a big-endian 16-bit register address, and a big-endian count or
 * value. It then appends the two CRC bytes that crcHL computes over everything before them. Sent
 * frames, and received frames via AdddataR, pass through AddData, which formats a tuple and raises
 * HelpAction.OnAfterAddData. The auto-test handlers load a test list from Excel, start autoTest or
 * autoTestSph on a worker thread, and share isAutoTestTesting and ctsAutoTest so that a second
 * click cancels the running test.
 */
#region using

using Renrano.Component.Cls;
using Renrano.Core;
using Renrano.Core.Interface;
using Renrano.DuiHelpers;
using Renrano.Shinebus.Helper;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using ShineBus.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO.Ports;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using static ShineBus.SerialPortHelper.CRCHelper;

#endregion using

namespace ShineBus
{
    public partial class MainForm : Form, IApplication
    {
        #region modbus发送
        /// <summary>
        /// Sends an 8-byte request on the form's serialPort1. Because of the unchecked casts, a
        /// negative short address still gives its 16-bit pattern: (short)-25536 becomes 0x9C 0x40,
        /// the same bytes as 40000. The id is parsed as decimal text; non-numeric text throws
        /// FormatException, and values above 255 wrap when cast to byte.
        /// </summary>
        private void modbusSend(string id, byte function, short addr, short length)
        {
            byte[] data = new byte[8];
            byte[] data1 = new byte[6];

            //设备地址
            data[0] = (byte)Convert.ToInt32(id);
            //功能指令
            data[1] = function;
            //起始寄存器地址
            data[2] = (byte)(addr >> 8);
            // Example: addr 0x1234 gives bytes 0x12 then 0x34, so the high byte goes first on the
            // wire.
            data[3] = (byte)(addr & 0xff);
            //数据长度
            data[4] = (byte)(length >> 8);
            data[5] = (byte)(length & 0xff);
            //crc校验
            Array.Copy(data, 0, data1, 0, 6);

            // The CRC is computed over the six header bytes only; data1 exists so the two empty
            // CRC slots are not included.
            string[] crc = crcHL(data1);

            // crcHL returns two hex strings, which are parsed back to bytes; crc[0] is sent before
            // crc[1].
            data[6] = (byte)Convert.ToInt32(crc[0], 16);
            data[7] = (byte)Convert.ToInt32(crc[1], 16);

            //发送8位命令
            if (serialPort1.IsOpen)
            {
                // The frame is written and logged only while the port is open; otherwise nothing
                // is sent and the user sees a port-not-open message.
                serialPort1.Write(data, 0, data.Length);
                // Passes the function code as decimal text in msg; AddData rebuilds its own
                // description from the bytes for most codes.
                AddData("S", data, 0, data[1].ToString());

                // The hyphenated hex form from BitConverter goes to the communication log only
                // when file recording is on; true marks the entry as outgoing.
                if (UC_RecordCommunicationLog.IsRecordFile)
                    UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(BitConverter.ToString(data), true);
            }
            else
            {
                ShinebusHelperMainUI.ShowInformationHandler(false, PubLangSer.Lang(Langs.PORT_NOT_OPEN)+"!");
            }
        }

        /// <summary>
        /// Builds the same 8-byte frame but does not touch serialPort1 and does not log it. The
        /// bytes go to whatever handler is attached to ModbusHelperAction.WriteSerialPort, and if
        /// none is attached nothing is sent.
        /// </summary>
        private void modbusSendModbusHelper(string id, byte function, short addr, short length)
        {
            byte[] data = new byte[8];
            byte[] data1 = new byte[6];

            //设备地址
            data[0] = (byte)Convert.ToInt32(id);
            //功能指令
            data[1] = function;
            //起始寄存器地址
            data[2] = (byte)(addr >> 8);
            data[3] = (byte)(addr & 0xff);
            //数据长度
            data[4] = (byte)(length >> 8);
            data[5] = (byte)(length & 0xff);
            //crc校验
            Array.Copy(data, 0, data1, 0, 6);

            string[] crc = crcHL(data1);

            data[6] = (byte)Convert.ToInt32(crc[0], 16);
            data[7] = (byte)Convert.ToInt32(crc[1], 16);

            ModbusHelperAction.WriteSerialPort?.Invoke(data, 0, data.Length);
        }

        /// <summary>
        /// Same frame as modbusSend, but the port is closed and reopened and both buffers are
        /// emptied before writing, so leftover bytes from earlier traffic cannot be mixed into the
        /// reply. It also passes the frame to modbusWriteShow.
        /// </summary>
        private void modbusSendModebusTest(string id, byte function, short addr, short length)
        {
            byte[] data = new byte[8];
            byte[] data1 = new byte[6];

            //设备地址
            data[0] = (byte)Convert.ToInt32(id);
            //功能指令
            data[1] = function;
            //起始寄存器地址
            data[2] = (byte)(addr >> 8);
            data[3] = (byte)(addr & 0xff);
            //数据长度
            data[4] = (byte)(length >> 8);
            data[5] = (byte)(length & 0xff);
            //crc校验
            Array.Copy(data, 0, data1, 0, 6);

            string[] crc = crcHL(data1);

            data[6] = (byte)Convert.ToInt32(crc[0], 16);
            data[7] = (byte)Convert.ToInt32(crc[1], 16);

            //发送8位命令
            if (serialPort1.IsOpen)
            {
                // Close then Open needs the port to be reopenable; a failure to reopen throws out
                // of this method after the port was closed.
                serialPort1.Close();
                serialPort1.Open();
                // Discards unread input so the next read starts with only the reply to this
                // request.
                serialPort1.DiscardInBuffer();
                serialPort1.DiscardOutBuffer();
                serialPort1.Write(data, 0, data.Length);
                AddData("S", data, 0, data[1].ToString());

                if (UC_RecordCommunicationLog.IsRecordFile)
                    UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(BitConverter.ToString(data), true);
                // Hands the sent frame to modbusWriteShow with true as its second argument, after
                // logging.
                modbusWriteShow(data, true);
            }
            else
            {
                ShinebusHelperMainUI.ShowInformationHandler(false, PubLangSer.Lang(Langs.PORT_NOT_OPEN)+"!");
            }
        }

        /// <summary>
        /// The serialPort1 parameter hides the form field of the same name, so this overload writes
        /// to and checks the port that the caller passes in.
        /// </summary>
        private void modbusSend(string id, byte function, short addr, short length, SerialPort serialPort1)
        {
            byte[] data = new byte[8];
            byte[] data1 = new byte[6];

            //设备地址
            data[0] = (byte)Convert.ToInt32(id);
            //功能指令
            data[1] = function;
            //起始寄存器地址
            data[2] = (byte)(addr >> 8);
            data[3] = (byte)(addr & 0xff);
            //数据长度
            data[4] = (byte)(length >> 8);
            data[5] = (byte)(length & 0xff);
            //crc校验
            Array.Copy(data, 0, data1, 0, 6);

            string[] crc = crcHL(data1);

            data[6] = (byte)Convert.ToInt32(crc[0], 16);
            data[7] = (byte)Convert.ToInt32(crc[1], 16);

            //发送8位命令
            if (serialPort1.IsOpen)
            {
                serialPort1.Write(data, 0, data.Length);
                AddData("S", data, 0, data[1].ToString());

                if (UC_RecordCommunicationLog.IsRecordFile)
                {
                    UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(BitConverter.ToString(data), true);
                    // Also raises the port-aware log event with the port itself, so listeners can
                    // tell which port carried the frame.
                    UC_RecordCommunicationLog.OnActionGetReceivedDataThroughSerialPort?.Invoke(BitConverter.ToString(data), serialPort1, true);
                }
            }
            else
            {
                ShinebusHelperMainUI.ShowInformationHandler(false, PubLangSer.Lang(Langs.PORT_NOT_OPEN)+"!");
            }
        }

        //EEPROM
        private void modbusSendEEprom(string id, byte function, short addr, short length)
        {
            // Builds a 9-byte frame with 0x40 inserted at index 1, which shifts the function code,
            // address and length one byte right. The CRC then covers the first seven bytes.
            byte[] data = new byte[9];
            byte[] data1 = new byte[7];

            //设备地址
            data[0] = (byte)Convert.ToInt32(id);
            //EEprom
            data[1] = 0x40;
            //功能指令
            data[2] = function;
            //起始寄存器地址
            data[3] = (byte)(addr >> 8);
            data[4] = (byte)(addr & 0xff);
            //数据长度
            data[5] = (byte)(length >> 8);
            data[6] = (byte)(length & 0xff);
            //crc校验
            Array.Copy(data, 0, data1, 0, 7);

            string[] crc = crcHL(data1);

            // The assignments run in reverse order, but crc[0] still lands at index 7 and crc[1]
            // at index 8, the same order as in the 8-byte frames.
            data[8] = (byte)Convert.ToInt32(crc[1], 16);
            data[7] = (byte)Convert.ToInt32(crc[0], 16);

            //发送9位命令
            if (serialPort1.IsOpen)
            {
                serialPort1.Write(data, 0, data.Length);
                // AddData reads byte 1 as the function code, so this log entry shows 40 in that
                // field rather than the function passed in.
                AddData("S", data, 0, data[1].ToString());

                if (UC_RecordCommunicationLog.IsRecordFile)
                    UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(BitConverter.ToString(data), true);
            }
            else
            {
                ShinebusHelperMainUI.ShowInformationHandler(false, PubLangSer.Lang(Langs.PORT_NOT_OPEN)+"!");
            }
        }

        /// <summary>
        /// Same 9-byte frame as the other EEPROM overload; only the open check and the write use
        /// the port passed in, which hides the field of the same name.
        /// </summary>
        private void modbusSendEEprom(string id, byte function, short addr, short length, SerialPort serialPort1)
        {
            byte[] data = new byte[9];
            byte[] data1 = new byte[7];

            //设备地址
            data[0] = (byte)Convert.ToInt32(id);
            //EEprom
            data[1] = 0x40;
            //功能指令
            data[2] = function;
            //起始寄存器地址
            data[3] = (byte)(addr >> 8);
            data[4] = (byte)(addr & 0xff);
            //数据长度
            data[5] = (byte)(length >> 8);
            data[6] = (byte)(length & 0xff);
            //crc校验
            Array.Copy(data, 0, data1, 0, 7);

            string[] crc = crcHL(data1);

            data[8] = (byte)Convert.ToInt32(crc[1], 16);
            data[7] = (byte)Convert.ToInt32(crc[0], 16);

            //发送9位命令
            if (serialPort1.IsOpen)
            {
                serialPort1.Write(data, 0, data.Length);
                AddData("S", data, 0, data[1].ToString());

                if (UC_RecordCommunicationLog.IsRecordFile)
                    UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(BitConverter.ToString(data), true);
            }
            else
            {
                ShinebusHelperMainUI.ShowInformationHandler(false, PubLangSer.Lang(Langs.PORT_NOT_OPEN)+"!");
            }
        }
        /// <summary>
        /// Overload for unsigned addresses: addr &gt;&gt; 8 on a ushort stays within 0 to 255, so
        /// addresses of 32768 and above need no negative short. For example, 40000 gives 0x9C 0x40.
        /// </summary>
        private void modbusSend(string id, byte function, ushort addr, short length)
        {
            byte[] data = new byte[8];
            byte[] data1 = new byte[6];

            //设备地址
            data[0] = (byte)Convert.ToInt32(id);
            //功能指令
            data[1] = function;
            //起始寄存器地址
            data[2] = (byte)(addr >> 8);
            data[3] = (byte)(addr & 0xff);
            //数据长度
            data[4] = (byte)(length >> 8);
            data[5] = (byte)(length & 0xff);
            //crc校验
            Array.Copy(data, 0, data1, 0, 6);

            string[] crc = crcHL(data1);

            data[6] = (byte)Convert.ToInt32(crc[0], 16);
            data[7] = (byte)Convert.ToInt32(crc[1], 16);

            //发送8位命令
            if (serialPort1.IsOpen)
            {
                serialPort1.Write(data, 0, data.Length);
                AddData("S", data, 0, data[1].ToString());

                if (UC_RecordCommunicationLog.IsRecordFile)
                    UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(BitConverter.ToString(data), true);
            }
            else
            {
                ShinebusHelperMainUI.ShowInformationHandler(false, PubLangSer.Lang(Langs.PORT_NOT_OPEN)+"!");
            }
        }
        #endregion

        #region send log
        /// <summary>
        /// Builds one log record and raises HelpAction.OnAfterAddData with it. Type "S" means sent
        /// and "R" means received. When data is not null it must hold at least two bytes, because
        /// byte 1 is read as the function code. When data is null, msg becomes the raw text and the
        /// description.
        /// </summary>
        public static void AddData(string type, byte[] data, int length, string msg)
        {
            string ModuleTypeName = type;
            string typeReal = "";//数据类型
            //类型类型说明
            string StrTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fffff");
            string StrDec = msg;
            string str = "";

            if (data != null)
            {
                for (int i = 0; i < data.Length; i++)
                {
                    // Each byte becomes two uppercase hex digits with no separator, so 01 03 00 0A
                    // becomes "0103000A".
                    str += data[i].ToString("X2");
                }

                string functionFlag = data[1].ToString("X2");
                typeReal = functionFlag;

                // 83, 84 and 86 are the Modbus exception forms of functions 03, 04 and 06, with
                // the high bit set; only these are reported as failures. Frames shorter than six
                // bytes keep msg as their description.
                if (!(functionFlag == "86" || functionFlag == "83" || functionFlag == "84"))
                {
                    if (data.Length >= 6)
                    {
                        // Received frames decode address and value only for function 06, whose
                        // reply echoes the address and the value written.
                        if (type == "R")
                        {
                            //地址  0
                            if (functionFlag == "06")
                            {
                                // Two bytes are combined big-endian and unsigned: bytes 0x01 0x2C
                                // give 300.
                                int Addr = data[2] * 256 + data[3];
                                int reg = data[4] * 256 + data[5];
                                StrDec = $"{functionFlag}:已接收-Addr:{Addr}-数值:{reg} ";
                            }
                            else
                            {
                                StrDec = functionFlag + "已接收";

                            }

                        }
                        else
                        {
                            // For sent frames, bytes 4 and 5 are a register count for reads but
                            // the written value for 06 and the register count for 10, which is why
                            // the label changes below.
                            int Addr = data[2] * 256 + data[3];
                            int reg = data[4] * 256 + data[5];

                            string strLenOrData = "Length";

                            if (functionFlag == "06" || functionFlag == "10")
                            {
                                strLenOrData = "设置值";
                            }

                            StrDec = $"{functionFlag}:已发送-Addr:{Addr}-{strLenOrData}:{reg}_ ";

                            // For function 10 the caller's msg replaces the numeric field whenever
                            // it is non-empty.
                            if (functionFlag == "10" && !string.IsNullOrEmpty(msg))
                            {
                                StrDec = $"{functionFlag}:已发送-Addr:{Addr}-{strLenOrData}:{msg}";
                            }
                        }
                    }

                }
                else
                {
                    // The other cases do not run for exception codes, so the entry shows only the
                    // code and the failure text.
                    StrDec = functionFlag + "发送失败";
                }


            }
            else
                str = msg;

            // The first tuple item is the literal text "ModuleTypeName", not the variable; the
            // last item is the form instance that ShinebusHelperMainUI holds.
            Tuple<string, string, string, string, string, string, object> tp =new Tuple<string, string, string, string, string, string,object>("ModuleTypeName", ModuleTypeName, typeReal, StrTime, str, StrDec,ShinebusHelperMainUI.ServerSerialPortMainForm);
            HelpAction.OnAfterAddData?.Invoke(tp);

            //增加与开放数据交互
        }

        /// <summary>
        /// Logs a received frame only when someone subscribes to OnAfterAddData. The log is built
        /// on a pool thread so that formatting does not block the caller. data must not be null
        /// here, because its Length is read once a subscriber exists.
        /// </summary>
        private void AdddataR(byte[] data)
        {
            if (HelpAction.OnAfterAddData != null && data.Length !=0)
            {
                // Because the task runs later, the caller must not reuse or change the array
                // afterwards, or the log may show the changed bytes.
                Task.Factory.StartNew(() =>
                {
                    if (data.Length > 2)
                    {
                        AddData("R", data, 0, data[1].ToString());
                    }
                });
            }
        }
        #endregion

        #region 多字节写
        /// <summary>
        /// Sends a Modbus function 10 write of num registers taken from the first num*2 bytes of
        /// data. data shorter than that throws IndexOutOfRangeException. If the port is closed,
        /// nothing is sent and no message is shown.
        /// </summary>
        public void modbusSend10(string id, short addr, short num, byte[] data)
        {
            // Example: num 2 gives recNum 4, so the frame is 9 + 4 = 13 bytes: seven header bytes,
            // four data bytes, then the CRC at indexes 11 and 12.
            int recNum = num * 2;

            byte[] data0 = new byte[9 + recNum];
            byte[] data1 = new byte[7 + recNum];

            //设备地址
            data0[0] = (byte)Convert.ToInt32(id);
            //功能指令
            data0[1] = 0x10;
            //起始寄存器地址
            data0[2] = (byte)(addr >> 8);
            data0[3] = (byte)(addr & 0xff);
            //数据长度
            data0[4] = (byte)(num >> 8);
            data0[5] = (byte)(num & 0xff);
            //接收数据字节数
            data0[6] = (byte)((num * 2));
            //接收数据域重组
            for (int i = 0; i < recNum; i++)
            {
                // Register bytes are copied in the order given; the caller must already have each
                // register in high-byte-first order.
                data0[7 + i] = data[i];
            }

            //数据赋值
            Array.Copy(data0, 0, data1, 0, 7 + recNum);
            // The CRC covers the header and the data, that is, everything except the last two
            // bytes.
            string[] crc = crcHL(data1);

            data0[7 + recNum] = (byte)Convert.ToInt32(crc[0], 16);
            data0[8 + recNum] = (byte)Convert.ToInt32(crc[1], 16);

            //发送
            if (serialPort1.IsOpen)
            {
                // Writes and logs the whole frame, including the CRC.
                serialPort1.Write(data0, 0, data0.Length);
                AddData("S", data0, 0, data0[1].ToString());

                if (UC_RecordCommunicationLog.IsRecordFile)
                    UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(BitConverter.ToString(data0), true);
            }
        }


        #endregion

        #region  十进制转换
        /// <summary>
        /// Reads a signed 16-bit register from a hex-text buffer, where each register is four hex
        /// characters. Indexes from 1000, 2000 and 3000 up select sDinputI, sDinputII and
        /// sDinputIII with the offset removed; lower indexes read sDinput. A buffer too short for
        /// the register gives 0.
        /// </summary>
        private int getInt16(int i)
        {
            int ans = 0;
            string str = "";

            str = sDinput;
            // The checks run from highest to lowest, so 3005 reads register 5 of sDinputIII rather
            // than matching the 1000 or 2000 branch.
            if (i >= 3000)
            {
                i = i - 3000;
                str = sDinputIII;
            }
            else if (i >= 2000)
            {
                i = i - 2000;
                str = sDinputII;
            }
            else if (i >= 1000)
            {
                i = i - 1000;
                str = sDinputI;
            }

            // Example: i = 2 needs at least 12 characters and reads characters 8 to 11.
            if (str.Length >= ((4 * i) + 4))
            {
                int ans1 = Convert.ToInt32(str.Substring(4 * i, 2), 16);
                int ans2 = Convert.ToInt32(str.Substring((4 * i) + 2, 2), 16);
                ans = ans1 * 256 + ans2;

                // Two's complement conversion: "FFFE" is 65534, which becomes -2.
                if (ans >= 32768) ans = ans - 65536;
            }
            else
            {
                ans = 0;
            }

            return ans;
        }

        /// <summary>
        /// Same signed 16-bit decode as getInt16, but it always reads the field a and has no index
        /// offsets.
        /// </summary>
        private int getInt16A(int i)
        {
            int ans = 0;

            if (a.Length >= ((4 * i) + 4))
            {
                int ans1 = Convert.ToInt32(a.Substring(4 * i, 2), 16);
                int ans2 = Convert.ToInt32(a.Substring((4 * i) + 2, 2), 16);
                ans = ans1 * 256 + ans2;

                if (ans >= 32768) ans = ans - 65536;
            }
            else
            {
                ans = 0;
            }

            return ans;
        }


        /// <summary>
        /// Unsigned form of getInt16A: "FFFE" stays 65534.
        /// </summary>
        private int getInt16AU(int i)
        {
            int ans = 0;

            if (a.Length >= ((4 * i) + 4))
            {
                int ans1 = Convert.ToInt32(a.Substring(4 * i, 2), 16);
                int ans2 = Convert.ToInt32(a.Substring((4 * i) + 2, 2), 16);
                ans = ans1 * 256 + ans2;
            }
            else
            {
                ans = 0;
            }

            return ans;
        }

        /// <summary>
        /// Reads a 32-bit value from two consecutive registers in a, high word first; "00010002"
        /// gives 65538. It needs eight hex characters from position 4*i, or it returns 0.
        /// </summary>
        private int getInt32A(int i)
        {
            int ans = 0;

            string str = a;

            if (a.Length >= ((4 * i) + 8))
            {
                int ans1 = Convert.ToInt32(str.Substring(4 * i, 2), 16);
                int ans2 = Convert.ToInt32(str.Substring((4 * i) + 2, 2), 16);
                int ans3 = ans1 * 256 + ans2;
                int ans4 = Convert.ToInt32(str.Substring((4 * i) + 4, 2), 16);
                int ans5 = Convert.ToInt32(str.Substring((4 * i) + 6, 2), 16);
                int ans6 = ans4 * 256 + ans5;
                // In the default unchecked context the product wraps, which gives signed 32-bit
                // results: "FFFFFFFF" gives 65535*65536 = -65536, plus 65535 = -1.
                ans = ans3 * 65536 + ans6;
            }
            else
            {
                ans = 0;
            }

            return ans;
        }

        /// <summary>
        /// 32-bit version of getInt16 with the same 1000, 2000 and 3000 buffer selection, high word
        /// first.
        /// </summary>
        private int getInt32(int i)
        {
            int ans = 0;

            string str = sDinput;
            if (i >= 3000)
            {
                i = i - 3000;
                str = sDinputIII;
            }
            else if (i >= 2000)
            {
                i = i - 2000;
                str = sDinputII;
            }
            else if (i >= 1000)
            {
                i = i - 1000;
                str = sDinputI;
            }

            if (str.Length >= ((4 * i) + 8))
            {
                int ans1 = Convert.ToInt32(str.Substring(4 * i, 2), 16);
                int ans2 = Convert.ToInt32(str.Substring((4 * i) + 2, 2), 16);
                int ans3 = ans1 * 256 + ans2;
                int ans4 = Convert.ToInt32(str.Substring((4 * i) + 4, 2), 16);
                int ans5 = Convert.ToInt32(str.Substring((4 * i) + 6, 2), 16);
                int ans6 = ans4 * 256 + ans5;
                ans = ans3 * 65536 + ans6;
            }
            else
            {
                ans = 0;
            }

            return ans;
        }

        /// <summary>
        /// Scales a signed 16-bit register by dividing it by ratio and formats the result as text.
        /// Example: raw 235 with ratio 10 gives "23.5".
        /// </summary>
        private string getInt16(int i, int ratio, int savePoint = 0)
        {
            int ans = 0;
            string ret = "";
            string str = "";

            str = sDinput;
            if (i >= 3000)
            {
                i = i - 3000;
                str = sDinputIII;
            }
            else if (i >= 2000)
            {
                i = i - 2000;
                str = sDinputII;
            }
            else if (i >= 1000)
            {
                i = i - 1000;
                str = sDinputI;
            }

            if (str.Length >= ((4 * i) + 4))
            {
                int ans1 = Convert.ToInt32(str.Substring(4 * i, 2), 16);
                int ans2 = Convert.ToInt32(str.Substring((4 * i) + 2, 2), 16);
                ans = ans1 * 256 + ans2;

                if (ans >= 32768) ans = ans - 65536;
            }
            else
            {
                ans = 0;
            }

            // Format is chosen by ratio: 1 gives no decimals, 100 gives two, and any other ratio
            // gives one unless savePoint is 2. Ratio 0 divides as a double, so it gives infinity
            // rather than an exception.
            if (ratio == 1)
                ret = (Convert.ToDouble(ans) / (ratio)).ToString("#0");
            else if (ratio == 100)
                ret = (Convert.ToDouble(ans) / (ratio)).ToString("#0.00");
            else
            {
                ret = (Convert.ToDouble(ans) / (ratio)).ToString("#0.0");
                // savePoint is only used on this branch, so it cannot change the format for ratio
                // 1 or 100.
                if (savePoint == 2) ret = (Convert.ToDouble(ans) / (ratio)).ToString("#0.00");
            }

            return ret;
        }

        /// <summary>
        /// 32-bit version of the scaled formatter, with the same buffer selection and two's
        /// complement wrap as getInt32. It has no savePoint, so any ratio other than 1 and 100
        /// always gives one decimal; 12345 with ratio 1000 gives "12.3".
        /// </summary>
        private string getInt32(int i, int ratio)
        {
            int ans = 0;
            string ret = "";

            string str = sDinput;

            if (i >= 3000)
            {
                i = i - 3000;
                str = sDinputIII;
            }
            else if (i >= 2000)
            {
                i = i - 2000;
                str = sDinputII;
            }

            else if (i >= 1000)
            {
                i = i - 1000;
                str = sDinputI;
            }

            if (str.Length >= ((4 * i) + 8))
            {
                int ans1 = Convert.ToInt32(str.Substring(4 * i, 2), 16);
                int ans2 = Convert.ToInt32(str.Substring((4 * i) + 2, 2), 16);
                int ans3 = ans1 * 256 + ans2;
                int ans4 = Convert.ToInt32(str.Substring((4 * i) + 4, 2), 16);
                int ans5 = Convert.ToInt32(str.Substring((4 * i) + 6, 2), 16);
                int ans6 = ans4 * 256 + ans5;
                ans = ans3 * 65536 + ans6;
            }
            else
            {
                ans = 0;
            }
            // Same format choice as the 16-bit overload without savePoint.
            if (ratio == 1)
                ret = (Convert.ToDouble(ans) / (ratio)).ToString("#0");
            else if (ratio == 100)
                ret = (Convert.ToDouble(ans) / (ratio)).ToString("#0.00");
            else
                ret = (Convert.ToDouble(ans) / (ratio)).ToString("#0.0");
            return ret;
        }


        #endregion

        /// <summary>
        /// Keeps BDCslct at 0 or above, because SelectedIndex is -1 when nothing is selected.
        /// </summary>
        private void comboBox21_SelectedIndexChanged(object sender, EventArgs e)
        {
            BDCslct = comboBox21.SelectedIndex;

            if (BDCslct < 0)
            {
                BDCslct = 0;
            }
        }

        /// <summary>
        /// Reads one register with bRead set, or writes sSetData scaled by ratio otherwise. It
        /// tries up to five times with a 150 ms wait, and reports through the fields result and
        /// texbox. The thread sleeps, so calling this on the UI thread freezes the form for up to
        /// 750 ms.
        /// </summary>
        private void setDataA(short addr, double ratio)
        {
            //设备地址
            string id = CommonHelper.DeviceAdd;

            if (bRead == true)
            {
                // Five attempts: i runs from 0 to 4, and the loop breaks early on the first reply
                // that passes the checks.
                for (int i = 0; i <= 4; i++)
                {
                    modbusSend(id, 0x03, addr, 1);
                    // Gives the device time to answer before sRecvDataText is read; the reply is
                    // taken as whatever has arrived by then.
                    System.Threading.Thread.Sleep(150);

                    string str = sRecvDataText();

                    // The reply must be exactly HT_TOPRIGHT characters of hex text; other lengths
                    // are treated as failures and retried.
                    if (str != null && str.Length == HT_TOPRIGHT)
                    {
                        string value = str.Substring(0, HT_LEFT);
                        byte[] aa = CRCHelper.strToHexByte(value);
                        string[] crc = crcHL(aa);
                        // The CRC sent by the device is compared with one recomputed over the
                        // first HT_LEFT characters, ignoring case and spaces at the ends.
                        string str1 = str.Substring(10, 4);
                        if (str != null && str1.Trim().ToUpper() == (crc[0] + crc[1]).Trim().ToUpper())
                        {
                            string strLenOrData = str.Substring(2, 2);
                            // Characters 2 and 3 hold the function code; an exception reply is
                            // retried.
                            if (!(strLenOrData == "86" || strLenOrData == "83" || strLenOrData == "84"))
                            {
                                int ans1 = Convert.ToInt32(str.Substring(6, 2), 16);
                                int ans2 = Convert.ToInt32(str.Substring(8, 2), 16);
                                int ans = ans1 * 256 + ans2;

                                // The sign conversion only runs for register 123 and only for
                                // values strictly above 32768, so 32768 itself stays positive.
                                if (ans > 32768 && addr == 123) ans = ans - 65536;

                                texbox = (Convert.ToDouble(ans) / ratio).ToString();
                                // Counts the digits after the decimal point; a value with no point
                                // counts as having none.
                                int sValue = texbox.IndexOf(".");
                                if (sValue < 0)
                                {
                                    sValue = texbox.Length;
                                }
                                int ii = texbox.Length - sValue - 1;

                                // More than two decimals are cut to one, except for ratio 0.05,
                                // whose check compares text. Example: 1 with ratio 3 gives
                                // 0.333..., which becomes "0.3".
                                if (ii > 2 && ratio.ToString() != "0.05")
                                {
                                    texbox = (Convert.ToDouble(ans) / ratio).ToString("#0.0");
                                }
                                result = "成功！";

                                break;
                            }
                        }
                    }
                }

                // If no attempt succeeded in this call, the text is set to the failure text and
                // the shown value is cleared.
                if (result == null || result == "")
                {
                    result = "失败！";
                    texbox = "";
                }
            }
            else
            {
                if (sSetData == null || sSetData == "" || (Convert.ToDouble(sSetData) > 65530))
                {
                    MessageBox.Show(label1.Text == "端口：" ? "请输入有效数值！" : "Please enter a value!");
                }
                else
                {
                    // Each attempt counts any non-null, non-exception reply as success, without
                    // the length or CRC checks that the read path uses.
                    for (int i = 0; i <= 4; i++)
                    {
                        // The scaled value is rounded and cast to short. For example, 23.5 with ratio 10 sends
                        // 235.
                        modbusSend(id, 0x06, addr, (short)(int)Math.Round(Convert.ToDouble(sSetData) * ratio));
                        // A scaled value above 32767 wraps to a negative short, but modbusSend
                        // still sends its 16-bit pattern: 40000 becomes -25536, which is sent as
                        // 0x9C 0x40.
                        System.Threading.Thread.Sleep(150);

                        string str = sRecvDataText();
                        if (str != null)
                        {
                            // A non-null reply shorter than four characters makes Substring throw.
                            string strLenOrData = str.Substring(2, 2);
                            if (!(strLenOrData == "86" || strLenOrData == "83" || strLenOrData == "84"))
                            {
                                result = "设置成功！";
                                texbox = sSetData;

                                break;
                            }
                        }

                        // On the fifth failed attempt the failure result is set, and the entered
                        // value is still shown.
                        if (i == 4)
                        {
                            result = "设置失败！";
                            texbox = sSetData;

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Empties the nine auto-test result labels; it runs in the auto-test finally block, so
        /// results are cleared when a test ends or is cancelled.
        /// </summary>
        private void clearDataAutoTest()
        {
            label229.Text = "";//1
            label180.Text = "";//2
            label224.Text = "";//3
            label184.Text = "";//4
            label183.Text = "";//5
            label186.Text = "";//6
            label182.Text = "";//7
            label188.Text = "";//8
            label181.Text = "";//9
        }

        /// <summary>
        /// Does the same steps as RunAutoTestAsync: it reloads the test list, then either cancels a
        /// running test or starts a new one. Any exception other than cancellation is written to
        /// the error log instead of being thrown.
        /// </summary>
        private async Task Button19_ClickAsync(object sender, EventArgs e)
        {
			try
			{
                string stringpath = Service.ProgramDir + "\\Config\\AutoUpdateVerSecDirectory\\AutoTestConfig.xlsx";
                // The workbook is read again on every click, so edits to the Excel file take
                // effect on the next start.
                List<(string, DataTable)> lstdb = stringpath.ReadFromExcelMultipleSheetWithName();
                foreach (var item in lstdb)
                {
                    // Each sheet replaces autoTestConfigs, so after the loop only the last sheet's
                    // rows remain.
                    autoTestConfigs = item.Item2.DataTableToList<AutoTestConfig>().ToList();
                    for (int i = 0; i < autoTestConfigs.Count; i++)
                    {
                        var data = autoTestConfigs[i];
                        // String.Split always returns at least one element, so every row gets
                        // listDevices. A null Device throws, and the outer catch logs it.
                        if (data.Device.Split(',').Length >0)
                        {
                            data.listDevices = data.Device.Split(',').ToList();
                        }
                    }
                }
                // A click while a test runs only asks it to stop; the running call's finally block
                // then resets the flag, the labels and the button text.
                if (isAutoTestTesting)
                {
                    ctsAutoTest?.Cancel();
                    UpdateButtonText(true);
                    return;
                }

                // A new test starts only when the button shows one of the Test captions, not the
                // Stop or Cancel caption.
                if (IsTestButtonClicked())
                {
                    lastLoggedSubStep = 0;
                    OpenSerialPortIfNeeded();

                    // A fresh token source is needed for each run, because a cancelled source
                    // cannot be reset; MonitorReceivedData reads this field.
                    ctsAutoTest = new CancellationTokenSource();
                    UpdateButtonText(true);

                    isAutoTestTesting = true;
                    try
                    {
                        if (CommonHelper.DeviceNow == "TL-X")
                        {
                            // The test runs on a pool thread, so the UI stays responsive and a
                            // second click can reach the cancel branch above.
                            await Task.Run(autoTest);
                        }
                        else
                        {
                            await Task.Run(autoTestSph);
                        }
                    }
                    catch (OperationCanceledException)
                    {
                    }
                    finally
                    {
                        // Runs after success, cancellation or failure, so the next click always
                        // sees the test as stopped.
                        isAutoTestTesting = false;
                        clearDataAutoTest();
                        UpdateButtonText(false);
                    }
                }
            }
			catch (Exception ex)
			{
                // Logs failures from reading the workbook, opening the port or running the test,
                // which would otherwise be lost from an async handler.
                DuiHelperLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Toggles the auto test in the same way as Button19_ClickAsync: it loads the config,
        /// cancels a run in progress, or starts autoTest for device "TL-X" and autoTestSph for any
        /// other device.
        /// </summary>
        private async Task RunAutoTestAsync()
        {
            try
            {
                string stringpath = Service.ProgramDir + "\\Config\\AutoUpdateVerSecDirectory\\AutoTestConfig.xlsx";
                List<(string, DataTable)> lstdb = stringpath.ReadFromExcelMultipleSheetWithName();
                foreach (var item in lstdb)
                {
                    autoTestConfigs = item.Item2.DataTableToList<AutoTestConfig>().ToList();
                    for (int i = 0; i < autoTestConfigs.Count; i++)
                    {
                        var data = autoTestConfigs[i];
                        if (data.Device.Split(',').Length > 0)
                        {
                            data.listDevices = data.Device.Split(',').ToList();
                        }
                    }
                }
                if (isAutoTestTesting)
                {
                    ctsAutoTest?.Cancel();
                    UpdateButtonText(true);
                    return;
                }

                if (IsTestButtonClicked())
                {
                    lastLoggedSubStep = 0;
                    OpenSerialPortIfNeeded();

                    ctsAutoTest = new CancellationTokenSource();
                    UpdateButtonText(true);

                    isAutoTestTesting = true;
                    try
                    {
                        if (CommonHelper.DeviceNow == "TL-X")
                        {
                            await Task.Run(autoTest);
                        }
                        else
                        {
                            await Task.Run(autoTestSph);
                        }
                    }
                    catch (OperationCanceledException)
                    {
                    }
                    finally
                    {
                        isAutoTestTesting = false;
                        clearDataAutoTest();
                        UpdateButtonText(false);
                    }
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// async void is needed for a WinForms event handler; the awaited method catches its own
        /// exceptions, so none reach the message loop.
        /// </summary>
        private async void button19_Click(object sender, EventArgs e)
        {
            await RunAutoTestAsync();
        }

        #region button19Click
        /// <summary>
        /// Accepts the simplified Chinese, traditional Chinese and English captions for Test.
        /// </summary>
        private bool IsTestButtonClicked()
        {
            return button19.Text == "测试" || button19.Text == "測試" || button19.Text == "Test";
        }

        /// <summary>
        /// If the first open attempt reports failure, it tries once more and does not check the
        /// second result.
        /// </summary>
        private void OpenSerialPortIfNeeded()
        {
            if(!ShinebusHelperMainUI.DeviceInstance.DicServerSerialPort[typeof(MainForm).Name].serialPortHelper.openSerial())
            {
                ShinebusHelperMainUI.DeviceInstance.DicServerSerialPort[typeof(MainForm).Name].serialPortHelper.openSerial();
            }
        }

        /// <summary>
        /// The caption language follows label233: Chinese captions when it shows the Chinese status
        /// text, English otherwise. Within Chinese, label1 showing "埠：" selects the traditional
        /// form of Test.
        /// </summary>
        private void UpdateButtonText(bool isStarting=true)
        {
            if (label233.Text == "测试状态：")
            {
                // true shows Stop while a test runs; false restores the Test caption.
                button19.Text = isStarting ? "停止" : (label1.Text != "埠：" ? "测试" : "測試");
            }
            else
            {
                button19.Text = isStarting ? "Cancel" : "Test";
            }
        }

        /// <summary>
        /// Runs action, usually a send, then returns the text collected from
        /// receivedSerialPortObservable in the first half-second window. It returns an empty string
        /// on the 10-second timeout, on cancellation or on any exception. With maxRetries at 1
        /// there is exactly one attempt.
        /// </summary>
        private async Task<string> MonitorReceivedData(Action action)
        {
            var timeout = TimeSpan.FromSeconds(10);
            int maxRetries = 1;
            int attempt = 0;
            while (attempt < maxRetries)
            {
                try
                {
                    // Cancellation is raised inside the try, so the catch below turns it into an
                    // empty result instead of passing it to the caller.
                    ctsAutoTest.Token.ThrowIfCancellationRequested();
                    action.Invoke();
                    // The timeout task completes with an empty string, so both tasks raced below
                    // give the same type.
                    var timeoutTask = Task.Delay(timeout).ContinueWith(t => string.Empty);
                    string receivedData = string.Empty;
                    
                    // Buffer emits a batch every 0.5 s, even an empty one, and Take(1) keeps only
                    // the first batch. So the data task usually completes about half a second
                    // after subscribing, holding whatever arrived in that window.
                    var dataTask = receivedSerialPortObservable
                    .Buffer(TimeSpan.FromSeconds(0.5))
                    .Select(eventArgs =>
                    {
                        receivedData += string.Join("", eventArgs);
                        return receivedData;
                    })
                    .Take(1)
                    .ToTask();
                    // Whichever task finishes first decides the result; the task that loses is not
                    // cancelled.
                    var completedTask = await Task.WhenAny(dataTask, timeoutTask);
                    if (completedTask == dataTask)
                    {
                        var data = await dataTask;
                        // Returns the captured accumulator, which holds the same text as the
                        // awaited result.
                        return receivedData ?? string.Empty;
                    }
                    if (++attempt >= maxRetries)
                    {
                        return string.Empty;
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are only written to debug output; the caller just sees an empty
                    // string.
                    System.Diagnostics.Debug.WriteLine($"发生异常：{ex.Message}");
                    if (++attempt >= maxRetries) return string.Empty;
                }
            }
            return string.Empty;
        }
        #endregion
    }
}
