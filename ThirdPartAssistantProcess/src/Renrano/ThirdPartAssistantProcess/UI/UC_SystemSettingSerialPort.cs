// UC_SystemSettingSerialPort: the RS485 settings of the BMS data panel (slave address, registers per
// read, pause between reads), shown in the RS485 configuration window; VM_DeviceBMSSettingModel holds
// them (DeviceBMSSettingModel wrapped the way 003's UIHelpAttribute.CreateVM writes VM_ classes).
// Missing from the first commit; written from their callers (Frm_MainForm, UC_ThirdPartUpdate).
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Renrano.Component;
using Renrano.Core.Base;
using Renrano.Core.DataModel;
using Renrano.DuiHelpers.MVVM;

namespace Renrano.ThirdPartAssistantProcess.UI
{
    /// <summary>
    /// Default RS485 settings for the data pages. Its fields are passed by ref to Set in the view
    /// model, so they must stay fields, not properties.
    /// </summary>
    public class DeviceBMSSettingModel
    {
        /// <summary>
        /// The slave address as text. ModbusModualDatagridView passes it to each register read.
        /// </summary>
        public string SalveID = "1";
        // Block sizes as the RS485 page describes them (modules 40 registers apart, cell blocks of 60);
        // a reply of up to 61 registers fits one ServerSerialPort packet (SERIAL_RECEIVED_LENGTH_MAX).
        public int PMReadInputRegisterSingleCount = 40;
        public int PMReadHoldingRegisterSingleCount = 40;
        public int BMReadInputRegisterSingleCount = 40;
        public int BMReadHoldingRegisterSingleCount = 40;
        public int EMReadInputRegisterSingleCount = 40;
        public int EMReadHoldingRegisterSingleCount = 40;
        /// <summary>
        /// Cell blocks read 60 registers at a time, versus 40 for the module blocks.
        /// </summary>
        public int ChipsReadInputRegisterSingleCount = 60;
        public int ChipsReadHoldingRegisterSingleCount = 60;
        /// <summary>
        /// The pause between successive input register and holding register requests.
        /// </summary>
        public int SendInputRegisterInterval = 200;
        public int SendHoldingRegisterInterval = 200;
        /// <summary>
        /// Each module kind has its own block start: PM at 3000, BM at 4000, EM at 5000. Holding
        /// and input registers start at the same address.
        /// </summary>
        public int PMReadHoldingRegisterStartAddress = 3000;
        public int PMReadInputRegisterSingleStartAddress = 3000;
        public int BMReadHoldingRegisterStartAddress = 4000;
        public int BMReadInputRegisterStartAddress = 4000;
        public int EMReadHoldingRegisterStartAddress = 5000;
        public int EMReadInputRegisterStartAddress = 5000;
    }

    /// <summary>
    /// Exposes each setting as a property that reads and writes the wrapped DeviceBMSSettingModel
    /// field through Set. The UIHelp attribute on each property carries its group, Chinese and
    /// English labels, and control type for the generated form.
    /// </summary>
    public class VM_DeviceBMSSettingModel : ViewModelBase
    {
        public DeviceBMSSettingModel _DataModel = null;

        /// <summary>
        /// Replacing the whole model swaps in a new settings object.
        /// </summary>
        public override object DataModel
        {
            get { return _DataModel; }
            set
            {
                // A null assignment is replaced by a fresh set of defaults, so _DataModel is never
                // null after a set.
                if (value == null) { value = new DeviceBMSSettingModel(); }
                Set(ref _DataModel, (DeviceBMSSettingModel)value);
                // An empty property name notifies that every property changed, so bound controls
                // reload all values from the new model.
                RaisePropertyChanged("");
            }
        }

        public VM_DeviceBMSSettingModel()
        {
            // Starts from the defaults, so the properties can be read before any DataModel
            // assignment.
            _DataModel = new DeviceBMSSettingModel();
        }

        /// <summary>
        /// The slave address, as text. This value is used by ModbusModualDatagridView.Read through
        /// the static SysteminfoModels.
        /// </summary>
        [UIHelp("RS485系统信息", "从站地址", 1000f, 0f, 0f, null, CtrlType.Textbox, null, null, CtrlLength.普通, "", "", 3, true, EnTitleString = "SystemInfo", EnString = "SalveID", ColumnCount = 2)]
        public string SalveID { get { return _DataModel.SalveID; } set { Set(ref _DataModel.SalveID, value); } }

        /// <summary>
        /// PM block sizes: how many input registers and holding registers each request reads.
        /// </summary>
        [UIHelp("RS485系统信息", "PM输入寄存器单次读取个数", 1000f, 0f, 0f, null, CtrlType.Textbox, null, null, CtrlLength.普通, "", "", 3, true, EnTitleString = "SystemInfo", EnString = "PMReadInputRegisterSingleCount", ColumnCount = 2)]
        public int PMReadInputRegisterSingleCount { get { return _DataModel.PMReadInputRegisterSingleCount; } set { Set(ref _DataModel.PMReadInputRegisterSingleCount, value); } }

