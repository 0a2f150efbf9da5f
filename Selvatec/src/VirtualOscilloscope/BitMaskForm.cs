/*
 * Shows a dialog of 16 check boxes, pre-checked from the mask passed in, and rebuilds the mask
 * from them through BitMask.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Selvatec.VirtualOscilloscope
{
    /// <summary>
    /// Picks which of the 16 bits of a multiple digital channel are shown: one box a bit, bit 15
    /// first.
    /// </summary>
    public class BitMaskForm : Form
    {
        /// <summary>
        /// Indexed by bit number, not by display position, so bitBoxes[0] is the last box shown.
        /// </summary>
        private CheckBox[] bitBoxes = new CheckBox[16];

        public BitMaskForm(ushort bitMask)
        {
            this.Text = "位掩码";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ClientSize = new Size(420, 110);
            for (int bit = 15; bit >= 0; bit--)
            {
                CheckBox box = new CheckBox();
                box.Text = bit.ToString();
                // Boxes fill two rows of eight: bit 15 lands at column 0 of row 0, bit 8 at column
                // 7 of row 0, and bit 7 starts row 1.
                box.Location = new Point(12 + (15 - bit) % 8 * 50, 12 + (15 - bit) / 8 * 26);
                box.Size = new Size(48, 22);
                // Shift binds tighter than &, so this tests the bit numbered bit; a mask of 0x8001
                // checks only boxes 15 and 0.
                box.Checked = (bitMask >> bit & 1) == 1;
                bitBoxes[bit] = box;
                this.Controls.Add(box);
            }
            Button buttonOK = new Button();
            buttonOK.Text = "确定";
            buttonOK.Location = new Point(252, 75);
            buttonOK.DialogResult = DialogResult.OK;
            Button buttonCancel = new Button();
            buttonCancel.Text = "取消";
            buttonCancel.Location = new Point(333, 75);
            buttonCancel.DialogResult = DialogResult.Cancel;
            this.Controls.Add(buttonOK);
            this.Controls.Add(buttonCancel);
            this.AcceptButton = buttonOK;
            this.CancelButton = buttonCancel;
        }

        public ushort BitMask
        {
            get
            {
                // Rebuilt from the boxes on every access, so it reflects them however the dialog
                // was closed; check DialogResult before using it.
                int mask = 0;
                for (int bit = 0; bit < 16; bit++)
                {
                    if (bitBoxes[bit].Checked)
                    {
                        mask |= 1 << bit;
                    }
                }
                return (ushort)mask;
            }
        }
    }
}
