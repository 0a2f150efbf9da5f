// SingleModelSetting (one setting of the time/mode setting table) and its view model VM_SingleModelSetting
// in the form 003's UIHelpAttribute.CreateVM writes, with the group names its caller
// (UC_TL_X_J_TimeSetting) uses. Missing from the first commit.
using System;
using System.Collections.Generic;
using Renrano.DuiHelpers.MVVM;

namespace ShineBus.Model
{
    /// <summary>
    /// 单项设置
    /// </summary>
    public class SingleModelSetting
    {
        /// <summary>
        /// Fields are public fields rather than properties so that VM_SingleModelSetting can pass
        /// them by ref to Set. Each string field starts as "" rather than null, so a freshly built
        /// model reads as empty text.
        /// </summary>
        public string MainStringGroupName = "";
        public string GroupName = "";
        public string Name = "";
        public string ChineseName = "";
        public string StartRegisterAddress = "";
        public string RegisterCount = "";
        /// <summary>
        /// RegisterIndex is the only int field, and it starts at 0.
        /// </summary>
        public int RegisterIndex;
        public string StartBit = "";
        public string BitLength = "";
        public string DataSource = "";
        public string Value = "";
        public string TimeIndex = "";
        public string Remark1 = "";
        public string Remark2 = "";
        public string Remark3 = "";
        /// <summary>
        /// Remark4 is typed object and has no initializer, so it starts as null, unlike the other
        /// remarks.
        /// </summary>
        public object Remark4;
        public string Remark5 = "";
        public string Remark6 = "";
        /// <summary>
        /// Remark7 is a bool and starts false.
        /// </summary>
        public bool Remark7;
    }
    /// <summary>
    /// 单项设置
    /// <summary>
    public class VM_SingleModelSetting : ViewModelBase
    {
    /// <summary>
    /// 数据模型
    /// <summary>
    public SingleModelSetting _DataModel=null;
    /// <summary>
    /// 数据模型
    /// <summary>
    public override object DataModel
    {
    get { return _DataModel; }
    set{
     // A null assignment is swapped for a new empty model, so _DataModel never becomes null
     // through this setter and the wrapped getters below can read from it directly.
     if (value == null) { value = new SingleModelSetting(); }
    Set<SingleModelSetting>(ref _DataModel, (SingleModelSetting)value);
     // Every wrapped property reads through _DataModel, so after a swap any of them may show a new
     // value. One notification with an empty name covers them all instead of one per property.
     RaisePropertyChanged("");
    }
    }
    /// <summary>
    /// The parameterless constructor gives the view model its own empty model, so the wrapped
    /// getters work before DataModel is ever set.
    /// </summary>
    public VM_SingleModelSetting()
    {
     _DataModel = new SingleModelSetting();
    }
    public VM_SingleModelSetting(SingleModelSetting singlemodelsetting)
    {
     // The given model is stored as is, not copied, so property writes through this view model
     // change the caller's instance. The null replacement done by the DataModel setter does not
     // happen here.
     _DataModel =singlemodelsetting;
    }
    #region SingleModelSetting模型转换
    /// <summary>
    /// MainStringGroupName
    /// <summary>
    public string MainStringGroupName {get { return  _DataModel.MainStringGroupName;} set { Set(ref _DataModel.MainStringGroupName, value); } }

    /// <summary>
    /// GroupName
    /// <summary>
    public string GroupName {get { return  _DataModel.GroupName;} set { Set(ref _DataModel.GroupName, value); } }

    /// <summary>
    /// Name
    /// <summary>
    public string Name {get { return  _DataModel.Name;} set { Set(ref _DataModel.Name, value); } }

    /// <summary>
    /// ChineseName
    /// <summary>
    public string ChineseName {get { return  _DataModel.ChineseName;} set { Set(ref _DataModel.ChineseName, value); } }

    /// <summary>
    /// StartRegisterAddress
    /// <summary>
    public string StartRegisterAddress {get { return  _DataModel.StartRegisterAddress;} set { Set(ref _DataModel.StartRegisterAddress, value); } }

    /// <summary>
    /// RegisterCount
    /// <summary>
    public string RegisterCount {get { return  _DataModel.RegisterCount;} set { Set(ref _DataModel.RegisterCount, value); } }

