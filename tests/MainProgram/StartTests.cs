using System.Linq;
using System.Windows.Forms;
using LoginApp;
using Xunit;

namespace Tests.MainProgram
{
    // The main program's start: the login MainForm shows before its window (LoginApp.FrmLogin over
    // 007's seeded accounts), driven as a user drives it (name, password, OK) on the shown form.
    public class StartTests
    {
        [Fact]
        public void LoginRefusesAWrongPasswordAndAcceptsASeededUser()
        {
            using (var login = new FrmLogin())
            {
                // a button clicks only on a shown form
                login.Show();
                Button ok = login.Controls.Find("btnOK", true).OfType<Button>().Single();
                login.txtName.Text = "Admin";
                login.txtPassword.Text = "wrong";
                ok.PerformClick();
                Assert.Equal(DialogResult.None, login.DialogResult);
                Assert.Equal("Admin Login in fail.", login.lblMessage.Text);
                Assert.True(login.Visible);

                login.txtPassword.Text = "<ADMIN_PASSWORD>";
                ok.PerformClick();
                Assert.Equal(DialogResult.OK, login.DialogResult);
                Assert.Equal("Admin", FrmLogin.CurrentUser);
                Assert.True(login.isValidLogin);
            }
        }
    }
}
