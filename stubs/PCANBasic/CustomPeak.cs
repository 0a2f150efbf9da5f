// Stand-in for the adapted PCAN-Basic types (CustomPeak.Can.Basic) and the PCAN sample-program
// types (CustomPCANBasic.FrmForUpdatePCAN.MessageStatus, PCANBasicExample.FrmUpdaterPCAN) that the
// project's PCAN updater names; none is served by any registry. Only the members the project uses.
using System;

namespace CustomPeak.Can.Basic
{
    public enum TPCANStatus : uint
    {
        PCAN_ERROR_OK = Peak.Can.Basic.TPCANStatus.PCAN_ERROR_OK,
        PCAN_ERROR_XMTFULL = Peak.Can.Basic.TPCANStatus.PCAN_ERROR_XMTFULL,
        PCAN_ERROR_QRCVEMPTY = Peak.Can.Basic.TPCANStatus.PCAN_ERROR_QRCVEMPTY,
        PCAN_ERROR_NODRIVER = Peak.Can.Basic.TPCANStatus.PCAN_ERROR_NODRIVER,
        PCAN_ERROR_ILLPARAMVAL = Peak.Can.Basic.TPCANStatus.PCAN_ERROR_ILLPARAMVAL,
        PCAN_ERROR_INITIALIZE = Peak.Can.Basic.TPCANStatus.PCAN_ERROR_INITIALIZE,
    }

    /// <summary>A CAN FD frame; DLC is the CAN data length code (0..15).</summary>
    public struct TPCANMsgFD
    {
        public uint ID;
        public Peak.Can.Basic.TPCANMessageType MSGTYPE;
        public byte DLC;
        public byte[] DATA;
    }
}

namespace CustomPCANBasic
{
    using CustomPeak.Can.Basic;

    public static class FrmForUpdatePCAN
    {
        /// <summary>The latest frame seen for one CAN id, as a row of the received-frames grid.</summary>
        public class MessageStatus
        {
            public TPCANMsgFD m_Msg;
            private ulong timestamp;
            private ulong oldTimestamp;

            public MessageStatus(TPCANMsgFD canMsg, ulong canTimestamp, int listIndex)
            {
                m_Msg = canMsg;
                timestamp = canTimestamp;
                oldTimestamp = canTimestamp;
                Position = listIndex;
                Count = 1;
            }

            /// <summary>When the caller started counting; set by the caller.</summary>
            public DateTime baseTime;

            public TPCANMsgFD CANMsg => m_Msg;

            public int Position { get; }

            public int Count { get; private set; }

            public string IdString => (m_Msg.MSGTYPE & Peak.Can.Basic.TPCANMessageType.PCAN_MESSAGE_EXTENDED) != 0
                ? m_Msg.ID.ToString("X8") + "h" : m_Msg.ID.ToString("X3") + "h";

            public int Length => Peak.Can.Basic.PCANBasic.DlcToLength(m_Msg.DLC);

            public string DataString
            {
                get
                {
                    int n = Math.Max(0, Math.Min(Length, m_Msg.DATA?.Length ?? 0));
                    return n == 0 ? "" : BitConverter.ToString(m_Msg.DATA, 0, n).Replace('-', ' ');
                }
            }

            /// <summary>Time since the previous frame with this id, in milliseconds.</summary>
            public string CycleTime => ((timestamp - oldTimestamp) / 1000.0).ToString("F1");

            public void Update(TPCANMsgFD canMsg, ulong canTimestamp)
            {
                m_Msg = canMsg;
                oldTimestamp = timestamp;
                timestamp = canTimestamp;
                Count++;
            }
        }
    }
}

namespace PCANBasicExample
{
    public static class FrmUpdaterPCAN
    {
        /// <summary>How many times the updater asks for the boot loader before it gives up.</summary>
        public static int CountSearch = 10;
    }
}
