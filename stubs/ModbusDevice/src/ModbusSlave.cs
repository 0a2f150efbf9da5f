// Stand-in for a device: the Modbus RTU side of an inverter/BMS and its boot loader, as the
// project's senders and reply parsers (ModbusCreate, ShinebusUpdater, Updater, Downloader,
// DeviceModel, MainForm update steps) expect it. It is not the real device firmware; it answers
// from a register table loaded from a plain file. Shared by the serial stand-in (ModbusDevice)
// and the CAN stand-in (CanDevice), which carries the same frames packed into CAN frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace DeviceStandIns
{
    /// <summary>
    /// Register tables by name: "holding" (03, 06, 10), "input" (04), or a function code in hex
    /// ("0x14") for another read code the project sends.
    /// </summary>
    public sealed class RegisterTable
    {
        private readonly Dictionary<string, Dictionary<ushort, ushort>> tables = new Dictionary<string, Dictionary<ushort, ushort>>(StringComparer.OrdinalIgnoreCase);

        public Dictionary<ushort, ushort> this[string name]
        {
            get
            {
                Dictionary<ushort, ushort> table;
                if (!tables.TryGetValue(name, out table))
                {
                    table = new Dictionary<ushort, ushort>();
                    tables[name] = table;
                }
                return table;
            }
        }

        public bool Has(string name)
        {
            return tables.ContainsKey(name);
        }

        public byte? Slave { get; private set; }

        /// <summary>
        /// Lines: "slave N", or "table address value value ..." where the values go to consecutive
        /// registers; a value in double quotes is ASCII text, two characters a register, high byte
        /// first, padded with a zero byte. Numbers are decimal or 0x hex; '#' starts a comment.
        /// </summary>
        public static RegisterTable Load(string path)
        {
            var result = new RegisterTable();
            if (path == null)
            {
                return result;
            }
            int lineNo = 0;
            foreach (string raw in File.ReadAllLines(path))
            {
                lineNo++;
                string line = raw;
                int hash = IndexOutsideQuotes(line, '#');
                if (hash >= 0)
                {
                    line = line.Substring(0, hash);
                }
                List<string> tokens = Tokenize(line);
                if (tokens.Count == 0)
                {
                    continue;
                }
                if (tokens[0].Equals("slave", StringComparison.OrdinalIgnoreCase) && tokens.Count == 2)
                {
                    result.Slave = (byte)ParseNumber(tokens[1]);
                    continue;
                }
                if (tokens.Count < 3)
                {
                    throw new FormatException(string.Format("{0}:{1}: expected 'table address value...'", path, lineNo));
                }
                string name = NormalizeName(tokens[0]);
                Dictionary<ushort, ushort> table = result[name];
                int address = ParseNumber(tokens[1]);
                foreach (string token in tokens.Skip(2))
                {
                    if (token.StartsWith("\""))
                    {
                        byte[] text = Encoding.ASCII.GetBytes(token.Trim('"'));
                        for (int i = 0; i < text.Length; i += 2)
                        {
                            byte low = i + 1 < text.Length ? text[i + 1] : (byte)0;
                            table[(ushort)address++] = (ushort)((text[i] << 8) | low);
                        }
                    }
                    else
                    {
                        table[(ushort)address++] = (ushort)ParseNumber(token);
                    }
                }
            }
            return result;
        }

        private static string NormalizeName(string name)
        {
            if (name.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                return "0x" + ParseNumber(name).ToString("X2");
            }
            return name.ToLowerInvariant();
        }

        public static int ParseNumber(string token)
        {
            if (token.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                return int.Parse(token.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }
            return int.Parse(token, NumberStyles.Integer, CultureInfo.InvariantCulture) & 0xFFFF;
        }

        private static int IndexOutsideQuotes(string line, char c)
        {
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                if (line[i] == '"') quoted = !quoted;
                else if (line[i] == c && !quoted) return i;
            }
            return -1;
        }

        private static List<string> Tokenize(string line)
        {
            var tokens = new List<string>();
            int i = 0;
            while (i < line.Length)
            {
                if (char.IsWhiteSpace(line[i]))
                {
                    i++;
                    continue;
                }
                int start = i;
                if (line[i] == '"')
                {
                    i = line.IndexOf('"', i + 1);
                    i = i < 0 ? line.Length : i + 1;
                }
                else
                {
                    while (i < line.Length && !char.IsWhiteSpace(line[i])) i++;
                }
                tokens.Add(line.Substring(start, i - start));
            }
            return tokens;
        }
    }

    /// <summary>
    /// One Modbus RTU slave: takes a whole request frame, returns the reply frame, or null when it
    /// must stay silent (another slave address, a bad CRC).
    /// </summary>
    public sealed class ModbusSlave
    {
        // Boot-loader registers the update steps write and read.
        public const ushort RegSaveBaud = 0x0002;
        public const ushort RegBaud = 0x0016;
        public const ushort RegBootProgress = 0x001F;
        public const ushort RegFrameSize = 0x00C0;
        /// <summary>Progress value reported after a transfer that failed its length or CRC32 check (above 100 means a fault).</summary>
        public const ushort ProgressFault = 0x0065;

        private readonly RegisterTable registers;
        private readonly object sync = new object();

        private uint expectedLength;
        private uint expectedCrc;
        private readonly SortedDictionary<int, byte[]> blocks = new SortedDictionary<int, byte[]>();

        public byte Address { get; set; }

        /// <summary>Raised after the reply to a write of register 0x0016, with the new line speed.</summary>
        public event Action<int> BaudChanged;

        public Action<string> Log = s => { };

        public ModbusSlave(RegisterTable registers, byte address)
        {
            this.registers = registers;
            Address = address;
            var holding = registers["holding"];
            foreach (ushort reg in new[] { RegSaveBaud, RegBaud, RegBootProgress, RegFrameSize })
            {
                if (!holding.ContainsKey(reg))
                {
                    holding[reg] = 0;
                }
            }
        }

        /// <summary>Line speed for a value of register 0x0016 (the baudratenum order: 9600, 38400, 115200).</summary>
        public static int BaudForCode(int code)
        {
            switch (code)
            {
                case 0: return 9600;
                case 2: return 115200;
                default: return 38400;
            }
        }

        /// <summary>
        /// Length of the request that starts the buffer, once enough of it is there to tell;
        /// -1 while unknown.
        /// </summary>
        public static int RequestLength(IList<byte> buffer, int count)
        {
            if (count < 2)
            {
                return -1;
            }
            switch (buffer[1])
            {
                case 0x10:
                    return count < 7 ? -1 : 9 + buffer[6];
                case 0x17:
                case 0x21:
                    return count < 5 ? -1 : 7 + ((buffer[3] << 8) | buffer[4]);
                case EepromFunction:
                    return 9;
                default:
                    return 8;
            }
        }

        public byte[] Handle(byte[] frame)
        {
            lock (sync)
            {
                if (frame.Length < 4 || !Crc16Matches(frame))
                {
                    Log("bad frame or CRC, no reply");
                    return null;
                }
                if (frame[0] != Address)
                {
                    Log(string.Format("slave {0} is not mine ({1}), no reply", frame[0], Address));
                    return null;
                }
                byte function = frame[1];
                switch (function)
                {
                    case 0x06:
                    case 0x05:
                        return WriteSingle(frame);
                    case 0x10:
                        return WriteMultiple(frame);
                    case 0x17:
                    case 0x21:
                        return Update(frame);
                    case EepromFunction:
                        return ReadEeprom(frame);
                    case 0x04:
                        return Read(frame, "input");
                    case 0x03:
                        return Read(frame, "holding");
                    default:
                        string name = "0x" + function.ToString("X2");
                        if (registers.Has(name))
                        {
                            return Read(frame, name);
                        }
                        // 0x14 and 0x20 read the holding registers when the file gives them no
                        // table of their own (FrmSmartDetection, the AutoCal read steps).
                        if (function == 0x14 || function == 0x20)
                        {
                            return Read(frame, "holding");
                        }
                        return Exception(function, 0x01);
                }
            }
        }

        private byte[] Read(byte[] frame, string tableName)
        {
            if (frame.Length != 8)
            {
                return Exception(frame[1], 0x03);
            }
            int start = (frame[2] << 8) | frame[3];
            int count = (frame[4] << 8) | frame[5];
            if (count < 1 || count > 127)
            {
                return Exception(frame[1], 0x03);
            }
            Dictionary<ushort, ushort> table = registers[tableName];
            var reply = new List<byte> { Address, frame[1], (byte)(count * 2) };
            for (int i = 0; i < count; i++)
            {
                ushort address = (ushort)(start + i);
                ushort value;
                if (!table.TryGetValue(address, out value))
                {
                    return Exception(frame[1], 0x02);
                }
                reply.Add((byte)(value >> 8));
                reply.Add((byte)value);
            }
            return WithCrc(reply);
        }

        /// <summary>EEPROM read (MainForm's modbusSendEEprom / getdataEEPROMCustom).</summary>
        public const byte EepromFunction = 0x40;
        public const int EepromBlockBytes = 1024;

        /// <summary>
        /// Function 0x40: address, 0x40, block 1-8, a 2-byte address and a 2-byte length (the
        /// program sends 00 02 00 00; not used here), CRC. The reply is address, 0x40, the block,
        /// the length 04 00, the block's 1024 bytes and a CRC. The EEPROM is the "0x40" register
        /// table, two bytes a register, high byte first: block n is registers (n-1)*512 to
        /// n*512-1; a register the table doesn't hold reads FF FF (erased).
        /// </summary>
        private byte[] ReadEeprom(byte[] frame)
        {
            int block = frame[2];
            if (block < 1 || block > 8)
            {
                return Exception(EepromFunction, 0x02);
            }
            Dictionary<ushort, ushort> table = registers["0x40"];
            var reply = new List<byte> { Address, EepromFunction, frame[2], EepromBlockBytes >> 8, EepromBlockBytes & 0xFF };
            for (int i = 0; i < EepromBlockBytes / 2; i++)
            {
                ushort value;
                if (!table.TryGetValue((ushort)((block - 1) * EepromBlockBytes / 2 + i), out value))
                {
                    value = 0xFFFF;
                }
                reply.Add((byte)(value >> 8));
                reply.Add((byte)value);
            }
            return WithCrc(reply);
        }

        private byte[] WriteSingle(byte[] frame)
        {
            ushort address = (ushort)((frame[2] << 8) | frame[3]);
            ushort value = (ushort)((frame[4] << 8) | frame[5]);
            Dictionary<ushort, ushort> holding = registers["holding"];
            if (!holding.ContainsKey(address))
            {
                return Exception(frame[1], 0x02);
            }
            holding[address] = value;
            if (address == RegBootProgress && frame[1] == 0x06)
            {
                // Entering the boot loader (file type 0x01 bin, 0x10 hex): a fresh transfer, and
                // the same register then reads back the progress.
                blocks.Clear();
                expectedLength = 0;
                expectedCrc = 0;
                holding[RegBootProgress] = 0;
                Log(string.Format("boot mode, file type 0x{0:X2}", value));
            }
            byte[] reply = frame.Take(8).ToArray();
            if (address == RegBaud && frame[1] == 0x06)
            {
                // The echo still goes out at the old speed; the caller switches after sending it.
                int baud = BaudForCode(value);
                Log("line speed now " + baud);
                pendingBaud = baud;
            }
            return reply;
        }

        private int pendingBaud;

        /// <summary>Called by the transport after it has sent a reply, so a baud change takes effect after the echo.</summary>
        public void ReplySent()
        {
            int baud = pendingBaud;
            pendingBaud = 0;
            if (baud != 0)
            {
                BaudChanged?.Invoke(baud);
            }
        }

        private byte[] WriteMultiple(byte[] frame)
        {
            int start = (frame[2] << 8) | frame[3];
            int count = (frame[4] << 8) | frame[5];
            if (frame[6] != count * 2 || frame.Length != 9 + frame[6])
            {
                return Exception(frame[1], 0x03);
            }
            Dictionary<ushort, ushort> holding = registers["holding"];
            for (int i = 0; i < count; i++)
            {
                if (!holding.ContainsKey((ushort)(start + i)))
                {
                    return Exception(frame[1], 0x02);
                }
            }
            for (int i = 0; i < count; i++)
            {
                holding[(ushort)(start + i)] = (ushort)((frame[7 + i * 2] << 8) | frame[8 + i * 2]);
            }
            return WithCrc(frame.Take(6));
        }

        /// <summary>
        /// Function 0x17: address, 0x17, sub-command, 2-byte length, payload, CRC. Every accepted
        /// sub-command is acknowledged with address, 0x17, sub-command, 00 02, a 2-byte value
        /// (the frame index for data frames, else 00 00), CRC. Function 0x21 (the certificate and key
        /// burning) is the same with its sub-commands one lower: 01 length, 02 CRC32, 03 erase, 04 data, 05 end.
        /// </summary>
        private byte[] Update(byte[] frame)
        {
            byte function = frame[1];
            byte sub = (byte)(function == 0x21 ? frame[2] + 1 : frame[2]);
            int length = (frame[3] << 8) | frame[4];
            byte[] payload = frame.Skip(5).Take(length).ToArray();
            Dictionary<ushort, ushort> holding = registers["holding"];
            ushort value = 0;
            switch (sub)
            {
                case 0x02:
                    expectedLength = BigEndian32(payload);
                    Log("file length " + expectedLength);
                    break;
                case 0x03:
                    expectedCrc = BigEndian32(payload);
                    Log(string.Format("file CRC32 {0:X8}", expectedCrc));
                    break;
                case 0x04:
                    blocks.Clear();
                    holding[RegBootProgress] = 0;
                    Log("flash erased");
                    break;
                case 0x05:
                    if (payload.Length < 2)
                    {
                        return Exception(function, 0x03);
                    }
                    value = (ushort)((payload[0] << 8) | payload[1]);
                    blocks[value] = payload.Skip(2).ToArray();
                    break;
                case 0x06:
                    byte[] image = blocks.Values.SelectMany(b => b).ToArray();
                    uint crc = Crc32(image);
                    if (image.Length != expectedLength || crc != expectedCrc)
                    {
                        Log(string.Format("firmware rejected: {0} bytes CRC32 {1:X8}, expected {2} bytes CRC32 {3:X8}", image.Length, crc, expectedLength, expectedCrc));
                        holding[RegBootProgress] = ProgressFault;
                        return Exception(function, 0x01);
                    }
                    Log(string.Format("firmware accepted: {0} bytes in {1} frames", image.Length, blocks.Count));
                    holding[RegBootProgress] = 100;
                    break;
                default:
                    return Exception(function, 0x01);
            }
            return WithCrc(new byte[] { Address, function, frame[2], 0x00, 0x02, (byte)(value >> 8), (byte)value });
        }

        private byte[] Exception(byte function, byte code)
        {
            return WithCrc(new byte[] { Address, (byte)(function | 0x80), code });
        }

        private static uint BigEndian32(byte[] b)
        {
            return b.Length < 4 ? 0 : (uint)((b[0] << 24) | (b[1] << 16) | (b[2] << 8) | b[3]);
        }

        public static byte[] WithCrc(IEnumerable<byte> body)
        {
            var list = body.ToList();
            ushort crc = Crc16(list, list.Count);
            list.Add((byte)crc);
            list.Add((byte)(crc >> 8));
            return list.ToArray();
        }

        public static bool Crc16Matches(byte[] frame)
        {
            ushort crc = Crc16(frame, frame.Length - 2);
            return frame[frame.Length - 2] == (byte)crc && frame[frame.Length - 1] == (byte)(crc >> 8);
        }

        /// <summary>Modbus CRC16: start 0xFFFF, reflected polynomial 0xA001; sent low byte first.</summary>
        public static ushort Crc16(IList<byte> data, int count)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < count; i++)
            {
                crc ^= data[i];
                for (int j = 0; j < 8; j++)
                {
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
                }
            }
            return crc;
        }

        /// <summary>The usual CRC-32 (reflected polynomial 0xEDB88320, start and final XOR 0xFFFFFFFF), as files are checked.</summary>
        public static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int j = 0; j < 8; j++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            return ~crc;
        }

        public static string Hex(IEnumerable<byte> bytes)
        {
            return string.Join(" ", bytes.Select(b => b.ToString("X2")));
        }
    }
}
