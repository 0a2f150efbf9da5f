/*
 * Keeps a shared SQLite file on an FTP server that records the version each machine user last
 * reported. UpdateUserVersion builds an id from the user name and the first local IPv4 address,
 * downloads the file into the temp folder, inserts or updates that id's row, and uploads the whole
 * file back. DownloadDatabase must run first, because it sets localDbPath, which RecordUserVersion
 * and UploadDatabase then use. The static FTP address and credentials are read once from system
 * settings, and VersionCheck uses them too.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using System.Xml.Serialization;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.Net.Sockets;

public class VersionTracker
{
    /// <summary>
    /// Each static is set once, when the type is first used; a null setting falls back to the
    /// built-in literal, while an empty string is kept.
    /// </summary>
    public static string UrlFtp = Renrano.DuiHelpers.DuiHelperSetting.GetSystemSetting("UrlFtp") ?? "ftp://203.0.113.10/D:/AutoUpdateDir";
    public static string FtpUser = Renrano.DuiHelpers.DuiHelperSetting.GetSystemSetting("FtpUser") ?? "<ftp-user>";
    public static string FtpPassword = Renrano.DuiHelpers.DuiHelperSetting.GetSystemSetting("FtpPassword") ?? "<ftp-password>";
    private string ftpUrl;
    /// <summary>
    /// UpdateUserVersion never reads the constructor value, because DownloadDatabase overwrites
    /// this field before RecordUserVersion and UploadDatabase run.
    /// </summary>
    private string localDbPath;
    // 构造函数初始化
    public VersionTracker(string ftpUrl, string localDbPath)
    {
        this.ftpUrl = ftpUrl;
        this.localDbPath = localDbPath;
    }

    // 获取本机IP地址的方法
    private static string GetLocalIPAddress()
    {
        // Addresses are checked in the order the resolver returns them, and a host with only IPv6
        // addresses reaches the throw below.
        var host = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName());
        foreach (var ip in host.AddressList)
        {
            if (ip.AddressFamily == AddressFamily.InterNetwork) // 只获取IPv4地址
            {
                return ip.ToString(); // 返回第一个IPv4地址
            }
        }
        throw new Exception("未找到有效的IPv4地址"); // 如果没有找到，抛出异常
    }

    // 更新用户版本
    public async Task<bool> UpdateUserVersion(string updateInfo_NewVersion)
    {
        // 获取用户ID和IP
        string userId = Environment.UserName + "-[IP:" + GetLocalIPAddress() + "]";
        
        // 下载数据库副本
        await DownloadDatabase();

        // Only recording and upload sit inside this try, so an IP lookup or download failure
        // escapes as an exception rather than false.
        try
        {
            // 记录用户版本
            await RecordUserVersion(userId, updateInfo_NewVersion);

            // 上传数据库副本
            await UploadDatabase();
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    // 下载数据库的方法
    private async Task DownloadDatabase()
    {
        // 数据库文件名
        string dbFileName = "UserUsageVerDatabase.db3";
        
        // 本地临时路径
        string localFilePath = Path.Combine(Path.GetTempPath(), dbFileName);

        var request = (FtpWebRequest)WebRequest.Create(ftpUrl + "/" + dbFileName);
        request.Method = WebRequestMethods.Ftp.DownloadFile;
        request.Credentials = new NetworkCredential(FtpUser, FtpPassword);

        // The local file is opened only after the server responds, so a failed request leaves any
        // earlier temp copy untouched; on success FileMode.Create overwrites it.
        using (var response = (FtpWebResponse)await request.GetResponseAsync())
        using (var responseStream = response.GetResponseStream())
        using (var fileStream = new FileStream(localFilePath, FileMode.Create))
        {
            await responseStream.CopyToAsync(fileStream);
        }

        // 更新本地数据库路径
        localDbPath = localFilePath;
    }


    // 上传数据库的方法
    private async Task UploadDatabase()
    {
        // 数据库文件名
        string dbFileName = "UserUsageVerDatabase.db3";

        var request = (FtpWebRequest)WebRequest.Create(ftpUrl + "/" + dbFileName);
        // UploadFile replaces the remote file with the whole local copy, so the server keeps
        // whichever client's upload lands last.
        request.Method = WebRequestMethods.Ftp.UploadFile;
        request.Credentials = new NetworkCredential(FtpUser, FtpPassword);

        // FileMode.Open needs the file downloaded earlier, and it is opened before the request
        // stream, so a missing file throws before any upload starts.
        using (FileStream fileStream = new FileStream(this.localDbPath, FileMode.Open))
        using (Stream requestStream = await request.GetRequestStreamAsync())
        {
            await fileStream.CopyToAsync(requestStream);
        }
    }

    // 创建版本追踪器数据库
    public void CreateDatabase()
    {
        // This relative path resolves against the working directory, not the temp folder
        // DownloadDatabase writes to.
        string dbPath = "UserUsageVerDatabase.db3";

        // 如果数据库文件不存在，则创建
        if (!File.Exists(dbPath))
        {
            SQLiteConnection.CreateFile(dbPath);
            Debug.WriteLine("数据库文件已创建。");
        }

        using (var connection = new SQLiteConnection($"Data Source={dbPath};Version=3;"))
        {
            connection.Open();

            // 创建表的SQL语句
            string createTableQuery = @"
          CREATE TABLE IF NOT EXISTS UserVersionRecords (
              UserId TEXT PRIMARY KEY,
              CurrentVersion TEXT NOT NULL,
              LastUpdated DATETIME NOT NULL
          )";

            using (var command = new SQLiteCommand(createTableQuery, connection))
            {
                // IF NOT EXISTS makes repeated calls harmless, and UserId as primary key allows
                // one row per id.
                command.ExecuteNonQuery();
                Debug.WriteLine("UserVersionRecords 表已创建。");
            }
        }
    }

    // 记录用户版本信息
    private async Task RecordUserVersion(string userId, string currentVersion)
    {
        // Opens the temp copy that DownloadDatabase set, so the table must already exist in that
        // downloaded file.
        using (var connection = new SQLiteConnection($"Data Source={localDbPath};Version=3;")) // 使用SQLite连接
        {
            await connection.OpenAsync();

            // 检查用户是否已有记录
            string checkQuery = "SELECT COUNT(*) FROM UserVersionRecords WHERE UserId = @UserId";
            using (var checkCommand = new SQLiteCommand(checkQuery, connection))
            {
                checkCommand.Parameters.AddWithValue("@UserId", userId);
                int count = Convert.ToInt32(await checkCommand.ExecuteScalarAsync());

                // If the table came from CreateDatabase, UserId is its primary key and the count
                // is 0 or 1, so a first report inserts and later ones update.
                if (count == 0)
                {
                    // 添加新用户的记录
                    string insertQuery = "INSERT INTO UserVersionRecords (UserId, CurrentVersion, LastUpdated) VALUES (@UserId, @CurrentVersion, @LastUpdated)";
                    using (var insertCommand = new SQLiteCommand(insertQuery, connection))
                    {
                        insertCommand.Parameters.AddWithValue("@UserId", userId);
                        insertCommand.Parameters.AddWithValue("@CurrentVersion", currentVersion);
                        insertCommand.Parameters.AddWithValue("@LastUpdated", DateTime.Now);
                        await insertCommand.ExecuteNonQueryAsync();
                    }
                }
                else
                {
                    // 更新现有用户的版本
                    string updateQuery = "UPDATE UserVersionRecords SET CurrentVersion = @CurrentVersion, LastUpdated = @LastUpdated WHERE UserId = @UserId";
                    using (var updateCommand = new SQLiteCommand(updateQuery, connection))
                    {
                        updateCommand.Parameters.AddWithValue("@UserId", userId);
                        updateCommand.Parameters.AddWithValue("@CurrentVersion", currentVersion);
                        updateCommand.Parameters.AddWithValue("@LastUpdated", DateTime.Now);
                        await updateCommand.ExecuteNonQueryAsync();
                    }
                }
            }
        }
    }

    // 解析XML获取版本
    private VersionCheck.AutoUpdateInfo ParseVersionFromXml(string xmlData)
    {
        if (string.IsNullOrEmpty(xmlData))
        {
            throw new ArgumentException("XML字符串不能为空或空白", nameof(xmlData));
        }

        XmlSerializer serializer = new XmlSerializer(typeof(VersionCheck.AutoUpdateInfo));

        using (StringReader reader = new StringReader(xmlData))
        {
            return (VersionCheck.AutoUpdateInfo)serializer.Deserialize(reader);
        }
    }


}
