/*
 * Builds and drives a settings page that shows Tor's properties as generated input controls, reads
 * and writes them to a device over a serial port, and writes them to a sectioned text file and a
 * two-column PDF. CreateTorUI builds the controls through hub_state. Its callbacks,
 * MoveControlBottom and ActionGetControls, capture particular group boxes and labels so the
 * reactive power mode combo box can swap them into pl_mode later. The read button runs a
 * device-specific read on a background task. On success it refreshes bindings, saves the text file
 * and sets InitialRead, which the write button needs. The print button lays out the file that
 * SaveTorDataFile last wrote, located by the shared dataPath timestamp.
 */
namespace ShineBus
{
    using Renrano.Component;
    using Renrano.Component.Cls;
    using Renrano.Core;
    using Renrano.Core.Base;
    using Renrano.DuiHelpers;
    using ShineBus;
    using ShineBus.Common;
    using ShineBus.Model;
    using Sunny.UI;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.IO.Ports;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    public partial class FrmSaveParaSetting : UIPage
    {
        /// <summary>
        /// Generates the input controls for the object obj inside pl_TorTest, then wires the fixed
        /// controls and the reactive power mode list; any exception is logged instead of being
        /// thrown to the caller.
        /// </summary>
        public void CreateTorUI(object obj)
        {
            try
            {
                this.hub_state.TitleWidth = 100;
                this.hub_state.CtrlWidth = 140;
                this.hub_state.CtrlMaxCols = 2;
                this.hub_state.UIWidth = 240;
                this.hub_state.ToolTiplist = new ToolTip();
                // Both callbacks are subscribed before CreateInputTypeUIBind runs, so they see
                // each control as it is generated, and MoveControlBottom can pull group boxes out
                // during that call.
                this.hub_state.ActionGetControls += new Action<Control>(this.MoveControlBottom);
                HelperUCBinding.GetUIAction += new Action<UIComp>(this.ActionGetControls);
                this.pl_TorTest.Controls.Clear();
                // The last argument is read back by the binder as a callback, so the isCzech value
                // at the time of the call decides what is shown.
                this.hub_state.CreateInputTypeUIBind(this.pl_TorTest, false, obj, ContentAlignment.MiddleRight, 2, () => this.isCzech);
                // Runs after generation, so it hooks the txt_QPercentMax handler and captures the
                // Q(U) labels that are still inside pl_TorTest.
                this.EnumControlEventHandel(this.pl_TorTest);
                // Guarded because WinForms throws if a second Binding is added to the same
                // property of a control, and this method can run more than once.
                if (!this.isInitial)
                {
                    this.isInitial = true;
                    this.tb_maxOPP.DataBindings.Add(new Binding("Text", Tor.Default, "maxOPP", true, DataSourceUpdateMode.OnPropertyChanged));
                    this.cb_expL_EN.DataBindings.Add(new Binding("Text", Tor.Default, "OexpL_EN", true, DataSourceUpdateMode.OnPropertyChanged));
                    this.tb_ELP.DataBindings.Add(new Binding("Text", Tor.Default, "OexpLPR", true, DataSourceUpdateMode.OnPropertyChanged));
                    this.tb_Saplimit.DataBindings.Add(new Binding("Text", Tor.Default, "OALrate", true, DataSourceUpdateMode.OnPropertyChanged));
                }
                List<string> list = new List<string> { "1. Power Factor", "2. Standard PF Characteristic Curve", "3. Q(U) Mode", "4. Fix Q" };
                // While initial is false, the SelectedIndexChanged raised by assigning DataSource
                // clears the selection instead of applying a mode and talking to the device, and
                // MoveControlBottom may capture group boxes; it is set back to true once the list
                // is in place.
                this.initial = false;
                this.CbReativePowerMode.DataSource = list;
                this.pl_TorTest.HorizontalScroll.Maximum = 0;
                this.pl_TorTest.AutoScroll = false;
                this.pl_TorTest.VerticalScroll.Visible = false;
                this.pl_TorTest.AutoScroll = false;
                this.panel12.Visible = true;
                this.initial = true;
                // Applies the current isCzech value to every control that ActionGetControls has
                // collected so far.
                this.WhetherDisplayParameterControls();
            }
            catch (Exception exception)
            {
                DuiHelperLog.WriteErrorLog(exception, LogType.系统日志, 1);
            }
        }

        /// <summary>
        /// Registers each generated component once by name; a later component with a name already
        /// in the dictionary is ignored and keeps its current visibility.
        /// </summary>
        private void ActionGetControls(UIComp control)
        {
            if (!this.DiccontrolsIsVisibleControl.ContainsKey(control.Name))
            {
                this.DiccontrolsIsVisibleControl.Add(control.Name, control);
                // A new component is only forced visible here; hiding for the non-isCzech case
                // happens in WhetherDisplayParameterControls.
                if (this.isCzech)
                {
                    control.Visible = true;
                }
            }
        }

        /// <summary>
        /// Sets every collected component to visible when isCzech is true and hidden otherwise, so
        /// it must run after generation for new components to be covered.
        /// </summary>
        public void WhetherDisplayParameterControls()
        {
            foreach (KeyValuePair<string, UIComp> pair in this.DiccontrolsIsVisibleControl)
            {
                if (this.isCzech)
                {
                    pair.Value.Visible = true;
                }
                else
                {
                    pair.Value.Visible = false;
                }
            }
        }

        /// <summary>
        /// Called for each generated control; it detaches the Power Factor and Q(U) group boxes so
        /// the mode combo box can show one at a time in pl_mode, and places the fixed panels into
        /// the generated table.
        /// </summary>
        private void MoveControlBottom(Control ctrl)
        {
            if (ctrl is GroupBox)
            {
                GroupBox box = ctrl as GroupBox;
                // Matches on the full generated group name, including its caption text, so a
                // change to the group string in Tor's attributes stops the capture and leaves
                // gpb_Power or gpbQu null, which makes the matching mode case do nothing.
                if (!this.initial && (box.Name == "gpb_Power Factor"))
                {
                    this.gpb_Power = box;
                    box.Parent.Controls.Remove(box);
                }
                if (!this.initial && (box.Name == "gpb_Q(U) Mode (Minimum Power Factor 0.4, Point1< Point2< Point3< Point4)"))
                {
                    this.gpbQu = box;
                    // The Q(U) box is scanned before it is removed, because once detached it is no
                    // longer reachable from pl_TorTest when CreateTorUI scans that panel.
                    this.EnumControlEventHandel(box);
                    box.Parent.Controls.Remove(box);
                }
            }
            if (ctrl is TableLayoutPanel)
            {
                TableLayoutPanel panel = ctrl as TableLayoutPanel;
                panel.Dock = DockStyle.Top;
                // Keeps a reference to the last TableLayoutPanel generated.
                this.TableLayout = panel;
                if (panel != null)
                {
                    panel.Dock = DockStyle.None;
                    this.groupBox21.Visible = true;
                    this.groupBox22.Visible = true;
                    // Places panel12 in column 0, row 7 and groupBox22 in column 0, row 6 of the
                    // generated table, so they sit below the generated rows.
                    panel.Controls.Add(this.panel12, 0, 7);
                    this.panel12.Dock = DockStyle.Fill;
                    this.groupBox22.Dock = DockStyle.Fill;
                    panel.Controls.Add(this.groupBox22, 0, 6);
                }
            }
        }

        /// <summary>
        /// Walks the control tree recursively and relabels lab_GridVoltHigh1: NLineEnable 0 gives
        /// the "LN" caption, and any other value gives the "-N" caption.
        /// </summary>
        private void EnumControls(Control container, int NLineEnable = 0)
        {
            try
            {
                foreach (Control control in container.Controls)
                {
                    if (control is Label)
                    {
                        Label label = control as Label;
                        if (label.Name == "lab_GridVoltHigh1")
                        {
                            if (NLineEnable == 0)
                            {
                                label.Text = "Overvoltage U> LN (V):";
                            }
                            else
                            {
                                label.Text = "Overvoltage U> -N (V):";
                            }
                        }
                    }
                    if (container.Controls.Count > 0)
                    {
                        this.EnumControls(control, NLineEnable);
                    }
                }
            }
            catch (Exception exception)
            {
                DuiHelperLog.WriteErrorLog(exception, LogType.系统日志, 1);
            }
        }

        /// <summary>
        /// Sets every TextBox under container to "0" so stale values do not show while a read is
        /// running; the work is posted to the UI thread with BeginInvoke, so it can be called from
        /// the background read task.
        /// </summary>
        private void EnumTextBoxControls(Control container)
        {
            try
            {
                // If the window handle does not exist yet, nothing is posted and the text boxes
                // keep their values.
                if (base.IsHandleCreated)
                {
                    base.BeginInvoke(new Action(delegate
                    {
                        foreach (Control control in container.Controls)
                        {
                            // A control whose Text is "Inverter" is skipped together with all its
                            // children.
                            if (!(control.Text == "Inverter"))
                            {
                                if (control is TextBox)
                                {
                                    TextBox box = control as TextBox;
                                    box.Text = "0";
                                }
                                if (container.Controls.Count > 0)
                                {
                                    this.EnumTextBoxControls(control);
                                }
                            }
                        }
                    }));
                }
            }
            catch (Exception exception)
            {
                DuiHelperLog.WriteErrorLog(exception, LogType.系统日志, 1);
            }
        }

        /// <summary>
        /// Recursively hooks Tb_TextChanged onto the txt_QPercentMax box and remembers the Q(U) low
        /// and high labels. Controls whose Text is "Inverter", and everything inside them, are
        /// skipped.
        /// </summary>
        private void EnumControlEventHandel(Control container)
        {
            foreach (Control control in container.Controls)
            {
                if (!(control.Text == "Inverter"))
                {
                    if (control is TextBox)
                    {
                        TextBox box = control as TextBox;
                        if (box.Name == "txt_QPercentMax")
                        {
                            box.TextChanged += new EventHandler(this.Tb_TextChanged);
                        }
                    }
                    if (control is Label)
                    {
                        Label label = control as Label;
                        // Matches any label whose name contains "QVL_Low"; if several match, the
                        // last one visited wins.
                        if (label.Name.Contains("QVL_Low"))
                        {
                            this.LabelQVl = label;
                        }
                        if (label.Name == "lab_QVH_high")
                        {
                            this.LabelQVH_high = label;
                        }
                    }
                    if (container.Controls.Count > 0)
                    {
                        this.EnumControlEventHandel(control);
                    }
                }
            }
        }

        /// <summary>
        /// Writes an INI-like text file of Tor.Default's values, one "[section]" per attribute
        /// group, and returns the result of DuiHelperFile.SaveFile. It also sets dataPath, which
        /// btn_TORP_Click uses to find the file.
        /// </summary>
        public bool SaveTorDataFile()
        {
            Type type = typeof(Tor);
            PropertyInfo[] properties = type.GetProperties();
            StringBuilder sb = new StringBuilder();
            string groupTitle = null;
            for (int i = 0; i < properties.Count<PropertyInfo>(); i++)
            {
                PropertyInfo property = properties[i];
                // Only properties carrying UIHelpAttribute are written; all others are skipped
                // silently.
                UIHelpAttribute customAttribute = property.GetCustomAttribute<UIHelpAttribute>();
                if (customAttribute != null)
                {
                    // Properties marked not visible are written only when isCzech is true.
                    if (!this.isCzech && !customAttribute.isVisible)
                    {
                        continue;
                    }
                    // The Power Factor group is written only for mode index 0, and the Q(U) group
                    // only for index 2; in those modes the Active Power block and the Reative
                    // Power header are written just before the first property of that group.
                    if (customAttribute.group == "Power Factor")
                    {
                        if (this.CbReativePowerMode.SelectedIndex != 0)
                        {
                            continue;
                        }
                        string str2 = customAttribute.group;
                        if (groupTitle != str2)
                        {
                            groupTitle = str2;
                            this.PrintActivePower(sb);
                            sb.AppendLine("");
                            sb.AppendLine("[Reative Power]");
                            // Splits "1. Power Factor" on '.', so the text after the number is
                            // written with its leading space, for example "Reative Power Mode=
                            // Power Factor"; a list entry without a '.' would throw here.
                            sb.AppendLine("Reative Power Mode=" + this.CbReativePowerMode.Text.Split(new char[] { '.' })[1]);
                        }
                        string str3 = string.Format("{0}", property.GetValue(Tor.Default));
                        // Booleans are written as 1 and 0; for example a True value with lang "X",
                        // empty Unit and Remark "r" gives the line "X=1  (r)".
                        if (!string.IsNullOrEmpty(str3) && (str3 == "True"))
                        {
                            str3 = "1";
                        }
                        else if (!string.IsNullOrEmpty(str3) && (str3 == "False"))
                        {
                            str3 = "0";
                        }
                        sb.AppendLine(customAttribute.lang + "=" + str3 + customAttribute.Unit + "  (" + customAttribute.Remark + ")");
                    }
                    else if (customAttribute.group == "Q(U) Mode (Minimum Power Factor 0.4, Point1< Point2< Point3< Point4)")
                    {
                        if (this.CbReativePowerMode.SelectedIndex != 2)
                        {
                            continue;
                        }
                        string str4 = customAttribute.group;
                        if (groupTitle != str4)
                        {
                            this.PrintActivePower(sb);
                            groupTitle = str4;
                            sb.AppendLine("");
                            sb.AppendLine("[Reative Power]");
                            sb.AppendLine("Reative Power Mode=" + this.CbReativePowerMode.Text.Split(new char[] { '.' })[1]);
                        }
                        string str5 = string.Format("{0}", property.GetValue(Tor.Default));
                        if (!string.IsNullOrEmpty(str5) && (str5 == "True"))
                        {
                            str5 = "1";
                        }
                        else if (!string.IsNullOrEmpty(str5) && (str5 == "False"))
                        {
                            str5 = "0";
                        }
                        sb.AppendLine(customAttribute.lang + "=" + str5 + customAttribute.Unit);
                        // For Points 1 and 4, the remark line uses the current label text, which
                        // Tb_TextChanged keeps in step with the maximum percentage; other points
                        // use the attribute's Remark.
                        if (customAttribute.Remark != null)
                        {
                            if (customAttribute.lang == "Q(U) Point 1")
                            {
                                // LabelQVl and LabelQVH_high are set by EnumControlEventHandel
                                // during CreateTorUI; this line relies on that having run.
                                sb.AppendLine(customAttribute.TitleRemark + "  " + this.LabelQVl.Text);
                            }
                            else if (customAttribute.lang == "Q(U) Point 4")
                            {
                                sb.AppendLine(customAttribute.TitleRemark + "  " + this.LabelQVH_high.Text);
                            }
                            else
                            {
                                sb.AppendLine(customAttribute.TitleRemark + "  " + customAttribute.Remark);
                            }
                        }
                    }
                    else
                    {
                        string str6 = customAttribute.group;
                        if (groupTitle != str6)
                        {
                            groupTitle = str6;
                            sb.AppendLine("");
                            if (groupTitle == "Q(U) Mode (Minimum Power Factor 0.4, Point1< Point2< Point3< Point4)")
                            {
                                groupTitle = "Q(U) Mode";
                            }
                            sb.AppendLine("[" + groupTitle + "]");
                        }
                        string str7 = string.Format("{0}", property.GetValue(Tor.Default));
                        if (!string.IsNullOrEmpty(str7) && (str7 == "True"))
                        {
                            str7 = "1";
                        }
                        else if (!string.IsNullOrEmpty(str7) && (str7 == "False"))
                        {
                            str7 = "0";
                        }
                        sb.AppendLine(customAttribute.lang + "=" + str7 + customAttribute.Unit);
                        // In all other groups a remark line is added only when both TitleRemark
                        // and Remark are set.
                        if ((customAttribute.TitleRemark != null) && (customAttribute.Remark != null))
                        {
                            sb.AppendLine(customAttribute.TitleRemark + "  " + customAttribute.Remark);
                        }
                    }
                }
            }
            // Modes 1 and 3 have no property group of their own, so their Active Power and Reative
            // Power sections are appended after all grouped properties.
            if (this.CbReativePowerMode.SelectedIndex == 1)
            {
                this.PrintActivePower(sb);
                sb.AppendLine("");
                sb.AppendLine("[Reative Power]");
                sb.AppendLine("Reative Power Mode=" + this.CbReativePowerMode.Text.Split(new char[] { '.' })[1]);
                sb.AppendLine("Standard PF Characteristic Curve = Enable");
            }
            if (this.CbReativePowerMode.SelectedIndex == 3)
            {
                this.PrintActivePower(sb);
                sb.AppendLine("");
                sb.AppendLine("[Reative Power]");
                sb.AppendLine("Reative Power Mode=" + this.CbReativePowerMode.Text.Split(new char[] { '.' })[1]);
                // Reads maxOPP from this.tor, the same property that tb_maxOPP is bound to on
                // Tor.Default.
                sb.AppendLine("Maximum Output Reative Power Percentage =" + this.tor.maxOPP + "%");
                sb.AppendLine("eg.+:lagging,-:leading, input range:-60%~60%");
            }
            // This timestamp becomes part of the file name and is kept in dataPath so the print
            // button opens this same file; each save creates a new file instead of overwriting.
            this.dataPath = DateTime.Now.ToString("yyyy-MM-dd-hhmmss");
            return DuiHelperFile.SaveFile(sb.ToString(), Service.ProgramDir + @"\layout\" + this.standerd + "_" + this.dataPath + ".txt");
        }

        /// <summary>
        /// Appends the [Active Power] section from this.tor; the export limitation power line is
        /// left out when OexpL_EN is exactly "Disable".
        /// </summary>
        private void PrintActivePower(StringBuilder sb)
        {
            sb.AppendLine("");
            sb.AppendLine("[Active Power]");
            sb.AppendLine("Static Active\u00A0Power\u00A0Limitation=" + this.tor.OALrate + "%Pn");
            sb.AppendLine("Dynamic\u00A0Export\u00A0Limitation=" + this.tor.OexpL_EN);
            if (this.tor.OexpL_EN != "Disable")
            {
                sb.AppendLine("Export\u00A0Limitation\u00A0Power=" + this.tor.OexpLPR + "%Pn");
            }
        }

        /// <summary>
        /// Keeps the Q(U) Point 1 and Point 4 remarks in step with the maximum reactive percentage;
        /// for example, typing "44" gives "...-44%Sn var " on the low label and "...+44%Sn var" on
        /// the high label.
        /// </summary>
        private void Tb_TextChanged(object sender, EventArgs e)
        {
            TextBox box = sender as TextBox;
            // Does nothing until EnumControlEventHandel has found both labels.
            if ((this.LabelQVl != null) && (this.LabelQVH_high != null))
            {
                Type type = typeof(Tor);
                // Throws if Tor has no QVL_Low or QVH_high property, because GetProperty would
                // return null.
                UIHelpAttribute customAttribute = type.GetProperty("QVL_Low").GetCustomAttribute<UIHelpAttribute>();
                UIHelpAttribute attribute2 = type.GetProperty("QVH_high").GetCustomAttribute<UIHelpAttribute>();
                if ((customAttribute != null) && (attribute2 != null))
                {
                    customAttribute.Remark = "Reative Power(% of Normal Apparent Power) -" + box.Text + "%Sn var ";
                    attribute2.Remark = "Reative Power(% of Normal Apparent Power) +" + box.Text + "%Sn var";
                    this.LabelQVl.Text = customAttribute.Remark;
                    this.LabelQVH_high.Text = attribute2.Remark;
                }
            }
        }

        /// <summary>
        /// Resets defaults, opens the port and runs the device-specific read on a pool thread; the
        /// continuation returns to the UI thread through BeginInvoke to show the result.
        /// </summary>
        private void btn_TORR_Click(object sender, EventArgs e)
        {
            try
            {
                // The read routine is picked by exact match on devi; any other device name leaves
                // the flag false and is reported as an unsuccessful read.
                this.tor.DeviceType = this.devi;
                this.ResetToDefaultSettings();
                this.OpenSelectedPort();
                base.Cursor = Cursors.WaitCursor;
                Task.Factory.StartNew<bool>(delegate {
                    bool flag = false;
                    try
                    {
                        // Only posts the zeroing to the UI thread, so it may run before or after
                        // the read has started filling values.
                        this.EnumTextBoxControls(this.pl_TorTest);
                        if (((this.devi == "TL-X") || (this.devi == "TL3-X")) || ((this.devi == "MAX-1500V") || (this.devi == "MAX")))
                        {
                            flag = this.ReadTorDataTLXProcess();
                        }
                        else if ((this.devi == "SPA") || (this.devi == "SPH3~6K"))
                        {
                            flag = this.ReadTorDataProcess();
                        }
                        else if (this.devi == "SPH4~10K")
                        {
                            flag = this.ReadTorDataProcess();
                        }
                        return flag;
                    }
                    catch (Exception exception)
                    {
                        DuiHelperLog.WriteErrorLog(exception, LogType.系统日志, 1);
                        // A read exception is logged and reported to the user as an unsuccessful
                        // read, not rethrown.
                        return flag;
                    }
                }).ContinueWith(delegate (Task<bool> t) {
                    base.BeginInvoke(new Action(delegate {
                        if (t.Result)
                        {
                            // Tor raises no change notice for what the read put into it.
                            HelperUCBinding.ReadBindings(this);
                            this.btn_TORR.Enabled = true;
                            ShinebusHelpWin.ShowMessage("Read Successful!", ShinebusHelpWin.MajorForm);
                            // Each successful read writes a new timestamped file, and setting
                            // InitialRead unlocks the write button.
                            this.SaveTorDataFile();
                            this.InitialRead = true;
                        }
                        else
                        {
                            ShinebusHelpWin.ShowMessage("Read UnSuccessful", ShinebusHelpWin.MajorForm);
                        }
                        base.Cursor = Cursors.Arrow;
                    }));
                });
            }
            catch (Exception exception)
            {
                DuiHelperLog.WriteErrorLog(exception, LogType.系统日志, 1);
            }
        }

        /// <summary>
        /// Writing is refused until at least one read has succeeded; after that, the
        /// device-specific write runs on a new dedicated thread.
        /// </summary>
        private void btn_TORW_Click(object sender, EventArgs e)
        {
            if (!this.InitialRead)
            {
                ShinebusHelpWin.ShowMessage("Please Click Read Button!", ShinebusHelpWin.MajorForm);
            }
            else
            {
                base.Cursor = Cursors.WaitCursor;
                this.ResetToDefaultSettings();
                this.OpenSelectedPort();
                ThreadStart start = null;
                // Uses the same device-name matching as the read, so TL-X, TL3-X, MAX-1500V and
                // MAX go to the TLX routine, and SPA and the two SPH names go to the other one.
                if (((this.devi == "TL-X") || (this.devi == "TL3-X")) || ((this.devi == "MAX-1500V") || (this.devi == "MAX")))
                {
                    start = new ThreadStart(this.SetTorDataTLXProcess);
                }
                else if ((this.devi == "SPA") || (this.devi == "SPH3~6K"))
                {
                    start = new ThreadStart(this.SetTorDataProcess);
                }
                else if (this.devi == "SPH4~10K")
                {
                    start = new ThreadStart(this.SetTorDataProcess);
                }
                this.workThread = new Thread(start);
                this.workThread.Start();
            }
        }

        /// <summary>
        /// Turns the file from the last SaveTorDataFile into a PDF on the desktop; if that file
        /// does not exist, the click does nothing and shows no message.
        /// </summary>
        private void btn_TORP_Click(object sender, EventArgs e)
        {
            string filename = Service.ProgramDir + @"\layout\" + this.standerd + "_" + this.dataPath + ".txt";
            if (File.Exists(filename))
            {
                string allContent = DuiHelperFile.LoadFile(filename);
                PDFControler controler = new PDFControler();
                controler.GetInstanceNoHeader("TOR Erzeuger", delegate (iTextSharp.text.Document document, iTextSharp.text.pdf.PdfWriter writer) {
                    iTextSharp.text.pdf.PdfContentByte directContent = writer.DirectContent;
                    iTextSharp.text.pdf.BaseFont bf = iTextSharp.text.pdf.BaseFont.CreateFont(@"C:\Windows\Fonts\SIMYOU.ttf", "Identity-H", false);
                    iTextSharp.text.Font font = new iTextSharp.text.Font(bf, 8f, 0, iTextSharp.text.BaseColor.BLACK);
                    string[] separator = new string[] { "\n" };
                    // The content is split on "\n" only.
                    List<string> list = allContent.Split(separator, StringSplitOptions.None).ToList<string>();
                    Dictionary<string, List<string>> dictionary = new Dictionary<string, List<string>>();
                    string key = string.Empty;
                    for (int i = 0; i < list.Count; i++)
                    {
                        string item = list[i].ToString();
                        // Any line containing '[' starts a new section keyed by the whole line;
                        // lines before the first header are dropped, and a header repeated in the
                        // file would make Dictionary.Add throw.
                        if (item.Contains('['))
                        {
                            key = item;
                            dictionary.Add(item, new List<string>());
                        }
                        else if (dictionary.ContainsKey(key))
                        {
                            dictionary[key].Add(item);
                        }
                    }
                    bool flag = true;
                    List<string> textLeftList = new List<string>();
                    List<string> collection = new List<string>();
                    foreach (KeyValuePair<string, List<string>> pair in dictionary)
                    {
                        // Sections are placed in file order: those before the first header
                        // containing "LFSM-O" go to the left column, and that section and every
                        // later one go to the right column.
                        if (pair.Key.Contains("LFSM-O"))
                        {
                            flag = false;
                        }
                        if (flag)
                        {
                            textLeftList.Add(pair.Key);
                            textLeftList.Add(string.Join("\n", pair.Value));
                        }
                        else
                        {
                            collection.Add(pair.Key);
                            collection.Add(string.Join("\n", pair.Value));
                        }
                    }
                    iTextSharp.text.pdf.ColumnText text = new iTextSharp.text.pdf.ColumnText(directContent);
                    // The left column is a grey box from x 56 to 200 points; the right column
                    // spans 300 to 700. Text that does not fit in a column is not written.
                    iTextSharp.text.Rectangle rect = new iTextSharp.text.Rectangle(56f, 36f, 200f, 750f) {
                        BackgroundColor = iTextSharp.text.BaseColor.LIGHT_GRAY
                    };
                    text.SetSimpleColumn(rect);
                    text.AddElement(new iTextSharp.text.Paragraph(string.Join("\n", textLeftList), font));
                    text.Go();
                    iTextSharp.text.pdf.ColumnText text2 = new iTextSharp.text.pdf.ColumnText(directContent);
                    iTextSharp.text.Rectangle rectangle2 = new iTextSharp.text.Rectangle(300f, 36f, 700f, 750f);
                    text2.SetSimpleColumn(rectangle2);
                    text2.AddElement(new iTextSharp.text.Paragraph(string.Join("\n", collection), font));
                    text2.Go();
                    iTextSharp.text.pdf.BaseFont analyseBaseFont = iTextSharp.text.pdf.BaseFont.CreateFont("Helvetica", "Cp1252", false);
                    directContent.BeginText();
                    directContent.SetFontAndSize(analyseBaseFont, 10f);
                    // Stamps the current time in Helvetica 10, 36 points below the top of an A4
                    // page.
                    directContent.ShowTextAligned(iTextSharp.text.pdf.PdfContentByte.ALIGN_RIGHT, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), 0f, iTextSharp.text.PageSize.A4.Height - 36f, 0f);
                    directContent.EndText();
                }, "TOR Erzeuger Report", Path.Combine(new string[] { Path.Combine(Service.ProgramDesktop ?? "", "TOR Erzeuger_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".pdf") }), "Shinebus" + Renrano.Shinebus.Helper.ShinebusHelperMainUI.GetShinebusVersion());
                ShinebusHelpWin.ShowMessage("Print Success!", ShinebusHelpWin.MajorForm);
            }
        }

        /// <summary>
        /// Applies the chosen reactive power mode: it swaps the matching group box into pl_mode and
        /// sends the mode to the device. While initial is false, it only clears the selection.
        /// </summary>
        private void CbReativePowerMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.initial)
            {
                this.CbReativePowerMode.SelectedIndex = -1;
            }
            else
            {
                try
                {
                    int selectedIndex = this.CbReativePowerMode.SelectedIndex;
                    if (selectedIndex != -1)
                    {
                        switch (selectedIndex)
                        {
                            // Power Factor mode sends "1" with code 2 and "1" with code 0x59,
                            // regardless of bread; the power factor of "1" is sent only the first
                            // time, and ReativePowerIndex records that.
                            case 0:
                                if (this.gpb_Power != null)
                                {
                                    this.pl_max.Visible = false;
                                    this.pl_mode.Controls.Clear();
                                    this.pl_mode.Controls.Add(this.gpb_Power);
                                    this.gpb_Power.Dock = DockStyle.Fill;
                                    // Resets defaults and opens the selected port before sending,
                                    // then closes the port at the end of the case.
                                    this.ResetToDefaultSettings();
                                    this.OpenSelectedPort();
                                    this.setSingleDataTor("1", 2, 1.0, 500);
                                    this.setSingleDataTor("1", 0x59, 1.0, 500);
                                    if (this.ReativePowerIndex == 0)
                                    {
                                        this.tor.PowerFactor = "1";
                                        this.SetPowerFactor(this.tor.PowerFactor, 5);
                                        this.ReativePowerIndex = 1;
                                    }
                                    this.serialPort1.Close();
                                }
                                break;

                            // The other three modes send only when bread is true. Each sends "1"
                            // with code 2 and then the mode value with code 0x59: "2" here, "6"
                            // for Q(U) and "4" or "5" for Fix Q.
                            case 1:
                                if (this.groupBox23 != null)
                                {
                                    this.pl_max.Visible = false;
                                    this.pl_mode.Controls.Clear();
                                    this.pl_mode.Controls.Add(this.groupBox23);
                                    this.groupBox23.Visible = true;
                                    this.groupBox23.Dock = DockStyle.Fill;
                                    this.comboBox29.SelectedIndex = 1;
                                    if (this.bread)
                                    {
                                        if (!this.serialPort1.IsOpen)
                                        {
                                            this.serialPort1.Open();
                                        }
                                        this.setSingleDataTor("1", 2, 1.0, 500);
                                        this.setSingleDataTor("2", 0x59, 1.0, 500);
                                        this.serialPort1.Close();
                                    }
                                }
                                break;

                            case 2:
                                if (this.gpbQu != null)
                                {
                                    this.pl_max.Visible = false;
                                    this.pl_mode.Controls.Clear();
                                    this.pl_mode.Controls.Add(this.gpbQu);
                                    // Choosing Q(U) mode also enables it in tor by setting QV_En
                                    // to "1", whether or not anything is sent.
                                    this.tor.QV_En = "1";
                                    this.gpbQu.Dock = DockStyle.Fill;
                                    if (this.bread)
                                    {
                                        if (!this.serialPort1.IsOpen)
                                        {
                                            this.serialPort1.Open();
                                        }
                                        this.setSingleDataTor("1", 2, 1.0, 500);
                                        this.setSingleDataTor("6", 0x59, 1.0, 500);
                                        this.serialPort1.Close();
                                    }
                                }
                                break;

                            case 3:
                                this.pl_max.Visible = true;
                                if (!this.serialPort1.IsOpen)
                                {
                                    this.serialPort1.Open();
                                }
                                double result = 0.0;
                                // Fix Q picks the value from the sign of maxOPP: "-30" sends "5",
                                // while "30" or "0" sends "4"; a non-numeric maxOPP sends nothing.
                                if (double.TryParse(this.tor.maxOPP, out result))
                                {
                                    if (result < 0.0)
                                    {
                                        if (this.bread)
                                        {
                                            if (!this.serialPort1.IsOpen)
                                            {
                                                this.serialPort1.Open();
                                            }
                                            this.setSingleDataTor("1", 2, 1.0, 500);
                                            this.setSingleDataTor("5", 0x59, 1.0, 500);
                                            this.serialPort1.Close();
                                        }
                                    }
                                    else if (this.bread)
                                    {
                                        if (!this.serialPort1.IsOpen)
                                        {
                                            this.serialPort1.Open();
                                        }
                                        this.setSingleDataTor("1", 2, 1.0, 500);
                                        this.setSingleDataTor("4", 0x59, 1.0, 500);
                                        this.serialPort1.Close();
                                    }
                                }
                                // Fix Q has no group box; pl_mode is emptied and only pl_max,
                                // which holds the percentage box, stays visible.
                                this.pl_mode.Controls.Clear();
                                break;
                        }
                    }
                }
                catch (Exception exception)
                {
                    // Any failure, including serial port errors, is logged, and the combo box
                    // keeps its new selection.
                    DuiHelperLog.WriteErrorLog(exception, LogType.系统日志, 1);
                }
            }
        }
    }
}
