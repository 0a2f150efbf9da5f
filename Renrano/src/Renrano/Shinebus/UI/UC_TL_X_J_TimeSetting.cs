/*
 * Builds a Modbus register-settings screen for run mode and time and date periods. It loads
 * setting templates from a data table, clones the time and date templates once per period with
 * computed register addresses, and groups all addresses into batch read starts. The left menu
 * chooses a mode and shows either a custom time control or the shared charge/discharge control,
 * filled with the matching settings' panels. Reads go out through the downloader in batches, and
 * replies come back on downloader events into ResolveReceivedArrayData, which caches raw registers
 * and decodes values into the settings. Writes go through static delegates, merge bit fields into
 * a cached or freshly read register, and judge success by Remark2 changing within two seconds.
 */
using Renrano.DuiHelpers;
using Renrano.Shinebus.Helper;
using Renrano.Shinebus.Model;
using Sunny.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Renrano.Core.DataModel;
using Renrano.Core;
using ShineBus;
using ShineBus.Common;
using System.Reactive.Subjects;
using System.Reactive;
using System.Reactive.Linq;
using ShineBus.Model;

namespace Renrano.Shinebus.UI
{
    public partial class UC_TL_X_J_TimeSetting : BaseUI
    {
         /// <summary>
         /// Master list of every setting on this screen: template rows taken from the table plus
         /// the per-period clones. Address batching, reply decoding and writes all look settings up
         /// here by StartRegisterAddress.
         /// </summary>
         List<VM_SingleModelSetting> Total_vM_SingleModelSettings = new List<VM_SingleModelSetting>();
         /// <summary>
         /// Created in InitialUI as a BindingList over Total_vM_SingleModelSettings itself, so both
         /// see the same items. ResetBindings on it refreshes the bound controls after each decoded
         /// value.
         /// </summary>
         BindingList<VM_SingleModelSetting> Total_Bindings_vM_SingleModelSettings = null;
         /// <summary>
         /// Base register address of the time slots for each Mode_DateAndTimesetting name.
         /// createTimeSetingConfig adds a per-slot offset and the template's RegisterIndex to it.
         /// </summary>
         Dictionary<string, ushort> Sport_Time = new Dictionary<string, UInt16>();
         /// <summary>
         /// Register address of the date setting for each mode name, used by
         /// createDateSetingConfig.
         /// </summary>
         Dictionary<string, ushort> Sport_Date = new Dictionary<string, UInt16>();
         /// <summary>
         /// Shared charge/discharge control, created once in getRegisterConfig. Every non-TOU menu
         /// click refills it instead of building a new one.
         /// </summary>
         UC_Uniform_Charge_TimeSeting uC_Uniform_Charge_TimeSeting = null;
        /// <summary>
        /// InitialUI overwrites this list with the contents of the "运动控制模式" data source before the
        /// list is used.
        /// </summary>
        List<string> Sport_mode_setting=new List<string>() { "经济模式" , "绿色模式" , "(TOU)任意设置" };
        Subject<Unit> subject = new Subject<Unit>();
        /// <summary>
        /// Maps a Modbus function code to the sorted batch start addresses from
        /// InitialRegisterAddressCode. The key is always "3", and each start is read as a block of
        /// 100 registers.
        /// </summary>
        Dictionary<string, List<ushort>> keyValuePairs_StartRegisterAddress = null;
        /// <summary>
        /// Static, so one field is shared by every live instance. Each screen adds its SettingFunc
        /// in InitialUI and removes it on Disposed, and one invoke runs the handler of every screen
        /// still open.
        /// </summary>
        public static Action<VM_SingleModelSetting, ushort> ActionSetting;
        public static Action<VM_SingleModelSetting> ActionReading;
        /// <summary>
        /// Static handler list. InitialUI adds this screen's handler and then attaches the list as
        /// it stands to comboBox1.
        /// </summary>
        public static EventHandler ComboBox_SelectedValueChanged;
        /// <summary>
        /// Cache of raw register values by address, filled from BM and PM replies.
        /// SettingValueSingle and SettingValueFunction take the current register contents from here
        /// when merging bit fields.
        /// </summary>
        BindingList<RegisterValueModel> ReceiveDataRegisterValueModelList = new BindingList<RegisterValueModel>();
        /// <summary>
        /// Static entry point for writing a list of settings. The SettingValueFunction of every
        /// open screen is attached and runs on invoke.
        /// </summary>
        public static Action<List<VM_SingleModelSetting>> SettingValue;

        /// <summary>
        /// InitialUI needs the designer controls, so InitializeComponent runs first. regist then
        /// attaches the reply handlers to the downloader passed to the base class.
        /// </summary>
        public UC_TL_X_J_TimeSetting(ShineBus.SerialPortHelper.Device shineBusDownload): base (shineBusDownload)
        {
            InitializeComponent();
            InitialUI();
            regist(this.downloader);
          
        }

