// Stand-in for the power analyzer communication library's connection class (the library can't be
// had here). It opens a TCP connection to the analyzer named by devAddress, "host[:port],user,password"
// (when none is given: the RENRANO_WT3000_PORT environment variable, else 10001), and sends commands
// one a line; the analyzer stand-in in
// stubs/WT3000Analyzer answers them. Only the members the project calls are public.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace Welbetor.Tm.WT3000CommSample.cs
{
    public class Connection
    {
        const int DEFAULT_PORT = 10001;

        /// <summary>
        /// "host[:port],user,password"; only the host and port are used.
        /// </summary>
        public string devAddress;

        private TcpClient client;
        private StreamReader reader;
        private StreamWriter writer;

        /// <summary>
        /// Connects to the analyzer and sends the command line. Returns 0.
        /// </summary>
        public int InitializeCustom(string command)
        {
            string host = devAddress.Split(',')[0];
            int port = int.TryParse(Environment.GetEnvironmentVariable("RENRANO_WT3000_PORT"), out int given) ? given : DEFAULT_PORT;
            int colon = host.LastIndexOf(':');
            if (colon >= 0)
            {
                port = int.Parse(host.Substring(colon + 1));
                host = host.Substring(0, colon);
            }
            client = new TcpClient();
            client.Connect(host, port);
            client.ReceiveTimeout = 5000;
            NetworkStream stream = client.GetStream();
            reader = new StreamReader(stream, Encoding.ASCII);
            writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\n", AutoFlush = true };
            Send(command);
            return 0;
        }

        /// <summary>
        /// Closes the connection; a second call does nothing.
        /// </summary>
        public void Finish()
        {
            if (client != null)
            {
                client.Close();
                client = null;
            }
        }

        internal void Send(string command)
        {
            writer.WriteLine(command);
        }

        internal string Receive()
        {
            string line = reader.ReadLine();
            if (line == null)
                throw new IOException("The analyzer closed the connection.");
            return line;
        }
    }
}
