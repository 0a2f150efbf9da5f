/*
 * Main window of a Windows Forms tool. It builds a left navigation tree whose leaf names pick the
 * page shown in the main panel, and it keeps one page per name in the static dicMenu_Controls so
 * that a page keeps its state between visits. The constructor subscribes to static callbacks of
 * other components and then fires the workbook callback at once, which fills the device combo box.
 * Next it restores the saved device and builds the menu, and building the menu opens the first CAN
 * page. RS485 pages need the device instance from the RS485 configuration form, and the form
 * closes that instance's serial port before it shows such a page. Every menu click cancels the
 * shared CancellationTokenSource and replaces it.
 */
using Renrano.Shinebus.UI;
using System;
using System.IO.Ports;
using System.Reactive.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using Renrano.Core;
using Renrano.Shinebus.Common;
using Renrano.Shinebus.UI.AutoCal;
using Renrano.Shinebus.UI.ModbusModual;
using System.Threading;
using Renrano.Component;
using Renrano.Component.UC;
using Renrano.ChuangXinCAN;
using System.IO;
using System.Drawing;
using Renrano.DuiHelpers;
using Renrano.ThirdPartAssistantProcess.UI;
using System.Linq;
using Renrano.ThirdPartAssistantProcess.Model;
using static Renrano.Component.Cls.ExcelHelper;
using Renrano.Component.Cls;
using Renrano.CANBasic.UC;
using Renrano.ThirdPartAssistantProcess.Renrano.ChuangXinCAN;

namespace Renrano.ThirdPartAssistantProcess
{
    public class Frm_MainForm : Form
    {
        /// <summary>
        /// Invoked with the clicked node's Name before a page is shown, from LeftMenuClick and
        /// again from CloseSerialPortAndInitDeviceInstance.
        /// </summary>
        public static Action<string> ShowMenuName;
        /// <summary>
        /// Name of the last clicked node. ComboBox_DeviceName_SelectedIndexChanged reads it to
        /// decide whether the rebuilt CAN data page must replace the one on screen.
        /// </summary>
        public static string CurrentMenuName;
        SerialPortAssistant.Frm_MainForm_SerialPort mainForm;
        readonly System.Reflection.BindingFlags bindingAttr;
        /// <summary>
        /// CAN networks that toolStripButton5_Click creates, at most one per CANNetName. The
        /// FrmConfig.OnDeleteCANNet handler in the constructor removes entries from it.
        /// </summary>
        public static List<UC_CANBase> frmCANConfigs = new List<UC_CANBase>();
        /// <summary>
        /// Node names and page-cache keys in one. initialUI uses them as node text and Name, and
        /// LeftMenuClick switches on them, so each value must stay unique. The only node whose Name
        /// equals SerialPortext3 is the top-level firmware node, which has no children.
        /// </summary>
        public static class NavMenuItemtextName
        {
            public const string CANtext1 = "CAN协议匹配报文";
            public const string CANtext2 = "BMS数据面板(CAN)";
            public const string CANtext3 = "PCS信息";
            public const string SerialPortext1 = "Modbus Test";
            public const string SerialPortext2 = "BMS数据面板(RS485)";
            public const string SerialPortext3 = "固件更新";
        }

        /// <summary>
        /// Built in initialUI, once per call.
        /// </summary>
        public static UC_SystemSettingSerialPort uc_SystemSetting = null;
        /// <summary>
        /// LeftMenuClick cancels this source and assigns a new one on every click. Code that needs
        /// cancellation for the current page must read the field each time rather than keep an old
        /// instance.
        /// </summary>
        public static CancellationTokenSource CancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Page cache keyed by menu name. CreateAndShowUserControl and AddControlToPanel build a
        /// page only when its key is missing. AddExistControlToPanel and the Change485 handler
        /// overwrite an existing entry.
        /// </summary>
        public static Dictionary<string, UserControl> dicMenu_Controls = new Dictionary<string, UserControl>();
        /// <summary>
        /// Receives every RS485 data page that is newly built, from both CreateAndShowUserControl
        /// and the Change485 handler.
        /// </summary>
        public static Action<UserControl> HasContrlRS485 = null;
        /// <summary>
        /// "Default" selects UC_ThirdPartUpdate. Any other non-empty value selects
        /// ModbusModualDatagridView. An empty value means no page is built.
        /// </summary>
        public static string CurrentlyRS485Style = "Default";
        /// <summary>
        /// The constructor adds a handler that rebuilds the RS485 data page for the current
        /// CurrentlyRS485Style; the string argument is not read.
        /// </summary>
        public static Action<string> Change485;

        /// <summary>
        /// One shared configuration form, created on first need by the constructor or by the
        /// ShowConfigFormCAN handler.
        /// </summary>
        public static FrmConfig frmConfig = null;
        public static VM_CANDefaultSystemSetting SysteminfoModels { get; set; }

