/*
 * Wraps one AutoUConfigueModel for the UI. Each step property reads the matching model field and
 * writes it by handing a ref to that field to the base Set, so the values live in the model
 * object, not in the view model. DataModel swaps the wrapped model, and ClearValue nulls the
 * forwarded fields through their setters. Index, NameTable, SendData, the cancellation source and
 * the flags hold run-time state found only on the view model. DeviceMode builds a new tuple on
 * each read, and System.Tuple compares by item, so rows with equal port, address and sheet give
 * equal keys.
 */
using System;
using System.Collections.Generic;



using System.Threading;


namespace Renrano.Shinebus.UI.AutoCal
{
    public partial class VM_AutoUConfigueModel : Renrano.DuiHelpers.MVVM.ViewModelBase
    {
        /// <summary>
        /// A field of the view model, separate from the model's RawVal. It is not forwarded, and
        /// the nulling lines in ClearValue skip it.
        /// </summary>
        [AutoUpdateSecModel("RawVal", "RawVal")]
        [AutoUpdateRealModel("RawVal", "RawVal")]
        public string RawVal;
        public string OutputString;
        /// <summary>
        /// Getting returns the wrapped model as object. Setting null installs a fresh empty model,
        /// and any type other than AutoUConfigueModel makes the cast throw InvalidCastException.
        /// </summary>
        public override object DataModel
        {
            get
            {
                return _DataModel;
            }

            set
            {
                if (value == null)
                {
                    value = new AutoUConfigueModel();
                }
                Set(ref _DataModel, (AutoUConfigueModel)value);
                RaisePropertyChanged("");
            }
        }

        /// <summary>
        /// Public, so code can assign it directly and bypass both the null substitution and the
        /// notification of the DataModel setter.
        /// </summary>
        public AutoUConfigueModel _DataModel = null;

        /// <summary>
        /// Starts with an empty model so the forwarding getters can be read at once.
        /// </summary>
        public VM_AutoUConfigueModel() { _DataModel = new AutoUConfigueModel(); }
        public VM_AutoUConfigueModel(AutoUConfigueModel autouconfiguemodel)
        {
            // Stores the given model as is. Unlike the DataModel setter it does not replace null,
            // and every forwarding property then dereferences it.
            _DataModel = autouconfiguemodel;
        }



        [AutoUpdateSecModel("工步名称", "step_name")]
        [AutoUpdateRealModel("工步名称", "step_name")]
        public string step_name
        {
            get { return _DataModel.step_name; }
            // Set gets a ref to the model's own field, so whatever it stores lands in the shared
            // AutoUConfigueModel, where other holders of that object see it.
            set { Set(ref _DataModel.step_name, value); }
        }
        [AutoUpdateSecModel("工步索引", "step_index")]
        [AutoUpdateRealModel("工步索引", "step_index")]
        public string step_index
        {
            get { return _DataModel.step_index; }
            set { Set(ref _DataModel.step_index, value); }
        }
        [AutoUpdateSecModel("输出值", "output_value")]
        public string output_value
        {
            get { return _DataModel.output_value; }
            set { Set(ref _DataModel.output_value, value); }
        }
        [AutoUpdateSecModel("COM口", "com_port")]
        [AutoUpdateRealModel("COM口", "com_port")]
        public string com_port
        {
            get { return _DataModel.com_port; }
            set { Set(ref _DataModel.com_port, value); }
        }
        /// <summary>
        /// From here on each property carries only AutoUpdateSecModel. The Real attribute sits on
        /// step_name, step_index, com_port and RawVal alone, and output_value above lacks it too.
        /// </summary>
        [AutoUpdateSecModel("波特率", "baud_rate")]
        public string baud_rate
        {
            get { return _DataModel.baud_rate; }
            set { Set(ref _DataModel.baud_rate, value); }
        }
        [AutoUpdateSecModel("从机地址(ID)", "slave_address")]
        public string slave_address
        {
            get { return _DataModel.slave_address; }
            set { Set(ref _DataModel.slave_address, value); }
        }
        [AutoUpdateSecModel("指令", "instruction")]
        public string instruction
        {
            get { return _DataModel.instruction; }
            set { Set(ref _DataModel.instruction, value); }
        }
        [AutoUpdateSecModel("变量名", "variable_name")]
        public string variable_name
        {
            get { return _DataModel.variable_name; }
            set { Set(ref _DataModel.variable_name, value); }
        }
        [AutoUpdateSecModel("变量映射表", "variable_mapping_table")]
        public string variable_mapping_table
        {
            get { return _DataModel.variable_mapping_table; }
            set { Set(ref _DataModel.variable_mapping_table, value); }
        }

        [AutoUpdateSecModel("寄存器地址", "start_register")]
        public string start_register
        {
            get { return _DataModel.start_register; }
            set { Set(ref _DataModel.start_register, value); }
        }
        [AutoUpdateSecModel("寄存器个数", "number_of_registers")]
        public string number_of_registers
        {
            get { return _DataModel.number_of_registers; }
            set { Set(ref _DataModel.number_of_registers, value); }
        }
        [AutoUpdateSecModel("数据类型", "data_type")]
        public string data_type
        {
            get { return _DataModel.data_type; }
            set { Set(ref _DataModel.data_type, value); }
        }

        [AutoUpdateSecModel("通讯格式", "Communication_format")]
        public string Communication_format
        {
            get { return _DataModel.Communication_format; }
            set { Set(ref _DataModel.Communication_format, value); }
        }

