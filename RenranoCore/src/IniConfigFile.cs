/*
 * Parses an INI file into case-insensitive group and key maps, then copies matching values into
 * SystemSetting.Default by reflection. LoadIniFile stores the path and calls ReadFile. ReadFile
 * rebuilds the maps, and both IniRead overloads and ApplyTo read those maps. SaveIniFile writes
 * every read/write SystemSetting property under one header, then reads the file back so the maps
 * and the settings match what was written.
 */
using Renrano.Core.DataModel;
using Renrano.DuiHelpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace Renrano.Core
{
    /// <summary>
    /// The INI settings file: key=value lines, under [group] headers when it has groups. Reading it
    /// fills the SystemSetting properties of the same names; saving writes them back under
    /// [SystemSetting].
    /// </summary>
    public class IniConfig : IIniConfig
    {
        private const string SettingGroup = "SystemSetting";
        /// <summary>
        /// Group name to key-value map, both compared without case. ReadFile rebuilds this map and
        /// it is the state shared by every reader.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, string>> groups = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        public string IniFileName { get; private set; }

        public BaseResponse LoadIniFile(string pathname, bool ishasgroupname = true)
        {
            IniFileName = pathname;
            return ReadFile(ishasgroupname);
        }

        public BaseResponse ReadFile(bool ishasgroupname = true)
        {
            var response = new BaseResponse();
            // When the path is empty or missing, the earlier maps and settings are kept and
            // ISuccess is never set.
            if (string.IsNullOrEmpty(IniFileName) || !File.Exists(IniFileName))
            {
                response.Message = "File not found: " + IniFileName;
                return response;
            }
            groups.Clear();
            // With groups on, group stays null until the first header, so keys above any header
            // are skipped. Without groups, every pair lands in the "" group.
            string group = ishasgroupname ? null : "";
            foreach (var raw in File.ReadAllLines(IniFileName, Encoding.UTF8))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith(";") || line.StartsWith("#"))
                    continue;
                if (ishasgroupname && line.StartsWith("[") && line.EndsWith("]"))
                {
                    group = line.Substring(1, line.Length - 2).Trim();
                    continue;
                }
                int eq = line.IndexOf('=');
                // Skips lines with no '=' or with an empty key, such as "=5".
                if (eq <= 0 || group == null)
                    continue;
                if (!groups.ContainsKey(group))
                    groups[group] = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                // A repeated key in the same group keeps its last value; "a=1" then "A=2" leaves a
                // = "2".
                groups[group][line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
            ApplyTo(SystemSetting.Default);
            response.ISuccess = true;
            // Result is this same groups dictionary, so a later ReadFile also changes what callers
            // hold.
            response.Result = groups;
            return response;
        }

        public bool SaveIniFile()
        {
            if (string.IsNullOrEmpty(IniFileName))
                return false;
            var sb = new StringBuilder();
            sb.AppendLine("[" + SettingGroup + "]");
            // Only the SystemSetting group is written, so other groups from an earlier read are
            // not written back.
            foreach (var prop in typeof(SystemSetting).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (prop.CanRead && prop.CanWrite)
                    sb.AppendLine(prop.Name + "=" + Convert.ToString(prop.GetValue(SystemSetting.Default), System.Globalization.CultureInfo.InvariantCulture));
            }
            if (!DuiHelperFile.SaveFile(sb.ToString(), IniFileName))
                return false;
            // Reading the file back refreshes the maps and settings. The save reports true only if
            // this read also succeeds.
            return ReadFile(true).ISuccess;
        }

        public string IniRead(string groupname, string key)
        {
            Dictionary<string, string> values;
            string value;
            if (groupname != null && groups.TryGetValue(groupname, out values) && values.TryGetValue(key, out value))
                return value;
            return null;
        }

        /// <summary>
        /// The key's value from whichever group holds it first.
        /// </summary>
        public string IniRead(string key)
        {
            foreach (var values in groups.Values)
            {
                string value;
                if (values.TryGetValue(key, out value))
                    return value;
            }
            return null;
        }

        /// <summary>
        /// Looks up each property name with IniRead(key), so a key under any group can set the
        /// property.
        /// </summary>
        private void ApplyTo(SystemSetting setting)
        {
            foreach (var prop in typeof(SystemSetting).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                string value = IniRead(prop.Name);
                if (value == null || !prop.CanWrite)
                    continue;
                try
                {
                    // Enum names are matched without case. Other types convert with the invariant
                    // culture, so "2.5" fills a double as 2.5.
                    object converted = prop.PropertyType.IsEnum
                        ? Enum.Parse(prop.PropertyType, value, true)
                        : Convert.ChangeType(value, prop.PropertyType, System.Globalization.CultureInfo.InvariantCulture);
                    prop.SetValue(setting, converted);
                }
                catch (FormatException ex)
                {
                    // A bad value is logged and the property keeps its current value; the
                    // remaining properties are still applied.
                    DuiHelperLog.WriteErrorLog(ex);
                }
                catch (ArgumentException ex)
                {
                    DuiHelperLog.WriteErrorLog(ex);
                }
            }
        }
    }
}
