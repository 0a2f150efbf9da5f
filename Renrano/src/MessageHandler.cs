/*
 * Connects to a TCP endpoint on construction and runs a background loop that reads from the stream
 * and queues each read, decoded as UTF-8, for callers to drain through GetMessageQueue. Each queue
 * entry is whatever one read returned, up to 1024 bytes, so one sent message may be split across
 * entries, or several may be joined into one.
 */
using System;
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public class MessageHandler
{
    public TcpClient _client;
    private NetworkStream _stream;
    private ConcurrentQueue<string> _messageQueue = new ConcurrentQueue<string>();
    private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

    public MessageHandler(string ipAddress, int port)
    {
        _client = new TcpClient(ipAddress, port);
        _stream = _client.GetStream();
    }

    public void StartReceivingMessages()
    {
        Task.Run(() => ReceiveMessagesAsync(_cancellationTokenSource.Token));
    }

    public void StopReceivingMessages()
    {
        // The token source is never replaced, so once this is called, StartReceivingMessages
        // starts a loop that exits at once.
        _cancellationTokenSource.Cancel();
    }

    private async Task ReceiveMessagesAsync(CancellationToken cancellationToken)
    {
        try
        {
            var buffer = new byte[1024];
            while (!cancellationToken.IsCancellationRequested)
            {
                var bytesRead = await _stream.ReadAsync(buffer, 0, buffer.Length, cancellationToken);
                if (bytesRead > 0)
                {
                    var message = Encoding.UTF8.GetString(buffer, 0, bytesRead);
                    _messageQueue.Enqueue(message);
                }
                else
                {
                    // A zero-byte read means the peer closed the connection, so receiving ends.
                    break;
                }
            }
        }
        catch (OperationCanceledException)
        {
            Console.WriteLine("接收报文已停止");
        }
        catch (Exception ex)
        {
            Console.WriteLine("接收报文时出错: " + ex.Message);
        }
    }

    public void SendMessage(string message)
    {
        var data = Encoding.UTF8.GetBytes(message);
        _stream.Write(data, 0, data.Length);
    }

    public ConcurrentQueue<string> GetMessageQueue()
    {
        return _messageQueue;
    }
}
