/*
 * Checks the update check against an FTP server rooted in a temporary directory. The server's
 * AutoUpdateInfo.xml gives the newer version, and the shared VersionCheck instance reports it
 * through OnVersionChecked, which the tests format as new<current. When the server holds the usage
 * database, the running version is recorded in it. The handler is removed in finally because the
 * instance outlives each test.
 */
using FtpStandIn;
using Renrano.SQLite;
using System;
using System.IO;
using Xunit;

namespace Tests.Core
{
    [Collection("Core")]
    public class VersionCheckTests
    {
        [Fact]
        public void NewerServerVersionIsReportedAndUsageRecorded()
        {
            string root = Path.Combine(Path.GetTempPath(), "core-ftp-" + Path.GetRandomFileName());
            // A directory named D: under the root, so the URL path /D:/AutoUpdateDir maps onto it.
            string dir = Path.Combine(root, "D:", "AutoUpdateDir");
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "AutoUpdateInfo.xml"),
                "<AutoUpdateInfo><NewVersion>1.0.2</NewVersion><UpdateTime>2024-01-01</UpdateTime><FileList><string>Renrano.dll</string></FileList></AutoUpdateInfo>");
            var db = new HelperSQLite();
            db.Connection(Path.Combine(dir, "UserUsageVerDatabase.db3"));
            // The empty usage table that the check fills.
            db.ExecuteNonQuery("CREATE TABLE UserVersionRecords (UserId TEXT PRIMARY KEY, CurrentVersion TEXT NOT NULL, LastUpdated DATETIME NOT NULL)");

            using (var ftp = new FtpServer(root, 42117))
            {
                VersionTracker.UrlFtp = "ftp://127.0.0.1:42117/D:/AutoUpdateDir";
                string reported = null;
                Action<bool, string, string> onChecked = (ok, newVersion, current) => reported = newVersion + "<" + current;
                VersionCheck.Instance.OnVersionChecked += onChecked;
                try
                {
                    // Waits at most 30 s. If the event never fires, reported stays null and the
                    // assertion fails.
                    VersionCheck.Instance.CheckForUpdates("1.0.1", null).Wait(TimeSpan.FromSeconds(30));
                }
                finally
                {
                    VersionCheck.Instance.OnVersionChecked -= onChecked;
                }
                Assert.Equal("1.0.2<1.0.1", reported);
            }

            var uploaded = new HelperSQLite();
            uploaded.Connection(Path.Combine(dir, "UserUsageVerDatabase.db3"));
            // The usage database on the server now holds the running version.
            Assert.Equal("1.0.1", uploaded.GetSingle("select CurrentVersion from UserVersionRecords"));
        }

        /// <summary>Server 1.1.0 against a running 1.0.10 (a two-digit patch number) is a newer version.</summary>
        [Fact]
        public void NewerMinorVersionOverTwoDigitPatchIsReported()
        {
            Assert.Equal("1.1.0<1.0.10", ReportedBy("1.1.0", "1.0.10", true));
        }

        /// <summary>A server without the usage database still gets its newer version reported.</summary>
        [Fact]
        public void NewerVersionIsReportedWithoutTheUsageDatabase()
        {
            Assert.Equal("1.0.2<1.0.1", ReportedBy("1.0.2", "1.0.1", false));
        }

        /// <summary>
        /// Builds a fresh server directory holding the given version and, if asked, the usage
        /// table. It then runs one check and returns what the event reported, or null if it never
        /// fired.
        /// </summary>
        private static string ReportedBy(string serverVersion, string current, bool usageDb)
        {
            string root = Path.Combine(Path.GetTempPath(), "core-ftp-" + Path.GetRandomFileName());
            string dir = Path.Combine(root, "D:", "AutoUpdateDir");
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "AutoUpdateInfo.xml"),
                "<AutoUpdateInfo><NewVersion>" + serverVersion + "</NewVersion><UpdateTime>2024-01-01</UpdateTime><FileList><string>Renrano.dll</string></FileList></AutoUpdateInfo>");
            if (usageDb)
            {
                var db = new HelperSQLite();
                db.Connection(Path.Combine(dir, "UserUsageVerDatabase.db3"));
                db.ExecuteNonQuery("CREATE TABLE UserVersionRecords (UserId TEXT PRIMARY KEY, CurrentVersion TEXT NOT NULL, LastUpdated DATETIME NOT NULL)");
            }

            // Port 0 lets the server take a free port, which ftp.Port gives back for the URL.
            using (var ftp = new FtpServer(root, 0))
            {
                VersionTracker.UrlFtp = "ftp://127.0.0.1:" + ftp.Port + "/D:/AutoUpdateDir";
                string reported = null;
                Action<bool, string, string> onChecked = (ok, newVersion, cur) => reported = newVersion + "<" + cur;
                VersionCheck.Instance.OnVersionChecked += onChecked;
                try
                {
                    VersionCheck.Instance.CheckForUpdates(current, null).Wait(TimeSpan.FromSeconds(30));
                }
                finally
                {
                    VersionCheck.Instance.OnVersionChecked -= onChecked;
                }
                return reported;
            }
        }
    }
}
