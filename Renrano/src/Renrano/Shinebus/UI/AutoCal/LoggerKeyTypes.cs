// Types the update screens name only for their name: each of their CAN/485 links gets its frame
// logger from IOC under typeof(X).Name, one distinct key a link. No file of the first commit
// defines these; nothing else of them is used.
namespace Renrano.Shinebus.UI.AutoCal
{
    public class UC_TorbeVelMaintenance { }
    public class UC_OneClickTimeSetting { }
    public class FrmTipsBox { }
    public class FrmUploadShinebus { }
    public class UC_SYNGridInfo { }
    public class UC_SYNGridBoxInfo { }
}
