// Missing classes written from their callers: the file logger the views take from IOC (one per
// key) to record the frames they send and receive, and the program-wide switch that turns it on.
using System;
using System.IO;
using System.Text;

namespace Renrano.FlashLoggerHelper
{
    /// <summary>
    /// The program-wide switch: frames are written to the logs only while it is on.
    /// </summary>
    public static class FlashLogger
    {
        public static volatile bool IsWriting;
    }
}

namespace Renrano.Component.Oscilloscope.Model
{
    public interface IFlashLogger
    {
        bool IsWriting { get; set; }

        bool IsUseTXT { get; set; }

        string FilePath { get; }

        void Register();

        void GetCustomLogger(string fileName, string category, bool autoTitle, string header, string directory);

        void GetCustomLoggerWithfileName(string loggerName, string fileName, string format, bool autoTitle, string header, string directory);

        void Info(string message, Exception exception = null);
    }

    /// <summary>
    /// Writes each Info line to the log file that GetCustomLogger/GetCustomLoggerWithfileName
    /// opened last (a .csv, or a .txt with IsUseTXT), after the file's header line.
    /// </summary>
    public class FlashLoggerExtension : IFlashLogger
    {
        private readonly object sync = new object();

        public bool IsWriting { get; set; }

        public bool IsUseTXT { get; set; }

        public string FilePath { get; private set; }

        public void Register()
        {
            IsWriting = false;
            FilePath = null;
        }

        public void GetCustomLogger(string fileName, string category, bool autoTitle, string header, string directory)
        {
            Open(Path.Combine(directory ?? "", category ?? ""), fileName, autoTitle, header);
        }

        public void GetCustomLoggerWithfileName(string loggerName, string fileName, string format, bool autoTitle, string header, string directory)
        {
            Open(directory ?? "", string.IsNullOrEmpty(fileName) ? loggerName : fileName, autoTitle, header);
        }

        private void Open(string directory, string name, bool autoTitle, string header)
        {
            if (string.IsNullOrEmpty(Path.GetExtension(name)))
                name += IsUseTXT ? ".txt" : ".csv";
            if (autoTitle)
                name = Path.GetFileNameWithoutExtension(name) + DateTime.Now.ToString("_yyyyMMddHHmmss") + Path.GetExtension(name);
            Directory.CreateDirectory(directory.Length == 0 ? "." : directory);
            lock (sync)
            {
                FilePath = Path.Combine(directory, name);
                if (!string.IsNullOrEmpty(header) && !File.Exists(FilePath))
                    File.WriteAllText(FilePath, header, Encoding.UTF8);
            }
        }

        public void Info(string message, Exception exception = null)
        {
            lock (sync)
            {
                if (FilePath == null)
                    return;
                File.AppendAllText(FilePath, message + (exception == null ? "" : "," + exception.Message) + Environment.NewLine, Encoding.UTF8);
            }
        }
    }
}
