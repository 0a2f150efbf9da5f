// Added: the sequence data access that UC_SequenceConfig and HelperExperSequence call, on the
// SQLite layer of 007 (HelperDB.HelperSQL). Sequence configurations (SequenceConfigList) hold
// ordered items (SequenceConfigItem, ordered by No); ls_SequenceConfigItems holds the items of the
// selected configuration and is the list the grid is bound to.
using System;
using System.Collections.Generic;
using System.Linq;
using Renrano.Core.DataModel;
using Renrano.SQLite;

namespace Renrano.Component.Cls
{
    public static class HelperDAL
    {
        /// <summary>
        /// The items of the selected configuration, in their order (No).
        /// </summary>
        public static List<SequenceConfigItem> ls_SequenceConfigItems = new List<SequenceConfigItem>();

        /// <summary>
        /// The selected sequence, configuration and run state.
        /// </summary>
        public static ExperSet SelExperSet = new ExperSet
        {
            sequenceList = new SequenceList(),
            sequenceConfigList = new SequenceConfigList()
        };

        public static bool IsStartExper = false;

        public static string ModuleName = ModulesType.None.ToString();

        public static ModulesType ModuleType = ModulesType.None;

        static bool isInitModel = false;

        public static HelperSQL HelperSQL
        {
            get
            {
                HelperSQL sql = HelperDB.HelperSQL;
                if (!isInitModel)
                {
                    sql.InitModel(typeof(SequenceConfigList), "Id");
                    sql.InitModel(typeof(SequenceConfigItem), "Id");
                    sql.InitModel(typeof(SequenceRunState), "Id");
                    sql.InitModel(typeof(ExperParam), "Id");
                    isInitModel = true;
                }
                return sql;
            }
        }

        /// <summary>
        /// The largest Id of table T, -1 when it has no rows.
        /// </summary>
        public static int MaxID<T>()
        {
            if (HelperSQL.GetCount<T>() <= 0) return -1;
            return HelperSQL.GetMaxID<T>();
        }

        public static List<SequenceConfigList> GetSequenceConfigList()
        {
            return HelperSQL.GetAll<SequenceConfigList>() ?? new List<SequenceConfigList>();
        }

        public static SequenceConfigList GetSequenceConfigList(int id)
        {
            return GetSequenceConfigList().FirstOrDefault(o => o.Id == id);
        }

        public static bool AddSequenceConfigList(SequenceConfigList sequenceConfigList)
        {
            if (sequenceConfigList.InTime == default(DateTime)) sequenceConfigList.InTime = DateTime.Now;
            bool ok = HelperSQL.Add<SequenceConfigList>(sequenceConfigList);
            if (ok) sequenceConfigList.Id = HelperSQL.GetMaxID<SequenceConfigList>();
            return ok;
        }

        /// <summary>
        /// Loads the items of configuration configId into ls_SequenceConfigItems, in their order.
        /// </summary>
        public static List<SequenceConfigItem> GetSequenceConfigItems(int configId)
        {
            List<SequenceConfigItem> items = HelperSQL.GetAll<SequenceConfigItem>(string.Format(" SequeConfigID={0}", configId)) ?? new List<SequenceConfigItem>();
            ls_SequenceConfigItems.Clear();
            ls_SequenceConfigItems.AddRange(items.OrderBy(o => o.No).ThenBy(o => o.Id));
            SelExperSet.sequenceList.SequenceConfigListID = configId;
            SelExperSet.sequenceConfigList = GetSequenceConfigList(configId) ?? SelExperSet.sequenceConfigList;
            return ls_SequenceConfigItems;
        }

        /// <summary>
        /// Adds an item at the end of its configuration; the item gets the next Id and No.
        /// </summary>
        public static bool AddSequenceConfig(SequenceConfigItem item)
        {
            if (item.SequeConfigID == 0) item.SequeConfigID = SelExperSet.sequenceList.SequenceConfigListID;
            if (item.InTime == default(DateTime)) item.InTime = DateTime.Now;
            item.No = ls_SequenceConfigItems.Count == 0 ? 1 : ls_SequenceConfigItems.Max(o => o.No) + 1;
            if (!HelperSQL.Add<SequenceConfigItem>(item)) return false;
            item.Id = HelperSQL.GetMaxID<SequenceConfigItem>();
            if (item.SequeConfigID == SelExperSet.sequenceList.SequenceConfigListID) ls_SequenceConfigItems.Add(item);
            return true;
        }

        public static bool DelSequenceConfig(SequenceConfigItem item)
        {
            if (item == null) return false;
            bool ok = HelperSQL.DeleteByID<SequenceConfigItem>(item.Id) > 0;
            if (ok) ls_SequenceConfigItems.RemoveAll(o => o.Id == item.Id);
            return ok;
        }

        /// <summary>
        /// Swaps the item at rowindex with the one above it (their No); false at the top.
        /// </summary>
        public static bool UpSequenceConfig(int rowindex)
        {
            return SwapNo(rowindex, rowindex - 1);
        }

        /// <summary>
        /// Swaps the item at rowindex with the one below it (their No); false at the bottom.
        /// </summary>
        public static bool DownSequenceConfig(int rowindex)
        {
            return SwapNo(rowindex, rowindex + 1);
        }

        static bool SwapNo(int a, int b)
        {
            if (a < 0 || b < 0 || a >= ls_SequenceConfigItems.Count || b >= ls_SequenceConfigItems.Count) return false;
            SequenceConfigItem x = ls_SequenceConfigItems[a];
            SequenceConfigItem y = ls_SequenceConfigItems[b];
            int no = x.No;
            x.No = y.No;
            y.No = no;
            if (x.No == y.No) y.No = no + (b > a ? -1 : 1);
            HelperSQL.UpdateField<SequenceConfigItem>("No", x.No, x.Id, System.Data.DbType.Int32);
            HelperSQL.UpdateField<SequenceConfigItem>("No", y.No, y.Id, System.Data.DbType.Int32);
            return true;
        }

        /// <summary>
        /// True when another item of configuration configId has this name (called after the grid
        /// has put the new name on the edited item).
        /// </summary>
        public static bool CheckSequenceConfigNameRepeat(int configId, string name)
        {
            return ls_SequenceConfigItems.Count(o => o.SequeConfigID == configId && o.Name == name) > 1;
        }

        public static bool UpdateSequenceConfigItem(string field, string val, string id)
        {
            int intId;
            if (!int.TryParse(id, out intId)) return false;
            return HelperSQL.UpdateField<SequenceConfigItem>(field, val, intId, System.Data.DbType.String) > 0;
        }

        /// <summary>
        /// Selects configuration configId: loads its items and gets (or makes) its run state.
        /// </summary>
        public static SequenceRunState GetOrCreateSequenceConfigRunState(int configId)
        {
            GetSequenceConfigItems(configId);
            SequenceRunState state = (HelperSQL.GetAll<SequenceRunState>(string.Format(" ConfigListID={0}", configId)) ?? new List<SequenceRunState>()).FirstOrDefault();
            if (state == null)
            {
                SequenceConfigList config = GetSequenceConfigList(configId);
                state = new SequenceRunState { ConfigListID = configId, ConfigName = config?.Name, Name = config?.Name, InTime = DateTime.Now };
                if (HelperSQL.Add<SequenceRunState>(state)) state.Id = HelperSQL.GetMaxID<SequenceRunState>();
            }
            SelExperSet.sequenceRunState = state;
            return state;
        }
    }
}
