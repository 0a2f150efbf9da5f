// Stand-in for iTextSharp 5's iTextSharp.text.pdf types (iTextSharp 5 is not served by the package
// registry). Each type wraps the matching type of the served iTextSharp.LGPLv2.Core package, which
// writes the PDF; only the members the project calls are here.
extern alias lgpl;
using System;
using System.IO;
using System.Linq;
using iTextSharp.text;
using L = lgpl::iTextSharp.text;
using LP = lgpl::iTextSharp.text.pdf;

namespace iTextSharp.text.pdf
{
    public class BaseFont
    {
        public const string IDENTITY_H = LP.BaseFont.IDENTITY_H;
        public const string CP1252 = LP.BaseFont.CP1252;
        public const string WINANSI = LP.BaseFont.WINANSI;
        public const string HELVETICA = LP.BaseFont.HELVETICA;
        public const string TIMES_ROMAN = LP.BaseFont.TIMES_ROMAN;
        public const string COURIER = LP.BaseFont.COURIER;
        public const bool EMBEDDED = true;
        public const bool NOT_EMBEDDED = false;

        internal readonly LP.BaseFont Inner;

        internal BaseFont(LP.BaseFont inner) => Inner = inner;

        /// <summary>
        /// Creates a font from a built-in name or a font file ("file.ttc,0" picks a face). The
        /// project names Windows font files (C:\Windows\Fonts\...); where such a file is missing,
        /// a file of the same name in this machine's font folders is taken, else an installed CJK
        /// font (the reports hold Chinese text).
        /// </summary>
        public static BaseFont CreateFont(string name, string encoding, bool embedded)
            => new BaseFont(LP.BaseFont.CreateFont(LocalFont(name), encoding, embedded));

        public float GetWidthPoint(string text, float fontSize) => Inner.GetWidthPoint(text, fontSize);

        private static readonly string[] FontDirs = { "/usr/share/fonts", "/usr/local/share/fonts",
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".fonts") };

        private static readonly string[] CjkFonts = { "wqy-zenhei.ttc,0", "wqy-microhei.ttc,0", "NotoSansCJK-Regular.ttc,0", "uming.ttc,0", "ukai.ttc,0" };

        /// <summary>
        /// A name with no path separator, or whose file exists, goes on unchanged, as does any name
        /// when neither the bare file name nor a listed CJK font is found; for example
        /// "C:\Windows\Fonts\simsun.ttc,1" splits into that path and ",1", the path does not exist
        /// here, so Find("simsun.ttc") runs and a hit gives that local path plus ",1", while a CJK
        /// fallback carries its own ",0" rather than the face asked for.
        /// </summary>
        private static string LocalFont(string name)
        {
            int comma = name.LastIndexOf(',');
            string file = comma > 0 && name.IndexOfAny(new[] { '/', '\\' }) >= 0 ? name.Substring(0, comma) : name;
            string face = file.Length < name.Length ? name.Substring(file.Length) : "";
            if (file.IndexOfAny(new[] { '/', '\\' }) < 0 || File.Exists(file))
            {
                return name;
            }
            string found = Find(file.Replace('\\', '/').Split('/').Last());
            if (found != null)
            {
                return found + face;
            }
            foreach (var cjk in CjkFonts)
            {
                int c = cjk.IndexOf(',');
                found = Find(cjk.Substring(0, c));
                if (found != null)
                {
                    return found + cjk.Substring(c);
                }
            }
            return name;
        }

