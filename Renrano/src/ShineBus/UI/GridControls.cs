// Grid and selector controls the parameter views use and no file defines (missing from the first commit):
// UC_MultiCombobox (ticks the device addresses a value is written to; DicCheck address -> ticked),
// GridViewFilter (the parameter grid: a header click opens a filter box; its terms go to the filter
// callback, an empty box to the switch callback), ExpandableGridView.TreeGridView (the menu grid of the
// parameter views' designers), UC_PMParaView (the power-module panel, bound like UC_BMParaView).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ShineBus.Model;

namespace ShineBus.UI
{
    /// <summary>
    /// 多选下拉框: 勾选要设置的设备地址
    /// </summary>
    public class UC_MultiCombobox : UserControl
    {
        /// <summary>
        /// 设备地址 -> 是否勾选
        /// </summary>
        public Dictionary<int, bool> DicCheck = new Dictionary<int, bool>();
        private readonly Button btn_Drop = new Button();
        private readonly CheckedListBox clb_Address = new CheckedListBox();
        private readonly ToolStripDropDown dropDown = new ToolStripDropDown();

        public UC_MultiCombobox()
        {
            // Modbus RTU slave addresses
            for (int i = 1; i <= 247; i++) clb_Address.Items.Add(i);
            clb_Address.CheckOnClick = true;
            clb_Address.Size = new Size(120, 200);
            clb_Address.ItemCheck += (s, e) =>
            {
                DicCheck[(int)clb_Address.Items[e.Index]] = e.NewValue == CheckState.Checked;
                BeginInvoke(new Action(ShowText));
            };
            dropDown.Items.Add(new ToolStripControlHost(clb_Address) { AutoSize = false, Size = clb_Address.Size });
            btn_Drop.Dock = DockStyle.Fill;
            btn_Drop.TextAlign = ContentAlignment.MiddleLeft;
            btn_Drop.Click += (s, e) => dropDown.Show(btn_Drop, new Point(0, btn_Drop.Height));
            Controls.Add(btn_Drop);
            Size = new Size(120, 25);
        }

        private void ShowText()
        {
            btn_Drop.Text = string.Join(",", DicCheck.Where(o => o.Value).Select(o => o.Key));
        }
    }

    /// <summary>
    /// 可过滤的表格: 点击列头输入过滤内容
    /// </summary>
    public class GridViewFilter : DataGridView
    {
        private readonly Action switchHandler;
        private readonly Action<List<string>, int> filterHandler;
        private readonly TextBox txt_Filter = new TextBox();
        private int filterColumn = -1;

        /// <param name="SwitchDifferentTypesParamcHandler">清空过滤时,恢复全部参数</param>
        /// <param name="filterHandler">过滤回调，传递已选择的数据与列序号</param>
        public GridViewFilter(Action SwitchDifferentTypesParamcHandler, Action<List<string>, int> filterHandler)
        {
            switchHandler = SwitchDifferentTypesParamcHandler;
            this.filterHandler = filterHandler;
            txt_Filter.Visible = false;
            Controls.Add(txt_Filter);
            ColumnHeaderMouseClick += (s, e) =>
            {
                filterColumn = e.ColumnIndex;
                Rectangle rect = GetCellDisplayRectangle(e.ColumnIndex, -1, true);
                txt_Filter.Bounds = new Rectangle(rect.X, rect.Y, rect.Width, ColumnHeadersHeight);
                txt_Filter.Visible = true;
                txt_Filter.Focus();
            };
            txt_Filter.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter)
                {
                    ApplyFilter(txt_Filter.Text);
                    e.SuppressKeyPress = true;
                }
                else if (e.KeyCode == Keys.Escape) txt_Filter.Visible = false;
            };
            txt_Filter.Leave += (s, e) => txt_Filter.Visible = false;
        }

        /// <summary>
        /// 按输入过滤: 空文本恢复全部,否则按空格、逗号、分号分开的各项过滤
        /// </summary>
        public void ApplyFilter(string text)
        {
            txt_Filter.Visible = false;
            List<string> terms = (text ?? "").Split(new[] { ' ', ',', ';', '，', '；' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            if (terms.Count == 0) switchHandler?.Invoke();
            else filterHandler?.Invoke(terms, filterColumn);
        }
    }

    /// <summary>
    /// 功率模块信息面板, 与 UC_BMParaView 一样通过 HelperUCBinding 绑定
    /// </summary>
    public class UC_PMParaView : UserControl
    {
        private readonly Panel pl_PM = new Panel();
        public string GroupName { get; set; } = "";
        public VM_PMModelcs PMModels { get; set; }
        public Renrano.Component.HelperUCBinding hub_state = new Renrano.Component.HelperUCBinding();
        /// <summary>
        /// 选中的模块序号改变(-1 表示初始化中)
        /// </summary>
        public event Action<int> OnSelectIndexChanged;

        /// <param name="bindingFlags">绑定的属性</param>
        /// <param name="pMModel">模型, 为 null 时新建</param>
        /// <param name="readOnly">是否只读</param>
        public UC_PMParaView(BindingFlags bindingFlags, VM_PMModelcs pMModel, bool readOnly)
        {
            PMModels = pMModel ?? new VM_PMModelcs();
            pl_PM.Dock = DockStyle.Fill;
            Controls.Add(pl_PM);
            try
            {
                hub_state.TitleWidth = 80;
                hub_state.CtrlWidth = 150;
                hub_state.CtrlMaxCols = 4;
                hub_state.CreateInputTypeCustomUIBind(pl_PM, readOnly, PMModels, ContentAlignment.MiddleLeft, 4, bindingFlags);
                hub_state.tableLayoutPanel.Tag = "UC_PMParaView";
            }
            catch (Exception ex)
            {
                Renrano.DuiHelpers.DuiHelperLog.WriteErrorLog(ex);
            }
        }
    }
}

namespace ExpandableGridView
{
    /// <summary>
    /// 菜单表格(参数视图的设计器使用)
    /// </summary>
    public class TreeGridView : DataGridView
    {
        /// <summary>
        /// 节点图标
        /// </summary>
        public ImageList ImageList { get; set; }
    }
}
