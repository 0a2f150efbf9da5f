// Stand-in link to a CAN adapter (shared by the PCAN-Basic and ZLG CAN stand-ins; the adapters and
// their vendor drivers are not served by any registry). Frames go to and come from the CAN device
// stand-in on this machine over one TCP connection to 127.0.0.1, port taken from the environment
// variable RENRANO_CAN_PORT (default 42200), the CAN device stand-in's own format, both directions:
//
//   id    uint32, little-endian (bit 31 unused; the 29-bit or 11-bit identifier)
//   flags byte: bit 0 extended (29-bit) id, bit 1 remote (RTR), bit 2 CAN FD frame, bit 3 bit-rate switch
//   dlc   byte: number of data bytes that follow (0..8, or 0..64 for CAN FD)
//   data  dlc bytes
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace CanDeviceLink
{
    internal sealed class CanFrame
    {
        public const byte Extended = 1, Remote = 2, Fd = 4, Brs = 8;

        public uint Id;
        public byte Flags;
        public byte[] Data = new byte[0];
        /// <summary>Microseconds since the link was opened, when the frame arrived.</summary>
        public ulong TimestampMicros;
    }

    internal sealed class CanLink : IDisposable
    {
        private readonly TcpClient client;
        private readonly NetworkStream stream;
        private readonly ConcurrentQueue<CanFrame> received = new ConcurrentQueue<CanFrame>();
        private readonly object writeLock = new object();
        private readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        private readonly Thread reader;

        private CanLink(TcpClient client)
        {
            this.client = client;
            stream = client.GetStream();
            reader = new Thread(ReadLoop) { IsBackground = true, Name = "CAN device link" };
            reader.Start();
        }

        public static int Port
        {
            get
            {
                var text = Environment.GetEnvironmentVariable("RENRANO_CAN_PORT");
                return int.TryParse(text, out int port) && port > 0 && port < 65536 ? port : 42200;
            }
        }

        /// <summary>Connects to the device stand-in; null when it is not running.</summary>
        public static CanLink Open()
        {
            try
            {
                var client = new TcpClient();
                client.Connect("127.0.0.1", Port);
                client.NoDelay = true;
                return new CanLink(client);
            }
            catch (SocketException)
            {
                return null;
            }
        }

        public bool Connected { get; private set; } = true;

        public int Pending => received.Count;

        public bool Send(CanFrame frame)
        {
            var buffer = new byte[6 + frame.Data.Length];
            BitConverter.GetBytes(frame.Id).CopyTo(buffer, 0);
            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(buffer, 0, 4);
            }
            buffer[4] = frame.Flags;
            buffer[5] = (byte)frame.Data.Length;
            frame.Data.CopyTo(buffer, 6);
            try
            {
                lock (writeLock)
                {
                    stream.Write(buffer, 0, buffer.Length);
                }
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException)
            {
                Connected = false;
                return false;
            }
        }

        public bool TryReceive(out CanFrame frame) => received.TryDequeue(out frame);

        public void Clear()
        {
            while (received.TryDequeue(out _)) { }
        }

        private void ReadLoop()
        {
            try
            {
                var header = new byte[6];
                while (ReadExact(header, 6))
                {
                    var frame = new CanFrame
                    {
                        Id = (uint)(header[0] | header[1] << 8 | header[2] << 16 | header[3] << 24),
                        Flags = header[4],
                        Data = new byte[header[5]],
                    };
                    if (!ReadExact(frame.Data, frame.Data.Length))
                    {
                        break;
                    }
                    frame.TimestampMicros = (ulong)(clock.ElapsedTicks * 1000000.0 / System.Diagnostics.Stopwatch.Frequency);
                    received.Enqueue(frame);
                }
            }
            catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException)
            {
            }
            Connected = false;
        }

        private bool ReadExact(byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n == 0)
                {
                    return false;
                }
                read += n;
            }
            return true;
        }

        public void Dispose()
        {
            Connected = false;
            client.Close();
        }
    }
}
