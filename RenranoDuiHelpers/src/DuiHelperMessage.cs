using System;
using System.Windows.Forms;

namespace Renrano.DuiHelpers
{
    /// <summary>
    /// Shows a message or an error to the user.
    /// </summary>
    public static class DuiHelperMessage
    {
        public static void DisplayMessage(string message)
        {
            MessageBox.Show(message);
        }

        /// <summary>
        /// Logs the exception and shows its message.
        /// </summary>
        public static void DisplayException(Exception ex)
        {
            DuiHelperLog.WriteErrorLog(ex);
            MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
