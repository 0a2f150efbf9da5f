/*
 * Drives an external executable over redirected standard streams. Queued image paths are written
 * one per line to its input, and its output lines are collected into a queue for polling. Start
 * launches the process and three background tasks. One drains imageQueue into stdin every 50 ms,
 * one reads stdout and one logs stderr to Debug. Output is held back until the process prints a
 * specific prompt line; after that each line is queued for TryGetOutput. Paths added before Start
 * stay queued and go out once the sender task runs.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

namespace Renrano.Component
{
    public class ImageSender
    {
        private ConcurrentQueue<string> imageQueue;
        private ConcurrentQueue<string> outputQueue;
        private Process process;
        private bool modelLoaded;
        /// <summary>
        /// Flips once to true when the prompt line appears and is never reset; only the stdout task
        /// reads it.
        /// </summary>
        private bool beginToRead = false;
        private StreamWriter inputWriter;

        public ImageSender(string exePath)
        {
            imageQueue = new ConcurrentQueue<string>();
            outputQueue = new ConcurrentQueue<string>();
            modelLoaded = false;

            process = new Process();
            process.StartInfo.FileName = exePath;
            // Redirecting the standard streams requires UseShellExecute to be false.
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardInput = true;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.RedirectStandardError = true;
            process.StartInfo.CreateNoWindow = true;
        }

        public void Start()
        {
            process.Start();
            inputWriter = process.StandardInput;

            // None of the three tasks is awaited, so Start returns at once; the sender loops
            // without end and the readers stop when their stream ends.
            Task.Run(() => ReadOutput());
            Task.Run(() => ReadErrors());
            Task.Run(() => SendImagePaths());
        }

        public void AddImagePath(string imagePath)
        {
            imageQueue.Enqueue(imagePath);
        }

        private async Task SendImagePaths()
        {
            while (true)
            {
                // Drains every path queued so far in FIFO order before sleeping, so a burst of
                // adds goes out together.
                while (imageQueue.TryDequeue(out string imagePath))
                {
                    inputWriter.WriteLine(imagePath);
                }
                
                // A 50 ms poll means a newly added path waits up to about 50 ms before being
                // written.
                await Task.Delay(50);
            }
        }

        private async Task ReadOutput()
        {
            using (StreamReader outputReader = process.StandardOutput)
            {
                while (!outputReader.EndOfStream)
                {
                    // Before the prompt, lines are read synchronously and echoed to Debug; the
                    // prompt line itself is consumed and never queued.
                    if (!beginToRead)
                    {
                        string L = outputReader.ReadLine();
                        if (L.Contains("请输入内容（输入 'exit' 退出程序"))
                        {
                            beginToRead = true;
                        }
                        else
                        {
                            Debug.WriteLine(L);
                        }
                    }
                    // Checked again in the same pass, so the line right after the prompt is read
                    // within the same iteration.
                    if (beginToRead)
                    {
                        string line = await outputReader.ReadLineAsync();
                        // Lines containing "bad allocation" are kept out of the queue but still
                        // written to Debug below.
                        if (!line.Contains("bad allocation"))
                            outputQueue.Enqueue(line);
                                                Debug.WriteLine(line);
                    }
                }
            }
        }

        private async Task ReadErrors()
        {
            using (StreamReader errorReader = process.StandardError)
            {
                while (!errorReader.EndOfStream)
                {
                    string errorLine = await errorReader.ReadLineAsync();
                    Debug.WriteLine("错误: " + errorLine);
                }
            }
        }

        /// <summary>
        /// 尝试获取数据
        /// </summary>
        /// <param name="output"></param>
        /// <returns></returns>
        public bool TryGetOutput(out string output)
        {
            // Non-blocking: it returns false at once when nothing is queued, and each line is
            // handed out only once.
            return outputQueue.TryDequeue(out output);
        }

        /// <summary>
        /// 等待外部进程退出
        /// </summary>
        public void WaitForExit()
        {
            // Blocks with no timeout; Close then releases the resources held by the Process
            // object.
            process.WaitForExit();
            process.Close();
            Debug.WriteLine("程序已结束。");
        }

        /// <summary>
        /// 终止子进程
        /// </summary>
        public void Terminate()
        {
            // Kill runs only while the process is still running.
            if (!process.HasExited)
            {
                process.Kill();
                Debug.WriteLine("子进程已被终止。");
            }
        }

        /// <summary>
        /// 终止已启动的同名进程。
        /// </summary>
        /// <param name="exePath"></param>
        public static void KillExistingProcess(string exePath)
        {
            // 获取文件名（不带路径和扩展名）
            string processName = System.IO.Path.GetFileNameWithoutExtension(exePath);

            // 查找并终止所有同名进程
            foreach (var proc in Process.GetProcessesByName(processName))
            {
                // Matching is by file name alone, e.g. a path ending in detect.exe kills every
                // running "detect" process whatever its folder; each kill has its own try so one
                // failure is logged and the loop continues.
                try
                {
                    proc.Kill();
                    // Waits without a timeout, so the method returns only after each killed
                    // process has fully exited.
                    proc.WaitForExit(); // 等待进程完全退出
                    Debug.WriteLine($"已终止进程: {proc.ProcessName} (PID: {proc.Id})");
                }
                catch (Exception ex)
                {
                    Debug.WriteLine($"无法终止进程 {proc.ProcessName} (PID: {proc.Id}): {ex.Message}");
                }
            }
        }
    }
}
