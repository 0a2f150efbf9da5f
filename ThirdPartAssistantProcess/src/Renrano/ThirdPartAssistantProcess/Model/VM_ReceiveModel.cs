// VM_ReceiveModel: a CAN id watched for replies (Frm_EditReceiveModelForm edits it through bindings).
// Missing from the first commit; written from its caller.
namespace Renrano.ThirdPartAssistantProcess.Model
{
    public class VM_ReceiveModel
    {
        public string IDHex { get; set; }
        public int SuccessThreshold { get; set; }
        public int TimeInterval { get; set; }
        public bool IsMonitoring { get; set; }
    }
}
