// ClassResolveAbstract and Common (missing from the first commit; written from their one user,
// BraroVan's RecordFileResolve): a reply parser takes the reply bytes, the command waiting for it and
// the event its sender waits on; Common names the commands (by their 0x17 sub-command) and carries
// the event raised when a command's reply has come.
using System;
using System.Threading;

namespace ShineBus.RecordProcess
{
    /// <summary>
    /// 解析类抽象类
    /// </summary>
    public abstract class ClassResolveAbstract
    {
        public abstract void Resolve(byte[] recbyte, SenderModel sender, AutoResetEvent senderResetEvent);
    }

    public class Common
    {
        /// <summary>
        /// 命令名：文件长度、CRC校验、擦除、数据、结束
        /// </summary>
        public static class SenderName
        {
            public const string A = "02";
            public const string B = "03";
            public const string C = "04";
            public const string D = "05";
            public const string E = "06";
        }

        /// <summary>
        /// 命令收到应答
        /// </summary>
        public static Action<SenderModel> OnCMDEvent;
    }
}
