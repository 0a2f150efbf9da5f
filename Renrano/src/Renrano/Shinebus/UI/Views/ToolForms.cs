// The windows of the main menu's tool list (ShinebusHelperMainUI.RegisterForm) that no file of the
// first commit defines, in namespace Renrano.Shinebus.Frm. Plainest working form: a window, created with the
// device and the device's name as RegisterForm creates every tool, that shows its title.
using System.Windows.Forms;
using Renrano.Core;
using ShineBus.SerialPortHelper;

namespace Renrano.Shinebus.Frm
{
    public class PlainToolForm : Form
    {
        public PlainToolForm(string name, string deviceName)
        {
            Name = name;
            string title = System.Enum.TryParse(name, out Langs key) ? PubLangSer.Lang(key) : name;
            Text = title;
            Width = 800;
            Height = 600;
            Controls.Add(new Label { Text = title + " (" + deviceName + ")", Dock = DockStyle.Top, Height = 40 });
        }
    }

    public class FrmExtractContent : PlainToolForm { public FrmExtractContent(Device device, string deviceName) : base(nameof(FrmExtractContent), deviceName) { } }
    public class FrmShinebusConfig : PlainToolForm { public FrmShinebusConfig(Device device, string deviceName) : base(nameof(FrmShinebusConfig), deviceName) { } }
    public class FormServerUpdate : PlainToolForm { public FormServerUpdate(Device device, string deviceName) : base(nameof(FormServerUpdate), deviceName) { } }
    public class FrmHexFileConvert : PlainToolForm { public FrmHexFileConvert(Device device, string deviceName) : base(nameof(FrmHexFileConvert), deviceName) { } }
    public class FrmHexFileConvert2 : PlainToolForm { public FrmHexFileConvert2(Device device, string deviceName) : base(nameof(FrmHexFileConvert2), deviceName) { } }
    public class FrmwhitelistProfileOptimization : PlainToolForm { public FrmwhitelistProfileOptimization(Device device, string deviceName) : base(nameof(FrmwhitelistProfileOptimization), deviceName) { } }
    public class Frm_MonitorData : PlainToolForm { public Frm_MonitorData(Device device, string deviceName) : base(nameof(Frm_MonitorData), deviceName) { } }
}
