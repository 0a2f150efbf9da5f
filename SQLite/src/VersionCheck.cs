/*
 * Fetches an update descriptor XML over FTP, deserializes it into AutoUpdateInfo, reports this
 * client's version to a shared usage database, and then compares the server version with the
 * caller's. Both public check methods keep the same order: fetch the server info, run the tracker
 * with its exceptions swallowed, then raise OnVersionChecked if the server is newer. Every step
 * sits inside a catch-all, so callers never see an exception and just get no callback.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting.Lifetime;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Xml.Serialization;
using static VersionCheck;

public class VersionCheck
{
    public static readonly VersionCheck Instance = new VersionCheck();

    public class AutoUpdateInfo
    {
        public string NewVersion { get; set; }
        public string UpdateTime { get; set; }
        public string UpdateContent { get; set; }
        public List<string> FileList { get; set; }
    }

    /// <summary>
    /// Receives false, the server version and the current version, in that order, and fires only
    /// when the server version compares as newer.
    /// </summary>
    public Action<bool, string, string> OnVersionChecked;
    private static string url
    {
        get { return VersionTracker.UrlFtp + "/AutoUpdateInfo.xml"; }
    }

    public async Task CheckForUpdates(string curVersion, System.Action<string> ShowWarningNotifier)
    {
        try
        {
            string currentVersion = curVersion;

            // If the fetch fails this is null, and reading NewVersion below throws into the outer
            // catch, so no callback is raised.
            AutoUpdateInfo serverVersioModel = await this.GetServerVersion();

            string ftpUrl = VersionTracker.UrlFtp;
            string localDbPath = Path.Combine(Path.GetTempPath(), "UserUsageVerDatabase.db");
            try
            {
                VersionTracker versionTracker = new VersionTracker(ftpUrl, localDbPath);
                // Tracker failures, such as no IPv4 address or a missing remote database, land in
                // the empty catch, so the comparison below still runs.
                bool IsOk = await versionTracker.UpdateUserVersion(curVersion);

                Debug.WriteLine(IsOk);
            }
            catch (Exception)
            {
            }

            // Under Version parsing a newer server gives exactly 1, so >= 1 means an update
            // exists.
            if (serverVersioModel.NewVersion != null && GetVersionDifference(currentVersion, serverVersioModel.NewVersion) >= 1)
            {
                OnVersionChecked?.Invoke(false, serverVersioModel.NewVersion, currentVersion);
            }
        }
        catch (Exception ex)
        {
        }
    }

    public async Task CheckForUpdatesVersions(string curVersion)
    {
        try
        {
            string currentVersion = curVersion;

            AutoUpdateInfo serverVersioModel = await this.GetServerVersion();

            string ftpUrl = VersionTracker.UrlFtp;
            string localDbPath = Path.Combine(Path.GetTempPath(), "UserUsageVerDatabase.db");

            try
            {
                UpdateVersionTrackerLogger versionTracker = new UpdateVersionTrackerLogger(ftpUrl, localDbPath);
                bool IsOk = await versionTracker.UpdateUserVersion(curVersion);
            }
            catch (Exception)
            {
            }

            if (serverVersioModel.NewVersion != null && GetVersionDifference(currentVersion, serverVersioModel.NewVersion) >= 1)
            {
                OnVersionChecked?.Invoke(false, serverVersioModel.NewVersion, currentVersion);
            }
        }
        catch (Exception ex)
        {
        }
    }

    // 获取服务端的版本信息
    private async Task<AutoUpdateInfo> GetServerVersion()
    {
        string ftpUrl = url;
        var request = (FtpWebRequest)WebRequest.Create(ftpUrl);
        request.Method = WebRequestMethods.Ftp.DownloadFile;
        request.Credentials = new NetworkCredential(VersionTracker.FtpUser, VersionTracker.FtpPassword);

        // Any exception from the request, the read or the XML parse is caught below and becomes a
        // null result.
        try
        {
            using (var response = (FtpWebResponse)await request.GetResponseAsync())
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                string responseText = await reader.ReadToEndAsync();

                return ParseVersionFromXml(responseText);
            }
        }
        catch (Exception ex)
        {
            return null;
        }
    }

    private AutoUpdateInfo ParseVersionFromXml(string xmlString)
    {
        if (string.IsNullOrEmpty(xmlString))
        {
            throw new ArgumentException("XML字符串不能为空或空白", nameof(xmlString));
        }

        // The type carries no root attribute, so the XML root element must be named AutoUpdateInfo
        // or Deserialize throws.
        XmlSerializer serializer = new XmlSerializer(typeof(AutoUpdateInfo));

        using (StringReader reader = new StringReader(xmlString))
        {
            return (AutoUpdateInfo)serializer.Deserialize(reader);
        }
    }

    private int GetVersionDifference(string current, string server)
    {
        if (Version.TryParse(current, out Version currentVersion) &&
            Version.TryParse(server, out Version serverVersion))
        {
            return serverVersion.CompareTo(currentVersion);
        }

        // 无法按版本号解析时，去掉点号后按数值比较（例如："1.0.0.98" 变为 "10098"）
        string cleanCurrent = current.Replace(".", "");
        string cleanServer = server.Replace(".", "");

        // 转换为数值比较
        if (double.TryParse(cleanCurrent, out double currentVer) &&
            double.TryParse(cleanServer, out double serverVer))
        {
            return (int)(serverVer - currentVer);
        }
        // If either side still fails to parse as a number, the result is 0, which reads as no
        // update.
        return 0;
    }
}
