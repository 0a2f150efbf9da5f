// Missing members of CommandProcesser, written from its own methods: the step being run, the
// serial step's model, and the update parameters StartUpdatePV keeps.
namespace Renrano.Shinebus.UI.AutoCal
{
    public partial class CommandProcesser
    {
        /// <summary> The step StartUpdatePV runs. </summary>
        public VM_AutoUConfigueModel VM_AutoUConfigueModelParas;

        /// <summary> The step a custom serial read/write runs; its reply goes to read_value. </summary>
        public VM_AutoUConfigueModel VM_AutoUConfigueModelSerialPortParas;

        /// <summary> The update parameters StartUpdatePV was given. </summary>
        public VM_CommandProcesser VM_CommandProcesserParas;
    }

    /// <summary> The parameters a firmware update step hands to StartUpdatePV (none are read yet). </summary>
    public class VM_CommandProcesser
    {
    }
}
