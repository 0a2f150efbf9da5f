using System;
using Communication.Message.Buffer;
using Communication.Message.Util;

namespace Communication.Message.Osc
{
    /// <summary>
    /// Base of the oscilloscope board messages. A frame is the head byte 0xA5, the board id 0, the
    /// function, the payload length (two bytes, high first), the payload and a CRC16 over all
    /// bytes before it (High_Low). The board answers with the same function; a one-byte payload
    /// there is an error code (OscErrorCode).
    /// </summary>
    public abstract class OscChannelMessage : ChannelMessage
    {
        public const byte FRAME_HEAD = 0xA5;
        public const byte BOARD_ID = 0x00;

        private byte fun;
        private byte[] sendFrame;
        private int sendPosition;
        private byte[] lastReceived = new byte[0];
        protected OscErrorCode errorCode = OscErrorCode.UNKNOWN;

        protected OscChannelMessage(byte fun, byte[] payload)
        {
            this.fun = fun;
            sendFrame = BuildFrame(fun, payload);
        }

        public byte Fun
        {
            get { return fun; }
        }

        public OscErrorCode ErrorCode
        {
            get { return errorCode; }
        }

        protected static byte[] BuildFrame(byte fun, byte[] payload)
        {
            byte[] frame = new byte[5 + payload.Length + 2];
            frame[0] = FRAME_HEAD;
            frame[1] = BOARD_ID;
            frame[2] = fun;
            frame[3] = (byte)(payload.Length >> 8 & 0xFF);
            frame[4] = (byte)(payload.Length & 0xFF);
            Array.Copy(payload, 0, frame, 5, payload.Length);
            short crc = CrcUtil.Crc16(frame, 0, 5 + payload.Length, CrcType.High_Low);
            frame[5 + payload.Length] = (byte)(crc >> 8 & 0xFF);
            frame[6 + payload.Length] = (byte)(crc & 0xFF);
            return frame;
        }

        public override int GetSendData(byte[] buffer, int offset)
        {
            int count = Math.Min(buffer.Length - offset, sendFrame.Length - sendPosition);
            Array.Copy(sendFrame, sendPosition, buffer, offset, count);
            sendPosition += count;
            return count;
        }

        /// <summary>
        /// Hands each whole frame of this function to OnFrame and returns the bytes used: the
        /// frames, and any bytes before a head byte. A partial frame is left for the next call.
        /// </summary>
        public override int FillReceivedData(byte[] buffer, int offset, int length)
        {
            int pos = offset;
            int end = offset + length;
            while (pos < end && !IsDone())
            {
                if (buffer[pos] != FRAME_HEAD || (end - pos >= 3 && buffer[pos + 2] != fun))
                {
                    pos++;
                    continue;
                }
                if (end - pos < 5)
                {
                    break;
                }
                int len = (buffer[pos + 3] << 8) | buffer[pos + 4];
                if (end - pos < 5 + len + 2)
                {
                    break;
                }
                lastReceived = new byte[5 + len + 2];
                Array.Copy(buffer, pos, lastReceived, 0, lastReceived.Length);
                short crcVal = (short)((buffer[pos + 5 + len] << 8) | buffer[pos + 6 + len]);
                pos += lastReceived.Length;
                if (crcVal != CrcUtil.Crc16(lastReceived, 0, 5 + len, CrcType.High_Low))
                {
                    SetFailure(new CrcRrrorException());
                }
                else if (len == 1)
                {
                    errorCode = Enum.IsDefined(typeof(OscErrorCode), (uint)lastReceived[5]) ? (OscErrorCode)lastReceived[5] : OscErrorCode.UNKNOWN;
                    OnErrorFrame();
                }
                else
                {
                    OnFrame(lastReceived, 5, len);
                }
            }
            FramesEnd();
            return pos - offset;
        }

        /// <summary>
        /// A reply with an error code; the message ends successfully with that code.
        /// </summary>
        protected virtual void OnErrorFrame()
        {
            SetSuccess();
        }

        protected abstract void OnFrame(byte[] frame, int payloadOffset, int payloadLength);

        /// <summary>
        /// Called after each batch of received bytes has been read.
        /// </summary>
        protected virtual void FramesEnd()
        {
        }

        public string HexDumpSendMessage()
        {
            return MessageBuffers.HexDump(new BigEndianHeapMessageBuffer(sendFrame));
        }

        public string HexDumpReceiveMessage()
        {
            return MessageBuffers.HexDump(new BigEndianHeapMessageBuffer(lastReceived));
        }
    }
}
