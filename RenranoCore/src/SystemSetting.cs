/*
 * Holds application settings in one lazily created shared instance reached through Default. Each
 * property carries a UIHelp attribute naming a Langs group, a Langs entry and a CtrlType, and
 * starts with a default value. The groups cover general switches, device endpoints for N6500,
 * N6300, N3608, N2208, N2207 and NDebug, numeric limits, and comma-separated text lists. Save
 * hands persistence to Service.SettingConfig and writes nothing itself.
 */
using Renrano.Core.Base;
using Renrano.Core.DataModel;
using Renrano.DuiHelpers;
using System;

namespace Renrano.Core
{
    public class SystemSetting
    {

        /// <summary>
        /// Backing field for Default; it stays null until the first read.
        /// </summary>
        private static SystemSetting systemSetting;

        /// <summary>
        /// Creates the instance on the first read and returns that same object on every later read;
        /// the implicit constructor is public, so other instances can still be made with new.
        /// </summary>
        public static SystemSetting Default
        {
            get
            {
                if (systemSetting == null)
                {
                    systemSetting = new SystemSetting();
                }
                return systemSetting;
            }
        }
        [UIHelp(Langs.SystemSetting, Langs.MainConfigFile, CtrlType.Textbox)]
        public string MainConfigFile { get; set; } = "";
        [UIHelp(Langs.SystemSetting, Langs.Modules, CtrlType.Textbox)]
        public string Modules { get; set; } = "N3608";
        [UIHelp(Langs.SystemSetting, Langs.Language, CtrlType.ComboBox)]
        public Applang Language { get; set; } = Applang.CN;

        /// <summary>
        /// The three log display switches and the update, upload and login switches after them all
        /// start off.
        /// </summary>
        [UIHelp(Langs.SystemSetting, Langs.IsShowOperLog, CtrlType.CheckBox)]
        public bool IsShowOperLog { get; set; } = false;

        [UIHelp(Langs.SystemSetting, Langs.IsShowRecLog, CtrlType.CheckBox)]
        public bool IsShowRecLog { get; set; } = false;
        [UIHelp(Langs.SystemSetting, Langs.IsShowSendLog, CtrlType.CheckBox)]
        public bool IsShowSendLog { get; set; } = false;

        [UIHelp(Langs.SystemSetting, Langs.IsUpdata, CtrlType.CheckBox)]
        public bool IsUpdata { get; set; } = false;
        [UIHelp(Langs.SystemSetting, Langs.IsUploadData, CtrlType.CheckBox)]
        public bool IsUploadData { get; set; } = false;
        [UIHelp(Langs.SystemSetting, Langs.IsNeedLogin, CtrlType.CheckBox)]
        public bool IsNeedLogin { get; set; } = false;

        /// <summary>
        /// SampleFlowMultiple is an int and SampleFlowCorrect a float, so only the correction can
        /// hold fractional values.
        /// </summary>
        [UIHelp(Langs.SystemSetting, Langs.SampleFlowMultiple, CtrlType.Num)]
        public int SampleFlowMultiple { get; set; } = 10;

        [UIHelp(Langs.SystemSetting, Langs.SampleFlowCorrect, CtrlType.Num)]
        public float SampleFlowCorrect { get; set; } = 1;

        /// <summary>
        /// Both interaction switches default to off.
        /// </summary>
        [UIHelp(Langs.SystemSetting, Langs.EnableN3608Interaction, CtrlType.CheckBox)]
        public bool EnableN3608Interaction { get; set; } = false;

        [UIHelp(Langs.SystemSetting, Langs.EnableN2207Interaction, CtrlType.CheckBox)]
        public bool EnableN2207Interaction { get; set; } = false;



        /// <summary>
        /// Device port 5000 and local port 3000 are the shared defaults for N6500, N6300, N3608,
        /// N2208 and NDebug.
        /// </summary>
        [UIHelp(Langs.N6500, Langs.IPAddress, CtrlType.Textbox)]
        public string N6500DeviceIP { get; set; } = "192.168.89.110";
        [UIHelp(Langs.N6500, Langs.IPPort, CtrlType.Textbox)]
        public int N6500DevicePort { get; set; } = 5000;
        [UIHelp(Langs.N6500, Langs.LocalIP, CtrlType.Textbox)]
        public string N6500LocalIP { get; set; } = "192.168.89.120";
        [UIHelp(Langs.N6500, Langs.LocalPort, CtrlType.Textbox)]
        public int N6500LocalPort { get; set; } = 3000;

        [UIHelp(Langs.N6300, Langs.IPAddress, CtrlType.Textbox)]
        public string N6300DeviceIP { get; set; } = "192.168.89.110";
        [UIHelp(Langs.N6300, Langs.IPPort, CtrlType.Textbox)]
        public int N6300DevicePort { get; set; } = 5000;
        [UIHelp(Langs.N6300, Langs.LocalIP, CtrlType.Textbox)]
        public string N6300LocalIP { get; set; } = "192.168.89.120";
        [UIHelp(Langs.N6300, Langs.LocalPort, CtrlType.Textbox)]
        public int N6300LocalPort { get; set; } = 3000;


