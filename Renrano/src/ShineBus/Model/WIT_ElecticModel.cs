/*
 * Shared, lazily created model of energy, battery and ATS temperature readings for display. Every
 * reading is a string auto-property, empty until assigned, and tagged with a UIHelpAttribute that
 * carries a group heading, a caption, a unit, a Label control type and several numeric arguments.
 * Its setters raise no change notification of their own in this class. DataModel always reads back
 * Default, and writing it updates _DataModel and announces a change for Eself_today only.
 */
using Renrano.Core.Base;
using Renrano.Core.DataModel;
using Renrano.DuiHelpers.MVVM;

namespace ShineBus.Model
{
    public class WIT_ElecticModel : ViewModelBase
    {
        private static WIT_ElecticModel? electicModel;

        /// <summary>
        /// The instance is created on first read, and assigning Default replaces the object that
        /// later reads of Default and DataModel return.
        /// </summary>
        public static WIT_ElecticModel Default
        {
            get
            {
                if (electicModel == null)
                {
                    electicModel = new WIT_ElecticModel();
                }
                return electicModel;
            }

            set => electicModel = value;
        }

        public WIT_ElecticModel? _DataModel = null;

        public override object? DataModel
        {
            // The getter ignores _DataModel, so the value a binding reads is Default even after
            // another object was set.
            get => Default;
            set
            {
                // A null assignment falls back to the shared instance; any value that is not a
                // WIT_ElecticModel fails the cast below with InvalidCastException.
                if (value == null)
                    value = Default;
                Set(ref _DataModel, (WIT_ElecticModel?)value);
                // Only this one property name is raised, so this setter does not tell bindings on
                // the other readings to refresh.
                RaisePropertyChanged("Eself_today");
            }
        }

        #region 电量信息        
        /// <summary>
        /// Every energy reading uses the same attribute layout and differs only in caption and one
        /// numeric argument.
        /// </summary>
        [UIHelpAttribute("电量信息", "自发自用今日发电量", 1000, 0, 0, "KWh", CtrlType.Label, 8063, 2, 10)]
        public string Eself_today { get; set; } = "";

        [UIHelpAttribute("电量信息", "自发自用总发电量", 1000, 0, 0, "KWh", CtrlType.Label, 8065, 2, 10)]
        public string Eself_total { get; set; } = "";

        [UIHelpAttribute("电量信息", "系统产出今日发电量", 1000, 0, 0, "KWh", CtrlType.Label, 8047, 2, 10)]
        public string Esys_today { get; set; } = "";

        [UIHelpAttribute("电量信息", "系统产出总发电量", 1000, 0, 0, "KWh", CtrlType.Label, 8061, 2, 10)]
        public string Esys_total { get; set; } = "";

        [UIHelpAttribute("电量信息", "负载当天使用电量", 1000, 0, 0, "KWh", CtrlType.Label, 8075, 2, 10)]
        public string Eload_today { get; set; } = "";

        [UIHelpAttribute("电量信息", "负载使用总电量", 1000, 0, 0, "KWh", CtrlType.Label, 8077, 2, 10)]
        public string Eload_total { get; set; } = "";

        [UIHelpAttribute("电量信息", "日取电量", 1000, 0, 0, "KWh", CtrlType.Label, 8067, 2, 10)]
        public string Etouser_today { get; set; } = "";

        [UIHelpAttribute("电量信息", "总取电量", 1000, 0, 0, "KWh", CtrlType.Label, 8069, 2, 10)]
        public string Etouser_total { get; set; } = "";

        [UIHelpAttribute("电量信息", "日馈电量", 1000, 0, 0, "KWh", CtrlType.Label, 8071, 2, 10)]
        public string Etogrid_today { get; set; } = "";

        [UIHelpAttribute("电量信息", "总馈电量", 1000, 0, 0, "KWh", CtrlType.Label, 8073, 2, 10)]
        public string Etogrid_total { get; set; } = "";

        [UIHelpAttribute("电量信息", "系统当天放电量", 1000, 0, 0, "KWh", CtrlType.Label, 8049, 2, 10)]
        public string Ediscr_today { get; set; } = "";

        [UIHelpAttribute("电量信息", "系统总放电量", 1000, 0, 0, "KWh", CtrlType.Label, 8051, 2, 10)]
        public string Ediscr_total { get; set; } = "";

        [UIHelpAttribute("电量信息", "系统当天充电量", 1000, 0, 0, "KWh", CtrlType.Label, 8053, 2, 10)]
        public string Ecr_today { get; set; } = "";

        [UIHelpAttribute("电量信息", "系统总充电量", 1000, 0, 0, "KWh", CtrlType.Label, 8055, 2, 10)]
        public string Ecr_total { get; set; } = "";

        [UIHelpAttribute("电量信息", "PV日发电量", 1000, 0, 0, "KWh", CtrlType.Label, 53, 2, 10)]
        public string Eactoday { get; set; } = "";

        [UIHelpAttribute("电量信息", "PV总共发电量", 1000, 0, 0, "KWh", CtrlType.Label, 55, 2, 10)]
        public string Eactotal { get; set; } = "";

        #endregion

        #region 电池信息
        [UIHelpAttribute("电池信息", "电压", 1000, 0, 0, "V", CtrlType.Label, 8034, 1, 10)]
        public string BATVolt { get; set; } = "";
        [UIHelpAttribute("电池信息", "电流", 1000, 0, 0, "A", CtrlType.Label, 8035, 1, 10)]
        public string BATCurr { get; set; } = "";
        /// <summary>
        /// SOC differs from the other battery fields: its unit is null and its final numeric
        /// argument is 1 instead of 10.
        /// </summary>
        [UIHelpAttribute("电池信息", "电池SOC", 1000, 0, 0, null, CtrlType.Label, 8093, 1, 1)]
        public string SOC { get; set; } = "";

        #endregion

        #region ATS温度信息
        /// <summary>
        /// The three ATS temperatures share one group and the ℃ unit, with the same argument
        /// pattern as voltage and current.
        /// </summary>
        [UIHelpAttribute("ATS温度", "ATS scr 温度", 1000, 0, 0, "℃", CtrlType.Label, 8108, 1, 10)]
        public string ATSTemp1 { get; set; } = "";
        [UIHelpAttribute("ATS温度", "ATS Rly 温度", 1000, 0, 0, "℃", CtrlType.Label, 8109, 1, 10)]
        public string ATSTemp2 { get; set; } = "";
        [UIHelpAttribute("ATS温度", "ATS 内部 温度", 1000, 0, 0, "℃", CtrlType.Label, 8110, 1, 10)]
        public string ATSTemp3 { get; set; } = "";
        #endregion
    }
}
