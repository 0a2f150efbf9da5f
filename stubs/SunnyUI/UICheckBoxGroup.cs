// Stand-in for the SunnyUI check box groups the project uses (Sunny.UI, not served by the package
// registry): a titled panel that shows one check box for each item, laid out in ColumnCount
// columns of ItemSize, and reports which are checked.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Sunny.UI
{
    public class UICheckBoxCustomGroup : Panel
    {
        private readonly List<CheckBox> boxes = new List<CheckBox>();
        private int columnCount = 1;
        private Size itemSize = new Size(150, 35);
        private string text = string.Empty;

        public UICheckBoxCustomGroup()
        {
            Items = new ItemCollection(this);
            AutoScroll = true;
        }

        /// <summary>The items; each is shown as a check box with its ToString().</summary>
        public ItemCollection Items { get; }

        public int ColumnCount
        {
            get => columnCount;
            set { columnCount = Math.Max(1, value); LayoutBoxes(); }
        }

        public Size ItemSize
        {
            get => itemSize;
            set { itemSize = value; LayoutBoxes(); }
        }

        /// <summary>Indexes of the checked items, in order.</summary>
        public List<int> SelectedIndexes
        {
            get => boxes.Select((b, i) => b.Checked ? i : -1).Where(i => i >= 0).ToList();
            set
            {
                for (int i = 0; i < boxes.Count; i++)
                {
                    boxes[i].Checked = value != null && value.Contains(i);
                }
            }
        }

        public override string Text
        {
            get => text;
            set { text = value ?? string.Empty; Invalidate(); }
        }

        public Color FillColor { get; set; }
        public Color FillColor2 { get; set; }
        public Color RectColor { get; set; }
        public int Radius { get; set; }
        public UIStyle Style { get; set; }
        public ContentAlignment TextAlignment { get; set; } = ContentAlignment.MiddleLeft;
        public Rectangle ZoomScaleRect { get; set; }

        public void SelectAll() => boxes.ForEach(b => b.Checked = true);

        public void UnSelectAll() => boxes.ForEach(b => b.Checked = false);

        public void ReverseSelected() => boxes.ForEach(b => b.Checked = !b.Checked);

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var title = new Rectangle(0, 0, Width, Math.Max(Padding.Top, Font.Height + 8));
            var flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis
                | (TextAlignment == ContentAlignment.MiddleCenter || TextAlignment == ContentAlignment.TopCenter ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left);
            TextRenderer.DrawText(e.Graphics, text, Font, title, ForeColor, flags);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            LayoutBoxes();
        }

        private void AddItem(object item)
        {
            var box = new CheckBox { Text = ItemText(item), Tag = item, AutoEllipsis = true, ForeColor = SystemColors.ControlText, Font = new Font(Font, FontStyle.Regular) };
            ItemAdded(box, item);
            boxes.Add(box);
            Controls.Add(box);
            LayoutBoxes();
        }

        /// <summary>The text of an item's check box.</summary>
        protected virtual string ItemText(object item) => item?.ToString() ?? string.Empty;

        /// <summary>Called with each item's check box before it is placed.</summary>
        protected virtual void ItemAdded(CheckBox box, object item)
        {
        }

        private void ClearItems()
        {
            boxes.ForEach(b => { Controls.Remove(b); b.Dispose(); });
            boxes.Clear();
        }

        private void LayoutBoxes()
        {
            int top = Math.Max(Padding.Top, Font.Height + 8);
            for (int i = 0; i < boxes.Count; i++)
            {
                boxes[i].Bounds = new Rectangle(Padding.Left + 4 + (i % columnCount) * itemSize.Width,
                    top + (i / columnCount) * itemSize.Height, itemSize.Width - 4, itemSize.Height);
            }
        }

        /// <summary>The items of a group.</summary>
        public class ItemCollection
        {
            private readonly UICheckBoxCustomGroup owner;
            private readonly List<object> items = new List<object>();

            internal ItemCollection(UICheckBoxCustomGroup owner) => this.owner = owner;

            public int Count => items.Count;

            public object this[int index] => items[index];

            public void Add(object item)
            {
                items.Add(item);
                owner.AddItem(item);
            }

            public void AddRange(object[] range)
            {
                foreach (var item in range)
                {
                    Add(item);
                }
            }

            public void Clear()
            {
                items.Clear();
                owner.ClearItems();
            }
        }
    }

    /// <summary>The group the safety-parameter screens use: each item (a parameter with Name, EnTitle,
    /// Unit and Value) is a check box titled with its name (EnTitle when CurrentLanguage is "EN") and
    /// unit, holding a text box bound to its Value, so a read shows the value and a typed one is written.</summary>
    public class UICheckBoxWithTextboxGroup : UICheckBoxCustomGroup
    {
        public string CurrentLanguage { get; set; }

        private static string Property(object item, string name) => item?.GetType().GetProperty(name)?.GetValue(item) as string;

        protected override string ItemText(object item)
        {
            string name = CurrentLanguage == "EN" ? Property(item, "EnTitle") : null;
            if (string.IsNullOrEmpty(name)) name = Property(item, "Name");
            if (name == null) return base.ItemText(item);
            string unit = Property(item, "Unit");
            return string.IsNullOrEmpty(unit) ? name : name + " (" + unit + ")";
        }

        protected override void ItemAdded(CheckBox box, object item)
        {
            if (item?.GetType().GetProperty("Value") == null) return;
            var value = new TextBox { Dock = DockStyle.Right, Width = 110, Font = new Font(Font, FontStyle.Regular) };
            value.DataBindings.Add("Text", item, "Value", false, DataSourceUpdateMode.OnPropertyChanged);
            // Mono's binding reads the value only once: follow the item's change notifications.
            if (item is System.ComponentModel.INotifyPropertyChanged notify)
                notify.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName != "Value" || !value.IsHandleCreated) return;
                    Action read = () => value.DataBindings[0].ReadValue();
                    if (value.InvokeRequired) value.BeginInvoke(read); else read();
                };
            box.Controls.Add(value);
        }
    }
}
