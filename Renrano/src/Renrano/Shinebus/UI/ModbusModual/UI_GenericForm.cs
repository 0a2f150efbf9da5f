/*
 * Builds a dialog at run time from one object: each property of T1 that carries a T2 attribute
 * becomes a label and control row in a two-column table, the control is data-bound to that
 * property, and a confirm button passes the object to a caller-supplied async action. The
 * constructor uses reflection to pick the rows, chooses Chinese or English captions from
 * RTUModelAttribute, and picks the control kind by property name. A separate class holds string
 * settings with no logic.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Renrano.DuiHelpers;
using Renrano.Core;
using Renrano.Shinebus.UI.AutoCal;
namespace Renrano.Shinebus.UI.ModbusModual
{
    /// <summary>
    /// T1 is the edited object type, T2 the attribute type that selects which properties appear,
    /// and T3 the item type for the drop-down list, whose Title is shown and whose Value is stored.
    /// </summary>
    public class UC_GenericForm<T1, T2, T3> : Form
    {
        private TableLayoutPanel tableLayoutPanel = null;
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// obj is both the displayed data and the binding target; funcgetDataSource receives the
        /// DataSource property's text and returns the drop-down items.
        /// </summary>
        public UC_GenericForm(T1 obj, Func<T1, Task> action, Func<string, List<T3>> funcgetDataSource)
        {
           
            // Any exception while building is swallowed by the empty handler; the table is only
            // attached to the form at the end, so an early failure leaves the form without rows.
            try
        {
            InitializeComponent();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(UC_GenericForm<T1, T2, T3>));
            IntPtr ipHandle = Properties.Resources.logo.GetHicon();
            Icon = System.Drawing.Icon.FromHandle(ipHandle);
            // Only properties with at least one T2 attribute are kept, with inherit set to false.
            var props = typeof(T1).GetAllProperties().Where(p => p.GetCustomAttributes(typeof(T2), false).Any());

                tableLayoutPanel = new TableLayoutPanel
                {
                    Dock = DockStyle.Fill,
                    ColumnCount = 2,
                    AutoSize = true
                };
            foreach (var prop in props)
            {
                // The caption defaults to the property name and is replaced only when an attribute
                // is an RTUModelAttribute; if there are several, the last one wins.
                var name2 = prop.Name;
                foreach (var attr in prop.GetCustomAttributes(typeof(T2), false))
                {
                    if (attr is RTUModelAttribute attrM)
                    {
                            // If the localized LoginMsg51_0 text contains Chinese characters, the
                            // Chinese name is used, otherwise the English name.
                            if (DuiHelperCheck.hasChinese(PubLangSer.Lang(Langs.LoginMsg51_0)))
                            {
                                name2 = attrM.ChineseName;
                            }
                            else
                            {
                                name2 = attrM.EnName;
                            }
                        }
                }

                Control control = null;
                // SetValue is the only property shown as an editable text box.
                if (prop.Name == "SetValue")
                {
                    control = new TextBox { Text = prop.GetValue(obj)?.ToString() ?? "None", Dock = DockStyle.Top };
                }
                else
                {
                        // A non-empty DataSource becomes a drop-down, but its SelectedValue is
                        // bound to obj's SetValue, so picking an item writes that item's Value
                        // into SetValue.
                        if (prop.Name == nameof(RTUModel.DataSource) && !string.IsNullOrEmpty(prop.GetValue(obj)?.ToString()))
                        {
                            ComboBox combo = new ComboBox
                            {
                                Dock = DockStyle.Top
                            };

                            combo.DropDownStyle = ComboBoxStyle.DropDownList;
                            combo.DataSource = funcgetDataSource?.Invoke(prop.GetValue(obj).ToString());
                            combo.DisplayMember = "Title";
                            combo.ValueMember = "Value";

                            tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 25));
                            var parameters = new Label { Text = name2 + ":", AutoSize = true };
                            tableLayoutPanel.Controls.Add(parameters);
                            tableLayoutPanel.Controls.Add(combo);

                            var textBinding = new Binding("SelectedValue", obj, "SetValue", true, DataSourceUpdateMode.OnPropertyChanged);
                            combo.DataBindings.Add(textBinding);
                            // The row is already added, so the generic row and binding below are
                            // skipped.
                            continue;
                        }
                        else  if (prop.Name == nameof(RTUModel.Remark) && !string.IsNullOrEmpty(prop.GetValue(obj)?.ToString()))
                        {
                            // A non-empty Remark is shown read-only in a 100-pixel row and is not
                            // bound, so later changes to Remark are not shown.
                            RichTextBox combo1 = new RichTextBox
                            {
                                Dock = DockStyle.Top,
                                Enabled = false,
                                ForeColor=Color.Blue
                            };
                            combo1.Text = prop.GetValue(obj).ToString();
                            combo1.BackColor = SystemColors.Menu;
                            combo1.BorderStyle = BorderStyle.None;
                            tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 100));
                            var parameters = new Label { Text = name2 + ":", AutoSize = true };
                            tableLayoutPanel.Controls.Add(parameters);
                            tableLayoutPanel.Controls.Add(combo1);
                            continue;
                        }
                        // Everything else, including an empty DataSource or Remark, is shown as a
                        // read-only label.
                        control = new Label { Text = prop.GetValue(obj)?.ToString() ?? "None", Dock = DockStyle.Top };
                }
                tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 25));
                var label = new Label { Text = name2+ ":", AutoSize = true };
                tableLayoutPanel.Controls.Add(label);
                tableLayoutPanel.Controls.Add(control);

                // With OnPropertyChanged, edits in the SetValue text box are written to obj on
                // every text change.
                var binding = new Binding("Text", obj, prop.Name, true, DataSourceUpdateMode.OnPropertyChanged);
                control.DataBindings.Add(binding);
            }

                // The button goes into the next free cell after the last pair, and Anchor None
                // centres it there.
                var okButton = new Button { Text = "确定", AutoSize = true };
                okButton.Click += new EventHandler(async (sender, e) =>
                {
                    try
                    {
                        // Disabled so the action cannot start twice; the action runs on a
                        // thread-pool thread through Task.Run.
                        okButton.Enabled = false;
                        await Task.Run(async () =>
                        {
                            await action(obj);
                        });
                        // The form closes only if the action completes; on an exception the error
                        // is logged and the form stays open.
                        this.Close();
                    }
                    catch (Exception ex)
                    {
                        ex.WriteErrorLog(LogType.WriteFile);
                    }
                    finally
                    {
                        // Runs after Close as well, re-enabling the button in both outcomes.
                        okButton.Enabled = true;
                    }
                });
                okButton.Anchor = AnchorStyles.None;
                tableLayoutPanel.Controls.Add(okButton);

            this.Controls.Add(tableLayoutPanel);
        }
        catch (Exception)
        {

        }
        }
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container when it exists, before the base Form cleanup.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // AutoScaleDimensions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(447, 411);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "UC_GenericForm";
            this.Text = "Form1";
            this.ResumeLayout(false);
        }
        #endregion
    }

    /// <summary>
    /// Holds Modbus send settings, all kept as strings with no validation.
    /// </summary>
    public class SendConfig
    {
        public string Remark { get; set; }
        public string SlaveID { get; set; }
        public string StartAddress { get; set; }
        public string FunCode { get; set; }
        public string Count { get; set; }
        public string IntervalTime { get; set; }
    }
}
