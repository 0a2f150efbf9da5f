/*
 * Fills the hex-byte cells of a set of EEPROM comparison tables, then builds and exports a result
 * workbook from them. For each table after the first, every row takes a run of bytes from the four
 * dumps in dicFrame (EEclear, EE1, EE2, EE3), and the method counts new-add, modify and changed
 * rows along the way. The four byte columns of every table are then written into a working copy of
 * a template workbook. The sheets are read back, and each later sheet is passed with the first to
 * MoveCompNewNew, which gathers rows into dataSet0. That set is written back, the workbook is
 * copied to a timestamped file under the desktop, the counts go to StrToPDFNew, and the working
 * copy is deleted.
 */
using Renrano.Component.Cls;
using Renrano.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace Renrano.Shinebus.UI.EEPROMAnalysis
{
    /// <summary>
    /// 处理已经从操作工具读取的四份，导出来的EEPROM文件，用于比对
    /// </summary>
    internal partial class ToolOutputEEPROMComp
    {
        #region 打开文件
        /// <summary>
        /// 获取EEPROM表格中的，16进制字符串，通过格式对比利用代码生成参考值，生成的代码直接复制到对比表格中
        /// </summary>
        public void GetByteVarNewConf(List<DataTable> dtList, Dictionary<string, List<List<string>>> dicFrame)
        {
            // Anything other than exactly 33 tables returns without changing anything; table 0 is
            // only a template and tables 1 to 32 are filled.
            if (dtList.Count != 33)
            {
                return;
            }
            // Both are 1-based; num1 selects the frame list (num1 - 1) in each dump, and num2
            // selects a 256-byte block within it.
            int num1 = 1;   //当前测试编号
            int num2 = 1;   //当前机型编号
             
            string? changeLen = null;
            string? strEEclear = null;
            string? strEE1 = null;
            string? strEE2 = null;
            string? strEE3 = null;

            string? changeLen1 = null;
            string? changeLen2 = null;
            string? changeLen3 = null;
            string? changeLen4 = null;
            string? changeLen5 = null;
            string? changeReason = null;

            int EqualCount = 0;
            int ChangeCount = 0;
            int NewAddCount = 0;
            int ModifyCount = 0;
            DataTable dt0 = dtList[0];

            //生成参考值
            for (int i = 1; i < dtList.Count; i++)
            {
                // num2 cycles 1,2,3,4 with i, and num1 steps up each time num2 returns to 1:
                // i=1..4 gives num1=1, i=5 gives num1=2 with num2=1, and i=32 gives num1=8 with
                // num2=4.
                num2 = i % 4 == 0 ? 4 : i % 4;
                if (num2 == 1 && i != 1) { num1++; }
                // Block starts are 7, 263, 519 and 775 for num2 = 1..4, and byteIndex then
                // advances row by row through the block.
                int byteIndex = 7 + (num2 - 1) * 256;   //当前数据的起始字节索引
                DataTable dt = dtList[i];
                // Column names are matched by substring or exact text and persist across tables,
                // so a table lacking a column reuses the name found in an earlier table.
                foreach (DataColumn item in dt.Columns)
                {
                    if (item.ColumnName.Trim().Contains("长度") || item.ColumnName.Trim().Contains("字节"))
                    {
                        changeLen = item.ColumnName;
                    }
                    if (item.ColumnName.Trim().Equals("EEclear"))
                    {
                        strEEclear = item.ColumnName;
                    }
                    if (item.ColumnName.Trim().Equals("EE1"))
                    {
                        strEE1 = item.ColumnName;
                    }
                    if (item.ColumnName.Trim().Equals("EE2"))
                    {
                        strEE2 = item.ColumnName;
                    }
                    if (item.ColumnName.Trim().Equals("EE3"))
                    {
                        strEE3 = item.ColumnName;
                    }
                    if (item.ColumnName.Trim().Contains("预期变动"))
                    {
                        changeLen1 = item.ColumnName;
                    }
                    if (item.ColumnName.Trim().Contains("默认"))
                    {
                        changeLen2 = item.ColumnName;
                    }
                    if (item.ColumnName.Trim().Contains("下限"))
                    {
                        changeLen3 = item.ColumnName;
                    }
                    if (item.ColumnName.Trim().Contains("上限"))
                    {
                        changeLen4 = item.ColumnName;
                    }
                    if (item.ColumnName.Trim().Contains("最终结果"))
                    {
                        changeLen5 = item.ColumnName;
                    }
                    if (item.ColumnName.Trim().Contains("变动原因"))
                    {
                        changeReason = item.ColumnName;
                    }
                }
                for (int j = 0; j < dt.Rows.Count; j++)
                {
                    DataRow dr = dt.Rows[j];
                    var changeLenStr = dr[changeLen].ToString();
                    // Rows whose length cell contains the heading text are skipped, and the first
                    // empty length cell ends this table.
                    if (changeLenStr.Trim().Contains("长度"))
                    {
                        continue;
                    }
                    if (string.IsNullOrEmpty(changeLenStr))
                    {
                        break;
                    }
                    // GetBytesNumFromStr turns the length cell into a byte count, which sets how
                    // many bytes this row takes.
                    int changeLenNum = GetBytesNumFromStr(changeLenStr);
                    StringBuilder stringBuilerEEclear = new StringBuilder();
                    StringBuilder stringBuilerEE1 = new StringBuilder();
                    StringBuilder stringBuilerEE2 = new StringBuilder();
                    StringBuilder stringBuilerEE3 = new StringBuilder();
                    // The loop copies changeLenNum bytes, each followed by a space, from each
                    // dump. For example, byteIndex 7 with a length of 2 copies bytes 7 and 8 and
                    // leaves byteIndex at 9 for the next row. A zero length copies nothing and
                    // leaves byteIndex unchanged, and indexes past 1030 stop the copy without
                    // advancing byteIndex.
                    for (int k = byteIndex; k < byteIndex + changeLenNum; k++)
                    {
                        if (k > 1030)
                        {
                            break;
                        }
                        stringBuilerEEclear.Append(dicFrame["EEclear"][num1 - 1][k] + " ");
                        stringBuilerEE1.Append(dicFrame["EE1"][num1 - 1][k] + " ");
                        stringBuilerEE2.Append(dicFrame["EE2"][num1 - 1][k] + " ");
                        stringBuilerEE3.Append(dicFrame["EE3"][num1 - 1][k] + " ");
                        if (k == byteIndex + changeLenNum - 1)
                        {
                            byteIndex = k + 1;
                            break;
                        }
                    }
                    dr[strEEclear] = stringBuilerEEclear.ToString();
                    dr[strEE1] = stringBuilerEE1.ToString();
                    dr[strEE2] = stringBuilerEE2.ToString();
                    dr[strEE3] = stringBuilerEE3.ToString();
                    // A reason containing the new-add text is counted there even if it also
                    // contains the modify text.
                    if (dr[changeReason] != null)
                    {
                        if (dr[changeReason].ToString().Contains("新增"))
                        {
                            NewAddCount++;
                        }
                        else if (dr[changeReason].ToString().Contains("修改"))
                        {
                            ModifyCount++;
                        }
                    }
                    var changeLenCond = GetCompCond(dr[changeLen1].ToString().Trim());


                    // Only EE1 to EE3 are passed to IsChangeTriStr; the EEclear string is not part
                    // of the change count.
                    if (IsChangeTriStr([stringBuilerEE1.ToString(), stringBuilerEE2.ToString(), stringBuilerEE3.ToString()]))
                    {
                        ChangeCount++;
                    }
                }
            }//一个DataTable接一个DataTable的读取数据

            #region 打开文件路径

            string desktopDir = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            // The template is copied over the same working file on every run, and the reassignment
            // below sends all later writes to that copy.
            string copyDir = Path.Combine(Service.ProgramDir, "Config", "AutoUpdateVerSecDirectory", "EEPROM");
            string inputPath = Path.Combine(Service.ProgramDir, "Config", "AutoUpdateVerSecDirectory", "EEPROM", "EEPROM导出总表20241202TL3-HU.xlsx");
            string copyPath = Path.Combine(Service.ProgramDir, "Config", "AutoUpdateVerSecDirectory", "EEPROM", "正式插入文件.xlsx");
            File.Copy(inputPath, copyPath, true);
            if (inputPath != null) inputPath = copyPath;
            #endregion

            #region 插入四份数据到，对比表格的各个页面
            // Each table yields four lists in the order EEclear, EE1, EE2, EE3, written to rows 11
            // to 14 of that table's sheet; table 0 is included here.
            var rowNumList = new List<int> { 11, 12, 13, 14 };
            var dataTableList = new List<List<List<string>>>();
            for (int i = 0; i < dtList.Count; i++)
            {
                var dt = dtList[i];
                var dtOne = new List<List<string>>();
                var list1 = new List<string>();
                var list2 = new List<string>();
                var list3 = new List<string>();
                var list4 = new List<string>();
                foreach (DataRow item in dt.Rows)
                {
                    // Line breaks are removed and the text trimmed, so each byte string fits in a
                    // single cell.
                    list1.Add(item["EEclear"].ToString().Replace("\r\n", "").Replace("\r", "").Replace("\n", "").Trim());
                    list2.Add(item["EE1"].ToString().Replace("\r\n", "").Replace("\r", "").Replace("\n", "").Trim());
                    list3.Add(item["EE2"].ToString().Replace("\r\n", "").Replace("\r", "").Replace("\n", "").Trim());
                    list4.Add(item["EE3"].ToString().Replace("\r\n", "").Replace("\r", "").Replace("\n", "").Trim());
                }
                dtOne.Add(list1);
                dtOne.Add(list2);
                dtOne.Add(list3);
                dtOne.Add(list4);
                dataTableList.Add(dtOne);
            }
            ExcelHelper.InsertDataToXLSXMultipleSheets(inputPath, dataTableList, rowNumList);
            #endregion

            #region 从插入数据的表格读取，插入到各个箱机型的表格中
            // The first sheet read back is the prototype, and each later sheet is handed to
            // MoveCompNewNew together with the shared dataSet0.
            List<DataTable> dtsucessList = ExcelHelper.ReadMultiSheetFormulaExcee(inputPath);
            List<List<string>> dataSet0 = new List<List<string>>();
            var dtPrototype = dtsucessList[0];
            for (int i = 1; i < dtsucessList.Count; i++)
            {
                DataTable item = dtsucessList[i];
                MoveCompNewNew(dtPrototype, item, dataSet0);//比较，并输出到窗体
            }
            // EqualCount counts prototype rows whose final-result cell contains "F"; any exception
            // on a row is ignored and that row is not counted.
            foreach (DataRow item in dtPrototype.Rows)
            {
                try
                {
                    if (item[changeLen5] != null)
                    {
                        if (item[changeLen5].ToString().Contains("F"))
                        {
                            EqualCount++;
                        }
                    }
                }
                catch (Exception ex)
                {

                }
            }
            //把读取到的表格内容，插入到，无四份数据的表格
            CopyDataTOStrListList(dt0, dataSet0);
            // dataSet0, after CopyDataTOStrListList, is written to rows 1 to 43 before the cell
            // colours are changed.
            var wirteRows = new List<int>();
            for (int k = 1; k < 44; k++) { wirteRows.Add(k); }
            ExcelHelper.InsertDataToXLSX(inputPath, dataSet0, wirteRows);
            ExcelHelper.ChangeCellCollor(inputPath);
            #endregion

            #region 复制到输入路径
            // The copy is made only when the working file exists and no desktop file named
            // outPutPath exists. The copy goes to an EEPROM folder on the desktop, created if
            // absent, named with a seconds-resolution timestamp, and File.Copy throws if that name
            // already exists.
            string strFile = "EEPROM参数校验结果" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + ".xlsx";
            string outPutPath = Path.Combine(desktopDir, strFile);
            string destFileName = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            //未重复导出
            var destFileNamePath = Path.Combine(destFileName, @"EEPROM", "EEPROM参数校验测试结果" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xlsx");
            if (File.Exists(inputPath) && !File.Exists(outPutPath))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(destFileNamePath));
                File.Copy(inputPath, destFileNamePath);
            }

            // The four counts gathered above are passed to StrToPDFNew after the workbook has been
            // copied out.
            StrToPDFNew(EqualCount, ChangeCount, NewAddCount, ModifyCount);
            try
            {
                // The working copy is removed at the end, and a failure to delete it is ignored.
                if (File.Exists(inputPath))
                    File.Delete(inputPath);
            }
            catch (Exception)
            {
            }
            #endregion
        }
        #endregion
    }
}
