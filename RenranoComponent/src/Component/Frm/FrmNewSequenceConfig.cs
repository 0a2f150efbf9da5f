// Added: the edit dialog of UC_SequenceConfig: a new item (name, count) for configuration
// SequeConfigID, stored through HelperDAL when the user presses OK.
using System;
using System.Drawing;
using System.Windows.Forms;
using Renrano.Component.Cls;
using Renrano.Core;
using Renrano.Core.DataModel;

namespace Renrano.Component.Frm
{
    public class FrmNewSequenceConfig : FrmBase
    {
        /// <summary>
        /// Config ID given by the caller; it is copied into every item that Save builds.
        /// </summary>
        readonly int sequeConfigID;
        readonly TextBox txt_Name = new TextBox { Name = "txt_Name" };
        /// <summary>
        /// The range 1 to 100000 keeps the (int) cast of Value in Save in range.
        /// </summary>
        readonly NumericUpDown num_Counts = new NumericUpDown { Name = "num_Counts", Minimum = 1, Maximum = 100000, Value = 1 };

        public SequenceConfigItem NewItem { get; private set; }

        public FrmNewSequenceConfig(int sequeConfigID, string configName)
        {
            this.sequeConfigID = sequeConfigID;
            Text = configName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(320, 120);

            Label lbl_Name = new Label { Text = PubLangSer.Lang(Langs.单号), Location = new Point(12, 15), AutoSize = true };
            Label lbl_Counts = new Label { Text = PubLangSer.Lang(Langs.数量), Location = new Point(12, 47), AutoSize = true };
            txt_Name.SetBounds(90, 12, 218, 24);
            // The default name is the config name plus the count of all items in
            // HelperDAL.ls_SequenceConfigItems plus one; for example "Seq" with 4 items gives
            // "Seq5". The count covers the whole list, not just this config's items.
            txt_Name.Text = string.Format("{0}{1}", configName, HelperDAL.ls_SequenceConfigItems.Count + 1);
            num_Counts.SetBounds(90, 44, 218, 24);
            Button btn_OK = new Button { Name = "btn_OK", Text = "OK", Location = new Point(152, 84) };
            // Only Cancel carries a DialogResult, so it closes the modal form at once. OK closes
            // it only when Save succeeds.
            Button btn_Cancel = new Button { Name = "btn_Cancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(233, 84) };
            btn_OK.Click += Btn_OK_Click;
            // With AcceptButton set, pressing Enter runs Btn_OK_Click and the same Save path.
            AcceptButton = btn_OK;
            CancelButton = btn_Cancel;
            Controls.AddRange(new Control[] { lbl_Name, txt_Name, lbl_Counts, num_Counts, btn_OK, btn_Cancel });
        }

        /// <summary>
        /// Stores the new item; closes with OK when it was stored.
        /// </summary>
        public bool Save()
        {
            SequenceConfigItem item = new SequenceConfigItem
            {
                SequeConfigID = sequeConfigID,
                Name = txt_Name.Text,
                Counts = (int)num_Counts.Value,
                InTime = DateTime.Now
            };
            // If storing fails, NewItem and DialogResult are left untouched, so the dialog stays
            // open for another try.
            if (!HelperDAL.AddSequenceConfig(item)) return false;
            NewItem = item;
            // Setting DialogResult closes a modal form. Callers should read NewItem only after
            // ShowDialog returns OK.
            DialogResult = DialogResult.OK;
            return true;
        }

        private void Btn_OK_Click(object sender, EventArgs e)
        {
            // The bool result is dropped here; the user sees success only when the dialog closes.
            Save();
        }
    }
}
