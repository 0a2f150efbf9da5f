// Added: the page event of the PDF reports (PDFControler and the report screens) and their text
// helpers. SetFont sets the current font of the report; AddParagraph makes a paragraph in it (or
// in a given font). On each page the event writes the footer: "page N / total" (the total is a
// template filled in when the document closes) and FooterRight at the right.
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Renrano.Component.Cls
{
    public class HeaderAndFooterEvent : PdfPageEventHelper
    {
        /// <summary>
        /// Whether pages get the page-number footer.
        /// </summary>
        public static bool PAGE_NUMBER = false;

        /// <summary>
        /// The template that receives the total page count.
        /// </summary>
        public static PdfTemplate tpl = null;

        public static BaseColor HeaderFooterFontColor = BaseColor.BLACK;

        public static string FooterRight = string.Empty;

        static BaseFont baseFont;

        /// <summary>
        /// The current font of the report.
        /// </summary>
        public static Font font;

        static BaseFont GetBaseFont()
        {
            if (baseFont == null) baseFont = BaseFont.CreateFont("C:\\Windows\\Fonts\\simsun.ttc,0", BaseFont.IDENTITY_H, BaseFont.NOT_EMBEDDED);
            return baseFont;
        }

        /// <summary>
        /// Makes the current font (the Chinese font whatever fontName names) and returns it.
        /// </summary>
        public static Font SetFont(BaseColor color, string fontName, float size, int style = Font.NORMAL)
        {
            font = new Font(GetBaseFont(), size, style, color);
            return font;
        }

        /// <summary>
        /// A paragraph of title + titleString in timesCount (or the current font), aligned
        /// (Element.ALIGN_...), with space floatTop before and floatBottom after, and line
        /// spacing lineSpacing times the font size.
        /// </summary>
        public static Paragraph AddParagraph(string title = "", int alignment = Element.ALIGN_LEFT, float floatTop = 0f, float floatBottom = 0f,
            float lineSpacing = 1f, Font timesCount = null, string titleString = null, bool isWithUnderline = false)
        {
            Font f = timesCount ?? font ?? SetFont(BaseColor.BLACK, "宋体", 12, Font.NORMAL);
            if (isWithUnderline) f = new Font(f.BaseFont, f.Size, f.Style | Font.UNDERLINE, f.Color);
            Paragraph paragraph = new Paragraph((title ?? string.Empty) + (titleString ?? string.Empty), f);
            paragraph.Alignment = alignment;
            paragraph.SpacingBefore = floatTop;
            paragraph.SpacingAfter = floatBottom;
            paragraph.SetLeading(0f, lineSpacing);
            return paragraph;
        }

        public override void OnEndPage(PdfWriter writer, Document document)
        {
            if (!PAGE_NUMBER) return;
            PdfContentByte cb = writer.DirectContent;
            string text = "第 " + writer.PageNumber + " 页 / 共 ";
            float size = 9f;
            float x = (document.Left + document.Right) / 2;
            float y = document.Bottom - 20;
            cb.BeginText();
            cb.SetFontAndSize(GetBaseFont(), size);
            cb.SetColorFill(HeaderFooterFontColor);
            cb.ShowTextAligned(PdfContentByte.ALIGN_RIGHT, text, x, y, 0);
            if (!string.IsNullOrEmpty(FooterRight)) cb.ShowTextAligned(PdfContentByte.ALIGN_RIGHT, FooterRight, document.Right, y, 0);
            cb.EndText();
            if (tpl != null) cb.AddTemplate(tpl, x, y);
        }

        public override void OnCloseDocument(PdfWriter writer, Document document)
        {
            if (tpl == null) return;
            tpl.BeginText();
            tpl.SetFontAndSize(GetBaseFont(), 9f);
            tpl.SetColorFill(HeaderFooterFontColor);
            tpl.SetTextMatrix(0, 0);
            tpl.ShowText((writer.PageNumber - 1) + " 页");
            tpl.EndText();
        }
    }
}
