/*
 * Keeps command-parsing settings and named lookup tables in one static CmdAnalyse object that
 * every method here reads and edits in place. LoadSetting fills it from a JSON file in the
 * program's Config folder. RemoveDicLst and GetcmdTypeLst reload first, so unsaved in-memory edits
 * are replaced by the file's contents. GetDataType and AddDataType load only when SettingDs is
 * null, and the rest use what is already loaded. SettingDs maps a type name to a CmdItem whose
 * CmdLs entries are matched by ID, and DataSourceDs maps a source name to DataSourceItem lists
 * matched by Index. No method here writes back to the file.
 */
using Renrano.DuiHelpers;
using System;
using System.Collections.Generic;

namespace Renrano.Core.DataModel
{
    public class ControlCmdData
    {
        /// <summary>
        /// Shared by all callers; LoadSetting replaces this reference, so code holding the old
        /// reference keeps the previous object.
        /// </summary>
        public static CmdAnalyse cmdAnalyse = new CmdAnalyse();
        public static string CmdAnalyseFilePath = Service.ProgramDir + "\\Config\\CmdAnalyse.dat";

        /// <summary>
        /// Reloads from the file, then drops the named type; returns false when the name is absent
        /// after the reload.
        /// </summary>
        public static bool RemoveDicLst(string cmdtypeName)
        {
            LoadSetting();
            bool isok = false;
            if (cmdAnalyse.SettingDs.ContainsKey(cmdtypeName))
            {
                cmdAnalyse.SettingDs.Remove(cmdtypeName);
                isok = true;

            }
            return isok;

        }
        /// <summary>
        /// Reloads, then copies the CmdItem values into a new list, so adding or removing list
        /// entries leaves SettingDs alone although the items are shared; empty when SettingDs is
        /// null.
        /// </summary>
        public static List<CmdItem> GetcmdTypeLst()
        {
            LoadSetting();
            List<CmdItem> types = new List<CmdItem>();
            if (cmdAnalyse.SettingDs != null)
            {
                foreach (var item in cmdAnalyse.SettingDs)
                {
                    types.Add(item.Value);
                }
            }
            return types;
        }

