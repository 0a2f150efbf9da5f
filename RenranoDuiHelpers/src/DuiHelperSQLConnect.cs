/*
 * Keeps one process-wide list of SQL connection parameters, each identified by its DataBaseMark.
 * Lookups by mark or by DataBaseName return the entry, its ToConnectionString() result, or null or
 * an empty string when nothing matches. Adding never replaces: the first entry registered under a
 * mark stays, and later ones with that mark are dropped. Every lookup is a linear scan in
 * insertion order.
 */
using Renrano.DuiHelpers.Model;
using System.Collections.Generic;
using System.Linq;

namespace Renrano.DuiHelpers
{
    public static class DuiHelperSQLConnect
    {
        /// <summary>
        /// Shared by every caller. Both add methods skip a mark already present and nothing else
        /// inserts, so each DataBaseMark appears at most once.
        /// </summary>
        private static List<SQLConnectParam> _SQLConParamList = new List<SQLConnectParam>();

        /// <summary>
        /// 添加SQL连接参数
        /// </summary>
        /// <param name="cscps"></param>
        public static void AddSQLConParamList(ICollection<SQLConnectParam> cscps)
        {
            if (cscps != null)
            {
                foreach (SQLConnectParam cscp in cscps)
                {
                    // Entries are added as the loop runs, so a repeated mark inside the same
                    // collection is caught too: marks "A", "B", "A" leave two entries, with the
                    // first "A" kept.
                    if (_SQLConParamList.FirstOrDefault(a => cscp.DataBaseMark.Equals(a.DataBaseMark)) == null)
                    {
                        _SQLConParamList.Add(cscp);
                    }
                }
            }
        }

        /// <summary>
        /// 添加SQL连接参数
        /// </summary>
        /// <param name="cscp"></param>
        public static void AddSQLConParam(SQLConnectParam cscp)
        {
            if (cscp != null)
            {
                if (_SQLConParamList.FirstOrDefault(a => cscp.DataBaseMark.Equals(a.DataBaseMark)) == null)
                {
                    _SQLConParamList.Add(cscp);
                }
            }
        }

        /// <summary>
        /// 移除SQL连接参数
        /// </summary>
        /// <param name="mark"></param>
        public static void RemoveSQLConParam(string mark)
        {
            // mark must not be null, since Equals is called on it; a mark that is not present is
            // ignored.
            SQLConnectParam cscp = _SQLConParamList.FirstOrDefault(a => mark.Equals(a.DataBaseMark));
            if (cscp != null)
            {
                _SQLConParamList.Remove(cscp);
            }
        }

        /// <summary>
        /// 清理集合
        /// </summary>
        public static void Clear()
        {
            _SQLConParamList.Clear();
        }

        /// <summary>
        /// 获取SQLConShortModel
        /// </summary>
        /// <param name="mark"></param>
        /// <returns></returns>
        public static SQLConnectParam GetSQLConParam(string mark)
        {
            SQLConnectParam cscp = _SQLConParamList.FirstOrDefault(a => mark.Equals(a.DataBaseMark));
            if (cscp != null)
            {
                return cscp;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 获取连接参数字符串
        /// </summary>
        /// <param name="mark"></param>
        /// <returns></returns>
        public static string GetSQLConParamString(string mark)
        {
            // An unknown mark yields string.Empty rather than null.
            SQLConnectParam cscp = GetSQLConParam(mark);
            if (cscp != null)
                return cscp.ToConnectionString();
            else
                return string.Empty;
        }

        /// <summary>
        /// 是否包涵某Mark
        /// </summary>
        /// <param name="mark"></param>
        /// <returns></returns>
        public static bool ContainsKey(string mark)
        {
            SQLConnectParam cscp = _SQLConParamList.FirstOrDefault(a => mark.Equals(a.DataBaseMark));
            if (cscp != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 获取连接参数字符串
        /// </summary>
        /// <param name="dbname"></param>
        /// <returns></returns>
        public static string GetConnectionByDBName(string dbname)
        {
            // Several entries may share a DataBaseName, since uniqueness is kept only for marks;
            // the earliest added entry wins.
            SQLConnectParam cscp = _SQLConParamList.FirstOrDefault(a => dbname.Equals(a.DataBaseName));
            if (cscp != null)
            {
                return cscp.ToConnectionString();
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
