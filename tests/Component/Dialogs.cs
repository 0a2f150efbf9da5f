using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Tests.Component
{
    /// <summary>
    /// Answers the modal dialogs a job opens, as a user would: a WinForms timer, which ticks inside the
    /// dialog's modal loop, closes each message box (keeping its text) and answers a file dialog with
    /// the next path given.
    /// </summary>
    sealed class Dialogs : IDisposable
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        public readonly List<string> Messages = new List<string>();
        readonly Queue<string> files;
        readonly Dictionary<Form, int> ticks = new Dictionary<Form, int>();
        readonly Timer timer = new Timer { Interval = 100 };

        public Dialogs(params string[] files)
        {
            this.files = new Queue<string>(files);
            timer.Tick += Tick;
            timer.Start();
        }

        void Tick(object sender, EventArgs e)
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                Type type = form.GetType();
                if (type.Name == "MessageBoxForm")
                {
                    Messages.Add((string)type.GetField("msgbox_text", Any).GetValue(form));
                    form.DialogResult = DialogResult.OK;
                }
                else if (type.Name == "DialogForm" && files.Count > 0)
                {
                    object dialog = type.GetField("owner", Any).GetValue(form);
                    ticks[form] = ticks.TryGetValue(form, out int seen) ? seen + 1 : 1;
                    if (seen < 5 || MakingThumbnails(dialog))       // answered after half a second, as a user would
                        continue;
                    ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Any).GetValue(dialog)).Text = files.Dequeue();
                    ticks.Remove(form);
                    ((Button)typeof(FileDialog).GetField("openSaveButton", Any).GetValue(dialog)).PerformClick();
                }
            }
        }

        /// <summary>
        /// Mono's file view makes its thumbnails on a thread that holds a lock while it hands each one
        /// to the UI thread; closing the dialog meanwhile waits for that lock on the UI thread, and
        /// both hang. The dialog is answered once the thread has started and let go of the lock.
        /// </summary>
        static bool MakingThumbnails(object dialog)
        {
            object view = typeof(FileDialog).GetField("mwfFileView", Any).GetValue(dialog);
            object creator = view?.GetType().GetField("thumbCreator", Any).GetValue(view);
            if (creator == null)
                return false;
            object gate = creator.GetType().GetField("lockobject", Any).GetValue(creator);
            if (!System.Threading.Monitor.TryEnter(gate))
                return true;
            System.Threading.Monitor.Exit(gate);
            return false;
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
