// DuiHelperParaSetting / DuiHelperParaSettingExtension: the stores of the custom and dry-contact parameter
// tables (groups of rows by type name, saved as JSON). Missing from the first commit; both are 004's
// DuiHelperSetting<T> store over their row types.
using System.Collections.Generic;
using Renrano.DuiHelpers;
using Renrano.Shinebus.Model;

namespace ShineBus.Model
{
    /// <summary>
    /// 干接点参数设置存储(文件由调用方指定)
    /// </summary>
    public class DuiHelperParaSettingExtension : DuiHelperSetting<VM_CustomParaSettingExtension>
    {
        public DuiHelperParaSettingExtension() : base(@"ParaSettingExtension.dat") { }
    }

    /// <summary>
    /// 自定义参数设置存储
    /// </summary>
    public static class DuiHelperParaSetting
    {
        private static readonly DuiHelperSetting<CustomParaSetting> store = new DuiHelperSetting<CustomParaSetting>(@"ParaSetting.dat");

        public static string SettingFilePath { get { return store.SettingFilePath; } set { store.SettingFilePath = value; } }
        public static List<CustomParaSetting> GetDataType(string typename) => store.GetDataType(typename);
        public static List<string> GetTypeList() => store.GetTypeList();
        public static bool AddDataType(string typename, List<CustomParaSetting> dataSettings) => store.AddDataType(typename, dataSettings);
        public static bool UpdateDataTypeItem(string typename, CustomParaSetting item) => store.UpdateDataTypeItem(typename, item);
        public static bool InsertDataTypeItem(string typename, CustomParaSetting item, int index) => store.InsertDataTypeItem(typename, item, index);
        public static bool RemoveDataTypeItem(string typename, CustomParaSetting item) => store.RemoveDataTypeItem(typename, item);
        public static void RemoveDataType(string typename) => store.RemoveDataType(typename);
        public static bool LoadSetting(string strPath = null) => store.LoadSetting(strPath);
        public static bool SaveSetting(string strPath = null) => store.SaveSetting(strPath);
    }
}
