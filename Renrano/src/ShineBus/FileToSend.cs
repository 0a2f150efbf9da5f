// FileToSend: the firmware file chosen for an update. Missing from the first commit; written from its callers
// (SelectFileName_Click and the update loops that read cn.filename).
using System.Windows.Forms;

namespace ShineBus
{
    public class FileToSend
    {
        /// <summary>Full path of the chosen file; empty until one is chosen.</summary>
        public string filename = string.Empty;

        /// <summary>
        /// Lets the user pick the file; with allFiles every file is offered, else the firmware kinds
        /// (.bin, .hex). Cancelling keeps the file chosen before.
        /// </summary>
        public void ChooseFileToSend(bool allFiles)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = allFiles ? "*.*|*.*" : "bin/hex|*.bin;*.hex|*.*|*.*";
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    filename = dialog.FileName;
                }
            }
        }
    }
}
