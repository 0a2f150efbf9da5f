// Properties.Resources: the images the main window shows (its logo and the network picture), blank
// placeholders; the first commit holds neither the images nor their resource file.
using System.Drawing;

namespace Renrano.ThirdPartAssistantProcess.Properties
{
    internal static class Resources
    {
        internal static Bitmap 网络 => new Bitmap(16, 16);

        internal static Bitmap RenranoLogo => new Bitmap(106, 21);
    }
}
