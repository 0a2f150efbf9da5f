/*
 * Holds one parameter-table row as plain public fields. Text attributes default to empty strings,
 * while Index, Max and Min are numeric and start at zero. Because these are fields rather than
 * properties, assigning one runs no code and raises no change notification of its own, even though
 * the class derives from ViewModelBase.
 */
using Renrano.Core;
using Renrano.DuiHelpers.MVVM;
using System;

namespace ShineBus.Model
{
    public class DeviceParaInfoIndexModel : ViewModelBase
    {
        public string DeviceType = "";
        public string Value = "";
        public string TagString = "";
        public string TagRemark = "";
        public string Visible = "";
        public string TagTitleRemark = "";
        public string Title = "";
        public string ParaName = "";
        public string StartAdd = "";
        public int Index = 0;
        public string GroupName = "";
        public string Count = "";
        public string DataType = "";
        public string En = "";
        public string FCode = "";
        public string TW = "";
        public string Ratio = "";
        public string Unit = "";
        public string Range = "";
        public string ParaDataSource = "";
        public string Tips = "";
        public string DefValue = "";
        public double Max = 0;
        public double Min = 0;
        public string Length = "";
        public string ctrlType = "";
        public string lang = "";
        public string Group = "";
        public string DefaultPrint = "";
    }
}
