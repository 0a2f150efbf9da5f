// Stand-in for a device: the boot loader of a device reached over CAN. It carries the Modbus frames
// of the update steps (ShinebusUpdater's PCAN variant, FrmUpdater) packed into 8-byte CAN frames the
// way ModbusPackHelper packs them, and answers through the same ModbusSlave as the serial stand-in.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DeviceStandIns
{
    /// <summary>
    /// Requests come on the extended identifier 0x1AB6DFF1 (the one the update steps send to);
    /// replies go out on 0x1AB6F1DF (sender and receiver bytes swapped). Packing, as
    /// ModbusPackHelper: a frame of up to 7 bytes goes in one CAN frame whose first byte is its
    /// length; a longer one starts with 0x1L LL (12-bit length) and its first 6 bytes, then frames
    /// 0x21, 0x22 ... 0x2F, 0x20, 0x21 ... of 7 bytes each, zero padded.
    /// </summary>
    public sealed class UpdateTransport
    {
        public const uint RequestId = 0x1AB6DFF1;
        public const uint ReplyId = 0x1AB6F1DF;

        private readonly ModbusSlave device;
        private readonly Action<CanFrame> send;
        private readonly List<byte> message = new List<byte>();
        private int expected;

        public UpdateTransport(ModbusSlave device, Action<CanFrame> send)
        {
            this.device = device;
            this.send = send;
        }

        public void Receive(CanFrame frame)
        {
            if (frame.Id != RequestId || frame.IsRemote || frame.Data.Length == 0)
            {
                return;
            }
            byte[] data = frame.Data;
            switch (data[0] >> 4)
            {
                case 0x0:
                    int length = Math.Min(data[0] & 0x0F, data.Length - 1);
                    Complete(data.Skip(1).Take(length).ToArray());
                    expected = 0;
                    break;
                case 0x1:
                    expected = ((data[0] & 0x0F) << 8) | data[1];
                    message.Clear();
                    message.AddRange(data.Skip(2).Take(Math.Min(6, expected)));
                    break;
                case 0x2:
                    if (expected == 0)
                    {
                        return;
                    }
                    message.AddRange(data.Skip(1).Take(Math.Min(7, expected - message.Count)));
                    break;
                default:
                    return;
            }
            if (expected > 0 && message.Count >= expected)
            {
                expected = 0;
                Complete(message.ToArray());
            }
        }

        private void Complete(byte[] request)
        {
            byte[] reply = device.Handle(request);
            if (reply == null)
            {
                return;
            }
            foreach (byte[] data in Pack(reply))
            {
                send(new CanFrame { Id = ReplyId, Flags = CanFrame.FlagExtended, Data = data });
            }
            device.ReplySent();
        }

        public static List<byte[]> Pack(byte[] message)
        {
            var frames = new List<byte[]>();
            if (message.Length <= 7)
            {
                var single = new byte[8];
                single[0] = (byte)message.Length;
                message.CopyTo(single, 1);
                frames.Add(single);
                return frames;
            }
            var first = new byte[8];
            first[0] = (byte)(0x10 | ((message.Length >> 8) & 0x0F));
            first[1] = (byte)message.Length;
            Array.Copy(message, 0, first, 2, 6);
            frames.Add(first);
            int number = 1;
            for (int index = 6; index < message.Length; index += 7)
            {
                var next = new byte[8];
                next[0] = (byte)(0x20 | (number & 0x0F));
                Array.Copy(message, index, next, 1, Math.Min(7, message.Length - index));
                frames.Add(next);
                number++;
            }
            return frames;
        }
    }
}
