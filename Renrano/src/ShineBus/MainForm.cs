/*
 * Part of the main window: it fills the combo boxes, applies login-dependent labels and attaches
 * the event hooks that connect shared helper classes, EEPROM and firmware-file controls,
 * serial-port traffic and the auto-test panel to this form's methods. initlalPanelUI is the
 * central step. It requires a logged-in user, then wires the handlers, seeds dicElectriData,
 * builds the slave-address and timeout boxes through SerialportSetSlave and SerialportSetInterval,
 * and starts the one-second clock timer. Upgrade flows call back through ActionGetSysTem and
 * ActionGetSysTemAfter, which use GetSystemInfo to write device details to flashLoggerExtension
 * before and after flashing, so those paths need that logger to exist. Most hooks log or swallow
 * exceptions instead of letting them reach the UI.
 */
using Renrano.Component;
using Renrano.Component.Cls;
using Renrano.Component.Oscilloscope.Model;
using Renrano.Core;
using Renrano.Core.Interface;
using Renrano.DuiHelpers;
using Renrano.Shinebus;
using Renrano.Shinebus.Helper;
using Renrano.Shinebus.Properties;
using Renrano.Shinebus.UI;
using Renrano.Shinebus.UI.AutoCal;
using static Renrano.Shinebus.UI.BaseUI;
using Renrano.Shinebus.UI.EEPROMAnalysis;
using Renrano.ThirdPartAssistantProcess;
using Newtonsoft.Json;
using ShineBus;
using ShineBus.Common;
using ShineBus.Model;
using ShineBus.UI;
using Sunny.UI;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using Renrano.ChuangXinCAN;
using System.Linq.Expressions;
using System.Management;
using System.Reactive.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ShineBus
{
    public partial class MainForm : Form, IApplication
    {
        /// <summary>
        /// 版本信息，客户端看
        /// </summary>
        public string sVersion
        {
            // Reads the backing field sversion directly; GetSystemInfo joins this value with
            // sVersionIn when it logs the firmware version.
            get { return sversion; }
            set { sversion = value; }
        }

        /// <summary>
        /// Fills the port list from the ports CheckAvailablePorts finds, fixes panel4's size and
        /// position, and preselects index 0 in each combo box so each one starts with a selection.
        /// </summary>
        private void InitialCombobox()
        {
            ShinebusHelperMainUI.CheckAvailablePorts(cbPortName);

            string[] Datalog = { "Inverter" , "BDC1", "BDC2"};
            // 22 channel names in four groups, in this order: eight Vpv entries, eight Ipv
            // entries, three Vac entries and three Iac entries.
            string[] INVData = { "Vpv1","Vpv2","Vpv3","Vpv4","Vpv5","Vpv6","Vpv7","Vpv8",
                "Ipv1","Ipv2","Ipv3","Ipv4","Ipv5","Ipv6","Ipv7","Ipv8",
                "VacR","VacS","VacT",
                "IacR","IacS","IacT"
            };
            panel4.Size = new Size(976, 542);
            panel4.Location = new Point(95, 71);
            panel4.Visible = true;

            // Setting SelectedIndex to 0 needs comboBox2 to already hold items; on an empty combo
            // box this assignment throws ArgumentOutOfRangeException.
            comboBox2.SelectedIndex = 0;

            comboBox16.Items.AddRange(Datalog);
            comboBox16.SelectedIndex = 0;

            // Clearing first keeps comboBox22 to exactly these 22 entries, whatever it held
            // before.
            comboBox22.Items.Clear();
            comboBox22.Items.AddRange(INVData);
            comboBox22.SelectedIndex = 0;

            initializeButton();//禁止按键
        }

        /// <summary>
        /// Makes the rest of setup depend on a login. The dialog is shown only when the login form
        /// reports no valid login. If there is still no current user afterwards, the form closes
        /// and nothing below is wired. CustomNoPassword shows the Debug label text, and a user
        /// string that does not parse leaves the label unchanged.
        /// </summary>
        private void initlalPanelUI()
        {
            LoginApp.FrmLogin FrmLogin = new LoginApp.FrmLogin();
            if (!FrmLogin.isValidLogin)
            {
                FrmLogin.ShowDialog();
            }

            if (LoginApp.FrmLogin.CurrentUser == null)
            {
                MessageBox.Show(@"未登录,请先登录!");
                this.Close();
            }
            else
            {
                if (Enum.TryParse(LoginApp.FrmLogin.CurrentUser, out UsersType users))
                {
                    switch (users)
                    {
                        case UsersType.Admin:
                            toolStripLabel_UserName.Text = $"{PubLangSer.Lang(Langs.Account)}{PubLangSer.Lang(Langs.Admin)}";
                            break;
                        case UsersType.Debug:
                            toolStripLabel_UserName.Text = $"{PubLangSer.Lang(Langs.Account)}{PubLangSer.Lang(Langs.Debug)}";
                            break;
                        case UsersType.Custom:
                            toolStripLabel_UserName.Text = $"{PubLangSer.Lang(Langs.Account)}{PubLangSer.Lang(Langs.Custom)}";
                            break;
                        case UsersType.CustomNoPassword:
                            toolStripLabel_UserName.Text = $"{PubLangSer.Lang(Langs.Account)}{PubLangSer.Lang(Langs.Debug)}";
                            break;
                    }
                }

                // The last delegate builds a new dictionary on each call, so callers get the field
                // values at that moment, not the values at subscription time.
                ShinebusHelperMainUI.SubscribeEvent(setPanelVisible, SetBtnStyleX, toolStripMenuItemSafetyParaSet_Click,
                    () =>
                    {
                        Dictionary<string, string> data = new Dictionary<string, string>
                        {
                            {"固件版本", FirmwareVersion},
                            {"通信版本", sCommuVersion},
                            {"模式", sInvModule},
                            {"序列号", sSn},
                            {"协议版本", sModbusVersion },
                            {"机型",  Model.CommonHelper.DeviceNow }
                        };
                        return data;
                    });
                ShinebusHelperMainUI.initialGlobalConfig();
                // The switch is created in code and placed in cell (0,0) of panelSwitchINV; its
                // value changes go to uiSwitch1_ValueChanged.
                uiSwitchInvertor = new UISwitch()
                {
                    Width = 60,
                    Height = 25
                };
                uiSwitchInvertor.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
                uiSwitchInvertor.ValueChanged += new UISwitch.OnValueChanged(this.uiSwitch1_ValueChanged);
                panelSwitchINV.Controls.Add(uiSwitchInvertor, 0, 0);

                panel19.Visible = false;
                // When a device class is already chosen, the UI switches to that device and hides
                // groupBox36; otherwise both stay as laid out in the designer.
                if (currentClass != null)
                {
                    SwitchDevice(currentClass.DeviceName);
                    groupBox36.Visible = false;
                }

                // DoubleBuffered is protected on Control, so reflection is used to turn it on from
                // outside; this reduces flicker when richTextBox2 is updated often.
                richTextBox2.GetType().GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(richTextBox2, true, null);
                ShinebusHelperMainUI.IniPanel(pl_Electric, 50, 70, 4, 150, 4, ContentAlignment.MiddleLeft, WITElecticModel.Default, null);
                ShinebusHelperMainUI.IniPanel(pl_sphdebugmodel, 50, 80, 3, 50, 3, ContentAlignment.MiddleRight, SPH_DebugModel.Default, null);
                ShinebusHelperMainUI.IniPanel(pl_SPH_Electric, 10, 75, 4, 100, 4, ContentAlignment.MiddleLeft, SPH_EletricModel.Default, null);
                // The EEPROM analysis control reaches recording, reading, model/SN writing and
                // parameter setting through these hooks; RecordFile and RecordFileUseSerialPort
                // both go to the same RecordFileCustom.
                UC_EepromAnalysis.RecordFile += RecordFileCustom;
                UC_EepromAnalysis.RecordFileUseSerialPort += RecordFileCustom;
                UC_EepromAnalysis.RecordFileUseSerialPortNoSearch += RecordFileCustomAutoupdateNoSerialNoSearchPortBaud;
                UC_EepromAnalysis.RecordFileUseSerialPortThirdPart += RecordFileThirdPart;
                UC_EepromAnalysis.ReadEEPROMDATA += getdataEEPROMAsync;
                UC_EepromAnalysis.ReadEEPROM += getdataEEPROMCustom;
                UC_EepromAnalysis.SetModelSn += SetModeSNCustom;
                UC_EepromAnalysis.FuncSettingDatas += setCustomParams;
                UC_RecordCommunicationLog.OnActionGetReceivedData += RichBoxOutputRecordStatusStrings;
                // Returns 1 when the erase-history query leaves IsEraserData non-zero. It returns
                // 0 when that value is zero or the query throws, so a failed read is reported the
                // same way as no erase record.
                ShinebusHelperMainUI.ActionEraserData += () =>
                {
                    try
                    {
                        getdataIsSupportLongBytes(3, 0xC0, "9");//0xC0:查询参数擦除历史ID
                        if (IsEraserData == 0) return 0;
                        return 1;
                    }
                    catch (Exception)
                    {
                        return 0;
                    }
                };
                if (PubLangSer.Lang(Langs.测试) == "1")
                {
                    uC_BinFileCombine1.Enabled = false;
                    _UCCodeDifferent.Enabled = false;
                }

                ShinebusHelperMainUI.ActionGetSysTem += async inputFilePath =>
                {
                    // Only paths carrying the BinRenrano or HexRenrano marker are decrypted. Any
                    // other path yields an empty string, which callers receive instead of a file
                    // path.
                    if (inputFilePath.Contains("BinRenrano") || inputFilePath.Contains("HexRenrano"))
                    {
                        // A missing flash logger reaches the awaiting caller as a cancellation
                        // rather than as an empty path.
                        if (flashLoggerExtension == null) throw new TaskCanceledException();
                        // Logs the device state before the upgrade (true also gathers OS
                        // information), ahead of decryption.
                        await GetSystemInfo(true);
                        if (!string.IsNullOrEmpty(inputFilePath.ToString()) && (inputFilePath.Contains("BinRenrano") || inputFilePath.Contains("HexRenrano")))
                        {
                            // The decrypted copy is written under
                            // MessageLogDirection_decryptedFile, and that output path, not the
                            // input path, is returned to the caller.
                            string outputFilePath = EncryptionBinFile.GenerateOutputFilePathWithBinWitDir(MessageLogDirection_decryptedFile, inputFilePath.ToString(), "");
                            EncryptionBinFile.AesFileEncryption.Main_decryptedFile(inputFilePath.ToString(), outputFilePath);
                            var st = $"[{DateTime.Now:yyyy-MM-dd HH:mm:ss}],操作步骤:解密烧录文件成功!";
                            flashLoggerExtension.Info(st);
                            return outputFilePath;
                        }
                    }
                    return string.Empty;
                };
                // Runs after an upgrade. A path containing either marker, or decryptedFile,
                // triggers the after-upgrade device log; a null path is skipped.
                ShinebusHelperMainUI.ActionGetSysTemAfter += async inputFilePath =>
                {
                    if (inputFilePath != null && (inputFilePath.Contains("BinRenrano") || inputFilePath.Contains("HexRenrano") || inputFilePath.Contains("decryptedFile")))
                    {
                        await GetSystemInfo(false);
                    }
                };
                // Closes serialPort1 only when it is open, so a request on a closed port does
                // nothing.
                UC_EepromAnalysis.StopSerialPort += () =>
                {
                    if (serialPort1.IsOpen)
                    {
                        serialPort1.Close();
                    }
                };
                // The chosen path is copied into textBox4 and cn.filename first, so both hold the
                // new file when sendMessageUpdate runs.
                UC_BinFileCombine.RecordFile += async o =>
                {
                    textBox4.Text = o;
                    cn.filename = textBox4.Text;
                    await sendMessageUpdate();
                };
                ShinebusHelperMainUI.InitialDChangeBtn(Langs.ChangeLanguageMarker);
                // Each device menu entry shows its Tag text; an item whose Tag is null would throw
                // here.
                for (int i = 0; i < DeviceStripMenuItem.DropDownItems.Count; i++)
                {
                    ToolStripItem toolStripItem = DeviceStripMenuItem.DropDownItems[i];
                    toolStripItem.Text = toolStripItem.Tag.ToString();
                }
                // The WIT30 entry shares the TLX click handler.
                wIT30ToolStripMenuItem.Click += tLXToolStripMenuItem_Click;
                // The existing provider is queried before this form adds its own, so the WITXHU
                // check uses the earlier answer. After the next statement, invoking the delegate
                // returns the menu text, because a multicast Func returns the last handler's
                // result.
                var GetCurrentDevicename = ShinebusHelperMainUI.GetCurrentDevicename?.Invoke();
                if (GetCurrentDevicename == CommonHelper.CurrentDeviceName.WITXHU) panel_WITGenPort.Visible = true;
                ShinebusHelperMainUI.GetCurrentDevicename += () =>
                  {
                      return DeviceStripMenuItem.Text;
                  };

                // Pre-seeds 45 consecutive keys from each start address with 0: 8034–8078,
                // 8093–8137 and 53–97. ContainsKey skips keys already present, so Add never throws
                // on a duplicate.
                var startAddrsEx = new List<int>() { 8034, 8093, 0x0035 };
                for (int i = 0; i < startAddrsEx.Count; i++)
                {
                    int StartAddrs = startAddrsEx[i];
                    for (int j = 0; j < 45; j++)
                    {
                        if (!dicElectriData.ContainsKey(StartAddrs + j))
                        {
                            dicElectriData.Add(StartAddrs + j, 0);
                        }
                    }
                }
                ShinebusHelperMainUI.ShowPaneltype<UC_ParameterSetting>();
                checkBox_updatetips.CheckedChanged += CheckBox_updatetips_CheckedChanged;
                // A second listener on the same log event. Any message containing the MCU success
                // text or 失败 sets the update button's caption back to 更新 through UpdateUI.
                UC_RecordCommunicationLog.OnActionGetReceivedData += (o, o1) =>
                {
                    if (o.Contains("MCU烧录成功") || o.Contains("失败"))
                    {
                        this.UpdateUI(() =>
                        {
                            button_UpdateWithClearSysInfo.Text = "更新";
                        });
                    }
                };

                // Auto-test start requests reuse button19's async click path with a null sender
                // and null arguments; exceptions go to the log file instead of propagating.
                ShinebusHelperMainUI.SStartAutoTestHandler += async () =>
                {
                    try
                    {
                        await Button19_ClickAsync(null, null);
                    }
                    catch (Exception ee)
                    {
                        DuiHelperLog.WriteErrorLog(ee, LogType.LogFile);
                    }
                };

                // Switching menu nodes first signals cancellation to any running
                // device-information read and auto test, before the new node is handled.
                ShinebusHelperMainUI.ShowNodeName += (o, o1) =>
                {
                    ctsReadDeviceInformation?.Cancel();
                    ctsAutoTest?.Cancel();
                    System.Diagnostics.Debug.WriteLine("切换菜单事件:" + o + "," + o1);
                    // For nodes whose text contains 自动 or 安规检测, a background task posts a usage
                    // report unless the OS user name contains a fixed string. The report holds the
                    // menu, OS user, IPv4 addresses, OS version and bitness, processor count,
                    // machine name and time. Any failure is ignored, so the report never blocks
                    // switching.
                    if (o1.Contains("自动") || o1.Contains("安规检测"))
                    {
                        Task.Run(() =>
                        {
                            try
                            {
                                if (!Environment.UserName.Contains("USR00001"))
                                {
                                    StringBuilder stringBuilder = new StringBuilder();
                                    stringBuilder.AppendLine($"[{DateTime.Now:yyyy-MM-dd HH:mm:ss}],菜单选项 : {o1}");
                                    stringBuilder.Append($"[{DateTime.Now:yyyy-MM-dd HH:mm:ss}],操作系统用户名 : {Environment.UserName}");
                                    stringBuilder.Append(Environment.NewLine);
                                    var ips = NetHelper.GetIpv4AddressList();
                                    stringBuilder.Append($"[{DateTime.Now:yyyy-MM-dd HH:mm:ss}],IP地址 : {string.Join(" ", ips.ToArray())}");
                                    stringBuilder.Append(Environment.NewLine);
                                    stringBuilder.Append($"[{DateTime.Now:yyyy-MM-dd HH:mm:ss}],操作系统版本 : {DuiHelperOS.GetOSVersion()}");
                                    stringBuilder.Append(Environment.NewLine);
                                    stringBuilder.Append($"[{DateTime.Now:yyyy-MM-dd HH:mm:ss}],操作系统位数 : {(Environment.Is64BitOperatingSystem ? 64 : 32)}");
                                    stringBuilder.Append(Environment.NewLine);
                                    stringBuilder.Append($"[{DateTime.Now:yyyy-MM-dd HH:mm:ss}],处理器数 : {Environment.ProcessorCount}");
                                    stringBuilder.Append(Environment.NewLine);
                                    stringBuilder.Append($"[{DateTime.Now:yyyy-MM-dd HH:mm:ss}],计算机名 : {Environment.MachineName}");
                                    stringBuilder.Append(Environment.NewLine);
                                    stringBuilder.Append($"[{DateTime.Now:yyyy-MM-dd HH:mm:ss}],记录时间 : {DateTime.Now}");
                                    FeishuAPIHelperUsage.feishuAPIHelperUsageInstance.SendMessageUrl(new List<string>() { "tester@company.example" },
                                        $" {stringBuilder.ToString()} ",
                                        println: null);
                                }
                            }
                            catch (Exception)
                            {

                            }
                        });
                    }
                    // The node name is stored, and the two AutoCal pages update the
                    // UCAutoUpdateVerSec entry through bij: UserControl_Temp passes false, and
                    // UCAutoUpdateVerSec passes true with 升级. The auto-test panel is made visible
                    // for every node.
                    NameShowNodeName = o;
                    if (o == typeof(Renrano.Shinebus.UI.AutoCal.UserControl_Temp).Name)
                    {
                        bij(typeof(Renrano.Shinebus.UI.AutoCal.UCAutoUpdateVerSec).Name, false);
                    }
                    else if (o == typeof(Renrano.Shinebus.UI.AutoCal.UCAutoUpdateVerSec).Name)
                    {
                        bij(typeof(Renrano.Shinebus.UI.AutoCal.UCAutoUpdateVerSec).Name, true, "升级");
                    }
                    ShinebusHelperMainUI.AutoTestPanel.Visible = true;
                };

                // One config form is created here and captured by the handler, so every
                // ShowConfigFormCAN request shows this same instance centred on screen.
                FrmConfig frmCANConfig = null;
                if (frmCANConfig == null) frmCANConfig = new FrmConfig();

                CANHelper.ShowConfigFormCAN += () =>
                {
                    frmCANConfig.StartPosition = FormStartPosition.CenterScreen;
                    frmCANConfig?.ShowFromTop();
                };
                // When the first argument is false, the status label turns blue and shows both the
                // new version and the current version.
                VersionCheck.Instance.OnVersionChecked += (o, NewVersion, currentVersion) =>
                {
                    if (!o)
                    {
                        this.UpdateUI(() =>
                        {
                            toolStrip_lb_NoticeVer.ForeColor = System.Drawing.Color.Blue;
                            toolStrip_lb_NoticeVer.Text = "提示:发现新版本" + NewVersion + "，当前版本" + currentVersion + ",可进行检查更新操作!";
                        });
                    }
                };
                // Modbus writes are sent through the downloader's serial helper, and send failures
                // are dropped without notice.
                ModbusHelperAction.WriteSerialPort += (buffer, offset, count) =>
                {
                    try
                    {
                        ShinebusHelperMainUI.Downloader.SendCustomDataMethod(
                                   ShinebusHelperMainUI.Downloader.SerialHelpeName, buffer, true, true, null);
                    }
                    catch (Exception)
                    {
                    }
                };
                // The ShowNodeName handler above reads AutoTestPanel, so it must be set before the
                // first node switch. CTSAutoTest gets the object ctsAutoTest refers to at this
                // point; later reassignments of that field do not change it.
                ShinebusHelperMainUI.AutoTestPanel = panel11;
                ShinebusHelperMainUI.CTSAutoTest = ctsAutoTest;
                ShinebusHelperMainUI.AutoTestButton = button19;
                StartActionAsync.Add(typeof(UC_AutoOneClickTest), RunAutoTestAsync);
                UC_AutoOneClickTest.CancelAutoTest += () =>
                {
                    if (ctsAutoTest != null)
                        ctsAutoTest.Cancel();
                };
                // Turns the ReceivedSerialPort event into an observable. Each subscription
                // attaches a handler and disposing it detaches the handler, so nothing listens
                // until a subscriber exists.
                receivedSerialPortObservable = Observable
                 .FromEvent<string>(handler => ModbusHelperAction.ReceivedSerialPort += handler,
                     handler => ModbusHelperAction.ReceivedSerialPort -= handler)
                 .Select(x => x.ToString());
                // SerialportSetInterval binds a text box to WaitTimeUser, so this form must expose
                // a property with that name.
                SerialportSetSlave();
                SerialportSetInterval();
                // Opens the AutoTest\AutoTestReport folder under Service.ProgramDesktop in
                // Explorer, creating it first if it does not exist.
                button_AutoTestLog.Click += (object o, EventArgs e) =>
                {
                    string dir = Path.Combine(Path.Combine(Service.ProgramDesktop, "AutoTest"), "AutoTestReport");
                    if (Directory.Exists(dir))
                        Process.Start("explorer.exe", dir);
                    else
                    {
                        Directory.CreateDirectory(dir);
                        Process.Start("explorer.exe", dir);
                    }
                };
                // Ticks every 1000 ms, and each tick refreshes the clock label through
                // Timer1_Tick.
                timer1.Interval = 1000;
                timer1.Tick += Timer1_Tick;
                timer1.Start();
                savedConfig = ConfigHelper.LoadConfig();
                UpdateComboBox();
                // HasFlag is a bit test, so it is true for any value whose bits include those of
                // CustomNoPassword. In that case the first child of the first tree node is clicked
                // and renamed GeneralTest.
                if (Enum.TryParse<UsersType>(LoginApp.FrmLogin.CurrentUser, out var ro))
                {
                    if (ro.HasFlag(UsersType.CustomNoPassword))
                    {
                        ShinebusHelperMainUI.ButtoClick(ShinebusHelperMainUI.TreeNodeFirst.FirstNode);
                        ShinebusHelperMainUI.TreeNodeFirst.FirstNode.Text = "GeneralTest";
                    }
                }
            }
        }

        //sys时间，日期
        private void Timer1_Tick(object sender, EventArgs e)
        {
            toolStripLabel_sysTime.Text = $"{PubLangSer.Lang(Langs.SysTime)}: {DateTime.Now:yyyy-MM-dd HH:mm:ss}";
        }
        /// <summary>
        /// Builds the slave-address box in column 1, row 0 of panel_SetAddr. The same setup runs
        /// twice with only the width different, so the width left in effect is 92.
        /// </summary>
        void SerialportSetSlave()
        {
            UITextBox uiTextBox3 = new UITextBox()
            {
                Dock = DockStyle.Left,
                Anchor = AnchorStyles.Left
            };
            panel_SetAddr.Controls.Add(uiTextBox3, 1, 0);
            uiTextBox3.CanEmpty = true;
            uiTextBox3.Cursor = System.Windows.Forms.Cursors.IBeam;
            uiTextBox3.Font = new System.Drawing.Font("微软雅黑", 8F);
            uiTextBox3.Type = UITextBox.UIEditType.Integer;
            uiTextBox3.Watermark = PubLangSer.Lang(Langs.地址);
            label617.Text = PubLangSer.Lang(Langs.SetSlave);
            uiTextBox3.Width = 50;
            uiTextBox3.Height = 26;
            uiTextBox3.Style = UIStyle.Gray;
            // Each parsable integer typed is passed as a string to OnChangeConfig under key 1000;
            // typing 3 sends "3". Non-numeric text is ignored, and errors are logged.
            uiTextBox3.TextChanged += (object o, EventArgs e) =>
            {
                if (uiTextBox3.Text.Length > 0)
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(uiTextBox3.Text))
                        {
                            if (int.TryParse(uiTextBox3.Text, out int o1))
                            {
                                ShinebusHelperMainUI.OnChangeConfig("1000", o1.ToString());
                            }
                        }
                        else
                        {
                            uiTextBox3.Text = "";
                        }
                    }
                    catch (Exception ex)
                    {
                        DuiHelperLog.WriteErrorLog(ex, LogType.LogFile);
                    }
                    finally
                    {
                    }
                }
            };
            panel_SetAddr.Controls.Add(uiTextBox3, 1, 0);
            uiTextBox3.CanEmpty = true;
            uiTextBox3.Cursor = System.Windows.Forms.Cursors.IBeam;
            uiTextBox3.Font = new System.Drawing.Font("微软雅黑", 8F);
            uiTextBox3.Type = UITextBox.UIEditType.Integer;
            uiTextBox3.Watermark = PubLangSer.Lang(Langs.地址);
            label617.Text = PubLangSer.Lang(Langs.SetSlave);
            uiTextBox3.Width = 92;
            uiTextBox3.Height = 26;
            uiTextBox3.Style = UIStyle.Gray;
        }
        /// <summary>
        /// Builds the timeout box. It is first placed in panel_SetAddr and later added to
        /// tableLayoutPanel_interval, which moves it there because a control has only one parent.
        /// The later settings, the 1000ms watermark and the TimeOut label, are the ones that
        /// remain.
        /// </summary>
        void SerialportSetInterval()
        {
            UITextBox uiTextBox3 = new UITextBox()
            {
                Dock = DockStyle.Left,
                Anchor = AnchorStyles.Left
            };
            panel_SetAddr.Controls.Add(uiTextBox3, 1, 0);
            uiTextBox3.CanEmpty = true;
            uiTextBox3.Cursor = System.Windows.Forms.Cursors.IBeam;
            uiTextBox3.Font = new System.Drawing.Font("微软雅黑", 8F);
            uiTextBox3.Type = UITextBox.UIEditType.Integer;
            uiTextBox3.Watermark = PubLangSer.Lang(Langs.地址);
            label617.Text = PubLangSer.Lang(Langs.SetSlave);
            uiTextBox3.Width = 92;
            uiTextBox3.Height = 26;
            uiTextBox3.Style = UIStyle.Gray;

            // Binds Text two-way to this form's WaitTimeUser property; OnPropertyChanged pushes
            // each edit to that property as it is typed.
            uiTextBox3.DataBindings.Add("Text", this, "WaitTimeUser", false, DataSourceUpdateMode.OnPropertyChanged);


            uiTextBox3.TextChanged += (object o, EventArgs e) =>
            {
                if (uiTextBox3.Text.Length > 0)
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(uiTextBox3.Text))
                        {
                            if (int.TryParse(uiTextBox3.Text, out int o1))
                            {
                                // Only values above 1000 change WaitTime, which becomes a tenth of
                                // the input by integer division: 2500 gives 250 and 1005 gives
                                // 100. A value of 1000 or less leaves WaitTime unchanged.
                                if (o1 > 1000)
                                {
                                    WaitTime = o1 / 10;
                                }
                            }
                        }
                        else
                        {
                            uiTextBox3.Text = "";
                        }
                    }
                    catch (Exception ex)
                    {
                        DuiHelperLog.WriteErrorLog(ex, LogType.LogFile);
                    }
                    finally
                    {
                    }
                }
            };
            tableLayoutPanel_interval.Controls.Add(uiTextBox3, 1, 0);
            uiTextBox3.CanEmpty = true;
            uiTextBox3.Cursor = System.Windows.Forms.Cursors.IBeam;
            uiTextBox3.Font = new System.Drawing.Font("微软雅黑", 8F);
            uiTextBox3.Type = UITextBox.UIEditType.Integer;
            uiTextBox3.Watermark ="1000ms";
            label618.Text = PubLangSer.Lang(Langs.TimeOut);
            uiTextBox3.Width = 92;
            uiTextBox3.Height = 26;
            uiTextBox3.Style = UIStyle.Gray;
        }

        /// <summary>
        /// Writes a before-upgrade or after-upgrade device summary to flashLoggerExtension. Without
        /// a logger, nothing is read or written. readSNModule is awaited before the serial number,
        /// version, communication version and DTC fields are formatted.
        /// </summary>
        private async Task GetSystemInfo(bool isgetOSInfo = false)
        {
            if (flashLoggerExtension == null) return;
            await readSNModule();
            // OS details are gathered only for the before-upgrade log, where isgetOSInfo is true.
            if (isgetOSInfo) GetSysOS();
            StringBuilder stringBuilder = new StringBuilder();
            if (isgetOSInfo)
                stringBuilder.AppendLine($"[{DateTime.Now:yyyy-MM-dd HH:mm:ss}]{new string('-', 25)}设备升级前{new string('-', 25)}");
            else
                stringBuilder.AppendLine($"[{DateTime.Now:yyyy-MM-dd HH:mm:ss}]{new string('-', 25)}设备升级后{new string('-', 25)}");
            stringBuilder.AppendLine($"[{DateTime.Now:yyyy-MM-dd HH:mm:ss}],设备信息：");
            stringBuilder.AppendLine($"[{DateTime.Now:yyyy-MM-dd HH:mm:ss}],设备序列号：{sSn30}");
            stringBuilder.AppendLine($"[{DateTime.Now:yyyy-MM-dd HH:mm:ss}],设备固件版本：{sVersion}{sVersionIn}");
            stringBuilder.AppendLine($"[{DateTime.Now:yyyy-MM-dd HH:mm:ss}],设备通信版本：{sCommuVersion}");
            stringBuilder.AppendLine($"[{DateTime.Now:yyyy-MM-dd HH:mm:ss}],设备DTC:{sDTC}");
            string content = stringBuilder.ToString();
            // The multiline pattern removes lines that are empty or whitespace only, such as one
            // left by an interpolated value ending in a newline. TrimEnd then removes the final
            // line break before logging.
            content = Regex.Replace(content, @"^\s*\n", "", RegexOptions.Multiline);
            flashLoggerExtension.Info(content.TrimEnd());
        }
    }
}
