/*
 * Runs single steps of a table-driven test script and reports on them. AutoNewThreadProcessLogic
 * picks a path for each step. Rows whose table name contains 实时 look up an address row and make
 * one synchronous call to TestContext.NewAddressReplyRuntime. All other rows go through
 * longRuningTaskProcess or its random-wait variant, which wrap a CommandProcesser method in
 * TaskUtils.ExecuteWithTimeoutAndRetryManualCancel with a 400-minute limit and the argument 4. The
 * delegate from handleAutoCalResult then stores the elapsed time and result on the step, logs a
 * line through OutPutMessage and moves the green highlight in dataGridView1.
 * ValidateAutoConfigDatas checks the whole list first and returns false at the first row that
 * fails a blocking check.
 */
using Renrano.CANBasic.Models;
using Renrano.Component;
using Renrano.Component.Cls;
using Renrano.Core;
using Renrano.DuiHelpers.MVVM;
using Renrano.ThirdPartAssistantProcess;
using SampleNet;
using ShineBus.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Text;
using System.IO.Ports;
using System.Linq;
using System.Net.Sockets;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Messaging;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Xml;
using Peak.Can.Basic;
using static TestTaskAPI.IndexTask;
using TCanMessage = Peak.Can.Basic.TPCANMsg;
using TCanTimestamp = Peak.Can.Basic.TPCANTimestamp;

namespace Renrano.Shinebus.UI.AutoCal
{
    public partial class UITaskProcesser : UserControl
    {
        
        #region 脚本执行器时间监测

