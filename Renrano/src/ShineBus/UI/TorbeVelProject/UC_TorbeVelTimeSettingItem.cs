/*
 * A WinForms row that edits one time slot of a device schedule: start and end time, a priority
 * order picked from a list, enable and weekend flags, and a power value. ReadTime requests the
 * slot registers, and the replies arrive in OnResolveParaData, which decodes them by reply length
 * and fills the controls on the UI thread. The controls are data-bound to the public properties,
 * so values typed in or filled in by a read also reach those properties. SettingTime reads the
 * properties, packs them into register words, and writes them through the same Downloader. It uses
 * fixed bit strings for "TorbeVel" and the ModelTimeSetting bit fields for other devices. Reads
 * and writes first set the shared static CommonHelper.KeyUI to button1's text, and open the serial
 * port named by the downloader if it is closed.
 */
using ShineBus.Model;
using static ShineBus.Model.CommonHelper;
using ShineBus.SerialPortHelper;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ShineBus.Common;
using Renrano.Component.Cls;
using Renrano.Shinebus.Helper;
using Renrano.Shinebus.Model;
using Renrano.Shinebus.UI;
using static ShineBus.Common.ShinebusHelpWin;
using Renrano.Core;
using System.Data;
using ZedGraph;
using Renrano.DuiHelpers;
using ShineBus.UI.TorbeVelProject;

namespace ShineBus.UI.TorbeVelProject
{
    public partial class UC_TorbeVelTimeSettingItem : UserControl
    {
        /// <summary>
        /// Device family passed in by the caller. An exact "TorbeVel" selects the two-register
        /// layout in ReadTime and SettingTime, and "WIT" changes the order list and hides the
        /// weekend columns.
        /// </summary>
        private readonly string deviceName;
        /// <summary>
        /// Called with button1.Text after a slot reply has been decoded and shown. It may be null,
        /// hence the ?.Invoke at each call.
        /// </summary>
        private readonly Action<string> readAllCallback;
        /// <summary>
        /// Start time text, bound to textBox_BeginValue. SettingTime requires H:MM or HH:MM form,
        /// such as "8:30" or "08:30".
        /// </summary>
        public string BeginValue { get; set; }
        public string EndValue { get; set; }
        /// <summary>
        /// First register of this slot. The slot spans two consecutive registers on TorbeVel and
        /// three on other devices, and a three-word reply is only accepted when its start address
        /// equals this value.
        /// </summary>
        public ushort Address { get; set; } = 0;
        /// <summary>
        /// Register of the power value. It is read as four words, of which only the first is shown,
        /// and it is written as a single register.
        /// </summary>
        public ushort PowerAddress { get; set; } = 0;
        public bool IsWeekend { get; set; } = false;
        public bool IsALLWeekend { get; set; } = false;
        public bool IsEnabled { get; set; } = false;
        public bool IsPowerEnabled { get; set; }= false;
        public bool IsRead { get; set; } = false;
        /// <summary>
        /// Bound to textBox_PowerValue; SettingTime writes it unchanged to PowerAddress.
        /// </summary>
        public int PowerValue { get; set; } = 0;
        public BaseUI BaseUIControl { get; }

        /// <summary>
        /// Overwritten in the constructor with the Name argument.
        /// </summary>
        private string thisKeyName="UC_ParameterOrder";
        private Downloader downloader = null;
        /// <summary>
        /// Holds the serial ports, keyed by name. ReadTime and SettingTime look up
        /// downloader.SerialHelpeName here and open that port when it is not connected.
        /// </summary>
        public Device ShinebusDevice = null;
        /// <summary>
        /// Bit-field descriptors for the three-register layout, looked up by ParamName ("index",
        /// "Enable", "HS", "MS", "HE", "ME"). SettingTime writes SettingValue into these objects in
        /// place, so the caller's entries change.
        /// </summary>
        public List<ModelTimeSetting> modelTimes = null;

