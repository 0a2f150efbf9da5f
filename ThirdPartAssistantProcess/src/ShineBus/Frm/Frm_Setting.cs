// Frm_Setting: the assistant's system settings window (its toolbar button is hidden): the settings
// object it is given, or the program's configuration when none is, in a property grid. Missing from
// the first commit; written from its caller (Frm_MainForm).
using System.Windows.Forms;
using Renrano.Component.Cls;

namespace ShineBus.Frm
{
    public class Frm_Setting : Form
    {
        public Frm_Setting(string title, object settings)
        {
            Text = title ?? "系统配置";
            Width = 500;
            Height = 600;
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = settings ?? ConfigFileModify.GetConfigFileModel() });
        }
    }
}
