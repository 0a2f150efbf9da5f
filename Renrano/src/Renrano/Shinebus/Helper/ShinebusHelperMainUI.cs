using Renrano.Component;
using Renrano.Component.Cls;
using Renrano.Component.Oscilloscope.Model;
using Renrano.Component.UploadData;
using Renrano.Core;
using Renrano.Core.DataModel;
using Renrano.Core.Interface;
using Renrano.DuiHelpers;
using Renrano.Shinebus.Common;
using Renrano.Shinebus.Common.Shinebus_interface;
using Renrano.Shinebus.Frm;
using Renrano.Shinebus.UI;
using Renrano.Shinebus.UI.AutoCal;
using Renrano.Shinebus.UI.BDCInfo;
using Renrano.Shinebus.UI.CANUpdate;
using Renrano.Shinebus.UI.EEPROMAnalysis;
using Renrano.Shinebus.UI.ElectricInfo;
using Renrano.Shinebus.UI.ModbusModual;
using Renrano.Shinebus.UI.ReadOrderDataValue;
using Renrano.Shinebus.UI.SafetyParameterExport;
using Renrano.Shinebus.UI.ThirdPartUpdate;
using Renrano.Shinebus.UI.TorbeVelProject;
using Renrano.ThirdPartAssistantProcess.Renrano.ChuangXinCAN;
using Obvalio.Core.Interface;
using LoginApp;
using Microsoft.Win32;
using ShineBus;
using ShineBus.Common;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using ShineBus.UI;
using ShineBus.UI.CustomPara;
using Sunny.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reactive;
using System.Reactive.Subjects;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ZLGCANDemo;
using static VersionCheck;

namespace Renrano.Shinebus.Helper
{
    public class ShinebusHelperMainUI
    {
        /// <summary>
        /// Button name to the click action that getCustomButton composes for view types with an
        /// entry in DicBUttonClick; when a name is already present, the first action stays.
        /// </summary>
        private static Dictionary<string, Action> keyValuePairs1_button = new Dictionary<string, Action>();

        /// <summary>
        /// 注册菜单点击 菜单->子菜单 根据不零通设备类型
        /// </summary>
        public static Action<string> MenuClickAction;

        /// <summary>
        /// root菜单
        /// </summary>
        private static UINavMenu MainMenu;

        /// <summary>
        /// Handlers receive a byte, a register address and a hex data string; SubscribeEvent adds
        /// two of them, which ignore the byte and copy version text into the static fields below
        /// when the address is 2787, 2887, 247 or 3269.
        /// </summary>
        public static Action<byte,ushort,string> ResolveData;

        // 添加事件
        public static Action<string, string> ShowNodeName;

        public static string ServerIPAddress = "203.0.113.10";

        public static bool NorthAmericanFaultyUppercomputerDemand = false;

        public static Action<ServerSerialPort, byte[], TypeCommunication> PublicReceivedMessage;

        /// <summary>
        /// initialGlobalConfig assigns this with "=", replacing any earlier handler, so that the
        /// second argument becomes both CommonHelper.Address and CommonHelper.DeviceAdd; the first
        /// argument is not used by that handler.
        /// </summary>
        public static Action<string, string> OnChangeConfig;

        /// <summary>
        /// initialGlobalConfig adds a handler that stores the interval in
        /// CommonHelper.IntervalSend; every call of initialGlobalConfig adds one more.
        /// </summary>
        public static Action<int> OnChangePeriod;

        /// <summary>
        /// When set, CloseCommunication calls SetStop(false) on the cached view of this type.
        /// </summary>
        private static Type CurrentSelectedType;

        /// <summary>
        /// Device type name to its ordered menu buttons, filled by RegisterButton. MAX, MAX-1500V
        /// and WIT系列 share one List instance, so a button inserted for one of them shows for all
        /// three; getCustomButton checks the list before adding, so a shared list gets each button
        /// once.
        /// </summary>
        public static Dictionary<string, List<Button>> DicTypeALLDeviceButtonList;

        /// <summary>
        /// Set by SubscribeEvent; the Type-and-Button ShowPanel and the UC_ParameterSetting action
        /// hand their panel to it.
        /// </summary>
        private static Action<Panel> ActionShowpanel { get; set; }

        public static Action<string, Control> GetActionShowpanelTypeName { get; set; }

        /// <summary>
        /// Set by SubscribeEvent. ShowPanel calls it null-safely, but the click action built in
        /// getCustomButton calls it directly, so SubscribeEvent has to run before such a button is
        /// clicked.
        /// </summary>
        private static Action<Button> ActionShowButton { get; set; }

        /// <summary>
        /// initialGlobalConfig passes this to CreatSaftyParam, which subscribes the delegate held
        /// at that moment; SubscribeEvent must set it first, since later changes don't reach the
        /// menu item and a null value makes that subscription throw.
        /// </summary>
        private static Action<object, EventArgs> OpenSecurityParameterForm { get; set; }

        /// <summary>
        /// Passed as the third constructor argument to views created through ShowPaneltype,
        /// ShowGetPaneltype and the UC_ParameterSetting action.
        /// </summary>
        public static Func<Dictionary<string, string>> GetDeviceInfoHandeler { get; set; }

        /// <summary>
        /// Filled by a ResolveData handler from SubscribeEvent with the first 16-bit value of the
        /// data at address 2787, as a decimal string; DSPVersionMainDSPDebug takes the same from
        /// address 2887.
        /// </summary>
        public static string DSPVersionSubDSPDebug = "";

        public static string DSPVersionMainDSPDebug = "";

        /// <summary>
        /// Filled from the data at address 247 or 3269 through GetAFCICVersion; whichever address
        /// arrives last wins.
        /// </summary>
        public static string AFCIVersionMain = "";

        /// <summary>
        /// The serial helper registered under MainForm's type name in the current Device;
        /// initialDeviceInstance sets it and leaves it closed.
        /// </summary>
        public static ServerSerialPort ServerSerialPortMainForm = null;

        #region 设备对象

        /// <summary>
        /// 当前设备实例
        /// </summary>
        static ShineBus.SerialPortHelper.Device _DeviceInstance;

        /// <summary>
        /// 当前设备实例
        /// </summary>
        public static ShineBus.SerialPortHelper.Device DeviceInstance
        {
            get { return _DeviceInstance; }
            set { _DeviceInstance = value; }
        }

        /// <summary>
        /// 当前设备实例
        /// </summary>
        static ShineBus.SerialPortHelper.Downloader _Downloader;

        /// <summary>
        /// 当前设备实例
        /// </summary>
        public static ShineBus.SerialPortHelper.Downloader Downloader
        {
            get { return _Downloader; }
            set { _Downloader = value; }
        }

        #endregion


        #region 切换语言后菜单切换按键事件

        /// <summary>
        /// 初始化切换语言按键状态
        /// </summary>
        /// <param name="langs"></param>
        public static void InitialDChangeBtn(Langs langs)
        {
            // Item3 is the role-based menu filter flag set in RegisterButton.
            if (DifferentDeviceHasDifferentMenuDic[langs].Item3())
            {
                // Reached when the filter flag of the entry for langs is on. langs must be a key
                // of DifferentDeviceHasDifferentMenuDic, which RegisterButton fills for
                // Langs.ChangeLanguageMarker, or the lookup above throws KeyNotFoundException.
                var form = ShinebusHelpWin.MajorForm as MainForm;

                for (int i = 0; i < form.menuStrip1.Items.Count; i++)
                {
                }

                for (int j = 0; j < form.DeviceStripMenuItem.DropDownItems.Count; j++)
                {
                }
            }
        }

        #endregion

        /// <summary>
        /// 初始化通讯对象
        /// </summary>
        public static void initialDeviceInstance(string PortName, int boudRate)
        {
            // Each call builds a new Device with 8 data bits and one stop bit for the given port
            // and baud rate, replacing the previous one for every reader of DeviceInstance.
            _DeviceInstance = Device.CreateInstance(PortName, boudRate, 8, StopBits.One);

            //通过参数实例化具体的对象
            ServerSerialPortMainForm = DeviceInstance.DicServerSerialPort[typeof(MainForm).Name].serialPortHelper;
            // The port is left closed after setup; ConfigSerialport opens it only as a short probe
            // and closes it again.
            if (ServerSerialPortMainForm.IsConnected)
                ServerSerialPortMainForm.closeSerial();

            // The Downloader is made once, on the first call, with a fresh GUID string and
            // MainForm's name; later calls keep it, bound to the Device that existed then, even
            // though _DeviceInstance is replaced.
            if (_Downloader == null)
            {
                _Downloader = new Downloader(_DeviceInstance, Guid.NewGuid().ToString(), typeof(MainForm).Name);
            }
        }

        #region 切换不同设备菜单布局设置

