using System.ComponentModel;

namespace Brilerel.Base
{
    /// <summary>
    /// A list that grids bind to: rows added or removed show at once.
    /// </summary>
    public class BindingCollection<T> : BindingList<T>
    {
    }
}
