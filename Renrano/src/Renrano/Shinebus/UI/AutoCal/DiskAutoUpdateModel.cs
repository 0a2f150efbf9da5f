/*
 * Holds one row of a version-update check sheet as text: index, register address, device, update
 * flag, two version strings, a count, the expected and actual result text, and a run of message
 * columns. Every string property starts as an empty string, so a column that is never filled reads
 * as empty rather than null. MeaasgeResultActual is backed by a private field instead of being an
 * auto-property. PM1_RS485Communicationaddress is declared as a public field.
 */
using System;

namespace Renrano.Shinebus.UI.AutoCal
{
    /// <summary>
    /// 版本更新质检单测试结果比对模型
    /// </summary>
    public class DiskAutoUpdateModel
    {






        /// <summary>
        /// Index is text like every other column, so any numeric ordering has to parse it first.
        /// </summary>
        public string Index { get; set; } = string.Empty;
        /// <summary>
        /// 寄存器地址
        /// </summary>
        public string RegisterAddress { get; set; } = string.Empty;

        public string Device { get; set; } = string.Empty;

        public string FlagUpdate { get; set; } = string.Empty;

        public string Register { get; set; } = string.Empty;

        public string VersionFirst { get; set; } = string.Empty;

        public string VersionSec { get; set; } = string.Empty;

        public string PMCout { get; set; } = string.Empty;

        public string MeaasgeResult { get; set; } = string.Empty;
        /// <summary>
        /// myVar backs only MeaasgeResultActual; the setter stores the value with no check or
        /// notification, so the pair behaves like an auto-property.
        /// </summary>
        private string myVar = string.Empty;

        public string MeaasgeResultActual { get => myVar; set {
                myVar = value;
            } }
        /// <summary>
        /// Meaasge1_insert sits between the result columns and Meaasge1, and its position among the
        /// declared properties is kept as is.
        /// </summary>
        public string Meaasge1_insert { get; set; } = string.Empty;
        public string Meaasge1 { get; set; } = string.Empty;
        public string Meaasge2 { get; set; } = string.Empty;
        public string Meaasge3 { get; set; } = string.Empty;
        public string Meaasge4 { get; set; } = string.Empty;
        public string Meaasge5 { get; set; } = string.Empty;
        public string Meaasge6 { get; set; } = string.Empty;
        public string Meaasge7 { get; set; } = string.Empty;
        public string Meaasge8 { get; set; } = string.Empty;
        public string Meaasge9 { get; set; } = string.Empty;

        public string Meaasge10 { get; set; } = string.Empty;

        public string Meaasge11 { get; set; } = string.Empty;
        public string Meaasge12 { get; set; } = string.Empty;
        public string Meaasge13 { get; set; } = string.Empty;

        public string Meaasge14 { get; set; } = string.Empty;

        public string Meaasge15 { get; set; } = string.Empty;

        public string Meaasge16 { get; set; } = string.Empty;

        public string Meaasge17 { get; set; } = string.Empty;

        public string Meaasge18 { get; set; } = string.Empty;
        public string allFileName { get; set; } = string.Empty;

        public string MeaasgeMain { get; set; } = string.Empty;

        /// <summary>
        /// The PM1 and PM2 groups each have a 485 column, a CAN column and a third CAN-named
        /// column, declared in matching order.
        /// </summary>
        public string MeaasgeSub485PM1 { get; set; } = string.Empty;
        public string MeaasgeSubCanPM1 { get; set; } = string.Empty;


        public string MeaasgebCanPM1 { get; set; } = string.Empty;


        public string MeaasgeSub485PM2 { get; set; } = string.Empty;
        public string MeaasgeSubCanPM2 { get; set; } = string.Empty;

        public string MeaasgebCanPM2 { get; set; } = string.Empty;

        /// <summary>
        /// The frame (hex text) the PM1 485 link is sent when the start frames fail; a field, not
        /// a column of the sheet (the import maps the sheet's columns onto the properties in order).
        /// </summary>
        public string PM1_RS485Communicationaddress = string.Empty;
    }
}
