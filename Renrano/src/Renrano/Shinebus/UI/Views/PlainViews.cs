// The screens ShinebusHelperMainUI registers (RegisterSubUI, RegisterButton) or names as
// BDCInfo.xlsx sheets, that no file of the first commit defines. Plainest working form: a page
// the left menu can open, built with the device like every BaseUI screen, showing its title.
using Renrano.Core;
using Renrano.Shinebus.UI;
using System.Windows.Forms;

namespace Renrano.Shinebus.UI.AutoCal
{
    public class UserControl_Temp : BaseUI
    {
        public UserControl_Temp(ShineBus.SerialPortHelper.Device device) : base(device)
        {
            PlainView.Fill(this, nameof(UserControl_Temp));
        }
    }
}

namespace Renrano.Shinebus.UI.CANUpdate
{
    public class UC_CANUpdate : BaseUI
    {
        public UC_CANUpdate(ShineBus.SerialPortHelper.Device device) : base(device)
        {
            PlainView.Fill(this, nameof(UC_CANUpdate));
        }
    }
}

namespace Renrano.Shinebus.UI.BDCInfo
{
    public class UC_BDCInfoSec : BaseUI
    {
        public UC_BDCInfoSec(ShineBus.SerialPortHelper.Device device) : base(device)
        {
            PlainView.Fill(this, nameof(UC_BDCInfoSec));
        }
    }
}

namespace Renrano.Shinebus.UI
{
    /// <summary>
    /// The serial firmware update: hosts the updater's window (FrmUpdater), which opens the port chosen
    /// in it itself. The page's downloader (the main window's page switch clears its queue) is on the
    /// device's own port: the assistant's RS485 port, or the main window's (MainForm).
    /// </summary>
    public class UC_FirmwareUpdate : BaseUI
    {
        public UC_FirmwareUpdate(ShineBus.SerialPortHelper.Device device) : base()
        {
            ShinebusDevice = device;
            string port = nameof(Renrano.SerialPortAssistant.Frm_MainForm_SerialPort);
            if (device != null)
                downloader = new ShineBus.SerialPortHelper.Downloader(device, System.Guid.NewGuid().ToString(), nameof(UC_FirmwareUpdate), device.DicServerSerialPort.ContainsKey(port) ? port : null);
            PlainView.Fill(this, nameof(UC_FirmwareUpdate));
            var updater = new Renrano.ForWinform.FrmUpdater { TopLevel = false, FormBorderStyle = FormBorderStyle.None, Dock = DockStyle.Fill, Visible = true };
            Controls.Add(updater);
            updater.BringToFront();
        }
    }

    public class UC_WIT30KTimeSetting : BaseUI
    {
        public UC_WIT30KTimeSetting(ShineBus.SerialPortHelper.Device device) : base(device)
        {
            PlainView.Fill(this, nameof(UC_WIT30KTimeSetting));
        }
    }

    public class UC_WitTimeSetting : BaseUI
    {
        public UC_WitTimeSetting(ShineBus.SerialPortHelper.Device device) : base(device)
        {
            PlainView.Fill(this, nameof(UC_WitTimeSetting));
        }
    }

    public class UC_CANView : BaseUI
    {
        public UC_CANView(ShineBus.SerialPortHelper.Device device) : base(device)
        {
            PlainView.Fill(this, nameof(UC_CANView));
        }
    }

    public class UC_TorbeVelMainProject : BaseUI
    {
        public UC_TorbeVelMainProject(ShineBus.SerialPortHelper.Device device) : base(device)
        {
            PlainView.Fill(this, nameof(UC_TorbeVelMainProject));
        }
    }

    public class UC_ParameterOrder : BaseUI
    {
        public UC_ParameterOrder(ShineBus.SerialPortHelper.Device device) : base(device)
        {
            PlainView.Fill(this, nameof(UC_ParameterOrder));
        }
    }

