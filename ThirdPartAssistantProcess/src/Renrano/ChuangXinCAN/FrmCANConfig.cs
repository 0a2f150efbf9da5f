// FrmCANConfig: a CAN network on a CXCAN adapter (ZLG-compatible driver). Missing from the first
// commit; written from its callers (Frm_MainForm, FrmConfig).
using System;
using Renrano.CANBasic.Models;
using Renrano.CANBasic.UC;
using ZLGCAN;

namespace Renrano.ChuangXinCAN
{
    /// <summary>
    /// Opens only device index 0 and its channel 0. The device and channel handles are kept between
    /// Open and Close, and Transmit and Receive both use the channel handle.
    /// </summary>
    public class FrmCANConfig : UC_CANBase
    {
        /// <summary>USBCAN-II device type of the driver.</summary>
        private const uint DeviceType = 4;
        /// <summary>
        /// Non-zero only between a successful ZCAN_OpenDevice and the next Close. Close uses it to
        /// decide whether there is a device to close.
        /// </summary>
        private IntPtr device = IntPtr.Zero;
        private IntPtr channel = IntPtr.Zero;
        /// <summary>
        /// One-element receive buffer reused by every Receive call, so each call takes at most one
        /// frame from the driver.
        /// </summary>
        private readonly ZCAN_Receive_Data[] buffer = new ZCAN_Receive_Data[1];

        /// <summary>
        /// Steps run in order: open the device, initialise channel 0, start it. A failure after the
        /// device is open goes through Close, so the device handle is not left open.
        /// </summary>
        protected override bool Open(string baud)
        {
            device = Method.ZCAN_OpenDevice(DeviceType, 0, 0);
            if (device == IntPtr.Zero)
                return false;
            channel = Method.ZCAN_InitCAN(device, 0);
            if (channel == IntPtr.Zero || Method.ZCAN_StartCAN(channel) != Method.STATUS_OK)
            {
                Close();
                return false;
            }
            return true;
        }

        protected override void Close()
        {
            if (device != IntPtr.Zero)
                Method.ZCAN_CloseDevice(device);
            // Both handles are reset together, so a second Close only clears fields that are
            // already zero.
            device = channel = IntPtr.Zero;
        }

        protected override bool Transmit(uint id, byte[] data)
        {
            // Every identifier gets the extended-frame flag, so all frames go out as 29-bit
            // frames. The DLC is taken from the array length, so 3 data bytes give can_dlc 3.
            var frame = new can_frame { can_id = id | Method.CAN_EFF_FLAG, can_dlc = (byte)data.Length, data = data };
            // Succeeds only when the driver reports exactly one frame sent.
            return Method.ZCAN_Transmit(channel, new[] { frame }, 1) == 1;
        }

        protected override MessageStatus Receive()
        {
            // Asks for one frame with a wait value of 50. A zero count means no frame arrived, and
            // null tells the caller there is nothing to report.
            if (Method.ZCAN_Receive(channel, buffer, 1, 50) == 0)
                return null;
            var frame = buffer[0].frame;
            // Only can_dlc bytes are copied out of the driver's data array. For example, a DLC of
            // 2 yields a 2-byte array.
            var data = new byte[frame.can_dlc];
            Array.Copy(frame.data, data, data.Length);
            // The mask keeps the low 29 bits and drops the flag bits. For example, 0x98FF0000
            // becomes 0x18FF0000, which matches the IDs the CAN pages look up.
            return new MessageStatus(frame.can_id & 0x1FFFFFFF, data, buffer[0].timestamp);
        }
    }

    /// <summary>
    /// 网络列表: FrmConfig puts every network's control into flowLayoutPanel1.
    /// </summary>
    public class UC_CANNetList : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Top-down with no wrapping and with auto-scroll: each network control stacks below the
        /// previous one, and the panel scrolls once they overflow.
        /// </summary>
        public System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel
        {
            Dock = System.Windows.Forms.DockStyle.Fill,
            AutoScroll = true,
            FlowDirection = System.Windows.Forms.FlowDirection.TopDown,
            WrapContents = false,
        };

        public UC_CANNetList()
        {
            Controls.Add(flowLayoutPanel1);
        }
    }
}
