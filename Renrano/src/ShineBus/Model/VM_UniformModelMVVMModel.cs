// VM_UniformModelMVVMModel: the view model of one register definition (UniformModelModel), in the form
// 003's UIHelpAttribute.CreateVM writes VM_ classes (each field wrapped), plus the members its callers
// (screens, AutoCal, the safety detection view) use beside the wrapped fields. Missing from the first commit.
using System;
using System.Collections.Generic;
using Renrano.DuiHelpers.MVVM;

namespace ShineBus.Model
{
    /// <summary>
    /// 寄存器参数模型
    /// <summary>
    public class VM_UniformModelMVVMModel : ViewModelBase
    {
    // The custom message grid's columns come first, in its order: UC_CustomSendMessage exports the
    // list by property position and imports a sheet by column position.
    /// <summary>
    /// 功能码: the byte the hex text FuncCode holds (the register table's and the AutoCal rows' column); 0 when it holds none
    /// <summary>
    public byte Funcode { get => byte.TryParse(FuncCode?.Trim(), System.Globalization.NumberStyles.HexNumber, null, out byte code) ? code : (byte)0; set => FuncCode = value == 0 ? "" : value.ToString("X"); }

    /// <summary>
    /// Name
    /// <summary>
    public string Name {get { return  _DataModel.Name;} set { Set(ref _DataModel.Name, value); } }

    /// <summary> 数据类型: the register's Type </summary>
    public string DataType { get => Type; set => Type = value; }

    /// <summary>
    /// Ratio
    /// <summary>
    public string Ratio {get { return  _DataModel.Ratio;} set { Set(ref _DataModel.Ratio, value); } }

    /// <summary> 地址: the register's StartAddress </summary>
    public string Address { get => StartAddress; set => StartAddress = value; }

    /// <summary>
    /// Count
    /// <summary>
    public string Count {get { return  _DataModel.Count;} set { Set(ref _DataModel.Count, value); } }

    /// <summary>
    /// Value
    /// <summary>
    public string Value {get { return  _DataModel.Value;} set { Set(ref _DataModel.Value, value); } }

    /// <summary>
    /// SetValue
    /// <summary>
    public string SetValue {get { return  _DataModel.SetValue;} set { Set(ref _DataModel.SetValue, value); } }

    /// <summary>
    /// Remark
    /// <summary>
    public string Remark {get { return  _DataModel.Remark;} set { Set(ref _DataModel.Remark, value); } }

    public bool IsExecute { get; set; }

    /// <summary>
    /// 数据模型
    /// <summary>
    public UniformModelModel _DataModel=null;
    /// <summary>
    /// 数据模型
    /// <summary>
    public override object DataModel
    {
    get { return _DataModel; }
    set{
     if (value == null) { value = new UniformModelModel(); }
    Set<UniformModelModel>(ref _DataModel, (UniformModelModel)value);
     RaisePropertyChanged("");
    }
    }
    public VM_UniformModelMVVMModel()
    {
     _DataModel = new UniformModelModel();
    }
    public VM_UniformModelMVVMModel(UniformModelModel uniformmodelmodel)
    {
     _DataModel =uniformmodelmodel;
    }
    #region UniformModelModel模型转换
    /// <summary>
    /// Environment1
    /// <summary>
    public string Environment1 {get { return  _DataModel.Environment1;} set { Set(ref _DataModel.Environment1, value); } }

    /// <summary>
    /// Environment2
    /// <summary>
    public string Environment2 {get { return  _DataModel.Environment2;} set { Set(ref _DataModel.Environment2, value); } }

    /// <summary>
    /// Funtion
    /// <summary>
    public string Funtion {get { return  _DataModel.Funtion;} set { Set(ref _DataModel.Funtion, value); } }

    /// <summary>
    /// ValueTitle
    /// <summary>
    public string ValueTitle {get { return  _DataModel.ValueTitle;} set { Set(ref _DataModel.ValueTitle, value); } }