        /// <summary>
        /// Builds the mode menu, wires the static hooks, loads the settings and address batches,
        /// then binds comboBox1. The order matters: getRegisterConfig must fill
        /// Total_vM_SingleModelSettings before InitialRegisterAddressCode batches it, and before
        /// the BindingList and the combo binding look up the Run_ModeSettings row.
        /// </summary>
        private void InitialUI()
        {

           var dd= Renrano.Core.DataModel.ControlCmdData.GetDataSourceItem("运动控制模式");
            // The same data source later feeds comboBox1, so the menu entries and the combo items
            // come from one list of mode names.
            Sport_mode_setting=dd.Select(o => o.Content).ToList();
            var uiNavMenu = new Sunny.UI.UINavMenu
            {
                Dock = DockStyle.Fill,
                BackColor = Color.FromArgb(240, 240, 240),
                BorderStyle = BorderStyle.None,
                DrawMode = TreeViewDrawMode.OwnerDrawAll,
                FillColor = Color.FromArgb(240, 240, 240),
                Font = new Font("微软雅黑", 9F, FontStyle.Regular),
                ForeColor = Color.Black,
                FullRowSelect = true,
                HoverColor = Color.FromArgb(230, 230, 230),
                ItemHeight = 30,
                Location = new Point(299, 192),
                MenuStyle = Sunny.UI.UIMenuStyle.White,
                Name = "uiNavMenu2",
                SelectedColor = Color.White,
                SelectedColor2 = Color.White,
                SelectedForeColor = Color.Black
            };
            // Menu clicks replace the content of panel_main; see LeftMenuClick.
            uiNavMenu.MenuItemClick += LeftMenuClick;
            SettingValue += SettingValueFunction;

            ActionSetting += SettingFunc;
            panel_left.Controls.Add(uiNavMenu);

            // One tree node per mode name, with the first one set as the selected node.
            for (int i = 0; i < Sport_mode_setting.Count; i++)
            {
                var item = Sport_mode_setting[i];
                var treeNode = new TreeNode(item);
                if (i == 0)
                {
                    uiNavMenu.SelectedNode = treeNode;
                }
                uiNavMenu.Nodes.Add(treeNode);

            }
            // Fills Total_vM_SingleModelSettings and creates uC_Uniform_Charge_TimeSeting;
            // everything below reads both.
            this.getRegisterConfig();
            ComboBox_SelectedValueChanged += ComboBox1_SelectedValueChanged1;
            // The static hooks are shared by every screen: a closed screen takes its own handlers off.
            this.Disposed += (s, e) => { SettingValue -= SettingValueFunction; ActionSetting -= SettingFunc; ComboBox_SelectedValueChanged -= ComboBox1_SelectedValueChanged1; };
            // Batches every setting address with a 100-register span, which matches the block size
            // that button_Read_Click and SettingValueFunction request. The call also drops the
            // header row from Total_vM_SingleModelSettings.
            this.keyValuePairs_StartRegisterAddress = InitialRegisterAddressCode(this.Total_vM_SingleModelSettings, 100);
            panel2.BackColor = Color.FromArgb(240, 240, 240);
            // The BindingList wraps the list rather than copying it, so items added or removed
            // through either one are seen by both.
            this.Total_Bindings_vM_SingleModelSettings = new BindingList<VM_SingleModelSetting>(Total_vM_SingleModelSettings);
            var dataSourceItems= Renrano.Core.DataModel.ControlCmdData.GetDataSourceItem("运动控制模式");
            var pairs_listItem = new BindingList<DataSourceItem>(dataSourceItems);
            this.comboBox1.DataSource = pairs_listItem;
            this.comboBox1.DisplayMember = "Content";
            // With ValueMember set to Index, SelectedValue is the selected item's Index, and the
            // combo displays its Content.
            this.comboBox1.ValueMember = "Index";
            this.comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            // The Run_ModeSettings row carries the current run mode. Its Value text is bound
            // two-way to the combo's Text and is updated on every property change.
            var setting = Total_Bindings_vM_SingleModelSettings.FirstOrDefault(o => o.MainStringGroupName.Equals(stringGroupName.Run_ModeSettings.ToString()));
            this.comboBox1.DataBindings.Add("Text", setting, "Value", false, DataSourceUpdateMode.OnPropertyChanged);
            this.comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            // Delegates are immutable, so this attaches only the handlers present at this moment,
            // from every screen alive now. Handlers that screens add later do not reach this
            // combo.
            this.comboBox1.SelectedValueChanged += ComboBox_SelectedValueChanged;

        }
        /// <summary>
        /// Loads the settings table for this screen type and builds the per-mode time and date
        /// settings. Keys go in through Dictionary.Add, so a second call on the same instance
        /// throws on the duplicate keys.
        /// </summary>
        public void getRegisterConfig()
        {
            // Example: for 季度1, slot p = 2 gets offset 4, so a template with RegisterIndex 2 lands
            // at 3129 + 4 + 1 = 3134.
            this.Sport_Time.Add(Mode_DateAndTimesetting.全年.ToString(), 3038);
            this.Sport_Time.Add(Mode_DateAndTimesetting.季度1.ToString(), 3129);
            this.Sport_Time.Add(Mode_DateAndTimesetting.季度2.ToString(), 3147);
            this.Sport_Time.Add(Mode_DateAndTimesetting.季度3.ToString(), 3165);
            this.Sport_Time.Add(Mode_DateAndTimesetting.季度4.ToString(), 3183);
            this.Sport_Time.Add(Mode_DateAndTimesetting.特殊日1.ToString(), 3202);
            this.Sport_Time.Add(Mode_DateAndTimesetting.特殊日2.ToString(), 3221);
            this.Sport_Date.Add(Mode_DateAndTimesetting.全年.ToString(), 3239);
            this.Sport_Date.Add(Mode_DateAndTimesetting.季度1.ToString(), 3125);
            this.Sport_Date.Add(Mode_DateAndTimesetting.季度2.ToString(), 3126);
            this.Sport_Date.Add(Mode_DateAndTimesetting.季度3.ToString(), 3127);
            this.Sport_Date.Add(Mode_DateAndTimesetting.季度4.ToString(), 3128);
            this.Sport_Date.Add("特殊日1", 567);
            this.Sport_Date.Add("特殊日2", 569);
            // Only the first table is used. If none comes back, the list stays empty and only the
            // uniform charge control is created.
            var datatable = ShinebusHelperMainUI.GetCreatetDataTable(typeof(UC_TL_X_J_TimeSetting), null);
            if (datatable.Count > 0 && datatable[0] != null)
            {
                var modelbase = DuiHelpers.DuiHelperConvert.DataTableToList<VM_SingleModelSetting>(datatable[0]);
                // Run mode, charge/discharge and one-click battery rows are taken as they are.
                // TimeSetting and DateSetting rows serve only as templates for the clones below.
                this.Total_vM_SingleModelSettings.AddRange(modelbase.Where(o => o.MainStringGroupName.Equals("Run_ModeSettings") || o.MainStringGroupName.Equals("BatteryDischargeCharge") || o.MainStringGroupName.Equals("Set_battery_mode_with_one_click")));
                // Every mode name gets its own clones, tagged with the name in GroupName.
                var names = Enum.GetNames(typeof(Mode_DateAndTimesetting));
                for(int u =0;u<names.Length;u++)
                  {
                      var item = names[u];
                      // 全年 has four slots after its Sport_Time base and five more in a separate
                      // block. Every other mode has nine consecutive slots.
                      if (item == Mode_DateAndTimesetting.全年.ToString())
                      {
                          uint freshAddress = 0;
                          // Slots 1 to 4, two registers apart. With base 3038, slot 3 (p = 2,
                          // offset 4) and RegisterIndex 1 give 3042.
                          for (int p = 0; p < 4; p++)
                          {
                              createTimeSetingConfig(modelbase,item, p, (int)freshAddress);
                              freshAddress += 2;
                          }
                        
                          freshAddress = 0;
                          // Slots 5 to 9 are addressed from a fixed 3050 instead of the Sport_Time
                          // entry. p = 0 gives 3050 + (RegisterIndex - 1), and p = 4 gives 3058 +
                          // (RegisterIndex - 1).
                          for (int p = 0; p < 5; p++)
                          {
                            var vM_SingleModelSettingtimeset = modelbase.FindAll(o => o.MainStringGroupName== VM_SingleModelSetting.stringGroupName.TimeSetting.ToString());
                            foreach (var setting  in vM_SingleModelSettingtimeset)
                            {
                                // Cloned per slot, so each slot carries its own GroupName,
                                // TimeIndex and address.
                                var temp = DuiHelpers.DuiHelperObj.JClone<VM_SingleModelSetting>(setting);
                                temp.GroupName = item;
                                temp.TimeIndex = (p + 5).ToString();

                                temp.StartRegisterAddress = (50 + 3000 + freshAddress + (setting.RegisterIndex - 1)).ToString();
                                this.Total_vM_SingleModelSettings.Add(temp);
                            }

                            freshAddress += 2;
                          }
                          
                      }
                      else
                      {
                          uint freshAddress = 0;
                          // Nine slots, two registers apart. For 季度2 (base 3147), slot 9 (p = 8,
                          // offset 16) with RegisterIndex 2 is at 3164.
                          for (int p = 0; p<9; p++)
                          {
                              createTimeSetingConfig(modelbase, item, p, (int)freshAddress);
                              freshAddress += 2;
                          }
                      }
                      // Exactly one set of date settings per mode.
                      for (int p = 0; p<1; p++)
                      {
                          createDateSetingConfig(modelbase, item, p);
                      }

                  }

            }
            // The charge/discharge rows are bound to the shared control once, here. LeftMenuClick
            // later chooses which of their panels it shows.
            var vM_SingleModelSettings= this.Total_vM_SingleModelSettings.FindAll(o => o.MainStringGroupName.Equals(stringGroupName.BatteryDischargeCharge.ToString()));
            this.uC_Uniform_Charge_TimeSeting =  new UC_Uniform_Charge_TimeSeting() { Dock = System.Windows.Forms.DockStyle.Fill };
            this.uC_Uniform_Charge_TimeSeting.ControlBinding(vM_SingleModelSettings);
        }

