// AppConfig, FileUtility and XmlUtility, which GetShinebusVersion uses to read the update
// information file (AutoUpdateInfo.xml) the updater keeps in its folder. Defined nowhere in
// the first commit; written from that caller.
using System;
using System.IO;
using System.Xml.Serialization;

namespace Renrano.Shinebus.Helper
{
    /// <summary>The program's update settings: where the update information is kept.</summary>
    public class AppConfig
    {
        public static AppConfig Instance { get; } = new AppConfig();

        /// <summary>The folder of the update information file: the program's folder, where it ships.</summary>
        public string TempPath { get; set; } = AppDomain.CurrentDomain.BaseDirectory;
    }

    public static class FileUtility
    {
        /// <summary>The whole text of a file.</summary>
        public static string ReadFile(string filePath)
        {
            return File.ReadAllText(filePath);
        }
    }

    public static class XmlUtility
    {
        /// <summary>An object of the given type read from its XML text.</summary>
        public static object Deserialize(Type type, string xml)
        {
            using (var reader = new StringReader(xml))
                return new XmlSerializer(type).Deserialize(reader);
        }
    }
}
