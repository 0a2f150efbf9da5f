/*
 * Searches a menu tree depth-first for an item by case-insensitive text or by page index. Each
 * item is tested before its children, and its whole subtree is searched before the next sibling,
 * so the first hit in that order is returned even if later items match too. A miss yields null, or
 * a pair of nulls for the text search.
 */
using System;
using System.Collections.Generic;

namespace Renrano.Component.Cls
{
    public static class MenuFinderHelper
    {
        /// <summary>
        /// Example: top-level A holds B, which holds C; searching "c" tests A, then B, then C and
        /// returns C's PageIndex with C itself.
        /// </summary>
        public static (int? PageIndex, UniformMenuItem FoundItem) FindPageIndexByText(MenuCollection menuCollection, string text)
        {
            foreach (var mainMenuItem in menuCollection.Items)
            {
                if (mainMenuItem.Text.Equals(text, StringComparison.OrdinalIgnoreCase))
                {
                    return (mainMenuItem.PageIndex, mainMenuItem);
                }
                // Recursion covers every depth; the result is used only when it carries a page
                // index.
                var (subIndex, foundSubItem) = FindSubMenuPageIndex(mainMenuItem.SubItems, text);
                if (subIndex.HasValue)
                {
                    return (subIndex, foundSubItem);
                }
            }
            return (null, null);
        }

        private static (int? PageIndex, UniformMenuItem FoundItem) FindSubMenuPageIndex(List<UniformMenuItem> subItems, string text)
        {
            foreach (var subMenuItem in subItems)
            {
                if (subMenuItem.Text.Equals(text, StringComparison.OrdinalIgnoreCase))
                {
                    return (subMenuItem.PageIndex, subMenuItem);
                }
                var (nestedSubIndex, nestedFoundSubItem) = FindSubMenuPageIndex(subMenuItem.SubItems, text);
                if (nestedSubIndex.HasValue)
                {
                    return (nestedSubIndex, nestedFoundSubItem);
                }
            }
            return (null, null);
        }

        /// <summary>
        /// With duplicate page indexes, the item earliest in depth-first order is returned, e.g. a
        /// nested item before a later top-level one.
        /// </summary>
        public static UniformMenuItem FindItemByIndex(MenuCollection menuCollection, int index)
        {
            foreach (var mainMenuItem in menuCollection.Items)
            {
                if (mainMenuItem.PageIndex == index)
                {
                    return mainMenuItem;
                }
                var foundItem = FindSubMenuItemByIndex(mainMenuItem.SubItems, index);
                if (foundItem != null)
                {
                    return foundItem;
                }
            }
            return null;
        }

        private static UniformMenuItem FindSubMenuItemByIndex(List<UniformMenuItem> subItems, int index)
        {
            foreach (var subMenuItem in subItems)
            {
                if (subMenuItem.PageIndex == index)
                {
                    return subMenuItem;
                }
                var foundSubItem = FindSubMenuItemByIndex(subMenuItem.SubItems, index);
                if (foundSubItem != null)
                {
                    return foundSubItem;
                }
            }
            return null;
        }
    }
}
