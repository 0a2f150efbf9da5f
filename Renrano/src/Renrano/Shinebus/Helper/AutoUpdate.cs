// AutoUpdate: "check for updates" (help menu, toolStripMenuItem_checkVersion). Missing from the first
// commit; written from its caller and the files beside it: it reads AutoUpdateInfo.xml from the update
// server (VersionTracker.UrlFtp, the UrlFtp setting, as VersionCheck does), compares its NewVersion with
// the version the program shows (GetShinebusVersion), and when it is newer downloads the FileList files
// into AppConfig.Instance.TempPath\Update and keeps the new AutoUpdateInfo.xml there for the next start.
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using System.Xml.Serialization;
using ShineBus.Common;

namespace Renrano.Shinebus.Helper
{
    public class AutoUpdate
    {
        public AutoUpdate()
        {
            Task.Run(Check);
        }

        private static void Check()
        {
            try
            {
                string server = VersionTracker.UrlFtp.TrimEnd('/');
                string xml = Download(server + "/AutoUpdateInfo.xml");
                VersionCheck.AutoUpdateInfo info;
                using (var reader = new StringReader(xml))
                    info = (VersionCheck.AutoUpdateInfo)new XmlSerializer(typeof(VersionCheck.AutoUpdateInfo)).Deserialize(reader);
                string current = string.Empty;
                try { current = ShinebusHelperMainUI.GetShinebusVersion(); } catch (Exception) { }
                if (string.IsNullOrEmpty(info.NewVersion) || new Version(info.NewVersion) <= (Version.TryParse(current, out Version cur) ? cur : new Version(0, 0)))
                {
                    ShinebusHelpWin.ShowMessage("当前已是最新版本: " + current);
                    return;
                }
                string dir = Path.Combine(AppConfig.Instance.TempPath, "Update");
                Directory.CreateDirectory(dir);
                foreach (string file in info.FileList ?? new System.Collections.Generic.List<string>())
                {
                    using (var client = new WebClient { Credentials = Credentials })
                        client.DownloadFile(server + "/" + file, Path.Combine(dir, Path.GetFileName(file)));
                }
                File.WriteAllText(Path.Combine(AppConfig.Instance.TempPath, "AutoUpdateInfo.xml"), xml);
                ShinebusHelpWin.ShowMessage("新版本 " + info.NewVersion + " 已下载到 " + dir + "\r\n" + info.UpdateContent);
            }
            catch (Exception ex)
            {
                ShinebusHelpWin.ShowMessage("检查更新失败: " + ex.Message);
            }
        }

        private static ICredentials Credentials => new NetworkCredential("anonymous", "");

        private static string Download(string url)
        {
            using (var client = new WebClient { Credentials = Credentials, Encoding = System.Text.Encoding.UTF8 })
                return client.DownloadString(url);
        }
    }
}
