/*
 * Declares plain enumerations for data analysis, control kinds, control lengths, date-selection
 * modes and module categories. No member has an explicit value, so each member's value is its
 * position counting from zero. Any integer that is stored or cast therefore depends on member
 * order.
 */
namespace Renrano.Core.DataModel
{
    public enum AnalyseType
    {
        单字节,
        高低位,
        浮点
    }
    public enum CtrlType
    {
        None,
        SwitchLabel,
        CheckBox,
        Label,
        Num,
        ComboBox,
        Button,
        /// <summary>
        /// Textbox and TextBox are separate members that differ only in letter case, with the
        /// values 7 and 13.
        /// </summary>
        Textbox,
        DateTimePicker,
        NumberLabel,
        LabelUpToDown,
        TxtTitleDataStatus,
        TXT,
        TextBox,
        RadioButton,
        Dropdown,
        硬件,
        文件夹,
    }

    public enum CtrlLength
    {
        Default,
        Custom,
        Auto,
        普通,
    }

    public enum SelecteDateMode
    {
        HistoryData,//历史数据
        YearAvg,
        MonthedAvg,
        DateAvg,
        SingleDay,
        HourAvg,
        Chart_By_Date,
        Six_Months,
        Three_Months,
        One_Moth,
        One_Year,
        Chart_By_DateRanagage,
    }

    /// <summary>
    /// 配置模块类别
    /// </summary>
    public enum ModulesType
    {
        /// <summary>
        /// None is 0 and the modules follow from 1, so inserting a member shifts the value of every
        /// later one.
        /// </summary>
        None, //本身的传输口
        N6500, // N6500
        N6300, //未知
        N3608,
        N2207,//氮氧
        N2208,//三气模块
        NDebug,//调试模块
        ExportRun,
        Peak,
    }
}
