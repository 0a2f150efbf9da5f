/*
 * Runs an automated test flow from a WinForms control and turns captured EEPROM dumps into CSV,
 * Excel and PDF reports. Progress lines reach the rich text box through static delegates that the
 * constructor subscribes to, so other components can log into this view. A configuration workbook
 * must be imported through button5 before the Begin button does anything, because Begin first
 * checks that ConfigXLSXpath exists. The dump path reads DICData in CreatCsvFile, writes one CSV
 * per entry and fills an Excel template from each CSV. It then compares the workbooks pairwise
 * with ShowDifferent and exports the combined log as a PDF.
 */
using ExcelExample;

using Renrano.Component;
using Renrano.Component.Cls;
using Renrano.Core;
using Renrano.DuiHelpers;
using Renrano.SQLite;
using Renrano.Shinebus.Helper;
using Renrano.Shinebus.Model;
using Renrano.Shinebus.UI.AutoCal;
using Renrano.Shinebus.UI.EEPROMAnalysis;

using ScottPlot;

using ShineBus.Common;
using ShineBus.Model;
using ShineBus.SerialPortHelper;
using ShineBus.UI;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using Color = System.Drawing.Color;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net.WebSockets;
using System.Reactive;
using System.Reactive.Linq;
using System.Reflection.Emit;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Renrano.Shinebus.UI.EEPROMAnalysis
{
    /// <summary>
    /// 一键导出信操作类
    /// </summary>
    public class UC_AutoProcess : BaseUI
    {
        /// <summary>
        /// 读取结果后面的log事件
        /// </summary>
        public static Action<String> getItemResult;
        /// <summary>
        /// Each key's text before the first underscore becomes a CSV file name. CreatCsvFile acts
        /// only when there are exactly four keys, and each key needs exactly eight hex-text
        /// buffers.
        /// </summary>
        public Dictionary<String, List<StringBuilder>> DICData = new Dictionary<string, List<StringBuilder>>();
        public static Func<String, CancellationToken, Dictionary<String, List<StringBuilder>>, Task<bool>> ReadEEPROMDATA;
        public static Func<String, CancellationToken, Dictionary<String, List<StringBuilder>>, SerialPort, Task<bool>> ReadEEPROM;
        public static Func<string, CancellationToken, Task> RecordFile;
        public static Func<string, CancellationToken, SerialPort, ServerSerialPort, Task> RecordFileUseSerialPort;
        public static Func<string, CancellationToken, SerialPort, ServerSerialPort, Task> RecordFileUseSerialPortThirdPart;
        public static Func<String, String, Task> SetModelSn;
        public static Action<String, bool> SetModeResult;
        /// <summary>
        /// Base names of the CSV and xlsx files kept under Config. The Excel fill step, the file
        /// copy step and the deletion step all walk this list in this order.
        /// </summary>
        private List<string> listFilename = new List<string>() { "EEClear", "EEData1", "EEData2", "EEData3" };
        public static Func<ushort, byte[], string> FuncSettingDatas;
        /// <summary>
        /// Holds the flag last passed to the SetModeResult handler that the constructor adds.
        /// </summary>
        bool ResultModeSN = false;

        /// <summary>
        /// Source of the token that makes the two delay helpers cancellable.
        /// </summary>
        CancellationTokenSource cancellationTokenSource = null;
        private EEPROMAnalysisModel eEPROMAnalysisModel = null;
        string pathSourceString = Service.ProgramDir + "\\Config\\AutoUpdateD";
        public static Action StopSerialPort;
        public static Action<String> StartAndStopActionStrings;
        public static Action Delay;
        Dictionary<string, string> dicPathCollcetion = new Dictionary<string, string>();
        /// <summary>
        /// History of every line shown through ShowRecord, used to suppress repeats. It is cleared
        /// at each start.
        /// </summary>
        StringBuilder StringBuilder = new StringBuilder();
        private string PathConfigFile = Path.Combine(Service.ProgramDir, "Config", "AutoUpdateVerSecDirectory", "EEPROM");
        /// <summary>
        /// Stays empty until button5 imports a workbook, so Begin does nothing while this path
        /// names no existing file.
        /// </summary>
        private string ConfigXLSXpath = "";

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Button button_Begin;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button button_OpenLog;
        private System.Windows.Forms.Button button5;

        /// <summary>
        /// The handlers go onto static delegates that every instance shares; nothing in this class
        /// removes them.
        /// </summary>
        public UC_AutoProcess(Device ShineBusDownload) : base(ShineBusDownload)
        {
            InitializeComponent();
            eEPROMAnalysisModel = EEPROMAnalysisModel.Default;
            getItemResult += Readstrings;
            // Turns on file recording in the communication log view.
            UC_RecordCommunicationLog.IsRecordFile = true;
            SetModeResult += (string re, bool f) =>
            {
                ResultModeSN = f;
            };
            // The Delay handler blocks the calling thread for 30 s (30 × 1000 ms). Invoking it
            // from the UI thread would freeze the form for that long.
            Delay += () =>
            {
                Thread.Sleep(1000 * 30);
            };
        }

        /// <summary>
        /// The timestamp is precise to the second, so a message is dropped only when the same text
        /// repeats within one second. For example, "设置52125成功" sent twice at 10:00:01 shows once,
        /// but sent again at 10:00:02 it shows again.
        /// </summary>
        private void ShowRecord(String arg1)
        {
            this.UpdateUI(() =>
            {
                string value = "[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "]  " + arg1;
                if (!StringBuilder.ToString().Contains(value))
                {
                    StringBuilder.AppendLine(value);
                    // The argument expression also assigns this control's own Font property before
                    // passing it.
                    RichTextBoxExtension.AppendTextColorFont(richTextBox1, value, Color.Blue, Font = new Font("微软雅黑", 9f), true);
                }
            });
        }

        /// <summary>
        /// Handler for getItemResult. Unlike ShowRecord it keeps no history and shows every line,
        /// repeats included.
        /// </summary>
        public void Readstrings(String str)
        {
            this.UpdateUI(() =>
            {
                RichTextBoxExtension.AppendTextColorFont(richTextBox1, "[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "]  " + str, Color.Blue, Font = new Font("微软雅黑", 9f), true);
            });

        }
        /// <summary>
        /// Cancels the given source only if the visible log already contains "失败". The check runs
        /// through UpdateUI, so it reads the text box on the UI thread.
        /// </summary>
        public void Cancel(CancellationTokenSource cancellationToken)
        {
            this.UpdateUI(() =>
            {
                if (richTextBox1.Text.Contains("失败"))
                {
                    cancellationToken.Cancel();
                }
            });

        }


        /// <summary>
        /// Waits 30,000 ms; cancelling the token ends the wait with a TaskCanceledException.
        /// </summary>
        private async Task delayTimes30()
        {
            await Task.Delay(1000 * 30, cancellationTokenSource.Token);
        }

        private async Task delayTimes60()
        {
            await Task.Delay(1000 * 30, cancellationTokenSource.Token);
        }
        /// <summary>
        /// Builds an 8-byte frame laid out like a Modbus RTU write-single-register request:
        /// address, function code 6, register, value, then two CRC bytes.
        /// </summary>
        private static void Setting6000(Action<string> checkAndBegin)
        {
            byte[] buffer = new byte[8];
            byte[] buffer2 = new byte[6];
            ushort R = 52125;
            int rESULT = 170;
            buffer[0] = (byte)Convert.ToInt32(CommonHelper.Address);
            buffer[1] = 6;
            // Register and value are split big-endian. 52125 >> 8 = 203 (0xCB) and the low byte is
            // 157 (0x9D), since 203 × 256 + 157 = 52125; 170 gives bytes 0 and 0xAA.
            buffer[2] = (byte)(R >> 8);
            buffer[3] = (byte)(R);
            buffer[4] = (byte)(rESULT >> 8);
            buffer[5] = (byte)(rESULT);
            // The CRC covers only the first six bytes, so they are copied into a separate buffer
            // that excludes the CRC slots.
            Array.Copy(buffer, 0, buffer2, 0, 6);
            string[] strValue = CRCHelper.CRCHL(buffer2);
            buffer[6] = (byte)Convert.ToInt32(strValue[0], 16);
            buffer[7] = (byte)Convert.ToInt32(strValue[1], 16);
            // Sends through UC_EepromAnalysis's delegate, not this class's FuncSettingDatas field.
            // Success is judged only by whether the reply text contains "成功".
            string re = UC_EepromAnalysis.FuncSettingDatas(R, buffer);
            if (re.Contains("成功"))
                checkAndBegin("设置52125成功");
            else
                checkAndBegin("设置52125失败");
        }
        /// <summary>
        /// Polls the log once a second until it shows either end marker, then resets the button to
        /// start. It loops with no time limit otherwise, and any exception ends it with false.
        /// </summary>
        private async Task<bool> waitedForStop()
        {
            try
            {
                while (true)
                {
                    if (richTextBox1.Text.Contains("烧录结束") || richTextBox1.Text.Contains("已停止,流程失败"))
                    {
                        button_Begin.Text = "开始";
                        return true;
                    }
                    await Task.Delay(1000);
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Because this method is async void, callers cannot await it or see its errors; the catch
        /// below logs every failure instead. When DICData does not hold exactly four entries,
        /// nothing happens.
        /// </summary>
        private async void CreatCsvFile()
        {
            try
            {


                if (DICData.Count == 4)
                {
                    foreach (var item in DICData)
                    {

                        // For example, key "EEData1_x" gives "EEData1", which later becomes
                        // Config\EEData1.csv.
                        string itemkey = item.Key.Split('_')[0];
                        StringBuilder stringBuilder = new StringBuilder();
                        //  开始csv文件
                        if (item.Value.Count == 8)
                        {
                            for (int cc = 0; cc < item.Value.Count; cc++)
                            {
                                // The pattern splits after every two characters: \G resumes at the
                                // previous split and (?!$) avoids a trailing empty piece. "0A1B2C"
                                // becomes 0A, 1B, 2C, and stray line-break tokens are filtered
                                // out.
                                List<string> Valuesall = Regex.Split(item.Value[cc].ToString(), "(?<=\\G.{2})(?!$)").Where(o => !string.IsNullOrEmpty(o) && o != "\r\n").ToList();
                                // 1031 tokens means 5 header values, 1024 data values and 2 CRC
                                // values. A block of any other length is skipped and adds nothing
                                // to the CSV.
                                if (Valuesall.Count == (1032 - 1))
                                {

                                    //  获取前5个数据
                                    var valuesHead = Enumerable.Range(0, 5).Select(k => Valuesall[k]).ToArray();
                                    //  拼接字符串
                                    var fHeard = string.Join(",", valuesHead);

                                    stringBuilder.AppendLine(fHeard);
                                    //  挨个拿出1026个数据1024数据+2CRC
                                    List<string> valuemiddle = Valuesall.Skip(5).ToList();
                                    // The last two tokens are kept as the CRC row and then
                                    // removed, which leaves exactly 1024 data values.
                                    string endcrc = valuemiddle[valuemiddle.Count - 2] + "," + valuemiddle[valuemiddle.Count - 1];
                                    valuemiddle.RemoveAt(valuemiddle.Count - 1);
                                    valuemiddle.RemoveAt(valuemiddle.Count - 1);
                                    // Writes values 26 per row; split starts at 1, so a row is
                                    // flushed after every 26th value. For 256 values that gives 9
                                    // full rows (234 values) plus a final row of 22.
                                    Action<List<string>> action = (valuemiddleMiddle) =>
                                    {
                                        var split = 1;
                                        List<string> valuemiddlesplit = new List<string>();
                                        for (var dd = 0; dd < valuemiddleMiddle.Count; dd++)
                                        {
                                            valuemiddlesplit.Add(valuemiddleMiddle[dd]);
                                            if (split % 26 == 0)
                                            {
                                                stringBuilder.AppendLine(string.Join(",", valuemiddlesplit));
                                                valuemiddlesplit.Clear();
                                            }

                                            split++;
                                        }
                                        var writeconnect = string.Join(",", valuemiddlesplit);
                                        writeconnect = writeconnect.TrimEnd(',');
                                        stringBuilder.AppendLine(writeconnect);
                                    };

                                    // Feeds the 1024 values through the row writer as four slices
                                    // of 256. ToList forces the lazy Select to run, and the
                                    // returned strings are discarded.
                                    var testvalue = Enumerable.Range(0, 4).Select(o =>
                                    {
                                        var valuetvalueListUP = valuemiddle.Skip(256 * o).ToList().Take(256).ToList();
                                        action(valuetvalueListUP);
                                        return "";
                                    }).ToList();
                                    stringBuilder.AppendLine(endcrc);
                                    // Separator row of 26 empty fields, which is 25 commas.
                                    stringBuilder.AppendLine(string.Join(",", Enumerable.Range(0, 26).Select(o => "")));
                                }
                            }
                            // Written once per entry after all eight blocks. An entry without
                            // eight blocks hits the return below, which ends the whole method and
                            // skips the remaining entries, Excel filling and comparison.
                            DuiHelperFile.WriteBatFile(Path.Combine(Service.ProgramDir, "Config", itemkey + ".csv"), stringBuilder.ToString());
                        }
                        else
                        {
                            return;
                        }
                    }

                    //  将csv格式化文件写入excel表中
                    StringBuilder finalString = new StringBuilder();
                    // Fills the EEDataModule.xlsx template from each CSV into name.xlsx. The CSV
                    // names come from the DICData keys, so the keys must start with these four
                    // names for the inputs to exist.
                    await Task.Run(() =>
                    {
                        foreach (var dat in listFilename)
                        {
                            var datCsv = dat + ".csv";
                            var dataExcel = "EEDataModule.xlsx";
                            var exceldat = dat + ".xlsx";
                            ExcelInsertValueUtilities.InsertDataIntoExcel(Service.ProgramDir + @"\Config\" + datCsv, Service.ProgramDir + @"\Config\" + dataExcel, Service.ProgramDir + @"\Config\" + exceldat);
                        }

                    });
                    StringBuilder stringBuilderDifferencerowandcolinfor = new StringBuilder();
                    // All three pairwise comparisons append to one builder, which becomes the
                    // difference section of the PDF.
                    await Task.Run(() =>
                    {
                        ShowDifferent("EEData1", "EEData2", stringBuilderDifferencerowandcolinfor);
                        ShowDifferent("EEData1", "EEData3", stringBuilderDifferencerowandcolinfor);
                        ShowDifferent("EEData2", "EEData3", stringBuilderDifferencerowandcolinfor);
                    });

                    StringBuilder sb = new StringBuilder();
                    this.UpdateUI(() =>
                    {
                        sb.AppendLine(richTextBox1.Text.ToString());
                    });
                    // Runs on a worker thread; Readstrings still reaches the text box because it
                    // goes through UpdateUI.
                    await Task.Run(() =>
                    {
                        sb.AppendLine();
                        sb.AppendLine("差异行列信息");
                        sb.AppendLine(stringBuilderDifferencerowandcolinfor.ToString());
                        ShinebusHelpWin.ShowMessage("导出成功");
                        PDFControler pDFControler = new PDFControler();
                        pDFControler.GetInstance("EEPROM一键导出", document =>
                        {
                            document.Add(HeaderAndFooterEvent.AddParagraph(sb.ToString() ?? "", 0, 1.0f, 0f));
                            document.Add(HeaderAndFooterEvent.AddParagraph(" ", 0, 2f, 0f));
                        }, "EEPROM一键导出结果", "", ShinebusHelperMainUI.GetShinebusVersion());
                        Readstrings("导出日志成功!");
                    });
                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, LogType.Winform);
            }
        }

        /// <summary>
        /// Runs the EEClear CSV-to-Excel conversion again before each comparison, so it happens
        /// once per call. The callback receives row index to column-index maps for the original
        /// table and for the final table.
        /// </summary>
        private void ShowDifferent(string dataName1, string dataName2, StringBuilder stringBuilder)
        {
            ExcelInsertValueUtilities.CSVFileToExcelFiles("EEClear");
            var GetDifference = ExcelInsertValueUtilities.GetDifferentColumnExcelAndCSVFile(dataName1, dataName2, (GetInitialDictionaryDifferentPart, GetFinalDictionaryDifferentPart) =>
            {
                //字母A-Z
                string lowercaseLetters = "abcdefghijklmnopqrstuvwxyz";
                string uppercaseLetters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
                string combinedLetters = lowercaseLetters + uppercaseLetters;
                List<char> listLetter = new List<char>();
                // The letters are upper-cased, so the 52 entries repeat A–Z twice: indexes 0–25
                // and 26–51 both map to A–Z. An index above 51 throws.
                foreach (char c in combinedLetters)
                {
                    listLetter.Add(char.ToUpper(c));
                }
                if (GetInitialDictionaryDifferentPart != null && GetInitialDictionaryDifferentPart.Count > 0)
                {
                    stringBuilder.AppendLine(dataName1 + "," + dataName2 + "原始表存在差异");
                    foreach (var item in GetInitialDictionaryDifferentPart)
                    {
                        // Row keys are zero-based, so 1 is added for Excel numbering. Row 4 with
                        // columns {0, 27} prints as 行5:['A5','B5'].
                        var ColumnDifferent = string.Join(",", item.Value.Select(o => $"'{listLetter[o]}{item.Key + 1}'"));
                        var ColumnDifferentInfo = $"行{item.Key + 1}:[{ColumnDifferent}]";
                        stringBuilder.AppendLine(ColumnDifferentInfo);
                    }
                }
                if (GetFinalDictionaryDifferentPart != null && GetFinalDictionaryDifferentPart.Count > 0)
                {

                    stringBuilder.AppendLine(dataName1 + "_" + dataName2 + "最终表存在差异");
                    foreach (var item in GetFinalDictionaryDifferentPart)
                    {
                        var ColumnDifferent = string.Join(",", item.Value.Select(o => $"'{listLetter[o]}{item.Key + 1}'"));
                        var ColumnDifferentInfo = $"行{item.Key + 1}:[{ColumnDifferent}]";
                        stringBuilder.AppendLine(ColumnDifferentInfo);
                    }
                }
            });
            // When differences are reported, the Config\{name1}_{name2}差异.xlsx workbook is copied
            // to the desktop, overwriting any earlier copy. File.Copy throws if that workbook does
            // not exist.
            if (GetDifference)
            {
                // 差异信息

                var excelName = dataName1 + "_" + dataName2 + "差异";
                var dataList = new List<string>() { dataName1, dataName2 };
                Readstrings(dataName1 + "与" + dataName2 + "数据不一致,导出文件成功");
                //  桌面文件夹路径
                var creatExcelName = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + "\\" + excelName + ".xlsx";
                //  程序目录的路径
                var programDir = Path.Combine(Service.ProgramDir, "Config", excelName + ".xlsx");
                File.Copy(programDir, creatExcelName, true);
            }
        }
        /// <summary>
        /// Writes batContent into a .bat file under Config and runs it with no window and
        /// redirected streams. Output is only written to the debug log.
        /// </summary>
        private void callpython(string batContent, string tiName)
        {
            var startPath = Path.Combine(new[] { Service.ProgramDir + "\\Config" });
            var writePath = startPath + @"\textCellNameCreateepromData.bat";
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(batContent);
            var isSuccess = DuiHelperFile.WriteBatFile(writePath, sb.ToString());
            if (isSuccess)
            {
                Process p = new Process
                {
                    StartInfo =
                    {
                        FileName = writePath,
                        WorkingDirectory = startPath,
                        UseShellExecute = false,
                        CreateNoWindow = true
                    }
                };
                p.StartInfo.Verb = "runas";
                p.StartInfo.RedirectStandardInput = true;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.RedirectStandardError = true;
                p.Start();
                // standard error read alongside standard output, so that neither pipe fills and stops the job
                var errorRead = p.StandardError.ReadToEndAsync();
                while (!p.StandardOutput.EndOfStream)
                {
                    string s = p.StandardOutput.ReadLine();
                    Debug.WriteLine(s);
                }
                // Result blocks until the process closes standard error.
                Debug.WriteLine(errorRead.Result);
                p.WaitForExit();
                p.Close();
                // Files are copied to the desktop only when the command is exactly "cellName.exe
                // -f1 EEClear,EEData1,EEData2,EEData3". Each missing workbook is reported
                // separately.
                this.UpdateUI(() =>
                {
                    //  文件生成
                    if (batContent.Equals("cellName.exe -f1 " + string.Join(",", listFilename)))
                    {
                        foreach (var dat in listFilename)
                        {
                            //  桌面文件夹路径
                            var creatExcelName = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + "\\" + dat + ".xlsx";
                            //  程序目录的路径
                            var programDir = Path.Combine(Service.ProgramDir, "Config", dat + ".xlsx");
                            if (File.Exists(programDir))
                            {
                                File.Copy(programDir, creatExcelName, true);
                                Readstrings(dat + ".xlsx生成成功");
                            }
                            else
                            {
                                Readstrings(dat + ".xlsx生成失败");
                            }
                        }

                    }

                });
            }
        }

        /// <summary>
        /// Names resolve under Config, and missing files are skipped. Listing the same name twice
        /// is therefore harmless.
        /// </summary>
        private void DeleteFiles(IEnumerable<string> fileNames)
        {
            foreach (var fileName in fileNames)
            {
                var filePath = Path.Combine(Service.ProgramDir, "Config", fileName);

                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
            }
        }

        /// <summary>
        /// Collects four xlsx, four csv, the loop's EEData1-versus-EEData2/EEData3 difference
        /// files, and the fixed list. The fixed list repeats two names, which the existence check
        /// in DeleteFiles absorbs.
        /// </summary>
        public void OptimizeFileDeletion()
        {
            // 创建一个包含所有文件名称的列表
            var allFileNames = new List<string>();
            allFileNames.AddRange(listFilename.Select(dat => dat + ".xlsx"));
            allFileNames.AddRange(listFilename.Select(dat => dat + ".csv"));
            // 添加差异文件名称
            for (int i = 0; i < 2; i++)
            {
                allFileNames.Add($"EEData1_EEData{i + 2}差异.xlsx");
                allFileNames.Add($"EEData1_EEData{i + 2}_行列差异.txt");
            }
            string[] additionalFiles = { "EEData1_EEData2差异.xlsx", "EEData1_EEData3差异.xlsx", "EEData2_EEData3差异.xlsx", "EEData2_EEData3_行列差异.txt" };
            allFileNames.AddRange(additionalFiles);
            // 使用优化后的方法删除文件
            DeleteFiles(allFileNames);
        }


        /// <summary>
        /// Converts the four workbooks on a worker thread, passing their names as one comma-joined
        /// string.
        /// </summary>
        private void button5_Click_1(object sender, EventArgs e)
        {
            Task.Run(() =>
            {
                ExcelHelperUtility.ConvertAndSaveExcel(string.Join(",", listFilename));
            });
        }

        /// <summary>
        /// 开始或停止自动化测试流程，流程结束后将过程日志导出为PDF
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_Begin_Click(object sender, EventArgs e)
        {
            //  先初始化
            this.UpdateUI(async () =>
            {
                // Showing the panel first ensures a UCAutoUpdateVerSec instance can be registered
                // in dicSubInstance before the lookup.
                ShinebusHelperMainUI.ShowGetPaneltypeByDeviceInstance<UCAutoUpdateVerSec>();
                var ty = typeof(UCAutoUpdateVerSec);
                if (ShinebusHelperMainUI.dicSubInstance.ContainsKey(ty))
                {
                    var instance = ShinebusHelperMainUI.dicSubInstance[ty] as UCAutoUpdateVerSec;

                    try
                    {
                        if (instance != null)
                        {
                            // The flow goes on only when this language setting is not "1".
                            if (PubLangSer.Lang(Langs.SFor韩文) != "1")
                            {
                                {
                                    if (button_Begin.Text == "开始")
                                    {
                                        StringBuilder.Clear();
                                        richTextBox1.Clear();

                                        //  看配置文件数据有没有?
                                        if (File.Exists(ConfigXLSXpath))
                                        {
                                            // If no serial control has this title, nothing starts
                                            // and the button keeps its start text.
                                            UC_SerialportControl Ctrl = instance.uC_485list.FirstOrDefault(o => o.title == "逆变器USB口");
                                            if (Ctrl != null)
                                            {
                                                // The helper control's port is configured with this
                                                // device's port name and baud rate, using 8 data
                                                // bits, one stop bit and no parity.
                                                ServerSerialPort spp = Ctrl.ShineBusDownload.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper;
                                                SerialPort thisPort = ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].serialPortHelper.serialPort;

                                                Ctrl.SetCOM(thisPort.PortName);
                                                Ctrl.iniWriteHeaderData = true;

                                                // Removing the handler before adding it keeps
                                                // ShowRecord subscribed once, even across repeated
                                                // starts.
                                                UC_EepromAnalysis.StartAndStopActionStrings -= ShowRecord;
                                                UC_EepromAnalysis.StartAndStopActionStrings += ShowRecord;
                                                spp.ConfigSerialPort(thisPort.PortName, Convert.ToInt32(thisPort.BaudRate), 8, StopBits.One, Parity.None);

                                                // The text changes before the await, so a click
                                                // during the run takes the stop branch.
                                                button_Begin.Text = "停止";

                                                await instance.StartTask(this);
                                                // the run has ended (finished or stopped): the next click starts again
                                                button_Begin.Text = "开始";

                                                //  获取UI信息
                                                StringBuilder sb = new StringBuilder();
                                                sb.AppendLine();
                                                sb.AppendLine(richTextBox1.Text.ToString());

                                                // The PDF name carries a millisecond timestamp, so
                                                // each run writes a new file on the desktop.
                                                await Task.Run(() =>
                                                {
                                                    ShinebusHelpWin.ShowMessage("导出成功");
                                                    PDFControler pDFControler = new PDFControler();
                                                    pDFControler.GetInstance("通用自动化测试导出日志结果", document =>
                                                    {
                                                        document.Add(HeaderAndFooterEvent.AddParagraph(sb.ToString() ?? "", 0, 1.0f, 0f));
                                                        document.Add(HeaderAndFooterEvent.AddParagraph(" ", 0, 2f, 0f));
                                                    }, "通用自动化测试导出日志结果", Service.ProgramDesktop + "\\通用自动化测试导出日志结果" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".pdf", ShinebusHelperMainUI.GetShinebusVersion());
                                                });
                                            }
                                        }

                                    }
                                    else if (button_Begin.Text == "停止")
                                    {
                                        button_Begin.Text = "开始";
                                        // Stopping calls the same StartTask method; this class has
                                        // no separate stop signal.
                                        await instance.StartTask(this);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // This is also one of the two texts that waitedForStop polls for.
                        Readstrings("已停止,流程失败");
                        DuiHelperLog.WriteErrorLog(ex, LogType.Winform);
                    }

                }

            });
        }

        /// <summary>
        /// Opens Desktop\EEPROM in Explorer when it exists. Otherwise the folder is created but not
        /// opened, so the next click opens it.
        /// </summary>
        private void button_OpenLog_Click(object sender, EventArgs e)
        {
            string folderPath = Path.Combine(Service.ProgramDesktop, "EEPROM");
            // 检查目录是否存在
            if (Directory.Exists(folderPath))
            {
                // 使用文件资源管理器打开目录
                Process.Start("explorer.exe", folderPath);
            }
            else
            {
                Directory.CreateDirectory(folderPath);
                Console.WriteLine("指定的目录不存在。");
            }
        }

        /// <summary>
        /// Wired as button5's Click handler. The log box is cleared after the dialog closes,
        /// whatever was chosen.
        /// </summary>
        private void button5_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog ChooseConfigFile = new OpenFileDialog();
                ChooseConfigFile.DefaultExt = "xlsx";
                ChooseConfigFile.Filter = "Excel文件|*.xlsx";
                ChooseConfigFile.ShowDialog();


                richTextBox1.Clear();
                ShinebusHelperMainUI.ShowGetPaneltypeByDeviceInstance<UCAutoUpdateVerSec>();
                var ty = typeof(UCAutoUpdateVerSec);
                if (ShinebusHelperMainUI.dicSubInstance.ContainsKey(ty))
                {
                    var instance = ShinebusHelperMainUI.dicSubInstance[ty] as UCAutoUpdateVerSec;
                    var path = ChooseConfigFile.FileName;
                    instance.GetFileConfig(path);
                    richTextBox1.AppendTextColorFont("导入成功!", Color.Blue, Font = new Font("微软雅黑", 9f), true);
                    // The path is stored only after GetFileConfig returns without throwing, so a
                    // failed import leaves the previous path in place.
                    ConfigXLSXpath = path;
                }
            }
            catch (Exception ex)
            {
                richTextBox1.AppendTextColorFont("请检查配置文件是否填写正确!", Color.Blue, Font = new Font("微软雅黑", 9f), true);
                richTextBox1.AppendTextColorFont(ex.Message ?? "", Color.Blue, Font = new Font("微软雅黑", 9f), true);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places the log box in the left column, about 85% of the width, and the button panel on
        /// the right. The Click handlers are wired here, which is how button5 reaches
        /// button5_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.button5 = new System.Windows.Forms.Button();
            this.button_OpenLog = new System.Windows.Forms.Button();
            this.button_Begin = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // richTextBox1
            // 
            this.richTextBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBox1.Location = new System.Drawing.Point(3, 35);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.Size = new System.Drawing.Size(697, 647);
            this.richTextBox1.TabIndex = 15;
            this.richTextBox1.Text = "";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(3, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(83, 17);
            this.label6.TabIndex = 16;
            this.label6.Text = "测试进程显示:";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(836, 691);
            this.tableLayoutPanel1.TabIndex = 18;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 84.69879F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15.3012F));
            this.tableLayoutPanel2.Controls.Add(this.label6, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.richTextBox1, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.panel2, 1, 1);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 4.693141F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 95.30686F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(830, 685);
            this.tableLayoutPanel2.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.button5);
            this.panel2.Controls.Add(this.button_OpenLog);
            this.panel2.Controls.Add(this.button_Begin);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(706, 35);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(121, 647);
            this.panel2.TabIndex = 17;
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(3, 135);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(115, 55);
            this.button5.TabIndex = 20;
            this.button5.Text = "打开测试流程目录";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Click += new System.EventHandler(this.button5_Click);
            // 
            // button_OpenLog
            // 
            this.button_OpenLog.Location = new System.Drawing.Point(3, 74);
            this.button_OpenLog.Name = "button_OpenLog";
            this.button_OpenLog.Size = new System.Drawing.Size(115, 55);
            this.button_OpenLog.TabIndex = 19;
            this.button_OpenLog.Text = "打开日志目录";
            this.button_OpenLog.UseVisualStyleBackColor = true;
            this.button_OpenLog.Click += new System.EventHandler(this.button_OpenLog_Click);
            // 
            // button_Begin
            // 
            this.button_Begin.Location = new System.Drawing.Point(3, 13);
            this.button_Begin.Name = "button_Begin";
            this.button_Begin.Size = new System.Drawing.Size(115, 55);
            this.button_Begin.TabIndex = 18;
            this.button_Begin.Text = "开始";
            this.button_Begin.UseVisualStyleBackColor = true;
            this.button_Begin.Click += new System.EventHandler(this.button_Begin_Click);
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(706, 25);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(115, 55);
            this.button4.TabIndex = 18;
            this.button4.Text = "开始";
            this.button4.UseVisualStyleBackColor = true;
            // 
            // UC_AutoProcess
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "UC_AutoProcess";
            this.Size = new System.Drawing.Size(836, 691);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
