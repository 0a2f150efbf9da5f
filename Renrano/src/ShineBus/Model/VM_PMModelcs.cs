// PMModelcs (one power module: state, versions, serial numbers, faults, warnings, BCU words, CV voltage,
// LLC current) and its view model VM_PMModelcs in the form 003's UIHelpAttribute.CreateVM writes.
// Missing from the first commit; PMModelUniform derives from it.
using System;
using System.Collections.Generic;
using Renrano.DuiHelpers.MVVM;

namespace ShineBus.Model
{
    /// <summary>
    /// 功率模块信息
    /// </summary>
    public class PMModelcs
    {
        public string Address = "";
        public string Status = "";
        public string Version = "";
        public string DSPVersion = "";
        public string MVersion = "";
        public string MNum = "";
        public string EMVersion = "";
        public string EMNum = "";
        public string ErrorMain = "";
        public string ErrorChild = "";
        public string WarnMain = "";
        public string WarnChild = "";
        public string BCUWarn1 = "";
        public string BCUWarn2 = "";
        public string BCUWarn3 = "";
        public string BCUError1 = "";
        public string BCUError2 = "";
        public string CVVoltage = "";
        public string LLCElectric = "";
    }
    /// <summary>
    /// 功率模块信息
    /// <summary>
    public class VM_PMModelcs : ViewModelBase
    {
    /// <summary>
    /// 数据模型
    /// <summary>
    public PMModelcs _DataModel=null;
    /// <summary>
    /// 数据模型
    /// <summary>
    public override object DataModel
    {
    get { return _DataModel; }
    set{
     if (value == null) { value = new PMModelcs(); }
    Set<PMModelcs>(ref _DataModel, (PMModelcs)value);
     RaisePropertyChanged("");
    }
    }
    public VM_PMModelcs()
    {
     _DataModel = new PMModelcs();
    }
    public VM_PMModelcs(PMModelcs pmmodelcs)
    {
     _DataModel =pmmodelcs;
    }
    #region PMModelcs模型转换
    /// <summary>
    /// Address
    /// <summary>
    public string Address {get { return  _DataModel.Address;} set { Set(ref _DataModel.Address, value); } }

    /// <summary>
    /// Status
    /// <summary>
    public string Status {get { return  _DataModel.Status;} set { Set(ref _DataModel.Status, value); } }

    /// <summary>
    /// Version
    /// <summary>
    public string Version {get { return  _DataModel.Version;} set { Set(ref _DataModel.Version, value); } }

    /// <summary>
    /// DSPVersion
    /// <summary>
    public string DSPVersion {get { return  _DataModel.DSPVersion;} set { Set(ref _DataModel.DSPVersion, value); } }

    /// <summary>
    /// MVersion
    /// <summary>
    public string MVersion {get { return  _DataModel.MVersion;} set { Set(ref _DataModel.MVersion, value); } }

    /// <summary>
    /// MNum
    /// <summary>
    public string MNum {get { return  _DataModel.MNum;} set { Set(ref _DataModel.MNum, value); } }

    /// <summary>
    /// EMVersion
    /// <summary>
    public string EMVersion {get { return  _DataModel.EMVersion;} set { Set(ref _DataModel.EMVersion, value); } }

    /// <summary>
    /// EMNum
    /// <summary>
    public string EMNum {get { return  _DataModel.EMNum;} set { Set(ref _DataModel.EMNum, value); } }

    /// <summary>
    /// ErrorMain
    /// <summary>
    public string ErrorMain {get { return  _DataModel.ErrorMain;} set { Set(ref _DataModel.ErrorMain, value); } }

    /// <summary>
    /// ErrorChild
    /// <summary>
    public string ErrorChild {get { return  _DataModel.ErrorChild;} set { Set(ref _DataModel.ErrorChild, value); } }

    /// <summary>
    /// WarnMain
    /// <summary>
    public string WarnMain {get { return  _DataModel.WarnMain;} set { Set(ref _DataModel.WarnMain, value); } }

    /// <summary>
    /// WarnChild
    /// <summary>
    public string WarnChild {get { return  _DataModel.WarnChild;} set { Set(ref _DataModel.WarnChild, value); } }

    /// <summary>
    /// BCUWarn1
    /// <summary>
    public string BCUWarn1 {get { return  _DataModel.BCUWarn1;} set { Set(ref _DataModel.BCUWarn1, value); } }

    /// <summary>
    /// BCUWarn2
    /// <summary>
    public string BCUWarn2 {get { return  _DataModel.BCUWarn2;} set { Set(ref _DataModel.BCUWarn2, value); } }

    /// <summary>
    /// BCUWarn3
    /// <summary>
    public string BCUWarn3 {get { return  _DataModel.BCUWarn3;} set { Set(ref _DataModel.BCUWarn3, value); } }

    /// <summary>
    /// BCUError1
    /// <summary>
    public string BCUError1 {get { return  _DataModel.BCUError1;} set { Set(ref _DataModel.BCUError1, value); } }

    /// <summary>
    /// BCUError2
    /// <summary>
    public string BCUError2 {get { return  _DataModel.BCUError2;} set { Set(ref _DataModel.BCUError2, value); } }

    /// <summary>
    /// CVVoltage
    /// <summary>
    public string CVVoltage {get { return  _DataModel.CVVoltage;} set { Set(ref _DataModel.CVVoltage, value); } }

    /// <summary>
    /// LLCElectric
    /// <summary>
    public string LLCElectric {get { return  _DataModel.LLCElectric;} set { Set(ref _DataModel.LLCElectric, value); } }

    #endregion PMModelcs模型转换
    /// <summary>
    /// 清空值,每个属性值恢复到初始值,这个方法是为了绑定界面后清空界面值用
    /// <summary>
    public override void ClearValue(){
     base.ClearValue();
    Address = null;
    Status = null;
    Version = null;
    DSPVersion = null;
    MVersion = null;
    MNum = null;
    EMVersion = null;
    EMNum = null;
    ErrorMain = null;
    ErrorChild = null;
    WarnMain = null;
    WarnChild = null;
    BCUWarn1 = null;
    BCUWarn2 = null;
    BCUWarn3 = null;
    BCUError1 = null;
    BCUError2 = null;
    CVVoltage = null;
    LLCElectric = null;
    }
    }
}
