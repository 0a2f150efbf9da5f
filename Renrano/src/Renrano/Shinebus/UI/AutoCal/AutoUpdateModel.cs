/*
 * Holds one row of version-update test results as a flat set of public string properties, with no
 * logic or validation of its own. The class is partial, so the compiler merges it with any other
 * partial declaration of the same name in this namespace. DiskAutoUpdateModel has many of the same
 * property names but no inheritance link to this class.
 */
namespace Renrano.Shinebus.UI.AutoCal
{
    /// <summary>
    /// 版本更新质检单测试结果比对模型
    /// </summary>
    public partial class AutoUpdateModel
    {
        /// <summary>
        /// Every field starts as an empty string, so a row that is bound or exported before it is
        /// filled never holds null.
        /// </summary>
        public string Index { get; set; } = string.Empty;
        /// <summary>
        /// Filename and allFileName are separate properties, and setting one leaves the other
        /// unchanged.
        /// </summary>
        public string Filename { get; set; } = string.Empty;
        /// <summary>
        /// VersionFirst and VersionSec are independent strings; nothing here compares them or
        /// checks their format.
        /// </summary>
        public string VersionFirst { get; set; } = string.Empty;

        public string VersionSec { get; set; } = string.Empty;
        public string Register { get; set; } = string.Empty;
        public string PMCout { get; set; } = string.Empty;
        /// <summary>
        /// MeaasgeResult and MeaasgeResultActual are stored separately, and neither is derived from
        /// the other.
        /// </summary>
        public string MeaasgeResult { get; set; } = string.Empty;
        public string MeaasgeResultActual { get; set; } = string.Empty;
        /// <summary>
        /// Meaasge1_insert is a property of its own, and assigning it does not change Meaasge1.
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

        /// <summary>
        /// There is no Meaasge19 on this model.
        /// </summary>
        public string Meaasge20 { get; set; } = string.Empty;

        public string allFileName { get; set; } = string.Empty;



        public string MeaasgeMain { get; set; } = string.Empty;

        /// <summary>
        /// The PM1 group and the PM2 group each have the same three properties, and their values
        /// are independent of each other.
        /// </summary>
        public string MeaasgeSub485PM1 { get; set; } = string.Empty;
        public string MeaasgeSubCanPM1 { get; set; } = string.Empty;

        public string MeaasgebCanPM1 { get; set; } = string.Empty;


        public string MeaasgeSub485PM2 { get; set; } = string.Empty;
        public string MeaasgeSubCanPM2 { get; set; } = string.Empty;

        public string MeaasgebCanPM2 { get; set; } = string.Empty;

    }
}
