/*
 * Checks the communication log's day tables. Init opens the database and today's table, and AddSQL
 * queues entries that are written later in the background, so both tests poll until the rows or
 * shown lines appear. A day table that existed before Init for an older day is expected to be
 * dropped.
 */
using Renrano.SQLite;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace Tests.Core
{
    [Collection("Core")]
    public class CommunicationLogTests
    {
        [Fact]
        public void DailyTableFlushAndExpiry()
        {
            string db = Path.Combine(Path.GetTempPath(), "core-nlog-" + Path.GetRandomFileName(), "Nlog.db");
            var old = new HelperSQLite();
            Assert.True(old.Connection(db));
            // A table named for an old day, for the expiry to remove.
            old.ExecuteNonQuery("create table NL20000101 (InTime DATETIME);");

            var shown = new ConcurrentQueue<string>();
            var log = new CommunicationLog { ActionShowLog = s => shown.Enqueue(s) };
            string today = "NL" + DateTime.Now.ToString("yyyyMMdd");
            log.Init(db, today);
            for (int i = 0; i <= 100; i++)
                log.AddSQL("row" + i);

            var watch = Stopwatch.StartNew();
            // Waits up to 15 s until the last entry has been shown and the old table is gone,
            // because both the flush and the expiry run in the background.
            while (watch.Elapsed.TotalSeconds < 15 && (!shown.Contains("row100") || log.ExistTable("NL20000101")))
                Thread.Sleep(200);

            Assert.True(log.ExistTable(today));
            Assert.Contains("sVpv15", log.ColumnNames);
            Assert.False(log.ExistTable("NL20000101"));
            Assert.Contains("row100", shown);
            // 202 lines are shown for the 101 entries, twice their count.
            Assert.Equal(202, shown.Count);
        }

        /// <summary>A flushed batch of run-data records (as FrmRunData hands them on) is stored in the day's table: value i in column i; the search reads them a page at a time.</summary>
        [Fact]
        public void FlushStoresTheRecordsInTheDaysTable()
        {
            string db = Path.Combine(Path.GetTempPath(), "core-nlog-" + Path.GetRandomFileName(), "Nlog.db");
            string today = "NL" + DateTime.Now.ToString("yyyyMMdd");
            var log = new CommunicationLog();
            log.Init(db, today);
            for (int i = 0; i <= 100; i++)
                log.AddSQL(new List<string> { "2000-01-01 00:00:00", "1", "SN" + i });

            var read = new HelperSQLite();
            Assert.True(read.Connection(db));
            // Waits up to 15 s, because the batch is flushed in the background.
            Assert.True(SpinWait.SpinUntil(() => Convert.ToInt32(read.ExecuteScalar("select count(*) from " + today)) == 101, 15000));
            // The newest row with status '1' written today is the last one added.
            Assert.Equal("SN100", read.ExecuteScalar("select sSn from " + today + " where sAutoTestStatus = '1' and date(InTime) = date('now', 'localtime') order by rowid desc limit 1"));
            Assert.Equal(1, read.GetPageTable("select * from " + today, 100, 20, null, "").Rows.Count);   // FrmRunData's search: the page from row 100 (20 a page)
        }
    }
}
