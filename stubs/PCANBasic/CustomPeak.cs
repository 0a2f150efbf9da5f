// Stand-in for the adapted PCAN-Basic types (CustomPeak.Can.Basic) that the project's updater
// window names; not served by any registry. Only the members the project uses.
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
