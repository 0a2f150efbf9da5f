/*
 * Turns the raw EEPROM dumps held in DICData into per-dump CSV files and maps their bytes onto the
 * parameter rows of an Excel workbook. It then produces the comparison outputs: an annotated
 * workbook copy, per-dump xlsx files, summary and difference PDFs, and a Word report with
 * hyperlinks. Workbook sheets become EEPROMData lists, and each dump is cut into 256-token blocks
 * whose middle 254 tokens are sliced by each parameter's Length into EEclear, EE1, EE2 and EE3.
 * The filled workbook is read back to collect failed or changed rows. DICData must be filled
 * before the call and is cleared after a full run.
 */
using Renrano.Component.Cls;
using Renrano.Core;
using Renrano.DuiHelpers;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using ShineBus.Common;
using Sunny.UI;
using System.Net.NetworkInformation;
using static Renrano.DuiHelpers.DuiHelperLog;
using File = System.IO.File;
using Paragraph = iTextSharp.text.Paragraph;
using System.Security.AccessControl;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using Newtonsoft.Json;
using System.Windows.Forms;
using Renrano.Shinebus.UI.EEPROMAnalysis;
using System.Security.Policy;
using iTextSharp.text.pdf;
using Document = iTextSharp.text.Document;
using static System.Windows.Forms.VisualStyles.VisualStyleElement.Button;
using iTextSharp.text;
using Range = System.Tuple<int, int>;
using ZedGraph;





