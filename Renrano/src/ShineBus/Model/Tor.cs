/*
 * Holds an inverter's settings as string properties: identity labels, voltage and frequency trip
 * limits and times, start-up and reconnection limits, LFSM-O and P(U) derating, ride-through, Q(U)
 * and power factor. Most properties carry UIHelp attributes that give a group, a label, a unit and
 * further display arguments. One shared instance is reached through Default, which creates it on
 * first read, and the DataModel override always hands back that shared instance. Every value is
 * kept as text with no parsing or range check here, and the enable switches turn "1" and "0" into
 * the names of the Enabled members. Setting QUEXPRatio clears QUtau, so those two must be assigned
 * in that order.
 */
using Renrano.Core;
using Renrano.Core.Base;
using Renrano.Core.DataModel;
using Renrano.DuiHelpers.MVVM;
using System;

namespace ShineBus.Model
{

    public class Tor : Renrano.DuiHelpers.MVVM.ViewModelBase
    {
        /// <summary>
        /// Backing instance for Default. It stays null until Default is first read, and the static
        /// setter can replace it or set it back to null, in which case the next read builds a fresh
        /// Tor.
        /// </summary>
        private static Tor tor;
        public static bool flag;
        public static Tor Default
        {
            get
            {
                if (tor == null)
                {
                    tor = new Tor();
                }
                return tor;
            }
            set { tor = value; }
        }
        /// <summary>
        /// Only the DataModel setter writes this field, and the DataModel getter never reads it, so
        /// it does not decide what DataModel returns.
        /// </summary>
        public Tor _DataModel = null;
        /// <summary>
        /// Reads always yield Default, whatever was last assigned. Writes store the given Tor in
        /// _DataModel.
        /// </summary>
        public override object DataModel
        {
            get
            {
                return Default;
            }
            set
            {
                // A null assignment is swapped for the shared Default instance, so this setter
                // never stores null in _DataModel.
                if (value == null)
                {
                    value = Tor.Default;
                }
                // The cast throws InvalidCastException when a non-null value is not a Tor, before
                // anything is stored.
                Set(ref _DataModel, (Tor)value);
                // Only GridVoltLow1 is announced after the store; no other property gets a change
                // notification here.
                RaisePropertyChanged(nameof(GridVoltLow1));
            }
        }

        /// <summary>
        /// Projectname is an editable text box preset to "Demo". The identity labels below start as
        /// a single space, except ShinebusVersion and Address, which start empty.
        /// </summary>
        [Renrano.Core.Base.UIHelp("Inverter", "ProjectName", CtrlType.TextBox)]
        public string Projectname { get; set; } = "Demo";

        [Renrano.Core.Base.UIHelp("Inverter", "DeviceType", CtrlType.Label)]
        public string DeviceType { get; set; } = " ";
        [Renrano.Core.Base.UIHelp("Inverter", "SerialNumber", CtrlType.Label)]
        public string SerialNumber { get; set; } = " ";
        [Renrano.Core.Base.UIHelp("Inverter", "FirmwareVersion", CtrlType.Label)]
        public string FirmwareVersion { get; set; } = " ";
        [Renrano.Core.Base.UIHelp("Inverter", "Shinebus Version", CtrlType.Label)]
        public string ShinebusVersion { get; set; } = "";
        [Renrano.Core.Base.UIHelp("Inverter", "Address/Port", CtrlType.TextBox)]
        public string Address { get; set; } = "";

        [Renrano.Core.Base.UIHelp("Inverter", "SafetySet", CtrlType.Label)]
        public string SaftySet { get; set; } = " ";

        /// <summary>
        /// This and every measured setting below is a string preset to "0" and uses the same UIHelp
        /// argument list, varying only the group, label, unit and final flag. The text is kept
        /// exactly as entered.
        /// </summary>
        [Renrano.Core.Base.UIHelp("Inverter", "Rated Power", 1000f, 0f, 0f, "W", CtrlType.Label, null, null, default(CtrlLength), "", "", 3, true)]
        public string RatedPower { get; set; } = "0";


