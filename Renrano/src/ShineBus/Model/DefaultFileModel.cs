// DefaultFileModel and its view model DefaultFileModelMVVM (the form 003's UIHelpAttribute.CreateVM writes):
// one row of a parameter table that IUserControlCreate.ToInitial turns into controls. Missing from the
// first commit; members as the safety-parameter, time-setting and main-window code use them.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Renrano.Core.DataModel;
using Renrano.DuiHelpers.MVVM;

namespace ShineBus.Model
{
    /// <summary>
    /// 默认文件参数模型: 参数表(Excel)一行的寄存器定义与读到/要设置的值
    /// </summary>
    public class DefaultFileModel
    {
        /// <summary>
        /// Every string field starts as "" and the numbers and flags start at 0 or false, so a new
        /// model holds no null strings. Writing these fields directly raises no change
        /// notification; only the matching DefaultFileModelMVVM property setters go through Set.
        /// </summary>
        public string Environment1 = "";
        public string Environment2 = "";
        public string Funtion = "";
        public string En_Function = "";
        public string Name = "";
        public string PraName = "";
        public string EnTitle = "";
        public string StartAddress = "";
        public string Type = "";
        public int Count;
        public double Ratio;
        public string Unit = "";
        public string Remark = "";
        public string DataSource = "";
        public string Value = "";
        public string TempValue = "";
        public string FuncCode = "";
        public string SecGroupTitleName = "";
        public string SecGroupLeftTitleName = "";
        public string RowCount = "";
        public string ColCount = "";
        /// <summary>
        /// IsCheck, IsLasted and IndexControl are plain fields like the rest, and the view model
        /// wraps each one under the same name.
        /// </summary>
        public bool IsCheck;
        public bool IsLasted;
        public int IndexControl;
        /// <summary>
        /// 为真时该项参与设置
        /// </summary>
        public bool IsToSettinbg = false;
        /// <summary>
        /// 数据源(下拉项)的取得方法,键为 DataSource
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public Func<string, BindingList<DataSourceItemByStringIndex>> _FuncGetDatasource = null;
        /// <summary>
        /// 自定义解析: (模型, 寄存器序号, 收到的寄存器, 地址, 功能码) -> 显示值
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public Func<DefaultFileModelMVVM, int, List<int>, int, string, string> ToResolveAction = null;
    }
    /// <summary>
    /// 默认文件参数模型
    /// <summary>
    public class DefaultFileModelMVVM : ViewModelBase
    {
    /// <summary>
    /// 数据模型
    /// <summary>
    public DefaultFileModel _DataModel=null;
    /// <summary>
    /// 数据模型
    /// <summary>
    public override object DataModel
    {
    // The getter hands back the wrapped model itself. A caller that edits it bypasses the wrapper
    // properties and their notifications.
    get { return _DataModel; }
    set{
     // A null assignment is replaced by an empty model, so after any set through DataModel the
     // field is non-null and every wrapper getter can dereference it.
     if (value == null) { value = new DefaultFileModel(); }
    Set<DefaultFileModel>(ref _DataModel, (DefaultFileModel)value);
     // Every wrapper property reads through _DataModel, so swapping the model changes all of them
     // at once. One notification with an empty name, the INotifyPropertyChanged convention for
     // "all properties", covers them, and through the override below it also reaches
     // PropertityChangedAction with "".
     RaisePropertyChanged("");
    }
    }
    public DefaultFileModelMVVM()
    {
     // Starting with an empty model lets the wrapper getters work before DataModel is ever
     // assigned.
     _DataModel = new DefaultFileModel();
    }
    public DefaultFileModelMVVM(DefaultFileModel defaultfilemodel)
    {
     // The caller's instance is wrapped directly, not copied, so edits made through either side
     // show in the other. A null argument is kept as null here, unlike in the DataModel setter.
     _DataModel =defaultfilemodel;
    }
    #region DefaultFileModel模型转换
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
    /// En_Function
    /// <summary>
    public string En_Function {get { return  _DataModel.En_Function;} set { Set(ref _DataModel.En_Function, value); } }

    /// <summary>
    /// Name
    /// <summary>
    public string Name {get { return  _DataModel.Name;} set { Set(ref _DataModel.Name, value); } }

    /// <summary>
    /// PraName
    /// <summary>
    public string PraName {get { return  _DataModel.PraName;} set { Set(ref _DataModel.PraName, value); } }

    /// <summary>
    /// EnTitle
    /// <summary>
    public string EnTitle {get { return  _DataModel.EnTitle;} set { Set(ref _DataModel.EnTitle, value); } }

    /// <summary>
    /// StartAddress
    /// <summary>
    public string StartAddress {get { return  _DataModel.StartAddress;} set { Set(ref _DataModel.StartAddress, value); } }

    /// <summary>
    /// Type
    /// <summary>
    public string Type {get { return  _DataModel.Type;} set { Set(ref _DataModel.Type, value); } }

    /// <summary>
    /// Count
    /// <summary>
    public int Count {get { return  _DataModel.Count;} set { Set(ref _DataModel.Count, value); } }

    /// <summary>
    /// Ratio
    /// <summary>
    public double Ratio {get { return  _DataModel.Ratio;} set { Set(ref _DataModel.Ratio, value); } }