    public class UserControl_eep : BaseUI
    {
        public UserControl_eep(ShineBus.SerialPortHelper.Device device) : base(device)
        {
            PlainView.Fill(this, nameof(UserControl_eep));
        }
    }

    public class UC_SYNMain : BaseUI
    {
        public UC_SYNMain(ShineBus.SerialPortHelper.Device device) : base(device)
        {
            PlainView.Fill(this, nameof(UC_SYNMain));
        }
    }

    public class UC_CustomParameterExtension : BaseUI
    {
        public UC_CustomParameterExtension(ShineBus.SerialPortHelper.Device device) : base(device)
        {
            PlainView.Fill(this, nameof(UC_CustomParameterExtension));
        }
    }

    public class UC_CustomCreateGroupBox : BaseUI
    {
        public UC_CustomCreateGroupBox(ShineBus.SerialPortHelper.Device device) : base(device)
        {
            PlainView.Fill(this, nameof(UC_CustomCreateGroupBox));
        }
    }

    public class UC_FaultRecord : BaseUI
    {
        public UC_FaultRecord(ShineBus.SerialPortHelper.Device device) : base(device)
        {
            PlainView.Fill(this, nameof(UC_FaultRecord));
        }
    }

    public class UC_TorbeVelDebugInfo : BaseUI
    {
        public UC_TorbeVelDebugInfo(ShineBus.SerialPortHelper.Device device) : base(device)
        {
            PlainView.Fill(this, nameof(UC_TorbeVelDebugInfo));
        }
    }

    public class UC_TL_X_JapanParameter : BaseUI
    {
        public UC_TL_X_JapanParameter(ShineBus.SerialPortHelper.Device device) : base(device)
        {
            PlainView.Fill(this, nameof(UC_TL_X_JapanParameter));
        }
    }
}

namespace Renrano.Shinebus.Frm
{
    public class UC_Optimizer : BaseUI
    {
        public UC_Optimizer(ShineBus.SerialPortHelper.Device device) : base(device)
        {
            PlainView.Fill(this, nameof(UC_Optimizer));
        }
    }

    /// <summary>
    /// A window of the main menu's tool list (RegisterForm creates it with the device and the device's name).
    /// Partial: the AutoCal part adds its nested ComName list of ports.
    /// </summary>
    public partial class Form1 : Form
    {
        public Form1(ShineBus.SerialPortHelper.Device device, string deviceName)
        {
            Text = nameof(Form1) + " " + deviceName;
            Width = 800;
            Height = 600;
        }
    }
}

namespace Renrano.Shinebus.UI.ThirdPartUpdate
{
    public class UC_ForUpdate : BaseUI
    {
        public UC_ForUpdate(ShineBus.SerialPortHelper.Device device) : base(device)
        {
            PlainView.Fill(this, nameof(UC_ForUpdate));
        }
    }
}

namespace Renrano.Shinebus.UI.ReadOrderDataValue
{
    public class UC_ReadOrderDataValueMain : BaseUI
    {
        public UC_ReadOrderDataValueMain(ShineBus.SerialPortHelper.Device device) : base(device)
        {
            PlainView.Fill(this, nameof(UC_ReadOrderDataValueMain));
        }
    }
}

namespace ZLGCANDemo
{
    public class CANForm : BaseUI
    {
        public CANForm(ShineBus.SerialPortHelper.Device device) : base(device)
        {
            PlainView.Fill(this, nameof(CANForm));
        }
    }
}

namespace Renrano.Shinebus.UI
{
    /// <summary>
    /// Lays out a plain view: its title, in the chosen language, at the top.
    /// </summary>
    internal static class PlainView
    {
        public static void Fill(BaseUI view, string name)
        {
            view.Dock = DockStyle.Fill;
            view.Name = name;
            string title = System.Enum.TryParse(name, out Langs key) ? PubLangSer.Lang(key) : name;
            view.Controls.Add(new Label { Text = title, Dock = DockStyle.Top, Height = 40, Font = new System.Drawing.Font(Control.DefaultFont.FontFamily, 14f) });
        }
    }
}
