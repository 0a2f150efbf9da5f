// BMModel (one battery module: address, mode, serial numbers, versions, fault number) and its view model
// VM_BMModel in the form 003's UIHelpAttribute.CreateVM writes. Missing from the first commit; the
// members are the ones the BDC views and AutoCal read and set by name.
using System;
using System.Collections.Generic;
using Renrano.DuiHelpers.MVVM;

namespace ShineBus.Model
{
    /// <summary>
    /// 电池模块信息
    /// </summary>
    public class BMModel
    {
        public string AdrresNow = "";
        public string BMMode = "";
        public string BMSequence = "";
        public string BMVersion = "";
        public string BMSoftSequence = "";
        public string BMSoftVersion = "";
        public string ErrorNum = "";
    }
    /// <summary>
    /// 电池模块信息
    /// <summary>
    public class VM_BMModel : ViewModelBase
    {
    /// <summary>
    /// 数据模型
    /// <summary>
    public BMModel _DataModel=null;
    /// <summary>
    /// 数据模型
    /// <summary>
    public override object DataModel
    {
    get { return _DataModel; }
    set{
     if (value == null) { value = new BMModel(); }
    Set<BMModel>(ref _DataModel, (BMModel)value);
     RaisePropertyChanged("");
    }
    }
    public VM_BMModel()
    {
     _DataModel = new BMModel();
    }
    public VM_BMModel(BMModel bmmodel)
    {
     _DataModel =bmmodel;
    }
    #region BMModel模型转换
    /// <summary>
    /// AdrresNow
    /// <summary>
    public string AdrresNow {get { return  _DataModel.AdrresNow;} set { Set(ref _DataModel.AdrresNow, value); } }

    /// <summary>
    /// BMMode
    /// <summary>
    public string BMMode {get { return  _DataModel.BMMode;} set { Set(ref _DataModel.BMMode, value); } }

    /// <summary>
    /// BMSequence
    /// <summary>
    public string BMSequence {get { return  _DataModel.BMSequence;} set { Set(ref _DataModel.BMSequence, value); } }

    /// <summary>
    /// BMVersion
    /// <summary>
    public string BMVersion {get { return  _DataModel.BMVersion;} set { Set(ref _DataModel.BMVersion, value); } }

    /// <summary>
    /// BMSoftSequence
    /// <summary>
    public string BMSoftSequence {get { return  _DataModel.BMSoftSequence;} set { Set(ref _DataModel.BMSoftSequence, value); } }

    /// <summary>
    /// BMSoftVersion
    /// <summary>
    public string BMSoftVersion {get { return  _DataModel.BMSoftVersion;} set { Set(ref _DataModel.BMSoftVersion, value); } }

    /// <summary>
    /// ErrorNum
    /// <summary>
    public string ErrorNum {get { return  _DataModel.ErrorNum;} set { Set(ref _DataModel.ErrorNum, value); } }

    #endregion BMModel模型转换
    /// <summary>
    /// 清空值,每个属性值恢复到初始值,这个方法是为了绑定界面后清空界面值用
    /// <summary>
    public override void ClearValue(){
     base.ClearValue();
    AdrresNow = null;
    BMMode = null;
    BMSequence = null;
    BMVersion = null;
    BMSoftSequence = null;
    BMSoftVersion = null;
    ErrorNum = null;
    }
    }
}