        /// <summary>
        /// One instance, reused by every SettingArrayRegister call made from SetModelAsync.
        /// </summary>
        private VM_UniformModelMVVMModel CurrentSendModel = new VM_UniformModelMVVMModel();
        public UC_TorbeVelTimeSettingItem(BaseUI baseUI,Device shineBusDownload, string Name, string DeviceName,List<ModelTimeSetting> modelTimes,Action<string> ReadAllCallback)
        {
            try
            {
                InitializeComponent();
                // A new GUID gives this row its own Downloader. The downloader is also handed to
                // baseUI, whose single-data handler is subscribed next to this control's own
                // handlers, so both of them receive write replies.
                downloader = new Downloader(shineBusDownload, Guid.NewGuid().ToString(), typeof(UC_TorbeVelTimeSettingItem).Name,null);
                baseUI.downloader = downloader;
                downloader.OnReseiveSingleDataHandler += baseUI.Downloader_OnResolveSingle;
                ShinebusDevice = shineBusDownload;
                downloader.OnReceivedListDataHandler += OnResolveParaData;
                downloader.OnReseiveSingleDataHandler += OnResolveSingleData;
                // The member names are set before DataSource is assigned further down, so the
                // combo box uses them when the list is bound.
                comboBox_PrimeOrder.DisplayMember = "Name";
                comboBox_PrimeOrder.ValueMember = "index";
                thisKeyName = Name;
                this.deviceName = DeviceName;
                var dt = new List<PrimeOrderClass>();
                this.button1.Text = "设置";
                // If no config model is returned, the English list below is used, because the
                // Chinese branch requires a non-null model whose language is not "EN".
                var currentDeviceModel = ConfigFileModify.GetConfigFileModel();
                // Order choices for WIT devices. The first number is the raw field value, and the
                // list position equals the number in parentheses; for example, raw 5 sits at
                // position 5 as PTO, and raw 4 sits at position 1.
                var tiList = new List<(int index, string desc)>()
                {
                    (0,"负载优先（0）"),//0
                    (4,"电池优先（1）"),//4
                    (8,"电网优先（2）"),//8
                    (12,"纯光伏储能（3）"),//12
                    (1,"储能闲置电网优先（4）"),//1
                    (5,"PTO（5）"),//5
                    (9,"仅电池放电优先（6）"),//9   
                    (13,"ECO（7）")//13
                };
                var tiChine = new List<string>() { "0.负载优先", "1.电池优先", "2.电网优先" };

                var tiE = new List<string>() { "0.Load First", "1.Battery First", "2.Grid First" };
                checkBox_IsEnabled.Text = PubLangSer.Lang(Langs.Enable);
                button2.Text = PubLangSer.Lang(Langs.Read);
                if (currentDeviceModel != null && currentDeviceModel.Language != "EN")
                {
                    // The Select callback only adds items to dt as a side effect; ToList forces
                    // the enumeration, and without it nothing would be added.
                    Enumerable.Range(0, tiChine.Count)
                    .Select(o =>
                    {
                        dt.Add(new PrimeOrderClass
                        {
                            index = o,
                            name = tiChine[o]
                        });
                        return o;
                    }).ToList();
                    // The index-3 entry survives only for names that do not contain "WIT", because
                    // any such name has the list replaced by tiList below.
                    if(deviceName != "WIT")
                        dt.Add(new PrimeOrderClass
                        {
                            index = 3,
                            name = "3.纯光伏储能模式",
                        });        
                }
                else
                {
                    Enumerable.Range(0, tiE.Count)
                    .Select(o =>
                    {
                        dt.Add(new PrimeOrderClass
                        {
                            index = o,
                            name = tiE[o]
                        });
                        return o;
                    }).ToList();
                    if (deviceName != "WIT")
                        dt.Add(new PrimeOrderClass
                        {
                            index = 3,
                            name = "3.Pure Photovoltaic Energy Storage Mode",
                        });
                }

                if (deviceName.Contains("WIT"))
                {
                    dt.Clear();
                    foreach (var data in tiList)
                    {
                        dt.Add(new PrimeOrderClass
                        {
                            index = data.index,
                            name = data.desc
                        });
                    }
                }
                comboBox_PrimeOrder.DataSource = dt;
                // With OnPropertyChanged, each change to Text or Checked, including a change made
                // by the read handler, is pushed into the bound property. SettingTime reads these
                // properties, not the controls.
                textBox_PowerValue.DataBindings.Add("Text", this, "PowerValue", false, DataSourceUpdateMode.OnPropertyChanged);
                textBox_BeginValue.DataBindings.Add("Text", this, "BeginValue", false, DataSourceUpdateMode.OnPropertyChanged);      
                textBox_EndValue.DataBindings.Add("Text", this, "EndValue", false, DataSourceUpdateMode.OnPropertyChanged);
                checkBox_IsWeekend.DataBindings.Add("Checked", this, "IsWeekend", false, DataSourceUpdateMode.OnPropertyChanged);
                checkBox_IsALLWeekend.DataBindings.Add("Checked", this, "IsALLWeekend", false, DataSourceUpdateMode.OnPropertyChanged);
                checkBox_IsEnabled.DataBindings.Add("Checked", this, "IsEnabled", false, DataSourceUpdateMode.OnPropertyChanged);
                // GetCurrentDevicename is a delegate; when it is unset the result is null, so the
                // WITXHU block below is skipped.
                var resultCurDeviceName = Renrano.Shinebus.Helper.ShinebusHelperMainUI.GetCurrentDevicename?.Invoke();
                // Columns 3 and 4 hold the two weekend check boxes. Setting them to zero absolute
                // width lets the remaining percent columns take the space. Between these two
                // blocks, the columns are hidden whenever DeviceName is "WIT" or the current
                // device is WITXHU.
                if (DeviceName == "WIT" &&resultCurDeviceName!=CurrentDeviceName.WITXHU)
                {
                    tableLayoutPanel1.ColumnStyles[3].SizeType = SizeType.Absolute;
                    tableLayoutPanel1.ColumnStyles[3].Width = 0;
                    tableLayoutPanel1.ColumnStyles[4].SizeType = SizeType.Absolute;
                    tableLayoutPanel1.ColumnStyles[4].Width = 0;

                    checkBox_IsWeekend.Visible = false;
                    checkBox_IsALLWeekend.Visible = false;
                }
                if (resultCurDeviceName == CurrentDeviceName.WITXHU)
                {
                    tableLayoutPanel1.ColumnStyles[3].SizeType = SizeType.Absolute;
                    tableLayoutPanel1.ColumnStyles[3].Width = 0;
                    tableLayoutPanel1.ColumnStyles[4].SizeType = SizeType.Absolute;
                    tableLayoutPanel1.ColumnStyles[4].Width = 0;

                    checkBox_IsWeekend.Visible = false;
                    checkBox_IsALLWeekend.Visible = false;

                    textBox_PowerValue.Visible = true;
                }
                this.modelTimes = modelTimes;
                this.readAllCallback = ReadAllCallback;
      
            }
            catch(Exception ex)
            {
                ex.WriteErrorLog();
            }
            // Assigned after the try block, so SetModelAsync still has a BaseUI even if
            // initialisation threw and was only logged.
            this.BaseUIControl = baseUI;
        }

