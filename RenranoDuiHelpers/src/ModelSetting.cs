namespace Renrano.DuiHelpers
{
    /// <summary>
    /// One entry of the settings store (Setting.dat): a key, its value and its English and Chinese
    /// texts.
    /// </summary>
    public class ModelSetting
    {
        public string Key { get; set; }
        public string Value { get; set; }
        public string EN { get; set; }
        public string CN { get; set; }
        /// <summary>A note on where the entry came from (the menu sets the form's type name).</summary>
        public string Marker { get; set; }

        public ModelSetting()
        {
        }

        public ModelSetting(string key, string value)
        {
            Key = key;
            Value = value;
        }
    }
}
