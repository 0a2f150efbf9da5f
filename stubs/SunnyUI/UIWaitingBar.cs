// Stand-in for SunnyUI's UIWaitingBar (Sunny.UI, not served by the package registry): a running
// "busy" bar, here the Windows Forms progress bar in marquee style.
using System.Windows.Forms;

namespace Sunny.UI
{
    public class UIWaitingBar : ProgressBar
    {
        public UIWaitingBar()
        {
            Style = ProgressBarStyle.Marquee;
            MarqueeAnimationSpeed = 30;
        }
    }
}
