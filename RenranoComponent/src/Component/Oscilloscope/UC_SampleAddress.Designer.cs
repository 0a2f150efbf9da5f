namespace Renrano.Component.Oscilloscope
{
    partial class UC_SampleAddress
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
            this.cbb_Signed = new System.Windows.Forms.ComboBox();
            this.txt_adress = new System.Windows.Forms.TextBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // cbb_Signed
            // 
            this.cbb_Signed.FormattingEnabled = true;
            this.cbb_Signed.Items.AddRange(new object[] {
            "SignedAnalog",
            "UnsignedAnalog"});
            this.cbb_Signed.Location = new System.Drawing.Point(131, 8);
            this.cbb_Signed.Name = "cbb_Signed";
            this.cbb_Signed.Size = new System.Drawing.Size(121, 20);
            this.cbb_Signed.TabIndex = 33;
            // 
            // txt_adress
            // 
            this.txt_adress.Location = new System.Drawing.Point(12, 8);
            this.txt_adress.Name = "txt_adress";
            this.txt_adress.Size = new System.Drawing.Size(100, 21);
            this.txt_adress.TabIndex = 32;
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(258, 10);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(78, 16);
            this.checkBox1.TabIndex = 34;
            this.checkBox1.Text = "checkBox1";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // UC_SampleAddress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.cbb_Signed);
            this.Controls.Add(this.txt_adress);
            this.Name = "UC_SampleAddress";
            this.Size = new System.Drawing.Size(348, 37);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ComboBox cbb_Signed;
        private System.Windows.Forms.TextBox txt_adress;
        private System.Windows.Forms.CheckBox checkBox1;
    }
}
