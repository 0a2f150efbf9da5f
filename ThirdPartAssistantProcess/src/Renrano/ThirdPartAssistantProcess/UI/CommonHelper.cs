/*
 * Holds process-wide mutable state in public static members: a device address string defaulting to
 * "1", a send record type, an update string starting empty, and a diff flag starting false.
 */
using Renrano.Core;

namespace Renrano.ThirdPartAssistantProcess.UI
{
    public static class CommonHelper
    {
        private static string _DeviceAdd = "1";
        public static string DeviceAdd 
        {
            get { return _DeviceAdd; }
            set { _DeviceAdd = value; } 
        }
        public static SendRecordType sendRecordType = SendRecordType.MachineInformation;
    

        public static string SendUpdateString = string.Empty;

        public static bool SendDiff = false;
    }
}
