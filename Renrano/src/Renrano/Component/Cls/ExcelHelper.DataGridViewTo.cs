// ExcelHelper.DataGridViewTo: the energy-history export of the main window (button41 -> ex): the comma
// separated table it builds goes to a workbook the user picks, on a sheet named after the period type.
// Missing from the first commit; written from its caller (0 failed, 1 written, 2 cancelled).
using System;
using System.IO;
using System.Windows.Forms;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace Renrano.Component.Cls
{
    public partial class ExcelHelper
    {
        public static int DataGridViewTo(string sheetName, string csvText, string fileName)
        {
            using (SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                Filter = "Excel (*.xlsx)|*.xlsx|CSV (*.csv)|*.csv",
                FileName = fileName,
                Title = "Save as",
            })
            {
                if (saveFileDialog.ShowDialog() != DialogResult.OK) return 2;
                try
                {
                    if (Path.GetExtension(saveFileDialog.FileName).Equals(".csv", StringComparison.OrdinalIgnoreCase))
                    {
                        File.WriteAllText(saveFileDialog.FileName, csvText, System.Text.Encoding.UTF8);
                        return 1;
                    }
                    IWorkbook workbook = new XSSFWorkbook();
                    ISheet sheet = workbook.CreateSheet(string.IsNullOrEmpty(sheetName) ? "Sheet1" : sheetName);
                    string[] lines = csvText.Replace("\r\n", "\n").Split('\n');
                    for (int r = 0; r < lines.Length; r++)
                    {
                        IRow row = sheet.CreateRow(r);
                        string[] cells = lines[r].Split(',');
                        for (int c = 0; c < cells.Length; c++)
                        {
                            if (double.TryParse(cells[c], out double number)) row.CreateCell(c).SetCellValue(number);
                            else row.CreateCell(c).SetCellValue(cells[c]);
                        }
                    }
                    using (FileStream stream = File.Create(saveFileDialog.FileName)) workbook.Write(stream);
                    return 1;
                }
                catch (Exception)
                {
                    return 0;
                }
            }
        }
    }
}
