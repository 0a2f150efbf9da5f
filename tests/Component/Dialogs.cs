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
                    ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Any).GetValue(dialog)).Text = files.Dequeue();
                    ((Button)typeof(FileDialog).GetField("openSaveButton", Any).GetValue(dialog)).PerformClick();
                }
            }
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
