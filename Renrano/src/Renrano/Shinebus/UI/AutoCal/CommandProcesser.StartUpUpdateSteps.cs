/*
 * These CommandProcesser methods run the steps of an automatic update: recording a table file, or
 * building a patch from two files and sending it, plus reporting table differences and deleting
 * generated files under the Config folder. Each step follows the same pattern. It sets the serial
 * port baud rate from the item, checks the shared main-read cancellation token, and gives the item
 * a new CancellationTokenSource that is also reachable through
 * Current_Updatding_Item_vM_AutoUConfigueModel. It then closes the serial port, sets
 * DisabledToRead and hands the port to a record routine. Success is read from the shared flags
 * IsRecordSuccessful and GetPatchresult, which each step resets first. Awaited steps turn failures
 * into OperationCanceledException, while the Immediately steps start the work in the background
 * and return.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Renrano.Component.Cls;
using Renrano.Core;
using Renrano.DuiHelpers;
using Renrano.Shinebus.UI.EEPROMAnalysis;
using ShineBus;
using ShineBus.Common;
using ShineBus.SerialPortHelper;
using static ShineBus.MainForm;

namespace Renrano.Shinebus.UI.AutoCal
{
    public partial class CommandProcesser
	{
        /// <summary>
        /// Compares the two named data sets through ExcelInsertValueUtilities. The callback
        /// receives two dictionaries, one for the original table and one for the final table. Each
        /// maps a row key to the column indices that differ, and the callback appends one readable
        /// line per row to stringBuilder. When the helper returns true, a prepared workbook named
        /// "&lt;dataName1&gt;_&lt;dataName2&gt;差异.xlsx" is copied from ProgramDir\Config\EEPROM
        /// into Directory, replacing any file already there.
        /// </summary>
        private void ShowDifferent(string dataName1, string dataName2, StringBuilder stringBuilder, string Directory)
        {
            bool nissan = ExcelInsertValueUtilities.GetDifferentColumnExcelAndCSVFileAutoUpdate(dataName1, dataName2, new Action<Dictionary<int, List<int>>, Dictionary<int, List<int>>>((GetInitialDictionaryDifferentPart , GetFinalDictionaryDifferentPart) =>
            {
                // Both halves are upper-cased, so listLetter holds 52 entries: A to Z and then A
                // to Z again. Index 0 maps to 'A', 25 to 'Z' and 26 back to 'A'. An index of 52 or
                // more throws ArgumentOutOfRangeException.
                string letters = "abcdefghijklmnopqrstuvwxyz", letters2 = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
                string allLetters = letters + letters2;
                List<char> listLetter = new List<char>();
                foreach (char letter in allLetters)
                {
                    listLetter.Add(char.ToUpper(letter));
                }
                if (GetInitialDictionaryDifferentPart != null && GetInitialDictionaryDifferentPart.Count > 0)
                {
                    stringBuilder.AppendLine( $"{dataName1},{dataName2}原始表存在差异");
                    foreach (var item in GetInitialDictionaryDifferentPart)
                    {
                        // Keys and column indices are printed one-based for rows and as letters
                        // for columns. For example, key 4 with columns [0, 2] gives "'A5','C5'",
                        // and the appended line is "行5:['A5','C5']".
                        var str = string.Join(",", item.Value.Select(o => string.Format("'{0}{1}'", listLetter[o], item.Key + 1)));
                        var str_M = string.Format("行{0}:[{1}]", item.Key+1, str);
                        stringBuilder.AppendLine(str_M);
                    }
                }
                // The final-table report uses the same row format, but its header joins the two
                // names with an underscore instead of a comma.
                if (GetFinalDictionaryDifferentPart != null && GetFinalDictionaryDifferentPart.Count > 0)
                {
                    stringBuilder.AppendLine($"{dataName1}_{dataName2}最终表存在差异");
                    foreach (var item in GetFinalDictionaryDifferentPart)
                    {
                        var str = string.Join(",", item.Value.Select(o => string.Format("'{0}{1}'", listLetter[o], item.Key + 1)));
                        var str_M = string.Format("行{0}:[{1}]", item.Key+1, str);
                        stringBuilder.AppendLine(str_M);
                    }
                }
            }));
            // The copy happens only when the comparison helper returns true. File.Copy throws if
            // the template workbook is missing from the Config\EEPROM folder.
            if (nissan)
            {
                string exCsv = $"{dataName1}_{dataName2}差异";
                List<string> dataN = new List<string>() { dataName1, dataName2 };
                // Inside this method the parameter named Directory hides System.IO.Directory, so
                // this name refers to the passed-in folder path.
                string commonDiffExcelD = $@"{Directory}\{exCsv}.xlsx";
                string commonDiffExcelS = Path.Combine(Service.ProgramDir, "Config", "EEPROM", exCsv + ".xlsx");
                File.Copy(commonDiffExcelS, commonDiffExcelD, true);
            }
        }
        // 抽取通用的文件删除逻辑
        private void DeleteFiles(IEnumerable<string> fileNames)
        {
            // Each name is resolved under ProgramDir\Config and deleted only if it exists, so
            // missing names are skipped. A name that appears twice is also harmless, because the
            // second existence check finds the file already gone.
            foreach (var fileName in fileNames)
            {
                var csvfullPath = Path.Combine(Service.ProgramDir, "Config", fileName);
                if (File.Exists(csvfullPath))
                {
                    File.Delete(csvfullPath);
                }
            }
        }

        // 优化后的主逻辑
        public void OptimizeFileDeletion()
        {
            // Gathers every name to delete before any deletion happens. The list can hold the same
            // name more than once, and DeleteFiles tolerates that.
            var filesToDelete = new List<string>();

            // 批量生成动态文件名
            filesToDelete.AddRange(DICData.Keys.Select(dat => dat + ".xlsx"));
            // Every key in DICData contributes two names, one ending in .xlsx and one ending in
            // .csv.
            filesToDelete.AddRange(DICData.Keys.Select(dat => dat + ".csv"));
            // The loop runs for i = 0 and i = 1, adding the xlsx and txt difference outputs for
            // EEData1 against EEData2 and EEData3.
            for (int i = 0; i < 2; i++)
            {
                filesToDelete.Add($"EEData1_EEData{i + 2}差异.xlsx");
                filesToDelete.Add($"EEData1_EEData{i + 2}_行列差异.txt");
            }
            // 静态文件列表预定义为数组
            string[] staticFiles =
            {
                "EEData1_EEData2差异.xlsx",
                "EEData1_EEData3差异.xlsx",
                "EEData2_EEData3差异.xlsx",
                "EEData2_EEData3_行列差异.txt",
               
            };

            // Some of these fixed names repeat entries already added by the loop above.
            filesToDelete.AddRange(staticFiles);
            DeleteFiles(filesToDelete);
        }
        /// <summary>
        /// Every step except LongRunningIs_start_up_SuccessfulAsync calls this wrapper first,
        /// passing the item so SetBaudRate can use its settings.
        /// </summary>
        private async Task RealOK(VM_AutoUConfigueModel vM_AutoUConfigueModel)
        {
            await SetBaudRate(vM_AutoUConfigueModel);
        }
        /// <summary>
        /// Only stores its arguments in shared fields: ok becomes "1", and path, pathfile and
        /// tokentemp take the other values. It contains no await, so it finishes synchronously. The
        /// update steps clear path, ok and pathfile at their start.
        /// </summary>
        private async Task SendStringAutoupdate(string arg1, typeFile @file, CancellationToken token)
        {
            ok = "1";
            path = arg1;
            pathfile = @file.ToString();
            tokentemp = token;
        }
        /// <summary>
        /// Runs the patch update and waits for it to finish. The two file names in write_value are
        /// copied to temporary files on the desktop, a patch is generated, and the method waits for
        /// GetPatchresult to become true. It then runs the patch record routine with a 600-second
        /// limit. A failed result, or a cancellation, leaves the method as
        /// OperationCanceledException.
        /// </summary>
        public async Task LongRunningIs_start_dif_up_SuccessfulAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            await RealOK(VM_AutoUConfigueModelParas);

            int count = 0;
            bool isLongTerm = true;
            // An empty or non-numeric baud_rate leaves the port unchanged. For example, "115200"
            // is written only when the port is currently at another rate, such as 9600.
            if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.baud_rate) && int.TryParse(VM_AutoUConfigueModelParas.baud_rate, out var rate))
            {
                if (shinebusDevice.DicServerSerialPort[this.Downloader.SerialHelpeName].serialPortHelper.serialPort.BaudRate != rate)
                {
                    //SetBAudRate
                    shinebusDevice.DicServerSerialPort[this.Downloader.SerialHelpeName].serialPortHelper.serialPort.BaudRate = rate;
                }
            }
            // Throws before any shared state changes if the main read has already been cancelled.
            UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
            // The new token source is stored on the item and disposed when this block ends. A
            // later cancel call may therefore hit a disposed source, which
            // LongRunning_Cancel_Update_ItemCancel_Async catches.
            using (VM_AutoUConfigueModelParas.ToCancellationToken = new CancellationTokenSource())
            {
                // Resets the shared flag and fields so that values left by a previous item are not
                // read as this item's result.
                IsRecordSuccessful = false;

                Current_Updatding_Item_vM_AutoUConfigueModel = VM_AutoUConfigueModelParas;
                this.path = string.Empty;
                this.ok = string.Empty;
                this.pathfile = string.Empty;


                //修改RecordFile方法，成功则Task成功，失败则抛出异常
                VM_AutoUConfigueModel vm = VM_AutoUConfigueModelParas;
                NotifiedMessageShowStep(vm);
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();
                // The connection check uses whichever helper the field holds at this moment; the
                // field is replaced a few lines below with the helper taken from the control.
                if (!serialPortHelper.IsConnected) serialPortHelper.openSerial();
                if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.maximum_number_of_retries))
                    isLongTerm = false;


                //路劲都是同一路径下
                UC_SerialportControl uC_485_UseNewSerialPort = this.control as UC_SerialportControl;
                serialPortHelper = uC_485_UseNewSerialPort.ShineBusDownload.DicServerSerialPort[uC_485_UseNewSerialPort.downloader.SerialHelpeName].serialPortHelper;
                // The port is closed and marked DisabledToRead before it is handed to the record
                // routine.
                serialPortHelper.serialPort.Close();
                serialPortHelper.DisabledToRead = true;
                string pathSource = Path.Combine(this.pathSourceString, VM_AutoUConfigueModelParas.write_value);
                try
                {
                    #region 根据备份文件替换指定文件生成补丁包
                    GetPatchresult = false;
                    string CurrenttypeFile = ".bin";
                    MainForm Form = ShinebusHelpWin.MajorForm as MainForm;
                    // write_value must hold at least two names separated by ';', or Split(';')[1]
                    // throws IndexOutOfRangeException. For example, "a.hex;b.hex" selects .hex. A
                    // mixed pair such as "a.bin;b.hex" keeps the default .bin, because Contains
                    // must match in both names.
                    if (VM_AutoUConfigueModelParas.write_value.Split(';')[0].Contains(".bin") && VM_AutoUConfigueModelParas.write_value.Split(';')[1].Contains(".bin"))
                    {
                        CurrenttypeFile = ".bin";
                    }
                    else if (VM_AutoUConfigueModelParas.write_value.Split(';')[0].Contains(".hex") && VM_AutoUConfigueModelParas.write_value.Split(';')[1].Contains(".hex"))
                    {
                        CurrenttypeFile = ".hex";
                    }

                    // The temporary copies take the detected extension and are overwritten on each
                    // run.
                    var path1 = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + "\\outPutDesktopPatchtemp" + CurrenttypeFile;
                    var path2 = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + "\\outPutDesktopPatchtemp2" + CurrenttypeFile;
                    File.Copy(Path.Combine(this.pathSourceString, VM_AutoUConfigueModelParas.write_value.Split(';')[0]), path1, true);
                    File.Copy(Path.Combine(this.pathSourceString, VM_AutoUConfigueModelParas.write_value.Split(';')[1]), path2, true);
                    // Patch generation runs on the thread pool. DownloadPatch receives a fixed zip
                    // path and true for .bin or false for .hex. A non-empty message counts as
                    // failure and raises OperationCanceledException, which the catch below
                    // rethrows.
                    await Task.Run(() =>
                    {
                        ShinebusHelpWin.ActionShowMessage?.Invoke("操作步骤:生成补丁中...");
                        var CurrenttypeList = Form.LoadingTemplateAndPatchBySymbol(path1, path2);
                        string msg = DownloadPatch.Invoke(Application.StartupPath + "\\Form\\Shinebus升级文件\\MIC3002T\\覆盖Bootloader\\测试P102.zip", CurrenttypeFile == ".hex" ? false : true);
                        if (!string.IsNullOrEmpty(msg))
                        {
                            UCAutoUpdateVerSec.ActionShowMessage?.Invoke("操作步骤:异常,未生成补丁包失败");
                            throw new OperationCanceledException();
                        }

                    });
                    #endregion
                    UCAutoUpdateVerSec.ActionShowMessage?.Invoke("操作步骤:生成补丁中...");
                    // Polls once per second until GetPatchresult becomes true. This loop checks no
                    // cancellation token and has no time limit.
                    while (!GetPatchresult)
                    {
                        await Task.Delay(1000);
                    }
                    TimeSpan timeout = TimeSpan.FromSeconds(600);

                    Control control = this.control;
                    if (control is UC_SerialportControl uC_485_UseNewSerialPortBs)
                    {
                        serialPortHelper = uC_485_UseNewSerialPortBs.ShineBusDownload.DicServerSerialPort[uC_485_UseNewSerialPortBs.downloader.SerialHelpeName].serialPortHelper;
                        serialPortHelper.serialPort.Close();
                        serialPortHelper.DisabledToRead = true;
                        //串口设置BaudRate
                        if (int.TryParse(baud, out int baudValue))
                        {
                            serialPortHelper.serialPort.BaudRate = baudValue;
                        }
                        // The record routine receives the item's own token, not the token supplied
                        // to the lambda. A false result is reported as a failure and raised as
                        // OperationCanceledException.
                        bool getPasswordSuccessful = await TaskUtils.ExecuteWithTimeout(token => RecordFileUseSerialPortAutoUpdatePatchDif(path1, path2, VM_AutoUConfigueModelParas.ToCancellationToken.Token, serialPortHelper.serialPort, serialPortHelper, VM_AutoUConfigueModelParas, this.pathSourceString.ToString(), CurrenttypeFile), timeout);
                        if (!getPasswordSuccessful)
                        {
                            UCAutoUpdateVerSec.ActionShowMessage?.Invoke("操作步骤:异常," + VM_AutoUConfigueModelParas.write_value + "升级失败");
                            throw new OperationCanceledException();
                        }
                    }
                    else
                    {
                        // When the control is not a serial-port control, the record routine runs
                        // without a port but with the same 600-second limit.
                        bool getPasswordSuccessful = await TaskUtils.ExecuteWithTimeout(token => RecordFileAutoUpdatePatchDif(path1, path2, VM_AutoUConfigueModelParas.ToCancellationToken.Token, this.pathSourceString.ToString(), CurrenttypeFile), timeout);
                        if (!getPasswordSuccessful)
                        {
                            UCAutoUpdateVerSec.ActionShowMessage?.Invoke("操作步骤:异常," + VM_AutoUConfigueModelParas.write_value + "升级失败");
                            throw new OperationCanceledException();
                        }
                    }
                    // The temporary files are removed only on this success path; after an
                    // exception they stay on the desktop until the next run overwrites them.
                    if (File.Exists(path1)) File.Delete(path1);
                    if (File.Exists(path2)) File.Delete(path2);
                    // Returns early only if GetPatchresult was cleared during the record step. In
                    // that case the trailing delay and the cancellation checks are skipped.
                    if (!GetPatchresult) return;
                }
                catch (Exception ex)
                {
                    // Cancellation is rethrown as a new OperationCanceledException. Any other
                    // exception is logged and reported through NotifiedMessage, and the method
                    // then continues and completes normally.
                    if (ex is OperationCanceledException) throw new OperationCanceledException();
                    DuiHelperLog.WriteErrorLog(ex, LogType.异常, 1);
                    Debug.WriteLine("升级异常中断...");
                    NotifiedMessage?.Invoke("升级异常中断...", vm, this);
                }


                //If CancellationConfiguration throw an exception properly upward to enable processing abort
                //a task from the external world
                int threadId = Thread.CurrentThread.ManagedThreadId;
                count++;
                // After a one-second pause both tokens are checked, so a cancellation requested
                // during the step surfaces here as OperationCanceledException.
                await Task.Delay(1000);
                cancellationToken.ThrowIfCancellationRequested();
                UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
            }
        }
        /// <summary>
        /// 0527添加：直接升级
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <param name="VM_AutoUConfigueModelParas"></param>
        /// <returns></returns>
        public async Task LongRunningIs_start_dif_up_Immediately_SuccessfulAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            // Prepares the patch like the awaited variant, but the record routine is started in
            // the background and not awaited. The token source is created without a using block,
            // so it stays undisposed and can still be cancelled after this method returns.
            await RealOK(VM_AutoUConfigueModelParas);

            int count = 0;
            bool isLongTerm = true;
            if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.baud_rate) && int.TryParse(VM_AutoUConfigueModelParas.baud_rate, out var rate))
            {
                if (shinebusDevice.DicServerSerialPort[this.Downloader.SerialHelpeName].serialPortHelper.serialPort.BaudRate != rate)
                {
                    //SetBAudRate
                    shinebusDevice.DicServerSerialPort[this.Downloader.SerialHelpeName].serialPortHelper.serialPort.BaudRate = rate;
                }
            }
            UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
            VM_AutoUConfigueModelParas.ToCancellationToken = new CancellationTokenSource();

            IsRecordSuccessful = false;
            Current_Updatding_Item_vM_AutoUConfigueModel = VM_AutoUConfigueModelParas;
            this.path = string.Empty;
            this.ok = string.Empty;
            this.pathfile = string.Empty;


            //修改RecordFile方法，成功则Task成功，失败则抛出异常
            VM_AutoUConfigueModel vm = VM_AutoUConfigueModelParas;
            NotifiedMessageShowStep(vm);
            if (!serialPortHelper.IsConnected) serialPortHelper.openSerial();
            if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.maximum_number_of_retries))
                isLongTerm = false;


            //路劲都是同一路径下
            UC_SerialportControl uC_485_UseNewSerialPort = this.control as UC_SerialportControl;
            serialPortHelper = uC_485_UseNewSerialPort.ShineBusDownload.DicServerSerialPort[uC_485_UseNewSerialPort.downloader.SerialHelpeName].serialPortHelper;
            serialPortHelper.serialPort.Close();
            serialPortHelper.DisabledToRead = true;
            string pathSource = Path.Combine(this.pathSourceString, VM_AutoUConfigueModelParas.write_value);

            try
            {
                #region 根据备份文件替换指定文件生成补丁包
                string CurrenttypeFile = ".bin";
                // path1 and path2 are built while CurrenttypeFile is still ".bin", so the
                // temporary files keep that extension whatever type is detected below. The
                // detected type is what gets passed on.
                var path1 = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + "\\outPutDesktopPatchtemp" + CurrenttypeFile;
                var path2 = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + "\\outPutDesktopPatchtemp2" + CurrenttypeFile;
                // Leftover temporary files from an earlier run are deleted before the new copies
                // are made.
                if (File.Exists(path1)) File.Delete(path1);
                if (File.Exists(path2)) File.Delete(path2);
                GetPatchresult = false;
                MainForm Form = ShinebusHelpWin.MajorForm as MainForm;
                if (VM_AutoUConfigueModelParas.write_value.Split(';')[0].Contains(".bin") && VM_AutoUConfigueModelParas.write_value.Split(';')[1].Contains(".bin"))
                {
                    CurrenttypeFile = ".bin";
                }
                else if (VM_AutoUConfigueModelParas.write_value.Split(';')[0].Contains(".hex") && VM_AutoUConfigueModelParas.write_value.Split(';')[1].Contains(".hex"))
                {
                    CurrenttypeFile = ".hex";
                }
                File.Copy(Path.Combine(this.pathSourceString, VM_AutoUConfigueModelParas.write_value.Split(';')[0]), path1, true);
                File.Copy(Path.Combine(this.pathSourceString, VM_AutoUConfigueModelParas.write_value.Split(';')[1]), path2, true);
                await Task.Run(() =>
                {
                    ShinebusHelpWin.ActionShowMessage?.Invoke("操作步骤:生成补丁中...");
                    var CurrenttypeList = Form.LoadingTemplateAndPatchBySymbol(path1, path2);
                    string msg = DownloadPatch.Invoke(Application.StartupPath + "\\Form\\Shinebus升级文件\\MIC3002T\\覆盖Bootloader\\测试P102.zip", CurrenttypeFile == ".hex" ? false : true);
                    if (!string.IsNullOrEmpty(msg))
                    {
                        UCAutoUpdateVerSec.ActionShowMessage?.Invoke("操作步骤:异常,未生成补丁包失败");
                        throw new OperationCanceledException();
                    }

                });
                #endregion
                UCAutoUpdateVerSec.ActionShowMessage?.Invoke("操作步骤:生成补丁中...");
                while (!GetPatchresult)
                {
                    await Task.Delay(1000);
                }
                //等补丁伟发送成功的时候再发升级的命令
                TimeSpan timeout = TimeSpan.FromSeconds(300);
                Control control = this.control;
                if (control is UC_SerialportControl uC_485_UseNewSerialPortBs)
                {
                    serialPortHelper = uC_485_UseNewSerialPortBs.ShineBusDownload.DicServerSerialPort[uC_485_UseNewSerialPortBs.downloader.SerialHelpeName].serialPortHelper;
                    //串口设置BaudRate
                    if (int.TryParse(baud, out int baudValue))
                    {
                        serialPortHelper.serialPort.BaudRate = baudValue;
                    }

                    // StartNew with a lambda that returns a Task yields a Task<Task>, and the
                    // result is discarded here. The method neither waits for the record routine
                    // nor observes its exceptions, and the temporary files are not deleted in this
                    // method.
                    _ = Task.Factory.StartNew(() => RecordFileUseSerialPortAutoUpdatePatchDifImmediately(path1, path2, VM_AutoUConfigueModelParas.ToCancellationToken.Token, serialPortHelper.serialPort, serialPortHelper, VM_AutoUConfigueModelParas, this.pathSourceString.ToString(), CurrenttypeFile));
                }
                else
                {
                    _ = Task.Factory.StartNew(() => RecordFileAutoUpdatePatchDifImmediately(path1, path2, VM_AutoUConfigueModelParas.ToCancellationToken.Token, this.pathSourceString.ToString(), CurrenttypeFile));
                }
                if (!GetPatchresult) return;
            }
            catch (Exception ex)
            {
                // Every exception, cancellation included, is logged and reported rather than
                // rethrown, unlike in the awaited patch variant.
                DuiHelperLog.WriteErrorLog(ex, LogType.异常, 1);
                Debug.WriteLine("升级异常中断...");
                NotifiedMessage?.Invoke("升级异常中断...", vm, this);
            }


            //If CancellationConfiguration throw an exception properly upward to enable processing abort
            //a task from the external world
            int threadId = Thread.CurrentThread.ManagedThreadId;
            count++;
            await Task.Delay(1000);
            cancellationToken.ThrowIfCancellationRequested();
            UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
        }

        /// <summary>
        /// 包括升级的读表
        /// </summary>
        /// <returns></returns>
        public async Task LongRunningIs_start_up_SuccessfulAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            // Records the table file named by write_value and waits for the result. Unlike the
            // sibling steps, it does not call RealOK.
            if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.baud_rate) && int.TryParse(VM_AutoUConfigueModelParas.baud_rate, out var rate))
            {
                if (shinebusDevice.DicServerSerialPort[this.Downloader.SerialHelpeName].serialPortHelper.serialPort.BaudRate != rate)
                {
                    shinebusDevice.DicServerSerialPort[this.Downloader.SerialHelpeName].serialPortHelper.serialPort.BaudRate = rate;
                }
            }
            UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
            VM_AutoUConfigueModel vm = VM_AutoUConfigueModelParas;
            using (VM_AutoUConfigueModelParas.ToCancellationToken = new CancellationTokenSource())
            {
                IsRecordSuccessful = false;
                //修改RecordFile方法，成功则Task成功，失败则抛出异常
                {
                    NotifiedMessageShowStep(vm);
                }

                //路劲都是同一路径下
                string pathSource = Path.Combine(this.pathSourceString, VM_AutoUConfigueModelParas.write_value);
                Control control = this.control;
                if (control is UC_SerialportControl uC_485_UseNewSerialPortBs)
                {
                    serialPortHelper = uC_485_UseNewSerialPortBs.ShineBusDownload.DicServerSerialPort[uC_485_UseNewSerialPortBs.downloader.SerialHelpeName].serialPortHelper;
                    try
                    {
                        serialPortHelper.serialPort.Close();
                        serialPortHelper.DisabledToRead = true;
                        // The record task is stored in the shared Task_result_start_up field
                        // before it is awaited.
                        Task_result_start_up = UC_EepromAnalysis.RecordFileUseSerialPort(pathSource,VM_AutoUConfigueModelParas.ToCancellationToken.Token,serialPortHelper.serialPort,serialPortHelper);
                        await Task_result_start_up;
                        // The step succeeds only if IsRecordSuccessful is true once the record
                        // task completes. Any exception, including this one, is replaced by a
                        // plain OperationCanceledException.
                        if (!IsRecordSuccessful) throw new OperationCanceledException();
                    }
                    catch (Exception)
                    {
                        throw new OperationCanceledException();
                    }
                }
                else
                {
                    try
                    {
                        // When the control is not a serial-port control, the record runs without a
                        // port and follows the same success rule.
                        Task_result_start_up = UC_EepromAnalysis.RecordFile(pathSource, VM_AutoUConfigueModelParas.ToCancellationToken.Token);
                        await Task_result_start_up;
                        if (!IsRecordSuccessful) throw new OperationCanceledException();
                    }
                    catch (Exception)
                    {
                        throw new OperationCanceledException();
                    }
                }
            }
        }
        /// <summary>
        /// 0527添加：直接升级
        /// </summary>
        /// <returns></returns>
        public async Task LongRunninIs_start_up_Successful_ImmediatelyAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            // Starts the table record and returns without waiting for it. The method contains no
            // await, so it runs synchronously up to launching the background task. The token
            // source is created without a using block, so it stays usable for a later cancel call.
            if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.baud_rate) && int.TryParse(VM_AutoUConfigueModelParas.baud_rate, out var rate))
            {
                if (shinebusDevice.DicServerSerialPort[this.Downloader.SerialHelpeName].serialPortHelper.serialPort.BaudRate != rate)
                {
                    shinebusDevice.DicServerSerialPort[this.Downloader.SerialHelpeName].serialPortHelper.serialPort.BaudRate = rate;
                }
            }
            UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
            VM_AutoUConfigueModelParas.ToCancellationToken = new CancellationTokenSource();
            IsRecordSuccessful = false;
            Current_Updatding_Item_vM_AutoUConfigueModel = VM_AutoUConfigueModelParas;
            // The new item is stored in Current_Updatding_Item_vM_AutoUConfigueModel before
            // actionCancellItem is called with it.
            actionCancellItem(VM_AutoUConfigueModelParas);
            //修改RecordFile方法，成功则Task成功，失败则抛出异常
            {
                VM_AutoUConfigueModel vm = VM_AutoUConfigueModelParas;
                NotifiedMessageShowStep(vm);
            }

            //路劲都是同一路径下
            string pathSource = Path.Combine(this.pathSourceString, VM_AutoUConfigueModelParas.write_value);
            Control control = this.control;
            if (control is UC_SerialportControl uC_485_UseNewSerialPortBs)
            {
                serialPortHelper = uC_485_UseNewSerialPortBs.ShineBusDownload.DicServerSerialPort[uC_485_UseNewSerialPortBs.downloader.SerialHelpeName].serialPortHelper;

                // StartNew with an async lambda returns as soon as the lambda reaches its first
                // await. Errors inside are only written to Debug output and are never passed back
                // to the caller.
                _ = Task.Factory.StartNew(async () =>
                {
                    try
                    {
                        // In this variant RealOK runs inside the background task, so the baud rate
                        // is set after this method has already returned.
                        await RealOK(VM_AutoUConfigueModelParas);
                        serialPortHelper.serialPort.Close();
                        serialPortHelper.DisabledToRead = true;
                        Task_result_start_up = UC_EepromAnalysis.RecordFileUseSerialPort(pathSource, VM_AutoUConfigueModelParas.ToCancellationToken.Token, serialPortHelper.serialPort, serialPortHelper);
                        await Task_result_start_up;
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine(ex?.ToString() + "升级出错!!!!!!!!!!!!!!!!!!!");
                    }
                });
            }
            else
            {
                _ = Task.Factory.StartNew(async () =>
                {
                    try
                    {
                        await RealOK(VM_AutoUConfigueModelParas);
                        Task_result_start_up = UC_EepromAnalysis.RecordFile(pathSource, VM_AutoUConfigueModelParas.ToCancellationToken.Token);
                        await Task_result_start_up;
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine(ex?.ToString() + "升级出错!!!!!!!!!!!!!!!!!!!");
                    }
                });
            }
        }

        /// <summary>
        /// 第三方直接升级
        /// </summary>
        /// <returns></returns>
        public async Task LongRunningIs_start_up_ThirdPart_SuccessfulAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            // Like LongRunningIs_start_up_SuccessfulAsync, but the serial branch calls
            // RecordFileUseSerialPortThirdPart, and neither branch stores its task in
            // Task_result_start_up.
            await RealOK(VM_AutoUConfigueModelParas);

            if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.baud_rate) && int.TryParse(VM_AutoUConfigueModelParas.baud_rate, out var rate))
            {
                if (shinebusDevice.DicServerSerialPort[this.Downloader.SerialHelpeName].serialPortHelper.serialPort.BaudRate != rate)
                {
                    shinebusDevice.DicServerSerialPort[this.Downloader.SerialHelpeName].serialPortHelper.serialPort.BaudRate = rate;
                }
            }
            UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
            VM_AutoUConfigueModel vm = VM_AutoUConfigueModelParas;
            using (VM_AutoUConfigueModelParas.ToCancellationToken = new CancellationTokenSource())
            {
                IsRecordSuccessful = false;
                //修改RecordFile方法，成功则Task成功，失败则抛出异常
                {
                    NotifiedMessageShowStep(vm);
                }
                //路劲都是同一路径下
                string pathSource = Path.Combine(this.pathSourceString, VM_AutoUConfigueModelParas.write_value);
                Control control = this.control;
                if (control is UC_SerialportControl uC_485_UseNewSerialPortBs)
                {
                    serialPortHelper = uC_485_UseNewSerialPortBs.ShineBusDownload.DicServerSerialPort[uC_485_UseNewSerialPortBs.downloader.SerialHelpeName].serialPortHelper;
                    try
                    {
                        serialPortHelper.serialPort.Close();
                        serialPortHelper.DisabledToRead = true;
                        await UC_EepromAnalysis.RecordFileUseSerialPortThirdPart(pathSource, VM_AutoUConfigueModelParas.ToCancellationToken.Token, serialPortHelper.serialPort, serialPortHelper);
                        // Any failure of the record routine, or an IsRecordSuccessful flag still
                        // false afterwards, leaves the method as OperationCanceledException.
                        if (!IsRecordSuccessful) throw new OperationCanceledException();
                    }
                    catch (Exception)
                    {
                        throw new OperationCanceledException();
                    }
                }
                else
                {
                    try
                    {
                        await UC_EepromAnalysis.RecordFile(pathSource, VM_AutoUConfigueModelParas.ToCancellationToken.Token);
                        if (!IsRecordSuccessful) throw new OperationCanceledException();
                    }
                    catch (Exception)
                    {
                        throw new OperationCanceledException();
                    }
                }
            }
        }


        /// <summary>
        /// 只读表不向下进行 
        /// 全流程只读表
        /// component比较升级后的表1、只读表、表2
        /// 间隔查找导入表
        /// </summary>
        /// <returns></returns>
        public async Task LongRunningIs_start_up_No_Search_SuccessfulAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            // Records the table without the search step when a serial-port control is present.
            await RealOK(VM_AutoUConfigueModelParas);
            if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.baud_rate) && int.TryParse(VM_AutoUConfigueModelParas.baud_rate, out var rate))
            {
                if (shinebusDevice.DicServerSerialPort[this.Downloader.SerialHelpeName].serialPortHelper.serialPort.BaudRate != rate)
                {
                    //SetBAudRate
                    shinebusDevice.DicServerSerialPort[this.Downloader.SerialHelpeName].serialPortHelper.serialPort.BaudRate = rate;
                }
            }
            UCAutoUpdateVerSec.cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();

            VM_AutoUConfigueModel vm = VM_AutoUConfigueModelParas;
            using (VM_AutoUConfigueModelParas.ToCancellationToken = new CancellationTokenSource())
            {
                IsRecordSuccessful = false;
                //修改RecordFile方法，成功则Task成功，失败则抛出异常
                {
                    NotifiedMessageShowStep(vm);
                }
                //路劲都是同一路径下
                string pathSource = Path.Combine(this.pathSourceString, VM_AutoUConfigueModelParas.write_value);
                Control control = this.control;
                if (control is UC_SerialportControl uC_485_UseNewSerialPortBs)
                {
                    serialPortHelper = uC_485_UseNewSerialPortBs.ShineBusDownload.DicServerSerialPort[uC_485_UseNewSerialPortBs.downloader.SerialHelpeName].serialPortHelper;
                    try
                    {
                        serialPortHelper.serialPort.Close();
                        serialPortHelper.DisabledToRead = true;
                        Task_result_start_up = UC_EepromAnalysis.RecordFileUseSerialPortNoSearch(pathSource, VM_AutoUConfigueModelParas.ToCancellationToken.Token, serialPortHelper.serialPort, serialPortHelper);
                        await Task_result_start_up;

                        // The flag is set to true right after the record task completes, so the
                        // check on the next line cannot throw. In the serial branch, success
                        // depends only on the record task finishing without an exception.
                        IsRecordSuccessful = true;
                        if (!IsRecordSuccessful) throw new OperationCanceledException();
                    }
                    catch (Exception)
                    {
                        throw new OperationCanceledException();
                    }
                }
                else
                {
                    try
                    {
                        // The non-serial branch still depends on IsRecordSuccessful, which must
                        // become true while RecordFile runs.
                        Task_result_start_up = UC_EepromAnalysis.RecordFile(pathSource, VM_AutoUConfigueModelParas.ToCancellationToken.Token);
                        await Task_result_start_up;
                        if (!IsRecordSuccessful) throw new OperationCanceledException();
                    }
                    catch (Exception)
                    {
                        throw new OperationCanceledException();
                    }
                }
            }
        }
        /// <summary>
        /// Cancels the item currently being processed through its stored token source. The
        /// parameter is optional, and the step message is shown only when an item is passed.
        /// </summary>
        public async Task LongRunning_Cancel_Update_ItemCancel_Async(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas = null)
        {
            await RealOK(VM_AutoUConfigueModelParas);

            // The one-millisecond delay makes the rest of the method continue after a timer delay.
            await Task.Delay(1);
            if (VM_AutoUConfigueModelParas is { } vm)
            {
                NotifiedMessageShowStep(vm);
            }
            // Items with no token source, or whose source is already cancelled, are skipped.
            // Reading IsCancellationRequested on a disposed source does not throw, but calling
            // Cancel on it does.
            if (Current_Updatding_Item_vM_AutoUConfigueModel != null && Current_Updatding_Item_vM_AutoUConfigueModel.ToCancellationToken != null && !Current_Updatding_Item_vM_AutoUConfigueModel.ToCancellationToken.IsCancellationRequested)
            {
                try
                {
                    Current_Updatding_Item_vM_AutoUConfigueModel.ToCancellationToken.Cancel();
                }
                catch (ObjectDisposedException)
                {
                    // The item has already finished and released its token source.
                }
            }
        }
    }
}
