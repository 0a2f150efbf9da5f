// Stand-in for the start-up server of the AutoCal steps (a server that has devices upgraded; it
// is not rebuilt): an HTTP server on 127.0.0.1 that keeps the upgrade jobs it is given in memory.
//   POST /pub/upgradeDevice?deviceSn=SN&path=FILE&jobId=JOB   records a job for SN: {"result":"1","msg":...}
//   POST /pub/upgradeProgress?deviceSn=SN                      the job's progress, 50 more each ask up to 100:
//                                                               {"result":"1","obj":"50","msg":...}; no job: {"result":"0",...}
// mono StartupServer.exe [--port 8081]
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace StartupStandIn
{
    public static class Program
    {
        private static readonly Dictionary<string, int> progress = new Dictionary<string, int>();

        public static void Main(string[] args)
        {
            int port = 8081;
            for (int i = 0; i + 1 < args.Length; i++)
                if (args[i] == "--port")
                    port = int.Parse(args[i + 1]);
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("start-up server stand-in on http://127.0.0.1:" + port);
            while (true)
            {
                var context = listener.GetContext();
                string body = Answer(context.Request.Url.AbsolutePath, context.Request.QueryString["deviceSn"], context.Request.QueryString["path"]);
                byte[] data = Encoding.UTF8.GetBytes(body);
                try
                {
                    context.Response.StatusCode = body == null ? 404 : 200;
                    context.Response.ContentType = "application/json";
                    if (body != null)
                        context.Response.OutputStream.Write(data, 0, data.Length);
                    context.Response.Close();
                }
                catch (ObjectDisposedException)
                {
                    // the listener has answered this request itself (a POST without a length: 411)
                }
            }
        }

        public static string Answer(string path, string deviceSn, string file)
        {
            lock (progress)
            {
                if (path == "/pub/upgradeDevice")
                {
                    if (string.IsNullOrEmpty(deviceSn) || string.IsNullOrEmpty(file))
                        return "{\"result\":\"0\",\"msg\":\"deviceSn and path are required\"}";
                    progress[deviceSn] = 0;
                    return "{\"result\":\"1\",\"msg\":\"upgrade of " + deviceSn + " started\"}";
                }
                if (path == "/pub/upgradeProgress")
                {
                    if (deviceSn == null || !progress.ContainsKey(deviceSn))
                        return "{\"result\":\"0\",\"msg\":\"no upgrade job for " + deviceSn + "\"}";
                    progress[deviceSn] = Math.Min(100, progress[deviceSn] + 50);
                    return "{\"result\":\"1\",\"obj\":\"" + progress[deviceSn] + "\",\"msg\":\"\"}";
                }
                return null;
            }
        }
    }
}
