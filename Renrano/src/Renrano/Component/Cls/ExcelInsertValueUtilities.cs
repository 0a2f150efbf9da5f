// ExcelInsertValueUtilities: the EEPROM comparison's file work. An EEPROM dump is kept as a CSV (26 values a
// row); it is written into a template workbook (whose formulas decode it), and two dumps are compared cell by
// cell, as CSV (initial) and as filled workbook (final). Missing from the first commit; written from its
// callers (UC_AutoProcess, CommandProcesser, UC_ParameterSetting).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Renrano.Core;

namespace Renrano.Component.Cls
{
    public static class ExcelInsertValueUtilities
    {
        /// <summary>The CSV's rows, each split on commas (an empty file gives none).</summary>
        public static List<List<string>> ReadCsv(string csvPath)
        {
            return File.ReadAllLines(csvPath).Select(l => l.Split(',').Select(o => o.Trim()).ToList()).ToList();
        }

        /// <summary>
        /// Copies the template to target and writes the CSV into its first sheet, CSV row i to sheet row i,
        /// value j to column j (numbers as numbers); the template's formulas are then recomputed.
        /// </summary>
        public static void InsertDataIntoExcel(string csvPath, string templatePath, string targetPath)
        {
            var rows = ReadCsv(csvPath);
            WriteIntoCopy(templatePath, targetPath, sheet =>
            {
                for (int r = 0; r < rows.Count; r++)
                    WriteRow(sheet, r, rows[r], 0);
            });
        }

        /// <summary>
        /// As InsertDataIntoExcel, but each CSV row's first value is the 1-based sheet row it goes to,
        /// and its other values go from column 0 on.
        /// </summary>
        public static void InsertDataIntoExcelValueByNumber(string csvPath, string templatePath, string targetPath)
        {
            var rows = ReadCsv(csvPath);
            WriteIntoCopy(templatePath, targetPath, sheet =>
            {
                foreach (var row in rows)
                    if (row.Count > 0 && int.TryParse(row[0], out int number) && number > 0)
                        WriteRow(sheet, number - 1, row.Skip(1).ToList(), 0);
            });
        }

        /// <summary>Recomputes every formula of the workbook and saves it, so that readers see the results.</summary>
        public static void InsertSetCellFormula(string path)
        {
            IWorkbook wb = Open(path);
            wb.GetCreationHelper().CreateFormulaEvaluator().EvaluateAll();
            for (int s = 0; s < wb.NumberOfSheets; s++) wb.GetSheetAt(s).ForceFormulaRecalculation = true;
            Save(wb, path);
        }

        /// <summary>Writes Config\name.csv as the workbook Config\name.xlsx (one sheet, the CSV's cells).</summary>
        public static void CSVFileToExcelFiles(string name)
        {
            string csv = Path.Combine(Service.ProgramDir, "Config", name + ".csv");
            if (!File.Exists(csv)) return;
            IWorkbook wb = new XSSFWorkbook();
            ISheet sheet = wb.CreateSheet(name);
            var rows = ReadCsv(csv);
            for (int r = 0; r < rows.Count; r++) WriteRow(sheet, r, rows[r], 0);
            Save(wb, Path.Combine(Service.ProgramDir, "Config", name + ".xlsx"));
        }

        /// <summary>
        /// Compares Config\name1 and Config\name2, as CSV (initial) and as workbook (final): the differing cells,
        /// row → column indexes (0-based), go to showDifferences. When any differ, the workbook
        /// Config\name1_name2差异.xlsx lists them and true is returned.
        /// </summary>
        public static bool GetDifferentColumnExcelAndCSVFile(string name1, string name2, Action<Dictionary<int, List<int>>, Dictionary<int, List<int>>> showDifferences)
            => CompareIn(Path.Combine(Service.ProgramDir, "Config"), name1, name2, showDifferences);

        /// <summary>As GetDifferentColumnExcelAndCSVFile, for the files of Config\EEPROM.</summary>
        public static bool GetDifferentColumnExcelAndCSVFileAutoUpdate(string name1, string name2, Action<Dictionary<int, List<int>>, Dictionary<int, List<int>>> showDifferences)
            => CompareIn(Path.Combine(Service.ProgramDir, "Config", "EEPROM"), name1, name2, showDifferences);

