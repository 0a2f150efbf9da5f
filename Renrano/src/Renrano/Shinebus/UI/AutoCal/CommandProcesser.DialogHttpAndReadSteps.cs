/*
 * Runs individual steps of an automated test sequence, each driven by a VM_AutoUConfigueModel that
 * carries the step's settings and whose DataModel receives the output. The three looping steps
 * share one pattern: they check both the caller's token and the class-wide
 * cancellationTokenSourceMainRead token, make one attempt, wait interval_time milliseconds, and
 * then finish, try again, or throw TimeoutException after a single failed attempt when
 * maximum_number_of_retries is set. The read and compare steps only build a predicate over the
 * read value and hand it to equal, equalNet, equalhttp, equalTCPNet or the WT3000 helpers, with a
 * function code where one applies. A separate group of static helpers sends text commands to an
 * oscilloscope over TCP, saves a PNG screenshot and can run a waveform check between capture and
 * download.
 */
using Renrano.Component.Cls;
using Renrano.Core;
using Renrano.DuiHelpers;
using Renrano.Shinebus.Frm;
using Renrano.ThirdPartAssistantProcess;
using log4net.Core;
using NModbus;
using OpenCvSharp.Internal;
using OpenCvSharp.Internal.Vectors;
using SampleNet;
using ScottPlot.Plottables;
using ShineBus;
using ShineBus.Model;
using ShineBus.UI;
using Sunny.UI;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Runtime;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using static Renrano.Component.Cls.TaskUtils;
using static Renrano.Shinebus.UI.AutoCal.UCAutoUpdateVerSec;

namespace Renrano.Shinebus.UI.AutoCal
{
    public partial class CommandProcesser
    {
        /// <summary>
        /// Shows a modal DialogForm titled with the step name and repeats it until the answer sets
        /// DialogResult to true. Every pass also stores StepResult and the text "True" on the
        /// DataModel, whatever the answer. With maximum_number_of_retries set, one negative answer
        /// ends in TimeoutException. With it empty, the dialog reappears after each wait until a
        /// positive answer or cancellation.
        /// </summary>
        public async Task LongRunningIsLongShowDialogCommandAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            // Set only by a positive dialog answer. It is checked after the wait, so the interval
            // delay still runs before the method returns.
            bool isSned06 = false;

            // Starts true so the first pass runs. It turns false as soon as a retry limit is
            // configured, which makes the loop a single attempt.
            bool isLongTerm = true;

            VM_AutoUConfigueModel vm = VM_AutoUConfigueModelParas;

            // The view model's own output is cleared, while the results below are written to the
            // DataModel object behind it.
            vm.output_value = string.Empty;

            NotifiedMessageShowStep(vm);

            while (isLongTerm)
            {
                // Both tokens are checked at the top of every pass, so either the caller or the
                // main read source can stop the loop between dialogs.
                cancellationToken.ThrowIfCancellationRequested();

                cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();

                try
                {
                    if (VM_AutoUConfigueModelParas != null)
                    {
                        // Only emptiness matters here: any non-empty text, even "0", limits the
                        // step to one attempt, and the number itself is never parsed in this
                        // method.
                        if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.maximum_number_of_retries))
                            isLongTerm = false;

                        AutoUConfigueModel dataModel = VM_AutoUConfigueModelParas.DataModel as AutoUConfigueModel;

                        AutoUConfigueModel dataModelVM = VM_AutoUConfigueModelParas.DataModel as AutoUConfigueModel;

                        DialogForm dialogForm = new DialogForm(dataModel.step_name);


                        // 设置窗体为模态，并显示
                        dialogForm.TopLevel = true;

                        // ShowDialog blocks this thread until the form closes, so nothing after it
                        // runs while the dialog is open.
                        dialogForm.ShowDialog();

                        // The step result and output are written before the answer is examined, so
                        // a negative answer also leaves "True" in output_value.
                        dataModel.result = StepResult;

                        dataModel.output_value = "True".ToString();

                        if (dialogForm.DialogResult)
                            isSned06 = true;

                        cancellationToken.ThrowIfCancellationRequested();

                        cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();

                        // A non-numeric or empty interval_time skips the wait. The delay listens
                        // only to the main read token, and its cancellation surfaces as an
                        // OperationCanceledException that the catch below rethrows.
                        if (int.TryParse(VM_AutoUConfigueModelParas.interval_time, out int intervaltime))
                            await Task.Delay(intervaltime, cancellationTokenSourceMainRead.Token);

                    }
                }
                catch (OperationCanceledException)
                {
                    throw; // 重新抛出以便调用者知道任务被取消
                }
                if (isSned06)
                    return;

