/*
 * Builds PDF files with iTextSharp. The GetInstance-style methods share one flow: create an A4
 * Document, open a FileStream at a given path or a timestamped desktop file, open the document,
 * call Page3.PageImage, set the static fields of HeaderAndFooterEvent, add a heading and a blank
 * spacer, hand the open document to the caller's callback for the body, then close. Because those
 * fields are static, any one a method does not assign, such as footer colour and text in the first
 * GetInstance, keeps the value left by an earlier call. GeneratePDFWithTables instead builds the
 * whole file itself from grouped table data.
 */
using Blazor_PDF.PDF;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.IO;

namespace Renrano.Component.Cls
{
    public class PDFControler
    {
        private int _pagenumber = 2;
        /// <summary>
        /// Margins in iText order left, right, top, bottom: 10 pt on three sides and 80 pt at the
        /// bottom. The file goes to the desktop as ExportName_yyyyMMddHHmmssfff.pdf; the
        /// millisecond stamp keeps back-to-back exports apart, and FileMode.Create would overwrite
        /// a file of the same name.
        /// </summary>
        public void GetInstance(string ExportName, Action<Document> action)
        {
            // 建立一个Document对象，大小设定为A4
            Document document = new Document(PageSize.A4, 10f, 10f, 10f, 80f);
            String folderpath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

            // 设置输出文件的路径和文件名
            PdfWriter outputPath = PdfWriter.GetInstance(
                document,
                new FileStream(
                    folderpath + "\\" + ExportName + "_" + DateTime.Now
                        .ToString("yyyyMMddHHmmssfff") + ".pdf",
                    FileMode.Create));

            // 打开Document对象，準備写入内容
            document.Open();
            // Called after Open because iText accepts content only once the document is open; it
            // receives the writer as well as the document.
            Page3.PageImage(document, outputPath);

            // 加入页尾
            HeaderAndFooterEvent maxnum = new HeaderAndFooterEvent();
            outputPath.PageEvent = maxnum;

            // 下面3行是宣告字体
            BaseFont baseFont = BaseFont.CreateFont("Times-Roman", "Cp1252", false);
            iTextSharp.text.Font boldFont = new iTextSharp.text.Font(baseFont, 12, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);

            // These fields are static and belong to no single document, so they are set before
            // content is added; the template is tied to the writer it comes from, which is why it
            // is created again from this writer's DirectContent on every export.
            HeaderAndFooterEvent.PAGE_NUMBER = true;
            HeaderAndFooterEvent.tpl = outputPath.DirectContent.CreateTemplate(500, 500);//设置总页码模块的长度和高度
            HeaderAndFooterEvent.SetFont(BaseColor.BLACK, "宋体", 50f, Font.BOLD);
            
            // Of the two SetFont calls, the 20 pt bold one is the latest when the heading and
            // spacer are added.
            HeaderAndFooterEvent.SetFont(BaseColor.BLACK, "宋体", 20, Font.BOLD);

            // A fixed heading followed by a blank paragraph that serves as spacing before the
            // body.
            document.Add(HeaderAndFooterEvent.AddParagraph("安规参数", 1, 1.5f));
            document.Add(HeaderAndFooterEvent.AddParagraph(" ", 1, 1, 0, 1.5f));

            // The 15 pt normal setting is the latest when the callback runs. The callback writes
            // the body into the open document and must not close it; if it throws, the Close calls
            // below are skipped and the stream stays open with an unfinished file.
            HeaderAndFooterEvent.SetFont(BaseColor.BLACK, "宋体", 15, Font.NORMAL);

            // 主要的PDF文件产生逻辑
            action.Invoke(document);

            // 关闭Document和PdfWriter对象
            document.Close();
            outputPath.Close();
        }
        /// <summary>
        /// 填充list补4倍数
        /// </summary>
        /// <param name="originalList"></param>
        /// <returns></returns>
        public static List<string> PadListToMultipleOfFour(List<string> originalList)
        {
            // Adds single-space entries to the same list until its count is a multiple of four,
            // then returns that list. A count of 6 gives (4 − 2) % 4 = 2 padding items; a count of
            // 8, or an empty list, gives 0.
            int remainder = (4 - (originalList.Count % 4)) % 4;
            for (int i = 0; i < remainder; i++)
            {
                originalList.Add(" ");
            }
            return originalList;
        }

