/*
 * Runs automated calibration steps on the partial CommandProcesser class: writing a model number
 * or serial number to a device over a serial port, reading an EEPROM image, and starting a CSV
 * comparison. It also holds helpers for generating combinations and for screenshotting a control.
 * The two write steps share one pattern. They apply an optional baud rate, make sure the port is
 * open, drain any buffered input, and send an array-write frame built by MessageGenerationModule.
 * They then wait up to interval_time milliseconds for output_value on the view model to change.
 * Every step honours both the caller's token and the shared
 * UCAutoUpdateVerSec.cancellationTokenSourceMainRead token.
 */
using Renrano.Component;
using Renrano.Component.Cls;
using Renrano.Core;
using Renrano.Shinebus.Helper;
using Renrano.Shinebus.SerialPortHelper;
using Renrano.Shinebus.UI.EEPROMAnalysis;
using ShineBus.Common;
using ShineBus.SerialPortHelper;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reactive.Joins;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;
using System.Xml.Linq;
using Timer = System.Timers.Timer;

namespace Renrano.Shinebus.UI.AutoCal;


public partial class CommandProcesser
{
    public async Task LongRunningIsSendReadMessageSetModelAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
    {
        // The baud rate changes only when baud_rate parses as an integer and differs from the
        // port's current setting; an empty or non-numeric value leaves the port unchanged.
        if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.baud_rate) && int.TryParse(VM_AutoUConfigueModelParas.baud_rate, out var rate))
            if (this.shinebusDevice.DicServerSerialPort[this.Downloader.SerialHelpeName].serialPortHelper.serialPort.BaudRate != rate)
                this.shinebusDevice.DicServerSerialPort[this.Downloader.SerialHelpeName].serialPortHelper.serialPort.BaudRate = rate;

        // The loop repeats until a reply arrives, unless a retry limit is configured below, which
        // turns it into a single attempt.
        var isLongTerm = true;                      //长久 （用来退出）

        while (isLongTerm)
        {
            // Either the caller's token or the shared main-read source cancels the step with
            // OperationCanceledException at the start of every pass.
            cancellationToken.ThrowIfCancellationRequested();
            //如果用户取消操作直接推出循环
            UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();


            // The port is reopened if closed, for example after an EEPROM step has closed it.
            if (!this.shinebusDevice.DicServerSerialPort[this.Downloader.SerialHelpeName].serialPortHelper.serialPort.IsOpen)
                this.shinebusDevice.DicServerSerialPort[this.Downloader.SerialHelpeName].serialPortHelper.openSerial();

            // Stale received data is cleared until getCount reports zero, so leftover bytes are
            // not taken as the answer to this write.
            while (this.shinebusDevice.DicServerSerialPort[this.Downloader.SerialHelpeName].getCount() > 0)
            {
                this.shinebusDevice.DicServerSerialPort[this.Downloader.SerialHelpeName].Clear();
                continue;
            }


            // Any non-empty maximum_number_of_retries limits the step to one attempt; the number
            // itself is not read here.
            if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.maximum_number_of_retries)) isLongTerm = false;
            var vm = VM_AutoUConfigueModelParas;

            // The current step is reported to the UI before anything is sent.
            NotifiedMessageShowStep(vm);

            // Clearing output_value first means the wait below reacts to a value set during this
            // attempt rather than one left from before.
            VM_AutoUConfigueModelParas.output_value = string.Empty;

            // A frame is sent only when start_register parses as a ushort (0–65535) and
            // write_value is non-empty; otherwise only cancellation is checked and the wait still
            // runs.
            if (ushort.TryParse(VM_AutoUConfigueModelParas.start_register, out var Register) && !string.IsNullOrEmpty(VM_AutoUConfigueModelParas.write_value))
            {

                var modifiedString = VM_AutoUConfigueModelParas.write_value.Trim();

                // The prefix test is case-sensitive and uses the raw write_value, while the
                // resolvers receive the trimmed copy.
                if (VM_AutoUConfigueModelParas.write_value.StartsWith("S"))
                {
                    // Each resolved model number is cast to short and becomes one register value
                    // in the frame.
                    var listModelNum = ModelSettingHelper.ResolveSBDTPUModelNumber(modifiedString).Select(o => (short)o);

                    // slave_address goes through int.Parse, so a non-numeric address throws
                    // FormatException.
                    var lst = MessageGenerationModule.GetArrayDataWriteMessage(int.Parse(vm.slave_address), Register, listModelNum);
                    this.Downloader.SendCustomDataMethod(this.Downloader.SerialHelpeName, lst, true, true, VM_AutoUConfigueModelParas);
                }
                else
                {
                    var listModelNum = ModelSettingHelper.ResolveABDTPUMSModelNumber(modifiedString).Select(o => (short)o);
                    var lst = MessageGenerationModule.GetArrayDataWriteMessage(int.Parse(vm.slave_address), Register, listModelNum);
                    this.Downloader.SendCustomDataMethod(this.Downloader.SerialHelpeName, lst, true, true, VM_AutoUConfigueModelParas);
                }


            }
            else
            {
                UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
            }

            //回复指令响应
            var waiter = new PropertyChangedWaiter<VM_AutoUConfigueModel>(VM_AutoUConfigueModelParas, nameof(VM_AutoUConfigueModel.output_value));

            try
            {
                // The wait length comes from interval_time, not a fixed value: "2000" gives 2
                // seconds. A non-numeric interval_time throws FormatException.
                var propertyChanged = await TaskUtils.HasPropertyChangedWithinTwoSecondsAsync(VM_AutoUConfigueModelParas, nameof(VM_AutoUConfigueModelParas.output_value),
                    TimeSpan.FromMilliseconds(int.Parse(VM_AutoUConfigueModelParas.interval_time)));

                if (propertyChanged)
                {
                    vm.output_value = VM_AutoUConfigueModelParas.output_value;
                    // A reply marks the step with StepResult and leaves the loop, ending the
                    // method normally.
                    VM_AutoUConfigueModelParas.result = StepResult;

                    break;
                }
            }
            catch (OperationCanceledException ex)
            {

            }

            // With a retry limit and no reply, the single attempt ends in TimeoutException;
            // without one, the loop retries until a reply or cancellation.
            if (!isLongTerm)
            {
                throw new TimeoutException();
            }

        }
    }

    public async Task LongRunningIsSendReadMessageSetSNAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
    {
        if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.baud_rate) && int.TryParse(VM_AutoUConfigueModelParas.baud_rate, out var rate))
            if (this.shinebusDevice.DicServerSerialPort[this.Downloader.SerialHelpeName].serialPortHelper.serialPort.BaudRate != rate)
                this.shinebusDevice.DicServerSerialPort[this.Downloader.SerialHelpeName].serialPortHelper.serialPort.BaudRate = rate;

        var isLongTerm = true;                      //长久 （用来退出）

        while (isLongTerm)
        {
            cancellationToken.ThrowIfCancellationRequested();
            //如果用户取消操作直接推出循环
            UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
            if (!this.shinebusDevice.DicServerSerialPort[this.Downloader.SerialHelpeName].serialPortHelper.serialPort.IsOpen)
                this.shinebusDevice.DicServerSerialPort[this.Downloader.SerialHelpeName].serialPortHelper.openSerial();

            while (this.shinebusDevice.DicServerSerialPort[this.Downloader.SerialHelpeName].getCount() > 0)
            {
                this.shinebusDevice.DicServerSerialPort[this.Downloader.SerialHelpeName].Clear();
                continue;
            }


            if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.maximum_number_of_retries)) isLongTerm = false;
            var vm = VM_AutoUConfigueModelParas;

            NotifiedMessageShowStep(vm);

            VM_AutoUConfigueModelParas.output_value = string.Empty;
            if (ushort.TryParse(VM_AutoUConfigueModelParas.start_register, out var Register) && !string.IsNullOrEmpty(VM_AutoUConfigueModelParas.write_value))
            {
                var modifiedString = VM_AutoUConfigueModelParas.write_value.Trim();

                // Characters of the trimmed serial are converted by ConvertCharsToUlong, each
                // result is cast to short, and the values are kept in a list so they can be
                // padded.
                var listModelNum = DuiHelperModbusProtocol.ConvertCharsToUlong(modifiedString.Trim().ToList()).Select(o => (short)o).ToList();

                int len = listModelNum.Count();
                // The list is padded with zeros up to bit_length entries. If conversion yields 7
                // values and bit_length is 10, three zeros are added. A longer list is not
                // truncated, and an unparsable bit_length means no padding.
                if (ushort.TryParse(VM_AutoUConfigueModelParas.bit_length, out var bit_length))
                {
                    for (int i = 0; i < (bit_length - len); i++)
                    {
                        listModelNum.Add(0);
                    }
                }

                // The padded list becomes one array-write frame starting at the parsed register.
                var lst = MessageGenerationModule.GetArrayDataWriteMessage(int.Parse(vm.slave_address), Register, listModelNum).ToList();
                this.Downloader.SendCustomDataMethod(this.Downloader.SerialHelpeName, lst.ToArray(), true, true, VM_AutoUConfigueModelParas);
            }
            else
            {
                UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
            }

            //回复指令响应
            var waiter = new PropertyChangedWaiter<VM_AutoUConfigueModel>(VM_AutoUConfigueModelParas, nameof(VM_AutoUConfigueModel.output_value));

            try
            {
                var propertyChanged = await TaskUtils.HasPropertyChangedWithinTwoSecondsAsync(VM_AutoUConfigueModelParas, nameof(VM_AutoUConfigueModelParas.output_value),
                    TimeSpan.FromMilliseconds(int.Parse(VM_AutoUConfigueModelParas.interval_time)));

                if (propertyChanged)
                {
                    vm.output_value = VM_AutoUConfigueModelParas.output_value;
                    VM_AutoUConfigueModelParas.result = StepResult;

                    break;
                }
            }
            catch (OperationCanceledException ex)
            {

            }


            if (!isLongTerm)
            {
                throw new TimeoutException();
            }

        }
    }

    public async Task LongRunningReadEEPROMAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
    {


        // The baud rate is applied exactly as in the write steps.
        if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.baud_rate) && int.TryParse(VM_AutoUConfigueModelParas.baud_rate, out var rate))
            if (this.shinebusDevice.DicServerSerialPort[this.Downloader.SerialHelpeName].serialPortHelper.serialPort.BaudRate != rate)
                this.shinebusDevice.DicServerSerialPort[this.Downloader.SerialHelpeName].serialPortHelper.serialPort.BaudRate = rate;

        //如果用户取消操作直接推出循环
        UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();


        // Cancelling the shared main-read source clears DICData, discarding partly collected
        // EEPROM data; each call adds another registration.
        UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.Register(DICData.Clear);

        var vm = VM_AutoUConfigueModelParas;

       // If control is not a UC_SerialportControl, the cast yields null and the next line throws
       // NullReferenceException.
       var uC_485_UseNewSerialPort = control as UC_SerialportControl;


       // The port is closed and DisabledToRead is set so the EEPROM reader can take over the raw
       // SerialPort.
       serialPortHelper = uC_485_UseNewSerialPort.ShineBusDownload.DicServerSerialPort[uC_485_UseNewSerialPort.downloader.SerialHelpeName].serialPortHelper;
        //关闭串口
        serialPortHelper.serialPort.Close();
        //不允许操作
        serialPortHelper.DisabledToRead = true;
        // A fresh CancellationTokenSource is stored on the view model and disposed when the method
        // returns.
        using var cts = VM_AutoUConfigueModelParas.ToCancellationToken = new CancellationTokenSource();
        NotifiedMessageShowStep(vm);

        if (control is UC_SerialportControl uC_485_UseNewSerialPortBs)
        {
            serialPortHelper = uC_485_UseNewSerialPortBs.ShineBusDownload.DicServerSerialPort[uC_485_UseNewSerialPortBs.downloader.SerialHelpeName].serialPortHelper;
            try
            {

                // An empty DICData means a fresh read: Config/EEPROM under the program directory
                // is deleted with its contents and recreated. When earlier data is still held, the
                // folder is kept.
                if (DICData.Count == 0)
                {
                    //默认Config/EEPROM路径创建
                    var tempDesk = Path.Combine(Service.ProgramDir, "Config", "EEPROM");
                    if (Directory.Exists(tempDesk))
                        Directory.Delete(tempDesk, true);
                    Directory.CreateDirectory(tempDesk);

                }
                //关闭串口
                serialPortHelper.serialPort.Close();
                //不允许操作
                serialPortHelper.DisabledToRead = true;

                // The reader receives write_value, the shared token, the DICData collection it
                // fills, and the SerialPort, and returns whether it succeeded.
                var result = await UC_EepromAnalysis.ReadEEPROM.Invoke(VM_AutoUConfigueModelParas.write_value, UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token, DICData, serialPortHelper.serialPort);

                // A false result is reported as cancellation.
                if (!result) throw new OperationCanceledException();

            }
            catch (Exception ex)
            {
                // Any failure, including the cancellation raised above, reaches the caller as
                // OperationCanceledException.
                throw new OperationCanceledException();
            }
        }

    }

    public async Task LongRunningCompareEEPROMAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
    {

        var vm = VM_AutoUConfigueModelParas;

        NotifiedMessageShowStep(vm);

        // The CSV is created only when write_value is non-empty, and it runs under the shared
        // main-read token.
        if (!string.IsNullOrEmpty(vm.write_value))
        {
            await CreatCsvFile(UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token, VM_AutoUConfigueModelParas);
        }

        // Cancellation is checked after the CSV work, so a cancel during it still fails the step.
        cancellationToken.ThrowIfCancellationRequested();
        UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
    }

    /// <summary>
    /// 生成所有可能的组合
    /// </summary>
    /// <param name="array">源数组</param>
    /// <param name="length">每个组合的长度</param>
    static List<List<T>> GetCombinations<T>(T[] array, int length)
    {
        List<List<T>> psbValue = new List<List<T>>();
        // Produces the length-sized combinations in index order. For {a,b,c} with length 2, the
        // result is [a,b], [a,c], [b,c]. Length 0 gives one empty list, and a length above
        // array.Length gives none.
        GenerateCombinations(array, new T[length], 0, 0, psbValue);
        return psbValue;
    }

    //这个函数用于生成组合
    static void GenerateCombinations<T>(T[] array, T[] combination, int startIndex, int depth, List<List<T>> result)
    {
        //如果当前深度等于给定的组合长度，加入结果并退出
        if (depth == combination.Length)
        {
            // A copy is stored because the combination buffer is reused by every branch.
            result.Add(new List<T>(combination));
            return;
        }
        // The upper bound leaves room for the remaining positions: with 3 items, length 2 and
        // depth 0, i runs only from 0 to 1.
        for (int i = startIndex; i <= array.Length - (combination.Length - depth); i++)
        {
            combination[depth] = array[i];

            // The next position starts after i, so no element repeats and the source order is
            // kept.
            GenerateCombinations(array, combination, i + 1, depth + 1, result);

        }
    }

    /// <summary>
    /// 传入窗体，截图保存到目录，文件路径通过FileName返回
    /// </summary>
    /// <param name="control"></param>
    /// <returns></returns>
    public static string Snipate(Control control, string DirecoryPath,ref string FileName)
    {
        string psbPath = string.Empty;
        try
        {
            Directory.CreateDirectory(DirecoryPath);
            // The name is stamped to the second, so two captures in the same second write to the
            // same file.
            string path = Path.Combine(DirecoryPath, "form_screenshot" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".png");
            FileName = psbPath = path;
            control.UpdateUI(() =>
            {


                // 获取窗口的大小
                Rectangle windowSize = control.ClientRectangle;

                // 创建一个新的位图，大小与窗口相同
                using (Bitmap screenshot = new Bitmap(windowSize.Width, windowSize.Height, PixelFormat.Format32bppArgb))
                {

                    // 获取窗口的位置
                    Point windowLocation = control.PointToScreen(Point.Empty);

                    // 获取屏幕上的窗口图像
                    using (Graphics graphics = Graphics.FromImage(screenshot))
                    {
                        // Screen pixels under the control's client area are copied, so any window
                        // covering it appears in the image.
                        graphics.CopyFromScreen(
                            windowLocation.X, windowLocation.Y, 0, 0, windowSize.Size, CopyPixelOperation.SourceCopy);
                    }

                    // 保存截图
                    screenshot.Save(path, ImageFormat.Png);

                }
            });
            // The path is handed back through FileName and returned.
            return psbPath;

        }
        catch (Exception e)
        { }


        // Any exception returns an empty string; FileName keeps the path if the failure happened
        // after it was assigned.
        return string.Empty;

    }





}
