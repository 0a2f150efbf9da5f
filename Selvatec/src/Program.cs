/*
 * Sets up log4net logging from log4net.config in the startup folder, then shows the main window
 * until it closes.
 */
using System;
using System.Windows.Forms;

namespace Selvatec
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // This runs before the form is created, so any logging the form does while starting
            // already uses this configuration.
            log4net.Config.XmlConfigurator.Configure(new System.IO.FileInfo(System.IO.Path.Combine(Application.StartupPath, "log4net.config")));
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }
    }
}
