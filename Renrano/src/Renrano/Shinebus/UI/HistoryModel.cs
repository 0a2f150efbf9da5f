/*
 * Holds one flat record of text values in a single class with no methods. Every member is a public
 * string auto-property, and there is no constructor, validation or computed value, so a fresh
 * instance has every property null and callers must fill and read each one themselves. Related
 * values sit side by side in numbered groups, some counted from 0 and some from 1. No property is
 * derived from another or kept in step with one.
 */
namespace Renrano.Shinebus.UI
{
    /// <summary>
    /// Because every value is a string, numbers, codes and readings are kept as already formatted
    /// text. Any arithmetic, sorting or comparison on them needs parsing by the caller, which must
    /// also handle null or empty properties, since nothing here supplies a default.
    /// </summary>
    public class HistoryModel
    {
        /// <summary>
        /// Stored as plain text with no format imposed. Ordering or comparing records by this value
        /// gives a meaningful result only if every writer uses the same text format.
        /// </summary>
        public string InTime { get; set; }
        //采集新整机
        public string sAutoTestStatus { get; set; }

        //SnBasic
        public string sSn { get; set; }
        /// <summary>
        /// sSn10 and sSn30 are separate from sSn. Nothing here derives them from sSn or checks
        /// their length, so keeping the three consistent is up to whatever code assigns them.
        /// </summary>
        public string sSn10 { get; set; }
        public string sSn30 { get; set; }
        /// <summary>
        /// The numbers in Data278 to Data283, input277 and heinput275 carry no behaviour in this
        /// class. Their declaration order does not matter, because each is an independent text
        /// holder.
        /// </summary>
        public string Data278 { get; set; }
        public string input277 { get; set; }

        public string sStep { get; set; }
        public string heinput275 { get; set; }

        public string Data282 { get; set; }
        public string Data281 { get; set; }
        public string Data283 { get; set; }
        public string Data280 { get; set; }
        public string Data279 { get; set; }
        public string sVersionIn { get; set; }
        public string sCommuVersion { get; set; }
        /// <summary>
        /// Written as an expanded get/set block, but it behaves exactly like the one-line
        /// auto-properties around it.
        /// </summary>
        public string sInvModule
        {
            get;
            set;
        }
        public string sStatus { get; set; }

        /// <summary>
        /// sPoutApparent and sPoutAprt (declared further down) are two separate properties.
        /// Assigning one leaves the other unchanged, so code that fills one and reads the other
        /// gets null.
        /// </summary>
        public string sPoutApparent { get; set; }
        public string sIPF { get; set; }
        public string sIPFLorL { get; set; }
        public string sCountdown { get; set; }

        public string sModbusVersion { get; set; }

        /// <summary>
        /// The R, S and T groups repeat the same three values for each letter. There is no
        /// collection or indexer, so code that handles all three must name each property
        /// explicitly.
        /// </summary>
        public string sVacR { get; set; }
        public string sIacR { get; set; }
        public string sPacR { get; set; }

        public string sVacS { get; set; }
        public string sIacS { get; set; }
        public string sPacS { get; set; }

        public string sVacT { get; set; }
        public string sIacT { get; set; }
        public string sPacT { get; set; }

        /// <summary>
        /// The paired-letter values are stored on their own and are not computed from the
        /// single-letter ones above.
        /// </summary>
        public string sVacRS { get; set; }
        public string sVacST { get; set; }
        public string sVacTR { get; set; }

        /// <summary>
        /// sTempInv and sTempBoost have look-alike counterparts sTmpInv and sTmpBoost further down.
        /// They are independent storage, so check which one a reader uses before changing a writer.
        /// </summary>
        public string sTempInv { get; set; }
        public string sTempBoost { get; set; }
        public string sTempIn1 { get; set; }// 加了显示温度1
        public string sTempIn2 { get; set; }// 加了显示温度2
        public string sISO { get; set; }
        public string sDerating { get; set; }
        public string sTrackerModel { get; set; }
        public string sBDC_OF { get; set; }

        public string sPreverse { get; set; }
        public string sEactoday { get; set; }
        public string sEactotal { get; set; }
        public string sPacActive { get; set; }
        public string sFac { get; set; }

