/*
 * Builds energy and power readings for an electric info page from register replies, using one
 * shared SPH_EletricModel instance. As on the debug model, the first read of Default subscribes
 * ToResolve to ShinebusHelperMainUI.ResolveData. Replies at 0x0035 (53), 1044 or 1141 are stored
 * as 45 registers each in one static dictionary, regardless of function code. Each property with a
 * UIHelpAttribute then joins two adjacent registers into one 32-bit value, divides it by Ratio and
 * shows one decimal place. Toclear empties the dictionary and blanks those same properties. Both
 * paths finish by pushing Default back through DataModel.
 */
using Renrano.Component;
using Renrano.Core;
using Renrano.Core.Base;
using Renrano.Core.DataModel;
using Renrano.Core.Interface;
using Renrano.DuiHelpers;
using Renrano.DuiHelpers.MVVM;
using ShineBus.Common;
using System;
using System.Collections.Generic;
using System.Reflection;
using Renrano.Shinebus.Helper;

namespace ShineBus.Model
{
    /// <summary>
    /// Process-wide model for the electric info page; the register dictionary and the Default
    /// instance are static and shared.
    /// </summary>
    public class SPH_EletricModel : ViewModelBase
    {
        /// <summary>
        /// 单类实例
        /// </summary>
        private static SPH_EletricModel sPH_EletricModel = null;

        /// <summary>
        /// Lazily creates the shared instance with no locking; ToResolve is subscribed only on that
        /// first creation.
        /// </summary>
        public static SPH_EletricModel Default
        {
            get {
                if (sPH_EletricModel == null)
                {
                    sPH_EletricModel = new SPH_EletricModel();
                    ShinebusHelperMainUI.ResolveData += ToResolve;
                }
                return sPH_EletricModel;
            }
            // Storing null here makes the next get create a new instance and subscribe ToResolve a
            // second time.
            set { sPH_EletricModel = value; }
        }

        /// <summary>
        /// 类特征值
        /// </summary>
        public override object DataModel
        {
            // Always returns Default; _DataModel is written by the setter but never read back
            // here.
            get { return Default; }
            set
            {
                if (value == null)
                {
                    // Null is replaced by the shared instance before the cast, so only a non-null
                    // object of another type makes the cast throw.
                    value = Default;
                }
                Set(ref _DataModel, (SPH_EletricModel)value);
                // Only ParaName1 gets an explicit change notice, even though ToResolve and Toclear
                // change many properties.
                base.RaisePropertyChanged("ParaName1");
            }
        }

        /// <summary>
        /// Backing field for the DataModel setter.
        /// </summary>
        public SPH_EletricModel _DataModel = null;

        /// <summary>
        /// 清除
        /// </summary>
        public void Toclear()
        {
            // Emptying the dictionary first means a later reply rebuilds it from scratch; until
            // the block holding a property's register arrives again, that property stays blank.
            SPHdicElectriData.Clear();
            PropertyInfo[] propInfos = Default.GetType().GetProperties();

            // Every property with a UIHelpAttribute is set to an empty string, the same default
            // the declarations use.
            Array.ForEach(propInfos, p =>
            {
                UIHelpAttribute helpDesignModel = p.GetCustomAttribute<UIHelpAttribute>();
                if (helpDesignModel != null)
                {
                    // Without a MainForm registered as IApplication, properties are not blanked,
                    // though the dictionary above is still cleared.
                    var mainform = IOC.Default.GetInstance<IApplication>() as MainForm;
                    if (mainform != null)
                    {
                        HelperWin.UpdateUI(mainform, () =>
                        {
                            p.SetValue(Default, "");
                        });
                    }
                }
            });

            var theMainForm = IOC.Default.GetInstance<IApplication>() as MainForm;
            // Passes Default through HelperWin.UpdateUI and assigns it back to DataModel, so the
            // ParaName1 notice fires once after all properties are blanked.
            if (Default != null && theMainForm != null) { HelperWin.UpdateUI(theMainForm, o => { Default.DataModel = o; }, Default); }


        }

