/*
 * Edits spreadsheet files on disk. It recolours chosen cells through the Open XML SDK, marks rows
 * 通过 or 不通过 in column 11 through NPOI by comparing values against limits or expected text, and
 * copies CSV text or a DataTable into a workbook. Each public method is standalone: it opens its
 * file by path, changes the workbook in memory and writes it back, so no state is kept between
 * calls. OpenFile and ShowRowRedCompareDataMaxMin log exceptions through DuiHelperLog and swallow
 * them, while the other methods let exceptions reach the caller. SetCellStyle and InsertFill
 * append a new fill and cell format on every call.
 */
using Renrano.DuiHelpers;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.Eventing.Reader;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Media.Effects;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing.Charts;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using NPOI.HSSF.Util;
using NPOI.SS.Formula.Functions;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using DataTable = System.Data.DataTable;
using Cell = DocumentFormat.OpenXml.Spreadsheet.Cell;
using IndexedColors = NPOI.SS.UserModel.IndexedColors;

namespace Renrano.Component.Cls
{
    /// <summary>
    /// 修改样式、删除行、按条件移除行
    /// </summary>
    public class ExcelStyleHelper
    {
        /// <summary>
        /// Holds no state, since every member is static.
        /// </summary>
        public ExcelStyleHelper()
        {


        }
        /// <summary>
        /// 单元格颜色
        /// </summary>
        /// <param name="path"></param>
        /// <param name="cellNames">坐标格式：A$1  $符号不能去掉</param>
        /// <param name="Color">FF0070C0 该颜色就是 argb颜色，找不到怎么获取，可以F12加断点 看变量</param>
        public static void OpenFile(string path, List<string> cellNames, string Color = "FF0070C0")
        {
            try
            {
                // Only the first sheet in workbook order is changed; a workbook with no sheet
                // leaves sheet null, so reading sheet.Id throws into the catch below.
                using (SpreadsheetDocument myWorkbook = SpreadsheetDocument.Open(path, true))
                {
                    Sheet sheet = myWorkbook.WorkbookPart.Workbook.Descendants<Sheet>().FirstOrDefault();

                    Worksheet workSheet1 = ((WorksheetPart)myWorkbook.WorkbookPart.GetPartById(sheet.Id)).Worksheet;
                    // One fill and one cell format are created per call and shared by every listed
                    // cell. The returned value is the position of the new CellFormat, which is
                    // what StyleIndex refers to, so repeated calls keep growing the stylesheet.
                    uint index = SetCellStyle(myWorkbook.WorkbookPart, new Fill(new PatternFill(new ForegroundColor() { Rgb = new DocumentFormat.OpenXml.HexBinaryValue() { Value = Color } }) { PatternType = PatternValues.Solid }));
                    for (int i = 0; i < cellNames.Count; i++)
                    {
                        // A reference such as A$1 becomes A1 so it matches the CellReference
                        // stored in the sheet; the match ignores case, so a1 also matches.
                        var cname = cellNames[i].Replace("$", "");
                        // 意思 查找所有单元格 
                        var cell = GetSpreadsheetCell(workSheet1, cname);

                        // Only cells that already exist in the sheet XML are styled; a reference
                        // with no cell element is skipped and no cell is created.
                        if (cell != null)
                            cell.StyleIndex = index;
                    }
                    myWorkbook.Save();
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as a missing file or a locked workbook, is logged and
                // swallowed, so the caller gets no signal that nothing was saved.
                DuiHelperLog.WriteErrorLog(ex, Renrano.DuiHelpers.LogType.Strategy, 1);

            }
        }
        private static Cell GetSpreadsheetCell(Worksheet worksheet, string cellReference)
        {
            // Scans every cell in the sheet and returns the first whose reference matches, or null
            // when none does. Each cell must carry a CellReference, because its Value is read
            // without a null check.
            return worksheet.Descendants<Cell>().FirstOrDefault(c => string.Compare(c.CellReference.Value, cellReference, true) == 0);
        }


        private static uint SetCellStyle(WorkbookPart workbookPart, DocumentFormat.OpenXml.Spreadsheet.Fill fill)
        {
            // Expects the workbook to already have a styles part with a CellFormats element. The
            // new format sets only FillId and leaves its other attributes unset.
            Stylesheet stylesheet = workbookPart.WorkbookStylesPart.Stylesheet;

            // Append a new CellFormat to CellFormats.
            CellFormats cellFormats = stylesheet.CellFormats;
            // Create a new CellFormat.
            var cellFormat = new CellFormat();

            // Set the cell format with the fill passed in.
            cellFormat.FillId = InsertFill(workbookPart, fill);

            // Append the new cell format to CellFormats.
            cellFormats.Append(cellFormat);

            // The new format was appended last, so its index is the count minus one: with three
            // existing formats it lands at index 3.
            var result = (uint)(cellFormats.ChildElements.Count - 1);
            stylesheet.Save();
            return result;
        }

        /// <summary>
        /// Returns the new fill's zero-based position, which CellFormat.FillId points to; with two
        /// fills already present the new one is index 2. The stylesheet is saved here and saved
        /// again by SetCellStyle once the format is added.
        /// </summary>
        private static uint InsertFill(WorkbookPart workbookPart, Fill fill)
        {
            // 获取工作簿中的填充集合
            Fills fills = workbookPart.WorkbookStylesPart.Stylesheet.Fills;

            // 将新的填充添加到集合中
            fills.Append(fill);

            // 获取新填充的索引
            uint fillIndex = (uint)fills.ChildElements.Count - 1;

            // 保存样式表的更改
            workbookPart.WorkbookStylesPart.Stylesheet.Save();

            // 返回新填充的索引
            return fillIndex;
        }

        public static void ShowRowRed(string dataPath, string SheetName)
        {
            string fileName = dataPath;
            // The whole workbook is loaded into memory here, and the same path is overwritten at
            // the end.
            FileStream filestream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            IWorkbook workbook = new XSSFWorkbook(filestream);

            for (int i = 0; i < workbook.NumberOfSheets; i++)
            {
                // The sheet at index 1 is used whatever i is, so the whole pass repeats once for
                // each sheet in the workbook, and a workbook with only one sheet throws.
                ISheet sheet = workbook.GetSheetAt(1);
                for (int j = 1; j <= sheet.LastRowNum; j++)
                {
                    IRow row = sheet.GetRow(j);
                    var SeSheetName = SheetName;
                    // Column 9 is parsed into Max and column 10 into Min. A row whose column 9
                    // reads NULL is skipped. A non-numeric limit throws FormatException out of the
                    // method before anything is written, because there is no catch.
                    if (row.GetCell(9).ToString().Contains("NULL")) { continue; }
                    double Max = double.Parse(row.GetCell(9).ToString());
                    double Min = double.Parse(row.GetCell(10).ToString());
                    // The data sheet is looked up by the caller's name; if no sheet has that name,
                    // the row is skipped, including the status pass below.
                    ISheet sheetData = workbook.GetSheet(SeSheetName);
                    if (sheetData == null) { continue; }
                    // The status pass reads columns 7 and 8 of every row of the sheet at index 1,
                    // and it runs again for every limit row j.
                    int startColumn = 7; //取紅色的列 
                    for (int k = 1; k <= sheet.LastRowNum; k++)
                    {
                        IRow rowData = sheet.GetRow(k);
                        if (rowData != null) 
                        {
                            string IsPass = "通过";
                            ICell cellText = rowData.GetCell(startColumn);
                            ICell cellStartDate = rowData.GetCell(startColumn + 1);
                            if (cellText != null && !string.IsNullOrEmpty(cellText.ToString() ) &&
                                cellStartDate != null && !string.IsNullOrEmpty(cellStartDate.ToString()))
                            {
                                // A row fails only when columns 7 and 8 are both non-empty and at
                                // least one contains 失败; in that case column 11 is filled red.
                                if (cellText.ToString().Contains("失败") || cellStartDate.ToString().Contains("失败"))
                                {
                                    IsPass = "不通过";
                                    //直接设置样式
                                    ICell testCase = rowData.GetCell(11) ?? rowData.CreateCell(11);
                                    ICellStyle redCellStyle = workbook.CreateCellStyle();
                                    redCellStyle.FillForegroundColor = IndexedColors.Red.Index;
                                    redCellStyle.FillPattern = FillPattern.SolidForeground;
                                    testCase.CellStyle = redCellStyle;
                                }
                            }

                            // Column 11 is written for every existing row, so any earlier text
                            // there is replaced by 通过 or 不通过.
                            ICell dataCell = rowData.GetCell(11) ?? rowData.CreateCell(11);
                            dataCell.SetCellValue(IsPass);
                            
                        }

                    }
                    // Data row j is checked against the limits of limit row j.
                    if (j <= sheetData.LastRowNum)
                    {
                        IRow rowData = sheetData.GetRow(j);
                        if (rowData != null)
                        {
                            ICell cellText = rowData.GetCell(11);
                            if (cellText != null)
                            {
                                double parsedValue;
                                if (cellText != null && double.TryParse(cellText.ToString(), out parsedValue))
                                {
                                    //自身
                                    double value = double.Parse(cellText.ToString());
                                    // Column 9 serves as the lower bound and column 10 as the
                                    // upper bound. With Max 1 and Min 5, a value of 0.5 or 6 is
                                    // flagged and 3 is not. The flagged cell's number is replaced
                                    // by 不通过.
                                    if (value < Max || value > Min)
                                    {
                                        //直接设置样式
                                        ICellStyle redCellStyle = workbook.CreateCellStyle();
                                        redCellStyle.FillForegroundColor = IndexedColors.Red.Index;
                                        redCellStyle.FillPattern = FillPattern.SolidForeground;
                                        cellText.CellStyle = redCellStyle;
                                        cellText.SetCellValue("不通过");
                                    }
                                }
                            }

                        }
                    }
                }
            }

            // FileMode.Create truncates the original file before the in-memory workbook is written
            // over it.
            string outputFilePath = dataPath;
            FileStream fileStream = new FileStream(outputFilePath, FileMode.Create, FileAccess.Write);
            workbook.Write(fileStream);
            fileStream.Close();

        }
        /// <summary>
        /// Reads the file as GB2312 text. The first line names the columns and each later line
        /// becomes a row. Fields are split on every comma with no special handling of quotes. A
        /// line with more fields than the header makes Rows.Add throw, and duplicate header names
        /// make Columns.Add throw.
        /// </summary>
        public static DataTable ConvertToDataTable(string filePath)
        {
            DataTable dataTable = new DataTable();

            // 使用指定编码读取 CSV 文件
            using (StreamReader reader = new StreamReader(filePath, Encoding.GetEncoding("GB2312")))
            {
                string line;
                bool isFirstLine = true;

                while ((line = reader.ReadLine()) != null)
                {
                    string[] values = line.Split(',');

                    if (isFirstLine)
                    {
                        foreach (string value in values)
                        {
                            dataTable.Columns.Add(value);
                        }
                        isFirstLine = false;
                    }
                    else
                    {
                        dataTable.Rows.Add(values);
                    }
                }
            }

            return dataTable;
        }

        /// <summary>
        /// Writes the table into the first sheet of an existing workbook starting at row 1, so row
        /// 0 is kept for a header and no header is written. Every value is stored as its ToString
        /// text.
        /// </summary>
        private static void Main(string filePath, DataTable dataTable)
        {
            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                XSSFWorkbook workbook = new XSSFWorkbook(fs);
                ISheet sheet = workbook.GetSheetAt(0);  // 获取第一个工作表

                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    IRow row = sheet.CreateRow(i + 1);  // 创建行
                    for (int j = 0; j < dataTable.Columns.Count; j++)
                    {
                        row.CreateCell(j).SetCellValue(dataTable.Rows[i][j].ToString());  // 填充单元格
                    }
                }

                using (FileStream fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                {
                    workbook.Write(fileStream);  // 保存修改
                }
            }
        }
        public static void ExportToExistingExcel(DataTable dataTable, string filePath)
        {
            IWorkbook workbook;
            ISheet sheet;
            IRow Cell;
            if (File.Exists(filePath))
            {
                // The read stream is disposed once the workbook is built, before the same path is
                // reopened for writing at the end.
                using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.ReadWrite))
                {
                    workbook = WorkbookFactory.Create(fs);
                }
            }
            else
            {
                workbook = new XSSFWorkbook();
            }
            // Only the sheet named Sheet1 is written, and it is created when missing; any other
            // sheets in a loaded file are kept.
            sheet = workbook.GetSheet("Sheet1") ?? workbook.CreateSheet("Sheet1");
            // Row 0 holds the column names and data starts at row 1. Values go in as ToString
            // text, so numbers and dates become strings.
            Cell = sheet.CreateRow(0);
            for (int i = 0; i < dataTable.Columns.Count; i++)
            {
                Cell.CreateCell(i).SetCellValue(dataTable.Columns[i].ColumnName);
            }
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                IRow row = sheet.CreateRow(i + 1);
                for (int j = 0; j < dataTable.Columns.Count; j++)
                {
                    row.CreateCell(j).SetCellValue(dataTable.Rows[i][j].ToString());
                }
            }


            // 保存工作簿
            using (FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                workbook.Write(fs);
            }
        }
        /// <summary>
        /// Uses the same layout as ExportToExistingExcel but always starts from a fresh workbook,
        /// so any file at filePath is replaced. An empty table still yields row 0 with the header.
        /// </summary>
        public static void ExportToExcel(DataTable dataTable, string filePath)
        {
            IWorkbook workbook = new XSSFWorkbook();
            ISheet sheet = workbook.CreateSheet("Sheet1");

            IRow Cell = sheet.CreateRow(0);
            for (int i = 0; i < dataTable.Columns.Count; i++)
            {
                Cell.CreateCell(i).SetCellValue(dataTable.Columns[i].ColumnName);
            }

            // 填充数据
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                IRow row = sheet.CreateRow(i + 1);
                for (int j = 0; j < dataTable.Columns.Count; j++)
                {
                    row.CreateCell(j).SetCellValue(dataTable.Rows[i][j].ToString());
                }
            }

            // 保存工作簿
            using (FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                workbook.Write(fs);
            }
        }

        public static void CSVConvertExcel(string csvFilePath, string excelFilePath)
        {
            IWorkbook workbook = new XSSFWorkbook();
            ISheet sheet = workbook.CreateSheet("Sheet1");

            // File.ReadAllLines decodes as UTF-8 by default, unlike the GB2312 used by
            // ConvertToDataTable.
            string[] lines = File.ReadAllLines(csvFilePath);
            for (int i = 0; i < lines.Length; i++)
            {
                // CSV line i becomes row i, so a header line lands in row 0. Each field is stored
                // as text; "3.5" stays a string, and an empty line gives one empty cell.
                string[] values = lines[i].Split(',');
                IRow row = sheet.CreateRow(i);
                for (int j = 0; j < values.Length; j++)
                {
                    row.CreateCell(j).SetCellValue(values[j]);
                }
            }
            using (FileStream fs = new FileStream(excelFilePath, FileMode.Create, FileAccess.Write))
            {
                workbook.Write(fs);
            }

        }
        /// <summary>
        /// Marks each data row of the first sheet 通过 or 不通过 in column 11 and fills failing cells
        /// red. When both limits in columns 9 and 10 are filled, the number in column 3 is checked
        /// against them. When both are empty, column 3 is compared with the last non-empty text in
        /// columns 4 to 6. The file is then overwritten in place.
        /// </summary>
        public static void ShowRowRedCompareDataMaxMin(string dataPath)
        {
            try
            {
                string fileName = dataPath;
                FileStream filestream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                IWorkbook workbook = new XSSFWorkbook(filestream);

                // Only the first sheet is read; the outer loop below fetches it again once per
                // sheet and repeats both passes.
                ISheet sheet = workbook.GetSheetAt(0);
                //直接设置样式
                ICellStyle redCellStyle = workbook.CreateCellStyle();
                redCellStyle.FillForegroundColor = IndexedColors.Red.Index;
                redCellStyle.FillPattern = FillPattern.SolidForeground;
                sheet.AutoSizeColumn(9);
                sheet.AutoSizeColumn(10);


                for (int i = 0; i < workbook.NumberOfSheets; i++)
                {
                    ISheet sheet1 = workbook.GetSheetAt(0);
                    //设置全部是通过
                    for (int j = 1; j <= sheet1.LastRowNum; j++)
                    {
                        // Every data row starts as passed, so the checks below only mark failures.
                        // A missing row throws here; a missing column 11 cell is created.
                        IRow row = sheet1.GetRow(j);
                        string isPass = "通过";
                        var cellRow = row.GetCell(11) ?? row.CreateCell(11);
                        cellRow.SetCellValue(isPass);
                    }
                    for (int j = 1; j <= sheet1.LastRowNum; j++)
                    {
                        IRow row = sheet1.GetRow(j);
                        // Rows whose two limit cells both read NULL get neither check and keep the
                        // passed mark. A limit with no cell reads as empty.
                        if (Convert.ToString(row.GetCell(9)).Contains("NULL") && Convert.ToString(row.GetCell(10)).Contains("NULL")) { continue; }

                        //判断最大值最小值是否为空
                        if (row.GetCell(9) != null && row.GetCell(10) != null && !string.IsNullOrEmpty(row.GetCell(9).ToString()) && !string.IsNullOrEmpty(row.GetCell(10).ToString()))
                        {

                            // These defaults keep an unparsable limit from ever flagging. If
                            // column 9 holds text such as abc, Max stays at -9.9999999999E+10 and
                            // value < Max is only true below that.
                            double Max = -9.9999999999E+10;
                            double Min = 9.9999999999E+10;
                            double parsedValue;
                            if (double.TryParse(row.GetCell(9).ToString(), out parsedValue))
                            {
                                Max = (double)parsedValue;
                            }
                            // 尝试将值转换为double
                            double valueTwo;
                            if (double.TryParse(row.GetCell(10).ToString(), out valueTwo))
                            {
                                Min = (double)valueTwo;
                            }
                            //desiredSheet 就是Data的sheet
                            if (sheet != null)
                            {
                                // Column 3 holds the measured value; a blank or non-numeric value
                                // skips the check and the row stays 通过.
                                ICell dataCell = row.GetCell(3);
                                // Column 11 always exists at this point, because the first pass
                                // created it for every row.
                                ICell testCase = row.GetCell(11);
                                if (dataCell != null)
                                {
                                    double parsedValueData;
                                    if (dataCell != null && double.TryParse(dataCell.ToString(), out parsedValueData))
                                    {


                                        double value = double.Parse(dataCell.ToString());
                                        // Column 9 (Max) acts as the lower bound and column 10
                                        // (Min) as the upper bound: Max 1 and Min 5 flag 0.5 and 6
                                        // but not 3.
                                        if (value < Max || value > Min)
                                        {
                                            //直接设置样式;
                                            testCase.CellStyle = redCellStyle;

                                            ICell cell = row.GetCell(11);
                                            cell.SetCellValue("不通过");
                                        }
                                    }
                                }

                            }
                        }
                        //判断上下限 将值与上下限进行比较 有一个不同就说明为 不通过
                        if (string.IsNullOrEmpty(row.GetCell(9)?.ToString()) && string.IsNullOrEmpty(row.GetCell(10)?.ToString()))
                        {
                            //desiredSheet 就是Data的sheet
                            if (sheet != null)
                            {
                                // This branch runs only when both limits are empty. A row with
                                // exactly one limit filled, or with NULL in one limit and nothing
                                // in the other, gets no check at all.
                                ICell dataCell = row.GetCell(3);
                                //获取当前行的4列 5列 和6列的值
                                List<string> listString = new List<string>();
                                ICell authenticationCell = row.GetCell(4);
                                ICell inputCell = row.GetCell(5);
                                ICell geometryCell = row.GetCell(6);
                                // Collects the non-empty texts of columns 4, 5 and 6 in order, so
                                // A, empty, B gives [A, B] and B is the expected value.
                                for (int s = 0; s < 3; s++)
                                {
                                    ICell cell = row.GetCell(s + 4);
                                    if (cell != null && !string.IsNullOrEmpty(cell.ToString()))
                                    {
                                        // 处理字符串数据
                                        listString.Add(cell.ToString());
                                    }
                                }
                                ICell testCase = row.GetCell(11);
                                // Rows whose column 0 reads "4", rows with no cell in column 4 and
                                // rows with columns 4 to 6 all empty are left passed by the
                                // expected-value check.
                                if (dataCell != null && authenticationCell != null && listString.Count > 0 && row.GetCell(0) != null && row.GetCell(0).ToString() != "4")
                                {
                                    //值和最后一列的值进行比较
                                    double parsedValueData;
                                    if (dataCell != null && double.TryParse(dataCell.ToString(), out parsedValueData))
                                    {
                                        // The number goes through double so its text is
                                        // normalised: a column 3 reading 5.0 becomes "5" and
                                        // passes against expected text 5. Against expected text
                                        // 5.0 it fails, because the comparison is exact string
                                        // equality.
                                        string value = double.Parse(dataCell.ToString()).ToString();

                                        // The expected value is the last non-empty cell among
                                        // columns 4 to 6.
                                        string configureValue = listString[listString.Count - 1].ToString();
                                        if (value != configureValue)
                                        {
                                            //直接设置样式;
                                            testCase.CellStyle = redCellStyle;

                                            ICell cell = row.GetCell(11);
                                            cell.SetCellValue("不通过");
                                        }
                                    }
                                }

                            }
                        }

                    }
                }
                string outputFilePath = dataPath;
                // FileMode.Create truncates the input file before the marked workbook is written
                // back to it.
                FileStream fileStream = new FileStream(outputFilePath, FileMode.Create, FileAccess.Write);
                workbook.Write(fileStream);
                fileStream.Close();
            }
            catch (Exception ex)
            {
                // Any exception, such as a missing row that makes GetRow return null, is logged
                // and the method returns without rethrowing.
                DuiHelperLog.WriteErrorLog(ex, Renrano.DuiHelpers.LogType.Strategy, 1);
                return;
            }

        }




    }
}
