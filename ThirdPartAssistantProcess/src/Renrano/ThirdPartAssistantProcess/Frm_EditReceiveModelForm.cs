/*
 * Edits a receive model through WinForms data binding. The constructor clears the model's
 * monitoring flag, builds the controls, and then binds the ID, success threshold, time interval
 * and monitoring check box to model properties, so edits reach the model through those bindings.
 * Both buttons only close the form. The failed-threshold label and box are hidden and left
 * unbound.
 */
using Renrano.ThirdPartAssistantProcess.Model;
using System.ComponentModel;
using System;
using System.Windows.Forms;

namespace Renrano.ThirdPartAssistantProcess
{
    public class Frm_EditReceiveModelForm : Form
    {
        private VM_ReceiveModel model;

        private Label labelCanId;
        private Label labelSuccessThreshold;
        private Label labelFailedThreshold;
        private Label labelTimeInterval;
        private Label labelIsMonitoring;

        private TextBox textBoxCanId;
        private TextBox textBoxSuccessThreshold;
        private TextBox textBoxFailedThreshold;
        private TextBox textBoxTimeInterval;
        private CheckBox checkBoxIsMonitoring;

        private Button buttonSave;
        private Button buttonCancel;

        private System.ComponentModel.IContainer components = null;

        public Frm_EditReceiveModelForm(VM_ReceiveModel model)
        {
            // Clearing the flag before binding means the check box always opens unchecked and
            // monitoring stays off while the form is open.
            model.IsMonitoring = false;
            // The controls are created here, so binding must come after this call.
            InitializeComponent();
            this.model = model;
            BindModelToControls();
        }

        private void BindModelToControls()
        {
            // The ID box is disabled, so IDHex is only shown, never edited.
            this.textBoxCanId.DataBindings.Add("Text", model, nameof(model.IDHex));
            this.textBoxSuccessThreshold.DataBindings.Add("Text", model, nameof(model.SuccessThreshold));
            this.textBoxTimeInterval.DataBindings.Add("Text", model, nameof(model.TimeInterval));
            this.checkBoxIsMonitoring.DataBindings.Add("Checked", model, nameof(model.IsMonitoring));

        }

