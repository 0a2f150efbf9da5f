/*
 * Clears, records and draws the live readings of a connected inverter on the main form. clearData
 * and clearOFFGrid empty the display labels so that new readings start from blank. setArray takes
 * the form's current reading fields and builds a timestamped history record, which goes to the
 * export view every HT_LEFT calls. It also copies a fixed-order snapshot into runData and fills
 * the per-serial pDay, eMonth, eYear and eTotal rows; the last two are summed from the local
 * database through getmonthSumE and getyearSumE. setFlowchart turns the same fields into the
 * power-flow diagram, either summed across devices from dicSetFlowchart or taken from one device,
 * with each arrow image chosen by the value's sign or by whether it is zero.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Forms;
using ScottPlot;
using ScottPlot.Plottables;
using Renrano.ThirdPartAssistantProcess;
using System.Management;
using SerialNumberType = System.String;

using Renrano.Component;
using Renrano.DuiHelpers;
using Renrano.Core;
using Renrano.Core.Interface;
using Renrano.SQLite;
using Renrano.Shinebus;
using Renrano.Core.Base;
using ShineBus.Model;
using System.Linq.Expressions;
using System.Threading.Channels;
using ShineBus.Common;
using log4net;
using System.Xml.Linq;
using System.Runtime.Remoting.Contexts;
using System.Reflection;
using Properties = Renrano.Shinebus.Properties;

namespace ShineBus
{
    public partial class MainForm : Form, IApplication
    {
        #region Public 

        /// <summary>
        /// Empties every live-reading label, then resets the power-flow diagram, so no value from a
        /// device that was read before stays on screen.
        /// </summary>
        public void clearData()
        {
            // Each reading label gets an empty string, not a placeholder, so a label that the next
            // read does not touch stays blank. Clearing a label that is also cleared in another
            // block of this method has no further effect, so the blocks can run in any order.
            label_dspSoftdebugVersion.Text = "";
            label_M3Debug.Text = "";
            label_ReActPower.Text = "";
            label_AFCI.Text = "";
            label587.Text = "";
            label583.Text = "";
            label581.Text = "";
            label597.Text = "";
            label593.Text = "";
            label590.Text = "";
            label759.Text = "";
            label760.Text = "";
            label762.Text = "";
            label763.Text = "";
            label755.Text = "";
            label756.Text = "";
            label757.Text = "";
            label758.Text = "";
            label411.Text = "";
            label59.Text = "";
            label60.Text = "";
            label61.Text = "";
            label62.Text = "";
            label63.Text = "";
            label84.Text = "";
            label92.Text = "";
            label94.Text = "";
            label88.Text = "";
            label104.Text = "";
            label105.Text = "";
            label79.Text = "";
            label206.Text = "";
            label207.Text = "";
            label208.Text = "";
            label873.Text = "";
            label874.Text = "";
            label875.Text = "";
            label7.Text = "";
            label8.Text = "";
            label81.Text = "";
            label83.Text = "";
            label55.Text = "";
            label82.Text = "";
            label93.Text = "";
            label209.Text = "";
            label210.Text = "";
            label211.Text = "";
            label212.Text = "";
            label213.Text = "";
            label214.Text = "";
            label215.Text = "";
            label216.Text = "";
            label217.Text = "";
            label5.Text = "";
            label228.Text = "";
            label220.Text = "";
            label221.Text = "";
            label222.Text = "";
            label223.Text = "";
            label177.Text = "";
            label2006.Text = "";
            // The labels in this array are cleared by the loop that follows, with the same effect
            // as one assignment per label. A new label can be added here with no other change.
            System.Windows.Forms.Label[] labelList = new System.Windows.Forms.Label[] {
                label77, label75, label89, label90, label75, label877,
                label137, label138, label140, label142, label139,label879, label141, label144,
                label150, label151, label143, label148, label149, label145,label883, label22,
                label47, label48, label49, label50, label51, label52,label53,
                label54, label128, label131, label134, label116, label117, label118,
                label115, label132, label120, label119};
            // The loop is bounded by the array's own length, so every label listed in it is
            // reached whatever the array's size.
            for (int i = 0; i < labelList.Length; i++)
            {
                labelList[i].Text = "";
            }
            label52.Text = "";
            label51.Text = "";
            label50.Text = "";
            label48.Text = "";
            label47.Text = "";
            label49.Text = "";
            label53.Text = "";
            label22.Text = "";
            label137.Text = "";
            label138.Text = "";
            label140.Text = "";
            label142.Text = "";
            label139.Text = "";
            label141.Text = "";
            label150.Text = "";
            label151.Text = "";
            label143.Text = "";
            label144.Text = "";
            label148.Text = "";
            label149.Text = "";
            label145.Text = "";
            // These labels are in none of the arrays. A new reading label that is not added to an
            // array needs its own line like these, or it keeps the previous device's text.
            label364.Text = "";
            label368.Text = "";
            label366.Text = "";
            label367.Text = "";
            label365.Text = "";
            label654.Text = "";
            label415.Text = "";
            label362.Text = "";
            label361.Text = "";
            label360.Text = "";
            label357.Text = "";
            label413.Text = "";
            label407.Text = "";
            label408.Text = "";
            label409.Text = "";
            label410.Text = "";
            label372.Text = "";
            label376.Text = "";
            label418.Text = "";
            label429.Text = "";
            label430.Text = "";
            label416.Text = "";
            label421.Text = "";
            label422.Text = "";
            label433.Text = "";
            label435.Text = "";
            label436.Text = "";
            label331.Text = "";
            label363.Text = "";
            label424.Text = "";
            label355.Text = "";
            label438.Text = "";
            label431.Text = "";
            label432.Text = "";
            label656.Text = "";
            label657.Text = "";
            label350.Text = "";
            label662.Text = "";
            label352.Text = "";
            label348.Text = "";
            label358.Text = "";
            label358.Text = "";
            label342.Text = "";
            label340.Text = "";
            label346.Text = "";
            label344.Text = "";
            label334.Text = "";
            label660.Text = "";
            // A four-label group, cleared the same way as labelList.
            System.Windows.Forms.Label[] labelList1 = new System.Windows.Forms.Label[]
                {label892,
                        label893,
                        label894,
                        label895};
            for (int i = 0; i < labelList1.Length; i++)
            {
                labelList1[i].Text = "";
            }
            label444.Text = "";
            label447.Text = "";
            label449.Text = "";
            label442.Text = "";
            label445.Text = "";
            label335.Text = "";
            label338.Text = "";
            label341.Text = "";
            label333.Text = "";
            label336.Text = "";
            label329.Text = "";

            //WIT
            label502.Text = "";
            label503.Text = "";
            label498.Text = "";
            label496.Text = "";
            label504.Text = "";
            label568.Text = "";
            lb_ATSVersion.Text = "";
            label556.Text = "";
            label557.Text = "";
            label558.Text = "";
            label559.Text = "";
            label560.Text = "";

            // labelList2 and labelList3 below hold 32 labels each, and their loops clear them in
            // order.
            label638.Text = "";
            label646.Text = "";
            label637.Text = "";
            label645.Text = "";
            label640.Text = "";
            label649.Text = "";
            label639.Text = "";
            label647.Text = "";
            label642.Text = "";
            label651.Text = "";
            label641.Text = "";
            label648.Text = "";
            label644.Text = "";
            label652.Text = "";
            label643.Text = "";
            label650.Text = "";
            // Thirty-two labels from label830 to label861, emptied by the loop below.
            System.Windows.Forms.Label[] labelList2 = new System.Windows.Forms.Label[]{label830,
        label831,
        label832,
        label833,
        label834,
        label835,
        label836,
        label837,
        label838,
        label839,
        label840,
        label841,
        label842,
        label843,
        label844,
        label845,
        label846,
        label847,
        label848,
        label849,
        label850,
        label851,
        label852,
        label853,
        label854,
        label855,
        label856,
        label857,
        label858,
        label859,
        label860,
        label861};
            for (int i = 0; i < labelList2.Length; i++)
            {
                labelList2[i].Text = "";
            }

            label520.Text = "";
            label521.Text = "";
            label507.Text = "";
            label514.Text = "";
            label513.Text = "";
            label506.Text = "";
            label512.Text = "";
            label511.Text = "";
            label505.Text = "";
            label508.Text = "";
            label574.Text = "";
            label555.Text = "";
            label571.Text = "";
            label572.Text = "";
            label576.Text = "";
            label577.Text = "";
            label579.Text = "";
            label580.Text = "";
            label584.Text = "";
            label585.Text = "";
            label588.Text = "";
            label589.Text = "";
            label591.Text = "";
            label592.Text = "";
            label594.Text = "";
            label595.Text = "";
            label598.Text = "";
            label599.Text = "";
            label602.Text = "";
            label603.Text = "";
            label604.Text = "";
            label605.Text = "";
            // Thirty-two labels from label786 to label817, cleared the same way as labelList2.
            System.Windows.Forms.Label[] labelList3 = new System.Windows.Forms.Label[]{label786,
        label787,
        label788,
        label789,
        label790,
        label791,
        label792,
        label793,
        label794,
        label795,
        label796,
        label797,
        label798,
        label799,
        label800,
        label801,
        label802,
        label803,
        label804,
        label805,
        label806,
        label807,
        label808,
        label809,
        label810,
        label811,
        label812,
        label813,
        label814,
        label815,
        label816,
        label817};
            for (int i = 0; i < labelList3.Length; i++)
            {
                labelList3[i].Text = "";
            }
            label608.Text = "";
            label609.Text = "";
            label610.Text = "";
            label611.Text = "";
            label614.Text = "";
            label616.Text = "";
            label619.Text = "";
            label620.Text = "";
            label621.Text = "";
            label622.Text = "";
            label623.Text = "";
            label624.Text = "";
            label625.Text = "";
            label626.Text = "";

            // A mixed group: label532 to label539, label915 to label921, plus label897 and
            // label899.
            System.Windows.Forms.Label[] labelList4 = new System.Windows.Forms.Label[] {
                label532, label533, label534, label535, label536, label537, label538, label539,
                label915, label916, label917, label918, label919, label920, label921, label897
                , label899
            };
            for (int i = 0; i < labelList4.Length; i++)
            {
                labelList4[i].Text = "";
            }


            // These thirteen are the same controls that clearOFFGrid empties, so a full clear also
            // covers the off-grid output section.
            System.Windows.Forms.Label[] labelList5 = new System.Windows.Forms.Label[] {
                lb_hz, lb_rv, label106, label96, lb_rs, label102, label87, lb_rt,
                label98, label36, lb_output, lb_load, lb_PF
            };
            for (int i = 0; i < labelList5.Length; i++)
            {
                labelList5[i].Text = "";
            }

            // From here to the last array, each label is cleared on its own line.
            label466.Text = "";
            label461.Text = "";
            label454.Text = "";
            label464.Text = "";
            label457.Text = "";
            label452.Text = "";
            label465.Text = "";
            label459.Text = "";
            label453.Text = "";
            label463.Text = "";
            label456.Text = "";
            label451.Text = "";
            label462.Text = "";
            label455.Text = "";
            label450.Text = "";
            label458.Text = "";
            label482.Text = "";
            label481.Text = "";
            label480.Text = "";
            label478.Text = "";
            label477.Text = "";
            label479.Text = "";
            label476.Text = "";
            label475.Text = "";
            label483.Text = "";
            label296.Text = "";
            label253.Text = "";
            label260.Text = "";
            label251.Text = "";
            label258.Text = "";
            label261.Text = "";
            label247.Text = "";
            label249.Text = "";
            label219.Text = "";
            label246.Text = "";
            label248.Text = "";
            label218.Text = "";
            label225.Text = "";
            label279.Text = "";
            label280.Text = "";
            label266.Text = "";
            label273.Text = "";
            label272.Text = "";
            label265.Text = "";
            label271.Text = "";
            label270.Text = "";
            label264.Text = "";
            label267.Text = "";
            label262.Text = "";
            label302.Text = "";
            label287.Text = "";
            label283.Text = "";
            label281.Text = "";
            label290.Text = "";
            label289.Text = "";
            label288.Text = "";
            label299.Text = "";
            label300.Text = "";
            label286.Text = "";

            // Sixteen labels, listed in pairs and cleared by the loop below.
            System.Windows.Forms.Label[] labelList7 = new System.Windows.Forms.Label[] {
                label317, label318, label315, label316, label313, label314, label311, label312,
                label309, label310, label307, label308, label305, label306, label303, label304
            };
            for (int i = 0; i < labelList7.Length; i++)
            {
                labelList7[i].Text = "";
            }
            // The flowchart is reset last, after all the text labels.
            clearFlowchart();
        }
        /// <summary>
        /// Empties only the off-grid output labels. These are the same controls as in labelList5
        /// inside clearData.
        /// </summary>
        public void clearOFFGrid()
        {
            // Only the thirteen off-grid labels are cleared; every other label and the flowchart
            // are left as they are, so this can run without a full clearData.
            lb_hz.Text = "";
            lb_rv.Text = "";
            lb_rs.Text = "";
            lb_rt.Text = "";
            label106.Text = "";
            label102.Text = "";
            label98.Text = "";
            label96.Text = "";
            label87.Text = "";
            label36.Text = "";
            lb_output.Text = "";
            lb_load.Text = "";
            lb_PF.Text = "";
        }
        /// <summary>
        /// Builds one run-data record for the history export, fills runData for the display grid,
        /// and updates the per-serial day, month, year and total energy arrays.
        /// </summary>
        private void setArray()
        {
            // The history record is built only when the history window object exists and recording
            // is on. Otherwise the method goes straight to the grid snapshot, and the export
            // counter does not move.
            if (frmhHistoryData != null && CommonHelper.IsRecord)
            {
                // Receives one string per column: a timestamp, then every entry of temp, then the
                // entries of the tempTotalData arrays.
                List<string> rundatalist = new List<string>();
                // The order of this array is the column order of the exported record. Inserting,
                // removing or moving an entry shifts every later column of the record.
                string[] temp = {
                        sAutoTestStatus,
                        sSn,
                        sSn10,
                        sSn30,
                        Data278,
                        input277,
                        sStep,
                        heinput275,
                        Data282,
                        Data281,
                        Data283,
                        Data280,
                        Data279,
                        sVersionIn,
                        sCommuVersion,
                        sInvModule,
                        sStatus,
                        sPoutApparent,
                        sIPF,
                        sIPFLorL,
                        sCountdown,
                        sModbusVersion,
                        sVacR,
                        sIacR ,
                        sPacR,
                        sVacS ,
                        sIacS,
                        sPacS ,
                        sVacT,
                        sIacT ,
                        sPacT,
                        sVacRS,
                        sVacST,
                        sVacTR ,
                        sTempInv ,
                        sTempBoost ,
                        sTempIn1,
                        sTempIn2,
                        sISO,
                        sDerating,
                        sTrackerModel, //Tracker型号WIT 0.0++
                        sBDC_OF , //BDC工作状态WIT 1.0++
                        sPreverse,
                        sEactoday ,
                        sEactotal ,
                        sPacActive ,
                        sFac,
                        sFault,
                        sWarn,
                        sSubFault,
                        sSubWarn ,
                        bdcSerialNumber,//BDC 序列号
                        bdcDeviceMode,//0通讯板，1 M3板 3.0++
                        bmsVersion,//BMS(3L TYPE) 3.0++
                        Monitoringversion ,
                        bdcFWversion ,//返回BMS 版本 3.0++
                        m3FWversion ,
                        sBDCmode ,
                        sBDCstatus ,
                        sBdcchrEn,//0.0++
                        sBdcdischrEn,//1.0++
                        sBdcFaultSubCode,//3.0++
                        sBdcWarnSubCode,
                        sBdcFaultcode,
                        sBdcWarncode,
                        sBdcVbat ,
                        sBdcIbat ,
                        sBdcVbus ,
                        sBdcVbus1,
                        sBdcVbus2,
                        sBdcIbb,
                        sBdcIllc ,
                        sBdcTempA ,
                        sBdcTempB,
                        sBusRef,//2.0
                        sBdcPdischr ,
                        sBdcPchr ,
                        sBdcEdischrTotal,
                        sBdcEchrTotal,
                        sBdcVbus2B,//3.0
                        sBdcE_chrDay ,
                        sBdcE_chrTotal ,
                        sBdcE_dischrDay ,
                        sBdcE_dischrTotal ,
                        sBMS_status ,
                        sBMS_mode ,
                        sBMS_errora ,
                        sBMS_errorb,
                        sBMS_warninga,
                        sBMS_warningb,
                        sBMS_warningc ,
                        sBMS_protecta,
                        sBMS_protectb,
                        sBMS_protectc ,
                        sBMS_soc,
                        sBMS_volt,
                        sBMS_curr,
                        sBMS_temp,//BMS电芯温度  3.0++
                        sBMS_maxcurrC,//0.0++
                        sBMS_maxcurrD,//1.0++
                        sBMS_soh ,
                        sBMS_consvolt,
                        sBMS_info,//bms 设备信息3.0++
                        sBMS_comtype,//bms 通讯类型3.0++
                        sEdaypv1 , //组串日生产电量1原来sEdaypv1
                        sEdaypv2, //组串日生产电量2原来sEdaypv2
                        sEdaypv3 , //组串日生产电量3原来sEdaypv3
                        sEdaypv4 , //组串日生产电量4原来sEdaypv4
                        sEdaypv5 , //组串日生产电量5原来sEdaypv5
                        sEdaypv6 , //组串日生产电量6原来sEdaypv6
                        sEdaypv7 , //组串日生产电量7原来sEdaypv7
                        sEdaypv8 , //组串日生产电量8原来sEdaypv8  
                        sEpv1 , //组串累计电量1原来sEpv1
                        sEpv2 , //组串累计电量2原来sEpv2
                        sEpv3 , //组串累计电量3原来sEpv3
                        sEpv4 , //组串累计电量4原来sEpv4
                        sEpv5 , //组串累计电量5原来sEpv5
                        sEpv6 , //组串累计电量6原来sEpv6
                        sEpv7 , //组串累计电量7原来sEpv7
                        sEpv8,  //组串累计电量8原来sEpv8
                        sPpv,
                        sEdaypv,
                        sEpv ,
                        sEpvTime,
                        sPoutin ,//EPS输出视在功率 ++2.0
                        sPoutAprt ,//EPS输出有视功++2.0
                        sPgrid  ,//*g*上网端功率 ++2.0
                        sPfromgridR,
                        sPfromgridS,
                        sPfromgridT,
                        sPfromgrid,
                        sPtogridR,
                        sPtogridS,
                        sPtogridT,
                        sPtogrid,
                        sPloadR,
                        sPloadS,
                        sPloadT,
                        sPload,
                        sVbat,
                        sSOC,
                        sTempBat,
                        sPchr,//++2.0
                        sPdischr,
                        sEchrday,
                        sEchr ,
                        sEdischrday ,
                        sEdischr ,
                        sEtoGridday,
                        sEtoGrid,
                        sEfromGridday,
                        sEfromGrid ,
                        sELoadday ,
                        sELoad ,
                        Foffgrid,
                        sVoffR ,
                        sIoffR,
                        sPoffR ,
                        sVoffS ,
                        sIoffS,
                        sPoffS ,
                        sVoffT ,
                        sIoffT,
                        sPoffT ,
                        /***************WIT 自定义***************/
        sPID_Status,
                        sPID_Fault,

                        /***************MAX 自定义***************/
