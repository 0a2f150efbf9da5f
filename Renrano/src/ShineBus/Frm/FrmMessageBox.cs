// FrmMessageBox: the confirm and tip dialogs the main window and views open (GetMessageBoxSure,
// GetMessageBoxTip). Missing from the first commit; built on 002's FrmMesssageBox.
using System.Linq;
using System.Windows.Forms;
using Renrano.Component.Frm;

namespace ShineBus.Frm
{
    public class FrmMessageBox : FrmMesssageBox
    {
        private FrmMessageBox(string msg, bool showCancel) : base(msg, showCancel)
        {
        }

        private Button FindButton(string name)
        {
            return Controls.OfType<FlowLayoutPanel>().SelectMany(o => o.Controls.OfType<Button>()).FirstOrDefault(o => o.Name == name);
        }

        /// <summary>An OK/Cancel question; the two captions are given. OK gives DialogResult.OK.</summary>
        public static FrmMessageBox GetMessageBoxSure(string msg, string okText, string cancelText)
        {
            FrmMessageBox box = new FrmMessageBox(msg, true);
            box.FindButton("btn_OK").Text = okText;
            box.FindButton("btn_Cancel").Text = cancelText;
            return box;
        }

        /// <summary>A message with an OK button, under the title given.</summary>
        public static FrmMessageBox GetMessageBoxTip(string msg, string title)
        {
            FrmMessageBox box = new FrmMessageBox(msg, false);
            box.Text = title;
            return box;
        }
    }
}
