/*
 * Logs raw packets to a text file off the caller's thread. AddMessage queues each byte array with
 * its direction, and a background task started by the constructor turns each one into
 * hyphen-separated hex and appends a timestamped line to the file. StopProcessing closes the
 * queue, cancels the token and waits for that task; after that, AddMessage calls are ignored.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Threading.Tasks;

namespace Renrano.Shinebus.Helper
{
    public class MessageDisplay
    {
        private readonly BlockingCollection<(byte[] Data, bool IsFromServer)> _queue = new BlockingCollection<(byte[] Data, bool IsFromServer)>();
        private readonly System.Threading.Tasks.Task _writeTask;
        private readonly CancellationTokenSource _cts = new CancellationTokenSource();

        public string _filePath;
        private readonly SynchronizationContext _syncContext;

        public MessageDisplay(string filePath)
        {
            InitializeComponent();
            this._filePath = filePath;
             _syncContext = SynchronizationContext.Current; // 获取当前同步上下文
            _writeTask = Task.Factory.StartNew(ProcessQueue, _cts.Token);
        }

        private async void ProcessQueue()
        {

            try
            {
                while (!_cts.IsCancellationRequested)
                {
                    foreach (var item in _queue.GetConsumingEnumerable(_cts.Token))
                    {
                        var dataPack = item.Data;
                        bool IsFromServer = item.IsFromServer;
                        var message = ConvertBytesToString(dataPack);
                        // BitConverter.ToString puts a hyphen only between bytes, so {0x01, 0x03}
                        // gives "01-03" and is written, while one-byte and empty arrays are
                        // skipped.
                        if (!message.Contains("-"))
                            continue;
                        string strDir = "→";
                        // → marks data from the server and ← marks everything else.
                        if (!IsFromServer)
                            strDir = "←";


                        string logMessage = $"{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:ffff")} Data:{strDir} {message}\n";
                        // Opens and appends per message; if the file is not writable the message
                        // is dropped and the loop goes on.
                        try
                        {
                            File.AppendAllText(this._filePath, logMessage);
                        }
                        catch (Exception)
                        {
                        }
                    }

                    // Reached only after the consuming enumeration ends, which happens once
                    // CompleteAdding has been called and the queue is empty.
                    await Task.Delay(100); // Check for new messages every 100ms
                }
            }
            catch (OperationCanceledException)
            {
                // Task was cancelled, exit the loop
            }
        }

        /// <summary>
        /// 添加报文到队列中
        /// </summary>
        /// <param name="data"></param>
        /// <param name="isFromServer"></param>
        public void AddMessage(byte[] data, bool isFromServer)
        {
            // Once StopProcessing has called CompleteAdding, new messages are dropped here instead
            // of Add throwing.
            if (!_queue.IsAddingCompleted)
                _queue.Add((data, isFromServer));
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public void StopProcessing()
        {
            _queue.CompleteAdding();
            _cts.Cancel();
            // ProcessQueue is an async void method passed as an Action, so this task completes
            // when ProcessQueue returns or reaches its first await. After Cancel, the consuming
            // enumeration throws OperationCanceledException, which ProcessQueue catches before
            // returning.
            _writeTask.Wait();
        }

        private string ConvertBytesToString(byte[] data)
        {
            return BitConverter.ToString(data);
        }

        private void ClearMessages()
        {
              }

        private void InitializeComponent()
        {
        }
    }
}
