// Added: the one-line input dialog the views call. ShowInputBox fills in a default text;
// ShowInputTipBox runs a check on the text (it returns a message to show, or null when the text
// is good) before it closes with OK.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Renrano.Component.Frm
{
    public class FrmInputBox : FrmBase
    {
        readonly TextBox txt_Input = new TextBox();
        readonly Label lbl_Tip = new Label();
        readonly Func<string, string> check;

        public string InputText => txt_Input.Text;

        public FrmInputBox(string title, string text, Func<string, string> check)
        {
            this.check = check;
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(360, 120);

            Label lbl_Title = new Label { Text = title, Location = new Point(12, 12), AutoSize = true };
            txt_Input.Name = "txt_Input";
            txt_Input.Text = text;
            txt_Input.SetBounds(12, 34, 336, 24);
            lbl_Tip.ForeColor = Color.Red;
            lbl_Tip.SetBounds(12, 62, 336, 18);
            Button btn_OK = new Button { Name = "btn_OK", Text = "OK", Location = new Point(192, 86) };
            Button btn_Cancel = new Button { Name = "btn_Cancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(273, 86) };
            btn_OK.Click += Btn_OK_Click;
            AcceptButton = btn_OK;
            CancelButton = btn_Cancel;
            Controls.AddRange(new Control[] { lbl_Title, txt_Input, lbl_Tip, btn_OK, btn_Cancel });
        }

        /// <summary>
        /// Closes with OK when the check (if any) passes, else shows the check's message.
        /// </summary>
        public bool Confirm()
        {
            string tip = check?.Invoke(txt_Input.Text);
            lbl_Tip.Text = tip ?? string.Empty;
            if (tip != null) return false;
            DialogResult = DialogResult.OK;
            return true;
        }

        private void Btn_OK_Click(object sender, EventArgs e)
        {
            Confirm();
        }

        static bool Show(string title, ref string value, string text, Func<string, string> check)
        {
            using (FrmInputBox frm = new FrmInputBox(title, text, check))
            {
                if (frm.ShowDialog() != DialogResult.OK) return false;
                value = frm.InputText;
                return true;
            }
        }

        public static bool ShowInputBox(string title, ref string value, string defaultValue = null)
        {
            return Show(title, ref value, defaultValue ?? value, null);
        }

        public static bool ShowInputTipBox(string title, ref string value, Func<string, string> check)
        {
            return Show(title, ref value, value, check);
        }
    }
}
