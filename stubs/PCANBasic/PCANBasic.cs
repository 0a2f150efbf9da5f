// Stand-in for PEAK's PCAN-Basic .NET API (Peak.Can.Basic; the vendor driver is not served by any
// registry and the adapter is a device). A channel handle opens the CAN device link (CanLink.cs):
// Write/WriteFD send a frame to the CAN device stand-in on 127.0.0.1, Read/ReadFD take the next
// frame it sent. Only what the project names, plus the calls that open, use and close a channel.
using System.Collections.Generic;
using CanDeviceLink;
using TPCANHandle = System.UInt16;

namespace Peak.Can.Basic
{
    public enum TPCANStatus : uint
    {
        PCAN_ERROR_OK = 0x00000,
        PCAN_ERROR_XMTFULL = 0x00001,
        PCAN_ERROR_QRCVEMPTY = 0x00020,
        PCAN_ERROR_NODRIVER = 0x00200,
        PCAN_ERROR_ILLPARAMVAL = 0x08000,
        PCAN_ERROR_INITIALIZE = 0x4000000,
    }

    public enum TPCANMessageType : byte
    {
        PCAN_MESSAGE_STANDARD = 0x00,
        PCAN_MESSAGE_RTR = 0x01,
        PCAN_MESSAGE_EXTENDED = 0x02,
        PCAN_MESSAGE_FD = 0x04,
        PCAN_MESSAGE_BRS = 0x08,
    }

    public enum TPCANBaudrate : ushort
    {
        PCAN_BAUD_1M = 0x0014,
        PCAN_BAUD_500K = 0x001C,
        PCAN_BAUD_250K = 0x011C,
        PCAN_BAUD_125K = 0x031C,
    }

    /// <summary>A classic CAN frame.</summary>
    public struct TPCANMsg
    {
        public uint ID;
        public TPCANMessageType MSGTYPE;
        public byte LEN;
        public byte[] DATA;
    }

    /// <summary>A CAN FD frame; DLC is the CAN data length code (0..15).</summary>
    public struct TPCANMsgFD
    {
        public uint ID;
        public TPCANMessageType MSGTYPE;
        public byte DLC;
        public byte[] DATA;
    }

    public struct TPCANTimestamp
    {
        public uint millis;
        public ushort millis_overflow;
        public ushort micros;
    }

    public static class PCANBasic
    {
        public const TPCANHandle PCAN_USBBUS1 = 0x51;
        public const TPCANHandle PCAN_USBBUS2 = 0x52;

        private static readonly Dictionary<TPCANHandle, CanLink> Channels = new Dictionary<TPCANHandle, CanLink>();

        /// <summary>
        /// Unlike PCAN-Basic, this stub ignores baudrate and sets up no bus. PCAN-Basic initializes
        /// the adapter at that bit rate, while here the handle is only mapped to a CAN device link.
        /// </summary>
        public static TPCANStatus Initialize(TPCANHandle channel, TPCANBaudrate baudrate) => Open(channel);

        public static TPCANStatus Uninitialize(TPCANHandle channel)
        {
            lock (Channels)
            {
                if (Channels.TryGetValue(channel, out var link))
                {
                    link.Dispose();
                    Channels.Remove(channel);
                }
            }
            // This stub returns OK even for a channel that was never initialized. PCAN-Basic
            // returns PCAN_ERROR_INITIALIZE for a channel it has not reserved.
            return TPCANStatus.PCAN_ERROR_OK;
        }

        public static TPCANStatus Write(TPCANHandle channel, ref TPCANMsg msg)
        {
            if (msg.LEN > 8 || (msg.DATA?.Length ?? 0) < msg.LEN)
            {
                return TPCANStatus.PCAN_ERROR_ILLPARAMVAL;
            }
            var data = new byte[msg.LEN];
            System.Array.Copy(msg.DATA ?? new byte[0], data, msg.LEN);
            return Send(channel, new CanFrame { Id = msg.ID, Flags = Flags(msg.MSGTYPE), Data = data });
        }

        public static TPCANStatus WriteFD(TPCANHandle channel, ref TPCANMsgFD msg)
        {
            int length = DlcToLength(msg.DLC);
            if (length < 0 || (msg.DATA?.Length ?? 0) < length)
            {
                return TPCANStatus.PCAN_ERROR_ILLPARAMVAL;
            }
            var data = new byte[length];
            System.Array.Copy(msg.DATA ?? new byte[0], data, length);
            return Send(channel, new CanFrame { Id = msg.ID, Flags = (byte)(Flags(msg.MSGTYPE) | CanFrame.Fd), Data = data });
        }

