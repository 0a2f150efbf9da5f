// CustomParaSettingExtension (one row of the dry-contact parameter table) and its view model
// VM_CustomParaSettingExtension in the form 003's UIHelpAttribute.CreateVM writes, with the members
// UC_DryConcentratedSetting and ServerSerialPort use. Missing from the first commit.
using System;
using System.Collections.Generic;
using Renrano.DuiHelpers.MVVM;

namespace Renrano.Shinebus.Model
{
    /// <summary>
    /// 干接点参数
    /// </summary>
    public class CustomParaSettingExtension
    {
        public string Name = "";
        public string Address = "";
        public string AddressSec = "";
        public string Code = "";
        public string DataType = "";
        public string Unit = "";
        public string SetValue1 = "";
        public string SetValue2 = "";
        public string SetValue3 = "";
        public string ReadResult = "";
        public string SetResult = "";
        public string RealValue = "";
        public bool IsLasted;
    }
    /// <summary>
    /// 一个设置值: 低字、高字与各自的设置确认
    /// </summary>
    public class SubParaSettingModel
    {
        public ushort LowbyteValue;
        public ushort HighbyteValue;
        public bool LowbyteIsSuccessfulFlag;
        public bool HighbyteIsSuccessfulFlag;
        public bool TotalArrayIsSuccessfulFlag;
    }
    /// <summary>
    /// 干接点参数
    /// <summary>
    public class VM_CustomParaSettingExtension : ViewModelBase
    {
    /// <summary>
    /// 数据模型
    /// <summary>
    public CustomParaSettingExtension _DataModel=null;
    /// <summary>
    /// 数据模型
    /// <summary>
    public override object DataModel
    {
    get { return _DataModel; }
    set{
     if (value == null) { value = new CustomParaSettingExtension(); }
    Set<CustomParaSettingExtension>(ref _DataModel, (CustomParaSettingExtension)value);
     RaisePropertyChanged("");
    }
    }
    public VM_CustomParaSettingExtension()
    {
     _DataModel = new CustomParaSettingExtension();
    }
    public VM_CustomParaSettingExtension(CustomParaSettingExtension customparasettingextension)
    {
     _DataModel =customparasettingextension;
    }
    #region CustomParaSettingExtension模型转换
    /// <summary>
    /// Name
    /// <summary>
    public string Name {get { return  _DataModel.Name;} set { Set(ref _DataModel.Name, value); } }

    /// <summary>
    /// Address
    /// <summary>
    public string Address {get { return  _DataModel.Address;} set { Set(ref _DataModel.Address, value); } }

    /// <summary>
    /// AddressSec
    /// <summary>
    public string AddressSec {get { return  _DataModel.AddressSec;} set { Set(ref _DataModel.AddressSec, value); } }

    /// <summary>
    /// Code
    /// <summary>
    public string Code {get { return  _DataModel.Code;} set { Set(ref _DataModel.Code, value); } }

    /// <summary>
    /// DataType
    /// <summary>
    public string DataType {get { return  _DataModel.DataType;} set { Set(ref _DataModel.DataType, value); } }

    /// <summary>
    /// Unit
    /// <summary>
    public string Unit {get { return  _DataModel.Unit;} set { Set(ref _DataModel.Unit, value); } }

    /// <summary>
    /// SetValue1
    /// <summary>
    public string SetValue1 {get { return  _DataModel.SetValue1;} set { Set(ref _DataModel.SetValue1, value); } }

    /// <summary>
    /// SetValue2
    /// <summary>
    public string SetValue2 {get { return  _DataModel.SetValue2;} set { Set(ref _DataModel.SetValue2, value); } }

    /// <summary>
    /// SetValue3
    /// <summary>
    public string SetValue3 {get { return  _DataModel.SetValue3;} set { Set(ref _DataModel.SetValue3, value); } }

    /// <summary>
    /// ReadResult
    /// <summary>
    public string ReadResult {get { return  _DataModel.ReadResult;} set { Set(ref _DataModel.ReadResult, value); } }

    /// <summary>
    /// SetResult
    /// <summary>
    public string SetResult {get { return  _DataModel.SetResult;} set { Set(ref _DataModel.SetResult, value); } }

    /// <summary>
    /// RealValue
    /// <summary>
    public string RealValue {get { return  _DataModel.RealValue;} set { Set(ref _DataModel.RealValue, value); } }

    /// <summary>
    /// IsLasted
    /// <summary>
    public bool IsLasted {get { return  _DataModel.IsLasted;} set { Set(ref _DataModel.IsLasted, value); } }

    #endregion CustomParaSettingExtension模型转换
    /// <summary>
    /// 清空值,每个属性值恢复到初始值,这个方法是为了绑定界面后清空界面值用
    /// <summary>
    public override void ClearValue(){
     base.ClearValue();
    Name = null;
    Address = null;
    AddressSec = null;
    Code = null;
    DataType = null;
    Unit = null;
    SetValue1 = null;
    SetValue2 = null;
    SetValue3 = null;
    ReadResult = null;
    SetResult = null;
    RealValue = null;
    IsLasted = false;
    }
    #region 调用方使用的成员
    /// <summary>
    /// 读取与设置的结果
    /// <summary>
    public string FinalResult { get { return ReadResult + SetResult; } }
    /// <summary>
    /// 每个设置值的高低字及其确认标志
    /// <summary>
    public List<SubParaSettingModel> subParaSettingModels = new List<SubParaSettingModel>() { new SubParaSettingModel() };
    /// <summary>
    /// 收到回复时通知
    /// <summary>
    public Action<string> PropertityChangedAction;
    /// <summary>
    /// 设置前清空上次的设置数据与确认标志
    /// <summary>
    public void ClearSettingData()
    {
        foreach (var item in subParaSettingModels)
        {
            item.LowbyteValue = 0;
            item.HighbyteValue = 0;
            item.LowbyteIsSuccessfulFlag = false;
            item.HighbyteIsSuccessfulFlag = false;
            item.TotalArrayIsSuccessfulFlag = false;
        }
    }
    #endregion
    }
}
