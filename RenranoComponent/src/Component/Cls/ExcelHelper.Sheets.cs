// More of the spreadsheet helper Renrano.Component.Cls.ExcelHelper: reading sheets by name or index, writing
// rows into an existing workbook, colouring a comparison sheet, and the AutoCal script readers and links.
// Missing from the first commit; written from its callers (the screens' LoadFileBySheet, the
// safety-parameter screens, the EEPROM comparison, AutoCal's script loading and reports).
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using NPOI.SS.UserModel;

namespace Renrano.Component.Cls
{
    public partial class ExcelHelper
    {
        /// <summary>One table a sheet (see ReadFromExcel); the same as ReadFromExcel(path).</summary>
        public static List<DataTable> ReadFromExcelMultipleSheet(string path) => ReadFromExcel(path);

        /// <summary>
        /// The sheets at the given indexes (all sheets when null), one table each. onOpenFailed gets the
        /// error text when the file can't be opened (null is then returned).
        /// </summary>
        public static List<DataTable> ReadFromExcel(string path, List<int> sheetIndexes, Action<string> onOpenFailed = null)
        {
            var all = ReadSheets(path, onOpenFailed);
            if (all == null) return null;
            var tables = new List<DataTable>();
            for (int i = 0; i < all.Count; i++)
                if (sheetIndexes == null || sheetIndexes.Contains(i)) tables.Add(all[i].Item2);
            return tables;
        }

        /// <summary>Every sheet (or those at sheetIndexes) as (sheet name, table).</summary>
        public static List<(string, DataTable)> ReadFromExcelMultipleSheetWithName(string path, List<int> sheetIndexes = null)
        {
            var all = ReadSheets(path, null);
            if (all == null) return null;
            if (sheetIndexes == null) return all;
            var list = new List<(string, DataTable)>();
            for (int i = 0; i < all.Count; i++)
                if (sheetIndexes.Contains(i)) list.Add(all[i]);
            return list;
        }

        /// <summary>The named sheets that the workbook holds, as (sheet name, table), in the order asked.</summary>
        public static List<(string, DataTable)> ReadFromExcelBySheetName(string path, List<string> sheetNames, Action<string> onOpenFailed = null)
        {
            var all = ReadSheets(path, onOpenFailed);
            if (all == null) return null;
            var list = new List<(string, DataTable)>();
            foreach (var name in sheetNames)
            {
                var found = all.Find(o => o.Item1 == name);
                if (found.Item2 != null) list.Add(found);
            }
            return list;
        }

        /// <summary>
        /// Every sheet as (sheet name, table), the table's Namespace the sheet name (the AutoCal scripts).
        /// onError gets (0, message) when the file can't be opened (null is then returned). The column
        /// numbers and the sheet test have no use their callers show, so every sheet is read whole.
        /// </summary>
        public static List<(string SheetName, DataTable Table)> ReadFromExcelMultipleSheetWithName2(string path, List<int> columns, Action<int, string> onError, Func<string, bool> sheetTest)
            => ReadFromExcelWithspecifiedSheetNames(path, columns, null, onError, sheetTest);

        /// <summary>
        /// The named sheets (all when sheetNames is null) as ReadFromExcelMultipleSheetWithName2 reads them,
        /// in the order asked; a name the workbook lacks is left out.
        /// </summary>
        public static List<(string SheetName, DataTable Table)> ReadFromExcelWithspecifiedSheetNames(string path, List<int> columns, List<string> sheetNames, Action<int, string> onError, Func<string, bool> sheetTest)
        {
            var all = ReadSheets(path, message => onError?.Invoke(0, message));
            if (all == null) return null;
            all.ForEach(o => o.Item2.Namespace = o.Item1);
            if (sheetNames == null) return all;
            return sheetNames.Select(name => all.Find(o => o.Item1 == name)).Where(o => o.Item2 != null).ToList();
        }

        /// <summary>
        /// The sheets at sheetIndexes, one table each (a repeated column name gets its own "ColumnN" name,
        /// see ReadFromExcel), and the path read; no tables when the file can't be read.
        /// </summary>
        public static (List<DataTable> Tables, string FilePath) ReadFromExcelSanmeColumnName(string path, List<int> sheetIndexes)
            => (ReadFromExcel(path, sheetIndexes) ?? new List<DataTable>(), path);

        /// <summary>
        /// Makes each cell (sheet name, cell reference such as "B5") a link to row link (a sheet row number)
        /// of the jump sheet ("跳转表") of the same workbook. False when the workbook can't be written.
        /// </summary>
        public static bool AddHy4(string path, List<(string sheetName, string cellValue, string link)> links)
        {
            try
            {
                UpdateWorkbook(path, wb =>
                {
                    foreach (var item in links)
                    {
                        ISheet sheet = wb.GetSheet(item.sheetName);
                        if (sheet == null) continue;
                        var reference = new NPOI.SS.Util.CellReference(item.cellValue);
                        IRow row = sheet.GetRow(reference.Row) ?? sheet.CreateRow(reference.Row);
                        ICell cell = row.GetCell(reference.Col) ?? row.CreateCell(reference.Col);
                        IHyperlink hyperlink = wb.GetCreationHelper().CreateHyperlink(HyperlinkType.Document);
                        hyperlink.Address = "'跳转表'!A" + item.link;
                        cell.Hyperlink = hyperlink;
                    }
                });
                return true;
            }
            catch (Exception ex)
            {
                Renrano.DuiHelpers.DuiHelperLog.WriteErrorLog(ex);
                return false;
            }
        }

        /// <summary>Every sheet with formulas evaluated (ReadFromExcel shows evaluated cells).</summary>
        public static List<DataTable> ReadMultiSheetFormulaExcee(string path) => ReadFromExcel(path);

