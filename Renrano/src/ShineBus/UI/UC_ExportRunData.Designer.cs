namespace ShineBus.UI
{
    partial class UC_ExportRunData
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cb_delete = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btn_delete = new System.Windows.Forms.Button();
            this.tb_deletemonth = new System.Windows.Forms.TextBox();
            this.gb_IsRecord = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.textBox_intervalTime = new System.Windows.Forms.TextBox();
            this.CbisRecord = new System.Windows.Forms.CheckBox();
            this.btn_export = new System.Windows.Forms.Button();
            this.btnSearch = new System.Windows.Forms.Button();
            this.lv_DialogueContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.滚动到最新ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.复制ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.nud_hour = new System.Windows.Forms.NumericUpDown();
            this.ck_time = new System.Windows.Forms.CheckBox();
            this.dtp_dateTime = new System.Windows.Forms.DateTimePicker();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.nud_minutes = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.label_OutPut = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.lb_result = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.checkBox_SN = new System.Windows.Forms.CheckBox();
            this.label_outSNResult = new System.Windows.Forms.Label();
            this.comboBox_SNList = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.label8 = new System.Windows.Forms.Label();
            this.uC_History1 = new Renrano.Component.UC.UC_History();
            this.groupBox1.SuspendLayout();
            this.gb_IsRecord.SuspendLayout();
            this.lv_DialogueContextMenu.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nud_hour)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_minutes)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cb_delete);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.btn_delete);
            this.groupBox1.Controls.Add(this.tb_deletemonth);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(3, 108);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(221, 82);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "删除历史数据";
            // 
            // cb_delete
            // 
            this.cb_delete.AutoSize = true;
            this.cb_delete.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cb_delete.Location = new System.Drawing.Point(16, 23);
            this.cb_delete.Name = "cb_delete";
            this.cb_delete.Size = new System.Drawing.Size(99, 21);
            this.cb_delete.TabIndex = 3;
            this.cb_delete.Text = "删除历史数据";
            this.cb_delete.UseVisualStyleBackColor = true;
            this.cb_delete.CheckedChanged += new System.EventHandler(this.cb_delete_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(12, 48);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 17);
            this.label2.TabIndex = 0;
            this.label2.Text = "几月之前";
            // 
            // btn_delete
            // 
            this.btn_delete.Enabled = false;
            this.btn_delete.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_delete.Location = new System.Drawing.Point(146, 42);
            this.btn_delete.Name = "btn_delete";
            this.btn_delete.Size = new System.Drawing.Size(53, 29);
            this.btn_delete.TabIndex = 2;
            this.btn_delete.Text = "删除";
            this.btn_delete.UseVisualStyleBackColor = true;
            this.btn_delete.Click += new System.EventHandler(this.btn_delete_Click);
            // 
            // tb_deletemonth
            // 
            this.tb_deletemonth.Enabled = false;
            this.tb_deletemonth.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tb_deletemonth.Location = new System.Drawing.Point(90, 44);
            this.tb_deletemonth.Name = "tb_deletemonth";
            this.tb_deletemonth.Size = new System.Drawing.Size(45, 23);
            this.tb_deletemonth.TabIndex = 4;
            this.tb_deletemonth.Text = "1";
            // 
            // gb_IsRecord
            // 
            this.gb_IsRecord.Controls.Add(this.label6);
            this.gb_IsRecord.Controls.Add(this.textBox_intervalTime);
            this.gb_IsRecord.Controls.Add(this.CbisRecord);
            this.gb_IsRecord.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gb_IsRecord.Location = new System.Drawing.Point(3, 196);
            this.gb_IsRecord.Name = "gb_IsRecord";
            this.gb_IsRecord.Size = new System.Drawing.Size(221, 82);
            this.gb_IsRecord.TabIndex = 8;
            this.gb_IsRecord.TabStop = false;
            this.gb_IsRecord.Text = "记录运行数据";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label6.Location = new System.Drawing.Point(10, 45);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(56, 17);
            this.label6.TabIndex = 12;
            this.label6.Text = "记录间隔";
            // 
            // textBox_intervalTime
            // 
            this.textBox_intervalTime.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBox_intervalTime.Location = new System.Drawing.Point(77, 41);
            this.textBox_intervalTime.Name = "textBox_intervalTime";
            this.textBox_intervalTime.Size = new System.Drawing.Size(43, 23);
            this.textBox_intervalTime.TabIndex = 13;
            this.textBox_intervalTime.Text = "30";
            this.textBox_intervalTime.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            // 
            // CbisRecord
            // 
            this.CbisRecord.AutoSize = true;
            this.CbisRecord.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.CbisRecord.Location = new System.Drawing.Point(13, 20);
            this.CbisRecord.Name = "CbisRecord";
            this.CbisRecord.Size = new System.Drawing.Size(123, 21);
            this.CbisRecord.TabIndex = 1;
            this.CbisRecord.Text = "是否记录运行数据";
            this.CbisRecord.UseVisualStyleBackColor = true;
            this.CbisRecord.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // btn_export
            // 
            this.btn_export.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btn_export.Location = new System.Drawing.Point(0, 57);
            this.btn_export.Name = "btn_export";
            this.btn_export.Size = new System.Drawing.Size(215, 29);
            this.btn_export.TabIndex = 11;
            this.btn_export.Text = "导出当天记录";
            this.btn_export.UseVisualStyleBackColor = true;
            this.btn_export.Click += new System.EventHandler(this.button1_Click);
            // 
            // btnSearch
            // 
            this.btnSearch.Location = new System.Drawing.Point(0, 22);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(215, 29);
            this.btnSearch.TabIndex = 9;
            this.btnSearch.Text = "查询当天记录数量";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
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
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.SystemColors.Control;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.groupBox2, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.gb_IsRecord, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.groupBox1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label_OutPut, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.groupBox3, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 6;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 105F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 88F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 88F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 107F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 132F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(227, 594);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.nud_hour);
            this.groupBox2.Controls.Add(this.ck_time);
            this.groupBox2.Controls.Add(this.dtp_dateTime);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.nud_minutes);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Location = new System.Drawing.Point(3, 284);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(221, 101);
            this.groupBox2.TabIndex = 7;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "当天记录数量";
            // 
            // nud_hour
            // 
            this.nud_hour.Location = new System.Drawing.Point(94, 56);
            this.nud_hour.Maximum = new decimal(new int[] {
            24,
            0,
            0,
            0});
            this.nud_hour.Name = "nud_hour";
            this.nud_hour.Size = new System.Drawing.Size(41, 23);
            this.nud_hour.TabIndex = 5;
            this.nud_hour.Tag = "time1";
            this.nud_hour.ValueChanged += new System.EventHandler(this.nud_hour_ValueChanged);
            // 
            // ck_time
            // 
            this.ck_time.AutoSize = true;
            this.ck_time.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ck_time.Location = new System.Drawing.Point(5, 59);
            this.ck_time.Name = "ck_time";
            this.ck_time.Size = new System.Drawing.Size(54, 21);
            this.ck_time.TabIndex = 3;
            this.ck_time.Text = "时分:";
            this.ck_time.UseVisualStyleBackColor = true;
            // 
            // dtp_dateTime
            // 
            this.dtp_dateTime.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.dtp_dateTime.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.dtp_dateTime.Location = new System.Drawing.Point(68, 23);
            this.dtp_dateTime.Name = "dtp_dateTime";
            this.dtp_dateTime.Size = new System.Drawing.Size(143, 23);
            this.dtp_dateTime.TabIndex = 1;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(154, 59);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(20, 17);
            this.label5.TabIndex = 0;
            this.label5.Text = "分";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(65, 59);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(20, 17);
            this.label4.TabIndex = 0;
            this.label4.Text = "时";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(32, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "日期";
            // 
            // nud_minutes
            // 
            this.nud_minutes.Location = new System.Drawing.Point(178, 56);
            this.nud_minutes.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.nud_minutes.Name = "nud_minutes";
            this.nud_minutes.Size = new System.Drawing.Size(34, 23);
            this.nud_minutes.TabIndex = 5;
            this.nud_minutes.Tag = "time2";
            this.nud_minutes.ValueChanged += new System.EventHandler(this.nud_hour_ValueChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(143, 58);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(11, 17);
            this.label3.TabIndex = 0;
            this.label3.Text = ":";
            // 
            // label_OutPut
            // 
            this.label_OutPut.AutoSize = true;
            this.label_OutPut.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.label_OutPut.Location = new System.Drawing.Point(3, 520);
            this.label_OutPut.Name = "label_OutPut";
            this.label_OutPut.Size = new System.Drawing.Size(0, 17);
            this.label_OutPut.TabIndex = 10;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.lb_result);
            this.groupBox3.Controls.Add(this.btnSearch);
            this.groupBox3.Controls.Add(this.btn_export);
            this.groupBox3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox3.Location = new System.Drawing.Point(3, 391);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(221, 126);
            this.groupBox3.TabIndex = 11;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "查询当天记录";
            // 
            // lb_result
            // 
            this.lb_result.AutoSize = true;
            this.lb_result.ForeColor = System.Drawing.Color.Blue;
            this.lb_result.Location = new System.Drawing.Point(133, 102);
            this.lb_result.Name = "lb_result";
            this.lb_result.Size = new System.Drawing.Size(0, 17);
            this.lb_result.TabIndex = 17;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.checkBox_SN);
            this.panel1.Controls.Add(this.label_outSNResult);
            this.panel1.Controls.Add(this.comboBox_SNList);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(221, 99);
            this.panel1.TabIndex = 12;
            // 
            // checkBox_SN
            // 
            this.checkBox_SN.AutoSize = true;
            this.checkBox_SN.Location = new System.Drawing.Point(55, 49);
            this.checkBox_SN.Name = "checkBox_SN";
            this.checkBox_SN.Size = new System.Drawing.Size(116, 21);
            this.checkBox_SN.TabIndex = 16;
            this.checkBox_SN.Text = "是否启用查询SN";
            this.checkBox_SN.UseVisualStyleBackColor = true;
            this.checkBox_SN.CheckedChanged += new System.EventHandler(this.checkBox_SN_CheckedChanged);
            // 
            // label_outSNResult
            // 
            this.label_outSNResult.AutoSize = true;
            this.label_outSNResult.ForeColor = System.Drawing.Color.Red;
            this.label_outSNResult.Location = new System.Drawing.Point(21, 76);
            this.label_outSNResult.Name = "label_outSNResult";
            this.label_outSNResult.Size = new System.Drawing.Size(0, 17);
            this.label_outSNResult.TabIndex = 17;
            // 
            // comboBox_SNList
            // 
            this.comboBox_SNList.FormattingEnabled = true;
            this.comboBox_SNList.Location = new System.Drawing.Point(53, 13);
            this.comboBox_SNList.Name = "comboBox_SNList";
            this.comboBox_SNList.Size = new System.Drawing.Size(131, 25);
            this.comboBox_SNList.TabIndex = 15;
            this.comboBox_SNList.SelectedIndexChanged += new System.EventHandler(this.comboBox_SNList_SelectedIndexChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(15, 17);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(25, 17);
            this.label7.TabIndex = 14;
            this.label7.Text = "SN";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tableLayoutPanel1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.uC_History1);
            this.splitContainer1.Size = new System.Drawing.Size(1422, 594);
            this.splitContainer1.SplitterDistance = 227;
            this.splitContainer1.TabIndex = 2;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.ForeColor = System.Drawing.Color.Red;
            this.label8.Location = new System.Drawing.Point(2, 102);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(0, 17);
            this.label8.TabIndex = 18;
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
            this.uC_History1.SelecteDateMode = Renrano.Core.DataModel.SelecteDateMode.Six_Months;
            this.uC_History1.Size = new System.Drawing.Size(1191, 594);
            this.uC_History1.TabIndex = 0;
            this.uC_History1.WhereSQL = null;
            // 
            // UC_ExportRunData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Name = "UC_ExportRunData";
            this.Size = new System.Drawing.Size(1422, 594);
            this.Load += new System.EventHandler(this.UC_CommunicationDialogue_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.gb_IsRecord.ResumeLayout(false);
            this.gb_IsRecord.PerformLayout();
            this.lv_DialogueContextMenu.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nud_hour)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nud_minutes)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
