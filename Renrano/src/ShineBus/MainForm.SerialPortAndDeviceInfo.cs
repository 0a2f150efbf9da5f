/*
 * Opens and configures serialPort1, sends hex frames on it and reads back whatever bytes are
 * pending, and runs the Start/Stop read of device information. Send and receive also pass the
 * bytes to AddData/AdddataR and to the communication log, and report status through
 * ShinebusHelperMainUI. BtnReadDeviceInfo_Click calls StartThreadToReadDeviceInfoFunc, which uses
 * the button caption and the isTaskRunning flag as state, runs the task from CreateDeviceReadTask,
 * and cancels it through ctsReadDeviceInformation. ReadTL3XDeviceData empties the shared hex
 * buffers sDhold, sDinput, sDinputI and sDinputII, then issues a fixed series of reads chosen by
 * device name. It hands each buffer to its parser only when the buffer's length matches exactly,
 * and Data03 turns the holding text into version, serial and module strings.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using ShineBus.SerialPortHelper;
using ShineBus.UI;
using Renrano.Core.Base;
using System.Reflection;
using System.Security.Cryptography;
using Renrano.DuiHelpers;
using System.Diagnostics.Eventing.Reader;
using System.Management;
using System.Security.Principal;
using System.Data.SqlTypes;
using Renrano.Shinebus.Common;
using Renrano.Component;
using Renrano.Shinebus.Helper;
using Renrano.Shinebus.Frm;
using static ShineBus.Model.CommonHelper;
using static ShineBus.Common.HelperConvert;
using ShineBus.Model;
using Renrano.Core;
using static Renrano.Core.PubLangSer;
using Renrano.Core.Interface;
using Renrano.ForWinform;

namespace ShineBus
{
    public partial class MainForm : Form, IApplication
    {
        #region "数据接收处理"
        /// <summary>
        /// 恢复默认设置
        /// </summary>
        private void ResetToDefaultSettings()
        {
            // Sets 8 data bits, no parity and one stop bit, and takes the baud rate from
            // comboBox2. Convert.ToInt32 throws if that text is not a whole number, and nothing
            // here catches it.
            this.serialPort1.Parity = System.IO.Ports.Parity.None;//校验位
            this.serialPort1.BaudRate = Convert.ToInt32(comboBox2.Text);//波特率
            this.serialPort1.DataBits = 8;//数据位8
            this.serialPort1.StopBits = System.IO.Ports.StopBits.One;//停止位1
        }

        /// <summary>
        /// 打开串口连接的方法
        /// </summary>
        private void OpenSelectedPort()
        {
            // PortName cannot be changed while a SerialPort is open, so an open connection is
            // closed before the name from cbPortName is applied and Open is called; reopening
            // therefore also picks up a changed port selection.
            try
            {
                //如果串口打开，则关闭
                if (this.serialPort1.IsOpen) this.serialPort1.Close();

                //如果串口已经打开则关闭
                if (this.serialPort1.IsOpen)
                {
                    this.serialPort1.Close();
                }
                if (!this.serialPort1.IsOpen)
                {
                    //串口名字设置
                    this.serialPort1.PortName = cbPortName.Text.ToString();
                    //串口打开
                    this.serialPort1.Open();
                }
            }
            catch (Exception)
            {
                // Any failure to open ends here, such as a port already in use or a name that does
                // not exist; label1's caption decides whether the message is shown in Chinese or
                // English.
                if (label1.Text == "端口：")
                {
                    MessageBox.Show("端口打开失败！");
                }
                else
                {
                    MessageBox.Show("COM Open Fail");
                }
            }
        }

        /// <summary>
        /// 串口数据接收的方法
        /// </summary>
        /// <returns></returns>
        private string sRecvDataText()
        {
            // Returns the received bytes as unbroken upper-case hex. It returns "" when nothing is
            // waiting or the port is closed, and null when an exception was logged, so callers
            // must handle all three cases.
            try
            {
                if (serialPort1.IsOpen)
                {
                    // Sizes the buffer from the bytes already waiting and does not wait for more,
                    // so one call can return part of a frame or several frames run together.
                    byte[] vrByteArray = new byte[serialPort1.BytesToRead];
                    if (vrByteArray.Length != 0) serialPort1.Read(vrByteArray, 0, vrByteArray.Length); // Mono's Read(…, 0) waits for a byte
                    string vrDataText = null;
                    if (vrByteArray.Length != 0)
                    {
                        recvData = "";
                        for (int i = 0; i < vrByteArray.Length; i++)
                        {
                            // Two texts are built from the same bytes: the return value has no
                            // separators, while the recvData field gets a space after each byte,
                            // so 0x01 0x03 gives "0103" and "01 03 ".
                            vrDataText += vrByteArray[i].ToString("X2");
                            recvData += vrByteArray[i].ToString("X2") + " ";
                        }
                        ShinebusHelperMainUI.ShowInformationHandler(true, PubLangSer.Lang(Langs.MsgSendOk) + "!");
                        // The raw bytes go to AdddataR, and to the log callback as BitConverter
                        // text such as "01-03"; the send methods pass true, so false here marks
                        // the received direction.
                        AdddataR(vrByteArray);
                        if (UC_RecordCommunicationLog.IsRecordFile)
                            UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(BitConverter.ToString(vrByteArray), false);
                    }
                    else
                    {
                        // recvData is cleared on an empty poll too, so the previous frame's text
                        // does not linger.
                        recvData = "";
                        vrDataText = "";
                    }
                    return vrDataText;
                }
                else
                {
                    ShinebusHelperMainUI.ShowInformationHandler(false, "SerialPort is not Open," + PubLangSer.Lang(Langs.MsgSendFail) + "!");
                    return "";
                }
            }
            catch (Exception exc)
            {
                DuiHelperLog.WriteErrorLog(exc);
                return null;
            }
        }


        /// <summary>
        /// Same read as the overload above, but on the given port, which hides the serialPort1
        /// field inside this method; when logging to file it also raises the per-port log callback
        /// with that port.
        /// </summary>
        private string sRecvDataText(System.IO.Ports.SerialPort serialPort1)
        {
            try
            {
                if (serialPort1.IsOpen)
                {
                    byte[] vrByteArray = new byte[serialPort1.BytesToRead];
                    if (vrByteArray.Length != 0) serialPort1.Read(vrByteArray, 0, vrByteArray.Length); // Mono's Read(…, 0) waits for a byte
                    string vrDataText = null;
                    if (vrByteArray.Length != 0)
                    {
                        recvData = "";
                        for (int i = 0; i < vrByteArray.Length; i++)
                        {
                            vrDataText += vrByteArray[i].ToString("X2");
                            recvData += vrByteArray[i].ToString("X2") + " ";
                        }
                        ShinebusHelperMainUI.ShowInformationHandler(true, PubLangSer.Lang(Langs.MsgSendOk) + "!");
                        AdddataR(vrByteArray);
                        if (UC_RecordCommunicationLog.IsRecordFile)
                            UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(BitConverter.ToString(vrByteArray), false);
                        if (UC_RecordCommunicationLog.IsRecordFile)
                            UC_RecordCommunicationLog.OnActionGetReceivedDataThroughSerialPort?.Invoke(BitConverter.ToString(vrByteArray), serialPort1, false);
                    }
                    else
                    {
                        recvData = "";
                        vrDataText = "";
                    }
                    return vrDataText;
                }
                else
                {
                    ShinebusHelperMainUI.ShowInformationHandler(false, "SerialPort is not Open," + PubLangSer.Lang(Langs.MsgSendFail) + "!");
                    return "";
                }
            }
            catch (Exception exc)
            {
                DuiHelperLog.WriteErrorLog(exc);
                return null;
            }
        }

        /// <summary>
        /// crc获得低高 
        /// </summary>
        /// <param name="frameValue">数据</param>
        /// <returns></returns>
        private string[] crcHL(byte[] frameValue)
        {

            string[] sCRC = new string[2];
            byte tempCRCHigh, tempCRCLow;
            int i = 1;
            // RsCrc returns the two CRC bytes through out parameters; index 0 of the result holds
            // the high byte and index 1 the low byte.
            CRCHelper.RsCrc(frameValue, (ushort)(i), out tempCRCHigh, out tempCRCLow);
            // Convert.ToString(x, 16) gives lower-case digits without padding, so a leading zero
            // is added where needed: 0x0A becomes "a" and then "0a", while 0xB4 stays "b4".
            sCRC[0] = Convert.ToString(tempCRCHigh, 16).Length == 2 ? Convert.ToString(tempCRCHigh, 16) : "0" + Convert.ToString(tempCRCHigh, 16);
            sCRC[1] = Convert.ToString(tempCRCLow, 16).Length == 2 ? Convert.ToString(tempCRCLow, 16) : "0" + Convert.ToString(tempCRCLow, 16);
            return sCRC;
        }

        #endregion

        #region "串口发送函数"
        /// <summary>
        /// Converts str to bytes with CRCHelper.strToHexByte before the port is checked. A closed
        /// or missing port only shows a message box and sends nothing.
        /// </summary>
        private void SerialPortSendChar(string str)
        {
            byte[] SendData = CRCHelper.strToHexByte(str);
            if (serialPort1 == null || !serialPort1.IsOpen)
            {
                MessageBox.Show("拒绝操作，没有任何串口被开启，无法发送数据！", "发送数据");
                return;
            }
            if (serialPort1.IsOpen)
            {
                this.serialPort1.Write(SendData, 0, SendData.Length);
                // SendData[1] is read for the display entry, so the frame must hold at least two
                // bytes. A shorter frame throws here after the write has already gone out, and
                // this method has no catch.
                AddData("S", SendData, 0, SendData[1].ToString());
                ShinebusHelperMainUI.ShowInformationHandler(true, PubLangSer.Lang(Langs.MsgSendOk) + "!");
                // bufferstr is overwritten on every send and holds the last frame written; true
                // passed to the log callback marks the outgoing direction.
                bufferstr = SendData;
                if (UC_RecordCommunicationLog.IsRecordFile)
                    UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(BitConverter.ToString(SendData), true);
            }
            else
            {
                ShinebusHelperMainUI.ShowInformationHandler(false, PubLangSer.Lang(Langs.MsgSendFail) + "!");
            }
        }
        /// <summary>
        /// Sends on the given port instead of the field, which the parameter hides. Besides the
        /// common log callback, it raises the per-port callback with that port.
        /// </summary>
        private void SerialPortSendChar(string str, System.IO.Ports.SerialPort serialPort1)
        {
            byte[] SendData = CRCHelper.strToHexByte(str);
            if (serialPort1 == null || !serialPort1.IsOpen)
            {
                MessageBox.Show("拒绝操作，没有任何串口被开启，无法发送数据！", "发送数据");
                return;
            }
            if (serialPort1.IsOpen)
            {
                serialPort1.Write(SendData, 0, SendData.Length);
                AddData("S", SendData, 0, SendData[1].ToString());
                ShinebusHelperMainUI.ShowInformationHandler(true, PubLangSer.Lang(Langs.MsgSendOk) + "!");
                bufferstr = SendData;
                if (UC_RecordCommunicationLog.IsRecordFile)
                    UC_RecordCommunicationLog.OnActionGetReceivedData?.Invoke(BitConverter.ToString(SendData), true);
                if (UC_RecordCommunicationLog.IsRecordFile)
                    UC_RecordCommunicationLog.OnActionGetReceivedDataThroughSerialPort?.Invoke(BitConverter.ToString(SendData), serialPort1, true);
            }
            else
            {
                ShinebusHelperMainUI.ShowInformationHandler(false, PubLangSer.Lang(Langs.MsgSendFail) + "!");
            }
        }
        #endregion

        #region  "界面"

        /// <summary>
        /// 设备清除记录
        /// </summary>
        private void SetParaClear()
        {
            // Only these four device names clear anything; for any other DeviceNow the method
            // returns without effect.
            if (CommonHelper.DeviceNow == "WIT系列" ||
                CommonHelper.DeviceNow == "SPH4~10K" || CommonHelper.DeviceNow == "SPA" ||
                CommonHelper.DeviceNow == "SPH3~6K")
            {
                // Clearing runs on a pool thread, so the method returns before it finishes.
                // Property writes are marshalled back to the UI thread with Invoke, while the
                // dictionary is cleared off the UI thread.
                Task.Factory.StartNew(() =>
                {
                    dicElectriData.Clear();
                    PropertyInfo[] properties = electicModel.GetType().GetProperties();
                    Array.ForEach(properties, p =>
                    {
                        // Only properties tagged with UIHelpAttribute are blanked, each set to an
                        // empty string, so every tagged property must be a string or SetValue
                        // throws inside the task.
                        var attr = p.GetCustomAttribute<UIHelpAttribute>();
                        if (attr != null)
                        {
                            Invoke(new Action(() =>
                            {
                                p.SetValue(electicModel, "");
                            }));
                        }
                    });
                    // WIT data is pushed through HelperWin.UpdateUI only when a default instance
                    // exists; the SPH model is cleared on every run.
                    if (WITElecticModel.Default != null)
                    {
                        HelperWin.UpdateUI(this, o => WITElecticModel.Default.DataModel = o, WITElecticModel.Default);
                    }
                    ShineBus.Model.SPH_EletricModel.Default.Toclear();
                });
            }
        }

        #endregion

        private async void StartThreadToReadDeviceInfoFunc(Button startButton)
        {
            // The caption holds the state. Any of the three start captions starts a read, and any
            // other caption is treated as Stop and cancels the running read through its token.
            if (startButton.Text == "开始" || startButton.Text == "開始" || startButton.Text == "Start")
            {
                // The flag blocks a second start while a read is in progress. The read task's
                // finally clears it on every exit, so a new start works once the read has ended.
                if (isTaskRunning) return;

                // Both Chinese start captions switch to the simplified Chinese stop caption, and
                // "Start" switches to "Stop"; these are the two captions HandleError turns back.
                startButton.Text = (startButton.Text == "开始" || startButton.Text == "開始")
                                    ? "停止" : "Stop";
                isTaskRunning = true;

                // 使用Task.Run来启动异步任务
                await Task.Run(CreateDeviceReadTask(startButton));
            }
            else
            {
                // Cancel only signals the token; the caption and isTaskRunning are left to the
                // read's own exit path.
                ctsReadDeviceInformation?.Cancel();
            }
        }

        private async Task ProcessDeviceData()
        {
            int period = Convert.ToInt32(devicePeriod);
            // Nothing is read while the port is closed. TL-X goes to its own handler, and every
            // other name, Inverter included, goes to the TL3-X path, which branches further on
            // DeviceNow.
            if (CommonHelper.DeviceNow == "TL-X")
            {
                if (serialPort1.IsOpen)
                {
                    await HandleTLXDeviceAsync();
                }
            }
            else
            {
                if (serialPort1.IsOpen)
                {
                    await HandleTL3XDeviceAsync();
                }
            }
        }

        /// <summary>
        /// 处理TL3-X系列设备
        /// </summary>
        private async Task HandleTL3XDeviceAsync()
        {
            await ReadTL3XDeviceData();
        }

        /// <summary>
        /// 读取TL3-X系列设备数据
        /// </summary>
        private async Task ReadTL3XDeviceData()
        {
            // These shared buffers are emptied first so that the exact-length checks at the end
            // measure only what this pass read.
            sDhold = "";
            sDinput = "";
            sDinputI = "";
            sDinputII = "";

            // Inverter takes the short else branch; every other name runs the long series below.
            if (CommonHelper.DeviceNow != "Inverter")
            {
                // Each call is awaited before the next, so requests go out in this order and never
                // overlap on the port.
                await getdataDeviceInfoAsync(3, 0);
                await getdataDeviceInfoAsync(3, 45);
                await getdataDeviceInfoAsync(3, 90);
                await getdataDeviceInfoAsync(3, 355);
                if (CommonHelper.DeviceNow != "TL-X") await getDeviceDataAsync(3, 247, "9");
                await getDeviceDataAsync(4, 1044, "9");


                await getdataDeviceInfoAsync(4, 0);
                await getdataDeviceInfoAsync(4, 45);
                await getdataDeviceInfoAsync(4, 90);
                await getdataDeviceInfoAsync(4, 135);
                await getdataDeviceInfoAsync(4, 180);
                await getdataDeviceInfoAsync(4, 225);
                await getDeviceDataAsync(4, 2787, "9");
                await getDeviceDataAsync(4, 2887, "9");
                await getDeviceDataAsync(4, 1044, "9");
                await getDeviceDataAsync(4, 1141, "9");
                await getDeviceDataAsync(4, 53, "9");

                // When the SPH PV panel is visible, each entry of its paraShorts list is read in
                // list order; an empty list reads nothing.
                if (spH12_30KPVInfo.Visible)
                {
                    for (int i = 0; i < spH12_30KPVInfo.paraShorts.Count; i++)
                        await getDeviceDataAsync(4, spH12_30KPVInfo.paraShorts[i], "9");
                }
                await Data04_Offgrid();
                // This group runs when DeviceNow is MAX or MAX-1500V, or when the second-level
                // selection is one of the WIT or WIS names. The WIT-only reads and both pre-reads
                // are nested inside it.
                if (CommonHelper.DeviceNow == "MAX" || ShineBus.Model.CommonHelper.DeviceNow == "MAX-1500V" ||
                    CurrentSelectedSecondDeviceName == CommonHelper.CurrentDeviceName.WITXHU || CurrentSelectedSecondDeviceName == CommonHelper.CurrentDeviceName.WITSeries ||
                    CurrentSelectedSecondDeviceName == CommonHelper.CurrentDeviceName.WIT系列 || CurrentSelectedSecondDeviceName == CommonHelper.CurrentDeviceName.WIS)
                {
                    await getDeviceDataAsync(3, 905, "9");
                    await getDeviceDataAsync(3, 919, "9");
                    await getDeviceDataAsync(4, 232, "9");

                    await getdataDeviceInfoAsync(4, 875);
                    await getdataDeviceInfoAsync(4, 920);
                    await getdataDeviceInfoAsync(4, 965);

                    if (CurrentSelectedSecondDeviceName == CommonHelper.CurrentDeviceName.WITXHU || CurrentSelectedSecondDeviceName == CommonHelper.CurrentDeviceName.WITSeries ||
                      CurrentSelectedSecondDeviceName == CommonHelper.CurrentDeviceName.WIT系列 || CurrentSelectedSecondDeviceName == CommonHelper.CurrentDeviceName.WIS)
                    {
                        await getDeviceDataAsync(4, 8000, "9");
                        await getDeviceDataAsync(4, 59, "9");
                        await getDeviceDataAsync(4, 91, "9");

                        await getDeviceDataAsync(4, 8034, "9");
                        await getDeviceDataAsync(4, 8079, "9");
                        await getDeviceDataAsync(4, 8093, "9");
                        await getDeviceDataAsync(4, 53, "9");
                        await getDeviceDataAsync(4, 53, "9");
                        await getDeviceDataAsync(3, 875, "9");
                    }

                    // The WIT pre-read needs the XHU selection and a non-empty model list. Each
                    // key is parsed as an int and cast to byte, so a non-numeric key throws and a
                    // value above 255 wraps, for example 300 becomes 44.
                    if (CurrentSelectedSecondDeviceName == CommonHelper.CurrentDeviceName.WITXHU && listDefaultFileModelMVVMWIT != null && listDefaultFileModelMVVMWIT.Count > 0)
                    {
                        #region 提前读取
                        foreach (var item in AddrsssList_listDefaultFileModelMVVMWIT)
                        {
                            for (int i = 0; i < item.Value.Count; i++)
                            {
                                var ad = item.Value[i];
                                // Each address is read with the WIT control's ReadCount, and the
                                // result goes to the IUserControlCreate service from the IOC
                                // container. An empty result or a missing service skips that
                                // address.
                                List<int> datasReturn = await getWITDataAsync((byte)int.Parse(item.Key), ad, "9", (short)UC_WIT30KDeviceInfor.ReadCount);
                                Renrano.Shinebus.Common.Shinebus_interface.IUserControlCreate IUserControlCreateObj = Renrano.Core.IOC.Default.GetInstance<Renrano.Shinebus.Common.Shinebus_interface.IUserControlCreate>();
                                if (IUserControlCreateObj != null && datasReturn.Count > 0)
                                {
                                    IUserControlCreateObj.ResolveReceivedArrayData(listDefaultFileModelMVVMWIT, datasReturn, ad, this, item.Key);
                                }
                            }
                        }
                        #endregion
                    }
                    // Same pre-read for MAX1500, using the MAX address map and UC_VoltTempMAX's
                    // ReadCount; because it sits inside the group above, that group's condition
                    // must also hold.
                    if (CurrentSelectedSecondDeviceName == CommonHelper.CurrentDeviceName.MAX1500 && listDefaultFileModelMVVMMAX != null && listDefaultFileModelMVVMMAX.Count > 0)
                    {
                        #region 提前读取
                        foreach (var item in AddrsssList_listDefaultFileModelMVVMMAX)
                        {
                            for (int i = 0; i < item.Value.Count; i++)
                            {
                                var ad = item.Value[i];
                                List<int> datasReturn = await getWITDataAsync((byte)int.Parse(item.Key), ad, "9", (short)UC_VoltTempMAX.ReadCount);
                                Renrano.Shinebus.Common.Shinebus_interface.IUserControlCreate IUserControlCreateObj = Renrano.Core.IOC.Default.GetInstance<Renrano.Shinebus.Common.Shinebus_interface.IUserControlCreate>();
                                if (IUserControlCreateObj != null && datasReturn.Count > 0)
                                {
                                    IUserControlCreateObj.ResolveReceivedArrayData(listDefaultFileModelMVVMMAX, datasReturn, ad, this, item.Key);
                                }
                            }
                        }
                        #endregion
                    }
                }
                
                if (CommonHelper.DeviceNow != "MAX-1500V" && CommonHelper.DeviceNow != "MAX")
                {
                    // sDinputI is emptied again right before its four reads, so its length at the
                    // 720 check below comes only from these reads.
                    sDinputI = ""; 
                    await getdataDeviceInfoAsync(4, 1000);
                    await getdataDeviceInfoAsync(4, 1045);
                    await getdataDeviceInfoAsync(4, 1090);
                    await getdataDeviceInfoAsync(4, 1135);
                }


                if (CommonHelper.DeviceNow == "SPA")
                {
                    await getdataDeviceInfoAsync(4, 2000);
                    await getdataDeviceInfoAsync(4, 2045);
                    await getdataDeviceInfoAsync(4, 2090);
                }

                // Each parser runs only when its buffer has exactly the expected length, so a
                // short or failed read skips the parser instead of overrunning a Substring;
                // Data03, for one, reads up to character 500 of sDhold.
                if (sDhold.Length == 540)
                {
                    Data03();
                }
                if (sDinput.Length == 1080 || sDinput.Length == 1620)
                {
                    Data04_270();
                }

                if (sDinputI.Length == 720)
                {
                    Data04_I();
                }

                if (sDinputII.Length == 540)
                {
                    Data04_II();
                }

                // The TL3-X chart is updated only after the parsers above have run.
                if (CommonHelper.DeviceNow == "TL3-X") await setFlowTL3_Xchart();

            }

            else
            {
                // 0x2D is 45, the same step the long path uses. Inverter reads two holding and two
                // input blocks and parses each buffer only at exactly 360 characters.
                await getdataDeviceInfoAsync(3, 0);
                await getdataDeviceInfoAsync(3, 0x2D);
                await getdataDeviceInfoAsync(4, 0);
                await getdataDeviceInfoAsync(4, 0x2D);
                if (sDhold.Length == 360)
                {
                    Data03_90();
                }
                if (sDinput.Length == 360)
                {
                    Data04_90();
                }
            }


        }
        private void HandleError(Exception ex)
        {
            // Clears the flag first so a new Start is accepted. Then, on the UI thread, it
            // re-enables the switch and address panels and turns either stop caption back into its
            // start caption before logging.
            isTaskRunning = false;
            HelperWin.UpdateUI(this, () =>
            {

                panelSwitchINV.Enabled = true; panel_SetAddr.Enabled = true;
                if (BtnReadDeviceInfo.Text == "停止") BtnReadDeviceInfo.Text = "开始";
                if (BtnReadDeviceInfo.Text == "Stop") BtnReadDeviceInfo.Text = "Start";
            });
            DuiHelperLog.WriteErrorLog(ex);
        }

        private void BtnReadDeviceInfo_Click(object sender, EventArgs e)
        {
            try
            {
                Button startButton = sender as Button;
                // Nothing happens until a device is selected. If the server serial helper stored
                // under MainForm's name exists, it is closed before the toggle runs.
                if (ShineBus.Model.CommonHelper.DeviceNow != "")
                {
                    if (ShinebusHelperMainUI.DeviceInstance?.DicServerSerialPort[typeof(MainForm).Name].serialPortHelper != null)
                    {
                        ShinebusHelperMainUI.ServerSerialPortMainForm.closeSerial();
                    }
                    // The toggle is async void and not awaited, so this try only covers the part
                    // that runs before its first await.
                    StartThreadToReadDeviceInfoFunc(startButton);
                }
            }
            catch (Exception exc)
            {
                DuiHelperLog.WriteErrorLog(exc);
            }
        }

        private void Data03()
        {
            // Offsets into sDhold count hex characters, two per byte, so offset 36 is byte 18, the
            // first byte of 16-bit word 9.
            sSn10 = getSn();
            string sBuffer = sDhold.Substring(36, 2);
            string sBuffer1 = sDhold.Substring(38, 2);
            // Each pair of hex digits is parsed as one byte value and passed to Chr; the six bytes
            // from offset 36 build sVersion.
            string aDD = Chr(Convert.ToInt32(sBuffer, 16)) + Chr(Convert.ToInt32(sBuffer1, 16));
            string sBuffer2 = sDhold.Substring(40, 2);
            string sBuffer3 = sDhold.Substring(42, 2);
            string aDD1 = Chr(Convert.ToInt32(sBuffer2, 16)) + Chr(Convert.ToInt32(sBuffer3, 16));
            string sBuffer4 = sDhold.Substring(44, 2);
            string sBuffer5 = sDhold.Substring(46, 2);
            string aDD2;
            // A zero last byte adds nothing, so only the fifth byte is appended.
            if (sBuffer5 == "00")
            {
                aDD2 = Chr(Convert.ToInt32(sBuffer4, 16));
            }
            else
            {
                aDD2 = Chr(Convert.ToInt32(sBuffer4, 16)) + Chr(Convert.ToInt32(sBuffer5, 16));
            }
            sVersion = aDD + aDD1 + aDD2;
            string sBuffer6 = sDhold.Substring(48, 2);
            string sBuffer7 = sDhold.Substring(50, 2);
            string shu1 = Chr(Convert.ToInt32(sBuffer6, 16)) + Chr(Convert.ToInt32(sBuffer7, 16));
            string sBuffer8 = sDhold.Substring(52, 2);
            string sBuffer9 = sDhold.Substring(54, 2);
            string shu2 = Chr(Convert.ToInt32(sBuffer8, 16)) + Chr(Convert.ToInt32(sBuffer9, 16));
            int shu3 = Convert.ToInt32(sDhold.Substring(56, 2), 16);
            int shu4 = Convert.ToInt32(sDhold.Substring(58, 2), 16);
            // Bytes at 56 and 58 form one big-endian number (high byte times 256 plus low byte),
            // padded to at least two digits: 0x00 0x07 gives "-07", and 0x01 0x2C gives "-300".
            int shu5 = shu3 * 256 + shu4;
            sCommuVersion = shu1 + shu2 + "-" + shu5.ToString().PadLeft(2, '0');
            // Default module text: eight single hex digits from characters 112 to 119, each after
            // a letter tag; it may be replaced below.
            sInvModule = "A" + sDhold.Substring(112, 1) + "B" + sDhold.Substring(113, 1) + "D" + sDhold.Substring(114, 1) + "T" + sDhold.Substring(115, 1) + "P" + sDhold.Substring(116, 1) + "U" + sDhold.Substring(117, 1) + "M" + sDhold.Substring(118, 1) + "S" + sDhold.Substring(119, 1);
            if (CommonHelper.DeviceNow == "TL-X")
            {
                // getSn30 is called with 3001 for TL-X and with 209 for every other name.
                sSn30 = getSn30(3001);
            }
            else
            {
                sSn30 = getSn30(209);
            }
            string shu16 = sDhold.Substring(352, 2);
            string shu17 = sDhold.Substring(354, 2);
            // The two bytes become decimal strings that are joined, not combined into one number:
            // 0x01 and 0x2C give "1" + "44" = "144", shown as V1.44.
            string sValue = Convert.ToInt32(shu16, 16).ToString() + Convert.ToInt32(shu17, 16).ToString();
            sModbusVersion = "V" + (Convert.ToDouble(sValue) / 100.0).ToString("#0.00");
            string shu18 = sDhold.Substring(328, 2);
            string shu19 = sDhold.Substring(330, 2);
            // Six byte pairs from 328 to 350 form the inner version. NUL characters are stripped
            // from the last pair only, and the text is wrapped in parentheses with a dash after
            // the second pair.
            string v1 = Chr(Convert.ToInt32(shu18, 16)) + Chr(Convert.ToInt32(shu19, 16));
            string shu20 = sDhold.Substring(332, 2);
            string shu21 = sDhold.Substring(334, 2);
            string v2 = Chr(Convert.ToInt32(shu20, 16)) + Chr(Convert.ToInt32(shu21, 16));
            string shu22 = sDhold.Substring(336, 2);
            string shu23 = sDhold.Substring(338, 2);
            string v3 = Chr(Convert.ToInt32(shu22, 16)) + Chr(Convert.ToInt32(shu23, 16));
            string shu24 = sDhold.Substring(340, 2);
            string shu25 = sDhold.Substring(342, 2);
            string v4 = Chr(Convert.ToInt32(shu24, 16)) + Chr(Convert.ToInt32(shu25, 16));
            string shu26 = sDhold.Substring(344, 2);
            string shu27 = sDhold.Substring(346, 2);
            string v5 = Chr(Convert.ToInt32(shu26, 16)) + Chr(Convert.ToInt32(shu27, 16));
            string shu28 = sDhold.Substring(348, 2);
            string shu29 = sDhold.Substring(350, 2);
            string v6 = Chr(Convert.ToInt32(shu28, 16)) + Chr(Convert.ToInt32(shu29, 16));
            sVersionIn = "(" + v1 + v2 + "-" + v3 + v4 + v5 + v6.Replace("\0", "") + ")";
            // For MAX, the DSP debug versions held by ShinebusHelperMainUI are appended after the
            // closing parenthesis.
            if (CommonHelper.DeviceNow == "MAX")
                sVersionIn = "(" + v1 + v2 + "-" + v3 + v4 + v5 + v6.Replace("\0", "") + ")-" + ShinebusHelperMainUI.DSPVersionMainDSPDebug + ShinebusHelperMainUI.DSPVersionSubDSPDebug;
            FirmwareVersion = sVersion + sModbusVersion;
            if (CommonHelper.DeviceNow != "SPH4~10K" && CommonHelper.DeviceNow != "SPA" && CommonHelper.DeviceNow != "SPH3~6K")
            {
                // Outside the SPH and SPA names, the eight bytes from 472 replace the default
                // module text when any of them is not "00"; if all are zero, the digit form is
                // kept.
                if (sDhold.Substring(472, 2).Trim() != "00" || sDhold.Substring(474, 2).Trim() != "00" || sDhold.Substring(476, 2).Trim() != "00" || sDhold.Substring(478, 2).Trim() != "00" || sDhold.Substring(480, 2).Trim() != "00" || sDhold.Substring(482, 2).Trim() != "00" || sDhold.Substring(484, 2).Trim() != "00" || sDhold.Substring(486, 2).Trim() != "00")
                {
                    sInvModule = "S" + sDhold.Substring(472, 2) + "B" + sDhold.Substring(474, 2) + "D" + sDhold.Substring(476, 2) + "T" + sDhold.Substring(478, 2) + "P" + sDhold.Substring(480, 2) + "U" + sDhold.Substring(482, 2) + "M" + sDhold.Substring(484, 2) + sDhold.Substring(486, 2);
                }
            }

            if (CommonHelper.DeviceNowSecondName == "SPH12~30K")
            {
                // The SPH12~30K second name always gets the byte form, whatever DeviceNow is,
                // because this check is separate from the one above.
                sInvModule = "S" + sDhold.Substring(472, 2) + "B" + sDhold.Substring(474, 2) + "D" + sDhold.Substring(476, 2) + "T" + sDhold.Substring(478, 2) + "P" + sDhold.Substring(480, 2) + "U" + sDhold.Substring(482, 2) + "M" + sDhold.Substring(484, 2) + sDhold.Substring(486, 2);
            }

            // Four hex characters at 496 make one 16-bit word. Values 0, 1 and 2 map to names, and
            // any other value keeps the raw hex, so 0x0005 shows as "0005".
            string sBuffer40 = sDhold.Substring(496, 4);
            switch (Convert.ToInt32(sBuffer40, 16))
            {
                case 0:
                    {
                        sTrackerModel = "Independent";
                        break;
                    }
                case 1:
                    {
                        sTrackerModel = "DC Source";
                        break;
                    }
                case 2:
                    {
                        sTrackerModel = "Parallel";
                        break;
                    }
                default:
                    {
                        sTrackerModel = sBuffer40;
                        break;
                    }
            }
            // rundataShow runs last, after every field above has been set.
            rundataShow();
        }
    }
}
