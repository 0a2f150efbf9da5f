/*
 * Builds PDF content that points at external files. InsertFileAttachment and CreatePdfWithFileLink
 * each write a whole PDF to outputPath: one embeds the file as an attachment annotation, the other
 * adds a clickable link. The two WithAnchor methods check that their paths exist, then return a
 * styled Anchor for a caller to add to its own open Document. The methods that write follow the
 * iTextSharp order: bind a PdfWriter, Open, add content, Close.
 */
using iTextSharp.text.pdf;
using iTextSharp.text;

namespace Blazor_PDF.PDF
{
    public class PdfHelper
    {
        public static void InsertFileAttachment(string outputPath, string filePath, string attachmentName)
        {
            // 創建文檔
            Document document = new Document();
            // The writer must be bound before Open so it records the document, and FileMode.Create
            // overwrites any file already at outputPath.
            PdfWriter writer = PdfWriter.GetInstance(document, new System.IO.FileStream(outputPath, System.IO.FileMode.Create));
            document.Open();

            // 創建嵌入式文件附件
            PdfFileSpecification fileAttachment = PdfFileSpecification.FileEmbedded(writer, filePath, attachmentName, null);

            // 創建文件附件註釋
            PdfAnnotation attachment = PdfAnnotation.CreateFileAttachment(writer, new Rectangle(100, 700, 200, 750), attachmentName, fileAttachment);

            // 添加註釋到文檔
            writer.AddAnnotation(attachment);
            // Close finishes the PDF and its file; without it the output is left incomplete.
            document.Close();
        }
        /// <summary>
        /// The font is embedded with Identity-H encoding, so link text in any script the font
        /// covers, such as Chinese, is written with its glyphs.
        /// </summary>
        public static void CreatePdfWithFileLink(string outputPath, string linkText, string filePath, string fontPath)
        {
            // 加載中文字體
            BaseFont baseFont = BaseFont.CreateFont(fontPath, BaseFont.IDENTITY_H, BaseFont.EMBEDDED);
            Font font = new Font(baseFont, 12, Font.NORMAL, BaseColor.BLUE);

            // 創建文檔
            Document document = new Document();
            PdfWriter writer = PdfWriter.GetInstance(document, new System.IO.FileStream(outputPath, System.IO.FileMode.Create));
            document.Open();

            // 創建超鏈接
            Chunk linkContent = new Chunk(linkText, font);
            Anchor anchor = new Anchor(linkContent);
            anchor.Font = font;
            // filePath becomes the link target unchanged, with no existence check here, unlike the
            // WithAnchor methods.
            anchor.Reference =filePath;

            // 添加超鏈接到文檔
            document.Add(anchor);
            document.Close();

        }

        /// <summary>
        /// Returns a 10 pt underlined blue link to filePath without adding it anywhere, and throws
        /// FileNotFoundException if filePath or fontPath is missing, before any font is loaded.
        /// </summary>
        public static Anchor CreatePdfWithFileLinkWithAnchor(Document document, string linkText, string filePath, string fontPath)
        {
            // 确保文件路径存在
            if (!System.IO.File.Exists(filePath))
            {
                throw new System.IO.FileNotFoundException("File not found.", filePath);
            }

            // 确保字体文件存在
            if (!System.IO.File.Exists(fontPath))
            {
                throw new System.IO.FileNotFoundException("Font file not found.", fontPath);
            }

            // 加载中文字体
            BaseFont baseFont = BaseFont.CreateFont(fontPath, BaseFont.IDENTITY_H, BaseFont.NOT_EMBEDDED);
            Font font = new Font(baseFont, 10, Font.UNDERLINE, new BaseColor(0, 0, 255));

            // 创建超链接
            Chunk linkContent = new Chunk(linkText, font);
            Anchor anchor = new Anchor(linkContent);
            anchor.Reference = filePath; // Set URI
            // Every anchor from this method carries the same name, FileLink.
            anchor.Name = "FileLink";
            anchor.Font = font;
            return anchor;

        }
        /// <exception cref="System.IO.DirectoryNotFoundException"></exception>
        /// <exception cref="System.IO.FileNotFoundException"></exception>
        public static Anchor CreatePdfWithDirectoryLinkWithAnchor(Document document, string linkText, string filePath, string fontPath)
        {
            // 确保文件路径存在
            if (!System.IO.Directory.Exists(filePath))
            {
               // Unlike the font check below, this exception does not carry the missing path.
               throw new System.IO.DirectoryNotFoundException("Directory not found.");
            }

            // 确保字体文件存在
            if (!System.IO.File.Exists(fontPath))
            {
                throw new System.IO.FileNotFoundException("Font file not found.", fontPath);
            }

            // 加载中文字体
            BaseFont baseFont = BaseFont.CreateFont(fontPath, BaseFont.IDENTITY_H, BaseFont.NOT_EMBEDDED);
            Font font = new Font(baseFont, 12, Font.UNDERLINE, new BaseColor(0, 0, 255));

            // 创建超链接
            Chunk linkContent = new Chunk(linkText, font);
            Anchor anchor = new Anchor(linkContent);
            // A trailing backslash is appended, so C:\Data becomes C:\Data\ as the link target.
            anchor.Reference = @"" + filePath+@"\"; // Set URI
            anchor.Name = "FolderLink";
            anchor.Font = font;
            return anchor;

        }
        public static void TestMainInsertFileLink()
        {
            string filePath = @"C:\Users\Administrator\Desktop\autoOUTPUT20240510043137383.xlsx";  // 替換為您的文件路徑

            // 創建帶超鏈接的文本
            Document document = new Document();
            // The relative name places output.pdf in the process's current working directory.
            PdfWriter writer = PdfWriter.GetInstance(document, new System.IO.FileStream("output.pdf", System.IO.FileMode.Create));
            document.Open();

            string linkText = "Click here to open the file";
            // The built-in Helvetica needs no font file, but it covers only its standard Latin
            // character set, unlike the fontPath-based fonts.
            Chunk linkContent = new Chunk(linkText, new Font(Font.FontFamily.HELVETICA, 12, Font.UNDERLINE, new BaseColor(0, 0, 255)));
            Anchor anchor = new Anchor(linkContent);
            anchor.Reference =filePath;  // Set URI
            anchor.Name = "FileLink";

            document.Add(anchor);
            document.Close();

        }
    }
}
