using System.Net;
using Sollenix.Core.Utils;

namespace Sollenix.Core.Helpers
{
    /// <summary>
    /// Class that contains information about connection
    /// </summary>
    internal class ConnectionInfo
    {
        /// <summary>
        /// Creates new instance
        /// </summary>
        /// <param name="remoteAddressBytes">Bytes array that represents remote address</param>
        /// <param name="localAddressBytes">Bytes array that represents local address</param>
        internal ConnectionInfo(byte[] remoteAddressBytes, byte[] localAddressBytes)
        {
            var remoteAddress = DriverUtils.ConvertAddress(remoteAddressBytes);
            RemoteEndPoint = DriverUtils.AddressToIpEndPoint(remoteAddress);

            // The local endpoint is converted the same way but on its own, so a null on one side
            // doesn't affect the other.
            var localAddress = DriverUtils.ConvertAddress(localAddressBytes);
            LocalEndPoint = DriverUtils.AddressToIpEndPoint(localAddress);
        }

        /// <summary>
        /// Remote IP endpoint
        /// </summary>
        internal IPEndPoint RemoteEndPoint { get; private set; }

        /// <summary>
        /// Local IP endpoint
        /// </summary>
        internal IPEndPoint LocalEndPoint { get; private set; }
    }
}
