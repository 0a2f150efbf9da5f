// Added: the application-wide events through which the communication code reports to the views.
using System;

namespace Renrano.Component.Cls
{
    public static class HelpAction
    {
        /// <summary>
        /// A frame was sent or received: (module, type, function, time, data, message, sender).
        /// </summary>
        public static Action<Tuple<string, string, string, string, string, string, object>> OnAfterAddData;

        /// <summary>
        /// A line of text to show in the main window's status/output.
        /// </summary>
        public static Action<string> OnReceiveDataAfterShowString;

        /// <summary>
        /// Asks whether received data belongs to the named view and is to be analysed.
        /// </summary>
        public static Func<string, bool> IsToAnalyse;
    }
}
