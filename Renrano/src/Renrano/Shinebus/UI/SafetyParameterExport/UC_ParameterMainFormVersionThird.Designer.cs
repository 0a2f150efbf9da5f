// The designer part of UC_ParameterMainFormVersionThird (its constructor, controls and the
// state fields its other parts use), in plainest working form.
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Renrano.Shinebus.UI.SafetyParameterExport
{
    partial class UC_ParameterMainFormVersionThird
    {
        /// <summary>Counts of the one-click export's passes and failures.</summary>
        private class ExportCounter
        {
            public int SuccessfulPassCount;
            public int SetModelErrorCount;
            public int getBalanceErrorCount;
            public int SetModelRowErrorCount;
            public int SetModelCountryErrorCount;
        }

        private System.ComponentModel.IContainer components = null;
        private Button button1;
        private Button button2;
        private Button button3;
        private CheckBox checkBox1;
        private CheckBox checkBox4;
        private RichTextBox richTextBox1;
        private TreeView treeView1;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem 导出日志ToolStripMenuItem;
        private FlowLayoutPanel panelButtons;

        private string outputDirectory = string.Empty;
        private DefaultModel CurrentdefaultModel = new DefaultModel();
        private List<DeviceInfo> deviceInfos = new List<DeviceInfo>();
        private List<TreeNode> treeNodes = new List<TreeNode>();
        private List<TreeNode> treeNodesSec = new List<TreeNode>();
        private List<CalculateExportBeforeSerial> calculateExportBeforeSerials = new List<CalculateExportBeforeSerial>();
        private List<SafetyParameterModel> ListSafetyParameterModel = new List<SafetyParameterModel>();
        private Dictionary<int, List<string>> dicTempDicListRowData = new Dictionary<int, List<string>>();
        private List<DataTable> listDataatble = new List<DataTable>();
        private Dictionary<string, List<ushort>> AddrsssList = new Dictionary<string, List<ushort>>();
        private List<string> DataParameterChinesname = new List<string>();
        private List<byte> FileAllBytes = new List<byte>();
        private StringBuilder StringBuilderLog = new StringBuilder();
        private CancellationTokenSource ctsMain = new CancellationTokenSource();
        private ExportCounter counter = new ExportCounter();
        private bool isUseDefaultDTCSelectedParameter;

        public UC_ParameterMainFormVersionThird(ShineBus.SerialPortHelper.Device device) : base(device)
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            button1 = new Button { Name = "button1", Text = "一键导出", AutoSize = true };
            button2 = new Button { Name = "button2", Text = "导入检测表格", AutoSize = true, Enabled = false };
            button3 = new Button { Name = "button3", Text = "打开测试目录", AutoSize = true };
            checkBox1 = new CheckBox { Name = "checkBox1", Text = "使用默认DTC参数", AutoSize = true };
            checkBox4 = new CheckBox { Name = "checkBox4", Text = "启用导入", AutoSize = true };
            treeView1 = new TreeView { Name = "treeView1", Dock = DockStyle.Left, Width = 260, CheckBoxes = true };
            richTextBox1 = new RichTextBox { Name = "richTextBox1", Dock = DockStyle.Fill };
            contextMenuStrip1 = new ContextMenuStrip(components);
            导出日志ToolStripMenuItem = new ToolStripMenuItem { Name = "导出日志ToolStripMenuItem", Text = "导出日志" };
            panelButtons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 40 };
            SuspendLayout();
            contextMenuStrip1.Items.Add(导出日志ToolStripMenuItem);
            richTextBox1.ContextMenuStrip = contextMenuStrip1;
            panelButtons.Controls.AddRange(new Control[] { button1, button2, button3, checkBox1, checkBox4 });
            button1.Click += button1_Click;
            button2.Click += button2_Click;
            button3.Click += button3_Click;
            checkBox1.CheckedChanged += checkBox1_CheckedChanged;
            checkBox4.CheckedChanged += checkBox4_CheckedChanged;
            导出日志ToolStripMenuItem.Click += 导出日志ToolStripMenuItem_Click;
            Controls.Add(richTextBox1);
            Controls.Add(treeView1);
            Controls.Add(panelButtons);
            Name = "UC_ParameterMainFormVersionThird";
            Dock = DockStyle.Fill;
            Size = new System.Drawing.Size(1000, 600);
            ResumeLayout(false);
        }
    }
}
