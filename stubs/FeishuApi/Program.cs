// Stand-in for the Feishu open API (see FeishuApiServer.cs): mono FeishuApi.exe [--port 42401]
using System;
using System.Threading;

namespace FeishuStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = 42401;
            for (int i = 0; i + 1 < args.Length; i++)
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
            using (new FeishuApiServer(port))
            {
                Console.WriteLine("Feishu API stand-in on http://127.0.0.1:" + port);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
