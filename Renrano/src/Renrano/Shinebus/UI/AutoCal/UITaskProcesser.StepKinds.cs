// Members UITaskProcesser's parts call and no file declares, written from their callers: the step
// kinds the sheet loader dispatches (each registers its job like set10 and send_can do), the
// instruction list the loader checks rows against, the define substitution and the panel update.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Renrano.Component;
using Renrano.Component.Cls;
using TestTaskAPI;

namespace Renrano.Shinebus.UI.AutoCal
{
    public partial class UITaskProcesser
    {
        /// <summary>The first ReadInverterSN / ReadBatterySN row loaded; the SN-writing steps send the SN it read.</summary>
        public static VM_AutoUConfigueModel vM_AutoUConfigueModel_ReadInverterSN;
        public static VM_AutoUConfigueModel vM_AutoUConfigueModel_ReadBatterySN;

        /// <summary>Set when the sheet is run as an automatic calibration (print/random-wait steps only).</summary>
        private bool isautocal;

        /// <summary>
        /// Registers a step's job under its Index: a parsable timeout (minutes) gives one attempt
        /// limited to it; otherwise a parsable retry count gives that many attempts of 400 minutes.
        /// With neither, the job stays null, as in set10.
        /// </summary>
        private void AddStep(VM_AutoUConfigueModel item, Func<TimeSpan, int, Task<bool>> run)
        {
            Func<Task<bool>> task = null;
            if (!string.IsNullOrEmpty(item.timeout) && double.TryParse(item.timeout, out double minutes))
                task = () => run(TimeSpan.FromMinutes(minutes), 1);
            else if (!string.IsNullOrEmpty(item.maximum_number_of_retries) && int.TryParse(item.maximum_number_of_retries, out int retries))
                task = () => run(TimeSpan.FromMinutes(400), retries);
            dicTask.Add(int.Parse(item.Index), task);
        }

        private void AddStep(VM_AutoUConfigueModel item, Func<CancellationToken, VM_AutoUConfigueModel, Task<TaskUtils.StatusTask>> op)
            => AddStep(item, (t, n) => TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(op, t, item, n));

        private void AddStepPlain(VM_AutoUConfigueModel item, Func<CancellationToken, VM_AutoUConfigueModel, Task> op)
            => AddStep(item, (t, n) => TaskUtils.ExecuteWithTimeoutAndRetryManualCancel(op, t, item, n));