        /// <summary>
        /// Splits milliseconds with integer division. For example, 3,723,456 gives 1 hour; the
        /// 123,456 left over gives 2 minutes, 3 seconds and 456 ms. Hours are not wrapped at 24.
        /// </summary>
        private static (int, int, int, int) watchTimes(long timesElapsed)
        {
            int hours = (int)(timesElapsed / (1000 * 60 * 60));
            int minutes = (int)(timesElapsed % (1000 * 60 * 60) / (1000 * 60));
            int seconds = (int)(timesElapsed % (1000 * 60) / 1000);
            int milliseconds = (int)(timesElapsed % 1000);
            return (hours, minutes, seconds, milliseconds);
        }
        /// <summary>
        /// In auto mode every step runs LongRunningprintAsync. Otherwise row c is highlighted
        /// first, a "last" instruction runs LongRunninglastMessageAsync, and any other runs
        /// LongRunningWaitAsync. rowindex is not read here.
        /// </summary>
        private async Task<bool> longRuningTaskProcess(CommandProcesser commandProcesser, int rowindex,int c, VM_AutoUConfigueModel item)
        {
            // 执行长时间运行的任务
            if (isautocal == true)
            {
                return await TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(
                    commandProcesser
                    .LongRunningprintAsync,
                    TimeSpan.FromMinutes(400),
                    item
                    , 4
                    );
            }
            else
            {
                // Highlighting happens only while the grid has a current cell; it looks up the
                // combo column named nameHight and passes its index with row c.
                if (dataGridView1.CurrentCell != null)
                {
                    // 查找具有 Name 为 "nameHight" 的列  
                    DataGridViewColumn columnnameHight = dataGridView1.Columns.Cast<DataGridViewColumn>()
                        .FirstOrDefault(column => column is IItemSource_DataGridViewCmbEditColumn comboBoxColumn && comboBoxColumn.Name == "nameHight");
                    SetHighlightedOnlyRow(dataGridView1, columnnameHight.Index, c);
                }
                if (item.instruction.Equals("last"))
                {

                    // 执行长时间运行的任务
                    return await TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(
                        commandProcesser
                        .LongRunninglastMessageAsync,
                        TimeSpan.FromMinutes(400),
                        item
                        , 4
                        );
                }
                else
                {
                    // 执行长时间运行的任务
                    return await TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(
                        commandProcesser
                        .LongRunningWaitAsync,
                        TimeSpan.FromMinutes(400),
                        item
                        , 4
                        );
                }

            }
        }
        /// <summary>
        /// The random wait runs only in auto mode; outside it the step is skipped and reported as
        /// passed.
        /// </summary>
        private async Task<bool> longRuningTaskProcessrandWaitAsync(CommandProcesser commandProcesser, int rowindex, int c, VM_AutoUConfigueModel item)
        {
            if (isautocal == true)
            {
                // 执行长时间运行的任务
                return await TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(
                   commandProcesser
                   .LongRunningRandoWaitAsync,
                   TimeSpan.FromMinutes(400),
                   item
                   , 4
                   );
            }
            return true;
        }
        #endregion
        /// <summary>
        /// Builds the panel-update delegate for one finished step (ActionS runs it).
        /// </summary>
        private Action<bool, long, IndexedTask<bool>> handleAutoCalResult(IndexedTask<bool> indexedTask, VM_AutoUConfigueModel item, int rowindex)
        {
            /// <summary>
            /// 更新作业面板的数据
            /// </summary>  
            /// <param name="o">结果值是和成功失败</param>
            /// <param name="timesElapsed">单个步骤执行时间</param>
            Action<bool ,long ,IndexedTask<bool> > UpdatePanelData = (o ,timesElapsed,indexer) =>
            {
                // Real-time steps only record the elapsed time, plus the result when it is false,
                // and log only when output_value has text. A success leaves item.result as it was.
                if (item?.NameTable.Contains("实时") == true)
                {
                    var (hours, minutes, seconds, milliseconds) = watchTimes(timesElapsed);

                    item.OperationSpanTime = $"{hours:D2}:{minutes:D2}:{seconds:D2}:{milliseconds}";
                    if (o == false)
                    {
                        item.result = o.ToString();
                        if (item.result == false.ToString()&&!string.IsNullOrEmpty(item.output_value))
                        {
                            this.OutPutMessage?.Invoke(PubLangSer.Lang(Langs.工步) + ":" + item.step_index + "," + item.step_name + PubLangSer.Lang(Langs.结果) + ":" + o.ToString());
                            this.OutPutMessage?.Invoke(item.step_name + "," + PubLangSer.Lang(Langs.输出) + ":" + item.output_value);
                        }
                    }
                }
                else
                {
                    // "last" steps leave the time, the result and the highlight unchanged and
                    // print nothing.
                    if (item?.instruction?.Equals("last") == true)
                    {
                        return;
                    }
                    var (hours, minutes, seconds, milliseconds) = watchTimes(timesElapsed);

                    item.OperationSpanTime = $"{hours:D2}:{minutes:D2}:{seconds:D2}:{milliseconds}";
                    // These are substring matches, so "03", "04" and "20" match any instruction
                    // that contains those digits anywhere. Matching steps log their read value.
                    if (item.instruction.Contains("03") || item.instruction.Contains("04") || item.instruction.Contains("20") || item.instruction.Contains("OCR") || item.instruction.Contains("read_can") || item.instruction.Contains("ReadCANSN") || item.instruction.Contains("PicAnalysis") || item.instruction.Contains("OscilloscopeScreenshots") || item.instruction.Contains("Snipate") || item.instruction.Contains("readModel"))
                    {
                        if (item.instruction.Contains("equal"))
                        {
                            // Comparing steps log OutputString with compare_value, and fall back
                            // to output_value when OutputString is empty.
                            if (!string.IsNullOrEmpty(item.OutputString))
                            {
                                this.OutPutMessage?.Invoke(PubLangSer.Lang(Langs.工步) + ":" + item.step_index + "," + item.step_name + "," + PubLangSer.Lang(Langs.指令) + ":" + item.instruction + "," + PubLangSer.Lang(Langs.输出) + ":" + item.OutputString + "," + PubLangSer.Lang(Langs.比较值) + ":" + item.compare_value + "," + PubLangSer.Lang(Langs.结果) + ":" + o.ToString() + "," + PubLangSer.Lang(Langs.耗时) + ":" + item.OperationSpanTime);

                            }
                            else
                            {
                                this.OutPutMessage?.Invoke(PubLangSer.Lang(Langs.工步) + ":" + item.step_index + "," + item.step_name + "," + PubLangSer.Lang(Langs.指令) + ":" + item.instruction + "," + PubLangSer.Lang(Langs.输出) + ":" + item.output_value + "," + PubLangSer.Lang(Langs.比较值) + ":" + item.compare_value + "," + PubLangSer.Lang(Langs.结果) + ":" + o.ToString() + "," + PubLangSer.Lang(Langs.耗时) + ":" + item.OperationSpanTime);

                            }
                        }
                        else
                        {
                            this.OutPutMessage?.Invoke(PubLangSer.Lang(Langs.工步) + ":" + item.step_index + "," + item.step_name + "," + PubLangSer.Lang(Langs.输出) + ":" + item.output_value + "," + PubLangSer.Lang(Langs.结果) + ":" + o.ToString() + "," + PubLangSer.Lang(Langs.耗时) + ":" + item.OperationSpanTime);

                        }
                    }
                    else
                    {
                        this.OutPutMessage?.Invoke(PubLangSer.Lang(Langs.工步) + ":" + item.step_index + "," + item.step_name + "," + PubLangSer.Lang(Langs.结果) + ":" + o.ToString() + "," + PubLangSer.Lang(Langs.耗时) + ":" + item.OperationSpanTime);

                    }

                    // For every non-"last" step the result is stored after the log line is
                    // printed, whatever the outcome.
                    item.result = o.ToString();

                    HelperWin.UpdateUI(this, () =>
                    {

                        //获取当前的DataGridView的索引
                        int currentRowIndex = int.Parse(indexer.RowIndex);
                        // 恢复之前批次的任务行的原始背景色和文字颜色  
                        foreach (DataGridViewRow dataGridViewRow in this.dataGridView1.Rows)
                        {
                            // This compares against the field this.currentRowIndex, not the local
                            // of the same name. The row remembered from the previous call keeps
                            // its colour, and all other rows get the default back.
                            if (dataGridViewRow.Index != this.currentRowIndex)
                            {
                                dataGridViewRow.DefaultCellStyle.BackColor = this.dataGridView1.DefaultCellStyle.BackColor;//每次执行前恢复默认背景色 
                            }
                        }
                        // 设置新批次的任务行的背景色和文字颜色
                        var willcurrentRowIndex = int.Parse(indexer.RowIndex) + 1;
                        // The next row turns green, becomes current and scrolls to the top. For
                        // example, RowIndex "4" greens row 5 and stores 4. On the last row nothing
                        // moves and the field keeps its old value.
                        if (willcurrentRowIndex < this.dataGridView1.Rows.Count)
                        {
                            this.dataGridView1.Rows[willcurrentRowIndex].DefaultCellStyle.BackColor = Color.Green;
                            this.dataGridView1.CurrentCell = this.dataGridView1.Rows[willcurrentRowIndex].Cells[0];
                            this.currentRowIndex = currentRowIndex;
                            this.dataGridView1.FirstDisplayedScrollingRowIndex = willcurrentRowIndex;
                        }
                    });


                }

            };
            return UpdatePanelData;
        }
        /// <summary>
        /// Routes one step: real-time tables are handled inline, and everything else goes through
        /// the long-running helpers.
        /// </summary>
        private async Task<bool> AutoNewThreadProcessLogic(CommandProcesser commandProcesser, VM_AutoUConfigueModel item, int rowindex,int c)
        {
            if (item.NameTable.Contains("实时"))
            {

                // If no address row matches both table and name, the step fails without
                // calling the reply.
                DataGridViewOriginalModel dataGridViewOriginalModel = this.vm_originaldatamodel.Where(o => o.BasieAddressModel.SecGroupName.Trim().Equals(item.variable_mapping_table) && o.BasieAddressModel.Name.Equals(item.variable_name)).FirstOrDefault();
                if (dataGridViewOriginalModel == null)
                {
                    item.result = false.ToString();
                    return false;
                }

                this.OutPutMessage?.Invoke(PubLangSer.Lang(Langs.工步) + ":" + item.step_index + "--" + item.step_name + "-" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + PubLangSer.Lang(Langs.开始));

                // This path runs synchronously with an empty DataModelDifferent list and the
                // matched row's ModelWayBecomeById. The returned flag becomes the step result, and
                // start and end are logged with wall-clock time.
                bool state = TestContext.NewAddressReplyRuntime(
                    this.CanSignal,
                    this.gClientSocket,
                    commandProcesser.InstructionRealTime37_3,
                    this.m_pcanasp,
                    new List<DataModelDifferent>(),
                    this.TargetModelInstance,
                    dataGridViewOriginalModel.BasieAddressModel.ModelWayBecomeById
                    );
                this.OutPutMessage?.Invoke(PubLangSer.Lang(Langs.工步) + ":" + item.step_index + "--" + item.step_name + "-" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + PubLangSer.Lang(Langs.结束));

                item.result = state.ToString();

                return state;
            }
            else
            {
                // "last", wait and the default branch all call longRuningTaskProcess, which picks
                // its own method. WaitRandom is tested before the wait check because it also
                // contains "Wait".
                if (item.instruction.Equals("last"))
                {
                    return await longRuningTaskProcess(commandProcesser, rowindex,c, item);
                }
                else if (item.instruction.Equals("WaitRandom"))
                {
                    return await longRuningTaskProcessrandWaitAsync(commandProcesser, rowindex, c ,item);
                }
                else if (item.instruction.Contains("wait") || item.instruction.Contains("Wait"))
                {
                    return await longRuningTaskProcess(commandProcesser, rowindex,c, item);
                }
                else
                {
                    // 操作其他类型的socket和串口
                    return await longRuningTaskProcess(commandProcesser, rowindex,c, item);
                }
            }
        }

