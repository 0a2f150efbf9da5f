using Renrano.Component.Cls;
using Renrano.Component.Cls.AIAnalysis;
using static Renrano.Component.Cls.TaskUtils;
using static Renrano.Shinebus.UI.AutoCal.UCAutoUpdateVerSec;
using Renrano.Core;
using Renrano.DuiHelpers;
using Renrano.Shinebus.UI.AutoUpdateProcess;
using Renrano.SQLite;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ScottPlot.Plottables;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reactive;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Text;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Renrano.Shinebus.UI.AutoCal
{
    public partial class CommandProcesser
    {
        /// <summary>
        /// Sends write_value as a text command through PRDMeasurementTool and, once the send
        /// returns, judges the fixed text "发送成功" rather than any reply. It returns StatusTask.No on
        /// a pass. With maximum_number_of_retries empty it retries every interval_time until it
        /// passes or is cancelled.
        /// </summary>
        public async Task<StatusTask> equalNet(VM_AutoUConfigueModel VM_AutoUConfigueModelParas, CancellationToken cancellationToken, byte Funcode, Func<string[], bool, string, bool> funcgetcompareItem, Func<bool, string, bool> funcgetItem = null)
        {
            // Stays true for endless retries. A set maximum_number_of_retries clears it, which
            // turns the step into a single attempt that ends in TimeoutException on a miss.
            bool isLongTerm = true;
            try
            {
                // The step is announced once, before the first attempt, not on each retry.
                NotifiedMessageShowStep(VM_AutoUConfigueModelParas);
                while (isLongTerm)
                {
                    try
                    {
                        // Both tokens are checked: the caller's token for this step and the shared
                        // main-read source that stops the whole run.
                        cancellationToken.ThrowIfCancellationRequested();
                        cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                        string sendString = string.Empty;
                        // Any non-empty value allows exactly one attempt, whatever number it
                        // holds; the count itself is never parsed.
                        if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.maximum_number_of_retries))
                            isLongTerm = false;
                        // A missing update_Type or write_value only repeats the main-read
                        // cancellation check; the attempt still goes on, and an empty write_value
                        // then skips the send below.
                        if (string.IsNullOrEmpty(VM_AutoUConfigueModelParas.update_Type) || string.IsNullOrEmpty(VM_AutoUConfigueModelParas.write_value))
                            cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                        // Without slave_address nothing is sent, and the attempt only waits
                        // interval_time before the retry check.
                        if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.slave_address))
                        {
                            // DataModel is cast with as; if it is not an AutoUConfigueModel, the
                            // next line throws NullReferenceException, the catch-all swallows it
                            // and the attempt counts as failed.
                            AutoUConfigueModel dataModelVM = VM_AutoUConfigueModelParas.DataModel as AutoUConfigueModel;
                            //192.168.123.182:30000
                            string ipPortStr = dataModelVM.slave_address;
                            // The address must hold exactly one ':'. For example, "host:5025"
                            // gives ["host","5025"] and port 5025, while a bare host or a
                            // non-numeric port takes the error branch below.
                            string[] splitResult = ipPortStr.Split(':');
                            if (splitResult.Length == 2 && int.TryParse(splitResult[1], out int port))
                            {
                                string ip = splitResult[0];

                                // A new tool is built on each attempt from the parsed host and
                                // port.
                                PRDMeasurementTool pRDMeasurementTool = new PRDMeasurementTool(ip, port);

                                if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.write_value))
                                {
                                    // Success is assumed once SendCommand returns. An exception
                                    // from it lands in the catch-all below, and the loop retries.
                                    pRDMeasurementTool.SendCommand(VM_AutoUConfigueModelParas.write_value);
                                    string resu = "发送成功";
                                    dataModelVM.output_value = string.Empty;

                                    // Starts true, so with neither callback given the step passes
                                    // on the send alone.
                                    bool result = true;
                                    List<string> Itemlist = new List<string>() { resu };
                                    dataModelVM.output_value = resu;
                                    // funcgetcompareItem is used when given; funcgetItem is used
                                    // only when funcgetcompareItem is null.
                                    if (funcgetcompareItem != null)
                                    {
                                        List<string> countDistinct = new List<string>() { resu };
                                        // compare_value is split on '|' into the accepted values,
                                        // so "A|B" gives two entries. A null compare_value throws
                                        // here, and the catch-all swallows it as a failed attempt.
                                        string[] list_compare_value = VM_AutoUConfigueModelParas.compare_value.Split('|');
                                        // Itemlist holds one entry, so the callback runs once and
                                        // receives the starting true as its incoming result.
                                        foreach (var item in Itemlist)
                                        {
                                            result = funcgetcompareItem?.Invoke(list_compare_value, result, item) ?? false;
                                        }
                                    }
                                    else if (funcgetItem != null)
                                    {
                                        foreach (var item in Itemlist)
                                        {
                                            result = funcgetItem?.Invoke(result, item) ?? false;
                                        }
                                    }

                                    // On a miss nothing is recorded as the result; the loop waits
                                    // interval_time and tries again, or times out when it is
                                    // limited to one attempt.
                                    if (result)
                                    {
                                        // On a pass, StepResult is copied into the step model, and
                                        // RawVal and output_value both get the judged text before
                                        // the model is posted to messageChannel.
                                        VM_AutoUConfigueModelParas.result = StepResult;
                                        dataModelVM.output_value = resu;
                                        VM_AutoUConfigueModelParas.RawVal = resu;
                                        messageChannel.AddMessageToChannelAsync(new List<VM_AutoUConfigueModel>() { VM_AutoUConfigueModelParas });
                                        cancellationToken.ThrowIfCancellationRequested();
                                        cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                                        return StatusTask.No;
                                    }
                                }
                            }
                            else
                            {
                                // The error text stays in output_value, and the loop retries after
                                // interval_time like any other failed attempt.
                                dataModelVM.output_value = "IP端口格式错误，无法正确解析";
                            }
                        }
                        // interval_time is in milliseconds; an empty or non-numeric value means no
                        // wait between attempts. Only the main-read token can cut this wait short,
                        // not the caller's token.
                        if (int.TryParse(VM_AutoUConfigueModelParas.interval_time, out int interval_time))
                            await Task.Delay(interval_time, cancellationTokenSourceMainRead.Token);
                    }
                    catch (TimeoutException ex)
                    {
                        // Timeouts and task cancellations raised inside an attempt all leave the
                        // method as a plain OperationCanceledException, so callers see one
                        // cancellation type.
                        throw new OperationCanceledException();
                    }
                    catch (TaskCanceledException ex)
                    {
                        throw new OperationCanceledException();
                    }
                    catch (OperationCanceledException ex)
                    {
                        throw new OperationCanceledException();
                    }
                    catch (Exception ex)
                    {
                    }
                    // Any other exception was swallowed above, so a throwing attempt counts here
                    // the same as a failed comparison.
                    if (!isLongTerm)
                    {

                        // Reached only after the single allowed attempt did not pass. It is thrown
                        // outside the inner try, so it is not turned into a cancellation.
                        throw new TimeoutException();
                    }
                }
            }
            finally
            {
            }
            return StatusTask.Completed;
        }

        /// <summary>
        /// Hands the command to the WT3000Demo.exe helper instead of sending it directly. The host
        /// and write_value go into a fixed file beside the exe, the exe runs, and its standard
        /// output is the text the callbacks judge. Retry, cancellation and timeout rules match
        /// equalNet.
        /// </summary>
        public async Task<StatusTask> equalNetCommandWT3000(VM_AutoUConfigueModel VM_AutoUConfigueModelParas, CancellationToken cancellationToken, byte Funcode, Func<string[], bool, string, bool> funcgetcompareItem, Func<bool, string, bool> funcgetItem = null)
        {
            bool isLongTerm = true;
            try
            {
                NotifiedMessageShowStep(VM_AutoUConfigueModelParas);
                while (isLongTerm)
                {
                    try
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                        string sendString = string.Empty;
                        if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.maximum_number_of_retries))
                            isLongTerm = false;
                        if (string.IsNullOrEmpty(VM_AutoUConfigueModelParas.update_Type) || string.IsNullOrEmpty(VM_AutoUConfigueModelParas.write_value))
                            cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                        if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.slave_address))
                        {
                            AutoUConfigueModel dataModelVM = VM_AutoUConfigueModelParas.DataModel as AutoUConfigueModel;
                            //192.168.123.182:30000
                            string ipPortStr = dataModelVM.slave_address;
                            string[] splitResult = ipPortStr.Split(':');
                            if (splitResult.Length == 2 && int.TryParse(splitResult[1], out int port))
                            {
                                string ip = splitResult[0];

                                // An empty write_value skips the helper run entirely, and the
                                // attempt counts as a miss.
                                if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.write_value))
                                {

                                    // The helper and its input file live in a fixed folder under
                                    // the program directory.
                                    string pathSourceString = Renrano.Core.Service.ProgramDir + "\\Config\\AutoUpdateVerSecDirectory\\WT3000";
                                    // 固定写入的文件路径
                                    string filePath = Path.Combine(pathSourceString, "WT3000Demo_file.bat");
                                    // 写入文件内容
                                    StringBuilder content = new StringBuilder();
                                    // The file holds two lines: the host on the first line and the
                                    // command on the second.
                                    content.AppendLine(ip);
                                    content.AppendLine(VM_AutoUConfigueModelParas.write_value);
                                    try
                                    {
                                        // A failed write is ignored, so the exe then reads
                                        // whatever the file held before.
                                        File.WriteAllText(filePath, content.ToString());
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                    string exePath = Path.Combine(pathSourceString, "WT3000Demo.exe");

                                    // The arguments are a fixed string; the per-step data reaches
                                    // the exe only through the file written above.
                                    string arguments = "arg1 arg2 arg3";

                                    // Blocks this thread until the exe exits. When the exe cannot
                                    // start, the exception message comes back as the output and is
                                    // judged like a reply.
                                    string String = ExecuteExeWithArguments(exePath, arguments);
                                    string resu = String;

                                    dataModelVM.output_value = string.Empty;
                                    bool result = true;
                                    List<string> Itemlist = new List<string>() { resu };
                                    dataModelVM.output_value = resu;
                                    if (funcgetcompareItem != null)
                                    {
                                        List<string> countDistinct = new List<string>() { resu };
                                        // The '|'-separated parts, for example "A|B", are passed
                                        // to the callback together with the exe output.
                                        string[] list_compare_value = VM_AutoUConfigueModelParas.compare_value.Split('|');
                                        foreach (var item in Itemlist)
                                        {
                                            result = funcgetcompareItem?.Invoke(list_compare_value, result, item) ?? false;
                                        }
                                    }
                                    else if (funcgetItem != null)
                                    {
                                        foreach (var item in Itemlist)
                                        {
                                            result = funcgetItem?.Invoke(result, item) ?? false;
                                        }
                                    }
                                    // A pass copies StepResult and the exe output to the models;
                                    // this path does not set RawVal or post to messageChannel.
                                    if (result)
                                    {
                                        VM_AutoUConfigueModelParas.result = StepResult;
                                        dataModelVM.output_value = resu;

                                        cancellationToken.ThrowIfCancellationRequested();
                                        cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                                        return StatusTask.No;
                                    }
                                }
                            }
                            else
                            {
                                dataModelVM.output_value = "IP端口格式错误，无法正确解析";
                            }
                        }
                        if (int.TryParse(VM_AutoUConfigueModelParas.interval_time, out int interval_time))
                            await Task.Delay(interval_time, cancellationTokenSourceMainRead.Token);
                    }
                    catch (TimeoutException ex)
                    {
                        throw new OperationCanceledException();
                    }
                    catch (TaskCanceledException ex)
                    {
                        throw new OperationCanceledException();
                    }
                    catch (OperationCanceledException ex)
                    {
                        throw new OperationCanceledException();
                    }
                    catch (Exception ex)
                    {
                    }
                    if (!isLongTerm)
                    {

                        throw new TimeoutException();
                    }
                }
            }
            finally
            {
            }
            return StatusTask.Completed;
        }

        /// <summary>
        /// Downloads the file named by write_value from the instrument's FTP root, anonymous login,
        /// into the desktop screenshot folder. An image is added to the current Word report. The
        /// step then judges the text "发送成功", or empty text when nothing was downloaded, so a
        /// failed download fails.
        /// </summary>
        public async Task<StatusTask> equalNetCommandWT3000Download(VM_AutoUConfigueModel VM_AutoUConfigueModelParas, CancellationToken cancellationToken, byte Funcode, Func<string[], bool, string, bool> funcgetcompareItem, Func<bool, string, bool> funcgetItem = null)
        {
            bool isLongTerm = true;
            try
            {
                NotifiedMessageShowStep(VM_AutoUConfigueModelParas);
                while (isLongTerm)
                {
                    try
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                        string sendString = string.Empty;
                        if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.maximum_number_of_retries))
                            isLongTerm = false;
                        if (string.IsNullOrEmpty(VM_AutoUConfigueModelParas.update_Type) || string.IsNullOrEmpty(VM_AutoUConfigueModelParas.write_value))
                            cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                        if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.slave_address))
                        {
                            AutoUConfigueModel dataModelVM_WAg = VM_AutoUConfigueModelParas.DataModel as AutoUConfigueModel;

                            // Both variables refer to the same DataModel object: dataModel
                            // supplies step_name for the report, and dataModelVM_WAg receives the
                            // output.
                            AutoUConfigueModel dataModel = VM_AutoUConfigueModelParas.DataModel as AutoUConfigueModel;
                            string localFilePath = "";

                            //192.168.123.182:30000
                            string ipPortStr = dataModelVM_WAg.slave_address;
                            string[] splitResult = ipPortStr.Split(':');
                            // A bad address writes the error text and retries after interval_time;
                            // no download is tried.
                            if (splitResult.Length == 2 && int.TryParse(splitResult[1], out int port))
                            {

                                string ip = splitResult[0];

                                // An empty write_value leaves no file name to fetch, so the
                                // attempt is a miss.
                                if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.write_value))
                                {

                                    // 本地保存文件的目录
                                    string localFolder = Path.Combine(Renrano.Core.Service.ProgramDesktop, "AutoUpdate(2.0)_Log", "AutoUpdate(2.0)_Message_Directory", "OscilloscopeScreenshotsDirectory");
                                    // 检查本地路径是否存在
                                    if (!Directory.Exists(localFolder))
                                    {
                                        // The folder is created on demand; the downloaded file
                                        // and, on first use, the report copy both go here.
                                        Directory.CreateDirectory(localFolder);
                                    }

                                    // An empty path means nothing was downloaded. The report is
                                    // then skipped, and the comparison below fails.
                                    string channel1DataPath = Renrano.Component.Cls.FTPHelper.FtpDownloaderWithF300T.DDownloadFromFtp(VM_AutoUConfigueModelParas.write_value, "anonymous", "123", "ftp://" + ip + "/", 0, localFolder);
                                    if (!string.IsNullOrEmpty(channel1DataPath))
                                    {
                                        // The extension test is a case-sensitive substring match.
                                        // "CH1.PNG" or "a.jpg" is inserted, while "a.png" or
                                        // "a.tif" is not; other files are downloaded without being
                                        // reported.
                                        if (channel1DataPath.Contains("PNG") || channel1DataPath.Contains(".TIF") || channel1DataPath.Contains(".jpg") || channel1DataPath.Contains(".PNG") || channel1DataPath.Contains("JPG"))
                                        {
                                            List<AutoItemTest> items = new List<AutoItemTest>
                                     {
                                         new AutoItemTest
                                         {
                                             // The row title is the text before the first ';' or
                                             // full-width '；', so "Ripple;CH1" gives "Ripple". An
                                             // empty or null step_name throws here, and the
                                             // catch-all swallows it as a failed attempt.
                                             Title =dataModel.step_name.Split(new[] {';', '；'},StringSplitOptions.RemoveEmptyEntries)[0],
                                             ImagePath = channel1DataPath
                                         }};

                                            string pathSourceString = Renrano.Core.Service.ProgramDir + "\\Config\\AutoUpdateVerSecDirectory";
                                            // The fixed template is only copied, never written to
                                            // directly.
                                            string docxFilePath = Path.Combine(pathSourceString, "PV输入高低压变模板.docx");

                                            // The report path is a static value shared by every
                                            // step, so all images of a run go into one document
                                            // while the path stays set.
                                            if (string.IsNullOrEmpty(UCAutoUpdateVerSec.AutotestCurrentDocxName))
                                            {
                                                // A yyyyMMddHHmmss timestamp gives each new report
                                                // its own name; File.Copy throws if a file with that
                                                // name already exists.
                                                UCAutoUpdateVerSec.AutotestCurrentDocxName = Path.Combine(Renrano.Core.Service.ProgramDesktop, "AutoUpdate(2.0)_Log", "AutoUpdate(2.0)_Message_Directory", "OscilloscopeScreenshotsDirectory", "PV输入高低压变模板_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".docx");

                                                File.Copy(docxFilePath, UCAutoUpdateVerSec.AutotestCurrentDocxName);
                                            }

                                            Component.Cls.AutoTestInsertTable autoTestInsertTable = new Component.Cls.AutoTestInsertTable();

                                            // Each call appends the listed rows to the current
                                            // report.
                                            autoTestInsertTable.InsertToTable(UCAutoUpdateVerSec.AutotestCurrentDocxName, items);
                                            System.Diagnostics.Debug.WriteLine("插入完成!");
                                        }
                                    }

                                    // The compared value is this fixed text when a file was
                                    // downloaded, and empty when the download failed.
                                    string resu = string.IsNullOrEmpty(channel1DataPath) ? string.Empty : "发送成功";
                                    dataModelVM_WAg.output_value = string.Empty;
                                    bool result = true;
                                    List<string> Itemlist = new List<string>() { resu };

                                    dataModelVM_WAg.output_value = resu;
                                    // As in equalNet, funcgetcompareItem takes precedence. With
                                    // neither callback, result stays true and the step passes even
                                    // when nothing was downloaded.
                                    if (funcgetcompareItem != null)
                                    {
                                        List<string> countDistinct = new List<string>() { resu };
                                        string[] list_compare_value = VM_AutoUConfigueModelParas.compare_value.Split('|');
                                        foreach (var item in Itemlist)
                                        {
                                            result = funcgetcompareItem?.Invoke(list_compare_value, result, item) ?? false;
                                        }
                                    }
                                    else if (funcgetItem != null)
                                    {
                                        foreach (var item in Itemlist)
                                        {
                                            result = funcgetItem?.Invoke(result, item) ?? false;
                                        }
                                    }
                                    if (result)
                                    {
                                        VM_AutoUConfigueModelParas.result = StepResult;
                                        dataModelVM_WAg.output_value = resu;
                                        VM_AutoUConfigueModelParas.RawVal = resu;
                                        // A pass is posted to messageChannel with the judged text
                                        // in RawVal, as in equalNet.
                                        messageChannel.AddMessageToChannelAsync(new List<VM_AutoUConfigueModel>() { VM_AutoUConfigueModelParas });
                                        cancellationToken.ThrowIfCancellationRequested();
                                        cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                                        return StatusTask.No;
                                    }
                                }
                            }
                            else
                            {
                                dataModelVM_WAg.output_value = "IP端口格式错误，无法正确解析";
                            }
                        }
                        // Failed attempts, including a failed download, wait interval_time before
                        // the single-attempt check.
                        if (int.TryParse(VM_AutoUConfigueModelParas.interval_time, out int interval_time))
                            await Task.Delay(interval_time, cancellationTokenSourceMainRead.Token);
                    }
                    catch (TimeoutException ex)
                    {
                        throw new OperationCanceledException();
                    }
                    catch (TaskCanceledException ex)
                    {
                        throw new OperationCanceledException();
                    }
                    catch (OperationCanceledException ex)
                    {
                        throw new OperationCanceledException();
                    }
                    catch (Exception ex)
                    {
                    }

                    if (!isLongTerm)
                    {

                        throw new TimeoutException();
                    }
                }
            }
            finally
            {
            }
            return StatusTask.Completed;
        }

        /// <summary>
        /// Runs exePath hidden with the given arguments and returns everything it wrote to standard
        /// output, blocking until the process exits. Any exception from setup or start is returned
        /// as its message text instead of being thrown, so a failure reaches the caller as ordinary
        /// text.
        /// </summary>
        private static string ExecuteExeWithArguments(string exePath, string arguments)
        {
            try
            {
                // 创建一个ProcessStartInfo对象用于配置新进程的启动信息
                ProcessStartInfo startInfo = new ProcessStartInfo
                {
                    FileName = exePath,
                    Arguments = arguments,
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    WorkingDirectory = Path.GetDirectoryName(exePath)
                };

                string outputString = string.Empty;

                // 启动进程并读取其标准输出
                using (Process process = new Process { StartInfo = startInfo })
                {
                    // UseShellExecute must be false for RedirectStandardOutput to work. The
                    // working directory is the exe's own folder, so relative paths used by the
                    // child resolve there.
                    process.Start();
                    // Reading the output to the end before WaitForExit keeps the child from
                    // blocking on a full output pipe; standard error is not redirected.
                    outputString = process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                }

                return outputString;
            }
            catch (Exception ex)
            {

                return ex.Message;
            }
        }

        /// <summary>
        /// Polls the upgrade-progress endpoint for a device whose serial number is read first. It
        /// passes when the server reports success and the returned obj text passes the callback.
        /// Unlike the equalNet methods it returns no status and leaves by break on a pass. Only
        /// OperationCanceledException is caught, so any other exception ends the step.
        /// </summary>
        private async Task equalhttp(VM_AutoUConfigueModel VM_AutoUConfigueModelParas, CancellationToken cancellationToken,
           Action HttpAction,
           Func<string[], bool, string, bool> funcgetcompareItem,
           Func<bool, string, bool> funcgetItem = null)
        {
            bool isLongTerm = true;
            VM_AutoUConfigueModelParas.output_value = string.Empty;
            NotifiedMessageShowStep(VM_AutoUConfigueModelParas);
            while (isLongTerm)
            {
                cancellationToken.ThrowIfCancellationRequested();
                cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                try
                {
                    // The server base URL is chosen in this order: a non-empty HttpServerName
                    // entry in definitelTuples, then the StartupServerUrl system setting, then the
                    // built-in local default.
                    var itemHttpServerName = definitelTuples.FirstOrDefault(o => o.Name == "HttpServerName");
                    string httpName = DuiHelperSetting.GetSystemSetting("StartupServerUrl") ?? "http://127.0.0.1:8081";
                    if (itemHttpServerName != null && !string.IsNullOrEmpty(itemHttpServerName.Value))
                    {
                        httpName = itemHttpServerName.Value;
                    }
                    cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                    if (VM_AutoUConfigueModelParas != null)
                    {
                        // Same single-attempt rule as equalNet; the flag is read only after a full
                        // attempt.
                        if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.maximum_number_of_retries))
                            isLongTerm = false;

                        VM_AutoUConfigueModel sendSNItem = null;
                        AutoUConfigueModel dataModel = VM_AutoUConfigueModelParas.DataModel as AutoUConfigueModel;
                        //获取inv的sn
                        if (VM_AutoUConfigueModelParas.update_Type == "inv")
                            sendSNItem = UITaskProcesser.vM_AutoUConfigueModel_ReadInverterSN;
                        else if (VM_AutoUConfigueModelParas.update_Type == "bat")
                            sendSNItem = UITaskProcesser.vM_AutoUConfigueModel_ReadBatterySN;
                        // update_Type picks which serial-number step to reuse: "inv" selects the
                        // inverter step and "bat" the battery step. Any other value leaves
                        // sendSNItem null, so the attempt sends nothing and ends without waiting.
                        AutoUConfigueModel tempDataModel = sendSNItem?.DataModel as AutoUConfigueModel;
                        if (sendSNItem != null)
                        {
                            var tcs = StatusTask.Completed;
                            // A serial number already in that item's output is reused; otherwise
                            // it is read now.
                            if (string.IsNullOrEmpty(sendSNItem.output_value))
                            {
                                // equal is rerun with function code 0x03 for as long as it returns
                                // StatusTask.Completed. The inline callback fails an empty reply,
                                // so only a non-empty serial number can give StatusTask.No, and
                                // any other status stops the loop as a failed read.
                                while (tcs == StatusTask.Completed)
                                {
                                    tcs = await equal(sendSNItem, cancellationToken, 0x03, null,
                                     (bool result, string item) =>
                                     {
                                         if (string.IsNullOrEmpty(item))
                                         {
                                             result = false;
                                         }
                                         return result;
                                     });
                                }
                            }
                            else
                                tcs = StatusTask.No;
                            // The failure text goes onto the serial-number item's own model, not
                            // onto this step's model.
                            if (tcs != StatusTask.No)
                                tempDataModel.output_value = "读取SN失败!";
                            else
                            {
                                // The serial number passes through a parameter model and
                                // ObjectToDictionary, so the query key depends on the deviceSn
                                // property name.
                                StartUpServerParameterStatusModel SendParaModel = new StartUpServerParameterStatusModel() { deviceSn = tempDataModel.output_value };
                                Dictionary<string, string> resultDictionary = ObjectToDictionaryHelper.ObjectToDictionary(SendParaModel);
                                foreach (KeyValuePair<string, string> kvp in resultDictionary)
                                {
                                    System.Diagnostics.Debug.WriteLine(kvp.Key + ": " + kvp.Value);
                                }
                                var url = httpName + $"/pub/upgradeProgress?deviceSn={resultDictionary["deviceSn"]}";
                                // A null response counts as a failed attempt and falls through to
                                // the interval wait.
                                var result_response = await SendRequestAsync(url, cancellationToken, 5000);
                                if (result_response != null)
                                {

                                    // The same body is read as two models: res supplies result and
                                    // obj, and res2 supplies result and msg.
                                    StartupServerResponseSatusModel res = DuiHelperJson.JsonToObject<StartupServerResponseSatusModel>(result_response.ResponseBody);
                                    StartupServerResponseModel res2 = DuiHelperJson.JsonToObject<StartupServerResponseModel>(result_response.ResponseBody);

                                    // A result of "1" marks server success, and res.obj becomes
                                    // the judged text. A body without result throws here and ends
                                    // the step, since only cancellation is caught.
                                    if (res != null && res.result.Equals("1"))
                                    {
                                        bool result = true;
                                        dataModel.output_value = res.obj;
                                        string Itemlist = res.obj;
                                        if (funcgetcompareItem != null)
                                        {
                                            string[] list_compare_value = VM_AutoUConfigueModelParas.compare_value.Split('|');
                                            result = funcgetcompareItem?.Invoke(list_compare_value, result, Itemlist) ?? false;
                                        }
                                        else if (funcgetItem != null)
                                        {
                                            result = funcgetItem?.Invoke(result, Itemlist) ?? false;
                                        }

                                        // Even on a pass, interval_time is awaited before break,
                                        // so the next step starts only after that delay.
                                        if (result)
                                        {
                                            dataModel.result = StepResult;

                                            cancellationToken.ThrowIfCancellationRequested();
                                            cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                                            if (int.TryParse(VM_AutoUConfigueModelParas.interval_time, out int intervaltime))
                                                await Task.Delay(intervaltime, cancellationTokenSourceMainRead.Token);
                                            break;
                                        }
                                    }
                                    // A reply of "0" shows the server's msg in the output, and the
                                    // attempt counts as failed.
                                    if (res2 != null && res2.result.Equals("0"))
                                    {
                                        dataModel.output_value = res2.msg;
                                    }

                                }

                            }

                            // Every attempt that reached the serial-number check waits
                            // interval_time before the retry check.
                            if (int.TryParse(VM_AutoUConfigueModelParas.interval_time, out int interval_time))
                                await Task.Delay(interval_time, cancellationTokenSourceMainRead.Token);
                        }
                        sendSNItem = null;
                    }

                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                // Reached when only one attempt was allowed and no pass broke out of the loop.
                if (!isLongTerm)
                {
                    // 达到最大重试次数，返回超时
                    throw new TimeoutException();
                }
            }
        }

        /// <summary>
        /// Captures an oscilloscope screen from slave_address and records it, retrying every
        /// interval_time until it succeeds. It does not read maximum_number_of_retries, so it ends
        /// only by break on success or by an exception. Only cancellation is caught, so errors from
        /// the capture or the report end the step.
        /// </summary>
        public async Task LongRunningOscilloscopeScreenshotAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {

            bool isLongTerm = true;
            VM_AutoUConfigueModelParas.output_value = string.Empty;
            NotifiedMessageShowStep(VM_AutoUConfigueModelParas);
            while (isLongTerm)
            {
                cancellationToken.ThrowIfCancellationRequested();
                cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                try
                {
                    if (VM_AutoUConfigueModelParas != null)
                    {
                        // dataModel and dataModelVM_WAg below are the same DataModel object.
                        AutoUConfigueModel dataModel = VM_AutoUConfigueModelParas.DataModel as AutoUConfigueModel;
                        string localFilePath = "";

                        AutoUConfigueModel dataModelVM_WAg = VM_AutoUConfigueModelParas.DataModel as AutoUConfigueModel;
                        //192.168.123.182:30000
                        string ipPortStr = dataModelVM_WAg.slave_address;
                        // Unlike equalNet, an unparseable address writes no error text; the
                        // attempt just waits and retries.
                        string[] splitResult = ipPortStr.Split(':');
                        if (splitResult.Length == 2 && int.TryParse(splitResult[1], out int port))
                        {
                            string ip = splitResult[0];

                            // A step_name with more than three ';'/'；' parts takes the analysis
                            // path. It repeats until an analysis comes back.
                            if (!string.IsNullOrEmpty(dataModel.step_name) && dataModel.step_name.Split(new[] { ';', '；' }, StringSplitOptions.RemoveEmptyEntries).Length > 3)
                            {
                                //自动分析图
                                SampleNet.VoltageAnalysisToolUse item = await CreatePNG(localFilePath, dataModel.step_name, ip, port);
                                // A null analysis counts as a miss, and the loop retries after
                                // interval_time. A returned analysis ends the step without the
                                // extra interval wait used on the image path.
                                if (item != null)
                                {
                                    // The analysis text collected in StringBuilderPass becomes the
                                    // output, followed by the capture note and localFilePath.
                                    item.StringBuilderPass.AppendLine("截图成功!");
                                    item.StringBuilderPass.AppendLine(localFilePath);
                                    dataModel.output_value = item.StringBuilderPass.ToString();
                                    dataModel.result = StepResult;
                                    break;
                                }
                            }
                            else
                            {
                                // Three or fewer parts, such as "Ripple;CH1;5V", capture a plain
                                // image. An empty returned path is a miss, and the loop retries.
                                localFilePath = await CreatePNGPath(localFilePath, dataModel.step_name, ip, port);
                                if (!string.IsNullOrEmpty(localFilePath))
                                {
                                    //插入到当前测试文档中
                                    List<AutoItemTest> items = new List<AutoItemTest>
                                    {
                                        new AutoItemTest
                                        {
                                            // Same title rule as the download step: the text
                                            // before the first separator.
                                            Title =dataModel.step_name.Split(new[] {';', '；'},StringSplitOptions.RemoveEmptyEntries)[0],
                                            ImagePath = localFilePath
                                        }};

                                    string pathSourceString = Renrano.Core.Service.ProgramDir + "\\Config\\AutoUpdateVerSecDirectory";
                                    string docxFilePath = Path.Combine(pathSourceString, "PV输入高低压变模板.docx");

                                    // Shares the report file with the download step through the
                                    // same static path, so captures and downloads from one run
                                    // land in one document.
                                    if (string.IsNullOrEmpty(UCAutoUpdateVerSec.AutotestCurrentDocxName))
                                    {
                                        UCAutoUpdateVerSec.AutotestCurrentDocxName = Path.Combine(Renrano.Core.Service.ProgramDesktop, "AutoUpdate(2.0)_Log", "AutoUpdate(2.0)_Message_Directory", "OscilloscopeScreenshotsDirectory", "PV输入高低压变模板_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".docx");

                                        File.Copy(docxFilePath, UCAutoUpdateVerSec.AutotestCurrentDocxName);
                                    }

                                    Component.Cls.AutoTestInsertTable autoTestInsertTable = new Component.Cls.AutoTestInsertTable();

                                    autoTestInsertTable.InsertToTable(UCAutoUpdateVerSec.AutotestCurrentDocxName, items);
                                    System.Diagnostics.Debug.WriteLine("插入完成!");
                                    // On success the output shows the image path, and
                                    // interval_time is waited once before break.
                                    dataModel.result = StepResult;
                                    dataModel.output_value = localFilePath;

                                    cancellationToken.ThrowIfCancellationRequested();
                                    cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                                    if (int.TryParse(VM_AutoUConfigueModelParas.interval_time, out int intervaltime))
                                        await Task.Delay(intervaltime, cancellationTokenSourceMainRead.Token);
                                    break;
                                }
                            }


                        }
                        // Misses, including a bad address, wait interval_time; without a valid
                        // number the loop retries immediately.
                        if (int.TryParse(VM_AutoUConfigueModelParas.interval_time, out int interval_time))
                            await Task.Delay(interval_time, cancellationTokenSourceMainRead.Token);
                    }
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                if (!isLongTerm)
                {
                    // 达到最大重试次数，返回超时
                    throw new TimeoutException();
                }
            }

        }

        /// <summary>
        /// Sends every image under the oscilloscope Upload folder to PicAnalysisHelper and stores
        /// the text it finds as the step output. The body runs once: it clears old records,
        /// uploads, waits 20 seconds, searches and breaks. The step is marked with StepResult
        /// whatever the search returns. Only cancellation is caught, so a failed call ends the
        /// step.
        /// </summary>
        public async Task LongRunningPicAnalysisHelperAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            bool isLongTerm = true;
            VM_AutoUConfigueModelParas.output_value = string.Empty;
            NotifiedMessageShowStep(VM_AutoUConfigueModelParas);
            while (isLongTerm)
            {
                cancellationToken.ThrowIfCancellationRequested();
                cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                try
                {
                    if (VM_AutoUConfigueModelParas != null)
                    {
                        AutoUConfigueModel dataModel = VM_AutoUConfigueModelParas.DataModel as AutoUConfigueModel;

                        AutoUConfigueModel dataModelVM_WAg = VM_AutoUConfigueModelParas.DataModel as AutoUConfigueModel;

                        string baseID = "YOUR_BASE_ID";
                        string tablesID = "YOUR_TABLE_ID";
                        string accessToken = "YOUR_ACCESS_TOKEN";
                        ImagePathFinder imagePathFinder = new ImagePathFinder();
                        // Images come from this fixed folder under the program directory, not from
                        // the desktop folder the capture steps write to.
                        string FolderPath = Renrano.Core.Service.ProgramDir + "\\Config\\AutoUpdateVerSecDirectory\\oscilloscope\\Upload";
                        PicAnalysisHelper _PicAnalysisHelper = new PicAnalysisHelper(baseID, tablesID, accessToken);

                        //在上传文件之前先把原文件记录删除，否则查询会不准确
                        //1.先查ID，再删除
                        var records = await _PicAnalysisHelper.SearchRecordsRecordAsync("YOUR_VIEW_ID");
                        await _PicAnalysisHelper.DeleteRecordsAsync(records);

                        //2.上传需要分析的图片
                        List<string> paths = await imagePathFinder.PrintAllImagePathsAsync(FolderPath);
                        int index = 0;
                        // Images are uploaded one at a time, in the order the finder lists them,
                        // and each is tagged with write_value.
                        foreach (string path in paths)
                        {
                            await _PicAnalysisHelper.upload_allAsynchronous(path, dataModelVM_WAg.write_value);
                            index++;
                        }
                        //3.等待20s后查找
                        await Task.Delay(20000, cancellationTokenSourceMainRead.Token);
                        // The search is keyed by the folder path, and the fixed 20000 ms wait
                        // before it can be cut short only by the main-read token.
                        string result = await _PicAnalysisHelper.SearchRecordsVersNoRecordAsync(FolderPath);
                        // No comparison is made: any returned text, including empty text, is
                        // stored and the step passes.
                        dataModel.result = StepResult;
                        dataModel.output_value = result;

                        cancellationToken.ThrowIfCancellationRequested();
                        cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();
                        if (int.TryParse(VM_AutoUConfigueModelParas.interval_time, out int intervaltime))
                            await Task.Delay(intervaltime, cancellationTokenSourceMainRead.Token);
                        // break ends the loop after this single pass.
                        break;
                    }
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                if (!isLongTerm)
                {
                    // 达到最大重试次数，返回超时
                    throw new TimeoutException();
                }
            }
        }
    }
}