        /// <summary>
        /// Trip limits come in two levels. GridVoltLow1, GridVoltHigh1, FreqLow1 and FreqHigh1
        /// carry the single-symbol labels (U&lt;, U&gt;, f&lt;, f&gt;), while the ...2 properties
        /// carry the doubled ones. Their durations follow in matching OP...TimeLimit properties, in
        /// ms.
        /// </summary>
        [Renrano.Core.Base.UIHelp("Voltage and Frequency limit", "Undervoltage U<", 1000f, 0f, 0f, "V", CtrlType.TextBox, null, null, default(CtrlLength), "", "", 3, true)]
        public string GridVoltLow1 { get; set; } = "0";
        [Renrano.Core.Base.UIHelp("Voltage and Frequency limit", "Overvoltage U>", 1000f, 0f, 0f, "V", CtrlType.TextBox, null, null, default(CtrlLength), "", "", 3, true)]
        public string GridVoltHigh1 { get; set; } = "0";
        [Renrano.Core.Base.UIHelp("Voltage and Frequency limit", "Underfrequency f<", 1000f, 0f, 0f, "Hz", CtrlType.TextBox, null, null, default(CtrlLength), "", "", 3, true)]
        public string FreqLow1 { get; set; } = "0";
        [Renrano.Core.Base.UIHelp("Voltage and Frequency limit", "Overfrequency f>", 1000f, 0f, 0f, "Hz", CtrlType.TextBox, null, null, default(CtrlLength), "", "", 3, true)]
        public string FreqHigh1 { get; set; } = "0";
        [Renrano.Core.Base.UIHelp("Voltage and Frequency limit", "Overvoltage U>>", 1000f, 0f, 0f, "V", CtrlType.TextBox, null, null, default(CtrlLength), "", "", 3, true)]
        public string GridVoltHigh2 { get; set; } = "0";
        [Renrano.Core.Base.UIHelp("Voltage and Frequency limit", "Underfrequency f<<", 1000f, 0f, 0f, "Hz", CtrlType.TextBox, null, null, default(CtrlLength), "", "", 3, true)]
        public string FreqLow2 { get; set; } = "0";
        [Renrano.Core.Base.UIHelp("Voltage and Frequency limit", "Overfrequency f>>", 1000f, 0f, 0f, "Hz", CtrlType.TextBox, null, null, default(CtrlLength), "", "", 3, true)]
        public string FreqHigh2 { get; set; } = "0";
        [Renrano.Core.Base.UIHelp("Voltage and Frequency limit", "Undervoltage U<<", 1000f, 0f, 0f, "V", CtrlType.TextBox, null, null, default(CtrlLength), "", "", 3, true)]
        public string GridVoltLow2 { get; set; } = "0";
        /// <summary>
        /// The 10-minute average overvoltage value. Its time partner, wV10MinAvgEETime, is given in
        /// s, while the other trip times above are in ms.
        /// </summary>
        [Renrano.Core.Base.UIHelp("Voltage and Frequency limit", "Overvoltgae 10min Avarage", 1000f, 0f, 0f, "V", CtrlType.TextBox, null, null, default(CtrlLength), "", "", 3, true)]
        public string wV10MinAvgEE { get; set; } = "0";
        [Renrano.Core.Base.UIHelp("Voltage and Frequency limit", "Undervoltage Time U<", 1000f, 0f, 0f, "ms", CtrlType.TextBox, null, null, default(CtrlLength), "", "", 3, true)]
        public string OPVLowTimeLimit1 { get; set; } = "0";
        [Renrano.Core.Base.UIHelp("Voltage and Frequency limit", "Overvoltage Time U>", 1000f, 0f, 0f, "ms", CtrlType.TextBox, null, null, default(CtrlLength), "", "", 3, true)]
        public string OPVHighTimeLimit1 { get; set; } = "0";
        [Renrano.Core.Base.UIHelp("Voltage and Frequency limit", "Underfrequency Time f<", 1000f, 0f, 0f, "ms", CtrlType.TextBox, null, null, default(CtrlLength), "", "", 3, true)]
        public string OPFLowTimeLimit1 { get; set; } = "0";
        [Renrano.Core.Base.UIHelp("Voltage and Frequency limit", "Overfrequency Time f>", 1000f, 0f, 0f, "ms", CtrlType.TextBox, null, null, default(CtrlLength), "", "", 3, true)]
        public string OPFHighTimeLimit1 { get; set; } = "0";
        [Renrano.Core.Base.UIHelp("Voltage and Frequency limit", "Overvoltage Time U>>", 1000f, 0f, 0f, "ms", CtrlType.TextBox, null, null, default(CtrlLength), "", "", 3, true)]
        public string OPVHighTimeLimit2 { get; set; } = "0";
        [Renrano.Core.Base.UIHelp("Voltage and Frequency limit", "Underfrequency Time f<<", 1000f, 0f, 0f, "ms", CtrlType.TextBox, null, null, default(CtrlLength), "", "", 3, true)]
        public string OPFLowTimeLimit2 { get; set; } = "0";
        [Renrano.Core.Base.UIHelp("Voltage and Frequency limit", "Overfrequency Time f>>", 1000f, 0f, 0f, "ms", CtrlType.TextBox, null, null, default(CtrlLength), "", "", 3, true)]
        public string OPFHighTimeLimit2 { get; set; } = "0";
        [Renrano.Core.Base.UIHelp("Voltage and Frequency limit", "Undervoltage Time U<<", 1000f, 0f, 0f, "ms", CtrlType.TextBox, null, null, default(CtrlLength), "", "", 3, true)]
        public string OPVLowTimeLimit2 { get; set; } = "0";
        [Renrano.Core.Base.UIHelp("Voltage and Frequency limit", "Overvoltgae 10min Avg Time", 1000f, 0f, 0f, "s", CtrlType.TextBox, null, null, default(CtrlLength), "", "", 3, true)]
        public string wV10MinAvgEETime { get; set; } = "0";

