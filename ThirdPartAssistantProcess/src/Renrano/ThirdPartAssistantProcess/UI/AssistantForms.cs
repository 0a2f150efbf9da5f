// The assistant's small shared windows and helpers: FrmBaseDefault (the frame its pages open in),
// FrmSelectionAndInputDialog (pick an adapter and name a network), DataGridViewAutoFitColumnHeader (the
// grids of the data panels) and ShowDataActionsCollection (the error line of the main window). Missing
// from the first commit; written from their callers (Frm_MainForm, FrmConfig, UC_ThirdPartUpdate).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Renrano.ThirdPartAssistantProcess.UI
{
    /// <summary>
    /// 默认窗体: a plain window a page is docked into.
    /// </summary>
    public class FrmBaseDefault : Form
    {
        public FrmBaseDefault()
        {
            Width = 900;
            Height = 600;
            Font = new Font("微软雅黑", 9F);
        }
    }

    /// <summary>
    /// 选择并输入: one item of a list and a name; OK only with both.
    /// </summary>
    public class FrmSelectionAndInputDialog : Form
    {
        private readonly ComboBox comboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Left = 90, Top = 15, Width = 180 };
        private readonly TextBox textBox = new TextBox { Left = 90, Top = 50, Width = 180 };

        public string SelectedItem => comboBox.SelectedItem as string;

        public string ItemName => textBox.Text.Trim();

        public FrmSelectionAndInputDialog(List<string> items)
        {
            Width = 310;
            Height = 170;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            comboBox.Items.AddRange(items.ToArray());
            if (items.Count > 0)
                comboBox.SelectedIndex = 0;
            var ok = new Button { Text = "确定", Left = 90, Top = 85, DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "取消", Left = 180, Top = 85, DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[]
            {
                new Label { Text = "类型", Left = 15, Top = 18, AutoSize = true }, comboBox,
                new Label { Text = "名称", Left = 15, Top = 53, AutoSize = true }, textBox, ok, cancel,
            });
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }

    /// <summary>
    /// A grid whose columns size to their headers and contents.
    /// </summary>
    public class DataGridViewAutoFitColumnHeader : DataGridView
    {
        public DataGridViewAutoFitColumnHeader()
        {
            Dock = DockStyle.Fill;
            AllowUserToAddRows = false;
            RowHeadersVisible = false;
            BackgroundColor = SystemColors.Window;
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        }
    }

    /// <summary>
    /// Messages for the main window's error line.
    /// </summary>
    public static class ShowDataActionsCollection
    {
        public static Action<string> SendErrorMessageActions;
    }
}