        /// <summary>
        /// These limits are ints tagged with Textbox controls, while other numeric settings use
        /// Num.
        /// </summary>
        [UIHelp(Langs.N6500, Langs.IgnitionBaseLine, CtrlType.Textbox)]
        public int IgnitionBaseLine { get; set; } = 2;
        /// <summary>
        /// Pressure limits come in pairs with defaults air 30 to 60, H2 20 to 60 and N2 65 to 100;
        /// this class doesn't check that a minimum stays below its maximum.
        /// </summary>
        [UIHelp(Langs.N6500, Langs.MaxAirPress, CtrlType.Textbox)]
        public int MaxAirPress { get; set; } = 60;

        [UIHelp(Langs.N6500, Langs.MinAirPress, CtrlType.Textbox)]
        public int MinAirPress { get; set; } = 30;

        [UIHelp(Langs.N6500, Langs.MaxH2Press, CtrlType.Textbox)]
        public int MaxH2Press { get; set; } = 60;

        [UIHelp(Langs.N6500, Langs.MinH2Press, CtrlType.Textbox)]
        public int MinH2Press { get; set; } = 20;

        [UIHelp(Langs.N6500, Langs.MaxN2Press, CtrlType.Textbox)]
        public int MaxN2Press { get; set; } = 100;

        [UIHelp(Langs.N6500, Langs.MinN2Press, CtrlType.Textbox)]
        public int MinN2Press { get; set; } = 65;

        [UIHelp(Langs.N6500, Langs.MaxTrapColTime, CtrlType.Textbox)]
        public int MaxTrapColTime { get; set; } = 60;
        [UIHelp(Langs.N6500, Langs.MaxDesorbTemp, CtrlType.Textbox)]
        public int MaxDesorbTemp { get; set; } = 240;
        [UIHelp(Langs.N6500, Langs.MaxDewaterBakeTemp, CtrlType.Textbox)]
        public int MaxDewaterBakeTemp { get; set; } = 240;
        [UIHelp(Langs.N6500, Langs.MaxSampleCout, CtrlType.Textbox)]
        public int MaxSampleCout { get; set; } = 100;
        /// <summary>
        /// The sample volume range defaults to 10 to 5000, also unchecked for order.
        /// </summary>
        [UIHelp(Langs.N6500, Langs.MaxSampleVolume, CtrlType.Textbox)]
        public int MaxSampleVolume { get; set; } = 5000;
        [UIHelp(Langs.N6500, Langs.MinSampleVolume, CtrlType.Textbox)]
        public int MinSampleVolume { get; set; } = 10;
        [UIHelp(Langs.N6500, Langs.MinSampleFlow, CtrlType.Textbox)]
        public int MinSampleFlow { get; set; } = 5;

        /// <summary>
        /// Four N6500 checkboxes start here, all off by default.
        /// </summary>
        [UIHelp(Langs.N6500, Langs.Modle, CtrlType.CheckBox)]
        public bool Modle { get; set; } = false;


        [UIHelp(Langs.N6500, Langs.InternalStandard, CtrlType.CheckBox)]
        public bool InternalStandard { get; set; } = false;


        [UIHelp(Langs.N6500, Langs.ConTxt, CtrlType.CheckBox)]
        public bool ConTxt { get; set; } = false;

        [UIHelp(Langs.N6500, Langs.WriteBoxParamaters, CtrlType.CheckBox)]
        public bool WriteBoxParamaters { get; set; } = false;

        [UIHelp(Langs.N3608, Langs.IPAddress, CtrlType.Textbox)]
        public string N3608DeviceIP { get; set; } = "192.168.89.110";
        [UIHelp(Langs.N3608, Langs.IPPort, CtrlType.Textbox)]
        public int N3608DevicePort { get; set; } = 5000;
        [UIHelp(Langs.N3608, Langs.LocalIP, CtrlType.Textbox)]
        public string N3608LocalIP { get; set; } = "192.168.89.120";
        [UIHelp(Langs.N3608, Langs.LocalPort, CtrlType.Textbox)]
        public int N3608LocalPort { get; set; } = 3000;
        /// <summary>
        /// Holds the name of AppVer.Low from Enum.GetName rather than its number, so reading it
        /// back as AppVer needs Enum.Parse.
        /// </summary>
        [UIHelp(Langs.N3608, Langs.Version, CtrlType.ComboBox)]
        public string Version { get; set; } = Enum.GetName(typeof(AppVer), AppVer.Low);

