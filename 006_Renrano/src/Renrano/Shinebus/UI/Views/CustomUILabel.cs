// Gap: a label showing one property of a data object (kept current through data binding when the
// object raises PropertyChanged), with another property as its tooltip.
using System.Windows.Forms;

namespace ShineBus.UI
{
    public class CustomUILabel : Label
    {
        private readonly ToolTip toolTip = new ToolTip();

        public object DataSource { get; }

        public CustomUILabel(object dataSource, string textMember, string tipMember)
        {
            DataSource = dataSource;
            AutoSize = false;
            Dock = DockStyle.Fill;
            TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            if (dataSource == null)
                return;
            if (dataSource.GetType().GetProperty(textMember) != null)
                DataBindings.Add("Text", dataSource, textMember, true, DataSourceUpdateMode.Never);
            var tip = dataSource.GetType().GetProperty(tipMember)?.GetValue(dataSource)?.ToString();
            if (!string.IsNullOrEmpty(tip))
                toolTip.SetToolTip(this, tip);
        }
    }
}
