// Stand-in for iTextSharp 5's iTextSharp.text types (iTextSharp 5 is not served by the package
// registry). Each type wraps the matching type of the served iTextSharp.LGPLv2.Core package,
// which does the layout and writes the PDF; only the members the project calls are here.
extern alias lgpl;
using System;
using System.Drawing;
using L = lgpl::iTextSharp.text;

namespace iTextSharp.text
{
    /// <summary>Something that can be added to a document, a paragraph or a column.</summary>
    public interface IElement
    {
        /// <summary>The wrapped element of the served package.</summary>
        L.IElement Inner { get; }
    }

    public static class Element
    {
        public const int ALIGN_LEFT = L.Element.ALIGN_LEFT;
        public const int ALIGN_CENTER = L.Element.ALIGN_CENTER;
        public const int ALIGN_RIGHT = L.Element.ALIGN_RIGHT;
        public const int ALIGN_JUSTIFIED = L.Element.ALIGN_JUSTIFIED;
        public const int ALIGN_TOP = L.Element.ALIGN_TOP;
        public const int ALIGN_MIDDLE = L.Element.ALIGN_MIDDLE;
        public const int ALIGN_BOTTOM = L.Element.ALIGN_BOTTOM;
    }

    public class BaseColor
    {
        public static readonly BaseColor BLACK = new BaseColor(0, 0, 0);
        public static readonly BaseColor RED = new BaseColor(255, 0, 0);
        public static readonly BaseColor BLUE = new BaseColor(0, 0, 255);
        public static readonly BaseColor LIGHT_GRAY = new BaseColor(192, 192, 192);

        internal readonly L.BaseColor Inner;

        public BaseColor(int red, int green, int blue) => Inner = new L.BaseColor(red, green, blue);

        internal BaseColor(L.BaseColor inner) => Inner = inner;

        public int R => Inner.R;
        public int G => Inner.G;
        public int B => Inner.B;

        /// <summary>
        /// Every color getter wraps afresh, and this stub does not override Equals, so a color read
        /// back never Equals BaseColor.RED or another wrapper of the same color; iTextSharp 5's
        /// BaseColor compares color values in Equals.
        /// </summary>
        internal static BaseColor Wrap(L.BaseColor inner) => inner == null ? null : new BaseColor(inner);
    }

    public class Rectangle
    {
        internal readonly L.Rectangle InnerRect;

        public Rectangle(float llx, float lly, float urx, float ury) : this(new L.Rectangle(llx, lly, urx, ury)) { }

        internal Rectangle(L.Rectangle inner) => InnerRect = inner;

        public float Left => InnerRect.Left;
        public float Bottom => InnerRect.Bottom;
        public float Right => InnerRect.Right;
        public float Top => InnerRect.Top;
        public float Width => InnerRect.Width;
        public float Height => InnerRect.Height;

        public int Border
        {
            get => InnerRect.Border;
            set => InnerRect.Border = value;
        }

        public BaseColor BackgroundColor
        {
            get => BaseColor.Wrap(InnerRect.BackgroundColor);
            set => InnerRect.BackgroundColor = value?.Inner;
        }
    }

    public static class PageSize
    {
        public static readonly Rectangle A4 = new Rectangle(L.PageSize.A4);
    }

    public class Font
    {
        public const int NORMAL = L.Font.NORMAL;
        public const int BOLD = L.Font.BOLD;
        public const int ITALIC = L.Font.ITALIC;
        public const int UNDERLINE = L.Font.UNDERLINE;
        public const int BOLDITALIC = L.Font.BOLDITALIC;
        public const int STRIKETHRU = L.Font.STRIKETHRU;
        public const int UNDEFINED = L.Font.UNDEFINED;

        /// <summary>The standard (built-in) font families.</summary>
        public enum FontFamily
        {
            COURIER = L.Font.COURIER,
            HELVETICA = L.Font.HELVETICA,
            TIMES_ROMAN = L.Font.TIMES_ROMAN,
            SYMBOL = L.Font.SYMBOL,
            ZAPFDINGBATS = L.Font.ZAPFDINGBATS,
            UNDEFINED = L.Font.UNDEFINED,
        }

        internal readonly L.Font Inner;