        /// <summary>
        /// 切换左侧导航菜单根据设备型号
        /// </summary>
        /// <param name="panel3"></param>
        /// <param name="deviceNow"></param>
        public static void ChangeleftMenuButtonsVisable(Panel panel3, string deviceNow)
        {
            // Any exception is logged and ends the rebuild, leaving the panel and the menu in
            // whatever state they had reached.
            try
            {
                #region 按设备类型获取界面按钮

                Dictionary<string, List<Button>> dicTypeALLDeviceButtonListTem = DicTypeALLDeviceButtonList;

                var form = ShinebusHelpWin.MajorForm as MainForm;
                // Only the dictionary is copied; its List<Button> values are the registered lists.
                // The steps below remove keys or swap list references in the copy without editing
                // a registered list, so the registration stays intact for the next rebuild.
                // RegisterButton must have filled DicTypeALLDeviceButtonList before this runs.
                Dictionary<string, List<Button>> dicTypeALLDeviceButtonList = new Dictionary<string, List<Button>>(dicTypeALLDeviceButtonListTem);
                // The top-level groups of this menu, copied so that the open mode below drops a
                // group from this menu only.
                List<(string, TreeNode)> treeNodesMenu = new List<(string, TreeNode)>(treeNodesDefault);

                #region 切换语言后菜单切换事件

                // Filter on: device keys not in Item1 of the role entry are removed. Example: a 普通
                // user with the flag on keeps only WIT-XHU/HU, so a call for MAX finds no key,
                // clears panel3 and returns, leaving the panel empty.
                if (DifferentDeviceHasDifferentMenuDic[Langs.ChangeLanguageMarker].Item3())
                {
                    //移除所有设备类型键值
                    var lstDeviceRemove = dicTypeALLDeviceButtonList.Keys.Where(o => !DifferentDeviceHasDifferentMenuDic[Langs.ChangeLanguageMarker].Item1.Contains(o)).ToList();
                    // The keys were collected into a list first, because removing entries while
                    // enumerating the dictionary's Keys would throw.
                    for (int i = 0; i < lstDeviceRemove.Count; i++)
                    {
                        var tem = lstDeviceRemove[i];
                        dicTypeALLDeviceButtonList.Remove(tem);
                    }
                }
                // In "open" mode on the WIT series, the WIT list is cut down to a fixed set in the
                // working copy only. The entries of MAX and MAX-1500V, whose list it shares (the WIT
                // series shows the MAX entry), are cut down for this menu too, but keep their
                // registered buttons.
                if (PubLangSer.Lang(Langs.CurruntDeviceType) == "open" && CommonHelper.DeviceName == "WIT系列")
                {
                    //除了软件更新就是通用导入

                    var wits = dicTypeALLDeviceButtonList.FirstOrDefault(o => o.Key == "WIT系列");
                    // This picks up the button from the registered list, so it can be put into the
                    // reduced list.
                    var softUpdate = wits.Value.FirstOrDefault(o => o.Name.Equals("UC_ParameterSetting"));
                    var witsReduced = new List<Button>() { form.Btn_DeviceInfo, softUpdate, form.buttonRecord, form.buttonModbusTest, form.BtnEventlog};
                    // The match is by list reference, so only keys sharing the WIT series list
                    // instance are replaced; WIT-XHU/HU and JP/US裂相机型 hold their own copies and
                    // keep their buttons.
                    foreach (var key in dicTypeALLDeviceButtonList.Where(o => o.Value == wits.Value).Select(o => o.Key).ToList())
                        dicTypeALLDeviceButtonList[key] = witsReduced;

                    // Drops the last default top-level group from this menu.
                    treeNodesMenu.RemoveAt(treeNodesMenu.Count - 1);

                    // In open mode only the menu strip items at positions 1 and 2 stay visible;
                    // this method doesn't make the others visible again in other modes.
                    for (int i = 0; i < form.menuStrip1.Items.Count; i++)
                    {
                        if (i == 1 || i == 2)
                            form.menuStrip1.Items[i].Visible = true;
                        else
                            form.menuStrip1.Items[i].Visible = false;
                    }
                }

                #endregion


                // Cleared before the device check, so an unknown deviceNow leaves panel3 empty.
                panel3.Controls.Clear();

                List<TreeNode> treeNodes = new List<TreeNode>();


                List<Button> listItems = null;
                if (dicTypeALLDeviceButtonList.ContainsKey(deviceNow))
                {
                    listItems = new List<Button>();
                    //模糊过滤
                    if (DifferentDeviceHasDifferentMenuDic[Langs.ChangeLanguageMarker].Item3())
                    {
                        //首先拿到匹配的按钮
                        foreach (var btn in dicTypeALLDeviceButtonList[deviceNow])
                        {
                            // The filtered list keeps the device order but only buttons whose Name
                            // is in Item2. Example: a 售服工程师 user on TL-X keeps Btn_DeviceInfo,
                            // button_timeSetting, buttonRecord and the like, and drops
                            // button_smartTest, which Item2 doesn't name.
                            if (DifferentDeviceHasDifferentMenuDic[Langs.ChangeLanguageMarker].Item2.Contains(btn.Name))
                            {
                                listItems.Add(btn);
                            }
                        }
                    }
                    else
                    {
                        // Filter off: every registered button of the device is used, in
                        // registration order.
                        listItems.AddRange(dicTypeALLDeviceButtonList[deviceNow]);
                    }
                }
                else
                {
                    return;
                }

                // MainMenu is built once and reused by later rebuilds; this guard also keeps the
                // click and AfterSelect handlers from being attached more than once.
                if (MainMenu == null)
                {
                    MainMenu = new Sunny.UI.UINavMenu();
                    MainMenu.Dock = DockStyle.Fill;
                    MainMenu.BackColor = Color.FromArgb(240, 240, 240);
                    MainMenu.BorderStyle = BorderStyle.None;
                    MainMenu.DrawMode = TreeViewDrawMode.OwnerDrawText;
                    MainMenu.FillColor = Color.FromArgb(240, 240, 240);
                    MainMenu.Font = new Font("微软雅黑", 9.0f);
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
                    MainMenu.Size = new Size(253, 353);
                    MainMenu.Style = UIStyle.Blue;
                    MainMenu.TabIndex = 22;
                    MainMenu.TipsFont = new Font("微软雅黑", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
                    MainMenu.ZoomScaleRect = new Rectangle(0, 0, 0, 0);

                    //点击事件
                    MainMenu.MenuItemClick += ButtoClick;


                    // Images are added in order, so key "1" is index 0 and "13" is index 12. Group
                    // nodes use their DicMenuItem position as image index; standalone buttons use
                    // the index from valuesImageIndex, or 4.
                    ImageList imgList = new ImageList();
                    imgList.Images.Add("1", Properties.Resources.调度服务);
                    imgList.Images.Add("2", Properties.Resources.系统管理);
                    imgList.Images.Add("3", Properties.Resources.通用导入);
                    imgList.Images.Add("4", Properties.Resources.工作流设置);
                    imgList.Images.Add("5", Properties.Resources.自研工作流);
                    imgList.Images.Add("6", Properties.Resources.接口平台);
                    imgList.Images.Add("7", Properties.Resources.基础数据管理);
                    imgList.Images.Add("8", Properties.Resources.报表平台);
                    imgList.Images.Add("9", Properties.Resources.数据分发);
                    imgList.Images.Add("10", Properties.Resources.数据分发);
                    imgList.Images.Add("11", Properties.Resources.数据分发);
                    imgList.Images.Add("12", Properties.Resources.数据分发);
                    imgList.Images.Add("13", Properties.Resources.数据分发);


                    // Selections set in code, such as the one made after the rebuild, can raise
                    // AfterSelect as well as clicks by the user.
                    MainMenu.AfterSelect += UINavMenu1_AfterSelect;

                    MainMenu.ImageList = imgList;
                }

                // The group TreeNodes are reused across rebuilds, so the children they got last
                // time are cleared here. ToList runs the Select on every group before Take(2), so
                // all groups are emptied, while only the first two registered groups (data monitor
                // and parameter setting, in RegisterButton order) start the node list.
                treeNodes = treeNodesMenu.Select(o =>
                {
                    o.Item2.Nodes.Clear();
                    o.Item2.ExpandAll();
                    return o.Item2;
                }).ToList().Take(2).ToList();


                List<Button> listItemsFitered = new List<Button>();
                // Names of buttons already placed as children of an expandable entry; when such a
                // button comes up later in listItems it is skipped instead of getting a second
                // node.
                List<string> StrLiterImageIndex = new List<string>();
                if (listItems != null && listItems.Count > 0) //有当前设备的排列
                {
                    for (int j = 0; j < listItems.Count; j++)
                    {
                        var item = listItems[j];
                        if (StrLiterImageIndex.Contains(item.Name))
                        {
                            continue;
                        }

                        // Tag holds the Button itself, which ButtoClick reads back to find and
                        // click the matching registered button.
                        TreeNode node = new TreeNode() { Tag = listItems[j], Text = listItems[j].Text, Name = listItems[j].Name, NodeFont = new Font("微软雅黑", 1.0f, FontStyle.Regular) };

                        bool isHave = false;

                        //准备标记Item如果他有子列表
                        foreach (var itemval in DicMenuItem)
                        {
                            // A button goes under the first group, in DicMenuItem insertion order,
                            // whose name list contains it; the break keeps it out of any later
                            // group.
                            if (itemval.Value.Contains(item.Name))
                            {
                                var value = treeNodesMenu.FirstOrDefault(o => o.Item1.Equals(itemval.Key));
                                value.Item2.Nodes.Add(node);

                                // The button name is looked up in menuCollection, and an item with
                                // sub-items turns this node into a parent. Example:
                                // UserControl_eep has UserControl_eep and UC_EepromAnalysis
                                // attached by AddSubMenuItems, so its node gets both as children,
                                // and UC_EepromAnalysis, appended later in listItems, is then
                                // skipped.
                                var res = MenuFinderHelper.FindPageIndexByText(menuCollection, listItems[j].Name);
                                var index = res.Item1;
                                var Item = res.Item2;
                                if (index != null)
                                {
                                    if (Item.SubItems.Count > 0)
                                    {
                                        for (int subindex = 0; subindex < Item.SubItems.Count; subindex++)
                                        {
                                            //获取对应的子菜单
                                            var ip = listItems.FirstOrDefault(o => o.Name == Item.SubItems[subindex].Text);

                                            TreeNode node1 = new TreeNode()
                                            { Tag = ip, Text = ip.Text, Name = ip.Name };

                                            node.Nodes.Add(node1);

                                            // Recording the child's name is what lets the skip
                                            // check above drop its standalone entry.
                                            StrLiterImageIndex.Add(node1.Name);
                                        }

                                        // The node's text is replaced by a fixed Chinese or
                                        // English title, chosen by whether the MonitorLog
                                        // translation contains Chinese characters.
                                        if (DuiHelperCheck.hasChinese(PubLangSer.Lang(Langs.MonitorLog)))
                                        {
                                            node.Text = "EE存储参数自动化测试";
                                        }
                                        else
                                        {
                                            node.Text = "EE Automated testing of stored parameters";
                                        }
                                    }
                                }

                                // Selects the data monitor group while filling; the selection of
                                // the first top-level node after the menu is rebuilt replaces it.
                                if(itemval.Key == PubLangSer.Lang(Langs.DataMonitor))
                                {
                                    MainMenu.SelectedNode = value.Item2;
                                }

                                isHave = true;
                                break;
                            }
                        }

                        // Not in any group: the button becomes a top-level node placed after the
                        // first two groups.
                        if (!isHave)
                        {
                            var itemBtns = valuesImageIndex.Select(o => o.Item2.Name);
                            var itemBtnVal = itemBtns.FirstOrDefault(o => o == item.Name);
                            if (!string.IsNullOrEmpty(itemBtnVal))
                            {
                                // The first pair with this name wins. Example: button_smartTest is
                                // paired with 5 and with 7, so it always gets image index 5.
                                var tem = valuesImageIndex.FirstOrDefault(o => o.Item2.Name == item.Name);

                                node.SelectedImageIndex = tem.Item1;
                                node.ImageIndex = tem.Item1;
                            }
                            else
                            {
                                // Fallback image index 4, the image added under key "5".
                                node.SelectedImageIndex = 4;
                                node.ImageIndex = 4;
                            }
                           
                            //准备标记没有添加的
                            node.ExpandAll();
                            treeNodes.Add(node);
                        }
                    }
                }

                // Adding the menu again is needed because panel3.Controls.Clear removed it.
                panel3.Controls.Add(MainMenu);


                //将剩余其他菜单（如自定义导入，导出，系统管理会话）生成
                var treeNodesOther = treeNodesMenu.Select(o => o.Item2).ToList().Skip(2).Take(treeNodesMenu.Count - 2).ToList();

                //将剩余没有子节点的菜单（退出，升级，帮助）提取出，点击时再处理
                var treeNodesOtherNoneSubNode = treeNodesMenu.Where(o => o.Item2.Nodes.Count == 0).Select(o => o.Item2).ToList();


                // Final order of top-level nodes: the first two groups, then the standalone
                // buttons, then the remaining groups.
                treeNodes.AddRange(treeNodesOther); //将其他节点插入


                MainMenu.Nodes.Clear();
                MainMenu.Nodes.AddRange(treeNodes.ToArray());

                // Groups that got no children in this rebuild are dropped, the first two included.
                // Example: a 工厂生产 user keeps only communication and update views, so the monitor,
                // parameter, cloud data and other groups disappear.
                foreach (var node in treeNodesOtherNoneSubNode)
                    MainMenu.Nodes.Remove(node);


                //首先设置为
                MainMenu.SelectedNode = MainMenu.Nodes[0];

                // TreeNodeFirst is the first top-level node of the rebuilt menu, the one just
                // selected.
                TreeNodeFirst = MainMenu.Nodes[0];
                #endregion
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }


        /// <summary>
        /// Emits once for each AfterSelect of MainMenu on a non-null node.
        /// </summary>
        public static readonly Subject<Unit> CancellationTriggerAfterSelect = new Subject<Unit>();

        public static TreeNode TreeNodeFirst = null;
        private static void UINavMenu1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            var close = sender as UINavMenu;
            if (close != null)
            {
                if (e.Node != null)
                {
                    CancellationTriggerAfterSelect.OnNext(Unit.Default);
                }
            }
        }

        private static void UINavMenu1_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            var close = sender as UINavMenu;
            if (close != null)
            {
                if (e.Node != null)
                {
                    Console.WriteLine("Clicked Node: " + e.Node.Text);
                    Console.WriteLine("Clicked Button: " + e.Button.ToString());
                }
            }
        }

        /// <summary>
        /// 设置当前设备的按钮样式并高亮选中按钮
        /// </summary>
        /// <param name="btn"></param>
        /// <param name="deviceNow"></param>
        public static void SetButtonStyle(Button btn, string deviceNow)
        {
            List<Button> listItems = null;
            // An unknown device name changes nothing, not even btn. Otherwise every button of the
            // device is reset to the normal flat colours and then btn alone gets the clicked
            // colours, so exactly one button looks selected.
            if (DicTypeALLDeviceButtonList.ContainsKey(deviceNow))
            {
                listItems = new List<Button>();
                listItems.AddRange(DicTypeALLDeviceButtonList[deviceNow]);
                if (listItems.Count > 0)
                {
                    Button[] buttons = listItems.ToArray();
                    for (int i = 0; i < buttons.Length; i++)
                    {
                        buttons[i].FlatStyle = FlatStyle.Flat;
                        buttons[i].ForeColor = MainForm.ctext1;
                        buttons[i].FlatStyle = FlatStyle.Flat;
                        buttons[i].BackColor = Color.Transparent;
                        buttons[i].FlatAppearance.MouseDownBackColor = MainForm.cfunc1;
                        buttons[i].FlatAppearance.MouseOverBackColor = MainForm.cfunc1;
                    }
                }

                btn.FlatStyle = FlatStyle.Flat;
                btn.ForeColor = Color.DodgerBlue;
                btn.BackColor = MainForm.cfunc_clicked1;
                btn.FlatAppearance.MouseDownBackColor = MainForm.cfunc_clicked1;
                btn.FlatAppearance.MouseOverBackColor = MainForm.cfunc_clicked1;
                btn.FlatAppearance.BorderSize = 0;
            }
        }

        #endregion

        #region 绑定参数右边面板

        /// <summary>
        /// 面板获取参数值展示
        /// </summary>
        /// <param name="panel">面板</param>
        /// <param name="TitleWidth">左边按钮宽度设置</param>
        /// <param name="CtrlWidth">左边显示的label框宽度</param>
        /// <param name="CtrlMaxCols">左边label最大个数</param>
        /// <param name="UIWidth">面板的宽度</param>
        /// <param name="cols">面板分成几列</param>
        /// <param name="contentAlignment">文本居中设置</param>
        public static void IniPanel(Panel panel, int TitleWidth, int CtrlWidth, int CtrlMaxCols, int UIWidth, int cols, ContentAlignment contentAlignment, object BindObj,Action<object,TableLayoutPanel> ChangePanelSize=null)
        {
            HelperUCBinding HelperUCBinding = new HelperUCBinding();

            HelperUCBinding.TitleWidth = TitleWidth;
            HelperUCBinding.CtrlWidth = CtrlWidth;
            HelperUCBinding.CtrlMaxCols = CtrlMaxCols;
            HelperUCBinding.UIWidth = UIWidth;

            if (ChangePanelSize != null)
            {
                // Delegate.Combine appends ChangePanelSize to any handler HelperUCBinding already
                // holds, so both run.
                HelperUCBinding.OnChangeParentSize = (Action<object, TableLayoutPanel>)Delegate.Combine(HelperUCBinding.OnChangeParentSize, ChangePanelSize);
            }

            // The controls are generated first, so EnumControls below can recolour the new labels
            // and group boxes and ChangeSize can lay them out.
            HelperUCBinding.CreateInputTypeUIBind(panel, false, BindObj, contentAlignment, cols);

            panel.Dock = DockStyle.Fill;

            panel.Font = new Font("微软雅黑", 9.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));

            EnumControls(panel);

            // ChangeSize receives the panel's size as it stands after the generated controls are
            // in place.
            HelperUCBinding.ChangeSize(panel.Width, panel.Height);
        }


        #endregion

        #region 注册界面元素

        /// <summary>
        /// 使用id点击
        /// </summary>
        static Dictionary<string, string> buttonNameDic = new Dictionary<string, string>();


        /// <summary>
        ///主菜单下菜单子项列表 DicMenuItem 下拉菜单按钮
        /// </summary>
        static Dictionary<string, List<string>> DicMenuItem = new Dictionary<string, List<string>>();


        /// <summary>
        /// Running page index for every group and sub-item put into menuCollection; RegisterButton
        /// clears menuCollection, but this counter keeps counting up.
        /// </summary>
        private static int indexMenuCount = 0;

        static Dictionary<string, List<string>> listStrName = new Dictionary<string, List<string>>();

        /// <summary>
        ///主菜单下菜单子项列表 DicMenuItem 下拉菜单按钮
        /// </summary>
        static Dictionary<Type, List<string>> DicMenuListItemOtherName = new Dictionary<Type, List<string>>();


        /// <summary>
        /// Each group's name and TreeNode in registration order; ChangeleftMenuButtonsVisable
        /// copies this list for each rebuild but reuses the same TreeNode objects.
        /// </summary>
        static List<(string, TreeNode)> treeNodesDefault = new List<(string, TreeNode)>();



        /// <summary>
        /// Called first by CloseCommunication, before the serial ports are closed.
        /// </summary>
        public static System.Action Close;

