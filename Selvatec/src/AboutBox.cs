/*
 * Builds the about dialog entirely in code: a fixed, non-resizable window showing the product
 * name, the version of the assembly that holds this dialog, and an OK button.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Selvatec
{
    /// <summary>
    /// The about dialog opened from the help menu: product name and version.
    /// </summary>
    public class AboutBox : Form
    {
        public AboutBox()
        {
            // GetExecutingAssembly returns the assembly containing AboutBox, so the label shows
            // that assembly's version number, not the calling program's.
            Assembly assembly = Assembly.GetExecutingAssembly();
            this.Text = "关于";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ClientSize = new Size(300, 110);

            Label labelProduct = new Label();
            labelProduct.Location = new Point(12, 12);
            labelProduct.Size = new Size(276, 20);
            labelProduct.Text = "Virtual Oscilloscope";
            Label labelVersion = new Label();
            labelVersion.Location = new Point(12, 38);
            labelVersion.Size = new Size(276, 20);
            labelVersion.Text = "版本 " + assembly.GetName().Version.ToString();

            Button buttonOK = new Button();
            buttonOK.Location = new Point(213, 75);
            buttonOK.Size = new Size(75, 23);
            buttonOK.Text = "确定";
            // DialogResult.OK closes the modally shown form on click, and AcceptButton below lets
            // Enter do the same.
            buttonOK.DialogResult = DialogResult.OK;

            this.Controls.Add(labelProduct);
            this.Controls.Add(labelVersion);
            this.Controls.Add(buttonOK);
            this.AcceptButton = buttonOK;
        }
    }
}