        /// <summary>
        /// Main and sub fault and warning values are four separate strings. The class does not
        /// combine, split or decode them.
        /// </summary>
        public string sFault { get; set; }
        public string sWarn { get; set; }
        public string sSubFault { get; set; }
        public string sSubWarn { get; set; }

        public string bdcSerialNumber { get; set; }
        public string bdcDeviceMode { get; set; }
        public string bmsVersion { get; set; }
        public string Monitoringversion { get; set; }
        public string bdcFWversion { get; set; }
        public string m3FWversion { get; set; }

        public string sBDCmode { get; set; }
        public string sBDCstatus { get; set; }
        public string sBdcchrEn { get; set; }
        public string sBdcdischrEn { get; set; }
        public string sBdcFaultSubCode { get; set; }
        public string sBdcWarnSubCode { get; set; }
        /// <summary>
        /// The BDC fault and warning codes and subcodes are likewise separate from sFault, sWarn
        /// and their sub variants. No property here mirrors another.
        /// </summary>
        public string sBdcFaultcode { get; set; }
        public string sBdcWarncode { get; set; }
        public string sBdcVbat { get; set; }
        public string sBdcIbat { get; set; }
        public string sBdcVbus { get; set; }
        public string sBdcVbus1 { get; set; }
        public string sBdcVbus2 { get; set; }
        public string sBdcIbb { get; set; }
        public string sBdcIllc { get; set; }
        public string sBdcTempA { get; set; }
        public string sBdcTempB { get; set; }
        public string sBusRef { get; set; }
        public string sBdcPdischr { get; set; }
        public string sBdcPchr { get; set; }
        /// <summary>
        /// sBdcEdischrTotal and sBdcEchrTotal sit next to sBdcE_dischrTotal and sBdcE_chrTotal,
        /// which differ only by an underscore. All four are distinct properties, and setting one
        /// never fills another.
        /// </summary>
        public string sBdcEdischrTotal { get; set; }
        public string sBdcEchrTotal { get; set; }
        public string sBdcVbus2B { get; set; }
        public string sBdcE_chrDay { get; set; }
        public string sBdcE_chrTotal { get; set; }
        public string sBdcE_dischrDay { get; set; }
        public string sBdcE_dischrTotal { get; set; }

        /// <summary>
        /// Some BMS values come in lettered variants: errors a and b, warnings a to c, and protects
        /// a to c. Each variant is its own string with no shared storage.
        /// </summary>
        public string sBMS_status { get; set; }
        public string sBMS_mode { get; set; }
        public string sBMS_errora { get; set; }
        public string sBMS_errorb { get; set; }
        public string sBMS_warninga { get; set; }
        public string sBMS_warningb { get; set; }
        public string sBMS_warningc { get; set; }
        public string sBMS_protecta { get; set; }
        public string sBMS_protectb { get; set; }
        public string sBMS_protectc { get; set; }
        public string sBMS_soc { get; set; }
        public string sBMS_volt { get; set; }
        public string sBMS_curr { get; set; }
        public string sBMS_temp { get; set; }
        public string sBMS_maxcurrC { get; set; }
        public string sBMS_maxcurrD { get; set; }
        public string sBMS_soh { get; set; }
        public string sBMS_consvolt { get; set; }
        public string sBMS_info { get; set; }
        public string sBMS_comtype { get; set; }


        /// <summary>
        /// sEdaypv1 to sEdaypv8 and sEpv1 to sEpv8 are counted from 1, eight each. The sVpv group
        /// below starts at 0, so code that builds property names from an index must use a different
        /// start for each group.
        /// </summary>
        public string sEdaypv1 { get; set; }
        public string sEdaypv2 { get; set; }
        public string sEdaypv3 { get; set; }
        public string sEdaypv4 { get; set; }
        public string sEdaypv5 { get; set; }
        public string sEdaypv6 { get; set; }
        public string sEdaypv7 { get; set; }
        public string sEdaypv8 { get; set; }
        public string sEpv1 { get; set; }
        public string sEpv2 { get; set; }
        public string sEpv3 { get; set; }
        public string sEpv4 { get; set; }
        public string sEpv5 { get; set; }
        public string sEpv6 { get; set; }
        public string sEpv7 { get; set; }
        public string sEpv8 { get; set; }

