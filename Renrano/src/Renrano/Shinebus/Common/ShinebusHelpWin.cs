// The window helpers the screens call through ShineBus.Common.ShinebusHelpWin: the main window,
// messages to the user and UI-thread updates.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ShineBus.Common
{
    public static class ShinebusHelpWin
    {
        private static Form majorForm;

        /// <summary>
        /// The main window: the one set here, else the open ShineBus.MainForm.
        /// </summary>
        public static Form MajorForm
        {
            get { return majorForm ?? Application.OpenForms.OfType<ShineBus.MainForm>().FirstOrDefault(); }
            set { majorForm = value; }
        }

        /// <summary>
        /// Shows a status text (the auto-update steps); set by the screen that displays it.
        /// </summary>
        public static Action<string> ActionShowMessage;

        /// <summary>
        /// Stops the periodic data refresh while an automatic process runs; set by the main window.
        /// </summary>
        public static Action DictionaryFreezeData = () => { };

        /// <summary>
        /// Per device mode, the callback told whether an automatic update succeeded.
        /// </summary>
        public static Dictionary<object, Tuple<Func<bool, Task<bool>>>> AutoUpdateDictionaryActionList = new Dictionary<object, Tuple<Func<bool, Task<bool>>>>();

        public static void ShowMessage(string message, Control owner = null)
        {
            if (owner != null && owner.InvokeRequired)
            {
                owner.Invoke(new Action(() => ShowMessage(message, owner)));
                return;
            }
            if (owner != null && !owner.IsDisposed)
                MessageBox.Show(owner, message);
            else
                MessageBox.Show(message);
        }

        /// <summary>
        /// Runs action on the thread that owns control.
        /// </summary>
        public static void UpdateUI(Control control, Action action)
        {
            if (control.InvokeRequired)
                control.Invoke(action);
            else
                action();
        }
    }
}
