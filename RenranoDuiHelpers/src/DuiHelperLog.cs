using System;
using System.IO;
using System.Text;

namespace Renrano.DuiHelpers
{
    /// <summary>
    /// Kind of a log entry; each kind is written to its own daily file under Log/.
    /// </summary>
    public enum LogType
    {
        Error,
        ERROR,
        Normal,
        NoUI,
        UI,
        Debug,
        Log,
        LogFile,
        Log4Net,
        LocalLog,
        WriteFile,
        Exception,
        ExceptionLog,
        Event,
        EventLog,
        Monitor,
        ProtocolLog,
        SerialPortLog,
        Serial,
        BufferLog,
        CanerPackLog,
        AssemblyLog,
        OnShowComm,
        LogType4Noting,
        Run,
        RunCmdError,
        Program,
        MainWindowError,
        Strategy,
        System,
        System_Logs,
        Winform,
        系统日志,
        运行日志,
        异常,
        绘图事件,
        抓大放小与应用性能日志
    }

    /// <summary>
    /// Receives every log entry after it is written (set by the program at start).
    /// </summary>
    public delegate void DuiHelperLogHandler(string message, LogType logType);

    /// <summary>
    /// Hooks the program sets at start: the language lookup and the log receiver.
    /// </summary>
    public static class DuiHelper
    {
        public static Func<string, string> LanguageHandler;
        public static DuiHelperLogHandler LogHandler;
    }

    /// <summary>
    /// Writes log entries to daily text files, Log/&lt;type&gt;_yyyyMMdd.log under the program folder.
    /// </summary>
    public static class DuiHelperLog
    {
        private static readonly object fileLock = new object();

        /// <summary>
        /// Folder of the log files; AppDomain base directory + Log unless set.
        /// </summary>
        public static string LogDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");

        public static void WriteLog(string message, LogType logType = LogType.Log)
        {
            Write(message, logType);
        }

        /// <summary>
        /// Writes the exception with its stack trace to the file of its type.
        /// </summary>
        public static void WriteErrorLog(this Exception ex, LogType logType = LogType.Error, int level = 0)
        {
            if (ex == null)
                return;
            Write(ex.GetType().Name + ": " + ex.Message + Environment.NewLine + ex.StackTrace, logType);
        }

        /// <summary>
        /// Path of the file that entries of this type go to today.
        /// </summary>
        public static string GetLogFile(LogType logType)
        {
            return Path.Combine(LogDir, logType + "_" + DateTime.Now.ToString("yyyyMMdd") + ".log");
        }

        private static void Write(string message, LogType logType)
        {
            try
            {
                string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " [" + logType + "] " + message + Environment.NewLine;
                lock (fileLock)
                {
                    Directory.CreateDirectory(LogDir);
                    File.AppendAllText(GetLogFile(logType), line, Encoding.UTF8);
                }
                DuiHelper.LogHandler?.Invoke(message, logType);
            }
            catch (IOException)
            {
                // A log that can't be written must not stop the caller.
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }

    /// <summary>
    /// The program's event log: entries handed on from DuiHelperLog through DuiHelper.LogHandler.
    /// </summary>
    public static class HelpFuns
    {
        public static class Log
        {
            public static void Eventlogs(string message, LogType logType)
            {
                System.Diagnostics.Trace.WriteLine("[" + logType + "] " + message);
            }
        }
    }
}
