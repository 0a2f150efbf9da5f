// CommonHelper: the state the main window and its views share (device chosen, slave address, what is being
// sent and recorded, the parallel PM/BM tables). Missing from the first commit; written from its callers.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using Renrano.Core;
using Renrano.Shinebus.UI.AutoCal;
using ShineBus.UI;

namespace ShineBus.Model
{
    public static class CommonHelper
    {
        /// <summary>
        /// The device families the device menu offers; their values are the names the code compares with.
        /// </summary>
        public static class CurrentDeviceName
        {
            public static string Tl { get; } = "TL-X";
            public static string TL3 { get; } = "TL3-X";
            public static string SPH3 { get; } = "SPH3~6K";
            public static string SPH4 { get; } = "SPH4~10K";
            public static string SPA { get; } = "SPA";
            public static string MAX { get; } = "MAX";
            public static string MAX1500 { get; } = "MAX-1500V";
            public static string WIT系列 { get; } = "WIT系列";
            public static string WITXHU { get; } = "WIT-XHU/HU";
            public static string TLJapan { get; } = "JP/US裂相机型";
            public static string WIS { get; } = "WIS";
            public static string WITSeries { get; } = "WIT series";
        }

        /// <summary>
        /// Input registers that hold the count of parallel PMs: 4041 for PM1, then 108 registers further
        /// for each following PM (4008 + 108 * (n - 1) + 33).
        /// </summary>
        public static class ParallelCount
        {
            public const int First = 4041;
            public const int Sec = 4149;
            public const int Third = 4257;
            public const int Fourth = 4365;
        }

        /// <summary>Device family chosen in the device menu.</summary>
        public static string DeviceNow = string.Empty;
        /// <summary>Second-level device name (model inside the family).</summary>
        public static string DeviceNowSecondName = string.Empty;
        /// <summary>Device name the views compare with; set from DeviceNow.</summary>
        public static string DeviceName = string.Empty;
        /// <summary>Modbus slave address as text, defaulting to 1.</summary>
        public static string DeviceAdd = "1";
        /// <summary>Slave address the frames are built for (decimal text).</summary>
        public static string Address = "1";
        public static int BoudRate = 9600;
        /// <summary>Key of the view whose replies are decoded now.</summary>
        public static string KeyUI = string.Empty;
        public static string SendUpdateString = string.Empty;
        public static bool SendDiff = false;
        public static SendRecordType sendRecordType = SendRecordType.MachineInformation;
        /// <summary>Run data is being recorded (run-data window).</summary>
        public static bool IsRecord = false;
        public static int IntervalTimes = 0;
        /// <summary>Pause in ms between frames of a continuous send.</summary>
        public static int IntervalSend = 1000;
        public static string ProgramPassWord = string.Empty;

        private static bool _IsConnectINV;
        public static event Action<bool> IsConnectINVChanged;
        public static bool IsConnectINV
        {
            get { return _IsConnectINV; }
            set
            {
                _IsConnectINV = value;
                IsConnectINVChanged?.Invoke(value);
            }
        }

        public static Action<Tuple<string, int, string>> OnAfterChangeConfig;
        public static Action<int> OnchangeMultipleDeviceId;
        public static Action<List<string>> onChangeComLst;
        public static Action<string> OnChangeAddr;
        public static Action<string, int, int> OnCeateBM;

        /// <summary>Parallel PM counts by the register address they are read from.</summary>
        public static Dictionary<int, string> PMcountdic = new Dictionary<int, string>();
        /// <summary>Count of PMs connected to each slave address.</summary>
        public static ConcurrentDictionary<int, string> PMConnectBatcountdic = new ConcurrentDictionary<int, string>();
        public static Dictionary<string, UC_BDCParaView> dicBdc = new Dictionary<string, UC_BDCParaView>();
        public static Dictionary<string, List<PropertyInfo[]>> dicBdcpropertyInfos = new Dictionary<string, List<PropertyInfo[]>>();
        public static Dictionary<string, Tuple<CSVFileFormatModel, VM_PMModelcs, UC_PMParaView>> DicPMlst = new Dictionary<string, Tuple<CSVFileFormatModel, VM_PMModelcs, UC_PMParaView>>();
        public static ConcurrentDictionary<string, Tuple<CSVFileFormatModel, VM_BMModel, UC_BMParaView>> DicBMlst = new ConcurrentDictionary<string, Tuple<CSVFileFormatModel, VM_BMModel, UC_BMParaView>>();
        public static List<CSVFileFormatModel> lstRTUModel = new List<CSVFileFormatModel>();
        public static ConcurrentDictionary<string, (string, CommandProcesser)> DicProcess = new ConcurrentDictionary<string, (string, CommandProcesser)>();
    }
}
