/*
 * Runs one automatic firmware-upgrade pass for a single row of modelSettingSource and exports the
 * accumulated results. RecordDecodeData drains the serial buffer, starts logs on whichever CAN/485
 * panels are connected, and reads system information before and after sending the file through
 * UC_EepromAnalysis.RecordFile, with a wait in between. It then judges success and appends one CSV
 * line to StringBuilderOutput. ExportFile turns the rich-text output into a colour-coded PDF,
 * writes StringBuilderOutput to a CSV, and builds an xlsx from a template with links to each row's
 * log files. The two methods share StringBuilderOutput, autoUpdateModelCurrent, modelSettingSource
 * and each row's allFileName.
 */
using Renrano.Component;
using Renrano.Component.Cls;
using Renrano.Core;
using Renrano.DuiHelpers;
using Renrano.Shinebus.Helper;
using Renrano.Shinebus.Model;
using Renrano.Shinebus.UI.EEPROMAnalysis;
using iTextSharp.text;
using iTextSharp.text.pdf;
using ScottPlot.Plottables;
using ShineBus.Common;
using ShineBus.Model;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace Renrano.Shinebus.UI.AutoCal
{
    public partial class UCAutoUpdate : BaseUI
    {
        /// <summary>
        /// Upgrades the row at index i of modelSettingSource. Cancellation of
        /// cancellationTokenSourceMain surfaces as OperationCanceledException at several
        /// checkpoints and aborts the row. Any other failure inside RecordFile is logged, and the
        /// flow still goes on to the wait and the post-upgrade read.
        /// </summary>
        async Task RecordDecodeData(int i)
        {
            ShowBeginStrings(i);
            AutoUpdateModel dataUpdateModel;
            cancellationTokenSourceMain.Token.ThrowIfCancellationRequested();
            // Clear is repeated until getCount reports zero, so leftover bytes from an earlier row
            // are not read as part of this one.
            while (ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].getCount() > 0)
                ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].Clear();
            string fileListStr = string.Empty;
            dataUpdateModel = modelSettingSource[i];
            datastr = string.Empty;
            ClearReadParameterRemark();
            // The first comma-separated fields of this row's CSV line. A value that itself
            // contains a comma would push every later column one to the right.
            string outputStrStart = dataUpdateModel.Index + "," + dataUpdateModel.Filename + "," + dataUpdateModel.VersionFirst + "," + dataUpdateModel.VersionSec + "," + dataUpdateModel.Meaasge1 + "," + dataUpdateModel.PMCout + "," + dataUpdateModel.MeaasgeResult;
            string filepath = Path.Combine(pathSourceString, dataUpdateModel.Filename);
            // The millisecond timestamp (yyyyMMddHHmmssfff) keeps log names unique between runs of
            // the same file.
            string outputstring = dataUpdateModel.Filename + "485_" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
            StartToLogStrings(outputstring, "Logs");
            // listFile always ends with five entries: this 485 log, then one per PM1/PM2 slot
            // below. Each slot adds either a log name or the "无" placeholder, so an entry's
            // position identifies its slot when ExportFile splits allFileName.
            List<string> listFile = new List<string>() { outputstring };
            HelperWin.UpdateUI(this, () =>
            {
                groupBox1.Text = "输出信息:";
                // For the PM1 slot the PCan2 panel takes precedence, and the 485 panel is logged
                // only when PCan2 is not connected.
                if (uC_PCan2_PM1.ShowConnect())
                {
                    string stringOutputEnd = dataUpdateModel.Filename + "PCan2_PM1_" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
                    this.uC_PCan2_PM1.StartLog_title(stringOutputEnd, "Logs");
                    dataUpdateModel.MeaasgebCanPM1 = stringOutputEnd;
                    listFile.Add(stringOutputEnd);
                }
                else if (uC_485.ShowConnect())
                {
                    string stringOutputEnd = dataUpdateModel.Filename + "PM1_INV到PM_" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
                    this.uC_485.StartLog_title(stringOutputEnd, "Logs");
                    dataUpdateModel.MeaasgeSubCanPM2 = stringOutputEnd;
                    listFile.Add(stringOutputEnd);
                }
                else
                {
                    listFile.Add("无");
                }

                if (uC_PCan_PM1.ShowConnect())
                {
                    string  stringOutputEnd = dataUpdateModel.Filename + "PCan_PM1_" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
                    this.uC_PCan_PM1.StartLog_title(stringOutputEnd, "Logs");
                    dataUpdateModel.MeaasgeSubCanPM1 = stringOutputEnd;
                    listFile.Add(stringOutputEnd);
                }
                else
                    listFile.Add("无");

                // The PM2 slot follows the same precedence, with the PCan2 panel first and the 485
                // panel as the fallback.
                if (uC_PCan2_PM2.ShowConnect())
                {
                    string stringOutputEnd = dataUpdateModel.Filename + "PCan2_PM2_" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
                    this.uC_PCan2_PM2.StartLog_title(stringOutputEnd, "Logs");
                    dataUpdateModel.MeaasgebCanPM1 = stringOutputEnd;
                    listFile.Add(stringOutputEnd);
                }
                else if (uC_485_PM2.ShowConnect())
                {
                    string stringOutputEnd = dataUpdateModel.Filename + "PM2_INV到PM_" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
                    this.uC_485_PM2.StartLog_title(stringOutputEnd, "Logs");
                    dataUpdateModel.MeaasgeSubCanPM2 = stringOutputEnd;
                    listFile.Add(stringOutputEnd);
                }
                else
                {
                    listFile.Add("无");
                }

                if (uC_PCan_PM2.ShowConnect())
                {
                    string stringOutputEnd = dataUpdateModel.Filename + "PCan_PM2_" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
                    this.uC_PCan_PM2.StartLog_title(stringOutputEnd, "Logs");
                    dataUpdateModel.MeaasgeSubCanPM1 = stringOutputEnd;
                    listFile.Add(stringOutputEnd);
                }
                else
                    listFile.Add("无");
              
            });

            // ExportFile compares rows against this reference so it can stop at the row still in
            // progress.
            this.autoUpdateModelCurrent = dataUpdateModel;
            // "$" is the separator that ExportFile splits on to recover the slot names in order.
            dataUpdateModel.allFileName = string.Join("$", listFile);
            Stopwatch timer = new Stopwatch();
            Stopwatch timerReadNode = new Stopwatch();
            timer.Start();
            timerReadNode.Start();
            // Shorthand for writing a line to the output box with the same second argument every
            // time.
            Action<string> actionData = data =>
                {
                    RichboxOutputStrings(data, false);
                };
            actionData("485升级开始...");
            actionData("读取信息...");
            ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].Clear();
            await SendSystemInformations(10);
            // Converts elapsed milliseconds to minutes and seconds. For example, 125000 ms gives
            // 125 s, which is 2 minutes and 5 seconds.
            int total_seconds_ = (int)timerReadNode.ElapsedMilliseconds / 1000;
            int minutes = total_seconds_ / 60;
            total_seconds_ %= 60;

            string stime = $" {minutes} 分 {total_seconds_} 秒";
            cancellationTokenSourceMain.Token.ThrowIfCancellationRequested();
            // Waits TimeInterval1 * interval milliseconds and ends early with an exception if the
            // token is cancelled.
            await Task.Delay(TimeInterval1 * interval, cancellationTokenSourceMain.Token);
            timer.Stop();
            DeviceModel ShinebusTutsModelDevice = ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName];
            // Drains the buffer, then closes the port. closeSerial is called as well when the
            // helper still reports itself connected after CloseCom.
            while (ShinebusTutsModelDevice.getCount() != 0)
                ShinebusTutsModelDevice.Clear();
            ShinebusTutsModelDevice.serialPortHelper.CloseCom();
            if (ShinebusTutsModelDevice.serialPortHelper.IsConnected)
                ShinebusTutsModelDevice.serialPortHelper.closeSerial();
            // The lines returned here are paired by index with the post-upgrade lines when the CSV
            // line is built.
            var ListReadDataStrings = RichBoxGetAllPMBMINVInformation("升级前:", dataUpdateModel);
            total_seconds_ = (int)timer.ElapsedMilliseconds / 1000;
            minutes = total_seconds_ / 60;
            total_seconds_ %= 60;
            string stime1 = $" {minutes} 分 {total_seconds_} 秒";
            this.RichboxOutputStrings("当前升级前时长:" + timer.ElapsedMilliseconds.ToString() + "ms" + stime1, false);
            List<string> listResultStrings = new List<string> { };
            this.RichboxOutputStrings(dataUpdateModel.Filename + "软件升级中...", false);
            // When the file is missing no upgrade happens. The result becomes "false", and every
            // before-value is paired with an empty after-value.
            if (File.Exists(filepath))
            {
                Stopwatch timerUpdate = new Stopwatch();
                timerUpdate.Start();
                try
                {
                    await Renrano.Shinebus.UI.EEPROMAnalysis.UC_EepromAnalysis.RecordFile(filepath, cancellationTokenSourceMain.Token);
                    timerUpdate.Stop();
                    this.RichboxOutputStrings($"升级时长:{timerUpdate.ElapsedMilliseconds}ms", false);
                }
                catch (Exception ex)
                {
                    // Cancellation is rethrown so the whole row stops. Other exceptions only drain
                    // the port, are logged, and are reported in the output box.
                    if (ex is OperationCanceledException)
                    {
                        throw new OperationCanceledException();
                    }
                    while (ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].getCount() != 0)
                        ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].Clear();
                    DuiHelperLog.WriteErrorLog(ex, LogType.Exception, 1);
                    this.RichboxOutputStrings("升级异常中断...", false);
                }
                // The upgrade duration, formatted by getMin, becomes the CSV column after the
                // result. A null result is stored as an empty string.
                fileListStr = DuiHelperConvert.getMin(timerUpdate.ElapsedMilliseconds) ?? "";
                cancellationTokenSourceMain.Token.ThrowIfCancellationRequested();
                while (ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].getCount() != 0)
                    ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].Clear();
                // PMCout must parse as an integer, or int.Parse throws here. Two or more PMs
                // select the 120-second read timeout, and fewer select the 150-second one.
                if (int.Parse(dataUpdateModel.PMCout) >= 2)
                {
                    this.RichboxOutputStrings("等待120s...", false);
                    await TaskUtils.ExecuteWithTimeout(this.LongRunningReadMessageAsync, timeoutRead120Sec);
                }
                else
                {
                    this.RichboxOutputStrings("等待150s...", false);
                    await TaskUtils.ExecuteWithTimeout(this.LongRunningReadMessageAsync, timeoutRead150Sec);
                }
                actionData("读取信息...");
                await SendSystemInformations(10);
                listResultStrings = RichBoxGetAllPMBMINVInformation("升级后:", dataUpdateModel);
                ShinebusDevice.DicServerSerialPort[downloader.SerialHelpeName].Clear();
                // Starts as "success", and CheckIsUpdateSuccessful may overwrite it with another
                // value.
                dataUpdateModel.MeaasgeResultActual = "success";
                CheckIsUpdateSuccessful(dataUpdateModel);
                if (dataUpdateModel.MeaasgeResultActual == "success")
                {
                    // Both branches reset the grid bindings so the updated result shows, and they
                    // differ only in the message.
                    HelperWin.UpdateUI(this, () => SelDatatable.ResetBindings());
                    this.RichboxOutputStrings(dataUpdateModel.Filename + "升级成功!", false);
                }
                else
                {
                    HelperWin.UpdateUI(this, () => SelDatatable.ResetBindings());
                    this.RichboxOutputStrings(dataUpdateModel.Filename + "升级不成功!", false);
                }

                timerUpdate = null;
            }
            else
            {
                dataUpdateModel.MeaasgeResultActual = "false";
                this.RichboxOutputStrings(dataUpdateModel.Filename + "升级不成功!", false);
            }
            // The CSV line holds the start fields, result and duration, plus the Remark of three
            // named entries in keyValuePairs[0]. Each name must be present, because FirstOrDefault
            // returns null otherwise and reading Remark then throws.
            List<String> ListString = new List<String>() { outputStrStart, dataUpdateModel.MeaasgeResultActual, fileListStr, keyValuePairs[0].FirstOrDefault((CSVFileFormatModel o) => o.Name == "INV状态").Remark, keyValuePairs[0].FirstOrDefault((CSVFileFormatModel o) => o.Name == "逆变器故障码").Remark, keyValuePairs[0].FirstOrDefault((CSVFileFormatModel o) => o.Name == "逆变器告警码").Remark };
            // Pairs before and after values by index. With 3 before lines and 2 after lines the
            // cells are "a|x", "b|y" and "c|". After lines beyond the before count are dropped.
            for (int index = 0; index < ListReadDataStrings.Count; index++)
            {
                var item1 = ListReadDataStrings[index];
                var item2 = index < listResultStrings.Count ? listResultStrings[index] : string.Empty;
                var s = item1 + "|" + item2;
                ListString.Add(s);
            }

            string lines = string.Join(",", ListString);
            this.StringBuilderOutput.AppendLine(lines);
            // Exports after every row, so the CSV, xlsx and PDF are rewritten with everything
            // gathered so far.
            await ExportFile(true);
            this.RichboxOutputStrings(dataUpdateModel.Filename + "升级流程结束!", false);
            // Records this row's result for the overall run.
            listResult.Add(dataUpdateModel.MeaasgeResultActual);
        }
        /// <summary>
        /// Manual export. IsInterupt stays false, so the copied xlsx gets the "auto_output_"
        /// prefix.
        /// </summary>
        private async void btnExportLog_Click(object sender, EventArgs e) => await ExportFile();

        /// <summary>
        /// The output-box text is captured on the calling thread before the work moves to the
        /// thread pool. Exceptions inside are logged and not passed back to the caller.
        /// </summary>
        private async Task ExportFile(bool IsInterupt = false)
        {
            var sb = new System.Text.StringBuilder();
            sb.AppendLine(richTextBox1.Text);
            Func<Task> act = async () =>
            {
                try
                {
                    // Export needs at least one finished CSV line. The box text alone is not
                    // enough.
                    if (this.StringBuilderOutput.Length > 0)
                    {
                        Action actionEX = () =>
                        {
                            var StringBuilderOutput = sb.ToString();
                            string text1 = StringBuilderOutput;

                            string[] stringSeparators = new string[] { "\n" };
                            string[] result11;
                            // Splits on "\n" only, so each line keeps any "\r" it carried.
                            result11 = text1.Split(stringSeparators, StringSplitOptions.None);
                            List<string> lineList = new List<string>(result11);

                            // The PDF is built inside UpdateUI, which runs it through the form's
                            // UI helper rather than on the pool thread.
                            HelperWin.UpdateUI(this, () =>
                            {
                                sb.AppendLine();
                                PDFControler PDFControler = new PDFControler();
                                PDFControler.GetInstance("固件升级日志", document =>
                                {
                                    // IDENTITY_H encoding lets the font render the Chinese text in
                                    // the log. The false argument leaves the font unembedded.
                                    BaseFont baseFont = BaseFont.CreateFont(@"C:\Windows\Fonts\SIMYOU.ttf", BaseFont.IDENTITY_H, false);
                                    foreach (string line1 in lineList)
                                    {
                                        // The first matching rule decides the colour. Headings,
                                        // counts, and any line containing "(" or "EM" are blue, so
                                        // a fault line that contains "(" is blue as well.
                                        if (line1.Contains("状态机") || line1.Equals("升级前:") || line1.Equals("升级后:") || line1.Contains("当前总BM数量") || line1.Contains("(") || line1.Contains("数量") || line1.Contains("EM"))
                                        {
                                            iTextSharp.text.Font font = new iTextSharp.text.Font(baseFont, 12f, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLUE);
                                            document.Add(HeaderAndFooterEvent.AddParagraph(line1 ?? "", 0, 2f, 0, 1.5f, font));
                                        }
                                        else if (line1.Contains("故障码-") || line1.Contains("告警码-") || line1.Contains("故障子码-") || line1.Contains("故障码主码-") || line1.Contains("告警子码-") || line1.Contains("告警码主码-"))
                                        {
                                            iTextSharp.text.Font font = new iTextSharp.text.Font(baseFont, 12f, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.RED);
                                            document.Add(HeaderAndFooterEvent.AddParagraph(line1 ?? "", 0, 2f, 0, 1.5f, font));
                                        }

                                        else if (line1.Contains("当前升级序号"))
                                        {
                                            BaseFont baseFont1 = BaseFont.CreateFont(@"C:\Windows\Fonts\SIMYOU.ttf", BaseFont.IDENTITY_H, false);
                                            iTextSharp.text.Font font1 = new iTextSharp.text.Font(baseFont1, 12, iTextSharp.text.Font.UNDEFINED);
                                            Paragraph paragraph = new Paragraph(line1, font1);
                                            document.Add(paragraph);
                                        }
                                        else if (line1.Contains("*****************************"))
                                        {
                                            iTextSharp.text.Font font = new iTextSharp.text.Font(baseFont, 12f, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK);
                                            document.Add(HeaderAndFooterEvent.AddParagraph(line1 ?? "", 0, 2f, 0, 1.5f, font));
                                        }
                                        else
                                        {
                                            iTextSharp.text.Font font = new iTextSharp.text.Font(baseFont, 12f, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.RED);
                                            document.Add(HeaderAndFooterEvent.AddParagraph(line1 ?? "", 0, 2f, 0, 1.5f, font));
                                        }
                                    }
                                    // A blank paragraph closes the document.
                                    document.Add(HeaderAndFooterEvent.AddParagraph(" ", 0, 2f, 0, 1.5f));
                                }, "固件升级日志", Path.Combine(Path.Combine(Service.ProgramDesktop ?? "", "Logs", "固件升级_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".pdf")), ShinebusHelperMainUI.GetShinebusVersion());
                            });
                        };
                        await Task.Run(actionEX);
                        // The CSV and xlsx are fixed working files under the program's Config
                        // folder and are overwritten on every export.
                        string tempPath = Path.Combine(Service.ProgramDir, "Config", "AutoUpdateVerSecDirectory", "autoOUTPUT.CSV");
                        string tempPathxlsx = Path.Combine(Service.ProgramDir, "Config", "AutoUpdateVerSecDirectory", "autoOUTPUT.xlsx");
                        string tempPathModual = Path.Combine(Service.ProgramDir, "Config", "AutoUpdateVerSecDirectory", "Shinebus自动升级模板.xlsx");
                        DuiHelperFile.WriteBatFileutf(tempPath, this.StringBuilderOutput.ToString());
                        List<string> listdatastrings = new List<string>();
                        List<(int firstrow, int firstcolumn, string filepath)> list = new List<(int firstrow, int firstcolumn, string filepath)>();
                        // The row number i + 1 and a computed column give the xlsx cell that links
                        // to each log file.
                        for (int i = 0; i < modelSettingSource.Count; i++)
                        {
                            AutoUpdateModel dataitem = modelSettingSource[i];
                            // Stops at the current row when it is not the first row and has no
                            // result yet, so logs of a row still in progress are not linked.
                            if (dataitem == this.autoUpdateModelCurrent && i > 0 && string.IsNullOrEmpty(dataitem.MeaasgeResultActual))
                                break;
                            if (dataitem.allFileName != null && !string.IsNullOrEmpty(dataitem.allFileName))
                            {
                                for (int CC = 0; CC < dataitem.allFileName.Split('$').Length; CC++)
                                {
                                    var slot = dataitem.allFileName.Split('$')[CC];
                                    var data1 = slot + ".csv";
                                    // The column comes from the property count of AutoUpdateModel.
                                    // For example, a count of 20 and slot 0 give index 13 and
                                    // column 17.
                                    var count = (typeof(AutoUpdateModel)).GetAllProperties().Select(o => o.Name ?? "").Count();
                                    int index = count - 7 + CC;
                                    // Empty and "无" slots add no link but still use up their
                                    // column, so each slot keeps a fixed column.
                                    if (slot.Length > 0 && slot != "无")
                                    {
                                        list.Add((i + 1, index + 2 + 2, Path.Combine(Path.Combine(Service.ProgramDesktop ?? "", "Logs"), data1)));
                                    }
                                }
                            }

                        }
                        // Builds the xlsx from the CSV and the template, adding the file links
                        // collected above.
                        ExcelExample.ExcelHelperUtility.Main(tempPath, tempPathxlsx, list, tempPathModual);
                        if (!Directory.Exists(Path.Combine(Service.ProgramDesktop ?? "", "Logs", "AutoUpdateVerSecDirectory")))
                            Directory.CreateDirectory(Path.Combine(Service.ProgramDesktop ?? "", "Logs", "AutoUpdateVerSecDirectory"));
                        // Only the prefix of the copy differs between the two calls:
                        // "auto_output_" for a manual export and "autoOUTPUT" for the per-row
                        // export. The millisecond timestamp keeps File.Copy from meeting an
                        // existing name.
                        if (!IsInterupt)
                        {
                            File.Copy(tempPathxlsx, Path.Combine(Service.ProgramDesktop, "Logs", "AutoUpdateVerSecDirectory", "auto_output_" + System.DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".xlsx"));
                        }
                        else
                        {
                            File.Copy(tempPathxlsx, Path.Combine(Service.ProgramDesktop, "Logs", "AutoUpdateVerSecDirectory", "autoOUTPUT" + System.DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".xlsx"));
                        }
                    }
                    else
                    {
                        // Shown when no row has produced a CSV line yet.
                        ShinebusHelpWin.ShowMessage("请先开始任务!");
                    }
                }
                catch (Exception ex)
                {
                    DuiHelperLog.WriteErrorLog(ex, LogType.Exception, 1);
                }
            };
            await Task.Run(act);
        }
    }
}
