// CANDevciceNameProtocolNameModel: one device model of the xlsx table (its name, protocol sheet and
// .sym/.dbc file), the items of the assistant's device combo box. Missing from the first commit;
// written from its callers (Frm_MainForm, VM_CANDefaultSystemSetting).
namespace Renrano.ThirdPartAssistantProcess.Model
{
    public class CANDevciceNameProtocolNameModel
    {
        public string DevciceName { get; set; }
        public string ProtocolName { get; set; }
        public string SymName { get; set; }
    }
}
