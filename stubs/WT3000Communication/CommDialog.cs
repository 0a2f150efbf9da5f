// Stand-in for the power analyzer communication library's dialog class (the library can't be had
// here). Set sends one command line to the analyzer stand-in (stubs/WT3000Analyzer), shows the
// analyzer's answer to any query in it, and returns the analyzer's error code for the line
// (0 when it took every command).
using System;

namespace Welbetor.Tm.WT3000CommSample.cs
{
    public class CommDialog
    {
        /// <param name="address">the analyzer's address, "host[:port]"</param>
        /// <param name="command">commands, separated by ';'</param>
        /// <returns>0, or the error code the analyzer reports</returns>
        public int Set(string address, string command)
        {
            Connection connection = new Connection();
            connection.devAddress = address + ",anonymous,";
            try
            {
                connection.InitializeCustom(command);
                if (command.Contains("?"))
                {
                    Console.WriteLine(connection.Receive());
                }
                connection.Send(":STATus:ERRor?");
                string error = connection.Receive();
                if (!error.StartsWith("0,"))
                {
                    Console.WriteLine(error);
                }
                return int.Parse(error.Split(',')[0]);
            }
            finally
            {
                connection.Finish();
            }
        }
    }
}
