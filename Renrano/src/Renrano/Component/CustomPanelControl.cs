// CustomPanelControl, the chained test's (UC_TempControl) layout of the chosen screens: each screen's
// box with, above it, a text box for how many times to run it, named as the screen's box is titled
// (UC_TempControl finds the count by that name and reads the number before any '/').
using System.Collections.Generic;
using System.Windows.Forms;
using Sunny.UI;

namespace Renrano.Component
{
    public class CustomPanelControl : UserControl
    {
        public List<UITextBox> uiTextBoxes { get; } = new List<UITextBox>();

        public CustomPanelControl(List<GroupBox> panels)
        {
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, RowCount = 2, ColumnCount = System.Math.Max(1, panels.Count) };
            table.RowStyles.Add(new RowStyle(SizeType.Absolute, 36));
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            for (int i = 0; i < panels.Count; i++)
            {
                table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f / panels.Count));
                var count = new UITextBox { Name = panels[i].Text, Text = "1", Dock = DockStyle.Fill };
                uiTextBoxes.Add(count);
                table.Controls.Add(count, i, 0);
                panels[i].Dock = DockStyle.Fill;
                table.Controls.Add(panels[i], i, 1);
            }
            Controls.Add(table);
        }
    }
}
