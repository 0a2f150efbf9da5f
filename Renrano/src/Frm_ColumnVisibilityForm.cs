/*
 * Small fixed-size dialog that lists a grid's column headers as checkboxes, each preset to its
 * column's visibility; ticking or unticking an item shows or hides the matching column at once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public class Frm_ColumnVisibilityForm : Form
{
    private DataGridView dataGridView;
    private CheckedListBox checkedListBox;

    public Frm_ColumnVisibilityForm(DataGridView dataGridView)
    {
        this.dataGridView = dataGridView;
        this.Text = "选中列 显示/隐藏";
        this.StartPosition = FormStartPosition.CenterParent;
        //固定边框，不可改变大小的窗口
        this.FormBorderStyle = FormBorderStyle.FixedDialog;
        //去掉放大缩小按钮
        this.MaximizeBox = false;  //将"最大化按钮"改为"false"则变灰；
        this.MinimizeBox = false;  //将"最小化按钮"改为"false"则变灰；
        checkedListBox = new CheckedListBox();
        checkedListBox.Dock = DockStyle.Fill;
        checkedListBox.CheckOnClick = true;
        foreach (DataGridViewColumn column in dataGridView.Columns)
        {
            // Items are added in column index order, so a list index is also a column index, which
            // the ItemCheck handler relies on.
            checkedListBox.Items.Add(column.HeaderText, column.Visible);
        }

        checkedListBox.ItemCheck += new ItemCheckEventHandler(CheckedListBox_ItemCheck);

        this.Controls.Add(checkedListBox);
        this.ClientSize = new Size(200, 300);
    }

    private void CheckedListBox_ItemCheck(object? sender, ItemCheckEventArgs e)
    {
        var column = dataGridView.Columns[e.Index];
        // ItemCheck fires before the item's state changes, so the new state must come from
        // NewValue rather than from the list.
        column.Visible = e.NewValue == CheckState.Checked;
    }

    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Frm_ColumnVisibilityForm));
        SuspendLayout();
        // 
        // ColumnVisibility
        // 
        ClientSize = new Size(284, 261);
        Icon = (Icon)resources.GetObject("$this.Icon");
        Name = "ColumnVisibilityForm";
        ResumeLayout(false);
    }
}