        /// <summary>
        /// Names match the MainStringGroupName texts in the settings table. Comparisons go through
        /// ToString, so renaming a member breaks the match.
        /// </summary>
        public enum stringGroupName
        {
            DateSetting,
            TimeSetting,
            BatteryDischargeCharge,
            Run_ModeSettings,
            Set_battery_mode_with_one_click,
        }
        /// <summary>
        /// Mode names double as the keys of Sport_Time and Sport_Date and as the GroupName of the
        /// cloned settings. getRegisterConfig iterates them in declaration order.
        /// </summary>
        public enum Mode_DateAndTimesetting 
        {    
          全年,
          季度1,
          季度2,
          季度3,
          季度4,
          特殊日1,
          特殊日2,
        }
        /// <summary>
        /// Copies the Content text of the selected combo item into the setting held in the combo's
        /// Tag. It does nothing unless Tag is a VM_SingleModelSetting and DataSource is a
        /// BindingList&lt;DataSourceItem&gt;. If no item's Index matches SelectedValue, Value is
        /// left as it was.
        /// </summary>
        private void ComboBox1_SelectedValueChanged1(object sender, EventArgs e)
        {
            var combo = sender as ComboBox;
            if (combo!=null)
            {
                var vM_SingleModelSetting = combo.Tag as VM_SingleModelSetting;
                var dataSourceItems = combo.DataSource as BindingList<DataSourceItem>;
                if (vM_SingleModelSetting != null && dataSourceItems != null) {
                    var keyvalue = dataSourceItems.FirstOrDefault(o => (short)o.Index == (int)combo.SelectedValue);
                    if (keyvalue != null)vM_SingleModelSetting.Value = keyvalue.Content.ToString();
                }

            }
        }
        /// <summary>
        /// Writes arg2 to one setting on a background task, so the caller returns at once. Readbit
        /// settings do a read-modify-write of the single register, Read16 settings write arg2
        /// directly, and other Remark1 types send nothing. Success is judged by Remark2 changing
        /// within two seconds, which OnResolveSingleData does for function 6 and 10 replies.
        /// Errors, including failures to parse the address or bit fields, are logged rather than
        /// shown.
        /// </summary>
        private  void SettingFunc(VM_SingleModelSetting setting, ushort arg2)
        {
            Task.Run(async () =>
            {
                try
                {
                    // Opens the port of this screen's serial helper if it is closed, before
                    // anything is sent.
                    if (!ShinebusDevice.DicServerSerialPort[this.downloader.SerialHelpeName].serialPortHelper.IsConnected)
                        ShinebusDevice.DicServerSerialPort[this.downloader.SerialHelpeName].serialPortHelper.openSerial();
             
                    {
                        // Remark1 holds the register type name, which is compared against the
                        // ReadRegisterType names.
                        string datatype = setting.Remark1;
                        if (datatype == ReadRegisterType.Readbit.ToString())
                        {
                            //清除存储值
                            setting.Remark5 = string.Empty;
                            //读取存储值(BM 的回复填入该地址各设置的 Remark5)
                            downloader.ReadArrayRegisterData(3, CommonHelper.Address, ushort.Parse(setting.StartRegisterAddress), ReadRegisterType.BM.ToString(), 1);
                            // Waits up to two seconds for the BM reply. ResolveReceivedArrayData
                            // puts the raw register value into Remark5 of every setting at that
                            // address.
                            await Renrano.Component.Cls.TaskUtils.HasPropertyChangedWithinTwoSecondsAsync(setting, nameof(VM_SingleModelSetting.Remark5), TimeSpan.FromSeconds(2));
                            try
                            {
                                // An empty Remark5 means no reply arrived. In that case nothing is
                                // written and no message is shown.
                                if (!string.IsNullOrEmpty(setting.Remark5))
                                {
                                    var val = setting.Value;
                                    //读取值
                                    setting.Remark2 = string.Empty;
                                    // arg2 is cut to its low byte before merging, so 258 becomes
                                    // 2. It is then merged into the register value just read,
                                    // using BitLength and StartBit.
                                    ushort modbusValue = DuiHelperModbusProtocol.SettingData(int.Parse(setting.BitLength), (ushort)(byte)arg2, ushort.Parse(setting.Remark5), int.Parse(setting.StartBit)); ;
                                    // Function code 6 writes the single register. The setting is
                                    // passed along so the acknowledgement can mark its Remark2.
                                    downloader.SetSingleData(CommonHelper.Address, ushort.Parse(setting.StartRegisterAddress), 1, modbusValue.ToString(), false, 1, "ReadFloat", setting, true, 6);
                                    setting.Remark2 = string.Empty;
                                    bool hasChange = await Renrano.Component.Cls.TaskUtils.HasPropertyChangedWithinTwoSecondsAsync(setting, nameof(VM_SingleModelSetting.Remark2), TimeSpan.FromSeconds(2));
                                    if (hasChange)
                                    {
                                        ShinebusHelpWin.ShowMessage("设置成功!", null);
                                    }
                                    else
                                    {
                                        ShinebusHelpWin.ShowMessage("设置失败!", null);
                                    }
                                }
                            }
                            catch (OperationCanceledException)
                            {
                            }
                        }
                        else if (datatype == Renrano.Core.ReadRegisterType.Read16.ToString())
                        {
                            // Read16 settings write arg2 as the whole register, with no prior
                            // read.
                            downloader.SetSingleData(CommonHelper.Address, ushort.Parse(setting.StartRegisterAddress), 1, arg2.ToString(), false, 1, "ReadFloat", setting, true, 6);
                            setting.Remark2 = string.Empty;
                            bool hasChange = await Renrano.Component.Cls.TaskUtils.HasPropertyChangedWithinTwoSecondsAsync(setting, nameof(VM_SingleModelSetting.Remark2), TimeSpan.FromSeconds(2));
                            if (hasChange)
                            {
                                ShinebusHelpWin.ShowMessage("设置成功!", null);
                            }
                            else
                            {
                                ShinebusHelpWin.ShowMessage("设置失败!", null);
                            }
                        }

                    }
                }
                catch (Exception exp)
                {
                    Renrano.DuiHelpers.DuiHelperLog.WriteErrorLog(exp, Renrano.DuiHelpers.LogType.Error, 1);
                }
            });

        }