SVGStatus,
CT_I_R,
CT_I_S,
CT_I_T,
CT_Q_R,
CT_Q_S,
CT_Q_T,
CTHAR_I_R,
CTHAR_I_S,
CTHAR_I_T,
COMP_Q_R,
COMP_Q_S,
COMP_Q_T,
COMPHAR_I_R,
COMPHAR_I_S,
COMPHAR_I_T,
DeratingMode,
sVPbus,
sVNbus,
sVbus,
sTmpInv,
sTmpIpm,
sTmpBoost,
sTmpResvd,
sPVISO,
sRstChk,
sPrac,
sEracday,
sErac,
sPsystem,
sPself,
sEsystem_today,
sEsystem_total,
sEself_today,
sEself_total
                    };

                // These arrays are appended after temp. pDay, eMonth, eYear and eTotal are read as
                // they stand now, before this call refills them further down, so the record
                // carries the values set on an earlier call.
                List<string[]> tempTotalData = new List<string[]>() {
                        sVpv,
sIpv,
sPpvs,
sVString,
sIString,
sPidV,
sPidI,
pDay,
eMonth,
eYear,
eTotal
                };
                for (int i = 0; i < temp.Length; i++)
                {
                    // The system time goes in before the first field only, so each record has one
                    // more column than temp. Column 0 is the timestamp and column 1 is
                    // sAutoTestStatus.
                    if (i == 0) rundatalist.Add(DuiHelperOS.GetSystemDateTime());
                    // Null or empty readings are stored as "0", so the record keeps a fixed column
                    // count and every cell holds a value.
                    if (string.IsNullOrEmpty(temp[i])) rundatalist.Add("0");
                    else rundatalist.Add(temp[i]);
                }
                // Column count, for example: eleven arrays, four of which drop their slot 0, give
                // a record of 1 + temp.Length + (sum of the array lengths − 4) entries.
                for (int i = 0; i < tempTotalData.Count; i++)
                {
                    for (int j = 0; j < tempTotalData[i].Length; j++)
                    {
                        // Lists from index 7 on are pDay, eMonth, eYear and eTotal. Their slot 0
                        // holds the serial number, which is already in the record, so it is
                        // skipped. The per-string arrays before them are copied whole.
                        if (i >= 7 && j == 0) continue;
                        // A null or empty element becomes "0", as in temp. A null array itself
                        // would throw when its Length is read.
                        if (string.IsNullOrEmpty(tempTotalData[i][j])) rundatalist.Add("0");
                        else rundatalist.Add(tempTotalData[i][j]);
                    }
                }
                // The record is sent once every HT_LEFT calls, and then the counter goes back to
                // zero. For example, with HT_LEFT = 5, calls 5, 10, 15 and so on send, and the
                // records built in between are dropped.
                frmhHistoryData.uC_ExportRunData.IntervalCount += 1;
                // IntervalCount is kept on the export control, not in this method, so the count
                // carries over from call to call.
                if (frmhHistoryData.uC_ExportRunData.IntervalCount == HT_LEFT)
                {
                    // frmhHistoryData and uC_ExportRunData were already dereferenced above, so the
                    // null-conditionals matter only for FuncOnSenddata. When no handler is set,
                    // the record is dropped and the counter still goes back to zero.
                    frmhHistoryData?.uC_ExportRunData?.FuncOnSenddata?.Invoke(rundatalist);
                    frmhHistoryData.uC_ExportRunData.IntervalCount = 0;
                }
            }

            // One snapshot in a fixed column order for the run-data grid. Positions 42 to 46 hold
            // inverter temperatures (sTempInv, sTempBoost, sTempIn1, sTempIn2), where strMax below
            // holds sTmpInv, sTmpBoost, sTmpResvd, sTempIn2. The two arrays must keep the same
            // length and order.
            string[] strDev = { sSn, sStatus, sPpv, sVpv[0], sIpv[0], sPpvs[0], sVpv[1],
                sIpv[1],sPpvs[1],
                    sPacActive,
                    sFac,
                    sVacR  ,sIacR ,sPacR ,
                    sVacS  ,sIacS,sPacS ,
                    sVacT  ,sIacT ,sPacT ,
                    sEdaypv,
                    sEpv,
                    sEdaypv1,
                    sEpv1,
                    sEdaypv2,
                    sEpv2,
                    sPload,
                    sPdischr,
                    sPchr,
                    sPgrid,
                    sSOC,
                    sELoadday,
                    sELoad,
                    sEdischrday,
                    sEdischr,
                    sEchrday,
                    sEchr ,
                    sEtoGridday,
                    sEtoGrid,
                    sEfromGridday,
                    sEfromGrid,
                    sTempInv ,
                    sTempBoost ,
                    sTempIn1 ,
                    sTempIn2,
                    sVPBus,
                    sVNBus,
                    sIPF,
                    DeratingMode,
                    sVpv[2], sIpv[2], sPpvs[2],
                    sVpv[3], sIpv[3], sPpvs[3],
                    sVpv[4], sIpv[4], sPpvs[4],
                    sVpv[5], sIpv[5], sPpvs[5],
                    sVpv[6], sIpv[6], sPpvs[6],
                    sVpv[7], sIpv[7], sPpvs[7],
                    sEdaypv3,
                    sEpv3,
                    sEdaypv4,
                    sEpv4,
                    sEdaypv5,
                    sEpv5,
                    sEdaypv6,
                    sEpv6,
                    sEdaypv7,
                    sEpv7,
                    sEdaypv8,
                    sEpv8,
                    sPVISO };
            // Column order for MAX and WIS devices. It matches strDev slot for slot, so the same
            // runData columns work for either family.
            string[] strMax = { sSn, sStatus, sPpv, sVpv[0], sIpv[0], sPpvs[0],
                        sVpv[1], sIpv[1], sPpvs[1],
                        sPacActive,
                        sFac,
                        sVacR, sIacR, sPacR,
                        sVacS, sIacS, sPacS,
                        sVacT, sIacT, sPacT,
                        sEdaypv,
                        sEpv,
                        sEdaypv1,
                        sEpv1,
                        sEdaypv2,
                        sEpv2,
                        sPload,
                        sPdischr,
                        sPchr,
                        sPgrid,
                        sSOC,
                        sELoadday,
                        sELoad,
                        sEdischrday,
                        sEdischr,
                        sEchrday,
                        sEchr,
                        sEtoGridday,
                        sEtoGrid,
                        sEfromGridday,
                        sEfromGrid,
                        sTmpInv,
                        sTmpBoost,
                        sTmpResvd,
                        sTempIn2,
                        sVPbus,
                        sVNbus,
                        sIPF,
                        DeratingMode,
                        sVpv[2],sIpv[2],sPpvs[2],
                        sVpv[3],sIpv[3],sPpvs[3],
                        sVpv[4],sIpv[4],sPpvs[4],
                        sVpv[5],sIpv[5],sPpvs[5],
                        sVpv[6],sIpv[6],sPpvs[6],
                        sVpv[7],sIpv[7],sPpvs[7],
                        sEdaypv3,
                        sEpv3,
                        sEdaypv4,
                        sEpv4 ,
                        sEdaypv5,
                        sEpv5 ,
                        sEdaypv6,
                        sEpv6,
                        sEdaypv7,
                        sEpv7,
                        sEdaypv8,
                        sEpv8,
                        sPVISO };

      

            // The HistorySN list is registered before any item is added. Settings are saved only
            // when AddItem reports a change, so a serial number seen again causes no write.
            DuiHelperSetting.AddDataType("HistorySN", new List<ModelSetting>());
            // Every field of the setting holds the serial number, so the stored entry reads the
            // same whichever field is used.
            ModelSetting mn = new ModelSetting()
            {
                CN = sSn,
                EN = sSn,
                Key = sSn,
                Value = sSn
            };
            // This runs before the serial-number check below, so an empty or null sSn is still
            // passed in as the item's values.
            if (DuiHelperSetting.AddItem("HistorySN", mn)) DuiHelperSetting.SaveSetting();

            // Only the exact names MAX and WIS take strMax. Every other device name takes strDev,
            // including MAX-1500V, which setFlowchart treats like MAX.
            if (CommonHelper.DeviceNow == "MAX" || CommonHelper.DeviceNow == "WIS")
            {
                // runData.Length bounds the loop, so runData must not be longer than strMax or
                // strDev, or indexing throws. A null entry becomes an empty cell instead of "0".
                for (int i = 0; i < runData.Length; i++)
                {
                    runData[i] = "0";
                    runData[i] = strMax[i];
                    if (strMax[i] == null)
                    {
                        runData[i] = "";
                    }
                }
            }
            else
            {
                for (int i = 0; i < runData.Length; i++)
                {
                    runData[i] = "0";
                    runData[i] = strDev[i];
                    if (strDev[i] == null)
                    {
                        runData[i] = "";
                    }
                }
            }

            // Both arrays already put sSn in slot 0, so this line changes something only when sSn
            // is null: the loop made that slot empty, and this puts null back.
            runData[0] = sSn;//record sn ++
            // The history arrays are filled only when a serial number is known. Each row starts
            // with that serial number, and the statistics queries below are keyed by it.
            if (sSn != "" && sSn != null)
            {
                // pDay holds instantaneous powers: slot 1 PV, 2 from grid, 3 to grid, 4 load, 5
                // discharge, 6 charge. Slots 7 to 14 are filled by the loop below.
                pDay[0] = sSn;
                pDay[1] = sPpv;
                pDay[2] = sPfromgrid;
                pDay[3] = sPtogrid;
                pDay[4] = sPload;
                pDay[5] = sPdischr;
                pDay[6] = sPchr;
                // pDay slots 7 to 14 take string powers 0 to 7. pDay must hold at least 15 entries
                // and sPpvs at least 8.
                for (int i = 0; i < 8; i++)
                {
                    // For example, sPpvs[0] lands in pDay[7] and sPpvs[7] in pDay[14].
                    pDay[i + 7] = sPpvs[i];
                }
                // eMonth holds today's energies in the same order as pDay's powers: PV, from grid,
                // to grid, load, discharge, charge.
                eMonth[0] = sSn;
                eMonth[1] = sEdaypv;
                eMonth[2] = sEfromGridday;
                eMonth[3] = sEtoGridday;
                eMonth[4] = sELoadday;
                eMonth[5] = sEdischrday;
                eMonth[6] = sEchrday;

                // Slot 0 of each history row is the serial number, and the history record skips it
                // when it copies these arrays.
                eYear[0] = sSn;
                // The yearly view shows each month as the sum of that month's daily rows for this
                // serial number. That means one database query for each energy type.
                eYear[1] = getmonthSumE("epv");
                // Each call makes its own DBHelper and query, so this block and the eTotal block
                // run twelve queries on every call that has a serial number.
                eYear[2] = getmonthSumE("efromgrid");
                eYear[3] = getmonthSumE("etogrid");
                eYear[4] = getmonthSumE("eload");
                eYear[5] = getmonthSumE("edischarge");
                eYear[6] = getmonthSumE("echarge");

                // The type keys below match those used for eYear, so eTotal[n] is the lifetime
                // figure for the same quantity as eYear[n].
                eTotal[0] = sSn;
                // The lifetime total is the sum of the yearly rows, so it is only as complete as
                // the yearly table in the local database.
                eTotal[1] = getyearSumE("epv");
                eTotal[2] = getyearSumE("efromgrid");
                eTotal[3] = getyearSumE("etogrid");
                eTotal[4] = getyearSumE("eload");
                eTotal[5] = getyearSumE("edischarge");
                eTotal[6] = getyearSumE("echarge");
            }
        }

        /// <summary>
        /// 累计当月能量
        /// </summary>
        /// <param name="dataType">数据类型，如 epv</param>
        /// <returns></returns>
        private string getmonthSumE(string dataType)
        {
            // Each table row becomes one "-"-separated token, with its fields joined by " ; ", and
            // each token is converted to a double and added up. For example, rows 3.2 and 4.1 give
            // "3.2-4.1", which sums to 7.3. A null table returns "0".
            double res = 0;
            DataTable tmp = new DataTable();
            // A new DBHelper is made on every call, and nothing is kept between sums.
            DBHelper db = new DBHelper();
            // The rows come from SelectEtomonth for the current sSn and the given type key.
            tmp = db.SelectEtomonth(sSn, dataType);
            if (tmp != null)
            {
                // A row with several columns becomes a single token such as "a ; b", and that
                // whole token is passed to StrToDouble.
                string tmpStr = string.Join("-", tmp.Rows.OfType<DataRow>().Select(x => string.Join(" ; ", x.ItemArray)));
                // Array.ConvertAll runs HelperConvert.StrToDouble on each token and keeps each
                // result at the same index, giving one value per row.
                double[] eleArr = Array.ConvertAll<string, double>(tmpStr.Split('-'), HelperConvert.StrToDouble);

                // The values are simply added; an empty array leaves res at 0.
                for (int i = 0; i < eleArr.Length; i++)
                {
                    res += eleArr[i];
                }
            }
            // double.ToString uses the current culture, so 7.3 may come back as "7,3" where a
            // decimal comma is used.
            return res.ToString();
        }
        private string getyearSumE(string dataType)
        {
            // Works the same way as getmonthSumE, but over the yearly rows. There is no null check
            // on the returned table.
            double res = 0;
            DataTable tmp = new DataTable();
            DBHelper db = new DBHelper();
            // Reads the stored yearly rows for the current sSn and the given type; each row counts
            // once toward the lifetime total.
            tmp = db.SelectEtoyear(sSn, dataType);

            // The rows are joined and split as in getmonthSumE, so each row gives one token.
            string tmpStr = string.Join("-", tmp.Rows.OfType<DataRow>().Select(x => string.Join(" ; ", x.ItemArray)));
            double[] eleArr = Array.ConvertAll<string, double>(tmpStr.Split('-'), HelperConvert.StrToDouble);

            for (int i = 0; i < eleArr.Length; i++)
            {
                res += eleArr[i];
            }

            // Returned as culture-formatted text, as in getmonthSumE.
            return res.ToString();
        }
        #endregion

        #region DSP set
        /// <summary>
        /// Updates the power-flow labels and arrow images from the current readings. It uses a
        /// total across devices when multi-device mode is on and the first entry of the slave
        /// selector is chosen, and one device's values otherwise.
        /// </summary>
        private void setFlowchart()
        {
            // Multi-device view. dicSetFlowchart maps a field name to its value on each device
            // index. Values are added across devices, except the status, which is picked.
            if (isOpenMultiStr == "True" && combobox_slaveSelectedIndex == 0)
            {
                // Each entry of dicSetFlowchart is one field, and its inner dictionary maps a
                // device index to that device's text. Every field is summed, but only some keys
                // have a label below.
                foreach (KeyValuePair<string, Dictionary<int, string>> item in dicSetFlowchart)
                {
                    if (item.Key == "sStatus")
                    {
                        // For example, codes "3" then "5" give "PV Bat Online" because 3 is passed
                        // over, while "3" and "3" give "Error".
                        int index_current_num = 0;//当前序列号上面的索引
                        bool flag = false;
                        foreach (KeyValuePair<int, string> l in item.Value)//
                        {
                            // Convert.ToInt32 with base 16 throws FormatException for text that is
                            // not hex, so each device's status is expected to be a hex code.
                            string _vStatus = l.Value;
                            // The names are indexed by status code, so the entry at position n is
                            // the name for code n.
                            string[] temparray = new string[]{
                                "Standby",
                                "Checking",
                                "OffGrid",
                                "Error",
                                "Programming",
                                "PV Bat Online",
                                "Bat Online",
                                "PV Bat Offline",
                                "Bat Offline",
                                "Bypass"
                            };

                            // The status code is read as hex. Codes 0 to 8 are names from
                            // temparray. Any other text is shown as it is, and the loop goes on to
                            // the next device.
                            index_current_num = Convert.ToInt32(_vStatus, 16);//拿到序列号1上面的索引
                            // Hex parsing reads "A" as 10, which is outside the range and goes to
                            // the else branch.
                            if (index_current_num >= 0 && index_current_num <= 8)
                            {
                                // The first code in the range that is not Error (3) stops the
                                // search. The name shown is then taken from the device that
                                // matched. If no device gives such a
                                // code, the status becomes "Error".
                                if (index_current_num != 3)//判断是否是Error,是的话序列号2没有就从上到下找到为止
                                {
                                    // In this branch the code is already known to be in 0 to 8 and
                                    // not 3, so the array lookup stays inside the array.
                                    int index_second_num = index_current_num;
                                    if (index_second_num >= 0 && index_second_num <= 8)
                                        sStatus = temparray[index_second_num];
                                    flag = true;
                                    break;
                                }
                            }
                            else
                            {
                                // This branch leaves flag false, so the raw text set here is
                                // replaced by "Error" after the loop unless a later device gives a
                                // matching code.
                                sStatus = _vStatus;
                            }
                        }
                        // flag becomes true only on the break, so "Error" is set whenever no
                        // device gave a usable code, including when the sStatus dictionary is
                        // empty.
                        if (!flag)
                            sStatus = "Error";
                        // The chosen status goes to both status labels.
                        label671.Text = sStatus;
                        label364.Text = sStatus;
                    }
                  
                    // Values that do not parse as a double are ignored. For example, "1500.5",
                    // "2000" and "--" sum to 3500.5, shown as "3500.5W".
                    double count = 0;
                    // The sum runs for every key, sStatus included. Status codes that parse as
                    // numbers are added as well, but none of the label checks below uses that key.
                    foreach (KeyValuePair<int, string> l in item.Value)
                    {
                        string sTemp = l.Value.ToString();
                       if(double.TryParse( sTemp,out double result))
                            count += result;
                    }
                    // Only these keys reach a label. labelTop, labelright, label682 and label683
                    // get a "W" suffix, and the rest show the bare number. "#0.0" keeps one
                    // decimal, so a sum of 0 shows as "0.0".
                    if (item.Key == "sPpv")
                        labelTop.Text = count.ToString("#0.0") + "W";
                    if (item.Key == "sPloadR")
                        labelright.Text = count.ToString("#0.0") + "W";
                    if (item.Key == "sPreverse")
                        label682.Text = count.ToString("#0.0") + "W";
                    if (item.Key == "sPpv4")
                        label683.Text = count.ToString("#0.0") + "W";
                    // These two use plain ToString, so 3500.5 stays "3500.5" and 3500 shows as
                    // "3500".
                    if (item.Key == "sIoffR")
                        label447.Text = count.ToString();
                    if (item.Key == "sPoffR")
                        label449.Text = count.ToString();
                    // Load, charge, discharge, string power and PV energy labels take one decimal
                    // and no unit.
                    if (item.Key == "sPload")
                        label355.Text = count.ToString("#0.0");
                    if (item.Key == "sPchr")
                        label348.Text = count.ToString("#0.0");
                    if (item.Key == "sPdischr")
                        label358.Text = count.ToString("#0.0");
                    if (item.Key == "sPpvs")
                        label361.Text = count.ToString("#0.0");
                    if (item.Key == "sEdaypv1")
                        label360.Text = count.ToString("#0.0");
                    if (item.Key == "sEpv1")
                        label357.Text = count.ToString("#0.0");

                    // Model properties whose UIHelpAttribute StartAdd text equals the field name
                    // get the summed value. Invoke runs the setter on the UI thread.
                    PropertyInfo[] propertyInfos = SPHelecticModel.GetType().GetProperties();
                    // Reflection runs again for each dictionary entry, so on each call every field
                    // is compared with every attributed property of the model.
                    Array.ForEach<PropertyInfo>(propertyInfos, p =>
                    {
                        var atr = p.GetCustomAttribute<UIHelpAttribute>();
                        if (atr != null)
                        {
                            // Invoke waits until the setter has run on the UI thread, so the model
                            // holds the new value before the next property is checked.
                            this.Invoke(new Action(() =>
                            {
                                if (atr.StartAdd.ToString() == item.Key)
                                    p.SetValue(SPHelecticModel, count.ToString("#0.0"));
                            }));
                        }
                    });
                    // Hands the model back through HelperWin.UpdateUI so the bound electric view
                    // refreshes from the same data.
                    if (SPH_EletricModel.Default != null)
                        HelperWin.UpdateUI(this, (o) =>
                        {
                            SPH_EletricModel.Default.DataModel = o;
                        }, SPH_EletricModel.Default);
                }

            }
            else
            {
                // In single-device view the status goes straight to label671, without the code
                // lookup used for several devices.
                label671.Text = sStatus;
                //计算光伏-负载-电网-储能的功率方向偏移量
                //光伏方向
                if (CommonHelper.DeviceNow == "MAX" || CommonHelper.DeviceNow == "MAX-1500V" || CommonHelper.DeviceNow == "TL3-X" || CommonHelper.DeviceNow == "WIT系列")
                {
                    // For these device names the PV arrow is always drawn, even when sPpv is zero
                    // or empty.
                    labelTop.Text = sPpv + "W";
                    pictureBox8.Image = Properties.Resources.system_solor_arrow1;
                }
                else
                {
                    // Zero can come as "0", "0.0" or "0,0", the last from cultures that use a
                    // decimal comma. All of them, as well as null or empty, hide the arrow.
                    if (sPpv != null && sPpv != "" && sPpv != "0" && sPpv != "0.0" && sPpv != "0,0")
                    {
                        labelTop.Text = sPpv + "W";
                        pictureBox8.Image = Properties.Resources.system_solor_arrow1;
                    }
                    else
                    {
                        // The label still shows the value, so zero appears as "0W" while the arrow
                        // is hidden; a null sPpv shows as "W".
                        labelTop.Text = sPpv + "W";
                        pictureBox8.Image = null;
                    }
                }
                //负载方向
                if (sPload != null && sPload != "" && sPload != "0" && sPload != "0.0" && sPload != "0,0")
                {
                    // Load uses sPload first and falls back to sPloadR only when the total is zero
                    // or empty.
                    labelright.Text = sPload + "W";
                    pictureBox10.Image = Properties.Resources.system_load_arrow1;
                }
                else
                {
                    if (sPloadR != null && sPloadR != "" && sPloadR != "0" && sPloadR != "0.0" && sPloadR != "0,0")
                    {
                        labelright.Text = sPloadR + "W";
                        pictureBox10.Image = Properties.Resources.system_load_arrow1;
                    }
                    else
                    {
                        // When both load values are zero or empty, the total is shown and the
                        // arrow is hidden.
                        labelright.Text = sPload + "W";
                        pictureBox10.Image = null;
                    }
                }
                //电网方向
                if (CommonHelper.DeviceNow != "TL-X") //电网方向
                {
                    // The same zero test as for PV decides whether any grid arrow is drawn at all.
                    if (sPgrid != null && sPgrid != "" && sPgrid != "0" && sPgrid != "0.0" && sPgrid != "0,0")
                    {
                        // A leading minus sign is removed from the text and the arrow image is
                        // swapped, so the sign shows as direction, not as a number. Substring is
                        // reached only for non-empty text.
                        if (sPgrid.Substring(0, 1) == "-")
                        {
                            // For example, "-1200" becomes "1200W" with the PV-style arrow image,
                            // while "1200" stays as it is with the grid arrow.
                            label682.Text = sPgrid.Remove(0, 1) + "W";
                            pictureBox7.Image = Properties.Resources.system_solor_arrow1;
                        }
                        else
                        {
                            label682.Text = sPgrid + "W";
                            pictureBox7.Image = Properties.Resources.system_grid_arrow1;
                        }
                    }
                    else
                    {
                        label682.Text = sPgrid + "W";
                        pictureBox7.Image = null;
                    }
                }

                else
                {
                    // TL-X takes its grid figure from sPreverse. When the value is null or empty,
                    // the grid arrow is still drawn.
                    if (sPreverse != null && sPreverse != "" && sPreverse.Substring(0, 1) == "-")
                    {
                        // Same sign rule as the other grid branch, but with no zero test, so "0"
                        // still draws the grid arrow.
                        label682.Text = sPreverse.Remove(0, 1) + "W";
                        pictureBox7.Image = Properties.Resources.system_solor_arrow1;
                    }
                    else
                    {
                        // A null or empty sPreverse shows "W" alone beside the grid arrow.
                        label682.Text = sPreverse + "W";
                        pictureBox7.Image = Properties.Resources.system_grid_arrow1;
                    }
                }

                // The generator path follows the same sign rule as the grid: a minus sign gives
                // the reversed arrow with the sign removed.
                if (sPGEN != null && sPGEN != "" && sPGEN.Substring(0, 1) == "-")
                {
                    // For example, "-800" gives "800W" with the reversed arrow; a null sPGEN gives
                    // "W" with the grid arrow.
                    label379.Text = sPGEN.Remove(0, 1) + "W";
                    pictureBox13.Image = Properties.Resources.system_solor_arrow1;
                }
                else
                {
                    label379.Text = sPGEN + "W";
                    pictureBox13.Image = Properties.Resources.system_grid_arrow1;
                }


                // Unlike the branches above, the battery branch goes by
                // CurrentSelectedSecondDeviceName instead of DeviceNow.
                if (CurrentSelectedSecondDeviceName == CommonHelper.CurrentDeviceName.WITXHU || CurrentSelectedSecondDeviceName == CommonHelper.CurrentDeviceName.WITSeries || CurrentSelectedSecondDeviceName == CommonHelper.CurrentDeviceName.WIT系列)//储能方向
                {
                    // For WIT models the sign of sPchr alone sets the direction. A minus sign
                    // means discharge, and the minus stays in the text.
                    if (sPchr != null && sPchr != "" && sPchr != "0" && sPchr != "0.0" && sPchr != "0,0" && sPchr.Contains("-"))
                    {
                        // For example, "-500" shows as "-500W" with the discharge arrow.
                        label683.Text = sPchr + "W";
                        pictureBox9.Image = Properties.Resources.system_bat_arrow3;//储能放电
                    }
                    else
                    {
                        double sPchr_value = 0;
                        // Any value that parses, zero included, shows the charge arrow. Text that
                        // does not parse shows no arrow. Null leaves the label as it was.
                        if (double.TryParse(sPchr, out sPchr_value))
                        {
                            // The parsed number is formatted again, so "500.0" shows as "500W" and
                            // "0" as "0W" with the charge arrow.
                            label683.Text = sPchr_value.ToString() + "W";
                            pictureBox9.Image = Properties.Resources.system_tobat_arrow3;//储能充电
                        }
                        else if (sPchr != null)
                        {
                            // Text such as "--" keeps its text with a "W" suffix and no arrow.
                            label683.Text = sPchr + "W";
                            pictureBox9.Image = null;
                        }
                    }
                }
                else
                {
                    // Charging is checked before discharging, so if both are non-zero, only the
                    // charge figure is shown.
                    if (sPchr != null && sPchr != "" && sPchr != "0" && sPchr != "0.0" && sPchr != "0,0")
                    {
                        // For example, sPchr "300" with sPdischr "200" shows "300W" with the
                        // charge arrow.
                        label683.Text = sPchr + "W";
                        pictureBox9.Image = Properties.Resources.system_tobat_arrow3;//储能充电
                    }
                    else if (sPdischr != null && sPdischr != "" && sPdischr != "0" && sPdischr != "0.0" && sPdischr != "0,0")
                    {
                        // Discharge is shown only when the charge value is zero or empty.
                        label683.Text = sPdischr + "W";
                        pictureBox9.Image = Properties.Resources.system_bat_arrow3;//储能放电
                    }
                    else
                    {
                        // Neither path has power, so the discharge value is shown, for example
                        // "0W", with no arrow.
                        label683.Text = sPdischr + "W";
                        pictureBox9.Image = null;
                    }
                }
            }
        }
        #endregion
    }
}