    /// <summary>
    /// StartAddress
    /// <summary>
    public string StartAddress {get { return  _DataModel.StartAddress;} set { Set(ref _DataModel.StartAddress, value); } }

    /// <summary>
    /// Type
    /// <summary>
    public string Type {get { return  _DataModel.Type;} set { Set(ref _DataModel.Type, value); } }

    /// <summary>
    /// IsSetReceiveOK
    /// <summary>
    public string IsSetReceiveOK {get { return  _DataModel.IsSetReceiveOK;} set { Set(ref _DataModel.IsSetReceiveOK, value); } }

    /// <summary>
    /// Startbit
    /// <summary>
    public string Startbit {get { return  _DataModel.Startbit;} set { Set(ref _DataModel.Startbit, value); } }

    /// <summary>
    /// ParaName
    /// <summary>
    public string ParaName {get { return  _DataModel.ParaName;} set { Set(ref _DataModel.ParaName, value); } }

    /// <summary>
    /// Unit
    /// <summary>
    public string Unit {get { return  _DataModel.Unit;} set { Set(ref _DataModel.Unit, value); } }

    /// <summary>
    /// EnTitle
    /// <summary>
    public string EnTitle {get { return  _DataModel.EnTitle;} set { Set(ref _DataModel.EnTitle, value); } }

    /// <summary>
    /// CustomRange
    /// <summary>
    public string CustomRange {get { return  _DataModel.CustomRange;} set { Set(ref _DataModel.CustomRange, value); } }

    /// <summary>
    /// Range
    /// <summary>
    public string Range {get { return  _DataModel.Range;} set { Set(ref _DataModel.Range, value); } }

    /// <summary>
    /// DataSource
    /// <summary>
    public string DataSource {get { return  _DataModel.DataSource;} set { Set(ref _DataModel.DataSource, value); } }

    /// <summary>
    /// Ischeck
    /// <summary>
    public bool Ischeck {get { return  _DataModel.Ischeck;} set { Set(ref _DataModel.Ischeck, value); } }

    /// <summary>
    /// SendTime
    /// <summary>
    public string SendTime {get { return  _DataModel.SendTime;} set { Set(ref _DataModel.SendTime, value); } }

    /// <summary>
    /// FuncCode
    /// <summary>
    public string FuncCode {get { return  _DataModel.FuncCode;} set { Set(ref _DataModel.FuncCode, value); } }

    /// <summary>
    /// OriginalValue
    /// <summary>
    public string OriginalValue {get { return  _DataModel.OriginalValue;} set { Set(ref _DataModel.OriginalValue, value); } }

    /// <summary>
    /// ReturnReadValue
    /// <summary>
    public string ReturnReadValue {get { return  _DataModel.ReturnReadValue;} set { Set(ref _DataModel.ReturnReadValue, value); } }

    /// <summary>
    /// ReturnUshorListValue
    /// <summary>
    public List<ushort> ReturnUshorListValue {get { return  _DataModel.ReturnUshorListValue;} set { Set(ref _DataModel.ReturnUshorListValue, value); } }

    /// <summary>
    /// Hex
    /// <summary>
    public string Hex {get { return  _DataModel.Hex;} set { Set(ref _DataModel.Hex, value); } }

    /// <summary>
    /// ASCII
    /// <summary>
    public string ASCII {get { return  _DataModel.ASCII;} set { Set(ref _DataModel.ASCII, value); } }

    /// <summary>
    /// Binary
    /// <summary>
    public string Binary {get { return  _DataModel.Binary;} set { Set(ref _DataModel.Binary, value); } }

    /// <summary>
    /// ValueShort
    /// <summary>
    public string ValueShort {get { return  _DataModel.ValueShort;} set { Set(ref _DataModel.ValueShort, value); } }

    /// <summary>
    /// Offset
    /// <summary>
    public string Offset {get { return  _DataModel.Offset;} set { Set(ref _DataModel.Offset, value); } }

    /// <summary>
    /// SecGroupName
    /// <summary>
    public string SecGroupName {get { return  _DataModel.SecGroupName;} set { Set(ref _DataModel.SecGroupName, value); } }