        /// <summary>
        /// Register values keyed by absolute address as decimal strings, shared by all three
        /// accepted blocks; values from different function codes overwrite each other.
        /// </summary>
        public static Dictionary<int, string> SPHdicElectriData = new Dictionary<int, string>();
        /// <summary>
        /// 获取寄存器数据
        /// </summary>
        public static void ToResolve(byte code, ushort addr, string a)
        {
            // 0x0035 is 53, so the accepted blocks cover keys 53 to 97, 1044 to 1088 and 1141 to
            // 1185. The function code is not checked.
            if (addr == 1044 || addr == 1141 || addr == 0x0035)
            {
                {
                    for (int i = 0; i < 45; i++)
                    {
                        // i stays between 0 and 44, so converting it to a byte cannot overflow.
                        int realdata = ShinebusResolveHelper.getInt16Data(byte.Parse(i.ToString()), a);
                        // Adds new keys and overwrites existing ones, so repeated reads refresh
                        // values without a duplicate-key error.
                        if (!SPHdicElectriData.ContainsKey(addr + i))
                        {
                            SPHdicElectriData.Add(addr + i, realdata.ToString());
                        }
                        else
                        {
                            SPHdicElectriData[addr + i] = realdata.ToString();
                        }
                    }
                    // Always true after the loop above has stored 45 entries, so every accepted
                    // reply refreshes the page.
                    if (SPHdicElectriData.Count > 0)
                    {
                        PropertyInfo[] propInfos = Default.GetType().GetProperties();

                        Array.ForEach(propInfos, p =>
                        {
                            UIHelpAttribute helpDesignModel = p.GetCustomAttribute<UIHelpAttribute>();
                            if (helpDesignModel != null)
                            {
                                var mainform = IOC.Default.GetInstance<IApplication>() as MainForm;
                                if (mainform != null)
                                {
                                    HelperWin.UpdateUI(mainform, () =>
                                    {
                                        int realdata = 0;
                                        // A property is filled only when its StartAdd register is
                                        // present; before its block is read it keeps its current
                                        // text.
                                        if (SPHdicElectriData.ContainsKey(int.Parse(helpDesignModel.StartAdd.ToString().Trim())))
                                        {
                                            string ss = SPHdicElectriData[(int.Parse(helpDesignModel.StartAdd.ToString().Trim()))];
                                            // Treats the StartAdd register as the high word and
                                            // the next one as the low word: 1044 = 1 and 1045 =
                                            // 200 give 1 * 65536 + 200 = 65736. The next register
                                            // is looked up without a check, so the pair must lie
                                            // in one block; a StartAdd at 1088 would throw,
                                            // because 1089 is never stored.
                                            realdata = int.Parse(ss.ToString()) * 256 * 256 + int.Parse(SPHdicElectriData[(int)helpDesignModel.StartAdd + 1]);
                                            // Divides by Ratio and formats to one decimal place,
                                            // so 65736 with a Ratio of 10 shows "6573.6".
                                            p.SetValue(Default, (Convert.ToDouble(realdata) / helpDesignModel.Ratio).ToString("#0.0"));
                                        }
                                    });
                                }
                            }
                        });
                    }
                    var theMainForm = IOC.Default.GetInstance<IApplication>() as MainForm;
                    // After every accepted block, Default is pushed back through DataModel, which
                    // raises the ParaName1 notice.
                    if (Default != null && theMainForm != null) { HelperWin.UpdateUI(theMainForm, o => { Default.DataModel = o; }, Default); }
                }
            }
        }

