/*
 * Shows a filter pop-up inside a DataGridView that lists the distinct values of the column under
 * the mouse and removes rows that don't match. The GridView setter must run first: it places the
 * panel in the grid and creates an empty saved-row list in FilterData for each column index. Show
 * fills the checked list and moves the panel onto the hit cell. Confirming either passes the
 * checked values to SearchAll or removes the other rows and keeps deep copies of them in
 * FilterData. Clearing adds those copies back to a DataTable source, or calls ClearAll for any
 * other source.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Renrano.Component.Cls
{
    public partial class GridFilterPanel : UserControl
    {
        private DataGridView _GridView;

        public DataGridView GridView
        {
            set
            {
                _GridView = value;
                // Adding the panel as a child of the grid puts its Location in grid client
                // coordinates, the same space as the HitTest results used below.
                if (!GridView.Controls.Contains(this))
                {
                    GridView.Controls.Add(this);
                }
                // The filter handlers index FilterData[column] directly, so a column added to the
                // grid after this setter ran has no list.
                foreach (DataGridViewColumn c in GridView.Columns)
                {
                    FilterData.Add(c.Index, new List<DataGridViewRow>());
                }
            }
            get { return _GridView; }
        }

        /// <summary>
        /// 委托方法，自定义work动作
        /// </summary>
        public Action ClearAll;

        public NPOI.SS.Formula.Functions.T GetT { get; set; }

        /// <summary>
        /// 筛选动作委托
        /// </summary>
        public Action<List<string>, int> SearchAll;

        /// <summary>
        /// 已筛选数据原
        /// </summary>
        private Dictionary<int, List<DataGridViewRow>> FilterData = new Dictionary<int, List<DataGridViewRow>>();

        /// <summary>
        /// The panel starts hidden until Show is called; either delegate may be null, and null
        /// chooses the built-in behaviour.
        /// </summary>
        public GridFilterPanel(Action clearAll, Action<List<string>, int> searchAll)
        {
            InitializeComponent();
            ClearAll = clearAll;
            this.Visible = false;
            SearchAll = searchAll;
        }

        /// <summary>
        /// 显示
        /// </summary>
        public new void Show()
        {
            if (GridView == null)
            {
                return;
            }
            //获取鼠标相对GridView位置
            Point p = GridView.PointToClient(Control.MousePosition);
            DataGridView.HitTestInfo info = GridView.HitTest(p.X, p.Y);
            // ColumnIndex is -1 when the mouse is not over a column, and then the panel keeps its
            // old items and visibility.
            if (info.ColumnIndex > -1)
            {
                string cellText = "";
                list_filter.Items.Clear();
                //去掉重复
                List<string> infoList = new List<string>();
                foreach (DataGridViewRow r in GridView.Rows)
                {
                    // Convert.ToString turns a null cell into an empty string, so all empty cells
                    // share one list entry.
                    cellText = Convert.ToString(r.Cells[info.ColumnIndex].Value);
                    // Values keep their first-appearance order: cells A, B, A, null give the items
                    // A, B and "".
                    if (!infoList.Contains(cellText))
                    {
                        infoList.Add(cellText);
                    }
                }
                //添加到CheckListBox
                list_filter.Items.AddRange(infoList.ToArray());
                //设置当前面板位置
                this.Location = new Point(info.ColumnX, info.RowY);
                this.Visible = true;
            }
        }

        //隐藏
        public new void Hide()
        {
            // Because of the new modifier, a call through a Control-typed reference runs
            // Control.Hide instead of this method.
            if (this.Visible)
            {
                this.Visible = false;
            }
        }

        /// <summary>
        /// Keeps only rows equal to the one selected value, finding the column again from the
        /// current mouse position.
        /// </summary>
        private void list_filter_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (list_filter.SelectedIndex > -1)
            {
                string selectedValue = list_filter.Items[list_filter.SelectedIndex].ToString();
                //获取鼠标相对GridView位置
                Point p = GridView.PointToClient(Control.MousePosition);
                DataGridView.HitTestInfo info = GridView.HitTest(p.X, p.Y);
                if (info.ColumnIndex > -1)
                {
                    for (int i = 0; i < GridView.Rows.Count; i++)
                    {
                        // 避免选择到空值单元格的操作
                        string value = Convert.ToString(GridView.Rows[i].Cells[info.ColumnIndex].Value);
                        // The uncommitted new row is skipped, so it is never saved or removed.
                        if (GridView.Rows[i].IsNewRow)
                            continue;
                        if (selectedValue != value)
                        {
                            FilterData[info.ColumnIndex].Add(DeepCopy(GridView.Rows[i]));
                            // After RemoveAt the next row moves down to index i, so the decrement
                            // makes the loop test that row next.
                            GridView.Rows.RemoveAt(i);
                            i--;
                        }
                    }
                }
                Hide();
            }

        }

        /// <summary>
        /// 清除选择赛选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lb_clear_Click(object sender, EventArgs e)
        {
            //获取鼠标相对GridView位置
            DataGridView.HitTestInfo info = GridView.HitTest(this.Location.X, this.Location.Y);
            // Hit-testing the panel's own top-left corner gives the column it was opened on, even
            // if the mouse is over the clear label in a neighbouring column.
            if (info.ColumnIndex > -1)
            {
                // A null DataSource gives a null type name and falls to the default case.
                switch (GridView.DataSource?.GetType().Name)
                {
                    case "DataTable":
                        DataTable dtSource = GridView.DataSource as DataTable;
                        foreach (var item in FilterData[info.ColumnIndex])
                        {
                            // Each saved row becomes a new DataRow filled cell by cell by
                            // position, so grid column i must match table column i; restored rows
                            // go to the end of the table.
                            DataRow dr = dtSource.NewRow();
                            for (int i = 0; i < GridView.Columns.Count; i++)
                            {
                                dr[i] = item.Cells[i].Value;
                            }
                            dtSource.Rows.Add(dr);
                        }
                        // Emptying the list stops a second clear from adding the same rows again;
                        // rows saved for other columns stay saved.
                        FilterData[info.ColumnIndex].Clear();
                        break;
                    default:
                        if (ClearAll != null)
                            ClearAll();
                        break;
                }
            }
            Hide();
        }

        /// <summary>
        /// Builds a new T and copies each public property that the source has under the same name,
        /// through Convert.ChangeType. For a Nullable target the value converts to the underlying
        /// type: a string "42" into an int? property becomes 42. Missing or null source values
        /// leave the default.
        /// </summary>
        private T ConvertObject<T>(object asObject)
        where T : new()
        {
            T asReturn = new T();
            if (null != asObject)
            {
                Type type = asObject.GetType();
                PropertyInfo[] properties = typeof(T).GetProperties();
                foreach (PropertyInfo property in properties)
                {
                    object o = null;
                    var destVal = type.GetProperty(property.Name)?.GetValue(asObject);

                    if (destVal != null)
                    {
                        if (!property.PropertyType.IsGenericType)
                            o = Convert.ChangeType(destVal, property.PropertyType);//泛型
                        else
                        {
                            //泛型Nullable<>
                            Type genericTypeDefinition = property.PropertyType.GetGenericTypeDefinition();
                            if (genericTypeDefinition == typeof(Nullable<>))
                            {
                                o = Convert.ChangeType(destVal, Nullable.GetUnderlyingType(property.PropertyType));
                            }
                            else
                            {
                                o = Convert.ChangeType(destVal, property.PropertyType);
                            }
                        }
                        property.SetValue(asReturn, o, null);
                    }
                }
            }
            return asReturn;
        }

        private DataGridViewRow DeepCopy(DataGridViewRow sourceRow)
        {
            // The copy belongs to no grid, so it outlives the source row being removed.
            DataGridViewRow targetRow = new DataGridViewRow();
            // 复制单元格内容
            for (int i = 0; i < sourceRow.Cells.Count; i++)
            {
                DataGridViewCell sourceCell = sourceRow.Cells[i];
                DataGridViewCell targetCell = (DataGridViewCell)sourceCell.Clone();
                // 如果需要复制单元格的值，可以使用下面的代码
                targetCell.Value = sourceCell.Value;
                targetRow.Cells.Add(targetCell);
            }

            return targetRow;

        }

        /// <summary>
        /// 确定按钮设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void label_Sure_Click(object sender, EventArgs e)
        {
            // With nothing checked the click does nothing and the panel stays open.
            if (list_filter.CheckedItems.Count > 0)
            {
                if (SearchAll != null)
                {
                    List<string> arg = new List<string>();
                    foreach (var item in list_filter.CheckedItems)
                        arg.Add(item.ToString());
                    // The second argument passed to SearchAll is always 0.
                    SearchAll(arg, 0);
                }
                else
                {
                    for (int j = 0; j < list_filter.CheckedItems.Count; j++)
                    {
                        // 2.1 去掉筛选的值
                        object item2 = list_filter.CheckedItems[j];
                        var item = item2.ToString();
                        //面板所在的列(确定按钮可能在右边一列上)
                        DataGridView.HitTestInfo info = GridView.HitTest(this.Location.X, this.Location.Y);
                        if (info.ColumnIndex > -1)
                        {
                            for (int i = 0; i < GridView.Rows.Count; i++)
                            {
                                var cellVal = GridView.Rows[i].Cells[info.ColumnIndex].Value;
                                // Null cells compare as "", which matches the empty entry Show
                                // adds.
                                string value = Convert.ToString(cellVal == null ? "" : cellVal);
                                if (GridView.Rows[i].IsNewRow)
                                    continue;
                                // A row stays if its text equals any checked value: with A and B
                                // checked and rows A, C, B, only C is saved and removed.
                                if (!list_filter.CheckedItems.Cast<object>().Any(o => o.ToString() == value))
                                {
                                    // 1.1 保存去除的原始数据项
                                    FilterData[info.ColumnIndex].Add(DeepCopy(GridView.Rows[i]));
                                    // 1.2 去除
                                    GridView.Rows.RemoveAt(i);
                                    // Steps back so that the row moved into index i is tested
                                    // next.
                                    i--;
                                }
                            }
                        }
                    }
                }
                Hide();
            }
        }

        /// <summary>
        /// 复选框点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void list_filter_Click(object sender, EventArgs e)
        {
            var box = (CheckedListBox)sender;
            // Each click on an item flips its check state, so a single click ticks or unticks it.
            // A click with no item selected (below the values of an unused list) flips nothing.
            if (box.SelectedIndex < 0)
                return;
            // Writes the opposite of the current state, so a checked item becomes unchecked and an
            // unchecked one becomes checked.
            bool ischeck = box.GetItemChecked(box.SelectedIndex);
            CheckState checkState = CheckState.Unchecked;
            if (ischeck)
                checkState = CheckState.Unchecked;
            else
                checkState = CheckState.Checked;
            box.SetItemCheckState(box.SelectedIndex, checkState);
            // Repaints the list at once so the new check mark is visible.
            box.Refresh();
        }
    }
}
