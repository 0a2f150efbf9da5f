// Added: the export helper the views call as Renrano.Component.Cls.FileExport. It is the
// existing Brilerel.Component.Cls.Export (DgvToString, DataGridViewToCSV_Int ...) plus the table
// exports the callers use: chosen columns of a table as CSV or text, to a given file or to a
// time-stamped file on the desktop.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Brilerel.Component.Cls;
using Renrano.DuiHelpers;

namespace Renrano.Component.Cls
{
    public class FileExport : Export
    {
        /// <summary>
        /// The rows of the grid as CSV lines; selected (when given) limits them to those row indexes.
        /// </summary>
        public static string DgvToString(DataGridView dgv, List<int> selected)
        {
            if (selected == null) return DgvToString(dgv);
            StringBuilder sb = new StringBuilder();
            foreach (int i in selected)
            {
                foreach (DataGridViewColumn col in dgv.Columns)
                {
                    if (col.Visible) sb.Append(dgv.Rows[i].Cells[col.Index].EditedFormattedValue).Append(delimiter);
                }
                sb.Append("\r\n");
            }
            return sb.ToString();
        }

        public static int DataGridViewToCSV_Int(DataGridView dgv, string strRowValue, List<int> selected)
        {
            return DataGridViewToCSV_Int(dgv, strRowValue);
        }

        /// <summary>
        /// Writes the columns cols of table (header line first when given) to path.
        /// </summary>
        public static bool DatatableToString(DataTable table, string header, List<int> cols, string path, bool withHeader = true)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                if (withHeader && !string.IsNullOrEmpty(header)) sb.Append(header).Append("\r\n");
                foreach (DataRow row in table.Rows)
                {
                    sb.Append(string.Join(delimiter, cols.Where(c => c >= 0 && c < table.Columns.Count).Select(c => string.Format("{0}", row[c])))).Append("\r\n");
                }
                string dir = Path.GetDirectoryName(Path.GetFullPath(path));
                if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
                File.WriteAllText(path, sb.ToString(), Encoding.UTF8);
                return true;
            }
            catch (Exception ex)
            {
                ex.WriteErrorLog();
                return false;
            }
        }

        /// <summary>
        /// The columns cols of table as CSV, to prefix + time stamp + ".csv" on the desktop.
        /// </summary>
        public static bool DataToString(DataTable table, string header, List<int> cols, string prefix)
        {
            return DatatableToString(table, header, cols, DesktopFile(prefix, ".csv"));
        }

        /// <summary>
        /// The columns cols of table as text, to prefix + time stamp + ".txt" on the desktop.
        /// </summary>
        public static bool DataToStringTXT(DataTable table, string header, List<int> cols, string prefix, bool withHeader)
        {
            return DatatableToString(table, header, cols, DesktopFile(prefix, ".txt"), withHeader);
        }

        /// <summary>
        /// The visible columns of the grid, header first, as CSV to name + ".csv" on the desktop.
        /// </summary>
        public static bool ExportExcels(DataGridView dgv, string name)
        {
            DataTable table = new DataTable();
            List<DataGridViewColumn> cols = dgv.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).ToList();
            foreach (DataGridViewColumn col in cols) table.Columns.Add(col.HeaderText);
            foreach (DataGridViewRow row in dgv.Rows)
            {
                if (row.IsNewRow) continue;
                table.Rows.Add(cols.Select(c => (object)string.Format("{0}", row.Cells[c.Index].Value)).ToArray());
            }
            return DatatableToString(table, string.Join(delimiter, cols.Select(c => c.HeaderText)), Enumerable.Range(0, cols.Count).ToList(),
                Path.Combine(DesktopDir(), name + ".csv"));
        }

        static string DesktopDir()
        {
            // Mono names the folder (~/Desktop) without making it
            return Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory)).FullName;
        }

        static string DesktopFile(string prefix, string ext)
        {
            return Path.Combine(DesktopDir(), prefix + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ext);
        }
    }
}
