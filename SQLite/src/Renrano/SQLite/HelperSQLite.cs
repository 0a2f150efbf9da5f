using Renrano.DuiHelpers;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;

namespace Renrano.SQLite
{
    /// <summary>
    /// One SQLite database file: runs statements, queries, transactions, paging and counts on one
    /// open connection, one statement at a time. A failed statement is logged and gives -1, null
    /// or an empty result.
    /// </summary>
    public class HelperSQLite
    {
        private readonly object sync = new object();
        private SQLiteConnection connection;

        /// <summary>
        /// Path of the database file.
        /// </summary>
        public string DbPath { get; private set; }

        /// <summary>
        /// Opens (and creates when missing) the database file; Windows separators in the path are
        /// taken as folders.
        /// </summary>
        public bool Connection(string path)
        {
            try
            {
                DbPath = Path.DirectorySeparatorChar == '\\' ? path : path.Replace('\\', Path.DirectorySeparatorChar);
                DuiHelperFile.CheckAndCreatePath(DbPath);
                connection?.Dispose();
                connection = new SQLiteConnection("Data Source=" + DbPath + ";Version=3;");
                connection.Open();
                return true;
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.NoUI);
                return false;
            }
        }

        private SQLiteCommand Command(string sql, SQLiteParameter[] parameters = null)
        {
            var cmd = new SQLiteCommand(sql, connection);
            if (parameters != null)
                cmd.Parameters.AddRange(parameters);
            return cmd;
        }

        public int ExecuteNonQuery(string sql)
        {
            return ExecuteSql(sql, null);
        }

        /// <summary>
        /// Runs a statement with its parameters; the number of rows changed, or -1 when it fails.
        /// </summary>
        public int ExecuteSql(string sql, SQLiteParameter[] parameters)
        {
            lock (sync)
            {
                try
                {
                    using (var cmd = Command(sql, parameters))
                        return cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    DuiHelperLog.WriteErrorLog(ex, LogType.NoUI);
                    return -1;
                }
            }
        }

        public object ExecuteScalar(string sql, SQLiteParameter[] parameters = null)
        {
            lock (sync)
            {
                try
                {
                    using (var cmd = Command(sql, parameters))
                        return cmd.ExecuteScalar();
                }
                catch (Exception ex)
                {
                    DuiHelperLog.WriteErrorLog(ex, LogType.NoUI);
                    return null;
                }
            }
        }

        /// <summary>
        /// The first value of the result, or null when there is none.
        /// </summary>
        public object GetSingle(string sql)
        {
            object value = ExecuteScalar(sql);
            return value is DBNull ? null : value;
        }

        /// <summary>
        /// A reader over the result; the caller reads it to the end. Null when the query fails.
        /// </summary>
        public SQLiteDataReader ExecuteReader(string sql)
        {
            lock (sync)
            {
                try
                {
                    return Command(sql).ExecuteReader();
                }
                catch (Exception ex)
                {
                    DuiHelperLog.WriteErrorLog(ex, LogType.NoUI);
                    return null;
                }
            }
        }

