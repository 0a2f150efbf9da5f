namespace Selvatec.VirtualOscilloscope
{
	partial class ChannelControl
	{
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TrackBar TbrValuePerCell;
		private System.Windows.Forms.Label LblSignalName;
		private System.Windows.Forms.Label LblValuePerCell;
		private System.Windows.Forms.Label LblVerPos;
		private System.Windows.Forms.Button BtnColor;
		private System.Windows.Forms.ComboBox CbxLineWidth;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.Label labelBitMask;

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
      this.TbrValuePerCell = new System.Windows.Forms.TrackBar();
      this.LblSignalName = new System.Windows.Forms.Label();
      this.LblValuePerCell = new System.Windows.Forms.Label();
      this.LblVerPos = new System.Windows.Forms.Label();
      this.BtnColor = new System.Windows.Forms.Button();
      this.CbxLineWidth = new System.Windows.Forms.ComboBox();
      this.toolTip = new System.Windows.Forms.ToolTip(this.components);
      this.labelBitMask = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.TbrValuePerCell)).BeginInit();
      this.SuspendLayout();
      // 
      // TbrValuePerCell
      // 
      this.TbrValuePerCell.Location = new System.Drawing.Point(0, 22);
      this.TbrValuePerCell.Maximum = 20;
      this.TbrValuePerCell.Name = "TbrValuePerCell";
      this.TbrValuePerCell.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
      this.TbrValuePerCell.Size = new System.Drawing.Size(121, 45);
      this.TbrValuePerCell.TabIndex = 1;
      this.TbrValuePerCell.TickStyle = System.Windows.Forms.TickStyle.Both;
      this.TbrValuePerCell.Scroll += new System.EventHandler(this.TbrValuePerCell_Scroll);
      // 
      // LblSignalName
      // 
      this.LblSignalName.AutoSize = true;
      this.LblSignalName.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
      this.LblSignalName.Location = new System.Drawing.Point(33, 4);
      this.LblSignalName.Name = "LblSignalName";
      this.LblSignalName.Size = new System.Drawing.Size(82, 12);
      this.LblSignalName.TabIndex = 2;
      this.LblSignalName.Text = "channelname";
      // 
      // LblValuePerCell
      // 
      this.LblValuePerCell.BackColor = System.Drawing.SystemColors.Control;
      this.LblValuePerCell.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.LblValuePerCell.Location = new System.Drawing.Point(127, 26);
      this.LblValuePerCell.Name = "LblValuePerCell";
      this.LblValuePerCell.Size = new System.Drawing.Size(78, 18);
      this.LblValuePerCell.TabIndex = 3;
      this.LblValuePerCell.Text = "1000";
      this.LblValuePerCell.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // LblVerPos
      // 
      this.LblVerPos.BackColor = System.Drawing.SystemColors.Control;
      this.LblVerPos.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.LblVerPos.Location = new System.Drawing.Point(127, 46);
      this.LblVerPos.Name = "LblVerPos";
      this.LblVerPos.Size = new System.Drawing.Size(78, 18);
      this.LblVerPos.TabIndex = 5;
      this.LblVerPos.Text = "1000";
      this.LblVerPos.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // BtnColor
      // 
      this.BtnColor.BackColor = System.Drawing.Color.Fuchsia;
      this.BtnColor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.BtnColor.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
      this.BtnColor.Location = new System.Drawing.Point(0, 0);
      this.BtnColor.Margin = new System.Windows.Forms.Padding(0);
      this.BtnColor.Name = "BtnColor";
      this.BtnColor.Size = new System.Drawing.Size(30, 20);
      this.BtnColor.TabIndex = 7;
      this.BtnColor.Text = "16";
      this.BtnColor.UseVisualStyleBackColor = false;
      this.BtnColor.Click += new System.EventHandler(this.BtnColor_Click);
      // 
      // CbxLineWidth
      // 
      this.CbxLineWidth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.CbxLineWidth.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.CbxLineWidth.FormattingEnabled = true;
      this.CbxLineWidth.Location = new System.Drawing.Point(166, 3);
      this.CbxLineWidth.Name = "CbxLineWidth";
      this.CbxLineWidth.Size = new System.Drawing.Size(39, 20);
      this.CbxLineWidth.TabIndex = 8;
      // 
      // labelBitMask
      // 
      this.labelBitMask.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.labelBitMask.Location = new System.Drawing.Point(127, 3);
      this.labelBitMask.Name = "labelBitMask";
      this.labelBitMask.Size = new System.Drawing.Size(33, 20);
      this.labelBitMask.TabIndex = 9;
      this.labelBitMask.Text = "0000";
      this.labelBitMask.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.labelBitMask.Click += new System.EventHandler(this.labelBitMask_Click);
      // 
      // ChannelControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.SystemColors.Control;
      this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.Controls.Add(this.labelBitMask);
      this.Controls.Add(this.CbxLineWidth);
      this.Controls.Add(this.BtnColor);
      this.Controls.Add(this.LblVerPos);
      this.Controls.Add(this.LblValuePerCell);
      this.Controls.Add(this.LblSignalName);
      this.Controls.Add(this.TbrValuePerCell);
      this.Name = "ChannelControl";
      this.Size = new System.Drawing.Size(208, 70);
      this.Load += new System.EventHandler(this.ChannelControl_Load);
      ((System.ComponentModel.ISupportInitialize)(this.TbrValuePerCell)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

		}
		#endregion
	}
}