        /// <summary>
        /// sPpv, sEdaypv and sEpv are not sums of the numbered properties. They hold whatever the
        /// writer sets, even if that disagrees with the parts.
        /// </summary>
        public string sPpv { get; set; }
        public string sEdaypv { get; set; }
        public string sEpv { get; set; }
        public string sEpvTime { get; set; }

        public string sPoutin { get; set; }
        public string sPoutAprt { get; set; }

        public string sPgrid { get; set; }
        public string sPfromgridR { get; set; }
        public string sPfromgridS { get; set; }
        public string sPfromgridT { get; set; }
        /// <summary>
        /// sPfromgrid is stored apart from its R, S and T parts, and so are sPtogrid and sPload
        /// below. Nothing checks that a total matches its three phases.
        /// </summary>
        public string sPfromgrid { get; set; }

        public string sPtogridR { get; set; }
        public string sPtogridS { get; set; }
        public string sPtogridT { get; set; }
        public string sPtogrid { get; set; }

        public string sPloadR { get; set; }
        public string sPloadS { get; set; }
        public string sPloadT { get; set; }
        public string sPload { get; set; }

        /// <summary>
        /// sVbat and sSOC are unrelated storage to sBdcVbat and sBMS_soc. Which one a screen shows
        /// depends entirely on the code that reads it.
        /// </summary>
        public string sVbat { get; set; }
        public string sSOC { get; set; }
        public string sTempBat { get; set; }
        public string sPchr { get; set; }
        public string sPdischr { get; set; }

        public string sEchrday { get; set; }
        public string sEchr { get; set; }
        public string sEdischrday { get; set; }
        public string sEdischr { get; set; }
        public string sEtoGridday { get; set; }
        public string sEtoGrid { get; set; }
        public string sEfromGridday { get; set; }
        public string sEfromGrid { get; set; }
        public string sELoadday { get; set; }
        public string sELoad { get; set; }

        /// <summary>
        /// Foffgrid breaks the leading-s pattern used by the off-grid values after it. Code that
        /// locates properties by name must use it exactly as spelled.
        /// </summary>
        public string Foffgrid { get; set; }
        public string sVoffR { get; set; }
        public string sIoffR { get; set; }
        public string sPoffR { get; set; }
        public string sVoffS { get; set; }
        public string sIoffS { get; set; }
        public string sPoffS { get; set; }
        public string sVoffT { get; set; }
        public string sIoffT { get; set; }
        public string sPoffT { get; set; }
        public string sPID_Status { get; set; }
        public string sPID_Fault { get; set; }
        public string SVGStatus { get; set; }
        /// <summary>
        /// The CT_ and COMP_ groups take the phase as an _R, _S or _T suffix with an underscore,
        /// unlike the sVacR style above. Names built from phase letters must follow each group's
        /// own pattern.
        /// </summary>
        public string CT_I_R { get; set; }
        public string CT_I_S { get; set; }
        public string CT_I_T { get; set; }
        public string CT_Q_R { get; set; }
        public string CT_Q_S { get; set; }
        public string CT_Q_T { get; set; }

        public string CTHAR_I_R { get; set; }
        public string CTHAR_I_S { get; set; }
        public string CTHAR_I_T { get; set; }

        public string COMP_Q_R { get; set; }
        public string COMP_Q_S { get; set; }
        public string COMP_Q_T { get; set; }

        public string COMPHAR_I_R { get; set; }
        public string COMPHAR_I_S { get; set; }
        public string COMPHAR_I_T { get; set; }

    

        /// <summary>
        /// These values have near twins earlier in the class: sTmpInv and sTempInv, sTmpBoost and
        /// sTempBoost, sPVISO and sISO. Each twin is filled and read independently.
        /// </summary>
        public string DeratingMode { get; set; }
        public string sVPbus { get; set; }
        public string sVNbus { get; set; }
        public string sVbus { get; set; }
        public string sTmpInv { get; set; }
        public string sTmpIpm { get; set; }
        public string sTmpBoost { get; set; }
        public string sTmpResvd { get; set; }
        public string sPVISO { get; set; }
        public string sRstChk { get; set; }
        public string sPrac { get; set; }
        public string sEracday { get; set; }
        public string sErac { get; set; }
        /// <summary>
        /// The system and self totals are stored as given, not computed from the daily values or
        /// the power readings.
        /// </summary>
        public string sPsystem { get; set; }
        public string sPself { get; set; }
        public string sEsystem_today { get; set; }
        public string sEsystem_total { get; set; }
        public string sEself_today { get; set; }
        public string sEself_total { get; set; }

