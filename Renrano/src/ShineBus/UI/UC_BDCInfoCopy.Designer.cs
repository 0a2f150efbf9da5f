namespace ShineBus.UI
{
    partial class UC_BDCInfoCopy
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码
        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pl_BDCinfo = new System.Windows.Forms.Panel();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // pl_BDCinfo
            // 
            this.pl_BDCinfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pl_BDCinfo.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.pl_BDCinfo.Location = new System.Drawing.Point(0, 0);
            this.pl_BDCinfo.Name = "pl_BDCinfo";
            this.pl_BDCinfo.Size = new System.Drawing.Size(195, 142);
            this.pl_BDCinfo.TabIndex = 0;
            // 
            // timer1
            // 
            this.timer1.Interval = 8000;
            // 
            // UC_BDCInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pl_BDCinfo);
            this.Name = "UC_BDCInfo";
            this.Size = new System.Drawing.Size(195, 142);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pl_BDCinfo;
        private System.Windows.Forms.Timer timer1;
    }
}
