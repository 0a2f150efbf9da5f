/*
 * Logs frames to a text file on a dedicated background task, so callers of Write never wait on
 * disk I/O. Write queues each byte list, and the task takes them off in order and appends one
 * timestamped line per frame, treating the first four bytes as the CAN ID and the rest as data.
 * Dispose stops intake, lets the task drain the queue and waits for it to finish.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public class AsyncFileWriter : IDisposable
{
    private readonly BlockingCollection<List<byte>> _queue = new BlockingCollection<List<byte>>();
    private readonly string _filePath;
    private readonly Task _writingTask;
    private readonly CancellationTokenSource _cts = new CancellationTokenSource();

    public AsyncFileWriter(string filePath)
    {
        _filePath = filePath;
        // 启动后台任务来处理文件写入
        _writingTask = Task.Factory.StartNew(WriteToFile, _cts.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
    }

    public void Write(List<byte> data)
    {
        if (!_cts.Token.IsCancellationRequested)
        {
            _queue.Add(data);
        }
    }

    private void WriteToFile()
    {
        using (StreamWriter writer = new StreamWriter(_filePath, true)) // 换行符将由StreamWriter自动处理
        {
            try
            {
                // GetConsumingEnumerable is given no token here, so the loop blocks until data
                // arrives and ends only after CompleteAdding, once the queue is empty.
                foreach (var item in _queue.GetConsumingEnumerable())
                {
                    // A frame shorter than four bytes yields a shorter ID and an empty data field
                    // rather than an error.
                    string canId = ConvertBytesToString(item.Take(4).ToList());
                    string canData = ConvertBytesToString(item.Skip(4).ToList());

                    writer.WriteLine("{0} CAN ID: {1}, Data: {2}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:ffff"), canId, canData);
                    writer.Flush(); // 确保数据立即写入文件
                }
            }
            catch (OperationCanceledException)
            {
                // 当CancellationToken被取消时正常退出循环
            }
        }
    }

    private string ConvertBytesToString(List<byte> data)
    {
        StringBuilder sb = new StringBuilder();
        foreach (byte b in data)
        {
            sb.Append(b.ToString("X2")); // 转换为两位数的十六进制字符串
            sb.Append(" "); // 添加空格分隔每个字节
        }
        // For bytes 0x01 and 0xAB the result is "01 AB"; an empty list gives an empty string.
        return sb.ToString().Trim(); // 移除字符串末尾多余的空格并返回
    }

    public void Dispose()
    {
        // Cancelling stops new frames from being accepted; the loop still writes frames already
        // queued before it ends.
        _cts.Cancel(); // 取消后台任务
        _queue.CompleteAdding(); // 停止接受新的数据写入请求
        _writingTask.Wait(); // 等待写入任务完成
        _cts.Dispose();
        _queue.Dispose();
    }
}
