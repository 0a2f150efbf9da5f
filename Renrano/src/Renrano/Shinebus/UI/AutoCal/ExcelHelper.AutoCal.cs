// The spreadsheet readers and writers the AutoCal EEPROM report calls on Renrano.Component.Cls.ExcelHelper,
// and the FTP download of Renrano.Component.Cls.FTPHelper that the oscilloscope screenshot step calls,
// which no file of the first commit declares; written from their callers. Workbooks are read and written through NPOI.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace Renrano.Component.Cls
{
    public partial class ExcelHelper
    {
        /// <summary>
        /// Every sheet as (sheet name, table), the table's Namespace the sheet name; onError gets
        /// (0, message) when the workbook can't be read (null is then returned). The column numbers
        /// and the sheet test the caller passes have no use it shows (it skips the change-record
        /// sheet itself), so every sheet is read whole.
        /// </summary>
        public static List<(string SheetName, DataTable Table)> ReadFromExcelMultipleSheetWithNameWithEpplus2(string path, List<int> columns, Action<int, string> onError, Func<string, bool> sheetTest)
        {
            var all = ReadSheets(path, message => onError?.Invoke(0, message));
            if (all == null)
                return null;
            return all.Select(o =>
            {
                o.Item2.Namespace = o.Item1;
                return (o.Item1, o.Item2);
            }).ToList();
        }

        /// <summary>Every sheet of the workbook as (sheet name, table), Namespace set to the sheet name.</summary>
        public static IEnumerable<(string SheetName, DataTable Table)> ReadExcelFileFromNPIO(string path)
            => ReadFromExcelMultipleSheetWithNameWithEpplus2(path, null, null, null) ?? new List<(string SheetName, DataTable Table)>();

        /// <summary>
        /// Writes each list of rows into the sheet numbered by its key (0 = the second sheet, the first
        /// being the change record), row i into sheet row i + 1 (below the header), its values into
        /// the given columns (letters) in order.
        /// </summary>
        public static void InsertMultipleDataToExcel(string path, Dictionary<string, List<List<string>>> data, List<string> columns)
        {
            UpdateWorkbook(path, wb =>
            {
                foreach (var item in data)
                {
                    int s = int.Parse(item.Key) + 1;
                    if (s >= wb.NumberOfSheets)
                        continue;
                    ISheet sheet = wb.GetSheetAt(s);
                    for (int r = 0; r < item.Value.Count; r++)
                    {
                        IRow row = sheet.GetRow(r + 1) ?? sheet.CreateRow(r + 1);
                        for (int c = 0; c < item.Value[r].Count && c < columns.Count; c++)
                        {
                            int col = CellReference.ConvertColStringToIndex(columns[c]);
                            (row.GetCell(col) ?? row.CreateCell(col)).SetCellValue(item.Value[r][c]);
                        }
                    }
                }
            });
        }

        /// <summary>The summary sheet ("汇总表", made when missing): the rows go below its header row.</summary>
        public static void InsertStringsToExcel(string path, List<List<string>> rows)
        {
            UpdateWorkbook(path, wb =>
            {
                ISheet sheet = wb.GetSheet(SummarySheetName) ?? wb.CreateSheet(SummarySheetName);
                for (int r = 0; r < rows.Count; r++)
                {
                    IRow row = sheet.GetRow(r + 1) ?? sheet.CreateRow(r + 1);
                    for (int c = 0; c < rows[r].Count; c++)
                        (row.GetCell(c) ?? row.CreateCell(c)).SetCellValue(rows[r][c]);
                }
            });
        }

        /// <summary>
        /// Row i of the summary sheet (below the header) gets a link in its first cell to the row
        /// named by entry i (Address, a sheet row number) of the sheet it names.
        /// </summary>
        public static void CreateHyperlinks(string path, List<(string SheetName, string row, string Address)> links)
        {
            UpdateWorkbook(path, wb =>
            {
                ISheet sheet = wb.GetSheet(SummarySheetName) ?? wb.CreateSheet(SummarySheetName);
                for (int i = 0; i < links.Count; i++)
                {
                    IRow row = sheet.GetRow(i + 1) ?? sheet.CreateRow(i + 1);
                    ICell cell = row.GetCell(0) ?? row.CreateCell(0);
                    if (cell.CellType == CellType.Blank)
                        cell.SetCellValue(links[i].SheetName + "!" + links[i].Address);
                    var link = wb.GetCreationHelper().CreateHyperlink(HyperlinkType.Document);
                    link.Address = "'" + links[i].SheetName + "'!A" + links[i].Address;
                    cell.Hyperlink = link;
                }
            });
        }

        /// <summary>Fills the non-empty cells below the header of the given columns (letters) of a sheet yellow.</summary>
        public static void HighlightCellsUtilities(string path, string sheetName, List<string> columns)
        {
            UpdateWorkbook(path, wb =>
            {
                ISheet sheet = wb.GetSheet(sheetName);
                if (sheet == null)
                    return;
                ICellStyle style = wb.CreateCellStyle();
                style.FillForegroundColor = NPOI.HSSF.Util.HSSFColor.Yellow.Index;
                style.FillPattern = FillPattern.SolidForeground;
                for (int r = sheet.FirstRowNum + 1; r <= sheet.LastRowNum; r++)
                {
                    IRow row = sheet.GetRow(r);
                    if (row == null)
                        continue;
                    foreach (var column in columns)
                    {
                        ICell cell = row.GetCell(CellReference.ConvertColStringToIndex(column));
                        if (cell != null && cell.ToString().Length > 0)
                            cell.CellStyle = style;
                    }
                }
            });
        }

        private const string SummarySheetName = "汇总表";
        }
}

namespace Renrano.Component.Cls.FTPHelper
{
    /// <summary>Downloads a file an oscilloscope's FTP server holds.</summary>
    public static class FtpDownloaderWithF300T
    {
        /// <summary>
        /// Downloads fileName from serverUrl into localFolder and gives the local path; an empty
        /// string when nothing was downloaded. The number the caller passes (0) has no use the
        /// caller shows.
        /// </summary>
        public static string DDownloadFromFtp(string fileName, string user, string password, string serverUrl, int index, string localFolder)
        {
            string local = Path.Combine(localFolder, Path.GetFileName(fileName));
            try
            {
                var request = (FtpWebRequest)WebRequest.Create(serverUrl.TrimEnd('/') + "/" + fileName.TrimStart('/'));
                request.Method = WebRequestMethods.Ftp.DownloadFile;
                request.Credentials = new NetworkCredential(user, password);
                Directory.CreateDirectory(localFolder);
                using (var response = (FtpWebResponse)request.GetResponse())
                using (var stream = response.GetResponseStream())
                using (var file = File.Create(local))
                    stream.CopyTo(file);
                return local;
            }
            catch (Exception ex)
            {
                Renrano.DuiHelpers.DuiHelperLog.WriteErrorLog(ex);
                if (File.Exists(local))
                    File.Delete(local);
                return string.Empty;
            }
        }
    }
}
