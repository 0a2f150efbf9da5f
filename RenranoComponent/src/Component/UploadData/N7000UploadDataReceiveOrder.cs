/*
 * Holds the data shapes for an upload exchange over TCP. The internal constants are the "key="
 * prefixes that TCPClient.Analysis looks for, by substring, in each token of a reply, so changing
 * one changes which reply fields get recognised. RecN7000UPloadData stores the QN, ST, CN, PW, MN
 * and Flag values that Analysis pulls out of the last reply, and each later reply overwrites them.
 * SendByteModle goes with a send: Analysis marks it SendSucess when an ExeRtn field arrives.
 * N7000UPloadDataSendParamenters groups the header fields, a concentration dictionary and a
 * selector ID, the same shape that MakeSendDataPack reads from its HJ212Param argument.
 */
using System.Net.Sockets;

namespace Renrano.Component.UploadData
{
    /// <summary>
    /// 手持机接收的返回指令
    /// </summary>
    public  class N7000UploadDataReceiveOrder
    {
        /// <summary>
        /// 请求编码
        /// </summary>
        internal const string QN = "QN=";
        /// <summary>
        /// 系统编码
        /// </summary>
        internal const string ST = "ST=";
        /// <summary>
        /// 命令编码
        /// </summary>
        internal const string CN = "CN=";
        /// <summary>
        /// 访问密码
        /// </summary>
        internal const string PW = "PW=";
        /// <summary>
        /// 设备唯一标识
        /// </summary>
        internal const string MN = "MN=";
        /// <summary>
        /// 标志位
        /// </summary>
        internal const string Flag = "Flag=";
        /// <summary>
        /// 系统时间
        /// </summary>
        internal const string SystemTime = "SystemTime=";
        /// <summary>
        /// 上位机时间戳
        /// </summary>
        internal const string QnRtn = "QnRtn=";
        /// <summary>
        /// 执行结果 0:执行完毕 1:命令已接收 2:命令错误
        /// </summary>
        internal const string ExeRtn = "ExeRtn=";
        /// <summary>
        /// 实时数据上报时间
        /// </summary>
        internal const string RtdInterval = "RtdInterval=";
        /// <summary>
        /// 分钟数据上报时间
        /// </summary>
        internal const string MinInterval = "MinInterval=";
        /// <summary>
        /// 系统重启时间
        /// </summary>
        internal const string RestartTime = "RestartTime=";
        /// <summary>
        /// 顺序值
        /// </summary>
        internal const string SampleTime = "SampleTime=";
        /// <summary>
        /// 实时数据 
        /// </summary>
        internal const string Rtd = "Rtd=";
        /// <summary>
        /// 分钟数据
        /// </summary>
        internal const string Min = "Min=";
        /// <summary>
        /// 平均值
        /// </summary>
        internal const string Avg = "Avg=";
        /// <summary>
        /// 最大值
        /// </summary>
        internal const string Max = "Max=";
        /// <summary>
        /// 折算值
        /// </summary>
        internal const string ZsRtd = "ZsRtd=";
        /// <summary>
        ///  折算值的分钟
        /// </summary>
        internal const string ZsMin = "ZsMin=";
        /// <summary>
        /// 折算平均值
        /// </summary>
        internal const string ZsAvg = "ZsAvg=";
        /// <summary>
        /// 折算最大值
        /// </summary>
        internal const string ZsMax = "ZsMax=";
        /// <summary>
        /// 单元格数量
        /// </summary>
        internal const string Cou = "Cou=";
        /// <summary>
        /// 采样时间
        /// </summary>
        internal const string Polld = "Polld=";
        /// <summary>
        /// 分钟数据的起始时间点
        /// </summary>
        internal const string BeginTime = "BeginTime=";
        /// <summary>
        /// 分钟数据的终止时间点
        /// </summary>
        internal const string EndTime = "EndTime=";
        /// <summary>
        /// 单次数据的时间戳
        /// </summary>
        internal const string DataTime = "DataTime=";
        /// <summary>
        /// 超限值长度
        /// </summary>
        internal const string OverTime = "OverTime=";
        /// <summary>
        /// 新的访问密码
        /// </summary>
        internal const string NewPW = "NewPW=";
        /// <summary>
        /// 重发次数 浮毫克重量
        /// </summary>
        internal const string ReCount = "ReCount=";
        /// <summary>
        /// 仓位号
        /// </summary>
        internal const string VaseNo = "VaseNo=";
        /// <summary>
        /// 预置采用开始时间
        /// </summary>
        internal const string CstartTime = "CstartTime=";
        /// <summary>
        /// 采样部分结束时间
        /// </summary>
        internal const string Ctime = "Ctime=";
        /// <summary>
        /// 滤膜称重采样结束时间
        /// </summary>
        internal const string Stime = "Stime=";
    }
    /// <summary>
    /// 发送的标识
    /// </summary>
    public  class SendByteModle
    {
        /// <summary>
        /// Analysis sets this to SendModleEnum.SendSucess as soon as a reply token contains
        /// "ExeRtn="; nothing shown resets it, so a caller that reuses the instance keeps the
        /// success mark from an earlier exchange.
        /// </summary>
        public SendModleEnum sendModleEnum;
        /// <summary>
        /// Not set by the upload flow; SendData takes the server address as separate ip and port
        /// arguments instead.
        /// </summary>
        public System.Net.IPEndPoint HostIPEndPoint;
        /// <summary>
        /// Holds whatever the caller assigns; the upload and reply handling never read or change
        /// it.
        /// </summary>
        public int RollingCode;
        /// <summary>
        /// Created with the instance so the list is never null at construction; callers append
        /// bytes to it rather than assigning a new list.
        /// </summary>
        public System.Collections.Generic.List<byte> sendByte = new System.Collections.Generic.List<byte>();
    }

