/*
 * Downloads one file from an FTP server to a local path and then deletes the remote copy. The
 * outcome comes back as a bool and console text, not as exceptions. The stored user and password
 * go on both requests, and each request is built from the full remote URL.
 */
using System;
using System.Net;
using System.IO;

public class FtpHelper
{
    private string ftpServer;
    private string ftpUser;
    private string ftpPassword;

    public FtpHelper(string server, string user, string password)
    {
        ftpServer = server;
        ftpUser = user;
        ftpPassword = password;
    }

    /// <summary>
    /// Returns true only when both the download and the delete succeed. If the download fails, the
    /// delete is skipped and the remote file stays.
    /// </summary>
    public bool DownloadAndDeleteFile(string remoteFilePath, string localFilePath)
    {
        try
        {
            // 下载文件
            FtpWebRequest downloadRequest = (FtpWebRequest)WebRequest.Create(remoteFilePath);
            downloadRequest.Credentials = new NetworkCredential(ftpUser, ftpPassword);
            downloadRequest.Method = WebRequestMethods.Ftp.DownloadFile;

            // FileMode.Create replaces any existing local file. A transfer that fails midway
            // leaves the bytes written so far.
            using (FtpWebResponse downloadResponse = (FtpWebResponse)downloadRequest.GetResponse())
            using (Stream ftpStream = downloadResponse.GetResponseStream())
            using (Stream fileStream = new FileStream(localFilePath, FileMode.Create))
            {
                byte[] buffer = new byte[1024];
                int bytesRead;

                // Read may return fewer bytes than asked. A 2500-byte file is written as 1024,
                // 1024 and 452 bytes, and then a 0 ends the loop.
                while ((bytesRead = ftpStream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    fileStream.Write(buffer, 0, bytesRead);
                }
            }

            // 删除文件
            FtpWebRequest deleteRequest = (FtpWebRequest)WebRequest.Create(remoteFilePath);
            deleteRequest.Credentials = new NetworkCredential(ftpUser, ftpPassword);
            deleteRequest.Method = WebRequestMethods.Ftp.DeleteFile;

            using (FtpWebResponse deleteResponse = (FtpWebResponse)deleteRequest.GetResponse())
            {
                Console.WriteLine($"文件 {remoteFilePath} 已成功删除，状态码: {deleteResponse.StatusCode}");
            }

            return true;
        }
        catch (WebException ex)
        {
            FtpWebResponse response = ex.Response as FtpWebResponse;
            if (response != null && response.StatusCode == FtpStatusCode.ActionNotTakenFileUnavailable)
            {
                Console.WriteLine($"文件 {remoteFilePath} 不存在于 FTP 服务器上。");
            }
            else
            {
                Console.WriteLine($"发生错误: {ex.Message}");
            }
            return false;
        }
        catch (Exception ex)
        {
            Console.WriteLine($"发生未知错误: {ex.Message}");
            return false;
        }
    }
}
