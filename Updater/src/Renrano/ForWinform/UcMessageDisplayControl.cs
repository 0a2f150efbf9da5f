using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Renrano.ForWinform
{
    /// <summary>
    /// Writes each raw frame as hex text to _filePath, and shows it in the box, on a background
    /// task, so that serial handlers do not block on file I/O.
    /// </summary>
    public class UcMessageDisplayControl : UserControl
    {
        private RichTextBox richTextBoxMessages;
        private ContextMenuStrip contextMenu;
        private readonly Task _writeTask;
        private readonly BlockingCollection<(byte[] data, bool isFromServer)> _queue = new BlockingCollection<(byte[], bool)>();
        private readonly CancellationTokenSource _cts = new CancellationTokenSource();
        private readonly SynchronizationContext _syncContext; // 用于线程同步

        public string _filePath;

        public UcMessageDisplayControl(string filePath)
        {
            this.InitializeComponent();
            _filePath = filePath;
            // Captured on the thread that creates the control, normally the UI thread.
            _syncContext = SynchronizationContext.Current; // 获取当前线程的同步上下文
            _writeTask = Task.Factory.StartNew(ProcessQueueAsync, _cts.Token); // 启动异步处理任务
        }
        private async Task ProcessQueueAsync()
        {
            try
            {
                while (!_cts.IsCancellationRequested)
                {
                    // Blocks until a frame arrives or cancellation is requested.
                    foreach (var (data, isFromServer) in _queue.GetConsumingEnumerable(_cts.Token))
                    {
                        string message = ConvertBytesToString(data);

                        // BitConverter.ToString puts "-" only between bytes, so empty and
                        // single-byte frames are not logged.
                        if (!message.Contains("-"))
                            continue;
                        // "→" marks frames from the server and "←" frames from the other side.
                        string strDir = "→";
                        if (!isFromServer)
                            strDir = "←";
                        string logMessage = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss:ffff} Data:{strDir} {message}\n";

                        try
                        {
                            File.AppendAllText(_filePath, logMessage);
                        }
                        catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                        {
                            // 文件暂时不可写时丢弃该帧，继续处理后续帧
                        }
                        _syncContext?.Post(_ => richTextBoxMessages.AppendText(logMessage), null);
                    }

                    await Task.Delay(100); // 模拟处理间隔，防止事件过度使用
                }
            }
            catch (OperationCanceledException)
            {
                // 取消操作后优雅退出
            }
        }

        public void AddMessage(byte[] data, bool isFromServer)
        {
            if (!_queue.IsAddingCompleted)
                _queue.Add((data, isFromServer));
        }

        /// <summary>
        /// Adding is closed first so that callers stop queueing. Cancelling then wakes the
        /// consumer, and frames still queued may go unwritten. Wait blocks the caller; a consumer
        /// cancelled before it started has nothing to wait for.
        /// </summary>
        public void StopProcessing()
        {
            _queue.CompleteAdding();
            _cts.Cancel();
            try
            {
                _writeTask.Wait();
            }
            catch (AggregateException e) when (e.InnerException is TaskCanceledException)
            {
                // 处理任务在启动前已被取消，没有要等待的写入
            }
        }

        private string ConvertBytesToString(byte[] data)
        {
            return BitConverter.ToString(data);
        }

        private void ClearMessages()
        {
            // 清空日志消息
            richTextBoxMessages.Clear();
        }

     

        private void InitializeComponent()
        {
            // 初始化 RichTextBox
            this.richTextBoxMessages = new RichTextBox
            {
                Dock = DockStyle.Fill, // 填充整个控件区域
                ReadOnly = true
            };

            // 初始化右键菜单
            this.contextMenu = new ContextMenuStrip();
            var clearMenuItem = new ToolStripMenuItem("清空消息", null, (sender, e) => ClearMessages());
            contextMenu.Items.Add(clearMenuItem);

            // 将右键菜单关联到 RichTextBox
            this.richTextBoxMessages.ContextMenuStrip = contextMenu;

            // 将 RichTextBox 添加到控件中
            this.Controls.Add(this.richTextBoxMessages);

            // 设置控件名称
            this.Name = "UcMessageDisplayControl";
        }
    }


}
