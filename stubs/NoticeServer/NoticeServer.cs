// Stand-in for the websocket notice server that HelperInitializeWebSocket connects to: a websocket
// server on 127.0.0.1 at /notifications (through the served WebSocketSharp-netstandard package). It
// keeps each text a client sends (the "user-[IP:...]" greeting, "正常下线" on closing) and sends a
// notice to every connected client; run as a program, each line typed on its input is such a notice.
//
//   mono NoticeServer.exe [--port 8080]
using System;
using System.Collections.Generic;
using System.Linq;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace NoticeStandIn
{
    public sealed class NoticeServer : IDisposable
    {
        private readonly WebSocketServer server;
        private readonly List<string> received = new List<string>();

        public NoticeServer(int port)
        {
            server = new WebSocketServer(System.Net.IPAddress.Loopback, port, false);
            server.AddWebSocketService<Notifications>("/notifications", s => s.Owner = this);
            server.Start();
        }

        /// <summary>The texts the clients sent, in order.</summary>
        public List<string> Received
        {
            get { lock (received) return received.ToList(); }
        }

        /// <summary>Number of clients connected now.</summary>
        public int Clients => server.WebSocketServices["/notifications"].Sessions.Count;

        /// <summary>Sends a notice to every connected client.</summary>
        public void Notify(string text)
        {
            server.WebSocketServices["/notifications"].Sessions.Broadcast(text);
        }

        public void Dispose()
        {
            server.Stop();
        }

        private sealed class Notifications : WebSocketBehavior
        {
            public NoticeServer Owner;

            protected override void OnMessage(MessageEventArgs e)
            {
                lock (Owner.received) Owner.received.Add(e.Data);
                Console.WriteLine("received: " + e.Data);
            }
        }

        public static void Main(string[] args)
        {
            int port = 8080;
            for (int i = 0; i + 1 < args.Length; i++)
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
            using (var server = new NoticeServer(port))
            {
                Console.WriteLine("notice server stand-in on ws://127.0.0.1:" + port + "/notifications; type a line to send it");
                string line;
                while ((line = Console.ReadLine()) != null)
                    server.Notify(line);
                System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }
        }
    }
}
