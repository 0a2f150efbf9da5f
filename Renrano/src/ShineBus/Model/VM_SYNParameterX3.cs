/*
 * Exposes one device parameter record as a flat set of string properties. Each property passes
 * straight through to the field of the same name on the inherited _DataModel. The getter returns
 * that field, and the setter hands it by reference to the base class's Set helper. Regions group
 * the properties into system info, breaker and contactor feedback bits, temperatures, off-grid box
 * grid readings, generator, oil engine, load, external PV and a closing feedback and control
 * block. Each property carries a UIHelp attribute with a Chinese group and label, an English label
 * in EnString and an English group in EnTitleString. The class keeps no values of its own, so
 * every read or write touches only the shared model object.
 */
using ShineBus.Model;
using Renrano.Core.Base;
using Renrano.Core.DataModel;

namespace ShineBus.Model
{
    /// <summary>
    /// BaseSYNParameterModel supplies both _DataModel and Set, and every member below depends on
    /// them. If the base class's model type changes, each field name used here must still exist on
    /// it with a type that Set accepts by ref.
    /// </summary>
    public class VM_SYNParameterX3 : BaseSYNParameterModel
    {
        #region 系统信息
        /// <summary>
        /// These three entries share the SystemInfo English title. The third UIHelp argument,
        /// 1000F, is the same on every attribute in this class, so it does not tell one entry from
        /// another.
        /// </summary>
        [UIHelp("系统信息", "旁路开关状态", 1000F, EnString = "ubBypassStatus", EnTitleString = "SystemInfo")]
        public string ubBypassStatus { get => _DataModel.ubBypassStatus;
            // Passing the field by ref lets Set write directly into the model object's field
            // instead of into a copy. Replacing this with a plain assignment would skip anything
            // Set does beyond storing the value.
            set => Set(ref _DataModel.ubBypassStatus, value);
        }
        [UIHelp("系统信息", "工作模式", 1000F, EnString = "Mode", EnTitleString = "SystemInfo")]
        public virtual string ubMasterSetInvMode { get => _DataModel.ubMasterSetInvMode;
            set => Set(ref _DataModel.ubMasterSetInvMode, value);
        }
        [UIHelp("系统信息", "通信标志", 1000F, EnString = "ComState", EnTitleString = "SystemInfo")]
        public string uwComState { get => _DataModel.uwComState;
            set => Set(ref _DataModel.uwComState, value);
        }
        #endregion
        #region 反馈及控制状态
        /// <summary>
        /// BIT1 to BIT7 carry breaker feedback, labelled bQF1 to bQF7 in EnString. The property
        /// name decides which model field is read, not the label, so editing a label never changes
        /// the data shown beside it.
        /// </summary>
        [UIHelp("反馈及控制状态信息", "主回路断路器", 1000F, EnString = "bQF1", EnTitleString = "Feedback")]
        public string BIT1
        {
            get => _DataModel.BIT1;
            // All the BITn setters follow the same pattern: the value goes to Set with the
            // matching _DataModel.BITn field. Copying an accessor to add a bit means changing both
            // the getter and the setter field names.
            set => Set(ref _DataModel.BIT1, value);
        }
        [UIHelp("反馈及控制状态信息", "负载旁边路断路", 1000F, EnString = "bQF2", EnTitleString = "Feedback")]
        public string BIT2
        {
            get => _DataModel.BIT2;
            set => Set(ref _DataModel.BIT2, value);
        }
        [UIHelp("反馈及控制状态信息", "油机断路器", 1000F, EnString = "bQF3", EnTitleString = "Feedback")]
        public string BIT3
        {
            get => _DataModel.BIT3;
            set => Set(ref _DataModel.BIT3, value);
        }
        [UIHelp("反馈及控制状态信息", "负载旁路到电网断路器", 1000F, EnString = "bQF4", EnTitleString = "Feedback")]
        public string BIT4
        {
            get => _DataModel.BIT4;
            set => Set(ref _DataModel.BIT4, value);
        }
        [UIHelp("反馈及控制状态信息", "PCS1断路器", 1000F, EnString = "bQF5", EnTitleString = "Feedback")]
        public string BIT5
        {
            get => _DataModel.BIT5;
            set => Set(ref _DataModel.BIT5, value);
        }
        [UIHelp("反馈及控制状态信息", "PCS2断路器", 1000F, EnString = "bQF6", EnTitleString = "Feedback")]
        public string BIT6
        {
            get => _DataModel.BIT6;
            set => Set(ref _DataModel.BIT6, value);
        }
        [UIHelp("反馈及控制状态信息", "PCS3断路器", 1000F, EnString = "bQF7", EnTitleString = "Feedback")]
        public string BIT7
        {
            get => _DataModel.BIT7;
            set => Set(ref _DataModel.BIT7, value);
        }
        /// <summary>
        /// Contactor feedback KM1, KM2 and KM3 is read from BIT9, BIT10 and BIT11. The ARM and DSP
        /// markers for the first two appear only in the Chinese labels.
        /// </summary>
        [UIHelp("反馈及控制状态信息", "接触器1(ARM)", 1000F, EnString = "KM1", EnTitleString = "Feedback")]
        public string BIT9
        {
            get => _DataModel.BIT9;
            set => Set(ref _DataModel.BIT9, value);
        }
        [UIHelp("反馈及控制状态信息", "接触器2(DSP)", 1000F, EnString = "KM2", EnTitleString = "Feedback")]
        public string BIT10
        {
            get => _DataModel.BIT10;
            set => Set(ref _DataModel.BIT10, value);
        }
        [UIHelp("反馈及控制状态信息", "接触器3", 1000F, EnString = "KM3", EnTitleString = "Feedback")]
        public string BIT11
        {
            get => _DataModel.BIT11;
            set => Set(ref _DataModel.BIT11, value);
        }
        /// <summary>
        /// Emergency stop feedback is held in BIT12 with the English label EmerentyFb12. EnString
        /// is a plain string argument, so the label shows exactly as written.
        /// </summary>
        [UIHelp("反馈及控制状态信息", "急停", 1000F, EnString = "EmerentyFb12", EnTitleString = "Feedback")]
        public string BIT12
        {
            get => _DataModel.BIT12;
            set => Set(ref _DataModel.BIT12, value);
        }
        [UIHelp("反馈及控制状态信息", "柜门状态", 1000F, EnString = "Inlock", EnTitleString = "Feedback")]
        public string BIT13
        {
            get => _DataModel.BIT13;
            set => Set(ref _DataModel.BIT13, value);
        }
        /// <summary>
        /// EnString values can contain spaces, as SPD Status here and Smoke Alarm for BIT15 show.
        /// Any lookup keyed on these labels must keep the space.
        /// </summary>
        [UIHelp("反馈及控制状态信息", "防雷器状态", 1000F, EnString = "SPD Status", EnTitleString = "Feedback")]
        public string BIT14
        {
            get => _DataModel.BIT14;
            set => Set(ref _DataModel.BIT14, value);
        }
        [UIHelp("反馈及控制状态信息", "烟雾报警状态", 1000F, EnString = "Smoke Alarm", EnTitleString = "Feedback")]
        public string BIT15
        {
            get => _DataModel.BIT15;
            set => Set(ref _DataModel.BIT15, value);
        }
        /// <summary>
        /// Oil engine status in BIT16 is the last entry under the Feedback English title. The
        /// temperatures that follow stay in the same region but use a different title.
        /// </summary>
        [UIHelp("反馈及控制状态信息", "油机状态", 1000F, EnString = "OilGenerationStatus", EnTitleString = "Feedback")]
        public string BIT16
        {
            get => _DataModel.BIT16;
            set => Set(ref _DataModel.BIT16, value);
        }
        /// <summary>
        /// The temperatures switch to the Temp English title. Tips runs 1, 2, 3 across the SCR R, S
        /// and T readings, in the same order as the three properties.
        /// </summary>
        [UIHelp("温度信息", "SCR_R温度", 1000F, Tips = "1", EnString = "SCR_R", EnTitleString = "Temp")]
        public string uwScrRTemp
        {
            get => _DataModel.uwScrRTemp;
            set => Set(ref _DataModel.uwScrRTemp, value);
        }
        [UIHelp("温度信息", "SCR_S温度", 1000F, Tips = "2", EnString = "SCR_S", EnTitleString = "Temp")]
        public string uwScrSTemp
        {
            get => _DataModel.uwScrSTemp;
            set => Set(ref _DataModel.uwScrSTemp, value);
        }
        [UIHelp("温度信息", "SCR_T温度", 1000F, Tips = "3", EnString = "SCR_T", EnTitleString = "Temp")]
        public string uwScrTTemp
        {
            get => _DataModel.uwScrTTemp;
            set => Set(ref _DataModel.uwScrTTemp, value);
        }
        #endregion
        #region 离网盒子电网信息
        /// <summary>
        /// For the off-grid box grid readings, Tips counts from 1 to 12. It covers R, S and T
        /// voltage, then current, then active power, then frequency, so a new entry in this group
        /// would take the next number in sequence.
        /// </summary>
        [UIHelp("离网盒子电网信息", "离网盒子电网R相电压", 1000F, Tips = "1", EnString = "GridVoltageR", EnTitleString = "SystemInfo")]
        public string uwGridRVol
        {
            get => _DataModel.uwGridRVol;
            set => Set(ref _DataModel.uwGridRVol, value);
        }
        [UIHelp("离网盒子电网信息", "离网盒子电网S相电压", 1000F, Tips = "2", EnString = "GridVoltageS", EnTitleString = "SystemInfo")]
        public string uwGridVoltS
        {
            get => _DataModel.uwGridVoltS;
            set => Set(ref _DataModel.uwGridVoltS, value);
        }
        [UIHelp("离网盒子电网信息", "离网盒子电网T相电压", 1000F, Tips = "3", EnString = "GridVoltageT", EnTitleString = "SystemInfo")]
        public string uwGridVoltT
        {
            get => _DataModel.uwGridVoltT;
            set => Set(ref _DataModel.uwGridVoltT, value);
        }
        [UIHelp("离网盒子电网信息", "离网盒子电网R相电流", 1000F, Tips = "4", EnString = "GridEletricR", EnTitleString = "SystemInfo")]
        public string uwGridRCurr
        {
            get => _DataModel.uwGridRCurr;
            set => Set(ref _DataModel.uwGridRCurr, value);
        }
        [UIHelp("离网盒子电网信息", "离网盒子电网S相电流", 1000F, Tips = "5", EnString = "GridEletricS", EnTitleString = "SystemInfo")]
        public string uwGridSCurr
        {
            get => _DataModel.uwGridSCurr;
            set => Set(ref _DataModel.uwGridSCurr, value);
        }
        [UIHelp("离网盒子电网信息", "离网盒子电网T相电流", 1000F, Tips = "6", EnString = "GridEletricT", EnTitleString = "SystemInfo")]
        public string uwGridTCurr
        {
            get => _DataModel.uwGridTCurr;
            set => Set(ref _DataModel.uwGridTCurr, value);
        }
        /// <summary>
        /// Each accessor uses its own exact field name. For example, the R-phase active power
        /// labelled GridPowerR reads and writes _DataModel.dDgSPower, so search by the property
        /// name shown here, not by the label.
        /// </summary>
        [UIHelp("离网盒子电网信息", "离网盒子电网R相有功功率", 1000F, Tips = "7", EnString = "GridPowerR", EnTitleString = "SystemInfo")]
        public string dDgSPower
        {
            get => _DataModel.dDgSPower;
            set => Set(ref _DataModel.dDgSPower, value);
        }
        [UIHelp("离网盒子电网信息", "离网盒子电网S相有功功率", 1000F, Tips = "8", EnString = "GridPowerS", EnTitleString = "SystemInfo")]
        public string dGridSPower
        {
            get => _DataModel.dGridSPower;
            set => Set(ref _DataModel.dGridSPower, value);
        }
        [UIHelp("离网盒子电网信息", "离网盒子电网T相有功功率", 1000F, Tips = "9", EnString = "GridPowerT", EnTitleString = "SystemInfo")]
        public string uwGridTPower
        {
            get => _DataModel.uwGridTPower;
            set => Set(ref _DataModel.uwGridTPower, value);
        }
        /// <summary>
        /// The three frequency entries close the grid group with Tips 10, 11 and 12, bound to
        /// uwGridFreq, uwGridFreqS and uwGridTFreqT respectively.
        /// </summary>
        [UIHelp("离网盒子电网信息", "离网盒子电网R相频率", 1000F, Tips = "10", EnString = "GridFreqR", EnTitleString = "SystemInfo")]
        public string uwGridFreq
        {
            get => _DataModel.uwGridFreq;
            set => Set(ref _DataModel.uwGridFreq, value);
        }
        [UIHelp("离网盒子电网信息", "离网盒子电网S相频率", 1000F, Tips = "11", EnString = "GridFreqS", EnTitleString = "SystemInfo")]
        public string uwGridFreqS
        {
            get => _DataModel.uwGridFreqS;
            set => Set(ref _DataModel.uwGridFreqS, value);
        }
        [UIHelp("离网盒子电网信息", "离网盒子电网T相频率", 1000F, Tips = "12", EnString = "GridFreqT", EnTitleString = "SystemInfo")]
        public string uwGridTFreqT
        {
            get => _DataModel.uwGridTFreqT;
            set => Set(ref _DataModel.uwGridTFreqT, value);
        }
        #endregion
        #region 发电机信息
        /// <summary>
        /// The generator group has four single values (voltage, current, power and frequency), not
        /// per-phase readings, numbered with Tips 1 to 4.
        /// </summary>
        [UIHelp("发电机信息", "电压", 1000F, Tips = "1", EnString = "Voltage", EnTitleString = "SystemInfo")]
        public string uwGenVolt
        {
            get => _DataModel.uwGenVolt;
            set => Set(ref _DataModel.uwGenVolt, value);
        }
        [UIHelp("发电机信息", "电流", 1000F, Tips = "2", EnString = "Electric", EnTitleString = "SystemInfo")]
        public string uwGenCurr
        {
            get => _DataModel.uwGenCurr;
            set => Set(ref _DataModel.uwGenCurr, value);
        }
        [UIHelp("发电机信息", "功率", 1000F, Tips = "3", EnString = "Power", EnTitleString = "SystemInfo")]
        public string DGenWatt
        {
            get => _DataModel.DGenWatt;
            set => Set(ref _DataModel.DGenWatt, value);
        }
        [UIHelp("发电机信息", "频率", 1000F, Tips = "4", EnString = "Freq", EnTitleString = "SystemInfo")]
        public string uwGenFreq
        {
            get => _DataModel.uwGenFreq;
            set => Set(ref _DataModel.uwGenFreq, value);
        }
        #endregion
        #region 油机电网
        /// <summary>
        /// The oil engine group repeats the R, S, T voltage, current and active power layout with
        /// Tips 1 to 9. Its fields are distinct from the grid group's fields.
        /// </summary>
        [UIHelp("油机信息", "油机R相电压", 1000F, Tips = "1", EnString = "OilGVoltageR", EnTitleString = "SystemInfo")]
        public string uwDgRVol
        {
            get => _DataModel.uwDgRVol;
            set => Set(ref _DataModel.uwDgRVol, value);
        }
        [UIHelp("油机信息", "油机S相电压", 1000F, Tips = "2", EnString = "OilGVoltageS", EnTitleString = "SystemInfo")]
        public string uwDgSVol
        {
            get => _DataModel.uwDgSVol;
            set => Set(ref _DataModel.uwDgSVol, value);
        }
        [UIHelp("油机信息", "油机T相电压", 1000F, Tips = "3", EnString = "OilGVoltageT", EnTitleString = "SystemInfo")]
        public string uwDgTVol
        {
            get => _DataModel.uwDgTVol;
            set => Set(ref _DataModel.uwDgTVol, value);
        }
        [UIHelp("油机信息", "油机R相电流", 1000F, Tips = "4", EnString = "OilGElectricR", EnTitleString = "SystemInfo")]
        public string uwDgRCurr
        {
            get => _DataModel.uwDgRCurr;
            set => Set(ref _DataModel.uwDgRCurr, value);
        }
        [UIHelp("油机信息", "油机S相电流", 1000F, Tips = "5", EnString = "OilGElectricS", EnTitleString = "SystemInfo")]
        public string uwDgSCurr
        {
            get => _DataModel.uwDgSCurr;
            set => Set(ref _DataModel.uwDgSCurr, value);
        }
        [UIHelp("油机信息", "油机T相电流", 1000F, Tips = "6", EnString = "OilGElectricT", EnTitleString = "SystemInfo")]
        public string uwDgTCurr
        {
            get => _DataModel.uwDgTCurr;
            set => Set(ref _DataModel.uwDgTCurr, value);
        }
        [UIHelp("油机信息", "油机R相有功功率", 1000F, Tips = "7", EnString = "OilGPowerR", EnTitleString = "SystemInfo")]
        public string dDgRPower
        {
            get => _DataModel.dDgRPower;
            set => Set(ref _DataModel.dDgRPower, value);
        }
        [UIHelp("油机信息", "油机S相有功功率", 1000F, Tips = "8", EnString = "OilGPowerS", EnTitleString = "SystemInfo")]
        public string dDgSPower6
        {
            get => _DataModel.dDgSPower6;
            set => Set(ref _DataModel.dDgSPower6, value);
        }
        [UIHelp("油机信息", "油机T相有功功率", 1000F, Tips = "9", EnString = "OilGPowerT", EnTitleString = "OilGInfo")]
        public string dDgTPower7
        {
            get => _DataModel.dDgTPower7;
            set => Set(ref _DataModel.dDgTPower7, value);
        }
        #endregion
        #region 负载
        /// <summary>
        /// Every load entry uses the LoadPowerInfo English title. Its fields carry numeric
        /// suffixes, such as uwDgRVol0 for R-phase voltage, which keeps them apart from the oil
        /// engine fields without suffixes.
        /// </summary>
        [UIHelp("负载信息", "负载R相电压", 1000F, Tips = "1", EnString = "LoadVoltageR", EnTitleString = "LoadPowerInfo")]
        public string uwDgRVol0
        {
            get => _DataModel.uwDgRVol0;
            set => Set(ref _DataModel.uwDgRVol0, value);
        }
        [UIHelp("负载信息", "负载S相电压", 1000F, Tips = "2", EnString = "LoadVoltageS", EnTitleString = "LoadPowerInfo")]
        public string uwDgSVol9
        {
            get => _DataModel.uwDgSVol9;
            set => Set(ref _DataModel.uwDgSVol9, value);
        }
        [UIHelp("负载信息", "负载T相电压", 1000F, Tips = "3", EnString = "LoadVoltageT", EnTitleString = "LoadPowerInfo")]
        public string uwDgTVol8
        {
            get => _DataModel.uwDgTVol8;
            set => Set(ref _DataModel.uwDgTVol8, value);
        }
        [UIHelp("负载信息", "负载R相电流", 1000F, Tips = "4", EnString = "LoadEletricR", EnTitleString = "LoadPowerInfo")]
        public string uwDgRCurr5
        {
            get => _DataModel.uwDgRCurr5;
            set => Set(ref _DataModel.uwDgRCurr5, value);
        }
        [UIHelp("负载信息", "负载S相电流", 1000F, Tips = "5", EnString = "LoadEletricS", EnTitleString = "LoadPowerInfo")]
        public string uwDgSCurr6
        {
            get => _DataModel.uwDgSCurr6;
            set => Set(ref _DataModel.uwDgSCurr6, value);
        }
        [UIHelp("负载信息", "负载T相电流", 1000F, Tips = "6", EnString = "LoadEletricT", EnTitleString = "LoadPowerInfo")]
        public string uwDgTCurr7
        {
            get => _DataModel.uwDgTCurr7;
            set => Set(ref _DataModel.uwDgTCurr7, value);
        }
        /// <summary>
        /// Load active power for R, S and T is bound to dDgRPower0, dDgSPower9 and dDgTPower8, with
        /// Tips 7, 8 and 9.
        /// </summary>
        [UIHelp("负载信息", "负载R相有功功率", 1000F, Tips = "7", EnString = "LoadPowerR", EnTitleString = "LoadPowerInfo")]
        public string dDgRPower0
        {
            get => _DataModel.dDgRPower0;
            set => Set(ref _DataModel.dDgRPower0, value);
        }
        [UIHelp("负载信息", "负载S相有功功率", 1000F, Tips = "8", EnString = "LoadPowerS", EnTitleString = "LoadPowerInfo")]
        public string dDgSPower9
        {
            get => _DataModel.dDgSPower9;
            set => Set(ref _DataModel.dDgSPower9, value);
        }
        [UIHelp("负载信息", "负载T相有功功率", 1000F, Tips = "9", EnString = "LoadPowerT", EnTitleString = "LoadPowerInfo")]
        public string dDgTPower8
        {
            get => _DataModel.dDgTPower8;
            set => Set(ref _DataModel.dDgTPower8, value);
        }
        #endregion
        #region 外置光伏
        /// <summary>
        /// External PV readings follow the same nine-entry pattern with Tips 1 to 9. The voltages
        /// carry the ExternalPhotoVoltaic English title, and the current and power entries carry
        /// SystemInfo.
        /// </summary>
        [UIHelp("外置光伏信息", "外置光伏R相电压", 1000F, Tips = "1", EnString = "VoltageR", EnTitleString = "ExternalPhotoVoltaic")]
        public string uwDgRVol1
        {
            get => _DataModel.uwDgRVol1;
            set => Set(ref _DataModel.uwDgRVol1, value);
        }
        [UIHelp("外置光伏信息", "外置光伏S相电压", 1000F, Tips = "2", EnString = "VoltageS", EnTitleString = "ExternalPhotoVoltaic")]
        public string uwDgSVol2
        {
            get => _DataModel.uwDgSVol2;
            set => Set(ref _DataModel.uwDgSVol2, value);
        }
        [UIHelp("外置光伏信息", "外置光伏T相电压", 1000F, Tips = "3", EnString = "VoltageT", EnTitleString = "ExternalPhotoVoltaic")]
        public string uwDgTVol3
        {
            get => _DataModel.uwDgTVol3;
            set => Set(ref _DataModel.uwDgTVol3, value);
        }
        [UIHelp("外置光伏信息", "外置光伏R相电流", 1000F, Tips = "4", EnString = "EletricR", EnTitleString = "SystemInfo")]
        public string uwDgRCurr4 { get=>_DataModel.uwDgRCurr4;
            set=>Set(ref _DataModel.uwDgRCurr4, value);
        }
        [UIHelp("外置光伏信息", "外置光伏S相电流", 1000F, Tips = "5", EnString = "EletricS", EnTitleString = "SystemInfo")]
        public string uwDgSCurr5
        {
            get => _DataModel.uwDgSCurr5;
            set => Set(ref _DataModel.uwDgSCurr5, value);
        }
        [UIHelp("外置光伏信息", "外置光伏T相电流", 1000F, Tips = "6", EnString = "EletricT", EnTitleString = "SystemInfo")]
        public string uwDgTCurr6
        {
            get => _DataModel.uwDgTCurr6;
            set => Set(ref _DataModel.uwDgTCurr6, value);
        }
        [UIHelp("外置光伏信息", "外置光伏R相有功功率", 1000F, Tips = "7", EnString = "PowerR", EnTitleString = "SystemInfo")]
        public string dDgRPower1
        {
            get => _DataModel.dDgRPower1;
            set => Set(ref _DataModel.dDgRPower1, value);
        }
        [UIHelp("外置光伏信息", "外置光伏S相有功功率", 1000F, Tips = "8", EnString = "PowerS", EnTitleString = "SystemInfo")]
        public string dDgSPower2
        {
            get => _DataModel.dDgSPower2;
            set => Set(ref _DataModel.dDgSPower2, value);
        }
        [UIHelp("外置光伏信息", "外置光伏T相有功功率", 1000F, Tips = "9", EnString = "PowerT", EnTitleString = "SystemInfo")]
        public string dDgTPower3
        {
            get => _DataModel.dDgTPower3;
            set => Set(ref _DataModel.dDgTPower3, value);
        }
        #endregion
        #region 反馈及控制状态
        /// <summary>
        /// Only this entry and dForwardActiveElectricH use the longer UIHelp form. That form passes
        /// two further 0F values, a null and an explicit CtrlType. Here the CtrlType is TextBox,
        /// followed by the extra string Disability.
        /// </summary>
        [UIHelp("反馈及控制状态", "Feedback", 1000F, 0F, 0F, null, CtrlType.TextBox, "Disability", EnString = "Feedback", EnTitleString = "SystemInfo")]
        public string total
        {
            get => _DataModel.total;
            set => Set(ref _DataModel.total, value);
        }
        [UIHelp("反馈及控制状态", "数字量反馈", 1000F, EnString = "DigitalFeedback", EnTitleString = "SystemInfo")]
        public string Reback
        {
            get => _DataModel.Reback;
            set => Set(ref _DataModel.Reback, value);
        }
        [UIHelp("反馈及控制状态", "电表功率", 1000F, EnString = "Power", EnTitleString = "Meter")]
        public string dMasterSetMeterWatt
        {
            get => _DataModel.dMasterSetMeterWatt;
            set => Set(ref _DataModel.dMasterSetMeterWatt, value);
        }
        /// <summary>
        /// This entry picks CtrlType.Dropdown in its attribute, and the value is still a single
        /// string field on the model.
        /// </summary>
        [UIHelp("反馈及控制状态", "电表电量", 1000F, 0F, 0F, null, CtrlType.Dropdown, EnString = "Eletric", EnTitleString = "SystemInfo")]
        public string dForwardActiveElectricH
        {
            get => _DataModel.dForwardActiveElectricH;
            set => Set(ref _DataModel.dForwardActiveElectricH, value);
        }
        [UIHelp("反馈及控制状态", "电表电流", 1000F, EnString = "Current", EnTitleString = "SystemInfo")]
        public string uwMasterSetMeterCurr
        {
            get => _DataModel.uwMasterSetMeterCurr;
            set => Set(ref _DataModel.uwMasterSetMeterCurr, value);
        }
        [UIHelp("反馈及控制状态", "校准命令", 1000F, EnString = "AdjCMD", EnTitleString = "Feedback&Control")]
        public string u16AdjCMD
        {
            get => _DataModel.u16AdjCMD;
            set => Set(ref _DataModel.u16AdjCMD, value);
        }
        [UIHelp("反馈及控制状态", "校准电压", 1000F, EnString = "AdjVol", EnTitleString = "Feedback&Control")]
        public string u16AdjVol
        {
            get => _DataModel.u16AdjVol;
            set => Set(ref _DataModel.u16AdjVol, value);
        }
        [UIHelp("反馈及控制状态", "自检命令", 1000F, EnString = "AutoCheck", EnTitleString = "Feedback&Control")]
        public string U16AutoCheck
        {
            get => _DataModel.U16AutoCheck;
            set => Set(ref _DataModel.U16AutoCheck, value);
        }
        #endregion       
    }
}
