// Added: the component's images (Renrano.Component.Properties.Resources). The original images are
// not in the tree; these are blank placeholders of the toolbar size.
using System.Drawing;

namespace Renrano.Component.Properties
{
    internal static class Resources
    {
        static Bitmap Blank()
        {
            return new Bitmap(20, 20);
        }

        internal static Bitmap angle_up => Blank();

        internal static Bitmap chevron_down => Blank();
    }
}