        private void OnResolveSingleData(object sender, ShineBus.Common.AllEvent.SendEventArgs e)
        {
            try
            {
                // Acts only when KeyUI holds this button's text. The text is the same "设置" for
                // every instance, so this test does not tell rows apart.
                if (CommonHelper.KeyUI == button1.Text)
                {
                    if (e.Sender.Flag.Contains("Set succeed"))
                    {
                    }
                    else
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                ex.WriteErrorLog();
            }
        }

        /// <summary>
        /// Extracts BiitLength bits starting at BitStart. For example, with BitStart 8, length 5
        /// and value 0x0A00, the mask 0x1F00 keeps 0x0A00. Its 16-character binary form gives
        /// "01010" at offset 16-13=3, which is 10.
        /// </summary>
        private ushort ReadValue(ModelTimeSetting modelTimeSetting,ushort value)
        {
     
            int len = modelTimeSetting.BiitLength;
            int start = modelTimeSetting.BitStart;
            string bitVals = "";

            for (int i = 0; i < len; i++)
            {
                bitVals += "1";
            }
            short bitValue = Convert.ToInt16(bitVals, 2);
            return Convert.ToUInt16(Convert.ToString((ushort)(value & (bitValue << start)), 2).PadLeft(16, '0').Substring(16 - (start + len), len), 2);
        }
        /// <summary>
        /// Runs the action through ShinebusHelpWin.UpdateUI for this control, the same helper used
        /// directly elsewhere for UI changes from reply handlers.
        /// </summary>
        private void ShowMessage(Action action)
        {
            ShinebusHelpWin.UpdateUI(this, () =>
            {
                action();
            });
        }

        /// <summary>
        /// Clears BiitLength bits at BitStart in originalData and ORs in SettingValue shifted
        /// there. For example, with BitStart 8, length 5, value 8 and original 30, the result is 30
        /// | (8&lt;&lt;8) = 0x081E.
        /// </summary>
        private ushort SettingData(ModelTimeSetting modelTimeSetting,ushort originalData)
        {
            int len = modelTimeSetting.BiitLength;
            ushort value = modelTimeSetting.SettingValue;
            int start = modelTimeSetting.BitStart;
            string bitVals = "";
            for (int i = 0; i < len; i++)
            {
                bitVals += "1";
            }
            int bitValue = Convert.ToInt16(bitVals, 2);
            return (ushort)((originalData & ~(bitValue << start)) | (value << start));
        }

        /// <summary>
        /// arg1 holds the returned register values, and arg2 is compared with Address as the start
        /// register of the read.
        /// </summary>
        private void OnResolveParaData(ShineBus.SerialPortHelper.ServerSerialPort.SerialPortSendModel serialPortSendModel, List<int> arg1, ushort arg2, string arg3, bool arg4, string arg5)
        {
            try
            {
                if (arg1 != null && arg1.Count > 0)
                {
                    // Replies are routed by register count. Two is the TorbeVel slot read, four
                    // is the power read, and three is the other slot layout, checked against
                    // Address as well.
                    if (arg1.Count == 2)
                    {
                        // TorbeVel word 1 is, from bit 15 down: enable (1 bit), order (3), start
                        // hour (5), start minute (7). Example: 0x941E gives enable 1, order 1,
                        // 08:30. Word 2 is two zero bits, then all-week (bit 13), weekend (bit
                        // 12), end hour and end minute.
                        var datastring1 = Convert.ToString((ushort)arg1[0], 2).PadLeft(16, '0');
                        // Offsets count from the left of the 16-character string. The last 7
                        // characters are bits 6..0, and the 5 before them are bits 11..7.
                        var dataTime1 = datastring1.Substring(datastring1.Length - 7, 7);
                        var dataTime2 = datastring1.Substring(datastring1.Length - 7-5,5);
                        var datastring2 = Convert.ToString((ushort)arg1[1], 2).PadLeft(16, '0');
                        var dataTime1_1 = datastring2.Substring(datastring2.Length - 7, 7);
                        var dataTime2_1 = datastring2.Substring(datastring2.Length - 7 - 5, 5);
                        ShowMessage(new Action(() =>
                        {
                            // The time is written without zero padding, so 08:05 appears as "8:5",
                            // which IsValidTimeFormat still accepts.
                            textBox_BeginValue.Text = $"{BinaryToDec(dataTime2)}:{BinaryToDec(dataTime1)}";
                            // Bits 14..12 are used as a list position, which matches the order
                            // value for the non-WIT lists (0..3 at positions 0..3). An
                            // out-of-range value leaves the selection unchanged.
                            if (comboBox_PrimeOrder.Items.Count - 1 >= BinaryToDec(datastring1.Substring(datastring1.Length - 7 - 5 - 3, 3)))
                                comboBox_PrimeOrder.SelectedIndex = BinaryToDec(datastring1.Substring(datastring1.Length - 7 - 5 - 3, 3));
                            if (datastring1.Substring(0, 1) == "1")
                                checkBox_IsEnabled.Checked = true;
                            else
                                checkBox_IsEnabled.Checked = false;
                            textBox_EndValue.Text = $"{BinaryToDec(dataTime2_1)}:{BinaryToDec(dataTime1_1)}";
                            if (datastring2.Substring(datastring1.Length - 7 - 5 - 1, 1) == "1") 
                                checkBox_IsWeekend.Checked = true; 
                            else
                                checkBox_IsWeekend.Checked = false;
                            if (datastring2.Substring(datastring1.Length - 7 - 5 -1-1, 1) == "1")
                                checkBox_IsALLWeekend.Checked = true;
                            else 
                                checkBox_IsALLWeekend.Checked = false;
                            readAllCallback?.Invoke(button1.Text);

                            this.label_output.Text = "读取成功!";

                        }));
                        return;
                    }

                    // There is no return here; the three-word test below then runs, but it cannot
                    // match a four-word reply.
                    if (arg1.Count == 4)
                    {
                        ShowMessage(new Action(() =>
                        {
                            textBox_PowerValue.Text = arg1[0].ToString();
                        }));
                    }
                    if (arg1.Count == 3 && arg2 == Address)
                    {
                        // Find returns null for a missing ParamName; the dereference that follows
                        // then throws, and the catch below logs it. NumAddress selects which of
                        // the three words holds the field.
                        var indexModel = modelTimes.Find(o => o.ParamName == "index");
                        var index = ReadValue(indexModel, (ushort)arg1[indexModel.NumAddress]);
                        var EnableModel = modelTimes.Find(o => o.ParamName == "Enable");
                        var Enable = ReadValue(EnableModel, (ushort)arg1[EnableModel.NumAddress]);
                        var MSModel = modelTimes.Find(o => o.ParamName == "MS");
                        var MS = ReadValue(MSModel, (ushort)arg1[MSModel.NumAddress]);
                        var HSModel = modelTimes.Find(o => o.ParamName == "HS");
                        var HS = ReadValue(HSModel, (ushort)arg1[HSModel.NumAddress]);
                        var MEModel = modelTimes.Find(o => o.ParamName == "ME");
                        var ME = ReadValue(MEModel, (ushort)arg1[MEModel.NumAddress]);
                        var HEModel = modelTimes.Find(o => o.ParamName == "HE");
                        var HE = ReadValue(HEModel, (ushort)arg1[HEModel.NumAddress]);
                        ShinebusHelpWin.UpdateUI(this, () =>
                        {
                            textBox_BeginValue.Text = HS.ToString().PadLeft(2, '0') + ":" + MS.ToString().PadLeft(2, '0');

                           var tiList = new List<(int index, string desc)>()
                               {
                                    (0,"负载优先（0）"),//0
                                    (4,"电池优先（1）"),//4
                                    (8,"电网优先（2）"),//8
                                    (12,"纯光伏储能（3）"),//12
                                    (1,"储能闲置电网优先（4）"),//1
                                    (5,"PTO（5）"),//5
                                    (9,"仅电池放电优先（6）"),//9   
                                    (13,"ECO（7）")//13
                               };
                            var data = tiList.Select(o => o.index).ToList();
                            // Maps the raw order to its list position. Raw 5 gives position 5. A
                            // raw value not in the list makes FirstOrDefault return 0, and
                            // IndexOf(0) returns position 0.
                            var value = data.IndexOf(data.FirstOrDefault(o => o == index));
                                comboBox_PrimeOrder.SelectedIndex = value ;
                            if (Enable == 1) checkBox_IsEnabled.Checked = true; else checkBox_IsEnabled.Checked = false;
                            textBox_EndValue.Text = HE.ToString().PadLeft(2, '0') + ":" + ME.ToString().PadLeft(2, '0');

                            readAllCallback?.Invoke(button1.Text);
                            this.label_output.Text = "读取成功!";
                        });
                    }
                }
                else
                {
                    // A null or empty reply counts as a failed read.
                    ShowMessage(new Action(() =>
                    {
                        this.label_output.Text = "读取失败!";
                    }));
                }
            }
            catch(Exception ex)
            {
                ex.WriteErrorLog();
            }
        }

        /// <summary>
        /// Builds the binary digits by repeated division by 2, for example 5 gives "101". A value
        /// of 0 gives an empty string, which the callers' PadLeft turns into all zeros.
        /// </summary>
        private string get2Value(int tenValue)
        {

            string result = "";
            while (tenValue / 2 != 0)
            {
                result = (tenValue % 2) + result;
                tenValue /= 2;
            }
            if (tenValue != 0)
                result = tenValue + result;
            return result;
        }
        /// <summary>
        /// Adds 2^i for every '1' counted from the right, for example "0011110" gives 30. Any
        /// character other than '1' counts as zero.
        /// </summary>
        private int BinaryToDec(string input)
        {
            char[] c = input.ToCharArray();
            Array.Reverse(c);
            int num = 0;
            for (int i = 0; i < c.Length; i++)
            {
                if (c[i] == '1')
                {
                    if (i == 0)
                    {
                        num = num + 1;
                    }
                    else
                    {
                        num = num + (int)Math.Pow(2, i);
                    }
                }
            }
            return num;
        }
        /// <summary>
        /// Exceptions from SettingTime's synchronous part are caught and dropped without logging.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            try
            {
                CommonHelper.KeyUI = this.button1.Text;
                SettingTime();
            }
            catch (Exception ex)
            {
                
            }
        }
        public void clearText()
        {
            ShinebusHelpWin.UpdateUI(this, () =>
            {
                this.label_output.Text = "";
            });
        }
        /// <summary>
        /// Both branches block the calling thread with Thread.Sleep between requests; that is the
        /// UI thread when the call comes from button2_Click.
        /// </summary>
        public void ReadTime()
        {
            var resultCurDeviceName = Renrano.Shinebus.Helper.ShinebusHelperMainUI.GetCurrentDevicename?.Invoke();
            if (deviceName == "TorbeVel")
            {
                CommonHelper.KeyUI = this.button1.Text;
                if (!ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)
                    ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.openSerial();
                // TorbeVel packs a slot into 2 registers, and other devices use 3, which matches
                // the counts handled in OnResolveParaData.
                downloader.ReadArrayRegisterData(3,CommonHelper.Address, Address, "BM", 2);
                // The pause separates the slot request from the power request on the same port.
                Thread.Sleep(500);
                downloader.ReadArrayRegisterData(3,CommonHelper.Address, PowerAddress, "BM", 4);
                Thread.Sleep(500);
            }
            else
            {
                CommonHelper.KeyUI = this.button1.Text;
                if (!ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)
                    ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.openSerial();
                // Non-TorbeVel devices wait 1000 ms after the three-register read instead of 500
                // ms.
                downloader.ReadArrayRegisterData(3,CommonHelper.Address, Address, "BM", 3);
                Thread.Sleep(1000);
                downloader.ReadArrayRegisterData(3,CommonHelper.Address, PowerAddress, "BM", 4);
                Thread.Sleep(500);
            }
        }

