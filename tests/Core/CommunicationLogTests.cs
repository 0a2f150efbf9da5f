using Renrano.SQLite;
using System;
using System.Collections.Concurrent;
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
            old.ExecuteNonQuery("create table NL20000101 (InTime DATETIME);");

            var shown = new ConcurrentQueue<string>();
            var log = new CommunicationLog { ActionShowLog = s => shown.Enqueue(s) };
            string today = "NL" + DateTime.Now.ToString("yyyyMMdd");
            log.Init(db, today);
            for (int i = 0; i <= 100; i++)
                log.AddSQL("row" + i);

            var watch = Stopwatch.StartNew();
            while (watch.Elapsed.TotalSeconds < 15 && (!shown.Contains("row100") || log.ExistTable("NL20000101")))
                Thread.Sleep(200);

            Assert.True(log.ExistTable(today));
            Assert.Contains("sVpv15", log.ColumnNames);
            Assert.False(log.ExistTable("NL20000101"));
            Assert.Contains("row100", shown);
            Assert.Equal(202, shown.Count);
        }
    }
}
