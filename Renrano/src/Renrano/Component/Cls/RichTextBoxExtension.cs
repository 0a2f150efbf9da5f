// RichTextBoxExtension: appends a line to a rich text box in a colour (and font), as the screens' logs do.
// Missing from the first commit; written from its callers (UC_AutoProcess, UC_UpdateProcess, the AutoCal logs).
using System.Drawing;
using System.Windows.Forms;

namespace Renrano.Component.Cls
{
    public static class RichTextBoxExtension
    {
        /// <summary>
        /// Appends text in the colour (and font, when given) and scrolls to it; addNewLine ends it with a line break.
        /// </summary>
        public static void AppendTextColorFont(this RichTextBox rtBox, string text, Color color, Font font = null, bool addNewLine = true)
        {
            if (rtBox == null || rtBox.IsDisposed)
                return;
            if (addNewLine)
                text += System.Environment.NewLine;
            rtBox.SelectionStart = rtBox.TextLength;
            rtBox.SelectionLength = 0;
            rtBox.SelectionColor = color;
            if (font != null)
                rtBox.SelectionFont = font;
            rtBox.AppendText(text);
            rtBox.SelectionColor = rtBox.ForeColor;
            rtBox.ScrollToCaret();
        }

    }
}
