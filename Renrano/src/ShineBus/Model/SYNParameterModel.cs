/*
 * Declares a plain holder of public string fields, each starting as an empty string; it has no
 * constructor, properties or methods, so code sets and reads the fields directly.
 */
namespace ShineBus.Model
{
    /// <summary>
    /// Unlike the SPH models, this class does not derive from ViewModelBase and raises no change
    /// notifications, so a bound view will not see field changes unless it is refreshed some other
    /// way.
    /// </summary>
    public class SYNParameterModel
    {
        #region  03通讯刷新
        /// <summary>
        /// Every field is initialised to "" rather than null, so readers can call string members
        /// without a null check until something assigns null.
        /// </summary>
        public string uwFirmwareCode = "";
        public string ubFirmwareVersion = "";
        public string FirmwareVersion = "";
        public string bBoxDataUploadFlag = "";
        public string uwSerialNum = "";
        public string bBoxConnectFlag = "";
        public string ubBypassStatus = "";
        public string ubWorkMode = "";
        public string ubFanStatus = "";
        public string uwErrorCode = "";
        public string uwWarnCode = "";
        public string SYNDebugNum = "";
        public string bNtcTemp = "";
        /// <summary>
        /// The grid and gen fields come in volt, current and power or frequency groups, each kept
        /// as text, with no numeric parsing done in this class.
        /// </summary>
        public string uwGridVolt = "";
        public string uwGridCurr = "";
        public string dGridWatt = "";
        public string uwGenVolt = "";
        public string uwGenCurr = "";
        public string DGenWatt = "";
        public string uwGenFreq = "";
        public string uwGridTFreqS = "";
        /// <summary>
        /// The Dg fields repeat in three R, S and T sets of voltage, current and power; the later
        /// sets differ only by a numeric suffix on each name, and the suffixes do not follow one
        /// pattern.
        /// </summary>
        public string uwDgRVol = "";
        public string uwDgSVol = "";
        public string uwDgTVol = "";
        public string uwDgRCurr = "";
        public string uwDgSCurr = "";
        public string uwDgTCurr = "";
        public string dDgRPower = "";
        public string dDgSPower6 = "";
        public string dDgTPower7 = "";
        public string uwDgRVol0 = "";
        public string uwDgSVol9 = "";
        public string uwDgTVol8 = "";
        public string uwDgRCurr5 = "";
        public string uwDgSCurr6 = "";
        public string uwDgTCurr7 = "";
        public string dDgRPower0 = "";
        public string dDgSPower9 = "";
        public string dDgTPower8 = "";
        public string uwDgRVol1 = "";
        public string uwDgSVol2 = "";
        public string uwDgTVol3 = "";
        public string uwDgRCurr4 = "";
        public string uwDgSCurr5 = "";
        public string uwDgTCurr6 = "";
        public string dDgRPower1 = "";
        public string dDgSPower2 = "";
        public string dDgTPower3 = "";
        public string uwScrRTemp = "";
        public string uwScrSTemp = "";
        public string uwScrTTemp = "";
        public string uwComState = "";
        /// <summary>
        /// BIT1 to BIT16 are sixteen separate fields, not an array, so each must be addressed by
        /// name; BIT7 is declared ahead of BIT1.
        /// </summary>
        public string BIT7 = "";
        public string BIT1 = "";
        public string BIT2 = "";
        public string BIT3 = "";
        public string BIT4 = "";
        public string BIT5 = "";
        public string BIT6 = "";
        public string BIT8 = "";
        public string BIT9 = "";
        public string BIT10 = "";
        public string BIT11 = "";
        public string BIT12 = "";
        public string BIT13 = "";
        public string BIT14 = "";
        public string BIT15 = "";
        public string BIT16 = "";
        public string dMasterSetMeterWatt = "";
        public string dForwardActiveElectricH = "";
        public string uwMasterSetMeterCurr = "";
        public string ubMasterSetInvMode = "";
        public string u16AdjCMD = "";
        public string u16AdjVol = "";
        public string U16AutoCheck = "";
        public string total = "";
        public string Reback = "";
        /// <summary>
        /// A second group of grid fields follows, with R, S and T volts and currents and several
        /// power and frequency fields.
        /// </summary>
        public string uwGridRVol = "";
        public string uwGridVoltS = "";
        public string uwGridVoltT = "";
        public string uwGridRCurr = "";
        public string uwGridSCurr = "";
        public string uwGridTCurr = "";
        public string dDgSPower = "";
        public string dGridSPower = "";
        public string uwGridTPower = "";
        public string uwGridFreq = "";
        public string uwGridFreqS = "";
        public string uwGridTFreqT = "";
        /// <summary>
        /// The sub error and sub warn codes are separate from uwErrorCode and uwWarnCode above, and
        /// nothing in this class relates them.
        /// </summary>
        public string uwSubErrorCode = "";
        public string uwSubWarnCode = "";

        #endregion

    }
}
