using System.Windows.Forms;

namespace Renrano.Shinebus.UI
{
partial class UC_ShinebusCANView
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
            tableLayoutPanel1 = new TableLayoutPanel();
            flowLayoutPanel1 = new FlowLayoutPanel();
            label1 = new Label();
            comboBox_DeviceName = new ComboBox();
            panel_Main = new Panel();
            button_CANConfig = new Button();
            tableLayoutPanel1.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Controls.Add(flowLayoutPanel1, 0, 0);
            tableLayoutPanel1.Controls.Add(panel_Main, 0, 1);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(4);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 2;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 48F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Size = new System.Drawing.Size(723, 721);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.Controls.Add(label1);
            flowLayoutPanel1.Controls.Add(comboBox_DeviceName);
            flowLayoutPanel1.Controls.Add(button_CANConfig);
            flowLayoutPanel1.Dock = DockStyle.Fill;
            flowLayoutPanel1.Location = new System.Drawing.Point(4, 4);
            flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(4);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new System.Drawing.Size(715, 40);
            flowLayoutPanel1.TabIndex = 0;
            // 
            // label1
            // 
            label1.Anchor = AnchorStyles.Left;
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(4, 8);
            label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(59, 17);
            label1.TabIndex = 0;
            label1.Text = "设备列表:";
            // 
            // comboBox_DeviceName
            // 
            comboBox_DeviceName.FormattingEnabled = true;
            comboBox_DeviceName.Location = new System.Drawing.Point(71, 4);
            comboBox_DeviceName.Margin = new System.Windows.Forms.Padding(4);
            comboBox_DeviceName.Name = "comboBox_DeviceName";
            comboBox_DeviceName.Size = new System.Drawing.Size(140, 25);
            comboBox_DeviceName.TabIndex = 1;
            // 
            // panel_Main
            // 
            panel_Main.Dock = DockStyle.Fill;
            panel_Main.Location = new System.Drawing.Point(3, 51);
            panel_Main.Name = "panel_Main";
            panel_Main.Size = new System.Drawing.Size(717, 667);
            panel_Main.TabIndex = 1;
            // 
            // button_CANConfig
            // 
            button_CANConfig.Location = new System.Drawing.Point(218, 3);
            button_CANConfig.Name = "button_CANConfig";
            button_CANConfig.Size = new System.Drawing.Size(116, 26);
            button_CANConfig.TabIndex = 2;
            button_CANConfig.Text = " CAN配置";
            button_CANConfig.UseVisualStyleBackColor = true;
            button_CANConfig.Click += button_CANConfig_Click;
            // 
            // UC_ShinebusCANView
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tableLayoutPanel1);
            Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            Margin = new System.Windows.Forms.Padding(4);
            Name = "UC_ShinebusCANView";
            Size = new System.Drawing.Size(723, 721);
            tableLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
}
#endregion
}
