/*
 * Builds Modbus RTU frames for a slave on a named serial port, hands them to the Device's
 * PackDataProvider to send, and turns the replies it is given into MessageSenderModel events or
 * list callbacks. Request methods such as ReadSingleRegisterData, SetSingleData, SetiBit and
 * ReadArrayRegisterData first store the function code, register, ratio, read type and pending set
 * value in instance fields, then send. The constructor wires the OnResolve delegates to the
 * private parsers, and those parsers read the same fields when a reply arrives, so a reply is
 * decoded with whatever the most recent request left in them. Bit and low-byte writes run as
 * read-then-write: the read reply starts the write from inside the parser. Each instance can also
 * register itself in static dictionaries keyed by DownloaderID.
 */
using Renrano.Component.Cls;
using Renrano.Core;
using Renrano.Core.DataModel;
using Renrano.DuiHelpers;
using Renrano.Shinebus;
using Renrano.Shinebus.Model;
using Renrano.Shinebus.SerialPortHelper;
using ShineBus.Common;
using static ShineBus.Common.AllEvent;
using ShineBus.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace ShineBus.SerialPortHelper
{
    public class Downloader
    {
        public Action<string> ActionGetData;
        public string RegisterAddress;

        private byte FuntionCode = 3;/// 功能码
        private ushort DeviceID;/// ModBus地址
        private double Ratio;/// 比值
        private ReadType ReadResolveType;/// 写入和读取的方式
        /// <summary>
        /// Only SetiBit and SetiBLow8 set this to true. While it is true, a Bite or 低8位 read reply
        /// in ResolveSingleData goes on to write the changed register. ReadSingleRegisterData and
        /// SetSingleData clear it.
        /// </summary>
        private bool bread = false;
        /// <summary>
        /// The pending set value as text. It is copied into the Content of set-result messages, and
        /// in the read-then-write paths it is the new bit or low-byte value.
        /// </summary>
        private string SetData = "";

        /// <summary>
        /// Holds DicServerSerialPort and PackDataProvider. Every frame this class sends goes
        /// through it.
        /// </summary>
        public readonly Device deviceShinebus = null;
        /// <summary>
        /// ReadArrayRegisterData sets this, and ResolveArrayData passes it unchanged to
        /// OnReceivedListDataHandler. An array reply therefore carries the value from the most
        /// recent ReadArrayRegisterData call.
        /// </summary>
        public string strDic { get; set; } = "";

        #region SerialHelpeName  DownloaderID  UserControlName
        /// <summary>
        /// Defaults to the MainForm type name, which is the same fallback the constructor uses when
        /// no port name is given.
        /// </summary>
        private string _DeviceModelType = typeof(MainForm).Name;
        public string SerialHelpeName///PubSerialPortHelper的串口名称，可根据该名称取到串口。
        {
            get { return _DeviceModelType; }
            set { _DeviceModelType = value; }
        }

        public string DownloaderID { get; set; } = "";
        #endregion


        private string _userControlName;
        /// <summary>
        /// Setting this registers the instance under DownloaderID in both static dictionaries, so
        /// DownloaderID must already hold its final value. The first instance registered for an ID
        /// keeps the entry; later instances with the same ID are not added, although their
        /// _userControlName still changes.
        /// </summary>
        public string UserControlName
        {
            get
            {
                return _userControlName;

            }
            set
            {
                _userControlName = value;

                // Both dictionaries are created together on the first registration, so checking
                // DicSerialPortUIName for null decides for both.
                if (DicSerialPortUIName == null)
                {
                    DicSerialPortUIName = new Dictionary<string, string>();
                    DownloaderDic = new Dictionary<string, Downloader>();
                }
                if (!DicSerialPortUIName.ContainsKey(DownloaderID))
                {
                    DicSerialPortUIName.Add(DownloaderID, _userControlName);
                    DownloaderDic.Add(DownloaderID, this);
                }
            }

        }

        /// <summary>
        /// Static maps from DownloaderID to the user-control name and to the Downloader instance.
        /// They are filled by the UserControlName setter and shared by all instances.
        /// </summary>
        public static Dictionary<string, string> DicSerialPortUIName;
        public static Dictionary<string, Downloader> DownloaderDic;


        /// <summary>
        /// OverTimeRepeatTimes全局通讯重复次数，经常不通时修改默认值
        /// </summary>
        public int OverTimeRepeatTimes { get; set; } = 7;

        public Func<object> Action = null;

        /// <summary>The AutoCal step that also takes the hex reply of a custom Modbus send as its output_value; null for none.</summary>
        public object SendModbusDataEndPas = null;

        public Action<ServerSerialPort.SerialPortSendModel, string> OnReceivedErrorHandler;

        public Action<ServerSerialPort.SerialPortSendModel, List<int>, int, bool, string> OnResolveArrayData;

        public Action<ServerSerialPort.SerialPortSendModel, List<int>, int, bool, string> OnResolveArrayDataAction;
        public Action<ServerSerialPort.SerialPortSendModel, string, string, bool, Object> OnResolveSingle;

        public Action<ServerSerialPort.SerialPortSendModel, byte[], string, bool> OnResolveRecordfile;

        public Action<ServerSerialPort.SerialPortSendModel, string, bool, Object> OnResolveSet10;

        /// <summary>
        /// Raised with a MessageSenderModel for single-register reads, set echoes, time writes and
        /// record-file replies. Flag text such as "Read succeed" or "Set Unsucceed" gives the
        /// outcome, because several failure messages still carry SenderState.Succeed.
        /// </summary>
        public event SendEventHandler<MessageSenderModel> OnReseiveSingleDataHandler;

        /// <summary>
        /// 触发数据接操作
        /// </summary>
        public event Action<ServerSerialPort.SerialPortSendModel, List<int>, ushort, string, bool, string> OnReceivedListDataHandler;

        /// <summary>
        /// 获取当前RS485下载器
        /// </summary>
        /// <param name="ShinebusDevice"></param>
        /// <param name="downloaderName"></param>
        /// <param name="uiname"></param>
        /// <param name="sppName"></param>
        public Downloader(Device ShinebusDevice, string downloaderName, string uiname = null, string sppName = null)
        {
            // DownloaderID is assigned before UserControlName because the setter uses it as the
            // dictionary key. With a null uiname the instance is not registered at all. A null
            // sppName falls back to the MainForm type name, and that name is then used to look up
            // the port entry in DicServerSerialPort.
            deviceShinebus = ShinebusDevice;
            DownloaderID = downloaderName;
            if (uiname != null) UserControlName = uiname;
            if (sppName == null) sppName = typeof(MainForm).Name;
            SerialHelpeName = sppName;

            var spHelp = deviceShinebus.DicServerSerialPort[SerialHelpeName].serialPortHelper;

            // These four delegates are the entry points for replies, and invoking them reaches the
            // matching private parsers below.
            OnResolveArrayData += ResolveArrayData;
            OnResolveSingle += ResolveSingleData;
            OnResolveRecordfile += ResolveeRecordFile;
            OnResolveSet10 += ResolveSingleSetText;
        }


        #region Modbus通讯
        /// <summary>
        /// (String Id, int Addr, int iLength)///01功能码
        /// </summary>
        private byte[] ModbusSend(string key, string id, byte function, ushort addr, short length, bool isToAnalysisArray = true, object obj = null)
        {
            try
            {
                // Frame layout: slave id, function, register high and low, a 16-bit count or value
                // high and low, then two CRC bytes. Example: id "1", function 3, addr 0x0102,
                // length 2 gives 01 03 01 02 00 02 followed by the CRC. A negative length goes out
                // as its two's-complement bits, so -1 becomes FF FF.
                byte[] byStr = new byte[8];
                byte[] byteTab = new byte[6];
                // Convert.ToInt32 throws on a non-numeric id, and the catch handles it. In the
                // default unchecked context the byte cast keeps only the low eight bits, so "257"
                // becomes 1.
                byStr[0] = (byte)Convert.ToInt32(id);//slaveID检测仪地址码
                byStr[1] = function;//读功能码  
                byStr[2] = (byte)(addr >> 8);//寄存器高地址
                byStr[3] = (byte)(addr & 0xff);//寄存器低地址

                byStr[4] = (byte)(length >> 8);//读取数量高地址     
                byStr[5] = (byte)(length & 0xff);//读取数量低地址

                // The CRC covers only the six header bytes, so they are copied out and CRCHL never
                // sees the empty CRC slots.
                Array.Copy(byStr, 0, byteTab, 0, 6);
                string[] sCRCHL = CRCHelper.CRCHL(byteTab);
                // CRCHL returns two hex strings; the first goes into byte 6 and the second into
                // byte 7.
                byStr[6] = (byte)Convert.ToInt32(sCRCHL[0], 16);
                byStr[7] = (byte)Convert.ToInt32(sCRCHL[1], 16);
                // The frame is passed to PackDataProvider with the key, DownloaderID, register,
                // length, analysis flag and obj. The return value is the same array. On an
                // exception the method logs it and returns null; if the exception came before this
                // call, nothing was handed over.
                deviceShinebus.PackDataProvider(key, DownloaderID, id, function, addr, byStr, length, true, isToAnalysisArray, obj);
                return byStr;
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
                return null;
            }
        }
        /// <summary>
        /// Builds the same eight-byte frame as ModbusSend but only returns it and sends nothing.
        /// Being static, it needs no device or port. It returns null after a logged exception.
        /// </summary>
        public static byte[] ModbusSendPack(string id, byte function, ushort addr, short length, bool isToAnalysisArray = true, object obj = null)
        {
           
            try
            {
                byte[] byStr = new byte[8];
                byte[] byteTab = new byte[6];
                byStr[0] = (byte)Convert.ToInt32(id);//slaveID检测仪地址码
                byStr[1] = function;//读功能码  
                byStr[2] = (byte)(addr >> 8);//寄存器高地址
                byStr[3] = (byte)(addr & 0xff);//寄存器低地址

                byStr[4] = (byte)(length >> 8);//读取数量高地址     
                byStr[5] = (byte)(length & 0xff);//读取数量低地址

                Array.Copy(byStr, 0, byteTab, 0, 6);
                string[] sCRCHL = CRCHelper.CRCHL(byteTab);
                byStr[6] = (byte)Convert.ToInt32(sCRCHL[0], 16);
                byStr[7] = (byte)Convert.ToInt32(sCRCHL[1], 16);

                return byStr;
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
                return null;
            }
        }
        /// <summary>
        /// 06功能码
        /// </summary>
        private void ModbusSendUshort(string key, string id, byte function, ushort addr, ushort length, bool arry = true, object obj = null)
        {
            try
            {
                // Builds the same frame as ModbusSend, but the value is unsigned, so numbers up to
                // 65535 go out directly: 40000 becomes 9C 40. Unlike ModbusSend, it passes 0 as
                // the length to PackDataProvider and does not return the frame.
                byte[] byStr = new byte[8];
                byte[] byteTab = new byte[6];
                byStr[0] = (byte)Convert.ToInt32(id);//slaveID检测仪地址码
                byStr[1] = function;//读功能码  
                byStr[2] = (byte)(addr >> 8);//寄存器高地址
                byStr[3] = (byte)(addr & 0xff);//寄存器低地址

                byStr[4] = (byte)(length >> 8);//读取数量高地址     
                byStr[5] = (byte)(length & 0xff);//读取数量低地址

                Array.Copy(byStr, 0, byteTab, 0, 6);
                string[] sCRCHL = CRCHelper.CRCHL(byteTab);
                byStr[6] = (byte)Convert.ToInt32(sCRCHL[0], 16);
                byStr[7] = (byte)Convert.ToInt32(sCRCHL[1], 16);
                deviceShinebus.PackDataProvider(key, DownloaderID, id, function, addr, byStr, 0, true, arry, obj);
                return;
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
                return;
            }
        }
        /// <summary>
        /// 06功能码
        /// </summary>
        public byte[] ModbusSendUshortGetByListBytes(string key, string id, byte function, ushort addr, ushort length, bool arry = true)
        {
            // Builds the frame without sending it. The buffer is allocated outside the try, so
            // after an exception the caller gets the partly filled eight-byte array instead of
            // null.
            byte[] byStr = new byte[8];
            try
            {
                byte[] byteTab = new byte[6];
                byStr[0] = (byte)Convert.ToInt32(id);//slaveID检测仪地址码
                byStr[1] = function;//读功能码  
                byStr[2] = (byte)(addr >> 8);//寄存器高地址
                byStr[3] = (byte)(addr & 0xff);//寄存器低地址

                byStr[4] = (byte)(length >> 8);//读取数量高地址     
                byStr[5] = (byte)(length & 0xff);//读取数量低地址

                Array.Copy(byStr, 0, byteTab, 0, 6);
                string[] sCRCHL = CRCHelper.CRCHL(byteTab);
                byStr[6] = (byte)Convert.ToInt32(sCRCHL[0], 16);
                byStr[7] = (byte)Convert.ToInt32(sCRCHL[1], 16);
                return byStr;
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
                return byStr;
            }
        }

        /// <summary>
        /// 发送自定义通信数据
        /// </summary>
        public void SendCustomDataMethod(string key, byte[] data, bool typeSende = true, bool arry = true, object obj = null)
        {
            // An empty array sends nothing, and a null array throws NullReferenceException here.
            // The frame is passed exactly as given, with slave "0", function 0, register 0 and
            // length 0 in the other arguments.
            if (data.Length == 0)
            {
                return;
            }
            deviceShinebus.PackDataProvider(key, DownloaderID, "0", 0, 0, data, 0, typeSende, arry, obj);
        }

        /// <summary>
        /// 设置寄存器的某些位
        /// </summary>
        /// <param name="rcvd">原有数据</param>
        /// <param name="SetData">设置的数据（设置的数据，模拟量使用他的倍率）</param>
        /// <param name="iBit"></param>
        private void SetdataBite(ref string rcvd, string SetData, int iBit)
        {
            // Called from the Bite read reply. It rebuilds the register from hex chars 6-9 of that
            // reply, sets bit iBit to 1 when SetData parses to 1 and to 0 for any other number,
            // and writes the result with 06 to RegisterAddress on slave DeviceID. FuntionCode
            // becomes Set06 first, so the echo resolved by ResolveSingleData is passed on to
            // ResolveSingleSetText. Example: a read of 0x0005 with iBit 1 and SetData "1" writes
            // 0x0007.
            FuntionCode = (byte)ModbusFunctionType.Set06;
            ReadResolveType = ReadType.Bite;
            var bin = Convert.ToInt32(rcvd.Substring(6, 2), 16);
            var bin1 = Convert.ToInt32(rcvd.Substring(8, 2), 16);
            var alldata = bin * 256 + bin1;
            int dataset;
            if (Convert.ToInt32(SetData) == 1)
            {
                dataset = 1;
            }
            else
            {
                dataset = 0;
            }

            // setBit returns at most 16 bits. The short cast makes values of 0x8000 and above
            // negative, but ModbusSend writes the same two bytes either way.
            short allset = (short)setBit(alldata, iBit, dataset);
            // Ratio carries the bit index into the set-result message.
            Ratio = iBit;
            ModbusSend(SerialHelpeName, DeviceID.ToString(), (byte)ModbusFunctionType.Set06, ushort.Parse(RegisterAddress), allset);
        }

        /// <summary>
        /// Receives the register's current high byte as decimal text (from readResolveA02H with
        /// ratio 1) and keeps it as the high byte. SetData times iBit becomes the low byte.
        /// Example: register 0x1234, SetData "5" and iBit 1 give 18*256+5 = 0x1205, written with 06
        /// to Addstart on slave DeviceID. A product above 255 carries into the high byte.
        /// </summary>
        private void SetdataLow8(string rcvd, ushort Addstart, string SetData, int iBit)
        {
            FuntionCode = (byte)ModbusFunctionType.Set06;

            ReadResolveType = ReadType.低8位;

            var regVValue = int.Parse(rcvd);
            short dataset = Convert.ToInt16(double.Parse(SetData) * iBit);

            int allset = regVValue * 256 + dataset;
            Ratio = iBit;
            ModbusSend(SerialHelpeName, DeviceID.ToString(), (byte)ModbusFunctionType.Set06, Addstart, (short)allset);
        }
        #endregion

        #region 解析通讯数据
        /// <summary>
        /// Takes the set reply as hex text, with the function code in chars 2-3. On success, 05 and
        /// 06 replies raise an event only if the stored FuntionCode matches, while a 10 reply is
        /// reported whatever FuntionCode holds. Any other code raises nothing. RegisterAddress is
        /// overwritten from the reply's address field in chars 4-7. On failure it raises "Set
        /// Unsucceed" named by DeviceID.
        /// </summary>
        private void ResolveSingleSetText(ServerSerialPort.SerialPortSendModel serialPortSendModel, string ArryTrue, bool arg2, object obj)
        {
            #region Swith
            if (arg2)
            {
                var ss = ArryTrue.Substring(2, 2);
                byte[] scrash1 = DuiHelperConvert.StrToHexByte(ArryTrue);
                RegisterAddress = DuiHelperConvert.TwoByteToInt(ArryTrue.Substring(4, 4)).ToString();

                if (FuntionCode == (byte)ModbusFunctionType.Set06 && ss == "06")
                {
                    // For 05 and 06 replies, bytes 4-5 echo the value written, and it is sent as
                    // OriginalContent; bytes 12 05 give 4613.
                    var GetBigReglve = scrash1[4] * 256 + scrash1[5];
                    MessageSenderModel rtn111 = new MessageSenderModel
                    {
                        Name = RegisterAddress.ToString(),
                        Flag = "Set succeed",
                        Content = SetData,
                        OriginalContent = GetBigReglve.ToString(),
                        State = SenderState.Succeed,
                        Ratio = Ratio,
                        Function = (int)ModbusFunctionType.Set06,
                        obj = obj,
                    };
                    OnReseiveSingleDataHandler?.Invoke(this, new SendEventArgs(rtn111));
                }

                if (FuntionCode == (byte)ModbusFunctionType.Set05 && ss == "05")
                {
                    var Current = scrash1[4] * 256 + scrash1[5];
                    MessageSenderModel rtn111 = new MessageSenderModel
                    {
                        Name = RegisterAddress.ToString(),
                        Flag = "Set succeed",
                        Content = SetData,
                        OriginalContent = Current.ToString(),
                        State = SenderState.Succeed,
                        Ratio = Ratio,
                        Function = (int)ModbusFunctionType.Set05,
                        obj = obj,
                    };
                    OnReseiveSingleDataHandler?.Invoke(this, new SendEventArgs(rtn111));
                }

                if (ss == "10")////解析设置10功能码
                {
                    MessageSenderModel rtn111 = new MessageSenderModel()
                    {
                        Name = RegisterAddress.ToString(),
                        Flag = "Set succeed",
                        Content = SetData,
                        State = SenderState.Succeed,
                        Ratio = Ratio,
                        Function = 10,
                        obj = obj,
                    };
                    OnReseiveSingleDataHandler?.Invoke(this, new SendEventArgs(rtn111));
                }
            }
            #endregion
            else
            {
                MessageSenderModel rtn11011 = new MessageSenderModel
                {
                    Name = DeviceID.ToString(),
                    Flag = "Set Unsucceed",
                    Content = "",
                    State = SenderState.Succeed,
                    Ratio = Ratio
                };
                OnReseiveSingleDataHandler?.Invoke(this, new SendEventArgs(rtn11011));
            }
        }

        /// <summary>
        /// 返回单个rcvd数据
        /// </summary>
        private void ResolveSingleData(ServerSerialPort.SerialPortSendModel serialPortSendModel, string Code, string rcvd, bool arg2, object obj)
        {
            try
            {
                // The decision uses the stored FuntionCode, not the code in the reply. Read codes
                // 03, 04, 0x39, 0x20 and 0x40-0x47 are decoded here. A stored Set06 sends the
                // reply on to ResolveSingleSetText, and any other code is dropped.
                var isDo = FuntionCode == (byte)ModbusFunctionType.FuntionCode03 ||
                    FuntionCode == (byte)ModbusFunctionType.FuntionCode04 ||
                    FuntionCode == 0x39 ||
                    FuntionCode == 0x20 ||
                    (FuntionCode >= 0x40 && FuntionCode <= 0x47);

                if (isDo)
                {
                    if (arg2)
                    {
                        string text = "";
                        // Codes 0x40-0x47 are not decoded. The raw reply goes out as
                        // OriginalContent with empty Content, and the method returns before the
                        // read-type switch.
                        if (FuntionCode >= 0x40 && FuntionCode <= 0x47)
                        {
                            MessageSenderModel rtnRaw = new MessageSenderModel
                            {
                                Name = DeviceID.ToString(),
                                Flag = "Read succeed",
                                Content = text,
                                OriginalContent = rcvd,
                                State = SenderState.Succeed,
                                Ratio = Ratio,
                                obj = obj
                            };
                            OnReseiveSingleDataHandler?.Invoke(this, new SendEventArgs(rtnRaw));
                            return;
                        }
                        // The stored ReadResolveType picks the decoder. Each decoder reads hex
                        // text in which chars 6-9 hold the first data register, after slave,
                        // function and byte count. Ratio is the divisor, except for Bite, where it
                        // is the bit index.
                        switch (ReadResolveType)
                        {
                            /*单Bit位*/
                            case ReadType.Bite:
                                {
                                    text = readResolveBite((int)Ratio, ref rcvd);
                                    // Read-then-write for one bit, started by SetiBit. After the
                                    // 100 ms pause the bit is written, and the read message below
                                    // is still raised with the value that was read.
                                    if (bread)
                                    {
                                        Thread.Sleep(100);
                                        SetdataBite(ref rcvd, SetData, (int)Ratio);
                                    }
                                }
                                break;
                            /*低8位*/
                            case ReadType.低8位:
                                {
                                    text = readResolveA02L(Ratio, ref rcvd);

                                    // Started by SetiBLow8. text is replaced by the current high
                                    // byte, and SetdataLow8 combines it with the new low byte. The
                                    // message below then carries that high byte as Content.
                                    if (bread)
                                    {
                                        text = readResolveA02H(1, ref rcvd);
                                        Thread.Sleep(200);
                                        SetdataLow8(text, ushort.Parse(RegisterAddress), SetData, (int)Ratio);
                                    }
                                }
                                break;
                            /*高8位*/
                            case ReadType.高8位:
                                {
                                    text = readResolveA02H(Ratio, ref rcvd);
                                }
                                break;
                            /*整体数据*/
                            case ReadType.数据:
                                {
                                    text = readResolveData16(Ratio, ref rcvd);
                                }
                                break;
                            /*两地址拼接数据*/
                            case ReadType.A:
                                {
                                    text = readResolveA(DeviceID, Ratio, ref rcvd);
                                }
                                break;
                            /*带1000的*/
                            case ReadType.十位1000:
                                {
                                    text = readResolve1000(DeviceID, ref rcvd);
                                }
                                break;
                            /*电量*/
                            case ReadType.电量:
                                {
                                    text = readElectricalEnergy(Ratio, ref rcvd);
                                }
                                break;
                            case ReadType.其他四位:
                                {
                                    text = readResolveA32(Ratio, ref rcvd);
                                }
                                break;
                            case ReadType.单行刷新GYL:// Modbus 更新
                                {
                                    text = readResolveSingle(ref rcvd, 0);
                                }
                                break;
                            case ReadType.时分秒年月日:
                                // 解析时分秒年月日到字符串
                                switch (DeviceID)
                                {
                                    case 45:
                                        string year = Convert.ToInt32(rcvd.Substring(6, 4), 16).ToString();
                                        string moth = Convert.ToInt32(rcvd.Substring(10, 4), 16).ToString().Length == 1 ? "0" + Convert.ToInt32(rcvd.Substring(10, 4), 16).ToString() : Convert.ToInt32(rcvd.Substring(10, 4), 16).ToString();
                                        string day = Convert.ToInt32(rcvd.Substring(14, 4), 16).ToString().Length == 1 ? "0" + Convert.ToInt32(rcvd.Substring(14, 4), 16).ToString() : Convert.ToInt32(rcvd.Substring(14, 4), 16).ToString();
                                        string HH = Convert.ToInt32(rcvd.Substring(18, 4), 16).ToString().Length == 1 ? "0" + Convert.ToInt32(rcvd.Substring(18, 4), 16).ToString() : Convert.ToInt32(rcvd.Substring(18, 4), 16).ToString();
                                        string mm = Convert.ToInt32(rcvd.Substring(22, 4), 16).ToString().Length == 1 ? "0" + Convert.ToInt32(rcvd.Substring(22, 4), 16).ToString() : Convert.ToInt32(rcvd.Substring(22, 4), 16).ToString();
                                        string ss = Convert.ToInt32(rcvd.Substring(26, 4), 16).ToString().Length == 1 ? "0" + Convert.ToInt32(rcvd.Substring(26, 4), 16).ToString() : Convert.ToInt32(rcvd.Substring(26, 4), 16).ToString();
                                        text = year + "-" + moth + "-" + day + " " + HH + ":" + mm + ":" + ss;
                                        break;
                                }

                                break;
                            default:
                                break;
                        }
                        // Built for every read that gets this far, including unmatched read types,
                        // which leave Content empty.
                        MessageSenderModel rtn = new MessageSenderModel
                        {
                            Name = DeviceID.ToString(),
                            Flag = "Read succeed",
                            Content = text,
                            OriginalContent = rcvd,
                            State = SenderState.Succeed,
                            Ratio = Ratio,
                            obj = obj
                        };
                        OnReseiveSingleDataHandler?.Invoke(this, new SendEventArgs(rtn));
                    }
                    else
                    {
                        // The failure message keeps State Succeed. Only Flag "Read Unsucceed" and
                        // the empty contents mark the failure.
                        MessageSenderModel rtń = new MessageSenderModel
                        {
                            Name = DeviceID.ToString(),
                            Flag = "Read Unsucceed",
                            Content = "",
                            OriginalContent = "",
                            State = SenderState.Succeed,
                            Ratio = Ratio,
                            obj = obj
                        };
                        OnReseiveSingleDataHandler?.Invoke(this, new SendEventArgs(rtń));
                    }
                }
                else if (FuntionCode == (byte)ModbusFunctionType.Set06)
                {
                    ResolveSingleSetText(serialPortSendModel, rcvd, arg2, obj);
                }
            }
            catch (Exception ex)
            {
                // Parse errors, such as a reply too short for Substring, are logged and swallowed
                // here.
                DuiHelperLog.WriteErrorLog(ex);
            }//返回失败
        }

        /// <summary>
        /// 03功能码
        /// </summary>
        private void ResolveArrayData(ServerSerialPort.SerialPortSendModel serialPortSendModel, List<int> ReceivedListDatas, int Address, bool arg3, string sRecvFunCode)
        {
            try
            {
                //显示数据
                OnReceivedListDataHandler?.Invoke(serialPortSendModel, ReceivedListDatas, (ushort)Address, strDic, false, sRecvFunCode);
                // After the list is forwarded, the Langs.获取数据成功 text with "!" is shown through
                // HelpAction.OnReceiveDataAfterShowString.
                HelpAction.OnReceiveDataAfterShowString?.Invoke(PubLangSer.Lang(Langs.获取数据成功) + "!");
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }
        #endregion

        #region 单个绝对地址读取（读功能码:03）
        /// <summary>
        /// 读取寄存器数据（读功能码:03）
        /// </summary>
        /// <param name="funtionCode">功能码</param>
        /// <param name="add">地址</param>
        /// <param name="ratio">比例</param>
        /// <param name="bRead">是否可读</param>
        public void ReadSingleRegisterData(byte funtionCode, string add, ushort addr, double ratio, bool bRead, ReadType readType = ReadType.数据, Object obj = null)
        {
            try
            {
                // Any pending read-then-write is cleared and the code is stored even when bRead is
                // false, in which case nothing is sent. DeviceID receives the register address,
                // which the parsers later test (45 for time, 123 in readResolveA). The slave id is
                // add.
                bread = false;
                FuntionCode = funtionCode;
                if (bRead)
                {
                    RegisterAddress = add;
                    DeviceID = addr;
                    Ratio = ratio;
                    ReadResolveType = readType;
                    // Register 45 is read as six registers for the time decoder; every other
                    // register is read as one.
                    if (addr == 45)
                    {
                        ModbusSend(SerialHelpeName, add, FuntionCode, addr, 6, true, obj);
                    }
                    else
                        ModbusSend(SerialHelpeName, add, FuntionCode, addr, 1, true, obj);
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }
 
        #endregion

        #region 单个绝对地址设置（设置功能码:06）
        /// <summary>
        /// 设置
        /// </summary>
        /// <param name="add">地址</param>
        /// <param name="ratio">比率</param>
        /// <param name="sSetData">设置值</param>
        /// <param name="Remark">读取和解析类型 对应的数字：  0：代表 低8位   1：代表整体数据   2：代表两地址拼接数据   3：代表单地址的单bit位  4：表示带1000解析的  7:代表时 分 秒</param>
        public void SetSingleData(string add, ushort addr, double ratio, string sSetData, bool autoBegin, short data
            , string Remark, Object obj = null, bool IsSet02 = true, byte _funtionCode = (byte)ModbusFunctionType.Set06)
        {
            try
            {
                // Stores the set value and register for the echo message, then picks the encoding
                // from Remark. Enum.TryParse accepts an enum name or a number. Text that is
                // neither sends nothing except the optional register-2 write.
                bread = false;
                FuntionCode = _funtionCode;
                SetData = sSetData;
                DeviceID = addr;
                RegisterAddress = addr.ToString();
                if (IsSet02)
                {
                    // Only register 89 with IsSet02 set: autoBegin is written to register 2 as 1
                    // or 0 before the main write.
                    if (addr == 89)
                        ModbusSend(SerialHelpeName, add, (byte)ModbusFunctionType.Set06, 2, (short)Convert.ToInt32(autoBegin), true, obj);
                }
                if (Enum.TryParse(Remark, out ReadType val))
                {
                    ReadResolveType = val;

                    switch (ReadResolveType)
                    {
                        /*低8位*/
                        case ReadType.低8位:
                            // 低8位 has no set encoding here, so nothing is written.
                            break;
                        /*整体数据*/
                        case ReadType.ReadFloat:
                        case ReadType.Read16:
                        case ReadType.数据:
                        case ReadType.十位1000:
                            // With ratio 0, a 数据 write sends the raw data argument and a 十位1000
                            // write goes to set1000. Otherwise the text is multiplied by ratio and
                            // truncated to short, so "12.5" with ratio 10 writes 125. An empty
                            // sSetData sends nothing.
                            if (ratio == 0 && ReadResolveType == ReadType.数据)
                            {
                                ModbusSend(SerialHelpeName, add, (byte)ModbusFunctionType.Set06, addr, data, true, obj);
                            }
                            else if (ReadResolveType == ReadType.十位1000 && ratio == 0)
                            {
                                set1000(add, addr, sSetData);
                            }
                            else
                            {
                                if (sSetData != "")
                                {
                                    ModbusSend(SerialHelpeName, add, (byte)ModbusFunctionType.Set06, addr, (short)(Convert.ToDouble(sSetData) * ratio), true, obj);
                                }
                            }
                            break;

                        /*两地址拼接数据*/
                        case ReadType.A:
                            // Ratio 2000 writes the inverse, 2000 divided by the value: "4" writes
                            // 500, and readResolveA turns a read of 500 back into "4".
                            if (ratio == 2000)       //电池容量
                            {
                                ModbusSend(SerialHelpeName, add, (byte)ModbusFunctionType.Set06, addr, (short)(ratio / Convert.ToDouble(sSetData) / 1), true, obj);
                            }
                            else
                            {
                                var value = double.Parse(sSetData);
                                var v = value * ratio;
                                // Ratios 20 and 50 divide instead of multiply, and registers 178,
                                // 144 and 335 are also scaled by 1000. For example, "40" with
                                // ratio 20 at register 178 writes 40/20*1000 = 2000. Ratio 20 uses
                                // the unsigned sender and ratio 50 the signed one.
                                var T_Lv = 1;
                                if ((addr == 178 || addr == 144 || addr == 335))
                                    T_Lv = 1000;
                                if (ratio == 20)
                                    ModbusSendUshort(SerialHelpeName, add, (byte)ModbusFunctionType.Set06, addr, (ushort)(Convert.ToDouble(sSetData) / ratio * T_Lv), true, obj);
                                else if (ratio == 50)
                                    ModbusSend(SerialHelpeName, add, (byte)ModbusFunctionType.Set06, addr, (short)(Convert.ToDouble(sSetData) / ratio * T_Lv), true, obj);
                                else if (addr == 544 || addr == 545 || addr == 546)
                                {
                                    ModbusSendUshort(SerialHelpeName, add, (byte)ModbusFunctionType.Set06, addr, (ushort)(Convert.ToDouble(sSetData) / ratio), true, obj);
                                }
                                else
                                    ModbusSend(SerialHelpeName, add, FuntionCode, addr, (short)v, true, obj);

                            }
                            break;

                        /*电量*/
                        case ReadType.电量:
                            // As with 低8位, nothing is written.
                            break;
                        /*时 分 秒*/
                        case ReadType.时分秒年月日:
                            // setTime splits and writes time values itself.
                            setTime(add, addr, false, sSetData);
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }
        #endregion

        #region 连续地址读取（读功能码:03或 04）
        /// <summary>
        /// 读取连续寄存器数据（读功能码:03或 04）
        /// </summary>
        /// <param name="addr">地址</param>
        /// <param name="firstadd">起始寄存器</param>
        /// <param name="dicstr">字典</param>
        public byte[] ReadArrayRegisterData(byte function, string addr, ushort firstadd, string dicstr, short length,
            Func<ushort, bool> onForbiddenAction = null, Object obj = null)
        {
            try
            {
                // When the forbid check returns false for firstadd, the read stops and null is
                // returned before anything is stored.
                if (onForbiddenAction != null)
                {
                    var result = onForbiddenAction?.Invoke(firstadd);
                    if (!result.Value)
                        return null;
                }

                List<int> ReceivedListDatas = new List<int>();   //存储收到的数据
                // When the port is not connected, nothing is sent and null is returned.
                if (deviceShinebus.DicServerSerialPort[SerialHelpeName].serialPortHelper.IsConnected)
                {
                    ReceivedListDatas.Clear();
                    // strDic is stored before sending so ResolveArrayData can pass it on; a later
                    // call overwrites it. isToAnalysisArray is false here, unlike in the
                    // single-register reads.
                    strDic = dicstr;
                    return ModbusSend(SerialHelpeName, addr, function, firstadd, length, false, obj);
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
                return null;
            }
            return null;
        }
        #endregion

        #region 解析byte返回
        #region 设置1000的数据
        /// <summary>
        /// 设置带10000偏移的数据
        /// </summary>
        private void set1000(string add, ushort addr, string sSetData)
        {
            // The writes run on a task started with Task.Factory.StartNew that is not awaited, so
            // the method returns before any frame is sent and callers get no result. The local
            // SetData hides the field, so the field keeps the value SetSingleData gave it.
            short iSetData89 = 0;
            short iSetData = 0; ;
            short SetData = 0; ;
            Task.Factory.StartNew(new Func<Task>(async () =>
            {
                // Register 4 is written as the absolute integer value. The value's sign instead
                // picks the register-89 code below.
                if (addr == 4)
                {
                    SetData = (short)Convert.ToDouble(sSetData);
                    iSetData = (short)Math.Abs(SetData);
                }
                else if (addr == 631 || addr == 111 || addr == 113 || addr == 115 || addr == 117)
                {
                    // The offset encoding is 10000 + value*10000, so "0.5" writes 15000 and "-0.2"
                    // writes 8000; readResolve1000 reverses this for register 5. These five
                    // registers get only this write and skip the register-89 step.
                    iSetData = (short)(10000 + Convert.ToDouble(sSetData) * 10000);
                    ModbusSend(SerialHelpeName, add, (byte)ModbusFunctionType.Set06, addr, iSetData);
                    return;
                }
                else
                {
                    iSetData = (short)(10000 + Convert.ToDouble(sSetData) * 10000);
                }
                ModbusSend(SerialHelpeName, add, (byte)ModbusFunctionType.Set06, addr, iSetData);

                // For registers 4 and 920, register 89 then gets 4 for a positive value and 5
                // otherwise; for every other register it gets 1.
                if (addr == 4 || addr == 920)
                {
                    if ((addr == 4 ? SetData : Convert.ToDouble(sSetData)) > 0)
                    {
                        iSetData89 = 4;
                    }
                    else
                        iSetData89 = 5;
                }
                else
                    iSetData89 = 1;



                // Register 89 is written up to three times. After each write,
                // TaskUtils.HasPropertyChangeAsync is awaited on ServerSerialPort.viewModel with a
                // one-second span, and a true result stops the retries. After three false results
                // the loop simply ends.
                for (int i = 0; i < 3; i++)
                {
                    ModbusSend(SerialHelpeName, add, (byte)ModbusFunctionType.Set06, 89, iSetData89);
                    var resultTask = TaskUtils.HasPropertyChangeAsync<VM_CustomParaSettingExtension>(ServerSerialPort.viewModel, "", TimeSpan.FromSeconds(1));
                    var result = await resultTask;
                    if (result)
                    {

                        break;
                    }
                }
            }));
        }
        /// <summary>
        /// 解析各个字位的数据
        /// </summary>
        public string readResolveA02L(double ratio, ref string rcvd)
        {
            // Returns the low byte of the first data register divided by ratio, with a ratio of 0
            // treated as 1. On a little-endian machine BitConverter puts the low byte at index 0,
            // so 0x1234 with ratio 2 gives 52/2 = "26".
            if (ratio == 0) ratio = 1;
            var bin = Convert.ToInt32(rcvd.Substring(6, 2), 16);
            var bin1 = Convert.ToInt32(rcvd.Substring(8, 2), 16);
            var alldata = bin * 256 + bin1;
            byte[] buffcnt = System.BitConverter.GetBytes(alldata);/*转为byte数组*/
            var Data02L = Convert.ToInt32(buffcnt[0]);
            return (Convert.ToDouble(Data02L) / ratio).ToString();
        }
        /// <summary>
        /// 解析各个字位的数据
        /// </summary>
        public string readResolveA02H(double ratio, ref string rcvd)
        {
            // Same register, high byte: 0x1234 gives 18 divided by ratio.
            if (ratio == 0) ratio = 1;
            var bin = Convert.ToInt32(rcvd.Substring(6, 2), 16);
            var bin1 = Convert.ToInt32(rcvd.Substring(8, 2), 16);
            var alldata = bin * 256 + bin1;
            byte[] buffcnt = System.BitConverter.GetBytes(alldata);/*转为byte数组*/
            var Data02H = Convert.ToInt32(buffcnt[1]);

            return (Convert.ToDouble(Data02H) / ratio).ToString();
        }
        /// <summary>
        /// 普通数据
        /// </summary>
        public string readResolveData16(double ratio, ref string rcvd)
        {
            // The register is read unsigned, 0-65535. A ratio of 0 returns the raw value instead
            // of the division: 0x00FA gives "25" with ratio 10 and "250" with ratio 0.
            var bin = Convert.ToInt32(rcvd.Substring(6, 2), 16);
            var bin1 = Convert.ToInt32(rcvd.Substring(8, 2), 16);
            var alldata = bin * 256 + bin1;
            string valueString = (Convert.ToDouble(alldata) / ratio).ToString();
            if (ratio == 0)
                valueString = Convert.ToDouble(alldata).ToString();
            return valueString;
        }
        /// <summary>
        /// 读取相加的有效值
        /// </summary>
        public string readResolveA32(double ratio, ref string rcvd)
        {
            int DataOut;
            string yg;
            // Needs two data registers in the reply, hex chars 6-13. Registers 0x0001 and 0x0002
            // give 65538, and a ratio of 0 returns that value undivided.
            var bin = Convert.ToInt32(rcvd.Substring(6, 2), 16);
            var bin1 = Convert.ToInt32(rcvd.Substring(8, 2), 16);
            var allData1 = bin * 256 + bin1;

            var bin2 = Convert.ToInt32(rcvd.Substring(10, 2), 16);
            var bin3 = Convert.ToInt32(rcvd.Substring(12, 2), 16);
            var allData2 = bin2 * 256 + bin3;

            // Combines two 16-bit words as high*65536 + low. The low word takes its bytes from hex
            // characters 10-11 and 12-13 of the reply. The int product overflows for high words of
            // 0x8000 and above.
            DataOut = allData1 * 65536 + allData2;
            yg = (Convert.ToDouble(DataOut) / ratio).ToString();
            if (ratio == 0)
                yg = Convert.ToDouble(DataOut).ToString();
            return yg;
        }
        /// <summary>
        /// 06设置返回值特殊
        /// </summary>
        public string readResolveA(ushort addr, double ratio, ref string rcvd)
        {
            // Returns the register value divided by ratio, formatted by the rules below.
            var bin = Convert.ToInt32(rcvd.Substring(6, 2), 16);
            var bin1 = Convert.ToInt32(rcvd.Substring(8, 2), 16);
            var alldata = bin * 256 + bin1;

            // Reinterpreting the same bits as short makes 0x8000-0xFFFF negative, so 0xFFF6
            // becomes -10.
            short a1 = (short)(bin * 256 + bin1);
            if (a1 < 0)
            {
                alldata = a1;
            }
            if (alldata > 32768 && addr == 123)
            {
                alldata -= 65536;
            }
            string valueString = (Convert.ToDouble(alldata) / ratio).ToString();
            int pointIndex = valueString.IndexOf(".");
            if (pointIndex < 0)
            {
                pointIndex = valueString.Length;
            }
            int digitCount = valueString.Length - pointIndex - 1;   //小数点后的小数位数
            // More than two decimals are cut to one, so -10 over 3 gives "-3.3". The test compares
            // the ratio's text, so only a ratio that prints exactly as 0.05 keeps full decimals.
            if (digitCount > 2 && ratio.ToString() != "0.05")
            {
                valueString = (Convert.ToDouble(alldata) / ratio).ToString("#0.0");
            }
            // Ratios 20 and 50 round to a whole number. Ratio 2000 instead returns the ratio
            // divided by the value.
            if (ratio == 20 || ratio == 50)
            {
                valueString = (Convert.ToDouble(alldata) / ratio).ToString("#0");
            }
            if (ratio == 2000)        //电池容量
            {
                valueString = (ratio / Convert.ToDouble(alldata)).ToString("#0");
            }
            return valueString;
        }
        /// <summary>
        /// 读取的单个数据
        /// </summary>
        public string readResolveSingle(ref string rcvd, int num)
        {
            // Returns one hex digit, not a byte. num counts from char 6, so num 0 gives the high
            // nibble of the first data byte; "A" yields "10".
            num = num + 6;
            var bin = Convert.ToInt32(rcvd.Substring(num, 1), 16);
            var valueString = Convert.ToDouble(bin).ToString();

            return valueString;
        }
        #endregion
        /// <summary>
        /// 设置iBit位  10个寄存器
        /// </summary>
        public void SetiBit(string bigAdd, int iBit, bool bRead, string sSetData, string startAdd)
        {
            // Starts the read-then-write of bit iBit. bread is set before the 03 read of one
            // register at startAdd on slave bigAdd, and ResolveSingleData finishes the write when
            // the reply arrives. Ratio holds the bit index and SetData the new bit value.
            bread = true;
            RegisterAddress = startAdd;
            FuntionCode = (byte)ModbusFunctionType.FuntionCode03;
            DeviceID = ushort.Parse(bigAdd);
            Ratio = iBit;
            ReadResolveType = ReadType.Bite;
            SetData = sSetData;
            ModbusSend(SerialHelpeName, DeviceID.ToString(), (byte)ModbusFunctionType.FuntionCode03, ushort.Parse(RegisterAddress), 1);
        }
        /// <summary>
        /// 读取按位的数据，另外一种设置低8位方式
        /// </summary>
        public void SetiBLow8(ReadType eeadResolveType, ushort addr, int ratio, bool bRead, string sSetData, ushort Addrbig)
        {
            // The same read-then-write for the low byte, on slave Addrbig at register addr. bread
            // is set only after ModbusSend returns, and ratio later multiplies sSetData.
            RegisterAddress = addr.ToString();
            FuntionCode = (byte)ModbusFunctionType.FuntionCode03;
            DeviceID = Addrbig;
            Ratio = ratio;
            ReadResolveType = eeadResolveType;
            SetData = sSetData;
            ModbusSend(SerialHelpeName, DeviceID.ToString(), (byte)ModbusFunctionType.FuntionCode03, addr, 1);
            bread = true;
        }
        /// <summary>
        /// 读取的某一位的数据
        /// </summary>
        public string readResolveBite(int iBit, ref string rcvd)
        {
            var bin = Convert.ToInt32(rcvd.Substring(6, 2), 16);
            var bin1 = Convert.ToInt32(rcvd.Substring(8, 2), 16);
            var alldata = bin * 256 + bin1;          
            // Shifts and masks one bit: 0x0005 gives "1" at bit 2 and "0" at bit 1.
            int value = (alldata >> iBit) & 1;
            return value.ToString();
        }
        /// <summary>
        /// 解析有10000的数据
        /// </summary>
        public string readResolve1000(ushort iAddr, ref string rcvd)
        {
            var bin = Convert.ToInt32(rcvd.Substring(6, 2), 16);
            var bin1 = Convert.ToInt32(rcvd.Substring(8, 2), 16);
            var alldata = bin * 256 + bin1;
            var sd = "";
            // Only registers 5 and 4 are decoded. Register 5 undoes the set1000 offset, so 15000
            // gives "0.5"; register 4 returns the raw number. Any other register returns an empty
            // string.
            if (iAddr == 5)//初级调试中的荷载百分比
            {
                sd = ((Convert.ToDouble(alldata) - 10000) / 10000).ToString();
            }
            else if (iAddr == 4)//初级调试里面的修改无功功率
            {
                sd = Convert.ToDouble(alldata).ToString();
            }
            return sd;
        }
        /// <summary>
        /// 对单bit位设置进行组合返回随
        /// </summary>
        /// <param name="data">1:寄存器上的数据</param>
        /// <param name="n">2：哪一位发生了变化</param>
        /// <param name="dataset">3：该比特位要设置的值</param>
        public int setBit(int data, int n, int dataset)
        {//返回寄存器上面16个比特的数据/////data：寄存器上的数据//n：该比特在16个比特中的位置//dataset：该比特位要设置的值,都是整数
            // Splits the low 16 bits of data into an array, replaces bit n and sums the bits back,
            // so bits above 15 in data are dropped. Example: data 5, n 1, dataset 1 gives 7. An n
            // outside 0-15 throws IndexOutOfRangeException.
            int allset = 0;
            int[] intSet = new int[16];////每16数组集合
            for (int i = 0; i < 16; i++)
            {
                intSet[i] = (data >> i) & 1;/////0000 0101 （寄存器上的数据右移2位，再进行与运算即可）
            }

            intSet[n] = dataset;   //按位设置也就是对这个数组中的某个数进行替换（把替换后的数据转化为16位的值发送）
            for (int i = 0; i < 16; i++)
            {
                allset = allset + ((intSet[i] << i) & 0xffff);
            }
            return allset;
        }

        /// <summary>
        /// 解析括号中的值
        /// </summary>
        public string readElectricalEnergy(double ratio, ref string rcvd)
        {
            // Returns the register divided by ratio, times 65536: raw 2 with ratio 4 gives
            // "32768". A ratio of 0 produces a non-finite result.
            var bin = Convert.ToInt32(rcvd.Substring(6, 2), 16);
            var bin1 = Convert.ToInt32(rcvd.Substring(8, 2), 16);
            var alldata = bin * 256 + bin1;
            //电表读出来的数据需要处理{(Data03 / OverloadData)×2的16次方} 
            return (Convert.ToDouble(alldata) / ratio * 65536).ToString();
        }
        /// <summary>
        /// 年月日时分秒组合
        /// </summary>
        public void setTime(string add, ushort iAddr, bool bRead, string sSetData)//设置时分秒
        {
            try
            {
                // Does nothing when bRead is true. Text containing '-' is split on '-', ' ' and
                // ':', otherwise on '.'. The parts are then written in one of two ways depending
                // on the register.
                if (bRead == false)
                {
                    SetData = sSetData;
                    string[] stArray;
                    if (sSetData.Contains("-"))
                    {
                        stArray = sSetData.Trim().Split(new char[3] { '-', ' ', ':' });//要分割的字符串
                    }
                    else
                    {
                        stArray = sSetData.Trim().Split(new char[1] { '.' });//要分割的字符串
                    }

                    if (iAddr == 181 || iAddr == 195)
                    {
                        ushort startAddr = iAddr;
                        for (int i = 0; i <= 4; i++)
                        {
                            // Each attempt restarts from the first register, because the inner
                            // branch advanced iAddr.
                            iAddr = startAddr;
                            var bin = Convert.ToInt32(stArray[0]);
                            var bin1 = Convert.ToInt32(stArray[1]);
                            var alldata = bin * 256 + bin1;

                            ModbusSend(SerialHelpeName, add, (byte)ModbusFunctionType.Set06, iAddr, (short)Convert.ToDouble(alldata));
                            Thread.Sleep(150);
                            // RecvDataText is read after a 150 ms pause following each write.
                            // The check uses whatever reply text the port holds at that moment.
                            string sd = deviceShinebus.DicServerSerialPort[SerialHelpeName].serialPortHelper.RecvDataText;
                            if (sd != null)
                            {
                                // The reply text needs at least four characters; a shorter one
                                // throws and ends in the catch.
                                string str1 = sd.Substring(2, 2);
                                if (str1 != "86" && str1 != "83" && str1 != "84")
                                {
                                    var bin2 = Convert.ToInt32(stArray[2]);
                                    var bin3 = Convert.ToInt32(stArray[3]);
                                    var alldata1 = bin2 * 256 + bin3;

                                    iAddr++;
                                    ModbusSend(SerialHelpeName, add, (byte)ModbusFunctionType.Set06, iAddr++, (short)Convert.ToDouble(alldata1));
                                    Thread.Sleep(150);
                                    string sd1 = deviceShinebus.DicServerSerialPort[SerialHelpeName].serialPortHelper.RecvDataText;
                                    if (sd1 != null)
                                    {
                                        string str11 = sd1.Substring(2, 2);
                                        if (str11 != "86" && str11 != "83" && str11 != "84")
                                        {
                                            // On success, Name is the address after both
                                            // increments, two past the first register.
                                            MessageSenderModel rtn = new MessageSenderModel
                                            {
                                                Name = iAddr.ToString(),
                                                Flag = "Set succeed",
                                                Content = sSetData,
                                                State = SenderState.Succeed
                                            };
                                            OnReseiveSingleDataHandler?.Invoke(this, new SendEventArgs(rtn));
                                            break;
                                        }
                                    }
                                }
                            }


                            // The fifth attempt that does not succeed raises "Set Unsucceed" with
                            // SenderState.Error. A success breaks out before reaching this check.
                            if (i == 4)//设置不成功
                            {
                                MessageSenderModel rtn = new MessageSenderModel
                                {
                                    Name = iAddr.ToString(),
                                    Flag = "Set Unsucceed",
                                    Content = "",
                                    State = SenderState.Error
                                };
                                OnReseiveSingleDataHandler?.Invoke(this, new SendEventArgs(rtn));
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Other registers get one multi-register write. Each part becomes one
                        // register value, and MessageGenerationModule builds the frame for slave
                        // add starting at iAddr.
                        SetData = sSetData;
                        short setValue = 0;
                        List<short> SetData1 = new List<short>();
                        for (int i = 0; i < stArray.Length; i++)
                        {
                            // At register 45 only the first part is cut to chars 2-3 before
                            // parsing, so "1234" becomes 34. Other parts go through
                            // HelperConvert.TwoHexCharsToByte, and the result is printed as two
                            // hex digits, then parsed as a decimal number.
                            if (i == 0 && iAddr == 45)
                            {
                                setValue = (short)Convert.ToInt32(stArray[i].Substring(2, 2));
                            }
                            else
                                setValue = (short)Convert.ToInt32(HelperConvert.TwoHexCharsToByte(stArray[i]).ToString("x2"));

                            SetData1.Add(setValue);
                        }
                        byte[] WriteDa = MessageGenerationModule.GetArrayDataWriteMessage(int.Parse(add), iAddr, SetData1);
                        SendCustomDataMethod(SerialHelpeName, WriteDa);
                    }
                }

            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// 设置指定的寄存器
        /// </summary>
        public byte[] SettingArrayRegister(int slaveStation, ushort startAdr, IEnumerable<short> value, object obj = null)
        {
            // Builds a multi-register write for slaveStation starting at startAdr, sends it
            // through SendCustomDataMethod with obj, and returns the frame. An empty frame is not
            // sent but is still returned.
            byte[] WriteDa = MessageGenerationModule.GetArrayDataWriteMessage(slaveStation, startAdr, value);
            SendCustomDataMethod(SerialHelpeName, WriteDa, true, true, obj);
            return WriteDa;
        }
        /// <summary>
        /// 设置录波文件
        /// </summary>
        private void ResolveeRecordFile(ServerSerialPort.SerialPortSendModel serialPortSendModel, byte[] arg1, string firstAdd, bool arg2)
        {
            // Both outcomes raise one event carrying the raw reply bytes and firstAdd. Flag is
            // "Set Unsucceed" in both, so only State, Succeed or Error, tells them apart.
            MessageSenderModel rtn = new MessageSenderModel
            {
                Name = firstAdd,
                Flag = "Set Unsucceed",
                Content = "",
                State = SenderState.Succeed
            };
            if (arg2)
            {
                rtn.ByteContent = arg1;
                OnReseiveSingleDataHandler?.Invoke(this, new SendEventArgs(rtn));
            }
            else
            {
                rtn.ByteContent = arg1;
                rtn.State = SenderState.Error;
                OnReseiveSingleDataHandler?.Invoke(this, new SendEventArgs(rtn));
            }
        }
        #endregion
    }


}
