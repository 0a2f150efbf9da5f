/*
 * Collects serial firmware update settings in a dialog built in code and exposes them through
 * read-only properties once OK validates them. The constructor lays out labeled rows with AddRow
 * and fills the lists from the machine's serial ports, fixed baud rates and the FlashUpdateType
 * names. buttonFile_Click fills the file box. buttonOK_Click checks port, baud rate and file, then
 * copies every value into the properties and closes with OK, while after Cancel the properties
 * keep their defaults.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;

namespace Selvatec
{
    /// <summary>
    /// Asks for what a firmware update needs: port, baud rate, target, kernel flag and file.
    /// OK is given only when all are valid.
    /// </summary>
    public class FlashUpdateForm : Form
    {
        private ComboBox comboBoxPort = new ComboBox();
        private ComboBox comboBoxBaudRate = new ComboBox();
        private ComboBox comboBoxType = new ComboBox();
        private CheckBox checkBoxKernal = new CheckBox();
        private TextBox textBoxFile = new TextBox();

        /// <summary>
        /// Set only by buttonOK_Click after all checks pass, so read them only when the dialog
        /// returned OK.
        /// </summary>
        public string Port { get; private set; }
        public int Baudrate { get; private set; }
        public FlashUpdateType UpdateType { get; private set; }
        public bool IsUpdateKernal { get; private set; }
        public string FirmwareFile { get; private set; }

        public FlashUpdateForm()
        {
            this.Text = "固件升级";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ClientSize = new Size(360, 190);

            // Rows sit 28 pixels apart; the gap at 96 is left for the kernel check box, which has
            // no label of its own.
            AddRow("端口号", comboBoxPort, 12);
            AddRow("波特率", comboBoxBaudRate, 40);
            AddRow("升级对象", comboBoxType, 68);
            AddRow("固件文件", textBoxFile, 124);
            comboBoxPort.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxPort.Items.AddRange(SerialPort.GetPortNames());
            // With no serial ports nothing is selected, and buttonOK_Click refuses to close with
            // OK.
            if (comboBoxPort.Items.Count > 0)
            {
                comboBoxPort.SelectedIndex = 0;
            }
            // The baud box keeps the editable default style, so a typed rate is accepted as long
            // as it parses to a positive integer.
            comboBoxBaudRate.Items.AddRange(new object[] { "9600", "19200", "38400", "57600", "115200" });
            comboBoxBaudRate.Text = "115200";
            comboBoxType.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxType.Items.AddRange(Enum.GetNames(typeof(FlashUpdateType)));
            // Index 0 needs FlashUpdateType to have at least one member; the names listed here are
            // parsed back into the enum on OK.
            comboBoxType.SelectedIndex = 0;
            checkBoxKernal.Text = "升级内核";
            checkBoxKernal.Location = new Point(90, 96);
            this.Controls.Add(checkBoxKernal);
            // Set after AddRow, which gives every control a width of 150, so the file box ends up
            // wider than the others.
            textBoxFile.Width = 180;

            Button buttonFile = new Button();
            buttonFile.Text = "...";
            buttonFile.Location = new Point(275, 122);
            buttonFile.Size = new Size(30, 23);
            buttonFile.Click += new EventHandler(buttonFile_Click);
            Button buttonOK = new Button();
            buttonOK.Text = "确定";
            buttonOK.Location = new Point(192, 155);
            // This button has no DialogResult, so a failed check leaves the dialog open; the
            // handler sets OK itself.
            buttonOK.Click += new EventHandler(buttonOK_Click);
            Button buttonCancel = new Button();
            buttonCancel.Text = "取消";
            buttonCancel.Location = new Point(273, 155);
            buttonCancel.DialogResult = DialogResult.Cancel;
            this.Controls.Add(buttonFile);
            this.Controls.Add(buttonOK);
            this.Controls.Add(buttonCancel);
            this.AcceptButton = buttonOK;
            this.CancelButton = buttonCancel;
        }

        private void AddRow(string text, Control control, int y)
        {
            Label label = new Label();
            label.Text = text;
            label.Location = new Point(12, y + 3);
            label.Size = new Size(75, 20);
            // Labels sit 3 pixels lower than their control so the text lines up with it.
            control.Location = new Point(90, y);
            control.Width = 150;
            this.Controls.Add(label);
            this.Controls.Add(control);
        }

        private void buttonFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Firmware Files(*.out;*.bin;*.rbf)|*.out;*.bin;*.rbf|All Files(*.*)|*.*";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                textBoxFile.Text = dlg.FileName;
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            int baudrate;
            if (comboBoxPort.SelectedItem == null)
            {
                MessageBox.Show("必须选择一个端口号！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (!int.TryParse(comboBoxBaudRate.Text, out baudrate) || baudrate <= 0)
            {
                MessageBox.Show("必须选择或输入一个有效的波特率！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // An empty box fails this check too, since no file has an empty path.
            if (!File.Exists(textBoxFile.Text))
            {
                MessageBox.Show("请选择一个固件文件！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            Port = (string)comboBoxPort.SelectedItem;
            Baudrate = baudrate;
            UpdateType = (FlashUpdateType)Enum.Parse(typeof(FlashUpdateType), (string)comboBoxType.SelectedItem);
            IsUpdateKernal = checkBoxKernal.Checked;
            FirmwareFile = textBoxFile.Text;
            // Assigning DialogResult on a modal form closes it.
            this.DialogResult = DialogResult.OK;
        }
    }
}
