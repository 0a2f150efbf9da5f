// FrmLogin: the login the main window asks for at its start. Missing from the first commit; written from its
// callers (MainForm.initlalPanelUI, the views that read FrmLogin.CurrentUser). The accounts are 007's
// (Renrano.SQLite.HelperDB: User, Admin, Super with their levels); the role taken is one of UsersType.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Renrano.Core;
using Renrano.Core.DataModel;
using Renrano.SQLite;

namespace LoginApp
{
    public class FrmLogin : Form
    {
        /// <summary>The role of the signed-in user (a UsersType name); null until a login succeeds.</summary>
        public static string CurrentUser { get; private set; }

        /// <summary>A login already succeeded in this run.</summary>
        public bool isValidLogin { get { return CurrentUser != null; } }

        internal readonly ComboBox cbRole = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        internal readonly TextBox txtName = new TextBox();
        internal readonly TextBox txtPassword = new TextBox { UseSystemPasswordChar = true };
        internal readonly Label lblMessage = new Label { AutoSize = true, ForeColor = Color.Red };

        public FrmLogin()
        {
            Text = "Login";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(320, 190);
            cbRole.Items.AddRange(Enum.GetNames(typeof(UsersType)));
            cbRole.SelectedItem = UsersType.User.ToString();
            TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(10) };
            table.Controls.Add(new Label { Text = "Role", AutoSize = true }, 0, 0);
            table.Controls.Add(cbRole, 1, 0);
            table.Controls.Add(new Label { Text = "User", AutoSize = true }, 0, 1);
            table.Controls.Add(txtName, 1, 1);
            table.Controls.Add(new Label { Text = "Password", AutoSize = true }, 0, 2);
            table.Controls.Add(txtPassword, 1, 2);
            table.Controls.Add(lblMessage, 1, 3);
            Button btnOK = new Button { Name = "btnOK", Text = "OK" };
            Button btnCancel = new Button { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
            btnOK.Click += (s, e) =>
            {
                string message;
                if (Login(txtName.Text, txtPassword.Text, (string)cbRole.SelectedItem, out message))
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
        /// Roles an account of each level may take: level 0 the user roles, level 1 all but the developer
        /// roles, level 2 every role.
        /// </summary>
        internal static IEnumerable<UsersType> RolesOfLevel(int level)
        {
            if (level >= 2) return Enum.GetValues(typeof(UsersType)).Cast<UsersType>();
            if (level == 1) return Enum.GetValues(typeof(UsersType)).Cast<UsersType>()
                    .Where(o => o != UsersType.Developers && o != UsersType.研发 && o != UsersType.Debug);
            return new[] { UsersType.User, UsersType.普通 };
        }

        /// <summary>
        /// Checks name and password against the accounts and the role against the account's level; on success
        /// CurrentUser is the role.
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
            UsersType usersType;
            if (!Enum.TryParse(role, out usersType) || !RolesOfLevel(user.Level).Contains(usersType))
            {
                message = name + ": " + role + " not allowed.";
                return false;
            }
            message = string.Empty;
            CurrentUser = usersType.ToString();
            return true;
        }
    }
}
