/*
 * Handles serial-port callbacks for the disk auto-update control. Read-request errors (Modbus
 * function codes 3 and 4) are counted in count_ReceivedError. Once past the threshold, the handler
 * cancels cancellationTokenSourceMain, drains the port's queue and waits up to 20 seconds for the
 * stop. Single-write replies are reported by sender name. Resolved frames are written to the flash
 * logger as spaced hex pairs, and the clock-set reply sets ReceivedOKOrder. Parameter replies go
 * to ResolveReceiveArrayData.
 */
using Renrano.Component;
using Renrano.Core;
using Renrano.DuiHelpers;
using Renrano.FlashLoggerHelper;
using Renrano.Shinebus.Helper;
using ShineBus;
using ShineBus.Common;
using static ShineBus.Common.AllEvent;
using ShineBus.SerialPortHelper;
using static ShineBus.SerialPortHelper.ServerSerialPort;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace Renrano.Shinebus.UI.AutoCal
{
    public partial class UCDiskAutoUpdate : BaseUI
    {
        private async void OnReceivedErrorHandler(SerialPortSendModel model, string arg2)
        {
            try
            {
                // Errors without a Modbus model are ignored.
                if (model.CurrentModbusModel != null)
                {
                    // Function code 6 is a single-register write; only its "Overtime" errors are
                    // reported, with the written data.
                    if (model.CurrentModbusModel.FuncCode == 6 && arg2.Contains("Overtime"))
                    {
                        RichboxOutputStrings(model.CurrentModbusModel.Data + "超时");
                    }
                    else if (model.CurrentModbusModel.FuncCode == 3 || model.CurrentModbusModel.FuncCode == 4)
                    {
                        // The counter is reset here only after the threshold is crossed, so it
                        // grows across read errors until then.
                        count_ReceivedError++;
                        dateTimenow = DateTime.Now;


                        // The 1001st counted read error starts the stop sequence.
                        if (count_ReceivedError > 1000)
                        {
                            // Cancelling first lets the main run stop issuing requests before the
                            // queue is drained below.
                            cancellationTokenSourceMain.Cancel();
                            RichboxOutputStrings("连续收到超时错误!");

                            //清空报文
                            while (ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].getCount() != 0)
                            {
                                ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].Clear();
                                Debug.WriteLine("清空报文中...");
                            }

                            count_ReceivedError = 0;
                            RichboxOutputStrings("停止中,请稍后...");
                            // The 20-second token bounds how long WaitBtnClickedStopProcess may
                            // wait.
                            using (var cancellationToken = new CancellationTokenSource(TimeSpan.FromSeconds(20)))//20秒超时
                            {
                                await WaitBtnClickedStopProcess(cancellationToken.Token);
                                if (cancellationTokenSourceMain != null)
                                {
                                    button1.Text = "开始";
                                    cancellationTokenSourceMain.Cancel();
                                    if (cancellationTokenSourceMain.Token.IsCancellationRequested)
                                        cancellationTokenSourceMain.Token.ThrowIfCancellationRequested();
                                    while (ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].getCount() != 0)
                                    {
                                        ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].Clear();
                                    }
                                    RichboxOutputStrings("已停止,流程失败");
                                    await ExportFile();
                                    RichboxOutputStrings("导出文件成功!");
                                    global::Renrano.Shinebus.UI.EEPROMAnalysis.UC_EepromAnalysis.StopSerialPort();
                                    cancellationTokenSourceMain.Cancel();
                                    cancellationTokenSourceMain.Dispose();

                                    if (!ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.IsConnected)
                                        ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.openSerial();

                                }
                            }

                        }
                        // Both timestamps are set on every read error, including those below the
                        // threshold.
                        dateTimeSystem = dateTimenow;
                    }
                }
            }
            catch (Exception error)
            {
                // This is an async void handler, so an exception from any awaited step is logged
                // here rather than reaching the caller.
                DuiHelperLog.WriteErrorLog(error, LogType.UI, 1);
            }
        }



        private void uC_485_Workplace_OnReseiveSingleDataHandler(string str)
        {
        }


        /// <summary>
        /// The sender's Name holds the register address as text: "0", "48" and "2" are recognised,
        /// and any other name is ignored.
        /// </summary>
        private void Downloader_OnReseiveSingleDataHandler(object sender, SendEventArgs e)
        {
            if (e.Sender.Name == "0")
            {
                RichboxOutputStrings("0寄存器设置成功!");
            }
            else if (e.Sender.Name == "48")
            {
                RichboxOutputStrings("校时成功!");
                //停止读取
                IsOpenStartReadMessage = false;
            }
            else if (e.Sender.Name == "2")
            {
                RichboxOutputStrings("关机成功!");
            }
        }

        /// <summary>
        /// Walks the control tree depth-first, setting tlab_&lt;ctrlName&gt; to content and
        /// lab_&lt;ctrlName&gt; to add. For example, ctrlName "Temp" sets tlab_Temp and lab_Temp.
        /// tlab_LLCElectric is always set to "A" whatever ctrlName is.
        /// </summary>
        private void EnumControls(Control container, string ctrlName, string content, string add)
        {
            foreach (Control ctrl in container.Controls)
            {
                if (ctrl is Label)
                {
                    Label lab = ctrl as Label;
                    if (lab.Name == "tlab_LLCElectric")
                    {
                        lab.Text = "A";
                    }
                    else
                    {
                        if (lab.Name == "tlab_" + ctrlName)
                        {
                            lab.Text = content;
                        }
                        if (lab.Name == "lab_" + ctrlName)
                        {
                            lab.Text = add;
                        }
                    }
                }
                // The container has at least one control whenever this loop body runs, so every
                // child is recursed into.
                if (container.Controls.Count > 0)
                {
                    EnumControls(ctrl, ctrlName, content, add);
                }
            }
        }
        private void OnAfterReceivedDataResolve(Tuple<string, string, string, string, string, string, object> o)
        {
            ListViewItem lvItem = new ListViewItem();
            var sendStr = new StringBuilder();
            lvItem.Text = o.Item4;
            // Item2 "R" marks a received frame, and any other value is handled as a send.
            if (o.Item2 == "R")//调用自定义发送的时候o.Item2 可能是S
            {

                // Item6 is a comma-separated string whose second field holds the frame text;
                // without a comma nothing is appended or logged.
                if (o.Item3 != null && o.Item6 != null && o.Item6.Contains(","))
                {
                    sendStr.Append(o.Item6.Split(',')[1].TrimEnd(' ', ',') ?? "");


                    if (FlashLogger.IsWriting)
                    {
                        // The pattern splits after every two characters (\G anchors at the
                        // previous split), and (?!$) avoids a trailing empty piece. For example,
                        // "0110002D" becomes 01, 10, 00, 2D and is joined as "01 10 00 2D".
                        var charCollenction = Regex.Split(sendStr.ToString(), "(?<=\\G.{2})(?!$)").Where(a => !String.IsNullOrEmpty(a) && a != "\r\n").ToList();
                        var outPut = string.Join(" ", charCollenction);
                        flashLoggerExtension.Info($"{DateTime.Now},Received,{outPut}", null);
                    }
                    // The clock-set reply is reported and flagged in ReceivedOKOrder whether or
                    // not frames are being logged.
                    if (sendStr.ToString().Contains("0110002D0006D002"))
                    {
                        // The match is a substring search, so the pattern may appear anywhere in
                        // the received frame.
                        ongetTimeSet("校时回复成功!");
                        ReceivedOKOrder = true;
                    }
                }
            }
            else
            {
                if (sendStr != null)
                {
                    // For sends, the frame text comes from Item5 rather than Item6.
                    sendStr.Append(PubLangSer.Lang(Langs.Data) + ":  " + o.Item5);
                    // The send-side logging runs inside HelperWin.UpdateUI, given this control.
                    HelperWin.UpdateUI(this, () =>
                    {
                        var charCollenction = Regex.Split(o.Item5.ToString(), "(?<=\\G.{2})(?!$)");
                        string s = string.Join(" ", charCollenction);
                        // Send frames are logged only while FlashLogger.IsWriting is set.
                        if (FlashLogger.IsWriting)
                        {
                            flashLoggerExtension.Info($"{DateTime.Now},Send,{s}", null);
                        }
                    });

                }
            }
        }

        private void OnResolveParaData(SerialPortSendModel serialPortSendModel, List<int> arg1, ushort arg2, string arg3, bool arg4, string sRecvCode)
        {
            try
            {
                //解析数组数据
                ResolveReceiveArrayData(arg1, arg2, arg3, sRecvCode, serialPortSendModel.SlaveCode);
            }
            catch (Exception error)
            {
                // Failures while parsing are logged and not rethrown, so one bad reply does not
                // break the receive callback chain.
                DuiHelperLog.WriteErrorLog(error, LogType.UI, 1);
            }

        }

    }
}
