// ChineseNameWithEnglishName: one row of a protocol sheet of BatteryDataPortConfigurationTable.xlsx
// (read with DuiHelperConvert.DataTableToList, by column name). Missing from the first commit;
// written from its callers (Frm_MainForm, UC_ShinebusCANView).
namespace Renrano.ThirdPartAssistantProcess.Renrano.ChuangXinCAN
{
    public class ChineseNameWithEnglishName
    {
        public string DeviceName { get; set; }
        public string SymName { get; set; }
        public string ProtocolName { get; set; }
    }
}
