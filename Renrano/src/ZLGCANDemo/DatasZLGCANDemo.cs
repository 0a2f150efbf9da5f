/*
 * Bundles one receive result from the ZLGCAN library: an array of CAN FD frames, an array of
 * classic CAN frames, a length and a channel number.
 */
using ZLGCAN;

namespace ZLGCANDemo
{
    public class DatasZLGCANDemo
    {
        public ZCAN_ReceiveFD_Data[] data_ZCAN_Receive_Data_FD;
        public ZCAN_Receive_Data[] data_ZCAN_Receive_Data;
        public uint len;
        public uint ch;

        public DatasZLGCANDemo(ZCAN_ReceiveFD_Data[] data, ZCAN_Receive_Data[] data2, uint len, uint ch)
        {
            this.data_ZCAN_Receive_Data_FD = data;
            this.data_ZCAN_Receive_Data = data2;
            this.len = len;
            this.ch = ch;
        }
    }
}
