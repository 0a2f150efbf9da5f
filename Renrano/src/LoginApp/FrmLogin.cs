// FrmLogin: the login the main window asks for at its start. Missing from the first commit; written from its
// callers (MainForm.initlalPanelUI, the views that read FrmLogin.CurrentUser). The accounts are 007's
// (Renrano.SQLite.HelperDB: User, Admin, Super); the role the views read as a UsersType
// (Enum.TryParse(FrmLogin.CurrentUser, ...)) is the one chosen in the login's role list, else the account's name.
using System;
using System.Drawing;
using System.Windows.Forms;
using Renrano.Core.DataModel;
using Renrano.SQLite;

namespace LoginApp
{
    public class FrmLogin : Form
    {
        /// <summary>The signed-in account's name (its role); null until a login succeeds.</summary>
        public static string CurrentUser { get; private set; }

        /// <summary>A login already succeeded in this run.</summary>
        public bool isValidLogin { get { return CurrentUser != null; } }

        internal readonly TextBox txtName = new TextBox();
        internal readonly TextBox txtPassword = new TextBox { UseSystemPasswordChar = true };
        internal readonly Label lblMessage = new Label { AutoSize = true, ForeColor = Color.Red };
        internal readonly ComboBox cbRole = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };

        public FrmLogin()
        {
            Text = "Login";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(320, 190);
            TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(10) };
            table.Controls.Add(new Label { Text = "User", AutoSize = true }, 0, 1);
            table.Controls.Add(txtName, 1, 1);
            table.Controls.Add(new Label { Text = "Password", AutoSize = true }, 0, 2);
            table.Controls.Add(txtPassword, 1, 2);
            table.Controls.Add(new Label { Text = "Role", AutoSize = true }, 0, 3);
            cbRole.Items.Add(string.Empty);
            cbRole.Items.AddRange(Enum.GetNames(typeof(Renrano.Core.UsersType)));
            table.Controls.Add(cbRole, 1, 3);
            table.Controls.Add(lblMessage, 1, 4);
            Button btnOK = new Button { Name = "btnOK", Text = "OK" };
            Button btnCancel = new Button { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
            btnOK.Click += (s, e) =>
            {
                string message;
                if (Login(txtName.Text, txtPassword.Text, cbRole.Text, out message))
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
                else
                {
                    lblMessage.Text = message;
                }
            };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnOK);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            Controls.Add(table);
            Controls.Add(buttons);
        }

        /// <summary>
        /// Checks name and password against the accounts; on success CurrentUser is the role chosen
        /// (a UsersType name), or the account's name when none is.
        /// </summary>
        public static bool Login(string name, string password, string role, out string message)
        {
            BaseResponse response = HelperDB.LoginUser(name, password);
            User user = response.Result as User;
            if (!response.ISuccess || user == null)
            {
                message = response.Message;
                return false;
            }
            message = string.Empty;
            CurrentUser = string.IsNullOrEmpty(role) ? user.Name : role;
            return true;
        }
    }
}
