// Parameter table classes of the parameter views (UC_ParameterSetting, UC_ParameterDgv, UC_EEPROMParameter):
// ParaFileFormatModel is one row of the parameter file (read by DataTableToList, so properties),
// ParameterInfoModel the address/menu index of a parameter, ParaDetailInfo one grid row with the value
// read from or set to the device. Missing from the first commit; members as those views use them.
using System.Collections.Generic;
using Renrano.Core;
using Renrano.Core.DataModel;

namespace ShineBus.Model
{
    /// <summary>
    /// 参数文件的一行
    /// </summary>
    public class ParaFileFormatModel
    {
        public string countryString { get; set; }
        public string FirstMenu { get; set; }
        public string FirstMenuEn { get; set; }
        public string SecMenu { get; set; }
        public string NewParaName { get; set; }
        public string En { get; set; }
        public string TW { get; set; }
        public string StartAdd { get; set; }
        public string Ratio { get; set; }
        public string Unit { get; set; }
        public string Range { get; set; }
        public string Signed { get; set; }
        public string DataType { get; set; }
        public string ParaDataSource { get; set; }
    }

    /// <summary>
    /// 参数的地址与菜单
    /// </summary>
    public class ParameterInfoModel
    {
        public string Paraname { get; set; }
        public string ParamChineseName { get; set; }
        public string ParamEnlishName { get; set; }
        public string Addr { get; set; }
        public string Remark { get; set; }
        public string FirstLevelMenu { get; set; }
        public string SecondLevelMenu { get; set; }
    }

    /// <summary>
    /// 参数表格的一行 (members that hold a cell value in the order the exports index them: 1 the name, 5 the value)
    /// </summary>
    public class ParaDetailInfo
    {
        public string ParaPropertyName { get; set; }
        public string ParaName { get; set; }
        public string ParamChineseName { get; set; }
        public string ParamEnlishName { get; set; }
        public string FirstMenuCn { get; set; }
        public string Value { get; set; }
        public string FirstMenuEn { get; set; }
        public string Country { get; set; }
        public string CN { get; set; }
        public string EN { get; set; }
        public string TW { get; set; }
        public string Addr { get; set; }
        public double Ratio { get; set; }
        public string Unite { get; set; }
        public string Max { get; set; }
        public string Signed { get; set; }
        public string Input { get; set; }
        public string RegisterValue { get; set; }
        public string Remark { get; set; }
        public string RTUrange { get; set; }
        public string RTURemark { get; set; }
        public string RTUOriginalValue { get; set; }
        public string ParaDataSource { get; set; }
        public List<DataSourceItem> DataSources { get; set; }
        public ReadType ParaDataType { get; set; }
        public bool IsAutoBegin { get; set; }
        public bool IsRead { get; set; }
    }
}
