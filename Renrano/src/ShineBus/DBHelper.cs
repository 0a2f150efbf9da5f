// DBHelper: the local SQLite store of the main window's energy, power and run-data history and of the imported
// parameter table. Missing from the first commit; written from its callers (MainForm's LoadAndLeftMenu, RunDataRecord, RunDataShow, SPHTimer, Charts and IApplicationAndCorrection pieces). The
// schema is the plainest one those callers imply: one row a reading (power, run data), one row a day, month
// and year (energy), the parameter sheet's eight columns plus the value read.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Renrano.Core;

namespace ShineBus
{
    public class DBHelper
    {
        /// <summary>The database file; Data\ShineBusData.db beside the program unless set.</summary>
        public static string DbPath = Path.Combine(Service.ProgramDir, "Data", "ShineBusData.db");

        static readonly string[] Powers = { "ppv", "pfromgrid", "ptogrid", "pload", "pdischarge", "pcharge",
            "ppv1", "ppv2", "ppv3", "ppv4", "ppv5", "ppv6", "ppv7", "ppv8" };
        static readonly string[] Energies = { "epv", "efromgrid", "etogrid", "eload", "edischarge", "echarge" };
        static readonly object sync = new object();
        static bool created;

        public DBHelper()
        {
            lock (sync)
            {
                if (created) return;
                Directory.CreateDirectory(Path.GetDirectoryName(DbPath));
                Execute("CREATE TABLE IF NOT EXISTS Pday (sn TEXT, time TEXT, " + string.Join(", ", Powers.Select(p => p + " TEXT")) + ")");
                foreach (string table in new[] { "Emonth", "Eyear", "Etotal" })
                    Execute("CREATE TABLE IF NOT EXISTS " + table + " (sn TEXT, time TEXT, " + string.Join(", ", Energies.Select(p => p + " TEXT")) + ", PRIMARY KEY (sn, time))");
                Execute("CREATE TABLE IF NOT EXISTS RunData (time TEXT, sn TEXT, data TEXT)");
                Execute("CREATE TABLE IF NOT EXISTS Prm (c0 TEXT, c1 TEXT, c2 TEXT, c3 TEXT, c4 TEXT, c5 TEXT, c6 TEXT, c7 TEXT, value TEXT)");
                created = true;
            }
        }

        // ---- writing ----

        /// <summary>One power reading: pDay[0] the serial number, then the powers in Powers' order.</summary>
        public int insertToSqlPday(string[] pDay)
        {
            var values = new List<object> { pDay[0], Now() };
            for (int i = 0; i < Powers.Length; i++) values.Add(i + 1 < pDay.Length ? pDay[i + 1] : null);
            return Execute("INSERT INTO Pday VALUES (" + string.Join(", ", values.Select((v, i) => "@p" + i)) + ")", values.ToArray());
        }

        /// <summary>One run-data record: runData[0] the serial number, the whole record kept as ';'-joined text.</summary>
        public int insertToSql(string[] runData)
        {
            return Execute("INSERT INTO RunData VALUES (@p0, @p1, @p2)", Now(), runData[0], string.Join(";", runData));
        }

        /// <summary>Today's energies (eMonth[0] the serial number); one row a day, replaced on each save.</summary>
        public int updateToSqlEmonth(string[] eMonth) => Save("Emonth", DateTime.Now.ToString("yyyy-MM-dd"), eMonth, true);

        /// <summary>This month's energies; one row a month.</summary>
        public int updateToSqlEyear(string[] eYear) => Save("Eyear", DateTime.Now.ToString("yyyy-MM"), eYear, true);

        /// <summary>This year's energies, when its row exists (0 otherwise, see insertToSqlEtotal); the row's time is the
        /// year's first month, yyyy-MM, the form the total chart reads.</summary>
        public int updateToSqlEtotal(string[] eTotal) => Save("Etotal", ThisYear(), eTotal, false);

        public int insertToSqlEtotal(string[] eTotal)
        {
            var values = new List<object> { eTotal[0], ThisYear() };
            for (int i = 0; i < Energies.Length; i++) values.Add(i + 1 < eTotal.Length ? eTotal[i + 1] : null);
            return Execute("INSERT INTO Etotal VALUES (" + string.Join(", ", values.Select((v, i) => "@p" + i)) + ")", values.ToArray());
        }

        private int Save(string table, string time, string[] e, bool insertWhenMissing)
        {
            var values = new List<object> { e[0], time };
            for (int i = 0; i < Energies.Length; i++) values.Add(i + 1 < e.Length ? e[i + 1] : null);
            string sql = insertWhenMissing
                ? "INSERT OR REPLACE INTO " + table + " VALUES (" + string.Join(", ", values.Select((v, i) => "@p" + i)) + ")"
                : "UPDATE " + table + " SET " + string.Join(", ", Energies.Select((n, i) => n + " = @p" + (i + 2))) + " WHERE sn = @p0 AND time = @p1";
            return Execute(sql, values.ToArray());
        }

        // ---- reading ----

        /// <summary>The serial numbers with energy or power history.</summary>
        public DataTable SelectSN() => Query("SELECT DISTINCT sn FROM Pday UNION SELECT DISTINCT sn FROM Emonth");