        public Font() => Inner = new L.Font();
        public Font(Font other) => Inner = new L.Font(other.Inner);
        public Font(pdf.BaseFont bf) => Inner = new L.Font(bf.Inner);
        public Font(pdf.BaseFont bf, float size) => Inner = new L.Font(bf.Inner, size);
        public Font(pdf.BaseFont bf, float size, int style) => Inner = new L.Font(bf.Inner, size, style);
        public Font(pdf.BaseFont bf, float size, int style, BaseColor color) => Inner = new L.Font(bf.Inner, size, style, color?.Inner);
        public Font(FontFamily family) => Inner = new L.Font((int)family);
        public Font(FontFamily family, float size) => Inner = new L.Font((int)family, size);
        public Font(FontFamily family, float size, int style) => Inner = new L.Font((int)family, size, style);
        public Font(FontFamily family, float size, int style, BaseColor color) => Inner = new L.Font((int)family, size, style, color?.Inner);

        internal Font(L.Font inner) => Inner = inner;

        public float Size
        {
            get => Inner.Size;
            set => Inner.Size = value;
        }

        public int Style
        {
            get => Inner.Style;
            set => Inner.SetStyle(value);
        }

        public BaseColor Color
        {
            get => BaseColor.Wrap(Inner.Color);
            set => Inner.Color = value?.Inner;
        }

        /// <summary>
        /// Wraps anew on each read, so the result is never the same object as the BaseFont passed
        /// to the constructor.
        /// </summary>
        public pdf.BaseFont BaseFont => Inner.BaseFont == null ? null : new pdf.BaseFont(Inner.BaseFont);
    }

    public class Chunk : IElement
    {
        internal readonly L.Chunk Inner;

        public Chunk(string content) => Inner = new L.Chunk(content);
        public Chunk(string content, Font font) => Inner = new L.Chunk(content, font.Inner);

        L.IElement IElement.Inner => Inner;

        public string Content => Inner.Content;
    }

    public class Phrase : IElement
    {
        internal readonly L.Phrase Inner;

        public Phrase() : this(new L.Phrase()) { }
        public Phrase(string text) : this(new L.Phrase(text)) { }
        public Phrase(string text, Font font) : this(new L.Phrase(text, font.Inner)) { }
        public Phrase(Chunk chunk) : this(new L.Phrase(chunk.Inner)) { }
        public Phrase(float leading, string text, Font font) : this(new L.Phrase(leading, text, font.Inner)) { }

        internal Phrase(L.Phrase inner) => Inner = inner;

        L.IElement IElement.Inner => Inner;

        public Font Font
        {
            get => new Font(Inner.Font);
            set => Inner.Font = value?.Inner;
        }

        public float Leading
        {
            get => Inner.Leading;
            set => Inner.Leading = value;
        }

        public string Content => Inner.Content;

        public bool Add(IElement element) => Inner.Add(element.Inner);

        public bool Add(string text) => Inner.Add(new L.Chunk(text, Inner.Font));
    }

    public class Paragraph : Phrase
    {
        private L.Paragraph P => (L.Paragraph)Inner;

        public Paragraph() : base(new L.Paragraph()) { }
        public Paragraph(string text) : base(new L.Paragraph(text)) { }
        public Paragraph(string text, Font font) : base(new L.Paragraph(text, font.Inner)) { }
        public Paragraph(float leading, string text, Font font) : base(new L.Paragraph(leading, text, font.Inner)) { }
        public Paragraph(Phrase phrase) : base(new L.Paragraph(phrase.Inner)) { }
        public Paragraph(Chunk chunk) : base(new L.Paragraph(chunk.Inner)) { }

        public int Alignment
        {
            get => P.Alignment;
            set => P.Alignment = value;
        }

        public float IndentationLeft
        {
            get => P.IndentationLeft;
            set => P.IndentationLeft = value;
        }

        public float IndentationRight
        {
            get => P.IndentationRight;
            set => P.IndentationRight = value;
        }

        public float FirstLineIndent
        {
            get => P.FirstLineIndent;
            set => P.FirstLineIndent = value;
        }

        public float SpacingBefore
        {
            get => P.SpacingBefore;
            set => P.SpacingBefore = value;
        }

