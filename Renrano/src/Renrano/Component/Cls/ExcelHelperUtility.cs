// ExcelExample.ExcelHelperUtility: writes a table to a workbook and colours a comparison export; turns the
// EEPROM dump CSVs into workbooks; fills the AutoCal screens' report template from their CSV. Missing from the
// first commit; written from its callers (UC_ParameterMainFormVersionThird, UC_AutoProcess, UCAutoUpdate, UCDiskAutoUpdate).
using System.Collections.Generic;
using System.Data;
using System.IO;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Renrano.Component.Cls;
using Renrano.Core;

namespace ExcelExample
{
    public static partial class ExcelHelperUtility
    {
        /// <summary>The table as the first sheet of a new workbook at filePath: column names, then the rows.</summary>
        public static void ExportToExcel(DataTable table, string filePath)
        {
            IWorkbook wb = new XSSFWorkbook();
            ISheet sheet = wb.CreateSheet(string.IsNullOrEmpty(table.TableName) ? "Sheet1" : table.TableName);
            IRow header = sheet.CreateRow(0);
            for (int c = 0; c < table.Columns.Count; c++) header.CreateCell(c).SetCellValue(table.Columns[c].ColumnName);
            for (int r = 0; r < table.Rows.Count; r++)
            {
                IRow row = sheet.CreateRow(r + 1);
                for (int c = 0; c < table.Columns.Count; c++) row.CreateCell(c).SetCellValue(table.Rows[r][c]?.ToString() ?? "");
            }
            Save(wb, filePath);
        }

        /// <summary>
        /// Colours the exported comparison: a value marked with a trailing "红" (failed) is written red without the
        /// mark; the other cells of the rows named "...差异值" are written blue.
        /// </summary>
        public static void WriteExcelChangeredBlueAndRedstyle(DataTable table, string filePath)
        {
            IWorkbook wb;
            using (var fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                wb = WorkbookFactory.Create(fs);
            ICellStyle red = wb.CreateCellStyle(), blue = wb.CreateCellStyle();
            IFont redFont = wb.CreateFont(), blueFont = wb.CreateFont();
            redFont.Color = NPOI.HSSF.Util.HSSFColor.Red.Index;
            blueFont.Color = NPOI.HSSF.Util.HSSFColor.Blue.Index;
            red.SetFont(redFont);
            blue.SetFont(blueFont);
            ISheet sheet = wb.GetSheetAt(0);
            for (int r = 1; r <= sheet.LastRowNum; r++)
            {
                IRow row = sheet.GetRow(r);
                if (row == null) continue;
                bool differenceRow = row.GetCell(0)?.ToString().Contains("差异值") == true;
                for (int c = 1; c < row.LastCellNum; c++)
                {
                    ICell cell = row.GetCell(c);
                    if (cell == null || cell.CellType != CellType.String) continue;
                    string v = cell.StringCellValue;
                    if (v.EndsWith("红"))
                    {
                        cell.SetCellValue(v.Substring(0, v.Length - 1));
                        cell.CellStyle = red;
                    }
                    else if (differenceRow && v != "")
                        cell.CellStyle = blue;
                }
            }
            Save(wb, filePath);
        }

        /// <summary>Each named dump (comma-separated names) of Config, name.csv, as the workbook Config\name.xlsx.</summary>
        public static void ConvertAndSaveExcel(string names)
        {
            foreach (var name in names.Split(','))
                if (name.Trim() != "")
                    ExcelInsertValueUtilities.CSVFileToExcelFiles(name.Trim());
        }

        /// <summary>
        /// The report: the CSV written into the first sheet of a copy of the template (CSV row i to sheet row i),
        /// saved at xlsxPath; each (row, column) of links (0-based) then links to its log file, showing the
        /// file's name where the cell is empty.
        /// </summary>
        public static void Main(string csvPath, string xlsxPath, List<(int row, int column, string path)> links, string templatePath)
        {
            ExcelInsertValueUtilities.InsertDataIntoExcel(csvPath, templatePath, xlsxPath);
            IWorkbook wb;
            using (var fs = new FileStream(xlsxPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                wb = WorkbookFactory.Create(fs);
            ISheet sheet = wb.GetSheetAt(0);
            foreach (var link in links)
            {
                IRow row = sheet.GetRow(link.row) ?? sheet.CreateRow(link.row);
                ICell cell = row.GetCell(link.column) ?? row.CreateCell(link.column);
                if (cell.CellType == CellType.Blank)
                    cell.SetCellValue(Path.GetFileName(link.path));
                IHyperlink hyperlink = wb.GetCreationHelper().CreateHyperlink(HyperlinkType.File);
                hyperlink.Address = link.path;
                cell.Hyperlink = hyperlink;
            }
            Save(wb, xlsxPath);
        }

        private static void Save(IWorkbook wb, string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            using (var fs = new FileStream(path, FileMode.Create, FileAccess.Write))
                wb.Write(fs);
        }
    }
}
