/*
 * Represents one serial-port device. A background thread started in the constructor drains
 * senderQueue and writes each request to serialPortHelper, attaching a CurrentModbusModel that
 * names the Downloader to notify. SerialPortDataReceivedProcess is the receive callback: it
 * publishes each frame, checks the CRC and dispatches the hex text by function code and length to
 * that downloader's resolve handlers. For requests not flagged IsToResolveArrayData, it instead
 * accumulates chunks until the expected length arrives. SerialPortErrorProcess turns port errors
 * into messages for the same downloader, and ReadBuffer hands the latest frame to a polling caller
 * once.
 */
using ShineBus.Common;
using ShineBus.SerialPortHelper;
using ShineBus.Model;
using Renrano.Shinebus.Helper;
using Renrano.DuiHelpers;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using static Renrano.Core.Service;
using System.Xml.Linq;
using Renrano.Shinebus.SerialPortHelper;
using Newtonsoft.Json;
using static Renrano.Shinebus.UI.AutoCal.UCDiskAutoUpdate;


namespace Renrano.Shinebus.Model
{
    /// <summary>
    /// 将发送注册的仪器信息
    /// </summary>
    public class DeviceModel
    {

        #region 属性
        /// <summary>
        /// 设备类型（IPS2000TL#1-8）
        /// </summary>
        public string DeviceTypeName { get; set; }


        #region 接口相关，通用
        /// <summary>
        /// 串口
        /// </summary>
        public ServerSerialPort serialPortHelper { get; set; }

        /// <summary>
        /// 等待时间
        /// </summary>
        public int IntervalWaitTime { get; set; }

        /// <summary>
        /// 等待发送时间
        /// </summary>
        public int IntervalSendWaitTime { get; set; }



        public int ReadingCount { get; set; } = 125;

        #endregion
        /// <summary>
        /// 队列限制
        /// </summary>
        private int limit = 2000;

        private object lockObject = new object();

       
        /// <summary>
        /// Filled by callers and drained by SendProcess one item per pass; Clear empties it,
        /// including whenever the port is found closed.
        /// </summary>
        public readonly BlockingConcurrentQueue<MessageSenderModel> senderQueue = new BlockingConcurrentQueue<MessageSenderModel>();

        public bool reSingleOrMore { get; set; } = false;
        /// <summary>
        /// Called with each received error, before the downloader's handler.
        /// </summary>
        public Action<ServerSerialPort.SerialPortSendModel, string> action1;

        public Thread threadSend { get; set; } = null;
        #endregion

        #region 构造函数
        public DeviceModel()
        {

            // IsBackground lets the process exit while this endless loop is still running. The
            // thread starts at once, before serialPortHelper is set, and keeps looping until it is
            // set.
            threadSend = new Thread(new ThreadStart(SendProcess))
            {
                IsBackground = true,
            };
            threadSend.Start();
        }

        #endregion
        #region 队列清除操作
        /// <summary>
        /// 清除队列
        /// </summary>
        public void Clear()
        {
            #region 发送队列
            // Empties the queue by dequeuing until Count reaches zero; discarded requests are
            // never written.
            while (this.senderQueue.Count() > 0)
            {
                MessageSenderModel topSend;
                this.senderQueue.TryDequeue(out topSend);
            }
            #endregion
        }
        #endregion

        #region 获取发送队列
        /// <summary>
        /// 获取发送队列个数
        /// </summary>
        /// <returns></returns>
        public int getCount()
        {
            return senderQueue.Count();
        }
        #endregion

