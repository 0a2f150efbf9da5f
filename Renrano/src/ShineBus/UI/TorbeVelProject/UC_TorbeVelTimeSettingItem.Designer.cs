namespace ShineBus.UI.TorbeVelProject
{
    partial class UC_TorbeVelTimeSettingItem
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
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.textBox_EndValue = new System.Windows.Forms.TextBox();
            this.textBox_BeginValue = new System.Windows.Forms.TextBox();
            this.comboBox_PrimeOrder = new System.Windows.Forms.ComboBox();
            this.checkBox_IsWeekend = new System.Windows.Forms.CheckBox();
            this.checkBox_IsALLWeekend = new System.Windows.Forms.CheckBox();
            this.textBox_PowerValue = new System.Windows.Forms.TextBox();
            this.label_output = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.checkBox_IsEnabled = new System.Windows.Forms.CheckBox();
            this.button2 = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 11;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 9.090909F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 9.090909F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 9.090909F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10.96774F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11.22581F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 11.87097F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 3.354839F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 8.129032F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10.96774F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 9.935484F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 6.064516F));
            this.tableLayoutPanel1.Controls.Add(this.textBox_EndValue, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.textBox_BeginValue, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.comboBox_PrimeOrder, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.checkBox_IsWeekend, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.checkBox_IsALLWeekend, 4, 0);
            this.tableLayoutPanel1.Controls.Add(this.textBox_PowerValue, 5, 0);
            this.tableLayoutPanel1.Controls.Add(this.label_output, 10, 0);
            this.tableLayoutPanel1.Controls.Add(this.button1, 9, 0);
            this.tableLayoutPanel1.Controls.Add(this.checkBox_IsEnabled, 7, 0);
            this.tableLayoutPanel1.Controls.Add(this.button2, 8, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(775, 29);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // textBox_EndValue
            // 
            this.textBox_EndValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox_EndValue.Location = new System.Drawing.Point(73, 3);
            this.textBox_EndValue.Name = "textBox_EndValue";
            this.textBox_EndValue.Size = new System.Drawing.Size(64, 21);
            this.textBox_EndValue.TabIndex = 1;
            // 
            // textBox_BeginValue
            // 
            this.textBox_BeginValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox_BeginValue.Location = new System.Drawing.Point(3, 3);
            this.textBox_BeginValue.Name = "textBox_BeginValue";
            this.textBox_BeginValue.Size = new System.Drawing.Size(64, 21);
            this.textBox_BeginValue.TabIndex = 0;
            // 
            // comboBox_PrimeOrder
            // 
            this.comboBox_PrimeOrder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.comboBox_PrimeOrder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_PrimeOrder.FormattingEnabled = true;
            this.comboBox_PrimeOrder.Location = new System.Drawing.Point(143, 3);
            this.comboBox_PrimeOrder.Name = "comboBox_PrimeOrder";
            this.comboBox_PrimeOrder.Size = new System.Drawing.Size(64, 20);
            this.comboBox_PrimeOrder.TabIndex = 2;
            // 
            // checkBox_IsWeekend
            // 
            this.checkBox_IsWeekend.AutoSize = true;
            this.checkBox_IsWeekend.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkBox_IsWeekend.Location = new System.Drawing.Point(213, 3);
            this.checkBox_IsWeekend.Name = "checkBox_IsWeekend";
            this.checkBox_IsWeekend.Size = new System.Drawing.Size(79, 23);
            this.checkBox_IsWeekend.TabIndex = 3;
            this.checkBox_IsWeekend.Text = "是否周末";
            this.checkBox_IsWeekend.UseVisualStyleBackColor = true;
            // 
            // checkBox_IsALLWeekend
            // 
            this.checkBox_IsALLWeekend.AutoSize = true;
            this.checkBox_IsALLWeekend.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkBox_IsALLWeekend.Location = new System.Drawing.Point(298, 3);
            this.checkBox_IsALLWeekend.Name = "checkBox_IsALLWeekend";
            this.checkBox_IsALLWeekend.Size = new System.Drawing.Size(81, 23);
            this.checkBox_IsALLWeekend.TabIndex = 4;
            this.checkBox_IsALLWeekend.Text = "是否全周";
            this.checkBox_IsALLWeekend.UseVisualStyleBackColor = true;
            // 
            // textBox_PowerValue
            // 
            this.textBox_PowerValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox_PowerValue.Location = new System.Drawing.Point(385, 3);
            this.textBox_PowerValue.Name = "textBox_PowerValue";
            this.textBox_PowerValue.Size = new System.Drawing.Size(86, 21);
            this.textBox_PowerValue.TabIndex = 8;
            // 
            // label_output
            // 
            this.label_output.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label_output.AutoSize = true;
            this.label_output.Location = new System.Drawing.Point(728, 8);
            this.label_output.Name = "label_output";
            this.label_output.Size = new System.Drawing.Size(0, 12);
            this.label_output.TabIndex = 9;
            // 
            // button1
            // 
            this.button1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.button1.Location = new System.Drawing.Point(651, 3);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(71, 23);
            this.button1.TabIndex = 7;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // checkBox_IsEnabled
            // 
            this.checkBox_IsEnabled.AutoSize = true;
            this.checkBox_IsEnabled.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkBox_IsEnabled.Location = new System.Drawing.Point(503, 3);
            this.checkBox_IsEnabled.Name = "checkBox_IsEnabled";
            this.checkBox_IsEnabled.Size = new System.Drawing.Size(57, 23);
            this.checkBox_IsEnabled.TabIndex = 5;
            this.checkBox_IsEnabled.Text = "使能";
            this.checkBox_IsEnabled.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            this.button2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.button2.Location = new System.Drawing.Point(566, 3);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(79, 23);
            this.button2.TabIndex = 10;
            this.button2.Text = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // UC_TorbeVelTimeSettingItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "UC_TorbeVelTimeSettingItem";
            this.Size = new System.Drawing.Size(775, 29);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.CheckBox checkBox_IsEnabled;
        private System.Windows.Forms.TextBox textBox_EndValue;
        private System.Windows.Forms.TextBox textBox_BeginValue;
        private System.Windows.Forms.ComboBox comboBox_PrimeOrder;
        private System.Windows.Forms.CheckBox checkBox_IsWeekend;
        private System.Windows.Forms.CheckBox checkBox_IsALLWeekend;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TextBox textBox_PowerValue;
        private System.Windows.Forms.Label label_output;
        private System.Windows.Forms.Button button2;
    }
}
