/*
 * Declares the contract a host application offers its modules. It exposes the main window, its
 * toolbar, status, experiment-state and panel areas, and the serial port settings as untyped
 * objects. It also offers menu building, running an Action through OnUpdateUI, communication
 * logging and showing docked items.
 */
using System;

namespace Renrano.Core.Interface
{
    public interface IApplication
    {
        bool IsCloseed { get; set; }
        object MainWin { get; }
        object MainWinToolBar { get; }
        object SerialPortObj { get; }
        object SerialPortName { get; }
        object SerialPortBoudRate { get; }
        object MainWinExperStateBar { get; }
        object MainWinStatusBar { get; }
        object MainWinBDCPanel { get; }

        void AddMenu(string name, string title);
        void AddMenuItem(string menuName, string title, string typefullname);
        void OnUpdateUI(Action action);

        void AddCommunicationLog(string sql);

        object OnShowMenu(string typefullname, string controlname, bool isShow);

        /// <summary>
        /// Callers may omit isshow, start and index, which default to false, 0 and 0.
        /// </summary>
        void ShowDockPaneItem(string typefullname, string controlname, bool isshow = false, int start = 0, int index = 0);
        void ShowDock(string typefullname, string controlname, bool isshow = false);
    }
}
