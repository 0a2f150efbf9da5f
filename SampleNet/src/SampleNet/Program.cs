/*
 * Starts the app on an STA thread with visual styles and GDI text rendering, running FormWelbetor
 * as the main window.
 */
using System;
using System.Windows.Forms;

namespace SampleNet
{
    internal static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormWelbetor());
        }
    }
}
