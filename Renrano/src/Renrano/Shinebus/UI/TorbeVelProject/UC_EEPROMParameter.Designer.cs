namespace Renrano.Shinebus.UI.TorbeVelProject
{
    partial class UC_EEPROMParameter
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

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UC_EEPROMParameter));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.toolStripTextBoxCMD = new System.Windows.Forms.Label();
            this.Menu_MoreCols = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMI_State = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMI_ST = new System.Windows.Forms.ToolStripMenuItem();
            this.tSMI_ET = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_DataAnalysis = new System.Windows.Forms.ToolStripMenuItem();
            this.imgLs_SequenceList = new System.Windows.Forms.ImageList(this.components);
            this.toolTiplist = new System.Windows.Forms.ToolTip(this.components);
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.pl_SelectContent = new System.Windows.Forms.FlowLayoutPanel();
            this.button_ReadSafetyParameter = new System.Windows.Forms.Button();
            this.label_output = new System.Windows.Forms.Label();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.tstxt_searchContent = new System.Windows.Forms.ToolStripTextBox();
            this.tsbtn_search = new System.Windows.Forms.Button();
            this.checkBox_allSelect = new System.Windows.Forms.CheckBox();
            this.cb_country = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.toolStripTextBox = new System.Windows.Forms.Label();
            this.pl_totalname = new System.Windows.Forms.Panel();
            this.gb_ConfigList = new System.Windows.Forms.GroupBox();
            this.Tree_Menu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.Tree_Menu_Ref = new System.Windows.Forms.ToolStripMenuItem();
            this.导出文档ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_partData = new System.Windows.Forms.ToolStripMenuItem();
            this.导出文档PDFToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_Export = new System.Windows.Forms.ToolStripMenuItem();
            this.treeGridView1 = new ExpandableGridView.TreeGridView();
            this.Menu_Clone = new System.Windows.Forms.ToolStripMenuItem();
            this.spc_Layout = new System.Windows.Forms.SplitContainer();
            this.imgLs_SequenceListTree = new System.Windows.Forms.ImageList(this.components);
            this.dgv_ExperRecordMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.Menu_Refreah = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_Select = new System.Windows.Forms.ToolStripMenuItem();
            this.Menu_UnSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.Menu_Del = new System.Windows.Forms.ToolStripMenuItem();
            this.uC_ParameterDgv = new ShineBus.UI.UC_ParameterDgv();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.pl_SelectContent.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.gb_ConfigList.SuspendLayout();
            this.Tree_Menu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Layout)).BeginInit();
            this.spc_Layout.SuspendLayout();
            this.dgv_ExperRecordMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripTextBoxCMD
            // 
            this.toolStripTextBoxCMD.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.toolStripTextBoxCMD.AutoSize = true;
            this.toolStripTextBoxCMD.Location = new System.Drawing.Point(816, 19);
            this.toolStripTextBoxCMD.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.toolStripTextBoxCMD.Name = "toolStripTextBoxCMD";
            this.toolStripTextBoxCMD.Size = new System.Drawing.Size(0, 12);
            this.toolStripTextBoxCMD.TabIndex = 0;
            // 
            // Menu_MoreCols
            // 
            this.Menu_MoreCols.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tSMI_State,
            this.tSMI_ST,
            this.tSMI_ET});
            this.Menu_MoreCols.Name = "Menu_MoreCols";
            this.Menu_MoreCols.Size = new System.Drawing.Size(142, 22);
            this.Menu_MoreCols.Text = "选择列...";
            // 
            // tSMI_State
            // 
            this.tSMI_State.Name = "tSMI_State";
            this.tSMI_State.Size = new System.Drawing.Size(118, 22);
            this.tSMI_State.Text = "状态";
            // 
            // tSMI_ST
            // 
            this.tSMI_ST.Name = "tSMI_ST";
            this.tSMI_ST.Size = new System.Drawing.Size(118, 22);
            this.tSMI_ST.Text = "开始时间";
            // 
            // tSMI_ET
            // 
            this.tSMI_ET.Name = "tSMI_ET";
            this.tSMI_ET.Size = new System.Drawing.Size(118, 22);
            this.tSMI_ET.Text = "结束时间";
            // 
            // Menu_DataAnalysis
            // 
            this.Menu_DataAnalysis.Name = "Menu_DataAnalysis";
            this.Menu_DataAnalysis.Size = new System.Drawing.Size(142, 22);
            this.Menu_DataAnalysis.Text = "数据解析";
            // 
            // imgLs_SequenceList
            // 
            this.imgLs_SequenceList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgLs_SequenceList.ImageStream")));
            this.imgLs_SequenceList.TransparentColor = System.Drawing.Color.Transparent;
            this.imgLs_SequenceList.Images.SetKeyName(0, "开始 .png");
            this.imgLs_SequenceList.Images.SetKeyName(1, "报表.png");
            this.imgLs_SequenceList.Images.SetKeyName(2, "实时积分图.png");
            this.imgLs_SequenceList.Images.SetKeyName(3, "数据处理图.png");
            this.imgLs_SequenceList.Images.SetKeyName(4, "序列.png");
            this.imgLs_SequenceList.Images.SetKeyName(5, "运行图.png");
            this.imgLs_SequenceList.Images.SetKeyName(6, "angle_down.png");
            this.imgLs_SequenceList.Images.SetKeyName(7, "angle_up.png");
            this.imgLs_SequenceList.Images.SetKeyName(8, "download.png");
            this.imgLs_SequenceList.Images.SetKeyName(9, "edit.png");
            this.imgLs_SequenceList.Images.SetKeyName(10, "folder_open.png");
            this.imgLs_SequenceList.Images.SetKeyName(11, "plus_circle.png");
            this.imgLs_SequenceList.Images.SetKeyName(12, "reply.png");
            this.imgLs_SequenceList.Images.SetKeyName(13, "reply_all.png");
            this.imgLs_SequenceList.Images.SetKeyName(14, "save.png");
            this.imgLs_SequenceList.Images.SetKeyName(15, "times_circle.png");
            this.imgLs_SequenceList.Images.SetKeyName(16, "trash_alt.png");
            this.imgLs_SequenceList.Images.SetKeyName(17, "chevron_down.png");
            this.imgLs_SequenceList.Images.SetKeyName(18, "chevron_left.png");
            this.imgLs_SequenceList.Images.SetKeyName(19, "chevron_right.png");
            this.imgLs_SequenceList.Images.SetKeyName(20, "chevron_up.png");
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Margin = new System.Windows.Forms.Padding(4);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tableLayoutPanel3);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.gb_ConfigList);
            this.splitContainer1.Size = new System.Drawing.Size(1063, 608);
            this.splitContainer1.SplitterDistance = 89;
            this.splitContainer1.SplitterWidth = 6;
            this.splitContainer1.TabIndex = 8;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 1;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel3.Controls.Add(this.pl_SelectContent, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.pl_totalname, 0, 0);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(4);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 2;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.70787F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 66.29214F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(1063, 89);
            this.tableLayoutPanel3.TabIndex = 3;
            // 
            // pl_SelectContent
            // 
            this.pl_SelectContent.Controls.Add(this.button_ReadSafetyParameter);
            this.pl_SelectContent.Controls.Add(this.label_output);
            this.pl_SelectContent.Controls.Add(this.toolStrip2);
            this.pl_SelectContent.Controls.Add(this.tsbtn_search);
            this.pl_SelectContent.Controls.Add(this.checkBox_allSelect);
            this.pl_SelectContent.Controls.Add(this.cb_country);
            this.pl_SelectContent.Controls.Add(this.label1);
            this.pl_SelectContent.Controls.Add(this.toolStripTextBox);
            this.pl_SelectContent.Controls.Add(this.toolStripTextBoxCMD);
            this.pl_SelectContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pl_SelectContent.Location = new System.Drawing.Point(4, 34);
            this.pl_SelectContent.Margin = new System.Windows.Forms.Padding(4);
            this.pl_SelectContent.Name = "pl_SelectContent";
            this.pl_SelectContent.Size = new System.Drawing.Size(1055, 51);
            this.pl_SelectContent.TabIndex = 1;
            // 
            // button_ReadSafetyParameter
            // 
            this.button_ReadSafetyParameter.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.button_ReadSafetyParameter.BackColor = System.Drawing.Color.DodgerBlue;
            this.button_ReadSafetyParameter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button_ReadSafetyParameter.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button_ReadSafetyParameter.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.button_ReadSafetyParameter.Location = new System.Drawing.Point(4, 11);
            this.button_ReadSafetyParameter.Margin = new System.Windows.Forms.Padding(4);
            this.button_ReadSafetyParameter.Name = "button_ReadSafetyParameter";
            this.button_ReadSafetyParameter.Size = new System.Drawing.Size(76, 29);
            this.button_ReadSafetyParameter.TabIndex = 5;
            this.button_ReadSafetyParameter.Text = "读取参数";
            this.button_ReadSafetyParameter.UseVisualStyleBackColor = false;
            this.button_ReadSafetyParameter.Click += new System.EventHandler(this.btn_OneReadClick);
            // 
            // label_output
            // 
            this.label_output.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label_output.AutoSize = true;
            this.label_output.Location = new System.Drawing.Point(88, 19);
            this.label_output.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label_output.Name = "label_output";
            this.label_output.Size = new System.Drawing.Size(0, 12);
            this.label_output.TabIndex = 6;
            // 
            // toolStrip2
            // 
            this.toolStrip2.BackColor = System.Drawing.SystemColors.Control;
            this.toolStrip2.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip2.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.tstxt_searchContent});
            this.toolStrip2.Location = new System.Drawing.Point(92, 0);
            this.toolStrip2.MinimumSize = new System.Drawing.Size(0, 51);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Size = new System.Drawing.Size(215, 51);
            this.toolStrip2.TabIndex = 2;
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(70, 48);
            this.toolStripLabel1.Text = "   Looking:";
            this.toolStripLabel1.Click += new System.EventHandler(this.SearchBtnClick);
            // 
            // tstxt_searchContent
            // 
            this.tstxt_searchContent.BackColor = System.Drawing.SystemColors.Control;
            this.tstxt_searchContent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tstxt_searchContent.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            this.tstxt_searchContent.Name = "tstxt_searchContent";
            this.tstxt_searchContent.Size = new System.Drawing.Size(140, 51);
            // 
            // tsbtn_search
            // 
            this.tsbtn_search.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.tsbtn_search.BackColor = System.Drawing.Color.DodgerBlue;
            this.tsbtn_search.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.tsbtn_search.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tsbtn_search.ForeColor = System.Drawing.Color.White;
            this.tsbtn_search.Location = new System.Drawing.Point(310, 11);
            this.tsbtn_search.Name = "tsbtn_search";
            this.tsbtn_search.Size = new System.Drawing.Size(76, 29);
            this.tsbtn_search.TabIndex = 8;
            this.tsbtn_search.Text = "查找";
            this.tsbtn_search.UseVisualStyleBackColor = true;
            // 
            // checkBox_allSelect
            // 
            this.checkBox_allSelect.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.checkBox_allSelect.AutoSize = true;
            this.checkBox_allSelect.Location = new System.Drawing.Point(393, 17);
            this.checkBox_allSelect.Margin = new System.Windows.Forms.Padding(4);
            this.checkBox_allSelect.Name = "checkBox_allSelect";
            this.checkBox_allSelect.Size = new System.Drawing.Size(108, 16);
            this.checkBox_allSelect.TabIndex = 7;
            this.checkBox_allSelect.Text = "全选(用于打印)";
            this.checkBox_allSelect.UseVisualStyleBackColor = true;
            this.checkBox_allSelect.Click += new System.EventHandler(this.checkBox_allSelectPrint_CheckedChanged);
            // 
            // cb_country
            // 
            this.cb_country.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.cb_country.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cb_country.FormattingEnabled = true;
            this.cb_country.Location = new System.Drawing.Point(509, 13);
            this.cb_country.Margin = new System.Windows.Forms.Padding(4);
            this.cb_country.Name = "cb_country";
            this.cb_country.Size = new System.Drawing.Size(215, 25);
            this.cb_country.TabIndex = 3;
            this.cb_country.Visible = false;
            this.cb_country.SelectedValueChanged += new System.EventHandler(this.cb_country_SelectedValueChanged);
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(732, 17);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(68, 17);
            this.label1.TabIndex = 4;
            this.label1.Text = "   Country:";
            this.label1.Visible = false;
            // 
            // toolStripTextBox
            // 
            this.toolStripTextBox.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.toolStripTextBox.AutoSize = true;
            this.toolStripTextBox.Location = new System.Drawing.Point(808, 19);
            this.toolStripTextBox.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.toolStripTextBox.Name = "toolStripTextBox";
            this.toolStripTextBox.Size = new System.Drawing.Size(0, 12);
            this.toolStripTextBox.TabIndex = 1;
            // 
            // pl_totalname
            // 
            this.pl_totalname.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pl_totalname.Location = new System.Drawing.Point(4, 4);
            this.pl_totalname.Margin = new System.Windows.Forms.Padding(4);
            this.pl_totalname.Name = "pl_totalname";
            this.pl_totalname.Size = new System.Drawing.Size(1055, 22);
            this.pl_totalname.TabIndex = 3;
            // 
            // gb_ConfigList
            // 
            this.gb_ConfigList.Controls.Add(this.uC_ParameterDgv);
            this.gb_ConfigList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gb_ConfigList.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.gb_ConfigList.Location = new System.Drawing.Point(0, 0);
            this.gb_ConfigList.Margin = new System.Windows.Forms.Padding(4);
            this.gb_ConfigList.Name = "gb_ConfigList";
            this.gb_ConfigList.Padding = new System.Windows.Forms.Padding(4);
            this.gb_ConfigList.Size = new System.Drawing.Size(1063, 513);
            this.gb_ConfigList.TabIndex = 6;
            this.gb_ConfigList.TabStop = false;
            this.gb_ConfigList.Text = "para";
            // 
            // Tree_Menu
            // 
            this.Tree_Menu.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Tree_Menu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Tree_Menu_Ref,
            this.导出文档ToolStripMenuItem,
            this.toolStripMenuItem_partData,
            this.导出文档PDFToolStripMenuItem});
            this.Tree_Menu.Name = "contextMenuStripTreeView";
            this.Tree_Menu.Size = new System.Drawing.Size(183, 92);
            // 
            // Tree_Menu_Ref
            // 
            this.Tree_Menu_Ref.Name = "Tree_Menu_Ref";
            this.Tree_Menu_Ref.Size = new System.Drawing.Size(182, 22);
            this.Tree_Menu_Ref.Tag = "Refresh";
            this.Tree_Menu_Ref.Text = "刷新";
            // 
            // 导出文档ToolStripMenuItem
            // 
            this.导出文档ToolStripMenuItem.Name = "导出文档ToolStripMenuItem";
            this.导出文档ToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.导出文档ToolStripMenuItem.Text = "导出全部参数(.CSV)";
            this.导出文档ToolStripMenuItem.Click += new System.EventHandler(this.ExportExcelFile);
            // 
            // toolStripMenuItem_partData
            // 
            this.toolStripMenuItem_partData.Name = "toolStripMenuItem_partData";
            this.toolStripMenuItem_partData.Size = new System.Drawing.Size(182, 22);
            this.toolStripMenuItem_partData.Text = "导出筛选数据(.CSV)";
            this.toolStripMenuItem_partData.Click += new System.EventHandler(this.toolStripMenuItem_partData_Click);
            // 
            // 导出文档PDFToolStripMenuItem
            // 
            this.导出文档PDFToolStripMenuItem.Name = "导出文档PDFToolStripMenuItem";
            this.导出文档PDFToolStripMenuItem.Size = new System.Drawing.Size(182, 22);
            this.导出文档PDFToolStripMenuItem.Text = "导出文档(.PDF)";
            this.导出文档PDFToolStripMenuItem.Click += new System.EventHandler(this.导出文档PDFToolStripMenuItem_Click);
            // 
            // Menu_Export
            // 
            this.Menu_Export.Name = "Menu_Export";
            this.Menu_Export.Size = new System.Drawing.Size(142, 22);
            this.Menu_Export.Text = "导出";
            // 
            // treeGridView1
            // 
            this.treeGridView1.AllowUserToAddRows = false;
            this.treeGridView1.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 10F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.treeGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("宋体", 10F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.treeGridView1.DefaultCellStyle = dataGridViewCellStyle2;
            this.treeGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeGridView1.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.treeGridView1.ImageList = null;
            this.treeGridView1.Location = new System.Drawing.Point(0, 0);
            this.treeGridView1.Name = "treeGridView1";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("宋体", 10F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.treeGridView1.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.treeGridView1.Size = new System.Drawing.Size(1063, 608);
            this.treeGridView1.TabIndex = 6;
            // 
            // Menu_Clone
            // 
            this.Menu_Clone.Name = "Menu_Clone";
            this.Menu_Clone.Size = new System.Drawing.Size(142, 22);
            this.Menu_Clone.Tag = "Clone";
            this.Menu_Clone.Text = "复制并粘帖";
            // 
            // spc_Layout
            // 
            this.spc_Layout.BackColor = System.Drawing.Color.Gainsboro;
            this.spc_Layout.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.spc_Layout.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.spc_Layout.Location = new System.Drawing.Point(75, 360);
            this.spc_Layout.Margin = new System.Windows.Forms.Padding(4);
            this.spc_Layout.Name = "spc_Layout";
            // 
            // spc_Layout.Panel1
            // 
            this.spc_Layout.Panel1.BackColor = System.Drawing.Color.White;
            this.spc_Layout.Panel1MinSize = 180;
            // 
            // spc_Layout.Panel2
            // 
            this.spc_Layout.Panel2.BackColor = System.Drawing.Color.White;
            this.spc_Layout.Size = new System.Drawing.Size(1163, 224);
            this.spc_Layout.SplitterDistance = 200;
            this.spc_Layout.SplitterWidth = 2;
            this.spc_Layout.TabIndex = 7;
            // 
            // imgLs_SequenceListTree
            // 
            this.imgLs_SequenceListTree.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgLs_SequenceListTree.ImageStream")));
            this.imgLs_SequenceListTree.TransparentColor = System.Drawing.Color.Transparent;
            this.imgLs_SequenceListTree.Images.SetKeyName(0, "folder_open.png");
            // 
            // dgv_ExperRecordMenu
            // 
            this.dgv_ExperRecordMenu.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.dgv_ExperRecordMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Menu_Refreah,
            this.Menu_Select,
            this.Menu_UnSelect,
            this.toolStripSeparator1,
            this.Menu_Del,
            this.Menu_Clone,
            this.Menu_Export,
            this.Menu_MoreCols,
            this.Menu_DataAnalysis});
            this.dgv_ExperRecordMenu.Name = "dgv_ExperRecordMenu";
            this.dgv_ExperRecordMenu.Size = new System.Drawing.Size(143, 186);
            // 
            // Menu_Refreah
            // 
            this.Menu_Refreah.Name = "Menu_Refreah";
            this.Menu_Refreah.Size = new System.Drawing.Size(142, 22);
            this.Menu_Refreah.Text = "刷新列表数据";
            // 
            // Menu_Select
            // 
            this.Menu_Select.Name = "Menu_Select";
            this.Menu_Select.Size = new System.Drawing.Size(142, 22);
            this.Menu_Select.Text = "勾选记录";
            // 
            // Menu_UnSelect
            // 
            this.Menu_UnSelect.Name = "Menu_UnSelect";
            this.Menu_UnSelect.Size = new System.Drawing.Size(142, 22);
            this.Menu_UnSelect.Text = "取消勾选";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(139, 6);
            // 
            // Menu_Del
            // 
            this.Menu_Del.Name = "Menu_Del";
            this.Menu_Del.Size = new System.Drawing.Size(142, 22);
            this.Menu_Del.Text = "删除选中记录";
            // 
            // uC_ParameterDgv
            // 
            this.uC_ParameterDgv.Bl_SequenceRunStates = null;
            this.uC_ParameterDgv.ContextMenuStrip = this.Tree_Menu;
            this.uC_ParameterDgv.CurrentRowIndex = 0;
            this.uC_ParameterDgv.Devicer = null;
            this.uC_ParameterDgv.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uC_ParameterDgv.Downloader = null;
            this.uC_ParameterDgv.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.uC_ParameterDgv.Location = new System.Drawing.Point(4, 22);
            this.uC_ParameterDgv.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.uC_ParameterDgv.Name = "uC_ParameterDgv";
            this.uC_ParameterDgv.Size = new System.Drawing.Size(1055, 487);
            this.uC_ParameterDgv.TabIndex = 0;
            // 
            // UC_EEPROMParameter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.treeGridView1);
            this.Controls.Add(this.spc_Layout);
            this.Name = "UC_EEPROMParameter";
            this.Size = new System.Drawing.Size(1063, 608);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.pl_SelectContent.ResumeLayout(false);
            this.pl_SelectContent.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.gb_ConfigList.ResumeLayout(false);
            this.Tree_Menu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Layout)).EndInit();
            this.spc_Layout.ResumeLayout(false);
            this.dgv_ExperRecordMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label toolStripTextBoxCMD;
        private System.Windows.Forms.ToolStripMenuItem Menu_MoreCols;
        private System.Windows.Forms.ToolStripMenuItem tSMI_State;
        private System.Windows.Forms.ToolStripMenuItem tSMI_ST;
        private System.Windows.Forms.ToolStripMenuItem tSMI_ET;
        private System.Windows.Forms.ToolStripMenuItem Menu_DataAnalysis;
        private System.Windows.Forms.ImageList imgLs_SequenceList;
        private System.Windows.Forms.ToolTip toolTiplist;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.FlowLayoutPanel pl_SelectContent;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripTextBox tstxt_searchContent;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cb_country;
        private System.Windows.Forms.Button button_ReadSafetyParameter;
        private System.Windows.Forms.CheckBox checkBox_allSelect;
        private System.Windows.Forms.Label label_output;
        private System.Windows.Forms.Panel pl_totalname;
        private System.Windows.Forms.Label toolStripTextBox;
        private System.Windows.Forms.GroupBox gb_ConfigList;
        private ShineBus.UI.UC_ParameterDgv uC_ParameterDgv;
        private System.Windows.Forms.ContextMenuStrip Tree_Menu;
        private System.Windows.Forms.ToolStripMenuItem Tree_Menu_Ref;
        private System.Windows.Forms.ToolStripMenuItem 导出文档ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 导出文档PDFToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem Menu_Export;
        private ExpandableGridView.TreeGridView treeGridView1;
        private System.Windows.Forms.ToolStripMenuItem Menu_Clone;
        private System.Windows.Forms.SplitContainer spc_Layout;
        private System.Windows.Forms.ImageList imgLs_SequenceListTree;
        private System.Windows.Forms.ContextMenuStrip dgv_ExperRecordMenu;
        private System.Windows.Forms.ToolStripMenuItem Menu_Refreah;
        private System.Windows.Forms.ToolStripMenuItem Menu_Select;
        private System.Windows.Forms.ToolStripMenuItem Menu_UnSelect;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem Menu_Del;
        private System.Windows.Forms.Button tsbtn_search;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_partData;
    }
}
