using System.Collections.Generic;

namespace Renrano.Component.Cls
{
    /// <summary>
    /// 统一侧边菜单对象（Item）
    /// </summary>
    public class UniformMenuItem
    {
        /// <summary>
        /// 菜单显示内容
        /// </summary>
        public string Text { get; set; }
        /// <summary>
        /// 菜单跳转页面索引
        /// </summary>
        public int PageIndex { get; set; }
        /// <summary>
        /// 菜单层级父元素索引
        /// </summary>
        public int ParentIndex { get; set; }
        /// <summary>
        /// 子元素列表
        /// </summary>
        public List<UniformMenuItem> SubItems { get; set; }
        /// <summary>
        /// SubItems starts empty and never null; ParentIndex stays 0 until set.
        /// </summary>
        public UniformMenuItem(string text, int pageIndex)
        {
            Text = text;
            PageIndex = pageIndex;
            SubItems = new List<UniformMenuItem>();
        }
    }
}
