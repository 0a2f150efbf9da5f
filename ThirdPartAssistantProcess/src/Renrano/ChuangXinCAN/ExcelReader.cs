// ExcelReader: reads the sheets of the device configuration table
// (Config/TempxlsxFile/BatteryDataPortConfigurationTable.xlsx) through NPOI. Missing from the first
// commit; written from its callers (Frm_MainForm, UC_ShinebusCANView): the sheet names, and each sheet
// not skipped as a DataTable named after it, its column titles taken from the given row (1-based).
using System.Collections.Generic;
using System.Data;
using System.IO;
using NPOI.SS.UserModel;

namespace Renrano.ChuangXinCAN
{
    public static class ExcelReader
    {
        /// <summary>
        /// Returns the sheet names in workbook order, or an empty list when no file exists at the
        /// path.
        /// </summary>
        public static List<string> GetSheeNames(string path)
        {
            var names = new List<string>();
            if (!File.Exists(path))
                return names;
            // Opened with no password and read-only, and disposed once the names are read.
            using (var workbook = WorkbookFactory.Create(path, null, true))
            {
                for (int i = 0; i < workbook.NumberOfSheets; i++)
                    names.Add(workbook.GetSheetName(i));
            }
            return names;
        }

        /// <summary>
        /// Unlike GetSheeNames, a path with no file gives null here, so callers must check for it.
        /// </summary>
        public static Dictionary<string, DataTable> ProcessExcelFile(string path, List<int> headerRows, List<string> skipSheets)
        {
            if (!File.Exists(path))
                return null;
            var tables = new Dictionary<string, DataTable>();
            var formatter = new DataFormatter();
            using (var workbook = WorkbookFactory.Create(path, null, true))
            {
                for (int i = 0; i < workbook.NumberOfSheets; i++)
                {
                    ISheet sheet = workbook.GetSheetAt(i);
                    if (skipSheets.Contains(sheet.SheetName))
                        continue;
                    // Only the first entry of headerRows is used, for every sheet, and an empty
                    // list means row 1; a value of 3 reads titles from zero-based row 2 and data
                    // from row 3 on.
                    int headerIndex = (headerRows.Count > 0 ? headerRows[0] : 1) - 1;
                    IRow header = sheet.GetRow(headerIndex);
                    // Sheets without that row are left out of the result.
                    if (header == null)
                        continue;
                    var table = new DataTable(sheet.SheetName);
                    // LastCellNum is one past the last cell index, so every header cell is read.
                    for (int c = 0; c < header.LastCellNum; c++)
                    {
                        string title = formatter.FormatCellValue(header.GetCell(c)).Trim();
                        // Blank or repeated titles get a positional name: titles Id, Id and a
                        // blank one become Id, Column1 and Column2.
                        table.Columns.Add(title == "" || table.Columns.Contains(title) ? "Column" + c : title);
                    }
                    // Empty rows that NPOI holds no object for are skipped, and cells past the
                    // header's width are ignored.
                    for (int r = headerIndex + 1; r <= sheet.LastRowNum; r++)
                    {
                        IRow row = sheet.GetRow(r);
                        if (row == null)
                            continue;
                        DataRow dataRow = table.NewRow();
                        for (int c = 0; c < table.Columns.Count; c++)
                            dataRow[c] = formatter.FormatCellValue(row.GetCell(c));
                        table.Rows.Add(dataRow);
                    }
                    // Every value is stored as the text DataFormatter shows, in string columns,
                    // and the sheet name is the key.
                    tables[sheet.SheetName] = table;
                }
            }
            return tables;
        }
    }
}
