/*
 * Arranges a caller-supplied list of controls in a borderless TableLayoutPanel grid with a fixed
 * column count, filling it row by row. The table fills this control, and both grow and shrink to
 * fit their contents. Controls are placed once, at construction.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Renrano.ThirdPartAssistantProcess
{
    internal class UC_TablePanelUserControl : UserControl
    {
        private TableLayoutPanel tableLayoutPanel;
        private System.ComponentModel.IContainer components = null;
        private List<Control> panels;
        public UC_TablePanelUserControl(List<Control> panels, int columnCount)
        {
            // A null list throws; an empty list yields an empty table.
            if (panels == null)
            {
                throw new ArgumentNullException("panels", "Panel集合不能为空");
            }
            // The list is kept by reference, but only controls present now are placed; later
            // additions are not laid out.
            this.panels = panels;

            tableLayoutPanel = new TableLayoutPanel();
            tableLayoutPanel.CellBorderStyle = TableLayoutPanelCellBorderStyle.None;

            tableLayoutPanel.ColumnCount = columnCount;
            tableLayoutPanel.AutoSize = true;
            tableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;

            tableLayoutPanel.Dock = DockStyle.Fill;
            appendtable(); // 添加Panel到表格布局
            this.Controls.Add(tableLayoutPanel);
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;

        }

        private void appendtable()
        {
            for (int i = 0; i < panels.Count; i++)
            {
                // Cell position comes from the index: with 3 columns, index 4 goes to column 4 % 3
                // = 1, row 4 / 3 = 1. A column count of zero makes the modulo throw
                // DivideByZeroException once the list is non-empty.
                tableLayoutPanel.Controls.Add(panels[i], i % tableLayoutPanel.ColumnCount, i / tableLayoutPanel.ColumnCount);
            }
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // The constructor never calls InitializeComponent, so components stays null and only
            // the base disposal runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码
        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion
    }
}