        private void equal3(VM_AutoUConfigueModel item, CommandProcesser p) => AddStep(item, (c, m) => p.LongRunningIsSendReadMessage03_EqualAsync(c, m));
        private void equal4(VM_AutoUConfigueModel item, CommandProcesser p) => AddStep(item, (c, m) => p.LongRunningIsSendReadMessage04_EqualAsync(c, m));
        private void equal20(VM_AutoUConfigueModel item, CommandProcesser p) => AddStep(item, (c, m) => p.LongRunningIsSendReadMessage20_EqualAsync(c, m));
        private void equal01(VM_AutoUConfigueModel item, CommandProcesser p) => AddStep(item, (c, m) => p.LongRunningIsSendReadMessage01_EqualAsync(c, m));
        private void disequal3(VM_AutoUConfigueModel item, CommandProcesser p) => AddStep(item, (c, m) => p.LongRunningIsSendReadMessage03_disEqualAsync(c, m));
        private void disequal4(VM_AutoUConfigueModel item, CommandProcesser p) => AddStep(item, (c, m) => p.LongRunningIsSendReadMessage04_disEqualAsync(c, m));
        private void disequal20(VM_AutoUConfigueModel item, CommandProcesser p) => AddStep(item, (c, m) => p.LongRunningIsSendReadMessage20_disEqualAsync(c, m));
        private void disequal01(VM_AutoUConfigueModel item, CommandProcesser p) => AddStep(item, (c, m) => p.LongRunningIsSendReadMessage01_disEqualAsync(c, m));
        private void _0x03(VM_AutoUConfigueModel item, CommandProcesser p) => AddStep(item, (c, m) => p.LongRunningIsSendReadMessage03_Async(c, m));
        private void _0x04(VM_AutoUConfigueModel item, CommandProcesser p) => AddStep(item, (c, m) => p.LongRunningIsSendReadMessage04_Async(c, m));
        private void _0x20(VM_AutoUConfigueModel item, CommandProcesser p) => AddStep(item, (c, m) => p.LongRunningIsSendReadMessage20_Async(c, m));
        private void _0x01(VM_AutoUConfigueModel item, CommandProcesser p) => AddStep(item, (c, m) => p.LongRunningIsSendReadMessage01_Async(c, m));
        private void set6(VM_AutoUConfigueModel item, CommandProcesser p) => AddStep(item, (c, m) => p.LongRunningIsSendReadMessage06Async(c, m));
        private void TCP_equal3(VM_AutoUConfigueModel item, CommandProcesser p) => AddStep(item, (c, m) => p.LongRunningIsTCPNet_EqualAsync(c, m));
        private void TCP_disequal3(VM_AutoUConfigueModel item, CommandProcesser p) => AddStep(item, (c, m) => p.LongRunningIsTCPNet_disEqualAsync(c, m));
        private void TCP_0x03(VM_AutoUConfigueModel item, CommandProcesser p) => AddStep(item, (c, m) => p.LongRunningIsTCPNet_Async(c, m));
        private void sendCustomCommandSerial(VM_AutoUConfigueModel item, CommandProcesser p) => AddStepPlain(item, p.LongRunningSendCustomCommandSerialAsync);
        private void sendCustomCommandModbus(VM_AutoUConfigueModel item, CommandProcesser p) => AddStepPlain(item, p.LongRunningSendCustomCommandModbusAsync);
        private void read_can_disequal(VM_AutoUConfigueModel item, CommandProcesser p) => AddStepPlain(item, p.LongRunningRead_CAN_disequal_Async);
        private void Counter(VM_AutoUConfigueModel item, CommandProcesser p) => AddStepPlain(item, p.LongRunningIsCounter_Async);

        /// <summary>A "define" row sets its names to its values for the later rows.</summary>
        private void DefineStr(VM_AutoUConfigueModel item, CommandProcesser p) => AddStepPlain(item, p.LongRunningReplaceString_Async);

        /// <summary>An "UpdateCount" row was taken in when the sheet was read; its step only passes.</summary>
        private void DefineStr2(VM_AutoUConfigueModel item, CommandProcesser p) => dicTask.Add(int.Parse(item.Index), () => Task.FromResult(true));

        /// <summary>"wait": write_value seconds; only the run's stop token cuts it short.</summary>
        private async Task<bool> flag2(string write_value)
        {
            if (int.TryParse(write_value, out var seconds))
                await Task.Delay(TimeSpan.FromSeconds(seconds), UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token);
            return true;
        }

        /// <summary>"print": writes write_value to the run's output.</summary>
        private Task<bool> flag4(string write_value)
        {
            OutPutMessage?.Invoke(write_value);
            return Task.FromResult(true);
        }

        /// <summary>"last": closes the sequence.</summary>
        private Task<bool> flag5(string write_value) => Task.FromResult(true);

        private static readonly Random random = new Random();

        /// <summary>"RandomDelay": write_value "(min,max)" in milliseconds.</summary>
        private async Task<bool> RandomDelay(string write_value)
        {
            if (!string.IsNullOrEmpty(write_value) && write_value.Contains("(") && write_value.Contains(")") && write_value.Contains(","))
            {
                var minMax = write_value.Trim('(', ')').Split(',');
                double min = Convert.ToDouble(minMax[0]), max = Convert.ToDouble(minMax[1]);
                await Task.Delay(TimeSpan.FromMilliseconds(min + random.NextDouble() * (max - min)), UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token);
            }
            return true;
        }

