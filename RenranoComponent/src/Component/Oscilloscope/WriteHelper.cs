/*
 * Queues log entries from any thread and writes them, on a background task, as lines of per-object
 * CSV files under a Logs folder of the working directory. SaveLog and Info only enqueue a string
 * array. The listener started by the constructor dequeues entries while OscilloscopeAction.isstop
 * is set and passes them to WriteLog, which gets the target file from GetLogFilePath and appends
 * the message text. Files sit in a Name#0 subfolder and are named by object, day and part number.
 * When the day's part 0 file grows past MaxSizeBackup, GetLogPath moves to the next free part and
 * remembers it per object in dicDifferentpartNum.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Renrano.Component.Oscilloscope
{


    public class WriteHelper
    {
        /// <summary>
        /// Level tags stored as the first element of each queued entry; SaveLog accepts any string
        /// here without checking it.
        /// </summary>
        public const string InfoLevel = "INFO";
        public const string WarnLevel = "WARN";
        public const string ErrorLevel = "ERROR";
        /// <summary>
        /// Each entry is the eight-element array built by SaveLog: level, thread id, source,
        /// message, trace and three spare fields. Only the source (index 2) and the message (index
        /// 3) reach the file.
        /// </summary>
        public readonly ConcurrentQueue<string[]> logMsgQueue = new ConcurrentQueue<string[]>();
        /// <summary>
        /// Cancelled only by the finalizer; its token ends the listener loop.
        /// </summary>
        private readonly CancellationTokenSource cts = null;

        /// <summary>
        /// 1024 * 1024 * 50 = 52,428,800 bytes.
        /// </summary>
        private long maxSizeBackup = 1024 * 1024 * 50;          // 默认单个日志最大为50M

        private readonly List<string> lstObjectName = new List<string> { "MessageInfo" };

        private ManualResetEvent manual = new ManualResetEvent(true);
        /// <summary>
        /// Evaluated once, when the type is first used, so a later change of the working directory
        /// does not move the log folder; assigning this field does.
        /// </summary>
        public static string SaveFilePath = Environment.CurrentDirectory + "\\Logs";
        /// <summary>
        /// Holds the header line written when an object's file is empty. WriteLog can only use
        /// object names found here, and the constructor adds just MessageInfo.
        /// </summary>
        public Dictionary<string, string> DicHeaderString = new Dictionary<string, string>();
        /// <summary>
        /// Holds the part number GetLogPath last chose for each object. It is never cleared, so it
        /// carries over to later days.
        /// </summary>
        private Dictionary<string, int> dicDifferentpartNum = new Dictionary<string, int>();
        /// <summary>
        /// Set to SaveFilePath by GetLogFilePath; GetLogPath creates its subfolders here.
        /// </summary>
        public string logFileDir = "";

        private static WriteHelper _instance = null;

        /// <summary>
        /// Each instance starts its own listener task. Exceptions are logged, not rethrown.
        /// </summary>
        public WriteHelper()
        {
            try
            {
                cts = new CancellationTokenSource();
                ListenSaveLogAsync(cts.Token);
                if (!DicHeaderString.ContainsKey("MessageInfo")) DicHeaderString.Add("MessageInfo", "Time,Unit,OATime,Count,Chanel1,Chanel2,Chanel3,Chanel4,Message\r\n");
            }
            catch (Exception ex)
            {
                DuiHelpers.DuiHelperLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        ///  文件是否被占用
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public Boolean IsFileLocked(FileInfo file)
        {
            FileStream stream = null;
            try
            {
                // FileShare.None makes the open fail while any other handle is open.
                // FileNotFoundException derives from IOException, so a missing file also reports
                // true; other exception types propagate.
                stream = file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            }
            catch (IOException)
            {

                return true;
            }
            finally
            {
                // Closes the probe handle so the check itself does not leave the file locked.
                if (stream != null)
                    stream.Close();
            }

            return false;
        }

        /// <summary>
        /// 删除已经存在的文件
        /// </summary>
        /// <param name="name">文件名</param>
        public void DelExistFile(string name)
        {
            // Path.Combine with one argument returns that argument unchanged.
            string saveFilePath = Path.Combine(SaveFilePath);
            // 判断是否存在文件夹
            if (!Directory.Exists(saveFilePath)) return;
            // Files inside the per-object subfolders are deleted as well. The subfolders stay.
            File.SetAttributes(saveFilePath, FileAttributes.Normal);    //取消txt的只读属性
            DeleteOldLog(SaveFilePath);
            return;
        }

        /// <summary>
        ///单例
        /// </summary>
        public static WriteHelper Default
        {
            get
            {
                // If two threads both see null, each builds an instance and starts its listener.
                // CompareExchange stores only the first, and both threads return the stored one.
                if (_instance == null)
                {
                    var temp = new WriteHelper();
                    Interlocked.CompareExchange(ref _instance, temp, null);
                }
                return _instance;

            }
        }

        /// <summary>
        /// 清空日志队列
        /// </summary>
        public void ClearQueue()
        {
            // Discards pending entries without writing them.
            while (logMsgQueue.TryDequeue(out _))
            {
            }
        }

        private void ListenSaveLogAsync(CancellationToken cancellationToken)
        {

            // The token keeps the task from starting if it is already cancelled; otherwise the
            // loop checks it once per pass.
            Task.Factory.StartNew(() =>
           {
               DateTime lasttime = DateTime.Now;
               while (!cancellationToken.IsCancellationRequested)
               {
                   // While isstop is false nothing is written and entries stay in the queue.
                   if (OscilloscopeAction.isstop)
                   {
                       // The first test holds for any non-empty queue, so one queued entry is
                       // enough to trigger a write.
                       if (logMsgQueue.Count >= 1 || logMsgQueue.Count > 0 && (DateTime.Now - lasttime).TotalSeconds > 30)
                       {

                           var logs = new List<string[]>();
                           string[] temp = null;

                           // The limit of one means each pass dequeues and writes a single entry.
                           while (logs.Count < 1 && logMsgQueue.TryDequeue(out temp))
                           {

                               logs.Add(temp);
                           }

                           WriteLog(logs);
                           lasttime = DateTime.Now;
                       }
                       else
                       {
                           // Waits up to 5 seconds, but returns as soon as an entry is queued.
                           SpinWait.SpinUntil(() => logMsgQueue.Count >= 1, 5000);
                       }
                   }
                   else
                   {
                       SpinWait.SpinUntil(() => logMsgQueue.Count >= 1, 5000);
                   }

               }
           }, cancellationToken);
        }

        /// <summary>
        /// Returns the path of part partNum in folder ObjectName#zipNum, creating folders and an
        /// empty file as needed. If that file is over MaxSizeBackup and partNum is below 10, it
        /// takes the highest part number found for today, adds one and calls itself with the
        /// result. From part 10 up, the path is returned even when the file is oversized.
        /// </summary>
        private string GetLogPath(string ObjectName, string RootLogPath, int partNum, int zipNum)
        {
            string logFilePath = string.Empty;
            try
            {
                if (!Directory.Exists(RootLogPath)) Directory.CreateDirectory(RootLogPath);
                if (!Directory.Exists(Path.Combine(logFileDir, string.Format("{0}#{1}", ObjectName, zipNum)))) Directory.CreateDirectory(Path.Combine(logFileDir, string.Format("{0}#{1}", ObjectName, zipNum)));
                logFilePath = Path.Combine(RootLogPath, string.Format("{0}#{1}", ObjectName, zipNum), ObjectName + "_" + DateTime.Now.ToString("yyyy-MM-dd") + "#" + partNum.ToString() + ".csv");
                Boolean bIsChgFile = true;
                // OpenOrCreate creates a missing part at length zero, so a newly chosen part
                // passes the size test and ends the recursion.
                using (FileStream fileStream = File.Open(logFilePath, FileMode.OpenOrCreate, FileAccess.Read))
                {

                    // 判断日志文件容量是否大于阈值
                    if (fileStream.Length > MaxSizeBackup)
                    {
                        // false here means the file is full and a new part is needed.
                        bIsChgFile = false;
                    }
                }

                if (partNum < 10)
                {
                    if (!bIsChgFile)
                    {
                        List<int> lstPartNum = new List<int>();
                        List<string> lstfiles = DuiHelpers.DuiHelperFile.GetAllFile(Path.Combine(RootLogPath, string.Format("{0}#{1}", ObjectName, zipNum)));
                        if (lstfiles.Count > 0)
                        {

                            for (int i = 0; i < lstfiles.Count; i++)
                            {
                                string file = lstfiles[i];
                                // For a file named Name_D#3.csv, the last path segment split at
                                // '#' gives Name_D, whose '_' part [1] is the day text D. The text
                                // after '#' up to '.' gives the part, 3.
                                string datetime = file.Split('\\')[file.Split('\\').Length - 1].Split('#')[0].Split('_')[1];
                                string partnum = file.Split('\\')[file.Split('\\').Length - 1].Split('#')[1].Split('.')[0];
                                // Only files of the current day count; parts from earlier days are
                                // ignored.
                                if (DateTime.Now.ToString("yyyy-MM-dd") == datetime)
                                {
                                    if (int.TryParse(partnum, out int num))
                                    {
                                        lstPartNum.Add(num);
                                    }
                                }
                            }
                        }
                        // Example: today's parts are 0, 1 and 2, and part 2 is full. The highest
                        // part is 2, so part 3 is stored and tried next.
                        int differentNum = lstPartNum.Max();
                        dicDifferentpartNum[ObjectName] = ++differentNum;
                        return GetLogPath(ObjectName, RootLogPath, dicDifferentpartNum[ObjectName], zipNum);
                    }
                }
            }
            catch (Exception ex)
            {

                // On an error the method returns the path built so far, or an empty string if it
                // failed before building one.
                DuiHelpers.DuiHelperLog.WriteErrorLog(ex);
            }
            return logFilePath;
        }

        /// <summary>
        /// 删除指定文件
        /// </summary>
        /// <param name="RootLogPath">目录</param>
        private static void DeleteOldLog(string RootLogPath)
        {

            if (!Directory.Exists(RootLogPath))
                return;
            try
            {
                var dir = new DirectoryInfo(RootLogPath);

                FileInfo[] files = dir.GetFiles("*.*", SearchOption.AllDirectories);
                if (files.Any())
                {
                    foreach (var file in files)
                    {
                        // The try encloses the whole loop, so the first file that cannot be
                        // deleted stops it and the files after it remain.
                        file.Delete();
                    }
                }

            }
            catch (Exception ex)
            {

                Debug.WriteLine(ex);
            }

        }

        /// <summary>
        /// 获取日志路径
        /// </summary>
        /// <param name="ObjectName"></param>
        /// <returns></returns>
        private string GetLogFilePath(string ObjectName)
        {
            try
            {
                logFileDir = SaveFilePath;
                // If the check fails, the method returns null and WriteLog writes nothing.
                if (DuiHelpers.DuiHelperCheck.CheckFileName(logFileDir))
                {

                    if (!Directory.Exists(logFileDir))
                    {

                        Directory.CreateDirectory(logFileDir);
                    }

                    string strFileName = ObjectName + DateTime.Now.ToString("yyyyMMdd");

                    // Each day starts at part 0 of folder Name#0; higher parts are reached only
                    // through GetLogPath.
                    if (!Directory.Exists(Path.Combine(logFileDir, string.Format("{0}#{1}", ObjectName, 0)))) Directory.CreateDirectory(Path.Combine(logFileDir, string.Format("{0}#{1}", ObjectName, 0)));
                    string logFilePath = Path.Combine(logFileDir, string.Format("{0}#{1}", ObjectName, 0), ObjectName + "_" + DateTime.Now.ToString("yyyy-MM-dd") + "#" + "0" + ".csv");

                    if (File.Exists(logFilePath))
                    {
                        FileInfo fileInfo = new FileInfo(logFilePath);

                        // 判断日志文件容量是否大于阈值
                        if (fileInfo.Length > MaxSizeBackup)
                        {
                            dicDifferentpartNum.TryGetValue(ObjectName, out int currentPartNum);
                            logFilePath = GetLogPath(ObjectName, logFileDir, currentPartNum, 0);
                        }
                    }
                    using (FileStream fileStream = File.Open(logFilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
                    {
                        // The header is written only into an empty file, so each new part starts
                        // with one header line.
                        if (fileStream.Length == 0)
                        {
                            // Throws KeyNotFoundException when ObjectName has no header; the catch
                            // below handles that like any other failure.
                            char[] chars = DicHeaderString[ObjectName].ToCharArray();
                            byte[] byteChars = Encoding.Default.GetBytes(chars, 0, chars.Length);
                            fileStream.Write(byteChars, 0, byteChars.Length);
                        }
                    }
                    return logFilePath;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Every failure here, whatever its cause, shows this message box and returns null.
                System.Windows.Forms.MessageBox.Show("当前保存文件已打开!");
                DuiHelpers.DuiHelperLog.WriteErrorLog(ex);
                return null;
            }
        }

        /// <summary>
        /// 将日志文件保存到本地
        /// </summary>
        /// <param name="logMsgs"></param>
        private void WriteLog(IEnumerable<string[]> logMsgs)
        {
            try
            {
                List<string> lst_logMsg = new List<string>();
                string ObjectName = "";
                foreach (string[] logMsg in logMsgs)
                {
                    // Index 2, the source, also serves as the object name. All lines in the batch
                    // go to the file of the last entry's source.
                    lst_logMsg.Add(logMsg[3]);
                    ObjectName = logMsg[2];
                }
                string file = GetLogFilePath(ObjectName);
                // A null or empty path means the file could not be prepared, and the entries are
                // dropped.
                if (file != null && !string.IsNullOrEmpty(file)) File.AppendAllLines(file, lst_logMsg);
            }
            catch (Exception ex)
            {

                DuiHelpers.DuiHelperLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 设置单个日志文件的最大大小
        /// </summary>
        public long MaxSizeBackup
        {
            get { return maxSizeBackup; }
            set
            {
                // Rejects zero and negative values, so every size test compares against a positive
                // limit.
                if (value <= 0)
                {
                    throw new ArgumentException("⽆效的MaxSizeBackup属性值");
                }

                maxSizeBackup = value;
            }
        }

        /// <summary>
        /// 保存数据信息
        /// </summary>
        /// <param name="logLevel">消息等级</param>
        /// <param name="msg">消息</param>
        /// <param name="source">消息来源 例如:类名/方法名</param>
        ///  <param name="detailTrace">路由</param>
        public void SaveLog(string logLevel, string msg, string source, string detailTrace = null, string other1 = null, string other2 = null, string other3 = null)
        {

            // Records the caller's managed thread id, not the writer's, and replaces null optional
            // fields with empty strings.
            logMsgQueue.Enqueue(new string[]
            {
                logLevel,
                Thread.CurrentThread.ManagedThreadId.ToString(),
                source,
                msg,
                detailTrace ?? string.Empty,
                other1 ?? string.Empty,
                other2 ?? string.Empty,
                other3 ?? string.Empty//备用字段 预留
            });
        }

        /// <summary>
        /// 输出调试信息
        /// </summary>
        public void Info(string msg, string source, string detailTrace = null, string other1 = null, string other2 = null, string other3 = null)
        {
            SaveLog(InfoLevel, msg, source, detailTrace, other1, other2, other3);
        }


        ~WriteHelper()
        {
            // Signals the listener loop to stop after its current pass.
            cts.Cancel();
        }
    }
}