                // Reached only after a negative answer. With a retry limit the step fails with
                // TimeoutException; without one the loop shows the dialog again.
                if (!isLongTerm)
                {
                    // TimeoutException
                    throw new TimeoutException();
                }
            }
        }
        /// <summary>
        /// Takes a screenshot over a raw TCP socket. Before reading the image, it also runs a
        /// waveform check through FormWelbetor. Any failure, including connect, parse or I/O
        /// errors, returns null. The check result is also null when condition_input is empty or has
        /// no "ms". The localFilePath argument is ignored and replaced with a timestamped path.
        /// </summary>
        static async Task<VoltageAnalysisToolUse> CreatePNG(string localFilePath, string condition_input, string ipAddress = null, int port_input = 10002)
        {
            // An explicit ipAddress wins. Otherwise the OscilloscopeIP system setting is used, and
            // if that is null, the loopback address.
            ipAddress ??= DuiHelperSetting.GetSystemSetting("OscilloscopeIP") ?? "127.0.0.1";
            // The client is closed in the finally block on every path, including after a failed
            // connect.
            TcpClient client = new TcpClient();
            try
            {
                // Connect is synchronous and blocks until it succeeds or fails. A failure goes
                // straight to the outer catch.
                client.Connect(ipAddress, port_input);
                // The stream is disposed at the end of the using block, before the finally closes
                // the client.
                using (NetworkStream stream = client.GetStream())
                {
                    // Files go to a fixed folder under the program's desktop path, and the
                    // directory is created on demand.
                    string savePath = Path.Combine(Service.ProgramDesktop, "AutoUpdate(2.0)_Log", "AutoUpdate(2.0)_Message_Directory", "OscilloscopeScreenshotsDirectory");

                    // 确保目录存在
                    if (!Directory.Exists(savePath))
                        Directory.CreateDirectory(savePath);

                    // 生成唯一文件名（如：Screenshot_20230828134958.png）
                    string fileName = $"Screenshot_{DateTime.Now:yyyyMMddHHmmss}.png";

                    // Names are unique only to the second. A second capture within the same second
                    // gets the same name, and File.WriteAllBytes replaces the earlier image.
                    localFilePath = Path.Combine(savePath, fileName);

                    // 停止波形并获取截图
                    SendCommand(stream, ":STOP\n");

                    // The settings commands are sent before :IMAGe:EXECute. The awaited waveform
                    // check then stands between execution and the :IMAGe:SEND? request, where
                    // CreatePNGPath waits a fixed six seconds instead.
                    SendCommand(stream, ":IMAGe:FORMat PNG\n");

                    SendCommand(stream, ":IMAGe:INFormation ON\n");

                    SendCommand(stream, ":IMAGe:EXECute\n");

                    // 获取 VoltageAnalysisToolUse.GetDispWaveCheck 的返回值
                    VoltageAnalysisToolUse voltageAnalysisToolresyl = null;

                    // The check runs on a thread-pool thread and is awaited, so its result
                    // variable is set before it is read below. Every exception inside is logged
                    // and swallowed, leaving the result null while the screenshot still downloads.
                    await Task.Run(() =>
                    {
                        try
                        {
                            // An empty condition, or one without "ms", skips the check, so only
                            // the screenshot is taken.
                            if (string.IsNullOrEmpty(condition_input) || !condition_input.Contains("ms"))
                                return;

                            // Expected layout: mode;a:<volts>V,b:<interval>ms:<freq>Hz,c,d:<n>k.
                            // For "Single;S:5V,I:10ms:50Hz,X,L:2k" this gives mode "Single",
                            // voltage 5, interval 10, frequency 50 and length 2 × 1000 × 100 =
                            // 200000; the third comma part is not read. Missing parts raise
                            // IndexOutOfRangeException and bad numbers raise FormatException, both
                            // logged by the catch below.
                            var spilt = condition_input.Split(';').ToArray();

                            string _condition_input = spilt[0]; // 获取 CompareMode 的值，示例中为 "Single"

                            var spilt1 = spilt[1].Split(',').ToArray();

                            double resylt_Voltage = double.Parse(spilt1[0].Split(':')[1].Replace("V", "")); // 获取 Source 的值，示例中为电压值，单位为伏特

                            double resylt_Interval = double.Parse(spilt1[1].Split(':')[1].Replace("ms", "")); // 获取 Inerval 的值，示例中为间隔时间，单位为毫秒

                            // Interval and frequency come from the same comma part, as its second
                            // and third colon fields.
                            int resylt_Frequency = int.Parse(spilt1[1].Split(':')[2].Replace("Hz", "")); // 获取 Frequency 的值，示例中为频率值，单位为赫兹

                            double resylt_Length = double.Parse(spilt1[3].Split(':')[1].Replace("k", "")) * 1000 * 100; // 获取 Length 的值

                            TestCondition testCondition = new TestCondition(_condition_input, resylt_Voltage, resylt_Interval, resylt_Frequency, resylt_Length);

                            // These are the values read back from TestCondition. Each of them must
                            // be non-zero, the address must be non-empty and the port non-zero.
                            // Otherwise an ArgumentException is thrown and logged, and the check
                            // result stays null.
                            double SamplingFrequency = testCondition.SamplingFrequency; // 获取采样频率

                            double Frequency = testCondition.Frequency; // 获取基波频率

                            double condition = testCondition.Condition; // 获取电压条件

                            string ip = ipAddress; // 使用传入的IP地址

                            int port = port_input; // 使用传入的端口号

                            // 检查参数有效性
                            if (SamplingFrequency == 0)
                            {
                                throw new ArgumentException("采样频率不能为0");
                            }

                            if (Frequency == 0)
                            {
                                throw new ArgumentException("基波频率不能为0");
                            }

                            if (condition == 0)
                            {
                                throw new ArgumentException("电压条件不能为0");
                            }

                            if (string.IsNullOrEmpty(ipAddress))
                            {
                                throw new ArgumentException("IP地址不能为空");
                            }

                            if (port == 0)
                            {
                                throw new ArgumentException("端口号不能为0");
                            }


                            // The waveform check is given the same address and port as the
                            // screenshot connection, plus the parsed interval condition.
                            FormWelbetor welbetor = new FormWelbetor();
                            var voltageAnalysisToolresyl_ = welbetor.GetDispWaveCheck(ip, port, SamplingFrequency, Frequency, condition, testCondition.condition_inerval);
                            voltageAnalysisToolresyl = voltageAnalysisToolresyl_;
                        }
                        catch (Exception ex)
                        {
                            DuiHelperLog.WriteErrorLog(ex);
                        }
                    });

                    // 截取最新画面
                    SendCommand(stream, ":IMAGe:SEND?\n");
                    // The reply is a definite-length block. ReadBlockData throws on a malformed
                    // header or short data, and the outer catch then returns null even if the
                    // check succeeded.
                    byte[] imageData = ReadBlockData(stream);

                    File.WriteAllBytes(localFilePath, imageData);

                    if (voltageAnalysisToolresyl != null)
                    {
                        return voltageAnalysisToolresyl;
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Nothing is logged on this path, so a null result looks the same as a skipped or
                // failed waveform check.
                return null;
            }
            finally
            {
                client.Close();
            }
        }
        /// <summary>
        /// Runs the same screenshot sequence as CreatePNG without a waveform check. It returns the
        /// full path of the saved PNG, or null on any failure, and likewise ignores the
        /// localFilePath it is given. The method contains no await, so everything, including the
        /// six-second sleep, runs synchronously on the caller's thread before the returned task
        /// completes.
        /// </summary>
        static async Task<string> CreatePNGPath(string localFilePath, string condition_input, string ipAddress = null, int port_input = 10002)
        {
            ipAddress ??= DuiHelperSetting.GetSystemSetting("OscilloscopeIP") ?? "127.0.0.1";
            TcpClient client = new TcpClient();
            try
            {
                client.Connect(ipAddress, port_input);
                using (NetworkStream stream = client.GetStream())
                {
                    string savePath = Path.Combine(Service.ProgramDesktop, "AutoUpdate(2.0)_Log", "AutoUpdate(2.0)_Message_Directory", "OscilloscopeScreenshotsDirectory");

                    // 确保目录存在
                    if (!Directory.Exists(savePath))
                        Directory.CreateDirectory(savePath);

                    // 生成唯一文件名（如：Screenshot_20230828134958.png）
                    string fileName = $"Screenshot_{DateTime.Now:yyyyMMddHHmmss}.png";

                    localFilePath = Path.Combine(savePath, fileName);

                    // 停止波形并获取截图
                    SendCommand(stream, ":STOP\n");

                    SendCommand(stream, ":IMAGe:FORMat PNG\n");

                    SendCommand(stream, ":IMAGe:INFormation ON\n");

                    SendCommand(stream, ":IMAGe:EXECute\n");

                    // This fixed wait sits between :IMAGe:EXECute and the image request, and it
                    // blocks the thread rather than awaiting.
                    Thread.Sleep(6000); // 延迟6000ms，确保截图完成


                    // 截取最新画面
                    SendCommand(stream, ":IMAGe:SEND?\n");
                    // A malformed or truncated block throws here, and the catch below returns null
                    // instead of a path.
                    byte[] imageData = ReadBlockData(stream);

                    File.WriteAllBytes(localFilePath, imageData);

                    // 返回保存的文件路径

                    return localFilePath;
                }
            }
            catch (Exception ex)
            {
                return null;
            }
            finally
            {
                client.Close();
            }
        }


        /// <summary>
        /// 发送命令到示波器
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="command"></param>
        static void SendCommand(NetworkStream stream, string command)
        {
            // Commands are encoded as ASCII, so any non-ASCII character becomes '?'. Callers
            // supply the trailing newline that ends each command.
            byte[] buffer = Encoding.ASCII.GetBytes(command);
            stream.Write(buffer, 0, buffer.Length);
            stream.Flush();
        }
        /// <summary>
        /// #格式数据解析（Block Data）
        /// <para>[#][长度字段][数据长度][图像数据]</para>
        /// 示例：#9000001234...（9表示9字节长度字段，000001234表示1234字节数据）
        /// 结构：
        /// | 字段           | 含义                          |
        /// |----------------|-------------------------------|
        /// | `#`            | 数据头标识符（固定值0x23）     |
        /// | `长度字段`      | 表示数据长度字段的字节数        |
        /// | `数据长度`      | 实际图像数据的字节数            |
        /// | `图像数据`      | 二进制图像文件内容              |
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        /// <exception cref="InvalidOperationException"></exception>
        static byte[] ReadBlockData(NetworkStream stream)
        {
            // 读取#头（1字节）
            int startMarker = stream.ReadByte();

            // ReadByte returns -1 when the connection has ended, which also fails this check.
            if (startMarker != '#')
            {
                throw new InvalidOperationException("数据头格式不正确（缺少#）");
            }

            // 读取长度字段的字节数（1字节）
            int lengthFieldLength = stream.ReadByte() - '0';

            // The digit after '#' gives how many length digits follow. For "#41024" it is 4, the
            // next four bytes "1024" are parsed, and 1024 image bytes are read. A '0' digit, or an
            // ended stream (-1 - '0' = -49), is rejected here.
            if (lengthFieldLength <= 0)

            {
                throw new InvalidOperationException("长度字段无效");
            }

            // 读取数据长度
            byte[] lengthBytes = new byte[lengthFieldLength];
            stream.Read(lengthBytes, 0, lengthFieldLength);
            // int.Parse throws FormatException if the length field holds anything but digits, and
            // the value must fit in an int.
            int dataLength = int.Parse(Encoding.ASCII.GetString(lengthBytes));

            // 读取图像数据
            byte[] imageData = new byte[dataLength];

            int totalRead = 0;
            // A single Read may return fewer bytes than asked. The loop keeps reading until
            // exactly dataLength bytes are collected; Read returns 0 once the instrument has
            // closed the connection, and the block is then incomplete.
            while (totalRead < dataLength)
            {
                int read = stream.Read(imageData, totalRead, dataLength - totalRead);
                if (read == 0)
                {
                    throw new InvalidOperationException("图像数据不完整");
                }
                totalRead += read;
            }

            return imageData;
        }
        /// <summary>
        /// Builds an equality predicate for equalhttp: the read value must equal one plain number
        /// or fall inside one inclusive "(min,max)" range. equalhttp receives null as its third
        /// argument and this predicate as its fourth.
        /// </summary>
        public async Task LongRunningIsSendReadMessageHttp_EqualAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            //等于逻辑判断
            Func<string[], bool, string, bool> Func = (list_compare_value, result, itemValue) =>
            {
                // The incoming result is discarded. With an empty compare list the predicate
                // returns true; otherwise the last entry examined decides.
                result = true;

                // double.Parse throws FormatException for a non-numeric read value, so this
                // comparison supports numbers only.
                var itemValueDouble = double.Parse(itemValue);

                // Entries ["(1,5)","7"]: value "3" matches the range and stops at true. "7" fails
                // the range, then equals 7 and gives true. "6" fails both and ends false.
                foreach (string compareValue in list_compare_value)
                {
                    // 检查是否为 "(数字,数字)" 格式
                    bool isRangeFormat = compareValue.Contains("(") && compareValue.Contains(")") && compareValue.Contains(",");

                    // An entry counts as a range only when it has '(', ')' and ','. Trim removes
                    // only the outer parentheses, and both bounds are inclusive.
                    if (isRangeFormat)
                    {
                        // 解析为范围格式
                        var rangeParts = compareValue.Trim('(', ')').Split(',');

                        var min = Convert.ToDouble(rangeParts[0]);

                        var max = Convert.ToDouble(rangeParts[1]);

                        if (itemValueDouble >= min && itemValueDouble <= max)
                        {
                            result = true;

                            break;
                        }
                        else
                        {
                            result = false;
                        }
                    }
                    else
                    {
                        // 处理为普通数字
                        var standardValue = Convert.ToDouble(compareValue);

                        // Plain entries use exact double equality, so "1.0" matches "1".
                        if (itemValueDouble == standardValue)
                        {
                            result = true;

                            break;
                        }
                        else
                        {
                            result = false;
                        }
                    }
                }

                return result;
            };

            await equalhttp(VM_AutoUConfigueModelParas, cancellationToken, null, Func);
        }
        /// <summary>
        /// Inverse of the equality predicate above, also for equalhttp. It returns true unless the
        /// read value equals a plain entry or lies in a range, so an empty list gives true and the
        /// incoming result is ignored. A non-numeric read value or entry throws FormatException.
        /// </summary>
        public async Task LongRunningIsSendReadMessageHttp_DisEqualAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            //不等于逻辑判断
            Func<string[], bool, string, bool> Func = (list_compare_value, result, itemValue) =>
            {
                var itemValueDouble = double.Parse(itemValue);

                // 默认返回true（不等于）

                bool isNotEqual = true;

                foreach (string compareValue in list_compare_value)
                {
                    // 检查是否为 "(数字,数字)" 格式
                    bool isRangeFormat = compareValue.Contains("(") && compareValue.Contains(")") && compareValue.Contains(",");

                    if (isRangeFormat)
                    {
                        // 解析为范围格式
                        var rangeParts = compareValue.Trim('(', ')').Split(',');

                        var min = Convert.ToDouble(rangeParts[0]);

                        var max = Convert.ToDouble(rangeParts[1]);

                        if (itemValueDouble >= min && itemValueDouble <= max)
                        {
                            // The first match settles the answer, so later entries are not parsed.
                            isNotEqual = false;

                            break;
                        }
                    }
                    else
                    {
                        // 处理为普通数字

                        var standardValue = Convert.ToDouble(compareValue);

                        if (itemValueDouble == standardValue)
                        {
                            isNotEqual = false;

                            break;
                        }
                    }
                }

                // 返回结果时，isNotEqual为true表示不等于

                return isNotEqual;
            };

            await equalhttp(VM_AutoUConfigueModelParas, cancellationToken, null, Func);
        }
        /// <summary>
        /// Passes equalhttp a single-value predicate instead of a list comparison. A null or empty
        /// read value gives false; anything else returns the incoming result unchanged. Null fills
        /// the third and fourth arguments.
        /// </summary>
        public async Task LongRunningIsSendReadMessageHttp_Async(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {

            Func<bool, string, bool> Func = (result, item) =>
            {
                if (string.IsNullOrEmpty(item))
                {
                    result = false;
                }

                return result;
            };

            await equalhttp(VM_AutoUConfigueModelParas, cancellationToken, null, null, Func);
        }


        /// <summary>
        /// Does nothing but wait one millisecond. It ignores both the token and the step settings.
        /// </summary>
        public async Task LongRunning_Async(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            await Task.Delay(1);
        }

        /// <summary>
        /// Succeeds when the red-range detector finds nothing on the detector's current image,
        /// which is fetched through GetMat on each pass, and records the no-fault text. A detection
        /// records the fault text and waits. It then throws TimeoutException when a retry limit is
        /// set, or otherwise tests the image from the next GetMat call.
        /// </summary>
        public async Task LongRunningIsColorDetectorRed_Async(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            bool isLongTerm = true;

            VM_AutoUConfigueModel vm = VM_AutoUConfigueModelParas;

            vm.output_value = string.Empty;

            NotifiedMessageShowStep(vm);

            while (isLongTerm)
            {
                cancellationToken.ThrowIfCancellationRequested();

                cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();

                try
                {
                    if (VM_AutoUConfigueModelParas != null)
                    {
                        AutoUConfigueModel dataModel = VM_AutoUConfigueModelParas.DataModel as AutoUConfigueModel;

                        if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.maximum_number_of_retries))
                            isLongTerm = false;

                        // True means red was found, which this step treats as the failing outcome.
                        bool result = ColorDetectorWithSpecifyColorRangeWithRed.colorDetector.GetColorWithMat(DetectorMatchHelper.instanceDetector.GetMat());

                        if (result == false)
                        {
                            dataModel.output_value = "未发现故障";

                            // On success the interval wait still runs, and break then leaves the
                            // loop, skipping the timeout check below.
                            if (int.TryParse(VM_AutoUConfigueModelParas.interval_time, out int int_ime))
                                await Task.Delay(int_ime, cancellationTokenSourceMainRead.Token);

                            break;
                        }
                        else
                        {
                            dataModel.output_value = "发现故障";
                        }

                        // After a detection the same wait runs before the retry decision.
                        if (int.TryParse(VM_AutoUConfigueModelParas.interval_time, out int interval_time))
                            await Task.Delay(interval_time, cancellationTokenSourceMainRead.Token);

                    }
                }
                catch (OperationCanceledException)
                {
                    throw; // 重新抛出以便调用者知道任务被取消
                }

                if (!isLongTerm)
                {
                    // TimeoutException
                    throw new TimeoutException();
                }
            }
        }


        /// <summary>
        /// Matches the template image named by write_value, a file name under
        /// Config/AutoUpdateVerSecDirectory/TemplateImages in the program directory, and ends
        /// normally with output "ok" on the first match. A miss, or an empty write_value, records
        /// the not-found text and waits. It then throws TimeoutException if a retry limit is set,
        /// or tries again otherwise. With an empty write_value and no limit, it ends only on
        /// cancellation.
        /// </summary>
        public async Task LongRunningIsMatch_Async(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            bool isLongTerm = true;

            VM_AutoUConfigueModel vm = VM_AutoUConfigueModelParas;

            vm.output_value = string.Empty;

            NotifiedMessageShowStep(vm);

            while (isLongTerm)
            {
                cancellationToken.ThrowIfCancellationRequested();

                cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();

                try
                {
                    if (VM_AutoUConfigueModelParas != null)
                    {
                        AutoUConfigueModel dataModel = VM_AutoUConfigueModelParas.DataModel as AutoUConfigueModel;

                        if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.maximum_number_of_retries))
                            isLongTerm = false;

                        if (!string.IsNullOrEmpty(vm.write_value))
                        {
                            var mainImagePath = Path.Combine(Service.ProgramDir, "Config", "AutoUpdateVerSecDirectory", "TemplateImages", vm.write_value);

                            var result = DetectorMatchHelper.instanceDetector.MatchTemplate(mainImagePath);

                            // Only Item1 of the match result is used, as the found flag.
                            if (result.Item1)
                            {
                                dataModel.output_value = "ok";

                                if (int.TryParse(VM_AutoUConfigueModelParas.interval_time, out int int_time))
                                    await Task.Delay(int_time, cancellationTokenSourceMainRead.Token);

                                break;
                            }
                        }

                        // Reached both on a miss and when no template is named.
                        dataModel.output_value = "未找到匹配对象";

                        if (int.TryParse(VM_AutoUConfigueModelParas.interval_time, out int interval_time))
                            await Task.Delay(interval_time, cancellationTokenSourceMainRead.Token);

                    }
                }
                catch (OperationCanceledException)
                {
                    throw; // 重新抛出以便调用者知道任务被取消
                }

                if (!isLongTerm)
                {
                    // TimeoutException
                    throw new TimeoutException();
                }
            }
        }

        /// <summary>
        /// 功能码3
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <param name="VM_AutoUConfigueModelParas"></param>
        /// <returns></returns>
        public async Task<StatusTask> LongRunningIsSendReadMessage03_Async(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            // Null or empty read values fail; any other value keeps the result given by equal.
            // equal is called with function code 3 and this predicate as the named func argument.
            Func<bool, string, bool> Func = (result, item) =>
            {
                if (string.IsNullOrEmpty(item))
                {
                    result = false;
                }

                return result;
            };

            return await equal(VM_AutoUConfigueModelParas, cancellationToken, 3, func: Func);
        }
        /// <summary>
        /// Same predicate and same equal call with code 3 as the function-code-3 step above.
        /// </summary>
        public async Task<StatusTask> LongRunningIsSendReadMessageStartUp_Async(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            Func<bool, string, bool> Func = (result, item) =>
            {
                if (string.IsNullOrEmpty(item))
                {
                    result = false;
                }

                return result;
            };

            return await equal(VM_AutoUConfigueModelParas, cancellationToken, 3, func: Func);
        }

        /// <summary>
        /// Same null-or-empty predicate, handed to equalNet with code 3, null as the fourth
        /// argument and the predicate fifth.
        /// </summary>
        public async Task<StatusTask> LongRunningIsSendReadMessageNet_Async(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            Func<bool, string, bool> Func = (result, item) =>
            {
                if (string.IsNullOrEmpty(item))
                {
                    result = false;
                }

                return result;
            };

            return await equalNet(VM_AutoUConfigueModelParas, cancellationToken, 3, null, Func);
        }

        /// <summary>
        /// Reports the step and increments the step's Count unless NameTable contains "实时". The
        /// post-increment reports the old value, so Count 4 is shown as "Counter:4" and left at 5.
        /// When that text is present, nothing is reported or counted.
        /// </summary>
        public async Task LongRunningIsCounter_Async(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            await Task.Delay(1);

            if (!VM_AutoUConfigueModelParas.NameTable.Contains("实时"))
            {
                NotifiedMessage?.Invoke($"{PubLangSer.Lang(Langs.步骤)}:{VM_AutoUConfigueModelParas.step_index},{VM_AutoUConfigueModelParas.step_name}" + string.Format(",Counter:{0}", VM_AutoUConfigueModelParas.Count++), VM_AutoUConfigueModelParas, this);
            }
        }

        /// <summary>
        /// Same null-or-empty predicate for equalTCPNet, with code 3 and the same argument layout
        /// as the equalNet step.
        /// </summary>
        public async Task<StatusTask> LongRunningIsTCPNet_Async(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            Func<bool, string, bool> Func = (result, item) =>
            {
                if (string.IsNullOrEmpty(item))
                {
                    result = false;
                }

                return result;
            };

            return await equalTCPNet(VM_AutoUConfigueModelParas, cancellationToken, 3, null, Func);
        }


        /// <summary>
        /// Same null-or-empty predicate for equalNetCommandWT3000, with code 3.
        /// </summary>
        public async Task<StatusTask> LongRunningNetCommandWT3000eNet_Async(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            Func<bool, string, bool> Func = (result, item) =>
            {
                if (string.IsNullOrEmpty(item))
                {
                    result = false;
                }

                return result;
            };

            return await equalNetCommandWT3000(VM_AutoUConfigueModelParas, cancellationToken, 3, null, Func);
        }
        /// <summary>
        /// Same null-or-empty predicate for equalNetCommandWT3000Download, with code 3.
        /// </summary>
        public async Task<StatusTask> LongRunningNetCommandWT3000eNetDownload_Async(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            Func<bool, string, bool> Func = (result, item) =>
            {
                if (string.IsNullOrEmpty(item))
                {
                    result = false;
                }

                return result;
            };

            return await equalNetCommandWT3000Download(VM_AutoUConfigueModelParas, cancellationToken, 3, null, Func);
        }
        /// <summary>
        /// 功能码4
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <param name="VM_AutoUConfigueModelParas"></param>
        /// <returns></returns>
        public async Task<StatusTask> LongRunningIsSendReadMessage04_Async(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            // Same null-or-empty predicate, sent through equal with function code 4 as the named
            // func argument.
            Func<bool, string, bool> Func = (result, item) =>
            {
                if (string.IsNullOrEmpty(item))
                {
                    result = false;
                }

                return result;
            };

            return await equal(VM_AutoUConfigueModelParas, cancellationToken, 4, func: Func);
        }
        /// <summary>
        /// 替换字符
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <param name="VM_AutoUConfigueModelParas"></param>
        /// <returns></returns>
        public async Task LongRunningReplaceString_Async(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            await Task.Delay(10);

            if (!string.IsNullOrEmpty(VM_AutoUConfigueModelParas.variable_name))
            {
                // Names from variable_name and values from write_value are both split on ',' and
                // '&' and paired by position, so "A,B&C" with "1,2&3" sets A=1, B=2, C=3.
                // write_value needs at least as many parts as variable_name, or the indexing
                // throws IndexOutOfRangeException; extra values are ignored.
                var listDe = VM_AutoUConfigueModelParas.variable_name.Split(',', '&');

                var listDeVal = VM_AutoUConfigueModelParas.write_value.Split(',', '&');

                for (int i = 0; i < listDe.Count(); i++)
                {
                    var strName = listDe[i];

                    var strVal = listDeVal[i];

                    // Lookup trims the name, and both an existing entry and a new one are stored
                    // with the trimmed name and value.
                    var item = definitelTuples.FirstOrDefault(o => o.Name == strName.Trim());

                    // A name repeated in the same input updates the entry added for its first
                    // occurrence, so the last value wins.
                    if (item != null)
                    {
                        item.Name = strName.Trim();
                        item.Value = strVal.Trim();
                    }
                    else
                    {
                        definitelTuples.Add(new DefinitelTuple() { Name = strName.Trim(), Value = strVal.Trim() });
                    }
                }
            }


            // Subscribers are notified once after all pairs are stored, even when variable_name is
            // empty and nothing changed.
            ReplaceStrings?.Invoke();

        }
        /// <summary>
        /// For a step that the predicate accepts, reads the count entry named name in the step's
        /// mapping table. It then reads one more block per counted item beyond the first, each 40
        /// registers further from addressItem's start address. The predicate must be non-null,
        /// since casting a null result to bool throws InvalidOperationException.
        /// </summary>
        private async Task LongRunningGetPMVersionAsync(VM_AutoUConfigueModel vm, VM_UniformModelMVVMModel addressItem, Predicate<VM_AutoUConfigueModel> predicate, string name)
        {
            if ((bool)predicate?.Invoke(vm))
            {
                //找到数量的表
                var addressItemPM_Count = lstElectricInformationModel.FirstOrDefault(o => o.SecGroupName.Trim().Equals(vm.variable_mapping_table) && o.Name.Equals(name ?? ""));

                // A count entry that already has a Value is not read again. A missing entry leaves
                // the method with nothing to do, because the TryParse below fails.
                if (addressItemPM_Count != null && string.IsNullOrEmpty(addressItemPM_Count.Value))
                {
                    addressItemPM_Count.ColCount = vm.slave_address;

                    Downloader.ReadArrayRegisterData((byte)3, vm.slave_address, ushort.Parse(addressItemPM_Count.StartAddress), "PM", 1, null, addressItem);

                    addressItemPM_Count.ReturnReadValue = string.Empty;

                    // Waits up to interval_time milliseconds for ReturnReadValue to change.
                    // int.Parse throws if interval_time is not a number.
                    bool propertyChanged = await HasPropertyChangedWithinTwoSecondsAsync(addressItemPM_Count, nameof(VM_UniformModelMVVMModel.ReturnReadValue), TimeSpan.FromMilliseconds(int.Parse(vm.interval_time)));
                }

                // A count of N produces N-1 extra reads. For example, N=3 with addressItem at
                // "1000" reads at 1040 and 1080, while 0, 1 or a non-number reads nothing.
                if (int.TryParse(addressItemPM_Count?.Value, out int dataCount))
                {
                    for (int i = 0; i < dataCount - 1; i++)
                    {
                        // The main read token is checked once per block, so a long series can be
                        // stopped between reads.
                        cancellationTokenSourceMainRead.Token.ThrowIfCancellationRequested();

                        VM_UniformModelMVVMModel newAdddressitem = new VM_UniformModelMVVMModel()
                        {
                            Name = vm.variable_name.ToString(),

                            Type = addressItem.Type,

                            StartAddress = (int.Parse(addressItem.StartAddress) + 40 * (i + 1)).ToString(),

                            Startbit = addressItem.Startbit.ToString(),

                            Count = addressItem.Count.ToString(),

                            Value = string.Empty,

                            SecGroupName = vm.variable_mapping_table,

                            FuncCode = addressItem.FuncCode,

                            Ratio = addressItem.Ratio,

                            ColCount = vm.slave_address,
                        };

                        //如果没有这个开始地址的条目，则增加

                        if (lstElectricInformationModel.FirstOrDefault(o => o.StartAddress == newAdddressitem.StartAddress) == null)

                        {
                            // The new item is added only if no entry anywhere in the list has its
                            // start address, compared as a string. The read below uses the new
                            // item either way.
                            lstElectricInformationModel.Add(newAdddressitem);
                        }

                        // Each block reads Count registers, copied from addressItem, at the new
                        // start address.
                        Downloader.ReadArrayRegisterData((byte)3, vm.slave_address, ushort.Parse(newAdddressitem.StartAddress), "PM", short.Parse(newAdddressitem.Count), null, newAdddressitem);

                        newAdddressitem.ReturnReadValue = string.Empty;

                        bool propertyChanged = await HasPropertyChangedWithinTwoSecondsAsync(newAdddressitem, nameof(VM_UniformModelMVVMModel.ReturnReadValue), TimeSpan.FromMilliseconds(int.Parse(vm.interval_time)));
                    }
                }
            }
        }
        /// <summary>
        /// 功能码4
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <param name="VM_AutoUConfigueModelParas"></param>
        /// <returns></returns>
        public async Task<StatusTask> LongRunningIsSendReadMessage04_EqualAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            // A numeric read value matches an inclusive "(min,max)" range or an equal plain
            // number. Plain entries that are not numbers are skipped rather than thrown on. When
            // nothing numeric matches, or the value is not a number, exact string membership
            // decides: with ["(1,5)","ON"], "ON" and "2" give true and "9" gives false.
            Func<string[], bool, string, bool> Func = (list_compare_value, result, itemValue) =>
            {
                if (double.TryParse(itemValue, out var dNum))
                {
                    foreach (var compareValue in list_compare_value)
                    {
                        bool isRangeFormat = compareValue.Contains("(") && compareValue.Contains(")") && compareValue.Contains(",");

                        if (isRangeFormat)
                        {
                            var rangeParts = compareValue.Trim('(', ')').Split(',');

                            var min = Convert.ToDouble(rangeParts[0]);

                            var max = Convert.ToDouble(rangeParts[1]);



                            if (dNum >= min && dNum <= max)

                            {
                                return true;
                            }
                        }
                        else
                        {
                            // 处理为普通数字(列如 “1”)
                            if (double.TryParse(compareValue, out var standardValue))
                            {
                                if (dNum == standardValue)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }

                return list_compare_value.Contains(itemValue);
            };

            // The predicate is passed positionally after function code 4, unlike the named func
            // argument used by the single-value steps.
            return await equal(VM_AutoUConfigueModelParas, cancellationToken, 4, Func);
        }

        /// <summary>
        /// 功能码3
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <param name="VM_AutoUConfigueModelParas"></param>
        /// <returns></returns>
        public async Task<StatusTask> LongRunningIsSendReadMessage03_disEqualAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            Func<string[], bool, string, bool> Func = (list_compare_value, result, itemValue) =>
            {
                var isNotEqual = true;

                if (double.TryParse(itemValue, out double dnum))
                {
                    foreach (string compareValue in list_compare_value)
                    {
                        // 检查是否为 "(数字,数字)" 格式
                        bool isRangeFormat = compareValue.Contains("(") && compareValue.Contains(")") && compareValue.Contains(",");

                        if (isRangeFormat)
                        {
                            // 解析为范围格式
                            var rangeParts = compareValue.Trim('(', ')').Split(',');

                            var min = Convert.ToDouble(rangeParts[0]);

                            var max = Convert.ToDouble(rangeParts[1]);

                            if (dnum >= min && dnum <= max)
                            {
                                isNotEqual = false;

                                break;
                            }
                        }
                        else
                        {
                            // 处理为普通数字
                            var standardValue = Convert.ToDouble(compareValue);

                            if (dnum == standardValue)
                            {
                                isNotEqual = false;

                                break;
                            }
                        }
                    }
                }
                else

                {
                    // Null or empty read values count as equal here, so the not-equal test fails
                    // for them.
                    if (list_compare_value.Contains(itemValue) || string.IsNullOrEmpty(itemValue))
                    {
                        isNotEqual = false;
                    }
                }

                return isNotEqual;
            };

            return await equal(VM_AutoUConfigueModelParas, cancellationToken, 3, Func);
        }
        /// <summary>
        /// 功能码3
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <param name="VM_AutoUConfigueModelParas"></param>
        /// <returns></returns>
        public async Task<StatusTask> LongRunningIsSendReadMessageNet_disEqualAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            // Same negation rules as the function-code-3 predicate above, sent through equalNet
            // instead of equal.
            Func<string[], bool, string, bool> Func = (list_compare_value, result, itemValue) =>
            {
                var isNotEqual = true;

                if (double.TryParse(itemValue, out double dnum))
                {
                    foreach (string compareValue in list_compare_value)
                    {
                        // 检查是否为 "(数字,数字)" 格式
                        bool isRangeFormat = compareValue.Contains("(") && compareValue.Contains(")") && compareValue.Contains(",");

                        if (isRangeFormat)
                        {
                            // 解析为范围格式
                            var rangeParts = compareValue.Trim('(', ')').Split(',');

                            var min = Convert.ToDouble(rangeParts[0]);

                            var max = Convert.ToDouble(rangeParts[1]);

                            if (dnum >= min && dnum <= max)
                            {
                                isNotEqual = false;

                                break;
                            }
                        }
                        else
                        {
                            // 处理为普通数字
                            var standardValue = Convert.ToDouble(compareValue);

                            if (dnum == standardValue)
                            {
                                isNotEqual = false;

                                break;
                            }
                        }
                    }
                }
                else

                {
                    if (list_compare_value.Contains(itemValue) || string.IsNullOrEmpty(itemValue))
                    {
                        isNotEqual = false;
                    }
                }

                return isNotEqual;
            };

            return await equalNet(VM_AutoUConfigueModelParas, cancellationToken, 3, Func);
        }


        /// <summary>
        /// 功能码4
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <param name="VM_AutoUConfigueModelParas"></param>
        /// <returns></returns>
        public async Task<StatusTask> LongRunningIsSendReadMessage04_disEqualAsync(CancellationToken cancellationToken, VM_AutoUConfigueModel VM_AutoUConfigueModelParas)
        {
            // Same negation rules again, for function code 4 through equal.
            Func<string[], bool, string, bool> Func = (list_compare_value, result, itemValue) =>
            {
                var isNotEqual = true;

                if (double.TryParse(itemValue, out double dnum))
                {
                    foreach (string compareValue in list_compare_value)
                    {
                        // 检查是否为 "(数字,数字)" 格式
                        bool isRangeFormat = compareValue.Contains("(") && compareValue.Contains(")") && compareValue.Contains(",");

                        if (isRangeFormat)
                        {
                            // 解析为范围格式
                            var rangeParts = compareValue.Trim('(', ')').Split(',');

                            var min = Convert.ToDouble(rangeParts[0]);

                            var max = Convert.ToDouble(rangeParts[1]);

                            if (dnum >= min && dnum <= max)
                            {
                                isNotEqual = false;

                                break;
                            }
                        }
                        else
                        {
                            // 处理为普通数字
                            var standardValue = Convert.ToDouble(compareValue);

                            if (dnum == standardValue)
                            {
                                isNotEqual = false;

                                break;
                            }
                        }
                    }
                }
                else

                {
                    if (list_compare_value.Contains(itemValue) || string.IsNullOrEmpty(itemValue))
                    {
                        isNotEqual = false;
                    }
                }

                return isNotEqual;
            };

            return await equal(VM_AutoUConfigueModelParas, cancellationToken, 4, Func);
        }
    }
}
