// CSVFileModel (one row of a register table: group, name, address, ratio, type, count, property name,
// unit, English title, remark) and its view model CSVFileFormatModel in the form 003's
// UIHelpAttribute.CreateVM writes. Missing from the first commit; members as the BDC/BM/PM views,
// the resolve helpers and AutoCal use them.
using System;
using System.Collections.Generic;
using Renrano.DuiHelpers.MVVM;

namespace ShineBus.Model
{
    /// <summary>
    /// 寄存器表的一行
    /// </summary>
    public class CSVFileModel
    {
        public string Funtion = "";
        public string Name = "";
        public string StartAddress = "";
        public double Ratio;
        public string Type = "";
        public int Count;
        public string PraName = "";
        public string Unit = "";
        public string EnTitle = "";
        public string Remark = "";
    }
    /// <summary>
    /// 寄存器表的一行
    /// <summary>
    public class CSVFileFormatModel : ViewModelBase
    {
    /// <summary>
    /// 数据模型
    /// <summary>
    public CSVFileModel _DataModel=null;
    /// <summary>
    /// 数据模型
    /// <summary>
    public override object DataModel
    {
    get { return _DataModel; }
    set{
     if (value == null) { value = new CSVFileModel(); }
    Set<CSVFileModel>(ref _DataModel, (CSVFileModel)value);
     RaisePropertyChanged("");
    }
    }
    public CSVFileFormatModel()
    {
     _DataModel = new CSVFileModel();
    }
    public CSVFileFormatModel(CSVFileModel csvfilemodel)
    {
     _DataModel =csvfilemodel;
    }
    #region CSVFileModel模型转换
    /// <summary>
    /// Funtion
    /// <summary>
    public string Funtion {get { return  _DataModel.Funtion;} set { Set(ref _DataModel.Funtion, value); } }

    /// <summary>
    /// Name
    /// <summary>
    public string Name {get { return  _DataModel.Name;} set { Set(ref _DataModel.Name, value); } }

    /// <summary>
    /// StartAddress
    /// <summary>
    public string StartAddress {get { return  _DataModel.StartAddress;} set { Set(ref _DataModel.StartAddress, value); } }

    /// <summary>
    /// Ratio
    /// <summary>
    public double Ratio {get { return  _DataModel.Ratio;} set { Set(ref _DataModel.Ratio, value); } }

    /// <summary>
    /// Type
    /// <summary>
    public string Type {get { return  _DataModel.Type;} set { Set(ref _DataModel.Type, value); } }

    /// <summary>
    /// Count
    /// <summary>
    public int Count {get { return  _DataModel.Count;} set { Set(ref _DataModel.Count, value); } }

    /// <summary>
    /// PraName
    /// <summary>
    public string PraName {get { return  _DataModel.PraName;} set { Set(ref _DataModel.PraName, value); } }

    /// <summary>
    /// Unit
    /// <summary>
    public string Unit {get { return  _DataModel.Unit;} set { Set(ref _DataModel.Unit, value); } }

    /// <summary>
    /// EnTitle
    /// <summary>
    public string EnTitle {get { return  _DataModel.EnTitle;} set { Set(ref _DataModel.EnTitle, value); } }

    /// <summary>
    /// Remark
    /// <summary>
    public string Remark {get { return  _DataModel.Remark;} set { Set(ref _DataModel.Remark, value); } }

    #endregion CSVFileModel模型转换
    /// <summary>
    /// 清空值,每个属性值恢复到初始值,这个方法是为了绑定界面后清空界面值用
    /// <summary>
    public override void ClearValue(){
     base.ClearValue();
    Funtion = null;
    Name = null;
    StartAddress = null;
    Ratio = 0;
    Type = null;
    Count = 0;
    PraName = null;
    Unit = null;
    EnTitle = null;
    Remark = null;
    }
    }
}
