// A label showing one data object as "<name>: <value>" (the two property names given), as the
// data cells of ShinebusHelperMainUI's tables (Name, Value) and UC_ElectricInfoMainForm's system
// information (Name or PraName, Remark) use it. The decoders write the value into the data model's
// fields without change notification, so the label re-reads the object every half second.
using System.Windows.Forms;

namespace ShineBus.UI
{
    public class CustomUILabel : Label
    {
        private readonly Timer refreshTimer = new Timer { Interval = 500 };
        private readonly string textMember;
        private readonly string valueMember;

        public object DataSource { get; }

        public CustomUILabel(object dataSource, string textMember, string valueMember)
        {
            DataSource = dataSource;
            this.textMember = textMember;
            this.valueMember = valueMember;
            AutoSize = false;
            Dock = DockStyle.Fill;
            TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            RefreshText();
            refreshTimer.Tick += (s, e) => RefreshText();
            refreshTimer.Start();
        }

        private string Read(string member) => DataSource?.GetType().GetProperty(member)?.GetValue(DataSource)?.ToString() ?? "";

        private void RefreshText()
        {
            string text = Read(textMember).TrimEnd(':', '：') + ": " + Read(valueMember);
            if (Text != text)
                Text = text;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                refreshTimer.Dispose();
            base.Dispose(disposing);
        }
    }
}
