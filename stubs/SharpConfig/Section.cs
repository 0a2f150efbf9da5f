// Stand-in for SharpConfig's Section and Setting (not served by the package registry): a named
// group of Key = Value settings, which can also be copied into an object's properties.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace SharpConfig
{
    public class Section
    {
        internal readonly List<Setting> Settings = new List<Setting>();
        internal readonly List<string> PreComments = new List<string>();

        public Section(string name) => Name = name;

        public string Name { get; }

        /// <summary>The setting with this name, added empty if there is none.</summary>
        public Setting this[string name]
        {
            get
            {
                var setting = Settings.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));
                if (setting == null)
                {
                    setting = new Setting(name);
                    Settings.Add(setting);
                }
                return setting;
            }
        }

        public bool Contains(string settingName)
            => Settings.Any(s => string.Equals(s.Name, settingName, StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// A new T whose public writable properties are set from the settings of the same name,
        /// each value converted to the property's type; properties without a setting keep their
        /// default.
        /// </summary>
        public T ToObject<T>() where T : new()
        {
            var obj = new T();
            foreach (var prop in typeof(T).GetProperties().Where(p => p.CanWrite && p.GetIndexParameters().Length == 0))
            {
                if (Contains(prop.Name))
                {
                    string text = this[prop.Name].StringValue;
                    var converter = TypeDescriptor.GetConverter(prop.PropertyType);
                    prop.SetValue(obj, converter.ConvertFromString(null, CultureInfo.InvariantCulture, text));
                }
            }
            return obj;
        }
    }

    public class Setting
    {
        internal readonly List<string> PreComments = new List<string>();

        public Setting(string name) => Name = name;

        public string Name { get; }

        public string StringValue { get; set; } = string.Empty;
    }
}