        [UIHelp("RS485系统信息", "PM保持寄存器单次读取个数", 1000f, 0f, 0f, null, CtrlType.Textbox, null, null, CtrlLength.普通, "", "", 3, true, EnTitleString = "SystemInfo", EnString = "PMReadHoldingRegisterSingleCount", ColumnCount = 2)]
        public int PMReadHoldingRegisterSingleCount { get { return _DataModel.PMReadHoldingRegisterSingleCount; } set { Set(ref _DataModel.PMReadHoldingRegisterSingleCount, value); } }

        /// <summary>
        /// BM block sizes, with the same meaning as the PM ones.
        /// </summary>
        [UIHelp("RS485系统信息", "BM输入寄存器单次读取个数", 1000f, 0f, 0f, null, CtrlType.Textbox, null, null, CtrlLength.普通, "", "", 3, true, EnTitleString = "SystemInfo", EnString = "BMReadInputRegisterSingleCount", ColumnCount = 2)]
        public int BMReadInputRegisterSingleCount { get { return _DataModel.BMReadInputRegisterSingleCount; } set { Set(ref _DataModel.BMReadInputRegisterSingleCount, value); } }

        [UIHelp("RS485系统信息", "BM保持寄存器单次读取个数", 1000f, 0f, 0f, null, CtrlType.Textbox, null, null, CtrlLength.普通, "", "", 3, true, EnTitleString = "SystemInfo", EnString = "BMReadHoldingRegisterSingleCount", ColumnCount = 2)]
        public int BMReadHoldingRegisterSingleCount { get { return _DataModel.BMReadHoldingRegisterSingleCount; } set { Set(ref _DataModel.BMReadHoldingRegisterSingleCount, value); } }

        /// <summary>
        /// EM block sizes, with the same meaning as the PM ones.
        /// </summary>
        [UIHelp("RS485系统信息", "EM输入寄存器单次读取个数", 1000f, 0f, 0f, null, CtrlType.Textbox, null, null, CtrlLength.普通, "", "", 3, true, EnTitleString = "SystemInfo", EnString = "EMReadInputRegisterSingleCount", ColumnCount = 2)]
        public int EMReadInputRegisterSingleCount { get { return _DataModel.EMReadInputRegisterSingleCount; } set { Set(ref _DataModel.EMReadInputRegisterSingleCount, value); } }

        [UIHelp("RS485系统信息", "EM保持寄存器单次读取个数", 1000f, 0f, 0f, null, CtrlType.Textbox, null, null, CtrlLength.普通, "", "", 3, true, EnTitleString = "SystemInfo", EnString = "EMReadHoldingRegisterSingleCount", ColumnCount = 2)]
        public int EMReadHoldingRegisterSingleCount { get { return _DataModel.EMReadHoldingRegisterSingleCount; } set { Set(ref _DataModel.EMReadHoldingRegisterSingleCount, value); } }

        /// <summary>
        /// Cell block sizes, 60 by default.
        /// </summary>
        [UIHelp("RS485系统信息", "单体输入寄存器单次读取个数", 1000f, 0f, 0f, null, CtrlType.Textbox, null, null, CtrlLength.普通, "", "", 3, true, EnTitleString = "SystemInfo", EnString = "ChipsReadInputRegisterSingleCount", ColumnCount = 2)]
        public int ChipsReadInputRegisterSingleCount { get { return _DataModel.ChipsReadInputRegisterSingleCount; } set { Set(ref _DataModel.ChipsReadInputRegisterSingleCount, value); } }

        [UIHelp("RS485系统信息", "单体保持寄存器单次读取个数", 1000f, 0f, 0f, null, CtrlType.Textbox, null, null, CtrlLength.普通, "", "", 3, true, EnTitleString = "SystemInfo", EnString = "ChipsReadHoldingRegisterSingleCount", ColumnCount = 2)]
        public int ChipsReadHoldingRegisterSingleCount { get { return _DataModel.ChipsReadHoldingRegisterSingleCount; } set { Set(ref _DataModel.ChipsReadHoldingRegisterSingleCount, value); } }

        /// <summary>
        /// Interval in milliseconds between input register requests.
        /// </summary>
        [UIHelp("RS485系统信息", "输入寄存器发送间隔(ms)", 1000f, 0f, 0f, null, CtrlType.Textbox, null, null, CtrlLength.普通, "", "", 3, true, EnTitleString = "SystemInfo", EnString = "SendInputRegisterInterval", ColumnCount = 2)]
        public int SendInputRegisterInterval { get { return _DataModel.SendInputRegisterInterval; } set { Set(ref _DataModel.SendInputRegisterInterval, value); } }

