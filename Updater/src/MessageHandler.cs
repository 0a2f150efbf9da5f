/*
 * Opens a TCP connection in the constructor, then runs a background loop that decodes received
 * bytes as UTF-8 text into a shared queue that callers poll through GetMessageQueue, while
 * SendMessage writes UTF-8 text on the same stream. Receiving runs only after
 * StartReceivingMessages and ends on cancellation, a closed connection or an error.
 */
using Renrano.Component.Cls;
using ShineBus.SerialPortHelper;
using System;
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public class MessageHandler
{
    public TcpClient _client; // 将 _client 改为公共成员
    private NetworkStream _stream;
    private ConcurrentQueue<string> _messageQueue = new ConcurrentQueue<string>(); // 使用 ConcurrentQueue
    /// <summary>
    /// Created once and never replaced, so after StopReceivingMessages a later
    /// StartReceivingMessages sees a cancelled token and its loop exits at once.
    /// </summary>
    private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource(); // 用于控制异步操作的取消

    public MessageHandler(string ipAddress, int port)
    {
            
        // This constructor connects immediately and throws if the host cannot be reached.
        _client = new TcpClient(ipAddress, port);
        _stream = _client.GetStream();
    }

    // 启动异步接受信息的任务
    public void StartReceivingMessages()
    {
        // The task is not awaited; errors end up in the catch blocks of ReceiveMessagesAsync.
        Task.Run(() => ReceiveMessagesAsync(_cancellationTokenSource.Token));
    }

    // 停止异步接受信息的任务
    public void StopReceivingMessages()
    {
        _cancellationTokenSource.Cancel();
    }

    private async Task ReceiveMessagesAsync(CancellationToken cancellationToken)
    {
        try
        {
            byte[] responseMessage = new byte[1024];
            while (!cancellationToken.IsCancellationRequested)
            {
                // A zero-byte read means the peer closed the connection.
                int bytesRead = await _stream.ReadAsync(responseMessage, 0, responseMessage.Length, cancellationToken);
                if (bytesRead > 0)
                {
                    string message= Encoding.UTF8.GetString(responseMessage, 0, bytesRead);
                    // Each read chunk becomes one entry, so one entry need not match one sent
                    // message.
                    _messageQueue.Enqueue(message);
                }
                else
                {
                    // 连接已关闭
                    break;
                }
            }
        }
        catch (OperationCanceledException)
        {
            // 任务被取消时的处理
            Console.WriteLine("接收报文已停止");
        }
        catch (Exception ex)
        {
            Console.WriteLine("接收报文时出错: " + ex.Message);
        }
    }

    // 发送报文
    public void SendMessage(string message)
    {
        byte[] data = Encoding.UTF8.GetBytes(message);
        _stream.Write(data, 0, data.Length);
    }


    // 获取消息队列的方法
    public ConcurrentQueue<String> GetMessageQueue()
    {
        return _messageQueue;
    }
}
