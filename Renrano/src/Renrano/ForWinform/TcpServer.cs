/*
 * Serves a stream of text lines to local TCP clients. StartServer listens on the loopback address
 * and runs an accept loop on the thread pool. Each accepted client gets its own task, which writes
 * a short line about every 10 ms until cancellation or a failed write. StopServer cancels the
 * shared token and stops the listener, which ends both loops.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Renrano.ForWinform
{
    public class TcpServer
    {
        private TcpListener _listener;
        /// <summary>
        /// Created once per instance, so after StopServer it stays cancelled and a later
        /// StartServer's accept loop exits at its first check.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        public TcpServer(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
        }

        public void StartServer()
        {
            _listener.Start();
            Console.WriteLine("服务器已启动");
            // Not awaited; errors inside the loop are handled there.
            Task.Run(() => AcceptClientsAsync(_cancellationTokenSource.Token));
        }

        public void StopServer()
        {
            _cancellationTokenSource.Cancel();
            _listener.Stop();
            Console.WriteLine("服务器已停止");
        }

        private async Task AcceptClientsAsync(CancellationToken cancellationToken)
        {
            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    // This call takes no token, so cancelling alone does not wake it; StopServer's
                    // Stop makes the pending accept fail, the general catch logs that, and the
                    // loop then sees the cancelled token and exits.
                    TcpClient client = await _listener.AcceptTcpClientAsync();
                    Console.WriteLine("客户端已连接");
                    // Each client runs on its own, and the accept loop does not wait for it.
                    Task.Run(() => HandleClientAsync(client, cancellationToken));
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
                    // The "ff" format gives hundredths of a second as two digits, for example 37,
                    // so the text varies from line to line.
                    string message = "Alice, " + DateTime.Now.ToString("ff");
                    // The newline ends each message, so clients can read one line at a time.
                    byte[] messageBytes = Encoding.UTF8.GetBytes(message + "\n");
                    await stream.WriteAsync(messageBytes, 0, messageBytes.Length, cancellationToken);
                    // Cancelling during this delay throws TaskCanceledException, an
                    // OperationCanceledException, which breaks the loop.
                    await Task.Delay(10, cancellationToken);
                }
                catch (OperationCanceledException)
                {
                    break;
                }
                catch (Exception ex)
                {
                    // A failed write, such as after the client disconnects, is logged and ends
                    // this client's loop.
                    Console.WriteLine("处理客户端时出错: " + ex.Message);
                    break;
                }
            }

            // Reached on every exit from the loop, so each client's stream and connection are
            // closed.
            stream.Close();
            client.Close();
        }
    }

   

}
