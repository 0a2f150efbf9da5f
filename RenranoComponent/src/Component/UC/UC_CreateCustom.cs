/*
 * Turns a chosen Excel workbook into C-style constant array text. Each sheet is read into a
 * DataTable. Consecutive rows with the same type and name in their first two columns are grouped
 * into one "const type name = {...};" block, and each row becomes one brace-enclosed initializer
 * line. The text from the sheets is joined into a single-cell table and passed to
 * FileExport.DataToStringTXT with the comma-joined sheet names, and the label reports success.
 * Exceptions in the click handler go to the error log, not to a message box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data;
using Renrano.DuiHelpers;
using Renrano.Component.Cls;

namespace Renrano.Component.UC
{
    public class UC_CreateCustom : UserControl
    {
        private Button button1;
        private Label label_output;

        #region 组件设计器生成的代码

        /// <summary>
        /// Path of the last workbook chosen through the button; it is set before the workbook is
        /// read.
        /// </summary>
        private string pathCurrent = string.Empty;
        private System.ComponentModel.IContainer components = null;
        public UC_CreateCustom()
        {
            InitializeComponent();


        }


        /// <summary>
        /// 去除空列
        /// </summary>
        /// <param name="data">数据集</param>
        private void RemoveNULLColumns(ref DataTable data)
        {
            try
            {
                DataTable newData = new DataTable();
                for (int i = 0; i < data.Rows.Count - 1; i++)
                {
                    newData.Rows.Add();
                }

                // A column is copied whole as soon as one of its cells is non-empty, and the break
                // ends the scan, so each column is added at most once under its original name.
                for (int j1 = 0; j1 < data.Columns.Count; j1++)
                {
                    for (int j2 = 0; j2 < data.Rows.Count; j2++)
                    {
                        if (data.Rows[j2][j1].ToString() != "")
                        {
                            string columnName = data.Columns[j1].ColumnName;
                            newData.Columns.Add(columnName);
                            for (int i = 0; i < data.Rows.Count; i++)
                            {
                                newData.Rows[i][newData.Columns.Count - 1] = data.Rows[i][j1]; ;
                            }

                            break;
                        }
                    }
                }

                // Because data is passed by ref, this replaces the caller's table reference; if
                // any step above throws, the exception is swallowed and the caller keeps its
                // original table.
                data = newData;


            }
            catch (Exception ex)
            {
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            try
            {
                this.label_output.Text = "";
                OpenFileDialog filein = new OpenFileDialog();
                // The dialog result is not checked; cancelling leaves FileName empty, which the
                // next test treats as nothing to do.
                filein.ShowDialog();
                string path = filein.FileName;
                if (!string.IsNullOrEmpty(path))
                {
                    this.pathCurrent = path;
                    if (!string.IsNullOrEmpty(pathCurrent))
                    {
                        List<string> dats = new List<string>();
                        // One DataTable per sheet; a null or empty list leads to an empty output
                        // cell.
                        List<DataTable> tables = ExcelHelper.ReadFromExcel(pathCurrent);
                        string tableNames = string.Empty;

                        if (tables != null && tables.Count > 0)
                        {
                            for (int j = 0; j < tables.Count; j++)
                            {
                                var tb = tables[j];
                                tableNames += tb.TableName + ",";

                                StringBuilder stringBuilder = new StringBuilder();
                                StringBuilder stringBuilderTemp = new StringBuilder();
                                List<string> stringTemps = null;


                                string beforeConstMap = string.Empty;
                                if (tb != null)
                                {

                                    var data = tb;
                                    // The blank row is added to the sheet's own table and acts as
                                    // an end marker: reaching it forces the last open group to be
                                    // written out.
                                    data.Rows.Add(data.NewRow()); //保证取出最后一行数据
                                    if (data.Rows.Count > 0)
                                    {
                                        int i = 0;
                                        for (i = 0; i < data.Rows.Count; i++)
                                        {
                                            var row = data.Rows[i];
                                            var typeName = "";
                                            var tempName = "";
                                            if (i != data.Rows.Count - 1)
                                            {
                                                // Rows missing a type or a name are skipped
                                                // entirely, so they neither start nor end a group;
                                                // two "int A" rows separated by such a row still
                                                // share one block.
                                                if (row[0] != null && row[1] != null && !string.IsNullOrEmpty(row[0].ToString()) && !string.IsNullOrEmpty(row[1].ToString()))
                                                {
                                                    typeName = row[0].ToString();
                                                    tempName = row[1].ToString();

                                                }
                                                else
                                                {
                                                    continue;
                                                }
                                            }


                                            // The group key is the exact header text; for example
                                            // type "int" and name "A" give "const int A = {". The
                                            // blank end row produces a key that never matches a
                                            // real one.
                                            string tempConstMap = $"const {typeName} {tempName} = {{";
                                            // When the key changes, the previous header and its
                                            // collected lines are flushed. On the first valid row
                                            // the previous header is empty and no lines exist, so
                                            // nothing is written. A header that appears again
                                            // after another group starts a second block.
                                            if (beforeConstMap != tempConstMap || i == data.Rows.Count - 1)
                                            {
                                                stringBuilderTemp.Append(beforeConstMap);
                                                if (stringTemps != null && stringTemps.Count > 0)
                                                {
                                                    // Select is used only for its side effect; ToList
                                                    // forces every line to be appended before the
                                                    // closing "};".
                                                    stringTemps.Select(o => stringBuilderTemp.AppendLine(o)).ToList();
                                                    stringBuilderTemp.AppendLine("};");
                                                    stringBuilder.AppendLine(stringBuilderTemp.ToString());

                                                    stringTemps = new List<string>();
                                                    stringBuilderTemp = new StringBuilder();
                                                    // At the end marker the sheet's full text is saved
                                                    // and the loop stops before the marker row is
                                                    // rendered. A sheet with no valid rows never gets
                                                    // here and adds nothing.
                                                    if (i == data.Rows.Count - 1)
                                                    {
                                                        dats.Add(stringBuilder.ToString());
                                                        break;
                                                    }
                                                }
                                                else
                                                {
                                                    stringTemps = new List<string>();
                                                }

                                                beforeConstMap = tempConstMap;
                                            }

                                            var txt = "{";
                                            var txt1 = "";
                                            for (int j1 = 0; j1 < row.ItemArray.Count(); j1++)
                                            {
                                                // Columns 0 to 2 are left out of the initializer;
                                                // columns 0 and 1 already served as type and name.
                                                if (j1 > 2 && j1 <= data.Columns.Count - 1)
                                                {
                                                    string strFormatConst = "";
                                                    // The last column is written as a trailing comment
                                                    // instead of a value.
                                                    if (j1 == data.Columns.Count - 1)
                                                    {
                                                        txt1 = $",\t/*{row.ItemArray[j1]}*/";
                                                    }
                                                    else
                                                    {
                                                        var txt2 = $"{row.ItemArray[j1]}";
                                                        if (txt2 != null)
                                                            txt += txt2 + ",\t";
                                                    }

                                                }
                                            }

                                            txt = txt.DelLastComma();
                                            txt = txt + "}";

                                            txt = txt + txt1;
                                            // stringTemps is non-null here, because the first
                                            // valid row always goes through the flush branch,
                                            // which creates the list.
                                            stringTemps.Add(txt);

                                        }
                                    }

                                }
                            }

                        }

                        // TrimEnd without arguments removes only whitespace, so the name list
                        // keeps its trailing comma, for example "Sheet1,Sheet2,".
                        var ret = tableNames.TrimEnd();

                        // The text of every sheet goes into the single cell of a one-column,
                        // one-row table.
                        var datas = new DataTable();
                        datas.Columns.Add(new DataColumn());
                        var exxon = string.Join("", dats);
                        var row1 = datas.NewRow();
                        datas.Rows.Add(row1);
                        row1[0] = exxon;

                        if (datas != null)
                        {
                            // The index list names that single column. The label, cleared at the
                            // start of the click, changes only when the export returns true.
                            var result = FileExport.DataToStringTXT(datas, ret, new List<int>() { datas.Columns.Count - 1 }, "Custom_", false);
                            if (result)
                            {
                                this.label_output.Text = "生成成功!";
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Any exception is passed to WriteErrorLog, and the label stays empty.
                ex.WriteErrorLog();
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

        /// <summary>
        /// button1 runs the generation and label_output shows its result text.
        /// </summary>
        private void InitializeComponent()
        {
            this.button1 = new System.Windows.Forms.Button();
            this.label_output = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button1.Location = new System.Drawing.Point(14, 17);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(103, 44);
            this.button1.TabIndex = 1;
            this.button1.Text = "生成txt";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // label_output
            // 
            this.label_output.AutoSize = true;
            this.label_output.Location = new System.Drawing.Point(189, 33);
            this.label_output.Name = "label_output";
            this.label_output.Size = new System.Drawing.Size(0, 12);
            this.label_output.TabIndex = 2;
            // 
            // UC_CreateCustom
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label_output);
            this.Controls.Add(this.button1);
            this.Name = "UC_CreateCustom";
            this.Size = new System.Drawing.Size(697, 336);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
