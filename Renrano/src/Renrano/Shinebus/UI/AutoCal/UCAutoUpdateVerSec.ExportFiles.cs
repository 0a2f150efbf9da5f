/*
 * Turns the CSV flash-logger log in the selected directory into a PDF report for the current
 * sheet. Each export method reads the log, splits it into lines and hands PDFControler.GetInstance
 * a callback that fills the document. The callback first writes a summary of per-run results, then
 * every log line styled by its content, with oscilloscope screenshots and links to per-run message
 * files. Runs are delimited by asterisk separator lines, and a 1-based run counter ties together
 * the Result dictionary, chapter numbers and the zero-based keys of DicDifferentTimesLogFileName.
 * File reading and PDF building run off the UI thread, and exceptions are written to the exception
 * log rather than shown to the user.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Threading.Tasks;
using ShineBus.Common;
using Renrano.Component;
using Renrano.Core;
using Renrano.DuiHelpers;
using Renrano.SQLite;
using Renrano.ThirdPartAssistantProcess;
using Renrano.Shinebus.Helper;
using Renrano.Component.Cls;
using OpenCvSharp.Features2D;
using System.Management;
using Newtonsoft.Json;
using OpenCvSharp;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Blazor_PDF.PDF;

namespace Renrano.Shinebus.UI.AutoCal
{
    public partial class UCAutoUpdateVerSec : BaseUI
    {
        #region 导出... 
        /// <summary>
        /// Builds the report for runs without an upgrade, keyed on "输出结果" lines; once a run has
        /// recorded a failure, that failure is kept.
        /// </summary>
        private async Task ExportFileWithNoUpdate(bool IsInterupt = false)
        {
            // The log file is selectedDirectory plus the logger name plus ".csv"; the same name
            // also gates whether the text is read below.
            string pathLog = Path.Combine(selectedDirectory, flashLoggerExtensionRecordLogName_totalPath + ".csv");
            // A missing log file means there is nothing to export, so the user gets a message and
            // no PDF is created.
            if (!File.Exists(pathLog))
            {
                //未进行升级不可导出!
                ShinebusHelpWin.ShowMessage($"导出失败,已清空日志!", null);
                return;
            }

            // Reading the log and building the PDF run on the thread pool, so the UI stays
            // responsive; awaiting keeps the caller waiting until the PDF is written.
            await Task.Run(async () =>
            {
                try
                {
                    StringBuilder sb = new StringBuilder();

                    if (!string.IsNullOrEmpty(flashLoggerExtensionRecordLogName_totalPath))
                    {
                        // The whole log is loaded into memory at once, so very large logs cost
                        // memory in proportion to their size.
                        sb.AppendLine(DuiHelperFile.GetFileTextWithShare(pathLog));
                    }

                    int count = 0;



                    await Task.Run(() =>
                    {
                        // Splitting only on "\n" keeps any "\r" at the end of each line, which
                        // matters for the exact Equals checks further down.
                        var allLog = sb.ToString();

                        // 按行分割字符串
                        string[] lines = allLog.Split(new string[] { "\n" }, StringSplitOptions.None);

                        // 将分割后的字符串转换为 List<string>
                        List<string> lineList = new List<string>(lines);
                        sb.AppendLine();

                        // GetInstance receives the document-filling callback, the document title,
                        // an output path in selectedDirectoryMain stamped to the millisecond (so
                        // repeated exports do not overwrite each other), and the program version.
                        PDFControler PDF = new PDFControler();
                        PDF.GetInstance(CurrentSheetName??"", (document) =>
                        {
                            string STZHONGSONG_PATH = "C:\\Windows\\Fonts\\SIMYOU.ttf";
                            // The font is loaded from the Windows Fonts folder with Unicode
                            // (Identity-H) encoding so Chinese text renders; if the file is
                            // absent, CreateFont throws and the outer catch only logs it.
                            BaseFont bf = BaseFont.CreateFont(STZHONGSONG_PATH, BaseFont.IDENTITY_H, false); // 创建字体对象，iTextSharp.text.pdf.BaseFont.IDENTITY_H表示使用 Unicode 编码

                            #region 统计文本,输出成功的结果是? ,,,文本是多少次?,,,结果是? 
                            // Maps a 1-based run number to that run's final result text; each
                            // separator line opens a new run whose default is "输出结果-无".
                            Dictionary<int, string> Result = new Dictionary<int, string>();
                            int outputResultsCounter = 1;
                            foreach (var item in lineList)
                            {
                                if (item.Contains("****"))
                                {
                                    Result.Add(outputResultsCounter, "输出结果-无");
                                    outputResultsCounter++;
                                }
                                // Result lines seen before the first separator are ignored because
                                // Result.Count is still 0; later ones update the most recently
                                // opened run (outputResultsCounter - 1).
                                if (Result.Count > 0 && item.Contains("输出结果") && item.Contains("进行中"))
                                {
                                    // A failure already recorded for this run is sticky: a later
                                    // result line in the same run cannot replace it with success.
                                    if (Result[outputResultsCounter - 1].Equals("输出结果-失败"))
                                    {
                                        continue;
                                    }
                                    // Takes the second comma field and cuts it at "进"; for example
                                    // "t,输出结果-成功进行中,x" yields "输出结果-成功", which the summary then
                                    // matches on "成功".
                                    Result[outputResultsCounter - 1] = item.Split(',')[1].Split('进')[0].Split(',')[0];
                                }
                            }
                            // This counts raw failure lines, not failed runs; it is used only to
                            // decide whether the failed-run index list is written.
                            int outputResultsFailedCounter = lineList.Where(o => o.Contains("输出结果-失败进行中")).Count();
                            // The total run count matches the number of keys in Result, because
                            // both are driven by the same "****" test.
                            int allCounter = lineList.Where(o => o.Contains("****")).Count();
                            iTextSharp.text.Font timesCount = new iTextSharp.text.Font(bf, 15, (int)iTextSharp.text.Font.NORMAL, BaseColor.BLUE);
                            iTextSharp.text.Font timesCount_RED = new iTextSharp.text.Font(bf, 15, (int)iTextSharp.text.Font.NORMAL, BaseColor.RED);
                            // The summary paragraphs are timestamped at export time, not at the
                            // time the runs happened.
                            document.Add(HeaderAndFooterEvent.AddParagraph($"[{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")}] 总次数:{allCounter}", floatTop: 2f, timesCount: timesCount));
                            document.Add(HeaderAndFooterEvent.AddParagraph($"[{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")}] 总次数中,输出结果-成功结果的次数:{Result.Values.Where(o => o.Contains("成功")).Count()}", floatTop: 2f, timesCount: timesCount));
                            document.Add(HeaderAndFooterEvent.AddParagraph($"[{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")}] 总次数中,输出结果-失败结果的次数:{Result.Values.Where(o => o.Contains("失败")).Count()}", floatTop: 2f, timesCount: timesCount));
                            document.Add(HeaderAndFooterEvent.AddParagraph($"[{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")}] 总次数中,输出结果-无结果的次数:{Result.Values.Where(o => o.Equals("输出结果-无")).Count()}", floatTop: 2f, timesCount: timesCount));
                            // Lists the 1-based run numbers whose stored result contains "失败", in
                            // red.
                            if (outputResultsFailedCounter != 0)
                            {
                                List<int> failedIndex = new List<int>();
                                foreach (var item in Result)
                                {
                                    if (item.Value.Contains("失败"))
                                    {
                                        failedIndex.Add(item.Key);
                                    }
                                }
                                document.Add(HeaderAndFooterEvent.AddParagraph($"[{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")}] 总次数中输出结果-失败结果的次数索引为:" + string.Join(",", failedIndex), floatTop: 2f, timesCount: timesCount_RED));
                            }
                            #endregion

                            #region identity-h
                            string STZHONGSONG_PATH_22 = "C:\\Windows\\Fonts\\SIMYOU.ttf";
                            #endregion
                            // Renders every log line in order; the first matching branch decides
                            // its style, so a line that matches several branches is styled only by
                            // the earliest one.
                            foreach (var item in lineList)
                            {
                                if (item.Contains("OscilloscopeScreenshotsDirectory"))
                                {
                                    try
                                    {
                                        var input = item;
                                        // The screenshot path is the comma field that mentions the
                                        // directory name, with any "输出值:" prefix removed; a path
                                        // that does not exist or an image that fails to load is
                                        // skipped silently.
                                        string[] strings = input.Split(new char[] { ',' });
                                        string matchingString = strings.FirstOrDefault(o => o.Contains("OscilloscopeScreenshotsDirectory"));
                                        if (matchingString != null)
                                        {
                                            var text = matchingString.Replace("输出值:", "");
                                            if (File.Exists(text))
                                            {
                                                var img = iTextSharp.text.Image.GetInstance(text);
                                                img.Alignment = iTextSharp.text.Image.ALIGN_CENTER;
                                                // Scales the screenshot to fit within 200 by 300
                                                // points while keeping its aspect ratio.
                                                img.ScaleToFit(200f, 300f);
                                                document.Add(img);
                                            }
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                                else if (item.Contains("状态机") || item.Equals("前:") || item.Equals("后:") || item.Contains("当前总BM数量"))
                                {
                                    // State-machine, before/after and BM-count lines are shown in
                                    // blue at 10 pt, smaller than the 15 pt summary.
                                    iTextSharp.text.Font HighlightFont = new iTextSharp.text.Font(bf, 10, (int)iTextSharp.text.Font.NORMAL, BaseColor.BLUE);
                                    document.Add(HeaderAndFooterEvent.AddParagraph(item ?? "", floatTop: 2f, timesCount: HighlightFont));
                                }

                                else if (item.Contains("结果:False") || item.Contains("故障码-") || item.Contains("告警码-") || item.Contains("故障子码-") || item.Contains("故障码主码-") || item.Contains("告警子码-") || item.Contains("告警码主码-"))
                                {
                                    // Failed results and any fault or alarm code lines are shown
                                    // in red.
                                    iTextSharp.text.Font HighlightFont = new iTextSharp.text.Font(bf, 10, (int)iTextSharp.text.Font.NORMAL, BaseColor.RED);
                                    document.Add(HeaderAndFooterEvent.AddParagraph(item ?? "", floatTop: 2f, timesCount: HighlightFont));
                                }
                                else if (item.Contains("当前序号"))
                                {
                                    // Sequence-number lines use a separately created, non-embedded
                                    // font with undefined style instead of the shared bf.
                                    iTextSharp.text.pdf.BaseFont STZhongsong = iTextSharp.text.pdf.BaseFont.CreateFont(@"C:\Windows\Fonts\SIMYOU.ttf", BaseFont.IDENTITY_H, iTextSharp.text.pdf.BaseFont.NOT_EMBEDDED);
                                    iTextSharp.text.Font fontKai = new iTextSharp.text.Font(STZhongsong, 10, iTextSharp.text.Font.UNDEFINED);
                                    iTextSharp.text.Paragraph chinese = new iTextSharp.text.Paragraph(item, fontKai);
                                    document.Add(chinese);
                                }
                                else if (item.Contains("*********"))
                                {
                                    // Each nine-asterisk separator advances count and starts a
                                    // numbered chapter titled with that run's result (red on
                                    // failure). This relies on separators reaching this branch in
                                    // the same order they were counted into Result.
                                    if (Result[++count].Contains("失败"))
                                    {
                                        iTextSharp.text.Font HighlightFont = new iTextSharp.text.Font(bf, 10, (int)iTextSharp.text.Font.NORMAL, BaseColor.RED);
                                        var head = new iTextSharp.text.Chapter(HeaderAndFooterEvent.AddParagraph(title: "", floatTop: 2f, timesCount: HighlightFont, titleString: Result[count] ?? "", isWithUnderline: false), count);
                                        document.Add(head);
                                    }
                                    else
                                    {
                                        iTextSharp.text.Font NomalHighlightFont = new iTextSharp.text.Font(bf, 10, (int)iTextSharp.text.Font.NORMAL, BaseColor.BLACK);
                                        var head = new iTextSharp.text.Chapter(HeaderAndFooterEvent.AddParagraph(title: "", floatTop: 2f, timesCount: NomalHighlightFont, titleString: Result[count] ?? "", isWithUnderline: false), count);
                                        document.Add(head);
                                    }
                                    // DicDifferentTimesLogFileName is zero-based, so run 1 looks
                                    // up key 0.
                                    if (DicDifferentTimesLogFileName.ContainsKey(count - 1))
                                    {
                                        for (int j = 0; j < DicDifferentTimesLogFileName[count - 1].Count; j++)
                                        {
                                            var logName=DicDifferentTimesLogFileName[count - 1][j];
                                            // "无" marks an entry with no message file; any other
                                            // name gets a link to that name plus ".csv" in
                                            // selectedDirectory.
                                            if (logName.Item2 != "无")
                                            {
                                                string path = Path.Combine(selectedDirectory, logName.Item2 + ".csv");
                                                iTextSharp.text.Paragraph p = new iTextSharp.text.Paragraph();
                                                p.Add(PdfHelper.CreatePdfWithFileLinkWithAnchor(document, $"点击此处可查看此次_{logName.Item1}_报文", path, STZHONGSONG_PATH_22));
                                                document.Add(p);
                                            }
                                            // A name containing "PCan" is also treated as a
                                            // folder, and every .trc and .zip file found in it
                                            // gets its own link, in addition to the .csv link
                                            // above.
                                            if (logName.Item2.Contains("PCan"))
                                            {
                                                var resTrcFiles = GetAllTraceFiles(Path.Combine(selectedDirectory, logName.Item2), "*.trc");
                                                for (int fileIndex = 0; fileIndex < resTrcFiles.Count; fileIndex++)
                                                {
                                                    var item_ = resTrcFiles[fileIndex];
                                                    iTextSharp.text.Paragraph p = new iTextSharp.text.Paragraph();
                                                    p.Add(PdfHelper.CreatePdfWithFileLinkWithAnchor(document, $"点击此处可查看此次_{logName.Item1}_报文(.trc文件)", item_, STZHONGSONG_PATH_22));
                                                    document.Add(p);
                                                }
                                                var zipFiles = GetAllTraceFiles(Path.Combine(selectedDirectory, logName.Item2), "*.zip");
                                                for (int fileIndex = 0; fileIndex < zipFiles.Count; fileIndex++)
                                                {
                                                    var item_ = zipFiles[fileIndex];
                                                    iTextSharp.text.Paragraph p = new iTextSharp.text.Paragraph();
                                                    p.Add(PdfHelper.CreatePdfWithFileLinkWithAnchor(document, $"点击此处可查看此次_{logName.Item1}_报文((.trc文件)).zip", item_, STZHONGSONG_PATH_22));
                                                    document.Add(p);
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Any line no other branch claims, including blank ones, is
                                    // written in blue at 10 pt.
                                    iTextSharp.text.Font HighlightFont = new iTextSharp.text.Font(bf, 10, (int)iTextSharp.text.Font.NORMAL, BaseColor.BLUE);
                                    document.Add(HeaderAndFooterEvent.AddParagraph(item ?? "", floatTop: 2f, timesCount: HighlightFont));
                                }
                            }

                            // A trailing blank paragraph ends the document body.
                            document.Add(HeaderAndFooterEvent.AddParagraph(" ", floatTop: 2f));
                        }, CurrentSheetName+"日志", Path.Combine(Path.Combine(selectedDirectoryMain), CurrentSheetName +"_"+ DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".pdf"), ShinebusHelperMainUI.GetShinebusVersion());
                    });
                }
                catch (Exception ex)
                {
                    // Any failure while reading or building the PDF is only logged; the caller is
                    // not told that the export failed.
                    DuiHelperLog.WriteErrorLog(ex, LogType.ExceptionLog);
                }
            });
        }


        /// <summary>
        /// Same pipeline as ExportFileWithNoUpdate, but keyed on "输出升级结果" lines, with summary
        /// output controlled by isUniform and upgrade-specific labels.
        /// </summary>
        private async Task ExportFileWithUpdate(bool IsInterupt = false)
        {
            // Uses the same log path and missing-file check as the non-upgrade export.
            string pathLog = Path.Combine(selectedDirectory, flashLoggerExtensionRecordLogName_totalPath + ".csv");
            if (!File.Exists(pathLog))
            {
                //未进行升级不可导出!
                ShinebusHelpWin.ShowMessage($"导出失败,已清空日志!", null);
                return;
            }

            // Runs on the thread pool for the same reason as the non-upgrade export.
            await Task.Run(async () =>
            {
                try
                {
                    StringBuilder sb = new StringBuilder();
                    if (!string.IsNullOrEmpty(flashLoggerExtensionRecordLogName_totalPath))
                    {
                        sb.AppendLine(DuiHelperFile.GetFileTextWithShare(pathLog));
                    }

                    int count = 0;

                    await Task.Run(() =>
                    {
                        var allLog = sb.ToString();

                        // 按行分割字符串
                        string[] lines = allLog.Split(new string[] { "\n" }, StringSplitOptions.None);

                        // 将分割后的字符串转换为 List<string>
                        List<string> lineList = new List<string>(lines);
                        // The StringBuilder has already been converted to a string, so this append
                        // does not change lineList.
                        sb.AppendLine();

                        PDFControler PDF = new PDFControler();
                        PDF.GetInstance(CurrentSheetName ?? "", (document) =>
                        {
                            string STZHONGSONG_PATH = "C:\\Windows\\Fonts\\SIMYOU.ttf";
                            BaseFont bf = BaseFont.CreateFont(STZHONGSONG_PATH, BaseFont.IDENTITY_H, false); // 创建字体对象，iTextSharp.text.pdf.BaseFont.IDENTITY_H表示使用 Unicode 编码

                            #region 统计文本,输出成功的结果是? ,,,文本是多少次?,,,结果是? 
                            Dictionary<int, string> Result = new Dictionary<int, string>();
                            int outputResultsCounter = 1;
                            foreach (var item in lineList)
                            {
                                if (item.Contains("****"))
                                {
                                    // Each separator opens a run that defaults to "输出升级结果-无".
                                    Result.Add(outputResultsCounter, "输出升级结果-无");
                                    outputResultsCounter++;
                                }
                                if (Result.Count > 0 && item.Contains("输出升级结果") && item.Contains("进行中"))
                                {
                                    // Unlike the non-upgrade export, the last result line in a run
                                    // wins. A run that logs failure then success is stored as
                                    // "输出升级结果-成功".
                                    Result[outputResultsCounter - 1] = item.Split(',')[1].Split('进')[0].Split(',')[0];
                                }
                            }
                            // Success and failure totals here count raw lines rather than runs, so
                            // a run with two result lines adds to both totals and they can differ
                            // from the Result values.
                            int outputResultsSuccessCounter = lineList.Where(o => o.Contains("输出升级结果-成功进行中")).Count();
                            int outputResultsFailedCounter = lineList.Where(o => o.Contains("输出升级结果-失败进行中")).Count();
                            int allCounter = lineList.Where(o => o.Contains("****")).Count();
                            iTextSharp.text.Font timesCount = new iTextSharp.text.Font(bf, 15, (int)iTextSharp.text.Font.NORMAL, BaseColor.BLUE);
                            iTextSharp.text.Font timesCount_RED = new iTextSharp.text.Font(bf, 15, (int)iTextSharp.text.Font.NORMAL, BaseColor.RED);
                            // The summary block is written only when isUniform is true; otherwise
                            // the PDF starts directly with the log lines.
                            if (isUniform)
                            {
                                document.Add(HeaderAndFooterEvent.AddParagraph($"[{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")}] 升级总次数:{allCounter}", floatTop: 2f, timesCount: timesCount));
                                document.Add(HeaderAndFooterEvent.AddParagraph($"[{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")}] 输出升级结果-成功结果的次数:{outputResultsSuccessCounter}", floatTop: 2f, timesCount: timesCount));
                                document.Add(HeaderAndFooterEvent.AddParagraph($"[{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")}] 输出升级结果-失败结果的次数:{outputResultsFailedCounter}", floatTop: 2f, timesCount: timesCount));

                            }
                            if (isUniform)
                            {
                                document.Add(HeaderAndFooterEvent.AddParagraph($"[{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")}] 输出升级结果-无结果的次数:{Result.Values.Where(o => o.Equals("输出升级结果-无")).Count()}", floatTop: 2f, timesCount: timesCount));
                            }
                            // The failed-run index list is built whenever a failure line exists,
                            // but it is written only when isUniform is true.
                            if (outputResultsFailedCounter != 0)
                            {
                                List<int> failedIndex = new List<int>();
                                foreach (var item in Result)
                                {
                                    if (item.Value.Contains("失败"))
                                    {
                                        failedIndex.Add(item.Key);
                                    }
                                }
                                if (isUniform)
                                {
                                    document.Add(HeaderAndFooterEvent.AddParagraph($"[{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")}] 输出升级结果-失败结果的升级次数索引为:" + string.Join(",", failedIndex), floatTop: 2f, timesCount: timesCount_RED));
                                }
                            }
                            #endregion

                            string STZHONGSONG_PATH_22 = "C:\\Windows\\Fonts\\SIMYOU.ttf";
                            foreach (var item in lineList)
                            {
                                if (item.Contains("OscilloscopeScreenshotsDirectory"))
                                {
                                    try
                                    {
                                        var input = item;
                                        string[] strings = input.Split(new char[] { ',' });
                                        string matchingString = strings.FirstOrDefault(o => o.Contains("OscilloscopeScreenshotsDirectory"));
                                        if (matchingString != null)
                                        {
                                            var text = matchingString.Replace("输出值:", "");
                                            if (File.Exists(text))
                                            {
                                                var img = iTextSharp.text.Image.GetInstance(text);
                                                img.Alignment = iTextSharp.text.Image.ALIGN_CENTER;
                                                img.ScaleToFit(200f, 300f);
                                                document.Add(img);
                                            }
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                                else if (item.Contains("状态机") || item.Equals("升级前:") || item.Equals("升级后:") || item.Contains("当前总BM数量"))
                                {
                                    // The before/after markers here are the exact lines "升级前:" and
                                    // "升级后:".
                                    iTextSharp.text.Font HighlightFont = new iTextSharp.text.Font(bf, 10, (int)iTextSharp.text.Font.NORMAL, BaseColor.BLUE);
                                    document.Add(HeaderAndFooterEvent.AddParagraph(item ?? "", floatTop: 2f, timesCount: HighlightFont));
                                }

                                else if (item.Contains("结果:False") || item.Contains("故障码-") || item.Contains("告警码-") || item.Contains("故障子码-") || item.Contains("故障码主码-") || item.Contains("告警子码-") || item.Contains("告警码主码-"))
                                {
                                    iTextSharp.text.Font HighlightFont = new iTextSharp.text.Font(bf, 10, (int)iTextSharp.text.Font.NORMAL, BaseColor.RED);
                                    document.Add(HeaderAndFooterEvent.AddParagraph(item ?? "", floatTop: 2f, timesCount: HighlightFont));
                                }
                                else if (item.Contains("当前序号"))
                                {
                                    iTextSharp.text.pdf.BaseFont STZhongsong = iTextSharp.text.pdf.BaseFont.CreateFont(@"C:\Windows\Fonts\SIMYOU.ttf", BaseFont.IDENTITY_H, iTextSharp.text.pdf.BaseFont.NOT_EMBEDDED);
                                    iTextSharp.text.Font fontKai = new iTextSharp.text.Font(STZhongsong, 10, iTextSharp.text.Font.UNDEFINED);
                                    iTextSharp.text.Paragraph chinese = new iTextSharp.text.Paragraph(item, fontKai);
                                    document.Add(chinese);
                                }
                                else if (item.Contains("*********"))
                                {
                                    // Same chapter numbering as the non-upgrade export: the
                                    // separator count is 1-based and must line up with the keys of
                                    // Result.
                                    if (Result[++count].Contains("失败"))
                                    {
                                        iTextSharp.text.Font HighlightFont = new iTextSharp.text.Font(bf, 10, (int)iTextSharp.text.Font.NORMAL, BaseColor.RED);
                                        var head = new iTextSharp.text.Chapter(HeaderAndFooterEvent.AddParagraph(title: "", floatTop: 2f, timesCount: HighlightFont, titleString: Result[count] ?? "", isWithUnderline: false), count);
                                        document.Add(head);
                                    }
                                    else
                                    {
                                        iTextSharp.text.Font NomalHighlightFont = new iTextSharp.text.Font(bf, 10, (int)iTextSharp.text.Font.NORMAL, BaseColor.BLACK);
                                        var head = new iTextSharp.text.Chapter(HeaderAndFooterEvent.AddParagraph(title: "", floatTop: 2f, timesCount: NomalHighlightFont, titleString: Result[count] ?? "", isWithUnderline: false), count);
                                        document.Add(head);
                                    }
                                    // The link lookup uses the zero-based run key count - 1, as in
                                    // the non-upgrade export.
                                    if (DicDifferentTimesLogFileName.ContainsKey(count - 1))
                                    {
                                        for (int j = 0; j < DicDifferentTimesLogFileName[count - 1].Count; j++)
                                        {
                                            var logName = DicDifferentTimesLogFileName[count - 1][j];
                                            if (logName.Item2 != "无")
                                            {
                                                string path = Path.Combine(selectedDirectory, logName.Item2 + ".csv");
                                                iTextSharp.text.Paragraph p = new iTextSharp.text.Paragraph();
                                                // Link texts differ from the non-upgrade export only
                                                // in their "运行" wording; the file locations are
                                                // resolved the same way.
                                                p.Add(PdfHelper.CreatePdfWithFileLinkWithAnchor(document, $"点击此处可查看此次运行_{logName.Item1}_运行报文", path, STZHONGSONG_PATH_22));
                                                document.Add(p);
                                            }
                                            if (logName.Item2.Contains("PCan"))
                                            {
                                                var resTrcFiles = GetAllTraceFiles(Path.Combine(selectedDirectory, logName.Item2), "*.trc");
                                                for (int fileIndex = 0; fileIndex < resTrcFiles.Count; fileIndex++)
                                                {
                                                    var item_ = resTrcFiles[fileIndex];
                                                    iTextSharp.text.Paragraph p = new iTextSharp.text.Paragraph();
                                                    p.Add(PdfHelper.CreatePdfWithFileLinkWithAnchor(document, $"点击此处可查看此次运行_{logName.Item1}_运行报文(.trc文件)", item_, STZHONGSONG_PATH_22));
                                                    document.Add(p);
                                                }
                                                var zipFiles = GetAllTraceFiles(Path.Combine(selectedDirectory, logName.Item2), "*.zip");
                                                for (int fileIndex = 0; fileIndex < zipFiles.Count; fileIndex++)
                                                {
                                                    var item_ = zipFiles[fileIndex];
                                                    iTextSharp.text.Paragraph p = new iTextSharp.text.Paragraph();
                                                    p.Add(PdfHelper.CreatePdfWithFileLinkWithAnchor(document, $"点击此处可查看此次运行_{logName.Item1}_运行报文((.trc文件)).zip", item_, STZHONGSONG_PATH_22));
                                                    document.Add(p);
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    iTextSharp.text.Font HighlightFont = new iTextSharp.text.Font(bf, 10, (int)iTextSharp.text.Font.NORMAL, BaseColor.BLUE);
                                    document.Add(HeaderAndFooterEvent.AddParagraph(item ?? "", floatTop: 2f, timesCount: HighlightFont));
                                }
                            }

                            document.Add(HeaderAndFooterEvent.AddParagraph(" ", floatTop: 2f));
                        }, CurrentSheetName + "日志", Path.Combine(Path.Combine(selectedDirectoryMain), CurrentSheetName +"_"+ DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".pdf"), ShinebusHelperMainUI.GetShinebusVersion());
                    });
                }
                catch (Exception ex)
                {
                    DuiHelperLog.WriteErrorLog(ex, LogType.ExceptionLog);
                }
            });
        }
        /// <summary>
        /// 按次数解析日志结果并写入文档
        /// </summary>
        private void ShowLogParse(Document document, List<string> lineList, iTextSharp.text.Font timesCount, iTextSharp.text.Font timesCount_RED, string titleStringSplite)
        {
            // The analyzer is given three markers built from titleStringSplite: the success,
            // failure and no-result texts, each with its "进行中" suffix where the log uses one.
            LogAnalyzerWithTimesAndLineIndex logAnalyzer = new LogAnalyzerWithTimesAndLineIndex(titleStringSplite + "-成功进行中", titleStringSplite + "-失败进行中", titleStringSplite + "-无");
            // The results are keyed by a zero-based run index, so the display adds 1 below.
            var logAnalysisResults = logAnalyzer.MainLogAnalyzerFromStringList(lineList);

            foreach (var result in logAnalysisResults)
            {
                // For example, key 0 with status "输出升级结果-成功" and titleStringSplite "输出升级结果"
                // produces "第1次,输出升级结果: 输出升级结果-成功".
                var result_ = $"第{(result.Key + 1).ToString()}次," + titleStringSplite + $": {result.Value.Status}";
                if (result.Value.Status.Contains("失败"))
                    document.Add(HeaderAndFooterEvent.AddParagraph($"[{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")}] {result_}", floatTop: 2f, timesCount: timesCount_RED));
                else
                    document.Add(HeaderAndFooterEvent.AddParagraph($"[{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")}] {result_}", floatTop: 2f, timesCount: timesCount));
                // Failure lines are turned into step indexes through LogParser.ParseLog; lines
                // that fail to parse are dropped without notice, so the list can be shorter than
                // FailureLines.
                if (result.Value.FailureLines.Count > 0)
                {
                    LogParser logParser = new LogParser();
                    List<string> datas = new List<string>();
                    foreach (var failureLine in result.Value.FailureLines)
                    {
                        try
                        {
                            var logEntry = LogParser.ParseLog(failureLine);
                            datas.Add(logEntry.StepIndex.ToString());
                        }
                        catch (Exception)
                        {
                        }
                    }
                    document.Add(HeaderAndFooterEvent.AddParagraph($"[{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")}] {titleStringSplite}-失败工步索引:" + string.Join(",", datas), floatTop: 2f, timesCount: timesCount));
                }
                // Successful step indexes are collected the same way, written in the normal
                // colour.
                if (result.Value.SuccessLines.Count > 0)
                {
                    var datas = new List<string>();
                    foreach (var successLine in result.Value.SuccessLines)
                    {
                        try
                        {
                            var logEntry = LogParser.ParseLog(successLine);
                            datas.Add(logEntry.StepIndex.ToString());
                        }
                        catch (Exception ex)
                        {
                            // A success line that fails to parse goes only to the console and is
                            // left out of the index list.
                            Console.WriteLine($"解析日志失败: {ex.Message}");
                        }
                    }

                    document.Add(HeaderAndFooterEvent.AddParagraph($"[{DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")}] {titleStringSplite}-成功工步索引:" + string.Join(",", datas), floatTop: 2f, timesCount: timesCount));
                }
            }
        }

        /// <summary>
        /// Runs the export and then shows the "export OK" message once the awaited task completes;
        /// as an async void handler, any exception from ExportFile is not returned to a caller.
        /// </summary>
        private async void BtnExportLogFile_Click(object sender, EventArgs e)
        {
            await ExportFile();
            //导出成功
            ShinebusHelpWin.ShowMessage(PubLangSer.Lang(Langs.ExportOk) + "!", null);
        }

        #endregion
    }
}