        #region 发送队列方法
        private void SendProcess()
        {
            try
            {
                while (true)
                {
                    if (serialPortHelper != null)
                    {
                        // While the port is closed, each pass empties the queue before trying to
                        // dequeue.
                        if (serialPortHelper.IsOpened == false)
                            Clear();
                        MessageSenderModel currentModel = null;

                        if (this.senderQueue.Count() > 0)
                        {
                            if (this.senderQueue.Count() > 0)
                            {
                                // After the dequeue, the remaining count is reported through
                                // Device.GetQueueCount if a listener is set.
                                this.senderQueue.TryDequeue(out var _dequeueSend);
                                Device.GetQueueCount?.Invoke(this.senderQueue.Count());
                                currentModel = _dequeueSend;
                            }
                        }

                        if (currentModel != null)
                        {
                            // The model built here carries the bytes sent, the caller's obj, the
                            // IsToResolveArrayData flag and downloaderUIIDName. These are the same
                            // fields the receive and error callbacks read from
                            // sendModel.NewCurrentModbusModel.
                            serialPortHelper.Write(currentModel.ByteContent,new CurrentModbusModel() {serverSerialPort = serialPortHelper, obj= currentModel.obj,ListToSendbytes = currentModel.ByteContent, IsToResolveArrayData= currentModel.IsToResolveArrayData, downloaderUIIDName = currentModel.downloaderUIIDName });
                        }
                        else
                        {
                            // Idle wait in 10 ms steps, ending early when a request arrives or
                            // when cnt*10 equals IntervalWaitTime, so 500 ms gives at most 50
                            // sleeps. A value that is not a positive multiple of 10 never matches,
                            // so the wait lasts until something is queued.
                            int cnt = 0;
                            while (true)
                            {
                                cnt++;
                                Thread.Sleep(10);
                                if (this.senderQueue.Count() > 0)
                                {
                                    break;
                                }
                                else if (cnt * 10 == this.IntervalWaitTime)
                                {
                                    break;
                                }
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Any exception ends the loop for good, so this thread stops sending after logging
                // it.
                DuiHelperLog.WriteErrorLog(ex, DuiHelpers.LogType.Log4Net);
            }
        }
        #endregion

        /// <summary>
        /// The last packet received, until ReadBuffer takes it.
        /// </summary>
        private byte[] lastReceivedBytes;

        /// <summary>
        /// 读取最近接收的报文（读后清空）
        /// </summary>
        public bool ReadBuffer(out byte[] buffer)
        {
            // Exchanging with null takes and clears the slot atomically, so each stored frame is
            // returned at most once. False means nothing new has arrived; a frame replaced by a
            // newer one before a call is never returned.
            buffer = Interlocked.Exchange(ref lastReceivedBytes, null);
            return buffer != null;
        }

        #region 串口数据完整接收 完整数据接收处理-上传P
        /// <summary>
        /// 完整数据接收处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="receiveBytes"></param>
        public void SerialPortDataReceivedProcess(object sender, byte[] receiveBytes, ServerSerialPort.SerialPortSendModel sendModel)
        {

            ServerSerialPort port = (ServerSerialPort)sender;
            // Stored before any checks, so ReadBuffer sees every frame, including ones that fail
            // the CRC or belong to no downloader; this plain write replaces any frame not yet
            // read.
            lastReceivedBytes = receiveBytes;
            try
            {
                // Every frame goes to PublicReceivedMessage as RTU before any filtering.
                ShinebusHelperMainUI.PublicReceivedMessage?.Invoke((ServerSerialPort)sender, receiveBytes, Renrano.Core.TypeCommunication.RTU);
                // Without NewCurrentModbusModel or a registered downloader name, nothing is
                // parsed.
                if (sendModel.NewCurrentModbusModel != null)
                {
                    bool IsToResolveArrayData = sendModel.NewCurrentModbusModel.IsToResolveArrayData;
                    String downloaderUIIDName = sendModel.NewCurrentModbusModel.downloaderUIIDName;
                    if (Downloader.DownloaderDic.ContainsKey(downloaderUIIDName))
                    {
                        Downloader downloader = Downloader.DownloaderDic[downloaderUIIDName];
                        if (IsToResolveArrayData)
                        {
                            //处理多数据
                            StringBuilder stringBuilder = new StringBuilder();
                            byte[] receiveDataAll = receiveBytes;
                            port.RecvDataText = "";
                            // The frame becomes unseparated hex text and is also stored in
                            // port.RecvDataText; function-code comparisons below, such as "0C",
                            // match only upper-case hex.
                            stringBuilder.Append(ShineBus.Common.HelperConvert.BytesToHexStringSplitByChar(receiveBytes, ""));
                            port.RecvDataText = stringBuilder.ToString();
                            string RecvDataText = port.RecvDataText;
                            if (RecvDataText.Length > 4)
                            {
                                // Characters 2-3 are the frame's second byte, the function code;
                                // the length check above guarantees they exist.
                                string funcodestr = RecvDataText.Substring(2, 2);

                                bool bResult = Device.CheckSumCRCData(downloader, receiveDataAll, sendModel, "R", funcodestr, port);
                                if (bResult)
                                {
                                    if (sendModel.NewCurrentModbusModel != null)
                                    {
                                        // Byte 1 of the request that was sent is its function
                                        // code; requests using codes 0x40 to 0x47 stop here after
                                        // the CRC check, without any resolve handler being called.
                                        byte sendAddrbyte = sendModel.NewCurrentModbusModel.ListToSendbytes[1];
                                        // 判断截取得读数字符串所包含的功能码的字符串
                                        List<byte> list = Enumerable.Range(0x40, 8).Select(i => (byte)i).ToList();

                                        // 是否包含功能码
                                        if (list.Contains(sendAddrbyte))
                                        {
                                            return;
                                        }
                                    }
                                    // Order matters: a "10" reply of 10 hex characters (5 bytes)
                                    // or 16 characters (8 bytes) goes to OnResolveSet10 before the
                                    // general "0A"/"0B"/"10" branch, which takes every other "10"
                                    // length. The length branches after that see only the
                                    // remaining codes: 14, 18 and 34 characters are 7, 9 and 17
                                    // bytes.
                                    if (funcodestr == "06")
                                    {
                                        //解析单个数据 06
                                        downloader.OnResolveSingle(sendModel, funcodestr, RecvDataText, true, sendModel.NewCurrentModbusModel.obj);

                                    }
                                    else if (funcodestr == "05")
                                    {
                                        //解析单个数据 05
                                        downloader.OnResolveSet10(sendModel, RecvDataText, true, sendModel.NewCurrentModbusModel.obj);
                                    }
                                    else if (funcodestr == "10" && RecvDataText.Length == 10)
                                    {
                                        //解析单个数据 10
                                        downloader.OnResolveSet10(sendModel, RecvDataText, true, sendModel.NewCurrentModbusModel.obj);
                                    }
                                    else if (funcodestr == "0C")
                                    {
                                        //绝大部分设备数据都采用0C方式获取
                                        Device.Resolve0CDownload(funcodestr, RecvDataText, downloader, sendModel);
                                    }
                                    else if (funcodestr == "10" && RecvDataText.Length == 16)
                                    {
                                        //解析Set02 10的单个数据
                                        downloader.OnResolveSet10(sendModel, RecvDataText, true, sendModel.NewCurrentModbusModel.obj);
                                    }
                                    else if (funcodestr == "0B" || funcodestr == "0A" || funcodestr == "10" )
                                    {
                                        //绝大部份设备获取Fac 的数据
                                        Device.Resolve0ADownload(funcodestr, RecvDataText, downloader, sendModel);
                                    }
                                    else if (RecvDataText != null && RecvDataText.Length == 14)
                                    {
                                        //解析Fac的单个数据 返回14字节
                                        Device.ResolveLength14Download(RecvDataText, downloader, sendModel);
                                    }
                                    else if (RecvDataText != null && RecvDataText.Length == 18)
                                    {
                                        // 解析Fac的单个数据 返回18字节 与CRC单独校验
                                        Device.ResolveLength18Download(RecvDataText, receiveDataAll, downloader, sendModel);
                                    }
                                    else if (RecvDataText != null && RecvDataText.Length == 34)
                                    {
                                        //针对特殊针对读规格写入返回的数据
                                        downloader.OnResolveSingle(sendModel, funcodestr, RecvDataText, true, sendModel.NewCurrentModbusModel.obj);
                                    }
                                    else if (RecvDataText != null && RecvDataText.Length == 10)
                                    {
                                        // A 10-character reply with any other code, or a "97"
                                        // reply when OnResolveRecordfile is not set, is ignored.
                                        if (funcodestr == "97")
                                        {
                                            //使用调试资料记录的返回
                                            if (downloader.OnResolveRecordfile != null)
                                                downloader.OnResolveRecordfile(sendModel, receiveDataAll, funcodestr, false);
                                        }
                                    }
                                    else
                                    {
                                        //解析SingleData
                                        downloader.OnResolveSingle(sendModel, "", "", false, sendModel.NewCurrentModbusModel.obj);
                                        // Any unmatched reply is reported first as a failed single
                                        // read and then as a check error.
                                        downloader.OnReceivedErrorHandler?.Invoke(sendModel, "校验错误");
                                    }
                                }
                            }

                        }
                        else
                        {
                            List<int> listData = new List<int>();
                            // Partial replies accumulate in sendModel.ReceivedBytesStringBuilder
                            // across calls, so one response may arrive in several chunks.
                            sendModel.ReceivedBytesStringBuilder.Append(ShineBus.Common.HelperConvert.BytesToHexStringSplitByChar(receiveBytes, ""));
                            int lengthRequire = 0;
                            if (sendModel.CurrentModbusModel != null)
                            {
                                // The expected hex length is 4 characters per register plus 10 for
                                // the address, function code, byte count and two CRC bytes, so
                                // Count 3 needs 22 characters (11 bytes). Anything shorter returns
                                // and waits for the next chunk.
                                lengthRequire = sendModel.CurrentModbusModel.Count * 4 + 10;
                                if (sendModel.ReceivedBytesStringBuilder.Length < lengthRequire)
                                    return;
                                if (sendModel.ReceivedBytesStringBuilder != null  )
                                {
                                    string RecvDataText = sendModel.ReceivedBytesStringBuilder.ToString();
                                    string funcodestr = RecvDataText.Substring(2, 2);
                                    // The CRC check is given the whole accumulated frame.
                                    bool bResult = Device.CheckSumCRCData(downloader, DuiHelperConvert.StrToHexByte(RecvDataText), sendModel, "R", funcodestr, port);
                                    if (bResult)
                                    {
                                        // Dropping six characters removes the address, function
                                        // code and byte count, so register i starts at byte i*2 of
                                        // the remainder. Only words that ByteConvertUshort reports
                                        // as read are added, so listData can hold fewer than Count
                                        // values.
                                        string tempDataText = RecvDataText.Remove(0, 6);
                                        byte[] bytes = DuiHelperConvert.StrToHexByte(tempDataText);
                                        for (int i = 0; i < sendModel.CurrentModbusModel.Count; i++)
                                        {
                                            (bool Result, ushort ushortValue) = DuiHelperConvert.ByteConvertUshort(bytes,true, i * 2);
                                            if (Result)
                                                listData.Add(ushortValue);
                                        }

                                        // Both array callbacks receive the same list and the
                                        // request's start address.
                                        downloader.OnResolveArrayData?.Invoke(sendModel, listData, (int)sendModel.CurrentModbusModel.Address, true, funcodestr);
                                        downloader.OnResolveArrayDataAction?.Invoke(sendModel, listData, (int)sendModel.CurrentModbusModel.Address, true, funcodestr);
                                    }
                                    // Cleared whether or not the CRC passed, so the next response
                                    // starts from an empty buffer.
                                    sendModel.ReceivedBytesStringBuilder.Clear();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, DuiHelpers.LogType.Log4Net);
            }
        }
        #endregion

        #region 串口传输错误 串口Error错误处理

        public void SerialPortErrorProcess(object sender, ServerSerialPort.enumSerialError enumError, string strError, ServerSerialPort.SerialPortSendModel sendModel)
        {
            try
            {
                ServerSerialPort port = (ServerSerialPort)(sender);

                // A null NewCurrentModbusModel throws here, and the catch below only logs it.
                String downloaderUIIDName = sendModel.NewCurrentModbusModel.downloaderUIIDName;
                if (Downloader.DownloaderDic.ContainsKey(downloaderUIIDName))
                {
                    Downloader downloader = Downloader.DownloaderDic[downloaderUIIDName];
                    string errorMessage = "";
                    switch (enumError)
                    {
                        case ServerSerialPort.enumSerialError.LinkError:
                            // A link error closes the port before the error is reported.
                            port.CloseCom();
                            errorMessage = "SerialPort Error：";
                            break;
                        case ServerSerialPort.enumSerialError.WriteError:
                            errorMessage = "Send Error：";
                            break;
                        case ServerSerialPort.enumSerialError.ReceivedError:
                            errorMessage = "Received Error：";
                            // For received errors, action1 and the downloader get the bare error
                            // text here. The downloader gets it again below, with the port mark
                            // and prefix, if the port has a UI name.
                            action1?.Invoke(sendModel, strError);
                            downloader.OnReceivedErrorHandler?.Invoke(sendModel, strError);
                            break;
                    }
                    string totalMessage = port.SerialMark + errorMessage + strError;
                    // Every error goes to OnReceiveDataAfterShowString as the port's SerialMark, a
                    // category prefix and the text, for example the mark plus "Send Error：" plus
                    // strError.
                    Component.Cls.HelpAction.OnReceiveDataAfterShowString?.Invoke(totalMessage);
                    if (port != null && !string.IsNullOrEmpty(port.CurrentCommunityUIName))
                    {
                        downloader.OnReceivedErrorHandler?.Invoke(sendModel, totalMessage);

                        // The message is shown under the UI name both before and after the mapped
                        // display name from DicSerialPortUIName, when one is registered.
                        DuiHelperMessage.DisplayMessage(port.CurrentCommunityUIName + " Error:" + totalMessage);
                        if (Downloader.DicSerialPortUIName.ContainsKey(port.CurrentCommunityUIName))
                            DuiHelperMessage.DisplayMessage(Downloader.DicSerialPortUIName[port.CurrentCommunityUIName] + " Error:" + totalMessage);
                        DuiHelperMessage.DisplayMessage(port.CurrentCommunityUIName + " Error:" + totalMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, DuiHelpers.LogType.Log4Net);
            }
        }
        #endregion
    }
}
