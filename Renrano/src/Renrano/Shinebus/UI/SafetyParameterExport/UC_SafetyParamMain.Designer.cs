namespace Renrano.Shinebus.UI.SafetyParameterExport
{
    partial class UC_SafetyParamMain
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
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.打开参数自定义界面ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.导出exlceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.button2 = new Sunny.UI.UIButton();
            this.button1 = new Sunny.UI.UIButton();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.checkBox_isExportCurve = new System.Windows.Forms.CheckBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.label_outPut = new System.Windows.Forms.Label();
            this.button_recoverParam = new Sunny.UI.UIButton();
            this.label_name_Safety = new System.Windows.Forms.Label();
            this.button_Exp = new Sunny.UI.UIButton();
            this.comboBox_ModualNum = new System.Windows.Forms.ComboBox();
            this.button_write = new Sunny.UI.UIButton();
            this.button_read = new Sunny.UI.UIButton();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.pl_System = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.tableLayoutPanel_MainForm = new System.Windows.Forms.TableLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.contextMenuStrip1.SuspendLayout();
            this.contextMenuStrip2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tableLayoutPanel_MainForm.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.打开参数自定义界面ToolStripMenuItem,
            this.导出exlceToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(189, 48);
            // 
            // 打开参数自定义界面ToolStripMenuItem
            // 
            this.打开参数自定义界面ToolStripMenuItem.Name = "打开参数自定义界面ToolStripMenuItem";
            this.打开参数自定义界面ToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
            this.打开参数自定义界面ToolStripMenuItem.Text = "打开参数自定义界面";
            this.打开参数自定义界面ToolStripMenuItem.Click += new System.EventHandler(this.button_recoverParam_Click);
            // 
            // 导出exlceToolStripMenuItem
            // 
            this.导出exlceToolStripMenuItem.Name = "导出exlceToolStripMenuItem";
            this.导出exlceToolStripMenuItem.Size = new System.Drawing.Size(188, 22);
            this.导出exlceToolStripMenuItem.Text = " 导出.xlsx文件于桌面";
            this.导出exlceToolStripMenuItem.Click += new System.EventHandler(this.导出exlceToolStripMenuItem_Click);
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1});
            this.contextMenuStrip2.Name = "contextMenuStrip1";
            this.contextMenuStrip2.Size = new System.Drawing.Size(113, 26);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(112, 22);
            this.toolStripMenuItem1.Text = "全设置";
            this.toolStripMenuItem1.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
            // 
            // panel2
            // 
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(3, 71);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(520, 71);
            this.panel2.TabIndex = 10;
            // 
            // panel3
            // 
            this.panel3.AllowDrop = true;
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(3, 202);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(974, 253);
            this.panel3.TabIndex = 11;
            // 
            // button2
            // 
            this.button2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.button2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.button2.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button2.Location = new System.Drawing.Point(791, 11);
            this.button2.MinimumSize = new System.Drawing.Size(1, 1);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(148, 33);
            this.button2.TabIndex = 12;
            this.button2.Text = "恢复默认参数值";
            this.button2.TipsFont = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button2.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            // 
            // button1
            // 
            this.button1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.button1.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button1.Location = new System.Drawing.Point(517, 11);
            this.button1.MinimumSize = new System.Drawing.Size(1, 1);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(114, 33);
            this.button1.TabIndex = 14;
            this.button1.Text = "恢复参数默认值";
            this.button1.TipsFont = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button1.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.button1.Click += new System.EventHandler(this.button_recoverParam_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(19, 26);
            this.label1.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 17);
            this.label1.TabIndex = 7;
            this.label1.Text = "安规名称:";
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.ContextMenuStrip = this.contextMenuStrip2;
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.checkBox_isExportCurve);
            this.groupBox1.Controls.Add(this.checkBox1);
            this.groupBox1.Controls.Add(this.label_outPut);
            this.groupBox1.Controls.Add(this.button_recoverParam);
            this.groupBox1.Controls.Add(this.label_name_Safety);
            this.groupBox1.Controls.Add(this.button_Exp);
            this.groupBox1.Controls.Add(this.comboBox_ModualNum);
            this.groupBox1.Controls.Add(this.button_write);
            this.groupBox1.Controls.Add(this.button_read);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.groupBox1.ForeColor = System.Drawing.SystemColors.Highlight;
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(974, 68);
            this.groupBox1.TabIndex = 12;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "读写操作:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.ForeColor = System.Drawing.Color.Blue;
            this.label3.Location = new System.Drawing.Point(19, 47);
            this.label3.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(83, 17);
            this.label3.TabIndex = 18;
            this.label3.Text = "文件读取状态:";
            // 
            // checkBox_isExportCurve
            // 
            this.checkBox_isExportCurve.AutoSize = true;
            this.checkBox_isExportCurve.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.checkBox_isExportCurve.ForeColor = System.Drawing.Color.Black;
            this.checkBox_isExportCurve.Location = new System.Drawing.Point(284, 38);
            this.checkBox_isExportCurve.Name = "checkBox_isExportCurve";
            this.checkBox_isExportCurve.Size = new System.Drawing.Size(99, 21);
            this.checkBox_isExportCurve.TabIndex = 17;
            this.checkBox_isExportCurve.Text = "是否导出曲线";
            this.checkBox_isExportCurve.UseVisualStyleBackColor = true;
            this.checkBox_isExportCurve.CheckedChanged += new System.EventHandler(this.checkBox2_CheckedChanged);
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.checkBox1.ForeColor = System.Drawing.Color.Black;
            this.checkBox1.Location = new System.Drawing.Point(284, 15);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(99, 21);
            this.checkBox1.TabIndex = 16;
            this.checkBox1.Text = "隐藏系统信息";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // label_outPut
            // 
            this.label_outPut.AutoSize = true;
            this.label_outPut.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_outPut.ForeColor = System.Drawing.Color.Black;
            this.label_outPut.Location = new System.Drawing.Point(795, 26);
            this.label_outPut.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label_outPut.Name = "label_outPut";
            this.label_outPut.Size = new System.Drawing.Size(0, 17);
            this.label_outPut.TabIndex = 15;
            // 
            // button_recoverParam
            // 
            this.button_recoverParam.Cursor = System.Windows.Forms.Cursors.Hand;
            this.button_recoverParam.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button_recoverParam.Location = new System.Drawing.Point(635, 21);
            this.button_recoverParam.MinimumSize = new System.Drawing.Size(1, 1);
            this.button_recoverParam.Name = "button_recoverParam";
            this.button_recoverParam.Size = new System.Drawing.Size(152, 26);
            this.button_recoverParam.TabIndex = 14;
            this.button_recoverParam.Text = "恢复参数默认值";
            this.button_recoverParam.TipsFont = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button_recoverParam.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.button_recoverParam.Click += new System.EventHandler(this.button_Click);
            // 
            // label_name_Safety
            // 
            this.label_name_Safety.AutoSize = true;
            this.label_name_Safety.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_name_Safety.ForeColor = System.Drawing.Color.Black;
            this.label_name_Safety.Location = new System.Drawing.Point(19, 20);
            this.label_name_Safety.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label_name_Safety.Name = "label_name_Safety";
            this.label_name_Safety.Size = new System.Drawing.Size(59, 17);
            this.label_name_Safety.TabIndex = 7;
            this.label_name_Safety.Text = "安规名称:";
            // 
            // button_Exp
            // 
            this.button_Exp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.button_Exp.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button_Exp.Location = new System.Drawing.Point(551, 21);
            this.button_Exp.MinimumSize = new System.Drawing.Size(1, 1);
            this.button_Exp.Name = "button_Exp";
            this.button_Exp.Size = new System.Drawing.Size(75, 26);
            this.button_Exp.TabIndex = 10;
            this.button_Exp.Text = "导出";
            this.button_Exp.TipsFont = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button_Exp.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.button_Exp.Click += new System.EventHandler(this.button_Exp_Click);
            // 
            // comboBox_ModualNum
            // 
            this.comboBox_ModualNum.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_ModualNum.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.comboBox_ModualNum.ForeColor = System.Drawing.Color.Black;
            this.comboBox_ModualNum.FormattingEnabled = true;
            this.comboBox_ModualNum.Location = new System.Drawing.Point(88, 16);
            this.comboBox_ModualNum.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.comboBox_ModualNum.Name = "comboBox_ModualNum";
            this.comboBox_ModualNum.Size = new System.Drawing.Size(128, 25);
            this.comboBox_ModualNum.TabIndex = 6;
            this.comboBox_ModualNum.SelectedIndexChanged += new System.EventHandler(this.comboBox_ModualNum_SelectedIndexChanged);
            // 
            // button_write
            // 
            this.button_write.Cursor = System.Windows.Forms.Cursors.Hand;
            this.button_write.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button_write.Location = new System.Drawing.Point(470, 21);
            this.button_write.MinimumSize = new System.Drawing.Size(1, 1);
            this.button_write.Name = "button_write";
            this.button_write.Size = new System.Drawing.Size(75, 26);
            this.button_write.TabIndex = 9;
            this.button_write.Text = "写入";
            this.button_write.TipsFont = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button_write.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.button_write.Click += new System.EventHandler(this.button_write_Click);
            // 
            // button_read
            // 
            this.button_read.Cursor = System.Windows.Forms.Cursors.Hand;
            this.button_read.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button_read.Location = new System.Drawing.Point(389, 21);
            this.button_read.MinimumSize = new System.Drawing.Size(1, 1);
            this.button_read.Name = "button_read";
            this.button_read.Size = new System.Drawing.Size(75, 26);
            this.button_read.TabIndex = 8;
            this.button_read.Text = "读取";
            this.button_read.TipsFont = new System.Drawing.Font("微软雅黑", 7.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button_read.ZoomScaleRect = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.button_read.Click += new System.EventHandler(this.button_read_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(3, 77);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.pl_System);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.flowLayoutPanel1);
            this.splitContainer1.Size = new System.Drawing.Size(974, 378);
            this.splitContainer1.SplitterDistance = 83;
            this.splitContainer1.TabIndex = 0;
            // 
            // pl_System
            // 
            this.pl_System.ContextMenuStrip = this.contextMenuStrip1;
            this.pl_System.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pl_System.Location = new System.Drawing.Point(0, 0);
            this.pl_System.Name = "pl_System";
            this.pl_System.Size = new System.Drawing.Size(974, 83);
            this.pl_System.TabIndex = 10;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.ContextMenuStrip = this.contextMenuStrip1;
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(4);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(974, 291);
            this.flowLayoutPanel1.TabIndex = 11;
            // 
            // tableLayoutPanel_MainForm
            // 
            this.tableLayoutPanel_MainForm.ColumnCount = 1;
            this.tableLayoutPanel_MainForm.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel_MainForm.Controls.Add(this.splitContainer1, 0, 1);
            this.tableLayoutPanel_MainForm.Controls.Add(this.groupBox1, 0, 0);
            this.tableLayoutPanel_MainForm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel_MainForm.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel_MainForm.Margin = new System.Windows.Forms.Padding(4);
            this.tableLayoutPanel_MainForm.Name = "tableLayoutPanel_MainForm";
            this.tableLayoutPanel_MainForm.RowCount = 2;
            this.tableLayoutPanel_MainForm.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 74F));
            this.tableLayoutPanel_MainForm.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.tableLayoutPanel_MainForm.Size = new System.Drawing.Size(980, 458);
            this.tableLayoutPanel_MainForm.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Location = new System.Drawing.Point(756, 26);
            this.label2.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(59, 17);
            this.label2.TabIndex = 15;
            this.label2.Text = "安规名称:";
            // 
            // UC_SafetyParamMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel_MainForm);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "UC_SafetyParamMain";
            this.Size = new System.Drawing.Size(980, 458);
            this.contextMenuStrip1.ResumeLayout(false);
            this.contextMenuStrip2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tableLayoutPanel_MainForm.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private Sunny.UI.UIButton button2;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem 打开参数自定义界面ToolStripMenuItem;
        private Sunny.UI.UIButton button1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.GroupBox groupBox1;
        private Sunny.UI.UIButton button_recoverParam;
        private Sunny.UI.UIButton button_Exp;
        private System.Windows.Forms.ComboBox comboBox_ModualNum;
        private Sunny.UI.UIButton button_write;
        private Sunny.UI.UIButton button_read;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel pl_System;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_MainForm;
        private System.Windows.Forms.Label label_outPut;
        private System.Windows.Forms.Label label_name_Safety;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.ToolStripMenuItem 导出exlceToolStripMenuItem;
        private System.Windows.Forms.CheckBox checkBox_isExportCurve;
        private System.Windows.Forms.Label label3;
    }
}
