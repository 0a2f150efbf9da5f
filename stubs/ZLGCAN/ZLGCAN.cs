// Stand-in for ZLG's CAN interface library (ZLGCAN; the vendor DLL is not served by any registry
// and the adapter is a device). The frame types the project names, and a channel API whose frames
// go to and come from the CAN device stand-in on 127.0.0.1 (CanLink.cs). A device handle opens the
// link; channel handles of one device share it.
using System;
using System.Collections.Generic;
using System.Threading;
using CanDeviceLink;

namespace ZLGCAN
{
    /// <summary>A classic CAN frame: can_id holds the id (bit 31 set for an extended id, bit 30 for a remote frame).</summary>
    public struct can_frame
    {
        public uint can_id;
        public byte can_dlc;
        public byte[] data;
    }

    /// <summary>A CAN FD frame; len is the number of data bytes (up to 64), flags bit 0 = bit-rate switch.</summary>
    public struct canfd_frame
    {
        public uint can_id;
        public byte len;
        public byte flags;
        public byte[] data;
    }

    /// <summary>A received classic frame with its arrival time in microseconds.</summary>
    public struct ZCAN_Receive_Data
    {
        public can_frame frame;
        public ulong timestamp;
    }

    /// <summary>A received CAN FD frame with its arrival time in microseconds.</summary>
    public struct ZCAN_ReceiveFD_Data
    {
        public canfd_frame frame;
        public ulong timestamp;
    }

    public static class Method
    {
        public const uint STATUS_ERR = 0, STATUS_OK = 1;
        public const uint CAN_EFF_FLAG = 0x80000000U, CAN_RTR_FLAG = 0x40000000U;

        private static readonly Dictionary<IntPtr, CanLink> Devices = new Dictionary<IntPtr, CanLink>();
        private static int nextHandle;

        /// <summary>Opens the link to the CAN device stand-in; IntPtr.Zero when it is not running.</summary>
        public static IntPtr ZCAN_OpenDevice(uint deviceType, uint deviceIndex, uint reserved)
        {
            var link = CanLink.Open();
            if (link == null)
            {
                return IntPtr.Zero;
            }
            lock (Devices)
            {
                var handle = new IntPtr(Interlocked.Increment(ref nextHandle) << 8);
                Devices[handle] = link;
                return handle;
            }
        }

        public static uint ZCAN_CloseDevice(IntPtr deviceHandle)
        {
            lock (Devices)
            {
                if (!Devices.TryGetValue(deviceHandle, out var link))
                {
                    return STATUS_ERR;
                }
                link.Dispose();
                Devices.Remove(deviceHandle);
                return STATUS_OK;
            }
        }

        /// <summary>A channel handle of an open device (the device handle plus the channel index).</summary>
        public static IntPtr ZCAN_InitCAN(IntPtr deviceHandle, uint canIndex)
            => Link(deviceHandle) == null || canIndex > 0xFF ? IntPtr.Zero : new IntPtr(deviceHandle.ToInt64() + canIndex);

        public static uint ZCAN_StartCAN(IntPtr channelHandle) => Link(channelHandle) != null ? STATUS_OK : STATUS_ERR;

        /// <summary>Sends classic frames; returns how many were sent.</summary>
        public static uint ZCAN_Transmit(IntPtr channelHandle, can_frame[] frames, uint len)
        {
            var link = Link(channelHandle);
            uint sent = 0;
            for (; link != null && sent < len && sent < frames.Length; sent++)
            {
                var f = frames[sent];
                var data = new byte[Math.Min((int)f.can_dlc, 8)];
                Array.Copy(f.data ?? new byte[8], data, data.Length);
                if (!link.Send(new CanFrame { Id = f.can_id & 0x1FFFFFFF, Flags = Flags(f.can_id, false, 0), Data = data }))
                {
                    break;
                }
            }
            return sent;
        }

        /// <summary>Frames waiting to be received (the stand-in counts classic and FD frames together).</summary>
        public static uint ZCAN_GetReceiveNum(IntPtr channelHandle, byte type) => (uint)(Link(channelHandle)?.Pending ?? 0);

        /// <summary>Takes up to len classic frames, waiting up to waitTime ms for the first; returns how many.</summary>
        public static uint ZCAN_Receive(IntPtr channelHandle, ZCAN_Receive_Data[] data, uint len, int waitTime)
        {
            uint n = 0;
            foreach (var f in Take(channelHandle, Math.Min(len, (uint)data.Length), waitTime))
            {
                var bytes = new byte[8];
                Array.Copy(f.Data, bytes, Math.Min(8, f.Data.Length));
                data[n++] = new ZCAN_Receive_Data
                {
                    frame = new can_frame { can_id = Id(f), can_dlc = (byte)Math.Min(8, f.Data.Length), data = bytes },
                    timestamp = f.TimestampMicros,
                };
            }
            return n;
        }

        private static CanLink Link(IntPtr handle)
        {
            lock (Devices)
            {
                return Devices.TryGetValue(new IntPtr(handle.ToInt64() & ~0xFFL), out var link) && link.Connected ? link : null;
            }
        }

        private static List<CanFrame> Take(IntPtr channelHandle, uint max, int waitTime)
        {
            var result = new List<CanFrame>();
            var link = Link(channelHandle);
            if (link == null)
            {
                return result;
            }
            var deadline = DateTime.UtcNow.AddMilliseconds(Math.Max(0, waitTime));
            while (result.Count < max)
            {
                if (link.TryReceive(out var frame))
                {
                    result.Add(frame);
                }
                else if (result.Count > 0 || DateTime.UtcNow >= deadline)
                {
                    break;
                }
                else
                {
                    Thread.Sleep(1);
                }
            }
            return result;
        }

        private static byte Flags(uint canId, bool fd, byte fdFlags)
            => (byte)(((canId & CAN_EFF_FLAG) != 0 ? CanFrame.Extended : 0) | ((canId & CAN_RTR_FLAG) != 0 ? CanFrame.Remote : 0)
                | (fd ? CanFrame.Fd : 0) | (fd && (fdFlags & 1) != 0 ? CanFrame.Brs : 0));

        private static uint Id(CanFrame f)
            => f.Id | ((f.Flags & CanFrame.Extended) != 0 ? CAN_EFF_FLAG : 0) | ((f.Flags & CanFrame.Remote) != 0 ? CAN_RTR_FLAG : 0);
    }
}