        /// <summary>
        /// Interval in milliseconds between holding register requests.
        /// </summary>
        [UIHelp("RS485系统信息", "保持寄存器发送间隔(ms)", 1000f, 0f, 0f, null, CtrlType.Textbox, null, null, CtrlLength.普通, "", "", 3, true, EnTitleString = "SystemInfo", EnString = "SendHoldingRegisterInterval", ColumnCount = 2)]
        public int SendHoldingRegisterInterval { get { return _DataModel.SendHoldingRegisterInterval; } set { Set(ref _DataModel.SendHoldingRegisterInterval, value); } }

        /// <summary>
        /// PM start addresses: holding registers, then input registers.
        /// </summary>
        [UIHelp("RS485系统信息", "PM保持寄存器起始地址", 1000f, 0f, 0f, null, CtrlType.Textbox, null, null, CtrlLength.普通, "", "", 3, true, EnTitleString = "SystemInfo", EnString = "PMReadHoldingRegisterStartAddress", ColumnCount = 2)]
        public int PMReadHoldingRegisterStartAddress { get { return _DataModel.PMReadHoldingRegisterStartAddress; } set { Set(ref _DataModel.PMReadHoldingRegisterStartAddress, value); } }

        [UIHelp("RS485系统信息", "PM输入寄存器起始地址", 1000f, 0f, 0f, null, CtrlType.Textbox, null, null, CtrlLength.普通, "", "", 3, true, EnTitleString = "SystemInfo", EnString = "PMReadInputRegisterSingleStartAddress", ColumnCount = 2)]
        public int PMReadInputRegisterSingleStartAddress { get { return _DataModel.PMReadInputRegisterSingleStartAddress; } set { Set(ref _DataModel.PMReadInputRegisterSingleStartAddress, value); } }

        /// <summary>
        /// BM start addresses: holding registers, then input registers.
        /// </summary>
        [UIHelp("RS485系统信息", "BM保持寄存器起始地址", 1000f, 0f, 0f, null, CtrlType.Textbox, null, null, CtrlLength.普通, "", "", 3, true, EnTitleString = "SystemInfo", EnString = "BMReadHoldingRegisterStartAddress", ColumnCount = 2)]
        public int BMReadHoldingRegisterStartAddress { get { return _DataModel.BMReadHoldingRegisterStartAddress; } set { Set(ref _DataModel.BMReadHoldingRegisterStartAddress, value); } }

        [UIHelp("RS485系统信息", "BM输入寄存器起始地址", 1000f, 0f, 0f, null, CtrlType.Textbox, null, null, CtrlLength.普通, "", "", 3, true, EnTitleString = "SystemInfo", EnString = "BMReadInputRegisterStartAddress", ColumnCount = 2)]
        public int BMReadInputRegisterStartAddress { get { return _DataModel.BMReadInputRegisterStartAddress; } set { Set(ref _DataModel.BMReadInputRegisterStartAddress, value); } }

        /// <summary>
        /// EM start addresses: holding registers, then input registers.
        /// </summary>
        [UIHelp("RS485系统信息", "EM保持寄存器起始地址", 1000f, 0f, 0f, null, CtrlType.Textbox, null, null, CtrlLength.普通, "", "", 3, true, EnTitleString = "SystemInfo", EnString = "EMReadHoldingRegisterStartAddress", ColumnCount = 2)]
        public int EMReadHoldingRegisterStartAddress { get { return _DataModel.EMReadHoldingRegisterStartAddress; } set { Set(ref _DataModel.EMReadHoldingRegisterStartAddress, value); } }

        [UIHelp("RS485系统信息", "EM输入寄存器起始地址", 1000f, 0f, 0f, null, CtrlType.Textbox, null, null, CtrlLength.普通, "", "", 3, true, EnTitleString = "SystemInfo", EnString = "EMReadInputRegisterStartAddress", ColumnCount = 2)]
        public int EMReadInputRegisterStartAddress { get { return _DataModel.EMReadInputRegisterStartAddress; } set { Set(ref _DataModel.EMReadInputRegisterStartAddress, value); } }
    }

    /// <summary>
    /// Builds a settings form bound to the static SysteminfoModels instance, so values edited here
    /// are the ones every data page reads.
    /// </summary>
    public class UC_SystemSettingSerialPort : UserControl
    {
        /// <summary>The RS485 settings every data page reads.</summary>
        public static VM_DeviceBMSSettingModel SysteminfoModels { get; set; } = new VM_DeviceBMSSettingModel();

        /// <summary>
        /// Layout for the generated form: 180-pixel labels, 120 × 30 controls, at most 2 columns,
        /// 640 pixels wide.
        /// </summary>
        private readonly HelperUCBinding binding = new HelperUCBinding { TitleWidth = 180, CtrlWidth = 120, CtrlHeight = 30, CtrlMaxCols = 2, UIWidth = 640 };

        public UC_SystemSettingSerialPort()
        {
            var panel = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
            Controls.Add(panel);
            // The form is generated into a scrolling panel from the public instance members of
            // SysteminfoModels.
            binding.CreateInputTypeCustomUIBind(panel, false, SysteminfoModels, ContentAlignment.MiddleLeft, 2, BindingFlags.Public | BindingFlags.Instance);
        }
    }
}
