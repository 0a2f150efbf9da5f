// Stand-in for SunnyUI's UISelectDialog (Sunny.UI, not served by the package registry): a modal
// dialog that lets the user pick one entry of a list.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Sunny.UI
{
    public static class UISelectDialog
    {
        /// <summary>Shows the items; returns true and the picked index when the user confirms.</summary>
        public static bool ShowSelectCustomDialog(this Form owner, ref int selectIndex, IList<string> items, string title,
            string description, UIStyle style = UIStyle.Blue, bool showMask = false)
        {
            // This stub ignores style and showMask. SunnyUI themes the dialog with style and shows
            // a mask over the screen behind it when showMask is set.
            using (var form = new Form())
            {
                form.Text = title;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = owner != null ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.ShowInTaskbar = false;
                form.ClientSize = new Size(360, 150);
                var label = new Label { Text = description, Location = new Point(12, 14), AutoSize = true };
                var combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(12, 44), Width = 336 };
                foreach (var item in items)
                {
                    combo.Items.Add(item);
                }
                if (selectIndex >= 0 && selectIndex < combo.Items.Count)
                {
                    combo.SelectedIndex = selectIndex;
                }
                else if (combo.Items.Count > 0)
                {
                    combo.SelectedIndex = 0;
                }
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(176, 104), Width = 80 };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(268, 104), Width = 80 };
                form.Controls.AddRange(new Control[] { label, combo, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (form.ShowDialog(owner) != DialogResult.OK || combo.SelectedIndex < 0)
                {
                    return false;
                }
                selectIndex = combo.SelectedIndex;
                return true;
            }
        }
    }
}