        /// <summary>
        /// sVpv0 to sVpv15 are 16 zero-based properties, matching sIpv0 to sIpv15 and sPpvs0 to
        /// sPpvs15. Index n links sVpv, sIpv and sPpvs only through the shared number in their
        /// names.
        /// </summary>
        public string sVpv0 { get; set; }
        public string sVpv1 { get; set; }
        public string sVpv2 { get; set; }
        public string sVpv3 { get; set; }
        public string sVpv4 { get; set; }
        public string sVpv5 { get; set; }
        public string sVpv6 { get; set; }
        public string sVpv7 { get; set; }
        public string sVpv8 { get; set; }
        public string sVpv9 { get; set; }
        public string sVpv10 { get; set; }
        public string sVpv11 { get; set; }
        public string sVpv12 { get; set; }
        public string sVpv13 { get; set; }
        public string sVpv14 { get; set; }
        public string sVpv15 { get; set; }


        public string sIpv0 { get; set; }
        public string sIpv1 { get; set; }
        public string sIpv2 { get; set; }
        public string sIpv3 { get; set; }
        public string sIpv4 { get; set; }
        public string sIpv5 { get; set; }
        public string sIpv6 { get; set; }
        public string sIpv7 { get; set; }
        public string sIpv8 { get; set; }
        public string sIpv9 { get; set; }
        public string sIpv10 { get; set; }
        public string sIpv11 { get; set; }
        public string sIpv12 { get; set; }
        public string sIpv13 { get; set; }
        public string sIpv14 { get; set; }
        public string sIpv15 { get; set; }


        public string sPpvs0 { get; set; }
        public string sPpvs1 { get; set; }
        public string sPpvs2 { get; set; }
        public string sPpvs3 { get; set; }
        public string sPpvs4 { get; set; }
        public string sPpvs5 { get; set; }
        public string sPpvs6 { get; set; }
        public string sPpvs7 { get; set; }
        public string sPpvs8 { get; set; }
        public string sPpvs9 { get; set; }
        public string sPpvs10 { get; set; }
        public string sPpvs11 { get; set; }
        public string sPpvs12 { get; set; }
        public string sPpvs13 { get; set; }
        public string sPpvs14 { get; set; }
        public string sPpvs15 { get; set; }

        /// <summary>
        /// sVString0 to sVString31 are 32 properties, twice the size of the sVpv group. They pair
        /// with sIString0 to sIString31 by index in the same way.
        /// </summary>
        public string sVString0 { get; set; }
        public string sVString1 { get; set; }
        public string sVString2 { get; set; }
        public string sVString3 { get; set; }
        public string sVString4 { get; set; }
        public string sVString5 { get; set; }
        public string sVString6 { get; set; }
        public string sVString7 { get; set; }
        public string sVString8 { get; set; }
        public string sVString9 { get; set; }
        public string sVString10 { get; set; }
        public string sVString11 { get; set; }
        public string sVString12 { get; set; }
        public string sVString13 { get; set; }
        public string sVString14 { get; set; }
        public string sVString15 { get; set; }
        public string sVString16 { get; set; }
        public string sVString17 { get; set; }
        public string sVString18 { get; set; }
        public string sVString19 { get; set; }
        public string sVString20 { get; set; }
        public string sVString21 { get; set; }
        public string sVString22 { get; set; }
        public string sVString23 { get; set; }
        public string sVString24 { get; set; }
        public string sVString25 { get; set; }
        public string sVString26 { get; set; }
        public string sVString27 { get; set; }
        public string sVString28 { get; set; }
        public string sVString29 { get; set; }
        public string sVString30 { get; set; }
        public string sVString31 { get; set; }


