// Stand-in for SunnyUI's UIButton (Sunny.UI, not served by the package registry): a plain
// Windows Forms button that draws its own face and text, with the SunnyUI properties the project sets.
using System.Drawing;
using System.Windows.Forms;

namespace Sunny.UI
{
    public class UIButton : Button
    {
        /// <summary>Font of the button's tip text; kept, the stand-in shows no tips.</summary>
        public Font TipsFont { get; set; }

        /// <summary>Designer scaling rectangle; kept only.</summary>
        public Rectangle ZoomScaleRect { get; set; }

        private bool pressed;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            pressed = e.Button == MouseButtons.Left;
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            pressed = false;
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Draws its own face, as SunnyUI's button does: the text centred on one line however low the
        /// button is (a Windows Forms button on Mono leaves out a line that is taller than its face).
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor.A == 255 ? BackColor : SystemColors.Control);
            ControlPaint.DrawButton(e.Graphics, ClientRectangle, pressed ? ButtonState.Pushed : ButtonState.Normal);
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, Enabled ? ForeColor : SystemColors.GrayText,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.NoClipping);
        }
    }
}
