/*
 * Runs the main window's startup, left-menu navigation, key-check prompt and serial-port setup,
 * and writes to one shared file logger. Form1_Load loads the language configuration first, then
 * the combo boxes, panels and style, and only then marks the form as initialised. Each handled
 * left-menu button asks for confirmation through panelNeedAsk when an update or test caption shows
 * work in progress, then resets the port and captions through initializeButton and shows one
 * panel, some of them behind ShowPasswordFrm. defineUpdate runs the external key check through
 * FuncDefineUDisk, and CreateLogger then opens the flashLoggerExtension that GetSysOS and
 * RichBoxOutputRecordStatusStrings write to. UpdateComboBox and SaveConfig share savedConfig for
 * the port name and baud rate.
 */
using Renrano.Component.Cls;
using Renrano.Component.Frm;
using Renrano.Component.Oscilloscope.Model;
using Renrano.Core;
using Renrano.Core.Interface;
using static Renrano.Core.Service;
using Renrano.DuiHelpers;
using Renrano.Shinebus.Helper;
using Renrano.Shinebus.UI;
using Renrano.SQLite;
using Renrano.ThirdPartAssistantProcess;
using ScottPlot;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using ShineBus.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Runtime.Remoting.Contexts;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;

namespace ShineBus
{
    public partial class MainForm : Form, IApplication
    {
        /// <summary>
        /// 收集计算机信息
        /// </summary>
        private void GetSysOS()
        {
            // Builds one multi-line block and writes it as a single Info entry, so
            // flashLoggerExtension must already be non-null, as it is after CreateLogger.
            StringBuilder stringBuilder = new StringBuilder();
            // The header line and each line below call DateTime.Now on their own, so the
            // timestamps within one block can differ if the calls cross a second boundary.
            stringBuilder.AppendLine("[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "]" + new string('-', 25) + "计算机信息" + new string('-', 25));
            stringBuilder.Append("[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "],操作系统版本 : " + DuiHelperOS.GetOSVersion());
            stringBuilder.Append(Environment.NewLine);
            stringBuilder.Append(string.Format("[{0}],操作系统位数 : {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), Environment.Is64BitOperatingSystem ? 64 : 32));
            stringBuilder.Append(Environment.NewLine);
            stringBuilder.Append(string.Format("[{0}],处理器数 : {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), Environment.ProcessorCount));
            stringBuilder.Append(Environment.NewLine);
            stringBuilder.Append("[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "],操作系统用户名 : " + Environment.UserName);
            stringBuilder.Append(Environment.NewLine);
            stringBuilder.Append("[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "],计算机名 : " + Environment.MachineName);
            stringBuilder.Append(Environment.NewLine);
            // The addresses are joined with single spaces, so two adapters give a line such as
            // "IP地址 : a b", and an empty list leaves the value blank.
            List<string> ipv4AddressList = NetHelper.GetIpv4AddressList();
            stringBuilder.Append("[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "],IP地址 : " + string.Join(" ", ipv4AddressList.ToArray()));
            stringBuilder.Append(Environment.NewLine);
            // The trailing value uses DateTime.Now's default ToString, which follows the current
            // culture rather than the fixed prefix format.
            stringBuilder.Append(string.Format("[{0}],记录时间 : {1}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), DateTime.Now));
            flashLoggerExtension.Info(stringBuilder.ToString() + "", null);
        }
        /// <summary>
        /// Filters status messages and logs only those produced while a marked file is selected;
        /// arg2 does not affect the result.
        /// </summary>
        private async void RichBoxOutputRecordStatusStrings(string strMessage, bool arg2)
        {
            // Null and empty messages are dropped before cn.filename is even inspected.
            if (strMessage != null && strMessage.Length > 0)
            {
                // Logging happens only when the selected file name contains one of the three
                // markers; for any other file, or a null name, nothing is written.
                if (cn.filename != null && (cn.filename.Contains("BinRenrano") || cn.filename.Contains("HexRenrano") || cn.filename.Contains("decryptedFile")))
                {
                    var strToWrite = string.Empty;
                    // Any message containing a hyphen is dropped entirely, so it is neither logged
                    // nor able to trigger the follow-up action below.
                    if (strMessage.Contains("-"))
                        return;
                    else
                        strToWrite = "[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "]," + strMessage;

                    // Each kept message gets the same bracketed timestamp prefix and a comma,
                    // matching the other entries in the log file.
                    flashLoggerExtension.Info(strToWrite, null);

                    // The follow-up action is started only after this message has been logged, so
                    // the log shows the baud-rate message before anything the action writes.
                    if (strMessage.Contains("复原波特率成功"))
                    {
                        // The null-conditional invoke yields a null task when no handler is set,
                        // so the task is awaited only when it is not null.
                        var afterTask = ShinebusHelperMainUI.ActionGetSysTemAfter?.Invoke(cn.filename);
                        // Awaiting here makes this async void method finish only after the
                        // follow-up task completes.
                        if (afterTask != null)
                            await afterTask;
                    }
                }
            }
        }
        /// <summary>
        /// 更新  收集信息 先确定
        /// </summary>
        public void defineUpdate()
        {
            // All four conditions must hold: the language table entry EN_CN_20 must read "1", and
            // all three update buttons must show their idle "更新"/"Update" caption; otherwise the
            // else branch marks the key check as already satisfied.
            if (PubLangSer.Lang(Langs.EN_CN_20) == "1" &&
                (button_UpdateWithClearSysInfo.Text == "更新" || button_UpdateWithClearSysInfo.Text == "Update") &&
                (this.button9.Text == "Update" || this.button9.Text == "更新") &&
                (this.button_NotSetBaud.Text == "更新" || this.button_NotSetBaud.Text == "Update"))
            {
                // Cleared before the dialog opens; FuncDefineUDisk sets it back to true only when
                // the external check reports success.
                IsDefine = false;
                // Collects every log line produced while the dialog is open; it is flushed only
                // after the logger is created below.
                StringBuilder akansda = new StringBuilder();
                string? Namepeople = string.Empty;
                // The first callback runs the external check for the entered key list and returns
                // its raw output to the dialog; the second receives the operator name and any
                // extra log text.
                FormInputDefineKeys inputDefineKeys = new FormInputDefineKeys((name, o) =>
                {
                    var str = FuncDefineUDisk(o);
                    // Splitting on CRLF and rejoining with spaces flattens the multi-line program
                    // output into one log line, e.g. "A\r\nB" becomes "A B".
                    var strs = str.Split(new string[] { "\r\n" }, StringSplitOptions.None);
                    akansda.AppendLine("[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "]," + string.Join(" ", strs));
                    return str;
                }, (Name, logs) =>
                {
                    // Captured from the callback so the name is available after ShowDialog returns
                    // and can become part of the log file name.
                    Namepeople = Name;
                    if (!string.IsNullOrEmpty(logs))
                        akansda.AppendLine("[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "]," + logs);
                });
                // ShowDialog blocks until the dialog closes, so both callbacks have run before the
                // logger is created.
                inputDefineKeys.ShowDialog();
                //创建日志
                CreateLogger(Namepeople);
                // TrimEnd removes the final line break added by AppendLine, so the block does not
                // end with an empty line.
                flashLoggerExtension.Info(akansda.ToString().TrimEnd(), null);

            }
            else
            {
                // When the update path is not idle or the language flag is not "1", no dialog is
                // shown and the check is marked as passed.
                IsDefine = true;
            }
        }
        /// <summary>
        /// 自动操作记录日志
        /// </summary>
        /// <param name="Name"></param>
        private void CreateLogger(string? Name)
        {
            // Builds a file title such as "yyyy-MM-dd_Name_<guid>"; a null Name concatenates as
            // empty, giving a double underscore, and the GUID keeps each title unique even for the
            // same name and day.
            var LoggerTitle = DateTime.Now.ToString("yyyy-MM-dd") + "_" + Name + "_" + Guid.NewGuid().ToString();
            // The logger is resolved and set up only once; later calls reuse it and just open a
            // new log file under a new title.
            if (flashLoggerExtension == null)
            {
                // Resolved from the IOC container keyed by MainMenu's type name, then registered
                // and switched to text-file output before any file is opened.
                flashLoggerExtension = IOC.Default.GetInstance<IFlashLogger>(typeof(MainMenu).Name);
                flashLoggerExtension.Register();
                flashLoggerExtension.IsUseTXT = true;
                // The same title is passed as both the logger title and the file name, and the
                // header line records the authorisation step.
                StartToLogStrings(flashLoggerExtension, LoggerTitle, "[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "],操作步骤:获取授权信息", LoggerTitle);
            }
            else
            {
                StartToLogStrings(flashLoggerExtension, LoggerTitle, "[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "],操作步骤:获取授权信息", LoggerTitle);
            }
        }
        /// <summary>
        /// 授权更新
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        private string FuncDefineUDisk(List<int> o)
        {
            // A null ProgramDir becomes empty, which makes the path below start with the escaped
            // separators.
            string programDir = Service.ProgramDir ?? "";
            // The literal "\\\\" yields two backslashes in the actual string, and the whole path
            // is wrapped in quotes so it survives spaces when passed to cmd.
            string arguments = "\"" + programDir + "\\\\Bin\\\\D\\\\U_Directions\\\\Demo.exe\"";
            // The key list is passed as one comma-separated argument, e.g. [3, 7, 9] becomes
            // "3,7,9".
            var ss = string.Join(",", o);
            StringBuilder stringBuilder = new StringBuilder();
            Process p = new Process();
            // 设置要启动的应用程序
            p.StartInfo.FileName = @"cmd.exe";
            // cmd /c runs the quoted program with the key argument and then exits, so the process
            // ends when the program does.
            p.StartInfo.Arguments = "/c " + arguments + " " + ss;
            // 是否使用操作系统shell启动
            p.StartInfo.UseShellExecute = false;
            // 由调用程序获取输出信息
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.CreateNoWindow = true;
            p.Start();
            // Output is read to the end before WaitForExit, because waiting first could block if
            // the redirected output buffer filled up.
            while (!p.StandardOutput.EndOfStream)
            {
                string? line = p.StandardOutput.ReadLine();
                stringBuilder.AppendLine(line);
            }
            p.WaitForExit();
            Console.WriteLine("Output from exe file:");
            Console.WriteLine(stringBuilder.ToString());
            // Success is judged only by whether the output contains the "验证成功" text; the exit code
            // is not checked.
            if (stringBuilder.ToString().Contains("验证成功"))
            {
                // On success the key flags are set and keysDefine keeps the comma-joined key list
                // that passed.
                IsDefine = true;
                IsDefineWithWinform = true;
                keysDefine = ss;
                IsDefine = true;

            }
            // The full output is returned whether or not the check passed, so the dialog's
            // callback can log it either way.
            return stringBuilder.ToString();
        }
        /// <summary>
        /// 记录日志文件
        /// </summary>
        /// <param name="flashLoggerExtension"></param>
        /// <param name="logtitle"></param>
        /// <param name="title"></param>
        /// <param name="fileName"></param>
        public void StartToLogStrings(IFlashLogger flashLoggerExtension, string logtitle, string title, string fileName)
        {
            // Creates the log directory on demand so the logger below can write its file there.
            if (!Directory.Exists(MessageLogDirection))
            {
                Directory.CreateDirectory(MessageLogDirection);
            }
            // With an empty title nothing is opened and IsWriting keeps its previous value.
            if (!string.IsNullOrEmpty(logtitle))
            {
                // The title text plus CRLF is passed as the file's header, and MessageLogDirection
                // is the target folder.
                flashLoggerExtension.GetCustomLoggerWithfileName(logtitle, fileName, null, false, title.ToString() + "\r\n", MessageLogDirection);
                flashLoggerExtension.IsWriting = true;
            }
        }
        private void CheckBox_updatetips_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps the two update buttons mutually exclusive: checked enables button_NotSetBaud
            // and disables button9, unchecked does the reverse.
            button_NotSetBaud.Enabled = checkBox_updatetips.Checked;
            if (checkBox_updatetips.Checked)
            {
                this.button9.Enabled = false;
            }
            else
            {
                this.button9.Enabled = true;
            }
        }
        private void checkBox_ClearSysInfo_CheckedChanged(object sender, EventArgs e)
        {
            // Checking this box leaves button_UpdateWithClearSysInfo as the only enabled control
            // in this group; every other update control is disabled.
            button_UpdateWithClearSysInfo.Enabled = checkBox_ClearSysInfo.Checked;
            if (checkBox_ClearSysInfo.Checked)
            {
                textBox4.Enabled = false;
                button11.Enabled = false;
                this.button9.Enabled = false;
                button_NotSetBaud.Enabled = false;
                comboBox23.Enabled = false;
                checkBox_updatetips.Enabled = false;
                checkBox_VisibleDiffcode.Enabled = false;
                checkBox_UpdateDiff.Enabled = false;
            }
            else
            {
                // Unchecking enables all of these controls, both button9 and button_NotSetBaud
                // included, whatever checkBox_updatetips currently shows.
                textBox4.Enabled = true;
                button11.Enabled = true;
                this.button9.Enabled = true;
                button_NotSetBaud.Enabled = true;
                comboBox23.Enabled = true;
                checkBox_updatetips.Enabled = true;
                checkBox_VisibleDiffcode.Enabled = true;
                checkBox_UpdateDiff.Enabled = true;
            }
        }
        /// <summary>
        /// 把主界面中需要翻译的所有UI翻译掉
        /// </summary>
        public void InitialTranslate()
        {
            // The menu item shows the version string prefixed with "Shinebus V".
            var tet = ShinebusHelperMainUI.GetShinebusVersion();
            当前软件版本号ToolStripMenuItem.Text = "Shinebus V" + tet;

            testToolStripMenuItem_IsStartSaveData.Text = PubLangSer.Lang(Langs.TC_EN_685);

            label_ReActPowerTitle.Text = PubLangSer.Lang(Langs.TC_EN_680) + ":";
            toolStripLabel_UserManual.Text = PubLangSer.Lang(Langs.TC_EN_682); checkBox_updatetips.Text = PubLangSer.Lang(Langs.EN_CN_11);
            checkBox_ClearSysInfo.Text = PubLangSer.Lang(Langs.TC_EN_683); label613.Text = PubLangSer.Lang(Langs.EN_CN_23);
            // The embedded bin-combine control translates its own captions.
            uC_BinFileCombine1.transFun();
            string[] files = System.IO.Directory.GetFiles(Service.ProgramDir);
            if (ShinebusHelperMainUI.DicTypeALLDeviceButtonList != null)
            {
                // Only the button list for the currently selected device is translated; other
                // devices' lists are left as they are.
                if (ShinebusHelperMainUI.DicTypeALLDeviceButtonList.ContainsKey(CommonHelper.DeviceNow))
                {
                    foreach (var btn in ShinebusHelperMainUI.DicTypeALLDeviceButtonList[CommonHelper.DeviceNow])
                    {
                        // Buttons whose Tag is not this exact tuple type are skipped; Item1
                        // selects a page type, Item2 is the caption key.
                        if (btn.Tag != null && btn.Tag is Tuple<Type, Langs, Dictionary<string, List<object>>> test)
                        {
                            if (test.Item1 != null)
                            {
                                // A page instance is translated only if one is registered for its
                                // type, but the button caption is updated either way.
                                if (ShinebusHelperMainUI.dicSubInstance.ContainsKey(test.Item1))
                                    ShinebusHelperMainUI.dicSubInstance[test.Item1].Translate();
                                btn.Text = PubLangSer.Lang(test.Item2);
                            }
                        }
                    }
                }
            }
        }
        private void InitialLanguage()
        {
            // Nothing, not even the culture, is changed when no configuration model can be read.
            currentClass = ConfigFileModify.GetConfigFileModel();
            if (currentClass != null)
            {
                // The UI culture first follows the system culture: zh-CN and zh-TW are kept and
                // anything else falls back to en-US.
                var systemname = Thread.CurrentThread.CurrentCulture.Name;
                if (systemname == "zh-CN")
                {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("zh-CN");
                }
                else if (systemname == "zh-TW")
                {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("zh-TW");
                }
                else
                {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
                }
                // Loads the language tables for the configured language before the culture
                // override below.
                PubLangSer.InitShinebus(currentClass.Language);
                // The configured language overrides the system-derived culture: "EN", "CN" and
                // "TW" map to en-US, zh-CN and zh-TW, and any other value keeps the earlier
                // choice; a zh-TW system with "EN" configured ends up with en-US.
                if (currentClass.Language == "EN")
                {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
                }
                else if (currentClass.Language == "CN")
                {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("zh-CN");
                }
                else if (currentClass.Language == "TW")
                {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("zh-TW");
                }
                // Captions are refreshed and the type combo box filled only after the culture has
                // been settled.
                UpDataMainFormUILanguage();
                AddCBtype();
            }
        }
        private void loadSmartTestFrm()
        {
            String phase;
            // The TL-X device is treated as single-phase ("1") and every other device as
            // three-phase ("3").
            if (CommonHelper.DeviceNow == "TL-X")
            {
                phase = "1";
            }
            else
            {
                phase = "3";
            }
            // Removes any earlier instance before a new form is embedded, so repeated calls show
            // only one.
            pl_autoTest.Controls.Clear();

            // The new form receives the shared serial port plus the current port and baud
            // captions, so those must be set before this is called.
            frmSmartDetection = new FrmSmartDetection(serialPort1, CommonHelper.DeviceAdd, cbPortName.Text, comboBox2.Text, checkBox6.Text, phase, BSkin, CommonHelper.DeviceNow);
            // The project option is enabled only when the device menu reads exactly "WIS".
            if (!string.IsNullOrEmpty(DeviceStripMenuItem.Text) && DeviceStripMenuItem.Text == "WIS")
            {
                frmSmartDetection.IsVisTorbevelProject(true);
            }
            else
                frmSmartDetection.IsVisTorbevelProject(false);
            frmSmartDetection.phase = phase;
            // TopLevel must be false before a Form can be added as a child control of the panel.
            frmSmartDetection.TopLevel = false;
            pl_autoTest.Controls.Add(frmSmartDetection);
            frmSmartDetection.Dock = DockStyle.Fill;
            frmSmartDetection.Show();
        }
        /// <summary>
        /// 窗体加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Form1_Load(object sender, EventArgs e)
        {
            try
            {
                // Language is loaded first so the combo boxes and panels built next pick up the
                // chosen language.
                InitialLanguage();
                InitialCombobox();
                initlalPanelUI();
                loadStyle();
                clearData();
                // Set only when every step succeeds; if any step throws, the error is logged and
                // isInitial keeps its previous value.
                isInitial = true;
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }
        /// <summary>
        /// 程序关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The port is closed before the offline message is sent and the process ends.
            if (serialPort1.IsOpen)
            {
                serialPort1.Close();
            }
            HelperInitializeWebSocket.Instance.SendMessage("正常下线");
            // Ends the whole process with exit code 0.
            Environment.Exit(0);
            Dispose();
            this.Close();
        }
        /// <summary>
        /// 左侧菜单栏点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void LeftMenuBtn_Click(object sender, EventArgs e)
        {
            // The button's Name selects the case; names not listed below fall through without
            // doing anything beyond the panelNeedAsk check.
            var btnSender = sender as Button;
            // Evaluated once per click, so the decision reflects the panel and captions as they
            // were before this click changed anything.
            var ifNeedAsk = panelNeedAsk();

            switch (btnSender.Name)
            {
                //调试信息
                case "Btn_DeviceInfo":
                    // The button's highlight style is applied before the confirmation prompt, so
                    // it changes even if the user answers No.
                    SetBtnStyleX(btnSender);
                    this.BtnReadDeviceInfo.Visible = true;
                    // && binds tighter than ||, so the prompt appears only when work looks active,
                    // and the branch runs either when no prompt is needed or when the user answers
                    // Yes.
                    if (ifNeedAsk && MessageBox.Show(sTipsJump, sTipsTitle, MessageBoxButtons.YesNo) == DialogResult.Yes || !ifNeedAsk)
                    {
                        initializeButton();
                        // Maps the current device to its information panel; unlisted devices use
                        // panel4.
                        switch (CommonHelper.DeviceNow)
                        {
                            case "TL-X":
                                setPanelVisible(panel4);
                                break;
                            case "TL3-X":
                                setPanelVisible(panel4);
                                break;
                            case "SPH4~10K":
                                setPanelVisible(this.panel14);
                                break;
                            case "SPA":
                                setPanelVisible(this.panel14);
                                break;
                            case "SPH3~6K":
                                setPanelVisible(this.panel14);
                                // For SPH3~6K, the multi-machine panel is also hidden when
                                // multi-machine mode is on, slaves are listed and the first slave
                                // entry is selected.
                                if (isOpenMultiStr == "True" && combobox_slave.Items.Count > 0 && combobox_slaveSelectedIndex == 0)
                                    SetMultiMachinePanelVis(false);
                                break;
                            case "Inverter":
                                setPanelVisible(panel10);
                                break;
                            case "MAX":
                                setPanelVisible(panel17);
                                break;
                            case "WIT系列":
                                setPanelVisible(panel17);
                                break;
                            case "MAX-1500V":
                                setPanelVisible(panel17);
                                break;
                            default:
                                setPanelVisible(panel4);
                                break;

                        }
                    }
                    break;

                //安规界面
                case "Btn_SetConfig":
                    SetBtnStyleX(this.Btn_SetConfig);
                    if (ifNeedAsk && MessageBox.Show(sTipsJump, sTipsTitle, MessageBoxButtons.YesNo) == DialogResult.Yes || !ifNeedAsk)
                    {
                        // The panel switch runs only inside the callback handed to
                        // ShowPasswordFrm.
                        ShinebusHelperMainUI.ShowPasswordFrm(new Action(() =>
                        {
                            initializeButton();
                            SwitchSafetyForm(PubLangSer.Lang(Langs.TL_EN_571));
                            this.toolStripMenuItem4.Text = PubLangSer.Lang(Langs.TL_EN_571);
                            setPanelVisible(pl_safetyPara);
                        }), true);
                    }
                    break;
                case "buttonRecord":
                    SetBtnStyleX(this.buttonRecord);
                    // Record-file mode is switched on before the prompt, so it stays on even if
                    // the user declines.
                    UC_RecordCommunicationLog.IsRecordFile = true;
                    if (ifNeedAsk && MessageBox.Show(sTipsJump, sTipsTitle, MessageBoxButtons.YesNo) == DialogResult.Yes || !ifNeedAsk)
                    {
                        ShinebusHelperMainUI.ShowPasswordFrm(new Action(() =>
                        {
                            initializeButton();
                            setPanelVisible(this.panel8);
                            var arr = new string[] { "1.Device Key", "2.Root certificate", "3.Device certificate" };
                            comboBox23.Items.Clear();
                            comboBox23.Items.AddRange(arr);
                            comboBox23.SelectedIndex = 0;
                            // The difference-code control and its event handler are created only
                            // once, so repeated clicks do not attach the handler again.
                            if (_UCCodeDifferent == null)
                            {
                                _UCCodeDifferent = new UC_CodeDifferent
                                {
                                    Dock = DockStyle.Fill
                                };
                                panel_DiffCode.Controls.Add(_UCCodeDifferent);
                                _UCCodeDifferent.SendStringEEpromExp += async (o, i, token) =>
                                {
                                    if (System.IO.File.Exists(o))
                                    {
                                        textBox4.Text = o;
                                        // cn.filename is updated along with the text box, which is
                                        // the value RichBoxOutputRecordStatusStrings checks when
                                        // deciding what to log.
                                        cn.filename = textBox4.Text;
                                        string? updateRequest = string.Empty;
                                        // The request is the address as two lowercase hex digits
                                        // followed by a fixed tail whose last digit depends on the
                                        // file type; address 10 gives "0a06001f0020" for an EEPROM
                                        // file and "0a06001f0021" otherwise.
                                        if (i == typeFile.EEpromfile)
                                            updateRequest = string.Format(Convert.ToInt32(CommonHelper.Address).ToString("x2") + "06001f0020");
                                        else
                                            updateRequest = string.Format(Convert.ToInt32(CommonHelper.Address).ToString("x2") + "06001f0021");
                                        byte[] updateRequestBytes = CRCHelper.strToHexByte(updateRequest);
                                        string[] HLbin = crcHL(updateRequestBytes);
                                        // The two strings returned by crcHL are appended in order
                                        // to form the frame that is sent.
                                        string answer1bin = updateRequest + HLbin[0] + HLbin[1];
                                        CommonHelper.SendUpdateString = answer1bin;
                                        // The frame and the SendDiff flag are stored in shared
                                        // static state before sending, and sendMessageUpdate
                                        // receives the caller's cancellation token.
                                        CommonHelper.SendDiff = true;
                                        await sendMessageUpdate(token);
                                    }
                                    else
                                    {
                                        Renrano.Component.HelperWin.ShowMessage("文件路径不存在");
                                    }
                                };
                            }
                        }), true);
                    }
                    break;
                //ModbusTest界面
                case "buttonModbusTest":
                    SetBtnStyleX(buttonModbusTest);
                    // The test inputs and the Start caption are reset on every click, even if the
                    // user then declines the prompt.
                    checkBox5.Checked = false;
                    textBox17.Text = "0";
                    textBox16.Text = "0";
                    button20.Text = "Start";
                    if (ifNeedAsk && MessageBox.Show(sTipsJump, sTipsTitle, MessageBoxButtons.YesNo) == DialogResult.Yes || !ifNeedAsk)
                    {
                        initializeButton();
                        // When panel12 is already showing, the password prompt and the combo
                        // refill are skipped.
                        if (!this.panel12.Visible)
                        {
                            ShinebusHelperMainUI.ShowPasswordFrm(new Action(() =>
                            {

                                // Fixed operation choices, with the first selected by default.
                                var arr = new string[] { "3.ReadHoldReg", "4.ReadInputReg", "6.SetSingleReg" };
                                comboBox6.Items.Clear();
                                comboBox6.Items.AddRange(arr);
                                comboBox6.SelectedIndex = 0;
                                setPanelVisible(this.panel12);
                            }), true);
                        }
                    }
                    break;
                //产线设置
                case "buttonProductSetting":
                    SetBtnStyleX(buttonProductSetting);
                    if (ifNeedAsk && MessageBox.Show(sTipsJump, sTipsTitle, MessageBoxButtons.YesNo) == DialogResult.Yes || !ifNeedAsk)
                    {
                        ShinebusHelperMainUI.ShowPasswordFrm(new Action(() =>
                        {
                            initializeButton();
                            setPanelVisible(panel9);
                        }), true);
                    }
                    break;
                case "buttonautoTest":
                    // Any running automatic test is cancelled before the prompt, whatever the user
                    // answers.
                    ctsAutoTest?.Cancel();
                    SetBtnStyleX(buttonautoTest);
                    if (ifNeedAsk && MessageBox.Show(sTipsJump, sTipsTitle, MessageBoxButtons.YesNo) == DialogResult.Yes || !ifNeedAsk)
                    {
                        initializeButton();
                        clearDataAutoTest();
                        setPanelVisible(panel11);

                    }
                    break;
                case "button_timeSetting":
                    SetBtnStyleX(button_timeSetting);
                    if (ifNeedAsk && MessageBox.Show(sTipsJump, sTipsTitle, MessageBoxButtons.YesNo) == DialogResult.Yes || !ifNeedAsk)
                    {
                        initializeButton();
                        setPanelVisible(pl_timeSetting);

                        // Rebuilds tableLayoutPanel28 for the device: TL-X and MAX place panel13
                        // at column 0, row 2; TL3-X only removes the other panels; the SPH and SPA
                        // models place panel18 there; any other device keeps the current layout.
                        if (CommonHelper.DeviceNow == "TL-X" || CommonHelper.DeviceNow == "MAX")
                        {
                            tableLayoutPanel28.Controls.Remove(panel18);
                            tableLayoutPanel28.Controls.Remove(uc_DryContactFunction);
                            tableLayoutPanel28.Controls.Add(panel13, 0, 2);
                            panel13.Dock = DockStyle.Fill;
                            radioButton5.Text = "TL-XH";
                            radioButton5.Checked = true;
                            radioButton6.Visible = true;
                            panel89.Visible = true;
                            panel18.Visible = false;
                            panel13.Visible = true;
                            panel_TimeSettingTop.Visible = true;
                        }
                        else if (CommonHelper.DeviceNow == "TL3-X")
                        {
                            tableLayoutPanel28.Controls.Remove(panel18);
                            tableLayoutPanel28.Controls.Remove(uc_DryContactFunction);
                            panel18.Visible = false;
                            panel13.Visible = true;
                            radioButton5.Text = "TL3-XH";
                            radioButton5.Checked = true;
                            radioButton6.Visible = false;
                            panel13.Dock = DockStyle.Fill;
                            panel89.Visible = true;
                        }
                        else if (CommonHelper.DeviceNow == "SPH4~10K" || CommonHelper.DeviceNow == "SPA" || CommonHelper.DeviceNow == "SPH3~6K")
                        {
                            tableLayoutPanel28.Controls.Remove(panel13);
                            tableLayoutPanel28.Controls.Remove(uc_DryContactFunction);
                            tableLayoutPanel28.Controls.Add(panel18, 0, 2);
                            panel18.Dock = DockStyle.Fill;
                            panel18.Visible = true;
                            panel89.Visible = false;
                            panel18.Visible = true;
                            panel13.Visible = true;
                        }
                    }


                    break;
                case "Btn_HistoryBattery":
                    SetBtnStyleX(Btn_HistoryBattery);
                    if (ifNeedAsk && MessageBox.Show(sTipsJump, sTipsTitle, MessageBoxButtons.YesNo) == DialogResult.Yes || !ifNeedAsk)
                    {
                        initializeButton();
                        clearDataAutoTest();
                        setPanelVisible(panel22);
                    }
                    // From here on the case runs whether or not the user confirmed; Inverter and
                    // TL3-X hide and clear checkBox66 and checkBox68, while every other device
                    // shows and checks them.
                    if (CommonHelper.DeviceNow == "Inverter" || CommonHelper.DeviceNow == "TL3-X")
                    {
                        checkBox63.Checked = true;
                        checkBox64.Checked = true;
                        checkBox65.Checked = true;
                        checkBox66.Visible = checkBox66.Checked = false;
                        checkBox67.Checked = true;
                        checkBox68.Visible = checkBox68.Checked = false;
                    }
                    else
                    {
                        checkBox63.Checked = true;
                        checkBox64.Checked = true;
                        checkBox65.Checked = true;
                        checkBox66.Visible = checkBox66.Checked = true;
                        checkBox67.Checked = true;
                        checkBox68.Visible = checkBox68.Checked = true;
                    }
                    stimeType = "Day";
                    setTimeType(button47);
                    setChart();
                    label668.Text = "W";
                    DataTable dt12 = new DataTable();
                    DBHelper dBHelper = new DBHelper();
                    dt12 = dBHelper.SelectSN();
                    // Each row's fields are joined with " ; ", rows are joined with "*", then
                    // split back and de-duplicated; rows ("A","B") and ("C") give "A ; B" and "C".
                    string StrCondition = string.Join("*", dt12.Rows.OfType<DataRow>().Select(x => string.Join(" ; ", x.ItemArray)));
                    string[] strarray = StrCondition.Split('*');
                    string[] m =
                        (from p in strarray
                         select p).Distinct().ToArray();
                    comboBox17.Items.Clear();
                    comboBox17.Items.AddRange(m);
                    // Index 0 always exists, because Split returns at least one element; with no
                    // rows the list holds one empty entry.
                    this.comboBox17.SelectedIndex = 0;
                    // For the MAX, MAX-1500V and WIT devices, panel26 and the daily energy chart
                    // are shown next, after panel22, and timeselected is reset to 0.
                    if (CommonHelper.DeviceNow == "MAX" || CommonHelper.DeviceNow == "MAX-1500V" || CommonHelper.DeviceNow == "WIT系列")
                    {
                        setTimeType(button61);
                        setPanelVisible(panel26);
                        showchart3(energyDay);
                        timeselected = 0;
                    }
                    break;
                case "button_HistoryData":
                    SetBtnStyleX(button_HistoryData);
                    if (ifNeedAsk && MessageBox.Show(sTipsJump, sTipsTitle, MessageBoxButtons.YesNo) == DialogResult.Yes || !ifNeedAsk)
                    {
                        initializeButton();
                        clearDataAutoTest();
                        setPanelVisible(panel23);
                    }
                    DataTable dt1 = new DataTable();
                    DBHelper dBHelper1 = new DBHelper();
                    // Reuses dt12 from the battery case, as switch-section locals share one scope;
                    // the serial numbers come from SelectSNrun instead.
                    dt12 = dBHelper1.SelectSNrun();
                    string StrCondition1 = string.Join("*", dt12.Rows.OfType<DataRow>().Select(x => string.Join(" ; ", x.ItemArray)));
                    string[] strarray1 = StrCondition1.Split('*');
                    string[] m1 =
                        (from p in strarray1
                         select p).Distinct().ToArray();
                    comboBox18.Items.Clear();
                    comboBox18.Items.AddRange(m1);
                    comboBox18.SelectedIndex = 0;
                    break;
            }
        }
        private void initializeButton()
        {
            // Any work thread is aborted before the port is closed, and only while the port is
            // open.
            if (serialPort1.IsOpen)
            {
                if (workThread != null)
                {
                    workThread.Abort();
                }

                serialPort1.Close();
            }
            // label1's caption identifies the UI language: "端口：" selects simplified captions, "埠："
            // traditional ones, and anything else English.
            if (label1.Text == "端口：")
            {
                BtnReadDeviceInfo.Text = "开始";
                buttonhh.Text = "开始";
                button16.Text = "开始";
                button9.Text = "更新";
                button19.Text = "测试";
                BtnGetFFT.Text = "读取";
            }
            else if (label1.Text == "埠：")
            {
                BtnReadDeviceInfo.Text = "開始";
                buttonhh.Text = "開始";
                button16.Text = "開始";
                button9.Text = "更新";
                button19.Text = "測試";
                BtnGetFFT.Text = "讀取";
            }
            else
            {
                BtnReadDeviceInfo.Text = "Start";
                buttonhh.Text = "Start";
                button16.Text = "Start";
                button9.Text = "Update";
                button19.Text = "Test";
                BtnGetFFT.Text = "Read";
            }
        }
        private bool panelNeedAsk()
        {
            // Reports work in progress when panel8 is visible and button9 shows anything other
            // than an idle update caption, or when panel11 is visible and button19 shows anything
            // other than an idle test caption.
            if ((this.panel8.Visible && (this.button9.Text != "更新" && this.button9.Text != "更新" && this.button9.Text != "Update")) ||
                (panel11.Visible && (button19.Text != "测试" && button19.Text != "測試" && button19.Text != "Test")))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        private void UpdateComboBox()
        {
            // The list is refreshed on every call and kept in availablePorts.
            availablePorts = SerialPort.GetPortNames().ToList();

            // 没端口就别硬干
            if (availablePorts.Count == 0)
            {
                // With no ports the text is cleared and the saved baud rate is not applied.
                cbPortName.Text = string.Empty;
                return;
            }

            cbPortName.Items.Clear();
            cbPortName.Items.AddRange(availablePorts.ToArray());

            // 用缓存里的端口，没有就给个默认
            if (availablePorts.Contains(savedConfig.PortName))
            {
                cbPortName.SelectedItem = savedConfig.PortName;
            }
            else
            {
                cbPortName.SelectedIndex = 0;
            }

            // A baud rate of 0 or below, which SaveConfig stores when the text does not parse,
            // leaves the baud rate combo and the port configuration as they are.
            if (savedConfig.BaudRate > 0)
            {
                comboBox2.Text = savedConfig.BaudRate.ToString();
                if (!string.IsNullOrEmpty(cbPortName.Text) && !string.IsNullOrEmpty(comboBox2.Text))
                {
                    var s1 = cbPortName.Text;
                    var s2 = comboBox2.Text;
                    // The same port name and baud rate are pushed through the helper call, the
                    // optional action and the two static fields, so other views can read the
                    // current settings.
                    ShinebusHelperMainUI.ConfigSerialport(nameof(MainForm), s1, s2);
                    ShinebusHelperMainUI.ConfigSerialportAction?.Invoke(s1, s2);
                    ShinebusHelperMainUI.ConfigSerialportActionCOMName = s1.ToString();
                    ShinebusHelperMainUI.ConfigSerialportActionBaudRate = s2.ToString();
                }
            }
        }
        private void SaveConfig()
        {
            // A missing selection is saved as an empty name, which UpdateComboBox then treats as
            // not found and replaces with the first port.
            string portName = cbPortName.SelectedItem?.ToString() ?? string.Empty;
            // Unparsable baud text is passed with 0 as the fallback, and UpdateComboBox skips a
            // saved rate of 0.
            int baudRate = Renrano.Shinebus.Common.StringEx.ToInt(comboBox2.Text, 0);

            savedConfig.PortName = portName;
            savedConfig.BaudRate = baudRate;
            ConfigHelper.SaveConfig(savedConfig);
        }
        /// <summary>
        /// 关闭串口
        /// </summary>
        public void serialPort1Close()
        {
            // Closing only an open port makes repeated calls have no effect once it is closed.
            if (serialPort1.IsOpen)
            {
                serialPort1.Close();
            }
        }

    }
}
