/*
 * Keeps a process-wide copy of a serial port name and baud rate. The values are read once from an
 * INI-formatted file when the single instance is created and written back by SaveSettings. Callers
 * reach the instance through Instance and read the cached values with GetSettings.
 */
using IniParser;
using IniParser.Model;
using System.IO;
namespace Renrano.ForWinform
{
    public class SettingsManager
    {
        /// <summary>
        /// Created by the static initializer, so LoadSettings runs the first time the class is
        /// used.
        /// </summary>
        private static readonly SettingsManager _instance = new SettingsManager();
        private static readonly object _lock = new object();

        private Settings _settings;
        /// <summary>
        /// This is a relative path, so it resolves against the process's current directory; its
        /// content is parsed as INI.
        /// </summary>
        string _filePath = "SystemSetting.bat";
        private SettingsManager()
        {
            LoadSettings();
        }

        public static SettingsManager Instance
        {
            get
            {
                lock (_lock)
                {
                    return _instance;
                }
            }
        }

        private void LoadSettings()
        {
            if (File.Exists(_filePath))
            {
                FileIniDataParser parser = new FileIniDataParser();
                IniData data = parser.ReadFile(_filePath);
                // If the file exists but lacks a COMPort key, _settings stays null and GetSettings
                // returns null; BaudRate is read only together with COMPort.
                if (data["Settings"].ContainsKey("COMPort"))
                {
                    _settings = new Settings
                    {
                        COMPort = data["Settings"]["COMPort"],
                        BaudRate = data["Settings"]["BaudRate"]
                    };
                }
            }
            else
            {
                // With no file, the port is an empty string and BaudRate stays null until
                // SaveSettings is called.
                _settings = new Settings
                {
                    COMPort = string.Empty,
                };
            }
        }

        public void SaveSettings(Settings settings)
        {
            // The passed object becomes the cached one, so later changes to it show through
            // GetSettings.
            _settings = settings;

            FileIniDataParser parser = new FileIniDataParser();
            IniData data;

            // Reading the existing file first keeps its other sections and keys when it is written
            // back; only the two keys below are replaced.
            if (File.Exists(_filePath))
            {
                data = parser.ReadFile(_filePath);
            }
            else
            {
                data = new IniData();
            }

            // 确保节存在
            if (!data.Sections.ContainsSection("Settings"))
            {
                data.Sections.AddSection("Settings");
            }

            // 写入数据到特定的键
            data["Settings"]["COMPort"] = _settings.COMPort;
            data["Settings"]["BaudRate"] = _settings.BaudRate;

            // 写入文件
            parser.WriteFile(_filePath, data);
        }

        public Settings GetSettings()
        {
            return _settings;
        }
    }

    public class Settings
    {
        public string COMPort { get; set; }
        public string BaudRate { get; set; }
    }
}
