/*
 * Turns Modbus-style register replies into display strings for a debug page and a fault page, all
 * held on one shared SPH_DebugModel instance. The first read of Default creates that instance and
 * subscribes the static ToResolve to ShinebusHelperMainUI.ResolveData, so nothing is received
 * until Default has been touched. ToResolve stores each 45-register block in one of two static
 * dictionaries, chosen by function code 0x03 or 0x04. Once both dictionaries hold data, it walks
 * every property that carries a UIHelpAttribute and fills it from the dictionary its Ratio
 * selects. Each property write, and the later reassignment of DataModel, goes through
 * HelperWin.UpdateUI with the main form.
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
using System.Linq;
using System.Reflection;
using Renrano.Shinebus.Helper;

namespace ShineBus.Model
{
    /// <summary>
    /// Process-wide model for the debug and fault pages; the static dictionaries and the Default
    /// instance are shared by every caller.
    /// </summary>
    public class SPH_DebugModel : ViewModelBase
    {
        /// <summary>
        /// 单类实例
        /// </summary>
        private static SPH_DebugModel sPH_DebugModel = null;

        /// <summary>
        /// Lazily creates the shared instance; there is no locking, so two threads reaching the
        /// null check together could each create one.
        /// </summary>
        public static SPH_DebugModel Default
        {
            get {
                if (sPH_DebugModel == null)
                {
                    sPH_DebugModel = new SPH_DebugModel();
                    // The subscription happens only inside the null branch. If the setter stores
                    // null, the next get builds a new instance and adds ToResolve to ResolveData
                    // again, so the handler is then attached twice.
                    ShinebusHelperMainUI.ResolveData += ToResolve;
                }
                return sPH_DebugModel;
            }
            // Replaces the shared instance without touching the ResolveData subscription;
            // ToResolve writes to whatever instance is stored here.
            set { sPH_DebugModel = value; }
        }

        /// <summary>
        /// 类特征值
        /// </summary>
        public override object DataModel
        {
            // Always returns Default, never _DataModel, so reading DataModel does not reflect what
            // the setter stored.
            get { return Default; }
            set
            {
                if (value == null)
                {
                    // Null is swapped for the shared instance, so assigning null behaves like
                    // assigning Default.
                    value = Default;
                }
                // The cast throws InvalidCastException for any object that is not an
                // SPH_DebugModel.
                Set(ref _DataModel, (SPH_DebugModel)value);
                // Only ReadOnlyVar0 is named here; no other property gets an explicit change
                // notice from this setter.
                base.RaisePropertyChanged("ReadOnlyVar0");
            }
        }

        /// <summary>
        /// Backing store for the DataModel setter; the getter does not read it.
        /// </summary>
        public SPH_DebugModel _DataModel = null;

        /// <summary>
        /// Register values read with function code 0x03, keyed by absolute register address and
        /// stored as decimal strings.
        /// </summary>
        public static Dictionary<int, string> SPHdicDebug03Data = new Dictionary<int, string>();
        /// <summary>
        /// Same layout as SPHdicDebug03Data, but for function code 0x04 replies; an address can
        /// appear in both with different values.
        /// </summary>
        public static Dictionary<int, string> SPHdicDebug04Data = new Dictionary<int, string>();
        /// <summary>
        /// 获取寄存器数据
        /// </summary>
        public static void ToResolve(byte code, ushort addr, string a)
        {
            // Only replies whose start address is 1220 or 1001 are taken; every other address is
            // ignored entirely, including the UI refresh below.
            if (addr == 1220 || addr == 1001)
            {
                if (code == 0x03)
                {
                    // Stores 45 consecutive registers per reply, so a 1220 block fills keys 1220
                    // to 1264 and a 1001 block fills keys 1001 to 1045.
                    for (int i = 0; i < 45; i++)
                    {
                        // The index is passed as a byte; i never exceeds 44, so byte.Parse cannot
                        // overflow.
                        int realdata = ShinebusResolveHelper.getInt16Data(byte.Parse(i.ToString()), a);
                        // Add on first sight, overwrite afterwards, so a repeated read refreshes
                        // values rather than throwing on a duplicate key.
                        if (!SPHdicDebug03Data.ContainsKey(addr + i))
                        {
                            SPHdicDebug03Data.Add(addr + i, realdata.ToString());
                        }
                        else
                        {
                            SPHdicDebug03Data[addr + i] = realdata.ToString();
                        }
                    }
                }
                else if (code == 0x04)
                {
                    // Same 45-register fill as the 0x03 branch, written to the 0x04 dictionary
                    // instead.
                    for (int i = 0; i < 45; i++)
                    {
                        int realdata = ShinebusResolveHelper.getInt16Data(byte.Parse(i.ToString()), a);
                        if (!SPHdicDebug04Data.ContainsKey(addr + i))
                        {
                            SPHdicDebug04Data.Add(addr + i, realdata.ToString());
                        }
                        else
                        {
                            SPHdicDebug04Data[addr + i] = realdata.ToString();
                        }
                    }
                }
                // No property is touched until at least one reply of each function code has
                // arrived. The check also runs for other codes at 1220 or 1001, which store
                // nothing but can still trigger a refresh.
                if (SPHdicDebug04Data.Count > 0 && SPHdicDebug03Data.Count > 0)
                {
                    // Uses the static field directly; it is set by the time ToResolve runs,
                    // because the subscription is made only after the instance is created.
                    PropertyInfo[] propInfos = sPH_DebugModel.GetType().GetProperties();
                    Array.ForEach(propInfos, p =>
                    {
                        UIHelpAttribute helpDesignModel = p.GetCustomAttribute<UIHelpAttribute>();
                        // Properties without a UIHelpAttribute, such as DataModel, are skipped.
                        if (helpDesignModel != null)
                        {
                            // If the registered IApplication is not a MainForm, this property gets
                            // no update at all.
                            var mainform = IOC.Default.GetInstance<IApplication>() as MainForm;
                            if (mainform != null)
                            {
                                HelperWin.UpdateUI(mainform, () =>
                                {
                                    string show = "";
                                    string ss = "";
                                    // A Ratio of exactly 3.0 reads from the 0x03 dictionary; any
                                    // other Ratio reads from the 0x04 dictionary.
                                    if (helpDesignModel.Ratio == 3.0)
                                    {
                                        // FirstOrDefault yields a null value when StartAdd has
                                        // no key yet. For example, a warnByte address is missing
                                        // until the 1001 block has been read with that function
                                        // code.
                                        ss = SPHdicDebug03Data.FirstOrDefault(o => o.Key == (int.Parse(helpDesignModel.StartAdd.ToString().Trim()))).Value;
                                    }
                                    else
                                    {
                                        // For other ratios, a StartAdd that is missing from the
                                        // 0x04 dictionary also yields null.
                                        ss = SPHdicDebug04Data.FirstOrDefault(o => o.Key == (int.Parse(helpDesignModel.StartAdd.ToString().Trim()))).Value;
                                    }
                                    // A null or non-numeric entry fails TryParse, so the property
                                    // keeps its previous text instead of being cleared.
                                    if (int.TryParse(ss, out int value))
                                    {
                                        // Only the fault page group decodes the value into bits;
                                        // every other group shows the plain decimal number.
                                        if (helpDesignModel.GroupName == "故障数据显示界面")
                                        {
                                            // A TypeCount of 0 picks IntToLowBit8 and any other
                                            // value picks IntToHighBit8, so two properties on the
                                            // same register, such as warnByte0 and warnByte1 on
                                            // 1001, can show different halves.
                                            if (helpDesignModel.TypeCount == 0)
                                            {
                                                show = DuiHelperModbusProtocol.IntToLowBit8(1, value);

                                            }
                                            else
                                                show = DuiHelperModbusProtocol.IntToHighBit8(1, value);
                                        }
                                        else
                                            show = value.ToString();
                                        // The decoded string is written to the shared instance
                                        // through reflection, which works because every attributed
                                        // property here is a public string.
                                        p.SetValue(sPH_DebugModel, show);
                                    }
                                    // Runs once for each attributed property per reply, even when
                                    // TryParse failed, so every pass raises the ReadOnlyVar0
                                    // notice many times.
                                    Default.DataModel = Default;
                                });
                            }
                        }
                    });
                }
            }
        }
        
        #region 读写 03
        /// <summary>
        /// 调试参数1
        /// </summary>
        [UIHelp("调试数据显示界面", "ReadOnlyVar0 ", 1000, 0, 0, null, CtrlType.LabelUpToDown, 1220, 0, 4.0, null)]
        public string ReadOnlyVar0 { get; set; } = "0";

        /// <summary>
        /// 调试参数2
        /// </summary>
        [UIHelp("调试数据显示界面", "ReadOnlyVar1 ", 1000, 0, 0, null, CtrlType.LabelUpToDown, 1221, 1, 4.0, null)]
        public string ReadOnlyVar1 { get; set; } = "0";

        /// <summary>
        /// 调试参数3
        /// </summary>
        [UIHelp("调试数据显示界面", "ReadOnlyVar2 ", 1000, 0, 0, null, CtrlType.LabelUpToDown, 1222, 0, 4, null)]
        public string ReadOnlyVar2 { get; set; } = "0";

        /// <summary>
        /// 调试参数4
        /// </summary>
        [UIHelp("调试数据显示界面", "ReadOnlyVar3 ", 1000, 0, 0, null, CtrlType.LabelUpToDown, 1223, 1, 4, null)]
        public string ReadOnlyVar3 { get; set; } = "0";

        /// <summary>
        /// 调试参数5
        /// </summary>
        [UIHelp("调试数据显示界面", "ReadOnlyVar4 ", 1000, 0, 0, null, CtrlType.LabelUpToDown, 1224, 0, 4, null)]
        public string ReadOnlyVar4 { get; set; } = "0";

        /// <summary>
        /// 调试参数6
        /// </summary>
        [UIHelp("调试数据显示界面", "ReadOnlyVar5 ", 1000, 0, 0, null, CtrlType.LabelUpToDown, 1225, 1, 4, null)]
        public string ReadOnlyVar5 { get; set; } = "0";



        #endregion

        #region 读写04
        /// <summary>
        /// 调试参数10
        /// </summary>
        [UIHelp("调试数据显示界面", "ReadWriteVar0 ", 1000, 0, 0, null, CtrlType.TxtTitleDataStatus, 1220, 0, 3, null)]
        public string ReadWriteVar0 { get; set; } = "0";

        /// <summary>
        /// 调试参数11
        /// </summary>
        [UIHelp("调试数据显示界面", "ReadWriteVar1 ", 1000, 0, 0, null, CtrlType.TxtTitleDataStatus, 1221, 1, 3, null)]
        public string ReadWriteVar1 { get; set; } = "0";

        /// <summary>
        /// 调试参数12
        /// </summary>
        [UIHelp("调试数据显示界面", "ReadWriteVar2 ", 1000, 0, 0, null, CtrlType.TxtTitleDataStatus, 1222, 0, 3, null)]
        public string ReadWriteVar2 { get; set; } = "0";

        /// <summary>
        /// 调试参数13
        /// </summary>
        [UIHelp("调试数据显示界面", "ReadWriteVar3 ", 1000, 0, 0, null, CtrlType.TxtTitleDataStatus, 1223, 1, 3, null)]
        public string ReadWriteVar3 { get; set; } = "0";

        /// <summary>
        /// 调试参数14
        /// </summary>
        [UIHelp("调试数据显示界面", "ReadWriteVar4 ", 1000, 0, 0, null, CtrlType.TxtTitleDataStatus, 1224, 0, 3, null)]
        public string ReadWriteVar4 { get; set; } = "0";

        /// <summary>
        /// 调试参数15
        /// </summary>
        [UIHelp("调试数据显示界面", "ReadWriteVar5 ", 1000, 0, 0, null, CtrlType.TxtTitleDataStatus, 1225, 1, 3, null)]
        public string ReadWriteVar5 { get; set; } = "0";

        #endregion

        #region 报警字
        
        /// <summary>
        /// 故障数据显示
        /// </summary>
        [UIHelp("故障数据显示界面", "warnByte0 ", 1000, 0, 0, null, CtrlType.LabelUpToDown,1001, 0, 4, null)]
        public string warnByte0 { get; set; } = "0";                    // 1001
        /// <summary>
        /// 故障数据显示
        /// </summary>
        [UIHelp("故障数据显示界面", "warnByte1 ", 1000, 0, 0, null, CtrlType.LabelUpToDown, 1001, 1, 4, null)]
        public string warnByte1 { get; set; } = "0";                  //1001
        /// <summary>
        /// 故障数据显示
        /// </summary>
        [UIHelp("故障数据显示界面", "warnByte2 ", 1000, 0, 0, null, CtrlType.LabelUpToDown, 1002, 0, 4, null)]
        public string warnByte2 { get; set; } = "0";                    // 1002
        /// <summary>
        /// 故障数据显示
        /// </summary>
        [UIHelp("故障数据显示界面", "warnByte3 ", 1000, 0, 0, null, CtrlType.LabelUpToDown, 1002, 1, 4, null)]
        public string warnByte3 { get; set; } = "0";                    //1002
        /// <summary>
        /// 故障数据显示
        /// </summary>
        [UIHelp("故障数据显示界面", "warnByte4 ", 1000, 0, 0, null, CtrlType.LabelUpToDown, 1003, 0, 4, null)]
        public string warnByte4 { get; set; } = "0";                 // 1003
        /// <summary>
        /// 故障数据显示
        /// </summary>
        [UIHelp("故障数据显示界面", "warnByte5 ", 1000, 0, 0, null, CtrlType.LabelUpToDown, 1003, 1, 4, null)]
        public string warnByte5 { get; set; } = "0";                    //1003
        /// <summary>
        /// 故障数据显示
        /// </summary>
        [UIHelp("故障数据显示界面", "warnByte6 ", 1000, 0, 0, null, CtrlType.LabelUpToDown, 1004, 0, 4, null)]
        public string warnByte6 { get; set; } = "0";                    // 1004
        /// <summary>
        /// 故障数据显示
        /// </summary>
        [UIHelp("故障数据显示界面", "warnByte7 ", 1000, 0, 0, null, CtrlType.LabelUpToDown, 1004, 1, 4, null)]
        public string warnByte7 { get; set; } = "0";                    //1004
        /// <summary>
        /// 故障数据显示
        /// </summary>
        [UIHelp("故障数据显示界面", "warnByte8 ", 1000, 0, 0, null, CtrlType.LabelUpToDown, 1005, 0, 4, null)]
        public string warnByte8 { get; set; } = "0";                    // 1005
        /// <summary>
        /// 故障数据显示
        /// </summary>
        [UIHelp("故障数据显示界面", "warnByte9 ", 1000, 0, 0, null, CtrlType.LabelUpToDown, 1005, 1, 4, null)]
        public string warnByte9 { get; set; } = "0";                    //1005
        /// <summary>
        /// 故障数据显示
        /// </summary>
        [UIHelp("故障数据显示界面", "warnByte10 ", 1000, 0, 0, null, CtrlType.LabelUpToDown, 1006, 0, 4, null)]
        public string warnByte10 { get; set; } = "0";                    // 1006
        /// <summary>
        /// 故障数据显示
        /// </summary>
        [UIHelp("故障数据显示界面", "warnByte11 ", 1000, 0, 0, null, CtrlType.LabelUpToDown, 1006, 1, 4, null)]
        public string warnByte11 { get; set; } = "0";                    //1006
        /// <summary>
        /// 故障数据显示
        /// </summary>
        [UIHelp("故障数据显示界面", "warnByte12 ", 1000, 0, 0, null, CtrlType.LabelUpToDown, 1007, 0, 4, null)]
        public string warnByte12 { get; set; } = "0";                    // 1007
        /// <summary>
        /// 故障数据显示
        /// </summary>
        [UIHelp("故障数据显示界面", "warnByte13 ", 1000, 0, 0, null, CtrlType.LabelUpToDown, 1007, 1, 4, null)]
        public string warnByte13 { get; set; } = "0";                   //1007
        /// <summary>
        /// 故障数据显示
        /// </summary>
        [UIHelp("故障数据显示界面", "warnByte14 ", 1000, 0, 0, null, CtrlType.LabelUpToDown, 1008, 0, 4, null)]
        public string warnByte14 { get; set; } = "0";                    // 1008
        /// <summary>
        /// 故障数据显示
        /// </summary>
        [UIHelp("故障数据显示界面", "warnByte15 ", 1000, 0, 0, null, CtrlType.LabelUpToDown, 1008, 1, 4, null)]
        public string warnByte15 { get; set; } = "0";                    //1008
        #endregion
    }
}
