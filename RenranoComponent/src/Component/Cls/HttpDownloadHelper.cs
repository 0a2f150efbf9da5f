/*
 * Static download helpers sharing one HttpClient: one saves the body of a URL to a local file, the
 * other only checks that a GET returns a 2xx status. Both turn every failure into false rather
 * than throwing.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Renrano.Component.Cls
{
    public static class HttpDownloadHelper
    {
        /// <summary>
        /// One client serves all calls so connections are reused; it keeps HttpClient's default
        /// timeout.
        /// </summary>
        private static readonly HttpClient httpClient = new HttpClient();

        /// <summary>
        /// 下载文件到指定路径
        /// </summary>
        /// <param name="url">下载链接</param>
        /// <param name="localFilePath">本地保存路径（包括文件名和扩展名）</param>
        /// <returns>下载成功或失败</returns>
        public static async Task<bool> DownloadFileAsync(string url, string localFilePath)
        {
            try
            {
                // 发送 HTTP 请求
                using (var response = await httpClient.GetAsync(url))
                {
                    // A non-2xx status throws here and becomes false in the catch; otherwise the
                    // whole body is read into memory and WriteAllBytes overwrites any file already
                    // at localFilePath.
                    response.EnsureSuccessStatusCode(); // 确保状态码为成功 (2xx)
                  
                    // 下载文件内容
                    var fileBytes = await response.Content.ReadAsByteArrayAsync();
                    // 将文件保存到本地路径
                    System.IO.File.WriteAllBytes(localFilePath, fileBytes);

                    return true; // 下载成功
                }
            }
            catch (Exception)
            {
                return false; // 下载失败
            }
        }

        /// <summary>
        /// 判断链接文件是否存在
        /// </summary>
        /// <param name="url">下载链接</param>
        /// <returns>文件是否可访问</returns>
        public static async Task<bool> CanDownloadFileAsync(string url)
        {
            try
            {
                // 发送 HTTP 请求
                using (var response = await httpClient.GetAsync(url))
                {
                    // A full GET is sent, so the body is downloaded before the status is checked.
                    response.EnsureSuccessStatusCode(); // 确保状态码为成功 (2xx)

                    return true; // 成功
                }
            }
            catch (Exception)
            {
                return false; // 失败
            }
        }
    }
}
