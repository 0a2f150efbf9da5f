// The titled value tables of the energy-meter screen (UC_ElectricInfoMainForm): a box with a title,
// the column names across the top and the row names down the side. Written from their callers.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ShineBus.UI
{
    public class UC_CustomHasTitle : UserControl
    {
        /// <summary>The value cells, by (row name, column name); empty row names get no row.</summary>
        public Dictionary<(string, string), Label> Cells { get; } = new Dictionary<(string, string), Label>();

        public UC_CustomHasTitle(List<string> columnNames, List<string> rowNames, string title)
        {
            var group = new GroupBox { Text = title, Dock = DockStyle.Fill, Font = new Font("微软雅黑", 9F) };
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = columnNames.Count + 1, CellBorderStyle = TableLayoutPanelCellBorderStyle.Single };
            for (int c = 0; c <= columnNames.Count; c++)
                table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f / (columnNames.Count + 1)));
            table.Controls.Add(new Label(), 0, 0);
            for (int c = 0; c < columnNames.Count; c++)
                table.Controls.Add(new Label { Text = columnNames[c], Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter }, c + 1, 0);
            int row = 1;
            foreach (var rowName in rowNames)
            {
                if (string.IsNullOrEmpty(rowName)) continue;
                table.Controls.Add(new Label { Text = rowName, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft }, 0, row);
                for (int c = 0; c < columnNames.Count; c++)
                {
                    var cell = new Label { Text = "", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
                    Cells[(rowName, columnNames[c])] = cell;
                    table.Controls.Add(cell, c + 1, row);
                }
                row++;
            }
            table.RowCount = row;
            group.Controls.Add(table);
            Controls.Add(group);
        }
    }

    /// <summary>The power table (per phase and total).</summary>
    public class UC_ElectricInfoHasTitle : UC_CustomHasTitle
    {
        public UC_ElectricInfoHasTitle(List<string> columnNames, List<string> rowNames, string title) : base(columnNames, rowNames, title)
        {
        }
    }
}
