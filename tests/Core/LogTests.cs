/*
 * Checks that error entries and plain log entries each go to the file their LogType picks. A fresh
 * GUID mark separates this run's lines from older ones in the shared files.
 */
using Renrano.DuiHelpers;
using System;
using System.IO;
using Xunit;

namespace Tests.Core
{
    [Collection("Core")]
    public class LogTests
    {
        [Fact]
        public void EntriesGoToTheFileOfTheirType()
        {
            string mark = Guid.NewGuid().ToString("N");
            new InvalidOperationException("boom " + mark).WriteErrorLog(LogType.Monitor);
            DuiHelperLog.WriteLog("note " + mark);

            string errors = File.ReadAllText(DuiHelperLog.GetLogFile(LogType.Monitor));
            Assert.Contains("InvalidOperationException: boom " + mark, errors);
            Assert.Contains("note " + mark, File.ReadAllText(DuiHelperLog.GetLogFile(LogType.Log)));
        }
    }
}
