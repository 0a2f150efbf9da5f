// FrmSelectSomeUC, the dialog in which the chained test (UC_TempControl) picks the screens to run:
// one check box a supported screen, named as the menu names it; closing the dialog (Cancel) hands the
// choice on through ShowMenu. Written from its caller.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Renrano.Core;
using Renrano.Shinebus.UI;
using Renrano.Shinebus.UI.EEPROMAnalysis;
using Renrano.Shinebus.UI.SafetyParameterExport;

namespace Renrano.Component.Frm
{
    public class FrmSelectSomeUC : Form
    {
        /// <summary>The screens the chained test can run (those UC_TempControl lists as supported).</summary>
        public static readonly List<Type> SupportedTypes = new List<Type>
        {
            typeof(UC_EepromAnalysis),
            typeof(UC_CustomParameterExtension),
            typeof(UC_ParameterMainFormVersionSecond),
            typeof(UC_AutoOneClickTest)
        };

        private readonly List<(CheckBox, Type)> boxes = new List<(CheckBox, Type)>();

        public FrmSelectSomeUC(string title)
        {
            Text = title;
            Width = 420;
            Height = 300;
            StartPosition = FormStartPosition.CenterParent;
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            foreach (var type in SupportedTypes)
            {
                var box = new CheckBox { Text = PubLangSer.Lang((Langs)Enum.Parse(typeof(Langs), type.Name)), AutoSize = true };
                boxes.Add((box, type));
                panel.Controls.Add(box);
            }
            var ok = new Button { Text = "OK", Dock = DockStyle.Bottom };
            ok.Click += (s, e) => { DialogResult = DialogResult.Cancel; Close(); };
            Controls.Add(panel);
            Controls.Add(ok);
        }

        /// <summary>The checked screens' types, in the list's order.</summary>
        public IEnumerable<Type> ShowMenu() => boxes.Where(b => b.Item1.Checked).Select(b => b.Item2).ToList();
    }
}