        /// <summary>
        /// Save only closes the form; edited values reach the model through the bindings, not here.
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            this.Close();

        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            // The components field is never assigned in this form, so only the base disposal of
            // the form and its controls runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Frm_EditReceiveModelForm));
            this.labelCanId = new System.Windows.Forms.Label();
            this.labelSuccessThreshold = new System.Windows.Forms.Label();
            this.labelFailedThreshold = new System.Windows.Forms.Label();
            this.labelTimeInterval = new System.Windows.Forms.Label();
            this.labelIsMonitoring = new System.Windows.Forms.Label();
            this.textBoxCanId = new System.Windows.Forms.TextBox();
            this.textBoxSuccessThreshold = new System.Windows.Forms.TextBox();
            this.textBoxFailedThreshold = new System.Windows.Forms.TextBox();
            this.textBoxTimeInterval = new System.Windows.Forms.TextBox();
            this.checkBoxIsMonitoring = new System.Windows.Forms.CheckBox();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelCanId
            // 
            this.labelCanId.AutoSize = true;
            this.labelCanId.Location = new System.Drawing.Point(14, 20);
            this.labelCanId.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelCanId.Name = "labelCanId";
            this.labelCanId.Size = new System.Drawing.Size(24, 17);
            this.labelCanId.TabIndex = 0;
            this.labelCanId.Text = "ID:";
            // 
            // labelSuccessThreshold
            // 
            this.labelSuccessThreshold.AutoSize = true;
            this.labelSuccessThreshold.Location = new System.Drawing.Point(14, 51);
            this.labelSuccessThreshold.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelSuccessThreshold.Name = "labelSuccessThreshold";
            this.labelSuccessThreshold.Size = new System.Drawing.Size(107, 17);
            this.labelSuccessThreshold.TabIndex = 2;
            this.labelSuccessThreshold.Text = "预计成功接收次数:";
            // 
            // labelFailedThreshold
            // 
            this.labelFailedThreshold.AutoSize = true;
            this.labelFailedThreshold.Location = new System.Drawing.Point(14, 154);
            this.labelFailedThreshold.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelFailedThreshold.Name = "labelFailedThreshold";
            this.labelFailedThreshold.Size = new System.Drawing.Size(107, 17);
            this.labelFailedThreshold.TabIndex = 3;
            this.labelFailedThreshold.Text = "Failed Threshold:";
            this.labelFailedThreshold.Visible = false;
            // 
            // labelTimeInterval
            // 
            this.labelTimeInterval.AutoSize = true;
            this.labelTimeInterval.Location = new System.Drawing.Point(14, 82);
            this.labelTimeInterval.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelTimeInterval.Name = "labelTimeInterval";
            this.labelTimeInterval.Size = new System.Drawing.Size(74, 17);
            this.labelTimeInterval.TabIndex = 4;
            this.labelTimeInterval.Text = "规定时间(S):";
            // 
            // labelIsMonitoring
            // 
            this.labelIsMonitoring.AutoSize = true;
            this.labelIsMonitoring.Location = new System.Drawing.Point(14, 116);
            this.labelIsMonitoring.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelIsMonitoring.Name = "labelIsMonitoring";
            this.labelIsMonitoring.Size = new System.Drawing.Size(83, 17);
            this.labelIsMonitoring.TabIndex = 5;
            this.labelIsMonitoring.Text = "是否开始监视:";
            // 
            // textBoxCanId
            // 
            this.textBoxCanId.Enabled = false;
            this.textBoxCanId.Location = new System.Drawing.Point(140, 16);
            this.textBoxCanId.Margin = new System.Windows.Forms.Padding(4);
            this.textBoxCanId.Name = "textBoxCanId";
            this.textBoxCanId.Size = new System.Drawing.Size(116, 23);
            this.textBoxCanId.TabIndex = 6;
            // 
            // textBoxSuccessThreshold
            // 
            this.textBoxSuccessThreshold.Location = new System.Drawing.Point(140, 47);
            this.textBoxSuccessThreshold.Margin = new System.Windows.Forms.Padding(4);
            this.textBoxSuccessThreshold.Name = "textBoxSuccessThreshold";
            this.textBoxSuccessThreshold.Size = new System.Drawing.Size(116, 23);
            this.textBoxSuccessThreshold.TabIndex = 8;
            // 
            // textBoxFailedThreshold
            // 
            this.textBoxFailedThreshold.Location = new System.Drawing.Point(140, 150);
            this.textBoxFailedThreshold.Margin = new System.Windows.Forms.Padding(4);
            this.textBoxFailedThreshold.Name = "textBoxFailedThreshold";
            this.textBoxFailedThreshold.Size = new System.Drawing.Size(116, 23);
            this.textBoxFailedThreshold.TabIndex = 9;
            this.textBoxFailedThreshold.Visible = false;
            // 
            // textBoxTimeInterval
            // 
            this.textBoxTimeInterval.Location = new System.Drawing.Point(140, 78);
            this.textBoxTimeInterval.Margin = new System.Windows.Forms.Padding(4);
            this.textBoxTimeInterval.Name = "textBoxTimeInterval";
            this.textBoxTimeInterval.Size = new System.Drawing.Size(116, 23);
            this.textBoxTimeInterval.TabIndex = 10;
            // 
            // checkBoxIsMonitoring
            // 
            this.checkBoxIsMonitoring.AutoSize = true;
            this.checkBoxIsMonitoring.Location = new System.Drawing.Point(140, 114);
            this.checkBoxIsMonitoring.Margin = new System.Windows.Forms.Padding(4);
            this.checkBoxIsMonitoring.Name = "checkBoxIsMonitoring";
            this.checkBoxIsMonitoring.Size = new System.Drawing.Size(15, 14);
            this.checkBoxIsMonitoring.TabIndex = 11;
            this.checkBoxIsMonitoring.UseVisualStyleBackColor = true;
            // 
            // buttonSave
            // 
            this.buttonSave.Location = new System.Drawing.Point(14, 196);
            this.buttonSave.Margin = new System.Windows.Forms.Padding(4);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(88, 30);
            this.buttonSave.TabIndex = 12;
            this.buttonSave.Text = "保存";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(108, 196);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(4);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(88, 30);
            this.buttonCancel.TabIndex = 13;
            this.buttonCancel.Text = "取消";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // Frm_EditReceiveModelForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(280, 244);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.checkBoxIsMonitoring);
            this.Controls.Add(this.textBoxTimeInterval);
            this.Controls.Add(this.textBoxFailedThreshold);
            this.Controls.Add(this.textBoxSuccessThreshold);
            this.Controls.Add(this.textBoxCanId);
            this.Controls.Add(this.labelIsMonitoring);
            this.Controls.Add(this.labelTimeInterval);
            this.Controls.Add(this.labelFailedThreshold);
            this.Controls.Add(this.labelSuccessThreshold);
            this.Controls.Add(this.labelCanId);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "Frm_EditReceiveModelForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "编辑BMS是否接收成功";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