    /// <summary>
    /// Unit
    /// <summary>
    public string Unit {get { return  _DataModel.Unit;} set { Set(ref _DataModel.Unit, value); } }

    /// <summary>
    /// Remark
    /// <summary>
    public string Remark {get { return  _DataModel.Remark;} set { Set(ref _DataModel.Remark, value); } }

    /// <summary>
    /// DataSource
    /// <summary>
    public string DataSource {get { return  _DataModel.DataSource;} set { Set(ref _DataModel.DataSource, value); } }

    /// <summary>
    /// Value
    /// <summary>
    public string Value {get { return  _DataModel.Value;} set { Set(ref _DataModel.Value, value); } }

    /// <summary>
    /// TempValue
    /// <summary>
    public string TempValue {get { return  _DataModel.TempValue;} set { Set(ref _DataModel.TempValue, value); } }

    /// <summary>
    /// FuncCode
    /// <summary>
    public string FuncCode {get { return  _DataModel.FuncCode;} set { Set(ref _DataModel.FuncCode, value); } }

    /// <summary>
    /// SecGroupTitleName
    /// <summary>
    public string SecGroupTitleName {get { return  _DataModel.SecGroupTitleName;} set { Set(ref _DataModel.SecGroupTitleName, value); } }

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
    /// IsCheck
    /// <summary>
    public bool IsCheck {get { return  _DataModel.IsCheck;} set { Set(ref _DataModel.IsCheck, value); } }

    /// <summary>
    /// IsLasted
    /// <summary>
    public bool IsLasted {get { return  _DataModel.IsLasted;} set { Set(ref _DataModel.IsLasted, value); } }

    /// <summary>
    /// IndexControl
    /// <summary>
    public int IndexControl {get { return  _DataModel.IndexControl;} set { Set(ref _DataModel.IndexControl, value); } }

    #endregion DefaultFileModel模型转换
    /// <summary>
    /// 清空值,每个属性值恢复到初始值,这个方法是为了绑定界面后清空界面值用
    /// <summary>
    public override void ClearValue(){
     // ClearValue runs the base reset first and then resets each property through its wrapper
     // setter rather than through the field, so every reset passes through Set. Strings end up
     // null, not the "" that a new model starts with, so code reading them after a clear must
     // accept null.
     base.ClearValue();
    Environment1 = null;
    Environment2 = null;
    Funtion = null;
    En_Function = null;
    Name = null;
    PraName = null;
    EnTitle = null;
    StartAddress = null;
    Type = null;
    // Numbers go back to 0 and flags to false, the same values a new model has.
    Count = 0;
    Ratio = 0;
    Unit = null;
    Remark = null;
    DataSource = null;
    Value = null;
    TempValue = null;
    FuncCode = null;
    SecGroupTitleName = null;
    SecGroupLeftTitleName = null;
    RowCount = null;
    ColCount = null;
    IsCheck = false;
    IsLasted = false;
    // This method leaves IsToSettinbg, ToResolveAction, FuncGetDatasource and the delegate fields
    // below untouched, so a cleared row keeps its handlers and setting flag.
    IndexControl = 0;
    }
    #region 调用方使用的成员
    /// <summary>
    /// Both delegate types take the view model itself, so a handler can read any wrapped field of
    /// the row. They return their results directly rather than as a Task.
    /// </summary>
    public delegate DefaultFileModelMVVM MyAsyncMethodDelegate(DefaultFileModelMVVM defaultFileModelMVVM);
    /// <summary>
    /// For SetAction, the returned list is the text the caller writes; an empty list means there is
    /// nothing to send.
    /// </summary>
    public delegate List<string> MyAsyncMethodDelegateSet(DefaultFileModelMVVM defaultFileModelMVVM);
    /// <summary>
    /// 读到值后调用的解析方法
    /// <summary>
    [Newtonsoft.Json.JsonIgnore]
    public MyAsyncMethodDelegate Resolvection;
    /// <summary>
    /// 设置前调用的方法,返回要写的值
    /// <summary>
    [Newtonsoft.Json.JsonIgnore]
    public MyAsyncMethodDelegateSet SetAction;
    /// <summary>
    /// 值改变时通知
    /// <summary>
    [Newtonsoft.Json.JsonIgnore]
    public Action<string> PropertityChangedAction;
    /// <summary>
    /// Every RaisePropertyChanged call on this view model, including the empty-name one from the
    /// DataModel setter, runs the base notification first and then PropertityChangedAction with the
    /// same name. A null action is skipped.
    /// </summary>
    public override void RaisePropertyChanged(string propertyName = null) { base.RaisePropertyChanged(propertyName); PropertityChangedAction?.Invoke(propertyName); }
    /// <summary>
    /// The data-source function is stored on the wrapped model rather than on the view model.
    /// Assigning a new DataModel therefore swaps in that model's function, and a null assignment
    /// leaves it null until set again.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    public Func<string, BindingList<DataSourceItemByStringIndex>> FuncGetDatasource { get { return _DataModel._FuncGetDatasource; } set { _DataModel._FuncGetDatasource = value; } }
    #endregion
    }
}
