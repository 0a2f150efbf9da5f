// LoadDBCHelper: reads a DBC file (BO_ messages, their SG_ signals, SIG_VALTYPE_ lines) into a DbcFile
// for CANHelper.ParseInput. Missing from the first commit; written from its caller.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Renrano.ChuangXinCAN
{
    /// <summary>
    /// Reads the file one trimmed line at a time. SG_ lines attach to the most recent BO_ message,
    /// SIG_VALTYPE_ lines are gathered into one flat list, and every other line is ignored apart
    /// from possibly ending the current message.
    /// </summary>
    public static class LoadDBCHelper
    {
        /// <summary>
        /// One SG_ line, with the identifier of the message it was read under copied in.
        /// </summary>
        public class DbcSignal
        {
            /// <summary>The message's identifier, without the DBC extended-frame flag (bit 31).</summary>
            public long messgeId;
            public string signalName = "";
            public uint startBit;
            public uint signalSize;
            /// <summary>@1 Intel (1), @0 Motorola (0)</summary>
            public byte byteOrder;
            /// <summary>1 signed (-), 0 unsigned (+)</summary>
            public int valueType;
            public double factor = 1;
            public double offset;
            public double minimum;
            public double maximum;
            /// <summary>
            /// Holds group 10 of the signal pattern, which includes the surrounding double quotes,
            /// so a unit V is stored as "V" with its quotes.
            /// </summary>
            public string uintStr = "";
        }

        public class DbcMessage
        {
            public long messageId;
            public string messageName = "";
            public int messageSize;
            /// <summary>
            /// Signals are kept in the order their SG_ lines appear under the BO_ line.
            /// </summary>
            public List<DbcSignal> signals = new List<DbcSignal>();
        }

        /// <summary>SIG_VALTYPE_ id name : value;</summary>
        public class DbcSigType
        {
            public long messageId;
            public string signalName = "";
            public uint value;
        }

        public class DbcFile
        {
            public List<DbcMessage> messages = new List<DbcMessage>();
            /// <summary>
            /// Not tied to any DbcMessage; each entry carries its own masked message ID and signal
            /// name for the caller to match up.
            /// </summary>
            public List<DbcSigType> SigTypes = new List<DbcSigType>();
        }

        /// <summary>
        /// Groups: 1 ID, 2 name, 3 size in bytes. Anything after the size, such as the sender, is
        /// not read.
        /// </summary>
        private static readonly Regex messageRegex = new Regex(@"^BO_\s+(\d+)\s+(\w+)\s*:\s*(\d+)");
        /// <summary>
        /// Groups: 1 name, 2 start bit, 3 size, 4 byte order, 5 sign, 6–7 factor and offset, 8–9
        /// minimum and maximum, 10 the quoted unit. An optional second word before the colon is
        /// skipped. A line without a quoted unit does not match and that signal is lost.
        /// </summary>
        private static readonly Regex signalRegex = new Regex(@"^SG_\s+(\w+)\s*(?:\w+\s*)?:\s*(\d+)\|(\d+)@([01])([+-])\s*\(([^,]+),([^)]+)\)\s*\[([^|]+)\|([^\]]+)\]\s*(""[^""]*"")");
        /// <summary>
        /// Groups: 1 message ID, 2 signal name, 3 value.
        /// </summary>
        private static readonly Regex sigTypeRegex = new Regex(@"^SIG_VALTYPE_\s+(\d+)\s+(\w+)\s*:\s*(\d+)");

        /// <summary>
        /// The DBC file at path, or null when it cannot be read.
        /// </summary>
        public static DbcFile StrToDbeFile(string path)
        {
            // Only a missing file gives null. Read errors on an existing file, and parse errors
            // below, propagate as exceptions.
            if (!File.Exists(path))
                return null;
            var file = new DbcFile();
            // The message that following SG_ lines belong to, or null when no message is open.
            DbcMessage current = null;
            // Read with the platform's default encoding, not UTF-8, so non-ASCII names and units
            // depend on that code page.
            foreach (string raw in File.ReadAllLines(path, Encoding.Default))
            {
                // Trimming lets indented SG_ lines match the ^-anchored patterns.
                string line = raw.Trim();
                Match m = messageRegex.Match(line);
                if (m.Success)
                {
                    // Masking drops the extended-frame flag: 2147483904 (bit 31 plus 256) becomes
                    // 256. A number too large for long makes long.Parse throw and the whole load
                    // fails.
                    current = new DbcMessage
                    {
                        messageId = long.Parse(m.Groups[1].Value) & 0x1FFFFFFF,
                        messageName = m.Groups[2].Value,
                        messageSize = int.Parse(m.Groups[3].Value),
                    };
                    file.messages.Add(current);
                    continue;
                }
                m = signalRegex.Match(line);
                // An SG_ line seen before any BO_ line, or after the current message was closed,
                // is dropped.
                if (m.Success && current != null)
                {
                    current.signals.Add(new DbcSignal
                    {
                        messgeId = current.messageId,
                        signalName = m.Groups[1].Value,
                        startBit = uint.Parse(m.Groups[2].Value),
                        signalSize = uint.Parse(m.Groups[3].Value),
                        byteOrder = byte.Parse(m.Groups[4].Value),
                        valueType = m.Groups[5].Value == "-" ? 1 : 0,
                        factor = Number(m.Groups[6].Value),
                        offset = Number(m.Groups[7].Value),
                        minimum = Number(m.Groups[8].Value),
                        maximum = Number(m.Groups[9].Value),
                        uintStr = m.Groups[10].Value,
                    });
                    continue;
                }
                m = sigTypeRegex.Match(line);
                if (m.Success)
                {
                    file.SigTypes.Add(new DbcSigType
                    {
                        messageId = long.Parse(m.Groups[1].Value) & 0x1FFFFFFF,
                        signalName = m.Groups[2].Value,
                        value = uint.Parse(m.Groups[3].Value),
                    });
                    continue;
                }
                // Any other non-empty line ends the current message. Blank lines and SG_ lines
                // that failed the pattern do not, so later SG_ lines still attach to the same BO_.
                if (line.Length > 0 && !line.StartsWith("SG_"))
                    current = null;
            }
            return file;
        }

        /// <summary>
        /// Parsed with the invariant culture so "0.1" reads the same on every locale. Non-numeric
        /// text throws FormatException, which aborts StrToDbeFile.
        /// </summary>
        private static double Number(string text)
        {
            return double.Parse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }
}
