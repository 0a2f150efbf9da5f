/*
 * Tests two settings stores. DuiHelperSetting is static: it writes to SettingFilePath and caches
 * in SettingDs, and clearing SettingDs makes the next call read the file again. SystemSetting is
 * ini-backed and reached through Service.SettingConfig. Each test points the path at a fresh
 * temporary file, and Dispose then restores the shared path and clears the cache so other classes
 * reload their own settings.
 */
using Renrano.Core;
using Renrano.DuiHelpers;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Tests.Core
{
    [Collection("Core")]
    public class SettingsTests : System.IDisposable
    {
        // the store's file as the other classes have it, put back after each test (they read its Langs group)
        private readonly string settingFile = DuiHelperSetting.SettingFilePath;

        /// <summary>
        /// Runs after every test, because xUnit makes a new instance for each test.
        /// </summary>
        public void Dispose()
        {
            DuiHelperSetting.SettingFilePath = settingFile;
            DuiHelperSetting.SettingDs = null;
        }

        [Fact]
        public void SettingStoreSavesAndReloads()
        {
            string file = Path.Combine(Path.GetTempPath(), "core-setting-" + Path.GetRandomFileName() + ".dat");
            DuiHelperSetting.SettingFilePath = file;
            // Cleared so the groups below start from the new file and not from the cache.
            DuiHelperSetting.SettingDs = null;
            DuiHelperSetting.AddDataType("Langs", new List<ModelSetting> { new ModelSetting("Language", "EN") });
            DuiHelperSetting.SetSystemSetting("Port", "COM3");

            // Dropping the cache makes LoadSetting read back what AddDataType and SetSystemSetting
            // saved.
            DuiHelperSetting.SettingDs = null;
            Assert.True(DuiHelperSetting.LoadSetting());
            Assert.Equal("EN", DuiHelperSetting.GetDataType("Langs").Find(m => m.Key == "Language").Value);
            Assert.Equal("COM3", DuiHelperSetting.GetSystemSetting("Port"));
        }

        [Fact]
        public void UpdatingAnEntryLeavesOneWithTheSameValueAlone()
        {
            DuiHelperSetting.SettingFilePath = Path.Combine(Path.GetTempPath(), "core-setting-" + Path.GetRandomFileName() + ".dat");
            DuiHelperSetting.SettingDs = null;
            DuiHelperSetting.AddDataType("Langs", new List<ModelSetting> { new ModelSetting("Language", "EN"), new ModelSetting("defaultSelect", "A") });
            // The update finds its entry by key. defaultSelect changes to EN, while Language,
            // which already holds EN, stays as it was.
            Assert.True(DuiHelperSetting.UpdateDataTypeItem("Langs", new ModelSetting("defaultSelect", "EN")));
            var langs = DuiHelperSetting.GetDataType("Langs");
            Assert.Equal("EN", langs.Find(m => m.Key == "Language").Value);
            Assert.Equal("EN", langs.Find(m => m.Key == "defaultSelect").Value);
        }

        [Fact]
        public void MissingKeyAndGroupGiveNull()
        {
            DuiHelperSetting.SettingFilePath = Path.Combine(Path.GetTempPath(), "core-none-" + Path.GetRandomFileName() + ".dat");
            DuiHelperSetting.SettingDs = null;
            // A random key, so no earlier test can have stored it.
            Assert.Null(DuiHelperSetting.GetSystemSetting("NoSuchKey-" + Path.GetRandomFileName()));
            Assert.Null(DuiHelperSetting.GetDataType("NoSuchGroup"));
        }

        [Fact]
        public void IniSettingsLoadAndSave()
        {
            string ini = Path.Combine(Path.GetTempPath(), "core-" + Path.GetRandomFileName() + ".ini");
            File.WriteAllText(ini, "[SystemSetting]\nModules=N6500\nSampleFlowMultiple=25\n");
            var config = new IniConfig();
            // SystemSetting.Default reads and saves through this config, so it is set before
            // loading.
            Service.SettingConfig = config;
            Assert.True(config.LoadIniFile(ini).ISuccess);
            Assert.Equal("N6500", SystemSetting.Default.Modules);
            Assert.Equal(25, SystemSetting.Default.SampleFlowMultiple);

            SystemSetting.Default.Modules = "N2208";
            // Save writes the changed value back into the same ini file.
            Assert.True(SystemSetting.Default.Save());
            Assert.Contains("Modules=N2208", File.ReadAllText(ini));
            Assert.Equal("N2208", config.IniRead("SystemSetting", "Modules"));
            // A missing file gives an unsuccessful result rather than an exception.
            Assert.False(new IniConfig().LoadIniFile(ini + ".missing").ISuccess);
        }
    }
}