        public static TPCANStatus Read(TPCANHandle channel, out TPCANMsg msg, out TPCANTimestamp timestamp)
        {
            msg = new TPCANMsg { DATA = new byte[8] };
            timestamp = new TPCANTimestamp();
            var status = Receive(channel, out var frame);
            if (status == TPCANStatus.PCAN_ERROR_OK)
            {
                msg.ID = frame.Id;
                msg.MSGTYPE = MessageType(frame.Flags);
                msg.LEN = (byte)System.Math.Min(8, frame.Data.Length);
                System.Array.Copy(frame.Data, msg.DATA, msg.LEN);
                ulong millis = frame.TimestampMicros / 1000;
                timestamp.millis = (uint)millis;
                timestamp.millis_overflow = (ushort)(millis >> 32);
                timestamp.micros = (ushort)(frame.TimestampMicros % 1000);
            }
            return status;
        }

        public static TPCANStatus ReadFD(TPCANHandle channel, out TPCANMsgFD msg, out ulong timestamp)
        {
            msg = new TPCANMsgFD { DATA = new byte[64] };
            timestamp = 0;
            var status = Receive(channel, out var frame);
            if (status == TPCANStatus.PCAN_ERROR_OK)
            {
                msg.ID = frame.Id;
                msg.MSGTYPE = MessageType(frame.Flags);
                msg.DLC = LengthToDlc(frame.Data.Length);
                System.Array.Copy(frame.Data, msg.DATA, System.Math.Min(64, frame.Data.Length));
                timestamp = frame.TimestampMicros;
            }
            return status;
        }

        /// <summary>Data length of a CAN FD data length code, -1 if the code is invalid.</summary>
        public static int DlcToLength(byte dlc)
            => dlc <= 8 ? dlc : dlc <= 15 ? new[] { 12, 16, 20, 24, 32, 48, 64 }[dlc - 9] : -1;

        public static byte LengthToDlc(int length)
        {
            if (length <= 8)
            {
                return (byte)length;
            }
            byte dlc = 9;
            while (DlcToLength(dlc) < length && dlc < 15)
            {
                dlc++;
            }
            return dlc;
        }

        private static TPCANStatus Open(TPCANHandle channel)
        {
            lock (Channels)
            {
                if (Channels.TryGetValue(channel, out var old) && old.Connected)
                {
                    return TPCANStatus.PCAN_ERROR_OK;
                }
                var link = CanLink.Open();
                if (link == null)
                {
                    return TPCANStatus.PCAN_ERROR_NODRIVER;
                }
                Channels[channel] = link;
                return TPCANStatus.PCAN_ERROR_OK;
            }
        }

        private static TPCANStatus Send(TPCANHandle channel, CanFrame frame)
        {
            CanLink link;
            lock (Channels)
            {
                if (!Channels.TryGetValue(channel, out link))
                {
                    return TPCANStatus.PCAN_ERROR_INITIALIZE;
                }
            }
            return link.Send(frame) ? TPCANStatus.PCAN_ERROR_OK : TPCANStatus.PCAN_ERROR_NODRIVER;
        }

        private static TPCANStatus Receive(TPCANHandle channel, out CanFrame frame)
        {
            frame = null;
            CanLink link;
            lock (Channels)
            {
                if (!Channels.TryGetValue(channel, out link))
                {
                    return TPCANStatus.PCAN_ERROR_INITIALIZE;
                }
            }
            return link.TryReceive(out frame) ? TPCANStatus.PCAN_ERROR_OK : TPCANStatus.PCAN_ERROR_QRCVEMPTY;
        }

        private static byte Flags(TPCANMessageType type)
            => (byte)(((type & TPCANMessageType.PCAN_MESSAGE_EXTENDED) != 0 ? CanFrame.Extended : 0)
                | ((type & TPCANMessageType.PCAN_MESSAGE_RTR) != 0 ? CanFrame.Remote : 0)
                | ((type & TPCANMessageType.PCAN_MESSAGE_BRS) != 0 ? CanFrame.Brs : 0));

        private static TPCANMessageType MessageType(byte flags)
            => ((flags & CanFrame.Extended) != 0 ? TPCANMessageType.PCAN_MESSAGE_EXTENDED : TPCANMessageType.PCAN_MESSAGE_STANDARD)
                | ((flags & CanFrame.Remote) != 0 ? TPCANMessageType.PCAN_MESSAGE_RTR : 0)
                | ((flags & CanFrame.Fd) != 0 ? TPCANMessageType.PCAN_MESSAGE_FD : 0)
                | ((flags & CanFrame.Brs) != 0 ? TPCANMessageType.PCAN_MESSAGE_BRS : 0);
    }
}
