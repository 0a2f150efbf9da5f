/*
 * Sends a two-byte checksum, high byte first, with function code 0x06, and turns the first payload
 * byte of the reply into a FlashUpdateErrorCode. A CRC mismatch, or a byte that matches no defined
 * code, ends the message with SetFailure. Any defined code, including a failure code, ends it with
 * SetSuccess and leaves that code in errorCode.
 */
using System;
using Communication.Message.Util;

namespace Communication.Message.FpgaUpdate
{
    public class SendCheckSumMessage : FlashUpdateChannelMessage
    {
        public SendCheckSumMessage(byte desId, short checkSum, int totalRecTimeoutMillis, int spaceRecTimeoutMillis, int sendTimeoutMillis)
            : base(desId, 0x06, new byte[] { (byte)(checkSum >> 8 & 0xFF), (byte)(checkSum & 0xFF) }, 
            2, 0, totalRecTimeoutMillis, spaceRecTimeoutMillis, sendTimeoutMillis)
        {
        }

        public void SetPayload(short checkSum)
        {
            this.SetPayload(new byte[] { (byte)(checkSum >> 8 & 0xFF), (byte)(checkSum & 0xFF) }, 0, 2);
        }

        protected override bool DealwithReceiveMsg()
        {
            if (!IdentifyFrame())
            {
                return false;
            }
            int offset = receiveBuffer.ReaderIndex();
            ushort len = receiveBuffer.GetUshort(offset + 3);
            // The payload length serves only to locate the CRC, which covers the 5 + len bytes
            // from ReaderIndex().
            short crcVal = receiveBuffer.GetShort(offset + 5 + len);
            short crcCompute = CrcUtil.Crc16(receiveBuffer.Array(), receiveBuffer.ReaderIndex(), 5 + len, CrcType.High_Low);
            if (crcVal != crcCompute)
            {
                this.SetFailure(new CrcRrrorException());
                return true;
            }
            if (Enum.IsDefined(typeof(FlashUpdateErrorCode), (uint)receiveBuffer.GetByte(offset + 5)))
            {
                // The byte is converted to its decimal text, so Enum.Parse matches it by numeric
                // value; a byte of 3 parses as "3".
                errorCode = (FlashUpdateErrorCode)Enum.Parse(typeof(FlashUpdateErrorCode), receiveBuffer.GetByte(offset + 5) + "");
                this.SetSuccess();
                return true;
            }
            else
            {
                this.SetFailure(new IllegalErrorCodeException());
                return true;
            }
        }
    }
}
