// The PCS/BMS assistant's start, missing from the first commit: runs its main window.
using System;
using System.Windows.Forms;

namespace Renrano.ThirdPartAssistantProcess
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Frm_MainForm());
        }
    }
}
