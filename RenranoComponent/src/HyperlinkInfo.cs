using System.Linq.Expressions;
using System.Windows.Forms;

namespace Renrano
{
    /// <summary>
    /// 文本超级链接信息
    /// </summary>
    public class HyperlinkInfo
    {
        /// <summary>
        /// 文件全路径
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// 超级链接显示名称
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// 数据表索引
        /// </summary>
        public int TableIndex { get; set; }

        /// <summary>
        /// 行索引
        /// </summary>
        public int RowIndex { get; set; }

        /// <summary>
        /// 表格中的列索引
        /// </summary>
        public int CellIndex { get; set; }

        /// <summary>
        /// 是否以相对路径的方式添加超级链接
        /// </summary>
        public bool IsRelativePath { get; set; }

        /// <summary>
        /// 文本超级链接信息
        /// </summary>
        /// <param name="filePath">文件全路径</param>
        /// <param name="displayName">超级链接显示名称</param>
        /// <param name="tableIndex"> 数据表索引</param>
        /// <param name="rowIndex">行索引</param>
        /// <param name="cellIndex">表格中的列索引</param>
        /// <param name="isRelativePath">是否以相对路径的方式添加超级链接</param>
        public HyperlinkInfo(string filePath, string displayName, int tableIndex, int rowIndex, int cellIndex, bool isRelativePath)
        {
            // Values are stored exactly as given. The path is not checked for existence, and the
            // table, row and cell indexes are not range checked here. Whatever places the link
            // into a table decides what those indexes refer to and how IsRelativePath is applied
            // to the path.
            this.FileName = filePath;
            this.DisplayName = displayName;
            this.TableIndex = tableIndex;
            this.RowIndex = rowIndex;
            this.CellIndex = cellIndex;
            this.IsRelativePath = isRelativePath;
        }
    }

}
