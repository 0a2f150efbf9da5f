/*
 * Starts the Windows Forms application on an STA thread, with FrmUpdater as its main window.
 */
using System;
using System.Windows.Forms;

namespace Renrano.ForWinform
{
    class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FrmUpdater());
        }


    }
}
