// The members of UC_ParameterMainFormVersionThird that its other parts call and no file holds:
// the log output (ReadstringsBlue, RichboxOutputStrings), register writes and reads that wait for the
// device's answer (SetModelAsync, ReadDataAsync), the reference sheet's load (InitialDatas), the tables
// of the Excel export (Data03, CombinationsDataTable) and the summary of a run (StringBuilderFinalStrings).
// Written from their callers, after the same-named members of the other screens.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Renrano.Component.Cls;
using ShineBus.Model;

namespace Renrano.Shinebus.UI.SafetyParameterExport
{
    /// <summary>One row of the model/country sheet (columns 1, 2, 3, 4, 7, 9, 10, in this order).</summary>
    public class DeviceInfo
    {
        public string ModelName { get; set; }
        public string BModel { get; set; }
        public string CountryName { get; set; }
        public string CountryOption { get; set; }
        public string ActualModel { get; set; }
        public string DisplayCharacter { get; set; }
        public string RegionNumber { get; set; }
    }

    public partial class UC_ParameterMainFormVersionThird
    {
        /// <summary>Register write/read options of the screen (the default-restore register among them).</summary>
        private VM_UniformModelMVVMModel vM_UniformModelMVVMModel = new VM_UniformModelMVVMModel();
        /// <summary>Reference sheet by column: column index → (cell text, column name) a row.</summary>
        private Dictionary<int, List<(string, string)>> dicTempDicListColumnData2 = new Dictionary<int, List<(string, string)>>();
        private Dictionary<string, List<string>> columnData = new Dictionary<string, List<string>>();
        private StringBuilder ExportData = new StringBuilder();
        private List<string> DataParameterNUM = new List<string>();

        /// <summary>Appends a time-stamped line in blue to the log box and the exportable log.</summary>
        private void ReadstringsBlue(string str) => OutputLine(str, Color.Blue);

        /// <summary>Appends a time-stamped line in black to the log box and the exportable log.</summary>
        private void RichboxOutputStrings(string str) => OutputLine(str, Color.Black);

        private void OutputLine(string str, Color color)
        {
            string line = "[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "]  " + str;
            StringBuilderLog.AppendLine(line);
            if (IsDisposed) return;
            Action append = () => richTextBox1.AppendTextColorFont(line, color);
            if (InvokeRequired) BeginInvoke(append); else append();
        }

        /// <summary>
        /// Writes the values to the holding registers from address on (function 0x10) and waits up to 1 s
        /// for the device's confirmation; true when it came.
        /// </summary>
        private async Task<bool> SetModelAsync(ushort address, List<short> values)
        {
            downloader.SettingArrayRegister(int.Parse(CommonHelper.Address), address, values, vM_UniformModelMVVMModel);
            return await HasPropertySetChangeAsync(this, "Value", TimeSpan.FromMilliseconds(1000));
        }

        /// <summary>
        /// Reads length registers from firstAddress with the function code and waits up to 1 s for the answer;
        /// the answer's FinalFlag is false when none came.
        /// </summary>
        private async Task<SendArgs> ReadDataAsync(byte function, string slave, ushort firstAddress, string dicName, short length,
            Func<ushort, bool> onForbiddenAction, object obj)
        {
            var wait = HasPropertyGetInformationChangeAsync(firstAddress, this, TimeSpan.FromMilliseconds(1000), ctsMain.Token);
            downloader.ReadArrayRegisterData(function, slave, firstAddress, dicName, length, onForbiddenAction, obj ?? new VM_UniformModelMVVMModel());
            return await wait;
        }

        /// <summary>
        /// Loads the reference sheet (first sheet of the workbook): row by row the values from the third
        /// column on, and column by column the cells with their column name.
        /// </summary>
        private Task InitialDatas(string path)
        {
            return Task.Run(() =>
            {
                var tables = ExcelHelper.ReadFromExcel(path, new List<int> { 0 }, null);
                if (tables == null || tables.Count == 0)
                {
                    RichboxOutputStrings("文件读取失败: " + path);
                    return;
                }
                DataTable dt = tables[0];
                dicTempDicListRowData.Clear();
                dicTempDicListColumnData2.Clear();
                List<string> valueColumns = GetColumnNames(dt, 2);
                for (int r = 0; r < dt.Rows.Count; r++)
                    dicTempDicListRowData[r] = valueColumns.Select(c => dt.Rows[r][c].ToString()).ToList();
                for (int c = 0; c < dt.Columns.Count; c++)
                {
                    string name = dt.Columns[c].ColumnName;
                    dicTempDicListColumnData2[c] = dt.Rows.Cast<DataRow>().Select(o => (o[c].ToString(), name)).ToList();
                }
                RichboxOutputStrings($"安规参数检测表格已加载:{dt.Rows.Count}行");
            });
        }

        /// <summary>Puts the fixed-address values (model, DTC, versions, frequency, voltage base) first in the export.</summary>
        private void Data03()
        {
            DataTable table = new DataTable("fixed");
            table.Columns.Add("序号", typeof(string));
            table.Columns.Add("0", typeof(string));
            void Add(string name, object value) => table.Rows.Add(name, value?.ToString() ?? "");
            Add("Model", CurrentdefaultModel.CurrentModelNumber);
            Add("DTC", CurrentdefaultModel.DTC);
            Add("序列号", CurrentdefaultModel.Sequence);
            Add("软件版本", CurrentdefaultModel.M3_Ver);
            Add("固件版本", CurrentdefaultModel.FirmwareVersion);
            Add("电压基准值", CurrentdefaultModel.VoltBalabce);
            Add("系统运行频率", CurrentdefaultModel.is60HZ ? "60Hz" : "50Hz");
            listDataatble.RemoveAll(o => o.TableName == "fixed");
            listDataatble.Insert(0, table);
        }

        /// <summary>
        /// One table holding the rows of all the tables one under another (columns joined by name, in
        /// the order first met), an empty row between two tables.
        /// </summary>
        private static DataTable CombinationsDataTable(List<DataTable> tables)
        {
            DataTable result = new DataTable("安规");
            foreach (DataTable t in tables)
                foreach (DataColumn c in t.Columns)
                    if (!result.Columns.Contains(c.ColumnName))
                        result.Columns.Add(c.ColumnName, typeof(string));
            for (int i = 0; i < tables.Count; i++)
            {
                if (i > 0) result.Rows.Add(result.NewRow());
                foreach (DataRow row in tables[i].Rows)
                {
                    DataRow r = result.NewRow();
                    foreach (DataColumn c in tables[i].Columns)
                        r[c.ColumnName] = row[c]?.ToString();
                    result.Rows.Add(r);
                }
            }
            return result;
        }

        /// <summary>The run's totals: rows tested and passed, and the errors counted by kind.</summary>
        private StringBuilder StringBuilderFinalStrings()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine($"测试总数:{DataParameterNUM.Count}");
            sb.AppendLine($"测试通过数:{counter.SuccessfulPassCount}");
            sb.AppendLine($"设置Model失败数:{counter.SetModelErrorCount}");
            sb.AppendLine($"读取电压基准值失败数:{counter.getBalanceErrorCount}");
            sb.AppendLine($"设置excel行失败数:{counter.SetModelRowErrorCount}");
            sb.AppendLine($"设置国家失败数:{counter.SetModelCountryErrorCount}");
            return sb;
        }
    }
}
