/*
 * Validates the step sheets held in taskDic and, when Ischeck is true, turns their rows into
 * indexed tasks grouped one batch per sheet in ListDictionaryTask. For each sheet it resets that
 * sheet's defines and success count, merges in the jump-sheet rows from translate.xlsx, and
 * renumbers UpdateCount, IF and ENDIF rows. It then drops define-guarded rows and checks fields,
 * names and jump targets. After that it resolves next, now and back, registers serial reads on the
 * port processors in CommonHelper.DicProcess, and calls one handler per instruction before
 * wrapping each dicTask entry in an IndexedTask. State is shared through static members of
 * UCAutoUpdateVerSec and through the fields dicTask, modelSettingSource, DicGetDefine0,
 * StringTableNameError and countIndexerror. The first failure shows messages and returns, and
 * batches already stored for earlier sheets stay in ListDictionaryTask.
 */
using Renrano.Component.Cls;
using Renrano.Core;
using Renrano.DuiHelpers;
using Renrano.Shinebus.Frm;
using Renrano.SQLite;
using ShineBus.Model;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Media;
using System.Net.Sockets;
using System.Reflection;
using System.Resources;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using OpenCvSharp;
using TestTaskAPI;
using static Renrano.Shinebus.UI.AutoCal.UCAutoUpdateVerSec;
using Color = System.Drawing.Color;
using File = System.IO.File;
using Timer = System.Windows.Forms.Timer;

namespace Renrano.Shinebus.UI.AutoCal
{
    public partial class UITaskProcesser : UserControl
    {
        
