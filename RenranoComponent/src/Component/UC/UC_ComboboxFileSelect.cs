/*
 * Lets the user pick files through an open-file dialog and lists them as bare file names in a
 * combo box, while a private dictionary keeps each name's full path. The host adds behaviour
 * through public delegates. AddAction and DelAction receive the full path after an add or a
 * delete, CanAction can stop a delete, and SelectedValueChanged receives the combo text whenever
 * it changes. Items are unique by exact file name, so two files with the same name in different
 * folders cannot both be listed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Renrano.Component.UC
{
    public class UC_ComboboxFileSelect : UserControl
    {
        /// <summary>
        /// Called with the full, trimmed path after a file is added through the browse button;
        /// AddText does not call it.
        /// </summary>
        public Action<string> AddAction = null;
        /// <summary>
        /// Called after a delete with the stored full path, or with the displayed text itself when
        /// no path was recorded for that entry.
        /// </summary>
        public Action<string> DelAction = null;
        /// <summary>
        /// Checked before a delete; only an explicit false blocks it, so leaving it null allows
        /// every delete.
        /// </summary>
        public Func<bool> CanAction = null;
        /// <summary>
        /// Receives the combo text on every text change, including typing and the assignments this
        /// class makes after an add or a delete.
        /// </summary>
        public Action<string> SelectedValueChanged = null;
        public string FileFilter { get; set; } = "xlsx文件 (*.xlsx)|*.xlsx|所有文件 (*.*)|*.*";

        private Button button2;
        private Button button1;
        private ComboBox comboBoxItems;
        /// <summary>
        /// Maps a displayed file name to its full path; only the browse button writes entries, and
        /// a delete removes them.
        /// </summary>
        private Dictionary<string, string> fullPaths = new Dictionary<string, string>();
        private System.ComponentModel.IContainer components = null;
        public UC_ComboboxFileSelect()
        {
            InitializeComponent();
            // Hooked to TextChanged rather than SelectedValueChanged, so typed text also reaches
            // the callback.
            comboBoxItems.TextChanged += ComboBoxItems_SelectedValueChanged;
        }

        private void ComboBoxItems_SelectedValueChanged(object sender, EventArgs e)
        {
            SelectedValueChanged?.Invoke(this.comboBoxItems.Text);
        }

        /// <summary>
        /// Adds a display entry without a full path and without calling AddAction; a later delete
        /// of it passes the text itself to DelAction.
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

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Title = "选择文件";
                dialog.Filter = this.FileFilter;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    string selectedFile = dialog.FileName.Trim();

                    // Only the file name is shown and used for the duplicate check; for example
                    // C:\a\data.xlsx and C:\b\data.xlsx both become data.xlsx, and the second is
                    // rejected.
                    selectedFile = System.IO.Path.GetFileName(selectedFile);

                    if (string.IsNullOrEmpty(selectedFile))
                    {
                        MessageBox.Show("请选择一个文件！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    if (comboBoxItems.Items.Contains(selectedFile))
                    {
                        MessageBox.Show("该文件已存在！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    comboBoxItems.Items.Add(selectedFile);
                    comboBoxItems.Text = selectedFile;
                    // The dictionary and AddAction get the full trimmed path, not the displayed
                    // name.
                    fullPaths[selectedFile] = dialog.FileName.Trim();
                    AddAction?.Invoke(dialog.FileName.Trim());
                    MessageBox.Show("添加成功！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
           if(CanAction?.Invoke() == false)
            {
            }
            else
            {
                // The trimmed text must match an item exactly, so a name typed with different
                // letter case is reported as missing.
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
                    string fullPath;
                    if (!fullPaths.TryGetValue(selectedValue, out fullPath))
                    {
                        // Entries added through AddText have no dictionary entry, so the name
                        // itself is passed on.
                        fullPath = selectedValue;
                    }
                    fullPaths.Remove(selectedValue);
                    // Runs only after the user has closed the success message.
                    DelAction?.Invoke(fullPath);
                    if (comboBoxItems.Items.Count > 0)
                    {
                        // Selects the first remaining item, which also raises SelectedValueChanged
                        // through TextChanged.
                        comboBoxItems.Text = comboBoxItems.Items[0].ToString();
                    }
                }
                else
                {
                    MessageBox.Show("该内容不存在！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Returns a fresh copy of the item texts; changing the returned list does not change the
        /// combo box.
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
        /// Returns the raw, untrimmed combo text, which may have been typed and may not match any
        /// item.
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
        /// button2 is wired to the delete handler and button1 to the browse handler.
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
            this.button2.Location = new System.Drawing.Point(233, 72);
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
            this.button1.Location = new System.Drawing.Point(19, 72);
            this.button1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(156, 35);
            this.button1.TabIndex = 5;
            this.button1.Text = "浏览";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // comboBoxItems
            // 
            this.comboBoxItems.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.comboBoxItems.FormattingEnabled = true;
            this.comboBoxItems.Location = new System.Drawing.Point(19, 20);
            this.comboBoxItems.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.comboBoxItems.Name = "comboBoxItems";
            this.comboBoxItems.Size = new System.Drawing.Size(370, 25);
            this.comboBoxItems.TabIndex = 4;
            // 
            // UC_ComboboxFileSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.comboBoxItems);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "UC_ComboboxFileSelect";
            this.Size = new System.Drawing.Size(413, 130);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
