/*
 * Builds Modbus RTU request frames and passes them to the device object's PackDataProvider under
 * the port named by SerialHelpeName. It then turns the replies that reach the resolve delegates,
 * which the constructor wires to this class's handlers, into MessageSenderModel results raised
 * through OnReseiveSingleDataHandler. Each instance keeps the state of its latest request in
 * private fields: function code, register address, DeviceID, ratio, read type, value to set and
 * the bread flag. A single-register reply is therefore decoded according to whichever request was
 * issued last. For bit and low-byte writes, SetiBit or SetiBLow8 first reads the register with
 * bread set, and ResolveSingleData answers that read reply with a 0x06 write that keeps the other
 * bits. An instance adds itself to static dictionaries keyed by DownloaderID when it is given a UI
 * name.
 */
using Renrano.Component.Cls;
using Renrano.Core;
using Renrano.Core.DataModel;
using Renrano.DuiHelpers;
using Renrano.Shinebus;
using Renrano.Shinebus.Logs;
using Renrano.Shinebus.SerialPortHelper;
using ServerSerialPort;
using ShineBus.Model;
using SunnyUI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ShineBus.SerialPortHelper
{
    /// <summary>
    /// One instance serves one downloader name on one serial port. The per-request fields are
    /// overwritten by every read or set call, so overlapping requests on the same instance share
    /// them.
    /// </summary>
    public class Downloader
    {
        public Action<string> ActionGetData;
        /// <summary>
        /// Backed by _DeviceModelType. It is both the key into deviceShinebus.DicServerSerialPort
        /// and the key argument passed with every frame this class sends.
        /// </summary>
        public string SerialHelpeName
        {
            get { return _DeviceModelType; }
            set { _DeviceModelType = value; }

        }
        private string _userControlName;
        public string UserControlName
        {
            get
            {
                return _userControlName;
            }

            // Registers the instance the first time it is named. Both static dictionaries are
            // created together, and only when DicSerialPortUIName is still null.
            set
            {
                _userControlName = value;
                if (DicSerialPortUIName == null)
                {
                    DicSerialPortUIName = new Dictionary<string, string>();
                    DownloaderDic = new Dictionary<string, Downloader>();
                }
                // A DownloaderID that is already present is skipped, so the first instance with
                // that ID stays in DownloaderDic. Renaming later changes only the field, not the
                // dictionary entry. The constructor sets DownloaderID before this setter runs, so
                // the key is the downloader name rather than the empty default.
                if (!DicSerialPortUIName.ContainsKey(DownloaderID))
                {
                    DicSerialPortUIName.Add(DownloaderID, _userControlName);
                    DownloaderDic.Add(DownloaderID, this);
                }
            }
        }
        /// <summary>
        /// Function code of the latest request. ResolveSingleData picks its branch from it, so it
        /// must be set before the reply arrives. SetdataBite and SetdataLow8 switch it to 6, which
        /// sends the write's echo to the set-result path instead of back into the read decoders.
        /// </summary>
        private byte FuntionCode = 0x03;
        /// <summary>
        /// True only between SetiBit or SetiBLow8 and the next ReadSingleRegisterData or
        /// SetSingleData. While it is set, a bite or A02L read reply starts a follow-up 0x06 write.
        /// </summary>
        private bool bread = false;
        private string _DeviceModelType = nameof(SerialPortAssistant.Frm_MainForm_SerialPort);

        /// <summary>
        /// Key for both static dictionaries, and the ID passed to PackDataProvider with each frame.
        /// IsToResolve treats an empty value as matching any current UI.
        /// </summary>
        public string DownloaderID { get; set; } = "";
        /// <summary>
        /// Tag stored by ReadArrayRegisterData and handed back unchanged with list data in
        /// ResolveArrayData.
        /// </summary>
        public string strDic { get; set; } = "";

        /// <summary>
        /// Decimal text of the register address. ResolveSingleSetText overwrites it with the
        /// address echoed in a write reply.
        /// </summary>
        public string RegisterAddress;
        /// <summary>
        /// Holds the ushort of the latest request. SetiBit and SetiBLow8 send it as the slave ID,
        /// while ReadSingleRegisterData and SetSingleData store the register address in it.
        /// readResolveA, readResolve1000 and the DateTime branch compare it with register numbers.
        /// </summary>
        private ushort DeviceID;
        /// <summary>
        /// Divisor for decoded values. For bit requests it holds the bit index instead, which the
        /// decoders and SetdataBite cast back to int.
        /// </summary>
        private double Ratio;
        private ReadType ReadResolveType;
        /// <summary>
        /// Text of the value being written. Set results report it as Content.
        /// </summary>
        private string SetData = "";
        /// <summary>
        /// Owns the serial port helpers keyed by name. Every send and every connection or
        /// receive-text check goes through it.
        /// </summary>
        public readonly Device deviceShinebus = null;

        public int OverTimeRepeatTimes { get; set; } = 7;
        /// <summary>
        /// Shared by all instances: DownloaderID to UI name, and DownloaderID to instance. Both
        /// stay null until some instance is given a UI name.
        /// </summary>
        public static Dictionary<string, string> DicSerialPortUIName;

        public static Dictionary<string, Downloader> DownloaderDic;

        /// <summary>
        /// 收到单列的数据时，触发事件
        /// </summary>
        public event ShineBus.Common.AllEvent.SendEventHandler<MessageSenderModel> OnReseiveSingleDataHandler;
        public Action<SerialPortSendModel, string> OnReceivedErrorHandler;
        /// <summary>
        /// Wired by the constructor to ResolveArrayData, ResolveSingleData, ResolveeRecordFile and
        /// ResolveSingleSetText. They are public fields, so other code can invoke them or add
        /// further handlers.
        /// </summary>
        public Action<SerialPortSendModel, List<int>, int, bool, string> OnResolveArrayData;
        public Action<SerialPortSendModel, string, string, bool, object> OnResolveSingle;
        public Action<SerialPortSendModel, byte[], string, bool> OnResolveRecordfile;
        public Action<SerialPortSendModel, string, bool, object> OnResolveSet10;
        public Func<object> Action = null;

        /// <summary>
        /// modbus 使用
        /// </summary>
        public event Action<SerialPortSendModel, List<int>, ushort, string, bool, string> OnReceivedListDataHandler;

        /// <summary>
        /// deviceShinebus.DicServerSerialPort must contain an entry named sppName, or the name of
        /// the default form when sppName is null. Otherwise the lookup below throws and the
        /// instance is never built.
        /// </summary>
        public Downloader(Device ShinebusDevice, string downloaderName, string uiname = null, string sppName = null)
        {

            this.deviceShinebus = ShinebusDevice;
            //用于接收数据过滤，用来接收本模板对象的数据
            DownloaderID = downloaderName;
            // UserControlName is assigned only after DownloaderID, so registration in the static
            // dictionaries uses the downloader name as its key.
            if (uiname != null) UserControlName = uiname;
            if (sppName == null) sppName = nameof(SerialPortAssistant.Frm_MainForm_SerialPort);

            SerialHelpeName = sppName;
            var info = deviceShinebus.DicServerSerialPort[SerialHelpeName].serialPortHelper;
            //串口收到数据
            OnResolveArrayData += ResolveArrayData;
            OnResolveSingle += ResolveSingleData;
            OnResolveRecordfile += ResolveeRecordFile;
            OnResolveSet10 += ResolveSingleSetText;
        }

        #region 03功能码获取数据方法
        /// <summary>
        /// 读取单个寄存器
        /// </summary>
        private void ModbusSend(string key, string id, byte function, ushort addr, short length, bool isToAnalysisArray = true, object obj = null)
        {
            //id从串口收到数据解析得到，默认为1，与电脑端连接时，地址为电脑端上传的地址
            try
            {
                // Frame layout: slave ID, function code, register high and low bytes, count or
                // value high and low bytes, then two CRC bytes. Example: ID "1", function 3,
                // register 79, length 1 gives 01 03 00 4F 00 01 followed by the CRC.
                byte[] buffData = new byte[8];
                byte[] crcData = new byte[6];
                // id must be decimal text. Non-numeric text throws, the catch below logs it and
                // nothing is sent. The byte cast keeps only the low eight bits.
                buffData[0] = (byte)Convert.ToInt32(id);//从机的地址
                buffData[1] = function;//功能码


                buffData[2] = (byte)(addr >> 8);//起始寄存器的高位，起始寄存器8位是79，那么buffData[2]=00000000  buffData[3]=01001111
                buffData[3] = (byte)(addr & 0xFF);//起始寄存器的低位

                //L5中对浏览器使用80 00 00 06进行地址内容映射
                buffData[4] = (byte)(length >> 8);//这是获得数量的高位 寄存器的个数buffData 高八位
                // For 0x06 writes, length carries the value to write. A negative short sends its
                // two's-complement bytes: -100 becomes FF 9C, because >> on a short keeps the sign
                // bits.
                buffData[5] = (byte)(length & 0xFF);//这是获得数量的低位 寄存器的个数buffData0-15 这12位指定检索个数
                                                    //获取CRC效验码
                Array.Copy(buffData, 0, crcData, 0, 6);

                // The CRC covers only the first six bytes. The two strings are hex text, placed at
                // byte 6 and then byte 7 in the order CRCHL returns them.
                string[] crc = CRCHelper.CRCHL(crcData);//获取CRC校验码

                buffData[6] = (byte)Convert.ToInt32(crc[0], 16);//先进行CRC放6位 再放7位
                buffData[7] = (byte)Convert.ToInt32(crc[1], 16);

                // The length and the analysis flag go to PackDataProvider together with the frame.
                // Replies come back later through the resolve delegates, not through this method.
                deviceShinebus.PackDataProvider(key, DownloaderID, id, function, addr, buffData, length, true, isToAnalysisArray, obj);
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);

            }
        }

        /// <summary>
        /// 获得符合Modbus 协议的数据报文
        /// </summary>
        /// <param name="id">从机的地址</param>
        /// <param name="function">功能码</param>
        /// <param name="addr">地址</param>
        /// <param name="length">寄存器个数</param>
        private void ModbusSendUshort(string key, string id, byte function, ushort addr, ushort length, bool arry = true)
        {
            // Builds the same eight-byte frame as ModbusSend, but the count or value is a ushort,
            // so 32768 to 65535 are encoded without going through a negative short.
            try
            {
                byte[] buffData = new byte[8];
                byte[] crcData = new byte[6];
                buffData[0] = (byte)Convert.ToInt32(id);//从机的地址
                buffData[1] = function;//功能码


                buffData[2] = (byte)(addr >> 8);//起始寄存器的高位，起始寄存器8位是79，那么buffData[2]=00000000  buffData[3]=01001111
                buffData[3] = (byte)(addr & 0xFF);//起始寄存器的低位

                //L5中对浏览器使用80 00 00 06进行地址内容映射
                buffData[4] = (byte)(length >> 8);//这是获得数量的高位 寄存器的个数buffData 高八位
                buffData[5] = (byte)(length & 0xFF);//这是获得数量的低位 寄存器的个数buffData0-15 这12位指定检索个数
                                                    //获取CRC效验码
                Array.Copy(buffData, 0, crcData, 0, 6);

                string[] crc = CRCHelper.CRCHL(crcData);//获取CRC校验码

                buffData[6] = (byte)Convert.ToInt32(crc[0], 16);//先进行CRC放6位 再放7位
                buffData[7] = (byte)Convert.ToInt32(crc[1], 16);

                // Unlike ModbusSend, this passes 0 as the length and null as the object to
                // PackDataProvider.
                deviceShinebus.PackDataProvider(key, DownloaderID, id, function, addr, buffData, 0, true, arry, null);
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }

        public byte[] ModbusSendUshortGetByListBytes(string key, string id, byte function, ushort addr, ushort length, bool arry = true)
        {
            // Returns the frame without sending it. The buffer is allocated before the try, so if
            // a conversion throws, the caller gets the bytes filled up to that point with the rest
            // left zero.
            byte[] buffData = new byte[8];
            try
            {
                byte[] crcData = new byte[6];
                buffData[0] = (byte)Convert.ToInt32(id);//从机的地址
                buffData[1] = function;//功能码
                buffData[2] = (byte)(addr >> 8);//起始寄存器的高位，起始寄存器8位是79，那么buffData[2]=00000000  buffData[3]=01001111
                buffData[3] = (byte)(addr & 0xFF);//起始寄存器的低位
                //L5中对浏览器使用80 00 00 06进行地址内容映射
                buffData[4] = (byte)(length >> 8);//这是获得数量的高位 寄存器的个数buffData 高八位
                buffData[5] = (byte)(length & 0xFF);//这是获得数量的低位 寄存器的个数buffData0-15 这12位指定检索个数
                                                    //获取CRC效验码
                Array.Copy(buffData, 0, crcData, 0, 6);
                string[] crc = CRCHelper.CRCHL(crcData);//获取CRC校验码
                buffData[6] = (byte)Convert.ToInt32(crc[0], 16);//先进行CRC放6位 再放7位
                buffData[7] = (byte)Convert.ToInt32(crc[1], 16);
                return buffData;
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
                return buffData;
            }
        }

        public void SendCustomDataMethod(string key, byte[] data, bool typeSende = true, bool arry = true, object obj = null)
        {
            // An empty array is dropped without any call to the device.
            if (data.Length == 0)
            {
                return;
            }
            // The frame is already complete, so ID "0", function 0 and address 0 are placeholders
            // for PackDataProvider.
            deviceShinebus.PackDataProvider(key, DownloaderID, "0", 0, 0, data, 0, typeSende, arry, obj);
        }

        #endregion

        #region Set value
        /// <summary>
        /// Runs from ResolveSingleData when a bite read arrives with bread set. rcvd is the hex
        /// reply text, and the register value is at characters 6 to 9: bytes three and four after
        /// ID, function and byte count.
        /// </summary>
        private void SetdataBite(ref string rcvd, string SetData, int iBit)
        {
            // Switching to 6 makes ResolveSingleData send this write's echo to
            // ResolveSingleSetText instead of decoding it as a read again.
            FuntionCode = 0x06;
            ReadResolveType = ReadType.bite;
            int iData = Convert.ToInt32(rcvd.Substring(6, 2), 16);
            int iData2 = Convert.ToInt32(rcvd.Substring(8, 2), 16);
            // Example: reply text 01 03 02 00 05 gives 0 * 256 + 5 = 5.
            int iDataBefore = iData * 256 + iData2;//未操作位的值
            int iDataset;
            // Only "1" sets the bit, and any other integer clears it. Non-integer text throws into
            // ResolveSingleData's catch, so nothing is written.
            if (Convert.ToInt32(SetData) == 1)
            {
                iDataset = 1;
            }
            else
            {
                iDataset = 0;
            }
            // Example: value 5 with bit 1 set to 1 gives 7, which is written back so the other 15
            // bits keep their read values.
            int iData9 = setBit(iDataBefore, iBit, iDataset);
            Ratio = iBit;
            // DeviceID goes out as the slave ID and RegisterAddress as the register, both taken
            // from the SetiBit call.
            ModbusSend(SerialHelpeName, DeviceID.ToString(), 0x06, ushort.Parse(RegisterAddress), (short)iData9);
        }


        /// <summary>
        /// rcvd here is not hex. It is the decimal high byte returned by readResolveA02H.
        /// </summary>
        private void SetdataLow8(string rcvd, ushort Addstart, string SetData, int iBit)
        {
            FuntionCode = 0x06;
            ReadResolveType = ReadType.A02L;
            int iData7 = int.Parse(rcvd);
            short iData8 = Convert.ToInt16(double.Parse(SetData) * iBit);
            // The old high byte is kept and the scaled value takes the low byte. Example: high 18,
            // SetData "3", iBit 10 gives 18 * 256 + 30 = 4638.
            int iData9 = iData7 * 256 + iData8;
            Ratio = iBit;
            ModbusSend(SerialHelpeName, DeviceID.ToString(), 0x06, Addstart, (short)iData9);

        }
        #endregion   //设置电池组 0x06

        #region 08 扫描无线芯片ID (频率为2000)
        /// <summary>
        /// arg1 is the reply frame as hex text, and arg2 says whether a reply was received. Both
        /// write echoes and function 0x10 replies are turned into set results here.
        /// </summary>
        private void ResolveSingleSetText(SerialPortSendModel serialPortSendModel, string arg1, bool arg2, object obj)
        {
            if (arg2)
            {
                string rcvdFunCode = arg1.Substring(2, 2);
                byte[] readDatalist = arg1.StrToHexByte();
                string recvFunCode = readDatalist[1].ToString("X2");

                // The register echoed in the reply, characters 4 to 7, replaces RegisterAddress,
                // so the event names the register the device actually confirms.
                int regAddr = arg1.Substring(4, 4).TwoByteToInt();
                RegisterAddress = regAddr.ToString();
                // A 0x06 echo counts only while this instance's latest request is a single write.
                // OriginalContent is the value echoed in bytes 4 and 5, e.g. 00 7D gives "125".
                if (FuntionCode == 6 && rcvdFunCode == "06")
                {
                    int recOriginal = readDatalist[4] * 256 + readDatalist[5];
                    MessageSenderModel messageSenderModel = new MessageSenderModel()
                    {
                        Name = RegisterAddress.ToString(),
                        Flag = "Set succeed",
                        Content = SetData,
                        OriginalContent = recOriginal.ToString(),
                        State = SenderState.Success,
                        Ratio = Ratio,
                        Function = 6,
                        obj = obj
                    };
                    this.OnReseiveSingleDataHandler?.Invoke(this, new ShineBus.Common.AllEvent.SendEventArgs(messageSenderModel));

                }

                // A 0x10 reply is reported whatever FuntionCode holds. A reply with any other
                // function code, such as an exception reply, raises no event.
                if (rcvdFunCode == "10")
                {
                    MessageSenderModel messageSenderModel = new MessageSenderModel()
                    {
                        Name = RegisterAddress.ToString(),
                        Flag = "Set succeed",
                        Content = SetData,
                        State = SenderState.Success,
                        Ratio = Ratio,
                        Function = 10,
                        obj = obj
                    };
                    this.OnReseiveSingleDataHandler?.Invoke(this, new ShineBus.Common.AllEvent.SendEventArgs(messageSenderModel));
                }

            }
            else
            {
                // A missing reply is distinguished only by Flag "Set Unsucceed" and empty Content.
                // State is still Success, and Name is DeviceID rather than a register.
                MessageSenderModel messageSenderModel = new MessageSenderModel()
                {
                    Name = DeviceID.ToString(),
                    Flag = "Set Unsucceed",
                    Content = "",
                    State = SenderState.Success,
                    Ratio = Ratio
                };
                this.OnReseiveSingleDataHandler?.Invoke(this, new ShineBus.Common.AllEvent.SendEventArgs(messageSenderModel));
            }

        }
        #endregion

        /// <summary>
        /// Entry point for single-register replies. The branch depends on the stored FuntionCode
        /// rather than on the reply, and in the read branches the decoder depends on
        /// ReadResolveType.
        /// </summary>
        private void ResolveSingleData(SerialPortSendModel serialPortSendModel, string Code, string rcvd, bool arg2, object obj)
        {
            try
            {
                //获取到功能码
                if (FuntionCode == 3 ||
                    FuntionCode == 4 ||
                    FuntionCode == 0x39 ||
                    FuntionCode == 0x20 ||
                    FuntionCode == 0x40 ||
                    FuntionCode == 0x41 ||
                    FuntionCode == 0x42 ||
                    FuntionCode == 0x43 ||
                    FuntionCode == 0x44 ||
                    FuntionCode == 0x45 ||
                    FuntionCode == 0x46 ||
                    FuntionCode == 0x47 ||
                    FuntionCode == 0x40)
                {

                    // arg2 false means the read produced no data. That case is answered below with
                    // a "Read Unsucceed" event.
                    if (arg2)
                    {
                        string result = "";
                        // For function codes 0x40 to 0x47 no decoding is done. Content is empty
                        // and the raw reply goes out as OriginalContent.
                        if (FuntionCode == 0x40 ||
                            FuntionCode == 0x41 ||
                            FuntionCode == 0x42 ||
                            FuntionCode == 0x43 ||
                            FuntionCode == 0x44 ||
                            FuntionCode == 0x45 ||
                            FuntionCode == 0x46 ||
                            FuntionCode == 0x47)
                        {
                            MessageSenderModel sendModel1 = new MessageSenderModel()
                            {
                                Name = DeviceID.ToString(),
                                Flag = "Read succeed",
                                Content = result,
                                OriginalContent = rcvd,
                                State = SenderState.Success,
                                Ratio = Ratio,
                                obj = obj
                            };
                            this.OnReseiveSingleDataHandler?.Invoke(this, new ShineBus.Common.AllEvent.SendEventArgs(sendModel1));
                            return;
                        }
                        switch (ReadResolveType)
                        {
                            // Ratio holds the bit index here. With bread set, the reply is
                            // answered after 100 ms by a write that changes only that bit, and
                            // FuntionCode becomes 6 so the echo is not decoded again.
                            case ReadType.bite:
                                result = readResolveBite((int)Ratio, ref rcvd);
                                if (bread)
                                {
                                    Thread.Sleep(100);
                                    SetdataBite(ref rcvd, SetData, (int)Ratio);
                                }
                                break;
                            // With bread set, the high byte replaces the decoded low byte as the
                            // result. It is passed to SetdataLow8, so the event then reports the
                            // high byte as Content.
                            case ReadType.A02L:
                                result = readResolveA02L(Ratio, ref rcvd);
                                if (bread)
                                {
                                    result = readResolveA02H(1, ref rcvd);
                                    Thread.Sleep(200);
                                    SetdataLow8(result, ushort.Parse(RegisterAddress), SetData, (int)Ratio);
                                }
                                break;
                            case ReadType.A02H:
                                result = readResolveA02H(Ratio, ref rcvd);
                                break;
                            case ReadType.Data16:
                                result = readResolveData16(Ratio, ref rcvd);
                                break;
                            case ReadType.A16://no read
                                // readResolveA uses DeviceID to choose register-specific handling
                                // and Ratio to choose the output format.
                                result = readResolveA(DeviceID, Ratio, ref rcvd);
                                break;
                            case ReadType.A32://no read
                                // readResolve1000 yields text only for registers 4 and 5. Any
                                // other register leaves the result empty.
                                result = readResolve1000(DeviceID, ref rcvd);
                                break;
                            case ReadType.Electrical:
                                result = readElectricalEnergy(Ratio, ref rcvd);
                                break;
                            //ModBus自定义类型
                            case ReadType.A01:
                                result = readResolveA32(Ratio, ref rcvd);
                                break;
                            case ReadType.DataJoin_Single:
                                result = readResolveSingle(ref rcvd, 0);
                                break;
                            // Only register 0x2D is decoded. The reply carries six registers, year
                            // to second, each four hex characters starting at character 6, and
                            // every part except the year is zero-padded to two digits, e.g. 0x0009
                            // becomes "09". For other registers the result stays empty.
                            case ReadType.DateTime://故障录波时间解析
                                switch (DeviceID)
                                {
                                    case 0x2D://45
                                        string sYear = Convert.ToInt32(rcvd.Substring(6, 4), 16).ToString();
                                        string sMonth = Convert.ToInt32(rcvd.Substring(10, 4), 16).ToString().Length == 1 ? "0" + Convert.ToInt32(rcvd.Substring(10, 4), 16).ToString() : Convert.ToInt32(rcvd.Substring(10, 4), 16).ToString();
                                        string sDay = Convert.ToInt32(rcvd.Substring(14, 4), 16).ToString().Length == 1 ? "0" + Convert.ToInt32(rcvd.Substring(14, 4), 16).ToString() : Convert.ToInt32(rcvd.Substring(14, 4), 16).ToString();
                                        string sHour = Convert.ToInt32(rcvd.Substring(18, 4), 16).ToString().Length == 1 ? "0" + Convert.ToInt32(rcvd.Substring(18, 4), 16).ToString() : Convert.ToInt32(rcvd.Substring(18, 4), 16).ToString();
                                        string sMinute = Convert.ToInt32(rcvd.Substring(22, 4), 16).ToString().Length == 1 ? "0" + Convert.ToInt32(rcvd.Substring(22, 4), 16).ToString() : Convert.ToInt32(rcvd.Substring(22, 4), 16).ToString();
                                        string sSecond = Convert.ToInt32(rcvd.Substring(26, 4), 16).ToString().Length == 1 ? "0" + Convert.ToInt32(rcvd.Substring(26, 4), 16).ToString() : Convert.ToInt32(rcvd.Substring(26, 4), 16).ToString();
                                        result = sYear + "-" + sMonth + "-" + sDay + " " + sHour + ":" + sMinute + ":" + sSecond;
                                        break;
                                }

                                break;
                        }
                        MessageSenderModel sendModel = new MessageSenderModel()
                        {
                            Name = DeviceID.ToString(),
                            Flag = "Read succeed",
                            Content = result,
                            OriginalContent = rcvd,
                            State = SenderState.Success,
                            Ratio = Ratio,
                            obj = obj
                        };
                        this.OnReseiveSingleDataHandler?.Invoke(this, new ShineBus.Common.AllEvent.SendEventArgs(sendModel));
                    }
                    else//arg = False 表示读取为空
                    {
                        // State stays Success here too. Consumers tell this case apart by Flag
                        // "Read Unsucceed" and the empty contents.
                        MessageSenderModel sendModel1 = new MessageSenderModel()
                        {
                            Name = DeviceID.ToString(),
                            Flag = "Read Unsucceed",
                            Content = "",
                            OriginalContent = "",
                            State = SenderState.Success,
                            Ratio = Ratio,
                            obj = obj
                        };
                        this.OnReseiveSingleDataHandler?.Invoke(this, new ShineBus.Common.AllEvent.SendEventArgs(sendModel1));
                    }
                }
                else if (FuntionCode == 6)
                {
                    ResolveSingleSetText(serialPortSendModel, rcvd, arg2, obj);
                }
            }
            catch (Exception ex)
            {
                // A reply too short for a decoder's Substring calls, or a bad number, ends here,
                // is logged and raises no event.
                DuiHelperLog.WriteErrorLog(ex);
            }

        }

        /// <summary>
        /// 收到多列数据必须是相连续地址
        /// </summary>
        /// <param name="serialPortSendModel">字典默认发送的空字符</param>
        /// <param name="Address">首地址寄存器</param>
        /// <param name="ReceivedListDatas">返回数据的集合</param>
        private void ResolveArrayData(SerialPortSendModel serialPortSendModel, List<int> ReceivedListDatas, int Address, bool arg3, string sRecvFunCode)
        {
            try
            {
                // strDic is whatever the latest ReadArrayRegisterData stored, so concurrent array
                // reads on one instance get the same tag. The address is narrowed to ushort.
                this.OnReceivedListDataHandler?.Invoke(serialPortSendModel, ReceivedListDatas, (ushort)Address, strDic, false, sRecvFunCode);
                HelpAction.OnReceiveDataAfterShowString?.Invoke($"{PubLangSer.Lang(Langs.ConfirmationInformation)}!");
            }
            catch (Exception ex)
            {

                DuiHelperLog.WriteErrorLog(ex);
            }
        }

        #region 请求单列数据
        /// <summary>
        /// 读取单列数据
        /// </summary>
        /// <param name="funtionCode">功能码</param>
        /// <param name="add">单列地址</param>
        /// <param name="addr">设备地址</param>
        /// <param name="ratio">获取到特定的值在计算</param>
        /// <param name="bRead">未知</param>
        /// <param name="readType">解析类型</param>
        public void ReadSingleRegisterData(byte funtionCode, string add, ushort addr, double ratio, bool bRead, ReadType readType)//无线芯片ID专用,频率 2000/(读取的数据)
        {
            try
            {
                bread = false;
                FuntionCode = funtionCode;
                if (bRead)
                {
                    RegisterAddress = add; DeviceID = addr; Ratio = ratio; ReadResolveType = readType;
                    // Register 45 is read as six registers so that the DateTime decoder gets year
                    // through second. Every other register is read as one.
                    if (addr == 45) ModbusSend(SerialHelpeName, add, FuntionCode, addr, 6);//故障录波记录的时候是6个寄存器,时间
                    else ModbusSend(SerialHelpeName, add, FuntionCode, addr, 1);
                    // Blocks the calling thread for two seconds after the frame is handed off,
                    // whether or not the reply has arrived.
                    Thread.Sleep(2000);
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }
        #endregion

        #region 设置单个数据
        /// <summary>
        /// 设置单个数据
        /// </summary>
        /// <param name="add">发送的数据包地址</param>
        /// <param name="addr">设置的寄存器的地址</param>
        /// <param name="ratio">比例</param>
        /// <param name="sSetData">要设置的数据</param>
        /// <param name="autoBegin">是否自动开机
        /// (02寄存器)
        /// arg1模拟值时传false
        /// data 实际值时传true
        /// </param>
        /// <param name="data">解析0x06对应数据，暂时使用data表示设置的数据，因为不用考虑如何解析</param>
        /// <param name="Remark">读取类型</param>
        /// <param name="IsSet02">是否设置02寄存器，默认设置，在输入Enter键设置时，不设置</param>
        public void SetSingleData(string add, ushort addr, double ratio, string sSetData, bool autoBegin, short data, string Remark, object obj = null, bool IsSet02 = true)//无线芯片ID专用,频率 2000/(读取的数据)
        {

            try
            {
                // The write resets bread and fixes FuntionCode at 6, so the echo is handled by
                // ResolveSingleSetText. RegisterAddress and DeviceID both take the register
                // address.
                bread = false;
                FuntionCode = 6;
                SetData = sSetData;
                DeviceID = addr;
                RegisterAddress = addr.ToString();

                //设置02开关寄存器
                Task.Factory.StartNew(() =>
                {
                    if (IsSet02)
                    {
                        if (addr == 3 || addr == 22 || addr == 89)
                        {
                            ModbusSend(SerialHelpeName, add, 6, 2, (short)Convert.ToInt32(autoBegin), true, obj);
                            Thread.Sleep(2000);
                        }
                    }
                });

                // Remark must parse as a ReadType. If it does not, only the register-2 write above
                // can happen.
                if (Enum.TryParse<ReadType>(Remark, out ReadType readType))
                {

                    ReadResolveType = readType;

                    switch (ReadResolveType)
                    {
                        case ReadType.Data16:
                        case ReadType.A32:
                            // These writes run on a background task. The task reads the
                            // ReadResolveType field when it runs, not when it is queued.
                            Task.Factory.StartNew(() =>
                            {
                                //0x11030  当ratio==0时，传入的data表示要设置的数据，不需要*比例
                                if (ratio == 0 && ReadResolveType == ReadType.Data16)
                                {
                                    ModbusSend(SerialHelpeName, add, 6, addr, data, true, obj);
                                }
                                else if (ReadResolveType == ReadType.A32 && ratio == 0)
                                {
                                    set1000(add, addr, sSetData);
                                }
                                else
                                {
                                    // Scaled write: "12.5" with ratio 10 sends 125. The short cast
                                    // drops any fraction, and an empty sSetData sends nothing.
                                    if (sSetData != "")
                                    {
                                        ModbusSend(SerialHelpeName, add, 6, addr, (short)(Convert.ToDouble(sSetData) * ratio), true, obj);
                                    }
                                }
                            });
                            break;
                        case ReadType.A16://无B码器频率设置
                            // Ratio 2000 writes the quotient: input 50 sends 2000 / 50 = 40.
                            // readResolveA with ratio 2000 reverses this on reads.
                            if (ratio == 2000)
                            {
                                ModbusSend(SerialHelpeName, add, 0x06, addr, (short)(ratio / Convert.ToDouble(sSetData)), true, obj);

                            }
                            else
                            {
                                double dd = double.Parse(sSetData);
                                double dss = dd * ratio;
                                int iRate = 1;
                                // The factor 1000 applies only in the ratio 20 and 50 branches.
                                // Example: register 178 with ratio 20 and input 40 sends 40 / 20 *
                                // 1000 = 2000 as a ushort.
                                if (addr == 178 || addr == 144 || addr == 335) iRate = 1000;
                                if (ratio == 20)
                                    ModbusSendUshort(SerialHelpeName, add, 0x06, addr, (ushort)((Convert.ToDouble(sSetData) / ratio) * iRate));
                                else if (ratio == 50)
                                    ModbusSend(SerialHelpeName, add, 0x06, addr, (short)((Convert.ToDouble(sSetData) / ratio) * iRate));
                                else if (addr == 544 || addr == 545 || addr == 546)
                                    ModbusSendUshort(SerialHelpeName, add, 0x06, addr, (ushort)(Convert.ToDouble(sSetData) / ratio));
                                else
                                    ModbusSend(SerialHelpeName, add, 0x06, addr, (short)(dss), true, obj);
                            }
                            break;
                        case ReadType.Electrical://电量频率设置
                            // Electrical values are not written by this method.
                            break;
                        case ReadType.DateTime://时间设置
                            // The date or time text goes to setTime, which splits it into
                            // registers itself.
                            setTime(add, addr, false, sSetData);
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

        #region 读取多个寄存器

        /// <summary>
        /// addr is the slave ID text, firstadd the first register and length the register count.
        /// The reply is delivered later through ResolveArrayData.
        /// </summary>
        public void ReadArrayRegisterData(byte function, string addr, ushort firstadd, string dicstr, short length, Func<ushort, bool> onForbiddenAction = null, object obj = null)
        {
            try
            {
                if (onForbiddenAction != null)
                {
                    // The callback can veto a register: a false return sends nothing for firstadd.
                    if (!onForbiddenAction(firstadd))//如果返回false，则进入下次循环
                    {
                        return;
                    }
                }

                List<int> ReceivedListDatas = new List<int>();
                // When the port helper reports that it is not connected, the call returns without
                // sending and without any event.
                if (deviceShinebus.DicServerSerialPort[SerialHelpeName].serialPortHelper.IsConnected)
                {
                    ReceivedListDatas.Clear();
                    // Stored on the instance so ResolveArrayData can return it with the reply.
                    strDic = dicstr;
                    ModbusSend(SerialHelpeName, addr, function, firstadd, length, false, obj);
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }
        #endregion

        #region 是否为当前温控的回话

        /// <summary>
        /// True when this instance's DownloaderID equals the port helper's current UI name, or when
        /// DownloaderID is empty.
        /// </summary>
        private bool IsToResolve()
        {
            bool b = false;
            string CurrentCommunity = deviceShinebus.DicServerSerialPort[SerialHelpeName].serialPortHelper.CurrentCommunityUIName;
            if (DownloaderID == CurrentCommunity || string.IsNullOrEmpty(DownloaderID))
                b = true;
            return b;
        }
        #endregion

        #region 1000
        /// <summary>
        /// 每当按键按下后发送设置值的-b码值
        /// </summary>
        private void set1000(string add, ushort addr, string sSetData)
        {
            short iSetData89 = 0;
            short iSetData = 0;
            short SetData = 0;
            Task.Factory.StartNew(() =>
            {
                if (addr == 0x04)//预设电网功率 最大负载值
                {
                    // Register 4 stores the magnitude. Example: "-1500" writes 1500, and the sign
                    // is sent separately through register 89.
                    SetData = (short)Convert.ToDouble(sSetData);
                    iSetData = (Math.Abs(SetData));
                }
                else if (addr == 631 ||
                addr == 111 ||
                addr == 113 ||
                addr == 115 ||
                addr == 117)
                {
                    // Offset encoding 10000 + x * 10000: 0.25 becomes 12500. readResolve1000
                    // reverses it for register 5. These five registers return after one write and
                    // get no register-89 command.
                    iSetData = (short)(10000 + Convert.ToDouble(sSetData) * 10000);
                    ModbusSend(SerialHelpeName, add, 6, addr, iSetData);
                    return;
                }
                else
                    iSetData = (short)(10000 + Convert.ToDouble(sSetData) * 10000);
                ModbusSend(SerialHelpeName, add, 0x06, addr, iSetData);

                // Register 89 receives 4 for a positive value or 5 for zero or negative on
                // registers 4 and 920, and 1 for every other register. It is sent after the value
                // write.
                if (addr == 0x04 || addr == 920)
                {
                    if ((addr == 0x04 ? SetData : Convert.ToDouble(sSetData)) > 0)
                    {
                        iSetData89 = 0x04;
                    }
                    else iSetData89 = 0x05;
                }
                else iSetData89 = 0x01;
                ModbusSend(SerialHelpeName, add, 6, 89, iSetData89);
            });
        }  //0x04
        #endregion

        #region 电池组数据处理

        /// <summary>
        /// A02L、A02H 合并解析
        /// </summary>
        public string readResolveA02L(double ratio, ref string rcvd)
        {
            // A ratio of 0 is treated as 1, so the low byte is returned unscaled instead of
            // dividing by zero.
            if (ratio == 0) ratio = 1;
            int iData3 = Convert.ToInt32(rcvd.Substring(6, 2), 16);
            int iData4 = Convert.ToInt32(rcvd.Substring(8, 2), 16);
            int iData5 = iData3 * 256 + iData4;
            // On a little-endian machine arr[0] is the low byte of the register. Example: 0x1234
            // gives 0x34 = 52, and ratio 10 gives "5.2".
            byte[] arr = BitConverter.GetBytes(iData5);
            int iResult5 = Convert.ToInt32(arr[0]);


            string result = (Convert.ToDouble(iResult5) / ratio).ToString();
            return result;
        }

        public string readResolveA02H(double ratio, ref string rcvd)
        {
            if (ratio == 0) ratio = 1;
            int iData3 = Convert.ToInt32(rcvd.Substring(6, 2), 16);
            int iData4 = Convert.ToInt32(rcvd.Substring(8, 2), 16);
            int iData5 = iData3 * 256 + iData4;
            byte[] arr = BitConverter.GetBytes(iData5);
            // arr[1] is the high byte on a little-endian machine. Example: 0x1234 gives 0x12 = 18.
            int iResult = Convert.ToInt32(arr[1]);


            string result = (Convert.ToDouble(iResult) / ratio).ToString();
            return result;
        }
        #endregion

        public string readResolveData16(double ratio, ref string rcvd)
        {
            int iData3 = Convert.ToInt32(rcvd.Substring(6, 2), 16);
            int iData4 = Convert.ToInt32(rcvd.Substring(8, 2), 16);

            int iResult = 0;
            // The register is read as unsigned: 0xFFFF is 65535, and ratio 10 gives "6553.5".
            iResult = iData3 * 256 + iData4;//当功能码是04时正常接收

            string result = (Convert.ToDouble(iResult) / ratio).ToString();
            // With ratio 0, the division result is replaced by the raw value.
            if (ratio == 0) result = Convert.ToDouble(iResult).ToString();
            return result;
        }


        /// <summary>
        /// 得到永磁频率 
        /// </summary>
        public string readResolveA32(double ratio, ref string rcvd)
        {
            int iResult;
            int iData3 = Convert.ToInt32(rcvd.Substring(6, 2), 16);
            int iData4 = Convert.ToInt32(rcvd.Substring(8, 2), 16);

            // The first register is the high word. Example: 0x0001 and 0x86A0 give 65536 + 34464 =
            // 100000, and ratio 10 gives "10000". The reply must hold two registers, characters 6
            // to 13.
            int iData5 = iData3 * 256 + iData4;
            int iData6 = Convert.ToInt32(rcvd.Substring(10, 2), 16);
            int iData7 = Convert.ToInt32(rcvd.Substring(12, 2), 16);

            int iData8 = iData6 * 256 + iData7;
            iResult = iData5 * 65536 + iData8;
            string result = (Convert.ToDouble(iResult) / ratio).ToString();
            if (ratio == 0) result = Convert.ToDouble(iResult).ToString();

            return result;

        }
        /// <summary>
        /// 寄存器30，进行16位计算 
        /// </summary>
        public string readResolveA(ushort addr, double ratio, ref string rcvd)
        {
            int iData3 = Convert.ToInt32(rcvd.Substring(6, 2), 16);
            int iData4 = Convert.ToInt32(rcvd.Substring(8, 2), 16);

            int iResult = 0;
            iResult = iData3 * 256 + iData4;//当功能码是04时正常接收

            // The short cast reads the register as signed: 0xFF9C becomes -100.
            short ss = (short)(iData3 * 256 + iData4);
            if (ss < 0)
            {
                iResult = ss;
            }
            if (iResult > 32768 && addr == 123)
            {
                iResult = iResult - 65536;
            }


            string result = (Convert.ToDouble(iResult) / ratio).ToString();
            // Counts the digits after the decimal point. More than two, with any ratio other than
            // 0.05, gets one decimal: -100 / 3 prints "-33.3".
            int pos1 = result.IndexOf(".") < 0 ? result.Length : result.IndexOf(".");
            int length = result.Length - pos1 - 1;
            if (length > 2 && ratio.ToString() != "0.05")
            {
                result = (Convert.ToDouble(iResult) / ratio).ToString("#0.0");
            }
            // Ratios 20 and 50 print whole numbers.
            if (ratio == 20 || ratio == 50)
            {
                result = (Convert.ToDouble(iResult) / ratio).ToString("#0");
            }
            // Ratio 2000 prints the quotient 2000 / value: a register value of 40 prints "50".
            // This matches the A16 write in SetSingleData.
            if (ratio == 2000)
            {
                result = (ratio / Convert.ToDouble(iResult)).ToString("#0");
            }
            return result;
        }

        public string readResolveSingle(ref string rcvd, int num)
        {
            // Offset 6 skips ID, function and byte count, so num counts hex characters into the
            // data. One character is read: "010302A5" with num 0 gives 'A', which is "10".
            num = num + 6;
            int iData3 = Convert.ToInt32(rcvd.Substring(num, 1), 16);
            string result2 = Convert.ToDouble(iData3).ToString();

            return result2;
        }

        #region B码器
        /// <summary>
        /// 设置寄存器Bit数据
        /// </summary>
        /// <param name="bigAdd">设置数据包</param>
        /// <param name="iBit">Bit位的比例值</param>
        /// <param name="bRead">读取还是设置</param>
        /// <param name="sSetData">设置的数据</param>
        /// <param name="startAdd">设置寄存器的地址</param>
        public void SetiBit(string bigAdd, int iBit, bool bRead, string sSetData, string startAdd)
        {
            #region 读取

            bread = true;
            this.RegisterAddress = startAdd;
            this.FuntionCode = 3;
            this.DeviceID = ushort.Parse(bigAdd);
            this.Ratio = iBit;
            this.ReadResolveType = ReadType.bite;
            this.SetData = sSetData;
            ModbusSend(SerialHelpeName, DeviceID.ToString(), 0x03, ushort.Parse(RegisterAddress), 1);
            #endregion
        }
        /// <summary>
        /// 读取或设置低八位的数据
        /// </summary>
        /// <param name="bRead">读取或设置</param>
        /// <param name="add">寄存器地址</param>
        /// <param name="ratio">比例</param>
        /// <param name="sSetData">设置值</param>
        /// <param name="Addrbig">数据包</param>
        public void SetiBLow8(ReadType eeadResolveType, ushort add, int ratio, bool bRead, string sSetData, ushort Addrbig)
        {
            #region 读取
            this.RegisterAddress = add.ToString();
            this.FuntionCode = 3;
            this.DeviceID = Addrbig;
            this.Ratio = ratio;
            this.ReadResolveType = eeadResolveType;
            this.SetData = sSetData;
            ModbusSend(SerialHelpeName, DeviceID.ToString(), 3, add, 1);
            bread = true;
            #endregion
        }


        /// <summary>
        /// 读 b 码器
        /// </summary>
        public string readResolveBite(int iBit, ref string rcvd)
        {
            int iData3 = Convert.ToInt32(rcvd.Substring(6, 2), 16);
            int iData4 = Convert.ToInt32(rcvd.Substring(8, 2), 16);
            int iData9 = iData3 * 256 + iData4;
            // Example: 0x0005 with bit 2 gives 1, and with bit 1 gives 0.
            int iResult9 = (iData9 >> iBit) & (1);
            string result = iResult9.ToString();
            return result;
        }

        public string readResolve1000(ushort iAddr, ref string rcvd)
        {
            int iData3 = Convert.ToInt32(rcvd.Substring(6, 2), 16);
            int iData4 = Convert.ToInt32(rcvd.Substring(8, 2), 16);
            int iData9 = iData3 * 256 + iData4;

            string result = "";
            // Register 5 is decoded from offset form: 12500 gives 0.25. Register 4 is returned
            // raw, and any other register yields an empty string.
            if (iAddr == 5)
            {
                result = ((Convert.ToDouble(iData9) - 10000) / 10000).ToString();
            }
            else if (iAddr == 4)
            {
                result = (Convert.ToDouble(iData9)).ToString();
            }
            return result;
        }
        /// <summary>
        /// 设置16位2进制数的第n位是O或1，获得b码器数据
        /// </summary>
        public int setBit(int data, int n, int dataset)
        {
            int iResult = 0;
            bool[] boolBit = new bool[16];
            int[] iBit = new int[16];
            for (int i = 0; i < 16; i++)
            {
                iBit[i] = (data >> i) & (1);
            }

            iBit[n] = dataset;
            for (int i = 0; i < 16; i++)
            {
                iResult = iResult + ((iBit[i] << i) & 0xffff);
            }
            return iResult;
        }
        #endregion   //B 码器

        #region 电量
        public string readElectricalEnergy(double ratio, ref string rcvd)
        {
            int iData3 = Convert.ToInt32(rcvd.Substring(6, 2), 16);
            int iData4 = Convert.ToInt32(rcvd.Substring(8, 2), 16);
            int iData5 = iData3 * 256 + iData4;
            // Example: a register value of 3 with ratio 1 gives 3 * 65536 = 196608.
            string result = ((Convert.ToDouble(iData5) / ratio) * 65536).ToString();
            return result;
        }
        #endregion

        #region 设置时间

        public void setTime(string add, ushort iAddr, bool bRead, string sSetData)
        {
            try
            {
                // Only writing is implemented. With bRead true the method does nothing.
                if (!bRead)
                {
                    SetData = sSetData;

                    string[] sResult;
                    // Text containing "-" is split on '-', ' ' and ':' into year, month, day,
                    // hour, minute and second. Otherwise the fields are separated by '.'.
                    if (sSetData.Contains("-"))
                    {
                        sResult = sSetData.Trim().Split('-', ' ', ':');
                    }
                    else
                    {
                        sResult = sSetData.Trim().Split('.');
                    }



                    if (iAddr == 181 || iAddr == 195)
                    {
                        // Up to five attempts. Each check reads RecvDataText 150 ms after sending,
                        // and a function byte of 0x83, 0x84 or 0x86 is a Modbus exception reply.
                        // Success needs both writes accepted. iAddr moves by two after the second
                        // write, so the reported Name is the start register plus two. A fifth
                        // attempt without success reports Fail.
                        ushort startAddr = iAddr;
                        for (int i = 0; i <= 4; i++)
                        {
                            iAddr = startAddr;
                            int iSetData = Convert.ToInt32(sResult[0]);
                            int iSetData2 = Convert.ToInt32(sResult[1]);
                            int iSetData3 = iSetData * 256 + iSetData2;
                            ModbusSend(SerialHelpeName, add, 6, iAddr, (short)Convert.ToDouble(iSetData3));
                            Thread.Sleep(150);
                            string Rcved = this.deviceShinebus.DicServerSerialPort[SerialHelpeName].serialPortHelper.RecvDataText;
                            if (Rcved != null)
                            {
                                string FuncCode = Rcved.Substring(2, 2);
                                if (FuncCode != "86" && FuncCode != "83" && FuncCode != "84")
                                {
                                    int iSetData4 = Convert.ToInt32(sResult[2]);
                                    int iSetData5 = Convert.ToInt32(sResult[3]);
                                    int iSetData6 = iSetData4 * 256 + iSetData5;
                                    iAddr++;
                                    ModbusSend(SerialHelpeName, add, 6, iAddr++, (short)Convert.ToDouble(iSetData6));
                                    Thread.Sleep(150);
                                    string Rcvd2 = this.deviceShinebus.DicServerSerialPort[SerialHelpeName].serialPortHelper.RecvDataText;
                                    if (Rcvd2 != null)
                                    {
                                        string FuncCode2 = Rcvd2.Substring(2, 2);
                                        if (FuncCode2 != "86" && FuncCode2 != "83" && FuncCode2 != "84")
                                        {

                                            MessageSenderModel sendModel = new MessageSenderModel()
                                            {
                                                Name = iAddr.ToString(),
                                                Flag = "Set succeed",
                                                Content = sSetData,
                                                State = SenderState.Success
                                            };
                                            this.OnReseiveSingleDataHandler?.Invoke(this, new ShineBus.Common.AllEvent.SendEventArgs(sendModel));
                                            break;
                                        }
                                    }


                                }
                            }

                            if (i == 4)
                            {
                                MessageSenderModel sendModel = new MessageSenderModel()
                                {
                                    Name = iAddr.ToString(),
                                    Flag = "Set Unsucceed",
                                    Content = "",
                                    State = SenderState.Fail,
                                };
                                this.OnReseiveSingleDataHandler?.Invoke(this, new ShineBus.Common.AllEvent.SendEventArgs(sendModel));
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Every other register gets all fields in one multi-register write
                        // starting at iAddr.
                        SetData = sSetData;
                        short value = 0;
                        var array = new List<short>();

                        for (int i = 0; i < sResult.Length; i++)
                        {
                            // For register 45 the first field is taken as characters 2 and 3 read
                            // in decimal, so a four-digit year keeps its last two digits.
                            if (i == 0 && iAddr == 45) //Modbus协议组织的为十六进制表示，但2020-11-30 发现年份用 16进制解析形成的字符串都有问题，所以年份不解析为十六进制 
                            {
                                value = Convert.ToInt16(sResult[i].Substring(2, 2));
                            }
                            else
                                value = Convert.ToInt16(ShineBus.Common.HelperConvert.TwoHexCharsToByte(sResult[i]).ToString("x2"));

                            array.Add(value);


                        }

                        // add must be decimal text for the slave ID. The frame is built by
                        // MessageGenerationModule and sent as a prebuilt buffer.
                        var buffer = MessageGenerationModule.GetArrayDataWriteMessage(int.Parse(add), iAddr, array);

                        SendCustomDataMethod(SerialHelpeName, buffer, true, true);

                    }
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }

        #endregion

        #region 加入16进制的数据，连续设置数组

        /// <summary>
        /// Builds a write of several consecutive registers and sends it as a prebuilt frame. An
        /// empty buffer is dropped by SendCustomDataMethod.
        /// </summary>
        public void SettingArrayRegister(int slaveStation, ushort startAdr, IEnumerable<short> value)
        {

            var buffer = MessageGenerationModule.GetArrayDataWriteMessage(slaveStation, startAdr, value);

            SendCustomDataMethod(SerialHelpeName, buffer, true, true);

        }
        #endregion


        /// <summary>
        /// Passes record-file bytes on with Name set to the start address. Flag is "Set Unsucceed"
        /// in both cases, so State is what separates Success from Fail, and ByteContent is filled
        /// either way.
        /// </summary>
        private void ResolveeRecordFile(SerialPortSendModel serialPortSendModel, byte[] arg1, string firstAdd, bool arg2)
        {
            MessageSenderModel sendModel = new MessageSenderModel()
            {
                Name = firstAdd,
                Flag = "Set Unsucceed",
                Content = "",
                State = SenderState.Success,
            };
            if (arg2)
            {
                sendModel.ByteContent = arg1;
                this.OnReseiveSingleDataHandler?.Invoke(this, new ShineBus.Common.AllEvent.SendEventArgs(sendModel));
            }
            else
            {
                sendModel.ByteContent = arg1;
                sendModel.State = SenderState.Fail;
                this.OnReseiveSingleDataHandler?.Invoke(this, new ShineBus.Common.AllEvent.SendEventArgs(sendModel));
            }

        }
    }

}
