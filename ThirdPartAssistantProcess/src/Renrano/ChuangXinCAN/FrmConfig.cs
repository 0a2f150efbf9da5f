/*
 * Holds the CAN settings window, which loads a shared settings object from JSON, builds an
 * editable panel bound to it, and saves it back to disk on every close. At construction
 * InitialSystemConfig loads or creates the static SysteminfoModels, generates input controls into
 * panel_CANConfigStyle, then ChangePanelBackgrounds collects and resets every ComboBox so
 * BindingComboboxDataSource can fill and bind them by the suffix of their names. Buttons open the
 * log folder, import .sym/.dbc files into the config directory, edit visual style files, and add
 * or list CAN networks kept in Frm_MainForm.frmCANConfigs. Closing by the user only hides the
 * form, so one instance is reused.
 */
using Renrano.CANBasic.UC;
using Renrano.CANBasic;
using Renrano.Component;
using Renrano.DuiHelpers;
using Renrano.SQLite;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Drawing;
using Renrano.ThirdPartAssistantProcess;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Renrano.ThirdPartAssistantProcess.Renrano.ChuangXinCAN;
using Renrano.ThirdPartAssistantProcess.UI;

namespace Renrano.ChuangXinCAN
{
    public partial class FrmConfig : Form
    {
        private readonly BindingFlags bindingAttr;

        /// <summary>
        /// Generates the labelled input controls for SysteminfoModels; its size settings must be
        /// set before CreateInputTypeCustomUIBind runs.
        /// </summary>
        private HelperUCBinding hub_state = new HelperUCBinding();
        /// <summary>
        /// Static, so every FrmConfig shares one settings object and each new instance replaces it
        /// when InitialSystemConfig runs.
        /// </summary>
        public static VM_CANDefaultSystemSetting SysteminfoModels { get; set; }
        public static Action ImportSymbolfile;
        /// <summary>
        /// Filled by ChangePanelBackgrounds with every ComboBox found under the generated panel;
        /// the binding and refresh methods work only on this list.
        /// </summary>
        List<ComboBox> comboBoxes = new List<ComboBox>();
        private System.Windows.Forms.Timer timer_rec;

        /// <summary>
        /// 当前CAN网络名称
        /// </summary>
        public string CANNetName { get; set; }

        #region 构造函数 
        /// <summary>
        /// InitializeComponent must run first, because InitialSystemConfig places the generated
        /// controls into panel_CANConfigStyle and groupBox_CANOtherConfig.
        /// </summary>
        public FrmConfig()
        {
            InitializeComponent();
            InitialSystemConfig();
        }


        /// <summary>
        /// 初始化配置
        /// </summary>
        private void InitialSystemConfig()
        {
            // If the settings file is missing, a default object is used and the file is created
            // later by OnFormClosing.
            string defaultConfigPath = CANHelper.CANConfigSystemSettingPath;

            if (System.IO.File.Exists(defaultConfigPath))
            {
                var text = Renrano.DuiHelpers.DuiHelperFile.LoadFile(defaultConfigPath);
                SysteminfoModels = Renrano.DuiHelpers.DuiHelperJson.JsonToObject<VM_CANDefaultSystemSetting>(text);
            }
            else
            {
                SysteminfoModels = new VM_CANDefaultSystemSetting();
            }
            //如果不启用自定义日志，那么会使用默认路径
            var desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.Templates);