        private System.ComponentModel.IContainer components = null;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel_menu;
        private Panel panel_Main;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripButton2;
        private ToolStripButton Serialport_toolStripButton;
        private ToolStripLabel toolStripLabel_SerialportInfor;
        private PictureBox pictureBox1;
        private ToolStripButton toolStripButton3;
        private FlowLayoutPanel flowLayoutPanel1;
        private Label label1;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripLabel toolStripLabel_error;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton toolStripButton4;
        private ToolStripSeparator toolStripSeparator5;
        private ComboBox comboBox_DeviceName;
        private Label label_DeviceName;
        private ToolStripButton toolStripButton5;
        /// <summary>
        /// initialUI replaces this instance with a new one before use. Later code such as the
        /// Change485 handler works on the instance built there.
        /// </summary>
        private Sunny.UI.UINavMenu MainMenu = new Sunny.UI.UINavMenu();

        public Frm_MainForm()
        {
            // The language settings are read from the config file and applied before
            // InitializeComponent builds the controls.
            PubLangSer.Init(ConfigFileModify.GetConfigFileModel().Language);
            PubLangSer.InitShinebus(PubLangSer.Lang(Langs.缺少配置文件));
            InitializeComponent();
            if (frmConfig == null)
            {
                frmConfig = new FrmConfig();
            }
            // Receives a workbook path and adds one device/protocol entry per qualifying sheet to
            // FrmConfig.SysteminfoModels, then binds that list to the combo box. This handler must
            // be subscribed before GetConfigXlsxFileName invokes it below.
            CANHelper.GetDreviceNameFromSheet += o =>
            {
                var files = ExcelReader.GetSheeNames(o);
                if (files.Contains(CANHelper.CANSendingSheetName))
                {
                    files.Remove(CANHelper.CANSendingSheetName);
                }
                if (files.Contains(CANHelper.RS485SheetName))
                {
                    files.Remove(CANHelper.CANSendingSheetName);
                }
                // These are property names of CANDevciceNameProtocolNameModel, the item type of
                // the list bound at the end of the handler.
                comboBox_DeviceName.DisplayMember = "DevciceName";
                comboBox_DeviceName.ValueMember = "SymName";
                // Each returned entry's Value is a DataTable. Its TableName becomes the protocol
                // name of the entry built from it.
                var xlTable = ExcelReader.ProcessExcelFile(o, new List<int>() { 2 }, new List<string>() { CANHelper.CANSendingSheetName, CANHelper.RS485SheetName });
                if (xlTable != null)
                {
                    foreach (var item in xlTable)
                    {
                        var table = DuiHelperConvert.DataTableToList<ChineseNameWithEnglishName>(item.Value);
                        if (table != null)
                        {
                            // Only the first row with both DeviceName and SymName set describes
                            // the sheet, so each sheet adds at most one entry and the remaining
                            // rows are ignored.
                            var dataConfigName = table.FirstOrDefault(h => !string.IsNullOrEmpty(h.DeviceName) && !string.IsNullOrEmpty(h.SymName));
                            if (dataConfigName != null)
                            {
                                dataConfigName.ProtocolName = item.Value.TableName;
                                // The entry is kept only when a file named after SymName exists in
                                // CANConfigDirectory, so a device whose profile file is missing
                                // never reaches the combo box.
                                if (File.Exists(Path.Combine(CANHelper.CANConfigDirectory, dataConfigName.SymName)))
                                {
                                    // All three fields are compared, so running the handler again
                                    // on the same workbook adds no duplicates to the list, which
                                    // lives on FrmConfig and persists.
                                    if (FrmConfig.SysteminfoModels.CANDevciceNameProtocolNameModellist.FirstOrDefault(C => C.DevciceName == dataConfigName.DeviceName && C.ProtocolName == dataConfigName.ProtocolName && C.SymName == dataConfigName.SymName) == null)
                                    {
                                        var CANDevciceNameProtocolNameModel = new CANDevciceNameProtocolNameModel()
                                        {
                                            DevciceName = dataConfigName.DeviceName,
                                            ProtocolName = dataConfigName.ProtocolName,
                                            SymName = dataConfigName.SymName,
                                        };
                                        FrmConfig.SysteminfoModels.CANDevciceNameProtocolNameModellist.Add(CANDevciceNameProtocolNameModel);
                                    }
                                }
                            }
                        }
                    }
                    // Binding happens only when the workbook was read. On the first call this
                    // comes before SelectedIndexChanged is subscribed, so binding does not run the
                    // selection handler.
                    comboBox_DeviceName.DataSource = FrmConfig.SysteminfoModels.CANDevciceNameProtocolNameModellist;
                }
            };
            // Centres the shared configuration form and brings it to the front, creating it first
            // if it is null.
            CANHelper.ShowConfigFormCAN += () =>
            {
                if (frmConfig == null)
                {
                    frmConfig = new FrmConfig();
                }
                frmConfig.StartPosition = FormStartPosition.CenterScreen;
                frmConfig?.ShowFromTop();
            };
            // Fires the workbook handler subscribed above, so the combo box is filled at this
            // point.
            GetConfigXlsxFileName();
            comboBox_DeviceName.SelectedIndexChanged += ComboBox_DeviceName_SelectedIndexChanged;
            // Setting -1 first makes the following assignment a real change, so the selection
            // handler runs for it; with -1 the combo box text is empty and the handler returns
            // early.
            comboBox_DeviceName.SelectedIndex = -1;
            if (comboBox_DeviceName.Items.Count > 0)
            {
                var deviceName = ConfigFileModify.GetConfigFileModel().PCSSelectedDevice;
                var CANDiviceselect = FrmConfig.SysteminfoModels.CANDevciceNameProtocolNameModellist.FirstOrDefault(C => C.DevciceName == deviceName);
                // The saved device is restored only while its profile file still exists. For
                // example, if PCSSelectedDevice names the entry at index 2 and its file exists,
                // index 2 is selected; otherwise index 0 is selected.
                if (CANDiviceselect != null && !string.IsNullOrEmpty(deviceName) && File.Exists(Path.Combine(CANHelper.CANConfigDirectory, CANDiviceselect.SymName)))
                {
                    comboBox_DeviceName.SelectedIndex = FrmConfig.SysteminfoModels.CANDevciceNameProtocolNameModellist.IndexOf(CANDiviceselect);
                }
                else
                    comboBox_DeviceName.SelectedIndex = 0;
            }
            // The menu is built after the device selection, so the CAN data page cached by the
            // selection handler is already there when the menu is clicked.
            initialUI();

            StartPosition = FormStartPosition.CenterScreen;
            // The status text turns red when it contains either of the two listed keywords and
            // green otherwise.
            SerialPortAssistant.Frm_MainForm_SerialPort.ShowSerialPortMessage += o =>
            {
                if (o.Contains("错误") || o.Contains("断开"))
                    toolStripLabel_SerialportInfor.ForeColor = Color.Red;
                else
                    toolStripLabel_SerialportInfor.ForeColor = Color.Green;
                toolStripLabel_SerialportInfor.Text = o;
            };
            // Removes the network whose CANNetName equals str, but only when the control passed in
            // is itself in frmCANConfigs.
            FrmConfig.OnDeleteCANNet += (str, ctrl) =>
            {
                var com = frmCANConfigs.FirstOrDefault(o => o.CANNetName == str);
                if (frmCANConfigs.Contains(ctrl))
                {
                    if (com != null)
                    {
                        frmCANConfigs.Remove(com);
                    }
                }
            };
            // Does nothing until the RS485 configuration form has produced a device instance. It
            // stops the cached RS485 data page if that page is a BaseUC, closes the port if it is
            // connected, and builds a new page for the current style. It then replaces the cache
            // entry and shows the new page.
            Change485 += (o) =>
            {
                if (SerialPortAssistant.Frm_MainForm_SerialPort._DeviceInstance != null)
                {
                    panel_Main.Controls.Clear();
                    var key = "BMS数据面板(RS485)";
                    UserControl ShowForm = null;
                    if (dicMenu_Controls.ContainsKey(key))
                    {
                        if (dicMenu_Controls[key] is BaseUC uC)
                        {
                            uC.SetStop();
                        }
                    }
                    // Moves the menu selection to the second child of the second top node, which
                    // is SerialPortext2 in the order initialUI builds the tree.
                    _ = MainMenu.SelectedNode = MainMenu.Nodes[1].Nodes[1];
                    if (CurrentlyRS485Style != "" && !string.IsNullOrEmpty(CurrentlyRS485Style))
                    {
                        if (SerialPortAssistant.Frm_MainForm_SerialPort._DeviceInstance.DicServerSerialPort[nameof(SerialPortAssistant.Frm_MainForm_SerialPort)].serialPortHelper.IsConnected)
                            SerialPortAssistant.Frm_MainForm_SerialPort._DeviceInstance.DicServerSerialPort[nameof(SerialPortAssistant.Frm_MainForm_SerialPort)].serialPortHelper.closeSerial();
                        if (CurrentlyRS485Style == "Default")
                        {
                            ShowForm = new UC_ThirdPartUpdate(SerialPortAssistant.Frm_MainForm_SerialPort._DeviceInstance)
                            { Dock = DockStyle.Fill };
                        }
                        else
                        {
                            ShowForm = new ModbusModualDatagridView(SerialPortAssistant.Frm_MainForm_SerialPort._DeviceInstance)
                            { Dock = DockStyle.Fill };
                        }
                        HasContrlRS485?.Invoke(ShowForm);
                    }
                    if (!dicMenu_Controls.ContainsKey(key))
                    {
                        dicMenu_Controls.Add(key, ShowForm);
                    }
                    else
                    {
                        dicMenu_Controls[key] = ShowForm;
                    }
                    panel_Main.Controls.Add(dicMenu_Controls[key]);
                }
            };
        }
        /// <summary>
        /// Builds the path
        /// ProgramDirWithBin\Config\TempxlsxFile\BatteryDataPortConfigurationTable.xlsx and hands
        /// it to the workbook callback. The call does nothing if no handler is subscribed.
        /// </summary>
        static void GetConfigXlsxFileName()
        {
            var AttributeConfigDicPath = Service.ProgramDirWithBin;
            string source = Path.Combine(AttributeConfigDicPath, "Config", "TempxlsxFile");
            var filename = Path.Combine(source, "BatteryDataPortConfigurationTable.xlsx");
            CANHelper.GetDreviceNameFromSheet?.Invoke(filename);
        }

