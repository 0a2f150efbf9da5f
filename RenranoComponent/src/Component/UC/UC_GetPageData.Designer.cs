namespace Renrano.Component.UC
{
    partial class UC_GetPageData
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UC_GetPageData));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.lb_home = new System.Windows.Forms.ToolStripButton();
            this.lb_up = new System.Windows.Forms.ToolStripButton();
            this.lb_page = new System.Windows.Forms.ToolStripLabel();
            this.lb_down = new System.Windows.Forms.ToolStripButton();
            this.lb_end = new System.Windows.Forms.ToolStripButton();
            this.txt_num = new System.Windows.Forms.ToolStripTextBox();
            this.lb_GO = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabel_totalPage = new System.Windows.Forms.ToolStripLabel();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lb_home,
            this.lb_up,
            this.lb_page,
            this.lb_down,
            this.lb_end,
            this.txt_num,
            this.lb_GO,
            this.toolStripLabel1,
            this.toolStripLabel_totalPage});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(597, 29);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // lb_home
            // 
            this.lb_home.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.lb_home.Image = ((System.Drawing.Image)(resources.GetObject("lb_home.Image")));
            this.lb_home.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.lb_home.Name = "lb_home";
            this.lb_home.Size = new System.Drawing.Size(30, 26);
            this.lb_home.Text = "<<";
            this.lb_home.Click += new System.EventHandler(this.lb_home_Click);
            // 
            // lb_up
            // 
            this.lb_up.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.lb_up.Image = ((System.Drawing.Image)(resources.GetObject("lb_up.Image")));
            this.lb_up.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.lb_up.Name = "lb_up";
            this.lb_up.Size = new System.Drawing.Size(23, 26);
            this.lb_up.Text = "<";
            this.lb_up.Click += new System.EventHandler(this.lb_up_Click);
            // 
            // lb_page
            // 
            this.lb_page.Name = "lb_page";
            this.lb_page.Size = new System.Drawing.Size(27, 26);
            this.lb_page.Text = "1/1";
            // 
            // lb_down
            // 
            this.lb_down.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.lb_down.Image = ((System.Drawing.Image)(resources.GetObject("lb_down.Image")));
            this.lb_down.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.lb_down.Name = "lb_down";
            this.lb_down.Size = new System.Drawing.Size(23, 26);
            this.lb_down.Text = ">";
            this.lb_down.Click += new System.EventHandler(this.lb_down_Click);
            // 
            // lb_end
            // 
            this.lb_end.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.lb_end.Image = ((System.Drawing.Image)(resources.GetObject("lb_end.Image")));
            this.lb_end.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.lb_end.Name = "lb_end";
            this.lb_end.Size = new System.Drawing.Size(30, 26);
            this.lb_end.Text = ">>";
            this.lb_end.Click += new System.EventHandler(this.lb_end_Click);
            // 
            // txt_num
            // 
            this.txt_num.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F);
            this.txt_num.Name = "txt_num";
            this.txt_num.Size = new System.Drawing.Size(86, 29);
            // 
            // lb_GO
            // 
            this.lb_GO.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.lb_GO.Image = ((System.Drawing.Image)(resources.GetObject("lb_GO.Image")));
            this.lb_GO.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.lb_GO.Name = "lb_GO";
            this.lb_GO.Size = new System.Drawing.Size(31, 26);
            this.lb_GO.Text = "GO";
            this.lb_GO.Click += new System.EventHandler(this.lb_go_Click);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(39, 26);
            this.toolStripLabel1.Text = "50/页";
            // 
            // toolStripLabel_totalPage
            // 
            this.toolStripLabel_totalPage.Name = "toolStripLabel_totalPage";
            this.toolStripLabel_totalPage.Size = new System.Drawing.Size(0, 26);
            // 
            // UC_GetPageData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStrip1);
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "UC_GetPageData";
            this.Size = new System.Drawing.Size(597, 29);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton lb_home;
        private System.Windows.Forms.ToolStripButton lb_up;
        private System.Windows.Forms.ToolStripLabel lb_page;
        private System.Windows.Forms.ToolStripButton lb_down;
        private System.Windows.Forms.ToolStripButton lb_end;
        private System.Windows.Forms.ToolStripTextBox txt_num;
        private System.Windows.Forms.ToolStripButton lb_GO;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripLabel toolStripLabel_totalPage;
    }
}
