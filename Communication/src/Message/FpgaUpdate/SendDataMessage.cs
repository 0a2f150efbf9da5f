/*
 * Streams a data block through the base class's GetSendData and completes on the send side. Once
 * the base reports no more bytes, it sets errorCode to SUCCESS and calls SetSuccess without
 * waiting for a reply.
 */
namespace Communication.Message.FpgaUpdate
{
    public class SendDataMessage : FlashUpdateChannelMessage
    {
        public SendDataMessage(byte desId, byte funCode, byte[] datas, int dataLen, int offset, 
            int totalRecTimeoutMillis, int spaceRecTimeoutMillis, int sendTimeoutMillis)
            : base(desId, funCode, datas, dataLen, offset, totalRecTimeoutMillis, spaceRecTimeoutMillis, sendTimeoutMillis)
        {
        }

        public override int GetSendData(byte[] buffer, int offset)
        {
            int count = base.GetSendData(buffer, offset);
            if (count == 0)
            {// 送信完了
                errorCode = FlashUpdateErrorCode.SUCCESS;
                this.SetSuccess();
            }
            return count;
        }

        /// <summary>
        /// Returns true without reading receiveBuffer, so incoming bytes never change the result.
        /// </summary>
        protected override bool DealwithReceiveMsg()
        {// do nothing
            return true;
        }
    }
}
