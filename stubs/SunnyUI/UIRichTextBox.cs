// Stand-in for SunnyUI's UIRichTextBox (Sunny.UI, not served by the package registry): the plain
// Windows Forms rich text box; the project uses only RichTextBox members on it.
using System.Windows.Forms;

namespace Sunny.UI
{
    public class UIRichTextBox : RichTextBox
    {
    }
}