        /// <summary>
        /// 生成多个表格 PDF
        /// </summary>
        public static void GeneratePDFWithTables(string titleName, string filePath, List<Dictionary<int, System.Collections.Generic.List<string>>> tableData, List<string> groupName, int columnCount = 4, Dictionary<string, string> listimgPathName = null, string Shinebus_version = "")
        {
            // 设置页边距
            float marginLeft = 50f;
            // Builds a complete PDF at filePath: a centred title, a right-aligned timestamp, then
            // for each entry of tableData a table headed by the matching groupName entry, with an
            // optional curve image. groupName is read at the same index as tableData, so it needs
            // at least as many entries. Margins in iText order left, right, top, bottom are 30,
            // 10, 50 and 80 pt.
            Document document = new Document(PageSize.A4, 30f, 10, marginLeft, 80f);

            // FileMode.Create overwrites an existing file; document.Close at the end also finishes
            // this writer and its stream.
            PdfWriter outputPath = PdfWriter.GetInstance(document, new FileStream(filePath, FileMode.Create));
            document.Open();
            // SimSun from the Windows fonts folder (first face of the .ttc) with Identity-H
            // encoding, so Chinese text renders; the font is not embedded, so a viewer needs it
            // installed. If the font file is missing, CreateFont throws after the output file has
            // already been created.
            BaseFont baseFont = BaseFont.CreateFont("C:/WINDOWS/Fonts/simsun.ttc,0", BaseFont.IDENTITY_H, BaseFont.NOT_EMBEDDED);
            // 添加抬头
            iTextSharp.text.Font titleFont = new iTextSharp.text.Font(baseFont, 20, iTextSharp.text.Font.BOLD);
            Paragraph title = new Paragraph(new Phrase(titleName, titleFont));
            title.Alignment = Element.ALIGN_CENTER;
            document.Add(title);


            // 添加时间戳
            iTextSharp.text.Font timeFont = new iTextSharp.text.Font(baseFont, 10, iTextSharp.text.Font.NORMAL);
            // The trailing spaces move the right-aligned timestamp a little in from the right
            // margin.
            Paragraph datetime = new Paragraph(new Phrase("Date:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "       "
                                    , timeFont));
            datetime.Alignment = Element.ALIGN_RIGHT;
            document.Add(datetime);
            Page3.PageImage(document, outputPath);
            // index1 walks groupName in step with tableData.
            int index1 = 0;
            int index2 = 0;
            foreach (var data in tableData)
            {

                // Each group gets a new table that spans the full text width.
                PdfPTable table = new PdfPTable(columnCount);
                table.DefaultCell.Border = 0;
                table.WidthPercentage = 100f;
                table.DefaultCell.BackgroundColor = new BaseColor(211, 211, 211);
                // 在这里添加表头行
                iTextSharp.text.Font headerFont = new iTextSharp.text.Font(baseFont, 16, iTextSharp.text.Font.BOLD);
                iTextSharp.text.Font contentFont = new iTextSharp.text.Font(baseFont, 10, iTextSharp.text.Font.NORMAL);
                // The header cell spans every column and is left-aligned (0 is iText's left
                // alignment); a null group name shows as empty.
                PdfPCell headerCell = new PdfPCell(new Phrase(groupName[index1] ?? "", headerFont));
                headerCell.Colspan = columnCount;
                headerCell.HorizontalAlignment = 0;
                headerCell.PaddingBottom = 10f;
                table.AddCell(headerCell);

                // 设置每一列表格宽度
                float[] widths = new float[columnCount];
                // All widths are equal (2.5 each), so the columns share the width evenly;
                // SetWidths needs exactly columnCount values.
                for (int w = 0; w < columnCount; w++) widths[w] = 2.5f;
                table.SetWidths(widths);
                // 数据行部分
                foreach (var rowData in data)
                {
                    // Each dictionary entry adds its values as consecutive cells, and its key is
                    // not printed. PdfPTable starts a new row every columnCount cells, so a list
                    // sized to a multiple of columnCount fills whole rows.
                    int i = 0;
                    foreach (var value in rowData.Value)
                    {
                        // Even positions are bold, left-aligned labels and odd positions are
                        // normal values: with four columns, [Voltage, 230, Current, 5] becomes one
                        // row of two label–value pairs.
                        if(i % 2 == 0)
                        {
                            contentFont = new iTextSharp.text.Font(baseFont, 10, iTextSharp.text.Font.BOLD);
                        }
                        else 
                        {
                            contentFont = new iTextSharp.text.Font(baseFont, 10, iTextSharp.text.Font.NORMAL);
                        }
                        PdfPCell cell = new PdfPCell(new Phrase(value, contentFont));
                        cell.Padding = 5;
                        if(i % 2 == 0)
                        {
                            cell.HorizontalAlignment = 0;
                        }

                        table.AddCell(cell);
                        i++;
                    }
                    // A borderless row spanning all columns separates entries; it uses the font of
                    // the last value cell.
                    PdfPCell cell1 = new PdfPCell(new Phrase(" ", contentFont));
                    cell1.Colspan = columnCount;
                    cell1.Border = 0;
                    table.AddCell(cell1);
                }

                if(listimgPathName != null)
                {
                    // The trimmed group name is the key into the image map.
                    var group = groupName[index1].Trim();
                    if (listimgPathName.ContainsKey(group))
                    {                        
                        iTextSharp.text.Font imgTitleFont = new iTextSharp.text.Font(baseFont, 16, iTextSharp.text.Font.BOLD);
                        // The curve title and image are added to the document before the table, so
                        // they appear above that group's table. If the key exists but the file
                        // does not, only the title is added.
                        Paragraph imgtitle = new Paragraph(new Phrase(group +" Curve", imgTitleFont));

                        imgtitle.Alignment = Element.ALIGN_CENTER;
                        document.Add(imgtitle);
                        var imgPath = listimgPathName[group];
                        if (System.IO.File.Exists(imgPath))
                        {
                            index2++;
                            //添加图片
                            iTextSharp.text.Image image = iTextSharp.text.Image.GetInstance(imgPath);
                            image.Alignment = Element.ALIGN_CENTER;
                            // Scales to fit within 200 × 300 pt while keeping the aspect ratio.
                            image.ScaleToFit(200, 300);
                            document.Add(image);
                        }
                    }
                                      
                }
                // Spacing is set before the table is added: 20 pt above and 10 pt below.
                table.SpacingBefore = 20f;
                table.SpacingAfter = 10f;

                document.Add(table);

                index1++;
            }
            
            // 关闭Document
            document.Close();
        }

