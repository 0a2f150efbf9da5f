// MessageSenderModel: one queued frame and, on the way back, one resolved reply. Missing from the
// first commit; written from its callers (Device.PackDataProvider, DeviceModel's send loop, Downloader's
// resolvers and the views' OnReseiveSingleDataHandler handlers, which read e.Sender).
using Renrano.Core.DataModel;

namespace ShineBus.Model
{
    public class MessageSenderModel
    {
        /// <summary>
        /// 名称（从站号或寄存器地址）
        /// </summary>
        public string Name { get; set; }
        public string Flag { get; set; }
        public string Content { get; set; }
        public string OriginalContent { get; set; }
        public SenderState State { get; set; }
        public double Ratio { get; set; }
        public int Function { get; set; }
        public object obj { get; set; }
        public byte[] ByteContent { get; set; }
        public bool IsToResolveArrayData { get; set; }
        public string downloaderUIIDName { get; set; }
    }
}