    /// <summary>
    /// multiplyingPower
    /// <summary>
    public string multiplyingPower {get { return  _DataModel.multiplyingPower;} set { Set(ref _DataModel.multiplyingPower, value); } }

    /// <summary>
    /// RawValue
    /// <summary>
    public string RawValue {get { return  _DataModel.RawValue;} set { Set(ref _DataModel.RawValue, value); } }

    /// <summary>
    /// SecGroupLeftTitleName
    /// <summary>
    public string SecGroupLeftTitleName {get { return  _DataModel.SecGroupLeftTitleName;} set { Set(ref _DataModel.SecGroupLeftTitleName, value); } }

    /// <summary>
    /// RowCount
    /// <summary>
    public string RowCount {get { return  _DataModel.RowCount;} set { Set(ref _DataModel.RowCount, value); } }

    /// <summary>
    /// ColCount
    /// <summary>
    public string ColCount {get { return  _DataModel.ColCount;} set { Set(ref _DataModel.ColCount, value); } }

    /// <summary>
    /// GetReturnValueAction
    /// <summary>
    public Action<string> GetReturnValueAction {get { return  _DataModel.GetReturnValueAction;} set { Set(ref _DataModel.GetReturnValueAction, value); } }

    /// <summary>
    /// Signed
    /// <summary>
    public string Signed {get { return  _DataModel.Signed;} set { Set(ref _DataModel.Signed, value); } }

    #endregion UniformModelModel模型转换
    /// <summary>
    /// 清空值,每个属性值恢复到初始值,这个方法是为了绑定界面后清空界面值用
    /// <summary>
    public override void ClearValue(){
     base.ClearValue();
    Environment1 = null;
    Environment2 = null;
    Funtion = null;
    Name = null;
    ValueTitle = null;
    StartAddress = null;
    Ratio = null;
    Type = null;
    IsSetReceiveOK = null;
    Startbit = null;
    Count = null;
    ParaName = null;
    Unit = null;
    EnTitle = null;
    Remark = null;
    CustomRange = null;
    Range = null;
    DataSource = null;
    Ischeck = false;
    Value = null;
    SendTime = null;
    FuncCode = null;
    OriginalValue = null;
    ReturnReadValue = null;
    ReturnUshorListValue = null;
    Hex = null;
    ASCII = null;
    Binary = null;
    ValueShort = null;
    Offset = null;
    SecGroupName = null;
    SetValue = null;
    multiplyingPower = null;
    RawValue = null;
    SecGroupLeftTitleName = null;
    RowCount = null;
    ColCount = null;
    GetReturnValueAction = null;
    Signed = null;
    }
    #region 调用方使用的成员
    /// <summary> The slave address: the AutoCal rows keep it in ColCount (ResolveReceivedArrayData matches it there). </summary>
    public string SlaveAddress { get => ColCount; set => ColCount = value; }
    public string BMS_Or_PCS { get; set; } = "";
    /// <summary> The table the register belongs to: SecGroupName (the register table's sheet, a row's variable_mapping_table). </summary>
    public string NameOfCode { get => SecGroupName; set => SecGroupName = value; }
    /// <summary> The variable's name: Name (the register table's column, a row's variable_name). </summary>
    public string VariableName { get => Name; set => Name = value; }
    public List<byte> SendData { get; set; } = new List<byte>();
    public List<ushort> ushortsReceiveData { get; set; } = new List<ushort>();
    public Renrano.Shinebus.UI.AutoCal.VM_AutoUConfigueModel vM_AutoUConfigueModel { get; set; }
    /// <summary>
    /// 接收到寄存器值时通知
    /// <summary>
    public Action<string> PropertityChangedAction;
    /// <summary>
    /// 自定义解析: (模型, 寄存器序号, 收到的寄存器, 地址, 功能码) -> 显示值
    /// <summary>
    public Func<VM_UniformModelMVVMModel, int, List<int>, int, string, string> ToResolveAction;
    #endregion
    }
}
