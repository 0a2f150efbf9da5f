// Designer part (missing from the first commit), written in its plainest working form from the
// control fields UCAutoUpdate declares and the handlers its parts hold.
using System.Windows.Forms;

namespace Renrano.Shinebus.UI.AutoCal
{
    partial class UCAutoUpdate
    {
        private void InitializeComponent()
        {
            tableLayoutPanel1 = new TableLayoutPanel();
            panel1 = new Panel();
            tableLayoutPanel_top = new TableLayoutPanel();
            toolStrip1 = new ToolStrip();
            toolStripButton1 = new ToolStripButton();
            toolStripSplitButton1 = new ToolStripSplitButton();
            pM1ToolStripMenuItem = new ToolStripMenuItem();
            pM2ToolStripMenuItem = new ToolStripMenuItem();
            toolStripLabel1 = new ToolStripButton();
            toolStripButton2 = new ToolStripButton();
            toolStripButton_DownloadXLSX = new ToolStripButton();
            panel2 = new Panel();
            splitContainer1 = new SplitContainer();
            dataGridView1 = new DataGridView();
            groupBox1 = new GroupBox();
            richTextBox1 = new RichTextBox();
            contextMenuStrip1 = new ContextMenuStrip();
            清空数据ToolStripMenuItem = new ToolStripMenuItem();
            查看队列中的数量ToolStripMenuItem = new ToolStripMenuItem();
            tableLayoutPanel2 = new TableLayoutPanel();
            groupBox2 = new GroupBox();
            tableLayoutPanel3 = new TableLayoutPanel();
            BtnStartProcess = new Button();
            button_export = new Button();
            Btn_StartNewSerialPort = new Button();
            button1 = new Button();
            button2 = new Button();
            checkBoxIsConnectBattery = new CheckBox();
            groupBox3 = new GroupBox();
            tableLayoutPanel4 = new TableLayoutPanel();
            tableLayoutPanel_485 = new TableLayoutPanel();
            tableLayoutPanel5 = new TableLayoutPanel();
            button_VersionSec = new Button();
            tableLayoutPanel6 = new TableLayoutPanel();
            groupBox4 = new GroupBox();
            tableLayoutPanel7 = new TableLayoutPanel();
            panel3 = new Panel();
            button3 = new Button();
            button_BS_Use_COM = new Button();
            backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            backgroundWorker2 = new System.ComponentModel.BackgroundWorker();
            backgroundWorker3 = new System.ComponentModel.BackgroundWorker();
            SuspendLayout();

            // toolbar: import, PM choice, template
            toolStripButton1.Text = "导入";
            pM1ToolStripMenuItem.Text = "PM1";
            pM2ToolStripMenuItem.Text = "PM2";
            toolStripSplitButton1.Text = "PM";
            toolStripSplitButton1.DropDownItems.AddRange(new ToolStripItem[] { pM1ToolStripMenuItem, pM2ToolStripMenuItem });
            toolStripLabel1.Text = "状态";
            toolStripButton2.Text = "日志";
            toolStripButton_DownloadXLSX.Text = "下载模板";
            toolStrip1.Items.AddRange(new ToolStripItem[] { toolStripButton1, toolStripSplitButton1, toolStripLabel1, toolStripButton2, toolStripButton_DownloadXLSX });
            toolStrip1.Dock = DockStyle.Top;

            // the CAN panes (2 x 2), filled by the constructor
            tableLayoutPanel_top.ColumnCount = 2;
            tableLayoutPanel_top.RowCount = 2;
            tableLayoutPanel_top.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel_top.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel_top.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel_top.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel_top.Dock = DockStyle.Fill;
            panel1.Controls.Add(tableLayoutPanel_top);
            panel1.Dock = DockStyle.Fill;

            // run controls: PM/BM update, version run, BS update over the serial port
            BtnStartProcess.Text = "开始";
            BtnStartProcess.Click += BtnStartProcess_BtnClick;
            button_export.Text = "导出";
            button_export.Click += btnExportLog_Click;
            Btn_StartNewSerialPort.Text = "串口";
            button1.Text = "button1";
            button2.Text = "button2";
            checkBoxIsConnectBattery.Text = "连接电池";
            checkBoxIsConnectBattery.AutoSize = true;
            tableLayoutPanel3.ColumnCount = 1;
            tableLayoutPanel3.Dock = DockStyle.Fill;
            foreach (Control c in new Control[] { BtnStartProcess, button_export, checkBoxIsConnectBattery, Btn_StartNewSerialPort, button1, button2 })
            {
                c.Dock = DockStyle.Fill;
                tableLayoutPanel3.Controls.Add(c);
            }
            groupBox2.Controls.Add(tableLayoutPanel3);
            groupBox2.Dock = DockStyle.Fill;

            button_VersionSec.Text = "开始";
            button_VersionSec.Dock = DockStyle.Fill;
            button_VersionSec.Click += button_VersionSec_Click;
            tableLayoutPanel_485.Dock = DockStyle.Fill;
            tableLayoutPanel6.Dock = DockStyle.Fill;
            tableLayoutPanel5.Dock = DockStyle.Fill;
            tableLayoutPanel5.Controls.Add(button_VersionSec);
            tableLayoutPanel4.ColumnCount = 1;
            tableLayoutPanel4.Dock = DockStyle.Fill;
            tableLayoutPanel4.Controls.Add(tableLayoutPanel_485);
            tableLayoutPanel4.Controls.Add(tableLayoutPanel6);
            tableLayoutPanel4.Controls.Add(tableLayoutPanel5);
            groupBox3.Controls.Add(tableLayoutPanel4);
            groupBox3.Dock = DockStyle.Fill;

            button3.Text = "开始";
            button3.Dock = DockStyle.Fill;
            button3.Click += button3_Click;
            button_BS_Use_COM.Text = "开始";
            button_BS_Use_COM.Dock = DockStyle.Fill;
            button_BS_Use_COM.Click += button_BS_Use_COM_Click;
            panel3.Dock = DockStyle.Fill;
            tableLayoutPanel7.ColumnCount = 1;
            tableLayoutPanel7.Dock = DockStyle.Fill;
            tableLayoutPanel7.Controls.Add(panel3);
            tableLayoutPanel7.Controls.Add(button3);
            tableLayoutPanel7.Controls.Add(button_BS_Use_COM);
            groupBox4.Controls.Add(tableLayoutPanel7);
            groupBox4.Dock = DockStyle.Fill;

            tableLayoutPanel2.ColumnCount = 3;
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 34F));
            tableLayoutPanel2.Dock = DockStyle.Fill;
            tableLayoutPanel2.Controls.Add(groupBox2, 0, 0);
            tableLayoutPanel2.Controls.Add(groupBox3, 1, 0);
            tableLayoutPanel2.Controls.Add(groupBox4, 2, 0);

            // steps table and output
            清空数据ToolStripMenuItem.Text = "清空数据";
            查看队列中的数量ToolStripMenuItem.Text = "查看队列中的数量";
            contextMenuStrip1.Items.AddRange(new ToolStripItem[] { 清空数据ToolStripMenuItem, 查看队列中的数量ToolStripMenuItem });
            richTextBox1.Dock = DockStyle.Fill;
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
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Controls.Add(panel1, 0, 0);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 0, 1);
            tableLayoutPanel1.Controls.Add(panel2, 0, 2);

            Controls.Add(tableLayoutPanel1);
            Controls.Add(toolStrip1);
            Name = "UCAutoUpdate";
            Size = new System.Drawing.Size(1200, 800);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
