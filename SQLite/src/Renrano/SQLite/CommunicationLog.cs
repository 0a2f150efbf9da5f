/*
 * Collects telemetry rows from callers and writes them to a SQLite file in a daily table, with
 * helpers to check, update and migrate tables. Init must run first: it builds ColumnNames and the
 * insert text through iniCreateSql, opens helperSQLite, creates the first table and starts the
 * endless background loop. The AddSQL overloads only append to the shared Allsql buffer under
 * objlock; the loop swaps that buffer out and writes it in one batch through ExecuteSqlTran.
 * CreateTable and DeleteExpire are called both from Init and from the loop when the date-based
 * table name changes.
 */
using Renrano.Core.Interface;
using Renrano.Core;
using Renrano.DuiHelpers;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace Renrano.SQLite
{
    /// <summary>
    /// Buffers rows handed in through AddSQL and, once per second on a background loop, passes them
    /// to ActionShowLog and inserts them into the day's table; also rolls over to a new "NL" +
    /// yyyyMMdd table each day and drops tables older than the retention window.
    /// </summary>
    public class CommunicationLog : ICommunicationLog
    {
        /// <summary>
        /// Guards Allsql. The loop replaces the whole list under this lock, so callers appending
        /// rows never wait on a database write.
        /// </summary>
        private object objlock = new object();
        private List<List<string>> Allsql = new List<List<string>>();

        /// <summary>
        /// Counts loop passes, about one per second, since the last flush; it is reset to 0 only
        /// when a batch is written.
        /// </summary>
        private int count = 0;

        private string dbpath = null;

        /// <summary>
        /// Set at the end of Init even when CreateTable fails, so a later Init call returns early
        /// instead of starting a second loop.
        /// </summary>
        private bool IsInited = false;
        private HelperSQLite helperSQLite = null;

        /// <summary>
        /// Holds the name of the table the loop last created; the loop compares it with today's
        /// name to detect a new day.
        /// </summary>
        private string CurrentDateTableName = null;

        /// <summary>
        /// Retention passed to DeleteExpire as days, because the loop and Init call it with flag
        /// false.
        /// </summary>
        private int day = 7;

        /// <summary>
        /// Sets up columns, connection and table, then starts the flush loop; an empty path leaves
        /// the object uninitialised so Init can be called again.
        /// </summary>
        public void Init(string path, string tablename)
        {
            // Stored before the checks, so even a rejected call overwrites the path that
            // CreateTable later uses.
            dbpath = path;
            if (string.IsNullOrEmpty(path))
                return;
            if (IsInited)
                return;
            // Must run before CreateTable, which reads ColumnNames to build the table's columns.
            iniCreateSql();
            helperSQLite = new HelperSQLite();
            helperSQLite.Connection(dbpath);  //打开数据库
            // The loop only starts when the table was created or already existed; on an exception
            // nothing is ever flushed.
            if (CreateTable(tablename))
            {
              DeleteExpire(day,false); 
                // If the given name differs from today's "NL" + yyyyMMdd name, the first loop pass
                // creates today's table and prunes again.
                CurrentDateTableName = tablename;
                Task.Factory.StartNew(() =>
                { 
                    while (true)
                    {
                        var nowTableName = "NL" + DateTime.Now.ToString("yyyyMMdd");
                        if (!nowTableName.Equals(CurrentDateTableName))
                        { 
                            CreateTable(nowTableName);
                            CurrentDateTableName = nowTableName;
                            DeleteExpire(day,false); 

                        } 
                        // A batch is written when rows have waited more than 30 passes, or at once
                        // when over 100 are queued. For example, with 5 rows queued, the flush
                        // happens on the 32nd pass after the last one, roughly 31 seconds later.
                        if ((count > 30 && Allsql.Count > 0) || Allsql.Count > 100)
                        {
                            List<List<string>> AllsqlTemp = null;
                            lock (objlock)
                            {
                                // Swapping the list reference, rather than copying and clearing
                                // it, keeps the time spent holding the lock constant however many
                                // rows are queued.
                                AllsqlTemp = Allsql;
                                Allsql = new List<List<string>>();

                            }
                            var len = AllsqlTemp.Count;
                            List<string> sqlStringList = new List<string>();
                            List<SQLiteParameter[]> cmdParmsList = new List<SQLiteParameter[]>();

                            for (int index = 0; index < len; index++)
                            {
                                List<string> strsql = AllsqlTemp[index];
                                // Sends the joined column header, tagged with a suffix, before
                                // every row, so a listener sees header and data pairs.
                                ActionShowLog?.Invoke(string.Join(",", ColumnNames)+"头部");
                                ActionShowLog?.Invoke(string.Join(",", strsql));
                                // Value i goes to column i; InTime (column 0) is the flush time.
                                var parms = new List<SQLiteParameter> { new SQLiteParameter("@InTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")) };
                                for (int i = 1; i < ColumnNames.Count; i++)
                                    parms.Add(new SQLiteParameter("@" + ColumnNames[i], i < strsql.Count ? strsql[i] : null));
                                // Every row uses the same statement text, which was built once in
                                // iniCreateSql; only the parameters differ per row.
                                sqlStringList.Add(insertSql);
                                cmdParmsList.Add(parms.ToArray());
                            }

                            // All rows of the batch go to ExecuteSqlTran together, as a list of
                            // statements and a matching list of parameter arrays.
                            helperSQLite.ExecuteSqlTran(sqlStringList, cmdParmsList);
                            count = 0;
                        }

                        count++;
                        System.Threading.Thread.Sleep(1000);
                    }
                }); 
            }
            
            IsInited = true;
        }
        /// <summary>
        /// Replaced with a new list each time iniCreateSql runs; index 0 is InTime and index i
        /// matches position i of each queued row.
        /// </summary>
        public List<string> ColumnNames { get; set; }
        public List<string> lst { get; set; } = new List<string>();
        public Action<string> ActionShowLog { get ; set ; }

        /// <summary>
        /// Built once from ColumnNames; the table name inside it comes from the date at the moment
        /// it is built.
        /// </summary>
        string insertSql = "";
        private string createInsertSql()
        {
            var sql = "insert into NL" + DateTime.Now.ToString("yyyyMMdd") + " (InTime,";
            for (int i = 0; i < ColumnNames.Count; i++)
            {
                sql = sql + ColumnNames[i] + ",";
            }
            sql = sql.TrimEnd(',');
            sql = sql + ")";
            string middle = "  values(";
            middle = sql + middle;
            string last = "@InTime,";
            for (int i = 0; i < ColumnNames.Count; i++)
            {
                last = last + "@" + ColumnNames[i] + ",";
            }
            last = last.TrimEnd(',');
            last = last + ")";
            return middle + last;
        }

        private void backupDataBase()
        {
            // Creates a Backup folder under the program directory and passes it to BackupDB in
            // "Data Source =" form, with a trailing backslash.
            var Dirbk = Path.Combine(Service.ProgramDir , "Backup"); 
            if (!Directory.Exists(Dirbk))
                Directory.CreateDirectory(Dirbk);
            var destinationPath = "Data Source =" + Dirbk + "\\";
            helperSQLite.BackupDB("Nlog.db", destinationPath); 
        }

        /// <summary>
        /// Queues a one-value row. Its text sits at index 0, the InTime slot that the flush fills
        /// with the flush time, so it shows up only through ActionShowLog. A null becomes an empty
        /// string.
        /// </summary>
        public void AddSQL(string strsql)
        {
            lock (objlock)
            {
                Allsql.Add(new List<string>() { strsql ?? "" });
            }
        }
        public void AddSQL(string strsql, string field, byte[] bytedata)
        {
            lock (objlock)
            {
            }
        }

        public void AddMsg(string DType, string Msg)
        {
            lock (objlock)
            {
            }
        }



        /// <summary>
        /// Fills each slot with the prefix plus its index; for example, "sVpv" with 16 slots gives
        /// sVpv0 to sVpv15.
        /// </summary>
        void createCol(string type, string[] cols)
        {
            for (int i = 0; i < cols.Length; i++)
            {
                cols[i] = $"{type}{i}";
            }
        }

        /// <summary>
        ///  先字段，后值
        /// </summary>
        /// <param name="strsql"></param>
        public void AddSQL(List<string> strsql)
        {
            lock (objlock)
            {
                // Stores the caller's list itself, not a copy, so changes made before the next
                // flush are what gets written.
                Allsql.Add(strsql);
            }
        }

        /// <summary>
        /// Builds the full column list: fixed names first, then numbered groups, then removes
        /// duplicates and builds insertSql.
        /// </summary>
        private void iniCreateSql()
        {

            var arrStrs_sVpv = new string[16];
            var arrStrs_sIpv = new string[16];

            var arrStrs_sPpvs = new string[16];
            var arrStrs_sVString = new string[32];
            var arrStrs_sIString = new string[32];

            var arrStrs_sPidV = new string[16];
            var arrStrs_sPidI = new string[16];

            var arrStrs_pDay = new string[14];
            var arrStrs_eMonth = new string[6];
            var arrStrs_eYear = new string[6];

            var arrStrs_eTotal = new string[6];

            // InTime must stay first, because CreateTable and the flush both treat index 0 as the
            // time column. Some names carry a leading space.
            var strs = new List<string> {
                "InTime",
                "sAutoTestStatus"," sSn"," sSn10"," sSn30"," Data278"," input277"," sStep"," heinput275"," Data282" ," Data281"," Data283"," Data280"," Data279"," sVersionIn"," sCommuVersion"," sInvModule"," sStatus"," sPoutApparent"," sIPF"," sIPFLorL"," sCountdown"," sModbusVersion",
                "sVacR","sIacR","sPacR","sVacS","sIacS","sPacS","sVacT","sIacT","sPacT","sVacRS","sVacST","sVacTR",
                "sTempInv","sTempBoost","sTempIn1","sTempIn2",
                "sISO","sDerating","sTrackerModel","sBDC_OF","sPreverse",
                "sEactoday","sEactotal","sPacActive","sFac","sFault","sWarn","sSubFault","sSubWarn",
                "bdcSerialNumber","bdcDeviceMode","bmsVersion","Monitoringversion","bdcFWversion","m3FWversion","sBDCmode","sBDCstatus","sBdcchrEn","sBdcdischrEn","sBdcFaultSubCode","sBdcWarnSubCode","sBdcFaultcode","sBdcWarncode","sBdcVbat","sBdcIbat","sBdcVbus","sBdcVbus1","sBdcVbus2","sBdcIbb",
                "sBdcIllc","sBdcTempA","sBdcTempB","sBusRef","sBdcPdischr","sBdcPchr","sBdcEdischrTotal","sBdcEchrTotal","sBdcVbus2B","sBdcE_chrDay","sBdcE_chrTotal","sBdcE_dischrDay","sBdcE_dischrTotal",
                "sBMS_status","sBMS_mode","sBMS_errora","sBMS_errorb","sBMS_warninga","sBMS_warningb","sBMS_warningc","sBMS_protecta","sBMS_protectb","sBMS_protectc","sBMS_soc","sBMS_volt","sBMS_curr","sBMS_temp","sBMS_maxcurrC","sBMS_maxcurrD","sBMS_soh","sBMS_consvolt","sBMS_info",
                "sBMS_comtype",
                "sEdaypv1","sEdaypv2","sEdaypv3","sEdaypv4","sEdaypv5","sEdaypv6","sEdaypv7","sEdaypv8",
                "sEpv1","sEpv2","sEpv3","sEpv4","sEpv5","sEpv6","sEpv7","sEpv8",
                "sPpv","sEdaypv","sEpv","sEpvTime",
                "sPoutin","sPoutAprt","sPgrid","sPfromgridR","sPfromgridS","sPfromgridT","sPfromgrid","sPtogridR","sPtogridS","sPtogridT","sPtogrid","sPloadR","sPloadS","sPloadT","sPload","sVbat","sSOC","sTempBat","sPchr","sPdischr","sEchrday","sEchr","sEdischrday","sEdischr","sEtoGridday","sEtoGrid","sEfromGridday","sEfromGrid","sELoadday","sELoad",
                "Foffgrid","sVoffR","sIoffR","sPoffR","sVoffS","sIoffS","sPoffS","sVoffT","sIoffT","sPoffT","sPID_Status","sPID_Fault","SVGStatus","CT_I_R","CT_I_S","CT_I_T","CT_Q_R","CT_Q_S","CT_Q_T","CTHAR_I_R","CTHAR_I_S","CTHAR_I_T","COMP_Q_R","COMP_Q_S","COMP_Q_T","COMPHAR_I_R","COMPHAR_I_S","COMPHAR_I_T",
                "DeratingMode","sVPbus","sVNbus","sVbus","sTmpInv","sTmpIpm","sTmpBoost","sTmpResvd",
                "sPVISO","sRstChk",
                "sPrac","sEracday","sErac","sPsystem","sPself","sEsystem_today","sEsystem_total","sEself_today","sEself_total"
            };

            createCol("sVpv", arrStrs_sVpv);
            createCol("sIpv", arrStrs_sIpv);

            createCol("sPpvs", arrStrs_sPpvs);
            createCol("sVString", arrStrs_sVString);
            createCol("sIString", arrStrs_sIString);

            createCol("sPidV", arrStrs_sPidV);
            createCol("sPidI", arrStrs_sPidI);

            createCol("pDay", arrStrs_pDay);
            createCol("eMonth", arrStrs_eMonth);
            createCol("eYear", arrStrs_eYear);

            createCol("eTotal", arrStrs_eTotal);

            strs.AddRange(arrStrs_sVpv);
            strs.AddRange(arrStrs_sIpv);

            strs.AddRange(arrStrs_sPpvs);
            strs.AddRange(arrStrs_sVString);
            strs.AddRange(arrStrs_sIString);

            strs.AddRange(arrStrs_sPidV);
            strs.AddRange(arrStrs_sPidI);

            strs.AddRange(arrStrs_pDay);
            strs.AddRange(arrStrs_eMonth);
            strs.AddRange(arrStrs_eYear);
            strs.AddRange(arrStrs_eTotal);
            ColumnNames = new List<string>();
            var DataNameDong = new List<string>();
            // Duplicates are detected on the upper-cased untrimmed name but stored trimmed, so
            // "sSn" and " sSn" would both be kept, while "sVpv0" and "SVPV0" would not.
            for (int i = 0; i < strs.Count; i++)
            {
                if (!DataNameDong.Contains(strs[i].ToUpper()))
                {
                    DataNameDong.Add(strs[i].ToUpper());
                    ColumnNames.Add(strs[i].Trim());
                }
            }

            insertSql = createInsertSql();
        }
        #region 数据库操作函数
        /// <summary> 
        /// 创建表
        /// </summary>         
        /// <param name="tablename"></param>
        /// <returns></returns>
        public bool CreateTable(string tablename)
        {

            try
            {
                // Creates the file and its folders if they are missing, before any statement runs
                // against it.
                DuiHelperFile.CheckAndCreatePath(dbpath);

                if (!File.Exists(dbpath))
                {
                    File.Create(dbpath).Dispose();
                }
                // With an empty ColumnNames no statement runs but the method still returns true. A
                // null ColumnNames throws here and ends in the catch, returning false.
                if (ColumnNames.Count > 0)
                {
                    string createuser = "";
                    for (int i = 0; i < ColumnNames.Count; i++)
                    {
                        if (i == 0)
                        {
                            // Column 0 is always written as InTime with a local-time default,
                            // whatever name sits at index 0; the other columns are NVARCHAR(50).
                            createuser = "CREATE TABLE IF NOT EXISTS '" + tablename + "'" + "('InTime' DATETIME NOT NULL DEFAULT(datetime('now', 'localtime'))" + ",";

                        }
                        else
                        {
                            createuser = createuser + "'" + ColumnNames[i] + "' NVARCHAR(50)" + ",";
                        }

                    }
                    string command = createuser.TrimEnd(',');
                    command += ");";
                    if (helperSQLite.ExecuteNonQuery(command) < 0)
                        DuiHelperLog.WriteLog("表已经存在");
                    else
                        DuiHelperLog.WriteLog("表创建成功"); 
                }

                // True means no exception occurred, whether the table was new or already present.
                return true;
            }
            catch (Exception e)
            {
                DuiHelperLog.WriteLog("表创建失败");
                DuiHelperLog.WriteErrorLog(e);
                return false;
            }
        }
        /// <summary>
        /// Lists every object name in sqlite_master, not only tables.
        /// </summary>
        public List<string> GetlistTableName()
        {
            string sql = $"Select name FROM sqlite_master";
            return helperSQLite.ExecuteReaderToList(sql, "name");
        }
        /// <summary>
        /// 删除过期的
        /// </summary>
        public bool DeleteExpire(int num, bool flag)
        {
            try
            {
                // flag true counts num in months and false counts it in days, so Init's call with
                // 7 and false sets the cutoff to seven days ago.
                DateTime date = DateTime.Now;
                if (flag)
                    date = date.AddMonths(-num);
                else
                    date = date.AddDays(-num);
                if (helperSQLite != null)
                {
                    // Dropping runs on a separate task, so the method returns true as soon as it
                    // is started; the catch only covers the synchronous part.
                    Task.Factory.StartNew(() =>
                    { 
                        // Compares the names as text. Because "NL" + yyyyMMdd sorts in date order,
                        // every daily table dated on or before the cutoff day matches, along with
                        // any other name that sorts below it.
                        var tabledelsql = $"Select name FROM sqlite_master Where NAME <= 'NL{date:yyyyMMdd}'";
                        List<string> res = helperSQLite.ExecuteReaderToList(tabledelsql, "name"); 
                        foreach (var delstr in res)
                        {
                            var  delsql = "drop table " + delstr;
                            helperSQLite.ExecuteNonQuery(delsql);
                        } 
                        // Runs after all drops, once per call.
                        helperSQLite.ExecuteZip();
                    }).ContinueWith((t) =>
                    {
                        // The continuation runs whether the task succeeded or failed, so this
                        // message is logged either way.
                        DuiHelperLog.WriteLog($"已删除{date}之前的数据");
                    });
                    return true;
                }
                else
                    return false;
            }
            catch (Exception e)
            {
                DuiHelperLog.WriteErrorLog(e);
                return false;

            }
        }

        /// <summary>
        /// 判断表是否存在
        /// </summary>
        /// <param name="tablename"></param>
        /// <returns></returns>
        public bool ExistTable(string tablename)
        {
            try
            {
                // Single quotes in the name are doubled so it stays one SQL literal; a null name
                // becomes an empty string and the method returns false.
                string queryusers = "SELECT COUNT(1) FROM sqlite_master where type='table' and name='" + tablename?.Replace("'", "''") + "';";
                var result = helperSQLite.ExecuteScalar(queryusers);
                if (result != null)
                    if (int.TryParse(result.ToString(), out int resul))
                        if (resul > 0)
                            return true;
                return false;
            }
            catch (Exception e)
            {
                DuiHelperLog.WriteErrorLog(e);
                return false;
            }
        }
        /// <summary>
        /// 插入数据
        /// </summary>
        /// <param name="tablename"></param>
        /// <param name="ArrayObj">数据数组</param>
        public void Insert(string tablename, object[] ArrayObj)
        {
            string arrEleString = "{0},{1},{2},{3},{4},{5},{6},{7}";
            string insertString = "insert into " + tablename + " (Id,Data,uid,DataType,InTime,Msg,OrderNo,User) values (" + arrEleString + ");";
            string newInsert = string.Format(insertString, ArrayObj);
        }
        /// <summary>
        /// 更新操作
        /// </summary>
        /// <param name="tablename"></param>
        /// <param name="ArrayObj"></param>
        /// <returns></returns>
        public int Update(string tablename, object[] ArrayObj)
        {
            string updateString = "update " + tablename + " set username='{0}',userpass='{1}' where uid={2}";
            // Doubles the quotes in each value; null elements stay null and string.Format renders
            // them as empty text. An array with fewer than three elements makes Format throw.
            object[] escapedObj = Array.ConvertAll(ArrayObj, o => (object)o?.ToString().Replace("'", "''"));
            string newUpdate = string.Format(updateString, escapedObj);
            return helperSQLite.ExecuteNonQuery(newUpdate);
        }
        /// <summary>
        /// 迁移数据
        /// </summary>
        public bool MigrateData(string tableName, string oldDataPath)
        {
            // Reads rows from the table in the database at oldDataPath and inserts them into the
            // same table in the currently open database.
            var searchSql = "SELECT * FROM " + tableName + ";";
            // Opens a separate connection to the old file; rows are read from it and written
            // through the current helperSQLite.
            var oldHelperSQLite = new HelperSQLite();
            oldHelperSQLite.Connection(oldDataPath);
            DataSet ds = oldHelperSQLite.Query(searchSql);
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("INSERT INTO " + tableName + "(");
                StringBuilder strField = new StringBuilder();
                StringBuilder strValue = new StringBuilder();
                DataTable columnTable = ds.Tables[0];
                for (int index = 0; index < columnTable.Columns.Count; index++)
                {
                    // Empty or null cells are left out of the column list, so the target table's
                    // defaults apply to them.
                    if (!string.IsNullOrEmpty(columnTable.Rows[i][index].ToString()))
                    {
                        //取出属性值
                        strField.Append(columnTable.Columns[index].ColumnName).Append(",");
                        string tmpStr;
                        // Integer and double values are written unquoted; every other type is
                        // quoted, with single quotes doubled.
                        switch (columnTable.Columns[index].DataType.ToString())
                        {
                            case "System.Int64":
                            case "System.Int32":
                            case "System.Double":
                                tmpStr = columnTable.Rows[i][index].ToString();
                                strValue.Append(tmpStr).Append(",");
                                break;
                            case "System.DateTime":
                            case "System.String":
                                tmpStr = "'" + columnTable.Rows[i][index].ToString().Replace("'", "''") + "'";
                                strValue.Append(tmpStr).Append(",");
                                break;
                            default:
                                tmpStr = "'" + columnTable.Rows[i][index].ToString().Replace("'", "''") + "'";
                                strValue.Append(tmpStr).Append(",");
                                break;
                        }

                    }
                }
                // Drops the trailing commas. If every cell in a row is empty, the builders have
                // nothing to remove and Remove throws.
                strField.Remove(strField.Length - 1, 1);
                strValue.Remove(strValue.Length - 1, 1);
                strSql.Append(strField.ToString()).Append(") VALUES ( ");
                strSql.Append(strValue.ToString()).Append(")");
                string sql = strSql.ToString();
                helperSQLite.ExecuteNonQuery(sql);
            }
            // Returns true after the last row; each row was sent as its own statement.
            return true;
        }

        /// <summary>
        /// 查询数据表内列是否存在 成功返回1
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="filedcolumn">数据列</param>
        /// <returns></returns>
        public int SelectExistFiledName(string tableName, string filedcolumn)
        {
            // Counts the matching rows, so the result is 1 or more when the column exists.
            var sql = "select count(*) from sqlite_master where name = '" + tableName?.Replace("'", "''") + "' and sql like '%" + filedcolumn?.Replace("'", "''") + "%';";
            // Matches the name as a substring of the CREATE text, so "sPpv" also counts as present
            // in a table that has only "sPpvs0".
            var result = helperSQLite.ExecuteScalar(sql);
            if (result != null && int.TryParse(result.ToString(), out int matched))
                return matched;
            return 0;
        }
        #endregion
    }

}
