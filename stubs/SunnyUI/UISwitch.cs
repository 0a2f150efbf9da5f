// Stand-in for SunnyUI's UISwitch (Sunny.UI, not served by the package registry): an on/off
// switch drawn as a push-like Windows Forms check box, with the Active state and the
// ValueChanged event the project uses.
using System;
using System.Windows.Forms;

namespace Sunny.UI
{
    public class UISwitch : CheckBox
    {
        public delegate void OnValueChanged(object sender, bool value);

        /// <summary>Raised when Active changes, by a click or in code.</summary>
        public event OnValueChanged ValueChanged;

        public UISwitch()
        {
            Appearance = Appearance.Button;
            TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            UpdateText();
        }

        public bool Active
        {
            get => Checked;
            set => Checked = value;
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            UpdateText();
            base.OnCheckedChanged(e);
            ValueChanged?.Invoke(this, Checked);
        }

        private void UpdateText() => Text = Checked ? "ON" : "OFF";
    }
}
