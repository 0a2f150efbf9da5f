// Stand-in for SunnyUI's UISymbolLabel (Sunny.UI, not served by the package registry): a label
// that shows a symbol before its text. SunnyUI draws the symbol from an icon font, which is not
// here; the stand-in draws a dot in SymbolColor when a symbol is set.
using System.Drawing;
using System.Windows.Forms;

namespace Sunny.UI
{
    public class UISymbolLabel : Label
    {
        private int symbol;

        /// <summary>Icon-font code of the symbol; 0 shows none.</summary>
        public int Symbol
        {
            get => symbol;
            set
            {
                symbol = value;
                Padding = new Padding(value != 0 ? Font.Height + 2 : 0, Padding.Top, Padding.Right, Padding.Bottom);
                Invalidate();
            }
        }

        public Color SymbolColor { get; set; } = Color.Black;

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (symbol != 0)
            {
                int d = Font.Height * 2 / 3;
                using (var brush = new SolidBrush(SymbolColor))
                {
                    e.Graphics.FillEllipse(brush, 1, (Height - d) / 2, d, d);
                }
            }
        }
    }
}