            // The flag is a string, so only the exact text "false" selects the default log folder;
            // any other value keeps the loaded CANSaveFilePath.
            if (SysteminfoModels.IsUseCustomLog == "false")
            {
                // The folder is built under the Templates special folder, for example Templates
                // plus "CANLogFiles", and created when absent.
                SysteminfoModels.CANSaveFilePath = Path.Combine(desktopPath, "CANLogFiles");

                if (!Directory.Exists(SysteminfoModels.CANSaveFilePath))
                {
                    Directory.CreateDirectory(SysteminfoModels.CANSaveFilePath);
                }
            }
            //动态绑定值
            hub_state.TitleWidth = 100;
            hub_state.CtrlWidth = 200;
            hub_state.CtrlHeight = 50;
            hub_state.CtrlMaxCols = 1;
            hub_state.UIWidth = 300;
            hub_state.CtrlHeight = 50;
            // Builds one control per bound property of SysteminfoModels in a single column, with
            // titles 100 wide and controls 200 wide.
            hub_state.CreateInputTypeCustomUIBind(panel_CANConfigStyle, false, SysteminfoModels, ContentAlignment.TopLeft, 1, bindingAttr);
            panel_CANConfigStyle.BackColor = Color.AliceBlue; // 设置面板背景色
            panel_CANConfigStyle.Dock = DockStyle.Fill; // 填充整个GroupBox
            groupBox_CANOtherConfig.Controls.Add(panel_CANConfigStyle); // 将面板添加到GroupBox中
            // Must run before BindingComboboxDataSource: it clears each ComboBox's DataSource and
            // bindings and fills comboBoxes, so with the order swapped the list would be empty and
            // no ComboBox would be bound.
            ChangePanelBackgrounds(panel_CANConfigStyle);
            BindingComboboxDataSource();

        }
        #endregion

        /// <summary>
        /// 打开窗体
        /// </summary>
        public void ShowFromTop()
        {
            // A hidden form is shown; a visible but minimized one is restored; Activate then
            // brings it to the front in both cases.
            if (!this.Visible)
            {
                this.Show();
            }
            else
            {
                if (this.WindowState == FormWindowState.Minimized)
                {
                    // 还原窗口
                    this.WindowState = FormWindowState.Normal;
                }
            }
            this.Activate();
        }

        private void FrmCANConfig_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        /// <summary>
        /// 配置下拉框选项
        /// </summary>
        private void BindingComboboxDataSource()
        {
            // Each ComboBox is matched by the part of its name after the first underscore, e.g.
            // "x_IsStartAutoLog" gives "IsStartAutoLog"; a name without an underscore yields null
            // and matches no branch.
            foreach (var comboBox in comboBoxes)
            {
                //获取下拉框后缀名称
                var typeName = comboBox.Name.Split('_').ElementAtOrDefault(1);
                if (typeName == "IsUseCustomLog")
                {
                    // 绑定值
                    comboBox.DisplayMember = "Name"; // 显示的属性
                    comboBox.ValueMember = "Value"; // 隐藏的值属性
                    // Name and Value are the same string, so the bound SelectedValue writes "true"
                    // or "false" straight into the model; OnPropertyChanged pushes it as soon as
                    // the selection changes.
                    comboBox.DataSource = new[] { "true", "false" }.Select(x => new { Name = x, Value = x }).ToList();
                    comboBox.DataBindings.Add("SelectedValue", SysteminfoModels, "IsUseCustomLog", true, DataSourceUpdateMode.OnPropertyChanged);
                }
                if (typeName == "IsStartAutoLog")
                {
                    // 绑定值
                    comboBox.DisplayMember = "Name"; // 显示的属性
                    comboBox.ValueMember = "Value"; // 隐藏的值属性
                    comboBox.DataSource = new[] { "true", "false" }.Select(x => new { Name = x, Value = x }).ToList();
                    comboBox.DataBindings.Add("SelectedValue", SysteminfoModels, "IsStartAutoLog", true, DataSourceUpdateMode.OnPropertyChanged);
                }
                if (typeName == "CANParameterProfile")
                {
                    // Lists the .sym and .dbc files in the config directory by file name with
                    // extension; if the bound value names no listed file, no item matches it.
                    var fileNames = CANHelper.GetFilteredFiles(CANHelper.CANConfigDirectory, new[] { ".sym", ".dbc" }).Select(x => Path.GetFileName(x));
                    // 绑定值
                    comboBox.DisplayMember = "Name"; // 显示的属性
                    comboBox.ValueMember = "Value"; // 隐藏的值属性
                    comboBox.DataSource = fileNames.Select(x => new { Name = x, Value = x }).ToList();
                    comboBox.DataBindings.Add("SelectedValue", SysteminfoModels, "CANParameterProfile", true, DataSourceUpdateMode.OnPropertyChanged);
                    // Disabled, so this value can only be changed by replacing the file list
                    // through the import handler.
                    comboBox.Enabled = false;
                }
                if (typeName == "CANVisualParameterStylePCS")
                {
                    // The binding is added inside the callback so it is attached only after
                    // UpdateComboBox has set the data source.
                    UpdateComboBox("PCS--BMS", "CANVisualParameterStylePCS", comboBox, (propertyName) =>
                    {
                        comboBox.DataBindings.Add("SelectedValue", SysteminfoModels, propertyName, true, DataSourceUpdateMode.OnPropertyChanged);
                    });

                }
                if (typeName == "CANVisualParameterStyleBMS")
                {
                    UpdateComboBox("BMS--PCS", "CANVisualParameterStyleBMS", comboBox, (propertyName) =>
                    {
                        comboBox.DataBindings.Add("SelectedValue", SysteminfoModels, propertyName, true, DataSourceUpdateMode.OnPropertyChanged);
                    });
                }
            }
        }