        [Renrano.Core.Base.UIHelp("Start up and reconnection limit", "Start time", 1000f, 0f, 0f, "s", CtrlType.TextBox, null, null, default(CtrlLength), "", "", 3, true)]
        public string StartDelayTime { get; set; } = "0";
        [Renrano.Core.Base.UIHelp("Start up and reconnection limit", "Connect Vac Low", 1000f, 0f, 0f, "V", CtrlType.TextBox, null, null, default(CtrlLength), "", "", 3, true)]
        public string GridVoltLowC { get; set; } = "0";
        [Renrano.Core.Base.UIHelp("Start up and reconnection limit", "Connect Fac Low", 1000f, 0f, 0f, "Hz", CtrlType.TextBox, null, null, default(CtrlLength), "", "", 3, true)]
        public string FreqLowC { get; set; } = "0";

        /// <summary>
        /// GridVoltLowC1 reuses the "Connect Vac Low" label of GridVoltLowC and differs only in its
        /// last attribute argument being false. FreqLowC1, GridVoltHighC1 and FreqHighC1 mirror
        /// their unsuffixed partners in the same way.
        /// </summary>
        [Renrano.Core.Base.UIHelp("Start up and reconnection limit", "Connect Vac Low", 1000f, 0f, 0f, "V", CtrlType.TextBox, null, null, default(CtrlLength), "", "", 3, false)]

        public string GridVoltLowC1 { get; set; } = "0";
        [Renrano.Core.Base.UIHelp("Start up and reconnection limit", "Connect Fac Low", 1000f, 0f, 0f, "Hz", CtrlType.TextBox, null, null, default(CtrlLength), "", "", 3, false)]
        public string FreqLowC1 { get; set; } = "0";
        [Renrano.Core.Base.UIHelp("Start up and reconnection limit", "Restart time", 1000f, 0f, 0f, "s", CtrlType.TextBox, null, null, default(CtrlLength), "", "", 3, true)]
        public string ReStartDelayTime { get; set; } = "0";
        [Renrano.Core.Base.UIHelp("Start up and reconnection limit", "Restart Loadspeed", 1000f, 0f, 0f, "%Pn/min", CtrlType.TextBox, null, null, default(CtrlLength), "", "", 3, true)]
        public string RSload { get; set; } = "0";
        [Renrano.Core.Base.UIHelp("Start up and reconnection limit", "Connect Vac High", 1000f, 0f, 0f, "V", CtrlType.TextBox, null, null, default(CtrlLength), "", "", 3, true)]
        public string GridVoltHighC { get; set; } = "0";
        [Renrano.Core.Base.UIHelp("Start up and reconnection limit", "Connect Fac High", 1000f, 0f, 0f, "Hz", CtrlType.TextBox, null, null, default(CtrlLength), "", "", 3, true)]
        public string FreqHighC { get; set; } = "0";

        [Renrano.Core.Base.UIHelp("Start up and reconnection limit", "Connect Vac High", 1000f, 0f, 0f, "V", CtrlType.TextBox, null, null, default(CtrlLength), "", "", 3, false)]
        public string GridVoltHighC1 { get; set; } = "0";
        [Renrano.Core.Base.UIHelp("Start up and reconnection limit", "Connect Fac High", 1000f, 0f, 0f, "Hz", CtrlType.TextBox, null, null, default(CtrlLength), "", "", 3, false)]
        public string FreqHighC1 { get; set; } = "0";