        /// <summary>
        /// Validates every sheet in taskDic in turn and builds its executable steps. The first
        /// problem found shows a message through ActionShowMessage and returns, which leaves the
        /// remaining sheets unprocessed.
        /// </summary>
        private void initialData(bool Ischeck)
        {
            // All sheets are handled inside this one try, so an exception from any sheet ends the
            // whole load, not just the sheet that raised it.
            try
            {
                // The index task and the real-time list are recreated on every call, so earlier
                // results do not carry over.
                indexTask = new TestTaskAPI.IndexTask();
                // This list is a static member of UCAutoUpdateVerSec and is assigned a new
                // instance here. It is filled later, during task building, only with read and
                // network rows whose taskDic key contains 实时.
                UCAutoUpdateVerSec.VM_AutoUConfigueModelRealTimes = new List<VM_AutoUConfigueModel>();
                // Each entry pairs a taskDic key with its DataTable. The key later becomes
                // NameTable and decides the 实时 test, while dt.TableName is used in messages and as
                // the key of DicGetDefine0 and UpdateSuccessCount_Sheet.
                foreach (var item in taskDic)
                {
                    var dt = item.Value;
                    // tableName is not a local. It is set here so that the
                    // DicGetDefine0[tableName] lookup further down reads this sheet's defines, and
                    // it keeps the last sheet's name once the loop ends.
                    tableName = dt.TableName;
                    // Each sheet's define dictionary is created once and emptied on later loads,
                    // so stale defines from an earlier load are not reused.
                    if (!DicGetDefine0.ContainsKey(dt.TableName))
                    {
                        // The inner dictionary maps a define key to a list of step indexes.
                        // ToGetDefine0 fills it later for this sheet, and the removal pass reads
                        // it.
                        DicGetDefine0.Add(dt.TableName, new Dictionary<string, List<int>>());
                    }
                    else
                    {
                        // Clearing keeps the same inner dictionary object for the sheet instead of
                        // replacing it.
                        DicGetDefine0[dt.TableName].Clear();
                    }
                    
                    // The success count starts at 0 for every sheet. An UpdateCount row with a
                    // numeric write_value then replaces it.
                    if (!UCAutoUpdateVerSec.UpdateSuccessCount_Sheet.ContainsKey(dt.TableName))
                        UCAutoUpdateVerSec.UpdateSuccessCount_Sheet.Add(dt.TableName, 0);
                    else
                        UCAutoUpdateVerSec.UpdateSuccessCount_Sheet[dt.TableName] = 0;
                    // indexIF and indexEndIF restart at zero for every sheet, so the first IF of
                    // each sheet always becomes -2000 and the first ENDIF always becomes -1000.
                    int indexIF = 0;
                    int indexEndIF = 0;
                    // The jump sheet is read from translate.xlsx using columns 2, 4, 23 and 24.
                    // The two explanation sheets are filtered out by name.
                    var listdt = ExcelHelper.ReadFromExcelWithspecifiedSheetNames(Path.Combine(MessageTempxlsxFileDirection,"translate.xlsx"), new List<int> 
                    { 2,4,23,24}, new List<string> { JumpTableName },null, sheetName=>
                    {
                        // The callback returns true for any sheet name other than the two
                        // explanation sheets. The workbook is read again on every pass of the
                        // taskDic loop, so each step sheet gets its own freshly read copy of the
                        // jump rows.
                        return sheetName != "自定义命令标头说明" && sheetName != "工作表说明";
                    });
                    // The jump-sheet rows are merged only when exactly one table was read and the
                    // sheet is not a real-time sheet. The jump sheet's first row is deleted before
                    // copying.
                    if (listdt.Count == 1&&!item.Key.Contains("实时"))
                    {
                        {
                            //添加标头
                            var dtitemTrans = listdt[0].Item2;
                            dtitemTrans.Rows[0].Delete();
                            // Walking the jump-sheet rows backwards and inserting each at position
                            // 2 keeps their original order. For example, rows A, B, C are inserted
                            // as C, then B, then A, which ends up as A, B, C in rows 2 to 4, below
                            // the two rows already at the top.
                            for (int i = dtitemTrans.Rows.Count - 1; i >= 0; i--)
                            {
                                var newRow = dtitemTrans.Rows[i];
                                // NewRow gives an empty row with dt's schema. Values are copied by
                                // column position, so column j of the jump sheet lands in column j
                                // of the step sheet, and dt needs at least as many columns as
                                // dtitemTrans.
                                var rownew = dt.NewRow();
                                for (int j = 0; j < dtitemTrans.Columns.Count; j++)
                                    rownew[j] = newRow[j];
                                // DataRowCollection.InsertAt places the row at position 2. When
                                // the table has fewer rows than that, the row is appended at the
                                // end instead.
                                dt.Rows.InsertAt(rownew, 2);
                            }
                        }
                    }

                    //不删除空行
                    var lstTask = DuiHelperConvert.DataTableToList<VM_AutoUConfigueModel>(dt);
                    // This pass works on the lstTask models. ToGetDefine0 reads these renumbered
                    // models below, while the later validation builds its models again from dt.
                    for (int i = 0; i < lstTask.Count; i++)
                    {
                        var lst = lstTask[i];
                        int num2;
                        // The TryParse only confirms that write_value is numeric, and int.Parse
                        // repeats the conversion for the stored count. An UpdateCount row with a
                        // non-numeric write_value keeps its step indexes as written and leaves the
                        // count unchanged.
                        if (lst.instruction == "UpdateCount" && int.TryParse(lst.write_value, out num2))
                        {
                            // The key was already added or reset to 0 just above for this sheet,
                            // so the assignment branch runs. When a sheet has several numeric
                            // UpdateCount rows, the last one sets the count, for example rows with
                            // 3 and then 5 leave 5.
                            if (!UCAutoUpdateVerSec.UpdateSuccessCount_Sheet.ContainsKey(dt.TableName))
                                UCAutoUpdateVerSec.UpdateSuccessCount_Sheet.Add(dt.TableName,int.Parse(lst.write_value));
                            else
                                UCAutoUpdateVerSec.UpdateSuccessCount_Sheet[dt.TableName] = int.Parse(lst.write_value);
                            // UpdateCount, IF and ENDIF rows get negative step indexes so they
                            // cannot collide with real step numbers. UpdateCount is always -3000,
                            // IF rows count up from -2000 and ENDIF rows count up from -1000, in
                            // sheet order. Their success and fail targets are -1, the always-true
                            // placeholder step.
                            lst.step_index = "-3000";
                            // Both targets point at -1, the placeholder step that the task builder
                            // registers as an always-true task.
                            lst.success_step_index = "-1";
                            lst.failed_jump_step_index = "-1";
                        }
                        // For example, a sheet with IF, IF, ENDIF in that order gets -2000, -1999
                        // and -1000. indexIF advances only after the row has been renumbered.
                        if (lst.instruction == "IF")
                        {
                            lst.step_index = (-2000 + indexIF).ToString();
                            lst.success_step_index = "-1";
                            lst.failed_jump_step_index = "-1";
                            indexIF++;
                        }
                        // Because IF and ENDIF rows are counted separately, ENDIF numbering does
                        // not depend on how many IF rows came before it.
                        if (lst.instruction == "ENDIF")
                        {
                            lst.step_index = (-1000 + indexEndIF).ToString();
                            lst.success_step_index = "-1";
                            lst.failed_jump_step_index = "-1";
                            // An ENDIF row also carries -1 for both targets, so none of these
                            // renumbered rows points at a real step.
                            indexEndIF++;

                        }
                        // stringDefine runs on every row, including the renumbered UpdateCount, IF
                        // and ENDIF rows.
                        stringDefine(lst);
                    }
        
                    // ToGetDefine0 fills DicGetDefine0 for this sheet, and the removal step below
                    // depends on it.
                    ToGetDefine0(lstTask);
                    //添加工步索引为负的跳跃点字典

                    foreach (var data in DicGetDefine0[tableName])
                    {                        
                        // Define keys ending in "_0" mark step indexes whose rows are dropped from
                        // the sheet. Every IF and ENDIF row is dropped along with them. Union
                        // removes duplicates, so each DataRow is removed only once per pass.
                        if (data.Key.Contains("_0"))
                        {
                            // data.Value holds the step indexes recorded for that define key. Each
                            // index is matched as text against the step_index column, so every row
                            // that shares the index is selected and removed together.
                            foreach (var index in data.Value)
                            {
                                //找到所有相同索引的行
                                var rows = dt.Select($"step_index = '{index}'");
                                //添加时移除IF,ENDIF否则会报crror
                                var rowsRemoveIfORELSE =
                                    rows.Union(dt.Select("instruction = 'IF'"))
                                        .Union(dt.Select("instruction = 'ENDIF'"));
                                // Select returns arrays of rows that exist at the moment of the
                                // call. Removing rows inside the loop therefore does not disturb
                                // the sequence being walked, and rows removed on an earlier pass
                                // are not selected again on later passes.
                                foreach (DataRow row in rowsRemoveIfORELSE)
                                {
                                    // Remove detaches the row from dt entirely, so the later
                                    // conversions of dt no longer see that step.
                                    dt.Rows.Remove(row);
                                }
                            }
                        }
                    }
  
                    // Any IF and ENDIF rows still left are removed, so they never reach the
                    // executable step list. Their negative indexes stay out of the jump checks.
                    var rowsIfORELSE =
                        dt.Select("instruction = 'IF'")
                            .Union(dt.Select("instruction = 'ENDIF'"));
                    // The rows are gathered into arrays before anything is removed, which lets the
                    // removal loop change dt.Rows while it runs.
                    foreach (DataRow row in rowsIfORELSE)
                    {
                        dt.Rows.Remove(row);
                    }

                    // This table name, together with countIndexerror, tells the catch block where
                    // a failure happened.
                    StringTableNameError = dt.TableName;


                    if (dt != null)
                    {
                        // modelSettingSource is a field emptied for each sheet. It ends up holding
                        // only the current sheet's steps, which the duplicate check, the parse
                        // check and the task build all read.
                        modelSettingSource .Clear();
                        // models is built from dt after the define removals and the IF/ENDIF
                        // removals, so none of those rows are part of it.
                        var models = DuiHelperConvert.DataTableToList<VM_AutoUConfigueModel>(dt);

                        var hasIFDefine = models.Where(p => p.instruction == "IFDefine").Any();
                        // Only the IFDefine and ENDIFDefine names are kept, in sheet order, and
                        // this list is all the pairing check receives.
                        var list = models.Where(p => p.instruction == "IFDefine" || p.instruction == "ENDIFDefine").Select(p => p.instruction).ToList();
                        // Every IFDefine must have a matching ENDIFDefine, or loading stops.
                        var definesPaired = IsExsitstart_END(list);

                        if (!definesPaired)
                        {
                            UCAutoUpdateVerSec.ActionShowMessage?.Invoke("请检查是否存在成对的ENDIFDefine/IFDefine");
                            // Returning here abandons this sheet and every later sheet in taskDic.
                            // Batches already added to ListDictionaryTask for earlier sheets
                            // remain.
                            return;
                        }

                        // A broadcast update ordered by PV needs the inverter SN, so the sheet
                        // must contain ReadInverterSN.
                        if (models.Any(p => p.update_Type == "plc_one&&boardcast_inv_bat_orderbypv"))
                        {
                            // update_Type must match the full text exactly. ReadInverterSN
                            // anywhere in the sheet satisfies the check, whatever its position
                            // relative to the broadcast rows.
                            if (!models.Any(p => p.instruction == "ReadInverterSN"))
                            {

                                UCAutoUpdateVerSec.ActionShowMessage?.Invoke($"请检查是否存在读取SN指令如(ReadInverterSN/ReadBatterySN)");

                                return;
                            }
                        }

                        // update_Type is split without a null test, so a row with a null
                        // update_Type throws here and is reported through the catch.
                        foreach (var lst in models.Where(p => p.update_Type != "For_IFDefine"))
                        {
                            string expectedInstruction;
                            // The text after the last '_' of update_Type selects the SN read that
                            // must exist. For example, "x_inv" needs ReadInverterSN and "x_bat"
                            // needs ReadBatterySN. Rows typed "For_IFDefine" are skipped.
                            switch (lst.update_Type.Split('_').Last())
                            {
                                // nameof yields the enum member's name as text, so these cases
                                // compare the suffix with the literal member names inv and bat.
                                case nameof(UpdateType.inv):
                                    expectedInstruction = "ReadInverterSN";
                                    break;
                                case nameof(UpdateType.bat):
                                    expectedInstruction = "ReadBatterySN";
                                    break;
                                // Any other suffix needs no SN read. A type with no '_' is taken
                                // whole as its own suffix, so a plain "bat" still needs
                                // ReadBatterySN.
                                default:
                                    expectedInstruction = null;
                                    break;
                            }

                            // The first row whose required SN read is missing stops the load, and
                            // the message names that instruction only once even when many rows
                            // need it.
                            if (expectedInstruction != null && !models.Any(p => p.instruction == expectedInstruction))
                            {
                                UCAutoUpdateVerSec.ActionShowMessage?.Invoke($"请检查是否存在读取SN指令如({expectedInstruction})");

                                return;
                            }

                        }
                        // Trim is called directly on these fields, so a null field throws and is
                        // reported by the catch instead of here.
                        var la = models.Any(x => string.IsNullOrEmpty(x.step_index.Trim())
                                                 || string.IsNullOrEmpty(x.success_step_index.Trim())
                                                 || string.IsNullOrEmpty(x.instruction.Trim())
                        );
                        // Every offending row is listed before returning, so the user sees all
                        // empty steps at once rather than only the first.
                        if (la)
                        {
                            UCAutoUpdateVerSec.ActionShowMessage?.Invoke("请检查所有工步指令是否都已填写/检查是否存在空行");
                            // l1 applies the same predicate to a fresh conversion of dt, which
                            // lets each message name the row by step_name and step_index.
                            var l1 = DuiHelperConvert.DataTableToList<VM_AutoUConfigueModel>(dt)
                                                     .Where(x => string.IsNullOrEmpty(x.step_index.Trim())
                                                     || string.IsNullOrEmpty(x.success_step_index.Trim())
                                                     || string.IsNullOrEmpty(x.instruction.Trim())
                             ).ToList();
                            for (int i = 0; i < l1.Count; i++)
                            {
                                var problemRow = l1[i];
                                UCAutoUpdateVerSec.ActionShowMessage?.Invoke($"表:" + dt.TableName + ",问题工步名称:" + problemRow.step_name + ",问题工步索引:" + problemRow.step_index + ",");
                            }
                            return;
                        }
                        else
                        {
                            // These lists are built once per sheet and used by the name check
                            // further down. GetEnumNames returns member names, so data_type,
                            // Communication_format and com_port must be written exactly as enum
                            // members.
                            var DataTypeListEnums = typeof(DataTypeListEnum).GetEnumNames();
                            var CommunicationListEnums = typeof(CommunicationListEnum).GetEnumNames();
                            var comNames = typeof(Form1.ComName).GetEnumNames();
                            // Baud rates are compared as exact text, so "9600" passes while
                            // "09600" or "19200" fails the name check.
                            var baudlist = new List<string>() { "9600", "38400", "57600", "115200", "125000" };
                            // GetRawConstantValue works only on literal fields. Every public field
                            // of StringInstrument must be a constant, otherwise this call throws
                            // and the catch reports it.
                            var InstList = typeof(StringInstrument).GetFields().Select(p => p.GetRawConstantValue().ToString()).ToList();

                            // Rows missing step_index, success_step_index, instruction or
                            // failed_jump_step_index are left out here without any message. Only
                            // the earlier check, which ignores failed_jump_step_index, reports
                            // empty rows.
                            var lst = DuiHelperConvert.DataTableToList<VM_AutoUConfigueModel>(dt).Where(x =>
                               !string.IsNullOrEmpty(x.step_index.Trim())
                               && !string.IsNullOrEmpty(x.success_step_index.Trim())
                               && !string.IsNullOrEmpty(x.instruction.Trim())
                               && !string.IsNullOrEmpty(x.failed_jump_step_index.Trim())
                               ).ToList();

                            //显示是哪个工作表有问题
                            var erroIndex = string.Empty;
                            // k advances only at the end of the loop body, and every failed check
                            // returns. The loop therefore either walks all rows or ends the whole
                            // load.
                            int k = 0;

                            while (k < lst.Count)
                            {
                                var lst1 = lst[k];

                                // lst was rebuilt from dt, so the UpdateCount rewrite done earlier
                                // on lstTask is not present here. It is applied again so these
                                // rows get -3000 and -1 before the index checks.
                                if (lst1.instruction == "UpdateCount" && int.TryParse(lst1.write_value, out var res))
                                {
                                    // The key was reset for this sheet earlier, so the stored
                                    // count is overwritten with this row's value.
                                    if (!UCAutoUpdateVerSec.UpdateSuccessCount_Sheet.ContainsKey(dt.TableName))
                                        UCAutoUpdateVerSec.UpdateSuccessCount_Sheet.Add(dt.TableName,int.Parse(lst1.write_value));
                                    else
                                        UCAutoUpdateVerSec.UpdateSuccessCount_Sheet[dt.TableName] = int.Parse(lst1.write_value);
                                    lst1.step_index = "-3000";
                                    lst1.success_step_index = "-1";
                                    lst1.failed_jump_step_index = "-1";
                                }

                                // Records the current row so the catch can point near it.
                                countIndexerror = k;
                                // stringDefine is applied to the rebuilt row before any field is
                                // checked, so all the checks below see its result.
                                stringDefine(lst1);
                                // NameTable holds dt.TableName from here until dispatch. The
                                // jump-target check reads it to exempt 跳转表 sheets.
                                lst1.NameTable = dt.TableName;
                                //判断工步索引 索引号  超时 最大重试次数 都不能为空
                                if (string.IsNullOrEmpty(lst1.step_index.Trim())
                                    || string.IsNullOrEmpty(lst1.success_step_index.Trim())
                                    || string.IsNullOrEmpty(lst1.instruction.Trim())
                                    || string.IsNullOrEmpty(lst1.failed_jump_step_index.Trim())
                                    )
                                {
                                    // k + 2 is the sheet row number shown to the user.
                                    UCAutoUpdateVerSec.ActionShowMessage?.Invoke($"表:{dt.TableName},行号:{k + 2}," + $"工步索引必须填入");
                                    return;
                                }
                                if (string.IsNullOrEmpty(lst1.instruction.Trim()))
                                {
                                    UCAutoUpdateVerSec.ActionShowMessage?.Invoke($"表:{dt.TableName},行号:{k + 2}," + $"工步指令必须填入");
                                    return;
                                }


                                //判断指令是03 04 06 10类指令 工步和超时时间都不填的  只用于读取或者是写入
                                if (!string.IsNullOrEmpty(lst1.instruction.Trim()) &&
                                    (
                                     lst1.instruction.Trim().Contains("06")
                                     || lst1.instruction.Trim().Contains("03")
                                     || lst1.instruction.Trim().Contains("04")
                                     || lst1.instruction.Trim().Contains("10")
                                     || lst1.instruction.Trim().Contains("ReadInverterSN")
                                     || lst1.instruction.Trim().Contains("ReadBatterySN"))
                                )
                                {
                                    // Contains matches substrings. As a result 0x03&&equal,
                                    // TCP_0x03, 0x04&&!equal and any instruction whose text
                                    // includes 10 are all checked against variable_name and
                                    // start_register here.
                                    bool flags = CheckAnyPropertyNotEmpty(lst1, "variable_name", "start_register");
                                    if (!flags)
                                    {
                                        UCAutoUpdateVerSec.ActionShowMessage?.Invoke($"表:{dt.TableName},行号:{k + 2}," + $"缺少参数,[判断变量名是否为空]");
                                        return;
                                    }

                                }

                                // The "IF" substring also exempts ENDIF, IFDefine and ENDIFDefine.
                                // Those rows and last rows need no timeout or retry count.
                                if (!string.IsNullOrEmpty(lst1.instruction.Trim()) &&
                                    !lst1.instruction.Trim().Contains("ENDIF") &&
                                    !lst1.instruction.Trim().Contains("IF") &&
                                    !lst1.instruction.Trim().Contains("last")
                                )
                                {
                                    // Besides IF-type rows, any instruction containing last is
                                    // exempt. Every other row, for example wait, print or 0x03, is
                                    // checked for timeout and maximum_number_of_retries.
                                    bool flags = CheckAnyPropertyNotEmpty(lst1, "timeout", "maximum_number_of_retries");
                                    if (!flags)
                                    {
                                        UCAutoUpdateVerSec.ActionShowMessage?.Invoke($"表:{dt.TableName},行号:{k + 2}," + $"缺少参数,[判断超时或最大重试次数是否为空]");
                                        return;
                                    }
                                }



                                //判断变量内容Start_Register 寄存器需要
                                if (!string.IsNullOrEmpty(lst1.variable_name.Trim()) &&
                                    !string.IsNullOrEmpty(lst1.variable_mapping_table.Trim()) &&
                                    lst1.variable_name.Trim() != "变量名"
                                )
                                {
                                    // The lookup compares variable_name exactly as written,
                                    // untrimmed, against vM_UniformModelMVVMModels by Name. The
                                    // header text 变量名 never reaches it.
                                    var model = vM_UniformModelMVVMModels.FirstOrDefault(p => p.Name == lst1.variable_name);
                                    if (model == null)
                                    {
                                        UCAutoUpdateVerSec.ActionShowMessage?.Invoke($"表:{dt.TableName},行号:{k + 2}," + $"缺少参数,找不到[变量名称]");
                                        return;
                                    }
                                }

                                //判断专为06指令的专属参数有误
                                if (!string.IsNullOrEmpty(lst1.instruction.Trim()) && (
                                        lst1.instruction.Trim().Contains("06")
                                        || lst1.instruction.Trim().Contains("10")
                                ))
                                {
                                    // Because the test uses Contains, any instruction with 06 or
                                    // 10 in its text, such as TCP_0x06 or TCP_0x10, must give
                                    // write_value and number_of_registers.
                                    bool flags = CheckProperties(lst1, "write_value", "number_of_registers");
                                    if (!flags)
                                    {
                                        UCAutoUpdateVerSec.ActionShowMessage?.Invoke($"表:{dt.TableName},行号:{k + 2}," + $"缺少参数,[判断写指令]");
                                        return;
                                    }
                                }

                                //判断专为wait指令的专属参数有误
                                if (!string.IsNullOrEmpty(lst1.instruction.Trim())
                                    && (lst1.instruction.Trim().Contains("wait")
                                    )
                                )
                                {
                                    // For a wait row, write_value is what flag2 later receives
                                    // when the wait task is built.
                                    bool flags = CheckProperties(lst1, "write_value", "instruction");
                                    if (!flags)
                                    {
                                        UCAutoUpdateVerSec.ActionShowMessage?.Invoke($"表:{dt.TableName},行号:{k + 2}," + $"缺少参数,[判断写wait指令]");
                                        return;
                                    }
                                }

                                if (!string.IsNullOrEmpty(lst1.instruction.Trim())
                                    && (lst1.instruction.Trim().Contains("send_can")
                                    )
                                )
                                {
                                    // send_can rows must name their port here. Rows of other kinds
                                    // with an empty com_port fall back to the default port name
                                    // during task building.
                                    bool flags = CheckProperties(lst1, "write_value", "slave_address", "com_port");
                                    if (!flags)
                                    {
                                        UCAutoUpdateVerSec.ActionShowMessage?.Invoke($"表:{dt.TableName},行号:{k + 2}," + $"缺少参数,[判断写send_can指令]");
                                        return;
                                    }
                                }

                                if (!string.IsNullOrEmpty(lst1.instruction.Trim()) &&
                                    (lst1.instruction.Trim().Contains("start_up")
                                    )
                                )
                                {
                                    // Contains("start_up") also matches start_up_no_search,
                                    // start_up_Immediately, start_up_ThirdPart and the
                                    // start_up_server variants, so all of them need these four
                                    // fields.
                                    bool flags = CheckProperties(lst1, "slave_address", "com_port", "baud_rate", "write_value");
                                    if (!flags)
                                    {
                                        UCAutoUpdateVerSec.ActionShowMessage?.Invoke($"表:{dt.TableName},行号:{k + 2}," + $"缺少参数,[判断升级指令]");
                                        return;
                                    }
                                }


                                if (!string.IsNullOrEmpty(lst1.instruction.Trim()) &&
                                    (lst1.instruction.Trim().Contains("define")
                                    )
                                )
                                {

                                    bool flags = false;
                                    //define指令专属
                                    string[] vNames = lst1.variable_name.Split(new char[] { ',', '&' }, StringSplitOptions.RemoveEmptyEntries);
                                    string[] writeValues = lst1.write_value.Split(new char[] { ',', '&' });
                                    if (vNames.Length != writeValues.Length)
                                    {
                                        flags = false;
                                    }
                                    else
                                        flags = true;

                                    if (!flags)
                                    {
                                        UCAutoUpdateVerSec.ActionShowMessage?.Invoke($"表:{dt.TableName},行号:{k + 2}," +
                                                                  $"define指令,变量名与写入值解析数量不一致");
                                        return;
                                    }
                                }

                                if (!string.IsNullOrEmpty(lst1.instruction.Trim()) &&
                                    (lst1.instruction.Trim().Contains("read_can")
                                    )
                                )
                                {

                                    // Contains("read_can") also covers read_can&&equal and
                                    // read_can&&!equal, so those rows need every CAN field listed
                                    // here.
                                    bool flags = false;
                                    //判断can读取专属的属性
                                    flags = CheckProperties(lst1, "data_type", "Communication_format", "bit_length",
                                        "startbit", "com_port",
                                        "slave_address");
                                    if (!flags)
                                    {
                                        UCAutoUpdateVerSec.ActionShowMessage?.Invoke($"表:{dt.TableName},行号:{k + 2}," + $"缺少参数,[判断read_can指令]");
                                        return;
                                    }
                                }

                                // The comparison is case-sensitive, so only "Readbit" requires
                                // bit_length and startbit.
                                if (!string.IsNullOrEmpty(lst1.data_type.Trim()) &&
                                    lst1.data_type.Equals("Readbit")
                                )
                                {
                                    bool flags = CheckProperties(lst1, "bit_length", "startbit");
                                    if (!flags)
                                    {
                                        UCAutoUpdateVerSec.ActionShowMessage?.Invoke($"表:{dt.TableName},行号:{k + 2}," + $"解析{"ReadBit"}缺少参数,类型是ReadBit,填写是否为空");
                                        return;
                                    }
                                }

                                if (!string.IsNullOrEmpty(lst1.instruction.Trim()) &&
                                    (lst1.instruction.Trim().Contains("03")
                                     || lst1.instruction.Trim().Contains("04")
                                     || lst1.instruction.Trim().Contains("06")
                                     || lst1.instruction.Trim().Contains("10")
                                    ) &&
                                    !string.IsNullOrEmpty(lst1.variable_name.Trim())
                                )
                                {
                                    // A read or write row that names a variable must also give its
                                    // mapping table, slave, baud and port. The registration step
                                    // below copies variable_mapping_table and slave_address into
                                    // the port's read entry.
                                    bool flags = CheckProperties(lst1,
                                        "variable_name",
                                        "variable_mapping_table",
                                        "slave_address",
                                        "baud_rate",
                                        "com_port"
                                    );
                                    if (!flags)
                                    {
                                        UCAutoUpdateVerSec.ActionShowMessage?.Invoke($"表:{dt.TableName},行号:{k + 2}," + $"缺少参数,[判断变量名是否填写]");
                                        return;
                                    }
                                }

                                if (!string.IsNullOrEmpty(lst1.instruction.Trim()) &&
                                    (lst1.instruction.Trim().Contains("03")
                                     || lst1.instruction.Trim().Contains("04")
                                     || lst1.instruction.Trim().Contains("06")
                                     || lst1.instruction.Trim().Contains("10")
                                    ) &&
                                    !string.IsNullOrEmpty(lst1.variable_name.Trim())
                                )
                                {
                                    bool flags = CheckProperties(lst1,
                                        "variable_name",
                                        "variable_mapping_table",
                                        "slave_address",
                                        "baud_rate",
                                        "com_port"
                                    );
                                    if (!flags)
                                    {
                                        UCAutoUpdateVerSec.ActionShowMessage?.Invoke($"表:{dt.TableName},行号:{k + 2}," + $"缺少参数,[判断变量名是否填写]");
                                        return;
                                    }
                                }

                                if (!string.IsNullOrEmpty(lst1.instruction.Trim()) &&
                                    (lst1.instruction.Trim().Contains(nameof(StringInstrument.IsFindTemplate))
                                    )
                                )
                                {

                                    // flags is computed here but tested only after the file check,
                                    // so an empty write_value is reported with the file message.
                                    var flags = CheckProperties(lst1, "write_value");



                                    // The template image must exist under
                                    // Config\AutoUpdateVerSecDirectory\TemplateImages in the
                                    // program directory.
                                    if (string.IsNullOrEmpty(lst1.write_value) || !File.Exists(Service.ProgramDir + @$"\Config\AutoUpdateVerSecDirectory\TemplateImages\{lst1.write_value}"))
                                    {
                                        // The path is built by plain concatenation under the
                                        // program directory, so write_value is taken as a path
                                        // relative to TemplateImages.
                                        UCAutoUpdateVerSec.ActionShowMessage?.Invoke($"表:{dt.TableName},行号:{k + 2}," + $"缺少参数,[文件名称:{lst1.write_value}是否填写/存在]");
                                        return;
                                    }
                                    if (!flags)
                                    {
                                        UCAutoUpdateVerSec.ActionShowMessage?.Invoke($"表:{dt.TableName},行号:{k + 2}," + $"缺少参数,[文件名称是否填写]");
                                        return;
                                    }
                                }

                                if (!string.IsNullOrEmpty(lst1.instruction.Trim()) &&
                                    (lst1.instruction.Trim().Contains("equal")
                                    )
                                )
                                {

                                    bool flags = false;
                                    // Contains("equal") also matches the !equal forms, so every
                                    // comparison instruction needs compare_value.
                                    flags = CheckProperties(lst1, "instruction", nameof(VM_AutoUConfigueModel.compare_value));
                                    if (!flags)
                                    {
                                        UCAutoUpdateVerSec.ActionShowMessage?.Invoke($"表:{dt.TableName},行号:{k + 2}," + $"缺少参数,[判断比较值是否填写]");
                                        return;
                                    }
                                }

                                if (!string.IsNullOrEmpty(lst1.instruction.Trim()) &&
                                    (lst1.instruction.Trim().Contains(nameof(StringInstrument.Feishu))
                                    )
                                )
                                {

                                    bool flags = false;
                                    // nameof gives the member name as text, and Contains matches
                                    // it as a substring, so SendFeishuMessage and
                                    // SendFeishuUrgentPhone both fall under this check.
                                    flags = CheckProperties(lst1, "instruction", "write_value");
                                    if (!flags)
                                    {
                                        UCAutoUpdateVerSec.ActionShowMessage?.Invoke($"表:{dt.TableName},行号:{k + 2}," + $"缺少参数,[判断比较值是否填写]");
                                        return;
                                    }
                                }
                                // Reaching this increment means the row passed every check above.
                                k++;
                            }

                          

                                // Row 0 is skipped because it is removed right after this loop.
                                // Every other row must use an exact instruction name, data type,
                                // communication format, COM port and baud rate from the known
                                // lists. The first mismatch stops loading.
                                for (var i = 0; i < lst.Count; i++)
                                {
                                    // The rows are checked in lst order, before row 0 is removed
                                    // below.
                                    var dataItem = lst[i];
                                    // Only the name check skips row 0. That row still went through
                                    // all the field checks above.
                                    if (i > 0)
                                    {
                                        {
                                            // checkContent shows the first value that is missing
                                            // from a list, using row number i + 2, and returns
                                            // false.
                                            Func<IEnumerable<string>, string, string, bool>
                                            checkContent = (list, data,
                                                info) =>
                                            {
                                                if (!list.Contains(data))
                                                {
                                                    UCAutoUpdateVerSec.ActionShowMessage?.Invoke(
                                                        $"表:{dt.TableName},行号:{i + 2},{info}错误，无{data}");
                                                    return false;
                                                }

                                                return true;
                                            };


                                            // The || chain stops at the first failure, so one row
                                            // shows only one name error. For example, a row whose
                                            // baud_rate is 19200 passes the earlier lists and then
                                            // fails at 波特率 with 19200 named.
                                            if (
                                                !checkContent(InstList, dataItem.instruction, "指令名称")
                                                || !checkContent(DataTypeListEnums, dataItem.data_type, "数据类型")
                                                || !checkContent(CommunicationListEnums, dataItem.Communication_format,
                                                    "通讯格式")
                                                || !checkContent(comNames, dataItem.com_port, "COM口")
                                                || !checkContent(baudlist, dataItem.baud_rate, "波特率")
                                            )
                                            {
                                                return;
                                            }
                                        }
                                    }
                                }

                            // If lst is empty, the else branch shows a message without returning,
                            // so the following sheets are still processed.
                            if (lst != null && lst.Count > 0)
                            {
                                // The first remaining row is dropped and never becomes a step. NO
                                // numbers only the rows whose instruction is in InstList, starting
                                // at 1.
                                lst.RemoveAt(0);
                                // Every remaining row passed the name check above, so in practice
                                // the numbering runs 1, 2, 3 and so on across all of them.
                                int c = 0;
                                lst.ForEach(p =>
                                {
                                    if (InstList.Contains(p.instruction)) p.NO = (++c).ToString();
                                });


                                // Every sheet except a jump table ("跳转表") needs at least one last
                                // row to end its sequence.
                                listProcessEndIndex = lst.Where(p => p.instruction == "last")
                                    .Select(p => p.step_index).ToList();
                                // Contains matches any sheet name that includes 跳转表, so such
                                // sheets may have no last row at all.
                                if (listProcessEndIndex.Count == 0 && !dt.TableName.Contains("跳转表"))
                                {
                                    UCAutoUpdateVerSec.ActionShowMessage?.Invoke(dt.TableName + "工作表至少填入一个last指令");
                                    return;
                                }


                                // vM collects the resolved rows for the jump check and is emptied
                                // once that check has run.
                                List<VM_AutoUConfigueModel> vM = new List<VM_AutoUConfigueModel>();
                                // A final row pointing at "next" has nothing to jump to. Only rows
                                // with step_index at or above 6000 may end a sheet that way.
                                if (lst.Count > 0 && (lst[lst.Count - 1].success_step_index == "next"
                                                      || lst[lst.Count - 1].failed_jump_step_index == "next")
                                                  && int.TryParse(lst[lst.Count - 1].step_index, out var res1)
                                                  && res1 < 6000)
                                {
                                    UCAutoUpdateVerSec.ActionShowMessage?.Invoke(dt.TableName + "工作表最后一行不可填写next");
                                    return;
                                }

                                // Step references are resolved in place. "next" becomes the
                                // following row's step_index, "now" becomes the row's own index,
                                // and "back" becomes -2. "next" on the last row has no following
                                // row and is left unchanged.
                                for (int i = 0; i < lst.Count; i++)
                                {
                                    // Spaces are stripped before dispatch, so an instruction
                                    // written as "0x03 && equal" becomes "0x03&&equal" and matches
                                    // its switch case below.
                                    var instructions = lst[i];
                                    if (!string.IsNullOrEmpty(instructions.instruction))
                                        instructions.instruction = instructions.instruction.Replace(" ", "").Trim();
                                    if (!string.IsNullOrEmpty(instructions.variable_name))
                                        instructions.variable_name = instructions.variable_name.Replace(" ", "").Trim();
                                    // For example, rows with step_index 10 and 20 where the first
                                    // has success_step_index next give the first row a success
                                    // target of 20. Contains is used, so any value that includes
                                    // next is replaced.
                                    if (i + 1 <= lst.Count - 1)
                                    {
                                        if (instructions.success_step_index.Contains("next"))
                                        {
                                            instructions.success_step_index = lst[i + 1].step_index;
                                        }

                                        if (instructions.failed_jump_step_index.Contains("next"))
                                        {
                                            instructions.failed_jump_step_index = lst[i + 1].step_index;
                                        }
                                    }

                                    // now and back are resolved on every row, including the last
                                    // one, and always after next.
                                    if (instructions.failed_jump_step_index.Contains("now"))
                                        instructions.failed_jump_step_index = lst[i].step_index;
                                    if (instructions.success_step_index.Contains("now"))
                                        instructions.success_step_index = lst[i].step_index;


                                    if (instructions.failed_jump_step_index.Contains("back"))
                                    {
                                        // -2 is the value that task building later tests to set
                                        // the back flags on steps numbered 6000 or higher.
                                        instructions.failed_jump_step_index = "-2";
                                    }

                                    if (instructions.success_step_index.Contains("back"))
                                    {
                                        instructions.success_step_index = "-2";
                                    }

                                    // At the last row vM holds the whole sheet, which is when the
                                    // check below needs it.
                                    vM.Add(instructions);

                                    // Jump targets are checked once, at the last row of a sheet
                                    // other than a jump table. The valid points are every step
                                    // index except IF, ENDIF and last, plus the built-in points 0,
                                    // -1 and -2.
                                    if (i.ToString() == (lst.Count - 1).ToString() &&
                                        !instructions.NameTable.Contains("跳转表"))
                                    {
                                        var defaulthellper = vM.Where(p =>
                                                                  p.instruction != "IF" &&
                                                                  p.instruction != "ENDIF" &&
                                                                  p.instruction != "last")
                                                              .Select(p => p.step_index).ToList().ToList();
                                        //先添加默认工作点
                                        defaulthellper.Add("0");
                                        defaulthellper.Add("-1");
                                        defaulthellper.Add("-2");
                                        var
                                            valuesss = vM.Where(p => p.instruction != "IF" && p.instruction != "ENDIF"
                                                                                           && p.instruction != "last")
                                                         .Select(p => p.step_index + "_" + p.success_step_index)
                                                         .ToList();

                                        if (valuesss.Contains("error"))
                                        {
                                            return;
                                        }

                                        var
                                            valuesssJump = vM.Where(p => p.instruction != "IF" && p.instruction != "ENDIF"
                                                                                               && p.instruction != "last")
                                                             .Select(p => p.step_index + "_" + p.failed_jump_step_index).ToList();

                                        if (valuesssJump.Contains("error"))
                                        {
                                            return;
                                        }

                                        // Each entry is "step_success", split on '_'. Only entries
                                        // whose second part parses to at least
                                        // VariableJumpPointAddressMin are looked at further. A
                                        // failing entry sets the result to false but does not stop
                                        // the loop, so every bad point is reported.
                                        bool IsCheckJumpAddr(List<string> list, string str)
                                        {
                                            // vm starts true and only ever turns false, so the
                                            // function returns false when at least one entry
                                            // fails.
                                            var vm = true;
                                            for (int i = 0; i < list.Count; i++)
                                            {
                                                // Example: if VariableJumpPointAddressMin were 0 and
                                                // the steps were 10 and 20, the entry "10_30" parses
                                                // 30, is missing from defaulthellper and is
                                                // reported, while "10_-1" is below that minimum and
                                                // is not looked at.
                                                var res = int.TryParse(list[i].Split('_').Last(), out var value);
                                                if (res)
                                                {
                                                    if (value >= UCAutoUpdateVerSec.VariableJumpPointAddressMin)
                                                    {
                                                        int val;
                                                        // val is only used in the message, and it is 0 when
                                                        // the step part is not numeric.
                                                        int.TryParse(list[i].Split('_')[0], out val);
                                                        {
                                                            if (!defaulthellper.Contains(list[i].Split('_').Last()))
                                                            {
                                                                UCAutoUpdateVerSec.ActionShowMessage?.Invoke(
                                                                    $"表:{dt.TableName}," +
                                                                    $"{str}跳点{value}失败,所填写的点[{list[i].Split('_')[0]},{val}]" +
                                                                    "不存在工作点里,请检查");
                                                                vm = false;
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            return vm;
                                        }

                                        //先判断
                                        var flagJumps =
                                            IsCheckJumpAddr(valuesss, "成功");
                                        var flagJumpFalures =
                                            IsCheckJumpAddr(valuesssJump, "失败");
                                        // The single '&' evaluates both checks before testing, so
                                        // success and failure jump problems are reported together.
                                        if (!(flagJumps & flagJumpFalures)) return;


                                        // Emptying vM here means later rows start an empty
                                        // collection again.
                                        vM.Clear();
                                    }
                                }
                                



                                // lst at this point has row 0 removed and its next, now and back
                                // references resolved.
                                modelSettingSource.AddRange(lst);
                                // modelSettingSource was cleared at the start of this sheet, so a
                                // duplicate index means two rows of the same sheet share an Index.
                                // Each duplicate key is reported before loading stops.
                                bool IsItemRepeated = modelSettingSource.Select(p => p.index).GroupBy(p => p)
                                    .Any(p => p.Count() > 1);
                                // Example: indexes 5, 7 and 5 form one group with key 5 and a
                                // count of 2, so 5 is reported and the load stops.
                                if (IsItemRepeated)
                                {
                                    var list22 = modelSettingSource.Select(p => p.index).GroupBy(p => p)
                                        .Where(p => p.Count() > 1)
                                        .ToList();
                                    for (int i = 0; i < list22.Count; i++)
                                    {
                                        var repeated = list22[i];
                                        UCAutoUpdateVerSec.ActionShowMessage?.Invoke("表:" + dt.TableName + ",问题工步索引:" + repeated.Key);
                                    }

                                    UCAutoUpdateVerSec.ActionShowMessage?.Invoke("存在重复工步索引");


                                    return;
                                }



                                // vx gathers rows since the last last row. In this method it is
                                // only added to and cleared.
                                List<VM_AutoUConfigueModel> vx = new List<VM_AutoUConfigueModel>();

                                // tables restarts at 0 for each sheet and is later bumped past
                                // keys already used in ListDictionaryTask.
                                int tables = 0;
                                // g counts every row of modelSettingSource, including rows with no
                                // instruction, so the batch is stored exactly once, after the last
                                // row.
                                int g = 0;
                                var indexTasks = new List<IndexTask.IndexedTask<bool>>();

                                //检测是否存在跳转不联系但是写了的情况


                                for (int i = 0; i < modelSettingSource.Count; i++)
                                {
                                    var setting = modelSettingSource[i];
                                    // These parses run for every row before any task is built. A
                                    // target that still holds text, such as an unresolved next,
                                    // stops the load here with the row's table name.
                                    if (!int.TryParse(setting.failed_jump_step_index, out var failTestIndex))
                                    {
                                        UCAutoUpdateVerSec.ActionShowMessage?.Invoke(setting.NameTable + ",failed_jump_step_index:" +
                                                                  setting.failed_jump_step_index + "不存在" +
                                                                  setting.Index + ",无法查找对应工步,请检查所有工步指令是否都已填写");
                                        return;
                                    }

                                    if (!int.TryParse(setting.step_index, out var testIndex))
                                    {
                                        UCAutoUpdateVerSec.ActionShowMessage?.Invoke(setting.NameTable + ",索引:" + setting.step_index + "不存在" +
                                                                  setting.step_index + ",无法查找对应工步,请检查所有工步指令是否都已填写");
                                        return;
                                    }

                                    if (!int.TryParse(setting.success_step_index, out var success_step_index))
                                    {
                                        UCAutoUpdateVerSec.ActionShowMessage?.Invoke(setting.NameTable + ",success_step_index:" +
                                                                  setting.success_step_index + "不存在" +
                                                                  setting.success_step_index +
                                                                  ",无法查找对应工步,请检查所有工步指令是否都已填写");
                                        return;
                                    }
                                }

                                // With Ischeck false the sheets are only validated. Nothing is
                                // registered on the ports and no tasks are built.
                                if(!Ischeck)
                                {
                                    // continue also skips InitialDataGridView and the
                                    // dicTask.Clear for this sheet, so a check-only load leaves
                                    // dicTask untouched.
                                    continue;
                                }


                                // Registration of reads runs first for the whole sheet, so every
                                // read entry exists before any handler in the dispatch loop
                                // receives the port processor.
                                foreach (var vm in modelSettingSource)
                                {
                                    // Serial read rows, meaning any instruction containing 03, 04
                                    // or 20 plus the two SN reads, register their register on the
                                    // port's read list. Instructions containing TCP are excluded.
                                    // A row with no COM port uses "逆变器485口". A port name missing
                                    // from DicProcess throws and lands in the catch.
                                    if (!string.IsNullOrEmpty(vm.instruction)
                                        //需要读写sn的指令
                                        && (
                                                (vm.instruction.Contains("03")
                                                || vm.instruction.Contains("04")
                                                || vm.instruction.Contains("20")
                                                || vm.instruction.Equals("ReadBatterySN")
                                                || vm.instruction.Equals("ReadInverterSN"))
                                                && !vm.instruction.Contains("TCP")
                                            ) //排除tcp
                                       )
                                    {
                                        string comport3 = string.Empty;
                                        // Between these two tests comport3 always ends up either
                                        // as the trimmed port name or as 逆变器485口.
                                        if (string.IsNullOrEmpty(vm.com_port))
                                            comport3 = "逆变器485口";
                                        if (!string.IsNullOrEmpty(vm.com_port))
                                            comport3 = vm.com_port.Trim();
                                        var commandProcesser3 = CommonHelper.DicProcess[comport3].Item2;
                                        // An existing entry is matched by start address alone,
                                        // across all slaves, data types and function codes.
                                        var registerModel =
                                            commandProcesser3.lstElectricInformationModel
                                                .FirstOrDefault(q => q.StartAddress == vm.start_register);
                                        if (registerModel == null)
                                        {
                                            {
                                                // SN reads always use function code 3. Other reads
                                                // take the digits returned by getNUm and read them
                                                // as hexadecimal, so "20" gives 32.
                                                int FuncCode = 3;
                                                if (vm.instruction.Equals("ReadBatterySN") ||
                                                    vm.instruction.Equals("ReadInverterSN"))
                                                    FuncCode = 3;
                                                else
                                                    FuncCode = Convert.ToInt16(
                                                        DuiHelperCheck.getNUm(vm.instruction), 16);
                                                // A row is registered only if number_of_registers
                                                // and start_register both parse as ushort and
                                                // data_type is set. Otherwise no read entry is
                                                // created for it.
                                                if (ushort.TryParse(vm.number_of_registers, out var num) &&
                                                    !string.IsNullOrEmpty(vm.data_type) &&
                                                    ushort.TryParse(vm.start_register, out var address)
                                                   )
                                                {
                                                    // Name starts as the register text and is replaced
                                                    // below. Ratio is fixed at 1, Value starts empty,
                                                    // ColCount takes the slave address and RowCount
                                                    // takes bit_length.
                                                    var newAdddressitem = new VM_UniformModelMVVMModel
                                                    {
                                                        Name = vm.start_register.ToString(),
                                                        Type = vm.data_type,
                                                        StartAddress = vm.start_register, //解析类型
                                                        Startbit = vm.startbit.ToString(),
                                                        Count = vm.number_of_registers.ToString(), //几个寄存器长度
                                                        Value = string.Empty,
                                                        Ratio = "1",
                                                        ColCount = vm.slave_address,
                                                        RowCount = vm.bit_length,
                                                        FuncCode = FuncCode.ToString(),
                                                        SecGroupName = vm.variable_mapping_table, //组号,也就是ssecGroupName
                                                    };
                                                    // The row's variable_name is overwritten with
                                                    // start_register plus "_" and the number of entries
                                                    // already registered for the same address, data type
                                                    // and mapping group. For example, register 100 with
                                                    // two matching entries becomes "100_2", so repeated
                                                    // reads of one address get distinct names.
                                                    var number = commandProcesser3.lstElectricInformationModel
                                                        .FindAll(p => p.StartAddress == vm.start_register && p.Type
                                                            .Contains(vm.data_type) && p.SecGroupName ==
                                                                      vm.variable_mapping_table).Count();
                                                    vm.variable_name =
                                                        vm.start_register.ToString() + string.Format("_{0}", number);
                                                    newAdddressitem.Name = vm.variable_name;
                                                    // An entry is added only if no identical one exists.
                                                    // ColCount carries the slave address, so the same
                                                    // register on a second battery or slave stays a
                                                    // separate entry instead of reusing the first one's
                                                    // reads.
                                                    var newItems = commandProcesser3.lstElectricInformationModel
                                                        .FirstOrDefault(p =>
                                                            p.BMS_Or_PCS == newAdddressitem.BMS_Or_PCS &&
                                                            p.ColCount ==
                                                            newAdddressitem.ColCount //要一样不然名字一样第二块电池的不读第一块电池的第一个组内内容，form1021也未修改
                                                            && p.Name == newAdddressitem.Name //变量名
                                                            && p.Type == newAdddressitem.Type
                                                            && p.Startbit == newAdddressitem.Startbit
                                                            && p.Count == newAdddressitem.Count
                                                            && p.Ratio == newAdddressitem.Ratio
                                                            && p.FuncCode == newAdddressitem.FuncCode
                                                            && p.RowCount == newAdddressitem.RowCount
                                                            && p.StartAddress == newAdddressitem.StartAddress //地址 
                                                            && p.SecGroupName == newAdddressitem.SecGroupName
                                                            && p.Value == newAdddressitem.Value);
                                                    // The back-link to the row is set only on a newly
                                                    // added entry. An identical entry that already
                                                    // exists keeps whatever row it was linked to before.
                                                    if (newItems == null)
                                                    {
                                                        commandProcesser3.lstElectricInformationModel.Add(
                                                            newAdddressitem);
                                                        newAdddressitem.vM_AutoUConfigueModel = vm;
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // An address that is already registered is linked to
                                            // this row instead of being added again. A later row
                                            // with the same start address replaces the earlier
                                            // link.
                                            registerModel.vM_AutoUConfigueModel = vm;
                                        }

                                        // Only the first ReadInverterSN row and the first
                                        // ReadBatterySN row are kept; later ones do not replace
                                        // them.
                                        if (vM_AutoUConfigueModel_ReadInverterSN == null &&
                                            vm.instruction.Equals("ReadInverterSN"))
                                            vM_AutoUConfigueModel_ReadInverterSN = vm;
                                        // This method never resets these two fields, so the first
                                        // SN row seen in an earlier load keeps its place on later
                                        // loads.
                                        if (vM_AutoUConfigueModel_ReadBatterySN == null &&
                                            vm.instruction.Equals("ReadBatterySN"))
                                            vM_AutoUConfigueModel_ReadBatterySN = vm;
                                    }
                                }

                                // rowindex moves with i, starting at 0, and is passed as text to
                                // each IndexedTask.
                                int rowindex = -1;
                                for (int i = 0; i < modelSettingSource.Count; i++)
                                {
                                    var vm1 = modelSettingSource[i];
                                    rowindex++;
                                    // Rows with an empty instruction add no task, but g still
                                    // counts them below.
                                    if (!string.IsNullOrEmpty(vm1.instruction))
                                    {
                                        string comport3 = string.Empty;
                                        if (string.IsNullOrEmpty(vm1.com_port))
                                            comport3 = "逆变器485口";
                                        if (!string.IsNullOrEmpty(vm1.com_port))
                                            comport3 = vm1.com_port.Trim();

                                        CommandProcesser commandProcesser;
                                        // vm1 is added to vx before dispatch, so a last row is
                                        // part of vx when that row clears it.
                                        vx.Add(vm1);
                                        // The processor is looked up again for every row. A port
                                        // missing from DicProcess throws into the catch.
                                        commandProcesser = CommonHelper.DicProcess[comport3].Item2;
                                        // The baud rate is set on the shared port processor row by
                                        // row, so the last row using a port decides its baud.
                                        commandProcesser.baud = vm1.baud_rate;
                                        // From here NameTable holds the taskDic key, not the
                                        // DataTable name. The "实时" test below depends on that key.
                                        vm1.NameTable = item.Key;
                                        // Each case matches the whole space-free instruction text.
                                        // Several names share a handler, and a name with no case
                                        // calls no handler at all.
                                        switch (vm1.instruction)
                                        {
                                        case "0x03&&equal":
                                            equal3(vm1, commandProcesser);
                                            break;
                                        case "0x04&&equal":
                                            equal4(vm1, commandProcesser);
                                            break;
                                        case "0x20&&equal":
                                            equal20(vm1, commandProcesser);
                                            break;
                                        case "0x01&&equal":
                                            equal01(vm1, commandProcesser);
                                            break;
                                        case "0x03&&!equal":
                                            disequal3(vm1, commandProcesser);
                                            break;
                                        case "0x04&&!equal":
                                            disequal4(vm1, commandProcesser);
                                            break;
                                        case "0x20&&!equal":
                                            disequal20(vm1, commandProcesser);
                                            break;
                                        case "0x01&&!equal":
                                            disequal01(vm1, commandProcesser);
                                            break;
                                        case "SendCustomCommandSerial":
                                            sendCustomCommandSerial(vm1, commandProcesser);
                                            break;
                                        case "SendCustomCommandModbus":
                                            sendCustomCommandModbus(vm1, commandProcesser);
                                            break;
                                        // 0x05 and 0x06 both go to set6 with the same arguments.
                                        case "0x06":
                                        case "0x05":
                                            set6(vm1, commandProcesser);
                                            break;
                                        case "0x10":
                                            set10(vm1, commandProcesser);
                                            break;
                                        case "print":
                                            Func<Task<bool>> task4 = () =>
                                            {
                                                // The lambda captures vm1, so write_value is read
                                                // when the task runs rather than when it is built.
                                                return flag4(vm1.write_value);
                                            };
                                            // print, last, wait and RandomDelay add their task
                                            // directly under the row's Index. Dictionary.Add
                                            // throws if an Index is already present, and that
                                            // exception lands in the catch.
                                            dicTask.Add(int.Parse(vm1.Index), task4);
                                            break;
                                        case "Snipate":
                                            Snipate(vm1, commandProcesser);
                                            break;
                                        case "SnipateSCO":
                                            SnipateSCO(vm1, commandProcesser);
                                            break;
                                        case "last":
                                            Func<Task<bool>> task5 = () =>
                                            {
                                                return flag5(vm1.write_value);
                                            };
                                            //调用对应的指令
                                            dicTask.Add(int.Parse(vm1.Index), task5);
                                            // last closes a sequence, so the rows collected so far
                                            // are discarded.
                                            vx.Clear();
                                            break;
                                        case "start_up":
                                            start_up(vm1, commandProcesser);
                                            break;
                                        case "start_up_no_search":
                                            start_up_No_Search_Successful(vm1, commandProcesser);
                                            break;
                                        case "cancel_update":
                                            cancel_update(vm1, commandProcesser);
                                            break;
                                        case "start_up_Immediately":
                                            start_up_Immediately(vm1, commandProcesser);
                                            break;
                                        case "start_dif_up":
                                            start_dif_up(vm1, commandProcesser);
                                            break;
                                        case "start_dif_up_Immediately":
                                            start_dif_up_Immediately(vm1, commandProcesser);
                                            break;
                                        case "wait":
                                            Func<Task<bool>> task = () =>
                                            {
                                                return flag2(vm1.write_value);
                                            };
                                            //调用对应的指令
                                            dicTask.Add(int.Parse(vm1.Index), task);
                                            break;
                                        case "read_can":
                                            read_can(vm1, commandProcesser);
                                            break;
                                        case "read_can&&equal":
                                            read_can_equal(vm1, commandProcesser);
                                            break;
                                        case "read_can&&!equal":
                                            read_can_disequal(vm1, commandProcesser);
                                            break;
                                        case "send_can":
                                            send_can(vm1, commandProcesser);
                                            break;
                                        case "0x03":
                                            _0x03(vm1, commandProcesser);
                                            break;
                                        case "0x04":
                                            _0x04(vm1, commandProcesser);
                                            break;
                                        case "0x20":
                                            _0x20(vm1, commandProcesser);
                                            break;
                                        case "0x01":
                                            _0x01(vm1, commandProcesser);
                                            break;
                                        case "define":
                                            DefineStr(vm1, commandProcesser);
                                            break;
                                        case "UpdateCount":
                                            DefineStr2(vm1, commandProcesser);
                                            break;
                                        case "start_up_ThirdPart":
                                            start_up_ThirdPart(vm1, commandProcesser);
                                            break;
                                        case "setModel":
                                            Set_model(vm1, commandProcesser);
                                            break;
                                        case "setSN":
                                            Set_SN(vm1, commandProcesser);
                                            break;
                                        case "ReadEEPROM":
                                            Read_EEPROM(vm1, commandProcesser);
                                            break;
                                        case "compareEEPROM":
                                            compare_EEPROM(vm1, commandProcesser);
                                            break;
                                        case "readModel":
                                            read_Model(vm1, commandProcesser);
                                            break;
                                        case "ReadInverterSN":
                                            ReadInverterSN(vm1, commandProcesser);
                                            break;
                                        case "ReadBatterySN":
                                            ReadBatterySN(vm1, commandProcesser);
                                            break;
                                        case "start_up_server":
                                            start_up_Server(vm1, commandProcesser);
                                            break;
                                        // All three server start names call start_up_Server with
                                        // the same arguments, so only the row passed in tells them
                                        // apart.
                                        case "start_up_server_bat":
                                            start_up_Server(vm1, commandProcesser);
                                            break;
                                        case "start_up_server_inv":
                                            start_up_Server(vm1, commandProcesser);
                                            break;
                                        case "read_server&&equal":
                                            Read_Server_Equal(vm1, commandProcesser);
                                            break;
                                        case "read_server&&!equal":
                                            Read_Server_disEqual(vm1, commandProcesser);
                                            break;
                                        case "read_server":
                                            Read_Server(vm1, commandProcesser);
                                            break;
                                        case "IsNormal":
                                            IsLongColorDetectorRed_Async(vm1, commandProcesser);
                                            break;
                                        case "IsFindTemplate":
                                            IsLongRunningIsMatch_Async(vm1, commandProcesser);
                                            break;
                                        // IF and ENDIF add no task. Those rows were already
                                        // removed from the table, so the lookup below never meets
                                        // them.
                                        case "IF":
                                            break;
                                        case "ENDIF":
                                            break;
                                        case "OCRRecognize":
                                            IsLongOCRRecognize_Async(vm1, commandProcesser);
                                            break;
                                        case "SendFeishuUrgentPhone":
                                            IsLongFeishuSendUrgentPhone_Async(vm1, commandProcesser);
                                            break;
                                        case "SendFeishuMessage":
                                            IsLongFeishuSendMessage_Async(vm1, commandProcesser);
                                            break;
                                        case "OscilloscopeScreenshots":
                                            IsLongOscilloscopeScreenshotAsync_Async(vm1, commandProcesser);
                                            break;
                                        // ModbusTCP and NetCommand share one handler.
                                        case "ModbusTCP":
                                            IsLongNetCommandAsync_Async(vm1, commandProcesser);
                                            break;
                                        case "NetCommand":
                                            IsLongNetCommandAsync_Async(vm1, commandProcesser);
                                            break;
                                        case "NetCommandWT3000":
                                            IsLongNetCommandWT3000_Async(vm1, commandProcesser);
                                            break;
                                        case "NetCommand&&equal":
                                            IsLongNetCommandAsyncEqualNet_Async(vm1, commandProcesser);
                                            break;
                                        case "NetCommand&&!equal":
                                            IsLongNetCommandAsyncDisEqualNet_Async(vm1, commandProcesser);
                                            break;
                                        case "NetCommandWT3000Download":
                                            IsLongNetCommandWT3000Download_Async(vm1, commandProcesser);
                                            break;
                                        case "PicAnalysis":
                                            IsLongPictureAnalysisAi_Async(vm1, commandProcesser);
                                            break;
                                        case "ShowDialogCommand":
                                            IsLongShowDialogCommand_Async(vm1, commandProcesser);
                                            break;
                                        case "ReadCANSN":
                                            IsLongReadCANSN_Async(vm1, commandProcesser);
                                            break;
                                        case "RandomDelay":
                                            Func<Task<bool>> task6 = () =>
                                            {
                                                return RandomDelay(vm1.write_value);
                                            };
                                            //调用对应的指令
                                            dicTask.Add(int.Parse(vm1.Index), task6);
                                            break;
                                        case "TCP_0x03&&equal":
                                            TCP_equal3(vm1, commandProcesser);
                                            break;
                                        case "TCP_0x03&&!equal":
                                            TCP_disequal3(vm1, commandProcesser);
                                            break;
                                        case "TCP_0x03":
                                            TCP_0x03(vm1, commandProcesser);
                                            break;
                                        // The TCP_0x04 forms use the TCP_0x03 handlers, and
                                        // TCP_0x06 and TCP_0x10 below also call TCP_0x03.
                                        case "TCP_0x04&&equal":
                                            TCP_equal3(vm1, commandProcesser);
                                            break;
                                        case "TCP_0x04&&!equal":
                                            TCP_disequal3(vm1, commandProcesser);
                                            break;
                                        case "TCP_0x04":
                                            TCP_0x03(vm1, commandProcesser);
                                            break;
                                        case "TCP_0x06":
                                            TCP_0x03(vm1, commandProcesser);
                                            break;
                                        case "TCP_0x10":
                                            TCP_0x03(vm1, commandProcesser);
                                            break;
                                        case "Counter":
                                            Counter(vm1, commandProcesser);
                                            break;
                                        }

                                        // These three parses succeeded in the earlier TryParse
                                        // pass over modelSettingSource.
                                        int index = int.Parse(vm1.step_index),
                                            flagsuccessIndex = int.Parse(vm1.success_step_index),
                                            flagfalureIndex = int.Parse(vm1.failed_jump_step_index);
                                        // -1 is the shared placeholder step and always completes
                                        // with true. It is added once and serves every row whose
                                        // target is -1.
                                        if (!dicTask.ContainsKey(-1))
                                        {
                                            Func<Task<bool>> f1 = () => { return Task.FromResult(true); };
                                            dicTask.Add(-1, f1);
                                        }

                                        // x1 is the same value as index and is parsed again only
                                        // for the 6000 test.
                                        if (int.TryParse(vm1.step_index, out var x1))
                                        {
                                            // Only steps numbered 6000 or higher use "back" (-2)
                                            // as a real return flag. Lower steps keep -2 as a
                                            // plain index.
                                            if (x1 >= 6000)
                                            {
                                                if (flagsuccessIndex == -2)
                                                {
                                                    // BackFlagSuccessfulIndex and BackFlagSfaliureIndex
                                                    // are passed into the IndexedTask below, alongside
                                                    // the numeric targets.
                                                    vm1.BackFlagSuccessfulIndex = true;  
                                                }

                                                if (flagfalureIndex == -2)
                                                {
                                                    vm1.BackFlagSfaliureIndex = true;
                                                }
                                            }
                                        }

                                        // Every row that has an instruction gets BackFlagIndex set
                                        // to true here, whatever its step number.
                                        vm1.BackFlagIndex = true;
                                        // On real-time sheets, read and network rows are also
                                        // collected into the real-time list that initialData reset
                                        // at the start.
                                        if (vm1.NameTable.Contains("实时") && 
                                            (
                                                vm1.instruction.Contains("NetCommand")||
                                                vm1.instruction.Contains("read_can")||
                                                vm1.instruction.Contains("read_can&&equal")||
                                                vm1.instruction.Contains("read_can&&!equal")||
                                                vm1.instruction.Contains("03")||
                                                vm1.instruction.Contains("04")||
                                                vm1.instruction.Contains("20")
                                            )
                                            )
                                        {
                                            // The 实时 test reads NameTable, which now holds the
                                            // taskDic key, so the key decides whether a row joins
                                            // the real-time list.
                                            VM_AutoUConfigueModelRealTimes.Add(vm1);
                                        }
                                       

                                        // The task is looked up by Index, so every instruction
                                        // handler must have added an entry under that key. A
                                        // missing one throws KeyNotFoundException, which the catch
                                        // reports.
                                        indexTasks.Add(new TestTaskAPI.IndexTask.IndexedTask<bool>(
                                                vm1.NameTable, index, dicTask[int.Parse(vm1.Index)], flagsuccessIndex,
                                                flagfalureIndex, ActionS<bool>, vm1.NameTable,
                                                rowindex.ToString(), vm1.BackFlagSuccessfulIndex,
                                                vm1.BackFlagSfaliureIndex, vm1
                                            )
                                        );
                                        //添加一个-1 的点 切worktbale表没被当作一个工步 直接跳过的
                                        if (dicTask.ContainsKey(-1) &&
                                            indexTasks.FirstOrDefault(p => p.Task == null) == null)
                                        {
                                            // This entry has an empty name, step -1, targets 0 for
                                            // both outcomes, a callback that does nothing and the
                                            // row text 100000.
                                            indexTasks.Add(new IndexTask.IndexedTask<bool>("", -1, dicTask[-1], 0, 0,
                                                (t, _, task) => { }, "", "100000", false, false, vm1)
                                            );
                                        }
                                    }

                                    // g counts every row, so the tasks are handed over as one
                                    // batch after the sheet's last row, and indexTasks is then
                                    // emptied for the next sheet.
                                    if (g == modelSettingSource.Count - 1)
                                    {
                                        // Example: if keys 1 and 2 are already taken, tables goes
                                        // 1, 2, 3 and this sheet's batch is stored under 3. A
                                        // sheet with no steps stores no batch.
                                        tables++;
                                        while (ListDictionaryTask.ContainsKey(tables)) tables++;
                                        var datalist = new List<IndexTask.IndexedTask<bool>>();
                                        // The batch is copied into a new list, so clearing
                                        // indexTasks afterwards leaves the stored batch intact.
                                        datalist.AddRange(indexTasks);
                                        ListDictionaryTask.Add(tables, datalist);
                                        indexTasks.Clear();
                                    }

                                    g++;
                                }

                                // The grid is refreshed once per built sheet, after its batch has
                                // been stored.
                                InitialDataGridView();
                                // dicTask is emptied per sheet, so Index values may repeat in
                                // different sheets.
                                dicTask.Clear();
                            }
                            else
                            {
                                UCAutoUpdateVerSec.ActionShowMessage?.Invoke("请检查所有指令是否都填写");
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception stops loading and shows three messages: a generic one, the sheet
                // and row recorded last, and the exception text. It is also written to the
                // main-window error log.
                UCAutoUpdateVerSec.ActionShowMessage?.Invoke("文件校验出错了,请检查是否填入正确数值");
                // countIndexerror is the k of the check loop, not the k + 2 row number used in the
                // other messages. StringTableNameError is the sheet set before the checks began.
                UCAutoUpdateVerSec.ActionShowMessage?.Invoke($"表{StringTableNameError},行{countIndexerror}附近出错,请检查!");
                UCAutoUpdateVerSec.ActionShowMessage?.Invoke(e.Message + "!");

                // The log gets the full exception, while the user sees only its message.
                DuiHelperLog.WriteErrorLog(e, LogType.MainWindowError);
            }
        }

        
    }
}
