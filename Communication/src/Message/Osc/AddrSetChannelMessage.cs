namespace Communication.Message.Osc
{
    /// <summary>
    /// Function 0x01: tells the board the address of the signal to sample on each channel, one
    /// short each, high byte first (0 for an unused channel). An empty reply means SUCCESS.
    /// </summary>
    public class AddrSetChannelMessage : OscChannelMessage
    {
        public const byte FUN = 0x01;

        public AddrSetChannelMessage(short[] channelIds)
            : base(FUN, ToBytes(channelIds))
        {
        }

        private static byte[] ToBytes(short[] channelIds)
        {
            byte[] payload = new byte[channelIds.Length * 2];
            for (int i = 0; i < channelIds.Length; i++)
            {
                payload[i * 2] = (byte)(channelIds[i] >> 8 & 0xFF);
                payload[i * 2 + 1] = (byte)(channelIds[i] & 0xFF);
            }
            return payload;
        }

        protected override void OnFrame(byte[] frame, int payloadOffset, int payloadLength)
        {
            if (payloadLength == 0)
            {
                errorCode = OscErrorCode.SUCCESS;
                SetSuccess();
            }
            else
            {
                SetFailure(new InvalidOscMessageException("unexpected reply length " + payloadLength));
            }
        }
    }
}