        /// <summary>
        /// Same flow as the first GetInstance, but with a caller-supplied heading, an optional
        /// output path, a 50 pt top margin, blue header and footer colour, and footer-right text
        /// made of a fixed prefix plus the version argument; with an empty version the footer shows
        /// the prefix alone.
        /// </summary>
        public void GetInstance(string ExportName, Action<Document> action, string HeaderName, string Output_path = "", string Shinebus_version = "")
        {
            //建立一个Document物件，大小設定為A4
            Document document = new Document(PageSize.A4, 10f, 10f, 50f, 80f);

            String folderpath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);


            // A null or empty Output_path falls back to the desktop file named
            // ExportName_timestamp.pdf.
            if (string.IsNullOrEmpty(Output_path))
                Output_path = folderpath + "\\" + ExportName + "_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".pdf";

            PdfWriter outputPath = PdfWriter.GetInstance(document, new FileStream(Output_path, FileMode.Create));

            // 打开Document对象，準備写入内容
            document.Open();
            Page3.PageImage(document, outputPath);

            // 加入页尾
            HeaderAndFooterEvent maxnum = new HeaderAndFooterEvent();
            outputPath.PageEvent = maxnum;

            // 下面3行是宣告字体
            BaseFont baseFont = BaseFont.CreateFont("Times-Roman", "Cp1252", false);

            iTextSharp.text.Font boldFont = new iTextSharp.text.Font(baseFont, 12, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);

            HeaderAndFooterEvent.PAGE_NUMBER = true;
            HeaderAndFooterEvent.tpl = outputPath.DirectContent.CreateTemplate(500, 500);//设置总页码模块的长度和高度
            HeaderAndFooterEvent.SetFont(BaseColor.BLACK, "宋体", 50f, Font.BOLD);

            HeaderAndFooterEvent.HeaderFooterFontColor = BaseColor.BLUE;

            HeaderAndFooterEvent.FooterRight = "ShinebusV" + Shinebus_version;

            HeaderAndFooterEvent.SetFont(BaseColor.BLACK, "宋体", 20, Font.BOLD);

            document.Add(HeaderAndFooterEvent.AddParagraph(HeaderName, 1, 1.5f));
            document.Add(HeaderAndFooterEvent.AddParagraph(" ", 1, 1, 0, 1.5f));

            HeaderAndFooterEvent.SetFont(BaseColor.BLACK, "宋体", 15, Font.NORMAL);

            // 主要的PDF文件产生逻辑
            action.Invoke(document);