        /// <summary>
        /// Rebuilds panel_main for the chosen mode. Every setting's Value is reset to "0" first, so
        /// no values from the previous mode stay on screen until the next read.
        /// </summary>
        private void LeftMenuClick(TreeNode node, NavMenuItem item, int pageIndex)
        {
                    //清除掉界面的工程值
                Total_vM_SingleModelSettings.ForEach((setting) => { setting.Value = "0"; });
                var treeNode = node;
                this.panel_main.Controls.Clear();
                // Any node whose text contains "TOU" gets a new UC_CustomTimeSetting over the
                // whole settings list on each click.
                if (treeNode.Text.Contains("TOU"))
                {
                    var uC_CustomTimeSetting = new UC_CustomTimeSetting(Total_vM_SingleModelSettings) { Dock = System.Windows.Forms.DockStyle.Fill };
                    this.panel_main.Controls.Add(uC_CustomTimeSetting);
                }
                else
                {
                    var vM_SingleModelSettings= this.Total_vM_SingleModelSettings.FindAll(o => o.MainStringGroupName.Equals(stringGroupName.BatteryDischargeCharge.ToString()));
                    // Remark7 marks the settings whose panels are placed in the shared control. It
                    // is cleared for all settings before the new choice is made.
                    this.Total_vM_SingleModelSettings.ForEach(o=>o.Remark7=false);
                    this.uC_Uniform_Charge_TimeSeting.clear();
                    // && binds tighter than ||. A setting is picked if it is a
                    // BatteryDischargeCharge row with an empty Remark3, which is shown in every
                    // mode, or if its Remark3 contains the trimmed node text. A null Remark3 fails
                    // both tests.
                    var vM_SingleModelSettings1 = this.Total_vM_SingleModelSettings.FindAll(o => (o.Remark3== "")&&o.MainStringGroupName.Equals(stringGroupName.BatteryDischargeCharge.ToString()) || (o.Remark3!=null && o.Remark3.Contains(node.Text.Trim())));
                    // Only picked settings whose Remark4 holds a TableLayoutPanel add a panel and
                    // get Remark7 set.
                    vM_SingleModelSettings1.ForEach(o => { var panel = o.Remark4 as TableLayoutPanel; if (panel != null) { this.uC_Uniform_Charge_TimeSeting.add(panel); o.Remark7 = true; }; }); 
                    // OnVisible gets true only for node texts containing "绿色".
                    if (treeNode.Text.Contains("绿色"))
                    {
                        this.uC_Uniform_Charge_TimeSeting.OnVisible(true);
                    }
                    else
                    {
                        this.uC_Uniform_Charge_TimeSeting.OnVisible(false);
                    }
                    // For a node text containing "不控制", panel_main stays empty.
                    if (!treeNode.Text.Contains("不控制"))
                    {
                        this.panel_main.Controls.Add(this.uC_Uniform_Charge_TimeSeting);
                    }

                }

        }
            
          
      
        /// <summary>
        /// Adds one clone of every TimeSetting template for one slot of one mode. The address is
        /// Sport_Time[itemMode] + offset + (RegisterIndex - 1), and TimeIndex is the 1-based slot
        /// number. An itemMode missing from Sport_Time throws KeyNotFoundException.
        /// </summary>
        private void createTimeSetingConfig(List<VM_SingleModelSetting> lstVM_SingleModelSettings, string itemMode, int index, int offset)
        {
            var vM_SingleModelSettings= lstVM_SingleModelSettings.FindAll(o=>o.MainStringGroupName== VM_SingleModelSetting.stringGroupName.TimeSetting.ToString());
            foreach (var setting in vM_SingleModelSettings)
            {
                var temp = DuiHelpers.DuiHelperObj.JClone<VM_SingleModelSetting>(setting);
                temp.GroupName = itemMode;
                temp.TimeIndex = (index + 1).ToString();
               
                temp.StartRegisterAddress = (Sport_Time[itemMode] + offset + (setting.RegisterIndex - 1)).ToString();
                Total_vM_SingleModelSettings.Add(temp);
            }
                

        }
        /// <summary>
        /// Adds one clone of every DateSetting template for a mode at Sport_Date[itemMode] +
        /// (RegisterIndex - 1). With base 3239, RegisterIndex 3 gives 3241.
        /// </summary>
        private void createDateSetingConfig(List<VM_SingleModelSetting> lstVM_SingleModelSettings, string itemMode, int index)
        {
            var vM_SingleModelSettings = lstVM_SingleModelSettings.FindAll(o => o.MainStringGroupName == VM_SingleModelSetting.stringGroupName.DateSetting.ToString());
            foreach (var setting in vM_SingleModelSettings)
            {
                var temp = DuiHelpers.DuiHelperObj.JClone<VM_SingleModelSetting>(setting);
                temp.GroupName = itemMode;
                temp.StartRegisterAddress = (Sport_Date[itemMode]  + (setting.RegisterIndex - 1)).ToString();
                Total_vM_SingleModelSettings.Add(temp);
            }
        }
        private void onError(ShineBus.SerialPortHelper.ServerSerialPort.SerialPortSendModel model, string arg2)
        {
            try
            {
                if (model.CurrentModbusModel != null)
                {
                    if (model.NewCurrentModbusModel.obj != null)
                    {
                        if (model.NewCurrentModbusModel.FuncCode == 3)
                        {
                        }
                    }
                    else
                    {
                        if (model.CurrentModbusModel.FuncCode == 3 || model.CurrentModbusModel.FuncCode == 4)
                        {

                        }
                    }
                }

            }
            catch (Exception exp)
            {
                Renrano.DuiHelpers.DuiHelperLog.WriteErrorLog(exp, Renrano.DuiHelpers.LogType.Error, 1);
            }
        }