        #region 调频
        /// <summary>
        /// Enable switch with no UIHelp attribute. It starts as Enum.GetName of Enabled.Enable,
        /// which is the text "Enable".
        /// </summary>
        private string oexpL_EN = Enum.GetName(typeof(Enabled), Enabled.Enable);
        public string OexpL_EN
        {
            get
            {
                return oexpL_EN;
            }
            // Every enable switch in this class normalises its input the same way: "1" becomes the
            // Enabled.Enable name and "0" the Enabled.Disable name. Any other text, such as
            // "Disable" or "2", is stored unchanged, so the getter can return either a member name
            // or the raw input.
            set
            {
                oexpL_EN = value;
                if (oexpL_EN == "1")
                {
                    oexpL_EN = System.Enum.GetName(typeof(Enabled), Enabled.Enable);
                }
                else if (oexpL_EN == "0")
                    oexpL_EN = System.Enum.GetName(typeof(Enabled), Enabled.Disable);
            }
        }

        /// <summary>
        /// OexpLPR and OALrate carry no UIHelp attribute and no checks; they simply hold text
        /// preset to "0".
        /// </summary>
        public string OexpLPR { get; set; } = "0";
        public string OALrate { get; set; } = "0";
        /// <summary>
        /// Backing value for the LFSM-O switch, which starts enabled.
        /// </summary>
        private string oFDerat_EN = Enum.GetName(typeof(Enabled), Enabled.Enable);
        [Renrano.Core.Base.UIHelp("LFSM-O", "LFSM-O_En", CtrlType.RadioButton)]
        public string OFDerat_EN
        {
            get
            {
                return oFDerat_EN;
            }
            set
            {
                oFDerat_EN = value;
                if (oFDerat_EN == "1")
                {
                    oFDerat_EN = System.Enum.GetName(typeof(Enabled), Enabled.Enable);
                }
                else if (oFDerat_EN == "0")
                    oFDerat_EN = System.Enum.GetName(typeof(Enabled), Enabled.Disable);
            }
        }
        [Renrano.Core.Base.UIHelp("LFSM-O", "Derating Start point(f)", 1000f, 0f, 0f, "Hz", CtrlType.TextBox, null, null, default(CtrlLength), "", "", 3, true)]
        public string OFDeratStartPoint { get; set; } = "0";
        [Renrano.Core.Base.UIHelp("LFSM-O", "Derating Gradient(f)", 1000f, 0f, 0f, "%Pref/Hz", CtrlType.TextBox, null, null, default(CtrlLength), "", "", 3, true)]
        public string FHratePoint { get; set; } = "0";
        [Renrano.Core.Base.UIHelp("LFSM-O", "Derating Stop Point(f)", 1000f, 0f, 0f, "Hz", CtrlType.TextBox, null, null, default(CtrlLength), "", "", 3, true)]
        public string OFDeratEndPoint { get; set; } = "0";
        /// <summary>
        /// Differs from its LFSM-O neighbours only in its second numeric argument, which is 100f
        /// instead of 0f.
        /// </summary>
        [Renrano.Core.Base.UIHelp("LFSM-O", "Derating Recover Point(f)", 1000f, 100f, 0f, "Hz", CtrlType.TextBox, null, null, default(CtrlLength), "", "", 3, true)]
        public string OFDeratStopPoint { get; set; } = "0";
        [Renrano.Core.Base.UIHelp("P(U)", "P(U)_En", CtrlType.RadioButton)]
        public string OVDeratEn
        {
            get
            {
                return oVDeratEn;
            }
            set
            {
                oVDeratEn = value;
                if (oVDeratEn == "1")
                {
                    oVDeratEn = System.Enum.GetName(typeof(Enabled), Enabled.Enable);
                }
                else if (oVDeratEn == "0")
                {
                    oVDeratEn = System.Enum.GetName(typeof(Enabled), Enabled.Disable);
                }
            }
        }
        [Renrano.Core.Base.UIHelp("P(U)", "P(U) Start Point", 1000f, 0f, 0f, "V", CtrlType.TextBox, null, null, default(CtrlLength), "", "", 3, true)]
        public string OVDeratStartPoint { get; set; } = "0";

