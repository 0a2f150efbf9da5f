using System;
using Communication.Message.Buffer;

namespace Communication.Message.FpgaUpdate
{
    /// <summary>
    /// Base of the flash update messages. A frame, sent and received alike, is the head byte 0xA5,
    /// the target id, the function code, the payload length (two bytes, high first), the payload
    /// and a CRC16 over all bytes before it (High_Low). A reply echoes the target id and function
    /// code; subclasses read its payload in DealwithReceiveMsg.
    /// </summary>
    public abstract class FlashUpdateChannelMessage : ChannelMessage
    {
        public const byte FRAME_HEAD = 0xA5;

        /// <summary>
        /// Bytes sent and received by all flash update messages, for the summary of an update.
        /// </summary>
        public static long totalSendByte = 0;
        public static long totalReceiveByte = 0;

        private byte desId;
        private byte funCode;
        private byte[] sendFrame;
        private int sendPosition;

        protected MessageBuffer receiveBuffer = MessageBuffers.DynamicBuffer(64);
        protected FlashUpdateErrorCode errorCode = FlashUpdateErrorCode.UNKONWN;

        protected FlashUpdateChannelMessage(byte desId, byte funCode, byte[] datas, int dataLen, int offset,
            int totalRecTimeoutMillis, int spaceRecTimeoutMillis, int sendTimeoutMillis)
        {
            this.desId = desId;
            this.funCode = funCode;
            SetTotalReceiveTimeoutMillis(totalRecTimeoutMillis);
            SetSpaceReceiveTimeoutMillis(spaceRecTimeoutMillis);
            SetSendTimeoutMillis(sendTimeoutMillis);
            SetPayload(datas, offset, dataLen);
        }

        public byte DesId
        {
            get { return desId; }
        }

        public byte FunCode
        {
            get { return funCode; }
        }

        public FlashUpdateErrorCode ErrorCode
        {
            get { return errorCode; }
        }

        /// <summary>
        /// Builds the request frame around length bytes of datas from offset and sends it anew.
        /// </summary>
        protected void SetPayload(byte[] datas, int offset, int length)
        {
            byte[] frame = new byte[5 + length + 2];
            frame[0] = FRAME_HEAD;
            frame[1] = desId;
            frame[2] = funCode;
            frame[3] = (byte)(length >> 8 & 0xFF);
            frame[4] = (byte)(length & 0xFF);
            if (length > 0)
            {
                Array.Copy(datas, offset, frame, 5, length);
            }
            short crc = Util.CrcUtil.Crc16(frame, 0, 5 + length, Util.CrcType.High_Low);
            frame[5 + length] = (byte)(crc >> 8 & 0xFF);
            frame[6 + length] = (byte)(crc & 0xFF);
            sendFrame = frame;
            sendPosition = 0;
        }

        public override int GetSendData(byte[] buffer, int offset)
        {
            int count = Math.Min(buffer.Length - offset, sendFrame.Length - sendPosition);
            Array.Copy(sendFrame, sendPosition, buffer, offset, count);
            sendPosition += count;
            totalSendByte += count;
            return count;
        }

        public override int FillReceivedData(byte[] buffer, int offset, int length)
        {
            receiveBuffer.WriteBytes(buffer, offset, length);
            totalReceiveByte += length;
            if (!IsDone())
            {
                DealwithReceiveMsg();
            }
            return length;
        }

        /// <summary>
        /// Reads the reply once IdentifyFrame finds it and completes the message; returns false
        /// while the reply is not all there.
        /// </summary>
        protected abstract bool DealwithReceiveMsg();

        /// <summary>
        /// Skips bytes up to a head byte followed by this message's target id and function code,
        /// and tells whether the whole frame from the reader index has arrived.
        /// </summary>
        protected bool IdentifyFrame()
        {
            while (receiveBuffer.ReadableBytes() > 0)
            {
                int r = receiveBuffer.ReaderIndex();
                if (receiveBuffer.GetByte(r) == FRAME_HEAD)
                {
                    if (receiveBuffer.ReadableBytes() < 5)
                    {
                        return false;
                    }
                    if (receiveBuffer.GetByte(r + 1) == desId && receiveBuffer.GetByte(r + 2) == funCode)
                    {
                        return receiveBuffer.ReadableBytes() >= 5 + receiveBuffer.GetUshort(r + 3) + 2;
                    }
                }
                receiveBuffer.ReaderIndex(r + 1);
            }
            return false;
        }

        public string HexDumpSendMessage()
        {
            return MessageBuffers.HexDump(new BigEndianHeapMessageBuffer(sendFrame));
        }

        public string HexDumpReceiveMessage()
        {
            return MessageBuffers.HexDump(receiveBuffer);
        }
    }
}
