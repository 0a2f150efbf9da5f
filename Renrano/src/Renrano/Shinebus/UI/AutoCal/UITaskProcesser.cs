/*
 * A WinForms user control that holds a list of VM_AutoUConfigueModel step rows and checks them
 * before use. The constructor creates the row list, wraps it in a binding list, stores the
 * incoming table dictionary, runs initialData and collapses the first layout column. The
 * reflection-based checks read named string properties of one row and report gaps through
 * UCAutoUpdateVerSec.ActionShowMessage. ToGetDefine0 pairs IF and ENDIF rows by nesting and
 * stores, under the current tableName in the static DicGetDefine0, the step indices each IF
 * covers. AreBracesBalanced checks that an instruction sequence nests properly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using TestTaskAPI;
using Renrano.DuiHelpers;
using System.Data;

namespace Renrano.Shinebus.UI.AutoCal
{
    public partial class UITaskProcesser : UserControl
    {
        List<string> listProcessEndIndex;
        private string JumpTableName = "跳转表";

        private TableLayoutPanel tableLayoutPanel1;
        public DataGridView dataGridView1;
        private Button button1;
        private IContainer components = null;

        Dictionary<int, Func<Task<bool>>> dicTask = new Dictionary<int, Func<Task<bool>>>();
        public Action<string> OutPutMessage = null;
        public string GetTableName()
        {
            return tableName;
        }
        /// <summary>
        /// Set in the constructor to wrap modelSettingSource, so rows added or removed through it
        /// change that same list.
        /// </summary>
        BindingList<VM_AutoUConfigueModel> SelDatatable = null;
        public List<VM_AutoUConfigueModel> modelSettingSource = null;
        public Dictionary<int, List<IndexTask.IndexedTask<bool>>> ListDictionaryTask = new Dictionary<int, List<IndexTask.IndexedTask<bool>>>();
        IndexTask indexTask = null;
        public Dictionary<string, DataTable> taskDic = null;
        public string NameSheet = null;
        bool EnabledTask = true;
        public string UITaskProcesserName = string.Empty;
        /// <summary>
        /// Static, so it is shared by every instance. The outer key is a table name. The inner key
        /// is "IFstepIndex_writeValue", mapped to the step indices that IF covers. ToGetDefine0
        /// writes it.
        /// </summary>
        public static Dictionary<string, Dictionary<string, List<int>>> DicGetDefine0 = new Dictionary<string, Dictionary<string, List<int>>>();
        int currentRowIndex = 0;
        int countIndexerror = 0;
        /// <summary>
        /// Returned by GetTableName and used as the outer key when ToGetDefine0 writes
        /// DicGetDefine0.
        /// </summary>
        string tableName = "Process";
        string StringTableNameError = string.Empty;
        string pathSourceString = Renrano.Core.Service.ProgramDir + @"\Config\AutoUpdateD";
        public UITaskProcesser(string NameCurrentDeviceCOM, Dictionary<string, DataTable> taskDic, bool isNeedCheck = true)
        {
            InitializeComponent();
            modelSettingSource = new List<VM_AutoUConfigueModel>();
            SelDatatable = new BindingList<VM_AutoUConfigueModel>(modelSettingSource);
            this.taskDic = taskDic;
            initialData(isNeedCheck);
            HideButton();
        }
        /// <summary>
        /// 隐藏按钮
        /// </summary>
        public void HideButton()
        {
            // Setting the width to 0 collapses the first column of the layout. This needs
            // tableLayoutPanel1 to have at least one column style.
            tableLayoutPanel1.ColumnStyles[0].Width = 0;
        }
        /// <summary>
        /// 隐藏datagridview控件
        /// </summary>
        public void HideDatagridview()
        {
            dataGridView1.Enabled = false;
            // Besides disabling the grid, this also clears EnabledTask.
            EnabledTask = false;
        }
        /// <summary>
        /// Returns true at the first named property holding a non-empty string. Names that match no
        /// property are skipped.
        /// </summary>
        public bool CheckAnyPropertyNotEmpty(VM_AutoUConfigueModel obj, params string[] propertyNames)
        {
            foreach (string propertyName in propertyNames)
            {
                PropertyInfo property = obj.GetType().GetProperty(propertyName);
                if (property == null)
                    continue;
                // The property must be of type string, or the cast throws. A null value counts as
                // empty.
                string value = (string)property.GetValue(obj);
                if (!string.IsNullOrEmpty(value))
                    return true;
            }
            // Reached when no named value is filled. This includes an empty name list or names
            // that all match nothing.
            UCAutoUpdateVerSec.ActionShowMessage?.Invoke("表:" + obj.NameTable + ",工步索引:" + obj.step_index + ",工步名称:" + obj.step_name + ",未填写指定参数");
            return false;
        }
        public bool CheckProperties(VM_AutoUConfigueModel vM_AutoUConfigueModel, params string[] otherProperties)
        {
            bool result = CheckAllPropertiesFilled(otherProperties.ToList(), vM_AutoUConfigueModel);
            if (!result)
            {
                // A failed check shows two messages: the one naming the first empty property, then
                // this one listing every required name.
                UCAutoUpdateVerSec.ActionShowMessage?.Invoke("表:" + vM_AutoUConfigueModel.NameTable + ",工步索引:" + vM_AutoUConfigueModel.step_index + ",工步名称:" + vM_AutoUConfigueModel.step_name + ",属性:" + string.Join(",", otherProperties) + "中存在未填写");
            }
            return result;
        }
        public bool CheckAllPropertiesFilled(List<string> otherProperties, VM_AutoUConfigueModel vM_AutoUConfigueModel)
        {
            // Walks the type's public instance properties, not the given list. Requested names
            // that match no property are therefore never checked.
            PropertyInfo[] properties = typeof(VM_AutoUConfigueModel).GetProperties(BindingFlags.Instance | BindingFlags.Public);
            foreach (PropertyInfo property in properties)
            {
                if (!otherProperties.Contains(property.Name))
                    continue;
                string value = (string)property.GetValue(vM_AutoUConfigueModel);
                if (string.IsNullOrEmpty(value))
                {
                    UCAutoUpdateVerSec.ActionShowMessage?.Invoke(vM_AutoUConfigueModel.NameTable + ",工步索引:" + vM_AutoUConfigueModel.step_index + ",工步名称:" + vM_AutoUConfigueModel.step_name + ",属性:" + property.Name + "未填写");
                    // Stops at the first empty value, so only that one property is reported.
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Builds the map of covered steps for each IF. Example rows: 1 IF(a), 2 X, 3 IF(b), 4 Y, 5
        /// ENDIF, 6 ENDIF, 7 Z. The result is "1_a" → [2,4,5,6,1] and "3_b" → [4,5,3].
        /// </summary>
        private void ToGetDefine0(List<VM_AutoUConfigueModel> listtempTask)
        {
            try
            {
                Dictionary<int, List<int>> HashValue1 = new Dictionary<int, List<int>>();
                Dictionary<int, List<int>> HashValue2 = new Dictionary<int, List<int>>();

                // Each IF is later paired with its ENDIF by nesting depth. Steps are also compared
                // by their step_index text.
                List<string> lst_LastBegin = listtempTask.Where(o => o.instruction.Equals("IF")).Select(o => o.step_index).ToList();
                List<string> lst_LastCondition = listtempTask.Where(o => o.instruction.Equals("ENDIF")).Select(o => o.step_index).ToList();
                if (lst_LastBegin.Count != lst_LastCondition.Count)
                {
                    MessageBox.Show("IF and ENDIF do not match!");
                    // When the counts differ, the method returns before touching DicGetDefine0, so
                    // any earlier entry for this table stays.
                    return;
                }

                int labTask_0index = 0;
                // 为每条控制流添加值为0的键值对
                foreach (var value in lst_LastBegin)
                {
                    HashValue1.Add(labTask_0index, new List<int>());
                    HashValue2.Add(labTask_0index, new List<int>());
                    labTask_0index++;
                }

                int timesif = 0;
                int timesend = 0;
                // Each non-IF row is added to the list of every IF already passed. After this loop
                // each list runs to the end of the table, but later IF rows are left out. In the
                // example, IF 1 gets [2,4,5,6,7].
                for (int i = 0; i < listtempTask.Count; i++)
                {

                    var info = listtempTask[i];
                    if (timesif <= lst_LastBegin.Count - 1 && lst_LastBegin[timesif].Equals(info.step_index))
                    {
                        timesif++;
                    }
                    else if (timesend <= lst_LastBegin.Count - 1 && lst_LastCondition[timesend].Equals(info.step_index))
                    {
                        for (int timeforeach = 0; timeforeach < timesif; timeforeach++)
                        {
                            // int.Parse throws on a non-numeric step_index. The catch below
                            // reports it.
                            HashValue1[timeforeach].Add(int.Parse(info.step_index));
                        }
                        timesend++;
                    }
                    else
                    {
                        for (int timeforeach = 0; timeforeach < timesif; timeforeach++)
                        {
                            HashValue1[timeforeach].Add(int.Parse(info.step_index));
                        }
                    }
                }

                int timesiftosend = 0;
                string[] endIfByIf = new string[lst_LastBegin.Count];
                // The stack pairs each ENDIF with the most recent unclosed IF. In the example, IF
                // ordinal 1 gets "5" and ordinal 0 gets "6". An ENDIF with no open IF is ignored.
                Stack<int> openIfs = new Stack<int>();
                int ifOrdinal = 0;
                foreach (var row in listtempTask)
                {
                    if (row.instruction.Equals("IF"))
                        openIfs.Push(ifOrdinal++);
                    else if (row.instruction.Equals("ENDIF") && openIfs.Count > 0)
                        endIfByIf[openIfs.Pop()] = row.step_index;
                }
                // An IF that never got a partner stays null here. int.Parse(null) then throws in
                // the next loop, and the catch reports it.
                List<string> lst_lastBeginNodes = endIfByIf.ToList();
                foreach (KeyValuePair<int, List<int>> Kv in HashValue1)
                {
                    List<int> listint = Kv.Value;
                    // Each list is cut just after the IF's matching ENDIF. Example: rows 1
                    // IF, 2 X, 3 ENDIF, 4 Y give list [2,3,4]. The ENDIF sits at position 1, so
                    // Take(2) leaves [2,3]. If the ENDIF is absent, IndexOf returns -1 and the
                    // list becomes empty.
                    int StartIfIndex = listint.IndexOf(int.Parse(lst_lastBeginNodes[timesiftosend]));
                    HashValue2[Kv.Key] = new List<int>(listint.Take(StartIfIndex + 1));
                    timesiftosend++;
                }

                Dictionary<string, List<int>> IfEndIfs = new Dictionary<string, List<int>>();
                // The inner dictionary is registered before it is filled. An exception further on
                // leaves a partly filled entry for this table.
                DicGetDefine0[tableName] = IfEndIfs;

                foreach (KeyValuePair<int, List<int>> item in HashValue2)
                {
                    VM_AutoUConfigueModel infoIf = listtempTask.FirstOrDefault(o => o.instruction.Equals("IF") && o.step_index == lst_LastBegin[item.Key]);
                    if (infoIf != null)
                    {
                        // Two IF rows with the same step_index make the same key. Add then throws,
                        // and the catch reports it.
                        string Keys = lst_LastBegin[item.Key] + "_" + infoIf.write_value;
                        IfEndIfs.Add(Keys, item.Value);
                        // The IF's own step index goes at the end of its list, after the covered
                        // rows.
                        IfEndIfs[Keys].Add(int.Parse(lst_LastBegin[item.Key]));
                    }
                }

                // 检查是否存在重复项
                var seenObjects = new HashSet<object>();

                foreach (var list in IfEndIfs.Values)
                {
                    if (seenObjects.Contains(list))
                    {
                        throw new InvalidOperationException($"发现重复项: {list}");
                    }
                    seenObjects.Add(list);
                }
            }
            catch (Exception ex)
            {
                // The error is shown and logged but not rethrown, so the caller gets no sign that
                // the map is missing or partial.
                MessageBox.Show($"{ex.Message}");
                DuiHelperLog.WriteErrorLog(ex);
            }
        }
        private bool IsExsitstart_END(List<string> input)
        {
            if (AreBracesBalanced(input))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Only "IF" and "ENDIF" entries count; other strings are ignored. An empty list counts as
        /// balanced.
        /// </summary>
        private bool AreBracesBalanced(List<string> text)
        {
            Stack<string> stack = new Stack<string>();
            foreach (string sN in text)
            {
                if (sN == "IF")
                {
                    stack.Push(sN);
                }
                else if (sN == "ENDIF")
                {
                    // An ENDIF with no open IF fails at once.
                    if (stack.Count == 0) return false;
                    string lastOpenBrace = stack.Pop();
                    if (!IsMatchingPair(lastOpenBrace, sN))
                    {
                        return false;
                    }
                }
            }

            // Any IF still open at the end makes the sequence unbalanced.
            return stack.Count == 0;
        }
        private static bool IsMatchingPair(string open, string close)
        {
            return open == "IF" && close == "ENDIF";
        }

    }

}
