// DataSourceConfig, a data source UC_SafetyDetect matches its monitored values against by name.
// Written from its caller.
namespace Renrano.Shinebus.UI
{
    public class DataSourceConfig
    {
        public string DataSourceName { get; set; }
        /// <summary>A value the source can show.</summary>
        public string Value { get; set; }
        /// <summary>The title shown for that value.</summary>
        public string Title { get; set; }
    }
}