#region 通讯配置字段定义
namespace Renrano.Shinebus.UI.AutoCal
{
    public partial class CommandProcesser
    {
        /// <summary>
        /// Runs the export only when DICData holds more than one dump; with zero or one entries
        /// nothing is written. The mapping step reads dataBytes keys "0" to "3", so fewer than four
        /// usable dumps make that lookup throw, and the call ends in TaskCanceledException.
        /// </summary>
        private async Task CreatCsvFile(CancellationToken cancellationToken, VM_AutoUConfigueModel vM_AutoUConfigueModel)
        {
            try
            {
                // When CurrentxlsxFileName is null an empty string is combined, so the path points
                // at the EEPROM folder itself rather than at a workbook.
                string excelFIlePath = Path.Combine(Service.ProgramDir, "Config", "AutoUpdateVerSecDirectory", "EEPROM", UC_EepromAnalysis.CurrentxlsxFileName ?? "");
                Dictionary<string, Dictionary<string, List<string>>> dataBytes = new Dictionary<string, Dictionary<string, List<string>>>();
                var dd = ExcelHelper.ReadFromExcelMultipleSheetWithNameWithEpplus2(excelFIlePath, new List<int> { 17, 21 },
                    (i, errorMessage) => { Debug.WriteLine(i + " " + errorMessage); },
                     (sheetName) => sheetName.Equals("变更记录"));
                // The first table read is dropped; the remaining DataTables are the parameter
                // sheets, kept in read order.
                var dtListDataTables = dd.Select(o => o.Item2).ToList().Skip(1).ToList();
                // Property names in reflection order act as the column map: column i of a sheet is
                // renamed to property i. A sheet is therefore used only when its column count
                // equals the EEPROMData property count.
                List<string> strlistTranslate = typeof(EEPROMData).GetProperties().Select(o => o.Name ?? "").ToList();
                // Accepted sheets are keyed "0", "1" and so on. The counter is never reset, so the
                // second pass below keeps counting from where this one stops.
                int sheetindexNum = 0;
                Dictionary<string, List<EEPROMData>> dataBytesEEPROMData = new Dictionary<string, List<EEPROMData>>();
                foreach (var itemdt in dtListDataTables)
                {
                    // Sheets with any other column count get no key, so keys stay consecutive over
                    // accepted sheets only.
                    if (strlistTranslate.Count == itemdt.Columns.Count)
                    {
                        for (int i = 0; i < strlistTranslate.Count; i++)
                        {
                            itemdt.Columns[i].ColumnName = strlistTranslate[i];
                        }
                        var TranslateModel = DuiHelperConvert.DataTableToList<EEPROMData>(itemdt);
                        dataBytesEEPROMData.Add(sheetindexNum.ToString(), TranslateModel);
                        sheetindexNum++;
                    }
                }
                if (DICData.Count > 1)
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    // CountEE numbers the dumps in DICData enumeration order and becomes the outer
                    // dataBytes key. Total256 numbers the 256-token blocks within one dump and
                    // restarts at 0 for each dump.
                    int CountEE = 0;
                    int Total256 = 0;
                    int index = 0;

                    foreach (var item in DICData)
                    {
                        dataBytes.Add(CountEE.ToString(), new Dictionary<string, List<string>>());
                        Total256 = 0;
                        // The CSV name is the dump key up to its first underscore, e.g. "abc_1"
                        // gives abc.csv. Keys sharing a prefix therefore target the same file.
                        var itemkey = item.Key.Split('_')[0];
                        StringBuilder stringBuilder = new StringBuilder();
                        // A dump must hold exactly eight strings. Any other count returns from the
                        // whole method: CSVs of earlier dumps stay on disk, but no workbook, PDF
                        // or report is made and DICData is not cleared.
                        if (item.Value.Count == 8)
                        {
                            for (int cc = 0; cc < item.Value.Count; cc++)
                            {
                                // The regex splits after every second character except at the end,
                                // so "A1B2C" gives "A1", "B2" and "C". Empty pieces and CRLF pairs
                                // are then dropped.
                                List<string> t = Regex.Split(item.Value[cc].ToString(), "(?<=\\G.{2})(?!$)").Where(o => !string.IsNullOrEmpty(o) && o != "\r\n").ToList();
                                // Only strings of exactly 1031 tokens are used: 5 header tokens,
                                // 1024 data tokens and 2 trailing CRC tokens. A string of another
                                // length is skipped silently and does not advance Total256, so
                                // later blocks of the same dump get lower keys.
                                if (t.Count == 1031)
                                {
                                    // The five header tokens form the first CSV line written for
                                    // this string.
                                    var valuesHead = Enumerable.Range(0, 5).Select(k => t[k]).ToArray();
                                    var fHeard = string.Join(",", valuesHead);
                                    stringBuilder.AppendLine(fHeard);
                                    List<string> valuemiddle = t.Skip(5).ToList();
                                    // The last two tokens are kept as the CRC line and then
                                    // removed, leaving exactly 1024 tokens, that is four blocks of
                                    // 256.
                                    var endcrc = valuemiddle[valuemiddle.Count - 2] + "," + valuemiddle[valuemiddle.Count - 1];
                                    valuemiddle.RemoveAt(valuemiddle.Count - 1);
                                    valuemiddle.RemoveAt(valuemiddle.Count - 1);
                                    // Writes a block as CSV rows of 26 tokens: 256 tokens give
                                    // nine full rows (234 tokens) and a final row of 22. If a
                                    // block length were a multiple of 26, the last AppendLine
                                    // would write an empty line.
                                    Action<List<string>> action = valuemiddleMiddle =>
                                    {
                                        int v = 1;
                                        List<string> valuemiddleMiddleResult = new List<string>();
                                        for (int k = 0; k < valuemiddleMiddle.Count; k++)
                                        {
                                            valuemiddleMiddleResult.Add(valuemiddleMiddle[k]);
                                            if (v % 26 == 0)
                                            {
                                                stringBuilder.AppendLine(string.Join(",", valuemiddleMiddleResult));
                                                valuemiddleMiddleResult.Clear();
                                            }
                                            v++;
                                        }
                                        var addValue = string.Join(",", valuemiddleMiddleResult).TrimEnd(',');
                                        stringBuilder.AppendLine(addValue);
                                    };
                                    // Select followed by ToList only runs the lambda four times,
                                    // at offsets 0, 256, 512 and 768; the returned strings are
                                    // discarded.
                                    Enumerable.Range(0, 4).Select(o =>
                                    {
                                        var m = valuemiddle.Skip(256 * o).ToList().Take(256).ToList();//需要灌入的正式数据;
                                        // The stored block drops its first two tokens and keeps
                                        // 254. With eight valid strings a dump yields blocks "0"
                                        // to "31" of 254 tokens each, while the CSV still receives
                                        // all 256.
                                        dataBytes[CountEE.ToString()].Add(Total256.ToString(), m.Skip(2).Take(254).ToList());
                                        action(m);
                                        Total256++;
                                        return "";
                                    }).ToList();

                                    // After the four blocks come the CRC line and a separator line
                                    // of 26 empty fields, i.e. 25 commas.
                                    stringBuilder.AppendLine(endcrc);
                                    stringBuilder.AppendLine(string.Join(",", Enumerable.Range(0, 26).Select(o => "").ToList()));

                                }

                            }
                            // Each dump's CSV is written once, after all eight strings, into
                            // Config\EEPROM. It later feeds the per-dump xlsx conversion.
                            DuiHelperFile.WriteBatFile(Path.Combine(Service.ProgramDir, "Config", "EEPROM", itemkey + ".csv"), stringBuilder.ToString());

                            index++;
                            CountEE++;
                        }
                        else
                        {
                            return;
                        }

                    }


                    StringBuilder stringBuilder1 = new StringBuilder();

                    try
                    {
                        int key = 0;
                        // key is the sheet index and selects the block with the same number in
                        // every dump, so sheet n maps onto block n. It advances even for sheets
                        // with no Length values.
                        foreach (var itemListModel in dataBytesEEPROMData)
                        {
                            var Templist = itemListModel.Value.Where(o => !string.IsNullOrEmpty(o.Length)).ToList();
                            if (Templist.Count > 0)
                            {
                                // totalCount is the running offset into the block. Parameters are
                                // read in row order and each one consumes its byte length, so row
                                // order decides which bytes each parameter gets.
                                int totalCount = 0;
                                foreach (EEPROMData item in Templist)
                                {
                                    // Only the first number found in Length is used, read as a bit
                                    // count and divided by 8 to give bytes. For example "16" takes
                                    // 2 tokens, while a length under 8 takes 0 tokens, yields an
                                    // empty value and leaves the offset unchanged.
                                    var dataString = DuiHelperConvert.GetNumbers(item.Length);
                                    if (dataString.Count > 0)
                                    {
                                        bool result = int.TryParse(dataString[0], out int HexValueLent);
                                        if (result)
                                        {
                                            HexValueLent = HexValueLent / 8;
                                            for (int indexEE = 0; indexEE < 4; indexEE++)
                                            {
                                                // Tokens "12" and "34" at the offset become "34 12".
                                                // A slice that runs past the 254 stored tokens comes
                                                // back short rather than failing.
                                                var listTempWrite = dataBytes[indexEE.ToString()][key.ToString()].Skip(totalCount).Take(HexValueLent).Reverse();////因为独立于ee里的EE数据是68反向的，所以而且是4个ee下的数据，总长度是一样的。
                                                var eeValue = string.Join(" ", listTempWrite);
                                                // Dump 0 fills EEclear and dumps 1 to 3 fill EE1 to
                                                // EE3; any dump after the fourth is never read here.
                                                switch (indexEE)
                                                {
                                                    case 0:
                                                        item.EEclear = eeValue;
                                                        break;
                                                    case 1:
                                                        item.EE1 = eeValue;
                                                        break;
                                                    case 2:
                                                        item.EE2 = eeValue;
                                                        break;
                                                    case 3:
                                                        item.EE3 = eeValue;
                                                        break;
                                                }
                                            }

                                            totalCount += HexValueLent;
                                        }
                                    }
                                }
                            }
                            key++;
                        }
                    }
                    catch (Exception err)
                    {
                        // Mapping errors are passed on here, so the export stops instead of
                        // going on with partly filled values.
                        Exception ex = err;
                        throw;

                    }



                    var DesktopDirectory = EEPROMDirectory;
                    var documentPath = Service.ProgramDir + "\\Config\\AutoUpdateVerSecDirectory\\EEPROM参数前后版本自动测试报告模板V1";
                    // The Word template copy carries a timestamp to the second and is placed
                    // beside EEPROMDirectory. This File.Copy does not overwrite, so a second run
                    // within the same second throws.
                    var tarFilePath = Path.GetDirectoryName(EEPROMDirectory) + "\\EEPROM参数前后版本自动测试报告模板V1" +
                    "_bak_" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".docx";
                    File.Copy(documentPath + ".docx", tarFilePath);

                    // The workbook copy carries a millisecond timestamp and receives the writes of
                    // all following steps; overwriting is allowed here.
                    var fileNew = DesktopDirectory + "\\EEPROM导出新方案_" + System.DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".xlsx";
                    var fileNewPDF = DesktopDirectory + "\\EEPROM导出新方案PDF";
                    //文件复制
                    File.Copy(excelFIlePath, fileNew, true);
                    // The four EE values of each parameter row go into columns K to N, one list of
                    // rows per sheet key.
                    List<string> columns = new List<string>() { "K", "L", "M", "N" };
                    Dictionary<string, List<List<string>>> dat = new Dictionary<string, List<List<string>>>();
                    foreach (var item in dataBytesEEPROMData)
                    {
                        dat.Add(item.Key, item.Value.Select(o => new List<string> { o.EEclear, o.EE1, o.EE2, o.EE3 }).ToList());
                    }
                    ExcelHelper.InsertMultipleDataToExcel(fileNew, dat, columns);
                    // The dictionary is emptied so it can hold the flagged rows of the second
                    // pass.
                    dataBytesEEPROMData.Clear();
                    // The annotated copy is read back so that the flagged rows reflect what was
                    // written. As in the first pass, the first table is skipped and only sheets
                    // whose columns match EEPROMData are mapped.
                    var dtList = ExcelHelper.ReadExcelFileFromNPIO(fileNew).Select(o => o.Item2).ToList();
                    string FirstSheetName = dtList.First().Namespace;
                    var dtListDataTablesSec = dtList.Skip(1).ToList();
                    List<(string SheetName, string row, string Address)> listStringRows = new List<(string SheetName, string row, string Address)>();
                    foreach (var itemdt in dtListDataTablesSec)
                    {
                        if (strlistTranslate.Count == itemdt.Columns.Count)
                        {
                            for (int i = 0; i < strlistTranslate.Count; i++)
                            {
                                itemdt.Columns[i].ColumnName = strlistTranslate[i];
                            }
                            var translatedList = DuiHelperConvert.DataTableToList<EEPROMData>(itemdt);
                            // rowIndex + 2 turns the zero-based data row into the 1-based Excel
                            // row below one header line, so the first data row is row 2. A row is
                            // flagged when FinalResult is "False" or "FALSE" or when ChangeReason
                            // is non-empty.
                            var indexedResults = translatedList.Select((data, rowIndex) => new { RowIndex = rowIndex + 2, Data = data })
                                 .Where(x => x.Data.FinalResult == "False" || x.Data.FinalResult == "FALSE" || !string.IsNullOrEmpty(x.Data.ChangeReason)).ToList();

                            foreach (var item in indexedResults)
                            {
                                item.Data.Row = item.RowIndex.ToString();
                                // The sheet name comes from the DataTable's Namespace as the
                                // reader filled it. Together with the row, it addresses each
                                // hyperlink target.
                                item.Data.SheetName = itemdt.Namespace;
                                listStringRows.Add((item.Data.SheetName, "", item.Data.Row));

                            }
                            dataBytesEEPROMData.Add(sheetindexNum.ToString(), indexedResults.Select(x => x.Data).ToList());
                            sheetindexNum++;

                        }
                    }

                    // Each flagged row becomes the string values of its public instance
                    // properties, minus the first four in reflection order; a null value becomes
                    // an empty string.
                    List<List<string>> list = dataBytesEEPROMData.Values.SelectMany(o => o).Select(o => typeof(EEPROMData).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                   .Select(p => p.GetValue(o)?.ToString() ?? string.Empty)
                   .Skip(4).ToList()).ToList();
                    ExcelHelper.InsertStringsToExcel(fileNew, list);
                    ExcelHelper.CreateHyperlinks(fileNew, listStringRows);

                    ExcelHelper.HighlightCellsUtilities(fileNew, "汇总表", new List<string>() { "M", "N", "O", "P" });
                    await Task.Run(() =>
                    {
                        PDFControler pDFControler = new PDFControler();
                        pDFControler.GetInstance("EEPROM导出新方案汇总", (document) =>
                        {
                            // list is captured here: any flagged row produces the failed page with
                            // counts, and no flagged rows produce the passed page.
                            if (list.Count > 0)
                            {
                                // Changed rows have a ChangeReason and an IsChanged other than
                                // "EE1=EE2=EE3". The added and modified counts are subsets of
                                // these, matched by the text in ChangeReason.
                                var newChange = dataBytesEEPROMData.Values.SelectMany(o => o).Where(o => !string.IsNullOrEmpty(o.ChangeReason) && !o.IsChanged.Equals("EE1=EE2=EE3"));
                                var files = dataBytesEEPROMData.Values.SelectMany(o => o);
                                BaseFont bf_my = BaseFont.CreateFont("C:\\Windows\\Fonts\\SIMYOU.ttf", BaseFont.IDENTITY_H, BaseFont.NOT_EMBEDDED);
                                iTextSharp.text.Font font = new iTextSharp.text.Font(bf_my, 15f, iTextSharp.text.Font.NORMAL, BaseColor.RED);
                                document.Add(HeaderAndFooterEvent.AddParagraph("测试不通过!", Element.ALIGN_LEFT, 1f, 0f, 1.5f, font));
                                document.Add(HeaderAndFooterEvent.AddParagraph($"最终结果为FALSE的参数数量:{files.Where(o => o.FinalResult.Contains("FALSE") || o.FinalResult.Contains("False")).Count()} ", Element.ALIGN_LEFT, 2f, 0f, 1.5f));
                                document.Add(HeaderAndFooterEvent.AddParagraph($"存在变动的参数数量:{newChange.Count()} ", Element.ALIGN_LEFT, 2f, 0f, 1.5f));
                                document.Add(HeaderAndFooterEvent.AddParagraph($"存在新增的参数数量:{newChange.Where(o => o.ChangeReason.Contains("新增")).Count()} ", Element.ALIGN_LEFT, 2f, 0f, 1.5f));
                                document.Add(HeaderAndFooterEvent.AddParagraph($"存在修改的参数数量:{newChange.Where(o => o.ChangeReason.Contains("修改")).Count()} ", Element.ALIGN_LEFT, 2f, 0f, 1.5f));

                            }
                            else
                            {
                                document.Add(HeaderAndFooterEvent.AddParagraph("测试通过!", Element.ALIGN_LEFT, 1f, 0f, 1.5f));

                            }
                            document.Add(HeaderAndFooterEvent.AddParagraph(" ", Element.ALIGN_LEFT, 2f, 0f, 1.5f));

                        }, "EEPROM导出新方案汇总", DesktopDirectory + "\\EEPROM导出新方案汇总_" + System.DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".pdf", Shinebus.Helper.ShinebusHelperMainUI.GetShinebusVersion());

                    });
                    await Task.Run(() =>
                   {
                       // Each dump's CSV is converted into an xlsx built from the
                       // EEDataModule.xlsx template and copied to DesktopDirectory with overwrite.
                       // This relies on the CSVs written above under the same prefixes.
                       for (int i = 0; i < DICData.Keys.Count; i++)
                       {
                           var iValue = DICData.Keys.ToList()[i].Split('_')[0];
                           var filepathcsv = iValue + ".csv";
                           var filepathxlsTemplate = "EEDataModule.xlsx";
                           var filepathxlsTarget = iValue + ".xlsx";
                           ExcelInsertValueUtilities.InsertDataIntoExcel(Service.ProgramDir + "\\Config\\EEPROM\\" + filepathcsv, Service.ProgramDir + "\\Config\\" + filepathxlsTemplate, Service.ProgramDir + "\\Config\\EEPROM\\" + filepathxlsTarget);
                           File.Copy(Service.ProgramDir + "\\Config\\EEPROM\\" + filepathxlsTarget, DesktopDirectory + "\\" + filepathxlsTarget, true);
                       }
                   });
                    StringBuilder stringBuilderDifferencerowandcolinfor = new StringBuilder();

                    await Task.Run(() =>
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        // write_value is a comma list of dump names. Each pair returned by
                        // GetCombinations is compared by the part before its underscore, and
                        // ShowDifferent appends the differences to the shared builder.
                        var valueTuple = vM_AutoUConfigueModel.write_value.Split(',');
                        int combinations = 2; // 表示两两组合
                        var listAllCombinations = GetCombinations(valueTuple, combinations);
                        foreach (var item in listAllCombinations)
                        {
                            ShowDifferent(item[0].Split('_')[0], item[1].Split('_')[0], stringBuilderDifferencerowandcolinfor, DesktopDirectory);
                        }
                    });

                    StringBuilder sb = new StringBuilder();
                    await Task.Run(() =>
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        sb.AppendLine();
                        sb.AppendLine("差异行列信息");
                        sb.AppendLine(stringBuilderDifferencerowandcolinfor.ToString());
                        // The success message is shown from this background task before the
                        // difference PDF is built.
                        ShinebusHelpWin.ShowMessage("导出成功");
                        PDFControler pDFControler = new PDFControler();
                        pDFControler.GetInstance("EEPROM一键导出对比差异结果", (document) =>
                        {

                            BaseFont bf_my = BaseFont.CreateFont("C:\\Windows\\Fonts\\SIMYOU.ttf", BaseFont.IDENTITY_H, BaseFont.NOT_EMBEDDED);
                            iTextSharp.text.Font fontH1 = new iTextSharp.text.Font(bf_my, 8f, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);
                            Paragraph CustomFont = HeaderAndFooterEvent.AddParagraph(sb.ToString() ?? "", Element.ALIGN_LEFT, 1f, 0f, 1.5f, fontH1);
                            document.Add(CustomFont);
                            document.Add(HeaderAndFooterEvent.AddParagraph(" ", Element.ALIGN_LEFT, 2f, 0f, 1.5f));

                        }, "EEPROM一键导出对比差异结果", DesktopDirectory + "\\EEPROM一键导出对比差异结果_" + System.DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".pdf", Shinebus.Helper.ShinebusHelperMainUI.GetShinebusVersion());


                    });
                    // DICData is cleared only here, so a later call does nothing until it is
                    // filled again.
                    DICData.Clear();
                    // The report links name the per-dump and difference files by fixed names, plus
                    // the annotated workbook copy; they are inserted into the copied Word report
                    // below.
                    List<HyperlinkInfo> fileData = new List<HyperlinkInfo>()
                    {
                        new HyperlinkInfo("EEclear.xlsx","原始数据",2,2,3,true),
                        new HyperlinkInfo("EEdata1.xlsx","原始数据",2,3,2,true),
                        new HyperlinkInfo("EEdata2.xlsx","原始数据",2,3,2,true),
                        new HyperlinkInfo("EEdata3.xlsx","原始数据",2,3,2,true),
                        new HyperlinkInfo("EEdata1_EEdata2差异.xlsx","对比数据",2,3,2,true),
                        new HyperlinkInfo("EEdata1_EEdata3差异.xlsx","对比数据",2,3,2,true),
                        new HyperlinkInfo("EEdata2_EEdata3差异.xlsx","对比数据",2,3,2,true),
                        new HyperlinkInfo(Path.GetFileName(fileNew),"EE导出对比结果",2,3,2,true),
                    };
                    // Every PDF under DesktopDirectory, searched recursively, is linked, including
                    // any left there by earlier runs.
                    string[] pdfFiles = Directory.GetFiles(DesktopDirectory, "*.pdf", SearchOption.AllDirectories);
                    string[] pngFile = Directory.GetFiles(DesktopDirectory, "*.png", SearchOption.AllDirectories);
                    if (pdfFiles.Length > 0)
                    {
                        Console.WriteLine("找到以下 PDF 文件：");
                        foreach (string pdfFile in pdfFiles)
                            fileData.Add(new HyperlinkInfo(pdfFile, "EE导出对比结果", 2, 3, 2, true));
                    }
                    if (pngFile.Length >= 1)
                    {
                        // Only the first PNG found is placed into the report table.
                        List<AutoItemTest> fileDataAutoIMGItemTest = new List<AutoItemTest>() { new AutoItemTest("EEclear.xlsx", pngFile[0], "WU") };
                        var src = new AutoTestInsertTable();

                        src.InsertToTableWithCondition(tarFilePath, fileDataAutoIMGItemTest);

                    }
                    WordAttachmentInserter.InsertMultipleHyperlinksIntoCellRelativePathWithColor(tarFilePath, fileData, 1, 2, 2);
                    // If DataModel is not an AutoUConfigueModel, the cast gives null and the
                    // assignment throws; the outer catch then turns that into
                    // TaskCanceledException.
                    var dataModel = vM_AutoUConfigueModel.DataModel as AutoUConfigueModel;
                    dataModel.result = StepResult;

                }
            }
            catch (Exception err)
            {
                // Every failure, cancellation and mapping errors included, is logged and replaced
                // by TaskCanceledException. Callers therefore see a cancellation, and the original
                // exception survives only in the log.
                Exception ex = err;
                DuiHelperLog.WriteErrorLog(ex, LogType.异常, 1);
                throw new TaskCanceledException();
            }

        }

    }
}
#endregion
