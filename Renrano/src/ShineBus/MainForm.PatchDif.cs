// The patch-update senders that the auto test's patch steps (CommandProcesser.StartUpUpdateSteps) call through
// `using static ShineBus.MainForm`, static delegates like UC_EepromAnalysis's senders that the main
// window sets. Missing from the first commit, and no part of the tool sends a patch to a device: nothing
// sets them, so a patch step ends as a failed update.
using System;
using System.IO.Ports;
using System.Threading;
using System.Threading.Tasks;
using Renrano.Shinebus.UI.AutoCal;
using ShineBus.SerialPortHelper;

namespace ShineBus
{
    public partial class MainForm
    {
        public static Func<string, string, CancellationToken, SerialPort, ServerSerialPort, VM_AutoUConfigueModel, string, string, Task> RecordFileUseSerialPortAutoUpdatePatchDif;
        public static Func<string, string, CancellationToken, string, string, Task> RecordFileAutoUpdatePatchDif;
        public static Func<string, string, CancellationToken, SerialPort, ServerSerialPort, VM_AutoUConfigueModel, string, string, Task> RecordFileUseSerialPortAutoUpdatePatchDifImmediately;
        public static Func<string, string, CancellationToken, string, string, Task> RecordFileAutoUpdatePatchDifImmediately;
    }
}