        /// <summary>
        /// Public field that also serves as the store for ActPDerateDelay. The two names differ
        /// only in the case of one letter, and writing either one changes what the other reads.
        /// </summary>
        public string ActPderateDelay = "0";
        [Renrano.Core.Base.UIHelp("P(U)", "P(U) Delay time", 1000f, 0f, 0f, "s", CtrlType.TextBox, null, null, default(CtrlLength), "", "", 3, true)]
        public string ActPDerateDelay
        {
            get
            {
                return ActPderateDelay;
            }
            set
            {
                ActPderateDelay = value;
            }
        }
        /// <summary>
        /// PUEXPRatio and PUtau simply pass values through and have no UIHelp attributes. Unlike
        /// QUEXPRatio, setting PUEXPRatio leaves PUtau untouched.
        /// </summary>
        private string PUxpReatio = "0";
        public string PUEXPRatio
        {
            get
            {
                return PUxpReatio;
            }
            set
            {
                PUxpReatio = value;
            }
        }
        private string putau = "0";
        public string PUtau
        {
            get
            {
                return putau;
            }
            set
            {
                putau = value;
            }
        }
        [Renrano.Core.Base.UIHelp("P(U)", "P(U) Stop Point Power Rate", 1000f, 0f, 0f, "%", CtrlType.TextBox, null, null, default(CtrlLength), "", "", 3, true)]
        public string OVEndPowerRate { get; set; } = "0";
        [Renrano.Core.Base.UIHelp("P(U)", "P(U) Stop Point", 1000f, 0f, 0f, "V", CtrlType.TextBox, null, null, default(CtrlLength), "", "", 3, true)]
        public string OVDeratEndPoint { get; set; } = "0";

        /// <summary>
        /// VFRT switch, preset to enabled and normalised by its setter like the other switches.
        /// </summary>
        private string zeroCurrEn = System.Enum.GetName(typeof(Enabled), Enabled.Enable);

        [Renrano.Core.Base.UIHelp("Voltage Fault Ride Through", "VFRT_En", CtrlType.RadioButton)]
        public string ZeroCurrEn
        {
            get
            {
                return zeroCurrEn;
            }
            set
            {
                zeroCurrEn = value;
                if (zeroCurrEn == "1")
                {
                    zeroCurrEn = System.Enum.GetName(typeof(Enabled), Enabled.Enable);
                }
                else if (zeroCurrEn == "0")
                {
                    zeroCurrEn = System.Enum.GetName(typeof(Enabled), Enabled.Disable);
                }
            }
        }
        [Renrano.Core.Base.UIHelp("Voltage Fault Ride Through", "LVRT Start Point 1", 1000f, 0f, 0f, "V", CtrlType.TextBox, null, null, default(CtrlLength), "", "", 3, true)]
        public string LowCurrStaticVolt { get; set; } = "0";
        [Renrano.Core.Base.UIHelp("Voltage Fault Ride Through", "Zero Current Point 1", 1000f, 0f, 0f, "V", CtrlType.TextBox, null, null, default(CtrlLength), "", "", 3, true)]
        public string ZeroCurrStaticLowVolt { get; set; } = "0";
        [Renrano.Core.Base.UIHelp("Voltage Fault Ride Through", "Zero Current Point 2", 1000f, 0f, 0f, "V", CtrlType.TextBox, null, null, default(CtrlLength), "", "", 3, true)]
        public string ZeroCurrStaticHighVolt { get; set; } = "0";
        /// <summary>
        /// The literal "Enable" here is the same text the other switches get from Enum.GetName.
        /// </summary>
        private string qV_En = "Enable";
        [Renrano.Core.Base.UIHelp("Q(U) Mode (Minimum Power Factor 0.4, Point1< Point2< Point3< Point4)", "Q(U)_En", CtrlType.RadioButton)]
        public string QV_En
        {
            get
            {
                return qV_En;
            }
            set
            {
                qV_En = value;
                if (qV_En == "1")
                {
                    qV_En = System.Enum.GetName(typeof(Enabled), Enabled.Enable);
                }
                else if (qV_En == "0")
                {
                    qV_En = System.Enum.GetName(typeof(Enabled), Enabled.Disable);
                }

            }
        }
        /// <summary>
        /// The four Q(U) points pass an extra text argument to UIHelp that describes the reactive
        /// power at each point, from -0%Sn to +0%Sn. The group label requires the points to rise
        /// from Point1 to Point4, but nothing in this class enforces that order.
        /// </summary>
        [Renrano.Core.Base.UIHelp("Q(U) Mode (Minimum Power Factor 0.4, Point1< Point2< Point3< Point4)", "Q(U) Point 1", 1000f, 0f, 0f, "V", CtrlType.TextBox, "Reative Power(% of Normal Apparent Power) -0%Sn var ", null, default(CtrlLength), "", "", 3, true)]
        public string QVL_Low { get; set; } = "0";
        [Renrano.Core.Base.UIHelp("Q(U) Mode (Minimum Power Factor 0.4, Point1< Point2< Point3< Point4)", "Q(U) Point 2", 1000f, 0f, 0f, "V", CtrlType.TextBox, "Reative Power(% of Normal Apparent Power) 0%Sn var ", null, default(CtrlLength), "", "", 3, true)]
        public string QVL_high { get; set; } = "0";
        [Renrano.Core.Base.UIHelp("Q(U) Mode (Minimum Power Factor 0.4, Point1< Point2< Point3< Point4)", "Q(U) Point 3", 1000f, 0f, 0f, "V", CtrlType.TextBox, "Reative Power(% of Normal Apparent Power) 0%Sn var", null, default(CtrlLength), "", "", 3, true)]
        public string QVH_Low { get; set; } = "0";
        [Renrano.Core.Base.UIHelp("Q(U) Mode (Minimum Power Factor 0.4, Point1< Point2< Point3< Point4)", "Q(U) Point 4", 1000f, 0f, 0f, "V", CtrlType.TextBox, "Reative Power(% of Normal Apparent Power) +0%Sn var", null, default(CtrlLength), "", "", 3, true)]
        public string QVH_high { get; set; } = "0";

