// Stand-in for a device: the CAN side of a BMS and of a boot loader, for running the CAN jobs
// (the PCAN updater, the PCS/BMS assistant's CAN views) without a bus. The CAN adapter stand-ins
// (stubs/PCANBasic and the other adapter libraries) connect to it over TCP instead of a bus.
//
// Wire format, both directions, one TCP connection per adapter channel to 127.0.0.1:<port>, the
// port from the environment variable RENRANO_CAN_PORT (default 42200). Each frame is:
//   bytes 0-3  CAN identifier, unsigned 32-bit little-endian (11-bit or 29-bit value, no flag bits)
//   byte  4    flags: bit 0 extended (29-bit) identifier, bit 1 remote request (RTR),
//              bit 2 CAN FD frame, bit 3 bit-rate switch
//   byte  5    number of data bytes that follow (0-8, or up to 64 for CAN FD; a count, not a DLC code)
//   bytes 6-   the data bytes
// The stand-in acts as the bus: a frame from one connection goes to the device and to every other
// connection; the device's frames go to every connection.
//
//   mono CanDevice.exe [--port 42200] [--frames bms.txt] [--registers regs.txt] [--slave 1]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace DeviceStandIns
{
    /// <summary>One CAN frame as it travels on the wire described above.</summary>
    public sealed class CanFrame
    {
        public const byte FlagExtended = 0x01;
        public const byte FlagRemote = 0x02;
        public const byte FlagFd = 0x04;
        public const byte FlagBitRateSwitch = 0x08;

        public uint Id;
        public byte Flags;
        public byte[] Data = new byte[0];

        public bool IsRemote => (Flags & FlagRemote) != 0;

        public byte[] ToBytes()
        {
            var bytes = new byte[6 + Data.Length];
            BitConverter.GetBytes(Id).CopyTo(bytes, 0);
            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes, 0, 4);
            }
            bytes[4] = Flags;
            bytes[5] = (byte)Data.Length;
            Data.CopyTo(bytes, 6);
            return bytes;
        }

        /// <summary>Reads one frame; null at the end of the stream.</summary>
        public static CanFrame Read(Stream stream)
        {
            byte[] header = ReadExactly(stream, 6);
            if (header == null)
            {
                return null;
            }
            byte[] data = ReadExactly(stream, header[5]);
            if (data == null)
            {
                return null;
            }
            return new CanFrame
            {
                Id = (uint)(header[0] | (header[1] << 8) | (header[2] << 16) | (header[3] << 24)),
                Flags = header[4],
                Data = data
            };
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            var buffer = new byte[count];
            int done = 0;
            while (done < count)
            {
                int n = stream.Read(buffer, done, count - done);
                if (n <= 0)
                {
                    return null;
                }
                done += n;
            }
            return buffer;
        }

        public override string ToString()
        {
            return string.Format("{0:X8}{1} [{2}] {3}", Id, IsRemote ? " RTR" : "", Data.Length, ModbusSlave.Hex(Data));
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            var options = new Dictionary<string, string>();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                options[args[i].TrimStart('-')] = args[i + 1];
            }
            string value;
            int port = int.Parse(options.TryGetValue("port", out value) ? value : Environment.GetEnvironmentVariable("RENRANO_CAN_PORT") ?? "42200");
            RegisterTable registers = RegisterTable.Load(options.TryGetValue("registers", out value) ? value : null);
            byte slave = (byte)RegisterTable.ParseNumber(options.TryGetValue("slave", out value) ? value : (registers.Slave ?? 1).ToString());
            BmsState bms = BmsState.Load(options.TryGetValue("frames", out value) ? value : null);

            var bus = new Bus();
            var updater = new UpdateTransport(new ModbusSlave(registers, slave) { Log = s => Console.WriteLine("  " + s) }, bus.Send);
            bus.Received += frame =>
            {
                Console.WriteLine("<- " + frame);
                updater.Receive(frame);
                CanFrame answer = bms.Answer(frame);
                if (answer != null)
                {
                    bus.Send(answer);
                }
            };
            var broadcaster = new Thread(() =>
            {
                while (true)
                {
                    foreach (CanFrame frame in bms.Due())
                    {
                        bus.Broadcast(frame);
                    }
                    Thread.Sleep(10);
                }
            }) { IsBackground = true };
            broadcaster.Start();

            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("CanDevice: listening on 127.0.0.1:{0}, boot loader slave {1}, {2} BMS frames", port, slave, bms.Count);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                client.NoDelay = true;
                bus.Add(client);
            }
        }
    }

    /// <summary>The connections of the adapter stand-ins; frames from one go to the others and to the device.</summary>
    public sealed class Bus
    {
        private readonly List<NetworkStream> streams = new List<NetworkStream>();

        public event Action<CanFrame> Received;

        public void Add(TcpClient client)
        {
            NetworkStream stream = client.GetStream();
            lock (streams)
            {
                streams.Add(stream);
            }
            Console.WriteLine("adapter connected ({0} now)", streams.Count);
            new Thread(() =>
            {
                try
                {
                    CanFrame frame;
                    while ((frame = CanFrame.Read(stream)) != null)
                    {
                        Forward(frame, stream);
                        Received?.Invoke(frame);
                    }
                }
                catch (IOException)
                {
                }
                lock (streams)
                {
                    streams.Remove(stream);
                }
                client.Close();
                Console.WriteLine("adapter disconnected");
            }) { IsBackground = true }.Start();
        }

        public void Send(CanFrame frame)
        {
            Console.WriteLine("-> " + frame);
            Forward(frame, null);
        }

        /// <summary>Sends without logging, for the periodic broadcast.</summary>
        public void Broadcast(CanFrame frame)
        {
            Forward(frame, null);
        }

        private void Forward(CanFrame frame, NetworkStream from)
        {
            byte[] bytes = frame.ToBytes();
            lock (streams)
            {
                foreach (NetworkStream stream in streams.ToList())
                {
                    if (stream == from)
                    {
                        continue;
                    }
                    try
                    {
                        stream.Write(bytes, 0, bytes.Length);
                    }
                    catch (IOException)
                    {
                        streams.Remove(stream);
                    }
                }
            }
        }
    }
}
