using System.Net;
using System.Net.Sockets;

namespace Sollenix.Core.Utils
{
    /// <summary>
    /// Class that contains driver utils
    /// </summary>
    internal class DriverUtils
    {
        /// <summary>
        /// Converts socket address from byte array
        /// </summary>
        /// <param name="buf">Array to convert</param>
        /// <returns>Socket address</returns>
        internal static SocketAddress ConvertAddress(byte[] buf)
        {
            // A null buffer yields an empty IPv4 address instead of throwing, so callers still get
            // an endpoint to read.
            if (buf == null)
            {
                return new SocketAddress(AddressFamily.InterNetwork);
            }

            // The first byte of the buffer is taken as the address family, and exactly 28 bytes
            // are copied, so a buffer shorter than 28 bytes throws IndexOutOfRangeException.
            var addr = new SocketAddress((AddressFamily)buf[0], 28);
            for (var i = 0; i < 28; i++)
            {
                addr[i] = buf[i];
            }

            return addr;
        }

        /// <summary>
        /// Converts socket address to IPEndPoint
        /// </summary>
        /// <param name="addr">Socket address to convert</param>
        /// <returns>IP endpoint</returns>
        internal static IPEndPoint AddressToIpEndPoint(SocketAddress addr)
        {
            // The template endpoint only has to match the family, because Create builds the real
            // address and port from the socket address.
            var endPoint = addr.Family == AddressFamily.InterNetworkV6
                ? new IPEndPoint(IPAddress.IPv6None, 0)
                : new IPEndPoint(0, 0);
            return (IPEndPoint)endPoint.Create(addr);
        }
    }
}
