/*
 * Keeps one device configuration in static state: a SharpConfig configuration holding a
 * "SystemSetting" section, and a CurrentDeviceClass object mapped from that section.
 * GetConfigFileModel loads the file on its first call and caches the result; if no file exists, it
 * builds defaults and saves them instead. The update methods change a key only if it already
 * exists in the section, then remap the cached object and rewrite the whole file. GetAConfig, the
 * updates and SaveAConfig all rely on Currentcfg, which is set only once GetConfigFileModel has
 * run.
 */
using System;
using SharpConfig;
namespace Renrano.Component.Cls
{
    public static class ConfigFileModify
    {
        private static string path = Renrano.Core.Service.ProgramDir + "\\Config\\SystemSetting.bat";
        private static CurrentDeviceClass CurrentDevice { get; set; }
        private static SharpConfig.Configuration Currentcfg { get; set; }
        public static CurrentDeviceClass GetConfigFileModel()
        {
            // Loads only once; later calls return the cached object even if the file on disk has
            // changed since.
            if (CurrentDevice == null)
            {
                var obj = ConfigObjectsFromSections(path);
                // Null here means the file was missing or loading gave no configuration, so
                // defaults are written and saved.
                if (obj == null)
                    obj = CreateAConfig();
                CurrentDevice = obj;
            }
            return CurrentDevice;
        }
        private static CurrentDeviceClass CreateAConfig()
        {
            // 创建配置
            SharpConfig.Configuration cfg = new SharpConfig.Configuration();
            // 不解析行内注释 // # 例如:Key = Value	#include comment 这部分将被忽略
            SharpConfig.Configuration.IgnoreInlineComments = true;
            // 写入域,字段和值
            cfg["SystemSetting"]["Language"].StringValue = "CN";
            // Only these four keys are written, so on a fresh file, updates to any other property
            // name fail the Contains check.
            cfg["SystemSetting"]["DeviceName"].StringValue = "TL-X";
            cfg["SystemSetting"]["InsertSQLCount"].StringValue = "20";
            cfg["SystemSetting"]["currentSafetyParameterNameModel"].StringValue = "None";
            // Must be set before SaveAConfig, which writes Currentcfg and not the local cfg.
            Currentcfg = cfg;
            var Model = cfg["SystemSetting"].ToObject<CurrentDeviceClass>();
            SaveAConfig();
            return Model;
        }
        public static bool UpdateAConfig(string propertyName, string value)
        {
            var flag = false;
            try
            {
                // Unknown names are never added to the section; they just leave the result false,
                // as does any exception thrown while setting or saving.
                if (Currentcfg != null && Currentcfg["SystemSetting"].Contains(propertyName))
                {
                    Currentcfg["SystemSetting"][propertyName].StringValue = value;
                    // The whole object is remapped from the stored strings, so setting
                    // "InsertSQLCount" to "50" makes InsertSQLCount the int 50.
                    CurrentDevice = Currentcfg["SystemSetting"].ToObject<CurrentDeviceClass>();
                    SaveAConfig();
                    flag = true;
                }
            }
            catch (Exception ex)
            { }
            return flag;
        }
        /// <summary>
        /// Works like UpdateAConfig, but exceptions propagate and it returns the cached object,
        /// which is unchanged if the key is missing and null if nothing was loaded yet.
        /// </summary>
        public static CurrentDeviceClass UpdateAConfigSystem(string propertyName, string value)
        {
            var flag = false;
            if (Currentcfg != null && Currentcfg["SystemSetting"].Contains(propertyName))
            {
                Currentcfg["SystemSetting"][propertyName].StringValue = value;
                CurrentDevice = Currentcfg["SystemSetting"].ToObject<CurrentDeviceClass>();
                SaveAConfig();
                flag = true;
            }
            return CurrentDevice;
        }
        public static string GetAConfig(string propertyName)
        {
            if (Currentcfg != null && Currentcfg["SystemSetting"].Contains(propertyName))
            {
                return Currentcfg["SystemSetting"][propertyName].StringValue;
            }
            // An empty string comes back both before any load and for a key that is not present.
            return "";
        }
        public static void SaveAConfig()
        {
            // Currentcfg is null until a load or CreateAConfig has run, and this call needs it
            // set.
            Currentcfg.SaveToFile(path);
        }

        private static CurrentDeviceClass ConfigObjectsFromSections(string Path)
        {
            if (!System.IO.File.Exists(Path))
                return null;
            // 不解析行内注释 // # 例如:Key = Value	#include comment 这部分将被忽略
            SharpConfig.Configuration.IgnoreInlineComments = true;
            // Comments above sections and settings are not parsed, so the next save writes the
            // file without them.
            SharpConfig.Configuration.IgnorePreComments = true;
            var cfg = SharpConfig.Configuration.LoadFromFile(Path);
            // Stored before the null check, so a later save rewrites exactly what was loaded.
            Currentcfg = cfg;
            if (cfg != null)
            {
                return cfg["SystemSetting"].ToObject<CurrentDeviceClass>();
            }
            else
            {
                return null;
            }
        }
    }
}