            // 关闭Document和PdfWriter对象
            document.Close();
            outputPath.Close();
        }

        /// <summary>
        /// 去水印-（0001以前存在水印）
        /// </summary>
        /// <param name="ExportName"></param>
        /// <param name="action"></param>
        /// <param name="HeaderName"></param>
        /// <param name="Output_path"></param>
        /// <param name="Shinebus_version"></param>
        public void GetInstanceNoHeader(string ExportName, Action<Document, PdfWriter> action, string HeaderName, string Output_path = "", string Shinebus_version = "")
        {
            //建立一个Document物件，大小設定為A4
            Document document = new Document(PageSize.A4, 10f, 10f, 10f, 80f);

            String folderpath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);


            if (string.IsNullOrEmpty(Output_path))
                Output_path = folderpath + "\\" + ExportName + "_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".pdf";

            PdfWriter outputPath = PdfWriter.GetInstance(document, new FileStream(Output_path, FileMode.Create));

            // 打开Document对象，準備写入内容
            document.Open();
            Page3.PageImage(document, outputPath);

            // 下面3行是宣告字体
            BaseFont baseFont = BaseFont.CreateFont("Times-Roman", "Cp1252", false);

            iTextSharp.text.Font boldFont = new iTextSharp.text.Font(baseFont, 12, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);

            // Unlike GetInstance, no HeaderAndFooterEvent is attached to the writer here, so the
            // callback receives the writer and can attach an event or draw on DirectContent
            // itself.
            HeaderAndFooterEvent.PAGE_NUMBER = true;
            HeaderAndFooterEvent.tpl = outputPath.DirectContent.CreateTemplate(500, 500);//设置总页码模块的长度和高度
            HeaderAndFooterEvent.SetFont(BaseColor.BLACK, "宋体", 50f, Font.BOLD);

            HeaderAndFooterEvent.HeaderFooterFontColor = BaseColor.BLUE;

            // The version string is used unchanged as the whole footer-right text, with no prefix.
            HeaderAndFooterEvent.FooterRight = Shinebus_version;

            HeaderAndFooterEvent.SetFont(BaseColor.BLACK, "宋体", 20, Font.BOLD);


            document.Add(HeaderAndFooterEvent.AddParagraph(HeaderName, 1, 1.5f));
            document.Add(HeaderAndFooterEvent.AddParagraph(" ", 1, 1, 0, 1.5f));

            HeaderAndFooterEvent.SetFont(BaseColor.BLACK, "宋体", 15, Font.NORMAL);

            // 主要的PDF文件产生逻辑
            action.Invoke(document, outputPath);

