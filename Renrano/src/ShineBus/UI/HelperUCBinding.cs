// The binding helper the views and forms use to build their input panels from a model: one
// titled input (UIComp) per member that carries a UIHelp attribute, laid out in a
// TableLayoutPanel and bound to the member. Written from its callers (FrmSaveParaSetting,
// UC_BMParaView, UC_BDCInfoCopy, ShinebusHelperMainUI, UC_SafetyParamMain).
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Renrano.Core.Base;
using Renrano.Core.DataModel;

namespace Renrano.Component
{
    /// <summary>
    /// One bound input: its title label and its input control, named after the member.
    /// </summary>
    public class UIComp : Panel
    {
        public Label Title { get; } = new Label();
        public Control Input { get; }

        public UIComp(string name, string title, Control input, int titleWidth, int ctrlWidth, int height, ContentAlignment alignment)
        {
            Name = name;
            Input = input;
            Title.Name = "lab_" + name;
            Title.Text = title;
            Title.TextAlign = alignment;
            // a caption wider than titleWidth wraps onto the lines it needs, so it is read whole
            height = Math.Max(height, Title.GetPreferredSize(new Size(titleWidth, 0)).Height);
            Title.SetBounds(0, 0, titleWidth, height);
            // a combo is named cmb_<member>: callers find its member after the '_'
            input.Name = (input is ComboBox ? "cmb_" : "") + name;
            input.SetBounds(titleWidth, 0, ctrlWidth, height);
            Size = new Size(titleWidth + ctrlWidth, height);
            Controls.Add(Title);
            Controls.Add(input);
        }
    }

    public class HelperUCBinding
    {
        /// <summary>Raised with each input whose attribute hides it unless the caller's condition holds.</summary>
        public static Action<UIComp> GetUIAction;
        /// <summary>Asked for each member name of a custom binding; false hides that input.</summary>
        public static Func<string, bool> GetUICustomUILabelName;

        public int TitleWidth = 100;
        public int CtrlWidth = 120;
        public int CtrlHeight = 25;
        public int CtrlMaxCols = 1;
        public int UIWidth = 220;
        public ToolTip ToolTiplist;
        public TableLayoutPanel tableLayoutPanel;
        public Action<object, TableLayoutPanel> OnChangeParentSize;
        public event Action<Control> ActionGetControls;

        /// <summary>Builds the inputs for the public instance properties of bindObj.</summary>
        public void CreateInputTypeUIBind(Panel panel, bool readOnly, object bindObj, ContentAlignment alignment, int cols, Func<bool> showHidden = null)
        {
            Build(panel, readOnly, bindObj, alignment, cols, BindingFlags.Instance | BindingFlags.Public, showHidden, false);
        }

        /// <summary>Builds the inputs for the properties of bindObj that flags select; GetUICustomUILabelName may hide some.</summary>
        public void CreateInputTypeCustomUIBind(Panel panel, bool readOnly, object bindObj, ContentAlignment alignment, int cols, BindingFlags flags)
        {
            Build(panel, readOnly, bindObj, alignment, cols, flags, null, true);
        }

        /// <summary>Resizes the layout to the parent's size and tells the caller.</summary>
        public void ChangeSize(int width, int height)
        {
            if (tableLayoutPanel == null) return;
            tableLayoutPanel.Width = width;
            OnChangeParentSize?.Invoke(this, tableLayoutPanel);
        }

        /// <summary>
        /// Reads every bound input inside container again from its model: a model whose members raise
        /// no change notice (Tor) shows what a read put into it only after this.
        /// </summary>
        public static void ReadBindings(Control container)
        {
            foreach (Control control in container.Controls)
            {
                foreach (Binding binding in control.DataBindings) binding.ReadValue();
                ReadBindings(control);
            }
        }

