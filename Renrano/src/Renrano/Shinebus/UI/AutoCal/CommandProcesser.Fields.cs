// Missing members of CommandProcesser, written from its own methods: the step being run, the
// serial step's model, the update parameters StartUpdatePV keeps, the run's stop token, the name
// the steps call the serial read-and-compare by, the custom command's exchange record and the
// text forms of its bytes.
using System.Linq;

namespace Renrano.Shinebus.UI.AutoCal
{
    public partial class CommandProcesser
    {
        /// <summary> The step StartUpdatePV or ExecuteCommandAsync runs (WaitForResponseSetAsync reads its output type). </summary>
        public VM_AutoUConfigueModel VM_AutoUConfigueModelParas;

        /// <summary> The step a serial read/write runs (ExecuteCommandAsync sets it); its reply goes to read_value. </summary>
        public VM_AutoUConfigueModel VM_AutoUConfigueModelSerialPortParas;

        /// <summary> The update parameters StartUpdatePV was given. </summary>
        public VM_CommandProcesser VM_CommandProcesserParas;

        /// <summary> The update run's token (StartUpdatePV keeps it), its patch-step source, and the link mode. </summary>
        private System.Threading.CancellationToken cancellationToken;
        private System.Threading.CancellationTokenSource DsSetCancellationTokenSource = new System.Threading.CancellationTokenSource();
        private System.Threading.CancellationToken DsSetCancellationToken;
        private int opType;

        /// <summary> The frames the last firmware-update read collected. </summary>
        private Renrano.CANBasic.Models.MessageStatus[] output;

        /// <summary> A custom command's raw exchange: the reply is kept on the step (RawVal) and both go to the debug output. </summary>
        private void ReceiveModbusOfModelData(VM_AutoUConfigueModel model, string sent, string received)
        {
            if (model != null)
                model.RawVal = received;
            System.Diagnostics.Debug.WriteLine(sent + " -> " + received);
        }

        /// <summary> The run's shared stop token (the runner screen owns it). </summary>
        private static System.Threading.CancellationTokenSource cancellationTokenSourceMainRead => UCAutoUpdateVerSec.cancellationTokenSourceMainRead;

        /// <summary> The steps call the serial read/write-and-compare ExecuteCommandAsync under this name, step first. </summary>
        private System.Threading.Tasks.Task<Renrano.Component.Cls.TaskUtils.StatusTask> equal(VM_AutoUConfigueModel VM_AutoUConfigueModelParas, System.Threading.CancellationToken cancellationToken, byte Funcode, System.Func<string[], bool, string, bool> funcgetcompareItem = null, System.Func<bool, string, bool> func = null)
            => ExecuteCommandAsync(cancellationToken, VM_AutoUConfigueModelParas, Funcode, funcgetcompareItem, func);
    }

    /// <summary> The text forms the custom serial steps write and compare. </summary>
    internal static class AutoCalStringExtensions
    {
        /// <summary> "1,3,a" gives "01,03,0A": the bytes a step writes, in the form the replies are compared in. </summary>
        public static string ToHexString(this string text)
            => string.Join(",", (text ?? "").Split(new[] { ',', ' ' }, System.StringSplitOptions.RemoveEmptyEntries).Select(h => System.Convert.ToByte(h, 16).ToString("X2")));

        /// <summary> A reply's bytes in the same form. </summary>
        public static string ToHexString(this byte[] bytes) => Renrano.DuiHelpers.DuiHelperConvert.ByteToHexStr(bytes, 0, -1, ",");

        /// <summary> The number the text holds, 0 when it holds none. </summary>
        public static int ToInt(this string text) => int.TryParse(text, out int value) ? value : 0;
    }

    /// <summary> The file kinds of a patch update (old;new pair, or the types file). </summary>
    public enum FilePathType
    {
        update,
        types,
    }

    /// <summary> The parameters a firmware update step hands to StartUpdatePV (none are read yet). </summary>
    public class VM_CommandProcesser
    {
    }
}
