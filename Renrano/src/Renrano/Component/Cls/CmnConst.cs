// CmnConst: the program-wide settings of the step log recording (how a log file is cut, and whether
// recording runs). Missing from the first commit; written from its caller (UCAutoUpdateVerSec.StartRecordLog).
namespace Renrano.Component
{
    public static class CmnConst
    {
        public static class LogRecord
        {
            /// <summary>ByTime: the log is cut into files by time while RecordLog is on; BySingle: one file a run.</summary>
            public enum logRecordModeEnum
            {
                ByTime,
                BySingle
            }

            public static logRecordModeEnum logRecordMode { get; set; } = logRecordModeEnum.BySingle;

            /// <summary>True while the log is being recorded.</summary>
            public static bool RecordLog { get; set; }
        }
    }
}
