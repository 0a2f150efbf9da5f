/*
 * Implements the read-and-compare side of the safety-regulation check, together with small helpers
 * and form handlers. SendReadSafetyParameterMessage reads register blocks from the device.
 * ComparableExcelRow then compares one Excel row with the calculated parameter values and appends
 * a labelled DataTable to listDataatble for the later Excel export. It also logs a summary for
 * that row and raises counter.SuccessfulPassCount when nothing failed. Register writes go through
 * SetModelAsync, called directly when restoring a default value or through CustomSendMessage's
 * retry loop. Other helpers pack tagged regulation properties into bytes, write them with a CRC32
 * prefix, slice strings and columns, and import the check workbook.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using static Renrano.Shinebus.UI.SafetyParameterExport.SafetyPack.SafetyRegulationSummary;

using System.Threading.Tasks;
using Renrano.DuiHelpers;
using log4net;
using Renrano.Component.Cls;
using ShineBus.Model;
using Renrano.Shinebus.Helper;
using Renrano.ThirdPartAssistantProcess;
using Renrano.Shinebus.UI.SafetyParameterExport.SafetyPack;
using Renrano.Shinebus.UI.SafetyParameterExport;
using static Renrano.Shinebus.UI.SafetyParameterExport.UC_ParameterMainFormVersionThird;
using Renrano.SQLite;
using static ShineBus.SerialPortHelper.CRCHelper;

namespace Renrano.Shinebus.UI.SafetyParameterExport
{
    public partial class UC_ParameterMainFormVersionThird
    {
        /// <summary>
        /// 将带安规包名称标记的属性值追加到文件字节中
        /// </summary>
        private void ShowRegulationInfo(RegulationSummary info)
        {
            // Only properties tagged with SafetyPackNameAttribute contribute. Each value's string
            // form is parsed as hex and appended to the shared FileAllBytes, which grows across
            // calls because nothing here clears it.
            foreach (PropertyInfo property in typeof(RegulationSummary).GetProperties())
            {
                object propertyValue = property.GetValue(info);
                object[] attributes = property.GetCustomAttributes(typeof(SafetyPackNameAttribute), false);
                var nameAttribute = (SafetyPackNameAttribute)attributes.FirstOrDefault();
                if (nameAttribute != null)
                {
                    FileAllBytes.AddRange(DuiHelperConvert.StrToHexByteNew(propertyValue.ToString()));
                }
            }
            Console.WriteLine();
        }

        /// <summary>
        /// 将字节数据连同CRC32校验写入桌面文件
        /// </summary>
        private void WriteRegulationInfoToFile(byte[] byteArray)
        {
            // output.bin on the desktop is overwritten on each call.
            string desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            string filePath = Path.Combine(desktopPath, "output.bin");
            using (FileStream stream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                stream.Write(byteArray, 0, byteArray.Length);
            }
            // The data is first written on its own so the CRC32 helper can hash the file from
            // disk. The file is then recreated (FileMode.Create truncates it) with the 4 CRC bytes
            // ahead of the data, so the final file is 4 bytes longer than byteArray.
            string crcText = CRC32.GetFileCRC32(filePath);
            // The helper returns the CRC as hex text, which is parsed in base 16.
            uint crcValue = Convert.ToUInt32(crcText, 16);
            using (FileStream stream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                // Reversing BitConverter's output on a little-endian machine puts the most
                // significant byte first: CRC 0x12345678 is written as 12 34 56 78.
                byte[] crcBytes = BitConverter.GetBytes(crcValue).Reverse().ToArray();
                stream.Write(crcBytes, 0, crcBytes.Length);
                stream.Write(byteArray, 0, byteArray.Length);
            }
            ReadstringsBlue("字节数据已写入文件 " + filePath);
        }

        /// <summary>
        /// 重复发送直到成功，最多7次
        /// </summary>
        private async Task<bool> CustomSendMessage(Func<Task<bool>> func)
        {
            // Calls func at most 7 times and stops after the first true. If it fails twice and
            // succeeds on the third call, true is returned after 3 calls; seven failures return
            // false. An exception from func propagates to the caller.
            bool result = false;
            for (int j = 0; j < 7; j++)
            {
                if (result)
                    return result;
                result = await func.Invoke();
            }
            return result;
        }

        /// <summary>
        /// 恢复安规默认值
        /// </summary>
        private async Task SettingDefaultSafetyPara()
        {
            bool isCheck = false;
            ushort StartAddress = 0;
            ushort Value = 0;
            // Ischeck must be set and both fields must parse as ushort (0-65535); otherwise
            // nothing is written and nothing is logged.
            if (vM_UniformModelMVVMModel.Ischeck
                && ushort.TryParse(vM_UniformModelMVVMModel.StartAddress, out ushort StartAdd)
                && ushort.TryParse(vM_UniformModelMVVMModel.Value, out ushort Val))
            {
                isCheck = true;
                StartAddress = StartAdd;
                Value = Val;
            }
            if (isCheck)
            {
                ReadstringsBlue($"恢复安规默认值,保持寄存器:{StartAddress},写入值:{Value}");
                // The cast to short keeps the bit pattern, so 40000 is sent as -25536.
                bool setPasswordSuccessful = await SetModelAsync(StartAddress, new List<short>() { (short)Value });
                if (!setPasswordSuccessful)
                {
                    ReadstringsBlue($"写入:{Value}失败");
                    ReadstringsBlue("恢复安规默认值设置失败");
                }
                else
                {
                    ReadstringsBlue($"写入:{Value}成功");
                    ReadstringsBlue("恢复安规默认值设置成功");
                }
            }
        }

        /// <summary>
        /// 读取安规参数寄存器
        /// </summary>
        private async Task SendReadSafetyParameterMessage()
        {
            // A null or empty AddrsssList skips the block reads, but the read at 30751 below still
            // runs.
            if (AddrsssList != null && AddrsssList.Count > 0)
            {
                foreach (var item in AddrsssList)
                {
                    // The token is checked here only between lists; addresses within one list keep
                    // being read unless ReadDataAsync itself stops.
                    ctsMain.Token.ThrowIfCancellationRequested();
                    for (int index = 0; index < item.Value.Count; index++)
                    {
                        ushort address = item.Value[index];
                        // Each address starts a 125-register read, and the reads run one at a time
                        // in list order.
                        await ReadDataAsync(3, ShineBus.Model.CommonHelper.Address, address, "PM", 125, null, null);
                    }
                }
            }
            // A 10-register block at 30751 is always read last; Set writes the regulation number
            // to this same address.
            await ReadDataAsync(3, ShineBus.Model.CommonHelper.Address, 30751, "PM", 10, null, null);
        }

        /// <summary>
        /// 比对excel当前行与读取的安规参数
        /// </summary>
        private void ComparableExcelRow()
        {
            List<string> results = new List<string>();
            // When the current row key is missing, only a debug message is written: no table, no
            // summary and no pass.
            if (!dicTempDicListRowData.ContainsKey(CurrentdefaultModel.CurrentExcelRow))
            {
                Debug.WriteLine("当前找不到指定行");
            }
            else
            {
                Debug.WriteLine($"当前读取excel行:{CurrentdefaultModel.CurrentExcelRow}");
                // A row index of -1 skips building the table, yet the summary below is still
                // logged with zero counts, and that counts as a pass.
                if (CurrentdefaultModel.CurrentExcelRow != -1)
                {
                    if (DataParameterChinesname.Count == 0 && string.IsNullOrEmpty(CurrentdefaultModel.Chinesename))
                    {
                        // The name falls back to column 1 of dicTempDicListColumnData2 at the
                        // current row.
                        CurrentdefaultModel.Chinesename = dicTempDicListColumnData2[1][CurrentdefaultModel.CurrentExcelRow].Item1;
                    }
                    if (dicTempDicListRowData.ContainsKey(CurrentdefaultModel.CurrentExcelRow))
                    {
                        List<string> rowData = dicTempDicListRowData[CurrentdefaultModel.CurrentExcelRow];
                        // The table has a "序号" label column plus one column per cell index, named
                        // "0", "1" and so on.
                        DataTable table = new DataTable("cart");
                        table.Columns.Add("序号", typeof(string));
                        for (int index = 0; index < rowData.Count; index++)
                        {
                            DataColumn column = new DataColumn($"{index}", Type.GetType("System.String"));
                            table.Columns.Add(column);
                        }
                        DataRow readRow = table.NewRow();
                        DataRow differenceRow = table.NewRow();
                        DataRow excelRow = table.NewRow();
                        DataRow parameterNameRow = table.NewRow();
                        DataRow dataTypeRow = table.NewRow();
                        DataRow addressRow = table.NewRow();
                        DataRow newAddressRow = table.NewRow();
                        DataRow variableNameRow = table.NewRow();
                        DataRow upperRow = table.NewRow();
                        DataRow lowerRow = table.NewRow();
                        DataRow lengthRow = table.NewRow();
                        for (int index = 0; index < rowData.Count; index++)
                        {
                            // readRow starts with the raw Excel strings. Compared columns are
                            // overwritten with the calculated value below, and the others keep the
                            // Excel text.
                            readRow[$"{index}"] = rowData[index];
                        }
                        // The table is added before its rows; listDataatble holds the same
                        // reference, so the rows appear in the later GetFile export.
                        listDataatble.Add(table);
                        // This add order sets the row order in the exported sheet: address, new
                        // address, variable name, length, upper, lower, data type, name, Excel
                        // value, read value, difference.
                        table.Rows.Add(addressRow);
                        table.Rows.Add(newAddressRow);
                        table.Rows.Add(variableNameRow);
                        table.Rows.Add(lengthRow);
                        table.Rows.Add(upperRow);
                        table.Rows.Add(lowerRow);
                        table.Rows.Add(dataTypeRow);
                        table.Rows.Add(parameterNameRow);
                        table.Rows.Add(excelRow);
                        table.Rows.Add(readRow);
                        table.Rows.Add(differenceRow);
                        for (int index = 0; index < rowData.Count; index++)
                        {
                            string cellValue = rowData[index];
                            // ListSafetyParameterModel is indexed by Excel column position, so it
                            // must be at least as long as the row.
                            var parameterModel = ListSafetyParameterModel[index];
                            // A column is compared only when both values parse as double and
                            // VoltBalabce is nonzero. Other columns stay empty apart from readRow
                            // and are left out of the results.
                            if (double.TryParse(cellValue, out double excelValue)
                                && double.TryParse(parameterModel.CalculatedValue, out double calculatedValue)
                                && !(CurrentdefaultModel.VoltBalabce == 0d))
                            {
                                if (parameterModel.DataType != "VOLPARA")
                                {
                                    parameterModel.DifferentValue = Math.Abs(excelValue - calculatedValue).ToString();
                                }
                                else
                                {
                                    // VOLPARA Excel values are scaled by the voltage base: 1100
                                    // with base 230 gives 1100/1000*230 = 253, which against a
                                    // calculated 253 gives a difference of 0. Math.Round rounds
                                    // midpoints to even, so 252.5 becomes 252.
                                    excelValue = Math.Round(excelValue / 1000d * CurrentdefaultModel.VoltBalabce);
                                    parameterModel.DifferentValue = Math.Abs(calculatedValue - excelValue).ToString();
                                }
                                string columnName = $"{index}";
                                excelRow[columnName] = excelValue;
                                parameterNameRow[columnName] = parameterModel.ChineseName;
                                dataTypeRow[columnName] = parameterModel.DataType;
                                addressRow[columnName] = parameterModel.Address;
                                newAddressRow[columnName] = parameterModel.NewAddress;
                                variableNameRow[columnName] = parameterModel.ParameterName;
                                readRow[columnName] = calculatedValue;
                                upperRow[columnName] = parameterModel.Up;
                                lowerRow[columnName] = parameterModel.Load;
                                lengthRow[columnName] = parameterModel.Length;

                                // A pass needs a difference of exactly zero, with no tolerance;
                                // 0.1 fails.
                                bool isPassed = double.TryParse(parameterModel.DifferentValue, out double difference) && difference == 0d;
                                if (isPassed)
                                {
                                    differenceRow[columnName] = parameterModel.DataType == "VOLPARA" ? parameterModel.DifferentValue : "0";
                                    results.Add(parameterModel.ChineseName + "测试通过");
                                }
                                else
                                {
                                    // Failing cells get the "红" suffix after the difference text.
                                    differenceRow[columnName] = parameterModel.DifferentValue + "红";
                                    results.Add(parameterModel.ChineseName + "测试未通过");
                                }
                            }
                        }
                        excelRow["序号"] = "安规" + CurrentdefaultModel.Chinesename + ":excel值";
                        readRow["序号"] = "安规" + CurrentdefaultModel.Chinesename + ":原始(读取)值";
                        differenceRow["序号"] = "安规" + CurrentdefaultModel.Chinesename + ":差异值";
                        newAddressRow["序号"] = "新地址";
                        variableNameRow["序号"] = "参数变量名";
                        addressRow["序号"] = "寄存器地址(hold)";
                        upperRow["序号"] = "参数上限";
                        lowerRow["序号"] = "参数下限";
                        dataTypeRow["序号"] = "数据类型";
                        lengthRow["序号"] = "数据长度宏定义";
                        parameterNameRow["序号"] = "参数名";
                    }
                }
                // Failures are counted by the "未通过" substring. The logged "测试未通过数:n" line is what
                // GetResult later scans for in the log.
                int failedCount = results.Count(o => o.Contains("未通过"));
                ReadstringsBlue("Model:" + CurrentdefaultModel.CurrentModelNumber);
                ReadstringsBlue($"电压基准值:{CurrentdefaultModel.VoltBalabce}");
                ReadstringsBlue($"测试参数总数:{results.Count}");
                ReadstringsBlue($"测试通过数:{results.Count - failedCount}");
                ReadstringsBlue($"测试未通过数:{failedCount}");
                // A row with no failures, including one where no column was compared, raises
                // SuccessfulPassCount, which the export compares with DataParameterNUM.Count.
                if (failedCount == 0)
                    counter.SuccessfulPassCount++;
                ReadstringsBlue("安规参数比对完毕，测试结果生成成功!");
                ReadstringsBlue("");
                ReadstringsBlue("");
            }
        }

        /// <summary>
        /// Returns the names of the columns from position getlastindex onward: 5 columns with 2
        /// give columns 2, 3 and 4. A value of 0 or less returns every column.
        /// </summary>
        public static List<string> GetColumnNames(DataTable dt, int getlastindex)
        {
            List<string> columnNames = new List<string>();
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                if (!(i < getlastindex))
                {
                    columnNames.Add(dt.Columns[i].ColumnName);
                }
            }
            return columnNames;
        }

        /// <summary>
        /// Values go into the shared columnData under the first four characters of the column name.
        /// DBNull cells are not null, so they become empty strings. A repeated four-character
        /// prefix makes Dictionary.Add throw, and a name shorter than four characters makes
        /// Substring throw.
        /// </summary>
        public Dictionary<string, List<string>> GetColumnData(DataTable dt, string columnName)
        {
            List<string> values = new List<string>();
            foreach (DataRow row in dt.Rows)
            {
                if (row[columnName] != null)
                    values.Add(row[columnName].ToString());
            }
            columnData.Add(columnName.Substring(0, 4), values);
            return columnData;
        }

        /// <summary>
        /// For shorter input the result keeps the input's length: "AB" with "S12" gives "S1".
        /// </summary>
        public static string ReplaceFirstThreeChars(string originalString, string replacement)
        {
            if (originalString.Length < 3)
            {
                return replacement.PadRight(3, ' ').Substring(0, originalString.Length) + originalString.Substring(originalString.Length);
            }
            else
            {
                return replacement + originalString.Substring(3);
            }
        }

        /// <summary>
        /// Same as above with two characters: "AB12" with "X" gives "X12", and "A" with "XY" gives
        /// "X".
        /// </summary>
        public static string ReplaceFirstTWOeChars(string originalString, string replacement)
        {
            if (originalString.Length < 2)
            {
                return replacement.PadRight(2, ' ').Substring(0, originalString.Length) + originalString.Substring(originalString.Length);
            }
            else
            {
                return replacement + originalString.Substring(2);
            }
        }

        /// <summary>
        /// Replaces the last two characters: "1234" with "AB" gives "12AB". For shorter input, the
        /// tail of the left-padded replacement is placed before the input: "A" with "XY" gives
        /// "YA".
        /// </summary>
        public static string ReplaceLastTwoChars(string originalString, string replacement)
        {
            if (originalString.Length < 2)
            {
                return replacement.PadLeft(2, ' ').Substring(originalString.Length) + originalString;
            }
            else
            {
                return originalString.Substring(0, originalString.Length - 2) + replacement;
            }
        }

        private void checkBox4_CheckedChanged(object sender, EventArgs e)
        {
            // The import button is enabled only while checkBox4 is ticked.
            if (checkBox4.Checked)
            {
                button2.Enabled = true;
            }
            else
            {
                button2.Enabled = false;
            }
        }

        /// <summary>
        /// 导入安规参数检测表格
        /// </summary>
        private async void button2_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog()
            {
                Filter = "Excel Files|*.xlsx;*.xls|All Files|*.*",
                Title = "Select an Excel File"
            };
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                string filePath = openFileDialog.FileName;
                string targetDirectory = Path.Combine(Renrano.Core.Service.ProgramDir, "Config");
                string targetFilePath = Path.Combine(targetDirectory, "安规参数检测.xlsx");
                if (!Directory.Exists(targetDirectory))
                {
                    Directory.CreateDirectory(targetDirectory);
                }
                try
                {
                    // Overwrites any earlier copy. An exception from the copy or from InitialDatas
                    // is reported in the log, not thrown.
                    File.Copy(filePath, targetFilePath, true);
                    richTextBox1.Clear();
                    // The log is cleared only after a successful copy, so it restarts with the new
                    // workbook.
                    await InitialDatas(targetFilePath);
                    RichboxOutputStrings("文件复制成功!");
                    RichboxOutputStrings("文件路径为:" + targetFilePath);
                }
                catch (Exception ex)
                {
                    RichboxOutputStrings("文件复制失败: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// 打开安规测试目录
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            string desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            string folderPath = Path.Combine(desktopPath, "安规测试目录");
            // When the folder is missing, only a console message is written and the user sees
            // nothing.
            if (Directory.Exists(folderPath))
            {
                Process.Start("explorer.exe", folderPath);
            }
            else
            {
                Console.WriteLine("指定的目录不存在。");
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes designer components only on an explicit dispose, then lets the base class
            // finish.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
