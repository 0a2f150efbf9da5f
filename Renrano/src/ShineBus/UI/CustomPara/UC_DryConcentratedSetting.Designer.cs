namespace ShineBus.UI.CustomPara
{
    partial class UC_DryConcentratedSetting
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UC_DryConcentratedSetting));
            this.miniToolStrip = new System.Windows.Forms.ToolStrip();
            this.tlS_Tools = new System.Windows.Forms.ToolStrip();
            this.toolStripButton_showExportModual = new System.Windows.Forms.ToolStripButton();
            this.tlBtn_Open = new System.Windows.Forms.ToolStripButton();
            this.txt_SelContent = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.tlBtn_DelType = new System.Windows.Forms.ToolStripButton();
            this.tlBtn_Rename = new System.Windows.Forms.ToolStripButton();
            this.tlSep_Item = new System.Windows.Forms.ToolStripSeparator();
            this.tlBtn_Refresh = new System.Windows.Forms.ToolStripButton();
            this.tlBtn_Del = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tlBtn_Save = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tlBtn_Up = new System.Windows.Forms.ToolStripButton();
            this.tlBtn_Down = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel_out = new System.Windows.Forms.ToolStripLabel();
            this.tlBtn_AddType = new System.Windows.Forms.ToolStripButton();
            this.spc_Container = new System.Windows.Forms.SplitContainer();
            this.grb_TypeName = new System.Windows.Forms.GroupBox();
            this.lib_TypeName = new System.Windows.Forms.ListBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.button_Run = new System.Windows.Forms.Button();
            this.button_read = new System.Windows.Forms.Button();
            this.label_output = new System.Windows.Forms.Label();
            this.button_export = new System.Windows.Forms.Button();
            this.btn_NewAdd = new System.Windows.Forms.Button();
            this.button_Set = new System.Windows.Forms.Button();
            this.panel_dgv = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btn_dryMode = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBox_dryMode = new System.Windows.Forms.ComboBox();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.tlS_Tools.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Container)).BeginInit();
            this.spc_Container.Panel1.SuspendLayout();
            this.spc_Container.Panel2.SuspendLayout();
            this.spc_Container.SuspendLayout();
            this.grb_TypeName.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // miniToolStrip
            // 
            this.miniToolStrip.AccessibleName = "新项选择";
            this.miniToolStrip.AccessibleRole = System.Windows.Forms.AccessibleRole.ButtonDropDown;
            this.miniToolStrip.AutoSize = false;
            this.miniToolStrip.CanOverflow = false;
            this.miniToolStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.miniToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.miniToolStrip.Location = new System.Drawing.Point(69, 3);
            this.miniToolStrip.Name = "miniToolStrip";
            this.miniToolStrip.Size = new System.Drawing.Size(822, 25);
            this.miniToolStrip.TabIndex = 2;
            // 
            // tlS_Tools
            // 
            this.tlS_Tools.AutoSize = false;
            this.tlS_Tools.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.tlS_Tools.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton_showExportModual,
            this.tlBtn_Open,
            this.txt_SelContent,
            this.toolStripLabel1,
            this.tlBtn_DelType,
            this.tlBtn_Rename,
            this.tlSep_Item,
            this.tlBtn_Refresh,
            this.tlBtn_Del,
            this.toolStripSeparator1,
            this.tlBtn_Save,
            this.toolStripSeparator2,
            this.toolStripSeparator3,
            this.tlBtn_Up,
            this.tlBtn_Down,
            this.toolStripLabel_out,
            this.tlBtn_AddType});
            this.tlS_Tools.Location = new System.Drawing.Point(0, 0);
            this.tlS_Tools.Name = "tlS_Tools";
            this.tlS_Tools.Size = new System.Drawing.Size(883, 30);
            this.tlS_Tools.TabIndex = 1;
            // 
            // toolStripButton_showExportModual
            // 
            this.toolStripButton_showExportModual.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton_showExportModual.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton_showExportModual.Image")));
            this.toolStripButton_showExportModual.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_showExportModual.Name = "toolStripButton_showExportModual";
            this.toolStripButton_showExportModual.Size = new System.Drawing.Size(84, 27);
            this.toolStripButton_showExportModual.Text = "模板文件下载";
            this.toolStripButton_showExportModual.Click += new System.EventHandler(this.toolStripButton_showExportModual_Click);
            // 
            // tlBtn_Open
            // 
            this.tlBtn_Open.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tlBtn_Open.Name = "tlBtn_Open";
            this.tlBtn_Open.Size = new System.Drawing.Size(36, 27);
            this.tlBtn_Open.Text = "导入";
            this.tlBtn_Open.ToolTipText = "打开其他位置的配置数据";
            this.tlBtn_Open.Click += new System.EventHandler(this.tlS_Tools_Button_Click);
            // 
            // txt_SelContent
            // 
            this.txt_SelContent.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.txt_SelContent.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_SelContent.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            this.txt_SelContent.Name = "txt_SelContent";
            this.txt_SelContent.Size = new System.Drawing.Size(116, 30);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(35, 27);
            this.toolStripLabel1.Text = "查找:";
            this.toolStripLabel1.Click += new System.EventHandler(this.toolStripLabel1_Click_1);
            // 
            // tlBtn_DelType
            // 
            this.tlBtn_DelType.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tlBtn_DelType.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tlBtn_DelType.Image = ((System.Drawing.Image)(resources.GetObject("tlBtn_DelType.Image")));
            this.tlBtn_DelType.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlBtn_DelType.Name = "tlBtn_DelType";
            this.tlBtn_DelType.Size = new System.Drawing.Size(60, 27);
            this.tlBtn_DelType.Text = "删除类型";
            this.tlBtn_DelType.Click += new System.EventHandler(this.tlS_Tools_Button_Click);
            // 
            // tlBtn_Rename
            // 
            this.tlBtn_Rename.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tlBtn_Rename.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tlBtn_Rename.Image = ((System.Drawing.Image)(resources.GetObject("tlBtn_Rename.Image")));
            this.tlBtn_Rename.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlBtn_Rename.Name = "tlBtn_Rename";
            this.tlBtn_Rename.Size = new System.Drawing.Size(48, 27);
            this.tlBtn_Rename.Text = "重命名";
            this.tlBtn_Rename.Click += new System.EventHandler(this.tlS_Tools_Button_Click);
            // 
            // tlSep_Item
            // 
            this.tlSep_Item.Name = "tlSep_Item";
            this.tlSep_Item.Size = new System.Drawing.Size(6, 30);
            // 
            // tlBtn_Refresh
            // 
            this.tlBtn_Refresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tlBtn_Refresh.Image = ((System.Drawing.Image)(resources.GetObject("tlBtn_Refresh.Image")));
            this.tlBtn_Refresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlBtn_Refresh.Name = "tlBtn_Refresh";
            this.tlBtn_Refresh.Size = new System.Drawing.Size(36, 27);
            this.tlBtn_Refresh.Text = "刷新";
            this.tlBtn_Refresh.Click += new System.EventHandler(this.tlS_Tools_Button_Click);
            // 
            // tlBtn_Del
            // 
            this.tlBtn_Del.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tlBtn_Del.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlBtn_Del.Name = "tlBtn_Del";
            this.tlBtn_Del.Size = new System.Drawing.Size(48, 27);
            this.tlBtn_Del.Text = "删除项";
            this.tlBtn_Del.Visible = false;
            this.tlBtn_Del.Click += new System.EventHandler(this.tlS_Tools_Button_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 30);
            // 
            // tlBtn_Save
            // 
            this.tlBtn_Save.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tlBtn_Save.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlBtn_Save.Name = "tlBtn_Save";
            this.tlBtn_Save.Size = new System.Drawing.Size(60, 27);
            this.tlBtn_Save.Text = "全部保存";
            this.tlBtn_Save.Click += new System.EventHandler(this.tlS_Tools_Button_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 30);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 30);
            // 
            // tlBtn_Up
            // 
            this.tlBtn_Up.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tlBtn_Up.Image = ((System.Drawing.Image)(resources.GetObject("tlBtn_Up.Image")));
            this.tlBtn_Up.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlBtn_Up.Name = "tlBtn_Up";
            this.tlBtn_Up.Size = new System.Drawing.Size(36, 27);
            this.tlBtn_Up.Text = "上移";
            this.tlBtn_Up.Visible = false;
            this.tlBtn_Up.Click += new System.EventHandler(this.tlS_Tools_Button_Click);
            // 
            // tlBtn_Down
            // 
            this.tlBtn_Down.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tlBtn_Down.Image = ((System.Drawing.Image)(resources.GetObject("tlBtn_Down.Image")));
            this.tlBtn_Down.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlBtn_Down.Name = "tlBtn_Down";
            this.tlBtn_Down.Size = new System.Drawing.Size(36, 27);
            this.tlBtn_Down.Text = "下移";
            this.tlBtn_Down.Visible = false;
            this.tlBtn_Down.Click += new System.EventHandler(this.tlS_Tools_Button_Click);
            // 
            // toolStripLabel_out
            // 
            this.toolStripLabel_out.Name = "toolStripLabel_out";
            this.toolStripLabel_out.Size = new System.Drawing.Size(12, 27);
            this.toolStripLabel_out.Text = " ";
            // 
            // tlBtn_AddType
            // 
            this.tlBtn_AddType.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tlBtn_AddType.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tlBtn_AddType.Image = ((System.Drawing.Image)(resources.GetObject("tlBtn_AddType.Image")));
            this.tlBtn_AddType.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlBtn_AddType.Name = "tlBtn_AddType";
            this.tlBtn_AddType.Size = new System.Drawing.Size(60, 27);
            this.tlBtn_AddType.Text = "添加类型";
            this.tlBtn_AddType.Visible = false;
            this.tlBtn_AddType.Click += new System.EventHandler(this.tlS_Tools_Button_Click);
            // 
            // spc_Container
            // 
            this.spc_Container.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.spc_Container.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_Container.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.spc_Container.IsSplitterFixed = true;
            this.spc_Container.Location = new System.Drawing.Point(0, 30);
            this.spc_Container.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.spc_Container.Name = "spc_Container";
            // 
            // spc_Container.Panel1
            // 
            this.spc_Container.Panel1.Controls.Add(this.grb_TypeName);
            // 
            // spc_Container.Panel2
            // 
            this.spc_Container.Panel2.Controls.Add(this.tableLayoutPanel2);
            this.spc_Container.Size = new System.Drawing.Size(883, 399);
            this.spc_Container.SplitterDistance = 120;
            this.spc_Container.SplitterWidth = 2;
            this.spc_Container.TabIndex = 2;
            // 
            // grb_TypeName
            // 
            this.grb_TypeName.Controls.Add(this.lib_TypeName);
            this.grb_TypeName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grb_TypeName.ForeColor = System.Drawing.Color.Crimson;
            this.grb_TypeName.Location = new System.Drawing.Point(0, 0);
            this.grb_TypeName.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.grb_TypeName.Name = "grb_TypeName";
            this.grb_TypeName.Padding = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.grb_TypeName.Size = new System.Drawing.Size(120, 399);
            this.grb_TypeName.TabIndex = 1;
            this.grb_TypeName.TabStop = false;
            this.grb_TypeName.Text = "(双击选中类型)";
            // 
            // lib_TypeName
            // 
            this.lib_TypeName.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.lib_TypeName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lib_TypeName.FormattingEnabled = true;
            this.lib_TypeName.ItemHeight = 17;
            this.lib_TypeName.Location = new System.Drawing.Point(2, 20);
            this.lib_TypeName.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.lib_TypeName.Name = "lib_TypeName";
            this.lib_TypeName.Size = new System.Drawing.Size(116, 375);
            this.lib_TypeName.TabIndex = 0;
            this.lib_TypeName.DoubleClick += new System.EventHandler(this.lib_TypeName_DoubleClick);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel1, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.panel2, 0, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 17.54386F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 82.45614F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(761, 399);
            this.tableLayoutPanel2.TabIndex = 2;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel_dgv, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(4, 74);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 63F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(753, 321);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.button_Run);
            this.panel1.Controls.Add(this.button_read);
            this.panel1.Controls.Add(this.label_output);
            this.panel1.Controls.Add(this.button_export);
            this.panel1.Controls.Add(this.btn_NewAdd);
            this.panel1.Controls.Add(this.button_Set);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 261);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(747, 57);
            this.panel1.TabIndex = 2;
            // 
            // button_Run
            // 
            this.button_Run.Location = new System.Drawing.Point(21, 14);
            this.button_Run.Name = "button_Run";
            this.button_Run.Size = new System.Drawing.Size(86, 29);
            this.button_Run.TabIndex = 13;
            this.button_Run.Text = "测试";
            this.button_Run.UseVisualStyleBackColor = true;
            this.button_Run.Click += new System.EventHandler(this.button2_Click);
            // 
            // button_read
            // 
            this.button_read.Location = new System.Drawing.Point(282, 15);
            this.button_read.Name = "button_read";
            this.button_read.Size = new System.Drawing.Size(86, 29);
            this.button_read.TabIndex = 12;
            this.button_read.Text = "读取";
            this.button_read.UseVisualStyleBackColor = true;
            this.button_read.Visible = false;
            this.button_read.Click += new System.EventHandler(this.button_read_Click);
            // 
            // label_output
            // 
            this.label_output.AutoSize = true;
            this.label_output.ForeColor = System.Drawing.Color.Red;
            this.label_output.Location = new System.Drawing.Point(412, 22);
            this.label_output.Name = "label_output";
            this.label_output.Size = new System.Drawing.Size(0, 17);
            this.label_output.TabIndex = 11;
            // 
            // button_export
            // 
            this.button_export.Location = new System.Drawing.Point(123, 14);
            this.button_export.Margin = new System.Windows.Forms.Padding(2, 6, 2, 6);
            this.button_export.Name = "button_export";
            this.button_export.Size = new System.Drawing.Size(86, 29);
            this.button_export.TabIndex = 10;
            this.button_export.Text = "导出";
            this.button_export.UseVisualStyleBackColor = true;
            this.button_export.Click += new System.EventHandler(this.button_export_Click);
            // 
            // btn_NewAdd
            // 
            this.btn_NewAdd.Location = new System.Drawing.Point(638, 15);
            this.btn_NewAdd.Margin = new System.Windows.Forms.Padding(2, 6, 2, 6);
            this.btn_NewAdd.Name = "btn_NewAdd";
            this.btn_NewAdd.Size = new System.Drawing.Size(58, 29);
            this.btn_NewAdd.TabIndex = 6;
            this.btn_NewAdd.Text = "新增";
            this.btn_NewAdd.UseVisualStyleBackColor = true;
            this.btn_NewAdd.Visible = false;
            this.btn_NewAdd.Click += new System.EventHandler(this.btn_NewAdd_Click_1);
            // 
            // button_Set
            // 
            this.button_Set.Location = new System.Drawing.Point(377, 15);
            this.button_Set.Margin = new System.Windows.Forms.Padding(2, 6, 2, 6);
            this.button_Set.Name = "button_Set";
            this.button_Set.Size = new System.Drawing.Size(86, 29);
            this.button_Set.TabIndex = 8;
            this.button_Set.Text = "一键设置";
            this.button_Set.UseVisualStyleBackColor = true;
            this.button_Set.Visible = false;
            this.button_Set.Click += new System.EventHandler(this.button_Set_Click);
            // 
            // panel_dgv
            // 
            this.panel_dgv.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_dgv.Location = new System.Drawing.Point(4, 4);
            this.panel_dgv.Margin = new System.Windows.Forms.Padding(4);
            this.panel_dgv.Name = "panel_dgv";
            this.panel_dgv.Size = new System.Drawing.Size(745, 250);
            this.panel_dgv.TabIndex = 1;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.button3);
            this.panel2.Controls.Add(this.btn_dryMode);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.comboBox_dryMode);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(3, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(755, 64);
            this.panel2.TabIndex = 2;
            // 
            // btn_dryMode
            // 
            this.btn_dryMode.Location = new System.Drawing.Point(286, 17);
            this.btn_dryMode.Name = "btn_dryMode";
            this.btn_dryMode.Size = new System.Drawing.Size(86, 29);
            this.btn_dryMode.TabIndex = 3;
            this.btn_dryMode.Text = "设置";
            this.btn_dryMode.UseVisualStyleBackColor = true;
            this.btn_dryMode.Click += new System.EventHandler(this.btn_dryMode_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(22, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(119, 17);
            this.label1.TabIndex = 1;
            this.label1.Text = "干节点远程控制模式:";
            // 
            // comboBox_dryMode
            // 
            this.comboBox_dryMode.FormattingEnabled = true;
            this.comboBox_dryMode.Items.AddRange(new object[] {
            "DRMS模式",
            "RCR模式",
            "自定义模式"});
            this.comboBox_dryMode.Location = new System.Drawing.Point(144, 20);
            this.comboBox_dryMode.Name = "comboBox_dryMode";
            this.comboBox_dryMode.Size = new System.Drawing.Size(121, 25);
            this.comboBox_dryMode.TabIndex = 0;
            this.comboBox_dryMode.SelectedIndexChanged += new System.EventHandler(this.comboBox_dryMode_SelectedIndexChanged);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(95, 15);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 30);
            this.button1.TabIndex = 12;
            this.button1.Text = "读取";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button_read_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(21, 14);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(86, 29);
            this.button2.TabIndex = 13;
            this.button2.Text = "测试";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Visible = false;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(381, 17);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(86, 29);
            this.button3.TabIndex = 4;
            this.button3.Text = "读取";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // UC_DryConcentratedSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.spc_Container);
            this.Controls.Add(this.tlS_Tools);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "UC_DryConcentratedSetting";
            this.Size = new System.Drawing.Size(883, 429);
            this.tlS_Tools.ResumeLayout(false);
            this.tlS_Tools.PerformLayout();
            this.spc_Container.Panel1.ResumeLayout(false);
            this.spc_Container.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Container)).EndInit();
            this.spc_Container.ResumeLayout(false);
            this.grb_TypeName.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.ToolStrip miniToolStrip;
        private System.Windows.Forms.ToolStrip tlS_Tools;
        private System.Windows.Forms.ToolStripButton tlBtn_Open;
        private System.Windows.Forms.ToolStripButton tlBtn_AddType;
        private System.Windows.Forms.ToolStripButton tlBtn_DelType;
        private System.Windows.Forms.ToolStripButton tlBtn_Rename;
        private System.Windows.Forms.ToolStripSeparator tlSep_Item;
        private System.Windows.Forms.ToolStripButton tlBtn_Refresh;
        private System.Windows.Forms.ToolStripButton tlBtn_Del;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tlBtn_Save;
        private System.Windows.Forms.ToolStripTextBox txt_SelContent;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton tlBtn_Up;
        private System.Windows.Forms.ToolStripButton tlBtn_Down;
        private System.Windows.Forms.SplitContainer spc_Container;
        private System.Windows.Forms.GroupBox grb_TypeName;
        private System.Windows.Forms.ListBox lib_TypeName;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel_dgv;
        private System.Windows.Forms.Button button_Set;
        private System.Windows.Forms.Button btn_NewAdd;
        private System.Windows.Forms.Button button_export;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label_output;
        private System.Windows.Forms.ToolStripButton toolStripButton_showExportModual;
        private System.Windows.Forms.ToolStripLabel toolStripLabel_out;
        private System.Windows.Forms.Button button_read;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button_Run;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btn_dryMode;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBox_dryMode;
        private System.Windows.Forms.Button button3;
    }
}
