// Added: the plain base window of the component's dialogs and tool windows (Renrano.Component.Frm).
using System.Drawing;
using System.Windows.Forms;

namespace Renrano.Component.Frm
{
    public class FrmBase : Form
    {
        public FrmBase()
        {
            Font = new Font("宋体", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
        }
    }
}
