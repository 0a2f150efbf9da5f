/*
 * Each DeviceModel starts a background thread when it is built, and that thread sends the messages
 * queued in senderQueue out through serialPortHelper. The send path logs each outgoing frame
 * through PublicReceivedMessage, then hands the frame to Write along with a CurrentModbusModel
 * that carries the caller's object, the resolve flag and the downloader UI name. Replies arrive in
 * SerialPortDataReceivedProcess. It turns the bytes into unseparated hex text and finds the
 * Downloader registered under the UI name in DownloaderDic. After the CRC check it routes by
 * function-code text and frame length, or it collects a multi-register reply across several
 * receive events. Serial faults go through SerialPortErrorProcess, which reports them and closes
 * the port on link errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ShineBus.Common;
using System.Threading;
using ShineBus.SerialPortHelper;
using System.Windows.Forms;
using ShineBus.Model;
using System.Collections.Concurrent;
using System.Reactive.Linq;
using Renrano.DuiHelpers;
using System.Xml.Linq;
using Renrano.SQLite;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ShineBus.SerialPortHelper.RecordFileSystem;
using ShineBus.SerialPortHelper.DuiFormDevice;
using SunnyUI;
using Renrano.Core;
using Renrano.Shinebus.SerialPortHelper;
using Renrano.Shinebus.Model;
using Renrano.Component.Cls;

namespace Renrano.Shinebus.Model
{
    public class DeviceModel
    {

        /// <summary>
        /// Static, so it is shared by every DeviceModel. It is invoked with SurpervisorSendTool for
        /// outgoing frames and ToolSendSurpervisor for received bytes.
        /// </summary>
        public static Action<ServerSerialPort, byte[], TypeCommunication> PublicReceivedMessage; //数据处理中 调用（主UI（所通讯的数据））

        /// <summary>
        /// 设备名字
        /// </summary>
        public string DeviceTypeName { set; get; }

        public int ReadingCount { get; set; } = 125;
        public ServerSerialPort serialPortHelper { get; set; }
        /// <summary>
        /// Milliseconds of idle polling in SendProcess. The wait ends when h*10 equals this value
        /// exactly, so a value that is not a positive multiple of 10 ends the wait only when an
        /// item is queued.
        /// </summary>
        public int IntervalWaitTime { get; set; }
        public int IntervalSendWaitTime { get; set; }

        public bool reSingleOrMore { get; set; } = false;

        private int limit = 2000;



        private object lockObject = new object();
        public Thread threadSend { get; set; } = null;

        /// <summary>
        /// Has a capacity of 20, so a caller that enqueues into a full queue blocks until the send
        /// thread or Clear dequeues.
        /// </summary>
        public readonly BlockingConcurrentQueue<MessageSenderModel> senderQueue = new BlockingConcurrentQueue<MessageSenderModel>();

        /// <summary>
        /// 构造
        /// </summary>
        public DeviceModel()
        {
            // The thread starts before any property is set. SendProcess does nothing while
            // serialPortHelper is still null.
            threadSend = new Thread(SendProcess); //开启线程[线程数量为设备的个数]，每个设备进行独立设备下的发送数据[用了同一个发送队列]
            threadSend.IsBackground = true;//线程是后台操作  
            threadSend.Start();
        }



        /// <summary>
        /// Dequeues until the count reaches zero. Each dequeue releases a semaphore slot, which
        /// frees producers blocked in Enqueue.
        /// </summary>
        public void Clear()
        {
            while (senderQueue.Count() > 0)
            {
                senderQueue.TryDequeue(out var model);
            }
        }


        public int getCount()
        {
            return senderQueue.Count();
        }


        /// <summary>
        /// 发送  数据
        /// </summary>
        private void SendProcess()
        {
            try
            {
                while (true)
                {
                    if (serialPortHelper != null)
                    {
                        // When the port is closed, everything queued is dropped. With the queue
                        // now empty, this pass falls through to the idle wait.
                        if (!serialPortHelper.IsOpened)
                        {
                            Clear();//串口不是打开必须释放队列
                        }
                        MessageSenderModel model = null;
                        if (senderQueue.Count() > 0)
                        {
                            if (senderQueue.Count() > 0)
                            {
                                // Device.GetQueueCount receives the count left after this item was
                                // removed.
                                senderQueue.TryDequeue(out var resul);
                                Device.GetQueueCount?.Invoke(senderQueue.Count());
                                model = resul;
                            }
                        }

                        if (model != null)
                        {
                            // The frame is logged before it is written, so the log shows it even
                            // if Write then fails.
                            PublicReceivedMessage?.Invoke(serialPortHelper, model.ByteContent, TypeCommunication.SurpervisorSendTool);//日志

                            // These are the same fields the reply handlers later read from
                            // NewCurrentModbusModel: obj, the sent bytes, the resolve flag and the
                            // UI name used to look up the Downloader.
                            serialPortHelper.Write(model.ByteContent, new CurrentModbusModel() { obj = model.obj, ListToSendbytes = model.ByteContent, IsToResolveArrayData = model.IsToResolveArrayData, downloaderUIIDName = model.downloaderUIIDName });//串口发送数据
                        }
                        else
                        {
                            // Sleeps in 10 ms steps until an item arrives or the interval is used
                            // up. For example, with IntervalWaitTime 100 the loop breaks after 10
                            // steps, about 100 ms.
                            int h = 0;
                            while (true)
                            {
                                h++;
                                Thread.Sleep(10);
                                if (senderQueue.Count() > 0)
                                {
                                    break;
                                }
                                if (h * 10 == IntervalWaitTime)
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
                // An exception leaves the while loop, so it is logged and this device's send
                // thread ends. Nothing shown starts it again.
                DuiHelperLog.WriteErrorLog(ex);
            }
        }



        /// <summary>
        /// COM1接收  发送数据处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="receiveBytes"></param>
        /// <param name="sendModel"></param>
        public void SerialPortDataReceivedProcess(object sender, byte[] receiveBytes, ServerSerialPort.SerialPortSendModel sendModel)
        {
            ServerSerialPort serial = (ServerSerialPort)sender;
            try
            {
                // The raw bytes are logged before any validation, so frames that later fail the
                // checks still appear in the log.
                PublicReceivedMessage?.Invoke(serial, receiveBytes, TypeCommunication.ToolSendSurpervisor);//日志

                //解析并校验
                if (sendModel.NewCurrentModbusModel != null)
                {
                    // When true, the received bytes are treated as one complete frame. When false,
                    // chunks are added to sendModel.ReceivedBytesStringBuilder until a full
                    // register array has arrived.
                    bool IsToResolveData = sendModel.NewCurrentModbusModel.IsToResolveArrayData;

                    string downloaderUIIDName = sendModel.NewCurrentModbusModel.downloaderUIIDName;
                    // A reply whose UI name is not registered is ignored without any error report.
                    if (Downloader.DownloaderDic.ContainsKey(downloaderUIIDName)) //如果这个人（电脑User软件）不存在 return
                    {
                        Downloader Downloader = Downloader.DownloaderDic[downloaderUIIDName];
                        if (IsToResolveData)
                        {
                            StringBuilder stringBuilder = new StringBuilder();
                            byte[] bytes = receiveBytes;
                            serial.RecvDataText = "";
                            stringBuilder.Append(bytes.BytesToHexStringSplitByChar(""));
                            serial.RecvDataText = stringBuilder.ToString();
                            string ReceiveBytesTotal = serial.RecvDataText;
                            // Two hex characters per byte, so this requires at least three bytes.
                            // For example, "0106..." gives ReceiveByte "06", which is the second
                            // byte, the function code.
                            if (ReceiveBytesTotal.Length > 4)//收空数据问题
                            {
                                string ReceiveByte = ReceiveBytesTotal.Substring(2, 2);
                                bool resultCrc = Device.CheckSumCRCData(Downloader, bytes, sendModel, "R", ReceiveByte, serial);
                                if (resultCrc)
                                {
                                    //过滤读取块数据命令的回包
                                    if (sendModel.NewCurrentModbusModel != null)
                                    {
                                        byte sentFuncCode = sendModel.NewCurrentModbusModel.ListToSendbytes[1];
                                        // Builds function codes 0x40 through 0x47. Once the CRC
                                        // passes, replies to commands sent with any of these codes
                                        // are discarded here.
                                        List<byte> list = Enumerable.Range(0x40, 8).Select(o => (byte)o).ToList();
                                        if (list.Contains(sentFuncCode))
                                        {
                                            return;
                                        }
                                    }
                                    // The order of these branches matters. A "10" reply goes to
                                    // OnResolveSet10 only at 10 or 16 hex characters (5 or 8
                                    // bytes); any other length goes to Resolve0ADownload. The pure
                                    // length checks below are reached only for codes other than
                                    // 06, 0C, 0A, 0B and 10.
                                    if (ReceiveByte == "06")
                                    {
                                        Downloader.OnResolveSingle(sendModel, ReceiveByte, ReceiveBytesTotal, true, sendModel.NewCurrentModbusModel.obj);
                                    }
                                    else if (ReceiveByte == "10" && ReceiveBytesTotal.Length == 10)
                                    {
                                        Downloader.OnResolveSet10(sendModel, ReceiveBytesTotal, true, sendModel.NewCurrentModbusModel.obj);
                                    }
                                    else if (ReceiveByte == ("0C"))
                                    {
                                        Device.Resolve0CDownload(ReceiveByte, ReceiveBytesTotal, Downloader, sendModel);

                                    }
                                    else if (ReceiveByte == "10" && ReceiveBytesTotal.Length == 16)// 命令0x10 返回信息没有含数据
                                    {
                                        Downloader.OnResolveSet10(sendModel, ReceiveBytesTotal, true, sendModel.NewCurrentModbusModel.obj);
                                    }
                                    else if (ReceiveByte == ("0B") || ReceiveByte == ("0A") || ReceiveByte == ("10"))
                                    {
                                        Device.Resolve0ADownload(ReceiveByte, ReceiveBytesTotal, Downloader, sendModel);
                                    }
                                    else if (ReceiveBytesTotal != null && (ReceiveBytesTotal.Length == (14)))
                                    {
                                        Device.ResolveLength14Download(ReceiveBytesTotal, Downloader, sendModel);
                                    }
                                    else if (ReceiveBytesTotal != null && (ReceiveBytesTotal.Length == 18))
                                    {
                                        Device.ResolveLength18Download(ReceiveBytesTotal, bytes, Downloader, sendModel);
                                    }
                                    else if (ReceiveBytesTotal != null && (ReceiveBytesTotal.Length == 34))//升级开始后34字节返回
                                    {
                                        // 34 hex characters means a 17-byte reply.
                                        Downloader.OnResolveSingle(sendModel, ReceiveByte, ReceiveBytesTotal, true, sendModel.NewCurrentModbusModel.obj);//升级开始后返回34位返回

                                    }
                                    else if (ReceiveBytesTotal != null && (ReceiveBytesTotal.Length == 10))//录波文件
                                    {
                                        // A 10-character reply with any code other than "97"
                                        // reaches neither branch and is dropped without an error.
                                        if (ReceiveByte == ("97"))
                                            Downloader.OnResolveRecordfile?.Invoke(sendModel, bytes, ReceiveByte, false);//msg  true是ACK
                                    }

                                    else
                                    {
                                        // Every other shape is reported as a failed single resolve
                                        // with empty text, followed by a check-error message.
                                        Downloader.OnResolveSingle(sendModel, "", "", false, sendModel.NewCurrentModbusModel.obj);
                                        Downloader.OnReceivedErrorHandler?.Invoke(sendModel, "校验错误");
                                    }
                                }
                            }
                        }
                        else
                        {
                            //解析数组数据
                            List<int> NewlistStr = new List<int>();
                            // Each receive event appends its chunk here, so one reply can be built
                            // from several partial reads.
                            sendModel.ReceivedBytesStringBuilder.Append(receiveBytes.BytesToHexStringSplitByChar(""));
                            int add = 0;
                            if(sendModel.CurrentModbusModel != null)
                            {
                                // Each register adds 4 hex characters. The other 10 characters are
                                // the slave address, the function code, the byte count and two CRC
                                // bytes. For example, Count 3 needs 22 characters (11 bytes);
                                // anything shorter returns and waits for more data.
                                add = sendModel.CurrentModbusModel.Count * 4 + 10;
                                if (sendModel.ReceivedBytesStringBuilder.Length < add) return;
                                if (sendModel.ReceivedBytesStringBuilder != null)
                                {
                                    string ReceiveBytesTotal = sendModel.ReceivedBytesStringBuilder.ToString();
                                    string ReceiveByte = ReceiveBytesTotal.Substring(2, 2);
                                    bool resultCrc = Device.CheckSumCRCData(Downloader, DuiHelperConvert.StrToHexByte(ReceiveBytesTotal), sendModel, "R", ReceiveByte, serial);
                                    if (resultCrc)
                                    {
                                        // Removing 6 characters drops the first three bytes
                                        // (address, function code, byte count), so register i
                                        // starts at byte offset i*2.
                                        string r = ReceiveBytesTotal.Remove(0, 6);
                                        byte[] bytes = DuiHelperConvert.StrToHexByte(r);
                                        for (int i = 0; i < sendModel.CurrentModbusModel.Count; i++)
                                        {
                                            // A value whose conversion fails is skipped, so
                                            // NewlistStr can hold fewer than Count entries.
                                            var (result, tempData) = DuiHelperConvert.ByteConvertUshort(bytes, true, i * 2);
                                            if (result)
                                                NewlistStr.Add(tempData);
                                        }
                                        Downloader.OnResolveArrayData?.Invoke(sendModel, NewlistStr, sendModel.CurrentModbusModel.Address, true, ReceiveByte);
                                    }

                                    // The buffer is cleared whether or not the CRC passed, so the
                                    // next reply starts empty. Any characters beyond the expected
                                    // length are discarded as well.
                                    sendModel.ReceivedBytesStringBuilder.Clear();//清掉多余缓存
                                }
                            }
                           
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// COM1 接收  错误处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="enumError"></param>
        /// <param name="strError"></param>
        /// <param name="sendModel"></param>
        public void SerialPortErrorProcess(object sender, ShineBus.SerialPortHelper.ServerSerialPort.enumSerialError enumError, string strError, ServerSerialPort.SerialPortSendModel sendModel)
        {
            try
            {
                ServerSerialPort serial = (ServerSerialPort)sender;

                // A null UI name still reaches the error display, but with Downloader null no
                // handler is invoked.
                string downloaderUIIDName = sendModel.NewCurrentModbusModel?.downloaderUIIDName;
                if (downloaderUIIDName == null || Downloader.DownloaderDic.ContainsKey(downloaderUIIDName)) //如果这个人（电脑User软件）不存在 return
                {
                    Downloader Downloader = downloaderUIIDName == null ? null : Downloader.DownloaderDic[downloaderUIIDName];
                    string strErrorType = "";
                    switch (enumError)
                    {
                        case ServerSerialPort.enumSerialError.LinkError:
                            // After a link error the port is closed. Once IsOpened reports false,
                            // SendProcess drops whatever is queued.
                            serial.CloseCom();
                            strErrorType = "SerialPort Error：";
                            break;
                        case ServerSerialPort.enumSerialError.WriteError:
                            strErrorType = "Send Error：";
                            break;
                        case ServerSerialPort.enumSerialError.ReceivedError:
                            strErrorType = "Received Error：";
                            if (Downloader != null)
                                Downloader.OnReceivedErrorHandler?.Invoke(sendModel, strError);
                            break;
                    }
                    // An enum value not matched by the switch leaves the type prefix empty.
                    string strErrors = serial.SerialMark + strErrorType + strError;                                                                                    //显示在SHOW图
                    HelpAction.OnReceiveDataAfterShowString?.Invoke(strErrors);

                    if (serial != null && !string.IsNullOrEmpty(serial.CurrentCommunityUIName))
                    {
                        if (Downloader != null)
                            Downloader.OnReceivedErrorHandler?.Invoke(sendModel, strErrors);//OnReceivedErrorHandler   接收错误处理
                        // The error is shown under the port's UI name and, when
                        // DicSerialPortUIName maps that name, under the mapped name as well.
                        DuiHelperMessage.DisplayMessage(serial.CurrentCommunityUIName + " Error:" + strErrors);
                        if (Downloader != null && Downloader.DicSerialPortUIName.ContainsKey(serial.CurrentCommunityUIName))
                            DuiHelperMessage.DisplayMessage(Downloader.DicSerialPortUIName[serial.CurrentCommunityUIName] + " Error:" + strErrors);
                        DuiHelperMessage.DisplayMessage(serial.CurrentCommunityUIName + " Error:" + strErrors); //客户端异常提示

                    }
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }
    }
}