        /// <summary>
        /// 修改下拉框选项
        /// </summary>
        private void ChangeComboboxDataSource()
        {
            // Refreshes only the two style lists and passes no callback, because adding a second
            // binding on SelectedValue of the same ComboBox throws ArgumentException.
            foreach (var comboBox in comboBoxes)
            {
                var typeName = comboBox.Name.Split('_').ElementAtOrDefault(1);
                if (typeName == "CANVisualParameterStylePCS")
                {
                    UpdateComboBox("PCS--BMS", "CANVisualParameterStylePCS", comboBox);
                }
                if (typeName == "CANVisualParameterStyleBMS")
                {
                    UpdateComboBox("BMS--PCS", "CANVisualParameterStyleBMS", comboBox);
                }
            }
        }
        /// <summary>
        /// 打开自定义CAN信号列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonConfigVisualParameters_Click(object sender, EventArgs e)
        {
            FrmBaseDefault frmBaseDefault = new FrmBaseDefault();
            frmBaseDefault.Text = "新建";
            var uc = new UC_CustomVisualParameterDatagridview() { Dock = DockStyle.Fill };
            // Controls.Add moves a control between parents, so the control ends up only in the
            // dialog once it is added there below.
            this.Controls.Add(uc);
            this.StartPosition = FormStartPosition.CenterScreen;
            frmBaseDefault.Controls.Add(uc);
            frmBaseDefault.StartPosition = FormStartPosition.CenterScreen;
            frmBaseDefault.ShowDialog();

            // Runs after the modal dialog closes so style files created or removed in it appear in
            // the PCS and BMS lists.
            ChangeComboboxDataSource();
        }

        public void HideForm()
        {
            this.Hide();
        }

        public void ShowForm()
        {
            this.Show();
        }


        public static Action<string, Control> OnDeleteCANNet { get; set; }



        /// <summary>
        /// 关闭时
        /// </summary>
        /// <param name="e"></param>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Only warns; the close continues and the settings are still saved with the empty
            // path.
            if (SysteminfoModels.IsStartAutoLog == "true" && string.IsNullOrEmpty(SysteminfoModels.CANSaveFilePath))
            {
                MessageBox.Show("请选择日志保存路径");
            }
            base.OnFormClosing(e);

            // Saved on every close attempt, including the user closes that are turned into a hide
            // below.
            string json = DuiHelperJson.ObjectToJson(SysteminfoModels);
            DuiHelperFile.SaveFile(json, Path.Combine(CANHelper.CANConfigSystemSettingPath));

