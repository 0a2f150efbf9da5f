/*
 * Produces the outputs of a safety-regulation comparison run and holds a few control handlers of
 * the same partial form. ExportSafetyTestResultsAsync creates a timestamped folder and writes the
 * comparison tables to Excel through GetFile. It then renders two PDFs: a summary with device
 * identity, ExportData lines and an overall pass/fail verdict, and a log PDF built from the rich
 * text box, where GetResult decides the verdict for each index heading. Set pushes a chosen model
 * and its regulation fields to device registers. Shared form state such as outputDirectory,
 * counter and listDataatble connects these steps.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Renrano.DuiHelpers;
using Renrano.Shinebus.Helper;
using Renrano.Component.Cls;
using Renrano.Shinebus.UI.SafetyParameterExport.SafetyPack;
using static Renrano.Shinebus.UI.SafetyParameterExport.SafetyPack.SafetyRegulationSummary;
using ShineBus.Model;
using System.Data;
using iTextSharp.text;
using iTextSharp.text.pdf;
using ScottPlot;
using log4net;
using System.Runtime.InteropServices;
using static Renrano.Shinebus.Helper.ShinebusHelperMainUI;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using Renrano.SQLite;

namespace Renrano.Shinebus.UI.SafetyParameterExport
{
    public partial class UC_ParameterMainFormVersionThird
    {

        /// <summary>
        /// Name becomes the folder prefix, so with the default empty string the folder name starts
        /// with "_DTC". Any exception in the body is logged rather than rethrown, and files already
        /// written stay on disk.
        /// </summary>
        private void ExportSafetyTestResultsAsync(String Name = "")
        {
            try
            {
                // Without a loaded model, or with an empty DTC, nothing is created or written.
                if (CurrentdefaultModel != null && !string.IsNullOrEmpty(CurrentdefaultModel.DTC))
                {

                    // 设置导出文件的路径，包含子目录
                    outputDirectory = Path.Combine(Renrano.Core.Service.ProgramDesktop ?? "", "安规测试目录", Name + "_DTC" + CurrentdefaultModel.DTC + "_" + DateTime.Now.ToString("yyyyMMddHHmmssfff"));
                    // The folder name ends with the DTC and a yyyyMMddHHmmssfff timestamp, so
                    // exports a millisecond apart get separate folders. If ProgramDesktop is null,
                    // the combined path is relative to the working directory.
                    if (!Directory.Exists(outputDirectory))
                        Directory.CreateDirectory(outputDirectory);
                    // The folder is created even when the log is empty, but the Excel and PDF
                    // files are produced only when the rich text box holds text.
                    if (!string.IsNullOrEmpty(richTextBox1.Text))
                    {

                        //获取固定地址参数表格数据
                        Data03();
                        //获取拼接表格数据
                        GetFile();
                        ReadstringsBlue("导出成功");
                        PDFControler pdfControler = new PDFControler();



                        // IDENTITY_H gives Unicode horizontal encoding, which the Chinese text
                        // needs. The font is read from a fixed Windows path and is not embedded
                        // (false). A missing font file throws, and the exception reaches the catch
                        // below.
                        BaseFont baseFont = BaseFont.CreateFont(@"C:\Windows\Fonts\SIMYOU.ttf", BaseFont.IDENTITY_H, false);
                        // This blue 12pt font is used only for the final verdict text in both
                        // PDFs.
                        iTextSharp.text.Font timesStringBuilderFinalStrings = new iTextSharp.text.Font(baseFont, 12, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLUE);
                        //写入pdf
                        pdfControler.GetInstanceWithLeftMargin("安规对比输出结果", (document) =>
                        {
                            StringBuilder sb = new StringBuilder();
                            string showDeviceName = string.Empty;
                            // Prefers the secondary device name when it is set and falls back to
                            // DeviceName otherwise.
                            if (!string.IsNullOrEmpty(CommonHelper.DeviceNowSecondName))
                            {
                                showDeviceName = CommonHelper.DeviceNowSecondName;
                            }
                            else
                                showDeviceName = CommonHelper.DeviceName;

                            sb.AppendLine("机型:" + showDeviceName);
                            sb.AppendLine("Model:" + CurrentdefaultModel.CurrentModelNumber);
                            sb.AppendLine("序列号:" + CurrentdefaultModel.Sequence);
                            sb.AppendLine("软件版本:" + CurrentdefaultModel.M3_Ver);
                            sb.AppendLine("DTC:" + CurrentdefaultModel.DTC);
                            // The frequency line depends only on is60HZ; anything other than true
                            // is reported as 50Hz.
                            if (CurrentdefaultModel.is60HZ)
                                sb.AppendLine("系统运行频率:60Hz");
                            else
                                sb.AppendLine("系统运行频率:50Hz");
                            sb.AppendLine("");
                            iTextSharp.text.Font timesNewRomanFontRed = new iTextSharp.text.Font(baseFont, 12, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK);
                            //第一页
                            document.Add(HeaderAndFooterEvent.AddParagraph(sb.ToString() ?? "", 0, 1f, 0f, 1.5f, timesNewRomanFontRed));

                            // ExportData is split on "\n" only, so a "\r" stays at the end of a
                            // line. Each line becomes its own paragraph.
                            string result = ExportData.ToString();
                            string[] lines = result.Split(new string[] { "\n" }, StringSplitOptions.None);
                            List<string> lineList = new List<string>(lines);

                            foreach (string nextLine in lineList)
                            {
                                if (nextLine.Contains("失败") || nextLine.Contains("NULL"))
                                {
                                    document.Add(HeaderAndFooterEvent.AddParagraph(nextLine ?? "", 0, 2f, 0f, 1.5f, timesNewRomanFontRed));
                                }
                                else
                                {
                                    document.Add(HeaderAndFooterEvent.AddParagraph(nextLine ?? "", 0, 2f, 0f, 1.5f, timesNewRomanFontRed));
                                }

                            }
                            // A blank paragraph separates the lines from the verdict; it uses
                            // AddParagraph's overload without a font.
                            document.Add(HeaderAndFooterEvent.AddParagraph(" ", 0, 2f, 0f, 1.5f));

                            // 获取桌面上的文件夹名称
                            string desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                            string folderName = Path.Combine(desktopPath, "安规测试目录");

                            // 写入测试结果
                            string finalStrings = StringBuilderFinalStrings().ToString();
                            // The run fails when any DataParameterNUM entry lacks a pass, or when
                            // any of the four error counters is above zero. SuccessfulPassCount is
                            // raised once per fully passing row in ComparableExcelRow. Example: 5
                            // entries with 4 passes gives 5-4=1>0, so failure is reported even
                            // when every error counter is 0. The notification carries the desktop
                            // folder path, not outputDirectory.
                            if (!(DataParameterNUM.Count - counter.SuccessfulPassCount <= 0
                            && counter.SetModelErrorCount <= 0
                            && counter.getBalanceErrorCount <= 0
                            && counter.SetModelRowErrorCount <= 0)
                            || counter.SetModelCountryErrorCount > 0
                            )
                                UC_TempControl.NoticeFinalResultMessage?.Invoke(typeof(UC_ParameterMainFormVersionThird), "测试失败", folderName);
                            else
                                UC_TempControl.NoticeFinalResultMessage?.Invoke(typeof(UC_ParameterMainFormVersionThird), "测试成功", folderName);
                            // The verdict text computed above is written last, in the blue font.
                            document.Add(HeaderAndFooterEvent.AddParagraph(finalStrings, 0, 2f, 0f, 1.5f, timesStringBuilderFinalStrings));
                        }, $"安规一键校验测试结果", Path.Combine(new string[] { Path.Combine(outputDirectory ?? "", $"安规一键校验测试结果_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".pdf") }));

                        // The log text is split again for the second PDF; lineList2 is captured by
                        // the callback below.
                        string fullText = richTextBox1.Text;
                        string[] strings = fullText.Split(new string[] { "\n" }, StringSplitOptions.None);
                        List<string> lineList2 = new List<string>(strings);


                        //生成第二个PDF输出日志
                        pdfControler.GetInstance("安规对比输出日志", (document) =>
                        {
                            BaseFont logBaseFont = BaseFont.CreateFont(@"C:\Windows\Fonts\SIMYOU.ttf", BaseFont.IDENTITY_H, false);
                            // GetResult maps each index heading to its pass flag before the lines
                            // are walked.
                            var lineresult = GetResult(lineList2);

                            //第二页

                            foreach (string nextLine in lineList2)
                            {
                                var judgment = string.Empty;
                                // Lines that are not index headings get an empty judgment;
                                // identical heading texts share one entry, so they show the same
                                // result.
                                if (lineresult.ContainsKey(nextLine))
                                {
                                    judgment = lineresult[nextLine].ToString();
                                }
                                // Branch order decides the colour. A line is tested for an index
                                // heading, then "安规:", then "个", and only then for failure
                                // markers, so a line containing both "个" and "失败" is drawn black
                                // rather than red.
                                if (nextLine.Contains("索引"))
                                {
                                    iTextSharp.text.Font contentFont = new iTextSharp.text.Font(logBaseFont, 12, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLUE);
                                    // An index heading must contain '>' followed by an integer;
                                    // for example "索引 > 12" becomes chapter 12, titled with that
                                    // number and the judgment ("True", "False" or empty). Without
                                    // '>' or a parsable number, Split or int.Parse throws.
                                    var c = new iTextSharp.text.Chapter(HeaderAndFooterEvent.AddParagraph("", 0, 2f, 0f, 1.5f, contentFont, $"安规索引号:{int.Parse(nextLine.Split('>')[1].Trim())},结果:{judgment}"), int.Parse(nextLine.Split('>')[1].Trim()));
                                    document.Add(c);
                                }
                                else if (nextLine.Contains("安规:"))
                                {
                                    iTextSharp.text.Font contentFont = new iTextSharp.text.Font(logBaseFont, 12, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLUE);
                                    document.Add(HeaderAndFooterEvent.AddParagraph(nextLine ?? "", 0, 2f, 0f, 1.5f, contentFont));
                                }
                                else if (nextLine.Contains("个"))
                                {
                                    iTextSharp.text.Font contentFont = new iTextSharp.text.Font(logBaseFont, 12, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK);
                                    document.Add(HeaderAndFooterEvent.AddParagraph(nextLine ?? "", 0, 2f, 0f, 1.5f, contentFont));
                                }
                                else if (nextLine.Contains("失败") || nextLine.Contains("NULL"))
                                {
                                    iTextSharp.text.Font contentFont = new iTextSharp.text.Font(logBaseFont, 12, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.RED);
                                    document.Add(HeaderAndFooterEvent.AddParagraph(nextLine ?? "", 0, 2f, 0f, 1.5f, contentFont));
                                }
                                else
                                {
                                    iTextSharp.text.Font contentFont = new iTextSharp.text.Font(logBaseFont, 12, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.BLACK);
                                    document.Add(HeaderAndFooterEvent.AddParagraph(nextLine ?? "", 0, 2f, 0f, 1.5f, contentFont));
                                }


                            }
                            document.Add(HeaderAndFooterEvent.AddParagraph(" ", 0, 2f, 0f, 1.5f));
                            // StringBuilderFinalStrings is evaluated again here, so the log PDF
                            // ends with the same blue verdict block as the result PDF.
                            document.Add(HeaderAndFooterEvent.AddParagraph(StringBuilderFinalStrings().ToString(), 0, 2f, 0f, 1.5f, timesStringBuilderFinalStrings));

                        }, "安规对比输出日志", Path.Combine(new string[] { Path.Combine(outputDirectory ?? "", $"安规对比输出日志_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".pdf") }), ShinebusHelperMainUI.GetShinebusVersion());

                    }

                }
            }
            catch (Exception ex)
            {
                DuiHelperLog.WriteErrorLog(ex, Renrano.DuiHelpers.LogType.Error, 1);
            }
        }

        /// <summary>
        /// For each line containing "索引", scans forward to the next such line and records true only
        /// if a line containing "测试未通过数:0" comes first; that is the summary ComparableExcelRow logs
        /// when no parameter failed. Example: [索引&gt;1, 测试未通过数:0, 索引&gt;2, 测试未通过数:3] gives
        /// {索引&gt;1: true, 索引&gt;2: false}. A heading with no summary before the next heading or
        /// the end is false, and a repeated heading text keeps the last block's result.
        /// </summary>
        public static Dictionary<string, bool> GetResult(List<string> lineList)
        {
            Dictionary<string, bool> lineNumberToIsUnocontaindd = new Dictionary<string, bool>();
            //判断是否通过
            for (int i = 0; i < lineList.Count; i++)
            {
                if (lineList[i].Contains("索引"))
                {
                    var index = lineList[i];
                    bool containTwo = false;
                    for (int j = i + 1; j < lineList.Count; j++)
                    {
                        if (lineList[j].Contains("测试未通过数:0"))
                        {
                            containTwo = true;
                            break;
                        }
                        else if (lineList[j].Contains("索引"))
                        {
                            break;
                        }
                    }

                    lineNumberToIsUnocontaindd[index] = containTwo;
                }
            }

            // 输出结果
            foreach (var kvp in lineNumberToIsUnocontaindd)
            {
                // Debug output only; it does not affect the returned map.
                Debug.WriteLine($"Key: {kvp.Key}, Value: {kvp.Value}");
            }
            return lineNumberToIsUnocontaindd;
        }

        private void button1_Click(object sender, EventArgs e)
        {

            // The button exports with the default empty Name.
            ExportSafetyTestResultsAsync();

        }
        /// <summary>
        /// 导出文件
        /// </summary>
        private string GetFile()
        {
            // listDataatble holds the tables added by ComparableExcelRow. outputDirectory must
            // already be set by the export method, because Path.Combine throws on null.
            var NewdataTable = CombinationsDataTable(listDataatble);
            string filePath = Path.Combine(outputDirectory, "一键安规导出_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".xlsx");
            ExcelExample.ExcelHelperUtility.ExportToExcel(NewdataTable, filePath);
            // The second call restyles the file the first call just wrote, so the two calls must
            // stay in this order.
            ExcelExample.ExcelHelperUtility.WriteExcelChangeredBlueAndRedstyle(NewdataTable, filePath);
            return outputDirectory;
        }

        /// <summary>
        /// Writes a model and its regulation fields to device registers in a fixed order: the model
        /// number at 118, then single values at 30751, 90, 30789 and 30788, then the display
        /// characters from 30790. Each single value sends only the first byte returned by
        /// StrToHexByte. Every write is awaited in turn, and no write's result stops the sequence.
        /// </summary>
        private async Task Set(string originalString, string item, RegulationInfo item_RegulationInfo)
        {
            // The first three characters are replaced by "S" plus item, whatever its length:
            // "A001234" with item "12" becomes "S121234".
            string modifiedString = ReplaceFirstThreeChars(originalString, "S" + item);
            IEnumerable<short> listModelNum = ModelSettingHelper.ResolveSBDTPUModelNumber(modifiedString).Select(o => (short)o);
            var TempModelNeedSettingModel = modifiedString;
            bool isSettingModelSuccessful = false;
            isSettingModelSuccessful = await SetModelAsync(118, listModelNum.ToList());

            await SetModelAsync(30751, new List<short>() { (short)item_RegulationInfo.RegulationNumber.StrToHexByte().First() });//V20
            await SetModelAsync(90, new List<short>() { (short)item_RegulationInfo.StartupCountryOptionCode.StrToHexByte().First() });//套标
            await SetModelAsync(30789,
                new List<short>() { (short)item_RegulationInfo.ActualModelSNumber.StrToHexByte().First() });
            await SetModelAsync(30788,
                new List<short>() { (short)item_RegulationInfo.RegionNumber.StrToHexByte().First() });

            byte[] byteArray = item_RegulationInfo.DisplayCharacter.StrToHexByte();

            // Packs the hex bytes pairwise into shorts with the first byte high. Reading through
            // BitConverter and then reversing the bytes gives 0x41 0x42 -> 0x4142 on a
            // little-endian machine.
            short[] shortArray = new short[byteArray.Length / 2];
            for (int i = 0, j = 0; i < byteArray.Length; i += 2, j++)
            {
                shortArray[j] = BitConverter.ToInt16(byteArray, i);
                shortArray[j] = BitConverter.ToInt16(BitConverter.GetBytes(shortArray[j]).Reverse().ToArray(), 0);
            }

            await SetModelAsync(30790, ((IEnumerable<short>)shortArray).ToList());
        }

        /// <summary>
        /// 导出日志按钮获取日志文件
        /// </summary>
        private void 导出日志ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // 获取桌面文件夹路径
            string desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            // The file name is the year followed by five sub-second digits and the log suffix; the
            // file goes to the desktop.
            string outputPath = desktopPath + @"\" + DateTime.Now.ToString("yyyyfffff") + "安规参数日志.txt";
            DuiHelperFile.WriteBatFile(outputPath, StringBuilderLog.ToString());
            ReadstringsBlue("导出日志成功!");
        }     /// <summary>
              /// 默认按钮
              /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {

            // The flag is stored first, and only unchecking the box (with a compatible model)
            // changes the tree.
            isUseDefaultDTCSelectedParameter = checkBox1.Checked;
            if (CurrentdefaultModel != null&& !isUseDefaultDTCSelectedParameter && CurrentdefaultModel.IsCompatibleModel)
            {
                int Count = 0;
                // treeNodesSec only drives the count; treeNodes is indexed in parallel, so it must
                // have at least as many entries.
                foreach (var item in treeNodesSec)
                {
                    if (calculateExportBeforeSerials.FirstOrDefault(o => o.Name == treeNodes[Count].Text) != null)
                    {
                        var singleData = calculateExportBeforeSerials.FirstOrDefault(o => o.Name == treeNodes[Count].Text);

                        // Unchecks every ticked node whose DTCDefault contains the current DTC
                        // plus "_1"; DTC "3600" matches "3600_1". Checking the box again does not
                        // re-tick these nodes.
                        if (singleData.DTCDefault.Contains(CurrentdefaultModel.DTC+ "_1") &&
                            treeNodes[Count].Checked)
                        {
                            treeNodes[Count].Checked = false;
                        }
                    }
                    Count++;
                }
            }
        }

   
    }
}
