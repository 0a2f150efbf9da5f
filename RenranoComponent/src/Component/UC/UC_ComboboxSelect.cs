/*
 * Keeps a list of unique strings in a combo box with add and delete buttons, and reports each
 * outcome in a message box. It stores no paths and exposes no callbacks, so hosts read the list
 * and the current text through the two properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Renrano.Component.UC
{
    public class UC_ComboboxSelect : UserControl
    {
        private Button button2;
        private Button button1;
        private ComboBox comboBoxItems;
        private System.ComponentModel.IContainer components = null;
        public UC_ComboboxSelect()
        {
            InitializeComponent();
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            // Surrounding spaces are trimmed, so " abc " is stored as "abc", and blank input is
            // rejected.
            var selectedValue = comboBoxItems.Text.Trim();
            if (string.IsNullOrEmpty(selectedValue))
            {
                MessageBox.Show("请选择或输入要添加的内容！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The comparison is exact and case-sensitive for strings, so "ABC" and "abc" can both
            // be listed.
            if (comboBoxItems.Items.Contains(selectedValue))
            {
                MessageBox.Show("该内容已存在！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            comboBoxItems.Items.Add(selectedValue);
            comboBoxItems.Text = selectedValue;
            MessageBox.Show("添加成功！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        /// <summary>
        /// Adds text from code: the text is neither trimmed nor checked for empty, and only
        /// duplicates are rejected.
        /// </summary>
        public void AddText(string selectedText)
        {
            if (comboBoxItems.Items.Contains(selectedText))
            {
                MessageBox.Show("该内容已存在！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                comboBoxItems.Items.Add(selectedText);
                comboBoxItems.Text = selectedText;
            }
        }
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            var selectedValue = comboBoxItems.Text.Trim();
            if (string.IsNullOrEmpty(selectedValue))
            {
                MessageBox.Show("请选择一个内容来删除！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (comboBoxItems.Items.Contains(selectedValue))
            {
                comboBoxItems.Items.Remove(selectedValue);
                MessageBox.Show("删除成功！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Clears the text instead of selecting another item, so nothing is selected after
                // a delete.
                comboBoxItems.Text = "";
            }
            else
            {
                MessageBox.Show("该内容不存在！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Builds a new list of item texts on each call; edits to it do not reach the combo box.
        /// </summary>
        public List<string> ComboBoxItems
        {
            get
            {
                List<string> strs = new List<string>();
                foreach (var item in comboBoxItems.Items)
                {
                    strs.Add(item.ToString());
                }
                return strs;
            }
        }

        /// <summary>
        /// Raw combo text, which may be typed and not yet added.
        /// </summary>
        public string ComboBoxItemsSelect
        {
            get
            {
                return comboBoxItems.Text;
            }
        }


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
        /// button1 is wired to the add handler and button2 to the delete handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.comboBoxItems = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(229, 64);
            this.button2.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(156, 35);
            this.button2.TabIndex = 6;
            this.button2.Text = "删除";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(14, 64);
            this.button1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(156, 35);
            this.button1.TabIndex = 5;
            this.button1.Text = "添加";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // comboBoxItems
            // 
            this.comboBoxItems.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.comboBoxItems.FormattingEnabled = true;
            this.comboBoxItems.Location = new System.Drawing.Point(14, 12);
            this.comboBoxItems.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.comboBoxItems.Name = "comboBoxItems";
            this.comboBoxItems.Size = new System.Drawing.Size(370, 25);
            this.comboBoxItems.TabIndex = 4;
            // 
            // UC_ComboboxSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.comboBoxItems);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "UC_ComboboxSelect";
            this.Size = new System.Drawing.Size(398, 116);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
