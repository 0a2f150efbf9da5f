// VM_GeneralModelMVVMModel: the view model of one register row (GeneralModelModel), in the form
// 003's UIHelpAttribute.CreateVM writes such VM_ classes (fields wrapped one by one). Missing from
// the first commit; its caller is UC_ThirdPartUpdate (the BMS RS485 data panel).
using System;
using System.Collections.Generic;
using Renrano.DuiHelpers.MVVM;

namespace ShineBus.Model
{
    /// <summary>
    /// 通用寄存器模型
    /// <summary>
    public class VM_GeneralModelMVVMModel : ViewModelBase
    {
    /// <summary>
    /// 数据模型
    /// <summary>
    public GeneralModelModel _DataModel=null;
    /// <summary>
    /// 数据模型
    /// <summary>
    public override object DataModel
    {
    get { return _DataModel; }
    set{
     if (value == null) { value = new GeneralModelModel(); }
    Set<GeneralModelModel>(ref _DataModel, (GeneralModelModel)value);
     RaisePropertyChanged("");
    }
    }
    public VM_GeneralModelMVVMModel()
    {
     _DataModel = new GeneralModelModel();
    }
    public VM_GeneralModelMVVMModel(GeneralModelModel generalmodelmodel)
    {
     _DataModel =generalmodelmodel;
    }
    #region GeneralModelModel模型转换
    /// <summary>
    /// 是否选中
    /// <summary>
    public bool Ischeck {get { return  _DataModel.Ischeck;} set { Set(ref _DataModel.Ischeck, value); } }

    /// <summary>
    /// 环境
    /// <summary>
    public string Environment1 {get { return  _DataModel.Environment1;} set { Set(ref _DataModel.Environment1, value); } }

    /// <summary>
    /// before invoking.
    /// <summary>
    public string Environment2 {get { return  _DataModel.Environment2;} set { Set(ref _DataModel.Environment2, value); } }

    /// <summary>
    /// 功能
    /// <summary>
    public string Funtion {get { return  _DataModel.Funtion;} set { Set(ref _DataModel.Funtion, value); } }

    /// <summary>
    /// 参数名称
    /// <summary>
    public string Name {get { return  _DataModel.Name;} set { Set(ref _DataModel.Name, value); } }

    /// <summary>
    /// 起始地址
    /// <summary>
    public string StartAddress {get { return  _DataModel.StartAddress;} set { Set(ref _DataModel.StartAddress, value); } }

    /// <summary>
    /// 结果倍率
    /// <summary>
    public string Ratio {get { return  _DataModel.Ratio;} set { Set(ref _DataModel.Ratio, value); } }

    /// <summary>
    /// 结果偏移
    /// <summary>
    public string Offset {get { return  _DataModel.Offset;} set { Set(ref _DataModel.Offset, value); } }

    /// <summary>
    /// 值范围
    /// <summary>
    public string Range {get { return  _DataModel.Range;} set { Set(ref _DataModel.Range, value); } }

    /// <summary>
    /// 小数位数
    /// <summary>
    public string MultiplyingPower {get { return  _DataModel.MultiplyingPower;} set { Set(ref _DataModel.MultiplyingPower, value); } }

    /// <summary>
    /// 数据类型
    /// <summary>
    public string Type {get { return  _DataModel.Type;} set { Set(ref _DataModel.Type, value); } }

    /// <summary>
    /// 起始位
    /// <summary>
    public string Startbit {get { return  _DataModel.Startbit;} set { Set(ref _DataModel.Startbit, value); } }

    /// <summary>
    /// 长度
    /// <summary>
    public string Count {get { return  _DataModel.Count;} set { Set(ref _DataModel.Count, value); } }

    /// <summary>
    /// 参数文件中定义的名称
    /// <summary>
    public string ParaName {get { return  _DataModel.ParaName;} set { Set(ref _DataModel.ParaName, value); } }

    /// <summary>
    /// 单位
    /// <summary>
    public string Unit {get { return  _DataModel.Unit;} set { Set(ref _DataModel.Unit, value); } }

    /// <summary>
    /// 英文翻译
    /// <summary>
    public string EnTitle {get { return  _DataModel.EnTitle;} set { Set(ref _DataModel.EnTitle, value); } }

    /// <summary>
    /// 备注
    /// <summary>
    public string Remark {get { return  _DataModel.Remark;} set { Set(ref _DataModel.Remark, value); } }

    /// <summary>
    /// 参数文件中定义的参数类型
    /// <summary>
    public string DataSource {get { return  _DataModel.DataSource;} set { Set(ref _DataModel.DataSource, value); } }