        /// <summary>
        /// Marks a write as acknowledged. For senders whose Flag contains "Set" or "设置" and whose
        /// obj is set, function 6 and 10 replies write "ok" into that setting's Remark2, which the
        /// write methods wait on. The cast throws if obj is not a VM_SingleModelSetting.
        /// </summary>
        private void OnResolveSingleData(object sender, AllEvent.SendEventArgs e)
        {
            if (e.Sender.Flag.Contains("Set") || e.Sender.Flag.Contains("设置"))
            {
                if (e.Sender.obj != null)
                {
                    if (e.Sender.Function == 6)
                    {
                        var setting = (VM_SingleModelSetting)e.Sender.obj;
                        setting.Remark2 = ("ok");
                    }
                    else if (e.Sender.Function == 10)
                    {
                        var setting = (VM_SingleModelSetting)e.Sender.obj;
                        setting.Remark2 = ("ok");
                    }
                }
            }
        }
        /// <summary>
        /// Passes non-empty register lists to ResolveReceivedArrayData, together with the first
        /// address, the read flag and the reply code. Any exception is logged here.
        /// </summary>
        private void OnResolveParaData(ShineBus.SerialPortHelper.ServerSerialPort.SerialPortSendModel serialPortSendModel, List<int> arg1, ushort arg2, string arg3, bool arg4, string sRecvCode)
        {
            try
            {
                if (arg1.Count > 0)
                {
                    ResolveReceivedArrayData(arg1, arg2, arg3, sRecvCode, serialPortSendModel.SlaveCode);

                }
            }
            catch (Exception exp)
            {
                Renrano.DuiHelpers.DuiHelperLog.WriteErrorLog(exp, Renrano.DuiHelpers.LogType.Error, 1);
            }
        }
        /// <summary>
        /// Every list, single and error reply raised by this downloader reaches these handlers.
        /// ResolveReceivedArrayData then matches the data to settings by address.
        /// </summary>
        private void regist(ShineBus.SerialPortHelper.Downloader downloader)
        {

            downloader.OnReceivedListDataHandler += OnResolveParaData;
            downloader.OnReseiveSingleDataHandler += OnResolveSingleData;
            downloader.OnReceivedErrorHandler += onError;
        }
        /// <summary>
        /// Handles one block of registers that starts at firstAdd. BM and PM blocks first update
        /// the raw cache, then each register is matched to settings by StartRegisterAddress. BM
        /// blocks only copy the raw value into Remark5 of the matching settings; other flags decode
        /// it into Value by Remark1 type, RegisterCount and the Remark6 ratio. Any exception ends
        /// the whole block and is logged.
        /// </summary>
        public void ResolveReceivedArrayData(List<int> ReceivedListData, ushort firstAdd, string str, string sRecvCode, ushort SalveCode)
        {
            try
            {
                {
                    if (str == ReadRegisterType.BM.ToString() || str == ReadRegisterType.PM.ToString()) {
                        var num0 = ReceivedListData.Count;
                        for (int i1 = 0; i1 < num0; i1++)
                        {
                            // Register i of the block sits at firstAdd + i. For a 100-register
                            // read from 3038, index 12 is 3050.
                            ushort addregister = (ushort)(firstAdd + i1);
                            ///保存本体实际读到的数据
                            var model = this.ReceiveDataRegisterValueModelList.FirstOrDefault(o => o.registerStartAddress == addregister);
                            if (model == null)
                            {
                                // A new address gets its own cache entry. A known address has its
                                // value reassigned, which raises the registerValue notification
                                // even when the value is unchanged.
                                this.ReceiveDataRegisterValueModelList.Add(new RegisterValueModel(addregister,(ushort)ReceivedListData[i1]));

                            }
                            else
                            {
                                model.registerValue = (ushort)ReceivedListData[i1];
                            }
                            
                        }
                        // A reset notification tells list watchers, such as the monitor in
                        // button_Read_Click, that a block arrived.
                        ReceiveDataRegisterValueModelList.ResetBindings();

                    }
                    
                    for (int i = 0; i < ReceivedListData.Count; i++)
                    {
                        int add = (firstAdd + i);
                        UInt16 sRecvCodeNum = Convert.ToUInt16(sRecvCode, 16);
                        UInt16 receicedata = (UInt16)(ReceivedListData[i]);
                        // Several settings can share one address, such as bit fields of the same
                        // register, so each match is decoded on its own.
                        var key = Total_vM_SingleModelSettings.FindAll(o=>o.StartRegisterAddress==add.ToString()).ToList();
                        if (key == null || key.Count == 0)
                        {
                            continue;
                        }
                        for (int n = 0; n < key.Count; n++)
                        {
                            string finaldata;
                            var itemPara = key[n];
                            if (str == ReadRegisterType.BM.ToString())
                            {
                                // Stores the raw value for the bit merge in SettingFunc and skips
                                // decoding, so a BM read never changes Value.
                                itemPara.Remark5 = receicedata.ToString();
                                continue;
                            }
                            else
                            {
                                finaldata = "";
                                if (itemPara != null)
                                {
                                    // A setting is left untouched if RegisterCount, Remark1 or
                                    // Remark6 does not parse, because Value is only set inside
                                    // these checks.
                                    if (int.TryParse(itemPara.RegisterCount, out int num))
                                    {
                                        if (Enum.TryParse<ReadRegisterType>(itemPara.Remark1, out ReadRegisterType readtype))
                                        {
                                            var para = itemPara;
                                            if (double.TryParse(itemPara.Remark6, out double Ratio))
                                            {
                                                switch (readtype)
                                                {
                                                    case ReadRegisterType.ReadFloat:
                                                        // Two-register types need the next register of the
                                                        // same block. At the last index, finaldata stays
                                                        // empty.
                                                        if (num == 2)
                                                        {
                                                            if (i + 1 != ReceivedListData.Count)
                                                            {
                                                                finaldata = DuiHelperModbusProtocol.GetTwoRegisterValueSigned(Ratio, receicedata, (UInt16)ReceivedListData[i + 1]);

                                                            }
                                                        }
                                                        ; break;
                                                    case ReadRegisterType.ReadU32:
                                                        if (num == 2)
                                                        {
                                                            if (i + 1 != ReceivedListData.Count)
                                                            {
                                                                finaldata = DuiHelperModbusProtocol.GetTwoRegisterValue(Ratio, receicedata, (UInt16)ReceivedListData[i + 1]);
                                                            }
                                                        }
                                                        break;
                                                    // With one register, Read16U reads it unsigned.
                                                    // Read16 below casts it to short first, so 65535
                                                    // becomes -1 before the ratio is applied.
                                                    case ReadRegisterType.Read16U:
                                                        if (num == 2)
                                                        {
                                                            if (i + 1 != ReceivedListData.Count)
                                                            {
                                                                finaldata = DuiHelperModbusProtocol.GetTwoRegisterU16Value(Ratio, receicedata, (UInt16)ReceivedListData[i + 1]);
                                                            }
                                                        }
                                                        else finaldata = DuiHelperModbusProtocol.GetUshortRegister(Ratio, receicedata);
                                                        break;
                                                    case ReadRegisterType.Read16:
                                                        if (num == 2)
                                                        {
                                                            if (i + 1 != ReceivedListData.Count)
                                                            {
                                                                finaldata = DuiHelperModbusProtocol.GetTwoRegister16Value(Ratio, receicedata, (UInt16)ReceivedListData[i + 1]);
                                                            }
                                                        }
                                                        else finaldata = DuiHelperModbusProtocol.GetUshortRegister(Ratio, (short)receicedata);
                                                        break;
                                                    case ReadRegisterType.Readbit:
                                                        // Bit fields use StartBit and BitLength. If either
                                                        // does not parse, finaldata stays empty.
                                                        if (ushort.TryParse(itemPara.StartBit, out ushort startBit) && int.TryParse(itemPara.BitLength, out int bitLength))
                                                        {
                                                            finaldata = DuiHelperModbusProtocol.ReadValue(bitLength, startBit, receicedata).ToString();
                                                        }
                                                        break;
                                                    case ReadRegisterType.Readdtime:
                                                        // Each of num registers from i onward gives two
                                                        // characters, high byte first. GetBytes yields the
                                                        // low byte first on little-endian machines, so the
                                                        // order is reversed, and each byte is decoded on its
                                                        // own as UTF-8.
                                                        for (int l = 0; l < num; l++)
                                                        {

                                                            //读是高位在前低位在后，所以此处需要转换。
                                                            var group2 = BitConverter.GetBytes((UInt16)ReceivedListData[i + l]).Reverse().Select(O => Encoding.UTF8.GetString(new[] { O })).ToList();
                                                            var sss3 = string.Join("", group2);
                                                            finaldata += sss3;
                                                        }
                                                        break;
                                                    case ReadRegisterType.hextime:
                                                    // hextime and none are not decoded and leave
                                                    // finaldata empty.
                                                    case ReadRegisterType.none:
                                                        break;
                                                    case ReadRegisterType.ReadAscii:
                                                        for (int l = 0; l < num; l++)
                                                        {

                                                            //读是高位在前低位在后，所以此处需要转换。
                                                            var group2 = BitConverter.GetBytes((UInt16)ReceivedListData[i + l]).Reverse().Select(O => Encoding.UTF8.GetString(new[] { O })).ToList();
                                                            var sss3 = string.Join("", group2);
                                                            finaldata += sss3;
                                                        }
                                                        break;
                                                    case ReadRegisterType.ReadUTF8:
                                                        // Unlike the ASCII case, the bytes of all registers
                                                        // are joined before decoding, so a multi-byte UTF-8
                                                        // character that spans two registers decodes whole.
                                                        List<byte> utf8Bytes = new List<byte>();
                                                        for (int l = 0; l < num; l++)
                                                        {

                                                            //读是高位在前低位在后，所以此处需要转换。
                                                            utf8Bytes.AddRange(BitConverter.GetBytes((UInt16)ReceivedListData[i + l]).Reverse());
                                                        }
                                                        finaldata += Encoding.UTF8.GetString(utf8Bytes.ToArray());
                                                        break;

                                                    case ReadRegisterType.Read_stmp:
                                                        // ReadValue takes a bit length and a start bit, so
                                                        // this is 8 bits from bit 0. The two cases below
                                                        // take 4 bits from bit 4 and 4 bits from bit 0.
                                                        finaldata = DuiHelperModbusProtocol.ReadValue(8, 0, receicedata).ToString();
                                                        break;
                                                    case ReadRegisterType.Read_lowbyte:
                                                        finaldata = DuiHelperModbusProtocol.ReadValue(4, 4, receicedata).ToString();
                                                        break;
                                                    case ReadRegisterType.Read_height:
                                                        finaldata = DuiHelperModbusProtocol.ReadValue(4, 0, receicedata).ToString();
                                                        break;
                                                    default:
                                                        break;

                                                }

                                                // Settings with a DataSource show text in place of
                                                // the raw number. A DataSource of "运动控制模式:" is
                                                // looked up as "运动控制模式".
                                                if(itemPara.Name!=null&&!string.IsNullOrEmpty(itemPara.DataSource))
                                                {
                                                    string name = itemPara.DataSource.Replace(':', ' ').Trim();
                                                    var sss= Renrano.Core.DataModel.ControlCmdData.GetDataSource(finaldata, name);
                                                    finaldata = sss.ToString();
                                                }

                                                // The assignment goes through
                                                // ShinebusHelpWin.UpdateUI with this control. The
                                                // bound data model gets the same text when DataModel
                                                // is a SingleModelSetting.
                                                ShinebusHelpWin.UpdateUI(this, () =>
                                                {

                                                    itemPara.Value = finaldata;
                                                    if (itemPara.DataModel is SingleModelSetting data)
                                                    {
                                                        data.Value = itemPara.Value;
                                                    }
                                                    // Resets every binding over the whole list, once per
                                                    // decoded setting.
                                                    this.Total_Bindings_vM_SingleModelSettings.ResetBindings();
                                                });

                                            }

                                        }
                                    }

                                }
                            }
                        }

                    }
                }
            }
            catch (Exception e)
            {
                Renrano.DuiHelpers.DuiHelperLog.WriteErrorLog(e, Renrano.DuiHelpers.LogType.Error, 1);
            }

        }
        /// <summary>
        /// Reads every batch with the PM flag and reports success if the raw cache changes within
        /// two seconds of the monitor starting. The requests are sent from a pool thread, and
        /// replies update the settings through ResolveReceivedArrayData. With no batches,
        /// hasChanges stays false and the label shows "读取失败!".
        /// </summary>
        private async void button_Read_Click(object sender, EventArgs e)
        {
            try
            {
                var hasChanges = false;
                this.label_output.Text = "";
                if (!ShinebusDevice.DicServerSerialPort[this.downloader.SerialHelpeName].serialPortHelper.IsConnected)
                    ShinebusDevice.DicServerSerialPort[this.downloader.SerialHelpeName].serialPortHelper.openSerial();
                if (this.keyValuePairs_StartRegisterAddress != null && this.keyValuePairs_StartRegisterAddress.Count > 0)
                {
                    await Task.Run(async () =>
                    {
                        int count = 0;
                        if (this.keyValuePairs_StartRegisterAddress != null && this.keyValuePairs_StartRegisterAddress.Count > 0)
                        {
                            foreach (var item in this.keyValuePairs_StartRegisterAddress)
                            {
                                for (int i = 0; i < item.Value.Count; i++)
                                {
                                    ushort ad = item.Value[i];
                                    // Each batch start is read as 100 registers, with the function
                                    // code parsed from the key, which InitialRegisterAddressCode
                                    // always sets to "3".
                                    this.downloader.ReadArrayRegisterData(byte.Parse(item.Key), CommonHelper.Address, ad, ReadRegisterType.PM.ToString(), 100);
                                    count++;
                                }
                            }
                        }
                        
                        // The monitor watches ReceiveDataRegisterValueModelList, which
                        // ResolveReceivedArrayData updates and resets for every PM block.
                        var monitor = new Renrano.Component.Cls.BindingListMonitor<RegisterValueModel>(ReceiveDataRegisterValueModelList);
                        hasChanges = await monitor.AnyChangesInTwoSecondsAsync();
                        monitor.Dispose();
                    });
                }
                if (hasChanges)
                {
                    this.label_output.Text = "读取完成!";
                }
                else
                {
                    this.label_output.Text = "读取失败!";
                }
            }
            catch (Exception exz)
            {
                Renrano.DuiHelpers.DuiHelperLog.WriteErrorLog(exz, LogType.Error, 1);
            }
        }
        /// <summary>
        /// Turns setting addresses into batch start addresses, so each read of Count registers
        /// covers a run of settings. All settings with a Name and an address fall into one group
        /// keyed "3". Their addresses are sorted, and a new batch starts whenever an address is at
        /// least Count past the previous start. Example with Count 100: 3038, 3050, 3125 and 3239
        /// give starts 3038 and 3239, because 3125 - 3038 = 87 but 3239 - 3038 = 201. Exceptions
        /// are logged and the entries built so far are returned.
        /// </summary>
        public Dictionary<string, List<ushort>> InitialRegisterAddressCode(List<VM_SingleModelSetting> lstDefaultFileModelMVVM, ushort Count)
        {
            Dictionary<string, List<ushort>> FunAndAddressListDic = new Dictionary<string, List<ushort>>();
            try
            {
                if (lstDefaultFileModelMVVM != null)
                {
                    // Removes the first header row, whose StartRegisterAddress holds the column
                    // name. This changes the caller's list, which here is
                    // Total_vM_SingleModelSettings itself.
                    var vM_SingleModelSetting = lstDefaultFileModelMVVM.Find(o => o.StartRegisterAddress == nameof(VM_SingleModelSetting.StartRegisterAddress));
                    if (vM_SingleModelSetting != null)
                        lstDefaultFileModelMVVM.Remove(vM_SingleModelSetting);

                    if (lstDefaultFileModelMVVM != null && lstDefaultFileModelMVVM.Count > 0)
                    {
                        //先按照功能码分组
                        int lastAddress = 0;
                        List<IGrouping<string, VM_SingleModelSetting>> GoupSetPointModel = lstDefaultFileModelMVVM.Where(o => o.Name != null && o.StartRegisterAddress != null).GroupBy(o => 3.ToString()).ToList();//根据功能码分组
                        for (int i = 0; i < GoupSetPointModel.Count; i++)//所有功能码
                        {
                            string FuncCode = GoupSetPointModel[i].Key;
                            List<ushort> list_Address = new List<ushort>();
                            FunAndAddressListDic.Add(FuncCode, list_Address);
                            var FuncSetPointList = GoupSetPointModel[i].ToList();
                            var ListAddress = FuncSetPointList.Where(o =>
                            {
                                // Addresses that do not parse as ushort are left out of the
                                // batches.
                                if (o.StartRegisterAddress != null && ushort.TryParse(o.StartRegisterAddress, out ushort startRegisterAddress))
                                {
                                    return true;
                                }
                                else
                                    return false;
                            }).Select(o => ushort.Parse(o.StartRegisterAddress)).ToList();//根据起始寄存器排序
                            ListAddress?.Sort();
                            for (int x = 0; x < ListAddress.Count; x++)
                            {
                                ushort Address = ListAddress[x];
                                if (x == 0)//加入第一个功能码
                                {
                                    list_Address.Add(Address);
                                }
                                else
                                {

                                    // Because the list is sorted, Address is never below
                                    // lastAddress. Duplicates give 0 and start no new batch.
                                    ushort residuum = (ushort)(Address - lastAddress);
                                    {
                                        if (residuum >= Count)
                                            list_Address.Add(Address);//不等于Count之间不需要分批
                                    }
                                }
                                // lastAddress tracks the latest batch start rather than the
                                // previous address, so each batch spans Count registers from its
                                // start.
                                if (list_Address.Count > 0)//记录最后的地址
                                    lastAddress = list_Address[list_Address.Count - 1];
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Renrano.DuiHelpers.DuiHelperLog.WriteErrorLog(e, LogType.Error, 1);
            }
            return FunAndAddressListDic;
        }

        /// <summary>
        /// One cached register: its address and its last raw value. Both setters raise
        /// PropertyChanged before comparing, so every assignment notifies, even with an unchanged
        /// value. SettingValueFunction waits for that notification by the name "registerValue".
        /// </summary>
        public class RegisterValueModel : INotifyPropertyChanged
        {
            private ushort _registerStartAddress;
            private ushort _value;

            public RegisterValueModel(ushort data1, ushort data2)
            {
                _registerStartAddress = data1;
                _value = data2;
            }
            public ushort registerStartAddress
            {
                get { return _registerStartAddress; }
                set
                {
                    OnPropertyChanged("Name");
                    if (_registerStartAddress == value)
                        return;
                    _registerStartAddress = value;
                }
            }
            public ushort registerValue
            {
                get { return _value; }
                set
                {
                    OnPropertyChanged("registerValue");
                    if (_value == value)
                        return;
                    _value = value;
                }
            }
            public event PropertyChangedEventHandler PropertyChanged;

            protected virtual void OnPropertyChanged(string propertyName)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Writes one setting and waits for its acknowledgement, so callers can send writes one
        /// after another. Readbit settings merge arg2 into the cached raw register instead of
        /// reading it again, so the cache must hold an entry for the address. Otherwise receiveData
        /// is null, no write is sent, and the exception ends up in the log. Only failure is
        /// reported by message.
        /// </summary>
        public async Task SettingValueSingle(VM_SingleModelSetting setting, ushort arg2)
        {
            await Task.Run(async () =>
            {
                try
                {
                    if (!ShinebusDevice.DicServerSerialPort[this.downloader.SerialHelpeName].serialPortHelper.IsConnected)
                        ShinebusDevice.DicServerSerialPort[this.downloader.SerialHelpeName].serialPortHelper.openSerial();
                    string datatype = setting.Remark1;
                    if (datatype == ReadRegisterType.Readbit.ToString())
                    {
                        //清除存储值
                        setting.Remark5 = null;
                        var receiveData = this.ReceiveDataRegisterValueModelList.FirstOrDefault(o => o.registerStartAddress == ushort.Parse(setting.StartRegisterAddress));
                        setting.Remark5 = receiveData.registerValue.ToString();
                        try
                        {
                            if (string.IsNullOrEmpty(setting.Remark5)) return;
                            var val = setting.Value;
                            //读取值
                            setting.Remark2 = string.Empty;
                            // The low byte of arg2 is merged at StartBit over BitLength bits, so a
                            // value of 300 becomes 44.
                            ushort modbusValue = DuiHelperModbusProtocol.SettingData(int.Parse(setting.BitLength), (ushort)(byte)arg2, ushort.Parse(setting.Remark5), int.Parse(setting.StartBit));
                            downloader.SetSingleData(CommonHelper.Address, ushort.Parse(setting.StartRegisterAddress), 1, modbusValue.ToString(), false, 1, "ReadFloat", setting, true, 6);
                            bool hasChange = await Renrano.Component.Cls.TaskUtils.HasPropertyChangedWithinTwoSecondsAsync(setting, nameof(VM_SingleModelSetting.Remark2), TimeSpan.FromSeconds(2));
                            if (hasChange==false)
                            {
                                
                                ShinebusHelpWin.ShowMessage("设置失败!", null);
                            }
                        }
                        catch (OperationCanceledException)
                        {
                        }
                        receiveData=null;
                    }
                    else if (datatype == Renrano.Core.ReadRegisterType.Read16.ToString())
                    {
                        // Read16 writes arg2 as the whole register, with no read first.
                        downloader.SetSingleData(CommonHelper.Address, ushort.Parse(setting.StartRegisterAddress), 1, arg2.ToString(), false, 1, "ReadFloat", setting, true, 6);
                        setting.Remark2 = string.Empty;
                        bool hasChange = await Renrano.Component.Cls.TaskUtils.HasPropertyChangedWithinTwoSecondsAsync(setting, nameof(VM_SingleModelSetting.Remark2), TimeSpan.FromSeconds(2));
                        if (hasChange==false)
                        {
                         ShinebusHelpWin.ShowMessage("设置失败!", null);
                        }
                    }
                }
                catch (Exception exp)
                {
                    Renrano.DuiHelpers.DuiHelperLog.WriteErrorLog(exp, Renrano.DuiHelpers.LogType.Error, 1);
                }
            });

        }
        /// <summary>
        /// Writes a list of settings after refreshing the raw cache. First every batch is read with
        /// the BM flag, one at a time, each waiting up to ten seconds for its batch-start register
        /// to be reassigned; a timeout stops the whole write. Then the settings are grouped by
        /// address. A shared register is assembled from all its settings and written once, and a
        /// lone setting is written through SettingValueSingle.
        /// </summary>
        private async void SettingValueFunction(List<VM_SingleModelSetting> vM_SingleModelSettings)
        {
            this.label_output.Text = "设置中,请稍后...";
            bool readFailed = false;
            await Task.Run(async () =>
            {
                try
                {
                if (!ShinebusDevice.DicServerSerialPort[this.downloader.SerialHelpeName].serialPortHelper.IsConnected)
                    ShinebusDevice.DicServerSerialPort[this.downloader.SerialHelpeName].serialPortHelper.openSerial();
                    var Order = new List<IGrouping<string, VM_SingleModelSetting>>();
                    // GroupBy keeps the list order within each group, so later bit fields are
                    // merged on top of earlier ones.
                    Order = vM_SingleModelSettings.GroupBy(o => o.StartRegisterAddress).ToList();
                    foreach (var item in this.keyValuePairs_StartRegisterAddress)
                    {
                        for (int i = 0; i < item.Value.Count; i++)
                        {
                            ushort ad = item.Value[i];
                            this.downloader.ReadArrayRegisterData(byte.Parse(item.Key), CommonHelper.Address, ad, ReadRegisterType.BM.ToString(), 100);
                            // Creates a placeholder entry with value 0 if the address has none
                            // yet, so there is an object to watch for the reply.
                            var receiveDataRegisterValueModelList = (this.ReceiveDataRegisterValueModelList.FirstOrDefault(o => o.registerStartAddress == ad));
                            if (receiveDataRegisterValueModelList == null)
                            {
                                receiveDataRegisterValueModelList = new RegisterValueModel(ad, (0));
                                this.ReceiveDataRegisterValueModelList.Add(receiveDataRegisterValueModelList);
                            }

                            // Only the batch-start entry is watched, although the reply updates
                            // the whole block in ResolveReceivedArrayData.
                            var jg = await Renrano.Component.Cls.TaskUtils.HasPropertyChangedAsync(receiveDataRegisterValueModelList, "registerValue", TimeSpan.FromSeconds(10));
                            if (!jg)
                            {
                                ShinebusHelpWin.UpdateUI(this, () => { this.label_output.Text = "设置失败,请检查!"; });
                                readFailed = true;
                                // return leaves only the lambda. The label is then set below, to
                                // "设置失败", because readFailed is true.
                                return;
                            }
                        }

                    }
                    for (int i = 0; i < Order.Count; i++)
                    {
                        var ss = Order[i];
                        // More than one setting at one address means bit fields of one register,
                        // which are combined before a single write.
                        if (ss.Count() > 1)
                        {
                            // The merge starts from the cached value, so bits that no setting
                            // covers keep the value the device reported.
                            var vM_SingleModelSettingsTemp2 = this.ReceiveDataRegisterValueModelList.FirstOrDefault(o => o.registerStartAddress == ushort.Parse(ss.Key.ToString()));
                            //从图标读取功能码的值
                            ushort modbusValue = vM_SingleModelSettingsTemp2.registerValue;
                            foreach (var setting in ss)
                            {
                                if (string.IsNullOrEmpty(setting.Value) == false)
                                {
                                    // A numeric Value is used as it is, and text is mapped to an
                                    // index through its DataSource. If the text is neither numeric
                                    // nor mapped, TryParse has left num at 0, and 0 is merged.
                                    if (ushort.TryParse(setting.Value, out ushort num))
                                    {

                                    }
                                    else
                                    {
                                        if (setting.Name != null && !string.IsNullOrEmpty(setting.DataSource))
                                        {
                                            string name = setting.DataSource.Replace(':', ' ').Trim();
                                            var sss = Renrano.Core.DataModel.ControlCmdData.GetDataSourceFromContentinedx(setting.Value, name);
                                            num = (ushort)sss;
                                        }
                                    }

                                    modbusValue = DuiHelperModbusProtocol.SettingData(int.Parse(setting.BitLength), (ushort)(byte)num, modbusValue, int.Parse(setting.StartBit));
                                }
                                else
                                {
                                    // An empty Value never parses, so that setting leaves
                                    // modbusValue unchanged.
                                    if (ushort.TryParse(setting.Value, out ushort num))
                                    {
                                        modbusValue = num;
                                    }
                                }
                            }
                            // The first setting of the group carries the function 6 write and its
                            // acknowledgement for the whole register. A missing acknowledgement
                            // only raises the failure message.
                            var group_setting = ss.ToList()[0];

                            group_setting.Remark2 = string.Empty;
                            this.downloader.SetSingleData(CommonHelper.Address, ushort.Parse(group_setting.StartRegisterAddress), 1, modbusValue.ToString(), false, 1, "ReadFloat", group_setting, true, 6);
                            bool hasChange = await Renrano.Component.Cls.TaskUtils.HasPropertyChangedWithinTwoSecondsAsync(group_setting, nameof(VM_SingleModelSetting.Remark2), TimeSpan.FromSeconds(2));
                            if (hasChange==false)
                            {
                                ShinebusHelpWin.ShowMessage("设置失败!", null);
                            }

                            continue;
                        }
                        else
                        {

                            // Each lone setting goes through SettingValueSingle, which waits for
                            // its acknowledgement before the next setting is sent.
                            foreach (var setting in ss)
                            {
                                if (string.IsNullOrEmpty(setting.Value) == false)
                                {
                                    if (ushort.TryParse(setting.Value, out ushort num))
                                    {
                                        await SettingValueSingle(setting, num);
                                    }
                                    else
                                    {
                                        if (setting.Name != null && !string.IsNullOrEmpty(setting.DataSource))
                                        {
                                            string name = setting.DataSource.Replace(':', ' ').Trim();
                                            var sss = Renrano.Core.DataModel.ControlCmdData.GetDataSourceFromContentinedx(setting.Value, name);

                                            // A 500 ms pause blocks the pool thread before each
                                            // text-mapped write.
                                            Thread.Sleep(500);
                                           await SettingValueSingle(setting, (ushort)sss);

                                        }
                                    }

                                }
                                else
                                {
                                    if (ushort.TryParse(setting.Value, out ushort num))
                                    {
                                        await SettingValueSingle(setting, num);
                                    }
                                    else
                                    {
                                        // A lone setting with an empty Value is reported by its
                                        // ChineseName and skipped.
                                        ShinebusHelpWin.ShowMessage(setting.ChineseName + "存在空值,请检查!", null);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception exp)
                {
                    Renrano.DuiHelpers.DuiHelperLog.WriteErrorLog(exp, Renrano.DuiHelpers.LogType.Error, 1);
                }

            });
            // Failed single writes only raise message boxes. The label reports failure only when
            // the refresh read failed or the cache is still empty.
            if(!readFailed && this.ReceiveDataRegisterValueModelList.Count!=0)
            this.label_output.Text = "设置完成";
            else
            this.label_output.Text = "设置失败";
        }

        /// <summary>
        /// Sends the index of the combo's selected mode as the new run mode. The value goes through
        /// the static ActionSetting, so SettingFunc runs on every open screen, each with its own
        /// Run_ModeSettings row and downloader.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            this.label_output.Text = "";
            var dataSourceItem = this.comboBox1.SelectedItem as DataSourceItem;
            // Index is cast to ushort. For a Readbit run-mode row, SettingFunc then cuts it again
            // to its low byte.
            var key = dataSourceItem.Index;
            var setting = Total_Bindings_vM_SingleModelSettings.FirstOrDefault(o => o.MainStringGroupName.Equals(stringGroupName.Run_ModeSettings.ToString()));
            if (setting != null)
            {
                ActionSetting?.Invoke(setting, (ushort)key);
            }

        }
    }
}
