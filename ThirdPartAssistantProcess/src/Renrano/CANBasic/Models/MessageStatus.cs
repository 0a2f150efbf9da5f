// MessageStatus: one CAN frame received on a network (UC_PCan, FrmCANConfig), as the AutoCal command
// processors and the CAN pages read it. Missing from the first commit; written from its callers.
using System;
using System.Linq;

namespace Renrano.CANBasic.Models
{
    public class MessageStatus
    {
        public MessageStatus(uint id, byte[] data, ulong timestamp)
        {
            ID = id;
            Data = data ?? new byte[0];
            Timestamp = timestamp;
        }

        /// <summary>The identifier, without the extended-frame flag.</summary>
        public uint ID { get; }

        public byte[] Data { get; }

        /// <summary>Arrival time, in microseconds.</summary>
        public ulong Timestamp { get; }

        public DateTime ReceivedTime { get; } = DateTime.Now;

        /// <summary>The identifier as eight hex digits, e.g. "18FF50E5".</summary>
        public string IdString => ID.ToString("X8");

        /// <summary>The data bytes as hex, e.g. "01 02 0A".</summary>
        public string CanFrameData => string.Join(" ", Data.Select(b => b.ToString("X2")));

        /// <summary>The data bytes as hex (the name the AutoCal CAN steps read).</summary>
        public string DataString => CanFrameData;

        /// <summary>The frame as the AutoCal steps read it (m_Msg.DATA).</summary>
        public (uint ID, byte[] DATA) m_Msg => (ID, Data);

        public override string ToString() => IdString + " " + CanFrameData;
    }
}
