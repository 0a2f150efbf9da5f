/*
 * Drives the Modbus test page, the safety-parameter page and several settings handlers of the main
 * window. ModbusTestSendProcess picks the target device addresses, sends a request for each
 * through modbusSendModebusTest, waits, and reads the reply as hex text from sRecvDataText. It
 * turns that reply into the shared resultText and resultData fields and passes the raw bytes to
 * modbusWriteShow, which writes them to the UI thread. The serial-port handlers push the port and
 * baud rate to ShinebusHelperMainUI. The safety menu rebuilds one embedded FrmSaveParaSetting, and
 * the inverter switch writes a register from a background task. serialPort1, workThread,
 * frmSaveParaSetting and the two result strings are shared by all of these paths.
 */
using ShineBus.Common;
using ShineBus.Frm;
using ShineBus.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Resources;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using Renrano.Component.Cls;
using Renrano.Core.Interface;
using Renrano.DuiHelpers;

using Core = Renrano.Core;

using Renrano.Shinebus.Helper;
using Renrano.Component;
using Renrano.Core;
using SampleNet;


using ShineBus.UI;

namespace ShineBus
{
    public partial class MainForm :System.Windows.Forms.Form, IApplication
    {
        #region 发送 modbus 报文
        /// <summary>
        /// Reads its inputs from form fields (sFuncCode, sAddr, sLength, bContinue, devicePeriod,
        /// isOpenMultiStr) instead of parameters. Any parse or substring exception ends the whole
        /// run in the catch at the bottom, which only logs it.
        /// </summary>
        private void ModbusTestSendProcess()
        {
            try
            {
                // sendCount starts at 1 because it is printed before it is incremented at the end
                // of each pass. errorCount grows only for null or too-short replies, not for
                // replies that carry an error status.
                int sendCount = 1; //发送次数
                int errorCount = 0; //发送错误数
                resultText = "";
                resultData = "";

                // period is used only as the wait in the single-request branch; the repeating
                // branch waits CommonHelper.IntervalSend instead.
                int period = Convert.ToInt32(devicePeriod);
                string deviceId = CommonHelper.DeviceAdd;

                //支持多机种
                List<string> ListDevice = new List<string>();



                // The flag is compared as the text "True". In multi-device mode every key whose
                // DicCheck value is true is added, in the dictionary's order; otherwise only the
                // current CommonHelper.DeviceAdd is used.
                if (isOpenMultiStr == "True")
                {
                    foreach (var item in uC_MultiCbbModbusSend.DicCheck)
                    {
                        if (item.Value == true)
                        {
                            ListDevice.Add(item.Key.ToString());
                        }
                    }

                }
                else ListDevice.Add(CommonHelper.DeviceAdd);

                // With nothing checked the list stays empty, so after this message the loop below
                // runs zero times and nothing is sent.
                if (ListDevice.Count == 0 && isOpenMultiStr == "True") MessageBox.Show("未选中任何机种,请先选中机种!");

                for (int i = 0; i < ListDevice.Count; i++)
                {
                    // A device is skipped without any message when the port is closed at the
                    // moment its turn comes.
                    if (serialPort1.IsOpen)
                    {
                        
                        deviceId = ListDevice[i];

                        // The repeating branch is taken when bContinue is false and the function
                        // code is anything but "6". Every other combination sends exactly one
                        // request per device.
                        if (!bContinue && sFuncCode != "6")
                        {
                            // The repeating branch accepts exactly one device. With several
                            // devices the return happens on the first pass, so no request is sent
                            // at all.
                            if (!(ListDevice.Count == 1))
                            {
                                if (ListDevice.Count == 0) MessageBox.Show("未选中任何机种,请先选中机种!");
                                else MessageBox.Show("当前选中多台机种，请选择1台机种!");
                                return;
                            }


                            // Keeps polling the same request until serialPort1 is closed
                            // elsewhere. Each pass resets resultData, so only the latest reply is
                            // shown.
                            while (serialPort1.IsOpen)
                            {
                                resultData = "";
                                modbusSendModebusTest(deviceId, (byte)Convert.ToInt32(sFuncCode), (short)Convert.ToInt32(sAddr), (short)Convert.ToDouble(sLength));
                                Thread.Sleep(CommonHelper.IntervalSend);
                                // The reply is hex text, two characters per byte. That is why it
                                // is parsed in base 16 below and turned back into bytes for
                                // display.
                                string strResault = sRecvDataText();
                                string originalData = strResault;

                                // More than 6 characters are required because the first 6 (three
                                // bytes) are stripped before the register data is read.
                                if (strResault != null && strResault.Length > 6)
                                {
                                    #region MyRegion
                                    // Characters 2 and 3 are the reply's second byte. A match with
                                    // any of the three listed values sends the reply down the
                                    // error path.
                                    string status = strResault.Substring(2, 2);

                                    //可以清空了
                                    HelperWin.UpdateUI(this, delegate
                                    {
                                        this.richTextBox2.Clear();
                                    });

                                    // The text box is cleared through HelperWin.UpdateUI before
                                    // the new result is built, because this method runs off the UI
                                    // thread.
                                    if (status != "86" && status != "83" && status != "84")
                                    {
                                        //正确返回显示
                                        string data = strResault.Remove(0, 6);

                                        resultText = string.Format("!!--Response OK--!!   Error:{0}  All:{1}\n\n", errorCount, sendCount);
                                        int j = 0; int it = Convert.ToInt32(sAddr);
                                        for (int p = 0; p < Convert.ToInt32(sLength); p++)
                                        {
                                            // Each register is printed as a 5-digit address, a
                                            // colon and a 5-digit decimal value. For example,
                                            // sAddr "0", sLength "2" and data "000A0014" give
                                            // "00000:00010    00001:00020    ". If there is less
                                            // data than sLength groups, Substring throws and the
                                            // catch ends the run.
                                            resultData += it.ToString().PadLeft(5, '0') + ":" + Convert.ToInt32(data.Substring(j, 4), 16).ToString().PadLeft(5, '0') + "    ";
                                            j += 4;
                                            it++;
                                        }
                                        // Passing false makes modbusWriteShow log this as an
                                        // incoming frame and copy resultText plus resultData into
                                        // richTextBox2.
                                        modbusWriteShow(DuiHelperConvert.StrToHexByte(originalData), false);

                                    }
                                    else
                                    {
                                        resultText = string.Format("!!--Response Error--!!   Error:{0}   All:{1}", errorCount, sendCount);
                                        modbusWriteShow(DuiHelperConvert.StrToHexByte(originalData), false);
                                    }
                                    #endregion
                                }
                                else
                                {
                                    errorCount++;
                                    resultText = string.Format("!!--Response Error--!!   Error:{0}   All:{1}", errorCount, sendCount);
                                    modbusWriteShow(DuiHelperConvert.StrToHexByte(originalData), false);
                                }

                                // Counts every pass, whether or not the reply was usable.
                                sendCount++;
                            }
                        }
                        else
                        {
                            // A value with a minus sign is parsed as a signed short. Anything else
                            // is parsed as unsigned and cast, so "65535" is sent as -1 with the
                            // same 16 bits. For function "6" this value is the data to write, as
                            // the Data field below shows.
                            short length = 0;
                            if (sLength.Contains("-")) length = Convert.ToInt16(sLength);
                            else
                            {
                                length = (short)Convert.ToUInt16(sLength);
                            }

                            modbusSendModebusTest(deviceId, (byte)Convert.ToInt32(sFuncCode), (short)Convert.ToInt32(sAddr), length);
                            // Waits the configured device period before reading, so a slow device
                            // can answer within that window.
                            Thread.Sleep(period);
                            string strResault = sRecvDataText();
                            string originalData = strResault;
                            if (strResault != null && strResault.Length > 4)
                            {
                                string status = strResault.Substring(2, 2);

                                //可以清空了
                                HelperWin.UpdateUI(this, delegate
                                {
                                    this.richTextBox2.Clear();
                                });

                                if (status != "86" && status != "83" && status != "84")
                                {
                                    //正确返回显示
                                    string data = strResault.Remove(0, 6);

                                    // Function "6" shows a set confirmation with the device,
                                    // register address and written value instead of a register
                                    // dump.
                                    if (sFuncCode == "6")
                                    {
                                        resultText = "!!--Register Set OK--!!\n\n";
                                        resultData = string.Format("InvAddr:{0}   RegAddr:{1}    Data:{2}", deviceId, sAddr, sLength);
                                        modbusWriteShow(DuiHelperConvert.StrToHexByte(originalData), false);

                                    }
                                    else
                                    {
                                        // The counters are fixed text because this branch sends
                                        // only one request per device.
                                        resultText = "!!--Response OK--!!   Error:0  All:1\n\n"; 
                                        int j = 0; int it = Convert.ToInt32(sAddr);
                                        // A local copy of the address is advanced once per register,
                                        // so sAddr keeps the start address for every device.
                                        for (int p = 0; p < Convert.ToInt32(sLength); p++)
                                        {
                                            resultData += it.ToString().PadLeft(5, '0') + ":" + Convert.ToInt32(data.Substring(j, 4), 16).ToString().PadLeft(5, '0') + "    ";
                                            j += 4;
                                            it++;
                                        }
                                        modbusWriteShow(DuiHelperConvert.StrToHexByte(originalData), false);
                                    }
                                }
                                else
                                {

                                    // An error status with function "6" reports a set failure
                                    // together with the attempted address and value.
                                    if (sFuncCode == "6")
                                    {
                                        resultText = "!!--Response or Set Error-!!\n\n";
                                        resultData = string.Format("InvAddr:{0}   RegAddr:{1}    Data:{2}", deviceId, sAddr, sLength);
                                        modbusWriteShow(DuiHelperConvert.StrToHexByte(originalData), false);

                                    }
                                    else
                                    {
                                        resultText = "!!--Response Error--!!   Error:1   All:1";
                                        modbusWriteShow(DuiHelperConvert.StrToHexByte(originalData), false);
                                    }

                                }
                            }
                            else
                            {
                                // A missing or short reply is reported the same way as an error
                                // status. The raw text is still passed on for logging.
                                if (sFuncCode == "6")
                                {
                                    resultText = "!!--Response or Set Error-!!\n\n";
                                    resultData = string.Format("InvAddr:{0}   RegAddr:{1}    Data:{2}", deviceId, sAddr, sLength);
                                    modbusWriteShow(DuiHelperConvert.StrToHexByte(originalData), false);
                                }
                                else
                                {
                                    resultText = "!!--Response Error--!!   Error:1   All:1";
                                    modbusWriteShow(DuiHelperConvert.StrToHexByte(originalData), false);
                                }
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a bad number in the input fields, is logged and ends the
                // run with no message to the user.
                DuiHelperLog.WriteErrorLog(ex);
            }
        }

		/// <summary>
		/// Posts to the UI thread through HelperWin.UpdateUI, so worker threads can call it. With
		/// send true the bytes are appended as an outgoing frame with an HH:mm:ss:fff time and
		/// space-separated hex.
		/// </summary>
		public void modbusWriteShow(byte[] bufferstr,bool send)
        {
             HelperWin.UpdateUI(this, delegate
                 {
                     if (send)
                     {
                         txtDataReceived.AppendText(
                    "[下行报文] [" + DateTime.Now.ToString("HH:mm:ss:fff") + "] : " + HelperConvert.BytesToHexStringSplitByChar(bufferstr, " ") +
                    "\r\n");
                     }
                     else
                     {
                         // An incoming frame is written only when the recvData field is non-empty.
                         // In that case richTextBox2 is also replaced by resultText followed by
                         // resultData, as they stand when the delegate runs.
                         if (!string.IsNullOrEmpty(recvData))
                         {
                             txtDataReceived.AppendText(
                        "[上行报文] [" + DateTime.Now.ToString("HH:mm:ss:fff") + "] : " + HelperConvert.BytesToHexStringSplitByChar(bufferstr, " ") +
                        "\r\n");
                             this.richTextBox2.Text = "";
                             this.richTextBox2.Text = resultText;
                             this.richTextBox2.Text += resultData;
                         }
                         
                     }
                  
                 });
        }

        /// <summary>
        /// Delegate type used by modbusReadShow to re-invoke itself on the UI thread.
        /// </summary>
        delegate void setText();
        public void modbusReadShow()
        {

            // Off the UI thread the method calls itself again through the blocking Invoke, so the
            // caller waits until the text is set.
            if (this.richTextBox2.InvokeRequired)
            {
                setText fh = new setText(modbusReadShow);
                this.Invoke(fh);
            }
            else
            {
                // The text is updated only while the Modbus test button is the selected page;
                // otherwise the call has no effect.
                if(ShinebusHelperMainUI.CurrentSelectedBtnName == "buttonModbusTest")
                {
                    this.richTextBox2.Text = resultText;
                    this.richTextBox2.Text = "";
                    this.richTextBox2.Text = resultText;
                    this.richTextBox2.Text += resultData;
                }
              
            }
        }
        #endregion

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            TabControl tab = sender as TabControl;
            if (tab != null)
            {

            }
        }

        /// <summary>
        /// An index of -1 (no selection) is ignored. Both index 0 and index 1 give address "01",
        /// but only index 0 hides the multi-device panels.
        /// </summary>
        private void combobox_slave_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (combobox_slave.SelectedIndex == -1) return;
            else combobox_slaveSelectedIndex = combobox_slave.SelectedIndex;

            if (combobox_slave.SelectedIndex != 0)
            {
                SetMultiMachinePanelVis(true);
                // The address is "0" followed by the index, so index 3 gives "03" and index 12
                // gives "012". Listeners get the raw index.
                CommonHelper.DeviceAdd = string.Format("0{0}", combobox_slave.SelectedIndex);
                CommonHelper.OnchangeMultipleDeviceId?.Invoke(combobox_slave.SelectedIndex);
            }
            else
            {
                // Index 0 notifies listeners with device 1 and resets the stored index to 0.
                CommonHelper.OnchangeMultipleDeviceId?.Invoke(1);
                CommonHelper.DeviceAdd = "01";
                combobox_slaveSelectedIndex = 0;
                SetMultiMachinePanelVis(false);
            }

            
        }

        /// <summary>
        /// Shows or hides the three multi-device controls together.
        /// </summary>
        private void SetMultiMachinePanelVis(bool val)
        {
            this.groupBox34.Visible = val;
            this.pl_pv1.Visible = val;
            this.pl_pv2.Visible = val;
        }

        /// <summary>
        /// The two lists are paired by position, so checkBox86 pairs with checkBox104, and so on up
        /// to checkBox94 and checkBox112. Checking a box unchecks its partner; unchecking does
        /// nothing.
        /// </summary>
        private void checkBox111_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox checkb = sender as CheckBox;
            //左边
            List<CheckBox> listCheckboxPower = new List<CheckBox>() { checkBox86, checkBox87, checkBox88, checkBox89, checkBox90, checkBox91, checkBox92, checkBox93, checkBox94 };
            List<CheckBox> listCheckboxRelate = new List<CheckBox>() { checkBox104, checkBox105, checkBox106, checkBox107, checkBox108, checkBox109, checkBox110, checkBox111, checkBox112 };

            // Boxes are matched by Name. When the partner is unchecked here and is wired to this
            // handler too, the nested call stops at these checks because Checked is false.
            if (listCheckboxPower.Contains(checkb) && checkb.Checked == true)
            {
                for (int i = 0; i < listCheckboxPower.Count; i++)
                {
                    if (listCheckboxPower[i].Name == checkb.Name)
                    {
                        listCheckboxRelate[i].Checked = false;
                        break;
                    }
                }
            }

            if (listCheckboxRelate.Contains(checkb) && checkb.Checked == true)
            {
                for (int i = 0; i < listCheckboxPower.Count; i++)
                {
                    if (listCheckboxRelate[i].Name == checkb.Name)
                    {
                        listCheckboxPower[i].Checked = false;
                        break;
                    }
                }
            }

        }

        /// <summary>
        /// Acts only after initialisation and only when both port and baud rate are filled in.
        /// Unlike the two SelectedIndexChanged handlers, it does not call SaveConfig.
        /// </summary>
        private void comboBoxSeriaPort_DropDown(object sender, EventArgs e)
        {
            if (isInitial)
            {
                if (!string.IsNullOrEmpty(this.cbPortName.Text) && !string.IsNullOrEmpty(this.comboBox2.Text))
                {
                    var port = cbPortName.Text;
                    var baudRate = comboBox2.Text;
                    ShinebusHelperMainUI.ConfigSerialport(typeof(MainForm).Name, port, baudRate);
                    ShinebusHelperMainUI.ConfigSerialportAction?.Invoke(port, baudRate);
                    ShinebusHelperMainUI.ConfigSerialportActionCOMName = port.ToString();
                    ShinebusHelperMainUI.ConfigSerialportActionBaudRate = baudRate.ToString();
                }
            }
        }

        /// <summary>
        /// SaveConfig runs after initialisation even when port or baud text is empty; only the push
        /// to ShinebusHelperMainUI is skipped then.
        /// </summary>
        private void comboBoxSeriaPort_SelectedIndexChanged_1(object sender, EventArgs e)
        {
            if (isInitial)
            {
                if (!string.IsNullOrEmpty(this.cbPortName.Text) && !string.IsNullOrEmpty(this.comboBox2.Text))
                {

                    var port = cbPortName.Text;
                    var baudRate = comboBox2.Text;
                    ShinebusHelperMainUI.ConfigSerialport(typeof(MainForm).Name, port, baudRate);
                    ShinebusHelperMainUI.ConfigSerialportAction?.Invoke(port, baudRate);
                    ShinebusHelperMainUI.ConfigSerialportActionCOMName = port.ToString();
                    ShinebusHelperMainUI.ConfigSerialportActionBaudRate = baudRate.ToString();
                }
                SaveConfig();
            }
        }

        /// <summary>
        /// Shows the write time of Bin\Renrano.Shinebus.exe under the program folder, followed by
        /// the version string from ShinebusHelperMainUI.
        /// </summary>
        private void 当前软件版本号ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string strVersionInfo = ShinebusHelperMainUI.GetShinebusVersion();
            FileInfo exeFile = new FileInfo(Core.Service.ProgramDir + "\\Bin\\Renrano.Shinebus.exe");
            ShineBus.Frm.FrmMessageBox.GetMessageBoxTip("最新修改时间 " + exeFile.LastWriteTime.ToString() + "        V"+ strVersionInfo,PubLangSer.Lang(Langs.HelpAbout)).ShowDialog();
        }
        #region uiSwitchInvertor
        /// <summary>
        /// 点击开关量
        /// </summary>
        private async void uiSwitch1_ValueChanged(object sender, bool value)
        {
            try
            {
                // The switch is ignored until initialInvertorSwitch is set, so changes made while
                // the form loads send nothing.
                if (initialInvertorSwitch)
                {
                    var statusInva = uiSwitchInvertor.Active;


                    // While device reading is running (button text "停止" or "Stop"), the user is
                    // asked to stop first. The switch state is written back and nothing is sent.
                    if (this.BtnReadDeviceInfo.Text == "停止" || this.BtnReadDeviceInfo.Text == "Stop")
                    {
                        ShinebusHelpWin.ShowMessage("Please Stop Reading!", ShinebusHelpWin.MajorForm);
                        if (statusInva)
                        {
                            uiSwitchInvertor.Active = true;
                            return;
                        }
                        uiSwitchInvertor.Active = false;
                        return;

                    }


                    //允许关闭窗口
                    if(ShinebusHelperMainUI.ServerSerialPortMainForm!=null)
                    {
                        ShinebusHelperMainUI.ServerSerialPortMainForm.closeSerial();
                    }
                   


                    // The address is captured before the background task starts, so a change of
                    // device during the task does not affect it.
                    string add = CommonHelper.DeviceAdd;
                    // The reset and the port opening run in this order on the UI thread, before
                    // the task uses serialPort1.
                    ResetToDefaultSettings();
                    OpenSelectedPort();
                    await Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            
                            // The value to write is 1 when the switch is on and 0 when it is off.
                            if (!uiSwitchInvertor.Active) dataInvertor = 0;
                            else dataInvertor = 1;

                            // Up to four attempts. Each sends function code 6 to register 0 with
                            // the switch value, and the loop stops at the first reply without an
                            // error status.
                            for (int i = 0; i < 4; i++)
                            {
                                modbusSend(add, 6, 0, dataInvertor);

                                string readData;
                                string deviceId4 = "";
                                int j = 0;
                                // Reply chunks are collected until the trimmed text is exactly 16
                                // characters or WaitTime passes have been made. Each pass sleeps 5
                                // ms, so the wait is at least WaitTime × 5 ms. Text that grows
                                // past 16 characters keeps waiting until WaitTime.
                                while (true)
                                {
                                    readData = sRecvDataText();
                                    Thread.Sleep(5);
                                    j++;
                                    if (readData != null)
                                    {
                                        deviceId4 = deviceId4 + readData;
                                        if (deviceId4.Trim().Length == 16)
                                        {
                                            break;
                                        }
                                    }
                                    if (j == WaitTime) { break; }
                                }
                                // An empty reply goes to the else branch. A reply with an error
                                // status falls through without a break, so the next attempt is
                                // made.
                                if (deviceId4 != null && deviceId4 != "")
                                {
                                    string re_status = deviceId4.Substring(2, 2);
                                    if (re_status != "86" && re_status != "83" && re_status != "84")
                                    {

                                        string switchValue = "";
                                        if (dataInvertor == 0)
                                        {
                                            switchValue = "关" ;

                                            uiSwitchInvertor.Active = false;
                                        }
                                        else if (dataInvertor == 1)
                                        {
                                            switchValue ="开";

                                            uiSwitchInvertor.Active = true;
                                        }

                                        // The confirmation names the state that was actually
                                        // written.
                                        ShinebusHelpWin.ShowMessage(PubLangSer.Lang(Langs.ConfigSucess)+ "," + PubLangSer.Lang(Langs.inverter) + ":" + switchValue, ShinebusHelpWin.MajorForm);

                                        break;

                                    }
                                }
                                else
                                {
                                    // A failure is logged only when the last attempt got no reply
                                    // at all.
                                    if (i == 3)
                                    {
                                        DuiHelperLog.WriteLog("设置逆变器失败");

                                    }
                                }
                            }
                            // The port opened for this write is closed after the attempts,
                            // whatever their result.
                            if (serialPort1.IsOpen)
                            {
                                serialPort1.Close();
                            }

                        }
                        catch (Exception ex)
                        {
                            DuiHelperLog.WriteErrorLog(ex);
                            // Errors inside the task are logged here. They never reach the outer
                            // catch.
                            return;
                        }
                    });

                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex);
            }
        }
        #endregion

        #region 导出文档
        private void 导出文档ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.dataGridView1 != null)
            {
                // The export file name is the current time in yyyyMMddHHmmssfff form, so exports
                // made in different milliseconds do not share a name.
                FileExport.ExportExcels(this.dataGridView1, DateTime.Now.ToString("yyyyMMddHHmmssfff"));
            }
        }
        #endregion

        /// <summary>
        /// Same as the port handler: push the settings when both fields are filled, then save the
        /// configuration.
        /// </summary>
        private void comboBox_BoudRate_SelectedIndexChanged_1(object sender, EventArgs e)
        {
            if (isInitial)
            {
                if (!string.IsNullOrEmpty(this.cbPortName.Text) && !string.IsNullOrEmpty(this.comboBox2.Text))
                {
                    var port = cbPortName.Text;
                    var baudRate = comboBox2.Text;
                    ShinebusHelperMainUI.ConfigSerialport(typeof(MainForm).Name, port, baudRate);
                    ShinebusHelperMainUI.ConfigSerialportAction?.Invoke(port, baudRate);
                    ShinebusHelperMainUI.ConfigSerialportActionCOMName = port.ToString();
                    ShinebusHelperMainUI.ConfigSerialportActionBaudRate = baudRate.ToString();
                }
                SaveConfig();
            }
        }

        /// <summary>
        /// The clicked item's text is copied to both menu captions and then selects which safety
        /// form to build.
        /// </summary>
        private void toolStripMenuItemSafetyParaSet_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsm = sender as ToolStripMenuItem;
            toolStripMenuItem4.Text = tsm.Text;
            menuStrip2.Text = tsm.Text;
            string sItemName = tsm.Text;
            SwitchSafetyForm(sItemName);
        }

        /// <summary>
        /// The new form is built inside BeginInvoke, which queues the work. When this method runs
        /// on the UI thread, the scroll settings at the end therefore run before the new form is
        /// added. Text that matches no case leaves the panel unchanged.
        /// </summary>
        private void SwitchSafetyForm(string txt)
        {
            if (ShinebusHelperMainUI.ServerSerialPortMainForm != null)
            {
                ShinebusHelperMainUI.ServerSerialPortMainForm.closeSerial();
            }
            if (this.IsHandleCreated)
            {
                this.BeginInvoke(new Action(() =>
                {
                    switch (txt)
                    {
                        case "VDE AR-N 4105":
                            // Each case stops the work thread and closes serialPort1 before the
                            // new form is created with the same port name and baud rate.
                            if (serialPort1.IsOpen)
                            {
                                if (workThread != null)
                                {
                                    workThread.Abort();
                                }
                                serialPort1.Close();
                            }
                            // The previous form is removed by reference, and only when the panel
                            // holds any control.
                            if (Spc_safetyPara.Panel2.Controls.Count > 0)
                            {
                                Spc_safetyPara.Panel2.Controls.Remove(frmSaveParaSetting);
                            }
                            frmSaveParaSetting = new FrmSaveParaSetting(CommonHelper.DeviceAdd, cbPortName.Text, comboBox2.Text, "VDE AR-N 4105", BSkin, CommonHelper.DeviceNow, this);
                            frmSaveParaSetting.TopLevel = false;
                            frmSaveParaSetting.Dock = System.Windows.Forms.DockStyle.Fill;
                            Spc_safetyPara.Panel2.Controls.Add(frmSaveParaSetting);
                            frmSaveParaSetting.Show();

                            break;
                        case "CEI0-21":
                            if (serialPort1.IsOpen)
                            {
                                if (workThread != null)
                                {
                                    workThread.Abort();
                                }
                                serialPort1.Close();
                            }
                            if (Spc_safetyPara.Panel2.Controls.Count > 0)
                            {
                                Spc_safetyPara.Panel2.Controls.Remove(frmSaveParaSetting);
                            }
                            // For CEI0-21 the standard name passed depends on the device: "TL-X"
                            // for TL-X, a shared SPA/SPH name for SPA, SPH3~6K and SPH4~10K, and
                            // plain "CEI0-21" for everything else.
                            if (CommonHelper.DeviceNow != "SPA" && CommonHelper.DeviceNow != "SPH3~6K" && CommonHelper.DeviceNow != "SPH4~10K" && CommonHelper.DeviceNow != "TL-X")
                            {
                                frmSaveParaSetting = new FrmSaveParaSetting(CommonHelper.DeviceAdd, cbPortName.Text, comboBox2.Text, "CEI0-21", BSkin, CommonHelper.DeviceNow, this);
                            }
                            else
                            {
                                if (CommonHelper.DeviceNow == "TL-X")
                                {
                                    frmSaveParaSetting = new FrmSaveParaSetting(CommonHelper.DeviceAdd, cbPortName.Text, comboBox2.Text, "TL-X", BSkin, CommonHelper.DeviceNow, this);
                                }
                                else
                                {
                                    frmSaveParaSetting = new FrmSaveParaSetting(CommonHelper.DeviceAdd, cbPortName.Text, comboBox2.Text, "SPA/SPH3~6K-CEI0-21", BSkin, CommonHelper.DeviceNow, this);
                                }
                            }
                            frmSaveParaSetting.TopLevel = false;
                            frmSaveParaSetting.Dock = System.Windows.Forms.DockStyle.Fill;
                            Spc_safetyPara.Panel2.Controls.Add(frmSaveParaSetting);
                            frmSaveParaSetting.Show();

                            break;
                        case "UL":
                            if (serialPort1.IsOpen)
                            {
                                if (workThread != null)
                                {
                                    workThread.Abort();
                                }
                                serialPort1.Close();
                            }
                            if (Spc_safetyPara.Panel2.Controls.Count > 0)
                            {
                                Spc_safetyPara.Panel2.Controls.Remove(frmSaveParaSetting);
                            }
                            frmSaveParaSetting = new FrmSaveParaSetting(CommonHelper.DeviceAdd, cbPortName.Text, comboBox2.Text, "UL", BSkin, CommonHelper.DeviceNow, this);
                            frmSaveParaSetting.TopLevel = false;
                            frmSaveParaSetting.Dock = System.Windows.Forms.DockStyle.Fill;
                            Spc_safetyPara.Panel2.Controls.Add(frmSaveParaSetting);
                            frmSaveParaSetting.Show();

                            break;
                        case "IEEE1547":
                            if (serialPort1.IsOpen)
                            {
                                if (workThread != null)
                                {
                                    workThread.Abort();
                                }
                                serialPort1.Close();
                            }
                            if (Spc_safetyPara.Panel2.Controls.Count > 0)
                            {
                                Spc_safetyPara.Panel2.Controls.Remove(frmSaveParaSetting);
                            }
                            frmSaveParaSetting = new FrmSaveParaSetting(CommonHelper.DeviceAdd, cbPortName.Text, comboBox2.Text, "IEEE1547", BSkin, CommonHelper.DeviceNow, this);
                            frmSaveParaSetting.TopLevel = false;
                            frmSaveParaSetting.Dock = System.Windows.Forms.DockStyle.Fill;
                            Spc_safetyPara.Panel2.Controls.Add(frmSaveParaSetting);
                            frmSaveParaSetting.Show();
                            break;
                        case "TORErzeuger":
                            if (serialPort1.IsOpen)
                            {
                                if (workThread != null)
                                {
                                    workThread.Abort();
                                }
                                serialPort1.Close();
                            }
                            if (Spc_safetyPara.Panel2.Controls.Count > 0)
                            {
                                Spc_safetyPara.Panel2.Controls.Remove(frmSaveParaSetting);
                            }
                            // The menu text "TORErzeuger" maps to "TOR Erzeuger" with a space.
                            frmSaveParaSetting = new FrmSaveParaSetting(CommonHelper.DeviceAdd, cbPortName.Text, comboBox2.Text, "TOR Erzeuger", BSkin, CommonHelper.DeviceNow, this);
                            frmSaveParaSetting.TopLevel = false;
                            frmSaveParaSetting.Dock = System.Windows.Forms.DockStyle.Fill;
                            Spc_safetyPara.Panel2.Controls.Add(frmSaveParaSetting);
                            frmSaveParaSetting.Show();
                            break;
                        case "Czech":
                            if (serialPort1.IsOpen)
                            {
                                if (workThread != null)
                                {
                                    workThread.Abort();
                                }
                                serialPort1.Close();
                            }
                            if (Spc_safetyPara.Panel2.Controls.Count > 0)
                            {
                                Spc_safetyPara.Panel2.Controls.Remove(frmSaveParaSetting);
                            }
                            // Czech reuses the TOR Erzeuger name and differs only by the extra
                            // true argument.
                            frmSaveParaSetting = new FrmSaveParaSetting(CommonHelper.DeviceAdd, cbPortName.Text, comboBox2.Text, "TOR Erzeuger", BSkin, CommonHelper.DeviceNow, this, true);
                            frmSaveParaSetting.TopLevel = false;
                            frmSaveParaSetting.Dock = System.Windows.Forms.DockStyle.Fill;
                            Spc_safetyPara.Panel2.Controls.Add(frmSaveParaSetting);
                            frmSaveParaSetting.Show();
                            break;
                    }
                }));
            }
            //重建滚动条区域，隐藏滚动条
            Spc_safetyPara.Panel2.VerticalScroll.Maximum = 0;
            this.Spc_safetyPara.Panel2.AutoScroll = false;
            //设置水平滚动条不可用
            this.Spc_safetyPara.Panel2.HorizontalScroll.Visible = false;
            //设置垂直滚动条可用
            this.Spc_safetyPara.Panel2.AutoScroll = true;
        }

        /// <summary>
        /// Stops polling and closes the port before loading the smart-test page.
        /// </summary>
        private void OpenForm2_Click(object sender, EventArgs e)
        {
            if (serialPort1.IsOpen)
            {
                if (workThread != null)
                {
                    workThread.Abort();
                }
                serialPort1.Close();
            }
            loadSmartTestFrm();
            SetBtnStyleX(button_smartTest);
            bool isAsnwerNeeded = panelNeedAsk();
            // When no answer is needed, the short-circuit skips the message box and the panel is
            // switched directly. Otherwise the switch happens only when the user chooses Yes.
            if (!isAsnwerNeeded || MessageBox.Show(sTipsJump, sTipsTitle, MessageBoxButtons.YesNo) == DialogResult.Yes || !isAsnwerNeeded)
            {
                initializeButton();
                setPanelVisible(pl_autoTest);

            }
        }

        private void textBox3_TextChanged(object sender, EventArgs e)
        {

            // The check is skipped for empty text, so clearing the box in the catch does not
            // trigger a second message.
            if (textBox3.Text != null && textBox3.Text != "")
            {
                try
                {
                    // Text that starts with "-" is accepted without parsing. Any other text must
                    // parse as a double, or it is cleared with a message.
                    if (textBox3.Text.Substring(0, 1) == "-")
                    {
                    }
                    else
                    {
                        double short_not_having_sign = Double.Parse(textBox3.Text);
                    }
                }
                catch (Exception)
                {
                    textBox3.Text = "";
                    MessageBox.Show("请输入数值");
                }
            }
        }

        private void textBox17_TextChanged(object sender, EventArgs e)
        {
            if (textBox17.Text != null && textBox17.Text != "")
            {
                try
                {
                    // Both non-numeric text and values outside int's range, such as "3000000000",
                    // throw here and clear the box.
                    int invert = int.Parse(textBox17.Text);
                }
                catch (Exception)
                {
                    textBox17.Text = "";
                    MessageBox.Show("请输入数值");
                }
            }
        }

        private void textBox16_TextChanged(object sender, EventArgs e)
        {
            if (textBox16.Text != null && textBox16.Text != "")
            {
                try
                {
                    short shortValue;
                    // int.Parse runs only after TryParse as short has succeeded, so it cannot
                    // throw. Text that is not a valid short is left as is and no message appears.
                    bool exitType = short.TryParse(textBox16.Text, out shortValue);
                    if (exitType)
                    {
                        int conect = int.Parse(textBox16.Text);
                    }

                }
                catch (Exception)
                {
                    textBox16.Text = "";
                    MessageBox.Show("请输入数值");
                }
            }
        }
        #region 切换语言
        private void ChangeLanguageToolStripMenuItem_Click(object sender, EventArgs e)
        {

            // Does nothing until currentClass is set.
            if (currentClass != null)
            {
                ToolStripMenuItem tmi = sender as ToolStripMenuItem;

                // The item's Tag holds the language code. It is written to the config file before
                // the language service is re-initialised.
                string sign = tmi.Tag.ToString();
                currentClass.Language = sign;
                //修改配置文件
                ConfigFileModify.UpdateAConfig("Language", sign);
                string cultureStr = "";
                PubLangSer.InitShinebus(currentClass.Language);

                // "EN" maps to the culture "en-US"; any other tag such as "CN" becomes "zh-" plus
                // the tag, here "zh-CN".
                if (sign == "EN") cultureStr = "en-US";
                else cultureStr = "zh-" + sign;
                // Only the UI culture of the current thread is changed, and the resource lookup
                // below depends on it.
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(cultureStr);

                // The stored setting is updated only when a "Language" entry already exists. It is
                // saved only when the update reports success.
                ModelSetting info = DuiHelperSetting.GetDataType("Langs").Find(m => m.Key == "Language");
                if (info != null)
                {
                    ModelSetting set = new ModelSetting();
                    set.Key = "Language";
                    set.EN = PubLangSer.Language;
                    set.CN = PubLangSer.Language;
                    set.Value = PubLangSer.Language;
                    if (DuiHelperSetting.UpdateDataTypeItem("Langs", set))
                        DuiHelperSetting.SaveSetting();
                }

                // The menus are refreshed after the culture change so they pick up the new
                // language.
                UpDataMainFormUILanguage();
                AddCBtype();
            }
        }

        private void UpDataMainFormUILanguage()
        {
            // The resource manager reads MainForm's resources, using the UI culture set by the
            // caller.
            ResourceManager resource = new ResourceManager(typeof(MainForm));
            UpDataMainFormMenuLanguage(resource);
        }
        #endregion
    }
}
