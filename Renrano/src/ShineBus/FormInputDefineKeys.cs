// FormInputDefineKeys: the update authorisation dialog (defineUpdate). The operator gives a name and the key
// numbers; the check callback runs the external authorisation program and its output is shown and logged.
// Missing from the first commit; written from its caller. It grants nothing itself.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ShineBus
{
    public class FormInputDefineKeys : Form
    {
        private readonly Func<string, List<int>, string> check;
        private readonly Action<string, string> log;
        internal readonly TextBox txtName = new TextBox();
        internal readonly TextBox txtKeys = new TextBox();
        internal readonly TextBox txtResult = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Height = 80 };

        public FormInputDefineKeys(Func<string, List<int>, string> check, Action<string, string> log)
        {
            this.check = check;
            this.log = log;
            Text = "Update authorisation";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(380, 230);
            TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(8) };
            table.Controls.Add(new Label { Text = "Name", AutoSize = true }, 0, 0);
            table.Controls.Add(txtName, 1, 0);
            table.Controls.Add(new Label { Text = "Keys", AutoSize = true }, 0, 1);
            table.Controls.Add(txtKeys, 1, 1);
            table.Controls.Add(txtResult, 1, 2);
            txtName.Width = txtKeys.Width = txtResult.Width = 260;
            Button btnCheck = new Button { Text = "OK" };
            btnCheck.Click += (s, e) => RunCheck();
            Button btnClose = new Button { Text = "Close", DialogResult = DialogResult.Cancel };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(btnClose);
            buttons.Controls.Add(btnCheck);
            Controls.Add(table);
            Controls.Add(buttons);
            FormClosed += (s, e) => this.log?.Invoke(txtName.Text, string.Empty);
        }

        /// <summary>The key numbers as typed (separated by commas or spaces); other text is skipped.</summary>
        internal static List<int> ParseKeys(string text)
        {
            List<int> keys = new List<int>();
            foreach (string part in text.Split(new[] { ',', ' ', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int key;
                if (int.TryParse(part, out key)) keys.Add(key);
            }
            return keys;
        }

        private void RunCheck()
        {
            string result;
            try
            {
                result = check?.Invoke(txtName.Text, ParseKeys(txtKeys.Text)) ?? string.Empty;
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            txtResult.Text = result;
        }
    }
}
