// Missing from the first commit: the library hides its messages behind this member. Nothing is
// decoded here; each message is a neutral text made from its number alone.
using System.Globalization;

namespace MessageSource
{
    internal static class Messages
    {
        internal static string It4T2pZ3iQ(int id)
        {
            return "#" + id.ToString(CultureInfo.InvariantCulture);
        }
    }
}
