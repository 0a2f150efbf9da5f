using Renrano.Core.DataModel;

namespace ShineBus.UI
{
    partial class UC_SmartData
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lv_DialogueContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.滚动到最新ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.复制ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.uC_History1 = new Renrano.Component.UC.UC_History();
            this.lv_DialogueContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // lv_DialogueContextMenu
            // 
            this.lv_DialogueContextMenu.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.lv_DialogueContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.滚动到最新ToolStripMenuItem,
            this.复制ToolStripMenuItem});
            this.lv_DialogueContextMenu.Name = "lv_DialogueContextMenu";
            this.lv_DialogueContextMenu.Size = new System.Drawing.Size(137, 48);
            // 
            // 滚动到最新ToolStripMenuItem
            // 
            this.滚动到最新ToolStripMenuItem.Name = "滚动到最新ToolStripMenuItem";
            this.滚动到最新ToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.滚动到最新ToolStripMenuItem.Text = "滚动到最新";
            // 
            // 复制ToolStripMenuItem
            // 
            this.复制ToolStripMenuItem.Name = "复制ToolStripMenuItem";
            this.复制ToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.复制ToolStripMenuItem.Text = "复制";
            // 
            // uC_History1
            // 
            this.uC_History1.Action_DataSourceUpdate = null;
            this.uC_History1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uC_History1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.uC_History1.FunGetALLData = null;
            this.uC_History1.FunGetData = null;
            this.uC_History1.FunGetDataRowCount = null;
            this.uC_History1.FunGetTable = null;
            this.uC_History1.Location = new System.Drawing.Point(0, 0);
            this.uC_History1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.uC_History1.Name = "uC_History1";
            this.uC_History1.SelecteDateMode = default(SelecteDateMode);
            this.uC_History1.Size = new System.Drawing.Size(1422, 594);
            this.uC_History1.TabIndex = 0;
            this.uC_History1.WhereSQL = null;
            // 
            // UC_SmartData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.uC_History1);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Name = "UC_SmartData";
            this.Size = new System.Drawing.Size(1422, 594);
            this.lv_DialogueContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.ContextMenuStrip lv_DialogueContextMenu;
        private System.Windows.Forms.ToolStripMenuItem 滚动到最新ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 复制ToolStripMenuItem;
        private Renrano.Component.UC.UC_History uC_History1;
    }
}