        /// <summary>
        /// Private backing for QVRPDelayTime; the two names differ only in letter case.
        /// </summary>
        private string QVRPdelayTime = "0";
        [Renrano.Core.Base.UIHelp("Q(U) Mode (Minimum Power Factor 0.4, Point1< Point2< Point3< Point4)", "Q(U) Delay Time", 1000f, 0f, 0f, "s", CtrlType.TextBox, null, null, default(CtrlLength), "", "", 3, true)]
        public string QVRPDelayTime
        {
            get
            {
                return QVRPdelayTime;
            }
            set
            {
                QVRPdelayTime = value;
            }
        }
        private string QUxpReatio = "0";
        public string QUEXPRatio
        {
            get
            {
                return QUxpReatio;
            }
            // Writing the ratio resets QUtau to "0" through its property. For example, setting
            // QUtau to "5" and then QUEXPRatio to "2" leaves QUtau at "0", so QUEXPRatio has to be
            // assigned before QUtau for both to keep their values.
            set
            {
                QUxpReatio = value;
                QUtau = "0";
            }
        }
        private string qutau = "0";
        public string QUtau
        {
            get
            {
                return qutau;
            }
            set
            {
                qutau = value;
            }
        }
        [Renrano.Core.Base.UIHelp("Q(U) Mode (Minimum Power Factor 0.4, Point1< Point2< Point3< Point4)", "Q(U)/Smax", 1000f, 0f, 0f, "%", CtrlType.TextBox, null, null, default(CtrlLength), "", "", 3, true)]
        public string QPercentMax { get; set; } = "0";
        /// <summary>
        /// Public field behind PowerFactor, preset to "1". Writing the field directly bypasses the
        /// property.
        /// </summary>
        public string powerFactor = "1";
        /// <summary>
        /// The attribute's extra text gives negative values such as "-0.8" as leading and positive
        /// values such as "+0.8" as lagging. The string is stored as typed, with no sign or range
        /// check.
        /// </summary>
        [Renrano.Core.Base.UIHelp("Power Factor", "Power Factor", 1000f, 0f, 0f, null, CtrlType.TextBox, "eg.-0.8 Leading , +0.8 Lagging", null, default(CtrlLength), "", "", 3, true)]
        public string PowerFactor
        {
            get
            {
                return powerFactor;
            }
            set
            {
                powerFactor = value;
            }
        }
        /// <summary>
        /// Backing store for OVDeratEn. It is declared after its property, which field
        /// initialization order does not depend on.
        /// </summary>
        private string oVDeratEn = System.Enum.GetName(typeof(Enabled), Enabled.Enable);
        /// <summary>
        /// maxOPP has no UIHelp attribute; it is plain text preset to "0".
        /// </summary>
        public string maxOPP { get; set; } = "0";
        #endregion
    }
}
