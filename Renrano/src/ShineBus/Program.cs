using System;
using System.Windows.Forms;
using Renrano.Core;
using Renrano.DuiHelpers;

namespace ShineBus
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();

            // Wires the shared UI helper to the app's language lookup and event log. This has to
            // happen before any form is built.
            DuiHelper.LanguageHandler = PubLangSer.Lang;
            // Log entries from the helper go to the event log.
            DuiHelper.LogHandler = new DuiHelperLogHandler(HelpFuns.Log.Eventlogs);

            // the component part's plugin registers its services and initialises before the window
            IPlugin plugin = new Renrano.Component.Component_Plugin();
            plugin.RegisterService();
            plugin.Init();
            // the notice websocket (NoticeServerIP/NoticeServerPort settings), on which the window's closing sends its offline notice
            Renrano.Component.Cls.HelperInitializeWebSocket.Instance.InitializeWebSocket();
            Renrano.Component.Cls.HelperInitializeWebSocket.Instance.Connect(Application.ProductVersion);
            // the main program's pages and services, which the left menu resolves by type name
            Renrano.Shinebus.Helper.ShinebusHelperMainUI.RegisterSubUI();

            // the main window is the application the helpers and views look up (IOC.Default.GetInstance<IApplication>)
            IOC.Default.Register<Renrano.Core.Interface.IApplication, MainForm>();
            Application.Run((MainForm)IOC.Default.GetInstance<Renrano.Core.Interface.IApplication>());
        }
    }
}
