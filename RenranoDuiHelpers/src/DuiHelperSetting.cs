/*
 * Holds application settings as a static dictionary from group name to a list of ModelSetting
 * rows, read from a JSON file on first access and handed out as live lists, so callers' adds and
 * edits change the in-memory store directly. Nothing reaches disk until SaveSetting serializes the
 * whole dictionary and reloads the written file, which replaces every list with fresh objects. The
 * SystemSetting group is also copied into a flat key/value cache read by GetSystemSetting;
 * SetSystemSetting updates both and saves at once. Reflection helpers turn a group into an object
 * by matching row keys to property names.
 */
using Renrano.DuiHelpers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Renrano.DuiHelpers
{
    /// <summary>
    /// 软件设置
    /// </summary>
    public class DuiHelperSetting
    {
        /// <summary>
        /// 变量
        /// </summary>
        private static readonly Dictionary<string, string> DicSetting = new Dictionary<string, string>();

        /// <summary>
        /// 文件路径
        /// </summary>
        public static string SettingFilePath = @"Setting.dat";

        /// <summary>
        /// 系统设置名称
        /// </summary>
        private static readonly string SystemSettingName = "SystemSetting";
        /// <summary>
        /// 系统数据存储
        /// </summary>
        public static Dictionary<string, List<ModelSetting>> SettingDs;

        /// <summary>
        /// When true, the next GetSystemSetting reloads the file before reading the cache, then
        /// clears this flag.
        /// </summary>
        private static bool IsHasNewSetting = false;

        /// <summary>
        /// 按类型获取ModelSetting集合
        /// </summary>
        public static List<ModelSetting> GetDataType(string typename)
        {
            // A null group name returns null without triggering a load.
            if (typename != null)
            {
                if (SettingDs == null)//如果为Null说明还没有加载
                {
                    LoadSetting();
                }
                // An unknown group gives null, not an empty list, so the item methods below do
                // nothing for it; AddDataType is what creates a group.
                if (SettingDs.ContainsKey(typename))
                {
                    // A group stored as JSON null is replaced by an empty list kept in the store,
                    // so the list returned is always the stored one and edits to it persist in
                    // memory.
                    if (SettingDs[typename] == null) SettingDs[typename] = new List<ModelSetting>();
                    return SettingDs[typename];
                }
                else return null;
            }
            else return null;
        }

        /// <summary>
        /// 获取一个复制类型对像
        /// </summary>
        public static object GetDataType(Type ty, string typename)
        {
            List<ModelSetting> Objs = GetDataType(typename);
            // ty needs a public parameterless constructor; properties with no matching row keep
            // their default values.
            var result = Activator.CreateInstance(ty);
            if (Objs != null && Objs.Count > 0)
            {
                foreach (var item in Objs)
                {
                    // Lookup is by exact, case-sensitive public property name; rows whose key
                    // names no property are skipped.
                    var prop = ty.GetProperty(item.Key);
                    if (prop != null)
                    {
                        // Chosen by the CLR type name of the property: a row with Key "Port" and
                        // Value "502" on an int property hits "Int32", and Convert.ToInt32 gives
                        // 502. Convert.ToBoolean accepts "True" or "False" in any case but throws
                        // on "1", and any conversion failure propagates to the caller. Every other
                        // type receives the stored string unchanged.
                        switch (prop.PropertyType.Name)
                        {
                            case "Single":
                                prop.SetValue(result, Convert.ToSingle(item.Value));
                                break;
                            case "Int16":
                                prop.SetValue(result, Convert.ToInt16(item.Value));
                                break;
                            case "Int":
                            case "Int32":
                                prop.SetValue(result, Convert.ToInt32(item.Value));
                                break;
                            case "Int64":
                                prop.SetValue(result, Convert.ToInt64(item.Value));
                                break;
                            case "Double":
                                prop.SetValue(result, Convert.ToDouble(item.Value));
                                break;

                            case "Boolean":
                                prop.SetValue(result, Convert.ToBoolean(item.Value));
                                break;

                            default:
                                prop.SetValue(result, item.Value);
                                break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 获取一个复制类型对像
        /// </summary>
        public static T GetDataType<T>(string typename)
        {
            // Same mapping as the Type overload above, with the instance cast to T on return.
            List<ModelSetting> Objs = GetDataType(typename);
            var ty = typeof(T);
            var result = Activator.CreateInstance(ty);
            if (Objs != null && Objs.Count > 0)
            {
                foreach (var item in Objs)
                {
                    var prop = ty.GetProperty(item.Key);
                    if (prop == null) continue;
                    switch (prop.PropertyType.Name)
                    {
                        case "Single":
                            prop.SetValue(result, Convert.ToSingle(item.Value));
                            break;
                        case "Int16":
                            prop.SetValue(result, Convert.ToInt16(item.Value));
                            break;
                        case "Int":
                        case "Int32":
                            prop.SetValue(result, Convert.ToInt32(item.Value));
                            break;
                        case "Int64":
                            prop.SetValue(result, Convert.ToInt64(item.Value));
                            break;
                        case "Double":
                            prop.SetValue(result, Convert.ToDouble(item.Value));
                            break;

                        case "Boolean":
                            prop.SetValue(result, Convert.ToBoolean(item.Value));
                            break;

                        default:
                            prop.SetValue(result, item.Value);
                            break;
                    }
                }
            }
            return (T)result;
        }

        /// <summary>
        /// Applies the same type-name conversion to one property of an existing object. field must
        /// name a public property of obj's runtime type; otherwise prop is null and reading
        /// PropertyType throws a NullReferenceException.
        /// </summary>
        public static void PropertySetVal(object obj, string field, object val)
        {
            Type ty = obj.GetType();
            PropertyInfo prop = ty.GetProperty(field);
            switch (prop.PropertyType.Name)
            {
                case "Single":
                    prop.SetValue(obj, Convert.ToSingle(val));
                    break;
                case "Int16":
                    prop.SetValue(obj, Convert.ToInt16(val));
                    break;
                case "Int":
                case "Int32":
                    prop.SetValue(obj, Convert.ToInt32(val));
                    break;
                case "Int64":
                    prop.SetValue(obj, Convert.ToInt64(val));
                    break;
                case "Double":
                    prop.SetValue(obj, Convert.ToDouble(val));
                    break;

                case "Boolean":
                    prop.SetValue(obj, Convert.ToBoolean(val));
                    break;

                default:
                    prop.SetValue(obj, val);
                    break;
            }
        }

        /// <summary>
        /// 获取类型列表
        /// </summary>
        public static List<string> GetTypeList()
        {
            if (SettingDs == null)//如果为Null说明还没有加载
            {
                LoadSetting();
            }
            // Returns a new list of the group names, so changing it does not touch the store.
            return SettingDs.Keys.ToList();
        }

        /// <summary>
        /// 新增或是修改键值集合
        /// </summary>
        public static bool AddDataType(string typename, List<ModelSetting> dataSettings)
        {
            var result = false;
            if (SettingDs == null)//如果为Null说明还没有加载
            {
                LoadSetting();
            }
            // Both branches store the given list itself, creating or replacing the group, so the
            // result is true whenever no exception occurs; a null typename throws from the
            // dictionary. Nothing is written to disk.
            if (!SettingDs.ContainsKey(typename))
            {
                SettingDs[typename] = dataSettings;
                result = true;
            }
            else
            {
                SettingDs[typename] = dataSettings;
                result = true;
            }
            return result;
        }

        /// <summary>
        /// 新增或是修改键值集合
        /// </summary>
        public static bool UpdateDataTypeItem(string typename, ModelSetting modelSetting)
        {
            var o = false;
            var o1 = GetDataType(typename);
            if (o1 != null)
            {
                // The entry is matched by Key only. Nothing is saved until SaveSetting.
                var item = o1.Find(m => m.Key == modelSetting.Key);
                if (item == null)
                {
                    o1.Add(modelSetting);
                    o = true;
                }
                else
                {
                    // Fields are copied onto the existing row instead of swapping in the argument,
                    // so other references to that row see the new values. The result is false only
                    // when the group does not exist.
                    item.CN = modelSetting.CN;
                    item.EN = modelSetting.EN;
                    item.Value = modelSetting.Value;
                    item.Key = modelSetting.Key;
                    o = true;
                }
            }
            return o;
        }

        /// <summary>
        /// 根据某一项查找
        /// </summary>
        public static (bool isFound, ModelSetting setting) GetModelSettingByKey(string typename, string strSearch)
        {
            var result = false;
            ModelSetting modelSetting = null;
            var o1 = GetDataType(typename);
            if (o1 != null)
            {
                // The search text may match either the row's Key or its Value; the first such row
                // in list order is returned.
                var item = o1.Find(m => m.Key == strSearch || m.Value == strSearch);
                if (item != null)
                {
                    result = true;
                    modelSetting = item;
                }
            }
            return (result, modelSetting);
        }

        /// <summary>
        /// 根据某一项查找
        /// </summary>
        public static (bool, ModelSetting) GetModelSettingByEN_CN(string typename, string strSearch)
        {
            var result = false;
            ModelSetting modelSetting = null;
            var o1 = GetDataType(typename);
            if (o1 != null)
            {
                // Same rule as above, but tested against the EN and CN texts.
                var item = o1.Find(m => m.EN == strSearch || m.CN == strSearch);
                if (item != null)
                {
                    result = true;
                    modelSetting = item;
                }
            }
            return (result, modelSetting);
        }

        /// <summary>
        /// 根据某一项查找
        /// </summary>
        public static (bool, List<ModelSetting>) GetModelSettingsByLittleKey(string typename, string strSearch)
        {
            var result = false;
            List<ModelSetting> modelSetting = null;
            var o1 = GetDataType(typename);
            if (o1 != null)
            {
                // FindAll never returns null, so the flag is true whenever the group exists, even
                // with no matches. The test is an ordinal, case-sensitive substring check on Key.
                var item = o1.FindAll(m => m.Key.Contains(strSearch));
                if (item != null)
                {
                    result = true;
                    modelSetting = item;
                }
            }
            return (result, modelSetting);
        }

        /// <summary>
        /// 新增键值
        /// </summary>
        public static bool AddItem(string typename, ModelSetting modelSetting)
        {
            var o = false;
            var o1 = GetDataType(typename);
            if (o1 != null)
            {
                // A row is refused if any existing row shares either its key or its value; for
                // example, a new row with a fresh key but an existing value returns false.
                var item = o1.Find(m => m.Key == modelSetting.Key || m.Value == modelSetting.Value);
                if (item == null)
                {
                    o1.Add(modelSetting);
                    o = true;
                }
                else
                {
                    o = false;
                }
            }
            return o;
        }

        /// <summary>
        /// 新增键值
        /// </summary>
        public static bool AddItembyKey(string typename, ModelSetting modelSetting)
        {
            var o = false;
            var o1 = GetDataType(typename);
            if (o1 != null)
            {
                // Unlike AddItem, only the key must be new; duplicate values are allowed.
                var item = o1.Find(m => m.Key == modelSetting.Key);
                if (item == null)
                {
                    o1.Add(modelSetting);
                    o = true;
                }
                else
                {
                    o = false;
                }
            }
            return o;
        }

        /// <summary>
        /// 插入键值
        /// </summary>
        public static bool InsertDataTypeItem(string typename, ModelSetting modelSetting,int index)
        {
            bool o = false;
            var o1 = GetDataType(typename);
            if (o1 != null)
            {
                // Uses AddItem's duplicate rule. index must lie in 0..Count, or List.Insert throws
                // ArgumentOutOfRangeException.
                var item = o1.Find(m => m.Key == modelSetting.Key || m.Value == modelSetting.Value);
                if (item == null)
                {
                    o1.Insert(index, modelSetting);
                    o = true;
                }
            }
            return o;
        }

        /// <summary>
        /// 移除键值
        /// </summary>
        public static bool RemoveDataTypeItem(string typename, ModelSetting modelSetting)
        {
            bool o = false;
            var o1 = GetDataType(typename);
            if (o1 != null)
            {
                // The argument need not be the stored instance: the first row whose key or value
                // equals the argument's is removed.
                var item = o1.Find(m => m.Key == modelSetting.Key || m.Value == modelSetting.Value);
                if (item != null)
                {
                    o1.Remove(item);
                    o = true;
                }
            }
            return o;
        }

        /// <summary>
        /// 移除键值
        /// </summary>
        public static void RemoveDataType(string typename)
        {
            // A missing name is ignored. The group leaves the file only when SaveSetting next
            // runs.
            if (SettingDs == null)//如果为Null说明还没有加载
            {
                LoadSetting();
            }
            if (typename != null)
            {
                SettingDs.Remove(typename);
            }
        }

        /// <summary>
        /// 获取系统设置
        /// </summary>
        public static string GetSystemSetting(string key)
        {
            if (!string.IsNullOrEmpty(key))
            {
                // DicSetting caches the SystemSetting group. An empty cache with no store loaded
                // counts as not loaded.
                if ((DicSetting.Count == 0 && SettingDs == null) || IsHasNewSetting)//如果为Null说明还没有加载
                {
                    LoadSetting();
                    IsHasNewSetting = false;
                }
                // Only the cache is read, so a SystemSetting row changed through the list methods
                // is not seen here until a load or save refreshes DicSetting.
                if (DicSetting.ContainsKey(key))
                {
                    return DicSetting[key];
                }
                else
                {
                    return null;
                }
            }
            else return null;
        }

        /// <summary>
        /// 设置系统设置
        /// </summary>
        public static void SetSystemSetting(string key, string value)
        {
            // The cache is updated first, and the matching SystemSetting row is then updated or
            // appended. If that group has been removed, only the cache changes and nothing is
            // saved.
            if (DicSetting.Count == 0 && SettingDs == null)//如果为Null说明还没有加载
            {
                LoadSetting();
            }
            if (!string.IsNullOrEmpty(key))
            {
                if (DicSetting.ContainsKey(key))
                {
                    DicSetting[key] = value;
                }
                else
                {
                    DicSetting.Add(key, value);
                }
                var o1 = GetDataType(SystemSettingName);
                if (o1 != null)
                {
                    var item = o1.Find(x => x.Key == key);
                    if (item != null)
                    {
                        item.Value = value;
                    }
                    else
                    {
                        o1.Add(new ModelSetting(key, value));
                    }
                    // SaveSetting writes the whole store to SettingFilePath, so unsaved edits to
                    // every other group are written too.
                    SaveSetting();
                }
            }
        }

        /// <summary>
        /// Writes the given text to a file under the Log folder of the application base directory,
        /// with a name built from the current local time.
        /// </summary>
        private static void BackSetting(string fileStr)
        {
            var strLogPath = AppDomain.CurrentDomain.BaseDirectory + @"Log";
            var strPath = strLogPath + @"\ Setting_" + DateTime.Now.ToString("yyyyMMddhhmmdd") + ".dat";
            DuiHelperFile.SaveFile(fileStr, strPath);
        }

        /// <summary>
        /// 加载设置
        /// </summary>
        public static bool LoadSetting()
        {
            // Reads SettingFilePath, replaces SettingDs with the parsed dictionary and merges the
            // SystemSetting rows into DicSetting. Keys are added or overwritten, but keys no
            // longer in the file are never removed.
            var result = false;
            try
            {
                if (File.Exists(SettingFilePath))
                {
                    string strFileTxt = File.ReadAllText(SettingFilePath);
                    SettingDs = DuiHelperJson.JsonToObject<Dictionary<string, List<ModelSetting>>>(strFileTxt);
                    if (SettingDs != null)
                    {
                        // A file without a SystemSetting group throws KeyNotFoundException here.
                        // It is caught below and false is returned, yet SettingDs already holds
                        // the parsed groups and DicSetting is left as it was.
                        var objs = SettingDs[SystemSettingName];
                        foreach (var item in objs)
                        {
                            if (!DicSetting.ContainsKey(item.Key))
                            {
                                DicSetting.Add(item.Key, item.Value);
                            }
                            else
                            {
                                DicSetting[item.Key] = item.Value;
                            }
                        }
                    }
                }
                if (SettingDs == null)//如果变量为null加载默认一个对像（解决如果文件损坏现象）
                {
                    SettingDs = new Dictionary<string, List<ModelSetting>>();
                    SettingDs.Add(SystemSettingName, new List<ModelSetting>());
                }
                result = true;
            }
            catch (Exception ex)
            {
                // Errors are reported only through the log and the false result. If the read or
                // parse itself throws, SettingDs keeps whatever it held before.
                DuiHelperLog.WriteErrorLog(ex, LogType.Error);
            }
            finally
            {
            }

            return result;
        }

        /// <summary>
        /// 加载设置
        /// </summary>
        public static bool LoadSetting(string strPath = null)
        {
            // SaveSetting calls this overload after writing. A null or empty path does not fall
            // back to SettingFilePath: nothing is read, and the default store is created only when
            // SettingDs is null. A call with no arguments binds to the overload above instead,
            // because C# prefers the candidate that needs no default argument.
            bool result = false;
            try
            {
                if (!string.IsNullOrEmpty(strPath))
                    if (File.Exists(strPath))
                    {
                        string strFileTxt = File.ReadAllText(strPath);
                        SettingDs = DuiHelperJson.JsonToObject<Dictionary<string, List<ModelSetting>>>(strFileTxt);
                        if (SettingDs != null)
                        {
                            var m = SettingDs[SystemSettingName];
                            foreach (var item in m)
                            {
                                if (!DicSetting.ContainsKey(item.Key))
                                {
                                    DicSetting.Add(item.Key, item.Value);
                                }
                                else
                                {
                                    DicSetting[item.Key] = item.Value;
                                }
                            }
                        }
                    }
                if (SettingDs == null)//如果变量为null加载默认一个对像（解决如果文件损坏现象）
                {
                    SettingDs = new Dictionary<string, List<ModelSetting>>();
                    SettingDs.Add(SystemSettingName, new List<ModelSetting>());
                }
                result = true;
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.Error);
            }
            finally
            {
            }

            return result;
        }

        /// <summary>
        /// Parses another settings file into a separate dictionary, leaving SettingDs and
        /// DicSetting untouched. A null or empty path, a missing file or a logged error all give
        /// null.
        /// </summary>
        public static Dictionary<string, List<ModelSetting>> LoadExtroSetting(string strPath = null)
        {
            Dictionary<string, List<ModelSetting>> sd = null;
            try
            {
                if (!string.IsNullOrEmpty(strPath))
                    if (File.Exists(strPath))
                    {
                        string strFileTxt = File.ReadAllText(strPath);
                        sd = DuiHelperJson.JsonToObject<Dictionary<string, List<ModelSetting>>>(strFileTxt);
                    }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.Error);
            }
            finally
            { }

            return sd;
        }

        /// <summary>
        /// 保存
        /// </summary>
        public static bool SaveSetting(string strPath = null)
        {
            bool result = false;
            try
            {
                if (string.IsNullOrEmpty(strPath))
                    strPath = SettingFilePath;
                // Serializes the whole store with Json.NET; an empty path writes to
                // SettingFilePath.
                var str = JsonConvert.SerializeObject(SettingDs);
                if (!string.IsNullOrEmpty(str))
                    result = DuiHelperFile.SaveFile(str, strPath);

                // Runs whether or not the write succeeded. The reload parses the file on disk, so
                // SettingDs and its lists become new objects and list references obtained earlier
                // no longer belong to the store. The return value reflects only the write.
                LoadSetting(strPath);
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.Error);
            }
            finally
            {
            }
            return result;
        }
    }

    /// <summary>
    /// 软件设置(任意行类型): DuiHelperSetting's group store for rows other than ModelSetting, one per file
    /// (the custom and dry-contact parameter tables). Same rules: live group lists, null for an unknown
    /// group, load on first use, save reloads the written file; a row is matched as itself.
    /// </summary>
    public class DuiHelperSetting<T>
    {
        /// <summary>
        /// 文件路径
        /// </summary>
        public string SettingFilePath;
        /// <summary>
        /// 数据存储
        /// </summary>
        public Dictionary<string, List<T>> SettingDs;

        /// <summary>
        /// Only stores the path; the file is read on first access.
        /// </summary>
        public DuiHelperSetting(string settingFilePath)
        {
            SettingFilePath = settingFilePath;
        }

        public List<T> GetDataType(string typename)
        {
            // Same lookup rules as the static GetDataType, including turning a JSON-null group
            // into an empty stored list.
            if (typename == null) return null;
            if (SettingDs == null) LoadSetting();
            if (!SettingDs.ContainsKey(typename)) return null;
            if (SettingDs[typename] == null) SettingDs[typename] = new List<T>();
            return SettingDs[typename];
        }

        public List<string> GetTypeList()
        {
            if (SettingDs == null) LoadSetting();
            return SettingDs.Keys.ToList();
        }

        public bool AddDataType(string typename, List<T> dataSettings)
        {
            if (SettingDs == null) LoadSetting();
            // Creates or replaces the group with the given list itself; a null typename throws
            // from the dictionary.
            SettingDs[typename] = dataSettings;
            return true;
        }

        public bool UpdateDataTypeItem(string typename, T item)
        {
            var list = GetDataType(typename);
            // Only appends. It returns false when the group is missing or already holds an item
            // equal by Equals, and never changes an existing row.
            if (list == null || list.Contains(item)) return false;
            list.Add(item);
            return true;
        }

        public bool InsertDataTypeItem(string typename, T item, int index)
        {
            var list = GetDataType(typename);
            if (list == null || list.Contains(item)) return false;
            // index must lie in 0..Count, or List.Insert throws ArgumentOutOfRangeException.
            list.Insert(index, item);
            return true;
        }

        public bool RemoveDataTypeItem(string typename, T item)
        {
            var list = GetDataType(typename);
            // False when the group is missing or holds no equal item; only the first equal item is
            // removed.
            return list != null && list.Remove(item);
        }

        public void RemoveDataType(string typename)
        {
            if (SettingDs == null) LoadSetting();
            if (typename != null) SettingDs.Remove(typename);
        }

        public bool LoadSetting(string strPath = null)
        {
            bool result = false;
            try
            {
                // Unlike the static class, an empty path falls back to SettingFilePath, and no
                // group is pre-created. A fresh store is empty, so GetDataType returns null for
                // every name until AddDataType adds one.
                if (string.IsNullOrEmpty(strPath)) strPath = SettingFilePath;
                if (File.Exists(strPath))
                {
                    SettingDs = DuiHelperJson.JsonToObject<Dictionary<string, List<T>>>(File.ReadAllText(strPath));
                    // True once the file parsed without throwing, even when its content was JSON
                    // null.
                    result = true;
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.Error);
            }
            // Runs after the catch too, so SettingDs is never null once this returns.
            if (SettingDs == null) SettingDs = new Dictionary<string, List<T>>();
            return result;
        }

        public bool SaveSetting(string strPath = null)
        {
            bool result = false;
            try
            {
                if (string.IsNullOrEmpty(strPath)) strPath = SettingFilePath;
                var str = JsonConvert.SerializeObject(SettingDs);
                if (!string.IsNullOrEmpty(str))
                    result = DuiHelperFile.SaveFile(str, strPath);
                // The reload replaces SettingDs and all its lists with objects parsed from the
                // file on disk, and runs even if the write failed.
                LoadSetting(strPath);
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.Error);
            }
            return result;
        }
    }
}
