/*
 * Checks a reply frame for a flash-update request and records its result code. It runs after
 * IdentifyFrame has recognised a frame. The frame length comes from the header, the CRC16 (high
 * byte first) is checked over the header and payload, and the first payload byte must be a defined
 * FlashUpdateErrorCode. The message is then marked as a success or a failure.
 */
using System;
using Communication.Message.Util;

namespace Communication.Message.FpgaUpdate
{
    /// <summary>
    /// Request with any function code and payload; the reply's first payload byte is the result
    /// code, which must be one FlashUpdateErrorCode defines.
    /// </summary>
    public class NormalMessage : FlashUpdateChannelMessage
    {
        public NormalMessage(byte desId, byte funCode, byte[] datas, int dataLen, int offset,
            int totalRecTimeoutMillis, int spaceRecTimeoutMillis, int sendTimeoutMillis)
            : base(desId, funCode, datas, dataLen, offset, totalRecTimeoutMillis, spaceRecTimeoutMillis, sendTimeoutMillis)
        {
        }

        /// <summary>
        /// Returns false only when IdentifyFrame rejects the buffer. Otherwise it returns true
        /// after settling the message as a success or a failure.
        /// </summary>
        protected override bool DealwithReceiveMsg()
        {
            if (!IdentifyFrame())
            {
                return false;
            }
            int offset = receiveBuffer.ReaderIndex();
            ushort len = receiveBuffer.GetUshort(offset + 3);
            short crcVal = receiveBuffer.GetShort(offset + 5 + len);
            // The CRC covers the 5 header bytes plus the payload. For example, with len 3 it
            // covers 8 bytes from offset, and the stored CRC is read at offset+8.
            short crcCompute = CrcUtil.Crc16(receiveBuffer.Array(), offset, 5 + len, CrcType.High_Low);
            if (crcVal != crcCompute)
            {
                this.SetFailure(new CrcRrrorException());
                return true;
            }
            // An empty payload (len 0) or an unknown code byte both end in
            // IllegalErrorCodeException.
            if (len >= 1 && Enum.IsDefined(typeof(FlashUpdateErrorCode), (uint)receiveBuffer.GetByte(offset + 5)))
            {
                errorCode = (FlashUpdateErrorCode)receiveBuffer.GetByte(offset + 5);
                this.SetSuccess();
            }
            else
            {
                this.SetFailure(new IllegalErrorCodeException());
            }
            return true;
        }
    }
}
