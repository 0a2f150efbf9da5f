/*
 * Listens on the loopback address and writes a text line to each connected client about every 10
 * ms until it is stopped. StartServer begins listening and runs the accept loop in the background,
 * and each client gets its own write loop. StopServer cancels the shared token and stops the
 * listener, which ends both loops. The lines have the "name, number" form that MessageProcessor
 * accepts.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace Renrano.ForWinform
{
    public class TcpServer
    {
        private TcpListener _listener;
        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        public TcpServer(int port)
        {
            // Only connections from this same machine can reach a loopback listener.
            _listener = new TcpListener(IPAddress.Loopback, port);
        }

        public void StartServer()
        {
            _listener.Start();
            Console.WriteLine("服务器已启动");
            Task.Run(() => AcceptClientsAsync(_cancellationTokenSource.Token));
        }

        public void StopServer()
        {
            _cancellationTokenSource.Cancel();
            // Cancel comes first, so when the pending accept fails after Stop, the loop finds the
            // token set and exits instead of trying to accept again.
            _listener.Stop();
            Console.WriteLine("服务器已停止");
        }

        private async Task AcceptClientsAsync(CancellationToken cancellationToken)
        {
            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    TcpClient client = await _listener.AcceptTcpClientAsync();
                    Console.WriteLine("客户端已连接");
                    // Each client runs on its own task that is not awaited and shares the server's
                    // token, so stopping the server ends every client loop too.
                    _ = Task.Run(() => HandleClientAsync(client, cancellationToken));
                }
                catch (OperationCanceledException)
                {
                    break;
                }
                catch (Exception ex)
                {
                    Console.WriteLine("接受客户端连接时出错: " + ex.Message);
                }
            }
        }

        private async Task HandleClientAsync(TcpClient client, CancellationToken cancellationToken)
        {
            NetworkStream stream = client.GetStream();
            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    // The "ff" format gives hundredths of a second as two digits from 00 to 99, so
                    // a line looks like "name, 37" followed by a newline.
                    string message = "Alice, " + DateTime.Now.ToString("ff");
                    byte[] messageBytes = System.Text.Encoding.UTF8.GetBytes(message + "\n");
                    await stream.WriteAsync(messageBytes, 0, messageBytes.Length, cancellationToken);
                    // Because the delay takes the token, a stop ends the loop within about 10 ms.
                    // A write error, such as a closed client, also breaks out of it.
                    await Task.Delay(10, cancellationToken);
                }
                catch (OperationCanceledException)
                {
                    break;
                }
                catch (Exception ex)
                {
                    Console.WriteLine("处理客户端时出错: " + ex.Message);
                    break;
                }
            }
            stream.Close();
            client.Close();
        }
    }
}