        public string sIString0 { get; set; }
        public string sIString1 { get; set; }
        public string sIString2 { get; set; }
        public string sIString3 { get; set; }
        public string sIString4 { get; set; }
        public string sIString5 { get; set; }
        public string sIString6 { get; set; }
        public string sIString7 { get; set; }
        public string sIString8 { get; set; }
        public string sIString9 { get; set; }
        public string sIString10 { get; set; }
        public string sIString11 { get; set; }
        public string sIString12 { get; set; }
        public string sIString13 { get; set; }
        public string sIString14 { get; set; }
        public string sIString15 { get; set; }
        public string sIString16 { get; set; }
        public string sIString17 { get; set; }
        public string sIString18 { get; set; }
        public string sIString19 { get; set; }
        public string sIString20 { get; set; }
        public string sIString21 { get; set; }
        public string sIString22 { get; set; }
        public string sIString23 { get; set; }
        public string sIString24 { get; set; }
        public string sIString25 { get; set; }
        public string sIString26 { get; set; }
        public string sIString27 { get; set; }
        public string sIString28 { get; set; }
        public string sIString29 { get; set; }
        public string sIString30 { get; set; }
        public string sIString31 { get; set; }


        /// <summary>
        /// sPidV0 to sPidV15 and sPidI0 to sPidI15 are 16 each, counted from 0, like the sVpv
        /// group.
        /// </summary>
        public string sPidV0 { get; set; }
        public string sPidV1 { get; set; }
        public string sPidV2 { get; set; }
        public string sPidV3 { get; set; }
        public string sPidV4 { get; set; }
        public string sPidV5 { get; set; }
        public string sPidV6 { get; set; }
        public string sPidV7 { get; set; }
        public string sPidV8 { get; set; }
        public string sPidV9 { get; set; }
        public string sPidV10 { get; set; }
        public string sPidV11 { get; set; }
        public string sPidV12 { get; set; }
        public string sPidV13 { get; set; }
        public string sPidV14 { get; set; }
        public string sPidV15 { get; set; }

        public string sPidI0 { get; set; }
        public string sPidI1 { get; set; }
        public string sPidI2 { get; set; }
        public string sPidI3 { get; set; }
        public string sPidI4 { get; set; }
        public string sPidI5 { get; set; }
        public string sPidI6 { get; set; }
        public string sPidI7 { get; set; }
        public string sPidI8 { get; set; }
        public string sPidI9 { get; set; }
        public string sPidI10 { get; set; }
        public string sPidI11 { get; set; }
        public string sPidI12 { get; set; }
        public string sPidI13 { get; set; }
        public string sPidI14 { get; set; }
        public string sPidI15 { get; set; }
        /// <summary>
        /// pDay0 to pDay13 are 14 properties; eMonth, eYear and eTotal are six each, from 0 to 5.
        /// These are fixed named slots rather than arrays, so a longer series needs new properties
        /// and every reader updated to match.
        /// </summary>
        public string pDay0 { get; set; }
        public string pDay1 { get; set; }
        public string pDay2 { get; set; }
        public string pDay3 { get; set; }
        public string pDay4 { get; set; }
        public string pDay5 { get; set; }
        public string pDay6 { get; set; }
        public string pDay7 { get; set; }
        public string pDay8 { get; set; }
        public string pDay9 { get; set; }
        public string pDay10 { get; set; }
        public string pDay11 { get; set; }
        public string pDay12 { get; set; }
        public string pDay13 { get; set; }
        public string eMonth0 { get; set; }
        public string eMonth1 { get; set; }
        public string eMonth2 { get; set; }
        public string eMonth3 { get; set; }
        public string eMonth4 { get; set; }
        public string eMonth5 { get; set; }
        public string eYear0 { get; set; }
        public string eYear1 { get; set; }
        public string eYear2 { get; set; }
        public string eYear3 { get; set; }
        public string eYear4 { get; set; }
        public string eYear5 { get; set; }
        public string eTotal0 { get; set; }
        public string eTotal1 { get; set; }
        public string eTotal2 { get; set; }
        public string eTotal3 { get; set; }
        public string eTotal4 { get; set; }
        public string eTotal5 { get; set; }

    }
}
