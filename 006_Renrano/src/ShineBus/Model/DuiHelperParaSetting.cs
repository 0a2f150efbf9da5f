// DuiHelperParaSetting / DuiHelperParaSettingExtension: the stores of the custom and dry-contact parameter
// tables (groups of rows by type name, saved as JSON). Missing from the first commit. Both keep the rules of
// 004's DuiHelperSetting (live group lists, null for an unknown group, load on first use, save reloads the
// written file) through one generic store, DuiHelperSettingStore<T>, with 004's JSON and file helpers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Renrano.DuiHelpers;
using Renrano.Shinebus.Model;

namespace ShineBus.Model
{
    /// <summary>
    /// 按类型名分组的设置存储(同 DuiHelperSetting 的规则)
    /// </summary>
    public class DuiHelperSettingStore<T>
    {
        /// <summary>
        /// 文件路径
        /// </summary>
        public string SettingFilePath;
        /// <summary>
        /// 数据存储
        /// </summary>
        public Dictionary<string, List<T>> SettingDs;

        public DuiHelperSettingStore(string settingFilePath)
        {
            SettingFilePath = settingFilePath;
        }

        /// <summary>
        /// 按类型获取集合(返回存储中的列表本身)
        /// </summary>
        public List<T> GetDataType(string typename)
        {
            if (typename == null) return null;
            if (SettingDs == null) LoadSetting();
            if (!SettingDs.ContainsKey(typename)) return null;
            if (SettingDs[typename] == null) SettingDs[typename] = new List<T>();
            return SettingDs[typename];
        }

        /// <summary>
        /// 获取类型列表
        /// </summary>
        public List<string> GetTypeList()
        {
            if (SettingDs == null) LoadSetting();
            return SettingDs.Keys.ToList();
        }

        /// <summary>
        /// 新增或是修改键值集合
        /// </summary>
        public bool AddDataType(string typename, List<T> dataSettings)
        {
            if (SettingDs == null) LoadSetting();
            SettingDs[typename] = dataSettings;
            return true;
        }

        /// <summary>
        /// 新增一项(已在组中则不变)
        /// </summary>
        public bool UpdateDataTypeItem(string typename, T item)
        {
            var list = GetDataType(typename);
            if (list == null || list.Contains(item)) return false;
            list.Add(item);
            return true;
        }

        /// <summary>
        /// 插入一项
        /// </summary>
        public bool InsertDataTypeItem(string typename, T item, int index)
        {
            var list = GetDataType(typename);
            if (list == null || list.Contains(item)) return false;
            list.Insert(index, item);
            return true;
        }

        /// <summary>
        /// 移除一项
        /// </summary>
        public bool RemoveDataTypeItem(string typename, T item)
        {
            var list = GetDataType(typename);
            return list != null && list.Remove(item);
        }

        /// <summary>
        /// 移除类型
        /// </summary>
        public void RemoveDataType(string typename)
        {
            if (SettingDs == null) LoadSetting();
            if (typename != null) SettingDs.Remove(typename);
        }

        /// <summary>
        /// 加载
        /// </summary>
        public bool LoadSetting(string strPath = null)
        {
            bool result = false;
            try
            {
                if (string.IsNullOrEmpty(strPath)) strPath = SettingFilePath;
                if (File.Exists(strPath))
                {
                    SettingDs = DuiHelperJson.JsonToObject<Dictionary<string, List<T>>>(File.ReadAllText(strPath));
                    result = true;
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.Error);
            }
            if (SettingDs == null) SettingDs = new Dictionary<string, List<T>>();
            return result;
        }

        /// <summary>
        /// 保存
        /// </summary>
        public bool SaveSetting(string strPath = null)
        {
            bool result = false;
            try
            {
                if (string.IsNullOrEmpty(strPath)) strPath = SettingFilePath;
                var str = JsonConvert.SerializeObject(SettingDs);
                if (!string.IsNullOrEmpty(str))
                    result = DuiHelperFile.SaveFile(str, strPath);
                LoadSetting(strPath);
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.Error);
            }
            return result;
        }
    }

    /// <summary>
    /// 干接点参数设置存储(文件由调用方指定)
    /// </summary>
    public class DuiHelperParaSettingExtension : DuiHelperSettingStore<VM_CustomParaSettingExtension>
    {
        public DuiHelperParaSettingExtension() : base(@"ParaSettingExtension.dat") { }
    }

    /// <summary>
    /// 自定义参数设置存储
    /// </summary>
    public static class DuiHelperParaSetting
    {
        private static readonly DuiHelperSettingStore<CustomParaSetting> store = new DuiHelperSettingStore<CustomParaSetting>(@"ParaSetting.dat");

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
