/*
 * Part of a partial user control that shows the current safety-parameter model in a rich text
 * output and loads a device-to-country table from a spreadsheet under the program's Config
 * directory into deviceInfos. ShowCharacter prints six fields of CurrentdefaultModel, turning two
 * decimal strings into hex. GetListDeviceInfo clears deviceInfos, reads a bounded range of one
 * sheet into a DataTable, and then uses reflection to map seven chosen columns onto DeviceInfo
 * properties by position. It also normalizes BModel codes. Loading errors are only written to the
 * console, so deviceInfos can end up empty or partly filled.
 */
using Renrano.Component.Cls;
using Renrano.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Renrano.Shinebus.UI.SafetyParameterExport
{
    public partial class UC_ParameterMainFormVersionThird : BaseUI
    {
        /// <summary>
        /// Prints the six fields only when all of them are non-empty. If any one is null or empty,
        /// nothing is printed at all.
        /// </summary>
        private void ShowCharacter()
        {
            if (!String.IsNullOrEmpty(CurrentdefaultModel.CurrentModelNumber)
                && !String.IsNullOrEmpty(CurrentdefaultModel.CurrentCountryModelActual)
                && !String.IsNullOrEmpty(CurrentdefaultModel.CurrentNumModelNumber)
                && !String.IsNullOrEmpty(CurrentdefaultModel.CurrentCountryModelNumber)
                && !String.IsNullOrEmpty(CurrentdefaultModel.CurrentCountryModelStringShow)
                && !String.IsNullOrEmpty(CurrentdefaultModel.RegionNum))
            {
                RichboxOutputStrings("Model:" + CurrentdefaultModel.CurrentModelNumber);
                RichboxOutputStrings("实际Model:0x" + CurrentdefaultModel.CurrentCountryModelActual);
                // int.Parse expects a decimal string, and "X2" pads the result to at least two hex
                // digits, so "12" prints as "0C". A non-numeric value throws here, because this
                // method has no handler.
                RichboxOutputStrings("安规条号:0x" + int.Parse(CurrentdefaultModel.CurrentNumModelNumber).ToString("X2"));
                RichboxOutputStrings("国家编号:0x" + int.Parse(CurrentdefaultModel.CurrentCountryModelNumber).ToString("X2"));
                RichboxOutputStrings("显示字符:0x" + CurrentdefaultModel.CurrentCountryModelStringShow);
                RichboxOutputStrings("地区编号:0x" + CurrentdefaultModel.RegionNum);
            }
        }
        private void GetListDeviceInfo()
        {
            string file = System.IO.Path.Combine(Service.ProgramDirWithBin, "Config", "安规参数文件导出", "开机国家选项V2.3-forshinebus-20250305.xlsx");
            string sheetName = "机型和对应的国家选项";
            int headerRow = 2;
            int dataStartRow = 2;
            // The row and column limits go to the extractor, so table data beyond row 200 or
            // column 30 is never read.
            int dataEndRow = 200;
            int dataEndColumn = 30;
            // Clearing first means a repeated call replaces the list instead of appending
            // duplicate devices.
            deviceInfos.Clear();
            ExceSpecifiedlDataExtractor extractor = new ExceSpecifiedlDataExtractor();
            try
            {
                DataTable table = extractor.ExtractDataFromExcel(file, sheetName,
                    headerRow, dataStartRow, dataEndRow, dataEndColumn);

                foreach (DataRow row in table.Rows)
                {
                    foreach (var item in row.ItemArray)
                    {
                        Console.Write(item + "\t");
                    }
                    Console.WriteLine();
                }
                try
                {
                    // The list index pairs the index-th chosen column with the index-th property
                    // in the order GetProperties returns them, so reordering DeviceInfo properties
                    // changes the mapping.
                    List<string> propertyNames = typeof(DeviceInfo).GetProperties()
                                              .Select(p => p.Name)
                                              .ToList();
                    List<int> selectedIndices = new List<int> { 1, 2, 3, 4, 7, 9, 10 };

                    Dictionary<string, List<string>> columnData = new Dictionary<string, List<string>>();
                    List<List<string>> columnValuesList = new List<List<string>>(0);

                    List<string> columnNames = extractor.GetAllColumnNames(table);
                    for (int index = 0; index < selectedIndices.Count; index++)
                    {
                        var selectedIndex = selectedIndices[index];
                        var name = columnNames[selectedIndex - 1];
                        List<string> columnValues = extractor.GetColumnValues(table, name);
                        List<string> newList = new List<string>();
                        int val = 0;

                        foreach (string columnValue in columnValues)
                        {
                            // The first value of each column is not stored; it only creates the
                            // dictionary key. It also rebinds name to the property name, so the
                            // values that follow go into that property's list.
                            if (val == 0)
                            {
                                name = propertyNames[index];
                                columnData.Add(propertyNames[index], new List<string>());
                                columnValuesList.Add(new List<string>());
                            }
                            else
                            {
                                columnData[name].Add(columnValue);
                            }
                            val++;
                        }

                    }
                    // 获取第一个键对应的列表
                    var firstList = columnData.Values.Select(x => x).ToList();

                    // The row count comes from the first column's list. Every other column list
                    // must hold at least this many values, or value[i] throws and the inner catch
                    // stops the load.
                    int cnt = firstList[0].Count;
                    for (int i = 0; i < cnt; i++)
                    {
                        deviceInfos.Add(new DeviceInfo());
                    }

                    // 遍历 columnData 并将每个 List<string> 中的值设置到 DeviceInfo 中
                    foreach (var kvp in columnData)
                    {
                        // 获取属性名和对应的字符串列表
                        string propertyName = kvp.Key;
                        List<string> value = kvp.Value;

                        // 获取 DeviceInfo 类中对应的属性
                        PropertyInfo property = typeof(DeviceInfo).GetProperty(propertyName);

                        if (property != null)
                        {
                            for (int i = 0; i < cnt; i++)
                            {
                                var strval = value[i];
                                // Only properties whose names contain "BModel" are normalized;
                                // every other property receives the raw cell text.
                                if (propertyName.Contains("BModel"))
                                {
                                    // Any value containing "无" becomes "00". Being only two
                                    // characters long, it then skips the trimming block.
                                    if (strval.Contains("无")) strval = "00";

                                    // Values shorter than three characters are stored unchanged.
                                    if (strval.Length >= 3)
                                    {
                                        // Only the first three characters are kept, with the hex
                                        // prefix removed and non-hex characters filtered out. For
                                        // example, "0x3A" becomes "0x3" and then "3", while
                                        // "S12/4" becomes "S12" and then "12".
                                        strval = new string(strval.Substring(0, 3)
.Replace("0x", "")
.Replace("0X", "")
.Replace("S", "").Replace("无", "")
.Where(c => Char.IsDigit(c) ||
            (c >= 'A' && c <= 'F') ||
            (c >= 'a' && c <= 'f')
            )
.ToArray());
                                        strval = strval.Replace("S", "")
                                            .Replace("无", "")
                                            .Trim();
                                        if (strval.Contains("/"))
                                        {
                                            if (strval.Split('/').Length == 2)
                                            {
                                                string[] qStr = strval.Split('/');
                                                strval = qStr[0];
                                            }
                                        }

                                    }

                                    // Writes the normalized code into the same row's DeviceInfo,
                                    // matched by position i.
                                    property.SetValue(deviceInfos[i],
                                        strval);
                                }
                                else
                                    property.SetValue(deviceInfos[i],
                                        strval
                                        );
                            }
                        }
                        else
                        {
                            // 如果属性不存在，打印错误信息
                            Console.WriteLine($"属性 {propertyName} 未找到。");
                        }
                    }
                    // Console and debug output only, used to check how many devices loaded and
                    // what their codes are.
                    foreach (var item in deviceInfos)
                    {
                        Console.WriteLine("BModel: " + item.BModel);
                    }

                    Debug.WriteLine($"数量:{deviceInfos.Count}");
                }
                catch (Exception ex)
                {
                    // Catches mapping failures such as a column index beyond the table or a short
                    // value list. Devices added before the failure stay in deviceInfos.
                    Console.WriteLine("读取Excel文件时出错: " + ex.Message);
                }
            }
            catch (Exception ex)
            {
                // Catches failures from reading the workbook itself, in which case deviceInfos
                // stays empty.
                Console.WriteLine("读取Excel文件时出错: " + ex.Message);
            }
        }
    }
}
