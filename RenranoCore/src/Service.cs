using System;
using System.IO;

namespace Renrano.Core
{
    /// <summary>
    /// Where the program runs from and the INI settings it was started with.
    /// </summary>
    public static class Service
    {
        /// <summary>
        /// Folder of the program (Config/, Data/, Lang/ lie beside it).
        /// </summary>
        public static string ProgramDir { get; set; } = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');

        /// <summary>
        /// The user's desktop, where exported files go; the home folder when there is none.
        /// </summary>
        public static string ProgramDesktop { get; set; } = DesktopDir();

        /// <summary>
        /// The program folder with its bin subfolder.
        /// </summary>
        public static string ProgramDirWithBin => Path.Combine(ProgramDir, "bin");

        /// <summary>
        /// The INI settings file the program loaded; SystemSetting.Save writes through it.
        /// </summary>
        public static IIniConfig SettingConfig { get; set; }

        private static string DesktopDir()
        {
            string desktop = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            return string.IsNullOrEmpty(desktop) ? Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) : desktop;
        }
    }
}