        /// <summary>Row → column indexes of the cells that differ (a cell missing on one side differs from a non-empty one).</summary>
        public static Dictionary<int, List<int>> Compare(List<List<string>> a, List<List<string>> b)
        {
            var diff = new Dictionary<int, List<int>>();
            int rows = Math.Max(a.Count, b.Count);
            for (int r = 0; r < rows; r++)
            {
                var ra = r < a.Count ? a[r] : new List<string>();
                var rb = r < b.Count ? b[r] : new List<string>();
                int cols = Math.Max(ra.Count, rb.Count);
                for (int c = 0; c < cols; c++)
                {
                    string va = c < ra.Count ? ra[c] : "";
                    string vb = c < rb.Count ? rb[c] : "";
                    if (!string.Equals(va, vb, StringComparison.OrdinalIgnoreCase))
                    {
                        if (!diff.ContainsKey(r)) diff[r] = new List<int>();
                        diff[r].Add(c);
                    }
                }
            }
            return diff;
        }

        private static bool CompareIn(string dir, string name1, string name2, Action<Dictionary<int, List<int>>, Dictionary<int, List<int>>> showDifferences)
        {
            string csv1 = Path.Combine(dir, name1 + ".csv"), csv2 = Path.Combine(dir, name2 + ".csv");
            var initial = File.Exists(csv1) && File.Exists(csv2) ? Compare(ReadCsv(csv1), ReadCsv(csv2)) : new Dictionary<int, List<int>>();
            string xl1 = Path.Combine(dir, name1 + ".xlsx"), xl2 = Path.Combine(dir, name2 + ".xlsx");
            var final = File.Exists(xl1) && File.Exists(xl2) ? Compare(ReadSheet(xl1), ReadSheet(xl2)) : new Dictionary<int, List<int>>();
            showDifferences?.Invoke(initial, final);
            if (initial.Count == 0 && final.Count == 0)
                return false;
            IWorkbook wb = new XSSFWorkbook();
            AddDifferenceSheet(wb, "原始表", initial);
            AddDifferenceSheet(wb, "最终表", final);
            Save(wb, Path.Combine(dir, name1 + "_" + name2 + "差异.xlsx"));
            return true;
        }

        private static void AddDifferenceSheet(IWorkbook wb, string name, Dictionary<int, List<int>> diff)
        {
            ISheet sheet = wb.CreateSheet(name);
            IRow header = sheet.CreateRow(0);
            header.CreateCell(0).SetCellValue("行");
            header.CreateCell(1).SetCellValue("列");
            int r = 1;
            foreach (var item in diff)
            {
                IRow row = sheet.CreateRow(r++);
                row.CreateCell(0).SetCellValue(item.Key + 1);
                row.CreateCell(1).SetCellValue(string.Join(",", item.Value.Select(c => ((char)('A' + c % 26)).ToString())));
            }
        }

        /// <summary>The first sheet's cells as shown (formulas evaluated), row by row.</summary>
        private static List<List<string>> ReadSheet(string path)
        {
            IWorkbook wb = Open(path);
            ISheet sheet = wb.GetSheetAt(0);
            DataFormatter fmt = new DataFormatter();
            IFormulaEvaluator ev = wb.GetCreationHelper().CreateFormulaEvaluator();
            var rows = new List<List<string>>();
            for (int r = 0; r <= sheet.LastRowNum; r++)
            {
                IRow row = sheet.GetRow(r);
                var list = new List<string>();
                if (row != null)
                    for (int c = 0; c < row.LastCellNum; c++) list.Add(fmt.FormatCellValue(row.GetCell(c), ev));
                rows.Add(list);
            }
            return rows;
        }

        private static void WriteRow(ISheet sheet, int rowIndex, List<string> values, int firstColumn)
        {
            IRow row = sheet.GetRow(rowIndex) ?? sheet.CreateRow(rowIndex);
            for (int c = 0; c < values.Count; c++)
            {
                if (values[c] == "") continue;
                ICell cell = row.GetCell(firstColumn + c) ?? row.CreateCell(firstColumn + c);
                if (double.TryParse(values[c], out double d)) cell.SetCellValue(d); else cell.SetCellValue(values[c]);
            }
        }

        private static void WriteIntoCopy(string templatePath, string targetPath, Action<ISheet> write)
        {
            IWorkbook wb = File.Exists(templatePath) ? Open(templatePath) : new XSSFWorkbook();
            ISheet sheet = wb.NumberOfSheets > 0 ? wb.GetSheetAt(0) : wb.CreateSheet("Sheet1");
            write(sheet);
            wb.GetCreationHelper().CreateFormulaEvaluator().EvaluateAll();
            Save(wb, targetPath);
        }

        private static IWorkbook Open(string path)
        {
            using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                return WorkbookFactory.Create(fs);
        }

        private static void Save(IWorkbook wb, string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var fs = new FileStream(path, FileMode.Create, FileAccess.Write))
                wb.Write(fs);
        }
    }
}