        /// <summary>
        /// Searches each existing folder recursively and compares only the file name, ignoring
        /// case, taking the first hit in enumeration order; the folders are scanned again on every
        /// call, since nothing is cached.
        /// </summary>
        private static string Find(string fileName)
        {
            foreach (var dir in FontDirs.Where(Directory.Exists))
            {
                var hit = Directory.EnumerateFiles(dir, "*", SearchOption.AllDirectories)
                    .FirstOrDefault(f => string.Equals(Path.GetFileName(f), fileName, StringComparison.OrdinalIgnoreCase));
                if (hit != null)
                {
                    return hit;
                }
            }
            return null;
        }
    }

    public class PdfWriter
    {
        internal readonly LP.PdfWriter Inner;
        private readonly Document document;
        private IPdfPageEvent pageEvent;

        private PdfWriter(LP.PdfWriter inner, Document document)
        {
            Inner = inner;
            this.document = document;
        }

        public static PdfWriter GetInstance(Document document, Stream os)
        {
            var writer = new PdfWriter(LP.PdfWriter.GetInstance(document.Inner, os), document);
            document.Writer = writer;
            return writer;
        }

        /// <summary>The page event; events of the served package are handed on to it.</summary>
        public IPdfPageEvent PageEvent
        {
            get => pageEvent;
            set
            {
                pageEvent = value;
                Inner.PageEvent = value == null ? null : new PageEventBridge(this, document, value);
            }
        }

        /// <summary>
        /// Each read builds a new wrapper over the same underlying canvas, so two reads are never
        /// the same object, unlike iTextSharp 5, which returns one object; drawing through either
        /// still lands on the same layer.
        /// </summary>
        public PdfContentByte DirectContent => new PdfContentByte(Inner.DirectContent);
        public PdfContentByte DirectContentUnder => new PdfContentByte(Inner.DirectContentUnder);
        public int PageNumber => Inner.PageNumber;

        public void AddAnnotation(PdfAnnotation annotation) => Inner.AddAnnotation(annotation.Inner);

        public void Close()
        {
            if (document.IsOpen())
            {
                document.Close();
            }
            Inner.Close();
        }

        /// <summary>
        /// Only the open, start-page, end-page and close events are passed on; the paragraph,
        /// chapter, section and generic-tag events of iTextSharp 5's interface are never delivered
        /// here.
        /// </summary>
        private sealed class PageEventBridge : LP.PdfPageEventHelper
        {
            private readonly PdfWriter writer;
            private readonly Document document;
            private readonly IPdfPageEvent target;

            public PageEventBridge(PdfWriter writer, Document document, IPdfPageEvent target)
            {
                this.writer = writer;
                this.document = document;
                this.target = target;
            }

            public override void OnOpenDocument(LP.PdfWriter w, L.Document d) => target.OnOpenDocument(writer, document);
            public override void OnStartPage(LP.PdfWriter w, L.Document d) => target.OnStartPage(writer, document);
            public override void OnEndPage(LP.PdfWriter w, L.Document d) => target.OnEndPage(writer, document);
            public override void OnCloseDocument(LP.PdfWriter w, L.Document d) => target.OnCloseDocument(writer, document);
        }
    }

    /// <summary>Receives the page events of a writer.</summary>
    public interface IPdfPageEvent
    {
        void OnOpenDocument(PdfWriter writer, Document document);
        void OnStartPage(PdfWriter writer, Document document);
        void OnEndPage(PdfWriter writer, Document document);
        void OnCloseDocument(PdfWriter writer, Document document);
    }

    /// <summary>A page event that does nothing until a subclass overrides a step.</summary>
    public class PdfPageEventHelper : IPdfPageEvent
    {
        public virtual void OnOpenDocument(PdfWriter writer, Document document) { }
        public virtual void OnStartPage(PdfWriter writer, Document document) { }
        public virtual void OnEndPage(PdfWriter writer, Document document) { }
        public virtual void OnCloseDocument(PdfWriter writer, Document document) { }
    }

    public class PdfContentByte
    {
        public const int ALIGN_LEFT = LP.PdfContentByte.ALIGN_LEFT;
        public const int ALIGN_CENTER = LP.PdfContentByte.ALIGN_CENTER;
        public const int ALIGN_RIGHT = LP.PdfContentByte.ALIGN_RIGHT;

        internal readonly LP.PdfContentByte Inner;

        internal PdfContentByte(LP.PdfContentByte inner) => Inner = inner;

        public void BeginText() => Inner.BeginText();
        public void EndText() => Inner.EndText();
        public void SetFontAndSize(BaseFont bf, float size) => Inner.SetFontAndSize(bf.Inner, size);
        public void SetTextMatrix(float x, float y) => Inner.SetTextMatrix(x, y);
        public void ShowText(string text) => Inner.ShowText(text);
        public void ShowTextAligned(int alignment, string text, float x, float y, float rotation) => Inner.ShowTextAligned(alignment, text, x, y, rotation);
        public void SetColorFill(BaseColor color) => Inner.SetColorFill(color.Inner);
        public void MoveTo(float x, float y) => Inner.MoveTo(x, y);
        public void LineTo(float x, float y) => Inner.LineTo(x, y);
        public void Stroke() => Inner.Stroke();
        public PdfTemplate CreateTemplate(float width, float height) => new PdfTemplate(Inner.CreateTemplate(width, height));
        public void AddTemplate(PdfTemplate template, float x, float y) => Inner.AddTemplate((LP.PdfTemplate)template.Inner, x, y);
    }

    /// <summary>A drawing that can be filled in later (e.g. the total page count) and placed on pages.</summary>
    public class PdfTemplate : PdfContentByte
    {
        internal PdfTemplate(LP.PdfTemplate inner) : base(inner) { }
    }

    public class ColumnText
    {
        private readonly LP.ColumnText inner;

        public ColumnText(PdfContentByte canvas) => inner = new LP.ColumnText(canvas.Inner);

        public void AddElement(IElement element) => inner.AddElement(element.Inner);
        public void SetSimpleColumn(Rectangle rect) => inner.SetSimpleColumn(rect.Left, rect.Bottom, rect.Right, rect.Top);
        public void SetSimpleColumn(float llx, float lly, float urx, float ury) => inner.SetSimpleColumn(llx, lly, urx, ury);
        public int Go() => inner.Go();

        public static void ShowTextAligned(PdfContentByte canvas, int alignment, Phrase phrase, float x, float y, float rotation)
            => LP.ColumnText.ShowTextAligned(canvas.Inner, alignment, phrase.Inner, x, y, rotation);
    }

    public class PdfPCell : Rectangle
    {
        private LP.PdfPCell C => (LP.PdfPCell)InnerRect;

        public PdfPCell() : base(new LP.PdfPCell()) { }
        public PdfPCell(Phrase phrase) : base(new LP.PdfPCell(phrase.Inner)) { }
        internal PdfPCell(LP.PdfPCell inner) : base(inner) { }

        public int Colspan { get => C.Colspan; set => C.Colspan = value; }
        public int HorizontalAlignment { get => C.HorizontalAlignment; set => C.HorizontalAlignment = value; }
        public int VerticalAlignment { get => C.VerticalAlignment; set => C.VerticalAlignment = value; }
        public float Padding { set => C.Padding = value; }
        public float PaddingTop { get => C.PaddingTop; set => C.PaddingTop = value; }
        public float PaddingBottom { get => C.PaddingBottom; set => C.PaddingBottom = value; }
        public float PaddingLeft { get => C.PaddingLeft; set => C.PaddingLeft = value; }
        public float PaddingRight { get => C.PaddingRight; set => C.PaddingRight = value; }
        public float MinimumHeight { get => C.MinimumHeight; set => C.MinimumHeight = value; }
        public float FixedHeight { get => C.FixedHeight; set => C.FixedHeight = value; }
    }

    public class PdfPTable : IElement
    {
        internal readonly LP.PdfPTable Inner;

        public PdfPTable(int numColumns) => Inner = new LP.PdfPTable(numColumns);
        public PdfPTable(float[] relativeWidths) => Inner = new LP.PdfPTable(relativeWidths);

        L.IElement IElement.Inner => Inner;

        /// <summary>
        /// A new wrapper on each read, but every setting made through it reaches the table's one
        /// default cell.
        /// </summary>
        public PdfPCell DefaultCell => new PdfPCell(Inner.DefaultCell);

        public float WidthPercentage { get => Inner.WidthPercentage; set => Inner.WidthPercentage = value; }
        public float SpacingBefore { get => Inner.SpacingBefore; set => Inner.SpacingBefore = value; }
        public float SpacingAfter { get => Inner.SpacingAfter; set => Inner.SpacingAfter = value; }
        public int HorizontalAlignment { get => Inner.HorizontalAlignment; set => Inner.HorizontalAlignment = value; }
        public float TotalWidth { get => Inner.TotalWidth; set => Inner.TotalWidth = value; }
        public bool LockedWidth { get => Inner.LockedWidth; set => Inner.LockedWidth = value; }

        public void AddCell(PdfPCell cell) => Inner.AddCell((LP.PdfPCell)cell.InnerRect);
        public void AddCell(Phrase phrase) => Inner.AddCell(phrase.Inner);
        public void AddCell(string text) => Inner.AddCell(text);
        public void SetWidths(float[] relativeWidths) => Inner.SetWidths(relativeWidths);
        public void SetWidths(int[] relativeWidths) => Inner.SetWidths(relativeWidths);
    }

    public class PdfFileSpecification
    {
        internal readonly LP.PdfFileSpecification Inner;

        private PdfFileSpecification(LP.PdfFileSpecification inner) => Inner = inner;

        /// <summary>A file embedded in the PDF; with fileStore null the file is read from filePath.</summary>
        public static PdfFileSpecification FileEmbedded(PdfWriter writer, string filePath, string fileDisplay, byte[] fileStore)
            => new PdfFileSpecification(LP.PdfFileSpecification.FileEmbedded(writer.Inner, filePath, fileDisplay, fileStore));
    }

    public class PdfAnnotation
    {
        internal readonly LP.PdfAnnotation Inner;

        private PdfAnnotation(LP.PdfAnnotation inner) => Inner = inner;

        public static PdfAnnotation CreateFileAttachment(PdfWriter writer, Rectangle rect, string contents, PdfFileSpecification fs)
            => new PdfAnnotation(LP.PdfAnnotation.CreateFileAttachment(writer.Inner, rect.InnerRect, contents, fs.Inner));
    }
}