        #region 刷新理解
        /// <summary>
        /// 日发电量
        /// </summary>
        [UIHelp("电量信息", "日发电量", 1000, 0, 0, "KWh", CtrlType.LabelUpToDown, 53, 1, 1, null, null, "E Today", "Electric Info")]
        public string ParaName16 { get; set; } = "";               // 53,
        /// <summary>
        /// 总共发电量
        /// </summary>
        [UIHelp("电量信息", "总共发电量", 1000, 0, 0, "KWh", CtrlType.LabelUpToDown, 55, 1, 1, null, null, "E Total", "Electric Info")]
        public string ParaName17 { get; set; } = "";               // 55,
        /// <summary> 
        /// 日到用户的能量
        /// </summary>
        [UIHelp("电量信息", "日到用户的能量", 1000, 0, 0, "KWh", CtrlType.LabelUpToDown, 1044, 1, 1, null, null, "E ToUser Today", "Electric Info")]
        public string ParaName1 { get; set; } = "";             // 1044,
        /// <summary>
        /// 到用户的总能量 
        /// </summary>
        [UIHelp("电量信息", "到用户的总能量 ", 1000, 0, 0, "KWh", CtrlType.LabelUpToDown, 1046, 1, 1, null, null, "E ToUser Total", "Electric Info")]
        public string ParaName2 { get; set; } = "";               // 1046,
        /// <summary>
        /// 日到电网的能量
        /// </summary>
        [UIHelp("电量信息", "日到电网的能量", 1000, 0, 0, "KWh", CtrlType.LabelUpToDown, 1048, 1, 1, null, null, "E ToGrid Today", "Electric Info")]
        public string ParaName3 { get; set; } = "";               // 1048,
        /// <summary>
        /// 到电网的总能量
        /// </summary>
        [UIHelp("电量信息", "到电网的总能量", 1000, 0, 0, "KWh", CtrlType.LabelUpToDown, 1050, 1, 1, null, null, "E ToGrid Total", "Electric Info")]
        public string ParaName4 { get; set; } = "";              // 1050,
        /// <summary>
        /// 日放电能量
        /// </summary>
        [UIHelp("电量信息", "日放电能量", 1000, 0, 0, "KWh", CtrlType.LabelUpToDown, 1052, 1, 1, null, null, "E Discharge Total Today", "Electric Info")]
        public string ParaName5 { get; set; } = "";           // 1052,
        /// <summary>
        /// 日总放电能量
        /// </summary>
        [UIHelp("电量信息", "日总放电能量", 1000, 0, 0, "KWh", CtrlType.LabelUpToDown, 1054, 1, 1, null, null, "E Discharge Total", "Electric Info")]
        public string ParaName6 { get; set; } = "";              // 1054,
        /// <summary>
        /// 日充电能量
        /// </summary>
        [UIHelp("电量信息", "日充电能量", 1000, 0, 0, "KWh", CtrlType.LabelUpToDown, 1056, 1, 1, null, null, "E Charge Today", "Electric Info")]
        public string ParaName7 { get; set; } = "";              // 1056,
        /// <summary>
        /// 日总充电能量
        /// </summary>
        [UIHelp("电量信息", "日总充电能量", 1000, 0, 0, "KWh", CtrlType.LabelUpToDown, 1058, 1, 1, null, null, "E Charge Total", "Electric Info")]
        public string ParaName8 { get; set; } = "";            // 1058,
        /// <summary>
        /// 日本地负载能量
        /// </summary>
        [UIHelp("电量信息", "日本地负载能量", 1000, 0, 0, "KWh", CtrlType.LabelUpToDown, 1060, 1, 1, null, null, "Load Today", "Electric Info")]
        public string ParaName9 { get; set; } = "";                // 1060,
        /// <summary>
        /// 日本地负载总能量
        /// </summary>
        [UIHelp("电量信息", "日本地负载总能量", 1000, 0, 0, "KWh", CtrlType.LabelUpToDown, 1062, 1, 1, null, null, "Load Total", "Electric Info")]
        public string ParaName10 { get; set; } = "";           // 1062,
        /// <summary>
        /// 自发自用日发量
        /// </summary>
        [UIHelp("电量信息", "自发自用日发量", 1000, 0, 0, "KWh", CtrlType.LabelUpToDown, 1141, 1, 1, null, null, "E Self Today", "Electric Info")]
        public string ParaName11 { get; set; } = "";              // 1141,
        /// <summary>
        /// 自发自用总发电量
        /// </summary>
        [UIHelp("电量信息", "自发自用总发电量", 1000, 0, 0, "KWh", CtrlType.LabelUpToDown, 1143, 1, 1, null, null, "E Self Total", "Electric Info")]
        public string ParaName12 { get; set; } = "";            // 1143,
        /// <summary>
        /// 系统发电功率
        /// </summary>
        [UIHelp("电量信息", "系统发电功率", 1000, 0, 0, "W", CtrlType.LabelUpToDown, 1145, 1, 1, null, null, "P System", "Electric Info")]
        public string ParaName13 { get; set; } = "";
        /// <summary>
        /// 自发自用功率
        /// </summary>
        [UIHelp("电量信息", "自发自用功率", 1000, 0, 0, "W", CtrlType.LabelUpToDown, 1147, 1, 1, null, null, "P Self", "Electric Info")]
        public string ParaName14 { get; set; } = "";               // 1147,
        /// <summary>
        /// PV日发电量
        /// </summary>
        [UIHelp("电量信息", "PV日发电量", 1000, 0, 0, "KWh", CtrlType.LabelUpToDown, 1149, 1, 1, null, null, "PV Today", "Electric Info")]
        public string ParaName15 { get; set; } = "";              // 1149,
        #endregion


    }
}