        [AutoUpdateSecModel("起始位", "startbit")]
        public string startbit
        {
            get { return _DataModel.startbit; }
            set { Set(ref _DataModel.startbit, value); }
        }
        [AutoUpdateSecModel("位长度", "bit_length")]
        public string bit_length
        {
            get { return _DataModel.bit_length; }
            set { Set(ref _DataModel.bit_length, value); }
        }

        [AutoUpdateSecModel("写入值", "write_value")]
        public string write_value
        {
            get { return _DataModel.write_value; }
            set { Set(ref _DataModel.write_value, value); }
        }
        [AutoUpdateSecModel("比较值", "compare_value")]
        public string compare_value
        {
            get { return _DataModel.compare_value; }
            set { Set(ref _DataModel.compare_value, value); }
        }
        [AutoUpdateSecModel("成功工步索引", "success_step_index")]
        public string success_step_index
        {
            get { return _DataModel.success_step_index; }
            set { Set(ref _DataModel.success_step_index, value); }
        }
        [AutoUpdateSecModel("失败跳转工步索引", "failed_jump_step_index")]
        public string failed_jump_step_index
        {
            get { return _DataModel.failed_jump_step_index; }
            set { Set(ref _DataModel.failed_jump_step_index, value); }
        }
        [AutoUpdateSecModel("工步间隔(ms)", "interval_time")]
        public string interval_time
        {
            get { return _DataModel.interval_time; }
            set { Set(ref _DataModel.interval_time, value); }
        }
        /// <summary>
        /// Values stay strings whatever their unit label says, minutes here and milliseconds for
        /// interval_time, and this class converts nothing.
        /// </summary>
        [AutoUpdateSecModel("超时时间(min)", "timeout")]
        public string timeout
        {
            get { return _DataModel.timeout; }
            set { Set(ref _DataModel.timeout, value); }
        }
        [AutoUpdateSecModel("最大重试次数(次)", "maximum_number_of_retries")]
        public string maximum_number_of_retries
        {
            get { return _DataModel.maximum_number_of_retries; }
            set { Set(ref _DataModel.maximum_number_of_retries, value); }
        }
        [AutoUpdateSecModel("工步执行结果", "result")]
        public string result
        {
            get { return _DataModel.result; }
            set { Set(ref _DataModel.result, value); }
        }

        /// <summary>
        /// The nulling lines in ClearValue leave this property out.
        /// </summary>
        [AutoUpdateSecModel("工步执行时长", "OperationSpanTime")]
        public string OperationSpanTime
        {
            get { return _DataModel.OperationSpanTime; }
            set { Set(ref _DataModel.OperationSpanTime, value); }
        }
        /// <summary>
        /// Rebuilt on each read from ProgramDir and the current index and name. For example,
        /// step_index "3" with step_name "Read" gives
        /// ...\Config\AutoUpdateD\TemplateImages\3_Read.png. After ClearValue both are null, which
        /// concatenation treats as empty, giving "_.png".
        /// </summary>
        public string TemplateImages => Core.Service.ProgramDir + @"\Config\AutoUpdateD\TemplateImages\" + step_index + "_" + step_name + ".png";

        public string Index = string.Empty;

        /// <summary>
        /// Sheet name. DeviceMode puts it, boxed as object, third in the device tuple.
        /// </summary>
        public string NameTable = string.Empty;

        public CancellationTokenSource ToCancellationToken = null;
        public bool IsRecordSuccessful = false;
        public string IsReadCAN = string.Empty;
        public byte[] SendData = null;
        private List<ShineBus.Model.VM_UniformModelMVVMModel> _UniformModelList = new List<ShineBus.Model.VM_UniformModelMVVMModel>();
        /// <summary>
        /// Calls the base first, then assigns null through each step setter. The model fields
        /// therefore end as null rather than the empty strings the model starts with, and later
        /// readers must allow for null.
        /// </summary>
        public override void ClearValue()
        {
            base.ClearValue();
            step_name = null;
            step_index = null;
            com_port = null;
            baud_rate = null;
            slave_address = null;
            instruction = null;
            variable_name = null;
            variable_mapping_table = null;
            start_register = null;
            number_of_registers = null;
            data_type = null;
            Communication_format = null;
            startbit = null;
            bit_length = null;
            write_value = null;
            compare_value = null;
            output_value = null;
            success_step_index = null;
            failed_jump_step_index = null;
            interval_time = null;
            timeout = null;
            maximum_number_of_retries = null;
            result = null;
        }
        public string update_Type = "inv";
        public bool BackFlagIndex = false;
        public bool BackFlagSuccessfulIndex = false;
        public bool BackFlagSfaliureIndex = false;
        public string ifFlag = "1";
        public int Count = 1;
        /// <summary>
        /// The step's run number: the loader numbers the rows as NO and checks them for repeats as
        /// index; the run keys its jobs by Index.
        /// </summary>
        public string NO { get => Index; set => Index = value; }
        /// <summary>
        /// Read-only view of Index, so changing the number goes through NO or Index.
        /// </summary>
        public string index => Index;
        /// <summary>The reply bytes of a custom serial command, and the form its caller reads them in.</summary>
        public byte[] read_value;
        /// <summary>
        /// Not backed by the model. It starts empty, and ClearValue's lines leave it alone.
        /// </summary>
        public string custom_output_data_type { get; set; } = string.Empty;
        /// <summary>The device a row talks to: its port, its address and, as key, its sheet.</summary>
        public Tuple<string, string, object> DeviceMode => Tuple.Create(com_port, slave_address, (object)NameTable);
    }
}
