// UC_PCan: a CAN network on a PCAN adapter (PCAN-Basic). Missing from the first commit; written from
// its callers (Frm_MainForm, FrmConfig, the AutoCal screens).
using System.Windows.Forms;
using Peak.Can.Basic;
using Renrano.CANBasic.Models;
using TPCANHandle = System.UInt16;

namespace Renrano.CANBasic.UC
{
    public class UC_PCan : UC_CANBase
    {
        /// <summary>
        /// Offers the two adapter channels; Open reads its selected index.
        /// </summary>
        private readonly ComboBox comboBoxChannel = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 110 };
        /// <summary>
        /// Replaced in Open from the combo box; Close and every read and write use whichever
        /// channel was opened last.
        /// </summary>
        private TPCANHandle channel = PCANBasic.PCAN_USBBUS1;

        public UC_PCan()
        {
            comboBoxChannel.Items.AddRange(new object[] { "PCAN_USBBUS1", "PCAN_USBBUS2" });
            comboBoxChannel.SelectedIndex = 0;
            // Adds the channel list to the first control inside the inherited groupBox1, then
            // moves it to index 0 of that collection so it comes first in z-order.
            groupBox1.Controls[0].Controls.Add(comboBoxChannel);
            groupBox1.Controls[0].Controls.SetChildIndex(comboBoxChannel, 0);
        }

        /// <summary>Sends 8 data bytes with an extended identifier.</summary>
        public TPCANStatus WriteFrame(byte[] data, uint id)
        {
            // Without a connection nothing is sent and PCAN_ERROR_INITIALIZE is returned.
            if (!IsConnected)
                return TPCANStatus.PCAN_ERROR_INITIALIZE;
            // LEN comes from the array length, so the frame carries as many bytes as were passed.
            var msg = new TPCANMsg { ID = id, MSGTYPE = TPCANMessageType.PCAN_MESSAGE_EXTENDED, LEN = (byte)data.Length, DATA = data };
            return PCANBasic.Write(channel, ref msg);
        }

        protected override bool Open(string baud)
        {
            channel = comboBoxChannel.SelectedIndex == 1 ? PCANBasic.PCAN_USBBUS2 : PCANBasic.PCAN_USBBUS1;
            // Any baud text other than 125K, 250K or 1M opens the channel at 500K.
            TPCANBaudrate rate = baud == "125K" ? TPCANBaudrate.PCAN_BAUD_125K
                : baud == "250K" ? TPCANBaudrate.PCAN_BAUD_250K
                : baud == "1M" ? TPCANBaudrate.PCAN_BAUD_1M : TPCANBaudrate.PCAN_BAUD_500K;
            return PCANBasic.Initialize(channel, rate) == TPCANStatus.PCAN_ERROR_OK;
        }

        protected override void Close()
        {
            PCANBasic.Uninitialize(channel);
        }

        protected override bool Transmit(uint id, byte[] data) => WriteFrame(data, id) == TPCANStatus.PCAN_ERROR_OK;

        protected override MessageStatus Receive()
        {
            // Any status other than OK, an empty receive queue included, gives null.
            if (PCANBasic.Read(channel, out TPCANMsg msg, out TPCANTimestamp time) != TPCANStatus.PCAN_ERROR_OK)
                return null;
            var data = new byte[msg.LEN];
            System.Array.Copy(msg.DATA, data, msg.LEN);
            // Combines the two timestamp fields into microseconds: millis 1500 and micros 250 give
            // 1500250.
            return new MessageStatus(msg.ID, data, time.millis * 1000UL + time.micros);
        }
    }
}
