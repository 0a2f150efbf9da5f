// Added: the settings view that Component_Plugin registers as IView: the program's system
// settings (SystemSetting.Default) in a property grid.
using System.Windows.Forms;
using Renrano.Core;

namespace Renrano.Component.UC
{
    public class UC_Settings : UserControl, IView
    {
        readonly PropertyGrid pgd_Settings = new PropertyGrid();

        public UC_Settings()
        {
            pgd_Settings.Name = "pgd_Settings";
            pgd_Settings.Dock = DockStyle.Fill;
            // The grid edits the shared SystemSetting.Default that IniConfig fills and writes.
            // Changes made here are not saved to disk by this control.
            pgd_Settings.SelectedObject = SystemSetting.Default;
            Controls.Add(pgd_Settings);
            // Called in the constructor so ViewTitle holds the translated text before the host
            // first reads it.
            Translate();
        }

        public string ViewName => nameof(UC_Settings);

        public string ViewTitle { get; set; }

        public object ViewContent => this;

        /// <summary>
        /// Returns false, marking this as a system view rather than a user view.
        /// </summary>
        public bool IsUserView => false;

        public void SetUserPower()
        {
        }

        public void CloseView()
        {
        }

        public void Translate()
        {
            ViewTitle = PubLangSer.Lang(Langs.SystemSetting);
        }

        public void SetStop(bool flag)
        {
        }
    }
}