        /// <summary>The serial numbers with run-data history.</summary>
        public DataTable SelectSNrun() => Query("SELECT DISTINCT sn FROM RunData");

        /// <summary>Today's power readings of sn: column dataType, or their times ("shortTime").</summary>
        public DataTable SelectEtoday(string sn, string dataType) => Period("Day", sn, dataType, DateTime.Now);
        public DataTable SelectEtomonth(string sn, string dataType) => Period("Month", sn, dataType, DateTime.Now);
        public DataTable SelectEtoyear(string sn, string dataType) => Period("Year", sn, dataType, DateTime.Now);
        public DataTable SelectEtotal(string sn, string dataType) => Period("Total", sn, dataType, DateTime.Now);

        /// <summary>The times of sn's rows in the period (Day, Month, Year, Total) holding start.</summary>
        public DataTable SelectTDataTimeDay(string sn, string timeType, string start) => Period(timeType, sn, "time", Parse(start));

        /// <summary>Column dataType of sn's rows in the period (Day, Month, Year, Total) holding start.</summary>
        public DataTable SelectDataTimeDay(string sn, string timeType, string dataType, string start) => Period(timeType, sn, dataType, Parse(start));

        /// <summary>sn's run-data records between start and stop.</summary>
        public DataTable SelectDataSnTime(string sn, string start, string stop)
            => Query("SELECT time, sn, data FROM RunData WHERE sn = @p0 AND time >= @p1 AND time <= @p2 ORDER BY time", sn, start, stop);

        private DataTable Period(string timeType, string sn, string column, DateTime at)
        {
            string table, time;
            switch (timeType)
            {
                case "Day": table = "Pday"; time = at.ToString("yyyy-MM-dd"); break;
                case "Month": table = "Emonth"; time = at.ToString("yyyy-MM"); break;
                case "Year": table = "Eyear"; time = at.ToString("yyyy"); break;
                case "Total": table = "Etotal"; time = ""; break;
                default: return new DataTable();
            }
            if (column == "shortTime") column = "time";
            // column names can't be parameters: only the known ones are let through
            bool powerTable = table == "Pday";
            if (column != "time")
            {
                if (!(powerTable ? Powers : Energies).Contains(column))
                {
                    // an energy asked of the day table is the power column of the same name
                    string other = "p" + column.Substring(Math.Min(1, column.Length));
                    if (!powerTable || !Powers.Contains(other)) return new DataTable();
                    column = other;
                }
            }
            return Query("SELECT " + column + " FROM " + table + " WHERE sn = @p0 AND time LIKE @p1 ORDER BY time", sn, time + "%");
        }

        // ---- the parameter table ----

        public int deleteSqlprm() => Execute("DELETE FROM Prm");

        /// <summary>Updates the row whose first column is arr[0]; 0 when there is none.</summary>
        public int updateToSqlprm(string[] arr)
        {
            var values = Enumerable.Range(0, 8).Select(i => (object)(i < arr.Length ? arr[i] : null)).ToArray();
            return Execute("UPDATE Prm SET c1 = @p1, c2 = @p2, c3 = @p3, c4 = @p4, c5 = @p5, c6 = @p6, c7 = @p7 WHERE c0 = @p0", values);
        }

        /// <summary>Adds a sheet row (its first eight columns).</summary>
        public int insertToSqlprm(DataRow row)
        {
            var values = Enumerable.Range(0, 8).Select(i => (object)(i < row.Table.Columns.Count ? row[i]?.ToString() : null)).ToArray();
            return Execute("INSERT INTO Prm (c0, c1, c2, c3, c4, c5, c6, c7) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)", values);
        }

        /// <summary>The values read, one a row in the table's order.</summary>
        public int updateValueToSqlprm(string[] arr)
        {
            DataTable ids = Query("SELECT rowid FROM Prm ORDER BY rowid");
            int n = 0;
            for (int i = 0; i < ids.Rows.Count && i < arr.Length; i++)
                n += Execute("UPDATE Prm SET value = @p0 WHERE rowid = @p1", arr[i], ids.Rows[i][0]);
            return n;
        }

        // ---- plumbing ----

        static string Now() => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

        static string ThisYear() => new DateTime(DateTime.Now.Year, 1, 1).ToString("yyyy-MM");

        static DateTime Parse(string text) => DateTime.TryParse(text, out DateTime d) ? d : DateTime.Now;

        private static SQLiteConnection Open()
        {
            var connection = new SQLiteConnection("Data Source=" + DbPath);
            connection.Open();
            return connection;
        }

        private static SQLiteCommand Command(SQLiteConnection connection, string sql, object[] values)
        {
            var command = new SQLiteCommand(sql, connection);
            for (int i = 0; i < values.Length; i++)
                command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
            return command;
        }

        private static int Execute(string sql, params object[] values)
        {
            using (var connection = Open())
            using (var command = Command(connection, sql, values))
                return command.ExecuteNonQuery();
        }

        private static DataTable Query(string sql, params object[] values)
        {
            using (var connection = Open())
            using (var command = Command(connection, sql, values))
            using (var reader = command.ExecuteReader())
            {
                DataTable table = new DataTable();
                table.Load(reader);
                return table;
            }
        }
    }
}
