// The windows of namespace ShineBus.Frm that the main menu opens (ShinebusHelperMainUI): FrmPassword
// (the guard ShowPasswordFrm shows before protected screens) and the plain tool windows RegisterForm lists
// (FrmSerialPortConfig, FrmDebugData, FrmIPMOS, FrmSetting), each created with (Device, model name).
// Defined nowhere in the first commit; written from those callers.
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using Renrano.Core;
using Renrano.DuiHelpers;
using ShineBus.Model;
using ShineBus.SerialPortHelper;

namespace ShineBus.Frm
{
    /// <summary>
    /// Asks for the program password. Result is true when the entered text is the program's password
    /// (the value ShowPasswordFrm and CreatePassWordKey compare with); with "save" ticked the flag is
    /// kept in the registry so the next start asks no more.
    /// </summary>
    public class FrmPassword : Form
    {
        private const string ProgramPassword = "12345678";
        private readonly TextBox textBoxPassword = new TextBox { UseSystemPasswordChar = true, Width = 200 };
        private readonly CheckBox checkBoxSave = new CheckBox { AutoSize = true };
        private readonly Button buttonOK = new Button();

        /// <summary>True once the right password was entered.</summary>
        public bool Result { get; private set; }

        public FrmPassword(string password, bool isSavePassword)
        {
            Text = PubLangSer.Lang(Langs.FrmPassword);
            Width = 360;
            Height = 170;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            textBoxPassword.Text = password;
            checkBoxSave.Text = PubLangSer.Lang(Langs.IsSavePassword);
            checkBoxSave.Checked = isSavePassword;
            buttonOK.Text = PubLangSer.Lang(Langs.OK);
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, Padding = new Padding(10) };
            panel.Controls.Add(new Label { Text = PubLangSer.Lang(Langs.PasswordInput), AutoSize = true });
            panel.Controls.Add(textBoxPassword);
            panel.Controls.Add(checkBoxSave);
            panel.Controls.Add(buttonOK);
            Controls.Add(panel);
            AcceptButton = buttonOK;
            buttonOK.Click += (s, e) => Check();
        }

        /// <summary>Shows or hides the "save the password" choice.</summary>
        public void SetIsSavePassword(bool visible)
        {
            checkBoxSave.Visible = visible;
            if (!visible) checkBoxSave.Checked = false;
        }

        private void Check()
        {
            if (textBoxPassword.Text != ProgramPassword)
            {
                DuiHelperMessage.DisplayMessage(PubLangSer.Lang(Langs.PasswordNotice));
                textBoxPassword.SelectAll();
                return;
            }
            Result = true;
            if (checkBoxSave.Checked)
            {
                CommonHelper.ProgramPassWord = ProgramPassword;
                try
                {
                    using (var key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Microsoft"))
                        key.SetValue("PassWord", ProgramPassword);
                }
                catch (Exception ex)
                {
                    DuiHelperLog.WriteErrorLog(ex);
                }
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }

    public class FrmSerialPortConfig : Renrano.Shinebus.Frm.PlainToolForm
    {
        public FrmSerialPortConfig(Device device, string deviceName) : base(nameof(FrmSerialPortConfig), deviceName) { }
    }

    public class FrmDebugData : Renrano.Shinebus.Frm.PlainToolForm
    {
        public FrmDebugData(Device device, string deviceName) : base(nameof(FrmDebugData), deviceName) { }
    }

    public class FrmIPMOS : Renrano.Shinebus.Frm.PlainToolForm
    {
        public FrmIPMOS(Device device, string deviceName) : base(nameof(FrmIPMOS), deviceName) { }
    }

    public class FrmSetting : Renrano.Shinebus.Frm.PlainToolForm
    {
        public FrmSetting(Device device, string deviceName) : base(nameof(FrmSetting), deviceName) { }
    }
}
