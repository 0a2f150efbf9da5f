/*
 * MainForm implements the IApplication host contract by handing its own controls (the form itself,
 * a menu item, combo boxes, the serial port, a panel and labels) to callers as plain objects, and
 * by running UI updates on the UI thread. It also handles a table of device parameters. A file
 * import fills the SQLite store and dataGridView2, and a hex string held in sAllData is decoded
 * into per-row values. A correction value is written over serialPort1 on a worker thread. The form
 * fields result, RowIndex, sAllData, iSetPrmIndex, sSetData and workThread carry data between
 * these steps. BtnsetCorrection_Click stores the inputs and opens the port, then starts
 * setCorrection on workThread, which calls setDataA and then correctThreading to show the result
 * and reset the button.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using Renrano.Core.Interface;
using Renrano.DuiHelpers;
using Renrano.ForWinform;
using Renrano.SQLite;





namespace ShineBus
{
    public partial class MainForm : Form, IApplication
    {
        #region IApplication接口定义
        /// <summary>
        /// 设置或获取程序固件版本
        /// </summary>
        public string FirmwareVersion
        {
            // Each read copies the backing field into Model.Tor.Default, so the shared model
            // matches the field even if the field changed without going through the setter.
            get { Model.Tor.Default.FirmwareVersion = firmwareVersion; return firmwareVersion; }
            // The field and Model.Tor.Default are updated together, so both report the same
            // version right away.
            set { firmwareVersion = value; Model.Tor.Default.FirmwareVersion=firmwareVersion; }
        }

        public bool IsCloseed { get; set; }

        /// <summary>
        /// 获取主窗口
        /// </summary>
        public object MainWin
        {
            get
            {
                // Returns the form instance itself, typed as object so callers do not depend on
                // WinForms types.
                return this;
            }
        }

        /// <summary>
        /// 获取主窗口工具条
        /// </summary>
        public object MainWinToolBar
        {
            get
            {
                return tsm_SysSetting;
            }
        }
        /// <summary>
        /// 获取主窗口串口波特率选择框
        /// </summary>
        public object SerialPortBoudRate
        {
            get
            {
                return comboBox2;
            }
        }
        public object SerialPortName => cbPortName;

        /// <summary>
        /// 获取主窗口串口对象
        /// </summary>
        public object SerialPortObj
        {
            get
            {
                // This is the same serialPort1 that BtnsetCorrection_Click opens and that
                // setCorrection and the Stop branch close.
                return serialPort1;
            }
        }

        /// <summary>
        /// 获取主窗口状态条
        /// </summary>
        public object MainWinExperStateBar
        {
            get
            {
                return toolStripMenuItem4;
            }
        }

        /// <summary>
        /// 获取主窗口电池管理界面
        /// </summary>
        public object MainWinBDCPanel
        {
            get
            {
                // The panel is built lazily on the first read. tabControl1 is moved into it and
                // docked to fill, and every later read returns that same panel. Adding tabControl1
                // to the new panel's Controls takes it out of its previous parent.
                if (Panel_BDC == null)
                {
                    Panel_BDC = new Panel();
                    Panel_BDC.Controls.Add(tabControl1);
                    tabControl1.Dock = DockStyle.Fill;
                }
                return Panel_BDC;

            }
        }
        /// <summary>
        /// 获取主窗口信息状态栏
        /// </summary>
        public object MainWinStatusBar
        {
            get
            {
                return lb_StatusInformatBlock;
            }
        }

        public void AddMenu(string name, string title)
        {
        }
        public void AddMenuItem(string menuName, string title, string typefullname)
        {
        }

        /// <summary>
        /// 在界面线程执行对窗口的更新、渲染等操作
        /// </summary>
        /// <param name="action"></param>
        public void OnUpdateUI(Action action)
        {
            // An exception thrown by the action or by Invoke is written to the UI error log and
            // not passed back to the caller.
            try
            {
                // A null action is ignored.
                if (action != null)
                {
                    // When called from a worker thread, this waits until the window handle exists,
                    // because Invoke needs one. It gives up and returns if the form starts
                    // disposing or is disposed while waiting.
                    if (this.InvokeRequired)
                    {
                        while (!this.IsHandleCreated)
                        {
                            if (this.Disposing || this.IsDisposed)
                                return;
                        }
                        // Invoke blocks the calling thread until the action has finished on the UI
                        // thread.
                        this.Invoke(action);
                    }
                    else
                    {
                        this.Invoke(action);
                    }
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.UI, 1);

            }

        }
        public void AddCommunicationLog(string sql)
        {
        }

        #endregion

        #region IComponent接口定义
        public object OnShowMenu(string typefullname, string controlname,bool isShow)
        {
            // Always returns null.
            return null;
        }

        public void ShowDockPaneItem(string typefullname, string controlname, bool isshow = false,int start=0,int index=0)
        {
        }

        public void ShowDock(string typefullname, string controlname, bool isshow = false)
        {
        }
        #endregion





        /// <summary>
        /// After a single parameter write, this keeps row RowIndex of dataGridView2 consistent with
        /// the outcome held in result. When the call comes from another thread, it re-runs itself
        /// on the UI thread through the setText delegate.
        /// </summary>
        private void showdtgv2()
        {

            if (dataGridView2.InvokeRequired)
            {
                var d = new setText(showdtgv2);
                this.Invoke(d);
            }
            else
            {
                try
                {

                    // On the success text, column 9 (the entered value) is copied into column 8,
                    // so the grid shows the new value as current. On any other result, column 9 is
                    // reset from column 8, which discards the rejected entry.
                    if ((result == "成功！"))
                    {
                        dataGridView2.Rows[RowIndex].Cells[8].Value = dataGridView2.Rows[RowIndex].Cells[9].Value;
                    }
                    else
                    {
                        dataGridView2.Rows[RowIndex].Cells[9].Value = dataGridView2.Rows[RowIndex].Cells[8].Value;
                    }
                }
                catch (Exception ex)
                {
                    // For example, a RowIndex outside the grid's rows throws
                    // ArgumentOutOfRangeException, which is logged here.
                    DuiHelperLog.WriteErrorLog(ex, LogType.UI, 1);

                }



            }
        }
        /// <summary>
        /// Decodes the register dump in sAllData into one display value per grid row and saves all
        /// the values through DBHelper. It runs on the UI thread, re-invoking itself when called
        /// from elsewhere.
        /// </summary>
        private void showReaddtgv2()
        {

            if (dataGridView2.InvokeRequired)
            {
                var d = new setText(showReaddtgv2);
                this.Invoke(d);
            }
            else
            {
                // Decoding happens only when sAllData is non-empty and exactly iAdressCnt * 500
                // characters long. Otherwise every row shows the text "null". Each register takes
                // four hex characters, so register a starts at character 4 * a.
                if (sAllData != null&&sAllData!=""&&((sAllData.Length == iAdressCnt * 500)))
                {
                    // arr gathers the text for every row so the database update can receive all
                    // the values at once.
                    string[] arr = new string[RowCnt];
                    for (int j = 0; j < RowCnt; j++)
                    {
                        // Columns 3 to 6 of each row give the address, type, scale and offset.
                        // They are parsed into shared form fields that are overwritten on every
                        // row.
                        sAdress = dataGridView2.Rows[j].Cells[3].Value.ToString();
                        sType = dataGridView2.Rows[j].Cells[4].Value.ToString();
                        sScale = dataGridView2.Rows[j].Cells[5].Value.ToString();
                        sOffset = dataGridView2.Rows[j].Cells[6].Value.ToString();
                        dScale = Convert.ToDouble(sScale);
                        iOffset = Convert.ToInt32(sOffset);
                        addressSet = Convert.ToInt32(sAdress);
                        // int16 reads the high byte and then the low byte, big-endian, and wraps
                        // values of 0x8000 or more to negative. For example, "FF38" gives 65336,
                        // which becomes -200, and with scale 0.1 and offset 0 the shown value is
                        // -20.
                        if (sType == "int16")
                        {
                            int iData1 = Convert.ToInt32(sAllData.Substring(4 * addressSet, 2), 16);
                            int iData2 = Convert.ToInt32(sAllData.Substring(4 * addressSet + 2, 2), 16);
                            int idata = iData1 * 256 + iData2;
                            if (idata >= 0x8000)
                            {
                                idata = idata - 0x10000;
                            }
                            arr[j] = (Convert.ToDouble(idata) * dScale + iOffset).ToString();
                        }
                        else if (sType == "uint16")
                        {
                            // Same byte order as int16, but with no sign wrap. "FF38" gives 65336.
                            int iData1 = Convert.ToInt32(sAllData.Substring(4 * addressSet, 2), 16);
                            int iData2 = Convert.ToInt32(sAllData.Substring(4 * addressSet + 2, 2), 16);
                            int idata = iData1 * 256 + iData2;
                            arr[j] = (Convert.ToDouble(idata) * dScale + iOffset).ToString();

                        }
                        else if (sType == "int32")
                        {
                            // int32 joins two consecutive registers, with the first as the high
                            // word. The product idata1 * 65536 is an int, so with default
                            // unchecked arithmetic a high word of 0x8000 or more wraps negative
                            // and gives the signed reading. For example, "FFFFFFFE" gives -2 and
                            // "00010002" gives 65538.
                            int iData11 = Convert.ToInt32(sAllData.Substring(4 * addressSet, 2), 16);
                            int iData12 = Convert.ToInt32(sAllData.Substring(4 * addressSet + 2, 2), 16);
                            int idata1 = iData11 * 256 + iData12;

                            int iData13 = Convert.ToInt32(sAllData.Substring(4 * addressSet + 4, 2), 16);
                            int iData14 = Convert.ToInt32(sAllData.Substring(4 * addressSet + 6, 2), 16);
                            int idata2 = iData13 * 256 + iData14;
                            Int64 idata = Convert.ToInt64(idata1 * 65536 + idata2);
                            arr[j] = (Convert.ToDouble(idata) * dScale + iOffset).ToString();
                        }
                        else if (sType == "uint32")
                        {
                            int iData21 = Convert.ToInt32(sAllData.Substring(4 * addressSet, 2), 16);
                            int iData22 = Convert.ToInt32(sAllData.Substring(4 * addressSet + 2, 2), 16);
                            int idata1 = iData21 * 256 + iData22;

                            int iData23 = Convert.ToInt32(sAllData.Substring(4 * addressSet + 4, 2), 16);
                            int iData24 = Convert.ToInt32(sAllData.Substring(4 * addressSet + 6, 2), 16);
                            int idata2 = iData23 * 256 + iData24;

                            // The 65536L literal makes the product a long, so the value stays
                            // unsigned. "FFFFFFFE" gives 4294967294.
                            long idata = idata1 * 65536L + idata2;
                            arr[j] = (Convert.ToDouble(idata) * dScale + iOffset).ToString();
                        }
                        // int8 uses only the low byte at characters 4a+2 and 4a+3, and ignores the
                        // high byte. Values of 0x80 or more become negative, so "00F6" gives 246,
                        // which becomes -10.
                        if (sType == "int8")
                        {
                            int iData1 = 0x00;
                            int iData2 = Convert.ToInt32(sAllData.Substring(4 * addressSet + 2, 2), 16);
                            int idata = iData1 * 256 + iData2;
                            if (idata >= 0x80)
                            {
                                idata = idata - 0x100;
                            }
                            arr[j] = (Convert.ToDouble(idata) * dScale + iOffset).ToString();
                        }
                        // uint8 also takes only the low byte, so "12F6" gives 246.
                        if (sType == "uint8")
                        {
                            int iData1 = 0x00;
                            int iData2 = Convert.ToInt32(sAllData.Substring(4 * addressSet + 2, 2), 16);
                            int idata = iData1 * 256 + iData2;
                            arr[j] = (Convert.ToDouble(idata) * dScale + iOffset).ToString();

                        }
                        else if (sType == "bool")
                        {

                            // A bool row turns the whole register into a 16-character binary
                            // string. test[i] is bit i counted from the least significant end. The
                            // offset column is used as a bit index from 0 to 15 instead of being
                            // added. For 0x0005 ("0000000000000101"), bit 0 is 1, bit 1 is 0 and
                            // bit 2 is 1.
                            int iData1 = Convert.ToInt32(sAllData.Substring(4 * addressSet, 2), 16);
                            int iData2 = Convert.ToInt32(sAllData.Substring(4 * addressSet + 2, 2), 16);
                            int idata = iData1 * 256 + iData2;
                            string strtxt = Convert.ToString(idata, 2).PadLeft(16, '0');
                            string[] test = new string[16];
                            int[] m_value = new int[16];
                            for (int i = 0; i < 16; i++)
                            {
                                test[i] = strtxt.Substring(15 - i, 1);
                                m_value[i] = Convert.ToInt32(test[i]);
                            }
                            int x = iOffset;
                            arr[j] = (m_value[x]).ToString();
                        }
                        // This runs only on the last row, when arr holds every row's value, so the
                        // database is updated once per decode.
                        if (j == RowCnt - 1)
                        {
                            DBHelper dba = new DBHelper();
                            int r = dba.updateValueToSqlprm(arr);
                        }
                        // Column 8 receives the decoded text for this row.
                        dataGridView2.Rows[j].Cells[8].Value = arr[j];
                    }
                }
                else
                {
                    for (int i = 0; i < RowCnt; i++)
                    {
                        dataGridView2.Rows[i].Cells[8].Value = "null";
                    }
                }
            }
        }
        /// <summary>
        /// Imports a parameter table from the file the user picks. After GetDataTable1(path) runs,
        /// this reads the loaded rows from dt01, stores them in the SQLite parameter table and
        /// binds them to dataGridView2.
        /// </summary>
        private void ExcelToDatatable_Click(object sender, EventArgs e)
        {
            try
            {
                DBHelper sqlitedb = new DBHelper();
                OpenFileDialog file = new OpenFileDialog();
                if (file.ShowDialog() == DialogResult.OK)
                {
                    string path = file.FileName;
                    GetDataTable1(path);
                    if (dt01.Rows.Count > 0)
                    {
                        // The stored parameter table is cleared only once the chosen file has
                        // rows, so a cancelled dialog or an empty file keeps it.
                        sqlitedb.deleteSqlprm();
                        DataRow dtrb06 = null;
                        for (int i = 0; i < dt01.Rows.Count; i++)
                        {
                            string[] arr = new string[8];
                            // Every column except the last is copied into an 8-slot array. A table
                            // with more than nine columns throws IndexOutOfRangeException, which
                            // the catch below logs.
                            for (int j = 0; j < dt01.Columns.Count - 1; j++)
                            {
                                arr[j] = dt01.Rows[i][j].ToString();

                            }
                            // Rows whose first cell is empty are skipped. For the rest, an update
                            // is tried first, and the row is inserted only when updateToSqlprm
                            // reports zero affected rows.
                            if (dt01.Rows[i][0] != null && dt01.Rows[i][0].ToString() != "")
                            {
                                int n = sqlitedb.updateToSqlprm(arr);
                                if (n == 0)
                                {
                                    dtrb06 = dt01.Rows[i];
                                    sqlitedb.insertToSqlprm(dtrb06);
                                }
                            }
                        }
                        // dt2 is the same table object as dt01, so the added "设置值" column is part
                        // of dt01 too.
                        DataTable dt2 = dt01;
                        dt2.Columns.Add(new DataColumn("设置值", typeof(string)));
                        dataGridView2.DataSource = dt2;


                        // Every cell outside the last two columns is made read-only. This leaves
                        // the last two columns, including the newly added "设置值" column, editable.
                        for (int i = 0; i < dataGridView2.ColumnCount - 2; i++)
                        {
                            for (int j = 0; j < dataGridView2.RowCount; j++)
                                dataGridView2.Rows[j].Cells[i].ReadOnly = true;
                        }
                    }
                    else
                    {
                        MessageBox.Show("没有数据！");
                    }
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.UI, 1);

            }
            
        }
        /// <summary>
        /// Switches to panel31. The confirmation box appears only when panelNeedAsk returns true,
        /// because &amp;&amp; binds tighter than || and short-circuits. Without that check, the
        /// switch happens directly.
        /// </summary>
        private void Btn_Customparam_Click(Object sender, EventArgs e)
        {
            SetBtnStyleX(button_ParameterOrder);

            bool isAsk = this.panelNeedAsk();

            if (isAsk && MessageBox.Show(sTipsJump, sTipsTitle, MessageBoxButtons.YesNo) == DialogResult.Yes || !isAsk)
            {
                this.initializeButton();
                this.setPanelVisible(this.panel31);
            }
        }
        /// <summary>
        /// The button text toggles between a start label and a stop label, and both the Chinese and
        /// English labels are recognised.
        /// </summary>
        private void BtnsetCorrection_Click(object sender, EventArgs e)
        {
            try
            {
                if (BtnsetCorrection.Text == "设置" || BtnsetCorrection.Text == "Set")
                {
                    // The combo index and the text box value are copied into fields before the
                    // worker starts, so setCorrection reads these fields instead of touching
                    // controls from another thread.
                    iSetPrmIndex = comboBox22.SelectedIndex;
                    sSetData = textBox68.Text;
                    bRead = false;
                    ResetToDefaultSettings();
                    OpenSelectedPort();
                    ThreadStart threadStart = null;
                    // setCorrection runs on workThread so the serial exchange does not block the
                    // UI thread.
                    threadStart = new ThreadStart(setCorrection);
                    workThread = new Thread(threadStart);
                    workThread.Start();
                    if (BtnsetCorrection.Text == "设置")
                    {
                        BtnsetCorrection.Text = "停止";
                    }
                    else
                    {
                        BtnsetCorrection.Text = "Stop";
                    }
                }
                else
                {
                    if (BtnsetCorrection.Text == "停止")
                    {
                        BtnsetCorrection.Text = "设置";
                    }
                    else
                    {
                        BtnsetCorrection.Text = "Set";
                    }
                    // Stopping ends the worker and then closes the port.
                    workThread.Abort();
                    serialPort1.Close();
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.UI, 1);

            }


        }
        /// <summary>
        /// Runs on workThread. result is cleared first so the label does not show a previous run's
        /// outcome. Nothing is sent or shown unless serialPort1 is open.
        /// </summary>
        void setCorrection()
        {
            result = "";
            if (serialPort1.IsOpen)
            {
                string strdevicead = Model.CommonHelper.DeviceAdd;
                // Combo indexes 0 to 21 each choose a register number that is passed to setDataA
                // together with 10. Any other index sends nothing, but correctThreading still runs
                // and shows the empty result.
                switch (iSetPrmIndex)
                {
                    case 0:
                        setDataA(4099, 10);
                        break;
                    case 1:
                        setDataA(4103, 10);
                        break;
                    case 2:
                        setDataA(4113, 10);
                        break;
                    case 3:
                        setDataA(4117, 10);
                        break;
                    case 4:
                        setDataA(4121, 10);
                        break;
                    case 5:
                        setDataA(4131, 10);
                        break;
                    case 6:
                        setDataA(4135, 10);
                        break;
                    case 7:
                        setDataA(4145, 10);
                        break;
                    case 8:
                        setDataA(4100, 10);
                        break;
                    case 9:
                        setDataA(4104, 10);
                        break;
                    case 10:
                        setDataA(4114, 10);
                        break;
                    case 11:
                        setDataA(4118, 10);
                        break;
                    case 12:
                        setDataA(4128, 10);
                        break;
                    case 13:
                        setDataA(4132, 10);
                        break;
                    case 14:
                        setDataA(4136, 10);
                        break;
                    case 15:
                        setDataA(4146, 10);
                        break;
                    case 16:
                        setDataA(4152, 10);
                        break;
                    case 17:
                        setDataA(4162, 10);
                        break;
                    case 18:
                        setDataA(4166, 10);
                        break;
                    case 19:
                        setDataA(4153, 10);
                        break;
                    case 20:
                        setDataA(4163, 10);
                        break;
                    case 21:
                        setDataA(4167, 10);
                        break;
                    default:
                        break;

                }
                // correctThreading displays whatever result holds after setDataA returns, and the
                // port is closed only after that.
                correctThreading();
                if (serialPort1.IsOpen)
                {
                    serialPort1.Close();
                    workThread.Abort();
                }
            }
        }
        /// <summary>
        /// Shows the outcome of a correction write in label551 and puts the button back to its
        /// start label. It marshals itself onto the UI thread through label551.
        /// </summary>
        public void correctThreading()
        {

            if (label551.InvokeRequired)
            {
                var d = new setText(correctThreading);
                this.Invoke(d);
            }
            else
            {

                // When label154 shows anything other than "备注：", the known Chinese result texts
                // are replaced with English ones, and any other text passes through unchanged.
                if (label154.Text != "备注：")
                {
                    if ((result == "成功！"))
                    {
                        result = "OK";
                    }
                    if ((result == "设置成功！"))
                    {
                        result = "Set successfully";
                    }
                    if ((result == "设置失败！"))
                    {
                        result = "Setup failed";
                    }
                }
                label551.Text = result;
                // The button is reset to the Chinese label only if it showed the Chinese stop
                // label, and to "Set" in every other case.
                if (BtnsetCorrection.Text == "停止")
                {
                    BtnsetCorrection.Text = "设置";
                }
                else
                {
                    BtnsetCorrection.Text = "Set";
                }
            }
        }
       
        #region 程序关闭时执行
        /// <summary>
        /// Appends one line with the local time in the current culture's format to exit_log.txt on
        /// the user's desktop. The StreamWriter creates the file if it does not exist.
        /// </summary>
        private void LogExitTime()
        {
            string logFilePath = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.Desktop),
                "exit_log.txt"
            );

            using (StreamWriter sw = new StreamWriter(logFilePath, true)) // true表示追加到文件末尾
            {
                sw.WriteLine($"程序正常退出时间: {DateTime.Now}");
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // The designer's components container is disposed only on an explicit dispose, not
            // when called from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            base.Dispose(disposing);
        }
        
    }
}
