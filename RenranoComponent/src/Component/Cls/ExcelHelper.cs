// Added: the spreadsheet helper the views call as Renrano.Component.Cls.ExcelHelper; its CSV
// exports of grids are those of Brilerel.Component.Cls.Export. ReadFromExcel reads a workbook
// (.xls or .xlsx, through NPOI) into one table a sheet.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Brilerel.Component.Cls;
using NPOI.SS.UserModel;

namespace Renrano.Component.Cls
{
    public partial class ExcelHelper : Export
    {
        /// <summary>
        /// One table a sheet, named as the sheet: the first row gives the column names, the
        /// others the rows (cells as the sheet shows them). Null when the file can't be read.
        /// </summary>
        public static List<DataTable> ReadFromExcel(string path)
        {
            try
            {
                List<DataTable> tables = new List<DataTable>();
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    IWorkbook workbook = WorkbookFactory.Create(fs);
                    DataFormatter formatter = new DataFormatter();
                    IFormulaEvaluator evaluator = workbook.GetCreationHelper().CreateFormulaEvaluator();
                    for (int s = 0; s < workbook.NumberOfSheets; s++)
                    {
                        ISheet sheet = workbook.GetSheetAt(s);
                        DataTable table = new DataTable(sheet.SheetName);
                        IRow header = sheet.GetRow(sheet.FirstRowNum);
                        if (header != null)
                        {
                            for (int c = 0; c < header.LastCellNum; c++)
                            {
                                string name = formatter.FormatCellValue(header.GetCell(c), evaluator);
                                if (string.IsNullOrEmpty(name) || table.Columns.Contains(name)) name = "Column" + (c + 1);
                                table.Columns.Add(name);
                            }
                            for (int r = sheet.FirstRowNum + 1; r <= sheet.LastRowNum; r++)
                            {
                                IRow row = sheet.GetRow(r);
                                if (row == null) continue;
                                DataRow dr = table.NewRow();
                                for (int c = 0; c < table.Columns.Count; c++)
                                {
                                    dr[c] = formatter.FormatCellValue(row.GetCell(c), evaluator);
                                }
                                table.Rows.Add(dr);
                            }
                        }
                        tables.Add(table);
                    }
                }
                return tables;
            }
            catch (Exception ex)
            {
                Renrano.DuiHelpers.DuiHelperLog.WriteErrorLog(ex);
                return null;
            }
        }
    }
}