        /// <summary>
        /// Shows a message naming the sheet, the step index and row i + 2, so list index 0 is
        /// reported as row 2.
        /// </summary>
        private bool ValidateAutoConfigDatas(List<VM_AutoUConfigueModel> dataModels)
        {
            for (int i = 0; i < dataModels.Count; i++)
            {
                VM_AutoUConfigueModel dataItem = dataModels[i];
                // readModel steps may only name one of these three target models.
                if (dataItem.instruction.StartsWith("readModel"))
                {
                    List<string> list = new List<string>() { "InstructionUpdate_4", "TargetModelBindingSource", "TargetModelInstance" };
                    if (!list.Contains(dataItem.target_model))
                    {

                        UCAutoUpdateVerSec.ActionShowMessage?.Invoke($"表:{dataItem.NameTable},行号:{i + 2},工步索引{dataItem.step_index},存在无法支持的远程地址，请检查");
                        return false;
                    }
                }
                // backkeyUpdate needs a row matching both table and name. A missing start_register
                // entry (a name containing the register plus "_") is only logged and does not fail
                // validation.
                if (dataItem.instruction.Contains("backkeyUpdate"))
                {
                    if (vm_originaldatamodel.Where(o => o.BasieAddressModel.SecGroupName.Trim().Equals(dataItem.variable_mapping_table) && o.BasieAddressModel.Name.Equals(dataItem.variable_name)).Count() <= 0)
                    {
                        UCAutoUpdateVerSec.ActionShowMessage?.Invoke($"表:{dataItem.NameTable},行号:{i + 2},工步索引{dataItem.step_index},填写变量名称{dataItem.variable_name},填写地址表{dataItem.variable_mapping_table}没有找到存在" + "");
                        return false;
                    }
                    if (vm_originaldatamodel.Where(o => o.BasieAddressModel.Name.Contains(dataItem.start_register.ToString() + "_")).Count() <= 0)
                    {

                        this.AddInfoToTextBoxR("modul:" + dataItem.variable_name + "--Address" + dataItem.start_register + "cannot be found", true);
                    }
                }
                if (dataItem.instruction.Contains("AddNewAddress"))
                {
                    // new_address is parsed into a model, and a loaded row must equal it on all
                    // eleven fields; here SecGroupName is compared untrimmed.
                    VM_UniformModelMVVMModel newAdddressitem = new VM_UniformModelMVVMModel(dataItem.new_address);

                    if (this.vm_originaldatamodel.Where(o => o.BasieAddressModel.Name.Equals(newAdddressitem.Name) &&
                    o.BasieAddressModel.Type.Equals(newAdddressitem.Type) &&
                    o.BasieAddressModel.StartAddress.Equals(newAdddressitem.StartAddress) &&
                    o.BasieAddressModel.Startbit.Equals(newAdddressitem.Startbit) &&
                    o.BasieAddressModel.Count.Equals(newAdddressitem.Count) &&
                    o.BasieAddressModel.Value.Equals(newAdddressitem.Value) &&
                    o.BasieAddressModel.Ratio.Equals(newAdddressitem.Ratio) &&
                    o.BasieAddressModel.ColCount.Equals(newAdddressitem.ColCount) &&
                    o.BasieAddressModel.RowCount.Equals(newAdddressitem.RowCount) &&
                    o.BasieAddressModel.FuncCode.Equals(newAdddressitem.FuncCode) &&
                    o.BasieAddressModel.SecGroupName.Equals(newAdddressitem.SecGroupName)).Count() <= 0)
                    {
                        // Parsing the member's name and converting it back yields that same name,
                        // which becomes the logged text.
                        this.AddInfoToTextBoxR(Enum.Parse(Langs.新增地址无法使用可能不存在新地址的.GetType(), Langs.新增地址无法使用可能不存在新地址的.ToString()).ToString(), true);
                        return false;
                    }

                }
                if (dataItem.instruction.Contains(PubLangSer.Lang(Langs.搜索工程)))
                {
                    // Reads the PropertyName of the first data binding on the nameHight column and
                    // resolves Renrano.Core.CusModelType plus that name by reflection.
                    // target_model must then be a defined name of that type. Type.GetType with a
                    // bare namespace name searches only the calling assembly and mscorlib.
                    DataGridViewColumn columnnameHight = this.dataGridView1.Columns.Cast<DataGridViewColumn>()
                        .FirstOrDefault(column => column is IItemSource_DataGridViewCmbEditColumn comboBoxColumn && comboBoxColumn.Name == "nameHight");

                    // 确保至少有1条绑定，访问第1个绑定的PropertyName 
                    var hasSourceName = ((IItemSource_DataGridViewCmbEditColumn)columnnameHight).DataBindings[0].PropertyName;
                    string columnclassname = "Renrano.Core.CusModelType." + hasSourceName;
                    var type = Type.GetType(columnclassname);
                    if (!Enum.IsDefined(type, dataItem.target_model))
                    {
                        UCAutoUpdateVerSec.ActionShowMessage?.Invoke($"表:{dataItem.NameTable},行号:{i + 2},工步索引{dataItem.step_index},填写最终搜索数据源:[{dataItem.target_model}]有误,填入不存在的工程类型");
                        return false;
                    }
                }

                if (!string.IsNullOrEmpty(dataItem.instruction.Trim())
                    )
                {
                    // Blank instructions are skipped. Any other instruction must exactly match,
                    // case-sensitively, the name of a public instance member of
                    // InstructionTypeEnum.
                    var attribute = typeof(InstructionTypeEnum)
                        .GetMembers(BindingFlags.Public | BindingFlags.Instance).Select(o => o.Name).ToList();

                    if (attribute.Contains(dataItem.instruction) == false)
                    {
                        UCAutoUpdateVerSec.ActionShowMessage?.Invoke($"表:{dataItem.NameTable},行号:{i + 2},工步索引{dataItem.step_index},填写指令:[{dataItem.instruction}]有误,填入不存在的指令");
                        return false;
                    }
                }
                // Ports containing "PCAN_" are exempt; any other non-blank port must name a public
                // instance member of EnumDevice.
                if (!string.IsNullOrEmpty(dataItem.variable_mapping_point.Trim())
                    && dataItem.variable_mapping_point.Contains("PCAN_") == false
                    )
                {
                    var attribute = typeof(EnumDevice)
                        .GetMembers(BindingFlags.Public | BindingFlags.Instance).Select(o => o.Name).ToList();

                    if (attribute.Contains(dataItem.variable_mapping_point) == false)
                    {
                        UCAutoUpdateVerSec.ActionShowMessage?.Invoke($"表:{dataItem.NameTable},行号:{i + 2},工步索引{dataItem.step_index},填写通信端口:[{dataItem.variable_mapping_point}]有误,填入不存在");
                        return false;
                    }
                }
                // A non-blank mapping table must equal the SecGroupName of at least one loaded
                // row, with both sides trimmed.
                if (!string.IsNullOrEmpty(dataItem.variable_mapping_table.Trim()))
                {
                    bool isfind = vm_originaldatamodel.Where(o => o.BasieAddressModel.SecGroupName.Trim().Equals(dataItem.variable_mapping_table.Trim())).Count() > 0;
                    if (!isfind)
                    {
                        UCAutoUpdateVerSec.ActionShowMessage?.Invoke($"表:{dataItem.NameTable},行号:{i + 2},工步索引{dataItem.step_index},填写地址表:[{dataItem.variable_mapping_table}]有误,地址表没找到");
                        return false;
                    }
                }
            }
            // Reached only when every row passes the blocking checks; an empty list also returns
            // true.
            return true;
        }
        
    }

}