        public float SpacingAfter
        {
            get => P.SpacingAfter;
            set => P.SpacingAfter = value;
        }

        public float MultipliedLeading => P.MultipliedLeading;

        public void SetLeading(float fixedLeading, float multipliedLeading) => P.SetLeading(fixedLeading, multipliedLeading);
    }

    public class Anchor : Phrase
    {
        private L.Anchor A => (L.Anchor)Inner;

        public Anchor(Chunk chunk) : base(new L.Anchor(chunk.Inner)) { }
        public Anchor(string text, Font font) : base(new L.Anchor(text, font.Inner)) { }
        public Anchor(Phrase phrase) : base(new L.Anchor(phrase.Inner)) { }

        public string Name
        {
            get => A.Name;
            set => A.Name = value;
        }

        public string Reference
        {
            get => A.Reference;
            set => A.Reference = value;
        }
    }

    public class Chapter : IElement
    {
        internal readonly L.Chapter Inner;

        public Chapter(Paragraph title, int number) => Inner = new L.Chapter((L.Paragraph)title.Inner, number);
        public Chapter(string title, int number) => Inner = new L.Chapter(title, number);

        L.IElement IElement.Inner => Inner;

        public bool Add(IElement element) => Inner.Add(element.Inner);
    }

    public class Image : Rectangle, IElement
    {
        public const int ALIGN_LEFT = Element.ALIGN_LEFT;
        public const int ALIGN_CENTER = Element.ALIGN_CENTER;
        public const int ALIGN_RIGHT = Element.ALIGN_RIGHT;

        private L.Image I => (L.Image)InnerRect;

        private Image(L.Image inner) : base(inner) { }

        L.IElement IElement.Inner => I;

        public static Image GetInstance(string filename) => new Image(L.Image.GetInstance(filename));
        public static Image GetInstance(byte[] data) => new Image(L.Image.GetInstance(data));
        public static Image GetInstance(System.Drawing.Image image, System.Drawing.Imaging.ImageFormat format)
        {
            using (var ms = new System.IO.MemoryStream())
            {
                image.Save(ms, format);
                return GetInstance(ms.ToArray());
            }
        }

        public int Alignment
        {
            get => I.Alignment;
            set => I.Alignment = value;
        }

        public float ScaledWidth => I.ScaledWidth;
        public float ScaledHeight => I.ScaledHeight;

        public void ScaleToFit(float fitWidth, float fitHeight) => I.ScaleToFit(fitWidth, fitHeight);
        public void ScalePercent(float percent) => I.ScalePercent(percent);
        public void SetAbsolutePosition(float absoluteX, float absoluteY) => I.SetAbsolutePosition(absoluteX, absoluteY);
    }

    public class Document : IDisposable
    {
        internal readonly L.Document Inner;
        internal pdf.PdfWriter Writer;

        public Document() => Inner = new L.Document();
        public Document(Rectangle pageSize) => Inner = new L.Document(pageSize.InnerRect);
        public Document(Rectangle pageSize, float marginLeft, float marginRight, float marginTop, float marginBottom)
            => Inner = new L.Document(pageSize.InnerRect, marginLeft, marginRight, marginTop, marginBottom);

        /// <summary>
        /// Builds a new Rectangle over the document's page size on every read.
        /// </summary>
        public Rectangle PageSize => new Rectangle(Inner.PageSize);
        public int PageNumber => Inner.PageNumber;
        public float Left => Inner.Left;
        public float Right => Inner.Right;
        public float Top => Inner.Top;
        public float Bottom => Inner.Bottom;
        public float LeftMargin => Inner.LeftMargin;
        public float RightMargin => Inner.RightMargin;
        public float TopMargin => Inner.TopMargin;
        public float BottomMargin => Inner.BottomMargin;

        public bool IsOpen() => Inner.IsOpen();
        public void Open() => Inner.Open();
        public void Close() => Inner.Close();
        public bool NewPage() => Inner.NewPage();
        public bool Add(IElement element) => Inner.Add(element.Inner);

        public void Dispose()
        {
            if (Inner.IsOpen())
            {
                Inner.Close();
            }
        }
    }
}