        private void Build(Panel panel, bool readOnly, object bindObj, ContentAlignment alignment, int cols, BindingFlags flags, Func<bool> showHidden, bool custom)
        {
            if (cols < 1) cols = 1;
            tableLayoutPanel = new TableLayoutPanel { ColumnCount = cols, AutoSize = true, Dock = DockStyle.Top };
            // no flags given (a caller's unset field): the public instance members
            var props = bindObj.GetType().GetProperties(flags == 0 ? BindingFlags.Instance | BindingFlags.Public : flags)
                .Select(p => new { p, help = p.GetCustomAttribute<UIHelpAttribute>() })
                .Where(x => x.help != null && x.p.CanRead).ToList();
            // members with a group go into one GroupBox a group ("gpb_" + group), one group a row,
            // their inputs in cols columns inside it (FrmSaveParaSetting moves some boxes by name)
            bool grouped = props.Any(x => x.help.GroupName != null);
            if (grouped) tableLayoutPanel.ColumnCount = 1;
            var boxes = new System.Collections.Generic.Dictionary<string, TableLayoutPanel>();
            int i = 0;
            foreach (var x in props)
            {
                if (custom && GetUICustomUILabelName != null && !GetUICustomUILabelName(x.p.Name)) continue;
                Control input = MakeInput(x.help, x.p, readOnly);
                var comp = new UIComp(x.p.Name, (x.help.Title ?? x.help.lang ?? x.p.Name) + (string.IsNullOrEmpty(x.help.Unit) ? "" : "(" + x.help.Unit + ")"),
                    input, TitleWidth, CtrlWidth, CtrlHeight, alignment);
                if (x.p.GetIndexParameters().Length == 0 && !(input is Button))
                {
                    string prop = input is CheckBox ? "Checked" : "Text";
                    var mode = x.p.CanWrite && !readOnly ? DataSourceUpdateMode.OnPropertyChanged : DataSourceUpdateMode.Never;
                    var binding = new Binding(prop, bindObj, x.p.Name, true, mode);
                    input.DataBindings.Add(binding);
                    // Mono leaves an input bound off the form unbound once its page is shown: it is bound again then
                    input.HandleCreated += (s, e) => { if (!binding.IsBinding) { input.DataBindings.Remove(binding); input.DataBindings.Add(binding); } };
                    // any change notice of the model refreshes every input bound to it, as Windows Forms' PropertyManager
                    // does and Mono's Binding doesn't (SPH_EletricModel names only ParaName1 once a read filled them all)
                    if (bindObj is System.ComponentModel.INotifyPropertyChanged notify)
                        notify.PropertyChanged += (s, e) =>
                        {
                            if (!input.IsHandleCreated || input.IsDisposed) return;
                            if (input.InvokeRequired) input.BeginInvoke(new Action(binding.ReadValue)); else binding.ReadValue();
                        };
                }
                if (!string.IsNullOrEmpty(x.help.Tips)) ToolTiplist?.SetToolTip(input, x.help.Tips);
                if (!x.help.isVisible)
                {
                    comp.Visible = showHidden?.Invoke() ?? false;
                    GetUIAction?.Invoke(comp);
                }
                if (grouped)
                {
                    string group = x.help.GroupName ?? "";
                    if (!boxes.TryGetValue(group, out var inner))
                    {
                        var box = new GroupBox { Name = "gpb_" + group, Text = group, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
                        inner = new TableLayoutPanel { ColumnCount = cols, AutoSize = true, Location = new Point(3, 18) };
                        box.Controls.Add(inner);
                        boxes.Add(group, inner);
                        tableLayoutPanel.Controls.Add(box, 0, boxes.Count - 1);
                    }
                    int n = inner.Controls.Count;
                    inner.Controls.Add(comp, n % cols, n / cols);
                }
                else
                {
                    tableLayoutPanel.Controls.Add(comp, i % cols, i / cols);
                }
                ActionGetControls?.Invoke(comp);
                i++;
            }
            foreach (var inner in boxes.Values) ActionGetControls?.Invoke(inner.Parent);
            panel.Controls.Add(tableLayoutPanel);
            if (grouped) ActionGetControls?.Invoke(tableLayoutPanel);
            ChangeSize(panel.Width, panel.Height);
        }

        private static Control MakeInput(UIHelpAttribute help, PropertyInfo p, bool readOnly)
        {
            switch (help.ctrlType)
            {
                case CtrlType.CheckBox when p.PropertyType == typeof(bool):
                    return new CheckBox { Enabled = !readOnly };
                case CtrlType.ComboBox:
                case CtrlType.硬件:
                    var cb = new ComboBox { Enabled = !readOnly };
                    if (help.EnString != null && help.EnString.Contains(","))
                        cb.Items.AddRange(help.EnString.Split(','));
                    return cb;
                case CtrlType.Label:
                case CtrlType.SwitchLabel:
                case CtrlType.NumberLabel:
                    return new Label();
                default:
                    return new TextBox { ReadOnly = readOnly || !p.CanWrite };
            }
        }
    }
}
