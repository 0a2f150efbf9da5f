using System;

namespace Renrano.DuiHelpers
{
    public static class DuiHelperOS
    {
        public static string GetOSVersion()
        {
            return Environment.OSVersion.VersionString + (Environment.Is64BitOperatingSystem ? " 64-bit" : " 32-bit");
        }

        /// <summary>
        /// The system's date and time as text, e.g. "2024-01-31 13:05:09".
        /// </summary>
        public static string GetSystemDateTime()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }
}
