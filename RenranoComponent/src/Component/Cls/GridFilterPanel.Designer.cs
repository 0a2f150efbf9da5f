using System.ComponentModel;
using System.Windows.Forms;

namespace Renrano.Component.Cls
{
    public partial class GridFilterPanel
    {
        #region 组件设计器生成的代码

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lb_clear;
        private System.Windows.Forms.CheckedListBox list_filter;
        private Label label_Sure;

        #endregion

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.label_Sure = new System.Windows.Forms.Label();
            this.lb_clear = new System.Windows.Forms.Label();
            this.list_filter = new System.Windows.Forms.CheckedListBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label_Sure);
            this.panel1.Controls.Add(this.lb_clear);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 108);
            this.panel1.Margin = new System.Windows.Forms.Padding(2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(122, 17);
            this.panel1.TabIndex = 0;
            // 
            // label_Sure
            // 
            this.label_Sure.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label_Sure.AutoSize = true;
            this.label_Sure.Cursor = System.Windows.Forms.Cursors.Hand;
            this.label_Sure.Font = new System.Drawing.Font("宋体", 7F);
            this.label_Sure.Location = new System.Drawing.Point(93, 3);
            this.label_Sure.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label_Sure.Name = "label_Sure";
            this.label_Sure.Size = new System.Drawing.Size(25, 10);
            this.label_Sure.TabIndex = 1;
            this.label_Sure.Text = "确定";
            this.label_Sure.Click += new System.EventHandler(this.label_Sure_Click);
            // 
            // lb_clear
            // 
            this.lb_clear.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lb_clear.AutoSize = true;
            this.lb_clear.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lb_clear.Font = new System.Drawing.Font("宋体", 7F);
            this.lb_clear.Location = new System.Drawing.Point(0, 4);
            this.lb_clear.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lb_clear.Name = "lb_clear";
            this.lb_clear.Size = new System.Drawing.Size(45, 10);
            this.lb_clear.TabIndex = 0;
            this.lb_clear.Text = "清除筛选";
            this.lb_clear.Click += new System.EventHandler(this.lb_clear_Click);
            // 
            // list_filter
            // 
            this.list_filter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.list_filter.FormattingEnabled = true;
            this.list_filter.Location = new System.Drawing.Point(0, 0);
            this.list_filter.Name = "list_filter";
            this.list_filter.Size = new System.Drawing.Size(122, 108);
            this.list_filter.TabIndex = 1;
            this.list_filter.Click += new System.EventHandler(this.list_filter_Click);
            // 
            // GridFilterPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.list_filter);
            this.Controls.Add(this.panel1);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "GridFilterPanel";
            this.Size = new System.Drawing.Size(122, 125);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
