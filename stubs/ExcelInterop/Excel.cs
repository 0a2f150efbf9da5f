// Stand-in for the Microsoft Office Excel interop types (Excel is not on this machine and its
// interop assembly is not served by the package registry). Only what the project calls: a
// workbook with worksheets whose cells take values and number formats, column auto-fit, a default
// horizontal alignment, and SaveCopyAs, which writes a real .xlsx file through the served NPOI
// package.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlWBATemplate
    {
        xlWBATChart = -4109,
        xlWBATExcel4IntlMacroSheet = 4,
        xlWBATExcel4MacroSheet = 3,
        xlWBATWorksheet = -4167,
    }

    public enum XlHAlign
    {
        xlHAlignCenter = -4108,
        xlHAlignGeneral = 1,
        xlHAlignLeft = -4131,
        xlHAlignRight = -4152,
    }

    public class Application
    {
        public Workbooks Workbooks { get; } = new Workbooks();

        /// <summary>Closes the workbooks; nothing runs outside this process.</summary>
        public void Quit() => Workbooks.Clear();
    }

    public class Workbooks
    {
        private readonly List<Workbook> books = new List<Workbook>();

        /// <summary>A new workbook; a worksheet template gives it one empty sheet.</summary>
        public Workbook Add(object template = null)
        {
            var book = new Workbook();
            books.Add(book);
            return book;
        }

        internal void Clear() => books.Clear();
    }

    public class Workbook
    {
        public Sheets Worksheets { get; } = new Sheets();

        /// <summary>Whether the workbook counts as saved; kept for the caller.</summary>
        public bool Saved { get; set; }

        /// <summary>Writes the workbook to filename as .xlsx.</summary>
        public void SaveCopyAs(object filename)
        {
            var book = new XSSFWorkbook();
            foreach (var sheet in Worksheets.All)
            {
                sheet.WriteTo(book);
            }
            using (var file = new FileStream(filename.ToString(), FileMode.Create, FileAccess.Write))
            {
                book.Write(file);
            }
        }
    }

    public class Sheets
    {
        internal readonly List<Worksheet> All = new List<Worksheet> { new Worksheet("Sheet1") };

        /// <summary>The sheet with this 1-based index or name.</summary>
        public object this[object index]
            => index is string name ? All.First(s => s.Name == name) : All[Convert.ToInt32(index) - 1];
    }

    public class Style
    {
        public object HorizontalAlignment { get; set; }
    }

    public class Worksheet
    {
        internal readonly Dictionary<(int Row, int Col), Range> Cells_ = new Dictionary<(int, int), Range>();
        internal bool AutoFitAll;

        internal Worksheet(string name)
        {
            Name = name;
            Cells = new Range(this, 0, 0);
            Columns = new Range(this, 0, 0);
        }

        public string Name { get; set; }

        /// <summary>All cells; index it with [row, column] (1-based).</summary>
        public Range Cells { get; }

        public Range Columns { get; }

        internal Range Cell(int row, int col)
        {
            if (!Cells_.TryGetValue((row, col), out var range))
            {
                range = new Range(this, row, col);
                Cells_[(row, col)] = range;
            }
            return range;
        }

        internal void WriteTo(XSSFWorkbook book)
        {
            var sheet = book.CreateSheet(Name);
            var formats = new Dictionary<string, ICellStyle>();
            HorizontalAlignment? align = Cells.Style.HorizontalAlignment is XlHAlign a ? ToNpoi(a) : (HorizontalAlignment?)null;
            ICellStyle StyleFor(string format)
            {
                string key = format ?? "";
                if (!formats.TryGetValue(key, out var style))
                {
                    style = book.CreateCellStyle();
                    if (format != null)
                    {
                        style.DataFormat = book.CreateDataFormat().GetFormat(format);
                    }
                    if (align.HasValue)
                    {
                        style.Alignment = align.Value;
                    }
                    formats[key] = style;
                }
                return style;
            }
            var widths = new Dictionary<int, int>();
            foreach (var entry in Cells_.Where(e => e.Key.Row > 0 && e.Key.Col > 0))
            {
                var row = sheet.GetRow(entry.Key.Row - 1) ?? sheet.CreateRow(entry.Key.Row - 1);
                var cell = row.CreateCell(entry.Key.Col - 1);
                object value = entry.Value.Value;
                switch (value)
                {
                    case null:
                        break;
                    case DateTime d:
                        cell.SetCellValue(d);
                        break;
                    case bool b:
                        cell.SetCellValue(b);
                        break;
                    case string s:
                        cell.SetCellValue(s);
                        break;
                    case IConvertible c when value.GetType().IsPrimitive || value is decimal:
                        cell.SetCellValue(c.ToDouble(null));
                        break;
                    default:
                        cell.SetCellValue(value.ToString());
                        break;
                }
                if (entry.Value.NumberFormat != null || align.HasValue)
                {
                    cell.CellStyle = StyleFor(entry.Value.NumberFormat?.ToString());
                }
                int length = (value?.ToString() ?? "").Length;
                widths[entry.Key.Col - 1] = Math.Max(widths.TryGetValue(entry.Key.Col - 1, out int w) ? w : 0, length);
            }
            if (AutoFitAll)
            {
                foreach (var width in widths)
                {
                    sheet.SetColumnWidth(width.Key, Math.Min(255, width.Value + 2) * 256);
                }
            }
        }

        private static HorizontalAlignment ToNpoi(XlHAlign align)
        {
            switch (align)
            {
                case XlHAlign.xlHAlignLeft: return NPOI.SS.UserModel.HorizontalAlignment.Left;
                case XlHAlign.xlHAlignRight: return NPOI.SS.UserModel.HorizontalAlignment.Right;
                case XlHAlign.xlHAlignCenter: return NPOI.SS.UserModel.HorizontalAlignment.Center;
                default: return NPOI.SS.UserModel.HorizontalAlignment.General;
            }
        }
    }

    /// <summary>
    /// A cell, or all cells of a sheet (row and column 0). Indexing all cells with [row, column]
    /// gives one cell; assigning to that index sets the cell's value.
    /// </summary>
    public class Range
    {
        private readonly Worksheet sheet;
        private readonly int row;
        private readonly int col;

        internal Range(Worksheet sheet, int row, int col)
        {
            this.sheet = sheet;
            this.row = row;
            this.col = col;
        }

        public dynamic this[object rowIndex, object columnIndex]
        {
            get => sheet.Cell(Convert.ToInt32(rowIndex), Convert.ToInt32(columnIndex));
            set
            {
                var cell = sheet.Cell(Convert.ToInt32(rowIndex), Convert.ToInt32(columnIndex));
                cell.Value = value is Range r ? r.Value : (object)value;
            }
        }

        public object Value { get; set; }

        public object NumberFormat { get; set; }

        public Style Style { get; } = new Style();

        public Range EntireColumn => this;

        /// <summary>Widens the columns to their longest text when the workbook is written.</summary>
        public object AutoFit()
        {
            sheet.AutoFitAll = true;
            return true;
        }
    }
}
