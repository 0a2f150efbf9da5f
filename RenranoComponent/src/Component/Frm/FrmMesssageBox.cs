// Added: the message dialog the views call (FrmMesssageBox.ShowMsgBox); with showCancel it asks
// OK/Cancel and returns true on OK. The buttons size to their captions (a Chinese caption needs more than 23 px).
using System.Drawing;
using System.Windows.Forms;

namespace Renrano.Component.Frm
{
    public class FrmMesssageBox : FrmBase
    {
        readonly Label lbl_Msg = new Label();

        public FrmMesssageBox(string msg, bool showCancel)
        {
            Text = Application.ProductName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(360, 150);
            lbl_Msg.Text = msg;
            lbl_Msg.Dock = DockStyle.Fill;
            lbl_Msg.TextAlign = ContentAlignment.MiddleCenter;
            lbl_Msg.Padding = new Padding(10);

            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };
            Button btn_OK = new Button { Name = "btn_OK", Text = "OK", DialogResult = DialogResult.OK, AutoSize = true };
            buttons.Controls.Add(btn_OK);
            AcceptButton = btn_OK;
            if (showCancel)
            {
                Button btn_Cancel = new Button { Name = "btn_Cancel", Text = "Cancel", DialogResult = DialogResult.Cancel, AutoSize = true };
                buttons.Controls.Add(btn_Cancel);
                CancelButton = btn_Cancel;
            }
            Controls.Add(lbl_Msg);
            Controls.Add(buttons);
        }

        /// <summary>
        /// Shows msg; returns true when the user answers OK.
        /// </summary>
        public static bool ShowMsgBox(string msg, bool showCancel = false)
        {
            using (FrmMesssageBox frm = new FrmMesssageBox(msg, showCancel))
            {
                return frm.ShowDialog() == DialogResult.OK;
            }
        }
    }
}
