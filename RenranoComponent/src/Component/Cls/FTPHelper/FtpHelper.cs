/*
 * Moves one file from an FTP server to a local path by sending two requests to the same URI with
 * the stored credentials: a download, then a delete. It returns true only when both requests
 * succeed, and it reports outcomes on the console rather than throwing.
 */
using System;
using System.IO;
using System.Net;

namespace Renrano.Component.Cls.FTPHelper
{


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
        /// 将远程 FTP 文件下载到本地并删除远程文件
        /// </summary>
        /// <param name="remoteFilePath">FTP 上的文件路径</param>
        /// <param name="localFilePath">下载到本地的路径</param>
        /// <returns>下载是否成功</returns>
        public bool DownloadAndDeleteFile(string remoteFilePath, string localFilePath)
        {
            // A failed download skips the delete, so the remote file is kept. A failed delete
            // after a good download leaves the local copy in place but still returns false.
            try
            {
                // 创建 FTP 下载请求
                FtpWebRequest request = (FtpWebRequest)WebRequest.Create(remoteFilePath ?? "");
                request.Credentials = new NetworkCredential(ftpUser, ftpPassword);
                request.Method = WebRequestMethods.Ftp.DownloadFile;

                // 获取 FTP 响应
                using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
                {
                    using (Stream remoteStream = response.GetResponseStream())
                    {
                        // FileMode.Create overwrites an existing local file with the same name.
                        using (FileStream localStream = new FileStream(localFilePath, FileMode.Create))
                        {
                            byte[] bytes = new byte[1024];
                            int bytesRead;
                            // 从远程流读取到本地
                            while ((bytesRead = remoteStream.Read(bytes, 0, bytes.Length)) > 0)
                            {
                                localStream.Write(bytes, 0, bytesRead);
                            }
                        }
                    }
                }

                // 删除远程 FTP 文件
                request = (FtpWebRequest)WebRequest.Create(remoteFilePath ?? "");
                request.Credentials = new NetworkCredential(ftpUser, ftpPassword);
                request.Method = WebRequestMethods.Ftp.DeleteFile;

                // 获取 FTP 删除文件的响应
                using (FtpWebResponse deleteResponse = (FtpWebResponse)request.GetResponse())
                {
                    Console.WriteLine($"文件 {remoteFilePath} 已成功删除，状态码: {deleteResponse.StatusCode}");
                }

                return true;
            }
            catch (WebException ex)
            {
                FtpWebResponse response = ex.Response as FtpWebResponse;
                // FTP status 550 maps to ActionNotTakenFileUnavailable and is reported as a
                // missing remote file. Every other WebException gets a generic message.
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
}