        /// <summary>A field of the row that names an entry of the define sheet takes that entry's value.</summary>
        private void stringDefine(VM_AutoUConfigueModel row)
        {
            foreach (var property in typeof(VM_AutoUConfigueModel).GetProperties().Where(o => o.PropertyType == typeof(string) && o.CanRead && o.CanWrite))
            {
                var value = (property.GetValue(row) as string)?.Trim();
                var define = string.IsNullOrEmpty(value) ? null : UCAutoUpdateVerSec.definitelTuples.FirstOrDefault(o => o.Name?.Trim() == value);
                if (define != null)
                    property.SetValue(row, define.Value);
            }
        }

        /// <summary>The finished step's row gets its duration, log line, result and the highlight moves on.</summary>
        private void ActionS<T>(bool o, long timesElapsed, IndexTask.IndexedTask<T> indexer)
        {
            if (indexer is IndexTask.IndexedTask<bool> task)
                handleAutoCalResult(task, task.VM_AutoUConfigueModelCurrent, int.Parse(task.RowIndex))(o, timesElapsed, task);
        }

        /// <summary>The sheet's rows (the runner reads the device mode of the first).</summary>
        public List<VM_AutoUConfigueModel> VM_AutoUConfigueModels => modelSettingSource;

        /// <summary>The thread each device mode's steps run on.</summary>
        public Dictionary<object, long> DicTaskThreadInstance = new Dictionary<object, long>();

        /// <summary>The run of the sheet's steps StartTask began (the runner's watchdog reads its state).</summary>
        public Task RunTaskAllDeviceResult { get; private set; } = Task.CompletedTask;

        /// <summary>
        /// Runs the sheet's steps from its first step, following each step's jumps, until a -1 target or a stop.
        /// A stopped run has ended too: the next run's watchdog, which first reads this run's state, must not
        /// take it for a cancelled run and restart (that is, stop) the new one.
        /// </summary>
        public Task StartTask()
        {
            indexTask = new IndexTask();
            RunTaskAllDeviceResult = Task.Run(async () =>
            {
                try
                {
                    foreach (var tasks in ListDictionaryTask.OrderBy(o => o.Key).Select(o => o.Value).Where(o => o.Count > 0))
                        await indexTask.RunTasks(tasks, tasks[0].Index);
                }
                catch (OperationCanceledException)
                {
                }
            });
            return RunTaskAllDeviceResult;
        }

        /// <summary>Starts the sheet's run on the current worker thread.</summary>
        public void TaskThread_Exec() => StartTask();

        /// <summary>Before a run: every firmware file an update step names must exist.</summary>
        public Task<bool> CheckIsExistFile()
        {
            string[] updates = { "start_up", "start_up_no_search", "start_up_Immediately", "start_up_ThirdPart" };
            foreach (var item in modelSettingSource.Where(o => updates.Contains(o.instruction?.Trim())))
            {
                if (!File.Exists(item.write_value))
                {
                    UCAutoUpdateVerSec.ActionShowMessage?.Invoke($"表:{item.NameTable},工步索引:{item.step_index},升级文件{item.write_value}不存在");
                    return Task.FromResult(false);
                }
            }
            return Task.FromResult(true);
        }

        /// <summary>Shows the loaded rows in the step grid.</summary>
        private void InitialDataGridView()
        {
            HelperWin.UpdateUI(this, () =>
            {
                dataGridView1.DataSource = SelDatatable;
                SelDatatable.ResetBindings();
            });
        }

        /// <summary>Colours only the given row of the grid and shows it.</summary>
        private static void SetHighlightedOnlyRow(DataGridView grid, int columnIndex, int rowIndex)
        {
            foreach (DataGridViewRow row in grid.Rows)
                row.DefaultCellStyle.BackColor = row.Index == rowIndex ? System.Drawing.Color.Green : grid.DefaultCellStyle.BackColor;
            if (rowIndex >= 0 && rowIndex < grid.Rows.Count)
                grid.CurrentCell = grid.Rows[rowIndex].Cells[columnIndex];
        }
    }

    /// <summary>The device an SN row reads for (the text after the last '_' of update_Type).</summary>
    public enum UpdateType
    {
        inv,
        bat,
    }

