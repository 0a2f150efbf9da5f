// The record-file download's command side (missing from the first commit; written from UC_UpdateProcess,
// which picks a ClassSendAbstract by file type, asks it for the ClassProviderAbstract that frames every
// command of the run and sends the frames through Downloader.SendCustomDataMethod).
namespace ShineBus.RecordProcess
{
    /// <summary>
    /// 业务类：按文件类型给出业务抽象类
    /// </summary>
    public class ClassSend
    {
        public ClassSendAbstract GetClassSendAbstract(RecordFileType recordFileType)
        {
            return new RecordFileSend();
        }
    }

    /// <summary>
    /// 业务抽象类：给出组帧的数据生成类
    /// </summary>
    public abstract class ClassSendAbstract
    {
        public abstract ClassProviderAbstract SendParament(RecordFileType recordFileType);
    }

    /// <summary>
    /// 录波/证书文件下载
    /// </summary>
    public class RecordFileSend : ClassSendAbstract
    {
        public override ClassProviderAbstract SendParament(RecordFileType recordFileType)
        {
            return new RecordFileProvider(recordFileType);
        }
    }
}
