// Stand-in for the update FTP server of the version check: a small FTP server on 127.0.0.1 that
// serves one local folder (login, PWD/CWD, TYPE, PASV, SIZE, RETR, STOR, DELE). Any user name and
// password are accepted. Not a general FTP server.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace FtpStandIn
{
    public sealed class FtpServer : IDisposable
    {
        private readonly TcpListener listener;
        private readonly string root;
        private volatile bool running = true;

        /// <summary>
        /// Serves the folder root on 127.0.0.1:port; "/D:/Dir/file" maps to root/D:/Dir/file.
        /// </summary>
        public FtpServer(string root, int port)
        {
            this.root = root;
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(AcceptLoop) { IsBackground = true }.Start();
        }

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        private void AcceptLoop()
        {
            while (running)
            {
                try
                {
                    var client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
                catch (SocketException) { return; }
                catch (ObjectDisposedException) { return; }
            }
        }

        private string Local(string cwd, string path)
        {
            string full = path.StartsWith("/") ? path : cwd.TrimEnd('/') + "/" + path;
            return Path.Combine(root, full.TrimStart('/'));
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                var reader = new StreamReader(stream, Encoding.UTF8);
                var writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\r\n", AutoFlush = true };
                string cwd = "/";
                TcpListener passive = null;
                writer.WriteLine("220 ready");
                try
                {
                    string line;
                    while (running && (line = reader.ReadLine()) != null)
                    {
                        int sp = line.IndexOf(' ');
                        string cmd = (sp < 0 ? line : line.Substring(0, sp)).ToUpperInvariant();
                        string arg = sp < 0 ? "" : line.Substring(sp + 1);
                        switch (cmd)
                        {
                            case "USER": writer.WriteLine("331 password please"); break;
                            case "PASS": writer.WriteLine("230 logged in"); break;
                            case "SYST": writer.WriteLine("215 UNIX Type: L8"); break;
                            case "PWD": writer.WriteLine("257 \"" + cwd + "\""); break;
                            case "CWD":
                                string dir = arg.StartsWith("/") ? arg : cwd.TrimEnd('/') + "/" + arg;
                                if (Directory.Exists(Local("/", dir))) { cwd = dir; writer.WriteLine("250 ok"); }
                                else writer.WriteLine("550 no such folder");
                                break;
                            // Accepted but ignored. RETR and STOR always copy bytes unchanged,
                            // while a standard FTP server converts line endings in ASCII type.
                            case "TYPE": writer.WriteLine("200 ok"); break;
                            case "OPTS": writer.WriteLine("200 ok"); break;
                            case "NOOP": writer.WriteLine("200 ok"); break;
                            case "PASV":
                                passive?.Stop();
                                passive = new TcpListener(IPAddress.Loopback, 0);
                                passive.Start();
                                int p = ((IPEndPoint)passive.LocalEndpoint).Port;
                                writer.WriteLine("227 Entering Passive Mode (127,0,0,1," + (p >> 8) + "," + (p & 255) + ")");
                                break;
                            case "SIZE":
                                string s = Local(cwd, arg);
                                writer.WriteLine(File.Exists(s) ? "213 " + new FileInfo(s).Length : "550 no such file");
                                break;
                            case "RETR":
                                string src = Local(cwd, arg);
                                if (!File.Exists(src) || passive == null) { writer.WriteLine("550 no such file"); break; }
                                writer.WriteLine("150 sending");
                                using (var data = passive.AcceptTcpClient())
                                using (var file = File.OpenRead(src))
                                    file.CopyTo(data.GetStream());
                                passive.Stop(); passive = null;
                                writer.WriteLine("226 done");
                                break;
                            case "STOR":
                                string dst = Local(cwd, arg);
                                if (passive == null) { writer.WriteLine("425 no data connection"); break; }
                                writer.WriteLine("150 receiving");
                                using (var data = passive.AcceptTcpClient())
                                using (var file = File.Create(dst))
                                    data.GetStream().CopyTo(file);
                                passive.Stop(); passive = null;
                                writer.WriteLine("226 done");
                                break;
                            case "DELE":
                                string del = Local(cwd, arg);
                                if (File.Exists(del)) { File.Delete(del); writer.WriteLine("250 deleted"); }
                                else writer.WriteLine("550 no such file");
                                break;
                            case "QUIT": writer.WriteLine("221 bye"); return;
                            // Directory listings (LIST, NLST), renames, MKD and resumed transfers
                            // are not served, and a client that asks for them gets 502.
                            default: writer.WriteLine("502 not implemented"); break;
                        }
                    }
                }
                catch (IOException) { }
                finally { passive?.Stop(); }
            }
        }

        public void Dispose()
        {
            running = false;
            listener.Stop();
        }
    }
}
