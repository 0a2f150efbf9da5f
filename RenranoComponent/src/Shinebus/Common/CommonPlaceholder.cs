/*
 * An empty internal class with no members in Shinebus.Common.
 */
namespace Renrano.Shinebus.Common
{
    class CommonPlaceholder
    {
    }
}
