/*
 * Holds one record of EEPROM parameter data as plain strings: the struct definition, the limits,
 * the default value, the EE1–EE3 preset values and text columns for check outcomes and a final
 * result. Nothing here converts or validates values, so callers must parse numeric fields such as
 * Length or the limits.
 */
namespace Renrano.Shinebus.UI.EEPROMAnalysis
{
    public class EEPROMData
    {
        public string FileName { get; set; }

        //结构体定义
        public string StructDefinition { get; set; }

        //结构体变量
        public string StructVariable { get; set; }

        //长度
        public string Length { get; set; }

        //下限
        public string LowerLimit { get; set; }

        //上限
        public string UpperLimit { get; set; }

        //属性
        public string Property { get; set; }

        //结构体默认值
        public string DefaultValue { get; set; }

        //变量名
        public string VariableName { get; set; }

        //意思
        public string Meaning { get; set; }

        //初始化
        public string EEclear { get; set; }

        //EE1预置值
        public string EE1 { get; set; }

        //EE2预置值
        public string EE2 { get; set; }

        //EE3预置值
        public string EE3 { get; set; }

        public string IsChanged { get; set; }
        public string ChangeReason { get; set; }

        /// <summary>
        /// These check results are strings, not bools. Like every property here, they stay null
        /// until set, while the Row and SheetName fields below start as empty strings.
        /// </summary>
        public string IsEE1EqualToEE2AndEE3 { get; set; }
        public string IsEE3InRange { get; set; }
        public string IsEE3DefaultValue { get; set; }
        public string FinalResult { get; set; }
        public string Note { get; set; }

        //行号
        public string Row = string.Empty;

        //sheet名
        public string SheetName=string.Empty;
    }
}
