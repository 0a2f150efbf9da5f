// Stand-in for a device: the CAN frames a battery management system broadcasts, as the PCS/BMS
// assistant decodes them (CANHelper.ParseInput signals, MessageAnalyse bit layouts). Its state is
// a plain file of frames and signal values; it is not a model of a battery.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace DeviceStandIns
{
    /// <summary>
    /// File lines ('#' starts a comment; numbers decimal or 0x hex):
    ///   period MS                                   default broadcast period, 100 ms if not given
    ///   frame ID [ext|std] [every MS] B0 B1 ...     a frame and its data bytes (hex)
    ///   signal ID START LENGTH intel|motorola RAW   sets a raw value into frame ID's data
    /// Signal bit positions as MessageAnalyse reads them: intel, the least significant bit at START
    /// (bit n is bit n%8 of byte n/8); motorola, the most significant bit at START counted from the
    /// top bit of byte 0 downwards, then on through the following bits.
    /// Each frame is sent every period; a remote request for a held identifier is answered at once.
    /// </summary>
    public sealed class BmsState
    {
        private sealed class Slot
        {
            public CanFrame Frame;
            public int PeriodMs;
            public long NextDue;
        }

        private readonly Dictionary<uint, Slot> entries = new Dictionary<uint, Slot>();
        private readonly Stopwatch clock = Stopwatch.StartNew();

        public int Count => entries.Count;

        public static BmsState Load(string path)
        {
            var state = new BmsState();
            if (path == null)
            {
                return state;
            }
            int period = 100;
            foreach (string raw in File.ReadAllLines(path))
            {
                int hash = raw.IndexOf('#');
                string[] t = (hash >= 0 ? raw.Substring(0, hash) : raw).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (t.Length == 0)
                {
                    continue;
                }
                switch (t[0].ToLowerInvariant())
                {
                    case "period":
                        period = (int)Number(t[1]);
                        break;
                    case "frame":
                        {
                            uint id = (uint)Number(t[1]);
                            int i = 2;
                            bool extended = id > 0x7FF;
                            if (i < t.Length && (t[i] == "ext" || t[i] == "std"))
                            {
                                extended = t[i++] == "ext";
                            }
                            int every = period;
                            if (i + 1 < t.Length && t[i] == "every")
                            {
                                every = (int)Number(t[i + 1]);
                                i += 2;
                            }
                            byte[] data = t.Skip(i).Select(b => Convert.ToByte(b, 16)).ToArray();
                            state.SlotFor(id, extended, every).Frame.Data = data.Length > 0 ? data : new byte[8];
                            break;
                        }
                    case "signal":
                        {
                            uint id = (uint)Number(t[1]);
                            Slot entry = state.SlotFor(id, id > 0x7FF, state.entries.TryGetValue(id, out Slot held) ? held.PeriodMs : period);
                            SetSignal(entry.Frame.Data, (int)Number(t[2]), (int)Number(t[3]), t[4].ToLowerInvariant() == "intel", (ulong)Number(t[5]));
                            break;
                        }
                    default:
                        throw new FormatException(path + ": unknown line '" + raw + "'");
                }
            }
            return state;
        }

        private Slot SlotFor(uint id, bool extended, int period)
        {
            Slot entry;
            if (!entries.TryGetValue(id, out entry))
            {
                entry = new Slot { Frame = new CanFrame { Id = id, Data = new byte[8] }, PeriodMs = period };
                entries[id] = entry;
            }
            entry.Frame.Flags = extended ? CanFrame.FlagExtended : (byte)0;
            entry.PeriodMs = period;
            return entry;
        }

        private static long Number(string token)
        {
            return token.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? Convert.ToInt64(token.Substring(2), 16) : long.Parse(token);
        }

        public static void SetSignal(byte[] data, int start, int length, bool intel, ulong raw)
        {
            for (int k = 0; k < length; k++)
            {
                int bit = intel ? start + k : start + length - 1 - k;
                bool set = ((raw >> k) & 1) != 0;
                int index = bit / 8;
                int mask = intel ? 1 << (bit % 8) : 0x80 >> (bit % 8);
                if (index < data.Length)
                {
                    data[index] = (byte)(set ? data[index] | mask : data[index] & ~mask);
                }
            }
        }

        /// <summary>The frames whose period has come round.</summary>
        public IEnumerable<CanFrame> Due()
        {
            long now = clock.ElapsedMilliseconds;
            lock (entries)
            {
                foreach (Slot entry in entries.Values.Where(e => e.PeriodMs > 0 && e.NextDue <= now).ToList())
                {
                    entry.NextDue = now + entry.PeriodMs;
                    yield return entry.Frame;
                }
            }
        }

        /// <summary>Answers a remote request for a held identifier with that frame.</summary>
        public CanFrame Answer(CanFrame request)
        {
            Slot entry;
            lock (entries)
            {
                return request.IsRemote && entries.TryGetValue(request.Id, out entry) ? entry.Frame : null;
            }
        }
    }
}
