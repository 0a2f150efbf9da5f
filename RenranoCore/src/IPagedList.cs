using System.Collections.Generic;

namespace Renrano.Core
{
    /// <summary>
    /// Defines a paged list. 
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IPagedList<T>
    {
        /// <summary>
        /// Returns the index of items.
        /// </summary>
        int IndexFrom { get; }

        /// <summary>
        /// Returns the index of current page.
        /// </summary>
        int PageIndex { get; }

        /// <summary>
        /// Returns the size of items each page.
        /// </summary>
        int PageSize { get; }

        /// <summary>
        /// Returns the number of total items.
        /// </summary>
        int TotalCount { get; }

        /// <summary>
        /// Returns the number of total pages.
        /// </summary>
        int TotalPages { get; }

        /// <summary>
        /// Returns the items on current page.
        /// </summary>
        IList<T> Items { get; }

        /// <summary>
        /// Returns if the current page has previous page.
        /// </summary>
        bool HasPreviousPage { get; }

        /// <summary>
        /// Returns if the current page has next page.
        /// </summary>
        bool HasNextPage { get; }
    }
}
