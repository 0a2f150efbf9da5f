// Stand-in for SharpConfig's Configuration (not served by the package registry): reads and writes
// INI-like files such as Config/SystemSetting.bat:
//
//   # comment line (also ';')
//   [SystemSetting]
//   Language = CN
//
// Sections and settings keep their file order; a missing section or setting is created when it
// is first indexed. Comment lines above a section or setting are kept and written back unless
// IgnorePreComments is set; a '#' or ';' after a value starts an inline comment unless
// IgnoreInlineComments is set, in which case it is part of the value.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace SharpConfig
{
    public class Configuration
    {
        private readonly List<Section> sections = new List<Section>();

        /// <summary>When true, '#' and ';' after a value are part of the value.</summary>
        public static bool IgnoreInlineComments { get; set; }

        /// <summary>When true, comment lines above sections and settings are dropped on load.</summary>
        public static bool IgnorePreComments { get; set; }

        /// <summary>The section with this name, added empty if there is none.</summary>
        public Section this[string name]
        {
            get
            {
                var section = sections.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));
                if (section == null)
                {
                    section = new Section(name);
                    sections.Add(section);
                }
                return section;
            }
        }

        public static Configuration LoadFromFile(string filename) => LoadFromFile(filename, Encoding.UTF8);

        public static Configuration LoadFromFile(string filename, Encoding encoding)
        {
            var cfg = new Configuration();
            Section current = null;
            var pending = new List<string>();
            int number = 0;
            foreach (var raw in File.ReadAllLines(filename, encoding))
            {
                number++;
                string line = raw.Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                if (line[0] == '#' || line[0] == ';')
                {
                    if (!IgnorePreComments)
                    {
                        pending.Add(line);
                    }
                    continue;
                }
                if (line[0] == '[')
                {
                    int end = line.IndexOf(']');
                    if (end < 0)
                    {
                        throw new FormatException($"{filename}({number}): section name without ']'");
                    }
                    current = cfg[line.Substring(1, end - 1).Trim()];
                    current.PreComments.AddRange(pending);
                    pending.Clear();
                    continue;
                }
                int eq = line.IndexOf('=');
                if (eq <= 0)
                {
                    throw new FormatException($"{filename}({number}): expected 'Key = Value'");
                }
                if (current == null)
                {
                    current = cfg["$SharpConfigDefaultSection"];
                }
                string value = line.Substring(eq + 1);
                if (!IgnoreInlineComments)
                {
                    int c = value.IndexOfAny(new[] { '#', ';' });
                    if (c >= 0)
                    {
                        value = value.Substring(0, c);
                    }
                }
                var setting = current[line.Substring(0, eq).Trim()];
                setting.StringValue = Unquote(value.Trim());
                setting.PreComments.AddRange(pending);
                pending.Clear();
            }
            return cfg;
        }

        public void SaveToFile(string filename) => SaveToFile(filename, Encoding.UTF8);

        public void SaveToFile(string filename, Encoding encoding)
        {
            var dir = Path.GetDirectoryName(Path.GetFullPath(filename));
            Directory.CreateDirectory(dir);
            var sb = new StringBuilder();
            foreach (var section in sections)
            {
                section.PreComments.ForEach(c => sb.AppendLine(c));
                sb.AppendLine("[" + section.Name + "]");
                foreach (var setting in section.Settings)
                {
                    setting.PreComments.ForEach(c => sb.AppendLine(c));
                    sb.AppendLine(setting.Name + " = " + Quote(setting.StringValue));
                }
                sb.AppendLine();
            }
            File.WriteAllText(filename, sb.ToString(), encoding);
        }

        private static string Unquote(string value)
            => value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"' ? value.Substring(1, value.Length - 2) : value;

        private static string Quote(string value)
            => value.Length > 0 && (value.Trim() != value || value.IndexOfAny(new[] { '#', ';' }) >= 0) ? "\"" + value + "\"" : value;
    }
}
