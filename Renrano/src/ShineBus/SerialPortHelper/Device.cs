// Device: the serial device registry and frame packer every Modbus screen goes through. Missing from
// the first commit; written from its callers (Downloader, DeviceModel, ShinebusHelperMainUI, the views):
// one DeviceModel (a ServerSerialPort and its send queue) per name, the frames queued for it, and the
// reply checks and resolvers DeviceModel hands a received frame to.
using System;
using System.Collections.Generic;
using System.IO.Ports;
using Renrano.Component.UploadData;
using Renrano.Core.DataModel;
using Renrano.DuiHelpers;
using Renrano.Shinebus.Model;
using ShineBus.Model;

namespace ShineBus.SerialPortHelper
{
    public class Device
    {
        /// <summary>
        /// 串口名称 → 串口及其发送队列
        /// </summary>
        public Dictionary<string, DeviceModel> DicServerSerialPort { get; } = new Dictionary<string, DeviceModel>();

        /// <summary>
        /// 从站地址
        /// </summary>
        public string SalveID { get; set; }

        /// <summary>
        /// 发送队列剩余个数
        /// </summary>
        public static Action<int> GetQueueCount;

        /// <summary>
        /// 显示接收到的报文
        /// </summary>
        public static Action<byte[]> OnShowReceivedByte;

        /// <summary>
        /// 创建通讯对象，主窗口的串口以 MainForm 为名
        /// </summary>
        public static Device CreateInstance(string portName, int boudRate, int dataBit, StopBits stopBit)
        {
            var device = new Device();
            device.CreatServerSerialPort(typeof(MainForm).Name, portName, boudRate, dataBit, stopBit);
            return device;
        }

        /// <summary>
        /// 创建（或替换）一个命名的串口，并把其接收和错误事件交给它的 DeviceModel
        /// </summary>
        public void CreatServerSerialPort(string name, string portName, int boudRate, int dataBit, StopBits stopBit)
        {
            // A whole Modbus RTU frame (at most 256 bytes) is handed on as one packet, not cut at the default 128.
            var port = new ServerSerialPort(portName, boudRate, dataBit, stopBit) { SerialMark = name, SerialReceviedLengthMax = 256 };
            port.ConfigSerialPort(portName, boudRate, dataBit, stopBit, Parity.None);
            var model = new DeviceModel() { serialPortHelper = port, DeviceTypeName = name };
            port.BindSerialPortDataReceivedProcessEvent(model.SerialPortDataReceivedProcess);
            port.BindSerialPortErrorEvent(model.SerialPortErrorProcess);
            DicServerSerialPort[name] = model;
        }

        /// <summary>
        /// 把一帧放入名为 key 的串口的发送队列，回复由 downloaderID 的 Downloader 解析
        /// </summary>
        public void PackDataProvider(string key, string downloaderID, string id, byte function, ushort addr, byte[] frame, int length, bool typeSende, bool isToAnalysisArray, object obj)
        {
            DicServerSerialPort[key].senderQueue.Enqueue(new MessageSenderModel()
            {
                Name = id,
                Function = function,
                ByteContent = frame,
                downloaderUIIDName = downloaderID,
                IsToResolveArrayData = isToAnalysisArray,
                obj = obj,
            });
        }

        /// <summary>
        /// CRC16 校验接收的报文；通过时标记当前发送为已成功，否则报告校验错误
        /// </summary>
        public static bool CheckSumCRCData(Downloader downloader, byte[] receiveBytes, ServerSerialPort.SerialPortSendModel sendModel, string type, string funcode, ServerSerialPort port)
        {
            OnShowReceivedByte?.Invoke(receiveBytes);
            if (receiveBytes.Length > 1)
                DataMessageMonitor.AddData(type, receiveBytes, receiveBytes.Length, funcode, false, port);
            // The CRC of a whole Modbus RTU frame, its own CRC included, is 0.
            bool result = receiveBytes.Length > 2 && HelperCRC.CRC16(receiveBytes) == 0;
            if (result)
                sendModel.State = ServerSerialPort.SenderState.已成功;
            else
                downloader.OnReceivedErrorHandler?.Invoke(sendModel, "校验错误");
            return result;
        }

        /// <summary>
        /// 0C 回复：字节数之后是寄存器数据
        /// </summary>
        public static void Resolve0CDownload(string funcode, string recvText, Downloader downloader, ServerSerialPort.SerialPortSendModel sendModel)
        {
            ResolveRegisters(funcode, recvText, downloader, sendModel);
        }

        /// <summary>
        /// 0A/0B/10 回复：字节数之后是寄存器数据
        /// </summary>
        public static void Resolve0ADownload(string funcode, string recvText, Downloader downloader, ServerSerialPort.SerialPortSendModel sendModel)
        {
            ResolveRegisters(funcode, recvText, downloader, sendModel);
        }

        /// <summary>
        /// 单个寄存器的回复（7 字节）
        /// </summary>
        public static void ResolveLength14Download(string recvText, Downloader downloader, ServerSerialPort.SerialPortSendModel sendModel)
        {
            downloader.OnResolveSingle?.Invoke(sendModel, recvText.Substring(2, 2), recvText, true, sendModel.NewCurrentModbusModel?.obj);
        }

        /// <summary>
        /// 两个寄存器的回复（9 字节），CRC 单独校验
        /// </summary>
        public static void ResolveLength18Download(string recvText, byte[] receiveBytes, Downloader downloader, ServerSerialPort.SerialPortSendModel sendModel)
        {
            bool result = HelperCRC.CRC16(receiveBytes) == 0;
            downloader.OnResolveSingle?.Invoke(sendModel, recvText.Substring(2, 2), recvText, result, sendModel.NewCurrentModbusModel?.obj);
        }

        private static void ResolveRegisters(string funcode, string recvText, Downloader downloader, ServerSerialPort.SerialPortSendModel sendModel)
        {
            // Hex text: address, function, byte count, then two bytes a register, then the CRC.
            int count = Convert.ToInt32(recvText.Substring(4, 2), 16) / 2;
            var listData = new List<int>();
            for (int i = 0; i < count && 6 + i * 4 + 4 <= recvText.Length - 4; i++)
                listData.Add(Convert.ToInt32(recvText.Substring(6 + i * 4, 4), 16));
            downloader.OnResolveArrayData?.Invoke(sendModel, listData, sendModel.Addr, true, funcode);
            downloader.OnResolveArrayDataAction?.Invoke(sendModel, listData, sendModel.Addr, true, funcode);
        }
    }
}
