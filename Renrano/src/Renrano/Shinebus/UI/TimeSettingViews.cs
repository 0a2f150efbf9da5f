// The two setting pages of UC_TL_X_J_TimeSetting that no file defines, written from their caller.
// UC_Uniform_Charge_TimeSeting shows the charge/discharge settings' panels (each setting's Remark4) that the
// chosen menu entry adds; OnVisible shows or hides those of the green-mode entries (Remark3 names "绿色").
// UC_CustomTimeSetting shows the date and time settings' panels (TOU).
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Renrano.Shinebus.Model;
using ShineBus.Model;

namespace Renrano.Shinebus.UI
{
    public class UC_Uniform_Charge_TimeSeting : UserControl
    {
        private readonly FlowLayoutPanel flowPanel = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, FlowDirection = FlowDirection.TopDown, WrapContents = false };
        private List<VM_SingleModelSetting> settings = new List<VM_SingleModelSetting>();

        public UC_Uniform_Charge_TimeSeting()
        {
            Controls.Add(flowPanel);
        }

        /// <summary>The settings whose panels this page shows.</summary>
        public void ControlBinding(List<VM_SingleModelSetting> vM_SingleModelSettings)
        {
            settings = vM_SingleModelSettings ?? new List<VM_SingleModelSetting>();
        }

        public void clear() => flowPanel.Controls.Clear();

        public void add(TableLayoutPanel panel) => flowPanel.Controls.Add(panel);

        /// <summary>Shows (true) or hides the panels of the green-mode settings.</summary>
        public void OnVisible(bool visible)
        {
            foreach (var item in settings.Where(o => o.Remark3 != null && o.Remark3.Contains("绿色")))
                if (item.Remark4 is Control control)
                    control.Visible = visible;
        }
    }

    public class UC_CustomTimeSetting : UserControl
    {
        public UC_CustomTimeSetting(List<VM_SingleModelSetting> settings)
        {
            var flowPanel = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, FlowDirection = FlowDirection.TopDown, WrapContents = false };
            var groups = new[] { UC_TL_X_J_TimeSetting.stringGroupName.DateSetting.ToString(), UC_TL_X_J_TimeSetting.stringGroupName.TimeSetting.ToString() };
            foreach (var item in settings.Where(o => groups.Contains(o.MainStringGroupName)))
                if (item.Remark4 is Control control)
                    flowPanel.Controls.Add(control);
            Controls.Add(flowPanel);
        }
    }
}