    /// <summary>
    /// 接收返回的实体类
    /// </summary>
    public  class RecN7000UPloadData
    {
        /// <summary>
        /// 请求编码
        /// </summary>
        public string QN { get; set; }
        /// <summary>
        /// 系统编码
        /// </summary>
        public string ST { get; set; }
        /// <summary>
        /// 命令编码
        /// </summary>
        public string CN { get; set; }
        /// <summary>
        /// 访问密码
        /// </summary>
        public string PW { get; set; }
        /// <summary>
        /// 设备唯一标识
        /// </summary>
        public string MN { get; set; }
        /// <summary>
        /// 数据传输方向  
        /// 0上传下达同时支持
        /// 1下行
        /// 2上行
        /// </summary>
        public string Flag { get; set; }
    }

    /// <summary>
    /// Header fields plus readings for one upload. In ConcDic each key becomes the prefix of a
    /// "key-Rtd=value,key-Flag=N" pair and each value is printed with two decimals. ID picks the
    /// layout: 0 ends every pair with ";", 1 and 2 leave off the final ";", and 2 also cuts the
    /// timestamp taken from QN to its first 10 characters.
    /// </summary>
    public  class N7000UPloadDataSendParamenters
    {
        /// <summary>
        /// 请求编码
        /// </summary>
        public string QN { get; set; }
        /// <summary>
        /// 系统编码
        /// </summary>
        public string ST { get; set; }
        /// <summary>
        /// 命令编码
        /// </summary>
        public string CN { get; set; }
        /// <summary>
        /// 访问密码
        /// </summary>
        public string PW { get; set; }
        /// <summary>
        /// 设备唯一标识
        /// </summary>
        public string MN { get; set; }
        /// <summary>
        /// 标志位
        /// 0不检查状态位
        /// 1仅操作执行结果应答
        /// 2仅操作执行完成后的结果
        /// 3操作执行结果应答和执行完成后的结果应答
        /// 4上传应答
        /// 5上传失败应答
        /// </summary>
        public string Flag { get; set; }
        /// <summary>
        /// 浓度数据Dictionary<"HJ212Up_SampleTableColumn","Value">
        /// </summary>
        public System.Collections.Generic.Dictionary<string, double> ConcDic { get; set; }
        /// <summary>
        /// 0是超标因子 1是分析仪数据 2发色谱数据
        /// </summary>
        public int ID { get; set; }

    }
}
