// Stand-in for SunnyUI's UIPage (Sunny.UI, not served by the package registry): a page that is
// hosted inside another window. As in SunnyUI it is a Form; the host sets TopLevel = false.
using System.Windows.Forms;

namespace Sunny.UI
{
    public class UIPage : Form
    {
    }
}