    /// <summary>
    /// 参数值（显示选中参数的参数）
    /// <summary>
    public string Value {get { return  _DataModel.Value;} set { Set(ref _DataModel.Value, value); } }

    /// <summary>
    /// 功能码（测试定义的）
    /// <summary>
    public string FuncCode {get { return  _DataModel.FuncCode;} set { Set(ref _DataModel.FuncCode, value); } }

    /// <summary>
    /// 指定参数范围为自动时使用，指定参数表左侧自动范围读取时使用
    /// <summary>
    public string SecGroupName {get { return  _DataModel.SecGroupName;} set { Set(ref _DataModel.SecGroupName, value); } }

    /// <summary>
    /// 指定参数范围为自动,指定参数列表时使用，主参数列表中参数名称
    /// <summary>
    public string SecGroupLeftTitleName {get { return  _DataModel.SecGroupLeftTitleName;} set { Set(ref _DataModel.SecGroupLeftTitleName, value); } }

    /// <summary>
    /// 当起始地址为自动时设定，起始地址的行数
    /// <summary>
    public string RowCount {get { return  _DataModel.RowCount;} set { Set(ref _DataModel.RowCount, value); } }

    /// <summary>
    /// 当起始地址为自动时设定，起始地址的列数
    /// <summary>
    public string ColCount {get { return  _DataModel.ColCount;} set { Set(ref _DataModel.ColCount, value); } }

    /// <summary>
    /// 是否带符号
    /// <summary>
    public string Signed {get { return  _DataModel.Signed;} set { Set(ref _DataModel.Signed, value); } }

    /// <summary>
    /// 上一次设置后返回的结果值(回读值)
    /// <summary>
    public string ReturnReadValue {get { return  _DataModel.ReturnReadValue;} set { Set(ref _DataModel.ReturnReadValue, value); } }

    /// <summary>
    /// 传感器使用：信息...返回的原始值
    /// <summary>
    public string Hex {get { return  _DataModel.Hex;} set { Set(ref _DataModel.Hex, value); } }

    /// <summary>
    /// 传感器使用：信息...返回的原始值
    /// <summary>
    public string ASCII {get { return  _DataModel.ASCII;} set { Set(ref _DataModel.ASCII, value); } }

    /// <summary>
    /// 传感器使用：信息...返回的原始值
    /// <summary>
    public string Binary {get { return  _DataModel.Binary;} set { Set(ref _DataModel.Binary, value); } }

    /// <summary>
    /// 发送时间
    /// <summary>
    public string SendTime {get { return  _DataModel.SendTime;} set { Set(ref _DataModel.SendTime, value); } }

    /// <summary>
    /// 响应返回的新值
    /// <summary>
    public string SetValue {get { return  _DataModel.SetValue;} set { Set(ref _DataModel.SetValue, value); } }

    /// <summary>
    /// 上一次写入的值
    /// <summary>
    public string OriginalValue {get { return  _DataModel.OriginalValue;} set { Set(ref _DataModel.OriginalValue, value); } }

    /// <summary>
    /// 获取返回值
    /// <summary>
    public Action<string> GetReturnValueAction {get { return  _DataModel.GetReturnValueAction;} set { Set(ref _DataModel.GetReturnValueAction, value); } }

    #endregion GeneralModelModel模型转换
    /// <summary>
    /// 接收到寄存器值时通知
    /// <summary>
    public Action<string> PropertityChangedAction;
    /// <summary>
    /// 自定义解析: (模型, 寄存器序号, 收到的寄存器, 地址, 功能码) -> 显示值
    /// <summary>
    public Func<VM_GeneralModelMVVMModel, int, List<int>, int, string, string> ToResolveAction;
    /// <summary>
    /// 清空值,每个属性值恢复到初始值,这个方法是为了绑定界面后清空界面值用
    /// <summary>
    public override void ClearValue(){
     base.ClearValue();
    Ischeck = false;
    Environment1 = null;
    Environment2 = null;
    Funtion = null;
    Name = null;
    StartAddress = null;
    Ratio = null;
    Offset = null;
    Range = null;
    MultiplyingPower = null;
    Type = null;
    Startbit = null;
    Count = null;
    ParaName = null;
    Unit = null;
    EnTitle = null;
    Remark = null;
    DataSource = null;
    Value = null;
    FuncCode = null;
    SecGroupName = null;
    SecGroupLeftTitleName = null;
    RowCount = null;
    ColCount = null;
    Signed = null;
    ReturnReadValue = null;
    Hex = null;
    ASCII = null;
    Binary = null;
    SendTime = null;
    SetValue = null;
    OriginalValue = null;
    GetReturnValueAction = null;
    }
    }
}
