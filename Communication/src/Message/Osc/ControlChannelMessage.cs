using System.Collections.Generic;

namespace Communication.Message.Osc
{
    /// <summary>
    /// Function 0x02 with the channel count: the board then streams frames of the same function,
    /// each the frame number (0..255) and one value per used channel, all shorts, high byte
    /// first. The stream runs until the message is cancelled, which sends function 0x03.
    /// </summary>
    public class ControlChannelMessage : OscChannelMessage
    {
        public const byte FUN = 0x02;
        public const byte FUN_STOP = 0x03;

        private int channelCount;
        private List<short[]> frames = new List<short[]>();
        private byte[] cancelFrame = BuildFrame(FUN_STOP, new byte[0]);
        private int cancelPosition;

        public event DataReceivedEventHandler DataReceived;

        public ControlChannelMessage(int channelCount)
            : base(FUN, new byte[] { (byte)channelCount })
        {
            this.channelCount = channelCount;
        }

        public override int GetCancelSendData(byte[] buffer, int offset)
        {
            int count = System.Math.Min(buffer.Length - offset, cancelFrame.Length - cancelPosition);
            System.Array.Copy(cancelFrame, cancelPosition, buffer, offset, count);
            cancelPosition += count;
            return count;
        }

        protected override void OnFrame(byte[] frame, int payloadOffset, int payloadLength)
        {
            if (payloadLength != (channelCount + 1) * 2)
            {
                SetFailure(new InvalidOscMessageException("frame length " + payloadLength + " for " + channelCount + " channels"));
                return;
            }
            short[] values = new short[channelCount + 1];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = (short)((frame[payloadOffset + i * 2] << 8) | frame[payloadOffset + i * 2 + 1]);
            }
            errorCode = OscErrorCode.SUCCESS;
            frames.Add(values);
        }

        /// <summary>
        /// An error code instead of frames ends the stream as a failure.
        /// </summary>
        protected override void OnErrorFrame()
        {
            SetFailure(new OscException("board answered " + errorCode));
        }

        protected override void FramesEnd()
        {
            if (frames.Count == 0)
            {
                return;
            }
            List<short[]> received = frames;
            frames = new List<short[]>();
            DataReceivedEventHandler handler = DataReceived;
            if (handler != null)
            {
                handler(received);
            }
        }
    }
}