        /// <summary>
        /// Returns the live CmdItem, or null for a null or unknown name; a stored null entry is
        /// first replaced in the dictionary by a new CmdItem, so a known key never yields null.
        /// </summary>
        public static CmdItem GetDataType(string typename)
        {
            if (typename != null)
            {
                if (cmdAnalyse.SettingDs == null)
                {
                    LoadSetting();

                }
                if (cmdAnalyse.SettingDs.ContainsKey(typename))
                {
                    if (cmdAnalyse.SettingDs[typename] == null)
                        cmdAnalyse.SettingDs[typename] = new CmdItem();
                    return cmdAnalyse.SettingDs[typename];
                }
                else return null;
            }
            else
                return null;
        }
        /// <summary>
        /// True when the file is missing, which leaves cmdAnalyse unchanged, or when it is read; a
        /// null JSON result becomes an empty CmdAnalyse with both dictionaries created. An
        /// exception is logged and gives false, and cmdAnalyse keeps its old value.
        /// </summary>
        public static bool LoadSetting()
        {
            bool ret = false;
            try
            {
                if (System.IO.File.Exists(CmdAnalyseFilePath))
                {
                    string strJson = System.IO.File.ReadAllText(CmdAnalyseFilePath);
                    cmdAnalyse = DuiHelperJson.JsonToObject<CmdAnalyse>(strJson);
                    if (cmdAnalyse == null)
                    {
                        cmdAnalyse = new CmdAnalyse();
                        cmdAnalyse.SettingDs = new Dictionary<string, CmdItem>();
                        cmdAnalyse.DataSourceDs = new Dictionary<string, List<DataSourceItem>>();
                    }
                }
                ret = true;
            }
            catch (Exception e)
            {
                DuiHelperLog.WriteErrorLog(e);
            }
            finally
            {

            }
            return ret;
        }
        /// <summary>
        /// Stores the settings only under a new name; an existing entry is kept as it is, and the
        /// result is true either way.
        /// </summary>
        public static bool AddDataType(string typename, CmdItem dataSettings)
        {
            if (cmdAnalyse.SettingDs == null)
            {
                LoadSetting();
            }
            if (cmdAnalyse.SettingDs.ContainsKey(typename) == false)
            {
                cmdAnalyse.SettingDs[typename] = dataSettings;
            }
            return true;
        }
        /// <summary>
        /// Upserts by ID within the type's CmdLs: a new ID is appended, and for a match the seven
        /// fields are copied so the existing object stays in place. False only for an unknown type
        /// name.
        /// </summary>
        public static bool UpdateDataTypeItem(string typename, CmdAnalyseData cmdAnalyseData)
        {
            bool ret = false;
            if (cmdAnalyse.SettingDs.ContainsKey(typename))
            {
                CmdAnalyseData dataItem = cmdAnalyse.SettingDs[typename].CmdLs.Find(m => m.ID == cmdAnalyseData.ID);
                if (dataItem == null)
                {
                    cmdAnalyse.SettingDs[typename].CmdLs.Add(cmdAnalyseData);
                }
                else
                {
                    dataItem.ID = cmdAnalyseData.ID;
                    dataItem.Name = cmdAnalyseData.Name;
                    dataItem.Analysetype = cmdAnalyseData.Analysetype;
                    dataItem.Length = cmdAnalyseData.Length;
                    dataItem.DataSouceName = cmdAnalyseData.DataSouceName;
                    dataItem.Sequence = cmdAnalyseData.Sequence;
                    dataItem.Multiple = cmdAnalyseData.Multiple;
                }
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// True only when the type exists and an item with the same ID was found and removed.
        /// </summary>
        public static bool RemoveDataTypeItem(string typename, CmdAnalyseData cmdAnalyseData)
        {
            bool ret = false;
            if (cmdAnalyse.SettingDs.ContainsKey(typename))
            {

                CmdAnalyseData dataItem = cmdAnalyse.SettingDs[typename].CmdLs.Find(m => m.ID == cmdAnalyseData.ID);
                if (dataItem != null)
                {
                    cmdAnalyse.SettingDs[typename].CmdLs.Remove(dataItem);
                    ret = true;
                }
            }
            return ret;
        }
        /// <summary>
        /// Inserts only when no item has the same ID, so a duplicate gives false; index must be
        /// between 0 and the list's count, or List.Insert throws.
        /// </summary>
        public static bool InsertDataTypeItem(string typename, CmdAnalyseData cmdAnalyseData, int index)
        {
            bool ret = false;
            if (cmdAnalyse.SettingDs.ContainsKey(typename))
            {
                CmdAnalyseData dataItem = cmdAnalyse.SettingDs[typename].CmdLs.Find(m => m.ID == cmdAnalyseData.ID);
                if (dataItem == null)
                {
                    cmdAnalyse.SettingDs[typename].CmdLs.Insert(index, cmdAnalyseData);
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// int.Parse throws on non-numeric text; the result is the Content of the first item whose
        /// Index equals the number, else an empty string. For example, "3" with an item of Index 3
        /// and Content "On" gives "On".
        /// </summary>
        public static string GetDataSource(string content, string DataSourceName)
        {
            int messageByte = int.Parse(content);
            string resultContent = string.Empty;
            var DataSourceDs = cmdAnalyse.DataSourceDs;
            var datasourceItems = GetDataSourceItem(DataSourceName);
            if (datasourceItems != null)
            {
                var dataItem = datasourceItems.Find(o => o.Index == messageByte);
                if (dataItem != null)
                    resultContent = dataItem.Content;
            }
            return resultContent;
        }
        /// <summary>
        /// Returns the parsed number itself when some item has that Index, else 0, so a match on
        /// Index 0 looks like no match; "5" with no Index 5 gives 0.
        /// </summary>
        public static int GetDataSourceinedx(string content, string DataSourceName)
        {
            int messageByte = int.Parse(content);
            int index = 0;
            var DataSourceDs = cmdAnalyse.DataSourceDs;
            var datasourceItems = GetDataSourceItem(DataSourceName);
            if (datasourceItems != null)
            {
                var dataItem = datasourceItems.Find(o => o.Index == messageByte);
                if (dataItem != null)
                    index = dataItem.Index;
            }
            return index;
        }
        /// <summary>
        /// Reverse lookup: the Index of the first item whose Content equals the text exactly, or 0
        /// when none does.
        /// </summary>
        public static int GetDataSourceFromContentinedx(string content, string DataSourceName)
        {

            int index = 0;
            var DataSourceDs = cmdAnalyse.DataSourceDs;
            var datasourceItems = GetDataSourceItem(DataSourceName);
            if (datasourceItems != null)
            {
                var dataItem = datasourceItems.Find(o => o.Content == content);
                if (dataItem != null)
                    index = dataItem.Index;
            }
            return index;
        }

        /// <summary>
        /// Returns the stored list itself, so a caller's edits change DataSourceDs; null for a null
        /// or unknown name.
        /// </summary>
        public static List<DataSourceItem> GetDataSourceItem(string dataSourceItemName)
        {
            if (dataSourceItemName != null)
            {
                if (cmdAnalyse.DataSourceDs.ContainsKey(dataSourceItemName))
                {
                    return cmdAnalyse.DataSourceDs[dataSourceItemName];
                }
            }
            return null;
        }

        public static List<string> GetDataSourceItemTitle()
        {
            List<string> list = new List<string>();
            foreach (var item in cmdAnalyse.DataSourceDs)
            {
                list.Add(item.Key);
            }
            return list;
        }

        /// <summary>
        /// Upserts by Index: copies Title, Index and Content onto a match, appends otherwise, and
        /// creates the list for an unknown name; always true.
        /// </summary>
        public static bool UpdateDataSourceItem(string dataSourceItemName, DataSourceItem dataSourceItem)
        {
            if (cmdAnalyse.DataSourceDs.ContainsKey(dataSourceItemName))
            {
                var dataItem = cmdAnalyse.DataSourceDs[dataSourceItemName].Find(o => o.Index == dataSourceItem.Index);
                if (dataItem != null)
                {
                    dataItem.Title = dataSourceItem.Title;
                    dataItem.Index = dataSourceItem.Index;
                    dataItem.Content = dataSourceItem.Content;
                }
                else
                {
                    cmdAnalyse.DataSourceDs[dataSourceItemName].Add(dataSourceItem);
                }
            }
            else
            {
                List<DataSourceItem> datas = new List<DataSourceItem>();
                cmdAnalyse.DataSourceDs.Add(dataSourceItemName, datas);
                datas.Add(dataSourceItem);
            }
            return true;
        }

        /// <summary>
        /// Removes the first item with the same Index; returns true even when nothing was removed.
        /// </summary>
        public static bool RemoveDataSourceItem(string dataSourceItemName, DataSourceItem dataSourceItem)
        {
            if (cmdAnalyse.DataSourceDs.ContainsKey(dataSourceItemName))
            {
                var datas = cmdAnalyse.DataSourceDs[dataSourceItemName];
                var dataItem = datas.Find(o => o.Index == dataSourceItem.Index);
                if (dataItem != null)
                {
                    datas.Remove(dataItem);
                }
            }
            return true;

        }

        /// <summary>
        /// Drops a whole named list; false when the name is absent.
        /// </summary>
        public static bool RemoveDataSource(string dataSourceItemName)
        {
            if (cmdAnalyse.DataSourceDs.ContainsKey(dataSourceItemName))
            {
                cmdAnalyse.DataSourceDs.Remove(dataSourceItemName);
                return true;
            }
            else
                return false;

        }
    }
}
