// Stand-in for a device: the board side of the serial protocol of Communication's
// oscilloscope (Message/Osc) and flash update (Message/FpgaUpdate) messages. Not the firmware.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace OscBoardDevice
{
    /// <summary>
    /// Every frame is 0xA5, an id, a function, a two-byte length (high first), the payload and a
    /// CRC16 (0xA001 reflected, start 0xFFFF, high byte first) over the bytes before it. A frame
    /// with a bad CRC is answered with the error code 0xE1, an unknown function with 0xE2.
    ///
    /// Id 0 is the sampler: function 1 sets the six channel addresses (empty reply), function 2
    /// with a channel count starts a stream of frames (function 2, payload: frame number 0..255,
    /// then one value a used channel, shorts high byte first) at the given rate, each value a sine
    /// whose frequency and offset come from the channel's address; function 3 stops it.
    ///
    /// Ids 1..8 are flash update targets (odd DSP, even FPGA). Replies carry a one-byte result
    /// code: inquire, unlock, confirm status and finish 0x00, check flash API 0x6C, erase 0x00,
    /// is programmable 0x6E, handshake 0x62 answered with 0xAA. A program block index of 6 bytes
    /// (DSP: word count, address in swapped words) is answered 0x00, of 6 zero bytes 0x05 (end);
    /// one of 2 bytes (FPGA) is echoed. The data frame gets no reply; the sum check compares the
    /// 32-bit word sum (DSP) or the 16-bit byte sum (FPGA) and answers 0x82 or 0x83.
    /// </summary>
    public sealed class OscBoard : IDisposable
    {
        public Action<string> Log = s => { };

        /// <summary>Words (DSP) and bytes (FPGA) written by the last update, by target id.</summary>
        public readonly Dictionary<byte, List<byte>> Flash = new Dictionary<byte, List<byte>>();

        private readonly Stream input;
        private readonly Stream output;
        private readonly object writeLock = new object();
        private readonly int rate;
        private Process socat;
        private string[] links = new string[0];
        private volatile bool running = true;
        private volatile bool streaming;
        private short[] addresses = new short[6];
        private int channelCount;
        private byte[] pendingIndex = new byte[0];
        private byte[] pendingData = new byte[0];

        private OscBoard(string path, int rate)
        {
            input = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
            output = new FileStream(path, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
            this.rate = rate;
            new Thread(ReadLoop) { IsBackground = true }.Start();
            new Thread(StreamLoop) { IsBackground = true }.Start();
        }

        public static OscBoard StartOnPort(string path, int rate)
        {
            return new OscBoard(path, rate);
        }

        /// <summary>
        /// Links a socat pty pair to link (for the program) and serves the other end.
        /// </summary>
        public static OscBoard StartOnLink(string link, int rate)
        {
            string far = "/tmp/oscboard-" + Path.GetFileName(link);
            // Links left by a pair that is gone would be taken for the new ones.
            File.Delete(link);
            File.Delete(far);
            Process socat = Process.Start(new ProcessStartInfo("socat",
                string.Format("pty,raw,echo=0,link={0} pty,raw,echo=0,link={1}", link, far)) { UseShellExecute = false });
            for (int i = 0; i < 50 && !(File.Exists(link) && File.Exists(far)); i++)
            {
                Thread.Sleep(100);
            }
            OscBoard board = new OscBoard(far, rate);
            board.socat = socat;
            board.links = new[] { link, far };
            return board;
        }

        public void Dispose()
        {
            running = false;
            streaming = false;
            if (socat != null && !socat.HasExited)
            {
                socat.Kill();
                socat.WaitForExit();
            }
            // A killed socat leaves its links behind, where they would show up as ports.
            foreach (string link in links)
            {
                File.Delete(link);
            }
        }

        public static ushort Crc16(byte[] data, int offset, int length)
        {
            int crc = 0xFFFF;
            for (int i = offset; i < offset + length; i++)
            {
                crc ^= data[i];
                for (int b = 0; b < 8; b++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1;
                }
            }
            return (ushort)crc;
        }

        private void ReadLoop()
        {
            List<byte> buf = new List<byte>();
            byte[] chunk = new byte[4096];
            while (running)
            {
                int n;
                try
                {
                    n = input.Read(chunk, 0, chunk.Length);
                }
                catch (IOException)
                {
                    Thread.Sleep(50);
                    continue;
                }
                if (n <= 0)
                {
                    Thread.Sleep(10);
                    continue;
                }
                for (int i = 0; i < n; i++)
                {
                    buf.Add(chunk[i]);
                }
                while (true)
                {
                    int head = buf.IndexOf(0xA5);
                    if (head < 0)
                    {
                        buf.Clear();
                        break;
                    }
                    buf.RemoveRange(0, head);
                    if (buf.Count < 5)
                    {
                        break;
                    }
                    int len = buf[3] << 8 | buf[4];
                    if (buf.Count < 7 + len)
                    {
                        break;
                    }
                    byte[] frame = buf.GetRange(0, 7 + len).ToArray();
                    buf.RemoveRange(0, 7 + len);
                    Handle(frame, len);
                }
            }
        }

        private void Handle(byte[] frame, int len)
        {
            byte id = frame[1], fun = frame[2];
            byte[] payload = new byte[len];
            Array.Copy(frame, 5, payload, 0, len);
            Log(string.Format("<- id={0:X2} fun={1:X2} len={2}", id, fun, len));
            if (Crc16(frame, 0, 5 + len) != (frame[5 + len] << 8 | frame[6 + len]))
            {
                Reply(id, fun, 0xE1);
                return;
            }
            if (id == 0)
            {
                HandleSampler(fun, payload);
            }
            else if (id <= 8)
            {
                HandleFlash(id, fun, payload);
            }
            else
            {
                Reply(id, fun, 0xE2);
            }
        }

        private void HandleSampler(byte fun, byte[] payload)
        {
            switch (fun)
            {
                case 0x01:
                    for (int i = 0; i < 6 && i * 2 + 1 < payload.Length; i++)
                    {
                        addresses[i] = (short)(payload[i * 2] << 8 | payload[i * 2 + 1]);
                    }
                    Send(0, 0x01, new byte[0]);
                    break;
                case 0x02:
                    channelCount = payload.Length > 0 ? payload[0] : 0;
                    streaming = true;
                    break;
                case 0x03:
                    streaming = false;
                    break;
                default:
                    Reply(0, fun, 0xE2);
                    break;
            }
        }

        private void StreamLoop()
        {
            Stopwatch clock = Stopwatch.StartNew();
            long sent = 0;
            int frameNo = 0;
            while (running)
            {
                if (!streaming)
                {
                    sent = (long)(clock.Elapsed.TotalSeconds * rate);
                    Thread.Sleep(5);
                    continue;
                }
                long due = (long)(clock.Elapsed.TotalSeconds * rate);
                for (; sent < due && streaming; sent++)
                {
                    List<short> used = new List<short>();
                    foreach (short a in addresses)
                    {
                        if (a != 0 && used.Count < channelCount)
                        {
                            used.Add(a);
                        }
                    }
                    byte[] payload = new byte[(channelCount + 1) * 2];
                    payload[1] = (byte)frameNo;
                    double t = (double)sent / rate;
                    for (int c = 0; c < channelCount; c++)
                    {
                        int a = c < used.Count ? used[c] : 0;
                        short v = (short)(2000 + 1500 * Math.Sin(2 * Math.PI * (1 + (a & 0x7)) * t + a));
                        payload[2 + c * 2] = (byte)(v >> 8);
                        payload[3 + c * 2] = (byte)v;
                    }
                    Send(0, 0x02, payload);
                    frameNo = (frameNo + 1) % 256;
                }
                Thread.Sleep(10);
            }
        }

        private void HandleFlash(byte id, byte fun, byte[] payload)
        {
            bool dsp = id % 2 == 1;
            switch (fun)
            {
                case 0x01: // inquire
                case 0x03: // unlock
                case 0x0A: // confirm status
                    Reply(id, fun, 0x00);
                    break;
                case 0x0B: // confirm finish: the checked block is written
                    if (!Flash.ContainsKey(id))
                    {
                        Flash[id] = new List<byte>();
                    }
                    Flash[id].AddRange(pendingData);
                    pendingData = new byte[0];
                    Reply(id, fun, 0x00);
                    break;
                case 0x02: // handshake
                    Send(id, fun, payload.Length == 1 && payload[0] == 0x62 ? new byte[] { 0xAA } : new byte[] { 0x00 });
                    break;
                case 0x07: // check flash API
                    Reply(id, fun, 0x6C);
                    break;
                case 0x08: // erase
                    Flash[id] = new List<byte>();
                    Reply(id, fun, 0x00);
                    break;
                case 0x09: // is programmable
                    Reply(id, fun, 0x6E);
                    break;
                case 0x04: // block index
                    pendingIndex = payload;
                    if (payload.Length == 2)
                    {
                        Send(id, fun, payload);
                    }
                    else
                    {
                        Reply(id, fun, (byte)(Array.TrueForAll(payload, b => b == 0) ? 0x05 : 0x00));
                    }
                    break;
                case 0x05: // block data, no reply
                    pendingData = payload;
                    break;
                case 0x06: // sum check
                    bool ok = dsp ? payload.Length == 4 && DspSum() == ((uint)(payload[2] << 24 | payload[3] << 16 | payload[0] << 8 | payload[1]))
                                  : payload.Length == 2 && FpgaSum() == (ushort)(payload[0] << 8 | payload[1]);
                    if (ok && !dsp)
                    {
                        if (!Flash.ContainsKey(id))
                        {
                            Flash[id] = new List<byte>();
                        }
                        Flash[id].AddRange(pendingData);
                        pendingData = new byte[0];
                    }
                    Reply(id, fun, (byte)(ok ? 0x82 : 0x83));
                    break;
                default:
                    Reply(id, fun, 0xE2);
                    break;
            }
        }

        /// <summary>Word count + address + data words, the index sent in swapped words.</summary>
        private uint DspSum()
        {
            if (pendingIndex.Length != 6)
            {
                return 0;
            }
            uint sum = (uint)(pendingIndex[0] << 8 | pendingIndex[1]);
            sum += (uint)(pendingIndex[4] << 24 | pendingIndex[5] << 16 | pendingIndex[2] << 8 | pendingIndex[3]);
            for (int i = 0; i + 1 < pendingData.Length; i += 2)
            {
                sum += (uint)(pendingData[i] << 8 | pendingData[i + 1]);
            }
            return sum;
        }

        private ushort FpgaSum()
        {
            int sum = 0;
            foreach (byte b in pendingData)
            {
                sum += b;
            }
            return (ushort)sum;
        }

        private void Reply(byte id, byte fun, byte code)
        {
            Send(id, fun, new byte[] { code });
        }

        private void Send(byte id, byte fun, byte[] payload)
        {
            byte[] frame = new byte[7 + payload.Length];
            frame[0] = 0xA5;
            frame[1] = id;
            frame[2] = fun;
            frame[3] = (byte)(payload.Length >> 8);
            frame[4] = (byte)payload.Length;
            Array.Copy(payload, 0, frame, 5, payload.Length);
            ushort crc = Crc16(frame, 0, 5 + payload.Length);
            frame[5 + payload.Length] = (byte)(crc >> 8);
            frame[6 + payload.Length] = (byte)crc;
            lock (writeLock)
            {
                output.Write(frame, 0, frame.Length);
                output.Flush();
            }
        }
    }
}
