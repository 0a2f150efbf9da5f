/*
 * Builds CSV text from a Windows Forms DataGridView (or a DataTable shown in one) and saves it
 * through a save-file dialog. DgvToString and DtToString turn the grid's rows into one string, and
 * one of the three save methods then writes that string under a header line. The header and the
 * row builders pick columns the same way: visible columns not tagged "DisVisible", in Columns
 * index order. That shared rule keeps header cells and row cells aligned. Each field is followed
 * by the delimiter, so every line ends with a trailing delimiter.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;
using Renrano.DuiHelpers;



namespace Brilerel.Component.Cls
{
    /// <summary>
    /// The static delimiter is read by DataGridViewToCSV_Int, DgvToString and DtToString.
    /// DataTableToCSV and DataGridViewToCSV hide it with a local comma, so changing it alters row
    /// text but not the headers those two write.
    /// </summary>
    public class Export
    {

        /// <summary>
        /// 导出文件的分隔符
        /// </summary>
        public static string delimiter = ",";

        /// <summary>
        /// Datatable转成Csv
        /// </summary>
        /// <param name="strRowValue"></param>
        /// <param name="dgv"></param>
        public static bool DataTableToCSV(string strRowValue, DataGridView dgv)
        {
            // Becomes true only after both lines are written and closed without an exception; a
            // cancelled dialog or a caught error returns false.
            bool isSave = false;
            // The default file name is the current time down to milliseconds, so repeated exports
            // to one folder get distinct names.
            var saveFileDialog = new SaveFileDialog()
            {
                Filter = "Excel CSV 文件 (*.CSV)|*.CSV",
                FileName = DateTime.Now.ToString("yyyyMMddHHmmssfff"),
                FilterIndex = 0,
                RestoreDirectory = true,
                CreatePrompt = false,
                Title = "保存为CSV文件",
            };
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                string delimiter = ",";
                Stream myStream = saveFileDialog.OpenFile();
                // Code page 0 asks the runtime for its default encoding rather than a fixed one
                // such as UTF-8.
                StreamWriter sWriter = new StreamWriter(myStream, Encoding.GetEncoding(0));
                try
                {
                    // strRowValue is written verbatim after the header; when it already ends with
                    // "\r\n", as DgvToString and DtToString produce, WriteLine adds one more line
                    // break.
                    string strHeader = outPutHeader(dgv, delimiter);
                    sWriter.WriteLine(strHeader);
                    sWriter.WriteLine(strRowValue);
                    // Closing here flushes the buffered text before success is recorded; closing
                    // again in finally is harmless and also covers the error path.
                    sWriter.Close();
                    myStream.Close();
                    isSave = true;
                }
                catch (Exception ex)
                {
                    // The full exception text is shown to the user, and the method then returns
                    // false.
                    MessageBox.Show(ex.ToString());
                }
                finally
                {
                    sWriter.Close();
                    myStream.Close();

                }
            }
            return isSave;
        }


        /// <summary>
        /// DataGridView转成Csv
        /// </summary>
        /// <param name="dgv"></param>
        /// <param name="strRowValue"></param>
        public static bool DataGridViewToCSV(DataGridView dgv, string strRowValue)
        {
            // Unlike DataTableToCSV, the flag is set in finally, so this returns true whenever the
            // dialog was confirmed, even if writing threw.
            bool isSave = false;
            var saveFileDialog = new SaveFileDialog()
            {
                Filter = "Excel CSV 文件 (*.CSV)|*.CSV",
                FileName = DateTime.Now.ToString("yyyyMMddHHmmssfff"),
                FilterIndex = 0,
                RestoreDirectory = false,
                CreatePrompt = false,
                Title = "保存为CSV文件",
            };
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                string delimiter = ",";
                Stream myStream = saveFileDialog.OpenFile();
                StreamWriter sWriter = new StreamWriter(myStream, Encoding.GetEncoding(0));
                try
                {
                    //初始化列

                    string strHeader = outPutHeader(dgv, delimiter);
                    sWriter.WriteLine(strHeader);

                    //初始化行
                    sWriter.WriteLine(strRowValue);

                    sWriter.Close();
                    myStream.Close();

                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                }
                finally
                {
                    isSave = true;
                    sWriter.Close();
                    myStream.Close();

                }
            }
            return isSave;
        }

        /// <summary>
        /// 绑定导出文件头
        /// </summary>
        /// <param name="dgv"></param>
        /// <param name="delimiter"></param>
        /// <returns></returns>
        private static string outPutHeader(DataGridView dgv, string delimiter)
        {
            // Example: visible columns "Id" and "Name", a hidden "Note" and a visible "Key" tagged
            // "DisVisible" give "Id,Name,".
            string strHeader = "";
            for (int i = 0; i < dgv.Columns.Count; i++)
            {
                if (dgv.Columns[i].Visible)
                {
                    // The tag check only runs for visible columns, matching toGetColumnName so the
                    // header lines up with the row values.
                    if (dgv.Columns[i].Tag != null && dgv.Columns[i].Tag.ToString() == "DisVisible")
                    {
                        continue;
                    }
                    strHeader += dgv.Columns[i].HeaderText + delimiter;
                }
            }
            return strHeader;
        }



        /// <summary>
        /// 导出文件到CSV方法
        /// </summary>
        /// <param name="dgv">DataGridView</param>
        /// <param name="strRowValue">DataGridView对应数据行</param>
        /// <returns></returns>
        public static int DataGridViewToCSV_Int(DataGridView dgv, string strRowValue)
        {
            // Returns 1 when the dialog was confirmed (also after a caught write error) and 2 when
            // it was cancelled; the initial 0 is not returned once ShowDialog completes.
            int isChoose = 0;
            var saveFileDialog = new SaveFileDialog()
            {
                Filter = "Excel CSV File (*.CSV|*.CSV",
                FileName = DateTime.Now.ToString("yyyyMMddHHmmssfff"),
                FilterIndex = 0,
                RestoreDirectory = false,
                CreatePrompt = false,
                Title = "Save as CSV File",
            };
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                Stream myStream = saveFileDialog.OpenFile();
                StreamWriter sWriter = new StreamWriter(myStream, Encoding.GetEncoding(0));
                try
                {
                    //初始化列
                    string strHeader = outPutHeader(dgv, delimiter);
                    sWriter.WriteLine(strHeader);

                    //初始化行
                    sWriter.WriteLine(strRowValue);

                    sWriter.Close();
                    myStream.Close();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                }
                finally
                {
                    isChoose = 1;
                    sWriter.Close();
                    myStream.Close();
                }
            }
            else
            {
                isChoose = 2;
            }
            return isChoose;
        }

        /// <summary>
        /// 把DataGridView转换成字符串
        /// </summary>
        /// <param name="dgv"></param>
        /// <returns></returns>
        public static string DgvToString(DataGridView dgv)
        {
            // DataGridView.Rows.Count includes the new-row placeholder when the grid allows adding
            // rows, which then yields an extra line of empty fields.
            int count = dgv.Rows.Count;
            List<int> DgvList = new List<int>();

            string str = "";
            // Column indices come from the same filter as outPutHeader, so field order matches the
            // header.
            DgvList = toGetColumnName(dgv);
            {

                if (DgvList.Count > 0)
                {
                    for (int i = 0; i < count; i++)
                    {
                        for (int j = 0; j < DgvList.Count; j++)
                        {
                            if (dgv.Columns[DgvList[j]].Visible)
                            {

                                object tempValue = dgv.Rows[i].Cells[DgvList[j]].Value;

                                tempValue = tempValue ?? "";

                                string tempStr = tempValue.ToString();

                                // EditedFormattedValue gives the text as the grid displays it, not
                                // the raw Value. Values are not quoted or escaped, so a comma
                                // inside a value adds a column. Example: cells 5 and "ab" give
                                // "5,ab,".
                                str += string.Format("{0}{1}", dgv.Rows[i].Cells[DgvList[j]].EditedFormattedValue, delimiter);
                            }
                        }
                        // Every row ends with "\r\n", including the last.
                        str += "\r\n";
                    }

                }
            }

            return str;
        }
        /// <summary>
        /// 获取最终需要导出的列名
        /// </summary>
        /// <param name="dgv"></param>
        /// <returns></returns>
        private static List<int> toGetColumnName(DataGridView dgv)
        {
            List<int> DgvList = new List<int>();
            // Columns are taken in Columns index order, not DisplayIndex order, so reordering
            // columns on screen does not change the export order.
            for (int i = 0; i < dgv.Columns.Count; i++)
            {

                // A "DisVisible" tag excludes a column even when it is visible.
                if (dgv.Columns[i].Tag != null && dgv.Columns[i].Tag.ToString() == "DisVisible")
                {
                    continue;
                }
                else
                {
                    if (dgv.Columns[i].Visible)
                        DgvList.Add(i);
                }
            }

            return DgvList;
        }
        /// <summary>
        /// 把Datatable转换成字符串
        /// </summary>
        /// <param name="table">Datatable表</param>
        /// <param name="dgv"></param>
        /// <returns></returns>
        public static string DtToString(DataTable table, DataGridView dgv)
        {

            List<int> DgvList = new List<int>();

            string str = "";
            try
            {
                DgvList = toGetColumnName(dgv);
                if (DgvList.Count > 0)
                {
                    // The loop count comes from the table, but cell values come from dgv.Rows[i].
                    // Grid row i must therefore match table row i; if the table has more rows, the
                    // index error is caught below.
                    int count = table.Rows.Count;
                    for (int i = 0; i < count; i++)
                    {
                        string strtype = "";
                        for (int j = 0; j < DgvList.Count; j++)
                        {
                            // A null cell becomes an empty field.
                            var temp = dgv.Rows[i].Cells[DgvList[j]].Value;

                            //把筛选条件当Keu替换传出来的值
                            strtype = temp != null ? temp.ToString() : "";

                            DataGridViewColumn tempDgv = dgv.Columns[DgvList[j]];
                            DataGridViewComboBoxColumn comboDgv = tempDgv as DataGridViewComboBoxColumn;
                            if (comboDgv != null)
                            {
                                // Only combo-box columns with a non-empty Tag get their code
                                // swapped for the CN text of a matching entry.
                                string sqlTag = string.Format("{0}", comboDgv.Tag);
                                if (!string.IsNullOrEmpty(sqlTag))
                                {
                                    // The Tag text is passed to DuiHelperSetting.GetDataType, and
                                    // the returned list is searched for an entry whose Key equals
                                    // the cell text.
                                    List<ModelSetting> typeList = DuiHelperSetting.GetDataType(sqlTag);

                                    // If no entry has this Key, the code itself is exported.
                                    strtype = typeList.Find(o => o.Key == strtype) is ModelSetting found ? found.CN : strtype;
                                }
                            }

                            // A byte[] cell's ToString is its type name, so this comparison finds
                            // binary values. The bytes are then read from the table using the grid
                            // column index, which assumes both share column positions.
                            if (strtype == "System.Byte[]")
                            {
                                byte[] Bytetemp = (byte[])table.Rows[i][DgvList[j]];
                                // BitConverter.ToString writes hyphen-separated hex pairs; bytes
                                // 0x0A and 0xFF give "0A-FF".
                                string Bytestr = BitConverter.ToString(Bytetemp);
                                str += Bytestr + delimiter;
                            }
                            else
                            {
                                str += strtype + delimiter;
                            }
                        }
                        str += "\r\n";
                    }
                }
            }
            catch (Exception ex)
            {

                // Any error is logged and not rethrown, so the caller gets the rows built before
                // the failure.
                DuiHelperLog.WriteErrorLog(ex, LogType.System_Logs, 1);
            }



            return str;
        }
    }
}
