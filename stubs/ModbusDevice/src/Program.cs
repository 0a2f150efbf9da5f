// Stand-in for a device: a Modbus RTU slave (inverter, BMS, boot loader) on a serial line, for
// running the updater, the main program and the PCS/BMS assistant without the hardware. It makes a
// pseudo-terminal pair with socat (the program opens the /dev/ttyUSB* link, this process serves the
// other end) or serves an end it is given, and answers from the register file it is started with.
//
//   mono ModbusDevice.exe --registers regs.txt --link /dev/ttyUSB10 [--slave 1] [--baud 9600]
//   mono ModbusDevice.exe --registers regs.txt --port /tmp/dev10      (an end made elsewhere)
//   mono ModbusDevice.exe --registers regs.txt --tcp 502               (Modbus TCP on 127.0.0.1)
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace DeviceStandIns
{
    public static class Program
    {
        /// <summary>Silence that ends a request whose length can't be told from its header.</summary>
        private const int FrameGapMs = 30;

        public static int Main(string[] args)
        {
            var options = ParseOptions(args);
            string link = Get(options, "link");
            string port = Get(options, "port");
            string tcp = Get(options, "tcp");
            if (link == null && port == null && tcp == null)
            {
                Console.Error.WriteLine("usage: ModbusDevice.exe --registers FILE (--link /dev/ttyUSBn | --port END | --tcp PORT) [--slave N] [--baud N]");
                return 2;
            }
            RegisterTable registers = RegisterTable.Load(Get(options, "registers"));
            byte slave = (byte)RegisterTable.ParseNumber(Get(options, "slave") ?? (registers.Slave ?? 1).ToString());
            if (tcp != null)
            {
                ServeTcp(int.Parse(tcp), new ModbusSlave(registers, slave) { Log = s => Console.WriteLine("  " + s) }, slave);
                return 0;
            }
            int baud = int.Parse(Get(options, "baud") ?? "9600");

            Process socat = null;
            if (port == null)
            {
                port = link + ".device";
                if (port.StartsWith("/dev/"))
                {
                    port = Path.Combine(Path.GetTempPath(), Path.GetFileName(link) + ".device");
                }
                socat = StartSocat(link, port);
            }

            var device = new ModbusSlave(registers, slave);
            device.Log = s => Console.WriteLine("  " + s);
            // The end is served as a plain file: a pty has no modem lines, which SerialPort wants.
            // Its speed is the device's own setting (a pty carries bytes at any speed), changed
            // when register 0x0016 is written.
            device.BaudChanged += b => baud = b;
            Console.WriteLine("ModbusDevice: slave {0} on {1}{2} at {3}", slave, port, link != null ? " (program side " + link + ")" : "", baud);
            using (var stream = new FileStream(port, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1))
            {
                try
                {
                    Serve(stream, device);
                }
                finally
                {
                    socat?.StandardInput.Close();
                }
            }
            return 0;
        }

        /// <summary>
        /// Runs socat under a shell that ends it when this process's pipe closes, so the pty pair
        /// goes away with the device however this process ends.
        /// </summary>
        private static Process StartSocat(string link, string end)
        {
            // Links left by a run that was killed would look ready before socat has made new ones.
            File.Delete(link);
            File.Delete(end);
            string command = string.Format("socat pty,raw,echo=0,link={0} pty,raw,echo=0,link={1} & read _; kill $!", link, end);
            var info = new ProcessStartInfo("sh", "-c \"" + command + "\"")
            {
                UseShellExecute = false,
                RedirectStandardInput = true
            };
            Process socat = Process.Start(info);
            for (int i = 0; i < 100 && !(File.Exists(end) && File.Exists(link)); i++)
            {
                Thread.Sleep(20);
            }
            if (socat.HasExited || !File.Exists(end))
            {
                throw new IOException("socat did not make " + link + " and " + end);
            }
            return socat;
        }

        /// <summary>
        /// Gathers a request: as many bytes as its header says, or whatever came before a silence
        /// of FrameGapMs when the header doesn't tell; then answers it.
        /// </summary>
        private static void Serve(Stream serial, ModbusSlave device)
        {
            var received = new BlockingCollection<byte[]>();
            var reader = new Thread(() =>
            {
                var chunk = new byte[4096];
                int n;
                while ((n = serial.Read(chunk, 0, chunk.Length)) > 0)
                {
                    received.Add(chunk.Take(n).ToArray());
                }
                received.CompleteAdding();
            }) { IsBackground = true };
            reader.Start();
            var buffer = new List<byte>();
            while (!received.IsCompleted)
            {
                byte[] chunk;
                if (!received.TryTake(out chunk, FrameGapMs))
                {
                    if (buffer.Count > 0)
                    {
                        Answer(serial, device, buffer.ToArray());
                        buffer.Clear();
                    }
                    continue;
                }
                buffer.AddRange(chunk);
                while (true)
                {
                    int length = ModbusSlave.RequestLength(buffer, buffer.Count);
                    if (length < 4 || buffer.Count < length)
                    {
                        break;
                    }
                    byte[] frame = buffer.Take(length).ToArray();
                    if (!ModbusSlave.Crc16Matches(frame))
                    {
                        // Not a frame of the length its header gives: leave it to the silence.
                        break;
                    }
                    buffer.RemoveRange(0, length);
                    Answer(serial, device, frame);
                }
            }
        }

        private static void Answer(Stream serial, ModbusSlave device, byte[] frame)
        {
            Console.WriteLine("<- " + ModbusSlave.Hex(frame.Take(16)) + (frame.Length > 16 ? string.Format(" ... ({0} bytes)", frame.Length) : ""));
            byte[] reply = device.Handle(frame);
            if (reply == null)
            {
                return;
            }
            serial.Write(reply, 0, reply.Length);
            serial.Flush();
            Console.WriteLine("-> " + ModbusSlave.Hex(reply));
            device.ReplySent();
        }

        /// <summary>
        /// Modbus TCP: each request is an MBAP header (transaction, protocol 0, length, unit) and a
        /// PDU; it is answered by the same slave as an RTU frame of the unit, the PDU and its CRC.
        /// </summary>
        private static void ServeTcp(int port, ModbusSlave device, byte slave)
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("ModbusDevice: slave {0} on Modbus TCP 127.0.0.1:{1}", slave, port);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() =>
                {
                    using (client)
                    using (NetworkStream stream = client.GetStream())
                    {
                        var header = new byte[7];
                        while (ReadFull(stream, header))
                        {
                            var pdu = new byte[Math.Max(0, ((header[4] << 8) | header[5]) - 1)];
                            if (!ReadFull(stream, pdu))
                                break;
                            byte[] rtu = ModbusSlave.WithCrc(new[] { header[6] }.Concat(pdu));
                            Console.WriteLine("<- " + ModbusSlave.Hex(rtu.Take(16)));
                            byte[] reply = device.Handle(rtu);
                            if (reply == null)
                                continue;
                            int length = reply.Length - 2;
                            byte[] answer = header.Take(4).Concat(new[] { (byte)(length >> 8), (byte)length }).Concat(reply.Take(length)).ToArray();
                            stream.Write(answer, 0, answer.Length);
                            Console.WriteLine("-> " + ModbusSlave.Hex(reply));
                            device.ReplySent();
                        }
                    }
                }) { IsBackground = true }.Start();
            }
        }

        private static bool ReadFull(Stream stream, byte[] buffer)
        {
            for (int done = 0, n; done < buffer.Length; done += n)
                if ((n = stream.Read(buffer, done, buffer.Length - done)) <= 0)
                    return false;
            return true;
        }

        internal static Dictionary<string, string> ParseOptions(string[] args)
        {
            var options = new Dictionary<string, string>();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                options[args[i].TrimStart('-')] = args[i + 1];
            }
            return options;
        }

        internal static string Get(Dictionary<string, string> options, string key)
        {
            string value;
            return options.TryGetValue(key, out value) ? value : null;
        }
    }
}
