using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Selvatec
{
    /// <summary>
    /// The settings of this run, set in the settings dialog (DspDataLoadForm) and read when
    /// sampling starts and when data is saved.
    /// </summary>
    internal static class SystemSetting
    {
        /// <summary>
        /// Where loaded data files are split into channel files; emptied at startup.
        /// </summary>
        public static readonly string INTERNAL_DATA_DIR = Path.Combine(Application.StartupPath, "internaldata");

        public static string PortName;
        public static int? BaudRate;
        public static int? SampleFrenquency;

        /// <summary>
        /// Channels 1 to 6; address 0 marks a channel as unused.
        /// </summary>
        public static Dictionary<int, ChannelSeting> Channels = new Dictionary<int, ChannelSeting>();

        public static bool isSaveDataToFile;
        public static int maxPointCountOfFile = 100000;
        public static string DataSavedFileName;

        static SystemSetting()
        {
            for (int i = 1; i <= 6; i++)
            {
                Channels.Add(i, new ChannelSeting());
            }
        }

        /// <summary>
        /// True once port, baud rate, sample frequency and every channel address are set and at
        /// least one address is not 0.
        /// </summary>
        public static bool IsSettingValid()
        {
            if (string.IsNullOrEmpty(PortName) || BaudRate == null || SampleFrenquency == null)
            {
                return false;
            }
            bool used = false;
            foreach (ChannelSeting ch in Channels.Values)
            {
                if (ch.Address == null)
                {
                    return false;
                }
                used |= ch.Address.Value != 0;
            }
            return used;
        }
    }

    /// <summary>
    /// One channel's signal address and type.
    /// </summary>
    internal class ChannelSeting
    {
        public int? Address;
        public CurveDataType SignalType = CurveDataType.SignedAnalog;
    }
}
