// ExceSpecifiedlDataExtractor: reads a window of one sheet (a header row, a range of data rows and
// columns) into a table. Missing from the first commit; written from its caller
// (UC_ParameterMainFormVersionThird.GetListDeviceInfo).
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using NPOI.SS.UserModel;

namespace Renrano.Shinebus.UI.SafetyParameterExport
{
    public class ExceSpecifiedlDataExtractor
    {
        /// <summary>
        /// The sheet's cells from column 1 to dataEndColumn: column names from headerRow, rows from
        /// dataStartRow to dataEndRow (1-based sheet row numbers, as the sheet shows them).
        /// </summary>
        public DataTable ExtractDataFromExcel(string file, string sheetName, int headerRow, int dataStartRow, int dataEndRow, int dataEndColumn)
        {
            using (var fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                IWorkbook wb = WorkbookFactory.Create(fs);
                ISheet sheet = wb.GetSheet(sheetName) ?? throw new InvalidDataException("No sheet " + sheetName);
                DataFormatter fmt = new DataFormatter();
                IFormulaEvaluator ev = wb.GetCreationHelper().CreateFormulaEvaluator();
                DataTable table = new DataTable(sheetName);
                IRow header = sheet.GetRow(headerRow - 1);
                for (int c = 0; c < dataEndColumn; c++)
                {
                    string name = header == null ? "" : fmt.FormatCellValue(header.GetCell(c), ev).Trim();
                    if (name == "" || table.Columns.Contains(name)) name = "Column" + (c + 1);
                    table.Columns.Add(name);
                }
                for (int r = dataStartRow - 1; r < dataEndRow && r <= sheet.LastRowNum; r++)
                {
                    IRow row = sheet.GetRow(r);
                    if (row == null) continue;
                    DataRow dr = table.NewRow();
                    for (int c = 0; c < dataEndColumn; c++)
                        dr[c] = fmt.FormatCellValue(row.GetCell(c), ev);
                    table.Rows.Add(dr);
                }
                return table;
            }
        }

        public List<string> GetAllColumnNames(DataTable table) => table.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToList();

        public List<string> GetColumnValues(DataTable table, string columnName) => table.Rows.Cast<DataRow>().Select(r => r[columnName].ToString()).ToList();
    }
}
