/*
 * Holds energy, battery and ATS temperature readings as display strings for a view, and one shared
 * instance is reached through Default. ToResolve takes a start address and a raw frame string and
 * reads 16-bit values from the frame by index through ShinebusResolveHelper. For three addresses,
 * it joins pairs of those values into 32-bit numbers. A 0x1F40 frame must arrive before a 59
 * frame: the first resets listPVData to two values, and the second appends eight more and stores
 * their sum divided by ten. Every result is written to the shared instance, not to the object the
 * method is called on.
 */
using Renrano.Component.Cls;
using Renrano.Core.Base;
using Renrano.Core.DataModel;
using Renrano.DuiHelpers.MVVM;
using Renrano.Shinebus.Helper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ShineBus.Model
{
    public class WITElecticModel : ViewModelBase
    {
        /// <summary>
        /// Backing field for Default. ToResolve writes through this field, so Default must be read
        /// or assigned before any of its address branches run, or they find it null.
        /// </summary>
        private static WITElecticModel electicModel;
        public static WITElecticModel Default
        {
            // The first read creates the instance, and later reads return that same object until
            // the setter replaces it.
            get { if (electicModel == null) electicModel = new WITElecticModel(); return electicModel; }
            set { electicModel = value; }
        }
        public override object DataModel
        {
            // This ignores _DataModel and always returns the shared instance, so a value passed to
            // the setter can be seen only through _DataModel.
            get { return WITElecticModel.Default; }
            set
            {
                // Null is swapped for the shared instance, so _DataModel is never set to null
                // here. A value of any other type makes the cast below throw InvalidCastException.
                if (value == null) value = WITElecticModel.Default;
                this.Set(ref _DataModel, (WITElecticModel)value, false, "DataModel");
                // Change notification for Eself_today is raised by name after the store, whether
                // or not Set reported a change.
                RaisePropertyChanged("Eself_today");
            }
        }
        /// <summary>
        /// The addr value picks the branch, and any other address returns with no state changed.
        /// Each 32-bit value takes index i+1 as the first argument and index i as the second
        /// argument of TwoUShortToUInt.
        /// </summary>
        public void ToResolve(UInt16 addr, string a)
        {

            List<int> list32 = new List<int>();
            var value = a;
            for (int i = 0; i < 45; i++)
            {
                list32.Add(ShinebusResolveHelper.getUInt16Data(byte.Parse(i.ToString()), value));

            }
            // list32 always holds 45 entries by this point, so only addr decides whether this
            // branch runs.
            if (addr == 0x1F40 && list32.Count > 0)
            {
                List<int> list64 = new List<int>();
                // The list is cleared before the refill, so after this branch it holds exactly the
                // two values the 59 branch waits for.
                electicModel.listPVData.Clear();
                // i takes only the values 8 and 12, so the pairs read are (8,9) and (12,13).
                for (int i = 8; i < 16; i += 4)
                {
                    int h = ShinebusResolveHelper.getUInt16Data(byte.Parse(i.ToString()), value);
                    int l = ShinebusResolveHelper.getUInt16Data(byte.Parse((i + 1).ToString()), value);
                    uint u = HelperSingedChanged.TwoUShortToUInt((ushort)l, (ushort)h);
                    electicModel.listPVData.Add(u);
                }
                
            }
            //历史chart
            if (addr == 59)
            {
                // The count is two only right after a 0x1F40 frame. This branch leaves ten
                // entries, so a second 59 frame is skipped until the next 0x1F40 frame resets the
                // list.
                if (electicModel.listPVData.Count == 2)
                {
                    List<int> list64 = new List<int>();
                    // i runs 0, 4, … 28, which gives eight pairs: (0,1), (4,5) … (28,29). Indices
                    // such as 2, 3, 6 and 7 are never read.
                    for (int i = 0; i < 32; i += 4)
                    {
                        int h = ShinebusResolveHelper.getUInt16Data(byte.Parse(i.ToString()), value);
                        int l = ShinebusResolveHelper.getUInt16Data(byte.Parse((i + 1).ToString()), value);
                        uint u = HelperSingedChanged.TwoUShortToUInt((ushort)l, (ushort)h);
                        electicModel.listPVData.Add(u);
                    }
                    // Sums all ten entries (two from 0x1F40, eight from this frame) as uint. The
                    // list is never empty here, so Aggregate has a seed to start from.
                    var dat = electicModel.listPVData.Aggregate((s, e) => s + e);
                    // The sum is divided by ten and shown with one decimal place and at least one
                    // integer digit. For example, a sum of 1234 gives "123.4" and a sum of 5 gives
                    // "0.5", using the current culture's decimal separator.
                    electicModel.HIstoryTodayEnergyData = (Convert.ToDouble(dat) / (10.0)).ToString("#0.0");
                }

            }
            //历史chart 总计
            if (addr == 0x5B)
            {

                // The loop body runs once with i = 0, so only the pair (0,1) is read. For example,
                // a joined value of 56789 is stored as "5678.9".
                for (int i = 0; i < 1; i++)//解析转换位32位数据
                {
                    int h = ShinebusResolveHelper.getUInt16Data(byte.Parse(i.ToString()), value);
                    int l = ShinebusResolveHelper.getUInt16Data(byte.Parse((i + 1).ToString()), value);

                    uint u = HelperSingedChanged.TwoUShortToUInt((ushort)l, (ushort)h);
                    electicModel.HIstoryEnergyData = (Convert.ToDouble(u) / (10.0)).ToString("#0.0");
                }
            }
        }

        /// <summary>
        /// Written by the DataModel setter. The DataModel getter never reads it.
        /// </summary>
        public WITElecticModel _DataModel = null;
        #region 电量信息

        /// <summary>
        /// 自发自用今日发电量
        /// </summary>
        [UIHelp("电量信息", "自发自用今日发电量", 1000, 0, 0, "KWh", CtrlType.NumberLabel, 0X1F7F, 2, 10, null, null, "Eself_today", "", EnTitleString = "Electric info")]
        public string Eself_today { get; set; } = "";

        /// <summary>
        /// 自发自用总发电量
        /// </summary>
        [UIHelp("电量信息", "自发自用总发电量", 1000, 0, 0, "KWh", CtrlType.NumberLabel, 0X1F81, 2, 10, null, null, "Eself_total", "", EnTitleString = "Electric info")]
        public string Eself_total { get; set; } = "";

        /// <summary>
        /// 系统产出今日发电量
        /// </summary>
        [UIHelp("电量信息", "系统产出今日发电量", 1000, 0, 0, "KWh", CtrlType.NumberLabel, 0X1F6F, 2, 10, null, null, "Esys_today", "", EnTitleString = "Electric info")]
        public string Esys_today { get; set; } = "";

        /// <summary>
        /// 系统产出总发电量
        /// </summary>
        [UIHelp("电量信息", "系统产出总发电量", 1000, 0, 0, "KWh", CtrlType.NumberLabel, 0X1F7D, 2, 10, null, null, "Esys_total", "", EnTitleString = "Electric info")]
        public string Esys_total { get; set; } = "";

        /// <summary>
        /// 负载当天使用电量
        /// </summary>
        [UIHelp("电量信息", "负载当天使用电量", 1000, 0, 0, "KWh", CtrlType.NumberLabel, 0X1F8B, 2, 10, null, null, "Eload_today", "", EnTitleString = "Electric info")]
        public string Eload_today { get; set; } = "";

        /// <summary>
        /// 负载使用总电量
        /// </summary>
        [UIHelp("电量信息", "负载使用总电量", 1000, 0, 0, "KWh", CtrlType.NumberLabel, 0X1F8D, 2, 10, null, null, "Eload_total", "", EnTitleString = "Electric info")]
        public string Eload_total { get; set; } = "";

        /// <summary>
        /// 日取电量
        /// </summary>
        [UIHelp("电量信息", "日取电量", 1000, 0, 0, "KWh", CtrlType.NumberLabel, 0X1F83, 2, 10, null, null, "Etouser_today", "", EnTitleString = "Electric info")]
        public string Etouser_today { get; set; } = "";

        /// <summary>
        /// 总取电量
        /// </summary>
        [UIHelp("电量信息", "总取电量", 1000, 0, 0, "KWh", CtrlType.NumberLabel, 0X1F85, 2, 10, null, null, "Etouser_total", "", EnTitleString = "Electric info")]
        public string Etouser_total { get; set; } = "";

        /// <summary>
        /// 日馈电量
        /// </summary>
        [UIHelp("电量信息", "日馈电量", 1000, 0, 0, "KWh", CtrlType.NumberLabel, 0X1F87, 2, 10, null, null, "Etogrid_today", "", EnTitleString = "Electric info")]
        public string Etogrid_today { get; set; } = "";

        /// <summary>
        /// 总馈电量
        /// </summary>
        [UIHelp("电量信息", "总馈电量", 1000, 0, 0, "KWh", CtrlType.NumberLabel, 0X1F89, 2, 10, null, null, "Etogrid_total", "", EnTitleString = "Electric info")]
        public string Etogrid_total { get; set; } = "";

        /// <summary>
        /// PV日发电量
        /// </summary>
        [UIHelp("电量信息", "PV日发电量", 1000, 0, 0, "KWh", CtrlType.NumberLabel, 0X35, 2, 10, null, null, "Eactoday", "", EnTitleString = "Electric info")]
        public string Eactoday { get; set; } = "";

        /// <summary>
        /// PV总共发电量
        /// </summary>
        [UIHelp("电量信息", "PV总共发电量", 1000, 0, 0, "KWh", CtrlType.NumberLabel, 0X37, 2, 10, null, null, "Eac total", "", EnTitleString = "Electric info")]
        public string Eactotal { get; set; } = "";

        /// <summary>
        /// 系统当天放电量
        /// </summary>
        [UIHelp("电量信息", "系统当天放电量", 1000, 0, 0, "KWh", CtrlType.NumberLabel, 0X1F71, 2, 10, null, null, "Edischr_today", "", EnTitleString = "Electric info")]
        public string Ediscr_today { get; set; } = "";

        /// <summary>
        /// 系统当天充电量
        /// </summary>
        [UIHelp("电量信息", "系统当天充电量", 1000, 0, 0, "KWh", CtrlType.NumberLabel, 0X1F75, 2, 10, null, null, "Echr_today", "", EnTitleString = "Electric info")]
        public string Ecr_today { get; set; } = "";

        /// <summary>
        /// 系统总放电量
        /// </summary>
        [UIHelp("电量信息", "系统总放电量", 1000, 0, 0, "KWh", CtrlType.NumberLabel, 0X1F73, 2, 10, null, null, "Edischr_total", "", EnTitleString = "Electric info")]
        public string Ediscr_total { get; set; } = "";

        /// <summary>
        /// 系统总充电量
        /// </summary>
        [UIHelp("电量信息", "系统总充电量", 1000, 0, 0, "KWh", CtrlType.NumberLabel, 0X1F77, 2, 10, null, null, "Echr_total", "", EnTitleString = "Electric info")]
        public string Ecr_total { get; set; } = "";
        /// <summary>
        /// AC日充电电量
        /// </summary>
        [UIHelp("电量信息", "AC日充电电量", 1000, 0, 0, "KWh", CtrlType.NumberLabel, 0X1F79, 2, 10, null, null, "ACCharge", "", EnTitleString = "Electric info")]
        public string ACCharge { get; set; } = "";
        /// <summary>
        /// AC总充电电量
        /// </summary>
        [UIHelp("电量信息", "AC总充电电量", 1000, 0, 0, "KWh", CtrlType.NumberLabel, 0X1F7B, 2, 10, null, null, "ACTotalCharge", "", EnTitleString = "Electric info")]
        public string ACTotalCharge { get; set; } = "";
        /// <summary>
        /// AC日放电电量
        /// </summary>
        [UIHelp("电量信息", "AC日放电电量", 1000, 0, 0, "KWh", CtrlType.NumberLabel, 0X35, 2, 10, null, null, "ACDischarge", "", EnTitleString = "Electric info")]
        public string ACDischarge { get; set; } = "";
        /// <summary>
        /// AC总放电电量
        /// </summary>
        [UIHelp("电量信息", "AC总放电电量", 1000, 0, 0, "KWh", CtrlType.NumberLabel, 0X37, 2, 10, null, null, "ACTotalDischarge", "", EnTitleString = "Electric info")]
        public string ACTotalDischarge { get; set; } = "";



        #endregion
        #region 电池
        /// <summary>
        /// ToResolve never sets the battery and ATS properties, so each keeps its empty-string
        /// start value unless it is assigned from outside this class.
        /// </summary>
        [UIHelp("电池信息", "电压", 1000, 0, 0, "V", CtrlType.NumberLabel, 0X1F62, 1, 10, null, null, "BAT_Volt", "", EnTitleString = "Battery info")]
        public string BATVolt { get; set; } = "";
        [UIHelp("电池信息", "电流", 1000, 0, 0, "A", CtrlType.NumberLabel, 0X1F63, 1, 10, null, null, "BAT_Curr", "", EnTitleString = "Battery info")]
        public string BATCurr { get; set; } = "";
        /// <summary>
        /// Unlike its neighbours, this attribute passes no unit (null) and 1 where they pass 10.
        /// </summary>
        [UIHelp("电池信息", "电池SOC", 1000, 0, 0, null, CtrlType.NumberLabel, 0X1F9D, 1, 1, null, null, "SOC", "", EnTitleString = "Battery info")]
        public string SOC { get; set; } = "";
        /// <summary>
        /// The three ATS temperatures sit inside the battery region but form their own "ATS温度"
        /// group, with the consecutive numbers 0X1FAC to 0X1FAE.
        /// </summary>
        [UIHelp("ATS温度", "ATS scr 温度", 1000, 0, 0, "℃", CtrlType.NumberLabel, 0X1FAC, 1, 10, null, null, "ATS scr", "", EnTitleString = "ATS Temp")]
        public string ATSTemp1 { get; set; } = "";
        [UIHelp("ATS温度", "ATS Rly 温度", 1000, 0, 0, "℃", CtrlType.NumberLabel, 0X1FAD, 1, 10, null, null, "ATS Rly", "", EnTitleString = "ATS Temp")]
        public string ATSTemp2 { get; set; } = "";
        [UIHelp("ATS温度", "ATS 内部 温度", 1000, 0, 0, "℃", CtrlType.NumberLabel, 0X1FAE, 1, 10, null, null, "ATS In", "", EnTitleString = "ATS Temp")]
        public string ATSTemp3 { get; set; } = "";
        #endregion
        #region 历史chart
        /// <summary>
        /// Stays "" until a 59 frame arrives while listPVData holds exactly two entries. It is then
        /// overwritten on every such frame.
        /// </summary>
        public string HIstoryTodayEnergyData { get; set; } = "";
        /// <summary>
        /// Set only by a 0x5B frame, from the 32-bit value built from indices 0 and 1.
        /// </summary>
        public string HIstoryEnergyData { get; set; } = "";
        /// <summary>
        /// Working list shared by two frames: 0x1F40 leaves two entries and 59 grows the list to
        /// ten. Because the list is publicly settable, changing it from outside alters the Count ==
        /// 2 check that gates the 59 branch.
        /// </summary>
        public List<uint> listPVData { get; set; } =new List<uint>();
        #endregion
    }
}