            // User closes are cancelled and the form hidden so the same instance and its bindings
            // can be shown again; closes from other reasons, such as application exit, proceed.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true; // 取消关闭
                this.Hide(); //隐藏窗体
            }
        }

        /// <summary>
        /// 配置控件
        /// </summary>
        /// <param name="container"></param>
        private void ChangePanelBackgrounds(Control container)
        {
            // Walks the whole control tree recursively, so ComboBoxes nested in generated panels
            // or group boxes are also found.
            foreach (Control control in container.Controls)
            {
                if (control is Panel || control is GroupBox)
                {
                    control.BackColor = SystemColors.Control; // 修改背景色
                }
                if (control is TextBox)
                {
                    control.Width = 200;
                }
                if (control is ComboBox comboBox)
                {
                    comboBox.DataSource = null;
                    comboBox.DataBindings.Clear();
                    comboBox.Width = 200;
                    comboBox.Height = 30;
                    comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                    // The Contains check keeps comboBoxes free of duplicates if this method runs
                    // again on the same controls.
                    if (!comboBoxes.Contains(comboBox))
                    {
                        comboBoxes.Add(comboBox);
                    }
                }
                if (control.HasChildren)
                {
                    ChangePanelBackgrounds(control); // 递归调用
                }
            }
        }

        private void UpdateComboBox(string directorySuffix, string propertyName, ComboBox comboBox, Action<string> action = null)
        {

            // Lists the .json files in the named subfolder of the style directory, shown without
            // extension, e.g. "a.json" becomes "a".
            var fileNames = CANHelper.GetFilteredFiles(Path.Combine(CANHelper.CANConfigStyleDirectory, directorySuffix), new[] { ".json" }).Select(x => Path.GetFileNameWithoutExtension(x));
            // 绑定值
            comboBox.DisplayMember = "Name"; // 显示的属性
            comboBox.ValueMember = "Value"; // 隐藏的值属性
            comboBox.DataSource = fileNames.Select(x => new { Name = x, Value = x }).ToList();
            // The callback receives propertyName so the caller can bind SelectedValue to the
            // matching model property after the list is in place.
            action?.Invoke(propertyName);
        }

        /// <summary>
        /// Opens the log folder in Explorer, quoting the path so spaces survive; a missing folder
        /// is only reported on the console.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            if (SysteminfoModels != null)
            {
                // 获取路径
                string path = SysteminfoModels.CANSaveFilePath;

                // 检查路径是否存在
                if (Directory.Exists(path))
                {
                    // 打开文件夹
                    Process.Start("explorer.exe", "\"" + path + "\"");
                }
                else
                {
                    Console.WriteLine("指定的目录不存在。");
                }
            }
        }

        private void button4_Click(object sender, EventArgs e)
        {
            FrmBaseDefault frmBaseDefault = new FrmBaseDefault();
            frmBaseDefault.Text = "CAN网络列表";
            var network = new UC_CANNetList() { Dock = DockStyle.Fill };
            this.Controls.Add(network);
            this.StartPosition = FormStartPosition.CenterScreen;
            frmBaseDefault.Controls.Add(network);
            frmBaseDefault.StartPosition = FormStartPosition.CenterScreen;

            // Every registered network control is moved into the list's flow panel, since a
            // control can have only one parent.
            foreach (var item in Frm_MainForm.frmCANConfigs)
            {
                network.flowLayoutPanel1.Controls.Add(item);
            }
            frmBaseDefault.ShowDialog();
        }

        private void button3_Click(object sender, EventArgs e)
        {
            // 创建并显示输入对话框
            var selectionDialog = new FrmSelectionAndInputDialog(new List<string> { "CXCAN", "PCAN" });
            selectionDialog.Text = "选择CAN网卡";
            var dialogResult = selectionDialog.ShowDialog();

            // 检查用户输入
            if (dialogResult == DialogResult.OK)
            {
                // Both a network type and a name are required; a cancelled dialog or an empty
                // field shows the same "no network selected" message.
                if (!string.IsNullOrEmpty(selectionDialog.SelectedItem) && !string.IsNullOrEmpty(selectionDialog.ItemName))
                {
                    // Names are checked across all registered networks regardless of type, so a
                    // CXCAN and a PCAN network cannot share a name.
                    var controlBase = Frm_MainForm.frmCANConfigs.FirstOrDefault(o => o.CANNetName == selectionDialog.ItemName);
                    if (selectionDialog.SelectedItem.Equals("CXCAN"))
                    {
                        if (controlBase == null)
                        {
                            // The new network is registered in the shared list; choosing OK then
                            // reuses the list handler with null arguments to show it.
                            FrmCANConfig frmCAN = new FrmCANConfig();
                            frmCAN.CANNetName = selectionDialog.ItemName;
                            frmCAN.SetName(frmCAN.CANNetName);
                            Frm_MainForm.frmCANConfigs.Add(frmCAN);
                            DialogResult result = MessageBox.Show(
                            "添加网络成功,是否查看网络列表？", // 消息
                            "确认操作", // 标题
                            MessageBoxButtons.OKCancel, // 按钮
                            MessageBoxIcon.Question // 图标
                            );
                            // 根据用户响应处理不同的情况
                            if (result == DialogResult.OK)
                            {
                                button4_Click(null, null);
                            }
                            else
                            {
                                MessageBox.Show("创建CXCAN网络成功!");
                            }
                        }
                        else
                        {
                            MessageBox.Show("当前网络名称已存在,请重命名!");
                        }
                    }
                    if (selectionDialog.SelectedItem.Equals("PCAN"))
                    {
                        if (controlBase == null)
                        {
                            UC_PCan frmCAN = new UC_PCan();
                            frmCAN.CANNetName = selectionDialog.ItemName;
                            frmCAN.SetName(frmCAN.CANNetName);
                            Frm_MainForm.frmCANConfigs.Add(frmCAN);
                            DialogResult result = MessageBox.Show(
                            "添加网络成功,是否查看网络列表？", // 消息
                            "确认操作", // 标题
                            MessageBoxButtons.OKCancel, // 按钮
                            MessageBoxIcon.Question // 图标
                            );
                            // 根据用户响应处理不同的情况
                            if (result == DialogResult.OK)
                            {
                                button4_Click(null, null);
                            }
                            else
                            {
                                MessageBox.Show("创建PCAN网络成功!");
                            }
                        }
                        else
                        {
                            MessageBox.Show("当前网络名称已存在,请重命名!");
                        }
                    }
                }
                else
                {
                    MessageBox.Show("没有选中网络!");
                }
            }
            else
            {
                MessageBox.Show("没有选中网络!");
            }
        }

        /// <summary>
        ///  打开Symbols文件目录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonOpenSymbolDirectory_Click(object sender, EventArgs e)
        {
            var path = CANHelper.CANConfigDirectory;
            OpenFileDialog openDlg = new OpenFileDialog();
            openDlg.DefaultExt = "sym"; //默认打开文件类型
            openDlg.Filter = "Symbol文件|*.sym|dbc文件|*.dbc";
            // The dialog result is not checked; a cancel leaves FileName empty, which the check
            // below treats as no file chosen.
            openDlg.ShowDialog();
            string fileUrl = openDlg.FileName;
            // 判断是否选中了文件
            if (!string.IsNullOrEmpty(fileUrl))
            {
                string destFile = Path.Combine(path, Path.GetFileName(fileUrl));
                // Copying is skipped when the chosen file already sits in the config directory,
                // since copying a file onto itself would fail; otherwise an existing file with
                // that name is overwritten.
                if (!string.Equals(Path.GetFullPath(fileUrl), Path.GetFullPath(destFile), StringComparison.OrdinalIgnoreCase))
                {
                    System.IO.File.Copy(fileUrl, destFile, true);
                }

                MessageBox.Show($"导入文件成功!");
                // 查找 ComboBox
                var systembox = comboBoxes.FirstOrDefault(o => o.Name.Contains("CANParameterProfile"));

                // 更新 ComboBox
                if (systembox != null)
                {
                    var fileNames = CANHelper.GetFilteredFiles(CANHelper.CANConfigDirectory, new[] { ".sym", ".dbc" }).Select(x => Path.GetFileName(x));
                    // 绑定值
                    systembox.DisplayMember = "Name"; // 显示的属性
                    systembox.ValueMember = "Value"; // 隐藏的值属性
                    // Only the item list is replaced; the binding added in
                    // BindingComboboxDataSource stays attached to this ComboBox.
                    systembox.DataSource = fileNames.Select(x => new { Name = x, Value = x }).ToList();
                }
            }
        }
    }
}
