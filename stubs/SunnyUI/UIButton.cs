// Stand-in for SunnyUI's UIButton (Sunny.UI, not served by the package registry): a plain
// Windows Forms button with the SunnyUI properties the project sets.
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
    }
}
