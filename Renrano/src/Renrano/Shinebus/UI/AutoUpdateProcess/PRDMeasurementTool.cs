/*
 * Sends one line of ASCII text to a device over TCP. Each public SendCommand call opens a new
 * connection to the stored address and port, writes the command with a trailing newline, flushes
 * and closes. No reply is read.
 */
using System;
using System.Net.Sockets;
using System.Text;

namespace Renrano.Shinebus.UI.AutoUpdateProcess
{
    public class PRDMeasurementTool
    {

        private string _deviceIp;
        private int _devicePort;
        public PRDMeasurementTool(string ip, int port)
        {
            _deviceIp = ip;
            _devicePort = port;
        }

        private static void SendCommand(NetworkStream stream, string command)
        {
            // Encoding.ASCII turns any non-ASCII character into '?'.
            byte[] data = Encoding.ASCII.GetBytes(command);
            stream.Write(data, 0, data.Length);
            stream.Flush();
        }
        public void SendCommand(string command)
        {
            TcpClient client = new TcpClient();
            try
            {
                client.Connect(_deviceIp, _devicePort); using (NetworkStream stream = client.GetStream())
                {
                    SendCommand(stream, command + "\n");
                }

            }
            catch (Exception ex)
            {
                // Connection and write errors are rethrown with the host and port in the message
                // and the original as InnerException.
                throw new InvalidOperationException("Sending command to " + _deviceIp + ":" + _devicePort + " failed.", ex);
            }
            finally
            {
                // Runs even when Connect fails, so the client is closed on every path.
                client.Close();
            }
        }
    }
}
