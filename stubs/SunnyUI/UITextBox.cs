// Stand-in for SunnyUI's UITextBox (Sunny.UI, not served by the package registry): a plain
// Windows Forms text box that, set to Integer or Double, takes only the keys such a number needs.
using System.Globalization;
using System.Windows.Forms;

namespace Sunny.UI
{
    public class UITextBox : TextBox
    {
        /// <summary>What the box accepts.</summary>
        public enum UIEditType
        {
            String,
            Integer,
            Double,
        }

        public UIEditType Type { get; set; } = UIEditType.String;

        /// <summary>Whether an empty text is allowed; kept for the caller.</summary>
        public bool CanEmpty { get; set; }

        /// <summary>Hint shown while the box is empty; kept, not drawn.</summary>
        public string Watermark { get; set; }

        public UIStyle Style { get; set; }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (Type != UIEditType.String && !char.IsControl(e.KeyChar))
            {
                char c = e.KeyChar;
                string sep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                bool ok = char.IsDigit(c) || (c == '-' && SelectionStart == 0 && !Text.Contains("-"))
                    || (Type == UIEditType.Double && sep.IndexOf(c) >= 0 && !Text.Contains(sep));
                if (!ok)
                {
                    e.Handled = true;
                }
            }
            base.OnKeyPress(e);
        }
    }
}
