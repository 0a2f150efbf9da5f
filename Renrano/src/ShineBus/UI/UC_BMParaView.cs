/*
 * Each battery-module panel is created by the power-module view, which gives it a "BM" number
 * through GroupName, moves it between grid pages and later links its BMModel to register keys. The
 * generated inputs live inside pl_BM.
 */
using Renrano.Core.Base;
using Renrano.Shinebus.Helper;
using ShineBus.Model;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
namespace ShineBus.UI
{
    /// <summary>
    /// One battery-module panel. Its UI is bound to BMModel through HelperUCBinding.
    /// </summary>
    public class UC_BMParaView : UserControl
    {
        private System.Windows.Forms.Panel pl_BM;
        /// <summary>
        /// The owning view sets this to names such as BM7 and uses it as the caption of the
        /// GroupBox that holds the panel.
        /// </summary>
        public string GroupName { get; set; } = "";
        public VM_BMModel BMModel { get; set; }
        public Renrano.Component.HelperUCBinding hub_state = new Renrano.Component.HelperUCBinding();
        private System.ComponentModel.IContainer components = null;

        public UC_BMParaView(VM_BMModel bMModel)
        {
            InitializeComponent();

            BMModel = bMModel;

            // Any failure while generating the bound UI is logged and swallowed, so the
            // constructor still returns a panel that may show no inputs.
            try
            {
                //创建状态设置UI

                hub_state.TitleWidth = 50;
                hub_state.CtrlWidth = 150;
                hub_state.CtrlMaxCols = 1;
                hub_state.UIWidth = 200;

                // The UI binds to the model passed in, or to a fresh instance when none is given.
                BMModel = bMModel ?? new VM_BMModel();
                pl_BM.Dock = DockStyle.Fill;
                // Only non-public instance properties of the model are bound.
                hub_state.CreateInputTypeCustomUIBind(pl_BM, false, BMModel, ContentAlignment.MiddleLeft, 1, BindingFlags.Instance | BindingFlags.NonPublic);
                hub_state.tableLayoutPanel.Tag = "UC_BMParaView";

                // On resize, rows 0 and 1 are set to 20% and 80%. Any other rows keep their sizes.
                hub_state.OnChangeParentSize += (arg1, tableLayoutPanel) =>
                {
                    for (int i = 0; i < tableLayoutPanel.RowStyles.Count; i++)
                    {
                        if (i == 0)
                        {
                            tableLayoutPanel.RowStyles[i].SizeType = SizeType.Percent;
                            tableLayoutPanel.RowStyles[i].Height = 20;
                        }
                        if (i == 1)
                        {
                            tableLayoutPanel.RowStyles[i].SizeType = SizeType.Percent;
                            tableLayoutPanel.RowStyles[i].Height = 80;
                        }
                    }
                };


            }
            catch (Exception ex)
            {
                Renrano.DuiHelpers.DuiHelperLog.WriteErrorLog(ex);
            }

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// pl_BM fills the control, and the constructor hands it to the binder as the host for the
        /// generated inputs.
        /// </summary>
        private void InitializeComponent()
        {
            pl_BM = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // pl_BM
            // 
            this.pl_BM.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pl_BM.Location = new System.Drawing.Point(0, 0);
            this.pl_BM.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.pl_BM.Name = "pl_BM";
            this.pl_BM.Size = new System.Drawing.Size(175, 212);
            this.pl_BM.TabIndex = 0;
            // 
            // UC_BMPara
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pl_BM);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "UC_BMPara";
            this.Size = new System.Drawing.Size(175, 212);
            this.ResumeLayout(false);

        }
    }
}
