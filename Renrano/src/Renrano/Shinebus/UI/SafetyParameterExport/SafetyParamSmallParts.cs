// Small parts of the safety-parameter screens that no file defines, written from their callers:
// CDataType (a parameter's data type, SafetyParameterModel.DataTypeSamplEnum), SParameterModelVMModel
// (UC_SafetyParamMain's PM model field), SafetyModelOldAndNewname (old model number → safety name) and
// SafetyParamToSelectedItem (a titled check-box group of parameters, each box its IsCheck, UC_SafetyParamOneClickExport).
using System.Collections.Generic;
using System.Windows.Forms;
using ShineBus.Model;
using Sunny.UI;

namespace Renrano.Shinebus.UI.SafetyParameterExport
{
    public enum CDataType
    {
    }

    public class SParameterModelVMModel
    {
    }

    public class SafetyModelOldAndNewname
    {
        /// <summary>The old model number, as "0x" and two hex digits.</summary>
        public string OldName { get; set; }
        public string NewName { get; set; }
        public string SafetyName { get; set; }
    }

    public class SafetyParamToSelectedItem : UserControl
    {
        private readonly UICheckBoxCustomGroup uiCheckBoxGroup1;

        public SafetyParamToSelectedItem(string title, List<DefaultFileModelMVVM> items)
        {
            uiCheckBoxGroup1 = new UICheckBoxCustomGroup { Dock = DockStyle.Fill, Text = title, ColumnCount = 4 };
            uiCheckBoxGroup1.Items.AddRange(items.ToArray());
            // Each check box shows its parameter's name and is its IsCheck: ticking one puts the
            // parameter in the set that is saved.
            foreach (Control control in uiCheckBoxGroup1.Controls)
                if (control is CheckBox box && box.Tag is DefaultFileModelMVVM item)
                {
                    box.Text = item.Name;
                    box.DataBindings.Add("Checked", item, "IsCheck", false, DataSourceUpdateMode.OnPropertyChanged);
                }
            Controls.Add(uiCheckBoxGroup1);
        }

        public UICheckBoxCustomGroup getUICheckBoxGroup() => uiCheckBoxGroup1;
    }
}
