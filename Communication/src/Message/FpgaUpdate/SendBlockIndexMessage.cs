/*
 * Sends a two-byte block index with function code 0x04 and treats the reply as good only when it
 * echoes that same index. The index is kept in a field so that DealwithReceiveMsg can compare the
 * reply with the value last set by the constructor or SetPayload.
 */
using System;
using Communication.Message.Util;

namespace Communication.Message.FpgaUpdate
{
    public class SendBlockIndexMessage : FlashUpdateChannelMessage
    {
        private short blockIndex;

        public SendBlockIndexMessage(byte desId, short blockIndex,
                int totalRecTimeoutMillis, int spaceRecTimeoutMillis, int sendTimeoutMillis)
            : base(desId, 0x04, new byte[] { (byte)(blockIndex >> 8 & 0xFF), (byte)(blockIndex & 0xFF) },
                    2, 0, totalRecTimeoutMillis, spaceRecTimeoutMillis, sendTimeoutMillis)
        {
            this.blockIndex = blockIndex;
        }

        public void SetPayload(short blockIndex)
        {
            // Stores the index high byte first, so 0x0102 is sent as 01 02.
            this.SetPayload(new byte[] { (byte)(blockIndex >> 8 & 0xFF), (byte)(blockIndex & 0xFF) }, 0, 2);
            this.blockIndex = blockIndex;
        }

        protected override bool DealwithReceiveMsg()
        {
            if (!IdentifyFrame())
            {
                return false;
            }
            int offset = receiveBuffer.ReaderIndex();
            // The reply is read at fixed offsets from ReaderIndex(): a length at +3, the payload
            // at +5, and a CRC16 right after the payload, computed over the 5 + len bytes before
            // it. With len 2 the CRC sits at +7 and covers 7 bytes.
            ushort len = receiveBuffer.GetUshort(offset + 3);
            short crcVal = receiveBuffer.GetShort(offset + 5 + len);
            short crcCompute = CrcUtil.Crc16(receiveBuffer.Array(), receiveBuffer.ReaderIndex(), 5 + len, CrcType.High_Low);
            if (crcVal != crcCompute)
            {
                this.SetFailure(new CrcRrrorException());
                return true;
            }
            if (len == 2 && receiveBuffer.GetShort(offset + 5) == this.blockIndex)
            {
                errorCode = FlashUpdateErrorCode.SUCCESS;
                this.SetSuccess();
                return true;
            }
            else
            {
                // A frame with a correct CRC but a wrong index or length still ends with
                // SetSuccess, with FAILURE carried in errorCode; only a CRC mismatch calls
                // SetFailure.
                errorCode = FlashUpdateErrorCode.FAILURE;
                this.SetSuccess();
                return true;
            }
        }
    }
}
