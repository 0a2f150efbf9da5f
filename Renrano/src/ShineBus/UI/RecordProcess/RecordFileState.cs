// RecordFileState / RecordFileType: the steps and the kinds of the record-file download that
// UC_UpdateProcess walks through (its dicRECStep orders the steps, in the order of its step
// numbers 1-10 and of the same names in Langs). Missing from the first commit;
// the members are the ones UC_UpdateProcess names.
namespace ShineBus.RecordProcess
{
    /// <summary>
    /// 录波文件下载步骤
    /// </summary>
    public enum RecordFileState
    {
        SetBaud,
        WaitSystemPrepare,
        SendFileLength,
        SendFileCRCCheck,
        EraserFlash,
        UPdateFlash,
        SendOver,
        ProcessSearch,
        WaitFini,
        ResetBaud,
    }

    /// <summary>
    /// 文件类型
    /// </summary>
    public enum RecordFileType
    {
        RecordFile,
        RecordCertificateFile,
    }
}
