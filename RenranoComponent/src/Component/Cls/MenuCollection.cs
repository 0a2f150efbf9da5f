/*
 * Holds a list of top-level menu items and adds items either at the top level or under an existing
 * top-level parent.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Renrano.Component.Cls
{
    public class MenuCollection
    {
        public List<UniformMenuItem> Items { get; set; }

        public MenuCollection()
        {
            Items = new List<UniformMenuItem>();
        }

        /// <summary>
        /// 添加菜单项
        /// </summary>
        /// <param name="item">菜单项</param>
        public void AddMenuItem(UniformMenuItem item)
        {
            Items.Add(item);
        }

        /// <summary>
        /// 添加子菜单
        /// </summary>
        /// <param name="parentIndex">父菜单索引</param>
        /// <param name="subItem">子菜单项</param>
        public void AddSubMenuItem(int parentIndex, UniformMenuItem subItem)
        {
            // Only top-level items are searched and the first with that PageIndex wins; with no
            // match the sub item is silently dropped.
            var parentMenu = Items.FirstOrDefault(o => o.PageIndex == parentIndex);
            parentMenu?.SubItems.Add(subItem);
        }
    }
}
