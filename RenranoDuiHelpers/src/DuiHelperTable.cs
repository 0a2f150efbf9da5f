using System.Data;

namespace Renrano.DuiHelpers
{
    public static class DuiHelperTable
    {
        /// <summary>
        /// A copy of the rows from offset on, at most pageSize of them.
        /// </summary>
        public static DataTable GetPagedTable(DataTable table, int offset, int pageSize)
        {
            DataTable page = table.Clone();
            for (int i = offset; i < table.Rows.Count && i < offset + pageSize; i++)
                page.ImportRow(table.Rows[i]);
            return page;
        }
    }
}