    /// <summary>The instructions a step row may hold (the kinds UITaskProcesser dispatches).</summary>
    public static class StringInstrument
    {
        public const string Read03Equal = "0x03&&equal", Read04Equal = "0x04&&equal", Read20Equal = "0x20&&equal", Read01Equal = "0x01&&equal";
        public const string Read03DisEqual = "0x03&&!equal", Read04DisEqual = "0x04&&!equal", Read20DisEqual = "0x20&&!equal", Read01DisEqual = "0x01&&!equal";
        public const string Read03 = "0x03", Read04 = "0x04", Read20 = "0x20", Read01 = "0x01", Write05 = "0x05", Write06 = "0x06", Write10 = "0x10";
        public const string SendCustomCommandSerial = "SendCustomCommandSerial", SendCustomCommandModbus = "SendCustomCommandModbus";
        public const string print = "print", Snipate = "Snipate", SnipateSCO = "SnipateSCO", last = "last", wait = "wait", RandomDelay = "RandomDelay", Counter = "Counter";
        public const string start_up = "start_up", start_up_no_search = "start_up_no_search", cancel_update = "cancel_update", start_up_Immediately = "start_up_Immediately";
        public const string start_dif_up = "start_dif_up", start_dif_up_Immediately = "start_dif_up_Immediately", start_up_ThirdPart = "start_up_ThirdPart";
        public const string read_can = "read_can", read_can_equal = "read_can&&equal", read_can_disequal = "read_can&&!equal", send_can = "send_can", ReadCANSN = "ReadCANSN";
        public const string define = "define", UpdateCount = "UpdateCount", IF = "IF", ENDIF = "ENDIF";
        public const string setModel = "setModel", setSN = "setSN", ReadEEPROM = "ReadEEPROM", compareEEPROM = "compareEEPROM", readModel = "readModel";
        public const string ReadInverterSN = "ReadInverterSN", ReadBatterySN = "ReadBatterySN";
        public const string start_up_server = "start_up_server", start_up_server_bat = "start_up_server_bat", start_up_server_inv = "start_up_server_inv";
        public const string read_server = "read_server", read_server_equal = "read_server&&equal", read_server_disequal = "read_server&&!equal";
        public const string IsNormal = "IsNormal", IsFindTemplate = "IsFindTemplate", OCRRecognize = "OCRRecognize", PicAnalysis = "PicAnalysis", OscilloscopeScreenshots = "OscilloscopeScreenshots";
        public const string Feishu = "SendFeishuMessage", FeishuUrgentPhone = "SendFeishuUrgentPhone", ShowDialogCommand = "ShowDialogCommand";
        public const string ModbusTCP = "ModbusTCP", NetCommand = "NetCommand", NetCommandEqual = "NetCommand&&equal", NetCommandDisEqual = "NetCommand&&!equal";
        public const string NetCommandWT3000 = "NetCommandWT3000", NetCommandWT3000Download = "NetCommandWT3000Download";
        public const string TCP_0x03_equal = "TCP_0x03&&equal", TCP_0x03_disequal = "TCP_0x03&&!equal", TCP_0x03 = "TCP_0x03";
        public const string TCP_0x04_equal = "TCP_0x04&&equal", TCP_0x04_disequal = "TCP_0x04&&!equal", TCP_0x04 = "TCP_0x04", TCP_0x06 = "TCP_0x06", TCP_0x10 = "TCP_0x10";
    }
}

namespace Renrano.Shinebus.Frm
{
    public partial class Form1
    {
        /// <summary>
        /// The runner's ports, in the order of its port controls (UCAutoUpdateVerSec's listcontrol:
        /// the six 485 links, then the CAN links 1, 3, 2, 4), then the network entry (no control). A step's com_port names one of them.
        /// </summary>
        public enum ComName
        {
            逆变器485口,
            PM3485口,
            逆变器USB口,
            PM2485口,
            工装板,
            工装板2,
            CAN1,
            CAN3,
            CAN2,
            CAN4,
            网络,
        }
    }
}