        /// <summary>Writes data[i] into row rows[i] (0-based) of the first sheet, one value a cell from column 0.</summary>
        public static void InsertDataToXLSX(string path, List<List<string>> data, List<int> rows)
        {
            UpdateWorkbook(path, wb => WriteRows(wb.GetSheetAt(0), data, rows));
        }

        /// <summary>Writes data[s] into sheet s as InsertDataToXLSX does, with the same row numbers on every sheet.</summary>
        public static void InsertDataToXLSXMultipleSheets(string path, List<List<List<string>>> data, List<int> rows)
        {
            UpdateWorkbook(path, wb =>
            {
                for (int s = 0; s < data.Count && s < wb.NumberOfSheets; s++)
                    WriteRows(wb.GetSheetAt(s), data[s], rows);
            });
        }

        /// <summary>Colours every cell of the workbook whose text contains "F" (a failed comparison) red.</summary>
        public static void ChangeCellCollor(string path)
        {
            UpdateWorkbook(path, wb =>
            {
                ICellStyle red = wb.CreateCellStyle();
                red.FillForegroundColor = NPOI.HSSF.Util.HSSFColor.Red.Index;
                red.FillPattern = FillPattern.SolidForeground;
                for (int s = 0; s < wb.NumberOfSheets; s++)
                {
                    ISheet sheet = wb.GetSheetAt(s);
                    for (int r = sheet.FirstRowNum; r <= sheet.LastRowNum; r++)
                    {
                        IRow row = sheet.GetRow(r);
                        if (row == null) continue;
                        foreach (ICell cell in row.Cells)
                            if (cell.CellType == CellType.String && cell.StringCellValue == "F") cell.CellStyle = red;
                    }
                }
            });
        }

        /// <summary>
        /// Writes each table to its own sheet (named as the table) of a new workbook at the table list's
        /// first table's ExtendedProperties["Path"], or, without one, at Config\EEPROMCompare.xlsx.
        /// </summary>
        public static void RevertdtListToexcel(List<DataTable> dtList)
        {
            string path = dtList.Count > 0 && dtList[0].ExtendedProperties["Path"] is string p
                ? p : Path.Combine(Renrano.Core.Service.ProgramDir, "Config", "EEPROMCompare.xlsx");
            IWorkbook wb = new NPOI.XSSF.UserModel.XSSFWorkbook();
            for (int t = 0; t < dtList.Count; t++)
            {
                DataTable dt = dtList[t];
                string name = string.IsNullOrEmpty(dt.TableName) ? "Sheet" + (t + 1) : dt.TableName;
                if (wb.GetSheet(name) != null) name += "_" + t;
                ISheet sheet = wb.CreateSheet(name);
                IRow header = sheet.CreateRow(0);
                for (int c = 0; c < dt.Columns.Count; c++) header.CreateCell(c).SetCellValue(dt.Columns[c].ColumnName);
                for (int r = 0; r < dt.Rows.Count; r++)
                {
                    IRow row = sheet.CreateRow(r + 1);
                    for (int c = 0; c < dt.Columns.Count; c++) row.CreateCell(c).SetCellValue(dt.Rows[r][c]?.ToString());
                }
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var fs = new FileStream(path, FileMode.Create, FileAccess.Write))
                wb.Write(fs);
        }

        /// <summary>
        /// A CSV file as a table: the first line gives the column names, the others the rows (values split on
        /// commas). Null when the file can't be read.
        /// </summary>
        public static DataTable ReadCsvFile(string path)
        {
            try
            {
                string[] lines = File.ReadAllLines(path);
                if (lines.Length == 0) return null;
                DataTable table = new DataTable(Path.GetFileNameWithoutExtension(path));
                foreach (var name in lines[0].Split(','))
                {
                    string n = name.Trim();
                    table.Columns.Add(n == "" || table.Columns.Contains(n) ? "Column" + (table.Columns.Count + 1) : n);
                }
                for (int i = 1; i < lines.Length; i++)
                {
                    if (lines[i].Trim() == "") continue;
                    string[] values = lines[i].Split(',');
                    DataRow row = table.NewRow();
                    for (int c = 0; c < table.Columns.Count && c < values.Length; c++) row[c] = values[c].Trim();
                    table.Rows.Add(row);
                }
                return table;
            }
            catch (Exception ex)
            {
                Renrano.DuiHelpers.DuiHelperLog.WriteErrorLog(ex);
                return null;
            }
        }

        private static void WriteRows(ISheet sheet, List<List<string>> data, List<int> rows)
        {
            for (int i = 0; i < data.Count && i < rows.Count; i++)
            {
                IRow row = sheet.GetRow(rows[i]) ?? sheet.CreateRow(rows[i]);
                for (int c = 0; c < data[i].Count; c++)
                {
                    ICell cell = row.GetCell(c) ?? row.CreateCell(c);
                    string v = data[i][c];
                    if (double.TryParse(v, out double d)) cell.SetCellValue(d); else cell.SetCellValue(v);
                }
            }
        }

        private static void UpdateWorkbook(string path, Action<IWorkbook> change)
        {
            IWorkbook wb;
            using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                wb = WorkbookFactory.Create(fs);
            change(wb);
            wb.GetCreationHelper().CreateFormulaEvaluator().EvaluateAll();
            using (var fs = new FileStream(path, FileMode.Create, FileAccess.Write))
                wb.Write(fs);
        }

        private static List<(string, DataTable)> ReadSheets(string path, Action<string> onOpenFailed)
        {
            try
            {
                using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) { }
            }
            catch (Exception ex)
            {
                onOpenFailed?.Invoke(ex.Message);
                return null;
            }
            var tables = ReadFromExcel(path);
            if (tables == null) return null;
            return tables.ConvertAll(t => (t.TableName, t));
        }
    }
}
