using Renrano.DuiHelpers;
using Renrano.Shinebus.UI.AutoCal;
using Renrano.ThirdPartAssistantProcess;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Renrano.Shinebus.UI.ModbusModual;

#if SENDCONFIG_REPEAT // SendConfig is built from 006 UI_GenericForm.cs (same members)
public class SendConfig
{
    public string? Remark { get; set; }

    public string? SlaveID { get; set; }

    public string? StartAddress { get; set; }

    public string? FunCode { get; set; }

    public string? Count { get; set; }

    public string? IntervalTime { get; set; }
}
#endif

/// <summary>
/// Dialog with one caption/value row per T1 property tagged with T2; the value controls are bound
/// to obj.
/// </summary>
public class UC_GenericForm<T1, T2> : Form
{
    private TableLayoutPanel tableLayoutPanel = null!;
    private IContainer? components = null;
    /// <summary>
    /// Initializes a new instance of the <see cref="UC_GenericForm{T1, T2}"/> class.
    /// </summary>
    /// <param name="obj"> 参数 </param>
    /// <param name="action"> 事件 </param>

    public UC_GenericForm(T1 obj, Func<T1,Task> action)
    {
        try
        {
            InitializeComponent();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Frm_MainForm));
            Icon = (Icon)resources.GetObject("$this.Icon");
            IEnumerable<PropertyInfo> IenMenus = typeof(T1).GetAllProperties().Where(p => p.GetCustomAttributes(typeof(T2),false).Any());

            tableLayoutPanel = new TableLayoutPanel() { Dock = DockStyle.Fill,ColumnCount = 2, AutoSize = true };
            foreach (PropertyInfo IenMenu in IenMenus)
            {
                string chName = IenMenu.Name;
                foreach (var item in IenMenu.GetCustomAttributes(typeof(T2), false))
                {
                    if (item is RTUModelAttribute attribute)
                    {
                        if (Core.PubLangSer.Lang(Core.Langs.Page).hasChinese()) chName = attribute.ChineseName;
                        else chName = attribute.EnName;
                    }
                }

                Control contronlParam = null!;

                // Only a property named exactly "SetValue" is editable; every other property is
                // shown as a read-only label.
                if (IenMenu.Name == "SetValue")
                {
                    contronlParam = new TextBox() { Text = IenMenu.GetValue(obj)?.ToString() ?? "None", Dock = DockStyle.Top };
                }
                else
                {
                    contronlParam = new Label() { Text = IenMenu.GetValue(obj)?.ToString() ?? "None", Dock = DockStyle.Top };
                }

                tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 25));

                var label1 = new Label { Text = chName + ":" ,AutoSize = true};
                // Add order matters: with two columns the caption fills column 0 and the value
                // column 1, and the OK button takes the next free cell.
                tableLayoutPanel.Controls.Add(label1);
                tableLayoutPanel.Controls.Add(contronlParam);
                // OnPropertyChanged writes each edit back into obj at once, so action reads the
                // new value from obj.
                Binding myBinding = new Binding("Text", obj, IenMenu.Name, true, DataSourceUpdateMode.OnPropertyChanged);
                contronlParam.DataBindings.Add(myBinding);

            }

            var  okButton = new Button { Text = "确定" ,AutoSize = true };
            okButton.Click += async (sender, e) =>
            {
                // Blocks a second write while one is running; finally re-enables it even when
                // action throws.
                okButton.Enabled = false;
                try
                {
                    // Runs action off the UI thread so the dialog stays responsive; the await
                    // resumes on the UI thread before Close.
                    await Task.Run(async () =>
                    {
                        await action(obj);
                    });

                    // Reached only on success; a failure is logged and the dialog stays open for
                    // another try.
                    Close(); // 关闭窗体
                }
                catch (Exception ex)
                {
                    DuiHelperLog.WriteErrorLog(ex);
                }
                finally
                {
                    okButton.Enabled = true;
                }
            };
            okButton.Anchor = AnchorStyles.None;
            tableLayoutPanel.Controls.Add(okButton);

            this.Controls.Add(tableLayoutPanel);
        }
        catch (Exception)
        {
        }

    }


    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        SuspendLayout();
        AutoScaleDimensions = new SizeF(7F, 17F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(345, 334);
        Font = new  Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, 134);
        Margin = new Padding(4);
        Name = "UC_GenericForm";
        Text = "Form1";
        ResumeLayout(false);
    }
    #endregion
}
