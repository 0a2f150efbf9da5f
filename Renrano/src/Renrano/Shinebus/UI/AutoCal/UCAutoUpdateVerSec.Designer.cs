// Designer part (missing from the first commit), written in its plainest working form from the
// control fields UCAutoUpdateVerSec declares and the handlers its parts hold. The constructor
// adds the CAN/485 links, the start and export buttons, the log box and the step tables.
using System.Windows.Forms;

namespace Renrano.Shinebus.UI.AutoCal
{
    partial class UCAutoUpdateVerSec
    {
        private ToolStripButton toolStripButton4;

        private void InitializeComponent()
        {
            toolStrip1 = new ToolStrip();
            toolStripButton1 = new ToolStripButton();
            toolStripButton2 = new ToolStripButton();
            toolStripButton_DownloadXLSX = new ToolStripButton();
            OpenLogDirectory = new ToolStripButton();
            toolStripButton_ShowLogger = new ToolStripButton();
            toolStripButton4 = new ToolStripButton();
            toolStripLabel1 = new ToolStripButton();
            toolStripButton3 = new ToolStripLabel();
            toolStripLabel_currentSheet = new ToolStripLabel();
            contextMenuStrip1 = new ContextMenuStrip();
            清空数据ToolStripMenuItem = new ToolStripMenuItem();
            查看队列中的数量ToolStripMenuItem = new ToolStripMenuItem();
            截图ToolStripMenuItem = new ToolStripMenuItem();
            变更日志目录ToolStripMenuItem = new ToolStripMenuItem();
            增加超链接ToolStripMenuItem = new ToolStripMenuItem();
            contextMenuStrip2 = new ContextMenuStrip();
            查看当前选中工作表ToolStripMenuItem = new ToolStripMenuItem();
            splitContainer3 = new SplitContainer();
            panel1 = new Panel();
            tableLayoutPanel1 = new TableLayoutPanel();
            tableLayoutPanel_top = new TableLayoutPanel();
            tableLayoutPanel2 = new TableLayoutPanel();
            groupBox2 = new GroupBox();
            tableLayoutPanel3 = new TableLayoutPanel();
            groupBox3 = new GroupBox();
            tableLayoutPanel4 = new TableLayoutPanel();
            tableLayoutPanel_485 = new TableLayoutPanel();
            tableLayoutPanel_485_2 = new TableLayoutPanel();
            groupBox4 = new GroupBox();
            tableLayoutPanel7 = new TableLayoutPanel();
            panel3 = new Panel();
            button_BS_Use_COM = new Button();
            button3 = new Button();
            button1 = new Button();
            button2 = new Button();
            groupBox5 = new GroupBox();
            tableLayoutPanel6 = new TableLayoutPanel();
            tableLayoutPanel5 = new TableLayoutPanel();
            panel4 = new Panel();
            flowLayoutPanel1 = new FlowLayoutPanel();
            panel5 = new Panel();
            label1 = new Label();
            label_countIndex = new Label();
            textBox_input = new TextBox();
            textBox_logInterval = new TextBox();
            textBox1 = new TextBox();
            checkBox_hideLog = new CheckBox();
            checkBox_hideRealTime = new CheckBox();
            checkBox_HiddenStep = new CheckBox();
            checkBox_enable = new CheckBox();
            checkBox1 = new CheckBox();
            checkBox2 = new CheckBox();
            checkBox3 = new CheckBox();
            panel2 = new Panel();
            splitContainer1 = new SplitContainer();
            groupBox1 = new GroupBox();
            splitContainer2 = new SplitContainer();
            SuspendLayout();

            // toolbar: load the script, load firmware, template, logs
            toolStripButton1.Text = "导入xlsx";
            toolStripButton1.Click += BtnInputXlsFile_Click;
            toolStripButton2.Text = "导入固件";
            toolStripButton2.Click += BtnInputBinOrHexRecordFile_Click;
            toolStripButton_DownloadXLSX.Text = "下载模板";
            toolStripButton_DownloadXLSX.Click += BtnDownloadxlsx_Click;
            OpenLogDirectory.Text = "打开日志目录";
            OpenLogDirectory.Click += OpenLogDirectory_Click;
            toolStripButton_ShowLogger.Text = "日志";
            toolStripButton4.Text = "实时数据";
            toolStripButton4.Click += toolStripButton4_Click;
            toolStripLabel1.Text = "状态";
            toolStripButton3.Text = "打开摄像头";
            toolStripButton3.Click += toolStripButton3_Click;
            toolStripLabel_currentSheet.Text = "";
            toolStrip1.Items.AddRange(new ToolStripItem[] { toolStripButton1, toolStripButton2, toolStripButton_DownloadXLSX, OpenLogDirectory, toolStripButton_ShowLogger, toolStripButton4, toolStripLabel1, toolStripButton3, toolStripLabel_currentSheet });
            toolStrip1.Dock = DockStyle.Top;

            // menus of the log box and the step tables
            清空数据ToolStripMenuItem.Text = "清空数据";
            查看队列中的数量ToolStripMenuItem.Text = "查看队列中的数量";
            截图ToolStripMenuItem.Text = "截图";
            变更日志目录ToolStripMenuItem.Text = "变更日志目录";
            变更日志目录ToolStripMenuItem.Click += 变更日志目录ToolStripMenuItem_Click;
            增加超链接ToolStripMenuItem.Text = "增加超链接";
            增加超链接ToolStripMenuItem.Click += 增加超链接ToolStripMenuItem_Click;
            contextMenuStrip1.Items.AddRange(new ToolStripItem[] { 清空数据ToolStripMenuItem, 查看队列中的数量ToolStripMenuItem, 截图ToolStripMenuItem, 变更日志目录ToolStripMenuItem, 增加超链接ToolStripMenuItem });
            查看当前选中工作表ToolStripMenuItem.Text = "查看当前选中工作表";
            查看当前选中工作表ToolStripMenuItem.Click += 查看当前选中工作表ToolStripMenuItem_Click;
            contextMenuStrip2.Items.Add(查看当前选中工作表ToolStripMenuItem);

            // the CAN links (2 x 2) and the 485 links
            tableLayoutPanel_top.ColumnCount = 2;
            tableLayoutPanel_top.RowCount = 2;
            tableLayoutPanel_top.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel_top.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel_top.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel_top.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel_top.Dock = DockStyle.Fill;
            tableLayoutPanel_485.Dock = DockStyle.Fill;
            tableLayoutPanel_485_2.Dock = DockStyle.Fill;
            tableLayoutPanel4.ColumnCount = 1;
            tableLayoutPanel4.Dock = DockStyle.Fill;
            tableLayoutPanel4.Controls.Add(tableLayoutPanel_485);
            tableLayoutPanel4.Controls.Add(tableLayoutPanel_485_2);
            groupBox3.Text = "485";
            groupBox3.Dock = DockStyle.Fill;
            groupBox3.Controls.Add(tableLayoutPanel4);

            // run control: the start button goes in groupBox2 (inside tableLayoutPanel3, which the User
            // layout moves), export in groupBox4 below the fixture board's link (panel3)
            tableLayoutPanel3.Dock = DockStyle.Fill;
            groupBox2.Text = "Run Control";
            groupBox2.Dock = DockStyle.Fill;
            tableLayoutPanel3.Controls.Add(groupBox2);
            button_BS_Use_COM.Text = "开始";
            button3.Text = "开始";
            button1.Text = "button1";
            button2.Text = "button2";
            panel3.Dock = DockStyle.Fill;
            tableLayoutPanel7.ColumnCount = 1;
            tableLayoutPanel7.Dock = DockStyle.Fill;
            tableLayoutPanel7.Controls.Add(panel3);
            groupBox4.Dock = DockStyle.Fill;
            tableLayoutPanel7.Controls.Add(groupBox4);

            // options
            checkBox_hideLog.Text = "隐藏日志";
            checkBox_hideLog.CheckedChanged += checkBox_hideLog_CheckedChanged;
            checkBox_hideRealTime.Text = "隐藏实时";
            checkBox_hideRealTime.CheckedChanged += checkBox_hideRealTime_CheckedChanged;
            checkBox_HiddenStep.Text = "隐藏工步";
            checkBox_HiddenStep.CheckedChanged += checkBox1_CheckedChanged;
            checkBox_enable.Text = "启用";
            checkBox_enable.CheckedChanged += checkBox_enable_CheckedChanged;
            checkBox2.Text = "记录";
            checkBox2.CheckedChanged += checkBox2_CheckedChanged;
            checkBox3.Text = "隐藏设备";
            checkBox3.CheckedChanged += checkBox3_CheckedChanged;
            checkBox1.Text = "checkBox1";
            label1.Text = "间隔(ms)";
            label1.AutoSize = true;
            label_countIndex.AutoSize = true;
            flowLayoutPanel1.Dock = DockStyle.Fill;
            panel4.Dock = DockStyle.Fill;
            panel4.Controls.Add(flowLayoutPanel1);
            panel5.Dock = DockStyle.Fill;
            tableLayoutPanel6.ColumnCount = 2;
            tableLayoutPanel6.Dock = DockStyle.Fill;
            foreach (Control c in new Control[] { checkBox_hideLog, checkBox_hideRealTime, checkBox_HiddenStep, checkBox_enable, checkBox1, checkBox2, checkBox3, label1, textBox_logInterval, label_countIndex, textBox_input, textBox1, button1, button2, button3, button_BS_Use_COM })
                tableLayoutPanel6.Controls.Add(c);
            tableLayoutPanel5.ColumnCount = 1;
            tableLayoutPanel5.Dock = DockStyle.Fill;
            tableLayoutPanel5.Controls.Add(tableLayoutPanel6);
            tableLayoutPanel5.Controls.Add(panel4);
            tableLayoutPanel5.Controls.Add(panel5);
            groupBox5.Dock = DockStyle.Fill;
            groupBox5.Controls.Add(tableLayoutPanel5);

            tableLayoutPanel2.ColumnCount = 4;
            for (int i = 0; i < 4; i++)
                tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            tableLayoutPanel2.Dock = DockStyle.Fill;
            tableLayoutPanel2.Controls.Add(groupBox3, 0, 0);
            tableLayoutPanel2.Controls.Add(tableLayoutPanel3, 1, 0);
            tableLayoutPanel2.Controls.Add(tableLayoutPanel7, 2, 0);
            tableLayoutPanel2.Controls.Add(groupBox5, 3, 0);

            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.RowCount = 2;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 40F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 60F));
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Controls.Add(tableLayoutPanel_top, 0, 0);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 0, 1);
            panel1.Dock = DockStyle.Fill;
            panel1.Controls.Add(tableLayoutPanel1);

            // log (left) and the step tables: main sheet above, real-time sheet below
            groupBox1.Text = "输出信息:";
            groupBox1.Dock = DockStyle.Fill;
            splitContainer2.Dock = DockStyle.Fill;
            splitContainer2.Orientation = Orientation.Horizontal;
            splitContainer2.ContextMenuStrip = contextMenuStrip2;
            splitContainer1.Dock = DockStyle.Fill;
            splitContainer1.Panel1.Controls.Add(groupBox1);
            splitContainer1.Panel2.Controls.Add(splitContainer2);
            panel2.Dock = DockStyle.Fill;
            panel2.Controls.Add(splitContainer1);

            splitContainer3.Dock = DockStyle.Fill;
            splitContainer3.Orientation = Orientation.Horizontal;
            splitContainer3.Panel1.Controls.Add(panel1);
            splitContainer3.Panel2.Controls.Add(panel2);

            Controls.Add(splitContainer3);
            Controls.Add(toolStrip1);
            Name = "UCAutoUpdateVerSec";
            Size = new System.Drawing.Size(1400, 900);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
