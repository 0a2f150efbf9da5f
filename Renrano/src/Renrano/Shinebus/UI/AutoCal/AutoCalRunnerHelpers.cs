// Missing classes of the AutoCal runner, written from their callers: the log analysis result,
// a custom read's result holder, a report row, the OCR program's reply, the thread-mode helper,
// the log panel, the screen capture and the FTP download of the OCR program.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Renrano.Shinebus.UI.AutoCal
{
    /// <summary> One run's outcome in a step log: 成功, 失败 or 结果无, with the lines that say so. </summary>
    public class LogAnalysisResult
    {
        public string Status { get; set; }

        public List<string> SuccessLines { get; } = new List<string>();

        public List<string> FailureLines { get; } = new List<string>();
    }

    /// <summary> A custom serial read's reply, in the form custom_output_data_type asks for. </summary>
    public class msg_read_model
    {
        public byte[] CodeTPByteArrayValue { get; set; }

        public ushort[] CodeTPUshortArrayValue { get; set; }

        public uint[] CodeTPUintByteValue { get; set; }
    }

    /// <summary> A row of the test report: its title, the image it shows and the row's condition. </summary>
    public class AutoItemTest
    {
        public AutoItemTest()
        {
        }

        public AutoItemTest(string title, string imagePath, string condition)
        {
            Title = title;
            ImagePath = imagePath;
            Condition = condition;
        }

        public string Title { get; set; }

        public string ImagePath { get; set; }

        public string Condition { get; set; }
    }

    /// <summary> The OCR program's reply (JSON): the recognized text blocks. </summary>
    public class OCRResult
    {
        public List<OCRTextBlock> TextBlocks { get; set; } = new List<OCRTextBlock>();
    }

    public class OCRTextBlock
    {
        public string Text { get; set; }

        public float Score { get; set; }
    }

    public enum ThreadModeStates
    {
        SetThreadMode_UserMode,
        SetThreadMode_SystemMode
    }

    /// <summary>
    /// The threads of a run: the feeding thread (0: none was handed over, no mode switch) and
    /// the thread the steps run on; the mode they were switched to.
    /// </summary>
    public static class TaskThreadHelper
    {
        public static long TaskThreadInIntPtr;

        /// <summary> The thread the sheets' steps run on: the worker that starts them. </summary>
        public static long TaskThreadOutIntPtr => Environment.CurrentManagedThreadId;

        public static ThreadModeStates? CurrentMode { get; private set; }

        public static bool SetThreadMode(long thread, ThreadModeStates mode)
        {
            if (thread <= 0)
                return false;
            CurrentMode = mode;
            return true;
        }

        public static void SetCurrentThreadPriority()
        {
            Thread.CurrentThread.Priority = ThreadPriority.Highest;
        }
    }

    /// <summary> The panel behind the log box; its text colour follows the last message's. </summary>
    public class CustomPanel : Panel
    {
        public void SetTextColor(Color color)
        {
            ForeColor = color;
        }
    }

    /// <summary> Saves a picture of the primary screen to the given PNG file. </summary>
    public class ScreenCapture
    {
        private readonly string path;

        public ScreenCapture(string path)
        {
            this.path = path;
        }

        public void CaptureScreenshot()
        {
            Rectangle bounds = Screen.PrimaryScreen.Bounds;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            using (var bitmap = new Bitmap(bounds.Width, bounds.Height))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                    g.CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);
                bitmap.Save(path, ImageFormat.Png);
            }
        }
    }

    /// <summary> Downloads a zip from an FTP server and unpacks it. </summary>
    public class FtpDownloader
    {
        private readonly string url;
        private readonly string user;
        private readonly string password;

        public FtpDownloader(string url, string user, string password)
        {
            this.url = url;
            this.user = user;
            this.password = password;
        }

        public async Task DownloadAndExtractZipAsync(string remoteFilePath, string localFilePath, string extractDirectory)
        {
            var request = (FtpWebRequest)WebRequest.Create(url.TrimEnd('/') + "/" + remoteFilePath.TrimStart('/'));
            request.Method = WebRequestMethods.Ftp.DownloadFile;
            request.Credentials = new NetworkCredential(user, password);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(localFilePath)));
            using (var response = (FtpWebResponse)await request.GetResponseAsync())
            using (var stream = response.GetResponseStream())
            using (var file = File.Create(localFilePath))
                await stream.CopyToAsync(file);
            Directory.CreateDirectory(extractDirectory);
            using (var zip = ZipFile.OpenRead(localFilePath))
            {
                foreach (var entry in zip.Entries)
                {
                    string target = Path.Combine(extractDirectory, entry.FullName);
                    if (string.IsNullOrEmpty(entry.Name))
                    {
                        Directory.CreateDirectory(target);
                        continue;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    entry.ExtractToFile(target, true);
                }
            }
        }
    }
}
