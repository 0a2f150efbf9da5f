// Stand-in for the HJ212 data centre of the upload (TCPClient, HJ212Param): a TCP server on
// 127.0.0.1 that reads packets framed as the upload frames them ("##", four-digit data length, data,
// CRC16 of the data low byte first, CR LF), keeps each one and acknowledges it with a data response
// (ST=91, CN=9014, the packet's QN, PW and MN) whose ExeRtn is 1 (received) when the length and CRC
// hold and 2 (command error) when not. A packet that itself carries ExeRtn (the sender's reply to the
// response) is kept and not answered.
//
//   mono HJ212Centre.exe [--port 5000]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace HJ212StandIn
{
    public sealed class HJ212Centre : IDisposable
    {
        private readonly TcpListener listener;
        private readonly List<(string Data, bool Valid)> packets = new List<(string, bool)>();

        public HJ212Centre(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(AcceptLoop) { IsBackground = true }.Start();
        }

        /// <summary>The data parts of the packets received so far, and whether length and CRC held.</summary>
        public List<(string Data, bool Valid)> Packets
        {
            get { lock (packets) return packets.ToList(); }
        }

        private void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                var buffer = new List<byte>();
                var chunk = new byte[4096];
                try
                {
                    int n;
                    while ((n = stream.Read(chunk, 0, chunk.Length)) > 0)
                    {
                        buffer.AddRange(chunk.Take(n));
                        byte[] packet;
                        while ((packet = TakePacket(buffer)) != null)
                        {
                            byte[] reply = Receive(packet);
                            if (reply != null) stream.Write(reply, 0, reply.Length);
                        }
                    }
                }
                catch (IOException) { }
            }
        }

        /// <summary>Takes one packet (from "##" to CR LF) off the front of the buffer, or null.</summary>
        private static byte[] TakePacket(List<byte> buffer)
        {
            int start = buffer.FindIndex(b => b == (byte)'#');
            if (start < 0) { buffer.Clear(); return null; }
            buffer.RemoveRange(0, start);
            if (buffer.Count < 6) return null;
            int length = int.TryParse(Encoding.ASCII.GetString(buffer.ToArray(), 2, 4), out int l) ? l : -1;
            int whole = 6 + length + 4;
            if (length < 0)
            {
                // no length to go by: the packet ends at the first CR LF
                int end = Enumerable.Range(6, Math.Max(0, buffer.Count - 7)).Where(i => buffer[i] == 0x0D && buffer[i + 1] == 0x0A).DefaultIfEmpty(-1).First();
                if (end < 0) return null;
                whole = end + 2;
            }
            if (buffer.Count < whole) return null;
            byte[] packet = buffer.Take(whole).ToArray();
            buffer.RemoveRange(0, whole);
            return packet;
        }

        private byte[] Receive(byte[] packet)
        {
            int length = int.TryParse(Encoding.ASCII.GetString(packet, 2, 4), out int l) ? l : -1;
            int dataLength = packet.Length - 10;
            byte[] data = packet.Skip(6).Take(Math.Max(0, dataLength)).ToArray();
            byte[] crc = Crc16(data);
            bool valid = length == dataLength && packet[packet.Length - 4] == crc[0] && packet[packet.Length - 3] == crc[1];
            string text = Encoding.ASCII.GetString(data);
            lock (packets) packets.Add((text, valid));
            if (text.Contains("ExeRtn=")) return null;
            string answer = "QN=" + Field(text, "QN") + ";ST=91;CN=9014;PW=" + Field(text, "PW") + ";MN=" + Field(text, "MN")
                + ";Flag=4;CP=&&ExeRtn=" + (valid ? "1" : "2") + "&&";
            return Frame(Encoding.ASCII.GetBytes(answer));
        }

        private static string Field(string text, string name)
        {
            foreach (string part in text.Split(';', '&'))
                if (part.StartsWith(name + "=")) return part.Substring(name.Length + 1);
            return "";
        }

        public static byte[] Frame(byte[] data)
        {
            return Encoding.ASCII.GetBytes("##" + data.Length.ToString("0000")).Concat(data).Concat(Crc16(data)).Concat(new byte[] { 0x0D, 0x0A }).ToArray();
        }

        /// <summary>CRC16 (polynomial 0xA001, start 0xFFFF), low byte first.</summary>
        private static byte[] Crc16(byte[] data)
        {
            ushort crc = 0xFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
            }
            return new[] { (byte)(crc & 0xFF), (byte)(crc >> 8) };
        }

        public void Dispose()
        {
            listener.Stop();
        }

        public static void Main(string[] args)
        {
            int port = 5000;
            for (int i = 0; i + 1 < args.Length; i++)
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
            using (var centre = new HJ212Centre(port))
            {
                Console.WriteLine("HJ212 data centre stand-in on 127.0.0.1:" + port);
                int seen = 0;
                while (true)
                {
                    Thread.Sleep(200);
                    var list = centre.Packets;
                    for (; seen < list.Count; seen++)
                        Console.WriteLine((list[seen].Valid ? "ok  " : "bad ") + list[seen].Data);
                }
            }
        }
    }
}