        /// <summary>
        /// Accepts one- or two-digit hours 0–23 and minutes 0–59, such as "8:5" or "23:59". It
        /// rejects "24:00", "8:60" and any surrounding spaces.
        /// </summary>
        public static bool IsValidTimeFormat(string input)
        {
            string pattern = @"^([01]?[0-9]|2[0-3]):[0-5]?[0-9]$";
            return Regex.IsMatch(input, pattern);
        }

        /// <summary>
        /// Each ushort is cast to short so that its bit pattern is kept; 0x941E becomes a negative
        /// short. After sending, the method returns what BaseUI.HasPropertySetChangeAsync reports
        /// for "Value" on BaseUIControl within one second.
        /// </summary>
        private async Task<bool> SetModelAsync(ushort address, List<ushort> modelNumbers)
        {
            var models = modelNumbers.Select(o => (short)o).ToList();
           
 
            downloader.SettingArrayRegister(Int32.Parse(CommonHelper.Address), address, models, CurrentSendModel);
            return await BaseUI.HasPropertySetChangeAsync(BaseUIControl, "Value", TimeSpan.FromMilliseconds(1000));
        }
        /// <summary>
        /// async void, so callers cannot await it. Exceptions thrown after the first await do not
        /// return to button1_Click's try block.
        /// </summary>
        public async void SettingTime()
        {
            if (comboBox_PrimeOrder.SelectedIndex != -1 && comboBox_PrimeOrder.SelectedItem!=null && BeginValue!=null && EndValue!=null && !string.IsNullOrEmpty(BeginValue) && !string.IsNullOrEmpty(EndValue) 
                )
            {
                if (!IsValidTimeFormat(BeginValue) || !IsValidTimeFormat(EndValue))
                {
                    ShinebusHelpWin.ShowMessage("时间格式输入错误,请检查!", null);
                    return;
                }

                PrimeOrderClass primeOrderClass = (PrimeOrderClass)comboBox_PrimeOrder.SelectedItem;
                var timeS = BeginValue;
                // The hour is the text before the first ':' and the minute the text after the last
                // one, so "8:30" gives 8 and 30.
                var HourStart = Convert.ToInt32(timeS.Substring(0, timeS.IndexOf(":")));
                var MinStart = Convert.ToInt32(timeS.Substring(timeS.LastIndexOf(":") + 1));
                var timeE = EndValue;
                var HourEnd = Convert.ToInt32(timeE.Substring(0, timeE.IndexOf(":")));
                var MinEnd = Convert.ToInt32(timeE.Substring(timeE.LastIndexOf(":") + 1));
                var resultCurDeviceName = Renrano.Shinebus.Helper.ShinebusHelperMainUI.GetCurrentDevicename?.Invoke();
                if (deviceName == "TorbeVel")
                {
                    // Uses the same bit layout that OnResolveParaData decodes. The fields fit as
                    // long as hour ≤ 23, minute ≤ 59 and order ≤ 7, which the regex and the
                    // TorbeVel list guarantee.
                    string dataAdd = Convert.ToByte(IsEnabled) + get2Value((byte)primeOrderClass.index).PadLeft(3, '0') + get2Value(HourStart).PadLeft(5, '0') + get2Value(MinStart).PadLeft(7, '0');
                    string dataAdd2 = "00" + Convert.ToByte(IsALLWeekend) + Convert.ToByte(IsWeekend) + get2Value(HourEnd).PadLeft(5, '0') + get2Value(MinEnd).PadLeft(7, '0');
                    double data = PowerValue;
                    if (!ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)
                        ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.openSerial();
                    // BinaryToDec turns each 16-character string into the register value; for
                    // example "1001010000011110" gives 37918 (0x941E). The three writes are sent
                    // one after another without waiting for a result.
                    downloader.SetSingleData(CommonHelper.Address, Address, 1, BinaryToDec(dataAdd).ToString(), false, 0, "ReadFloat", null, true, 6);
                    downloader.SetSingleData(CommonHelper.Address, (ushort)(Address + 1), 1, BinaryToDec(dataAdd2).ToString(), false, 0, "ReadFloat", null, true, 6);
                    downloader.SetSingleData(CommonHelper.Address, Convert.ToUInt16(PowerAddress), 1, data.ToString(), false, 1, "ReadFloat", null, true, 6);
                }
                else
                {
                    string dataAdd = Convert.ToByte(IsEnabled) + get2Value((byte)primeOrderClass.index).PadLeft(3, '0') + get2Value(HourStart).PadLeft(5, '0') + get2Value(MinStart).PadLeft(7, '0');
                    string dataAdd2 = "00" + Convert.ToByte(IsALLWeekend) + Convert.ToByte(IsWeekend) + get2Value(HourEnd).PadLeft(5, '0') + get2Value(MinEnd).PadLeft(7, '0');

                    // Parsing gives both times today's date, so only clock order is compared.
                    // Equal times pass, and a range that crosses midnight is rejected. The
                    // TorbeVel branch has no such check.
                    var time1 = DateTime.Parse(timeS);
                    var time2 = DateTime.Parse(timeE);
                    TimeSpan difference = time1 - time2;
                    if (difference.TotalSeconds > 0)
                    {
                        Debug.WriteLine("起始时间大于结束时间,请检查!");
                        ShinebusHelpWin.ShowMessage("起始时间大于结束时间,请检查!", null);
                        return;
                    }

                    double data = PowerValue;

                    if (!ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)
                        ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.openSerial();
                    // The power value is written before the time check result is known to the
                    // device fields, and its success is not part of the label shown below.
                    downloader.SetSingleData(CommonHelper.Address, Convert.ToUInt16(PowerAddress), 1, data.ToString(), false, 1, "ReadFloat", null, true, 6);

                    var indexModel = modelTimes.Find(o => o.ParamName == "index");
                    indexModel.SettingValue = (ushort)primeOrderClass.index;

                    var EnableModel = modelTimes.Find(o => o.ParamName == "Enable");
                    EnableModel.SettingValue = Convert.ToByte(IsEnabled);

                    var MSModel = modelTimes.Find(o => o.ParamName == "MS");
                    MSModel.SettingValue = (ushort)MinStart;

                    var HSModel = modelTimes.Find(o => o.ParamName == "HS");
                    HSModel.SettingValue = (ushort)HourStart;

                    var MEModel = modelTimes.Find(o => o.ParamName == "ME");
                    MEModel.SettingValue = (ushort)MinEnd;

                    var HEModel = modelTimes.Find(o => o.ParamName == "HE");
                    HEModel.SettingValue = (ushort)HourEnd;


                    // Enable and index are packed into the word at Address, HS and MS into
                    // Address+1, and HE and ME into Address+2, each starting from 0. Their
                    // positions come from BitStart; NumAddress is not consulted here.
                    var dataAdd_ = SettingData(indexModel, SettingData(EnableModel, 0));
                    var dataAdd2_ = SettingData(MSModel, SettingData(HSModel, 0));
                    var dataAdd3_ = SettingData(MEModel, SettingData(HEModel, 0));
                    if (!ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)
                        ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.openSerial();
                    // The three writes are awaited in order, each waiting up to one second. All
                    // three must report success for the success label.
                    bool isSettingModelSuccessfu=await SetModelAsync(Address,new List<ushort> { dataAdd_ });
                    bool isSettingModelSuccessfu2 = await SetModelAsync((ushort)(Address + 1), new List<ushort> { dataAdd2_ });
                    bool isSettingModelSuccessful3 = await SetModelAsync((ushort)(Address + 2), new List<ushort> { dataAdd3_ });
 
                    if (!(isSettingModelSuccessfu&&isSettingModelSuccessfu2&&isSettingModelSuccessful3))
                    {
                        ShinebusHelpWin.UpdateUI(this, () =>
                        {

                            this.label_output.Text = "设置失败!";
                        });
                    }
                    else
                    {
                        ShinebusHelpWin.UpdateUI(this, () =>
                        {

                            this.label_output.Text = "设置成功!";
                        });
                    }
                }
            }
            else
            {
                // The label is set directly, without UpdateUI, so this branch expects the UI
                // thread, which is where it runs when called from button1_Click.
                label_output.Text = "设置值不能为空!";
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            try
            {
                // Reads also set KeyUI to button1's text, so read and write traffic from this row
                // share one key.
                CommonHelper.KeyUI = this.button1.Text;
                ReadTime();

            }
            catch (Exception ex)
            {

            }
        }
    }

    
}
