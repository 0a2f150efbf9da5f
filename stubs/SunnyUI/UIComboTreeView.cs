// Stand-in for SunnyUI's UIComboTreeView (Sunny.UI, not served by the package registry): a box
// that drops down a tree (with check boxes when CheckBoxes is set). When the drop-down closes the
// box shows the checked (or the selected) nodes and raises NodesSelected with the tree's nodes.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Sunny.UI
{
    public class UIComboTreeView : Control
    {
        public delegate void OnNodesSelected(object sender, TreeNodeCollection nodes);

        /// <summary>Raised when the drop-down closes, with all nodes of the tree.</summary>
        public event OnNodesSelected NodesSelected;

        private readonly TextBox box = new TextBox { ReadOnly = true, BorderStyle = BorderStyle.FixedSingle, Dock = DockStyle.Fill };
        private readonly Button arrow = new Button { Text = "v", Dock = DockStyle.Right, Width = 22, FlatStyle = FlatStyle.Flat };
        private readonly TreeView tree = new TreeView { Dock = DockStyle.Fill, BorderStyle = BorderStyle.None };
        private readonly ToolStripDropDown dropDown = new ToolStripDropDown { Padding = Padding.Empty, AutoSize = false };

        public UIComboTreeView()
        {
            Controls.Add(box);
            Controls.Add(arrow);
            Height = 25;
            var host = new ToolStripControlHost(tree) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = false };
            dropDown.Items.Add(host);
            dropDown.Closed += (s, e) => OnDropDownClosed();
            arrow.Click += (s, e) => ShowDropDown();
            box.Click += (s, e) => ShowDropDown();
            tree.NodeMouseDoubleClick += (s, e) => { if (!CheckBoxes) dropDown.Close(); };
        }

        public TreeNodeCollection Nodes => tree.Nodes;

        public bool CheckBoxes
        {
            get => tree.CheckBoxes;
            set => tree.CheckBoxes = value;
        }

        /// <summary>
        /// In this stub, DropDownStyle, RectColor, TextAlignment, Watermark and ZoomScaleRect are
        /// only stored and never used. SunnyUI applies them to the look and behaviour of the box.
        /// </summary>
        public UIDropDownStyle DropDownStyle { get; set; }

        public Color FillColor
        {
            get => box.BackColor;
            set => box.BackColor = value;
        }

        public Color RectColor { get; set; }

        public ContentAlignment TextAlignment { get; set; }

        public string Watermark { get; set; }

        public Rectangle ZoomScaleRect { get; set; }

        public override string Text
        {
            get => box.Text;
            set => box.Text = value;
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            box.Font = Font;
            tree.Font = Font;
        }

        private void ShowDropDown()
        {
            var host = (ToolStripControlHost)dropDown.Items[0];
            host.Size = new Size(Math.Max(Width, 150), 220);
            dropDown.Size = host.Size;
            dropDown.Show(this, new Point(0, Height));
        }

        private void OnDropDownClosed()
        {
            var names = new List<string>();
            if (CheckBoxes)
            {
                Collect(tree.Nodes, names);
            }
            else if (tree.SelectedNode != null)
            {
                names.Add(tree.SelectedNode.Text);
            }
            box.Text = string.Join("; ", names);
            NodesSelected?.Invoke(this, tree.Nodes);
        }

        private static void Collect(TreeNodeCollection nodes, List<string> names)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Checked)
                {
                    names.Add(node.Text);
                }
                Collect(node.Nodes, names);
            }
        }
    }
}