        /// <summary>
        /// Saves the chosen device under PCSSelectedDevice and copies its name, profile file and
        /// protocol into FrmConfig.SysteminfoModels. It then rebuilds the CAN data page so the new
        /// page is built under the new settings, and swaps it onto the screen only when that page
        /// is the current one.
        /// </summary>
        private void ComboBox_DeviceName_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(comboBox_DeviceName.Text))
            {
                var selectednameModle = comboBox_DeviceName.SelectedItem as CANDevciceNameProtocolNameModel;
                if (selectednameModle != null)
                {
                    var key = "PCSSelectedDevice";
                    if (!string.IsNullOrEmpty(key))
                    {
                        ConfigFileModify.UpdateAConfig(key, selectednameModle.DevciceName);
                        FrmConfig.SysteminfoModels.CANDeviceName = selectednameModle.DevciceName;
                        FrmConfig.SysteminfoModels.CANParameterProfile = selectednameModle.SymName;
                        FrmConfig.SysteminfoModels.ProtocolName = selectednameModle.ProtocolName;
                        // This call replaces the cached page but does not add it to the panel; the
                        // check below does that when the page is visible.
                        AddExistControlToPanel(NavMenuItemtextName.CANtext2, typeof(UC_PCSDataGridView), CANHelper.BMSUserControlName);
                        if (CurrentMenuName == NavMenuItemtextName.CANtext2)
                        {
                            panel_Main.Controls.Clear();
                            panel_Main.Controls.Add(dicMenu_Controls[NavMenuItemtextName.CANtext2]);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Configures the navigation control, builds the tree, opens the first CAN page and
        /// subscribes the error-label updater. The status colour rule is the same as in the
        /// constructor, with one extra keyword.
        /// </summary>
        private void initialUI()
        {
            MainMenu = new Sunny.UI.UINavMenu();
            MainMenu.Dock = DockStyle.Fill;
            MainMenu.BackColor = Color.FromArgb(240, 240, 240);
            MainMenu.BorderStyle = BorderStyle.None;
            MainMenu.DrawMode = TreeViewDrawMode.OwnerDrawAll;
            MainMenu.FillColor = Color.FromArgb(240, 240, 240);
            MainMenu.Font = new Font("微软雅黑", 9F);
            MainMenu.ForeColor = Color.FromArgb(48, 48, 48);
            MainMenu.FullRowSelect = true;
            MainMenu.HoverColor = Color.FromArgb(230, 230, 230);
            MainMenu.ItemHeight = 30;
            MainMenu.MenuStyle = Sunny.UI.UIMenuStyle.Custom;
            MainMenu.ScrollBarWidth = 0;
            MainMenu.ScrollBarColor = Color.Transparent;
            MainMenu.ScrollBarHoverColor = Color.Transparent;
            MainMenu.ScrollBarPressColor = Color.Red;
            MainMenu.ScrollFillColor = Color.FromArgb(240, 240, 240);
            MainMenu.SecondBackColor = Color.FromArgb(235, 235, 235);
            MainMenu.SelectedColor = Color.FromArgb(250, 250, 250);
            MainMenu.SelectedColor2 = Color.FromArgb(250, 250, 250);
            MainMenu.SelectedForeColor = Color.FromArgb(140, 140, 140);
            MainMenu.SelectedHighColor = Color.FromArgb(140, 140, 140);
            MainMenu.ShowLines = false;
            MainMenu.Size = new Size(260, 353);
            MainMenu.Style = Sunny.UI.UIStyle.Blue;
            MainMenu.TabIndex = 22;
            MainMenu.TipsFont = new Font("微软雅黑", 10F, FontStyle.Regular, GraphicsUnit.Point, 134);
            MainMenu.ZoomScaleRect = new Rectangle(0, 0, 0, 0);
            MainMenu.MenuItemClick += LeftMenuClick;
            panel_menu.Controls.Add(MainMenu);
            // The tree follows this dictionary's order. Index-based code depends on it:
            // Nodes[0].Nodes[0] is used for the start page and Nodes[1].Nodes[1] in the Change485
            // handler.
            Dictionary<string, List<string>> myDict = new Dictionary<string, List<string>>()
            {
               {
                   "CAN通信匹配",
                   new List<string>{NavMenuItemtextName.CANtext1,NavMenuItemtextName.CANtext2}
               },
               {
                   "RS485通信匹配",
                   new List<string>{NavMenuItemtextName.SerialPortext1,NavMenuItemtextName.SerialPortext2}
               },
               {
                   "固件更新",
                   new List<string>()
               }
            };
            foreach (KeyValuePair<string, List<string>> kvp in myDict)
            {
                string key = kvp.Key;
                TreeNode treeNode1 = new TreeNode(key);
                treeNode1.ExpandAll();
                // Name is set equal to the displayed text, and LeftMenuClick switches on Name.
                treeNode1.Name = key;
                MainMenu.Nodes.Add(treeNode1);
                for (int j = 0; j < kvp.Value.Count; j++)
                {
                    string text = kvp.Value[j];
                    TreeNode treeChild1 = new TreeNode(text);
                    treeNode1.Nodes.Add(treeChild1);
                    treeChild1.Name = text;
                }
            }
            uc_SystemSetting = new UC_SystemSettingSerialPort() { Dock = DockStyle.Fill };
            MainMenu.SelectedNode = MainMenu.Nodes[0];
            // Called directly with no menu item and page index 0, so the CAN matching page is
            // shown at start-up without a user click.
            LeftMenuClick(MainMenu.Nodes[0].Nodes[0], null, 0);
            ShowDataActionsCollection.SendErrorMessageActions += o =>
            {
                // The update is passed to HelperWin.UpdateUI together with this form rather than
                // set directly, because the message can come from elsewhere than the form's own
                // event handlers.
                HelperWin.UpdateUI(this, () =>
                {
                    if (o.Contains("错误") || o.Contains("断开") || o.Contains("发送失败"))
                        toolStripLabel_error.ForeColor = Color.Red;
                    else
                        toolStripLabel_error.ForeColor = Color.Green;
                    toolStripLabel_error.Text = o;
                });
            };
        }

        /// <summary>
        /// 显示界面
        /// </summary>
        /// <param name="node"></param>
        /// <param name="item"></param>
        private void LeftMenuClick(TreeNode node, Sunny.UI.NavMenuItem item, int pageIndex)
        {
            // Top-level category names match no case, so clicking one leaves the panel empty; it
            // still cancels the token and updates CurrentMenuName.
            var name = node.Name;
            // Cancellation comes before the panel is cleared and the name changes, so work tied to
            // the previous page is signalled before another page appears.
            CancellationTokenSource.Cancel();
            CancellationTokenSource = new CancellationTokenSource();
            panel_Main.Controls.Clear();
            ShowMenuName?.Invoke(name);
            CurrentMenuName = name;
            switch (name)
            {
                case NavMenuItemtextName.CANtext1:
                    AddControlToPanel(NavMenuItemtextName.CANtext1, typeof(UC_CANMainForm));
                    break;
                case NavMenuItemtextName.CANtext2:
                    AddControlToPanel(name, typeof(UC_PCSDataGridView), CANHelper.BMSUserControlName);
                    break;
                case NavMenuItemtextName.SerialPortext1:
                case NavMenuItemtextName.SerialPortext2:
                case NavMenuItemtextName.SerialPortext3:
                    // The RS485 pages are shown only when the machine lists at least one serial
                    // port. With none, a message appears and the main panel stays cleared.
                    var lstPortNames = System.IO.Ports.SerialPort.GetPortNames();
                    if (lstPortNames.Length == 0)
                    {
                        MessageBox.Show("当前电脑未连接485设备");
                        return;
                    }
                    // Must run before CreateAndShowUserControl, which passes the current RS485
                    // device instance to new pages. With no instance yet, the RS485 configuration
                    // form is opened first; the port is closed in both cases.
                    CloseSerialPortAndInitDeviceInstance(name);
                    CreateAndShowUserControl(name);
                    break;
                default: break;
            }
        }

        /// <summary>
        /// 关闭串口并初始化设备实例
        /// </summary>
        private void CloseSerialPortAndInitDeviceInstance(string name)
        {
            if (SerialPortAssistant.Frm_MainForm_SerialPort._DeviceInstance == null)
            {
                Serialport_toolStripButton1_Click(null, null);
            }
            else
            {
                ShowMenuName?.Invoke(name);
                CurrentMenuName = name;
            }
            SerialPortAssistant.Frm_MainForm_SerialPort._DeviceInstance?.DicServerSerialPort[nameof(SerialPortAssistant.Frm_MainForm_SerialPort)].serialPortHelper.closeSerial();
        }

        /// <summary>
        /// 根据导航菜单名称创建并显示用户控件
        /// </summary>
        /// <param name="navMenuItemTextName"></param>
        private void CreateAndShowUserControl(string navMenuItemTextName)
        {
            UserControl ShowForm = null;
            switch (navMenuItemTextName)
            {
                case NavMenuItemtextName.SerialPortext1:
                    if (!dicMenu_Controls.ContainsKey(navMenuItemTextName))
                        ShowForm = new UC_ModbusSend(SerialPortAssistant.Frm_MainForm_SerialPort._DeviceInstance)
                        { Dock = DockStyle.Fill };
                    break;
                case NavMenuItemtextName.SerialPortext2:
                    if (!dicMenu_Controls.ContainsKey(navMenuItemTextName))
                    {
                        // An empty style builds no page, and whatever value ShowForm has is then
                        // stored under this key.
                        if (!string.IsNullOrEmpty(CurrentlyRS485Style))
                        {
                            if (CurrentlyRS485Style == "Default")
                            {
                                ShowForm = new UC_ThirdPartUpdate(SerialPortAssistant.Frm_MainForm_SerialPort._DeviceInstance)
                                { Dock = DockStyle.Fill };
                            }
                            else
                            {
                                ShowForm = new ModbusModualDatagridView(SerialPortAssistant.Frm_MainForm_SerialPort._DeviceInstance)
                                { Dock = DockStyle.Fill };
                            }
                            HasContrlRS485?.Invoke(ShowForm);
                        }
                    }
                    break;
                case NavMenuItemtextName.SerialPortext3:
                    if (!dicMenu_Controls.ContainsKey(navMenuItemTextName))
                        ShowForm = new UC_FirmwareUpdate(SerialPortAssistant.Frm_MainForm_SerialPort._DeviceInstance)
                        { Dock = DockStyle.Fill };
                    break;
            }

            if (!dicMenu_Controls.ContainsKey(navMenuItemTextName))
            {
                dicMenu_Controls.Add(navMenuItemTextName, ShowForm);
            }
            else
            {
                ShowForm = dicMenu_Controls[navMenuItemTextName];
            }
            panel_Main.Controls.Add(dicMenu_Controls[navMenuItemTextName]);
        }
        /// <summary>
        /// Creates the page by reflection, so controlType needs a public constructor that matches
        /// constructorArgs. Activator.CreateInstance throws when no such constructor exists. Once
        /// created, the page is cached and reused.
        /// </summary>
        private void AddControlToPanel(string navMenuItemTextName, Type controlType, params object[] constructorArgs)
        {
            if (!dicMenu_Controls.ContainsKey(navMenuItemTextName))
            {
                var control = (UserControl)Activator.CreateInstance(controlType, constructorArgs);
                control.Dock = DockStyle.Fill;
                dicMenu_Controls.Add(navMenuItemTextName, control);
                panel_Main.Controls.Add(control);
            }
            else
            {
                panel_Main.Controls.Add(dicMenu_Controls[navMenuItemTextName]);
            }
        }

        /// <summary>
        /// Always builds a new page and overwrites the cache entry, dropping any earlier page from
        /// the dictionary. Unlike AddControlToPanel, it does not add the page to panel_Main.
        /// </summary>
        private void AddExistControlToPanel(string navMenuItemTextName, Type controlType, params object[] constructorArgs)
        {
            if (dicMenu_Controls.ContainsKey(navMenuItemTextName))
            {
                dicMenu_Controls.Remove(navMenuItemTextName);
            }

            var control = (UserControl)Activator.CreateInstance(controlType, constructorArgs);
            control.Dock = DockStyle.Fill;
            dicMenu_Controls.Add(navMenuItemTextName, control);
        }
        /// <summary>
        /// Created on first click and reused, then shown modally. Its toolbar button is hidden in
        /// InitializeComponent.
        /// </summary>
        ShineBus.Frm.Frm_Setting frmSetting = null;
        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            if (frmSetting == null)
            {
                frmSetting = new ShineBus.Frm.Frm_Setting(null, null);
            }
            frmSetting.ShowDialog();
        }
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
        }
        // 485配置
        SerialPortAssistant.Frm_MainForm_SerialPort Frm_MainForm_SerialPort_485 = null;
        /// <summary>
        /// Reuses one RS485 configuration form and sets its width, centring and TopMost every time
        /// it opens. CloseSerialPortAndInitDeviceInstance also calls this method when no device
        /// instance exists.
        /// </summary>
        private void Serialport_toolStripButton1_Click(object sender, EventArgs e)
        {
            if (Frm_MainForm_SerialPort_485 == null)
            {
                Frm_MainForm_SerialPort_485 = new SerialPortAssistant.Frm_MainForm_SerialPort();
            }
            Frm_MainForm_SerialPort_485.Width = 650;
            Frm_MainForm_SerialPort_485.StartPosition = FormStartPosition.CenterScreen;
            Frm_MainForm_SerialPort_485.TopMost = true;
            Frm_MainForm_SerialPort_485?.ShowForm();
        }

        /// <summary>
        /// 485通信监测
        /// </summary>
        private void toolStripButton3_Click(object sender, EventArgs e)
        {
            if (SerialPortAssistant.Frm_MainForm_SerialPort._DeviceInstance != null)
            {
                try
                {
                    var uc = new UC_CommunicationShinebusData(SerialPortAssistant.Frm_MainForm_SerialPort._DeviceInstance.DicServerSerialPort[nameof(SerialPortAssistant.Frm_MainForm_SerialPort)].serialPortHelper)
                    { Dock = DockStyle.Fill };
                    var frm = new FrmBaseDefault() { Text = "通讯监视" };
                    frm.StartPosition = FormStartPosition.CenterScreen;
                    frm.Controls.Add(uc);
                    frm.Show();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Opens a new, non-modal guide window on each click.
        /// </summary>
        private void toolStripButton4_Click(object sender, EventArgs e)
        {
            UC_StartGuide uC_StartGuide = new UC_StartGuide();
            uC_StartGuide.Dock = DockStyle.Fill;
            var frm = new FrmBaseDefault() { Text = "入门指南", Height = 700, Width = 820 };
            frm.StartPosition = FormStartPosition.CenterScreen;
            frm.Controls.Add(uC_StartGuide);
            frm.Show();
        }

        /// <summary>
        /// Asks for a network type and name, then creates an FrmCANConfig or a UC_PCan under that
        /// name and records it in frmCANConfigs.
        /// </summary>
        private void toolStripButton5_Click(object sender, EventArgs e)
        {
            var frmSelectionAndInputDialog = new FrmSelectionAndInputDialog(new List<string>() { "CXCAN", "PCAN" });
            frmSelectionAndInputDialog.Text = "选择CAN网卡";
            var result = frmSelectionAndInputDialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                if (!string.IsNullOrEmpty(frmSelectionAndInputDialog.SelectedItem) && !string.IsNullOrEmpty(frmSelectionAndInputDialog.ItemName))
                {
                    // The name check covers both types, so a CXCAN and a PCAN network cannot share
                    // a name.
                    var com = frmCANConfigs.FirstOrDefault(o => o.CANNetName == frmSelectionAndInputDialog.ItemName);
                    if (frmSelectionAndInputDialog.SelectedItem.Equals("CXCAN"))
                    {
                        if (com == null)
                        {
                            var f = new FrmCANConfig();
                            f.CANNetName = frmSelectionAndInputDialog.ItemName;
                            f.SetName(frmSelectionAndInputDialog.ItemName);
                            frmCANConfigs.Add(f);
                            MessageBox.Show("创建CXCAN网络成功");
                        }
                        else
                        {
                            MessageBox.Show("The selected item already exists.");
                        }
                    }
                    if (frmSelectionAndInputDialog.SelectedItem.Equals("PCAN"))
                    {
                        if (com == null)
                        {
                            var c = new UC_PCan();
                            c.CANNetName = frmSelectionAndInputDialog.ItemName;
                            c.SetName(frmSelectionAndInputDialog.ItemName);
                            frmCANConfigs.Add(c);
                            MessageBox.Show("创建PCAN网络成功");
                        }
                        else
                        {
                            MessageBox.Show("The selected item already exists.");
                        }
                    }
                }
                else
                {
                    MessageBox.Show("No item selected.");
                }
            }
            else
            {
                MessageBox.Show("No item selected.");
            }
        }

        /// <summary>
        /// Raises ShowConfigFormCAN, whose handler set in the constructor opens the shared
        /// FrmConfig.
        /// </summary>
        private void toolStripButtonCANFConfiguration_Click_1(object sender, EventArgs e)
        {
            CANHelper.ShowConfigFormCAN?.Invoke();
        }

        /// <summary>
        /// Disposes the designer's component container before the base form is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a two-column grid: a fixed 205 px menu column and a main column that takes the
        /// rest. The rows are a 39 px header, a stretching main row, a 13 px row and a 32 px row
        /// for the toolbar. The header row flows right to left, so the label, logo, device combo
        /// box and device label appear in that order starting from the right.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(Frm_MainForm));
            tableLayoutPanel1 = new TableLayoutPanel();
            toolStrip1 = new ToolStrip();
            toolStripButton2 = new ToolStripButton();
            toolStripSeparator2 = new ToolStripSeparator();
            Serialport_toolStripButton = new ToolStripButton();
            toolStripSeparator4 = new ToolStripSeparator();
            toolStripButton3 = new ToolStripButton();
            toolStripSeparator1 = new ToolStripSeparator();
            toolStripButton5 = new ToolStripButton();
            toolStripButton4 = new ToolStripButton();
            toolStripSeparator5 = new ToolStripSeparator();
            toolStripLabel_SerialportInfor = new ToolStripLabel();
            toolStripLabel_error = new ToolStripLabel();
            panel_Main = new Panel();
            panel_menu = new Panel();
            flowLayoutPanel1 = new FlowLayoutPanel();
            label1 = new Label();
            pictureBox1 = new PictureBox();
            comboBox_DeviceName = new ComboBox();
            label_DeviceName = new Label();
            tableLayoutPanel1.SuspendLayout();
            toolStrip1.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
            SuspendLayout();
            // tableLayoutPanel1
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 205F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.Controls.Add(toolStrip1, 0, 3); // row 2 is in panel_Main's span: .NET moves it to row 3, Mono overlaps it
            tableLayoutPanel1.Controls.Add(panel_Main, 1, 1);
            tableLayoutPanel1.Controls.Add(panel_menu, 0, 0);
            tableLayoutPanel1.Controls.Add(flowLayoutPanel1, 1, 0);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 3;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 39F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 13F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 32F));
            tableLayoutPanel1.Size = new Size(1248, 746);
            tableLayoutPanel1.TabIndex = 0;
            // toolStrip1
            tableLayoutPanel1.SetColumnSpan(toolStrip1, 2);
            toolStrip1.Dock = DockStyle.Fill;
            toolStrip1.Items.AddRange(new ToolStripItem[] {
                toolStripButton2,
                toolStripSeparator2,
                Serialport_toolStripButton,
                toolStripSeparator4,
                toolStripButton3,
                toolStripSeparator1,
                toolStripButton5,
                toolStripButton4,
                toolStripSeparator5,
                toolStripLabel_SerialportInfor,
                toolStripLabel_error});
            toolStrip1.Location = new Point(0, 714);
            toolStrip1.Name = "toolStrip1";
            toolStrip1.Size = new Size(1248, 32);
            toolStrip1.TabIndex = 0;
            toolStrip1.Text = "toolStrip1";
            // toolStripButton2
            toolStripButton2.Alignment = ToolStripItemAlignment.Right;
            toolStripButton2.Image = (Image)resources.GetObject("toolStripButton2.Image");
            toolStripButton2.ImageTransparentColor = Color.Magenta;
            toolStripButton2.Name = "toolStripButton2";
            toolStripButton2.Size = new Size(76, 29);
            toolStripButton2.Text = "系统配置";
            toolStripButton2.Visible = false;
            toolStripButton2.Click += toolStripButton2_Click;
            // toolStripSeparator2
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new Size(6, 32);
            // Serialport_toolStripButton
            Serialport_toolStripButton.Image = (Image)resources.GetObject("Serialport_toolStripButton.Image");
            Serialport_toolStripButton.ImageTransparentColor = Color.Magenta;
            Serialport_toolStripButton.Name = "Serialport_toolStripButton";
            Serialport_toolStripButton.Size = new Size(88, 29);
            Serialport_toolStripButton.Text = "RS485配置";
            Serialport_toolStripButton.Click += Serialport_toolStripButton1_Click;
            // toolStripSeparator4
            toolStripSeparator4.Name = "toolStripSeparator4";
            toolStripSeparator4.Size = new Size(6, 32);
            // toolStripButton3
            toolStripButton3.Alignment = ToolStripItemAlignment.Right;
            toolStripButton3.Image = (Image)resources.GetObject("toolStripButton3.Image");
            toolStripButton3.ImageTransparentColor = Color.Magenta;
            toolStripButton3.Name = "toolStripButton3";
            toolStripButton3.Size = new Size(112, 29);
            toolStripButton3.Text = "RS485通讯监视";
            toolStripButton3.Click += toolStripButton3_Click;
            // toolStripSeparator1
            toolStripSeparator1.Alignment = ToolStripItemAlignment.Right;
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new Size(6, 32);
            // toolStripButton5
            toolStripButton5.Image = (Image)resources.GetObject("toolStripButton5.Image");
            toolStripButton5.ImageTransparentColor = Color.Magenta;
            toolStripButton5.Name = "toolStripButton5";
            toolStripButton5.Size = new Size(78, 29);
            toolStripButton5.Text = "CAN配置";
            toolStripButton5.Click += toolStripButtonCANFConfiguration_Click_1;
            // toolStripButton4
            toolStripButton4.Image = (Image)resources.GetObject("toolStripButton4.Image");
            toolStripButton4.ImageTransparentColor = Color.Magenta;
            toolStripButton4.Name = "toolStripButton4";
            toolStripButton4.Size = new Size(52, 29);
            toolStripButton4.Text = "帮助";
            toolStripButton4.Click += toolStripButton4_Click;
            // toolStripSeparator5
            toolStripSeparator5.Name = "toolStripSeparator5";
            toolStripSeparator5.Size = new Size(6, 32);
            // toolStripLabel_SerialportInfor
            toolStripLabel_SerialportInfor.Name = "toolStripLabel_SerialportInfor";
            toolStripLabel_SerialportInfor.Size = new Size(0, 29);
            // toolStripLabel_error
            toolStripLabel_error.Alignment = ToolStripItemAlignment.Right;
            toolStripLabel_error.ForeColor = Color.Green;
            toolStripLabel_error.Name = "toolStripLabel_error";
            toolStripLabel_error.Size = new Size(0, 29);
            // panel_Main
            panel_Main.Dock = DockStyle.Fill;
            panel_Main.Location = new Point(208, 42);
            panel_Main.Name = "panel_Main";
            tableLayoutPanel1.SetRowSpan(panel_Main, 2);
            panel_Main.Size = new Size(1037, 669);
            panel_Main.TabIndex = 1;
            // panel_menu
            panel_menu.Dock = DockStyle.Fill;
            panel_menu.Location = new Point(3, 3);
            panel_menu.Name = "panel_menu";
            tableLayoutPanel1.SetRowSpan(panel_menu, 2);
            panel_menu.Size = new Size(199, 695);
            panel_menu.TabIndex = 0;
            // flowLayoutPanel1
            flowLayoutPanel1.Controls.Add(label1);
            flowLayoutPanel1.Controls.Add(pictureBox1);
            flowLayoutPanel1.Controls.Add(comboBox_DeviceName);
            flowLayoutPanel1.Controls.Add(label_DeviceName);
            flowLayoutPanel1.Dock = DockStyle.Fill;
            flowLayoutPanel1.FlowDirection = FlowDirection.RightToLeft;
            flowLayoutPanel1.Location = new Point(208, 3);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new Size(1037, 33);
            flowLayoutPanel1.TabIndex = 2;
            // label1
            label1.Anchor = AnchorStyles.Right;
            label1.AutoSize = true;
            label1.Location = new Point(1023, 9);
            label1.Name = "label1";
            label1.RightToLeft = RightToLeft.No;
            label1.Size = new Size(11, 12);
            label1.TabIndex = 2;
            label1.Text = " ";
            label1.TextAlign = ContentAlignment.MiddleRight;
            // pictureBox1
            pictureBox1.ErrorImage = Properties.Resources.网络;
            pictureBox1.Image = Properties.Resources.RenranoLogo;
            pictureBox1.InitialImage = (Image)resources.GetObject("pictureBox1.InitialImage");
            pictureBox1.Location = new Point(911, 3);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(106, 21);
            pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBox1.TabIndex = 2;
            pictureBox1.TabStop = false;
            // comboBox_DeviceName
            comboBox_DeviceName.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox_DeviceName.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
            comboBox_DeviceName.FormattingEnabled = true;
            comboBox_DeviceName.Location = new Point(678, 3);
            comboBox_DeviceName.Name = "comboBox_DeviceName";
            comboBox_DeviceName.Size = new Size(227, 25);
            comboBox_DeviceName.TabIndex = 3;
            // label_DeviceName
            label_DeviceName.Anchor = AnchorStyles.Left;
            label_DeviceName.AutoSize = true;
            label_DeviceName.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
            label_DeviceName.Location = new Point(613, 7);
            label_DeviceName.Name = "label_DeviceName";
            label_DeviceName.Size = new Size(59, 17);
            label_DeviceName.TabIndex = 4;
            label_DeviceName.Text = "设备名称:";
            // Frm_MainForm
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1248, 746);
            Controls.Add(tableLayoutPanel1);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "Frm_MainForm";
            Text = "Contoso PCS模拟器V1.2";
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
            ResumeLayout(false);
        }
    }
}
