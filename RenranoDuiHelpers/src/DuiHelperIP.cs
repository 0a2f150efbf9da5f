using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace Renrano.DuiHelpers
{
    public static class DuiHelperIP
    {
        /// <summary>
        /// This machine's first IPv4 address, or 127.0.0.1 when it has none.
        /// </summary>
        public static string GetLocalIP()
        {
            var ip = Dns.GetHostEntry(Dns.GetHostName()).AddressList
                .FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
            return ip == null ? IPAddress.Loopback.ToString() : ip.ToString();
        }
    }
}
