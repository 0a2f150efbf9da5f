// Designer part (missing from the first commit), written in its plainest working form from the
// control fields UCDiskAutoUpdate declares, the ones its parts use undeclared, and its handlers.
using System.Windows.Forms;

namespace Renrano.Shinebus.UI.AutoCal
{
    partial class UCDiskAutoUpdate
    {
        private ToolStripLabel toolStripLabel4;
        private Label lblCurrentUpdateRegisterAddress;
        private ToolStripMenuItem ShineBus系列ToolStripMenuItem;

        private void InitializeComponent()
        {
            tableLayoutPanel1 = new TableLayoutPanel();
            panel1 = new Panel();
            tableLayoutPanel_top = new TableLayoutPanel();
            toolStrip1 = new ToolStrip();
            toolStripButton1 = new ToolStripButton();
            toolStripButton2 = new ToolStripButton();
            toolStripButton3 = new ToolStripButton();
            toolStripButton4 = new ToolStripButton();
            toolStripButton_DownloadXLSX = new ToolStripButton();
            ShineBus系列ToolStripMenuItem = new ToolStripMenuItem();
            toolStripLabel4 = new ToolStripLabel();
            panel2 = new Panel();
            splitContainer1 = new SplitContainer();
            dataGridView1 = new DataGridView();
            groupBox1 = new GroupBox();
            richTextBox1 = new RichTextBox();
            contextMenuStrip1 = new ContextMenuStrip();
            清空数据ToolStripMenuItem = new ToolStripMenuItem();
            查看队列中的数量ToolStripMenuItem = new ToolStripMenuItem();
            查看超时错误次数ToolStripMenuItem = new ToolStripMenuItem();
            tableLayoutPanel2 = new TableLayoutPanel();
            tableLayoutPanel3 = new TableLayoutPanel();
            panel_ = new Panel();
            panel3 = new Panel();
            button1 = new Button();
            button_export = new Button();
            button_Custom = new Button();
            button2 = new Button();
            checkBox_Custom = new CheckBox();
            checkBoxIsConnectBattery = new CheckBox();
            lblCurrentUpdateRegisterAddress = new Label();
            SuspendLayout();

            // toolbar
            toolStripButton1.Text = "导入";
            toolStripButton1.Click += BtnInputFile_Click;
            toolStripButton2.Text = "读取版本";
            toolStripButton2.Click += BtnGetVersionInformation_Click;
            toolStripButton3.Text = "关闭电池CAN";
            toolStripButton3.Click += BtnSendCloseBatteryCANPack_Click;
            toolStripButton4.Text = "检查升级结果";
            toolStripButton4.Click += toolStripButton4_Click;
            toolStripButton_DownloadXLSX.Text = "下载模板";
            toolStripButton_DownloadXLSX.Click += BtnDownloadxlsx_Click;
            ShineBus系列ToolStripMenuItem.Text = "ShineBus系列";
            ShineBus系列ToolStripMenuItem.Click += async (s, e) => await SetSysSoftVerSec();
            toolStrip1.Items.AddRange(new ToolStripItem[] { toolStripButton1, toolStripButton2, toolStripButton3, toolStripButton4, toolStripButton_DownloadXLSX, ShineBus系列ToolStripMenuItem, toolStripLabel4 });
            toolStrip1.Dock = DockStyle.Top;

            // the CAN and serial panes, filled by the constructor
            tableLayoutPanel_top.ColumnCount = 3;
            tableLayoutPanel_top.RowCount = 2;
            tableLayoutPanel_top.Dock = DockStyle.Fill;
            panel1.Controls.Add(tableLayoutPanel_top);
            panel1.Dock = DockStyle.Fill;

            // run controls
            button1.Text = "开始";
            button1.Click += BtnStartProcess_Click;
            button_export.Text = "导出";
            button_export.Click += BtnExportLogFile_Click;
            button_Custom.Text = "自定义";
            button2.Text = "button2";
            button2.Click += button2_Click;
            checkBox_Custom.Text = "自定义";
            checkBox_Custom.CheckedChanged += checkBox_Custom_CheckedChanged;
            checkBoxIsConnectBattery.Text = "连接电池";
            lblCurrentUpdateRegisterAddress.AutoSize = true;
            panel_.Dock = DockStyle.Fill;
            panel3.Dock = DockStyle.Fill;
            tableLayoutPanel3.ColumnCount = 1;
            tableLayoutPanel3.Dock = DockStyle.Fill;
            foreach (Control c in new Control[] { button1, button_export, checkBoxIsConnectBattery, checkBox_Custom, button_Custom, button2, lblCurrentUpdateRegisterAddress })
            {
                c.Dock = DockStyle.Fill;
                tableLayoutPanel3.Controls.Add(c);
            }
            panel3.Controls.Add(tableLayoutPanel3);
            tableLayoutPanel2.ColumnCount = 2;
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 70F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30F));
            tableLayoutPanel2.Dock = DockStyle.Fill;
            tableLayoutPanel2.Controls.Add(panel_, 0, 0);
            tableLayoutPanel2.Controls.Add(panel3, 1, 0);

            // steps table and output
            清空数据ToolStripMenuItem.Text = "清空数据";
            清空数据ToolStripMenuItem.Click += Btn清空数据_Click;
            查看队列中的数量ToolStripMenuItem.Text = "查看队列中的数量";
            查看队列中的数量ToolStripMenuItem.Click += Btn队列数据_Click;
            查看超时错误次数ToolStripMenuItem.Text = "查看超时错误次数";
            查看超时错误次数ToolStripMenuItem.Click += Btn超时错误次数_Click;
            contextMenuStrip1.Items.AddRange(new ToolStripItem[] { 清空数据ToolStripMenuItem, 查看队列中的数量ToolStripMenuItem, 查看超时错误次数ToolStripMenuItem });
            richTextBox1.Dock = DockStyle.Fill;
            richTextBox1.ContextMenuStrip = contextMenuStrip1;
            groupBox1.Text = "输出信息:";
            groupBox1.Dock = DockStyle.Fill;
            groupBox1.Controls.Add(richTextBox1);
            dataGridView1.Dock = DockStyle.Fill;
            splitContainer1.Dock = DockStyle.Fill;
            splitContainer1.Panel1.Controls.Add(dataGridView1);
            splitContainer1.Panel2.Controls.Add(groupBox1);
            panel2.Dock = DockStyle.Fill;
            panel2.Controls.Add(splitContainer1);

            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.RowCount = 3;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 55F));
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Controls.Add(panel1, 0, 0);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 0, 1);
            tableLayoutPanel1.Controls.Add(panel2, 0, 2);

            Controls.Add(tableLayoutPanel1);
            Controls.Add(toolStrip1);
            Name = "UCDiskAutoUpdate";
            Size = new System.Drawing.Size(1200, 800);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
