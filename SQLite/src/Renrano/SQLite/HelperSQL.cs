/*
 * Maps model classes onto SQLite tables by reflection, with one table per class named after the
 * class. InitModel must run for a type before most calls: it creates the table and caches the
 * type's public properties in DicPro and its SQL templates in DicSQL under keys built from the
 * class name plus "_I", "_U", "_S", "_P", "_EC" or "_Count". Insert, update, select and paging
 * methods fill those templates with String.Format, writing values inline as quoted literals with
 * single quotes doubled, and run them through the SQLite helper, which connects on first use.
 * Query results come back through GetReaderData, GetFirstReaderData or ConvertToBindingCollection,
 * which copy each row's columns onto properties of the same name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrano.DuiHelpers;
using System.Reflection;
using Brilerel.Base;
using System.Data.SQLite;
using System.Collections.Concurrent;
using System.Data;
using Renrano.Core;

namespace Renrano.SQLite
{
    public class HelperSQL
    {
        /// <summary>
        /// Default database path; the constructor always overwrites it with its argument.
        /// </summary>
        String dbPath = Service.ProgramDir + "\\Data\\BrilerelDb.db";
        HelperSQLite _SQLite = new HelperSQLite();
        /// <summary>
        /// Holds the SQL templates built by InitModel, keyed by class name plus a suffix; lookups
        /// with a missing key throw KeyNotFoundException.
        /// </summary>
        Dictionary<String, String> DicSQL = new Dictionary<string, string>();
        /// <summary>
        /// Class name to the type and its public instance properties, in the order InitModel read
        /// them; that order fixes the placeholder numbers {1}..{n} in the insert and update
        /// templates.
        /// </summary>
        Dictionary<String, Tuple<Type, PropertyInfo[]>> DicPro = new Dictionary<string, Tuple<Type, PropertyInfo[]>>();
        /// <summary>
        /// Holds the result of the last connection attempt, so a failed connect is tried again on
        /// the next access.
        /// </summary>
        Boolean IsConnection = false;
        public HelperSQLite SQLite
        {
            // Every database call in this class goes through this getter, so the first call of any
            // kind opens the connection.
            get
            {
                if (!IsConnection)
                    IsConnection = _SQLite.Connection(dbPath);
                return _SQLite;
            }

        }
        public HelperSQL(String path)
        {
            this.dbPath = path;
        }

        /// <summary>
        /// Registers a model type: builds and caches its SQL templates and property list, then
        /// creates its table if it is absent; later calls for the same class name replace the
        /// cached entries.
        /// </summary>
        public void InitModel(Type type, String PrimaryKey = "Id")
        {
            try
            {
                String TableName = type.Name;
                String localPrimaryKeyFormat = null;
                String selconts = "select count(1) from " + TableName + " ";
                // The table name is fixed into this paging template rather than left as {0}; {0}
                // is the row limit, {1} the offset and {2} the condition.
                String selformat = "Select * FROM " + TableName + " where {2} limit {0} offset {1};";
                DicSQL[TableName + "_P"] = selformat;
                // Property order here drives everything else: column order, placeholder numbers
                // and the order the converters fill properties.
                PropertyInfo[] pros = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);
                DicPro[TableName] = new Tuple<Type, PropertyInfo[]>(type, pros);
                if (pros != null)
                {
                    int propertyCount = pros.Length;
                    string selfield = "";
                    string selsql = "";
                    String insValueBracket = "";
                    String upValueBracket = "";
                    int notSQLFieldCount = 0;
                    String createfield = "";

                    for (int j = 0; j < propertyCount; j++)
                    {
                        PropertyInfo p = pros[j];
                        // A property with this attribute never becomes a column, whatever
                        // IsNotSqlField says; the flag only decides whether a Boolean gets a
                        // constant select column.
                        SQLHelpAttribute attribute = p.GetCustomAttribute<SQLHelpAttribute>();
                        if (attribute != null)
                        {
                            if (attribute.IsNotSqlField)
                            {
                                //不是字段。bool类型强制设置为false
                                if (p.PropertyType == typeof(Boolean))
                                {
                                    // Selecting a constant false under the property's name gives
                                    // the row readers a value for it, which they map to false.
                                    selsql += " false as " + p.Name + ",";
                                }
                                notSQLFieldCount++;
                            }
                        }
                        else
                        {

                            selfield += p.Name + ",";
                            // For example, an Id property of type Int32 with the default key gives
                            // "Id INTEGER PRIMARY KEY,".
                            createfield += p.Name + " " + SqlType(p.PropertyType) + (p.Name.Equals(PrimaryKey, StringComparison.OrdinalIgnoreCase) ? " PRIMARY KEY" : "") + ",";
                            selsql += p.Name + ",";
                            if (p.Name.Equals(PrimaryKey, StringComparison.OrdinalIgnoreCase))
                            {
                                // The tripled braces leave a literal placeholder: for property Id
                                // at index 0 this yields "Id='{1}'", filled later by the key's
                                // value.
                                localPrimaryKeyFormat = String.Format("{0}='{{{1}}}'", p.Name, j + 1);
                                // The key column's own value is never inserted; the subquery
                                // computes max(ID)+1 from the target table, or 1 when the table is
                                // empty.
                                insValueBracket += "(select case when max(ID) is null then 1 else max(ID)+1 end from {0}),";
                            }
                            else
                            {
                                // Placeholders are numbered j+1 because {0} is reserved for the
                                // table name, so a property skipped by the attribute still uses up
                                // its number.
                                insValueBracket += String.Format("'{{{0}}}',", j + 1);
                                upValueBracket += String.Format("{0}='{{{1}}}',", p.Name, j + 1);
                            }

                        }
                    }
                    if (!String.IsNullOrEmpty(selfield)) selfield = selfield.TrimEnd(',');
                    if (!String.IsNullOrEmpty(selsql)) selsql = selsql.TrimEnd(',');
                    if (!String.IsNullOrEmpty(insValueBracket)) insValueBracket = insValueBracket.TrimEnd(',');
                    if (!String.IsNullOrEmpty(upValueBracket)) upValueBracket = upValueBracket.TrimEnd(',');

                    // For properties Id, Name, Age the insert becomes "insert into {0}
                    // (Id,Name,Age) values ((select case ... from {0}),'{2}','{3}');" and the
                    // update "update {0} set Name='{2}',Age='{3}' where Id='{1}'".
                    String InsSqlformat = "insert into {0} (" + selfield + ") values (" + insValueBracket + ");";
                    String UpSqlformat = "update {0} set " + upValueBracket + " where " + localPrimaryKeyFormat;
                    DicSQL[TableName + "_U"] = UpSqlformat;
                    DicSQL[TableName + "_I"] = InsSqlformat;
                    DicSQL[TableName + "_Count"] = selconts;
                    DicSQL[TableName + "_EC"] = "select 1 from pragma_table_info(@table) where name=@name collate nocase";
                    // The select list includes the constant false columns; {0} is the table and
                    // {1} the condition.
                    DicSQL[TableName + "_S"] = "select " + selsql + " from {0} where {1} ";
                    // Because of "if not exists", an existing table keeps its columns, so
                    // properties added to the class later gain no column here.
                    SQLite.ExecuteNonQuery("create table if not exists " + TableName + " (" + createfield.TrimEnd(',') + ");");
                }
            }
            catch (Exception xe)
            {
                // Errors are logged and swallowed; templates stored before the failing step stay
                // in DicSQL.
                DuiHelperLog.WriteErrorLog(xe, LogType.NoUI);
            }
        }
        /// <summary>
        /// Column type of a model property in the table made by InitModel.
        /// </summary>
        static String SqlType(Type t)
        {
            // Nullable types such as int? match none of these checks and are declared TEXT.
            if (t == typeof(Int32) || t == typeof(Int64) || t == typeof(Boolean) || t.IsEnum) return "INTEGER";
            if (t == typeof(Single) || t == typeof(Double) || t == typeof(Decimal)) return "REAL";
            if (t == typeof(DateTime)) return "DATETIME";
            if (t == typeof(Byte[])) return "BLOB";
            return "TEXT";
        }
        /// <summary>
        /// Returns null when no type with this name was registered.
        /// </summary>
        public PropertyInfo[] GetModelPropertyInfo(string tablename)
        {
            PropertyInfo[] pros = null;
            if (DicPro.ContainsKey(tablename))
            {
                pros = DicPro[tablename].Item2;
            }
            return pros;
        }
        /// <summary>
        /// Looks up by the type's simple name, so two registered classes with the same name share
        /// one entry.
        /// </summary>
        public PropertyInfo[] GetModelPropertyInfo(Type type)
        {
            string tablename = type.Name;
            PropertyInfo[] pros = null;
            if (DicPro.ContainsKey(tablename))
            {
                pros = DicPro[tablename].Item2;
            }
            return pros;
        }



        /// <summary>
        /// A null or empty condition returns -1 without touching the table, so deleting every row
        /// needs an explicit condition such as "1=1".
        /// </summary>
        public Int32 Delete<T>(String wheresql)
        {
            Type type = typeof(T);
            if (!String.IsNullOrEmpty(wheresql))
            {
                string strsql = "delete from "+type.Name+" where "+ wheresql + ";";
                return SQLite.ExecuteNonQuery(strsql);
            }
            return -1;
        }

        /// <summary>
        /// Returns -1 for a null or empty statement and runs nothing.
        /// </summary>
        public Int32 ExecuteSql(string sql)
        {
            if (!String.IsNullOrEmpty(sql))
            {
                return SQLite.ExecuteNonQuery(sql);
            }
            return -1;
        }

        /// <summary>
        /// Always matches the ID column; the id is written as a quoted literal, which SQLite
        /// converts back to a number for an INTEGER column.
        /// </summary>
        public Int32 DeleteByID<T>(Int32 id)
        {
            Type type = typeof(T);
            string strsql = String.Format("delete from {0} where ID='{1}';", type.Name, id);
            return SQLite.ExecuteNonQuery(strsql);
        }


        /// <summary>
        /// Takes bare property values in registration order; a count that differs from the property
        /// count returns -1 with nothing run.
        /// </summary>
        public Int32 Update(Type t, object[] objs, String newTableName = null)
        {
            Int32 resp = -1;
            if (DicPro.ContainsKey(t.Name))
            {
                if (DicPro[t.Name].Item2.Length == objs.Length)
                {
                    String SQLKey = t.Name + "_U";
                    String strsql = DicSQL[SQLKey];
                    object[] args = new object[objs.Length + 1];
                    // Element 0 fills {0} in the template, so it must be the table name; the
                    // values shift to 1..n to match the j+1 numbering.
                    args[0] = newTableName ?? t.Name;
                    Array.Copy(objs, 0, args, 1, objs.Length);
                    // Escaping runs after the table name is placed and starts at index 1, so the
                    // name itself is never altered.
                    EscapeValues(args);
                    strsql = String.Format(strsql, args);
                    resp = SQLite.ExecuteNonQuery(strsql);
                }
            }
            return resp;
        }


        /// <summary>
        /// Doubles single quotes in string values so they stay inside the quoted literals, e.g.
        /// O'Hara becomes O''Hara. Other values are left for String.Format to write in the current
        /// culture's text form.
        /// </summary>
        private static void EscapeValues(object[] objs)
        {
            for (int i = 1; i < objs.Length; i++)
            {
                String s = objs[i] as String;
                if (s != null) objs[i] = s.Replace("'", "''");
            }
        }

        /// <summary>
        /// The converted array must hold the property count plus one slot; element 0 is always
        /// overwritten with the table name, and the rest fill {1}..{n}.
        /// </summary>
        public Int32 Update<T>(Object o, String newTableName = null)
        {
            Int32 resp = -1;
            Type type = typeof(T);
            if (DicPro.ContainsKey(type.Name))
            {
                object[] objs = ConvertObj.ModelCvObjArr<object>(o);
                if (DicPro[type.Name].Item2.Length + 1 == objs.Length)
                {
                    String SQLKey = type.Name + "_U";
                    String strsql = DicSQL[SQLKey];
                    if (newTableName == null) newTableName = type.Name;
                    objs[0] = newTableName;
                    EscapeValues(objs);
                    strsql = String.Format(strsql, objs);
                    resp = SQLite.ExecuteNonQuery(strsql);
                }
            }
            return resp;
        }

        /// <summary>
        /// Only the value is sent as a bound parameter typed by dbType; the column name and id are
        /// written into the text. An id of zero or less returns -1.
        /// </summary>
        public Int32 UpdateField<T>(String filed, Object obj, int id, DbType dbType)
        {
            if (id <= 0)
                return -1;
            Type type = typeof(T);
            String SQLKey = String.Format(" update {0} set {1}=@{2} where Id='{3}'", type.Name, filed, filed, id);
            // The parameter name is "@" plus the column name, matching the placeholder written
            // into the statement.
            SQLiteParameter queryParam = new SQLiteParameter("@" + filed, dbType);
            queryParam.Value = obj;
            SQLiteParameter[] spc = new SQLiteParameter[] { queryParam };
            return SQLite.ExecuteSql(SQLKey, spc);
        }
        public Int32 UpdateField<T>(String filed, String val, String id)
        {
            if (String.IsNullOrEmpty(id))
                return -1;
            Type type = typeof(T);
            // A null value is concatenated as nothing, so the column is set to an empty string,
            // not NULL: val null gives "Name=''".
            String strsql = " update " + type.Name + " set " + filed + "='" + (val == null ? null : val.Replace("'", "''")) + "' where Id='" + id + "'";
            return SQLite.ExecuteNonQuery(strsql);
        }
        /// <summary>
        /// The pair text is inserted as-is after "set", e.g. "Name='a',Age=3"; an id of zero or
        /// less returns -1.
        /// </summary>
        public Int32 UpdateFields<T>(String filedAndValPair, Int32 id)
        {
            if (id <= 0)
                return -1;
            Type type = typeof(T);
            String strsql = String.Format(" update {0} set {1}  where Id='{2}'", type.Name, filedAndValPair ,id);
            return SQLite.ExecuteNonQuery(strsql);
        }
        public Int32 UpdateFields<T>(List<string[]> filedAndValPair, String id)
        {
            if (String.IsNullOrEmpty(id))
                return -1;
            Type type = typeof(T);
            String strfvp = "";
            foreach (var t in filedAndValPair)
            {
                // Each entry is column then value; the value's quotes are doubled and null becomes
                // '', so ["Name","O'Hara"] gives " Name='O''Hara',".
                strfvp += " " + t[0] + "='" + (t[1] == null ? null : t[1].Replace("'", "''")) + "',";
            }
            strfvp = strfvp.TrimEnd(',');
            String strsql = " update " + type.Name + " set " + strfvp + "  where Id='" + id + "'";
            return SQLite.ExecuteNonQuery(strsql);
        }

        /// <summary>
        /// 新增
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="o"></param>
        /// <param name="newTableName"></param>
        /// <returns></returns>
        public Int32 Insert<T>(Object o, String newTableName = null)
        {

            // Returns the helper's non-query result, or -1 when the type is not registered or the
            // converted array's length is not the property count plus one.
            Int32 resp = -1;
            Type type = typeof(T);
            if (DicPro.ContainsKey(type.Name))
            {
                object[] objs = ConvertObj.ModelCvObjArr<object>(o);
                if (DicPro[type.Name].Item2.Length + 1 == objs.Length)
                {
                    String SQLKey = type.Name + "_I";
                    String strsql = DicSQL[SQLKey];
                    // Element 0 is replaced only when a table name is given; otherwise whatever
                    // the converter put in slot 0 fills {0}.
                    if (newTableName != null) objs[0] = newTableName;
                    EscapeValues(objs);
                    strsql = String.Format(strsql, objs);
                    resp = SQLite.ExecuteNonQuery(strsql);
                }
            }
            return resp;
        }
        /// <summary>
        /// Builds the same insert text as Insert&lt;T&gt; but returns it unexecuted; null when the
        /// type is unregistered or the lengths differ.
        /// </summary>
        public String GetSQL<T>(Object o, String newTableName = null)
        {
            String resp = null;
            Type type = typeof(T);
            if (DicPro.ContainsKey(type.Name))
            {
                object[] objs = ConvertObj.ModelCvObjArr<object>(o);
                if (DicPro[type.Name].Item2.Length + 1 == objs.Length)
                {
                    String SQLKey = type.Name + "_I";
                    String strsql = DicSQL[SQLKey];
                    if (newTableName != null) objs[0] = newTableName;
                    EscapeValues(objs);
                    resp = String.Format(strsql, objs);
                }
            }
            return resp;
        }

        /// <summary>
        /// True only when the insert reports at least one affected row; -1 from a failed check
        /// gives false.
        /// </summary>
        public Boolean Add<T>(Object o, String newTableName = null)
        {
            return Insert<T>(o, newTableName) > 0;
        }

        /// <summary>
        /// Builds one insert per item and runs them together through ExecuteSqlTran; returns -1
        /// only when the type is unregistered.
        /// </summary>
        public Int32 AddList<T>(List<T> ts, String newTableName = null)
        {
            Int32 resp = -1;
            Type type = typeof(T);
            if (DicPro.ContainsKey(type.Name))
            {
                String SQLKey = type.Name + "_I";
                String strsql = DicSQL[SQLKey];
                List<String> sqllists = new List<string>();
                foreach (T t in ts)
                {
                    object[] objs = ConvertObj.ModelCvObjArr<T>(t);
                    // An item whose converted array has the wrong length is left out of the batch
                    // without notice.
                    if (DicPro[type.Name].Item2.Length + 1 == objs.Length)
                    {
                        if (newTableName != null) objs[0] = newTableName;
                        EscapeValues(objs);
                        String sqlstr = String.Format(strsql, objs);
                        sqllists.Add(sqlstr);
                    }
                }
                resp = SQLite.ExecuteSqlTran(sqllists);
            }
            return resp;
        }
        /// <summary>
        /// Always reads the ID column, of the named table or else T's table.
        /// </summary>
        public int GetMaxID<T>(String wheresql = null, String newTableName = null)
        {
            Type type = typeof(T);
            String idsql = "ID";
            String rTableName = type.Name;
            if (newTableName != null) rTableName = newTableName;
            return SQLite.GetMaxID(idsql, rTableName, wheresql);
        }

        public int GetCount<T>(String wheresql = null, String newTableName = null)
        {
            Type type = typeof(T);
            String Tablename = type.Name;
            if (newTableName != null) Tablename = newTableName;
            return SQLite.GetCount(Tablename, wheresql);
        }
        /// <summary>
        /// Uses T's select list even when another table is named, so that table must have matching
        /// columns; an empty condition becomes 1=1 and returns every row.
        /// </summary>
        public List<T> GetAll<T>(String wheresql = null, String newTableName = null)
        {
            Type type = typeof(T);
            String strsql = null;
            if (newTableName == null) newTableName = type.Name;
            //有数据处理SQL语句
            if (!String.IsNullOrEmpty(wheresql))
            {
                strsql = String.Format(DicSQL[type.Name + "_S"], newTableName, wheresql);
            }
            else
            {
                strsql = String.Format(DicSQL[type.Name + "_S"], newTableName, " 1=1 ");
            }
            return ConvertToListor<T>(strsql);
        }
        /// <summary>
        /// Same query as GetAll but returns the raw table from the helper instead of mapped
        /// objects.
        /// </summary>
        public System.Data.DataTable GetAllData<T>(String wheresql = null, String newTableName = null)
        {
            Type type = typeof(T);
            String strsql = null;
            if (newTableName == null) newTableName = type.Name;
            //有数据处理SQL语句
            if (!String.IsNullOrEmpty(wheresql))
            {
                strsql = String.Format(DicSQL[type.Name + "_S"], newTableName, wheresql);
            }
            else
            {
                strsql = String.Format(DicSQL[type.Name + "_S"], newTableName, " 1=1 ");
            }
            return SQLite.ExecuteTable(strsql);
        }
        /// <summary>
        /// Maps only the first row; with no row or a conversion error the result is default(T).
        /// </summary>
        public T GetSingle<T>(String wheresql = null, String newTableName = null)
        {
            Type type = typeof(T);
            String strsql = null;
            if (newTableName == null) newTableName = type.Name;
            if (!String.IsNullOrEmpty(wheresql))
            {
                strsql = String.Format(DicSQL[type.Name + "_S"], newTableName, wheresql);
            }
            else
            {
                strsql = String.Format(DicSQL[type.Name + "_S"], newTableName, " 1=1 ");
            }
            // The reader is read once for the first row and is not closed here.
            return GetFirstReaderData<T>(SQLite.ExecuteReader(strsql));
        }

        /// <summary>
        /// The key column defaults to ID and the id is quoted; every matching row is mapped, then
        /// the first is returned, or default(T) when none match.
        /// </summary>
        public T GetSingleByID<T>(Object id, String newTableName = null, String primarykey="ID")
        {
            Type type = typeof(T);
            String strsql = null;
            if (newTableName == null) newTableName = type.Name;
             strsql = String.Format(DicSQL[type.Name + "_S"], newTableName, String.Format(" {0}='{1}' ", primarykey,id));
            List<T> list = GetReaderData<T>(SQLite.ExecuteReader(strsql));
            if (list.Count > 0) return list[0];
            return default(T);
        }
        /// <summary>
        /// The table must be registered under this name, or the template lookup throws.
        /// </summary>
        public Object SelectGetSingleObject(string tablename, string wheresql)
        {
            string strsql = null;
            if (!String.IsNullOrEmpty(wheresql))
            {
                strsql = String.Format(DicSQL[tablename + "_S"], tablename, wheresql);
            }
            else
            {
                strsql = String.Format(DicSQL[tablename + "_S"], tablename, " 1=1 ");
            }
            // ExecuteScalar gives the first column of the first row, which is the first property
            // in the select list: for properties Id, Name it is the Id value.
            return SQLite.ExecuteScalar(strsql);
        }
        /// <summary>
        /// Wraps any query as a subquery aliased tt, so the condition applies to its output
        /// columns; pageNo is used directly as the row offset, not a page number.
        /// </summary>
        public List<T> GetPageData<T>(String selsql, int pageCount, int pageNo, String wheresql)
        {

            Type type = typeof(T);
            String classname = type.Name;
            // {0} is the row limit, {1} the offset and {2} the condition.
            String strsql = "Select * FROM (" + selsql + ") as tt where {2} limit {0} offset {1};";

            if (!String.IsNullOrEmpty(wheresql))
            {
                strsql = String.Format(strsql, pageCount, pageNo, wheresql);
            }
            else
            {
                strsql = String.Format(strsql, pageCount, pageNo, " 1=1 ");
            }
            return ConvertToListor<T>(strsql);
        }
        /// <summary>
        /// pageNo goes straight into OFFSET: pageCount 20 and pageNo 40 return rows 41 to 60 of the
        /// type's own table.
        /// </summary>
        public List<T> GetPageData<T>(int pageCount, int pageNo, String wheresql)
        {


            Type type = typeof(T);
            String classname = type.Name;
            String strsql = null;
            //有数据处理SQL语句
            if (!String.IsNullOrEmpty(wheresql))
            {
                // The paging template selects *, so boolean non-field properties have no column
                // here and read as false.
                strsql = String.Format(DicSQL[classname + "_P"], pageCount, pageNo, wheresql);
            }
            else
            {
                strsql = String.Format(DicSQL[classname + "_P"], pageCount, pageNo, " 1=1 ");
            }
            return ConvertToListor<T>(strsql);
        }
        /// <summary>
        /// DataTable form of the subquery paging, with the same limit and offset meaning.
        /// </summary>
        public System.Data.DataTable GetPageTable<T>(String selsql, int pageCount, int pageNo, String wheresql)
        {
            Type type = typeof(T);
            String classname = type.Name;
            String strsql = "Select * FROM (" + selsql + ") as tt where {2} limit {0} offset {1};";
            if (!String.IsNullOrEmpty(wheresql))
            {
                strsql = String.Format(strsql, pageCount, pageNo, wheresql);
            }
            else
            {
                strsql = String.Format(strsql, pageCount, pageNo, " 1=1 ");
            }
            return SQLite.ExecuteTable(strsql);
        }
        /// <summary>
        /// DataTable form of paging over the type's own table.
        /// </summary>
        public System.Data.DataTable GetPageTable<T>(int pageCount, int pageNo, String wheresql)
        {
            Type type = typeof(T);
            String classname = type.Name;
            String strsql = null;
            //有数据处理SQL语句
            if (!String.IsNullOrEmpty(wheresql))
            {
                strsql = String.Format(DicSQL[classname + "_P"], pageCount, pageNo, wheresql);
            }
            else
            {
                strsql = String.Format(DicSQL[classname + "_P"], pageCount, pageNo, " 1=1 ");
            }
            return SQLite.ExecuteTable(strsql);
        }
        /// <summary>
        /// Paging over the type's own table, returned as a binding collection for the UI.
        /// </summary>
        public BindingCollection<Object> GetPageDataCollection<T>(int pageCount, int pageNo, String wheresql)
        {
            Type type = typeof(T);
            String classname = type.Name;
            String strsql = null;
            //有数据处理SQL语句
            if (!String.IsNullOrEmpty(wheresql))
            {
                strsql = String.Format(DicSQL[classname + "_P"], pageCount, pageNo, wheresql);
            }
            else
            {
                strsql = String.Format(DicSQL[classname + "_P"], pageCount, pageNo, " 1=1 ");
            }
            return ConvertToBindingCollection<T>(strsql);
        }
        public BindingCollection<Object> GetPageDataCollection<T>(string sql)
        {
            Type type = typeof(T);
            String classname = type.Name;
            // A null or empty query returns null instead of an empty collection.
            if (String.IsNullOrEmpty(sql))
            {
                return null;
            }
            return ConvertToBindingCollection<T>(sql);
        }
        /// <summary>
        /// IDataReader转换返回绑定集合
        /// </summary>
        /// <param name="sql"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        BindingCollection<Object> ConvertToBindingCollection<T>(String sql)
        {

            // Unlike GetReaderData this needs the type registered; a missing entry throws inside
            // the try and the method returns null.
            Type type = typeof(T);
            String classname = type.Name;
            // A null reader from the helper yields null, not an empty collection.
            SQLiteDataReader reader = SQLite.ExecuteReader(sql);
            if (reader != null)
            {
                BindingCollection<Object> list = new BindingCollection<object>();
                try
                {
                    if (reader != null)
                    {
                        PropertyInfo[] pros = DicPro[classname].Item2;
                        int proLength = pros.Length;
                        while (reader.Read())
                        {
                            try
                            {
                                // Instances are created from the registered type, which needs a
                                // public parameterless constructor.
                                object v1 = Activator.CreateInstance(DicPro[classname].Item1);
                                // GetValues returns each column as text keyed by column name; a
                                // property with no matching column reads null and converts to 0,
                                // MinValue or null.
                                System.Collections.Specialized.NameValueCollection tbSchema = reader.GetValues();
                                for (int i = 0; i < proLength; i++)
                                {
                                    bool isConvert = false;

                                    String name1 = pros[i].PropertyType.Name;
                                    switch (name1)
                                    {
                                        // "0" and empty or missing text give false and "1" gives
                                        // true; any other text leaves the property's default.
                                        case "Boolean":
                                            string b1 = tbSchema[pros[i].Name];
                                            if (String.IsNullOrEmpty(b1) || b1 == "0")
                                            {
                                                pros[i].SetValue(v1, false);
                                            }
                                            else if (b1 == "1")
                                                pros[i].SetValue(v1, true);
                                            isConvert = true;
                                            break;
                                        // The switch matches the type's simple name, so nullable,
                                        // enum, Decimal and Byte[] properties fall through and
                                        // keep their defaults.
                                        case "Int64":
                                        case "Int32":
                                            pros[i].SetValue(v1, Convert.ToInt32(tbSchema[pros[i].Name]));
                                            isConvert = true;
                                            break;
                                        // Parses dates with Convert.ToDateTime in the current
                                        // culture, where the list readers use DuiHelperConvert.
                                        case "DateTime":
                                            pros[i].SetValue(v1, Convert.ToDateTime(tbSchema[pros[i].Name]));
                                            isConvert = true;
                                            break;
                                        case "Single":
                                            pros[i].SetValue(v1, Convert.ToSingle(tbSchema[pros[i].Name]));
                                            isConvert = true;
                                            break;
                                        case "Double":
                                            pros[i].SetValue(v1, Convert.ToDouble(tbSchema[pros[i].Name]));
                                            isConvert = true;
                                            break;
                                        case "String":
                                            pros[i].SetValue(v1, Convert.ToString(tbSchema[pros[i].Name]));
                                            isConvert = true;
                                            break;
                                    }
                                }
                                // A row that throws while being filled is logged and skipped, and
                                // the remaining rows are still read.
                                list.Add((T)v1);
                            }
                            catch (Exception xe)
                            {
                                DuiHelperLog.WriteErrorLog(xe, LogType.NoUI);
                            }
                        }
                        return list;
                    }
                }
                catch (Exception eee)
                {
                    // Any other failure is logged and the method falls through to return null.
                    DuiHelperLog.WriteErrorLog(eee, LogType.NoUI);
                }
            }
            return null;
        }

        /// <summary>
        /// IDataReader转换返回T类型集合
        /// </summary>
        /// <param name="sql"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public List<T> ConvertToListor<T>(String sql)
        {

            // Runs the query and hands the reader to GetReaderData, which never returns null.
            SQLiteDataReader reader = SQLite.ExecuteReader(sql);
            return GetReaderData<T>(reader);
        }
        /// <summary>
        /// Copies every row of the reader into new T instances; the result is empty, never null,
        /// when the reader is null or an error occurs.
        /// </summary>
        public List<T> GetReaderData<T>(SQLiteDataReader reader)
        {

            Type type = typeof(T);
            List<T> list = new List<T>();
            try
            {

                String classname = type.Name;
                if (reader != null)
                {
                    PropertyInfo[] pros = null;
                    // Unregistered types are read by reflection here, so any class with a
                    // parameterless constructor and matching column names can receive results.
                    if (DicPro.ContainsKey(classname))
                    {
                        pros = DicPro[classname].Item2;
                    }
                    else
                    {
                        pros = typeof(T).GetProperties(BindingFlags.Instance | BindingFlags.Public);
                    }

                    int proLength = pros.Length;
                    // Each row is read through GetValues as text, so numbers and dates are parsed
                    // back from their string form.
                    while (reader.Read())
                    {
                        try
                        {
                            object v1 = Activator.CreateInstance(typeof(T));
                            System.Collections.Specialized.NameValueCollection tbSchema = reader.GetValues();
                            for (int i = 0; i < proLength; i++)
                            {
                                bool isConvert = false;

                                String name1 = pros[i].PropertyType.Name;
                                switch (name1)
                                {
                                    case "Boolean":
                                        string b1 = tbSchema[pros[i].Name];
                                        // "0" and empty or missing text give false and "1" gives
                                        // true; any other text leaves the property at its default.
                                        if (String.IsNullOrEmpty(b1) || b1 == "0")
                                        {
                                            pros[i].SetValue(v1, false);
                                        }
                                        else if (b1 == "1")
                                            pros[i].SetValue(v1, true);
                                        isConvert = true;
                                        break;
                                    case "Int64":
                                    case "Int32":
                                        pros[i].SetValue(v1, Convert.ToInt32(tbSchema[pros[i].Name]));
                                        isConvert = true;
                                        break;
                                    case "DateTime":
                                        pros[i].SetValue(v1, DuiHelperConvert.ConvertToDateTime(tbSchema[pros[i].Name]));
                                        isConvert = true;
                                        break;
                                    case "Single":
                                        pros[i].SetValue(v1, Convert.ToSingle(tbSchema[pros[i].Name]));
                                        isConvert = true;
                                        break;
                                    case "Double":
                                        pros[i].SetValue(v1, Convert.ToDouble(tbSchema[pros[i].Name]));
                                        isConvert = true;
                                        break;
                                    case "String":
                                        pros[i].SetValue(v1, Convert.ToString(tbSchema[pros[i].Name]));
                                        isConvert = true;
                                        break;
                                    case "Byte[]":
                                        // Byte arrays come straight from the reader's column
                                        // value, because the text collection cannot hold binary
                                        // data.
                                        pros[i].SetValue(v1, reader[pros[i].Name]);
                                        isConvert = true;
                                        break;
                                }
                            }
                            list.Add((T)v1);
                        }
                        catch (Exception xe)
                        {
                            // A failing row is logged and skipped; the loop continues with the
                            // next row.
                            DuiHelperLog.WriteErrorLog(xe, LogType.NoUI);
                        }
                    }
                    return list;
                }
            }
            catch (Exception exc)
            {
                DuiHelperLog.WriteErrorLog(exc, LogType.NoUI);
            }


            return list;
        }
        /// <summary>
        /// Same mapping as GetReaderData for one row only; it returns default(T) when the reader is
        /// null, has no row or the row fails to convert.
        /// </summary>
        public T GetFirstReaderData<T>(SQLiteDataReader reader)
        {

            Type type = typeof(T);

            try
            {

                String classname = type.Name;
                if (reader != null)
                {
                    PropertyInfo[] pros = null;
                    if (DicPro.ContainsKey(classname))
                    {
                        pros = DicPro[classname].Item2;
                    }
                    else
                    {
                        pros = typeof(T).GetProperties(BindingFlags.Instance | BindingFlags.Public);
                    }

                    int proLength = pros.Length;
                    // Only one Read call is made, so any later rows stay unread.
                    if (reader.Read())
                    {
                        try
                        {
                            object v1 = Activator.CreateInstance(typeof(T));
                            System.Collections.Specialized.NameValueCollection tbSchema = reader.GetValues();
                            for (int i = 0; i < proLength; i++)
                            {
                                bool isConvert = false;

                                String name1 = pros[i].PropertyType.Name;
                                switch (name1)
                                {
                                    case "Boolean":
                                        string b1 = tbSchema[pros[i].Name];
                                        if (String.IsNullOrEmpty(b1) || b1 == "0")
                                        {
                                            pros[i].SetValue(v1, false);
                                        }
                                        else if (b1 == "1")
                                            pros[i].SetValue(v1, true);
                                        isConvert = true;
                                        break;
                                    case "Int64":
                                    case "Int32":
                                        pros[i].SetValue(v1, Convert.ToInt32(tbSchema[pros[i].Name]));
                                        isConvert = true;
                                        break;
                                    case "DateTime":
                                        pros[i].SetValue(v1, DuiHelperConvert.ConvertToDateTime(tbSchema[pros[i].Name]));
                                        isConvert = true;
                                        break;
                                    case "Single":
                                        pros[i].SetValue(v1, Convert.ToSingle(tbSchema[pros[i].Name]));
                                        isConvert = true;
                                        break;
                                    case "Double":
                                        pros[i].SetValue(v1, Convert.ToDouble(tbSchema[pros[i].Name]));
                                        isConvert = true;
                                        break;
                                    case "String":
                                        pros[i].SetValue(v1, Convert.ToString(tbSchema[pros[i].Name]));
                                        isConvert = true;
                                        break;
                                    case "Byte[]":
                                        pros[i].SetValue(v1, reader[pros[i].Name]);
                                        isConvert = true;
                                        break;
                                }
                            }
                            // The mapped first row is returned from inside the try; every failure
                            // path ends at default(T) below.
                            return (T)v1;
                        }
                        catch (Exception xe)
                        {
                            DuiHelperLog.WriteErrorLog(xe, LogType.NoUI);
                        }
                    }
                }

            }
            catch (Exception exc)
            {
                DuiHelperLog.WriteErrorLog(exc, LogType.NoUI);
            }


            return default(T);

        }
        /// <summary>
        /// Returns 1 when the table has a column with this name in any letter case, else 0; the
        /// table must be registered, since its "_EC" template is looked up by name.
        /// </summary>
        public int SelectExistFiledColumn(string tablename , string filedname)
        {
            String ExistColumn = tablename + "_EC";
            String strsql = DicSQL[ExistColumn];
            strsql = String.Format(strsql, filedname);
            Object c = SQLite.ExecuteScalar(strsql, new[] { new SQLiteParameter("@table", tablename), new SQLiteParameter("@name", filedname) });
            if (c != null)
                return 1;
            return 0;
        }
    }
}