        /// <summary>
        /// 根据当前设备类型注册按钮
        /// </summary>
        public static void RegisterButton()
        {
            try
            {
                // Rebuilt on every call with an empty list per device type name; the one pair this
                // method adds goes under the MAX key.
                DicTypedevice_Minus = new Dictionary<string, List<(string, Type)>>();
                // Positions used by index below: 0 TL-X, 1 TL3-X, 2 SPH3~6K, 3 SPH4~10K, 4 SPA, 5
                // MAX, 6 MAX-1500V, 7 WIT系列, 8 WIT-XHU/HU, 9 JP/US裂相机型.
                List<string> deviceTypeArr = new List<string>() { "TL-X", "TL3-X", "SPH3~6K", "SPH4~10K",
                    "SPA", "MAX", "MAX-1500V", "WIT系列", "WIT-XHU/HU", "JP/US裂相机型" };

                foreach (var item in deviceTypeArr)
                {
                    DicTypedevice_Minus.Add(item, new List<(string, Type)> { });
                }

                if (DicTypeALLDeviceButtonList == null)
                    DicTypeALLDeviceButtonList = new Dictionary<string, List<Button>>();

                // ShinebusHelpWin.MajorForm must be the MainForm, because the predefined buttons
                // are read from its fields.
                var form = ShinebusHelpWin.MajorForm as MainForm;

                //构建菜单
                menuCollection.Items.Clear();

                #region 构建菜单
                // Group names are translated texts, so DicMenuItem keys and the later comparison
                // with Langs.DataMonitor depend on the language in effect when this runs.
                var Btndata = PubLangSer.Lang(Langs.DataMonitor);
                var motioString = new List<string>()
                {
                    form.Btn_DeviceInfo.Name,
                    typeof(UC_SYNMain).Name,
                    typeof(UC_ElectricInfoMainForm).Name,
                    typeof(Renrano.Shinebus.Frm.UC_Optimizer).Name,
                    typeof(UC_BDCInfoSec).Name
                };
                // Group registration order fixes each group's image index and its search order in
                // ChangeleftMenuButtonsVisable: data monitor, parameter setting, cloud data,
                // others, communication.
                initialButtonGroupsItems(Btndata, motioString);

                var BtnparamSetting = PubLangSer.Lang(Langs.parameterSetting);
                motioString = new List<string>()
                {
                    typeof(UC_ParameterSetting).Name,
                    form.button_timeSetting.Name,
                    typeof(UC_CustomParameter).Name,
                    form.buttonProductSetting.Name,
                    form.Btn_SetConfig.Name,
                    typeof(UC_WitTimeSetting).Name,
                    typeof(UC_WIT30KTimeSetting).Name,
                    typeof(UC_DryConcentratedSetting).Name,
                    typeof(UC_WIT30KDeviceInfor).Name,
                    typeof(UC_TL_X_J_TimeSetting).Name,
                    typeof(UC_ParameterOrder).Name,
                    form.button_ParameterOrder.Name,
                };
                initialButtonGroupsItems(BtnparamSetting, motioString);


                var BtnAutoDegree = typeof(UCAutoUpdateVerSec);

                motioString = new List<string>()
                {
                    typeof(UserControl_Temp).Name,
                };

                // Not a menu group: ShowPanel uses this pair to show the UCAutoUpdateVerSec panel
                // when UserControl_Temp is requested.
                initialButtonGroupsOtherNameItems(BtnAutoDegree, motioString);


                var BtnRWMD = PubLangSer.Lang(Langs.CloudData);
                motioString = new List<string>()
                {
                     form.button_HistoryData.Name,
                    form.BtnEventlog.Name,
                    typeof(UC_SafetyParamMain).Name,
          
                    form.Btn_HistoryBattery.Name,
                    typeof(UC_FaultRecord).Name,
                };
                initialButtonGroupsItems(BtnRWMD, motioString);

                var BtnOthers = PubLangSer.Lang(Langs.Others);
                motioString = new List<string>()
                {
                    typeof(UC_AutoOneClickTest).Name,
                    typeof(UC_ParameterMainFormVersionSecond).Name,
                    typeof(UC_ParameterMainFormVersionThird).Name,
                    typeof(UC_CustomParameterExtension).Name,
                    typeof(UC_CustomParameterExtension).Name,
                    typeof(UC_EepromAnalysis).Name,
                    typeof(UserControl_eep).Name,
                    typeof(UC_CANView).Name,
                    typeof(UCAutoUpdateVerSec).Name,
                    typeof(UserControl_Temp).Name,
                    typeof(UC_TempControl).Name,
                };
                // UC_CustomParameterExtension is listed twice, so menuCollection gets two
                // sub-items with that text.
                initialButtonGroupsItems(BtnOthers, motioString);
                var IoModlue = PubLangSer.Lang(Langs.Communicate);
                motioString = new List<string>()
                {
                    typeof(UC_ModbusSend).Name,
                    typeof(UC_ModbusModualGeneral).Name,
                    typeof(UC_ReadOrderDataValueMain).Name,
                    typeof(UC_CANMainForm).Name,
                    typeof(UC_ShinebusCANView).Name,
                    typeof(UC_CANUpdate).Name,
                    typeof(ZLGCANDemo.CANForm).Name,


                };
                // Communication is the last registered group, the one removed by the open mode of
                // ChangeleftMenuButtonsVisable.
                initialButtonGroupsItems(IoModlue, motioString);


                var addmenues = typeof(UserControl_eep).Name;

                motioString = new List<string>()
                {
                     typeof(UserControl_eep).Name,
                      typeof(UC_EepromAnalysis).Name,
                };
                // Runs after the groups exist, because AddSubMenuItems looks the parent up by text
                // in menuCollection and adds nothing when it isn't found.
                AddSubMenuItems(addmenues, motioString);

                #endregion

                #region 初始化菜单列表

                // The Add calls require the keys to be absent: a second run of RegisterButton
                // throws here, the catch logs it, and nothing after this point is registered.
                DicTypeALLDeviceButtonList.Add(deviceTypeArr[0], new List<Button> { form.Btn_DeviceInfo, form.button_timeSetting, form.buttonRecord, form.buttonProductSetting, form.button_smartTest, form.Btn_HistoryBattery, form.button_HistoryData, form.BtnEventlog, form.Btn_SetConfig });

                DicTypeALLDeviceButtonList.Add(deviceTypeArr[1], new List<Button> { form.Btn_DeviceInfo, form.button_timeSetting, form.buttonRecord, form.buttonProductSetting, form.button_smartTest, form.Btn_HistoryBattery, form.button_HistoryData, form.BtnEventlog, form.button_ParameterOrder, form.Btn_SetConfig });

                // SPH3~6K uses button55 where the TL lists have BtnEventlog.
                DicTypeALLDeviceButtonList.Add(deviceTypeArr[2], new List<Button> { form.Btn_DeviceInfo, form.button_timeSetting, form.buttonRecord, form.buttonProductSetting, form.button_smartTest, form.Btn_HistoryBattery, form.button_HistoryData, form.button55, form.Btn_SetConfig });

                DicTypeALLDeviceButtonList.Add(deviceTypeArr[3], new List<Button> { form.Btn_DeviceInfo, form.button_timeSetting, form.buttonRecord, form.buttonProductSetting, form.button_smartTest, form.Btn_HistoryBattery, form.button_HistoryData, form.BtnEventlog, form.button_ParameterOrder, form.Btn_SetConfig });

                DicTypeALLDeviceButtonList.Add(deviceTypeArr[4], new List<Button> { form.Btn_DeviceInfo, form.button_timeSetting, form.buttonRecord, form.buttonProductSetting, form.buttonModbusTest, form.button_smartTest, form.buttonautoTest, form.Btn_HistoryBattery, form.button_HistoryData, form.Btn_SetConfig });

                var btnList1 = new List<Button> { form.Btn_DeviceInfo, form.buttonRecord, form.buttonProductSetting, form.button_smartTest, form.Btn_HistoryBattery, form.button_ParameterOrder, form.Btn_SetConfig, form.button_HistoryData, form.BtnEventlog };

                // MAX, MAX-1500V and WIT系列 share btnList1 itself, not copies.
                DicTypeALLDeviceButtonList.Add(deviceTypeArr[5], btnList1);
                DicTypeALLDeviceButtonList.Add(deviceTypeArr[6], btnList1);
                DicTypeALLDeviceButtonList.Add(deviceTypeArr[7], btnList1);

                var btnList2 = new List<Button>();
                // btnList2 is registered before it is filled; being the same object, the
                // dictionary sees the buttons added next. As a separate copy, later inserts for
                // WIT-XHU/HU don't reach the MAX lists, and the reverse.
                DicTypeALLDeviceButtonList.Add(deviceTypeArr[8], btnList2);

                btnList2.AddRange(btnList1);


                
                // JP/US裂相机型 gets its own copy of btnList1 in the same way.
                var btnList3 = new List<Button>();
                DicTypeALLDeviceButtonList.Add(deviceTypeArr[9], btnList3);

                btnList3.AddRange(btnList1);

                if (DicTypedevice_Minus.ContainsKey(CommonHelper.CurrentDeviceName.MAX))
                {
                    DicTypedevice_Minus[CommonHelper.CurrentDeviceName.MAX].Add((CommonHelper.CurrentDeviceName.WITXHU, typeof(UC_WitTimeSetting)));
                }

                #endregion


                // Index 2 inserts after the first two buttons, and each later insert with this
                // index lands in front of the earlier ones. Example on TL-X: [Btn_DeviceInfo,
                // button_timeSetting, buttonRecord, ...] becomes [Btn_DeviceInfo,
                // button_timeSetting, UC_ParameterSetting, buttonRecord, ...], then
                // UC_ElectricInfoMainForm goes in ahead of UC_ParameterSetting.
                var firstCuountButton = 2;
                // Without an index the button is appended to the end of each listed device's list.
                getCustomButton(typeof(UC_AutoOneClickTest), deviceTypeArr);
           

                getCustomButton(typeof(UC_ParameterSetting), deviceTypeArr, firstCuountButton);

                getCustomButton(typeof(UC_ElectricInfoMainForm), new List<string>() { deviceTypeArr[0], deviceTypeArr[1], deviceTypeArr[5], deviceTypeArr[6], deviceTypeArr[7], deviceTypeArr[8] }, firstCuountButton);

                getCustomButton(typeof(UC_SYNMain), new List<string>() { deviceTypeArr[0], deviceTypeArr[1] }, firstCuountButton);

                getCustomButton(typeof(UC_CustomParameter), deviceTypeArr, firstCuountButton); //前 2 个按钮

                getCustomButton(typeof(UC_ParameterOrder), deviceTypeArr, firstCuountButton); //前 2 个按钮

                // Naming MAX, MAX-1500V and WIT系列 separately still adds the button once, because
                // getCustomButton finds it already present in their shared list.
                getCustomButton(typeof(UC_TorbeVelMainProject), new List<string> { deviceTypeArr[5], deviceTypeArr[6], deviceTypeArr[7], deviceTypeArr[8] });//完成wit菜单

                getCustomButton(typeof(UC_WitTimeSetting), new List<string> { deviceTypeArr[5], deviceTypeArr[6], deviceTypeArr[7] });//完成wit菜单


                getCustomButton(typeof(UserControl_eep), deviceTypeArr); //完成eeprom菜单

                getCustomButton(typeof(UC_CustomParameterExtension), deviceTypeArr); //完成  温度校准菜单

                getCustomButton(typeof(UC_ParameterMainFormVersionSecond), deviceTypeArr);

                getCustomButton(typeof(UC_ParameterMainFormVersionThird), deviceTypeArr);

                getCustomButton(typeof(UC_EepromAnalysis), deviceTypeArr);

                getCustomButton(typeof(UC_CANView), deviceTypeArr);

                getCustomButton(typeof(UCAutoUpdateVerSec), deviceTypeArr);

                getCustomButton(typeof(UC_SafetyParamMain), deviceTypeArr);

                getCustomButton(typeof(UC_DryConcentratedSetting), new List<string> { deviceTypeArr[5], deviceTypeArr[8] });

                getCustomButton(typeof(UC_WIT30KTimeSetting), new List<string> { deviceTypeArr[8] });

                getCustomButton(typeof(UC_BDCInfoSec), deviceTypeArr, firstCuountButton);


                UsersType userType;
                // UC_FirmwareUpdate gets a button only when the logged-in user name parses to
                // UsersType.工厂生产; other users, and names that don't parse, don't get it.
                if(Enum.TryParse(FrmLogin.CurrentUser,out userType))
                {
                    if (userType == UsersType.工厂生产)
                    {
                        getCustomButton(typeof(UC_FirmwareUpdate), deviceTypeArr, firstCuountButton);
                    }
                }
               

                getCustomButton(typeof(UC_CANMainForm), deviceTypeArr, firstCuountButton);

                getCustomButton(typeof(UC_ShinebusCANView), deviceTypeArr, firstCuountButton);

                getCustomButton(typeof(UC_ForUpdate), deviceTypeArr, firstCuountButton);

                getCustomButton(typeof(ZLGCANDemo.CANForm), deviceTypeArr, firstCuountButton);

                getCustomButton(typeof(UC_CANUpdate), deviceTypeArr, firstCuountButton);

                getCustomButton(typeof(UC_ReadOrderDataValueMain), deviceTypeArr, firstCuountButton);


                getCustomButton(typeof(Renrano.Shinebus.Frm.UC_Optimizer), new List<string>() { deviceTypeArr[0], deviceTypeArr[9] });//完成

                getCustomButton(typeof(UC_ModbusSend), deviceTypeArr, firstCuountButton);

                getCustomButton(typeof(UC_ModbusModualGeneral), deviceTypeArr, firstCuountButton);

                getCustomButton(typeof(UC_TL_X_J_TimeSetting), new List<string>() { deviceTypeArr[9] });//完成wit菜单

                getCustomButton(typeof(UC_FaultRecord), deviceTypeArr);

                getCustomButton(typeof(UserControl_Temp), deviceTypeArr);

                getCustomButton(typeof(UC_TempControl), deviceTypeArr);


                #region 统一设置按钮点击时的处理

                // Buttons shared by several device lists are visited more than once; this list
                // makes sure each Button object gets one port-closing handler per run.
                List<Button> keyValuePairs1 = new List<Button>();
                foreach (var key in DicTypeALLDeviceButtonList)
                {
                    foreach (var btn in key.Value)
                    {
                        //去重
                        if (!keyValuePairs1.Contains(btn))
                        {
                            keyValuePairs1.Add(btn);

                            // For buttons made by getCustomButton this handler is subscribed after
                            // the view handler, so it runs after the panel is shown; it records
                            // the button name and closes the application's SerialPort and the
                            // MainForm serial helper.
                            Action<Button> action = (_button) =>
                            {
                                CurrentSelectedBtnName = _button.Name;
                                // The IApplication from IOC must expose a SerialPort in
                                // SerialPortObj, and DeviceInstance must exist by the time a
                                // button is clicked.
                                IApplication application = IOC.Default.GetInstance<IApplication>();
                                var mg = application.SerialPortObj as SerialPort;
                                //关闭串口
                                if (mg.IsOpen)
                                {
                                    mg.Close();
                                }

                                if (DeviceInstance.DicServerSerialPort[typeof(MainForm).Name].serialPortHelper.IsConnected)
                                {
                                    DeviceInstance.DicServerSerialPort[typeof(MainForm).Name].serialPortHelper.closeSerial();
                                }

                                if (DeviceInstance.DicServerSerialPort[typeof(MainForm).Name].serialPortHelper != null)
                                    DeviceInstance.DicServerSerialPort[typeof(MainForm).Name].serialPortHelper.closeSerial();

                                DuiHelperMessage.DisplayMessage("串口关闭");

                            };
                            // The lambda captures the loop variable btn; since C# 5 a foreach
                            // variable is fresh per iteration, so each handler refers to its own
                            // button.
                            btn.Click += (s, e) =>
                            {
                                action?.Invoke(btn);
                            };
                        }
                    }
                }
                #endregion

                // Image indexes for standalone menu entries, read by ChangeleftMenuButtonsVisable.
                valuesImageIndex.Add((5, form.button_smartTest));
                valuesImageIndex.Add((6, form.buttonRecord));
                valuesImageIndex.Add((7, form.button_smartTest));
                // Depends on the WIT series list containing UC_TorbeVelMainProject, which the
                // getCustomButton call above inserts.
                valuesImageIndex.Add((8, DicTypeALLDeviceButtonList["WIT系列"].FirstOrDefault(o => o.Name == "UC_TorbeVelMainProject")));



                var form1 = ShinebusHelpWin.MajorForm as MainForm;


                UsersType userType1;
                // Role-based filter: a user name that parses to a UsersType may get an entry
                // below; any other name falls through to the filter-off default.
                if (Enum.TryParse(FrmLogin.CurrentUser, out userType1))
                {
                    List<string> devices = new List<string>();

                    // All public static property values of CommonHelper.CurrentDeviceName, as
                    // strings, become the allowed device keys for the roles that use this list.
                    System.Reflection.PropertyInfo[] propertyInfos
                        = typeof(CommonHelper.CurrentDeviceName).GetProperties(System.Reflection.BindingFlags.Static
                        | System.Reflection.BindingFlags.Public);
                    foreach (var item in propertyInfos)
                    {
                        var vals = item.GetValue(null);
                        devices.Add(vals.ToString());
                    }

                    switch (userType1)
                    {
                        // Tuple layout: allowed device names, allowed button names, and the
                        // predicate that switches the filter on. 售服工程师 gets every device, a fixed
                        // set of monitor, record, communication and setting views, and a filter
                        // that is always on.
                        case UsersType.售服工程师:
                            {
                                //防止菜单错乱

                                DifferentDeviceHasDifferentMenuDic.Add(Langs.ChangeLanguageMarker, (devices, new List<string>()
                                {
                                    form1.Btn_DeviceInfo.Name,
                                    typeof(UC_SYNMain).Name,
                                    typeof(UC_ElectricInfoMainForm).Name,
                                    typeof(UC_ForUpdate).Name,
                                    typeof(Renrano.Shinebus.Frm.UC_Optimizer).Name,
                                    typeof(UC_BDCInfoSec).Name,
                                    form1.button_HistoryData.Name,
                                    form1.BtnEventlog.Name,
                                    form1.Btn_HistoryBattery.Name,
                                    typeof(UC_FaultRecord).Name,
                                    typeof(UC_ModbusSend).Name,
                                    typeof(UC_ModbusModualGeneral).Name,
                                    typeof(UC_ReadOrderDataValueMain).Name,
                                    typeof(UC_CANMainForm).Name,
                                    typeof(UC_CANUpdate).Name,
                                    typeof(ZLGCANDemo.CANForm).Name,
                                    typeof(UC_ShinebusCANView).Name,
                                    form1.buttonRecord.Name,
                                    typeof(UC_ParameterSetting).Name,
                                    form1.button_timeSetting.Name,
                                    typeof(UC_CustomParameter).Name,
                                    form1.buttonProductSetting.Name,
                                    form1.Btn_SetConfig.Name,
                                    typeof(UC_WitTimeSetting).Name,
                                    typeof(UC_WIT30KTimeSetting).Name,
                                    typeof(UC_DryConcentratedSetting).Name,
                                    typeof(UC_WIT30KDeviceInfor).Name,
                                    typeof(UC_TL_X_J_TimeSetting).Name,
                                }, () => true)
                                );
                                break;
                            }
                        // 工厂生产 keeps only the communication and firmware update views on every
                        // device; UC_ShinebusCANView is listed twice, which Contains doesn't mind.
                        case UsersType.工厂生产:
                            {
                                DifferentDeviceHasDifferentMenuDic.Add(Langs.ChangeLanguageMarker,
                                (devices, new List<string>()
                                {
                                typeof(UC_ModbusSend).Name,
                                typeof(UC_ModbusModualGeneral).Name,
                                typeof(UC_ShinebusCANView).Name,
                                typeof(UC_FirmwareUpdate).Name,
                                typeof(UC_CANMainForm).Name,
                                typeof(UC_CANUpdate).Name,
                                typeof(ZLGCANDemo.CANForm).Name,
                                typeof(UC_ShinebusCANView).Name,
                                }, () => true));
                            }
                            break;
                        // 普通 keeps WIT-XHU/HU and seven buttons, but only while the
                        // ChangeLanguageMarker text equals "True11"; otherwise the predicate is
                        // false and the whole menu is shown unfiltered.
                        case UsersType.普通:
                            {
                                DifferentDeviceHasDifferentMenuDic.Add(Langs.ChangeLanguageMarker,
                                (new List<string>()
                                {
                                    "WIT-XHU/HU",
                                },
                                new List<string>()
                                {
                                    form1.Btn_DeviceInfo.Name,
                                    typeof(UC_BDCInfoSec).Name,
                                    typeof(UC_ParameterSetting).Name,
                                    form1.buttonRecord.Name,
                                    typeof(UC_WIT30KTimeSetting).Name,
                                    form1.BtnEventlog.Name,
                                    form1.buttonModbusTest.Name,
                                }, () => PubLangSer.Lang(Langs.ChangeLanguageMarker) == "True11"));
                            }
                            break;
                        // 升级 keeps only the UCAutoUpdateVerSec view on every device.
                        case UsersType.升级:
                            {
                                DifferentDeviceHasDifferentMenuDic.Add(Langs.ChangeLanguageMarker,
                                 (devices, new List<string>()
                                 {
                                typeof(UCAutoUpdateVerSec).Name,
                                 }, () => true));
                            }
                            break;
                        default:
                            break;
                    }


                }
                // A role without its own menu list (Admin, User, ...) sees every button: the filter is off.
                if (!DifferentDeviceHasDifferentMenuDic.ContainsKey(Langs.ChangeLanguageMarker))
                    DifferentDeviceHasDifferentMenuDic.Add(Langs.ChangeLanguageMarker, (new List<string>(), new List<string>(), () => false));
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 注册基本类
        /// </summary>
        public static void RegisterSubUI()
        {
            // These registrations must precede RegisterButton and GetCreatUIPanel, which resolve
            // view types with IOC.Default.GetInterface<IView> by full name.
            IOC.Default.Register<IView, UserControl_Temp>();
            IOC.Default.Register<IView, UC_CANUpdate>();
            IOC.Default.Register<IView, UC_CANMainForm>();
            IOC.Default.Register<IView, UC_ShinebusCANView>();
            IOC.Default.Register<IView, UC_ParameterSetting>();
            IOC.Default.Register<IView, UC_SafetyParamMain>();
            IOC.Default.Register<IView, UC_BDCInfoSec>();
            IOC.Default.Register<IView, UC_ModbusModualGeneral>();
            IOC.Default.Register<IView, UC_ModbusSend>();
            IOC.Default.Register<IView, UC_FirmwareUpdate>();
            IOC.Default.Register<IView, Renrano.Shinebus.Frm.UC_Optimizer>();
            IOC.Default.Register<IView, UC_ForUpdate>();
            IOC.Default.Register<IView, UC_TL_X_J_TimeSetting>();
            IOC.Default.Register<IView, UC_WIT30KTimeSetting>();
            IOC.Default.Register<IView, UC_CANView>();
            IOC.Default.Register<IView, UC_TorbeVelMainProject>();
            IOC.Default.Register<IView, UC_ElectricInfoMainForm>();
            IOC.Default.Register<IView, UC_CustomParameter>();
            IOC.Default.Register<IView, UC_ParameterOrder>();
            IOC.Default.Register<IView, UC_DryConcentratedSetting>();
            IOC.Default.Register<IView, UC_WitTimeSetting>();
            IOC.Default.Register<IView, UC_ReadOrderDataValueMain>();
            IOC.Default.Register<IView, UC_ParameterMainFormVersionThird>();
            IOC.Default.Register<IView, UserControl_eep>();
            IOC.Default.Register<IView, UC_ParameterMainFormVersionSecond>();
            IOC.Default.Register<IView, UC_DryContactFunction>();
            IOC.Default.Register<IView, UC_SYNMain>();
            IOC.Default.Register<IView, UC_CustomParameterExtension>();
            IOC.Default.Register<IView, UC_CustomCreateGroupBox>();
            IOC.Default.Register<IView, UC_EepromAnalysis>();
            IOC.Default.Register<IView, UCAutoUpdateVerSec>();
            // Interface-to-class registrations for the services that aren't views.
            IOC.Default.Register<ICommunicationShinebus, CommunicationShinebus>();
            IOC.Default.Register<IUploadFileFTTP, UploadFileFTTP>();
            IOC.Default.Register<IFlashLogger, FlashLoggerExtension>();
            IOC.Default.Register<ICommunicationLog, Renrano.SQLite.CommunicationLog>();
            IOC.Default.Register<IUserControlCreate, UserControlCreate>();
            IOC.Default.Register<IView, UC_FaultRecord>();
            IOC.Default.Register<IView, UC_AutoOneClickTest>();
            IOC.Default.Register<IView, UC_TempControl>();
            IOC.Default.Register<IView, CANForm>();

            // Loads the Excel config tables right away, so DicTypeDataTable is filled by the end
            // of RegisterSubUI.
            RegisterFileObjName();
        }

        /// <summary>
        /// Pairs of image index and Button, filled by RegisterButton and searched by button name
        /// when a standalone menu node is built.
        /// </summary>
        private static List<(int, Button)> valuesImageIndex = new List<(int, Button)>();
        /// <summary>
        /// View type to an action that replaces the default ShowPanel on that type's menu button;
        /// getCustomButton reads it once, when it creates the button, so an entry added later has
        /// no effect on an existing button.
        /// </summary>
        public static Dictionary<Type, Action> DicBUttonClick = new Dictionary<Type, Action>();

        /// <summary>
        /// View type to its config tables. LoadFileBySheet puts null in first, so a null value
        /// marks a type whose sheet was expected but not read.
        /// </summary>
        public static Dictionary<Type, List<DataTable>> DicTypeDataTable = new Dictionary<Type, List<DataTable>>();

        /// <summary>
        /// Panel cache per view type: GetCreatUIPanel builds a panel once and returns the same one
        /// afterwards; nothing in this class removes entries.
        /// </summary>
        public static Dictionary<Type, Panel> Dicpanel = new Dictionary<Type, Panel>();

        //External
        public static Dictionary<Type, BaseUI> dicSubInstance = new Dictionary<Type, BaseUI>();

        /// <summary>
        /// Every created view by resolved type; BaseUI views are in dicSubInstance as well.
        /// </summary>
        public static Dictionary<Type, IView> dicSubIViewInstance = new Dictionary<Type, IView>();

        /// <summary>
        /// Tool menu items made by tsmCtrlCreate, each mapped to OpenFrm.
        /// </summary>
        public static Dictionary<ToolStripMenuItem, Action<object, EventArgs>> DicOpenTypeOfFrm = new Dictionary<ToolStripMenuItem, Action<object, EventArgs>>();

        /// <summary>
        /// 添加文件
        /// </summary>
        static void RegisterFileObjName()
        {
            // Single-file tables read by LoadFile: all sheets for UC_ParameterSetting,
            // ReadFromExcel for the others.
            DicFileTypestring.Add(typeof(UC_ParameterSetting), "ParaModelList -10SafetyPara.xlsx");
            DicFileTypestring.Add(typeof(UC_BDCParaView), "BDCInfo.xlsx");

            var ty = typeof(UC_BDCParaView);
            var path = "BDCInfo.xlsx";
            List<Type> types = new List<Type>();

            types.Add(typeof(UC_ElectricInfoMainForm));
            types.Add(typeof(UC_TL_X_JapanParameter));
            types.Add(typeof(Renrano.Shinebus.Frm.Form1));

            types.Add(typeof(UC_TorbeVelDebugInfo));
            types.Add(typeof(UC_ParameterDgv));
            types.Add(typeof(UC_EEPROMParameter));
            types.Add(typeof(UC_DataMonitorShinebus));
            types.Add(typeof(UC_WIT30KDeviceInfor));
            types.Add(typeof(Renrano.Shinebus.Frm.UC_Optimizer));
            types.Add(typeof(UC_VoltTempMAX));
            types.Add(typeof(UC_SafetyParamOneClickExport));
            types.Add(typeof(UC_TL_X_J_TimeSetting));
            types.Add(typeof(UCAutoUpdate));
            // Reads the BDCInfo.xlsx sheets named Sheet1 and after each listed type; a sheet's
            // table is stored under the type with the same simple name, so the sheet UC_Optimizer
            // fills the entry for UC_Optimizer.
            LoadFileBySheet(ty, path, types);

            // Runs after LoadFileBySheet; GetCreatetDataTable keeps existing entries, so a file
            // here only fills types that have none yet.
            LoadFile();
        }

        /// <summary>
        /// View type to its file name in the Config folder under Service.ProgramDir.
        /// </summary>
        static Dictionary<Type, string> DicFileTypestring = new Dictionary<Type, string>();

        /// <summary>
        /// 根据文件提取数据
        /// </summary>
        public static void LoadFile()
        {
            try
            {
                //输出管理
                foreach (var file in DicFileTypestring)
                {
                    var type = file.Key;
                    var filename = file.Value;
                    string filepath = Service.ProgramDir + "\\Config\\" + filename;
                    if (!string.IsNullOrEmpty(filepath))
                    {
                        // A missing file is skipped without a message; only a file that exists but
                        // reads as null shows one.
                        if (DuiHelperFile.CheckFileIsExist(filepath))
                        {
                            if (type == typeof(UC_ParameterSetting))
                            {
                                List<DataTable> listPara = ExcelHelper.ReadFromExcelMultipleSheet(filepath);
                                if (listPara != null)
                                {

                                    // Stored only when the type has no entry yet, so a later
                                    // LoadFile call doesn't replace tables already held.
                                    GetCreatetDataTable(type, listPara);
                                }
                                else
                                {
                                    ShinebusHelpWin.ShowMessage("Load File failed!");
                                }
                            }
                            else
                            {
                                List<DataTable> listPara = ExcelHelper.ReadFromExcel(filepath);
                                if (listPara != null)
                                {
                                    GetCreatetDataTable(type, listPara);
                                }
                                else
                                {
                                    ShinebusHelpWin.ShowMessage("Load File failed!");
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        ///根据文件提取(多个类型在一个表)
        /// </summary>
        /// <param name="ty"></param>
        /// <param name="path"></param>
        /// <param name="types"></param>
        public static void LoadFileBySheet(Type ty, string path, List<Type> types)
        {
            try
            {
                // Sheet1 plus one sheet name per type; Sheet1 matches no type unless one has that
                // name.
                List<string> sheetNames = new List<string>() { "Sheet1" };
                for (int i = 0; i < types.Count; i++)
                {
                    Type type = types[i];
                    sheetNames.Add(type.Name);
                    // The null placeholder lets the sheet-name match below find the type; a type
                    // whose sheet is absent keeps null, and GetCreatetDataTable later shows its
                    // load-failed message for it.
                    if (!DicTypeDataTable.ContainsKey(type))
                        DicTypeDataTable.Add(type, null);
                }

                string fileNameAndPath = Service.ProgramDir + "\\Config\\" + path;
                if (!string.IsNullOrEmpty(fileNameAndPath))
                {
                    if (DuiHelperFile.CheckFileIsExist(fileNameAndPath))
                    {
                        bool isOpenFile = true;
                        // ReadFromExcelBySheetName calls this back with a message when it can't
                        // open the file; the user is asked to close it, and the method returns
                        // without storing anything.
                        var contentDic = ExcelHelper.ReadFromExcelBySheetName(fileNameAndPath, sheetNames, o =>
                        {
                            isOpenFile = false;
                            MessageBox.Show(PubLangSer.Lang(Langs.PleaseCloseFile) + Environment.NewLine + o, "Error Tips", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        });
                        if (!isOpenFile) 
                            return;
                        if (contentDic != null)
                        {
                            foreach (var item in contentDic)
                            {
                                // A sheet is matched to a type by simple Name; a match replaces
                                // whatever the type held before, unlike GetCreatetDataTable.
                                var val = DicTypeDataTable.FirstOrDefault(o => o.Key.Name == item.Item1);
                                if (val.Key != null && item.Item2 != null)
                                {
                                    DicTypeDataTable[val.Key] = new List<DataTable>() { item.Item2 };
                                }
                            }
                        }
                        else
                        {
                            ShinebusHelpWin.ShowMessage("Load File failed!");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Returns the tables for type in three cases: no entry and tables given, they are stored
        /// and returned; an entry exists, it is returned and dataTables is ignored; no entry and no
        /// tables, or a stored null, return null after a load-failed message.
        /// </summary>
        public static List<DataTable> GetCreatetDataTable(Type type, List<DataTable> dataTables = null)
        {
            List<DataTable> listData = null;
            if (!DicTypeDataTable.ContainsKey(type) && dataTables != null)
            {
                DicTypeDataTable.Add(type, dataTables);
                listData = DicTypeDataTable[type];
            }
            else if (DicTypeDataTable.ContainsKey(type))
            {
                listData = DicTypeDataTable[type];
            }

            if (listData == null)
                ShinebusHelpWin.ShowMessage("load file Failed");

            return listData;
        }

        #endregion


        #region 各个模块定义的一些事件

        public static Func<int> ActionEraserData = null;

        public static Func<string, Task<string>> ActionGetSysTem = null;

        public static Func<string, Task> ActionGetSysTemAfter = null;


        /// <summary>
        ///  相应信息
        /// </summary>
        public static Action<bool, string> ShowInformationHandler = Information;

        public static Func<Task> SStartAutoTestHandler = null;

        public static int DelayTimes = 30;

        #endregion

        #region 界面操作

        public static Panel AutoTestPanel = null;
        
        public static Button AutoTestButton = null;

        public static CancellationTokenSource CTSAutoTest = null;



        /// <summary>
        /// Set by the port-closing click handler that RegisterButton attaches to every registered
        /// button.
        /// </summary>
        public static string CurrentSelectedBtnName = "";
        /// <summary>
        /// 右侧panel展开
        /// </summary>
        /// <param name="type"></param>
        /// <param name="button"></param>
        static void ShowPanel(Type type, Button button)
        {

            try
            {
                // Highlights the button through the callback set by SubscribeEvent, if there is
                // one.
                ActionShowButton?.Invoke(button);
                //获取导入导出的类型
                var styptes = DicMenuListItemOtherName.Where(item => item.Value.Contains(type.Name));
                // Redirect: when type's name is listed under a key of DicMenuListItemOtherName,
                // that key's panel is built or reused instead, so UserControl_Temp shows the
                // UCAutoUpdateVerSec panel. FirstOrDefault on the lazy Select builds at most one
                // panel.
                var tyepDatas = styptes.Select(item => GetCreatUIPanel(item.Key, new object[] { DeviceInstance })).FirstOrDefault();

                Panel panel = tyepDatas != null ? tyepDatas : GetCreatUIPanel(type, new object[] { DeviceInstance });

                ActionShowpanel?.Invoke(panel);
                // The panel takes the requested type's name, even when it is the redirected panel
                // of another type.
                panel.Name = type.Name;

                BaseUI typeOB;
                // The view key and slave address are updated only for a type cached in
                // dicSubInstance under its own type, so a redirected request leaves them as they
                // were.
                if (dicSubInstance.TryGetValue(type, out typeOB))
                {
                    // KeyUI names the active view and SalveID receives the current device address,
                    // so the shown view talks to that address.
                    CommonHelper.KeyUI = typeOB.thisKey;
                    typeOB.ShinebusDevice.SalveID = CommonHelper.DeviceAdd;
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }


        /// <summary>
        /// 公开接口获取
        /// </summary>
        /// <param name="waiteTimeout"></param>
        /// <param name="IntervalSendWaitTime"></param>
        /// <param name="actionShowpanel"></param>
        public static void ShowPanel<T>(int waiteTimeout, int IntervalSendWaitTime, Action<Panel> actionShowpanel)
        {

            // Unlike the Type-and-Button ShowPanel there is no redirect and no catch; T must be a
            // BaseUI view, or the dicSubInstance lookup throws KeyNotFoundException.
            Panel panel = GetCreatUIPanel(typeof(T), new object[] { DeviceInstance });

            actionShowpanel(panel);
            CommonHelper.KeyUI = dicSubInstance[typeof(T)].thisKey;
            dicSubInstance[typeof(T)].ShinebusDevice.SalveID = CommonHelper.DeviceAdd;
        }

        public static Panel ShowGetPanel<T>(int waiteTimeout, int IntervalSendWaitTime)
        {
            Panel panel = GetCreatUIPanel(typeof(T), new object[] { DeviceInstance });

            CommonHelper.KeyUI = dicSubInstance[typeof(T)].thisKey;
            dicSubInstance[typeof(T)].ShinebusDevice.SalveID = CommonHelper.DeviceAdd;
            return panel;
        }


        /// <summary>
        /// objects reach the view's constructor only on the first call for T; later calls return
        /// the cached panel and ignore them.
        /// </summary>
        public static void ShowPanel<T>(int waiteTimeout, int IntervalSendWaitTime, object[] objects, Action<Panel> actionShowpanel)
        {
            Panel panel = GetCreatUIPanel(typeof(T), objects);

            actionShowpanel(panel);
            CommonHelper.KeyUI = dicSubInstance[typeof(T)].thisKey;
            dicSubInstance[typeof(T)].ShinebusDevice.SalveID = CommonHelper.DeviceAdd;
        }

        /// <summary>
        /// 公开接口获取
        /// </summary>
        public static void ShowPaneltype<T>()
        {
            IApplication application = IOC.Default.GetInstance<IApplication>();
            // Builds or reuses T's panel with device, main window and device-info callback as
            // constructor arguments, without showing it; ShowGetPaneltype does the same and
            // returns the panel.
            Panel panel = GetCreatUIPanel(typeof(T), new object[] { DeviceInstance, application.MainWin ,GetDeviceInfoHandeler});
        }
        public static Panel ShowGetPaneltype<T>()
        {
            IApplication application = IOC.Default.GetInstance<IApplication>();
            return GetCreatUIPanel(typeof(T), new object[] { DeviceInstance, application.MainWin , GetDeviceInfoHandeler });
        }

        public static Panel ShowGetPaneltypeByDeviceInstance<T>()
        {
           return GetCreatUIPanel(typeof(T), new object[] { DeviceInstance });
        }

        /// <summary>
        /// 公开接口
        /// </summary>
        /// <typeparam name="T"></typeparam>
        public static UserControl GetUsercontrol<T>()
        {
            // Returns the first control of T's cached panel, or null when no panel has been
            // created for T or that control isn't a UserControl.
            UserControl userControl = null;
            var type = typeof(T);

            if (Dicpanel.ContainsKey(type))
            {
                userControl = Dicpanel[type].Controls[0] as UserControl;
            }
            return userControl;
        }

        /// <summary>
        /// 设置更改类型时一些默认操作
        /// </summary>
        /// <returns></returns>
        public static void SetDifferentTypeInitialAction(Type type, Action action)
        {
            // Add throws if the type already has an action. Call this before RegisterButton, since
            // getCustomButton picks the click behaviour when it creates the button.
            DicBUttonClick.Add(type, action);
        }

        #endregion

        /// <summary>
        /// 活动对象初始化
        /// </summary>
        /// <param name="groupname"></param>
        /// <param name="stringsItemsname"></param>
        public static void initialButtonGroupsItems(string  groupname ,List<string> stringsItemsname)
        {
            // A group is registered only once; a repeated name keeps its first list. DicMenuItem
            // maps the group name to the button names placed under it, and one name may appear
            // under more than one group.
            if(!DicMenuItem.ContainsKey(groupname))
            {
                //临时加个
                DicMenuItem.Add(groupname, stringsItemsname);
                TreeNode node = new TreeNode(groupname);
                // The group's image index is its position in DicMenuItem, so the first group uses
                // image 0.
                node.ImageIndex = DicMenuItem.Count - 1;
                node.SelectedImageIndex = DicMenuItem.Count - 1;
                treeNodesDefault.Add((groupname, node));

                // Page indexes come from indexMenuCount: the group takes one and each item the
                // next. Example: on a fresh counter, the data monitor group with five names gets 0
                // and its items 1 to 5.
                UniformMenuItem item = new UniformMenuItem(groupname, indexMenuCount++);
                menuCollection.AddMenuItem(item);

                foreach (var s in stringsItemsname)
                {
                    var subitem = new UniformMenuItem(s, indexMenuCount++);
                    menuCollection.AddSubMenuItem(item.PageIndex, subitem);
                    subitem.ParentIndex = item.PageIndex;
                }
            }
        }

        /// <summary>
        /// 初始化不是菜单项的子菜单项
        /// </summary>
        /// <param name="groupname"></param>
        /// <param name="stringsItemsname"></param>
        public static void initialButtonGroupsOtherNameItems(Type groupname, List<string> stringsItemsname)
        {
            // Maps a view type to the type names whose requests ShowPanel redirects to that type's
            // panel; the first mapping for a type is kept.
            if (!DicMenuListItemOtherName.ContainsKey(groupname))
            {
                DicMenuListItemOtherName.Add(groupname, stringsItemsname);
            }
        }


        /// <summary>
        /// 添加子项
        /// </summary>
        /// <param name="ParentSearchText"></param>
        /// <param name="stringsItemsname"></param>
        public static void AddSubMenuItems(string ParentSearchText, List<string> stringsItemsname)
        {
            // MenuFinderHelper finds the item by text in menuCollection; with no match nothing is
            // added, with a match each name becomes a sub-item with a new page index.
            var res = MenuFinderHelper.FindPageIndexByText(menuCollection, ParentSearchText);
            var index = res.Item1;
            var Item = res.Item2;

            if (index != null)
            {
                foreach (var s in stringsItemsname)
                {
                    var subitem = new UniformMenuItem(s, indexMenuCount++);
                    Item.SubItems.Add(subitem);

                    subitem.ParentIndex = Item.ParentIndex;
                }
            }
        }

        public static void ButtoClick(TreeNode node, NavMenuItem item = null, int pageIndex = 0)
        {
            try
            {
                // Group nodes are built from text alone, so their Name is empty; they, and any
                // node named like a group, return here without switching views or closing ports.
                if (DicMenuItem.Keys.Contains(node.Name) || string.IsNullOrEmpty(node.Name))
                {
                    return;
                }
                // MenuClickAction hears every button node click, before the device check.
                MenuClickAction?.Invoke(node.Name);
                TreeNode b = node;
                //判断当前界面是否存在
                var ttag = node.Tag as Button;
                // GetCurrentDevicename may be unset, giving null and the default key below.
                var deviceNow = GetCurrentDevicename?.Invoke();
                //通过按钮ID反馈父项界面切换
                var deviceNowKey = CommonHelper.DeviceName;
                // Device key mapping: WITXHU and TLJapan use their own lists, WIT系列 and WIS use
                // the MAX list (the same instance as WIT系列), anything else uses
                // CommonHelper.DeviceName.
                if (deviceNow == CommonHelper.CurrentDeviceName.WITXHU)
                    deviceNowKey = CommonHelper.CurrentDeviceName.WITXHU;
                if (deviceNow == CommonHelper.CurrentDeviceName.WIT系列|| deviceNow == CommonHelper.CurrentDeviceName.WIS)
                    deviceNowKey = CommonHelper.CurrentDeviceName.MAX;
                if (deviceNow == CommonHelper.CurrentDeviceName.TLJapan)
                    deviceNowKey = CommonHelper.CurrentDeviceName.TLJapan;
                if (DicTypeALLDeviceButtonList.ContainsKey(deviceNowKey))
                {
                    if (ttag != null)
                    {
                        // The registered button with the same Name as the node's button; the
                        // node's button is then stored on its Tag.
                        var btn = DicTypeALLDeviceButtonList[deviceNowKey].FirstOrDefault(o => o.Name.Equals(ttag.Name));

                        btn.Tag = ttag;

                        // Buttons from CreateMenuButton start hidden. PerformClick raises Click
                        // only when the button can be selected, which requires it to be visible,
                        // so it is made visible here.
                        if (btn != null)
                        {
                            if (btn.Visible == false)
                                btn.Visible = true;
                        }

                        // Before switching, each cached BaseUI view gets SetStop(false), and for
                        // views with a downloader Clear is called on its serial queue until
                        // getCount returns zero.
                        foreach (var itemclose in dicSubInstance)
                        {
                            itemclose.Value.SetStop(false);
                            var ma = itemclose.Value.downloader;
                            if (ma != null)
                            {
                                while (itemclose.Value.ShinebusDevice.DicServerSerialPort[ma.SerialHelpeName].getCount() > 0)
                                    itemclose.Value.ShinebusDevice.DicServerSerialPort[ma.SerialHelpeName].Clear();
                            }
                        }

                        MainForm mainfrom = ShinebusHelpWin.MajorForm as MainForm;
                        //停止定时器
                        mainfrom.stop();

                        // Runs the button's Click handlers: the view handler, then, for buttons
                        // registered by RegisterButton, the port-closing handler.
                        ttag.PerformClick();

                        ShowNodeName?.Invoke(node.Name, node.Text);
                    }
                }

                // Reached for every non-group node, even when the device key is unknown and
                // nothing was clicked, so the ports are closed each time.
                CloseCommunication();
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }

        }

        /// <summary>
        /// 手动设置通过nodetag对象设置
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static Panel ShowPanel(Type type)
        {
            try
            {
                // Same redirect as the Type-and-Button overload, but the panel is returned instead
                // of passed to ActionShowpanel.
                var tyepDatas = DicMenuListItemOtherName.Where(item => item.Value.Contains(type.Name)).Select(item => GetCreatUIPanel(item.Key, new object[] { DeviceInstance })).FirstOrDefault();

                Panel panel = tyepDatas?? GetCreatUIPanel(type, new object[] { DeviceInstance });

                BaseUI typeOB;
                if (dicSubInstance.TryGetValue(type, out typeOB))
                {
                    CommonHelper.KeyUI = typeOB.thisKey;
                    typeOB.ShinebusDevice.SalveID = CommonHelper.DeviceAdd;
                }

                return panel;
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
                // On failure a new empty Panel is returned, so callers always get a control.
                return new Panel();
            }
        }

        /// <summary>
        /// Adds the button for view type typeObject to each named device list, creating it the
        /// first time; index -1 appends, any other value inserts at that position. An exception
        /// ends the whole call, so devices after the failing step are skipped.
        /// </summary>
        private static void getCustomButton(Type typeObject, List<string> BelongDeviceName, int index = -1)
        {
            try
            {

                for (int i = 0; i < BelongDeviceName.Count; i++)
                {
                    var deviceBelong = BelongDeviceName[i];
                    //这是已经初始化的该类的
                    Type ty = IOC.Default.GetInterface<IView>(typeObject.FullName);

                    Button btn = null;
                    // One Button object per view type: it is searched by name across all device
                    // lists, so a type already registered for another device reuses that button
                    // and its handlers.
                    foreach (var item in DicTypeALLDeviceButtonList)
                    {
                        var bt = item.Value.Find(o => o.Name.Equals(ty.Name));
                        if (bt != null)
                        {
                            btn = bt;
                            break;
                        }
                    }

                    if (btn == null)
                    {
                        //没有这个按钮则创建一个新的
                        btn = CreateMenuButton(ty.Name);

                        // The button text comes from the Langs member named exactly like the view
                        // type; without such a member Enum.Parse throws and the call is logged and
                        // abandoned. Example: UC_CANView needs Langs.UC_CANView.
                        Langs langs = (Langs)Enum.Parse(typeof(Langs), ty.Name);
                        //实例化对象
                        btn.Text = PubLangSer.Lang(langs);

                        // A DicBUttonClick entry replaces the default: the click highlights the
                        // button and runs that action instead of ShowPanel.
                        if (DicBUttonClick.ContainsKey(ty))
                        {
                            Action action1 = () =>
                            {
                                ActionShowButton(btn);
                                Debug.WriteLine(ty.Name);
                                DicBUttonClick[ty]();
                            };

                            //将点击事件绑定上去
                            if (!keyValuePairs1_button.ContainsKey(btn.Name))
                            {
                                keyValuePairs1_button.Add(btn.Name, action1);
                            }

                            btn.Click += (s, e) =>
                            {
                                Button tag = s as Button;
                                action1();
                            };
                        }
                        else
                        {
                            // Default behaviour: the click shows the view's panel through
                            // ShowPanel with the clicked button.
                            btn.Click += (s, e) =>
                            {
                                Button tag = s as Button;

                                ShowPanel(ty, tag);
                            };
                        }

                    }

                    if (btn != null)
                    {
                        if (DicTypeALLDeviceButtonList.ContainsKey(deviceBelong))
                        {
                            var bt = DicTypeALLDeviceButtonList[deviceBelong].Find(o => o.Name.Equals(btn.Name));
                            // Buttons already in the device list aren't added again, which also
                            // keeps shared lists free of duplicates.
                            if (bt == null)
                            {
                                //布局按钮
                                if (index == -1)
                                    DicTypeALLDeviceButtonList[deviceBelong].Add(btn);
                                else
                                    DicTypeALLDeviceButtonList[deviceBelong].Insert(index, btn);
                            }
                        }
                    }

                }

            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }

        static Panel GetCreatUIPanel(Type typeObject, object[] objects)
        {
            try
            {
                // Built once per type; every later call returns the cached panel and ignores
                // objects.
                if (!Dicpanel.ContainsKey(typeObject))
                {
                    var tablelayoutPanel = new Panel
                    {
                        Dock = DockStyle.Fill
                    };

                    // The view type must be registered in RegisterSubUI; when this lookup gives
                    // null, nothing is cached and the lookup on return throws KeyNotFoundException
                    // to the caller.
                    Type ty = IOC.Default.GetInterface<IView>(typeObject.FullName);
                    if (ty != null)
                    {
                        IView context = null;

                        // Constructor choice: the first constructor with parameters is used. If
                        // one of its parameters is a string it is called with a single empty
                        // string; otherwise objects is passed as its full argument list, so count
                        // and types must match. A type with only a parameterless constructor is
                        // made through Activator.
                        ConstructorInfo[] constructorInfos = typeObject.GetConstructors();

                        var construct = constructorInfos.FirstOrDefault(c => c.GetParameters().Length != 0);
                        if (construct != null)
                        {
                            if(objects!=null)
                            {
                                var vals=construct.GetParameters().FirstOrDefault(o => o.ParameterType == typeof(string));
                                if(vals!=null)
                                {
                                    context = (IView)construct.Invoke(new object[] {""});
                                }
                                else
                                {
                                    context = (IView)construct.Invoke(objects);
                                }
                            }
                        }
                        else
                        {
                            context = (IView)Activator.CreateInstance(ty);
                        }

                        // Only a UserControl ViewContent is docked into the panel; other content
                        // leaves the panel empty.
                        if (context.ViewContent is UserControl)
                        {
                            UserControl userControl = context.ViewContent as UserControl;
                            userControl.Dock = DockStyle.Fill;

                            tablelayoutPanel.Controls.Add(userControl);
                        }

                        if (!Dicpanel.ContainsKey(ty))
                        {
                            Dicpanel.Add(ty, tablelayoutPanel);

                            // BaseUI views also get their downloader tagged with the type name,
                            // are stored in dicSubInstance and translated.
                            if (context is BaseUI)
                            {
                                var baseui = (BaseUI)context;
                                if (baseui.downloader != null)
                                    baseui.downloader.UserControlName = ty.Name;
                                dicSubInstance.Add(ty, (BaseUI)context);

                                context.Translate();
                            }
                            if (context != null)
                            {
                                if(!dicSubIViewInstance.ContainsKey(ty))
                                {
                                    dicSubIViewInstance.Add(ty, context);

                                    context.Translate();
                                }
                            }
                        }
                        // A newly created BaseUI view is set with SetStop(false) and keyed by its
                        // type name.
                        if (dicSubInstance.ContainsKey(ty))
                        {
                            dicSubInstance[ty].SetStop(false);
                            dicSubInstance[ty].thisKey = ty.Name;

                            // The view is linked to the menu button of the same name from any
                            // device list, if one exists.
                            if (dicSubInstance[ty].BlongButton == null)
                            {
                                Button btn = null;
                                foreach (var item in DicTypeALLDeviceButtonList)
                                {
                                    var bt = item.Value.Find(o => o.Name.Equals(ty.Name));
                                    if (bt != null)
                                    {
                                        btn = bt;
                                        break;
                                    }
                                }
                                if (btn != null)
                                {
                                    dicSubInstance[ty].BlongButton = btn;
                                }
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
            return Dicpanel[typeObject];
        }


        private static void OpenFrm(object sender, EventArgs e)
        {
            ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
            if (menuItem != null)
            {
                if (menuItem.Tag != null)
                {
                    // Tag holds the form factory set by tsmCtrlCreate; the menu item's Name is the
                    // form type name and the forms get the same name, so Application.OpenForms
                    // finds a window already opened from this item.
                    Func<Form> func = menuItem.Tag as Func<Form>;
                    var form = Application.OpenForms[menuItem.Name];

                    string formName = menuItem.Name;
                    // With no open window, or a disposed one, a new form is made, centred, titled
                    // with the item text and given the logo icon.
                    if (form == null || form.IsDisposed)
                    {
                        var frm = func?.Invoke();
                        frm.StartPosition = FormStartPosition.CenterScreen;
                        frm.Text = menuItem.Text;
                        IntPtr icon = Properties.Resources.logo.GetHicon();
                        Icon _icon = Icon.FromHandle(icon);
                        frm.Icon = _icon;
                        frm.Name = formName;
                        frm.Show();
                    }
                    else
                    {
                        // For an open IFrm whose IsOpenOnce is false, another instance is opened
                        // as well; in both cases the existing window is brought to the front and
                        // restored.
                        if (form is IFrm)
                        {
                            IFrm ifrom = form as IFrm;
                            if (!ifrom.IsOpenOnce)
                            {
                                var frm = func?.Invoke();
                                frm.StartPosition = FormStartPosition.CenterScreen;
                                frm.Text = formName;
                                frm.Name = formName;
                                frm.Show();
                            }
                        }
                        form.Activate();
                        form.WindowState = FormWindowState.Normal;
                    }
                }
            }
        }

        private static void tsmCtrlCreate(ToolStripMenuItem toolStripMenuItem, Langs title, Func<Form> CreateTarget, Type type)
        {
            var tsm = new ToolStripMenuItem();

            // Insert at 0 puts each new item at the top, so items appear in reverse of creation
            // order; the last form of RegisterForm, FrmSetting, ends up first.
            toolStripMenuItem.DropDownItems.Insert(0, tsm);

            tsm.Size = new Size(180, 22);
            tsm.Text = PubLangSer.Lang(title);
            tsm.Tag = CreateTarget;
            tsm.Name = type.Name;
            tsm.Click += OpenFrm;

            // Records the item and its handler in DicOpenTypeOfFrm.
            if (!DicOpenTypeOfFrm.ContainsKey(tsm))
                DicOpenTypeOfFrm.Add(tsm, OpenFrm);
        }

        public static void tsmCtrlDefultCreate(ToolStripMenuItem toolStripMenuItem, Langs title, Action<object, EventArgs> CustionActionClick)
        {
            var tsm = new ToolStripMenuItem();

            toolStripMenuItem.DropDownItems.Add(tsm);

            tsm.Size = new Size(180, 22);
            tsm.Text = PubLangSer.Lang(title);
            // Items go to the end of the drop-down; the handler is bound to the delegate as passed
            // now.
            tsm.Click += CustionActionClick.Invoke;
        }


        /// <summary>
        /// Walks the control tree depth first, giving labels dark blue-grey text and group boxes
        /// DodgerBlue at every level.
        /// </summary>
        private static void EnumControls(Control container)
        {
            foreach (Control c in container.Controls)
            {
                if (c is Label)
                {
                    c.ForeColor = Color.FromArgb(37, 59, 83);
                }

                if (c is GroupBox)
                {
                    c.ForeColor = Color.DodgerBlue;
                }

                if (container.Controls.Count > 0)
                {
                    EnumControls(c);

                }
            }
        }

        /// <summary>
        /// Menu buttons for view types start hidden and flat, with the type name as Name and Tag;
        /// ButtoClick later makes them visible and replaces the Tag.
        /// </summary>
        private static Button CreateMenuButton(string name)
        {
            Button button = new Button();
            button.Name = name;
            button.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            button.BackgroundImageLayout = ImageLayout.None;
            button.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)134));
            button.ImageAlign = ContentAlignment.MiddleLeft;
            button.ImageKey = "(无)";
            button.Location = new Point(3, 328);
            button.Size = new Size(102, 27);
            button.TabIndex = 77;
            button.Tag = name;
            button.Visible = false;
            button.FlatStyle = FlatStyle.Flat;
            button.FlatAppearance.BorderSize = 0;
            return button;
        }

        #region 串口和右侧主界面事件设置范围


        /// <summary>
        /// 检测是否有权限
        /// </summary>
        public static void ShowPasswordFrm(Action action, bool flag = true)
        {
            // The dialog is skipped and action runs at once when flag is false or
            // CommonHelper.ProgramPassWord holds the marker CreatePassWordKey reads from the
            // registry; otherwise action runs only when the dialog ends with Result true.
            if (CommonHelper.ProgramPassWord != "12345678" & flag)
            {
                ShineBus.Frm.FrmPassword frm = new ShineBus.Frm.FrmPassword("", false);
                var curModel = ConfigFileModify.GetConfigFileModel();
                // SetIsSavePassword gets false for the English configuration and true for any
                // other language.
                if (curModel.Language == "EN")
                {
                    frm.SetIsSavePassword(false);
                }
                else
                {
                    frm.SetIsSavePassword(true);
                }
                frm.StartPosition = FormStartPosition.CenterParent;
                frm.ShowDialog();
                if (frm.Result)
                {
                    action?.Invoke();
                }
            }
            else
            {
                action?.Invoke();
            }
        }

        /// <summary>
        /// 获取当前语言
        /// </summary>
        /// <returns></returns>
        public static Applang GetCurrentLanguage()
        {
            // Reads the config file on each call; "EN" means English, every other value Chinese.
            Applang applang = Applang.Chinese;
            var curModel = ConfigFileModify.GetConfigFileModel();
            if (curModel.Language == "EN")
            {
                applang = Applang.English;
            }
            else
            {
                applang = Applang.Chinese;
            }
            return applang;
        }


        public static void CreatSaftyParam(ToolStripMenuItem toolStripMenu, Action<object, EventArgs> action)
        {
            // Adds a fixed "Czech" item at the end of the drop-down; its click handler is the
            // delegate passed now.
            var tsm = new ToolStripMenuItem();
            toolStripMenu.DropDownItems.Add(tsm);
            tsm.Text = "Czech";
            tsm.Click += action.Invoke;
        }

        /// <summary>
        /// Read by ButtoClick to pick the device key; it may be left unset.
        /// </summary>
        public static Func<string> GetCurrentDevicename;
        /// <summary>
        /// 配置内容
        /// </summary>
        public static Action<string, string> ConfigSerialportAction;

        public static string ConfigSerialportActionCOMName;
        public static string ConfigSerialportActionBaudRate;

        /// <summary>
        /// 配置串口等信息（必须）
        /// </summary>
        /// <param name="key"></param>
        /// <param name="PortName"></param>
        /// <param name="boudRate"></param>
        public static void ConfigSerialport(string key, string PortName, string boudRate)
        {
            try
            {
                //取消提示
                Information(false, "");
                // A non-numeric boudRate throws here; the empty catch swallows it, so neither
                // OnAfterChangeConfig nor the port probe happens.
                Tuple<string, int, string> tuple = new Tuple<string, int, string>(PortName, Convert.ToInt32(boudRate), CommonHelper.DeviceNow);

                // Subscribers hear the new port, baud rate and current device before the port is
                // probed.
                CommonHelper.OnAfterChangeConfig?.Invoke(tuple);

                // The probe needs a Device and at least one port on the machine; without them only
                // the notification above is done.
                if (DeviceInstance != null && SerialPort.GetPortNames().Length != 0)
                {
                    if (DeviceInstance.DicServerSerialPort[typeof(MainForm).Name].serialPortHelper.IsConnected)
                    {
                        DeviceInstance.DicServerSerialPort[typeof(MainForm).Name].serialPortHelper.closeSerial();
                    }
                    CommonHelper.BoudRate = Convert.ToInt32(boudRate);
                    DeviceInstance.DicServerSerialPort[typeof(MainForm).Name].serialPortHelper.ConfigSerialPort(PortName, Convert.ToInt32(boudRate), 8, StopBits.One, Parity.None);

                    // Opening and closing at once is a probe: a port that opens is left closed for
                    // later use, and one that doesn't triggers the status call with succeed false.
                    if (DeviceInstance.DicServerSerialPort[typeof(MainForm).Name].serialPortHelper.openSerial())
                        DeviceInstance.DicServerSerialPort[typeof(MainForm).Name].serialPortHelper.closeSerial();
                    else
                        Information(false, PortName + " is occupied,so is denied");
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 基础配置项目（必须）
        /// </summary>
        public static void initialGlobalConfig()
        {
            // The device address is "1" until OnChangeAddr or OnChangeConfig supplies another.
            CommonHelper.DeviceAdd = "1";
            CommonHelper.DeviceName = CommonHelper.DeviceNow;

            // Each call of initialGlobalConfig adds another address handler to
            // CommonHelper.OnChangeAddr.
            CommonHelper.OnChangeAddr += new Action<string>(obj => CommonHelper.DeviceAdd = obj);
            OnChangeConfig = new Action<string, string>((period, add) =>
            {
                CommonHelper.Address = add;
                CommonHelper.DeviceAdd = add;
            });
            OnChangePeriod += new Action<int>(interval =>
            {
                CommonHelper.IntervalSend = interval;
            });

            // Order here: RegisterButton (through InitialButtonEvent) runs before DetectComTest
            // creates DeviceInstance, and the forms registered last get the Device that
            // DetectComTest made.
            IApplication application = IOC.Default.GetInstance<IApplication>();

            //按钮相应设置
            InitialButtonEvent((Panel)application.MainWinBDCPanel);

            // IsToAnalyse answers true only for a UI name equal to the MainForm serial helper's
            // CurrentCommunityUIName, reading DeviceInstance at call time.
            HelpAction.IsToAnalyse += (s) =>
            {
                if (s.Equals(DeviceInstance.DicServerSerialPort[typeof(MainForm).Name].serialPortHelper.CurrentCommunityUIName))
                {
                    return true;
                }

                return false;
            };

            // Stores the main window's status label for Information and clears it.
            InformationGlobal(false, "", () =>
            {
                return application.MainWinStatusBar as ToolStripLabel;
            });

            DetectComTest((ComboBox)application.SerialPortName, (ComboBox)application.SerialPortBoudRate);


            // OpenSecurityParameterForm must already be set by SubscribeEvent, because its value
            // is bound here.
            CreatSaftyParam((ToolStripMenuItem)application.MainWinExperStateBar, OpenSecurityParameterForm);

            // ShowInformationHandler, which points at Information unless replaced, is bound now to
            // upload status messages.
            UC_UpLoadData.GetCommunicateString += ShowInformationHandler;


            RegisterForm((ToolStripMenuItem)application.MainWinToolBar, DeviceInstance);

            HelpAction.OnReceiveDataAfterShowString += OnAfterString;
        }


        /// <summary>
        /// 通过设备类型和目录类型指定菜单生成
        /// </summary>
        /// <param name="panel"></param>
        private static void InitialButtonEvent(Panel panel)
        {
            try
            {
                IApplication application = IOC.Default.GetInstance<IApplication>();

                // Registered before RegisterButton so that the UC_ParameterSetting button gets
                // this action. DeviceInstance, MainWin, GetDeviceInfoHandeler and ActionShowpanel
                // are read when the button is clicked, not now.
                SetDifferentTypeInitialAction(typeof(UC_ParameterSetting), () => ShowPanel<UC_ParameterSetting>(1000, 50, new object[] { DeviceInstance, application.MainWin, GetDeviceInfoHandeler }, ActionShowpanel));

              
                //注册按钮
                RegisterButton();
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }

        }



        /// <summary>
        /// 创建初始化UI
        /// </summary>
        public static (GroupBox, TableLayoutPanel) InitialUI<T>(List<string> HeadTitle, List<T> listParam, List<string> LeftTitle, string bindParam, string FunName,bool isVisibleHeadTitle = true, bool IsVisibleLeftTitle = true) where T : class
        {
            GroupBox groupBox = new GroupBox();
            groupBox.Dock = DockStyle.Fill;

            TableLayoutPanel tableLayoutPanel = new TableLayoutPanel();

            // With any of the three lists null, the group box and table come back empty and
            // unstyled.
            if (HeadTitle != null && listParam != null && LeftTitle != null)
            {

                int col = 1, row = 1;
                int colParam = 1, rowParam = 1;

                // Adds the table to the group box along with its first column and row styles: a
                // 151px title column, a 50% column, a 30px header row and a 25px row.
                loadTablepanelStyle(groupBox, tableLayoutPanel);

                //设置表头
                List<Label> lbTitlecol = HeadTitle.Select(o =>
                {
                    Label lb = new Label();
                    lb.ForeColor = System.Drawing.SystemColors.ControlText;
                    lb.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)134));

                    // Header labels take columns 1 to N in row 0, and each adds one 50% column
                    // style.
                    int i = col++;
                    lb.Tag = new Tuple<int, int>(i, 0);

                    tableLayoutPanel.Controls.Add(lb, i, 0);
                    tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
                    return lb;
                }).ToList();



                for (int c = 0; c < HeadTitle.Count; c++)
                {
                    var item = lbTitlecol[c];
                    if (item != null)
                    {
                        // Translate returns true only in English, after setting the text itself;
                        // in Chinese the raw title is used.
                        if (!Translate(item, HeadTitle[c].ToString(), default(T)))
                            item.Text = HeadTitle[c].ToString();
                    }
                }

                //设置左边栏
                row = 1;
                // Left labels take column 0, rows 1 to M, each with a 30px row style.
                List<Label> lbTitlerow = LeftTitle.Select(o =>
                {
                    Label lb = new Label();
                    lb.Dock = DockStyle.Fill;
                    lb.ForeColor = System.Drawing.SystemColors.ControlText;
                    lb.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)134));


                    tableLayoutPanel.Controls.Add(lb, 0, row++);
                    tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
                    return lb;
                }).ToList();

                for (int i = 0; i < LeftTitle.Count; i++)
                {
                    var item = lbTitlerow[i];

                    if (item != null)
                    {
                        if (!Translate(item, LeftTitle[i].ToString(), default(T)))
                            item.Text = LeftTitle[i].ToString();
                    }
                }

                //绑定数据
                List<Control> controls1 = listParam.Select(o =>
                {
                    // Values fill the grid row by row across columns 1 to HeadTitle.Count.
                    // Example: 2 headers and 5 values give cells (1,1), (2,1), (1,2), (2,2),
                    // (1,3).
                    Control lb = null;
                    // With both title bands hidden, each value is a CustomUILabel bound to the
                    // item's Name and Value by its constructor; otherwise a plain Label that is
                    // bound below.
                    if (!isVisibleHeadTitle && !IsVisibleLeftTitle)
                    {
                        lb = new CustomUILabel(o, "Name", "Value") { ForeColor = Color.Black, Height = 30 };
                    }
                    else
                        lb = new Label();

                    lb.ForeColor = System.Drawing.SystemColors.ControlText;
                    lb.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)134));
                    tableLayoutPanel.Controls.Add(lb, colParam, rowParam);

                    if (colParam == HeadTitle.Count)
                    {
                        colParam = 1;
                        rowParam++;
                    }
                    else
                        colParam++;
                    return lb;
                }).ToList();



                if (listParam != null)
                {
                    var defau = listParam;
                    if (defau != null)
                    {

                        for (int i = 0; i < defau.Count; i++)
                        {
                            var content = controls1[i];

                            if (isVisibleHeadTitle || IsVisibleLeftTitle)
                            {
                                var item = defau[i];
                                content.Text = "";
                                // Text is bound to property bindParam of the item and refreshed on
                                // each property change; CustomUILabel values skip this step.
                                content.DataBindings.Add("Text", item, bindParam, false, DataSourceUpdateMode.OnPropertyChanged);
                            }
                        }
                    }
                }


                if (!Translate(groupBox, FunName, default(T)))
                    groupBox.Text = FunName;
                // With items present, the group box title goes through Translate once more with
                // the first item.
                if (listParam?.Count > 0)
                {
                    if (!Translate(groupBox, FunName, listParam[0]))
                        groupBox.Text = FunName;
                }
                Color backcolor = Color.FromArgb(222, 224, 227);
                groupBox.BackColor = backcolor;
                Font font = new Font("微软雅黑", 9F, FontStyle.Bold);
                groupBox.Font = font;

                // A closing 10px column and 10px row follow the content.
                tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 10F));
                tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));

                // A hidden header or left band is collapsed by zeroing the first row or column
                // style, which is the 30px row or the 151px column from loadTablepanelStyle.
                if (!isVisibleHeadTitle)
                {
                    tableLayoutPanel.RowStyles[0].SizeType = SizeType.Absolute;
                    tableLayoutPanel.RowStyles[0].Height = 0;
                }
                if (!IsVisibleLeftTitle)
                {
                    tableLayoutPanel.ColumnStyles[0].SizeType = SizeType.Absolute;
                    tableLayoutPanel.ColumnStyles[0].Width = 0;
                }
            }
            return (groupBox, tableLayoutPanel);
        }

        /// <summary>
        /// 按功能码整理需要读取的寄存器起始地址
        /// </summary>
        /// <param name="lstDefaultFileModelMVVM"></param>
        /// <param name="Count">单次读取的寄存器个数</param>
        /// <returns></returns>
        public static Dictionary<string, List<ushort>> InitialRegisterAddressCode_DefaultFileModelMVVM(List<DefaultFileModelMVVM> lstDefaultFileModelMVVM, ushort Count)
        {
            // Groups readable rows by function code and returns, for each code, start addresses of
            // read blocks of Count registers that cover every register. Example with Count 10:
            // addresses 0, a 32-bit value at 5 (5 and 6), 12 and 30 sort to 0, 5, 6, 12, 30 and
            // give blocks 0, 12 and 30.
            Dictionary<string, List<ushort>> dicAddress = new Dictionary<string, List<ushort>>();
            try
            {
                if (lstDefaultFileModelMVVM != null)
                {
                    //移除表头行
                    var titleRow = lstDefaultFileModelMVVM.Find(o => o.StartAddress == "StartAddress");
                    // The header row, recognised by StartAddress equal to "StartAddress", is
                    // removed from the caller's own list.
                    if (titleRow != null)
                        lstDefaultFileModelMVVM.Remove(titleRow);

                    if (lstDefaultFileModelMVVM != null && lstDefaultFileModelMVVM.Count > 0)
                    {
                        int lastAddress = 0;
                        // Rows without Name or StartAddress are ignored; grouping yields each
                        // function code once, so the Add below meets no duplicate key.
                        var groups = lstDefaultFileModelMVVM.Where(o => o.Name != null && o.StartAddress != null).GroupBy(o => o.FuncCode).ToList();
                        for (int i = 0; i < groups.Count; i++)
                        {
                            var funcCode = groups[i].Key;
                            var startAddresses = new List<ushort>();
                            dicAddress.Add(funcCode, startAddresses);

                            var models = groups[i].ToList();
                            // Non-numeric addresses are dropped. A Type containing "32" adds its
                            // high word too; the cast wraps, so a 32-bit value at 65535 yields 0
                            // as its high word.
                            var addresses = models.Where(o => o.StartAddress != null && ushort.TryParse(o.StartAddress, out _))
                                .Select(o => o.Type.Contains("32") ? (ushort)(ushort.Parse(o.StartAddress) + 1) : ushort.Parse(o.StartAddress)).ToList();
                            var lowAddresses = models.Where(o => o.StartAddress != null && ushort.TryParse(o.StartAddress, out _))
                                .Select(o => ushort.Parse(o.StartAddress)).ToList();
                            addresses.AddRange(lowAddresses);
                            addresses.Sort();

                            for (int j = 0; j < addresses.Count; j++)
                            {
                                ushort address = addresses[j];
                                // A block starts at the first address and at each address Count or
                                // more above the last block start. Example with Count 10: a 32-bit
                                // value at 9 gives 9 and 10, and 10 opens a new block, so both
                                // words are read.
                                if (j == 0)
                                {
                                    startAddresses.Add(address);
                                }
                                else if (!(address - lastAddress < Count))
                                {
                                    startAddresses.Add(address);
                                }

                                if (startAddresses.Count > 0)
                                    lastAddress = startAddresses[startAddresses.Count - 1];
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
            return dicAddress;
        }

        /// <summary>
        /// 按功能码整理需要读取的寄存器起始地址
        /// </summary>
        /// <param name="lstDefaultFileModelMVVM"></param>
        /// <param name="Count">单次读取的寄存器个数</param>
        /// <returns></returns>
        public static Dictionary<string, List<ushort>> InitialRegisterAddressCode_VM_UniformModelMVVMModel(List<VM_UniformModelMVVMModel> lstDefaultFileModelMVVM, ushort Count)
        {
            // Same block planning as InitialRegisterAddressCode_DefaultFileModelMVVM, for
            // VM_UniformModelMVVMModel rows.
            Dictionary<string, List<ushort>> dicAddress = new Dictionary<string, List<ushort>>();
            try
            {
                if (lstDefaultFileModelMVVM != null)
                {
                    //移除表头行
                    var titleRow = lstDefaultFileModelMVVM.Find(o => o.StartAddress == "StartAddress");
                    if (titleRow != null)
                        lstDefaultFileModelMVVM.Remove(titleRow);

                    if (lstDefaultFileModelMVVM != null && lstDefaultFileModelMVVM.Count > 0)
                    {
                        int lastAddress = 0;
                        var groups = lstDefaultFileModelMVVM.Where(o => o.Name != null && o.StartAddress != null).GroupBy(o => o.FuncCode).ToList();
                        for (int i = 0; i < groups.Count; i++)
                        {
                            var funcCode = groups[i].Key;
                            var startAddresses = new List<ushort>();
                            dicAddress.Add(funcCode, startAddresses);

                            var models = groups[i].ToList();
                            var addresses = models.Where(o => o.StartAddress != null && ushort.TryParse(o.StartAddress, out _))
                                .Select(o => o.Type.Contains("32") ? (ushort)(ushort.Parse(o.StartAddress) + 1) : ushort.Parse(o.StartAddress)).ToList();
                            var lowAddresses = models.Where(o => o.StartAddress != null && ushort.TryParse(o.StartAddress, out _))
                                .Select(o => ushort.Parse(o.StartAddress)).ToList();
                            addresses.AddRange(lowAddresses);
                            addresses.Sort();

                            for (int j = 0; j < addresses.Count; j++)
                            {
                                ushort address = addresses[j];
                                if (j == 0)
                                {
                                    startAddresses.Add(address);
                                }
                                else if (!(address - lastAddress < Count))
                                {
                                    startAddresses.Add(address);
                                }

                                if (startAddresses.Count > 0)
                                    lastAddress = startAddresses[startAddresses.Count - 1];
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
            return dicAddress;
        }

        private static void loadTablepanelStyle(GroupBox groupBox1, TableLayoutPanel tableLayoutPanel1)
        {
            Color backcolor = Color.FromArgb(222, 224, 227);
            groupBox1.ForeColor = Color.DodgerBlue;
            groupBox1.Font = new Font("微软雅黑", 9F, FontStyle.Bold);
            groupBox1.Dock = DockStyle.Fill;
            groupBox1.BackColor = backcolor;
            groupBox1.Controls.Add(tableLayoutPanel1);
            groupBox1.Dock = DockStyle.Fill;
            groupBox1.Location = new Point(0, 0);
            groupBox1.Margin = new Padding(4, 4, 4, 4);
            groupBox1.Name = "groupBox1";
            groupBox1.Padding = new Padding(4, 4, 4, 4);
            groupBox1.Size = new Size(496, 412);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "groupBox1";

            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 151F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(4, 20);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
            tableLayoutPanel1.Size = new Size(488, 388);
            tableLayoutPanel1.TabIndex = 0;
        }

        /// <summary>
        /// 英文界面时翻译控件文本
        /// </summary>
        private static bool Translate<T>(Control lb, string str, T itemVal)
        {
            // Only in English: the string is looked up as a key in the Langs settings, its EN text
            // is used when found and the string itself otherwise, and true is returned. In Chinese
            // nothing is set, and false tells the caller to set the text.
            bool isTranslated = false;
            Applang applang = GetCurrentLanguage();
            if (applang == Applang.English)
            {
                var setting = DuiHelperSetting.GetModelSettingByEN_CN(nameof(Langs), str);
                if (setting.Item1)
                    lb.Text = setting.Item2.EN;
                else
                    lb.Text = str;
                isTranslated = true;
            }
            return isTranslated;
        }


        public static Dictionary<string, List<(string, Type)>> DicTypedevice_Minus = null;


        /// <summary>
        /// Per key, a tuple of allowed device names, allowed button names and a predicate that
        /// turns the filter on. RegisterButton adds the Langs.ChangeLanguageMarker entry, the one
        /// ChangeleftMenuButtonsVisable reads.
        /// </summary>
        public static Dictionary<Langs, (List<string>, List<string>, Func<bool>)> DifferentDeviceHasDifferentMenuDic = new Dictionary<Langs, (List<string>, List<string>, Func<bool>)>();

        public static List<Type> DicTypedevice_ReBuild = null;

        public static void RegisterForm(ToolStripMenuItem toolStripMenuItem, Device deviceMyshine)
        {
            var list = new List<Type>();

            list.Add(typeof(Renrano.Shinebus.Frm.Form1));
            list.Add(typeof(Renrano.Shinebus.Frm.FrmExtractContent));
            list.Add(typeof(Renrano.Shinebus.Frm.FrmShinebusConfig));
            list.Add(typeof(Renrano.Shinebus.Frm.FormServerUpdate));
            list.Add(typeof(Renrano.Shinebus.Frm.FrmHexFileConvert));
            list.Add(typeof(Renrano.Shinebus.Frm.FrmHexFileConvert2));
            list.Add(typeof(Renrano.Shinebus.Frm.FrmwhitelistProfileOptimization));
            list.Add(typeof(ShineBus.Frm.FrmRecordCommunicationLog));
            list.Add(typeof(ShineBus.Frm.FrmSerialPortConfig));
            list.Add(typeof(Renrano.Shinebus.Frm.Frm_MonitorData));
            list.Add(typeof(ShineBus.Frm.FrmDebugData));
            list.Add(typeof(ShineBus.Frm.FrmIPMOS));
            list.Add(typeof(Renrano.Shinebus.Frm.FrmShowControlLog));
            list.Add(typeof(ShineBus.Frm.FrmSetting));

            foreach (var item in list)
            {
                string key = item.Name;
                // A form type without a Langs member is titled with Langs.DeviceSet_NoBaseNAN, and
                // a setting keyed by the type name, with the name as every text, is added and
                // saved.
                if(!Enum.TryParse<Langs>(key, out Langs langs))
                {
                    langs = Langs.DeviceSet_NoBaseNAN;
                    //添加语言
                    ModelSetting modelSetting = new ModelSetting();
                    modelSetting.Key = key;
                    modelSetting.Value = key;
                    modelSetting.CN = key;
                    modelSetting.EN = key;
                    modelSetting.Marker = key;
                    DuiHelperSetting.AddItem(nameof(Langs), modelSetting);
                    DuiHelperSetting.SaveSetting();
                }

                // The factory calls the form's constructor with the Device given now and
                // CommonHelper.DeviceNow read at click time, so each listed form needs a (Device,
                // string) constructor.
                tsmCtrlCreate(toolStripMenuItem, langs, () => (Form)Activator.CreateInstance(item, new object[] { deviceMyshine, CommonHelper.DeviceNow }), item);

                // ControlCmdData.LoadSetting runs once per form type.
                ControlCmdData.LoadSetting();
            }
        }


        #endregion

        /// <summary>
        /// 关闭所有的任务
        /// </summary>
        public static Task CloseCommunication()
        {
            // Synchronous despite the Task return: the Close hook runs, the current view gets
            // SetStop(false), the application SerialPort and the MainForm serial helper are
            // closed, and a completed task is returned.
            Close?.Invoke();
            if (CurrentSelectedType != null)
                if (dicSubInstance.ContainsKey(CurrentSelectedType))
                {
                    dicSubInstance[CurrentSelectedType].SetStop(false);
                }

            IApplication application = IOC.Default.GetInstance<IApplication>();
            var mg = application.SerialPortObj as SerialPort;
            //关闭串口
            if (mg.IsOpen)
            {
                mg.Close();
            }

            if (DeviceInstance.DicServerSerialPort[typeof(MainForm).Name].serialPortHelper.IsConnected)
            {
                DeviceInstance.DicServerSerialPort[typeof(MainForm).Name].serialPortHelper.closeSerial();
            }

            if (DeviceInstance.DicServerSerialPort[typeof(MainForm).Name].serialPortHelper != null)
                DeviceInstance.DicServerSerialPort[typeof(MainForm).Name].serialPortHelper.closeSerial();

            DuiHelperMessage.DisplayMessage("串口关闭");
            return Task.CompletedTask;
        }

        /// <summary>
        /// 测试串口
        /// </summary>
        public static DetectCom DetectComTest(ComboBox cbPortName, ComboBox comboBox_BoudRate)
        {
            // Creates DeviceInstance from the combo boxes' current text; a non-numeric baud rate
            // throws here, as there is no catch.
            initialDeviceInstance(cbPortName.Text, Convert.ToInt32(comboBox_BoudRate.Text));

            DetectCom detectCom = new DetectCom(new DetectCom.DelegateSerialPortListEvent(AutoReflashSericalPortList), cbPortName);
            detectCom.DetectComMode = DetectComModeEnum.Thread;
            // The port list is polled every 350 ms on a thread and passed to
            // AutoReflashSericalPortList.
            detectCom.DetectComInterval = 350; //350ms
            detectCom.StrSerialPortDefaultInfo = new String[] { "TI CC2540 USB CDC Serial Port" };
            detectCom.Open();

            return detectCom;
        }

        /// <summary>
        /// 初始化配置
        /// </summary>
        static ToolStripLabel globalLabel = null;

        public static void InformationGlobal(bool succeed, string message, Func<ToolStripLabel> getLabel = null)
        {
            // A null getLabel clears the stored label, after which Information does nothing.
            globalLabel = getLabel != null ? getLabel() : null;
            if (globalLabel != null)
                Information(succeed, message);
        }

        /// <summary>
        /// 展示相应的信息
        /// </summary>
        /// <param name="succeed"></param>
        /// <param name="message"></param>
        private static void Information(bool succeed, string message)
        {
            // Updates run through HelperWin.UpdateUI with the main form, so callers on other
            // threads can use this. succeed false turns the label orange and empties it, whatever
            // message holds; succeed true shows message in blue.
            if (globalLabel != null)
            {
                MainForm mainFrom = ShinebusHelpWin.MajorForm as MainForm;
                HelperWin.UpdateUI(mainFrom, () =>
                {
                    if (!succeed)
                    {
                        globalLabel.ForeColor = Color.FromArgb(255, 202, 81, 0);
                        globalLabel.Text = "";
                    }
                    else
                    {
                        globalLabel.ForeColor = Color.FromArgb(255, 0, 122, 204);
                        globalLabel.Text = message;
                    }
                });
            }
        }

        //主要为了更新labe临时告知,开放式来调用
        public static void OnAfterString(string obj)
        {
        }

        /// <summary>
        /// 检查可用串口
        /// </summary>
        /// <param name="cbPortName"></param>
        public static void CheckAvailablePorts(ComboBox cbPortName)
        {
            // The first port is selected when any exist; with none the list stays empty, a
            // Disconnect message appears, and the status label is updated with a zero count.
            cbPortName.Items.Clear();
            string[] ports = SerialPort.GetPortNames();
            if (ports.Length != 0)
            {
                cbPortName.Items.AddRange(ports);
                cbPortName.SelectedIndex = 0;
            }
            else
            {
                cbPortName.Items.Clear();
            }

            if (SerialPort.GetPortNames().Length == 0)
            {
                ShinebusHelpWin.ShowMessage("Disconnect");
                Information(false, PubLangSer.Lang(Langs.SerialPortNumber) + ":0");
            }
        }

        /// <summary>
        /// 自动刷新串口列表
        /// </summary>
        /// <param name="list"></param>
        /// <param name="cbPortName"></param>
        private static void AutoReflashSericalPortList(string[] list, ComboBox cbPortName)
        {
            MainForm mainFrom = ShinebusHelpWin.MajorForm as MainForm;
            HelperWin.UpdateUI(mainFrom, () =>
            {
                try
                {
                    // Keeps the previous selection when that port is still listed, otherwise
                    // selects the first. Example: with COM3 selected, [COM1, COM3] keeps COM3,
                    // [COM1] selects COM1, and an empty list empties the text and passes null to
                    // onChangeComLst.
                    string currentPort = cbPortName.Text;
                    cbPortName.Items.Clear();
                    List<string> ports = null;
                    if (list.Length != 0)
                    {
                        ports = new List<string>();
                        foreach (var port in list)
                        {
                            ports.Add(port);
                            cbPortName.Items.Add(port);
                            if (port == currentPort)
                            {
                                cbPortName.SelectedIndex = cbPortName.Items.Count - 1;
                            }
                        }

                        if (cbPortName.Text == "" && cbPortName.Items.Count > 0)
                        {
                            cbPortName.SelectedIndex = 0;
                        }
                    }
                    else
                    {
                        cbPortName.Text = "";
                    }

                    // Listeners get the port list and the count text; any exception in this
                    // refresh is swallowed.
                    CommonHelper.onChangeComLst?.Invoke(ports);
                    HelpAction.OnReceiveDataAfterShowString?.Invoke(string.Format("{0}:{1}", PubLangSer.Lang(Langs.SerialPortNumber), cbPortName.Items.Count));
                }
                catch (Exception)
                {
                }
            });
        }

        /// <summary>
        /// The menu model that initialButtonGroupsItems and AddSubMenuItems fill and
        /// ChangeleftMenuButtonsVisable searches; RegisterButton clears it first.
        /// </summary>
        static MenuCollection menuCollection = new MenuCollection();

        public static void SubscribeEvent(Action<Panel> _ActionShowpanel, Action<Button> _ShowButton, Action<object, EventArgs> _OpenSecurityParameterForm, Func<Dictionary<string, string>> _GetDeviceInfoHandeler)
        {
            // Stores the UI callbacks; call this before initialGlobalConfig, which binds
            // OpenSecurityParameterForm.
            ActionShowpanel = _ActionShowpanel;
            ActionShowButton = _ShowButton;
            OpenSecurityParameterForm = _OpenSecurityParameterForm;
            GetDeviceInfoHandeler = _GetDeviceInfoHandeler;

            // The ResolveData handlers are added with +=, so each call of SubscribeEvent adds
            // another pair.
            ResolveData += (_, addr, a) =>
                {
                    // The first 16-bit value of the data, as decimal text, becomes the version
                    // field for address 2787 or 2887.
                    if (addr == 2787)
                        DSPVersionSubDSPDebug = Get45Data (a)[0].ToString();
                    if (addr == 2887)
                        DSPVersionMainDSPDebug = Get45Data (a)[0].ToString();
                };

            ResolveData += (_, addr, a) =>
            {
                string tem = string.Empty;
                switch (addr)
                {
                    // Addresses 247 and 3269 both feed AFCIVersionMain through GetAFCICVersion.
                    case 247:
                    case 3269:
                        tem = GetAFCICVersion(addr, a);
                        AFCIVersionMain = tem;
                        break;
                    default:

                        break;
                }
            };
        }

        /// <summary>
        /// 得到forAFCI的程序版本
        /// </summary>
        /// <param name="addr"></param>
        /// <param name="res"></param>
        /// <returns></returns>
        public static string GetAFCICVersion(ushort addr, string res)
        {
            string a = res;

            string AFICVersion = string.Empty;

            // The hex string becomes bytes read as ASCII; the version is the first six characters
            // with NULs removed, or empty when there are fewer than six. Example: text AB12
            // followed by two NULs and xyz gives AB12.
            byte[] bytes = DuiHelperConvert.StrToHexByte(a);
            string AscPro = Encoding.ASCII.GetString(bytes);

            List<int> res1 = new List<int>();
            for (int i = 0; i < 45; i++)
            {
                res1.Add(ShinebusResolveHelper.getUInt16Data(byte.Parse(i.ToString()), a));
            }
            if (!string.IsNullOrEmpty(AscPro) && !(AscPro.Length < 6))
                AFICVersion = AscPro.Substring(0, 6).Replace("\0", string.Empty);

            return AFICVersion;
        }
        public static List<int> Get45Data(string a)
        {
            string res = a;

            List<int> res1 = new List<int>();
            // Reads 45 consecutive 16-bit values, indexes 0 to 44, through
            // ShinebusResolveHelper.getUInt16Data.
            for (int i = 0; i < 45; i++)
                res1.Add(ShinebusResolveHelper.getUInt16Data(byte.Parse(i.ToString()), res));
            return res1;
        }

        /// <summary>
        /// 生成并执行批处理文件
        /// </summary>
        /// <param name="batContent">批处理内容</param>
        /// <param name="tiName"></param>
        public static void callpython(string batContent, string tiName)
        {
            // The batch file in the Config folder is overwritten with batContent on each call and
            // run without a window; the caller blocks until it ends.
            string workDir = Path.Combine(Service.ProgramDir + "\\Config");
            string batPath = workDir + "\\textCellNameCreateepromData.bat";
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(batContent);
            bool isWritten = DuiHelperFile.WriteBatFile(batPath, sb.ToString());
            if (isWritten)
            {
                Process process = new Process()
                {
                    StartInfo = new ProcessStartInfo()
                    {
                        FileName = batPath,
                        WorkingDirectory = workDir,
                        UseShellExecute = false,
                        CreateNoWindow = true
                    }
                };
                process.StartInfo.Verb = "runas";
                process.StartInfo.RedirectStandardInput = true;
                process.StartInfo.RedirectStandardOutput = true;
                process.StartInfo.RedirectStandardError = true;
                process.Start();

                // Standard error is read alongside standard output, so that neither pipe fills and
                // stops the job while the other is read.
                var errorRead = process.StandardError.ReadToEndAsync();
                // Output lines are read and dropped, so the process can finish writing.
                while (!process.StandardOutput.EndOfStream)
                {
                    string output = process.StandardOutput.ReadLine();
                }
                string error = errorRead.Result;

                // WaitForExit comes after both streams are drained; the error text is read but not
                // returned.
                process.WaitForExit();
                process.Close();
            }
        }

        /// <summary>
        /// 读取或创建注册表中的密码标记
        /// </summary>
        public static void CreatePassWordKey()
        {
            try
            {
                RegistryKey key = null;
                // Opens HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft for writing, which needs
                // administrator rights; a failure is logged and ProgramPassWord keeps its value.
                if (Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft", true) == null)
                {
                    Registry.LocalMachine.CreateSubKey("SOFTWARE\\Microsoft");
                }
                key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft", true);
                // An absent value gets "False" written. A present one sets ProgramPassWord to the
                // stored marker only when it equals the fixed value ShowPasswordFrm checks, and to
                // "False" otherwise.
                if (key.GetValue("PassWord") == null)
                {
                    key.SetValue("PassWord", "False");
                    CommonHelper.ProgramPassWord = "False";
                }
                else
                {
                    if (key.GetValue("PassWord").ToString() == "12345678")
                        CommonHelper.ProgramPassWord = "12345678";
                    else
                        CommonHelper.ProgramPassWord = "False";
                }
                key.Close();
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// 获取更新信息中的版本号
        /// </summary>
        /// <returns></returns>
        public static string GetShinebusVersion()
        {
            // Reads the update description XML from the temp path and returns its NewVersion;
            // there is no catch here.
            string filePath = Path.Combine(AppConfig.Instance.TempPath, "AutoUpdateInfo.xml");
            string content = FileUtility.ReadFile(filePath);
            AutoUpdateInfo updateInfo = XmlUtility.Deserialize(typeof(AutoUpdateInfo), content) as AutoUpdateInfo;
            return updateInfo.NewVersion;
        }

        /// <summary>
        /// 选择Excel文件并转换第一个表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static List<T> getTable<T>() where T : new()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            // The dialog result isn't checked; on cancel FileName stays empty and is passed to
            // ReadFromExcel as it is.
            openFileDialog.ShowDialog();
            string fileName = openFileDialog.FileName;
            // Only the table at sheet index 0 is read and converted; the result is null when no
            // table comes back.
            List<DataTable> tables = ExcelHelper.ReadFromExcel(fileName, new List<int>() { 0 }, null);
            if (tables != null && tables.Count > 0)
            {
                return DuiHelperConvert.DataTableToList<T>(tables[0]);
            }
            else
            {
                return null;
            }
        }
    }
}