        [UIHelp(Langs.N2208, Langs.LocalIP, CtrlType.Textbox)]
        public string N2208LocalIP { get; set; } = "192.168.89.120";
        [UIHelp(Langs.N2208, Langs.LocalPort, CtrlType.Textbox)]
        public int N2208LocalPort { get; set; } = 3000;
        [UIHelp(Langs.N2208, Langs.IPAddress, CtrlType.Textbox)]
        public string N2208DeviceIP { get; set; } = "192.168.89.110";
        [UIHelp(Langs.N2208, Langs.IPPort, CtrlType.Textbox)]
        public int N2208DevicePort { get; set; } = 5000;

        [UIHelp(Langs.N2208, Langs.ATM, CtrlType.Num)]
        public double ATM { get; set; } = 14.696;

        /// <summary>
        /// MaxFlow and DefMaxFlow share the default 50 but are separate values, so changing one
        /// leaves the other as it was.
        /// </summary>
        [UIHelp(Langs.N2208, Langs.MaxFlow, CtrlType.Num)]
        public double MaxFlow { get; set; } = 50;

        [UIHelp(Langs.N2208, Langs.DefMaxFlow, CtrlType.Num)]
        public double DefMaxFlow { get; set; } = 50;

        [UIHelp(Langs.N2208, Langs.MidFlow, CtrlType.Num)]
        public double MidFlow { get; set; } = 30;

        /// <summary>
        /// DiluentCount 1 agrees with the single name in DiluentPort's default.
        /// </summary>
        [UIHelp(Langs.N2208, Langs.DiluentCount, CtrlType.Num)]
        public int DiluentCount { get; set; } = 1;

        /// <summary>
        /// A string shown with a Num control, as are RunSetting, StandardPort and VCAN below.
        /// </summary>
        [UIHelp(Langs.N2208, Langs.DiluentPort, CtrlType.Num)]
        public string DiluentPort { get; set; } = "稀释气体";
        /// <summary>
        /// The default text is two groups split by '#', each of three comma-separated numbers; this
        /// class keeps it as raw text and parses nothing.
        /// </summary>
        [UIHelp(Langs.N2208, Langs.RunSetting, CtrlType.Num)]
        public string RunSetting { get; set; } = "3000,35,7#50,50,6";

        /// <summary>
        /// StandardCount 6 matches the six comma-separated names in StandardPort's default, but
        /// nothing here keeps the two in step when one changes.
        /// </summary>
        [UIHelp(Langs.N2208, Langs.StandardCount, CtrlType.Num)]
        public int StandardCount { get; set; } = 6;

        [UIHelp(Langs.N2208, Langs.StandardPort, CtrlType.Num)]
        public string StandardPort { get; set; } = "CH4,O2,标气,标气,标气,标气";

        /// <summary>
        /// Three comma-separated numbers by default, kept as unparsed text.
        /// </summary>
        [UIHelp(Langs.N2208, Langs.VCAN, CtrlType.Num)]
        public string VCAN { get; set; } = "2000,3000,6000";

        /// <summary>
        /// Empty by default and, unlike the N2208 entries above it, shown as a Textbox.
        /// </summary>
        [UIHelp(Langs.N2208, Langs.SpecialPoint, CtrlType.Textbox)]
        public string SpecialPoint { get; set; } = "";

        /// <summary>
        /// N2207's local port defaults to 3010 while the other devices use 3000.
        /// </summary>
        [UIHelp(Langs.N2207, Langs.LocalIP, CtrlType.Textbox)]
        public string N2207LocalIP { get; set; } = "192.168.89.120";
        [UIHelp(Langs.N2207, Langs.LocalPort, CtrlType.Textbox)]
        public int N2207LocalPort { get; set; } = 3010;
        [UIHelp(Langs.N2207, Langs.IPAddress, CtrlType.Textbox)]
        public string N2207DeviceIP { get; set; } = "192.168.89.110";
        [UIHelp(Langs.N2207, Langs.IPPort, CtrlType.Textbox)]
        public int N2207DevicePort { get; set; } = 5000;
        [UIHelp(Langs.NDebug, Langs.IPAddress, CtrlType.Textbox)]
        public string NDebugDeviceIP { get; set; } = "192.168.89.110";
        [UIHelp(Langs.NDebug, Langs.IPPort, CtrlType.Textbox)]
        public int NDebugDevicePort { get; set; } = 5000;
        [UIHelp(Langs.NDebug, Langs.LocalIP, CtrlType.Textbox)]
        public string NDebugLocalIP { get; set; } = "192.168.89.120";
        [UIHelp(Langs.NDebug, Langs.LocalPort, CtrlType.Textbox)]
        public int NDebugLocalPort { get; set; } = 3000;

        /// <summary>
        /// Returns what Service.SettingConfig.SaveIniFile reports, or false when SettingConfig is
        /// null; no property values are passed, so what gets written depends wholly on
        /// SettingConfig.
        /// </summary>
        public bool Save()
        {
            if (Service.SettingConfig != null)
                return Service.SettingConfig.SaveIniFile();
            return false;
        }
    }
}
