/*
 * Sends a one-byte handshake payload of 0x62 with the caller's function code and judges the reply.
 * A one-byte reply payload of 0xAA gives errorCode SUCCESS, and any other frame with a correct CRC
 * gives FAILURE; both end with SetSuccess. Only a CRC mismatch ends with SetFailure, and a frame
 * that IdentifyFrame rejects returns false before anything else is read.
 */
using System;
using Communication.Message.Util;

namespace Communication.Message.FpgaUpdate
{
    public class SendHandshakeMessage : FlashUpdateChannelMessage
    {
        public SendHandshakeMessage(byte desId, byte funCode,
            int totalRecTimeoutMillis, int spaceRecTimeoutMillis, int sendTimeoutMillis)
            : base(desId, funCode, new byte[] { 0x62 }, 1, 0, totalRecTimeoutMillis, spaceRecTimeoutMillis, sendTimeoutMillis)
        {
        }

        public void SetPayload()
        {
            this.SetPayload(new byte[] { 0x62 }, 0, 1);
        }

        protected override bool DealwithReceiveMsg()
        {
            if (!IdentifyFrame())
            {
                return false;
            }
            int offset = receiveBuffer.ReaderIndex();
            ushort len = receiveBuffer.GetUshort(offset + 3);
            short crcVal = receiveBuffer.GetShort(offset + 5 + len);
            short crcCompute = CrcUtil.Crc16(receiveBuffer.Array(), receiveBuffer.ReaderIndex(), 5 + len, CrcType.High_Low);
            if (crcVal != crcCompute)
            {
                this.SetFailure(new CrcRrrorException());
                return true;
            }
            // The payload starts at offset + 5, after the header whose length field sits at offset
            // + 3.
            if (len == 1 && receiveBuffer.GetByte(offset + 5) == 0xAA)
            {
                errorCode = FlashUpdateErrorCode.SUCCESS;
                this.SetSuccess();
                return true;
            }
            else
            {
                errorCode = FlashUpdateErrorCode.FAILURE;
                this.SetSuccess();
                return true;
            }
        }
    }
}