            // 关闭Document和PdfWriter对象
            document.Close();
            outputPath.Close();
        }

        /// <summary>
        /// With exactly four arguments this overload wins over the one above, because it needs no
        /// default value filled in.
        /// </summary>
        public void GetInstanceNoHeader(string ExportName, Action<Document, PdfWriter> action, string HeaderName, string Output_path = "")
        {
            //建立一个Document物件，大小設定為A4
            Document document = new Document(PageSize.A4, 10f, 10f, 10f, 80f);

            String folderpath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);


            if (string.IsNullOrEmpty(Output_path))
                Output_path = folderpath + "\\" + ExportName + "_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".pdf";

            PdfWriter outputPath = PdfWriter.GetInstance(document, new FileStream(Output_path, FileMode.Create));

            // 打开Document对象，準備写入内容
            document.Open();
            Page3.PageImage(document, outputPath);

            // 下面3行是宣告字体
            BaseFont baseFont = BaseFont.CreateFont("Times-Roman", "Cp1252", false);

            iTextSharp.text.Font boldFont = new iTextSharp.text.Font(baseFont, 12, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);

            HeaderAndFooterEvent.PAGE_NUMBER = true;
            HeaderAndFooterEvent.tpl = outputPath.DirectContent.CreateTemplate(500, 500);//设置总页码模块的长度和高度
            HeaderAndFooterEvent.SetFont(BaseColor.BLACK, "宋体", 50f, Font.BOLD);

            HeaderAndFooterEvent.HeaderFooterFontColor = BaseColor.BLUE;

            // Fixed footer-right text; this overload gives the caller no way to change it.
            HeaderAndFooterEvent.FooterRight = "Shinebus V000";

            HeaderAndFooterEvent.SetFont(BaseColor.BLACK, "宋体", 20, Font.BOLD);


            document.Add(HeaderAndFooterEvent.AddParagraph(HeaderName, 1, 1.5f));
            document.Add(HeaderAndFooterEvent.AddParagraph(" ", 1, 1, 0, 1.5f));

            HeaderAndFooterEvent.SetFont(BaseColor.BLACK, "宋体", 15, Font.NORMAL);

            // 主要的PDF文件产生逻辑
            action.Invoke(document, outputPath);

            // 关闭Document和PdfWriter对象
            document.Close();
            outputPath.Close();
        }

        /// <summary>
        /// Writes output.pdf to the current working directory and overwrites any existing file;
        /// only the first paragraph is indented 50 pt, so it shows the effect of IndentationLeft
        /// next to the two unindented ones.
        /// </summary>
        public void PDFGenerateExample()
        {
            Document document = new Document();
            PdfWriter writer = PdfWriter.GetInstance(document, new FileStream("output.pdf", FileMode.Create));
            document.Open();
            PdfContentByte canvas = writer.DirectContent;

            // 使用对象的左缩进属性设置每行文本的左边缩进
            Paragraph p1 = new Paragraph("This text is indented from the left side.");
            Paragraph p2 = new Paragraph("This text is indenteds text is indented from the left sis text is indented from the left si from the left side.");
            Paragraph p3 = new Paragraph("This text is indens text is indented from the left sis text is indented from the left sited from the left side.");


            p1.IndentationLeft = 50;
            document.Add(p1);

            document.Add(p2);
            document.Add(p3);

            // 关闭文档
            document.Close();
        }

        /// <summary>
        /// 加入左边距的
        /// </summary>
        /// <param name="ExportName"></param>
        /// <param name="action"></param>
        /// <param name="HeaderName"></param>
        /// <param name="Output_path"></param>
        /// <param name="margeLeft"></param>
        /// <param name="Shinebus_version"></param>
        public void GetInstanceWithLeftMargin(string ExportName, Action<Document> action, string HeaderName, string Output_path = "", float margeLeft = 1.5f, string Shinebus_version = "Shinebus")
        {
            // The margeLeft argument becomes the left margin and the local marginLeft (1.5 pt) the
            // right margin; the top margin is 50 pt and the bottom only 1 pt, so body content can
            // run almost to the bottom edge.
            float marginLeft = 1.5f;
            float marginTop = 50f;
            float marginBottom = 1f;
            Document document = new Document(PageSize.A4, margeLeft, marginLeft, marginTop, marginBottom);

            String folderpath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);


            if (string.IsNullOrEmpty(Output_path))
                Output_path = folderpath + "\\" + ExportName + "_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".pdf";

            PdfWriter outputPath = PdfWriter.GetInstance(document, new FileStream(Output_path, FileMode.Create));

            // 打开Document对象，準備写入内容
            document.Open();
            Page3.PageImage(document, outputPath);

            // 加入页尾
            HeaderAndFooterEvent maxnum = new HeaderAndFooterEvent();
            outputPath.PageEvent = maxnum;

            // 下面3行是宣告字体
            BaseFont baseFont = BaseFont.CreateFont("Times-Roman", "Cp1252", false);

            iTextSharp.text.Font boldFont = new iTextSharp.text.Font(baseFont, 12, iTextSharp.text.Font.NORMAL, BaseColor.BLACK);

            HeaderAndFooterEvent.PAGE_NUMBER = true;
            HeaderAndFooterEvent.tpl = outputPath.DirectContent.CreateTemplate(500, 500);//设置总页码模块的长度和高度
            HeaderAndFooterEvent.SetFont(BaseColor.BLACK, "宋体", 50f, Font.BOLD);

            HeaderAndFooterEvent.HeaderFooterFontColor = BaseColor.BLUE;
            // The footer-right text is the argument as given, and it has a non-empty default.
            HeaderAndFooterEvent.FooterRight = Shinebus_version;

            HeaderAndFooterEvent.SetFont(BaseColor.BLACK, "宋体", 20, Font.BOLD);

            document.Add(HeaderAndFooterEvent.AddParagraph(HeaderName, 1, 1.5f));
            document.Add(HeaderAndFooterEvent.AddParagraph(" ", 1, 1, 0, 1.5f));

            HeaderAndFooterEvent.SetFont(BaseColor.BLACK, "宋体", 15, Font.NORMAL);

            // 主要的PDF文件产生逻辑
            action.Invoke(document);

            // 关闭Document和PdfWriter对象
            document.Close();
            outputPath.Close();
        }
    }

}