    /// <summary>
    /// RegisterIndex
    /// <summary>
    public int RegisterIndex {get { return  _DataModel.RegisterIndex;} set { Set(ref _DataModel.RegisterIndex, value); } }

    /// <summary>
    /// StartBit
    /// <summary>
    public string StartBit {get { return  _DataModel.StartBit;} set { Set(ref _DataModel.StartBit, value); } }

    /// <summary>
    /// BitLength
    /// <summary>
    public string BitLength {get { return  _DataModel.BitLength;} set { Set(ref _DataModel.BitLength, value); } }

    /// <summary>
    /// DataSource
    /// <summary>
    public string DataSource {get { return  _DataModel.DataSource;} set { Set(ref _DataModel.DataSource, value); } }

    /// <summary>
    /// Value
    /// <summary>
    public string Value {get { return  _DataModel.Value;} set { Set(ref _DataModel.Value, value); } }

    /// <summary>
    /// TimeIndex
    /// <summary>
    public string TimeIndex {get { return  _DataModel.TimeIndex;} set { Set(ref _DataModel.TimeIndex, value); } }

    /// <summary>
    /// Remark1
    /// <summary>
    public string Remark1 {get { return  _DataModel.Remark1;} set { Set(ref _DataModel.Remark1, value); } }

    /// <summary>
    /// Remark2
    /// <summary>
    public string Remark2 {get { return  _DataModel.Remark2;} set { Set(ref _DataModel.Remark2, value); } }

    /// <summary>
    /// Remark3
    /// <summary>
    public string Remark3 {get { return  _DataModel.Remark3;} set { Set(ref _DataModel.Remark3, value); } }

    /// <summary>
    /// Remark4
    /// <summary>
    public object Remark4 {get { return  _DataModel.Remark4;} set { Set(ref _DataModel.Remark4, value); } }

    /// <summary>
    /// Remark5
    /// <summary>
    public string Remark5 {get { return  _DataModel.Remark5;} set { Set(ref _DataModel.Remark5, value); } }

    /// <summary>
    /// Remark6
    /// <summary>
    public string Remark6 {get { return  _DataModel.Remark6;} set { Set(ref _DataModel.Remark6, value); } }

    /// <summary>
    /// Remark7
    /// <summary>
    public bool Remark7 {get { return  _DataModel.Remark7;} set { Set(ref _DataModel.Remark7, value); } }

    #endregion SingleModelSetting模型转换
    /// <summary>
    /// 清空值,每个属性值恢复到初始值,这个方法是为了绑定界面后清空界面值用
    /// <summary>
    public override void ClearValue(){
     // The base reset runs first. Each property is then cleared through its own setter, so every
     // change goes through Set.
     base.ClearValue();
    // Strings are cleared to null, not to the "" their field initializers give. After ClearValue,
    // the string properties therefore read null where a new model would read "".
    MainStringGroupName = null;
    GroupName = null;
    Name = null;
    ChineseName = null;
    StartRegisterAddress = null;
    RegisterCount = null;
    // Value-type members go back to their defaults: RegisterIndex to 0 and Remark7 to false.
    RegisterIndex = 0;
    StartBit = null;
    BitLength = null;
    DataSource = null;
    Value = null;
    TimeIndex = null;
    Remark1 = null;
    Remark2 = null;
    Remark3 = null;
    // Remark4 holds an object, so clearing it drops the reference.
    Remark4 = null;
    Remark5 = null;
    Remark6 = null;
    Remark7 = false;
    }
    /// <summary>
    /// 参数组
    /// <summary>
    public enum stringGroupName
    {
        /// <summary>
        /// The enum is nested in VM_SingleModelSetting, so outside code names it
        /// VM_SingleModelSetting.stringGroupName. Its members take the values 0 to 4 in the order
        /// listed, for example DateSetting is 4, so reordering or inserting members changes their
        /// numbers.
        /// </summary>
        Run_ModeSettings,
        BatteryDischargeCharge,
        Set_battery_mode_with_one_click,
        TimeSetting,
        DateSetting,
    }
    }
}
