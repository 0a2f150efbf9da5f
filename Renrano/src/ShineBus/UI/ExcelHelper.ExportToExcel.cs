// ExcelHelper.ExportToExcel(DataTable): the run-data export's "export" (UC_ExportRunData), missing from
// the first commit: asks where to save and writes the table with ExcelStyleHelper; true when written.
using System;
using System.Data;
using System.Windows.Forms;
using Renrano.DuiHelpers;

namespace Renrano.Component.Cls
{
    public partial class ExcelHelper
    {
        public static bool ExportToExcel(DataTable table)
        {
            using (var dialog = new SaveFileDialog { Filter = "Excel|*.xlsx", FileName = "RunData_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xlsx" })
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                    return false;
                try
                {
                    ExcelStyleHelper.ExportToExcel(table, dialog.FileName);
                    return true;
                }
                catch (Exception ex)
                {
                    DuiHelperLog.WriteErrorLog(ex);
                    return false;
                }
            }
        }
    }
}
