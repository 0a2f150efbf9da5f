// Stand-in for SunnyUI's UINavMenu and NavMenuItem (Sunny.UI, not served by the package
// registry): a navigation menu on the Windows Forms tree view. A click on a node raises
// MenuItemClick (a node with children also opens or closes); the node is drawn in the menu's
// colours and font when the caller asks for owner drawing (a node's own font is not used).
using System.Drawing;
using System.Windows.Forms;

namespace Sunny.UI
{
    /// <summary>The menu item a node stands for; the project's nodes carry none.</summary>
    public class NavMenuItem
    {
    }

    public class UINavMenu : TreeView
    {
        public delegate void OnMenuItemClick(TreeNode node, NavMenuItem item, int pageIndex);

        /// <summary>Raised when the user picks a node with the mouse or the keyboard.</summary>
        public event OnMenuItemClick MenuItemClick;

        public Color FillColor { get; set; } = Color.FromArgb(56, 56, 56);
        public Color HoverColor { get; set; } = Color.FromArgb(76, 76, 76);
        public Color SecondBackColor { get; set; } = Color.FromArgb(66, 66, 66);
        public Color SelectedColor { get; set; } = Color.FromArgb(36, 36, 36);
        public Color SelectedColor2 { get; set; } = Color.FromArgb(36, 36, 36);
        public Color SelectedForeColor { get; set; } = Color.FromArgb(80, 160, 255);
        public Color SelectedHighColor { get; set; } = Color.FromArgb(80, 160, 255);
        public Color ScrollBarColor { get; set; }
        public Color ScrollBarHoverColor { get; set; }
        public Color ScrollBarPressColor { get; set; }
        public Color ScrollFillColor { get; set; }
        public int ScrollBarWidth { get; set; }
        public UIMenuStyle MenuStyle { get; set; }
        public UIStyle Style { get; set; }
        public Font TipsFont { get; set; }
        public Rectangle ZoomScaleRect { get; set; }

        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            base.OnNodeMouseClick(e);
            if (e.Button != MouseButtons.Left || e.Node == null)
            {
                return;
            }
            SelectedNode = e.Node;
            if (e.Node.Nodes.Count > 0)
            {
                e.Node.Toggle();
            }
            MenuItemClick?.Invoke(e.Node, e.Node.Tag as NavMenuItem, 0);
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            if (e.Action == TreeViewAction.ByKeyboard && e.Node != null)
            {
                MenuItemClick?.Invoke(e.Node, e.Node.Tag as NavMenuItem, 0);
            }
        }

        protected override void OnDrawNode(DrawTreeNodeEventArgs e)
        {
            if (DrawMode == TreeViewDrawMode.Normal || e.Node == null || e.Bounds.IsEmpty)
            {
                e.DrawDefault = true;
                base.OnDrawNode(e);
                return;
            }
            bool selected = e.Node == SelectedNode;
            Color back = selected ? SelectedColor : e.Node.Level > 0 ? SecondBackColor : FillColor;
            Color fore = selected ? SelectedForeColor : ForeColor;
            var row = new Rectangle(0, e.Bounds.Y, Width, e.Bounds.Height);
            using (var brush = new SolidBrush(back))
            {
                e.Graphics.FillRectangle(brush, row);
            }
            if (selected)
            {
                using (var brush = new SolidBrush(SelectedHighColor))
                {
                    e.Graphics.FillRectangle(brush, 0, row.Y, 4, row.Height);
                }
            }
            int x = 10 + e.Node.Level * Indent;
            if (e.Node.Nodes.Count > 0)
            {
                TextRenderer.DrawText(e.Graphics, e.Node.IsExpanded ? "-" : "+", Font, new Rectangle(x, row.Y, 12, row.Height), fore,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
            }
            TextRenderer.DrawText(e.Graphics, e.Node.Text, Font, new Rectangle(x + 14, row.Y, Width - x - 14, row.Height), fore,
                TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            base.OnDrawNode(e);
        }
    }
}
