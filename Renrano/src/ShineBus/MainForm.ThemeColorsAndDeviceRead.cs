/*
 * Holds the form's static colour sets for a dark theme, a light theme and shared accent colours,
 * plus a menu renderer that paints items in dark-theme colours. It also holds the serial Modbus
 * polling that reads a device. CreateDeviceReadTask builds the task the start button runs: it
 * cancels any earlier read, resets the UI and opens the selected port, reads the inverter on/off
 * register once through ReadInvertID, then loops on ProcessDeviceData until cancellation or an
 * error ends it. The read helpers share the ctsReadDeviceInformation token, the receive buffer
 * fields and WaitTime, so they are written to run one at a time after that token exists.
 */
using Renrano.Component;
using Renrano.Core;
using Renrano.Shinebus.Helper;
using Renrano.Shinebus.UI.AutoCal;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ShineBus
{
    public partial class MainForm : Form, Renrano.Core.Interface.IApplication
    {
        /// <summary>
        /// Static, so one port configuration is shared by every MainForm instance and by any code
        /// that reaches it through the type.
        /// </summary>
        public static SerialPortConfig savedConfig = new SerialPortConfig();

        #region 黑色主题
        /// <summary>标题色</summary>
        public static Color ctTitle = Color.FromArgb(37, 59, 83);
        /// <summary>菜单色</summary>
        public static Color cpanel = Color.FromArgb(21, 30, 45);
        /// <summary>工作区背景色</summary>
        public static Color cgroupbox = Color.FromArgb(23, 36, 53);
        /// <summary>菜单项色</summary>
        public static Color cfunc = Color.FromArgb(34, 49, 68);
        /// <summary>菜单项被选色</summary>
        public static Color cfunc_clicked = Color.FromArgb(26, 39, 56);
        /// <summary>文本色</summary>
        public static Color ctext = Color.FromArgb(216, 232, 255);
        /// <summary>按钮色</summary>
        public static Color cbutton = Color.FromArgb(20, 136, 255);
        #endregion
        #region 白色主题
        /// <summary>标题色</summary>
        public static Color ctitle1 = Color.FromArgb(54, 108, 179);
        /// <summary>菜单色</summary>
        public static Color cpanel1 = Color.FromArgb(242, 243, 245);
        /// <summary>工作区背景色</summary>
        public static Color cgroupbox1 = Color.FromArgb(222, 224, 227);
        /// <summary>菜单项色</summary>
        public static Color cfunc1 = Color.FromArgb(230, 232, 235);
        /// <summary>菜单项被选色</summary>
        public static Color cfunc_clicked1 = Color.FromArgb(195, 197, 199);
        /// <summary>文本色</summary>
        public static Color ctext1 = Color.FromArgb(37, 59, 83);
        /// <summary>按钮色</summary>
        public static Color cbutton1 = Color.FromArgb(20, 136, 255);
        #endregion

        #region 公共颜色
        /// <summary>标题关闭等警告按钮色</summary>
        public static Color cclose = Color.FromArgb(244, 84, 84);
        /// <summary>主色调，程序内所有明显标明该色的地方</summary>
        public static Color cMain = Color.FromArgb(30, 144, 255);
        #endregion
        /// <summary>
        /// Makes sure the auto-update panel exists through ShowGetPaneltypeByDeviceInstance, then
        /// looks that instance up in dicSubInstance by its type and passes show and message to
        /// ShowControl; with no entry in the dictionary the call does nothing.
        /// </summary>
        internal static void ShowAutoUpdateVersionControl(string controlType, bool show, string message = null)
        {
            Renrano.Shinebus.Helper.ShinebusHelperMainUI.ShowGetPaneltypeByDeviceInstance<Renrano.Shinebus.UI.AutoCal.UCAutoUpdateVerSec>();
            var type = typeof(Renrano.Shinebus.UI.AutoCal.UCAutoUpdateVerSec);
            if (Renrano.Shinebus.Helper.ShinebusHelperMainUI.dicSubInstance.ContainsKey(type))
            {
                var uc = Renrano.Shinebus.Helper.ShinebusHelperMainUI.dicSubInstance[type] as Renrano.Shinebus.UI.AutoCal.UCAutoUpdateVerSec;
                uc.ShowControl(show, message);
            }
        }
        #region [类]修改ToolstripTextbox背景色
        /// <summary>
        /// Replaces only the painting of menu item backgrounds; every other part of the strip keeps
        /// the professional renderer's defaults.
        /// </summary>
        private class MyRenderer : ToolStripProfessionalRenderer
        {
            protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
            {
                // Item coordinates are local to the item, so the fill starts at the origin and
                // covers the item's whole size.
                Rectangle rectItem = new Rectangle(Point.Empty, e.Item.Size);
                // Selected items use the dark title colour and all others the dark-theme text
                // colour, whichever theme is active.
                Color fillColor = e.Item.Selected ? MainForm.ctTitle : MainForm.ctext;
                using (SolidBrush brush = new SolidBrush(fillColor))
                {
                    e.Graphics.FillRectangle(brush, rectItem);
                }
            }
        }
        #endregion



        /// <summary>
        /// Plain settings holder for one automated test case with no logic; listDevices starts as
        /// an empty list, so it is not null on a new instance.
        /// </summary>
        public class AutoTestConfig
        {
            public List<string> listDevices { get; set; } = new List<string>();
            public string Device { get; set; }
            //测试参数类型
            public string Parameter { get; set; }
            //测试参数名称，对应中文备注，精简量程范围用
            public string AnotherName { get; set; }
            //测试的参考值/期望值
            public double StandardValue { get; set; }
            //测试的参考耗时/期望耗时
            public double StandardTime { get; set; }
            public double MinTime { get; set; }
            public double MaxTime { get; set; }
            //期望最小值
            public double MinValue { get; set; }
            //期望最大值
            public double MaxValue { get; set; }
            //0X03读写类型
            public string type { get; set; }
        }
        public static string CurrentSelectedSecondDeviceName = "";
        /// <summary>
        /// Returns a factory rather than a running task, so the caller decides when to start it;
        /// the captured startButton is only touched in finally, to restore its caption.
        /// </summary>
        private Func<Task> CreateDeviceReadTask(Button startButton)
        {
            return async () =>
            {
                try
                {
                    // Cancelling first makes any earlier read loop throw at its next token check
                    // or delay, so two loops do not poll the port together.
                    ctsReadDeviceInformation?.Cancel();

                    // Control state, opening the port and clearing data run through the UI helper,
                    // and the selected device index is captured there before the reads use it.
                    HelperWin.UpdateUI(this, () =>
                    {
                        iDevice = comboBox16.SelectedIndex;
                        Label_outPutDeviceFrm.Text = "";
                        panelSwitchINV.Enabled = false;
                        panel_SetAddr.Enabled = false;

                        ResetToDefaultSettings();

                        OpenSelectedPort();//开启选中的端口

                        clearData();
                        SetParaClear();
                    });

                    // A new source is needed because the previous one was cancelled; ReadInvertID
                    // uses its Token without a null check, so this must come before that call.
                    ctsReadDeviceInformation = new CancellationTokenSource();
                    string add = CommonHelper.DeviceAdd;
                    initialInvertorSwitch = false;
                    await ReadInvertID(add);
                    // The loop has no normal exit: cancellation raises OperationCanceledException
                    // from a token check or Task.Delay, and that reaches the catch below like any
                    // other error.
                    while (true)
                    {
                        ctsReadDeviceInformation?.Token.ThrowIfCancellationRequested();
                        await ProcessDeviceData();
                    }
                }
                catch (Exception ex)
                {
                    HandleError(ex);
                }
                finally
                {
                    // Runs on every exit path, including cancellation; Invoke moves the caption
                    // change onto the UI thread, and both the Chinese and the English stop
                    // captions are set back to start.
                    isTaskRunning = false;
                    System.Diagnostics.Debug.WriteLine("Task ended");
                    Invoke(new Action(() =>
                    {
                        if (startButton.Text == "停止") startButton.Text = "开始";
                        if (startButton.Text == "Stop") startButton.Text = "Start";
                    }));
                }
            };
        }
        #region 获取
        /// <summary>
        /// 读取逆变器开关机状态
        /// </summary>
        /// <param name="add"></param>
        /// <returns></returns>
        private async Task ReadInvertID(string add)
        {
            // Up to five attempts; a valid reply ends the loop early, and a reply that is missing,
            // short, fails the CRC or is a Modbus exception moves on to the next attempt.
            for (int j = 0; j < 5; j++)
            {
                modbusSend(add, (byte)3, (short)0, (short)1);
                string readValue = "";
                string s = "";
                int i = 0;
                // A one-register reply as hex text has 14 characters: 2 for address, 2 for
                // function, 2 for byte count, 4 for the register and 4 for the CRC.
                while (true) //通过循环来实现接收不能一次接收完全的数据
                {
                    readValue = sRecvDataText();
                    await Task.Delay(5, ctsReadDeviceInformation.Token);
                    i++;
                    if (readValue != null)
                    {
                        s += readValue;
                        if (s.Trim().Length == 2 + 2 + 2 + 1 * 4 + 4)
                        {
                            break;
                        }
                    }
                    // Each pass waits about 5 ms, so WaitTime sets the longest wait for one reply
                    // at roughly WaitTime times 5 ms per attempt.
                    if (i == WaitTime)
                    {
                        break;
                    }
                }
                if (s != null && s.Length == 2 + 2 + 2 + 1 * 4 + 4)
                {
                    string readCmdHex = s.Substring(0, 2 + 2 + 2 + 1 * 4); //需要校验的十六进制数
                    byte[] sendcmd = CRCHelper.strToHexByte(readCmdHex);
                    string[] getcrc = crcHL(sendcmd); //对需要校验的十六进制数进行CRC，返回高位在前的两个校验值
                    string recvcrc = s.Substring(2 + 2 + 2 + 1 * 4, 4);
                    if (s != null && recvcrc.Trim().ToUpper() == (getcrc[0] + getcrc[1]).Trim().ToUpper())
                    {
                        string s0 = s.Substring(2, 2);
                        // Function codes 0x83, 0x84 and 0x86 are Modbus exception replies (the
                        // request function with the high bit set), so they carry no register
                        // value.
                        if (s0 != "86" && s0 != "83" && s0 != "84")
                        {
                            // The register is big-endian: for data 00 01, high 0 and low 1 give
                            // 0*256+1 = 1, which switches the control on; any other value turns it
                            // off.
                            int high = Convert.ToInt32(s.Substring(6, 2), 16);
                            int low = Convert.ToInt32(s.Substring(8, 2), 16);
                            int value = high * 256 + low;
                            string valueText = value.ToString();
                            // Values above 32767 wrap when cast to short, so 65535 becomes -1.
                            dataInvertor = (short)ushort.Parse(valueText);
                            HelperWin.UpdateUI(this, () =>
                            {
                                if (dataInvertor == 1) uiSwitchInvertor.Active = true; else uiSwitchInvertor.Active = false;
                            });
                            initialInvertorSwitch = true;
                            break;
                        }
                    }
                }
            }
            // After the attempts, if the result field is still empty, a failure notice built from
            // two localized strings is raised through ShowInformationHandler with false.
            if (result == null || result == "")
            {
                ShinebusHelperMainUI.ShowInformationHandler.Invoke(false, PubLangSer.Lang((Langs)565) + PubLangSer.Lang((Langs)555));
            }
        }

        /// <summary>
        /// 一个线程的方式去获取modbus modbus7D41数据
        /// </summary>
        /// <param name="function"></param>
        /// <param name="addr"></param>
        /// <param name="firstadd"></param>
        /// <returns></returns>
        public async Task<List<int>> getdata7D(byte function, string addr, short firstadd)
        {
            // a is a shared field used as the receive buffer; it is cleared here and before each
            // attempt so old text never joins a new reply.
            a = "";
            List<int> lst = new List<int>();
            // Up to seven attempts, each asking for 120 registers from firstadd with the given
            // function code; if none succeeds, the returned list is empty.
            for (int j = 0; j < 7; j++)
            {
                modbusSend(addr, function, firstadd, (short)120);
                string readValue = "";
                a = "";
                int i = 0;
                while (true) //通过循环来实现接收不能一次接收完全的数据
                {
                    // Unlike ReadInvertID, the token is checked on every poll, so a stop request
                    // ends the read between receives.
                    ctsReadDeviceInformation?.Token.ThrowIfCancellationRequested();
                    readValue = sRecvDataText();
                    await Task.Delay(5, ctsReadDeviceInformation.Token);
                    i++;
                    if (readValue != null)
                    {
                        a += readValue;
                        // For 120 registers the reply is 2+2+2+480+4 = 490 hex characters, where
                        // 480 is 120 registers of two bytes at two characters each.
                        if (a.Trim().Length == 2 + 2 + 2 + 240 * 2 + 4)//找到符合格式的 就拼接好的信息立即结束 如果不符合 缩减之前的操作时间
                        {
                            break;
                        }
                    }
                    if (i == WaitTime)
                    {
                        break;
                    }
                }
                string s = a;
                if (s != null)
                {
                    if (s.Length == 2 + 2 + 2 + 240 * 2 + 4)
                    {
                        string readCmdHex = s.Substring(0, 2 + 2 + 2 + 240 * 2); //需要校验的十六进制数
                        byte[] sendcmd = CRCHelper.strToHexByte(readCmdHex);
                        string[] getcrc = crcHL(sendcmd); //对需要校验的十六进制数进行CRC，返回高位在前的两个校验值
                        string recvcrc = s.Substring(2 + 2 + 2 + 240 * 2, 4);
                        if (s != null && recvcrc.Trim().ToUpper() == (getcrc[0] + getcrc[1]).Trim().ToUpper())
                        {
                            string s0 = s.Substring(2, 2);
                            if (s0 != "86" && s0 != "83" && s0 != "84")
                            {
                                // Once the six header characters are stripped, a holds only the
                                // 480 register characters and keeps them while getInt16Data is
                                // called for indices 0 to 119.
                                a = s.Remove(0, 2 + 2 + 2);  //将获取到的数据的地址和功能码及字节数去除
                                for (int n = 0; n < 120; n++)
                                {
                                    // byte.Parse(n.ToString()) turns the loop index into a byte,
                                    // which fits because n stays below 120.
                                    lst.Add(getInt16Data(byte.Parse(n.ToString()))); //向结果集添加数据
                                }
                                break;
                            }
                        }
                    }
                }
            }
            return lst;
        }
        #endregion

        #region 以下为综合数据显示读取
        private async Task getdataGridView()
        {
            // Both buffers are emptied so the length checks below see only this cycle's data.
            sDhold = ""; sDinputIII = "";
            await getdataasync(3, 0);
            await getdataasync(3, 45);
            await getdataasync(3, 90);
            await getdataasync(3, 355);
            await getdataAFCIAsync(3, 3269, "9");

            // Cancellation is checked between stages so a stop request ends the cycle before the
            // next read or parse.
            ctsReadDeviceInformation?.Token.ThrowIfCancellationRequested();
            if (_UC_JPTLXACGridInfo != null)
                await _UC_JPTLXACGridInfo.ToRead();

            ctsReadDeviceInformation?.Token.ThrowIfCancellationRequested();
            // Data03 parses only when the holding-register buffer has exactly 540 characters; any
            // other length skips parsing for this cycle.
            if (sDhold.Length == 540)
            {
                ctsReadDeviceInformation?.Token.ThrowIfCancellationRequested();
                Data03();
            }
            // Input registers (function 4) are read from 3000 and 3125 before the off-grid parse,
            // and Data04_III runs only if sDinputIII then holds exactly 1000 characters.
            await getdata7DAsync(4, 3000);
            await getdata7DAsync(4, 3125);
            await Data04_Offgrid();
            if (sDinputIII.Length == 1000)
            {
                ctsReadDeviceInformation?.Token.ThrowIfCancellationRequested();
                Data04_III();
            }
        }
        #endregion
    }
}
