/*
 * Keeps one in-memory Settings object holding a serial port name and baud rate. It persists that
 * object as the Settings section of an INI file, read and written with IniParser. The single
 * instance comes from a static field initializer whose constructor loads the file once.
 * GetSettings then returns the held object, and SaveSettings replaces it and rewrites the file.
 * The file name is relative, so it resolves against the process's current directory.
 */
using IniParser;
using IniParser.Model;
using System.IO;

namespace Renrano.ForWinform
{
    public class SettingsManager
    {
        /// <summary>
        /// Created during type initialization, so LoadSettings runs once; the lock in Instance only
        /// guards returning this already-built reference.
        /// </summary>
        private static readonly SettingsManager _instance = new SettingsManager();
        private static readonly object _lock = new object();

        private Settings _settings;
        private string _filePath = "SystemSetting.bat";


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
            // There are three outcomes. A file with a COMPort key loads both values. A file
            // without that key leaves _settings null, so GetSettings returns null. No file gives a
            // Settings with an empty COMPort and a null BaudRate.
            if (File.Exists(_filePath))
            {
                FileIniDataParser parser = new FileIniDataParser();
                IniData data = parser.ReadFile(_filePath);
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
                _settings = new Settings();
                _settings.COMPort = string.Empty;
            }
        }
        /// <summary>
        /// 保存配置
        /// </summary>
        /// <param name="settings"></param>
        public void SaveSettings(Settings settings)
        {
            // The in-memory value is replaced before the file is written, so if writing throws,
            // GetSettings already returns the new object; a null argument throws at the first key
            // assignment.
            _settings = settings;
            FileIniDataParser parser = new FileIniDataParser();
            IniData data;
            if (File.Exists(_filePath))
            {
                // Reading the existing file first keeps any other sections and keys it holds when
                // it is rewritten.
                data = parser.ReadFile(_filePath);
            }
            else
            {
                data = new IniData();
            }

            if (!data.Sections.ContainsSection("Settings"))
            {
                data.Sections.AddSection("Settings");
            }

            data["Settings"]["COMPort"] = _settings.COMPort;
            data["Settings"]["BaudRate"] = _settings.BaudRate;

            parser.WriteFile(_filePath, data);
        }

        /// <summary>
        /// 查询配置
        /// </summary>
        public Settings GetSettings()
        {
            // Returns the stored reference, so changes a caller makes to it are seen by later
            // GetSettings calls even without SaveSettings.
            return _settings;
        }
    }

    /// <summary>
    /// Both values are kept as strings, exactly as they are read from and written to the INI file.
    /// </summary>
    public class Settings
    {
        public string COMPort { get; set; }
        public string BaudRate { get; set; }

        public Settings()
        {
        }
    }
}
