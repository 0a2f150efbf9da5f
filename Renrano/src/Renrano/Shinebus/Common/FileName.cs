/*
 * Declares an empty class with only a parameterless constructor.
 */
using Renrano.DuiHelpers;

namespace Renrano.Shinebus.Common
{
    public class FileName
    {
        public FileName()
        {
        }
    }
}
