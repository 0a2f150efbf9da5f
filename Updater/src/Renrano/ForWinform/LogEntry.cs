/*
 * Holds one log line as separate timestamp and message strings.
 */
namespace Renrano.ForWinform
{
    /// <summary>
    /// 副屏log对象
    /// </summary>
    public class LogEntry
    {
        public string Timestamp { get; set; }
        public string Message { get; set; }
    }
}