        /// <summary>
        /// The values of one column of the result.
        /// </summary>
        public List<string> ExecuteReaderToList(string sql, string column)
        {
            var list = new List<string>();
            lock (sync)
            {
                try
                {
                    using (var cmd = Command(sql))
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                            list.Add(Convert.ToString(reader[column]));
                    }
                }
                catch (Exception ex)
                {
                    DuiHelperLog.WriteErrorLog(ex, LogType.NoUI);
                }
            }
            return list;
        }

        public DataTable ExecuteTable(string sql, SQLiteParameter[] parameters = null)
        {
            DataSet ds = Query(sql, parameters);
            return ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable();
        }

        public DataSet Query(string sql, SQLiteParameter[] parameters = null)
        {
            var ds = new DataSet();
            lock (sync)
            {
                try
                {
                    using (var cmd = Command(sql, parameters))
                    using (var adapter = new SQLiteDataAdapter(cmd))
                        adapter.Fill(ds);
                }
                catch (Exception ex)
                {
                    DuiHelperLog.WriteErrorLog(ex, LogType.NoUI);
                }
            }
            return ds;
        }

        public int ExecuteSqlTran(List<string> sqlList)
        {
            return ExecuteSqlTran(sqlList, null);
        }

        /// <summary>
        /// Runs the statements (each with its parameters, where given) in one transaction; the
        /// rows changed in all, or -1 and nothing changed when one fails.
        /// </summary>
        public int ExecuteSqlTran(List<string> sqlList, List<SQLiteParameter[]> parameterList)
        {
            lock (sync)
            {
                using (var tran = connection.BeginTransaction())
                {
                    try
                    {
                        int count = 0;
                        for (int i = 0; i < sqlList.Count; i++)
                        {
                            var parameters = parameterList != null && i < parameterList.Count ? parameterList[i] : null;
                            using (var cmd = Command(sqlList[i], parameters))
                            {
                                cmd.Transaction = tran;
                                count += cmd.ExecuteNonQuery();
                            }
                        }
                        tran.Commit();
                        return count;
                    }
                    catch (Exception ex)
                    {
                        tran.Rollback();
                        DuiHelperLog.WriteErrorLog(ex, LogType.NoUI);
                        return -1;
                    }
                }
            }
        }

        private static string Where(string wheresql)
        {
            return string.IsNullOrWhiteSpace(wheresql) ? "" : " where " + wheresql;
        }

        /// <summary>
        /// The largest value of the field, or 0 when the table has no rows.
        /// </summary>
        public int GetMaxID(string field, string tableName, string wheresql = null)
        {
            object value = GetSingle("select max(" + field + ") from " + tableName + Where(wheresql));
            return value == null ? 0 : Convert.ToInt32(value);
        }

        /// <summary>
        /// The number of rows that match, or 0 when the query fails.
        /// </summary>
        public int GetCount(string tableName, string wheresql = null)
        {
            object value = GetSingle("select count(1) from " + tableName + Where(wheresql));
            return value == null ? 0 : Convert.ToInt32(value);
        }

        /// <summary>
        /// One page of a query's rows, filtered and ordered: from row pageCount (the rows before the page), offset rows
        /// (the page's size), as UC_ExportRunData passes them.
        /// </summary>
        public DataTable GetPageTable(string selsql, int pageCount, int offset, string wheresql, string orderby)
        {
            string sql = "select * from (" + selsql + ") as tt" + Where(wheresql) + " " + (orderby ?? "")
                + " limit " + offset + " offset " + pageCount + ";";
            return ExecuteTable(sql);
        }

        /// <summary>
        /// Frees the space of deleted rows and tables.
        /// </summary>
        public void ExecuteZip()
        {
            ExecuteNonQuery("VACUUM;");
        }

        /// <summary>
        /// Copies the database to fileName in the destination folder, given as a path or as
        /// "Data Source=folder"; an existing copy is replaced.
        /// </summary>
        public bool BackupDB(string fileName, string destination)
        {
            string dir = destination ?? "";
            int eq = dir.IndexOf('=');
            if (dir.TrimStart().StartsWith("Data Source", StringComparison.OrdinalIgnoreCase) && eq >= 0)
                dir = dir.Substring(eq + 1).Trim();
            if (Path.DirectorySeparatorChar != '\\')
                dir = dir.Replace('\\', Path.DirectorySeparatorChar);
            string target = Path.Combine(dir, fileName);
            DuiHelperFile.CheckAndCreatePath(target);
            if (File.Exists(target))
                File.Delete(target);
            var p = new SQLiteParameter("@target", DbType.String) { Value = target };
            return ExecuteSql("VACUUM INTO @target;", new[] { p }) >= 0;
        }
    }
}
