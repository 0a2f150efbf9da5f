namespace ShineBus.UI
{
    partial class UC_UpdateProcess
    {
        /// <summary>
        /// 必需的设计器变量
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lb_path = new System.Windows.Forms.Label();
            this.buttonUpdate = new System.Windows.Forms.Button();
            this.lb_RunMessage = new System.Windows.Forms.Label();
            this.rtbRunByte = new System.Windows.Forms.RichTextBox();
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tSMIClear2 = new System.Windows.Forms.ToolStripMenuItem();
            this.richTextBuffer = new System.Windows.Forms.RichTextBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tSMIClear1 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiExportStep = new System.Windows.Forms.ToolStripMenuItem();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.textBoxFilePath = new System.Windows.Forms.TextBox();
            this.Cb_CertificateType = new System.Windows.Forms.CheckBox();
            this.txtCloseFocus = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.cb_showSpeed = new System.Windows.Forms.CheckBox();
            this.cb_showMessage = new System.Windows.Forms.CheckBox();
            this.Cb_ResetBaud = new System.Windows.Forms.CheckBox();
            this.lb_RunStep = new System.Windows.Forms.Label();
            this.lbResut = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.comboBoxDeviceType = new System.Windows.Forms.ComboBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.lb_ReceivedSpeed = new System.Windows.Forms.Label();
            this.lb_SendSpeed = new System.Windows.Forms.Label();
            this.lb_totalSpeed = new System.Windows.Forms.Label();
            this.btn_OpenOldVer = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            this.contextMenuStrip2.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 18.03005F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 71.95325F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 81F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10.01669F));
            this.tableLayoutPanel1.Controls.Add(this.lb_path, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.buttonUpdate, 2, 4);
            this.tableLayoutPanel1.Controls.Add(this.lb_RunMessage, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.rtbRunByte, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.richTextBuffer, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.buttonBrowse, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.textBoxFilePath, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.Cb_CertificateType, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.txtCloseFocus, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.lb_RunStep, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.lbResut, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel3, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.btn_OpenOldVer, 2, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 6;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 63F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 165F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 35F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 31F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(785, 517);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // lb_path
            // 
            this.lb_path.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.lb_path.AutoSize = true;
            this.lb_path.Location = new System.Drawing.Point(90, 72);
            this.lb_path.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lb_path.Name = "lb_path";
            this.lb_path.Size = new System.Drawing.Size(32, 17);
            this.lb_path.TabIndex = 2;
            this.lb_path.Text = "路径";
            // 
            // buttonUpdate
            // 
            this.buttonUpdate.Dock = System.Windows.Forms.DockStyle.Left;
            this.buttonUpdate.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonUpdate.Location = new System.Drawing.Point(636, 455);
            this.buttonUpdate.Margin = new System.Windows.Forms.Padding(4);
            this.buttonUpdate.Name = "buttonUpdate";
            this.buttonUpdate.Size = new System.Drawing.Size(69, 27);
            this.buttonUpdate.TabIndex = 5;
            this.buttonUpdate.Text = "更新";
            this.buttonUpdate.UseVisualStyleBackColor = true;
            this.buttonUpdate.Click += new System.EventHandler(this.button_Click);
            // 
            // lb_RunMessage
            // 
            this.lb_RunMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lb_RunMessage.AutoSize = true;
            this.lb_RunMessage.Location = new System.Drawing.Point(66, 263);
            this.lb_RunMessage.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lb_RunMessage.Name = "lb_RunMessage";
            this.lb_RunMessage.Size = new System.Drawing.Size(56, 17);
            this.lb_RunMessage.TabIndex = 3;
            this.lb_RunMessage.Text = "运行报文";
            // 
            // rtbRunByte
            // 
            this.rtbRunByte.ContextMenuStrip = this.contextMenuStrip2;
            this.rtbRunByte.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtbRunByte.Location = new System.Drawing.Point(130, 267);
            this.rtbRunByte.Margin = new System.Windows.Forms.Padding(4);
            this.rtbRunByte.Name = "rtbRunByte";
            this.rtbRunByte.Size = new System.Drawing.Size(498, 180);
            this.rtbRunByte.TabIndex = 7;
            this.rtbRunByte.Text = "";
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tSMIClear2});
            this.contextMenuStrip2.Name = "contextMenuStrip1";
            this.contextMenuStrip2.Size = new System.Drawing.Size(101, 26);
            // 
            // tSMIClear2
            // 
            this.tSMIClear2.Name = "tSMIClear2";
            this.tSMIClear2.Size = new System.Drawing.Size(100, 22);
            this.tSMIClear2.Text = "清空";
            this.tSMIClear2.Click += new System.EventHandler(this.ToolStripMenuItem_Click);
            // 
            // richTextBuffer
            // 
            this.richTextBuffer.ContextMenuStrip = this.contextMenuStrip1;
            this.richTextBuffer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBuffer.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.richTextBuffer.Location = new System.Drawing.Point(130, 102);
            this.richTextBuffer.Margin = new System.Windows.Forms.Padding(4);
            this.richTextBuffer.Name = "richTextBuffer";
            this.richTextBuffer.Size = new System.Drawing.Size(498, 157);
            this.richTextBuffer.TabIndex = 6;
            this.richTextBuffer.Text = "";
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tSMIClear1,
            this.tsmiExportStep});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(149, 48);
            // 
            // tSMIClear1
            // 
            this.tSMIClear1.Name = "tSMIClear1";
            this.tSMIClear1.Size = new System.Drawing.Size(148, 22);
            this.tSMIClear1.Text = "清空";
            this.tSMIClear1.Click += new System.EventHandler(this.ToolStripMenuItem_Click);
            // 
            // tsmiExportStep
            // 
            this.tsmiExportStep.Name = "tsmiExportStep";
            this.tsmiExportStep.Size = new System.Drawing.Size(148, 22);
            this.tsmiExportStep.Text = "导出烧录步骤";
            this.tsmiExportStep.Click += new System.EventHandler(this.ToolStripMenuItem_Click);
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Dock = System.Windows.Forms.DockStyle.Left;
            this.buttonBrowse.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonBrowse.Location = new System.Drawing.Point(636, 67);
            this.buttonBrowse.Margin = new System.Windows.Forms.Padding(4);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(69, 27);
            this.buttonBrowse.TabIndex = 4;
            this.buttonBrowse.Text = "浏览";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.button_Click);
            // 
            // textBoxFilePath
            // 
            this.textBoxFilePath.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxFilePath.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBoxFilePath.Location = new System.Drawing.Point(130, 67);
            this.textBoxFilePath.Margin = new System.Windows.Forms.Padding(4);
            this.textBoxFilePath.Name = "textBoxFilePath";
            this.textBoxFilePath.Size = new System.Drawing.Size(498, 26);
            this.textBoxFilePath.TabIndex = 8;
            // 
            // Cb_CertificateType
            // 
            this.Cb_CertificateType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Cb_CertificateType.AutoSize = true;
            this.Cb_CertificateType.Location = new System.Drawing.Point(47, 38);
            this.Cb_CertificateType.Margin = new System.Windows.Forms.Padding(4);
            this.Cb_CertificateType.Name = "Cb_CertificateType";
            this.Cb_CertificateType.Size = new System.Drawing.Size(75, 21);
            this.Cb_CertificateType.TabIndex = 0;
            this.Cb_CertificateType.Text = "证书类型";
            this.Cb_CertificateType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.Cb_CertificateType.UseVisualStyleBackColor = true;
            this.Cb_CertificateType.CheckedChanged += new System.EventHandler(this.checkBoxCertificateType_CheckedChanged);
            // 
            // txtCloseFocus
            // 
            this.txtCloseFocus.AutoSize = true;
            this.txtCloseFocus.Location = new System.Drawing.Point(635, 263);
            this.txtCloseFocus.Name = "txtCloseFocus";
            this.txtCloseFocus.Size = new System.Drawing.Size(0, 17);
            this.txtCloseFocus.TabIndex = 11;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.cb_showSpeed);
            this.panel2.Controls.Add(this.cb_showMessage);
            this.panel2.Controls.Add(this.Cb_ResetBaud);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(129, 454);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(500, 29);
            this.panel2.TabIndex = 14;
            // 
            // cb_showSpeed
            // 
            this.cb_showSpeed.AutoSize = true;
            this.cb_showSpeed.Checked = true;
            this.cb_showSpeed.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_showSpeed.Dock = System.Windows.Forms.DockStyle.Right;
            this.cb_showSpeed.Location = new System.Drawing.Point(215, 0);
            this.cb_showSpeed.Name = "cb_showSpeed";
            this.cb_showSpeed.Size = new System.Drawing.Size(99, 29);
            this.cb_showSpeed.TabIndex = 13;
            this.cb_showSpeed.Tag = "Speed";
            this.cb_showSpeed.Text = "显示运行速度";
            this.cb_showSpeed.UseVisualStyleBackColor = true;
            this.cb_showSpeed.CheckedChanged += new System.EventHandler(this.checkBoxVisibleControl_CheckedChanged_1);
            // 
            // cb_showMessage
            // 
            this.cb_showMessage.AutoSize = true;
            this.cb_showMessage.Checked = true;
            this.cb_showMessage.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cb_showMessage.Dock = System.Windows.Forms.DockStyle.Right;
            this.cb_showMessage.Location = new System.Drawing.Point(314, 0);
            this.cb_showMessage.Name = "cb_showMessage";
            this.cb_showMessage.Size = new System.Drawing.Size(99, 29);
            this.cb_showMessage.TabIndex = 12;
            this.cb_showMessage.Tag = "Message";
            this.cb_showMessage.Text = "显示运行报文";
            this.cb_showMessage.UseVisualStyleBackColor = true;
            this.cb_showMessage.CheckedChanged += new System.EventHandler(this.checkBoxVisibleControl_CheckedChanged_1);
            // 
            // Cb_ResetBaud
            // 
            this.Cb_ResetBaud.AutoSize = true;
            this.Cb_ResetBaud.Dock = System.Windows.Forms.DockStyle.Right;
            this.Cb_ResetBaud.Location = new System.Drawing.Point(413, 0);
            this.Cb_ResetBaud.Name = "Cb_ResetBaud";
            this.Cb_ResetBaud.Size = new System.Drawing.Size(87, 29);
            this.Cb_ResetBaud.TabIndex = 9;
            this.Cb_ResetBaud.Text = "重置波特率";
            this.Cb_ResetBaud.UseVisualStyleBackColor = true;
            this.Cb_ResetBaud.CheckedChanged += new System.EventHandler(this.checkBoxResetBaud_CheckedChanged);
            // 
            // lb_RunStep
            // 
            this.lb_RunStep.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lb_RunStep.AutoSize = true;
            this.lb_RunStep.Location = new System.Drawing.Point(66, 98);
            this.lb_RunStep.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lb_RunStep.Name = "lb_RunStep";
            this.lb_RunStep.Size = new System.Drawing.Size(56, 17);
            this.lb_RunStep.TabIndex = 3;
            this.lb_RunStep.Text = "操作步骤";
            // 
            // lbResut
            // 
            this.lbResut.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lbResut.AutoSize = true;
            this.lbResut.Location = new System.Drawing.Point(672, 172);
            this.lbResut.Name = "lbResut";
            this.lbResut.Size = new System.Drawing.Size(0, 17);
            this.lbResut.TabIndex = 10;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.comboBoxDeviceType);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(129, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(500, 57);
            this.panel1.TabIndex = 17;
            // 
            // comboBoxDeviceType
            // 
            this.comboBoxDeviceType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.comboBoxDeviceType.FormattingEnabled = true;
            this.comboBoxDeviceType.Location = new System.Drawing.Point(1, 31);
            this.comboBoxDeviceType.Margin = new System.Windows.Forms.Padding(4);
            this.comboBoxDeviceType.Name = "comboBoxDeviceType";
            this.comboBoxDeviceType.Size = new System.Drawing.Size(139, 25);
            this.comboBoxDeviceType.TabIndex = 1;
            this.comboBoxDeviceType.SelectedIndexChanged += new System.EventHandler(this.comboBoxDeviceType_SelectedIndexChanged);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.lb_ReceivedSpeed);
            this.panel3.Controls.Add(this.lb_SendSpeed);
            this.panel3.Controls.Add(this.lb_totalSpeed);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(129, 489);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(500, 25);
            this.panel3.TabIndex = 18;
            // 
            // lb_ReceivedSpeed
            // 
            this.lb_ReceivedSpeed.AutoSize = true;
            this.lb_ReceivedSpeed.Dock = System.Windows.Forms.DockStyle.Right;
            this.lb_ReceivedSpeed.Location = new System.Drawing.Point(275, 0);
            this.lb_ReceivedSpeed.Name = "lb_ReceivedSpeed";
            this.lb_ReceivedSpeed.Size = new System.Drawing.Size(83, 17);
            this.lb_ReceivedSpeed.TabIndex = 16;
            this.lb_ReceivedSpeed.Text = "接收速度:0ms";
            // 
            // lb_SendSpeed
            // 
            this.lb_SendSpeed.AutoSize = true;
            this.lb_SendSpeed.Dock = System.Windows.Forms.DockStyle.Right;
            this.lb_SendSpeed.Location = new System.Drawing.Point(358, 0);
            this.lb_SendSpeed.Name = "lb_SendSpeed";
            this.lb_SendSpeed.Size = new System.Drawing.Size(83, 17);
            this.lb_SendSpeed.TabIndex = 15;
            this.lb_SendSpeed.Text = "发送速度:0ms";
            // 
            // lb_totalSpeed
            // 
            this.lb_totalSpeed.AutoSize = true;
            this.lb_totalSpeed.Dock = System.Windows.Forms.DockStyle.Right;
            this.lb_totalSpeed.Location = new System.Drawing.Point(441, 0);
            this.lb_totalSpeed.Name = "lb_totalSpeed";
            this.lb_totalSpeed.Size = new System.Drawing.Size(59, 17);
            this.lb_totalSpeed.TabIndex = 16;
            this.lb_totalSpeed.Text = "速度:0ms";
            // 
            // btn_OpenOldVer
            // 
            this.btn_OpenOldVer.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.btn_OpenOldVer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btn_OpenOldVer.Location = new System.Drawing.Point(635, 33);
            this.btn_OpenOldVer.Name = "btn_OpenOldVer";
            this.btn_OpenOldVer.Size = new System.Drawing.Size(69, 27);
            this.btn_OpenOldVer.TabIndex = 2;
            this.btn_OpenOldVer.Text = "显示报文信息";
            this.btn_OpenOldVer.UseVisualStyleBackColor = true;
            this.btn_OpenOldVer.Click += new System.EventHandler(this.btn_OpenOldVer_Click);
            // 
            // timer1
            // 
            this.timer1.Interval = 5;
            // 
            // UC_UpdateProcess
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "UC_UpdateProcess";
            this.Size = new System.Drawing.Size(785, 517);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.contextMenuStrip2.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.CheckBox Cb_CertificateType;
        private System.Windows.Forms.ComboBox comboBoxDeviceType;
        private System.Windows.Forms.Label lb_path;
        private System.Windows.Forms.Label lb_RunStep;
        private System.Windows.Forms.Label lb_RunMessage;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.Button buttonUpdate;
        private System.Windows.Forms.RichTextBox richTextBuffer;
        private System.Windows.Forms.RichTextBox rtbRunByte;
        private System.Windows.Forms.TextBox textBoxFilePath;
        public System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem tSMIClear1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip2;
        private System.Windows.Forms.ToolStripMenuItem tSMIClear2;
        private System.Windows.Forms.CheckBox Cb_ResetBaud;
        private System.Windows.Forms.Label lbResut;
        private System.Windows.Forms.Label txtCloseFocus;
        private System.Windows.Forms.ToolStripMenuItem tsmiExportStep;
        private System.Windows.Forms.CheckBox cb_showMessage;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label lb_SendSpeed;
        private System.Windows.Forms.Label lb_ReceivedSpeed;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lb_totalSpeed;
        private System.Windows.Forms.CheckBox cb_showSpeed;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Button btn_OpenOldVer;
    }
}
