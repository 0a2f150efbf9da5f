/*
 * Declares plain data holders for command parsing and for users. CmdAnalyse holds, under string
 * keys, CmdItem settings and lists of DataSourceItem, and each CmdItem lists its CmdAnalyseData
 * entries. The IFrm interface is declared here too, under another namespace.
 */
namespace Renrano.Core.DataModel
{
    using Renrano.Core;
    using Renrano.DuiHelpers.MVVM;
    using System;
    public class CmdAnalyse
    {
        /// <summary>
        /// Both dictionaries start empty and use the default string comparer, so keys are matched
        /// ordinally and by case.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, CmdItem> SettingDs = new System.Collections.Generic.Dictionary<string, CmdItem>();
        public System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<DataSourceItem>> DataSourceDs = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<DataSourceItem>>();
    }
    public class DataSourceItem
    {
        public string Title { get; set; }
        public int Index { get; set; }
        public string Content { get; set; }
    }
    /// <summary>
    /// Same shape as DataSourceItem, except that Index is a string rather than an int.
    /// </summary>
    public class DataSourceItemByStringIndex
    {
        public string Title { get; set; }
        public string Index { get; set; }
        public string Content { get; set; }
    }
    public class CmdItem
    {
        public string Project { get; set; }
        public string Cmd { get; set; }
        public string Function { get; set; }
        public string TotalName { get; set; }
        public System.Collections.Generic.List<CmdAnalyseData> CmdLs { get; set; }
        public short SetFixedData { get; set; }
    }
    public class CmdAnalyseData
    {
        public int ID { get; set; }
        public int Sequence { get; set; }
        public AnalyseType Analysetype { get; set; }
        public string Name { get; set; }
        public int Length { get; set; }
        public string DataSouceName { get; set; }
        /// <summary>
        /// Multiple starts at 1 and Translated at true, so entries built without setting them keep
        /// those values.
        /// </summary>
        public float Multiple { get; set; } = 1;
        public bool Translated { get; set; } = true;
    }
    public class User : BaseEntity
    {
        public string Name { get; set; }
        public string Password { get; set; }
        public int Level { get; set; }
    }
}
namespace Obvalio.Core.Interface {
    /// <summary>
    /// Requires only a readable and writable IsOpenOnce flag.
    /// </summary>
    public interface IFrm {
        bool IsOpenOnce { get; set; }
    }
}
